/*
 * Supplies the German or English interface strings for many windows and controls, chosen by a
 * two-letter language code held in one static field. Each window or control has a block of int
 * constants counting up from 0, and those constants are the indices into that group's string
 * array. A public static property hands out each array. On the first read it builds the array
 * through a private Set method, which allocates it and fills it from a switch on the code.
 * Assigning TwoLetterISOLanguageName drops every built array so the next read rebuilds it in the
 * new language, and the static constructor seeds the code from the current culture.
 */
namespace TDDrawUser
{
    using System.Globalization;

    /// <summary>
    /// Every member is static, so the process has one language code and one cached array per group,
    /// shared by all callers. Only the code "de" selects German. Every other value takes the
    /// English default branch of each switch, including "en", unsupported codes, null and a
    /// differently cased "DE". Unwritten array slots hold null, so reading a spare index past a
    /// group's last constant gives null rather than an exception.
    /// </summary>
    public class TDDrawControlLanguage
    {
        // Text of the MainControl Class
        public const int MainControlButtonClose = 0;
        /// <summary>
        /// Each constant in a group is the previous one plus 1, so MainControl runs Close 0, Max 1,
        /// Norm 2, Min 3, and so on up to ScrollDown at 13. Inserting a constant in the middle
        /// renumbers all later ones. The Set methods index only by name, so they follow the change.
        /// The array length in SetMainControlText is the literal 15, though, which leaves room for
        /// only one more index, 14, before an assignment throws IndexOutOfRangeException.
        /// </summary>
        public const int MainControlButtonMax = MainControlButtonClose + 1;
        public const int MainControlButtonNorm = MainControlButtonMax + 1;
        public const int MainControlButtonMin = MainControlButtonNorm + 1;
        public const int MainControlButtonExpanded = MainControlButtonMin + 1;
        /// <summary>
        /// Expanded is 4 and Reduction 5, then ShowFrame 6, HideFrame 7, Run 8 and Pause 9; each of
        /// these opposing pairs keeps two separate slots with two separate strings.
        /// </summary>
        public const int MainControlButtonReduction = MainControlButtonExpanded + 1;
        public const int MainControlButtonShowFrame = MainControlButtonReduction + 1;
        public const int MainControlButtonHideFrame = MainControlButtonShowFrame + 1;
        public const int MainControlButtonRun = MainControlButtonHideFrame + 1;
        public const int MainControlButtonPause = MainControlButtonRun + 1;
        public const int MainControlButtonHelp = MainControlButtonPause + 1;
        public const int MainControlButtonApply = MainControlButtonHelp + 1;
        public const int MainControlButtonScrollUp = MainControlButtonApply + 1;
        /// <summary>
        /// ScrollDown, 13, is the highest MainControl index and the last one written in both
        /// branches of SetMainControlText, so slot 14 of the 15-element array is never filled and
        /// reads as null.
        /// </summary>
        public const int MainControlButtonScrollDown = MainControlButtonScrollUp + 1;

        // Text of the MessageWindow Class
        public const int MessageWindowButtonOK = 0;
        /// <summary>
        /// MessageWindow indices restart at 0 with the OK button, so their numbers overlap those of
        /// every other group. The compiler accepts any int as an index into any of the arrays. A
        /// MessageWindow constant used on ExchangeWindowText therefore silently returns an
        /// unrelated string, so each constant belongs only with its own group's array.
        /// </summary>
        public const int MessageWindowButtonCancel = MessageWindowButtonOK + 1;
        public const int MessageWindowButtonYes = MessageWindowButtonCancel + 1;
        public const int MessageWindowButtonNo = MessageWindowButtonYes + 1;
        public const int MessageWindowButtonAbort = MessageWindowButtonNo + 1;
        public const int MessageWindowButtonRetry = MessageWindowButtonAbort + 1;
        public const int MessageWindowButtonIgnore = MessageWindowButtonRetry + 1;
        /// <summary>
        /// Titles begin at 7, right after the seven button captions 0 to 6, and run through
        /// TitelMessage at 12.
        /// </summary>
        public const int MessageWindowTitelError = MessageWindowButtonIgnore + 1;
        public const int MessageWindowTitelQuestion = MessageWindowTitelError + 1;
        public const int MessageWindowTitelWarning = MessageWindowTitelQuestion + 1;
        public const int MessageWindowTitelInformation = MessageWindowTitelWarning + 1;
        public const int MessageWindowTitelExclamation = MessageWindowTitelInformation + 1;
        public const int MessageWindowTitelMessage = MessageWindowTitelExclamation + 1;
        /// <summary>
        /// The symbol tooltips take 13 to 17, one for each title kind except TitelMessage, which
        /// has no tooltip index of its own.
        /// </summary>
        public const int MessageWindowTipSymbolError = MessageWindowTitelMessage + 1;
        public const int MessageWindowTipSymbolQuestion = MessageWindowTipSymbolError + 1;
        public const int MessageWindowTipSymbolWarning = MessageWindowTipSymbolQuestion + 1;
        public const int MessageWindowTipSymbolInformation = MessageWindowTipSymbolWarning + 1;
        public const int MessageWindowTipSymbolExclamation = MessageWindowTipSymbolInformation + 1;
        /// <summary>
        /// CheckedShowAgain, 18, closes the group; SetMessageWindowText allocates 20 slots, so
        /// index 19 is never written and reads as null.
        /// </summary>
        public const int MessageWindowCheckedShowAgain = MessageWindowTipSymbolExclamation + 1;

        // Text of the ExchangeWindow Class
        public const int ExchangeWindowActionMove = 0;
        /// <summary>
        /// ExchangeWindow indices run from ActionMove at 0 to ButtonOK at 34, 35 strings in all.
        /// The nine action names take 0 to 8, and ButtonCancel, Repeat and Extend take 11 to 13.
        /// Titel and ButtonOK come last as 33 and 34, so the button indices are not contiguous.
        /// </summary>
        public const int ExchangeWindowActionCopy = ExchangeWindowActionMove + 1;
        public const int ExchangeWindowActionDelete = ExchangeWindowActionCopy + 1;
        public const int ExchangeWindowActionRecycle = ExchangeWindowActionDelete + 1;
        public const int ExchangeWindowActionDestroy = ExchangeWindowActionRecycle + 1;
        public const int ExchangeWindowActionRename = ExchangeWindowActionDestroy + 1;
        public const int ExchangeWindowActionRetime = ExchangeWindowActionRename + 1;
        public const int ExchangeWindowActionResize = ExchangeWindowActionRetime + 1;
        public const int ExchangeWindowActionVirtual = ExchangeWindowActionResize + 1;
        /// <summary>
        /// The two pause summaries sit at 9 and 10, between the action names and the buttons.
        /// </summary>
        public const int ExchangeWindowInfoPauseNoError = ExchangeWindowActionVirtual + 1;
        public const int ExchangeWindowInfoPauseError = ExchangeWindowInfoPauseNoError + 1;
        public const int ExchangeWindowButtonCancel = ExchangeWindowInfoPauseError + 1;
        public const int ExchangeWindowButtonRepeat = ExchangeWindowButtonCancel + 1;
        public const int ExchangeWindowButtonExtend = ExchangeWindowButtonRepeat + 1;
        /// <summary>
        /// The three check-box captions take 14 to 16, and the four tooltip strings that follow
        /// take 17 to 20.
        /// </summary>
        public const int ExchangeWindowCheckedDirectoryOverride = ExchangeWindowButtonExtend + 1;
        public const int ExchangeWindowCheckedFileOverride = ExchangeWindowCheckedDirectoryOverride + 1;
        public const int ExchangeWindowCheckedMaxFreeSize = ExchangeWindowCheckedFileOverride + 1;
        public const int ExchangeWindowTextTipInfo = ExchangeWindowCheckedMaxFreeSize + 1;
        public const int ExchangeWindowTextTipCount = ExchangeWindowTextTipInfo + 1;
        public const int ExchangeWindowTextTipSize = ExchangeWindowTextTipCount + 1;
        public const int ExchangeWindowTextTipMaxSize = ExchangeWindowTextTipSize + 1;
        /// <summary>
        /// Column headers run from ColumnName at 21 to ColumnMessage at 25, five columns in
        /// declaration order.
        /// </summary>
        public const int ExchangeWindowColumnName = ExchangeWindowTextTipMaxSize + 1;
        public const int ExchangeWindowColumnAction = ExchangeWindowColumnName + 1;
        public const int ExchangeWindowColumnSource = ExchangeWindowColumnAction + 1;
        public const int ExchangeWindowColumnDest = ExchangeWindowColumnSource + 1;
        public const int ExchangeWindowColumnMessage = ExchangeWindowColumnDest + 1;
        /// <summary>
        /// InfoPause, InfoEnd and InfoError are 26, 27 and 28. Their texts are fragments: the first
        /// two end with a comma and a space, and the third starts with a space.
        /// </summary>
        public const int ExchangeWindowTextInfoPause = ExchangeWindowColumnMessage + 1;
        public const int ExchangeWindowTextInfoEnd = ExchangeWindowTextInfoPause + 1;
        public const int ExchangeWindowTextInfoError = ExchangeWindowTextInfoEnd + 1;
        /// <summary>
        /// The four recycle messages take 29 to 32; unlike the ExchangeThread messages they end
        /// with a period and carry no trailing space.
        /// </summary>
        public const int ExchangeWindowRecycleFileError = ExchangeWindowTextInfoError + 1;
        public const int ExchangeWindowRecycleFileNoExits = ExchangeWindowRecycleFileError + 1;
        public const int ExchangeWindowRecycleDirectoryError = ExchangeWindowRecycleFileNoExits + 1;
        public const int ExchangeWindowRecycleDirectoryNoExits = ExchangeWindowRecycleDirectoryError + 1;
        public const int ExchangeWindowTitel = ExchangeWindowRecycleDirectoryNoExits + 1;
        /// <summary>
        /// ButtonOK, 34, is the top ExchangeWindow index; SetExchangeWindowText allocates 40 slots,
        /// so 35 to 39 stay null and five more constants would still fit.
        /// </summary>
        public const int ExchangeWindowButtonOK = ExchangeWindowTitel + 1;

        // Text of the ExchangeThread Class
        public const int ExchangeThreadSourceDirectoryNoExits = 0;
        /// <summary>
        /// ExchangeThread indices start at 0 with SourceDirectoryNoExits and end at VolumeNoMemory,
        /// 40, making 41 messages. The values follow declaration order, not the source-then-target
        /// order of the assignments in SetExchangeThreadText. So SourceCanChange is 1 while
        /// SourceFileNoExits is 26.
        /// </summary>
        public const int ExchangeThreadSourceCanChange = ExchangeThreadSourceDirectoryNoExits + 1;
        public const int ExchangeThreadDestPathNoExits = ExchangeThreadSourceCanChange + 1;
        public const int ExchangeThreadDestCanChange = ExchangeThreadDestPathNoExits + 1;
        public const int ExchangeThreadDestDirectoryExitsCombine = ExchangeThreadDestCanChange + 1;
        public const int ExchangeThreadDirectoryExitsCombine = ExchangeThreadDestDirectoryExitsCombine + 1;
        public const int ExchangeThreadDirectoryNoCreate = ExchangeThreadDirectoryExitsCombine + 1;
        public const int ExchangeThreadDirectoryNoCreateNoMemory = ExchangeThreadDirectoryNoCreate + 1;
        public const int ExchangeThreadDirectoryNoDelete = ExchangeThreadDirectoryNoCreateNoMemory + 1;
        public const int ExchangeThreadFileExitsOverride = ExchangeThreadDirectoryNoDelete + 1;
        public const int ExchangeThreadFileNoMove = ExchangeThreadFileExitsOverride + 1;
        public const int ExchangeThreadFileNoDelete = ExchangeThreadFileNoMove + 1;
        public const int ExchangeThreadDestVolumeReadOnly = ExchangeThreadFileNoDelete + 1;
        /// <summary>
        /// Volume (13), Available (15) and Need (16) hold only a label ending in "= " and contain
        /// no figure; any value shown after them comes from elsewhere.
        /// </summary>
        public const int ExchangeThreadVolume = ExchangeThreadDestVolumeReadOnly + 1;
        public const int ExchangeThreadDestVolumeNoMemoryMax = ExchangeThreadVolume + 1;
        public const int ExchangeThreadAvailable = ExchangeThreadDestVolumeNoMemoryMax + 1;
        public const int ExchangeThreadNeed = ExchangeThreadAvailable + 1;
        /// <summary>
        /// DirectoryNoExits, 17, is a different slot from SourceDirectoryNoExits at 0: this one
        /// ends with a path label, the other starts with the source prefix.
        /// </summary>
        public const int ExchangeThreadDirectoryNoExits = ExchangeThreadNeed + 1;
        public const int ExchangeThreadDirectoryNoRename = ExchangeThreadDirectoryNoExits + 1;
        public const int ExchangeThreadFileNoRename = ExchangeThreadDirectoryNoRename + 1;
        public const int ExchangeThreadFileNoDestroy = ExchangeThreadFileNoRename + 1;
        public const int ExchangeThreadDestDirectoryNoRenameExits = ExchangeThreadFileNoDestroy + 1;
        public const int ExchangeThreadDestDirectoryNoRename = ExchangeThreadDestDirectoryNoRenameExits + 1;
        public const int ExchangeThreadDestFileNoRetime = ExchangeThreadDestDirectoryNoRename + 1;
        public const int ExchangeThreadDestFileExitsNoDelete = ExchangeThreadDestFileNoRetime + 1;
        public const int ExchangeThreadDestFileExitsOverride = ExchangeThreadDestFileExitsNoDelete + 1;
        /// <summary>
        /// The source-file messages start at 26 and run to 28, break at DestVolumeNoMemory 29 and
        /// the two target-file entries, and resume at 32 to 35.
        /// </summary>
        public const int ExchangeThreadSourceFileNoExits = ExchangeThreadDestFileExitsOverride + 1;
        public const int ExchangeThreadSourceFileNoMove = ExchangeThreadSourceFileNoExits + 1;
        public const int ExchangeThreadSourceFileNoRead = ExchangeThreadSourceFileNoMove + 1;
        public const int ExchangeThreadDestVolumeNoMemory = ExchangeThreadSourceFileNoRead + 1;
        public const int ExchangeThreadDestFileNoCreate = ExchangeThreadDestVolumeNoMemory + 1;
        public const int ExchangeThreadDestFileNoCopy = ExchangeThreadDestFileNoCreate + 1;
        public const int ExchangeThreadSourceFileNoDelete = ExchangeThreadDestFileNoCopy + 1;
        public const int ExchangeThreadSourceFileNoRename = ExchangeThreadSourceFileNoDelete + 1;
        public const int ExchangeThreadSourceFileNoOpen = ExchangeThreadSourceFileNoRename + 1;
        public const int ExchangeThreadSourceFileNoDestroy = ExchangeThreadSourceFileNoOpen + 1;
        public const int ExchangeThreadDestFileNoRenameExits = ExchangeThreadSourceFileNoDestroy + 1;
        public const int ExchangeThreadDestFileNoRename = ExchangeThreadDestFileNoRenameExits + 1;
        public const int ExchangeThreadDestFileNoResize = ExchangeThreadDestFileNoRename + 1;
        public const int ExchangeThreadDestDirectoryNoCreate = ExchangeThreadDestFileNoResize + 1;
        /// <summary>
        /// VolumeNoMemory, 40, is the highest ExchangeThread index. The array length comes from
        /// MainInfoSettingPanelMessageErrorLanguageSaveInstall, which is 45, so slots 41 to 44 stay
        /// null. This index must stay below that constant. Adding or removing setting-panel
        /// constants ahead of it changes this array's length as well.
        /// </summary>
        public const int ExchangeThreadVolumeNoMemory = ExchangeThreadDestDirectoryNoCreate + 1;

        // Text of the ImageGroup Class
        public const int ImageGroupButtonPlay = 0;
        /// <summary>
        /// ImageGroup indices go from ButtonPlay at 0 to TipThumbnail at 23, 24 strings. Opposing
        /// states each have their own slot, for example MuteOn/MuteOff at 3 and 4, Repeat/NoRepeat
        /// at 7 and 8, and Orginal/NoOrginal at 9 and 10. SetImageGroupText allocates 30, leaving
        /// 24 to 29 null.
        /// </summary>
        public const int ImageGroupButtonPause = ImageGroupButtonPlay + 1;
        public const int ImageGroupButtonStop = ImageGroupButtonPause + 1;
        public const int ImageGroupButtonMuteOn = ImageGroupButtonStop + 1;
        public const int ImageGroupButtonMuteOff = ImageGroupButtonMuteOn + 1;
        public const int ImageGroupButtonNext = ImageGroupButtonMuteOff + 1;
        public const int ImageGroupButtonPreview = ImageGroupButtonNext + 1;
        public const int ImageGroupButtonRepeat = ImageGroupButtonPreview + 1;
        public const int ImageGroupButtonNoRepeat = ImageGroupButtonRepeat + 1;
        public const int ImageGroupButtonOrginal = ImageGroupButtonNoRepeat + 1;
        public const int ImageGroupButtonNoOrginal = ImageGroupButtonOrginal + 1;
        public const int ImageGroupButtonColor = ImageGroupButtonNoOrginal + 1;
        public const int ImageGroupButtonNextStep = ImageGroupButtonColor + 1;
        public const int ImageGroupButtonPreviewStep = ImageGroupButtonNextStep + 1;
        public const int ImageGroupButtonVolumePos = ImageGroupButtonPreviewStep + 1;
        public const int ImageGroupButtonVolumeNeg = ImageGroupButtonVolumePos + 1;
        public const int ImageGroupButtonClose = ImageGroupButtonVolumeNeg + 1;
        /// <summary>
        /// The tooltip entries start at 17 with TipGroupExpand, right after ButtonClose at 16, and
        /// run to TipThumbnail at 23.
        /// </summary>
        public const int ImageGroupTipGroupExpand = ImageGroupButtonClose + 1;
        public const int ImageGroupTipToolExpand = ImageGroupTipGroupExpand + 1;
        public const int ImageGroupTipGroupReduce = ImageGroupTipToolExpand + 1;
        public const int ImageGroupTipToolReduce = ImageGroupTipGroupReduce + 1;
        public const int ImageGroupTipColumn = ImageGroupTipToolReduce + 1;
        public const int ImageGroupTipList = ImageGroupTipColumn + 1;
        /// <summary>
        /// TipThumbnail, 23, is the top index of the group and the last slot written in both
        /// branches of SetImageGroupText.
        /// </summary>
        public const int ImageGroupTipThumbnail = ImageGroupTipList + 1;

        // Text of the VlaueControlClass

        public const int ValueControlButtonMax = 0;
        /// <summary>
        /// ValueControl indices are Max 0, Min 1, NegStep 2, PosStep 3, Select 4 and Default 5. The
        /// array in SetValueControlText has 10 slots, so 6 to 9 are spare and read as null.
        /// </summary>
        public const int ValueControlButtonMin = ValueControlButtonMax + 1;
        public const int ValueControlButtonNegStep = ValueControlButtonMin + 1;
        public const int ValueControlButtonPosStep = ValueControlButtonNegStep + 1;
        public const int ValueControlButtonSelect = ValueControlButtonPosStep + 1;
        public const int ValueControlButtonDefault = ValueControlButtonSelect + 1;

        // Text of the PassControlClass
        public const int PassControlTipPassVisible = 0;
        /// <summary>
        /// PassControl indices run from TipPassVisible at 0 to TextPassShow at 9, ten strings. This
        /// group's array length is derived from one of its own constants rather than a literal:
        /// SetPassControlText allocates PassControlTipSettingDownUp + 2.
        /// </summary>
        public const int PassControlTipPassInsert = PassControlTipPassVisible + 1;
        public const int PassControlTipPassRemove = PassControlTipPassInsert + 1;
        public const int PassControlTipSettingASCII = PassControlTipPassRemove + 1;
        public const int PassControlTipSettingMove = PassControlTipSettingASCII + 1;
        public const int PassControlTipSettingTime = PassControlTipSettingMove + 1;
        public const int PassControlTipSettingCursor = PassControlTipSettingTime + 1;
        public const int PassControlTipSettingExit = PassControlTipSettingCursor + 1;
        /// <summary>
        /// DownUp is 8, so the length expression gives 8 + 2 = 10 slots, exactly enough for indices
        /// 0 to 9.
        /// </summary>
        public const int PassControlTipSettingDownUp = PassControlTipSettingExit + 1;
        /// <summary>
        /// TextPassShow, 9, is DownUp + 1 and the last slot the length covers. A constant added
        /// after it would get index 10, and its assignment would throw IndexOutOfRangeException
        /// unless the length expression grows too.
        /// </summary>
        public const int PassControlTextPassShow = PassControlTipSettingDownUp + 1;

        // Text of the FileSaveWindow Class
        public const int FileSaveWindowFolderLabel = 0;
        /// <summary>
        /// FileSaveWindow indices run from FolderLabel at 0 to ColumnDescription at 12. That is
        /// thirteen strings in a 15-slot array, so 13 and 14 stay null.
        /// </summary>
        public const int FileSaveWindowTipFolderLabel = FileSaveWindowFolderLabel + 1;
        public const int FileSaveWindowTipFolderButton = FileSaveWindowTipFolderLabel + 1;
        public const int FileSaveWindowFileLabel = FileSaveWindowTipFolderButton + 1;
        public const int FileSaveWindowTipFileLabel = FileSaveWindowFileLabel + 1;
        public const int FileSaveWindowTipFileButton = FileSaveWindowTipFileLabel + 1;
        public const int FileSaveWindowSaveButton = FileSaveWindowTipFileButton + 1;
        public const int FileSaveWindowCancelButton = FileSaveWindowSaveButton + 1;
        /// <summary>
        /// RenameChecked is 8, its tooltip 9 and the rename failure message 10; the two column
        /// headers follow at 11 and 12.
        /// </summary>
        public const int FileSaveWindowRenameChecked = FileSaveWindowCancelButton + 1;
        public const int FileSaveWindowTipRenameChecked = FileSaveWindowRenameChecked + 1;
        public const int FileSaveWindowMessageNoRenamed = FileSaveWindowTipRenameChecked + 1;
        public const int FileSaveWindowColumnName = FileSaveWindowMessageNoRenamed + 1;
        public const int FileSaveWindowColumnDescription = FileSaveWindowColumnName + 1;

        // Text of the FontWindow Class
        public const int FontWindowColumnName = 0;
        /// <summary>
        /// FontWindow indices run from ColumnName at 0 to ZoomFactor at 11. The four column headers
        /// take 0 to 3, and the array holds 15, leaving 12 to 14 spare.
        /// </summary>
        public const int FontWindowColumnSize = FontWindowColumnName + 1;
        public const int FontWindowColumnFontTest = FontWindowColumnSize + 1;
        public const int FontWindowColumnStyle = FontWindowColumnFontTest + 1;
        /// <summary>
        /// The six style names take 4 to 9 in the order Regular, Bold, Italic, BoldItalic,
        /// Underline, Strikeout; ButtonApply follows at 10.
        /// </summary>
        public const int FontWindowStyleRegular = FontWindowColumnStyle + 1;
        public const int FontWindowStyleBold = FontWindowStyleRegular + 1;
        public const int FontWindowStyleItalic = FontWindowStyleBold + 1;
        public const int FontWindowStyleBoldItalic = FontWindowStyleItalic + 1;
        public const int FontWindowStyleUnderline = FontWindowStyleBoldItalic + 1;
        public const int FontWindowStyleStrikeout = FontWindowStyleUnderline + 1;
        public const int FontWindowButtonApply = FontWindowStyleStrikeout + 1;
        public const int FontWindowZoomFactor = FontWindowButtonApply + 1;

        // Text of the ColorWindow Class
        public const int ColorWindowUserButtonTipCopy = 0;
        /// <summary>
        /// ColorWindow has six indices: the five clipboard and delete tooltips at 0 to 4 and
        /// ButtonApply at 5, in a 10-slot array.
        /// </summary>
        public const int ColorWindowUserButtonTipCopyAll = ColorWindowUserButtonTipCopy + 1;
        public const int ColorWindowUserButtonTipInsert = ColorWindowUserButtonTipCopyAll + 1;
        public const int ColorWindowUserButtonTipDelete = ColorWindowUserButtonTipInsert + 1;
        public const int ColorWindowUserButtonTipDeleteAll = ColorWindowUserButtonTipDelete + 1;
        public const int ColorWindowButtonApply = ColorWindowUserButtonTipDeleteAll + 1;

