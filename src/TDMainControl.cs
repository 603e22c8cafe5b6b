using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

using TDDraw;

namespace TDDrawUser
{
    /// <summary>
    /// The frame of a TDWindowUser: title bar with the window text and the window buttons, a
    /// border that can be dragged to size the window, and the client control inside. Dragging the
    /// title bar moves the window.
    /// </summary>
    public class TDMainControl : TDDrawControl
    {
        /// <summary>
        /// Raised on press (Down true) and on release (Down false) of a window button. The release
        /// comes only when the mouse is still on the button, before the button acts.
        /// </summary>
        public delegate void ClickHandle(bool Down, TDWindowFieldType FieldType);
        public event ClickHandle ClickEvent;

        /// <summary>
        /// Raised when the window closes, whichever way it was closed, also when a kept window
        /// only hides.
        /// </summary>
        public delegate void CloseHandle();
        public event CloseHandle CloseEvent;

        #region 变量

        protected TDDrawControl MyClientControl;

        protected int MyWidth;
        protected int MyHeight;

        /// <summary>
        /// Space between the window edge and the client: the title bar on top, the border on the
        /// other sides.
        /// </summary>
        protected Padding MyBorderPadding;
        protected int MyBorderWidth;
        protected int MySizingWidth;
        protected int MyCaptionHeight;
        protected Size MyButtonSize;
        protected int MyButtonDistance;
        protected int MyButtonSymbolSize;
        protected int MyRoundSize;

        protected bool MyShowTitle;
        protected bool MyShowButtonClose;
        protected bool MyShowButtonMinimize;
        protected bool MyShowButtonMaximize;
        protected bool MyShowButtonHelp;
        protected bool MyShowButtonApply;
        protected bool MySizeableX;
        protected bool MySizeableY;

        /// <summary>
        /// The window buttons from right to left and their rectangles.
        /// </summary>
        protected List<TDWindowFieldType> MyButtonList;
        protected List<Rectangle> MyButtonRectList;

        protected Rectangle MyClientRect;

        protected TDWindowFieldType MyHoverField;
        protected TDWindowFieldType MyPressField;

        /// <summary>
        /// Mouse position on the screen and window bounds when a move or size drag started.
        /// </summary>
        protected Point MyDragMouse;
        protected Rectangle MyDragBounds;

        protected TDDrawFont MyFont;
        protected TDTipItem MyTipItem;
        protected bool MyTipVisible;
        protected string[] MyLanguage;

        protected uint[] MyCaptionColorArray;
        protected uint MyFrameColor;
        protected uint MyBorderColor;
        protected uint MyBackColor;
        protected uint MyTitleColor;
        protected uint MySymbolColor;
        protected uint MySymbolDisableColor;
        protected uint MyButtonHoverColor;
        protected uint MyButtonPressColor;
        protected uint MyCloseHoverColor;
        protected uint MyClosePressColor;

        #endregion

        #region 属性

        /// <summary>
        /// The control inside the frame. It is attached to the device and laid out at once when
        /// the frame already has a device.
        /// </summary>
        public TDDrawControl ClientControl
        {
            get { return MyClientControl; }
            set { SetChildControl(ref MyClientControl, value); }
        }

        /// <summary>
        /// Title bar on top and border on the other sides; the window size is the client size plus
        /// this padding.
        /// </summary>
        public Padding BorderPadding
        {
            get { return MyBorderPadding; }
        }

        /// <summary>
        /// Width and height the frame adds to the client.
        /// </summary>
        public Size BorderSize
        {
            get { return new Size(MyBorderPadding.Horizontal, MyBorderPadding.Vertical); }
        }

        public bool ShowButtonMinimize
        {
            get { return MyShowButtonMinimize; }
            set { MyShowButtonMinimize = value; UpdateButtonRect(); }
        }

        public bool ShowButtonMaximize
        {
            get { return MyShowButtonMaximize; }
            set { MyShowButtonMaximize = value; UpdateButtonRect(); }
        }

