/*
 * Builds and runs a file-browser window that pairs a folder tree control with a file thumbnail
 * control. It serves either as a stand-alone explorer started by Run or as a reusable picker
 * returned by ShowDialog. The constructor lays out one of three shapes chosen by
 * TDFileThumbnailType and creates the main frame with its toolbar. Install then applies arguments
 * or a command line, points both controls at a starting path and matches the toolbar to their
 * flags. Events from the two controls come back here to enable tools, fill the single-path box or
 * enable Insert, and to pause one control's threads while the other switches. In the choose modes
 * OK gathers paths into Pathes and closes the window, Cancel leaves Pathes null, and the three
 * cached dialog instances are reused across ShowDialog calls until RemoveDialog drops them.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using IOSystem;
using TDDraw;
using TDMedia;

namespace TDDrawUser
{
  //=========================================================
  //◇ TDFileThumbnailWindow ウィンドウ [Program/Window]
  //---------------------------------------------------------
  public class TDFileThumbnailWindow
  {
    //===============================================================
    // const
    //===============================================================
    private const int SymbolImageStripInfo   = 0;
    /// <summary>
    /// These ImageStrip values, with Info at 0 just above, select the picture that InstallPanel
    /// sets on the panel's image strip control by Action: File for CreateFile, Folder for
    /// CreateFolder, Info for any other action.
    /// </summary>
    private const int SymbolImageStripFile   = 1;  
    private const int SymbolImageStripFolder = 2;
    /// <summary>
    /// The following values are passed as the image index argument of AddToolImageButton; Copy,
    /// Insert, Panel and Delete are used by both the folder and the file group, so matching tools
    /// in the two groups show the same picture.
    /// </summary>
    private const int SymbolCopy           = 0;
    private const int SymbolInsert         = 1;
    private const int SymbolPanel          = 2;
    private const int SymbolFolderNew      = 3;
    private const int SymbolDelete         = 4;
    private const int SymbolFolderDestroy  = 5;
    private const int SymbolFileNew        = 6;
    private const int SymbolFileDestroy    = 7;
    private const int SymbolFileOpen       = 8;
    private const int SymbolFilePlayer     = 9;
    private const int SymbolFileSelect     = 10;

    /// <summary>
    /// Tool IDs given to AddToolTextButton and AddToolImageButton and handed back as the ID
    /// argument of MainControl_ToolClickEvent; 0 to 6 form the folder group and 7 to 16 the file
    /// group. They are separate from the Index numbers that the two controls send through their
    /// ToolEvent.
    /// </summary>
    private const int ToolIndex_FolderTitle = 0;
    private const int ToolIndex_FolderCopy = 1;
    private const int ToolIndex_FolderInsert = 2;
    private const int ToolIndex_FolderPanel = 3;
    private const int ToolIndex_FolderNew = 4;
    private const int ToolIndex_FolderDelete = 5;
    private const int ToolIndex_FolderDestroy = 6;
    private const int ToolIndex_FileTitle = 7;
    private const int ToolIndex_FileCopy = 8;
    private const int ToolIndex_FileInsert = 9;
    private const int ToolIndex_FilePanel = 10;
    private const int ToolIndex_FilePlayer = 11;
    private const int ToolIndex_FileNew = 12;
    private const int ToolIndex_FileOpen = 13;
    private const int ToolIndex_FileDelete = 14;
    private const int ToolIndex_FileDestroy = 15;
    private const int ToolIndex_FileSelect = 16;

    //===============================================================
    // Member
    //===============================================================
    private TDWindowUser MyWindow;
    /// <summary>
    /// Frame that owns the toolbar and the client area; InstallMainControl creates it, and the
    /// constructor sizes the window from its MinimumSize.
    /// </summary>
    private TDMainFrameControl MyMainControl;
    private TDFolderThumbnailControl MyFolder;
    private TDFileThumbnailControl MyFileThumbnail;
    /// <summary>
    /// The panel and the controls from here down to MyValueChoose exist only in the choose modes
    /// and stay null in Standard. CreateSinglePanel builds the label, image strip, value box and
    /// OK/Cancel; CreateMultiPanel builds the label, image strip, column list and OK, Cancel,
    /// Insert and Remove.
    /// </summary>
    private TDPanelControl          MyPanel;
    private TDButtonControl         MyButtonOK;
    private TDButtonControl         MyButtonCancel;
    private TDButtonControl         MyButtonInsert;
    private TDButtonControl         MyButtonRemove;
    private TDColumnControl         MyColumn;
    private TDColumnItem            MyColumnItemMulti;
    private TDColumnItem            MyColumnItemImage;
    private TDColumnItem            MyColumnItemName;
    private TDColumnItem            MyColumnItemPath;
    /// <summary>
    /// Toolbar items returned by InstallMainControl; InstallTool sets their visibility and Select
    /// state, and the two ToolEvent handlers switch Enabled on and off.
    /// </summary>
    private TDMainToolItem          MyToolFolderTitle;
    private TDMainToolItem          MyToolFolderCopy;
    private TDMainToolItem          MyToolFolderInsert;
    private TDMainToolItem          MyToolFolderPanel;
    private TDMainToolItem          MyToolFolderNew;
    private TDMainToolItem          MyToolFolderDelete;
    private TDMainToolItem          MyToolFolderDestroy;
    private TDMainToolItem          MyToolFolderEmpty;
    private TDMainToolItem          MyToolFileEmpty;
    private TDMainToolItem          MyToolFileTitle;
    private TDMainToolItem          MyToolFileCopy;
    private TDMainToolItem          MyToolFileInsert;
    private TDMainToolItem          MyToolFilePanel;
    private TDMainToolItem          MyToolFilePlayer;
    private TDMainToolItem          MyToolFileNew;
    private TDMainToolItem          MyToolFileOpen;
    private TDMainToolItem          MyToolFileSelect;
    private TDMainToolItem          MyToolFileDelete;
    private TDMainToolItem          MyToolFileDestroy;
    private TDLabelControl          MyLabel;
    private TDImageStripControl     MyImageStip;
    private TDPanelItem             MyItemButtonOK;
    private TDPanelItem             MyItemButtonCancel;
    private TDValueControl          MyValueChoose;
    /// <summary>
    /// Maps each path already in the multi list to its row so ButtonInsert_Click can skip
    /// duplicates; MakeFileRow and MakeFolderRow add entries, and RemoveSelectRow, MakeMultiPathes
    /// and the close and cancel paths remove them along with the rows.
    /// </summary>
    private Dictionary<String, TDRowItem> MyItemDictionary;
    private String[] MyLanguage;
    /// <summary>
    /// Language text with a leading space in front; a row count is put before it, so 12 rows give
    /// "12" followed by the space and the text.
    /// </summary>
    private String MyFileTitleText;
    //
    private TDFileThumbnailType MyThumbnailType;
    /// <summary>
    /// Per-module settings store; the dialog and stand-alone forms use different module names, so
    /// each keeps its own split factors and window size.
    /// </summary>
    private TDSetting   MySetting;
    /// <summary>
    /// MySplit always holds the folder and file controls; MySplitMulti exists only in ChooseMulti
    /// and wraps MySplit together with the panel.
    /// </summary>
    private TDSplitControl MySplit;
    private TDSplitControl MySplitMulti;

    //===============================================================
    // Property
    //===============================================================
    public TDWindowUser WindowUser
    {
      get { return MyWindow; }
    }
    /// <summary>
    /// Type and Action are assigned by the Install overloads, not by the constructor; the panel,
    /// button and close handlers branch on them.
    /// </summary>
    public TDFileThumbnailType Type { get; set; }
    public TDFileThumbnailAction Action { get; set; }
    /// <summary>
    /// Result of the choose modes: set by MakeSinglePath or MakeMultiPathes on OK, set to null by
    /// Cancel, and read and then cleared by ShowDialog.
    /// </summary>
    public String[] Pathes { get; set; }

    //===============================================================
    //TDFileThumbnailWindow ()
    //---------------------------------------------------------------
    //機　能：コンストラクタ
    //引　数：UseDialog = false = 親ウィンドウあり, true = なし
    //　　　　Type      = タイプ
    //戻り値：なし
    //---------------------------------------------------------------
    public TDFileThumbnailWindow(Boolean UseDialog, TDFileThumbnailType Type)
    {
      // The language table is taken first because the title text below and all toolbar and panel
      // captions index into it.
      MyLanguage = TDFileThumbnailLanguage.ThumbnailWindowText;
      // The dialog and stand-alone forms read different setting modules, so splitter positions and
      // window size are remembered for each separately.
      if (UseDialog)
      {
        MySetting = TDSetting.GetModuleAlways("TDFileThumbnailDialog");
      }
      else
      {
        MySetting = TDSetting.GetModuleAlways("TDFileThumbnailWindow");
      }
      MyFileTitleText = " " + MyLanguage[TDFileThumbnailLanguage.ThumbnailWindowToolTipFileTitle];
      MyThumbnailType = Type;
      //スプリット設定
      Double Factor     = MySetting.GetDouble("SplitFactor", 0.0, 1.0, 0.28);
      Double FactorLast = MySetting.GetDouble("SplitFactorLast", 0.0, 1.0, 0.28);
      //ウィンドウ設定
      Int32 WindowInset = UseDialog ? 100 : 50;
      //
      switch (Type)
      {
      // Type here is the constructor parameter, which hides the property of the same name. Each
      // case must create the folder and file controls before the split that takes them, and must
      // create its client control before InstallMainControl adopts it.
      case TDFileThumbnailType.Standard:
        //--- 標準 ---
        //フォルダコントロール
        InstallFolderControl(UseDialog);
        //ファイルコントロール
        InstallFileControl(UseDialog);
        //スプリット
        MySplit = new TDSplitControl(true, Factor, MyFolder, MyFileThumbnail);
        MySplit.SpliterFactorLast = FactorLast;
        //メインコントロール
        InstallMainControl(UseDialog, MySplit);
        break;
      case TDFileThumbnailType.ChooseSingle:
        //--- シングルパス ---
        //フォルダコントロール
        InstallFolderControl(UseDialog);
        //ファイルコントロール
        InstallFileControl(UseDialog);
        //パネル
        CreateSinglePanel();
        //スプリットとテーブル
        MySplit   = new TDSplitControl(true, Factor, MyFolder, MyFileThumbnail);
        MySplit.SpliterFactorLast = FactorLast;
        // The table holds the split as its child and the panel at the bottom; the bottom padding
        // is the label, value box and OK button heights plus 25 zoomed pixels, which is why
        // CreateSinglePanel has to run before this line.
        TDTableControl Table = new TDTableControl();
        Table.ControlPadding = new Padding(0, 0, 0, MyLabel.Height + MyValueChoose.Height + MyButtonOK.Height + TDGlobalSetting.ZoomInt32(25)); //5 + 5 + ボタン + 10
        Table.ChildControl   = MySplit;
        Table.BottomControl  = MyPanel;
        //メインコントロール
        InstallMainControl(UseDialog, Table);
        break;
      case TDFileThumbnailType.ChooseMulti:
        //--- マルチパス ---
        //フォルダコントロール
        InstallFolderControl(UseDialog);
        //ファイルコントロール
        InstallFileControl(UseDialog);
        //パネル
        CreateMultiPanel();
        //スプリットとスプリット
        MySplit = new TDSplitControl(true, Factor, MyFolder, MyFileThumbnail);
        MySplit.SpliterFactorLast = FactorLast;
        // The second split has its own stored factor, default 0.6, and places the panel next to
        // the folder-and-file split; MainControl_CloseEvent writes both factors back.
        Double FactorH     = MySetting.GetDouble("SplitHFactor", 0.0, 1.0, 0.6);
        Double FactorHLast = MySetting.GetDouble("SplitHFactorLast", 0.0, 1.0, 0.6);
        MySplitMulti = new TDSplitControl(false, FactorH, MySplit, MyPanel);
        MySplitMulti.SpliterFactorLast = FactorHLast;
        //メインコントロール
        InstallMainControl(UseDialog, MySplitMulti);
        break;
      }
      //---ウィンドウ---
      MyWindow = new TDWindowUser("");
      // The window is built only after the main control because its size below comes from
      // MyMainControl.MinimumSize; its title text is filled in later by Install.
      MyWindow.AllowDrop = true;
      MyWindow.Icon      = Properties.Resources.IconFileThumbnailWindow;
      MyWindow.Device.UseDeviceNotify = true;
      MyWindow.Device.UseClipboardViewer = true;
      //大きさ
      Size MinimumSize = MyMainControl.MinimumSize;
      Size w = TDWindowUser.GetReferenceWindowSize(new Padding(WindowInset), MinimumSize);
      Int32 Width  = MySetting.GetInt32("WindowWidth", MinimumSize.Width, 16000, w.Width);
      Int32 Height = MySetting.GetInt32("WindowHeight", MinimumSize.Height, 16000, w.Height);
      w = TDWindowUser.GetReferenceWindowSize(new Size(Width, Height), MinimumSize, 20);
      //サイズと場所
      MyWindow.Device.MinimumSize = MinimumSize;
      MyWindow.Device.MainControl = MyMainControl;
      MyWindow.Device.Region = MyMainControl.Region;
      MyWindow.Device.ResizeWindow(0, 0, w.Width, w.Height);  
    }//TDFileThumbnailWindow()

    //===============================================================
    //void InstallFolderControl()
    //---------------------------------------------------------------
    //機　能：フォルダコントロールのインストール
    //引　数：UseDialog = ダイアログかどうか
    //戻り値：なし
    //---------------------------------------------------------------
    private void InstallFolderControl(Boolean UseDialog)
    {
      // The four handlers link the folder control to the window: selection fills the panel,
      // Exchanged pauses the file control's threads, Open forwards a path to the file control, and
      // Tool switches toolbar items.
      MyFolder = new TDFolderThumbnailControl(UseDialog);
      MyFolder.SelectEvent += Folder_SelectEvent;
      MyFolder.ExchangedEvent += Folder_ExchangedEvent;
      MyFolder.OpenEvent += Folder_OpenEvent;
      MyFolder.ToolEvent += Folder_ToolEvent;
    }//InstallFolderControl()

    //===============================================================
    //void InstallFileControl()
    //---------------------------------------------------------------
    //機　能：ファイルコントロールのインストール
    //引　数：UseDialog = ダイアログかどうか
    //戻り値：なし
    //---------------------------------------------------------------
    private void InstallFileControl(Boolean UseDialog)
    {
      // The file control raises no Open event here; its selection, content switching and tool
      // state go to the three handlers below.
      MyFileThumbnail = new TDFileThumbnailControl(UseDialog);
      MyFileThumbnail.SelectEvent += FileThumbnail_SelectEvent;
      MyFileThumbnail.ExchangedEvent += FileThumbnail_ExchangedEvent;
      MyFileThumbnail.ToolEvent += FileThumbnail_ToolEvent;
    }//InstallFileControl()

    //===============================================================
    //void InstallMainControl()
    //---------------------------------------------------------------
    //機　能：メインフレームコントロールのインストール
    //引　数：UseDialog    = ダイアログかどうか
    //　　　　ClientControl = クライアントコントロール
    //戻り値：なし
    //---------------------------------------------------------------
    private void InstallMainControl(Boolean UseDialog, TDDrawControl ClientControl)
    {
      MyMainControl = new TDMainFrameControl(true, true, false, false, UseDialog ? 150 : 250); //ダイアログ100 + 50 = 150, フル = 150 + 100 = 250
      // Click, Close and ToolClick cover the caption buttons, saving state on close, and the
      // toolbar; in dialog form the minimize, maximize and main buttons are turned off.
      MyMainControl.ClickEvent += MainControl_ClickEvent;
      MyMainControl.CloseEvent += MainControl_CloseEvent;
      MyMainControl.ToolClickEvent += MainControl_ToolClickEvent;
      MyMainControl.UseButtonApply = false;
      MyMainControl.UseButtonMinimum = !UseDialog;
      MyMainControl.UseButtonMaximum = !UseDialog;
      MyMainControl.UseMainButton = !UseDialog;
      MyMainControl.MainImage = TDGlobalSetting.ZoomImage(Properties.Resources.ImageFileThumbnailSoftwareSmall,
                                                          Properties.Resources.ImageFileThumbnailSoftwareMiddle,
                                                          Properties.Resources.ImageFileThumbnailSoftwareLarge, 120, 29);
      MyMainControl.MainImageMode = TDDrawMode.FrameState16;
      MyMainControl.ToolImage = TDGlobalSetting.ZoomImage(Properties.Resources.ImageFileThumbnailWindowSmall,
                                                          Properties.Resources.ImageFileThumbnailWindowMiddle,
                                                          Properties.Resources.ImageFileThumbnailWindowLarge, 20, 20);
      MyMainControl.ToolImageSize = TDGlobalSetting.ZoomSize(new Size(20, 20));
      // Tools are added in display order, each with its ToolIndex ID; each group begins with a
      // text title, and the file title starts with a count of 0 before any folder is loaded. In
      // both groups Destroy is added before Delete.
      MyToolFolderTitle   = MyMainControl.AddToolTextButton(false, false, ToolIndex_FolderTitle, MyLanguage[TDFileThumbnailLanguage.ThumbnailWindowToolTipFolderTitle], 0xFFD45714, null);
      MyToolFolderCopy    = MyMainControl.AddToolImageButton(true, false, ToolIndex_FolderCopy, SymbolCopy, MyLanguage[TDFileThumbnailLanguage.ThumbnailWindowToolTipFolderCopy]);
      MyToolFolderInsert  = MyMainControl.AddToolImageButton(true, false, ToolIndex_FolderInsert, SymbolInsert, MyLanguage[TDFileThumbnailLanguage.ThumbnailWindowToolTipFolderInsert]);
      MyToolFolderPanel   = MyMainControl.AddToolImageButton(true, true, ToolIndex_FolderPanel, SymbolPanel, MyLanguage[TDFileThumbnailLanguage.ThumbnailWindowToolTipFolderPanel]);
      MyToolFolderNew     = MyMainControl.AddToolImageButton(true, false, ToolIndex_FolderNew, SymbolFolderNew, MyLanguage[TDFileThumbnailLanguage.ThumbnailWindowToolTipFolderNew]);
      // The spacers are kept in fields so InstallTool can hide both of them together with the
      // folder title when the folder control has no buttons; the spacer added before the file
      // Destroy tool is not stored and always stays.
      MyToolFolderEmpty   = MyMainControl.AddToolEmpty();
      MyToolFolderDestroy = MyMainControl.AddToolImageButton(true, false, ToolIndex_FolderDestroy, SymbolFolderDestroy, MyLanguage[TDFileThumbnailLanguage.ThumbnailWindowToolTipFolderDestroy]);
      MyToolFolderDelete  = MyMainControl.AddToolImageButton(true, false, ToolIndex_FolderDelete, SymbolDelete, MyLanguage[TDFileThumbnailLanguage.ThumbnailWindowToolTipFolderDelete]);
      MyToolFileEmpty     = MyMainControl.AddToolEmpty();
      MyToolFileTitle     = MyMainControl.AddToolTextButton(false, false, ToolIndex_FileTitle, "0" + MyFileTitleText, 0xFFD45714, null);
      MyToolFileCopy      = MyMainControl.AddToolImageButton(true, false, ToolIndex_FileCopy, SymbolCopy, MyLanguage[TDFileThumbnailLanguage.ThumbnailWindowToolTipFileCopy]);
      MyToolFileInsert    = MyMainControl.AddToolImageButton(true, false, ToolIndex_FileInsert, SymbolInsert, MyLanguage[TDFileThumbnailLanguage.ThumbnailWindowToolTipFileInsert]);
      MyToolFilePanel     = MyMainControl.AddToolImageButton(true, true, ToolIndex_FilePanel, SymbolPanel, MyLanguage[TDFileThumbnailLanguage.ThumbnailWindowToolTipFilePanel]);
      MyToolFilePlayer    = MyMainControl.AddToolImageButton(true, true, ToolIndex_FilePlayer, SymbolFilePlayer, MyLanguage[TDFileThumbnailLanguage.ThumbnailWindowToolTipFilePlayer]);
      MyToolFileNew       = MyMainControl.AddToolImageButton(true, false, ToolIndex_FileNew, SymbolFileNew, MyLanguage[TDFileThumbnailLanguage.ThumbnailWindowToolTipFileNew]);
      MyToolFileOpen      = MyMainControl.AddToolImageButton(true, false, ToolIndex_FileOpen, SymbolFileOpen, MyLanguage[TDFileThumbnailLanguage.ThumbnailWindowToolTipFileOpen]);
      MyToolFileSelect    = MyMainControl.AddToolImageButton(true, false, ToolIndex_FileSelect, SymbolFileSelect, MyLanguage[TDFileThumbnailLanguage.ThumbnailWindowToolTipFileSelect]);
      MyMainControl.AddToolEmpty();
      MyToolFileDestroy   = MyMainControl.AddToolImageButton(true, false, ToolIndex_FileDestroy, SymbolFileDestroy, MyLanguage[TDFileThumbnailLanguage.ThumbnailWindowToolTipFileDestroy]);
      MyToolFileDelete    = MyMainControl.AddToolImageButton(true, false, ToolIndex_FileDelete, SymbolDelete, MyLanguage[TDFileThumbnailLanguage.ThumbnailWindowToolTipFileDelete]);
      //
      MyMainControl.MainControl = ClientControl;
    }//InstallMainControl()

    //===============================================================
    //void InstallTool()
    //---------------------------------------------------------------
    //機　能：ツールインストール
    //引数　：なし
    //戻り値：なし
    //---------------------------------------------------------------
    private void InstallTool()
    {
      //---フォルダ---
      MyToolFileEmpty.Visible     = MyFolder.UseButton;
      // Visibility follows the controls' Use flags, which their Install calls set, so this must
      // run after those calls. Every action tool starts disabled until the controls enable it
      // through Folder_ToolEvent and FileThumbnail_ToolEvent.
      MyToolFolderEmpty.Visible   = MyFolder.UseButton;
      MyToolFolderTitle.Visible   = MyFolder.UseButton;
      MyToolFolderCopy.Visible    = MyFolder.UseCopy;
      MyToolFolderCopy.Enabled    = false;
      MyToolFolderInsert.Visible  = MyFolder.UseInsert;
      MyToolFolderInsert.Enabled  = false;
      MyToolFolderDestroy.Visible = MyFolder.UseDestroy;
      MyToolFolderDestroy.Enabled = false;
      MyToolFolderDelete.Visible  = MyFolder.UseDelete;
      MyToolFolderDelete.Enabled  = false;
      MyToolFolderNew.Visible     = MyFolder.UseNewFolder;
      MyToolFolderNew.Enabled     = false;
      MyToolFolderPanel.Visible    = MyFolder.UseMenuPanel;
      // Panel tools act as toggles: Select mirrors whether the control's menu panel starts active,
      // and MainControl_ToolClickEvent passes the toggled Select back to FolderPanel or FilePanel.
      MyToolFolderPanel.Select     = MyFolder.UseMenuPanelActive;
      //---ファイル---
      MyToolFileTitle.Visible      = MyFileThumbnail.UseButton;
      MyToolFileCopy.Visible       = MyFileThumbnail.UseCopy;
      MyToolFileCopy.Enabled       = false;
      MyToolFileInsert.Visible     = MyFileThumbnail.UseInsert;
      MyToolFileInsert.Enabled     = false;
      MyToolFileDestroy.Visible    = MyFileThumbnail.UseDestroy;
      MyToolFileDestroy.Enabled    = false;
      MyToolFileDelete.Visible     = MyFileThumbnail.UseDelete;
      MyToolFileDelete.Enabled     = false;
      MyToolFileNew.Visible        = MyFileThumbnail.UseNewFile;
      MyToolFileNew.Enabled        = false;
      MyToolFileOpen.Visible       = MyFileThumbnail.UseOpenFile;
      MyToolFileOpen.Enabled       = false;
      // The select tool appears only when the file control allows both selection and
      // multi-selection.
      MyToolFileSelect.Visible     = MyFileThumbnail.UseSelectable & MyFileThumbnail.UseMultiSelectable;
      MyToolFileSelect.Enabled     = false;
      MyToolFilePlayer.Visible     = MyFileThumbnail.UsePlayer;
      MyToolFilePlayer.Select      = MyFileThumbnail.ShowPlayerTool;
      MyToolFilePlayer.Enabled     = false;
      MyToolFilePanel.Visible      = MyFileThumbnail.UseMenuPanel;
      MyToolFilePanel.Select       = MyFileThumbnail.UseMenuPanelActive;
      MyToolFilePanel.Enabled      = false;
      //---
      MyMainControl.UpdateToolWidth();
      // Widths are recomputed first because visibility changed above, then the toolbar is
      // repainted and its clip updated.
      MyMainControl.UpdatePaint(false);
      MyMainControl.UpdateToolClip();
    }//InstallTool()

    //===============================================================
    //void Install()
    //---------------------------------------------------------------
    //機　能：インストール
    //引数　：Args = 引数
    //戻り値：なし
    //---------------------------------------------------------------
    private void Install(TDFileThumbnailArgs Args)
    {
      // Action must be set before InstallPanel, whose image-strip switch reads the Action property
      // rather than Args.
      Type   = Args.Type;
      Action = Args.Action;
      //---パネル---
      InstallPanel(Args);
      //---ウィンドウ---
      MyWindow.Text = Args.Titel;
      //---フォルダ---
      MyFolder.Install(Args.FolderFlags);
      MyFolder.LoadSetting(); //オブジェクトの列有無はフォルダからファイルに移行した
      //---ファイル---
      MyFileThumbnail.NewFileName = Args.FileName;
      MyFileThumbnail.NewFileExtension = Args.FileExtension;
      MyFileThumbnail.Install(Args.FileFlags);
      MyFileThumbnail.InstallGroup(Args.FileGroupArgs);
      MyFileThumbnail.LoadSetting();
      //---パス空---
      if (Args.Path == null)
      {
        // A null path leaves both controls empty but still runs InstallTool so the toolbar matches
        // the newly applied flags.
        MyFolder.Install((String)null);
        MyFileThumbnail.Install((String)null);
        InstallTool();
        return;
      }//if
      //---システム判定---
      switch (IODirectory.GetSystemType(Args.Path))
      {
      // GetSystemType decides what each control gets: Empty clears both; Root and Directory give
      // both the path from GetPathRootWithSeparator or GetPathWithSeparator; File gives the folder
      // control the file's directory and the file control the full file path. A type not listed
      // leaves both untouched.
      case IOSystem.IOSystemType.Empty:
        MyFolder.Install((String)null);
        MyFileThumbnail.Install((String)null);
        break;
      case IOSystem.IOSystemType.Root:
        MyFolder.Install(IODirectory.GetPathRootWithSeparator(Args.Path));
        MyFileThumbnail.Install(IODirectory.GetPathRootWithSeparator(Args.Path));
        break;
      case IOSystem.IOSystemType.Directory:
        MyFolder.Install(IODirectory.GetPathWithSeparator(Args.Path));
        MyFileThumbnail.Install(IODirectory.GetPathWithSeparator(Args.Path));
        break;
      case IOSystem.IOSystemType.File:
        MyFolder.Install(IOFile.GetDirectoryNameWithSeparator(Args.Path));
        MyFileThumbnail.Install(Args.Path);
        break;
      }
      //---ツール表示---
      InstallTool();
    }//Install()

    //===============================================================
    //void Install(TDCommandLine Command)
    //---------------------------------------------------------------
    //機　能：インストール
    //引　数：Command = コマンドライン
    //戻り値：なし
    //---------------------------------------------------------------
    private void Install(TDCommandLine Command)
    {
      // A directory given on the command line takes precedence over a file; if neither is given
      // the path is null and both controls open empty.
      String Path = Command.DirectoryPath == null ? Command.FilePath : Command.DirectoryPath;
      // The command-line form is always Standard, with every folder and file feature turned on and
      // menu panels inactive; Action is left as it was.
      Type = TDFileThumbnailType.Standard;
      MyWindow.Text = MyLanguage[TDFileThumbnailLanguage.ThumbnailWindowTitelStandard];
      MyFolder.Install(TDFolderThumbnailFlags.MenuPanelDeactive | TDFolderThumbnailFlags.All);
      MyFolder.LoadSetting();
      MyFileThumbnail.Install(TDFileThumbnailControlFlags.MenuPanelDeactive | TDFileThumbnailControlFlags.All);
      MyFileThumbnail.LoadSetting();
      //---パス空---
      if ((Path == null) || (Path == String.Empty))
      {
        MyFolder.Install((String)null);
        MyFileThumbnail.Install((String)null);
        InstallTool();
        // With ShowWindow set, MainControl_OpenEvent will show the info dialog when the window
        // opens and the window is made modal; this is done in both the empty-path and the normal
        // branch.
        if (TDGlobalSetting.ShowWindow)
        {
          MyMainControl.OpenEvent += MainControl_OpenEvent;
          MyWindow.Device.UseModal = true;
        }
        return;
      }//if
      //---システム判定---
      switch (IODirectory.GetSystemType(Path))
      {
      case IOSystem.IOSystemType.Empty:
        MyFolder.Install((String)null);
        MyFileThumbnail.Install((String)null);
        break;
      case IOSystem.IOSystemType.Root:
        MyFolder.Install(IODirectory.GetPathRootWithSeparator(Path));
        MyFileThumbnail.Install(IODirectory.GetPathRootWithSeparator(Path));
        break;
      case IOSystem.IOSystemType.Directory:
        MyFolder.Install(IODirectory.GetPathWithSeparator(Path));
        MyFileThumbnail.Install(IODirectory.GetPathWithSeparator(Path));
        break;
      case IOSystem.IOSystemType.File:
        MyFolder.Install(IOFile.GetDirectoryNameWithSeparator(Path));
        MyFileThumbnail.Install(Path);
        break;
      }
      //---ツール表示---
      InstallTool();
      //---表示---
      if (TDGlobalSetting.ShowWindow)
      {
        MyMainControl.OpenEvent += MainControl_OpenEvent;
        MyWindow.Device.UseModal = true;
      }
    }//Install()

    //===============================================================
    //Size MakeWindowSize()
    //---------------------------------------------------------------
    //機　能：ウィンドウサイズ作成
    //引　数：FactorWidth, FactorHeight = 比率 1.0 ～ 0.1
    //戻り値：ウィンドウサイズ
    //---------------------------------------------------------------
    private Size MakeWindowSize(Double FactorWidth, Double FactorHeight)
    {
      // Factors are clamped to 0.1 to 1.0 and applied to the smallest width and the smallest
      // height among all screens, taken separately. For screens of 1920x1080 and 1280x1024 with
      // factors 0.5 and 0.6 the minimums are 1280 and 1024, and the result is 640x614 since
      // Convert.ToInt32 rounds 614.4 to 614.
      if (FactorWidth > 1.0) FactorWidth = 1.0; if (FactorWidth < 0.1) FactorWidth = 0.1;
      if (FactorHeight > 1.0) FactorHeight = 1.0; if (FactorHeight < 0.1) FactorHeight = 0.1;

      int MinWidth = int.MaxValue;
      int MinHeight = int.MaxValue;
      Screen[] Screens = Screen.AllScreens;
      foreach (Screen MyScreen in Screens)
      {
        if (MyScreen.Bounds.Width < MinWidth)
        {
          MinWidth = MyScreen.Bounds.Width;
        }//if
        if (MyScreen.Bounds.Height < MinHeight)
        {
          MinHeight = MyScreen.Bounds.Height;
        }//if
      }//foreach
      return new Size(Convert.ToInt32(FactorWidth * MinWidth),
                      Convert.ToInt32(FactorHeight * MinHeight));
    }//MakeWindowSize()

    //===============================================================
    //void CreateMultiPanel()
    //---------------------------------------------------------------
    //機　能：マルチ用パネル作成
    //引　数：なし
    //戻り値：なし
    //---------------------------------------------------------------
    private void CreateMultiPanel()
    {
      //辞書
      MyItemDictionary = new Dictionary<String, TDRowItem>();
      //パネル
      MyPanel = new TDPanelControl();
      MyPanel.Margin = TDGlobalSetting.ZoomPadding(0, 5, 0, 5);
      //コントロール
      Int32 ButtonPadding = TDGlobalSetting.ZoomInt32(10);
      // OK starts with empty text; InstallPanel later sets it from Args.ButtonText and resizes its
      // panel item. Cancel is the only button built with the first flag set to true.
      MyButtonOK     = new TDButtonControl(false, "", ButtonPadding);
      MyButtonOK.ButtonClick += ButtonOK_Click;
      MyButtonCancel = new TDButtonControl(true, MyLanguage[TDFileThumbnailLanguage.ThumbnailWindowButtonCancel], ButtonPadding);
      MyButtonCancel.ButtonClick += ButtonCancel_Click;
      MyButtonInsert = new TDButtonControl(false, MyLanguage[TDFileThumbnailLanguage.ThumbnailWindowButtonInsert], ButtonPadding);
      MyButtonInsert.ButtonClick += ButtonInsert_Click;
      MyButtonRemove = new TDButtonControl(false, MyLanguage[TDFileThumbnailLanguage.ThumbnailWindowButtonRemove], ButtonPadding);
      MyButtonRemove.ButtonClick += ButtonRemove_Click;
      //
      MyLabel = new TDLabelControl(true, TDControlStyle.Button, "", null);
      MyLabel.BorderLeft = 0;
      MyLabel.TextLeft = 0;
      //
      MyImageStip = new TDImageStripControl(true, TDDrawMode.FrameState16, 
                                            TDControlStyle.Button,
                                            TDGlobalSetting.ZoomImage(Properties.Resources.ImageFileThumbnailImageStripSmall, 
                                                                      Properties.Resources.ImageFileThumbnailImageStripMiddle,
                                                                      Properties.Resources.ImageFileThumbnailImageStripLarge, 20, 20),
                                            TDGlobalSetting.ZoomSize(20, 20), null);
      MyImageStip.BorderRight = 0;
      //
      MyColumn = new TDColumnControl(); //Visual Style は FileThumbnail で
      MyColumn.ImageMode = TDDrawMode.FrameState16;
      // The list uses the folder control's image strip, so folder rows can refer to a folder icon
      // by index in MakeFolderRow, while file rows carry their own image.
      MyColumn.ImageStrip = MyFolder.ImageStrip;
      MyColumn.ImageStripRect = new Rectangle(0, 0, MyFolder.ImageStripSize.Width, MyFolder.ImageStripSize.Height);
      MyColumn.ImageStripMode = TDDrawMode.FrameState16;
      MyColumn.SelectEvent += Column_SelectEvent;
      MyColumn.MultiSelectEvent += Column_MultiSelectEvent;
      //アイテム
      MyColumnItemMulti = new TDColumnItem(0, null);
      MyColumnItemImage = new TDColumnItem(TDGlobalSetting.ZoomInt32(8), null);
      MyColumnItemName  = new TDColumnItem(TDColumnStyleFlags.Resize|TDColumnStyleFlags.ByteSeparator, MyLanguage[TDFileThumbnailLanguage.ThumbnailWindowColumnName], null);
      MyColumnItemPath  = new TDColumnItem(TDColumnStyleFlags.Resize|TDColumnStyleFlags.ByteSeparator, MyLanguage[TDFileThumbnailLanguage.ThumbnailWindowColumnPath], null);
      MyColumnItemImage.ImageHorizontalAlignment = TDHorizontalAlignment.Center;
      MyColumnItemImage.ImageVerticalAlignment = TDVerticalAlignment.Center;
      MyColumn.AddColumnItem(MyColumnItemMulti);
      MyColumn.AddColumnItem(MyColumnItemImage);
      MyColumn.AddColumnItem(MyColumnItemName);
      MyColumn.AddColumnItem(MyColumnItemPath);
      MyColumn.ColumnAutoSize();
      MyColumn.UpdateList();
      //配置
      Int32 PaddingLabel = TDGlobalSetting.ZoomInt32(5);
      // Layout: the image strip at the top-left, 30 zoomed pixels wide and as tall as the label;
      // the label to its right, stretching to the right edge; the list between the label plus
      // padding and the bottom buttons; OK and Cancel at bottom left, Insert and Remove at bottom
      // right.
      MyPanel.AddControl(true, MyImageStip, Point.Empty, 
                               new Size(TDGlobalSetting.ZoomInt32(30), MyLabel.Height));
      MyPanel.AddControl(true, TDHorizontalAlignment.Left,
                         TDVerticalAlignment.Top, TDHorizontalAlignment.Right,
                         TDVerticalAlignment.Nothing, TDGlobalSetting.ZoomInt32(30), 0, 0, 0, MyLabel,
                         MyLabel.Size);
      MyPanel.AddControl(true, 0, MyLabel.Height + PaddingLabel, 0,
                         MyButtonOK.Height + TDGlobalSetting.ZoomInt32(10), MyColumn);
      MyItemButtonOK = MyPanel.AddControl(true, TDHorizontalAlignment.Left, 
                                    TDVerticalAlignment.Bottom, 0, MyButtonOK.Height,
                                    MyButtonOK, MyButtonOK.Size);
      // Each button's MinLocation is set just below the label and its padding, the same offset at
      // which the list starts.
      MyItemButtonOK.MinLocation = new Point(0, MyLabel.Height + PaddingLabel);
      // Cancel is offset by OK's width as measured now, while OK still has empty text;
      // InstallPanel moves it once OK has its real caption.
      MyItemButtonCancel = MyPanel.AddControl(true, TDHorizontalAlignment.Left, 
                                    TDVerticalAlignment.Bottom, MyButtonOK.Width,
                                    MyButtonCancel.Height, MyButtonCancel, MyButtonCancel.Size);
      MyItemButtonCancel.MinLocation = new Point(0, MyLabel.Height + PaddingLabel);
      // Right-aligned offsets put Insert to the left of Remove: Insert sits Remove's width plus
      // its own width from the right edge, Remove just its own width.
      TDPanelItem Item = MyPanel.AddControl(true, TDHorizontalAlignment.Right, 
                                           TDVerticalAlignment.Bottom, 
                                           MyButtonRemove.Width + MyButtonInsert.Width,
                                           MyButtonInsert.Height,
                                           MyButtonInsert, MyButtonInsert.Size);
      Item.MinLocation = new Point(0, MyLabel.Height + PaddingLabel);
      Item = MyPanel.AddControl(true, TDHorizontalAlignment.Right, TDVerticalAlignment.Bottom, 
                                     MyButtonRemove.Width, MyButtonRemove.Height, 
                                     MyButtonRemove, MyButtonRemove.Size);
      Item.MinLocation = new Point(0, MyLabel.Height + PaddingLabel);
    }//CreateMultiPanel()
    //---
    private void CreateSinglePanel()
    {
      //パネル
      MyPanel = new TDPanelControl();
      // Built like the multi panel, but with a text value box below the label instead of the list,
      // and without Insert and Remove.
      MyPanel.Margin = TDGlobalSetting.ZoomPadding(0, 5, 0, 5);
      //コントロール
      MyButtonOK     = new TDButtonControl(false, "", TDGlobalSetting.ZoomInt32(10));
      MyButtonOK.ButtonClick += ButtonOK_Click;
      MyButtonCancel = new TDButtonControl(true, MyLanguage[TDFileThumbnailLanguage.ThumbnailWindowButtonCancel], TDGlobalSetting.ZoomInt32(10));
      MyButtonCancel.ButtonClick += ButtonCancel_Click;
      MyLabel = new TDLabelControl(true, TDControlStyle.Button, "", null);
      MyLabel.BorderLeft = 0;
      MyLabel.TextLeft = 0;
      //
      MyImageStip = new TDImageStripControl(true, TDDrawMode.FrameState16, 
                                            TDControlStyle.Button,
                                            TDGlobalSetting.ZoomImage(Properties.Resources.ImageFileThumbnailImageStripSmall, 
                                                                      Properties.Resources.ImageFileThumbnailImageStripMiddle,
                                                                      Properties.Resources.ImageFileThumbnailImageStripLarge, 20, 20),
                                            TDGlobalSetting.ZoomSize(20, 20), null);
      MyImageStip.BorderRight = 0;
      //コンボボックス ペーストもOK
      MyValueChoose   = new TDValueControl(true, false, true, false, TypeCode.String, "", null, 247, null, null);
      // ChangedEvent validates typed text, and LostFocusEvent turns OK on once a new value has
      // been entered.
      MyValueChoose.ChangedEvent += ValueChoose_ChangedEvent;
      MyValueChoose.LostFocusEvent += ValueChoose_LostFocusEvent;
      //配置
      Int32 Padding = TDGlobalSetting.ZoomInt32(5);
      MyPanel.AddControl(true, MyImageStip, Point.Empty, 
                               new Size(TDGlobalSetting.ZoomInt32(30), MyLabel.Height));
      MyPanel.AddControl(true, TDHorizontalAlignment.Left,
                         TDVerticalAlignment.Top, TDHorizontalAlignment.Right,
                         TDVerticalAlignment.Nothing, TDGlobalSetting.ZoomInt32(30), 0, 0, 0, MyLabel,
                         MyLabel.Size);
      MyPanel.AddControl(true, TDHorizontalAlignment.Left, 
                         TDVerticalAlignment.Top, TDHorizontalAlignment.Right,
                         TDVerticalAlignment.Nothing,
                         0, MyLabel.Height + Padding, 0, 0, MyValueChoose,
                         MyValueChoose.Size);
      MyItemButtonOK = MyPanel.AddControl(true, TDHorizontalAlignment.Left, 
                                    TDVerticalAlignment.Bottom, 0, MyButtonOK.Height,
                                    MyButtonOK, MyButtonOK.Size);
      MyItemButtonOK.MinLocation = new Point(0, MyLabel.Height + Padding);
      MyItemButtonCancel = MyPanel.AddControl(true, TDHorizontalAlignment.Left, 
                                    TDVerticalAlignment.Bottom, MyButtonOK.Width,
                                    MyButtonCancel.Height, MyButtonCancel, MyButtonCancel.Size);
      MyItemButtonCancel.MinLocation = new Point(0, MyLabel.Height + Padding);
    }//CreateSinglePanel()

    //===============================================================
    //TDRowItem MakeFileRow()
    //---------------------------------------------------------------
    //機　能：ファイルデータの作成
    //引　数：FileItem
    //戻り値：TDRowItem
    //---------------------------------------------------------------
    private TDRowItem MakeFileRow(TDFileGroupRow FileItem)
    {
      // The row's tag is the path, which RemoveSelectRow and MakeMultiPathes read back. Sub-items
      // follow the column order, using the first image of the row's image array and the path's
      // parent directory. The row is stored under its path; callers check ContainsKey first, and a
      // repeated key would replace the stored row.
      TDRowItem Item = new TDRowItem(FileItem.Path);
      Item.AddRowMultiSelectableEmpty();
      Item.AddRowSelectableImage(FileItem.ImageArray[0].Image);
      Item.AddRowSelectableText(FileItem.Name);
      Item.AddRowSelectableText(IOSystem.IOFile.GetDirectoryName(FileItem.Path));
      MyItemDictionary[FileItem.Path] = Item;
      return Item;
    }//MakeFileRow()

    //===============================================================
    //TDRowItem MakeFolderRow()
    //---------------------------------------------------------------
    //機　能：フォルダデータの作成
    //引　数：FolderItem
    //戻り値：TDRowItem
    //---------------------------------------------------------------
    private TDRowItem MakeFolderRow(TDFolderRow FolderItem)
    {
      TDRowItem Item = new TDRowItem(FolderItem.Path);
      Item.AddRowMultiSelectableEmpty();
      // Folder rows take their icon as an index into the folder image strip the list shares, read
      // from the fourth data entry of the folder row.
      Item.AddRowSelectableImage(null, (Int32)FolderItem.DataList[3].Data);
      // A root has no parent, so its path column shows the root path itself; other folders show
      // their parent directory, like file rows.
      if (FolderItem.IsRoot)
      {
        Item.AddRowSelectableText(FolderItem.Name);
        Item.AddRowSelectableText(FolderItem.Path);
      }//if
      else
      {
        Item.AddRowSelectableText(FolderItem.Name);
        Item.AddRowSelectableText(IOSystem.IOFile.GetDirectoryName(FolderItem.Path));
      }//if
      MyItemDictionary[FolderItem.Path] = Item;
      return Item;
    }//MakeFolderRow()

    //===============================================================
    //void RemoveSelectRow()
    //---------------------------------------------------------------
    //機　能：選択行削除
    //引　数：なし
    //戻り値：なし
    //---------------------------------------------------------------
    private void RemoveSelectRow()
    {
      // Keys are removed while the selected rows are still listed in RowSelectList, so those paths
      // can be inserted again later; the rows themselves are removed afterwards.
      foreach (TDRowItem Item in MyColumn.RowSelectList)
      {
        MyItemDictionary.Remove((String)Item.Tag);
      }//foreach
      MyColumn.RemoveSelectRowItem();
      MyColumn.ColumnAutoSize();
      MyColumn.UpdateList();
      // OK stays enabled only while rows remain; Remove goes off because the selection has just
      // been removed.
      MyButtonOK.Enabled = MyColumn.RowCount == 0 ? false : true;
      MyButtonRemove.Enabled = false;
      MyPanel.DrawControl();
    }//RemoveSelectRow()

    //===============================================================
    //void MakeMultiPathes()
    //---------------------------------------------------------------
    //機　能：マルチパス作成
    //引　数：なし
    //戻り値：なし
    //---------------------------------------------------------------
    private void MakeMultiPathes()
    {
      //行0の場合
      if (MyColumn.RowCount == 0)
      {
        // An empty list yields null and leaves the window open.
        Pathes = null;
        return; 
      }//if
      //パス作成
      String[] MyPathes = new String[MyColumn.RowCount];
      // The array is sized for every row, and Count tracks how many paths pass the existence
      // check.
      Int32 Count = 0;
      foreach (TDRowItem Item in MyColumn)
      {
        var Path = (String)Item.Tag;
        //ファイル・フォルダ判定
        IOSystemType SystemType = IODirectory.GetSystemType(Path);
        // A row is kept if it is an existing file or is classified as a directory or root. A path
        // that is not found brings up a message: OK skips that row and goes on, Cancel stops
        // checking, which leaves all later rows out too.
        if (IOFile.Exists(Path) || SystemType == IOSystemType.Directory || SystemType == IOSystemType.Root)
        {
          MyPathes[Count++] = Path;
        }
        else
        //見つからない場合
        {
          //見つからなかったパス一覧と、Paths の行を削除する か 中止 の確認
          if (TDMessageLineWindow.ShowMessage(TDMessageLineStyleColor.Yellow,
              MyLanguage[TDFileThumbnailLanguage.ThumbnailWindowErrorPathNoExist],
              Path.TrimEnd('\\'), TDMessageButtons.OKCancel, TDMessageIcon.Nothing) == DialogResult.Cancel)
          {
            break;
          }//if
        }//if
      }//foreach
      //決定
      if (Count > 0)
      {
        //余ると Server で Null が紛れ込む可能性がある
        if (MyPathes.Length != Count) //存在しないファイルがあったら
        {
          // Trims to the rows kept: with three rows where the second is not found and OK is
          // chosen, Count ends at 2 and the array shrinks from 3 to 2, so no null slot remains.
          // When no path is kept, Pathes is not assigned here.
          Array.Resize<String>(ref MyPathes, Count);
        }//if
        Pathes = MyPathes;
      }//if
      //リセット
      MyItemDictionary.Clear();
      // The list and dictionary are cleared before closing so the cached window opens empty next
      // time.
      MyColumn.ClearRowList();
      MyColumn.ColumnAutoSize();
      MyColumn.UpdateList();
      //完了
      if (MyPanel.Device.WindowModal)
      {
        // A modal window ends with DialogResult.OK, otherwise it is just closed; this happens even
        // when a message was answered with Cancel.
        MyPanel.Device.SetDialogResult(DialogResult.OK);
      }
      else
      {
        MyPanel.Device.CloseWindow();
      }//if
    }//MakeMultiPathes()

    //===============================================================
    //void MakeSinglePath()
    //---------------------------------------------------------------
    //機　能：シングルパス作成
    //引　数：なし
    //戻り値：なし
    //---------------------------------------------------------------
    private void MakeSinglePath()
    {
      //テキストコンボ
      if ((String)MyValueChoose.Value == String.Empty)
      {
        // An empty box yields null and leaves the window open.
        Pathes = null;
        return;
      }//if
      // The box text becomes a one-element result, and the box is cleared for the next use of the
      // cached window.
      Pathes = new String[1] { MyValueChoose.Value.ToString() };
      MyValueChoose.Value = String.Empty;
      if (MyPanel.Device.WindowModal)
      {
        MyPanel.Device.SetDialogResult(DialogResult.OK);
      }
      else
      {
        MyPanel.Device.CloseWindow();
      }//if
    }//MakeSinglePath()

    //===============================================================
    //void ReleaseMultiPanel()
    //---------------------------------------------------------------
    //機　能：マルチパネル開放
    //引　数：なし
    //戻り値：なし
    //---------------------------------------------------------------
    private void ReleaseMultiPanel()
    {
      // Empties the multi list and disables Insert, Remove and OK; the dictionary is left as it
      // is.
      MyColumn.ClearRowList();
      MyColumn.ColumnAutoSize();
      MyColumn.UpdateList();
      MyButtonInsert.Enabled = false;
      MyButtonRemove.Enabled = false;
      MyButtonOK.Enabled = false;
    }//ReleaseMultiPanel()
    //---
    private void ReleaseSinglePanel()
    {

    }//ReleaseSinglePanel()
       
    //===============================================================
    //void InstallPanel()
    //---------------------------------------------------------------
    //機　能：パネルのインストール
    //引　数：Args = 引数
    //戻り値：なし
    //---------------------------------------------------------------
    private void InstallPanel(TDFileThumbnailArgs Args)
    {
      // Standard has no panel; the choose cases refresh caption, box, buttons and image strip from
      // Args each time a possibly reused window is installed.
      switch (Args.Type)
      {
      case TDFileThumbnailType.Standard:
        break;
      case TDFileThumbnailType.ChooseSingle:
        //---パネル---
        MyLabel.Text = Args.Info;
        if (Args.PathEnter)
        {
          if ((Args.Path != null) && (Args.Path != String.Empty))
          {
            String Text = Args.Path.ToLower();
            if (Text.StartsWith("http://") || Text.StartsWith("https://") || Text.StartsWith("ftp://"))
            {
              MyValueChoose.SetValue(true, false, false, TypeCode.String, Args.Path, null, 16000, null, null);
            }
            else
            {
              MyValueChoose.SetValue(true, false, false, TypeCode.String, "", null, 16000, null, null);
            }//if
          }
          else
          {
            MyValueChoose.SetValue(true, false, false, TypeCode.String, "", null, 16000, null, null);
          }//if
        }
        else
        {
          MyValueChoose.SetValue(true, true, false, TypeCode.String, "", null, 247, null, null);
        }//if
        // OK starts disabled until a selection or a new typed value turns it on. Its panel item is
        // resized after its text changes, and Cancel is moved to start at OK's new width.
        MyValueChoose.UsePressEnter = false;
        MyButtonOK.Enabled = false;
        MyButtonOK.Text = Args.ButtonText;
        MyItemButtonOK.Size = MyButtonOK.Size;
        MyItemButtonCancel.Left = MyButtonOK.Width;
        //画像ストリップ
        switch (Action)
        {
        case TDFileThumbnailAction.CreateFile:
          MyImageStip.ImageStripIndex = SymbolImageStripFile;
          break;
        case TDFileThumbnailAction.CreateFolder:
          MyImageStip.ImageStripIndex = SymbolImageStripFolder;
          break;
        default:
          MyImageStip.ImageStripIndex = SymbolImageStripInfo;
          break;
        }//switch
        //更新
        MyPanel.UpdatePanel();
        MyPanel.DrawControl();
        break;
      case TDFileThumbnailType.ChooseMulti:
        //---パネル---
        MyLabel.Text = Args.Info;
        // The multi case handles caption and OK the same way, and also disables Insert and Remove
        // until a selection exists.
        MyButtonOK.Enabled = false;
        MyButtonOK.Text = Args.ButtonText;
        MyButtonRemove.Enabled = false;
        MyButtonInsert.Enabled = false;
        MyItemButtonOK.Size = MyButtonOK.Size;
        MyItemButtonCancel.Left = MyButtonOK.Width;
        //画像ストリップ
        switch (Action)
        {
        case TDFileThumbnailAction.CreateFile:
          MyImageStip.ImageStripIndex = SymbolImageStripFile;
          break;
        case TDFileThumbnailAction.CreateFolder:
          MyImageStip.ImageStripIndex = SymbolImageStripFolder;
          break;
        default:
          MyImageStip.ImageStripIndex = SymbolImageStripInfo;
          break;
        }//switch
        //更新
        MyPanel.UpdatePanel();
        MyPanel.DrawControl();
        break;
      }//switch
    }//InstallPanel()

    //===============================================================
    //void MainControl_OpenEvent()
    //---------------------------------------------------------------
    //機　能：ウィンドウ初期表示
    //引　数：なし
    //戻り値：なし
    //---------------------------------------------------------------
    void MainControl_OpenEvent()
    {
      // Shows the info dialog when the stand-alone window opens; if TDGlobalSetting.UseRestart is
      // set afterwards, the window is closed at once.
      TDMainInfoWindow.ShowDialog(MyMainControl.InfoArgs);
      if (TDGlobalSetting.UseRestart)
      {
        MyWindow.Device.CloseWindow();
      }//if
    }//MainControl_OpenEvent()

    //===============================================================
    //void MainControl_CloseEvent()
    //---------------------------------------------------------------
    //機　能：クローズでのセーブデータのオブジェクトを記録
    //引　数：なし
    //戻り値：なし
    //---------------------------------------------------------------
    private void MainControl_CloseEvent()
    {
      //---スレッド中止---
      MyFolder.CloseThreads();
      // Background threads of both controls are closed before any setting is written.
      MyFileThumbnail.CloseThreads();
      //---スプリット---
      if (Type == TDFileThumbnailType.ChooseMulti)
      {
        // MySplitMulti exists only in ChooseMulti, so its factors are saved only then; MySplit
        // exists in every type.
        MySetting.SetDouble("SplitHFactor", MySplitMulti.SpliterFactor);
        MySetting.SetDouble("SplitHFactorLast", MySplitMulti.SpliterFactorLast);
      }//if
      MySetting.SetDouble("SplitFactor", MySplit.SpliterFactor);
      MySetting.SetDouble("SplitFactorLast", MySplit.SpliterFactorLast);
      //---ウィンドウサイズ---
      if (MyWindow.Device.WindowState == FormWindowState.Normal)
      {
        // Size is stored only in the Normal state, so a maximized or minimized window does not
        // overwrite the remembered size.
        MySetting.SetInt32("WindowWidth", MyWindow.Width);
        MySetting.SetInt32("WindowHeight", MyWindow.Height);
      }//if
      //---設定モジュールセーブ---
      MyFolder.SaveSetting();
      MyFileThumbnail.SaveSetting();
      //---デストラクタ---
      GC.Collect();
    }//MainControl_CloseEvent()

    //===============================================================
    //void MainControl_ClickEvent()
    //---------------------------------------------------------------
    //機　能：クリック
    //引　数：Down      = ダウン
    //　　　　FieldType = フィールドタイプ
    //戻り値：なし
    //---------------------------------------------------------------
    private void MainControl_ClickEvent(Boolean Down, TDWindowFieldType FieldType)
    {
      // Caption buttons act on release; the press is ignored.
      if (Down) return;
      switch (FieldType)
      {
      // Closing by the caption button discards a pending choice: the box in ChooseSingle, the list
      // and dictionary in ChooseMulti. The null checks cover types in which those controls were
      // never built.
      case TDWindowFieldType.ButtonClose:
        switch (Type)
        {
        case TDFileThumbnailType.ChooseSingle:
          if (MyValueChoose != null)
          {
            MyValueChoose.Value = String.Empty;
          }//if
          break;
        case TDFileThumbnailType.ChooseMulti:
          if (MyColumn != null)
          {
            if (MyColumn.RowCount > 0)
            {
              MyItemDictionary.Clear();
              MyColumn.ClearRowList();
              MyColumn.ColumnAutoSize();
              MyColumn.UpdateList(); //Column_SelectEvent() が呼ばれる
            }//if
          }//if
          break;
        }//switch
        break;
      case TDWindowFieldType.ButtonHelp:
        // Help opens the general help file for Action Nothing, and otherwise a section of the
        // dialog help file named after the action.
        switch (Action)
        {
        case TDFileThumbnailAction.Nothing:
          TDHelpReaderWindow.ShowDialog(MyLanguage[TDFileThumbnailLanguage.ThumbnailWindowTitelStandard], "FileThumbnail.tdhr", null);
          break;
        case TDFileThumbnailAction.OpenSingleFile:
          TDHelpReaderWindow.ShowDialog(MyLanguage[TDFileThumbnailLanguage.ThumbnailWindowTitelStandard], "ControlDialog.tdhr", "SingleFile");
          break;
        case TDFileThumbnailAction.OpenSingleUrl: 
          TDHelpReaderWindow.ShowDialog(MyLanguage[TDFileThumbnailLanguage.ThumbnailWindowTitelStandard], "ControlDialog.tdhr", "SingleUrl");
          break;
        case TDFileThumbnailAction.CreateFile:
          TDHelpReaderWindow.ShowDialog(MyLanguage[TDFileThumbnailLanguage.ThumbnailWindowTitelStandard], "ControlDialog.tdhr", "CreateFile");
          break;
        case TDFileThumbnailAction.OpenMultiFile:
          TDHelpReaderWindow.ShowDialog(MyLanguage[TDFileThumbnailLanguage.ThumbnailWindowTitelStandard], "ControlDialog.tdhr", "MultiFile");
          break;
        case TDFileThumbnailAction.OpenMultiBoth:
          TDHelpReaderWindow.ShowDialog(MyLanguage[TDFileThumbnailLanguage.ThumbnailWindowTitelStandard], "ControlDialog.tdhr", "MultiBoth");
          break;
        case TDFileThumbnailAction.OpenSingleFolder:
          TDHelpReaderWindow.ShowDialog(MyLanguage[TDFileThumbnailLanguage.ThumbnailWindowTitelStandard], "ControlDialog.tdhr", "SingleFolder");
          break;
        case TDFileThumbnailAction.CreateFolder:
          TDHelpReaderWindow.ShowDialog(MyLanguage[TDFileThumbnailLanguage.ThumbnailWindowTitelStandard], "ControlDialog.tdhr", "CreateFolder");
          break;
        case TDFileThumbnailAction.OpenMultiFolder:
          TDHelpReaderWindow.ShowDialog(MyLanguage[TDFileThumbnailLanguage.ThumbnailWindowTitelStandard], "ControlDialog.tdhr", "MultiFolder");
          break;
        }//switch
        break;
      }//switch
    }//MainControl_ClickEvent()

    //===============================================================
    //void MainControl_ToolClickEvent()
    //---------------------------------------------------------------
    //機　能：ツールクリック
    //引　数：Down = ダウン
    //　　　　Item = ツールアイテム
    //　　　　ID   = コンテンツID = ツールインデックス
    //戻り値：なし
    //---------------------------------------------------------------
    private void MainControl_ToolClickEvent(Boolean Down, TDMainToolItem Item, Int32 ID)
    {
      // The ID is the ToolIndex given when the tool was added. Toggle tools pass their new Select
      // state on; the title IDs 0 and 7 have no case and do nothing.
      if (Down) return;
      switch (ID)
      {
      case ToolIndex_FolderCopy:
        MyFolder.FolderCopy();
        break;
      case ToolIndex_FolderInsert:
        MyFolder.FolderInsert();
        break;
      case ToolIndex_FolderPanel:
        MyFolder.FolderPanel(Item.Select);
        break;
      case ToolIndex_FolderNew:
        MyFolder.FolderNew();
        break;
      case ToolIndex_FolderDestroy:
        MyFolder.FolderDestroy();
        break;
      case ToolIndex_FolderDelete:
        MyFolder.FolderDelete();
        break;
      case ToolIndex_FileCopy:
        MyFileThumbnail.FileCopy();
        break;
      case ToolIndex_FileInsert:
        MyFileThumbnail.FileInsert();
        break;
      case ToolIndex_FilePanel:
        MyFileThumbnail.FilePanel(Item.Select);
        break;
      case ToolIndex_FileNew:
        MyFileThumbnail.FileNew();
        break;
      case ToolIndex_FileDestroy:
        MyFileThumbnail.FileDestroy();
        break;
      case ToolIndex_FileDelete:
        MyFileThumbnail.FileDelete();
        break;
      case ToolIndex_FileOpen:
        MyFileThumbnail.FileOpen();
        break;
      case ToolIndex_FilePlayer:
        MyFileThumbnail.PlayerToolVisible(Item.Select);
        break;
      case ToolIndex_FileSelect:
        // After the selection mode is toggled, Insert is recomputed for the multi actions. Because
        // && binds tighter than ?:, OpenMultiBoth enables Insert when either control has a
        // selection: 0 files and 2 folders give true, 0 and 0 give false.
        MyFileThumbnail.ChangedSelect();
        switch (Action)
        {
        case TDFileThumbnailAction.OpenMultiBoth:
          MyButtonInsert.Enabled = MyFileThumbnail.SelectCount == 0 && 
                                   MyFolder.SelectCount == 0 ? false : true;
          MyButtonInsert.DrawControl();
          break;
        case TDFileThumbnailAction.OpenMultiFile:
          MyButtonInsert.Enabled = MyFileThumbnail.SelectCount == 0 ? false : true;
          MyButtonInsert.DrawControl();
          break;
        }//switch
        break;
      }//switch
      //マルチリセット
      if (MyWindow.Device.UseModal)
      {
        // In a modal window the toolbar's hover state is reset after each tool click.
        MyMainControl.ResetToolHover();
      }//if
    }//MainControl_ToolClickEvent()

    //===============================================================
    //ValueChoose_ChangedEvent()
    //---------------------------------------------------------------
    //機　能：値の変更時発生イベント
    //引　数：Value = 値
    //　　　　Error = エラー
    //戻り値：なし
    //---------------------------------------------------------------
    private void ValueChoose_ChangedEvent(Object Value, ref Boolean Error)
    {
      // Setting Error to true rejects the text; nothing here sets it back to false. Empty text is
      // rejected.
      String Text = (String)Value;
      if (Text == String.Empty)
      {
        Error = true;
        return;
      }//if
      if (Text.ToLower().StartsWith("http://"))
      {
        if ((Text.Length < 10) || (!Text.Contains(".")))
        {
          Error = true;
        }//if
        return;
      }//if
      if (Text.ToLower().StartsWith("https://"))
      {
        if ((Text.Length < 11) || !Text.Contains("."))
        {
          Error = true;
        }//if
        return;
      }//if
      if (Text.ToLower().StartsWith("ftp://"))
      {
        if ((Text.Length < 9) || (!Text.Contains(".")))
        {
          Error = true;
        }//if
        return;
      }//if
      // Any other text must be classified as File by GetSystemType; a folder or a path that is not
      // found is rejected.
      if (IODirectory.GetSystemType(Text) != IOSystemType.File)
      {
        Error = true;
      }//if
    }//ValueChoose_ChangedEvent()

    //===============================================================
    //void ValueChoose_LostFocusEvent()
    //---------------------------------------------------------------
    //機　能：コンボフォーカス外れイベント
    //引　数：NewValue = 新しい値かどうか
    //　　　　Value    = 値
    //戻り値：なし
    //---------------------------------------------------------------
    private void ValueChoose_LostFocusEvent(Boolean NewValue, Object Value)
    {
      // OK turns on only when the box reports a new value; leaving it unchanged does nothing.
      if (!NewValue) return;
      MyButtonOK.Enabled = true;
      MyButtonOK.DrawControl();
    }//ValueChoose_LostFocusEvent()

    //===============================================================
    //void Folder_OpenEvent()
    //---------------------------------------------------------------
    //機　能：絞り込みオープン
    //引　数：FolderPath = フォルダパス
    //戻り値：なし
    //---------------------------------------------------------------
    private void Folder_OpenEvent(String FolderPath)
    {
      // Passes a folder opened in the folder control on to the file control.
      MyFileThumbnail.Open(FolderPath);
    }//Folder_OpenEvent()

    //===============================================================
    //void Folder_SelectEvent()
    //---------------------------------------------------------------
    //機　能：フォルダ選択またはキー操作による選択
    //引　数：Count = 選択項目数
    //戻り値：なし
    //---------------------------------------------------------------
    void Folder_SelectEvent(Int32 Count)
    {
      // For the single-folder and create-folder actions the first selected folder's path, without
      // trailing separators, goes into the box and turns OK on; an empty selection clears the box
      // and turns OK off.
      switch (Action)
      {
      case TDFileThumbnailAction.OpenSingleFolder: 
        //文字
        if (Count == 0)
        {
          MyValueChoose.Value = String.Empty;
          MyButtonOK.Enabled = false;
        }
        else
        {
          MyValueChoose.Value = ((TDFolderRow)MyFolder.SelectList[0]).Path.TrimEnd(IODirectory.DirectorySeparatorChar);
          MyButtonOK.Enabled = true;
        }//if
        MyPanel.DrawControl();
        break;
      case TDFileThumbnailAction.CreateFolder:
        //文字
        if (Count == 0)
        {
          MyValueChoose.Value = String.Empty;
          MyButtonOK.Enabled = false;
        }
        else
        {
          MyValueChoose.Value = ((TDFolderRow)MyFolder.SelectList[0]).Path.TrimEnd(IODirectory.DirectorySeparatorChar);
          MyButtonOK.Enabled = true;
        }//if
        MyPanel.DrawControl();
        break;
      case TDFileThumbnailAction.OpenMultiFolder:
      case TDFileThumbnailAction.OpenMultiBoth:
        // Insert is on whenever a folder is selected; with none it stays off for OpenMultiFolder
        // and follows the file selection count for OpenMultiBoth.
        MyButtonInsert.Enabled = Count == 0 ? (Action == TDFileThumbnailAction.OpenMultiFolder ? false : MyFileThumbnail.SelectCount == 0 ? false : true)
                                            : true;
        MyButtonInsert.DrawControl();
        break;
      }//switch
    }//Folder_SelectEvent()

    //===============================================================
    //Folder_ExchangedEvent()
    //---------------------------------------------------------------
    //機　能：切替操作
    //引　数：Begin = true  = 切替開始
    //　　　　        false = 切替完了
    //戻り値：なし
    //---------------------------------------------------------------
    private void Folder_ExchangedEvent(Boolean Begin)
    {
      // While the folder control switches content, the file control's threads are stopped and
      // waited for; when the switch ends they run again, the mouse hover state is refreshed and
      // the frame is redrawn.
      if (Begin)
      {
        MyFileThumbnail.StopWaitThreads();
      }//if
      else
      {
        MyFileThumbnail.RunThreads();
        MyWindow.Device.UpdateMouseMove();
        MyMainControl.DrawControl();
      }//if
    }//Folder_ExchangedEvent()

    //===============================================================
    //void Folder_ToolEvent()
    //---------------------------------------------------------------
    //機　能：ツール更新
    //引　数：Paint   = true = 描画
    //　　　　Enabled = ツールの有効かどうか
    //　　　　Index   = ツールインデックス
    //戻り値：なし
    //---------------------------------------------------------------
    private void Folder_ToolEvent(Boolean Paint, Boolean Enabled, Int32 Index)
    {
      // Index is the folder control's own numbering, not the ToolIndex constants: 1 to 4 drive
      // Copy, Insert, Panel and New, 5 drives Destroy and 6 Delete. Other values change nothing.
      switch (Index)
      {
      case 1:
        MyToolFolderCopy.Enabled = Enabled;
        break;
      case 2:
        MyToolFolderInsert.Enabled = Enabled;
        break;
      case 3:
        MyToolFolderPanel.Enabled = Enabled;
        break;
      case 4:
        MyToolFolderNew.Enabled = Enabled;
        break;
      case 5:
        MyToolFolderDestroy.Enabled = Enabled;
        break;
      case 6:
        MyToolFolderDelete.Enabled = Enabled;
        break;
      }//switch
      // With Paint false only Enabled changes; the toolbar is repainted on a later call with Paint
      // true.
      if (!Paint) return;
      MyMainControl.UpdatePaint(false);
      MyMainControl.UpdateToolClip();
    }//Folder_ToolEvent()

    //===============================================================
    //FileThumbnail_ExchangedEvent()
    //---------------------------------------------------------------
    //機　能：切替操作
    //引　数：Begin = true  = 切替開始
    //　　　　        false = 切替完了
    //戻り値：なし
    //---------------------------------------------------------------
    private void FileThumbnail_ExchangedEvent(Boolean Begin)
    {
      // The same pattern in the other direction: the folder control's threads pause while the file
      // control switches.
      if (Begin)
      {
        MyFolder.StopWaitThreads();
      }//if
      else
      {
        MyFolder.RunThreads();
        MyWindow.Device.UpdateMouseMove();
        MyMainControl.DrawControl();
      }//if
    }//FileThumbnail_ExchangedEvent()

    //===============================================================
    //void FileThumbnail_SelectEvent()
    //---------------------------------------------------------------
    //機　能：ファイル選択またはキー操作による選択
    //引　数：Count = 選択項目数
    //戻り値：なし
    //---------------------------------------------------------------
    void FileThumbnail_SelectEvent(Int32 Count)
    {
      // OpenSingleFile and CreateFile copy the first selected file's path into the box and turn OK
      // on, or clear both when nothing is selected.
      switch (Action)
      {
      case TDFileThumbnailAction.OpenSingleFile: 
        //文字
        if (Count == 0)
        {
          MyValueChoose.Value = String.Empty;
          MyButtonOK.Enabled = false;
        }
        else
        {
          MyValueChoose.Value = ((TDFileGroupRow)MyFileThumbnail.SelectList[0]).Path;
          MyButtonOK.Enabled = true;
        }//if
        MyPanel.DrawControl();
        break;
      case TDFileThumbnailAction.OpenSingleUrl:
        if (Count == 0)
        {
          String Text = (String)MyValueChoose.Value;
          if (Text == String.Empty)
          {
            MyButtonOK.Enabled = false;
          }
          else
          {
            Text = Text.ToLower();
            if (Text.StartsWith("http://") || Text.StartsWith("https://") || Text.StartsWith("ftp://"))
            {
              MyButtonOK.Enabled = true;
            }
            else
            {
              MyValueChoose.Value = String.Empty;
              MyButtonOK.Enabled = false;
            }//if
          }//if
        }
        else
        {
          MyValueChoose.Value = ((TDFileGroupRow)MyFileThumbnail.SelectList[0]).Path;
          MyButtonOK.Enabled = true;
        }//if
        MyPanel.DrawControl();
        break;
      case TDFileThumbnailAction.CreateFile:
        //文字
        if (Count == 0)
        {
          MyValueChoose.Value = String.Empty;
          MyButtonOK.Enabled = false;
        }
        else
        {
          MyValueChoose.Value = ((TDFileGroupRow)MyFileThumbnail.SelectList[0]).Path;
          MyButtonOK.Enabled = true;
        }//if
        MyPanel.DrawControl();
        break;
      case TDFileThumbnailAction.OpenMultiFile:
        // Multi actions: Insert follows the file selection, and for OpenMultiBoth a folder
        // selection also keeps it on.
        MyButtonInsert.Enabled = Count == 0 ? false : true;
        MyButtonInsert.DrawControl();
        break;
      case TDFileThumbnailAction.OpenMultiBoth:
        MyButtonInsert.Enabled = Count == 0 ? (MyFolder.SelectCount == 0 ? false : true)
                                            : true;
        MyButtonInsert.DrawControl();
        break;
      }//switch
    }//FileThumbnail_SelectEvent()

    //===============================================================
    //void FileThumbnail_ToolEvent()
    //---------------------------------------------------------------
    //機　能：ツール更新
    //引　数：Paint   = true = 描画
    //　　　　Enabled = ツールの有効かどうか
    //　　　　Index   = ツールインデックス
    //戻り値：なし
    //---------------------------------------------------------------
    private void FileThumbnail_ToolEvent(Boolean Paint, Boolean Enabled, Int32 Index)
    {
      // The file control's numbering: 1 to 6 match the folder handler, with 5 Destroy and 6
      // Delete, then 8 Open, 9 Select and 10 Player.
      switch (Index)
      {
      case 1:
        MyToolFileCopy.Enabled = Enabled;
        break;
      case 2:
        MyToolFileInsert.Enabled = Enabled;
        break;
      case 3:
        MyToolFilePanel.Enabled = Enabled;
        break;
      case 4:
        MyToolFileNew.Enabled = Enabled;
        break;
      case 5:
        MyToolFileDestroy.Enabled = Enabled;
        break;
      case 6:
        MyToolFileDelete.Enabled = Enabled;
        break;
      case 7:
        // Index 7 ignores Enabled and rewrites the title with the current row count, so 12 rows
        // give "12" plus the space-led title text; the tool width is recomputed because the text
        // length changed.
        MyMainControl.UpdateToolText(MyToolFileTitle, MyFileThumbnail.RowCount + MyFileTitleText);
        MyMainControl.UpdateToolWidth();
        break;
      case 8:
        MyToolFileOpen.Enabled = Enabled;
        break;
      case 9:
        MyToolFileSelect.Enabled = Enabled;
        break;
      case 10:
        MyToolFilePlayer.Enabled = Enabled;
        break;
      }//switch
      if (!Paint) return;
      MyMainControl.UpdatePaint(false);
      MyMainControl.UpdateToolClip();
    }//FileThumbnail_ToolEvent()

    //===============================================================
    //void Column_SelectEvent()
    //---------------------------------------------------------------
    //機　能：列選択
    //引　数：Control        = コントロール
    //　　　　Down           = ダウン
    //　　　　Button         = クリックボタン
    //　　　　RowIndex       = ロー位置
    //　　　　RowItem        = ローアイテム
    //　　　　SubIndex       = サブ位置
    //　　　　SubItem        = サブアイテム
    //戻り値：なし
    //---------------------------------------------------------------
    private void Column_SelectEvent(TDColumnControl Control, Boolean Down, MouseButtons Button,
                                    Int32 RowIndex, TDRowItem RowItem, 
                                    Int32 SubIndex, TDRowSubItem SubItem)
    {
      // Any released click on a row turns Remove on.
      if (Down) return;
      MyButtonRemove.Enabled = true;
      MyButtonRemove.DrawControl();
    }//Column_SelectEvent

    //===============================================================
    //Column_MultiSelectEvent
    //---------------------------------------------------------------
    //機　能：列マルチ選択
    //引　数：Control = コントロール
    //　　　　Down    = ダウン
    //　　　　Button  = クリックボタン
    //　　　　Count   = 選択カウント
    //戻り値：なし
    //---------------------------------------------------------------
    private void Column_MultiSelectEvent(TDColumnControl Control, Boolean Down,
                                         MouseButtons Button,
                                         Int32 Count)
    {
      if (Down) return;
      // Remove follows the multi-selection count and is off at zero.
      MyButtonRemove.Enabled = Count == 0 ? false : true;
      MyButtonRemove.DrawControl();
    }//Column_MultiSelectEvent()

    //===============================================================
    //void ButtonInsert_Click()
    //---------------------------------------------------------------
    //機　能：挿入ボタンイベント
    //引　数：なし
    //戻り値：なし
    //---------------------------------------------------------------
    private void ButtonInsert_Click()
    {
      // Selected items not yet in the dictionary are appended as rows, so inserting the same path
      // twice adds it once. The list is resized and redrawn, OK follows the row count, Insert goes
      // off and the source selection is cleared, so a new selection is needed to turn Insert back
      // on.
      switch (Action)
      {
      case TDFileThumbnailAction.OpenMultiFile:
        foreach (TDFileGroupRow Item in MyFileThumbnail.SelectList)
        {
          if (!MyItemDictionary.ContainsKey(Item.Path))
          {
            MyColumn.AddRowItem(MakeFileRow(Item));
          }//if
        }//foreach
        MyColumn.ColumnAutoSize();
        MyColumn.UpdateList();
        MyColumn.DrawControl(); //テーブルで下が欠ける不具合解消
        MyButtonOK.Enabled = MyColumn.RowCount == 0 ? false : true;
        MyButtonInsert.Enabled = false;
        MyPanel.DrawControl();
        MyFileThumbnail.ClearSelected();
        break;
      case TDFileThumbnailAction.OpenMultiFolder:
        foreach (TDFolderRow Item in MyFolder.SelectList)
        {
          if (!MyItemDictionary.ContainsKey(Item.Path))
          {
            MyColumn.AddRowItem(MakeFolderRow(Item));
          }//if
        }//foreach
        MyColumn.ColumnAutoSize();
        MyColumn.UpdateList();
        MyColumn.DrawControl(); //テーブルで下が欠ける不具合解消
        MyButtonOK.Enabled = MyColumn.RowCount == 0 ? false : true;
        MyButtonInsert.Enabled = false;
        MyPanel.DrawControl();
        MyFolder.ClearSelected();
        break;
      case TDFileThumbnailAction.OpenMultiBoth:
        // Files are appended before folders, so within one click file rows come before folder
        // rows.
        foreach (TDFileGroupRow Item in MyFileThumbnail.SelectList)
        {
          if (!MyItemDictionary.ContainsKey(Item.Path))
          {
            MyColumn.AddRowItem(MakeFileRow(Item));
          }//if
        }//foreach
        foreach (TDFolderRow Item in MyFolder.SelectList)
        {
          if (!MyItemDictionary.ContainsKey(Item.Path))
          {
            MyColumn.AddRowItem(MakeFolderRow(Item));
          }//if
        }//foreach
        MyColumn.ColumnAutoSize();
        MyColumn.UpdateList();
        MyColumn.DrawControl(); //テーブルで下が欠ける不具合解消
        MyButtonOK.Enabled = MyColumn.RowCount == 0 ? false : true;
        MyButtonInsert.Enabled = false;
        MyPanel.DrawControl();
        MyFileThumbnail.ClearSelected();
        MyFolder.ClearSelected();
        break;
      }//switch
    }//ButtonInsert_Click()

    //===============================================================
    //void ButtonRemove_Click()
    //---------------------------------------------------------------
    //機　能：削除ボタンクリック
    //引　数：なし
    //戻り値：なし
    //---------------------------------------------------------------
    private void ButtonRemove_Click()
    {
      // Only the multi panel has a Remove button.
      switch (Type)
      {
      case TDFileThumbnailType.ChooseMulti:
        RemoveSelectRow();
        break;
      }//switch
    }//ButtonRemove_Click()

    //===============================================================
    //void ButtonOK_Click()
    //---------------------------------------------------------------
    //機　能：OKボタンクリック
    //引　数：なし
    //戻り値：なし
    //---------------------------------------------------------------
    private void ButtonOK_Click()
    {
      // OK dispatches by type; Standard has no OK button.
      switch (Type)
      {
      case TDFileThumbnailType.ChooseSingle:
        MakeSinglePath(); break;
      case TDFileThumbnailType.ChooseMulti:
        MakeMultiPathes(); break;
      }//switch
    }//ButtonOK_Click()

    //===============================================================
    //ButtonCancel_Click
    //---------------------------------------------------------------
    //機　能：キャンセルボタンクリック
    //引　数：なし
    //戻り値：なし
    //---------------------------------------------------------------
    private void ButtonCancel_Click()
    {
      // Pathes is cleared first so Cancel always yields null, then the pending choice is discarded
      // so the reused window reopens empty.
      Pathes = null;
      //クリア
      switch (Type)
      {
      case TDFileThumbnailType.ChooseSingle:
        MyValueChoose.Value = String.Empty;
        break;
      case TDFileThumbnailType.ChooseMulti:
        MyItemDictionary.Clear();
        MyColumn.ClearRowList();
        MyColumn.ColumnAutoSize();
        MyColumn.UpdateList();
        break;
      }//switch
      //クローズ
      if (MyPanel.Device.WindowModal)
      {
        // Modal windows end with DialogResult.Cancel, others are closed.
        MyPanel.Device.SetDialogResult(DialogResult.Cancel);
      }
      else
      {
        MyPanel.Device.CloseWindow();
      }//if
    }//ButtonCancel_Click()

    //===============================================================
    //TDFileThumbnailWindow CreateWindow()
    //---------------------------------------------------------------
    //機　能：ウィンドウ作成
    //引　数：Args = 引数
    //戻り値：ウィンドウ
    //---------------------------------------------------------------
    private static TDFileThumbnailWindow CreateWindow(TDFileThumbnailArgs Args)
    {
      // One instance per type is kept in a static field. An existing one is installed again with
      // the new Args; a new one is built in dialog form with KeepAlive set before its first
      // Install. Any other type returns null.
      switch (Args.Type)
      {
      case TDFileThumbnailType.Standard:
        if (MyExplorerWindow != null)
        {
          MyExplorerWindow.Install(Args);
          return MyExplorerWindow;
        }//if
        MyExplorerWindow = new TDFileThumbnailWindow(true, TDFileThumbnailType.Standard);
        MyExplorerWindow.MyWindow.KeepAlive = true;
        MyExplorerWindow.Install(Args);
        return MyExplorerWindow;
      case TDFileThumbnailType.ChooseSingle:
        if (MyChooseSingleWindow != null)
        {
          MyChooseSingleWindow.Install(Args);
          return MyChooseSingleWindow;
        }//if
        MyChooseSingleWindow = new TDFileThumbnailWindow(true, TDFileThumbnailType.ChooseSingle);
        MyChooseSingleWindow.MyWindow.KeepAlive = true;
        MyChooseSingleWindow.Install(Args);
        return MyChooseSingleWindow;
      case TDFileThumbnailType.ChooseMulti:
        if (MyChooseMultiWindow != null)
        {
          MyChooseMultiWindow.Install(Args);
          return MyChooseMultiWindow;
        }//if
        MyChooseMultiWindow = new TDFileThumbnailWindow(true, TDFileThumbnailType.ChooseMulti);
        MyChooseMultiWindow.MyWindow.KeepAlive = true;
        MyChooseMultiWindow.Install(Args);
        return MyChooseMultiWindow;
      default:
        return null;
      }//switch
    }//CreateWindow()

    //----------- Dialog static ---------------
    private static TDFileThumbnailWindow MyExplorerWindow;
    /// <summary>
    /// The three cached dialog windows, one per TDFileThumbnailType; only RemoveDialog sets them
    /// back to null.
    /// </summary>
    private static TDFileThumbnailWindow MyChooseSingleWindow;
    private static TDFileThumbnailWindow MyChooseMultiWindow;
    
    //===============================================================
    //String[] ShowDialog()
    //---------------------------------------------------------------
    //機　能：ダイアログ表示
    //引　数：Action = アクション
    //　　　　Path   = パス
    //戻り値：Pathes
    //---------------------------------------------------------------
    public static String[] ShowDialog(TDFileThumbnailAction Action, String Path)
    {
      // Builds the arguments from Action and Path, shows the cached window modally, and returns
      // what OK or Cancel left in Pathes: an array, or null after Cancel or an empty choice. The
      // window's own Pathes is cleared after it is read, so a later call cannot return this result
      // again.
      var Dialog = CreateWindow(new TDFileThumbnailArgs(Action, Path));
      Dialog.MyWindow.ShowDialog();
      String[] Pathes = Dialog.Pathes;
      Dialog.Pathes = null; //参照切る
      return Pathes;
    }//ShowDialog()

    //===============================================================
    //void RemoveDialog()
    //---------------------------------------------------------------
    //機　能：ダイアログ破棄
    //引数　：なし
    //戻り値：なし
    //---------------------------------------------------------------
    public static void RemoveDialog()
    {
      // Drops the cached windows so the next ShowDialog builds new ones, which read settings and
      // language afresh in the constructor.
      MyExplorerWindow = null;
      MyChooseSingleWindow = null;
      MyChooseMultiWindow = null;
    }//RemoveDialog()

    //===============================================================
    //void Run()
    //---------------------------------------------------------------
    //機　能：実行
    //引　数：なし
    //戻り値：なし
    //---------------------------------------------------------------
    public static void Run()
    {
      //---バージョン設定をセーブまたはロード時は使用可能に---
      TDGlobalSetting.LoadValues();
      //---コマンドライン配列---
      TDCommandLine Command = new TDCommandLine();
      //---言語ファイル作成---
      if (Command.GetValueString("MultiLanguage", null) == "Save")
      {
        //構造言語
        TDMultiLanguage.SaveBeginXml("de,en", "en");
        //モジュール言語
        TDMultiLanguage.SaveModule(typeof(TDDrawControlLanguage));
        // With MultiLanguage=Save, the language XML for both modules is written with "de,en" and
        // "en" given to SaveBeginXml, and Run returns without opening a window or saving global
        // values.
        TDMultiLanguage.SaveModule(typeof(TDFileThumbnailLanguage));
        //閉じる
        TDMultiLanguage.SaveEndXml();
        return;
      }//if
      
      //---言語ファイル読み込み---
      if (TDMultiLanguage.LoadBeginXml()) //構造言語読み込み
      {
        // If the structured language file loads, both modules read their texts in the language
        // named by MultiLanguage, or else the display language; otherwise that language code is
        // only assigned to both modules.
        String DefaultLanguage = Command.GetValueString("MultiLanguage", TDGlobalSetting.DisplayISOLanguage);
        //モジュール読み込み
        TDMultiLanguage.LoadModule(typeof(TDDrawControlLanguage), DefaultLanguage);
        TDMultiLanguage.LoadModule(typeof(TDFileThumbnailLanguage), DefaultLanguage);
        //閉じる
        TDMultiLanguage.LoadEndXml();
      }
      else
      {
        //設定
        String DefaultLanguage = Command.GetValueString("MultiLanguage", TDGlobalSetting.DisplayISOLanguage);
        TDDrawControlLanguage.TwoLetterISOLanguageName = DefaultLanguage;
        TDFileThumbnailLanguage.TwoLetterISOLanguageName = DefaultLanguage;
      }//if

      //---ヘルプ---
      if (Command.ContainsValue("Help"))
      {
        // A Help switch shows the help message window and returns before the main window is built.
        TDHelpMessageWindow Help = new TDHelpMessageWindow();
        Help.UseFolderPath = true;
        Help.Install();
        Help.Show();
        return;
      }//if

      //---作成---
      TDFileThumbnailWindow Window = new TDFileThumbnailWindow(false, TDFileThumbnailType.Standard);
      // The stand-alone window is built in non-dialog form and installed from the command line;
      // Application.Run blocks until it closes, and the global values are saved after that.
      Window.Install(Command);

      //---実行---
      Application.Run(Window.MyWindow);

      //---バージョン設定をセーブまたはロード時は使用可能に---
      TDGlobalSetting.SaveValues();
    }//Run()


  }//TDFileThumbnailWindow
}//TDDrawUser