        // Text of the FontTextWindow Class
        public const int FontTextWindowToolTipColor = 0;
        /// <summary>
        /// FontTextWindow indices run from ToolTipColor at 0 to ButtonTipRestore at 13, fourteen
        /// strings. The array has 15 slots, so only index 14 is spare, and a second added constant
        /// would overflow it.
        /// </summary>
        public const int FontTextWindowToolTipFont = FontTextWindowToolTipColor + 1;
        public const int FontTextWindowToolTipFontInfo = FontTextWindowToolTipFont + 1;
        public const int FontTextWindowToolTipAlpha = FontTextWindowToolTipFontInfo + 1;
        public const int FontTextWindowToolTipPreview = FontTextWindowToolTipAlpha + 1;
        public const int FontTextWindowToolTipHideTextButton = FontTextWindowToolTipPreview + 1;
        public const int FontTextWindowButtonApply = FontTextWindowToolTipHideTextButton + 1;
        public const int FontTextWindowToolTipBackColor = FontTextWindowButtonApply + 1;
        public const int FontTextWindowToolTipLeftAlignment = FontTextWindowToolTipBackColor + 1;
        public const int FontTextWindowToolTipCenterAlignment = FontTextWindowToolTipLeftAlignment + 1;
        public const int FontTextWindowToolTipRightAlignment = FontTextWindowToolTipCenterAlignment + 1;
        public const int FontTextWindowButtonTipInsert = FontTextWindowToolTipRightAlignment + 1;
        public const int FontTextWindowButtonTipCopy = FontTextWindowButtonTipInsert + 1;
        public const int FontTextWindowButtonTipRestore = FontTextWindowButtonTipCopy + 1;

        // Text of the ProductVersion Class
        public const int ProductVersionTextMessageNoInstalled = 0;
        /// <summary>
        /// ProductVersion indices run from TextMessageNoInstalled at 0 to TextTipLink at 15,
        /// sixteen strings in a 20-slot array. The four product kinds, Freeware to Sale at 4 to 7,
        /// have their tooltips four places later at 8 to 11.
        /// </summary>
        public const int ProductVersionTextFunctionNoWorking = ProductVersionTextMessageNoInstalled + 1;
        public const int ProductVersionTextFunctionNoAgain = ProductVersionTextFunctionNoWorking + 1;
        public const int ProductVersionTextProductVersion = ProductVersionTextFunctionNoAgain + 1;
        public const int ProductVersionTextProductFreeware = ProductVersionTextProductVersion + 1;
        public const int ProductVersionTextProductRegistration = ProductVersionTextProductFreeware + 1;
        public const int ProductVersionTextProductAdvertising = ProductVersionTextProductRegistration + 1;
        public const int ProductVersionTextProductSale = ProductVersionTextProductAdvertising + 1;
        public const int ProductVersionTextTipFreeware = ProductVersionTextProductSale + 1;
        public const int ProductVersionTextTipRegistration = ProductVersionTextTipFreeware + 1;
        public const int ProductVersionTextTipAdvertising = ProductVersionTextTipRegistration + 1;
        public const int ProductVersionTextTipSale = ProductVersionTextTipAdvertising + 1;
        public const int ProductVersionTextTipNoLimit = ProductVersionTextTipSale + 1;
        public const int ProductVersionTextTipLimit = ProductVersionTextTipNoLimit + 1;
        public const int ProductVersionTextTipClosed = ProductVersionTextTipLimit + 1;
        public const int ProductVersionTextTipLink = ProductVersionTextTipClosed + 1;

        // Text of the ImageControlClass
        public const int ImageControlTextButtonTipEdit = 0;
        public const int ImageControlTextButtonTipCopy = ImageControlTextButtonTipEdit + 1;
        public const int ImageControlTextButtonTipInsert = ImageControlTextButtonTipCopy + 1;
        public const int ImageControlTextButtonTipRestore = ImageControlTextButtonTipInsert + 1;

        // Text of the MainInfoWindow Class
        public const int MainInfoWindowToolTextApplause = 0;
        /// <summary>
        /// MainInfoWindow holds seven tool captions from Applause 0 to Setting 6, then
        /// QuestionMessageInternet at 7; the array holds 10, so 8 and 9 stay null.
        /// </summary>
        public const int MainInfoWindowToolTextHelp = MainInfoWindowToolTextApplause + 1;
        public const int MainInfoWindowToolTextError = MainInfoWindowToolTextHelp + 1;
        public const int MainInfoWindowToolTextSuggestions = MainInfoWindowToolTextError + 1;
        public const int MainInfoWindowToolTextBusiness = MainInfoWindowToolTextSuggestions + 1;
        public const int MainInfoWindowToolTextMail = MainInfoWindowToolTextBusiness + 1;
        public const int MainInfoWindowToolTextSetting = MainInfoWindowToolTextMail + 1;
        public const int MainInfoWindowQuestionMessageInternet = MainInfoWindowToolTextSetting + 1;
        /// <summary>
        /// MainInfoSettingPanel starts again at 0 directly after the MainInfoWindow constants and
        /// indexes MainInfoSettingPanelText. GroupInformation and MainInfoWindowToolTextApplause
        /// therefore share the value 0 but point into different arrays.
        /// </summary>
        public const int MainInfoSettingPanelGroupInformation = 0;
        public const int MainInfoSettingPanelGroupDisplayFactor = MainInfoSettingPanelGroupInformation + 1;
        public const int MainInfoSettingPanelGroupLanguage = MainInfoSettingPanelGroupDisplayFactor + 1;
        public const int MainInfoSettingPanelGroupSetting = MainInfoSettingPanelGroupLanguage + 1;
        public const int MainInfoSettingPanelGroupFileExtension = MainInfoSettingPanelGroupSetting + 1;
        /// <summary>
        /// The labels begin at 5 with InfoName, then InfoVersion at 6, followed by the four
        /// display-factor labels at 7 to 10.
        /// </summary>
        public const int MainInfoSettingPanelLabelInfoName = MainInfoSettingPanelGroupFileExtension + 1;
        public const int MainInfoSettingPanelLabelInfoVersion = MainInfoSettingPanelLabelInfoName + 1;
        public const int MainInfoSettingPanelLabelDisplayFactorMonitor = MainInfoSettingPanelLabelInfoVersion + 1;
        public const int MainInfoSettingPanelLabelDisplayFactorZoll = MainInfoSettingPanelLabelDisplayFactorMonitor + 1;
        public const int MainInfoSettingPanelLabelDisplayFactorAspectRatio = MainInfoSettingPanelLabelDisplayFactorZoll + 1;
        public const int MainInfoSettingPanelLabelDisplayFactorScreen = MainInfoSettingPanelLabelDisplayFactorAspectRatio + 1;
        public const int MainInfoSettingPanelCheckedDisplayFactorCalculate = MainInfoSettingPanelLabelDisplayFactorScreen + 1;
        public const int MainInfoSettingPanelCheckedFileExtensionRegister = MainInfoSettingPanelCheckedDisplayFactorCalculate + 1;
        public const int MainInfoSettingPanelButtonTipInfoInternet = MainInfoSettingPanelCheckedFileExtensionRegister + 1;
        /// <summary>
        /// The display-factor tooltips One, Two, Three, Reset and Calculate take 14 to 18, ahead of
        /// the two apply buttons at 19 and 20.
        /// </summary>
        public const int MainInfoSettingPanelButtonTipDisplayFactorOne = MainInfoSettingPanelButtonTipInfoInternet + 1;
        public const int MainInfoSettingPanelButtonTipDisplayFactorTwo = MainInfoSettingPanelButtonTipDisplayFactorOne + 1;
        public const int MainInfoSettingPanelButtonTipDisplayFactorThree = MainInfoSettingPanelButtonTipDisplayFactorTwo + 1;
        public const int MainInfoSettingPanelButtonTipDisplayFactorReset = MainInfoSettingPanelButtonTipDisplayFactorThree + 1;
        public const int MainInfoSettingPanelButtonTipDisplayFactorCalculate = MainInfoSettingPanelButtonTipDisplayFactorReset + 1;
        public const int MainInfoSettingPanelButtonDisplayFactorApply = MainInfoSettingPanelButtonTipDisplayFactorCalculate + 1;
        public const int MainInfoSettingPanelButtonLanguageApply = MainInfoSettingPanelButtonDisplayFactorApply + 1;
        public const int MainInfoSettingPanelButtonTipLanguageSave = MainInfoSettingPanelButtonLanguageApply + 1;
        public const int MainInfoSettingPanelButtonTipLanguageEdit = MainInfoSettingPanelButtonTipLanguageSave + 1;
        public const int MainInfoSettingPanelButtonTipLanguageRemove = MainInfoSettingPanelButtonTipLanguageEdit + 1;
        public const int MainInfoSettingPanelButtonTipLanguageInternet = MainInfoSettingPanelButtonTipLanguageRemove + 1;
        public const int MainInfoSettingPanelButtonSettingRemove = MainInfoSettingPanelButtonTipLanguageInternet + 1;
        /// <summary>
        /// Column headers take 26 to 32: five language columns, then two file-extension columns.
        /// </summary>
        public const int MainInfoSettingPanelColumnLanguageName = MainInfoSettingPanelButtonSettingRemove + 1;
        public const int MainInfoSettingPanelColumnLanguageInstall = MainInfoSettingPanelColumnLanguageName + 1;
        public const int MainInfoSettingPanelColumnLanguageSystem = MainInfoSettingPanelColumnLanguageInstall + 1;
        public const int MainInfoSettingPanelColumnLanguageDefault = MainInfoSettingPanelColumnLanguageSystem + 1;
        public const int MainInfoSettingPanelColumnLanguageTranslate = MainInfoSettingPanelColumnLanguageDefault + 1;
        public const int MainInfoSettingPanelColumnFileExtensionName = MainInfoSettingPanelColumnLanguageTranslate + 1;
        public const int MainInfoSettingPanelColumnFileExtensionDescription = MainInfoSettingPanelColumnFileExtensionName + 1;
        /// <summary>
        /// The three placeholder values for a missing or unloaded file take 33 to 35.
        /// </summary>
        public const int MainInfoSettingPanelValueLanguageFileNoExist = MainInfoSettingPanelColumnFileExtensionDescription + 1;
        public const int MainInfoSettingPanelValueLanguageFileNoLoaded = MainInfoSettingPanelValueLanguageFileNoExist + 1;
        public const int MainInfoSettingPanelValueSettingFileNoExist = MainInfoSettingPanelValueLanguageFileNoLoaded + 1;
        /// <summary>
        /// The eight question messages run from DisplayApplyRestart at 36 to SettingRemoveRestart
        /// at 43.
        /// </summary>
        public const int MainInfoSettingPanelMessageQuestionDisplayApplyRestart = MainInfoSettingPanelValueSettingFileNoExist + 1;
        public const int MainInfoSettingPanelMessageQuestionLanguageSaveOverride = MainInfoSettingPanelMessageQuestionDisplayApplyRestart + 1;
        public const int MainInfoSettingPanelMessageQuestionLanguageSaveRestart = MainInfoSettingPanelMessageQuestionLanguageSaveOverride + 1;
        public const int MainInfoSettingPanelMessageQuestionLanguageRemoveDelete = MainInfoSettingPanelMessageQuestionLanguageSaveRestart + 1;
        public const int MainInfoSettingPanelMessageQuestionLanguageRemoveRestart = MainInfoSettingPanelMessageQuestionLanguageRemoveDelete + 1;
        public const int MainInfoSettingPanelMessageQuestionLanguageApplyRestart = MainInfoSettingPanelMessageQuestionLanguageRemoveRestart + 1;
        public const int MainInfoSettingPanelMessageQuestionSettingRemoveDelete = MainInfoSettingPanelMessageQuestionLanguageApplyRestart + 1;
        public const int MainInfoSettingPanelMessageQuestionSettingRemoveRestart = MainInfoSettingPanelMessageQuestionSettingRemoveDelete + 1;
        public const int MainInfoSettingPanelMessageErrorLanguageSaveCreate = MainInfoSettingPanelMessageQuestionSettingRemoveRestart + 1;
        /// <summary>
        /// ErrorLanguageSaveInstall is 45. Besides indexing MainInfoSettingPanelText, it is used as
        /// the length of the ExchangeThread array. Moving it, or adding or removing any
        /// setting-panel constant before it, therefore changes that array's length.
        /// </summary>
        public const int MainInfoSettingPanelMessageErrorLanguageSaveInstall = MainInfoSettingPanelMessageErrorLanguageSaveCreate + 1;
        public const int MainInfoSettingPanelMessageErrorLanguageRemove = MainInfoSettingPanelMessageErrorLanguageSaveInstall + 1;
        public const int MainInfoSettingPanelMessageErrorSettingRemove = MainInfoSettingPanelMessageErrorLanguageRemove + 1;
        public const int MainInfoSettingPanelMessageInfoLanguageEdit = MainInfoSettingPanelMessageErrorSettingRemove + 1;
        public const int MainInfoSettingPanelGroupTipHelp = MainInfoSettingPanelMessageInfoLanguageEdit + 1;
        /// <summary>
        /// The two file-extension buttons and the three status labels take 50 to 54.
        /// </summary>
        public const int MainInfoSettingPanelButtonFileExtensionInstall = MainInfoSettingPanelGroupTipHelp + 1;
        public const int MainInfoSettingPanelButtonFileExtensionRemove = MainInfoSettingPanelButtonFileExtensionInstall + 1;
        public const int MainInfoSettingPanelLabelFileExtensionEmpty = MainInfoSettingPanelButtonFileExtensionRemove + 1;
        public const int MainInfoSettingPanelLabelFileExtensionOK = MainInfoSettingPanelLabelFileExtensionEmpty + 1;
        public const int MainInfoSettingPanelLabelFileFileExtensionFull = MainInfoSettingPanelLabelFileExtensionOK + 1;
        public const int MainInfoSettingPanelMessageErrorRegistryInstall = MainInfoSettingPanelLabelFileFileExtensionFull + 1;
        public const int MainInfoSettingPanelMessageQuestionRegistryInstallProgram = MainInfoSettingPanelMessageErrorRegistryInstall + 1;
        public const int MainInfoSettingPanelMessageQuestionRegistryInstallFile = MainInfoSettingPanelMessageQuestionRegistryInstallProgram + 1;
        public const int MainInfoSettingPanelMessageErrorRegistryRemove = MainInfoSettingPanelMessageQuestionRegistryInstallFile + 1;
        public const int MainInfoSettingPanelMessageQuestionRegistryRemoveProgram = MainInfoSettingPanelMessageErrorRegistryRemove + 1;
        public const int MainInfoSettingPanelMessageQuestionRegistryRemoveFile = MainInfoSettingPanelMessageQuestionRegistryRemoveProgram + 1;
        /// <summary>
        /// AdminRestart, 61, is the highest setting-panel index, so the group has 62 strings.
        /// SetMainInfoSettingPanelText allocates 65, leaving 62 to 64 null.
        /// </summary>
        public const int MainInfoSettingPanelMessageQuestionRegistryAdminRestart = MainInfoSettingPanelMessageQuestionRegistryRemoveFile + 1;

        /// <summary>
        /// MainInfoApplausePanel indices run from GroupCreativity at 0 to CheckedModerate at 12.
        /// The five rating captions from Fantastic to Moderate take 8 to 12, and the array holds
        /// 15.
        /// </summary>
        public const int MainInfoApplausePanelGroupCreativity = 0;
        public const int MainInfoApplausePanelGroupFunction = MainInfoApplausePanelGroupCreativity + 1;
        public const int MainInfoApplausePanelGroupView = MainInfoApplausePanelGroupFunction + 1;
        public const int MainInfoApplausePanelGroupDivision = MainInfoApplausePanelGroupView + 1;
        public const int MainInfoApplausePanelGroupNote = MainInfoApplausePanelGroupDivision + 1;
        public const int MainInfoApplausePanelGroupTipHelp = MainInfoApplausePanelGroupNote + 1;
        public const int MainInfoApplausePanelButtonMail = MainInfoApplausePanelGroupTipHelp + 1;
        public const int MainInfoApplausePanelButtonMailTip = MainInfoApplausePanelButtonMail + 1;
        public const int MainInfoApplausePanelCheckedFantastic = MainInfoApplausePanelButtonMailTip + 1;
        public const int MainInfoApplausePanelCheckedVeryGood = MainInfoApplausePanelCheckedFantastic + 1;
        public const int MainInfoApplausePanelCheckedGood = MainInfoApplausePanelCheckedVeryGood + 1;
        public const int MainInfoApplausePanelCheckedDefault = MainInfoApplausePanelCheckedGood + 1;
        public const int MainInfoApplausePanelCheckedModerate = MainInfoApplausePanelCheckedDefault + 1;

        /// <summary>
        /// MainInfoHelpPanel has six indices, GroupQuestion 0 to ButtonMailTip 5, in a 10-slot
        /// array.
        /// </summary>
        public const int MainInfoHelpPanelGroupQuestion = 0;
        public const int MainInfoHelpPanelGroupNote = MainInfoHelpPanelGroupQuestion + 1;
        public const int MainInfoHelpPanelGroupTipHelp = MainInfoHelpPanelGroupNote + 1;
        public const int MainInfoHelpPanelImageQuestionTip = MainInfoHelpPanelGroupTipHelp + 1;
        public const int MainInfoHelpPanelButtonMail = MainInfoHelpPanelImageQuestionTip + 1;
        public const int MainInfoHelpPanelButtonMailTip = MainInfoHelpPanelButtonMail + 1;

        /// <summary>
        /// MainInfoErrorPanel indices run from GroupPlace at 0 to ButtonMailTip at 17. Five group
        /// captions take 0 to 4, nine labels 5 to 13, the yes/no pair 14 and 15, and the mail
        /// button pair 16 and 17. The array holds 20.
        /// </summary>
        public const int MainInfoErrorPanelGroupPlace = 0;
        public const int MainInfoErrorPanelGroupProgram = MainInfoErrorPanelGroupPlace + 1;
        public const int MainInfoErrorPanelGroupReproducible = MainInfoErrorPanelGroupProgram + 1;
        public const int MainInfoErrorPanelGroupDescription = MainInfoErrorPanelGroupReproducible + 1;
        public const int MainInfoErrorPanelGroupTipHelp = MainInfoErrorPanelGroupDescription + 1;
        public const int MainInfoErrorPanelLabelHelp = MainInfoErrorPanelGroupTipHelp + 1;
        public const int MainInfoErrorPanelLabelWindow = MainInfoErrorPanelLabelHelp + 1;
        public const int MainInfoErrorPanelLabelGroup = MainInfoErrorPanelLabelWindow + 1;
        public const int MainInfoErrorPanelLabelButton = MainInfoErrorPanelLabelGroup + 1;
        public const int MainInfoErrorPanelLabelValue = MainInfoErrorPanelLabelButton + 1;
        public const int MainInfoErrorPanelLabelList = MainInfoErrorPanelLabelValue + 1;
        public const int MainInfoErrorPanelLabelFunction = MainInfoErrorPanelLabelList + 1;
        public const int MainInfoErrorPanelLabelName = MainInfoErrorPanelLabelFunction + 1;
        public const int MainInfoErrorPanelLabelVersion = MainInfoErrorPanelLabelName + 1;
        public const int MainInfoErrorPanelCheckedReproducibleYes = MainInfoErrorPanelLabelVersion + 1;
        public const int MainInfoErrorPanelCheckedReproducibleNo = MainInfoErrorPanelCheckedReproducibleYes + 1;
        public const int MainInfoErrorPanelButtonMail = MainInfoErrorPanelCheckedReproducibleNo + 1;
        public const int MainInfoErrorPanelButtonMailTip = MainInfoErrorPanelButtonMail + 1;

        /// <summary>
        /// MainInfoSuggestionsPanel has nine indices, GroupImprovement 0 to ButtonMailTip 8, in an
        /// array of 15; the four area labels take 3 to 6.
        /// </summary>
        public const int MainInfoSuggestionsPanelGroupImprovement = 0;
        public const int MainInfoSuggestionsPanelGroupNote = MainInfoSuggestionsPanelGroupImprovement + 1;
        public const int MainInfoSuggestionsPanelGroupTipHelp = MainInfoSuggestionsPanelGroupNote + 1;
        public const int MainInfoSuggestionsPanelLabelView = MainInfoSuggestionsPanelGroupTipHelp + 1;
        public const int MainInfoSuggestionsPanelLabelFunktion = MainInfoSuggestionsPanelLabelView + 1;
        public const int MainInfoSuggestionsPanelLabelDivision = MainInfoSuggestionsPanelLabelFunktion + 1;
        public const int MainInfoSuggestionsPanelLabelVarious = MainInfoSuggestionsPanelLabelDivision + 1;
        public const int MainInfoSuggestionsPanelButtonMail = MainInfoSuggestionsPanelLabelVarious + 1;
        public const int MainInfoSuggestionsPanelButtonMailTip = MainInfoSuggestionsPanelButtonMail + 1;

        /// <summary>
        /// MainInfoBusinessPanel indices run from GroupContact at 0 to ButtonMailTip at 14, fifteen
        /// strings in a 20-slot array. The eight contact labels take 3 to 10 and the two
        /// salutations 11 and 12.
        /// </summary>
        public const int MainInfoBusinessPanelGroupContact = 0;
        public const int MainInfoBusinessPanelGroupMessage = MainInfoBusinessPanelGroupContact + 1;
        public const int MainInfoBusinessPanelGroupTipHelp = MainInfoBusinessPanelGroupMessage + 1;
        public const int MainInfoBusinessPanelLabelTitle = MainInfoBusinessPanelGroupTipHelp + 1;
        public const int MainInfoBusinessPanelLabelFirstName = MainInfoBusinessPanelLabelTitle + 1;
        public const int MainInfoBusinessPanelLabelSurname = MainInfoBusinessPanelLabelFirstName + 1;
        public const int MainInfoBusinessPanelLabelCompany = MainInfoBusinessPanelLabelSurname + 1;
        public const int MainInfoBusinessPanelLabelEMail = MainInfoBusinessPanelLabelCompany + 1;
        public const int MainInfoBusinessPanelLabelStreet = MainInfoBusinessPanelLabelEMail + 1;
        public const int MainInfoBusinessPanelLabelTown = MainInfoBusinessPanelLabelStreet + 1;
        public const int MainInfoBusinessPanelLabelCountry = MainInfoBusinessPanelLabelTown + 1;
        public const int MainInfoBusinessPanelCheckedMan = MainInfoBusinessPanelLabelCountry + 1;
        public const int MainInfoBusinessPanelCheckedWomen = MainInfoBusinessPanelCheckedMan + 1;
        public const int MainInfoBusinessPanelButtonMail = MainInfoBusinessPanelCheckedWomen + 1;
        public const int MainInfoBusinessPanelButtonMailTip = MainInfoBusinessPanelButtonMail + 1;

        /// <summary>
        /// MainInfoMailPanel has six indices, GroupManufacturer 0 to ButtonMailOpenTip 5, in a
        /// 10-slot array.
        /// </summary>
        public const int MainInfoMailPanelGroupManufacturer = 0;
        public const int MainInfoMailPanelGroupSubject = MainInfoMailPanelGroupManufacturer + 1;
        public const int MainInfoMailPanelGroupMessage = MainInfoMailPanelGroupSubject + 1;
        public const int MainInfoMailPanelGroupTipHelp = MainInfoMailPanelGroupMessage + 1;
        public const int MainInfoMailPanelButtonMailOpen = MainInfoMailPanelGroupTipHelp + 1;
        public const int MainInfoMailPanelButtonMailOpenTip = MainInfoMailPanelButtonMailOpen + 1;

        // Text of the HelpMessageWindow Class
        public const int HelpMessageWindowTitle = 0;
        /// <summary>
        /// HelpMessageWindow indices run from Title at 0 to TipLanguageChoose at 12, thirteen
        /// strings in a 15-slot array. Captions and their tips alternate from FileOpen 2 and
        /// TipFileOpen 3 through LanguageCreate 8 and TipLanguageCreate 9.
        /// </summary>
        public const int HelpMessageWindowFileFormat = HelpMessageWindowTitle + 1;
        public const int HelpMessageWindowFileOpen = HelpMessageWindowFileFormat + 1;
        public const int HelpMessageWindowTipFileOpen = HelpMessageWindowFileOpen + 1;
        public const int HelpMessageWindowUrlOpen = HelpMessageWindowTipFileOpen + 1;
        public const int HelpMessageWindowTipUrlOpen = HelpMessageWindowUrlOpen + 1;
        public const int HelpMessageWindowFolderOpen = HelpMessageWindowTipUrlOpen + 1;
        public const int HelpMessageWindowTipFolderOpen = HelpMessageWindowFolderOpen + 1;
        public const int HelpMessageWindowLanguageCreate = HelpMessageWindowTipFolderOpen + 1;
        public const int HelpMessageWindowTipLanguageCreate = HelpMessageWindowLanguageCreate + 1;
        public const int HelpMessageWindowLanguageLetter = HelpMessageWindowTipLanguageCreate + 1;
        public const int HelpMessageWindowLanguageChoose = HelpMessageWindowLanguageLetter + 1;
        public const int HelpMessageWindowTipLanguageChoose = HelpMessageWindowLanguageChoose + 1;