        /// <summary>
        /// Whether the border can be dragged to size the window.
        /// </summary>
        public bool Sizeable
        {
            get { return MySizeableX || MySizeableY; }
            set
            {
                MySizeableX = value;
                MySizeableY = value;
            }
        }

        /// <summary>
        /// Window outline with rounded corners, for Device.Region.
        /// </summary>
        public TDDrawRegion Region
        {
            get
            {
                TDDrawRegion Region = new TDDrawRegion();
                Region.AddRectangleRound(TDDrawRegionPosX.Zero, TDDrawRegionPosY.Zero,
                                         true, true, 0, 0, 0, 0,
                                         MyRoundSize, MyRoundSize,
                                         TDDrawRegionCombine.Union);
                return Region;
            }
        }

        /// <summary>
        /// The window of the device, found when needed because the window is built after the frame.
        /// </summary>
        protected TDWindowUser Window
        {
            get { return TDWindowUser.GetWindow(MyDevice); }
        }

        #endregion

        #region 构造

        /// <summary>
        /// A sizeable frame with close, minimise and maximise buttons.
        /// </summary>
        public TDMainControl()
        {
            MyChildList = new List<TDDrawControl>();
            MyButtonList = new List<TDWindowFieldType>();
            MyButtonRectList = new List<Rectangle>();
            MyLanguage = TDDrawControlLanguage.MainControlText;
            MyFont = TDDrawFont.MenuFont;

            MyShowTitle = true;
            MyShowButtonClose = true;
            MyShowButtonMinimize = true;
            MyShowButtonMaximize = true;
            MySizeableX = true;
            MySizeableY = true;

            MyFrameColor = 0xFFF0F0F0;
            MyBorderColor = 0xFFB8B8B8;
            MyBackColor = 0xFFF8F8F8;
            MyTitleColor = 0xFF404040;
            MySymbolColor = 0xFF505050;
            MySymbolDisableColor = 0xFFB8B8B8;
            MyButtonHoverColor = 0xFFDCE8DC;
            MyButtonPressColor = 0xFFC0D8C0;
            MyCloseHoverColor = 0xFFE04848;
            MyClosePressColor = 0xFFB02828;

            MyBorderWidth = GetBorderWidth();
            MySizingWidth = TDGlobalSetting.ZoomInt32Min(6);
            MyCaptionHeight = GetCaptionHeight();
            MyButtonSize = new Size(TDGlobalSetting.ZoomInt32(32), MyCaptionHeight - TDGlobalSetting.ZoomInt32(8));
            MyButtonDistance = TDGlobalSetting.ZoomInt32(2);
            MyButtonSymbolSize = TDGlobalSetting.ZoomInt32Min(10);
            MyRoundSize = TDGlobalSetting.ZoomInt32(9);
            UpdateBorderPadding();
        }

        #endregion

        #region 尺寸

        /// <summary>
        /// Border width on the left, right and bottom.
        /// </summary>
        protected static int GetBorderWidth()
        {
            return TDGlobalSetting.ZoomInt32Min(4);
        }

        /// <summary>
        /// Height of the title bar, at least 30 zoomed, or the menu font with room around it.
        /// </summary>
        protected static int GetCaptionHeight()
        {
            return Math.Max(TDGlobalSetting.ZoomInt32(30), TDDrawFont.MenuFont.Height + TDGlobalSetting.ZoomInt32(12));
        }

        /// <summary>
        /// Works out the padding from the title bar height and the border, and the title bar
        /// colours for that height.
        /// </summary>
        protected virtual void UpdateBorderPadding()
        {
            MyBorderPadding = new Padding(MyBorderWidth, MyCaptionHeight, MyBorderWidth, MyBorderWidth);
            MyCaptionColorArray = TDDrawSurface.CreateLiniearColor(MyCaptionHeight, 0xFFFFFFFF, 0xFFE6E6E6);
        }

