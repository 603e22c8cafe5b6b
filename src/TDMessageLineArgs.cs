/*
 * Collects the parts of a message line (text, single images, image-strip cells, buttons and
 * image-text pairs) as TDMessageLineItem objects in one ordered list, and raises a click event for
 * a given item. Every Add method runs the same steps: it clamps the indexes, builds the item
 * through a MakeItem overload that copies this object's current defaults, applies overrides,
 * computes Width and Height from paddings plus content, optionally applies style or button colors,
 * and appends the item. Items capture font, paddings, colors and ImageStripItemSize when they are
 * added. Set those, and the shared style, before the Add calls they should affect.
 */
namespace TDDrawUser {
    public class TDMessageLineArgs {
        /// <summary>
        /// Signature for ClickEvent subscribers. Sender is the TDMessageLineArgs that raised the
        /// event, and Item is whatever was handed to ClickButton. ClickButton does not look the
        /// item up in ItemList.
        /// </summary>
        public delegate void ClickHandler(TDMessageLineArgs Sender, TDMessageLineItem Item);
        /// <summary>
        /// Raised only through ClickButton. With no subscribers the event field is null, and
        /// ClickButton returns without calling anything.
        /// </summary>
        public event ClickHandler ClickEvent;

        /// <summary>
        /// Face colors of the text and image styles, one per TDMessageLineStyleColor palette. The
        /// fixed-palette ramp helpers pass each one as the second color of the top ramp and the
        /// first color of the bottom ramp. SetItemButtonColor uses most of them as border colors
        /// for buttons.
        /// </summary>
        public const uint BackColorGray = 0xFFF6F6F6;
        public const uint BackColorBlue = 0xFFE8F0FF;
        public const uint BackColorGreen = 0xFFE4FFE0;
        public const uint BackColorRed = 0xFFFFE4E4;
        public const uint BackColorYellow = 0xFFFFFFD0;

        /// <summary>
        /// Border colors of the text and image styles. The bottom-ramp helpers also pass them as
        /// the second color of the bottom ramp, so a styled item's border and its bottom ramp use
        /// the same constant.
        /// </summary>
        public const uint BorderColorGray = 0xFFF2F2F2;
        public const uint BorderColorBlue = 0xFFD8E0FF;
        public const uint BorderColorGreen = 0xFFC4FFC0;
        public const uint BorderColorRed = 0xFFFFD0D0;
        public const uint BorderColorYellow = 0xFFF4F4B0;

        /// <summary>
        /// Passed as the first color of the top ramp, both by the text and image style helpers and
        /// by the button palettes in SetItemButtonColor.
        /// </summary>
        public const uint TopColorGray = 0xFFFAFAFA;
        public const uint TopColorBlue = 0xFFF0F8FF;
        public const uint TopColorGreen = 0xFFF8FFF4;
        public const uint TopColorRed = 0xFFFFF8F8;
        public const uint TopColorYellow = 0xFFFFFFFF;

        /// <summary>
        /// Second color of the button bottom ramps in SetItemButtonColor. The text and image styles
        /// use the BorderColor constants in that role instead.
        /// </summary>
        public const uint BottomColorGray = 0xA0E0E0E0;
        public const uint BottomColorBlue = 0xFFD0D8FF;
        public const uint BottomColorGreen = 0xFF90FF88;
        public const uint BottomColorRed = 0xFFFFC0C0;
        public const uint BottomColorYellow = 0xA0F0F000;

        /// <summary>
        /// Button face colors that SetItemButtonColor stores as Item.BackColor. The gray set is
        /// also the fallback for Default and any unlisted palette value.
        /// </summary>
        public const uint ButtonColorGray = 0xFFF0F0F0;
        public const uint ButtonColorBlue = 0xFFEAF4FF;
        public const uint ButtonColorGreen = 0xFFE0FFDA;
        public const uint ButtonColorRed = 0xFFFFE4E4;
        public const uint ButtonColorYellow = 0xFFFFFFA0;

        /// <summary>
        /// Ramp partner colors for buttons: the second color of the top ramp and the first of the
        /// bottom ramp. Button palettes use them where the text and image styles use the BackColor
        /// constants.
        /// </summary>
        public const uint AlphaColorGray = 0x00F4F4F4;
        public const uint AlphaColorBlue = 0x00EAF4FF;
        public const uint AlphaColorGreen = 0x00E8FFE4;
        public const uint AlphaColorRed = 0x00FFE4E4;
        public const uint AlphaColorYellow = 0x00FFFFA0;

        /// <summary>
        /// Stored on button items as HoverColor by SetItemButtonColor. Nothing in this class reads
        /// them back.
        /// </summary>
        public const uint HoverColorGray = 0xFFFFFFFF;
        public const uint HoverColorBlue = 0xFFF8FFFF;
        public const uint HoverColorGreen = 0xFFFAFFF4;
        public const uint HoverColorRed = 0xFFFFF4F4;
        public const uint HoverColorYellow = 0xFFFFFFFF;

        /// <summary>
        /// Stored on button items as PressColor by SetItemButtonColor, next to HoverColor. As with
        /// hover, only the item keeps the value.
        /// </summary>
        public const uint PressColorGray = 0xFFE8E8E8;
        public const uint PressColorBlue = 0xFFD8E0FF;
        public const uint PressColorGreen = 0xFFC8FFC4;
        public const uint PressColorRed = 0xFFFFC4C4;
        public const uint PressColorYellow = 0xFFFFFF00;

        /// <summary>
        /// Assigning null falls back to TDDraw.TDDrawFont.MenuFont, so MyFont is never null after
        /// construction. The Add methods read MyFont.Height and call GetTextWidth without a null
        /// check. Each item takes the font when it is created, so a new font changes only items
        /// added later.
        /// </summary>
        public TDDraw.TDDrawFont Font {
            get { return MyFont; }
            set {
                if (value == null) {
                    value = TDDraw.TDDrawFont.MenuFont;
                }
                MyFont = value;
            }
        }
        public System.Drawing.Size Size { get { return MySize; } }
        /// <summary>
        /// At least 1, and fixed at construction. The parameterless constructor sets 1, and the
        /// styled constructor raises lower values to 1. Every column Add method clamps indexes
        /// above ColumnCount - 1 down to it.
        /// </summary>
        public int ColumnCount { get { return MyColumnCount; } }
        /// <summary>
        /// BorderPadding and DistancePadding are read when each item is created. Their Horizontal
        /// and Vertical sums go into the item's Width and Height, so changing them later leaves
        /// existing items as they were.
        /// </summary>
        public System.Windows.Forms.Padding BorderPadding { get; set; }
        public System.Windows.Forms.Padding DistancePadding { get; set; }
        /// <summary>
        /// Text color copied to each new item by MakeItem. The All methods also fall back to it
        /// when their TextColor argument is 0.
        /// </summary>
        public uint TextColor { get; set; }
        /// <summary>
        /// BackColor and BorderColor are separate from the shared style held in MyBackColor and
        /// MyBorderColor. MakeItem never copies them. They are read only as fallbacks when
        /// AddTextAll, AddImageAll or AddImageStripAll, in the overload with explicit colors, gets
        /// 0 for the matching argument.
        /// </summary>
        public uint BackColor { get; set; }
        public uint BorderColor { get; set; }
        /// <summary>
        /// Gap between image and text, added into the width of the image-and-text items. MakeItem
        /// copies it, and the overloads with a DistanceX argument replace it for that one item.
        /// </summary>
        public int DistanceX { get; set; }
        /// <summary>
        /// Copied to every item built through MakeItem. The two AddImageText overloads that build
        /// their item by hand do not set it.
        /// </summary>
        public System.Drawing.Point RoundSize { get; set; }
        /// <summary>
        /// Returns the list field itself, not a copy. Callers see items in the order the Add
        /// methods appended them and can reorder or remove them directly.
        /// </summary>
        public System.Collections.Generic.List<TDMessageLineItem> ItemList { get { return MyItemList; } }
        public TDDraw.TDDrawImage ImageStrip { get; set; }
        /// <summary>
        /// Mode given to items made by the strip-and-text MakeItem overload. The plain strip Add
        /// methods take their mode as a parameter, and AddImageStripTextAll overwrites this value
        /// afterwards.
        /// </summary>
        public TDDraw.TDDrawMode ImageStripMode { get; set; }
        /// <summary>
        /// Size of one strip cell, read into every strip item's Width and Height at the moment it
        /// is added. The constructors do not set it, so it is Size.Empty (0 by 0) until assigned.
        /// Strip items added before that get only padding as their size.
        /// </summary>
        public System.Drawing.Size ImageStripItemSize { get; set; }

        protected uint[] MyBackColorArray;
        protected System.Collections.Generic.List<TDMessageLineItem> MyItemList;
        protected TDDraw.TDDrawFont MyFont;
        protected int MyColumnCount;
        protected System.Drawing.Size MySize;
        /// <summary>
        /// MyBackColor, MyBorderColor, MyTopColorArray and MyBottomColorArray form the shared
        /// style. MakeItem copies it when UseStyle is true, and SetItemStyleColor copies it for
        /// Default. After the parameterless constructor the colors are 0 and the arrays null, until
        /// the styled constructor or an UpdateStyleColor method fills them.
        /// </summary>
        protected uint[] MyTopColorArray;
        protected uint MyBackColor;
        protected uint MyBorderColor;
        protected uint[] MyBottomColorArray;

        /// <summary>
        /// Sets the per-object defaults that MakeItem copies into items. Distances, paddings and
        /// the corner size go through the TDGlobalSetting zoom helpers, so the literal numbers here
        /// are sizes before zoom. The shared style fields are not touched and stay 0 and null.
        /// </summary>
        public TDMessageLineArgs() {
            MyFont = TDDraw.TDDrawFont.MenuFont;
            DistanceX = TDGlobalSetting.ZoomInt32(10);
            TextColor = 0xFF000000;
            BackColor = 0xFFF8F8F8;
            BorderColor = ButtonColorGray;
            BorderPadding = TDGlobalSetting.ZoomPadding(15, 6, 15, 6);
            DistancePadding = TDGlobalSetting.ZoomPadding(5, 3, 5, 3);
            RoundSize = TDGlobalSetting.ZoomPoint(6, 6);
            // One column means the column clamps map every index to -1 or 0 for objects made by
            // this constructor.
            MyColumnCount = 1;
            MyItemList = new System.Collections.Generic.List<TDMessageLineItem>();
        }
        /// <summary>
        /// Chains to this() first, so MyFont and BorderPadding already hold their defaults when the
        /// SetStyleColor call below reads them. A column count below 1 is raised to 1, so the clamp
        /// to MyColumnCount - 1 in the Add methods never goes below 0.
        /// </summary>
        public TDMessageLineArgs(TDMessageLineStyleColor Style, int ColumnCount) : this() {
            if (ColumnCount < 1) {
                ColumnCount = 1;
            }
            MyColumnCount = ColumnCount;
            // Worked with unzoomed defaults: BorderPadding.Vertical is 6 + 6 = 12, and 12 / 2 = 6.
            // A font 16 pixels tall adds 16 / 4 = 4, so both ramps are requested at height 10.
            // Integer division drops remainders, so a 15 tall font adds only 3.
            SetStyleColor(Style, (BorderPadding.Vertical / 2) + (MyFont.Height / 4));
        }

        /// <summary>
        /// Fills the shared style from one palette: back and border constants, plus top and bottom
        /// ramps at the given height. Yellow builds the same two ramps through the generic
        /// MakeTopStyleColor and MakeBottomStyleColor with the yellow constants. Nothing and
        /// Default change nothing, which keeps the 0 and null values the parameterless constructor
        /// left.
        /// </summary>
        private void SetStyleColor(TDMessageLineStyleColor Style, int Height) {
            switch (Style) {
                case TDMessageLineStyleColor.Gray:
                    MyBackColor = BackColorGray;
                    MyBorderColor = BorderColorGray;
                    MyTopColorArray = MakeTopStyleColorGray(Height);
                    MyBottomColorArray = MakeBottomStyleColorGray(Height);
                    break;
                case TDMessageLineStyleColor.Red:
                    MyBackColor = BackColorRed;
                    MyBorderColor = BorderColorRed;
                    MyTopColorArray = MakeTopStyleColorRed(Height);
                    MyBottomColorArray = MakeBottomStyleColorRed(Height);
                    break;
                case TDMessageLineStyleColor.Green:
                    MyBackColor = BackColorGreen;
                    MyBorderColor = BorderColorGreen;
                    MyTopColorArray = MakeTopStyleColorGreen(Height);
                    MyBottomColorArray = MakeBottomStyleColorGreen(Height);
                    break;
                case TDMessageLineStyleColor.Blue:
                    MyBackColor = BackColorBlue;
                    MyBorderColor = BorderColorBlue;
                    MyTopColorArray = MakeTopStyleColorBlue(Height);
                    MyBottomColorArray = MakeBottomStyleColorBlue(Height);
                    break;
                case TDMessageLineStyleColor.Yellow:
                    MyBackColor = BackColorYellow;
                    MyBorderColor = BorderColorYellow;
                    MyTopColorArray = MakeTopStyleColor(Height, TopColorYellow, BackColorYellow);
                    MyBottomColorArray = MakeBottomStyleColor(Height, BorderColorYellow, BackColorYellow);
                    break;
                case TDMessageLineStyleColor.Nothing:
                case TDMessageLineStyleColor.Default:
                    break;
            }
        }
        /// <summary>
        /// Applies a palette to one item, overwriting what MakeItem copied. For palette values it
        /// computes fresh ramps at Height. Default and unlisted values copy the shared style,
        /// handing over the shared ramp arrays by reference. Nothing leaves the item alone. Every
        /// caller here builds its item with MakeItem(true, ...), which already copied the shared
        /// style, so for them Nothing and Default end with the same colors.
        /// </summary>
        private void SetItemStyleColor(TDMessageLineStyleColor Style, TDMessageLineItem Item, int Height) {
            switch (Style) {
                case TDMessageLineStyleColor.Gray:
                    Item.BackColor = BackColorGray;
                    Item.BorderColor = BorderColorGray;
                    Item.TopColorArray = MakeTopStyleColorGray(Height);
                    Item.BottomColorArray = MakeBottomStyleColorGray(Height);
                    break;
                case TDMessageLineStyleColor.Red:
                    Item.BackColor = BackColorRed;
                    Item.BorderColor = BorderColorRed;
                    Item.TopColorArray = MakeTopStyleColorRed(Height);
                    Item.BottomColorArray = MakeBottomStyleColorRed(Height);
                    break;
                case TDMessageLineStyleColor.Green:
                    Item.BackColor = BackColorGreen;
                    Item.BorderColor = BorderColorGreen;
                    Item.TopColorArray = MakeTopStyleColorGreen(Height);
                    Item.BottomColorArray = MakeBottomStyleColorGreen(Height);
                    break;
                case TDMessageLineStyleColor.Blue:
                    Item.BackColor = BackColorBlue;
                    Item.BorderColor = BorderColorBlue;
                    Item.TopColorArray = MakeTopStyleColorBlue(Height);
                    Item.BottomColorArray = MakeBottomStyleColorBlue(Height);
                    break;
                case TDMessageLineStyleColor.Yellow:
                    Item.BackColor = BackColorYellow;
                    Item.BorderColor = BorderColorYellow;
                    Item.TopColorArray = MakeTopStyleColor(Height, TopColorYellow, BackColorYellow);
                    Item.BottomColorArray = MakeBottomStyleColor(Height, BorderColorYellow, BackColorYellow);
                    break;
                case TDMessageLineStyleColor.Nothing:
                    break;
                // Reached for Default and any enum value without its own case above. The item
                // receives the same array instances as the shared fields, and a later
                // UpdateStyleColor call replaces only the fields, not what this item holds.
                default:
                    Item.BackColor = MyBackColor;
                    Item.BorderColor = MyBorderColor;
                    Item.TopColorArray = MyTopColorArray;
                    Item.BottomColorArray = MyBottomColorArray;
                    break;
            }
        }
        /// <summary>
        /// Sets face, border, hover and press colors and both ramps of a button item from one
        /// palette. The ramps pair TopColor and BottomColor constants with the AlphaColor partner.
        /// Nothing leaves only the shared style MakeItem copied, with no hover or press color set
        /// here. Default and unlisted values get the full gray button palette, not the shared
        /// style.
        /// </summary>
        private void SetItemButtonColor(TDMessageLineStyleColor Style, TDMessageLineItem Item, int Height) {
            switch (Style) {
                case TDMessageLineStyleColor.Gray:
                    Item.BackColor = ButtonColorGray;
                    Item.BorderColor = BackColorGray;
                    Item.HoverColor = HoverColorGray;
                    Item.PressColor = PressColorGray;
                    Item.TopColorArray = MakeTopStyleColor(Height, TopColorGray, AlphaColorGray);
                    Item.BottomColorArray = MakeBottomStyleColor(Height, BottomColorGray, AlphaColorGray);
                    break;
                case TDMessageLineStyleColor.Red:
                    Item.BackColor = ButtonColorRed;
                    Item.BorderColor = ButtonColorRed;
                    Item.HoverColor = HoverColorRed;
                    Item.PressColor = PressColorRed;
                    Item.TopColorArray = MakeTopStyleColor(Height, TopColorRed, AlphaColorRed);
                    Item.BottomColorArray = MakeBottomStyleColor(Height, BottomColorRed, AlphaColorRed);
                    break;
                case TDMessageLineStyleColor.Green:
                    Item.BackColor = ButtonColorGreen;
                    Item.BorderColor = BackColorGreen;
                    Item.HoverColor = HoverColorGreen;
                    Item.PressColor = PressColorGreen;
                    Item.TopColorArray = MakeTopStyleColor(Height, TopColorGreen, AlphaColorGreen);
                    Item.BottomColorArray = MakeBottomStyleColor(Height, BottomColorGreen, AlphaColorGreen);
                    break;
                case TDMessageLineStyleColor.Blue:
                    Item.BackColor = ButtonColorBlue;
                    Item.BorderColor = BackColorBlue;
                    Item.HoverColor = HoverColorBlue;
                    Item.PressColor = PressColorBlue;
                    Item.TopColorArray = MakeTopStyleColor(Height, TopColorBlue, AlphaColorBlue);
                    Item.BottomColorArray = MakeBottomStyleColor(Height, BottomColorBlue, AlphaColorBlue);
                    break;
                case TDMessageLineStyleColor.Yellow:
                    Item.BackColor = ButtonColorYellow;
                    Item.BorderColor = BackColorYellow;
                    Item.HoverColor = HoverColorYellow;
                    Item.PressColor = PressColorYellow;
                    Item.TopColorArray = MakeTopStyleColor(Height, TopColorYellow, AlphaColorYellow);
                    Item.BottomColorArray = MakeBottomStyleColor(Height, BottomColorYellow, AlphaColorYellow);
                    break;
                case TDMessageLineStyleColor.Nothing:
                    break;
                default:
                    Item.BackColor = ButtonColorGray;
                    Item.BorderColor = BackColorGray;
                    Item.HoverColor = HoverColorGray;
                    Item.PressColor = PressColorGray;
                    Item.TopColorArray = MakeTopStyleColor(Height, TopColorGray, AlphaColorGray);
                    Item.BottomColorArray = MakeBottomStyleColor(Height, BottomColorGray, AlphaColorGray);
                    break;
            }
        }
        /// <summary>
        /// Base of every item except those from the two hand-built AddImageText overloads. Copying
        /// the defaults makes each item self-contained, so later property changes on this object do
        /// not reach it. Padding and Point are structs and copy by value. The font is assigned as a
        /// reference.
        /// </summary>
        private TDMessageLineItem MakeItem() {
            TDMessageLineItem Item = new TDMessageLineItem();
            Item.Font = MyFont;
            Item.TextColor = TextColor;
            Item.BorderPadding = BorderPadding;
            Item.DistancePadding = DistancePadding;
            Item.DistanceX = DistanceX;
            Item.RoundSize = RoundSize;
            return Item;
        }
        /// <summary>
        /// Text item: measures Text with the item's font at once, so TextWidth matches the font
        /// current at add time. UseStyle true copies the shared back and border colors and the ramp
        /// references. False leaves the item's colors as TDMessageLineItem's own constructor set
        /// them.
        /// </summary>
        private TDMessageLineItem MakeItem(bool UseStyle, string Text, string TipText) {
            TDMessageLineItem Item = MakeItem();
            Item.Text = Text;
            Item.TipText = TipText;
            Item.TextWidth = Item.Font.GetTextWidth(Text);
            if (UseStyle) {
                Item.BackColor = MyBackColor;
                Item.BorderColor = MyBorderColor;
                Item.TopColorArray = MyTopColorArray;
                Item.BottomColorArray = MyBottomColorArray;
            }
            return Item;
        }
        /// <summary>
        /// Single-image item. No text is measured, so the calling Add methods size it from
        /// Image.Width and Image.Height.
        /// </summary>
        private TDMessageLineItem MakeItem(bool UseStyle, TDDraw.TDDrawMode ImageMode, TDDraw.TDDrawImage Image, string TipText) {
            TDMessageLineItem Item = MakeItem();
            Item.Image = Image;
            Item.ImageMode = ImageMode;
            Item.TipText = TipText;
            if (UseStyle) {
                Item.BackColor = MyBackColor;
                Item.BorderColor = MyBorderColor;
                Item.TopColorArray = MyTopColorArray;
                Item.BottomColorArray = MyBottomColorArray;
            }
            return Item;
        }
        /// <summary>
        /// Strip item: stores only the cell index and mode, not the strip. The callers size it from
        /// ImageStripItemSize.
        /// </summary>
        private TDMessageLineItem MakeItem(bool UseStyle, TDDraw.TDDrawMode ImageMode, int ImageStripIndex, string TipText) {
            TDMessageLineItem Item = MakeItem();
            Item.ImageStripIndex = ImageStripIndex;
            Item.ImageMode = ImageMode;
            Item.TipText = TipText;
            if (UseStyle) {
                Item.BackColor = MyBackColor;
                Item.BorderColor = MyBorderColor;
                Item.TopColorArray = MyTopColorArray;
                Item.BottomColorArray = MyBottomColorArray;
            }
            return Item;
        }
        /// <summary>
        /// Image plus text. The text is measured here, and the callers add image width, DistanceX
        /// and TextWidth to get the full width.
        /// </summary>
        private TDMessageLineItem MakeItem(bool UseStyle, TDDraw.TDDrawMode ImageMode, TDDraw.TDDrawImage Image, string Text, string TipText) {
            TDMessageLineItem Item = MakeItem();
            Item.Image = Image;
            Item.ImageMode = ImageMode;
            Item.Text = Text;
            Item.TipText = TipText;
            Item.TextWidth = Item.Font.GetTextWidth(Text);
            if (UseStyle) {
                Item.BackColor = MyBackColor;
                Item.BorderColor = MyBorderColor;
                Item.TopColorArray = MyTopColorArray;
                Item.BottomColorArray = MyBottomColorArray;
            }
            return Item;
        }
        /// <summary>
        /// Strip cell plus text. The mode comes from the ImageStripMode property rather than a
        /// parameter, so set that property before calling the strip-text Add methods.
        /// AddImageStripTextAll instead overwrites it with its ImageMode argument.
        /// </summary>
        private TDMessageLineItem MakeItem(bool UseStyle, int ImageStripIndex, string Text, string TipText) {
            TDMessageLineItem Item = MakeItem();
            Item.ImageStripIndex = ImageStripIndex;
            Item.ImageMode = ImageStripMode;
            Item.Text = Text;
            Item.TipText = TipText;
            Item.TextWidth = Item.Font.GetTextWidth(Text);
            if (UseStyle) {
                Item.BackColor = MyBackColor;
                Item.BorderColor = MyBorderColor;
                Item.TopColorArray = MyTopColorArray;
                Item.BottomColorArray = MyBottomColorArray;
            }
            return Item;
        }

