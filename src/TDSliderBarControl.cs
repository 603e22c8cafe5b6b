using System;
using System.Drawing;
using System.Windows.Forms;

using TDDraw;

namespace TDDrawUser
{
	/// <summary>
	/// Slider bar with a draggable thumb and the current value printed to its right as
	/// InfoBegin + Value + InfoEnd (e.g. "150%"). The bar takes the width left of the text.
	/// </summary>
	public class TDSliderBarControl : TDDrawControl
	{
		public delegate void ChangeHandler(TDSliderBarControl Sender, int Value);

		/// <summary>
		/// Raised on every value change while the thumb is dragged or the bar clicked.
		/// </summary>
		public event ChangeHandler ChangingEvent;
		/// <summary>
		/// Raised once on release when the press changed the value.
		/// </summary>
		public event ChangeHandler ChangedEvent;

		protected const int Hover_Nothing = 0;
		protected const int Hover_SliderBar = 1;
		protected const int Hover_Slider = 2;

		protected TDControlStyle MyStyle;
		protected TDDrawFont MyFont;

		protected uint MyBackColor;
		protected uint MyBorderColor;
		protected uint MyLineColor;
		protected uint MyLineDisableColor;
		protected uint MyTextColor;
		protected uint MyTextDisableColor;
		protected uint MySliderColor;
		protected uint MySliderHoverColor;
		protected uint MySliderBackColor;
		protected uint MyTopColor;
		protected uint MyBottomColor;
		protected uint[] MyTopColorArray;
		protected uint[] MyBottomColorArray;

		protected Padding MyBorderPadding;
		protected Padding MyTextPadding;
		protected Padding MySliderPadding;

		protected int MySliderSize;
		protected int MySliderPos;
		protected int MySliderWidth;
		protected int MySliderBarWidth;
		protected int MyTextWidth;

		protected int MyWidth;
		protected int MyHeight;

		protected string MyInfoBegin;
		protected string MyInfoEnd;
		protected string MyTipText;
		protected TDTipItem MyTipItem;

		protected int MyValueMin;
		protected int MyValueMax;
		protected int MyValue;
		protected int MyValueDown;
		protected double MyValueSize;

		protected int MyHoverIndex;
		protected int MyMouseRefX;
		protected bool MyMouseDown;

		public int Index { set; get; }

		public bool Enabled
		{
			get { return MyEnabled; }
			set { MyEnabled = value; }
		}
		/// <summary>
		/// Text printed in front of the value; null prints nothing.
		/// </summary>
		public string InfoBegin
		{
			get { return MyInfoBegin; }
			set
			{
				MyInfoBegin = value;
				SetTextWidth();
			}
		}
		/// <summary>
		/// Text printed after the value, e.g. a unit; null prints nothing.
		/// </summary>
		public string InfoEnd
		{
			get { return MyInfoEnd; }
			set
			{
				MyInfoEnd = value;
				SetTextWidth();
			}
		}
		public int Width
		{
			get { return MySliderBarWidth + MySliderPadding.Horizontal + MyTextWidth + MyTextPadding.Horizontal; }
		}
		public int Height
		{
			get { return MyFont.Height + MyTextPadding.Vertical; }
		}
		public Size Size
		{
			get { return new Size(Width, Height); }
		}
		/// <summary>
		/// Clamped to the range; setting it raises no event.
		/// </summary>
		public int Value
		{
			get { return MyValue; }
			set
			{
				if (value < MyValueMin) value = MyValueMin;
				if (value > MyValueMax) value = MyValueMax;
				MyValue = value;
				SetSliderPos();
			}
		}

		/// <summary>
		/// BarWidth is the width of the bar alone; the value text is added to Width.
		/// </summary>
		public TDSliderBarControl(bool Enabled, int Value, int Min, int Max, TDControlStyle Style, int BarWidth, string TipText)
		{
			MyEnabled = Enabled;
			MyStyle = Style;
			MyFont = TDDrawFont.MenuFont;

			MyBorderColor = 0xFFF0F0F0;
			MyTopColor = 0xFFFAFAFA;
			MyBottomColor = 0xFFEAEAEA;
			MyLineColor = 0xFF606060;
			MyLineDisableColor = 0xFFC0C0C0;
			MyTextColor = 0xFF000000;
			MyTextDisableColor = 0xFFA0A0A0;
			MySliderColor = 0xFF000000;
			MySliderHoverColor = 0xFF0000FF;
			MySliderBackColor = 0xFFFFFFFF;

			MyTextPadding = TDGlobalSetting.ZoomPadding(5, 5, 10, 5);
			MySliderPadding = TDGlobalSetting.ZoomPadding(8, 3, 8, 3);
			MySliderWidth = TDGlobalSetting.ZoomInt32Min(7);

			switch (Style)
			{
				case TDControlStyle.None:
					MyBackColor = 0xFFF8F8F8;
					MyBorderPadding = TDGlobalSetting.ZoomPadding(5, 3, 5, 3);
					break;
				case TDControlStyle.Border:
					MyBackColor = 0xFFF4F4F4;
					MyBorderPadding = TDGlobalSetting.ZoomPadding(5, 3, 5, 3);
					break;
				case TDControlStyle.Button:
					MyBackColor = 0xFFF6F6F6;
					MyBorderPadding = TDGlobalSetting.ZoomPaddingMin(1, 10, 1, 10);
					// Sized from the top and bottom padding, so after the padding is set.
					UpdateButtonStyleColor();
					break;
			}

			MySliderBarWidth = BarWidth;
			// A null or empty tip leaves the tip item null, which turns off the tip display.
			MyTipText = TipText;
			if (TipText != null && TipText != string.Empty) MyTipItem = new TDTipItem();
			SetValue(Value, Min, Max);
		}

