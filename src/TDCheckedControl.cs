/*
 * Provides a check box drawn on a TDDraw surface, in one of three looks picked by TDControlStyle:
 * plain, framed, or a button with graded top and bottom bands. The base TDDrawControl calls
 * OnResize, OnPaint and the mouse handlers here, and all of them share the protected fields below.
 * The constructor applies the defaults for the chosen style. OnPaint draws the background for the
 * style and then DrawSingleLine draws the box, the text and the check mark. A left mouse press
 * flips Checked and the matching release raises the two events, while hovering shows an optional
 * tip through TDTipWindow.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using TDDraw;

namespace TDDrawUser
{
    public class TDCheckedControl : TDDrawControl
    {
        /// <summary>
        /// Receives only the new state; ChangedEvent also passes the sender, so one handler can
        /// serve several controls.
        /// </summary>
        public delegate void CheckedChangedHandler(bool Checked);
        public delegate void ChangedHandler(TDCheckedControl Sender, bool Checked);
        public event CheckedChangedHandler CheckedChanged;
        public event ChangedHandler ChangedEvent;
        /// <summary>
        /// Flipped by OnMouseDown and reported to listeners by OnMouseUp.
        /// </summary>
        protected bool MyChecked;
        protected TDControlStyle MyStyle;
        /// <summary>
        /// When true, the control paints with its disabled colors, ignores clicks and keeps the
        /// default cursor, but still shows its tip on hover.
        /// </summary>
        protected bool MyShowTipOnly;
        protected string MyText;
        protected TDDrawFont MyFont;
        protected uint MyBackColor;
        protected uint MyBorderColor;
        protected uint MyTextColor;
        protected uint MyTextDisableColor;
        protected uint MyCheckedBoxColor;
        protected uint MyCheckedBoxLeftTopColor;
        protected uint MyCheckedBoxRightBottomColor;
        protected uint MyCheckedBoxHoverColor;
        protected uint MyCheckedBoxDisableColor;
        protected uint MyTopColor;
        protected uint MyBottomColor;
        /// <summary>
        /// Hold one color per row of the top and bottom bands in Button style.
        /// UpdateButtonStyleColor builds them, and OnPaint reads them without a null check, so they
        /// must exist before a Button-style paint.
        /// </summary>
        protected uint[] MyTopColorArray;
        protected uint[] MyBottomColorArray;
        protected Padding MyTextPadding;
        protected Padding MyBorderPadding;
        protected TDDrawImage MySymbolImage;
        /// <summary>
        /// X, Width and Height are set by the caller, but the SymbolRect setter recenters Y against
        /// Height.
        /// </summary>
        protected Rectangle MySymbolRect;
        /// <summary>
        /// MyWidth and MyHeight hold the drawing size from OnResize, which can be larger than the
        /// display rect because of MinSize. They differ from the Width and Height properties, which
        /// give the preferred size.
        /// </summary>
        protected int MyWidth;
        protected int MyHeight;
        /// <summary>
        /// Thickness used for the box edges and the Button-style side edges; a value of 1 takes a
        /// simpler drawing path.
        /// </summary>
        protected int MyBorderSize;
        protected Size MyMinSize;
        protected string MyTipText;
        protected TDTipItem MyTipItem;

        /// <summary>
        /// Writes the base field only; nothing is repainted until the next paint.
        /// </summary>
        public bool Enabled
        {
            set
            {
                MyEnabled = value;
            }
            get
            {
                return MyEnabled;
            }
        }

        public bool ShowTipOnly
        {
            set
            {
                MyShowTipOnly = value;
            }
            get
            {
                return MyShowTipOnly;
            }
        }

        /// <summary>
        /// Setting this raises neither event and does not repaint; only OnMouseUp notifies
        /// listeners.
        /// </summary>
        public bool Checked
        {
            set
            {
                MyChecked = value;
            }
            get
            {
                return MyChecked;
            }
        }

        /// <summary>
        /// Only the style value changes here; the paddings and colors the constructor chose for the
        /// old style remain. Switching to Button builds the band arrays if either is missing, so
        /// that OnPaint can use them.
        /// </summary>
        public TDControlStyle Style
        {
            set
            {
                MyStyle = value;
                if (value == TDControlStyle.Button && (MyTopColorArray == null || MyBottomColorArray == null))
                {
                    UpdateButtonStyleColor();
                }
            }
            get
            {
                return MyStyle;
            }
        }

        /// <summary>
        /// Changing this, BackColor or BottomColor does not rebuild the Button-style band arrays;
        /// call UpdateButtonStyleColor afterwards to apply the change.
        /// </summary>
        public uint TopColor
        {
            set
            {
                MyTopColor = value;
            }
            get
            {
                return MyTopColor;
            }
        }

        public uint BottomColor
        {
            set
            {
                MyBottomColor = value;
            }
            get
            {
                return MyBottomColor;
            }
        }

        public uint BackColor
        {
            set
            {
                MyBackColor = value;
            }
            get
            {
                return MyBackColor;
            }
        }

        public uint BorderColor
        {
            set
            {
                MyBorderColor = value;
            }
            get
            {
                return MyBorderColor;
            }
        }

        public uint CheckedBoxColor
        {
            set
            {
                MyCheckedBoxColor = value;
            }
            get
            {
                return MyCheckedBoxColor;
            }
        }

        public uint CheckedBoxLeftTopColor
        {
            set
            {
                MyCheckedBoxLeftTopColor = value;
            }
            get
            {
                return MyCheckedBoxLeftTopColor;
            }
        }

        public uint CheckedBoxRightBottomColor
        {
            set
            {
                MyCheckedBoxRightBottomColor = value;
            }
            get
            {
                return MyCheckedBoxRightBottomColor;
            }
        }

        public uint CheckedBoxHoverColor
        {
            set
            {
                MyCheckedBoxHoverColor = value;
            }
            get
            {
                return MyCheckedBoxHoverColor;
            }
        }

        public uint CheckedBoxDisableColor
        {
            set
            {
                MyCheckedBoxDisableColor = value;
            }
            get
            {
                return MyCheckedBoxDisableColor;
            }
        }

        public uint TextColor
        {
            set
            {
                MyTextColor = value;
            }
            get
            {
                return MyTextColor;
            }
        }

        public uint TextDisableColor
        {
            set
            {
                MyTextDisableColor = value;
            }
            get
            {
                return MyTextDisableColor;
            }
        }

        public Padding TextPadding
        {
            set
            {
                MyTextPadding = value;
            }
            get
            {
                return MyTextPadding;
            }
        }

        public string Text
        {
            set
            {
                MyText = value;
            }
            get
            {
                return MyText;
            }
        }

        /// <summary>
        /// A null or empty text drops the tip item, so hovering shows nothing. Any other text
        /// creates one item, which later calls reuse. The text itself is copied into the item only
        /// when ShowTipText runs.
        /// </summary>
        public string TipText
        {
            set
            {
                MyTipText = value;
                if (value == null || value == string.Empty)
                {
                    MyTipItem = null;
                    return;
                }
                if (MyTipItem != null)
                {
                    return;
                }
                MyTipItem = new TDTipItem();
            }
            get
            {
                return MyTipText;
            }
        }

        /// <summary>
        /// A null font falls back to MenuFont, because Width, Height and the text drawing read
        /// MyFont without a check.
        /// </summary>
        public TDDrawFont Font
        {
            set
            {
                if (value == null)
                {
                    value = TDDrawFont.MenuFont;
                }
                MyFont = value;
            }
            get
            {
                return MyFont;
            }
        }

        public Padding BorderPadding
        {
            set
            {
                MyBorderPadding = value;
            }
            get
            {
                return MyBorderPadding;
            }
        }

        /// <summary>
        /// BorderPadding returns a copy of the struct, so these four properties are the way to
        /// change one side. They write the field in place.
        /// </summary>
        public int BorderLeft
        {
            set
            {
                MyBorderPadding.Left = value;
            }
            get
            {
                return MyBorderPadding.Left;
            }
        }

        public int BorderRight
        {
            set
            {
                MyBorderPadding.Right = value;
            }
            get
            {
                return MyBorderPadding.Right;
            }
        }

        public int BorderTop
        {
            set
            {
                MyBorderPadding.Top = value;
            }
            get
            {
                return MyBorderPadding.Top;
            }
        }

        public int BorderBottom
        {
            set
            {
                MyBorderPadding.Bottom = value;
            }
            get
            {
                return MyBorderPadding.Bottom;
            }
        }

        /// <summary>
        /// Preferred width: horizontal text padding plus the measured text. For example, a left
        /// padding of 31, a right padding of 10 and 60 pixels of text give 101. MinSize is not
        /// applied here.
        /// </summary>
        public int Width
        {
            get
            {
                return MyTextPadding.Horizontal + GetTextWidth(MyFont, MyText);
            }
        }

        /// <summary>
        /// Preferred height, for example 5 + 5 padding plus a 12-pixel font gives 22. The Y of
        /// SymbolRect is centered against this value.
        /// </summary>
        public int Height
        {
            get
            {
                return MyTextPadding.Vertical + MyFont.Height;
            }
        }

        public Size Size
        {
            get
            {
                return new Size(Width, Height);
            }
        }

        public Size MinSize
        {
            set
            {
                MyMinSize = value;
            }
            get
            {
                return MyMinSize;
            }
        }

        /// <summary>
        /// Null restores the default zoomed image, so DrawSingleLine always has an image to draw
        /// from.
        /// </summary>
        public TDDrawImage SymbolImage
        {
            set
            {
                if (value == null)
                {
                    value = TDGlobalSetting.ZoomImage(Properties.Resources.ImageCheckedControlSmall, Properties.Resources.ImageCheckedControlMiddle, Properties.Resources.ImageCheckedControlLarge, 16, 16);
                }
                MySymbolImage = value;
            }
            get
            {
                return MySymbolImage;
            }
        }

        /// <summary>
        /// For example, with Height 22 and a rect height of 16, Y becomes (22 - 16) / 2 = 3.
        /// </summary>
        public Rectangle SymbolRect
        {
            set
            {
                MySymbolRect = value;
                MySymbolRect.Y = (Height - MySymbolRect.Height) / 2;
            }
            get
            {
                return MySymbolRect;
            }
        }

        public int Index { set; get; }

        /// <summary>
        /// The order matters here. MyFont must be set before Height is read, the style paddings
        /// must be set before the symbol rect is placed, and Text and TipText go through their
        /// properties so that a tip item is created.
        /// </summary>
        public TDCheckedControl(bool Enabled, bool Checked, TDControlStyle Style, string Text, string TipText)
        {
            MyEnabled = Enabled;
            MyChecked = Checked;
            MyStyle = Style;
            MyTextColor = 0xFF000000;
            MyBorderColor = 0xFFF0F0F0;
            MyBackColor = 0xFFF2F2F2;
            MyTextDisableColor = 0xFFA0A0A0;
            MyCheckedBoxColor = 0xFFFAFAFA;
            MyCheckedBoxLeftTopColor = 0xFFD0D0D0;
            MyCheckedBoxRightBottomColor = 0xFFFFFFFF;
            MyCheckedBoxHoverColor = 0xFFF6F6F6;
            MyCheckedBoxDisableColor = 0xFFF4F4F4;
            MyTopColor = 0xFFFAFAFA;
            MyBottomColor = 0xFFF2F2F2;
            MyFont = TDDrawFont.MenuFont;
            MyBorderSize = TDGlobalSetting.ZoomInt32Min(1);
            // The case picks overrides of the defaults above. The unzoomed text padding Left is 21
            // for None and 31 for the other two styles, so the box X computed at the end becomes 0
            // or 10.
            switch (Style)
            {
                case TDControlStyle.None:
                    MyTextPadding = TDGlobalSetting.ZoomPadding(21, 5, 0, 5);
                    MyBackColor = 0xFFF8F8F8;
                    MyCheckedBoxRightBottomColor = 0xFFEAEAEA;
                    break;
                case TDControlStyle.Border:
                    MyBackColor = 0xFFF4F4F4;
                    MyCheckedBoxColor = 0xFFF8F8F8;
                    MyBorderPadding = TDGlobalSetting.ZoomPadding(26, 3, 5, 3);
                    MyTextPadding = TDGlobalSetting.ZoomPadding(31, 5, 10, 5);
                    break;
                case TDControlStyle.Button:
                    MyBackColor = 0xFFF6F6F6;
                    MyCheckedBoxRightBottomColor = 0xFFF2F2F2;
                    MyBorderPadding = TDGlobalSetting.ZoomPadding(26, 10, 5, 10);
                    MyTextPadding = TDGlobalSetting.ZoomPadding(31, 5, 10, 5);
                    // Runs after BorderPadding is set, because the band heights come from
                    // BorderPadding.Top and BorderPadding.Bottom.
                    UpdateButtonStyleColor();
                    break;
            }
            this.Text = Text;
            this.TipText = TipText;
            int nSize = TDGlobalSetting.ZoomInt32(16);
            MySymbolImage = TDGlobalSetting.ZoomImage(Properties.Resources.ImageCheckedControlSmall, Properties.Resources.ImageCheckedControlMiddle, Properties.Resources.ImageCheckedControlLarge, 16, 16);
            // The box sits 21 zoomed pixels left of the text and is centered vertically. For
            // example, with Height 22 and a box size of 16, the top is 3.
            MySymbolRect = new Rectangle(MyTextPadding.Left - TDGlobalSetting.ZoomInt32(21), (Height - nSize) / 2, nSize, nSize);
        }

        /// <summary>
        /// Anchors the tip at the control's screen origin with the control's size, then hands the
        /// item to TDTipWindow.
        /// </summary>
        protected void ShowTipText()
        {
            MyTipItem.ScreenPoint = MyDevice.PointToScreen(MyDisplayRect.X, MyDisplayRect.Y);
            MyTipItem.ScreenSize = MyDisplayRect.Size;
            MyTipItem.Text = MyTipText;
            TDTipWindow.ShowTip(MyTipItem, 1000);
        }

        /// <summary>
        /// Draws in layers: the box fill in hover, normal or disabled color, then the box edges,
        /// then the text and the check mark. Disabled and tip-only controls share the disabled
        /// look.
        /// </summary>
        protected void DrawSingleLine()
        {
            // The text gets the drawing width minus both horizontal paddings, and it is centered
            // vertically on the font height.
            int nTextWidth = MyWidth - MyTextPadding.Horizontal;
            int nTextY = (MyHeight - MyFont.Height) / 2;
            if (MyEnabled && !MyShowTipOnly)
            {
                if (MyActivated)
                {
                    FillRectangle(MySymbolRect.X, MySymbolRect.Y, MySymbolRect.Width, MySymbolRect.Height, MyCheckedBoxHoverColor);
                }
                else
                {
                    FillRectangle(MySymbolRect.X, MySymbolRect.Y, MySymbolRect.Width, MySymbolRect.Height, MyCheckedBoxColor);
                }
            }
            else
            {
                FillRectangle(MySymbolRect.X, MySymbolRect.Y, MySymbolRect.Width, MySymbolRect.Height, MyCheckedBoxDisableColor);
            }
            // Keeps at least 2 pixels above the box. For example, with MyHeight 18 and a 16-pixel
            // box, nTop is 1, so it becomes 2 and nSize becomes 14. The fill above still uses the
            // unclamped MySymbolRect.
            int nSize = MySymbolRect.Height;
            int nTop = (MyHeight - nSize) / 2;
            if (nTop < 2)
            {
                nTop = 2;
                nSize = MyHeight - 4;
            }
            // Right and bottom edges are drawn first and top and left edges last, so at shared
            // corners the LeftTop color wins.
            if (MyBorderSize == 1)
            {
                DrawLineY(MySymbolRect.Right - 1, nTop, nSize, MyCheckedBoxRightBottomColor);
                DrawLineX(MySymbolRect.X, nTop + nSize - 1, MySymbolRect.Width, MyCheckedBoxRightBottomColor);
                DrawLineX(MySymbolRect.X, nTop, MySymbolRect.Width, MyCheckedBoxLeftTopColor);
                DrawLineY(MySymbolRect.X, nTop, nSize, MyCheckedBoxLeftTopColor);
            }
            else
            {
                // Each pass i draws one more ring, i pixels further inside on each side, until
                // MyBorderSize rings are drawn.
                for (int i = 0; i < MyBorderSize; i++)
                {
                    DrawLineY(MySymbolRect.Right - 1 - i, nTop + i, nSize - i, MyCheckedBoxRightBottomColor);
                    DrawLineX(MySymbolRect.X + i, nTop + nSize - 1 - i, MySymbolRect.Width - i, MyCheckedBoxRightBottomColor);
                    DrawLineX(MySymbolRect.X, nTop + i, MySymbolRect.Width - i, MyCheckedBoxLeftTopColor);
                    DrawLineY(MySymbolRect.X + i, nTop, nSize - 1 - i, MyCheckedBoxLeftTopColor);
                }
            }
            if (MyEnabled && !MyShowTipOnly)
            {
                DrawTextLine(MyFont, MyText, MyTextPadding.Left, nTextY, nTextWidth, MyTextColor);
                if (MyChecked)
                {
                    // The symbol image holds three frames side by side, each one box wide. The
                    // offset 0 frame is normal, an offset of one width is hover, and an offset of
                    // two widths is disabled.
                    if (MyActivated)
                    {
                        DrawImageAlpha(MySymbolRect.X, nTop, MySymbolRect.Width, nSize, MySymbolImage, MySymbolRect.Width, 0);
                    }
                    else
                    {
                        DrawImageAlpha(MySymbolRect.X, nTop, MySymbolRect.Width, nSize, MySymbolImage, 0, 0);
                    }
                }
            }
            else
            {
                DrawTextLine(MyFont, MyText, MyTextPadding.Left, nTextY, nTextWidth, MyTextDisableColor);
                if (MyChecked)
                {
                    DrawImageAlpha(MySymbolRect.X, nTop, MySymbolRect.Width, nSize, MySymbolImage, MySymbolRect.Width * 2, 0);
                }
            }
        }

        /// <summary>
        /// Clamps the drawing size up to MinSize. The default MinSize of 0 by 0 leaves the display
        /// size unchanged.
        /// </summary>
        protected override void OnResize()
        {
            MyWidth = MyDisplayRect.Width;
            MyHeight = MyDisplayRect.Height;
            if (MyWidth < MyMinSize.Width)
            {
                MyWidth = MyMinSize.Width;
            }
            if (MyHeight < MyMinSize.Height)
            {
                MyHeight = MyMinSize.Height;
            }
        }

        protected override void OnPaint()
        {
            switch (MyStyle)
            {
                case TDControlStyle.None:
                    FillBackground(MyBackColor);
                    break;
                case TDControlStyle.Border:
                    FillBackground(MyBackColor);
                    // The four BorderPadding values are passed straight to DrawBorderLine along
                    // with the full drawing area.
                    DrawBorderLine(0, 0, MyWidth, MyHeight, MyBorderPadding.Left, MyBorderPadding.Right, MyBorderPadding.Top, MyBorderPadding.Bottom, MyBorderColor);
                    break;
                case TDControlStyle.Button:
                    int nWidth = MyWidth;
                    int nHeight = MyHeight;
                    FillBackground(MyBackColor);
                    // The top band starts at row 0, and the bottom band is placed so its last row
                    // lands on the bottom edge. Each band is as tall as its array is long.
                    DrawLineXColorArray(0, 0, nWidth, MyTopColorArray);
                    DrawLineXColorArray(0, nHeight - MyBottomColorArray.Length, nWidth, MyBottomColorArray);
                    // The side edges use MyBottomColor. With a thickness of 1 they are single
                    // lines; otherwise they are filled strips MyBorderSize wide.
                    if (MyBorderSize == 1)
                    {
                        DrawLineY(0, 0, nHeight, MyBottomColor);
                        DrawLineY(nWidth - 1, 0, nHeight, MyBottomColor);
                        break;
                    }
                    else
                    {
                        FillRectangle(0, 0, MyBorderSize, nHeight, MyBottomColor);
                        FillRectangle(nWidth - MyBorderSize, 0, MyBorderSize, nHeight, MyBottomColor);
                        break;
                    }
            }
            // The box and text are drawn over the background in every style.
            DrawSingleLine();
        }

        /// <summary>
        /// Only the activated case is handled. It sets the cursor, shows any tip, and repaints so
        /// that DrawSingleLine picks up the hover colors.
        /// </summary>
        protected override void OnMouseMove(bool Activated)
        {
            if (Activated)
            {
                if (MyShowTipOnly)
                {
                    MyDevice.Cursor = Cursors.Default;
                }
                else
                {
                    MyDevice.Cursor = Cursors.Hand;
                }
                if (MyTipItem != null)
                {
                    ShowTipText();
                }
                UpdatePaint(false);
            }
        }

        /// <summary>
        /// Hides the tip and repaints to clear the hover look.
        /// </summary>
        protected override void OnMouseLeave()
        {
            if (MyTipItem != null)
            {
                TDTipWindow.HideTip();
            }
            UpdatePaint(false);
        }

        /// <summary>
        /// The tip is hidden on any press, even in tip-only mode. Only a left press flips the
        /// state, and listeners hear of it on release.
        /// </summary>
        protected override void OnMouseDown(MouseButtons Button)
        {
            if (MyTipItem != null)
            {
                TDTipWindow.HideTip();
            }
            if (MyShowTipOnly)
            {
                return;
            }
            if (Button != MouseButtons.Left)
            {
                return;
            }
            Checked = !Checked;
            UpdatePaint(false);
        }

        /// <summary>
        /// Reports MyChecked as the preceding left press left it, first to CheckedChanged and then
        /// to ChangedEvent.
        /// </summary>
        protected override void OnMouseUp(MouseButtons Button)
        {
            if (MyShowTipOnly)
            {
                return;
            }
            if (Button != MouseButtons.Left)
            {
                return;
            }
            if (CheckedChanged != null)
            {
                CheckedChanged(MyChecked);
            }
            if (ChangedEvent != null)
            {
                ChangedEvent(this, MyChecked);
            }
            UpdatePaint(false);
        }

        /// <summary>
        /// Rebuilds both band arrays from the current colors and paddings. The top band runs from
        /// TopColor to BackColor over BorderPadding.Top rows, and the bottom band from BackColor to
        /// BottomColor over BorderPadding.Bottom rows.
        /// </summary>
        public void UpdateButtonStyleColor()
        {
            MyTopColorArray = CreateSinusColor(MyBorderPadding.Top, 1.0, GetColorS(MyTopColor), GetColorS(MyBackColor));
            MyBottomColorArray = CreateCosinusColor(MyBorderPadding.Bottom, 1.0, GetColorS(MyBackColor), GetColorS(MyBottomColor));
        }

        /// <summary>
        /// Stores the three colors first so that both arrays are built from the new values.
        /// </summary>
        public void UpdateButtonStyleColor(uint TopColor, uint BackColor, uint BottomColor)
        {
            MyTopColor = TopColor;
            MyBackColor = BackColor;
            MyBottomColor = BottomColor;
            MyTopColorArray = CreateSinusColor(MyBorderPadding.Top, 1.0, GetColorS(MyTopColor), GetColorS(MyBackColor));
            MyBottomColorArray = CreateCosinusColor(MyBorderPadding.Bottom, 1.0, GetColorS(MyBackColor), GetColorS(MyBottomColor));
        }
    }
}
