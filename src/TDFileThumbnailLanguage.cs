/*
 * Supplies the user-interface texts for seven groups of windows and controls, in German when the
 * chosen two-letter language code is exactly "de" and in English for any other code. Each group
 * has a block of int constants that serve as array indices counting from zero, a private cached
 * string array, a public read-only property that builds that array on first read, and a private
 * Set method that allocates the array and writes one text per constant. The language code starts
 * as the current culture's two-letter name. Assigning a new code clears all seven caches, so each
 * group is rebuilt in the new language the next time it is read. Callers read a text by indexing a
 * property with a constant of the same group, for example
 * FolderControlText[FolderControlErrorExists].
 */
using System;
using System.Globalization;

namespace TDDrawUser {
    /// <summary>
    /// Every member is static, so the class acts as one process-wide store: all callers share the
    /// same cached arrays and the same language code, and a language change made anywhere affects
    /// every later read. The class itself is not declared static, so the compiler still gives it a
    /// public parameterless constructor, but an instance holds no state of its own.
    /// </summary>
    public class TDFileThumbnailLanguage  {
        /// <summary>
        /// Indices 0 to 59 into ThumbnailControlText. SetThumbnailControlText writes each of them
        /// into a 65-slot array, so slots 60 to 64 are never written and read as null. A new
        /// constant in this group must stay below 65, or the array size in SetThumbnailControlText
        /// must grow with it; otherwise the first read of ThumbnailControlText throws
        /// IndexOutOfRangeException while the array is being filled.
        /// </summary>
        public const int ThumbnailControlErrorNoRenamed = 0;
        public const int ThumbnailControlErrorExists = 1;
        public const int ThumbnailControlPanelCheckedAchive = 2;
        public const int ThumbnailControlPanelCheckedAchiveTip = 3;
        public const int ThumbnailControlPanelCheckedHidden = 4;
        public const int ThumbnailControlPanelCheckedHiddenTip = 5;
        public const int ThumbnailControlPanelCheckedNotContentIndexed = 6;
        public const int ThumbnailControlPanelCheckedNotContentIndexedTip = 7;
        public const int ThumbnailControlPanelCheckedOffline = 8;
        public const int ThumbnailControlPanelCheckedOfflineTip = 9;
        public const int ThumbnailControlPanelCheckedReadOnly = 10;
        public const int ThumbnailControlPanelCheckedReadOnlyTip = 11;
        public const int ThumbnailControlPanelCheckedSystem = 12;
        public const int ThumbnailControlPanelCheckedSystemTip = 13;
        public const int ThumbnailControlPanelCheckedTemporary = 14;
        public const int ThumbnailControlPanelCheckedTemporaryTip = 15;
        /// <summary>
        /// Indices 0 to 17 follow the same names in the same order as FolderControlErrorNoRenamed
        /// to FolderControlPanelCheckedReparsePointTip. The two groups diverge from 18 on, so the
        /// same attribute has different numbers in the two groups: Encrypted is 20 here but 35 in
        /// the FolderControl group.
        /// </summary>
        public const int ThumbnailControlPanelCheckedReparsePoint = 16;
        public const int ThumbnailControlPanelCheckedReparsePointTip = 17;
        public const int ThumbnailControlPanelCheckedSparseFile = 18;
        public const int ThumbnailControlPanelCheckedSparseFileTip = 19;
        public const int ThumbnailControlPanelCheckedEncrypted = 20;
        public const int ThumbnailControlPanelCheckedEncryptedTip = 21;
        public const int ThumbnailControlPanelCheckedCompressed = 22;
        public const int ThumbnailControlPanelCheckedCompressedTip = 23;
        public const int ThumbnailControlPanelLabelFileSizeTip = 24;
        public const int ThumbnailControlColumnName = 25;
        public const int ThumbnailControlColumnSize = 26;
        public const int ThumbnailControlColumnDate = 27;
        public const int ThumbnailControlColumnTime = 28;
        /// <summary>
        /// The order of values mixes columns, errors and labels. Only the number matters, because
        /// it is the slot in the array, not a display position. A value must be unique within this
        /// group, or two texts would overwrite each other in the same slot.
        /// </summary>
        public const int ThumbnailControlErrorAttribute = 29;
        /// <summary>
        /// The label at 30 and its two tips at 31 and 32 form one contiguous run, like each Checked
        /// entry at an even value with its Tip at the next odd value from 2 to 23.
        /// </summary>
        public const int ThumbnailControlPanelLabelMultiCount = 30;
        public const int ThumbnailControlPanelLabelMultiCountTip = 31;
        public const int ThumbnailControlPanelLabelMultiSizeTip = 32;
        public const int ThumbnailControlErrorChangedTime = 33;
        public const int ThumbnailControlErrorNoInsertClipboard = 34;
        public const int ThumbnailControlErrorNoOpenFile = 35;
        public const int ThumbnailControlErrorNoNewFile = 36;
        public const int ThumbnailControlNewFileName = 37;
        public const int ThumbnailControlErrorNoDelete = 38;
        /// <summary>
        /// The Hide entries 39 to 41 and the Show entries 42 to 44 name the same three items in the
        /// same order, so each Show value equals its Hide value plus 3. For example, HideTitleText
        /// is 41 and ShowTitleText is 44.
        /// </summary>
        public const int ThumbnailControlToolTipHidePlayerButton = 39;
        public const int ThumbnailControlToolTipHideExecuteButton = 40;
        public const int ThumbnailControlToolTipHideTitleText = 41;
        public const int ThumbnailControlToolTipShowPlayerButton = 42;
        public const int ThumbnailControlToolTipShowExecuteButton = 43;
        public const int ThumbnailControlToolTipShowTitleText = 44;
        public const int ThumbnailControlToolTipImageSize = 45;
        public const int ThumbnailControlToolTipImageCount = 46;
        /// <summary>
        /// VideoHigh and VideoLow at 47 and 48 are a separate pair from ImageHigh and ImageLow at
        /// 58 and 59. The group names between them keep the two pairs apart.
        /// </summary>
        public const int ThumbnailControlToolTipVideoHigh = 47;
        public const int ThumbnailControlToolTipVideoLow = 48;
        /// <summary>
        /// Nine consecutive group captions, 49 to 57. A new caption placed in this run would shift
        /// nothing else only if it takes a value from 60 to 64, since the values below are already
        /// taken.
        /// </summary>
        public const int ThumbnailControlGroupImage = 49;
        public const int ThumbnailControlGroupSymbol = 50;
        public const int ThumbnailControlGroupAnimate = 51;
        public const int ThumbnailControlGroupAudio = 52;
        public const int ThumbnailControlGroupVideo = 53;
        public const int ThumbnailControlGroupExecute = 54;
        public const int ThumbnailControlGroupLibrary = 55;
        public const int ThumbnailControlGroupVarious = 56;
        public const int ThumbnailControlGroupDocument = 57;
        /// <summary>
        /// 59 is the highest index in this group. Both language branches of SetThumbnailControlText
        /// end with this entry.
        /// </summary>
        public const int ThumbnailControlToolTipImageHigh = 58;
        public const int ThumbnailControlToolTipImageLow = 59;

        /// <summary>
        /// Indices 0 to 7 into PlayerThreadText, which has 10 slots, so slots 8 and 9 stay null.
        /// Values start again at 0 because each group indexes its own array. PlayerThreadAudioTitel
        /// and ThumbnailWindowTitelStandard are both 0, so using a constant with another group's
        /// array quietly returns an unrelated text instead of failing.
        /// </summary>
        public const int PlayerThreadAudioTitel = 0;
        public const int PlayerThreadAudioArtist = 1;
        public const int PlayerThreadAudioAlbum = 2;
        public const int PlayerThreadAudioBand = 3;
        public const int PlayerThreadAudioGenre = 4;
        public const int PlayerThreadAudioYear = 5;
        public const int PlayerThreadAudioTrack = 6;
        public const int PlayerThreadAudioCopyright = 7;

