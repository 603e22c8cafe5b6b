using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Text;
using System.Windows.Forms;

using TDDraw;

namespace TDDrawUser
{
	/// <summary>
	/// Grid of colour swatches, filled row by row. A press on a swatch selects it and reports it
	/// with the mouse button. With work buttons a row at the bottom copies the selected or all
	/// colours to the clipboard as text ("#AARRGGBB", one a line), pastes colours from the
	/// clipboard and deletes the selected or all colours. The mouse wheel scrolls by rows.
	/// </summary>
	public class TDPaletteControl : TDDrawControl
	{
		public delegate void ItemSelectHandler(bool Down, bool Right, int Index, uint Color);
		public delegate void DeleteHandler(bool All, uint[] ColorArray);
		public delegate void InsertHandler(uint[] ColorArray);

		/// <summary>
		/// Raised on press and release of the left or right button. Index is -1 and Color 0 when
		/// no swatch was hit.
		/// </summary>
		public event ItemSelectHandler ItemSelect;
		/// <summary>
		/// Raised after the work buttons removed colours (All: the whole list).
		/// </summary>
		public event DeleteHandler DeleteEvent;
		/// <summary>
		/// Raised after colours were pasted from the clipboard, with the colours added.
		/// </summary>
		public event InsertHandler InsertEvent;

		// Work buttons, left to right; each has its image index in the colour window's strip
		// and its tip text index.
		protected const int Button_Copy = 0;
		protected const int Button_CopyAll = 1;
		protected const int Button_Insert = 2;
		protected const int Button_Delete = 3;
		protected const int Button_DeleteAll = 4;
		protected const int Button_Count = 5;
		protected static readonly int[] ButtonImageIndex = { 4, 1, 2, 3, 0 };
		protected static readonly int[] ButtonTipIndex =
		{
			TDDrawControlLanguage.ColorWindowUserButtonTipCopy,
			TDDrawControlLanguage.ColorWindowUserButtonTipCopyAll,
			TDDrawControlLanguage.ColorWindowUserButtonTipInsert,
			TDDrawControlLanguage.ColorWindowUserButtonTipDelete,
			TDDrawControlLanguage.ColorWindowUserButtonTipDeleteAll
		};

		protected bool MyUseBorder;
		protected bool MyUseWorkButton;
		protected bool MyInsertEnabled;

		protected List<uint> MyColorList;

		protected Size MyItemSize;
		protected Size MyColorSize;
		protected int MySpace;
		protected Padding MyBorderPadding;

		protected int MyWidth;
		protected int MyHeight;
		protected int MyColumnCount;
		protected int MyVisibleRowCount;
		protected int MyScrollRow;

		protected int MySelectIndex;
		protected int MyHoverIndex;
		protected int MyHoverButton;
		protected int MyPressButton;
		protected int MyDownIndex;
		protected bool MyDownRight;
		protected bool MyDown;

		protected uint MyBackColor;
		protected uint MyBorderColor;
		protected uint MyItemBorderColor;
		protected uint MyHoverColor;
		protected uint MySelectColor;
		protected uint MyButtonHoverColor;
		protected uint MyButtonPressColor;

		protected TDDrawImage MyButtonImage;
		protected Size MyButtonImageSize;
		protected TDTipItem MyTipItem;

		/// <summary>
		/// Shows the row of work buttons at the bottom.
		/// </summary>
		public bool UseWorkButton
		{
			get { return MyUseWorkButton; }
			set
			{
				MyUseWorkButton = value;
				if (value && MyButtonImage == null)
				{
					MyButtonImage = TDGlobalSetting.ZoomImage(Properties.Resources.ImageColorWindowSmall, Properties.Resources.ImageColorWindowMiddle, Properties.Resources.ImageColorWindowLarge, 20, 20);
					MyButtonImageSize = TDGlobalSetting.ZoomSize(20, 20);
					MyTipItem = new TDTipItem();
				}
				UpdateListSize();
			}
		}
		public int Width
		{
			get { return MyWidth; }
		}
		public int Height
		{
			get { return MyHeight; }
		}

		/// <summary>
		/// Palette with 20 by 20 cells holding 16 by 16 swatches, 2 pixels apart (zoomed).
		/// </summary>
		public TDPaletteControl()
			: this(true, false, TDGlobalSetting.ZoomSize(20, 20), TDGlobalSetting.ZoomSize(16, 16), TDGlobalSetting.ZoomInt32(2))
		{
		}

