/*
 * Draws and drives a pair of scroll bars, with optional arrow buttons, for a host that owns the
 * mouse events, the drawing surface and the scrolled content. The host sets the content size with
 * SetSize and either the client and bar rectangles directly or one overlapped rectangle, then
 * calls Update, which clamps the offsets and recomputes bar visibility and slider geometry;
 * DrawBar then paints onto Surface, shifted by SetSurfacePos. MouseMove, MouseDown, MouseMoveDown,
 * MouseUp, MouseLeave, the wheel methods and RunAutoScroll share MyMouseField, MyMouseDown and
 * MyMouseLocation, and they move MyPosX and MyPosY. When the offset or the hover state changes,
 * PaintEvent asks the host to repaint, and a WinForms timer repeats button steps and edge
 * auto-scroll at a rising rate. Nothing reacts while Enabled is false.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using TDDraw;

namespace TDDrawUser {
    public class TDScrollBar {
        /// <summary>
        /// The handler receives this bar and the reason for the repaint: Scroll for direct dragging
        /// or clicking, Time for timer-driven steps, and Hover for hover or press changes. The
        /// class only draws the bars, so the host must redraw the scrolled content itself.
        /// </summary>
        public delegate void PaintHandle(TDScrollBar ScrollBar, TDScrollPaintType PaintType);
        /// <summary>
        /// Raised only from SetCursor, which runs when MouseMove finds the mouse in a new field
        /// other than Client.
        /// </summary>
        public delegate void CursorHandle(Cursor Cursor);
        /// <summary>
        /// Carries a text and a rectangle. In the code here SetTipText always passes null text and
        /// a zero rectangle.
        /// </summary>
        public delegate void TipTextHandle(string Text, int PosX, int PosY, int Width, int Height);
        public event PaintHandle PaintEvent;//绘制事件
        public event CursorHandle CursorEvent;//鼠标事件
        public event TipTextHandle TipTextEvent;//提示文本事件
        //状态
        public bool Enabled { get; set; }//使用
        /// <summary>
        /// The left button is disabled at the left edge (PosX 0) and whenever the content is no
        /// wider than the client rectangle.
        /// </summary>
        public bool ButtonLeftEnabled {
            get {
                if (MyPosX == 0) return false;
                if (MyWidth <= MyClientRect.Width) return false;
                return true;
            }
        }
        /// <summary>
        /// The right button is disabled when the view's right edge equals the content width
        /// exactly. This depends on MyPosX staying clamped to at most MyWidth minus the client
        /// width, which SetPosX, GetPosX and Update all enforce.
        /// </summary>
        public bool ButtonRightEnabled {
            get {
                if (MyPosX + MyClientRect.Width == MyWidth) return false;
                if (MyWidth <= MyClientRect.Width) return false;
                return true;
            }
        }
        /// <summary>
        /// This is the vertical counterpart of ButtonLeftEnabled: it is false at PosY 0 or when the
        /// content is no taller than the client.
        /// </summary>
        public bool ButtonTopEnabled {
            get {
                if (MyPosY == 0) return false;
                if (MyHeight <= MyClientRect.Height) return false;
                return true;
            }
        }
        /// <summary>
        /// This is the vertical counterpart of ButtonRightEnabled. The bottom edge of the view must
        /// land exactly on MyHeight.
        /// </summary>
        public bool ButtonBottomEnabled {
            get {
                if (MyPosY + MyClientRect.Height == MyHeight) return false;
                if (MyHeight <= MyClientRect.Height) return false;
                return true;
            }
        }
        //样式
        public bool UseOverlapped { get; set; }//使用重叠模式，被滚动区域不需要让开滚动条
        public bool UseBarVLeft { get; set; }//纵向滚动条在左侧，默认右侧
        public bool UseBarHTop { get; set; }//横向滚动条在顶部，默认底部
        public bool UseButton { get; set; }//使用按钮
        private bool MyUseAutoScroll;
        /// <summary>
        /// Turning this on creates the timer that both edge auto-scroll and held-button repeat
        /// depend on. RunTimer does nothing while it is off, so arrow buttons then step only once
        /// per click.
        /// </summary>
        public bool UseAutoScroll {
            get { return MyUseAutoScroll; }
            set {
                // A repeated assignment of the same value returns here, so setting true twice
                // neither creates a second timer nor subscribes Timer_Tick twice.
                if (MyUseAutoScroll == value) return;
                MyUseAutoScroll = value;
                if (value) {
                    // The timer is only ever started through RunTimer, which sets the interval to
                    // 180 first, so this 100 never governs a tick.
                    MyTimer = new Timer();
                    MyTimer.Tick += new EventHandler(Timer_Tick);
                    MyTimer.Interval = 100;
                } else {
                    // Turning the option off stops any running repeat and drops the timer. After
                    // that, RunTimer and StopTimer return at once, and StopAutoScroll checks for
                    // null.
                    MyTimer.Enabled = false;
                    MyTimer.Tick -= new EventHandler(Timer_Tick);
                    MyTimer = null;
                }
            }
        }//使用自动滚动，超出ClientRect
        public bool VisibleVBar { get { return MyVisibleVBar; } }//显示纵向滚动条
        public bool VisibleHBar { get { return MyVisibleHBar; } }//显示横向滚动条
        /// <summary>
        /// This is true also when the sizes are equal, whereas Update shows the vertical bar only
        /// when the content is strictly taller. The property ignores the bar rectangles.
        /// </summary>
        public bool UseVBar { get { if (MyClientRect.Height <= MyHeight) return true; else return false; } }//使用纵向（垂直）滚动条
        public bool UseHBar { get { if (MyClientRect.Width <= MyWidth) return true; else return false; } }//使用横向（水平）滚动条
        //属性(不重绘)
        public Size BarSize { get; set; }//滚动条大小
        /// <summary>
        /// The width is used for the left and right buttons and the height for the top and bottom
        /// ones; the other side of each button comes from BarSize. These properties cause no
        /// repaint and take effect at the next layout.
        /// </summary>
        public Size ButtonSize { get; set; }//按钮大小
        /// <summary>
        /// The width is added or subtracted per left/right click or timer tick, and the height per
        /// top/bottom one.
        /// </summary>
        public Size ButtonStepSize { get; set; }//按钮步长
        /// <summary>
        /// Multiplied by the Delta passed to MouseWheelX or MouseWheelY, so with a height of 40 and
        /// a Delta of -3 the view moves up by 120 before clamping.
        /// </summary>
        public Size WheelStepSize { get; set; }//滚轮步长
        /// <summary>
        /// This is a band inside ClientRect. Holding the button in the client and moving into this
        /// band (or past it) starts edge auto-scroll.
        /// </summary>
        public Padding AutoScrollPadding { get; set; }//自动滚动边距
        //状态
        public bool MouseFieldChanged { get; set; }//鼠标所在区域改变
        private TDScrollField MyMouseField;
        /// <summary>
        /// Holds the field found by the last hit test. The setter writes it directly, with no
        /// cursor change or repaint.
        /// </summary>
        public TDScrollField MouseField {//鼠标所在区域
            get { return MyMouseField; }
            set { MyMouseField = value; }
        }
        //资源
        public TDDrawSurface Surface { get; set; }//按钮符号资源表面
        public TDDrawImage Symbol { get; set; }//按钮符号资源
        public Size SymbolSize { get; set; }//按钮符号大小
        /// <summary>
        /// The Symbol image is read as a horizontal strip of SymbolSize cells. Each index picks the
        /// cell at X = index × SymbolSize.Width, Y 0.
        /// </summary>
        public int SymbolButtonLeft { get; set; }//水平向左按钮符号索引
        public int SymbolButtonRight { get; set; }//水平向右按钮符号索引
        public int SymbolButtonTop { get; set; }//垂直向上按钮符号索引
        public int SymbolButtonBottom { get; set; }//垂直向下按钮符号索引
        public uint BorderColor { get; set; }//按钮边框颜色
        public uint DisableColor { get; set; }//按钮禁用符号颜色
        public uint PressColor { get; set; }//按钮按下颜色
        public uint BackColor { get; set; }//按钮背景颜色
        /// <summary>
        /// These arrays are passed to the surface's ColorArray line methods for button backgrounds
        /// and sliders. For sliders, drawing starts at ColorArrayBeginIndex + 1.
        /// </summary>
        public uint[] ColorArray { get; set; }
        public uint[] HoverColorArray { get; set; }
        public int ColorArrayBeginIndex { get; set; }
        //属性
        private bool MyMouseDown;//鼠标按钮按下
        /// <summary>
        /// This field has two roles. In the Client field it holds the absolute mouse position,
        /// which the timer reads. While dragging a slider, its X or Y holds the offset from the
        /// mouse to the slider edge.
        /// </summary>
        private Point MyMouseLocation;//鼠标位置
        //属性(重绘)
        private bool MyVisibleVBar;//显示纵向滚动条
        private bool MyVisibleHBar;//显示横向滚动条
        /// <summary>
        /// Used only when UseOverlapped is set; UpdateOverlapped carves ClientRect and the bars out
        /// of it.
        /// </summary>
        private Rectangle MyOverlappedRect;//重叠模式被滚动区域矩形
        private Rectangle MyClientRect;//被滚动区域矩形
        private Rectangle MyVBarRect;//纵向滚动条矩形
        private Rectangle MyHBarRect;//横向滚动条矩形
        private Rectangle MyVSliderRect;//纵向滚动方块矩形
        private Rectangle MyHSliderRect;//横向滚动方块矩形
        /// <summary>
        /// These hold the content size in pixels. MyPosX and MyPosY are the content offsets at the
        /// client's top-left corner, valid from 0 to max(0, size − client size).
        /// </summary>
        private long MyWidth;//宽度
        private long MyHeight;//高度
        private long MyPosX;//横向滚动条当前位置
        private long MyPosY;//纵向滚动条当前位置
        private Size MySliderMinSize;//最小滚动方块大小
        private Rectangle MyButtonLeftRect;//水平向左按钮矩形
        private Rectangle MyButtonRightRect;//水平向右按钮矩形
        private Rectangle MyButtonTopRect;//垂直向上按钮矩形
        private Rectangle MyButtonBottomRect;//垂直向下按钮矩形
        //属性(范围)
        public long PosX {
            get { return MyPosX; }
            // These setters only raise negative values to 0. They neither enforce the upper limit
            // nor move the slider, so Update must follow.
            set {
                if (value < 0) value = 0;
                MyPosX = value;
            }
        }
        public long PosY {
            get { return MyPosY; }
            set {
                if (value < 0) value = 0;
                MyPosY = value;
            }
        }
        public int Int32PosX {
            // Convert.ToInt32 throws an OverflowException once the offset exceeds int.MaxValue.
            get { return Convert.ToInt32(MyPosX); }
            set {
                if (value < 0) value = 0;
                MyPosX = value;
            }
        }
        public int Int32PosY {
            get { return Convert.ToInt32(MyPosY); }
            set {
                if (value < 0) value = 0;
                MyPosY = value;
            }
        }
        public long Width {
            get { return MyWidth; }
            set {
                if (value < 0) value = 0;
                MyWidth = value;
            }
        }
        public long Height {
            get { return MyHeight; }
            set {
                if (value < 0) value = 0;
                MyHeight = value;
            }
        }
        public int Int32Width {
            get { return Convert.ToInt32(MyWidth); }
            set {
                if (value < 0) value = 0;
                MyWidth = value;
            }
        }
        public int Int32Height {
            get { return Convert.ToInt32(MyHeight); }
            set {
                if (value < 0) value = 0;
                MyHeight = value;
            }
        }
        public Size SliderMinSize {
            get { return MySliderMinSize; }
            // The value is a copy of the Size struct, so clamping its fields here only changes
            // what gets stored.
            set { if (value.Width < 0) value.Width = 0; if (value.Height < 0) value.Height = 0; MySliderMinSize = value; }
        }
        public int SliderMinWidth {
            get { return MySliderMinSize.Width; }
            set { if (value < 0) value = 0; MySliderMinSize.Width = value; }
        }
        public int SliderMinHeight {
            get { return MySliderMinSize.Height; }
            set { if (value < 0) value = 0; MySliderMinSize.Height = value; }
        }
        //属性(重绘)
        public Rectangle ClientRect { get { return MyClientRect; } }
        /// <summary>
        /// Rectangle is a struct, so these getters return copies; changing one does not move the
        /// bar.
        /// </summary>
        public Rectangle VBarRect { get { return MyVBarRect; } }
        public Rectangle HBarRect { get { return MyHBarRect; } }
        public Rectangle VSliderRect { get { return MyVSliderRect; } }
        public Rectangle HSliderRect { get { return MyHSliderRect; } }
        public Rectangle ButtonLeftRect { get { return MyButtonLeftRect; } }
        public Rectangle ButtonRightRect { get { return MyButtonRightRect; } }
        public Rectangle ButtonTopRect { get { return MyButtonTopRect; } }
        public Rectangle ButtonBottomRect { get { return MyButtonBottomRect; } }
        //自动滚动定时器
        private Timer MyTimer;
        /// <summary>
        /// The timer drives two kinds of repeat: edge auto-scroll while the mouse is pressed in the
        /// client, and stepping while an arrow button is held. Each tick that moves the view also
        /// shortens the interval.
        /// </summary>
        private void Timer_Tick(Object sender, EventArgs e) {
            // If the bar is disabled while the timer runs, the next tick simply stops it.
            if (!Enabled) { MyTimer.Enabled = false; return; }
            if (MyMouseField == TDScrollField.Client) {
                int DeltaX = 0;
                int DeltaY = 0;
                // The per-tick cap is 1% of the content size, never below 1. For example, a width
                // of 5000 gives 50 pixels per tick, and a width of 80 gives 0, which is raised to
                // 1.
                int AutoScrollDeltaX = Convert.ToInt32(MyWidth / 100L);
                int AutoScrollDeltaY = Convert.ToInt32(MyHeight / 100L);
                if (AutoScrollDeltaX < 1) AutoScrollDeltaX = 1;
                if (AutoScrollDeltaY < 1) AutoScrollDeltaY = 1;
                // The step equals how far the mouse is inside or past the padded edge, capped by
                // the limit above. With ClientRect.X 0 and a left padding of 20, mouse X 5 gives
                // −15, and mouse X −100 gives −120, which is capped to −50.
                if (MyMouseLocation.X < MyClientRect.X + AutoScrollPadding.Left) {
                    DeltaX = MyMouseLocation.X - MyClientRect.X - AutoScrollPadding.Left;
                    if (DeltaX < -AutoScrollDeltaX) DeltaX = -AutoScrollDeltaX;
                }
                // The right-edge test runs after the left one, so if both hold, the right-edge
                // step wins. The same applies to bottom over top.
                if (MyMouseLocation.X > MyClientRect.Right - AutoScrollPadding.Right) {
                    DeltaX = MyMouseLocation.X - MyClientRect.Right + AutoScrollPadding.Right;
                    if (DeltaX > AutoScrollDeltaX) DeltaX = AutoScrollDeltaX;
                }
                if (MyMouseLocation.Y < MyClientRect.Y + AutoScrollPadding.Top) {
                    DeltaY = MyMouseLocation.Y - MyClientRect.Y - AutoScrollPadding.Top;
                    if (DeltaY < -AutoScrollDeltaY) DeltaY = -AutoScrollDeltaY;
                }
                if (MyMouseLocation.Y > MyClientRect.Bottom - AutoScrollPadding.Bottom) {
                    DeltaY = MyMouseLocation.Y - MyClientRect.Bottom + AutoScrollPadding.Bottom;
                    if (DeltaY > AutoScrollDeltaY) DeltaY = AutoScrollDeltaY;
                }
                // When the clamped position no longer changes (the edge has been reached), the
                // timer stops instead of ticking on.
                if (!SetPosXY(MyPosX + DeltaX, MyPosY + DeltaY, TDScrollPaintType.Time)) { MyTimer.Enabled = false; return; }
                // The view moved, so the next tick comes 15 ms sooner.
                RunTimerFaster();
            } else if (MyMouseField == TDScrollField.ButtonLeft) {
                if (!SetPosX(MyPosX - ButtonStepSize.Width, TDScrollPaintType.Time)) { MyTimer.Enabled = false; return; }
                RunTimerFaster();
            } else if (MyMouseField == TDScrollField.ButtonRight) {
                if (!SetPosX(MyPosX + ButtonStepSize.Width, TDScrollPaintType.Time)) { MyTimer.Enabled = false; return; }
                RunTimerFaster();
            } else if (MyMouseField == TDScrollField.ButtonTop) {
                if (!SetPosY(MyPosY - ButtonStepSize.Height, TDScrollPaintType.Time)) { MyTimer.Enabled = false; return; }
                RunTimerFaster();
            } else if (MyMouseField == TDScrollField.ButtonBottom) {
                if (!SetPosY(MyPosY + ButtonStepSize.Height, TDScrollPaintType.Time)) { MyTimer.Enabled = false; return; }
                RunTimerFaster();
            } else {
                MyTimer.Enabled = false;
            }
        }
        //判断矩形
        private bool MouseOver(Point Location, Rectangle Rect) {
            // The test is half-open: the right and bottom edges are excluded, and a zero-width or
            // zero-height rectangle never matches.
            if (Location.X < Rect.X) return false;
            if (Location.Y < Rect.Y) return false;
            if (Location.X >= Rect.Right) return false;
            if (Location.Y >= Rect.Bottom) return false;
            return true;
        }
        //边界
        private long GetPosX(long PosX) {
            // The upper limit is applied first and the lower one second, so content narrower than
            // the client (negative upper limit) ends at 0.
            if (PosX + MyClientRect.Width > MyWidth)
                PosX = MyWidth - MyClientRect.Width;
            if (PosX < 0)
                PosX = 0;
            return PosX;
        }
        private long GetPosY(long PosY) {
            if (PosY + MyClientRect.Height > MyHeight)
                PosY = MyHeight - MyClientRect.Height;
            if (PosY < 0)
                PosY = 0;
            return PosY;
        }
        //位置
        private TDScrollField GetField(Point Location) {
            // The hit test checks in this order: visible vertical bar, visible horizontal bar,
            // buttons, then client. A slider counts only inside its own bar, and bars win over the
            // client.
            if (MyVisibleVBar && MouseOver(Location, MyVBarRect)) {
                if (MouseOver(Location, MyVSliderRect))//垂直方块
                    return TDScrollField.VSlider;
                else//垂直滚动条
                    return TDScrollField.VBar;
            }
            if (MyVisibleHBar && MouseOver(Location, MyHBarRect)) {
                if (MouseOver(Location, MyHSliderRect))//水平方块
                    return TDScrollField.HSlider;
                else//水平滚动条
                    return TDScrollField.HBar;
            }
            // Buttons whose bar is hidden have had their width set to 0 by SetHBar or SetVBar, so
            // they cannot match here.
            if (UseButton) {
                if (MouseOver(Location, MyButtonTopRect))
                    return TDScrollField.ButtonTop;
                if (MouseOver(Location, MyButtonBottomRect))
                    return TDScrollField.ButtonBottom;
                if (MouseOver(Location, MyButtonLeftRect))
                    return TDScrollField.ButtonLeft;
                if (MouseOver(Location, MyButtonRightRect))
                    return TDScrollField.ButtonRight;
                if (MouseOver(Location, MyClientRect))//被滚动区域
                    return TDScrollField.Client;
            } else {
                if (MouseOver(Location, MyClientRect))//被滚动区域
                    return TDScrollField.Client;
            }

            return TDScrollField.Nothing;
        }
        //调整 重要
        private bool SetPosX(long PosX, TDScrollPaintType PaintType) {
            // This clamps the requested offset, stores it, moves the horizontal slider to match
            // and raises PaintEvent. The true/false result lets the timer and MouseDown tell
            // whether anything moved.
            if (PosX + MyClientRect.Width > MyWidth)
                PosX = MyWidth - MyClientRect.Width;
            if (PosX < 0)
                PosX = 0;
            // The method returns false with no repaint when the clamped offset is unchanged, which
            // is how timer repeat detects an edge.
            if (MyPosX == PosX) return false;
            MyPosX = PosX;
            if (MyVisibleHBar) {
                // The slider travels bar width minus slider width across the scroll range. With a
                // bar of 200, a slider of 50, a content width of 1000, a client width of 400 and
                // an offset of 300, the slider sits at 150 × 300 / 600 = 75 past the bar start.
                MyHSliderRect.X = MyHBarRect.X + Convert.ToInt32((MyHBarRect.Width - MyHSliderRect.Width) * MyPosX / (MyWidth - MyClientRect.Width));
            }
            if (PaintEvent != null) PaintEvent(this, PaintType);
            return true;
        }
        private bool SetPosY(long PosY, TDScrollPaintType PaintType) {
            if (PosY + MyClientRect.Height > MyHeight)
                PosY = MyHeight - MyClientRect.Height;
            if (PosY < 0)
                PosY = 0;
            if (MyPosY == PosY) return false;
            MyPosY = PosY;
            if (MyVisibleVBar) {
                MyVSliderRect.Y = MyVBarRect.Y + Convert.ToInt32((MyVBarRect.Height - MyVSliderRect.Height) * MyPosY / (MyHeight - MyClientRect.Height));
            }
            if (PaintEvent != null) PaintEvent(this, PaintType);
            return true;
        }
        /// <summary>
        /// This works like SetPosX and SetPosY combined, but raises PaintEvent only once. It is
        /// used by edge auto-scroll, which may move both axes in one tick.
        /// </summary>
        private bool SetPosXY(long PosX, long PosY, TDScrollPaintType PaintType) {
            if (PosX + MyClientRect.Width > MyWidth)
                PosX = MyWidth - MyClientRect.Width;
            if (PosX < 0)
                PosX = 0;
            if (PosY + MyClientRect.Height > MyHeight)
                PosY = MyHeight - MyClientRect.Height;
            if (PosY < 0)
                PosY = 0;
            // The method reports false only if neither axis moved, so diagonal auto-scroll
            // continues while either axis can still move.
            if (MyPosX == PosX && MyPosY == PosY) return false;
            MyPosX = PosX;
            MyPosY = PosY;
            if (MyVisibleHBar) {
                MyHSliderRect.X = MyHBarRect.X + Convert.ToInt32((MyHBarRect.Width - MyHSliderRect.Width) * MyPosX / (MyWidth - MyClientRect.Width));
            }
            if (MyVisibleVBar) {
                MyVSliderRect.Y = MyVBarRect.Y + Convert.ToInt32((MyVBarRect.Height - MyVSliderRect.Height) * MyPosY / (MyHeight - MyClientRect.Height));
            }
            if (PaintEvent != null) PaintEvent(this, PaintType);
            return true;
        }
        //更新 重要
        private void SetHBar(int PosX, int PosY, int Width) {
            // With buttons, the left button takes the first ButtonSize.Width, the right button the
            // last, and the track fills the middle. A width of 300 at X 10 with 16-pixel buttons
            // gives buttons at 10 and 294 and a track from 26, 268 wide.
            if (UseButton) {
                SetButtonLeftRect(PosX, PosY, ButtonSize.Width, BarSize.Height);
                SetButtonRightRect(PosX + Width - ButtonSize.Width, PosY, ButtonSize.Width, BarSize.Height);
                SetHBarRect(PosX + ButtonSize.Width, PosY, Width - ButtonSize.Width * 2, BarSize.Height);
            } else {
                SetHBarRect(PosX, PosY, Width, BarSize.Height);
            }
        }
        private void SetHBar() {
            // When the bar is hidden, the button widths are zeroed so that GetField and the
            // DrawButton methods skip them.
            if (!VisibleHBar) {
                if (UseButton) {
                    MyButtonLeftRect.Width = 0;
                    MyButtonRightRect.Width = 0;
                }
                return;
            }
            // The bar sits just above the client when UseBarHTop is set, otherwise just below. It
            // is as wide as the client.
            if (UseBarHTop) {
                SetHBar(MyClientRect.X, MyClientRect.Y - BarSize.Height, MyClientRect.Width);
            } else {
                SetHBar(MyClientRect.X, MyClientRect.Bottom, MyClientRect.Width);
            }
            // The slider length is proportional to the visible fraction, with a floor of the
            // minimum size. A track of 268, a client of 300 and content of 1200 give 67; with
            // content of 12000 the result, 6, is raised to the minimum.
            int Length = Convert.ToInt32(MyHBarRect.Width * MyClientRect.Width / MyWidth);
            if (Length < MySliderMinSize.Width) Length = MySliderMinSize.Width;
            // This uses the same position formula as SetPosX, but with the new length, so it must
            // run before the slider width is updated.
            MyHSliderRect.X = MyHBarRect.X + Convert.ToInt32((MyHBarRect.Width - Length) * MyPosX / (MyWidth - MyClientRect.Width));
            MyHSliderRect.Width = Length;
        }
        /// <summary>
        /// This is the vertical counterpart of the horizontal layout: top button, track, bottom
        /// button down the given height, each BarSize.Width wide.
        /// </summary>
        private void SetVBar(int PosX, int PosY, int Height) {
            if (UseButton) {
                SetButtonTopRect(PosX, PosY, BarSize.Width, ButtonSize.Height);
                SetButtonBottomRect(PosX, PosY + Height - ButtonSize.Height, BarSize.Width, ButtonSize.Height);
                SetVBarRect(PosX, PosY + ButtonSize.Height, BarSize.Width, Height - ButtonSize.Height * 2);
            } else {
                SetVBarRect(PosX, PosY, BarSize.Width, Height);
            }
        }
        /// <summary>
        /// The vertical bar is placed left of the client when UseBarVLeft is set, otherwise to its
        /// right. Its slider is sized and placed like the horizontal one.
        /// </summary>
        private void SetVBar() {
            if (!VisibleVBar) {
                if (UseButton) {
                    MyButtonTopRect.Width = 0;
                    MyButtonBottomRect.Width = 0;
                }
                return;
            }
            if (UseBarVLeft) {
                SetVBar(MyClientRect.X - BarSize.Width, MyClientRect.Y, MyClientRect.Height);
            } else {
                SetVBar(MyClientRect.Right, MyClientRect.Y, MyClientRect.Height);
            }
            int Length = Convert.ToInt32(MyVBarRect.Height * MyClientRect.Height / MyHeight);
            if (Length < MySliderMinSize.Height) Length = MySliderMinSize.Height;
            MyVSliderRect.Y = MyVBarRect.Y + Convert.ToInt32((MyVBarRect.Height - Length) * MyPosY / (MyHeight - MyClientRect.Height));
            MyVSliderRect.Height = Length;
        }
        //自动滚动
        private void RunTimer() {
            // Every start resets the interval to 180 ms, so each new press or edge entry begins
            // slow. It does nothing unless UseAutoScroll created the timer.
            if (!MyUseAutoScroll) return;
            MyTimer.Enabled = false;
            MyTimer.Interval = 180;
            MyTimer.Enabled = true;
        }
        private void RunTimerFaster() {
            // Starting from 180, each successful tick removes 15 ms, giving 165, 150, and so on
            // down to 15 after eleven ticks, where the interval then stays.
            if (MyTimer.Interval == 15) return;
            MyTimer.Enabled = false;
            MyTimer.Interval -= 15;
            MyTimer.Enabled = true;
        }
        /// <summary>
        /// The timer is left alone when auto-scroll is off or the timer is already stopped.
        /// </summary>
        private void StopTimer() {
            if (!MyUseAutoScroll) return;
            if (!MyTimer.Enabled) return;
            MyTimer.Enabled = false;
        }
        //更新
        private void UpdateOverlapped() {
            //总是被滚动区域完整显示，多余范围使用滚动条
            int MinBarWidth = MySliderMinSize.Width;
            // A bar is worth showing only if its track can hold the minimum slider plus both
            // buttons when UseButton is set.
            int MinBarHeight = MySliderMinSize.Height;
            if (UseButton) {
                MinBarWidth += ButtonSize.Width * 2;
                MinBarHeight += ButtonSize.Height * 2;
            }
            MyVisibleHBar = true;
            MyVisibleVBar = true;
            int w = MyOverlappedRect.Width;
            int h = MyOverlappedRect.Height;
            // The first pass hides the horizontal bar if the rectangle is too narrow for it, too
            // short to hold it, or if the content fits even after the vertical bar's width is
            // taken. For example, a 400×300 rectangle, 16-pixel bars and content 380 wide fail on
            // 384 >= 380.
            if (w <= MinBarWidth || w - BarSize.Width >= MyWidth || h <= BarSize.Height) {
                MyVisibleHBar = false;
            }
            if (h <= MinBarHeight || h - BarSize.Height >= MyHeight || w <= BarSize.Width) {
                MyVisibleVBar = false;
            }
            // The space for each bar that survived is reserved before the second check, because
            // each bar shrinks the other axis.
            if (MyVisibleHBar) {
                h -= BarSize.Height;
            }
            if (MyVisibleVBar) {
                w -= BarSize.Width;
            }
            // With the real remaining space, a bar that is no longer needed or no longer fits is
            // dropped, and its space is given back.
            if (MyVisibleHBar) {
                if (w <= MinBarWidth || w >= MyWidth) {
                    MyVisibleHBar = false;
                    h += BarSize.Height;
                }
            }
            // Dropping the vertical bar widens the area again, so the horizontal bar is checked
            // once more; it may now be unnecessary.
            if (MyVisibleVBar) {
                if (h <= MinBarHeight || h >= MyHeight) {
                    MyVisibleVBar = false;
                    w += BarSize.Width;
                    if (MyVisibleHBar) {
                        if (w <= MinBarWidth || w >= MyWidth) {
                            MyVisibleHBar = false;
                        }
                    }
                }
            }
            // The client becomes the overlapped rectangle minus the visible bars, so the scrolled
            // content is never covered.
            MyClientRect = MyOverlappedRect;
            if (MyVisibleHBar) {
                MyClientRect.Height -= BarSize.Height;
            }
            if (MyVisibleVBar) {
                MyClientRect.Width -= BarSize.Width;
            }
            // The offsets are clamped against the new client size, upper limit first and lower
            // limit second, matching GetPosX and GetPosY.
            if (MyPosX + MyClientRect.Width > MyWidth)
                MyPosX = MyWidth - MyClientRect.Width;
            if (MyPosY + MyClientRect.Height > MyHeight)
                MyPosY = MyHeight - MyClientRect.Height;
            if (MyPosX < 0) MyPosX = 0;
            if (MyPosY < 0) MyPosY = 0;
            // A bar placed on top or on the left pushes the client down or right by the bar's
            // thickness.
            if (MyVisibleHBar && UseBarHTop) {
                MyClientRect.Y += BarSize.Height;
            }
            if (MyVisibleVBar && UseBarVLeft) {
                MyClientRect.X += BarSize.Width;
            }
            // SetHBar and SetVBar lay the bars out against the final ClientRect, so they must run
            // after it is settled.
            SetHBar();
            SetVBar();
        }
        //绘制 按钮
        private void DrawHButton(bool Enabled, bool Background, TDScrollField Field, int SymbolIndex, int PosX, int PosY, int Width, int Height) {
            // A disabled button gets its optional background, the left and right border lines and
            // a shadowed symbol in DisableColor. An enabled one shows a press fill or hover
            // colours when it is the current field.
            if (!Enabled) {
                if (Background) Surface.DrawLineXColorArray(PosX, PosY, Width, ColorArray);
                Surface.DrawLineY(PosX, PosY, Height, BorderColor);
                Surface.DrawLineY(PosX + Width, PosY, Height, BorderColor);
                // The symbol is centred in the button. A 16-pixel button with a 10-pixel symbol
                // offsets it by 3.
                Surface.DrawImageShadowTransparent(PosX + (Width - SymbolSize.Width) / 2, PosY + (Height - SymbolSize.Height) / 2, SymbolSize.Width, SymbolSize.Height, Symbol, SymbolIndex * SymbolSize.Width, 0, DisableColor);
            } else {
                // A button shows as pressed only while it is the current field and MyMouseDown is
                // set. The press fill leaves one pixel at the top and bottom.
                if (MyMouseField == Field) {
                    if (MyMouseDown) {
                        Surface.FillRectangle(PosX, PosY + 1, Width, Height - 2, PressColor);
                    } else {
                        Surface.DrawLineXColorArray(PosX, PosY, Width, HoverColorArray);
                    }
                } else {
                    if (Background) Surface.DrawLineXColorArray(PosX, PosY, Width, ColorArray);
                }
                // The border lines are drawn at PosX and at PosX + Width.
                Surface.DrawLineY(PosX, PosY, Height, BorderColor);
                Surface.DrawLineY(PosX + Width, PosY, Height, BorderColor);
                Surface.DrawImageTransparent(PosX + (Width - SymbolSize.Width) / 2, PosY + (Height - SymbolSize.Height) / 2, SymbolSize.Width, SymbolSize.Height, Symbol, SymbolIndex * SymbolSize.Width, 0);//符号
            }
        }
        private void DrawVButton(bool Enabled, bool Background, TDScrollField Field, int SymbolIndex, int PosX, int PosY, int Width, int Height) {
            // This mirrors DrawHButton for the top and bottom buttons: it uses Y-direction colour
            // lines, horizontal border lines at the top and bottom, and a press fill inset one
            // pixel on the left and right.
            if (!Enabled) {
                if (Background) Surface.DrawLineYColorArray(PosX, PosY, Height, ColorArray);
                Surface.DrawLineX(PosX, PosY, Width, BorderColor);
                Surface.DrawLineX(PosX, PosY + Height, Width, BorderColor);
                Surface.DrawImageShadowTransparent(PosX + (Width - SymbolSize.Width) / 2, PosY + (Height - SymbolSize.Height) / 2, SymbolSize.Width, SymbolSize.Height, Symbol, SymbolIndex * SymbolSize.Width, 0, DisableColor);
            } else {
                if (MyMouseField == Field) {
                    if (MyMouseDown) {
                        Surface.FillRectangle(PosX + 1, PosY, Width - 2, Height, PressColor);
                    } else {
                        Surface.DrawLineYColorArray(PosX, PosY, Height, HoverColorArray);
                    }
                } else {
                    if (Background) Surface.DrawLineYColorArray(PosX, PosY, Height, ColorArray);
                }
                Surface.DrawLineX(PosX, PosY, Width, BorderColor);
                Surface.DrawLineX(PosX, PosY + Height, Width, BorderColor);
                Surface.DrawImageTransparent(PosX + (Width - SymbolSize.Width) / 2, PosY + (Height - SymbolSize.Height) / 2, SymbolSize.Width, SymbolSize.Height, Symbol, SymbolIndex * SymbolSize.Width, 0);//还有符号
            }
        }
        private void DrawButtonTop(bool Background) {
            // Hidden buttons (width 0) are skipped. The rectangle is converted from host
            // coordinates to Surface coordinates by subtracting MySurfacePos, as every draw method
            // does.
            if (MyButtonTopRect.Width == 0) return;
            DrawVButton(ButtonTopEnabled, Background, TDScrollField.ButtonTop, SymbolButtonTop, MyButtonTopRect.X - MySurfacePos.X, MyButtonTopRect.Y - MySurfacePos.Y, MyButtonTopRect.Width, MyButtonTopRect.Height);
        }
        private void DrawButtonBottom(bool Background) {
            if (MyButtonBottomRect.Width == 0) return;
            DrawVButton(ButtonBottomEnabled, Background, TDScrollField.ButtonBottom, SymbolButtonBottom, MyButtonBottomRect.X - MySurfacePos.X, MyButtonBottomRect.Y - MySurfacePos.Y, MyButtonBottomRect.Width, MyButtonBottomRect.Height);
        }
        private void DrawButtonLeft(bool Background) {
            if (MyButtonLeftRect.Width == 0) return;
            DrawHButton(ButtonLeftEnabled, Background, TDScrollField.ButtonLeft, SymbolButtonLeft, MyButtonLeftRect.X - MySurfacePos.X, MyButtonLeftRect.Y - MySurfacePos.Y, MyButtonLeftRect.Width, MyButtonLeftRect.Height);
        }
        private void DrawButtonRight(bool Background) {
            if (MyButtonRightRect.Width == 0) return;
            DrawHButton(ButtonRightEnabled, Background, TDScrollField.ButtonRight, SymbolButtonRight, MyButtonRightRect.X - MySurfacePos.X, MyButtonRightRect.Y - MySurfacePos.Y, MyButtonRightRect.Width, MyButtonRightRect.Height);
        }
        //绘制
        private Point MySurfacePos;
        /// <summary>
        /// This sets where Surface's origin lies in the host coordinates used by all rectangles.
        /// Drawing subtracts it, and hit testing does not.
        /// </summary>
        public void SetSurfacePos(int PosX, int PosY) {
            MySurfacePos.X = PosX;
            MySurfacePos.Y = PosY;
        }
        
        private void DrawVBar() {//绘制垂直滚动条
            // The track is filled with BackColor, reaching one pixel above and below the bar. The
            // slider is then drawn one pixel in from the bar's left, with the hover array while it
            // is the current field.
            Surface.FillRectangle(MyVBarRect.X - MySurfacePos.X, MyVBarRect.Y - MySurfacePos.Y - 1, MyVBarRect.Width, MyVBarRect.Height + 2, BackColor);
            if (MyMouseField == TDScrollField.VSlider) {
                Surface.DrawLineYColorArray(MyVSliderRect.X - MySurfacePos.X + 1, MyVSliderRect.Y - MySurfacePos.Y, MyVSliderRect.Height, HoverColorArray, ColorArrayBeginIndex + 1, MyVBarRect.Width - 2);
            } else {
                Surface.DrawLineYColorArray(MyVSliderRect.X - MySurfacePos.X + 1, MyVSliderRect.Y - MySurfacePos.Y, MyVSliderRect.Height, ColorArray, ColorArrayBeginIndex + 1, MyVBarRect.Width - 2);
            }
        }
        private void DrawHBar() {//绘制水平滚动条
            // This mirrors DrawVBar: the fill reaches one pixel past each end, and the slider is
            // drawn one pixel below the bar top using the bar height minus 2.
            Surface.FillRectangle(MyHBarRect.X - MySurfacePos.X - 1, MyHBarRect.Y - MySurfacePos.Y, MyHBarRect.Width + 2, MyHBarRect.Height, BackColor);
            if (MyMouseField == TDScrollField.HSlider) {
                Surface.DrawLineXColorArray(MyHSliderRect.X - MySurfacePos.X, MyHSliderRect.Y - MySurfacePos.Y + 1, MyHSliderRect.Width, HoverColorArray, ColorArrayBeginIndex + 1, MyHBarRect.Height - 2);
            } else {
                Surface.DrawLineXColorArray(MyHSliderRect.X - MySurfacePos.X, MyHSliderRect.Y - MySurfacePos.Y + 1, MyHSliderRect.Width, ColorArray, ColorArrayBeginIndex + 1, MyHBarRect.Height - 2);
            }
        }
        //鼠标
        private void SetCursor() {
            // The cursor shows a vertical or horizontal move cursor over a visible bar or slider,
            // a hand over an enabled button, and the default cursor elsewhere.
            if (CursorEvent == null) return;
            switch (MyMouseField) {
                case TDScrollField.Nothing:
                    CursorEvent(Cursors.Default);
                    break;
                case TDScrollField.VBar:
                    if (MyVisibleVBar) CursorEvent(Cursors.NoMoveVert);
                    else CursorEvent(Cursors.Default);
                    break;
                case TDScrollField.HBar:
                    if (MyVisibleHBar) CursorEvent(Cursors.NoMoveHoriz);
                    else CursorEvent(Cursors.Default);
                    break;
                case TDScrollField.VSlider:
                    if (MyVisibleVBar) CursorEvent(Cursors.NoMoveVert);
                    else CursorEvent(Cursors.Default);
                    break;
                case TDScrollField.HSlider:
                    if (MyVisibleHBar) CursorEvent(Cursors.NoMoveHoriz);
                    else CursorEvent(Cursors.Default);
                    break;
                case TDScrollField.ButtonLeft:
                    if (ButtonLeftEnabled) CursorEvent(Cursors.Hand);
                    else CursorEvent(Cursors.Default);
                    break;
                case TDScrollField.ButtonRight:
                    if (ButtonRightEnabled) CursorEvent(Cursors.Hand);
                    else CursorEvent(Cursors.Default);
                    break;
                case TDScrollField.ButtonTop:
                    if (ButtonTopEnabled) CursorEvent(Cursors.Hand);
                    else CursorEvent(Cursors.Default);
                    break;
                case TDScrollField.ButtonBottom:
                    if (ButtonBottomEnabled) CursorEvent(Cursors.Hand);
                    else CursorEvent(Cursors.Default);
                    break;
                // The Client field raises nothing, so the host keeps control of the cursor over
                // its content.
                case TDScrollField.Client:
                    break;
            }
        }
        //提示文本
        private void SetTipText() {
            // Every case breaks without setting anything, so the method always ends by raising
            // TipTextEvent with null and zeros.
            if (TipTextEvent == null) return;
            switch (MyMouseField) {
                case TDScrollField.Nothing:
                    break;
                case TDScrollField.Client:
                    break;
                case TDScrollField.HSlider:
                    break;
                case TDScrollField.HBar:
                    break;
                case TDScrollField.VSlider:
                    break;
                case TDScrollField.VBar:
                    break;
                case TDScrollField.ButtonTop:
                    break;
                case TDScrollField.ButtonBottom:
                    break;
                case TDScrollField.ButtonLeft:
                    break;
                case TDScrollField.ButtonRight:
                    break;
            }
            TipTextEvent(null, 0, 0, 0, 0);
        }
        //设置
        public void SetSize(bool UpdatePos, long Width, long Height) {
            // This stores the content size only; Update must be called to clamp the offsets and
            // resize the sliders.
            if (Width < 0) Width = 0;
            if (Height < 0) Height = 0;
            if (UpdatePos) {
                // With UpdatePos, the offsets keep their proportion of the content. An offset of
                // 300 of 1000 becomes 600 when the width becomes 2000, and an old size of 0 leaves
                // the offset unchanged.
                if (MyWidth > 0) MyPosX = MyPosX * Width / MyWidth;
                if (MyHeight > 0) MyPosY = MyPosY * Height / MyHeight;
            }
            MyWidth = Width;
            MyHeight = Height;
        }
        public void SetClientRect(Rectangle Rect) {
            // Only meaningful without UseOverlapped, since UpdateOverlapped overwrites ClientRect
            // from the overlapped rectangle.
            if (Rect.Width < 0) Rect.Width = 0;
            if (Rect.Height < 0) Rect.Height = 0;
            MyClientRect = Rect;
        }
        public void SetClientRect(int PosX, int PosY, int Width, int Height) {
            if (Width < 0) Width = 0;
            if (Height < 0) Height = 0;
            MyClientRect.X = PosX;
            MyClientRect.Y = PosY;
            MyClientRect.Width = Width;
            MyClientRect.Height = Height;
        }
        public void SetOverlappedRect(int PosX, int PosY, int Width, int Height) {
            if (Width < 0) Width = 0;
            if (Height < 0) Height = 0;
            MyOverlappedRect.X = PosX;
            MyOverlappedRect.Y = PosY;
            MyOverlappedRect.Width = Width;
            MyOverlappedRect.Height = Height;
        }
        /// <summary>
        /// Setting the track also gives the slider the track's X and width. The slider's Y and
        /// height come later from Update or SetVBar.
        /// </summary>
        public void SetVBarRect(int PosX, int PosY, int Width, int Height) {
            if (Width < 0) Width = 0;
            if (Height < 0) Height = 0;
            MyVBarRect.X = PosX;
            MyVBarRect.Y = PosY;
            MyVBarRect.Width = Width;
            MyVBarRect.Height = Height;
            MyVSliderRect.X = PosX;
            MyVSliderRect.Width = Width;
        }
        /// <summary>
        /// The horizontal slider takes the track's Y and height here, and Update or SetHBar
        /// supplies its X and width.
        /// </summary>
        public void SetHBarRect(int PosX, int PosY, int Width, int Height) {
            if (Width < 0) Width = 0;
            if (Height < 0) Height = 0;
            MyHBarRect.X = PosX;
            MyHBarRect.Y = PosY;
            MyHBarRect.Width = Width;
            MyHBarRect.Height = Height;
            MyHSliderRect.Y = PosY;
            MyHSliderRect.Height = Height;
        }
        /// <summary>
        /// This setter and the three that follow store the button rectangles with negative sizes
        /// raised to 0. A zero width makes the button invisible and unclickable.
        /// </summary>
        public void SetButtonLeftRect(int PosX, int PosY, int Width, int Height) {
            if (Width < 0) Width = 0;
            if (Height < 0) Height = 0;
            MyButtonLeftRect.X = PosX;
            MyButtonLeftRect.Y = PosY;
            MyButtonLeftRect.Width = Width;
            MyButtonLeftRect.Height = Height;
        }
        public void SetButtonRightRect(int PosX, int PosY, int Width, int Height) {
            if (Width < 0) Width = 0;
            if (Height < 0) Height = 0;
            MyButtonRightRect.X = PosX;
            MyButtonRightRect.Y = PosY;
            MyButtonRightRect.Width = Width;
            MyButtonRightRect.Height = Height;
        }
        public void SetButtonTopRect(int PosX, int PosY, int Width, int Height) {
            if (Width < 0) Width = 0;
            if (Height < 0) Height = 0;
            MyButtonTopRect.X = PosX;
            MyButtonTopRect.Y = PosY;
            MyButtonTopRect.Width = Width;
            MyButtonTopRect.Height = Height;
        }
        public void SetButtonBottomRect(int PosX, int PosY, int Width, int Height) {
            if (Width < 0) Width = 0;
            if (Height < 0) Height = 0;
            MyButtonBottomRect.X = PosX;
            MyButtonBottomRect.Y = PosY;
            MyButtonBottomRect.Width = Width;
            MyButtonBottomRect.Height = Height;
        }
        /// <summary>
        /// Stores colours with no repaint. The arrays are assigned by reference, so later changes
        /// to them show up at the next draw.
        /// </summary>
        public void SetColorStyle(uint BorderColor, uint DisableColor, uint PressColor, uint BackColor, int ColorArrayBeginIndex, uint[] ColorArray, uint[] HoverColorArray) {
            this.BorderColor = BorderColor;
            this.DisableColor = DisableColor;
            this.PressColor = PressColor;
            this.BackColor = BackColor;
            this.ColorArrayBeginIndex = ColorArrayBeginIndex;
            this.ColorArray = ColorArray;
            this.HoverColorArray = HoverColorArray;
        }
        /// <summary>
        /// The indices pick cells from the Symbol strip. No repaint happens until the next DrawBar.
        /// </summary>
        public void SetSymbol(int ButtonLeft, int ButtonRight, int ButtonTop, int ButtonBottom, TDDrawImage Symbol, Size SymbolSize) {
            SymbolButtonLeft = ButtonLeft;
            SymbolButtonRight = ButtonRight;
            SymbolButtonTop = ButtonTop;
            SymbolButtonBottom = ButtonBottom;
            this.Symbol = Symbol;
            this.SymbolSize = SymbolSize;
        }
        //事件 返回值：鼠标移动是否改变区域(MouseMove)或者是否停止鼠标移动(MouseMoveDown)
        public bool MouseMove(Point Location) {
            // This hit-tests the mouse and, on a change of field, updates the cursor and tip,
            // redraws the bars and raises a Hover paint.
            if (!Enabled) {
                return false;
            }
            TDScrollField MyOldField = MyMouseField;
            TDScrollField MouseField = GetField(Location);
            // If the field is unchanged, nothing is redrawn, and the result is false only when the
            // mouse is over nothing.
            if (MyMouseField == MouseField) { return MyMouseField != TDScrollField.Nothing; }//如果鼠标区域没有改变，可以继续处理
            MyMouseField = MouseField;
            // Moving into the client changes the field without touching the cursor, the tip or the
            // bar drawing.
            if (MouseField == TDScrollField.Client) { return true; }//如果新区域是客户区域，Paint自动绘制了
            SetCursor();
            SetTipText();
            // DrawBar skips drawing when Surface is null, but PaintEvent is still raised below.
            DrawBar(true);
            if (PaintEvent != null) PaintEvent(this, TDScrollPaintType.Hover);
            // After repainting, the result is false only if the mouse came from Nothing, for
            // example entering a bar from outside every area.
            return MyOldField != TDScrollField.Nothing;//如果新区域不是客户区域，继续绘制（鼠标悬停效果，确保自己绘制了）
        }
        /// <summary>
        /// While the button is held, this runs edge auto-scroll for a press that began in the
        /// client, or drags a grabbed slider. It returns false when nothing is being dragged or the
        /// slider did not move.
        /// </summary>
        public bool MouseMoveDown(Point Location) {
            if (!Enabled) {
                return false;
            }
            // Only a press recorded by MouseDown counts, so plain hovering never drags.
            if (!MyMouseDown) { return false; }
            switch (MyMouseField) {
                case TDScrollField.Client:
                    // The latest position is saved for Timer_Tick, which computes its step from
                    // it.
                    MyMouseLocation = Location;
                    // The edges are tested in the order left, top, right, bottom, and the first
                    // edge the mouse is beyond decides. If that direction cannot scroll, the
                    // method returns without starting the timer.
                    if (Location.X < ClientRect.X + AutoScrollPadding.Left) {
                        if (!ButtonLeftEnabled) return true;
                        if (MyTimer == null || !MyTimer.Enabled) RunTimer();
                        return true;
                    }
                    if (Location.Y < ClientRect.Y + AutoScrollPadding.Top) {
                        if (!ButtonTopEnabled) return true;
                        if (MyTimer == null || !MyTimer.Enabled) RunTimer();
                        return true;
                    }
                    if (Location.X > ClientRect.Right - AutoScrollPadding.Right) {
                        if (!ButtonRightEnabled) return true;
                        if (MyTimer == null || !MyTimer.Enabled) RunTimer();
                        return true;
                    }
                    if (Location.Y > ClientRect.Bottom - AutoScrollPadding.Bottom) {
                        if (!ButtonBottomEnabled) return true;
                        if (MyTimer == null || !MyTimer.Enabled) RunTimer();
                        return true;
                    }
                    // Back inside the padded area, the timer is stopped.
                    StopTimer();
                    break;
                case TDScrollField.VSlider:
                    // The new slider top is the mouse Y plus the offset saved at MouseDown, so the
                    // slider keeps its grip point. It is clamped so the slider stays inside the
                    // track.
                    int VSliderY = MyMouseLocation.Y + Location.Y;
                    if (VSliderY < MyVBarRect.Y) VSliderY = MyVBarRect.Y;
                    if (VSliderY > MyVBarRect.Bottom - MyVSliderRect.Height) VSliderY = MyVBarRect.Bottom - MyVSliderRect.Height;
                    if (MyVSliderRect.Y == VSliderY) return false;
                    MyVSliderRect.Y = VSliderY;
                    // This inverts the slider formula. With the track at Y 16 and 268 high, a
                    // slider of 67, content of 1200 and a client of 300, a slider top of 116 gives
                    // 100 × 900 / 201 = 447.
                    MyPosY = (MyVSliderRect.Y - MyVBarRect.Y) * (MyHeight - MyClientRect.Height) / (MyVBarRect.Height - MyVSliderRect.Height);
                    //绘制
                    if (PaintEvent != null) PaintEvent(this, TDScrollPaintType.Scroll);
                    break;
                case TDScrollField.HSlider:
                    // The horizontal drag works the same way: the saved X offset is added to the
                    // mouse and clamped to the track.
                    int HSliderX = MyMouseLocation.X + Location.X;
                    if (HSliderX < MyHBarRect.Left) HSliderX = MyHBarRect.Left;
                    if (HSliderX > MyHBarRect.Right - MyHSliderRect.Width) HSliderX = MyHBarRect.Right - MyHSliderRect.Width;
                    if (MyHSliderRect.X == HSliderX) return false;
                    MyHSliderRect.X = HSliderX;
                    MyPosX = (MyHSliderRect.X - MyHBarRect.X) * (MyWidth - MyClientRect.Width) / (MyHBarRect.Width - MyHSliderRect.Width);
                    //绘制
                    if (PaintEvent != null) PaintEvent(this, TDScrollPaintType.Scroll);
                    break;
                // Buttons and other fields ignore the drag; holding a button repeats through the
                // timer instead.
                default:
                    return false;
            }
            return true;
        }
        /// <summary>
        /// This clears the hover state and redraws only the element that was hovered so its
        /// highlight disappears. For the client or a bare track, it returns true without drawing or
        /// painting.
        /// </summary>
        public bool MouseLeave() {
            if (!Enabled) {
                return false;
            }
            if (MyMouseField == TDScrollField.Nothing) return false;
            TDScrollField MyOleField = MyMouseField;
            MyMouseField = TDScrollField.Nothing;
            switch (MyOleField) {
                case TDScrollField.VSlider:
                    DrawVBar();
                    break;
                case TDScrollField.ButtonTop:
                    DrawButtonTop(true);
                    break;
                case TDScrollField.ButtonBottom:
                    DrawButtonBottom(true);
                    break;
                case TDScrollField.HSlider:
                    DrawHBar();
                    break;
                case TDScrollField.ButtonLeft:
                    DrawButtonLeft(true);
                    break;
                case TDScrollField.ButtonRight:
                    DrawButtonRight(true);
                    break;
                default:
                    return true;
            }
            if (PaintEvent != null) PaintEvent(this, TDScrollPaintType.Hover);
            return true;
        }
        /// <summary>
        /// This records the press and acts on the field found by the last MouseMove; it does not
        /// hit-test again.
        /// </summary>
        public bool MouseDown(Point Location) {
            if (!Enabled) {
                return false;
            }
            // The flag is set before the Nothing check, so a press outside every area is still
            // cleared and rejected by MouseUp.
            MyMouseDown = true;
            switch (MyMouseField) {
                case TDScrollField.Nothing:
                    return false;
                case TDScrollField.Client:
                    // A press in the client only records the position; auto-scroll starts later
                    // from MouseMoveDown or RunAutoScroll.
                    MyMouseLocation = Location;
                    break;
                case TDScrollField.VBar://翻页
                    // A click on the vertical track turns into a slider grab, so MouseMoveDown
                    // drags the slider from there.
                    MyMouseField = TDScrollField.VSlider;
                    // The slider is centred on the click and clamped to the track. A click at Y
                    // 200 with a slider of 67 puts its top at 167.
                    int VSliderY = Location.Y - MyVSliderRect.Height / 2;
                    if (VSliderY < MyVBarRect.Y) VSliderY = MyVBarRect.Y;
                    if (VSliderY > MyVBarRect.Bottom - MyVSliderRect.Height) VSliderY = MyVBarRect.Bottom - MyVSliderRect.Height;
                    MyVSliderRect.Y = VSliderY;
                    MyPosY = (MyVSliderRect.Y - MyVBarRect.Y) * (MyHeight - MyClientRect.Height) / (MyVBarRect.Height - MyVSliderRect.Height);
                    // This saves the grip offset, 167 − 200 = −33 in the example, so a drag to Y
                    // 210 moves the top to 177.
                    MyMouseLocation.Y = MyVSliderRect.Y - Location.Y;
                    if (PaintEvent != null) PaintEvent(this, TDScrollPaintType.Scroll);
                    break;
                case TDScrollField.HBar://翻页
                    MyMouseField = TDScrollField.HSlider;
                    int HSliderX = Location.X - MyHSliderRect.Width / 2;
                    if (HSliderX < MyHBarRect.Left) HSliderX = MyHBarRect.Left;
                    if (HSliderX > MyHBarRect.Right - MyHSliderRect.Width) HSliderX = MyHBarRect.Right - MyHSliderRect.Width;
                    MyHSliderRect.X = HSliderX;
                    MyPosX = (MyHSliderRect.X - MyHBarRect.X) * (MyWidth - MyClientRect.Width) / (MyHBarRect.Width - MyHSliderRect.Width);
                    MyMouseLocation.X = MyHSliderRect.X - Location.X;
                    if (PaintEvent != null) PaintEvent(this, TDScrollPaintType.Scroll);
                    break;
                // Grabbing the slider itself only saves the offset; the position changes once the
                // mouse moves.
                case TDScrollField.VSlider:
                    MyMouseLocation.Y = MyVSliderRect.Y - Location.Y;
                    break;
                case TDScrollField.HSlider:
                    MyMouseLocation.X = MyHSliderRect.X - Location.X;
                    break;
                // Each arrow button steps once on press, and the repeat timer starts only if that
                // step moved the view.
                case TDScrollField.ButtonLeft:
                    if (SetPosX(MyPosX - ButtonStepSize.Width, TDScrollPaintType.Scroll)) RunTimer();
                    break;
                case TDScrollField.ButtonRight:
                    if (SetPosX(MyPosX + ButtonStepSize.Width, TDScrollPaintType.Scroll)) RunTimer();
                    break;
                case TDScrollField.ButtonTop:
                    if (SetPosY(MyPosY - ButtonStepSize.Height, TDScrollPaintType.Scroll)) RunTimer();
                    break;
                case TDScrollField.ButtonBottom:
                    if (SetPosY(MyPosY + ButtonStepSize.Height, TDScrollPaintType.Scroll)) RunTimer();
                    break;
            }
            return true;
        }
        public bool MouseUp(Point Location) {
            // Nothing happens without a recorded press. The flag is cleared before the Enabled
            // check, so disabling mid-press does not leave it set.
            if (!MyMouseDown) return false;
            MyMouseDown = false;
            if (!Enabled) {
                return false;
            }
            switch (MyMouseField) {
                case TDScrollField.Nothing:
                    return false;
                case TDScrollField.Client:
                    StopTimer();
                    break;
                // Releasing an arrow button stops the repeat and paints while the field is still
                // the button, then resets the field to Nothing so the next MouseMove hit-tests
                // again. A slider field is kept after release.
                case TDScrollField.ButtonLeft:
                    StopTimer();
                    if (PaintEvent != null) PaintEvent(this, TDScrollPaintType.Hover);
                    MyMouseField = TDScrollField.Nothing;
                    break;
                case TDScrollField.ButtonRight:
                    StopTimer();
                    if (PaintEvent != null) PaintEvent(this, TDScrollPaintType.Hover);
                    MyMouseField = TDScrollField.Nothing;
                    break;
                case TDScrollField.ButtonTop:
                    StopTimer();
                    if (PaintEvent != null) PaintEvent(this, TDScrollPaintType.Hover);
                    MyMouseField = TDScrollField.Nothing;
                    break;
                case TDScrollField.ButtonBottom:
                    StopTimer();
                    if (PaintEvent != null) PaintEvent(this, TDScrollPaintType.Hover);
                    MyMouseField = TDScrollField.Nothing;
                    break;
            }
            return true;
        }
        /// <summary>
        /// This adds WheelStepSize.Width × Delta to the horizontal offset, clamps it and calls
        /// Update. The method does not raise PaintEvent, so the host repaints when it returns true.
        /// </summary>
        public bool MouseWheelX(Point Location, int Delta) {
            if (!Enabled) {
                return false;
            }
            // Outside the client, MouseMove refreshes the field first. Wheel input is ignored when
            // that reports false, for example when the mouse is over nothing.
            if (MyMouseField != TDScrollField.Client) {
                if (!MouseMove(Location)) return false;
            }
            // GetPosX keeps the result between 0 and the content width minus the client width.
            long PosX = GetPosX(MyPosX + WheelStepSize.Width * Delta);
            if (MyPosX == PosX) return false;
            MyPosX = PosX;
            // Update recomputes the slider positions from the new offset.
            Update();
            return true;
        }
        /// <summary>
        /// This is the vertical counterpart: the offset changes by WheelStepSize.Height × Delta and
        /// is clamped by GetPosY.
        /// </summary>
        public bool MouseWheelY(Point Location, int Delta) {
            if (!Enabled) {
                return false;
            }
            if (MyMouseField != TDScrollField.Client) {
                if (!MouseMove(Location)) return false;
            }
            long PosY = GetPosY(MyPosY + WheelStepSize.Height * Delta);
            if (MyPosY == PosY) return false;
            MyPosY = PosY;
            Update();
            return true;
        }
        /// <summary>
        /// This starts or stops edge auto-scroll from the current position without requiring a held
        /// button, applying the same edge tests as the client case of MouseMoveDown. It returns
        /// false only when disabled or when the field is not Client.
        /// </summary>
        public bool RunAutoScroll(Point Location) {
            if (!Enabled) {
                return false;
            }
            if (MyMouseField != TDScrollField.Client) { return false; }
            MyMouseLocation = Location;
            if (Location.X < ClientRect.X + AutoScrollPadding.Left) {
                if (!ButtonLeftEnabled) return true;
                // The timer is restarted only if it exists and is idle, so repeated calls do not
                // reset a sped-up interval.
                if (MyTimer != null && !MyTimer.Enabled) RunTimer();
                return true;
            }
            if (Location.Y < ClientRect.Y + AutoScrollPadding.Top) {
                if (!ButtonTopEnabled) return true;
                if (MyTimer != null && !MyTimer.Enabled) RunTimer();
                return true;
            }
            if (Location.X > ClientRect.Right - AutoScrollPadding.Right) {
                if (!ButtonRightEnabled) return true;
                if (MyTimer != null && !MyTimer.Enabled) RunTimer();
                return true;
            }
            if (Location.Y > ClientRect.Bottom - AutoScrollPadding.Bottom) {
                if (!ButtonBottomEnabled) return true;
                if (MyTimer != null && !MyTimer.Enabled) RunTimer();
                return true;
            }
            StopTimer();
            return true;
        }
        /// <summary>
        /// Stops any running repeat whatever the field; it works even when UseAutoScroll is off.
        /// </summary>
        public void StopAutoScroll() {
            if (MyTimer != null) MyTimer.Enabled = false;
        }
        //绘制方法
        public void DrawBar(bool Background) {
            // This draws the visible bars and then each arrow button; buttons with zero width are
            // skipped. It draws nothing without a Surface.
            if (!Enabled) return;
            if (Surface == null) return;
            if (MyVisibleVBar) DrawVBar();
            if (MyVisibleHBar) DrawHBar();
            DrawButtonTop(Background);
            DrawButtonBottom(Background);
            DrawButtonLeft(Background);
            DrawButtonRight(Background);
        }
        //位置刷新 Surface
        public void Update() {
            /*
             * 使用的资源索引：
             * 1.MyPosX      横向滚动条当前位置
             * 2.MyPosY      纵向滚动条当前位置
             */
            if (!Enabled) return;
            // In overlapped mode, the whole layout, including the bar and button rectangles, is
            // derived from the overlapped rectangle.
            if (UseOverlapped) {
                UpdateOverlapped();
                return;
            }
            // This uses the same clamping as GetPosX and GetPosY: upper limit first, then lower,
            // so content smaller than the client leaves the offset at 0.
            if (MyPosX + MyClientRect.Width > MyWidth)
                MyPosX = MyWidth - MyClientRect.Width;
            if (MyPosY + MyClientRect.Height > MyHeight)
                MyPosY = MyHeight - MyClientRect.Height;
            if (MyPosX < 0) MyPosX = 0;
            if (MyPosY < 0) MyPosY = 0;
            //横向滚动条
            if (MyWidth > MyClientRect.Width) {
                // In this mode, the bar rectangles are those the host set with SetHBarRect; Update
                // only decides visibility and sizes the slider. The bar shows only if the content
                // is wider than the client and the track is longer than the minimum slider.
                if (MyHBarRect.Width > MySliderMinSize.Width) {
                    MyVisibleHBar = true;
                    // This uses the same length and position formulas as SetHBar, so a track of
                    // 268, a client of 300 and content of 1200 give a 67-pixel slider.
                    int Length = Convert.ToInt32(MyHBarRect.Width * MyClientRect.Width / MyWidth);
                    if (Length < MySliderMinSize.Width) Length = MySliderMinSize.Width;
                    MyHSliderRect.X = MyHBarRect.X + Convert.ToInt32((MyHBarRect.Width - Length) * MyPosX / (MyWidth - MyClientRect.Width));
                    MyHSliderRect.Width = Length;
                } else {
                    MyVisibleHBar = false;
                }
            } else {
                MyVisibleHBar = false;
            }
            //纵向
            if (MyHeight > MyClientRect.Height) {
                // The vertical bar follows the same rule, with heights and the host-set vertical
                // track.
                if (MyVBarRect.Height > MySliderMinSize.Height) {
                    MyVisibleVBar = true;
                    int Length = Convert.ToInt32(MyVBarRect.Height * MyClientRect.Height / MyHeight);
                    if (Length < MySliderMinSize.Height) Length = MySliderMinSize.Height;
                    MyVSliderRect.Y = MyVBarRect.Y + Convert.ToInt32((MyVBarRect.Height - Length) * MyPosY / (MyHeight - MyClientRect.Height));
                    MyVSliderRect.Height = Length;
                } else {
                    MyVisibleVBar = false;
                }
            } else {
                MyVisibleVBar = false;
            }
        }
    }
}