        // Text of the HelpReader Class
        public const int HelpReaderWindowTitle = 0;
        /// <summary>
        /// HelpReaderWindow indices run from Title at 0 to DescriptionFileExtension at 15, sixteen
        /// strings in a 20-slot array. The seven load-error messages take 6 to 12.
        /// </summary>
        public const int HelpReaderWindowToolTipOpen = HelpReaderWindowTitle + 1;
        public const int HelpReaderWindowToolTipShield = HelpReaderWindowToolTipOpen + 1;
        public const int HelpReaderWindowToolTipJumpBack = HelpReaderWindowToolTipShield + 1;
        public const int HelpReaderWindowToolTipLanguage = HelpReaderWindowToolTipJumpBack + 1;
        public const int HelpReaderWindowLanguageNeutral = HelpReaderWindowToolTipLanguage + 1;
        public const int HelpReaderWindowMessageErrorLoadOpen = HelpReaderWindowLanguageNeutral + 1;
        public const int HelpReaderWindowMessageErrorLoadKey = HelpReaderWindowMessageErrorLoadOpen + 1;
        public const int HelpReaderWindowMessageErrorLoadSize = HelpReaderWindowMessageErrorLoadKey + 1;
        public const int HelpReaderWindowMessageErrorLoadMemory = HelpReaderWindowMessageErrorLoadSize + 1;
        public const int HelpReaderWindowMessageErrorLoadVersion = HelpReaderWindowMessageErrorLoadMemory + 1;
        public const int HelpReaderWindowMessageErrorLoadDefault = HelpReaderWindowMessageErrorLoadVersion + 1;
        public const int HelpReaderWindowMessageErrorLoadReadOnly = HelpReaderWindowMessageErrorLoadDefault + 1;
        public const int HelpReaderWindowMessageErrorExists = HelpReaderWindowMessageErrorLoadReadOnly + 1;
        public const int HelpReaderWindowMessageInfoShield = HelpReaderWindowMessageErrorExists + 1;
        public const int HelpReaderWindowDescriptionFileExtension = HelpReaderWindowMessageInfoShield + 1;

        // Text of the HelpReaderPageControl Class
        public const int HelpReaderPageControlLanguageTitle = 0;
        /// <summary>
        /// HelpReaderPageControl indices are LanguageTitle 0, five player tooltips at 1 to 5 and
        /// six fullscreen tooltips at 6 to 11; the array holds 15.
        /// </summary>
        public const int HelpReaderPageControlPlayerButtonTipPlay = HelpReaderPageControlLanguageTitle + 1;
        public const int HelpReaderPageControlPlayerButtonTipStop = HelpReaderPageControlPlayerButtonTipPlay + 1;
        public const int HelpReaderPageControlPlayerButtonTipFullscreen = HelpReaderPageControlPlayerButtonTipStop + 1;
        public const int HelpReaderPageControlPlayerButtonTipSound = HelpReaderPageControlPlayerButtonTipFullscreen + 1;
        public const int HelpReaderPageControlPlayerButtonTipVolume = HelpReaderPageControlPlayerButtonTipSound + 1;
        public const int HelpReaderPageControlFullscreenButtonTipClose = HelpReaderPageControlPlayerButtonTipVolume + 1;
        public const int HelpReaderPageControlFullscreenButtonTipPlay = HelpReaderPageControlFullscreenButtonTipClose + 1;
        public const int HelpReaderPageControlFullscreenButtonTipStop = HelpReaderPageControlFullscreenButtonTipPlay + 1;
        public const int HelpReaderPageControlFullscreenButtonTipBack = HelpReaderPageControlFullscreenButtonTipStop + 1;
        public const int HelpReaderPageControlFullscreenButtonTipSound = HelpReaderPageControlFullscreenButtonTipBack + 1;
        public const int HelpReaderPageControlFullscreenButtonTipVolume = HelpReaderPageControlFullscreenButtonTipSound + 1;

        // Text of the HelpWriterClasses Class
        public const int HelpWriterClassesMessageQuestionFontChanged = 0;
        /// <summary>
        /// HelpWriterClasses has four question indices, 0 to 3, in a 10-slot array, so 4 to 9 read
        /// as null.
        /// </summary>
        public const int HelpWriterClassesMessageQuestionFontExistsChanged = HelpWriterClassesMessageQuestionFontChanged + 1;
        public const int HelpWriterClassesMessageQuestionFontNoExistsChanged = HelpWriterClassesMessageQuestionFontExistsChanged + 1;
        public const int HelpWriterClassesMessageQuestionFontChooseChanged = HelpWriterClassesMessageQuestionFontNoExistsChanged + 1;

        // Text of the PictureViewerWindow Class
        public const int PictureViewerWindowTitle = 0;
        /// <summary>
        /// PictureViewerWindow indices run from Title at 0 to InfoNoImage at 6, seven strings in a
        /// 10-slot array.
        /// </summary>
        public const int PictureViewerWindowToolTipQuality = PictureViewerWindowTitle + 1;
        public const int PictureViewerWindowToolTipZoomPos = PictureViewerWindowToolTipQuality + 1;
        public const int PictureViewerWindowToolTipZoomNeg = PictureViewerWindowToolTipZoomPos + 1;
        public const int PictureViewerWindowToolTipRotationLeft = PictureViewerWindowToolTipZoomNeg + 1;
        public const int PictureViewerWindowToolTipRotationRight = PictureViewerWindowToolTipRotationLeft + 1;
        public const int PictureViewerWindowInfoNoImage = PictureViewerWindowToolTipRotationRight + 1;

        /// <summary>
        /// LanguageWindow indices start again at 0 with the title and end at ColumnInfo, 7. Four
        /// buttons take 1 to 4 and three columns 5 to 7, in a 10-slot array.
        /// </summary>
        public const int LanguageWindowTitle = 0;
        public const int LanguageWindowButtonInsert = LanguageWindowTitle + 1;
        public const int LanguageWindowButtonChoose = LanguageWindowButtonInsert + 1;
        public const int LanguageWindowButtonDefault = LanguageWindowButtonChoose + 1;
        public const int LanguageWindowButtonRemove = LanguageWindowButtonDefault + 1;
        public const int LanguageWindowColumnName = LanguageWindowButtonRemove + 1;
        public const int LanguageWindowColumnISO = LanguageWindowColumnName + 1;
        public const int LanguageWindowColumnInfo = LanguageWindowColumnISO + 1;

        /// <summary>
        /// The code that every Set method switches on. Only the static constructor and the
        /// TwoLetterISOLanguageName setter write it, and only the setter also clears the cached
        /// arrays.
        /// </summary>
        private static string MyTwoLetterISOLanguageName;
        /// <summary>
        /// One cached array per group, 26 in all. Null means the array has not been built for the
        /// current code: each property builds its array on the first read while the field is null,
        /// and the setter sets all of them back to null.
        /// </summary>
        private static string[] MyMainControlText;
        private static string[] MyMessageWindowText;
        private static string[] MyExchangeWindowText;
        private static string[] MyExchangeThreadText;
        private static string[] MyImageGroupText;
        private static string[] MyValueControlText;
        private static string[] MyPassControlText;
        private static string[] MyFileSaveWindowText;
        private static string[] MyFontWindowText;
        private static string[] MyColorWindowText;
        private static string[] MyFontTextWindowText;
        private static string[] MyProductVersionText;
        private static string[] MyMainInfoWindowText;
        private static string[] MyMainInfoSettingPanelText;
        private static string[] MyMainInfoApplausePanelText;
        private static string[] MyMainInfoHelpPanelText;
        private static string[] MyMainInfoErrorPanelText;
        private static string[] MyMainInfoSuggestionsPanelText;
        private static string[] MyMainInfoBusinessPanelText;
        private static string[] MyMainInfoMailPanelText;
        private static string[] MyHelpMessageWindowText;
        private static string[] MyHelpReaderWindowText;
        private static string[] MyHelpReaderPageControlText;
        private static string[] MyHelpWriterClassesText;
        private static string[] MyPictureViewerWindowText;
        private static string[] MyLanguageWindowText;

        /// <summary>
        /// Reading returns the code exactly as stored, with no check or case folding. Assigning
        /// clears every cache even when the value equals the current code, so reassigning the same
        /// code still forces each array to be rebuilt on its next read. Null is accepted and
        /// selects English.
        /// </summary>
        public static string TwoLetterISOLanguageName
        {
            get
            {
                return MyTwoLetterISOLanguageName;
            }

            // Storing the code and then clearing is enough, because nothing is rebuilt here: the
            // getters rebuild lazily and by then see the new code. Arrays already handed out keep
            // their old contents, since the next read allocates a new array instead of refilling
            // the old one.
            set
            {
                MyTwoLetterISOLanguageName = value;
                // All 26 caches are cleared in turn. A group whose field is missing from this list
                // would keep its previous language after a change, so a new group needs its field
                // added here as well as a property and a Set method.
                MyMainControlText = null;
                MyMessageWindowText = null;
                MyExchangeWindowText = null;
                MyExchangeThreadText = null;
                MyImageGroupText = null;
                MyValueControlText = null;
                MyPassControlText = null;
                MyFileSaveWindowText = null;
                MyFontWindowText = null;
                MyColorWindowText = null;
                MyFontTextWindowText = null;
                MyProductVersionText = null;
                MyMainInfoWindowText = null;
                MyMainInfoSettingPanelText = null;
                MyMainInfoApplausePanelText = null;
                MyMainInfoHelpPanelText = null;
                MyMainInfoErrorPanelText = null;
                MyMainInfoSuggestionsPanelText = null;
                MyMainInfoBusinessPanelText = null;
                MyMainInfoMailPanelText = null;
                MyHelpMessageWindowText = null;
                MyHelpReaderWindowText = null;
                MyHelpReaderPageControlText = null;
                MyHelpWriterClassesText = null;
                MyPictureViewerWindowText = null;
                MyLanguageWindowText = null;
            }
        }

        /// <summary>
        /// Returns the shared MainControl tooltip array, 15 slots with 0 to 13 filled. The first
        /// read after the cache is null calls SetMainControlText, and later reads return the same
        /// instance. A caller that writes into it therefore changes the text seen by every other
        /// caller.
        /// </summary>
        public static string[] MainControlText
        {
            get
            {
                // Null marks an array not yet built for the current code, either because it was
                // never read or because a language change cleared it.
                if (MyMainControlText == null)
                {
                    SetMainControlText();
                }

                return MyMainControlText;
            }
        }

        /// <summary>
        /// Returns the 20-slot MessageWindow array, filled at 0 to 18 by SetMessageWindowText on
        /// the first read after start or after a language change.
        /// </summary>
        public static string[] MessageWindowText
        {
            get
            {
                // Once built, the array stays cached until TwoLetterISOLanguageName is assigned
                // again, so repeated reads cost only this null test.
                if (MyMessageWindowText == null)
                {
                    SetMessageWindowText();
                }

                return MyMessageWindowText;
            }
        }

        /// <summary>
        /// Returns the 40-slot ExchangeWindow array; indices 0 to 34 hold text and 35 to 39 read as
        /// null.
        /// </summary>
        public static string[] ExchangeWindowText
        {
            get
            {
                if (MyExchangeWindowText == null)
                {
                    SetExchangeWindowText();
                }

                return MyExchangeWindowText;
            }
        }

        /// <summary>
        /// Returns the ExchangeThread message array, 45 slots with 0 to 40 filled. It is built
        /// through SetExchangeThreadText when the cache is null and shared afterwards.
        /// </summary>
        public static string[] ExchangeThreadText
        {
            get
            {
                if (MyExchangeThreadText == null)
                {
                    SetExchangeThreadText();
                }

                return MyExchangeThreadText;
            }
        }

        /// <summary>
        /// Returns the 30-slot ImageGroup array, built on demand with indices 0 to 23 filled.
        /// </summary>
        public static string[] ImageGroupText
        {
            get
            {
                if (MyImageGroupText == null)
                {
                    SetImageGroupText();
                }

                return MyImageGroupText;
            }
        }

        /// <summary>
        /// Returns the ValueControl array of 10 slots, of which only 0 to 5 hold text.
        /// </summary>
        public static string[] ValueControlText
        {
            get
            {
                if (MyValueControlText == null)
                {
                    SetValueControlText();
                }

                return MyValueControlText;
            }
        }

        /// <summary>
        /// Returns the PassControl array, whose 10 slots are all filled, so every index from 0 to 9
        /// gives a string.
        /// </summary>
        public static string[] PassControlText
        {
            get
            {
                if (MyPassControlText == null)
                {
                    SetPassControlText();
                }

                return MyPassControlText;
            }
        }

        /// <summary>
        /// Returns the FileSaveWindow array, 15 slots with 0 to 12 filled and the last two null.
        /// </summary>
        public static string[] FileSaveWindowText
        {
            get
            {
                if (MyFileSaveWindowText == null)
                {
                    SetFileSaveWindowText();
                }

                return MyFileSaveWindowText;
            }
        }

        /// <summary>
        /// Returns the FontWindow array, 15 slots with 0 to 11 filled.
        /// </summary>
        public static string[] FontWindowText
        {
            get
            {
                if (MyFontWindowText == null)
                {
                    SetFontWindowText();
                }

                return MyFontWindowText;
            }
        }

        /// <summary>
        /// Returns the ColorWindow array, 10 slots with 0 to 5 filled.
        /// </summary>
        public static string[] ColorWindowText
        {
            get
            {
                if (MyColorWindowText == null)
                {
                    SetColorWindowText();
                }

                return MyColorWindowText;
            }
        }

        /// <summary>
        /// Returns the FontTextWindow array, 15 slots with 0 to 13 filled.
        /// </summary>
        public static string[] FontTextWindowText
        {
            get
            {
                if (MyFontTextWindowText == null)
                {
                    SetFontTextWindowText();
                }

                return MyFontTextWindowText;
            }
        }

        /// <summary>
        /// Returns the ProductVersion array, 20 slots with 0 to 15 filled.
        /// </summary>
        public static string[] ProductVersionText
        {
            get
            {
                if (MyProductVersionText == null)
                {
                    SetProductVersionText();
                }

                return MyProductVersionText;
            }
        }

        /// <summary>
        /// Returns the MainInfoWindow array, 10 slots with 0 to 7 filled.
        /// </summary>
        public static string[] MainInfoWindowText
        {
            get
            {
                if (MyMainInfoWindowText == null)
                {
                    SetMainInfoWindowText();
                }

                return MyMainInfoWindowText;
            }
        }

        /// <summary>
        /// Returns the largest array, MainInfoSettingPanel, 65 slots with 0 to 61 filled.
        /// </summary>
        public static string[] MainInfoSettingPanelText
        {
            get
            {
                if (MyMainInfoSettingPanelText == null)
                {
                    SetMainInfoSettingPanelText();
                }

                return MyMainInfoSettingPanelText;
            }
        }

        /// <summary>
        /// Returns the MainInfoApplausePanel array, 15 slots with 0 to 12 filled.
        /// </summary>
        public static string[] MainInfoApplausePanelText
        {
            get
            {
                if (MyMainInfoApplausePanelText == null)
                {
                    SetMainInfoApplausePanelText();
                }

                return MyMainInfoApplausePanelText;
            }
        }

        /// <summary>
        /// Returns the MainInfoHelpPanel array, 10 slots with 0 to 5 filled.
        /// </summary>
        public static string[] MainInfoHelpPanelText
        {
            get
            {
                if (MyMainInfoHelpPanelText == null)
                {
                    SetMainInfoHelpPanelText();
                }

                return MyMainInfoHelpPanelText;
            }
        }

        /// <summary>
        /// Returns the MainInfoErrorPanel array, 20 slots with 0 to 17 filled.
        /// </summary>
        public static string[] MainInfoErrorPanelText
        {
            get
            {
                if (MyMainInfoErrorPanelText == null)
                {
                    SetMainInfoErrorPanelText();
                }

                return MyMainInfoErrorPanelText;
            }
        }

        /// <summary>
        /// Returns the MainInfoSuggestionsPanel array, 15 slots with 0 to 8 filled.
        /// </summary>
        public static string[] MainInfoSuggestionsPanelText
        {
            get
            {
                if (MyMainInfoSuggestionsPanelText == null)
                {
                    SetMainInfoSuggestionsPanelText();
                }

                return MyMainInfoSuggestionsPanelText;
            }
        }

        /// <summary>
        /// Returns the MainInfoBusinessPanel array, 20 slots with 0 to 14 filled.
        /// </summary>
        public static string[] MainInfoBusinessPanelText
        {
            get
            {
                if (MyMainInfoBusinessPanelText == null)
                {
                    SetMainInfoBusinessPanelText();
                }

                return MyMainInfoBusinessPanelText;
            }
        }

        /// <summary>
        /// Returns the MainInfoMailPanel array, 10 slots with 0 to 5 filled.
        /// </summary>
        public static string[] MainInfoMailPanelText
        {
            get
            {
                if (MyMainInfoMailPanelText == null)
                {
                    SetMainInfoMailPanelText();
                }

                return MyMainInfoMailPanelText;
            }
        }

        /// <summary>
        /// Returns the HelpMessageWindow array, 15 slots with 0 to 12 filled.
        /// </summary>
        public static string[] HelpMessageWindowText
        {
            get
            {
                if (MyHelpMessageWindowText == null)
                {
                    SetHelpMessageWindowText();
                }

                return MyHelpMessageWindowText;
            }
        }

        /// <summary>
        /// Returns the HelpReaderWindow array, 20 slots with 0 to 15 filled.
        /// </summary>
        public static string[] HelpReaderWindowText
        {
            get
            {
                if (MyHelpReaderWindowText == null)
                {
                    SetHelpReaderWindowText();
                }

                return MyHelpReaderWindowText;
            }
        }

        /// <summary>
        /// Returns the HelpReaderPageControl array, 15 slots with 0 to 11 filled.
        /// </summary>
        public static string[] HelpReaderPageControlText
        {
            get
            {
                if (MyHelpReaderPageControlText == null)
                {
                    SetHelpReaderPageControlText();
                }

                return MyHelpReaderPageControlText;
            }
        }

        /// <summary>
        /// Returns the HelpWriterClasses array, 10 slots with only 0 to 3 filled.
        /// </summary>
        public static string[] HelpWriterClassesText
        {
            get
            {
                if (MyHelpWriterClassesText == null)
                {
                    SetHelpWriterClassesText();
                }

                return MyHelpWriterClassesText;
            }
        }

        /// <summary>
        /// Returns the PictureViewerWindow array, 10 slots with 0 to 6 filled.
        /// </summary>
        public static string[] PictureViewerWindowText
        {
            get
            {
                if (MyPictureViewerWindowText == null)
                {
                    SetPictureViewerWindowText();
                }

                return MyPictureViewerWindowText;
            }
        }

        /// <summary>
        /// Returns the LanguageWindow array, 10 slots with 0 to 7 filled. It is built by
        /// SetLanguageWindowTextText, whose name differs from the pattern the other properties
        /// follow.
        /// </summary>
        public static string[] LanguageWindowText
        {
            get
            {
                if (MyLanguageWindowText == null)
                {
                    SetLanguageWindowTextText();
                }

                return MyLanguageWindowText;
            }
        }

        /// <summary>
        /// Runs once, before the first static member of the class is used, so the code comes from
        /// the current culture of whichever thread touches the class first. Reading a constant does
        /// not run it, because const values are compiled into the calling code. A German culture
        /// yields "de" and German text; any other culture yields a different code and English.
        /// </summary>
        static TDDrawControlLanguage()
        {
            // Writes the field directly rather than through the property; no array exists yet, so
            // there is nothing to clear.
            MyTwoLetterISOLanguageName = CultureInfo.CurrentCulture.TwoLetterISOLanguageName;
        }