        /// <summary>
        /// Replaces the shared style with caller colors. Only items added afterwards with UseStyle
        /// see it, because earlier items keep the values and array references they were given. The
        /// two heights are clamped to at least 2 separately, so the ramps can differ in length.
        /// Colors pass through GetColorS in the same order that MakeTopStyleColor and
        /// MakeBottomStyleColor use.
        /// </summary>
        public void UpdateStyleColor(int TopHeight, uint TopColor, uint BackColor, int BottomHeight, uint BottomColor, uint BorderColor) {
            if (TopHeight < 2) {
                TopHeight = 2;
            }
            if (BottomHeight < 2) {
                BottomHeight = 2;
            }
            MyBackColor = BackColor;
            MyBorderColor = BorderColor;
            MyTopColorArray = TDDraw.TDDrawSurface.CreateSinusColor(TopHeight, 1, TDDraw.TDDrawSurface.GetColorS(TopColor), TDDraw.TDDrawSurface.GetColorS(BackColor));
            MyBottomColorArray = TDDraw.TDDrawSurface.CreateCosinusColor(BottomHeight, 1, TDDraw.TDDrawSurface.GetColorS(BackColor), TDDraw.TDDrawSurface.GetColorS(BottomColor));
        }
        /// <summary>
        /// Palette shortcuts for UpdateStyleColor. They use the matching fixed-palette helpers with
        /// one Height for both ramps, and any Height below 2 is raised to 2 inside those helpers.
        /// </summary>
        public void UpdateStyleColorGray(int Height) {
            MyBackColor = BackColorGray;
            MyBorderColor = BorderColorGray;
            MyTopColorArray = MakeTopStyleColorGray(Height);
            MyBottomColorArray = MakeBottomStyleColorGray(Height);
        }
        public void UpdateStyleColorBlue(int Height) {
            MyBackColor = BackColorBlue;
            MyBorderColor = BorderColorBlue;
            MyTopColorArray = MakeTopStyleColorBlue(Height);
            MyBottomColorArray = MakeBottomStyleColorBlue(Height);
        }
        public void UpdateStyleColorGreen(int Height) {
            MyBackColor = BackColorGreen;
            MyBorderColor = BorderColorGreen;
            MyTopColorArray = MakeTopStyleColorGreen(Height);
            MyBottomColorArray = MakeBottomStyleColorGreen(Height);
        }
        public void UpdateStyleColorRed(int Height) {
            MyBackColor = BackColorRed;
            MyBorderColor = BorderColorRed;
            MyTopColorArray = MakeTopStyleColorRed(Height);
            MyBottomColorArray = MakeBottomStyleColorRed(Height);
        }

        /// <summary>
        /// Builds a ramp with TDDrawSurface.CreateSinusColor, passing Color first and BackColor
        /// second after GetColorS converts both. It is public so callers can prepare arrays for the
        /// overloads that take TopColorArray. A Height of 0 or -5 both become 2.
        /// </summary>
        public uint[] MakeTopStyleColor(int Height, uint Color, uint BackColor) {
            if (Height < 2) {
                Height = 2;
            }
            return TDDraw.TDDrawSurface.CreateSinusColor(Height, 1, TDDraw.TDDrawSurface.GetColorS(Color), TDDraw.TDDrawSurface.GetColorS(BackColor));
        }
        /// <summary>
        /// Uses CreateCosinusColor with the order swapped compared to MakeTopStyleColor: BackColor
        /// goes first and Color second. The Height clamp is the same.
        /// </summary>
        public uint[] MakeBottomStyleColor(int Height, uint Color, uint BackColor) {
            if (Height < 2) {
                Height = 2;
            }
            return TDDraw.TDDrawSurface.CreateCosinusColor(Height, 1, TDDraw.TDDrawSurface.GetColorS(BackColor), TDDraw.TDDrawSurface.GetColorS(Color));
        }
        /// <summary>
        /// Fixed-palette helpers from here down. Each top ramp pairs a TopColor constant with the
        /// palette's BackColor, and each bottom ramp pairs that BackColor with the palette's
        /// BorderColor. All of them clamp Height to at least 2, like the generic pair.
        /// </summary>
        public uint[] MakeTopStyleColorGray(int Height) {
            if (Height < 2) {
                Height = 2;
            }
            return TDDraw.TDDrawSurface.CreateSinusColor(Height, 1, TDDraw.TDDrawSurface.GetColorS(TopColorGray), TDDraw.TDDrawSurface.GetColorS(BackColorGray));
        }
        public uint[] MakeBottomStyleColorGray(int Height) {
            if (Height < 2) {
                Height = 2;
            }
            return TDDraw.TDDrawSurface.CreateCosinusColor(Height, 1, TDDraw.TDDrawSurface.GetColorS(BackColorGray), TDDraw.TDDrawSurface.GetColorS(BorderColorGray));
        }
        public uint[] MakeTopStyleColorRed(int Height) {
            if (Height < 2) {
                Height = 2;
            }
            return TDDraw.TDDrawSurface.CreateSinusColor(Height, 1, TDDraw.TDDrawSurface.GetColorS(TopColorRed), TDDraw.TDDrawSurface.GetColorS(BackColorRed));
        }
        public uint[] MakeBottomStyleColorRed(int Height) {
            if (Height < 2) {
                Height = 2;
            }
            return TDDraw.TDDrawSurface.CreateCosinusColor(Height, 1, TDDraw.TDDrawSurface.GetColorS(BackColorRed), TDDraw.TDDrawSurface.GetColorS(BorderColorRed));
        }
        public uint[] MakeTopStyleColorGreen(int Height) {
            if (Height < 2) {
                Height = 2;
            }
            return TDDraw.TDDrawSurface.CreateSinusColor(Height, 1, TDDraw.TDDrawSurface.GetColorS(TopColorGreen), TDDraw.TDDrawSurface.GetColorS(BackColorGreen));
        }
        public uint[] MakeBottomStyleColorGreen(int Height) {
            if (Height < 2) {
                Height = 2;
            }
            return TDDraw.TDDrawSurface.CreateCosinusColor(Height, 1, TDDraw.TDDrawSurface.GetColorS(BackColorGreen), TDDraw.TDDrawSurface.GetColorS(BorderColorGreen));
        }
        public uint[] MakeTopStyleColorBlue(int Height) {
            if (Height < 2) {
                Height = 2;
            }
            return TDDraw.TDDrawSurface.CreateSinusColor(Height, 1, TDDraw.TDDrawSurface.GetColorS(TopColorBlue), TDDraw.TDDrawSurface.GetColorS(BackColorBlue));
        }
        public uint[] MakeBottomStyleColorBlue(int Height) {
            if (Height < 2) {
                Height = 2;
            }
            return TDDraw.TDDrawSurface.CreateCosinusColor(Height, 1, TDDraw.TDDrawSurface.GetColorS(BackColorBlue), TDDraw.TDDrawSurface.GetColorS(BorderColorBlue));
        }

        /// <summary>
        /// Unstyled text on its own line (NewLine true, ColumnIndex -1). With unzoomed defaults and
        /// a text 40 wide in a 16 tall font, Width = 10 + 30 + 40 = 80 and Height = 6 + 12 + 16 =
        /// 34.
        /// </summary>
        public void AddText(string Text, string TipText) {
            TDMessageLineItem Item = MakeItem(false, Text, TipText);
            Item.NewLine = true;
            Item.ColumnIndex = -1;
            Item.Width = DistancePadding.Horizontal + BorderPadding.Horizontal + Item.TextWidth;
            Item.Height = DistancePadding.Vertical + BorderPadding.Vertical + MyFont.Height;
            MyItemList.Add(Item);
        }
        /// <summary>
        /// Keeps the left and right of the DistancePadding property and replaces only top and
        /// bottom, so only Height moves. With unzoomed defaults, DistanceTop 10 and DistanceBottom
        /// 0 give Height 10 + 12 + 16 = 38 instead of 34.
        /// </summary>
        public void AddText(string Text, string TipText, int DistanceTop, int DistanceBottom) {
            TDMessageLineItem Item = MakeItem(false, Text, TipText);
            Item.NewLine = true;
            Item.ColumnIndex = -1;
            Item.DistancePadding = new System.Windows.Forms.Padding(DistancePadding.Left, DistanceTop, DistancePadding.Right, DistanceBottom);
            Item.Width = Item.DistancePadding.Horizontal + BorderPadding.Horizontal + Item.TextWidth;
            Item.Height = Item.DistancePadding.Vertical + BorderPadding.Vertical + MyFont.Height;
            MyItemList.Add(Item);
        }
        /// <summary>
        /// The parameter named DistancePadding hides the property inside this method, so every
        /// unqualified DistancePadding here is the argument. BorderPadding and MyFont still come
        /// from this object.
        /// </summary>
        public void AddText(string Text, string TipText, System.Windows.Forms.Padding DistancePadding) {
            TDMessageLineItem Item = MakeItem(false, Text, TipText);
            Item.NewLine = true;
            Item.ColumnIndex = -1;
            Item.DistancePadding = DistancePadding;
            Item.Width = Item.DistancePadding.Horizontal + BorderPadding.Horizontal + Item.TextWidth;
            Item.Height = Item.DistancePadding.Vertical + BorderPadding.Vertical + MyFont.Height;
            MyItemList.Add(Item);
        }

        /// <summary>
        /// Column variant: the index is clamped into -1 .. ColumnCount - 1, so with 3 columns, 5
        /// becomes 2 and -4 becomes -1. NewLine is the caller's choice instead of always true. The
        /// clamp runs before MakeItem, so a clamped value is what the item stores.
        /// </summary>
        public void AddTextColumn(bool NewLine, int ColumnIndex, string Text, string TipText) {
            if (ColumnIndex < 0) {
                ColumnIndex = -1;
            }
            if (ColumnIndex >= MyColumnCount) {
                ColumnIndex = MyColumnCount - 1;
            }
            TDMessageLineItem Item = MakeItem(false, Text, TipText);
            Item.NewLine = NewLine;
            Item.ColumnIndex = ColumnIndex;
            Item.Width = DistancePadding.Horizontal + BorderPadding.Horizontal + Item.TextWidth;
            Item.Height = DistancePadding.Vertical + BorderPadding.Vertical + MyFont.Height;
            MyItemList.Add(Item);
        }
        /// <summary>
        /// Same column clamp as above, then the top and bottom override used by the matching
        /// AddText overload. Width is unaffected by DistanceTop and DistanceBottom.
        /// </summary>
        public void AddTextColumn(bool NewLine, int ColumnIndex, string Text, string TipText, int DistanceTop, int DistanceBottom) {
            if (ColumnIndex < 0) {
                ColumnIndex = -1;
            }
            if (ColumnIndex >= MyColumnCount) {
                ColumnIndex = MyColumnCount - 1;
            }
            TDMessageLineItem Item = MakeItem(false, Text, TipText);
            Item.NewLine = NewLine;
            Item.ColumnIndex = ColumnIndex;
            Item.DistancePadding = new System.Windows.Forms.Padding(DistancePadding.Left, DistanceTop, DistancePadding.Right, DistanceBottom);
            Item.Width = Item.DistancePadding.Horizontal + BorderPadding.Horizontal + Item.TextWidth;
            Item.Height = Item.DistancePadding.Vertical + BorderPadding.Vertical + MyFont.Height;
            MyItemList.Add(Item);
        }
        /// <summary>
        /// Column variant where the whole padding comes from the argument, which again hides the
        /// property of the same name.
        /// </summary>
        public void AddTextColumn(bool NewLine, int ColumnIndex, string Text, string TipText, System.Windows.Forms.Padding DistancePadding) {
            if (ColumnIndex < 0) {
                ColumnIndex = -1;
            }
            if (ColumnIndex >= MyColumnCount) {
                ColumnIndex = MyColumnCount - 1;
            }
            TDMessageLineItem Item = MakeItem(false, Text, TipText);
            Item.NewLine = NewLine;
            Item.ColumnIndex = ColumnIndex;
            Item.DistancePadding = DistancePadding;
            Item.Width = Item.DistancePadding.Horizontal + BorderPadding.Horizontal + Item.TextWidth;
            Item.Height = Item.DistancePadding.Vertical + BorderPadding.Vertical + MyFont.Height;
            MyItemList.Add(Item);
        }

