/*
 * Adds horizontal and vertical scroll bars and an optional draggable floating panel around the
 * client area of a TDDrawControl. SetScrollValues compares the content extent (ScrollMaxX/Y) with
 * the display size to decide which bars are shown, clamps the scroll offset, and derives each
 * slider's length and pixel position. SetScrollPos* turn a content offset into a slider position,
 * and SetScrollBarPos* do the reverse. Mouse and drag handlers classify the pointer with
 * GetScrollHoverType, then either run scroll-bar behaviour or forward to the virtual OnClient*
 * hooks that subclasses override. One timer repeats button scrolling while a button is held, and
 * another auto-scrolls during drag-and-drop; before a device is attached, setters only store
 * values and layout waits for OnResize.
 */
namespace TDDrawUser {
    using System;
    using System.Windows.Forms;
    using System.Collections.Generic;
    using System.Drawing;

    using TDDraw;

    /// <summary>
    /// Subclasses give the content size through SetScrollMax or ScrollMaxX/Y, draw in OnClientPaint
    /// offset by ScrollPosX/Y, and take client input through the OnClient* hooks. MyClientWidth and
    /// MyClientHeight hold the area left after the bars and are rewritten on every SetScrollValues
    /// run.
    /// </summary>
    public class TDScrollControl : TDDrawControl
    {
        // 作業用サーフェス
        private TDDrawSurface MySurface = new TDDrawSurface();

        // スクロールバーの表示
        private bool MyShowBarX;

        // バー横の幅　表示時の左右の長方形ボタンの幅を兼ねる
        private int MyButtonSizeX;

        // スクロールバーの幅
        private int MyBarSizeX;

        // 最小サイズ
        private int MyBarMinX;

        // 移動部分の幅
        private int MyScrollBarSizeX;

        // 移動部分の位置
        private int MyScrollBarPosX;

        // 最小幅
        private int MyScrollBarMinX;

        // 移動位置 OnScrollPosXChangedで確認可能
        private int MyScrollPosX;

        // 最大表示位置
        private int MyScrollMaxX;

        // ボタンを押した場合の変位幅
        private int MyButtonStepX = 1;

        // マウスホイールを移動させた場合の変位幅
        private int MyWheelStepX = 1;

        // スクロールバーの表示
        private bool MyShowBarY;

        // バー縦の幅　表示時の上下の長方形ボタンの幅を兼ねる
        private int MyButtonSizeY;

        // スクロールバーの幅
        private int MyBarSizeY;

        // 最小サイズ
        private int MyBarMinY;

        // 移動部分の幅
        private int MyScrollBarSizeY;

        // 移動部分の位置
        private int MyScrollBarPosY;

        // 最小幅
        private int MyScrollBarMinY;

        // 移動位置 OnScrollPosYChangedで確認可能
        private int MyScrollPosY;

        // 最大表示位置
        private int MyScrollMaxY;
        
        // ボタンを押した場合の変位幅
        private int MyButtonStepY = 1;

        // マウスホイールを移動させた場合の変位幅
        private int MyWheelStepY = 1;

        // クライアント部分の幅
        private int MyClientWidth;

        // クライアント部分の高さ
        private int MyClientHeight;

        // スクロールバーでのマウスの状態
        private TDScrollHoverType MyScrollHoverType = TDScrollHoverType.Nothing;

        // スクロールバーでの移動量
        private int MyScrollRef;

        // タイマー

        // ボタンを押した場合の間隔
        private Timer MyScrollTimer;
        /// <summary>
        /// Button-repeat timing in milliseconds. The first repeat fires 500 ms after the press and
        /// later ones every 50 ms. ScrollTimerTick switches to the run interval, and
        /// ResetScrollTimer restores the start interval so the next press waits again.
        /// </summary>
        private int MyScrollTimerStartInterval = 500;
        private int MyScrollTimerRunInterval = 50;

        // 自動スクロール
        // 間隔は50ミリ秒から250ミリ秒
        // ドラッグ＆ドロップを終了させるとタイマーはすぐに終了する
        private Timer MyAutoScrollTimer;

        // シンボルサーフェス
        private TDDrawImage MySymbolImage;

        // スクロールバーの色
        protected uint MyButtonColor = 4294375158u;
        /// <summary>
        /// Each normal/hover pair is chosen per part in OnDrawScrollBarX/Y by comparing that part
        /// with the current hover type. The values are passed unchanged to the surface fill calls.
        /// </summary>
        protected uint MyButtonHoverColor = 4293322470u;
        protected uint MyBarColor = uint.MaxValue;
        protected uint MyBarHoverColor = 4294506744u;
        protected uint MyScrollBarColor = 4293914607u;
        protected uint MyScrollBarHoverColor = 4293322470u;

        // 自動スクロールの場合のクライアント部分のマージン
        protected Padding MyAutoScrollMargin = new Padding(10, 10, 10, 10);

        // 4つの角
        protected uint MyFrameColor = 4294638330u;

        // パネル

        protected bool MyUsePanelShadow = true;
        /// <summary>
        /// The Panel setter keeps MyPanel as entry 0 of MyChildList. MyPanelRect is the panel's
        /// area, placed below the button by MovePanel. MyPanelRefPos is the pointer's offset inside
        /// the button, captured on press so a drag keeps the grab point.
        /// </summary>
        protected TDPanelControl MyPanel;
        protected TDDrawImage MyPanelImage;
        protected Rectangle MyPanelRect;
        /// <summary>
        /// The constructor replaces this with a zoomed rectangle and sets X to -1. The Panel setter
        /// reads that -1 as "not placed yet" and computes a default location.
        /// </summary>
        protected Rectangle MyPanelButtonRect = new Rectangle(0, 0, 30, 18);
        protected Point MyPanelRefPos;
        /// <summary>
        /// Offset of the drop shadow drawn behind both the panel and its button in DrawPanel.
        /// </summary>
        protected Point MyPanelShadowLocation = new Point(7, 7);
        protected Size MyPanelSize = new Size(30, 18);
        protected Size MyPanelButtonRound = new Size(7, 5);
        protected int MyPanelButtonBorderSize = 1;
        /// <summary>
        /// Colours for the panel shadow, the button face used when no MyPanelImage exists, and the
        /// button border.
        /// </summary>
        protected uint MyPanelShadowColor = 536870912u;
        protected uint MyPanelButtonBackColor = 3505977592u;
        protected uint MyPanelBorderColor = 4291875024u;

        /// <summary>
        /// The colour setters only store the value and do not repaint, so a change appears at the
        /// next paint.
        /// </summary>
        public uint ScrollButtonColor
        {
            get { return MyButtonColor; }
            set { MyButtonColor = value; }
        }

        public uint ScrollButtonHoverColor
        {
            get { return MyButtonHoverColor; }
            set { MyButtonHoverColor = value; }
        }

        public uint ScrollBarColor
        {
            get { return MyBarColor; }
            set { MyBarColor = value; }
        }

        public uint ScrollBarHoverColor
        {
            get { return MyBarHoverColor; }
            set { MyBarHoverColor = value; }
        }

        public uint ScrollSliderColor
        {
            get { return MyScrollBarColor; }
            set { MyScrollBarColor = value; }
        }

        public uint ScrollSliderHoverColor
        {
            get { return MyScrollBarHoverColor; }
            set { MyScrollBarHoverColor = value; }
        }

        public uint ScrollCornerColor
        {
            get { return MyFrameColor; }
            set { MyFrameColor = value; }
        }

        /// <summary>
        /// A strip of square tiles, each MyBarSizeX or MyBarSizeY wide. The bar painters read tile
        /// 0 and tile 1 for the top and bottom buttons, tiles 2 and 3 for the left and right
        /// buttons, and tiles 4 and 5 for the vertical and horizontal slider grips, so the strip
        /// needs at least six tiles.
        /// </summary>
        public TDDrawImage ScrollSymbolImage
        {
            get { return MySymbolImage; }
            set { MySymbolImage = value; }
        }

        /// <summary>
        /// The setter stores the value without repainting and without changing the cursor.
        /// </summary>
        public TDScrollHoverType ScrollHoverType
        {
            get
            {
                return MyScrollHoverType;
            }
            set
            {
                MyScrollHoverType = value;
            }
        }

        /// <summary>
        /// Width of the band along each client edge in which AutoScrollTimerTick scrolls during a
        /// drag.
        /// </summary>
        public Padding AutoScrollMargin
        {
            get { return MyAutoScrollMargin; }
            set { MyAutoScrollMargin = value; }
        }

        /// <summary>
        /// Reads the current content offset of the client area's top-left corner.
        /// </summary>
        public Point ScrollLocation
        {
            get
            {
                return new Point(MyScrollPosX, MyScrollPosY);
            }
            set
            {
                // With no device the client size is not known yet, so only negative values are
                // clamped here. The upper limit is applied when SetScrollValues runs during
                // OnResize.
                if (MyDevice == null)
                {
                    int X = value.X;
                    int Y = value.Y;
                    if (X < 0)
                    {
                        X = 0;
                    }
                    if (Y < 0)
                    {
                        Y = 0;
                    }
                    MyScrollPosX = X;
                    MyScrollPosY = Y;
                }
                else
                {
                    // SetScrollPos clamps both axes to the valid range, moves the sliders, raises
                    // the change hooks with AutoScroll false, and repaints.
                    SetScrollPos(false, value.X, value.Y);
                }
            }
        }

        /// <summary>
        /// Works like ScrollLocation for the horizontal axis only: it clamps negatives while
        /// detached and uses SetScrollPosX once a device exists.
        /// </summary>
        public int ScrollPosX
        {
            get
            {
                return MyScrollPosX;
            }
            set
            {
                if (MyDevice == null)
                {
                    if (value < 0)
                    {
                        value = 0;
                    }
                    MyScrollPosX = value;
                }
                else
                {
                    SetScrollPosX(false, value);
                }
            }
        }