        /// <summary>
        /// Rebuilds the button list from right to left.
        /// </summary>
        protected virtual void UpdateButtonList()
        {
            MyButtonList.Clear();
            if (MyShowButtonClose) MyButtonList.Add(TDWindowFieldType.ButtonClose);
            if (MyShowButtonMaximize) MyButtonList.Add(TDWindowFieldType.ButtonMaximize);
            if (MyShowButtonMinimize) MyButtonList.Add(TDWindowFieldType.ButtonMinimize);
            if (MyShowButtonHelp) MyButtonList.Add(TDWindowFieldType.ButtonHelp);
            if (MyShowButtonApply) MyButtonList.Add(TDWindowFieldType.ButtonApply);
        }

        /// <summary>
        /// Places the buttons right-aligned in the title bar.
        /// </summary>
        protected void UpdateButtonRect()
        {
            UpdateButtonList();
            MyButtonRectList.Clear();
            int PosX = MyWidth - MyBorderWidth - MyButtonSize.Width;
            int PosY = (MyCaptionHeight - MyButtonSize.Height) / 2;
            foreach (TDWindowFieldType Field in MyButtonList)
            {
                MyButtonRectList.Add(new Rectangle(PosX, PosY, MyButtonSize.Width, MyButtonSize.Height));
                PosX -= MyButtonSize.Width + MyButtonDistance;
            }
        }

        /// <summary>
        /// Width the buttons take in the title bar.
        /// </summary>
        protected int GetButtonWidth()
        {
            UpdateButtonList();
            return MyButtonList.Count * (MyButtonSize.Width + MyButtonDistance) + MyBorderWidth;
        }

        /// <summary>
        /// Left edge of the leftmost button, the end of the room for the title.
        /// </summary>
        protected int GetButtonLeft()
        {
            if (MyButtonRectList.Count == 0)
            {
                return MyWidth - MyBorderWidth;
            }
            return MyButtonRectList[MyButtonRectList.Count - 1].X - MyButtonDistance;
        }

        /// <summary>
        /// Smallest window size when sizing with the mouse.
        /// </summary>
        protected virtual Size GetMinimumSize()
        {
            return new Size(MyBorderPadding.Horizontal + GetButtonWidth(), MyBorderPadding.Vertical);
        }

        /// <summary>
        /// Places the client control inside the border.
        /// </summary>
        protected virtual void ResizeClient()
        {
            if (MyClientControl == null)
            {
                return;
            }
            MyClientControl.Message(TDDrawMessage.WM_ReSize, new Rectangle(MyDisplayRect.X + MyClientRect.X, MyDisplayRect.Y + MyClientRect.Y, MyClientRect.Width, MyClientRect.Height));
        }

        /// <summary>
        /// Puts Control in the place of the child in Field: the old one is taken off the device,
        /// the new one attached to it and laid out at once when the frame already has a device.
        /// </summary>
        protected void SetChildControl(ref TDDrawControl Field, TDDrawControl Control)
        {
            if (Field != null)
            {
                MyChildList.Remove(Field);
                Field.Message(TDDrawMessage.WM_Create, null);
            }
            Field = Control;
            if (Control == null)
            {
                return;
            }
            MyChildList.Add(Control);
            if (MyDevice == null)
            {
                return;
            }
            Control.Message(TDDrawMessage.WM_Create, MyDevice);
            OnResize();
            if (MyDevice.UseClipboardViewer)
            {
                Control.Message(TDDrawMessage.WM_CBS_Create, null);
            }
        }

        #endregion

        #region 窗口

        /// <summary>
        /// Called by TDWindowUser each time the window has appeared.
        /// </summary>
        internal virtual void WindowOpen()
        {
        }

        /// <summary>
        /// Called by TDWindowUser when the window closes or, when kept alive, hides by closing.
        /// </summary>
        internal virtual void WindowClose()
        {
            HideTipText();
            MyHoverField = TDWindowFieldType.Nothing;
            MyPressField = TDWindowFieldType.Nothing;
            if (CloseEvent != null)
            {
                CloseEvent();
            }
        }

