/*
 * Lists the files of one folder in groups by file kind and keeps the list current with background
 * threads. Opening a path stops the threads, empties the list and starts the watcher in check
 * mode. When the folder is ready, TDFileVariousThread reads its rows, InstallFileList sorts them
 * into the groups, and a queue of rows without a thumbnail is handed to TDFileThumbnailThread one
 * row at a time. Watcher changes restart a 500 ms timer that reads the folder again, or defers the
 * read while the player or preview is open. ExchangedEvent brackets each listing with true and
 * false, and LoadSetting belongs after Install(Flags), because InstallGroup replaces the group
 * objects.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;
using IOSystem;
using TDDraw;
using TDMedia;

namespace TDDrawUser
{
  //=========================================================
  //◇ TDFileThumbnailControl ファイルペイン [Control]
  //---------------------------------------------------------
  // The files of one folder, in one group per file kind (TDFileGroup). TDWatcherFileThread checks
  // the folder and then watches it, TDFileVariousThread reads the rows, TDFileThumbnailThread makes
  // the thumbnails one row after the other and TDFilePlayerThread plays a file in the preview and
  // in the player of the image group control. The menu panel is the scroll control's floating
  // panel with the count and size of the selected files.
  public class TDFileThumbnailControl : TDImageGroupControl, ITDExchange
  {
    //===============================================================
    // Delegate / Event
    //===============================================================
    public delegate void SelectHandle(Int32 Count);
    /// <summary>
    /// Raised with true when OpenPath starts listing a new folder, and with false when that listing
    /// ends or an exchange ends; it is also handed to TDThumbnailPane.RunExchange as its callback.
    /// </summary>
    public delegate void ExchangedHandle(Boolean Begin);
    /// <summary>
    /// UpdateTools raises this once for each of the ten tool indexes; Paint is passed only with the
    /// last call (player), so a listener can repaint once after all the states are set.
    /// </summary>
    public delegate void ToolHandle(Boolean Paint, Boolean Enabled, Int32 Index);

    /// <summary>
    /// Carries the number of marked rows after a selection change, a new-file selection or a reload
    /// that changed the marks.
    /// </summary>
    public event SelectHandle SelectEvent;
    public event ExchangedHandle ExchangedEvent;
    public event ToolHandle ToolEvent;

    //===============================================================
    // const
    //===============================================================
    // Tool indexes of FileThumbnail_ToolEvent in TDFileThumbnailWindow (7 = row count title).
    private const Int32 ToolIndexCopy = 1;
    private const Int32 ToolIndexInsert = 2;
    private const Int32 ToolIndexPanel = 3;
    private const Int32 ToolIndexNew = 4;
    private const Int32 ToolIndexDestroy = 5;
    private const Int32 ToolIndexDelete = 6;
    private const Int32 ToolIndexTitle = 7;
    private const Int32 ToolIndexOpen = 8;
    private const Int32 ToolIndexSelect = 9;
    private const Int32 ToolIndexPlayer = 10;
    // Per group ID (TDFileGroup.IDImage .. IDVarious): title text and lines of the list view.
    private static readonly Int32[] GroupTextIndexArray = {
      TDFileThumbnailLanguage.ThumbnailControlGroupImage, TDFileThumbnailLanguage.ThumbnailControlGroupSymbol, TDFileThumbnailLanguage.ThumbnailControlGroupAnimate,
      TDFileThumbnailLanguage.ThumbnailControlGroupAudio, TDFileThumbnailLanguage.ThumbnailControlGroupVideo, TDFileThumbnailLanguage.ThumbnailControlGroupDocument,
      TDFileThumbnailLanguage.ThumbnailControlGroupExecute, TDFileThumbnailLanguage.ThumbnailControlGroupLibrary, TDFileThumbnailLanguage.ThumbnailControlGroupVarious };
    private static readonly Int32[] ListTextCountArray = {
      TDFileGroupRow.TextCountGroupImage, TDFileGroupRow.TextCountGroupSymbol, TDFileGroupRow.TextCountGroupAnimate,
      TDFileGroupRow.TextCountGroupAudio, TDFileGroupRow.TextCountGroupVideo, TDFileGroupRow.TextCountGroupImage,
      TDFileGroupRow.TextCountGroupExecute, TDFileGroupRow.TextCountGroupLibrary, 1 };

    //===============================================================
    // Member
    //===============================================================
    private TDFileThumbnailControlFlags MyFileFlags;
    /// <summary>
    /// The module name depends on UseDialog, so a dialog and a program window store their view
    /// settings separately.
    /// </summary>
    private TDSetting MySetting;
    private String[] MyFileLanguage;
    /// <summary>
    /// Indexed by group ID: rows are placed by Row.GroupID, and the array is replaced as a whole by
    /// InstallGroup.
    /// </summary>
    private TDFileGroup[] MyGroupArray;
    /// <summary>
    /// Kept so that Install(Flags) can rebuild the groups with the same arguments.
    /// </summary>
    private TDFileGroupArgs MyGroupArgs;
    /// <summary>
    /// Built once and passed to TDFileVariousThread, which uses it to give each file its group and
    /// kind.
    /// </summary>
    private Dictionary<String, TDFileGroupType> MyExtensionDictionary;
    private TDDrawIconDictionary MyIconDictionary;
    /// <summary>
    /// Made by CreateThreads, which makes it again after CloseThreads; its handlers are attached
    /// there.
    /// </summary>
    private TDWatcherFileThread MyWatcherThread;
    private TDFileVariousThread MyVariousThread;
    private TDFileThumbnailThread MyThumbnailThread;
    private TDFilePlayerThread MyPlayerThread;
    /// <summary>
    /// The rows queued for a thumbnail, in group order; MyThumbnailIndex is the row being made now.
    /// </summary>
    private List<TDFileGroupRow> MyThumbnailList;
    private Int32 MyThumbnailIndex;
    private Timer MyRefreshTimer;
    private TDPanelControl MyMenuPanel;
    private TDLabelControl MyLabelCount;
    private TDCheckedControl[] MyAttributeArray;
    /// <summary>
    /// The row whose file the player or preview runs; Group_PlayerEvent compares against it, and
    /// the play button restarts it.
    /// </summary>
    private TDFileGroupRow MyPlayerRow;
    /// <summary>
    /// The path passed to OpenPath, which may be a file; the watcher's check runs on it.
    /// </summary>
    private String MyPath;
    /// <summary>
    /// Null until the watcher's check reports a ready folder; every tool that writes and LoadFiles
    /// need it set.
    /// </summary>
    private String MyDirectoryPath;
    /// <summary>
    /// Consumed and cleared by the next InstallFileList, which marks the matching row.
    /// </summary>
    private String MySelectPath;
    private Boolean MyReadOnly;
    /// <summary>
    /// False until the folder check succeeded; RunThreads uses it to choose between checking again
    /// and watching.
    /// </summary>
    private Boolean MyInstalled;
    /// <summary>
    /// True from LoadFiles until the various thread delivers its list, so RunThreads can resume an
    /// interrupted listing.
    /// </summary>
    private Boolean MyLoading;
    /// <summary>
    /// Set when a refresh came while the player or preview was open; ClosePlayer then reads the
    /// folder.
    /// </summary>
    private Boolean MyReloadPending;
    /// <summary>
    /// True after ExchangedEvent(true) was sent for the current open, so EndExchanged sends exactly
    /// one false.
    /// </summary>
    private Boolean MyExchanged;
    private Boolean MyUseMenuPanelActive;
    private Boolean MyShowPlayerTool;

    //===============================================================
    // Property
    //===============================================================
    public Boolean UseButton { get { return (MyFileFlags & TDFileThumbnailControlFlags.Button) != 0; } }
    public Boolean UseCopy { get { return HasFlag(TDFileThumbnailControlFlags.Copy); } }
    public Boolean UseInsert { get { return HasFlag(TDFileThumbnailControlFlags.Insert); } }
    public Boolean UseDestroy { get { return HasFlag(TDFileThumbnailControlFlags.Destroy); } }
    public Boolean UseDelete { get { return HasFlag(TDFileThumbnailControlFlags.Delete); } }
    public Boolean UseNewFile { get { return HasFlag(TDFileThumbnailControlFlags.NewFile); } }
    public Boolean UseOpenFile { get { return HasFlag(TDFileThumbnailControlFlags.OpenFile); } }
    public Boolean UseSelectable { get { return HasFlag(TDFileThumbnailControlFlags.Selectable); } }
    public Boolean UseMultiSelectable { get { return HasFlag(TDFileThumbnailControlFlags.MultiSelectable); } }
    public Boolean UsePlayer { get { return HasFlag(TDFileThumbnailControlFlags.Player); } }
    public Boolean UseMenuPanel { get { return HasFlag(TDFileThumbnailControlFlags.MenuPanel); } }
    public Boolean UseMenuPanelActive { get { return MyUseMenuPanelActive; } }
    public Boolean ShowPlayerTool { get { return MyShowPlayerTool; } }
    public String NewFileName { get; set; }
    public String NewFileExtension { get; set; }
    /// <summary>
    /// Returns the base control's own list of marked rows, not a copy.
    /// </summary>
    public List<TDImageGroupRowItem> SelectList { get { return MyRowSelectList; } }
    public Int32 SelectCount { get { return MyRowSelectList.Count; } }

    //===============================================================
    //TDFileThumbnailControl ()
    //---------------------------------------------------------------
    //機　能：コンストラクタ
    //引　数：UseDialog = true = dialog, false = program window (own settings)
    //---------------------------------------------------------------
    public TDFileThumbnailControl(Boolean UseDialog)
    {
      MyFileLanguage = TDFileThumbnailLanguage.ThumbnailControlText;
      // A dialog and a program window read and write different setting modules.
      MySetting = TDSetting.GetModuleAlways(UseDialog ? "TDFileThumbnailControlDialog" : "TDFileThumbnailControlWindow");
      MyThumbnailList = new List<TDFileGroupRow>();
      // Attribute overlays System, ReadOnly, Hidden drawn over the symbol of the column view.
      ImageStrip = TDGlobalSetting.ZoomImage(Properties.Resources.ImageFileThumbnailControlAttributeSmall,
                                             Properties.Resources.ImageFileThumbnailControlAttributeMiddle,
                                             Properties.Resources.ImageFileThumbnailControlAttributeLarge, 20, 20);
      // The attribute overlays are drawn at 2, 2 within the symbol, at 20 by 20 before zoom.
      ImageStripRect = TDGlobalSetting.ZoomRectangle(2, 2, 20, 20);
      // Tool images TDFileGroup.ToolImageIndex*: size, count, high and low quality.
      ToolImageStrip = TDGlobalSetting.ZoomImage(Properties.Resources.ImageFileThumbnailControlToolSmall,
                                                 Properties.Resources.ImageFileThumbnailControlToolMiddle,
                                                 Properties.Resources.ImageFileThumbnailControlToolLarge, 20, 20);
      ToolImageStripRect = TDGlobalSetting.ZoomRectangle(5, 0, 20, 20);
      // MoveSelectable is switched off for this control.
      MoveSelectable = false;
      // Only the video colour has a default; the player paints with the colour of its mode.
      PlayerImageColorIndex = 0;
      PlayerFramesColorIndex = 0;
      PlayerAudioColorIndex = 0;
      SortEvent += Group_SortEvent;
      EditItemEvent += Group_EditItemEvent;
      OpenItemEvent += Group_OpenItemEvent;
      // A plain click on an item goes to the same handler as open, so a click on the open column
      // opens the file.
      ClickItemEvent += Group_OpenItemEvent;
      SingleSelectEvent += Group_SingleSelectEvent;
      MultiSelectEvent += Group_MultiSelectEvent;
      ToolSliderEvent += Group_ToolSliderEvent;
      ToolButtonEvent += Group_ToolButtonEvent;
      PreviewEvent += Group_PreviewEvent;
      PlayerEvent += Group_PlayerEvent;
      PlayerButtonEvent += Group_PlayerButtonEvent;
      PlayerResizeEvent += Group_PlayerResizeEvent;
      PlayerVolumeEvent += Group_PlayerVolumeEvent;
      PlayerPositionEvent += Group_PlayerPositionEvent;
      PlayerZoomEvent += Group_PlayerZoomEvent;
      PlayerLocationEvent += Group_PlayerLocationEvent;
      //アイコン (same source sizes as TDExchangeWindow)
      Int32 IconSize = TDGlobalSetting.ZoomInt32(16);
      MyIconDictionary = new TDDrawIconDictionary(IconSize >= 48 ? TDDrawIconSize.Size256 : IconSize >= 32 ? TDDrawIconSize.Size48 : TDDrawIconSize.Size16,
                                                  new Size(IconSize, IconSize));
      // The same dictionary object is shared with the various thread made next.
      MyExtensionDictionary = MakeExtensionDictionary();
      //スレッド
      MyVariousThread = new TDFileVariousThread(MyIconDictionary, MyExtensionDictionary);
      MyVariousThread.ResultEvent += VariousThread_ResultEvent;
      MyThumbnailThread = new TDFileThumbnailThread(null, new Size(IconSize, IconSize), TDGlobalSetting.ZoomSize(400, 300),
                                                    TDFileGroup.ImageCount, TDFileGroup.ImageSize, 0xFFFFFFFF);
      // Partial results (UpdateEvent) and finished rows (ResultEvent) both go to SetThumbnail;
      // only ResultEvent moves the queue on.
      MyThumbnailThread.UpdateEvent += ThumbnailThread_UpdateEvent;
      MyThumbnailThread.ResultEvent += ThumbnailThread_ResultEvent;
      // The watcher and player must exist before any open or CloseThreads touches them.
      CreateThreads();
      // At this point no flags are installed, so the open and preview tools come out disabled
      // until Install(Flags) builds the groups again.
      InstallGroup(null);
      //変更の読み直し (watcher changes come in bursts)
      MyRefreshTimer = new Timer();
      MyRefreshTimer.Interval = 500;
      // The tick is one-shot: RefreshTimer_Tick switches the timer off first.
      MyRefreshTimer.Tick += RefreshTimer_Tick;
      //メニューパネル
      MyLabelCount = new TDLabelControl(true, TDControlStyle.None, "",
                                        MyFileLanguage[TDFileThumbnailLanguage.ThumbnailControlPanelLabelMultiCountTip] + ", " +
                                        MyFileLanguage[TDFileThumbnailLanguage.ThumbnailControlPanelLabelMultiSizeTip]);
      // Each attribute box reports its change through Attribute_ChangedEvent, which applies it to
      // every marked file.
      MyAttributeArray = TDThumbnailPane.MakeAttributeArray(MyFileLanguage, Attribute_ChangedEvent);
      // The panel is made here but only shown when ShowMenuPanel assigns it to Panel.
      MyMenuPanel = TDThumbnailPane.MakeMenuPanel(this, 220, new TDLabelControl[] { MyLabelCount }, MyAttributeArray);
    }//TDFileThumbnailControl()

    //===============================================================
    //void Install(TDFileThumbnailControlFlags Flags)
    //---------------------------------------------------------------
    //機　能：フラグのインストール
    //引　数：Flags = フラグ
    //---------------------------------------------------------------
    public void Install(TDFileThumbnailControlFlags Flags)
    {
      MyFileFlags = Flags;
      // Deactive wins, because MenuPanelDeactive | All carries both bits.
      MyUseMenuPanelActive = HasFlag(TDFileThumbnailControlFlags.MenuPanelActive) &&
                             !HasFlag(TDFileThumbnailControlFlags.MenuPanelDeactive);
      // Resets the player tool to the flag; a stored user choice comes back only through a later
      // LoadSetting.
      MyShowPlayerTool = UsePlayer;
      Selectable = UseSelectable;
      MultiSelectable = UseMultiSelectable;
      // The count of marked rows is shown only when several rows can be marked.
      ShowSelectCount = UseMultiSelectable;
      // These three switches are passed on to the various thread.
      MyVariousThread.UseChangedName = HasFlag(TDFileThumbnailControlFlags.ChangedName);
      MyVariousThread.UseChangedTime = HasFlag(TDFileThumbnailControlFlags.ChangedTime);
      MyVariousThread.UseChangedSize = HasFlag(TDFileThumbnailControlFlags.ChangedSize);
      // The groups depend on the flags (open and player buttons).
      InstallGroup(MyGroupArgs);
      // Shows or hides the menu panel by the new flags and the active choice.
      ShowMenuPanel();
    }//Install()

    //===============================================================
    //void InstallGroup()
    //---------------------------------------------------------------
    //機　能：グループのインストール
    //引　数：Args = グループ引数 (null = 既定)
    //---------------------------------------------------------------
    public void InstallGroup(TDFileGroupArgs Args)
    {
      if (Args == null)
      {
        Args = new TDFileGroupArgs();
        // Reset gives the default group arguments.
        Args.Reset();
      }//if
      MyGroupArgs = Args;
      // One group is made for each entry of the flags array, and the ID is the array index.
      TDFileGroupControlFlags[] FlagsArray = TDFileGroup.MakeControlFlagsArray();
      MyGroupArray = new TDFileGroup[FlagsArray.Length];
      for (Byte ID = 0; ID < FlagsArray.Length; ID++)
      {
        MyGroupArray[ID] = MakeGroup(ID, FlagsArray[ID]);
      }//for
      // The thumbnail thread reads these same group objects, so it must get every new array.
      MyThumbnailThread.GroupArray = MyGroupArray;
    }//InstallGroup()

    //===============================================================
    //void Install(String Path) / Open(String FolderPath)
    //---------------------------------------------------------------
    //機　能：フォルダを開く　Install はファイルパスならそのファイルを選択する
    //引　数：Path = フォルダまたはファイルパス (null = 空)
    //---------------------------------------------------------------
    public void Install(String Path)
    {
      // A file path is kept for selection, and the folder that is listed is the DirectoryPath that
      // the watcher's check reports.
      MySelectPath = Path != null && IODirectory.GetSystemType(Path) == IOSystemType.File ? Path : null;
      OpenPath(Path);
    }//Install()
    //---
    public void Open(String FolderPath)
    {
      // Clears any pending selection, so a plain open marks no row.
      MySelectPath = null;
      OpenPath(FolderPath);
    }//Open()

    //===============================================================
    // Settings
    //===============================================================
    public void LoadSetting()
    {
      // Each stored value falls back to the current value when it is missing.
      MyUseMenuPanelActive = MySetting.GetBoolean("MenuPanelActive", MyUseMenuPanelActive);
      // The stored choice counts only when the player flag is set.
      MyShowPlayerTool = UsePlayer && MySetting.GetBoolean("ShowPlayerTool", MyShowPlayerTool);
      foreach (TDFileGroup Group in MyGroupArray)
      {
        // One key prefix per group ID, for example "Group3Type" and "Group3Size".
        String Key = "Group" + Group.ID;
        // The 0 and 2 bound the stored view type, as the slider minimum and maximum bound the
        // values below.
        Group.Type = (TDImageGroupType)MySetting.GetByte(Key + "Type", 0, 2, (Byte)Group.Type);
        Group.Expanded = MySetting.GetBoolean(Key + "Expanded", Group.Expanded);
        Group.ExpandedTool = MySetting.GetBoolean(Key + "ExpandedTool", Group.ExpandedTool);
        // The stored open choice counts only when opening files is allowed.
        Group.UseOpen = UseOpenFile && MySetting.GetBoolean(Key + "Open", Group.UseOpen);
        Group.UseTitle = MySetting.GetBoolean(Key + "Title", Group.UseTitle);
        // Every group has the size slider in its list tools, so this lookup needs no null check.
        TDImageGroupToolItem ToolItem = GetTool(Group, TDImageGroupToolAction.SliderImageSize, TDImageGroupToolType.Slider);
        ToolItem.Value = MySetting.GetInt32(Key + "Size", ToolItem.MinValue, ToolItem.MaxValue, ToolItem.Value);
        SetGroupImageSize(Group, ToolItem.Value);
        // Only the symbol, animate and video groups have the count slider; the others get null
        // here.
        ToolItem = GetTool(Group, TDImageGroupToolAction.User, TDImageGroupToolType.Slider);
        if (ToolItem != null)
        {
          ToolItem.Value = MySetting.GetInt32(Key + "Count", ToolItem.MinValue, ToolItem.MaxValue, ToolItem.Value);
          // The grid of frames is square: one value sets both X and Y.
          Group.ImageCountX = ToolItem.Value;
          Group.ImageCountY = ToolItem.Value;
        }//if
        // Also sets the quality button's image and tip to match.
        SetGroupQuality(Group, MySetting.GetBoolean(Key + "Quality", Group.UseImageQuality));
      }//foreach
      // Applies the player tool to all groups and redraws.
      PlayerToolVisible(MyShowPlayerTool);
      ShowMenuPanel();
    }//LoadSetting()
    //---
    public void SaveSetting()
    {
      MySetting.SetBoolean("MenuPanelActive", MyUseMenuPanelActive);
      // A pane without the player or open files (a chooser) keeps the stored choice.
      if (UsePlayer) MySetting.SetBoolean("ShowPlayerTool", MyShowPlayerTool);
      foreach (TDFileGroup Group in MyGroupArray)
      {
        String Key = "Group" + Group.ID;
        MySetting.SetByte(Key + "Type", (Byte)Group.Type);
        MySetting.SetBoolean(Key + "Expanded", Group.Expanded);
        MySetting.SetBoolean(Key + "ExpandedTool", Group.ExpandedTool);
        if (UseOpenFile) MySetting.SetBoolean(Key + "Open", Group.UseOpen);
        MySetting.SetBoolean(Key + "Title", Group.UseTitle);
        // Width and height are always equal through SetGroupImageSize, so the width alone is
        // stored.
        MySetting.SetInt32(Key + "Size", Group.ImageWidth);
        // Stored for every group, but LoadSetting reads it back only where the count slider
        // exists.
        MySetting.SetInt32(Key + "Count", Group.ImageCountX);
        MySetting.SetBoolean(Key + "Quality", Group.UseImageQuality);
      }//foreach
    }//SaveSetting()

    //===============================================================
    // Threads
    //===============================================================
    public void RunThreads()
    {
      // Nothing has been opened, or the pane was emptied.
      if (MyPath == null) return;
      if (!MyInstalled)
      {
        // The folder check did not finish, so it is run again on the original path.
        if (!MyWatcherThread.StateRun) MyWatcherThread.Run(new TDWatcherFileStart(false, MyPath));
        return;
      }//if
      if (!MyWatcherThread.StateRun) MyWatcherThread.Run(new TDWatcherFileStart(true, MyDirectoryPath));
      // Resumes a listing that StopWaitThreads interrupted.
      if (MyLoading && !MyVariousThread.StateRun) MyVariousThread.Run(MyDirectoryPath);
      // The stopped row is made again.
      if (!MyThumbnailThread.StateRun) RunNextThumbnail();
    }//RunThreads()
    //---
    public void StopWaitThreads()
    {
      // The player thread is not stopped here; OpenPath and the player handlers stop it
      // themselves.
      MyWatcherThread.ExitStop();
      MyVariousThread.StopWait();
      MyThumbnailThread.StopWait();
    }//StopWaitThreads()
    //---
    public void CloseThreads()
    {
      // Switched off first, so a pending tick cannot call LoadFiles on a closed thread.
      MyRefreshTimer.Enabled = false;
      MyWatcherThread.ExitClose();
      MyVariousThread.Close();
      MyThumbnailThread.Close();
      // After these calls the various and thumbnail threads stay closed; CreateThreads makes only
      // the watcher and player again.
      MyPlayerThread.Close();
      // A closed watcher keeps its exit signal, so the kept window gets new ones.
      CreateThreads();
    }//CloseThreads()

    //===============================================================
    // Tools of the window
    //===============================================================
    public void FileCopy()
    {
      // The insert tool depends on the clipboard, so the tool states are sent again after a
      // successful copy.
      if (TDThumbnailPane.CopyPaths(MyRowSelectList.ConvertAll(Row => ((TDFileGroupRow)Row).Path))) UpdateTools(true);
    }//FileCopy()
    //---
    public void FileInsert()
    {
      // Inserting needs a folder whose check succeeded.
      if (MyDirectoryPath == null) return;
      RunExchange(TDThumbnailPane.MakeInsertList(MyDirectoryPath, MyFileLanguage[TDFileThumbnailLanguage.ThumbnailControlErrorNoInsertClipboard]));
    }//FileInsert()
    //---
    public void FilePanel(Boolean Active)
    {
      MyUseMenuPanelActive = Active;
      ShowMenuPanel();
    }//FilePanel()
    //---
    public void FileNew()
    {
      if (MyDirectoryPath == null) return;
      // A null NewFileName takes the language's default name; an empty one is used as it stands.
      String Name = NewFileName == null ? MyFileLanguage[TDFileThumbnailLanguage.ThumbnailControlNewFileName] : NewFileName;
      // Normalises the extension: "txt" becomes ".txt", ".txt" stays, and a null or empty
      // extension gives a name without one.
      String Extension = NewFileExtension == null || NewFileExtension == String.Empty ? String.Empty
                       : NewFileExtension.StartsWith(".") ? NewFileExtension : "." + NewFileExtension;
      // GetFreePath chooses a path in the folder for the name and extension.
      String Path = TDThumbnailPane.GetFreePath(MyDirectoryPath, Name, Extension);
      IOFile File = new IOFile();
      if (!File.CreateFileAlways(Path))
      {
        TDMessageLineWindow.ShowError(MyFileLanguage[TDFileThumbnailLanguage.ThumbnailControlErrorNoNewFile], Path);
        return;
      }//if
      // Only the empty file is needed, so the handle is closed at once.
      File.Close();
      // The new file is selected once the folder is read again.
      MySelectPath = Path;
      // The listing then marks the new file through MySelectPath and scrolls to it.
      LoadFiles();
    }//FileNew()
    //---
    public void FileOpen()
    {
      // RowSelectItem is null, or not a file row, when no single file is marked.
      TDFileGroupRow Row = RowSelectItem as TDFileGroupRow;
      if (Row == null) return;
      OpenWith(Row.Path);
    }//FileOpen()
    //---
    public void FileDestroy()
    {
      // Every marked row goes into one exchange with the Shredder action.
      RunExchange(MakeSelectItemList(IOSystemAction.Shredder));
    }//FileDestroy()
    //---
    public void FileDelete()
    {
      // With DeleteEmpty only empty files may go (dialogs that create files).
      if (HasFlag(TDFileThumbnailControlFlags.DeleteEmpty))
      {
        foreach (TDFileGroupRow Row in MyRowSelectList)
        {
          // Empty files pass; the first file with a size shows the error with its path and nothing
          // is deleted.
          if (Row.Size == 0) continue;
          TDMessageLineWindow.ShowError(MyFileLanguage[TDFileThumbnailLanguage.ThumbnailControlErrorNoDelete], Row.Path);
          return;
        }//foreach
      }//if
      // The folder is read again in FileExchangeResult once the exchange ends.
      RunExchange(MakeSelectItemList(IOSystemAction.Delete));
    }//FileDelete()
    //---
    public void PlayerToolVisible(Boolean Show)
    {
      // The player tool shows or hides the preview (player) button of every item.
      MyShowPlayerTool = Show;
      foreach (TDFileGroup Group in MyGroupArray)
      {
        // The preview button shows only where the group's preview tool is enabled, so hiding the
        // tool only ever removes buttons.
        Group.UsePreview = Show && GetTool(Group, TDImageGroupToolAction.ButtonPreview, TDImageGroupToolType.Button).Enabled;
      }//foreach
      UpdateGroupAll();
      UpdateList();
      if (MyDevice != null) DrawControl();
    }//PlayerToolVisible()
    //---
    public void ChangedSelect()
    {
      // Marks all files, or clears the marks when all are marked.
      if (MyRowSelectList.Count < RowCount) SelectAll(); else UnSelectAll();
      // Unlike ClearSelected, this path updates the tools and the panel but raises no SelectEvent.
      if (MyDevice != null) DrawControl();
      UpdateTools(true);
      UpdateMenuPanel();
    }//ChangedSelect()
    //---
    public void ClearSelected()
    {
      UnSelectAll();
      if (MyDevice != null) DrawControl();
      // Raises SelectEvent with the new count of zero.
      ChangedSelectList();
    }//ClearSelected()

    //===============================================================
    // ITDExchange
    //===============================================================
    public void FileExchangeUpdate(TDExchangeItem Item)
    {
      // The folder is read again once the whole exchange has ended.
    }//FileExchangeUpdate()
    //---
    public void FileExchangeResult(Boolean Cancel, List<TDExchangeItem> ItemList)
    {
      // The folder is read again even when the exchange was cancelled, because part of it may
      // already have run.
      LoadFiles();
      // Closes the bracket opened when the exchange began.
      OnExchanged(false);
    }//FileExchangeResult()

    //===============================================================
    // Overrides
    //===============================================================
    protected override void OnClipboardChanged()
    {
      // The insert tool is enabled only while the clipboard holds a file drop list.
      UpdateTools(true);
    }//OnClipboardChanged()

    //===============================================================
    // Loading
    //===============================================================
    private void OpenPath(String Path)
    {
      // The threads stop before the rows are cleared and the state is reset.
      StopWaitThreads();
      MyPlayerThread.StopWait();
      MyPlayerRow = null;
      // Stops a pending refresh of the old folder.
      MyRefreshTimer.Enabled = false;
      ClearList();
      UpdateList();
      if (MyDevice != null) DrawControl();
      // The thumbnail queue is dropped together with the rows.
      MyThumbnailList.Clear();
      MyThumbnailIndex = 0;
      MyPath = Path;
      MyDirectoryPath = null;
      MyInstalled = false;
      MyLoading = false;
      MyReloadPending = false;
      // MyDirectoryPath is now null, so every tool that writes is disabled until the check
      // succeeds.
      UpdateTools(true);
      if (Path == null)
      {
        // An empty pane still closes an open loading bracket.
        EndExchanged();
        return;
      }//if
      // The folder pane pauses its threads until the files are listed.
      if (!MyExchanged)
      {
        // Opening again before a listing ends does not send a second true.
        MyExchanged = true;
        OnExchanged(true);
      }//if
      // Check mode (false): the watcher first confirms the path and reports its folder.
      MyWatcherThread.Run(new TDWatcherFileStart(false, Path));
    }//OpenPath()
    //---
    private void LoadFiles()
    {
      // Without a confirmed folder there is nothing to read.
      if (MyDirectoryPath == null) return;
      MyVariousThread.ReadOnly = MyReadOnly;
      // Stays true until VariousThread_ResultEvent, so RunThreads can restart the read.
      MyLoading = true;
      MyVariousThread.Run(MyDirectoryPath);
    }//LoadFiles()
    //---
    private void EndExchanged()
    {
      // Sends false only when a true is outstanding.
      if (!MyExchanged) return;
      MyExchanged = false;
      OnExchanged(false);
    }//EndExchanged()
    //---
    private void InstallFileList(List<TDFileGroupRow> FileList)
    {
      // Unchanged files keep their row, so thumbnails and marks stay.
      Dictionary<String, TDFileGroupRow> OldDictionary = new Dictionary<String, TDFileGroupRow>();
      // Collects the old rows of all groups by path; a later row with the same path replaces an
      // earlier one in the dictionary.
      foreach (TDFileGroup Group in MyGroupArray)
      {
        foreach (TDFileGroupRow Row in Group.ItemList) OldDictionary[Row.Path] = Row;
        Group.ItemList = new List<TDImageGroupRowItem>();
      }//foreach
      // The thumbnail thread may be working on a row that is about to be replaced.
      MyThumbnailThread.StopWait();
      // The marked count before the reload, used below to see whether the marks changed.
      Int32 SelectCount = MyRowSelectList.Count;
      ClearList();
      TDFileGroupRow SelectRow = null;
      foreach (TDFileGroupRow Row in FileList)
      {
        TDFileGroupRow Item = Row;
        TDFileGroupRow OldRow;
        // An old row is kept only when size, time and attribute are unchanged; otherwise the new
        // row is used and, if its UpdateID is 0, RunThumbnails queues it again.
        if (OldDictionary.TryGetValue(Row.Path, out OldRow) && OldRow.Size == Row.Size &&
            OldRow.Time == Row.Time && OldRow.Attribute == Row.Attribute) Item = OldRow;
        // The path compare ignores case, so a selection path with other letter case still matches.
        if (MySelectPath != null && String.Equals(Item.Path, MySelectPath, StringComparison.OrdinalIgnoreCase)) SelectRow = Item;
        // A kept row stays in the group recorded in the old row.
        MyGroupArray[Item.GroupID].ItemList.Add(Item);
      }//foreach
      // The selection path is used only once, even when no row matched.
      MySelectPath = null;
      foreach (TDFileGroup Group in MyGroupArray)
      {
        // The given file (new file, file of the command line) is the only marked one.
        if (SelectRow != null)
        {
          foreach (TDFileGroupRow Row in Group.ItemList) Row.Selected = Row == SelectRow;
        }//if
        // The group keeps the column and direction that the user sorted it by.
        Boolean UserSort = false;
        // Group_SortEvent sorts ascending by the group's sort column; a column marked Unsort is
        // then reversed, so size with Unsort lists the largest file first.
        Group_SortEvent(ref UserSort, Group.ColumnToolSortIndex, Group.ItemList);
        if (Group.ColumnToolArray[Group.ColumnToolSortIndex].Unsort) Group.ItemList.Reverse();
        // Empty groups are not added to the view.
        if (Group.HasItem) AddGroupItem(Group);
      }//foreach
      UpdateSelectList();
      UpdateList();
      // Centres the given file in the view.
      if (SelectRow != null) VisibleRowItem(MyGroupArray[SelectRow.GroupID], SelectRow, TDVerticalAlignment.Center);
      if (MyDevice != null) DrawControl();
      // The thumbnails start only after the rows are shown.
      RunThumbnails();
      EndExchanged();
      // For example, 3 marked files before and one of them deleted gives 2, so SelectEvent is
      // raised; with unchanged marks only the tools are sent.
      if (SelectRow != null || SelectCount != MyRowSelectList.Count) ChangedSelectList();
      else UpdateTools(true);
    }//InstallFileList()

    //===============================================================
    // Thread events
    //===============================================================
    private void WatcherThread_ResultEvent(TDThread Thread, Object Object)
    {
      TDWatcherFileResult Result = Object as TDWatcherFileResult;
      if (Result == null) return;
      //---監視終了---
      if (MyWatcherThread.UseWatcher)
      {
        // The folder is gone (deleted or moved): the pane is emptied.
        if (Result.Error == IOWatcherError.PathNotFound)
        {
          // Open(null) empties the pane and closes any loading bracket.
          Open(null);
          return;
        }//if
        // A watch that ended without error (time out) is started again.
        if (Result.Error == IOWatcherError.None && MyDirectoryPath != null)
        {
          // A watch that ended without error is started again on the same folder.
          MyWatcherThread.Run(new TDWatcherFileStart(true, MyDirectoryPath));
        }//if
        return;
      }//if
      //---フォルダ確認---
      if (!Result.IsReady)
      {
        // The check failed: the pane stays empty and the write tools stay off.
        EndExchanged();
        UpdateTools(true);
        return;
      }//if
      MyInstalled = true;
      MyReadOnly = Result.IsReadOnly;
      // Set before LoadFiles, which returns at once on a null folder.
      MyDirectoryPath = Result.DirectoryPath;
      LoadFiles();
      // After the check the watcher switches to watch mode on the folder.
      MyWatcherThread.Run(new TDWatcherFileStart(true, MyDirectoryPath));
    }//WatcherThread_ResultEvent()
    //---
    private void WatcherThread_UpdateEvent(TDThread Thread, Object Object)
    {
      // Changes come in bursts; the folder is read again once it is quiet (Refresh).
      if (!HasFlag(TDFileThumbnailControlFlags.Refresh)) return;
      // Switching the timer off and on restarts its 500 ms; ten changes 100 ms apart give one
      // read, 500 ms after the last.
      MyRefreshTimer.Enabled = false;
      MyRefreshTimer.Enabled = true;
    }//WatcherThread_UpdateEvent()
    //---
    private void RefreshTimer_Tick(Object Sender, EventArgs Args)
    {
      MyRefreshTimer.Enabled = false;
      // Reading the rows again would close the player, so it waits for the player to close.
      if (PlayerShow || PreviewShow) MyReloadPending = true;
      else LoadFiles();
    }//RefreshTimer_Tick()
    //---
    private void VariousThread_ResultEvent(TDThread Thread, Object Object)
    {
      List<TDFileGroupRow> FileList = Object as List<TDFileGroupRow>;
      if (FileList == null) return;
      // The listing is done, so RunThreads will not start it again.
      MyLoading = false;
      InstallFileList(FileList);
    }//VariousThread_ResultEvent()
    //---
    private void ThumbnailThread_UpdateEvent(TDThread Thread, Object Object)
    {
      // A partial result: Done is false, so the row keeps UpdateID 0 and is made again if the
      // queue is restarted.
      SetThumbnail((TDFileThumbnailResult)Object, false);
    }//ThumbnailThread_UpdateEvent()
    //---
    private void ThumbnailThread_ResultEvent(TDThread Thread, Object Object)
    {
      SetThumbnail((TDFileThumbnailResult)Object, true);
      // The queue advances only here, one row at a time.
      MyThumbnailIndex++;
      RunNextThumbnail();
    }//ThumbnailThread_ResultEvent()
    //---
    private void PlayerThread_UpdateEvent(TDThread Thread, Object Object)
    {
      TDFilePlayerUpdate Update = (TDFilePlayerUpdate)Object;
      switch (Update.UpdateType)
      {
      case TDFilePlayerUpdateType.FrameBegin:
        // Position carries the frame count here.
        PlayerMode = TDImageGroupPlayerMode.Frames;
        PlayerDuration = Update.Position;
        // Alpha images are drawn with blending and others are copied.
        PlayerImageMode = Update.UseAlpha ? TDDrawMode.Alpha : TDDrawMode.Copy;
        SetPlayerImage(Update);
        // Enables the player, sets it to Play and resets the position to 0.
        BeginPlayer();
        break;
      case TDFilePlayerUpdateType.AudioBegin:
        // Position carries the duration here.
        PlayerMode = TDImageGroupPlayerMode.Audio;
        PlayerDuration = Update.Position;
        PlayerAudioTextArray = Update.AudioTextArray;
        PlayerImageMode = TDDrawMode.Alpha;
        // Audio may come without a picture; the image is set only when one is present.
        if (Update.Image != null) SetPlayerImage(Update);
        BeginPlayer();
        break;
      case TDFilePlayerUpdateType.VideoBegin:
        PlayerMode = TDImageGroupPlayerMode.Video;
        PlayerDuration = Update.Position;
        PlayerImageMode = Update.UseAlpha ? TDDrawMode.Alpha : TDDrawMode.Copy;
        // No image comes with the start; the video frames arrive with VideoRun.
        BeginPlayer();
        break;
      case TDFilePlayerUpdateType.PictureAudioBegin:
        PlayerMode = TDImageGroupPlayerMode.AudioImage;
        PlayerAudioTextArray = Update.AudioTextArray;
        PlayerImageMode = TDDrawMode.Alpha;
        if (Update.Image != null) SetPlayerImage(Update);
        // Enabled without BeginPlayer, so state and position stay as they were.
        PlayerEnable = true;
        break;
      case TDFilePlayerUpdateType.PictureBegin:
        PlayerMode = TDImageGroupPlayerMode.Image;
        PlayerImageMode = Update.UseAlpha ? TDDrawMode.Alpha : TDDrawMode.Copy;
        PlayerOrginalSize = Update.OrginalSize;
        // A picture is enabled without BeginPlayer; its pixels arrive with PictureRun.
        PlayerEnable = true;
        break;
      case TDFilePlayerUpdateType.PictureRun:
        PlayerOrginalSize = Update.OrginalSize;
        SetPlayerImage(Update);
        break;
      case TDFilePlayerUpdateType.FrameRun:
      case TDFilePlayerUpdateType.VideoRun:
      case TDFilePlayerUpdateType.AudioImage:
        // Every running frame carries both an image and the position to show.
        SetPlayerImage(Update);
        PlayerPosition = Update.Position;
        break;
      case TDFilePlayerUpdateType.VideoError:
      case TDFilePlayerUpdateType.VideoAudioRun:
        // Only the position moves; the last image stays.
        PlayerPosition = Update.Position;
        break;
      case TDFilePlayerUpdateType.FrameEnded:
      case TDFilePlayerUpdateType.VideoAudioEnded:
        // The end of the frames or the audio stops the player and keeps the player shown.
        PlayerState = TDImageGroupPlayerState.Stop;
        break;
      }//switch
      // Each update, of any kind, redraws the control.
      if (MyDevice != null) DrawControl();
    }//PlayerThread_UpdateEvent()
    //---
    private void PlayerThread_ResultEvent(TDThread Thread, Object Object)
    {
      // A non-null result means the file could not be opened.
      if (Object != null)
      {
        // The error text replaces the player content and the player is disabled.
        PlayerError = true;
        PlayerTextError = MyFileLanguage[TDFileThumbnailLanguage.ThumbnailControlErrorNoOpenFile];
        PlayerEnable = false;
      }//if
      // Both ending and failing leave the player stopped.
      PlayerState = TDImageGroupPlayerState.Stop;
      if (MyDevice != null) DrawControl();
    }//PlayerThread_ResultEvent()

    //===============================================================
    // Menu panel events
    //===============================================================
    private void Attribute_ChangedEvent(TDCheckedControl Sender, Boolean Checked)
    {
      foreach (TDFileGroupRow Row in MyRowSelectList)
      {
        // SetAttribute receives the attribute picked by the box's index and returns the row's new
        // attribute value, which then replaces the stored one.
        Row.Attribute = TDThumbnailPane.SetAttribute(Row.Path, Row.Attribute, Sender.Index, Checked,
                                                     MyFileLanguage[TDFileThumbnailLanguage.ThumbnailControlErrorAttribute]);
        // Refreshes the row's attribute overlay.
        Row.UpdateAttribute();
      }//foreach
      UpdateMenuPanel();
      if (MyDevice != null) DrawControl();
    }//Attribute_ChangedEvent()

    //===============================================================
    // Image group events
    //===============================================================
    private void Group_SingleSelectEvent(Boolean Down, Int32 GroupIndex, TDImageGroupItem GroupItem, Int32 RowIndex, TDImageGroupRowItem RowItem, Int32 Count)
    {
      // Reacts on release only, once per click.
      if (Down) return;
      ChangedSelectList();
    }//Group_SingleSelectEvent()
    //---
    private void Group_MultiSelectEvent(TDImageGroupAction Action, Int32 Count)
    {
      // Only the end of a drag selection counts, not each step.
      if (Action != TDImageGroupAction.End) return;
      ChangedSelectList();
    }//Group_MultiSelectEvent()
    //---
    private void Group_OpenItemEvent(Boolean Down, Int32 GroupIndex, TDImageGroupItem GroupItem, Int32 RowIndex, TDImageGroupRowItem RowItem)
    {
      // Open button of an item and open column of the column view.
      if (Down || !UseOpenFile) return;
      // Files listed by the open window ask for a program; any other file path is handed to
      // Process.Start with no arguments.
      TDFileGroupRow Row = (TDFileGroupRow)RowItem;
      if (TDFileThumbnailOpenWindow.ContainsItem(Row.Path)) OpenWith(Row.Path);
      else StartProcess(Row.Path, String.Empty, Row.Path);
    }//Group_OpenItemEvent()
    //---
    private void Group_SortEvent(ref Boolean UserSort, Int32 ColumnIndex, List<TDImageGroupRowItem> RowList)
    {
      Comparison<TDImageGroupRowItem> Comparison;
      switch (ColumnIndex)
      {
      case TDFileGroup.ToolColumnIndexExtension:
        // Sorting ignores case under the current culture.
        Comparison = (A, B) => String.Compare(((TDFileGroupRow)A).Extension, ((TDFileGroupRow)B).Extension, StringComparison.CurrentCultureIgnoreCase);
        break;
      case TDFileGroup.ToolColumnIndexSize:
        Comparison = (A, B) => ((TDFileGroupRow)A).Size.CompareTo(((TDFileGroupRow)B).Size);
        break;
      case TDFileGroup.ToolColumnIndexDate:
      // The date and time columns both sort by the same Time value.
      case TDFileGroup.ToolColumnIndexTime:
        Comparison = (A, B) => ((TDFileGroupRow)A).Time.CompareTo(((TDFileGroupRow)B).Time);
        break;
      default:
        // Every other column, including the open and symbol columns, sorts by name.
        Comparison = (A, B) => String.Compare(((TDFileGroupRow)A).Name, ((TDFileGroupRow)B).Name, StringComparison.CurrentCultureIgnoreCase);
        break;
      }//switch
      RowList.Sort(Comparison);
      // Sets UserSort to true after the list has been sorted here.
      UserSort = true;
    }//Group_SortEvent()
    //---
    private void Group_EditItemEvent(TDImageGroupAction Action, Object Value, ref Boolean Error, Int32 GroupIndex, TDImageGroupItem GroupItem,
                                     Int32 RowIndex, TDImageGroupRowItem RowItem, Int32 TextIndex, TDImageGroupTextItem TextItem)
    {
      TDFileGroupRow Row = (TDFileGroupRow)RowItem;
      switch (Action)
      {
      case TDImageGroupAction.Begin:
        TDValueArgs Args = (TDValueArgs)Value;
        switch (TextIndex)
        {
        case TDFileGroupRow.TextIndexDate:
          // Time holds ticks, which the DateTime constructor takes directly.
          Args.SetDateTime(new DateTime(Row.Time));
          break;
        case TDFileGroupRow.TextIndexSize:
          // The size editor is limited to 0 through 1,000,000,000.
          Args.SetInt64(Row.Size, 0, 1000000000);
          break;
        default:
          // Name edits are limited to the file-name length and kept free of invalid file-name
          // characters.
          Args.SetText(false, TextItem.Text, IOFile.MaxFileLength, IOFile.InvalidFileName);
          break;
        }//switch
        break;
      case TDImageGroupAction.Move:
        // Date and size need no path check while typing.
        if (TextIndex == TDFileGroupRow.TextIndexDate || TextIndex == TDFileGroupRow.TextIndexSize) return;
        String Path = GetEditPath(Row, TextIndex, Value as String);
        // An error when the text is blank, or when another file or folder already has the new
        // path; keeping the old path is no error.
        Error = Path == null || (Path != Row.Path && (IOFile.Exists(Path) || IODirectory.Exists(Path)));
        break;
      case TDImageGroupAction.End:
        List<TDExchangeItem> ItemList = new List<TDExchangeItem>();
        switch (TextIndex)
        {
        case TDFileGroupRow.TextIndexDate:
          // A change of the date becomes a Time exchange on the file.
          ItemList.Add(new TDExchangeItem(true, false, true, IOSystemAction.Time, Row.Name, Row.Path, Convert.ToDateTime(Value), null));
          break;
        case TDFileGroupRow.TextIndexSize:
          ItemList.Add(new TDExchangeItem(true, false, true, IOSystemAction.Size, Row.Name, Row.Path, Convert.ToInt64(Value), null));
          break;
        default:
          String NewPath = GetEditPath(Row, TextIndex, Value as String);
          // A blank or unchanged name starts no exchange.
          if (NewPath == null || NewPath == Row.Path) return;
          ItemList.Add(new TDExchangeItem(true, false, true, IOSystemAction.Name, Row.Name, Row.Path, NewPath, null));
          break;
        }//switch
        // The folder is read again in FileExchangeResult once the exchange ends.
        RunExchange(ItemList);
        break;
      }//switch
    }//Group_EditItemEvent()
    //---
    private void Group_ToolSliderEvent(TDImageGroupAction Action, Int32 GroupIndex, TDImageGroupItem GroupItem, Int32 ToolIndex, TDImageGroupToolItem ToolItem)
    {
      // The size slider sets the group sizes itself; the user slider is the frame count.
      if (Action != TDImageGroupAction.End) return;
      // The size slider's value already reaches the group, so only the count needs copying here.
      TDFileGroup Group = (TDFileGroup)GroupItem;
      if (ToolItem.Action == TDImageGroupToolAction.User)
      {
        Group.ImageCountX = ToolItem.Value;
        Group.ImageCountY = ToolItem.Value;
      }//if
      // Both sliders change the thumbnails, so the group's thumbnails are made again.
      ResetThumbnails(Group);
    }//Group_ToolSliderEvent()
    //---
    private void Group_ToolButtonEvent(Boolean Down, Int32 GroupIndex, TDImageGroupItem GroupItem, Int32 ToolIndex, TDImageGroupToolItem ToolItem)
    {
      // The only user button is the quality switch.
      if (Down || ToolItem.Action != TDImageGroupToolAction.User) return;
      TDFileGroup Group = (TDFileGroup)GroupItem;
      // Toggles quality, updates the button's image and tip, then remakes the group's thumbnails.
      SetGroupQuality(Group, !Group.UseImageQuality);
      ResetThumbnails(Group);
    }//Group_ToolButtonEvent()
    //---
    private void Group_PreviewEvent(Boolean Close, Int32 GroupIndex, TDImageGroupItem GroupItem, Int32 RowIndex, TDImageGroupRowItem RowItem, Size Size)
    {
      // Closing also runs a refresh that was waiting for the player.
      if (Close) ClosePlayer();
      else StartPlayer((TDFileGroupRow)RowItem, Size);
    }//Group_PreviewEvent()
    //---
    private void Group_PlayerEvent(Boolean PreviewShow, Boolean Close, Int32 GroupIndex, TDImageGroupItem GroupItem, Int32 RowIndex, TDImageGroupRowItem RowItem)
    {
      if (Close)
      {
        ClosePlayer();
        return;
      }//if
      // The player uses the whole client area.
      PlayerShow = true;
      Size Size = new Size(ClientWidth, ClientHeight);
      // A running preview of the same file goes on in the player.
      if (PreviewShow && MyPlayerRow == RowItem && MyPlayerThread.Send(new TDFilePlayerMessage(Size))) return;
      StartPlayer((TDFileGroupRow)RowItem, Size);
    }//Group_PlayerEvent()
    //---
    private void Group_PlayerButtonEvent(Boolean Down, TDImageGroupHoverType ButtonType, Object Value)
    {
      // Only presses act; releases are ignored.
      if (!Down) return;
      switch (ButtonType)
      {
      case TDImageGroupHoverType.PlayButton:
        // Value is the new state: Play plays, and any other state pauses.
        TDPlayerState State = (TDImageGroupPlayerState)Value == TDImageGroupPlayerState.Play ? TDPlayerState.Play : TDPlayerState.Pause;
        // A player that has ended starts the file again.
        if (!MyPlayerThread.Send(new TDFilePlayerMessage(State)) && MyPlayerRow != null)
        {
          StartPlayer(MyPlayerRow, new Size(ClientWidth, ClientHeight));
        }//if
        break;
      case TDImageGroupHoverType.StopButton:
        // Close is handled by Group_PlayerEvent.
        if ((TDImageGroupPlayerState)Value == TDImageGroupPlayerState.Stop) MyPlayerThread.Send(new TDFilePlayerMessage(TDPlayerState.Stop));
        break;
      case TDImageGroupHoverType.PreviewButton:
      case TDImageGroupHoverType.NextButton:
        // Value carries the row to play next.
        StartPlayer((TDFileGroupRow)Value, new Size(ClientWidth, ClientHeight));
        break;
      case TDImageGroupHoverType.ZoomButton:
        // Value switches between the original size and the fitted size.
        MyPlayerThread.Send(new TDFilePlayerMessage(TDFilePlayerMessageType.OrginalSize, (Boolean)Value));
        break;
      case TDImageGroupHoverType.RepeatButton:
        // Kept on the thread and sent to the running file.
        MyPlayerThread.Repeat = (Boolean)Value;
        MyPlayerThread.Send(new TDFilePlayerMessage((Boolean)Value));
        break;
      case TDImageGroupHoverType.VolumeMuteButton:
        // Mute sends a volume value like the volume slider.
        MyPlayerThread.Send(new TDFilePlayerMessage((Double)Value));
        break;
      case TDImageGroupHoverType.PreviewStepButton:
      case TDImageGroupHoverType.NextStepButton:
        // A step is sent as Begin followed by End at the same position, the same pair that a drag
        // of the position sends.
        MyPlayerThread.Send(new TDFilePlayerMessage(TDImageGroupAction.Begin, (Int64)Value));
        MyPlayerThread.Send(new TDFilePlayerMessage(TDImageGroupAction.End, (Int64)Value));
        break;
      }//switch
    }//Group_PlayerButtonEvent()
    //---
    private void Group_PlayerResizeEvent(Int32 GroupIndex, TDImageGroupItem GroupItem, Int32 RowIndex, TDImageGroupRowItem RowItem, Size Size)
    {
      // The running file is told the new player size.
      MyPlayerThread.Send(new TDFilePlayerMessage(Size));
    }//Group_PlayerResizeEvent()
    //---
    private void Group_PlayerVolumeEvent(TDImageGroupAction Action, Double Value)
    {
      // Kept on the thread and sent to the running file.
      MyPlayerThread.Volume = Value;
      MyPlayerThread.Send(new TDFilePlayerMessage(Value));
    }//Group_PlayerVolumeEvent()
    //---
    private void Group_PlayerPositionEvent(TDImageGroupAction Action, Int64 Value)
    {
      // Passes the drag action through, so the thread sees Begin, the moves and End.
      MyPlayerThread.Send(new TDFilePlayerMessage(Action, Value));
    }//Group_PlayerPositionEvent()
    //---
    private void Group_PlayerZoomEvent(Boolean Zoom, Point Location)
    {
      MyPlayerThread.Send(new TDFilePlayerMessage(Zoom, Location));
    }//Group_PlayerZoomEvent()
    //---
    private void Group_PlayerLocationEvent(TDImageGroupAction Action, Point Location)
    {
      MyPlayerThread.Send(new TDFilePlayerMessage(Action, Location));
    }//Group_PlayerLocationEvent()

    //===============================================================
    // Player
    //===============================================================
    private void StartPlayer(TDFileGroupRow Row, Size Size)
    {
      // Any running file is stopped before the new one starts.
      MyPlayerThread.StopWait();
      MyPlayerRow = Row;
      // The mode of the file is known from the first update; until then it shows as a picture.
      PlayerMode = TDImageGroupPlayerMode.Image;
      // Stays disabled until the first update enables it.
      PlayerEnable = false;
      PlayerError = false;
      // No old image or audio text is shown for the new file.
      PlayerImage = null;
      PlayerAudioTextArray = null;
      PlayerTextTitle = Row.Name;
      // Repeat and volume come from the control, so a new file keeps the user's settings.
      MyPlayerThread.Repeat = PlayerRepeat;
      MyPlayerThread.Volume = PlayerVolume;
      // MediaGroup lets the thread pick the kind of player from the file.
      MyPlayerThread.Run(new TDFilePlayerStart(true, TDFileType.MediaGroup, Row.Path, Size));
    }//StartPlayer()
    //---
    private void ClosePlayer()
    {
      MyPlayerThread.StopWait();
      // The row is cleared before a pending reload, which can replace the row objects.
      MyPlayerRow = null;
      // A refresh deferred by RefreshTimer_Tick runs now.
      if (!MyReloadPending) return;
      MyReloadPending = false;
      LoadFiles();
    }//ClosePlayer()
    //---
    private void BeginPlayer()
    {
      // Called by the Begin updates: the player starts enabled, playing and at position 0.
      PlayerEnable = true;
      PlayerState = TDImageGroupPlayerState.Play;
      PlayerPosition = 0;
    }//BeginPlayer()
    //---
    private void SetPlayerImage(TDFilePlayerUpdate Update)
    {
      // The image and its position within the player are always set together.
      PlayerImage = Update.Image;
      PlayerImagePosition = Update.ImagePosition;
    }//SetPlayerImage()

    //===============================================================
    // Thumbnails
    //===============================================================
    private void RunThumbnails()
    {
      // Every row without a thumbnail, group after group; Various files get none.
      MyThumbnailThread.StopWait();
      // The queue is built afresh; thumbnails already made are skipped through UpdateID.
      MyThumbnailList.Clear();
      MyThumbnailIndex = 0;
      foreach (TDFileGroup Group in MyGroupArray)
      {
        // Various files are never queued.
        if (Group.ID == TDFileGroup.IDVarious) continue;
        foreach (TDFileGroupRow Row in Group.ItemList)
        {
          // UpdateID 0 means not yet made; SetThumbnail sets 1 when a row is done.
          if (Row.UpdateID == 0) MyThumbnailList.Add(Row);
        }//foreach
      }//foreach
      RunNextThumbnail();
    }//RunThumbnails()
    //---
    private void RunNextThumbnail()
    {
      // The queue is finished, or empty.
      if (MyThumbnailIndex >= MyThumbnailList.Count) return;
      TDFileGroupRow Row = MyThumbnailList[MyThumbnailIndex];
      // The group settings of each row's own group apply, even when the queue crosses groups.
      TDFileGroup Group = MyGroupArray[Row.GroupID];
      // Files of a known kind skip SetGroupValue, so the group values are set here.
      MyThumbnailThread.UseImageQuality = Group.UseImageQuality;
      MyThumbnailThread.ImageCountX = Group.ImageCountX;
      MyThumbnailThread.ImageCountY = Group.ImageCountY;
      MyThumbnailThread.ImageWidth = Group.ImageWidth;
      MyThumbnailThread.ImageHeight = Group.ImageHeight;
      // Its result arrives in ThumbnailThread_ResultEvent, which queues the next row.
      MyThumbnailThread.Run(Row);
    }//RunNextThumbnail()
    //---
    private void ResetThumbnails(TDFileGroup Group)
    {
      // Only this group's rows are reset, but RunThumbnails rebuilds the queue over all groups and
      // so also picks up unfinished rows of other groups.
      foreach (TDFileGroupRow Row in Group.ItemList) Row.UpdateID = 0;
      RunThumbnails();
    }//ResetThumbnails()
    //---
    private void SetThumbnail(TDFileThumbnailResult Result, Boolean Done)
    {
      TDFileGroupRow Row = Result.RowItem;
      // The kind detected by the thumbnail thread replaces the kind from the listing.
      Row.Type = Result.FileType;
      // The symbol and thumbnail are replaced only when the result carries them.
      if (Result.FileIcon != null) Row.ImageArray[TDFileGroupRow.ImageIndexSymbol] = Result.FileIcon;
      if (Result.ImageItem != null) Row.ImageArray[TDFileGroupRow.ImageIndexThumbnail] = Result.ImageItem;
      // The player item is always replaced, with null when the result has none.
      Row.PlayerItem = Result.PlayerItem;
      if (Result.TextItemArray != null)
      {
        for (Int32 Index = 0; Index < Result.TextItemArray.Length; Index++)
        {
          // Result texts fill the row from TextIndexVarious on; two texts fill TextIndexVarious
          // and the index after it.
          Row.TextArray[TDFileGroupRow.TextIndexVarious + Index] = Result.TextItemArray[Index];
        }//for
      }//if
      // Marked as made, so a reload or RunThumbnails does not make it again.
      if (Done) Row.UpdateID = 1;
      TDFileGroup Group = MyGroupArray[Row.GroupID];
      // A row dropped by a reload is updated but not drawn.
      if (!Group.ItemList.Contains(Row)) return;
      // The group's image rectangle is adjusted to the new image before the list is laid out
      // again.
      UpdateImageRect(Group, Result.ImageItem);
      UpdateGroupItem(Group);
      UpdateList();
      // Redraws the groups only, not the whole control.
      DrawControlGroup();
    }//SetThumbnail()

    //===============================================================
    // Groups
    //===============================================================
    private TDFileGroup MakeGroup(Byte ID, TDFileGroupControlFlags Flags)
    {
      TDFileGroupArgs Args = MyGroupArgs;
      // The defaults apply unless the group arguments change them for this ID through the ref
      // parameters.
      Int32 Size = TDFileGroup.ImageSize, MinSize = TDFileGroup.ImageMinSize, MaxSize = TDFileGroup.ImageMaxSize;
      Int32 Count = TDFileGroup.ImageCount, MinCount = TDFileGroup.ImageMinCount, MaxCount = TDFileGroup.ImageMaxCount;
      Boolean Quality = TDFileGroup.ImageQuality;
      Args.GetImageSize(ID, ref Size, ref MinSize, ref MaxSize);
      Args.GetImageCount(ID, ref Count, ref MinCount, ref MaxCount);
      Args.GetImageQuality(ID, ref Quality);
      // Quality, ID and frame count are passed when the group is made.
      TDFileGroup Group = new TDFileGroup(Quality, ID, Count);
      Group.Text = MyFileLanguage[GroupTextIndexArray[ID]];
      // The column view wins over the list view, and the thumbnail view is the fallback.
      Group.Type = HasGroupFlag(Args.ColumnFlags, Flags) ? TDImageGroupType.Column
                 : HasGroupFlag(Args.ListFlags, Flags) ? TDImageGroupType.List : TDImageGroupType.Thumbnail;
      // All three views stay available to the user.
      Group.UseColumn = true;
      Group.UseList = true;
      Group.UseThumbnail = true;
      // A group is expanded only when the expand flag is set and the reduce flag is not, so the
      // hide flags win.
      Group.Expanded = HasGroupFlag(Args.ExpandedFlags, Flags) && !HasGroupFlag(Args.ReductionFlags, Flags);
      Group.ExpandedTool = HasGroupFlag(Args.ExpandedToolFlags, Flags) && !HasGroupFlag(Args.ReductionToolFlags, Flags);
      // The open button needs opening to be allowed as well as the show flag.
      Group.UseOpen = UseOpenFile && HasGroupFlag(Args.ShowOpenFlags, Flags) && !HasGroupFlag(Args.HideOpenFlags, Flags);
      Group.UseTitle = HasGroupFlag(Args.ShowTitleFlags, Flags) && !HasGroupFlag(Args.HideTitleFlags, Flags);
      SetGroupImageSize(Group, Size);
      // The thumbnail and list views both show the thumbnail image and the full name.
      Group.ThumbnailImageIndex = TDFileGroupRow.ImageIndexThumbnail;
      Group.ThumbnailTextIndex = TDFileGroupRow.TextIndexFullName;
      Group.ListImageIndex = TDFileGroupRow.ImageIndexThumbnail;
      Group.ListTextIndex = TDFileGroupRow.TextIndexFullName;
      Group.ListTextCount = ListTextCountArray[ID];
      // Each group gets its own column objects.
      Group.ColumnToolArray = MakeColumnArray();
      // New groups sort by name.
      Group.ColumnToolSortIndex = TDFileGroup.ToolColumnIndexName;
      //ツール
      Int32 ButtonWidth = TDGlobalSetting.ZoomInt32(30);
      Int32 TextWidth = TDGlobalSetting.ZoomInt32(30);
      TDImageGroupToolItem Preview = new TDImageGroupToolItem(TDImageGroupToolAction.ButtonPreview,
                                         MyFileLanguage[TDFileThumbnailLanguage.ThumbnailControlToolTipShowPlayerButton], ButtonWidth);
      // The preview tool can only be enabled with the player flag.
      Preview.Enabled = UsePlayer && HasGroupFlag(Args.EnabledPreviewFlags, Flags) && !HasGroupFlag(Args.DisablePreviewFlags, Flags);
      TDImageGroupToolItem Open = new TDImageGroupToolItem(TDImageGroupToolAction.ButtonOpen,
                                      MyFileLanguage[TDFileThumbnailLanguage.ThumbnailControlToolTipShowExecuteButton], ButtonWidth);
      Open.Enabled = UseOpenFile && HasGroupFlag(Args.EnabledOpenFlags, Flags) && !HasGroupFlag(Args.DisableOpenFlags, Flags);
      TDImageGroupToolItem Title = new TDImageGroupToolItem(TDImageGroupToolAction.ButtonTitle,
                                       MyFileLanguage[TDFileThumbnailLanguage.ThumbnailControlToolTipShowTitleText], ButtonWidth);
      Title.Enabled = HasGroupFlag(Args.EnabledTitleFlags, Flags) && !HasGroupFlag(Args.DisableTitleFlags, Flags);
      // The preview button is shown only when the player tool is on and the tool is enabled and
      // shown for this group.
      Group.UsePreview = MyShowPlayerTool && Preview.Enabled && HasGroupFlag(Args.ShowPreviewFlags, Flags) && !HasGroupFlag(Args.HidePreviewFlags, Flags);
      // List and thumbnail view share the slider items, so their values stay the same.
      List<TDImageGroupToolItem> ListTool = new List<TDImageGroupToolItem>() { Preview, Open };
      ListTool.Add(new TDImageGroupToolItem(TDImageGroupToolAction.SliderImageSize, TDFileGroup.ToolImageIndexSize, TextWidth, Size, MinSize, MaxSize,
                                            MyFileLanguage[TDFileThumbnailLanguage.ThumbnailControlToolTipImageSize], TDGlobalSetting.ZoomInt32(200)));
      // Only kinds made of several frames use the count.
      if (ID == TDFileGroup.IDSymbol || ID == TDFileGroup.IDAnimate || ID == TDFileGroup.IDVideo)
      {
        TDImageGroupToolItem CountItem = new TDImageGroupToolItem(TDImageGroupToolAction.User, TDFileGroup.ToolImageIndexCount, TextWidth, Count, MinCount, MaxCount,
                                                                  MyFileLanguage[TDFileThumbnailLanguage.ThumbnailControlToolTipImageCount], 0);
        // The count slider is narrower than the size slider.
        UpdateToolSliderWidth(CountItem, TDGlobalSetting.ZoomInt32(15));
        ListTool.Add(CountItem);
      }//if
      // The empty user button is the quality switch; SetGroupQuality finds it by its action and
      // type and gives it its image and tip.
      ListTool.Add(new TDImageGroupToolItem(TDImageGroupToolAction.User, TDFileGroup.ToolImageIndexEmpty, "", ButtonWidth));
      // The list tools are stored before the quality call, because GetTool searches ListToolArray.
      Group.ListToolArray = ListTool.ToArray();
      SetGroupQuality(Group, Quality);
      // Only the thumbnail tools get the title button, so GetTool never finds it.
      ListTool.Insert(TDFileGroup.ToolThumbnailIndexTitle, Title);
      Group.ThumbnailToolArray = ListTool.ToArray();
      // The group starts without rows; InstallFileList fills it.
      Group.ItemList = new List<TDImageGroupRowItem>();
      return Group;
    }//MakeGroup()
    //---
    private TDImageGroupColumnItem[] MakeColumnArray()
    {
      // Columns TDFileGroup.ToolColumnIndex*: open, symbol, name, extension, size, date, time.
      TDImageGroupColumnItem Open = new TDImageGroupColumnItem();
      // The open column is clickable; the click goes to Group_OpenItemEvent.
      Open.Clickable = true;
      // Without the open flag the column shows the disabled symbol.
      Open.ItemImageStripIndex = UseOpenFile ? TDImageGroupControl.SymbolOpen : TDImageGroupControl.SymbolOpenDisable;
      Open.ItemImageLocation = TDGlobalSetting.ZoomPoint(3, 2);
      Open.Width = TDGlobalSetting.ZoomInt32(26);
      TDImageGroupColumnItem Symbol = new TDImageGroupColumnItem();
      // The symbol column shows the row's symbol image, which the thumbnail thread may replace
      // with the file icon.
      Symbol.ItemImageIndex = TDFileGroupRow.ImageIndexSymbol;
      Symbol.ItemImageLocation = TDGlobalSetting.ZoomPoint(4, 4);
      Symbol.Width = TDGlobalSetting.ZoomInt32(24);
      // The order must match the TDFileGroup.ToolColumnIndex constants that Group_SortEvent and
      // MakeGroup use.
      return new TDImageGroupColumnItem[] {
        Open, Symbol,
        MakeTextColumn(MyFileLanguage[TDFileThumbnailLanguage.ThumbnailControlColumnName], TDFileGroupRow.TextIndexName),
        MakeTextColumn(String.Empty, TDFileGroupRow.TextIndexExtension),
        MakeTextColumn(MyFileLanguage[TDFileThumbnailLanguage.ThumbnailControlColumnSize], TDFileGroupRow.TextIndexSize),
        MakeTextColumn(MyFileLanguage[TDFileThumbnailLanguage.ThumbnailControlColumnDate], TDFileGroupRow.TextIndexDate),
        MakeTextColumn(MyFileLanguage[TDFileThumbnailLanguage.ThumbnailControlColumnTime], TDFileGroupRow.TextIndexTime) };
    }//MakeColumnArray()
    //---
    private TDImageGroupColumnItem MakeTextColumn(String Text, Int32 TextIndex)
    {
      // Every text column can be sized, sorted and selected.
      TDImageGroupColumnItem Column = new TDImageGroupColumnItem();
      Column.Text = Text;
      Column.ItemTextIndex = TextIndex;
      Column.Sizeable = true;
      Column.Sortable = true;
      Column.Selectable = true;
      return Column;
    }//MakeTextColumn()
    //---
    private void SetGroupImageSize(TDFileGroup Group, Int32 Size)
    {
      // Width and height are always equal; the thumbnail and list views use the same size.
      Group.ImageWidth = Size;
      Group.ImageHeight = Size;
      Group.ThumbnailImageWidth = Size;
      Group.ThumbnailImageHeight = Size;
      Group.ListImageWidth = Size;
      Group.ListImageHeight = Size;
    }//SetGroupImageSize()
    //---
    private void SetGroupQuality(TDFileGroup Group, Boolean Quality)
    {
      Group.UseImageQuality = Quality;
      // The quality switch is the only user button in the list tools.
      TDImageGroupToolItem ToolItem = GetTool(Group, TDImageGroupToolAction.User, TDImageGroupToolType.Button);
      ToolItem.ImageIndex = Quality ? TDFileGroup.ToolImageIndexHighQuality : TDFileGroup.ToolImageIndexLowQuality;
      if (Group.ID == TDFileGroup.IDVideo)
      {
        // The video group has tips of its own for quality.
        ToolItem.TipText = MyFileLanguage[Quality ? TDFileThumbnailLanguage.ThumbnailControlToolTipVideoHigh : TDFileThumbnailLanguage.ThumbnailControlToolTipVideoLow];
      }
      else
      {
        ToolItem.TipText = MyFileLanguage[Quality ? TDFileThumbnailLanguage.ThumbnailControlToolTipImageHigh : TDFileThumbnailLanguage.ThumbnailControlToolTipImageLow];
      }//if
    }//SetGroupQuality()
    //---
    private TDImageGroupToolItem GetTool(TDFileGroup Group, TDImageGroupToolAction Action, TDImageGroupToolType Type)
    {
      // Searches the list tools only and returns the first match, or null.
      foreach (TDImageGroupToolItem ToolItem in Group.ListToolArray)
      {
        if (ToolItem.Action == Action && ToolItem.Type == Type) return ToolItem;
      }//foreach
      return null;
    }//GetTool()
    //---
    private static Boolean HasGroupFlag(TDFileGroupControlFlags Flags, TDFileGroupControlFlags Flag)
    {
      // Every bit of Flag must be present, not just any one of them.
      return (Flags & Flag) == Flag;
    }//HasGroupFlag()
    //---
    private static Dictionary<String, TDFileGroupType> MakeExtensionDictionary()
    {
      // Extension (lower case, no dot) to group and file kind, read by TDFileVariousThread.
      Dictionary<String, TDFileGroupType> Dictionary = new Dictionary<String, TDFileGroupType>();
      // Keys are lower case without the dot.
      AddExtensions(Dictionary, TDFileGroup.IDImage, TDFileType.Image, "bmp", "dib", "jpg", "jpeg", "jpe", "jfif", "png", "tif", "tiff", "wmf", "emf", "exif");
      // tddp files belong to the image group with kind Unknown.
      AddExtensions(Dictionary, TDFileGroup.IDImage, TDFileType.Unknown, "tddp");
      AddExtensions(Dictionary, TDFileGroup.IDSymbol, TDFileType.ICO, "ico");
      AddExtensions(Dictionary, TDFileGroup.IDSymbol, TDFileType.CUR, "cur");
      AddExtensions(Dictionary, TDFileGroup.IDSymbol, TDFileType.AnimateCUR, "ani");
      AddExtensions(Dictionary, TDFileGroup.IDAnimate, TDFileType.AnimateGIF, "gif");
      AddExtensions(Dictionary, TDFileGroup.IDAnimate, TDFileType.Animate_Video, "tddv");
      AddExtensions(Dictionary, TDFileGroup.IDAudio, TDFileType.Audio, "mp3", "wav", "wma", "ogg", "flac", "aac", "m4a", "mid", "midi", "aif", "aiff");
      AddExtensions(Dictionary, TDFileGroup.IDAudio, TDFileType.CD_Audio, "cda");
      AddExtensions(Dictionary, TDFileGroup.IDVideo, TDFileType.Video, "avi", "mpg", "mpeg", "mp4", "m4v", "wmv", "asf", "mov", "mkv", "flv", "webm", "vob", "3gp");
      AddExtensions(Dictionary, TDFileGroup.IDDocument, TDFileType.Document, "pdf", "doc", "docx", "xls", "xlsx", "ppt", "pptx", "rtf", "odt", "ods", "odp");
      AddExtensions(Dictionary, TDFileGroup.IDExecute, TDFileType.Resource_DLL_EXE, "exe", "scr");
      AddExtensions(Dictionary, TDFileGroup.IDExecute, TDFileType.Unknown, "com", "bat", "cmd", "msi", "sh");
      AddExtensions(Dictionary, TDFileGroup.IDLibrary, TDFileType.Resource_DLL_EXE, "dll", "ocx", "cpl");
      AddExtensions(Dictionary, TDFileGroup.IDLibrary, TDFileType.Unknown, "sys", "drv", "so");
      return Dictionary;
    }//MakeExtensionDictionary()
    //---
    private static void AddExtensions(Dictionary<String, TDFileGroupType> Dictionary, Byte ID, TDFileType Type, params String[] ExtensionArray)
    {
      // The indexer overwrites a key that is already present, so a later call wins and duplicates
      // raise no error.
      foreach (String Extension in ExtensionArray) Dictionary[Extension] = new TDFileGroupType(ID, Type);
    }//AddExtensions()

    //===============================================================
    // Helpers
    //===============================================================
    private Boolean HasFlag(TDFileThumbnailControlFlags Flag)
    {
      // Every bit of Flag must be set; a flag with several bits needs all of them.
      return (MyFileFlags & Flag) == Flag;
    }//HasFlag()
    //---
    private void CreateThreads()
    {
      // Watches names, sizes, writes and attributes of the folder's files.
      MyWatcherThread = new TDWatcherFileThread(IOSystemChangeFlags.FileName | IOSystemChangeFlags.Size |
                                                IOSystemChangeFlags.LastWrite | IOSystemChangeFlags.Attributes, 1, 0);
      MyWatcherThread.ResultEvent += WatcherThread_ResultEvent;
      // Each change report restarts the refresh timer.
      MyWatcherThread.UpdateEvent += WatcherThread_UpdateEvent;
      MyPlayerThread = new TDFilePlayerThread();
      MyPlayerThread.UpdateEvent += PlayerThread_UpdateEvent;
      // The player's updates and results are handled on the control in the handlers above.
      MyPlayerThread.ResultEvent += PlayerThread_ResultEvent;
    }//CreateThreads()
    //---
    private void ChangedSelectList()
    {
      // Marks change the tools, the panel and the listeners, in that order.
      UpdateTools(true);
      UpdateMenuPanel();
      if (SelectEvent != null) SelectEvent(MyRowSelectList.Count);
    }//ChangedSelectList()
    //---
    private void UpdateTools(Boolean Paint)
    {
      // With no listener the tool states are not computed.
      if (ToolEvent == null) return;
      Int32 Count = MyRowSelectList.Count;
      // Writing needs a confirmed folder that is not read-only.
      Boolean CanWrite = MyDirectoryPath != null && !MyReadOnly;
      Boolean CanDelete = CanWrite && Count > 0;
      // With DeleteEmpty, any marked file with a size disables delete: two marked files of 0 and
      // 10 bytes leave it off.
      if (HasFlag(TDFileThumbnailControlFlags.DeleteEmpty))
      {
        foreach (TDFileGroupRow Row in MyRowSelectList)
        {
          if (Row.Size > 0) CanDelete = false;
        }//foreach
      }//if
      ToolEvent(false, UseCopy && Count > 0, ToolIndexCopy);
      ToolEvent(false, UseInsert && CanWrite && Clipboard.ContainsFileDropList(), ToolIndexInsert);
      ToolEvent(false, UseMenuPanel && MyDirectoryPath != null, ToolIndexPanel);
      ToolEvent(false, UseNewFile && CanWrite, ToolIndexNew);
      ToolEvent(false, UseDestroy && CanWrite && Count > 0, ToolIndexDestroy);
      ToolEvent(false, UseDelete && CanDelete, ToolIndexDelete);
      // The title tool is always enabled.
      ToolEvent(false, true, ToolIndexTitle);
      // Opening needs exactly one marked file.
      ToolEvent(false, UseOpenFile && Count == 1, ToolIndexOpen);
      ToolEvent(false, UseMultiSelectable && RowCount > 0, ToolIndexSelect);
      // Only this last call may paint, so the window redraws once.
      ToolEvent(Paint, UsePlayer && RowCount > 0, ToolIndexPlayer);
    }//UpdateTools()
    //---
    private void ShowMenuPanel()
    {
      // The panel shows only with the flag and the active choice; null hides it.
      Panel = UseMenuPanel && MyUseMenuPanelActive ? MyMenuPanel : null;
      UpdateMenuPanel();
      if (MyDevice != null) DrawControl();
    }//ShowMenuPanel()
    //---
    private void UpdateMenuPanel()
    {
      // Nothing to update while the panel is hidden or the control has no device.
      if (Panel == null || MyDevice == null) return;
      Int64 Size = 0;
      List<IOSystemAttribute> AttributeList = new List<IOSystemAttribute>();
      foreach (TDFileGroupRow Row in MyRowSelectList)
      {
        // Adds up the sizes and collects the attributes of the marked files for the label and the
        // boxes.
        Size += Row.Size;
        AttributeList.Add(Row.Attribute);
      }//foreach
      // The three flags are passed on with the attributes of the marked files.
      TDThumbnailPane.UpdateAttributeArray(MyAttributeArray, AttributeList, HasFlag(TDFileThumbnailControlFlags.AttributeHidden),
                                           HasFlag(TDFileThumbnailControlFlags.AttributeReadOnly), HasFlag(TDFileThumbnailControlFlags.AttributeOther));
      // The label reads the count, the language word and the total size, for example 3 files with
      // a formatted size.
      MyLabelCount.Text = MyRowSelectList.Count + " " + MyFileLanguage[TDFileThumbnailLanguage.ThumbnailControlPanelLabelMultiCount] + ", " + TDThumbnailPane.GetFileSize(Size);
      MyMenuPanel.DrawControl();
    }//UpdateMenuPanel()
    //---
    private List<TDExchangeItem> MakeSelectItemList(IOSystemAction Action)
    {
      List<TDExchangeItem> ItemList = new List<TDExchangeItem>();
      foreach (TDFileGroupRow Row in MyRowSelectList)
      {
        // Each marked file becomes one item with the given action.
        ItemList.Add(new TDExchangeItem(true, false, Action, Row.Name, Row.Path, null));
      }//foreach
      return ItemList;
    }//MakeSelectItemList()
    //---
    private void RunExchange(List<TDExchangeItem> ItemList)
    {
      // OnExchanged is passed as the callback for the exchange.
      TDThumbnailPane.RunExchange(this, ItemList, OnExchanged);
    }//RunExchange()
    //---
    private void OnExchanged(Boolean Begin)
    {
      // Raised only when a listener is attached.
      if (ExchangedEvent != null) ExchangedEvent(Begin);
    }//OnExchanged()
    //---
    private String GetEditPath(TDFileGroupRow Row, Int32 TextIndex, String Text)
    {
      // Path after renaming the name, the extension or the full name.
      if (Text == null || Text.Trim() == String.Empty) return null;
      // The new path stays in the file's own folder.
      String Directory = IOFile.GetDirectoryNameWithSeparator(Row.Path);
      switch (TextIndex)
      {
      case TDFileGroupRow.TextIndexName:
        // A name edit keeps the old extension.
        return Directory + Text + Row.Extension;
      case TDFileGroupRow.TextIndexExtension:
        // An extension edit keeps the name: "photo.jpg" with the text "png" gives the folder plus
        // "photo.png".
        return Directory + IOFile.GetNameWithoutExtension(Row.Name) + "." + Text;
      default:
        // A full-name edit replaces the whole file name.
        return Directory + Text;
      }//switch
    }//GetEditPath()
    //---
    private void OpenWith(String FilePath)
    {
      String ProgramPath = null;
      String Command = null;
      // A cancelled dialog starts nothing.
      if (!TDFileThumbnailOpenWindow.ShowDialog(FilePath, ref ProgramPath, ref Command)) return;
      StartProcess(ProgramPath, Command, FilePath);
    }//OpenWith()
    //---
    private void StartProcess(String ProgramPath, String Command, String FilePath)
    {
      try
      {
        // Without a command the program starts with no arguments.
        if (Command == null || Command == String.Empty) Process.Start(ProgramPath);
        else Process.Start(ProgramPath, Command);
      }
      catch (Exception)
      {
        // The error names the file, not the program.
        TDMessageLineWindow.ShowError(MyFileLanguage[TDFileThumbnailLanguage.ThumbnailControlErrorNoOpenFile], FilePath);
      }//try
    }//StartProcess()

  }//TDFileThumbnailControl
}//TDDrawUser