        /// <summary>
        /// Indices 0 to 39 into ThumbnailWindowText, whose array has 45 slots, so slots 40 to 44
        /// stay null. Titel entries take 0 to 7, Info entries 8 to 15, buttons 16 to 19, columns 20
        /// and 21, one error at 22, and tooltips 23 to 39.
        /// </summary>
        public const int ThumbnailWindowTitelStandard = 0;
        public const int ThumbnailWindowTitelOpenSingleFile = 1;
        public const int ThumbnailWindowTitelOpenMultiFile = 2;
        public const int ThumbnailWindowTitelOpenSingleFolder = 3;
        public const int ThumbnailWindowTitelOpenMultiFolder = 4;
        public const int ThumbnailWindowTitelOpenMultiBoth = 5;
        public const int ThumbnailWindowTitelCreateFile = 6;
        public const int ThumbnailWindowTitelCreateFolder = 7;
        /// <summary>
        /// No fixed offset links a Titel entry to the Info entry of the same mode. Info has
        /// OpenSingleUrl at 11 and no Standard entry, so OpenSingleFile is 1 and 8 (plus 7), while
        /// OpenMultiFolder is 4 and 12 (plus 8). Each value must be named directly and never
        /// computed from its counterpart.
        /// </summary>
        public const int ThumbnailWindowInfoOpenSingleFile = 8;
        public const int ThumbnailWindowInfoOpenMultiFile = 9;
        public const int ThumbnailWindowInfoOpenSingleFolder = 10;
        public const int ThumbnailWindowInfoOpenSingleUrl = 11;
        public const int ThumbnailWindowInfoOpenMultiFolder = 12;
        public const int ThumbnailWindowInfoOpenMultiBoth = 13;
        public const int ThumbnailWindowInfoCreateFile = 14;
        public const int ThumbnailWindowInfoCreateFolder = 15;
        /// <summary>
        /// Button captions 16 to 19 and column headers 20 and 21. ThumbnailWindowColumnName shares
        /// the text "Name" with the column constants of other groups, but it indexes only this
        /// group's array.
        /// </summary>
        public const int ThumbnailWindowButtonOK = 16;
        public const int ThumbnailWindowButtonCancel = 17;
        public const int ThumbnailWindowButtonInsert = 18;
        public const int ThumbnailWindowButtonRemove = 19;
        public const int ThumbnailWindowColumnName = 20;     
        public const int ThumbnailWindowColumnPath = 21;
        public const int ThumbnailWindowErrorPathNoExist = 22;
        /// <summary>
        /// Folder tooltips take 23 to 29 and file tooltips 30 to 39. The file run has three entries
        /// the folder run lacks (Player, Open and Select), so the two runs are not the same length
        /// and no offset maps one onto the other.
        /// </summary>
        public const int ThumbnailWindowToolTipFolderTitle = 23;
        public const int ThumbnailWindowToolTipFolderCopy = 24;
        public const int ThumbnailWindowToolTipFolderInsert = 25;
        public const int ThumbnailWindowToolTipFolderPanel = 26;
        public const int ThumbnailWindowToolTipFolderNew = 27;
        public const int ThumbnailWindowToolTipFolderDestroy = 28;
        public const int ThumbnailWindowToolTipFolderDelete = 29;
        public const int ThumbnailWindowToolTipFileTitle = 30;
        public const int ThumbnailWindowToolTipFileCopy = 31;
        public const int ThumbnailWindowToolTipFileInsert = 32;
        public const int ThumbnailWindowToolTipFilePanel = 33;
        public const int ThumbnailWindowToolTipFilePlayer = 34;
        public const int ThumbnailWindowToolTipFileNew = 35;
        public const int ThumbnailWindowToolTipFileOpen = 36;
        public const int ThumbnailWindowToolTipFileSelect = 37;
        public const int ThumbnailWindowToolTipFileDestroy = 38;
        public const int ThumbnailWindowToolTipFileDelete = 39;

        /// <summary>
        /// Indices 0 to 23 into ThumbnailSaveWindowText, whose array has 30 slots, so slots 24 to
        /// 29 stay null. Values up to 29 can be added without resizing the array in
        /// SetThumbnailSaveWindowText.
        /// </summary>
        public const int ThumbnailSaveWindowGroupBackup = 0;
        public const int ThumbnailSaveWindowGroupFileSize = 1;
        public const int ThumbnailSaveWindowGroupFilePath = 2;
        public const int ThumbnailSaveWindowGroupFileName = 3;
        public const int ThumbnailSaveWindowTipButtonFolder = 4;
        public const int ThumbnailSaveWindowTipButtonFile = 5;
        public const int ThumbnailSaveWindowTipButtonRefresh = 6;
        public const int ThumbnailSaveWindowColumnName = 7;
        public const int ThumbnailSaveWindowColumnDescription = 8;
        public const int ThumbnailSaveWindowButtonSave = 9;
        public const int ThumbnailSaveWindowCheckedBackup = 10;
        public const int ThumbnailSaveWindowTipCheckedBackup = 11;
        public const int ThumbnailSaveWindowLabelBackup = 12;
        public const int ThumbnailSaveWindowTipLabelBackup = 13;
        /// <summary>
        /// Most entries from 10 to 17 pair a control caption with the Tip value after it.
        /// LabelSizeUnknown at 14 is a caption with no matching tip of its own.
        /// </summary>
        public const int ThumbnailSaveWindowLabelSizeUnknown = 14;
        public const int ThumbnailSaveWindowTipLabelSize = 15;
        public const int ThumbnailSaveWindowCheckedSplit = 16;
        public const int ThumbnailSaveWindowTipCheckedSplit = 17;
        /// <summary>
        /// Four consecutive default-name texts, 18 to 21, followed by the two entries at 22 and 23,
        /// the last indices this group's Set method writes.
        /// </summary>
        public const int ThumbnailSaveWindowNewDocument = 18;
        public const int ThumbnailSaveWindowNewMusic = 19;
        public const int ThumbnailSaveWindowNewPictures = 20;
        public const int ThumbnailSaveWindowNewFile = 21;
        public const int ThumbnailSaveWindowBackupName = 22;
        public const int ThumbnailSaveWindowBackupError = 23;

        /// <summary>
        /// Indices 0 to 9 into FileOpenWindowText, whose array has 15 slots, so slots 10 to 14 stay
        /// null.
        /// </summary>
        public const int FileOpenWindowButtonOpen = 0;
        public const int FileOpenWindowButtonCancel = 1;
        public const int FileOpenWindowButtonTipNew = 2;
        public const int FileOpenWindowButtonTipChange = 3;
        public const int FileOpenWindowButtonTipRemove = 4;
        public const int FileOpenWindowButtonTipCopy = 5;
        public const int FileOpenWindowButtonTipInsert = 6;
        public const int FileOpenWindowButtonTipApply = 7;
        public const int FileOpenWindowListItemDefault = 8;
        public const int FileOpenWindowMessageQuestionApply = 9;

        /// <summary>
        /// Indices 0 to 14 into FileOpenSettingWindowText. This is the only group whose array size
        /// is derived from a constant: FileOpenSettingWindowButtonTipExecute + 1 = 15, so there is
        /// no spare slot. A constant added after 14 needs that size expression changed to name the
        /// new last constant, or the fill in SetFileOpenSettingWindowText throws
        /// IndexOutOfRangeException.
        /// </summary>
        public const int FileOpenSettingWindowLabelDescription = 0;
        public const int FileOpenSettingWindowTipDescription = 1;
        public const int FileOpenSettingWindowLabelExecute = 2;
        public const int FileOpenSettingWindowTipExecute = 3;
        public const int FileOpenSettingWindowLabelCommand = 4;
        public const int FileOpenSettingWindowTipCommand = 5;
        /// <summary>
        /// Six consecutive help labels, A to F at 6 to 11. Their letters follow their values, so A
        /// is 6 and F is 11.
        /// </summary>
        public const int FileOpenSettingWindowLabelHelpA = 6;
        public const int FileOpenSettingWindowLabelHelpB = 7;
        public const int FileOpenSettingWindowLabelHelpC = 8;
        public const int FileOpenSettingWindowLabelHelpD = 9;
        public const int FileOpenSettingWindowLabelHelpE = 10;
        public const int FileOpenSettingWindowLabelHelpF = 11;
        public const int FileOpenSettingWindowButtonApply = 12;
        public const int FileOpenSettingWindowButtonCancel = 13;
        public const int FileOpenSettingWindowButtonTipExecute = 14;
        
        /// <summary>
        /// Indices 0 to 39 into FolderControlText, whose array has 45 slots, so slots 40 to 44 stay
        /// null. The values up to 17 match the ThumbnailControl group name for name. After that the
        /// two groups assign numbers independently.
        /// </summary>
        public const int FolderControlErrorNoRenamed = 0;
        public const int FolderControlErrorExists = 1;
        public const int FolderControlPanelCheckedAchive = 2;
        public const int FolderControlPanelCheckedAchiveTip = 3;
        public const int FolderControlPanelCheckedHidden = 4;
        public const int FolderControlPanelCheckedHiddenTip = 5;
        public const int FolderControlPanelCheckedNotContentIndexed = 6;
        public const int FolderControlPanelCheckedNotContentIndexedTip = 7;
        public const int FolderControlPanelCheckedOffline = 8;
        public const int FolderControlPanelCheckedOfflineTip = 9;
        public const int FolderControlPanelCheckedReadOnly = 10;
        public const int FolderControlPanelCheckedReadOnlyTip = 11;
        public const int FolderControlPanelCheckedSystem = 12;
        public const int FolderControlPanelCheckedSystemTip = 13;
        public const int FolderControlPanelCheckedTemporary = 14;
        public const int FolderControlPanelCheckedTemporaryTip = 15;
        public const int FolderControlPanelCheckedReparsePoint = 16;
        public const int FolderControlPanelCheckedReparsePointTip = 17;
        /// <summary>
        /// Tips for counts, total size and the four volume figures take 18 to 24, and the two count
        /// labels follow at 25 and 26. Here each caption comes after its tips, rather than each Tip
        /// following its caption as in the Checked pairs.
        /// </summary>
        public const int FolderControlPanelLabelDirCountTip = 18;
        public const int FolderControlPanelLabelFileCountTip = 19;
        public const int FolderControlPanelLabelFileSizeTip = 20;
        public const int FolderControlPanelLabelVolumeFormatTip = 21;
        public const int FolderControlPanelLabelVolumeMaxSizeTip = 22;
        public const int FolderControlPanelLabelVolumeUseSizeTip = 23;
        public const int FolderControlPanelLabelVolumeFreeSizeTip = 24;
        public const int FolderControlPanelLabelDirCount = 25;
        public const int FolderControlPanelLabelFileCount = 26;
        /// <summary>
        /// Errors and other texts from 27 to 34 sit between the count labels and the Encrypted and
        /// Compressed pairs. The numeric order does not group related texts, so each value is read
        /// by name only.
        /// </summary>
        public const int FolderControlErrorAttribute = 27;
        public const int FolderControlDataTipName = 28;
        public const int FolderControlNewFolderName = 29;
        public const int FolderControlErrorNewFolder = 30;
        public const int FolderControlErrorNoDirFile = 31;
        public const int FolderControlErrorVolumeLabel = 32;
        public const int FolderControlErrorNoAdmin = 33;
        public const int FolderControlErrorChangedTime = 34;
        /// <summary>
        /// Encrypted and Compressed come after the error texts at 35 to 38, not next to the other
        /// Checked pairs. In the ThumbnailControl group the same two pairs are 20 to 23.
        /// </summary>
        public const int FolderControlPanelCheckedEncrypted = 35;
        public const int FolderControlPanelCheckedEncryptedTip = 36;
        public const int FolderControlPanelCheckedCompressed = 37;
        public const int FolderControlPanelCheckedCompressedTip = 38;
        /// <summary>
        /// 39 is the highest index in this group. Both branches of SetFolderControlText write it
        /// last.
        /// </summary>
        public const int FolderControlErrorNoDelete = 39;

