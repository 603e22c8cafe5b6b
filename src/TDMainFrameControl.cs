using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

using TDDraw;

namespace TDDrawUser
{
    /// <summary>
    /// The frame of the program windows: title bar with the program image, the window text and the
    /// window buttons, a tool bar below it, and the main area. The main area holds MainControl and,
    /// when SpliterControl is set, a splitter pane on its left. Each pane keeps a scroll position
    /// and range (ScrollMain*, ScrollSpliter*) that its control reads through TDMainScroll or
    /// TDSpliterScroll, with scroll bars on the sides the constructor enables.
    /// </summary>
    public class TDMainFrameControl : TDMainControl
    {
        public delegate void OpenHandle();
        public delegate void ClipboardHandle();
        public delegate void ToolClickHandle(bool Down, TDMainToolItem Item, int ID);
        public delegate void ScrollMainHandle(bool Down, bool UseScrollX, int Value);

        /// <summary>
        /// Raised each time the window has appeared on the screen.
        /// </summary>
        public event OpenHandle OpenEvent;

        /// <summary>
        /// Raised when the clipboard content changed, with Device.UseClipboardViewer set.
        /// </summary>
        public event ClipboardHandle ClipboardEvent;

        /// <summary>
        /// Raised on press (Down true) and on release of a clickable tool. Select is already
        /// updated when the release is reported.
        /// </summary>
        public event ToolClickHandle ToolClickEvent;

        /// <summary>
        /// Raised when a main scroll bar is pressed (Down true) and released, with the position of
        /// the axis of that bar.
        /// </summary>
        public event ScrollMainHandle ScrollMainEvent;

        #region 变量

        protected bool MyUseTool;
        protected bool MyUseScrollX;
        protected bool MyUseScrollY;
        protected int MyTitleWidth;

        protected TDDrawImage MyMainImage;
        protected TDDrawMode MyMainImageMode;
        protected bool MyUseMainImage;
        protected bool MyUseMainButton;
        protected Rectangle MyMainImageRect;
        protected bool MyMainButtonHover;
        protected bool MyMainButtonPress;
        protected TDMainInfoArgs MyInfoArgs;
        protected uint MyMainColor;

        protected List<TDMainToolItem> MyToolList;
        protected List<Rectangle> MyToolRectList;
        protected TDDrawImage MyToolImage;
        protected Size MyToolImageSize;
        protected int MyToolHeight;
        protected int MyToolPadding;
        protected int MyToolDistance;
        protected int MyToolEmptyWidth;
        protected int MyToolWidth;
        protected TDMainToolItem MyToolHover;
        protected TDMainToolItem MyToolPress;
        protected uint[] MyToolColorArray;

        protected TDDrawControl MySpliterControl;
        protected double MySpliterFactor;
        protected double MySpliterFactorLast;
        protected int MySpliterSize;
        protected Rectangle MySpliterRect;
        protected Rectangle MySpliterPaneRect;
        protected Rectangle MySpliterViewRect;
        protected Rectangle MyMainPaneRect;
        protected Rectangle MyMainViewRect;
        protected bool MySpliterHover;
        protected bool MySpliterPress;
        protected bool MySpliterMoved;
        protected int MySpliterRefPos;

        /// <summary>
        /// A main control smaller than this is not squeezed; it keeps this size and is scrolled
        /// inside the main view.
        /// </summary>
        protected Size MyMainMinimumSize;
        protected bool MyMainClip;

        protected int MyScrollMainPosX;
        protected int MyScrollMainPosY;
        protected int MyScrollMainMaxX;
        protected int MyScrollMainMaxY;
        protected int MyScrollSpliterPosX;
        protected int MyScrollSpliterPosY;
        protected int MyScrollSpliterMaxX;
        protected int MyScrollSpliterMaxY;
        protected TDScrollBar MyScrollMain;
        protected TDScrollBar MyScrollSpliter;
        protected TDScrollBar MyScrollPress;
        protected bool MyScrollPressX;
        protected Size MyScrollBarSize;
        protected bool MyLayoutBusy;

        protected Timer MyAutoScrollTimer;
        protected bool MyAutoScrollSpliter;
        protected int MyAutoScrollX;
        protected int MyAutoScrollY;

        protected uint MyToolLineColor;
        protected uint MyToolTextDisableColor;
        protected uint MyToolHoverColor;
        protected uint MyToolHoverBorderColor;
        protected uint MyToolPressColor;
        protected uint MyToolSelectColor;
        protected uint MyToolSelectHoverColor;
        protected uint MyToolSelectBorderColor;
        protected uint MySpliterColor;
        protected uint MySpliterHoverColor;
        protected uint MyScrollBackColor;
        protected uint MyScrollSliderColor;
        protected uint MyScrollSliderHoverColor;

        #endregion

        #region 属性

        /// <summary>
        /// The control of the main pane.
        /// </summary>
        public TDDrawControl MainControl
        {
            get { return MyClientControl; }
            set { ClientControl = value; }
        }

        /// <summary>
        /// The control of the splitter pane left of the main pane; null leaves the whole area to
        /// the main pane.
        /// </summary>
        public TDDrawControl SpliterControl
        {
            get { return MySpliterControl; }
            set { SetChildControl(ref MySpliterControl, value); }
        }

        /// <summary>
        /// Share of the area, 0 to 1, that the splitter pane takes.
        /// </summary>
        public double SpliterFactor
        {
            get { return MySpliterFactor; }
            set { MySpliterFactor = Math.Max(0.0, Math.Min(1.0, value)); }
        }

        /// <summary>
        /// The factor a click on the closed splitter goes back to.
        /// </summary>
        public double SpliterFactorLast
        {
            get { return MySpliterFactorLast; }
            set { MySpliterFactorLast = Math.Max(0.0, Math.Min(1.0, value)); }
        }

        /// <summary>
        /// Smallest window size: the frame, room for the title and the window buttons, and a
        /// little main area.
        /// </summary>
        public Size MinimumSize
        {
            get
            {
                return new Size(MyBorderPadding.Horizontal + TDGlobalSetting.ZoomInt32(MyTitleWidth) + GetButtonWidth(),
                                MyBorderPadding.Vertical + TDGlobalSetting.ZoomInt32(50));
            }
        }

