/*
 * Shows one shared, borderless, topmost popup that displays a TDTipItem, driven entirely through
 * static methods. The first ShowTip call creates the window and its timer together, and later
 * calls reuse them. ShowTip(Item) displays at once and cancels any pending delayed display, while
 * ShowTip(Item, ShowTime) hides any current tip and arms the timer, whose tick calls DisplayTip
 * once. DisplayTip fills the TDTipControl, redraws it, sizes the window to the item's screen
 * rectangle and makes it visible. Painting goes through MyDevice, which is created and released
 * with the window handle.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

using TDDraw;

namespace TDDrawUser
{
    /// <summary>
    /// 显示提示窗口的窗口
    /// </summary>
    public class TDTipWindow : Form
    {
        /// <summary>
        /// 窗口样式常量
        /// </summary>
        private const uint CS_DROPSHADOW = 0x00020000;

        /// <summary>
        /// 窗口样式常量
        /// </summary>
        private const uint WS_POPUP = 0x80000000;

        /// <summary>
        /// 窗口样式常量
        /// </summary>
        private const uint WS_EX_TOPMOST = 0x00000008;

        /// <summary>
        /// 鼠标滚轮移动的消息常量
        /// </summary>
        private const int WM_MOUSEHWHEEL = 0x20E;

        /// <summary>
        /// 窗口激活消息常量
        /// </summary>
        private const int WM_ACTIVATE = 0x6;

        /// <summary>
        /// 根据Windows API创建窗口参数
        /// </summary>
        protected override CreateParams CreateParams
        {
            get
            {
                CreateParams cp = base.CreateParams;
                // These assignments replace the base class, style and extended-style values rather
                // than adding to them, giving a drop-shadowed, captionless popup that stays above
                // normal windows.
                cp.ClassStyle = (int)CS_DROPSHADOW;
                // The unchecked cast is needed because 0x80000000 exceeds int.MaxValue; it keeps
                // the same bits as a negative int.
                cp.Style = unchecked((int)WS_POPUP);
                cp.ExStyle = (int)WS_EX_TOPMOST;
                return cp;
            }
        }

        protected override bool ShowWithoutActivation
        {
            get
            {
                return true;
                //使窗口上的控件可以激活，但是又不激活窗口
            }
        }

        /// <summary>
        /// 窗口是否可见，是否有提示窗口显示
        /// </summary>
        public static bool IsVisible
        {
            get
            {
                // The window exists only after the first ShowTip call, so before that the tip is
                // reported as not visible.
                if (MyTipWindow == null)
                {
                    return false;
                }
                else
                {
                    return MyTipWindow.Visible;
                }
            }
        }

        #region 窗口控制

        /// <summary>
        /// 提示窗口
        /// </summary>
        private static TDTipWindow MyTipWindow;

        /// <summary>
        /// 用于延迟显示的计时器对象
        /// </summary>
        private static Timer MyTipTimer;

        /// <summary>
        /// 创建提示窗口
        /// </summary>
        protected TDTipWindow()
        {
            // 设置直接窗口绘图设备
            MyDevice = new TDDrawDevice(TDDrawRegionType.Window, this,
                TDGlobalSetting.ZoomInt32(10), TDGlobalSetting.ZoomInt32(10));
            // 设置窗口的圆角边框效果
            TDDrawRegion Region = new TDDrawRegion();
            // The corner sizes come from TDGlobalSetting.ZoomInt32, like the device sizes above,
            // so the rounding scales with the zoom setting.
            Region.AddRectangleRound(TDDrawRegionPosX.Zero, TDDrawRegionPosY.Zero,
                                     true, true, 0, 0, 0, 0,
                                     TDGlobalSetting.ZoomInt32(11) - 2, TDGlobalSetting.ZoomInt32(11) - 2,
                                     TDDrawRegionCombine.Union);
            MyDevice.Region = Region;
            // 设置提示框的样式
            this.ShowInTaskbar = false;
            this.ShowIcon = false;
            // Mono keeps a window with a border style at least 110 pixels wide, whatever its
            // CreateParams say, so a short tip would get an empty strip beside it.
            this.FormBorderStyle = FormBorderStyle.None;
            this.TopLevel = true;
            // Mono 显示窗口时总会给它键盘焦点（不理会 ShowWithoutActivation）；
            // 禁用的窗口得不到焦点，按键留在正在工作的窗口
            this.Enabled = false;
            // With Manual placement the window appears only where the code puts it, not at a
            // position Windows Forms picks.
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            // 提示窗口为活动的窗口所属的控件
            MyTipControl = new TDTipControl();
            // The control is created once and refilled by DisplayTip for every tip.
            MyDevice.MainControl = MyTipControl;
        }

        /// <summary>
        /// 显示一个提示窗口
        /// </summary>
        protected void DisplayTip()
        {
            // 设置显示内容和重新绘图
            MyTipControl.SetTipItem(MyTipItem);
            // The item is set before drawing so the new content is drawn, and the resize comes
            // before Visible is set so the window never shows at the old size or place.
            MyTipControl.DrawControl();
            // 设置窗口的大小和位置
            Rectangle R = MyTipItem.GetScreenRect();
            MyDevice.ResizeWindow(R.X, R.Y, R.Width, R.Height);
            // 显示提示窗口
            this.Visible = true;
        }

        /// <summary>
        /// 绘制窗口
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            // OnPaint, OnPaintBackground and OnResize all call MyDevice.ToDevice, and none calls
            // the base method, so the default background erase does not run.
            MyDevice.ToDevice();
        }

        /// <summary>
        /// 绘制窗口背景
        /// </summary>
        protected override void OnPaintBackground(PaintEventArgs e)
        {
            // 必须执行绘制背景的函数，用于处理控件的SetWindowsRgn方法的裁剪区的设置
            MyDevice.ToDevice();
        }

        /// <summary>
        /// 窗口大小发生改变的时候
        /// </summary>
        protected override void OnResize(EventArgs e)
        {
            // 窗口大小改变后重新绘制界面
            MyDevice.ToDevice();
        }

        /// <summary>
        /// 设备句柄成功创建的时候
        /// </summary>
        protected override void OnHandleCreated(EventArgs e)
        {
            // The device is created before the base call, so HandleCreated subscribers find it
            // ready; on destruction it is released before the base call.
            MyDevice.CreateDevice();
            base.OnHandleCreated(e);
        }

        /// <summary>
        /// 设备句柄准备销毁的时候
        /// </summary>
        protected override void OnHandleDestroyed(EventArgs e)
        {
            MyDevice.ReleaseDevice();
            base.OnHandleDestroyed(e);
        }

        /// <summary>
        /// 计时器处理过程
        /// </summary>
        private static void TipTimer_Tick(object sender, EventArgs e)
        {
            // 停止计时器
            MyTipTimer.Enabled = false;
            // 立即显示提示窗口
            MyTipWindow.DisplayTip();
        }

        #endregion

        #region 静态方法

        /// <summary>
        /// 立即显示一个提示窗口
        /// </summary>
        /// <param name="Item">需要提示的内容</param>
        public static void ShowTip(TDTipItem Item)
        {
            // 没创建提示窗口的话，创建窗口
            if (MyTipWindow == null)
            {
                // The window and timer are created in the same step, so MyTipTimer is set whenever
                // MyTipWindow is; HideTip and TipTimer_Tick depend on that.
                MyTipWindow = new TDTipWindow();
                // 创建计时器
                MyTipTimer = new Timer();
                // The Tick handler is static and acts on the shared window, and it disables the
                // timer first so each arming shows the tip only once.
                MyTipTimer.Tick += new EventHandler(TipTimer_Tick);
            }
            // 设置提示框框体
            MyTipWindow.MyTipItem = Item;
            // 先停止计时器
            MyTipTimer.Enabled = false;
            // 显示提示窗口
            MyTipWindow.DisplayTip();
        }

        /// <summary>
        /// 延迟指定的时间后显示一个提示窗口
        /// </summary>
        /// <param name="Item">需要提示的内容</param>
        /// <param name="ShowTime">延迟的时间，按照毫秒为单位，应>=1</param>
        public static void ShowTip(TDTipItem Item, int ShowTime)
        {
            // 修正时间
            if (ShowTime < 1)
            {
                // Timer.Interval must be positive, so a delay of 0 or -5 becomes 1 ms.
                ShowTime = 1;
            }
            // 没创建提示窗口的话，创建窗口
            if (MyTipWindow == null)
            {
                MyTipWindow = new TDTipWindow();
                // 创建计时器
                MyTipTimer = new Timer();
                MyTipTimer.Tick += new EventHandler(TipTimer_Tick);
            }
            //如果当前显示提示框的窗口，先隐藏
            if (MyTipWindow.Visible)
            {
                // The old tip is hidden at once; the window stays hidden until the timer fires
                // with the new item.
                MyTipWindow.Hide();
            }
            // 设置提示框框体
            MyTipWindow.MyTipItem = Item;
            // 设置计时器参数
            MyTipTimer.Interval = ShowTime;
            // Once enabled, the timer fires after ShowTime ms unless ShowTip(Item) or HideTip
            // disables it first.
            MyTipTimer.Enabled = true;
        }

        /// <summary>
        /// 隐藏一个提示窗口
        /// </summary>
        public static void HideTip()
        {
            // 提示窗口不存在的话
            if (MyTipWindow == null)
            {
                // No window means no timer was created either, so there is nothing to stop.
                return;
            }
            // 终止计时器激活
            MyTipTimer.Enabled = false;
            // 提示窗口可见的话，隐藏他
            if (MyTipWindow.Visible)
            {
                // The item is cleared only when a tip was visible; if a delayed tip was still
                // pending, the timer is stopped but MyTipItem keeps its value.
                MyTipWindow.Hide();
                MyTipWindow.MyTipItem = null;
            }
        }

        #endregion

        #region 属性和方法

        /// <summary>
        /// 设备
        /// </summary>
        protected TDDrawDevice MyDevice;

        /// <summary>
        /// 显示内容控件
        /// </summary>
        protected TDTipControl MyTipControl;

        /// <summary>
        /// 需要显示的内容
        /// </summary>
        protected TDTipItem MyTipItem;

        #endregion
    }
}
