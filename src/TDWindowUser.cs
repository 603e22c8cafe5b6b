using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Threading;

using TDDraw;

namespace TDDrawUser
{
    /// <summary>
    /// A window without the system frame whose whole client area is drawn by a TDDrawDevice. The
    /// device's main control, mostly a TDMainControl or TDMainFrameControl, draws the title bar,
    /// the border and the buttons itself.
    /// </summary>
    public class TDWindowUser : Form
    {
        /// <summary>
        /// Every window not disposed yet, so a frame control can find the window of its device.
        /// </summary>
        private static List<TDWindowUser> MyWindowList = new List<TDWindowUser>();

        /// <summary>
        /// Pumps the dispatcher of the user interface thread, see DispatcherTimer_Tick.
        /// </summary>
        private static Timer MyDispatcherTimer;

        /// <summary>
        /// The drawing device of the window.
        /// </summary>
        protected TDDrawDevice MyDevice;

        /// <summary>
        /// Closing only hides the window, so it can be shown again.
        /// </summary>
        protected bool MyKeepAlive;

        #region 属性

        /// <summary>
        /// The drawing device of the window.
        /// </summary>
        public TDDrawDevice Device
        {
            get { return MyDevice; }
        }

        /// <summary>
        /// When set, closing the window hides it instead of disposing it, so a dialog kept in a
        /// static field can be shown again by the next ShowDialog or Show.
        /// </summary>
        public bool KeepAlive
        {
            get { return MyKeepAlive; }
            set { MyKeepAlive = value; }
        }

        #endregion

        #region 窗口控制

        /// <summary>
        /// Creates the window with the given title. The caller sets the device's main control, its
        /// region and minimum size and then the window size with Device.ResizeWindow.
        /// </summary>
        public TDWindowUser(string Title)
        {
            // The main control draws the frame, so the system frame is switched off.
            this.FormBorderStyle = FormBorderStyle.None;
            // A new window opens in the middle of the screen; reused dialogs switch to Manual.
            this.StartPosition = FormStartPosition.CenterScreen;
            MyDevice = new TDDrawDevice(TDDrawRegionType.Window, this,
                TDGlobalSetting.ZoomInt32(100), TDGlobalSetting.ZoomInt32(50));
            this.Text = Title;
            MyWindowList.Add(this);
            InstallDispatcherTimer();
        }

        /// <summary>
        /// Returns the window that owns the device, or null.
        /// </summary>
        internal static TDWindowUser GetWindow(TDDrawDevice Device)
        {
            if (Device == null)
            {
                return null;
            }
            foreach (TDWindowUser Window in MyWindowList)
            {
                if (Window.MyDevice == Device)
                {
                    return Window;
                }
            }
            return null;
        }

        /// <summary>
        /// The main control of the device when it is one of the frame controls.
        /// </summary>
        private TDMainControl GetMainControl()
        {
            if (MyDevice == null)
            {
                return null;
            }
            return MyDevice.MainControl as TDMainControl;
        }

        /// <summary>
        /// Starts the timer once for the user interface thread; it runs as long as the program.
        /// </summary>
        private static void InstallDispatcherTimer()
        {
            if (MyDispatcherTimer != null)
            {
                return;
            }
            MyDispatcherTimer = new Timer();
            MyDispatcherTimer.Interval = 15;
            MyDispatcherTimer.Tick += new EventHandler(DispatcherTimer_Tick);
            MyDispatcherTimer.Enabled = true;
        }

        /// <summary>
        /// Under Mono the WinForms message loop does not run the WPF dispatcher, so results that
        /// TDThread posts to this thread would wait forever. Each tick queues an action of the
        /// lowest priority that ends a dispatcher frame and pushes that frame: everything queued
        /// before it runs first, then the frame ends.
        /// </summary>
        private static void DispatcherTimer_Tick(object sender, EventArgs e)
        {
            Dispatcher Current = Dispatcher.CurrentDispatcher;
            // A dispatcher that was shut down (TDPanelTableThread.Close does this) takes no frames.
            if (Current.HasShutdownStarted)
            {
                return;
            }
            DispatcherFrame Frame = new DispatcherFrame();
            Current.BeginInvoke(DispatcherPriority.Background,
                new DispatcherOperationCallback(ExitFrame), Frame);
            Dispatcher.PushFrame(Frame);
        }

        private static object ExitFrame(object Frame)
        {
            ((DispatcherFrame)Frame).Continue = false;
            return null;
        }

