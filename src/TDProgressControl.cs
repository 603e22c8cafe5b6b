using System;
using System.Drawing;
using System.Windows.Forms;
using TDDraw;

namespace TDDrawUser
{
    /// <summary>
    /// Klasse TDProgressControl
    /// </summary>
    /// <JA></JA>
    /// <summary>
    /// TDProgressControl 类
    /// </summary>
    public class TDProgressControl : TDDrawControl
    {
        /// <summary>
        /// 进度条内矩形边界内边距
        /// </summary>
        protected Padding MyBorderPadding;

        /// <summary>
        /// 进度条进度位置
        /// </summary>
        protected long MyPosition;

        /// <summary>
        /// 进度条进度最大值
        /// </summary>
        protected long MyCount;

        /// <summary>
        /// 宽度，不包含边界的宽度
        /// </summary>
        protected int MyWidth;

        /// <summary>
        /// 高度，不包含边界的高度
        /// </summary>
        protected int MyHeight;

        /// <summary>
        /// 进度条提示
        /// </summary>
        protected string MyTipText;

        /// <summary>
        /// 进度条控件提示项，为空表示不刷新控件
        /// </summary>
        protected TDTipItem MyTipItem;

        /// <summary>
        /// 进度条内矩形背景的绘制色
        /// </summary>
        protected TDDrawColor MyBackDrawColor;

        /// <summary>
        /// 进度条内进度条前景的绘制色
        /// </summary>
        protected TDDrawColor MyProgressDrawColor;

        /// <summary>
        /// 是否使能
        /// </summary>
        /// <JA></JA>
        /// <summary>
        /// 是否使能
        /// </summary>
        public bool Enabled
        {
            get
            {
                return MyEnabled;
            }
            set
            {
                MyEnabled = value;
            }
        }

        /// <summary>
        /// 进度条内矩形背景的绘制色
        /// </summary>
        /// <JA></JA>
        /// <summary>
        /// 进度条内矩形背景的绘制色
        /// </summary>
        public TDDrawColor BackDrawColor
        {
            get
            {
                return MyBackDrawColor;
            }
        }

        /// <summary>
        /// 进度条内进度条前景的绘制色
        /// </summary>
        /// <JA></JA>
        /// <summary>
        /// 进度条内进度条前景的绘制色
        /// </summary>
        public TDDrawColor ProgressDrawColor
        {
            get
            {
                return MyProgressDrawColor;
            }
        }

        /// <summary>
        /// 进度条内矩形边界内边距
        /// </summary>
        public Padding BorderPadding
        {
            get
            {
                return MyBorderPadding;
            }
            set
            {
                MyBorderPadding = value;
                // Padding changes the inner bar height, so both gradients are rebuilt with the new
                // band count; without this the colours would be sized for the old padding.
                MyBackDrawColor.Count = MyHeight - MyBorderPadding.Vertical;
                MyBackDrawColor.Update();
                MyProgressDrawColor.Count = MyHeight - MyBorderPadding.Vertical;
                MyProgressDrawColor.Update();
            }
        }

        /// <summary>
        /// 进度条进度位置
        /// </summary>
        public long Position
        {
            get
            {
                return MyPosition;
            }
            set
            {
                // Position is clamped to 0..Count, so OnPaint never computes a bar wider than the
                // inner rectangle.
                if (value < 0)
                {
                    value = 0;
                }
                if (value > MyCount)
                {
                    value = MyCount;
                }
                MyPosition = value;
            }
        }

        /// <summary>
        /// 进度条进度最大值
        /// </summary>
        public long Count
        {
            get
            {
                return MyCount;
            }
            set
            {
                // A negative maximum becomes 0; with Count 0 Position can only be 0, which OnPaint
                // draws as the empty background.
                if (value < 0)
                {
                    value = 0;
                }
                // Setting Count always restarts progress at zero, even when the same value is set
                // again.
                MyPosition = 0;
                MyCount = value;
            }
        }

        /// <summary>
        /// 宽度，不包含边界的宽度
        /// </summary>
        public int Width
        {
            get
            {
                return MyWidth;
            }
            set
            {
                MyWidth = value;
            }
        }

        /// <summary>
        /// 高度，不包含边界的高度
        /// </summary>
        public int Height
        {
            get
            {
                return MyHeight;
            }
            set
            {
                MyHeight = value;
            }
        }