        /// <summary>
        /// The code every Set method switches on. Only the static constructor and the
        /// TwoLetterISOLanguageName setter write it. It can hold null if a caller assigns null; the
        /// switch statements then take their default branch and the texts come out in English.
        /// </summary>
        private static string MyTwoLetterISOLanguageName;

        /// <summary>
        /// Cached text arrays, one per constant group. Null means the group has not been built yet,
        /// or was cleared by a language change. Each public property builds only its own array, so
        /// a group that is never read is never allocated.
        /// </summary>
        private static string[] MyThumbnailWindowText;
        private static string[] MyThumbnailControlText;
        private static string[] MyPlayerThreadText;
        private static string[] MyThumbnailSaveWindowText;
        private static string[] MyFileOpenWindowText;
        private static string[] MyFileOpenSettingWindowText;
        private static string[] MyFolderControlText;

        /// <summary>
        /// Reading returns the code the texts are built from. After any assignment this can differ
        /// from the culture the program runs under.
        /// </summary>
        public static string TwoLetterISOLanguageName {
            get {
                return MyTwoLetterISOLanguageName;
            }
            // Any assignment, even of the code already stored, clears all seven caches. The arrays
            // are rebuilt lazily by the properties, not here, so a change costs nothing for groups
            // that are not read again. Arrays that callers obtained earlier keep the old texts,
            // because each rebuild allocates a new array instead of refilling the old one.
            set {
                // The value is stored as given, with no trimming or case folding. "DE" or "de-DE"
                // therefore select English, because the Set methods compare against exactly "de".
                MyTwoLetterISOLanguageName = value;

                // Clearing each field is what makes the matching property call its Set method
                // again. A new group added to this class needs its field cleared here as well, or
                // it keeps the old language after a change.
                MyThumbnailWindowText = null;
                MyThumbnailControlText = null;
                MyPlayerThreadText = null;
                MyThumbnailSaveWindowText = null;
                MyFileOpenWindowText = null;
                MyFileOpenSettingWindowText = null;
                MyFolderControlText = null;
            }
        }

        /// <summary>
        /// The runtime runs this once, before the first access to a static property of the class.
        /// The language therefore comes from the culture current on the thread that first reads a
        /// text or the language code. A later change to the thread's culture does not reach this
        /// value; only the property setter changes it. Reading the int constants does not trigger
        /// it, because they are compile-time constants copied into the calling code.
        /// </summary>
        static TDFileThumbnailLanguage() {
            // CultureInfo.CurrentCulture.TwoLetterISOLanguageName gives, for example, "de" for
            // de-DE or de-AT, which selects the German branches, and "en" for en-US or "fr" for
            // fr-FR, which fall to the English default branches.
            MyTwoLetterISOLanguageName = CultureInfo.CurrentCulture.TwoLetterISOLanguageName;
        }

        /// <summary>
        /// On the first read, or the first read after a language change, calls
        /// SetThumbnailWindowText to build the array. Later reads return the cached array without
        /// further work. The result is the shared cache itself, so a caller writing into it changes
        /// that text for every other caller until the language is set again.
        /// </summary>
        public static string[] ThumbnailWindowText {
            get {
                if( MyThumbnailWindowText == null ) {
                    SetThumbnailWindowText();
                }
                // By this point the field is non-null, because SetThumbnailWindowText assigns the
                // array to it before filling it.
                return MyThumbnailWindowText;
            }
        }

        /// <summary>
        /// Same lazy pattern as ThumbnailWindowText, over the 65-slot array indexed by the
        /// ThumbnailControl constants. Indexing with 60 to 64 returns null rather than throwing,
        /// and indexing with 65 or more throws IndexOutOfRangeException.
        /// </summary>
        public static string[] ThumbnailControlText {
            get {
                if( MyThumbnailControlText == null ) {
                    SetThumbnailControlText();
                }
                return MyThumbnailControlText;
            }
        }
        /// <summary>
        /// Lazy access to the 10-slot audio caption array. Only PlayerThreadAudio constants 0 to 7
        /// give texts; slots 8 and 9 read as null.
        /// </summary>
        public static string[] PlayerThreadText {
            get {
                if( MyPlayerThreadText == null ) {
                    SetPlayerThreadText();
                }
                return MyPlayerThreadText;
            }
        }
        /// <summary>
        /// Lazy access to the 30-slot ThumbnailSaveWindow array. Entries 0 to 23 are filled; slots
        /// 24 to 29 read as null.
        /// </summary>
        public static string[] ThumbnailSaveWindowText {
            get {
                if( MyThumbnailSaveWindowText == null ) {
                    SetThumbnailSaveWindowText();
                }
                return MyThumbnailSaveWindowText;
            }
        }
        /// <summary>
        /// Lazy access to the 15-slot FileOpenWindow array. Entries 0 to 9 are filled; slots 10 to
        /// 14 read as null.
        /// </summary>
        public static string[] FileOpenWindowText {
            get {
                if( MyFileOpenWindowText == null ) {
                    SetFileOpenWindowText();
                }
                return MyFileOpenWindowText;
            }
        }
        /// <summary>
        /// Lazy access to the FileOpenSettingWindow array, whose length is exactly one past its
        /// last constant, so every in-range index returns a text.
        /// </summary>
        public static string[] FileOpenSettingWindowText {
            get {
                if( MyFileOpenSettingWindowText == null ) {
                    SetFileOpenSettingWindowText();
                }
                return MyFileOpenSettingWindowText;
            }
        }
        /// <summary>
        /// Lazy access to the 45-slot FolderControl array. Entries 0 to 39 are filled; slots 40 to
        /// 44 read as null.
        /// </summary>
        public static string[] FolderControlText {
            get {
                if( MyFolderControlText == null ) {
                    SetFolderControlText();
                }
                return MyFolderControlText;
            }
        }