		protected string GetValueText(int Value)
		{
			return MyInfoBegin + Value.ToString() + MyInfoEnd;
		}

		/// <summary>
		/// The text field is as wide as the wider of the texts for Min and Max, so every value in
		/// range fits without the bar moving.
		/// </summary>
		protected void SetTextWidth()
		{
			MyTextWidth = MyFont.GetTextWidth(GetValueText(MyValueMin));
			int MaxWidth = MyFont.GetTextWidth(GetValueText(MyValueMax));
			if (MyTextWidth < MaxWidth) MyTextWidth = MaxWidth;
		}

		protected void SetSliderPos()
		{
			// No usable range or bar: the thumb stays at the start.
			if (MySliderSize < 2 || MyValueSize <= 0)
			{
				MySliderPos = 0;
				return;
			}
			// Example: Min 100, Max 400, Value 250, bar 300 pixels gives 150.
			MySliderPos = Convert.ToInt32((MyValue - (double)MyValueMin) * MySliderSize / MyValueSize);
		}

		protected int GetSliderValue(int SliderPos)
		{
			if (MySliderSize < 1) return MyValueMin;
			// Inverse of SetSliderPos; the result is rounded to the nearest value.
			return Convert.ToInt32(SliderPos * MyValueSize / MySliderSize + MyValueMin);
		}

		/// <summary>
		/// Moves the value to the given thumb position and raises ChangingEvent on a change.
		/// </summary>
		protected void SetSliderValue(int SliderPos)
		{
			int V = GetSliderValue(SliderPos);
			if (V < MyValueMin) V = MyValueMin;
			if (V > MyValueMax) V = MyValueMax;
			if (V == MyValue) return;

			MyValue = V;
			SetSliderPos();
			if (ChangingEvent != null) ChangingEvent(this, MyValue);
		}

		protected int GetHoverIndex()
		{
			int MouseX = MyMouseLocation.X;
			int MouseY = MyMouseLocation.Y;

			if (MouseY < 0 || MouseY >= MyHeight) return Hover_Nothing;
			// The value text at the right is not part of the slider.
			if (MouseX >= MySliderPadding.Horizontal + MySliderSize) return Hover_Nothing;
			if (MySliderSize < 2) return Hover_Nothing;

			int X = MySliderPadding.Left + MySliderPos;
			int Half = MySliderWidth / 2;
			if (MouseX >= X - Half && MouseX <= X + Half + 1) return Hover_Slider;
			return Hover_SliderBar;
		}

		protected void ShowTipText()
		{
			MyTipItem.ScreenPoint = MyDevice.PointToScreen(MyDisplayRect.X, MyDisplayRect.Y);
			MyTipItem.ScreenSize = MyDisplayRect.Size;
			MyTipItem.Text = MyTipText;
			TDTipWindow.ShowTip(MyTipItem, 1000);
		}

		protected void DrawSlider()
		{
			if (MySliderSize < 2) return;

			int PosX = MySliderPadding.Left;
			int PosY = MySliderPadding.Top;
			int Height = MyHeight - MySliderPadding.Vertical;
			int BarY = PosY + Height / 2;
			uint LineColor = MyEnabled ? MyLineColor : MyLineDisableColor;

			// Bar with a tick at both ends
			DrawLineX(PosX, BarY, MySliderSize + 1, LineColor);
			DrawLineY(PosX, BarY - 2, 5, LineColor);
			DrawLineY(PosX + MySliderSize, BarY - 2, 5, LineColor);

			// Thumb
			uint Color = LineColor;
			if (MyEnabled) Color = (MyHoverIndex == Hover_Slider || MyMouseDown) ? MySliderHoverColor : MySliderColor;
			int ThumbX = PosX + MySliderPos - MySliderWidth / 2;
			FillRectangle(ThumbX, PosY, MySliderWidth, Height, MySliderBackColor);
			DrawRectangle(ThumbX, PosY, MySliderWidth, Height, Color);
			DrawLineY(PosX + MySliderPos, PosY, 4, Color);
			DrawLineY(PosX + MySliderPos, PosY + Height - 4, 4, Color);
		}