        /// <summary>
        /// Styled text. MakeItem(true, ...) copies the shared style, so after the parameterless
        /// constructor with no UpdateStyleColor call the item gets back and border color 0 and null
        /// ramps. The size reads the item's own paddings and font, which equal this object's at
        /// this point.
        /// </summary>
        public void AddTextStyle(bool UseRoundBorder, string Text, string TipText) {
            TDMessageLineItem Item = MakeItem(true, Text, TipText);
            Item.NewLine = true;
            Item.UseRoundBorder = UseRoundBorder;
            Item.ColumnIndex = -1;
            Item.Width = Item.DistancePadding.Horizontal + Item.BorderPadding.Horizontal + Item.TextWidth;
            Item.Height = Item.DistancePadding.Vertical + Item.BorderPadding.Vertical + Item.Font.Height;
            MyItemList.Add(Item);
        }
        /// <summary>
        /// Copies the shared style, then overwrites it with the chosen palette. The ramp height
        /// uses the same formula as the styled constructor, BorderPadding.Vertical / 2 +
        /// Font.Height / 4, so a 12 padding and 16 font give 10.
        /// </summary>
        public void AddTextStyle(bool UseRoundBorder, string Text, string TipText, TDMessageLineStyleColor Style) {
            TDMessageLineItem Item = MakeItem(true, Text, TipText);
            Item.NewLine = true;
            Item.UseRoundBorder = UseRoundBorder;
            Item.ColumnIndex = -1;
            Item.Width = Item.DistancePadding.Horizontal + Item.BorderPadding.Horizontal + Item.TextWidth;
            Item.Height = Item.DistancePadding.Vertical + Item.BorderPadding.Vertical + Item.Font.Height;
            SetItemStyleColor(Style, Item, (Item.BorderPadding.Vertical / 2) + (Item.Font.Height / 4));
            MyItemList.Add(Item);
        }
        /// <summary>
        /// The custom top and bottom distances change only the outer spacing and Height. The ramp
        /// height still depends on BorderPadding and font height alone.
        /// </summary>
        public void AddTextStyle(bool UseRoundBorder, string Text, string TipText, TDMessageLineStyleColor Style, int DistanceTop, int DistanceBottom) {
            TDMessageLineItem Item = MakeItem(true, Text, TipText);
            Item.NewLine = true;
            Item.UseRoundBorder = UseRoundBorder;
            Item.ColumnIndex = -1;
            Item.DistancePadding = new System.Windows.Forms.Padding(DistancePadding.Left, DistanceTop, DistancePadding.Right, DistanceBottom);
            Item.Width = Item.DistancePadding.Horizontal + Item.BorderPadding.Horizontal + Item.TextWidth;
            Item.Height = Item.DistancePadding.Vertical + Item.BorderPadding.Vertical + Item.Font.Height;
            SetItemStyleColor(Style, Item, (Item.BorderPadding.Vertical / 2) + (Item.Font.Height / 4));
            MyItemList.Add(Item);
        }
        /// <summary>
        /// The DistancePadding argument hides the property. The ramp height ignores it and uses the
        /// item's BorderPadding and font.
        /// </summary>
        public void AddTextStyle(bool UseRoundBorder, string Text, string TipText, TDMessageLineStyleColor Style, System.Windows.Forms.Padding DistancePadding) {
            TDMessageLineItem Item = MakeItem(true, Text, TipText);
            Item.NewLine = true;
            Item.UseRoundBorder = UseRoundBorder;
            Item.ColumnIndex = -1;
            Item.DistancePadding = DistancePadding;
            Item.Width = Item.DistancePadding.Horizontal + Item.BorderPadding.Horizontal + Item.TextWidth;
            Item.Height = Item.DistancePadding.Vertical + Item.BorderPadding.Vertical + Item.Font.Height;
            SetItemStyleColor(Style, Item, (Item.BorderPadding.Vertical / 2) + (Item.Font.Height / 4));
            MyItemList.Add(Item);
        }
        /// <summary>
        /// Caller-supplied ramps. BackColor becomes the last entry of TopColorArray and BorderColor
        /// the last entry of BottomColorArray, or 0 when an array is null. A non-null array must
        /// hold at least one entry, because its last element is read. The arrays are stored by
        /// reference, so changing them later changes this item.
        /// </summary>
        public void AddTextStyle(bool UseRoundBorder, string Text, string TipText, uint[] TopColorArray, uint[] BottomColorArray) {
            TDMessageLineItem Item = MakeItem(true, Text, TipText);
            Item.NewLine = true;
            Item.UseRoundBorder = UseRoundBorder;
            Item.ColumnIndex = -1;
            Item.BackColor = TopColorArray == null ? 0 : TopColorArray[TopColorArray.Length - 1];
            Item.BorderColor = BottomColorArray == null ? 0 : BottomColorArray[BottomColorArray.Length - 1];
            Item.TopColorArray = TopColorArray;
            Item.BottomColorArray = BottomColorArray;
            Item.Width = Item.DistancePadding.Horizontal + Item.BorderPadding.Horizontal + Item.TextWidth;
            Item.Height = Item.DistancePadding.Vertical + Item.BorderPadding.Vertical + Item.Font.Height;
            MyItemList.Add(Item);
        }
        /// <summary>
        /// All colors explicit. Unlike the previous overload, BackColor and BorderColor come
        /// straight from the arguments, and null ramps are stored as given, replacing the shared
        /// ones MakeItem copied.
        /// </summary>
        public void AddTextStyle(bool UseRoundBorder, string Text, string TipText, uint BorderColor, uint BackColor, uint[] TopColorArray, uint[] BottomColorArray) {
            TDMessageLineItem Item = MakeItem(true, Text, TipText);
            Item.NewLine = true;
            Item.UseRoundBorder = UseRoundBorder;
            Item.ColumnIndex = -1;
            Item.Text = Text;
            Item.TipText = TipText;
            Item.BackColor = BackColor;
            Item.BorderColor = BorderColor;
            Item.TopColorArray = TopColorArray;
            Item.BottomColorArray = BottomColorArray;
            Item.Width = Item.DistancePadding.Horizontal + Item.BorderPadding.Horizontal + Item.TextWidth;
            Item.Height = Item.DistancePadding.Vertical + Item.BorderPadding.Vertical + Item.Font.Height;
            MyItemList.Add(Item);
        }

        /// <summary>
        /// Column variant of the plain styled text. After the clamp the item keeps exactly the
        /// shared style MakeItem copied.
        /// </summary>
        public void AddTextStyleColumn(bool NewLine, bool UseRoundBorder, int ColumnIndex, string Text, string TipText) {
            if (ColumnIndex < 0) {
                ColumnIndex = -1;
            }
            if (ColumnIndex >= MyColumnCount) {
                ColumnIndex = MyColumnCount - 1;
            }
            TDMessageLineItem Item = MakeItem(true, Text, TipText);
            Item.NewLine = NewLine;
            Item.UseRoundBorder = UseRoundBorder;
            Item.ColumnIndex = ColumnIndex;
            Item.Width = Item.DistancePadding.Horizontal + Item.BorderPadding.Horizontal + Item.TextWidth;
            Item.Height = Item.DistancePadding.Vertical + Item.BorderPadding.Vertical + Item.Font.Height;
            MyItemList.Add(Item);
        }
        /// <summary>
        /// Column variant with a palette. SetItemStyleColor runs after the size is set, though the
        /// ramp height depends only on BorderPadding and font, not on the computed size.
        /// </summary>
        public void AddTextStyleColumn(bool NewLine, bool UseRoundBorder, int ColumnIndex, string Text, string TipText, TDMessageLineStyleColor Style) {
            if (ColumnIndex < 0) {
                ColumnIndex = -1;
            }
            if (ColumnIndex >= MyColumnCount) {
                ColumnIndex = MyColumnCount - 1;
            }
            TDMessageLineItem Item = MakeItem(true, Text, TipText);
            Item.NewLine = NewLine;
            Item.UseRoundBorder = UseRoundBorder;
            Item.ColumnIndex = ColumnIndex;
            Item.Width = Item.DistancePadding.Horizontal + Item.BorderPadding.Horizontal + Item.TextWidth;
            Item.Height = Item.DistancePadding.Vertical + Item.BorderPadding.Vertical + Item.Font.Height;
            SetItemStyleColor(Style, Item, (Item.BorderPadding.Vertical / 2) + (Item.Font.Height / 4));
            MyItemList.Add(Item);
        }
        /// <summary>
        /// Combines the column clamp, the top and bottom distance override and a palette. Only the
        /// distance override feeds into Height.
        /// </summary>
        public void AddTextStyleColumn(bool NewLine, bool UseRoundBorder, int ColumnIndex, string Text, string TipText, TDMessageLineStyleColor Style, int DistanceTop, int DistanceBottom) {
            if (ColumnIndex < 0) {
                ColumnIndex = -1;
            }
            if (ColumnIndex >= MyColumnCount) {
                ColumnIndex = MyColumnCount - 1;
            }
            TDMessageLineItem Item = MakeItem(true, Text, TipText);
            Item.NewLine = NewLine;
            Item.UseRoundBorder = UseRoundBorder;
            Item.ColumnIndex = ColumnIndex;
            Item.DistancePadding = new System.Windows.Forms.Padding(DistancePadding.Left, DistanceTop, DistancePadding.Right, DistanceBottom);
            Item.Width = Item.DistancePadding.Horizontal + Item.BorderPadding.Horizontal + Item.TextWidth;
            Item.Height = Item.DistancePadding.Vertical + Item.BorderPadding.Vertical + Item.Font.Height;
            SetItemStyleColor(Style, Item, (Item.BorderPadding.Vertical / 2) + (Item.Font.Height / 4));
            MyItemList.Add(Item);
        }
        /// <summary>
        /// The padding argument hides the property here too. The palette ramps are still sized from
        /// BorderPadding.Vertical / 2 + Font.Height / 4.
        /// </summary>
        public void AddTextStyleColumn(bool NewLine, bool UseRoundBorder, int ColumnIndex, string Text, string TipText, TDMessageLineStyleColor Style, System.Windows.Forms.Padding DistancePadding) {
            if (ColumnIndex < 0) {
                ColumnIndex = -1;
            }
            if (ColumnIndex >= MyColumnCount) {
                ColumnIndex = MyColumnCount - 1;
            }
            TDMessageLineItem Item = MakeItem(true, Text, TipText);
            Item.NewLine = NewLine;
            Item.UseRoundBorder = UseRoundBorder;
            Item.ColumnIndex = ColumnIndex;
            Item.DistancePadding = DistancePadding;
            Item.Width = Item.DistancePadding.Horizontal + Item.BorderPadding.Horizontal + Item.TextWidth;
            Item.Height = Item.DistancePadding.Vertical + Item.BorderPadding.Vertical + Item.Font.Height;
            SetItemStyleColor(Style, Item, (Item.BorderPadding.Vertical / 2) + (Item.Font.Height / 4));
            MyItemList.Add(Item);
        }
        /// <summary>
        /// Same last-entry rule as the non-column overload: a null array gives color 0, and a
        /// non-null one must not be empty.
        /// </summary>
        public void AddTextStyleColumn(bool NewLine, bool UseRoundBorder, int ColumnIndex, string Text, string TipText, uint[] TopColorArray, uint[] BottomColorArray) {
            if (ColumnIndex < 0) {
                ColumnIndex = -1;
            }
            if (ColumnIndex >= MyColumnCount) {
                ColumnIndex = MyColumnCount - 1;
            }
            TDMessageLineItem Item = MakeItem(true, Text, TipText);
            Item.NewLine = NewLine;
            Item.UseRoundBorder = UseRoundBorder;
            Item.ColumnIndex = ColumnIndex;
            Item.BackColor = TopColorArray == null ? 0 : TopColorArray[TopColorArray.Length - 1];
            Item.BorderColor = BottomColorArray == null ? 0 : BottomColorArray[BottomColorArray.Length - 1];
            Item.TopColorArray = TopColorArray;
            Item.BottomColorArray = BottomColorArray;
            Item.Width = Item.DistancePadding.Horizontal + Item.BorderPadding.Horizontal + Item.TextWidth;
            Item.Height = Item.DistancePadding.Vertical + Item.BorderPadding.Vertical + Item.Font.Height;
            MyItemList.Add(Item);
        }
        /// <summary>
        /// Column variant with every color explicit. Null ramp arrays are stored as passed.
        /// </summary>
        public void AddTextStyleColumn(bool NewLine, bool UseRoundBorder, int ColumnIndex, string Text, string TipText, uint BorderColor, uint BackColor, uint[] TopColorArray, uint[] BottomColorArray) {
            if (ColumnIndex < 0) {
                ColumnIndex = -1;
            }
            if (ColumnIndex >= MyColumnCount) {
                ColumnIndex = MyColumnCount - 1;
            }
            TDMessageLineItem Item = MakeItem(true, Text, TipText);
            Item.NewLine = NewLine;
            Item.UseRoundBorder = UseRoundBorder;
            Item.ColumnIndex = ColumnIndex;
            Item.BackColor = BackColor;
            Item.BorderColor = BorderColor;
            Item.TopColorArray = TopColorArray;
            Item.BottomColorArray = BottomColorArray;
            Item.Width = Item.DistancePadding.Horizontal + Item.BorderPadding.Horizontal + Item.TextWidth;
            Item.Height = Item.DistancePadding.Vertical + Item.BorderPadding.Vertical + Item.Font.Height;
            MyItemList.Add(Item);
        }

        /// <summary>
        /// Sentinel values mean "use this object's default": a null Font, a TextColor of 0, and a
        /// padding equal to new Padding() with all sides 0. So this method cannot give an item a
        /// zero text color or an all-zero padding. The steps run in dependency order: font,
        /// TextWidth from that font, paddings, size, then the ramp height from the final
        /// BorderPadding and font.
        /// </summary>
        public void AddTextAll(bool NewLine, bool UseRoundBorder, TDMessageLineStyleColor Style, int ColumnIndex, TDDraw.TDDrawFont Font, string Text, string TipText, int TextPosX, int TextPosY, uint TextColor, System.Windows.Forms.Padding DistancePadding, System.Windows.Forms.Padding BorderPadding) {
            if (ColumnIndex < 0) {
                ColumnIndex = -1;
            }
            if (ColumnIndex >= MyColumnCount) {
                ColumnIndex = MyColumnCount - 1;
            }
            TDMessageLineItem Item = MakeItem(true, Text, TipText);
            Item.NewLine = NewLine;
            Item.UseRoundBorder = UseRoundBorder;
            Item.ColumnIndex = ColumnIndex;
            Item.TextPosX = TextPosX;
            Item.TextPosY = TextPosY;
            Item.Font = Font == null ? MyFont : Font;
            Item.TextColor = TextColor == 0 ? this.TextColor : TextColor;
            // Measured again because MakeItem measured with MyFont, and Item.Font may have just
            // been replaced by the Font argument.
            Item.TextWidth = Item.Font.GetTextWidth(Text);
            Item.BorderPadding = BorderPadding.Equals(new System.Windows.Forms.Padding()) ? this.BorderPadding : BorderPadding;
            Item.DistancePadding = DistancePadding.Equals(new System.Windows.Forms.Padding()) ? this.DistancePadding : DistancePadding;
            Item.Width = Item.DistancePadding.Horizontal + Item.BorderPadding.Horizontal + Item.TextWidth;
            Item.Height = Item.DistancePadding.Vertical + Item.BorderPadding.Vertical + Item.Font.Height;
            SetItemStyleColor(Style, Item, (Item.BorderPadding.Vertical / 2) + (Item.Font.Height / 4));
            MyItemList.Add(Item);
        }
        /// <summary>
        /// Colors follow the same 0-means-default rule, but the fallback is the public BackColor
        /// and BorderColor properties, not the shared style. The ramp arrays are taken as given, so
        /// a null argument replaces the shared ramps MakeItem copied.
        /// </summary>
        public void AddTextAll(bool NewLine, bool UseRoundBorder, int ColumnIndex, TDDraw.TDDrawFont Font, string Text, string TipText, int TextPosX, int TextPosY, uint TextColor, uint BorderColor, uint BackColor, System.Windows.Forms.Padding DistancePadding, System.Windows.Forms.Padding BorderPadding, uint[] TopColorArray, uint[] BottomColorArray) {
            if (ColumnIndex < 0) {
                ColumnIndex = -1;
            }
            if (ColumnIndex >= MyColumnCount) {
                ColumnIndex = MyColumnCount - 1;
            }
            TDMessageLineItem Item = MakeItem(true, Text, TipText);
            Item.NewLine = NewLine;
            Item.UseRoundBorder = UseRoundBorder;
            Item.ColumnIndex = ColumnIndex;
            Item.TextPosX = TextPosX;
            Item.TextPosY = TextPosY;
            Item.Font = Font == null ? MyFont : Font;
            Item.TextColor = TextColor == 0 ? this.TextColor : TextColor;
            Item.TextWidth = Item.Font.GetTextWidth(Text);
            Item.BackColor = BackColor == 0 ? this.BackColor : BackColor;
            Item.BorderColor = BorderColor == 0 ? this.BorderColor : BorderColor;
            Item.TopColorArray = TopColorArray;
            Item.BottomColorArray = BottomColorArray;
            Item.BorderPadding = BorderPadding.Equals(new System.Windows.Forms.Padding()) ? this.BorderPadding : BorderPadding;
            Item.DistancePadding = DistancePadding.Equals(new System.Windows.Forms.Padding()) ? this.DistancePadding : DistancePadding;
            Item.Width = Item.DistancePadding.Horizontal + Item.BorderPadding.Horizontal + Item.TextWidth;
            Item.Height = Item.DistancePadding.Vertical + Item.BorderPadding.Vertical + Item.Font.Height;
            MyItemList.Add(Item);
        }