        /// <summary>
        /// Total content width. Values above the display width make SetScrollValues show the
        /// horizontal bar; for example, 1000 against a 400-pixel display shows it.
        /// </summary>
        public int ScrollMaxX
        {
            get
            {
                return MyScrollMaxX;
            }
            set
            {
                MyScrollMaxX = value;
                // While detached only the value is stored; OnResize later lays out the bars from
                // it.
                if (MyDevice == null)
                {
                    return;
                }
                SetScrollValues();
                UpdatePaint(true);
            }
        }

        /// <summary>
        /// Bar thicknesses, not lengths. Width is the horizontal bar's height (MyBarSizeX) and
        /// Height is the vertical bar's width (MyBarSizeY).
        /// </summary>
        public Size ScrollSize
        {
            get
            {
                return new Size(MyBarSizeX, MyBarSizeY);
            }
        }

        /// <summary>
        /// Content units moved by one click on the left or right button and by each repeat tick
        /// while it is held.
        /// </summary>
        public int ButtonStepX
        {
            get
            {
                return MyButtonStepX;
            }
            set
            {
                MyButtonStepX = value;
            }
        }

        /// <summary>
        /// Multiplied by MyMouseWheelXDelta in OnMouseWheelX to give the horizontal wheel step.
        /// </summary>
        public int WheelStepX
        {
            get
            {
                return MyWheelStepX;
            }
            set
            {
                MyWheelStepX = value;
            }
        }

        /// <summary>
        /// Reports the drag auto-scroll timer, not the button-repeat timer. It returns false until
        /// a drag has first created the timer.
        /// </summary>
        public bool ScrollTimerRun
        {
            get
            {
                if (MyAutoScrollTimer == null)
                {
                    return false;
                }
                return MyAutoScrollTimer.Enabled;
            }
        }

        public int ScrollPosY
        {
            get
            {
                return MyScrollPosY;
            }
            set
            {
                if (MyDevice == null)
                {
                    if (value < 0)
                    {
                        value = 0;
                    }
                    MyScrollPosY = value;
                }
                else
                {
                    SetScrollPosY(false, value);
                }
            }
        }

        public int ScrollMaxY
        {
            get
            {
                return MyScrollMaxY;
            }
            set
            {
                MyScrollMaxY = value;
                if (MyDevice == null)
                {
                    return;
                }
                SetScrollValues();
                UpdatePaint(true);
            }
        }

        public int ButtonStepY
        {
            get
            {
                return MyButtonStepY;
            }
            set
            {
                MyButtonStepY = value;
            }
        }

        public int WheelStepY
        {
            get
            {
                return MyWheelStepY;
            }
            set
            {
                MyWheelStepY = value;
            }
        }

        /// <summary>
        /// Display width minus the vertical bar when that bar is shown. It is set by
        /// SetScrollValues and stays 0 before the first resize.
        /// </summary>
        public int ClientWidth
        {
            get
            {
                return MyClientWidth;
            }
        }

        public int ClientHeight
        {
            get
            {
                return MyClientHeight;
            }
        }

        /// <summary>
        /// The full display size, with the scroll bars and the corner included.
        /// </summary>
        public Size ControlSize
        {
            get
            {
                return new Size(
                  MyDisplayRect.Width,
                  MyDisplayRect.Height
                  );
            }
        }

        /// <summary>
        /// The attached panel is drawn and dragged by this control and painted as a child.
        /// </summary>
        public TDPanelControl Panel
        {
            get
            {
                return MyPanel;
            }
            set
            {
                if (MyPanel == value)
                {
                    return;
                }
                // The old panel is detached by removing it from the children and sending
                // DeviceInitialize with a null device.
                if (MyPanel != null)
                {
                    MyChildList.Remove(MyPanel);
                    if (MyDevice != null)
                    {
                        MyPanel.Message(TDDrawMessage.DeviceInitialize, null);
                    }
                }
                MyPanel = value;
                if (MyPanel == null)
                {
                    return;
                }
                // Index 0 paints last in ClientUpdatePaint's reverse loop, so the panel lies above
                // the other children.
                MyChildList.Insert(
                 0, MyPanel);
                if (MyDevice == null)
                {
                    return;
                }
                MyPanel.Message(
                  TDDrawMessage.DeviceInitialize, MyDevice
                  );
                // Default placement when no location was set. For example, with a 400×300 client,
                // a 30-wide panel and button, an 18-high button and a shadow offset of 7, X = 400
                // − 30 − 7 = 363 and Y = (300 − 18) / 2 − 9 = 132.
                if (MyPanelButtonRect.X == -1)
                {
                    MyPanelButtonRect.X =
                      MyClientWidth -
                      (MyPanelSize.Width + MyPanelButtonRect.Width) / 2 -
                      MyPanelShadowLocation.X;
                      MyPanelButtonRect.Y =
                      (MyClientHeight - MyPanelSize.Height) / 2 -
                      MyPanelButtonRect.Height / 2;
                }
                MovePanel(MyPanelButtonRect.X, MyPanelButtonRect.Y);
            }
        }

        /// <summary>
        /// The setter only stores the location, and setting it before attaching a panel skips the
        /// default placement. The panel and its clip are updated at the next MovePanel, which runs
        /// on resize or when a panel is set.
        /// </summary>
        public Point PanelButtonLocation
        {
            get
            {
                return MyPanelButtonRect.Location;
            }
            set
            {
                MyPanelButtonRect.Location = value;
            }
        }

        /// <summary>
        /// Used by MovePanel, which centres the panel horizontally under the button.
        /// </summary>
        public Size PanelSize
        {
            get
            {
                return MyPanelSize;
            }
            set
            {
                MyPanelSize = value;
            }
        }

        /// <summary>
        /// CreatePanelButton builds its image from the size current at that call, so set this
        /// before creating the button image.
        /// </summary>
        public Size PanelButtonSize
        {
            get
            {
                return MyPanelButtonRect.Size;
            }
            set
            {
                MyPanelButtonRect.Size = value;
            }
        }

        public Size PanelButtonRound
        {
            get
            {
                return MyPanelButtonRound;
            }
            set
            {
                MyPanelButtonRound = value;
            }
        }

        public bool UsePanelShadow
        {
            get
            {
                return MyUsePanelShadow;
            }
            set
            {
                MyUsePanelShadow = value;
            }
        }

        public Point PanelShadowLocation
        {
            get
            {
                return MyPanelShadowLocation;
            }
            set
            {
                MyPanelShadowLocation = value;
            }
        }

        public uint PanelShadowColor
        {
            get
            {
                return MyPanelShadowColor;
            }
            set
            {
                MyPanelShadowColor = value;
            }
        }

        public uint PanelButtonBackColor
        {
            get
            {
                return MyPanelButtonBackColor;
            }
            set
            {
                MyPanelButtonBackColor = value;
            }
        }

        public uint PanelBorderColor
        {
            get
            {
                return MyPanelBorderColor;
            }
            set
            {
                MyPanelBorderColor = value;
            }
        }

        /// <summary>
        /// Every pixel measure is scaled through TDGlobalSetting so bars and panel follow the
        /// global zoom.
        /// </summary>
        protected TDScrollControl()
        {
            MyButtonSizeX = TDGlobalSetting.ZoomInt32(18);
            MyScrollBarSizeX = TDGlobalSetting.ZoomInt32(5);
            MyScrollBarPosX = TDGlobalSetting.ZoomInt32(20);
            MyScrollBarMinX = TDGlobalSetting.ZoomInt32(7);
            MyWheelStepX = 1;
            MyButtonStepX = 1;
            MyBarSizeX = TDGlobalSetting.ZoomInt32(16);
            // Smallest bar length that still fits two buttons and a minimum slider. Unscaled this
            // is 18·2 + 7 + 1 = 44, and SetScrollValues hides any bar shorter than this.
            MyBarMinX = MyButtonSizeX * 2 + MyScrollBarMinX + 1;
            MyButtonSizeY = TDGlobalSetting.ZoomInt32(18);
            MyScrollBarSizeY = TDGlobalSetting.ZoomInt32(5);
            MyScrollBarPosY = TDGlobalSetting.ZoomInt32(20);
            MyScrollBarMinY = TDGlobalSetting.ZoomInt32(7);
            MyWheelStepY = 1;
            MyButtonStepY = 1;
            MyBarSizeY = TDGlobalSetting.ZoomInt32(16);
            MyBarMinY = MyButtonSizeY * 2 + MyScrollBarMinY + 1;
            // Builds the symbol strip from three resource sizes with a 16×16 base tile.
            MySymbolImage = TDGlobalSetting.ZoomImage(
              Properties.Resources.ImageScrollControlSmall,
              Properties.Resources.ImageScrollControlMiddle,
              Properties.Resources.ImageScrollControlLarge,
              16, 16
              );
            MyPanelShadowLocation =
              TDGlobalSetting.ZoomPoint(7, 7);
            MyPanelButtonRect =
              TDGlobalSetting.ZoomRectangle(0, 0, 30, 18);
            // Marks the panel button as unplaced; see the Panel setter.
            MyPanelButtonRect.X = -1;
            MyPanelSize = TDGlobalSetting.ZoomSize(30, 18);
            MyPanelButtonRound = TDGlobalSetting.ZoomSize(7, 5);
            MyPanelButtonBorderSize =
              TDGlobalSetting.ZoomInt32Min(1);
            MyChildList =
              new List<TDDrawControl>();
        }