		/// <summary>
		/// ItemSize is the cell of one colour, ColorSize the swatch centred in it (the rest shows
		/// hover and selection), Space the distance between cells. UseBorder draws a frame.
		/// </summary>
		public TDPaletteControl(bool Enabled, bool UseBorder, Size ItemSize, Size ColorSize, int Space)
		{
			MyEnabled = Enabled;
			MyUseBorder = UseBorder;
			MyItemSize = ItemSize;
			MyColorSize = ColorSize;
			MySpace = Space;
			MyBorderPadding = TDGlobalSetting.ZoomPadding(5);

			MyBackColor = 0xFFF8F8F8;
			MyBorderColor = 0xFFD0D0D0;
			MyItemBorderColor = 0xFFA0A0A0;
			MyHoverColor = 0xFFC8C8C8;
			MySelectColor = 0xFF000000;
			MyButtonHoverColor = 0xFFE8E8E8;
			MyButtonPressColor = 0xFFD0D0D0;

			MyColorList = new List<uint>();
			MySelectIndex = -1;
			MyHoverIndex = -1;
			MyHoverButton = -1;
			MyPressButton = -1;
			MyColumnCount = 1;
			MyVisibleRowCount = 1;
			MyInsertEnabled = true;
		}

		//***********************************************************************
		// Layout
		//***********************************************************************
		protected int GetRowCount()
		{
			return (MyColorList.Count + MyColumnCount - 1) / MyColumnCount;
		}
		/// <summary>
		/// Top of the button row; the swatches end one space above it.
		/// </summary>
		protected int GetButtonTop()
		{
			return MyDisplayRect.Height - MyBorderPadding.Bottom - MyItemSize.Height;
		}
		protected Rectangle GetItemRect(int Index)
		{
			int Column = Index % MyColumnCount;
			int Row = Index / MyColumnCount - MyScrollRow;
			return new Rectangle(MyBorderPadding.Left + Column * (MyItemSize.Width + MySpace),
				MyBorderPadding.Top + Row * (MyItemSize.Height + MySpace), MyItemSize.Width, MyItemSize.Height);
		}
		protected Rectangle GetButtonRect(int Button)
		{
			return new Rectangle(MyBorderPadding.Left + Button * (MyItemSize.Width + MySpace), GetButtonTop(), MyItemSize.Width, MyItemSize.Height);
		}

		/// <summary>
		/// Columns and visible rows from the display size; the scroll row is kept in range.
		/// </summary>
		protected void SetLayout(int Width, int Height)
		{
			int Area = Width - MyBorderPadding.Horizontal;
			MyColumnCount = (Area + MySpace) / (MyItemSize.Width + MySpace);
			if (MyColumnCount < 1) MyColumnCount = 1;

			Area = Height - MyBorderPadding.Vertical;
			if (MyUseWorkButton) Area -= MyItemSize.Height + MySpace;
			MyVisibleRowCount = (Area + MySpace) / (MyItemSize.Height + MySpace);
			if (MyVisibleRowCount < 1) MyVisibleRowCount = 1;

			SetScrollRow(MyScrollRow);
		}
		protected void SetScrollRow(int Row)
		{
			int Max = GetRowCount() - MyVisibleRowCount;
			if (Row > Max) Row = Max;
			if (Row < 0) Row = 0;
			MyScrollRow = Row;
		}

		protected int GetHoverIndex()
		{
			int X = MyMouseLocation.X - MyBorderPadding.Left;
			int Y = MyMouseLocation.Y - MyBorderPadding.Top;
			if (X < 0 || Y < 0) return -1;

			int Column = X / (MyItemSize.Width + MySpace);
			int Row = Y / (MyItemSize.Height + MySpace);
			// The space between cells belongs to no swatch.
			if (X % (MyItemSize.Width + MySpace) >= MyItemSize.Width) return -1;
			if (Y % (MyItemSize.Height + MySpace) >= MyItemSize.Height) return -1;
			if (Column >= MyColumnCount || Row >= MyVisibleRowCount) return -1;

			int Index = (Row + MyScrollRow) * MyColumnCount + Column;
			if (Index >= MyColorList.Count) return -1;
			return Index;
		}
		protected int GetHoverButton()
		{
			if (MyUseWorkButton == false) return -1;
			for (int i = 0; i < Button_Count; i++)
			{
				if (GetButtonRect(i).Contains(MyMouseLocation)) return i;
			}
			return -1;
		}
		protected bool IsButtonEnabled(int Button)
		{
			switch (Button)
			{
				case Button_Copy:
				case Button_Delete:
					return MySelectIndex >= 0;
				case Button_CopyAll:
				case Button_DeleteAll:
					return MyColorList.Count > 0;
				case Button_Insert:
					return MyInsertEnabled;
			}
			return false;
		}