        public Size MainMinimumSize
        {
            get { return MyMainMinimumSize; }
            set { MyMainMinimumSize = value; }
        }

        /// <summary>
        /// BorderSize of a frame with title bar and tool bar, before one is built.
        /// </summary>
        public static Size PreviewBorderSize
        {
            get
            {
                return new Size(GetBorderWidth() * 2, GetCaptionHeight() + GetToolHeight(TDGlobalSetting.ZoomInt32(20)) + GetBorderWidth());
            }
        }

        /// <summary>
        /// Program image at the left of the title bar; a click on it opens the info window.
        /// </summary>
        public TDDrawImage MainImage
        {
            get { return MyMainImage; }
            set
            {
                MyMainImage = value;
                UpdateBorderPadding();
            }
        }

        public TDDrawMode MainImageMode
        {
            get { return MyMainImageMode; }
            set { MyMainImageMode = value; }
        }

        public bool UseMainImage
        {
            get { return MyUseMainImage; }
            set
            {
                MyUseMainImage = value;
                UpdateBorderPadding();
            }
        }

        /// <summary>
        /// Whether a click on the program image opens the info window with InfoArgs.
        /// </summary>
        public bool UseMainButton
        {
            get { return MyUseMainButton; }
            set { MyUseMainButton = value; }
        }

        /// <summary>
        /// Background of the main area where no control covers it.
        /// </summary>
        public uint MainColor
        {
            get { return MyMainColor; }
            set { MyMainColor = value; }
        }

        /// <summary>
        /// What the info window shows for this program.
        /// </summary>
        public TDMainInfoArgs InfoArgs
        {
            get { return MyInfoArgs; }
            set { MyInfoArgs = value; }
        }

        /// <summary>
        /// Strip of tool symbols, ToolImageSize wide each; a tool's Symbol is its index.
        /// </summary>
        public TDDrawImage ToolImage
        {
            get { return MyToolImage; }
            set { MyToolImage = value; }
        }

        public Size ToolImageSize
        {
            get { return MyToolImageSize; }
            set
            {
                MyToolImageSize = value;
                UpdateBorderPadding();
            }
        }

        public bool UseButtonMinimum
        {
            get { return ShowButtonMinimize; }
            set { ShowButtonMinimize = value; }
        }

        public bool UseButtonMaximum
        {
            get { return ShowButtonMaximize; }
            set { ShowButtonMaximize = value; }
        }

        public bool UseButtonHelp
        {
            get { return MyShowButtonHelp; }
            set { MyShowButtonHelp = value; UpdateButtonRect(); }
        }

        public bool UseButtonApply
        {
            get { return MyShowButtonApply; }
            set { MyShowButtonApply = value; UpdateButtonRect(); }
        }

        /// <summary>
        /// Scroll position of the main pane, kept between 0 and the range less the view.
        /// </summary>
        public int ScrollMainPosX
        {
            get { return MyScrollMainPosX; }
            set
            {
                MyScrollMainPosX = value;
                UpdateScrollMain();
            }
        }

        public int ScrollMainPosY
        {
            get { return MyScrollMainPosY; }
            set
            {
                MyScrollMainPosY = value;
                UpdateScrollMain();
            }
        }

        /// <summary>
        /// Scroll range of the main pane: the full width of its content.
        /// </summary>
        public int ScrollMainMaxX
        {
            get { return MyScrollMainMaxX; }
            set
            {
                MyScrollMainMaxX = Math.Max(0, value);
                UpdateScrollMain();
            }
        }

        public int ScrollMainMaxY
        {
            get { return MyScrollMainMaxY; }
            set
            {
                MyScrollMainMaxY = Math.Max(0, value);
                UpdateScrollMain();
            }
        }

        public int ScrollSpliterPosX
        {
            get { return MyScrollSpliterPosX; }
            set
            {
                MyScrollSpliterPosX = value;
                UpdateScrollSpliter();
            }
        }

        public int ScrollSpliterPosY
        {
            get { return MyScrollSpliterPosY; }
            set
            {
                MyScrollSpliterPosY = value;
                UpdateScrollSpliter();
            }
        }

        public int ScrollSpliterMaxX
        {
            get { return MyScrollSpliterMaxX; }
            set
            {
                MyScrollSpliterMaxX = Math.Max(0, value);
                UpdateScrollSpliter();
            }
        }

        public int ScrollSpliterMaxY
        {
            get { return MyScrollSpliterMaxY; }
            set
            {
                MyScrollSpliterMaxY = Math.Max(0, value);
                UpdateScrollSpliter();
            }
        }

        #endregion

        #region 构造

        /// <summary>
        /// UseTitle shows the window text, UseTool the tool bar. UseScrollX and UseScrollY give the
        /// panes a horizontal and a vertical scroll bar. TitleWidth is the unzoomed room the title
        /// needs, which sets the minimum width together with the window buttons.
        /// </summary>
        public TDMainFrameControl(bool UseTitle, bool UseTool, bool UseScrollX, bool UseScrollY, int TitleWidth)
        {
            MyShowTitle = UseTitle;
            MyUseTool = UseTool;
            MyUseScrollX = UseScrollX;
            MyUseScrollY = UseScrollY;
            MyTitleWidth = TitleWidth;
            MyShowButtonHelp = true;
            MyShowButtonApply = true;

            MyUseMainImage = true;
            MyUseMainButton = true;
            MyMainImageMode = TDDrawMode.Alpha;
            MyInfoArgs = new TDMainInfoArgs(true);
            MyMainColor = 0xFFF8F8F8;

            MyToolList = new List<TDMainToolItem>();
            MyToolRectList = new List<Rectangle>();
            MyToolImageSize = TDGlobalSetting.ZoomSize(20, 20);
            MyToolPadding = TDGlobalSetting.ZoomInt32(4);
            MyToolDistance = TDGlobalSetting.ZoomInt32(2);
            MyToolEmptyWidth = TDGlobalSetting.ZoomInt32(9);

            MySpliterFactor = 0.3;
            MySpliterFactorLast = 0.3;
            MySpliterSize = TDGlobalSetting.ZoomInt32Min(7);

            MyScrollBarSize = TDGlobalSetting.ZoomSizeMin(12, 12);
            MyScrollMain = CreateScrollBar();
            MyScrollSpliter = CreateScrollBar();

            MyToolLineColor = 0xFFD0D0D0;
            MyToolTextDisableColor = 0xFFA8A8A8;
            MyToolHoverColor = 0xFFECF6EC;
            MyToolHoverBorderColor = 0xFFB4DCB4;
            MyToolPressColor = 0xFFC4E6C4;
            MyToolSelectColor = 0xFFD8F0D8;
            MyToolSelectHoverColor = 0xFFE4F6E4;
            MyToolSelectBorderColor = 0xFF8CC88C;
            MySpliterColor = 0xFFE8E8E8;
            MySpliterHoverColor = 0xFFD4E8D4;
            MyScrollBackColor = 0xFFF0F0F0;
            MyScrollSliderColor = 0xFFC8C8C8;
            MyScrollSliderHoverColor = 0xFF9CCC9C;

            UpdateBorderPadding();
        }