        /// <summary>
        /// Repeat step for a held scroll button. It reads the current hover type each tick, so any
        /// type other than the four buttons stops the timer. A step that can no longer move, at
        /// either end of the range, stops it too.
        /// </summary>
        private void ScrollTimerTick(object sender, EventArgs e)
        {
            if (MyDevice == null)
            {
                ResetScrollTimer();
                return;
            }
            // Button steps pass AutoScroll false, so hooks see them as user scrolling.
            switch (MyScrollHoverType)
            {
                case TDScrollHoverType.ButtonTop:
                    if (!SetScrollPosY(
                             false, MyScrollPosY - MyButtonStepY
                             ))
                    {
                        ResetScrollTimer();
                        return;
                    }
                    break;
                case TDScrollHoverType.ButtonBottom:
                    if (!SetScrollPosY(
                             false, MyScrollPosY + MyButtonStepY
                             ))
                    {
                        ResetScrollTimer();
                        return;
                    }
                    break;
                case TDScrollHoverType.ButtonLeft:
                    if (!SetScrollPosX(
                            false, MyScrollPosX - MyButtonStepX
                             ))
                    {
                        ResetScrollTimer();
                        return;
                    }
                    break;
                case TDScrollHoverType.ButtonRight:
                    if (!SetScrollPosX(
                             false, MyScrollPosX + MyButtonStepX
                             ))
                    {
                        ResetScrollTimer();
                        return;
                    }
                    break;
                default:
                    ResetScrollTimer();
                    return;
            }
            // Reached only after a successful step, which has already run UpdatePaint.
            MyDevice.ToDeviceClip();
            // After the first repeat has waited the 500 ms start interval, later ticks run every
            // 50 ms.
            if (MyScrollTimer.Interval ==
                     MyScrollTimerStartInterval)
            {
                MyScrollTimer.Interval =
                  MyScrollTimerRunInterval;
            }
        }

        /// <summary>
        /// Drag auto-scroll: per axis, the distance by which the pointer lies inside the edge band
        /// becomes the step. For example, with a left margin of 10 and X = 3 the step is −7, and
        /// with a client width of 400, a right margin of 10 and X = 395 it is +5.
        /// </summary>
        private void AutoScrollTimerTick(object sender, EventArgs e)
        {
            if (MyDevice == null)
            {
                ResetAutoScrollTimer();
                return;
            }
            int MovePosX = 0;
            int MovePosY = 0;
              // Only an axis whose content is larger than the client area can scroll.
              if (MyScrollMaxX - MyClientWidth > 0) {
                if (MyClientWidth > MyAutoScrollMargin.Horizontal)
                {
                    if (MyMouseLocation.X < MyAutoScrollMargin.Left)
                    {
                        MovePosX = MyMouseLocation.X - MyAutoScrollMargin.Left;
                    }
                    if (MyMouseLocation.X > MyClientWidth - MyAutoScrollMargin.Right)
                    {
                        MovePosX = MyMouseLocation.X - (MyClientWidth - MyAutoScrollMargin.Right);
                    }
                }
                else
                {
                    // When the client is no wider than both margins together, the half-width is
                    // the band. With a width of 16, Half is 8, so X = 3 gives −5, X = 12 gives +4,
                    // and X = 8 gives no step.
                    int Half = MyClientWidth / 2;
                    if (MyMouseLocation.X < Half)
                    {
                        MovePosX = MyMouseLocation.X - Half;
                    }
                    if (MyMouseLocation.X > MyClientWidth - Half)
                    {
                        MovePosX = MyMouseLocation.X - (MyClientWidth - Half);
                    }
                }
            }
            // The vertical axis mirrors the horizontal logic, using the top and bottom margins.
            if (MyScrollMaxY - MyClientHeight > 0)              {
                if (MyClientHeight > MyAutoScrollMargin.Vertical) {
                    if (MyMouseLocation.Y < MyAutoScrollMargin.Top)
                    {
                        MovePosY = MyMouseLocation.Y -
                                     MyAutoScrollMargin.Top;
                    }
                    if (MyMouseLocation.Y >
                            MyClientHeight - MyAutoScrollMargin.Bottom)
                    {
                        MovePosY = MyMouseLocation.Y -
                           (MyClientHeight - MyAutoScrollMargin.Bottom);
                    }
                }
                else
                {
                    // The half-height band applies when the client is no taller than the two
                    // vertical margins combined.
                    int Half = MyClientHeight / 2;
                    if (MyMouseLocation.Y < Half)
                    {
                        MovePosY = MyMouseLocation.Y - Half;
                    }
                    if (MyMouseLocation.Y > MyClientHeight - Half)
                    {
                        MovePosY = MyMouseLocation.Y -
                            (MyClientHeight - Half);
                    }
                }
            }
            // When both axes move, one SetScrollPos call raises a single OnScrollChanged. A
            // successful step shortens the interval by 25 ms down to 50 ms. A failed step, or a
            // pointer outside the bands, lengthens it by 50 ms up to 250 ms.
            if (MovePosX != 0 && MovePosY != 0)
            {
                if (SetScrollPos(
                    true, MyScrollPosX + MovePosX,
                      MyScrollPosY + MovePosY))
                {
                    RunAutoScrollTimerFaster();
                    MyDevice.ToDeviceClip();
                }
                else
                {
                    RunAutoScrollTimerSlower();
                }
            }
            else if (MovePosX != 0)
            {
                if (SetScrollPosX(
                        true, MyScrollPosX + MovePosX))
                {
                    RunAutoScrollTimerFaster();
                    MyDevice.ToDeviceClip();
                }
                else
                {
                    RunAutoScrollTimerSlower();
                }
            }
            else if (MovePosY != 0)
            {
                if (SetScrollPosY(
                      true, MyScrollPosY + MovePosY))
                {
                    RunAutoScrollTimerFaster();
                    MyDevice.ToDeviceClip();
                }
                else
                {
                    RunAutoScrollTimerSlower();
                }
            }
            else
            {
                RunAutoScrollTimerSlower();
            }
        }

        /// <summary>
        /// Hit-tests MyMouseLocation. The vertical-bar strip is checked first, then the horizontal
        /// strip, then the panel button; anything else counts as Client.
        /// </summary>
        protected TDScrollHoverType GetScrollHoverType()
        {
            int X = MyMouseLocation.X;
            int Y = MyMouseLocation.Y;
            // Down the strip: top button, track above the slider, slider, track below, bottom
            // button. Y at or beyond MyClientHeight is the corner square and returns Frame. For
            // example, with a 300-high display and a 16-thick horizontal bar, Y = 290 is past the
            // client height of 284, so it returns Frame.
            if (MyShowBarY &&
                       X >= MyDisplayRect.Width - MyBarSizeY)
            {
                if (Y < MyButtonSizeY)
                {
                    return TDScrollHoverType.ButtonTop;
                }
                if (Y < MyScrollBarPosY)
                {
                    return TDScrollHoverType.BarTop;
                }
                if (Y < MyScrollBarPosY + MyScrollBarSizeY)
                {
                    return TDScrollHoverType.ScrollBarY;
                }
                if (Y < MyClientHeight - MyButtonSizeY)
                {
                    return TDScrollHoverType.BarBottom; 
                }
                if (Y < MyClientHeight)
                {
                    return TDScrollHoverType.ButtonBottom;
                }
                return TDScrollHoverType.Frame;
            }
            // Mirrors the vertical test along X. The corner is already taken by the check above
            // whenever both bars are shown.
            if (MyShowBarX &&
                       Y >= MyDisplayRect.Height - MyBarSizeX)
            {
                if (X < MyButtonSizeX)
                {
                    return TDScrollHoverType.ButtonLeft;
                }
                if (X < MyScrollBarPosX)
                {
                    return TDScrollHoverType.BarLeft;
                }
                if (X < MyScrollBarPosX + MyScrollBarSizeX)
                {
                    return TDScrollHoverType.ScrollBarX;
                }
                if (X < MyClientWidth - MyButtonSizeX)
                {
                    return TDScrollHoverType.BarRight;
                }
                if (X < MyClientWidth)
                {
                    return TDScrollHoverType.ButtonRight;
                }
                return TDScrollHoverType.Frame;
            }
            // Only the button is hit-tested. The area of the panel below it still returns Client.
            if (MyPanel != null)
            {
                if (X >= MyPanelButtonRect.X &&
                         X < MyPanelButtonRect.Right &&
                         Y >= MyPanelButtonRect.Y &&
                         Y < MyPanelButtonRect.Bottom)
                {
                    return TDScrollHoverType.ButtonPanel;
                }
            }
            return TDScrollHoverType.Client;
        }

