using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

using TDDraw;

namespace TDDrawUser
{
	/// <summary>
	/// Colour chooser: foreground and background swatches (the background one only with
	/// UseBackground) with the selected colour as hex text beside them, an alpha line (only with
	/// UseAlpha) and a colour field below: hue from left to right, light from white at the top
	/// through the pure hue to black at the bottom. A click on a swatch picks the side, a click or
	/// drag in the field or on the alpha line changes the colour of that side, a click on the
	/// text opens a hex editor for it.
	/// </summary>
	public class TDColorChooseControl : TDDrawControl
	{
		public delegate void ItemSelectHandler(bool Down, bool Background, uint Color);

		/// <summary>
		/// Raised on press and on release with the side and its colour.
		/// </summary>
		public event ItemSelectHandler ItemSelect;

		protected bool MyUseBackground;
		protected bool MyUseAlpha;
		protected bool MySelectBackground;
		protected uint MySelectForegroundColor;
		protected uint MySelectBackgroundColor;

		protected TDDrawFont MyFont;
		protected Padding MyBorderPadding;
		protected Padding MyTextPadding;
		protected int MyDistance;
		protected int MySwatchSize;
		protected int MyAlphaHeight;
		protected int MyBandHeight;
		protected int MyMinFieldWidth;
		protected int MyTextWidth;
		protected int MyWidth;

		protected Rectangle MyForegroundRect;
		protected Rectangle MyBackgroundRect;
		protected Rectangle MyTextRect;
		protected Rectangle MyAlphaRect;
		protected Rectangle MyColorRect;

		// One colour row per band of the field, built on resize.
		protected List<uint[]> MyColorLineList;

		protected uint MyBackColor;
		protected uint MyBorderColor;
		protected uint MyTextColor;
		protected uint MyTextBackColor;

		protected TDColorChooseField MyHoverField;
		protected TDColorChooseField MyDownField;

		protected TDValueControl MyValueControl;
		protected bool MyValueOpen;

		public bool UseBackground
		{
			get { return MyUseBackground; }
			set
			{
				MyUseBackground = value;
				if (value == false) MySelectBackground = false;
				SetLayout();
			}
		}
		public bool UseAlpha
		{
			get { return MyUseAlpha; }
			set
			{
				MyUseAlpha = value;
				SetLayout();
			}
		}
		/// <summary>
		/// True when the background side is the one being edited.
		/// </summary>
		public bool SelectBackground
		{
			get { return MySelectBackground; }
		}
		public uint SelectForegroundColor
		{
			get { return MySelectForegroundColor; }
			set { MySelectForegroundColor = value; }
		}
		public uint SelectBackgroundColor
		{
			get { return MySelectBackgroundColor; }
			set { MySelectBackgroundColor = value; }
		}
		/// <summary>
		/// Colour of the side being edited.
		/// </summary>
		public uint SelectColor
		{
			get { return MySelectBackground ? MySelectBackgroundColor : MySelectForegroundColor; }
		}
		/// <summary>
		/// Set by UpdateSize.
		/// </summary>
		public int Width
		{
			get { return MyWidth; }
		}

		public TDColorChooseControl()
		{
			MyEnabled = true;
			MyFont = TDDrawFont.MenuFont;
			MyBorderPadding = TDGlobalSetting.ZoomPadding(5);
			MyTextPadding = TDGlobalSetting.ZoomPadding(5, 3, 5, 3);
			MyDistance = TDGlobalSetting.ZoomInt32(8);
			MySwatchSize = TDGlobalSetting.ZoomInt32(28);
			MyAlphaHeight = TDGlobalSetting.ZoomInt32(16);
			MyBandHeight = TDGlobalSetting.ZoomInt32Min(3);
			MyMinFieldWidth = TDGlobalSetting.ZoomInt32(150);

			MyBackColor = 0xFFF8F8F8;
			MyBorderColor = 0xFFA0A0A0;
			MyTextColor = 0xFF000000;
			MyTextBackColor = 0xFFFFFFFF;

			MySelectForegroundColor = 0xFF000000;
			MySelectBackgroundColor = 0xFFFFFFFF;
			MyColorLineList = new List<uint[]>();
		}