        /// <summary>
        /// 尺寸，不包含边界的宽度
        /// </summary>
        public Size Size
        {
            get
            {
                return new Size(MyWidth, MyHeight);
            }
        }

        /// <summary>
        /// 进度条提示
        /// </summary>
        public string TipText
        {
            get
            {
                return MyTipText;
            }
            set
            {
                MyTipText = value;
                // An empty or null tip drops the tip item, and that null is what turns off the
                // help cursor and tip display in the mouse handlers.
                if (value == null || value == string.Empty)
                {
                    MyTipItem = null;
                    return;
                }
                // An existing tip item is kept and only the text changes; ShowTipText copies the
                // current text in each time.
                if (MyTipItem != null)
                {
                    return;
                }
                MyTipItem = new TDTipItem();
            }
        }

        /// <summary>
        /// 初始化进度条控件对象
        /// </summary>
        /// <param name="Enabled">true 使能控件，false 禁用控件</param>
        /// <param name="Width">进度条控件宽度，不含边界</param>
        /// <param name="Height">进度条控件高度，不含边界</param>
        /// <param name="TipText">进度条提示</param>
        /// <JA></JA>
        /// <summary>
        /// 初始化进度条控件对象
        /// </summary>
        /// <param name="Enabled">true 使能控件，false 禁用控件</param>
        /// <param name="Width">进度条控件宽度，不含边界</param>
        /// <param name="Height">进度条控件高度，不含边界</param>
        /// <param name="TipText">进度条提示</param>
        public TDProgressControl(bool Enabled, int Width, int Height, string TipText)
        {
            MyEnabled = Enabled;
            // The default padding is the zoomed minimum of 1 on each side, so the given Width and
            // Height are the inner size without border.
            MyBorderPadding = TDGlobalSetting.ZoomPaddingMin(1);
            MyWidth = Width;
            MyHeight = Height;
            // The gradient band count equals the inner height (Height minus vertical padding); it
            // must be refreshed whenever either value changes.
            MyBackDrawColor = new TDDrawColor(TDDrawColorStyle.Horizontal, Height - MyBorderPadding.Vertical, TDDrawColor.GrayLight);
            MyProgressDrawColor = new TDDrawColor(TDDrawColorStyle.Horizontal2, Height - MyBorderPadding.Vertical, TDDrawColor.GreenLight);
            // Set through the property, not the field, so a tip item is created only for non-empty
            // text.
            this.TipText = TipText;
        }

        /// <summary>
        /// 初始化进度条控件对象
        /// </summary>
        /// <param name="Enabled">true 使能控件，false 禁用控件</param>
        /// <param name="Width">进度条控件宽度，含边界</param>
        /// <param name="Height">进度条控件高度，含边界</param>
        /// <param name="BorderPadding">进度条内矩形边界内边距</param>
        /// <param name="TipText">进度条提示</param>
        /// <JA></JA>
        /// <summary>
        /// 初始化进度条控件对象
        /// </summary>
        /// <param name="Enabled">true 使能控件，false 禁用控件</param>
        /// <param name="Width">进度条控件宽度，含边界</param>
        /// <param name="Height">进度条控件高度，含边界</param>
        /// <param name="BorderPadding">进度条内矩形边界内边距</param>
        /// <param name="TipText">进度条提示</param>
        public TDProgressControl(bool Enabled, int Width, int Height, Padding BorderPadding, string TipText)
        {
            MyEnabled = Enabled;
            MyBorderPadding = BorderPadding;
            MyWidth = Width;
            MyHeight = Height;
            // This overload takes Width and Height including the border, yet they are stored the
            // same way as in the other constructor.
            MyBackDrawColor = new TDDrawColor(TDDrawColorStyle.Horizontal, Height - MyBorderPadding.Vertical, TDDrawColor.GrayLight);
            MyProgressDrawColor = new TDDrawColor(TDDrawColorStyle.Horizontal2, Height - MyBorderPadding.Vertical, TDDrawColor.GreenLight);
            this.TipText = TipText;
        }

        /// <summary>
        /// 显示提示，如果没有提示则退出
        /// </summary>
        /// <JA></JA>
        /// <summary>
        /// 显示提示，如果没有提示则退出
        /// </summary>
        protected void ShowTipText()
        {
            // Called only where MyTipItem is not null; the tip is anchored at the control's
            // top-left in screen coordinates.
            MyTipItem.ScreenPoint = MyDevice.PointToScreen(MyDisplayRect.X, MyDisplayRect.Y);
            MyTipItem.ScreenSize = MyDisplayRect.Size;
            MyTipItem.Text = MyTipText;
            // The 1000 ms delay stops the tip popping up on every passing mouse move.
            TDTipWindow.ShowTip(MyTipItem, 1000);
        }

