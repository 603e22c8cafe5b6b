/*
 * Draws a single-line text label that can also have a tooltip. Its look depends on TDControlStyle:
 * a plain fill, a filled box with a padded border, or a button-like face. The button face gets
 * gradient bands at the top and bottom, and their color arrays are rebuilt by
 * UpdateButtonStyleColor or the colour preset methods. Setting Text or Font measures the text
 * again, and the Width, Height and Size properties combine that measured size with the text
 * padding. Mouse move, button release and leave events show or hide the tooltip through
 * TDTipWindow when a TipText is set.
 */
using System.Drawing;
using System.Windows.Forms;

using TDDraw;

namespace TDDrawUser
{
	public class TDLabelControl : TDDrawControl
	{
		/// <summary>
		/// Colour triples used by the UpdateButton…Color presets. Each preset pairs a back, a
		/// border and a top colour of the same name.
		/// </summary>
		private const uint BackColorGray = 0xFFF6F6F6;
		private const uint BackColorBlue = 0xFFE8F0FF;
		private const uint BackColorGreen = 0xFFE4FFE0;
		private const uint BackColorRed = 0xFFFFE4E4;
		private const uint BackColorYellow = 0xFFFFFFD0;
		private const uint BorderColorGray = 0xFFF2F2F2;
		private const uint BorderColorBlue = 0xFFD8E0FF;
		private const uint BorderColorGreen = 0xFFC4FFC0;
		private const uint BorderColorRed = 0xFFFFD0D0;
		private const uint BorderColorYellow = 0xFFF4F4B0;
		private const uint TopColorGray = 0xFFFAFAFA;
		private const uint TopColorBlue = 0xFFE4EAFF;
		private const uint TopColorGreen = 0xFFE0FFDA;
		private const uint TopColorRed = 0xFFFFDADA;
		private const uint TopColorYellow = 0xFFFFFFB0;

		protected TDControlStyle MyStyle;
		protected string MyText;
		protected TDDrawFont MyFont;
		protected uint MyBackColor;
		protected uint MyBorderColor;
		protected uint MyTextColor;
		protected uint MyTextDisableColor;
		protected uint MyTopColor;
		protected uint MyBottomColor;
		/// <summary>
		/// Gradient rows drawn at the top and bottom of a Button-style face. OnPaint reads their
		/// Length, so they must be built before a Button-style paint.
		/// </summary>
		protected uint[] MyTopColorArray;
		protected uint[] MyBottomColorArray;
		protected Size MyTextSize;
		protected Padding MyTextPadding;
		protected Padding MyBorderPadding;
		protected string MyTipText;
		protected TDTipItem MyTipItem;
		