        private TDScrollBar CreateScrollBar()
        {
            TDScrollBar ScrollBar = new TDScrollBar();
            ScrollBar.Enabled = true;
            ScrollBar.BarSize = MyScrollBarSize;
            ScrollBar.SliderMinSize = TDGlobalSetting.ZoomSizeMin(20, 20);
            ScrollBar.WheelStepSize = TDGlobalSetting.ZoomSizeMin(20, 20);
            ScrollBar.PaintEvent += new TDScrollBar.PaintHandle(ScrollBar_PaintEvent);
            return ScrollBar;
        }

        #endregion

        #region 尺寸

        /// <summary>
        /// Height of the tool bar for symbols of the given height.
        /// </summary>
        protected static int GetToolHeight(int ImageHeight)
        {
            return Math.Max(ImageHeight, TDDrawFont.MenuFont.Height) + TDGlobalSetting.ZoomInt32(12);
        }

        /// <summary>
        /// The title bar grows to fit the program image; the tool bar lies between the title bar
        /// and the main area.
        /// </summary>
        protected override void UpdateBorderPadding()
        {
            MyCaptionHeight = GetCaptionHeight();
            if (MyUseMainImage && MyMainImage != null)
            {
                MyCaptionHeight = Math.Max(MyCaptionHeight, MyMainImage.Height + TDGlobalSetting.ZoomInt32(6));
            }
            base.UpdateBorderPadding();
            MyToolHeight = MyUseTool ? GetToolHeight(MyToolImageSize.Height) : 0;
            MyBorderPadding.Top += MyToolHeight;
            if (MyToolHeight > 0)
            {
                MyToolColorArray = TDDrawSurface.CreateLiniearColor(MyToolHeight, 0xFFFAFAFA, 0xFFEEEEEE);
            }
        }

        protected override Size GetMinimumSize()
        {
            return MinimumSize;
        }

        protected override int GetTitleLeft()
        {
            if (MyUseMainImage && MyMainImage != null)
            {
                return MyMainImageRect.Right + TDGlobalSetting.ZoomInt32(12);
            }
            return base.GetTitleLeft();
        }

        /// <summary>
        /// Lays out the splitter pane, the splitter and the main pane in the area inside the frame.
        /// </summary>
        protected override void ResizeClient()
        {
            MyLayoutBusy = true;
            if (MyUseMainImage && MyMainImage != null)
            {
                MyMainImageRect = new Rectangle(MyBorderWidth + TDGlobalSetting.ZoomInt32(4), (MyCaptionHeight - MyMainImage.Height) / 2, MyMainImage.Width, MyMainImage.Height);
            }
            else
            {
                MyMainImageRect = Rectangle.Empty;
            }
            UpdateToolWidth();
            Rectangle Area = MyClientRect;
            if (MySpliterControl != null)
            {
                int Free = Math.Max(0, Area.Width - MySpliterSize);
                int Width = (int)Math.Round(MySpliterFactor * Free);
                MySpliterPaneRect = new Rectangle(Area.X, Area.Y, Width, Area.Height);
                MySpliterRect = new Rectangle(Area.X + Width, Area.Y, MySpliterSize, Area.Height);
                MyMainPaneRect = new Rectangle(MySpliterRect.Right, Area.Y, Area.Right - MySpliterRect.Right, Area.Height);
                MySpliterViewRect = UpdateScrollBar(MyScrollSpliter, MySpliterPaneRect, ref MyScrollSpliterPosX, ref MyScrollSpliterPosY, MyScrollSpliterMaxX, MyScrollSpliterMaxY);
                MySpliterControl.Message(TDDrawMessage.WM_ReSize, new Rectangle(MyDisplayRect.X + MySpliterViewRect.X, MyDisplayRect.Y + MySpliterViewRect.Y, MySpliterViewRect.Width, MySpliterViewRect.Height));
            }
            else
            {
                MySpliterPaneRect = Rectangle.Empty;
                MySpliterRect = Rectangle.Empty;
                MyMainPaneRect = Area;
            }
            MyMainViewRect = UpdateScrollBar(MyScrollMain, MyMainPaneRect, ref MyScrollMainPosX, ref MyScrollMainPosY, MyScrollMainMaxX, MyScrollMainMaxY);
            ResizeMain();
            MyLayoutBusy = false;
        }

        /// <summary>
        /// The main control gets the main view. When MainMinimumSize is larger than the view, it
        /// keeps that size, is shifted by the scroll position and clipped to the view.
        /// </summary>
        protected void ResizeMain()
        {
            if (MyClientControl == null)
            {
                return;
            }
            Rectangle View = MyMainViewRect;
            int Width = Math.Max(View.Width, MyMainMinimumSize.Width);
            int Height = Math.Max(View.Height, MyMainMinimumSize.Height);
            MyMainClip = Width > View.Width || Height > View.Height;
            int PosX = MyDisplayRect.X + View.X;
            int PosY = MyDisplayRect.Y + View.Y;
            if (MyMainClip)
            {
                MyClientControl.Message(TDDrawMessage.WM_ClipSize, new TDClipRectangle(PosX, PosY, View.Width, View.Height,
                    PosX - MyScrollMainPosX, PosY - MyScrollMainPosY, Width, Height));
            }
            else
            {
                MyClientControl.Message(TDDrawMessage.WM_ReSize, new Rectangle(PosX, PosY, View.Width, View.Height));
            }
        }