		//***********************************************************************
		// Clipboard
		//***********************************************************************
		protected static string GetColorText(uint Color)
		{
			return "#" + Color.ToString("X8");
		}
		/// <summary>
		/// Reads colours from text: words of 8 hex digits (AARRGGBB) or 6 (RRGGBB, opaque), with an
		/// optional "#" or "0x" in front; other words are skipped.
		/// </summary>
		protected static List<uint> GetColorList(string Text)
		{
			List<uint> List = new List<uint>();
			if (Text == null) return List;

			string[] Words = Text.Split(new char[] { ' ', '\t', '\r', '\n', ',', ';' }, StringSplitOptions.RemoveEmptyEntries);
			foreach (string Word in Words)
			{
				string Hex = Word;
				if (Hex.StartsWith("#")) Hex = Hex.Substring(1);
				else if (Hex.StartsWith("0x") || Hex.StartsWith("0X")) Hex = Hex.Substring(2);
				if (Hex.Length != 6 && Hex.Length != 8) continue;

				uint Color;
				if (uint.TryParse(Hex, NumberStyles.HexNumber, CultureInfo.InvariantCulture, out Color) == false) continue;
				if (Hex.Length == 6) Color |= 0xFF000000;
				List.Add(Color);
			}
			return List;
		}

		protected void ButtonCopy()
		{
			Clipboard.SetText(GetColorText(MyColorList[MySelectIndex]));
		}
		protected void ButtonCopyAll()
		{
			StringBuilder Text = new StringBuilder();
			foreach (uint Color in MyColorList)
			{
				Text.AppendLine(GetColorText(Color));
			}
			Clipboard.SetText(Text.ToString());
		}
		protected void ButtonInsert()
		{
			// Only colours not yet in the palette are added, each once.
			List<uint> NewList = new List<uint>();
			foreach (uint Color in GetColorList(Clipboard.GetText()))
			{
				if (MyColorList.Contains(Color) || NewList.Contains(Color)) continue;
				NewList.Add(Color);
			}
			if (NewList.Count == 0) return;

			MyColorList.AddRange(NewList);
			UpdateListSize();
			if (InsertEvent != null) InsertEvent(NewList.ToArray());
		}
		protected void ButtonDelete()
		{
			uint Color = MyColorList[MySelectIndex];
			MyColorList.RemoveAll(Item => Item == Color);
			MySelectIndex = -1;
			UpdateListSize();
			if (DeleteEvent != null) DeleteEvent(false, new uint[] { Color });
		}
		protected void ButtonDeleteAll()
		{
			uint[] ColorArray = MyColorList.ToArray();
			ClearList();
			UpdateListSize();
			if (DeleteEvent != null) DeleteEvent(true, ColorArray);
		}

		protected void ShowTipText(int Button)
		{
			Rectangle Rect = GetButtonRect(Button);
			MyTipItem.ScreenPoint = MyDevice.PointToScreen(MyDisplayRect.X + Rect.X, MyDisplayRect.Y + Rect.Y);
			MyTipItem.ScreenSize = Rect.Size;
			MyTipItem.Text = TDDrawControlLanguage.ColorWindowText[ButtonTipIndex[Button]];
			TDTipWindow.ShowTip(MyTipItem, 1000);
		}