        /// <summary>
        /// 显示快速提示，如果没有提示则退出
        /// </summary>
        /// <JA></JA>
        /// <summary>
        /// 显示快速提示，如果没有提示则退出
        /// </summary>
        protected void ShowTipTextFast()
        {
            MyTipItem.ScreenPoint = MyDevice.PointToScreen(MyDisplayRect.X, MyDisplayRect.Y);
            MyTipItem.ScreenSize = MyDisplayRect.Size;
            MyTipItem.Text = MyTipText;
            // A 15 ms delay makes the tip appear almost at once after a click.
            TDTipWindow.ShowTip(MyTipItem, 15);
        }

        /// <summary>
        /// 大小发生改变
        /// </summary>
        /// <JA></JA>
        /// <summary>
        /// 大小发生改变
        /// </summary>
        protected override void OnResize()
        {
            // After a resize the stored size follows the display rectangle, so the next paint uses
            // the new size.
            MyWidth = MyDisplayRect.Width;
            MyHeight = MyDisplayRect.Height;
        }

        /// <summary>
        /// 响应绘制
        /// </summary>
        /// <JA></JA>
        /// <summary>
        /// 响应绘制
        /// </summary>
        protected override void OnPaint()
        {
            // Inner width without the horizontal padding, e.g. 400 wide with padding 1+1 gives
            // 398.
            int Width = MyWidth - MyBorderPadding.Horizontal;
            // Position 0 means an empty bar; this also covers Count 0, where the division below
            // would divide by zero.
            if (MyPosition == 0)
            {
                DrawColorLineX(MyBorderPadding.Left, MyBorderPadding.Top, Width, MyHeight - MyBorderPadding.Vertical, MyBackDrawColor);
            }
            else
            {
                // The multiply runs in long before the divide, so large counts keep their
                // precision; e.g. Position 30, Count 120, Width 398 gives 99 pixels.
                int ProgressWidth = (int)(MyPosition * Width / MyCount);
                // A full bar is drawn as one strip, so no zero-width background strip is drawn.
                if (ProgressWidth == Width)
                {
                    DrawColorLineX(MyBorderPadding.Left, MyBorderPadding.Top, Width, MyHeight - MyBorderPadding.Vertical, MyProgressDrawColor);
                }
                else
                {
                    DrawColorLineX(MyBorderPadding.Left, MyBorderPadding.Top, ProgressWidth, MyHeight - MyBorderPadding.Vertical, MyProgressDrawColor);
                    DrawColorLineX(MyBorderPadding.Left + ProgressWidth, MyBorderPadding.Top, Width - ProgressWidth, MyHeight - MyBorderPadding.Vertical, MyBackDrawColor);
                }
            }
            // The border is drawn last in the background gradient's end colour, over the padding
            // area around the bar.
            DrawBorderLine(0, 0, MyWidth, MyHeight, MyBorderPadding.Left, MyBorderPadding.Right, MyBorderPadding.Top, MyBorderPadding.Bottom, MyBackDrawColor.End);
        }

        /// <summary>
        /// 前件鼠标移动
        /// </summary>
        /// <JA></JA>
        /// <summary>
        /// 前件鼠标移动
        /// </summary>
        protected override void OnMouseMove(bool Activated)
        {
            if (!Activated)
            {
                return;
            }
            // The help cursor shows only when there is a tip.
            if (MyTipItem == null)
            {
                MyDevice.Cursor = Cursors.Default;
            }
            else
            {
                MyDevice.Cursor = Cursors.Help;
                ShowTipText();
            }
        }

        /// <summary>
        /// 前件鼠标离开
        /// </summary>
        /// <JA></JA>
        /// <summary>
        /// 前件鼠标离开
        /// </summary>
        protected override void OnMouseLeave()
        {
            if (MyTipItem != null)
            {
                TDTipWindow.HideTip();
            }
        }

