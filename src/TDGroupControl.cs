using System;
using System.Drawing;
using System.Windows.Forms;

using TDDraw;

namespace TDDrawUser
{
	/// <summary>
	/// Group box: a frame around a block of rows with a clickable caption at its top-left. The
	/// rows sit either right of the caption (from BorderPadding.Top on, left edge at Width) or
	/// below it (from Height - BorderPadding.Bottom on). Only the caption area and the frame
	/// lines are painted, so the rows stay visible whatever the drawing order.
	/// </summary>
	public class TDGroupControl : TDDrawControl
	{
		public delegate void ClickHandler(TDGroupControl Sender);

		/// <summary>
		/// Raised when the caption is clicked with the left button.
		/// </summary>
		public event ClickHandler ClickEvent;

		protected TDDrawColorStyle MyStyle;
		protected string MyText;
		protected TDDrawFont MyFont;
		protected Size MyTextSize;
		protected int MyTextDistance;
		protected Padding MyBorderPadding;
		protected int MyHeight;
		protected int MyRoundSize;
		protected uint MyTextColor;
		protected uint MyTextDisableColor;
		protected uint MyTextHoverColor;
		protected uint MyBorderColor;
		protected uint MyCaptionColor;
		protected uint[] MyCaptionColorArray;
		protected bool MyHover;
		protected string MyTipText;
		protected TDTipItem MyTipItem;

		public int Index { set; get; }

		public uint TextColor
		{
			get { return MyTextColor; }
			set { MyTextColor = value; }
		}
		/// <summary>
		/// Setting the padding resets Height to the caption height (padding plus one text line).
		/// </summary>
		public Padding BorderPadding
		{
			get { return MyBorderPadding; }
			set
			{
				MyBorderPadding = value;
				MyHeight = MyBorderPadding.Vertical + MyTextSize.Height;
				UpdateCaptionColor();
			}
		}
		/// <summary>
		/// Width of the caption column: padding, caption text and the distance to the rows.
		/// </summary>
		public int Width
		{
			get { return MyBorderPadding.Horizontal + MyTextSize.Width + MyTextDistance; }
		}
		/// <summary>
		/// Starts as the caption height; the layout code sets it to the height of the whole group.
		/// </summary>
		public int Height
		{
			get { return MyHeight; }
			set { MyHeight = value; }
		}
		public Size Size
		{
			get { return new Size(Width, MyHeight); }
		}

		/// <summary>
		/// TextDistance is the gap between the caption text and the rows placed beside it. Style
		/// picks the frame (RoundCorner: rounded, others square; Solid: filled caption band) and
		/// ColorArray, light to dark, gives the caption gradient and frame colour.
		/// </summary>
		public TDGroupControl(bool Enabled, int TextDistance, string Text, string TipText, TDDrawColorStyle Style, uint[] ColorArray)
		{
			MyEnabled = Enabled;
			MyTextDistance = TextDistance;
			MyStyle = Style;
			MyFont = TDDrawFont.MenuFont;

			MyTextColor = 0xFF000000;
			MyTextDisableColor = 0xFFA0A0A0;
			MyTextHoverColor = 0xFF0000FF;
			MyRoundSize = TDGlobalSetting.ZoomInt32(7);

			// The frame takes a middle shade of the array and the caption fades from its lightest
			// entry into the panel background.
			if (ColorArray != null && ColorArray.Length > 0)
			{
				MyCaptionColor = ColorArray[0];
				MyBorderColor = ColorArray[ColorArray.Length / 2];
			}
			else
			{
				MyCaptionColor = 0xFFF0F0F0;
				MyBorderColor = 0xFFD0D0D0;
			}

			// Text before padding: the padding setter works out the caption height from the text
			// height.
			MyText = Text;
			SetTextSize();
			// A null or empty tip leaves the tip item null, which turns off the tip display.
			MyTipText = TipText;
			if (TipText != null && TipText != string.Empty) MyTipItem = new TDTipItem();
			this.BorderPadding = TDGlobalSetting.ZoomPadding(10, 7, 10, 7);
		}

		protected void SetTextSize()
		{
			MyTextSize.Width = MyFont.GetTextWidth(MyText);
			MyTextSize.Height = MyFont.Height;
		}