        /// <summary>
        /// Builds the ThumbnailWindow texts. It takes the cached array, allocates a 45-slot one if
        /// there is none, and writes all 40 entries for the current language. Both branches assign
        /// the same set of indices, so no entry is left from an earlier language or left null in
        /// either language.
        /// </summary>
        private static void SetThumbnailWindowText() {
            string[] myThumbnailWindowText;
            // Reading the field into a local lets both branches write through one reference. When
            // an array already exists, it is reused and its entries are overwritten in place. The
            // only caller calls this method only when the field is null, so in practice a fresh
            // array is always allocated.
            myThumbnailWindowText = MyThumbnailWindowText;
            if( myThumbnailWindowText == null ) {
                // The array is assigned to the field before it is filled, so the field is non-null
                // as soon as this block ends. A size of 45 for 40 constants leaves indices 40 to
                // 44 null.
                myThumbnailWindowText = new string[45];
                MyThumbnailWindowText = myThumbnailWindowText;
            }
            // C# compares strings in a switch ordinally and by case: only "de" selects German.
            // Every other value, including "DE" and null, takes the default branch. For example, a
            // language of "fr" produces the English texts.
            switch( MyTwoLetterISOLanguageName ) {
                // German texts for each ThumbnailWindow index from 0 to 39, in the same order as
                // the constants.
                case "de": {
                        myThumbnailWindowText[ThumbnailWindowTitelStandard] = "Dateisystem";
                        myThumbnailWindowText[ThumbnailWindowTitelOpenSingleFile] = "Datei auswählen";
                        myThumbnailWindowText[ThumbnailWindowTitelOpenMultiFile] = "Dateien auswählen";
                        myThumbnailWindowText[ThumbnailWindowTitelOpenSingleFolder] = "Ordner auswählen";
                        // The single-folder and multi-folder titles carry the same text in both
                        // branches. They remain separate indices, so callers choose by mode and
                        // either text can differ later without changing the callers.
                        myThumbnailWindowText[ThumbnailWindowTitelOpenMultiFolder] = "Ordner auswählen";
                        myThumbnailWindowText[ThumbnailWindowTitelOpenMultiBoth] = "Order und Dateien auswählen";
                        myThumbnailWindowText[ThumbnailWindowTitelCreateFile] = "Datei erzeugen";
                        myThumbnailWindowText[ThumbnailWindowTitelCreateFolder] = "Ordner anlegen";
                        myThumbnailWindowText[ThumbnailWindowInfoOpenSingleFile] = "Wähle eine Datei aus.";
                        myThumbnailWindowText[ThumbnailWindowInfoOpenMultiFile] = "Wähle eine oder mehrere Dateien aus und füge sie in die List ein.";
                        myThumbnailWindowText[ThumbnailWindowInfoOpenSingleFolder] = "Wähle einen Ordner aus.";
                        myThumbnailWindowText[ThumbnailWindowInfoOpenSingleUrl] = "Eine Datei auswählen oder eine Internetadresse eingeben.";
                        myThumbnailWindowText[ThumbnailWindowInfoOpenMultiFolder] = "Wähle einen oder mehrere Ordner aus und füge sie in die List ein.";
                        myThumbnailWindowText[ThumbnailWindowInfoOpenMultiBoth] = "Wähle Ordner und Dateien aus und füge sie in die List ein.";
                        myThumbnailWindowText[ThumbnailWindowInfoCreateFile] = "Erstelle eine neue Datei oder wähle eine zum Überschreiben aus.";
                        myThumbnailWindowText[ThumbnailWindowInfoCreateFolder] = "Erstelle einen neuen Ordner oder wähle einen aus.";
                        myThumbnailWindowText[ThumbnailWindowButtonOK] = "Übernehmen";
                        myThumbnailWindowText[ThumbnailWindowButtonCancel] = "Abbrechen";
                        myThumbnailWindowText[ThumbnailWindowButtonInsert] = "Einfügen";
                        myThumbnailWindowText[ThumbnailWindowButtonRemove] = "Entfernen";
                        myThumbnailWindowText[ThumbnailWindowColumnName] = "Name";
                        myThumbnailWindowText[ThumbnailWindowColumnPath] = "Pfad";
                        myThumbnailWindowText[ThumbnailWindowErrorPathNoExist] = "Der ausgewählte Ordner ist nicht mehr vorhanden.";
                        myThumbnailWindowText[ThumbnailWindowToolTipFolderTitle] = "Ordner";
                        myThumbnailWindowText[ThumbnailWindowToolTipFolderCopy] = "Ordner in die Zwischenablage kopieren";
                        myThumbnailWindowText[ThumbnailWindowToolTipFolderInsert] = "Ordner und Dateien aus der Zwischenablage einfügen";
                        myThumbnailWindowText[ThumbnailWindowToolTipFolderPanel] = "Informationen der ausgewählten Ordner anzeigen";
                        myThumbnailWindowText[ThumbnailWindowToolTipFolderNew] = "Einen neuen Ordner einfügen";
                        myThumbnailWindowText[ThumbnailWindowToolTipFolderDestroy] = "Ordner zerstören";
                        myThumbnailWindowText[ThumbnailWindowToolTipFolderDelete] = "Ordner löschen";
                        myThumbnailWindowText[ThumbnailWindowToolTipFileTitle] = "Dateien";
                        myThumbnailWindowText[ThumbnailWindowToolTipFileCopy] = "Dateien in die Zwischenablage kopieren";
                        myThumbnailWindowText[ThumbnailWindowToolTipFileInsert] = "Dateien aus der Zwischenablage einfügen";
                        myThumbnailWindowText[ThumbnailWindowToolTipFilePanel] = "Informationen der ausgewählten Dateien anzeigen";
                        myThumbnailWindowText[ThumbnailWindowToolTipFilePlayer] = "Information und Steuerung für die einzel Darstellung anzeigen";
                        myThumbnailWindowText[ThumbnailWindowToolTipFileNew] = "Neue Datei anlegen";
                        myThumbnailWindowText[ThumbnailWindowToolTipFileOpen] = "Datei öffnen";
                        myThumbnailWindowText[ThumbnailWindowToolTipFileSelect] = "Alle Dateien markieren oder die Auswahl aufheben";
                        myThumbnailWindowText[ThumbnailWindowToolTipFileDestroy] = "Dateien zerstören";
                        myThumbnailWindowText[ThumbnailWindowToolTipFileDelete] = "Dateien löschen";
                        break;
                    }
                // The fallback for any code other than "de". Adding a language means adding a case
                // that assigns every index of this group. Any index it skips would stay null,
                // because a freshly allocated array starts with all slots null.
                default: {
                        myThumbnailWindowText[ThumbnailWindowTitelStandard] = "Filesystem";
                        myThumbnailWindowText[ThumbnailWindowTitelOpenSingleFile] = "Choose file";
                        myThumbnailWindowText[ThumbnailWindowTitelOpenMultiFile] = "Choose files";
                        myThumbnailWindowText[ThumbnailWindowTitelOpenSingleFolder] = "Choose folder";
                        myThumbnailWindowText[ThumbnailWindowTitelOpenMultiFolder] = "Choose folder";
                        myThumbnailWindowText[ThumbnailWindowTitelOpenMultiBoth] = "Choose folders and files";
                        myThumbnailWindowText[ThumbnailWindowTitelCreateFile] = "Create file";
                        myThumbnailWindowText[ThumbnailWindowTitelCreateFolder] = "Creating folders";
                        myThumbnailWindowText[ThumbnailWindowInfoOpenSingleFile] = "Choose a file.";
                        myThumbnailWindowText[ThumbnailWindowInfoOpenMultiFile] = "Choose one or more files and insert them into the list.";
                        myThumbnailWindowText[ThumbnailWindowInfoOpenSingleFolder] = "Select a folder.";
                        myThumbnailWindowText[ThumbnailWindowInfoOpenSingleUrl] = "Select a file or enter a web address.";
                        myThumbnailWindowText[ThumbnailWindowInfoOpenMultiFolder] = "Select one or more folders and add them to the list.";
                        myThumbnailWindowText[ThumbnailWindowInfoOpenMultiBoth] = "Select folders and files and insert it into the list.";
                        myThumbnailWindowText[ThumbnailWindowInfoCreateFile] = "Create a new file or select one to use for overwrite.";
                        myThumbnailWindowText[ThumbnailWindowInfoCreateFolder] = "Create a new folder or select one from.";
                        myThumbnailWindowText[ThumbnailWindowButtonOK] = "Apply";
                        myThumbnailWindowText[ThumbnailWindowButtonCancel] = "Cancel";
                        myThumbnailWindowText[ThumbnailWindowButtonInsert] = "Insert";
                        myThumbnailWindowText[ThumbnailWindowButtonRemove] = "Remove";
                        myThumbnailWindowText[ThumbnailWindowColumnName] = "Name";
                        myThumbnailWindowText[ThumbnailWindowColumnPath] = "Path";
                        myThumbnailWindowText[ThumbnailWindowErrorPathNoExist] = "The selected folder is no longer available.";
                        myThumbnailWindowText[ThumbnailWindowToolTipFolderTitle] = "Folder";
                        myThumbnailWindowText[ThumbnailWindowToolTipFolderCopy] = "Copy the folder to the clipboard";
                        myThumbnailWindowText[ThumbnailWindowToolTipFolderInsert] = "Insert folders and files from the clipboard";
                        myThumbnailWindowText[ThumbnailWindowToolTipFolderPanel] = "Show information for the selected folder";
                        myThumbnailWindowText[ThumbnailWindowToolTipFolderNew] = "Insert a new folder";
                        myThumbnailWindowText[ThumbnailWindowToolTipFolderDestroy] = "Destroy folder";
                        myThumbnailWindowText[ThumbnailWindowToolTipFolderDelete] = "Delete folder";
                        myThumbnailWindowText[ThumbnailWindowToolTipFileTitle] = "Files";
                        myThumbnailWindowText[ThumbnailWindowToolTipFileCopy] = "Copy files to the clipboard";
                        myThumbnailWindowText[ThumbnailWindowToolTipFileInsert] = "Paste files from the clipboard";
                        myThumbnailWindowText[ThumbnailWindowToolTipFilePanel] = "Show information of selected files";
                        myThumbnailWindowText[ThumbnailWindowToolTipFilePlayer] = "Show information and controls for the individual representation";
                        myThumbnailWindowText[ThumbnailWindowToolTipFileNew] = "Create new file";
                        myThumbnailWindowText[ThumbnailWindowToolTipFileOpen] = "Open file";
                        myThumbnailWindowText[ThumbnailWindowToolTipFileSelect] = "Mark all files or remove the selection";
                        myThumbnailWindowText[ThumbnailWindowToolTipFileDestroy] = "Destroy files";
                        myThumbnailWindowText[ThumbnailWindowToolTipFileDelete] = "Delete files";
                        break;
                    }
            }
        }

        /// <summary>
        /// Fills the eight audio tag captions, indices 0 to 7, using the same reuse-or-allocate
        /// pattern as SetThumbnailWindowText, here with a 10-slot array.
        /// </summary>
        private static void SetPlayerThreadText() {
            string[] myPlayerThreadText;
            myPlayerThreadText = MyPlayerThreadText;
            if( myPlayerThreadText == null ) {
                // Ten slots for eight constants, so PlayerThreadAudio values up to 9 can be added
                // without resizing.
                myPlayerThreadText = new string[10];
                MyPlayerThreadText = myPlayerThreadText;
            }
            // Several captions are written the same in both branches. They are still assigned in
            // each branch, so each language writes all eight indices by itself.
            switch( MyTwoLetterISOLanguageName ) {
                case "de": {
                        myPlayerThreadText[PlayerThreadAudioTitel] = "Titel";
                        myPlayerThreadText[PlayerThreadAudioArtist] = "Künstler";
                        myPlayerThreadText[PlayerThreadAudioAlbum] = "Album";
                        myPlayerThreadText[PlayerThreadAudioBand] = "Band";
                        myPlayerThreadText[PlayerThreadAudioGenre] = "Genre";
                        myPlayerThreadText[PlayerThreadAudioYear] = "Jahr";
                        myPlayerThreadText[PlayerThreadAudioTrack] = "Track";
                        myPlayerThreadText[PlayerThreadAudioCopyright] = "Copyright";
                        break;
                    }
                default: {
                        myPlayerThreadText[PlayerThreadAudioTitel] = "Title";
                        myPlayerThreadText[PlayerThreadAudioArtist] = "Artist";
                        myPlayerThreadText[PlayerThreadAudioAlbum] = "Album";
                        myPlayerThreadText[PlayerThreadAudioBand] = "Band";
                        myPlayerThreadText[PlayerThreadAudioGenre] = "Genre";
                        myPlayerThreadText[PlayerThreadAudioYear] = "Year";
                        myPlayerThreadText[PlayerThreadAudioTrack] = "Track";
                        myPlayerThreadText[PlayerThreadAudioCopyright] = "Copyright";
                        break;
                    }
            }
        }