        /// <summary>
        /// 相应鼠标单击
        /// </summary>
        /// <param name="Button">鼠标按键</param>
        /// <JA></JA>
        /// <summary>
        /// 相应鼠标单击
        /// </summary>
        /// <param name="Button">鼠标按键</param>
        protected override void OnMouseUp(MouseButtons Button)
        {
            // A click shows the tip at once, but only if it is not already visible.
            if (MyTipItem != null && !TDTipWindow.IsVisible)
            {
                ShowTipTextFast();
            }
        }
    }

    /// <summary>
    /// 类 TDProgressWindow
    /// </summary>
    /// <JA></JA>
    /// <summary>
    /// 类 TDProgressWindow
    /// </summary>
    public class TDProgressWindow
    {
        /// <summary>
        /// 对话框对象
        /// </summary>
        private TDWindowUser MyWindow;

        /// <summary>
        /// 主控件面板
        /// </summary>
        private TDPanelControl MyPanel;

        /// <summary>
        /// 按钮 OK
        /// </summary>
        private TDButtonControl MyButtonOK;

        /// <summary>
        /// 按钮 Cancel
        /// </summary>
        private TDButtonControl MyButtonCancel;

        /// <summary>
        /// 主控件对象
        /// </summary>
        private TDMainControl MyMainControl;

        /// <summary>
        /// 进度条控件
        /// </summary>
        private TDProgressControl MyProgressControl;

        /// <summary>
        /// 父对象
        /// </summary>
        private TDWindowUser MyParent;

        /// <summary>
        /// 进度条更新对象
        /// </summary>
        private ITDProgress MyProgress;

        /// <summary>
        /// 窗体大小
        /// </summary>
        private Size MyWindowSize;

        /// <summary>
        /// 窗体最小值
        /// </summary>
        private Size MyWindowMinimumSize;

        /// <summary>
        /// 定时器对象
        /// </summary>
        private Timer MyTimer;

        /// <summary>
        /// 当前进度条窗体对象
        /// </summary>
        private static TDProgressWindow MyProgressWindow;

        /// <summary>
        /// 是否可见
        /// <para>true 可用状态，false 隐藏状态</para>
        /// </summary>
        /// <JA></JA>
        /// <summary>
        /// 是否可见
        /// <para>true 可用状态，false 隐藏状态</para>
        /// </summary>
        public static bool Visible
        {
            get
            {
                if (MyProgressWindow == null)
                {
                    return false;
                }
                // False until the first Show or ProgressControl access creates the shared window.
                return MyProgressWindow.MyWindow.Visible;
            }
        }

        /// <summary>
        /// 进度条控件
        /// </summary>
        public static TDProgressControl ProgressControl
        {
            get
            {
                // The shared window is created on first use, so callers can set up the control
                // before Show; KeepAlive keeps the window for reuse after Close.
                if (MyProgressWindow == null)
                {
                    MyProgressWindow = new TDProgressWindow();
                    MyProgressWindow.MyWindow.KeepAlive = true;
                }
                return MyProgressWindow.MyProgressControl;
            }
        }

        /// <summary>
        /// 进度条进度位置
        /// </summary>
        public static long Position
        {
            get
            {
                if (MyProgressWindow == null)
                {
                    return 0;
                }
                return MyProgressWindow.MyProgressControl.Position;
            }
            set
            {
                // Position and Count do nothing before the shared window exists.
                if (MyProgressWindow == null)
                {
                    return;
                }
                MyProgressWindow.MyProgressControl.Position = value;
                // The bar is redrawn only while visible; while the show delay runs, values are
                // only stored.
                if (MyProgressWindow.MyWindow.Visible)
                {
                    MyProgressWindow.MyProgressControl.DrawControl();
                }
            }
        }

        /// <summary>
        /// 进度条进度最大值
        /// </summary>
        public static long Count
        {
            get
            {
                if (MyProgressWindow == null)
                {
                    return 0;
                }
                return MyProgressWindow.MyProgressControl.Count;
            }
            set
            {
                if (MyProgressWindow == null)
                {
                    return;
                }
                MyProgressWindow.MyProgressControl.Count = value;
                if (MyProgressWindow.MyWindow.Visible)
                {
                    MyProgressWindow.MyProgressControl.DrawControl();
                }
            }
        }