		//***********************************************************************
		// Colour
		//***********************************************************************
		protected static uint GetHueColor(double Hue, double Light)
		{
			// HSL with full saturation: Light 0 black, 0.5 the pure hue, 1 white.
			double C = (1 - Math.Abs(2 * Light - 1));
			double H = Hue / 60D;
			double X = C * (1 - Math.Abs(H % 2 - 1));
			double R = 0, G = 0, B = 0;
			switch ((int)H % 6)
			{
				case 0: R = C; G = X; break;
				case 1: R = X; G = C; break;
				case 2: G = C; B = X; break;
				case 3: G = X; B = C; break;
				case 4: R = X; B = C; break;
				case 5: R = C; B = X; break;
			}
			double M = Light - C / 2;
			return 0xFF000000 | (GetByte(R + M) << 16) | (GetByte(G + M) << 8) | GetByte(B + M);
		}
		protected static uint GetByte(double Value)
		{
			int Byte = (int)Math.Round(Value * 255D);
			if (Byte < 0) Byte = 0;
			if (Byte > 255) Byte = 255;
			return (uint)Byte;
		}
		/// <summary>
		/// Hue (0 to 360) and light (0 to 1) of a colour, the inverse of GetHueColor for colours
		/// of the field.
		/// </summary>
		protected static void GetHueLight(uint Color, out double Hue, out double Light)
		{
			double R = ((Color >> 16) & 0xFF) / 255D;
			double G = ((Color >> 8) & 0xFF) / 255D;
			double B = (Color & 0xFF) / 255D;
			double Max = Math.Max(R, Math.Max(G, B));
			double Min = Math.Min(R, Math.Min(G, B));
			double D = Max - Min;

			Light = (Max + Min) / 2;
			Hue = 0;
			if (D <= 0) return;
			if (Max == R) Hue = 60 * (((G - B) / D) % 6);
			else if (Max == G) Hue = 60 * ((B - R) / D + 2);
			else Hue = 60 * ((R - G) / D + 4);
			if (Hue < 0) Hue += 360;
		}
		/// <summary>
		/// Mixes the colour over white by its own alpha, for the alpha line.
		/// </summary>
		protected static uint GetColorOverWhite(uint Color, int Alpha)
		{
			uint Result = 0xFF000000;
			for (int Shift = 0; Shift < 24; Shift += 8)
			{
				int Value = (int)((Color >> Shift) & 0xFF);
				Value = (Value * Alpha + 255 * (255 - Alpha)) / 255;
				Result |= (uint)Value << Shift;
			}
			return Result;
		}

		protected string GetColorText()
		{
			if (MyUseAlpha) return "0x" + SelectColor.ToString("X8");
			return "0x" + (SelectColor & 0xFFFFFF).ToString("X6");
		}

		/// <summary>
		/// Gives the side being edited a new colour.
		/// </summary>
		protected void SetColor(uint Color)
		{
			if (MySelectBackground) MySelectBackgroundColor = Color;
			else MySelectForegroundColor = Color;
		}
		/// <summary>
		/// Picks the colour of the field under the mouse, keeping the alpha of the side.
		/// </summary>
		protected void SetFieldColor()
		{
			int X = MyMouseLocation.X - MyColorRect.X;
			int Y = MyMouseLocation.Y - MyColorRect.Y;
			if (X < 0) X = 0;
			if (X >= MyColorRect.Width) X = MyColorRect.Width - 1;
			if (Y < 0) Y = 0;
			if (Y >= MyColorRect.Height) Y = MyColorRect.Height - 1;

			int Band = Y / MyBandHeight;
			if (Band >= MyColorLineList.Count || X < 0) return;
			uint Color = MyColorLineList[Band][X] & 0xFFFFFF;
			SetColor((SelectColor & 0xFF000000) | Color);
		}
		protected void SetAlpha()
		{
			int X = MyMouseLocation.X - MyAlphaRect.X;
			if (X < 0) X = 0;
			if (X >= MyAlphaRect.Width) X = MyAlphaRect.Width - 1;
			if (MyAlphaRect.Width < 2) return;

			uint Alpha = (uint)(X * 255 / (MyAlphaRect.Width - 1));
			SetColor((Alpha << 24) | (SelectColor & 0xFFFFFF));
		}