        /// <summary>
        /// Builds the 41 ExchangeThread messages for the current code. Every string in both
        /// branches ends with a space. Several end with a label such as "Pfad = " or "Path = " and
        /// have nothing after it, so text placed after them needs no separator of its own.
        /// </summary>
        private static void SetExchangeThreadText()
        {
            // Reached only from the ExchangeThreadText getter while the cache is null, so text
            // starts null and a new array is created each time. The non-null path would overwrite
            // an existing array in place.
            string[] text = MyExchangeThreadText;

            if (text == null)
            {
                // The length is MainInfoSettingPanelMessageErrorLanguageSaveInstall, 45. That
                // covers the highest index written here, ExchangeThreadVolumeNoMemory at 40, and
                // leaves 41 to 44 null.
                text = new string[MainInfoSettingPanelMessageErrorLanguageSaveInstall];
                // The cache points at the new array before it is filled; the getter hands it out
                // only after this method has written every slot of the chosen branch.
                MyExchangeThreadText = text;
            }

            // A string switch compares ordinally and case-sensitively. Only exactly "de" matches;
            // "DE", "de-DE", an empty string and null all go to default.
            switch (MyTwoLetterISOLanguageName)
            {
                // The German branch writes all 41 indices from 0 to 40, grouped by source and
                // target prefix rather than in index order.
                case "de":
                    text[TDDrawUser.TDDrawControlLanguage.ExchangeThreadSourceDirectoryNoExits] = "Quelle: Der Ordner ist nicht vorhanden. ";
                    text[TDDrawUser.TDDrawControlLanguage.ExchangeThreadSourceCanChange] = "Die Quelle kann geändert werden. ";
                    text[TDDrawUser.TDDrawControlLanguage.ExchangeThreadSourceFileNoExits] = "Quelle: Die Datei ist nicht vorhanden. ";
                    text[TDDrawUser.TDDrawControlLanguage.ExchangeThreadSourceFileNoMove] = "Quelle: Die Datei kann nicht verschoben werden. ";
                    text[TDDrawUser.TDDrawControlLanguage.ExchangeThreadSourceFileNoRead] = "Quelle: Die Datei kann nicht gelesen werden. ";
                    text[TDDrawUser.TDDrawControlLanguage.ExchangeThreadSourceFileNoDelete] = "Quelle: Die Datei kann nicht gelöscht werden. ";
                    text[TDDrawUser.TDDrawControlLanguage.ExchangeThreadSourceFileNoRename] = "Quelle: Die Datei kann nicht umbenannt werden. ";
                    text[TDDrawUser.TDDrawControlLanguage.ExchangeThreadSourceFileNoOpen] = "Quelle: Die Datei kann nicht geöffnet werden. ";
                    text[TDDrawUser.TDDrawControlLanguage.ExchangeThreadSourceFileNoDestroy] = "Quelle: Die Datei konnte nicht komplett zerstört werden. ";
                    text[TDDrawUser.TDDrawControlLanguage.ExchangeThreadDestPathNoExits] = "Ziel: Der Pfad ist nicht vorhanden. ";
                    text[TDDrawUser.TDDrawControlLanguage.ExchangeThreadDestCanChange] = "Das Ziel kann geändert werden. ";
                    text[TDDrawUser.TDDrawControlLanguage.ExchangeThreadDestFileNoRetime] = "Ziel: Die Zeit konnte nicht geändert werden. ";
                    text[TDDrawUser.TDDrawControlLanguage.ExchangeThreadDestVolumeReadOnly] = "Ziel: Das Volumen kann nur gelesen werden. ";
                    text[TDDrawUser.TDDrawControlLanguage.ExchangeThreadDestVolumeNoMemoryMax] = "Ziel: Das Volumen hat nicht genug Speicherplatz. Der freie Speicher kann maximal ausgenutzt werden. ";
                    text[TDDrawUser.TDDrawControlLanguage.ExchangeThreadDestVolumeNoMemory] = "Ziel: Das Volumen hat nicht genug Speicherplatz. ";
                    text[TDDrawUser.TDDrawControlLanguage.ExchangeThreadDestDirectoryExitsCombine] = "Ziel: Der Ordner ist vorhanden. Er kann kombiniert werden. ";
                    text[TDDrawUser.TDDrawControlLanguage.ExchangeThreadDestDirectoryNoRenameExits] = "Ziel: Der Ordner kann nicht umbenannt werden. Ein Ordner mit diesem Namen ist schon vorhanden. ";
                    text[TDDrawUser.TDDrawControlLanguage.ExchangeThreadDestDirectoryNoRename] = "Ziel: Der Ordner konnte nicht umbenannt werden. ";
                    text[TDDrawUser.TDDrawControlLanguage.ExchangeThreadDestDirectoryNoCreate] = "Ziel: Der Ordner kann nicht erstellt werden. ";
                    text[TDDrawUser.TDDrawControlLanguage.ExchangeThreadDestFileExitsNoDelete] = "Ziel: Die Datei ist vorhanden. Sie kann nicht gelöscht werden. ";
                    text[TDDrawUser.TDDrawControlLanguage.ExchangeThreadDestFileExitsOverride] = "Ziel: Die Datei ist vorhanden. Sie kann überschrieben werden. ";
                    text[TDDrawUser.TDDrawControlLanguage.ExchangeThreadDestFileNoCreate] = "Ziel: Die Datei kann nicht erstellt werden. ";
                    text[TDDrawUser.TDDrawControlLanguage.ExchangeThreadDestFileNoCopy] = "Ziel: Die Datei konnte nicht komplett kopiert werden. ";
                    text[TDDrawUser.TDDrawControlLanguage.ExchangeThreadDestFileNoRenameExits] = "Ziel: Die Datei kann nicht umbenannt werden. Eine Datei mit diesem Namen ist schon vorhanden. ";
                    text[TDDrawUser.TDDrawControlLanguage.ExchangeThreadDestFileNoRename] = "Ziel: Die Datei konnte nicht umbenannt werden. ";
                    text[TDDrawUser.TDDrawControlLanguage.ExchangeThreadDestFileNoResize] = "Ziel: Die Dateigröße konnte nicht geändert werden. ";
                    // From DirectoryExitsCombine down to FileNoDestroy, each text ends with a path
                    // label and no path; the path itself is not stored in this array.
                    text[TDDrawUser.TDDrawControlLanguage.ExchangeThreadDirectoryExitsCombine] = "Der Ordner ist vorhanden. Er kann kombiniert werden. Pfad = ";
                    text[TDDrawUser.TDDrawControlLanguage.ExchangeThreadDirectoryNoCreate] = "Der Ordner kann nicht erstellt werden. Pfad = ";
                    text[TDDrawUser.TDDrawControlLanguage.ExchangeThreadDirectoryNoCreateNoMemory] = "Der Ordner kann nicht erstellt werden. Das Volumen hat nicht genug Speicherplatz. Pfad = "; 
                    text[TDDrawUser.TDDrawControlLanguage.ExchangeThreadDirectoryNoDelete] = "Der Ordner konnte nicht gelöscht werden. Pfad = ";
                    text[TDDrawUser.TDDrawControlLanguage.ExchangeThreadDirectoryNoExits] = "Der Ordner ist nicht vorhanden. Pfad = ";
                    text[TDDrawUser.TDDrawControlLanguage.ExchangeThreadDirectoryNoRename] = "Der Ordner konnte nicht umbenannt werden. Pfad = ";
                    text[TDDrawUser.TDDrawControlLanguage.ExchangeThreadFileExitsOverride] = "Die Datei ist vorhanden. Sie kann überschrieben werden. Pfad = ";
                    text[TDDrawUser.TDDrawControlLanguage.ExchangeThreadFileNoMove] = "Die Datei konnte nicht verschoben werden. Pfad = ";
                    text[TDDrawUser.TDDrawControlLanguage.ExchangeThreadFileNoDelete] = "Die Datei konnte nicht gelöscht werden. Pfad = ";
                    text[TDDrawUser.TDDrawControlLanguage.ExchangeThreadFileNoRename] = "Die Datei konnte nicht umbenannt werden. Pfad = ";
                    text[TDDrawUser.TDDrawControlLanguage.ExchangeThreadFileNoDestroy] = "Die Datei konnte nicht komplett zerstört werden. Pfad = ";
                    // Volume, Available and Need hold bare labels ending in " = ", the
                    // counterparts of indices 13, 15 and 16.
                    text[TDDrawUser.TDDrawControlLanguage.ExchangeThreadVolume] = "Volumen = ";
                    text[TDDrawUser.TDDrawControlLanguage.ExchangeThreadVolumeNoMemory] = "Das Volumen hat nicht genug Speicherplatz. ";
                    text[TDDrawUser.TDDrawControlLanguage.ExchangeThreadAvailable] = "Vorhanden = ";
                    text[TDDrawUser.TDDrawControlLanguage.ExchangeThreadNeed] = "Benötigt = ";
                    break;

                // Any code other than "de" lands here, so these English strings are what every
                // unsupported language shows. The branch writes the same 41 indices as the German
                // one. An index set in only one branch would read as null in the other language.
                default: // "en"
                    text[TDDrawUser.TDDrawControlLanguage.ExchangeThreadSourceDirectoryNoExits] = "Source: The folder does not exist. ";
                    text[TDDrawUser.TDDrawControlLanguage.ExchangeThreadSourceCanChange] = "The source can be changed. ";
                    text[TDDrawUser.TDDrawControlLanguage.ExchangeThreadSourceFileNoExits] = "Source: The file does not exist ";
                    text[TDDrawUser.TDDrawControlLanguage.ExchangeThreadSourceFileNoMove] = "Source: The file can not be moved. ";
                    text[TDDrawUser.TDDrawControlLanguage.ExchangeThreadSourceFileNoRead] = "Source: The file can not be read. ";
                    text[TDDrawUser.TDDrawControlLanguage.ExchangeThreadSourceFileNoDelete] = "Source: The file can not be deleted. ";
                    text[TDDrawUser.TDDrawControlLanguage.ExchangeThreadSourceFileNoRename] = "Source: The file can not be renamed. ";
                    text[TDDrawUser.TDDrawControlLanguage.ExchangeThreadSourceFileNoOpen] = "Source: The file can not be opened. ";
                    text[TDDrawUser.TDDrawControlLanguage.ExchangeThreadSourceFileNoDestroy] = "Source: The file could not be completely destroyed. ";
                    text[TDDrawUser.TDDrawControlLanguage.ExchangeThreadDestPathNoExits] = "Target: The path does not exist. ";
                    text[TDDrawUser.TDDrawControlLanguage.ExchangeThreadDestCanChange] = "Target can be changed. ";
                    text[TDDrawUser.TDDrawControlLanguage.ExchangeThreadDestFileNoRetime] = "Target: The time could not be modified. ";
                    text[TDDrawUser.TDDrawControlLanguage.ExchangeThreadDestVolumeReadOnly] = "Target: The volume is read-only. ";
                    text[TDDrawUser.TDDrawControlLanguage.ExchangeThreadDestVolumeNoMemoryMax] = "Target: The volume does not have enough storage space. The free space can be utilized to the maximum. ";
                    text[TDDrawUser.TDDrawControlLanguage.ExchangeThreadDestVolumeNoMemory] = "Target: The volume does not have enough space. ";
                    text[TDDrawUser.TDDrawControlLanguage.ExchangeThreadDestDirectoryExitsCombine] = "Target: The folder exists, it can be combined. ";
                    text[TDDrawUser.TDDrawControlLanguage.ExchangeThreadDestDirectoryNoRenameExits] = "Target: The folder can not be renamed. A folder with this name already exists. ";
                    text[TDDrawUser.TDDrawControlLanguage.ExchangeThreadDestDirectoryNoRename] = "Target: The folder could not be renamed. ";
                    text[TDDrawUser.TDDrawControlLanguage.ExchangeThreadDestDirectoryNoCreate] = "Target: The folder can not be created. ";
                    text[TDDrawUser.TDDrawControlLanguage.ExchangeThreadDestFileExitsNoDelete] = "Target: The file exists, you can not be deleted. ";
                    text[TDDrawUser.TDDrawControlLanguage.ExchangeThreadDestFileExitsOverride] = "Target: The file exists, you can overwrite it. ";
                    text[TDDrawUser.TDDrawControlLanguage.ExchangeThreadDestFileNoCreate] = "Target: The file can not be created. ";
                    text[TDDrawUser.TDDrawControlLanguage.ExchangeThreadDestFileNoCopy] = "Target: The file could not be copied completely. ";
                    text[TDDrawUser.TDDrawControlLanguage.ExchangeThreadDestFileNoRenameExits] = "Target: The file can not be renamed. A file with this name already exists. ";
                    text[TDDrawUser.TDDrawControlLanguage.ExchangeThreadDestFileNoRename] = "Target: The file could not be renamed. ";
                    text[TDDrawUser.TDDrawControlLanguage.ExchangeThreadDestFileNoResize] = "Target: The size of file could not be changed. ";
                    // As in the German branch, these seven messages end with "Path = ", with the
                    // path left to follow.
                    text[TDDrawUser.TDDrawControlLanguage.ExchangeThreadDirectoryExitsCombine] = "The folder exists, it can be combined. Path = ";
                    text[TDDrawUser.TDDrawControlLanguage.ExchangeThreadDirectoryNoCreate] = "The folder can not be created. Path = ";
                    text[TDDrawUser.TDDrawControlLanguage.ExchangeThreadDirectoryNoCreateNoMemory] = "The folder can not be created, the volume does not have enough space. Path = ";
                    text[TDDrawUser.TDDrawControlLanguage.ExchangeThreadDirectoryNoDelete] = "The folder could not be deleted. Path = ";
                    text[TDDrawUser.TDDrawControlLanguage.ExchangeThreadDirectoryNoExits] = "The folder does not exist. Path = ";
                    text[TDDrawUser.TDDrawControlLanguage.ExchangeThreadDirectoryNoRename] = "The folder could not be renamed. Path = ";
                    text[TDDrawUser.TDDrawControlLanguage.ExchangeThreadFileExitsOverride] = "The file exists, you can overwrite. Path = ";
                    text[TDDrawUser.TDDrawControlLanguage.ExchangeThreadFileNoMove] = "The file could not be moved. Path = ";
                    text[TDDrawUser.TDDrawControlLanguage.ExchangeThreadFileNoDelete] = "The file could not be deleted. Path = ";
                    text[TDDrawUser.TDDrawControlLanguage.ExchangeThreadFileNoRename] = "The file could not be renamed. Path = ";
                    text[TDDrawUser.TDDrawControlLanguage.ExchangeThreadFileNoDestroy] = "The file could not be completely destroyed. Path = ";
                    text[TDDrawUser.TDDrawControlLanguage.ExchangeThreadVolume] = "Volumen = ";
                    text[TDDrawUser.TDDrawControlLanguage.ExchangeThreadVolumeNoMemory] = "The volume does not have enough space. ";
                    text[TDDrawUser.TDDrawControlLanguage.ExchangeThreadAvailable] = "Presence = ";
                    text[TDDrawUser.TDDrawControlLanguage.ExchangeThreadNeed] = "Required = ";
                    break;
            }
        }

        /// <summary>
        /// Builds the 35 ExchangeWindow strings: action names, pause and finish summaries, buttons,
        /// check boxes, tooltips, column headers and recycle messages.
        /// </summary>
        private static void SetExchangeWindowText()
        {
            // The getter calls this only while the cache is null, so the 40-slot array below is
            // freshly allocated each time the language changes.
            string[] text = MyExchangeWindowText;

            if (text == null)
            {
                // 40 slots for indices 0 to 34; the five spare slots 35 to 39 stay null.
                text = new string[40];
                MyExchangeWindowText = text;
            }

            // Ordinal, case-sensitive switch on the stored code; only "de" selects German.
            switch (MyTwoLetterISOLanguageName)
            {
                // Assignments go by constant, so their order does not matter. Titel (33) and
                // ButtonOK (34) are written here before ButtonCancel (11) with no effect on the
                // result.
                case "de":
                    text[TDDrawUser.TDDrawControlLanguage.ExchangeWindowActionMove] = "verschieben";
                    text[TDDrawUser.TDDrawControlLanguage.ExchangeWindowActionCopy] = "kopieren";
                    text[TDDrawUser.TDDrawControlLanguage.ExchangeWindowActionDelete] = "löschen";
                    text[TDDrawUser.TDDrawControlLanguage.ExchangeWindowActionRecycle] = "recyclen";
                    text[TDDrawUser.TDDrawControlLanguage.ExchangeWindowActionDestroy] = "zerstören";
                    text[TDDrawUser.TDDrawControlLanguage.ExchangeWindowActionRename] = "umbenennen";
                    text[TDDrawUser.TDDrawControlLanguage.ExchangeWindowActionRetime] = "Zeit ändern";
                    text[TDDrawUser.TDDrawControlLanguage.ExchangeWindowActionResize] = "Größe ändern";
                    text[TDDrawUser.TDDrawControlLanguage.ExchangeWindowActionVirtual] = "virtuelles arbeiten";
                    text[TDDrawUser.TDDrawControlLanguage.ExchangeWindowInfoPauseNoError] = "Pause, beendet ohne Fehler";
                    text[TDDrawUser.TDDrawControlLanguage.ExchangeWindowInfoPauseError] = "Pause, beendet mit Fehler";
                    text[TDDrawUser.TDDrawControlLanguage.ExchangeWindowTitel] = "Dateiverarbeitung";
                    text[TDDrawUser.TDDrawControlLanguage.ExchangeWindowButtonOK] = "OK";
                    text[TDDrawUser.TDDrawControlLanguage.ExchangeWindowButtonCancel] = "Abbrechen";
                    text[TDDrawUser.TDDrawControlLanguage.ExchangeWindowButtonRepeat] = "Wiederholen";
                    text[TDDrawUser.TDDrawControlLanguage.ExchangeWindowButtonExtend] = "Ziel erweitern";
                    text[TDDrawUser.TDDrawControlLanguage.ExchangeWindowCheckedDirectoryOverride] = "vorhandene Ordner kombinieren";
                    text[TDDrawUser.TDDrawControlLanguage.ExchangeWindowCheckedFileOverride] = "vorhandene Dateien überschreiben";
                    text[TDDrawUser.TDDrawControlLanguage.ExchangeWindowCheckedMaxFreeSize] = "freien Speicherplatz maximal ausnutzen";
                    text[TDDrawUser.TDDrawControlLanguage.ExchangeWindowTextTipInfo] = "Information";
                    text[TDDrawUser.TDDrawControlLanguage.ExchangeWindowTextTipCount] = "Anzahl von Ereignissen";
                    text[TDDrawUser.TDDrawControlLanguage.ExchangeWindowTextTipSize] = "Verarbeitete Größe";
                    text[TDDrawUser.TDDrawControlLanguage.ExchangeWindowTextTipMaxSize] = "Gesamte Größe";
                    text[TDDrawUser.TDDrawControlLanguage.ExchangeWindowColumnName] = "Name";
                    text[TDDrawUser.TDDrawControlLanguage.ExchangeWindowColumnAction] = "Aktion";
                    text[TDDrawUser.TDDrawControlLanguage.ExchangeWindowColumnSource] = "Quelle";
                    text[TDDrawUser.TDDrawControlLanguage.ExchangeWindowColumnDest] = "Ziel";
                    text[TDDrawUser.TDDrawControlLanguage.ExchangeWindowColumnMessage] = "Nachricht";
                    // These three are fragments: "Pause, " and "Beendet, " end with a comma and a
                    // space, and " Fehler" starts with a space.
                    text[TDDrawUser.TDDrawControlLanguage.ExchangeWindowTextInfoPause] = "Pause, ";
                    text[TDDrawUser.TDDrawControlLanguage.ExchangeWindowTextInfoEnd] = "Beendet, ";
                    text[TDDrawUser.TDDrawControlLanguage.ExchangeWindowTextInfoError] = " Fehler";
                    text[TDDrawUser.TDDrawControlLanguage.ExchangeWindowRecycleFileError] = "Quelle: Die Datei wurde nicht in den Papierkorb verschoben.";
                    text[TDDrawUser.TDDrawControlLanguage.ExchangeWindowRecycleFileNoExits] = "Quelle: Die Datei ist nicht vorhanden.";
                    text[TDDrawUser.TDDrawControlLanguage.ExchangeWindowRecycleDirectoryError] = "Quelle: Der Ordner wurde nicht in den Papierkorb verschoben.";
                    text[TDDrawUser.TDDrawControlLanguage.ExchangeWindowRecycleDirectoryNoExits] = "Quelle: Der Ordner ist nicht vorhanden.";
                    break;

                // English fallback, writing the same 35 indices as the German branch so neither
                // language leaves a filled slot null.
                default: // "en"
                    text[TDDrawUser.TDDrawControlLanguage.ExchangeWindowActionMove] = "move";
                    text[TDDrawUser.TDDrawControlLanguage.ExchangeWindowActionCopy] = "copy";
                    text[TDDrawUser.TDDrawControlLanguage.ExchangeWindowActionDelete] = "delete";
                    text[TDDrawUser.TDDrawControlLanguage.ExchangeWindowActionRecycle] = "recycle";
                    text[TDDrawUser.TDDrawControlLanguage.ExchangeWindowActionDestroy] = "destroy";
                    text[TDDrawUser.TDDrawControlLanguage.ExchangeWindowActionRename] = "rename";
                    text[TDDrawUser.TDDrawControlLanguage.ExchangeWindowActionRetime] = "change Time";
                    text[TDDrawUser.TDDrawControlLanguage.ExchangeWindowActionResize] = "resize";
                    text[TDDrawUser.TDDrawControlLanguage.ExchangeWindowActionVirtual] = "virtual working";
                    text[TDDrawUser.TDDrawControlLanguage.ExchangeWindowInfoPauseNoError] = "Pause, finished without error";
                    text[TDDrawUser.TDDrawControlLanguage.ExchangeWindowInfoPauseError] = "Pause, finished with error";
                    text[TDDrawUser.TDDrawControlLanguage.ExchangeWindowTitel] = "File processing";
                    text[TDDrawUser.TDDrawControlLanguage.ExchangeWindowButtonOK] = "OK";
                    text[TDDrawUser.TDDrawControlLanguage.ExchangeWindowButtonCancel] = "Cancel";
                    text[TDDrawUser.TDDrawControlLanguage.ExchangeWindowButtonRepeat] = "Repeat";
                    text[TDDrawUser.TDDrawControlLanguage.ExchangeWindowButtonExtend] = "Expand target";
                    text[TDDrawUser.TDDrawControlLanguage.ExchangeWindowCheckedDirectoryOverride] = "combine existing folder";
                    text[TDDrawUser.TDDrawControlLanguage.ExchangeWindowCheckedFileOverride] = "overwrite existing files";
                    text[TDDrawUser.TDDrawControlLanguage.ExchangeWindowCheckedMaxFreeSize] = "free space maximum advantage";
                    text[TDDrawUser.TDDrawControlLanguage.ExchangeWindowTextTipInfo] = "Information";
                    text[TDDrawUser.TDDrawControlLanguage.ExchangeWindowTextTipCount] = "Number of events";
                    text[TDDrawUser.TDDrawControlLanguage.ExchangeWindowTextTipSize] = "Processed size";
                    text[TDDrawUser.TDDrawControlLanguage.ExchangeWindowTextTipMaxSize] = "Total size";
                    text[TDDrawUser.TDDrawControlLanguage.ExchangeWindowColumnName] = "Name";
                    text[TDDrawUser.TDDrawControlLanguage.ExchangeWindowColumnAction] = "Action";
                    text[TDDrawUser.TDDrawControlLanguage.ExchangeWindowColumnSource] = "Source";
                    text[TDDrawUser.TDDrawControlLanguage.ExchangeWindowColumnDest] = "Target";
                    text[TDDrawUser.TDDrawControlLanguage.ExchangeWindowColumnMessage] = "Message";
                    // "Pause, " is the same in both languages; only the finish and error fragments
                    // differ.
                    text[TDDrawUser.TDDrawControlLanguage.ExchangeWindowTextInfoPause] = "Pause, ";
                    text[TDDrawUser.TDDrawControlLanguage.ExchangeWindowTextInfoEnd] = "Finished, ";
                    text[TDDrawUser.TDDrawControlLanguage.ExchangeWindowTextInfoError] = " Error";
                    text[TDDrawUser.TDDrawControlLanguage.ExchangeWindowRecycleFileError] = "Source: The file was not moved to the Trash.";
                    text[TDDrawUser.TDDrawControlLanguage.ExchangeWindowRecycleFileNoExits] = "Source: The file does not exist.";
                    text[TDDrawUser.TDDrawControlLanguage.ExchangeWindowRecycleDirectoryError] = "Source: The folder was not moved to the Trash.";
                    text[TDDrawUser.TDDrawControlLanguage.ExchangeWindowRecycleDirectoryNoExits] = "Source: The folder does not exist.";
                    break;
            }
        }

        /// <summary>
        /// Builds the 19 MessageWindow strings: seven button captions, six titles, five symbol
        /// tooltips and the show-again check box.
        /// </summary>
        private static void SetMessageWindowText()
        {
            // Only the getter calls this, and only while the cache is null, so text is null and
            // the branch below allocates.
            string[] text = MyMessageWindowText;

            if (text == null)
            {
                // 20 slots for indices 0 to 18; slot 19 stays null.
                text = new string[20];
                MyMessageWindowText = text;
            }

            // Only the exact code "de" selects German; every other code gets English.
            switch (MyTwoLetterISOLanguageName)
            {
                // The German branch sets all 19 indices, so no slot from 0 to 18 is left null in
                // this language.
                case "de":
                    text[TDDrawUser.TDDrawControlLanguage.MessageWindowButtonOK] = "OK";
                    text[TDDrawUser.TDDrawControlLanguage.MessageWindowButtonCancel] = "Abbrechen";
                    text[TDDrawUser.TDDrawControlLanguage.MessageWindowButtonYes] = "Ja";
                    text[TDDrawUser.TDDrawControlLanguage.MessageWindowButtonNo] = "Nein";
                    text[TDDrawUser.TDDrawControlLanguage.MessageWindowButtonAbort] = "Abbruch";
                    text[TDDrawUser.TDDrawControlLanguage.MessageWindowButtonRetry] = "Wiederholen";
                    text[TDDrawUser.TDDrawControlLanguage.MessageWindowButtonIgnore] = "Ignorieren";
                    text[TDDrawUser.TDDrawControlLanguage.MessageWindowTitelError] = "Fehler";
                    text[TDDrawUser.TDDrawControlLanguage.MessageWindowTitelQuestion] = "Frage";
                    text[TDDrawUser.TDDrawControlLanguage.MessageWindowTitelWarning] = "Warnung";
                    text[TDDrawUser.TDDrawControlLanguage.MessageWindowTitelInformation] = "Information";
                    text[TDDrawUser.TDDrawControlLanguage.MessageWindowTitelExclamation] = "Meldung";
                    text[TDDrawUser.TDDrawControlLanguage.MessageWindowTitelMessage] = "Nachricht";
                    text[TDDrawUser.TDDrawControlLanguage.MessageWindowTipSymbolError] = "Es wird ein Fehler angezeigt.";
                    text[TDDrawUser.TDDrawControlLanguage.MessageWindowTipSymbolQuestion] = "Es wird eine Frage gestellt.";
                    text[TDDrawUser.TDDrawControlLanguage.MessageWindowTipSymbolWarning] = "Es wird eine Warnung angezeigt.";
                    text[TDDrawUser.TDDrawControlLanguage.MessageWindowTipSymbolInformation] = "Es wird eine Information angezeigt.";
                    text[TDDrawUser.TDDrawControlLanguage.MessageWindowTipSymbolExclamation] = "Es wird ein Ausruf angezeigt.";
                    text[TDDrawUser.TDDrawControlLanguage.MessageWindowCheckedShowAgain] = "Das Fenster nochmal anzeigen";
                    break;

                // English fallback for every other code, covering the same 19 indices as the
                // German branch.
                default: // "en"
                    text[TDDrawUser.TDDrawControlLanguage.MessageWindowButtonOK] = "OK";
                    text[TDDrawUser.TDDrawControlLanguage.MessageWindowButtonCancel] = "Cancel";
                    text[TDDrawUser.TDDrawControlLanguage.MessageWindowButtonYes] = "Yes";
                    text[TDDrawUser.TDDrawControlLanguage.MessageWindowButtonNo] = "No";
                    text[TDDrawUser.TDDrawControlLanguage.MessageWindowButtonAbort] = "Abort";
                    text[TDDrawUser.TDDrawControlLanguage.MessageWindowButtonRetry] = "Retry";
                    text[TDDrawUser.TDDrawControlLanguage.MessageWindowButtonIgnore] = "Ignore";
                    text[TDDrawUser.TDDrawControlLanguage.MessageWindowTitelError] = "Error";
                    text[TDDrawUser.TDDrawControlLanguage.MessageWindowTitelQuestion] = "Question";
                    text[TDDrawUser.TDDrawControlLanguage.MessageWindowTitelWarning] = "Warning";
                    text[TDDrawUser.TDDrawControlLanguage.MessageWindowTitelInformation] = "Information";
                    text[TDDrawUser.TDDrawControlLanguage.MessageWindowTitelExclamation] = "Exclamation";
                    text[TDDrawUser.TDDrawControlLanguage.MessageWindowTitelMessage] = "Message";
                    text[TDDrawUser.TDDrawControlLanguage.MessageWindowTipSymbolError] = "It appears an error.";
                    text[TDDrawUser.TDDrawControlLanguage.MessageWindowTipSymbolQuestion] = "It is asked a question.";
                    text[TDDrawUser.TDDrawControlLanguage.MessageWindowTipSymbolWarning] = "You will see a warning.";
                    text[TDDrawUser.TDDrawControlLanguage.MessageWindowTipSymbolInformation] = "It appears information.";
                    text[TDDrawUser.TDDrawControlLanguage.MessageWindowTipSymbolExclamation] = "It appears an exclamation.";
                    text[TDDrawUser.TDDrawControlLanguage.MessageWindowCheckedShowAgain] = "Display the window again";
                    break;
            }
        }

