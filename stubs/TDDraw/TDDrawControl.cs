// Stand-in for the author's TDDraw library (owner-drawn UI framework): TDDrawControl, the base of every
// owner-drawn control. This part holds the state, the messages, the child list, painting into the
// device's back buffer and the virtual On* methods; the drawing primitives are in TDDrawControl.Draw.cs.
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace TDDraw
{
    public partial class TDDrawControl
    {
        /// <summary>The device (window surface) the control draws on; null while detached.</summary>
        protected TDDrawDevice MyDevice;

        /// <summary>The control's area in device (window client) coordinates.</summary>
        protected Rectangle MyDisplayRect;

        /// <summary>The visible part when the control is partly hidden; null when all of it shows.</summary>
        protected TDClipRectangle MyClipRect;

        /// <summary>Child controls; index 0 is on top (painted last, hit first).</summary>
        protected List<TDDrawControl> MyChildList;

        protected bool MyEnabled;

        /// <summary>True while the mouse is over the control.</summary>
        protected bool MyActivated;

        /// <summary>When set, a double click calls OnMouseDoubleClick instead of a second OnMouseDown.</summary>
        protected bool MyUseDoubleClick;

        /// <summary>Mouse position relative to the top left of MyDisplayRect.</summary>
        protected Point MyMouseLocation;

        /// <summary>The buttons held down on this control (cleared before OnMouseUp).</summary>
        protected MouseButtons MyMouseButton;

        /// <summary>The last mouse event, in device coordinates.</summary>
        protected MouseEventArgs MyMouseEventArgs;

        /// <summary>Wheel movement in lines; positive when the wheel turns down (towards the user).</summary>
        protected int MyMouseWheelXDelta;
        protected int MyMouseWheelYDelta;

        protected bool MyKeyControlDown;
        protected bool MyKeyAltDown;

        // The visible part as set by the last Resize/Clipsize message (device coordinates): used for
        // hit testing and for the area put on screen
        internal Rectangle MyVisibleRect;

        public TDDrawControl()
        {
            MyEnabled = true;
            MyChildList = new List<TDDrawControl>();
        }

        /// <summary>The device the control is on.</summary>
        public TDDrawDevice Device
        {
            get { return MyDevice; }
        }

        #region Messages

        /// <summary>Sets device, position or clip, paints, or hands on a mouse event (see TDDrawMessage).</summary>
        public void Message(TDDrawMessage Message, object Value)
        {
            switch (Message)
            {
                case TDDrawMessage.SetDevice:
                    MyDevice = Value as TDDrawDevice;
                    if (MyChildList != null)
                    {
                        for (int i = 0; i < MyChildList.Count; i++) MyChildList[i].Message(TDDrawMessage.SetDevice, Value);
                    }
                    OnDevice();
                    break;
                case TDDrawMessage.Resize:
                    MyDisplayRect = Value is Rectangle ? (Rectangle)Value : Rectangle.Empty;
                    MyClipRect = null;
                    MyVisibleRect = MyDisplayRect;
                    OnResize();
                    break;
                case TDDrawMessage.Clipsize:
                    TDClipRectangle Clip = Value as TDClipRectangle;
                    if (Clip == null) Clip = new TDClipRectangle();
                    MyDisplayRect = Clip.DisplayRect;
                    MyClipRect = Clip;
                    MyVisibleRect = Clip.ClipRect;
                    OnResize();
                    break;
                case TDDrawMessage.WM_Paint:
                    PaintControl();
                    break;
                case TDDrawMessage.WM_CBS_Create:
                    ClipboardChanged();
                    break;
                case TDDrawMessage.MouseMove:
                    DeviceMouseMove(Value as MouseEventArgs);
                    break;
                case TDDrawMessage.MouseDown:
                case TDDrawMessage.MouseLeftDown:
                    MouseEventArgs Args = Value as MouseEventArgs;
                    SetMouseEvent(Args);
                    MouseButtons Button = Message == TDDrawMessage.MouseLeftDown || Args == null ? MouseButtons.Left : Args.Button;
                    MyMouseButton |= Button;
                    // The control that gets the press holds the mouse until it is released
                    if (MyDevice != null) MyDevice.MouseControl = this;
                    OnMouseDown(Button);
                    break;
                case TDDrawMessage.MouseLeave:
                    DeviceMouseLeave();
                    break;
                case TDDrawMessage.OnMouseUp:
                    MouseButtons Released = MyMouseButton;
                    MyMouseButton = MouseButtons.None;
                    OnMouseUp(Released);
                    break;
            }
        }

        // Calls OnClipboardChanged on this control and its children
        internal void ClipboardChanged()
        {
            OnClipboardChanged();
            if (MyChildList == null) return;
            for (int i = 0; i < MyChildList.Count; i++) MyChildList[i].ClipboardChanged();
        }

        // Takes a mouse event in device coordinates
        internal void SetMouseEvent(MouseEventArgs Args)
        {
            if (Args == null) return;
            MyMouseEventArgs = Args;
            MyMouseLocation = new Point(Args.X - MyDisplayRect.X, Args.Y - MyDisplayRect.Y);
        }

        #endregion

        #region Painting

        /// <summary>Paints the control and its children and puts them on screen at once.</summary>
        public void DrawControl()
        {
            UpdatePaint(true);
        }

        /// <summary>Paints the control and its children; they reach the screen after the current event.</summary>
        public void UpdatePaint()
        {
            UpdatePaint(false);
        }

        /// <summary>
        /// Paints the control and its children into the back buffer. Immediate puts them on screen at
        /// once; otherwise after the current event (or with the next ToDeviceClip).
        /// </summary>
        public void UpdatePaint(bool Immediate)
        {
            if (MyDevice == null) return;
            PaintControl();
            MyDevice.AddUpdateRect(MyVisibleRect);
            if (Immediate) MyDevice.ToDeviceClip();
        }

        /// <summary>Marks the visible part of the control to be put on screen.</summary>
        protected void SetDeviceClip()
        {
            if (MyDevice == null) return;
            MyDevice.AddUpdateRect(MyVisibleRect);
        }

        /// <summary>Marks the part (X, Y, Width, Height), relative to the control, to be put on screen.</summary>
        protected void UpdateDeviceClip(int X, int Y, int Width, int Height)
        {
            if (MyDevice == null) return;
            MyDevice.AddUpdateRect(Rectangle.Intersect(
                new Rectangle(MyDisplayRect.X + X, MyDisplayRect.Y + Y, Width, Height), MyVisibleRect));
        }

        // Paints the control, then its children from the last to the first (index 0 ends on top)
        internal void PaintControl()
        {
            if (MyDevice == null || MyVisibleRect.Width <= 0 || MyVisibleRect.Height <= 0) return;
            OnPaint();
            if (MyChildList == null) return;
            for (int i = MyChildList.Count - 1; i >= 0; i--)
            {
                if (i < MyChildList.Count) MyChildList[i].PaintControl();
            }
        }

        #endregion

        #region Calls from the device

        // The child list, for the device's hit test
        internal List<TDDrawControl> ChildList
        {
            get { return MyChildList; }
        }

        // True while a mouse button is held on the control
        internal bool HoldsMouse
        {
            get { return MyMouseButton != MouseButtons.None; }
        }

        internal void DeviceMouseMove(MouseEventArgs Args)
        {
            SetMouseEvent(Args);
            MyActivated = true;
            OnMouseMove(true);
        }

        internal void DeviceMouseMoveDown(MouseEventArgs Args)
        {
            SetMouseEvent(Args);
            OnMouseMoveDown();
        }

        internal void DeviceMouseLeave()
        {
            MyActivated = false;
            OnMouseLeave();
        }

        // A press; the second press of a double click goes to OnMouseDoubleClick when MyUseDoubleClick is set
        internal void DeviceMouseDown(MouseEventArgs Args)
        {
            // A disabled control takes no clicks (TDButtonControl raises its click without a check)
            if (!MyEnabled) return;
            SetMouseEvent(Args);
            MyMouseButton |= Args.Button;
            if (Args.Clicks == 2 && MyUseDoubleClick)
            {
                OnMouseDoubleClick();
            }
            else
            {
                OnMouseDown(Args.Button);
            }
        }

        // A release; Silent only clears the button (input blocked by UseModal)
        internal void DeviceMouseUp(MouseEventArgs Args, bool Silent)
        {
            MyMouseButton &= ~Args.Button;
            if (Silent || !MyEnabled) return;
            SetMouseEvent(Args);
            OnMouseUp(Args.Button);
        }

        // Delta in lines, positive towards the user
        internal void DeviceMouseWheel(MouseEventArgs Args, int Delta, bool Horizontal)
        {
            SetMouseEvent(Args);
            if (Horizontal)
            {
                MyMouseWheelXDelta = Delta;
                OnMouseWheelX();
            }
            else
            {
                MyMouseWheelYDelta = Delta;
                OnMouseWheelY();
            }
        }

        // Takes the Control and Alt keys' state before a key event
        private void SetKeyState()
        {
            Keys Modifiers = Control.ModifierKeys;
            MyKeyControlDown = (Modifiers & Keys.Control) != 0;
            MyKeyAltDown = (Modifiers & Keys.Alt) != 0;
        }

        internal void DeviceKeyDown(KeyEventArgs Args)
        {
            SetKeyState();
            OnKeyDown(Args);
        }

        internal void DeviceKeyUp(KeyEventArgs Args)
        {
            SetKeyState();
            OnKeyUp(Args);
        }

        internal void DeviceKeyPress(KeyPressEventArgs Args)
        {
            SetKeyState();
            OnKeyPress(Args);
        }

        internal void DeviceFocus() { OnFocus(); }
        internal void DeviceLostFocus(TDDrawMessageLostFocus Type) { OnLostFocus(Type); }
        internal void DeviceDragEnter(DragEventArgs Args) { OnDragEnter(Args); }
        internal void DeviceDragOver(DragEventArgs Args) { OnDragOver(Args); }
        internal void DeviceDragLeave() { OnDragLeave(); }
        internal void DeviceDragDrop(DragEventArgs Args) { OnDragDrop(Args); }
        internal void DeviceDragFeedback(GiveFeedbackEventArgs Args) { OnDragFeedback(Args); }

        #endregion

        #region Virtual methods

        /// <summary>Draws the control (coordinates relative to MyDisplayRect).</summary>
        protected virtual void OnPaint()
        {
        }

        /// <summary>MyDisplayRect/MyClipRect changed: lay out, pass sizes to the children.</summary>
        protected virtual void OnResize()
        {
        }

        /// <summary>MyDevice changed.</summary>
        protected virtual void OnDevice()
        {
        }

        /// <summary>The mouse moved with no button held; Activated: the mouse is over the control.</summary>
        protected virtual void OnMouseMove(bool Activated)
        {
        }

        /// <summary>The mouse moved while a button held on this control.</summary>
        protected virtual void OnMouseMoveDown()
        {
        }

        protected virtual void OnMouseLeave()
        {
        }

        /// <summary>Button went down; MyMouseButton already holds it.</summary>
        protected virtual void OnMouseDown(MouseButtons Button)
        {
        }

        /// <summary>Button went up; MyMouseButton no longer holds it.</summary>
        protected virtual void OnMouseUp(MouseButtons Button)
        {
        }

        protected virtual void OnMouseDoubleClick()
        {
        }

        /// <summary>Vertical wheel; the amount is in MyMouseWheelYDelta.</summary>
        protected virtual void OnMouseWheelY()
        {
        }

        /// <summary>Horizontal wheel; the amount is in MyMouseWheelXDelta.</summary>
        protected virtual void OnMouseWheelX()
        {
        }

        protected virtual void OnKeyDown(KeyEventArgs Args)
        {
        }

        protected virtual void OnKeyUp(KeyEventArgs Args)
        {
        }

        protected virtual void OnKeyPress(KeyPressEventArgs Args)
        {
        }

        /// <summary>The control became the device's focus control.</summary>
        protected virtual void OnFocus()
        {
        }

        /// <summary>The focus is taken away; the control releases MyDevice.FocusControl itself.</summary>
        protected virtual void OnLostFocus(TDDrawMessageLostFocus Type)
        {
        }

        protected virtual void OnDragEnter(DragEventArgs Args)
        {
        }

        protected virtual void OnDragOver(DragEventArgs Args)
        {
        }

        protected virtual void OnDragLeave()
        {
        }

        protected virtual void OnDragDrop(DragEventArgs Args)
        {
        }

        /// <summary>Feedback for a drag this control started (MyDevice.DragFeedbackControl).</summary>
        protected virtual void OnDragFeedback(GiveFeedbackEventArgs Args)
        {
        }

        protected virtual void OnClipboardChanged()
        {
        }

        #endregion
    }
}