		//***********************************************************************
		// Layout
		//***********************************************************************
		protected int GetSwatchAreaSize()
		{
			return MyUseBackground ? MySwatchSize * 3 / 2 : MySwatchSize;
		}
		protected void SetLayout()
		{
			int Width = MyDisplayRect.Width;
			int Height = MyDisplayRect.Height;
			int Area = GetSwatchAreaSize();

			MyForegroundRect = new Rectangle(MyBorderPadding.Left, MyBorderPadding.Top, MySwatchSize, MySwatchSize);
			MyBackgroundRect = new Rectangle(MyBorderPadding.Left + MySwatchSize / 2, MyBorderPadding.Top + MySwatchSize / 2, MySwatchSize, MySwatchSize);
			if (MyUseBackground == false) MyBackgroundRect = Rectangle.Empty;

			int TextHeight = MyFont.Height + MyTextPadding.Vertical;
			MyTextRect = new Rectangle(MyBorderPadding.Left + Area + MyDistance, MyBorderPadding.Top + (Area - TextHeight) / 2,
				MyTextWidth + MyTextPadding.Horizontal, TextHeight);

			int PosY = MyBorderPadding.Top + Area + MyDistance;
			int LineWidth = Width - MyBorderPadding.Horizontal;
			if (MyUseAlpha)
			{
				MyAlphaRect = new Rectangle(MyBorderPadding.Left, PosY, LineWidth, MyAlphaHeight);
				PosY += MyAlphaHeight + MyDistance;
			}
			else
			{
				MyAlphaRect = Rectangle.Empty;
			}
			MyColorRect = new Rectangle(MyBorderPadding.Left, PosY, LineWidth, Height - PosY - MyBorderPadding.Bottom);

			// The field is painted in bands of a few rows, each band one row of colours.
			MyColorLineList.Clear();
			if (MyColorRect.Width < 1 || MyColorRect.Height < 1) return;
			for (int Y = 0; Y < MyColorRect.Height; Y += MyBandHeight)
			{
				double Light = 1D - (Y + MyBandHeight / 2D) / MyColorRect.Height;
				uint[] Line = new uint[MyColorRect.Width];
				for (int X = 0; X < Line.Length; X++)
				{
					Line[X] = GetHueColor(360D * X / Line.Length, Light);
				}
				MyColorLineList.Add(Line);
			}
		}

		protected TDColorChooseField GetHoverField()
		{
			Point Mouse = MyMouseLocation;
			// The foreground swatch lies over the background one.
			if (MyForegroundRect.Contains(Mouse)) return TDColorChooseField.Foreground;
			if (MyBackgroundRect.Contains(Mouse)) return TDColorChooseField.Background;
			if (MyTextRect.Contains(Mouse)) return TDColorChooseField.Text;
			if (MyAlphaRect.Contains(Mouse)) return TDColorChooseField.AlphaLine;
			if (MyColorRect.Contains(Mouse)) return TDColorChooseField.ColorLine;
			return TDColorChooseField.Nothing;
		}

		//***********************************************************************
		// Hex editor
		//***********************************************************************
		protected void OpenValueControl()
		{
			if (MyValueControl == null)
			{
				MyValueControl = new TDValueControl();
				MyValueControl.LostFocusEvent += new TDValueControl.LostFocusHandler(ValueControl_LostFocus);
				MyValueControl.SetButtonVisible(false, false, false, false, false);
				MyValueControl.BorderPadding = new Padding(1);
				MyValueControl.TextColor = MyTextColor;
				MyValueControl.BackColor = MyTextBackColor;
				MyValueControl.BorderColor = MyBorderColor;
				MyValueControl.TextPadding = new Padding(MyTextPadding.Left - 1, MyTextPadding.Top - 1, MyTextPadding.Right - 1, MyTextPadding.Bottom - 1);
			}
			MyValueControl.Height = MyTextRect.Height;

			// The editor is the only child while open; CloseValueControl clears the list again.
			MyChildList = new List<TDDrawControl>();
			MyChildList.Add(MyValueControl);
			MyValueOpen = true;

			MyValueControl.Message(TDDrawMessage.Create, MyDevice);
			MyValueControl.Message(TDDrawMessage.SetBound, new Rectangle(MyDisplayRect.X + MyTextRect.X, MyDisplayRect.Y + MyTextRect.Y, MyTextRect.Width, MyTextRect.Height));
			// Without alpha only the RGB part is edited.
			if (MyUseAlpha)
				MyValueControl.SetValue(true, false, true, TypeCode.UInt32, SelectColor, 0u, 0xFFFFFFFFu, null, null);
			else
				MyValueControl.SetValue(true, false, true, TypeCode.UInt32, SelectColor & 0xFFFFFF, 0u, 0xFFFFFFu, null, null);
			// The press that opened the editor also places the caret in it.
			MyValueControl.Message(TDDrawMessage.MouseMove, MyMouseEventArgs);
			MyValueControl.Message(TDDrawMessage.MouseLeftDown, MyMouseEventArgs);
		}
		protected void CloseValueControl()
		{
			if (MyValueOpen == false) return;
			MyValueOpen = false;
			MyChildList = null;
			MyMouseButton = MouseButtons.None;
			MyValueControl.Message(TDDrawMessage.Create, null);

			if (MyDevice.MouseControl == MyValueControl)
			{
				MyValueControl.Message(TDDrawMessage.MouseLeave, null);
				MyDevice.MouseControl = null;
				MyDevice.UpdateMouseMove();
			}
		}
		protected void ValueControl_LostFocus(bool NewValue, object Value)
		{
			if (NewValue && Value != null)
			{
				uint Color = Convert.ToUInt32(Value);
				if (MyUseAlpha == false) Color |= 0xFF000000;
				SetColor(Color);
			}

			// The editor is closed before the events, so handlers see the control out of edit mode.
			CloseValueControl();
			if (NewValue && ItemSelect != null)
			{
				ItemSelect(true, MySelectBackground, SelectColor);
				ItemSelect(false, MySelectBackground, SelectColor);
			}
			DrawControl();
		}