		public bool Enabled
		{
			get { return MyEnabled; }
			set { MyEnabled = value; }
		}
		public TDControlStyle Style
		{
			get { return MyStyle; }
			set
			{
				MyStyle = value;
				// Arrays are built only if missing. Changing colours or border padding later needs
				// an explicit UpdateButtonStyleColor call.
				if (MyStyle == TDControlStyle.Button && (MyTopColorArray == null || MyBottomColorArray == null)) UpdateButtonStyleColor();
			}
		}
		/// <summary>
		/// Setting TopColor, BottomColor or BackColor does not rebuild the gradient arrays; call
		/// UpdateButtonStyleColor afterwards.
		/// </summary>
		public uint TopColor
		{
			get { return MyTopColor; }
			set { MyTopColor = value; }
		}
		public uint BottomColor
		{
			get { return MyBottomColor; }
			set { MyBottomColor = value; }
		}
		public uint BackColor
		{
			get { return MyBackColor; }
			set { MyBackColor = value; }
		}
		public uint BorderColor
		{
			get { return MyBorderColor; }
			set { MyBorderColor = value; }
		}
		public uint TextColor
		{
			get { return MyTextColor; }
			set { MyTextColor = value; }
		}
		public int TextWidth
		{
			get { return MyTextSize.Width; }
		}
		public int TextHeight
		{
			get { return MyTextSize.Height; }
		}
		public Size TextSize
		{
			get { return MyTextSize; }
		}
		public Padding TextPadding
		{
			get { return MyTextPadding; }
			set { MyTextPadding = value; }
		}
		public int TextLeft
		{
			get { return MyTextPadding.Left; }
			set { MyTextPadding.Left = value; }
		}
		public int TextRight
		{
			get { return MyTextPadding.Right; }
			set { MyTextPadding.Right = value; }
		}
		public int TextTop
		{
			get { return MyTextPadding.Top; }
			set { MyTextPadding.Top = value; }
		}
		public int TextBottom
		{
			get { return MyTextPadding.Bottom; }
			set { MyTextPadding.Bottom = value; }
		}
		public string Text
		{
			get { return MyText; }
			set
			{
				MyText = value;
				SetTextRect();
			}
		}
		public string TipText
		{
			get { return MyTipText; }
			set
			{
				MyTipText = value;
				// A null or empty tip removes the tip item, which turns off tooltip handling in
				// the mouse handlers. Otherwise one item is created and kept for later tip
				// changes.
				if (value == null || value == string.Empty)
				{
					MyTipItem = null;
				}
				else
				{
					if (MyTipItem != null) return;
					MyTipItem = new TDTipItem();
				}
			}
		}
		public TDDrawFont Font
		{
			get { return MyFont; }
			set
			{
				// A null font is replaced by the menu font, so SetTextRect can always measure.
				if (value == null) value = TDDrawFont.MenuFont;
				MyFont = value;
				SetTextRect();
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
		/// <summary>
		/// Natural size: measured text plus text padding on both sides. For example, 40 pixels of
		/// text with padding 10 left and 10 right gives 60.
		/// </summary>
		public int Width
		{
			get { return MyTextPadding.Horizontal + MyTextSize.Width; }
		}
		public int Height
		{
			get { return MyTextPadding.Vertical + MyTextSize.Height; }
		}
		public Size Size
		{
			get { return new Size(MyTextPadding.Horizontal + MyTextSize.Width, MyTextPadding.Vertical + MyTextSize.Height); }
		}
		
		public TDLabelControl(bool Enabled, TDControlStyle Style, string Text, string TipText)
		{
			MyEnabled = Enabled;
			MyStyle = Style;
			
			MyTextColor = 0xFF000000;
			MyTextDisableColor = 0xFFA0A0A0;
			
			// Defaults are set first; the style switch below overrides the background, border
			// padding and, for Button, the border colour.
			MyBorderColor = 0xFFF0F0F0;
			
			MyTopColor = TopColorGray;
			MyBottomColor = BorderColorGray;
			
			MyFont = TDDrawFont.MenuFont;
			
			MyTextPadding = TDGlobalSetting.ZoomPadding(10, 5, 10, 5);
			
			switch (Style)
			{
				case TDControlStyle.None:
					
					MyBackColor = 0xFFF8F8F8;
					break;
				case TDControlStyle.Border:
					
					MyBackColor = BorderColorGray;
					MyBorderPadding = TDGlobalSetting.ZoomPadding(5, 3, 5, 3);
					break;
				case TDControlStyle.Button:
					
					MyBackColor = BackColorGray;
					MyBorderColor = MyBottomColor;
					
					// For Button, the top and bottom border padding also sets how many gradient
					// rows UpdateButtonStyleColor creates.
					MyBorderPadding = TDGlobalSetting.ZoomPaddingMin(1, 10, 1, 10);
					UpdateButtonStyleColor();
					break;
			}
			
			// Text is assigned last because its setter measures with MyFont, which must already be
			// set.
			this.TipText = TipText;
			this.Text = Text;
		}
		
		protected void SetTextRect()
		{
			// Italic text gets one average character width more, so the slanted last glyph is not
			// cut.
			if (MyFont.Italic == true)
			{
				MyTextSize.Width = MyFont.GetTextWidth(MyText) + MyFont.AveCharWidth;
			}
			else
			{
				MyTextSize.Width = MyFont.GetTextWidth(MyText);
			}
			MyTextSize.Height = MyFont.Height;
		}
		protected void ShowTipText()
		{
			MyTipItem.ScreenPoint = MyDevice.PointToScreen(MyDisplayRect.X, MyDisplayRect.Y);
			MyTipItem.ScreenSize = MyDisplayRect.Size;
			MyTipItem.Text = MyTipText;
			
			TDTipWindow.ShowTip(MyTipItem, 1000);
		}
		protected void ShowTipTextFast()
		{
			MyTipItem.ScreenPoint = MyDevice.PointToScreen(MyDisplayRect.X, MyDisplayRect.Y);
			MyTipItem.ScreenSize = MyDisplayRect.Size;
			MyTipItem.Text = MyTipText;
			
			TDTipWindow.ShowTip(MyTipItem, 15);
		}
		
		protected void DrawSingleLine()
		{
			int TextWidth = MyTextSize.Width;
			int TextHeight = MyTextSize.Height;

			// Text is shrunk to fit the display rectangle minus padding, so drawing stays inside
			// the control.
			if (TextWidth + MyTextPadding.Horizontal > MyDisplayRect.Width) TextWidth = MyDisplayRect.Width - MyTextPadding.Horizontal;
			if (TextHeight + MyTextPadding.Vertical > MyDisplayRect.Height) TextHeight = MyDisplayRect.Height - MyTextPadding.Vertical;
			
			if (MyEnabled == true)
			{
				DrawTextLine(MyFont, MyText, MyTextPadding.Left, MyTextPadding.Top, TextWidth, TextHeight, MyTextColor);
			}
			else
			{
				DrawTextLine(MyFont, MyText, MyTextPadding.Left, MyTextPadding.Top, TextWidth, TextHeight, MyTextDisableColor);
			}
		}
		
		protected override void OnPaint()
		{
			switch (MyStyle)
			{
				case TDControlStyle.None:
					
					FillBackground(MyBackColor);
					break;
				case TDControlStyle.Border:
					
					FillBackground(MyBackColor);
					DrawBorder(MyBorderPadding.Left, MyBorderPadding.Right, MyBorderPadding.Top, MyBorderPadding.Bottom, MyBorderColor);
					break;
				case TDControlStyle.Button:
					
					int Width = MyDisplayRect.Width;
					int Height = MyDisplayRect.Height;
					
					FillBackground(MyBackColor);
					// The top gradient starts at row 0 and the bottom gradient ends on the last
					// row. Only the left and right borders are drawn in this style.
					DrawLineXColorArray(0, 0, Width, MyTopColorArray);
					DrawLineXColorArray(0, Height - MyBottomColorArray.Length, Width, MyBottomColorArray);
					DrawBorder(MyBorderPadding.Left, MyBorderPadding.Right, 0, 0, MyBorderColor);
					break;
			}
			
			DrawSingleLine();
		}
		protected override void OnMouseMove(bool Activated)
		{
			if (Activated == false) return;
			
			if (MyTipItem != null)
			{
				// The mouse-move path passes 1000 to ShowTip, while ShowTipTextFast passes 15.
				ShowTipText();
				MyDevice.Cursor = Cursors.Help;
			}
			else
			{
				MyDevice.Cursor = Cursors.Default;
			}
		}
		protected override void OnMouseLeave()
		{
			if (MyTipItem != null) TDTipWindow.HideTip();
		}
		protected override void OnMouseUp(MouseButtons Button)
		{
			// A click brings the tip back at once if it is not already visible, for example after
			// it was hidden.
			if (MyTipItem != null && TDTipWindow.IsVisible == false) ShowTipTextFast();
		}
		
		public void UpdateButtonStyleColor()
		{
			// The top band blends from the top colour into the background over BorderPadding.Top
			// rows. The bottom band blends from the background into the bottom colour over
			// BorderPadding.Bottom rows.
			MyTopColorArray = CreateSinusColor(MyBorderPadding.Top, 1D, GetColorS(MyTopColor), GetColorS(MyBackColor));
			MyBottomColorArray = CreateCosinusColor(MyBorderPadding.Bottom, 1D, GetColorS(MyBackColor), GetColorS(MyBottomColor));
		}
		public void UpdateButtonStyleColor(uint TopColor, uint BackColor, uint BottomColor)
		{
			MyTopColor = TopColor;
			MyBackColor = BackColor;
			MyBottomColor = BottomColor;
			
			MyTopColorArray = CreateSinusColor(MyBorderPadding.Top, 1D, GetColorS(MyTopColor), GetColorS(MyBackColor));
			MyBottomColorArray = CreateCosinusColor(MyBorderPadding.Bottom, 1D, GetColorS(MyBackColor), GetColorS(MyBottomColor));
		}
		public void UpdateButtonGrayColor()
		{
			// Each preset sets a matching border colour and uses that same colour as the bottom
			// gradient end, then rebuilds both arrays.
			MyBorderColor = BorderColorGray;
			UpdateButtonStyleColor(TopColorGray, BackColorGray, BorderColorGray);
		}
		public void UpdateButtonBlueColor()
		{
			MyBorderColor = BorderColorBlue;
			UpdateButtonStyleColor(TopColorBlue, BackColorBlue, BorderColorBlue);
		}
		public void UpdateButtonGreenColor()
		{
			MyBorderColor = BorderColorGreen;
			UpdateButtonStyleColor(TopColorGreen, BackColorGreen, BorderColorGreen);
		}
		public void UpdateButtonRedColor()
		{
			MyBorderColor = BorderColorRed;
			UpdateButtonStyleColor(TopColorRed, BackColorRed, BorderColorRed);
		}
		public void UpdateButtonYellowColor()
		{
			MyBorderColor = BorderColorYellow;
			UpdateButtonStyleColor(TopColorYellow, BackColorYellow, BorderColorYellow);
		}
	}
}