        /// <summary>
        /// The bars always keep their room on the enabled sides, so the view does not change size
        /// when the content grows past it. Returns the view and clamps the position.
        /// </summary>
        protected Rectangle UpdateScrollBar(TDScrollBar ScrollBar, Rectangle Pane, ref int PosX, ref int PosY, int MaxX, int MaxY)
        {
            Rectangle View = Pane;
            if (MyUseScrollY)
            {
                View.Width = Math.Max(0, View.Width - MyScrollBarSize.Width);
            }
            if (MyUseScrollX)
            {
                View.Height = Math.Max(0, View.Height - MyScrollBarSize.Height);
            }
            ScrollBar.SetClientRect(View);
            ScrollBar.SetVBarRect(View.Right, View.Y, MyUseScrollY ? MyScrollBarSize.Width : 0, MyUseScrollY ? View.Height : 0);
            ScrollBar.SetHBarRect(View.X, View.Bottom, MyUseScrollX ? View.Width : 0, MyUseScrollX ? MyScrollBarSize.Height : 0);
            ScrollBar.SetSize(false, MyUseScrollX ? MaxX : 0, MyUseScrollY ? MaxY : 0);
            ScrollBar.Int32PosX = PosX;
            ScrollBar.Int32PosY = PosY;
            ScrollBar.Update();
            PosX = ScrollBar.Int32PosX;
            PosY = ScrollBar.Int32PosY;
            return View;
        }

        /// <summary>
        /// After a new main position or range: clamps the position, moves a clipped main control
        /// and redraws the bars.
        /// </summary>
        protected void UpdateScrollMain()
        {
            int OldX = MyScrollMainPosX;
            int OldY = MyScrollMainPosY;
            MyMainViewRect = UpdateScrollBar(MyScrollMain, MyMainPaneRect, ref MyScrollMainPosX, ref MyScrollMainPosY, MyScrollMainMaxX, MyScrollMainMaxY);
            if (MyLayoutBusy)
            {
                return;
            }
            if (MyMainClip && (OldX != MyScrollMainPosX || OldY != MyScrollMainPosY))
            {
                ResizeMain();
            }
            PaintScrollBar();
        }

        protected void UpdateScrollSpliter()
        {
            MySpliterViewRect = UpdateScrollBar(MyScrollSpliter, MySpliterPaneRect, ref MyScrollSpliterPosX, ref MyScrollSpliterPosY, MyScrollSpliterMaxX, MyScrollSpliterMaxY);
            if (MyLayoutBusy)
            {
                return;
            }
            PaintScrollBar();
        }

        /// <summary>
        /// Redraws the frame, which includes the bars, once it is on a device.
        /// </summary>
        protected void PaintScrollBar()
        {
            if (!MyUseScrollX && !MyUseScrollY)
            {
                return;
            }
            PaintFrame();
        }

        /// <summary>
        /// After the title bar or tool bar changed height, for example for a new MainImage.
        /// </summary>
        public void UpdateBorder()
        {
            UpdateBorderPadding();
            OnResize();
        }

        /// <summary>
        /// Lays out the splitter again, after SpliterFactor changed.
        /// </summary>
        public void UpdateSlider()
        {
            ResizeClient();
        }

        /// <summary>
        /// Works out both scroll bars again from the current ranges.
        /// </summary>
        public void UpdateScroll()
        {
            MyLayoutBusy = true;
            UpdateScrollSpliter();
            UpdateScrollMain();
            MyLayoutBusy = false;
            if (MyMainClip)
            {
                ResizeMain();
            }
        }

        #endregion

        #region 自动滚动

        /// <summary>
        /// Switches the timer that scrolls the main pane, or the splitter pane with Spliter set, by
        /// the amounts of UpdateAutoScroll every Interval milliseconds.
        /// </summary>
        public void InstallAutoScroll(bool Enabled, bool Spliter, int Interval)
        {
            if (!Enabled)
            {
                if (MyAutoScrollTimer != null)
                {
                    MyAutoScrollTimer.Enabled = false;
                }
                return;
            }
            if (MyAutoScrollTimer == null)
            {
                MyAutoScrollTimer = new Timer();
                MyAutoScrollTimer.Tick += new EventHandler(AutoScrollTimer_Tick);
            }
            MyAutoScrollSpliter = Spliter;
            if (Interval < 1)
            {
                Interval = 1;
            }
            // A running timer is not restarted, so moving the mouse does not delay the next step.
            if (MyAutoScrollTimer.Interval != Interval)
            {
                MyAutoScrollTimer.Interval = Interval;
            }
            if (!MyAutoScrollTimer.Enabled)
            {
                MyAutoScrollTimer.Enabled = true;
            }
        }

        public void UpdateAutoScroll(int ScrollX, int ScrollY)
        {
            MyAutoScrollX = ScrollX;
            MyAutoScrollY = ScrollY;
        }

        private void AutoScrollTimer_Tick(object sender, EventArgs e)
        {
            if (MyAutoScrollSpliter)
            {
                int OldX = MyScrollSpliterPosX;
                int OldY = MyScrollSpliterPosY;
                MyScrollSpliterPosX += MyAutoScrollX;
                MyScrollSpliterPosY += MyAutoScrollY;
                UpdateScrollSpliter();
                if ((OldX != MyScrollSpliterPosX || OldY != MyScrollSpliterPosY) && MySpliterControl != null)
                {
                    MySpliterControl.DrawControl();
                }
            }
            else
            {
                int OldX = MyScrollMainPosX;
                int OldY = MyScrollMainPosY;
                MyScrollMainPosX += MyAutoScrollX;
                MyScrollMainPosY += MyAutoScrollY;
                UpdateScrollMain();
                if ((OldX != MyScrollMainPosX || OldY != MyScrollMainPosY) && MyClientControl != null)
                {
                    MyClientControl.DrawControl();
                }
            }
        }

        #endregion

        #region 工具