        protected bool IsMaximized()
        {
            TDWindowUser Window = this.Window;
            return Window != null && Window.WindowState == FormWindowState.Maximized;
        }

        protected static bool IsButton(TDWindowFieldType Field)
        {
            switch (Field)
            {
                case TDWindowFieldType.ButtonClose:
                case TDWindowFieldType.ButtonMinimize:
                case TDWindowFieldType.ButtonMaximize:
                case TDWindowFieldType.ButtonHelp:
                case TDWindowFieldType.ButtonApply:
                case TDWindowFieldType.ButtonRun:
                case TDWindowFieldType.ButtonExpand:
                case TDWindowFieldType.ButtonFrame:
                case TDWindowFieldType.ButtonTab:
                    return true;
            }
            return false;
        }

        protected virtual bool IsButtonEnabled(TDWindowFieldType Field)
        {
            return true;
        }

        protected void RaiseClickEvent(bool Down, TDWindowFieldType Field)
        {
            if (ClickEvent != null)
            {
                ClickEvent(Down, Field);
            }
        }

        /// <summary>
        /// Release on a button: the click event first, then the button's own action, so a handler
        /// still sees the window before it closes.
        /// </summary>
        protected virtual void OnButtonClick(TDWindowFieldType Field)
        {
            RaiseClickEvent(false, Field);
            TDWindowUser Window = this.Window;
            switch (Field)
            {
                case TDWindowFieldType.ButtonClose:
                    if (MyDevice != null)
                    {
                        MyDevice.CloseWindow();
                    }
                    break;
                case TDWindowFieldType.ButtonMinimize:
                    if (Window != null)
                    {
                        Window.WindowState = FormWindowState.Minimized;
                    }
                    break;
                case TDWindowFieldType.ButtonMaximize:
                    if (Window != null)
                    {
                        Window.WindowState = Window.WindowState == FormWindowState.Maximized ? FormWindowState.Normal : FormWindowState.Maximized;
                    }
                    break;
            }
        }

        /// <summary>
        /// Tip text of a window button, from the MainControl language texts.
        /// </summary>
        protected virtual string GetButtonTipText(TDWindowFieldType Field)
        {
            switch (Field)
            {
                case TDWindowFieldType.ButtonClose: return MyLanguage[TDDrawControlLanguage.MainControlButtonClose];
                case TDWindowFieldType.ButtonMinimize: return MyLanguage[TDDrawControlLanguage.MainControlButtonMin];
                case TDWindowFieldType.ButtonMaximize:
                    return IsMaximized() ? MyLanguage[TDDrawControlLanguage.MainControlButtonNorm] : MyLanguage[TDDrawControlLanguage.MainControlButtonMax];
                case TDWindowFieldType.ButtonHelp: return MyLanguage[TDDrawControlLanguage.MainControlButtonHelp];
                case TDWindowFieldType.ButtonApply: return MyLanguage[TDDrawControlLanguage.MainControlButtonApply];
            }
            return null;
        }

        #endregion

        #region 提示

        protected void ShowTipText(string Text, Rectangle Rect)
        {
            if (Text == null || Text == string.Empty || MyDevice == null)
            {
                HideTipText();
                return;
            }
            if (MyTipItem == null)
            {
                MyTipItem = new TDTipItem();
            }
            MyTipItem.ScreenPoint = MyDevice.PointToScreen(MyDisplayRect.X + Rect.X, MyDisplayRect.Y + Rect.Y);
            MyTipItem.ScreenSize = Rect.Size;
            MyTipItem.Text = Text;
            TDTipWindow.ShowTip(MyTipItem, 1000);
            MyTipVisible = true;
        }

        protected void HideTipText()
        {
            if (!MyTipVisible)
            {
                return;
            }
            MyTipVisible = false;
            TDTipWindow.HideTip();
        }