        /// <summary>
        /// Lays out the bars from the display size and the content extent, then clamps the offset
        /// and places the sliders. This order matters because each bar shrinks the space left for
        /// the other.
        /// </summary>
        private void SetScrollValues()
        {
            int ClientWidth = MyDisplayRect.Width;
            int ClientHeight = MyDisplayRect.Height;

            MyShowBarX = false;
            MyShowBarY = false;
            // Three passes decide the bars. For example, on a 400×300 display with content 390×500
            // and a 16-pixel bar, the first pass shows no horizontal bar. Then 500 > 300 shows the
            // vertical bar and the width drops to 384. The recheck below finds 390 > 384 and adds
            // the horizontal bar, so the height becomes 284.
            if (MyScrollMaxX > ClientWidth)
            {
                MyShowBarX = true;
                ClientHeight -= MyBarSizeX;
            }
            if (MyScrollMaxY > ClientHeight)
            {
                MyShowBarY = true;
                ClientWidth -= MyBarSizeY;
            }
            // Second horizontal check, needed because the vertical bar may have just narrowed the
            // width.
            if (!MyShowBarX && MyScrollMaxX > ClientWidth)
            {
                MyShowBarX = true;
                ClientHeight -= MyBarSizeX;
            }

            // Drops bars that cannot fit and gives their thickness back to the client area. On a
            // wide display the vertical bar is tested first on length alone. The horizontal bar is
            // then dropped if the content now fits, if it is shorter than MyBarMinX, or if the
            // display is no taller than the bar. The tall branch below swaps the axes.
            if (MyDisplayRect.Width > MyDisplayRect.Height)
            {
                if (ClientHeight < MyBarMinY)
                {
                    if (MyShowBarY)
                    {
                        ClientWidth += MyBarSizeY;
                    }
                    MyShowBarY = false;
                }
                if (ClientWidth >= MyScrollMaxX ||
                    ClientWidth < MyBarMinX ||
                    MyDisplayRect.Height <= MyBarSizeX)
                {
                    if (MyShowBarX)
                    {
                        ClientHeight += MyBarSizeX;
                    }
                    MyShowBarX = false;
                }
            }
            else
            {
                // Tall display: the horizontal bar is tested on length alone, and the vertical bar
                // goes through the fuller test.
                if (ClientWidth < MyBarMinX)
                {
                    if (MyShowBarX)
                    {
                        ClientHeight += MyBarSizeX;
                    }
                    MyShowBarX = false;
                }
                if (ClientHeight >= MyScrollMaxY ||
                    ClientHeight < MyBarMinY ||
                    MyDisplayRect.Width <= MyBarSizeY)
                {
                    if (MyShowBarY)
                    {
                        ClientWidth += MyBarSizeY;
                    }
                    MyShowBarY = false;
                }
            }
            // Clamps the offset to [0, max − client]; the lower clamp wins when the content fits.
            // For example, with a max of 1000, a client width of 384 and an offset of 800, the
            // offset becomes 616.
            int PosX = MyScrollPosX;
            int PosY = MyScrollPosY;
            if (PosX > MyScrollMaxX - ClientWidth)
            {
                PosX = MyScrollMaxX - ClientWidth;
            }
            if (PosX < 0)
            {
                PosX = 0;
            }
            if (PosY > MyScrollMaxY - ClientHeight)
            {
                PosY = MyScrollMaxY - ClientHeight;
            }
            if (PosY < 0)
            {
                PosY = 0;
            }
            // Slider length is the visible fraction of the track between the buttons, never below
            // the minimum. With a client width of 384, a max of 1000 and 18-pixel buttons, the
            // track is 348 and the length is 0.384 × 348 ≈ 134.
            if (MyShowBarX)
            {
                double Size = ClientWidth;
                Size /= MyScrollMaxX;
                Size *= ClientWidth - MyButtonSizeX * 2;
                if (Size < MyScrollBarMinX)
                {
                    Size = MyScrollBarMinX;
                }
                // Convert.ToInt32 on a double rounds to the nearest integer rather than
                // truncating.
                MyScrollBarSizeX = Convert.ToInt32(Size);
                // Pixels of slider travel per content unit. Continuing the example, (348 − 134) /
                // 616 ≈ 0.347, so offset 616 puts the slider at 18 + 214 = 232 and its end at 366
                // = 384 − 18.
                Size = ClientWidth - MyButtonSizeX * 2 - MyScrollBarSizeX;
                Size /= MyScrollMaxX - ClientWidth;
                MyScrollBarPosX = MyButtonSizeX +
                  Convert.ToInt32(PosX * Size);
            }
            // Same mapping for the vertical bar, using heights.
            if (MyShowBarY)
            {
                double Size = ClientHeight;
                Size /= MyScrollMaxY;
                Size *= ClientHeight - MyButtonSizeY * 2;
                if (Size < MyScrollBarMinY)
                {
                    Size = MyScrollBarMinY;
                }
                MyScrollBarSizeY = Convert.ToInt32(Size);
                Size = ClientHeight - MyButtonSizeY * 2 -
                         MyScrollBarSizeY;
                Size /= MyScrollMaxY - ClientHeight;
                MyScrollBarPosY = MyButtonSizeY +
                  Convert.ToInt32(PosY * Size);
            }
            // Exactly one hook fires, with AutoScroll false: OnScrollChanged when both axes move,
            // otherwise the hook for the axis that moved. The hooks run before MyClientWidth and
            // MyClientHeight are stored below, so inside them ClientWidth and ClientHeight still
            // report the previous values.
            if (MyScrollPosX != PosX)
            {
                if (MyScrollPosY != PosY)
                {
                    MyScrollPosX = PosX;
                    MyScrollPosY = PosY;
                    OnScrollChanged(false);
                }
                else
                {
                    MyScrollPosX = PosX;
                    OnScrollPosXChanged(false);
                }
            }
            else if (MyScrollPosY != PosY)
            {
                MyScrollPosY = PosY;
                OnScrollPosYChanged(false);
            }
            // GetScrollHoverType, SetScrollPos*, MovePanel and ClientUpdatePaint all read these
            // stored sizes.
            MyClientWidth = ClientWidth;
            MyClientHeight = ClientHeight;
        }

        /// <summary>
        /// Moves the horizontal offset and returns whether it changed. Callers use false to stop
        /// the repeat timer or to slow auto-scroll. For example, stepping −1 from offset 0 clamps
        /// back to 0 and returns false.
        /// </summary>
        private bool SetScrollPosX(bool AutoScroll, int PosX)
        {
            if (PosX > MyScrollMaxX - MyClientWidth)
            {
                PosX = MyScrollMaxX - MyClientWidth;
            }
            if (PosX < 0)
            {
                PosX = 0;
            }
            // No hook and no repaint run when the clamped value equals the current offset.
            if (MyScrollPosX == PosX)
            {
                return false;
            }
            // Uses the same ratio as SetScrollValues but keeps the current slider length.
            double Size = MyClientWidth - MyButtonSizeX * 2 -
                              MyScrollBarSizeX;
            Size /= MyScrollMaxX - MyClientWidth;
            MyScrollBarPosX = MyButtonSizeX +
              Convert.ToInt32(PosX * Size);
            MyScrollPosX = PosX;
            OnScrollPosXChanged(AutoScroll);
            UpdatePaint(true);
            return true;
        }

        /// <summary>
        /// Vertical counterpart of SetScrollPosX, with the same clamping, return value and single
        /// repaint.
        /// </summary>
        private bool SetScrollPosY(bool AutoScroll, int PosY)
        {
            if (PosY > MyScrollMaxY - MyClientHeight)
            {
                PosY = MyScrollMaxY - MyClientHeight;
            }
            if (PosY < 0)
            {
                PosY = 0;
            }
            if (MyScrollPosY == PosY)
            {
                return false;
            }
            double Size = MyClientHeight - MyButtonSizeY * 2 -
                              MyScrollBarSizeY;
            Size /= MyScrollMaxY - MyClientHeight;
            MyScrollBarPosY = MyButtonSizeY +
              Convert.ToInt32(PosY * Size);
            MyScrollPosY = PosY;
            OnScrollPosYChanged(AutoScroll);
            UpdatePaint(true);
            return true;
        }

        /// <summary>
        /// Sets both axes in one step. Slider positions are recomputed only for axes that moved,
        /// and a single repaint follows.
        /// </summary>
        private bool SetScrollPos(bool AutoScroll, int PosX, int PosY)
        {
            if (PosX > MyScrollMaxX - MyClientWidth)
            {
                PosX = MyScrollMaxX - MyClientWidth;
            }
            if (PosX < 0)
            {
                PosX = 0;
            }
            // Compared with the old offset before it is assigned further down, which is how the
            // hook choice below can tell which axes moved.
            if (MyScrollPosX != PosX)
            {
                double Size = MyClientWidth -
                      MyButtonSizeX * 2 - MyScrollBarSizeX;
                Size /= MyScrollMaxX - MyClientWidth;
                MyScrollBarPosX = MyButtonSizeX +
                  Convert.ToInt32(PosX * Size);
            }
            if (PosY > MyScrollMaxY - MyClientHeight)
            {
                PosY = MyScrollMaxY - MyClientHeight;
            }
            if (PosY < 0)
            {
                PosY = 0;
            }
            if (MyScrollPosY != PosY)
            {
                double Size = MyClientHeight -
                      MyButtonSizeY * 2 - MyScrollBarSizeY;
                Size /= MyScrollMaxY - MyClientHeight;
                MyScrollBarPosY = MyButtonSizeY +
                  Convert.ToInt32(PosY * Size);
            }
            // Same event rule as SetScrollValues, except AutoScroll is passed through, so
            // auto-scroll steps reach the hooks as true.
            if (MyScrollPosX != PosX)
            {
                if (MyScrollPosY != PosY)
                {
                    MyScrollPosX = PosX;
                    MyScrollPosY = PosY;
                    OnScrollChanged(AutoScroll);
                }
                else
                {
                    MyScrollPosX = PosX;
                    OnScrollPosXChanged(AutoScroll);
                }
            }
            else if (MyScrollPosY != PosY)
            {
                MyScrollPosY = PosY;
                OnScrollPosYChanged(AutoScroll);
            }
            else
            {
                return false;
            }
            // Reached only when at least one axis changed; otherwise the method has already
            // returned false.
            UpdatePaint(true);
            return true;
        }

        private void SetScrollBarPosX(int PosX)
        {
            // Inverse mapping from slider pixels to content units. For example, with 616 units
            // over 214 pixels of travel the ratio is ≈ 2.879, so a slider at 125 gives (125 − 18)
            // × 2.879 ≈ 308.
            double Size = MyScrollMaxX - MyClientWidth;
            Size /= MyClientWidth - MyButtonSizeX * 2 - MyScrollBarSizeX;
            MyScrollBarPosX = PosX;
            if (MyScrollBarPosX < MyButtonSizeX)
            {
                MyScrollBarPosX = MyButtonSizeX;
            }
            // Keeps the slider between the two buttons. The raw clamped pixel is kept in
            // MyScrollBarPosX, so the slider follows the pointer exactly instead of snapping to
            // the rounded offset.
            if (MyScrollBarPosX >
                 MyClientWidth - MyButtonSizeX - MyScrollBarSizeX)
            {
                MyScrollBarPosX =
                  MyClientWidth - MyButtonSizeX - MyScrollBarSizeX;
            }
            // The offset at the track's far end becomes max − client, matching the clamping
            // elsewhere.
            PosX = Convert.ToInt32((MyScrollBarPosX - MyButtonSizeX) * Size);
            // When the rounded offset has not changed, the method returns without raising a change
            // or repainting.
            if (MyScrollPosX == PosX)
            {
                return;
            }
            MyScrollPosX = PosX;
            OnScrollPosXChanged(false);
            UpdatePaint(true);
        }