        /// <summary>
        /// Width of a tool that shows a symbol.
        /// </summary>
        private int GetImageToolWidth()
        {
            return MyToolImageSize.Width + MyToolPadding * 2;
        }

        private TDMainToolItem AddTool(bool UseClick, bool UseSelect, int Width, int ID, int Symbol, int GroupID, string Text, uint TextColor, string TipText)
        {
            int TextWidth = Text == null ? 0 : MyFont.GetTextWidth(Text);
            TDMainToolItem Item = new TDMainToolItem(UseClick, UseSelect, Width, ID, Symbol, GroupID, Text, TextWidth, TextColor, TipText);
            MyToolList.Add(Item);
            return Item;
        }

        /// <summary>
        /// A gap with a separator line.
        /// </summary>
        public TDMainToolItem AddToolEmpty()
        {
            return AddTool(false, false, MyToolEmptyWidth, -1, -1, -1, null, 0, null);
        }

        /// <summary>
        /// A tool showing symbol Symbol of ToolImage. UseClick false makes it a display only,
        /// UseSelect makes a click toggle Select.
        /// </summary>
        public TDMainToolItem AddToolImageButton(bool UseClick, bool UseSelect, int ID, int Symbol, string TipText)
        {
            return AddTool(UseClick, UseSelect, GetImageToolWidth(), ID, Symbol, -1, null, 0, TipText);
        }

        public TDMainToolItem AddToolImageTextButton(bool UseClick, bool UseSelect, int ID, int Symbol, string Text, uint TextColor)
        {
            return AddToolImageTextButton(UseClick, UseSelect, ID, Symbol, Text, TextColor, null);
        }

        /// <summary>
        /// A tool showing a symbol with a text right of it.
        /// </summary>
        public TDMainToolItem AddToolImageTextButton(bool UseClick, bool UseSelect, int ID, int Symbol, string Text, uint TextColor, string TipText)
        {
            return AddTool(UseClick, UseSelect, GetImageToolWidth() + MyToolPadding, ID, Symbol, -1, Text, TextColor, TipText);
        }

        /// <summary>
        /// A tool showing a text only.
        /// </summary>
        public TDMainToolItem AddToolTextButton(bool UseClick, bool UseSelect, int ID, string Text, uint TextColor, string TipText)
        {
            return AddTool(UseClick, UseSelect, MyToolPadding * 2, ID, -1, -1, Text, TextColor, TipText);
        }

        /// <summary>
        /// A selectable symbol tool of a group: selecting it clears the others of the group.
        /// </summary>
        public TDMainToolItem AddToolImageGroupButton(int ID, int Symbol, int GroupID, string TipText)
        {
            return AddTool(true, true, GetImageToolWidth(), ID, Symbol, GroupID, null, 0, TipText);
        }

        public TDMainToolItem AddToolImageTextGroupButton(bool UseClick, bool UseSelect, int ID, int Symbol, int GroupID, string Text, uint TextColor, string TipText)
        {
            return AddTool(UseClick, UseSelect, GetImageToolWidth() + MyToolPadding, ID, Symbol, GroupID, Text, TextColor, TipText);
        }

        /// <summary>
        /// New text of a text tool; its width follows the text.
        /// </summary>
        public void UpdateToolText(TDMainToolItem Item, string Text)
        {
            int TextWidth = Text == null ? 0 : MyFont.GetTextWidth(Text);
            Item.Width += TextWidth - Item.TextWidth;
            Item.TextWidth = TextWidth;
            Item.Text = Text;
        }

        /// <summary>
        /// New text of a symbol and text tool; its width follows the text.
        /// </summary>
        public void UpdateToolImageText(TDMainToolItem Item, string Text)
        {
            UpdateToolText(Item, Text);
        }

        /// <summary>
        /// Places the visible tools from left to right. A tool that does not fit into the window
        /// gets an empty rectangle, so it is neither drawn nor hit.
        /// </summary>
        public void UpdateToolWidth()
        {
            MyToolRectList.Clear();
            int Left = MyBorderWidth + MyToolDistance;
            int PosX = Left;
            int PosY = MyCaptionHeight + TDGlobalSetting.ZoomInt32(3);
            int Height = MyToolHeight - TDGlobalSetting.ZoomInt32(6);
            int Right = MyWidth - MyBorderWidth;
            foreach (TDMainToolItem Item in MyToolList)
            {
                if (!Item.Visible || MyToolHeight == 0)
                {
                    MyToolRectList.Add(Rectangle.Empty);
                    continue;
                }
                if (MyWidth > 0 && PosX + Item.Width > Right)
                {
                    MyToolRectList.Add(Rectangle.Empty);
                }
                else
                {
                    MyToolRectList.Add(new Rectangle(PosX, PosY, Item.Width, Height));
                }
                PosX += Item.Width + MyToolDistance;
            }
            MyToolWidth = PosX - Left;
        }

        /// <summary>
        /// Width all visible tools need.
        /// </summary>
        public int GetToolWidth()
        {
            UpdateToolWidth();
            return MyToolWidth;
        }

        /// <summary>
        /// Cuts the tools to the window width again and shows the tool bar.
        /// </summary>
        public void UpdateToolClip()
        {
            UpdateToolWidth();
            PaintFrame();
        }

        /// <summary>
        /// Selects the tool with ID and clears the other tools of the group.
        /// </summary>
        public void SelectGroupButton(int ID, int GroupID)
        {
            foreach (TDMainToolItem Item in MyToolList)
            {
                if (Item.GroupID == GroupID)
                {
                    Item.Select = Item.ID == ID;
                }
            }
        }

        /// <summary>
        /// Forgets the tool under the mouse, for example after a click opened a dialog.
        /// </summary>
        public void ResetToolHover()
        {
            MyToolHover = null;
            MyToolPress = null;
            HideTipText();
        }

        private TDMainToolItem GetToolItem(Point Location)
        {
            for (int i = 0; i < MyToolList.Count && i < MyToolRectList.Count; i++)
            {
                if (MyToolRectList[i].Contains(Location))
                {
                    return MyToolList[i];
                }
            }
            return null;
        }