        #endregion

        #region 鼠标

        /// <summary>
        /// Field under the mouse: buttons first, then the sizing edges, then the title bar.
        /// </summary>
        protected virtual TDWindowFieldType GetField()
        {
            Point Location = MyMouseLocation;
            for (int i = 0; i < MyButtonRectList.Count; i++)
            {
                if (MyButtonRectList[i].Contains(Location))
                {
                    return MyButtonList[i];
                }
            }
            TDWindowFieldType Field = GetSizingField(Location);
            if (Field != TDWindowFieldType.Nothing)
            {
                return Field;
            }
            if (Location.Y >= 0 && Location.Y < MyCaptionHeight && Location.X >= 0 && Location.X < MyWidth)
            {
                return TDWindowFieldType.Moveable;
            }
            return TDWindowFieldType.Nothing;
        }

        /// <summary>
        /// Edges within MySizingWidth of the window border; corners when two edges meet.
        /// </summary>
        protected TDWindowFieldType GetSizingField(Point Location)
        {
            if ((!MySizeableX && !MySizeableY) || IsMaximized())
            {
                return TDWindowFieldType.Nothing;
            }
            bool Left = MySizeableX && Location.X < MySizingWidth;
            bool Right = MySizeableX && Location.X >= MyWidth - MySizingWidth;
            bool Top = MySizeableY && Location.Y < MySizingWidth;
            bool Bottom = MySizeableY && Location.Y >= MyHeight - MySizingWidth;
            if (Top && Left) return TDWindowFieldType.LeftTop;
            if (Top && Right) return TDWindowFieldType.RightTop;
            if (Bottom && Left) return TDWindowFieldType.LeftBottom;
            if (Bottom && Right) return TDWindowFieldType.RightBottom;
            if (Left) return TDWindowFieldType.Left;
            if (Right) return TDWindowFieldType.Right;
            if (Top) return TDWindowFieldType.Top;
            if (Bottom) return TDWindowFieldType.Bottom;
            return TDWindowFieldType.Nothing;
        }

        protected void SetFieldCursor(TDWindowFieldType Field)
        {
            if (MyDevice == null)
            {
                return;
            }
            switch (Field)
            {
                case TDWindowFieldType.Left:
                case TDWindowFieldType.Right:
                    MyDevice.Cursor = Cursors.SizeWE;
                    break;
                case TDWindowFieldType.Top:
                case TDWindowFieldType.Bottom:
                    MyDevice.Cursor = Cursors.SizeNS;
                    break;
                case TDWindowFieldType.LeftTop:
                case TDWindowFieldType.RightBottom:
                    MyDevice.Cursor = Cursors.SizeNWSE;
                    break;
                case TDWindowFieldType.RightTop:
                case TDWindowFieldType.LeftBottom:
                    MyDevice.Cursor = Cursors.SizeNESW;
                    break;
                default:
                    if (IsButton(Field) && IsButtonEnabled(Field))
                    {
                        MyDevice.Cursor = Cursors.Hand;
                    }
                    else
                    {
                        MyDevice.Cursor = Cursors.Default;
                    }
                    break;
            }
        }

        protected Rectangle GetButtonRect(TDWindowFieldType Field)
        {
            int Index = MyButtonList.IndexOf(Field);
            return Index == -1 || Index >= MyButtonRectList.Count ? Rectangle.Empty : MyButtonRectList[Index];
        }

        protected override void OnMouseMove(bool Activated)
        {
            TDWindowFieldType Field = GetField();
            if (Activated || Field != MyHoverField)
            {
                SetFieldCursor(Field);
            }
            if (Field == MyHoverField)
            {
                return;
            }
            bool Paint = IsButton(Field) || IsButton(MyHoverField);
            MyHoverField = Field;
            if (IsButton(Field))
            {
                ShowTipText(GetButtonTipText(Field), GetButtonRect(Field));
            }
            else
            {
                HideTipText();
            }
            if (Paint)
            {
                PaintFrame();
            }
        }