		protected void DrawValueText()
		{
			int PosX = MySliderPadding.Horizontal + MySliderSize + MyTextPadding.Left;
			int Width = MyWidth - PosX - MyTextPadding.Right;
			if (Width < 1) return;
			if (Width > MyTextWidth) Width = MyTextWidth;

			string Text = GetValueText(MyValue);
			// Right-aligned so the digits stay in place while the value changes.
			int TextX = PosX + MyTextWidth - MyFont.GetTextWidth(Text);
			if (TextX < PosX) TextX = PosX;
			DrawTextLine(MyFont, Text, TextX, (MyHeight - MyFont.Height) / 2, Width - (TextX - PosX), MyEnabled ? MyTextColor : MyTextDisableColor);
		}

		protected override void OnResize()
		{
			MyWidth = MyDisplayRect.Width;
			MyHeight = MyDisplayRect.Height;

			// The bar gets whatever width the text field leaves.
			MySliderSize = MyWidth - MySliderPadding.Horizontal - MyTextWidth - MyTextPadding.Horizontal;
			SetSliderPos();
		}
		protected override void OnPaint()
		{
			int Width = MyWidth;
			int Height = MyHeight;

			switch (MyStyle)
			{
				case TDControlStyle.None:
					FillBackground(MyBackColor);
					break;
				case TDControlStyle.Border:
					FillBackground(MyBackColor);
					DrawBorderLine(0, 0, Width, Height, MyBorderPadding.Left, MyBorderPadding.Right, MyBorderPadding.Top, MyBorderPadding.Bottom, MyBorderColor);
					break;
				case TDControlStyle.Button:
					FillBackground(MyBackColor);
					DrawLineXColorArray(0, 0, Width, MyTopColorArray);
					DrawLineXColorArray(0, Height - MyBottomColorArray.Length, Width, MyBottomColorArray);
					DrawLineY(0, 0, Height, MyBottomColor);
					DrawLineY(Width - 1, 0, Height, MyBottomColor);
					break;
			}

			DrawSlider();
			DrawValueText();
		}
		protected override void OnMouseMove(bool Activated)
		{
			if (Activated && MyTipItem != null && MyMouseDown == false) ShowTipText();

			int HoverIndex = MyEnabled ? GetHoverIndex() : Hover_Nothing;
			if (Activated) MyDevice.Cursor = (HoverIndex == Hover_Nothing) ? Cursors.Default : Cursors.Hand;

			if (MyHoverIndex == HoverIndex) return;
			MyHoverIndex = HoverIndex;
			UpdatePaint(false);
		}
		protected override void OnMouseMoveDown()
		{
			if (MyMouseDown == false) return;
			// MyMouseRefX keeps the grab offset inside the thumb, so it does not jump.
			SetSliderValue(MyMouseLocation.X - MyMouseRefX);
			UpdatePaint(false);
		}
		protected override void OnMouseLeave()
		{
			if (MyTipItem != null) TDTipWindow.HideTip();
			if (MyHoverIndex == Hover_Nothing) return;
			MyHoverIndex = Hover_Nothing;
			UpdatePaint(false);
		}
		protected override void OnMouseDown(MouseButtons Button)
		{
			if (MyTipItem != null) TDTipWindow.HideTip();
			if (Button != MouseButtons.Left || MyEnabled == false) return;

			MyValueDown = MyValue;
			switch (MyHoverIndex)
			{
				case Hover_Slider:
					MyMouseDown = true;
					MyMouseRefX = MyMouseLocation.X - MySliderPos;
					break;
				case Hover_SliderBar:
					// A click on the bar jumps the thumb there and goes on dragging it.
					MyMouseDown = true;
					MyMouseRefX = MySliderPadding.Left;
					MyHoverIndex = Hover_Slider;
					SetSliderValue(MyMouseLocation.X - MyMouseRefX);
					break;
			}
			UpdatePaint(false);
		}
		protected override void OnMouseUp(MouseButtons Button)
		{
			if (Button != MouseButtons.Left || MyMouseDown == false) return;

			MyMouseDown = false;
			if (MyValue != MyValueDown && ChangedEvent != null) ChangedEvent(this, MyValue);
			UpdatePaint(false);
		}

		/// <summary>
		/// Sets range and value at once; the value is clamped to the range.
		/// </summary>
		protected void SetValue(int Value, int Min, int Max)
		{
			if (Value < Min) Value = Min;
			if (Value > Max) Value = Max;

			MyValueMin = Min;
			MyValueMax = Max;
			MyValue = Value;
			// In double so that Max - Min cannot overflow.
			MyValueSize = (double)Max - (double)Min;

			SetTextWidth();
			SetSliderPos();
		}

		protected void UpdateButtonStyleColor()
		{
			MyTopColorArray = CreateSinusColor(MyBorderPadding.Top, 1D, GetColorS(MyTopColor), GetColorS(MyBackColor));
			MyBottomColorArray = CreateCosinusColor(MyBorderPadding.Bottom, 1D, GetColorS(MyBackColor), GetColorS(MyBottomColor));
		}
	}
}