        /// <summary>
        /// Builds the 14 MainControl tooltip strings for window size, frame, work state, help,
        /// apply and scrolling.
        /// </summary>
        private static void SetMainControlText()
        {
            string[] text;

            // The cache is copied into a local so the array can be created, stored and then filled
            // through one reference.
            text = MyMainControlText;

            if (text == null)
            {
                // 15 slots for indices 0 to 13; index 14 stays null.
                text = new string[15];
                MyMainControlText = text;
            }

            // Ordinal switch: only "de" yields German, any other code English.
            switch (MyTwoLetterISOLanguageName)
            {
                // The German branch makes 14 assignments, one per MainControl index.
                case "de":
                    text[TDDrawUser.TDDrawControlLanguage.MainControlButtonClose] = "Fenster schließen";
                    text[TDDrawUser.TDDrawControlLanguage.MainControlButtonMax] = "Fenstergröße maximieren";
                    text[TDDrawUser.TDDrawControlLanguage.MainControlButtonNorm] = "Fenstergröße normalisieren";
                    text[TDDrawUser.TDDrawControlLanguage.MainControlButtonMin] = "Fenstergröße minimieren";
                    text[TDDrawUser.TDDrawControlLanguage.MainControlButtonExpanded] = "Fenster erweitern";
                    text[TDDrawUser.TDDrawControlLanguage.MainControlButtonReduction] = "Fenster reduzieren";
                    text[TDDrawUser.TDDrawControlLanguage.MainControlButtonShowFrame] = "Fensterrand anzeigen";
                    text[TDDrawUser.TDDrawControlLanguage.MainControlButtonHideFrame] = "Fensterrand entfernen";
                    text[TDDrawUser.TDDrawControlLanguage.MainControlButtonRun] = "Arbeit wieder aufnehmen";
                    text[TDDrawUser.TDDrawControlLanguage.MainControlButtonPause] = "Arbeit pausieren";
                    text[TDDrawUser.TDDrawControlLanguage.MainControlButtonHelp] = "Hilfe aufrufen";
                    text[TDDrawUser.TDDrawControlLanguage.MainControlButtonApply] = "Änderungen übernehmen und Fenster schließen";
                    text[TDDrawUser.TDDrawControlLanguage.MainControlButtonScrollUp] = "Oberer Fensterbereich anzeigen";
                    text[TDDrawUser.TDDrawControlLanguage.MainControlButtonScrollDown] = "Unterer Fensterbereich anzeigen";
                    break;

                // English for every code other than "de", with the same 14 indices written.
                default: // "en"
                    text[TDDrawUser.TDDrawControlLanguage.MainControlButtonClose] = "Close window";
                    text[TDDrawUser.TDDrawControlLanguage.MainControlButtonMax] = "Maximize window size";
                    text[TDDrawUser.TDDrawControlLanguage.MainControlButtonNorm] = "Window size normalize";
                    text[TDDrawUser.TDDrawControlLanguage.MainControlButtonMin] = "Minimize window size";
                    text[TDDrawUser.TDDrawControlLanguage.MainControlButtonExpanded] = "Extend window";
                    text[TDDrawUser.TDDrawControlLanguage.MainControlButtonReduction] = "Reduce window";
                    text[TDDrawUser.TDDrawControlLanguage.MainControlButtonShowFrame] = "Show window border";
                    text[TDDrawUser.TDDrawControlLanguage.MainControlButtonHideFrame] = "Remove window border";
                    text[TDDrawUser.TDDrawControlLanguage.MainControlButtonRun] = "Take back to work";
                    text[TDDrawUser.TDDrawControlLanguage.MainControlButtonPause] = "Pause work";
                    text[TDDrawUser.TDDrawControlLanguage.MainControlButtonHelp] = "Open Help";
                    text[TDDrawUser.TDDrawControlLanguage.MainControlButtonApply] = "Accept changes and close window";
                    text[TDDrawUser.TDDrawControlLanguage.MainControlButtonScrollUp] = "Show upper window area";
                    text[TDDrawUser.TDDrawControlLanguage.MainControlButtonScrollDown] = "Show lower window area";
                    break;
            }
        }

        /// <summary>
        /// Builds the 24 ImageGroup strings, the media and view buttons at 0 to 16 and the tooltips
        /// at 17 to 23.
        /// </summary>
        private static void SetImageGroupText()
        {
            string[] text;

            // Null here in every call, since the ImageGroupText getter only calls this after
            // finding the cache empty.
            text = MyImageGroupText;

            if (text == null)
            {
                // 30 slots for indices 0 to 23; 24 to 29 stay null.
                text = new string[30];
                MyImageGroupText = text;
            }

            // Case-sensitive match on "de"; everything else falls to English.
            switch (MyTwoLetterISOLanguageName)
            {
                // German texts for all 24 indices.
                case "de":
                    text[TDDrawUser.TDDrawControlLanguage.ImageGroupButtonPlay] = "Abspielen";
                    text[TDDrawUser.TDDrawControlLanguage.ImageGroupButtonPause] = "Pause";
                    text[TDDrawUser.TDDrawControlLanguage.ImageGroupButtonStop] = "Anhalten";
                    text[TDDrawUser.TDDrawControlLanguage.ImageGroupButtonMuteOn] = "Ton an";
                    text[TDDrawUser.TDDrawControlLanguage.ImageGroupButtonMuteOff] = "Ton aus";
                    text[TDDrawUser.TDDrawControlLanguage.ImageGroupButtonNext] = "Nächste Datei";
                    text[TDDrawUser.TDDrawControlLanguage.ImageGroupButtonPreview] = "Vorherige Datei";
                    text[TDDrawUser.TDDrawControlLanguage.ImageGroupButtonRepeat] = "Wiederholung aktivieren";
                    text[TDDrawUser.TDDrawControlLanguage.ImageGroupButtonNoRepeat] = "Wiederholung deaktivieren";
                    text[TDDrawUser.TDDrawControlLanguage.ImageGroupButtonOrginal] = "Orginal Größe";
                    text[TDDrawUser.TDDrawControlLanguage.ImageGroupButtonNoOrginal] = "Größe anpassen";
                    text[TDDrawUser.TDDrawControlLanguage.ImageGroupButtonColor] = "Hintergrundfarbe ändern";
                    text[TDDrawUser.TDDrawControlLanguage.ImageGroupButtonNextStep] = "Nächstes Frame (Bild)";
                    text[TDDrawUser.TDDrawControlLanguage.ImageGroupButtonPreviewStep] = "Vorheriges Frame (Bild)";
                    text[TDDrawUser.TDDrawControlLanguage.ImageGroupButtonVolumePos] = "Lautstärke erhöhen";
                    text[TDDrawUser.TDDrawControlLanguage.ImageGroupButtonVolumeNeg] = "Lautstärke verringern";
                    text[TDDrawUser.TDDrawControlLanguage.ImageGroupButtonClose] = "Beenden";
                    text[TDDrawUser.TDDrawControlLanguage.ImageGroupTipGroupExpand] = "Gruppe erweitern";
                    text[TDDrawUser.TDDrawControlLanguage.ImageGroupTipToolExpand] = "Arbeitsbereich erweitern";
                    text[TDDrawUser.TDDrawControlLanguage.ImageGroupTipGroupReduce] = "Gruppe reduzieren";
                    text[TDDrawUser.TDDrawControlLanguage.ImageGroupTipToolReduce] = "Arbeitsbereich reduzieren";
                    text[TDDrawUser.TDDrawControlLanguage.ImageGroupTipColumn] = "Spaltenansicht";
                    text[TDDrawUser.TDDrawControlLanguage.ImageGroupTipList] = "Listenansicht";
                    text[TDDrawUser.TDDrawControlLanguage.ImageGroupTipThumbnail] = "Miniaturansicht";
                    break;

                // English fallback covering the same 24 indices.
                default: //"en"
                    text[TDDrawUser.TDDrawControlLanguage.ImageGroupButtonPlay] = "Play";
                    text[TDDrawUser.TDDrawControlLanguage.ImageGroupButtonPause] = "Pause";
                    text[TDDrawUser.TDDrawControlLanguage.ImageGroupButtonStop] = "Stop";
                    text[TDDrawUser.TDDrawControlLanguage.ImageGroupButtonMuteOn] = "Sound on";
                    text[TDDrawUser.TDDrawControlLanguage.ImageGroupButtonMuteOff] = "Sound off";
                    text[TDDrawUser.TDDrawControlLanguage.ImageGroupButtonNext] = "Next file";
                    text[TDDrawUser.TDDrawControlLanguage.ImageGroupButtonPreview] = "Previous file";
                    text[TDDrawUser.TDDrawControlLanguage.ImageGroupButtonRepeat] = "Activate repeat";
                    text[TDDrawUser.TDDrawControlLanguage.ImageGroupButtonNoRepeat] = "Deactivate repeat";
                    text[TDDrawUser.TDDrawControlLanguage.ImageGroupButtonOrginal] = "Original size";
                    text[TDDrawUser.TDDrawControlLanguage.ImageGroupButtonNoOrginal] = "Adjust size";
                    text[TDDrawUser.TDDrawControlLanguage.ImageGroupButtonColor] = "Change background color";
                    text[TDDrawUser.TDDrawControlLanguage.ImageGroupButtonNextStep] = "Next Frame (Picture)";
                    text[TDDrawUser.TDDrawControlLanguage.ImageGroupButtonPreviewStep] = "Previous Frame (Picture)";
                    text[TDDrawUser.TDDrawControlLanguage.ImageGroupButtonVolumePos] = "Increase the volume";
                    text[TDDrawUser.TDDrawControlLanguage.ImageGroupButtonVolumeNeg] = "Decrease the volume";
                    text[TDDrawUser.TDDrawControlLanguage.ImageGroupButtonClose] = "Close";
                    text[TDDrawUser.TDDrawControlLanguage.ImageGroupTipGroupExpand] = "Expand group";
                    text[TDDrawUser.TDDrawControlLanguage.ImageGroupTipToolExpand] = "Expand the workspace";
                    text[TDDrawUser.TDDrawControlLanguage.ImageGroupTipGroupReduce] = "Reduce group";
                    text[TDDrawUser.TDDrawControlLanguage.ImageGroupTipToolReduce] = "Reduce work area";
                    text[TDDrawUser.TDDrawControlLanguage.ImageGroupTipColumn] = "Column view";
                    text[TDDrawUser.TDDrawControlLanguage.ImageGroupTipList] = "List view";
                    text[TDDrawUser.TDDrawControlLanguage.ImageGroupTipThumbnail] = "Thumbnail";
                    break;
            }
        }

        /// <summary>
        /// Builds the six ValueControl tooltips for the limit, step, select and default buttons.
        /// </summary>
        private static void SetValueControlText()
        {
            // The cache is read and tested directly; it is always null here because the getter
            // checks first.
            string[] text = MyValueControlText;
            if (text == null)
            {
                // 10 slots for indices 0 to 5; 6 to 9 stay null.
                text = new string[10];
                MyValueControlText = text;
            }

            // Only "de" selects German.
            switch (MyTwoLetterISOLanguageName)
            {
                // German texts for indices 0 to 5.
                case "de":
                    text[TDDrawUser.TDDrawControlLanguage.ValueControlButtonMax] = "Maximaler Wert";
                    text[TDDrawUser.TDDrawControlLanguage.ValueControlButtonMin] = "Minimaler Wert";
                    // PosStep (3) is written before NegStep (2). The order does not matter because
                    // each write lands at its own index.
                    text[TDDrawUser.TDDrawControlLanguage.ValueControlButtonPosStep] = "Wert erhöhen";
                    text[TDDrawUser.TDDrawControlLanguage.ValueControlButtonNegStep] = "Wert vermindern";
                    text[TDDrawUser.TDDrawControlLanguage.ValueControlButtonSelect] = "Inhalt markieren";
                    text[TDDrawUser.TDDrawControlLanguage.ValueControlButtonDefault] = "Standard Wert";
                    break;

                // English fallback with the same six indices.
                default: // "en"
                    text[TDDrawUser.TDDrawControlLanguage.ValueControlButtonMax] = "maximum value";
                    text[TDDrawUser.TDDrawControlLanguage.ValueControlButtonMin] = "minimum value";
                    text[TDDrawUser.TDDrawControlLanguage.ValueControlButtonPosStep] = "increase value";
                    text[TDDrawUser.TDDrawControlLanguage.ValueControlButtonNegStep] = "reduce value";
                    text[TDDrawUser.TDDrawControlLanguage.ValueControlButtonSelect] = "select value";
                    text[TDDrawUser.TDDrawControlLanguage.ValueControlButtonDefault] = "default value";
                    break;
            }
        }

        /// <summary>
        /// Builds the ten PassControl strings, the three password tooltips, six setting tooltips
        /// and the show caption.
        /// </summary>
        private static void SetPassControlText()
        {
            string[] text;

            // The cache is null here whenever the getter calls this, so the array is always
            // allocated below.
            text = MyPassControlText;

            if (text == null)
            {
                // PassControlTipSettingDownUp + 2 = 8 + 2 = 10, matching the ten indices 0 to 9
                // exactly. TextPassShow at 9 fits only because of the +2.
                text = new string[PassControlTipSettingDownUp + 2];
                MyPassControlText = text;
            }

            // Only the exact code "de" selects German.
            switch (MyTwoLetterISOLanguageName)
            {
                // German texts for all ten indices, leaving no null slot.
                case "de":
                    text[TDDrawUser.TDDrawControlLanguage.PassControlTipPassVisible] = "Passwort darstellen";
                    text[TDDrawUser.TDDrawControlLanguage.PassControlTipPassInsert] = "Passwort einfügen";
                    text[TDDrawUser.TDDrawControlLanguage.PassControlTipPassRemove] = "Passwort löschen";
                    text[TDDrawUser.TDDrawControlLanguage.PassControlTipSettingASCII] = "ASCII Zeichen";
                    text[TDDrawUser.TDDrawControlLanguage.PassControlTipSettingMove] = "Zeichen im Uhrzeigersinn wechseln";
                    text[TDDrawUser.TDDrawControlLanguage.PassControlTipSettingTime] = "Mauszeiger über das ausgewählte Zeichen halten (wird automatisch übernommen)";
                    text[TDDrawUser.TDDrawControlLanguage.PassControlTipSettingCursor] = "Maus gedrückt halten und das markierte Rechteck über das Zeichen legen";
                    text[TDDrawUser.TDDrawControlLanguage.PassControlTipSettingExit] = "Übernehmen / Zurückkehren";
                    text[TDDrawUser.TDDrawControlLanguage.PassControlTipSettingDownUp] = "Seite wechseln";
                    // TextPassShow, 9, has different German text from TipPassVisible at 0,
                    // although the two share their English text.
                    text[TDDrawUser.TDDrawControlLanguage.PassControlTextPassShow] = "Passwort ansehen";
                    break;

                // English fallback for all ten indices.
                default: // "en"
                    text[TDDrawUser.TDDrawControlLanguage.PassControlTipPassVisible] = "Show Password";
                    text[TDDrawUser.TDDrawControlLanguage.PassControlTipPassInsert] = "Insert Password";
                    text[TDDrawUser.TDDrawControlLanguage.PassControlTipPassRemove] = "Delete Password";
                    text[TDDrawUser.TDDrawControlLanguage.PassControlTipSettingASCII] = "ASCII characters";
                    text[TDDrawUser.TDDrawControlLanguage.PassControlTipSettingMove] = "Switch characters clockwise";
                    text[TDDrawUser.TDDrawControlLanguage.PassControlTipSettingTime] = "Cursor over the selected characters hold (automatically transfers)";
                    text[TDDrawUser.TDDrawControlLanguage.PassControlTipSettingCursor] = "Hold your mouse down and put the marked rectangle over the characters";
                    text[TDDrawUser.TDDrawControlLanguage.PassControlTipSettingExit] = "Apply / Return";
                    text[TDDrawUser.TDDrawControlLanguage.PassControlTipSettingDownUp] = "Change page";
                    text[TDDrawUser.TDDrawControlLanguage.PassControlTextPassShow] = "Show Password";
                    break;
            }
        }

        /// <summary>
        /// Builds the 13 FileSaveWindow strings for folder and file labels, their tooltips, the
        /// save and cancel buttons, the rename option and two column headers.
        /// </summary>
        private static void SetFileSaveWindowText()
        {
            string[] text;

            // Always null here when reached through the getter, so the allocation below runs.
            text = MyFileSaveWindowText;

            if (text == null)
            {
                // 15 slots for indices 0 to 12; 13 and 14 stay null.
                text = new string[15];
                MyFileSaveWindowText = text;
            }

            // Ordinal, case-sensitive switch; only "de" matches.
            switch (MyTwoLetterISOLanguageName)
            {
                // German texts for all 13 indices.
                case "de":
                    text[TDDrawUser.TDDrawControlLanguage.FileSaveWindowFolderLabel] = "Ordner";
                    text[TDDrawUser.TDDrawControlLanguage.FileSaveWindowTipFolderLabel] = "Der Dateiordner zum Speichern der Datei.";
                    text[TDDrawUser.TDDrawControlLanguage.FileSaveWindowTipFolderButton] = "Dateiordner ändern";
                    text[TDDrawUser.TDDrawControlLanguage.FileSaveWindowFileLabel] = "Dateiname";
                    text[TDDrawUser.TDDrawControlLanguage.FileSaveWindowTipFileLabel] = "Der Dateiname zum Speichern";
                    text[TDDrawUser.TDDrawControlLanguage.FileSaveWindowTipFileButton] = "Datei auswählen";
                    text[TDDrawUser.TDDrawControlLanguage.FileSaveWindowSaveButton] = "Speichern";
                    text[TDDrawUser.TDDrawControlLanguage.FileSaveWindowCancelButton] = "Abbrechen";
                    text[TDDrawUser.TDDrawControlLanguage.FileSaveWindowRenameChecked] = "Vorhandene Datei umbenennen";
                    text[TDDrawUser.TDDrawControlLanguage.FileSaveWindowTipRenameChecked] = "Die vorhandene Datei wird in ... Backup.* umbenannt.";
                    text[TDDrawUser.TDDrawControlLanguage.FileSaveWindowMessageNoRenamed] = "Die vorhandene Datei konnte nicht umbenannt werden.";
                    text[TDDrawUser.TDDrawControlLanguage.FileSaveWindowColumnName] = "Name";
                    text[TDDrawUser.TDDrawControlLanguage.FileSaveWindowColumnDescription] = "Beschreibung";
                    break;

                // English fallback for every other code, writing the same 13 indices.
                default: // "en"
                    text[TDDrawUser.TDDrawControlLanguage.FileSaveWindowFolderLabel] = "Folder";
                    text[TDDrawUser.TDDrawControlLanguage.FileSaveWindowTipFolderLabel] = "The folder to save the file.";
                    text[TDDrawUser.TDDrawControlLanguage.FileSaveWindowTipFolderButton] = "Dateiordner ändern";
                    text[TDDrawUser.TDDrawControlLanguage.FileSaveWindowFileLabel] = "Filename";
                    text[TDDrawUser.TDDrawControlLanguage.FileSaveWindowTipFileLabel] = "The file name to store.";
                    text[TDDrawUser.TDDrawControlLanguage.FileSaveWindowTipFileButton] = "Select file";
                    text[TDDrawUser.TDDrawControlLanguage.FileSaveWindowSaveButton] = "Save";
                    text[TDDrawUser.TDDrawControlLanguage.FileSaveWindowCancelButton] = "Cancel";
                    text[TDDrawUser.TDDrawControlLanguage.FileSaveWindowRenameChecked] = "Rename existing file";
                    text[TDDrawUser.TDDrawControlLanguage.FileSaveWindowTipRenameChecked] = "The existing file is renamed to ... Backup.* .";
                    text[TDDrawUser.TDDrawControlLanguage.FileSaveWindowMessageNoRenamed] = "The existing file could not be renamed.";
                    text[TDDrawUser.TDDrawControlLanguage.FileSaveWindowColumnName] = "Name";
                    text[TDDrawUser.TDDrawControlLanguage.FileSaveWindowColumnDescription] = "Description";
                    break;
            }
        }


        /// <summary>
        /// Builds the 12 FontWindow strings: four column headers, six style names, the apply button
        /// and the zoom label.
        /// </summary>
        private static void SetFontWindowText()
        {
            string[] text;

            // The cache is null on each call from the getter, so the array is created here.
            text = MyFontWindowText;

            if (text == null)
            {
                // 15 slots for indices 0 to 11; 12 to 14 stay null.
                text = new string[15];
                MyFontWindowText = text;
            }

            // Only "de" selects German.
            switch (MyTwoLetterISOLanguageName)
            {
                // German texts for all 12 indices.
                case "de":
                    text[TDDrawUser.TDDrawControlLanguage.FontWindowColumnName] = "Name";
                    text[TDDrawUser.TDDrawControlLanguage.FontWindowColumnSize] = "Größe";
                    text[TDDrawUser.TDDrawControlLanguage.FontWindowColumnFontTest] = "Schriftprobe";
                    text[TDDrawUser.TDDrawControlLanguage.FontWindowColumnStyle] = "Stile";
                    text[TDDrawUser.TDDrawControlLanguage.FontWindowStyleRegular] = "Standard";
                    text[TDDrawUser.TDDrawControlLanguage.FontWindowStyleBold] = "Fett";
                    text[TDDrawUser.TDDrawControlLanguage.FontWindowStyleItalic] = "Kursiv";
                    text[TDDrawUser.TDDrawControlLanguage.FontWindowStyleBoldItalic] = "Fett Kursiv";
                    text[TDDrawUser.TDDrawControlLanguage.FontWindowStyleUnderline] = "unterstrichen";
                    text[TDDrawUser.TDDrawControlLanguage.FontWindowStyleStrikeout] = "durchgestrichen";
                    text[TDDrawUser.TDDrawControlLanguage.FontWindowButtonApply] = "Übernehmen";
                    text[TDDrawUser.TDDrawControlLanguage.FontWindowZoomFactor] = "Darstellungsgröße";
                    break;

                // English fallback for the same 12 indices.
                default: // "en"
                    text[TDDrawUser.TDDrawControlLanguage.FontWindowColumnName] = "Name";
                    text[TDDrawUser.TDDrawControlLanguage.FontWindowColumnSize] = "Size";
                    text[TDDrawUser.TDDrawControlLanguage.FontWindowColumnFontTest] = "Specimen signature";
                    text[TDDrawUser.TDDrawControlLanguage.FontWindowColumnStyle] = "Styles";
                    text[TDDrawUser.TDDrawControlLanguage.FontWindowStyleRegular] = "Regular";
                    text[TDDrawUser.TDDrawControlLanguage.FontWindowStyleBold] = "Bold";
                    text[TDDrawUser.TDDrawControlLanguage.FontWindowStyleItalic] = "Italic";
                    text[TDDrawUser.TDDrawControlLanguage.FontWindowStyleBoldItalic] = "Bold italic";
                    text[TDDrawUser.TDDrawControlLanguage.FontWindowStyleUnderline] = "Underline";
                    text[TDDrawUser.TDDrawControlLanguage.FontWindowStyleStrikeout] = "Strikeout";
                    text[TDDrawUser.TDDrawControlLanguage.FontWindowButtonApply] = "Apply";
                    text[TDDrawUser.TDDrawControlLanguage.FontWindowZoomFactor] = "Display size";
                    break;
            }
        }

        /// <summary>
        /// Builds the six ColorWindow strings, five clipboard and delete tooltips plus the apply
        /// button.
        /// </summary>
        private static void SetColorWindowText()
        {
            string[] text;

            // Null whenever the getter calls this, so a new array follows.
            text = MyColorWindowText;

            if (text == null)
            {
                // 10 slots for indices 0 to 5; 6 to 9 stay null.
                text = new string[10];
                MyColorWindowText = text;
            }

            // Case-sensitive match on "de".
            switch (MyTwoLetterISOLanguageName)
            {
                // German texts for indices 0 to 5.
                case "de":
                    text[TDDrawUser.TDDrawControlLanguage.ColorWindowUserButtonTipCopy] = "Ausgewählte Farbe in die Zwischenablage kopieren";
                    text[TDDrawUser.TDDrawControlLanguage.ColorWindowUserButtonTipCopyAll] = "Alle Farben in die Zwischenablage kopieren";
                    text[TDDrawUser.TDDrawControlLanguage.ColorWindowUserButtonTipInsert] = "Farben aus der Zwischenablage einfügen";
                    text[TDDrawUser.TDDrawControlLanguage.ColorWindowUserButtonTipDelete] = "Ausgewählte Farbe löschen";
                    text[TDDrawUser.TDDrawControlLanguage.ColorWindowUserButtonTipDeleteAll] = "Alle Farben löschen";
                    text[TDDrawUser.TDDrawControlLanguage.ColorWindowButtonApply] = "Übernehmen";
                    break;

                // English fallback for the same six indices.
                default: // "en"
                    text[TDDrawUser.TDDrawControlLanguage.ColorWindowUserButtonTipCopy] = "Copy selected color to the clipboard";
                    text[TDDrawUser.TDDrawControlLanguage.ColorWindowUserButtonTipCopyAll] = "Copy all colors to the clipboard";
                    text[TDDrawUser.TDDrawControlLanguage.ColorWindowUserButtonTipInsert] = "Paste colors from the clipboard";
                    text[TDDrawUser.TDDrawControlLanguage.ColorWindowUserButtonTipDelete] = "Delete the selected color";
                    text[TDDrawUser.TDDrawControlLanguage.ColorWindowUserButtonTipDeleteAll] = "Clear all colors";
                    text[TDDrawUser.TDDrawControlLanguage.ColorWindowButtonApply] = "Apply";
                    break;
            }
        }