        /// <summary>
        /// Writes the 60 ThumbnailControl texts, indices 0 to 59, for the current language into the
        /// cached array, and allocates 65 slots when none exists. Both branches list the entries in
        /// the same order as the constants, from ErrorNoRenamed to ToolTipImageLow.
        /// </summary>
        private static void SetThumbnailControlText() {
            string[] myThumbnailControlText;
            myThumbnailControlText = MyThumbnailControlText;
            if( myThumbnailControlText == null ) {
                // 65 slots for 60 constants. This size and the highest constant value must stay in
                // step by hand, because nothing derives one from the other.
                myThumbnailControlText = new string[65];
                MyThumbnailControlText = myThumbnailControlText;
            }
            // A text present in one branch but missing from the other would leave that index null
            // in the language that skips it. Both branches here cover every index from 0 to 59.
            switch( MyTwoLetterISOLanguageName ) {
                case "de": {
                        myThumbnailControlText[ThumbnailControlErrorNoRenamed] = "Die Datei konnte nicht umbenannt werden.";
                        myThumbnailControlText[ThumbnailControlErrorExists] = "Eine Datei mit diesem Namen ist schon vorhanden.";
                        myThumbnailControlText[ThumbnailControlPanelCheckedAchive] = "Archivierbar";
                        myThumbnailControlText[ThumbnailControlPanelCheckedAchiveTip] = "Die Datei kann archiviert werden.";
                        myThumbnailControlText[ThumbnailControlPanelCheckedHidden] = "Versteckt";
                        myThumbnailControlText[ThumbnailControlPanelCheckedHiddenTip] = "Die Datei ist bei einer gewöhnlichen Verzeichnisliste ausgeblendet.";
                        myThumbnailControlText[ThumbnailControlPanelCheckedNotContentIndexed] = "Nicht indizierbar";
                        myThumbnailControlText[ThumbnailControlPanelCheckedNotContentIndexedTip] = "Die Datei ist nicht für den Inhalt von Indexdiensten indiziert.";
                        myThumbnailControlText[ThumbnailControlPanelCheckedOffline] = "Nicht verfügbar";
                        myThumbnailControlText[ThumbnailControlPanelCheckedOfflineTip] = "Die Datei ist nicht sofort verfügbar.";
                        myThumbnailControlText[ThumbnailControlPanelCheckedReadOnly] = "Schreibgeschützt";
                        myThumbnailControlText[ThumbnailControlPanelCheckedReadOnlyTip] = "Die Datei kann nicht gelöscht werden.";
                        myThumbnailControlText[ThumbnailControlPanelCheckedSystem] = "System";
                        myThumbnailControlText[ThumbnailControlPanelCheckedSystemTip] = "Die Datei wird ausschließlich vom Betriebssystem verwendet.";
                        myThumbnailControlText[ThumbnailControlPanelCheckedTemporary] = "Temporär";
                        myThumbnailControlText[ThumbnailControlPanelCheckedTemporaryTip] = "Eine Datei, die für eine temporäre Speicherung verwendet wird.";
                        myThumbnailControlText[ThumbnailControlPanelCheckedReparsePoint] = "Analysepunkt";
                        myThumbnailControlText[ThumbnailControlPanelCheckedReparsePointTip] = "Um einen Analysepunkt mit einer Datei zu verknüpfen.";
                        myThumbnailControlText[ThumbnailControlPanelCheckedSparseFile] = "Freie Bereiche";
                        myThumbnailControlText[ThumbnailControlPanelCheckedSparseFileTip] = "Eine Datei, die viele Nullen besitzt kann so gekennzeichnet.";
                        myThumbnailControlText[ThumbnailControlPanelCheckedEncrypted] = "Verschlüsselt";
                        myThumbnailControlText[ThumbnailControlPanelCheckedEncryptedTip] = "Die Daten der Datei sind verschlüsselt.";
                        myThumbnailControlText[ThumbnailControlPanelCheckedCompressed] = "Komprimiert";
                        myThumbnailControlText[ThumbnailControlPanelCheckedCompressedTip] = "Die Daten der Datei sind komprimiert.";
                        myThumbnailControlText[ThumbnailControlPanelLabelFileSizeTip] = "Dateigröße";
                        myThumbnailControlText[ThumbnailControlColumnName] = "Name";
                        myThumbnailControlText[ThumbnailControlColumnSize] = "Größe";
                        myThumbnailControlText[ThumbnailControlColumnDate] = "Datum";
                        myThumbnailControlText[ThumbnailControlColumnTime] = "Zeit";
                        myThumbnailControlText[ThumbnailControlErrorAttribute] = "Das Attribute konnte nicht geändert werden.";
                        myThumbnailControlText[ThumbnailControlPanelLabelMultiCount] = "Dateien";
                        myThumbnailControlText[ThumbnailControlPanelLabelMultiCountTip] = "Anzahl der markierten Dateien";
                        myThumbnailControlText[ThumbnailControlPanelLabelMultiSizeTip] = "Größe der markierten Dateien";
                        myThumbnailControlText[ThumbnailControlErrorChangedTime] = "Die Zeit konnte nicht geändert werden.";
                        myThumbnailControlText[ThumbnailControlErrorNoInsertClipboard] = "Keine Ordner oder Dateien zum Einfügen vorhanden.";
                        myThumbnailControlText[ThumbnailControlErrorNoOpenFile] = "Die ausgewählte Datei konnte nicht geöffnet werden.";
                        myThumbnailControlText[ThumbnailControlErrorNoNewFile] = "Eine neue Datei konnte nicht anlegen werden.";
                        myThumbnailControlText[ThumbnailControlNewFileName] = "Neue Datei";
                        myThumbnailControlText[ThumbnailControlErrorNoDelete] = "Nur eine leere Datei kann gelöscht werden.";
                        myThumbnailControlText[ThumbnailControlToolTipHidePlayerButton] = "Player-Taste ausblenden";
                        myThumbnailControlText[ThumbnailControlToolTipHideExecuteButton] = "Ausführ-Taste ausblenden";
                        myThumbnailControlText[ThumbnailControlToolTipHideTitleText] = "Titeltext ausblenden";
                        myThumbnailControlText[ThumbnailControlToolTipShowPlayerButton] = "Player-Taste anzeigen";
                        myThumbnailControlText[ThumbnailControlToolTipShowExecuteButton] = "Ausführ-Taste anzeigen";
                        myThumbnailControlText[ThumbnailControlToolTipShowTitleText] = "Titeltext anzeigen";
                        myThumbnailControlText[ThumbnailControlToolTipImageSize] = "Bildgröße ändern";
                        myThumbnailControlText[ThumbnailControlToolTipImageCount] = "Anzahl der Videobilder ändern";
                        myThumbnailControlText[ThumbnailControlToolTipVideoHigh] = "Genaue Zeiten der Videobilder (langsam)";
                        myThumbnailControlText[ThumbnailControlToolTipVideoLow] = "Ungenaue Zeiten der Videobilder (schnell)";
                        myThumbnailControlText[ThumbnailControlGroupImage] = "Bilder";
                        myThumbnailControlText[ThumbnailControlGroupSymbol] = "Symbole";
                        myThumbnailControlText[ThumbnailControlGroupAnimate] = "Animationen";
                        myThumbnailControlText[ThumbnailControlGroupAudio] = "Audios";
                        myThumbnailControlText[ThumbnailControlGroupVideo] = "Videos";
                        myThumbnailControlText[ThumbnailControlGroupExecute] = "Ausführbare";
                        myThumbnailControlText[ThumbnailControlGroupLibrary] = "Bibliotheken";
                        myThumbnailControlText[ThumbnailControlGroupVarious] = "Verschiedene";
                        myThumbnailControlText[ThumbnailControlGroupDocument] = "Dokumente";
                        myThumbnailControlText[ThumbnailControlToolTipImageHigh] = "Bilder mit hoher Qualität erstellen";
                        myThumbnailControlText[ThumbnailControlToolTipImageLow] = "Bilder mit geringer Qualität erstellen";
                        break;
                    }
                // English fallback for the ThumbnailControl group, reached for any code other than
                // exactly "de".
                default: {
                        myThumbnailControlText[ThumbnailControlErrorNoRenamed] = "The file could not be renamed.";
                        myThumbnailControlText[ThumbnailControlErrorExists] = "A file with this name already exists.";
                        myThumbnailControlText[ThumbnailControlPanelCheckedAchive] = "Archive";
                        myThumbnailControlText[ThumbnailControlPanelCheckedAchiveTip] = "The file can be archived.";
                        myThumbnailControlText[ThumbnailControlPanelCheckedHidden] = "Hidden";
                        myThumbnailControlText[ThumbnailControlPanelCheckedHiddenTip] = "The file is hidden in an ordinary directory listing.";
                        myThumbnailControlText[ThumbnailControlPanelCheckedNotContentIndexed] = "Not indexed";
                        myThumbnailControlText[ThumbnailControlPanelCheckedNotContentIndexedTip] = "The file is not indicated for the contents of index services.";
                        myThumbnailControlText[ThumbnailControlPanelCheckedOffline] = "Offline";
                        myThumbnailControlText[ThumbnailControlPanelCheckedOfflineTip] = "The file is not immediately available.";
                        myThumbnailControlText[ThumbnailControlPanelCheckedReadOnly] = "Read only";
                        myThumbnailControlText[ThumbnailControlPanelCheckedReadOnlyTip] = "The file can not be deleted.";
                        myThumbnailControlText[ThumbnailControlPanelCheckedSystem] = "System";
                        myThumbnailControlText[ThumbnailControlPanelCheckedSystemTip] = "The file is used exclusively by the operating system.";
                        myThumbnailControlText[ThumbnailControlPanelCheckedTemporary] = "Temporary";
                        myThumbnailControlText[ThumbnailControlPanelCheckedTemporaryTip] = "A file that is used for temporary storage.";
                        myThumbnailControlText[ThumbnailControlPanelCheckedReparsePoint] = "Reparse point";
                        myThumbnailControlText[ThumbnailControlPanelCheckedReparsePointTip] = "To associate a reparse point with a file.";
                        myThumbnailControlText[ThumbnailControlPanelCheckedSparseFile] = "Sparse file";
                        myThumbnailControlText[ThumbnailControlPanelCheckedSparseFileTip] = "A file can have many zeros so marked.";
                        myThumbnailControlText[ThumbnailControlPanelCheckedEncrypted] = "Encrypted";
                        myThumbnailControlText[ThumbnailControlPanelCheckedEncryptedTip] = "The data in the file are encrypted.";
                        myThumbnailControlText[ThumbnailControlPanelCheckedCompressed] = "Compressed";
                        myThumbnailControlText[ThumbnailControlPanelCheckedCompressedTip] = "The data in the file is compressed.";
                        myThumbnailControlText[ThumbnailControlPanelLabelFileSizeTip] = "File Size";
                        myThumbnailControlText[ThumbnailControlColumnName] = "Name";
                        myThumbnailControlText[ThumbnailControlColumnSize] = "Size";
                        myThumbnailControlText[ThumbnailControlColumnDate] = "Date";
                        myThumbnailControlText[ThumbnailControlColumnTime] = "Time";
                        myThumbnailControlText[ThumbnailControlErrorAttribute] = "The attribute could not be changed.";
                        myThumbnailControlText[ThumbnailControlPanelLabelMultiCount] = "files";
                        myThumbnailControlText[ThumbnailControlPanelLabelMultiCountTip] = "Number of files selected";
                        myThumbnailControlText[ThumbnailControlPanelLabelMultiSizeTip] = "Size of selected files";
                        myThumbnailControlText[ThumbnailControlErrorChangedTime] = "The time could not be modified.";
                        myThumbnailControlText[ThumbnailControlErrorNoInsertClipboard] = "No folders or files available to paste.";
                        myThumbnailControlText[ThumbnailControlErrorNoOpenFile] = "The selected file could not be opened.";
                        myThumbnailControlText[ThumbnailControlErrorNoNewFile] = "A new file could not be create.";
                        myThumbnailControlText[ThumbnailControlNewFileName] = "New File";
                        myThumbnailControlText[ThumbnailControlErrorNoDelete] = "Only an empty file can be deleted.";
                        myThumbnailControlText[ThumbnailControlToolTipHidePlayerButton] = "Player-Button fade out";
                        myThumbnailControlText[ThumbnailControlToolTipHideExecuteButton] = "Execute-Button fade out";
                        myThumbnailControlText[ThumbnailControlToolTipHideTitleText] = "Hide title text";
                        myThumbnailControlText[ThumbnailControlToolTipShowPlayerButton] = "Show Player-Button";
                        myThumbnailControlText[ThumbnailControlToolTipShowExecuteButton] = "Show Execute-Button";
                        myThumbnailControlText[ThumbnailControlToolTipShowTitleText] = "Show title text";
                        myThumbnailControlText[ThumbnailControlToolTipImageSize] = "Change image resolution";
                        myThumbnailControlText[ThumbnailControlToolTipImageCount] = "Number of video images change";
                        myThumbnailControlText[ThumbnailControlToolTipVideoHigh] = "Exact times of the video images (slow)";
                        myThumbnailControlText[ThumbnailControlToolTipVideoLow] = "Inaccurate times of video images (fast)";
                        myThumbnailControlText[ThumbnailControlGroupImage] = "Pictures";
                        myThumbnailControlText[ThumbnailControlGroupSymbol] = "Symbole";
                        myThumbnailControlText[ThumbnailControlGroupAnimate] = "Animations";
                        myThumbnailControlText[ThumbnailControlGroupAudio] = "Audios";
                        myThumbnailControlText[ThumbnailControlGroupVideo] = "Videos";
                        myThumbnailControlText[ThumbnailControlGroupExecute] = "Executable";
                        myThumbnailControlText[ThumbnailControlGroupLibrary] = "Library";
                        myThumbnailControlText[ThumbnailControlGroupVarious] = "Various";
                        myThumbnailControlText[ThumbnailControlGroupDocument] = "Documents";
                        myThumbnailControlText[ThumbnailControlToolTipImageHigh] = "Create images of high quality";
                        myThumbnailControlText[ThumbnailControlToolTipImageLow] = "Create images with low quality";
                        break;
                    }
            }
        }
        /// <summary>
        /// Writes the 24 ThumbnailSaveWindow texts, indices 0 to 23, into the cached array, and
        /// allocates 30 slots when none exists. The pattern matches the other Set methods.
        /// </summary>
        private static void SetThumbnailSaveWindowText() {
            string[] myThumbnailSaveWindowText;
            myThumbnailSaveWindowText = MyThumbnailSaveWindowText;
            if( myThumbnailSaveWindowText == null ) {
                myThumbnailSaveWindowText = new string[30];
                MyThumbnailSaveWindowText = myThumbnailSaveWindowText;
            }
            // "de" selects German; anything else, null included, selects English. Both branches
            // assign indices 0 to 23 in constant order.
            switch( MyTwoLetterISOLanguageName ) {
                case "de": {
                        myThumbnailSaveWindowText[ThumbnailSaveWindowGroupBackup] = "Sicherungskopie";
                        myThumbnailSaveWindowText[ThumbnailSaveWindowGroupFileSize] = "Dateigröße";
                        myThumbnailSaveWindowText[ThumbnailSaveWindowGroupFilePath] = "Dateipfad";
                        myThumbnailSaveWindowText[ThumbnailSaveWindowGroupFileName] = "Dateiname";
                        myThumbnailSaveWindowText[ThumbnailSaveWindowTipButtonFolder] = "Einen Ordner auswählen oder erstellen.";
                        myThumbnailSaveWindowText[ThumbnailSaveWindowTipButtonFile] = "Eine Datei auswählen.";
                        myThumbnailSaveWindowText[ThumbnailSaveWindowTipButtonRefresh] = "Die Dateigröße anzeigen.";
                        myThumbnailSaveWindowText[ThumbnailSaveWindowColumnName] = "Name";
                        myThumbnailSaveWindowText[ThumbnailSaveWindowColumnDescription] = "Beschreibung";
                        myThumbnailSaveWindowText[ThumbnailSaveWindowButtonSave] = "Speichern";
                        myThumbnailSaveWindowText[ThumbnailSaveWindowCheckedBackup] = "erstellen";
                        myThumbnailSaveWindowText[ThumbnailSaveWindowTipCheckedBackup] = "Die vorhandene Datei umbenennen.";
                        myThumbnailSaveWindowText[ThumbnailSaveWindowLabelBackup] = "Bezeichnung";
                        myThumbnailSaveWindowText[ThumbnailSaveWindowTipLabelBackup] = "Der Dateiname wird um die Bezeichnung erweitert.";
                        myThumbnailSaveWindowText[ThumbnailSaveWindowLabelSizeUnknown] = "unbekannt";
                        myThumbnailSaveWindowText[ThumbnailSaveWindowTipLabelSize] = "Voraussichtliche Dateigröße";
                        myThumbnailSaveWindowText[ThumbnailSaveWindowCheckedSplit] = "aufteilen";
                        myThumbnailSaveWindowText[ThumbnailSaveWindowTipCheckedSplit] = "Die Datei wird in die angegebenen Megabytes aufgeteilt.";
                        myThumbnailSaveWindowText[ThumbnailSaveWindowNewDocument] = "Neues Dokument";
                        myThumbnailSaveWindowText[ThumbnailSaveWindowNewMusic] = "Neue Musik";
                        myThumbnailSaveWindowText[ThumbnailSaveWindowNewPictures] = "Neues Bild";
                        myThumbnailSaveWindowText[ThumbnailSaveWindowNewFile] = "Neue Datei";
                        myThumbnailSaveWindowText[ThumbnailSaveWindowBackupName] = "Kopie";
                        myThumbnailSaveWindowText[ThumbnailSaveWindowBackupError] = "Die vorhandene Datei konnte nicht umbenannt werden.";
                        break;
                    }
                default: {
                        myThumbnailSaveWindowText[ThumbnailSaveWindowGroupBackup] = "Backup";
                        myThumbnailSaveWindowText[ThumbnailSaveWindowGroupFileSize] = "Filesize";
                        myThumbnailSaveWindowText[ThumbnailSaveWindowGroupFilePath] = "Filepath";
                        myThumbnailSaveWindowText[ThumbnailSaveWindowGroupFileName] = "Filename";
                        myThumbnailSaveWindowText[ThumbnailSaveWindowTipButtonFolder] = "Choose or create a folder.";
                        myThumbnailSaveWindowText[ThumbnailSaveWindowTipButtonFile] = "Choose a file.";
                        myThumbnailSaveWindowText[ThumbnailSaveWindowTipButtonRefresh] = "Show the size of the file in bytes.";
                        myThumbnailSaveWindowText[ThumbnailSaveWindowColumnName] = "Name";
                        myThumbnailSaveWindowText[ThumbnailSaveWindowColumnDescription] = "Description";
                        myThumbnailSaveWindowText[ThumbnailSaveWindowButtonSave] = "Save";
                        myThumbnailSaveWindowText[ThumbnailSaveWindowCheckedBackup] = "create";
                        myThumbnailSaveWindowText[ThumbnailSaveWindowTipCheckedBackup] = "Rename the existing file.";
                        myThumbnailSaveWindowText[ThumbnailSaveWindowLabelBackup] = "Designation";
                        myThumbnailSaveWindowText[ThumbnailSaveWindowTipLabelBackup] = "The file name is added to the designation.";
                        myThumbnailSaveWindowText[ThumbnailSaveWindowLabelSizeUnknown] = "unknown";
                        myThumbnailSaveWindowText[ThumbnailSaveWindowTipLabelSize] = "Estimated Filesize";
                        myThumbnailSaveWindowText[ThumbnailSaveWindowCheckedSplit] = "split up";
                        myThumbnailSaveWindowText[ThumbnailSaveWindowTipCheckedSplit] = "The file is split into the specified megabytes.";
                        myThumbnailSaveWindowText[ThumbnailSaveWindowNewDocument] = "New Document";
                        myThumbnailSaveWindowText[ThumbnailSaveWindowNewMusic] = "New Music";
                        myThumbnailSaveWindowText[ThumbnailSaveWindowNewPictures] = "New Picture";
                        myThumbnailSaveWindowText[ThumbnailSaveWindowNewFile] = "New File";
                        myThumbnailSaveWindowText[ThumbnailSaveWindowBackupName] = "Copy";
                        myThumbnailSaveWindowText[ThumbnailSaveWindowBackupError] = "The existing file could not be renamed.";
                        break;
                    }
            }
        }