        private void SetScrollBarPosY(int PosY)
        {
            double Size = MyScrollMaxY - MyClientHeight;
            Size /= MyClientHeight - MyButtonSizeY * 2 - MyScrollBarSizeY;
            MyScrollBarPosY = PosY;
            if (MyScrollBarPosY < MyButtonSizeY)
            {
                MyScrollBarPosY = MyButtonSizeY;
            }
            if (MyScrollBarPosY >
                 MyClientHeight - MyButtonSizeY - MyScrollBarSizeY)
            {
                MyScrollBarPosY =
                  MyClientHeight - MyButtonSizeY - MyScrollBarSizeY;
            }
            PosY = Convert.ToInt32((MyScrollBarPosY - MyButtonSizeY) * Size);
            if (MyScrollPosY == PosY)
            {
                return;
            }
            MyScrollPosY = PosY;
            OnScrollPosYChanged(false);
            UpdatePaint(true);
        }

        /// <summary>
        /// The timer is created on first use and reused afterwards. It starts at the slow interval
        /// because ResetScrollTimer always restores it.
        /// </summary>
        private void RunScrollTimer()
        {
            if (MyScrollTimer != null)
            {
                MyScrollTimer.Enabled = true;
                return;
            }
            MyScrollTimer = new Timer();
            MyScrollTimer.Interval = MyScrollTimerStartInterval;
            MyScrollTimer.Tick += ScrollTimerTick;
            MyScrollTimer.Enabled = true;
        }

        /// <summary>
        /// Stops the repeat and restores the 500 ms start delay for the next press.
        /// </summary>
        private void ResetScrollTimer()
        {
            if (MyScrollTimer == null)
            {
                return;
            }
            MyScrollTimer.Enabled = false;
            // Without this, the next press would repeat at 50 ms right away.
            MyScrollTimer.Interval = MyScrollTimerStartInterval;
        }

        /// <summary>
        /// Created lazily like the repeat timer. On re-enable it keeps whatever interval it had
        /// when it was last stopped.
        /// </summary>
        private void RunAutoScrollTimer()
        {
            if (MyAutoScrollTimer != null)
            {
                MyAutoScrollTimer.Enabled = true;
                return;
            }
            MyAutoScrollTimer = new Timer();
            // Starts at the slowest rate of 250 ms; AutoScrollTimerTick then speeds it up or slows
            // it down.
            MyAutoScrollTimer.Interval = 250;
            MyAutoScrollTimer.Tick += AutoScrollTimerTick;
            MyAutoScrollTimer.Enabled = true;
        }

        /// <summary>
        /// Steps of 25 ms, so going from 250 ms to 50 ms takes eight successful ticks. It is called
        /// only from AutoScrollTimerTick, so the timer already exists.
        /// </summary>
        private void RunAutoScrollTimerFaster()
        {
            int Interval = MyAutoScrollTimer.Interval;
            if (Interval == 50)
            {
                return;
            }
            Interval -= 25;
            if (Interval < 50)
            {
                MyAutoScrollTimer.Interval = 50;
            }
            else
            {
                MyAutoScrollTimer.Interval = Interval;
            }
        }

        /// <summary>
        /// Steps of 50 ms, so slowing from 50 ms back to 250 ms takes four ticks. Auto-scroll
        /// therefore speeds up gradually and slows down quickly.
        /// </summary>
        private void RunAutoScrollTimerSlower()
        {
            int Interval = MyAutoScrollTimer.Interval;
            if (Interval == 250)
            {
                return;
            }
            Interval += 50;
            if (Interval > 250)
            {
                MyAutoScrollTimer.Interval = 250;
            }
            else
            {
                MyAutoScrollTimer.Interval = Interval;
            }
        }

        /// <summary>
        /// Only disables the timer. The interval is kept and reused by the next RunAutoScrollTimer.
        /// </summary>
        private void ResetAutoScrollTimer()
        {
            if (MyAutoScrollTimer == null)
            {
                return;
            }
            MyAutoScrollTimer.Enabled = false;
        }

        /// <summary>
        /// Builds a three-cell image, each cell Width wide. DrawPanel draws cell 0 normally, cell 1
        /// on hover, and cell 2 on hover with a mouse button held. Colors must hold at least twelve
        /// entries, taken four per cell in order.
        /// </summary>
        protected TDDrawImage CreateButtonImage(
          int Width, int Height, int RoundX, int RoundY,
          uint[] Colors)
        {
            // The width is Width × 3 so the three states sit side by side.
            TDDrawImage Image = new TDDrawImage(Width * 3, Height, true);
            TDDrawSurface Surface = new TDDrawSurface();
            Surface.SetClip(Image);
            // Only the first cell receives the rounded-rectangle fill before the per-row colour
            // arrays are written.
            Surface.FillRectangleRound(0, 0, Width, Height,
              RoundX, RoundY, 0x00000001);
            // Each DrawLineXColorArray call writes one cell, from a colour array sized to Height
            // and built from that cell's four colours.
            uint[] RoundColors = CreateRoundColor(Height, 1.0, 0.5,
              GetColorS(Colors[0x00]),
              GetColorS(Colors[0x01]),
              GetColorS(Colors[0x02]),
              GetColorS(Colors[0x03])
              );
            Surface.DrawLineXColorArray(
              0, 0, Width, Image, RoundColors);
            RoundColors = CreateRoundColor(Height, 1.0, 0.5,
              GetColorS(Colors[0x04]),
              GetColorS(Colors[0x05]),
              GetColorS(Colors[0x06]),
              GetColorS(Colors[0x07])
              );
            Surface.DrawLineXColorArray(
              Width, 0, Width, Image, RoundColors);
            RoundColors = CreateRoundColor(Height, 1.0, 0.5,
              GetColorS(Colors[0x08]),
              GetColorS(Colors[0x09]),
              GetColorS(Colors[0x0a]),
              GetColorS(Colors[0x0b])
              );
            Surface.DrawLineXColorArray(
              Width * 2, 0, Width, Image, RoundColors);
            return Image;
        }
        /// <summary>
        /// Sets both extents at once. Unlike the ScrollMaxX/Y setters it does not repaint, so the
        /// caller must repaint itself.
        /// </summary>
        protected void SetScrollMax(int Width, int Height)
        {
            MyScrollMaxX = Width;
            MyScrollMaxY = Height;
            if (MyDevice == null)
            {
                return;
            }
            SetScrollValues();
        }

        /// <summary>
        /// Zeroes the offsets directly, with no hooks, no slider update and no repaint. Sliders
        /// move at the next SetScrollValues.
        /// </summary>
        protected void ResetScrollPos()
        {
            MyScrollPosX = 0;
            MyScrollPosY = 0;
        }

        /// <summary>
        /// Draws onto MySurface, whose clip spans the whole display (see OnResize), so the bars are
        /// drawn outside the client clip.
        /// </summary>
        protected void DrawScrollBar()
        {
            // The corner square is drawn only when both bars exist, and each bar's length is
            // shortened by the other bar's thickness.
            if (MyShowBarX && MyShowBarY)
            {
                OnDrawScrollFrame(MySurface,
                  MyDisplayRect.Width - MyBarSizeY,
                  MyDisplayRect.Height - MyBarSizeX,
                  MyBarSizeY, MyBarSizeX);
            }
            if (MyShowBarX)
            {
                OnDrawScrollBarX(MySurface, MyScrollHoverType,
                  MyDisplayRect.Height - MyBarSizeX,
                  MyShowBarY ?
                    MyDisplayRect.Width - MyBarSizeY :
                    MyDisplayRect.Width,
                  MyBarSizeX, MyScrollBarPosX,
                  MyScrollBarSizeX, MyButtonSizeX);
            }
            if (MyShowBarY)
            {
                OnDrawScrollBarY(MySurface, MyScrollHoverType,
                  MyDisplayRect.Width - MyBarSizeY,
                  MyBarSizeY,
                  MyShowBarX ?
                    MyDisplayRect.Height - MyBarSizeX :
                    MyDisplayRect.Height,
                  MyScrollBarPosY,
                  MyScrollBarSizeY, MyButtonSizeY);
            }
        }

        /// <summary>
        /// Starting needs at least one axis with more content than the client area, so a drag over
        /// fitting content never starts the timer. Stopping always runs.
        /// </summary>
        protected void AutoScrollTimer(bool Run)
        {
            if (Run)
            {
                if (MyScrollMaxX - MyClientWidth > 0 ||
                     MyScrollMaxY - MyClientHeight > 0)
                {
                    RunAutoScrollTimer();
                }
            }
            else
            {
                ResetAutoScrollTimer();
            }
        }