        /// <summary>
        /// 初始化进度条控件对象
        /// </summary>
        /// <JA></JA>
        /// <summary>
        /// 初始化进度条控件对象
        /// </summary>
        public TDProgressWindow()
        {
            // The timer delays the window's appearance so short tasks never show a dialog.
            MyTimer = new Timer();
            MyTimer.Tick += Timer_Tick;
            // The panel must be installed before the main control, because InstallMain sets the
            // panel as its client and adds its own border to the sizes InstallPanel computed.
            InstallPanel();
            InstallMain();
            MyWindow = new TDWindowUser("");
            MyWindow.ShowIcon = false;
            MyWindow.ShowInTaskbar = false;
            TDDrawRegion Region = new TDDrawRegion();
            // The window gets rounded corners with a zoomed radius of 11.
            Region.AddRectangleRound(TDDrawRegionPosX.Left, TDDrawRegionPosY.Top, true, true, 0, 0, 0, 0, TDGlobalSetting.ZoomInt32(11), TDGlobalSetting.ZoomInt32(11), TDDrawRegionCombine.New);
            MyWindow.Device.MainControl = MyMainControl;
            MyWindow.Device.Region = Region;
            MyWindow.Device.MinimumSize = MyWindowMinimumSize;
            MyWindow.Device.ResizeWindow(0, 0, MyWindowSize.Width, MyWindowSize.Height);
        }

        /// <summary>
        /// 显示窗体
        /// </summary>
        /// <JA></JA>
        /// <summary>
        /// 显示窗体
        /// </summary>
        private void ShowWindow()
        {
            // Stopping the timer first stops a late tick from showing the window a second time.
            MyTimer.Enabled = false;
            // While running, only Cancel can be used; CloseWindow later swaps this to OK.
            MyButtonCancel.Enabled = true;
            MyButtonOK.Enabled = false;
            MyPanel.DrawControl();
            if (MyParent == null)
            {
                MyWindow.Show();
            }
            else
            {
                MyWindow.Show(MyParent);
            }
        }

        /// <summary>
        /// 关闭进度条，表示进度条已经完成
        /// </summary>
        /// <JA></JA>
        /// <summary>
        /// 关闭进度条，表示进度条已经完成
        /// </summary>
        private void CloseWindow()
        {
            // Close on a window that was never shown drops the progress object, stops the timer
            // and unlocks the parent, so a quick task never shows the dialog.
            MyTimer.Enabled = false;
            MyProgress = null;
            if (!MyWindow.Visible)
            {
                Release(false);
                return;
            }
            // On finish the bar is filled and the user has to confirm with OK.
            MyProgressControl.Position = MyProgressControl.Count;
            MyButtonCancel.Enabled = false;
            MyButtonOK.Enabled = true;
            MyPanel.DrawControl();
        }

        /// <summary>
        /// 释放控件资源
        /// </summary>
        /// <param name="Cancel">要隐藏窗体的时调用此方法，多数情况下为 false；其他调用为 ture！</param>
        /// <JA></JA>
        /// <summary>
        /// 释放控件资源
        /// </summary>
        /// <param name="Cancel">要隐藏窗体的时调用此方法，多数情况下为 false；其他调用为 ture！</param>
        private void Release(bool Cancel)
        {
            MyTimer.Enabled = false;
            // With no parent there is no modal state to undo, so only the cancel notice is sent.
            if (MyParent == null)
            {
                if (Cancel && MyProgress != null)
                {
                    MyProgress.ProgressCancel();
                }
                MyProgress = null;
                return;
            }
            // A cancel with a progress object leaves turning off modal mode on the parent to that
            // object; otherwise the parent is unlocked here.
            if (Cancel && MyProgress != null)
            {
                MyProgress.ProgressCancel();
            }
            else
            {
                MyParent.Device.UseModal = false;
            }
            MyProgress = null;
            MyParent = null;
        }

        /// <summary>
        /// 安装主控件
        /// </summary>
        /// <JA></JA>
        /// <summary>
        /// 安装主控件
        /// </summary>
        private void InstallMain()
        {
            MyMainControl = new TDMainControl();
            MyMainControl.ClickEvent += new TDMainControl.ClickHandle(MainControl_ClickEvent);
            MyMainControl.ShowButtonMinimize = false;
            MyMainControl.ShowButtonMaximize = false;
            MyMainControl.Sizeable = false;
            // The sizes from InstallPanel grow by the main control's border, so the window holds
            // the panel exactly.
            MyWindowSize.Width += MyMainControl.BorderPadding.Horizontal;
            MyWindowSize.Height += MyMainControl.BorderPadding.Vertical;
            MyWindowMinimumSize.Width += MyMainControl.BorderPadding.Horizontal;
            MyWindowMinimumSize.Height += MyMainControl.BorderPadding.Vertical;
            MyWindowSize = TDWindowUser.GetReferenceWindowSize(MyWindowSize, MyWindowMinimumSize);
            MyMainControl.ClientControl = MyPanel;
        }