        /// <summary>
        /// Builds the 14 FontTextWindow strings for color, font, transparency, preview, alignment
        /// and clipboard actions.
        /// </summary>
        private static void SetFontTextWindowText()
        {
            string[] text;

            // The getter calls this only while the cache is null, so the allocation below always
            // runs.
            text = MyFontTextWindowText;

            if (text == null)
            {
                // 15 slots for indices 0 to 13, so only index 14 is spare.
                text = new string[15];
                MyFontTextWindowText = text;
            }

            // Only the exact code "de" gives German.
            switch (MyTwoLetterISOLanguageName)
            {
                // German texts for all 14 indices.
                case "de":
                    text[TDDrawUser.TDDrawControlLanguage.FontTextWindowToolTipColor] = "Schriftfarbe wechseln";
                    text[TDDrawUser.TDDrawControlLanguage.FontTextWindowToolTipFont] = "Schriftart auswählen";
                    text[TDDrawUser.TDDrawControlLanguage.FontTextWindowToolTipFontInfo] = "Schriftart";
                    text[TDDrawUser.TDDrawControlLanguage.FontTextWindowToolTipAlpha] = "Schriftfarbe transparenz";
                    text[TDDrawUser.TDDrawControlLanguage.FontTextWindowToolTipPreview] = "Vorschau anzeigen";
                    text[TDDrawUser.TDDrawControlLanguage.FontTextWindowToolTipHideTextButton] = "Tasten im Textfeld ausblenden";
                    text[TDDrawUser.TDDrawControlLanguage.FontTextWindowButtonApply] = "Übernehmen";
                    text[TDDrawUser.TDDrawControlLanguage.FontTextWindowToolTipBackColor] = "Schriftfarbe und Hintergrundfarbe wechseln";
                    text[TDDrawUser.TDDrawControlLanguage.FontTextWindowToolTipLeftAlignment] = "Text linksbündig ausrichten";
                    text[TDDrawUser.TDDrawControlLanguage.FontTextWindowToolTipCenterAlignment] = "Text zentral ausrichten";
                    text[TDDrawUser.TDDrawControlLanguage.FontTextWindowToolTipRightAlignment] = "Text rechtsbündig ausrichten";
                    text[TDDrawUser.TDDrawControlLanguage.FontTextWindowButtonTipInsert] = "Text aus der Zwischenablage einfügen oder die Tastenkombination STRG V im Textfeld benutzen";
                    text[TDDrawUser.TDDrawControlLanguage.FontTextWindowButtonTipCopy] = "Text in die Zwischenablage kopieren oder die Tastenkombination STRG C im Textfeld benutzen";
                    text[TDDrawUser.TDDrawControlLanguage.FontTextWindowButtonTipRestore] = "Änderung rückgängig machen";
                    break;

                // English fallback for the same 14 indices.
                default: // "en"
                    text[TDDrawUser.TDDrawControlLanguage.FontTextWindowToolTipColor] = "Change font color";
                    text[TDDrawUser.TDDrawControlLanguage.FontTextWindowToolTipFont] = "Select font";
                    text[TDDrawUser.TDDrawControlLanguage.FontTextWindowToolTipFontInfo] = "Font";
                    text[TDDrawUser.TDDrawControlLanguage.FontTextWindowToolTipAlpha] = "Font color transparency";
                    text[TDDrawUser.TDDrawControlLanguage.FontTextWindowToolTipPreview] = "Show preview";
                    text[TDDrawUser.TDDrawControlLanguage.FontTextWindowToolTipHideTextButton] = "Hide buttons in the text box";
                    text[TDDrawUser.TDDrawControlLanguage.FontTextWindowButtonApply] = "Apply";
                    text[TDDrawUser.TDDrawControlLanguage.FontTextWindowToolTipBackColor] = "Change font color and background color";
                    text[TDDrawUser.TDDrawControlLanguage.FontTextWindowToolTipLeftAlignment] = "Align text to the left";
                    text[TDDrawUser.TDDrawControlLanguage.FontTextWindowToolTipCenterAlignment] = "Align text center";
                    text[TDDrawUser.TDDrawControlLanguage.FontTextWindowToolTipRightAlignment] = "Align text to the right";
                    text[TDDrawUser.TDDrawControlLanguage.FontTextWindowButtonTipInsert] = "Insert text from the clipboard or use the CTRL V in the text box";
                    text[TDDrawUser.TDDrawControlLanguage.FontTextWindowButtonTipCopy] = "Copy text to the clipboard or use CTRL C in the text box";
                    text[TDDrawUser.TDDrawControlLanguage.FontTextWindowButtonTipRestore] = "Make change reversed";
                    break;
            }
        }

        // Text of the ProductVersion Class
        private static void SetProductVersionText()
        {
            // Builds the 16 ProductVersion strings: three function-state messages, the version
            // label, four product kinds, four matching tooltips and four limit and link labels.
            // The cache is null whenever the getter calls this.
            string[] text = MyProductVersionText;

            if (text == null)
            {
                // 20 slots for indices 0 to 15; 16 to 19 stay null.
                text = new string[20];
                MyProductVersionText = text;
            }

            // Ordinal switch on the code; only "de" matches.
            switch (MyTwoLetterISOLanguageName)
            {
                // German texts for all 16 indices.
                case "de":
                    text[TDDrawUser.TDDrawControlLanguage.ProductVersionTextMessageNoInstalled] = "Die Software wurde nicht korrekt installiert.";
                    text[TDDrawUser.TDDrawControlLanguage.ProductVersionTextFunctionNoWorking] = "Die Funktion kann in dieser Programmversion nicht ausgeführt werden.";
                    text[TDDrawUser.TDDrawControlLanguage.ProductVersionTextFunctionNoAgain] = "Die Funktion ist in dieser Programmversion nicht mehr verfügbar.";
                    text[TDDrawUser.TDDrawControlLanguage.ProductVersionTextProductVersion] = "Produktversion";
                    text[TDDrawUser.TDDrawControlLanguage.ProductVersionTextProductFreeware] = "Kostenlos";
                    text[TDDrawUser.TDDrawControlLanguage.ProductVersionTextProductRegistration] = "Registrierung";
                    text[TDDrawUser.TDDrawControlLanguage.ProductVersionTextProductAdvertising] = "Werbung";
                    text[TDDrawUser.TDDrawControlLanguage.ProductVersionTextProductSale] = "Verkauf";
                    text[TDDrawUser.TDDrawControlLanguage.ProductVersionTextTipFreeware] = "Von der Produktseite herunterladen.";
                    text[TDDrawUser.TDDrawControlLanguage.ProductVersionTextTipRegistration] = "Im Internet anmelden und registrieren.";
                    text[TDDrawUser.TDDrawControlLanguage.ProductVersionTextTipAdvertising] = "Bei der Installation wird Werbung gezeigt.";
                    text[TDDrawUser.TDDrawControlLanguage.ProductVersionTextTipSale] = "Das Produkt kann im Onlineshop gekauft werden.";
                    text[TDDrawUser.TDDrawControlLanguage.ProductVersionTextTipNoLimit] = "unbegrenzt";
                    text[TDDrawUser.TDDrawControlLanguage.ProductVersionTextTipLimit] = "begrenzt";
                    text[TDDrawUser.TDDrawControlLanguage.ProductVersionTextTipClosed] = "gesperrt";
                    text[TDDrawUser.TDDrawControlLanguage.ProductVersionTextTipLink] = "Die Seite öffnen";
                    break;   

                // English fallback for every other code, with the same 16 indices.
                default: // "en"
                    text[TDDrawUser.TDDrawControlLanguage.ProductVersionTextMessageNoInstalled] = "The software was not installed correctly.";
                    text[TDDrawUser.TDDrawControlLanguage.ProductVersionTextFunctionNoWorking] = "The function can not be executed in this program version.";
                    text[TDDrawUser.TDDrawControlLanguage.ProductVersionTextFunctionNoAgain] = "The function is no longer available in this program version.";
                    text[TDDrawUser.TDDrawControlLanguage.ProductVersionTextProductVersion] = "Product version";
                    text[TDDrawUser.TDDrawControlLanguage.ProductVersionTextProductFreeware] = "Free";
                    text[TDDrawUser.TDDrawControlLanguage.ProductVersionTextProductRegistration] = "Registration";
                    text[TDDrawUser.TDDrawControlLanguage.ProductVersionTextProductAdvertising] = "Advertising";
                    text[TDDrawUser.TDDrawControlLanguage.ProductVersionTextProductSale] = "Sale";
                    text[TDDrawUser.TDDrawControlLanguage.ProductVersionTextTipFreeware] = "Download from the product page.";
                    text[TDDrawUser.TDDrawControlLanguage.ProductVersionTextTipRegistration] = "Sign on the internet and register.";
                    text[TDDrawUser.TDDrawControlLanguage.ProductVersionTextTipAdvertising] = "When installing advertising is shown.";
                    text[TDDrawUser.TDDrawControlLanguage.ProductVersionTextTipSale] = "The product can be purchased in the online shop.";
                    text[TDDrawUser.TDDrawControlLanguage.ProductVersionTextTipNoLimit] = "unlimited";
                    text[TDDrawUser.TDDrawControlLanguage.ProductVersionTextTipLimit] = "limited";
                    text[TDDrawUser.TDDrawControlLanguage.ProductVersionTextTipClosed] = "blocked";
                    text[TDDrawUser.TDDrawControlLanguage.ProductVersionTextTipLink] = "Open the page";
                    break;
            }
        }

        /// <summary>
        /// Builds the eight MainInfoWindow strings, seven tool captions and the question before
        /// opening the website.
        /// </summary>
        private static void SetMainInfoWindowText()
        {
            // Null whenever reached from the getter.
            string[] text = MyMainInfoWindowText;

            if (text == null)
            {
                // 10 slots for indices 0 to 7; 8 and 9 stay null.
                text = new string[10];
                MyMainInfoWindowText = text;
            }

            // Only "de" selects German.
            switch (MyTwoLetterISOLanguageName)
            {
                // German texts for indices 0 to 7.
                case "de":
                    text[TDDrawUser.TDDrawControlLanguage.MainInfoWindowToolTextApplause] = "Applaus";
                    text[TDDrawUser.TDDrawControlLanguage.MainInfoWindowToolTextHelp] = "Hilfe";
                    text[TDDrawUser.TDDrawControlLanguage.MainInfoWindowToolTextError] = "Fehler";
                    text[TDDrawUser.TDDrawControlLanguage.MainInfoWindowToolTextSuggestions] = "Vorschläge";
                    text[TDDrawUser.TDDrawControlLanguage.MainInfoWindowToolTextBusiness] = "Business";
                    text[TDDrawUser.TDDrawControlLanguage.MainInfoWindowToolTextMail] = "Nachricht";
                    text[TDDrawUser.TDDrawControlLanguage.MainInfoWindowToolTextSetting] = "Einstellung";
                    text[TDDrawUser.TDDrawControlLanguage.MainInfoWindowQuestionMessageInternet] = "Soll die Internetseite aufgerufen werden?";
                    break;

                // English fallback for the same eight indices.
                default: // "en"
                    text[TDDrawUser.TDDrawControlLanguage.MainInfoWindowToolTextApplause] = "Applause";
                    text[TDDrawUser.TDDrawControlLanguage.MainInfoWindowToolTextHelp] = "Help";
                    text[TDDrawUser.TDDrawControlLanguage.MainInfoWindowToolTextError] = "Error";
                    text[TDDrawUser.TDDrawControlLanguage.MainInfoWindowToolTextSuggestions] = "Suggestions";
                    text[TDDrawUser.TDDrawControlLanguage.MainInfoWindowToolTextBusiness] = "Business";
                    text[TDDrawUser.TDDrawControlLanguage.MainInfoWindowToolTextMail] = "Mail";
                    text[TDDrawUser.TDDrawControlLanguage.MainInfoWindowToolTextSetting] = "Setting";
                    text[TDDrawUser.TDDrawControlLanguage.MainInfoWindowQuestionMessageInternet] = "Should the website be called?";
                    break;
            }
        }

        /// <summary>
        /// Builds the 62 MainInfoSettingPanel strings for the program, display, language,
        /// settings-file and file-extension groups, including their questions and error messages.
        /// </summary>
        private static void SetMainInfoSettingPanelText()
        {
            // Always null here when called from the getter, so a new array is created.
            string[] text = MyMainInfoSettingPanelText;

            if (text == null)
            {
                // 65 slots for indices 0 to 61; 62 to 64 stay null.
                text = new string[65];
                MyMainInfoSettingPanelText = text;
            }

            // Only the exact code "de" selects German.
            switch (MyTwoLetterISOLanguageName)
            {
                // German texts for all 62 indices.
                case "de":
                    text[TDDrawUser.TDDrawControlLanguage.MainInfoSettingPanelGroupInformation] = "Programm";
                    text[TDDrawUser.TDDrawControlLanguage.MainInfoSettingPanelGroupDisplayFactor] = "Darstellungsgröße";
                    text[TDDrawUser.TDDrawControlLanguage.MainInfoSettingPanelGroupLanguage] = "Sprachauswahl";
                    text[TDDrawUser.TDDrawControlLanguage.MainInfoSettingPanelGroupSetting] = "Einstellungsdatei";
                    text[TDDrawUser.TDDrawControlLanguage.MainInfoSettingPanelGroupFileExtension] = "Dateierweiterung";
                    text[TDDrawUser.TDDrawControlLanguage.MainInfoSettingPanelLabelInfoName] = "Name";
                    text[TDDrawUser.TDDrawControlLanguage.MainInfoSettingPanelLabelInfoVersion] = "Version";
                    text[TDDrawUser.TDDrawControlLanguage.MainInfoSettingPanelLabelDisplayFactorMonitor] = "Monitor";
                    text[TDDrawUser.TDDrawControlLanguage.MainInfoSettingPanelLabelDisplayFactorZoll] = "Zoll";
                    text[TDDrawUser.TDDrawControlLanguage.MainInfoSettingPanelLabelDisplayFactorAspectRatio] = "Seitenverhältnis";
                    text[TDDrawUser.TDDrawControlLanguage.MainInfoSettingPanelLabelDisplayFactorScreen] = "Auflösung";
                    text[TDDrawUser.TDDrawControlLanguage.MainInfoSettingPanelCheckedDisplayFactorCalculate] = "berechnen";
                    text[TDDrawUser.TDDrawControlLanguage.MainInfoSettingPanelCheckedFileExtensionRegister] = "registrieren";
                    text[TDDrawUser.TDDrawControlLanguage.MainInfoSettingPanelButtonTipInfoInternet] = "Internetseite öffnen";
                    text[TDDrawUser.TDDrawControlLanguage.MainInfoSettingPanelButtonTipDisplayFactorOne] = "Standardmonitor, HD, FullHD (100%)";
                    text[TDDrawUser.TDDrawControlLanguage.MainInfoSettingPanelButtonTipDisplayFactorTwo] = "4K Monitor, UHD-1 (200%)";
                    text[TDDrawUser.TDDrawControlLanguage.MainInfoSettingPanelButtonTipDisplayFactorThree] = "6K-8K Monitor, UHD-2 (300%)";
                    text[TDDrawUser.TDDrawControlLanguage.MainInfoSettingPanelButtonTipDisplayFactorReset] = "Wert zurücksetzen";
                    text[TDDrawUser.TDDrawControlLanguage.MainInfoSettingPanelButtonTipDisplayFactorCalculate] = "Darstellungsgröße berechnen";
                    text[TDDrawUser.TDDrawControlLanguage.MainInfoSettingPanelButtonDisplayFactorApply] = "übernehmen";
                    text[TDDrawUser.TDDrawControlLanguage.MainInfoSettingPanelButtonLanguageApply] = "übernehmen";
                    text[TDDrawUser.TDDrawControlLanguage.MainInfoSettingPanelButtonTipLanguageSave] = "Sprachdatei in Englisch und Deutsch erstellen";
                    text[TDDrawUser.TDDrawControlLanguage.MainInfoSettingPanelButtonTipLanguageEdit] = "Sprachdatei bearbeiten";
                    text[TDDrawUser.TDDrawControlLanguage.MainInfoSettingPanelButtonTipLanguageRemove] = "Sprachdatei löschen";
                    text[TDDrawUser.TDDrawControlLanguage.MainInfoSettingPanelButtonTipLanguageInternet] = "Internetseite für das Programm \"LanguageWriter\" öffnen";
                    text[TDDrawUser.TDDrawControlLanguage.MainInfoSettingPanelButtonSettingRemove] = "löschen";
                    text[TDDrawUser.TDDrawControlLanguage.MainInfoSettingPanelColumnLanguageName] = "Name";
                    text[TDDrawUser.TDDrawControlLanguage.MainInfoSettingPanelColumnLanguageInstall] = "Aktuell";
                    text[TDDrawUser.TDDrawControlLanguage.MainInfoSettingPanelColumnLanguageSystem] = "System";
                    text[TDDrawUser.TDDrawControlLanguage.MainInfoSettingPanelColumnLanguageDefault] = "Standard";
                    text[TDDrawUser.TDDrawControlLanguage.MainInfoSettingPanelColumnLanguageTranslate] = "automatische Übersetzung";
                    text[TDDrawUser.TDDrawControlLanguage.MainInfoSettingPanelColumnFileExtensionName] = "Name";
                    text[TDDrawUser.TDDrawControlLanguage.MainInfoSettingPanelColumnFileExtensionDescription] = "Beschreibung";
                    text[TDDrawUser.TDDrawControlLanguage.MainInfoSettingPanelValueLanguageFileNoExist] = "Keine Sprachdatei vorhanden.";
                    text[TDDrawUser.TDDrawControlLanguage.MainInfoSettingPanelValueLanguageFileNoLoaded] = "Die Sprachdatei ist nicht geladen.";
                    text[TDDrawUser.TDDrawControlLanguage.MainInfoSettingPanelValueSettingFileNoExist] = "Keine Einstellungsdatei vorhanden.";
                    // The display and language apply questions, 36 and 41, carry identical text in
                    // each language but keep separate slots, so either can be reworded alone.
                    text[TDDrawUser.TDDrawControlLanguage.MainInfoSettingPanelMessageQuestionDisplayApplyRestart] = "Die Einstellung wird beim Neustart übernommen. Soll das Programm jetzt neu gestartet werden?";
                    text[TDDrawUser.TDDrawControlLanguage.MainInfoSettingPanelMessageQuestionLanguageSaveOverride] = "Die Sprachdatei ist schon vorhanden. Soll Sie überschrieben werden?";
                    text[TDDrawUser.TDDrawControlLanguage.MainInfoSettingPanelMessageQuestionLanguageSaveRestart] = "Die Sprachdatei wurde erstellt. Soll das Programm jetzt gestartet werden um Sie zu laden?";
                    text[TDDrawUser.TDDrawControlLanguage.MainInfoSettingPanelMessageQuestionLanguageRemoveDelete] = "Soll die aktuelle Sprachdatei wirklich gelöscht werden?";
                    text[TDDrawUser.TDDrawControlLanguage.MainInfoSettingPanelMessageQuestionLanguageRemoveRestart] = "Die Sprachdatei wurde gelöscht. Soll das Programm jetzt neu gestartet werden?";
                    text[TDDrawUser.TDDrawControlLanguage.MainInfoSettingPanelMessageQuestionLanguageApplyRestart] = "Die Einstellung wird beim Neustart übernommen. Soll das Programm jetzt neu gestartet werden?";
                    text[TDDrawUser.TDDrawControlLanguage.MainInfoSettingPanelMessageQuestionSettingRemoveDelete] = "Soll die Einstellungsdatei wirklich gelöscht werden?";
                    text[TDDrawUser.TDDrawControlLanguage.MainInfoSettingPanelMessageQuestionSettingRemoveRestart] = "Die Einstellungsdatei wurde gelöscht. Soll das Programm jetzt neu gestartet werden?";
                    text[TDDrawUser.TDDrawControlLanguage.MainInfoSettingPanelMessageErrorLanguageSaveCreate] = "Die Sprachdatei wurde nicht erstellt.";
                    text[TDDrawUser.TDDrawControlLanguage.MainInfoSettingPanelMessageErrorLanguageSaveInstall] = "Die Sprachdatei konnte nicht gespeichert werden.";
                    text[TDDrawUser.TDDrawControlLanguage.MainInfoSettingPanelMessageErrorLanguageRemove] = "Die Sprachdatei konnte nicht gelöscht werden.";
                    text[TDDrawUser.TDDrawControlLanguage.MainInfoSettingPanelMessageErrorSettingRemove] = "Die Einstellungsdatei konnte nicht gelöscht werden.";
                    text[TDDrawUser.TDDrawControlLanguage.MainInfoSettingPanelMessageInfoLanguageEdit] = "Die Sprachdatei kann mit dem Programm \"LanguageWriter\" bearbeitet werden.";
                    text[TDDrawUser.TDDrawControlLanguage.MainInfoSettingPanelGroupTipHelp] = "Hilfe öffnen";
                    text[TDDrawUser.TDDrawControlLanguage.MainInfoSettingPanelButtonFileExtensionInstall] = "erstellen";
                    text[TDDrawUser.TDDrawControlLanguage.MainInfoSettingPanelButtonFileExtensionRemove] = "entfernen";
                    text[TDDrawUser.TDDrawControlLanguage.MainInfoSettingPanelLabelFileExtensionEmpty] = "frei";
                    text[TDDrawUser.TDDrawControlLanguage.MainInfoSettingPanelLabelFileExtensionOK] = "erstellt";
                    text[TDDrawUser.TDDrawControlLanguage.MainInfoSettingPanelLabelFileFileExtensionFull] = "belegt / fehlerhaft";
                    text[TDDrawUser.TDDrawControlLanguage.MainInfoSettingPanelMessageErrorRegistryInstall] = "Die Registrierung  konnte nicht durchgeführt werden.";
                    text[TDDrawUser.TDDrawControlLanguage.MainInfoSettingPanelMessageQuestionRegistryInstallProgram] = "Das Programm wurde schon mit einem anderen Dateipfad registriert. Soll die Installation fortgeführt werden?";
                    text[TDDrawUser.TDDrawControlLanguage.MainInfoSettingPanelMessageQuestionRegistryInstallFile] = "Die Dateierweiterung wurde schon für ein anderes Programm registriert. Soll der Eintrag geändert werden?";
                    text[TDDrawUser.TDDrawControlLanguage.MainInfoSettingPanelMessageErrorRegistryRemove] = "Ein Eintrag konnte in der Registrierung nicht gelöscht werden.";
                    text[TDDrawUser.TDDrawControlLanguage.MainInfoSettingPanelMessageQuestionRegistryRemoveProgram] = "Das Programm wurde für einen anderen Dateipfad registriert. Soll der Eintrag trotzdem gelöscht werden?";
                    text[TDDrawUser.TDDrawControlLanguage.MainInfoSettingPanelMessageQuestionRegistryRemoveFile] = "Die Dateierweiterung wurde für ein anderes Programm registriert. Soll der Eintrag trotzdem gelöscht werden?";
                    text[TDDrawUser.TDDrawControlLanguage.MainInfoSettingPanelMessageQuestionRegistryAdminRestart] = "Das Programm muss nur für die Registrierung mit erweiterten Rechten neu gestartet werden. Jetzt neu starten?";
                    break;

                // English fallback for every other code, writing the same 62 indices.
                default: // "en"
                    text[TDDrawUser.TDDrawControlLanguage.MainInfoSettingPanelGroupInformation] = "Program";
                    text[TDDrawUser.TDDrawControlLanguage.MainInfoSettingPanelGroupDisplayFactor] = "Display size";
                    text[TDDrawUser.TDDrawControlLanguage.MainInfoSettingPanelGroupLanguage] = "Language selection";
                    text[TDDrawUser.TDDrawControlLanguage.MainInfoSettingPanelGroupSetting] = "Settings file";
                    text[TDDrawUser.TDDrawControlLanguage.MainInfoSettingPanelGroupFileExtension] = "File extension";
                    text[TDDrawUser.TDDrawControlLanguage.MainInfoSettingPanelLabelInfoName] = "Name";
                    text[TDDrawUser.TDDrawControlLanguage.MainInfoSettingPanelLabelInfoVersion] = "Version";
                    text[TDDrawUser.TDDrawControlLanguage.MainInfoSettingPanelLabelDisplayFactorMonitor] = "Monitor";
                    text[TDDrawUser.TDDrawControlLanguage.MainInfoSettingPanelLabelDisplayFactorZoll] = "inch";
                    text[TDDrawUser.TDDrawControlLanguage.MainInfoSettingPanelLabelDisplayFactorAspectRatio] = "Aspect ratio";
                    text[TDDrawUser.TDDrawControlLanguage.MainInfoSettingPanelLabelDisplayFactorScreen] = "Resolution";
                    text[TDDrawUser.TDDrawControlLanguage.MainInfoSettingPanelCheckedDisplayFactorCalculate] = "to calculate";
                    text[TDDrawUser.TDDrawControlLanguage.MainInfoSettingPanelCheckedFileExtensionRegister] = "to register";
                    text[TDDrawUser.TDDrawControlLanguage.MainInfoSettingPanelButtonTipInfoInternet] = "Open the website";
                    text[TDDrawUser.TDDrawControlLanguage.MainInfoSettingPanelButtonTipDisplayFactorOne] = "Default Monitor, HD, FullHD (100%)";
                    text[TDDrawUser.TDDrawControlLanguage.MainInfoSettingPanelButtonTipDisplayFactorTwo] = "4K Monitor, UHD-1 (200%)";
                    text[TDDrawUser.TDDrawControlLanguage.MainInfoSettingPanelButtonTipDisplayFactorThree] = "6K-8K Monitor, UHD-2 (300%)";
                    text[TDDrawUser.TDDrawControlLanguage.MainInfoSettingPanelButtonTipDisplayFactorReset] = "Reset value";
                    text[TDDrawUser.TDDrawControlLanguage.MainInfoSettingPanelButtonTipDisplayFactorCalculate] = "Calculate display size";
                    text[TDDrawUser.TDDrawControlLanguage.MainInfoSettingPanelButtonDisplayFactorApply] = "apply";
                    text[TDDrawUser.TDDrawControlLanguage.MainInfoSettingPanelButtonLanguageApply] = "apply";
                    text[TDDrawUser.TDDrawControlLanguage.MainInfoSettingPanelButtonTipLanguageSave] = "Create a language file in English and German";
                    text[TDDrawUser.TDDrawControlLanguage.MainInfoSettingPanelButtonTipLanguageEdit] = "Edit language file";
                    text[TDDrawUser.TDDrawControlLanguage.MainInfoSettingPanelButtonTipLanguageRemove] = "Delete language file";
                    text[TDDrawUser.TDDrawControlLanguage.MainInfoSettingPanelButtonTipLanguageInternet] = "Open the website for the program \"LanguageWriter\"";
                    text[TDDrawUser.TDDrawControlLanguage.MainInfoSettingPanelButtonSettingRemove] = "delete";
                    text[TDDrawUser.TDDrawControlLanguage.MainInfoSettingPanelColumnLanguageName] = "Name";
                    text[TDDrawUser.TDDrawControlLanguage.MainInfoSettingPanelColumnLanguageInstall] = "Installed";
                    text[TDDrawUser.TDDrawControlLanguage.MainInfoSettingPanelColumnLanguageSystem] = "System";
                    text[TDDrawUser.TDDrawControlLanguage.MainInfoSettingPanelColumnLanguageDefault] = "Default";
                    text[TDDrawUser.TDDrawControlLanguage.MainInfoSettingPanelColumnLanguageTranslate] = "Automatic translation";
                    text[TDDrawUser.TDDrawControlLanguage.MainInfoSettingPanelColumnFileExtensionName] = "Name";
                    text[TDDrawUser.TDDrawControlLanguage.MainInfoSettingPanelColumnFileExtensionDescription] = "Description";
                    text[TDDrawUser.TDDrawControlLanguage.MainInfoSettingPanelValueLanguageFileNoExist] = "No language file available.";
                    text[TDDrawUser.TDDrawControlLanguage.MainInfoSettingPanelValueLanguageFileNoLoaded] = "The language file is not loaded.";
                    text[TDDrawUser.TDDrawControlLanguage.MainInfoSettingPanelValueSettingFileNoExist] = "No settings file available.";
                    text[TDDrawUser.TDDrawControlLanguage.MainInfoSettingPanelMessageQuestionDisplayApplyRestart] = "The setting is accepted when restarting. Should the program be restarted now?";
                    text[TDDrawUser.TDDrawControlLanguage.MainInfoSettingPanelMessageQuestionLanguageSaveOverride] = "The language file already exists. Should you be overwritten?";
                    text[TDDrawUser.TDDrawControlLanguage.MainInfoSettingPanelMessageQuestionLanguageSaveRestart] = "The language file was created. Should the program be started now to load it?";
                    text[TDDrawUser.TDDrawControlLanguage.MainInfoSettingPanelMessageQuestionLanguageRemoveDelete] = "Should the current language file really be deleted?";
                    text[TDDrawUser.TDDrawControlLanguage.MainInfoSettingPanelMessageQuestionLanguageRemoveRestart] = "The language file has been deleted. Should the program be restarted now?";
                    text[TDDrawUser.TDDrawControlLanguage.MainInfoSettingPanelMessageQuestionLanguageApplyRestart] = "The setting is accepted when restarting. Should the program be restarted now?";
                    text[TDDrawUser.TDDrawControlLanguage.MainInfoSettingPanelMessageQuestionSettingRemoveDelete] = "Do you really want to delete the settings file?";
                    text[TDDrawUser.TDDrawControlLanguage.MainInfoSettingPanelMessageQuestionSettingRemoveRestart] = "The settings file has been deleted. Should the program be restarted now?";
                    text[TDDrawUser.TDDrawControlLanguage.MainInfoSettingPanelMessageErrorLanguageSaveCreate] = "The language file was not created.";
                    text[TDDrawUser.TDDrawControlLanguage.MainInfoSettingPanelMessageErrorLanguageSaveInstall] = "The language file could not be saved.";
                    text[TDDrawUser.TDDrawControlLanguage.MainInfoSettingPanelMessageErrorLanguageRemove] = "The language file could not be deleted.";
                    text[TDDrawUser.TDDrawControlLanguage.MainInfoSettingPanelMessageErrorSettingRemove] = "The settings file could not be deleted.";
                    text[TDDrawUser.TDDrawControlLanguage.MainInfoSettingPanelMessageInfoLanguageEdit] = "The language file can be edited with the program \"LanguageWriter\".";
                    text[TDDrawUser.TDDrawControlLanguage.MainInfoSettingPanelGroupTipHelp] = "Open help";
                    text[TDDrawUser.TDDrawControlLanguage.MainInfoSettingPanelButtonFileExtensionInstall] = "create";
                    text[TDDrawUser.TDDrawControlLanguage.MainInfoSettingPanelButtonFileExtensionRemove] = "delete";
                    text[TDDrawUser.TDDrawControlLanguage.MainInfoSettingPanelLabelFileExtensionEmpty] = "free";
                    text[TDDrawUser.TDDrawControlLanguage.MainInfoSettingPanelLabelFileExtensionOK] = "created";
                    text[TDDrawUser.TDDrawControlLanguage.MainInfoSettingPanelLabelFileFileExtensionFull] = "occupied / incorrect";
                    text[TDDrawUser.TDDrawControlLanguage.MainInfoSettingPanelMessageErrorRegistryInstall] = "The registration could not be performed.";
                    text[TDDrawUser.TDDrawControlLanguage.MainInfoSettingPanelMessageQuestionRegistryInstallProgram] = "The program has already been registered with a different file path. Should the installation be continued?";
                    text[TDDrawUser.TDDrawControlLanguage.MainInfoSettingPanelMessageQuestionRegistryInstallFile] = "The file extension has already been registered for another program. Should the entry be changed?";
                    text[TDDrawUser.TDDrawControlLanguage.MainInfoSettingPanelMessageErrorRegistryRemove] = "An entry could not be deleted in the registry.";
                    text[TDDrawUser.TDDrawControlLanguage.MainInfoSettingPanelMessageQuestionRegistryRemoveProgram] = "The program was registered for a different file path. Should the entry be deleted anyway?";
                    text[TDDrawUser.TDDrawControlLanguage.MainInfoSettingPanelMessageQuestionRegistryRemoveFile] = "The file extension was registered for another program. Should the entry be deleted anyway?";
                    text[TDDrawUser.TDDrawControlLanguage.MainInfoSettingPanelMessageQuestionRegistryAdminRestart] = "The program must be restarted for the registration with extended rights. Restart now?";
                    break;
            }
        }