        /// <summary>
        /// Draw order is panel shadow, button shadow, button face, then border, each later layer
        /// over the earlier ones.
        /// </summary>
        protected void DrawPanel()
        {
            if (MyPanel == null)
            {
                return;
            }

            // The panel shadow takes the panel's own rounded or square shape and corner size.
            if (MyPanel.UseRoundRectangle) {
                  if (MyUsePanelShadow) {
                    FillRectangleRoundAlpha(
                      MyPanelRect.X + MyPanelShadowLocation.X,
                      MyPanelRect.Y + MyPanelShadowLocation.Y,
                      MyPanelRect.Width, MyPanelRect.Height,
                      MyPanel.RoundSize.Width, MyPanel.RoundSize.Height,
                      MyPanelShadowColor);
                }
            }
            else if (MyUsePanelShadow)
            {
                FillRectangleAlpha(
                  MyPanelRect.X + MyPanelShadowLocation.X,
                  MyPanelRect.Y + MyPanelShadowLocation.Y,
                  MyPanelRect.Width, MyPanelRect.Height,
                  MyPanelShadowColor);
            }
            if (MyUsePanelShadow)
            {
                FillRectangleRoundAlpha(
                  MyPanelButtonRect.X + MyPanelShadowLocation.X,
                  MyPanelButtonRect.Y + MyPanelShadowLocation.Y,
                  MyPanelButtonRect.Width, MyPanelButtonRect.Height,
                  MyPanelButtonRound.Width, MyPanelButtonRound.Height,
                  MyPanelShadowColor);
            }
            // With no image from CreatePanelButton the face is a flat fill; otherwise the cell is
            // picked from hover and button state.
            if (MyPanelImage == null)
            {
                FillRectangleRoundAlpha(
                  MyPanelButtonRect.X, MyPanelButtonRect.Y,
                  MyPanelButtonRect.Width, MyPanelButtonRect.Height,
                  MyPanelButtonRound.Width, MyPanelButtonRound.Height,
                  MyPanelButtonBackColor);
            }
            else
            {
                // Source X selects the cell: Width is hover, 2 × Width is hover with a mouse
                // button held, and 0 is the normal cell.
                if (MyScrollHoverType == TDScrollHoverType.ButtonPanel)
                {
                    if (MyMouseButton == MouseButtons.None)
                    {
                        DrawImageAlpha(MyPanelButtonRect.X,
                          MyPanelButtonRect.Y,
                          MyPanelButtonRect.Width,
                          MyPanelButtonRect.Height,
                          MyPanelImage,
                          MyPanelButtonRect.Width,
                          0);
                    }
                    else
                    {
                        DrawImageAlpha(MyPanelButtonRect.X,
                          MyPanelButtonRect.Y,
                          MyPanelButtonRect.Width,
                          MyPanelButtonRect.Height,
                          MyPanelImage,
                          MyPanelButtonRect.Width * 2, 0);
                    }
                }
                else
                {
                    DrawImageAlpha(MyPanelButtonRect.X,
                      MyPanelButtonRect.Y,
                      MyPanelButtonRect.Width,
                      MyPanelButtonRect.Height,
                      MyPanelImage, 0, 0);
                }
            }
            // The border is drawn last so it stays over whichever face was drawn.
            DrawRectangleRoundSize(
              MyPanelButtonRect.X, MyPanelButtonRect.Y,
              MyPanelButtonRect.Width, MyPanelButtonRect.Height,
              MyPanelButtonRound.Width, MyPanelButtonRound.Height,
              MyPanelButtonBorderSize, MyPanelBorderColor);
        }

        /// <summary>
        /// Places the button and the panel below it. It dereferences MyPanel, so every caller
        /// checks that a panel is set first.
        /// </summary>
        protected void MovePanel(int PosX, int PosY)
        {
            // Right and bottom clamps run before the left and top ones, so 0 wins when the button
            // is larger than the client area.
            if (PosX + MyPanelButtonRect.Width > MyClientWidth)
            {
                PosX = MyClientWidth - MyPanelButtonRect.Width;
            }
            if (PosY + MyPanelButtonRect.Height > MyClientHeight)
            {
                PosY = MyClientHeight - MyPanelButtonRect.Height;
            }
            if (PosX < 0)
            {
                PosX = 0;
            }
            if (PosY < 0)
            {
                PosY = 0;
            }
            MyPanelButtonRect.X = PosX;
            MyPanelButtonRect.Y = PosY;
            // The panel is centred under the button and 2 pixels below it, and it is not clamped
            // to the client. For example, a button at X 363 that is 30 wide with a 200-wide panel
            // puts the panel at 363 − 85 = 278.
            MyPanelRect.X = PosX -
              (MyPanelSize.Width - MyPanelButtonRect.Width) / 2;
            MyPanelRect.Y = PosY + MyPanelButtonRect.Height + 2;
            MyPanelRect.Size = MyPanelSize;
            // The panel receives the client rectangle and its own rectangle, both shifted by
            // MyDisplayRect's origin into device coordinates.
            MyPanel.Message(TDDrawMessage.DisplaySet, new TDClipRectangle(
                MyDisplayRect.X, MyDisplayRect.Y,
                MyClientWidth, MyClientHeight,
                MyDisplayRect.X + MyPanelRect.X,
                MyDisplayRect.Y + MyPanelRect.Y,
                MyPanelRect.Width, MyPanelRect.Height));
        }

        /// <summary>
        /// Repaints only the client content, panel and children, not the scroll bars, then leaves
        /// the device clip set to the client area.
        /// </summary>
        protected void ClientUpdatePaint()
        {
            if (MyDevice == null)
            {
                return;
            }
            // Skips painting when the bars leave no client area.
            if (MyClientWidth <= 0 || MyClientHeight <= 0)
            {
                return;
            }
            OnClientPaint();
            DrawPanel();
            // The children are painted in reverse order, so entry 0, the panel, ends on top.
            for (int i = MyChildList.Count - 1; i >= 0; i--)
            {
                MyChildList[i].Message(
                  TDDrawMessage.PaintUpdate, null);
            }
            // Resets the clip, which the child paint messages above may have changed, back to the
            // client rectangle.
            MyDevice.SetClip(
              MyDisplayRect.X, MyDisplayRect.Y,
              MyDisplayRect.X + MyClientWidth,
              MyDisplayRect.Y + MyClientHeight);
        }

        /// <summary>
        /// Raised once when both offsets change in one step, in place of the two per-axis hooks.
        /// AutoScroll is true only for drag auto-scroll steps.
        /// </summary>
        protected virtual void OnScrollChanged(bool AutoScroll)
        {
        }

        /// <summary>
        /// The per-axis hooks fire when only one offset changes.
        /// </summary>
        protected virtual void OnScrollPosXChanged(bool AutoScroll)
        {
        }

        protected virtual void OnScrollPosYChanged(bool AutoScroll)
        {
        }

        /// <summary>
        /// Called at the end of OnResize, after the bars, client size and panel have been updated.
        /// </summary>
        protected virtual void OnClientResize()
        {
        }

        /// <summary>
        /// Also called from ClientUpdatePaint, which repaints the client without the bars.
        /// </summary>
        protected virtual void OnClientPaint()
        {
        }

        /// <summary>
        /// Activated is passed through while the pointer stays in the client area, and is true when
        /// the pointer has just moved into it.
        /// </summary>
        protected virtual void OnClientMouseMove(bool Activated)
        {
        }

        protected virtual void OnClientMouseMoveDown()
        {
        }

        protected virtual void OnClientMouseLeave()
        {
        }

        protected virtual void OnClientMouseDown(
          MouseButtons Button)
        {
        }

        protected virtual void OnClientMouseUp(
          MouseButtons Button)
        {
        }

        /// <summary>
        /// Return true to consume the wheel event over the client area; false lets the control
        /// scroll by the wheel step.
        /// </summary>
        protected virtual bool OnClientMouseWheelX()
        {
            return false;
        }

        protected virtual bool OnClientMouseWheelY()
        {
            return false;
        }

        /// <summary>
        /// The drag hooks are called only while the hover type is Client, and OnClientDragLeave
        /// also runs when a drag moves from the client onto a bar.
        /// </summary>
        protected virtual void OnClientDragEnter(
          DragEventArgs Args)
        {
        }

        protected virtual void OnClientDragOver(
          DragEventArgs Args)
        {
        }

        protected virtual void OnClientDragDrop(
          DragEventArgs Args)
        {
        }

        /// <summary>
        /// Feedback is forwarded whatever the hover type is.
        /// </summary>
        protected virtual void OnClientDragFeedback(
          GiveFeedbackEventArgs Args)
        {
        }

        protected virtual void OnClientDragLeave()
        {
        }

        /// <summary>
        /// Default corner painting fills the square with MyFrameColor.
        /// </summary>
        protected virtual void OnDrawScrollFrame(
          TDDrawSurface Surface, int PosX, int PosY,
          int Width, int Height)
        {
            Surface.FillRectangle(PosX, PosY, Width, Height, MyFrameColor);
        }

        /// <summary>
        /// PosY is the top of the bar and Width is its length. The tracks span from the left button
        /// to the slider and from the slider end to Width.
        /// </summary>
        protected virtual void OnDrawScrollBarX(TDDrawSurface Surface,
          TDScrollHoverType HoverType, int PosY, int Width, int Height,
          int ScrollBarPosX, int ScrollBarWidth, int ButtonWidth)
        {
            if (HoverType == TDScrollHoverType.ButtonLeft)
            {
                Surface.FillRectangle(0, PosY, ButtonWidth, Height, MyButtonHoverColor);
            }
            else
            {
                Surface.FillRectangle(0, PosY, ButtonWidth, Height, MyButtonColor);
            }
            // Tile 2 of the symbol strip goes on the left button.
            Surface.DrawImageAlpha(0, PosY, MyBarSizeX, MyBarSizeX,
              MySymbolImage, MyBarSizeX * 2, 0);
            // The left track starts after the left button and ends at the slider.
            if (HoverType == TDScrollHoverType.BarLeft)
            {
                Surface.FillRectangle(MyButtonSizeX, PosY,
                  ScrollBarPosX - ButtonWidth, Height, MyBarHoverColor);
            }
            else
            {
                Surface.FillRectangle(MyButtonSizeX, PosY,
                  ScrollBarPosX - ButtonWidth, Height, MyBarColor);
            }
            if (HoverType == TDScrollHoverType.BarRight)
            {
                Surface.FillRectangle(ScrollBarPosX + ScrollBarWidth, PosY,
                  Width - ScrollBarPosX - ScrollBarWidth, Height, MyBarHoverColor);
            }
            else
            {
                Surface.FillRectangle(ScrollBarPosX + ScrollBarWidth, PosY,
                  Width - ScrollBarPosX - ScrollBarWidth, Height, MyBarColor);
            }
            // The right button is drawn after the right track, which runs up to Width, so the
            // button covers the part of the track beneath it.
            if (HoverType == TDScrollHoverType.ButtonRight)
            {
                Surface.FillRectangle(Width - ButtonWidth, PosY, ButtonWidth, Height, MyButtonHoverColor);
            }
            else
            {
                Surface.FillRectangle(Width - ButtonWidth, PosY, ButtonWidth, Height, MyButtonColor);
            }
            Surface.DrawImageAlpha(Width - ButtonWidth, PosY, MyBarSizeX, MyBarSizeX,
              MySymbolImage, MyBarSizeX * 3, 0);
            if (HoverType == TDScrollHoverType.ScrollBarX)
            {
                Surface.FillRectangle(ScrollBarPosX, PosY, ScrollBarWidth, Height, MyScrollBarHoverColor);
            }
            else
            {
                Surface.FillRectangle(ScrollBarPosX, PosY, ScrollBarWidth, Height, MyScrollBarColor);
            }
            // The slider is drawn last, with tile 5 centred along its length.
            Surface.DrawImageAlpha(ScrollBarPosX + (ScrollBarWidth - MyBarSizeX) / 2,
              PosY, MyBarSizeX, MyBarSizeX,
              MySymbolImage, MyBarSizeX * 5, 0);
        }

