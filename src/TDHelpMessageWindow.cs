using TDMedia;

namespace TDDrawUser
{
    #region Class
    /// <summary>
    /// Class for help description in TDDrawArguments window.
    /// </summary>
    public class TDHelpMessageWindow
    {
        #region Fields
        /// <summary>
        /// All three Use flags start false, so Install lists only the head line and the two
        /// MultiLanguage options until a caller sets them.
        /// </summary>
        private bool MyUseFilePath;
        private bool MyUseDownloadPath;
        private bool MyUseFolderPath;
        private string MyFileName;
        private string MyFileExtension;
        private TDMessageLineArgs MyArgs;
        private string[] MyLanguage;
        #endregion

        #region Properties
        /// <summary>
        /// Use filepath argument for profile file.
        /// </summary>
        public bool UseFilePath
        {
            get { return MyUseFilePath; }
            set { MyUseFilePath = value; }
        }
        /// <summary>
        /// Use downloadpath argument to prepare a software download paython application.
        /// </summary>
        public bool UseDownloadPath
        {
            get { return MyUseDownloadPath; }
            set { MyUseDownloadPath = value; }
        }
        /// <summary>
        /// Use folderpath argument to prepare an windows folder accesss like 'My Document' or others.
        /// </summary>
        public bool UseFolderPath
        {
            get { return MyUseFolderPath; }
            set { MyUseFolderPath = value; }
        }
        /// <summary>
        /// Profile file name.
        /// </summary>
        public string FileName
        {
            get { return MyFileName; }
            set { MyFileName = value; }
        }
        /// <summary>
        /// Profile file name extension.
        /// </summary>
        public string FileExtension
        {
            get { return MyFileExtension; }
            set { MyFileExtension = value; }
        }
        #endregion

        #region Constructor
        /// <summary>
        /// Class for help description in TDDrawArguments window.
        /// </summary>
        public TDHelpMessageWindow()
        {
            // Prepare component language.
            MyLanguage = TDDrawControlLanguage.HelpMessageWindowText;
            // Create arguments line text box.
            MyArgs = new TDMessageLineArgs(TDMessageLineStyleColor.Gray, 2);
            // Preset filename for profile.
            MyFileName = string.Empty;
            // Preset file extension for profile.
            MyFileExtension = string.Empty;
        }
        #endregion

        #region Method
        /// <summary>
        /// Prepare TDMessageLineArgs context for text window.
        /// </summary>
        public void Install()
        {
            // Head line.
            MyArgs.AddTextStyle(true, MyLanguage[TDDrawControlLanguage.HelpMessageWindowTitle], null, TDMessageLineStyleColor.Blue, 5, 20);
            // FilePath.
            if (MyUseFilePath)
                {
                // MyLanguage must hold at least 13 entries (indices 0 to 12), or Install throws
                // IndexOutOfRangeException. With the preset empty FileName the path line reads
                // "C:\Program Files\" and the extension label ends after the colon.
                MyArgs.AddTextStyleColumn(true, true, 0, "\"C:\\Program Files\\" + MyFileName + "\"", MyLanguage[TDDrawControlLanguage.HelpMessageWindowFileFormat] + ": " + MyFileExtension, TDMessageLineStyleColor.Blue);
                MyArgs.AddTextStyleColumn(false, true, 1, MyLanguage[TDDrawControlLanguage.HelpMessageWindowFileOpen], MyLanguage[TDDrawControlLanguage.HelpMessageWindowTipFileOpen]);
                }
            // DownloadPath.
            if (MyUseDownloadPath)
                {
                // The download line reuses the file format label and FileExtension, so the path
                // and download lines carry the same extension caption when both flags are set.
                MyArgs.AddTextStyleColumn(true, true, 0, "\"http://www.myfiles.com/" + MyFileName + "\"", MyLanguage[TDDrawControlLanguage.HelpMessageWindowFileFormat] + ": " + MyFileExtension, TDMessageLineStyleColor.Blue);
                MyArgs.AddTextStyleColumn(false, true, 1, MyLanguage[TDDrawControlLanguage.HelpMessageWindowUrlOpen], MyLanguage[TDDrawControlLanguage.HelpMessageWindowTipUrlOpen]);
                }
            // FolderPath.
            if (MyUseFolderPath)
                {
                // The folder line has no second column text, unlike the path and download lines,
                // and does not use FileName.
                MyArgs.AddTextStyleColumn(true, true, 0, "\"C:\\Program Files\"", null, TDMessageLineStyleColor.Blue);
                MyArgs.AddTextStyleColumn(false, true, 1, MyLanguage[TDDrawControlLanguage.HelpMessageWindowFolderOpen], MyLanguage[TDDrawControlLanguage.HelpMessageWindowTipFolderOpen]);
                }
            // Save.
            MyArgs.AddTextStyleColumn(true, true, 0, "\"MultiLanguage=Save\"", null, TDMessageLineStyleColor.Blue);
            // Save and Language lines are always added, whatever the Use flags are set to, so the
            // window never lists fewer than these two options.
            MyArgs.AddTextStyleColumn(false, true, 1, MyLanguage[TDDrawControlLanguage.HelpMessageWindowLanguageCreate], MyLanguage[TDDrawControlLanguage.HelpMessageWindowTipLanguageCreate] + "  (MultiLanguage.xml)");
            // Language.
            MyArgs.AddTextStyleColumn(true, true, 0, "\"MultiLanguage=en\"", MyLanguage[TDDrawControlLanguage.HelpMessageWindowLanguageLetter] + ": en, de, default, ...", TDMessageLineStyleColor.Blue);
            // Each option is a pair: a blue entry at indent 0 followed by its description at
            // indent 1. Install appends to MyArgs without clearing it, so calling it twice lists
            // every line twice.
            MyArgs.AddTextStyleColumn(false, true, 1, MyLanguage[TDDrawControlLanguage.HelpMessageWindowLanguageChoose], MyLanguage[TDDrawControlLanguage.HelpMessageWindowTipLanguageChoose]);
        }
        /// <summary>
        /// Show TDMessageLineWindow.
        /// </summary>
        public void Show()
        {
            // Show the message window.
            TDMessageLineWindow.ShowArguments(MyArgs, TDMessageButtons.OK, TDMessageIcon.Information);
        }
        #endregion
    }
    #endregion
}