        /// <summary>
        /// Writes the 10 FileOpenWindow texts, indices 0 to 9, into the cached array, and allocates
        /// 15 slots when none exists.
        /// </summary>
        private static void SetFileOpenWindowText() {
            string[] myFileOpenWindowText;
            myFileOpenWindowText = MyFileOpenWindowText;
            if( myFileOpenWindowText == null ) {
                myFileOpenWindowText = new string[15];
                MyFileOpenWindowText = myFileOpenWindowText;
            }
            // Both branches assign all ten indices. Slots 10 to 14 of the array remain null in
            // either language.
            switch( MyTwoLetterISOLanguageName ) {
                case "de": {
                        myFileOpenWindowText[FileOpenWindowButtonOpen] = "Öffnen";
                        myFileOpenWindowText[FileOpenWindowButtonCancel] = "Abbrechen";
                        myFileOpenWindowText[FileOpenWindowButtonTipNew] = "Neuer Eintrag";
                        myFileOpenWindowText[FileOpenWindowButtonTipChange] = "Eintrag ändern";
                        myFileOpenWindowText[FileOpenWindowButtonTipRemove] = "Eintrag löschen";
                        myFileOpenWindowText[FileOpenWindowButtonTipCopy] = "Alle Einträge oder der ausgewählte Eintrag in die Zwischenablage kopieren.";
                        myFileOpenWindowText[FileOpenWindowButtonTipInsert] = "Alle Einträge aus der Zwischenablage einfügen.";
                        myFileOpenWindowText[FileOpenWindowButtonTipApply] = "Übernehmen";
                        myFileOpenWindowText[FileOpenWindowListItemDefault] = "Standardprogramm";
                        myFileOpenWindowText[FileOpenWindowMessageQuestionApply] = "Sollen die Änderungen übernommen werden?";
                        break;
                    }
                default: {
                        myFileOpenWindowText[FileOpenWindowButtonOpen] = "Open";
                        myFileOpenWindowText[FileOpenWindowButtonCancel] = "Cancel";
                        myFileOpenWindowText[FileOpenWindowButtonTipNew] = "New entry";
                        myFileOpenWindowText[FileOpenWindowButtonTipChange] = "Edit entry";
                        myFileOpenWindowText[FileOpenWindowButtonTipRemove] = "Delete entry";
                        myFileOpenWindowText[FileOpenWindowButtonTipCopy] = "Copy all entries or the selected entry to the clipboard.";
                        myFileOpenWindowText[FileOpenWindowButtonTipInsert] = "Insert all entries from the clipboard.";
                        myFileOpenWindowText[FileOpenWindowButtonTipApply] = "Apply";
                        myFileOpenWindowText[FileOpenWindowListItemDefault] = "Default program";
                        myFileOpenWindowText[FileOpenWindowMessageQuestionApply] = "Should the changes be accepted?";
                        break;
                    }
            }
        }