        /// <summary>
        /// Vertical counterpart of OnDrawScrollBarX, with PosX as the bar's left edge and Height as
        /// its length.
        /// </summary>
        protected virtual void OnDrawScrollBarY(TDDrawSurface Surface,
          TDScrollHoverType HoverType, int PosX, int Width, int Height,
          int ScrollBarPosY, int ScrollBarHeight, int ButtonHeight
          )
        {
            if (HoverType == TDScrollHoverType.ButtonTop)
            {
                Surface.FillRectangle(PosX, 0, Width, ButtonHeight, MyButtonHoverColor);
            }
            else
            {
                Surface.FillRectangle(PosX, 0, Width, ButtonHeight, MyButtonColor);
            }
            // Tile 0 goes on the top button, tile 1 on the bottom button and tile 4 on the slider.
            Surface.DrawImageAlpha(PosX, 0, MyBarSizeY, MyBarSizeY, MySymbolImage, 0, 0);
            if (HoverType == TDScrollHoverType.BarTop)
            {
                Surface.FillRectangle(PosX, ButtonHeight,
                  Width, ScrollBarPosY - ButtonHeight, MyBarHoverColor);
            }
            else
            {
                Surface.FillRectangle(PosX, ButtonHeight,
                  Width, ScrollBarPosY - ButtonHeight, MyBarColor);
            }
            if (HoverType == TDScrollHoverType.BarBottom)
            {
                Surface.FillRectangle(PosX, ScrollBarPosY + ScrollBarHeight,
                  Width, Height - ScrollBarPosY - ScrollBarHeight, MyBarHoverColor);
            }
            else
            {
                Surface.FillRectangle(PosX, ScrollBarPosY + ScrollBarHeight,
                  Width, Height - ScrollBarPosY - ScrollBarHeight, MyBarColor);
            }
            if (HoverType == TDScrollHoverType.ButtonBottom)
            {
                Surface.FillRectangle(PosX, Height - ButtonHeight,
                  Width, ButtonHeight, MyButtonHoverColor);
            }
            else
            {
                Surface.FillRectangle(PosX, Height - ButtonHeight,
                  Width, ButtonHeight, MyButtonColor);
            }
            Surface.DrawImageAlpha(PosX, Height - ButtonHeight,
              MyBarSizeY, MyBarSizeY, MySymbolImage, MyBarSizeY, 0);
            if (HoverType == TDScrollHoverType.ScrollBarY)
            {
                Surface.FillRectangle(PosX, ScrollBarPosY,
                  Width, ScrollBarHeight, MyScrollBarHoverColor);
            }
            else
            {
                Surface.FillRectangle(PosX, ScrollBarPosY,
                  Width, ScrollBarHeight, MyScrollBarColor);
            }
            Surface.DrawImageAlpha(PosX, ScrollBarPosY +
              (ScrollBarHeight - MyBarSizeY) / 2,
              MyBarSizeY, MyBarSizeY, MySymbolImage,
              MyBarSizeY * 4, 0);
        }

        /// <summary>
        /// A newly attached device is passed on to the panel so it can draw there as well.
        /// </summary>
        protected override void OnDevice()
        {
            if (MyPanel != null)
            {
                MyPanel.Message(TDDrawMessage.DeviceInitialize, MyDevice);
            }
        }

        /// <summary>
        /// Recomputes the layout whenever the display changes. SetScrollValues must run before
        /// SetClip, because the clip uses the new client size.
        /// </summary>
        protected override void OnResize()
        {
            // Without a clip rectangle, the working surface covers the display rectangle.
            if (MyClipRect == null)
            {
                MySurface.SetClip(MyDevice,
                  MyDisplayRect.X, MyDisplayRect.Y,
                  MyDisplayRect.Width, MyDisplayRect.Height);
                SetScrollValues();
                SetClip(0, 0, MyClientWidth, MyClientHeight);
            }
            else
            {
                // With a clip rectangle, the display is reset to start at 0,0 with the clip's
                // size.
                MySurface.SetClip(MyDevice, MyClipRect);
                MyDisplayRect = new Rectangle(
                  0, 0, MyClipRect.Width, MyClipRect.Height);
                SetScrollValues();
                SetClip(MyClipRect, MyClientWidth, MyClientHeight);
            }
            // Re-clamps the panel button into the new client area and updates the panel's clip.
            if (MyPanel != null)
            {
                MovePanel(MyPanelButtonRect.X, MyPanelButtonRect.Y);
            }
            OnClientResize();
        }

        /// <summary>
        /// Bars first, then the client, then the panel over the client.
        /// </summary>
        protected override void OnPaint()
        {
            DrawScrollBar();
            OnClientPaint();
            DrawPanel();
        }

        /// <summary>
        /// Updates hover state, cursor and bar colours when the pointer moves onto another part.
        /// </summary>
        protected override void OnMouseMove(bool Activated)
        {
            TDScrollHoverType HoverType = GetScrollHoverType();
            // When the part is unchanged, only client moves are forwarded and nothing is redrawn.
            if (MyScrollHoverType == HoverType)
            {
                if (MyScrollHoverType == TDScrollHoverType.Client)
                {
                    OnClientMouseMove(Activated);
                }
                return;
            }
            // Leaving the client area tells the subclass; leaving the panel button repaints it
            // without the hover cell.
            if (MyScrollHoverType == TDScrollHoverType.Client)
            {
                MyScrollHoverType = HoverType;
                OnClientMouseLeave();
            }
            if (MyScrollHoverType == TDScrollHoverType.ButtonPanel)
            {
                MyScrollHoverType = HoverType;
                UpdatePaint(true);
            }
            MyScrollHoverType = HoverType;
            // Buttons and sliders use the hand cursor, the vertical tracks HSplit and the
            // horizontal tracks VSplit. The panel button gets SizeAll and a full repaint. Frame
            // and Nothing leave the cursor as it is.
            switch (HoverType)
            {
                case TDScrollHoverType.ButtonTop:
                    MyDevice.Cursor = Cursors.Hand;
                    break;
                case TDScrollHoverType.ButtonBottom:
                    MyDevice.Cursor = Cursors.Hand;
                    break;
                case TDScrollHoverType.ButtonLeft:
                    MyDevice.Cursor = Cursors.Hand;
                    break;
                case TDScrollHoverType.ButtonRight:
                    MyDevice.Cursor = Cursors.Hand;
                    break;
                case TDScrollHoverType.BarTop:
                    MyDevice.Cursor = Cursors.HSplit;
                    break;
                case TDScrollHoverType.ScrollBarY:
                    MyDevice.Cursor = Cursors.Hand;
                    break;
                case TDScrollHoverType.BarBottom:
                    MyDevice.Cursor = Cursors.HSplit;
                    break;
                case TDScrollHoverType.BarLeft:
                    MyDevice.Cursor = Cursors.VSplit;
                    break;
                case TDScrollHoverType.ScrollBarX:
                    MyDevice.Cursor = Cursors.Hand;
                    break;
                case TDScrollHoverType.BarRight:
                    MyDevice.Cursor = Cursors.VSplit;
                    break;
                case TDScrollHoverType.Client:
                    OnClientMouseMove(true);
                    break;
                case TDScrollHoverType.ButtonPanel:
                    MyDevice.Cursor = Cursors.SizeAll;
                    UpdatePaint(true);
                    return;
            }
            // Only the bars are redrawn, which is enough to show the new hover colours.
            DrawScrollBar();
            SetDeviceClip();
        }

        /// <summary>
        /// Handles a drag with a button held, driven by the hover type stored before the drag.
        /// </summary>
        protected override void OnMouseMoveDown()
        {
            if (MyScrollHoverType == TDScrollHoverType.Client)
            {
                OnClientMouseMoveDown();
                return;
            }
            switch (MyScrollHoverType)
            {
                default:
                    return;
                case TDScrollHoverType.BarTop:
                    SetScrollBarPosY(MyMouseLocation.Y);
                    break;
                case TDScrollHoverType.ScrollBarY:
                    // Subtracting the grab offset recorded in OnMouseDown keeps the same point of
                    // the slider under the pointer.
                    SetScrollBarPosY(MyMouseLocation.Y - MyScrollRef);
                    break;
                case TDScrollHoverType.BarBottom:
                    SetScrollBarPosY(
                      MyMouseLocation.Y - MyScrollBarSizeY + 1);
                    break;
                case TDScrollHoverType.BarLeft:
                    SetScrollBarPosX(MyMouseLocation.X);
                    break;
                case TDScrollHoverType.ScrollBarX:
                    SetScrollBarPosX(MyMouseLocation.X - MyScrollRef);
                    break;
                case TDScrollHoverType.BarRight:
                    SetScrollBarPosX(
                        MyMouseLocation.X - MyScrollBarSizeX + 1);
                    break;
                // The grab offset keeps the button from jumping to the pointer.
                case TDScrollHoverType.ButtonPanel:
                    MovePanel(
                      MyMouseLocation.X - MyPanelRefPos.X,
                      MyMouseLocation.Y - MyPanelRefPos.Y);
                    UpdatePaint(true);
                    break;
            }
        }