		/// <summary>
		/// The caption band gradient is one row per pixel of caption height.
		/// </summary>
		protected void UpdateCaptionColor()
		{
			int Count = MyBorderPadding.Top + MyTextSize.Height;
			if (Count < 1) Count = 1;
			MyCaptionColorArray = CreateSinusColor(Count, 1D, GetColorS(MyCaptionColor), GetColorS(0xFFFFFFFF));
		}

		/// <summary>
		/// The caption area: the text with its padding, never reaching into the rows.
		/// </summary>
		protected Rectangle GetCaptionRect()
		{
			return new Rectangle(0, 0, MyBorderPadding.Left + MyTextSize.Width + MyBorderPadding.Right, MyBorderPadding.Top + MyTextSize.Height);
		}
		protected bool IsCaptionHover()
		{
			Rectangle Rect = new Rectangle(MyBorderPadding.Left, MyBorderPadding.Top, MyTextSize.Width, MyTextSize.Height);
			return Rect.Contains(MyMouseLocation);
		}

		protected void ShowTipText()
		{
			MyTipItem.ScreenPoint = MyDevice.PointToScreen(MyDisplayRect.X + MyBorderPadding.Left, MyDisplayRect.Y + MyBorderPadding.Top);
			MyTipItem.ScreenSize = MyTextSize;
			MyTipItem.Text = MyTipText;
			TDTipWindow.ShowTip(MyTipItem, 1000);
		}

		protected override void OnPaint()
		{
			int Width = MyDisplayRect.Width;
			int Height = MyDisplayRect.Height;
			Rectangle Caption = GetCaptionRect();

			// Caption band
			switch (MyStyle)
			{
				case TDDrawColorStyle.Solid:
					FillRectangle(0, 0, Caption.Width, Caption.Height, MyCaptionColor);
					break;
				case TDDrawColorStyle.RoundCorner:
					FillRectangleRound(0, 0, Caption.Width, Caption.Height, MyRoundSize, MyRoundSize, MyCaptionColor);
					break;
				default:
					DrawLineXColorArray(0, 0, Caption.Width, MyCaptionColorArray);
					break;
			}

			// Frame
			if (MyStyle == TDDrawColorStyle.RoundCorner)
			{
				DrawRectangleRoundSize(0, 0, Width, Height, MyRoundSize, MyRoundSize, 1, MyBorderColor);
			}
			else
			{
				DrawRectangle(0, 0, Width, Height, MyBorderColor);
			}

			// Caption text, in the hover colour while it can be clicked
			uint Color = MyTextColor;
			if (MyEnabled == false) Color = MyTextDisableColor;
			else if (MyHover && ClickEvent != null) Color = MyTextHoverColor;
			DrawTextLine(MyFont, MyText, MyBorderPadding.Left, MyBorderPadding.Top, MyTextSize.Width, Color);
		}

		protected override void OnMouseMove(bool Activated)
		{
			bool Hover = Activated && IsCaptionHover();

			if (Hover)
			{
				if (MyTipItem != null) ShowTipText();
				MyDevice.Cursor = (MyEnabled && ClickEvent != null) ? Cursors.Hand : Cursors.Default;
			}
			else if (Activated)
			{
				MyDevice.Cursor = Cursors.Default;
			}

			if (MyHover == Hover) return;
			if (Hover == false && MyTipItem != null) TDTipWindow.HideTip();
			MyHover = Hover;
			UpdatePaint(false);
		}
		protected override void OnMouseLeave()
		{
			if (MyTipItem != null) TDTipWindow.HideTip();
			if (MyHover == false) return;
			MyHover = false;
			UpdatePaint(false);
		}
		protected override void OnMouseDown(MouseButtons Button)
		{
			if (MyHover && MyTipItem != null) TDTipWindow.HideTip();
		}
		protected override void OnMouseUp(MouseButtons Button)
		{
			// Only a left release over the caption counts as a click.
			if (Button != MouseButtons.Left) return;
			if (MyEnabled == false || MyHover == false) return;
			if (ClickEvent != null) ClickEvent(this);
		}
	}
}