        /// <summary>
        /// Shows the window modal. The result of an earlier showing of a kept window is cleared
        /// first, so closing it without a choice gives Cancel again.
        /// </summary>
        public new DialogResult ShowDialog()
        {
            DialogResult = DialogResult.None;
            Form Previous = null;
            foreach (Form Form in Application.OpenForms)
            {
                if (Form.ContainsFocus)
                {
                    Previous = Form;
                }
            }
            DialogResult Result = base.ShowDialog();
            // Mono without a window manager gives the focus back to no window after a modal one,
            // so the wheel (sent to the focus window) would reach nothing.
            if (Previous != null && Previous != this && Previous.Visible)
            {
                Previous.Focus();
            }
            return Result;
        }

        #endregion

        #region 窗口方法

        /// <summary>
        /// Fits a size to the working area of the screen, keeping Margin pixels free on every side,
        /// but never below MinimumSize.
        /// </summary>
        public static Size GetReferenceWindowSize(Size Size, Size MinimumSize, int Margin)
        {
            Rectangle Area = Screen.PrimaryScreen.WorkingArea;
            int MaxWidth = Area.Width - Margin * 2;
            int MaxHeight = Area.Height - Margin * 2;
            if (Size.Width > MaxWidth)
            {
                Size.Width = MaxWidth;
            }
            if (Size.Height > MaxHeight)
            {
                Size.Height = MaxHeight;
            }
            // The minimum wins over the screen, so a window never gets smaller than its content.
            if (Size.Width < MinimumSize.Width)
            {
                Size.Width = MinimumSize.Width;
            }
            if (Size.Height < MinimumSize.Height)
            {
                Size.Height = MinimumSize.Height;
            }
            return Size;
        }

        /// <summary>
        /// Fits a size to the whole working area of the screen.
        /// </summary>
        public static Size GetReferenceWindowSize(Size Size, Size MinimumSize)
        {
            return GetReferenceWindowSize(Size, MinimumSize, 0);
        }

        /// <summary>
        /// The working area of the screen less the padding, never below MinimumSize. Padding 150,
        /// 50, 150, 50 on a 1920 by 1040 area gives 1620 by 940.
        /// </summary>
        public static Size GetReferenceWindowSize(Padding Padding, Size MinimumSize)
        {
            Rectangle Area = Screen.PrimaryScreen.WorkingArea;
            Size Size = new Size(Area.Width - Padding.Horizontal, Area.Height - Padding.Vertical);
            return GetReferenceWindowSize(Size, MinimumSize, 0);
        }

        #endregion

        #region 重写

        /// <summary>
        /// Mono gives a window without icon (ShowIcon false) the dialog frame style
        /// WS_EX_DLGMODALFRAME even without a border style, which takes 3 pixels a side from the
        /// client area; the main control draws the frame, so that style is dropped.
        /// </summary>
        protected override CreateParams CreateParams
        {
            get
            {
                CreateParams Params = base.CreateParams;
                Params.ExStyle &= ~0x1;
                return Params;
            }
        }

        /// <summary>
        /// 绘制窗口
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            MyDevice.ToDevice();
        }

        /// <summary>
        /// 绘制窗口背景
        /// </summary>
        protected override void OnPaintBackground(PaintEventArgs e)
        {
            MyDevice.ToDevice();
        }

        /// <summary>
        /// 窗口大小发生改变的时候
        /// </summary>
        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            MyDevice.ToDevice();
        }

        /// <summary>
        /// 设备句柄成功创建的时候
        /// </summary>
        protected override void OnHandleCreated(EventArgs e)
        {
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
        /// Each time the window appears the main control gets its open call, after the window is
        /// on the screen.
        /// </summary>
        protected override void OnVisibleChanged(EventArgs e)
        {
            base.OnVisibleChanged(e);
            if (!Visible)
            {
                return;
            }
            TDMainControl Main = GetMainControl();
            if (Main != null)
            {
                BeginInvoke(new MethodInvoker(Main.WindowOpen));
            }
        }

        /// <summary>
        /// The title is drawn by the main control.
        /// </summary>
        protected override void OnTextChanged(EventArgs e)
        {
            base.OnTextChanged(e);
            TDMainControl Main = GetMainControl();
            if (Main != null && IsHandleCreated)
            {
                Main.UpdatePaint(false);
            }
        }

        /// <summary>
        /// The main control learns about every close that goes through. A kept window that is not
        /// modal is hidden instead of closed; a modal one is only hidden by ShowDialog anyway.
        /// </summary>
        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            base.OnFormClosing(e);
            if (e.Cancel)
            {
                return;
            }
            TDMainControl Main = GetMainControl();
            if (Main != null)
            {
                Main.WindowClose();
            }
            if (MyKeepAlive && !Modal)
            {
                e.Cancel = true;
                Hide();
            }
        }

        protected override void Dispose(bool disposing)
        {
            MyWindowList.Remove(this);
            base.Dispose(disposing);
        }

        #endregion
    }
}