        /// <summary>
        /// Clears the hover state. The bars and panel need a repaint to drop hover colours; the
        /// client only needs its hook.
        /// </summary>
        protected override void OnMouseLeave()
        {
            if (MyScrollHoverType == TDScrollHoverType.Client)
            {
                MyScrollHoverType = TDScrollHoverType.Nothing;
                OnClientMouseLeave();
                return;
            }
            // The repaint is skipped when nothing was hovered.
            if (MyScrollHoverType != TDScrollHoverType.Nothing)
            {
                MyScrollHoverType = TDScrollHoverType.Nothing;
                UpdatePaint(true);
            }
        }

        /// <summary>
        /// Presses on the client area go to the hook. Other parts act on the press once.
        /// </summary>
        protected override void OnMouseDown(MouseButtons Button)
        {
            if (MyScrollHoverType == TDScrollHoverType.Client)
            {
                OnClientMouseDown(Button);
                return;
            }
            // Bar and panel presses act only when Button equals the tracked MyMouseButton.
            if (MyMouseButton != Button)
            {
                return;
            }
            switch (MyScrollHoverType)
            {
                default:
                    return;
                // A button steps once right away, and the repeat timer starts only if that step
                // actually moved.
                case TDScrollHoverType.ButtonTop:
                    if (SetScrollPosY(
                            false, MyScrollPosY - MyButtonStepY))
                    {
                        RunScrollTimer();
                    }
                    break;
                case TDScrollHoverType.ButtonBottom:
                    if (SetScrollPosY(
                            false, MyScrollPosY + MyButtonStepY))
                    {
                        RunScrollTimer();
                    }
                    break;
                case TDScrollHoverType.ButtonLeft:
                    if (SetScrollPosX(
                             false, MyScrollPosX - MyButtonStepX))
                    {
                        RunScrollTimer();
                    }
                    break;
                case TDScrollHoverType.ButtonRight:
                    if (SetScrollPosX(
                            false, MyScrollPosX + MyButtonStepX))
                    {
                        RunScrollTimer();
                    }
                    break;
                // A track press jumps the slider. Above the slider, its top edge goes to the
                // pointer.
                case TDScrollHoverType.BarTop:
                    SetScrollBarPosY(MyMouseLocation.Y);
                    break;
                case TDScrollHoverType.ScrollBarY:
                    MyScrollRef = MyMouseLocation.Y - MyScrollBarPosY;
                    break;
                // Below the slider, its bottom edge goes to the pointer: Y − size + 1 puts the
                // slider's last pixel on Y.
                case TDScrollHoverType.BarBottom:
                    SetScrollBarPosY(
                      MyMouseLocation.Y - MyScrollBarSizeY + 1);
                    break;
                case TDScrollHoverType.BarLeft:
                    SetScrollBarPosX(MyMouseLocation.X);
                    break;
                case TDScrollHoverType.ScrollBarX:
                    MyScrollRef = MyMouseLocation.X - MyScrollBarPosX;
                    break;
                case TDScrollHoverType.BarRight:
                    SetScrollBarPosX(
                      MyMouseLocation.X - MyScrollBarSizeX + 1);
                    break;
                // Records the grab point and repaints so the pressed cell shows.
                case TDScrollHoverType.ButtonPanel:
                    MyPanelRefPos = new Point(
                      MyMouseLocation.X - MyPanelButtonRect.X,
                      MyMouseLocation.Y - MyPanelButtonRect.Y);
                    UpdatePaint(true);
                    break;
            }
        }

        /// <summary>
        /// The client area gets the hook. For bar parts, work is done only once no mouse button is
        /// held.
        /// </summary>
        protected override void OnMouseUp(MouseButtons Button)
        {
            if (MyScrollHoverType == TDScrollHoverType.Client)
            {
                OnClientMouseUp(Button);
                return;
            }
            // While another button is still held, the repeat timer keeps running.
            if (MyMouseButton != MouseButtons.None)
            {
                return;
            }
            switch (MyScrollHoverType)
            {
                case TDScrollHoverType.ButtonTop:
                    ResetScrollTimer();
                    break;
                case TDScrollHoverType.ButtonBottom:
                    ResetScrollTimer();
                    break;
                case TDScrollHoverType.ButtonLeft:
                    ResetScrollTimer();
                    break;
                case TDScrollHoverType.ButtonRight:
                    ResetScrollTimer();
                    break;
                case TDScrollHoverType.ButtonPanel:
                    UpdatePaint(true);
                    break;
            }
        }

        /// <summary>
        /// The client hook may consume the event. Otherwise the offset moves by step × delta, also
        /// over the bars; for example, step 3 with delta 2 moves 6.
        /// </summary>
        protected override void OnMouseWheelX()
        {
            if (MyScrollHoverType == TDScrollHoverType.Client)
            {
                if (OnClientMouseWheelX())
                {
                    return;
                }
            }
            // SetScrollPosX clamps the result, so wheeling past either end does nothing.
            SetScrollPosX(false,
              MyScrollPosX + MyWheelStepX * MyMouseWheelXDelta);
        }

        protected override void OnMouseWheelY()
        {
            if (MyScrollHoverType == TDScrollHoverType.Client)
            {
                if (OnClientMouseWheelY())
                {
                    return;
                }
            }
            SetScrollPosY(false,
              MyScrollPosY + MyWheelStepY * MyMouseWheelYDelta);
        }

        /// <summary>
        /// When the part under the pointer changes during a drag, this keeps the client drag hooks
        /// in step and restarts auto-scroll.
        /// </summary>
        protected override void OnDragEnter(DragEventArgs Args)
        {
            TDScrollHoverType NextHoverType = GetScrollHoverType();
            if (MyScrollHoverType == NextHoverType)
            {
                if (MyScrollHoverType == TDScrollHoverType.Client)
                {
                    OnClientDragOver(Args);
                }
                return;
            }
            // Moving off the client area refuses the drop there and calls the client leave hook.
            if (MyScrollHoverType == TDScrollHoverType.Client)
            {
                Args.Effect = DragDropEffects.None;
                OnClientDragLeave();
            }
            MyScrollHoverType = NextHoverType;
            if (NextHoverType == TDScrollHoverType.Client)
            {
                OnClientDragEnter(Args);
            }
            // Called on every change of hover part. AutoScrollTimer starts only when there is
            // content to scroll.
            AutoScrollTimer(true);
        }

        protected override void OnDragOver(DragEventArgs Args)
        {
            TDScrollHoverType NextHoverType = GetScrollHoverType();
            if (MyScrollHoverType == NextHoverType)
            {
                if (MyScrollHoverType == TDScrollHoverType.Client)
                {
                    OnClientDragOver(Args);
                }
                return;
            }
            if (MyScrollHoverType == TDScrollHoverType.Client)
            {
                Args.Effect = DragDropEffects.None;
                OnClientDragLeave();
            }
            MyScrollHoverType = NextHoverType;
            if (NextHoverType == TDScrollHoverType.Client)
            {
                OnClientDragEnter(Args);
            }
            AutoScrollTimer(true);
        }


        /// <summary>
        /// The timer is stopped first, so no scroll step runs while the drop hook executes.
        /// </summary>
        protected override void OnDragDrop(DragEventArgs Args)
        {
            AutoScrollTimer(false);
            if (MyScrollHoverType == TDScrollHoverType.Client)
            {
                OnClientDragDrop(Args);
            }
        }

        /// <summary>
        /// Ends the drag state: client leave hook, timer stop, and hover reset so the next drag
        /// starts fresh.
        /// </summary>
        protected override void OnDragLeave()
        {
            if (MyScrollHoverType == TDScrollHoverType.Client)
            {
                OnClientDragLeave();
            }
            AutoScrollTimer(false);
            MyScrollHoverType = TDScrollHoverType.Nothing;
        }

        /// <summary>
        /// Feedback is always forwarded, regardless of which part the pointer is over.
        /// </summary>
        protected override void OnDragFeedback(GiveFeedbackEventArgs Args)
        {
            OnClientDragFeedback(Args);
        }

        /// <summary>
        /// Builds MyPanelImage from one of three fixed twelve-entry colour sets, at the button size
        /// and corner rounding current at this call.
        /// </summary>
        public void CreatePanelButton(
          TDButtonColor ButtonColor
          )
        {
            // Each array lists four colours for each of the three cells, in the order
            // CreateButtonImage reads them.
            switch (ButtonColor)
            {
                case TDButtonColor.Red:
                    uint[] ColorsR = {
                      4294494424u,
                      4294961392u,
                      4294959344u,
                      4294494424u,
                      4294947000u,
                      4294961392u,
                      4294959336u,
                      4294938768u,
                      4294947000u,
                      4294955224u,
                      4294951112u,
                      4294947000u
                    };
                    MyPanelImage = CreateButtonImage(
                      MyPanelButtonRect.Width, MyPanelButtonRect.Height,
                      MyPanelButtonRound.Width, MyPanelButtonRound.Height,
                      ColorsR
                      );
                    break;
                case TDButtonColor.Green:
                    uint[] ColorsG = {
                      4289789888u,
                      4292935656u,
                      4291360992u,
                      4289786048u,
                      4288737200u,
                      4293984248u,
                      4291887080u,
                      4285579392u,
                      4287684768u,
                      4291887064u,
                      4290834632u,
                      4287684768u
                    };
                    MyPanelImage = CreateButtonImage(
                      MyPanelButtonRect.Width, MyPanelButtonRect.Height,
                      MyPanelButtonRound.Width, MyPanelButtonRound.Height,
                      ColorsG
                      );
                    break;
                case TDButtonColor.Blue:
                    uint[] ColorsB = {
                      4290826488u,
                      4293456127u,
                      4292931839u,
                      4290826495u,
                      4289771775u,
                      4293456127u,
                      4292929791u,
                      4287664383u,
                      4289771775u,
                      4291877119u,
                      4290824447u,
                      4289771775u
                    };
                    MyPanelImage = CreateButtonImage(
                      MyPanelButtonRect.Width,
                      MyPanelButtonRect.Height,
                      MyPanelButtonRound.Width,
                      MyPanelButtonRound.Height,
                      ColorsB
                      );
                    break;
            }
            // Applied to whichever image the selected case created.
            MyPanelImage.ChangedAlpha(255, 208);
        }
    }
}