        /// <summary>
        /// Marks the item as a press button. This overload applies no button palette, so the item
        /// keeps the shared style from MakeItem and gets no hover or press color here.
        /// </summary>
        public void AddButtonStyle(string Text, string TipText) {
            TDMessageLineItem Item = MakeItem(true, Text, TipText);
            Item.NewLine = true;
            Item.UsePressButton = true;
            Item.ColumnIndex = -1;
            Item.Width = Item.DistancePadding.Horizontal + Item.BorderPadding.Horizontal + Item.TextWidth;
            Item.Height = Item.DistancePadding.Vertical + Item.BorderPadding.Vertical + Item.Font.Height;
            MyItemList.Add(Item);
        }
        public void AddButtonStyle(string Text, string TipText, TDMessageLineStyleColor Style) {
            TDMessageLineItem Item = MakeItem(true, Text, TipText);
            Item.NewLine = true;
            Item.UsePressButton = true;
            Item.ColumnIndex = -1;
            Item.Width = Item.DistancePadding.Horizontal + Item.BorderPadding.Horizontal + Item.TextWidth;
            Item.Height = Item.DistancePadding.Vertical + Item.BorderPadding.Vertical + Item.Font.Height;
            // Button ramps use BorderPadding.Vertical + Font.Height - 4 as height. With unzoomed
            // defaults and a 16 tall font that is 12 + 16 - 4 = 24, against 10 from the text-style
            // formula. A result below 2 is raised to 2 by the ramp helpers.
            SetItemButtonColor(Style, Item, (Item.BorderPadding.Vertical + Item.Font.Height) - 4);
            MyItemList.Add(Item);
        }
        /// <summary>
        /// Button with a palette and custom top and bottom distances. Only Height changes with the
        /// distances, and the button ramp height stays tied to BorderPadding and font.
        /// </summary>
        public void AddButtonStyle(string Text, string TipText, TDMessageLineStyleColor Style, int DistanceTop, int DistanceBottom) {
            TDMessageLineItem Item = MakeItem(true, Text, TipText);
            Item.NewLine = true;
            Item.UsePressButton = true;
            Item.ColumnIndex = -1;
            Item.DistancePadding = new System.Windows.Forms.Padding(DistancePadding.Left, DistanceTop, DistancePadding.Right, DistanceBottom);
            Item.Width = Item.DistancePadding.Horizontal + Item.BorderPadding.Horizontal + Item.TextWidth;
            Item.Height = Item.DistancePadding.Vertical + Item.BorderPadding.Vertical + Item.Font.Height;
            SetItemButtonColor(Style, Item, (Item.BorderPadding.Vertical + Item.Font.Height) - 4);
            MyItemList.Add(Item);
        }
        /// <summary>
        /// The padding argument hides the property and sets the outer spacing. The button palette
        /// is applied afterwards, as in the other palette overloads.
        /// </summary>
        public void AddButtonStyle(string Text, string TipText, TDMessageLineStyleColor Style, System.Windows.Forms.Padding DistancePadding) {
            TDMessageLineItem Item = MakeItem(true, Text, TipText);
            Item.NewLine = true;
            Item.UsePressButton = true;
            Item.ColumnIndex = -1;
            Item.DistancePadding = DistancePadding;
            Item.Width = Item.DistancePadding.Horizontal + Item.BorderPadding.Horizontal + Item.TextWidth;
            Item.Height = Item.DistancePadding.Vertical + Item.BorderPadding.Vertical + Item.Font.Height;
            SetItemButtonColor(Style, Item, (Item.BorderPadding.Vertical + Item.Font.Height) - 4);
            MyItemList.Add(Item);
        }
        /// <summary>
        /// Fully explicit button. The colors and ramps overwrite the shared style after the size is
        /// computed, which is safe because the size does not depend on colors. Null arrays are
        /// stored as given.
        /// </summary>
        public void AddButtonStyle(string Text, string TipText, uint BorderColor, uint BackColor, uint HoverColor, uint PressColor, uint[] TopColorArray, uint[] BottomColorArray) {
            TDMessageLineItem Item = MakeItem(true, Text, TipText);
            Item.NewLine = true;
            Item.UsePressButton = true;
            Item.ColumnIndex = -1;
            Item.Width = Item.DistancePadding.Horizontal + Item.BorderPadding.Horizontal + Item.TextWidth;
            Item.Height = Item.DistancePadding.Vertical + Item.BorderPadding.Vertical + Item.Font.Height;
            Item.BackColor = BackColor;
            Item.BorderColor = BorderColor;
            Item.HoverColor = HoverColor;
            Item.PressColor = PressColor;
            Item.TopColorArray = TopColorArray;
            Item.BottomColorArray = BottomColorArray;
            MyItemList.Add(Item);
        }

        /// <summary>
        /// Column variant of the plain button. After the clamp it keeps only the shared style, like
        /// AddButtonStyle without a palette.
        /// </summary>
        public void AddButtonStyleColumn(bool NewLine, int ColumnIndex, string Text, string TipText) {
            if (ColumnIndex < 0) {
                ColumnIndex = -1;
            }
            if (ColumnIndex >= MyColumnCount) {
                ColumnIndex = MyColumnCount - 1;
            }
            TDMessageLineItem Item = MakeItem(true, Text, TipText);
            Item.NewLine = NewLine;
            Item.UsePressButton = true;
            Item.ColumnIndex = ColumnIndex;
            Item.Width = Item.DistancePadding.Horizontal + Item.BorderPadding.Horizontal + Item.TextWidth;
            Item.Height = Item.DistancePadding.Vertical + Item.BorderPadding.Vertical + Item.Font.Height;
            MyItemList.Add(Item);
        }
        /// <summary>
        /// Column variant with a palette. The clamp happens first, then the button colors from
        /// SetItemButtonColor with the same ramp height formula.
        /// </summary>
        public void AddButtonStyleColumn(bool NewLine, int ColumnIndex, string Text, string TipText, TDMessageLineStyleColor Style) {
            if (ColumnIndex < 0) {
                ColumnIndex = -1;
            }
            if (ColumnIndex >= MyColumnCount) {
                ColumnIndex = MyColumnCount - 1;
            }
            TDMessageLineItem Item = MakeItem(true, Text, TipText);
            Item.NewLine = NewLine;
            Item.UsePressButton = true;
            Item.ColumnIndex = ColumnIndex;
            Item.Width = Item.DistancePadding.Horizontal + Item.BorderPadding.Horizontal + Item.TextWidth;
            Item.Height = Item.DistancePadding.Vertical + Item.BorderPadding.Vertical + Item.Font.Height;
            SetItemButtonColor(Style, Item, (Item.BorderPadding.Vertical + Item.Font.Height) - 4);
            MyItemList.Add(Item);
        }
        public void AddButtonStyleColumn(bool NewLine, int ColumnIndex, string Text, string TipText, TDMessageLineStyleColor Style, int DistanceTop, int DistanceBottom) {
            if (ColumnIndex < 0) {
                ColumnIndex = -1;
            }
            if (ColumnIndex >= MyColumnCount) {
                ColumnIndex = MyColumnCount - 1;
            }
            TDMessageLineItem Item = MakeItem(true, Text, TipText);
            Item.NewLine = NewLine;
            Item.UsePressButton = true;
            Item.ColumnIndex = ColumnIndex;
            Item.DistancePadding = new System.Windows.Forms.Padding(DistancePadding.Left, DistanceTop, DistancePadding.Right, DistanceBottom);
            Item.Width = Item.DistancePadding.Horizontal + Item.BorderPadding.Horizontal + Item.TextWidth;
            Item.Height = Item.DistancePadding.Vertical + Item.BorderPadding.Vertical + Item.Font.Height;
            SetItemButtonColor(Style, Item, (Item.BorderPadding.Vertical + Item.Font.Height) - 4);
            MyItemList.Add(Item);
        }
        public void AddButtonStyleColumn(bool NewLine, int ColumnIndex, string Text, string TipText, TDMessageLineStyleColor Style, System.Windows.Forms.Padding DistancePadding) {
            if (ColumnIndex < 0) {
                ColumnIndex = -1;
            }
            if (ColumnIndex >= MyColumnCount) {
                ColumnIndex = MyColumnCount - 1;
            }
            TDMessageLineItem Item = MakeItem(true, Text, TipText);
            Item.NewLine = NewLine;
            Item.UsePressButton = true;
            Item.ColumnIndex = ColumnIndex;
            Item.DistancePadding = DistancePadding;
            Item.Width = Item.DistancePadding.Horizontal + Item.BorderPadding.Horizontal + Item.TextWidth;
            Item.Height = Item.DistancePadding.Vertical + Item.BorderPadding.Vertical + Item.Font.Height;
            SetItemButtonColor(Style, Item, (Item.BorderPadding.Vertical + Item.Font.Height) - 4);
            MyItemList.Add(Item);
        }
        /// <summary>
        /// All button colors and both ramps come from the arguments after the column clamp, and
        /// they replace what MakeItem copied.
        /// </summary>
        public void AddButtonStyleColumn(bool NewLine, int ColumnIndex, string Text, string TipText, TDMessageLineStyleColor Style, uint BorderColor, uint BackColor, uint HoverColor, uint PressColor, uint[] TopColorArray, uint[] BottomColorArray) {
            if (ColumnIndex < 0) {
                ColumnIndex = -1;
            }
            if (ColumnIndex >= MyColumnCount) {
                ColumnIndex = MyColumnCount - 1;
            }
            TDMessageLineItem Item = MakeItem(true, Text, TipText);
            Item.NewLine = NewLine;
            Item.UsePressButton = true;
            Item.ColumnIndex = ColumnIndex;
            Item.Width = Item.DistancePadding.Horizontal + Item.BorderPadding.Horizontal + Item.TextWidth;
            Item.Height = Item.DistancePadding.Vertical + Item.BorderPadding.Vertical + Item.Font.Height;
            Item.BackColor = BackColor;
            Item.BorderColor = BorderColor;
            Item.HoverColor = HoverColor;
            Item.PressColor = PressColor;
            Item.TopColorArray = TopColorArray;
            Item.BottomColorArray = BottomColorArray;
            MyItemList.Add(Item);
        }

        /// <summary>
        /// A null Image returns without adding anything or signalling it. The size uses the image's
        /// own Width and Height plus both paddings: a 32 by 32 image with unzoomed defaults gives
        /// 10 + 30 + 32 = 72 wide and 6 + 12 + 32 = 50 tall.
        /// </summary>
        public void AddImage(TDDraw.TDDrawMode ImageMode, TDDraw.TDDrawImage Image, string TipText) {
            if (Image == null) {
                return;
            }
            TDMessageLineItem Item = MakeItem(false, ImageMode, Image, TipText);
            Item.NewLine = true;
            Item.ColumnIndex = -1;
            Item.Width = DistancePadding.Horizontal + BorderPadding.Horizontal + Item.Image.Width;
            Item.Height = DistancePadding.Vertical + BorderPadding.Vertical + Item.Image.Height;
            MyItemList.Add(Item);
        }
        /// <summary>
        /// Only top and bottom distances are replaced. BorderPadding still comes from the property,
        /// so the width matches the plain AddImage.
        /// </summary>
        public void AddImage(TDDraw.TDDrawMode ImageMode, TDDraw.TDDrawImage Image, string TipText, int DistanceTop, int DistanceBottom) {
            if (Image == null) {
                return;
            }
            TDMessageLineItem Item = MakeItem(false, ImageMode, Image, TipText);
            Item.NewLine = true;
            Item.ColumnIndex = -1;
            Item.DistancePadding = new System.Windows.Forms.Padding(DistancePadding.Left, DistanceTop, DistancePadding.Right, DistanceBottom);
            Item.Width = Item.DistancePadding.Horizontal + BorderPadding.Horizontal + Item.Image.Width;
            Item.Height = Item.DistancePadding.Vertical + BorderPadding.Vertical + Item.Image.Height;
            MyItemList.Add(Item);
        }
        /// <summary>
        /// The argument hides the DistancePadding property and becomes the item's padding.
        /// BorderPadding is still read from this object.
        /// </summary>
        public void AddImage(TDDraw.TDDrawMode ImageMode, TDDraw.TDDrawImage Image, string TipText, System.Windows.Forms.Padding DistancePadding) {
            if (Image == null) {
                return;
            }
            TDMessageLineItem Item = MakeItem(false, ImageMode, Image, TipText);
            Item.NewLine = true;
            Item.ColumnIndex = -1;
            Item.DistancePadding = DistancePadding;
            Item.Width = Item.DistancePadding.Horizontal + BorderPadding.Horizontal + Item.Image.Width;
            Item.Height = Item.DistancePadding.Vertical + BorderPadding.Vertical + Item.Image.Height;
            MyItemList.Add(Item);
        }

        /// <summary>
        /// The null check comes before the column clamp, so a null image returns before anything
        /// else runs.
        /// </summary>
        public void AddImageColumn(bool NewLine, int ColumnIndex, TDDraw.TDDrawMode ImageMode, TDDraw.TDDrawImage Image, string TipText) {
            if (Image == null) {
                return;
            }
            if (ColumnIndex < 0) {
                ColumnIndex = -1;
            }
            if (ColumnIndex >= MyColumnCount) {
                ColumnIndex = MyColumnCount - 1;
            }
            TDMessageLineItem Item = MakeItem(false, ImageMode, Image, TipText);
            Item.NewLine = NewLine;
            Item.ColumnIndex = ColumnIndex;
            Item.Width = DistancePadding.Horizontal + BorderPadding.Horizontal + Item.Image.Width;
            Item.Height = DistancePadding.Vertical + BorderPadding.Vertical + Item.Image.Height;
            MyItemList.Add(Item);
        }
        public void AddImageColumn(bool NewLine, int ColumnIndex, TDDraw.TDDrawMode ImageMode, TDDraw.TDDrawImage Image, string TipText, int DistanceTop, int DistanceBottom) {
            if (Image == null) {
                return;
            }
            if (ColumnIndex < 0) {
                ColumnIndex = -1;
            }
            if (ColumnIndex >= MyColumnCount) {
                ColumnIndex = MyColumnCount - 1;
            }
            TDMessageLineItem Item = MakeItem(false, ImageMode, Image, TipText);
            Item.NewLine = NewLine;
            Item.ColumnIndex = ColumnIndex;
            Item.DistancePadding = new System.Windows.Forms.Padding(DistancePadding.Left, DistanceTop, DistancePadding.Right, DistanceBottom);
            Item.Width = Item.DistancePadding.Horizontal + BorderPadding.Horizontal + Item.Image.Width;
            Item.Height = Item.DistancePadding.Vertical + BorderPadding.Vertical + Item.Image.Height;
            MyItemList.Add(Item);
        }
        public void AddImageColumn(bool NewLine, int ColumnIndex, TDDraw.TDDrawMode ImageMode, TDDraw.TDDrawImage Image, string TipText, System.Windows.Forms.Padding DistancePadding) {
            if (Image == null) {
                return;
            }
            if (ColumnIndex < 0) {
                ColumnIndex = -1;
            }
            if (ColumnIndex >= MyColumnCount) {
                ColumnIndex = MyColumnCount - 1;
            }
            TDMessageLineItem Item = MakeItem(false, ImageMode, Image, TipText);
            Item.NewLine = NewLine;
            Item.ColumnIndex = ColumnIndex;
            Item.DistancePadding = DistancePadding;
            Item.Width = Item.DistancePadding.Horizontal + BorderPadding.Horizontal + Item.Image.Width;
            Item.Height = Item.DistancePadding.Vertical + BorderPadding.Vertical + Item.Image.Height;
            MyItemList.Add(Item);
        }

        /// <summary>
        /// Styled image: copies the shared style but applies no palette. UseRoundBorder is stored
        /// for the item and does not affect the size.
        /// </summary>
        public void AddImageStyle(bool UseRoundBorder, TDDraw.TDDrawMode ImageMode, TDDraw.TDDrawImage Image, string TipText) {
            if (Image == null) {
                return;
            }
            TDMessageLineItem Item = MakeItem(true, ImageMode, Image, TipText);
            Item.NewLine = true;
            Item.UseRoundBorder = UseRoundBorder;
            Item.ColumnIndex = -1;
            Item.Width = Item.DistancePadding.Horizontal + Item.BorderPadding.Horizontal + Item.Image.Width;
            Item.Height = Item.DistancePadding.Vertical + Item.BorderPadding.Vertical + Item.Image.Height;
            MyItemList.Add(Item);
        }
        public void AddImageStyle(bool UseRoundBorder, TDDraw.TDDrawMode ImageMode, TDDraw.TDDrawImage Image, string TipText, TDMessageLineStyleColor Style) {
            if (Image == null) {
                return;
            }
            TDMessageLineItem Item = MakeItem(true, ImageMode, Image, TipText);
            Item.NewLine = true;
            Item.UseRoundBorder = UseRoundBorder;
            Item.ColumnIndex = -1;
            Item.Width = Item.DistancePadding.Horizontal + Item.BorderPadding.Horizontal + Item.Image.Width;
            Item.Height = Item.DistancePadding.Vertical + Item.BorderPadding.Vertical + Item.Image.Height;
            // The ramp height uses image height where the text styles use font height. A 32 tall
            // image with BorderPadding.Vertical 12 gives 6 + 8 = 14.
            SetItemStyleColor(Style, Item, (Item.BorderPadding.Vertical / 2) + (Item.Image.Height / 4));
            MyItemList.Add(Item);
        }
        public void AddImageStyle(bool UseRoundBorder, TDDraw.TDDrawMode ImageMode, TDDraw.TDDrawImage Image, string TipText, TDMessageLineStyleColor Style, int DistanceTop, int DistanceBottom) {
            if (Image == null) {
                return;
            }
            TDMessageLineItem Item = MakeItem(true, ImageMode, Image, TipText);
            Item.NewLine = true;
            Item.UseRoundBorder = UseRoundBorder;
            Item.ColumnIndex = -1;
            Item.DistancePadding = new System.Windows.Forms.Padding(DistancePadding.Left, DistanceTop, DistancePadding.Right, DistanceBottom);
            Item.Width = Item.DistancePadding.Horizontal + Item.BorderPadding.Horizontal + Item.Image.Width;
            Item.Height = Item.DistancePadding.Vertical + Item.BorderPadding.Vertical + Item.Image.Height;
            // This overload computes the ramp height as BorderPadding.Vertical + Image.Height / 2
            // - Image.Height / 4. For a 32 tall image and padding 12 that is 12 + 16 - 8 = 20.
            SetItemStyleColor(Style, Item, (Item.BorderPadding.Vertical + (Item.Image.Height / 2)) - (Item.Image.Height / 4));
            MyItemList.Add(Item);
        }
        public void AddImageStyle(bool UseRoundBorder, TDDraw.TDDrawMode ImageMode, TDDraw.TDDrawImage Image, string TipText, TDMessageLineStyleColor Style, System.Windows.Forms.Padding DistancePadding) {
            if (Image == null) {
                return;
            }
            TDMessageLineItem Item = MakeItem(true, ImageMode, Image, TipText);
            Item.NewLine = true;
            Item.UseRoundBorder = UseRoundBorder;
            Item.ColumnIndex = -1;
            Item.DistancePadding = DistancePadding;
            Item.Width = Item.DistancePadding.Horizontal + Item.BorderPadding.Horizontal + Item.Image.Width;
            Item.Height = Item.DistancePadding.Vertical + Item.BorderPadding.Vertical + Item.Image.Height;
            SetItemStyleColor(Style, Item, (Item.BorderPadding.Vertical / 2) + (Item.Image.Height / 4));
            MyItemList.Add(Item);
        }
        /// <summary>
        /// Same last-entry rule for caller ramps as the text overloads: a null array yields color
        /// 0, and a non-null array must have at least one element.
        /// </summary>
        public void AddImageStyle(bool UseRoundBorder, TDDraw.TDDrawMode ImageMode, TDDraw.TDDrawImage Image, string TipText, uint[] TopColorArray, uint[] BottomColorArray) {
            if (Image == null) {
                return;
            }
            TDMessageLineItem Item = MakeItem(true, ImageMode, Image, TipText);
            Item.NewLine = true;
            Item.UseRoundBorder = UseRoundBorder;
            Item.ColumnIndex = -1;
            Item.BackColor = TopColorArray == null ? 0 : TopColorArray[TopColorArray.Length - 1];
            Item.BorderColor = BottomColorArray == null ? 0 : BottomColorArray[BottomColorArray.Length - 1];
            Item.TopColorArray = TopColorArray;
            Item.BottomColorArray = BottomColorArray;
            Item.Width = Item.DistancePadding.Horizontal + Item.BorderPadding.Horizontal + Item.Image.Width;
            Item.Height = Item.DistancePadding.Vertical + Item.BorderPadding.Vertical + Item.Image.Height;
            MyItemList.Add(Item);
        }
        /// <summary>
        /// Explicit back and border colors and ramps. Null ramps replace the shared ones MakeItem
        /// copied.
        /// </summary>
        public void AddImageStyle(bool UseRoundBorder, TDDraw.TDDrawMode ImageMode, TDDraw.TDDrawImage Image, string TipText, uint BorderColor, uint BackColor, uint[] TopColorArray, uint[] BottomColorArray) {
            if (Image == null) {
                return;
            }
            TDMessageLineItem Item = MakeItem(true, ImageMode, Image, TipText);
            Item.NewLine = true;
            Item.UseRoundBorder = UseRoundBorder;
            Item.ColumnIndex = -1;
            Item.BackColor = BackColor;
            Item.BorderColor = BorderColor;
            Item.TopColorArray = TopColorArray;
            Item.BottomColorArray = BottomColorArray;
            Item.Width = Item.DistancePadding.Horizontal + Item.BorderPadding.Horizontal + Item.Image.Width;
            Item.Height = Item.DistancePadding.Vertical + Item.BorderPadding.Vertical + Item.Image.Height;
            MyItemList.Add(Item);
        }