        protected override void OnMouseLeave()
        {
            HideTipText();
            if (MyPressField != TDWindowFieldType.Nothing)
            {
                return;
            }
            bool Paint = IsButton(MyHoverField);
            MyHoverField = TDWindowFieldType.Nothing;
            if (Paint)
            {
                PaintFrame();
            }
        }

        /// <summary>
        /// A left press on a button shows it pressed; on the title bar or a sizing edge it starts
        /// moving or sizing the window.
        /// </summary>
        protected override void OnMouseDown(MouseButtons Button)
        {
            if (Button != MouseButtons.Left)
            {
                return;
            }
            HideTipText();
            TDWindowFieldType Field = MyHoverField;
            if (IsButton(Field))
            {
                if (!IsButtonEnabled(Field))
                {
                    return;
                }
                MyPressField = Field;
                PaintFrame();
                RaiseClickEvent(true, Field);
                return;
            }
            if (Field == TDWindowFieldType.Nothing)
            {
                return;
            }
            TDWindowUser Window = this.Window;
            if (Window == null)
            {
                return;
            }
            // A maximised window is not moved.
            if (Field == TDWindowFieldType.Moveable && Window.WindowState != FormWindowState.Normal)
            {
                return;
            }
            MyPressField = Field;
            MyDragMouse = Control.MousePosition;
            MyDragBounds = Window.Bounds;
        }

        protected override void OnMouseMoveDown()
        {
            if (MyPressField == TDWindowFieldType.Nothing)
            {
                return;
            }
            if (IsButton(MyPressField))
            {
                // The pressed look follows whether the mouse is still on the button.
                TDWindowFieldType Field = GetField();
                if ((Field == MyPressField) != (MyHoverField == MyPressField))
                {
                    MyHoverField = Field;
                    PaintFrame();
                }
                return;
            }
            TDWindowUser Window = this.Window;
            if (Window == null)
            {
                return;
            }
            Point Mouse = Control.MousePosition;
            int DeltaX = Mouse.X - MyDragMouse.X;
            int DeltaY = Mouse.Y - MyDragMouse.Y;
            if (MyPressField == TDWindowFieldType.Moveable)
            {
                Window.Location = new Point(MyDragBounds.X + DeltaX, MyDragBounds.Y + DeltaY);
                return;
            }
            Size Minimum = GetMinimumSize();
            Minimum.Width = Math.Max(Minimum.Width, Window.MinimumSize.Width);
            Minimum.Height = Math.Max(Minimum.Height, Window.MinimumSize.Height);
            TDWindowFieldType Edge = MyPressField;
            int PosX = MyDragBounds.X;
            int PosY = MyDragBounds.Y;
            int Width = MyDragBounds.Width;
            int Height = MyDragBounds.Height;
            SizeAxis(Edge == TDWindowFieldType.Left || Edge == TDWindowFieldType.LeftTop || Edge == TDWindowFieldType.LeftBottom,
                     Edge == TDWindowFieldType.Right || Edge == TDWindowFieldType.RightTop || Edge == TDWindowFieldType.RightBottom,
                     DeltaX, Minimum.Width, ref PosX, ref Width);
            SizeAxis(Edge == TDWindowFieldType.Top || Edge == TDWindowFieldType.LeftTop || Edge == TDWindowFieldType.RightTop,
                     Edge == TDWindowFieldType.Bottom || Edge == TDWindowFieldType.LeftBottom || Edge == TDWindowFieldType.RightBottom,
                     DeltaY, Minimum.Height, ref PosY, ref Height);
            Rectangle Bounds = new Rectangle(PosX, PosY, Width, Height);
            if (Bounds != Window.Bounds)
            {
                Window.Bounds = Bounds;
            }
        }

