/*
 * Declares the constants, events and starting state for one part of TDImageGroupControl, a
 * TDScrollControl subclass. No methods appear here, so every value below is only the value a field
 * holds before other members of the class assign and read it. The state falls into families:
 * symbol codes, appearance colors and metrics, hover and edit targets, selection tracking, group
 * and tool bar layout, list and thumbnail layout, preview, and media player state. Most fields
 * named as indices start at -1, while MyGroupBeginIndex, MyGroupEndIndex and MyPlayerImageIndex
 * start at 0, and object references start at null.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace TDDrawUser
{
    public partial class TDImageGroupControl : TDScrollControl
    {
        /// <summary>
        /// Symbol codes run from 0 through 19 with no gaps or repeats. A new code must not reuse a
        /// value that is already taken, because two names sharing one number could not be told
        /// apart wherever that number is compared.
        /// </summary>
        protected const Int32 SymbolSort = 0;
        protected const Int32 SymbolUnsort = 1;
        protected const Int32 SymbolSortDisable = 2;
        protected const Int32 SymbolExpanded = 3;
        protected const Int32 SymbolReduction = 4;
        protected const Int32 SymbolToolExpanded = 5;
        protected const Int32 SymbolToolReduction = 6;
        protected const Int32 SymbolColumn = 7;
        protected const Int32 SymbolList = 8;
        protected const Int32 SymbolThumbnail = 9;
        protected const Int32 SymbolPageUp = 10;
        protected const Int32 SymbolPageDown = 11;
        protected const Int32 SymbolPreview = 12;
        /// <summary>
        /// SymbolOpen is public, unlike the codes around it, so code outside the class hierarchy
        /// can pass or compare it. SymbolOpenDisable at 19 is the only other public code.
        /// </summary>
        public const Int32 SymbolOpen = 13;
        protected const Int32 SymbolTitle = 14;
        protected const Int32 SymbolPreviewStop = 15;
        protected const Int32 SymbolOpenStop = 16;
        protected const Int32 SymbolTitleStop = 17;
        protected const Int32 SymbolSlider = 18;
        public const Int32 SymbolOpenDisable = 19;
        /// <summary>
        /// The constant is an Int64 because 863999999999 is larger than the Int32 maximum of
        /// 2147483647, so an Int32 constant could not hold it.
        /// </summary>
        protected const Int64 MaxDisplayTime = 863999999999;
        /// <summary>
        /// Each of the sixteen events is set to null explicitly, which is also the default for a
        /// field-like event. An event with no subscriber stays null, so raising it needs a null
        /// check or the null-conditional operator.
        /// </summary>
        public event MoveHandler MoveEvent = null;
        public event SortHandler SortEvent = null;
        public event SortHandler ReverseEvent = null;
        public event EditItemHandle EditItemEvent = null;
        public event OpenItemHandle OpenItemEvent = null;
        public event ClickItemHandle ClickItemEvent = null;
        public event SingleSelectHandle SingleSelectEvent = null;
        public event MultiSelectHandle MultiSelectEvent = null;
        public event ToolSliderHandle ToolSliderEvent = null;
        public event ToolBottonHandle ToolButtonEvent = null;
        public event PreviewHandle PreviewEvent = null;
        public event PlayerHandle PlayerEvent = null;
        public event PlayerButtonHandle PlayerButtonEvent = null;
        public event PlayerResizeHandle PlayerResizeEvent = null;
        public event PlayerVolumeHandle PlayerVolumeEvent = null;
        public event PlayerPositionHandle PlayerPositionEvent = null;
        /// <summary>
        /// This field is static, so one image is shared by every instance of the control in the
        /// process. Assigning it from any instance changes it for all instances, and it stays null
        /// until something assigns it.
        /// </summary>
        protected static TDDraw.TDDrawImage MyDefaultSymbolImage = null;
        protected bool MyShowSelectCount = false;
        protected bool MySelectable = false;
        protected bool MyMultiSelectable = false;
        protected bool MyMoveSelectable = false;
        protected bool MyShowTipText = false;
        protected TDDraw.TDDrawFont MyFont = null;
        protected string[] MyLanguage = null;
        /// <summary>
        /// Single colors are UInt32 values that start at 0. Zero is an ordinary value of the type,
        /// so a color left unassigned cannot be told apart from one set to 0 on purpose.
        /// </summary>
        protected UInt32 MyBackColor = 0;
        protected UInt32 MyTextColor = 0;
        /// <summary>
        /// The color arrays start null, unlike the single colors beside them. Indexing one before
        /// it is assigned throws a NullReferenceException.
        /// </summary>
        protected UInt32[] MyPageColorArray = null;
        protected UInt32[] MyPageHoverColorArray = null;
        protected UInt32 MyPageBorderColor = 0;
        protected UInt32 MyPageShadowColor = 0;
        protected UInt32 MyButtonShadowColor = 0;
        protected UInt32 MyImageBorderColor = 0;
        protected UInt32 MyImageShadowColor = 0;
        protected UInt32 MyTextBackColor = 0;
        protected UInt32 MyTextBorderColor = 0;
        protected UInt32 MyTextShadowColor = 0;
        protected UInt32 MyTextEditBorderColor = 0;
        protected UInt32 MyTextEditBackColor = 0;
        protected UInt32 MyHoverColor = 0;
        protected UInt32 MyHoverBorderColor = 0;
        protected UInt32 MySelectColor = 0;
        protected UInt32 MySelectBorderColor = 0;
        protected UInt32 MySelectRectColor = 0;
        protected UInt32 MyHoverSelectColor = 0;
        protected UInt32 MyHoverSelectBorderColor = 0;
        protected UInt32 MyMoveRegionColor = 0;
        protected UInt32 MyMoveRegionBorderColor = 0;
        protected UInt32 MySelectRegionColor = 0;
        protected UInt32 MySelectRegionBorderColor = 0;
        protected Int32 MyMoveRegionWidth = 0;
        protected Int32 MySelectRegionWidth = 0;
        /// <summary>
        /// Size, Point, Rectangle and Padding are structs, so these initializers give the same
        /// all-zero values as the defaults. Copying one of these fields into a local copies the
        /// value; it does not share it.
        /// </summary>
        protected Size MyPageButtonSize = new Size(0, 0);
        protected Point MyPageButtonLocation = new Point(0, 0);
        protected Int32 MyPageButtonShadowSize = 0;
        protected Point MyPageImageLocation = new Point(0, 0);
        /// <summary>
        /// The control builds its own TDDrawMode instance when it is constructed, so this field is
        /// non-null from the start. MyImageStrip and MyControlImageStrip stay null until they are
        /// set.
        /// </summary>
        protected TDDraw.TDDrawMode MyImageStripMode = new TDDraw.TDDrawMode();
        protected TDDraw.TDDrawImage MyImageStrip = null;
        protected Rectangle MyImageStripRect = new Rectangle(0, 0, 0, 0);
        protected TDDraw.TDDrawImage MyControlImageStrip = null;
        protected Size MyControlImageStripSize = new Size(0, 0);
        /// <summary>
        /// Hover state starts as Nothing, with every index beside it at -1 and every item reference
        /// at null. The index form and the reference form of the hover target therefore agree from
        /// the start.
        /// </summary>
        protected TDImageGroupHoverType MyHoverType = TDImageGroupHoverType.Nothing;
        protected Int32 MyGroupIndex = -1;
        protected Int32 MyItemIndex = -1;
        protected Int32 MyItemEndIndex = -1;
        protected Int32 MySubIndex = -1;
        protected Int32 MyTextIndex = -1;
        protected TDImageGroupItem MyGroupItem = null;
        protected TDImageGroupRowItem MyRowItem = null;
        protected TDImageGroupToolItem MyToolItem = null;
        protected TDImageGroupColumnItem MyColumnItem = null;
        protected TDImageGroupTextItem MyTextItem = null;
        protected TDImageGroupTextItem MyTextHoverItem = null;
        protected TDImageGroupRowItem MySliderRowItem = null;
        /// <summary>
        /// The edit target has its own group, row and text indices and references, separate from
        /// the hover fields. Writing the hover fields therefore leaves these unchanged.
        /// </summary>
        protected Int32 MyEditGroupIndex = -1;
        protected Int32 MyEditRowIndex = -1;
        protected Int32 MyEditTextIndex = -1;
        protected TDImageGroupItem MyEditGroupItem = null;
        protected TDImageGroupRowItem MyEditRowItem = null;
        protected TDImageGroupTextItem MyEditTextItem = null;
        protected TDValueControl MyValueControl = null;
        /// <summary>
        /// Both lists start null rather than empty. A List has to be created before Add, Count or
        /// enumeration is used on either of them.
        /// </summary>
        protected List<TDImageGroupItem> MyItemList = null;
        protected List<TDImageGroupRowItem> MyRowSelectList = null;
        protected Int32 MyRowCount = 0;
        /// <summary>
        /// Mouse reference coordinates start at -1. No pointer inside the client area has a
        /// negative coordinate, so -1 cannot match a real pointer position inside the control.
        /// </summary>
        protected Int32 MyMouseRefPosX = -1;
        protected Int32 MyMouseRefPosY = -1;
        protected Boolean MyDrawTextHover = false;
        protected Rectangle MyTextHoverRect = new Rectangle(0, 0, 0, 0);
        /// <summary>
        /// The selection flag starts false, and the group, begin and end indices start at -1. Begin
        /// and end are kept in two separate fields, and nothing here orders them, so begin is not
        /// guaranteed to be less than end.
        /// </summary>
        protected Boolean MySelectRun = false;
        protected Point MySelectLocation = new Point(0, 0);
        protected Int32 MySelectGroupIndex = -1;
        protected Int32 MySelectBeginIndex = -1;
        protected Int32 MySelectEndIndex = -1;
        protected Boolean MySelectTop = false;
        protected Padding MySelectCountTextPadding = new Padding(0);
        protected Int32 MySelectCountShadowSize = 0;
        protected Int32 MyHoverSize = 0;
        protected Int32 MyImageShadow = 0;
        protected Int32 MyTextShadow = 0;
        protected Int32 MyItemButtonShadow = 0;
        protected Int32 MyBorderSize = 0;
        protected TDImageGroupTimerAction MyTimerAction = TDImageGroupTimerAction.None;
        /// <summary>
        /// A System.Windows.Forms.Timer raises Tick on the thread that runs the message loop. Its
        /// handlers therefore run on the same thread as the control's other UI code. MyTimerAction
        /// starts at None.
        /// </summary>
        protected System.Windows.Forms.Timer MyTimer = null;
        protected TDTipItem MyTipItem = null;
        /// <summary>
        /// DragDropEffects is a flags enum. None, which is 0, allows no drop effect until another
        /// value is assigned.
        /// </summary>
        protected System.Windows.Forms.DragDropEffects MyDragEffects = DragDropEffects.None;
        protected Boolean MyDragUseDefaultCursors = false;
        protected UInt32 MyGroupTextColor = 0;
        protected UInt32[] MyGroupColorArray = null;
        protected UInt32[] MyGroupHoverColorArray = null;
        protected UInt32[] MyGroupSelectColorArray = null;
        protected UInt32[] MyGroupSelectHoverColorArray = null;
        protected UInt32 MyGroupBorderColor = 0;
        protected UInt32 MyGroupSelectBorderColor = 0;
        protected Point MyGroupLocation = new Point(0, 0);
        protected Int32 MyGroupWidth = 0;
        protected Int32 MyGroupHeight = 0;
        protected Int32 MyGroupPosX = 0;
        protected Int32 MyGroupPosY = 0;
        /// <summary>
        /// Unlike most index fields, these two start at 0 rather than -1. Before they are assigned,
        /// both name the first position rather than no position.
        /// </summary>
        protected Int32 MyGroupBeginIndex = 0;
        protected Int32 MyGroupEndIndex = 0;
        protected Padding MyGroupTextPadding = new Padding(0);
        protected Int32 MyGroupButtonWidth = 0;
        protected Point MyGroupButtonImageLocation = new Point(0, 0);
        protected Int32 MyGroupBorderSize = 0;
        protected UInt32[] MyToolColorArray = null;
        protected UInt32[] MyToolHoverColorArray = null;
        protected UInt32[] MyToolSelectColorArray = null;
        protected UInt32[] MyToolSelectHoverColorArray = null;
        protected UInt32 MyToolBorderColor = 0;
        protected UInt32 MyToolSelectBorderColor = 0;
        protected UInt32 MyToolBackColor = 0;
        protected UInt32 MyToolSliderColor = 0;
        protected Int32 MyToolHeight = 0;
        protected Int32 MyToolButtonImageY = 0;
        /// <summary>
        /// The tool bar has its own draw mode instance, created with the control, and its own strip
        /// rectangle. Its image strip starts null, the same way the main image strip does.
        /// </summary>
        protected TDDraw.TDDrawMode MyToolImageStripMode = new TDDraw.TDDrawMode();
        protected TDDraw.TDDrawImage MyToolImageStrip = null;
        protected Rectangle MyToolImageStripRect = new Rectangle(0, 0, 0, 0);
        protected Padding MyToolSliderPadding = new Padding(0);
        protected Int32 MyToolSliderSize = 0;
        protected Int32 MyToolBorderSize = 0;
        protected Point MyToolLocation = new Point(0, 0);
        protected Int32 MyColumnMinWidth = 0;
        protected Int32 MyColumnItemHeight = 0;
        protected Int32 MyColumnTextLeft = 0;
        protected Int32 MyColumnTextRight = 0;
        protected Int32 MyColumnTextHorizontal = 0;
        protected Int32 MyColumnSortWidth = 0;
        protected Int32 MyColumnSizeDistance = 0;
        protected Int32 MyColumnBorderSize = 0;
        protected Point MyColumnSortImageLocation = new Point(0, 0);
        /// <summary>
        /// The list view keeps two separate border colors, A and B, both starting at 0.
        /// </summary>
        protected UInt32 MyListBorderColorA = 0;
        protected UInt32 MyListBorderColorB = 0;
        protected Padding MyListBorderPadding = new Padding(0);
        protected Padding MyListImagePadding = new Padding(0);
        protected Padding MyListTextPadding = new Padding(0);
        protected Int32 MyListTextDistanceY = 0;
        protected Int32 MyListPreviewButtonLeft = 0;
        protected Int32 MyListPreviewButtonBottom = 0;
        protected Int32 MyListOpenButtonRight = 0;
        protected Int32 MyListOpenButtonBottom = 0;
        protected Int32 MyListTextHeight = 0;
        protected Int32 MyListTextLeft = 0;
        protected Int32 MyListTextRight = 0;
        protected Int32 MyListTextHorizontal = 0;
        /// <summary>
        /// The thumbnail paddings and offsets are a separate set of fields from the list ones
        /// above. Changing a list value leaves the thumbnail layout as it is.
        /// </summary>
        protected Padding MyThumbnailBorderPadding = new Padding(0);
        protected Padding MyThumbnailImagePadding = new Padding(0);
        protected Padding MyThumbnailTextPadding = new Padding(0);
        protected Int32 MyThumbnailHoverIndexY = 0;
        protected Int32 MyThumbnailPreviewButtonLeft = 0;
        protected Int32 MyThumbnailPreviewButtonBottom = 0;
        protected Int32 MyThumbnailOpenButtonRight = 0;
        protected Int32 MyThumbnailOpenButtonBottom = 0;
        protected Int32 MyThumbnailTextHeight = 0;
        protected Int32 MyThumbnailTextLeft = 0;
        protected Int32 MyThumbnailTextRight = 0;
        protected Int32 MyThumbnailTextHorizontal = 0;
        protected UInt32 MyPreviewTextBackColor = 0;
        protected UInt32 MyPreviewTextBorderColor = 0;
        protected UInt32 MyPreviewTextShadowColor = 0;
        protected UInt32 MyPreviewTextColor = 0;
        protected UInt32 MyPreviewImageBorderColor = 0;
        protected UInt32 MyPreviewImageShadowColor = 0;
        protected UInt32 MyPreviewImageBackColor = 0;
        /// <summary>
        /// The preview starts hidden, with a start time of 0 held as an Int32, and with all of its
        /// geometry at zero.
        /// </summary>
        protected Boolean MyPreviewShow = false;
        protected Int32 MyPreviewStartTime = 0;
        protected Rectangle MyPreviewRect = new Rectangle(0, 0, 0, 0);
        protected Point MyPreviewShadowLocation = new Point(0, 0);
        protected Padding MyPreviewPadding = new Padding(0);
        protected Padding MyPreviewTextPadding = new Padding(0);
        protected Point MyPreviewTextLocation = new Point(0, 0);
        protected Point MyPreviewTextShadowLocation = new Point(0, 0);
        protected Size MyPreviewMinimumSize = new Size(0, 0);
        protected Int32 MyPreviewAlphaBorderSize = 0;
        /// <summary>
        /// Every player option and status flag starts false.
        /// </summary>
        protected Boolean MyPlayerUseVolume = false;
        protected Boolean MyPlayerUseStep = false;
        protected Boolean MyPlayerUsePosition = false;
        protected Boolean MyPlayerUseThumbnail = false;
        protected Boolean MyPlayerUseAudioText = false;
        protected Boolean MyPlayerShow = false;
        protected Boolean MyPlayerError = false;
        protected Boolean MyPlayerRepeat = false;
        protected Boolean MyPlayerMute = false;
        protected Boolean MyPlayerHide = false;
        protected Boolean MyPlayerEnable = false;
        protected Boolean MyPlayerOrginalSize = false;
        protected UInt32 MyPlayerTextColor = 0;
        protected UInt32 MyPlayerTextBackColor = 0;
        protected UInt32 MyPlayerSliderColor = 0;
        protected UInt32 MyPlayerSliderBorderColor = 0;
        protected UInt32 MyPlayerSliderBackColor = 0;
        /// <summary>
        /// The player draw mode is created per control, like the other draw modes. The player
        /// image, image strip and symbol strip start null.
        /// </summary>
        protected TDDraw.TDDrawMode MyPlayerImageMode = new TDDraw.TDDrawMode();
        protected TDDraw.TDDrawImage MyPlayerImage = null;
        protected TDDraw.TDDrawImage MyPlayerImageStrip = null;
        protected TDDraw.TDDrawImage MyPlayerSymbolStrip = null;
        protected Rectangle MyPlayerSymbolStripRect = new Rectangle(0, 0, 0, 0);
        protected Rectangle MyPlayerBackColorRect = new Rectangle(0, 0, 0, 0);
        protected Point MyPlayerImagePosition = new Point(0, 0);
        protected Padding MyPlayerTextPadding = new Padding(0);
        protected TDImageGroupPlayerItem MyPlayerItem = null;
        protected Int32 MyPlayerImageIndex = 0;
        protected Rectangle MyPlayerImageRect = new Rectangle(0, 0, 0, 0);
        protected Padding MyPlayerImagePadding = new Padding(0);
        protected Rectangle MyPlayerImageIndexRect = new Rectangle(0, 0, 0, 0);
        protected UInt32[] MyPlayerBackColorArray = null;
        /// <summary>
        /// The audio text array and the width array are two separate fields, both null at start,
        /// and nothing here ties their lengths together.
        /// </summary>
        protected String[] MyPlayerAudioTextArray = null;
        protected Int32[] MyPlayerAudioTextWidthArray = null;
        /// <summary>
        /// Player button, hover, group, row, volume, hide and color indices all start at -1. The
        /// slider mouse distance also starts at -1.
        /// </summary>
        protected Int32 MyPlayerButtonPosX = -1;
        protected Int32 MyPlayerHoverIndex = -1;
        protected Int32 MyPlayerButtonWidth = 0;
        protected Int32 MyPlayerBorderWidth = 0;
        protected Int32 MyPlayerSeperatorWidth = 0;
        protected Int32 MyPlayerBarWidth = 0;
        protected Int32 MyPlayerTextErrorWidth = 0;
        protected Int32 MyPlayerTextDurationWidth = 0;
        protected Int32 MyPlayerTextTitleWidth = 0;
        protected Int32 MyPlayerImageStripHeight = 0;
        protected Int32 MyPlayerSliderBarHeight = 0;
        protected Int32 MyPlayerToolBarDistance = 0;
        protected Int32 MyPlayerAudioTextDistance = 0;
        protected Int32 MyPlayerSliderMouseDistanceX = -1;
        protected Int32 MyPlayerGroupIndex = -1;
        protected Int32 MyPlayerRowIndex = -1;
        protected Int32 MyPlayerVolumeIndex = -1;
        protected Int32 MyPlayerHideIndex = -1;
        protected Int32 MyPlayerColorIndex = -1;
        protected Int32 MyPlayerVideoColorIndex = -1;
        protected Int32 MyPlayerAudioColorIndex = -1;
        protected Int32 MyPlayerFramesColorIndex = -1;
        protected Int32 MyPlayerImageColorIndex = -1;
        /// <summary>
        /// Player text fields start null, not empty. Measuring or drawing one before assignment has
        /// to handle null.
        /// </summary>
        protected String MyPlayerTextError = null;
        protected String MyPlayerTextDuration = null;
        protected String MyPlayerTextPosition = null;
        protected String MyPlayerTextTitle = null;
        /// <summary>
        /// Duration, position and slider position are Int64 values that start at 0. The slider
        /// position is kept apart from MyPlayerPosition, so the two fields can hold different
        /// values.
        /// </summary>
        protected Int64 MyPlayerDuration = 0;
        protected Int64 MyPlayerPosition = 0;
        protected Int64 MyPlayerSliderPosition = 0;
        /// <summary>
        /// The player starts in the Close state.
        /// </summary>
        protected TDImageGroupPlayerState MyPlayerState = TDImageGroupPlayerState.Close;
        // The stop button's choice on the press, close rather than stop, which its release applies
        protected Boolean MyPlayerStopClose = false;
        /// <summary>
        /// The player mode starts at None.
        /// </summary>
        protected TDImageGroupPlayerMode MyPlayerMode = TDImageGroupPlayerMode.None;
        /// <summary>
        /// The player target is held twice, as references here and as MyPlayerGroupIndex and
        /// MyPlayerRowIndex above. The references start null and the indices start at -1.
        /// </summary>
        protected TDImageGroupItem MyPlayerGroupItem = null;
        protected TDImageGroupRowItem MyPlayerRowItem = null;
    }
}
