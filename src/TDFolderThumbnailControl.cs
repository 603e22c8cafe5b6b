/*
 * Shows disk volumes and their folders as a tree in a scrollable data control, keeps the tree in
 * step with the file system, and runs folder copy, paste, create, rename, move, shred and delete
 * through an exchange window. Install builds one volume item per logical drive: its watcher thread
 * delivers the volume row to WatcherThread_ResultEvent, and its folder thread delivers child rows
 * to FolderThread_ResultEvent, which merges them, reopens remembered rows and walks toward a
 * requested path with SeekFolder. Watcher changes restart a timer that reads every read row again;
 * volumes that cannot be watched get one watcher per open folder instead. Selection changes go
 * through ChangedSelectList to the tool buttons, the menu panel and SelectEvent, and each exchange
 * records the parent rows to read again when it ends. TDThumbnailPane holds the static helpers for
 * the menu panel, attributes, clipboard, exchanges, paths and sizes.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Drawing;
using System.Windows.Forms;
using IOSystem;
using TDDraw;

namespace TDDrawUser
{
  //=========================================================
  //◇ TDFolderThumbnailControl フォルダペイン [Control]
  //---------------------------------------------------------
  // Tree of volumes and folders. Each volume has a TDWatcherVolumeThread (reads the volume row,
  // then watches the volume) and a TDFolderThread (reads the subfolders of one row at a time).
  // The menu panel is the scroll control's floating panel and shows the counts of the selected
  // folders from TDFolderCountThread.
  public class TDFolderThumbnailControl : TDDataControl, ITDExchange
  {
    //===============================================================
    // Delegate / Event
    //===============================================================
    public delegate void SelectHandle(Int32 Count);
    /// <summary>
    /// Begin is true when an exchange starts and false when it ends or fails to start;
    /// TDThumbnailPane.RunExchange and FileExchangeResult raise it through OnExchanged.
    /// </summary>
    public delegate void ExchangedHandle(Boolean Begin);
    /// <summary>
    /// Raised with the row path when a folder row is released after a click, and by SeekFolder when
    /// MyOpenSeekFolder is set.
    /// </summary>
    public delegate void OpenHandle(String FolderPath);
    /// <summary>
    /// UpdateTools raises this once for each tool index; Paint is true only on its last call
    /// (Delete), so the receiver can repaint once for the whole set.
    /// </summary>
    public delegate void ToolHandle(Boolean Paint, Boolean Enabled, Int32 Index);

    /// <summary>
    /// Hides the base SelectEvent and carries only the selected count; the constructor subscribes
    /// to the base event explicitly through base.SelectEvent.
    /// </summary>
    public new event SelectHandle SelectEvent;
    public event ExchangedHandle ExchangedEvent;
    public event OpenHandle OpenEvent;
    public event ToolHandle ToolEvent;

    //===============================================================
    // const
    //===============================================================
    // Tool indexes of Folder_ToolEvent in TDFileThumbnailWindow.
    private const Int32 ToolIndexCopy = 1;
    private const Int32 ToolIndexInsert = 2;
    private const Int32 ToolIndexPanel = 3;
    private const Int32 ToolIndexNew = 4;
    private const Int32 ToolIndexDestroy = 5;
    private const Int32 ToolIndexDelete = 6;
    // Cells of a TDFolderRow: 2 = expand button, 4 = name text (see TDFolderThread.MakeRow).
    private const Int32 DataIndexExpanded = 2;
    private const Int32 DataIndexName = 4;

    //===============================================================
    // Member
    //===============================================================
    private TDFolderThumbnailFlags MyFolderFlags;
    private TDSetting MySetting;
    /// <summary>
    /// Text table indexed by TDFileThumbnailLanguage constants; MakeAttributeArray also reads it
    /// from index 2 onward for the check box texts and tips.
    /// </summary>
    private String[] MyFolderLanguage;
    /// <summary>
    /// One item per logical drive, in the order Environment.GetLogicalDrives returned them; this
    /// order also decides the order of the volume rows.
    /// </summary>
    private List<TDVolumeItem> MyVolumeList;
    private TDFolderCountThread MyCountThread;
    private Timer MyRefreshTimer;
    private TDPanelControl MyMenuPanel;
    private TDLabelControl MyLabelCount;
    private TDLabelControl MyLabelVolume;
    /// <summary>
    /// Element i belongs to TDThumbnailPane.AttributeArray[i]; the Index of each box carries that
    /// link.
    /// </summary>
    private TDCheckedControl[] MyAttributeArray;
    /// <summary>
    /// The user's show/hide choice, stored by SaveSetting; the panel is shown only when
    /// UseMenuPanel is also set.
    /// </summary>
    private Boolean MyUseMenuPanelActive;
    /// <summary>
    /// Parent rows to read again once an exchange ends; RunExchange adds to it, and
    /// FileExchangeResult or a failed start empties it.
    /// </summary>
    private List<TDFolderRow> MyExchangeList;
    // The folder that SeekFolder selects next is opened as a clicked one (not the start's).
    private Boolean MyOpenSeekFolder;
    // Open folders watched one by one when the whole volume cannot be watched (Mono: "/").
    private Dictionary<String, TDWatcherThread> MyFolderWatcherDictionary;
    /// <summary>
    /// Volumes whose watch ended with an error other than Exit; UpdateFolderWatchers watches their
    /// open rows one by one.
    /// </summary>
    private List<TDVolumeItem> MyUnwatchedVolumeList;

    //===============================================================
    // Property
    //===============================================================
    public Boolean UseButton { get { return (MyFolderFlags & TDFolderThumbnailFlags.Button) != 0; } }
    /// <summary>
    /// HasFlag needs every bit of the given flag, so a combined flag value counts only when all its
    /// bits are set.
    /// </summary>
    public Boolean UseCopy { get { return HasFlag(TDFolderThumbnailFlags.Copy); } }
    public Boolean UseInsert { get { return HasFlag(TDFolderThumbnailFlags.Insert); } }
    public Boolean UseDestroy { get { return HasFlag(TDFolderThumbnailFlags.Destroy); } }
    public Boolean UseDelete { get { return HasFlag(TDFolderThumbnailFlags.Delete); } }
    public Boolean UseNewFolder { get { return HasFlag(TDFolderThumbnailFlags.NewFolder); } }
    public Boolean UseMenuPanel { get { return HasFlag(TDFolderThumbnailFlags.MenuPanel); } }
    /// <summary>
    /// The stored choice, not whether the panel is on screen; ShowMenuPanel also needs
    /// UseMenuPanel.
    /// </summary>
    public Boolean UseMenuPanelActive { get { return MyUseMenuPanelActive; } }
    /// <summary>
    /// Returns the base control's own list object, so callers see later selection changes and must
    /// not keep it as a snapshot.
    /// </summary>
    public List<TDDataRowItem> SelectList { get { return MyRowSelectList; } }
    public Int32 SelectCount { get { return MyRowSelectList.Count; } }

    //===============================================================
    //TDFolderThumbnailControl ()
    //---------------------------------------------------------------
    //機　能：コンストラクタ
    //引　数：UseDialog = true = dialog, false = program window (own settings)
    //---------------------------------------------------------------
    public TDFolderThumbnailControl(Boolean UseDialog)
    {
      MyFolderLanguage = TDFileThumbnailLanguage.FolderControlText;
      // The module name picked by UseDialog keeps the dialog's MenuPanelActive apart from the
      // program window's.
      MySetting = TDSetting.GetModuleAlways(UseDialog ? "TDFolderThumbnailDialog" : "TDFolderThumbnailWindow");
      MyVolumeList = new List<TDVolumeItem>();
      MyExchangeList = new List<TDFolderRow>();
      MyFolderWatcherDictionary = new Dictionary<String, TDWatcherThread>();
      MyUnwatchedVolumeList = new List<TDVolumeItem>();
      // Strip: volume rows use (int)IOSystemVolumeType, folder rows 7..10, rename 11.
      ImageStrip = TDGlobalSetting.ZoomImage(Properties.Resources.ImageFolderThumbnailControlSmall,
                                             Properties.Resources.ImageFolderThumbnailControlMiddle,
                                             Properties.Resources.ImageFolderThumbnailControlLarge, 20, 20);
      // The base size of one image; it has to match the 20 x 20 passed to ZoomImage so the strip
      // is cut at the right places.
      ImageStripSize = TDGlobalSetting.ZoomSize(20, 20);
      // Text colours 1 = hidden, 2 = system; back colour 1 = rename button.
      FrontColorArray = new UInt32[] { 0xFF000000, 0xFF909090, 0xFF2050C0 };
      BackColorArray = new UInt32[] { 0xFFFFFFFF, 0xFFF0F0F0 };
      // Written as base.SelectEvent because the new SelectEvent of this class hides it; without
      // base the handler would go on this class's own count event.
      base.SelectEvent += Data_SelectEvent;
      MultiSelectEvent += Data_MultiSelectEvent;
      ExpandedEvent += Data_ExpandedEvent;
      ReducedEvent += Data_ReducedEvent;
      // Only the rename button of a folder row starts anything; Data_ClickEvent ignores every
      // other cell.
      ClickEvent += Data_ClickEvent;
      EditEvent += Data_EditEvent;
      EditEndEvent += Data_EditEndEvent;
      MoveEvent += Data_MoveEvent;
      //カウントスレッド
      MyCountThread = new TDFolderCountThread();
      // Update and result both go to CountThread_Event, so the label shows running totals while
      // counting goes on.
      MyCountThread.UpdateEvent += CountThread_Event;
      MyCountThread.ResultEvent += CountThread_Event;
      //変更の読み直し (watcher changes come in bursts)
      MyRefreshTimer = new Timer();
      // Watcher changes restart this timer, so the tree is read again 500 ms after the last change
      // of a burst.
      MyRefreshTimer.Interval = 500;
      MyRefreshTimer.Tick += RefreshTimer_Tick;
      //メニューパネル
      MyLabelCount = new TDLabelControl(true, TDControlStyle.None, "",
                                        MyFolderLanguage[TDFileThumbnailLanguage.FolderControlPanelLabelDirCountTip] + ", " +
                                        MyFolderLanguage[TDFileThumbnailLanguage.FolderControlPanelLabelFileCountTip] + ", " +
                                        MyFolderLanguage[TDFileThumbnailLanguage.FolderControlPanelLabelFileSizeTip]);
      // The tip lists format, total size, used size and free size in the order UpdateMenuPanel
      // writes them into the label text.
      MyLabelVolume = new TDLabelControl(true, TDControlStyle.None, "",
                                         MyFolderLanguage[TDFileThumbnailLanguage.FolderControlPanelLabelVolumeFormatTip] + ", " +
                                         MyFolderLanguage[TDFileThumbnailLanguage.FolderControlPanelLabelVolumeMaxSizeTip] + ", " +
                                         MyFolderLanguage[TDFileThumbnailLanguage.FolderControlPanelLabelVolumeUseSizeTip] + ", " +
                                         MyFolderLanguage[TDFileThumbnailLanguage.FolderControlPanelLabelVolumeFreeSizeTip]);
      // Builds one check box per attribute of TDThumbnailPane.AttributeArray, all reporting to
      // Attribute_ChangedEvent.
      MyAttributeArray = TDThumbnailPane.MakeAttributeArray(MyFolderLanguage, Attribute_ChangedEvent);
      // Besides building the panel, MakeMenuPanel sets this control's PanelSize from the zoomed
      // width 280 and the content size.
      MyMenuPanel = TDThumbnailPane.MakeMenuPanel(this, 280, new TDLabelControl[] { MyLabelCount, MyLabelVolume }, MyAttributeArray);
    }//TDFolderThumbnailControl()

    //===============================================================
    //void Install(TDFolderThumbnailFlags Flags)
    //---------------------------------------------------------------
    //機　能：フラグのインストール　ボリュームを読み直す
    //引　数：Flags = フラグ
    //---------------------------------------------------------------
    public void Install(TDFolderThumbnailFlags Flags)
    {
      // Stops and drops every thread of the previous volume list and empties MyVolumeList before
      // the flags change, so no old volume stays running while the list is built anew.
      CloseThreads();
      MyFolderFlags = Flags;
      // Deactive wins, because MenuPanelDeactive | All carries both bits.
      MyUseMenuPanelActive = HasFlag(TDFolderThumbnailFlags.MenuPanelActive) &&
                             !HasFlag(TDFolderThumbnailFlags.MenuPanelDeactive);
      // Removes all rows; UpdateList then lays out the empty tree before the volume rows come in
      // one by one.
      ClearList();
      UpdateList();
      // Called after the flags are stored, so UseMenuPanel and MyUseMenuPanelActive already have
      // their new values.
      ShowMenuPanel();
      // Each logical drive name becomes one volume item, for example "C:\" on Windows or "/" under
      // Mono on Unix.
      foreach (String Path in Environment.GetLogicalDrives())
      {
        TDVolumeItem VolumeItem = new TDVolumeItem(Path);
        // Volume labels cannot be renamed here, so volume rows get no rename button.
        VolumeItem.WatcherThread = new TDWatcherVolumeThread(false, VolumeItem, IOSystemChangeFlags.DirectoryName, 100, 0,
                                                             MyFolderLanguage[TDFileThumbnailLanguage.FolderControlDataTipName]);
        // Results (volume row, not ready, watch ended) go to WatcherThread_ResultEvent; changes go
        // to WatcherThread_UpdateEvent, which restarts the refresh timer.
        VolumeItem.WatcherThread.ResultEvent += WatcherThread_ResultEvent;
        VolumeItem.WatcherThread.UpdateEvent += WatcherThread_UpdateEvent;
        // The folder thread reads the subfolders of one queued row at a time and hands each result
        // to FolderThread_ResultEvent; ChangedName, MultiSelectable and Dropdown shape the rows it
        // makes.
        VolumeItem.FolderThread = new TDFolderThread(HasFlag(TDFolderThumbnailFlags.ChangedName), VolumeItem,
                                                     MyFolderLanguage[TDFileThumbnailLanguage.FolderControlDataTipName]);
        VolumeItem.FolderThread.UseMultiSelectable = HasFlag(TDFolderThumbnailFlags.MultiSelectable);
        VolumeItem.FolderThread.UseDropdown = HasFlag(TDFolderThumbnailFlags.Dropdown);
        VolumeItem.FolderThread.ResultEvent += FolderThread_ResultEvent;
        // Added before Run, so WatcherThread_ResultEvent can find the item with IndexOf to place
        // its row between the others.
        MyVolumeList.Add(VolumeItem);
        // Install start reads the volume row first; watching begins only after the row has
        // arrived.
        VolumeItem.WatcherThread.Run(TDWatcherVolumeStart.Install);
      }//foreach
    }//Install()

    //===============================================================
    //void Install(String Path)
    //---------------------------------------------------------------
    //機　能：フォルダを開いて選択する (null = なし)
    //引　数：Path = フォルダパス (末尾に区切り文字)
    //---------------------------------------------------------------
    public void Install(String Path)
    {
      // GetVolumeItem gives null for a null path or one on no known volume; then every FolderPath
      // is cleared below.
      TDVolumeItem VolumeItem = GetVolumeItem(Path);
      foreach (TDVolumeItem Item in MyVolumeList)
      {
        // Only one volume keeps a target path, so an older seek on another volume cannot select a
        // second folder later; for "D:\Photos\" the D volume gets the path and C's is cleared.
        Item.FolderPath = Item == VolumeItem ? Path : null;
      }//foreach
      // A volume row not read yet continues from WatcherThread_ResultEvent.
      if (VolumeItem == null || VolumeItem.FolderItem == null) return;
      // When the tree is read down to the folder, SeekFolder selects it at once; otherwise it
      // queues reads and the walk goes on in FolderThread_ResultEvent.
      if (SeekFolder(VolumeItem, VolumeItem.FolderItem)) ChangedSelectList();
    }//Install()

    //===============================================================
    // Settings
    //===============================================================
    public void LoadSetting()
    {
      // The current value is the default, so a missing key keeps what Install took from the flags;
      // call it after Install, which overwrites this field.
      MyUseMenuPanelActive = MySetting.GetBoolean("MenuPanelActive", MyUseMenuPanelActive);
      ShowMenuPanel();
    }//LoadSetting()
    //---
    public void SaveSetting()
    {
      MySetting.SetBoolean("MenuPanelActive", MyUseMenuPanelActive);
    }//SaveSetting()

    //===============================================================
    // Threads
    //===============================================================
    public void RunThreads()
    {
      // Resumes the work that StopWaitThreads paused, volume by volume.
      foreach (TDVolumeItem VolumeItem in MyVolumeList)
      {
        if (!VolumeItem.WatcherThread.StateRun)
        {
          // A volume whose row has not arrived is read again from the start; one with a row only
          // goes back to watching.
          VolumeItem.WatcherThread.Run(VolumeItem.FolderItem == null ? TDWatcherVolumeStart.Install : TDWatcherVolumeStart.Watcher);
        }//if
        // The queue was kept by StopWaitThreads, so the stopped head row is read again.
        VolumeItem.RunFolderThread();
      }//foreach
      // The per-folder watchers of unwatched volumes restart on their own path, which is the
      // dictionary key.
      foreach (KeyValuePair<String, TDWatcherThread> Item in MyFolderWatcherDictionary)
      {
        if (!Item.Value.StateRun) Item.Value.Run(Item.Key);
      }//foreach
    }//RunThreads()
    //---
    public void StopWaitThreads()
    {
      // Pauses all threads but keeps the volume items, their queues and the folder watchers, so
      // RunThreads can continue from the same state.
      foreach (TDVolumeItem VolumeItem in MyVolumeList)
      {
        VolumeItem.WatcherThread.ExitStop();
        VolumeItem.FolderThread.StopWait();
      }//foreach
      foreach (TDWatcherThread Watcher in MyFolderWatcherDictionary.Values) Watcher.ExitStopWait();
      MyCountThread.StopWait();
    }//StopWaitThreads()
    //---
    public void CloseThreads()
    {
      // The timer goes off first, so a pending Tick cannot read rows of volumes that are being
      // dropped.
      MyRefreshTimer.Enabled = false;
      // Closed threads drop their volume item, so the volumes are built anew by Install.
      foreach (TDVolumeItem VolumeItem in MyVolumeList)
      {
        VolumeItem.WatcherThread.ExitClose();
        VolumeItem.FolderThread.ExitClose();
      }//foreach
      MyVolumeList.Clear();
      foreach (TDWatcherThread Watcher in MyFolderWatcherDictionary.Values) Watcher.ExitClose();
      MyFolderWatcherDictionary.Clear();
      MyUnwatchedVolumeList.Clear();
      MyCountThread.Close();
    }//CloseThreads()

    //===============================================================
    // Tools of the window
    //===============================================================
    public void FolderCopy()
    {
      // Puts the trimmed paths of the selected rows on the clipboard; UpdateTools then enables
      // Insert, which depends on the clipboard holding a file drop list.
      if (TDThumbnailPane.CopyPaths(MyRowSelectList.ConvertAll(Row => ((TDFolderRow)Row).Path))) UpdateTools(true);
    }//FolderCopy()
    //---
    public void FolderInsert()
    {
      // Insert needs one selected folder row as the target directory.
      TDFolderRow Folder = RowSingleSelectItem as TDFolderRow;
      if (Folder == null) return;
      // MakeInsertList returns an empty list and shows an error when the clipboard holds no files;
      // RunExchange then returns false and the folder is not recorded for reading.
      RunExchange(TDThumbnailPane.MakeInsertList(Folder.Path, MyFolderLanguage[TDFileThumbnailLanguage.FolderControlErrorNoDirFile]),
                  new List<TDFolderRow>() { Folder });
    }//FolderInsert()
    //---
    public void FolderPanel(Boolean Active)
    {
      // Switches the panel on or off for the user; SaveSetting stores this choice.
      MyUseMenuPanelActive = Active;
      ShowMenuPanel();
    }//FolderPanel()
    //---
    public void FolderNew()
    {
      // A new folder is made inside the single selected row only.
      TDFolderRow Folder = RowSingleSelectItem as TDFolderRow;
      if (Folder == null) return;
      // With "C:\Data\" and the language's new-folder name N this gives "C:\Data\N", or "C:\Data\N
      // (1)", "C:\Data\N (2)" ... when taken.
      String Path = TDThumbnailPane.GetFreePath(Folder.Path, MyFolderLanguage[TDFileThumbnailLanguage.FolderControlNewFolderName], "");
      // On failure only the error line is shown and the tree stays as it is.
      if (!IODirectory.Create(Path))
      {
        TDMessageLineWindow.ShowError(MyFolderLanguage[TDFileThumbnailLanguage.FolderControlErrorNewFolder], Path);
        return;
      }//if
      // The parent is read again and the new folder selected once it is listed.
      TDVolumeItem VolumeItem = GetVolumeItem(Folder.Path);
      // Row paths end with the separator, so the target gets one too; otherwise SeekFolder's
      // comparison with the new row would never match.
      VolumeItem.FolderPath = Path + IODirectory.DirectorySeparatorChar;
      // The new folder is opened through OpenEvent once SeekFolder selects it.
      MyOpenSeekFolder = true;
      // Expand true records the parent in ExpandedDictionary, so it opens when its folders arrive
      // and the seek can reach the new child.
      ReadFolder(VolumeItem, Folder, true);
    }//FolderNew()
    //---
    public void FolderDestroy()
    {
      // Shreds the selected non-root, writable folders; the parents of all selected rows are read
      // again afterwards.
      RunExchange(MakeSelectItemList(IOSystemAction.Shredder), GetSelectParentList());
    }//FolderDestroy()
    //---
    public void FolderDelete()
    {
      // With DeleteEmpty only empty folders may go (dialogs that create folders).
      if (HasFlag(TDFolderThumbnailFlags.DeleteEmpty) && !IsSelectEmpty())
      {
        // Nothing is deleted when any selected folder has entries or cannot be read.
        TDMessageLineWindow.ShowError(MyFolderLanguage[TDFileThumbnailLanguage.FolderControlErrorNoDelete], null);
        return;
      }//if
      // Deletes the selected non-root, writable folders and reads their parents again once the
      // exchange ends.
      RunExchange(MakeSelectItemList(IOSystemAction.Delete), GetSelectParentList());
    }//FolderDelete()
    //---
    public void ClearSelected()
    {
      // DrawControl only runs when a device exists, so this can be called before the control is
      // shown.
      ClearSelectList();
      if (MyDevice != null) DrawControl();
      ChangedSelectList();
    }//ClearSelected()

    //===============================================================
    // ITDExchange
    //===============================================================
    public void FileExchangeUpdate(TDExchangeItem Item)
    {
      // The folders are read again once the whole exchange has ended.
    }//FileExchangeUpdate()
    //---
    public void FileExchangeResult(Boolean Cancel, List<TDExchangeItem> ItemList)
    {
      // Cancel and ItemList are not used: each recorded parent is read again whatever the exchange
      // did.
      foreach (TDFolderRow Row in MyExchangeList)
      {
        // GetVolumeItem may give null when the volumes were built anew meanwhile; ReadFolder then
        // does nothing.
        ReadFolder(GetVolumeItem(Row.Path), Row, false);
      }//foreach
      MyExchangeList.Clear();
      // Pairs with the OnExchanged(true) raised when the exchange started.
      OnExchanged(false);
    }//FileExchangeResult()

    //===============================================================
    // Overrides
    //===============================================================
    protected override void OnClipboardChanged()
    {
      // A clipboard change can enable or disable Insert, so the tools are checked again.
      UpdateTools(true);
    }//OnClipboardChanged()

    //===============================================================
    // Thread events
    //===============================================================
    private void WatcherThread_ResultEvent(TDThread Thread, Object Object)
    {
      // A closed thread has dropped its volume item, so VolumeItem may be null here.
      TDWatcherVolumeThread WatcherThread = (TDWatcherVolumeThread)Thread;
      TDVolumeItem VolumeItem = WatcherThread.VolumeItem;
      TDWatcherVolumeResult Result = (TDWatcherVolumeResult)Object;
      // Results of closed threads, and results that are not volume results, are ignored.
      if (VolumeItem == null || Result == null) return;
      //---準備できていない---
      if (!Result.IsReady)
      {
        // For a volume that is not ready the row and its children go away; with FolderItem null,
        // RunThreads later starts it again with Install.
        if (VolumeItem.FolderItem != null) RemoveRowItem(true, VolumeItem.FolderItem, null);
        VolumeItem.FolderItem = null;
        UpdateList();
        DrawControl();
        return;
      }//if
      //---監視終了---
      if (Result.FolderItem == null)
      {
        // A watch that ended without error (time out) is started again.
        if (Result.Error == IOWatcherError.None) WatcherThread.Run(TDWatcherVolumeStart.Watcher);
        // The volume cannot be watched: the open folders are watched instead.
        else if (Result.Error != IOWatcherError.Exit && !MyUnwatchedVolumeList.Contains(VolumeItem)) MyUnwatchedVolumeList.Add(VolumeItem);
        // Runs after either case, so a volume that has just become unwatched gets watchers for its
        // open rows.
        UpdateFolderWatchers();
        return;
      }//if
      //---ボリューム行---
      TDFolderRow Root = Result.FolderItem;
      // The expand button is set for the current width of its cell.
      Root.SetExpandableImage(DataIndexExpanded, Root.DataList[DataIndexExpanded].Width);
      // A repeated result, for example after the volume became ready again, replaces the old row.
      if (VolumeItem.FolderItem != null) RemoveRowItem(true, VolumeItem.FolderItem, null);
      VolumeItem.FolderItem = Root;
      // All rows of an earlier tree are dropped from the lookup; the tree starts again from the
      // root.
      VolumeItem.FolderDictionary.Clear();
      VolumeItem.FolderDictionary[Root.Path] = Root;
      // Volume rows keep the order of the volume list.
      TDDataRowItem Before = null;
      // Finds the next volume in the list that already has a row; with C, D, E and only E shown,
      // D's row goes before E's, and with none after it the row is appended.
      for (Int32 Index = MyVolumeList.IndexOf(VolumeItem) + 1; Index < MyVolumeList.Count && Before == null; Index++)
      {
        Before = MyVolumeList[Index].FolderItem;
      }//for
      if (Before == null) AddRowItem(Root); else InsertBeforeRowItem(Before, Root);
      UpdateList();
      DrawControl();
      // The root's folders are read next; with a seek path pending the root is marked to open so
      // the walk can go on.
      ReadFolder(VolumeItem, Root, VolumeItem.FolderPath != null);
      // Watching starts only after the row is in place.
      WatcherThread.Run(TDWatcherVolumeStart.Watcher);
    }//WatcherThread_ResultEvent()
    //---
    private void WatcherThread_UpdateEvent(TDThread Thread, Object Object)
    {
      // Changes come in bursts; the folders are read again once it is quiet (Refresh).
      if (!HasFlag(TDFolderThumbnailFlags.Refresh)) return;
      // Turning the timer off and on again resets its countdown, so the read happens once, 500 ms
      // after the last change.
      MyRefreshTimer.Enabled = false;
      MyRefreshTimer.Enabled = true;
    }//WatcherThread_UpdateEvent()
    //---
    private void RefreshTimer_Tick(Object Sender, EventArgs Args)
    {
      // One tick only; the next change starts the timer again.
      MyRefreshTimer.Enabled = false;
      foreach (TDVolumeItem VolumeItem in MyVolumeList)
      {
        foreach (TDFolderRow Row in VolumeItem.FolderDictionary.Values)
        {
          // Only rows already read are read again; unread rows have no children to refresh.
          if (Row.RowList != null) ReadFolder(VolumeItem, Row, false);
        }//foreach
      }//foreach
    }//RefreshTimer_Tick()
    //---
    private void FolderThread_ResultEvent(TDThread Thread, Object Object)
    {
      // A closed thread has no volume item, so its late results are dropped.
      TDVolumeItem VolumeItem = ((TDFolderThread)Thread).VolumeItem;
      TDFolderThreadResult Result = Object as TDFolderThreadResult;
      if (VolumeItem == null || Result == null) return;
      TDFolderRow Parent = Result.ParentItem;
      // True when this row was asked to open (ReadFolder with Expand) before its folders arrived.
      Boolean Expand = VolumeItem.ExpandedDictionary != null && VolumeItem.ExpandedDictionary.ContainsKey(Parent.Path);
      // Kept to tell, at the end, whether merging removed rows from the selection.
      Int32 SelectCount = MyRowSelectList.Count;
      // The head of the queue is done; the next row starts while this one is shown.
      VolumeItem.RunNextFolderThread();
      //---古い子行を隠す---
      Boolean Reinsert = false;
      // Hides the open row's children while RowList is replaced; Reinsert remembers that it was
      // open so it reopens with the new list.
      if (Parent.Expanded)
      {
        // A row without children is only marked closed.
        if (Parent.RowList == null || Parent.RowList.Count == 0) Parent.Expanded = false;
        else ReductionRow(false, Parent);
        Reinsert = !Parent.Expanded;
      }//if
      //---子行の統合---
      Result.FolderList.Sort((A, B) => String.Compare(A.Name, B.Name, StringComparison.CurrentCultureIgnoreCase));
      // The old children by path; whatever is left in it after the merge no longer exists.
      Dictionary<String, TDFolderRow> OldDictionary = new Dictionary<String, TDFolderRow>();
      if (Parent.RowList != null)
      {
        foreach (TDFolderRow Row in Parent.RowList) OldDictionary[Row.Path] = Row;
      }//if
      List<TDDataRowItem> RowList = new List<TDDataRowItem>();
      foreach (TDFolderRow Row in Result.FolderList)
      {
        TDFolderRow OldRow;
        // Rows that stay keep their expanded state and children.
        if (OldDictionary.TryGetValue(Row.Path, out OldRow))
        {
          // Removing the match leaves only vanished rows in the dictionary.
          OldDictionary.Remove(Row.Path);
          RowList.Add(OldRow);
          continue;
        }//if
        // A new row gets its expand button and width and is registered in FolderDictionary, so
        // refresh, seek and watchers can find it.
        Row.SetExpandableImage(DataIndexExpanded, Row.DataList[DataIndexExpanded].Width);
        UpdateRowWidth(Row);
        VolumeItem.FolderDictionary[Row.Path] = Row;
        RowList.Add(Row);
      }//foreach
      // Vanished folders and all their descendants leave FolderDictionary and the selection.
      foreach (TDFolderRow Row in OldDictionary.Values)
      {
        RemoveFolder(VolumeItem, Row);
      }//foreach
      // The parent's list is replaced with the merged one: old row objects where folders stayed,
      // new ones where they appeared.
      Parent.RowList = RowList;
      //---展開---
      if (Expand) ExpandedRow(Parent);
      else if (Reinsert) ExpandedRow(false, Parent);
      // Children of an open folder are read too, so their expand buttons are right.
      if (Parent.Expanded)
      {
        // Children not yet read are queued; ReadFolder skips rows already in the queue.
        foreach (TDFolderRow Row in Parent.RowList)
        {
          if (Row.RowList == null) ReadFolder(VolumeItem, Row, false);
        }//foreach
      }//if
      // Goes on walking toward a pending FolderPath from this parent.
      Boolean Selected = SeekFolder(VolumeItem, Parent);
      UpdateSelectList();
      UpdateList();
      DrawControl();
      UpdateFolderWatchers();
      // Raised when the seek selected a row or when vanished rows changed the number of selected
      // rows.
      if (Selected || SelectCount != MyRowSelectList.Count) ChangedSelectList();
    }//FolderThread_ResultEvent()
    //---
    private void CountThread_Event(TDThread Thread, Object Object)
    {
      // Values of other types are ignored.
      TDFolderCount Count = Object as TDFolderCount;
      if (Count == null) return;
      // Count, directory label, file count, file label and size; 3 folders, 40 files and 2048
      // bytes read "3 …, 40 …, 2.0 KB".
      MyLabelCount.Text = Count.DirectoryCount + " " + MyFolderLanguage[TDFileThumbnailLanguage.FolderControlPanelLabelDirCount] + ", " +
                          Count.FileCount + " " + MyFolderLanguage[TDFileThumbnailLanguage.FolderControlPanelLabelFileCount] + ", " +
                          TDThumbnailPane.GetFileSize(Count.FileSize);
      MyMenuPanel.DrawControl();
    }//CountThread_Event()
    //---
    private void Attribute_ChangedEvent(TDCheckedControl Sender, Boolean Checked)
    {
      // The change is applied to every selected row except volume roots.
      foreach (TDFolderRow Row in MyRowSelectList)
      {
        if (Row.IsRoot) continue;
        // SetAttribute returns what the file system kept for that attribute, or the old value on
        // failure, so the row follows the real result.
        Row.Attribute = TDThumbnailPane.SetAttribute(TDThumbnailPane.TrimPath(Row.Path), Row.Attribute, Sender.Index, Checked,
                                                     MyFolderLanguage[TDFileThumbnailLanguage.FolderControlErrorAttribute]);
      }//foreach
      // Redraws the check boxes from the new row attributes, so a change the system did not keep
      // shows unchecked again.
      UpdateMenuPanel();
    }//Attribute_ChangedEvent()

    //===============================================================
    // Data control events
    //===============================================================
    private void Data_SelectEvent(Boolean Down, MouseButtons Button, Int32 RowIndex, TDDataRowItem RowItem, Int32 ItemIndex, TDDataItem Item)
    {
      // Only the release of the button counts as a selection.
      if (Down) return;
      // Every row of this control is a TDFolderRow, so the cast holds for each selected row.
      if (OpenEvent != null) OpenEvent(((TDFolderRow)RowItem).Path);
      ChangedSelectList();
    }//Data_SelectEvent()
    //---
    private void Data_MultiSelectEvent(Boolean Down, MouseButtons Button, Int32 Count)
    {
      // Acts on release only, like the single selection.
      if (Down) return;
      ChangedSelectList();
    }//Data_MultiSelectEvent()
    //---
    private void Data_ExpandedEvent(Boolean Down, MouseButtons Button, Int32 RowIndex, TDDataRowItem RowItem, Int32 ItemIndex, TDDataItem Item)
    {
      // On release the set of open rows may have changed, so the folder watchers are matched to
      // it.
      if (!Down)
      {
        UpdateFolderWatchers();
        return;
      }//if
      TDFolderRow Row = (TDFolderRow)RowItem;
      TDVolumeItem VolumeItem = GetVolumeItem(Row.Path);
      // A row whose path lies on no known volume is not read.
      if (VolumeItem == null) return;
      // Not read yet: the row opens when its folders arrive.
      if (Row.RowList == null)
      {
        // Expand true marks the row to open when FolderThread_ResultEvent merges its folders.
        ReadFolder(VolumeItem, Row, true);
        return;
      }//if
      // Reads the unread children of the row being opened, so their expand buttons show whether
      // they have subfolders.
      foreach (TDFolderRow Child in Row.RowList)
      {
        if (Child.RowList == null) ReadFolder(VolumeItem, Child, false);
      }//foreach
    }//Data_ExpandedEvent()
    //---
    private void Data_ReducedEvent(Boolean Down, MouseButtons Button, Int32 RowIndex, TDDataRowItem RowItem, Int32 ItemIndex, TDDataItem Item)
    {
      // Closed rows lose their folder watchers.
      if (!Down) UpdateFolderWatchers();
    }//Data_ReducedEvent()
    //---
    private void Data_ClickEvent(Boolean Down, MouseButtons Button, Int32 RowIndex, TDDataRowItem RowItem, Int32 ItemIndex, TDDataItem Item)
    {
      // The only clickable cell is the rename button of a folder row.
      if (Down || Item.DisplayType != TDDataDisplayType.ImageHover) return;
      // Row is always a TDFolderRow here.
      TDFolderRow Row = (TDFolderRow)RowItem;
      // Volume rows cannot be renamed.
      if (Row.IsRoot) return;
      TDValueArgs Args = new TDValueArgs();
      // The editor starts with the current name and limits the length and characters of the new
      // one.
      Args.SetText(false, Row.Name, IOFile.MaxFileLength, IOFile.InvalidFileName);
      // Opens the editor on the name cell; the value is checked in Data_EditEvent and applied in
      // Data_EditEndEvent.
      OpenItemEdit(Row, DataIndexName, Args);
    }//Data_ClickEvent()
    //---
    private void Data_EditEvent(Object Value, ref Boolean Error, Int32 RowIndex, TDDataRowItem RowItem, Int32 ItemIndex, TDDataItem Item)
    {
      TDFolderRow Row = (TDFolderRow)RowItem;
      String Name = (String)Value;
      // Empty or blank names are flagged as an error.
      if (Name == null || Name.Trim() == String.Empty)
      {
        Error = true;
        return;
      }//if
      // The unchanged name needs no check.
      if (Name == Row.Name) return;
      // The parent path ends with a separator, so "C:\Data\" + "New" gives the sibling path
      // "C:\Data\New".
      String Path = ((TDFolderRow)Row.Parent).Path + Name;
      // Any existing file or folder with that name is flagged as an error.
      if (IODirectory.Exists(Path) || IOFile.Exists(Path)) Error = true;
    }//Data_EditEvent()
    //---
    private void Data_EditEndEvent(Object Value, Int32 RowIndex, TDDataRowItem RowItem, Int32 ItemIndex, TDDataItem Item)
    {
      TDFolderRow Row = (TDFolderRow)RowItem;
      String Name = (String)Value;
      // No exchange runs for a cancelled or unchanged edit.
      if (Name == null || Name == Row.Name) return;
      TDFolderRow Parent = (TDFolderRow)Row.Parent;
      List<TDExchangeItem> ItemList = new List<TDExchangeItem>();
      // A rename from the trimmed old path to the new path in the same parent.
      ItemList.Add(new TDExchangeItem(false, false, true, IOSystemAction.Name, Row.Name, TDThumbnailPane.TrimPath(Row.Path), Parent.Path + Name, null));
      // The parent is read again after the rename so the new name and sort order show.
      RunExchange(ItemList, new List<TDFolderRow>() { Parent });
    }//Data_EditEndEvent()
    //---
    private void Data_MoveEvent(Boolean Down, MouseButtons Button, Int32 RowIndex, TDDataRowItem RowItem, TDDataRowItem OverItem)
    {
      // Dropping the selected folders on another folder moves them there.
      if (Down) return;
      // The drop target has to be a writable folder row.
      TDFolderRow Target = OverItem as TDFolderRow;
      if (Target == null || Target.IsReadOnly) return;
      // The parents are taken from the whole selection, before the rows below are filtered.
      List<TDFolderRow> ParentList = GetSelectParentList();
      List<TDExchangeItem> ItemList = new List<TDExchangeItem>();
      foreach (TDFolderRow Row in MyRowSelectList)
      {
        // Volume roots, read-only rows and rows already inside the target are not moved.
        if (Row.IsRoot || Row.IsReadOnly || Row.Parent == Target) continue;
        // A folder cannot go into itself or its subtree: "C:\A\" dropped on "C:\A\B\" is skipped
        // because the target starts with "C:\A\".
        if (Target.Path.StartsWith(Row.Path, StringComparison.OrdinalIgnoreCase)) continue;
        // The destination is the target path plus the name, for example "D:\T\" + "A" gives
        // "D:\T\A".
        ItemList.Add(new TDExchangeItem(false, false, true, IOSystemAction.Move, Row.Name, TDThumbnailPane.TrimPath(Row.Path), Target.Path + Row.Name, null));
      }//foreach
      if (ItemList.Count == 0)
      {
        // A press without a drop only selected the row.
        ChangedSelectList();
        return;
      }//if
      // The target is read again too, so the moved folders show up there.
      ParentList.Add(Target);
      RunExchange(ItemList, ParentList);
    }//Data_MoveEvent()

    //===============================================================
    // Helpers
    //===============================================================
    private Boolean HasFlag(TDFolderThumbnailFlags Flag)
    {
      // All bits of Flag must be set; for a flag A | B both A and B are needed.
      return (MyFolderFlags & Flag) == Flag;
    }//HasFlag()
    //---
    private TDVolumeItem GetVolumeItem(String Path)
    {
      // The longest volume path that starts the path (mount points inside a volume).
      if (Path == null) return null;
      TDVolumeItem Result = null;
      foreach (TDVolumeItem VolumeItem in MyVolumeList)
      {
        // Case-insensitive prefix test against each volume path.
        if (!Path.StartsWith(VolumeItem.Path, StringComparison.OrdinalIgnoreCase)) continue;
        // The longest match wins: for "/media/usb/x/" both "/" and "/media/usb/" match, and the
        // second is chosen.
        if (Result == null || Result.Path.Length < VolumeItem.Path.Length) Result = VolumeItem;
      }//foreach
      return Result;
    }//GetVolumeItem()
    //---
    private void UpdateFolderWatchers()
    {
      // The open rows of an unwatched volume are watched; a change reads the folders again.
      Dictionary<String, TDFolderRow> OpenDictionary = new Dictionary<String, TDFolderRow>();
      // Collects the open rows of all unwatched volumes by path.
      foreach (TDVolumeItem VolumeItem in MyUnwatchedVolumeList)
      {
        foreach (TDFolderRow Row in VolumeItem.FolderDictionary.Values)
        {
          if (Row.Expanded) OpenDictionary[Row.Path] = Row;
        }//foreach
      }//foreach
      // Iterates a copy of the keys, because removing entries from the dictionary while
      // enumerating it would throw.
      foreach (String Path in new List<String>(MyFolderWatcherDictionary.Keys))
      {
        if (OpenDictionary.ContainsKey(Path)) continue;
        // Watchers of rows that are no longer open are closed and dropped.
        MyFolderWatcherDictionary[Path].ExitClose();
        MyFolderWatcherDictionary.Remove(Path);
      }//foreach
      foreach (String Path in OpenDictionary.Keys)
      {
        if (MyFolderWatcherDictionary.ContainsKey(Path)) continue;
        // Notify: the count of changes once it has been quiet for 200 ms.
        TDWatcherThread Watcher = new TDWatcherThread(false, false, TDWatcherType.Notify, IOSystemChangeFlags.DirectoryName, 200);
        // A change goes to the same handler as volume changes, so with Refresh it restarts the
        // refresh timer.
        Watcher.UpdateEvent += WatcherThread_UpdateEvent;
        MyFolderWatcherDictionary[Path] = Watcher;
        // The watcher is registered before it runs, so the next call neither opens a second one
        // nor misses closing it.
        Watcher.Run(Path);
      }//foreach
    }//UpdateFolderWatchers()
    //---
    private void ReadFolder(TDVolumeItem VolumeItem, TDFolderRow Row, Boolean Expand)
    {
      // Rows on no known volume are not read.
      if (VolumeItem == null) return;
      if (Expand)
      {
        // Created on first use; the value is never read, the dictionary only works as a set of
        // paths to open.
        if (VolumeItem.ExpandedDictionary == null) VolumeItem.ExpandedDictionary = new Dictionary<String, Object>();
        // Recorded before the queue check, so a row already queued still opens when its result
        // comes.
        VolumeItem.ExpandedDictionary[Row.Path] = null;
      }//if
      // FolderList holds the queued rows; a row is queued once only.
      if (VolumeItem.FolderList.Contains(Row)) return;
      VolumeItem.RunFolderThread(Row);
    }//ReadFolder()
    //---
    private void RemoveFolder(TDVolumeItem VolumeItem, TDFolderRow Row)
    {
      // Unregisters the row and, recursively, all its read descendants.
      VolumeItem.FolderDictionary.Remove(Row.Path);
      // Deselected so that a vanished folder leaves the selection when UpdateSelectList runs.
      Row.Selected = false;
      if (Row.RowList == null) return;
      foreach (TDFolderRow Child in Row.RowList) RemoveFolder(VolumeItem, Child);
    }//RemoveFolder()
    //---
    private Boolean SeekFolder(TDVolumeItem VolumeItem, TDFolderRow Row)
    {
      // Walks from a read row toward VolumeItem.FolderPath; true when it got selected.
      String FolderPath = VolumeItem.FolderPath;
      // No pending target: nothing to do.
      if (FolderPath == null) return false;
      // Exact match: the target is consumed, selected, scrolled to the middle and opened if
      // MyOpenSeekFolder asks for it.
      if (String.Equals(Row.Path, FolderPath, StringComparison.OrdinalIgnoreCase))
      {
        VolumeItem.FolderPath = null;
        SelectRow(true, Row);
        UpdateList();
        VisibleRow(Row, TDVerticalAlignment.Center);
        if (MyOpenSeekFolder && OpenEvent != null) OpenEvent(Row.Path);
        MyOpenSeekFolder = false;
        return true;
      }//if
      // This row is not on the way to the target.
      if (!FolderPath.StartsWith(Row.Path, StringComparison.OrdinalIgnoreCase)) return false;
      // An unread row on the way is read and marked to open; the walk goes on when
      // FolderThread_ResultEvent calls SeekFolder with it.
      if (Row.RowList == null)
      {
        ReadFolder(VolumeItem, Row, true);
        return false;
      }//if
      foreach (TDFolderRow Child in Row.RowList)
      {
        // Child paths end with a separator, so for the target "C:\A\B\" the child "C:\A\" matches
        // and "C:\AB\" does not.
        if (!FolderPath.StartsWith(Child.Path, StringComparison.OrdinalIgnoreCase)) continue;
        // Each row on the way is opened, then the walk goes one level down.
        ExpandedRow(Row);
        return SeekFolder(VolumeItem, Child);
      }//foreach
      // The folder does not exist (any more).
      VolumeItem.FolderPath = null;
      // No child leads to the target, and the target was cleared, so the search ends.
      return false;
    }//SeekFolder()
    //---
    private void ChangedSelectList()
    {
      // Every selection change updates the tools, the menu panel and the SelectEvent listeners in
      // this order.
      UpdateTools(true);
      UpdateMenuPanel();
      if (SelectEvent != null) SelectEvent(MyRowSelectList.Count);
    }//ChangedSelectList()
    //---
    private void UpdateTools(Boolean Paint)
    {
      // Without a listener there are no tools to update.
      if (ToolEvent == null) return;
      TDFolderRow Folder = RowSingleSelectItem as TDFolderRow;
      // New folder and insert need a single selected, writable folder.
      Boolean CanWrite = Folder != null && !Folder.IsReadOnly;
      // Shred and delete need a selection with no volume root and no read-only row.
      Boolean CanChange = MyRowSelectList.Count > 0;
      foreach (TDFolderRow Row in MyRowSelectList)
      {
        if (Row.IsRoot || Row.IsReadOnly) CanChange = false;
      }//foreach
      // Copy needs any selection.
      ToolEvent(false, UseCopy && MyRowSelectList.Count > 0, ToolIndexCopy);
      ToolEvent(false, UseInsert && CanWrite && Clipboard.ContainsFileDropList(), ToolIndexInsert);
      ToolEvent(false, UseMenuPanel, ToolIndexPanel);
      ToolEvent(false, UseNewFolder && CanWrite, ToolIndexNew);
      ToolEvent(false, UseDestroy && CanChange, ToolIndexDestroy);
      // Paint is passed only with the last tool, so the tool bar is drawn once after all six
      // updates.
      ToolEvent(Paint, UseDelete && CanChange, ToolIndexDelete);
    }//UpdateTools()
    //---
    private void ShowMenuPanel()
    {
      // The base Panel property shows the floating panel; null hides it.
      Panel = UseMenuPanel && MyUseMenuPanelActive ? MyMenuPanel : null;
      UpdateMenuPanel();
      // Drawn only once a device exists.
      if (MyDevice != null) DrawControl();
    }//ShowMenuPanel()
    //---
    private void UpdateMenuPanel()
    {
      // Nothing to update while the panel is hidden or the control has not been drawn.
      if (Panel == null || MyDevice == null) return;
      // Both labels stay empty until counts and volume data are known; with no selection they stay
      // empty.
      MyLabelCount.Text = String.Empty;
      MyLabelVolume.Text = String.Empty;
      List<String> PathList = new List<String>();
      List<IOSystemAttribute> AttributeList = new List<IOSystemAttribute>();
      foreach (TDFolderRow Row in MyRowSelectList)
      {
        PathList.Add(Row.Path);
        // Volume roots keep their attributes.
        if (!Row.IsRoot) AttributeList.Add(Row.Attribute);
      }//foreach
      // Check state comes from the selected non-root rows; the flags decide which boxes can be
      // changed.
      TDThumbnailPane.UpdateAttributeArray(MyAttributeArray, AttributeList, HasFlag(TDFolderThumbnailFlags.AttributeHidden),
                                           HasFlag(TDFolderThumbnailFlags.AttributeReadOnly), HasFlag(TDFolderThumbnailFlags.AttributeOther));
      if (PathList.Count > 0)
      {
        // The count thread starts on all selected paths and reports to CountThread_Event.
        MyCountThread.Run(PathList);
        // The volume label describes the volume of the first selected row only.
        TDVolumeItem VolumeItem = GetVolumeItem(PathList[0]);
        if (VolumeItem != null)
        {
          // Used space is Size minus FreeSize: 100 GB with 40 GB free shows 100.0 GB, 60.0 GB,
          // then the free space available.
          MyLabelVolume.Text = VolumeItem.Format + ", " + TDThumbnailPane.GetFileSize(VolumeItem.Size) + ", " +
                               TDThumbnailPane.GetFileSize(VolumeItem.Size - VolumeItem.FreeSize) + ", " + TDThumbnailPane.GetFileSize(VolumeItem.FreeAvailableSize);
        }//if
      }//if
      MyMenuPanel.DrawControl();
    }//UpdateMenuPanel()
    //---
    private Boolean IsSelectEmpty()
    {
      // With no selection the result is true.
      foreach (TDFolderRow Row in MyRowSelectList)
      {
        try
        {
          // Only the first entry is fetched; MoveNext is true when the folder has at least one
          // file or subfolder.
          if (System.IO.Directory.EnumerateFileSystemEntries(Row.Path).GetEnumerator().MoveNext()) return false;
        }
        catch (Exception)
        {
          // A folder that cannot be read counts as not empty, so it is not deleted.
          return false;
        }//try
      }//foreach
      return true;
    }//IsSelectEmpty()
    //---
    private List<TDExchangeItem> MakeSelectItemList(IOSystemAction Action)
    {
      List<TDExchangeItem> ItemList = new List<TDExchangeItem>();
      foreach (TDFolderRow Row in MyRowSelectList)
      {
        // Volume roots and read-only rows are left out, so the list can be empty; RunExchange then
        // does nothing.
        if (Row.IsRoot || Row.IsReadOnly) continue;
        ItemList.Add(new TDExchangeItem(false, false, Action, Row.Name, TDThumbnailPane.TrimPath(Row.Path), null));
      }//foreach
      return ItemList;
    }//MakeSelectItemList()
    //---
    private List<TDFolderRow> GetSelectParentList()
    {
      List<TDFolderRow> ParentList = new List<TDFolderRow>();
      foreach (TDFolderRow Row in MyRowSelectList)
      {
        // Each parent is listed once, however many selected rows share it; rows without a parent
        // add nothing.
        if (Row.Parent != null && !ParentList.Contains((TDFolderRow)Row.Parent)) ParentList.Add((TDFolderRow)Row.Parent);
      }//foreach
      return ParentList;
    }//GetSelectParentList()
    //---
    private void RunExchange(List<TDExchangeItem> ItemList, List<TDFolderRow> ParentList)
    {
      // The parents are read again once the exchange has ended.
      MyExchangeList.AddRange(ParentList);
      // When the exchange does not start, nothing will call FileExchangeResult, so the recorded
      // parents are dropped here.
      if (!TDThumbnailPane.RunExchange(this, ItemList, OnExchanged)) MyExchangeList.Clear();
    }//RunExchange()
    //---
    private void OnExchanged(Boolean Begin)
    {
      // Forwards the begin or end of an exchange to ExchangedEvent listeners.
      if (ExchangedEvent != null) ExchangedEvent(Begin);
    }//OnExchanged()

  }//TDFolderThumbnailControl

  //=========================================================
  //◇ TDThumbnailPane ファイルペインとフォルダペインの共通部分
  //---------------------------------------------------------
  // Menu panel with the attribute check boxes, exchanges, paths and sizes of both panes.
  internal static class TDThumbnailPane
  {
    // Attributes of the check boxes; their texts stand at 2, 4 ... 14 in both language arrays
    // (PanelCheckedAchive .. PanelCheckedTemporary), each tip one after its text.
    private static readonly IOSystemAttribute[] AttributeArray = {
      IOSystemAttribute.Archive, IOSystemAttribute.Hidden, IOSystemAttribute.NotContentIndexed, IOSystemAttribute.Offline,
      IOSystemAttribute.ReadOnly, IOSystemAttribute.System, IOSystemAttribute.Temporary };
    /// <summary>
    /// The text of attribute i is at 2 + 2i and its tip one after: Offline (i = 3) uses 8 and 9.
    /// </summary>
    private const Int32 TextIndexAttribute = 2;

    //---
    public static TDCheckedControl[] MakeAttributeArray(String[] Language, TDCheckedControl.ChangedHandler ChangedEvent)
    {
      // One check box per entry of AttributeArray, in the same order.
      TDCheckedControl[] CheckedArray = new TDCheckedControl[AttributeArray.Length];
      for (Int32 Index = 0; Index < CheckedArray.Length; Index++)
      {
        CheckedArray[Index] = new TDCheckedControl(false, false, TDControlStyle.None, Language[TextIndexAttribute + Index * 2],
                                                   Language[TextIndexAttribute + Index * 2 + 1]);
        // Index links the box to its attribute; UpdateAttributeArray and SetAttribute look it up
        // with this value.
        CheckedArray[Index].Index = Index;
        CheckedArray[Index].ChangedEvent += ChangedEvent;
      }//for
      return CheckedArray;
    }//MakeAttributeArray()
    //---
    public static TDPanelControl MakeMenuPanel(TDScrollControl Pane, Int32 Width, TDLabelControl[] LabelArray, TDCheckedControl[] CheckedArray)
    {
      // The labels one under the other, the check boxes below them in two columns.
      Padding Margin = TDGlobalSetting.ZoomPadding(5);
      TDPanelControl Panel = new TDPanelControl(true, true, Margin);
      Int32 Y = 0;
      foreach (TDLabelControl Label in LabelArray)
      {
        Panel.AddControl(true, TDHorizontalAlignment.Left, TDVerticalAlignment.Top, TDHorizontalAlignment.Right,
                         TDVerticalAlignment.Nothing, 0, Y, 0, 0, Label, Label.Size);
        // Labels stack from the top; Y ends at the bottom of the last label.
        Y += Label.Height;
      }//foreach
      Int32 CheckedWidth = 0;
      // The column width is the widest box plus the left margin.
      foreach (TDCheckedControl Checked in CheckedArray) CheckedWidth = Math.Max(CheckedWidth, Checked.Width + Margin.Left);
      // All boxes get the same size, with the height of the first, so CheckedArray must not be
      // empty.
      Size CheckedSize = new Size(CheckedWidth, CheckedArray[0].Height);
      for (Int32 Index = 0; Index < CheckedArray.Length; Index++)
      {
        // Two columns: index 0 left and 1 right in the first row, 2 left in the second, and so on.
        Panel.AddControl(true, CheckedArray[Index], new Point(Index % 2 * CheckedWidth, Y + Index / 2 * CheckedSize.Height), CheckedSize);
      }//for
      // The row count is rounded up: seven boxes take four rows.
      Y += (CheckedArray.Length + 1) / 2 * CheckedSize.Height;
      // The width is at least the zoomed Width or two columns plus margins; the height is the
      // content plus the vertical margin.
      Pane.PanelSize = new Size(Math.Max(TDGlobalSetting.ZoomInt32(Width), 2 * CheckedWidth + Margin.Horizontal), Y + Margin.Vertical);
      return Panel;
    }//MakeMenuPanel()
    //---
    public static void UpdateAttributeArray(TDCheckedControl[] CheckedArray, List<IOSystemAttribute> AttributeList,
                                            Boolean UseHidden, Boolean UseReadOnly, Boolean UseOther)
    {
      // Checked when every selected item has the attribute; the flags say which ones may change.
      foreach (TDCheckedControl Checked in CheckedArray)
      {
        IOSystemAttribute Attribute = AttributeArray[Checked.Index];
        // Checked only when every item has the attribute; with hidden and non-hidden items mixed,
        // Hidden is unchecked, and an empty list checks nothing.
        Checked.Checked = AttributeList.Count > 0 && AttributeList.TrueForAll(Item => (Item & Attribute) != 0);
        // Hidden and ReadOnly each have their own flag and all other attributes share UseOther;
        // with no items every box is disabled.
        Checked.Enabled = AttributeList.Count > 0 && (Attribute == IOSystemAttribute.Hidden ? UseHidden
                                                    : Attribute == IOSystemAttribute.ReadOnly ? UseReadOnly : UseOther);
      }//foreach
    }//UpdateAttributeArray()
    //---
    public static IOSystemAttribute SetAttribute(String Path, IOSystemAttribute Attribute, Int32 Index, Boolean Set, String ErrorText)
    {
      // Returns the attributes with the one of the check box as the system keeps it
      // (Mono keeps only read-only, as the owner's write permission).
      IOSystemAttribute Flag = AttributeArray[Index];
      try
      {
        // The current attributes are read first so that only one bit changes.
        System.IO.FileAttributes Old = System.IO.File.GetAttributes(Path);
        // The cast takes the IOSystemAttribute bit as the matching System.IO.FileAttributes bit.
        System.IO.FileAttributes FileFlag = (System.IO.FileAttributes)Flag;
        // Sets or clears only that bit and keeps all the others.
        System.IO.File.SetAttributes(Path, Set ? Old | FileFlag : Old & ~FileFlag);
        // Reads the attributes back, so the returned bit is what the system stored; the other bits
        // come from Attribute.
        return (Attribute & ~Flag) | ((IOSystemAttribute)System.IO.File.GetAttributes(Path) & Flag);
      }
      catch (Exception)
      {
        // On any failure the error line is shown and the attributes come back unchanged.
        TDMessageLineWindow.ShowError(ErrorText, Path);
        return Attribute;
      }//try
    }//SetAttribute()
    //---
    public static Boolean RunExchange(ITDExchange Pane, List<TDExchangeItem> ItemList, Action<Boolean> ExchangedEvent)
    {
      // The other pane pauses its threads while the exchange window works; true = it works,
      // and FileExchangeResult comes at its end.
      if (ItemList.Count == 0) return false;
      // Listeners learn of the exchange before its window starts.
      ExchangedEvent(true);
      // True means the exchange window took the items and the pane's FileExchangeResult will
      // follow.
      if (TDExchangeWindow.Run(500, Form.ActiveForm, Pane, ItemList)) return true;
      // When the window does not start, the end is reported at once so the begin is not left open.
      ExchangedEvent(false);
      return false;
    }//RunExchange()
    //---
    public static Boolean CopyPaths(List<String> PathList)
    {
      // Paths are trimmed, so folders go on the clipboard without the trailing separator, while
      // volume roots keep it.
      StringCollection Collection = new StringCollection();
      foreach (String Path in PathList) Collection.Add(TrimPath(Path));
      // An empty list leaves the clipboard as it is.
      if (Collection.Count == 0) return false;
      Clipboard.SetFileDropList(Collection);
      return true;
    }//CopyPaths()
    //---
    public static List<TDExchangeItem> MakeInsertList(String Directory, String ErrorText)
    {
      // Copies of the clipboard's files and folders, under free names in Directory.
      List<TDExchangeItem> ItemList = new List<TDExchangeItem>();
      // Null when the clipboard holds no file drop list.
      StringCollection PathList = Clipboard.ContainsFileDropList() ? Clipboard.GetFileDropList() : null;
      if (PathList == null || PathList.Count == 0)
      {
        TDMessageLineWindow.ShowError(ErrorText, null);
        return ItemList;
      }//if
      foreach (String Path in PathList)
      {
        // IOFile.Exists is true for folders too.
        Boolean IsFile = !IODirectory.Exists(Path);
        // Trimming lets GetFileName return the folder's own name: "C:\Data\Pics\" becomes
        // "C:\Data\Pics" and gives "Pics".
        String Source = TrimPath(Path);
        String Name = System.IO.Path.GetFileName(Source);
        // Files keep their extension after the counter, so "a.txt" becomes "a (1).txt" when taken;
        // folders get the counter at the end.
        String Destination = IsFile ? GetFreePath(Directory, IOFile.GetNameWithoutExtension(Name), IOFile.GetExtension(Name))
                                    : GetFreePath(Directory, Name, "");
        // Each clipboard entry becomes one copy into Directory.
        ItemList.Add(new TDExchangeItem(IsFile, false, true, IOSystemAction.Copy, Name, Source, Destination, null));
      }//foreach
      return ItemList;
    }//MakeInsertList()
    //---
    public static String TrimPath(String Path)
    {
      // Folder paths end with a separator; a volume root keeps it.
      String Result = Path.TrimEnd(IODirectory.DirectorySeparatorChar);
      // "C:\Data\" gives "C:\Data"; "C:\" trims to "C:", which ends with ":", so "C:\" is kept;
      // "/" trims to "" and is kept too.
      return Result.Length == 0 || Result.EndsWith(":") ? Path : Result;
    }//TrimPath()
    //---
    public static String GetFreePath(String Directory, String Name, String Extension)
    {
      // "Name.ext", then "Name (1).ext", "Name (2).ext" ... until the name is free.
      String Path = Directory + Name + Extension;
      // Both files and folders block a name; the loop runs until a free name is found.
      for (Int32 Index = 1; IOFile.Exists(Path) || IODirectory.Exists(Path); Index++)
      {
        Path = Directory + Name + " (" + Index + ")" + Extension;
      }//for
      return Path;
    }//GetFreePath()
    //---
    public static String GetFileSize(Int64 ByteSize)
    {
      // Below 1024 the exact count is shown: 500 gives "500 Bytes".
      if (ByteSize < 1024) return ByteSize + " Bytes";
      // Sizes get group separators and one decimal: 1536 bytes give "1.5 KB", 5242880 give "5.0
      // MB".
      if (ByteSize < 1048576) return ((Double)ByteSize / 1024.0).ToString("#,#.0") + " KB";
      if (ByteSize < 1073741824) return ((Double)ByteSize / 1048576.0).ToString("#,#.0") + " MB";
      // Everything from 1073741824 bytes up is shown in GB, with no larger unit.
      return ((Double)ByteSize / 1073741824.0).ToString("#,#.0") + " GB";
    }//GetFileSize()

  }//TDThumbnailPane
}//TDDrawUser