		//***********************************************************************
		// Paint
		//***********************************************************************
		protected void DrawSwatch(Rectangle Rect, uint Color, bool Selected)
		{
			FillRectangle(Rect.X, Rect.Y, Rect.Width, Rect.Height, 0xFFFFFFFF);
			if ((Color >> 24) != 0xFF)
			{
				// A white and grey check under a translucent colour shows its alpha.
				int Half = Rect.Width / 2;
				FillRectangle(Rect.X, Rect.Y, Half, Half, 0xFFC0C0C0);
				FillRectangle(Rect.X + Half, Rect.Y + Half, Rect.Width - Half, Rect.Height - Half, 0xFFC0C0C0);
			}
			FillRectangleAlpha(Rect.X, Rect.Y, Rect.Width, Rect.Height, Color);
			// The side being edited gets a double black frame.
			DrawRectangle(Rect.X, Rect.Y, Rect.Width, Rect.Height, Selected ? 0xFF000000 : MyBorderColor);
			if (Selected) DrawRectangle(Rect.X + 1, Rect.Y + 1, Rect.Width - 2, Rect.Height - 2, 0xFF000000);
		}
		protected void DrawMarker(int X, int Y)
		{
			int Size = TDGlobalSetting.ZoomInt32Min(3);
			DrawRectangle(X - Size - 1, Y - Size - 1, Size * 2 + 3, Size * 2 + 3, 0xFF000000);
			DrawRectangle(X - Size, Y - Size, Size * 2 + 1, Size * 2 + 1, 0xFFFFFFFF);
		}

		protected override void OnResize()
		{
			SetLayout();
		}
		protected override void OnPaint()
		{
			FillBackground(MyBackColor);

			// Swatches: the background one first, the foreground one over it
			if (MyUseBackground) DrawSwatch(MyBackgroundRect, MySelectBackgroundColor, MySelectBackground);
			DrawSwatch(MyForegroundRect, MySelectForegroundColor, MySelectBackground == false);

			// Hex text
			if (MyValueOpen == false)
			{
				FillRectangle(MyTextRect.X, MyTextRect.Y, MyTextRect.Width, MyTextRect.Height, MyTextBackColor);
				DrawRectangle(MyTextRect.X, MyTextRect.Y, MyTextRect.Width, MyTextRect.Height, MyHoverField == TDColorChooseField.Text ? 0xFF0000FF : MyBorderColor);
				DrawTextLine(MyFont, GetColorText(), MyTextRect.X + MyTextPadding.Left, MyTextRect.Y + MyTextPadding.Top, MyTextWidth, MyTextColor);
			}

			uint Color = SelectColor;

			// Alpha line: transparent at the left, opaque at the right
			if (MyUseAlpha && MyAlphaRect.Width > 1)
			{
				uint[] Line = new uint[MyAlphaRect.Width];
				for (int X = 0; X < Line.Length; X++)
				{
					Line[X] = GetColorOverWhite(Color, X * 255 / (Line.Length - 1));
				}
				DrawLineYColorArray(MyAlphaRect.X, MyAlphaRect.Y, MyAlphaRect.Height, Line);
				DrawRectangle(MyAlphaRect.X, MyAlphaRect.Y, MyAlphaRect.Width, MyAlphaRect.Height, MyBorderColor);

				int AlphaX = MyAlphaRect.X + (int)(Color >> 24) * (MyAlphaRect.Width - 1) / 255;
				DrawLineY(AlphaX - 1, MyAlphaRect.Y, MyAlphaRect.Height, 0xFFFFFFFF);
				DrawLineY(AlphaX, MyAlphaRect.Y, MyAlphaRect.Height, 0xFF000000);
				DrawLineY(AlphaX + 1, MyAlphaRect.Y, MyAlphaRect.Height, 0xFFFFFFFF);
			}

			// Colour field
			if (MyColorLineList.Count > 0)
			{
				for (int Band = 0; Band < MyColorLineList.Count; Band++)
				{
					int Y = Band * MyBandHeight;
					int Height = Math.Min(MyBandHeight, MyColorRect.Height - Y);
					DrawLineYColorArray(MyColorRect.X, MyColorRect.Y + Y, Height, MyColorLineList[Band]);
				}
				DrawRectangle(MyColorRect.X, MyColorRect.Y, MyColorRect.Width, MyColorRect.Height, MyBorderColor);

				double Hue, Light;
				GetHueLight(Color, out Hue, out Light);
				DrawMarker(MyColorRect.X + (int)(Hue / 360D * (MyColorRect.Width - 1)), MyColorRect.Y + (int)((1D - Light) * (MyColorRect.Height - 1)));
			}
		}