		//***********************************************************************
		// Paint
		//***********************************************************************
		protected void DrawItem(int Index)
		{
			Rectangle Rect = GetItemRect(Index);
			uint Color = MyColorList[Index];

			if (Index == MySelectIndex)
			{
				DrawRectangle(Rect.X, Rect.Y, Rect.Width, Rect.Height, MySelectColor);
				DrawRectangle(Rect.X + 1, Rect.Y + 1, Rect.Width - 2, Rect.Height - 2, MySelectColor);
			}
			else if (Index == MyHoverIndex)
			{
				DrawRectangle(Rect.X, Rect.Y, Rect.Width, Rect.Height, MyHoverColor);
			}

			int X = Rect.X + (Rect.Width - MyColorSize.Width) / 2;
			int Y = Rect.Y + (Rect.Height - MyColorSize.Height) / 2;
			int Width = MyColorSize.Width;
			int Height = MyColorSize.Height;

			if ((Color >> 24) == 0xFF)
			{
				FillRectangle(X, Y, Width, Height, Color);
			}
			else
			{
				// Translucent colours are blended over a white and grey check so the alpha shows.
				int HalfWidth = Width / 2;
				int HalfHeight = Height / 2;
				FillRectangle(X, Y, Width, Height, 0xFFFFFFFF);
				FillRectangle(X, Y, HalfWidth, HalfHeight, 0xFFC0C0C0);
				FillRectangle(X + HalfWidth, Y + HalfHeight, Width - HalfWidth, Height - HalfHeight, 0xFFC0C0C0);
				FillRectangleAlpha(X, Y, Width, Height, Color);
			}
			DrawRectangle(X, Y, Width, Height, MyItemBorderColor);
		}
		protected void DrawWorkButton(int Button)
		{
			Rectangle Rect = GetButtonRect(Button);
			bool Enabled = MyEnabled && IsButtonEnabled(Button);

			if (Enabled && Button == MyHoverButton)
			{
				FillRectangle(Rect.X, Rect.Y, Rect.Width, Rect.Height, Button == MyPressButton ? MyButtonPressColor : MyButtonHoverColor);
			}
			DrawRectangle(Rect.X, Rect.Y, Rect.Width, Rect.Height, MyBorderColor);

			int X = Rect.X + (Rect.Width - MyButtonImageSize.Width) / 2;
			int Y = Rect.Y + (Rect.Height - MyButtonImageSize.Height) / 2;
			int SourceX = ButtonImageIndex[Button] * MyButtonImageSize.Width;
			if (Enabled)
				DrawImageAlpha(X, Y, MyButtonImageSize.Width, MyButtonImageSize.Height, MyButtonImage, SourceX, 0);
			else
				DrawImageAlphaDisable(X, Y, MyButtonImageSize.Width, MyButtonImageSize.Height, MyButtonImage, SourceX, 0);
		}

		protected override void OnResize()
		{
			SetLayout(MyDisplayRect.Width, MyDisplayRect.Height);
		}
		protected override void OnPaint()
		{
			FillBackground(MyBackColor);
			if (MyUseBorder) DrawRectangle(0, 0, MyDisplayRect.Width, MyDisplayRect.Height, MyBorderColor);

			int Begin = MyScrollRow * MyColumnCount;
			int End = Math.Min(MyColorList.Count, Begin + MyVisibleRowCount * MyColumnCount);
			for (int i = Begin; i < End; i++)
			{
				DrawItem(i);
			}

			if (MyUseWorkButton)
			{
				for (int i = 0; i < Button_Count; i++)
				{
					DrawWorkButton(i);
				}
			}
		}

		//***********************************************************************
		// Mouse
		//***********************************************************************
		protected override void OnMouseMove(bool Activated)
		{
			int HoverIndex = -1;
			int HoverButton = -1;
			if (Activated && MyEnabled)
			{
				HoverIndex = GetHoverIndex();
				HoverButton = GetHoverButton();
			}

			if (Activated)
			{
				if (HoverIndex >= 0 || (HoverButton >= 0 && IsButtonEnabled(HoverButton))) MyDevice.Cursor = Cursors.Hand;
				else MyDevice.Cursor = Cursors.Default;
			}

			if (MyHoverIndex == HoverIndex && MyHoverButton == HoverButton) return;

			if (MyHoverButton != HoverButton)
			{
				if (HoverButton >= 0) ShowTipText(HoverButton);
				else if (MyTipItem != null) TDTipWindow.HideTip();
			}
			MyHoverIndex = HoverIndex;
			MyHoverButton = HoverButton;
			UpdatePaint(false);
		}
		protected override void OnMouseLeave()
		{
			if (MyTipItem != null) TDTipWindow.HideTip();
			MyHoverIndex = -1;
			MyHoverButton = -1;
			MyPressButton = -1;
			UpdatePaint(false);
		}
		protected override void OnMouseDown(MouseButtons Button)
		{
			if (MyEnabled == false) return;
			if (Button != MouseButtons.Left && Button != MouseButtons.Right) return;
			if (MyTipItem != null) TDTipWindow.HideTip();

			// A left press on a work button runs it on release over the same button.
			if (MyHoverButton >= 0)
			{
				if (Button == MouseButtons.Left && IsButtonEnabled(MyHoverButton)) MyPressButton = MyHoverButton;
				UpdatePaint(false);
				return;
			}

			MyDown = true;
			MyDownRight = (Button == MouseButtons.Right);
			MyDownIndex = MyHoverIndex;
			if (MyDownIndex >= 0) MySelectIndex = MyDownIndex;
			UpdatePaint(false);

			if (ItemSelect != null) ItemSelect(true, MyDownRight, MyDownIndex, MyDownIndex >= 0 ? MyColorList[MyDownIndex] : 0);
		}
		protected override void OnMouseUp(MouseButtons Button)
		{
			if (MyPressButton >= 0)
			{
				int Press = MyPressButton;
				MyPressButton = -1;
				if (Button == MouseButtons.Left && Press == MyHoverButton)
				{
					switch (Press)
					{
						case Button_Copy: ButtonCopy(); break;
						case Button_CopyAll: ButtonCopyAll(); break;
						case Button_Insert: ButtonInsert(); break;
						case Button_Delete: ButtonDelete(); break;
						case Button_DeleteAll: ButtonDeleteAll(); break;
					}
				}
				UpdatePaint(false);
				return;
			}

			if (MyDown == false) return;
			MyDown = false;
			// The release reports the swatch of the press; it may have been deleted meanwhile.
			int Index = MyDownIndex < MyColorList.Count ? MyDownIndex : -1;
			if (ItemSelect != null) ItemSelect(false, MyDownRight, Index, Index >= 0 ? MyColorList[Index] : 0);
		}
		protected override void OnMouseWheelY()
		{
			int Row = MyScrollRow;
			SetScrollRow(MyScrollRow + MyMouseWheelYDelta);
			if (Row == MyScrollRow) return;
			MyHoverIndex = GetHoverIndex();
			UpdatePaint(false);
		}
		/// <summary>
		/// The paste button follows the clipboard and is enabled only while it holds text.
		/// </summary>
		protected override void OnClipboardChanged()
		{
			if (MyUseWorkButton == false) return;

			bool Value = Clipboard.ContainsText();
			if (MyInsertEnabled == Value) return;
			MyInsertEnabled = Value;
			DrawControl();
		}