        /// <summary>
        /// Builds the 13 MainInfoApplausePanel strings: four topic groups, the note and help
        /// captions, the mail button pair and five rating captions.
        /// </summary>
        private static void SetMainInfoApplausePanelText()
        {
            // Null whenever the getter calls this.
            string[] text = MyMainInfoApplausePanelText;

            if (text == null)
            {
                // 15 slots for indices 0 to 12; 13 and 14 stay null.
                text = new string[15];
                MyMainInfoApplausePanelText = text;
            }

            // Case-sensitive match on "de".
            switch (MyTwoLetterISOLanguageName)
            {
                // German texts for all 13 indices.
                case "de":
                    text[TDDrawUser.TDDrawControlLanguage.MainInfoApplausePanelGroupCreativity] = "Inspiration, Kreativität";
                    text[TDDrawUser.TDDrawControlLanguage.MainInfoApplausePanelGroupFunction] = "Funktion, Steuerung";
                    text[TDDrawUser.TDDrawControlLanguage.MainInfoApplausePanelGroupView] = "Darstellung, Aussehen";
                    text[TDDrawUser.TDDrawControlLanguage.MainInfoApplausePanelGroupDivision] = "Aufteilung, Anordnung";
                    text[TDDrawUser.TDDrawControlLanguage.MainInfoApplausePanelGroupNote] = "Anmerkung";
                    text[TDDrawUser.TDDrawControlLanguage.MainInfoApplausePanelGroupTipHelp] = "Hilfe öffnen";
                    text[TDDrawUser.TDDrawControlLanguage.MainInfoApplausePanelButtonMail] = "Nachricht erstellen";
                    text[TDDrawUser.TDDrawControlLanguage.MainInfoApplausePanelButtonMailTip] = "Nachricht erstellen und öffnen";
                    text[TDDrawUser.TDDrawControlLanguage.MainInfoApplausePanelCheckedFantastic] = "fantastisch";
                    text[TDDrawUser.TDDrawControlLanguage.MainInfoApplausePanelCheckedVeryGood] = "sehr gut";
                    text[TDDrawUser.TDDrawControlLanguage.MainInfoApplausePanelCheckedGood] = "gut";
                    text[TDDrawUser.TDDrawControlLanguage.MainInfoApplausePanelCheckedDefault] = "standard";
                    text[TDDrawUser.TDDrawControlLanguage.MainInfoApplausePanelCheckedModerate] = "mäßig";
                    break;

                // English fallback for the same 13 indices.
                default: // "en"
                    text[TDDrawUser.TDDrawControlLanguage.MainInfoApplausePanelGroupCreativity] = "Inspiration, creativity";
                    text[TDDrawUser.TDDrawControlLanguage.MainInfoApplausePanelGroupFunction] = "Function, control";
                    text[TDDrawUser.TDDrawControlLanguage.MainInfoApplausePanelGroupView] = "Presentation, appearance";
                    text[TDDrawUser.TDDrawControlLanguage.MainInfoApplausePanelGroupDivision] = "Division, arrangement";
                    text[TDDrawUser.TDDrawControlLanguage.MainInfoApplausePanelGroupNote] = "Note";
                    text[TDDrawUser.TDDrawControlLanguage.MainInfoApplausePanelGroupTipHelp] = "Open help";
                    text[TDDrawUser.TDDrawControlLanguage.MainInfoApplausePanelButtonMail] = "Create message";
                    text[TDDrawUser.TDDrawControlLanguage.MainInfoApplausePanelButtonMailTip] = "Create and open the message";
                    text[TDDrawUser.TDDrawControlLanguage.MainInfoApplausePanelCheckedFantastic] = "fantastic";
                    text[TDDrawUser.TDDrawControlLanguage.MainInfoApplausePanelCheckedVeryGood] = "very good";
                    text[TDDrawUser.TDDrawControlLanguage.MainInfoApplausePanelCheckedGood] = "good";
                    text[TDDrawUser.TDDrawControlLanguage.MainInfoApplausePanelCheckedDefault] = "default";
                    text[TDDrawUser.TDDrawControlLanguage.MainInfoApplausePanelCheckedModerate] = "moderate";
                    break;
            }
        }

        /// <summary>
        /// Builds the six MainInfoHelpPanel strings for the question and note groups, the help tip
        /// and the mail button pair.
        /// </summary>
        private static void SetMainInfoHelpPanelText()
        {
            // The cache is null here on every call from the getter.
            string[] text = MyMainInfoHelpPanelText;

            if (text == null)
            {
                // 10 slots for indices 0 to 5; 6 to 9 stay null.
                text = new string[10];
                MyMainInfoHelpPanelText = text;
            }

            // Only "de" selects German.
            switch (MyTwoLetterISOLanguageName)
            {
                // German texts for indices 0 to 5.
                case "de":
                    text[TDDrawUser.TDDrawControlLanguage.MainInfoHelpPanelGroupQuestion] = "Fragestellung";
                    text[TDDrawUser.TDDrawControlLanguage.MainInfoHelpPanelGroupNote] = "Anmerkung";
                    text[TDDrawUser.TDDrawControlLanguage.MainInfoHelpPanelGroupTipHelp] = "Hilfe öffnen";
                    text[TDDrawUser.TDDrawControlLanguage.MainInfoHelpPanelImageQuestionTip] = "Stellen Sie hier eine einfache Frage zu dem Programm";
                    text[TDDrawUser.TDDrawControlLanguage.MainInfoHelpPanelButtonMail] = "Nachricht erstellen";
                    text[TDDrawUser.TDDrawControlLanguage.MainInfoHelpPanelButtonMailTip] = "Nachricht erstellen und öffnen";
                    break;

                // English fallback for the same six indices.
                default: // "en"
                    text[TDDrawUser.TDDrawControlLanguage.MainInfoHelpPanelGroupQuestion] = "Questions";
                    text[TDDrawUser.TDDrawControlLanguage.MainInfoHelpPanelGroupNote] = "Note";
                    text[TDDrawUser.TDDrawControlLanguage.MainInfoHelpPanelGroupTipHelp] = "Open help";
                    text[TDDrawUser.TDDrawControlLanguage.MainInfoHelpPanelImageQuestionTip] = "Set a simple question about the program";
                    text[TDDrawUser.TDDrawControlLanguage.MainInfoHelpPanelButtonMail] = "Create message";
                    text[TDDrawUser.TDDrawControlLanguage.MainInfoHelpPanelButtonMailTip] = "Create and open the message";
                    break;
            }
        }

        /// <summary>
        /// Builds the 18 MainInfoErrorPanel strings that ask where and in which program an error
        /// occurs and whether it repeats.
        /// </summary>
        private static void SetMainInfoErrorPanelText()
        {
            // Null whenever reached from the getter, so the array below is new.
            string[] text = MyMainInfoErrorPanelText;

            if (text == null)
            {
                // 20 slots for indices 0 to 17; 18 and 19 stay null.
                text = new string[20];
                MyMainInfoErrorPanelText = text;
            }

            // Ordinal switch; only "de" matches.
            switch (MyTwoLetterISOLanguageName)
            {
                // German texts for all 18 indices.
                case "de":
                    text[TDDrawUser.TDDrawControlLanguage.MainInfoErrorPanelGroupPlace] = "Wo ist der Fehler aufgetreten?";
                    text[TDDrawUser.TDDrawControlLanguage.MainInfoErrorPanelGroupProgram] = "Bei welchem Programm tritt der Fehler auf?";
                    text[TDDrawUser.TDDrawControlLanguage.MainInfoErrorPanelGroupReproducible] = "Kommt der Fehler immer wieder vor?";
                    text[TDDrawUser.TDDrawControlLanguage.MainInfoErrorPanelGroupDescription] = "Fehlerbeschreibung";
                    text[TDDrawUser.TDDrawControlLanguage.MainInfoErrorPanelGroupTipHelp] = "Hilfe öffnen";
                    text[TDDrawUser.TDDrawControlLanguage.MainInfoErrorPanelLabelHelp] = "Geben Sie Sprechblasen, Titel oder andere Texte an";
                    text[TDDrawUser.TDDrawControlLanguage.MainInfoErrorPanelLabelWindow] = "Im Fenster, geöffnet mit";
                    text[TDDrawUser.TDDrawControlLanguage.MainInfoErrorPanelLabelGroup] = "In der Gruppe (Eingabefelder)";
                    text[TDDrawUser.TDDrawControlLanguage.MainInfoErrorPanelLabelButton] = "Beim Drücken (Taste, Schieberegler, ...)";
                    text[TDDrawUser.TDDrawControlLanguage.MainInfoErrorPanelLabelValue] = "Bei der Eingabe (Text, Zahl, ...)";
                    text[TDDrawUser.TDDrawControlLanguage.MainInfoErrorPanelLabelList] = "In der Auflistung (Zeile, Spalte, ...)";
                    text[TDDrawUser.TDDrawControlLanguage.MainInfoErrorPanelLabelFunction] = "Bei einer anderen Funktion";
                    text[TDDrawUser.TDDrawControlLanguage.MainInfoErrorPanelLabelName] = "Name";
                    text[TDDrawUser.TDDrawControlLanguage.MainInfoErrorPanelLabelVersion] = "Version";
                    text[TDDrawUser.TDDrawControlLanguage.MainInfoErrorPanelCheckedReproducibleYes] = "Ja";
                    text[TDDrawUser.TDDrawControlLanguage.MainInfoErrorPanelCheckedReproducibleNo] = "Nein";
                    text[TDDrawUser.TDDrawControlLanguage.MainInfoErrorPanelButtonMail] = "Nachricht erstellen";
                    text[TDDrawUser.TDDrawControlLanguage.MainInfoErrorPanelButtonMailTip] = "Nachricht erstellen und öffnen";
                    break;

                // English fallback for the same 18 indices.
                default: // "en"
                    text[TDDrawUser.TDDrawControlLanguage.MainInfoErrorPanelGroupPlace] = "Where is the error?";
                    text[TDDrawUser.TDDrawControlLanguage.MainInfoErrorPanelGroupProgram] = "Which program the error occurs?";
                    text[TDDrawUser.TDDrawControlLanguage.MainInfoErrorPanelGroupReproducible] = "The error occurs again and again?";
                    text[TDDrawUser.TDDrawControlLanguage.MainInfoErrorPanelGroupDescription] = "Error description";
                    text[TDDrawUser.TDDrawControlLanguage.MainInfoErrorPanelGroupTipHelp] = "Open help";
                    text[TDDrawUser.TDDrawControlLanguage.MainInfoErrorPanelLabelHelp] = "Describe the way there with balloons, titles or other texts.";
                    text[TDDrawUser.TDDrawControlLanguage.MainInfoErrorPanelLabelWindow] = "In the window, opened with";
                    text[TDDrawUser.TDDrawControlLanguage.MainInfoErrorPanelLabelGroup] = "In the group (entry fields)";
                    text[TDDrawUser.TDDrawControlLanguage.MainInfoErrorPanelLabelButton] = "To press (key, slider, ...)";
                    text[TDDrawUser.TDDrawControlLanguage.MainInfoErrorPanelLabelValue] = "When entering (text, number, ...)";
                    text[TDDrawUser.TDDrawControlLanguage.MainInfoErrorPanelLabelList] = "In the listing (row, column, ...)";
                    text[TDDrawUser.TDDrawControlLanguage.MainInfoErrorPanelLabelFunction] = "In another function";
                    text[TDDrawUser.TDDrawControlLanguage.MainInfoErrorPanelLabelName] = "Name";
                    text[TDDrawUser.TDDrawControlLanguage.MainInfoErrorPanelLabelVersion] = "Version";
                    text[TDDrawUser.TDDrawControlLanguage.MainInfoErrorPanelCheckedReproducibleYes] = "Yes";
                    text[TDDrawUser.TDDrawControlLanguage.MainInfoErrorPanelCheckedReproducibleNo] = "No";
                    text[TDDrawUser.TDDrawControlLanguage.MainInfoErrorPanelButtonMail] = "Create Message";
                    text[TDDrawUser.TDDrawControlLanguage.MainInfoErrorPanelButtonMailTip] = "Create and open the message";
                    break;
            }
        }

        /// <summary>
        /// Builds the nine MainInfoSuggestionsPanel strings: three group captions, four area labels
        /// and the mail button pair.
        /// </summary>
        private static void SetMainInfoSuggestionsPanelText()
        {
            // Always null here when called from the getter.
            string[] text = MyMainInfoSuggestionsPanelText;

            if (text == null)
            {
                // 15 slots for indices 0 to 8; 9 to 14 stay null.
                text = new string[15];
                MyMainInfoSuggestionsPanelText = text;
            }

            // Only "de" selects German.
            switch (MyTwoLetterISOLanguageName)
            {
                // German texts for indices 0 to 8.
                case "de":
                    text[TDDrawUser.TDDrawControlLanguage.MainInfoSuggestionsPanelGroupImprovement] = "Verbesserung";
                    text[TDDrawUser.TDDrawControlLanguage.MainInfoSuggestionsPanelGroupNote] = "Anmerkung";
                    text[TDDrawUser.TDDrawControlLanguage.MainInfoSuggestionsPanelGroupTipHelp] = "Hilfe öffnen";
                    text[TDDrawUser.TDDrawControlLanguage.MainInfoSuggestionsPanelLabelView] = "Aussehen, Design";
                    text[TDDrawUser.TDDrawControlLanguage.MainInfoSuggestionsPanelLabelFunktion] = "Funktion, Steuerung";
                    text[TDDrawUser.TDDrawControlLanguage.MainInfoSuggestionsPanelLabelDivision] = "Aufteilung, Anordnung";
                    text[TDDrawUser.TDDrawControlLanguage.MainInfoSuggestionsPanelLabelVarious] = "Sonstige Erweiterung";
                    text[TDDrawUser.TDDrawControlLanguage.MainInfoSuggestionsPanelButtonMail] = "Nachricht erstellen";
                    text[TDDrawUser.TDDrawControlLanguage.MainInfoSuggestionsPanelButtonMailTip] = "Nachricht erstellen und öffnen";
                    break;

                // English fallback for the same nine indices.
                default: // "en"
                    text[TDDrawUser.TDDrawControlLanguage.MainInfoSuggestionsPanelGroupImprovement] = "Improvement";
                    text[TDDrawUser.TDDrawControlLanguage.MainInfoSuggestionsPanelGroupNote] = "Note";
                    text[TDDrawUser.TDDrawControlLanguage.MainInfoSuggestionsPanelGroupTipHelp] = "Open help";
                    text[TDDrawUser.TDDrawControlLanguage.MainInfoSuggestionsPanelLabelView] = "Appearance, design";
                    text[TDDrawUser.TDDrawControlLanguage.MainInfoSuggestionsPanelLabelFunktion] = "Function, control";
                    text[TDDrawUser.TDDrawControlLanguage.MainInfoSuggestionsPanelLabelDivision] = "Division, arrangement";
                    text[TDDrawUser.TDDrawControlLanguage.MainInfoSuggestionsPanelLabelVarious] = "Other expansion";
                    text[TDDrawUser.TDDrawControlLanguage.MainInfoSuggestionsPanelButtonMail] = "Create message";
                    text[TDDrawUser.TDDrawControlLanguage.MainInfoSuggestionsPanelButtonMailTip] = "Create and open the message";
                    break;
            }
        }

        /// <summary>
        /// Builds the 15 MainInfoBusinessPanel strings for the contact form: group captions, eight
        /// contact labels, two salutations and the mail button pair.
        /// </summary>
        private static void SetMainInfoBusinessPanelText()
        {
            // Null on every call from the getter.
            string[] text = MyMainInfoBusinessPanelText;

            if (text == null)
            {
                // 20 slots for indices 0 to 14; 15 to 19 stay null.
                text = new string[20];
                MyMainInfoBusinessPanelText = text;
            }

            // Case-sensitive match on "de".
            switch (MyTwoLetterISOLanguageName)    
            {
                // German texts for all 15 indices.
                case "de":
                    text[TDDrawUser.TDDrawControlLanguage.MainInfoBusinessPanelGroupContact] = "Kontaktdaten";
                    text[TDDrawUser.TDDrawControlLanguage.MainInfoBusinessPanelGroupMessage] = "Nachricht";
                    text[TDDrawUser.TDDrawControlLanguage.MainInfoBusinessPanelGroupTipHelp] = "Hilfe öffnen";
                    text[TDDrawUser.TDDrawControlLanguage.MainInfoBusinessPanelLabelTitle] = "Anrede";
                    text[TDDrawUser.TDDrawControlLanguage.MainInfoBusinessPanelLabelFirstName] = "Vorname";
                    text[TDDrawUser.TDDrawControlLanguage.MainInfoBusinessPanelLabelSurname] = "Nachname";
                    text[TDDrawUser.TDDrawControlLanguage.MainInfoBusinessPanelLabelCompany] = "Firma";
                    text[TDDrawUser.TDDrawControlLanguage.MainInfoBusinessPanelLabelEMail] = "E-Mail";
                    text[TDDrawUser.TDDrawControlLanguage.MainInfoBusinessPanelLabelStreet] = "Straße";
                    text[TDDrawUser.TDDrawControlLanguage.MainInfoBusinessPanelLabelTown] = "Ortschaft";
                    text[TDDrawUser.TDDrawControlLanguage.MainInfoBusinessPanelLabelCountry] = "Land";
                    text[TDDrawUser.TDDrawControlLanguage.MainInfoBusinessPanelCheckedMan] = "Herr";
                    text[TDDrawUser.TDDrawControlLanguage.MainInfoBusinessPanelCheckedWomen] = "Frau";
                    text[TDDrawUser.TDDrawControlLanguage.MainInfoBusinessPanelButtonMail] = "Nachricht erstellen";
                    text[TDDrawUser.TDDrawControlLanguage.MainInfoBusinessPanelButtonMailTip] = "Nachricht erstellen und öffnen";
                    break;

                // English fallback for the same 15 indices.
                default: // "en"
                    text[TDDrawUser.TDDrawControlLanguage.MainInfoBusinessPanelGroupContact] = "Contact details";
                    text[TDDrawUser.TDDrawControlLanguage.MainInfoBusinessPanelGroupMessage] = "Message";
                    text[TDDrawUser.TDDrawControlLanguage.MainInfoBusinessPanelGroupTipHelp] = "Open help";
                    text[TDDrawUser.TDDrawControlLanguage.MainInfoBusinessPanelLabelTitle] = "Title";
                    text[TDDrawUser.TDDrawControlLanguage.MainInfoBusinessPanelLabelFirstName] = "First name";
                    text[TDDrawUser.TDDrawControlLanguage.MainInfoBusinessPanelLabelSurname] = "Surname";
                    text[TDDrawUser.TDDrawControlLanguage.MainInfoBusinessPanelLabelCompany] = "Company";
                    text[TDDrawUser.TDDrawControlLanguage.MainInfoBusinessPanelLabelEMail] = "E-Mail";
                    text[TDDrawUser.TDDrawControlLanguage.MainInfoBusinessPanelLabelStreet] = "Street";
                    text[TDDrawUser.TDDrawControlLanguage.MainInfoBusinessPanelLabelTown] = "Town, village";
                    text[TDDrawUser.TDDrawControlLanguage.MainInfoBusinessPanelLabelCountry] = "Country";
                    text[TDDrawUser.TDDrawControlLanguage.MainInfoBusinessPanelCheckedMan] = "Mr";
                    text[TDDrawUser.TDDrawControlLanguage.MainInfoBusinessPanelCheckedWomen] = "Mrs";
                    text[TDDrawUser.TDDrawControlLanguage.MainInfoBusinessPanelButtonMail] = "Create Message";
                    text[TDDrawUser.TDDrawControlLanguage.MainInfoBusinessPanelButtonMailTip] = "Create and open the message";
                    break;
            }
        }