        /// <summary>
        /// One axis of a sizing drag by Delta: dragging the near edge (left or top) keeps the far
        /// edge where it is, dragging the far edge keeps the position. The length stops at Minimum.
        /// </summary>
        private static void SizeAxis(bool Near, bool Far, int Delta, int Minimum, ref int Position, ref int Length)
        {
            if (Near)
            {
                int End = Position + Length;
                Length = Math.Max(Minimum, Length - Delta);
                Position = End - Length;
            }
            else if (Far)
            {
                Length = Math.Max(Minimum, Length + Delta);
            }
        }

        protected override void OnMouseUp(MouseButtons Button)
        {
            if (Button != MouseButtons.Left)
            {
                return;
            }
            TDWindowFieldType Field = MyPressField;
            MyPressField = TDWindowFieldType.Nothing;
            if (!IsButton(Field))
            {
                return;
            }
            MyHoverField = GetField();
            PaintFrame();
            if (MyHoverField == Field)
            {
                OnButtonClick(Field);
            }
        }

        #endregion

        #region 绘制

        protected override void OnResize()
        {
            MyWidth = MyDisplayRect.Width;
            MyHeight = MyDisplayRect.Height;
            UpdateButtonRect();
            MyClientRect = new Rectangle(MyBorderPadding.Left, MyBorderPadding.Top,
                Math.Max(0, MyWidth - MyBorderPadding.Horizontal), Math.Max(0, MyHeight - MyBorderPadding.Vertical));
            ResizeClient();
        }

        protected override void OnPaint()
        {
            PaintCaption();
            PaintBorder();
            PaintButtons();
            if (MyClientControl == null)
            {
                FillRectangle(MyClientRect.X, MyClientRect.Y, MyClientRect.Width, MyClientRect.Height, MyBackColor);
            }
        }

        /// <summary>
        /// Left, right and bottom border with a line around the window.
        /// </summary>
        protected void PaintBorder()
        {
            int Top = MyCaptionHeight;
            FillRectangle(0, Top, MyBorderPadding.Left, MyHeight - Top, MyFrameColor);
            FillRectangle(MyWidth - MyBorderPadding.Right, Top, MyBorderPadding.Right, MyHeight - Top, MyFrameColor);
            FillRectangle(0, MyHeight - MyBorderPadding.Bottom, MyWidth, MyBorderPadding.Bottom, MyFrameColor);
            DrawBorderLine(0, 0, MyWidth, MyHeight, 1, 1, 1, 1, MyBorderColor);
        }

        /// <summary>
        /// Title bar gradient and the window text from TitleLeft up to the buttons.
        /// </summary>
        protected void PaintCaption()
        {
            DrawLineXColorArray(0, 0, MyWidth, MyCaptionColorArray);
            DrawLineX(0, MyCaptionHeight - 1, MyWidth, MyBorderColor);
            TDWindowUser Window = this.Window;
            if (!MyShowTitle || Window == null || Window.Text == null || Window.Text == string.Empty)
            {
                return;
            }
            int PosX = GetTitleLeft();
            int Width = Math.Min(MyFont.GetTextWidth(Window.Text), GetButtonLeft() - PosX);
            if (Width <= 0)
            {
                return;
            }
            DrawTextLine(MyFont, Window.Text, PosX, (MyCaptionHeight - MyFont.Height) / 2, Width, MyTitleColor);
        }

        /// <summary>
        /// Left edge of the window text.
        /// </summary>
        protected virtual int GetTitleLeft()
        {
            return MyBorderWidth + TDGlobalSetting.ZoomInt32(8);
        }

        /// <summary>
        /// Paints the frame alone, without the controls inside, and marks it for the screen; for
        /// hover and press changes of the frame's own parts.
        /// </summary>
        protected void PaintFrame()
        {
            if (MyDevice == null || MyWidth <= 0 || MyHeight <= 0)
            {
                return;
            }
            OnPaint();
            SetDeviceClip();
        }

        protected void PaintButtons()
        {
            for (int i = 0; i < MyButtonList.Count && i < MyButtonRectList.Count; i++)
            {
                PaintButton(MyButtonList[i], MyButtonRectList[i]);
            }
        }

