/*
 * Implements a multi-line text editor painted on a scrolling draw surface. Text is held as a list
 * of row strings plus a parallel list of cached pixel widths, and a caret, a mouse-drag selection,
 * an undo stack and a strip of Copy, Insert and Restore buttons are layered over it. Mouse
 * handlers place the caret and grow a selection from a fixed anchor. Key handlers record an undo
 * item, edit the rows, then run UpdateSize or the width bookkeeping, SetCaretVisible and a redraw,
 * in that order. The row and width lists are always changed together so their indices stay
 * aligned, and paint order is background, visible rows, caret, then buttons.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using TDMedia;
using TDDraw;

namespace TDDrawUser {
	/// <summary>
	/// Selection state uses MySelectEndRow == -1 to mean no selection. When a selection exists, the
	/// begin row and index always hold the earlier position, and RemoveSelectText, MouseUpCopy and
	/// DrawTextField depend on that ordering.
	/// </summary>
	public class TDTextControl : TDScrollControl {

		/// <summary>
		/// Backspace removes the character before the caret (or merges rows) in KeyDelete, not the one after it.
		/// </summary>
		private const char KeyBackspace = '\u0008';
		/// <summary>
		/// Carriage return as delivered by KeyPress for the Enter key; OnKeyPress routes it to
		/// KeyNewLine.
		/// </summary>
		private const char KeyEnter = '\u000D';

		/// <summary>
		/// Glyph slots in the horizontal image strip MyButtonImage. DrawButton multiplies the slot
		/// by MyButtonImageSize.Width to find the source x, so Restore reads from two image widths
		/// in.
		/// </summary>
		private const int ImageIndexCopy = 0;
		private const int ImageIndexInsert = 1;
		private const int ImageIndexRestore = 2;

		/// <summary>
		/// A Use flag reserves a button slot in the strip layout. The matching Show flag decides
		/// whether a button in that reserved slot is actually drawn and hit-tested.
		/// </summary>
		private bool MyUseRestore;
		private bool MyUseCopy;
		private bool MyUseInsert;
		private bool MyUseButton;
		private bool MyReadOnly;

		/// <summary>
		/// MyShowCopy follows whether a selection exists after a mouse release, MyShowInsert
		/// follows the clipboard holding text, and MyShowRestore follows the undo stack being
		/// non-empty.
		/// </summary>
		private bool MyShowCopy;
		private bool MyShowInsert;
		private bool MyShowRestore;
		/// <summary>
		/// True from a left-button press until its release. Every keyboard edit and caret move
		/// returns early while it is set, and a hovered button is drawn pressed rather than raised.
		/// </summary>
		private bool MyMouseDown;

		private uint MyBackColor;
		private uint MyDisableColor;
		private uint MyTextColor;
		/// <summary>
		/// Color as given by the caller. MyTextColor is this color blended against the back color
		/// through GetAlphaColor, and it is recomputed whenever either of the two changes.
		/// </summary>
		private uint MyTextColorBackup;
		private uint MyCaretColor;
		private uint MySelectTextColor;
		private uint MySelectColor;

		private TDDrawFont MyFont;
		/// <summary>
		/// Effective padding is derived from the backup below: the backup, plus AveCharWidth on the
		/// right, plus the button height and a zoomed gap of 8 at the bottom when buttons are on.
		/// </summary>
		private Padding MyBorderPadding;
		/// <summary>
		/// Keeps the caller's padding so each recomputation starts from it, and the extra offsets
		/// never stack.
		/// </summary>
		private Padding MyBorderPaddingBackup;
		/// <summary>
		/// Equals the font height. Rows have a fixed height, so any content y maps to row index y /
		/// MyRowHeight.
		/// </summary>
		private int MyRowHeight;

		private System.Windows.Forms.Timer MyCaretTimer;
		/// <summary>
		/// Snapshot of the pixels under the caret, taken by DrawCaret. The blink timer draws it
		/// back to hide the caret without repainting the text.
		/// </summary>
		private TDDrawImage MyCaretImage;
		private bool MyCaretShow;
		/// <summary>
		/// Caret as a row and a character index within that row. MyCaretPosX and MyCaretPosY are in
		/// content coordinates, padding included, with no scroll subtracted.
		/// </summary>
		private int MyCaretRowIndex;
		private int MyCaretIndex;
		private int MyCaretPosX;
		private int MyCaretPosY;
		private int MyCaretWidth;
		private int MyCaretHeight;

		/// <summary>
		/// Column kept across consecutive Up or Down presses, so that moving through a short row
		/// returns to the original x on longer rows.
		/// </summary>
		private int MyCaretLastPosX;
		/// <summary>
		/// Caret position at the previous drag step, used to skip selection updates when the mouse
		/// has not crossed a character boundary.
		/// </summary>
		private int MyCaretLastIndex;
		private int MyCaretLastRowIndex;
		/// <summary>
		/// Anchor of a drag selection: caret row, index and position at the moment of the press.
		/// </summary>
		private int MyMouseRefRowIndex;
		private int MyMouseRefIndex;
		private int MyMouseRefPosX;
		private int MyMouseRefPosY;

		/// <summary>
		/// Each row's text. MyWidthList holds that row's pixel width in the same index, so any
		/// insert or remove must be done on both lists.
		/// </summary>
		private List<string> MyTextList;
		private List<int> MyWidthList;

		/// <summary>
		/// Key code of the previous KeyDown, read by KeyTop and KeyBottom before OnKeyDown
		/// overwrites it.
		/// </summary>
		private Keys MyKeyLast;
		/// <summary>
		/// Widest row width. MyTextRefMaxWidth holds the second widest, so a single-row edit can
		/// often update the scroll range without rescanning every row.
		/// </summary>
		private int MyTextMaxWidth;
		private int MyTextMaxHeight;
		private int MyTextRefMaxWidth;
		/// <summary>
		/// Per-row character cap and row cap, enforced by typing, line splitting, merging and
		/// paste.
		/// </summary>
		private int MyTextMaxLength;
		private int MyTextMaxRow;
		/// <summary>
		/// Selection bounds as indices, rows and content x. The begin x is reused to place the
		/// caret after a deletion.
		/// </summary>
		private int MySelectBeginIndex;
		private int MySelectEndIndex;
		private int MySelectBeginRow;
		private int MySelectEndRow;
		private int MySelectBeginX;
		private int MySelectEndX;

		private Size MyButtonSize;
		private Size MyButtonRoundSize;
		private Point MyButtonImageLocation;
		private Size MyButtonImageSize;
		private int MyButtonShadowSize;
		private int MyButtonBorderSize;
		private int MyButtonHoverSize;
		private int MyButtonDistanceX;
		private int MyButtonDistanceBorder;
		/// <summary>
		/// Gradient rows for the button face, built by MakeButtonColor.
		/// </summary>
		private uint[] MyButtonColorArray;
		private uint MyButtonBorderColor;
		private uint MyButtonShadowColor;
		private TDDrawImage MyButtonImage;

		/// <summary>
		/// Button currently under the mouse. It is set in OnClientMouseMove and chooses the action
		/// taken on mouse-up.
		/// </summary>
		private TDTextHoverType MyHoverType;
		private Point MyHoverLocation;

		/// <summary>
		/// Undo stack, newest item last. MyRestoreLength is the sum of the items' Length values and
		/// is checked against MyRestoreMaxLength. MyRestoreRemoveCount is how many oldest items are
		/// dropped when the count cap is reached.
		/// </summary>
		private List<TDTextRestoreItem> MyRestoreList;
		private long MyRestoreLength;
		private long MyRestoreMaxLength;
		private int MyRestoreMaxCount;
		private int MyRestoreRemoveCount;

		/// <summary>
		/// Localized strings indexed by the TDDrawControlLanguage tip constants in ShowTipText.
		/// </summary>
		private string[] MyLanguage;
		private TDTipItem MyTipItem;

		/// <summary>
		/// Computed in the Font setter from button metrics, row height, padding and scroll bar
		/// size.
		/// </summary>
		private Size MyMinimumSize;



		// property
		public bool Enabled {
			// Setting it does not repaint. OnClientPaint reads it on the next paint to choose the
			// background color and whether the buttons show.
			get { return MyEnabled; }
			set { MyEnabled = value; }
		}
		public bool ReadOnly {
			// Blocks typing, Restore, Insert, paste and the delete half of cut. Copy, selection
			// and caret movement still work.
			get { return MyReadOnly; }
			set { MyReadOnly = value; }
		}
		public bool UseButton {
			get { return MyUseButton; }
			// Rebuilds padding from the backup, so toggling never accumulates. For example, backup
			// bottom 5 with button height 32 and a zoomed gap of 8 gives bottom 45 when on, and 5
			// when off.
			set {
				MyUseButton = value;
				MyBorderPadding = MyBorderPaddingBackup;
				MyBorderPadding.Right += MyFont.AveCharWidth;
				if (value) {
					// Reserves space below the last row so the button strip does not cover text
					// when the view is scrolled to the end.
					MyBorderPadding.Bottom += MyButtonSize.Height + TDGlobalSetting.ZoomInt32(8);
				}
			}
		}
		public bool UseRestore {
			get { return MyUseRestore; }
			set { MyUseRestore = value; }
		}
		public bool UseCopy {
			get { return MyUseCopy; }
			set { MyUseCopy = value; }
		}
		public bool UseInsert {
			get { return MyUseInsert; }
			set { MyUseInsert = value; }
		}
		public uint BackColor {
			get { return MyBackColor; }
			// Re-blends the caller's text color against the new background, so the outcome does
			// not depend on whether TextColor or BackColor is set first.
			set {
				MyBackColor = value;
				MyTextColor = GetAlphaColor(MyTextColorBackup, value);
			}
		}
		public uint TextColor {
			get { return MyTextColor; }
			set {
				MyTextColorBackup = value;
				MyTextColor = GetAlphaColor(value, MyBackColor);
			}
		}
		public uint CaretColor {
			get { return MyCaretColor; }
			set { MyCaretColor = value; }
		}
		public uint SelectColor {
			get { return MySelectColor; }
			set { MySelectColor = value; }
		}
		public uint SelectTextColor {
			get { return MySelectTextColor; }
			set { MySelectTextColor = value; }
		}
		public TDDrawFont Font {
			get { return MyFont; }
			set {
				// Null falls back to the menu font, so MyFont is never null after this setter.
				if (value == null) {
					value = TDDrawFont.MenuFont;
				}
				MyFont = value;

				// line height
				MyRowHeight = value.Height;

				// border padding
				MyBorderPadding = MyBorderPaddingBackup;
				MyBorderPadding.Right += value.AveCharWidth;
				if (MyUseButton) {
					MyBorderPadding.Bottom += MyButtonSize.Height + TDGlobalSetting.ZoomInt32(8);
				}

				// caret
				MyCaretHeight = value.Height;
				// Caret thickness is 1/20 of the font height, with a minimum of 1. Height 16 gives
				// 0, clamped to 1. Height 40 gives 2.
				MyCaretWidth = (MyCaretHeight / 20);
				if (MyCaretWidth < 1) {
					MyCaretWidth = 1;
				}
				// The snapshot buffer must match the caret size, so a new one is allocated for
				// each font.
				MyCaretImage = new TDDrawImage(MyCaretWidth, MyCaretHeight);

				// scroll
				ButtonStepX = value.MaxCharWidth;
				ButtonStepY = value.Height;
				WheelStepX = value.MaxCharWidth;
				WheelStepY = value.Height;

				// Minimum width fits three buttons, the two gaps between them, both border
				// distances and the scroll bar. Minimum height fits one row, vertical padding and
				// the scroll bar.
				MyMinimumSize.Width = MyButtonSize.Width * 3 + MyButtonDistanceX * 2 + MyButtonDistanceBorder * 2 + ScrollSize.Width;
				MyMinimumSize.Height = MyRowHeight + MyBorderPadding.Vertical + ScrollSize.Height;

				// 텍스트 길이
				UpdateTextWidth();
			}
		}
		public Padding BorderPadding {
			get { return MyBorderPadding; }
			set {
				// Stores the raw value as the backup, then applies the same right and bottom
				// offsets as the UseButton and Font setters.
				MyBorderPaddingBackup = value;
				MyBorderPadding = value;
				MyBorderPadding.Right += MyFont.AveCharWidth;
				if (MyUseButton) {
					MyBorderPadding.Bottom += MyButtonSize.Height + TDGlobalSetting.ZoomInt32(8);
				}
			}
		}
		public long RestoreMaxLength {
			get { return MyRestoreMaxLength; }
			set { MyRestoreMaxLength = value; }
		}
		public int RestoreMaxCount {
			get { return MyRestoreMaxCount; }
			set { MyRestoreMaxCount = value; }
		}
		public int RestoreRemoveCount {
			get { return MyRestoreRemoveCount; }
			set { MyRestoreRemoveCount = value; }
		}
		public TDTextRestore Restore {
			// Packs the undo stack and its limits into a TDTextRestore, so another control can
			// adopt them through this setter.
			get { return new TDTextRestore(MyRestoreList, MyRestoreLength, MyRestoreMaxLength, MyRestoreMaxCount, MyRestoreRemoveCount); }
			set {
				// Null, or an object without an item list, resets to an empty stack with the
				// default limits. The constructor relies on this branch to create MyRestoreList
				// before anything else touches it.
				if (value == null || value.ItemList == null) {
					MyRestoreList = new List<TDTextRestoreItem>();
					MyShowRestore = false;
					MyRestoreLength = 0;
					MyRestoreMaxLength = 10000000;
					MyRestoreMaxCount = 10000;
					MyRestoreRemoveCount = 100;
				} else {
					// Clear is called on the existing list, so this branch needs the list created
					// earlier by the null branch.
					MyRestoreList.Clear();
					MyRestoreList.AddRange(value.ItemList);
					MyRestoreLength = value.Length;
					MyRestoreMaxLength = value.MaxLength;
					MyRestoreMaxCount = value.MaxCount;
					MyRestoreRemoveCount = value.RemoveCount;
					if (MyUseRestore) {
						// The Restore button is shown only when restore is in use and the adopted
						// stack has items. When restore is off, MyShowRestore keeps its previous
						// value.
						MyShowRestore = (MyRestoreList.Count != 0);
					}
				}
			}
		}
		public int TextMaxLength {
			get { return MyTextMaxLength; }
			set {
				// Values below 1 fall back to 16000 characters per row.
				if (value < 1) {
					value = 16000;
				}
				MyTextMaxLength = value;
			}
		}
		public int TextMaxRow {
			get { return MyTextMaxRow; }
			set {
				// Values below 1 fall back to 1,000,000 rows.
				if (value < 1) {
					value = 1000000;
				}
				MyTextMaxRow = value;
			}
		}
		public Size MinimumSize {
			get { return MyMinimumSize; }
		}



		// event
		private void CaretTimer_Tick(object sender, EventArgs e) {
			// Blinks by drawing straight onto the surface rather than repainting, and only the
			// caret rectangle is pushed to the device.
			MyCaretShow = !(MyCaretShow);

			// 화면에 보이는지
			int DrawX = (MyCaretPosX - ScrollPosX);
			int DrawY = (MyCaretPosY - ScrollPosY);
			// Returns when the caret lies wholly left of or above the client area, or at or past
			// its right or bottom edge. The visibility flag is still flipped in that case.
			if (DrawX < -MyCaretWidth || DrawY < -MyCaretHeight) {
				return;
			}
			if (DrawX >= ClientWidth || DrawY >= ClientHeight) {
				return;
			}

			// 갱신
			if (MyCaretShow) {
				if (MyCaretWidth > 1) {
					FillRectangle(DrawX, DrawY, MyCaretWidth, MyCaretHeight, MyCaretColor);
				} else {
					DrawLineY(DrawX, DrawY, MyCaretHeight, MyCaretColor);
				}
			} else {
				// Puts back the pixels saved by DrawCaret, which erases the caret.
				DrawImage(MyCaretImage, DrawX, DrawY);
			}
			if (MyUseButton) {
				// The caret may have drawn over a button, so UpdateButtonStrip repaints the whole
				// client when they overlap.
				UpdateButtonStrip(DrawX, DrawY);
			}
			UpdateDeviceClip(DrawX, DrawY, MyCaretWidth, MyCaretHeight);
		}

		// tip
		private void ShowTipText(int Index) {
			// Anchors the tip at the hovered button's screen position, using the location saved by
			// GetHoverType, and sizes it as one button.
			MyTipItem.ScreenPoint = MyDevice.PointToScreen(MyDisplayRect.X + MyHoverLocation.X, MyDisplayRect.Y + MyHoverLocation.Y);
			MyTipItem.ScreenSize = MyButtonSize;
			MyTipItem.Text = MyLanguage[Index];
			TDTipWindow.ShowTip(MyTipItem, 1000);
		}

		// mouse
		private void SetCaretPos() {
			// 라인 없음
			if (MyTextList.Count == 0) {
				MyCaretRowIndex = 0;
				MyCaretIndex = 0;
				MyCaretPosX = MyBorderPadding.Left;
				MyCaretPosY = MyBorderPadding.Top;
				MyCaretShow = true;
				return;
			}

			// 마우스 위치 정보
			int NewIndex = -1;
			int X = (MyBorderPadding.Left - ScrollPosX);
			int FindX = MyMouseLocation.X;
			// FindY is the y relative to the first row in content space. With ScrollPosY 40, top
			// padding 5 and mouse Y 30, it is 65; at row height 20 that is row 3.
			int FindY = ((ScrollPosY - MyBorderPadding.Top) + MyMouseLocation.Y);

			int FindRow = (FindY / MyRowHeight);
			// Clamped so a click above the text lands on the first row and a click below lands on
			// the last.
			if (FindRow < 0) {
				FindRow = 0;
			}
			if (FindRow >= MyTextList.Count) {
				FindRow = (MyTextList.Count - 1);
			}
			// X is the client-space x of the row start. GetTextLocationX returns the client x of
			// the boundary it picks for FindX and writes its index into NewIndex. Adding
			// ScrollPosX converts that x back to content coordinates.
			int NewPosX = GetTextLocationX(MyFont, MyTextList[FindRow], X, ref NewIndex, FindX);
			MyCaretRowIndex = FindRow;
			MyCaretIndex = NewIndex;
			MyCaretPosX = (ScrollPosX + NewPosX);
			MyCaretPosY = (MyBorderPadding.Top + (FindRow * MyRowHeight));
			MyCaretShow = true;
		}
		/// <summary>
		/// Places the caret from a row and index, measuring the prefix width for x. The timer is
		/// set to the requested state, so callers pass false to keep the caret steady and re-enable
		/// it afterwards. RowIndex must be a valid row.
		/// </summary>
		private void SetCaretPos(bool Enabled, int RowIndex, int Index) {
			if (MyCaretTimer.Enabled != Enabled) {
				MyCaretTimer.Enabled = Enabled;
			}

			MyCaretRowIndex = RowIndex;
			MyCaretIndex = Index;
			MyCaretPosX = MyBorderPadding.Left + GetTextWidth(MyFont, MyTextList[RowIndex], Index);
			MyCaretPosY = MyBorderPadding.Top + (RowIndex * MyRowHeight);
			MyCaretShow = true;
		}
		/// <summary>
		/// Returns false when the caret, with padding around it, is already fully visible.
		/// Otherwise it scrolls by the smallest amount on each axis and returns true.
		/// </summary>
		private bool SetCaretVisible() {
			// 스크롤 계산
			int SrcX = ScrollPosX;
			int SrcY = ScrollPosY;
			int DrawWidth = ClientWidth;
			int DrawHeight = ClientHeight;

			// 공간
			int TextLeft = (MyCaretPosX - MyBorderPadding.Left);
			int TextRight = (MyCaretPosX + MyCaretWidth + MyBorderPadding.Right);
			int TextTop = (MyCaretPosY - MyBorderPadding.Top);
			int TextBottom = (MyCaretPosY + MyCaretHeight + MyBorderPadding.Bottom);

			// 보이는 위치
			if (TextLeft >= SrcX && TextRight <= SrcX + DrawWidth) {
				if (TextTop >= SrcY && TextBottom <= SrcY + DrawHeight) {
					return false;
				}
			}

			// 이동시킬 위치 확인
			Point SrcPos = new Point(ScrollPosX, ScrollPosY);
			// When the client is narrower than the padding plus the caret, the caret is centered
			// instead. Otherwise, if TextRight is past the right edge, that edge is aligned to it.
			// For example, with client width 200, scroll 0, caret x 250, width 1 and right padding
			// 12, TextRight is 263 and the scroll becomes 63.
			if (DrawWidth < MyBorderPadding.Horizontal + MyCaretWidth) {
				SrcPos.X = MyCaretPosX - (DrawWidth - MyCaretWidth) / 2;
			} else if (TextRight > SrcX + DrawWidth) {
				SrcPos.X = TextRight - DrawWidth;
			} else if (TextLeft < SrcX) {
				SrcPos.X = TextLeft;
			}
			if (DrawHeight < MyBorderPadding.Vertical + MyCaretHeight) {
				SrcPos.Y = MyCaretPosY - (DrawHeight - MyCaretHeight) / 2;
			} else if (TextBottom > SrcY + DrawHeight) {
				SrcPos.Y = TextBottom - DrawHeight;
			} else if (TextTop < SrcY) {
				SrcPos.Y = TextTop;
			}
			ScrollLocation = SrcPos;
			return true;
		}
		/// <summary>
		/// Recomputes text height and the two widest row widths in one pass, then sets the scroll
		/// range to padding plus text size.
		/// </summary>
		private void SetTextSize() {
			// 행 높이
			int TextHeight = MyTextList.Count * MyRowHeight;

			// 텍스트 너비
			int TextWidth = 0;
			int Width2 = 0;
			for (int i = 0; i < MyWidthList.Count; i++) {
				int Width = MyWidthList[i];
				// Widths [30, 80, 50] give max 80 and second 50. Ties count twice: [80, 80] gives
				// max 80 and second 80, which KeyDelete reads as two rows sharing the maximum.
				if (TextWidth < Width) {
					Width2 = TextWidth;
					TextWidth = Width;
				} else if (Width2 < Width) {
					Width2 = Width;
				}
			}
			MyTextMaxWidth = TextWidth;
			MyTextMaxHeight = TextHeight;
			MyTextRefMaxWidth = Width2;
			SetScrollMax(MyBorderPadding.Horizontal + TextWidth, MyBorderPadding.Vertical + TextHeight);
		}
		/// <summary>
		/// Hit-tests the button strip. Slots are laid out right to left from the right edge:
		/// Restore, then Insert, then Copy.
		/// </summary>
		private TDTextHoverType GetHoverType() {
			// 사용 여부
			if (MyUseButton == false) {
				return TDTextHoverType.Nothing;
			}

			int HoverLeft = MyMouseLocation.X;
			int HoverTop = MyMouseLocation.Y;
			int StartX = ClientWidth - MyButtonSize.Width - MyButtonDistanceBorder;
			int StartY = ClientHeight - MyButtonSize.Height - MyButtonDistanceBorder;

			// 마우스 위치
			if (HoverTop < StartY) {
				return TDTextHoverType.Nothing;
			}

			// 마우스 위치
			if (HoverTop >= StartY + MyButtonSize.Height) {
				return TDTextHoverType.Nothing;
			}

			// 범위 안에 들어오면
			if (MyShowRestore && HoverLeft > StartX && HoverLeft <= StartX + MyButtonSize.Width) {
				MyHoverLocation.X = StartX;
				MyHoverLocation.Y = StartY;
				return TDTextHoverType.Restore;
			}
			// Moving past a slot depends on its Use flag, not its Show flag, so a hidden button
			// still keeps its place and the others do not shift.
			if (MyUseRestore) {
				StartX -= (MyButtonSize.Width + MyButtonDistanceX);
			}

			// 범위 안에 들어오면
			if (MyShowInsert && HoverLeft > StartX && HoverLeft <= StartX + MyButtonSize.Width) {
				MyHoverLocation.X = StartX;
				MyHoverLocation.Y = StartY;
				return TDTextHoverType.Insert;
			}
			if (MyUseInsert) {
				StartX -= (MyButtonSize.Width + MyButtonDistanceX);
			}

			// 범위 안에 들어오면
			if (MyShowCopy && HoverLeft > StartX && HoverLeft <= StartX + MyButtonSize.Width) {
				MyHoverLocation.X = StartX;
				MyHoverLocation.Y = StartY;
				return TDTextHoverType.Copy;
			}

			// 범위 없음
			return TDTextHoverType.Nothing;
		}

		// key, text
		private bool RemoveSelectText() {
			// 선택이 안됨
			if (MySelectEndRow == -1) {
				return false;
			}

			// 값 Restore
			if (MyUseRestore) {
				TDTextRestoreItem Item = new TDTextRestoreItem();
				Item.SelectRemove(MyTextList, MyWidthList, MySelectBeginRow, MySelectEndRow, MyCaretRowIndex, MyCaretIndex);
				AddRestoreItem(Item);
			}

			// 선택 영역의 라인 삭제
			if (MySelectBeginRow == MySelectEndRow) {
				string SrcText = MyTextList[MySelectBeginRow];
				// On a single row, the characters from begin index up to end index are cut.
				SrcText = SrcText.Remove(MySelectBeginIndex, (MySelectEndIndex - MySelectBeginIndex));
				MyTextList[MySelectBeginRow] = SrcText;
				MyWidthList[MySelectBeginRow] = GetTextWidth(MyFont, SrcText);
			} else {
				string SrcText = MyTextList[MySelectBeginRow];
				string DestText = MyTextList[MySelectEndRow];
				// On several rows, the begin row keeps its prefix and the end row keeps its
				// suffix, and the two are joined if the result fits the row cap.
				SrcText = SrcText.Remove(MySelectBeginIndex, SrcText.Length - MySelectBeginIndex);
				DestText = DestText.Remove(0, MySelectEndIndex);

				// 최대 길이를 넘지 않으면
				if (SrcText.Length + DestText.Length <= MyTextMaxLength) {
					SrcText += DestText;
					MyTextList[MySelectBeginRow] = SrcText;
					MyWidthList[MySelectBeginRow] = GetTextWidth(MyFont, SrcText);
					MyTextList.RemoveAt(MySelectEndRow);
					MyWidthList.RemoveAt(MySelectEndRow);
				}
				// 한 줄 초과이면 두줄로 나눔
				else {
					// If the joined text would exceed the cap, the begin row is filled to the cap
					// and the rest stays on the end row. With max 10, a 7-character prefix and a
					// 5-character suffix, 3 characters move up and 2 remain.
					string Anyway = DestText.Remove(MyTextMaxLength - SrcText.Length);
					DestText = DestText.Substring(MyTextMaxLength - SrcText.Length);
					SrcText += Anyway;
					MyTextList[MySelectBeginRow] = SrcText;
					MyWidthList[MySelectBeginRow] = GetTextWidth(MyFont, SrcText);
					MyTextList[MySelectEndRow] = DestText;
					MyWidthList[MySelectEndRow] = GetTextWidth(MyFont, DestText);
				}

				// 중간 라인 있으면 삭제
				if (MySelectEndRow - MySelectBeginRow - 1 > 0) {
					MyTextList.RemoveRange(MySelectBeginRow + 1, MySelectEndRow - MySelectBeginRow - 1);
					MyWidthList.RemoveRange(MySelectBeginRow + 1, MySelectEndRow - MySelectBeginRow - 1);
				}
			}

			// 정보 업데이트
			MyCaretPosX = MySelectBeginX;
			MyCaretPosY = MyBorderPadding.Top + (MySelectBeginRow * MyRowHeight);
			MyCaretIndex = MySelectBeginIndex;
			MyCaretRowIndex = MySelectBeginRow;
			MySelectEndRow = -1;
			MyShowCopy = false;

			// 다시 설정
			UpdateSize();
			SetCaretVisible();
			DrawControl();

			return true;
		}
		/// <summary>
		/// Remeasures every row with the current font. It assumes MyWidthList already has one entry
		/// per row.
		/// </summary>
		private void UpdateTextWidth() {
			if (MyTextList.Count == 0) {
				return;
			}

			for (int i = 0; i < MyTextList.Count; i++) {
				MyWidthList[i] = GetTextWidth(MyFont, MyTextList[i]);
			}
		}
		/// <summary>
		/// Called from the blink timer. It repaints the whole client when the caret sits where the
		/// button strip is drawn, so the buttons stay on top.
		/// </summary>
		private void UpdateButtonStrip(int CaretX, int CaretY) {
			// 버튼 영역
			int StartHeight = ClientHeight - MyButtonSize.Height - MyButtonDistanceBorder - MyButtonHoverSize;

			// 첫 번째 줄이면 지움
			if (StartHeight <= MyBorderPadding.Top + MyRowHeight) {
				return;
			}

			// 캐럿 위치에 없으면 지움
			if (CaretY + MyCaretHeight < StartHeight) {
				return;
			}

			// 버튼이 있는 위치면 올림
			int ButtonStartX = ClientWidth;
			if (MyUseRestore) {
				ButtonStartX -= (MyButtonSize.Width + MyButtonDistanceX);
			}
			if (MyUseInsert) {
				ButtonStartX -= (MyButtonSize.Width + MyButtonDistanceX);
			}
			if (MyUseCopy) {
				ButtonStartX -= (MyButtonSize.Width + MyButtonDistanceX);
			}
			if (CaretX + MyCaretWidth >= ButtonStartX) {
				OnClientPaint();
			}
		}

		// restore
		private void AddRestoreItem(TDTextRestoreItem Item) {
			// 변경 사항이 없으면 무시
			if (Item.Type == TDTextRestoreType.Nothing) {
				return;
			}

			// 각 값을 초과하면 idx만큼 리스트에서 제거
			if (MyRestoreList.Count == MyRestoreMaxCount) {
				int RemoveCount = Math.Min(MyRestoreRemoveCount, MyRestoreList.Count);
				for (int i = 0; i < RemoveCount; i++) {
					MyRestoreLength -= MyRestoreList[i].Length;
				}
				MyRestoreList.RemoveRange(0, RemoveCount);
			}
			// Oldest items are removed until the total is within the length cap. The check runs
			// before the new item is added, so the total can exceed the cap until the next push.
			if (MyRestoreLength > MyRestoreMaxLength) {
				// 제거해야 하는 크기 확인
				int Index = 0;
				while (MyRestoreLength > MyRestoreMaxLength) {
					MyRestoreLength -= MyRestoreList[Index++].Length;
				}

				// 삭제
				MyRestoreList.RemoveRange(0, Index);
			}

			// 리스트 추가
			MyRestoreList.Add(Item);
			MyRestoreLength += Item.Length;
			MyShowRestore = true;
		}
		/// <summary>
		/// Pops the newest undo item and updates the Restore button flag and the total length. It
		/// returns null when the stack is empty.
		/// </summary>
		private TDTextRestoreItem RemoveRestoreItem() {
			// 리스트가 없으면 무시
			if (MyRestoreList.Count == 0) {
				return null;
			}

			// 처리
			TDTextRestoreItem Item = MyRestoreList[MyRestoreList.Count - 1];
			MyRestoreList.RemoveAt(MyRestoreList.Count - 1);
			MyShowRestore = (MyRestoreList.Count != 0);
			MyRestoreLength -= Item.Length;
			return Item;
		}
		/// <summary>
		/// Applies the inverse of an undo item, then clears the selection, resizes, and places the
		/// caret at the item's caret row and index. A null item does nothing.
		/// </summary>
		public void UpdateRestore(TDTextRestoreItem Item) {
			if (Item == null) {
				return;
			}

			// 텍스트 업데이트
			switch (Item.Type) {
				case TDTextRestoreType.Nothing:
					return;
				// 문자 제거
				case TDTextRestoreType.AddChar:
					// An added character is undone by removing the single character at the
					// recorded index.
					MyTextList[Item.BeginRow] = MyTextList[Item.BeginRow].Remove(Item.CaretIndex, 1);
					MyWidthList[Item.BeginRow] = GetTextWidth(MyFont, MyTextList[Item.BeginRow]);
					break;
				// 문자 추가
				case TDTextRestoreType.DeleteChar:
					// A deleted character is reinserted from Item.Object, and CaretIndex is
					// advanced so the caret lands after it, where the backspace started.
					MyTextList[Item.BeginRow] = MyTextList[Item.BeginRow].Insert(Item.CaretIndex, Item.Object.ToString());
					MyWidthList[Item.BeginRow] = GetTextWidth(MyFont, MyTextList[Item.BeginRow]);
					Item.CaretIndex++;
					break;
				// 빈 라인 삭제
				case TDTextRestoreType.DeleteEmptyLine:
					MyTextList.Insert(Item.BeginRow, string.Empty);
					MyWidthList.Insert(Item.BeginRow, 0);
					break;
				// 라인 삭제
				case TDTextRestoreType.DeleteLine:
					// For a merged row, Object holds two strings: the previous row's text before
					// the merge and the removed row's text. The first restores BeginRow and the
					// second is reinserted at EndRow.
					string[] TextArray0 = (string[])Item.Object;
					MyTextList[Item.BeginRow] = TextArray0[0];
					MyWidthList[Item.BeginRow] = GetTextWidth(MyFont, TextArray0[0]);
					MyTextList.Insert(Item.EndRow, TextArray0[1]);
					MyWidthList.Insert(Item.EndRow, GetTextWidth(MyFont, TextArray0[1]));
					break;
				// 빈 라인 추가
				case TDTextRestoreType.NewEmptyLine:
					MyTextList.RemoveAt(Item.BeginRow);
					MyWidthList.RemoveAt(Item.BeginRow);
					break;
				// 라인 추가
				case TDTextRestoreType.NewLine:
					// For a split row, the original whole row is restored and the split-off row at
					// EndRow is removed.
					string NewLineText = (string)Item.Object;
					MyTextList[Item.BeginRow] = NewLineText;
					MyWidthList[Item.BeginRow] = GetTextWidth(MyFont, NewLineText);
					MyTextList.RemoveAt(Item.EndRow);
					MyWidthList.RemoveAt(Item.EndRow);
					break;
				// 선택 텍스트 한 줄 제거
				case TDTextRestoreType.SelectRemoveSingle:
					string SelectRemoveText = (string)Item.Object;
					MyTextList[Item.BeginRow] = SelectRemoveText;
					MyWidthList[Item.BeginRow] = GetTextWidth(MyFont, SelectRemoveText);
					break;
				// 선택 텍스트 여러 줄 제거
				case TDTextRestoreType.SelectRemoveMulti:
					// Object is a pair: the original rows and their widths. The merged row is
					// replaced by them, and the cached widths are reused rather than remeasured.
					object[] ObjectArray3 = (object[])Item.Object;
					string[] TextArray3 = (string[])ObjectArray3[0];
					int[] WidthArray3 = (int[])ObjectArray3[1];
					MyTextList.RemoveAt(Item.BeginRow);
					MyWidthList.RemoveAt(Item.BeginRow);
					MyTextList.InsertRange(Item.BeginRow, TextArray3);
					MyWidthList.InsertRange(Item.BeginRow, WidthArray3);
					break;
				// 텍스트 추가 하단 행 제거
				case TDTextRestoreType.InsertEnd:
					// Rows appended at the end are removed, from BeginRow through EndRow
					// inclusive.
					MyTextList.RemoveRange(Item.BeginRow, Item.EndRow - Item.BeginRow + 1);
					MyWidthList.RemoveRange(Item.BeginRow, Item.EndRow - Item.BeginRow + 1);
					break;
				// 텍스트 추가 서식
				case TDTextRestoreType.Insert:
					// A paste inside the text is undone by removing the rows it produced, from
					// BeginRow through EndRow inclusive, and reinserting the original caret row.
					MyTextList.RemoveRange(Item.BeginRow, Item.EndRow - Item.BeginRow + 1);
					MyWidthList.RemoveRange(Item.BeginRow, Item.EndRow - Item.BeginRow + 1);
					string InsertText = (string)Item.Object;
					MyTextList.Insert(Item.BeginRow, InsertText);
					MyWidthList.Insert(Item.BeginRow, GetTextWidth(MyFont, InsertText));
					break;
			}

			// 업데이트
			MySelectEndRow = -1;
			MyShowCopy = false;
			UpdateSize();
			// The caret is placed with the timer off, then blinking is restarted, and focus is
			// taken so keys reach this control.
			SetCaretPos(false, Item.CaretRow, Item.CaretIndex);
			SetCaretVisible();
			if (!MyCaretTimer.Enabled) {
				MyCaretTimer.Enabled = true;
			}
			MyDevice.FocusControl = this;
		}

		// draw
		private void MakeButtonColor() {
			// Button colors are fixed. The face gradient is as tall as the button minus a border
			// at top and bottom.
			MyButtonBorderColor = 0xFFD0D0D0;
			MyButtonShadowColor = 0x20000000;

			uint Color1 = 0xFFFCFCFC;
			uint Color2 = 0xFFF8F8F8;
			uint Color3 = 0xFFE0E0E0;
			MyButtonColorArray = CreateRoundColor(MyButtonSize.Height - MyButtonBorderSize * 2, 1, GetColorS(Color1), GetColorS(Color2), GetColorS(Color3));
		}
		/// <summary>
		/// Draws one button. A hovered button that is not pressed gets a shadow offset further and
		/// a face lifted by the hover size, which appears raised. Otherwise it rests on its shadow.
		/// </summary>
		private void DrawButton(bool Hover, int PosX, int PosY, int SymbolIndex) {
			// 그림자
			if (MyMouseDown == false && Hover) {
				FillRectangleRoundAlpha(PosX + MyButtonShadowSize + MyButtonHoverSize, PosY + MyButtonShadowSize + MyButtonHoverSize, MyButtonSize.Width, MyButtonSize.Height, MyButtonRoundSize.Width, MyButtonRoundSize.Height, MyButtonShadowColor);
				PosX -= MyButtonHoverSize;
				PosY -= MyButtonHoverSize;
			} else {
				FillRectangleRoundAlpha(PosX + MyButtonShadowSize, PosY + MyButtonShadowSize, MyButtonSize.Width, MyButtonSize.Height, MyButtonRoundSize.Width, MyButtonRoundSize.Height, MyButtonShadowColor);
			}

			FillRectangleRoundXColorArray(PosX, PosY + MyButtonBorderSize, MyButtonSize.Width, MyButtonRoundSize.Width, MyButtonRoundSize.Height, MyButtonColorArray);
			DrawRectangleRoundSize(PosX, PosY, MyButtonSize.Width, MyButtonSize.Height, MyButtonRoundSize.Width, MyButtonRoundSize.Height, MyButtonBorderSize, MyButtonBorderColor);
			// The glyph source x is SymbolIndex times the glyph width, within the one image strip.
			DrawImageAlpha(PosX + MyButtonImageLocation.X, PosY + MyButtonImageLocation.Y, MyButtonImageSize.Width, MyButtonImageSize.Height, MyButtonImage, SymbolIndex * MyButtonImageSize.Width, 0);
		}
		/// <summary>
		/// Draws the button strip using the same right-to-left slot layout as GetHoverType, so the
		/// drawn buttons match the hit areas.
		/// </summary>
		private void DrawButtonStrip() {
			// 버튼 영역
			int StartHeight = ClientHeight - MyButtonSize.Height - MyButtonDistanceBorder;

			// 첫 번째 줄이면 그리지 않음
			if (StartHeight <= MyBorderPadding.Top + MyRowHeight) {
				// Nothing is drawn when the strip would overlap the first row, as in a
				// one-row-high control.
				return;
			}

			// 영역
			int StartX = ClientWidth - MyButtonSize.Width - MyButtonDistanceBorder;

			// 버튼 - 새 영역
			if (MyShowRestore) {
				// A button is drawn hovered only while the mouse is up. During a press it is drawn
				// flat, which shows it as pushed.
				DrawButton(MyHoverType == TDTextHoverType.Restore ? !MyMouseDown : false, StartX, StartHeight, ImageIndexRestore);
			}
			if (MyUseRestore) {
				StartX -= (MyButtonSize.Width + MyButtonDistanceX);
			}
			// 버튼 - 삽입
			if (MyShowInsert) {
				DrawButton(MyHoverType == TDTextHoverType.Insert ? !MyMouseDown : false, StartX, StartHeight, ImageIndexInsert);
			}
			if (MyUseInsert) {
				StartX -= (MyButtonSize.Width + MyButtonDistanceX);
			}
			// 버튼 - 복사
			if (MyShowCopy) {
				DrawButton(MyHoverType == TDTextHoverType.Copy ? !MyMouseDown : false, StartX, StartHeight, ImageIndexCopy);
			}
		}
		/// <summary>
		/// Saves the pixels under the caret before drawing it, so the blink timer can erase it
		/// later. It must run after the text is drawn, or the snapshot would not hold that text.
		/// </summary>
		private void DrawCaret() {
			int DrawX = MyCaretPosX - ScrollPosX;
			int DrawY = MyCaretPosY - ScrollPosY;
			CopyToImage(MyCaretImage, DrawX, DrawY);

			if (MyCaretWidth > 1) {
				FillRectangle(DrawX, DrawY, MyCaretWidth, MyCaretHeight, MyCaretColor);
			} else {
				DrawLineY(DrawX, DrawY, MyCaretHeight, MyCaretColor);
			}
		}
		private void DrawTextField() {
			int X = (MyBorderPadding.Left - ScrollPosX);
			int Y = (ScrollPosY - MyBorderPadding.Top);
			// Only visible rows are drawn. With scroll 65 past the top padding, client height 100
			// and row height 20, rows 3 to 8 are drawn. Row2 is clamped to the last row, so an
			// empty list draws nothing.
			int Row1 = Y / MyRowHeight;
			int Row2 = (Y + ClientHeight) / MyRowHeight;
			if (Row1 < 0) {
				Row1 = 0;
			}
			if (Row2 >= MyTextList.Count) {
				Row2 = MyTextList.Count - 1;
			}
			// Client y of the first visible row. It is negative when that row is partly scrolled
			// off the top.
			int SecondY = ((Row1 * MyRowHeight) - Y);

			// 텍스트
			if (MySelectEndRow == -1) {
				for (int i = Row1; i <= Row2; i++) {
					// The draw width is the cached width plus GetTextEndWidth for the row's end.
					DrawTextLine(MyFont, MyTextList[i], X, SecondY, MyWidthList[i] + GetTextEndWidth(MyFont, MyTextList[i]), MyTextColor);
					SecondY += MyRowHeight;
				}
			} else {
				int AveWidth = MyFont.AveCharWidth;

				// 값
				for (int i = Row1; i <= Row2; i++) {
					string Text = MyTextList[i];
					if (i > MySelectBeginRow && i < MySelectEndRow) {
						// Empty rows inside a selection get a block one average character wide, so
						// the selected line breaks stay visible.
						if (Text == string.Empty) {
							FillRectangle(X, SecondY, AveWidth, MyRowHeight, MySelectColor);
						} else {
							DrawTextLine(MyFont, Text, X, SecondY, MyWidthList[i] + GetTextEndWidth(MyFont, Text), MySelectTextColor, MySelectColor);
						}
					} else if (i == MySelectBeginRow && i == MySelectEndRow) {
						// When the selection starts and ends on this row, only the span between
						// the two indices is highlighted.
						DrawTextLine(MyFont, Text, X, SecondY, MyWidthList[i] + GetTextEndWidth(MyFont, Text), MyRowHeight, MyTextColor, MySelectBeginIndex, MySelectEndIndex - MySelectBeginIndex, MySelectTextColor, MySelectColor);
					} else if (i == MySelectBeginRow) {
						if (Text == string.Empty) {
							FillRectangle(X, SecondY, AveWidth, MyRowHeight, MySelectColor);
						} else {
							DrawTextLine(MyFont, Text, X, SecondY, MyWidthList[i] + GetTextEndWidth(MyFont, Text), MyRowHeight, MyTextColor, MySelectBeginIndex, MyTextList[i].Length - MySelectBeginIndex, MySelectTextColor, MySelectColor);
						}
					} else if (i == MySelectEndRow) {
						if (Text == string.Empty) {
							FillRectangle(X, SecondY, AveWidth, MyRowHeight, MySelectColor);
						} else {
							DrawTextLine(MyFont, Text, X, SecondY, MyWidthList[i] + GetTextEndWidth(MyFont, Text), MyRowHeight, MyTextColor, 0, MySelectEndIndex, MySelectTextColor, MySelectColor);
						}
					} else if (Text != string.Empty) {
						DrawTextLine(MyFont, Text, X, SecondY, MyWidthList[i] + GetTextEndWidth(MyFont, Text), MyTextColor);
					}
					SecondY += MyRowHeight;
				}
			}
		}

		// mouse
		private void MouseDownScroll() {
			// 자동 스크롤
			OnClientMouseMoveDown();
		}
		/// <summary>
		/// Moves the caret to the click, clears any selection and repaints. It then makes this
		/// position the drag anchor and starts auto-scrolling.
		/// </summary>
		private void MouseDownCaret() {
			// 마우스 클릭 위치 계산
			MyCaretTimer.Enabled = false;
			SetCaretPos();
			SetCaretVisible();
			MySelectEndRow = -1;

			// 그리기
			UpdatePaint(false);

			// 선택 영역
			MyCaretLastIndex = MyCaretIndex;
			MyCaretLastRowIndex = MyCaretRowIndex;
			MyMouseRefIndex = MyCaretIndex;
			MyMouseRefRowIndex = MyCaretRowIndex;
			MyMouseRefPosX = MyCaretPosX;
			MyMouseRefPosY = MyCaretPosY;
			AutoScrollTimer(true);
		}
		/// <summary>
		/// Ends a drag: auto-scroll stops, blinking resumes and focus is taken. The Copy button
		/// shows only if a selection was made.
		/// </summary>
		private void MouseUpCaret() {
			AutoScrollTimer(false);
			MyCaretTimer.Enabled = true;
			MyDevice.FocusControl = this;
			if (MyUseCopy) {
				MyShowCopy = (MySelectEndRow != -1);
			}
			SetCaretVisible();
			UpdatePaint(false);
		}
		/// <summary>
		/// Copies the selection to the clipboard, with Environment.NewLine between rows. An empty
		/// result leaves the clipboard untouched.
		/// </summary>
		private void MouseUpCopy() {
			// 선택 영역 없으면 무시
			if (MySelectEndRow == -1) {
				return;
			}

			// 복사
			string Text = string.Empty;
			if (MySelectBeginRow == MySelectEndRow) {
				Text = MyTextList[MySelectBeginRow].Substring(MySelectBeginIndex, MySelectEndIndex - MySelectBeginIndex);
			} else {
				Text = MyTextList[MySelectBeginRow].Substring(MySelectBeginIndex, (MyTextList[MySelectBeginRow].Length - MySelectBeginIndex)) + Environment.NewLine;
				for (int i = MySelectBeginRow + 1; i < MySelectEndRow; i++) {
					Text = Text + MyTextList[i] + Environment.NewLine;
				}
				Text += MyTextList[MySelectEndRow].Substring(0, MySelectEndIndex);
			}
			if (Text == string.Empty) {
				return;
			}
			System.Windows.Forms.Clipboard.SetText(Text);
		}
		/// <summary>
		/// Pastes clipboard text. Tabs become spaces and lines are split on Environment.NewLine.
		/// With focus it inserts at the caret; without focus it appends after the last row.
		/// </summary>
		private void MouseUpInsert() {
			// 텍스트 없음
			if (System.Windows.Forms.Clipboard.ContainsText() == false) {
				return;
			}

			// 캐럿 텍스트 없음
			string TextValue = System.Windows.Forms.Clipboard.GetText();
			if (TextValue == string.Empty || TextValue == null) {
				return;
			}

			// 탭 줄이기
			TextValue = TextValue.Replace('\t', ' ');

			// 라인 수행
			string[] TextArray = TextValue.Split(new string[] { Environment.NewLine }, StringSplitOptions.None);
			// UpdateSize adds a placeholder empty row, so a caret row exists to paste into.
			if (MyTextList.Count == 0) {
				UpdateSize();
			}

			// 선택인 경우
			if (MyDevice.FocusControl == this) {
				// 선택 삭제
				RemoveSelectText();

				// 캐럿 아래 텍스트
				string Text = MyTextList[MyCaretRowIndex];
				// The caret row is split around the paste. The prefix goes before the first pasted
				// line and the suffix after the last. Row "abXY" with caret 2 and paste "1", "2"
				// becomes "ab1" and "2XY".
				string TextNext = Text.Substring(MyCaretIndex, Text.Length - MyCaretIndex);
				TextArray[0] = Text.Substring(0, MyCaretIndex) + TextArray[0];
				TextArray[TextArray.Length - 1] = TextArray[TextArray.Length - 1] + TextNext;

				// 리스트 길이 제한
				List<string> TextList = MakeTextListMaxLength(TextArray, MyTextMaxRow - MyTextList.Count + 1);

				// 없으면 종료
				if (TextList.Count == 0) {
					System.Media.SystemSounds.Exclamation.Play();
					return;
				}

				// 텍스트가 없으면 종료
				if (TextList.Count == 1 && TextList[0] == Text) {
					System.Media.SystemSounds.Exclamation.Play();
					return;
				}

				TDTextRestoreItem Item;

				// 값 Restore
				if (MyUseRestore) {
					Item = new TDTextRestoreItem();
					// The undo item spans from the caret row through the last inserted row and
					// keeps the original row text.
					Item.Insert(Text, MyCaretRowIndex, MyCaretRowIndex + TextList.Count - 1, MyCaretRowIndex, MyCaretIndex);
					AddRestoreItem(Item);
				}

				// 추가
				MyTextList.RemoveAt(MyCaretRowIndex);
				MyWidthList.RemoveAt(MyCaretRowIndex);
				InsertTextList(MyCaretRowIndex, TextList);

				// 캐럿 위치
				int LastIndex = (TextList.Count - 1);
				// The caret goes after the pasted text, at the last row's length minus the suffix.
				// "2XY" minus "XY" gives 1. The value is clamped at 0 in case splitting moved part
				// of the suffix to another row.
				int LastLength = TextList[LastIndex].Length - TextNext.Length;
				if (LastLength < 0) {
					LastLength = 0;
				}

				// 업데이트
				UpdateSize();
				SetCaretPos(false, MyCaretRowIndex + LastIndex, LastLength);
			}
			// 비선택인 경우
			else {
				// Without focus, text is appended after the last row.
				int LastRow = MyTextList.Count - 1;
				int LastIndex = MyTextList[LastRow].Length;

				// 마지막 라인인 경우
				List<string> TextList;
				// A lone empty row is replaced outright, and no undo item is recorded for it.
				if (MyTextList.Count == 1 && MyTextList[0] == string.Empty) {
					TextList = MakeTextListMaxLength(TextArray, MyTextMaxRow);

					// 없으면 종료
					if (TextList.Count == 0) {
						System.Media.SystemSounds.Exclamation.Play();
						return;
					}

					MyTextList.Clear();
					MyWidthList.Clear();
				} else {
					TextList = MakeTextListMaxLength(TextArray, MyTextMaxRow - MyTextList.Count);

					// 없으면 종료
					if (TextList.Count == 0) {
						System.Media.SystemSounds.Exclamation.Play();
						return;
					}

					TDTextRestoreItem Item;

					if (MyUseRestore) {
						Item = new TDTextRestoreItem();
						// The undo item covers only the appended rows, and keeps the former end of
						// the text as the caret position.
						Item.InsertEnd((LastRow + 1), LastRow + TextList.Count, LastRow, LastIndex);
						AddRestoreItem(Item);
					}
				}

				// 추가
				AddTextList(TextList);
				LastRow = MyTextList.Count - 1;
				LastIndex = MyTextList[LastRow].Length;

				// 업데이트
				UpdateSize();
				SetCaretPos(false, LastRow, LastIndex);
			}
			SetCaretVisible();
			if (!MyCaretTimer.Enabled) {
				MyCaretTimer.Enabled = true;
			}
			MyDevice.FocusControl = this;
		}

		// key, text
		private void KeyBegin() {
			// 마우스 클릭 중이면 무시
			if (MyMouseDown) {
				return;
			}

			// 라인 없음
			if (MyTextList.Count == 0) {
				return;
			}

			// 시작 위치
			if (MyCaretIndex == 0) {
				return;
			}

			// 타이머 일시 정지
			if (MyCaretTimer.Enabled) {
				MyCaretTimer.Enabled = false;
			}

			// 마우스 선택 제거
			MySelectEndRow = -1;
			MyShowCopy = false;

			// 캐럿 이동
			MyCaretIndex = 0;
			MyCaretPosX = MyBorderPadding.Left;
			MyCaretShow = true;

			// 캐럿 보이기
			SetCaretVisible();
			DrawControl();
		}
		/// <summary>
		/// End moves to the row's last index, using the cached width as x instead of remeasuring.
		/// </summary>
		private void KeyEnd() {
			// 마우스 클릭 중이면 무시
			if (MyMouseDown) {
				return;
			}

			// 라인 없음
			if (MyTextList.Count == 0) {
				return;
			}

			// 시작 위치
			if (MyCaretIndex >= MyTextList[MyCaretRowIndex].Length) {
				return;
			}

			// 타이머 일시 정지
			if (MyCaretTimer.Enabled) {
				MyCaretTimer.Enabled = false;
			}

			// 마우스 선택 제거
			MySelectEndRow = -1;
			MyShowCopy = false;

			// 캐럿 이동
			MyCaretIndex = MyTextList[MyCaretRowIndex].Length;
			MyCaretPosX = MyBorderPadding.Left + MyWidthList[MyCaretRowIndex];
			MyCaretShow = true;

			// 캐럿 보이기
			SetCaretVisible();
			DrawControl();
		}
		/// <summary>
		/// Moves one character left within the row only. At index 0 it stops rather than wrapping
		/// to the previous row.
		/// </summary>
		private void KeyLeft() {
			// 마우스 클릭 중이면 무시
			if (MyMouseDown) {
				return;
			}

			// 라인 없음
			if (MyTextList.Count == 0) {
				return;
			}

			// 시작 위치
			if (MyCaretIndex == 0) {
				return;
			}

			// 타이머 일시 정지
			if (MyCaretTimer.Enabled) {
				MyCaretTimer.Enabled = false;
			}

			// 마우스 선택 제거
			MySelectEndRow = -1;
			MyShowCopy = false;

			// 캐럿 이동
			MyCaretIndex--;
			MyCaretPosX = GetTextWidth(MyFont, MyTextList[MyCaretRowIndex], MyCaretIndex) + MyBorderPadding.Left;
			MyCaretShow = true;

			// 캐럿 보이기
			SetCaretVisible();
			DrawControl();
		}
		/// <summary>
		/// Moves one character right within the row only. At the row end it stops.
		/// </summary>
		private void KeyRight() {
			// 마우스 클릭 중이면 무시
			if (MyMouseDown) {
				return;
			}

			// 라인 없음
			if (MyTextList.Count == 0) {
				return;
			}

			// 시작 위치
			if (MyCaretIndex >= MyTextList[MyCaretRowIndex].Length) {
				return;
			}

			// 타이머 일시 정지
			if (MyCaretTimer.Enabled) {
				MyCaretTimer.Enabled = false;
			}

			// 마우스 선택 제거
			MySelectEndRow = -1;
			MyShowCopy = false;

			// 캐럿 이동
			MyCaretIndex++;
			MyCaretPosX = GetTextWidth(MyFont, MyTextList[MyCaretRowIndex], MyCaretIndex) + MyBorderPadding.Left;
			MyCaretShow = true;

			// 캐럿 보이기
			SetCaretVisible();
			DrawControl();
		}
		/// <summary>
		/// Moves to the previous row at the column closest to the remembered x.
		/// </summary>
		private void KeyTop() {
			// 마우스 클릭 중이면 무시
			if (MyMouseDown) {
				return;
			}

			// 첫 번째 줄
			if (MyCaretRowIndex == 0) {
				return;
			}

			// 타이머 일시 정지
			if (MyCaretTimer.Enabled) {
				MyCaretTimer.Enabled = false;
			}

			// 마우스 선택 제거
			MySelectEndRow = -1;
			MyShowCopy = false;

			// 캐럿 위치
			if (MyKeyLast != Keys.Up) {
				MyCaretLastPosX = MyCaretPosX;
			}

			// 마우스 위치 정보
			int X = MyBorderPadding.Left;
			int FindX = MyCaretLastPosX;

			// 캐럿 위치
			int NewIndex = -1;
			int LineIndex = (MyCaretRowIndex - 1);
			int NewPosX = GetTextLocationX(MyFont, MyTextList[LineIndex], X, ref NewIndex, FindX);
			MyCaretRowIndex = LineIndex;
			MyCaretIndex = NewIndex;
			MyCaretPosX = NewPosX;
			MyCaretPosY = MyBorderPadding.Top + (LineIndex * MyRowHeight);
			MyCaretShow = true;

			// 캐럿 보이기
			SetCaretVisible();
			DrawControl();
		}
		/// <summary>
		/// Moves to the next row using the same remembered-column rule as KeyTop, keyed on Down.
		/// </summary>
		private void KeyBottom() {
			// 마우스 클릭 중이면 무시
			if (MyMouseDown) {
				return;
			}

			// 마지막 줄
			if (MyCaretRowIndex >= MyTextList.Count - 1) {
				return;
			}

			// 타이머 일시 정지
			if (MyCaretTimer.Enabled) {
				MyCaretTimer.Enabled = false;
			}

			// 마우스 선택 제거
			MySelectEndRow = -1;
			MyShowCopy = false;

			// 캐럿 위치
			if (MyKeyLast != Keys.Down) {
				MyCaretLastPosX = MyCaretPosX;
			}

			// 마우스 위치 정보
			int X = MyBorderPadding.Left;
			int FindX = MyCaretLastPosX;

			// 캐럿 위치
			int NewIndex = -1;
			int LineIndex = (MyCaretRowIndex + 1);
			int NewPosX = GetTextLocationX(MyFont, MyTextList[LineIndex], X, ref NewIndex, FindX);
			MyCaretRowIndex = LineIndex;
			MyCaretIndex = NewIndex;
			MyCaretPosX = NewPosX;
			MyCaretPosY = MyBorderPadding.Top + (LineIndex * MyRowHeight);
			MyCaretShow = true;

			// 캐럿 보이기
			SetCaretVisible();
			DrawControl();
		}
		/// <summary>
		/// Backspace. A selection, if any, is deleted instead. At index 0 the row merges into the
		/// previous one; otherwise the character before the caret is removed.
		/// </summary>
		private void KeyDelete() {
			// 커서 없음
			if (MyMouseDown) {
				return;
			}

			// 라인 없음
			if (MyTextList.Count == 0) {
				return;
			}

			// 선택 텍스트 제거가 성공하면
			if (RemoveSelectText()) {
				return;
			}

			// 원래 텍스트
			string SrcText = MyTextList[MyCaretRowIndex];
			int TextWidth = MyWidthList[MyCaretRowIndex];

			// 행 시작
			if (MyCaretIndex == 0) {
				// 첫 번째 행이면 지우지 않음
				if (MyCaretRowIndex == 0) {
					return;
				}

				// 타이머 일시 정지
				MyCaretTimer.Enabled = false;

				// 이전 행 텍스트
				string DestText = MyTextList[MyCaretRowIndex - 1];

				// 값 Restore
				if (MyUseRestore) {
					TDTextRestoreItem Item = new TDTextRestoreItem();
					if (SrcText.Length == 0) {
						// An empty row is recorded as a lone deleted row. Otherwise both texts are
						// recorded, so undo can split them apart again.
						Item.DeleteEmptyLine(MyCaretRowIndex);
					} else {
						Item.DeleteLine(DestText, SrcText, MyCaretRowIndex - 1);
					}
					AddRestoreItem(Item);
				}

				// 최대 길이 확인
				if (DestText.Length + SrcText.Length > MyTextMaxLength) {
					// 아예 꽉 찬 경우
					if (DestText.Length == MyTextMaxLength) {
						// 공백을 이전 라인에 추가
						SrcText = string.Empty;
						TextWidth = 0;
					}
					// 일부 저장
					else {
						int AddLength = (MyTextMaxLength - DestText.Length);
						string HomeText = SrcText.Substring(AddLength);
						MyTextList[MyCaretRowIndex] = HomeText;
						MyWidthList[MyCaretRowIndex] = GetTextWidth(MyFont, HomeText);

						// 남은 거
						SrcText = SrcText.Remove(AddLength);
						TextWidth = GetTextWidth(MyFont, SrcText);
					}
				}
				// 삭제
				else {
					// 남은 거
					MyTextList.RemoveAt(MyCaretRowIndex);
					MyWidthList.RemoveAt(MyCaretRowIndex);
				}

				// 이전 행과 합치기
				MyCaretRowIndex--;
				// The caret index and x are taken from the previous row before the append, so the
				// caret lands at the join.
				MyCaretIndex = MyTextList[MyCaretRowIndex].Length;
				MyCaretPosX = MyBorderPadding.Left + MyWidthList[MyCaretRowIndex];
				MyCaretPosY = (MyBorderPadding.Top + (MyCaretRowIndex * MyRowHeight));
				MyTextList[MyCaretRowIndex] += SrcText;
				MyWidthList[MyCaretRowIndex] += TextWidth;

				// 차이
				MyCaretShow = true;

				// 다시 설정
				UpdateSize();
				SetCaretVisible();
				DrawControl();

				// 타이머 시작
				MyCaretTimer.Enabled = true;
			}
			// 문자 삭제
			else {
				// 타이머 일시 정지
				MyCaretTimer.Enabled = false;

				// 캐럿 위치 이동
				MyCaretIndex--;

				// 값 Restore
				if (MyUseRestore) {
					TDTextRestoreItem Item = new TDTextRestoreItem();
					Item.DeleteChar(SrcText[MyCaretIndex], MyCaretRowIndex, MyCaretIndex);
					AddRestoreItem(Item);
				}

				// Cached maxima are updated without rescanning when possible. A one-row text sets
				// both maxima to the new width.
				SrcText = SrcText.Remove(MyCaretIndex, 1);
				int NewPos = GetTextWidth(MyFont, SrcText, MyCaretIndex);
				int NewWidth = GetTextWidth(MyFont, SrcText);
				MyTextList[MyCaretRowIndex] = SrcText;
				MyWidthList[MyCaretRowIndex] = NewWidth;
				MyCaretPosX = NewPos + MyBorderPadding.Left;

				// 차이
				MyCaretShow = true;

				// 다시 설정
				if (MyTextList.Count == 1) {
					MyTextMaxWidth = NewWidth;
					MyTextRefMaxWidth = NewWidth;
					SetScrollMax(MyBorderPadding.Horizontal + MyTextMaxWidth, MyBorderPadding.Vertical + MyTextMaxHeight);
					OnResize();
				} else if (MyTextMaxWidth == TextWidth) {
					if (MyTextMaxWidth == MyTextRefMaxWidth) {
						SetTextSize();
					} else {
						MyTextMaxWidth = NewWidth;
						if (MyTextRefMaxWidth >= MyTextMaxWidth) {
							UpdateSize();
						} else {
							SetScrollMax(MyBorderPadding.Horizontal + MyTextMaxWidth, MyBorderPadding.Vertical + MyTextMaxHeight);
							OnResize();
						}
					}
				} else if (MyTextRefMaxWidth == TextWidth) {
					SetTextSize();
				}

				SetCaretVisible();
				DrawControl();

				// 타이머 시작
				MyCaretTimer.Enabled = true;
			}
		}
		/// <summary>
		/// Enter. Nothing happens once the row cap is reached. Otherwise any selection is deleted,
		/// and the row is split or an empty row is inserted.
		/// </summary>
		private void KeyNewLine() {
			// 커서 없음
			if (MyMouseDown) {
				return;
			}

			// 라인 없음
			if (MyTextList.Count == 0) {
				return;
			}

			// 최대 라인을 초과하면
			if (MyTextList.Count == MyTextMaxRow) {
				return;
			}

			// 선택 텍스트 제거
			RemoveSelectText();

			// 타이머 일시 정지
			MyCaretTimer.Enabled = false;

			// 문장 맨 앞
			if (MyCaretIndex == 0) {
				// 값 Restore
				if (MyUseRestore) {
					TDTextRestoreItem Item = new TDTextRestoreItem();
					Item.NewEmptyLine(MyCaretRowIndex, MyCaretRowIndex, 0);
					AddRestoreItem(Item);
				}

				// 리스트 추가
				MyTextList.Insert(MyCaretRowIndex, string.Empty);
				MyWidthList.Insert(MyCaretRowIndex, 0);

				// 캐럿 위치
				MyCaretRowIndex++;
				MyCaretIndex = 0;
				MyCaretPosX = MyBorderPadding.Left;
				MyCaretPosY = (MyBorderPadding.Top + (MyCaretRowIndex * MyRowHeight));
			}
				// 문장 제일 뒤
			else if (MyCaretIndex == MyTextList[MyCaretRowIndex].Length) {
				// 캐럿 위치
				MyCaretRowIndex++;

				// 값 Restore
				if (MyUseRestore) {
					TDTextRestoreItem Item = new TDTextRestoreItem();
					Item.NewEmptyLine(MyCaretRowIndex, MyCaretRowIndex - 1, MyCaretIndex);
					AddRestoreItem(Item);
				}

				// 리스트 추가
				MyTextList.Insert(MyCaretRowIndex, string.Empty);
				MyWidthList.Insert(MyCaretRowIndex, 0);

				// 캐럿 위치
				MyCaretIndex = 0;
				MyCaretPosX = MyBorderPadding.Left;
				MyCaretPosY = (MyBorderPadding.Top + (MyCaretRowIndex * MyRowHeight));
			}
				// 나머지
			else {
				// 원래 텍스트
				string SrcText = MyTextList[MyCaretRowIndex];

				// 값 Restore
				if (MyUseRestore) {
					TDTextRestoreItem Item = new TDTextRestoreItem();
					Item.NewLine(SrcText, MyCaretRowIndex, MyCaretIndex);
					AddRestoreItem(Item);
				}

				// 새 줄
				string NewText = SrcText.Substring(MyCaretIndex);

				// 원래 줄
				SrcText = SrcText.Remove(MyCaretIndex);
				MyTextList[MyCaretRowIndex] = SrcText;
				MyWidthList[MyCaretRowIndex] = GetTextWidth(MyFont, SrcText);

				// 캐럿 위치
				MyCaretRowIndex++;
				MyTextList.Insert(MyCaretRowIndex, NewText);
				MyWidthList.Insert(MyCaretRowIndex, GetTextWidth(MyFont, NewText));

				// 캐럿 위치
				MyCaretIndex = 0;
				MyCaretPosX = MyBorderPadding.Left;
				MyCaretPosY = (MyBorderPadding.Top + (MyCaretRowIndex * MyRowHeight));
			}

			// 다시 보여줌
			MyCaretShow = true;

			// 다시 설정
			UpdateSize();
			SetCaretVisible();
			DrawControl();

			// 타이머 시작
			MyCaretTimer.Enabled = true;
		}
		/// <summary>
		/// Inserts one typed character at the caret. A full row rejects it with a beep, and a tab
		/// is inserted as a space.
		/// </summary>
		private void KeyNewChar(char Value) {
			// 커서 없음
			if (MyMouseDown) {
				return;
			}

			// 라인 없음
			if (MyTextList.Count == 0) {
				return;
			}

			// 선택 텍스트 제거
			RemoveSelectText();

			// 최대 입력 초과
			string SrcText = MyTextList[MyCaretRowIndex];
			if (SrcText.Length == MyTextMaxLength) {
				System.Media.SystemSounds.Exclamation.Play();
				return;
			}

			// 타이머 일시 정지
			if (MyCaretTimer.Enabled) {
				MyCaretTimer.Enabled = false;
			}

			// 원래 텍스트 폭
			int SrcWidth = MyWidthList[MyCaretRowIndex];
			string NewText = string.Empty;
			string AnyWayText = string.Empty;

			// 탭이면 공백으로
			if (Value == '\t') {
				Value = ' ';
			}

			// 공통
			if (MyCaretIndex == SrcText.Length) {
				NewText = SrcText + Value;
			}
			// 처음
			else if (MyCaretIndex == 0) {
				NewText += Value;
				AnyWayText = SrcText;
			}
			// 나머지
			else {
				AnyWayText = SrcText.Substring(MyCaretIndex);
				NewText = SrcText.Remove(MyCaretIndex);
				NewText += Value;
			}

			// 값 Restore
			if (MyUseRestore) {
				TDTextRestoreItem Item = new TDTextRestoreItem();
				Item.AddChar(MyCaretRowIndex, MyCaretIndex);
				AddRestoreItem(Item);
			}
			MyCaretPosX = GetTextWidth(MyFont, NewText) + MyBorderPadding.Left;

			// 텍스트 갱신
			SrcText = NewText + AnyWayText;
			MyCaretIndex++;
			int NewWidth = GetTextWidth(MyFont, SrcText);
			MyTextList[MyCaretRowIndex] = SrcText;
			MyWidthList[MyCaretRowIndex] = NewWidth;

			// 리스트가 하나
			if (MyTextList.Count == 1) {
				MyTextMaxWidth = NewWidth;
				MyTextRefMaxWidth = NewWidth;
				SetScrollMax(MyBorderPadding.Horizontal + MyTextMaxWidth, MyBorderPadding.Vertical + MyTextMaxHeight);
				OnResize();
			}
			// 텍스트가 리스트 하나에만 있었으면
			else {
				// 단일 해당
				if (MyTextMaxWidth == SrcWidth) {
					MyTextMaxWidth = NewWidth;
					SetScrollMax(MyBorderPadding.Horizontal + MyTextMaxWidth, MyBorderPadding.Vertical + MyTextMaxHeight);
					OnResize();
				} else {
					// 가장 큼
					if (NewWidth >= MyTextMaxWidth) {
						// 1번째 최대값이 2번째 최대값
						MyTextRefMaxWidth = MyTextMaxWidth;

						// 새 값이 최대값
						MyTextMaxWidth = NewWidth;
						SetScrollMax(MyBorderPadding.Horizontal + MyTextMaxWidth, MyBorderPadding.Vertical + MyTextMaxHeight);
						OnResize();
					} else {
						// 2번째 최대값에 해당
						if (MyTextRefMaxWidth == SrcWidth) {
							MyTextRefMaxWidth = NewWidth;
						}
					}
				}
			}

			MyCaretShow = true;

			// 다시 설정
			SetCaretVisible();
			DrawControl();
		}



		// Contructor
		public TDTextControl() {
			// language setting
			MyLanguage = TDDrawControlLanguage.FontTextWindowText;
			// Fields are set before the properties that read them. Restore = null creates the undo
			// list, and Font runs last because it uses button size, padding and the scroll size.
			MyTipItem = new TDTipItem();

			// user setting
			MyEnabled = true;
			MyUseButton = true;
			MyUseRestore = true;
			MyUseCopy = true;
			MyUseInsert = true;
			TextColor = 0xFF000000;
			MyBackColor = 0xFFFFFFFF;
			MyDisableColor = 0xFFF8F8F8;
			MyCaretColor = 0xFF000000;
			MySelectColor = 0xFF80A0FF;
			MySelectTextColor = 0xFFFFFFFF;
			MyTextMaxLength = 16000;
			MyTextMaxRow = 1000000;

			// init
			MySelectEndRow = -1;
			MyBorderPadding = TDGlobalSetting.ZoomPadding(5);
			MyBorderPaddingBackup = TDGlobalSetting.ZoomPadding(5);
			MyTextList = new List<string>();
			MyWidthList = new List<int>();

			// caret
			MyCaretTimer = new System.Windows.Forms.Timer();
			// Each tick flips the caret's visibility.
			MyCaretTimer.Interval += 500;
			MyCaretTimer.Tick += new EventHandler(CaretTimer_Tick);

			// button
			MyButtonImage = TDGlobalSetting.ZoomImage(
				global::TDDrawUser.Properties.Resources.ImageTextControlSmall,
				global::TDDrawUser.Properties.Resources.ImageTextControlMiddle,
				global::TDDrawUser.Properties.Resources.ImageTextControlLarge, 20, 20
			);
			MyButtonSize = TDGlobalSetting.ZoomSize(34, 32);
			MyButtonRoundSize = TDGlobalSetting.ZoomSize(6, 6);
			MyButtonImageSize = TDGlobalSetting.ZoomSize(20, 20);
			MyButtonImageLocation = TDGlobalSetting.ZoomPoint(7, 6);
			MyButtonShadowSize = TDGlobalSetting.ZoomInt32(8);
			MyButtonBorderSize = TDGlobalSetting.ZoomInt32Min(1);
			MyButtonHoverSize = TDGlobalSetting.ZoomInt32(2);
			MyButtonDistanceX = TDGlobalSetting.ZoomInt32(10);
			MyButtonDistanceBorder = TDGlobalSetting.ZoomInt32(8);
			// The gradient depends on MyButtonSize and MyButtonBorderSize, so it is built only
			// after they are set.
			MakeButtonColor();

			// restore
			Restore = null;

			// update
			Font = TDDrawFont.MenuFont;
		}

		// method
		public void ClearText() {
			// Empties rows and undo history without redrawing. UpdateSize must run before the
			// caret is used, since it adds the placeholder empty row.
			MyTextList.Clear();
			MyWidthList.Clear();
			MyCaretRowIndex = 0;
			MyCaretIndex = 0;
			MySelectEndRow = -1;

			MyRestoreList.Clear();
			MyRestoreLength = 0;
			MyShowRestore = false;
			MyShowCopy = false;
		}
		/// <summary>
		/// Splits lines longer than the row cap into full-length chunks, stopping once TextMaxRow
		/// rows are produced. With cap 4, "abcdefghij" gives "abcd", "efgh", "ij". A null array or
		/// a limit below 1 gives an empty list.
		/// </summary>
		public List<string> MakeTextListMaxLength(string[] TextArray, int TextMaxRow) {
			if (TextArray == null || TextMaxRow < 1) {
				return new List<string>();
			}

			List<string> List = new List<string>();
			foreach (string Text in TextArray) {
				if (Text.Length > MyTextMaxLength) {
					string Text2 = Text;
					while (Text2.Length > MyTextMaxLength) {
						List.Add(Text2.Substring(0, MyTextMaxLength));
						Text2 = Text2.Remove(0, MyTextMaxLength);
						if (List.Count == TextMaxRow) {
							return List;
						}
					}
					List.Add(Text2);
				} else {
					List.Add(Text);
				}

				// 가득 함
				if (List.Count == TextMaxRow) {
					return List;
				}
			}
			return List;
		}
		/// <summary>
		/// Same chunking as the array overload, for a list. Only a null list returns empty early.
		/// </summary>
		public List<string> MakeTextListMaxLength(List<string> StringList, int TextMaxRow) {
			if (StringList == null) {
				return new List<string>();
			}

			List<string> List = new List<string>();
			foreach (string Text in StringList) {
				if (Text.Length > MyTextMaxLength) {
					string Text2 = Text;
					while (Text2.Length > MyTextMaxLength) {
						List.Add(Text2.Substring(0, MyTextMaxLength));
						Text2 = Text2.Remove(0, MyTextMaxLength);
						if (List.Count == TextMaxRow) {
							return List;
						}
					}
					List.Add(Text2);
				} else {
					List.Add(Text);
				}

				// 가득 함
				if (List.Count == TextMaxRow) {
					return List;
				}
			}
			return List;
		}

		// 한 줄 추가
		public void AddTextString(string Text) {
			if (Text == null) {
				return;
			}
			string[] TextArray = Text.Split(new string[] { Environment.NewLine }, StringSplitOptions.None);
			AddTextArray(TextArray);
		}

		// 여러 줄 추가
		public void AddTextArray(string[] TextArray) {
			// Appends rows with measured widths. No length or row cap is applied here, and the
			// scroll range is updated only by a later UpdateSize.
			if (TextArray == null) {
				return;
			}
			MyTextList.AddRange(TextArray);
			foreach (string Text in TextArray) {
				MyWidthList.Add(GetTextWidth(MyFont, Text));
			}
		}
		public void AddTextList(List<string> TextList) {
			if (TextList == null) {
				return;
			}
			MyTextList.AddRange(TextList);
			foreach (string Text in TextList) {
				MyWidthList.Add(GetTextWidth(MyFont, Text));
			}
		}

		// 여러 줄 삽입
		public void InsertTextArray(int Index, string[] TextArray) {
			// 인덱스 없음
			if (Index < 0 || Index > MyTextList.Count) {
				return;
			}
			// 텍스트 없음
			if (TextArray == null || TextArray.Length == 0) {
				return;
			}

			// 폭 계산
			int[] WidthArray = new int[TextArray.Length];
			for (int i = 0; i < TextArray.Length; i++) {
				WidthArray[i] = GetTextWidth(MyFont, TextArray[i]);
			}

			// 추가
			MyTextList.InsertRange(Index, TextArray);
			MyWidthList.InsertRange(Index, WidthArray);
		}
		public void InsertTextList(int Index, List<string> TextList) {
			// 인덱스 없음
			if (Index < 0 || Index > MyTextList.Count) {
				return;
			}
			// 텍스트 없음
			if (TextList == null || TextList.Count == 0) {
				return;
			}

			// 폭 계산
			int[] WidthArray = new int[TextList.Count];
			for (int i = 0; i < TextList.Count; i++) {
				WidthArray[i] = GetTextWidth(MyFont, TextList[i]);
			}

			// 추가
			MyTextList.InsertRange(Index, TextList);
			MyWidthList.InsertRange(Index, WidthArray);
		}

		// 여러 줄 변경
		public void SetTextArray(string[] TextArray) {
			// 텍스트 없으면
			if (TextArray == null || TextArray.Length == 0) {
				return;
			}

			// 기존 문자 삭제
			MyTextList.Clear();
			MyWidthList.Clear();

			// 최대 행 확인
			AddTextList(MakeTextListMaxLength(TextArray, MyTextMaxRow));
		}
		public string[] GetTextArray() {
			// 값 없으면
			if (MyTextList.Count == 0) {
				return new string[0];
			}
			// A single empty row counts as no text, matching the placeholder row added by
			// UpdateSize.
			if (MyTextList.Count == 1 && MyTextList[0] == string.Empty) {
				return new string[0];
			}
			string[] TextArray = new string[MyTextList.Count];
			MyTextList.CopyTo(TextArray);
			return TextArray;
		}

		// 개별 문자
		public string GetTextString() {
			// 라인 없음
			if (MyTextList.Count == 0) {
				return string.Empty;
			}

			// 하나라면
			if (MyTextList.Count == 1) {
				return MyTextList[0];
			}

			// 여러 개
			string Text = MyTextList[0];
			string EnterText = Environment.NewLine;
			for (int i = 1; i < MyTextList.Count; i++) {
				Text = Text + EnterText + MyTextList[i];
			}
			return Text;
		}
		/// <summary>
		/// Joins rows with single spaces, for a one-line view of the text.
		/// </summary>
		public string GetTextLine() {
			// 라인 없음
			if (MyTextList.Count == 0) {
				return string.Empty;
			}

			// 하나라면
			if (MyTextList.Count == 1) {
				return MyTextList[0];
			}

			// 여러 개
			string Text = MyTextList[0];
			for (int i = 1; i < MyTextList.Count; i++) {
				Text = Text + " " + MyTextList[i];
			}
			return Text;
		}

		// 텍스트 업데이트
		public void UpdateSize() {
			// 라인 없음
			if (MyTextList.Count == 0) {
				MyTextList.Add(string.Empty);
				MyWidthList.Add(0);

				// 다시 설정
				SetScrollMax(MyBorderPadding.Horizontal, MyBorderPadding.Vertical + MyRowHeight);
				OnResize();
				return;
			}

			// 다시 설정
			SetTextSize();
			OnResize();
		}

		// override
		protected override void OnClientResize() {
		}
		/// <summary>
		/// Order matters: the text goes under the caret so DrawCaret can snapshot it, and the
		/// buttons go on top of both.
		/// </summary>
		protected override void OnClientPaint() {
			if (MyEnabled) {
				FillBackground(MyBackColor);
			} else {
				FillBackground(MyDisableColor);
			}
			DrawTextField();
			if (MyCaretShow) {
				DrawCaret();
			}
			if (MyUseButton && MyEnabled) {
				DrawButtonStrip();
			}
		}
		/// <summary>
		/// Updates the cursor and tip when the hover target changes, then repaints the buttons.
		/// </summary>
		protected override void OnClientMouseMove(bool Activated) {
			// 설정 없으면 무시
			if (MyEnabled == false) {
				if (Activated) {
					MyDevice.Cursor = Cursors.Default;
				}
				return;
			}

			// 효과 값 확인
			TDTextHoverType HoverType = GetHoverType();

			// 이전과 같으면 무시
			if (MyHoverType == HoverType) {
				if (Activated) {
					MyDevice.Cursor = Cursors.IBeam;
					TDTipWindow.HideTip();
				}
				return;
			}

			// 효과 바뀜
			MyHoverType = HoverType;

			// 선택 해제 - 마우스 새로 변경
			switch (MyHoverType) {
				case TDTextHoverType.Nothing:
					MyDevice.Cursor = Cursors.IBeam;
					TDTipWindow.HideTip();

					break;
				case TDTextHoverType.Copy:
					MyDevice.Cursor = Cursors.Hand;
					ShowTipText(TDDrawControlLanguage.FontTextWindowButtonTipCopy);

					break;
				case TDTextHoverType.Insert:
					MyDevice.Cursor = Cursors.Hand;
					ShowTipText(TDDrawControlLanguage.FontTextWindowButtonTipInsert);

					break;
				case TDTextHoverType.Restore:
					MyDevice.Cursor = Cursors.Hand;
					ShowTipText(TDDrawControlLanguage.FontTextWindowButtonTipRestore);

					break;
			}

			// 새로 고침
			UpdatePaint(false);
		}
		protected override void OnClientMouseLeave() {
			if (MyHoverType == TDTextHoverType.Nothing) {
				return;
			}

			MyHoverType = TDTextHoverType.Nothing;
			UpdatePaint(false);
		}
		/// <summary>
		/// Grows the selection during a drag. The caret follows the mouse and the selection runs
		/// between it and the anchor set on press.
		/// </summary>
		protected override void OnClientMouseMoveDown() {
			// 마우스 클릭 여부
			if (MyMouseDown == false) {
				return;
			}

			// 버튼 눌러진 상태
			if (MyHoverType != TDTextHoverType.Nothing) {
				return;
			}

			// 캐럿 위치 계산
			SetCaretPos();

			// 마우스 위치와 이전 위치가 같으면 무시
			if (MyCaretLastIndex == MyCaretIndex && MyCaretLastRowIndex == MyCaretRowIndex) {
				return;
			}

			// 위치 갱신
			MyCaretLastIndex = MyCaretIndex;
			MyCaretLastRowIndex = MyCaretRowIndex;

			// 선택 영역 구하기
			// 같은 행
			if (MyCaretRowIndex == MyMouseRefRowIndex) {
				// 같은 위치면 선택 무시
				if (MyCaretPosX == MyMouseRefPosX) {
					MySelectEndRow = -1;
					UpdatePaint(false);
					return;
				}

				// 선택
				MySelectBeginRow = MyCaretRowIndex;
				MySelectEndRow = MyCaretRowIndex;
				// On the same row, the smaller x becomes the begin side, keeping begin before end.
				if (MyCaretPosX > MyMouseRefPosX) {
					MySelectBeginX = MyMouseRefPosX;
					MySelectBeginIndex = MyMouseRefIndex;
					MySelectEndX = MyCaretPosX;
					MySelectEndIndex = MyCaretIndex;
				} else {
					MySelectBeginX = MyCaretPosX;
					MySelectBeginIndex = MyCaretIndex;
					MySelectEndX = MyMouseRefPosX;
					MySelectEndIndex = MyMouseRefIndex;
				}
			} else if (MyCaretRowIndex > MyMouseRefRowIndex) {
				// 선택
				MySelectBeginRow = MyMouseRefRowIndex;
				MySelectEndRow = MyCaretRowIndex;
				MySelectBeginX = MyMouseRefPosX;
				MySelectBeginIndex = MyMouseRefIndex;
				MySelectEndX = MyCaretPosX;
				MySelectEndIndex = MyCaretIndex;
			} else {
				// 선택
				MySelectBeginRow = MyCaretRowIndex;
				MySelectEndRow = MyMouseRefRowIndex;
				MySelectBeginX = MyCaretPosX;
				MySelectBeginIndex = MyCaretIndex;
				MySelectEndX = MyMouseRefPosX;
				MySelectEndIndex = MyMouseRefIndex;
			}

			// 마우스 새로 그리기
			UpdatePaint(false);
		}
		protected override void OnClientMouseDown(MouseButtons Button) {
			// 누르는 버튼이 다른거면 무시
			if (MyMouseButton != Button) {
				return;
			}

			// 기본 버튼
			if (Button != MouseButtons.Left) {
				return;
			}

			// 설정 없으면 무시
			if (!MyEnabled) {
				return;
			}

			// 마우스 누르기
			MyMouseDown = true;

			// 버튼 누르기
			switch (MyHoverType) {
				// A press over text starts caret placement and selection. A press over a button
				// only repaints it as pushed, and the action runs on release.
				case TDTextHoverType.Nothing:
					MouseDownCaret();
					break;
				default:
					UpdatePaint(false);
					break;
			}
		}
		/// <summary>
		/// The action is taken from the hover target at release. Restore and Insert are skipped
		/// when the control is read-only.
		/// </summary>
		protected override void OnClientMouseUp(MouseButtons Button) {
			// 설정 없으면 무시
			if (MyMouseDown == false) {
				return;
			}

			// 기본 버튼
			if (Button != MouseButtons.Left) {
				return;
			}

			// 마우스 누르기
			MyMouseDown = false;

			// tip
			TDTipWindow.HideTip();

			// 버튼 누르기
			switch (MyHoverType) {
				case TDTextHoverType.Nothing:
					MouseUpCaret();
					return;
				case TDTextHoverType.Restore:
					if (!MyReadOnly) {
						UpdateRestore(RemoveRestoreItem());
					}
					break;
				case TDTextHoverType.Insert:
					if (!MyReadOnly) {
						MouseUpInsert();
					}
					break;
				case TDTextHoverType.Copy:
					MouseUpCopy();
					break;
			}

			// 다시 그리기
			UpdatePaint(false);
		}
		/// <summary>
		/// Only auto-scroll during a press re-runs the drag, so the selection tracks content
		/// passing under a still mouse.
		/// </summary>
		protected override void OnScrollChanged(bool AutoScroll) {
			if (AutoScroll && MyMouseDown) {
				MouseDownScroll();
			}
		}
		protected override void OnScrollPosXChanged(bool AutoScroll) {
			if (AutoScroll && MyMouseDown) {
				MouseDownScroll();
			}
		}
		protected override void OnScrollPosYChanged(bool AutoScroll) {
			if (AutoScroll && MyMouseDown) {
				MouseDownScroll();
			}
		}
		/// <summary>
		/// Gaining focus restarts blinking with the caret shown.
		/// </summary>
		protected override void OnFocus() {
			MyCaretTimer.Enabled = true;
			MyCaretShow = true;
		}
		/// <summary>
		/// Losing focus hides the caret, stops blinking, drops the selection and its Copy button,
		/// then repaints.
		/// </summary>
		protected override void OnLostFocus(TDDrawMessageLostFocus Type) {
			MyDevice.FocusControl = null;
			MyCaretTimer.Enabled = false;
			MyCaretShow = false;
			MySelectEndRow = -1;
			MyShowCopy = false;
			UpdatePaint(false);
		}
		/// <summary>
		/// Shows or hides the Insert button as the clipboard gains or loses text. It redraws only
		/// on a change.
		/// </summary>
		protected override void OnClipboardChanged() {
			// 사용 여부
			if (!MyUseInsert) {
				return;
			}

			// 버튼 보이기 여부 구함
			bool Value = System.Windows.Forms.Clipboard.ContainsText();

			// 이전과 같으면 무시
			if (MyShowInsert == Value) {
				return;
			}

			// 버튼 새로 고침
			MyShowInsert = Value;
			DrawControl();
		}
		protected override void OnKeyDown(KeyEventArgs Args) {
			switch (Args.KeyCode) {
				// 위치 맨 앞으로
				case Keys.Home:
					KeyBegin();
					break;
				// 위치 맨 뒤로
				case Keys.End:
					KeyEnd();
					break;
				// 한 칸 앞으로
				case Keys.Left:
					KeyLeft();
					break;
				// 한 칸 뒤로
				case Keys.Right:
					KeyRight();
					break;
				// 한 줄 위로
				case Keys.Up:
					KeyTop();
					break;
				// 한 줄 아래로
				case Keys.Down:
					KeyBottom();
					break;
				// 잘라내기
				case Keys.X:
					// Ctrl+X copies the selection, then deletes it unless the control is
					// read-only.
					if (MyKeyControlDown) {
						Args.Handled = true;
						if (MySelectEndRow != -1) {
							MouseUpCopy();
							if (!MyReadOnly) {
								RemoveSelectText();
							}
							DrawControl();
						}
					}
					break;
				// 복사
				case Keys.C:
					if (MyKeyControlDown) {
						Args.Handled = true;
						if (MySelectEndRow != -1) {
							MouseUpCopy();
							DrawControl();
						}
					}
					break;
				// 붙여넣기
				case Keys.V:
					if (MyKeyControlDown) {
						Args.Handled = true;
						if (!MyReadOnly) {
							MouseUpInsert();
							DrawControl();
						}
					}
					break;
				case Keys.W:
					break;
			}
			// Stored after handling, so KeyTop and KeyBottom compare against the key before this
			// one.
			MyKeyLast = Args.KeyCode;
		}
		/// <summary>
		/// Resumes the blinking that the key handlers paused.
		/// </summary>
		protected override void OnKeyUp(KeyEventArgs Args) {
			if (!MyCaretTimer.Enabled) {
				MyCaretTimer.Enabled = true;
			}
		}
		protected override void OnKeyPress(KeyPressEventArgs Args) {
			// Characters typed with Ctrl held are dropped unless Alt is also held, so Ctrl
			// shortcuts handled in OnKeyDown do not insert text.
			if (MyKeyControlDown && !MyKeyAltDown) {
				return;
			}

			// 읽기 전용
			if (MyReadOnly) {
				return;
			}

			// 키 값
			char Value = Args.KeyChar;
			switch (Value) {
				// 지움
				case KeyBackspace:
					KeyDelete();
					break;
				// 엔터
				case KeyEnter:
					KeyNewLine();
					break;
				// 나머지
				default:
					KeyNewChar(Value);
					break;
			}
		}
	}
}