        /// <summary>
        /// Column variant of the styled image with only the shared style. The clamp follows the
        /// null image check.
        /// </summary>
        public void AddImageStyleColumn(bool NewLine, bool UseRoundBorder, int ColumnIndex, TDDraw.TDDrawMode ImageMode, TDDraw.TDDrawImage Image, string TipText) {
            if (Image == null) {
                return;
            }
            if (ColumnIndex < 0) {
                ColumnIndex = -1;
            }
            if (ColumnIndex >= MyColumnCount) {
                ColumnIndex = MyColumnCount - 1;
            }
            TDMessageLineItem Item = MakeItem(true, ImageMode, Image, TipText);
            Item.NewLine = NewLine;
            Item.UseRoundBorder = UseRoundBorder;
            Item.ColumnIndex = ColumnIndex;
            Item.Width = Item.DistancePadding.Horizontal + Item.BorderPadding.Horizontal + Item.Image.Width;
            Item.Height = Item.DistancePadding.Vertical + Item.BorderPadding.Vertical + Item.Image.Height;
            MyItemList.Add(Item);
        }
        /// <summary>
        /// Palette ramp height for the column image variants is BorderPadding.Vertical / 2 +
        /// Image.Height / 4, as in AddImageStyle with a palette.
        /// </summary>
        public void AddImageStyleColumn(bool NewLine, bool UseRoundBorder, int ColumnIndex, TDDraw.TDDrawMode ImageMode, TDDraw.TDDrawImage Image, string TipText, TDMessageLineStyleColor Style) {
            if (Image == null) {
                return;
            }
            if (ColumnIndex < 0) {
                ColumnIndex = -1;
            }
            if (ColumnIndex >= MyColumnCount) {
                ColumnIndex = MyColumnCount - 1;
            }
            TDMessageLineItem Item = MakeItem(true, ImageMode, Image, TipText);
            Item.NewLine = NewLine;
            Item.UseRoundBorder = UseRoundBorder;
            Item.ColumnIndex = ColumnIndex;
            Item.Width = Item.DistancePadding.Horizontal + Item.BorderPadding.Horizontal + Item.Image.Width;
            Item.Height = Item.DistancePadding.Vertical + Item.BorderPadding.Vertical + Item.Image.Height;
            SetItemStyleColor(Style, Item, Item.BorderPadding.Vertical / 2 + (Item.Image.Height / 4));
            MyItemList.Add(Item);
        }
        public void AddImageStyleColumn(bool NewLine, bool UseRoundBorder, int ColumnIndex, TDDraw.TDDrawMode ImageMode, TDDraw.TDDrawImage Image, string TipText, TDMessageLineStyleColor Style, int DistanceTop, int DistanceBottom) {
            if (Image == null) {
                return;
            }
            if (ColumnIndex < 0) {
                ColumnIndex = -1;
            }
            if (ColumnIndex >= MyColumnCount) {
                ColumnIndex = MyColumnCount - 1;
            }
            TDMessageLineItem Item = MakeItem(true, ImageMode, Image, TipText);
            Item.NewLine = NewLine;
            Item.UseRoundBorder = UseRoundBorder;
            Item.ColumnIndex = ColumnIndex;
            Item.DistancePadding = new System.Windows.Forms.Padding(DistancePadding.Left, DistanceTop, DistancePadding.Right, DistanceBottom);
            Item.Width = Item.DistancePadding.Horizontal + Item.BorderPadding.Horizontal + Item.Image.Width;
            Item.Height = Item.DistancePadding.Vertical + Item.BorderPadding.Vertical + Item.Image.Height;
            SetItemStyleColor(Style, Item, Item.BorderPadding.Vertical / 2 + (Item.Image.Height / 4));
            MyItemList.Add(Item);
        }
        public void AddImageStyleColumn(bool NewLine, bool UseRoundBorder, int ColumnIndex, TDDraw.TDDrawMode ImageMode, TDDraw.TDDrawImage Image, string TipText, TDMessageLineStyleColor Style, System.Windows.Forms.Padding DistancePadding) {
            if (Image == null) {
                return;
            }
            if (ColumnIndex < 0) {
                ColumnIndex = -1;
            }
            if (ColumnIndex >= MyColumnCount) {
                ColumnIndex = MyColumnCount - 1;
            }
            TDMessageLineItem Item = MakeItem(true, ImageMode, Image, TipText);
            Item.NewLine = NewLine;
            Item.UseRoundBorder = UseRoundBorder;
            Item.ColumnIndex = ColumnIndex;
            Item.DistancePadding = DistancePadding;
            Item.Width = Item.DistancePadding.Horizontal + Item.BorderPadding.Horizontal + Item.Image.Width;
            Item.Height = Item.DistancePadding.Vertical + Item.BorderPadding.Vertical + Item.Image.Height;
            SetItemStyleColor(Style, Item, Item.BorderPadding.Vertical / 2 + (Item.Image.Height / 4));
            MyItemList.Add(Item);
        }
        /// <summary>
        /// Column variant with caller ramps. BackColor and BorderColor come from the arrays' last
        /// entries, or 0 for null.
        /// </summary>
        public void AddImageStyleColumn(bool NewLine, bool UseRoundBorder, int ColumnIndex, TDDraw.TDDrawMode ImageMode, TDDraw.TDDrawImage Image, string TipText, uint[] TopColorArray, uint[] BottomColorArray) {
            if (Image == null) {
                return;
            }
            if (ColumnIndex < 0) {
                ColumnIndex = -1;
            }
            if (ColumnIndex >= MyColumnCount) {
                ColumnIndex = MyColumnCount - 1;
            }
            TDMessageLineItem Item = MakeItem(true, ImageMode, Image, TipText);
            Item.NewLine = NewLine;
            Item.UseRoundBorder = UseRoundBorder;
            Item.ColumnIndex = ColumnIndex;
            Item.BackColor = TopColorArray == null ? 0 : TopColorArray[TopColorArray.Length - 1];
            Item.BorderColor = BottomColorArray == null ? 0 : BottomColorArray[BottomColorArray.Length - 1];
            Item.TopColorArray = TopColorArray;
            Item.BottomColorArray = BottomColorArray;
            Item.Width = Item.DistancePadding.Horizontal + Item.BorderPadding.Horizontal + Item.Image.Width;
            Item.Height = Item.DistancePadding.Vertical + Item.BorderPadding.Vertical + Item.Image.Height;
            MyItemList.Add(Item);
        }
        public void AddImageStyleColumn(bool NewLine, bool UseRoundBorder, int ColumnIndex, TDDraw.TDDrawMode ImageMode, TDDraw.TDDrawImage Image, string TipText, uint BorderColor, uint BackColor, uint[] TopColorArray, uint[] BottomColorArray) {
            if (Image == null) {
                return;
            }
            if (ColumnIndex < 0) {
                ColumnIndex = -1;
            }
            if (ColumnIndex >= MyColumnCount) {
                ColumnIndex = MyColumnCount - 1;
            }
            TDMessageLineItem Item = MakeItem(true, ImageMode, Image, TipText);
            Item.NewLine = NewLine;
            Item.UseRoundBorder = UseRoundBorder;
            Item.ColumnIndex = ColumnIndex;
            Item.BackColor = BackColor;
            Item.BorderColor = BorderColor;
            Item.TopColorArray = TopColorArray;
            Item.BottomColorArray = BottomColorArray;
            Item.Width = Item.DistancePadding.Horizontal + Item.BorderPadding.Horizontal + Item.Image.Width;
            Item.Height = Item.DistancePadding.Vertical + Item.BorderPadding.Vertical + Item.Image.Height;
            MyItemList.Add(Item);
        }

        /// <summary>
        /// The paddings use the same all-zero sentinel as AddTextAll. No font or text color is
        /// involved here, and the size is computed from the image and the final paddings.
        /// </summary>
        public void AddImageAll(bool NewLine, bool UseRoundBorder, TDMessageLineStyleColor Style, int ColumnIndex, TDDraw.TDDrawMode ImageMode, TDDraw.TDDrawImage Image, string TipText, int ImagePosX, int ImagePosY, System.Windows.Forms.Padding DistancePadding, System.Windows.Forms.Padding BorderPadding) {
            if (Image == null) {
                return;
            }
            if (ColumnIndex < 0) {
                ColumnIndex = -1;
            }
            if (ColumnIndex >= MyColumnCount) {
                ColumnIndex = MyColumnCount - 1;
            }
            TDMessageLineItem Item = MakeItem(true, ImageMode, Image, TipText);
            Item.NewLine = NewLine;
            Item.UseRoundBorder = UseRoundBorder;
            Item.ColumnIndex = ColumnIndex;
            Item.TextPosX = ImagePosX;
            Item.TextPosY = ImagePosY;
            Item.BorderPadding = BorderPadding.Equals(new System.Windows.Forms.Padding()) ? this.BorderPadding : BorderPadding;
            Item.DistancePadding = DistancePadding.Equals(new System.Windows.Forms.Padding()) ? this.DistancePadding : DistancePadding;
            Item.Width = Item.DistancePadding.Horizontal + Item.BorderPadding.Horizontal + Item.Image.Width;
            Item.Height = Item.DistancePadding.Vertical + Item.BorderPadding.Vertical + Item.Image.Height;
            SetItemStyleColor(Style, Item, Item.BorderPadding.Vertical / 2 + (Item.Image.Height / 4));
            MyItemList.Add(Item);
        }
        /// <summary>
        /// BackColor and BorderColor of 0 fall back to the public properties. The paddings fall
        /// back on the all-zero sentinel, and the ramps are stored exactly as passed.
        /// </summary>
        public void AddImageAll(bool NewLine, bool UseRoundBorder, int ColumnIndex, TDDraw.TDDrawMode ImageMode, TDDraw.TDDrawImage Image, string TipText, int ImagePosX, int ImagePosY, uint BorderColor, uint BackColor, System.Windows.Forms.Padding DistancePadding, System.Windows.Forms.Padding BorderPadding, uint[] TopColorArray, uint[] BottomColorArray) {
            if (Image == null) {
                return;
            }
            if (ColumnIndex < 0) {
                ColumnIndex = -1;
            }
            if (ColumnIndex >= MyColumnCount) {
                ColumnIndex = MyColumnCount - 1;
            }
            TDMessageLineItem Item = MakeItem(true, ImageMode, Image, TipText);
            Item.NewLine = NewLine;
            Item.UseRoundBorder = UseRoundBorder;
            Item.ColumnIndex = ColumnIndex;
            Item.TextPosX = ImagePosX;
            Item.TextPosY = ImagePosY;
            Item.BackColor = BackColor == 0 ? this.BackColor : BackColor;
            Item.BorderColor = BorderColor == 0 ? this.BorderColor : BorderColor;
            Item.TopColorArray = TopColorArray;
            Item.BottomColorArray = BottomColorArray;
            Item.BorderPadding = BorderPadding.Equals(new System.Windows.Forms.Padding()) ? this.BorderPadding : BorderPadding;
            Item.DistancePadding = DistancePadding.Equals(new System.Windows.Forms.Padding()) ? this.DistancePadding : DistancePadding;
            Item.Width = Item.DistancePadding.Horizontal + Item.BorderPadding.Horizontal + Item.Image.Width;
            Item.Height = Item.DistancePadding.Vertical + Item.BorderPadding.Vertical + Item.Image.Height;
            MyItemList.Add(Item);
        }

        /// <summary>
        /// An ImageStripIndex below -1 is raised to -1, and no upper bound is checked because the
        /// strip itself is not consulted. Width and Height come from ImageStripItemSize as it is
        /// now. A 16 by 16 cell with unzoomed defaults gives 10 + 30 + 16 = 56 by 6 + 12 + 16 = 34.
        /// </summary>
        public void AddImageStrip(TDDraw.TDDrawMode ImageMode, int ImageStripIndex, string TipText) {
            if (ImageStripIndex < -1) {
                ImageStripIndex = -1;
            }
            TDMessageLineItem Item = MakeItem(false, ImageMode, ImageStripIndex, TipText);
            Item.NewLine = true;
            Item.ColumnIndex = -1;
            Item.Width = Item.DistancePadding.Horizontal + Item.BorderPadding.Horizontal + ImageStripItemSize.Width;
            Item.Height = Item.DistancePadding.Vertical + Item.BorderPadding.Vertical + ImageStripItemSize.Height;
            MyItemList.Add(Item);
        }
        /// <summary>
        /// Top and bottom distances replace the item's padding. The cell size and BorderPadding
        /// come from this object as in the plain overload.
        /// </summary>
        public void AddImageStrip(TDDraw.TDDrawMode ImageMode, int ImageStripIndex, string TipText, int DistanceTop, int DistanceBottom) {
            if (ImageStripIndex < -1) {
                ImageStripIndex = -1;
            }
            TDMessageLineItem Item = MakeItem(false, ImageMode, ImageStripIndex, TipText);
            Item.NewLine = true;
            Item.ColumnIndex = -1;
            Item.DistancePadding = new System.Windows.Forms.Padding(DistancePadding.Left, DistanceTop, DistancePadding.Right, DistanceBottom);
            Item.Width = Item.DistancePadding.Horizontal + Item.BorderPadding.Horizontal + ImageStripItemSize.Width;
            Item.Height = Item.DistancePadding.Vertical + Item.BorderPadding.Vertical + ImageStripItemSize.Height;
            MyItemList.Add(Item);
        }
        /// <summary>
        /// The padding argument hides the property. The cell size is still read from
        /// ImageStripItemSize at this moment.
        /// </summary>
        public void AddImageStrip(TDDraw.TDDrawMode ImageMode, int ImageStripIndex, string TipText, System.Windows.Forms.Padding DistancePadding) {
            if (ImageStripIndex < -1) {
                ImageStripIndex = -1;
            }
            TDMessageLineItem Item = MakeItem(false, ImageMode, ImageStripIndex, TipText);
            Item.NewLine = true;
            Item.ColumnIndex = -1;
            Item.DistancePadding = DistancePadding;
            Item.Width = Item.DistancePadding.Horizontal + Item.BorderPadding.Horizontal + ImageStripItemSize.Width;
            Item.Height = Item.DistancePadding.Vertical + Item.BorderPadding.Vertical + ImageStripItemSize.Height;
            MyItemList.Add(Item);
        }

        /// <summary>
        /// Column strip item. The strip index clamp runs first, then the column clamp.
        /// </summary>
        public void AddImageStripColumn(bool NewLine, int ColumnIndex, TDDraw.TDDrawMode ImageMode, int ImageStripIndex, string TipText) {
            if (ImageStripIndex < -1) {
                ImageStripIndex = -1;
            }
            if (ColumnIndex < 0) {
                ColumnIndex = -1;
            }
            if (ColumnIndex >= MyColumnCount) {
                ColumnIndex = MyColumnCount - 1;
            }
            TDMessageLineItem Item = MakeItem(false, ImageMode, ImageStripIndex, TipText);
            Item.NewLine = NewLine;
            Item.ColumnIndex = ColumnIndex;
            Item.Width = Item.DistancePadding.Horizontal + Item.BorderPadding.Horizontal + ImageStripItemSize.Width;
            Item.Height = Item.DistancePadding.Vertical + Item.BorderPadding.Vertical + ImageStripItemSize.Height;
            MyItemList.Add(Item);
        }
        public void AddImageStripColumn(bool NewLine, int ColumnIndex, TDDraw.TDDrawMode ImageMode, int ImageStripIndex, string TipText, int DistanceTop, int DistanceBottom) {
            if (ImageStripIndex < -1) {
                ImageStripIndex = -1;
            }
            if (ColumnIndex < 0) {
                ColumnIndex = -1;
            }
            if (ColumnIndex >= MyColumnCount) {
                ColumnIndex = MyColumnCount - 1;
            }
            TDMessageLineItem Item = MakeItem(false, ImageMode, ImageStripIndex, TipText);
            Item.NewLine = NewLine;
            Item.ColumnIndex = ColumnIndex;
            Item.DistancePadding = new System.Windows.Forms.Padding(DistancePadding.Left, DistanceTop, DistancePadding.Right, DistanceBottom);
            Item.Width = Item.DistancePadding.Horizontal + Item.BorderPadding.Horizontal + ImageStripItemSize.Width;
            Item.Height = Item.DistancePadding.Vertical + Item.BorderPadding.Vertical + ImageStripItemSize.Height;
            MyItemList.Add(Item);
        }
        public void AddImageStripColumn(bool NewLine, int ColumnIndex, TDDraw.TDDrawMode ImageMode, int ImageStripIndex, string TipText, System.Windows.Forms.Padding DistancePadding) {
            if (ImageStripIndex < -1) {
                ImageStripIndex = -1;
            }
            if (ColumnIndex < 0) {
                ColumnIndex = -1;
            }
            if (ColumnIndex >= MyColumnCount) {
                ColumnIndex = MyColumnCount - 1;
            }
            TDMessageLineItem Item = MakeItem(false, ImageMode, ImageStripIndex, TipText);
            Item.NewLine = NewLine;
            Item.ColumnIndex = ColumnIndex;
            Item.DistancePadding = DistancePadding;
            Item.Width = Item.DistancePadding.Horizontal + Item.BorderPadding.Horizontal + ImageStripItemSize.Width;
            Item.Height = Item.DistancePadding.Vertical + Item.BorderPadding.Vertical + ImageStripItemSize.Height;
            MyItemList.Add(Item);
        }