		//***********************************************************************
		// Method
		//***********************************************************************
		/// <summary>
		/// Appends the colours in order, duplicates included, so each range fills its row.
		/// </summary>
		public void AddColorRange(uint[] ColorArray)
		{
			MyColorList.AddRange(ColorArray);
		}
		/// <summary>
		/// Appends the values of a colour dictionary (see TDColorArgs.ColorDictionary).
		/// </summary>
		public void AddColorRange(Dictionary<uint, uint> ColorDictionary)
		{
			MyColorList.AddRange(ColorDictionary.Values);
		}
		public void ClearList()
		{
			MyColorList.Clear();
			MySelectIndex = -1;
			MyHoverIndex = -1;
			MyScrollRow = 0;
		}
		/// <summary>
		/// Lays the list out again for the current size; call after adding or removing colours.
		/// </summary>
		public void UpdateListSize()
		{
			SetLayout(MyDisplayRect.Width, MyDisplayRect.Height);
		}
		/// <summary>
		/// Selects the first swatch of the colour, or none when it is missing. UseScroll scrolls
		/// the selected swatch into view.
		/// </summary>
		public void SetSelectColor(bool UseScroll, uint Color)
		{
			MySelectIndex = MyColorList.IndexOf(Color);
			if (UseScroll == false || MySelectIndex < 0) return;

			int Row = MySelectIndex / MyColumnCount;
			if (Row < MyScrollRow) SetScrollRow(Row);
			else if (Row >= MyScrollRow + MyVisibleRowCount) SetScrollRow(Row - MyVisibleRowCount + 1);
		}
		/// <summary>
		/// Sets Width and Height to show all colours in ColumnCount columns (plus the work
		/// buttons).
		/// </summary>
		public void SetDefaultSize(bool UpdatePaint, int ColumnCount)
		{
			if (ColumnCount < 1) ColumnCount = 1;
			int RowCount = (MyColorList.Count + ColumnCount - 1) / ColumnCount;

			MyWidth = MyBorderPadding.Horizontal + ColumnCount * (MyItemSize.Width + MySpace) - MySpace;
			MyHeight = MyBorderPadding.Vertical + RowCount * (MyItemSize.Height + MySpace) - MySpace;
			if (MyUseWorkButton)
			{
				MyHeight += MyItemSize.Height + MySpace;
				int ButtonWidth = MyBorderPadding.Horizontal + Button_Count * (MyItemSize.Width + MySpace) - MySpace;
				if (MyWidth < ButtonWidth) MyWidth = ButtonWidth;
			}

			if (UpdatePaint) this.UpdatePaint(false);
		}
	}
}