        /// <summary>
        /// Hover and press fill, then the symbol in the middle of the button.
        /// </summary>
        protected void PaintButton(TDWindowFieldType Field, Rectangle Rect)
        {
            bool Enabled = IsButtonEnabled(Field);
            bool Hover = Enabled && MyHoverField == Field;
            bool Press = Hover && MyPressField == Field;
            uint Color = Enabled ? MySymbolColor : MySymbolDisableColor;
            if (Hover)
            {
                uint BackColor;
                if (Field == TDWindowFieldType.ButtonClose)
                {
                    BackColor = Press ? MyClosePressColor : MyCloseHoverColor;
                    Color = 0xFFFFFFFF;
                }
                else
                {
                    BackColor = Press ? MyButtonPressColor : MyButtonHoverColor;
                }
                FillRectangleRound(Rect.X, Rect.Y, Rect.Width, Rect.Height, TDGlobalSetting.ZoomInt32(4), TDGlobalSetting.ZoomInt32(4), BackColor);
            }
            int Size = MyButtonSymbolSize;
            int PosX = Rect.X + (Rect.Width - Size) / 2;
            int PosY = Rect.Y + (Rect.Height - Size) / 2;
            PaintSymbol(Field, PosX, PosY, Size, Color);
        }

        /// <summary>
        /// Draws a button symbol into the square at PosX, PosY with side Size, with rectangles
        /// only.
        /// </summary>
        protected virtual void PaintSymbol(TDWindowFieldType Field, int PosX, int PosY, int Size, uint Color)
        {
            int Line = Math.Max(2, Size / 5);
            switch (Field)
            {
                case TDWindowFieldType.ButtonClose:
                    // Two diagonals made of Line by Line squares.
                    for (int i = 0; i <= Size - Line; i++)
                    {
                        FillRectangle(PosX + i, PosY + i, Line, Line, Color);
                        FillRectangle(PosX + Size - Line - i, PosY + i, Line, Line, Color);
                    }
                    break;
                case TDWindowFieldType.ButtonMinimize:
                    FillRectangle(PosX, PosY + Size - Line, Size, Line, Color);
                    break;
                case TDWindowFieldType.ButtonMaximize:
                    if (IsMaximized())
                    {
                        // Restore: a window in front of the edges of a second one behind it.
                        int Offset = Size / 4;
                        DrawLineX(PosX + Offset, PosY, Size - Offset, Color);
                        DrawLineY(PosX + Size - 1, PosY, Size - Offset, Color);
                        DrawLineY(PosX + Offset, PosY, Offset, Color);
                        DrawLineX(PosX + Size - Offset, PosY + Size - Offset - 1, Offset, Color);
                        DrawBorderLine(PosX, PosY + Offset, Size - Offset, Size - Offset, 1, Line, 1, 1, Color);
                    }
                    else
                    {
                        DrawBorderLine(PosX, PosY, Size, Size, 1, Line, 1, 1, Color);
                    }
                    break;
                case TDWindowFieldType.ButtonHelp:
                    {
                        int Width = MyFont.GetTextWidth("?");
                        DrawTextLine(MyFont, "?", PosX + (Size - Width) / 2, PosY + (Size - MyFont.Height) / 2, Width, Color);
                    }
                    break;
                case TDWindowFieldType.ButtonApply:
                    // A check mark: a short stroke down to the right, then a long one up.
                    {
                        int Third = Size / 3;
                        for (int i = 0; i <= Third; i++)
                        {
                            FillRectangle(PosX + i, PosY + Size / 2 + i - Line / 2, Line, Line, Color);
                        }
                        for (int i = 0; i <= Size - Third - Line; i++)
                        {
                            FillRectangle(PosX + Third + i, PosY + Size / 2 + Third - i - Line / 2, Line, Line, Color);
                        }
                    }
                    break;
            }
        }

        #endregion
    }
}