        /// <summary>
        /// Styled strip cell with only the shared style copied by MakeItem. No palette is applied.
        /// </summary>
        public void AddImageStripStyle(bool UseRoundBorder, TDDraw.TDDrawMode ImageMode, int ImageStripIndex, string TipText) {
            if (ImageStripIndex < -1) {
                ImageStripIndex = -1;
            }
            TDMessageLineItem Item = MakeItem(true, ImageMode, ImageStripIndex, TipText);
            Item.NewLine = true;
            Item.UseRoundBorder = UseRoundBorder;
            Item.ColumnIndex = -1;
            Item.Width = Item.DistancePadding.Horizontal + Item.BorderPadding.Horizontal + ImageStripItemSize.Width;
            Item.Height = Item.DistancePadding.Vertical + Item.BorderPadding.Vertical + ImageStripItemSize.Height;
            MyItemList.Add(Item);
        }
        public void AddImageStripStyle(bool UseRoundBorder, TDDraw.TDDrawMode ImageMode, int ImageStripIndex, string TipText, TDMessageLineStyleColor Style) {
            if (ImageStripIndex < -1) {
                ImageStripIndex = -1;
            }
            TDMessageLineItem Item = MakeItem(true, ImageMode, ImageStripIndex, TipText);
            Item.NewLine = true;
            Item.UseRoundBorder = UseRoundBorder;
            Item.ColumnIndex = -1;
            Item.Width = Item.DistancePadding.Horizontal + Item.BorderPadding.Horizontal + ImageStripItemSize.Width;
            Item.Height = Item.DistancePadding.Vertical + Item.BorderPadding.Vertical + ImageStripItemSize.Height;
            // Ramp height from the cell height: a 16 tall cell with BorderPadding.Vertical 12
            // gives 6 + 4 = 10. If ImageStripItemSize was never set, the cell adds 0 and the
            // padding alone gives 6.
            SetItemStyleColor(Style, Item, Item.BorderPadding.Vertical / 2 + (ImageStripItemSize.Height / 4));
            MyItemList.Add(Item);
        }
        public void AddImageStripStyle(bool UseRoundBorder, TDDraw.TDDrawMode ImageMode, int ImageStripIndex, string TipText, TDMessageLineStyleColor Style, int DistanceTop, int DistanceBottom) {
            if (ImageStripIndex < -1) {
                ImageStripIndex = -1;
            }
            TDMessageLineItem Item = MakeItem(true, ImageMode, ImageStripIndex, TipText);
            Item.NewLine = true;
            Item.UseRoundBorder = UseRoundBorder;
            Item.ColumnIndex = -1;
            Item.DistancePadding = new System.Windows.Forms.Padding(DistancePadding.Left, DistanceTop, DistancePadding.Right, DistanceBottom);
            Item.Width = Item.DistancePadding.Horizontal + Item.BorderPadding.Horizontal + ImageStripItemSize.Width;
            Item.Height = Item.DistancePadding.Vertical + Item.BorderPadding.Vertical + ImageStripItemSize.Height;
            SetItemStyleColor(Style, Item, Item.BorderPadding.Vertical / 2 + (ImageStripItemSize.Height / 4));
            MyItemList.Add(Item);
        }
        public void AddImageStripStyle(bool UseRoundBorder, TDDraw.TDDrawMode ImageMode, int ImageStripIndex, string TipText, TDMessageLineStyleColor Style, System.Windows.Forms.Padding DistancePadding) {
            if (ImageStripIndex < -1) {
                ImageStripIndex = -1;
            }
            TDMessageLineItem Item = MakeItem(true, ImageMode, ImageStripIndex, TipText);
            Item.NewLine = true;
            Item.UseRoundBorder = UseRoundBorder;
            Item.ColumnIndex = -1;
            Item.DistancePadding = DistancePadding;
            Item.Width = Item.DistancePadding.Horizontal + Item.BorderPadding.Horizontal + ImageStripItemSize.Width;
            Item.Height = Item.DistancePadding.Vertical + Item.BorderPadding.Vertical + ImageStripItemSize.Height;
            SetItemStyleColor(Style, Item, Item.BorderPadding.Vertical / 2 + (ImageStripItemSize.Height / 4));
            MyItemList.Add(Item);
        }
        /// <summary>
        /// Caller ramps for a strip cell. Each last entry becomes the back or border color, and a
        /// null array gives 0.
        /// </summary>
        public void AddImageStripStyle(bool UseRoundBorder, TDDraw.TDDrawMode ImageMode, int ImageStripIndex, string TipText, uint[] TopColorArray, uint[] BottomColorArray) {
            if (ImageStripIndex < -1) {
                ImageStripIndex = -1;
            }
            TDMessageLineItem Item = MakeItem(true, ImageMode, ImageStripIndex, TipText);
            Item.NewLine = true;
            Item.UseRoundBorder = UseRoundBorder;
            Item.ColumnIndex = -1;
            Item.BackColor = TopColorArray == null ? 0 : TopColorArray[TopColorArray.Length - 1];
            Item.BorderColor = BottomColorArray == null ? 0 : BottomColorArray[BottomColorArray.Length - 1];
            Item.TopColorArray = TopColorArray;
            Item.BottomColorArray = BottomColorArray;
            Item.Width = Item.DistancePadding.Horizontal + Item.BorderPadding.Horizontal + ImageStripItemSize.Width;
            Item.Height = Item.DistancePadding.Vertical + Item.BorderPadding.Vertical + ImageStripItemSize.Height;
            MyItemList.Add(Item);
        }
        public void AddImageStripStyle(bool UseRoundBorder, TDDraw.TDDrawMode ImageMode, int ImageStripIndex, string TipText, uint BorderColor, uint BackColor, uint[] TopColorArray, uint[] BottomColorArray) {
            if (ImageStripIndex < -1) {
                ImageStripIndex = -1;
            }
            TDMessageLineItem Item = MakeItem(true, ImageMode, ImageStripIndex, TipText);
            Item.NewLine = true;
            Item.UseRoundBorder = UseRoundBorder;
            Item.ColumnIndex = -1;
            Item.BackColor = BackColor;
            Item.BorderColor = BorderColor;
            Item.TopColorArray = TopColorArray;
            Item.BottomColorArray = BottomColorArray;
            Item.Width = Item.DistancePadding.Horizontal + Item.BorderPadding.Horizontal + ImageStripItemSize.Width;
            Item.Height = Item.DistancePadding.Vertical + Item.BorderPadding.Vertical + ImageStripItemSize.Height;
            MyItemList.Add(Item);
        }

        /// <summary>
        /// Column variant of the styled strip cell with the shared style only.
        /// </summary>
        public void AddImageStripStyleColumn(bool NewLine, bool UseRoundBorder, int ColumnIndex, TDDraw.TDDrawMode ImageMode, int ImageStripIndex, string TipText) {
            if (ImageStripIndex < -1) {
                ImageStripIndex = -1;
            }
            if (ColumnIndex < 0) {
                ColumnIndex = -1;
            }
            if (ColumnIndex >= MyColumnCount) {
                ColumnIndex = MyColumnCount - 1;
            }
            TDMessageLineItem Item = MakeItem(true, ImageMode, ImageStripIndex, TipText);
            Item.NewLine = NewLine;
            Item.UseRoundBorder = UseRoundBorder;
            Item.ColumnIndex = ColumnIndex;
            Item.Width = Item.DistancePadding.Horizontal + Item.BorderPadding.Horizontal + ImageStripItemSize.Width;
            Item.Height = Item.DistancePadding.Vertical + Item.BorderPadding.Vertical + ImageStripItemSize.Height;
            MyItemList.Add(Item);
        }
        /// <summary>
        /// Column variant with a palette. Its ramp height uses the same cell-based formula as the
        /// non-column overload.
        /// </summary>
        public void AddImageStripStyleColumn(bool NewLine, bool UseRoundBorder, int ColumnIndex, TDDraw.TDDrawMode ImageMode, int ImageStripIndex, string TipText, TDMessageLineStyleColor Style) {
            if (ImageStripIndex < -1) {
                ImageStripIndex = -1;
            }
            if (ColumnIndex < 0) {
                ColumnIndex = -1;
            }
            if (ColumnIndex >= MyColumnCount) {
                ColumnIndex = MyColumnCount - 1;
            }
            TDMessageLineItem Item = MakeItem(true, ImageMode, ImageStripIndex, TipText);
            Item.NewLine = NewLine;
            Item.UseRoundBorder = UseRoundBorder;
            Item.ColumnIndex = ColumnIndex;
            Item.Width = Item.DistancePadding.Horizontal + Item.BorderPadding.Horizontal + ImageStripItemSize.Width;
            Item.Height = Item.DistancePadding.Vertical + Item.BorderPadding.Vertical + ImageStripItemSize.Height;
            SetItemStyleColor(Style, Item, Item.BorderPadding.Vertical / 2 + (ImageStripItemSize.Height / 4));
            MyItemList.Add(Item);
        }
        public void AddImageStripStyleColumn(bool NewLine, bool UseRoundBorder, int ColumnIndex, TDDraw.TDDrawMode ImageMode, int ImageStripIndex, string TipText, TDMessageLineStyleColor Style, int DistanceTop, int DistanceBottom) {
            if (ImageStripIndex < -1) {
                ImageStripIndex = -1;
            }
            if (ColumnIndex < 0) {
                ColumnIndex = -1;
            }
            if (ColumnIndex >= MyColumnCount) {
                ColumnIndex = MyColumnCount - 1;
            }
            TDMessageLineItem Item = MakeItem(true, ImageMode, ImageStripIndex, TipText);
            Item.NewLine = NewLine;
            Item.UseRoundBorder = UseRoundBorder;
            Item.ColumnIndex = ColumnIndex;
            Item.DistancePadding = new System.Windows.Forms.Padding(DistancePadding.Left, DistanceTop, DistancePadding.Right, DistanceBottom);
            Item.Width = Item.DistancePadding.Horizontal + Item.BorderPadding.Horizontal + ImageStripItemSize.Width;
            Item.Height = Item.DistancePadding.Vertical + Item.BorderPadding.Vertical + ImageStripItemSize.Height;
            SetItemStyleColor(Style, Item, Item.BorderPadding.Vertical / 2 + (ImageStripItemSize.Height / 4));
            MyItemList.Add(Item);
        }
        public void AddImageStripStyleColumn(bool NewLine, bool UseRoundBorder, int ColumnIndex, TDDraw.TDDrawMode ImageMode, int ImageStripIndex, string TipText, TDMessageLineStyleColor Style, System.Windows.Forms.Padding DistancePadding) {
            if (ImageStripIndex < -1) {
                ImageStripIndex = -1;
            }
            if (ColumnIndex < 0) {
                ColumnIndex = -1;
            }
            if (ColumnIndex >= MyColumnCount) {
                ColumnIndex = MyColumnCount - 1;
            }
            TDMessageLineItem Item = MakeItem(true, ImageMode, ImageStripIndex, TipText);
            Item.NewLine = NewLine;
            Item.UseRoundBorder = UseRoundBorder;
            Item.ColumnIndex = ColumnIndex;
            Item.DistancePadding = DistancePadding;
            Item.Width = Item.DistancePadding.Horizontal + Item.BorderPadding.Horizontal + ImageStripItemSize.Width;
            Item.Height = Item.DistancePadding.Vertical + Item.BorderPadding.Vertical + ImageStripItemSize.Height;
            SetItemStyleColor(Style, Item, Item.BorderPadding.Vertical / 2 + (ImageStripItemSize.Height / 4));
            MyItemList.Add(Item);
        }
        /// <summary>
        /// Column strip cell with caller ramps. A non-null array must not be empty because its last
        /// entry is read.
        /// </summary>
        public void AddImageStripStyleColumn(bool NewLine, bool UseRoundBorder, int ColumnIndex, TDDraw.TDDrawMode ImageMode, int ImageStripIndex, string TipText, uint[] TopColorArray, uint[] BottomColorArray) {
            if (ImageStripIndex < -1) {
                ImageStripIndex = -1;
            }
            if (ColumnIndex < 0) {
                ColumnIndex = -1;
            }
            if (ColumnIndex >= MyColumnCount) {
                ColumnIndex = MyColumnCount - 1;
            }
            TDMessageLineItem Item = MakeItem(true, ImageMode, ImageStripIndex, TipText);
            Item.NewLine = NewLine;
            Item.UseRoundBorder = UseRoundBorder;
            Item.ColumnIndex = ColumnIndex;
            Item.BackColor = TopColorArray == null ? 0 : TopColorArray[TopColorArray.Length - 1];
            Item.BorderColor = BottomColorArray == null ? 0 : BottomColorArray[BottomColorArray.Length - 1];
            Item.TopColorArray = TopColorArray;
            Item.BottomColorArray = BottomColorArray;
            Item.Width = Item.DistancePadding.Horizontal + Item.BorderPadding.Horizontal + ImageStripItemSize.Width;
            Item.Height = Item.DistancePadding.Vertical + Item.BorderPadding.Vertical + ImageStripItemSize.Height;
            MyItemList.Add(Item);
        }
        public void AddImageStripStyleColumn(bool NewLine, bool UseRoundBorder, int ColumnIndex, TDDraw.TDDrawMode ImageMode, int ImageStripIndex, string TipText, uint BorderColor, uint BackColor, uint[] TopColorArray, uint[] BottomColorArray) {
            if (ImageStripIndex < -1) {
                ImageStripIndex = -1;
            }
            if (ColumnIndex < 0) {
                ColumnIndex = -1;
            }
            if (ColumnIndex >= MyColumnCount) {
                ColumnIndex = MyColumnCount - 1;
            }
            TDMessageLineItem Item = MakeItem(true, ImageMode, ImageStripIndex, TipText);
            Item.NewLine = NewLine;
            Item.UseRoundBorder = UseRoundBorder;
            Item.ColumnIndex = ColumnIndex;
            Item.BackColor = BackColor;
            Item.BorderColor = BorderColor;
            Item.TopColorArray = TopColorArray;
            Item.BottomColorArray = BottomColorArray;
            Item.Width = Item.DistancePadding.Horizontal + Item.BorderPadding.Horizontal + ImageStripItemSize.Width;
            Item.Height = Item.DistancePadding.Vertical + Item.BorderPadding.Vertical + ImageStripItemSize.Height;
            MyItemList.Add(Item);
        }

        /// <summary>
        /// Sentinel paddings fall back to this object's, and the size is computed from them and
        /// ImageStripItemSize. The palette ramp height uses the final BorderPadding.
        /// </summary>
        public void AddImageStripAll(bool NewLine, bool UseRoundBorder, TDMessageLineStyleColor Style, int ColumnIndex, TDDraw.TDDrawMode ImageMode, int ImageStripIndex, string TipText, int ImagePosX, int ImagePosY, System.Windows.Forms.Padding DistancePadding, System.Windows.Forms.Padding BorderPadding) {
            if (ImageStripIndex < -1) {
                ImageStripIndex = -1;
            }
            if (ColumnIndex < 0) {
                ColumnIndex = -1;
            }
            if (ColumnIndex >= MyColumnCount) {
                ColumnIndex = MyColumnCount - 1;
            }
            TDMessageLineItem Item = MakeItem(true, ImageMode, ImageStripIndex, TipText);
            Item.NewLine = NewLine;
            Item.UseRoundBorder = UseRoundBorder;
            Item.ColumnIndex = ColumnIndex;
            Item.TextPosX = ImagePosX;
            Item.TextPosY = ImagePosY;
            Item.BorderPadding = BorderPadding.Equals(new System.Windows.Forms.Padding()) ? this.BorderPadding : BorderPadding;
            Item.DistancePadding = DistancePadding.Equals(new System.Windows.Forms.Padding()) ? this.DistancePadding : DistancePadding;
            Item.Width = Item.DistancePadding.Horizontal + Item.BorderPadding.Horizontal + ImageStripItemSize.Width;
            Item.Height = Item.DistancePadding.Vertical + Item.BorderPadding.Vertical + ImageStripItemSize.Height;
            SetItemStyleColor(Style, Item, Item.BorderPadding.Vertical / 2 + (ImageStripItemSize.Height / 4));
            MyItemList.Add(Item);
        }
        /// <summary>
        /// Zero colors fall back to the public BackColor and BorderColor properties. The ramp
        /// arrays are stored as passed, including null.
        /// </summary>
        public void AddImageStripAll(bool NewLine, bool UseRoundBorder, int ColumnIndex, TDDraw.TDDrawMode ImageMode, int ImageStripIndex, string TipText, int ImagePosX, int ImagePosY, uint BorderColor, uint BackColor, System.Windows.Forms.Padding DistancePadding, System.Windows.Forms.Padding BorderPadding, uint[] TopColorArray, uint[] BottomColorArray) {
            if (ImageStripIndex < -1) {
                ImageStripIndex = -1;
            }
            if (ColumnIndex < 0) {
                ColumnIndex = -1;
            }
            if (ColumnIndex >= MyColumnCount) {
                ColumnIndex = MyColumnCount - 1;
            }
            TDMessageLineItem Item = MakeItem(true, ImageMode, ImageStripIndex, TipText);
            Item.NewLine = NewLine;
            Item.UseRoundBorder = UseRoundBorder;
            Item.ColumnIndex = ColumnIndex;
            Item.TextPosX = ImagePosX;
            Item.TextPosY = ImagePosY;
            Item.BackColor = BackColor == 0 ? this.BackColor : BackColor;
            Item.BorderColor = BorderColor == 0 ? this.BorderColor : BorderColor;
            Item.TopColorArray = TopColorArray;
            Item.BottomColorArray = BottomColorArray;
            Item.BorderPadding = BorderPadding.Equals(new System.Windows.Forms.Padding()) ? this.BorderPadding : BorderPadding;
            Item.DistancePadding = DistancePadding.Equals(new System.Windows.Forms.Padding()) ? this.DistancePadding : DistancePadding;
            Item.Width = Item.DistancePadding.Horizontal + Item.BorderPadding.Horizontal + ImageStripItemSize.Width;
            Item.Height = Item.DistancePadding.Vertical + Item.BorderPadding.Vertical + ImageStripItemSize.Height;
            MyItemList.Add(Item);
        }

