/*
 * Builds and drives a help reader window: a main frame with a toolbar, a directory list on the
 * splitter side and a page view in the main area. The constructor creates the controls and sizes
 * the window from saved settings, then one of the Install overloads loads a help file and can jump
 * to a field. Events from the directory, the page and the frame come back here to open pages,
 * follow field links (which arm a one-step jump back), confirm external links when the shield is
 * on and switch languages. Settings are written on close. The static ShowDialog keeps one reader
 * per name for in-app help, and Run is the stand-alone entry point.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using TDDraw;
using TDMedia;
using IOSystem;
using TDDrawUser.Properties;

namespace TDDrawUser
{
    public class TDHelpReaderWindow
    {
        /// <summary>
        /// These values serve as image indices in the tool strip and also as the IDs passed back in
        /// tool click events.
        /// </summary>
        private const int Symbol_Open = 0;
        private const int Symbol_Language = 1;
        private const int Symbol_Shield = 2;
        private const int Symbol_JumpBack = 3;

        private TDWindowUser MyWindow;
        private TDMainFrameControl MyMainControl;
        private TDMainToolItem MyToolOpen;
        private TDMainToolItem MyToolShield;
        private TDMainToolItem MyToolJumpBack;
        private TDMainToolItem MyToolLanugage;
        /// <summary>
        /// Per-module store for the load path, shield state, splitter factors and window size.
        /// </summary>
        private TDSetting MySetting;
        private TDHelpReaderDirectoryControl MyDirectory;
        private TDHelpReaderPageControl MyPage;
        /// <summary>
        /// Set only after a successful LoadFile; OpenFieldID and Page_ShowFieldEvent look fields up
        /// in it.
        /// </summary>
        private TDHelpMain MyMainItem;
        private String MyLoadPath;
        private String[] MyLanguage;
        private String MyLanguageNeutral;
        private TDDrawImage MyMainImage;
        /// <summary>
        /// Target of the jump-back tool: the directory item and main scroll position saved before a
        /// field link jumps; RemoveJumpBack clears the item.
        /// </summary>
        private TDHelpDirectoryItem MyJumpBackDirectoryItem;
        private Point MyJumpBackScrollPos;

        public TDWindowUser WindowUser
        {
            get
            {
                return MyWindow;
            }
        }

        /// <summary>
        /// Order matters: the main control must exist before the window takes it as its device main
        /// control, and InstallSize reads the control's minimum size and region after the window
        /// exists. UseDialog gives the compact in-app variant with no taskbar entry and no icon.
        /// </summary>
        public TDHelpReaderWindow(Boolean UseDialog)
        {
            MyLanguage = TDDrawControlLanguage.HelpReaderWindowText;
            MyLanguageNeutral = MyLanguage[TDDrawControlLanguage.HelpReaderWindowLanguageNeutral];

            MySetting = TDSetting.GetModuleAlways("TDHelpReaderWindow");
            // Last opened path; defaults to the user's documents folder.
            MyLoadPath = MySetting.GetString("LoadPath", Environment.GetFolderPath(Environment.SpecialFolder.Personal));
            MyMainImage = TDGlobalSetting.ZoomImage(Resources.ImageHelpReaderSoftwareSmall, Resources.ImageHelpReaderSoftwareMiddle, Resources.ImageHelpReaderSoftwareLarge, 120, 29);

            InstallMain(UseDialog);

            MyWindow = new TDWindowUser(MyLanguage[TDDrawControlLanguage.HelpReaderWindowTitle]);
            MyWindow.Icon = Resources.IconHelpReaderWindow;
            MyWindow.ShowIcon = !UseDialog;
            MyWindow.ShowInTaskbar = !UseDialog;
            MyWindow.Device.MainControl = MyMainControl;

            InstallSize();
        }

        private void InstallMain(Boolean UseDialog)
        {
            MyMainControl = new TDMainFrameControl(true, true, true, true, UseDialog ? 150 : 250);
            MyMainControl.CloseEvent += new TDMainFrameControl.CloseHandle(MainControl_CloseEvent);
            MyMainControl.ClickEvent += new TDMainFrameControl.ClickHandle(MainControl_ClickEvent);
            MyMainControl.ToolClickEvent += new TDMainFrameControl.ToolClickHandle(MainControl_ToolClickEvent);
            MyMainControl.UseButtonHelp = !UseDialog;
            MyMainControl.UseButtonMinimum = !UseDialog;
            MyMainControl.UseButtonMaximum = !UseDialog;
            MyMainControl.UseButtonApply = false;
            // The dialog hides the main image; the stand-alone window shows the program image and
            // registers program info and the .tdhr extension for the info dialog.
            if (UseDialog)
            {
                MyMainControl.UseMainImage = false;
            }
            else
            {
                MyMainControl.MainImage = MyMainImage;
                MyMainControl.MainImageMode = TDDrawMode.SmoothZoom;
                MyMainControl.InfoArgs.AddProgramInfo("TDHelpReader", "35e3d5bc-0ce5-4b85-a835-e2eb62967802");
                MyMainControl.InfoArgs.AddFileExtension("Two Dimensional Help Reader", ".tdhr", MyLanguage[TDDrawControlLanguage.HelpReaderWindowDescriptionFileExtension]);
            }
            MyMainControl.ToolImage = TDGlobalSetting.ZoomImage(Resources.ImageHelpReaderWindowSmall, Resources.ImageHelpReaderWindowMiddle, Resources.ImageHelpReaderWindowLarge, 20, 20);
            MyMainControl.ToolImageSize = TDGlobalSetting.ZoomSize(20, 20);

            // Both branches create the same buttons in a different order, except that the dialog
            // has no open button and leaves MyToolOpen null; so Symbol_Open clicks come only from
            // the stand-alone window.
            if (!UseDialog)
            {
                MyToolOpen = MyMainControl.AddToolImageButton(true, false, Symbol_Open, Symbol_Open, MyLanguage[TDDrawControlLanguage.HelpReaderWindowToolTipOpen]);
                MyToolShield = MyMainControl.AddToolImageButton(true, true, Symbol_Shield, Symbol_Shield, MyLanguage[TDDrawControlLanguage.HelpReaderWindowToolTipShield]);
                // The shield defaults to on, which means a question is asked before an external
                // link opens.
                MyToolShield.Select = MySetting.GetBoolean("LinkShield", true);
                MyMainControl.AddToolEmpty();
                MyToolJumpBack = MyMainControl.AddToolImageButton(true, false, Symbol_JumpBack, Symbol_JumpBack, MyLanguage[TDDrawControlLanguage.HelpReaderWindowToolTipJumpBack]);
                MyMainControl.AddToolEmpty();
                MyToolLanugage = MyMainControl.AddToolImageTextButton(true, true, Symbol_Language, Symbol_Language, MyLanguageNeutral, 0xFFD45714, MyLanguage[TDDrawControlLanguage.HelpReaderWindowToolTipLanguage]);
            }
            else
            {
                MyToolLanugage = MyMainControl.AddToolImageTextButton(true, true, Symbol_Language, Symbol_Language, MyLanguageNeutral, 0xFFD45714, MyLanguage[TDDrawControlLanguage.HelpReaderWindowToolTipLanguage]);
                MyMainControl.AddToolEmpty();
                MyToolShield = MyMainControl.AddToolImageButton(true, true, Symbol_Shield, Symbol_Shield, MyLanguage[TDDrawControlLanguage.HelpReaderWindowToolTipShield]);
                MyToolShield.Select = MySetting.GetBoolean("LinkShield", true);
                MyMainControl.AddToolEmpty();
                MyToolJumpBack = MyMainControl.AddToolImageButton(true, false, Symbol_JumpBack, Symbol_JumpBack, MyLanguage[TDDrawControlLanguage.HelpReaderWindowToolTipJumpBack]);
            }

            MyDirectory = new TDHelpReaderDirectoryControl(new TDSpliterScroll(MyMainControl));
            MyDirectory.OpenEvent += new TDHelpReaderDirectoryControl.OpenHandle(Directory_OpenEvent);

            MyPage = new TDHelpReaderPageControl(new TDMainScroll(MyMainControl));
            MyPage.ShowFieldEvent += new TDHelpReaderPageControl.ShowFieldHandle(Page_ShowFieldEvent);
            MyPage.LinkEvent += new TDHelpReaderPageControl.LinkHandle(Page_LinkEvent);
            MyPage.LanguageChooseEvent += new TDHelpReaderPageControl.LanguageHandle(Page_LanguageChooseEvent);
            MyPage.LanguageDisplayEvent += new TDHelpReaderPageControl.LanguageHandle(Page_LanguageDisplayEvent);

            // Splitter positions are read clamped to 0..1, with 0.3 as the fallback.
            MyMainControl.SpliterFactor = MySetting.GetDouble("SpliterFactor", 0.0, 1.0, 0.3);
            MyMainControl.SpliterFactorLast = MySetting.GetDouble("SpliterFactorLast", 0.0, 1.0, 0.3);
            MyMainControl.MainControl = MyPage;
            MyMainControl.SpliterControl = MyDirectory;
        }

        private void InstallSize()
        {
            Size MinimumSize = MyMainControl.MinimumSize;
            // The base size comes from a padding around a reference area and is at least the
            // control's minimum. A saved width and height replace it when they lie between the
            // minimum and 16000, and the result then passes once more through
            // GetReferenceWindowSize with the minimum and 20.
            Size RealSize = TDWindowUser.GetReferenceWindowSize(new Padding(150, 50, 150, 50), MinimumSize);

            RealSize.Width = MySetting.GetInt32("WindowWidth", MinimumSize.Width, 16000, RealSize.Width);
            RealSize.Height = MySetting.GetInt32("WindowHeight", MinimumSize.Height, 16000, RealSize.Height);
            RealSize = TDWindowUser.GetReferenceWindowSize(RealSize, MinimumSize, 20);

            MyWindow.Device.MinimumSize = MinimumSize;
            MyWindow.Device.Region = MyMainControl.Region;
            MyWindow.Device.ResizeWindow(0, 0, RealSize.Width, RealSize.Height);
        }

        /// <summary>
        /// Used when a cached dialog is shown again: the file is already loaded, so only
        /// InstallThreads runs on the page before the field opens. Returns true even when the field
        /// is not found.
        /// </summary>
        private Boolean Install(String FieldID)
        {
            MyPage.InstallThreads();
            OpenFieldID(false, FieldID);
            RemoveJumpBack();
            MyMainControl.DrawControl();
            return true;
        }

        /// <summary>
        /// First-time dialog load; returns false only when the file cannot be loaded. An empty or
        /// unknown FieldID leaves the default view.
        /// </summary>
        private Boolean Install(String FilePath, String FieldID)
        {
            if (!LoadFile(FilePath))
                return false;
            
            OpenFieldID(false, FieldID);
            RemoveJumpBack();
            MyMainControl.DrawControl();
            return true;
        }

        /// <summary>
        /// Command-line path: when the global ShowWindow setting is on, the window becomes modal
        /// and the frame's open event shows the info dialog. A Title value is appended to the
        /// window text, a file path is loaded, and a FieldID is opened only if given. Without a
        /// file path the window starts empty and still returns true.
        /// </summary>
        private Boolean Install(TDCommandLine Command)
        {
            if (TDGlobalSetting.ShowWindow)
            {
                MyMainControl.OpenEvent += new TDMainFrameControl.OpenHandle(MainControl_OpenEvent);
                MyWindow.Device.UseModal = true;
            }

            if (Command.ContainsValue("Title"))
                MyWindow.Text += Command.GetValueString("Title", String.Empty);
            
            if (Command.FilePath != null)
            {
                if (!LoadFile(Command.FilePath))
                    return false;
               
                if(Command.ContainsValue("FieldID"))
                    OpenFieldID(false, Command.GetValueString("FieldID", String.Empty));
            }

            RemoveJumpBack();
            MyMainControl.DrawControl();
            return true;
        }

        /// <summary>
        /// Loads a help file and, on success, applies its icon, info, colors and language to the
        /// controls. For any error code it shows a message with the code and path and returns
        /// false, leaving any previously loaded file in place.
        /// </summary>
        private Boolean LoadFile(String FilePath)
        {
            if (FilePath == null || FilePath == String.Empty)
                return false;

            MyWindow.Cursor = Cursors.WaitCursor;
            TDHelpMain Main = TDHelpMain.Load(true, false, FilePath);
            // The cursor is set to Hand afterwards, not restored to what it was before.
            MyWindow.Cursor = Cursors.Hand;

            int Code = Main.Error;
            // The error code is appended in parentheses; e.g. code 3 gives "   (3)".
            String Error = "   (" + Code + ")";
            switch (Code)
            {
                case TDHelpMain.Error_Nothing:
                    // UseButtonHelp is set only for the stand-alone window in InstallMain, so only
                    // that window takes the file's icon and info.
                    if (MyMainControl.UseButtonHelp)
                    {
                        if (Main.UseIcon)
                        {
                            // The file's icon is scaled by the zoom factor in each dimension.
                            MyMainControl.MainImage = TDHelpImage.MakeImage(Main.IconImage, TDGlobalSetting.ZoomInt32(Main.IconImage.Width), TDGlobalSetting.ZoomInt32(Main.IconImage.Height));
                            MyMainControl.MainImageMode = MyMainControl.MainImage.GetDrawMode();
                        }
                        else
                        {
                            MyMainControl.MainImage = MyMainImage;
                            MyMainControl.MainImageMode = MyMainImage.GetDrawMode();
                        }

                        if (Main.UseInfo)
                        {
                            MyMainControl.InfoArgs = new TDMainInfoArgs(false);
                            MyMainControl.InfoArgs.Manufacturer = Main.InfoProducer;
                            MyMainControl.InfoArgs.InternetAdress = Main.InfoInternet;
                            MyMainControl.InfoArgs.MailAddress = Main.InfoEMail;
                            MyMainControl.InfoArgs.AddProgramInfo("TDHelpReader", "35e3d5bc-0ce5-4b85-a835-e2eb62967802");
                            MyMainControl.InfoArgs.AddFileExtension("Two Dimensional Help Reader", ".tdhr", MyLanguage[TDDrawControlLanguage.HelpReaderWindowDescriptionFileExtension]);
                        }
                        else
                        {
                            MyMainControl.ResetMainInfo();
                            MyMainControl.InfoArgs.AddProgramInfo("TDHelpReader", "35e3d5bc-0ce5-4b85-a835-e2eb62967802");
                            MyMainControl.InfoArgs.AddFileExtension("Two Dimensional Help Reader", ".tdhr", MyLanguage[TDDrawControlLanguage.HelpReaderWindowDescriptionFileExtension]);
                        }
                    }

                    // A color of 0 in the file means unset, and the light gray 0xFFF8F8F8 is used
                    // instead.
                    if (Main.BackColor == 0)
                    {
                        // Hauptfläche
                        MyDirectory.BackColor = 0xFFF8F8F8;

                        // Seitenbereich
                        MyPage.BackColor = 0xFFF8F8F8;
                    }
                    else
                    {
                        // Hauptfläche
                        MyDirectory.BackColor = Main.BackColor;

                        // Seitenbereich
                        MyPage.BackColor = Main.BackColor;
                    }

                    // Hintergrund der Fenster
                    if (Main.WindowColor == 0)
                        MyMainControl.MainColor = 0xFFF8F8F8;
                    else
                        MyMainControl.MainColor = Main.WindowColor;

                    // Main cachen
                    MyMainItem = Main;
                    
                    // Sprache einstellen
                    if (MyMainItem.LanguageLetterList != null)
                    {
                        // Picks the system language if the file offers it, else the file's
                        // default; e.g. with a list of de and en and the system on fr, the default
                        // letter is kept.
                        String CurrentLetter = MyMainItem.LanguageDefaultLetter;
                        String SystemLetter = TDDrawControlLanguage.TwoLetterISOLanguageName;

                        foreach (String Letter in MyMainItem.LanguageLetterList)
                        {
                            if (SystemLetter == Letter)
                            {
                                CurrentLetter = Letter;
                                break;
                            }
                        }

                        Main.UpdateLanguage(CurrentLetter);
                    }

                    // Directory and page receive the file before the frame's border, slider and
                    // scroll are updated and redrawn; any jump-back from the old file is dropped.
                    MyDirectory.InstallMain(Main);
                    MyPage.InstallMain(Main, FilePath);
                    RemoveJumpBack();
                    MyMainControl.UpdateBorder();
                    MyMainControl.UpdateSlider();
                    MyMainControl.UpdateScroll();
                    MyMainControl.DrawControl();
                    return true;
                case TDHelpMain.Error_MainOpen:
                    // Error_MainOpen to Error_MainVersion and Error_ReadOnly each have their own
                    // message; every other nonzero code falls back to the default load message.
                    TDMessageLineWindow.ShowError(MyLanguage[TDDrawControlLanguage.HelpReaderWindowMessageErrorLoadOpen] + Error, FilePath);
                    break;
                case TDHelpMain.Error_MainKey:
                    TDMessageLineWindow.ShowError(MyLanguage[TDDrawControlLanguage.HelpReaderWindowMessageErrorLoadKey] + Error, FilePath);
                    break;
                case TDHelpMain.Error_MainSize:
                    TDMessageLineWindow.ShowError(MyLanguage[TDDrawControlLanguage.HelpReaderWindowMessageErrorLoadSize] + Error, FilePath);
                    break;
                case TDHelpMain.Error_MainMemory:
                    TDMessageLineWindow.ShowError(MyLanguage[TDDrawControlLanguage.HelpReaderWindowMessageErrorLoadMemory] + Error, FilePath);
                    break;
                case TDHelpMain.Error_MainVersion:
                    TDMessageLineWindow.ShowError(MyLanguage[TDDrawControlLanguage.HelpReaderWindowMessageErrorLoadVersion] + Error, FilePath);
                    break;
                case TDHelpMain.Error_ReadOnly:
                    TDMessageLineWindow.ShowError(MyLanguage[TDDrawControlLanguage.HelpReaderWindowMessageErrorLoadReadOnly] + Error, FilePath);
                    break;
                default:
                    TDMessageLineWindow.ShowError(MyLanguage[TDDrawControlLanguage.HelpReaderWindowMessageErrorLoadDefault] + Error, FilePath);
                    break;
            }

            return false;
        }

        /// <summary>
        /// Looks up the directory item that owns the ID, then the page item within its page.
        /// Returns false when the ID is empty or either lookup fails, leaving the view unchanged;
        /// with UsePaint false the caller must draw.
        /// </summary>
        private Boolean OpenFieldID(Boolean UsePaint, String ID)
        {
            if (ID == null || ID == String.Empty)
                return false;

            TDHelpDirectoryItem DirectoryItem = MyMainItem.GetDirectory(ID);
            if (DirectoryItem == null)
                return false;

            TDHelpPageItem PageItem = DirectoryItem.Page.GetPageItem(ID);
            if (PageItem == null)
                return false;

            MyDirectory.ShowDirectory(DirectoryItem);
            MyPage.OpenPage(DirectoryItem.Page);
            MyPage.ShowItem(true, true, PageItem);

            if (!UsePaint)
                return true;

            MyDirectory.DrawControl();
            MyPage.DrawControl();
            return true;
        }

        /// <summary>
        /// Jump-back holds only one step, and every load, directory page open or Install clears it.
        /// </summary>
        private void RemoveJumpBack()
        {
            MyToolJumpBack.Enabled = false;
            MyJumpBackDirectoryItem = null;
        }

        /// <summary>
        /// The language toggle's selected state decides whether the page uses the language chooser.
        /// </summary>
        private void ToolLanguage(Boolean Selected)
        {
            MyPage.UseLanguage = Selected;
            MyPage.DrawControl();
        }

        /// <summary>
        /// A canceled dialog changes nothing; otherwise the chosen path is saved as LoadPath even
        /// when loading then fails.
        /// </summary>
        private void ToolOpen()
        {
            String[] FileArray = TDFileThumbnailWindow.ShowDialog(TDFileThumbnailAction.OpenSingleFile, MyLoadPath);
            if (FileArray == null || FileArray.Length == 0)
                return;

            MyLoadPath = FileArray[0];
            MySetting.SetString("LoadPath", MyLoadPath);

            if (LoadFile(MyLoadPath))
            {
                // Steuerung neu zeichnen
                MyMainControl.DrawControl();
            }
        }

        /// <summary>
        /// Relies on the jump-back button being enabled, which only Page_ShowFieldEvent does after
        /// storing a directory item. Restores directory, page and scroll position, then disables
        /// the button.
        /// </summary>
        private void ToolJumpBack()
        {
            MyDirectory.ShowDirectory(MyJumpBackDirectoryItem);
            MyPage.OpenPage(MyJumpBackDirectoryItem.Page);
            MyMainControl.ScrollMainPosX = MyJumpBackScrollPos.X;
            MyMainControl.ScrollMainPosY = MyJumpBackScrollPos.Y;
            RemoveJumpBack();
            MyMainControl.DrawControl();
        }

        /// <summary>
        /// New text changes the button's width, so widths, painting and clipping are recomputed in
        /// this order.
        /// </summary>
        private void ToolUpdateLanguage(String Text)
        {
            MyMainControl.UpdateToolImageText(MyToolLanugage, Text);
            MyMainControl.UpdateToolWidth();
            MyMainControl.UpdatePaint(false);
            MyMainControl.UpdateToolClip();
        }

        /// <summary>
        /// Saves shield, splitter and size settings; the size is saved only in the normal window
        /// state, so maximized or minimized sizes are not stored.
        /// </summary>
        private void MainControl_CloseEvent()
        {
            MySetting.SetBoolean("LinkShield", MyToolShield.Select);
            MySetting.SetDouble("SpliterFactor", MyMainControl.SpliterFactor);
            MySetting.SetDouble("SpliterFactorLast", MyMainControl.SpliterFactorLast);

            if (MyWindow.Device.WindowState == FormWindowState.Normal)
            {
                MySetting.SetInt32("WindowWidth", MyWindow.Width);
                MySetting.SetInt32("WindowHeight", MyWindow.Height);
            }

            // Verzeichnisliste schließen
            MyDirectory.Close();

            // Seite schließen
            MyPage.Close();
        }

        /// <summary>
        /// Shows the info dialog, then closes the window if the global restart flag is set.
        /// </summary>
        private void MainControl_OpenEvent()
        {
            TDMainInfoWindow.ShowDialog(MyMainControl.InfoArgs);
            if (TDGlobalSetting.UseRestart)
                MyWindow.Device.CloseWindow();
        }

        /// <summary>
        /// Acts on release only; the help button opens this reader's own help file in a dialog
        /// named HelpReader.
        /// </summary>
        private void MainControl_ClickEvent(Boolean Down, TDWindowFieldType FieldType)
        {
            // Knöpfchendrücken?
            if (Down)
                return;

            if (FieldType == TDWindowFieldType.ButtonHelp)
            {
                ShowDialog("HelpReader", "HelpReader.tdhr", null);
                return;
            }
        }

        /// <summary>
        /// Release only. The shield's state is read when a link fires, so its click needs no action
        /// here.
        /// </summary>
        private void MainControl_ToolClickEvent(Boolean Down, TDMainToolItem Item, int ID)
        {
            // Knöpfchendrücken?
            if (Down)
                return;

            switch (ID)
            {
                case Symbol_Open:
                    ToolOpen();
                    break;
                case Symbol_Language:
                    ToolLanguage(Item.Select);
                    break;
                case Symbol_JumpBack:
                    ToolJumpBack();
                    break;
                case Symbol_Shield:
                    break;
            }
        }

        /// <summary>
        /// A full frame redraw is needed when the jump-back button changes state; otherwise only
        /// the page is redrawn.
        /// </summary>
        private void Directory_OpenEvent(TDHelpPage PageItem)
        {
            MyPage.OpenPage(PageItem);

            // Wird JumpBack noch angezeigt?
            if (MyToolJumpBack.Enabled)
            {
                RemoveJumpBack();
                MyMainControl.DrawControl();
            }
            else
            {
                MyPage.DrawControl();
            }
        }

        /// <summary>
        /// Saves the current directory item and scroll position before jumping, so ToolJumpBack can
        /// return; nothing changes when the ID does not resolve.
        /// </summary>
        private void Page_ShowFieldEvent(Boolean UseHorizontal, Boolean UseVertical, String ID)
        {
            TDHelpDirectoryItem DirectoryItem = MyMainItem.GetDirectory(ID);
            if (DirectoryItem == null)
                return;

            TDHelpPageItem PageItem = DirectoryItem.Page.GetPageItem(ID);
            if (PageItem == null)
                return;

            // JumpBack einschalten
            MyJumpBackDirectoryItem = MyMainItem.Directory;
            MyJumpBackScrollPos.X = MyMainControl.ScrollMainPosX;
            MyJumpBackScrollPos.Y = MyMainControl.ScrollMainPosY;
            MyToolJumpBack.Enabled = true;

            MyDirectory.ShowDirectory(DirectoryItem);
            MyPage.OpenPage(DirectoryItem.Page);
            MyPage.ShowItem(UseHorizontal, UseVertical, PageItem);
            MyMainControl.DrawControl();
        }

        /// <summary>
        /// Returns true to let the link open: always when the shield is off, otherwise only when
        /// the user answers Yes.
        /// </summary>
        private Boolean Page_LinkEvent(String LinkPath)
        {
            // Absicherung aktiv?
            if (!MyToolShield.Select)
                return true;
            else if (TDMessageLineWindow.ShowQuestion(MyLanguage[TDDrawControlLanguage.HelpReaderWindowMessageInfoShield], LinkPath) == DialogResult.Yes)
                return true;
            else
                return false;
        }

        /// <summary>
        /// Unselects the language toggle after a choice, shows the chosen name and rebuilds the
        /// directory list for the new language.
        /// </summary>
        private void Page_LanguageChooseEvent(TDDrawControlLanguageItem Item)
        {
            MyToolLanugage.Select = false;
            ToolUpdateLanguage(Item.Name);
            MyDirectory.UpdateList();
            MyDirectory.UpdatePaint(false);
        }

        /// <summary>
        /// Null means no language is shown, so the neutral label is used.
        /// </summary>
        private void Page_LanguageDisplayEvent(TDDrawControlLanguageItem Item)
        {
            if (Item == null)
                ToolUpdateLanguage(MyLanguageNeutral);
            else
                ToolUpdateLanguage(Item.Name);
        }

        /// <summary>
        /// One reader per help name, created lazily and kept across calls, so reopening reuses the
        /// loaded file.
        /// </summary>
        private static Dictionary<String, TDHelpReaderWindow> MyWindowReader;

        /// <summary>
        /// Looks for the file next to the executable, then in a per-program folder under the user's
        /// documents named after the executable; if neither exists, an error is shown and nothing
        /// opens.
        /// </summary>
        public static void ShowDialog(String Name, String FileName, String FieldID)
        {
            String FilePath = Application.StartupPath + IODirectory.DirectorySeparator + FileName;
            if (!IOFile.Exists(FilePath))
            {
                FilePath = Environment.GetFolderPath(Environment.SpecialFolder.Personal) + IODirectory.DirectorySeparator + @"ElnoVan\" + IOFile.GetFileNameWithoutExtension(Application.ExecutablePath) + IODirectory.DirectorySeparator + FileName;
                if (!IOFile.Exists(FilePath))
                {
                    TDMessageLineWindow.ShowError(TDDrawControlLanguage.HelpReaderWindowText[TDDrawControlLanguage.HelpReaderWindowMessageErrorExists], FilePath);
                    return;
                }
            }

            if (MyWindowReader == null)
                MyWindowReader = new Dictionary<String, TDHelpReaderWindow>();

            TDHelpReaderWindow Value;
            if (!MyWindowReader.TryGetValue(Name, out Value))
            {
                Value = new TDHelpReaderWindow(true);
                Value.MyWindow.KeepAlive = true;
                Boolean Loaded = Value.Install(FilePath, FieldID);
                Value.MyWindow.ShowDialog();
                // The window is cached only after the first ShowDialog returns, and only when
                // loading succeeded.
                if (Loaded)
                    MyWindowReader[Name] = Value;
                else
                    Value.MyWindow.Dispose();
            }
            else
            {
                // For a cached reader only the field is opened before the window is shown again.
                Value.Install(FieldID);
                Value.MyWindow.ShowDialog();
            }
        }

        /// <summary>
        /// Stand-alone entry: loads settings, then language texts, then shows either the
        /// documentation window or the reader; settings are saved after the message loop ends.
        /// </summary>
        public static void Run()
        {
            // Einstellungen laden
            TDGlobalSetting.LoadValues();

            // Kommandozeile laden
            TDCommandLine Command = new TDCommandLine();
            String CommandText;

            // Mehrsprachentext erzeugen?
            CommandText = Command.GetValueString("MultiLanguage", null);
            // The MultiLanguage=Save switch writes the language text file for de and en and exits
            // without opening a window.
            if (CommandText == "Save")
            {
                TDMultiLanguage.SaveBeginXml("de,en", "en");
                // Saved once: LoadModule takes a module only when the file holds exactly one element of it.
                TDMultiLanguage.SaveModule(typeof(TDDrawControlLanguage));
                TDMultiLanguage.SaveModule(typeof(TDFileThumbnailLanguage));
                TDMultiLanguage.SaveEndXml();
                return;
            }

            // Mehrsprachentext laden?
            if (TDMultiLanguage.LoadBeginXml())
            {
                // With a language file present, the MultiLanguage value picks the language and
                // defaults to the display language; without the file, the value only sets the
                // language names.
                CommandText = Command.GetValueString("MultiLanguage", TDGlobalSetting.DisplayISOLanguage);
                TDMultiLanguage.LoadModule(typeof(TDDrawControlLanguage), CommandText);
                TDMultiLanguage.LoadModule(typeof(TDDrawControlLanguage), CommandText);
                TDMultiLanguage.LoadModule(typeof(TDFileThumbnailLanguage), CommandText);
                TDMultiLanguage.LoadEndXml();
            }
            else
            {
                CommandText = Command.GetValueString("MultiLanguage", TDGlobalSetting.DisplayISOLanguage);
                TDDrawControlLanguage.TwoLetterISOLanguageName = CommandText;
                TDDrawControlLanguage.TwoLetterISOLanguageName = CommandText;
                TDFileThumbnailLanguage.TwoLetterISOLanguageName = CommandText;
            }

            // Dokumentation anzeigen
            if (Command.ContainsValue("Help"))
            {
                TDHelpMessageWindow Help = new TDHelpMessageWindow();
                Help.UseFilePath = true;
                Help.FileName = "Document.tdhr";
                Help.FileExtension = ".tdhr";
                Help.Install();
                Help.Show();
                return;
            }
            
            // Fenster öffnen
            TDHelpReaderWindow Main = new TDHelpReaderWindow(false);
            // Returns without a message loop when the file named on the command line fails to
            // load.
            if (!Main.Install(Command))
                return;
            
            // Blocks until the window closes; settings are saved only after it returns.
            Application.Run(Main.MyWindow);

            // Einstellungen speichern
            TDGlobalSetting.SaveValues();
        }
    }
}