        private Rectangle GetToolRect(TDMainToolItem Item)
        {
            int Index = MyToolList.IndexOf(Item);
            return Index == -1 || Index >= MyToolRectList.Count ? Rectangle.Empty : MyToolRectList[Index];
        }

        private static bool IsToolClickable(TDMainToolItem Item)
        {
            return Item != null && Item.UseClick && Item.Enabled;
        }

        private void RaiseToolClickEvent(bool Down, TDMainToolItem Item)
        {
            if (ToolClickEvent != null)
            {
                ToolClickEvent(Down, Item, Item.ID);
            }
        }

        /// <summary>
        /// A released click: a group tool becomes the selected one of its group, any other
        /// selectable tool toggles.
        /// </summary>
        private void ClickTool(TDMainToolItem Item)
        {
            if (Item.UseSelect)
            {
                if (Item.GroupID >= 0)
                {
                    SelectGroupButton(Item.ID, Item.GroupID);
                }
                else
                {
                    Item.Select = !Item.Select;
                }
            }
            PaintFrame();
            RaiseToolClickEvent(false, Item);
        }

        #endregion

        #region 窗口

        internal override void WindowOpen()
        {
            // The windows set UseModal to keep input out until they are open; a handler that
            // needs it longer (TDFontWindow) sets it again.
            if (MyDevice != null)
            {
                MyDevice.UseModal = false;
            }
            if (OpenEvent != null)
            {
                OpenEvent();
            }
        }

        internal override void WindowClose()
        {
            InstallAutoScroll(false, false, 0);
            ResetToolHover();
            base.WindowClose();
        }

        protected override void OnClipboardChanged()
        {
            if (ClipboardEvent != null)
            {
                ClipboardEvent();
            }
        }

        /// <summary>
        /// Sets a new default InfoArgs.
        /// </summary>
        public void ResetMainInfo()
        {
            MyInfoArgs = new TDMainInfoArgs(true);
        }

        private bool IsMainButton(Point Location)
        {
            return MyUseMainButton && MyUseMainImage && MyMainImage != null && MyMainImageRect.Contains(Location);
        }

        /// <summary>
        /// The program image opens the info window; a restart asked for there closes this window.
        /// </summary>
        private void ClickMainButton()
        {
            TDMainInfoWindow.ShowDialog(MyInfoArgs);
            if (TDGlobalSetting.UseRestart && MyDevice != null)
            {
                MyDevice.CloseWindow();
            }
        }

        #endregion

        #region 鼠标

        /// <summary>
        /// The scroll bar whose bar or slider lies under the mouse, or null.
        /// </summary>
        private TDScrollBar GetScrollBar()
        {
            if (IsScrollField(MyScrollMain.MouseField))
            {
                return MyScrollMain;
            }
            if (MySpliterControl != null && IsScrollField(MyScrollSpliter.MouseField))
            {
                return MyScrollSpliter;
            }
            return null;
        }

        private static bool IsScrollField(TDScrollField Field)
        {
            return Field == TDScrollField.VBar || Field == TDScrollField.HBar || Field == TDScrollField.VSlider || Field == TDScrollField.HSlider;
        }

        private void ScrollBar_PaintEvent(TDScrollBar ScrollBar, TDScrollPaintType PaintType)
        {
            if (ScrollBar == MyScrollMain)
            {
                if (MyScrollMainPosX != ScrollBar.Int32PosX || MyScrollMainPosY != ScrollBar.Int32PosY)
                {
                    MyScrollMainPosX = ScrollBar.Int32PosX;
                    MyScrollMainPosY = ScrollBar.Int32PosY;
                    if (MyMainClip)
                    {
                        ResizeMain();
                    }
                    if (MyClientControl != null)
                    {
                        MyClientControl.DrawControl();
                    }
                }
            }
            else
            {
                if (MyScrollSpliterPosX != ScrollBar.Int32PosX || MyScrollSpliterPosY != ScrollBar.Int32PosY)
                {
                    MyScrollSpliterPosX = ScrollBar.Int32PosX;
                    MyScrollSpliterPosY = ScrollBar.Int32PosY;
                    if (MySpliterControl != null)
                    {
                        MySpliterControl.DrawControl();
                    }
                }
            }
            if (!MyLayoutBusy)
            {
                PaintFrame();
            }
        }

        protected override void OnMouseMove(bool Activated)
        {
            Point Location = MyMouseLocation;
            MyScrollMain.MouseMove(Location);
            MyScrollSpliter.MouseMove(Location);
            TDScrollBar ScrollBar = GetScrollBar();
            TDMainToolItem Tool = ScrollBar == null ? GetToolItem(Location) : null;
            bool Spliter = ScrollBar == null && Tool == null && MySpliterControl != null && MySpliterRect.Contains(Location);
            bool MainButton = ScrollBar == null && Tool == null && !Spliter && IsMainButton(Location);
            bool Paint = false;
            if (Tool != MyToolHover)
            {
                Paint = IsToolClickable(Tool) || IsToolClickable(MyToolHover);
                MyToolHover = Tool;
                if (Tool != null && Tool.TipText != null)
                {
                    ShowTipText(Tool.TipText, GetToolRect(Tool));
                }
                else
                {
                    HideTipText();
                }
            }
            if (Spliter != MySpliterHover)
            {
                MySpliterHover = Spliter;
                Paint = true;
            }
            if (MainButton != MyMainButtonHover)
            {
                MyMainButtonHover = MainButton;
                Paint = true;
            }
            if (ScrollBar == null && Tool == null && !Spliter && !MainButton)
            {
                if (Paint)
                {
                    PaintFrame();
                }
                base.OnMouseMove(Activated || Paint);
                return;
            }
            // Over one of the frame's own parts the window button hover ends.
            if (MyHoverField != TDWindowFieldType.Nothing)
            {
                Paint |= IsButton(MyHoverField);
                MyHoverField = TDWindowFieldType.Nothing;
            }
            if (MyDevice != null)
            {
                if (Spliter)
                {
                    MyDevice.Cursor = Cursors.VSplit;
                }
                else if (MainButton || IsToolClickable(Tool))
                {
                    MyDevice.Cursor = Cursors.Hand;
                }
                else
                {
                    MyDevice.Cursor = Cursors.Default;
                }
            }
            if (Paint)
            {
                PaintFrame();
            }
        }

