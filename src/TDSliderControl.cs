/*
 * Draws and drives a horizontal slider in the TDDraw control framework, with an optional numeric
 * text box and reset button laid out from the right edge. OnResize derives the slider's pixel span
 * from the display rectangle. SetSliderPos and GetSliderValue map linearly between that span and
 * the integer range set by SetValue(value, min, max, default), with optional snapping to raster
 * ticks. Mouse handlers find the region under the pointer with GetHoverIndex, drag the thumb
 * through SetValue(int), reset to the default on a button click, and open a child TDValueControl
 * for typed input. Changes made through the mouse or the editor raise MoveEvent; the Value
 * property and the public SetValue do not.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

using TDDraw;

namespace TDDrawUser
{
	public class TDSliderControl : TDDrawControl
	{
		//***********************************************************************
		// Delegate
		//***********************************************************************
		public delegate void MoveHandler(int Value);

		//***********************************************************************
		// Event
		//***********************************************************************
		public event MoveHandler MoveEvent;

		//***********************************************************************
		// Member
		//***********************************************************************
		protected const int Hover_Nothing = 0;
		/// <summary>
		/// Hit-test regions returned by GetHoverIndex, together with Hover_Nothing above;
		/// MyHoverIndex holds the current one and selects the cursor, the highlight and the
		/// mouse-button behavior.
		/// </summary>
		protected const int Hover_SliderBar = 1;
		protected const int Hover_Slider = 2;
		protected const int Hover_Text = 3;
		protected const int Hover_Button = 4;

		protected bool MyUseText;
		protected bool MyUseButton;

		/// <summary>
		/// True only while the left button is held over the reset button, so DrawButton draws it
		/// pressed; cleared on mouse up or leave.
		/// </summary>
		protected bool MyMouseDown;

		protected TDControlStyle MyStyle;
		protected TDDrawFont MyFont;

		protected uint MyBackColor;
		protected uint MyBorderColor;

		protected uint MyRasterColor;
		protected uint MyTextColor;
		protected uint MyTextBackColor;
		protected uint MySliderColor;
		protected uint MySliderHoverColor;
		protected uint MySymbolArrowColor;

		protected uint MyTopColor;
		protected uint MyBottomColor;
		/// <summary>
		/// Gradient rows for the Button style's top and bottom bands, sized from
		/// MyBorderPadding.Top and Bottom in UpdateButtonStyleColor.
		/// </summary>
		protected uint[] MyTopColorArray;
		protected uint[] MyBottomColorArray;

		protected uint MyBeginColor;
		protected uint MyEndColor;
		protected uint MyMiddleColor;
		protected uint MyHoverBeginColor;
		protected uint MyHoverEndColor;
		protected uint MyHoverMiddleColor;
		/// <summary>
		/// Reset-button fills built by SetButtonColorArrays; the hover array's length is the height
		/// used to decide whether a rebuild is needed.
		/// </summary>
		protected uint[] MyButtonColorArray;
		protected uint[] MyButtonHoverColorArray;

		protected Padding MyBorderPadding;
		protected Padding MyTextPadding;
		protected Padding MyEditPadding;
		protected Padding MyButtonPadding;
		protected Padding MySliderPadding;

		/// <summary>
		/// MySliderSize is the bar's pixel span from OnResize; MySliderPos is the thumb offset
		/// within it, counted from MySliderPadding.Left, in 0..MySliderSize for in-range values.
		/// </summary>
		protected int MySliderSize;
		protected int MySliderPos;
		protected int MySliderWidth;
		protected int MySliderBarWidth;
		protected int MyTextWidth;
		protected int MyButtonWidth;

		protected int MyWidth;
		protected int MyHeight;

		protected string MyTipText;
		protected TDTipItem MyTipItem;

		// Value
		protected int MyValueMin;
		protected int MyValueMax;
		protected int MyValue;
		protected int MyValueDefault;
		/// <summary>
		/// Max minus Min held as a double, so even a full int range cannot overflow; zero when Min
		/// equals Max.
		/// </summary>
		protected double MyValueSize;

		/// <summary>
		/// First tick value and spacing from SetRaster; a step of zero, the initial state, turns
		/// ticks and snapping off.
		/// </summary>
		protected int MyRasterValue;
		protected int MyRasterStep;

		protected int MyHoverIndex;
		/// <summary>
		/// Pixel offset subtracted from the mouse X while dragging, so the thumb keeps the point
		/// where it was grabbed.
		/// </summary>
		protected int MyMouseRefX;

		protected TDValueControl MyValueControl;

		public bool Enabled
		{
			get { return MyEnabled; }
			set { MyEnabled = value; }
		}

		public string TipText
		{
			get { return MyTipText; }
			set
			{
				MyTipText = value;
				// A null or empty text drops the tip item, and the mouse handlers, which test
				// MyTipItem, then show no tip.
				if (value == null || value == string.Empty)
				{
					MyTipItem = null;
					return;
				}

				// An existing item is reused; ShowTipText copies the current text into it each
				// time.
				if (MyTipItem != null)
					return;
				MyTipItem = new TDTipItem();
			}
		}
		public Padding BorderPadding
		{
			get { return MyBorderPadding; }
			set { MyBorderPadding = value; }
		}

		public int BorderLeft
		{
			get { return MyBorderPadding.Left; }
			set { MyBorderPadding.Left = value; }
		}
		public int BorderRight
		{
			get { return MyBorderPadding.Right; }
			set { MyBorderPadding.Right = value; }
		}
		public int BorderTop
		{
			get { return MyBorderPadding.Top; }
			set { MyBorderPadding.Top = value; }
		}
		public int BorderBottom
		{
			get { return MyBorderPadding.Bottom; }
			set { MyBorderPadding.Bottom = value; }
		}

		public int Width
		{
			get
			{
				// Preferred width is the bar plus its padding, plus the text box and button when
				// enabled. With the constructor paddings a bar of 100 gives 116; text adds
				// MyTextWidth + 15 and the button adds MyButtonWidth + 5.
				int Width = MySliderBarWidth + MySliderPadding.Horizontal;

				if (MyUseText)
					Width += MyTextWidth + MyTextPadding.Horizontal;
				if (MyUseButton)
					Width += MyButtonWidth + MyButtonPadding.Horizontal;
				
				return Width;
			}
		}
		public int Height
		{
			// Depends on the font only; with the default text padding this is font height + 10.
			get { return MyFont.Height + MyTextPadding.Vertical; }
		}
		public Size Size
		{
			get { return new Size(Width, Height); }
		}

		public int Value
		{
			get { return MyValue; }
			set
			{
				// Clamps into the range without raising MoveEvent, so changes made in code are
				// silent.
				if (value < MyValueMin)
					value = MyValueMin;
				if (value > MyValueMax)
					value = MyValueMax;

				MyValue = value;
				SetSliderPos();
			}
		}


		//***********************************************************************
		// Constructor
		//***********************************************************************
		public TDSliderControl(bool Enabled, bool UseText, bool UseButton, TDControlStyle Style, int BarWidth, string TipText)
		{
			MyUseText = UseText;
			MyUseButton = UseButton;
			MyEnabled = Enabled;

			MyStyle = Style;
			// The font must be set before MyButtonWidth is computed because Height reads it; with
			// these paddings the button width is font height + 4.
			MyFont = TDDrawFont.MenuFont;

			MyBorderColor = 0xFFF0F0F0;
			MyBackColor = 0xFFF2F2F2;
			MyTopColor = 0xFFF4F4F4;
			MyBottomColor = 0xFFEAEAEA;
			MyBeginColor = 0xFFF8F8F8;
			MyMiddleColor = 0xFFF4F4F4;
			MyEndColor = 0xFFE8E8E8;
			MyHoverBeginColor = 0xFFFAFAFA;
			MyHoverMiddleColor = 0xFFF8F8F8;
			MyHoverEndColor = 0xFFD8D8D8;

			MyRasterColor = 0xFF000000;
			MyTextColor = 0xFF000000;
			MyTextBackColor = 0xFFFFFFFF;
			MySliderColor = 0xFF000000;
			MySliderHoverColor = 0xFF0000FF;
			MySymbolArrowColor = 0xFF000000;
			MyTextPadding = new Padding(5, 5, 10, 5);
			MyEditPadding = new Padding(0, 2, 5, 2);
			MySliderPadding = new Padding(8, 3, 8, 3);
			MyButtonPadding = new Padding(0, 3, 5, 3);
			MySliderWidth = 7;
			MyButtonWidth = Height - MyButtonPadding.Vertical;

			// Color Set
			switch (Style)
			{
				case TDControlStyle.None:
					MyBackColor = 0xFFF8F8F8;
					MyBorderPadding = new Padding(5, 3, 5, 3);
					break;
				case TDControlStyle.Border:
					MyBackColor = 0xFFF4F4F4;
					MyBorderPadding = new Padding(5, 3, 5, 3);
					break;
				case TDControlStyle.Button:	// Button
					MyBackColor = 0xFFF6F6F6;
					// The border padding is assigned before UpdateButtonStyleColor because the
					// band lengths come from it. Only this style builds MyTopColorArray and
					// MyBottomColorArray here, and OnPaint reads them only in this style.
					MyBorderPadding = new Padding(5, 10, 5, 10);
					UpdateButtonStyleColor();
					SetButtonColorArrays(Height - MyButtonPadding.Vertical);
					break;
			}
			// Member Set
			this.TipText = TipText;
			// Bar width only feeds the Width property; the span actually drawn is MySliderSize
			// from OnResize.
			MySliderBarWidth = BarWidth;
		}
		//***********************************************************************
		// Function
		//***********************************************************************
		protected void ShowTipText()
		{
			// Places the tip over the control's display rectangle, converted to screen coordinates
			// through the device.
			MyTipItem.ScreenPoint = MyDevice.PointToScreen(MyDisplayRect.X, MyDisplayRect.Y);
			MyTipItem.ScreenSize = MyDisplayRect.Size;
			MyTipItem.Text = MyTipText;
			TDTipWindow.ShowTip(MyTipItem, 1000);
		}

		protected void DrawSilder(int PosX, int Width)
		{
			// The padded Width only decides whether anything is drawn; the ticks, axis and thumb
			// use MySliderSize.
			PosX += MySliderPadding.Left;
			Width -= MySliderPadding.Horizontal;
			if (Width < 2)
				return;

			int PosY = MySliderPadding.Top;
			int Height = MyHeight - MySliderPadding.Vertical;
			int BarY = PosY + Height / 2;

			if (MyRasterStep > 0 && MyValueSize > 0)
			{
				// Value
				int X;
				// Ticks start at MyRasterValue and rise by MyRasterStep until a pixel passes the
				// bar end; values below MyRasterValue get none. Example: Min -50, Max 50, raster 0
				// step 10, MySliderSize 200 gives ticks at 100, 120 and so on to 200, then 60 maps
				// to 220 and ends the loop.
				long V = MyRasterValue;
				double Offset = MyValueMin;
				int LastX = - 2;

				while (true)
				{
					X = Convert.ToInt32(MySliderSize * (V - Offset) / MyValueSize);
					if (X > MySliderSize)
						break;

					// A tick is drawn only if at least one free pixel separates it from the
					// previous one (LastX is the last X plus one), so crowded steps thin out;
					// GetSliderValue repeats this rule so only drawn ticks snap.
					if (X > LastX)
					{
						// The tick for value 0 is 9 pixels tall instead of 5, marking the zero
						// point.
						if (V == 0)
							DrawLineY(PosX + X, BarY - 4, 9, MyRasterColor);
						else
							DrawLineY(PosX + X, BarY - 2, 5, MyRasterColor);
					}
					LastX = X + 1;
					V += MyRasterStep;
				}
			}

			// The axis spans MySliderSize + 1 pixels so that both end positions, 0 and
			// MySliderSize, are covered.
			DrawLineX(PosX, BarY, MySliderSize + 1, MyRasterColor);

			uint Color = MyHoverIndex == Hover_Slider ? MySliderHoverColor : MySliderColor;

			// The thumb is a MySliderWidth-wide box centered on the position, with 4-pixel center
			// marks at top and bottom, in the hover color while the pointer is on it.
			DrawRectangle(PosX + MySliderPos - MySliderWidth / 2, PosY, MySliderWidth , Height, Color);
			DrawLineY(PosX + MySliderPos, PosY, 4, Color);
			DrawLineY(PosX + MySliderPos, PosY + Height - 4, 4, Color);
		}

		protected void DrawText(int PosX, int Width)
		{
			Width -= MyEditPadding.Horizontal;
			int Height = MyHeight - MyEditPadding.Vertical;

			FillRectangle(PosX + MyEditPadding.Left, MyEditPadding.Top, Width, Height, MyTextBackColor);
			DrawRectangle(PosX + MyEditPadding.Left, MyEditPadding.Top, Width, Height, MyBottomColor);

			// The value is drawn at the text padding's left, vertically centered, within
			// MyTextWidth, which SetValue sizes to the wider of the Min and Max strings.
			DrawTextLine(MyFont, MyValue.ToString(), PosX + MyTextPadding.Left, (MyHeight - MyFont.Height) / 2, MyTextWidth, MyTextColor);
		}

		protected void DrawArrow(int PosX, int PosY, int Width)
		{
			// A left-pointing arrow: a shaft on the middle row, with 3- and 5-pixel columns just
			// right of the left end forming the head.
			DrawLineX(PosX, PosY + 2, Width, MySymbolArrowColor);
			DrawLineY(PosX + 1, PosY + 1, 3, MySymbolArrowColor);
			DrawLineY(PosX + 2, PosY, 5, MySymbolArrowColor);
		}

		protected void DrawButton(int PosX, int Width)
		{
			PosX += MyButtonPadding.Left;
			Width -= MyButtonPadding.Horizontal;
			int PosY = MyButtonPadding.Top;
			int Height = MyHeight - MyButtonPadding.Vertical;

			// Hovered and held draws a flat fill, hovered alone uses the hover array, otherwise
			// the normal array.
			if (MyHoverIndex == Hover_Button)
			{
				if (MyMouseDown)
				{
					FillRectangle(PosX, PosY, Width, Height, MyBottomColor);
				}
				else
				{
					DrawLineXColorArray(PosX, PosY, Width, MyButtonHoverColorArray);
				}
			}
			else
			{
				DrawLineXColorArray(PosX, PosY, Width, MyButtonColorArray);
			}

			DrawLineY(PosX, PosY, Height, MyBottomColor);
			DrawLineY(PosX + Width, PosY, Height, MyBottomColor);

			DrawArrow(PosX + (Width - 10) / 2, PosY + (Height - 5) / 2, 10);
		}

		protected void SetSliderPos()
		{
			// A bar narrower than two pixels or an empty value range has no usable span, so the
			// thumb is parked at the start instead of dividing by a tiny width or zero range.
			if (MySliderSize < 2 || MyValueSize <= 0)
			{
				MySliderPos = 0;
				return;
			}

			double Offset = MyValueMin;
			double V = MyValue;

			// Inverse of GetSliderValue without raster snapping. Example: Min -50, Max 50, Value
			// 0, MySliderSize 200 gives (0 + 50) * 200 / 100 = 100. A zero MyValueSize is handled
			// by the early return above.
			MySliderPos = Convert.ToInt32((V - Offset) * MySliderSize / MyValueSize);
		}

		protected void SetValue(int SliderPos)
		{
			// The result is clamped because positions outside 0..MySliderSize, reachable while
			// dragging, map outside the range.
			int V = GetSliderValue(SliderPos);

			if (V < MyValueMin)
				V = MyValueMin;
			if (V > MyValueMax)
				V = MyValueMax;

			// Returning on no change makes MoveEvent fire only on a real change; SetSliderPos then
			// moves the thumb onto the exact pixel of the chosen integer value.
			if (MyValue == V)
				return;
			MyValue = V;
			SetSliderPos();

			if (MoveEvent != null)
				MoveEvent(V);
		}

		protected int GetHoverIndex()
		{
			// Walks the layout from the right edge the way OnPaint draws it: button, then text
			// box, then the slider in what remains.
			int MouseX = MyMouseLocation.X;
			int MouseY = MyMouseLocation.Y;
			int Width = MyWidth;
			int OffsetX = Width;

			// Button
			if (MyUseButton)
			{
				Width = MyButtonPadding.Horizontal + MyButtonWidth;
				OffsetX -= Width;

				// Button
				if (MouseX >= OffsetX)
					return Hover_Button;
			}

			// Text
			if (MyUseText)
			{
				Width = MyTextWidth + MyTextPadding.Horizontal;
				OffsetX -= Width;

				if (MouseX >= OffsetX)
				{
					// Text
					if (MouseX > OffsetX + MyEditPadding.Left && MouseX < OffsetX + Width - MyEditPadding.Right
						&& MouseY > MyTextPadding.Top && MouseY < MyHeight - MyEditPadding.Bottom)
					{
						if (OffsetX + MyEditPadding.Left < 0)
							return Hover_Nothing;
						if (OffsetX + MyTextWidth + MyEditPadding.Horizontal > MyWidth)
							return Hover_Nothing;

						return Hover_Text;
					}
					return Hover_Nothing;
				}
			}

			// Slider
			OffsetX -= MySliderPadding.Horizontal;
			if (OffsetX < 2)
				return Hover_Nothing;

			// SliderBar
			int X = MySliderPos + MySliderPadding.Left;
			int Half = MySliderWidth / 2;

			if (MouseX >= X - Half && MouseX <= X + Half + 1)
				return Hover_Slider;
			return Hover_SliderBar;
		}

		protected int GetSliderValue(int SliderPos)
		{
			double Offset = MyValueMin;

			// Raster
			if (MyRasterStep > 0 && MyValueSize > 0)
			{
				// Snapping returns a tick's value only when SliderPos falls exactly on that tick's
				// pixel; any other position is mapped linearly below.
				int V = MyRasterValue;
				int LastX = - 2;

				while (true)
				{
					int X = Convert.ToInt32(MySliderSize * (V - Offset) / MyValueSize);
					if (X > MySliderSize)
						break;

					if (X > LastX && SliderPos == X)
						return V;
					LastX = X + 1;
					V += MyRasterStep;
				}
			}

			// Linear inverse of SetSliderPos. Example: Min -50, range 100, MySliderSize 200,
			// SliderPos 150 gives 150 * 100 / 200 - 50 = 25.
			return Convert.ToInt32(SliderPos * MyValueSize / MySliderSize + Offset);
		}

		protected void OpenValueControl()
		{
			// The editor starts where DrawText puts the edit box: just after the bar region, since
			// the text box sits directly left of the optional button.
			int PosX = MySliderPadding.Horizontal + MySliderSize + MyEditPadding.Left;
			int PosY = MyEditPadding.Top;
			int Width = MyTextWidth + MyTextPadding.Horizontal - MyEditPadding.Horizontal;

			if (PosX < 0)
				return;
			if (PosX + Width > MyDisplayRect.Width)
				return;

			// Created once and kept; later openings reuse it with its handler and styling and only
			// refresh its height.
			if (MyValueControl == null)
			{
				MyValueControl = new TDValueControl();

				MyValueControl.LostFocusEvent += new TDValueControl.LostFocusHandler(ValueControl_LostFocus);
				MyValueControl.SetButtonVisible(false, false, false, false, false);
				MyValueControl.BorderPadding = new Padding(1);
				MyValueControl.TextColor = MyTextColor;
				MyValueControl.BackColor = MyTextBackColor;
				MyValueControl.BorderColor = MyBottomColor;
				MyValueControl.TextPadding = new Padding(MyTextPadding.Left - MyEditPadding.Left, MyEditPadding.Top,
					MyTextPadding.Right - MyEditPadding.Right, MyEditPadding.Bottom);
			}
			MyValueControl.Height = MyHeight - MyEditPadding.Vertical;

			// A fresh child list holding only the editor; CloseValueControl treats a null list as
			// the editor being closed.
			MyChildList = new List<TDDrawControl>();
			MyChildList.Add(MyValueControl);

			// Bounds are in device coordinates, offset by this control's display rectangle. The
			// current mouse move and left-down are replayed so the click that opened the editor
			// also reaches it.
			MyValueControl.Message(TDDrawMessage.Create, MyDevice);
			MyValueControl.Message(TDDrawMessage.SetBound, new Rectangle(MyDisplayRect.X + PosX, MyDisplayRect.Y + PosY, Width, MyValueControl.Height));
			MyValueControl.SetValue(true, false, false, TypeCode.Int32, MyValue, MyValueMin, MyValueMax, null, null);
			MyValueControl.Message(TDDrawMessage.MouseMove, MyMouseEventArgs);
			MyValueControl.Message(TDDrawMessage.MouseLeftDown, MyMouseEventArgs);
		}
		protected void CloseValueControl()
		{
			// No child list means no editor is open, so repeated calls do nothing.
			if (MyChildList == null)
				return;
			MyChildList = null;
			MyMouseButton = MouseButtons.None;
			MyValueControl.Message(TDDrawMessage.Create, null);

			// If the editor still holds the mouse, it is sent a leave, and the device recomputes
			// what lies under the pointer.
			if (MyDevice.MouseControl == MyValueControl)
			{
				MyValueControl.Message(TDDrawMessage.MouseLeave, null);
				MyDevice.MouseControl = null;
				MyDevice.UpdateMouseMove();
			}
		}

		protected void SetButtonColorArrays(int Height)
		{
			// Heights under 4 are raised to 4. The arrays are rebuilt only when the hover array's
			// length differs, so resizing to the same height reuses them.
			if (Height < 4)
				Height = 4;
			if (MyButtonHoverColorArray != null && MyButtonHoverColorArray.Length == Height)
				return;

			MyButtonColorArray = CreateRoundColor(Height, 1,
				GetColorS(MyBeginColor), GetColorS(MyMiddleColor), GetColorS(MyEndColor));
			MyButtonHoverColorArray = CreateRoundColor(Height, 1,
				GetColorS(MyHoverBeginColor), GetColorS(MyHoverMiddleColor), GetColorS(MyHoverEndColor));
		}

		//***********************************************************************
		// Override
		//***********************************************************************
		protected void ValueControl_LostFocus(bool NewValue, object Value)
		{
			// Setting
			if (NewValue)
			{
				// The value is cast straight to int, relying on the TypeCode.Int32 setup in
				// OpenValueControl. MoveEvent fires after the editor is closed, and only when it
				// reports a new value.
				MyValue = (int)Value;
				SetSliderPos();

			}

			CloseValueControl();
			if (NewValue && MoveEvent != null)
				MoveEvent(MyValue);
			DrawControl();
		}

		protected override void OnResize()
		{
			MyWidth = MyDisplayRect.Width;
			MyHeight = MyDisplayRect.Height;

			// The bar gets whatever width the text box and button leave; SetSliderPos then
			// rescales the thumb to that span.
			MySliderSize = MyWidth - MySliderPadding.Horizontal;
			if (MyUseText)
				MySliderSize -= MyTextWidth + MyTextPadding.Horizontal;
			if (MyUseButton)
				MySliderSize -= MyButtonWidth + MyButtonPadding.Horizontal;

			SetSliderPos();
			// Uses the Height property (font height plus text padding); minus 6, it matches the
			// constructor's Height minus the default button padding of 3 and 3.
			SetButtonColorArrays(Height - 6);
		}
		protected override void OnPaint()
		{
			// Background
			int Width = MyWidth;
			int Height = MyHeight;

			switch (MyStyle)
			{
				case TDControlStyle.None:
					FillBackground(MyBackColor);
					break;
				case TDControlStyle.Border:
					FillBackground(MyBackColor);
					DrawBorderLine(0, 0, MyWidth, MyHeight,
						MyBorderPadding.Left, MyBorderPadding.Right, MyBorderPadding.Top, MyBorderPadding.Bottom, MyBorderColor);
					break;
				// Button style draws the gradient bands at top and bottom and single lines down
				// the outermost columns.
				case TDControlStyle.Button:
					FillBackground(MyBackColor);
					DrawLineXColorArray(0, 0, Width, MyTopColorArray);
					DrawLineXColorArray(0, MyHeight - MyBottomColorArray.Length, Width, MyBottomColorArray);
					DrawLineY(0, 0, Height, MyBottomColor);
					DrawLineY(Width - 1, 0, Height, MyBottomColor);
					break;
			}
			// PosX moves left as the button and text are placed; what remains is the slider
			// region, drawn from x 0.
			int PosX = Width;

			// Button
			if (MyUseButton)
			{
				Width = MyButtonPadding.Horizontal + MyButtonWidth;
				PosX -= Width;
				DrawButton(PosX, Width);
			}

			// Text
			if (MyUseText)
			{
				Width = MyTextWidth + MyTextPadding.Horizontal;
				PosX -= Width;
				DrawText(PosX, Width);
			}

			DrawSilder(0, PosX);
		}
		protected override void OnMouseMove(bool Activated)
		{
			int HoverIndex = GetHoverIndex();

			// Each move while Activated, with a tip set, refreshes and shows the tip.
			if (Activated && MyTipItem != null)
				ShowTipText();

			// Cursor changes and repainting happen only when the region changes; with the same
			// region and Activated set, the cursor is reset to Default.
			if (MyHoverIndex == HoverIndex)
			{
				if (!Activated)
					return;

				MyDevice.Cursor = Cursors.Default;
				return;
			}
			MyHoverIndex = HoverIndex;

			switch (HoverIndex)
			{
				case Hover_Nothing:
					MyDevice.Cursor = Cursors.Default;
					break;
				case Hover_Button:
					MyDevice.Cursor = Cursors.Hand;
					break;
				case Hover_Text:
					MyDevice.Cursor = Cursors.IBeam;
					break;
				case Hover_Slider:
					MyDevice.Cursor = Cursors.Hand;
					break;
				case Hover_SliderBar:
					MyDevice.Cursor = Cursors.Hand;
					break;
			}

			UpdatePaint(true);
		}
		protected override void OnMouseMoveDown()
		{
			if (MyTipItem != null)
				TDTipWindow.HideTip();

			// Only a drag on the thumb changes the value; OnMouseDown turns a bar click into
			// Hover_Slider so that it drags too.
			switch (MyHoverIndex)
			{
				case Hover_Slider:
					SetValue(MyMouseLocation.X - MyMouseRefX);
					UpdatePaint(false);
					break;
			}
		}
		protected override void OnMouseLeave()
		{
			if (MyTipItem != null)
				TDTipWindow.HideTip();

			MyHoverIndex = Hover_Nothing;
			MyMouseDown = false;
			UpdatePaint(true);
		}

		protected override void OnMouseDown(MouseButtons Button)
		{
			if (MyTipItem != null)
				TDTipWindow.HideTip();

			if (Button != MouseButtons.Left)
				return;

			switch (MyHoverIndex)
			{
				case Hover_Nothing:
					break;
				case Hover_Button:
					MyMouseDown = true;
					break;
				case Hover_Text:
					OpenValueControl();
					return;
				case Hover_Slider:
					// Stores the grab offset, so the thumb then moves by exactly the mouse's
					// displacement.
					MyMouseRefX = MyMouseLocation.X - MySliderPos;
					break;
				case Hover_SliderBar:
					// A bar click jumps the thumb under the pointer and continues as a thumb drag.
					// Example: with left padding 8, a click at X 58 asks for slider position 50.
					MyMouseRefX = MySliderPadding.Left;
					MyHoverIndex = Hover_Slider;
					SetValue(MyMouseLocation.X - MySliderPadding.Left);
					break;
			}

			UpdatePaint(false);
		}
		protected override void OnMouseUp(MouseButtons Button)
		{
			if (Button != MouseButtons.Left)
				return;

			switch (MyHoverIndex)
			{
				case Hover_Nothing:
					break;
				case Hover_Button:
					MyMouseDown = false;

					// Default Value
					if (MyValue != MyValueDefault)
					{
						MyValue = MyValueDefault;
						SetSliderPos();

						if (MoveEvent != null)
							MoveEvent(MyValue);
					}
					break;
				case Hover_SliderBar:
					break;
				case Hover_Slider:
					break;
				case Hover_Text:
					break;
			}

			UpdatePaint(false);
		}

		//***********************************************************************
		// Method
		//***********************************************************************
		public void SetValue(int Value, int Min, int Max, int Default)
		{
			// An inverted range is ignored and the old state kept; Value and Default are clamped
			// into the new range.
			if (Min > Max)
				return;
			if (Value < Min)
				Value = Min;
			if (Value > Max)
				Value = Max;
			if (Default < Min)
				Default = Min;
			if (Default > Max)
				Default = Max;

			MyValue = Value;
			MyValueMin = Min;
			MyValueMax = Max;
			MyValueDefault = Default;
			MyValueSize = (double)MyValueMax - (double)MyValueMin;

			// The text box fits the wider of the Min and Max strings. MySliderSize is not
			// recomputed here, so it reflects the previous text width until the next OnResize.
			MyTextWidth = GetTextWidth(MyFont, Min.ToString());
			int MaxW = GetTextWidth(MyFont, Max.ToString());
			if (MyTextWidth < MaxW)
				MyTextWidth = MaxW;
			
			SetSliderPos();
		}
		public void SetRaster(int Value, int Step)
		{
			// Clamped to the current range, so call this after SetValue. A step under 1 becomes 1,
			// which keeps the tick loops in DrawSilder and GetSliderValue advancing.
			if (Value < MyValueMin)
				Value = MyValueMin;
			if (Value > MyValueMax)
				Value = MyValueMax;

			if (Step < 1)
				Step = 1;

			MyRasterValue = Value;
			MyRasterStep = Step;
		}

		public void UpdateButtonStyleColor()
		{
			// Band lengths come from MyBorderPadding.Top and Bottom; the top band is built from
			// MyTopColor and MyBackColor, the bottom one from MyBackColor and MyBottomColor.
			MyTopColorArray = CreateSinusColor(MyBorderPadding.Top, 1, GetColorS(MyTopColor), GetColorS(MyBackColor));
			MyBottomColorArray = CreateCosinusColor(MyBorderPadding.Bottom, 1, GetColorS(MyBackColor), GetColorS(MyBottomColor));
		}
		public void UpdateButtonStyleColor(uint TopColor, uint BackColor, uint BottomColor)
		{
			MyTopColor = TopColor;
			MyBackColor = BackColor;
			MyBottomColor = BottomColor;

			MyTopColorArray = CreateSinusColor(MyBorderPadding.Top, 1, GetColorS(MyTopColor), GetColorS(MyBackColor));
			MyBottomColorArray = CreateCosinusColor(MyBorderPadding.Bottom, 1, GetColorS(MyBackColor), GetColorS(MyBottomColor));
		}

		public void SetButtonColorArray(uint BeginColor, uint MiddleColor, uint EndColor)
		{
			MyBeginColor = BeginColor;
			MyMiddleColor = MiddleColor;
			MyEndColor = EndColor;

			// Without an array only the colors are stored, and SetButtonColorArrays uses them when
			// it builds one; otherwise the array is rebuilt at its current length.
			if (MyButtonColorArray == null)
				return;
			MyButtonColorArray = CreateRoundColor(MyButtonColorArray.Length, 1,
				GetColorS(MyBeginColor), GetColorS(MyMiddleColor), GetColorS(MyEndColor));
		}
		public void SetHoverColorArray(uint BeginColor, uint MiddleColor, uint EndColor)
		{
			MyHoverBeginColor = BeginColor;
			MyHoverMiddleColor = MiddleColor;
			MyHoverEndColor = EndColor;

			// Same rule for the hover fill: it is rebuilt at its current length only if it already
			// exists.
			if (MyButtonHoverColorArray == null)
				return;
			MyButtonHoverColorArray = CreateRoundColor(MyButtonHoverColorArray.Length, 1,
				GetColorS(MyHoverBeginColor), GetColorS(MyHoverMiddleColor), GetColorS(MyHoverEndColor));
		}
	}
}