        /// <summary>
        /// Writes the 15 FileOpenSettingWindow texts, indices 0 to 14. Unlike the other Set
        /// methods, it sizes the array from its last constant, so the array has no null tail.
        /// </summary>
        private static void SetFileOpenSettingWindowText() {
            string[] myFileOpenSettingWindowText;
            myFileOpenSettingWindowText = MyFileOpenSettingWindowText;
            if( myFileOpenSettingWindowText == null ) {
                // FileOpenSettingWindowButtonTipExecute is 14, so the array length is 15: one slot
                // for each index from 0 to 14.
                myFileOpenSettingWindowText = new string[FileOpenSettingWindowButtonTipExecute + 1];
                MyFileOpenSettingWindowText = myFileOpenSettingWindowText;
            }
            // Same language choice as the other groups. Each branch writes indices 0 to 14, so
            // every slot of this array holds a text after the call.
            switch( MyTwoLetterISOLanguageName ) {
                case "de": {
                        myFileOpenSettingWindowText[FileOpenSettingWindowLabelDescription] = "Beschreibung";
                        myFileOpenSettingWindowText[FileOpenSettingWindowTipDescription] = "Beschreibung beim Öffnen. Kann folgende Kürzel enthalten:";
                        myFileOpenSettingWindowText[FileOpenSettingWindowLabelExecute] = "Programm";
                        myFileOpenSettingWindowText[FileOpenSettingWindowTipExecute] = "Das Programm mit dem, die Datei geöffnet werden soll.";
                        myFileOpenSettingWindowText[FileOpenSettingWindowLabelCommand] = "Kommandozeile";
                        myFileOpenSettingWindowText[FileOpenSettingWindowTipCommand] = "Die Kommandozeile angibt an, wie und welche Datei geöffnet werden soll. Muss eines der folgenden Kürzel enthalten:";
                        myFileOpenSettingWindowText[FileOpenSettingWindowLabelHelpA] = "Beispiel";
                        myFileOpenSettingWindowText[FileOpenSettingWindowLabelHelpB] = "Dateipfad";
                        myFileOpenSettingWindowText[FileOpenSettingWindowLabelHelpC] = "Verzeichnis";
                        myFileOpenSettingWindowText[FileOpenSettingWindowLabelHelpD] = "Dateiname";
                        myFileOpenSettingWindowText[FileOpenSettingWindowLabelHelpE] = "Dateierweiterung";
                        myFileOpenSettingWindowText[FileOpenSettingWindowLabelHelpF] = "Kommandozeile";
                        myFileOpenSettingWindowText[FileOpenSettingWindowButtonApply] = "Übernehmen";
                        myFileOpenSettingWindowText[FileOpenSettingWindowButtonCancel] = "Abbrechen";
                        myFileOpenSettingWindowText[FileOpenSettingWindowButtonTipExecute] = "Eine Programmdatei auswählen";
                        break;
                    }
                default: {
                        myFileOpenSettingWindowText[FileOpenSettingWindowLabelDescription] = "Description";
                        myFileOpenSettingWindowText[FileOpenSettingWindowTipDescription] = "Description when opening. Can contain the following codes:";
                        myFileOpenSettingWindowText[FileOpenSettingWindowLabelExecute] = "Program";
                        myFileOpenSettingWindowText[FileOpenSettingWindowTipExecute] = "The Program to be opened with the file.";
                        myFileOpenSettingWindowText[FileOpenSettingWindowLabelCommand] = "Command line";
                        myFileOpenSettingWindowText[FileOpenSettingWindowTipCommand] = "A Command line that specifies how and which file should be opened. Do one of the following codes contain:";
                        myFileOpenSettingWindowText[FileOpenSettingWindowLabelHelpA] = "Example";
                        myFileOpenSettingWindowText[FileOpenSettingWindowLabelHelpB] = "File path";
                        myFileOpenSettingWindowText[FileOpenSettingWindowLabelHelpC] = "Folder path";
                        myFileOpenSettingWindowText[FileOpenSettingWindowLabelHelpD] = "File name";
                        myFileOpenSettingWindowText[FileOpenSettingWindowLabelHelpE] = "File extension";
                        myFileOpenSettingWindowText[FileOpenSettingWindowLabelHelpF] = "Command line";
                        myFileOpenSettingWindowText[FileOpenSettingWindowButtonApply] = "Apply";
                        myFileOpenSettingWindowText[FileOpenSettingWindowButtonCancel] = "Cancel";
                        myFileOpenSettingWindowText[FileOpenSettingWindowButtonTipExecute] = "Select a program file";
                        break;
                    }
            }
        }