        protected override void OnMouseLeave()
        {
            // The bars keep no surface of their own (the frame draws them), so their hover is
            // cleared here instead of through TDScrollBar.MouseLeave, which draws.
            bool Paint = IsScrollField(MyScrollMain.MouseField) || IsScrollField(MyScrollSpliter.MouseField);
            if (MyScrollPress == null)
            {
                MyScrollMain.MouseField = TDScrollField.Nothing;
                MyScrollSpliter.MouseField = TDScrollField.Nothing;
            }
            if (MyToolPress == null && !MySpliterPress && !MyMainButtonPress)
            {
                Paint |= MyToolHover != null || MySpliterHover || MyMainButtonHover;
                MyToolHover = null;
                MySpliterHover = false;
                MyMainButtonHover = false;
            }
            if (Paint)
            {
                PaintFrame();
            }
            base.OnMouseLeave();
        }

        protected override void OnMouseDown(MouseButtons Button)
        {
            if (Button != MouseButtons.Left)
            {
                return;
            }
            Point Location = MyMouseLocation;
            TDScrollBar ScrollBar = GetScrollBar();
            if (ScrollBar != null)
            {
                HideTipText();
                MyScrollPress = ScrollBar;
                MyScrollPressX = ScrollBar.MouseField == TDScrollField.HBar || ScrollBar.MouseField == TDScrollField.HSlider;
                ScrollBar.MouseDown(Location);
                if (ScrollBar == MyScrollMain && ScrollMainEvent != null)
                {
                    ScrollMainEvent(true, MyScrollPressX, MyScrollPressX ? MyScrollMainPosX : MyScrollMainPosY);
                }
                return;
            }
            if (MyToolHover != null)
            {
                HideTipText();
                if (IsToolClickable(MyToolHover))
                {
                    MyToolPress = MyToolHover;
                    PaintFrame();
                    RaiseToolClickEvent(true, MyToolPress);
                }
                return;
            }
            if (MySpliterHover)
            {
                MySpliterPress = true;
                MySpliterMoved = false;
                MySpliterRefPos = MySpliterRect.X - Location.X;
                return;
            }
            if (MyMainButtonHover)
            {
                MyMainButtonPress = true;
                return;
            }
            base.OnMouseDown(Button);
        }

        protected override void OnMouseMoveDown()
        {
            Point Location = MyMouseLocation;
            if (MyScrollPress != null)
            {
                MyScrollPress.MouseMoveDown(Location);
                return;
            }
            if (MyToolPress != null)
            {
                // The pressed look follows whether the mouse is still on the tool.
                TDMainToolItem Tool = GetToolItem(Location);
                if ((Tool == MyToolPress) != (MyToolHover == MyToolPress))
                {
                    MyToolHover = Tool;
                    PaintFrame();
                }
                return;
            }
            if (MySpliterPress)
            {
                MoveSpliter(Location.X + MySpliterRefPos);
                return;
            }
            if (MyMainButtonPress)
            {
                return;
            }
            base.OnMouseMoveDown();
        }

        protected override void OnMouseUp(MouseButtons Button)
        {
            if (Button != MouseButtons.Left)
            {
                return;
            }
            Point Location = MyMouseLocation;
            if (MyScrollPress != null)
            {
                TDScrollBar ScrollBar = MyScrollPress;
                MyScrollPress = null;
                ScrollBar.MouseUp(Location);
                if (ScrollBar == MyScrollMain && ScrollMainEvent != null)
                {
                    ScrollMainEvent(false, MyScrollPressX, MyScrollPressX ? MyScrollMainPosX : MyScrollMainPosY);
                }
                PaintFrame();
                return;
            }
            if (MyToolPress != null)
            {
                TDMainToolItem Item = MyToolPress;
                MyToolPress = null;
                MyToolHover = GetToolItem(Location);
                if (MyToolHover == Item)
                {
                    ClickTool(Item);
                }
                else
                {
                    PaintFrame();
                }
                return;
            }
            if (MySpliterPress)
            {
                MySpliterPress = false;
                if (!MySpliterMoved)
                {
                    ToggleSpliter();
                }
                return;
            }
            if (MyMainButtonPress)
            {
                MyMainButtonPress = false;
                if (IsMainButton(Location))
                {
                    MyMainButtonHover = false;
                    PaintFrame();
                    ClickMainButton();
                }
                return;
            }
            base.OnMouseUp(Button);
        }

        /// <summary>
        /// Drags the splitter to PosX, at most to the edges of the area.
        /// </summary>
        private void MoveSpliter(int PosX)
        {
            int Free = MyClientRect.Width - MySpliterSize;
            if (Free <= 0)
            {
                return;
            }
            PosX = Math.Max(MyClientRect.X, Math.Min(MyClientRect.X + Free, PosX));
            if (PosX == MySpliterRect.X)
            {
                return;
            }
            MySpliterMoved = true;
            MySpliterFactor = (double)(PosX - MyClientRect.X) / Free;
            ResizeClient();
            DrawControl();
        }

        /// <summary>
        /// A click on the splitter closes the splitter pane, the next one opens it at the factor
        /// it had.
        /// </summary>
        private void ToggleSpliter()
        {
            if (MySpliterFactor > 0)
            {
                MySpliterFactorLast = MySpliterFactor;
                MySpliterFactor = 0;
            }
            else
            {
                MySpliterFactor = MySpliterFactorLast > 0 ? MySpliterFactorLast : 0.3;
            }
            ResizeClient();
            DrawControl();
        }

        #endregion

        #region 绘制

        protected override void OnPaint()
        {
            PaintCaption();
            PaintMainImage();
            PaintTools();
            PaintBorder();
            PaintButtons();
            PaintPane(MyClientControl, MyMainPaneRect, MyMainViewRect, MyScrollMain);
            if (MySpliterControl != null)
            {
                PaintPane(MySpliterControl, MySpliterPaneRect, MySpliterViewRect, MyScrollSpliter);
                PaintSpliter();
            }
        }