        /// <summary>
        /// Image beside text. Width adds image width, the DistanceX gap and text width, and Height
        /// uses the taller of font and image. UseImageRightSize is stored as UseImageRightSide and
        /// does not change the size. For a 24 by 24 image, text 40 wide and a 16 tall font with
        /// unzoomed defaults: Width = 10 + 30 + 24 + 10 + 40 = 114, Height = 6 + 12 + 24 = 42.
        /// </summary>
        public void AddImageText(bool UseImageRightSize, TDDraw.TDDrawMode ImageMode, TDDraw.TDDrawImage Image, string Text, string TipText) {
            if (Image == null) {
                return;
            }
            TDMessageLineItem Item = MakeItem(false, ImageMode, Image, Text, TipText);
            Item.UseImageRightSide = UseImageRightSize;
            Item.NewLine = true;
            Item.ColumnIndex = -1;
            int ContentHeight = MyFont.Height > Image.Height ? MyFont.Height : Image.Height;
            Item.Width = DistancePadding.Horizontal + BorderPadding.Horizontal + Image.Width + DistanceX + Item.TextWidth;
            Item.Height = DistancePadding.Vertical + BorderPadding.Vertical + ContentHeight;
            MyItemList.Add(Item);
        }
        /// <summary>
        /// Builds the item by hand instead of through MakeItem, setting the same fields except
        /// RoundSize. The DistanceX argument hides the property, so the gap added into the width is
        /// the argument.
        /// </summary>
        public void AddImageText(bool UseImageRightSize, TDDraw.TDDrawMode ImageMode, TDDraw.TDDrawImage Image, int DistanceX, string Text, string TipText, int DistanceTop, int DistanceBottom) {
            if (Image == null) {
                return;
            }
            TDMessageLineItem Item = new TDMessageLineItem();
            Item.UseImageRightSide = UseImageRightSize;
            Item.NewLine = true;
            Item.ColumnIndex = -1;
            Item.Image = Image;
            Item.ImageMode = ImageMode;
            Item.DistanceX = DistanceX;
            Item.Text = Text;
            Item.TipText = TipText;
            Item.Font = MyFont;
            Item.TextColor = TextColor;
            Item.BorderPadding = BorderPadding;
            Item.DistancePadding = new System.Windows.Forms.Padding(DistancePadding.Left, DistanceTop, DistancePadding.Right, DistanceBottom);
            Item.TextWidth = MyFont.GetTextWidth(Text);
            int ContentHeight = Item.Font.Height > Image.Height ? Item.Font.Height : Image.Height;
            Item.Width = Item.DistancePadding.Horizontal + BorderPadding.Horizontal + Image.Width + Item.DistanceX + Item.TextWidth;
            Item.Height = Item.DistancePadding.Vertical + BorderPadding.Vertical + ContentHeight;
            MyItemList.Add(Item);
        }
        /// <summary>
        /// Also hand-built. Both DistanceX and DistancePadding are arguments that hide the
        /// properties of those names, while BorderPadding and the font still come from this object.
        /// </summary>
        public void AddImageText(bool UseImageRightSize, TDDraw.TDDrawMode ImageMode, TDDraw.TDDrawImage Image, int DistanceX, string Text, string TipText, System.Windows.Forms.Padding DistancePadding) {
            if (Image == null) {
                return;
            }
            TDMessageLineItem Item = new TDMessageLineItem();
            Item.UseImageRightSide = UseImageRightSize;
            Item.NewLine = true;
            Item.ColumnIndex = -1;
            Item.Image = Image;
            Item.ImageMode = ImageMode;
            Item.DistanceX = DistanceX;
            Item.Text = Text;
            Item.TipText = TipText;
            Item.Font = MyFont;
            Item.TextColor = TextColor;
            Item.BorderPadding = BorderPadding;
            Item.DistancePadding = DistancePadding;
            Item.TextWidth = MyFont.GetTextWidth(Text);
            int ContentHeight = Item.Font.Height > Image.Height ? Item.Font.Height : Image.Height;
            Item.Width = Item.DistancePadding.Horizontal + BorderPadding.Horizontal + Image.Width + Item.DistanceX + Item.TextWidth;
            Item.Height = Item.DistancePadding.Vertical + BorderPadding.Vertical + ContentHeight;
            MyItemList.Add(Item);
        }

        /// <summary>
        /// Column variant. The clamp happens after the null image check, and the gap is the
        /// DistanceX property.
        /// </summary>
        public void AddImageTextColumn(bool NewLine, bool UseImageRightSize, int ColumnIndex, TDDraw.TDDrawMode ImageMode, TDDraw.TDDrawImage Image, string Text, string TipText) {
            if (Image == null) {
                return;
            }
            if (ColumnIndex < 0) {
                ColumnIndex = -1;
            }
            if (ColumnIndex >= MyColumnCount) {
                ColumnIndex = MyColumnCount - 1;
            }
            TDMessageLineItem Item = MakeItem(false, ImageMode, Image, Text, TipText);
            Item.UseImageRightSide = UseImageRightSize;
            Item.NewLine = NewLine;
            Item.ColumnIndex = ColumnIndex;
            int ContentHeight = MyFont.Height > Image.Height ? MyFont.Height : Image.Height;
            Item.Width = DistancePadding.Horizontal + BorderPadding.Horizontal + Image.Width + DistanceX + Item.TextWidth;
            Item.Height = DistancePadding.Vertical + BorderPadding.Vertical + ContentHeight;
            MyItemList.Add(Item);
        }
        /// <summary>
        /// Item.DistanceX is set from the argument before the width is computed, and the width
        /// reads Item.DistanceX, so the argument is what counts.
        /// </summary>
        public void AddImageTextColumn(bool NewLine, bool UseImageRightSize, int ColumnIndex, TDDraw.TDDrawMode ImageMode, TDDraw.TDDrawImage Image, int DistanceX, string Text, string TipText, int DistanceTop, int DistanceBottom) {
            if (Image == null) {
                return;
            }
            if (ColumnIndex < 0) {
                ColumnIndex = -1;
            }
            if (ColumnIndex >= MyColumnCount) {
                ColumnIndex = MyColumnCount - 1;
            }
            TDMessageLineItem Item = MakeItem(false, ImageMode, Image, Text, TipText);
            Item.UseImageRightSide = UseImageRightSize;
            Item.NewLine = NewLine;
            Item.ColumnIndex = ColumnIndex;
            Item.DistanceX = DistanceX;
            Item.DistancePadding = new System.Windows.Forms.Padding(DistancePadding.Left, DistanceTop, DistancePadding.Right, DistanceBottom);
            int ContentHeight = Item.Font.Height > Image.Height ? Item.Font.Height : Image.Height;
            Item.Width = Item.DistancePadding.Horizontal + BorderPadding.Horizontal + Image.Width + Item.DistanceX + Item.TextWidth;
            Item.Height = Item.DistancePadding.Vertical + BorderPadding.Vertical + ContentHeight;
            MyItemList.Add(Item);
        }
        public void AddImageTextColumn(bool NewLine, bool UseImageRightSize, int ColumnIndex, TDDraw.TDDrawMode ImageMode, TDDraw.TDDrawImage Image, int DistanceX, string Text, string TipText, System.Windows.Forms.Padding DistancePadding) {
            if (Image == null) {
                return;
            }
            if (ColumnIndex < 0) {
                ColumnIndex = -1;
            }
            if (ColumnIndex >= MyColumnCount) {
                ColumnIndex = MyColumnCount - 1;
            }
            TDMessageLineItem Item = MakeItem(false, ImageMode, Image, Text, TipText);
            Item.UseImageRightSide = UseImageRightSize;
            Item.NewLine = NewLine;
            Item.ColumnIndex = ColumnIndex;
            Item.DistanceX = DistanceX;
            Item.DistancePadding = DistancePadding;
            int ContentHeight = Item.Font.Height > Image.Height ? Item.Font.Height : Image.Height;
            Item.Width = Item.DistancePadding.Horizontal + BorderPadding.Horizontal + Image.Width + Item.DistanceX + Item.TextWidth;
            Item.Height = Item.DistancePadding.Vertical + BorderPadding.Vertical + ContentHeight;
            MyItemList.Add(Item);
        }

        /// <summary>
        /// The ramp height uses the combined content height. A 16 tall font beside a 24 tall image
        /// gives ContentHeight 24, and with padding 12 the ramps are 6 + 6 = 12 tall.
        /// </summary>
        public void AddImageTextStyle(bool UseImageRightSize, TDDraw.TDDrawMode ImageMode, TDDraw.TDDrawImage Image, string Text, string TipText, TDMessageLineStyleColor Style) {
            if (Image == null) {
                return;
            }
            TDMessageLineItem Item = MakeItem(true, ImageMode, Image, Text, TipText);
            Item.UseImageRightSide = UseImageRightSize;
            Item.NewLine = true;
            Item.ColumnIndex = -1;
            int ContentHeight = MyFont.Height > Image.Height ? MyFont.Height : Image.Height;
            Item.Width = DistancePadding.Horizontal + BorderPadding.Horizontal + Image.Width + DistanceX + Item.TextWidth;
            Item.Height = DistancePadding.Vertical + BorderPadding.Vertical + ContentHeight;
            SetItemStyleColor(Style, Item, Item.BorderPadding.Vertical / 2 + (ContentHeight / 4));
            MyItemList.Add(Item);
        }
        /// <summary>
        /// Overrides the gap and the top and bottom distances, then applies the palette. The ramp
        /// height depends on BorderPadding and the taller of font and image only.
        /// </summary>
        public void AddImageTextStyle(bool UseImageRightSize, TDDraw.TDDrawMode ImageMode, TDDraw.TDDrawImage Image, int DistanceX, string Text, string TipText, TDMessageLineStyleColor Style, int DistanceTop, int DistanceBottom) {
            if (Image == null) {
                return;
            }
            TDMessageLineItem Item = MakeItem(true, ImageMode, Image, Text, TipText);
            Item.UseImageRightSide = UseImageRightSize;
            Item.NewLine = true;
            Item.ColumnIndex = -1;
            Item.DistanceX = DistanceX;
            Item.DistancePadding = new System.Windows.Forms.Padding(DistancePadding.Left, DistanceTop, DistancePadding.Right, DistanceBottom);
            int ContentHeight = Item.Font.Height > Image.Height ? Item.Font.Height : Image.Height;
            Item.Width = Item.DistancePadding.Horizontal + BorderPadding.Horizontal + Image.Width + Item.DistanceX + Item.TextWidth;
            Item.Height = Item.DistancePadding.Vertical + BorderPadding.Vertical + ContentHeight;
            SetItemStyleColor(Style, Item, Item.BorderPadding.Vertical / 2 + (ContentHeight / 4));
            MyItemList.Add(Item);
        }
        public void AddImageTextStyle(bool UseImageRightSize, TDDraw.TDDrawMode ImageMode, TDDraw.TDDrawImage Image, int DistanceX, string Text, string TipText, TDMessageLineStyleColor Style, System.Windows.Forms.Padding DistancePadding) {
            if (Image == null) {
                return;
            }
            TDMessageLineItem Item = MakeItem(true, ImageMode, Image, Text, TipText);
            Item.UseImageRightSide = UseImageRightSize;
            Item.NewLine = true;
            Item.ColumnIndex = -1;
            Item.DistanceX = DistanceX;
            Item.DistancePadding = DistancePadding;
            int ContentHeight = Item.Font.Height > Image.Height ? Item.Font.Height : Image.Height;
            Item.Width = Item.DistancePadding.Horizontal + BorderPadding.Horizontal + Image.Width + Item.DistanceX + Item.TextWidth;
            Item.Height = Item.DistancePadding.Vertical + BorderPadding.Vertical + ContentHeight;
            SetItemStyleColor(Style, Item, Item.BorderPadding.Vertical / 2 + (ContentHeight / 4));
            MyItemList.Add(Item);
        }

        /// <summary>
        /// Column variant of the styled image-text item with the DistanceX property as the gap.
        /// </summary>
        public void AddImageTextStyleColumn(bool NewLine, bool UseImageRightSize, int ColumnIndex, TDDraw.TDDrawMode ImageMode, TDDraw.TDDrawImage Image, string Text, string TipText, TDMessageLineStyleColor Style) {
            if (Image == null) {
                return;
            }
            if (ColumnIndex < 0) {
                ColumnIndex = -1;
            }
            if (ColumnIndex >= MyColumnCount) {
                ColumnIndex = MyColumnCount - 1;
            }
            TDMessageLineItem Item = MakeItem(true, ImageMode, Image, Text, TipText);
            Item.UseImageRightSide = UseImageRightSize;
            Item.NewLine = NewLine;
            Item.ColumnIndex = ColumnIndex;
            int ContentHeight = MyFont.Height > Image.Height ? MyFont.Height : Image.Height;
            Item.Width = DistancePadding.Horizontal + BorderPadding.Horizontal + Image.Width + DistanceX + Item.TextWidth;
            Item.Height = DistancePadding.Vertical + BorderPadding.Vertical + ContentHeight;
            SetItemStyleColor(Style, Item, Item.BorderPadding.Vertical / 2 + (ContentHeight / 4));
            MyItemList.Add(Item);
        }
        /// <summary>
        /// Column variant with the gap and the top and bottom distances from the arguments. Both
        /// are set on the item before the size is computed.
        /// </summary>
        public void AddImageTextStyleColumn(bool NewLine, bool UseImageRightSize, int ColumnIndex, TDDraw.TDDrawMode ImageMode, TDDraw.TDDrawImage Image, int DistanceX, string Text, string TipText, TDMessageLineStyleColor Style, int DistanceTop, int DistanceBottom) {
            if (Image == null) {
                return;
            }
            if (ColumnIndex < 0) {
                ColumnIndex = -1;
            }
            if (ColumnIndex >= MyColumnCount) {
                ColumnIndex = MyColumnCount - 1;
            }
            TDMessageLineItem Item = MakeItem(true, ImageMode, Image, Text, TipText);
            Item.UseImageRightSide = UseImageRightSize;
            Item.NewLine = NewLine;
            Item.ColumnIndex = ColumnIndex;
            Item.DistanceX = DistanceX;
            Item.DistancePadding = new System.Windows.Forms.Padding(DistancePadding.Left, DistanceTop, DistancePadding.Right, DistanceBottom);
            int ContentHeight = Item.Font.Height > Image.Height ? Item.Font.Height : Image.Height;
            Item.Width = Item.DistancePadding.Horizontal + BorderPadding.Horizontal + Image.Width + Item.DistanceX + Item.TextWidth;
            Item.Height = Item.DistancePadding.Vertical + BorderPadding.Vertical + ContentHeight;
            SetItemStyleColor(Style, Item, Item.BorderPadding.Vertical / 2 + (ContentHeight / 4));
            MyItemList.Add(Item);
        }
        public void AddImageTextStyleColumn(bool NewLine, bool UseImageRightSize, int ColumnIndex, TDDraw.TDDrawMode ImageMode, TDDraw.TDDrawImage Image, int DistanceX, string Text, string TipText, TDMessageLineStyleColor Style, System.Windows.Forms.Padding DistancePadding) {
            if (Image == null) {
                return;
            }
            if (ColumnIndex < 0) {
                ColumnIndex = -1;
            }
            if (ColumnIndex >= MyColumnCount) {
                ColumnIndex = MyColumnCount - 1;
            }
            TDMessageLineItem Item = MakeItem(true, ImageMode, Image, Text, TipText);
            Item.UseImageRightSide = UseImageRightSize;
            Item.NewLine = NewLine;
            Item.ColumnIndex = ColumnIndex;
            Item.DistanceX = DistanceX;
            Item.DistancePadding = DistancePadding;
            int ContentHeight = Item.Font.Height > Image.Height ? Item.Font.Height : Image.Height;
            Item.Width = Item.DistancePadding.Horizontal + BorderPadding.Horizontal + Image.Width + Item.DistanceX + Item.TextWidth;
            Item.Height = Item.DistancePadding.Vertical + BorderPadding.Vertical + ContentHeight;
            SetItemStyleColor(Style, Item, Item.BorderPadding.Vertical / 2 + (ContentHeight / 4));
            MyItemList.Add(Item);
        }

        /// <summary>
        /// All settings at once. A null font, zero text color and all-zero paddings fall back to
        /// this object's values. TextWidth is measured again after the font is chosen, and
        /// ContentHeight takes the chosen font's height. ImagePosX, ImagePosY, TextPosX and
        /// TextPosY are stored without affecting Width or Height.
        /// </summary>
        public void AddImageTextAll(bool NewLine, bool UseRoundBorder, bool UseImageRightSize, TDMessageLineStyleColor Style, TDDraw.TDDrawMode ImageMode, int ColumnIndex, TDDraw.TDDrawImage Image, int ImagePosX, int ImagePosY, int DistanceX, TDDraw.TDDrawFont Font, string Text, string TipText, int TextPosX, int TextPosY, uint TextColor, System.Windows.Forms.Padding DistancePadding, System.Windows.Forms.Padding BorderPadding) {
            if (Image == null) {
                return;
            }
            if (ColumnIndex < 0) {
                ColumnIndex = -1;
            }
            if (ColumnIndex >= MyColumnCount) {
                ColumnIndex = MyColumnCount - 1;
            }
            TDMessageLineItem Item = MakeItem(true, ImageMode, Image, Text, TipText);
            Item.UseImageRightSide = UseImageRightSize;
            Item.NewLine = NewLine;
            Item.UseRoundBorder = UseRoundBorder;
            Item.ImagePosX = ImagePosX;
            Item.ImagePosY = ImagePosY;
            Item.DistanceX = DistanceX;
            Item.ColumnIndex = ColumnIndex;
            Item.TextPosX = TextPosX;
            Item.TextPosY = TextPosY;
            Item.Font = Font == null ? MyFont : Font;
            Item.TextColor = TextColor == 0 ? this.TextColor : TextColor;
            Item.TextWidth = Item.Font.GetTextWidth(Text);
            Item.BorderPadding = BorderPadding.Equals(new System.Windows.Forms.Padding()) ? this.BorderPadding : BorderPadding;
            Item.DistancePadding = DistancePadding.Equals(new System.Windows.Forms.Padding()) ? this.DistancePadding : DistancePadding;
            int ContentHeight = Item.Font.Height > Image.Height ? Item.Font.Height : Image.Height;
            Item.Width = Item.DistancePadding.Horizontal + Item.BorderPadding.Horizontal + Image.Width + Item.DistanceX + Item.TextWidth;
            Item.Height = Item.DistancePadding.Vertical + Item.BorderPadding.Vertical + ContentHeight;
            SetItemStyleColor(Style, Item, Item.BorderPadding.Vertical / 2 + (ContentHeight / 4));
            MyItemList.Add(Item);
        }