        /// <summary>
        /// 安装面板控件
        /// </summary>
        /// <JA></JA>
        /// <summary>
        /// 安装面板控件
        /// </summary>
        private void InstallPanel()
        {
            MyPanel = new TDPanelControl();
            // A 400-unit zoomed bar width sets the window width, with 10 left and right margins.
            int Width = TDGlobalSetting.ZoomInt32(400);
            MyProgressControl = new TDProgressControl(true, Width, TDGlobalSetting.ZoomInt32(25), null);
            MyButtonOK = new TDButtonControl(false, "OK", TDGlobalSetting.ZoomInt32(30));
            MyButtonOK.ButtonClick += new TDButtonControl.ButtonClickHandler(ButtonOK_Click);
            MyButtonCancel = new TDButtonControl(true, "Abbrechen", TDGlobalSetting.ZoomInt32(15));
            MyButtonCancel.ButtonClick += new TDButtonControl.ButtonClickHandler(ButtonCancel_Click);
            Padding Margin = TDGlobalSetting.ZoomPadding(10, 5, 10, 5);
            int Top = Margin.Top;
            MyPanel.AddControl(true, MyProgressControl, new Point(Margin.Left, Top), MyProgressControl.Size);
            // The buttons' row starts 10 zoomed units below the bar.
            Top += MyProgressControl.Height + TDGlobalSetting.ZoomInt32(10);
            // OK is placed one button width left of centre and Cancel at centre, so the two sit
            // side by side at the bottom.
            MyPanel.AddControl(true, TDHorizontalAlignment.Center, TDVerticalAlignment.Bottom, -MyButtonOK.Width, MyButtonOK.Height, MyButtonOK, MyButtonOK.Size);
            MyPanel.AddControl(true, TDHorizontalAlignment.Center, TDVerticalAlignment.Bottom, 0, MyButtonCancel.Height, MyButtonCancel, MyButtonCancel.Size);
            Top += MyButtonOK.Height + Margin.Bottom;
            // The minimum size and starting size are the same, so the content fits as laid out.
            MyWindowMinimumSize = new Size(Width + Margin.Horizontal, Top);
            MyWindowSize = new Size(Width + Margin.Horizontal, Top);
        }

        /// <summary>
        /// 安装对象
        /// </summary>
        /// <param name="ShowTime">显示窗体进度条的延迟时间（以毫秒为单位）</param>
        /// <param name="Parent">父对象，默认为 null(null 表示没有父对象)</param>
        /// <param name="Progress">进度条状态获取对象，不需要进度条的时候可以设为 null(null 表示只显示进度条，取消按钮始终可用)</param>
        /// <param name="TipText">进度条提示，为 null 表示没有</param>
        /// <JA></JA>
        /// <summary>
        /// 安装对象
        /// </summary>
        /// <param name="ShowTime">显示窗体进度条的延迟时间（以毫秒为单位）</param>
        /// <param name="Parent">父对象，默认为 null(null 表示没有父对象)</param>
        /// <param name="Progress">进度条状态获取对象，不需要进度条的时候可以设为 null(null 表示只显示进度条，取消按钮始终可用)</param>
        /// <param name="TipText">进度条提示，为 null 表示没有</param>
        private void Install(int ShowTime, TDWindowUser Parent, ITDProgress Progress, string TipText)
        {
            // A new Show while one is visible ends the old run without cancelling it before the
            // shared window is reused.
            if (MyWindow.Visible)
            {
                Release(false);
                MyWindow.Visible = false;
            }
            MyParent = Parent;
            MyProgress = Progress;
            // Count 0 clears the bar to empty; the caller then sets Count and Position.
            MyProgressControl.Count = 0;
            MyProgressControl.TipText = TipText;
            if (Parent != null)
            {
                // The parent is made modal and given a wait cursor at once, even while display is
                // still delayed.
                Parent.Device.UseModal = true;
                Parent.Device.Cursor = Cursors.WaitCursor;
            }
            // A positive delay starts the timer; 0 or less shows the window at once.
            if (ShowTime > 0)
            {
                MyTimer.Interval = ShowTime;
                MyTimer.Enabled = true;
            }
            else
            {
                ShowWindow();
            }
        }

