// Stand-in for the author's TDDraw library (owner-drawn UI framework): TDDrawDevice, the drawing surface
// of one window. It keeps a back buffer the size of the window's client area, paints MainControl into
// it, copies it to the window, and hands the window's mouse, wheel, keyboard, drag/drop and clipboard
// events to the control under the mouse (or to the focus control).
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace TDDraw
{
    public class TDDrawDevice
    {
        private Form MyForm;
        private TDDrawControl MyMainControl;
        private TDDrawControl MyMouseControl;
        private TDDrawControl MyFocusControl;
        private TDDrawControl MyDragControl;
        private TDDrawControl MyDragFeedbackControl;
        private bool MyUseModal;
        private bool MyUseClipboardViewer;
        // Part of the back buffer waiting to be put on screen
        private Rectangle MyUpdateRect;
        private bool MyUpdatePosted;
        // The last mouse move handed on (the window system repeats moves without motion)
        private Point MyMoveLocation = new Point(-1, -1);
        private MouseButtons MyMoveButtons;
        // Polls the clipboard while UseClipboardViewer is set
        private Timer MyClipboardTimer;
        private string MyClipboardKey;

        /// <summary>The back buffer (client area size).</summary>
        internal TDDrawImage BackImage;

        /// <summary>A surface over the whole back buffer.</summary>
        internal TDDrawSurface Surface;

        /// <summary>Surface for Window, a Form whose client area it covers.</summary>
        public TDDrawDevice(TDDrawRegionType Type, Form Window, int MinWidth, int MinHeight)
        {
            MyForm = Window;
            MyForm.MinimumSize = new Size(MinWidth, MinHeight);
            MyForm.MouseMove += Form_MouseMove;
            MyForm.MouseDown += Form_MouseDown;
            MyForm.MouseUp += Form_MouseUp;
            MyForm.MouseLeave += Form_MouseLeave;
            MyForm.MouseWheel += Form_MouseWheel;
            MyForm.PreviewKeyDown += Form_PreviewKeyDown;
            MyForm.KeyDown += Form_KeyDown;
            MyForm.KeyUp += Form_KeyUp;
            MyForm.KeyPress += Form_KeyPress;
            MyForm.DragEnter += Form_DragEnter;
            MyForm.DragOver += Form_DragOver;
            MyForm.DragLeave += Form_DragLeave;
            MyForm.DragDrop += Form_DragDrop;
            MyForm.GiveFeedback += Form_GiveFeedback;
            MyForm.ClientSizeChanged += Form_ClientSizeChanged;
        }

        #region Properties

        /// <summary>The control covering the whole client area.</summary>
        public TDDrawControl MainControl
        {
            get { return MyMainControl; }
            set
            {
                if (MyMainControl == value) return;
                if (MyMainControl != null) MyMainControl.Message(TDDrawMessage.SetDevice, null);
                MyMainControl = value;
                MyMouseControl = null;
                if (value == null) return;
                value.Message(TDDrawMessage.SetDevice, this);
                if (MyUseClipboardViewer) value.Message(TDDrawMessage.WM_CBS_Create, null);
                if (BackImage != null)
                {
                    LayoutMainControl();
                    ToDevice();
                }
            }
        }

        /// <summary>The control under the mouse, or holding it while a button is down.</summary>
        public TDDrawControl MouseControl
        {
            get { return MyMouseControl; }
            set { MyMouseControl = value; }
        }

        /// <summary>The control that gets the keyboard.</summary>
        public TDDrawControl FocusControl
        {
            get { return MyFocusControl; }
            set
            {
                if (MyFocusControl == value) return;
                MyFocusControl = value;
                if (value != null) value.DeviceFocus();
            }
        }

        /// <summary>The control that started the running drag and gets its feedback.</summary>
        public TDDrawControl DragFeedbackControl
        {
            get { return MyDragFeedbackControl; }
            set { MyDragFeedbackControl = value; }
        }

        /// <summary>The window's outline (dropped: the window stays rectangular).</summary>
        public TDDrawRegion Region
        {
            set { }
        }

        public Size MinimumSize
        {
            get { return MyForm.MinimumSize; }
            set { MyForm.MinimumSize = value; }
        }

        public int MinHeight
        {
            get { return MyForm.MinimumSize.Height; }
            set { MyForm.MinimumSize = new Size(MyForm.MinimumSize.Width, value); }
        }

        /// <summary>Window width (as given to ResizeWindow).</summary>
        public int Width
        {
            get { return MyForm.Width; }
        }

        /// <summary>Window height (as given to ResizeWindow).</summary>
        public int Height
        {
            get { return MyForm.Height; }
        }

        public FormWindowState WindowState
        {
            get { return MyForm.WindowState; }
        }

        /// <summary>True while the window is shown with ShowDialog.</summary>
        public bool WindowModal
        {
            get { return MyForm.Modal; }
        }

        public Cursor Cursor
        {
            get { return MyForm.Cursor; }
            set
            {
                if (MyForm.Cursor != value) MyForm.Cursor = value;
            }
        }

        /// <summary>While set, the window takes no mouse, wheel, keyboard or drop input.</summary>
        public bool UseModal
        {
            get { return MyUseModal; }
            set { MyUseModal = value; }
        }

        /// <summary>While set, the controls get OnClipboardChanged when the clipboard changes.</summary>
        public bool UseClipboardViewer
        {
            get { return MyUseClipboardViewer; }
            set
            {
                if (MyUseClipboardViewer == value) return;
                MyUseClipboardViewer = value;
                if (value && MyMainControl != null) MyMainControl.Message(TDDrawMessage.WM_CBS_Create, null);
                UpdateClipboardTimer();
            }
        }

        /// <summary>Device (volume) arrival notifications wanted (dropped: none are sent).</summary>
        public bool UseDeviceNotify
        {
            set { }
        }

        #endregion

        #region Window

        /// <summary>Call when the window's handle is created.</summary>
        public void CreateDevice()
        {
            UpdateBackImage();
            UpdateClipboardTimer();
        }

        /// <summary>Call when the window's handle is destroyed.</summary>
        public void ReleaseDevice()
        {
            if (MyClipboardTimer != null)
            {
                MyClipboardTimer.Dispose();
                MyClipboardTimer = null;
            }
            if (BackImage != null) BackImage.Dispose();
            BackImage = null;
            Surface = null;
            MyUpdateRect = Rectangle.Empty;
        }

        /// <summary>
        /// Sets the window's bounds. A window placed by the system (StartPosition not Manual) that is
        /// not shown yet only takes the size.
        /// </summary>
        public void ResizeWindow(int X, int Y, int Width, int Height)
        {
            if (MyForm.StartPosition == FormStartPosition.Manual || MyForm.Visible)
            {
                MyForm.Bounds = new Rectangle(X, Y, Width, Height);
            }
            else
            {
                MyForm.Size = new Size(Width, Height);
            }
            if (UpdateBackImage()) ToDevice();
        }

        public Point PointToScreen(int X, int Y)
        {
            return MyForm.PointToScreen(new Point(X, Y));
        }

        public void SetDialogResult(DialogResult Result)
        {
            MyForm.DialogResult = Result;
        }

        public void CloseWindow()
        {
            MyForm.Close();
        }

        /// <summary>Runs a drag with the window as its source; feedback goes to DragFeedbackControl.</summary>
        public DragDropEffects DoDragDrop(object Data, DragDropEffects Effects)
        {
            return MyForm.DoDragDrop(Data, Effects);
        }

        #endregion

        #region Back buffer and screen

        // Makes the back buffer match the client area; a new one gets MainControl laid out and painted
        private bool UpdateBackImage()
        {
            Size ClientSize = MyForm.ClientSize;
            if (ClientSize.Width <= 0 || ClientSize.Height <= 0) return false;
            if (BackImage != null && BackImage.Width == ClientSize.Width && BackImage.Height == ClientSize.Height) return false;
            TDDrawImage Old = BackImage;
            BackImage = new TDDrawImage(ClientSize.Width, ClientSize.Height);
            Surface = new TDDrawSurface(BackImage);
            if (Old != null) Old.Dispose();
            LayoutMainControl();
            return true;
        }

        // Gives MainControl the whole client area and paints it
        private void LayoutMainControl()
        {
            if (MyMainControl == null || BackImage == null) return;
            MyMainControl.Message(TDDrawMessage.Resize, new Rectangle(0, 0, BackImage.Width, BackImage.Height));
            MyMainControl.PaintControl();
        }

        /// <summary>Puts the whole back buffer on screen (after fitting it to the client area).</summary>
        public void ToDevice()
        {
            UpdateBackImage();
            MyUpdateRect = Rectangle.Empty;
            if (BackImage != null) CopyToWindow(new Rectangle(0, 0, BackImage.Width, BackImage.Height));
        }

        /// <summary>Puts the parts marked since the last call on screen.</summary>
        public void ToDeviceClip()
        {
            Rectangle Rect = MyUpdateRect;
            MyUpdateRect = Rectangle.Empty;
            if (Rect.Width > 0 && Rect.Height > 0) CopyToWindow(Rect);
        }

        /// <summary>Marks the part from (Left, Top) to (Right, Bottom) to be put on screen.</summary>
        public void SetClip(int Left, int Top, int Right, int Bottom)
        {
            AddUpdateRect(Rectangle.FromLTRB(Left, Top, Right, Bottom));
        }

        /// <summary>Re-runs the mouse move at the current mouse position (e.g. after UseModal).</summary>
        public void UpdateMouseMove()
        {
            if (!MyForm.IsHandleCreated) return;
            Point Location = MyForm.PointToClient(Control.MousePosition);
            MouseMoveTo(new MouseEventArgs(Control.MouseButtons, 0, Location.X, Location.Y, 0));
            ToDeviceClip();
        }

        // Marks a part of the back buffer; it reaches the screen with the next ToDeviceClip, at the
        // latest when the window's message loop runs again
        internal void AddUpdateRect(Rectangle Rect)
        {
            if (Rect.Width <= 0 || Rect.Height <= 0) return;
            MyUpdateRect = MyUpdateRect.Width > 0 && MyUpdateRect.Height > 0 ? Rectangle.Union(MyUpdateRect, Rect) : Rect;
            if (MyUpdatePosted || !MyForm.IsHandleCreated || MyForm.IsDisposed) return;
            MyUpdatePosted = true;
            MyForm.BeginInvoke(new MethodInvoker(PostedUpdate));
        }

        private void PostedUpdate()
        {
            MyUpdatePosted = false;
            ToDeviceClip();
        }

        private void CopyToWindow(Rectangle Rect)
        {
            if (BackImage == null || !MyForm.IsHandleCreated || !MyForm.Visible) return;
            Rect.Intersect(new Rectangle(0, 0, BackImage.Width, BackImage.Height));
            if (Rect.Width <= 0 || Rect.Height <= 0) return;
            using (Graphics Graphics = MyForm.CreateGraphics())
            {
                Graphics.CompositingMode = CompositingMode.SourceCopy;
                Graphics.DrawImage(BackImage.Bitmap, Rect, Rect, GraphicsUnit.Pixel);
            }
        }

        private void Form_ClientSizeChanged(object sender, EventArgs e)
        {
            if (UpdateBackImage()) ToDevice();
        }

        #endregion

        #region Mouse

        // The deepest control with a visible part under the point; children at a lower index lie on top
        private TDDrawControl FindControl(TDDrawControl Control, Point Location)
        {
            if (Control == null || Control.Device != this || !Control.MyVisibleRect.Contains(Location)) return null;
            if (Control.ChildList != null)
            {
                for (int i = 0; i < Control.ChildList.Count; i++)
                {
                    TDDrawControl Child = FindControl(Control.ChildList[i], Location);
                    if (Child != null) return Child;
                }
            }
            return Control;
        }

        // The mouse control, dropped when it has left this device
        private TDDrawControl GetMouseControl()
        {
            if (MyMouseControl != null && MyMouseControl.Device != this) MyMouseControl = null;
            return MyMouseControl;
        }

        // A move: to the control holding a button (OnMouseMoveDown), else to the control under the
        // mouse, the previous one getting OnMouseLeave
        private void MouseMoveTo(MouseEventArgs Args)
        {
            TDDrawControl Control = GetMouseControl();
            if (Control != null && Control.HoldsMouse)
            {
                Control.DeviceMouseMoveDown(Args);
                return;
            }
            TDDrawControl Target = FindControl(MyMainControl, Args.Location);
            if (Target != Control)
            {
                if (Control != null) Control.DeviceMouseLeave();
                MyMouseControl = Target;
                Cursor = Cursors.Default;
            }
            if (Target != null) Target.DeviceMouseMove(Args);
        }

        private void Form_MouseMove(object sender, MouseEventArgs e)
        {
            if (MyUseModal) return;
            if (e.Location == MyMoveLocation && e.Button == MyMoveButtons) return;
            MyMoveLocation = e.Location;
            MyMoveButtons = e.Button;
            MouseMoveTo(e);
            ToDeviceClip();
        }

        private void Form_MouseDown(object sender, MouseEventArgs e)
        {
            if (MyUseModal) return;
            TDDrawControl Control = GetMouseControl();
            if (Control == null || !Control.HoldsMouse)
            {
                if (FindControl(MyMainControl, e.Location) != Control) MouseMoveTo(e);
                Control = GetMouseControl();
            }
            // A press elsewhere takes the focus from the focus control
            if (MyFocusControl != null && MyFocusControl != Control)
            {
                MyFocusControl.DeviceLostFocus(TDDrawMessageLostFocus.MouseDown);
                Control = GetMouseControl();
            }
            if (Control != null) Control.DeviceMouseDown(e);
            ToDeviceClip();
        }

        private void Form_MouseUp(object sender, MouseEventArgs e)
        {
            TDDrawControl Control = GetMouseControl();
            if (Control == null) return;
            Control.DeviceMouseUp(e, MyUseModal);
            if (MyUseModal) return;
            // Once every button is up, the control under the mouse takes over
            Control = GetMouseControl();
            if ((Control == null || !Control.HoldsMouse) && FindControl(MyMainControl, e.Location) != Control)
            {
                MouseMoveTo(e);
            }
            ToDeviceClip();
        }

        private void Form_MouseLeave(object sender, EventArgs e)
        {
            TDDrawControl Control = GetMouseControl();
            if (Control == null || Control.HoldsMouse) return;
            MyMouseControl = null;
            MyMoveLocation = new Point(-1, -1);
            Control.DeviceMouseLeave();
            ToDeviceClip();
        }

        private void Form_MouseWheel(object sender, MouseEventArgs e)
        {
            if (MyUseModal) return;
            TDDrawControl Control = GetMouseControl();
            if (Control == null) return;
            // In lines, positive when the wheel turns towards the user; Shift turns it sideways
            int Delta = -e.Delta * SystemInformation.MouseWheelScrollLines / 120;
            if (Delta == 0) Delta = Math.Sign(-e.Delta);
            Control.DeviceMouseWheel(e, Delta, (System.Windows.Forms.Control.ModifierKeys & Keys.Shift) != 0);
            ToDeviceClip();
        }

        #endregion

        #region Keyboard

        // Keys go to the focus control, else to MainControl
        private TDDrawControl GetKeyControl()
        {
            if (MyUseModal) return null;
            return MyFocusControl != null && MyFocusControl.Device == this ? MyFocusControl : MyMainControl;
        }

        private void Form_PreviewKeyDown(object sender, PreviewKeyDownEventArgs e)
        {
            // Arrows, Tab and Enter reach the controls instead of moving the window's focus
            e.IsInputKey = true;
        }

        private void Form_KeyDown(object sender, KeyEventArgs e)
        {
            TDDrawControl Control = GetKeyControl();
            if (Control == null) return;
            Control.DeviceKeyDown(e);
            ToDeviceClip();
        }

        private void Form_KeyUp(object sender, KeyEventArgs e)
        {
            TDDrawControl Control = GetKeyControl();
            if (Control == null) return;
            Control.DeviceKeyUp(e);
            ToDeviceClip();
        }

        private void Form_KeyPress(object sender, KeyPressEventArgs e)
        {
            TDDrawControl Control = GetKeyControl();
            if (Control == null) return;
            Control.DeviceKeyPress(e);
            ToDeviceClip();
        }

        #endregion

        #region Drag and drop

        // The control under the drop point (screen coordinates in the event)
        private TDDrawControl FindDragControl(DragEventArgs e)
        {
            Point Location = MyForm.PointToClient(new Point(e.X, e.Y));
            TDDrawControl Control = FindControl(MyMainControl, Location);
            if (Control != null) Control.SetMouseEvent(new MouseEventArgs(MouseButtons.None, 0, Location.X, Location.Y, 0));
            return Control;
        }

        private void Form_DragEnter(object sender, DragEventArgs e)
        {
            if (MyUseModal) return;
            MyDragControl = FindDragControl(e);
            if (MyDragControl != null) MyDragControl.DeviceDragEnter(e);
            ToDeviceClip();
        }

        private void Form_DragOver(object sender, DragEventArgs e)
        {
            if (MyUseModal) return;
            TDDrawControl Control = FindDragControl(e);
            if (Control == MyDragControl)
            {
                if (Control != null) Control.DeviceDragOver(e);
            }
            else
            {
                if (MyDragControl != null && MyDragControl.Device == this) MyDragControl.DeviceDragLeave();
                MyDragControl = Control;
                if (Control != null) Control.DeviceDragEnter(e);
            }
            ToDeviceClip();
        }

        private void Form_DragLeave(object sender, EventArgs e)
        {
            TDDrawControl Control = MyDragControl;
            MyDragControl = null;
            if (Control != null && Control.Device == this) Control.DeviceDragLeave();
            ToDeviceClip();
        }

        private void Form_DragDrop(object sender, DragEventArgs e)
        {
            if (MyUseModal) return;
            TDDrawControl Control = FindDragControl(e);
            MyDragControl = null;
            if (Control != null) Control.DeviceDragDrop(e);
            ToDeviceClip();
        }

        private void Form_GiveFeedback(object sender, GiveFeedbackEventArgs e)
        {
            if (MyDragFeedbackControl != null) MyDragFeedbackControl.DeviceDragFeedback(e);
        }

        #endregion

        #region Clipboard

        // Polls the clipboard while the window exists and UseClipboardViewer is set
        private void UpdateClipboardTimer()
        {
            bool Run = MyUseClipboardViewer && MyForm.IsHandleCreated;
            if (Run == (MyClipboardTimer != null)) return;
            if (Run)
            {
                MyClipboardKey = GetClipboardKey();
                MyClipboardTimer = new Timer();
                MyClipboardTimer.Interval = 500;
                MyClipboardTimer.Tick += ClipboardTimer_Tick;
                MyClipboardTimer.Enabled = true;
            }
            else
            {
                MyClipboardTimer.Dispose();
                MyClipboardTimer = null;
            }
        }

        // The clipboard's formats and text, to see when it changes
        private static string GetClipboardKey()
        {
            try
            {
                IDataObject Data = Clipboard.GetDataObject();
                if (Data == null) return string.Empty;
                string Text = Data.GetDataPresent(DataFormats.UnicodeText) ? Data.GetData(DataFormats.UnicodeText) as string : null;
                return string.Join("|", Data.GetFormats()) + "\n" + Text;
            }
            catch (System.Runtime.InteropServices.ExternalException)
            {
                // The clipboard is held by another program; try again on the next tick
                return null;
            }
        }

        private void ClipboardTimer_Tick(object sender, EventArgs e)
        {
            if (!MyForm.Visible) return;
            string Key = GetClipboardKey();
            if (Key == null || Key == MyClipboardKey) return;
            MyClipboardKey = Key;
            if (MyMainControl != null) MyMainControl.ClipboardChanged();
            ToDeviceClip();
        }

        #endregion
    }
}