        /// <summary>
        /// Writes the 40 FolderControl texts, indices 0 to 39, into the cached array, and allocates
        /// 45 slots when none exists. The pattern matches SetThumbnailControlText, but the
        /// numbering from 18 on is this group's own.
        /// </summary>
        private static void SetFolderControlText() {
            string[] myFolderControlText;
            myFolderControlText = MyFolderControlText;
            if( myFolderControlText == null ) {
                // 45 slots for 40 constants, so slots 40 to 44 stay null and values up to 44 can
                // be added without resizing.
                myFolderControlText = new string[45];
                MyFolderControlText = myFolderControlText;
            }
            // Exact match on "de" selects German; any other code, null included, falls to the
            // English default. Both branches assign each index from 0 to 39.
            switch( MyTwoLetterISOLanguageName ) {
                case "de": {
                        myFolderControlText[FolderControlErrorNoRenamed] = "Der Ordner konnte nicht umbenannt werden.";
                        myFolderControlText[FolderControlErrorExists] = "Ein Ordner mit diesem Namen ist schon vorhanden.";
                        myFolderControlText[FolderControlPanelCheckedAchive] = "Archivierbar";
                        myFolderControlText[FolderControlPanelCheckedAchiveTip] = "Der Ordner kann archiviert werden.";
                        myFolderControlText[FolderControlPanelCheckedHidden] = "Versteckt";
                        myFolderControlText[FolderControlPanelCheckedHiddenTip] = "Der Ordner ist bei einer gewöhnlichen Verzeichnisliste ausgeblendet.";
                        myFolderControlText[FolderControlPanelCheckedNotContentIndexed] = "Nicht indizierbar";
                        myFolderControlText[FolderControlPanelCheckedNotContentIndexedTip] = "Das Verzeichnis ist nicht für den Inhalt von Indexdiensten indiziert.";
                        myFolderControlText[FolderControlPanelCheckedOffline] = "Nicht verfügbar";
                        myFolderControlText[FolderControlPanelCheckedOfflineTip] = "Das Verzeichnis ist nicht sofort verfügbar.";
                        myFolderControlText[FolderControlPanelCheckedReadOnly] = "Schreibgeschützt";
                        myFolderControlText[FolderControlPanelCheckedReadOnlyTip] = "Der Ordner kann nicht gelöscht werden.";
                        myFolderControlText[FolderControlPanelCheckedSystem] = "System";
                        myFolderControlText[FolderControlPanelCheckedSystemTip] = "Das Verzeichnis wird ausschließlich vom Betriebssystem verwendet.";
                        myFolderControlText[FolderControlPanelCheckedTemporary] = "Temporär";
                        myFolderControlText[FolderControlPanelCheckedTemporaryTip] = "Ein Verzeichnis, dass für die temporäre Speicherung verwendet wird.";
                        myFolderControlText[FolderControlPanelCheckedReparsePoint] = "Analysepunkt";
                        myFolderControlText[FolderControlPanelCheckedReparsePointTip] = "Um einen Analysepunkt mit einem Verzeichnis zu verknüpfen.";
                        myFolderControlText[FolderControlPanelLabelDirCountTip] = "Anzahl der Ordner";
                        myFolderControlText[FolderControlPanelLabelFileCountTip] = "Anzahl der Dateien";
                        myFolderControlText[FolderControlPanelLabelFileSizeTip] = "Gesamte Größe aller Dateien";
                        myFolderControlText[FolderControlPanelLabelVolumeFormatTip] = "Formatierung des Volumen";
                        myFolderControlText[FolderControlPanelLabelVolumeMaxSizeTip] = "Gesamter Speicherplatz";
                        myFolderControlText[FolderControlPanelLabelVolumeUseSizeTip] = "Belegter Speicherplatz";
                        myFolderControlText[FolderControlPanelLabelVolumeFreeSizeTip] = "Freier Speicherplatz";
                        myFolderControlText[FolderControlPanelLabelDirCount] = "Ordner";
                        myFolderControlText[FolderControlPanelLabelFileCount] = "Dateien";
                        myFolderControlText[FolderControlErrorAttribute] = "Das Attribute konnte nicht geändert werden.";
                        myFolderControlText[FolderControlDataTipName] = "Name ändern";
                        myFolderControlText[FolderControlNewFolderName] = "Neuer Ordner";
                        myFolderControlText[FolderControlErrorNewFolder] = "Ein neuer Ordner konnte nicht erstellt werden.";
                        myFolderControlText[FolderControlErrorNoDirFile] = "Keine Ordner oder Dateien zum Einfügen vorhanden.";
                        myFolderControlText[FolderControlErrorVolumeLabel] = "Der Name konnte nicht geändert werden.";
                        myFolderControlText[FolderControlErrorNoAdmin] = "Das Programm hat eventuell keine Administratorrechte.";
                        myFolderControlText[FolderControlErrorChangedTime] = "Die Zeit konnte nicht geändert werden.";
                        myFolderControlText[FolderControlPanelCheckedEncrypted] = "Verschlüsselt";
                        myFolderControlText[FolderControlPanelCheckedEncryptedTip] = "Die Dateien im Ordner sollen verschlüsselt sein.";
                        myFolderControlText[FolderControlPanelCheckedCompressed] = "Komprimiert";
                        myFolderControlText[FolderControlPanelCheckedCompressedTip] = "Die Dateien im Ordner sollen komprimiert sein.";
                        myFolderControlText[FolderControlErrorNoDelete] = "Nur ein leerer Ordner kann gelöscht werden.";
                        break;
                    }
                // English fallback for the FolderControl group. It lists the same 40 indices as
                // the German branch, so both languages fill the array to the same extent.
                default: {
                        myFolderControlText[FolderControlErrorNoRenamed] = "The folder could not be renamed.";
                        myFolderControlText[FolderControlErrorExists] = "A folder with this name already exists.";
                        myFolderControlText[FolderControlPanelCheckedAchive] = "Archive";
                        myFolderControlText[FolderControlPanelCheckedAchiveTip] = "The folder can be archived.";
                        myFolderControlText[FolderControlPanelCheckedHidden] = "Hidden";
                        myFolderControlText[FolderControlPanelCheckedHiddenTip] = "The folder is hidden in an ordinary directory listing.";
                        myFolderControlText[FolderControlPanelCheckedNotContentIndexed] = "Not indexed";
                        myFolderControlText[FolderControlPanelCheckedNotContentIndexedTip] = "The directory is not indicated for the contents of index services.";
                        myFolderControlText[FolderControlPanelCheckedOffline] = "Offline";
                        myFolderControlText[FolderControlPanelCheckedOfflineTip] = "The directory is not immediately available.";
                        myFolderControlText[FolderControlPanelCheckedReadOnly] = "Read only";
                        myFolderControlText[FolderControlPanelCheckedReadOnlyTip] = "The folder can not be deleted.";
                        myFolderControlText[FolderControlPanelCheckedSystem] = "System";
                        myFolderControlText[FolderControlPanelCheckedSystemTip] = "The directory is used exclusively by the operating system.";
                        myFolderControlText[FolderControlPanelCheckedTemporary] = "Temporary";
                        myFolderControlText[FolderControlPanelCheckedTemporaryTip] = "A directory that is used for temporary storage.";
                        myFolderControlText[FolderControlPanelCheckedReparsePoint] = "Reparse point";
                        myFolderControlText[FolderControlPanelCheckedReparsePointTip] = "To associate a reparse point to a directory.";
                        myFolderControlText[FolderControlPanelLabelDirCountTip] = "Number of folders";
                        myFolderControlText[FolderControlPanelLabelFileCountTip] = "Number of files";
                        myFolderControlText[FolderControlPanelLabelFileSizeTip] = "Total size of all files";
                        myFolderControlText[FolderControlPanelLabelVolumeFormatTip] = "Formatting of volume";
                        myFolderControlText[FolderControlPanelLabelVolumeMaxSizeTip] = "Total space";
                        myFolderControlText[FolderControlPanelLabelVolumeUseSizeTip] = "Used space";
                        myFolderControlText[FolderControlPanelLabelVolumeFreeSizeTip] = "Free Space";
                        myFolderControlText[FolderControlPanelLabelDirCount] = "Folder";
                        myFolderControlText[FolderControlPanelLabelFileCount] = "Files";
                        myFolderControlText[FolderControlErrorAttribute] = "The attribute could not be changed.";
                        myFolderControlText[FolderControlDataTipName] = "Change name";
                        myFolderControlText[FolderControlNewFolderName] = "New folder";
                        myFolderControlText[FolderControlErrorNewFolder] = "A new folder could not be created.";
                        myFolderControlText[FolderControlErrorNoDirFile] = "No folders or files available to paste.";
                        myFolderControlText[FolderControlErrorVolumeLabel] = "The name could not be changed.";
                        myFolderControlText[FolderControlErrorNoAdmin] = "The program may has no administrator rights.";
                        myFolderControlText[FolderControlErrorChangedTime] = "The time could not be modified.";
                        myFolderControlText[FolderControlPanelCheckedEncrypted] = "Encrypted";
                        myFolderControlText[FolderControlPanelCheckedEncryptedTip] = "The files in the folder will be encrypted.";
                        myFolderControlText[FolderControlPanelCheckedCompressed] = "Compressed";
                        myFolderControlText[FolderControlPanelCheckedCompressedTip] = "The files in the folder should be compressed.";
                        myFolderControlText[FolderControlErrorNoDelete] = "Only an empty folder can be deleted.";
                        break;
                    }
            }
        }
    }
}