        private void PaintMainImage()
        {
            if (!MyUseMainImage || MyMainImage == null)
            {
                return;
            }
            if (MyMainButtonHover && MyUseMainButton)
            {
                int Space = TDGlobalSetting.ZoomInt32(2);
                FillRectangleRound(MyMainImageRect.X - Space, MyMainImageRect.Y - Space, MyMainImageRect.Width + Space * 2, MyMainImageRect.Height + Space * 2,
                    TDGlobalSetting.ZoomInt32(4), TDGlobalSetting.ZoomInt32(4), MyButtonHoverColor);
            }
            DrawImageAlpha(MyMainImage, MyMainImageRect.X, MyMainImageRect.Y);
        }

        private void PaintTools()
        {
            if (MyToolHeight == 0)
            {
                return;
            }
            DrawLineXColorArray(0, MyCaptionHeight, MyWidth, MyToolColorArray);
            DrawLineX(0, MyCaptionHeight + MyToolHeight - 1, MyWidth, MyToolLineColor);
            UpdateToolWidth();
            for (int i = 0; i < MyToolList.Count && i < MyToolRectList.Count; i++)
            {
                if (MyToolRectList[i].Width > 0)
                {
                    PaintTool(MyToolList[i], MyToolRectList[i]);
                }
            }
        }

        /// <summary>
        /// A gap draws a separator line. A tool draws its state (selected, hover, pressed) as a
        /// rounded field, then its symbol and text; a disabled tool draws them pale.
        /// </summary>
        private void PaintTool(TDMainToolItem Item, Rectangle Rect)
        {
            if (Item.Symbol < 0 && Item.Text == null)
            {
                DrawLineY(Rect.X + Rect.Width / 2, Rect.Y + TDGlobalSetting.ZoomInt32(2), Rect.Height - TDGlobalSetting.ZoomInt32(4), MyToolLineColor);
                return;
            }
            bool Hover = IsToolClickable(Item) && MyToolHover == Item;
            bool Press = Hover && MyToolPress == Item;
            uint BackColor = 0;
            uint BorderColor = 0;
            if (Press)
            {
                BackColor = MyToolPressColor;
                BorderColor = MyToolSelectBorderColor;
            }
            else if (Item.Select)
            {
                BackColor = Hover ? MyToolSelectHoverColor : MyToolSelectColor;
                BorderColor = MyToolSelectBorderColor;
            }
            else if (Hover)
            {
                BackColor = MyToolHoverColor;
                BorderColor = MyToolHoverBorderColor;
            }
            int Round = TDGlobalSetting.ZoomInt32(4);
            if (BackColor != 0)
            {
                FillRectangleRound(Rect.X, Rect.Y, Rect.Width, Rect.Height, Round, Round, BackColor);
                DrawRectangleRoundSize(Rect.X, Rect.Y, Rect.Width, Rect.Height, Round, Round, 1, BorderColor);
            }
            int PosX = Rect.X + MyToolPadding;
            if (Item.Symbol >= 0)
            {
                if (MyToolImage != null)
                {
                    DrawImageAlpha(Item.Enabled, PosX, Rect.Y + (Rect.Height - MyToolImageSize.Height) / 2,
                        MyToolImageSize.Width, MyToolImageSize.Height, MyToolImage, MyToolImageSize.Width * Item.Symbol, 0);
                }
                PosX += MyToolImageSize.Width + MyToolPadding;
            }
            if (Item.Text != null && Item.TextWidth > 0)
            {
                DrawTextLine(MyFont, Item.Text, PosX, Rect.Y + (Rect.Height - MyFont.Height) / 2, Item.TextWidth,
                    Item.Enabled ? Item.TextColor : MyToolTextDisableColor);
            }
        }

        /// <summary>
        /// Fills a pane without control and draws the scroll bar tracks, with a slider where the
        /// content is larger than the view.
        /// </summary>
        private void PaintPane(TDDrawControl Control, Rectangle Pane, Rectangle View, TDScrollBar ScrollBar)
        {
            if (Control == null)
            {
                FillRectangle(View.X, View.Y, View.Width, View.Height, MyMainColor);
            }
            if (MyUseScrollY)
            {
                FillRectangle(View.Right, Pane.Y, Pane.Right - View.Right, Pane.Height, MyScrollBackColor);
            }
            if (MyUseScrollX)
            {
                FillRectangle(Pane.X, View.Bottom, Pane.Width, Pane.Bottom - View.Bottom, MyScrollBackColor);
            }
            int Space = TDGlobalSetting.ZoomInt32Min(2);
            int Round = TDGlobalSetting.ZoomInt32(3);
            if (ScrollBar.VisibleVBar)
            {
                Rectangle Rect = ScrollBar.VSliderRect;
                bool Hover = ScrollBar.MouseField == TDScrollField.VSlider;
                FillRectangleRound(Rect.X + Space, Rect.Y + Space, Rect.Width - Space * 2, Rect.Height - Space * 2, Round, Round,
                    Hover ? MyScrollSliderHoverColor : MyScrollSliderColor);
            }
            if (ScrollBar.VisibleHBar)
            {
                Rectangle Rect = ScrollBar.HSliderRect;
                bool Hover = ScrollBar.MouseField == TDScrollField.HSlider;
                FillRectangleRound(Rect.X + Space, Rect.Y + Space, Rect.Width - Space * 2, Rect.Height - Space * 2, Round, Round,
                    Hover ? MyScrollSliderHoverColor : MyScrollSliderColor);
            }
        }

        /// <summary>
        /// The splitter with a grip of three dots in its middle.
        /// </summary>
        private void PaintSpliter()
        {
            FillRectangle(MySpliterRect.X, MySpliterRect.Y, MySpliterRect.Width, MySpliterRect.Height, MySpliterHover ? MySpliterHoverColor : MySpliterColor);
            int Dot = Math.Max(2, MySpliterSize / 3);
            int PosX = MySpliterRect.X + (MySpliterRect.Width - Dot) / 2;
            int PosY = MySpliterRect.Y + MySpliterRect.Height / 2 - Dot * 3;
            for (int i = 0; i < 3; i++)
            {
                FillRectangle(PosX, PosY + i * Dot * 2, Dot, Dot, MyToolSelectBorderColor);
            }
        }

        #endregion
    }
}
