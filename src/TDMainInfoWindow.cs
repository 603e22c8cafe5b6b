/*
 * Builds and shows a single reused modal information dialog that hosts seven content panels inside
 * one TDMainFrameControl and switches between them with group tool buttons. The constructor
 * creates every panel, takes the window's minimum size from the largest of them, builds the frame
 * control and its buttons, and then sizes the window from saved settings. ShowDialog keeps one
 * static instance and calls Install with the caller's args before each showing. Install decides
 * which buttons are visible from Args.UseDefault and always opens on the setting panel. Tool
 * clicks swap the hosted panel, the help button opens a help topic chosen by the last clicked
 * tool, and closing either stores or removes the saved window size.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using TDDraw;

namespace TDDrawUser
{
    public class TDMainInfoWindow
    {
        /// <summary>
        /// These IDs are passed twice to AddToolImageTextGroupButton for each button and are the
        /// values that MainControl_ToolClickEvent and MainControl_ClickEvent switch on, so a
        /// button's ID and its case label must stay equal.
        /// </summary>
        public const int Symbol_Applause = 0;
        public const int Symbol_Help = 1;
        public const int Symbol_Error = 2;
        public const int Symbol_Suggestions = 3;
        public const int Symbol_Business = 4;
        public const int Symbol_Internet = 5;
        public const int Symbol_Mail = 6;
        public const int Symbol_SizeOne = 7;
        public const int Symbol_SizeTwo = 8;
        public const int Symbol_SizeThree = 9;
        public const int Symbol_Refresh = 10;
        public const int Symbol_Calculate = 11;
        public const int Symbol_Setting = 12;
        public const int Symbol_Save = 13;
        public const int Symbol_Delete = 14;
        public const int Symbol_OK = 15;
        public const int Symbol_Used = 16;
        public const int Symbol_FileExtensionEmpty = 17;
        public const int Symbol_FileExtensionOK = 18;
        public const int Symbol_FileExtensionFull = 19;
        /// <summary>
        /// The one shared instance behind ShowDialog; it stays null until the first ShowDialog call
        /// and is set back to null by RemoveDialog.
        /// </summary>
        private static TDMainInfoWindow MyMainWindow;
        private TDWindowUser MyWindow;
        private TDMainFrameControl MyMainControl;
        /// <summary>
        /// Starts as the default 0x0 Size; InstallMain fills it from the saved settings, clamped
        /// through GetReferenceWindowSize against MyWindowMinimumSize.
        /// </summary>
        private Size MyWindowSize;
        /// <summary>
        /// Also starts at 0x0. InstallPanel grows it to the largest panel size, and InstallMain
        /// then replaces it with a value that includes the frame control's border.
        /// </summary>
        private Size MyWindowMinimumSize;
        private TDMainInfoSettingPanel MySettingPanel;
        private TDMainInfoApplausePanel MyApplausePanel;
        private TDMainInfoHelpPanel MyHelpPanel;
        private TDMainInfoErrorPanel MyErrorPanel;
        private TDMainInfoSuggestionsPanel MySuggestionsPanel;
        private TDMainInfoBusinessPanel MyBusinessPanel;
        private TDMainInfoMailPanel MyMailPanel;
        private TDMainToolItem MyToolSetting;
        private TDMainToolItem MyToolApplause;
        private TDMainToolItem MyToolHelp;
        private TDMainToolItem MyToolError;
        private TDMainToolItem MyToolSuggestions;
        private TDMainToolItem MyToolBusiness;
        private TDMainToolItem MyToolMail;
        private TDMainInfoArgs MyArgs;
        private TDDrawImage MySymbolImage;
        private Size MySymbolSize;
        private string[] MyLanguage;
        private TDSetting MySetting;
        private string MyFileName;
        private string MyFileVersion;
        private string MyManufacturer;
        private string MyInternetAddress;
        private string MyMailAddress;
        /// <summary>
        /// ID of the last released tool button; the help button uses it to pick a help topic. It
        /// starts as Symbol_Setting to match the panel that Install shows first.
        /// </summary>
        private int MyToolButtonID;
        public TDWindowUser WindowUser
        {
            get { return MyWindow; }
        }
        /// <summary>
        /// The order of steps matters. InstallPanel must run before InstallMain because InstallMain
        /// reads MyWindowMinimumSize, which InstallPanel computes. The window is created last
        /// because it needs MyMainControl, MyWindowMinimumSize and MyWindowSize.
        /// </summary>
        public TDMainInfoWindow()
        {
            MyLanguage = TDDrawControlLanguage.MainInfoWindowText;
            // This settings module keeps the WindowWidth and WindowHeight entries that InstallMain
            // reads and MainControl_CloseEvent writes or removes.
            MySetting = TDSetting.GetModuleAlways("TDMainInfoWindow");
            // Small, middle and large images are supplied for a 20x20 base size. MySymbolSize
            // below is the same 20x20 passed through the global zoom, so the image and its size
            // stay at the same scale.
            MySymbolImage = TDGlobalSetting.ZoomImage
                (
                    Properties.Resources.ImageMainInfoWindowSmall,
                    Properties.Resources.ImageMainInfoWindowMiddle,
                    Properties.Resources.ImageMainInfoWindowLarge,
                    20, 20
                );
            MySymbolSize = TDGlobalSetting.ZoomSize(20, 20);
            MyToolButtonID = Symbol_Setting;
            InstallPanel();
            InstallMain();
            MyWindow = new TDWindowUser("");
            MyWindow.ShowIcon = false;
            MyWindow.ShowInTaskbar = false;
            MyWindow.Device.UseClipboardViewer = true;
            MyWindow.Device.MainControl = MyMainControl;
            MyWindow.Device.MinimumSize = MyWindowMinimumSize;
            // The window takes its region from the frame control, so it must be set after
            // MainControl has been assigned.
            MyWindow.Device.Region = MyMainControl.Region;
            // The window is placed at 0,0 with the size InstallMain worked out from settings.
            // Later ShowDialog calls switch StartPosition to Manual.
            MyWindow.Device.ResizeWindow(0, 0, MyWindowSize.Width, MyWindowSize.Height);
        }
        /// <summary>
        /// Creates all seven panels once, for the life of the instance. The minimum size is the
        /// width and height maximum over the panels, taken separately. Example: setting 300x200 and
        /// mail 250x260 give 300x260, so any panel fits without the window shrinking below it.
        /// </summary>
        private void InstallPanel()
        {
            MySettingPanel = new TDMainInfoSettingPanel();
            MyApplausePanel = new TDMainInfoApplausePanel();
            MyHelpPanel = new TDMainInfoHelpPanel();
            MyErrorPanel = new TDMainInfoErrorPanel();
            MySuggestionsPanel = new TDMainInfoSuggestionsPanel();
            MyBusinessPanel = new TDMainInfoBusinessPanel();
            MyMailPanel = new TDMainInfoMailPanel();
            if (MyWindowMinimumSize.Width < MySettingPanel.MinimumSize.Width)
            {
                MyWindowMinimumSize.Width = MySettingPanel.MinimumSize.Width;
            }
            if (MyWindowMinimumSize.Height < MySettingPanel.MinimumSize.Height)
            {
                MyWindowMinimumSize.Height = MySettingPanel.MinimumSize.Height;
            }
            if (MyWindowMinimumSize.Width < MyApplausePanel.MinimumSize.Width)
            {
                MyWindowMinimumSize.Width = MyApplausePanel.MinimumSize.Width;
            }
            if (MyWindowMinimumSize.Height < MyApplausePanel.MinimumSize.Height)
            {
                MyWindowMinimumSize.Height = MyApplausePanel.MinimumSize.Height;
            }
            if (MyWindowMinimumSize.Width < MyHelpPanel.MinimumSize.Width)
            {
                MyWindowMinimumSize.Width = MyHelpPanel.MinimumSize.Width;
            }
            if (MyWindowMinimumSize.Height < MyHelpPanel.MinimumSize.Height)
            {
                MyWindowMinimumSize.Height = MyHelpPanel.MinimumSize.Height;
            }
            if (MyWindowMinimumSize.Width < MyErrorPanel.MinimumSize.Width)
            {
                MyWindowMinimumSize.Width = MyErrorPanel.MinimumSize.Width;
            }
            if (MyWindowMinimumSize.Height < MyErrorPanel.MinimumSize.Height)
            {
                MyWindowMinimumSize.Height = MyErrorPanel.MinimumSize.Height;
            }
            if (MyWindowMinimumSize.Width < MySuggestionsPanel.MinimumSize.Width)
            {
                MyWindowMinimumSize.Width = MySuggestionsPanel.MinimumSize.Width;
            }
            if (MyWindowMinimumSize.Height < MySuggestionsPanel.MinimumSize.Height)
            {
                MyWindowMinimumSize.Height = MySuggestionsPanel.MinimumSize.Height;
            }
            if (MyWindowMinimumSize.Width < MyBusinessPanel.MinimumSize.Width)
            {
                MyWindowMinimumSize.Width = MyBusinessPanel.MinimumSize.Width;
            }
            if (MyWindowMinimumSize.Height < MyBusinessPanel.MinimumSize.Height)
            {
                MyWindowMinimumSize.Height = MyBusinessPanel.MinimumSize.Height;
            }
            if (MyWindowMinimumSize.Width < MyMailPanel.MinimumSize.Width)
            {
                MyWindowMinimumSize.Width = MyMailPanel.MinimumSize.Width;
            }
            if (MyWindowMinimumSize.Height < MyMailPanel.MinimumSize.Height)
            {
                MyWindowMinimumSize.Height = MyMailPanel.MinimumSize.Height;
            }
        }
        private void InstallMain()
        {
            // The panel minimum plus the preview border is checked against a reference size with
            // no extra minimum. Whether GetReferenceWindowSize changes it decides the fourth
            // constructor flag: false when the size comes back unchanged, true otherwise.
            Size BorderSize = MyWindowMinimumSize + TDMainFrameControl.PreviewBorderSize;
            Size LimitSize = TDWindowUser.GetReferenceWindowSize(BorderSize, new Size(), 20);
            if (BorderSize == LimitSize)
            {
                MyMainControl = new TDMainFrameControl(true, true, false, false, 250);
            }
            else
            {
                MyMainControl = new TDMainFrameControl(true, true, false, true, 250);
            }
            // Close, tool-button and window-field clicks all come back to this class through these
            // three events.
            MyMainControl.CloseEvent += MainControl_CloseEvent;
            MyMainControl.ToolClickEvent += MainControl_ToolClickEvent;
            MyMainControl.ClickEvent += MainControl_ClickEvent;
            MyMainControl.UseButtonApply = false;
            MyMainControl.UseButtonHelp = true;
            MyMainControl.UseButtonMaximum = false;
            MyMainControl.UseButtonMinimum = false;
            MyMainControl.ToolImage = MySymbolImage;
            MyMainControl.ToolImageSize = MySymbolSize;
            // All seven buttons join group 1, so selecting one deselects the others. Setting is
            // added first and takes language entry 6. The other six take entries 0 to 5 in the
            // same order as their symbol IDs.
            MyToolSetting = MyMainControl.AddToolImageTextGroupButton(true, true, Symbol_Setting, Symbol_Setting, 1, MyLanguage[6], 0xFFD45714, null);
            MyToolApplause = MyMainControl.AddToolImageTextGroupButton(true, true, Symbol_Applause, Symbol_Applause, 1, MyLanguage[0], 0xFFD45714, null);
            MyToolHelp = MyMainControl.AddToolImageTextGroupButton(true, true, Symbol_Help, Symbol_Help, 1, MyLanguage[1], 0xFFD45714, null);
            MyToolError = MyMainControl.AddToolImageTextGroupButton(true, true, Symbol_Error, Symbol_Error, 1, MyLanguage[2], 0xFFD45714, null);
            MyToolSuggestions = MyMainControl.AddToolImageTextGroupButton(true, true, Symbol_Suggestions, Symbol_Suggestions, 1, MyLanguage[3], 0xFFD45714, null);
            MyToolBusiness = MyMainControl.AddToolImageTextGroupButton(true, true, Symbol_Business, Symbol_Business, 1, MyLanguage[4], 0xFFD45714, null);
            MyToolMail = MyMainControl.AddToolImageTextGroupButton(true, true, Symbol_Mail, Symbol_Mail, 1, MyLanguage[5], 0xFFD45714, null);
            // Called after every button has been added so the tool area width accounts for all of
            // them.
            MyMainControl.UpdateToolWidth();
            // The minimum size is worked out again, this time with the frame control's border
            // added and its MainMinimumSize as the lower bound, so the final window minimum covers
            // both the panels and the frame.
            MyWindowMinimumSize = TDWindowUser.GetReferenceWindowSize(MyWindowMinimumSize + MyMainControl.BorderSize, MyMainControl.MainMinimumSize, 20);
            // Reads the size saved at the last close. The minimum dimension is passed both as a
            // bound and as the fallback, and 16000 is the other bound. When no entry exists, the
            // window opens at its minimum size.
            int WindowWidth = MySetting.GetInt32("WindowWidth", MyWindowMinimumSize.Width, 16000, MyWindowMinimumSize.Width);
            int WindowHeight = MySetting.GetInt32("WindowHeight", MyWindowMinimumSize.Height, 16000, MyWindowMinimumSize.Height);
            MyWindowSize = new Size(WindowWidth, WindowHeight);
            // The size is passed through GetReferenceWindowSize once more against the minimum,
            // with the same 20 used elsewhere in this class.
            MyWindowSize = TDWindowUser.GetReferenceWindowSize(MyWindowSize, MyWindowMinimumSize, 20);
        }
        /// <summary>
        /// Runs before every showing, so one reused window can be set up again for different args.
        /// Panels and buttons are reconfigured, not recreated.
        /// </summary>
        private void Install(TDMainInfoArgs Args)
        {
            MyArgs = Args;
            // The web address gets the lowercase executable name and a slash appended. Example: an
            // executable named Foo.exe adds "foo/" to the base address.
            MyFileName = IOSystem.IOFile.GetFileNameWithoutExtension(Application.ExecutablePath);
            MyFileVersion = GetFileVersion();
            MyManufacturer = "ElnoVan®";
            MyInternetAddress = "https://www.elnovan.example/";
            MyMailAddress = "support@elnovan.example";
            MyInternetAddress = MyInternetAddress + MyFileName.ToLower() + "/";
            // The setting panel receives the whole args object in both modes, since it is the
            // panel shown first either way.
            MySettingPanel.InstallArgs(Args);
            // In default mode the five info panels get the program name, version and built-in mail
            // address and are refreshed with UpdateEmpty. The mail button is hidden and the other
            // six buttons are shown.
            if (Args.UseDefault)
            {
                MyApplausePanel.FileName = MyFileName;
                MyApplausePanel.FileVersion = MyFileVersion;
                MyApplausePanel.MailAddress = MyMailAddress;
                MyApplausePanel.UpdateEmpty();
                MyHelpPanel.FileName = MyFileName;
                MyHelpPanel.FileVersion = MyFileVersion;
                MyHelpPanel.MailAddress = MyMailAddress;
                MyHelpPanel.UpdateEmpty();
                MyErrorPanel.FileName = MyFileName;
                MyErrorPanel.FileVersion = MyFileVersion;
                MyErrorPanel.MailAddress = MyMailAddress;
                MyErrorPanel.UpdateEmpty();
                MySuggestionsPanel.FileName = MyFileName;
                MySuggestionsPanel.FileVersion = MyFileVersion;
                MySuggestionsPanel.MailAddress = MyMailAddress;
                MySuggestionsPanel.UpdateEmpty();
                MyBusinessPanel.FileName = MyFileName;
                MyBusinessPanel.FileVersion = MyFileVersion;
                MyBusinessPanel.MailAddress = MyMailAddress;
                MyBusinessPanel.UpdateEmpty();
                MyToolSetting.Visible = true;
                MyToolApplause.Visible = true;
                MyToolHelp.Visible = true;
                MyToolError.Visible = true;
                MyToolSuggestions.Visible = true;
                MyToolBusiness.Visible = true;
                MyToolMail.Visible = false;
            }
            else
            {
                // In custom mode only the mail panel is filled. A null or empty manufacturer or
                // mail address falls back to the built-in value. Only the built-in mail address
                // gets a generated subject of the form "Mail <name> <version>", and
                // MailPanel.UseDefault records which case applied.
                if (Args.Manufacturer == null || Args.Manufacturer == string.Empty)
                {
                    MyMailPanel.Manufacturer = MyManufacturer;
                }
                else
                {
                    MyMailPanel.Manufacturer = Args.Manufacturer;
                }
                if (Args.MailAddress == null || Args.MailAddress == string.Empty)
                {
                    MyMailPanel.MailAddress = MyMailAddress;
                    MyMailPanel.UseDefault = true;
                    MyMailPanel.MailSubject = "Mail " + MyFileName + " " + MyFileVersion;
                }
                else
                {
                    MyMailPanel.MailAddress = Args.MailAddress;
                    MyMailPanel.UseDefault = false;
                    MyMailPanel.MailSubject = null;
                }
                MyMailPanel.UpdateText();
                // In this mode only the setting and mail buttons stay visible.
                MyToolApplause.Visible = false;
                MyToolHelp.Visible = false;
                MyToolError.Visible = false;
                MyToolSuggestions.Visible = false;
                MyToolBusiness.Visible = false;
                MyToolSetting.Visible = true;
                MyToolMail.Visible = true;
                // A caller-supplied web address replaces the derived one only in custom mode and
                // only when it is not empty.
                if (Args.InternetAdress != null && Args.InternetAdress != string.Empty)
                {
                    MyInternetAddress = Args.InternetAdress;
                }
            }
            // Both modes end on the setting panel. Its minimum size becomes the scroll range, the
            // tool width is recalculated because button visibility may have changed, and its
            // button is selected before the first draw.
            MyMainControl.MainMinimumSize = MySettingPanel.MinimumSize;
            MyMainControl.ScrollMainMaxX = MySettingPanel.MinimumSize.Width;
            MyMainControl.ScrollMainMaxY = MySettingPanel.MinimumSize.Height;
            MyMainControl.MainControl = MySettingPanel;
            MyMainControl.UpdateToolWidth();
            MyMainControl.SelectGroupButton(Symbol_Setting, 1);
            MyMainControl.DrawControl();
        }
        private string GetFileVersion()
        {
            try
            {
                return System.Diagnostics.FileVersionInfo.GetVersionInfo(Application.ExecutablePath).FileVersion;
            }
            catch (Exception)
            {
            }
            return "1.0.0.0";
        }
        /// <summary>
        /// Every Tool method swaps the hosted panel in the same order. It sets the panel's minimum
        /// size, resets the scroll position to 0,0 so the new panel opens at its top-left, sets the
        /// scroll range to the panel's minimum size, assigns the panel and redraws.
        /// </summary>
        private void ToolSetting()
        {
            MyMainControl.MainMinimumSize = MySettingPanel.MinimumSize;
            MyMainControl.ScrollMainPosX = 0;
            MyMainControl.ScrollMainPosY = 0;
            MyMainControl.ScrollMainMaxX = MySettingPanel.MinimumSize.Width;
            MyMainControl.ScrollMainMaxY = MySettingPanel.MinimumSize.Height;
            MyMainControl.MainControl = MySettingPanel;
            MyMainControl.DrawControl();
        }
        private void ToolApplause()
        {
            MyMainControl.MainMinimumSize = MyApplausePanel.MinimumSize;
            MyMainControl.ScrollMainPosX = 0;
            MyMainControl.ScrollMainPosY = 0;
            MyMainControl.ScrollMainMaxX = MyApplausePanel.MinimumSize.Width;
            MyMainControl.ScrollMainMaxY = MyApplausePanel.MinimumSize.Height;
            MyMainControl.MainControl = MyApplausePanel;
            MyMainControl.DrawControl();
        }
        private void ToolHelp()
        {
            MyMainControl.MainMinimumSize = MyHelpPanel.MinimumSize;
            MyMainControl.ScrollMainPosX = 0;
            MyMainControl.ScrollMainPosY = 0;
            MyMainControl.ScrollMainMaxX = MyHelpPanel.MinimumSize.Width;
            MyMainControl.ScrollMainMaxY = MyHelpPanel.MinimumSize.Height;
            MyMainControl.MainControl = MyHelpPanel;
            MyMainControl.DrawControl();
        }
        private void ToolError()
        {
            MyMainControl.MainMinimumSize = MyErrorPanel.MinimumSize;
            MyMainControl.ScrollMainPosX = 0;
            MyMainControl.ScrollMainPosY = 0;
            MyMainControl.ScrollMainMaxX = MyErrorPanel.MinimumSize.Width;
            MyMainControl.ScrollMainMaxY = MyErrorPanel.MinimumSize.Height;
            MyMainControl.MainControl = MyErrorPanel;
            MyMainControl.DrawControl();
        }
        private void ToolSuggestions()
        {
            MyMainControl.MainMinimumSize = MySuggestionsPanel.MinimumSize;
            MyMainControl.ScrollMainPosX = 0;
            MyMainControl.ScrollMainPosY = 0;
            MyMainControl.ScrollMainMaxX = MySuggestionsPanel.MinimumSize.Width;
            MyMainControl.ScrollMainMaxY = MySuggestionsPanel.MinimumSize.Height;
            MyMainControl.MainControl = MySuggestionsPanel;
            MyMainControl.DrawControl();
        }
        private void ToolBusiness()
        {
            MyMainControl.MainMinimumSize = MyBusinessPanel.MinimumSize;
            MyMainControl.ScrollMainPosX = 0;
            MyMainControl.ScrollMainPosY = 0;
            MyMainControl.ScrollMainMaxX = MyBusinessPanel.MinimumSize.Width;
            MyMainControl.ScrollMainMaxY = MyBusinessPanel.MinimumSize.Height;
            MyMainControl.MainControl = MyBusinessPanel;
            MyMainControl.DrawControl();
        }
        /// <summary>
        /// The mail button is made visible only when Install runs with UseDefault false.
        /// </summary>
        private void ToolMail()
        {
            MyMainControl.MainMinimumSize = MyMailPanel.MinimumSize;
            MyMainControl.ScrollMainPosX = 0;
            MyMainControl.ScrollMainPosY = 0;
            MyMainControl.ScrollMainMaxX = MyMailPanel.MinimumSize.Width;
            MyMainControl.ScrollMainMaxY = MyMailPanel.MinimumSize.Height;
            MyMainControl.MainControl = MyMailPanel;
            MyMainControl.DrawControl();
        }
        /// <summary>
        /// When the global restart flag is set, the saved size is removed so the next new instance
        /// opens at its minimum size. Otherwise the current window size is stored. The constructor
        /// reads these values back only when a new instance is built.
        /// </summary>
        private void MainControl_CloseEvent()
        {
            if (TDGlobalSetting.UseRestart)
            {
                MySetting.RemoveItem("WindowWidth");
                MySetting.RemoveItem("WindowHeight");
            }
            else
            {
                MySetting.SetInt32("WindowWidth", MyWindow.Width);
                MySetting.SetInt32("WindowHeight", MyWindow.Height);
            }
            // The args reference is dropped on close; Install sets it again before the next
            // showing.
            MyArgs = null;
        }
        /// <summary>
        /// Only the release (Down false) acts, so a press followed by a release switches once. The
        /// ID is recorded before the switch, so an ID with no case still changes which help topic
        /// opens, but leaves the shown panel as it is.
        /// </summary>
        private void MainControl_ToolClickEvent(bool Down, TDMainToolItem Item, int ID)
        {
            if (Down == true)
            {
                return;
            }
            MyToolButtonID = ID;
            switch (ID)
            {
                case Symbol_Applause:
                    {
                        ToolApplause();
                        break;
                    }
                case Symbol_Help:
                    {
                        ToolHelp();
                        break;
                    }
                case Symbol_Error:
                    {
                        ToolError();
                        break;
                    }
                case Symbol_Suggestions:
                    {
                        ToolSuggestions();
                        break;
                    }
                case Symbol_Business:
                    {
                        ToolBusiness();
                        break;
                    }
                case Symbol_Mail:
                    {
                        ToolMail();
                        break;
                    }
                case Symbol_Setting:
                    {
                        ToolSetting();
                        break;
                    }
            }
        }
        /// <summary>
        /// Only the release of the help button is handled; other field types and presses are
        /// ignored. The topic is chosen from MyToolButtonID and opened from ControlDialog.tdhr
        /// under the MainInfoWindow key.
        /// </summary>
        private void MainControl_ClickEvent(bool Down, TDWindowFieldType FieldType)
        {
            if (Down == true)
            {
                return;
            }
            switch (FieldType)
            {
                case TDWindowFieldType.ButtonHelp:
                    {
                        switch (MyToolButtonID)
                        {
                            case Symbol_Setting:
                                {
                                    TDHelpReaderWindow.ShowDialog("MainInfoWindow", "ControlDialog.tdhr", "MainSettingForm");
                                    break;
                                }
                            case Symbol_Applause:
                                {
                                    TDHelpReaderWindow.ShowDialog("MainInfoWindow", "ControlDialog.tdhr", "MainApplauseForm");
                                    break;
                                }
                            case Symbol_Help:
                                {
                                    TDHelpReaderWindow.ShowDialog("MainInfoWindow", "ControlDialog.tdhr", "MainHelpForm");
                                    break;
                                }
                            case Symbol_Error:
                                {
                                    TDHelpReaderWindow.ShowDialog("MainInfoWindow", "ControlDialog.tdhr", "MainErrorForm");
                                    break;
                                }
                            case Symbol_Suggestions:
                                {
                                    TDHelpReaderWindow.ShowDialog("MainInfoWindow", "ControlDialog.tdhr", "MainSuggestionForm");
                                    break;
                                }
                            case Symbol_Business:
                                {
                                    TDHelpReaderWindow.ShowDialog("MainInfoWindow", "ControlDialog.tdhr", "MainBusinessForm");
                                    break;
                                }
                            case Symbol_Mail:
                                {
                                    TDHelpReaderWindow.ShowDialog("MainInfoWindow", "ControlDialog.tdhr", "MainMailForm");
                                    break;
                                }
                        }
                        
                        break;
                    }
            }
        }
        /// <summary>
        /// After this, the next ShowDialog builds a new instance, which reloads the language text,
        /// images and saved window size.
        /// </summary>
        public static void RemoveDialog()
        {
            MyMainWindow = null;
        }
        /// <summary>
        /// On reuse, StartPosition is set to Manual so the window keeps its last location instead
        /// of being placed again. A new instance gets KeepAlive so it can be shown again after
        /// closing. Install always runs before the modal ShowDialog, which blocks until the window
        /// closes.
        /// </summary>
        public static void ShowDialog(TDMainInfoArgs Args)
        {
            if (MyMainWindow != null)
            {
                MyMainWindow.MyWindow.StartPosition = FormStartPosition.Manual;
                MyMainWindow.Install(Args);
            }
            else
            {
                MyMainWindow = new TDMainInfoWindow();
                MyMainWindow.MyWindow.KeepAlive = true;
                MyMainWindow.Install(Args);
            }
            MyMainWindow.MyWindow.ShowDialog();
        }
    }
}