		//***********************************************************************
		// Mouse
		//***********************************************************************
		protected override void OnMouseMove(bool Activated)
		{
			TDColorChooseField Field = (Activated && MyEnabled) ? GetHoverField() : TDColorChooseField.Nothing;

			if (Activated)
			{
				switch (Field)
				{
					case TDColorChooseField.Nothing: MyDevice.Cursor = Cursors.Default; break;
					case TDColorChooseField.Text: MyDevice.Cursor = Cursors.IBeam; break;
					case TDColorChooseField.ColorLine: MyDevice.Cursor = Cursors.Cross; break;
					default: MyDevice.Cursor = Cursors.Hand; break;
				}
			}

			if (MyHoverField == Field) return;
			MyHoverField = Field;
			UpdatePaint(false);
		}
		protected override void OnMouseMoveDown()
		{
			switch (MyDownField)
			{
				case TDColorChooseField.ColorLine:
					SetFieldColor();
					UpdatePaint(false);
					break;
				case TDColorChooseField.AlphaLine:
					SetAlpha();
					UpdatePaint(false);
					break;
			}
		}
		protected override void OnMouseLeave()
		{
			if (MyHoverField == TDColorChooseField.Nothing) return;
			MyHoverField = TDColorChooseField.Nothing;
			UpdatePaint(false);
		}
		protected override void OnMouseDown(MouseButtons Button)
		{
			if (Button != MouseButtons.Left || MyEnabled == false) return;

			MyDownField = MyHoverField;
			switch (MyDownField)
			{
				case TDColorChooseField.Nothing:
					return;
				case TDColorChooseField.Text:
					MyDownField = TDColorChooseField.Nothing;
					OpenValueControl();
					// The editor that just opened draws itself.
					return;
				case TDColorChooseField.Foreground:
					MySelectBackground = false;
					break;
				case TDColorChooseField.Background:
					MySelectBackground = true;
					break;
				case TDColorChooseField.ColorLine:
					SetFieldColor();
					break;
				case TDColorChooseField.AlphaLine:
					SetAlpha();
					break;
			}
			UpdatePaint(false);
			if (ItemSelect != null) ItemSelect(true, MySelectBackground, SelectColor);
		}
		protected override void OnMouseUp(MouseButtons Button)
		{
			if (Button != MouseButtons.Left || MyDownField == TDColorChooseField.Nothing) return;

			MyDownField = TDColorChooseField.Nothing;
			UpdatePaint(false);
			if (ItemSelect != null) ItemSelect(false, MySelectBackground, SelectColor);
		}

		//***********************************************************************
		// Method
		//***********************************************************************
		/// <summary>
		/// Works out Width from the font and zoom; call before placing the control.
		/// </summary>
		public void UpdateSize()
		{
			// Room for "0x" and eight of the widest hex digit, so any value fits.
			int DigitWidth = 0;
			foreach (char Digit in "0123456789ABCDEF")
			{
				DigitWidth = Math.Max(DigitWidth, MyFont.GetTextWidth(Digit.ToString()));
			}
			MyTextWidth = MyFont.GetTextWidth("0x") + DigitWidth * 8;
			int TopRowWidth = MySwatchSize * 3 / 2 + MyDistance + MyTextWidth + MyTextPadding.Horizontal;
			MyWidth = MyBorderPadding.Horizontal + Math.Max(MyMinFieldWidth, TopRowWidth);
			SetLayout();
		}
		/// <summary>
		/// Makes Background (only with UseBackground) or the foreground the side being edited
		/// and gives it the colour.
		/// </summary>
		public void SetSelectColor(bool Background, uint Color)
		{
			MySelectBackground = Background && MyUseBackground;
			SetColor(Color);
		}
	}
}