        /// <summary>
        /// 主控件点击
        /// </summary>
        /// <JA></JA>
        /// <summary>
        /// 主控件点击
        /// </summary>
        private void MainControl_ClickEvent(bool Down, TDWindowFieldType FieldType)
        {
            // Only the release of the title-bar click counts, treated as a cancel.
            if (Down)
            {
                return;
            }
            Release(true);
        }

        /// <summary>
        /// 定时器调用
        /// </summary>
        /// <JA></JA>
        /// <summary>
        /// 定时器调用
        /// </summary>
        private void Timer_Tick(object sender, EventArgs e)
        {
            // A tick that arrives after the timer was turned off is ignored.
            if (!MyTimer.Enabled)
            {
                return;
            }
            if (MyWindow.Visible)
            {
                return;
            }
            ShowWindow();
        }

        /// <summary>
        /// 按键调用
        /// </summary>
        /// <JA></JA>
        /// <summary>
        /// 按键调用
        /// </summary>
        private void ButtonOK_Click()
        {
            Release(false);
            MyWindow.Close();
        }

        /// <summary>
        /// 按键调用
        /// </summary>
        /// <JA></JA>
        /// <summary>
        /// 按键调用
        /// </summary>
        private void ButtonCancel_Click()
        {
            Release(true);
            MyWindow.Close();
        }

        /// <summary>
        /// 显示窗体
        /// </summary>
        /// <param name="Parent">父对象，默认为 null(null 表示没有父对象)</param>
        /// <param name="Progress">进度条状态获取对象，不需要进度条的时候可以设为 null(null 表示只显示进度条，取消按钮始终可用)</param>
        /// <param name="TipText">进度条提示，为 null 表示没有</param>
        /// <JA></JA>
        /// <summary>
        /// 显示窗体
        /// </summary>
        /// <param name="Parent">父对象，默认为 null(null 表示没有父对象)</param>
        /// <param name="Progress">进度条状态获取对象，不需要进度条的时候可以设为 null(null 表示只显示进度条，取消按钮始终可用)</param>
        /// <param name="TipText">进度条提示，为 null 表示没有</param>
        public static void Show(TDWindowUser Parent, ITDProgress Progress, string TipText)
        {
            Show(0, Parent, Progress, TipText);
        }

        /// <summary>
        /// 显示窗体
        /// </summary>
        /// <param name="ShowTime">显示窗体进度条的延迟时间（以毫秒为单位）</param>
        /// <param name="Parent">父对象，默认为 null(null 表示没有父对象)</param>
        /// <param name="Progress">进度条状态获取对象，不需要进度条的时候可以设为 null(null 表示只显示进度条，取消按钮始终可用)</param>
        /// <param name="TipText">进度条提示，为 null 表示没有</param>
        /// <JA></JA>
        /// <summary>
        /// 显示窗体
        /// </summary>
        /// <param name="ShowTime">显示窗体进度条的延迟时间（以毫秒为单位）</param>
        /// <param name="Parent">父对象，默认为 null(null 表示没有父对象)</param>
        /// <param name="Progress">进度条状态获取对象，不需要进度条的时候可以设为 null(null 表示只显示进度条，取消按钮始终可用)</param>
        /// <param name="TipText">进度条提示，为 null 表示没有</param>
        public static void Show(int ShowTime, TDWindowUser Parent, ITDProgress Progress, string TipText)
        {
            if (MyProgressWindow == null)
            {
                MyProgressWindow = new TDProgressWindow();
                MyProgressWindow.MyWindow.KeepAlive = true;
            }
            MyProgressWindow.Install(ShowTime, Parent, Progress, TipText);
        }

        /// <summary>
        /// 关闭进度条
        /// </summary>
        /// <JA></JA>
        /// <summary>
        /// 关闭进度条
        /// </summary>
        public static void Close()
        {
            if (MyProgressWindow == null)
            {
                return;
            }
            MyProgressWindow.CloseWindow();
        }

        /// <summary>
        /// 隐藏进度条
        /// </summary>
        /// <JA></JA>
        /// <summary>
        /// 隐藏进度条
        /// </summary>
        public static void Hide()
        {
            if (MyProgressWindow == null)
            {
                return;
            }
            // Hiding is the same as pressing OK: the parent is unlocked with no cancel notice and
            // the window is closed.
            MyProgressWindow.ButtonOK_Click();
        }
    }
}