        /// <summary>
        /// A strip index below -1 becomes -1. ContentHeight uses &lt;=, so equal font and cell
        /// heights take the cell height, and the result is the larger one either way. A 16 tall
        /// cell beside an 18 tall font gives 18. With a 40 wide text and unzoomed defaults the
        /// Width is 10 + 30 + 16 + 10 + 40 = 106.
        /// </summary>
        public void AddImageStripText(bool UseImageRightSize, int ImageStripIndex, string Text, string TipText) {
            if (ImageStripIndex < -1) {
                ImageStripIndex = -1;
            }
            TDMessageLineItem Item = MakeItem(false, ImageStripIndex, Text, TipText);
            Item.UseImageRightSide = UseImageRightSize;
            Item.NewLine = true;
            Item.ColumnIndex = -1;
            int ContentHeight = MyFont.Height <= ImageStripItemSize.Height ? ImageStripItemSize.Height : MyFont.Height;
            Item.Width = DistancePadding.Horizontal + BorderPadding.Horizontal + ImageStripItemSize.Width + DistanceX + Item.TextWidth;
            Item.Height = DistancePadding.Vertical + BorderPadding.Vertical + ContentHeight;
            MyItemList.Add(Item);
        }
        /// <summary>
        /// Gap and top and bottom distances from the arguments. The mode still comes from
        /// ImageStripMode through MakeItem.
        /// </summary>
        public void AddImageStripText(bool UseImageRightSize, int ImageStripIndex, int DistanceX, string Text, string TipText, int DistanceTop, int DistanceBottom) {
            if (ImageStripIndex < -1) {
                ImageStripIndex = -1;
            }
            TDMessageLineItem Item = MakeItem(false, ImageStripIndex, Text, TipText);
            Item.UseImageRightSide = UseImageRightSize;
            Item.NewLine = true;
            Item.ColumnIndex = -1;
            Item.DistanceX = DistanceX;
            Item.DistancePadding = new System.Windows.Forms.Padding(DistancePadding.Left, DistanceTop, DistancePadding.Right, DistanceBottom);
            int ContentHeight = Item.Font.Height <= ImageStripItemSize.Height ? ImageStripItemSize.Height : Item.Font.Height;
            Item.Width = Item.DistancePadding.Horizontal + BorderPadding.Horizontal + ImageStripItemSize.Width + Item.DistanceX + Item.TextWidth;
            Item.Height = Item.DistancePadding.Vertical + BorderPadding.Vertical + ContentHeight;
            MyItemList.Add(Item);
        }
        /// <summary>
        /// The DistanceX and DistancePadding arguments hide the properties of those names. The cell
        /// size is read from ImageStripItemSize now.
        /// </summary>
        public void AddImageStripText(bool UseImageRightSize, int ImageStripIndex, int DistanceX, string Text, string TipText, System.Windows.Forms.Padding DistancePadding) {
            if (ImageStripIndex < -1) {
                ImageStripIndex = -1;
            }
            TDMessageLineItem Item = MakeItem(false, ImageStripIndex, Text, TipText);
            Item.UseImageRightSide = UseImageRightSize;
            Item.NewLine = true;
            Item.ColumnIndex = -1;
            Item.DistanceX = DistanceX;
            Item.DistancePadding = DistancePadding;
            int ContentHeight = Item.Font.Height <= ImageStripItemSize.Height ? ImageStripItemSize.Height : Item.Font.Height;
            Item.Width = Item.DistancePadding.Horizontal + BorderPadding.Horizontal + ImageStripItemSize.Width + Item.DistanceX + Item.TextWidth;
            Item.Height = Item.DistancePadding.Vertical + BorderPadding.Vertical + ContentHeight;
            MyItemList.Add(Item);
        }

        /// <summary>
        /// Column variant. The gap is Item.DistanceX, which MakeItem copied from the property.
        /// </summary>
        public void AddImageStripTextColumn(bool NewLine, bool UseImageRightSize, int ColumnIndex, int ImageStripIndex, string Text, string TipText) {
            if (ImageStripIndex < -1) {
                ImageStripIndex = -1;
            }
            if (ColumnIndex < 0) {
                ColumnIndex = -1;
            }
            if (ColumnIndex >= MyColumnCount) {
                ColumnIndex = MyColumnCount - 1;
            }
            TDMessageLineItem Item = MakeItem(false, ImageStripIndex, Text, TipText);
            Item.UseImageRightSide = UseImageRightSize;
            Item.NewLine = NewLine;
            Item.ColumnIndex = ColumnIndex;
            int ContentHeight = Item.Font.Height <= ImageStripItemSize.Height ? ImageStripItemSize.Height : Item.Font.Height;
            Item.Width = DistancePadding.Horizontal + BorderPadding.Horizontal + ImageStripItemSize.Width + Item.DistanceX + Item.TextWidth;
            Item.Height = DistancePadding.Vertical + BorderPadding.Vertical + ContentHeight;
            MyItemList.Add(Item);
        }
        public void AddImageStripTextColumn(bool NewLine, bool UseImageRightSize, int ColumnIndex, int ImageStripIndex, int DistanceX, string Text, string TipText, int DistanceTop, int DistanceBottom) {
            if (ImageStripIndex < -1) {
                ImageStripIndex = -1;
            }
            if (ColumnIndex < 0) {
                ColumnIndex = -1;
            }
            if (ColumnIndex >= MyColumnCount) {
                ColumnIndex = MyColumnCount - 1;
            }
            TDMessageLineItem Item = MakeItem(false, ImageStripIndex, Text, TipText);
            Item.UseImageRightSide = UseImageRightSize;
            Item.NewLine = NewLine;
            Item.ColumnIndex = ColumnIndex;
            Item.DistanceX = DistanceX;
            Item.DistancePadding = new System.Windows.Forms.Padding(DistancePadding.Left, DistanceTop, DistancePadding.Right, DistanceBottom);
            int ContentHeight = Item.Font.Height <= ImageStripItemSize.Height ? ImageStripItemSize.Height : Item.Font.Height;
            Item.Width = Item.DistancePadding.Horizontal + BorderPadding.Horizontal + ImageStripItemSize.Width + Item.DistanceX + Item.TextWidth;
            Item.Height = Item.DistancePadding.Vertical + BorderPadding.Vertical + ContentHeight;
            MyItemList.Add(Item);
        }
        public void AddImageStripTextColumn(bool NewLine, bool UseImageRightSize, int ColumnIndex, int ImageStripIndex, int DistanceX, string Text, string TipText, System.Windows.Forms.Padding DistancePadding) {
            if (ImageStripIndex < -1) {
                ImageStripIndex = -1;
            }
            if (ColumnIndex < 0) {
                ColumnIndex = -1;
            }
            if (ColumnIndex >= MyColumnCount) {
                ColumnIndex = MyColumnCount - 1;
            }
            TDMessageLineItem Item = MakeItem(false, ImageStripIndex, Text, TipText);
            Item.UseImageRightSide = UseImageRightSize;
            Item.NewLine = NewLine;
            Item.ColumnIndex = ColumnIndex;
            Item.DistanceX = DistanceX;
            Item.DistancePadding = DistancePadding;
            int ContentHeight = Item.Font.Height <= ImageStripItemSize.Height ? ImageStripItemSize.Height : Item.Font.Height;
            Item.Width = Item.DistancePadding.Horizontal + BorderPadding.Horizontal + ImageStripItemSize.Width + Item.DistanceX + Item.TextWidth;
            Item.Height = Item.DistancePadding.Vertical + BorderPadding.Vertical + ContentHeight;
            MyItemList.Add(Item);
        }

        /// <summary>
        /// Styled strip-and-text item. The palette ramp height uses BorderPadding.Vertical / 2 plus
        /// a quarter of the larger of cell and font height.
        /// </summary>
        public void AddImageStripTextStyle(bool UseImageRightSize, int ImageStripIndex, string Text, string TipText, TDMessageLineStyleColor Style) {
            if (ImageStripIndex < -1) {
                ImageStripIndex = -1;
            }
            TDMessageLineItem Item = MakeItem(true, ImageStripIndex, Text, TipText);
            Item.UseImageRightSide = UseImageRightSize;
            Item.NewLine = true;
            Item.ColumnIndex = -1;
            int ContentHeight = Item.Font.Height <= ImageStripItemSize.Height ? ImageStripItemSize.Height : Item.Font.Height;
            Item.Width = DistancePadding.Horizontal + BorderPadding.Horizontal + ImageStripItemSize.Width + Item.DistanceX + Item.TextWidth;
            Item.Height = DistancePadding.Vertical + BorderPadding.Vertical + ContentHeight;
            SetItemStyleColor(Style, Item, Item.BorderPadding.Vertical / 2 + (ContentHeight / 4));
            MyItemList.Add(Item);
        }
        public void AddImageStripTextStyle(bool UseImageRightSize, int ImageStripIndex, int DistanceX, string Text, string TipText, TDMessageLineStyleColor Style, int DistanceTop, int DistanceBottom) {
            if (ImageStripIndex < -1) {
                ImageStripIndex = -1;
            }
            TDMessageLineItem Item = MakeItem(true, ImageStripIndex, Text, TipText);
            Item.UseImageRightSide = UseImageRightSize;
            Item.NewLine = true;
            Item.ColumnIndex = -1;
            Item.DistanceX = DistanceX;
            Item.DistancePadding = new System.Windows.Forms.Padding(DistancePadding.Left, DistanceTop, DistancePadding.Right, DistanceBottom);
            int ContentHeight = Item.Font.Height <= ImageStripItemSize.Height ? ImageStripItemSize.Height : Item.Font.Height;
            Item.Width = Item.DistancePadding.Horizontal + BorderPadding.Horizontal + ImageStripItemSize.Width + Item.DistanceX + Item.TextWidth;
            Item.Height = Item.DistancePadding.Vertical + BorderPadding.Vertical + ContentHeight;
            SetItemStyleColor(Style, Item, Item.BorderPadding.Vertical / 2 + (ContentHeight / 4));
            MyItemList.Add(Item);
        }
        public void AddImageStripTextStyle(bool UseImageRightSize, int ImageStripIndex, int DistanceX, string Text, string TipText, TDMessageLineStyleColor Style, System.Windows.Forms.Padding DistancePadding) {
            if (ImageStripIndex < -1) {
                ImageStripIndex = -1;
            }
            TDMessageLineItem Item = MakeItem(true, ImageStripIndex, Text, TipText);
            Item.UseImageRightSide = UseImageRightSize;
            Item.NewLine = true;
            Item.ColumnIndex = -1;
            Item.DistanceX = DistanceX;
            Item.DistancePadding = DistancePadding;
            int ContentHeight = Item.Font.Height <= ImageStripItemSize.Height ? ImageStripItemSize.Height : Item.Font.Height;
            Item.Width = Item.DistancePadding.Horizontal + BorderPadding.Horizontal + ImageStripItemSize.Width + Item.DistanceX + Item.TextWidth;
            Item.Height = Item.DistancePadding.Vertical + BorderPadding.Vertical + ContentHeight;
            SetItemStyleColor(Style, Item, Item.BorderPadding.Vertical / 2 + (ContentHeight / 4));
            MyItemList.Add(Item);
        }

        /// <summary>
        /// Column variant of the styled strip-and-text item. The strip index and column index are
        /// each clamped before the item is built.
        /// </summary>
        public void AddImageStripTextStyleColumn(bool NewLine, bool UseImageRightSize, int ColumnIndex, int ImageStripIndex, string Text, string TipText, TDMessageLineStyleColor Style) {
            if (ImageStripIndex < -1) {
                ImageStripIndex = -1;
            }
            if (ColumnIndex < 0) {
                ColumnIndex = -1;
            }
            if (ColumnIndex >= MyColumnCount) {
                ColumnIndex = MyColumnCount - 1;
            }
            TDMessageLineItem Item = MakeItem(true, ImageStripIndex, Text, TipText);
            Item.UseImageRightSide = UseImageRightSize;
            Item.NewLine = NewLine;
            Item.ColumnIndex = ColumnIndex;
            int ContentHeight = Item.Font.Height <= ImageStripItemSize.Height ? ImageStripItemSize.Height : Item.Font.Height;
            Item.Width = DistancePadding.Horizontal + BorderPadding.Horizontal + ImageStripItemSize.Width + Item.DistanceX + Item.TextWidth;
            Item.Height = DistancePadding.Vertical + BorderPadding.Vertical + ContentHeight;
            SetItemStyleColor(Style, Item, Item.BorderPadding.Vertical / 2 + (ContentHeight / 4));
            MyItemList.Add(Item);
        }
        public void AddImageStripTextStyleColumn(bool NewLine, bool UseImageRightSize, int ColumnIndex, int ImageStripIndex, int DistanceX, string Text, string TipText, TDMessageLineStyleColor Style, int DistanceTop, int DistanceBottom) {
            if (ImageStripIndex < -1) {
                ImageStripIndex = -1;
            }
            if (ColumnIndex < 0) {
                ColumnIndex = -1;
            }
            if (ColumnIndex >= MyColumnCount) {
                ColumnIndex = MyColumnCount - 1;
            }
            TDMessageLineItem Item = MakeItem(true, ImageStripIndex, Text, TipText);
            Item.UseImageRightSide = UseImageRightSize;
            Item.NewLine = NewLine;
            Item.ColumnIndex = ColumnIndex;
            Item.DistanceX = DistanceX;
            Item.DistancePadding = new System.Windows.Forms.Padding(DistancePadding.Left, DistanceTop, DistancePadding.Right, DistanceBottom);
            int ContentHeight = Item.Font.Height <= ImageStripItemSize.Height ? ImageStripItemSize.Height : Item.Font.Height;
            Item.Width = Item.DistancePadding.Horizontal + BorderPadding.Horizontal + ImageStripItemSize.Width + Item.DistanceX + Item.TextWidth;
            Item.Height = Item.DistancePadding.Vertical + BorderPadding.Vertical + ContentHeight;
            SetItemStyleColor(Style, Item, Item.BorderPadding.Vertical / 2 + (ContentHeight / 4));
            MyItemList.Add(Item);
        }
        public void AddImageStripTextStyleColumn(bool NewLine, bool UseImageRightSize, int ColumnIndex, int ImageStripIndex, int DistanceX, string Text, string TipText, TDMessageLineStyleColor Style, System.Windows.Forms.Padding DistancePadding) {
            if (ImageStripIndex < -1) {
                ImageStripIndex = -1;
            }
            if (ColumnIndex < 0) {
                ColumnIndex = -1;
            }
            if (ColumnIndex >= MyColumnCount) {
                ColumnIndex = MyColumnCount - 1;
            }
            TDMessageLineItem Item = MakeItem(true, ImageStripIndex, Text, TipText);
            Item.UseImageRightSide = UseImageRightSize;
            Item.NewLine = NewLine;
            Item.ColumnIndex = ColumnIndex;
            Item.DistanceX = DistanceX;
            Item.DistancePadding = DistancePadding;
            int ContentHeight = Item.Font.Height <= ImageStripItemSize.Height ? ImageStripItemSize.Height : Item.Font.Height;
            Item.Width = Item.DistancePadding.Horizontal + BorderPadding.Horizontal + ImageStripItemSize.Width + Item.DistanceX + Item.TextWidth;
            Item.Height = Item.DistancePadding.Vertical + BorderPadding.Vertical + ContentHeight;
            SetItemStyleColor(Style, Item, Item.BorderPadding.Vertical / 2 + (ContentHeight / 4));
            MyItemList.Add(Item);
        }

        /// <summary>
        /// MakeItem set ImageMode from ImageStripMode, and the ImageMode argument overwrites it. As
        /// in the other All methods, a null font, zero text color and all-zero paddings fall back
        /// to this object's values. The ramp height uses the final BorderPadding and the larger of
        /// cell and font height.
        /// </summary>
        public void AddImageStripTextAll(bool NewLine, bool UseRoundBorder, bool UseImageRightSize, TDMessageLineStyleColor Style, TDDraw.TDDrawMode ImageMode, int ColumnIndex, int ImageStripIndex, int ImagePosX, int ImagePosY, int DistanceX, TDDraw.TDDrawFont Font, string Text, string TipText, int TextPosX, int TextPosY, uint TextColor, System.Windows.Forms.Padding DistancePadding, System.Windows.Forms.Padding BorderPadding) {
            if (ImageStripIndex < -1) {
                ImageStripIndex = -1;
            }
            if (ColumnIndex < 0) {
                ColumnIndex = -1;
            }
            if (ColumnIndex >= MyColumnCount) {
                ColumnIndex = MyColumnCount - 1;
            }
            TDMessageLineItem Item = MakeItem(true, ImageStripIndex, Text, TipText);
            Item.UseImageRightSide = UseImageRightSize;
            Item.NewLine = NewLine;
            Item.UseRoundBorder = UseRoundBorder;
            Item.ImageMode = ImageMode;
            Item.ImagePosX = ImagePosX;
            Item.ImagePosY = ImagePosY;
            Item.DistanceX = DistanceX;
            Item.ColumnIndex = ColumnIndex;
            Item.TextPosX = TextPosX;
            Item.TextPosY = TextPosY;
            Item.Font = Font == null ? MyFont : Font;
            Item.TextColor = TextColor == 0 ? this.TextColor : TextColor;
            Item.TextWidth = Item.Font.GetTextWidth(Text);
            Item.BorderPadding = BorderPadding.Equals(new System.Windows.Forms.Padding()) ? this.BorderPadding : BorderPadding;
            Item.DistancePadding = DistancePadding.Equals(new System.Windows.Forms.Padding()) ? this.DistancePadding : DistancePadding;
            int ContentHeight = Item.Font.Height <= ImageStripItemSize.Height ? ImageStripItemSize.Height : Item.Font.Height;
            Item.Width = Item.DistancePadding.Horizontal + Item.BorderPadding.Horizontal + ImageStripItemSize.Width + Item.DistanceX + Item.TextWidth;
            Item.Height = Item.DistancePadding.Vertical + Item.BorderPadding.Vertical + ContentHeight;
            SetItemStyleColor(Style, Item, Item.BorderPadding.Vertical / 2 + (ContentHeight / 4));
            MyItemList.Add(Item);
        }

        /// <summary>
        /// Raises ClickEvent synchronously with this object as sender. Subscribers run on the
        /// calling thread in subscription order before ClickButton returns. Item is passed through
        /// unchecked, so it may be null or an item not in ItemList.
        /// </summary>
        public void ClickButton(TDMessageLineItem Item) {
            if (ClickEvent == null) {
                return;
            }
            ClickEvent(this, Item);
        }
    }
}