        /// <summary>
        /// Builds the six MainInfoMailPanel strings for the manufacturer, subject and message
        /// groups, the help tip and the open-mail button pair.
        /// </summary>
        private static void SetMainInfoMailPanelText()
        {
            // Null whenever the getter calls this.
            string[] text = MyMainInfoMailPanelText;

            if (text == null)
            {
                // 10 slots for indices 0 to 5; 6 to 9 stay null.
                text = new string[10];
                MyMainInfoMailPanelText = text;
            }

            // Only "de" selects German.
            switch (MyTwoLetterISOLanguageName)
            {
                // German texts for indices 0 to 5.
                case "de":
                    text[TDDrawUser.TDDrawControlLanguage.MainInfoMailPanelGroupManufacturer] = "Hersteller";
                    text[TDDrawUser.TDDrawControlLanguage.MainInfoMailPanelGroupSubject] = "Betreff";
                    text[TDDrawUser.TDDrawControlLanguage.MainInfoMailPanelGroupMessage] = "Nachricht an";
                    text[TDDrawUser.TDDrawControlLanguage.MainInfoMailPanelGroupTipHelp] = "Hilfe öffnen";
                    text[TDDrawUser.TDDrawControlLanguage.MainInfoMailPanelButtonMailOpen] = "Nachricht erstellen";
                    text[TDDrawUser.TDDrawControlLanguage.MainInfoMailPanelButtonMailOpenTip] = "Nachricht erstellen und öffnen";
                    break;

                // English fallback for the same six indices.
                default: // "en"
                    text[TDDrawUser.TDDrawControlLanguage.MainInfoMailPanelGroupManufacturer] = "Manufacturer";
                    text[TDDrawUser.TDDrawControlLanguage.MainInfoMailPanelGroupSubject] = "Subject";
                    text[TDDrawUser.TDDrawControlLanguage.MainInfoMailPanelGroupMessage] = "Message to";
                    text[TDDrawUser.TDDrawControlLanguage.MainInfoMailPanelGroupTipHelp] = "Open help";
                    text[TDDrawUser.TDDrawControlLanguage.MainInfoMailPanelButtonMailOpen] = "Create message";
                    text[TDDrawUser.TDDrawControlLanguage.MainInfoMailPanelButtonMailOpenTip] = "Create and view the message";
                    break;
            }
        }

        /// <summary>
        /// Builds the 13 HelpMessageWindow strings describing what the command line may contain: a
        /// file, an address, a folder or a language option.
        /// </summary>
        private static void SetHelpMessageWindowText()
        {
            // Null whenever reached through the getter.
            string[] text = MyHelpMessageWindowText;

            if (text == null)
            {
                // 15 slots for indices 0 to 12; 13 and 14 stay null.
                text = new string[15];
                MyHelpMessageWindowText = text;
            }

            // Only the exact code "de" selects German.
            switch (MyTwoLetterISOLanguageName)
            {
                // German texts for all 13 indices.
                case "de":
                    text[TDDrawUser.TDDrawControlLanguage.HelpMessageWindowTitle] = "Hilfe bei der Kommandozeile";
                    text[TDDrawUser.TDDrawControlLanguage.HelpMessageWindowFileFormat] = "Dateiformate";
                    text[TDDrawUser.TDDrawControlLanguage.HelpMessageWindowFileOpen] = "Datei öffnen";
                    text[TDDrawUser.TDDrawControlLanguage.HelpMessageWindowTipFileOpen] = "Die Kommandozeile enthält einen Dateipfad. Die Datei wird vom Programm geladen.";
                    // UrlOpen (4) carries the same caption as FileOpen (2) in both languages; only
                    // their tips, 3 and 5, differ.
                    text[TDDrawUser.TDDrawControlLanguage.HelpMessageWindowUrlOpen] = "Datei öffnen";
                    text[TDDrawUser.TDDrawControlLanguage.HelpMessageWindowTipUrlOpen] = "Die Kommandozeile enthält eine Internetadresse. Die Datei wird vom Programm geladen.";
                    text[TDDrawUser.TDDrawControlLanguage.HelpMessageWindowFolderOpen] = "Ordner öffnen";
                    text[TDDrawUser.TDDrawControlLanguage.HelpMessageWindowTipFolderOpen] = "Die Kommandozeile enthält einen Ordnerpfad. Der Ordner wird vom Programm geöffnet.";
                    text[TDDrawUser.TDDrawControlLanguage.HelpMessageWindowLanguageCreate] = "Sprachdatei erstellen";
                    text[TDDrawUser.TDDrawControlLanguage.HelpMessageWindowTipLanguageCreate] = "Die Sprachdatei wird automatisch im Programmordner gespeichert.";
                    text[TDDrawUser.TDDrawControlLanguage.HelpMessageWindowLanguageLetter] = "Zeichen";
                    text[TDDrawUser.TDDrawControlLanguage.HelpMessageWindowLanguageChoose] = "Sprache auswählen";
                    text[TDDrawUser.TDDrawControlLanguage.HelpMessageWindowTipLanguageChoose] = "Das Programm wird mit der angegebenen Sprache angezeigt. Wenn die Sprache nicht vorhanden ist, wird die Standardsprache benutzt.";
                    break;

                // English fallback for the same 13 indices.
                default: // "en"
                    text[TDDrawUser.TDDrawControlLanguage.HelpMessageWindowTitle] = "Help at the command line";
                    text[TDDrawUser.TDDrawControlLanguage.HelpMessageWindowFileFormat] = "File formats";
                    text[TDDrawUser.TDDrawControlLanguage.HelpMessageWindowFileOpen] = "Open file";
                    text[TDDrawUser.TDDrawControlLanguage.HelpMessageWindowTipFileOpen] = "The command line contains a file path. The file is loaded by the program.";
                    text[TDDrawUser.TDDrawControlLanguage.HelpMessageWindowUrlOpen] = "Open file";
                    text[TDDrawUser.TDDrawControlLanguage.HelpMessageWindowTipUrlOpen] = "The command line contains an Internet address. The file is loaded by the program.";
                    text[TDDrawUser.TDDrawControlLanguage.HelpMessageWindowFolderOpen] = "Open folder";
                    text[TDDrawUser.TDDrawControlLanguage.HelpMessageWindowTipFolderOpen] = "The command line contains a folder path. The folder open by the program.";
                    text[TDDrawUser.TDDrawControlLanguage.HelpMessageWindowLanguageCreate] = "Create language file";
                    text[TDDrawUser.TDDrawControlLanguage.HelpMessageWindowTipLanguageCreate] = "The language file is automatically saved in the program folder.";
                    text[TDDrawUser.TDDrawControlLanguage.HelpMessageWindowLanguageLetter] = "Letter";
                    text[TDDrawUser.TDDrawControlLanguage.HelpMessageWindowLanguageChoose] = "Choose a language";
                    text[TDDrawUser.TDDrawControlLanguage.HelpMessageWindowTipLanguageChoose] = "The program is displayed with the specified language. If the language is not available, the default language is used.";
                    break;
            }
        }

        /// <summary>
        /// Builds the 16 HelpReaderWindow strings: title, four tooltips, the neutral language name,
        /// load and lookup errors, the link notice and the file-extension description.
        /// </summary>
        private static void SetHelpReaderWindowText()
        {
            // Always null here when called from the getter.
            string[] text = MyHelpReaderWindowText;

            if (text == null)
            {
                // 20 slots for indices 0 to 15; 16 to 19 stay null.
                text = new string[20];
                MyHelpReaderWindowText = text;
            }

            // Ordinal switch; only "de" matches.
            switch (MyTwoLetterISOLanguageName)
            {
                // German texts for all 16 indices.
                case "de":
                    text[TDDrawUser.TDDrawControlLanguage.HelpReaderWindowTitle] = "Hilfe";
                    text[TDDrawUser.TDDrawControlLanguage.HelpReaderWindowToolTipOpen] = "Dokument öffnen";
                    text[TDDrawUser.TDDrawControlLanguage.HelpReaderWindowToolTipShield] = "Die Verknüpfung anzeigen, bevor sie aufgerufen wird.";
                    // ToolTipLanguage (4) is written before ToolTipJumpBack (3); the indices, not
                    // the order of the lines, decide where each text lands.
                    text[TDDrawUser.TDDrawControlLanguage.HelpReaderWindowToolTipLanguage] = "Sprache auswählen";
                    text[TDDrawUser.TDDrawControlLanguage.HelpReaderWindowToolTipJumpBack] = "Zur letzten Seite zurückkehren";
                    text[TDDrawUser.TDDrawControlLanguage.HelpReaderWindowLanguageNeutral] = "Neutral";
                    text[TDDrawUser.TDDrawControlLanguage.HelpReaderWindowMessageErrorLoadOpen] = "Die Datei kann zum Lesen nicht geöffnet werden.";
                    text[TDDrawUser.TDDrawControlLanguage.HelpReaderWindowMessageErrorLoadKey] = "Die Datei ist kein Dokument für dieses Programm.";
                    text[TDDrawUser.TDDrawControlLanguage.HelpReaderWindowMessageErrorLoadSize] = "Die Dateigröße entspricht nicht dem Inhalt des Dokuments.";
                    text[TDDrawUser.TDDrawControlLanguage.HelpReaderWindowMessageErrorLoadMemory] = "Die Datei kann voraussichtlich nicht vollständig in den Arbeitsspeicher geladen werden.";
                    text[TDDrawUser.TDDrawControlLanguage.HelpReaderWindowMessageErrorLoadVersion] = "Die Dateiversion kann mit dem Programm nicht geladen werden.";
                    text[TDDrawUser.TDDrawControlLanguage.HelpReaderWindowMessageErrorLoadDefault] = "Die Datei konnte nicht geladen werden.";
                    text[TDDrawUser.TDDrawControlLanguage.HelpReaderWindowMessageErrorLoadReadOnly] = "Das Dokument kann nicht geöffnet werden. Das Dateiformat ist zum Schreiben eines Hilfsdokuments erstellt worden.";
                    text[TDDrawUser.TDDrawControlLanguage.HelpReaderWindowMessageErrorExists] = "Die Hilfedatei wurde nicht gefunden.";
                    text[TDDrawUser.TDDrawControlLanguage.HelpReaderWindowMessageInfoShield] = "Soll die Verknüpfung aufgerufen werden? Für die Information hier drücken.";
                    text[TDDrawUser.TDDrawControlLanguage.HelpReaderWindowDescriptionFileExtension] = "Dateiformat zum Lesen eines Dokumentes";
                    break;

                // English fallback for the same 16 indices.
                default: // "en"
                    text[TDDrawUser.TDDrawControlLanguage.HelpReaderWindowTitle] = "Help";
                    text[TDDrawUser.TDDrawControlLanguage.HelpReaderWindowToolTipOpen] = "Open document";
                    text[TDDrawUser.TDDrawControlLanguage.HelpReaderWindowToolTipShield] = "See link before it is called.";
                    text[TDDrawUser.TDDrawControlLanguage.HelpReaderWindowToolTipLanguage] = "Choose a language";
                    text[TDDrawUser.TDDrawControlLanguage.HelpReaderWindowToolTipJumpBack] = "Return to the last page";
                    text[TDDrawUser.TDDrawControlLanguage.HelpReaderWindowLanguageNeutral] = "Neutral";
                    text[TDDrawUser.TDDrawControlLanguage.HelpReaderWindowMessageErrorLoadOpen] = "The file can not be opened for reading.";
                    text[TDDrawUser.TDDrawControlLanguage.HelpReaderWindowMessageErrorLoadKey] = "The file is not a document for this program.";
                    text[TDDrawUser.TDDrawControlLanguage.HelpReaderWindowMessageErrorLoadSize] = "The file size does not match the content of the document.";
                    text[TDDrawUser.TDDrawControlLanguage.HelpReaderWindowMessageErrorLoadMemory] = "The file can not expected to be fully loaded into memory.";
                    text[TDDrawUser.TDDrawControlLanguage.HelpReaderWindowMessageErrorLoadVersion] = "The file version can not be loaded with the program.";
                    text[TDDrawUser.TDDrawControlLanguage.HelpReaderWindowMessageErrorLoadDefault] = "The file could not be loaded.";
                    text[TDDrawUser.TDDrawControlLanguage.HelpReaderWindowMessageErrorLoadReadOnly] = "The document can not be opened. The file format has been created for writing an help document.";
                    text[TDDrawUser.TDDrawControlLanguage.HelpReaderWindowMessageErrorExists] = "The help file was not found.";
                    text[TDDrawUser.TDDrawControlLanguage.HelpReaderWindowMessageInfoShield] = "If the link to be called? Press here to see the information.";
                    text[TDDrawUser.TDDrawControlLanguage.HelpReaderWindowDescriptionFileExtension] = "File format for reading a document";
                    break;
            }
        }

        /// <summary>
        /// Builds the 12 HelpReaderPageControl strings, the language title plus tooltips for the
        /// embedded player and its fullscreen view.
        /// </summary>
        private static void SetHelpReaderPageControlText()
        {
            // Null whenever the getter calls this.
            string[] text = MyHelpReaderPageControlText;

            if (text == null)
            {
                // 15 slots for indices 0 to 11; 12 to 14 stay null.
                text = new string[15];
                MyHelpReaderPageControlText = text;
            }

            // Only "de" selects German.
            switch (MyTwoLetterISOLanguageName)
            {
                // German texts for all 12 indices.
                case "de":
                    text[TDDrawUser.TDDrawControlLanguage.HelpReaderPageControlLanguageTitle] = "Sprache auswählen";
                    text[TDDrawUser.TDDrawControlLanguage.HelpReaderPageControlPlayerButtonTipPlay] = "Abspielen oder Pause";
                    text[TDDrawUser.TDDrawControlLanguage.HelpReaderPageControlPlayerButtonTipStop] = "Anhalten";
                    text[TDDrawUser.TDDrawControlLanguage.HelpReaderPageControlPlayerButtonTipFullscreen] = "Vollbild anzeigen";
                    text[TDDrawUser.TDDrawControlLanguage.HelpReaderPageControlPlayerButtonTipSound] = "Lautlose oder Musik hören";
                    text[TDDrawUser.TDDrawControlLanguage.HelpReaderPageControlPlayerButtonTipVolume] = "Lautstärke einstellen";
                    text[TDDrawUser.TDDrawControlLanguage.HelpReaderPageControlFullscreenButtonTipClose] = "Zurückkehren";
                    // The fullscreen Play, Stop, Sound and Volume tips at 7, 8, 10 and 11 repeat
                    // the player tips at 1, 2, 4 and 5 but keep their own slots.
                    text[TDDrawUser.TDDrawControlLanguage.HelpReaderPageControlFullscreenButtonTipPlay] = "Abspielen oder Pause";
                    text[TDDrawUser.TDDrawControlLanguage.HelpReaderPageControlFullscreenButtonTipStop] = "Anhalten";
                    text[TDDrawUser.TDDrawControlLanguage.HelpReaderPageControlFullscreenButtonTipBack] = "In die Normalansicht zurück";
                    text[TDDrawUser.TDDrawControlLanguage.HelpReaderPageControlFullscreenButtonTipSound] = "Lautlose oder Musik hören";
                    text[TDDrawUser.TDDrawControlLanguage.HelpReaderPageControlFullscreenButtonTipVolume] = "Lautstärke einstellen";
                    break;

                // English fallback for the same 12 indices.
                default: // "en"
                    text[TDDrawUser.TDDrawControlLanguage.HelpReaderPageControlLanguageTitle] = "Language";
                    text[TDDrawUser.TDDrawControlLanguage.HelpReaderPageControlPlayerButtonTipPlay] = "Play or Pause";
                    text[TDDrawUser.TDDrawControlLanguage.HelpReaderPageControlPlayerButtonTipStop] = "Stop";
                    text[TDDrawUser.TDDrawControlLanguage.HelpReaderPageControlPlayerButtonTipFullscreen] = "View Full Screen";
                    text[TDDrawUser.TDDrawControlLanguage.HelpReaderPageControlPlayerButtonTipSound] = "Silent or listen to music";
                    text[TDDrawUser.TDDrawControlLanguage.HelpReaderPageControlPlayerButtonTipVolume] = "Adjusting the volume";
                    text[TDDrawUser.TDDrawControlLanguage.HelpReaderPageControlFullscreenButtonTipClose] = "Return";
                    text[TDDrawUser.TDDrawControlLanguage.HelpReaderPageControlFullscreenButtonTipPlay] = "Play or Pause";
                    text[TDDrawUser.TDDrawControlLanguage.HelpReaderPageControlFullscreenButtonTipStop] = "Stop";
                    text[TDDrawUser.TDDrawControlLanguage.HelpReaderPageControlFullscreenButtonTipBack] = "In the normal view return";
                    text[TDDrawUser.TDDrawControlLanguage.HelpReaderPageControlFullscreenButtonTipSound] = "Silent or listen to music";
                    text[TDDrawUser.TDDrawControlLanguage.HelpReaderPageControlFullscreenButtonTipVolume] = "Adjusting the volume";
                    break;
            }
        }

        // Text of the HelpWriterClasses Class
        private static void SetHelpWriterClassesText()
        {
            // Builds the four HelpWriterClasses questions about replacing a font. The cache is
            // null whenever the getter calls this.
            string[] text;

            text = MyHelpWriterClassesText;

            if (text == null)
            {
                // 10 slots for indices 0 to 3; 4 to 9 stay null.
                text = new string[10];
                MyHelpWriterClassesText = text;
            }

            // Case-sensitive match on "de".
            switch (MyTwoLetterISOLanguageName)
            {
                // German texts for indices 0 to 3.
                case "de":
                    text[TDDrawUser.TDDrawControlLanguage.HelpWriterClassesMessageQuestionFontChanged] = "Soll diese Schrift ausgetauscht werden?";
                    text[TDDrawUser.TDDrawControlLanguage.HelpWriterClassesMessageQuestionFontExistsChanged] = "Die Schrift ist schon vorhanden. Soll Sie ausgetauscht werden?";
                    text[TDDrawUser.TDDrawControlLanguage.HelpWriterClassesMessageQuestionFontNoExistsChanged] = "Die Schrift wurde nicht installiert. Soll Sie ersetzt werden?";
                    text[TDDrawUser.TDDrawControlLanguage.HelpWriterClassesMessageQuestionFontChooseChanged] = "Die ausgewählte Schrift wird schon verwendet. Soll Sie geändert werden?";
                    break;
                // English fallback for every other code, covering the same four indices.
                default: // "en"
                    text[TDDrawUser.TDDrawControlLanguage.HelpWriterClassesMessageQuestionFontChanged] = "Should this font be exchanged?";
                    text[TDDrawUser.TDDrawControlLanguage.HelpWriterClassesMessageQuestionFontExistsChanged] = "The font is already there. Should you be exchanged?";
                    text[TDDrawUser.TDDrawControlLanguage.HelpWriterClassesMessageQuestionFontNoExistsChanged] = "The font was not installed. Should you be replaced?";
                    text[TDDrawUser.TDDrawControlLanguage.HelpWriterClassesMessageQuestionFontChooseChanged] = "The selected font is already in use. Should you be changed?";
                    break;
            }
        }

        /// <summary>
        /// Builds the seven PictureViewerWindow strings: title, five tooltips for quality, zoom and
        /// rotation, and the empty-picture notice.
        /// </summary>
        private static void SetPictureViewerWindowText()
        {
            // Null whenever reached from the getter.
            string[] text = MyPictureViewerWindowText;

            if (text == null)
            {
                // 10 slots for indices 0 to 6; 7 to 9 stay null.
                text = new string[10];
                MyPictureViewerWindowText = text;
            }

            // Only "de" selects German.
            switch (MyTwoLetterISOLanguageName)
            {
                // German texts for indices 0 to 6.
                case "de":
                    text[TDDrawUser.TDDrawControlLanguage.PictureViewerWindowTitle] = "Bilddarstellung";
                    text[TDDrawUser.TDDrawControlLanguage.PictureViewerWindowToolTipQuality] = "Verbesserte Qualität bei vergrößerter Darstellung";
                    text[TDDrawUser.TDDrawControlLanguage.PictureViewerWindowToolTipZoomPos] = "Vergrößern";
                    text[TDDrawUser.TDDrawControlLanguage.PictureViewerWindowToolTipZoomNeg] = "Verkleinern";
                    text[TDDrawUser.TDDrawControlLanguage.PictureViewerWindowToolTipRotationLeft] = "Um 90 Grad nach links drehen";
                    text[TDDrawUser.TDDrawControlLanguage.PictureViewerWindowToolTipRotationRight] = "Um 90 Grad nach rechts drehen";
                    text[TDDrawUser.TDDrawControlLanguage.PictureViewerWindowInfoNoImage] = "Kein Bild vorhanden";
                    break;

                // English fallback for the same seven indices.
                default: // "en"
                    text[TDDrawUser.TDDrawControlLanguage.PictureViewerWindowTitle] = "Picture Viewer";
                    text[TDDrawUser.TDDrawControlLanguage.PictureViewerWindowToolTipQuality] = "Improved quality of the enlarged display";
                    text[TDDrawUser.TDDrawControlLanguage.PictureViewerWindowToolTipZoomPos] = "Enlarge";
                    text[TDDrawUser.TDDrawControlLanguage.PictureViewerWindowToolTipZoomNeg] = "Reduce";
                    text[TDDrawUser.TDDrawControlLanguage.PictureViewerWindowToolTipRotationLeft] = "Rotate 90 degrees to the left";
                    text[TDDrawUser.TDDrawControlLanguage.PictureViewerWindowToolTipRotationRight] = "Rotate 90 degrees to the right";
                    text[TDDrawUser.TDDrawControlLanguage.PictureViewerWindowInfoNoImage] = "No picture available";
                    break;
            }
        }

        // Text of the LanguageWindow Class
        private static void SetLanguageWindowTextText()
        {
            // Builds the eight LanguageWindow strings: title, four buttons and three column
            // headers. The cache is null whenever the LanguageWindowText getter calls this.
            string[] text = MyLanguageWindowText;

            if (text == null)
            {
                // 10 slots for indices 0 to 7; 8 and 9 stay null.
                text = new string[10];
                MyLanguageWindowText = text;
            }

            // Ordinal switch; only the exact code "de" matches.
            switch (MyTwoLetterISOLanguageName)
            {
                // German texts for indices 0 to 7.
                case "de":
                    text[TDDrawUser.TDDrawControlLanguage.LanguageWindowTitle] = "Spracheinstellung";
                    text[TDDrawUser.TDDrawControlLanguage.LanguageWindowButtonInsert] = "Hinzufügen";
                    text[TDDrawUser.TDDrawControlLanguage.LanguageWindowButtonChoose] = "Auswählen";
                    text[TDDrawUser.TDDrawControlLanguage.LanguageWindowButtonDefault] = "Standard";
                    text[TDDrawUser.TDDrawControlLanguage.LanguageWindowButtonRemove] = "Entfernen";
                    text[TDDrawUser.TDDrawControlLanguage.LanguageWindowColumnName] = "Name";
                    text[TDDrawUser.TDDrawControlLanguage.LanguageWindowColumnISO] = "ISO";
                    text[TDDrawUser.TDDrawControlLanguage.LanguageWindowColumnInfo] = "Information";
                    break;

                // English fallback for the same eight indices. ColumnName, ColumnISO and
                // ColumnInfo carry the same text in both languages.
                default: // "en"
                    text[TDDrawUser.TDDrawControlLanguage.LanguageWindowTitle] = "Language setting";
                    text[TDDrawUser.TDDrawControlLanguage.LanguageWindowButtonInsert] = "Insert";
                    text[TDDrawUser.TDDrawControlLanguage.LanguageWindowButtonChoose] = "Choose";
                    text[TDDrawUser.TDDrawControlLanguage.LanguageWindowButtonDefault] = "Default";
                    text[TDDrawUser.TDDrawControlLanguage.LanguageWindowButtonRemove] = "Remove";
                    text[TDDrawUser.TDDrawControlLanguage.LanguageWindowColumnName] = "Name";
                    text[TDDrawUser.TDDrawControlLanguage.LanguageWindowColumnISO] = "ISO";
                    text[TDDrawUser.TDDrawControlLanguage.LanguageWindowColumnInfo] = "Information";
                    break;
            }
        }
    }
}
