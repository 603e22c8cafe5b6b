/*
 * Implements a horizontal or vertical toolbar that draws itself onto a TDDraw surface and holds
 * push buttons, toggle buttons and drag-style move fields. The host forwards mouse input through
 * MouseMove, MouseDown, MouseMoveDown, MouseUp and MouseLeave. These update the hovered item and
 * press state, redraw only the affected items, and raise events back to the host for painting,
 * cursor, tip text, presses and moves. Set UseVertical before the Add methods, then call Update to
 * lay out item offsets. SetRect, SetSurfacePos, SetColorStyle and SetSymbol must be applied before
 * DrawBar paints the whole bar. A move field anchors the screen cursor on press and emits one
 * unit-step MoveEvent each time the cursor strays past the item's range, then snaps the cursor
 * back to the anchor.
 */
using System;
using System.Drawing;
using System.Collections.Generic;
using System.Windows.Forms;
using TDDraw;

namespace TDDrawUser
{
	/// <summary>
	/// Items are laid out end to end along one axis. Each item's length comes from the Size given
	/// when it is added, and its cross size is always the bar's own width or height from MyRect.
	/// </summary>
	public class TDToolBar
	{
		/// <summary>
		/// Raised after one or more items have been redrawn on the surface, so the host can present
		/// the changed pixels.
		/// </summary>
		public delegate void PaintHandle(TDToolBar ToolBar);
		public delegate void CursorHandle(Cursor Cursor);
		/// <summary>
		/// Gives the tip text and the hovered item's rectangle in the same coordinates as MyRect. A
		/// null text with all zeros means there is no hovered item.
		/// </summary>
		public delegate void TipTextHandle(string Text, int PosX, int PosY, int Width, int Height);
		/// <summary>
		/// Down is true from MouseDown and false from MouseUp. For a toggle button, Selected has
		/// already been flipped when the true call arrives.
		/// </summary>
		public delegate void ButtonPressHandle(bool Down, TDToolBarItem Item);
		/// <summary>
		/// Location is a unit direction such as (-1, 0) for left, not a cursor position.
		/// </summary>
		public delegate void MoveHandle(Point Location, TDToolBarItem Item);

		public event PaintHandle PaintEvent = null;
		public event CursorHandle CursorEvent = null;
		public event TipTextHandle TipTextEvent = null;
		public event ButtonPressHandle ButtonPressEvent = null;
		public event MoveHandle MoveEvent = null;

		/// <summary>
		/// Values stored in an item's MoveIndex. A hovered move field draws SymbolArray[MoveIndex +
		/// 1], so Nothing selects entry 1, Down entry 2, and Left, Top, Right and Bottom entries 3
		/// to 6.
		/// </summary>
		public const int MoveField_Nothing = 0;
		public const int MoveField_Down = 1;
		public const int MoveField_Left = 2;
		public const int MoveField_Top = 3;
		public const int MoveField_Right = 4;
		public const int MoveField_Bottom = 5;

		/// <summary>
		/// Starts false, as a bool default. Until it is set, DrawBar and every mouse handler return
		/// without doing anything, except that MouseUp still clears the press flag.
		/// </summary>
		public bool Enabled { get; set; }
		public bool UseVertical { get; set; }
		public TDDrawSurface Surface { get; set; }
		/// <summary>
		/// One horizontal strip of symbols, each SymbolSize.Width wide. Symbol n is read from
		/// source X n * SymbolSize.Width at Y 0.
		/// </summary>
		public TDDrawImage Symbol { get; set; }
		public Size SymbolSize { get; set; }
		public uint BorderColor { get; set; }
		public uint DisableColor { get; set; }
		public uint PressColor { get; set; }
		public uint SelectColor { get; set; }
		/// <summary>
		/// Background colours used by the DrawLine...ColorArray calls when a bar or item background
		/// is repainted. HoverColorArray replaces ColorArray under the hovered item while it is not
		/// pressed.
		/// </summary>
		public uint[] ColorArray { get; set; }
		public uint[] HoverColorArray { get; set; }

		/// <summary>
		/// Set by MouseDown and cleared by MouseUp. While it is set, the hovered button draws in
		/// PressColor and MouseMoveDown becomes active.
		/// </summary>
		private bool MyMouseDown;
		/// <summary>
		/// Tracks whether the pointer was already inside the bar. MouseMove uses it to tell first
		/// entry (returns false) from continued hovering (returns true).
		/// </summary>
		private bool MyMouseOver;
		private List<TDToolBarItem> MyItemList;
		/// <summary>
		/// The visible item under the pointer, or null. The draw methods compare against it to
		/// choose the hover look, so it must be updated before an item is redrawn.
		/// </summary>
		private TDToolBarItem MyHoverItem;
		private TDToolBarItemField MyHoverItemField;
		/// <summary>
		/// Bar rectangle in the same coordinate space as the Location values passed to the mouse
		/// handlers.
		/// </summary>
		private Rectangle MyRect;
		/// <summary>
		/// Origin of the surface in MyRect's coordinate space. Subtracting it from MyRect gives
		/// surface-relative drawing positions.
		/// </summary>
		private Point MySurfacePos;
		/// <summary>
		/// Screen cursor position captured when a move field is pressed. It serves both as the
		/// reference for drag thresholds and as the point the cursor is snapped back to.
		/// </summary>
		private Point MyMouseLocation;

		public Rectangle Rect { get { return this.MyRect; } }
		public int Count { get { return this.MyItemList.Count; } }
		//
		//构造/析构[Construction/Destructor]
		//
		public TDToolBar()
		{
			this.MyItemList = new List<TDToolBarItem>();
		}
		//
		//鼠悬停矩形[Mouse hovering rectangle]
		//
		private bool MouseOver(Point Location, Rectangle Rect)
		{
			// Half-open test: the right and bottom edges are outside. With X 10 and Width 20, X
			// values 10 to 29 hit and 30 misses.
			if (Location.X < Rect.X) return false;
			if (Location.Y < Rect.Y) return false;
			if (Location.X >= Rect.Right) return false;
			if (Location.Y >= Rect.Bottom) return false;
			return true;
		}
		//
		//绘制按钮[Drawing buttons]
		//
		private void DrawButtonH(bool Background, TDToolBarItem Item, int PosX, int PosY)
		{//横向绘制
			// A disabled button ignores hover and press state entirely. It gets only borders and a
			// shadowed symbol tinted with DisableColor.
			if (Item.Enabled == false)
			{//禁用
				if (Background)
				{//操作字段背景
					this.Surface.DrawLineXColorArray(PosX, PosY, Item.Width, this.ColorArray);
				}
				//绘制
				this.Surface.DrawLineY(PosX, PosY, this.MyRect.Height, this.BorderColor);
				this.Surface.DrawLineY(PosX + Item.Width, PosY, this.MyRect.Height, this.BorderColor);
				// Centres the symbol in the cell. With Item.Width 24 and a 16-pixel symbol, the
				// symbol starts 4 pixels in: (24 - 16) / 2.
				this.Surface.DrawImageShadowTransparent(
					PosX + (Item.Width - this.SymbolSize.Width) / 2, PosY + (this.MyRect.Height - this.SymbolSize.Height) / 2,
					this.SymbolSize.Width, this.SymbolSize.Height,
					this.Symbol, Item.SymbolIndex * this.SymbolSize.Width, 0,
					this.DisableColor);
				return;//end
			}
			// The hover branch always repaints its own background, whatever Background says, so a
			// redraw on hover change fully replaces the previous look.
			if (this.MyHoverItem == Item)
			{//悬停
				if (this.MyMouseDown)
				{//按下
					// Inset by one pixel top and bottom so the press fill stays inside the bar's
					// edge rows.
					this.Surface.FillRectangle(PosX, PosY + 1, Item.Width, this.MyRect.Height - 2, this.PressColor);
				}
				else
				{//未按下
					this.Surface.DrawLineXColorArray(PosX, PosY, Item.Width, this.HoverColorArray);
					if (Item.Selected)
					{//选择
						this.Surface.FillRectangle(PosX, PosY + 1, Item.Width, this.MyRect.Height - 2, this.SelectColor);
					}
				}
			}
			else
			{//其他
				if (Background)
				{//操作字段背景
					this.Surface.DrawLineXColorArray(PosX, PosY, Item.Width, this.ColorArray);
				}
				// A selected toggle that is not hovered shows in PressColor, so it looks held
				// down.
				if (Item.Selected)
				{//选择
					this.Surface.FillRectangle(PosX, PosY + 1, Item.Width, this.MyRect.Height - 2, this.PressColor);
				}
			}
			//绘制
			this.Surface.DrawLineY(PosX, PosY, this.MyRect.Height, this.BorderColor);
			this.Surface.DrawLineY(PosX + Item.Width, PosY, this.MyRect.Height, this.BorderColor);
			this.Surface.DrawImageTransparent(
				PosX + (Item.Width - this.SymbolSize.Width) / 2, PosY + (this.MyRect.Height - this.SymbolSize.Height) / 2,
				this.SymbolSize.Width, this.SymbolSize.Height,
				this.Symbol, Item.SymbolIndex * this.SymbolSize.Width, 0);
		}
		/// <summary>
		/// Mirror of DrawButtonH with the axes swapped. The cell spans the bar's full width and
		/// Item.Height along Y, and the one-pixel press inset is applied left and right instead.
		/// </summary>
		private void DrawButtonV(bool Background, TDToolBarItem Item, int PosX, int PosY)
		{//纵向绘制
			if (Item.Enabled == false)
			{//禁用
				if (Background)
				{//操作字段背景
					this.Surface.DrawLineYColorArray(PosX, PosY, Item.Height, this.ColorArray);
				}
				//绘制
				this.Surface.DrawLineX(PosX, PosY, this.MyRect.Width, this.BorderColor);
				this.Surface.DrawLineX(PosX, PosY + Item.Height, this.MyRect.Width, this.BorderColor);
				this.Surface.DrawImageShadowTransparent(
					PosX + (this.MyRect.Width - this.SymbolSize.Width) / 2, PosY + (Item.Height - this.SymbolSize.Height) / 2,
					this.SymbolSize.Width, this.SymbolSize.Height,
					this.Symbol, Item.SymbolIndex * this.SymbolSize.Width, 0,
					this.DisableColor);
				return;//end
			}
			if (this.MyHoverItem == Item)
			{//悬停
				if (this.MyMouseDown)
				{//按下
					this.Surface.FillRectangle(PosX + 1, PosY, this.MyRect.Width - 2, Item.Height, this.PressColor);
				}
				else
				{//未按下
					this.Surface.DrawLineYColorArray(PosX, PosY, Item.Height, this.HoverColorArray);
					if (Item.Selected)
					{//选择
						this.Surface.FillRectangle(PosX + 1, PosY, this.MyRect.Width - 2, Item.Height, this.SelectColor);
					}
				}
			}
			else
			{//其他
				if (Background)
				{//操作字段背景
					this.Surface.DrawLineYColorArray(PosX, PosY, Item.Height, this.ColorArray);
				}
				if (Item.Selected)
				{//选择
					this.Surface.FillRectangle(PosX + 1, PosY, this.MyRect.Width - 2, Item.Height, this.PressColor);
				}
			}
			//绘制
			this.Surface.DrawLineX(PosX, PosY, this.MyRect.Width, this.BorderColor);
			this.Surface.DrawLineX(PosX, PosY + Item.Height, this.MyRect.Width, this.BorderColor);
			this.Surface.DrawImageTransparent(
				PosX + (this.MyRect.Width - this.SymbolSize.Width) / 2, PosY + (Item.Height - this.SymbolSize.Height) / 2,
				this.SymbolSize.Width, this.SymbolSize.Height,
				this.Symbol, Item.SymbolIndex * this.SymbolSize.Width, 0);
		}
		//
		//绘制移动字段[Draw move field]
		//
		private void DrawMoveFieldH(bool Background, TDToolBarItem Item, int PosX, int PosY)
		{//横向绘制
			if (Background)
			{//操作字段背景
				this.Surface.DrawLineXColorArray(PosX, PosY, Item.Width, this.ColorArray);
			}
			//绘制
			this.Surface.FillRectangleRound(
				PosX + Item.FieldBorder.Left, PosY + Item.FieldBorder.Top,
				Item.Width - Item.FieldBorder.Horizontal, this.MyRect.Height - Item.FieldBorder.Vertical,
				3, 3, this.PressColor);//绘制填充矩形
			this.Surface.DrawRectangleRound(
				PosX + Item.FieldBorder.Left, PosY + Item.FieldBorder.Top,
				Item.Width - Item.FieldBorder.Horizontal, this.MyRect.Height - Item.FieldBorder.Vertical,
				3, 3, this.BorderColor);//绘制矩形
			if (Item.Enabled == false)
			{//禁用
				this.Surface.DrawLineY(PosX, PosY, this.MyRect.Height, this.BorderColor);
				this.Surface.DrawLineY(PosX + Item.Width, PosY, this.MyRect.Height, this.BorderColor);
				this.Surface.DrawImageShadowTransparent(
					PosX + (Item.Width - this.SymbolSize.Width) / 2, PosY + (this.MyRect.Height - this.SymbolSize.Height) / 2,
					this.SymbolSize.Width, this.SymbolSize.Height,
					this.Symbol, Item.SymbolIndex * this.SymbolSize.Width, 0,
					this.DisableColor);
				return;//end
			}
			this.Surface.DrawLineY(PosX, PosY, this.MyRect.Height, this.BorderColor);
			this.Surface.DrawLineY(PosX + Item.Width, PosY, this.MyRect.Height, this.BorderColor);
			// A hovered field picks its symbol by MoveIndex, so the same hover draw shows the
			// idle-hover, pressed or direction symbol depending on the drag state.
			if (this.MyHoverItem == Item)
			{//悬停
				this.Surface.DrawImageTransparent(
					PosX + (Item.Width - this.SymbolSize.Width) / 2, PosY + (this.MyRect.Height - this.SymbolSize.Height) / 2,
					this.SymbolSize.Width, this.SymbolSize.Height,
					this.Symbol, Item.SymbolArray[Item.MoveIndex + 1] * this.SymbolSize.Width, 0);
			}
			else
			{//其他
				// SymbolArray[0] is the resting symbol. Every Add...Field method sets it equal to
				// SymbolIndex.
				this.Surface.DrawImageTransparent(
					PosX + (Item.Width - this.SymbolSize.Width) / 2, PosY + (this.MyRect.Height - this.SymbolSize.Height) / 2,
					this.SymbolSize.Width, this.SymbolSize.Height,
					this.Symbol, Item.SymbolArray[0] * this.SymbolSize.Width, 0);
			}
		}
		/// <summary>
		/// Vertical counterpart of DrawMoveFieldH. The well spans the bar width and Item.Height,
		/// and the item's edges are horizontal lines at its top and bottom.
		/// </summary>
		private void DrawMoveFieldV(bool Background, TDToolBarItem Item, int PosX, int PosY)
		{//纵向绘制
			if (Background)
			{//操作字段背景
				this.Surface.DrawLineYColorArray(PosX, PosY, Item.Height, this.ColorArray);
			}
			//绘制
			this.Surface.FillRectangleRound(
				PosX + Item.FieldBorder.Left, PosY + Item.FieldBorder.Top,
				this.MyRect.Width - Item.FieldBorder.Horizontal, Item.Height - Item.FieldBorder.Vertical,
				3, 3, this.PressColor);//绘制填充矩形
			this.Surface.DrawRectangleRound(
				PosX + Item.FieldBorder.Left, PosY + Item.FieldBorder.Top,
				this.MyRect.Width - Item.FieldBorder.Horizontal, Item.Height - Item.FieldBorder.Vertical,
				3, 3, this.BorderColor);//绘制矩形
			if (Item.Enabled == false)
			{//禁用
				this.Surface.DrawLineX(PosX, PosY, this.MyRect.Width, this.BorderColor);
				this.Surface.DrawLineX(PosX, PosY + Item.Height, this.MyRect.Width, this.BorderColor);
				this.Surface.DrawImageShadowTransparent(
					PosX + (this.MyRect.Width - this.SymbolSize.Width) / 2, PosY + (Item.Height - this.SymbolSize.Height) / 2,
					this.SymbolSize.Width, this.SymbolSize.Height,
					this.Symbol, Item.SymbolIndex * this.SymbolSize.Width, 0,
					this.DisableColor);
				return;//end
			}
			this.Surface.DrawLineX(PosX, PosY, this.MyRect.Width, this.BorderColor);
			this.Surface.DrawLineX(PosX, PosY + Item.Height, this.MyRect.Width, this.BorderColor);
			if (this.MyHoverItem == Item)
			{//悬停
				this.Surface.DrawImageTransparent(
					PosX + (this.MyRect.Width - this.SymbolSize.Width) / 2, PosY + (Item.Height - this.SymbolSize.Height) / 2,
					this.SymbolSize.Width, this.SymbolSize.Height,
					this.Symbol, Item.SymbolArray[Item.MoveIndex + 1] * this.SymbolSize.Width, 0);
			}
			else
			{//其他
				// Same symbol as SymbolArray[0], because the Add methods put SymbolIndex in that
				// slot.
				this.Surface.DrawImageTransparent(
					PosX + (this.MyRect.Width - this.SymbolSize.Width) / 2, PosY + (Item.Height - this.SymbolSize.Height) / 2,
					this.SymbolSize.Width, this.SymbolSize.Height,
					this.Symbol, Item.SymbolIndex * this.SymbolSize.Width, 0);
			}
		}
		//
		//绘制条目[Draw entries]
		//
		private void DrawItemH(bool Background, TDToolBarItem Item, int PosX, int PosY)
		{//横向绘制
			// Dispatches on item type. Types other than Button and Move, and null items, draw
			// nothing, leaving whatever the bar background already holds.
			if (Item == null) return;
			switch (Item.ItemType)
			{
				case TDToolBarItemType.Button: this.DrawButtonH(Background, Item, PosX, PosY); break;
				case TDToolBarItemType.Move: this.DrawMoveFieldH(Background, Item, PosX, PosY); break;
				default: return;//end
			}
		}
		private void DrawItemV(bool Background, TDToolBarItem Item, int PosX, int PosY)
		{//纵向绘制
			if (Item == null) return;
			switch (Item.ItemType)
			{
				case TDToolBarItemType.Button: this.DrawButtonV(Background, Item, PosX, PosY); break;
				case TDToolBarItemType.Move: this.DrawMoveFieldV(Background, Item, PosX, PosY); break;
				default: return;//end
			}
		}
		//
		//取条目操作字段[Take item manipulation fields]
		//
		private TDToolBarItemField GetFieldH(TDToolBarItem Item, int PosX, int PosY)
		{//横向取字段
			if (Item == null) return TDToolBarItemField.Nothing;
			switch (Item.ItemType)
			{
				case TDToolBarItemType.Button: return TDToolBarItemField.Press;
			}
			return TDToolBarItemField.Nothing;//end
		}
		private TDToolBarItemField GetFieldV(TDToolBarItem Item, int PosX, int PosY)
		{//纵向取字段
			if (Item == null) return TDToolBarItemField.Nothing;
			switch (Item.ItemType)
			{
				case TDToolBarItemType.Button: return TDToolBarItemField.Press;
			}
			return TDToolBarItemField.Nothing;//end
		}
		//
		//设置悬停光标[Set hover pointer]
		//
		private void SetCursor()
		{
			// The cursor reflects only enabled interactive items. Nothing and Empty items,
			// disabled items and empty space all get the default cursor.
			if (this.CursorEvent == null) return;
			if (this.MyHoverItem == null)
			{
				this.CursorEvent(Cursors.Default);
				return;
			}
			switch (this.MyHoverItem.ItemType)
			{
				case TDToolBarItemType.Nothing: this.CursorEvent(Cursors.Default); return;
				case TDToolBarItemType.Empty: this.CursorEvent(Cursors.Default); return;
				case TDToolBarItemType.Button: this.CursorEvent(this.MyHoverItem.Enabled ? Cursors.Hand : Cursors.Default); return;
				case TDToolBarItemType.Move: this.CursorEvent(this.MyHoverItem.Enabled ? Cursors.Hand : Cursors.Default); return;
			}
		}
		//
		//设置悬停提示文字[Set hover hint text]
		//
		private void SetTipText()
		{
			// When no host handler is attached, the tip is left untouched.
			if (this.TipTextEvent == null) return;
			if (this.MyHoverItem == null)
			{
				this.TipTextEvent(null, 0, 0, 0, 0);
				return;
			}
			if (this.UseVertical)
			{
				// The tip area is the hovered cell: the bar's X and full width, offset down by the
				// item's PosY. This is why Update must have run so that PosY is current.
				this.TipTextEvent(this.MyHoverItem.TipText, MyRect.X, MyRect.Y + this.MyHoverItem.PosY, this.MyRect.Width, this.MyHoverItem.Height);
			}
			else
			{
				this.TipTextEvent(this.MyHoverItem.TipText, MyRect.X + this.MyHoverItem.PosX, MyRect.Y, this.MyHoverItem.Width, this.MyRect.Height);
			}
		}
		//
		//设置移动字段事件[Set move field events]
		//
		private void SetMoveFieldEvent(Point Location, int MoveIndex)
		{
			// Setting MoveIndex before redrawing makes the hovered field show the symbol for the
			// direction just taken.
			this.MyHoverItem.MoveIndex = MoveIndex;
			if (this.MoveEvent != null)
			{
				this.MoveEvent(Location, this.MyHoverItem);
			}
			if (this.UseVertical)
			{//纵向模式
				this.DrawMoveFieldV(true, this.MyHoverItem, this.MyRect.X - this.MySurfacePos.X, this.MyRect.Y - this.MySurfacePos.Y + this.MyHoverItem.PosY);
			}
			else
			{//横向模式
				this.DrawMoveFieldH(true, this.MyHoverItem, this.MyRect.X - this.MySurfacePos.X + this.MyHoverItem.PosX, this.MyRect.Y - this.MySurfacePos.Y);
			}
			// Snapping the cursor back to the anchor resets the displacement. Continuous dragging
			// therefore produces one event per threshold crossing rather than a single large jump.
			Cursor.Position = this.MyMouseLocation;
		}
		//
		//设置[Set]
		//
		public void SetSurfacePos(int PosX, int PosY)
		{
			this.MySurfacePos.X = PosX;
			this.MySurfacePos.Y = PosY;
		}
		/// <summary>
		/// Negative sizes are clamped to zero, so an empty rectangle makes MouseOver fail
		/// everywhere.
		/// </summary>
		public void SetRect(int PosX, int PosY, int Width, int Height)
		{
			if (Width < 0) Width = 0;
			if (Height < 0) Height = 0;
			this.MyRect.X = PosX;
			this.MyRect.Y = PosY;
			this.MyRect.Width = Width;
			this.MyRect.Height = Height;
		}
		public void SetColorStyle(
			uint BorderColor,
			uint DisableColor,
			uint PressColor,
			uint SelectColor,
			uint[] ColorArray,
			uint[] HoverColorArray)
		{
			this.BorderColor = BorderColor;
			this.DisableColor = DisableColor;
			this.PressColor = PressColor;
			this.SelectColor = SelectColor;
			this.ColorArray = ColorArray;
			this.HoverColorArray = HoverColorArray;
		}
		public void SetSymbol(TDDrawImage Symbol, Size SymbolSize)
		{
			this.Symbol = Symbol;
			this.SymbolSize = SymbolSize;
		}
		//
		//添加条目[Add entries]
		//
		public TDToolBarItem AddButton(string TipText, int Size, int FieldIndex, int SymbolIndex)
		{
			TDToolBarItem Item = new TDToolBarItem();
			Item.Visible = true;
			Item.Enabled = true;
			Item.ItemType = TDToolBarItemType.Button;
			Item.TipText = TipText;
			Item.FieldIndex = FieldIndex;
			Item.SymbolIndex = SymbolIndex;
			if (this.UseVertical) Item.Height = Size; else Item.Width = Size;
			this.MyItemList.Add(Item);
			return Item;
		}
		public TDToolBarItem AddButton(bool Visible, bool Enabled, string TipText, int Size, int FieldIndex, int SymbolIndex)
		{
			TDToolBarItem Item = new TDToolBarItem();
			Item.Visible = Visible;
			Item.Enabled = Enabled;
			Item.ItemType = TDToolBarItemType.Button;
			Item.TipText = TipText;
			Item.FieldIndex = FieldIndex;
			Item.SymbolIndex = SymbolIndex;
			if (this.UseVertical) Item.Height = Size; else Item.Width = Size;
			this.MyItemList.Add(Item);
			return Item;
		}
		/// <summary>
		/// Toggle makes MouseDown flip Selected on every press. The selected state then draws in
		/// PressColor when not hovered and in SelectColor when hovered.
		/// </summary>
		public TDToolBarItem AddToggleButton(bool Selected, string TipText, int Size, int FieldIndex, int SymbolIndex)
		{
			TDToolBarItem Item = new TDToolBarItem();
			Item.Visible = true;
			Item.Enabled = true;
			Item.Toggle = true;
			Item.Selected = Selected;
			Item.ItemType = TDToolBarItemType.Button;
			Item.TipText = TipText;
			Item.FieldIndex = FieldIndex;
			Item.SymbolIndex = SymbolIndex;
			if (this.UseVertical) Item.Height = Size; else Item.Width = Size;
			this.MyItemList.Add(Item);
			return Item;
		}
		public TDToolBarItem AddToggleButton(bool Visible, bool Enabled, bool Selected, string TipText, int Size, int FieldIndex, int SymbolIndex)
		{
			TDToolBarItem Item = new TDToolBarItem();
			Item.Visible = Visible;
			Item.Enabled = Enabled;
			Item.Toggle = true;
			Item.Selected = Selected;
			Item.ItemType = TDToolBarItemType.Button;
			Item.TipText = TipText;
			Item.FieldIndex = FieldIndex;
			Item.SymbolIndex = SymbolIndex;
			if (this.UseVertical) Item.Height = Size; else Item.Width = Size;
			this.MyItemList.Add(Item);
			return Item;
		}
		/// <summary>
		/// SymbolArray holds seven consecutive symbols, for idle, hover, pressed, left, top, right
		/// and bottom in MoveIndex + 1 order. MoveRange uses the same threshold on all four sides.
		/// </summary>
		public TDToolBarItem AddMoveSizeField(string TipText, int Size, int Range, int FieldIndex, int SymbolIndex)
		{
			TDToolBarItem Item = new TDToolBarItem();
			Item.Visible = true;
			Item.Enabled = true;
			Item.ItemType = TDToolBarItemType.Move;
			Item.TipText = TipText;
			Item.FieldIndex = FieldIndex;
			Item.SymbolIndex = SymbolIndex;
			// FieldBorder insets the rounded well by one pixel more on the side facing the start
			// of the bar's axis and on the far cross side.
			Item.SymbolArray = new int[] { SymbolIndex, SymbolIndex + 1, SymbolIndex + 2, SymbolIndex + 3, SymbolIndex + 4, SymbolIndex + 5, SymbolIndex + 6 };
			Item.MoveRange = new Padding(Range);
			if (this.UseVertical)
			{
				Item.FieldBorder = new Padding(3, 4, 4, 3);
				Item.Height = Size;
			}
			else
			{
				Item.FieldBorder = new Padding(4, 3, 3, 4);
				Item.Width = Size;
			}
			this.MyItemList.Add(Item);
			return Item;
		}
		public TDToolBarItem AddMoveHField(string TipText, int Size, int Range, int FieldIndex, int SymbolIndex)
		{
			TDToolBarItem Item = new TDToolBarItem();
			Item.Visible = true;
			Item.Enabled = true;
			Item.ItemType = TDToolBarItemType.Move;
			Item.TipText = TipText;
			Item.FieldIndex = FieldIndex;
			Item.SymbolIndex = SymbolIndex;
			// Horizontal-only drag: left and right get their own symbols, top and bottom reuse the
			// resting symbol. A top and bottom range of 32767 pixels keeps vertical movement from
			// ever tripping the Top or Bottom threshold.
			Item.SymbolArray = new int[] { SymbolIndex, SymbolIndex + 1, SymbolIndex + 2, SymbolIndex + 3, SymbolIndex, SymbolIndex + 4, SymbolIndex };
			Item.MoveRange = new Padding(Range, 32767, Range, 32767);
			if (this.UseVertical)
			{
				Item.FieldBorder = new Padding(3, 4, 4, 3);
				Item.Height = Size;
			}
			else
			{
				Item.FieldBorder = new Padding(4, 3, 3, 4);
				Item.Width = Size;
			}
			this.MyItemList.Add(Item);
			return Item;
		}
		public TDToolBarItem AddMoveVField(string TipText, int Size, int Range, int FieldIndex, int SymbolIndex)
		{
			TDToolBarItem Item = new TDToolBarItem();
			Item.Visible = true;
			Item.Enabled = true;
			Item.ItemType = TDToolBarItemType.Move;
			Item.TipText = TipText;
			Item.FieldIndex = FieldIndex;
			Item.SymbolIndex = SymbolIndex;
			// Vertical-only drag: left and right reuse the resting symbol, and their 32767-pixel
			// range keeps horizontal movement from triggering.
			Item.SymbolArray = new int[] { SymbolIndex, SymbolIndex + 1, SymbolIndex + 2, SymbolIndex, SymbolIndex + 3, SymbolIndex, SymbolIndex + 4 };
			Item.MoveRange = new Padding(32767, Range, 32767, Range);
			if (this.UseVertical)
			{
				Item.FieldBorder = new Padding(3, 4, 4, 3);
				Item.Height = Size;
			}
			else
			{
				Item.FieldBorder = new Padding(4, 3, 3, 4);
				Item.Width = Size;
			}
			this.MyItemList.Add(Item);
			return Item;
		}
		//
		//鼠标移动[MouseMove]
		//
		public bool MouseMove(Point Location)
		{
			// Returns true only when the pointer was already over the bar before this call. It
			// returns false on first entry, when outside the bar, or when the bar is disabled, so
			// the caller can tell entry from continued hovering.
			if (this.Enabled == false) return false;
			if (this.MouseOver(Location, this.MyRect) == false)
			{//不在
				this.MouseLeave();
				return false;
			}
			TDToolBarItem HoverItem = this.MyHoverItem;
			TDToolBarItem MouseItem = null;
			// Converts to bar-relative coordinates so they can be compared directly with the item
			// offsets set by Update.
			int MouseX = Location.X - this.MyRect.X;
			int MouseY = Location.Y - this.MyRect.Y;
			TDToolBarItemField MouseField;

			if (this.UseVertical)
			{
				foreach (TDToolBarItem Item in this.MyItemList)
				{
					if (Item.Visible == false) continue;
					// The first visible item whose span contains the pointer wins. A point beyond
					// the last item leaves MouseItem null, which counts as hovering nothing.
					if (MouseY >= Item.PosY && MouseY < Item.PosY + Item.Height)
					{
						MouseItem = Item;
						break;
					}
				}
				MouseField = this.GetFieldV(MouseItem, MouseX, MouseY);
				// When nothing has changed, repainting is skipped. On first entry the cursor and
				// tip are still pushed once, because MyMouseOver was false.
				if (this.MyHoverItem == MouseItem && this.MyHoverItemField == MouseField)
				{//条目和字段都没有发生改变
					if (this.MyMouseOver) return true;
					this.MyMouseOver = true;
					this.SetCursor();
					this.SetTipText();
					return false;
				}
				else//条目或字段发生了改变
				{
					// The hover is reassigned before either item is redrawn, so the old item draws
					// in its normal look and the new one in its hover look.
					this.MyHoverItem = MouseItem;
					this.MyHoverItemField = MouseField;
					//更新焦点条目
					if (HoverItem != null && HoverItem.Enabled)
					{
						this.DrawItemV(true, HoverItem, this.MyRect.X - this.MySurfacePos.X, this.MyRect.Y - this.MySurfacePos.Y + HoverItem.PosY);
					}
					//更新控件条目
					if (MouseItem != null && MouseItem.Enabled)
					{
						this.DrawItemV(true, MouseItem, this.MyRect.X - this.MySurfacePos.X, this.MyRect.Y - this.MySurfacePos.Y + MouseItem.PosY);
					}
				}
			}
			else
			{
				foreach (TDToolBarItem Item in this.MyItemList)
				{
					if (Item.Visible == false) continue;
					if (MouseX >= Item.PosX && MouseX < Item.PosX + Item.Width)
					{
						MouseItem = Item;
						break;
					}
				}
				MouseField = this.GetFieldH(MouseItem, MouseX, MouseY);
				if (this.MyHoverItem == MouseItem && this.MyHoverItemField == MouseField)
				{//条目和字段都没有发生改变
					if (this.MyMouseOver) return true;
					this.MyMouseOver = true;
					this.SetCursor();
					this.SetTipText();
					return false;
				}
				else//条目或字段发生了改变
				{
					this.MyHoverItem = MouseItem;
					this.MyHoverItemField = MouseField;
					//更新焦点条目
					if (HoverItem != null && HoverItem.Enabled)
					{
						this.DrawItemH(true, HoverItem, this.MyRect.X - this.MySurfacePos.X + HoverItem.PosX, this.MyRect.Y - this.MySurfacePos.Y);
					}
					//更新控件条目
					if (MouseItem != null && MouseItem.Enabled)
					{
						this.DrawItemH(true, MouseItem, this.MyRect.X - this.MySurfacePos.X + MouseItem.PosX, this.MyRect.Y - this.MySurfacePos.Y);
					}
				}
			}
			// Reached only when the item or field changed. The cursor and tip follow the new
			// hover, and the host is told to present the redrawn cells.
			this.SetCursor();
			this.SetTipText();
			if (this.PaintEvent != null) this.PaintEvent(this);
			if (this.MyMouseOver) return true;
			this.MyMouseOver = true;
			return false;
		}
		//
		//鼠标移动[MouseMove]
		//
		public bool MouseMoveDown(Point Location)
		{
			if (this.Enabled == false) return false;
			// Only acts during a press. The Location argument is replaced below by the screen
			// cursor position, because the drag anchor is in screen coordinates.
			if (this.MyMouseDown == false) return false;
			if (this.MyHoverItem != null && this.MyHoverItem.Enabled)
			{//悬停不为null
				switch (this.MyHoverItem.ItemType)
				{
					case TDToolBarItemType.Empty: return true;
					case TDToolBarItemType.Button: return true;
					case TDToolBarItemType.Move:
						{
							Location = Cursor.Position;
							// Thresholds are tested in the order left, top, right, bottom, and
							// only the first one exceeded fires. With anchor (100,100), Range 5
							// and cursor (94,103), 94 < 95 triggers Left and the vertical offset
							// is ignored.
							if (Location.X < this.MyMouseLocation.X - this.MyHoverItem.MoveRange.Left)
							{
								this.SetMoveFieldEvent(new Point(-1, 0), TDToolBar.MoveField_Left);
							}
							else if (Location.Y < this.MyMouseLocation.Y - this.MyHoverItem.MoveRange.Top)
							{
								this.SetMoveFieldEvent(new Point(0, -1), TDToolBar.MoveField_Top);
							}
							else if (Location.X > this.MyMouseLocation.X + this.MyHoverItem.MoveRange.Right)
							{
								this.SetMoveFieldEvent(new Point(1, 0), TDToolBar.MoveField_Right);
							}
							else if (Location.Y > this.MyMouseLocation.Y + this.MyHoverItem.MoveRange.Bottom)
							{
								this.SetMoveFieldEvent(new Point(0, 1), TDToolBar.MoveField_Bottom);
							}
							else
							{
								// Still within range, so nothing is redrawn and no paint is
								// requested.
								return true;
							}
						}
						break;
				}
				if (this.PaintEvent != null) this.PaintEvent(this);
			}
			return true;
		}
		//
		//鼠标离开[MouseLeave]
		//
		public bool MouseLeave()
		{
			if (this.Enabled == false) return false;
			// A second call after leaving is a no-op returning false, because MouseMove calls this
			// on every move outside the bar.
			if (this.MyMouseOver == false) return false;
			this.MyMouseOver = false;
			if (this.MyHoverItem == null) return true;
			TDTipWindow.HideTip();
			// Only an enabled item needs its hover look erased. A disabled item is simply dropped
			// from the hover below.
			if (this.MyHoverItem != null && this.MyHoverItem.Enabled)
			{//焦点不为null
				TDToolBarItem Item = this.MyHoverItem;
				this.MyHoverItem = null;
				this.MyHoverItemField = TDToolBarItemField.Nothing;
				if (this.UseVertical)
				{
					this.DrawItemV(true, Item, this.MyRect.X - this.MySurfacePos.X, this.MyRect.Y - this.MySurfacePos.Y + Item.PosY);
				}
				else
				{
					this.DrawItemH(true, Item, this.MyRect.X - this.MySurfacePos.X + Item.PosX, this.MyRect.Y - this.MySurfacePos.Y);
				}
				if (this.PaintEvent != null) this.PaintEvent(this);
				return true;
			}
			this.MyHoverItem = null;
			this.MyHoverItemField = TDToolBarItemField.Nothing;
			return true;
		}
		//
		//鼠标按下[MouseDown]
		//
		public bool MouseDown(Point Location)
		{
			if (this.Enabled == false) return false;
			if (this.MyMouseOver == false) return false;
			// The press flag is set even over empty space, so MouseUp later returns true and
			// clears it.
			this.MyMouseDown = true;
			if (this.MyHoverItem != null)
			{
				// Any tip is cleared on press by sending the null-text form.
				if (this.TipTextEvent != null) this.TipTextEvent(null, 0, 0, 0, 0);
				if (this.MyHoverItem.Enabled)
				{
					switch (this.MyHoverItem.ItemType)
					{
						case TDToolBarItemType.Empty: return true;
						case TDToolBarItemType.Button:
							{
								if (this.MyHoverItem.Toggle)
								{
									// Selected flips before ButtonPressEvent fires, so the handler
									// sees the new state.
									this.MyHoverItem.Selected = this.MyHoverItem.Selected ? false : true;
								}
								if (this.ButtonPressEvent != null)
								{
									this.ButtonPressEvent(true, this.MyHoverItem);
								}
								if (this.UseVertical)
								{
									this.DrawButtonV(true, this.MyHoverItem, this.MyRect.X - this.MySurfacePos.X, this.MyRect.Y - this.MySurfacePos.Y + this.MyHoverItem.PosY);
								}
								else
								{
									this.DrawButtonH(true, this.MyHoverItem, this.MyRect.X - this.MySurfacePos.X + this.MyHoverItem.PosX, this.MyRect.Y - this.MySurfacePos.Y);
								}
							}
							break;
						case TDToolBarItemType.Move:
							{
								// MoveField_Down makes the hover draw use the pressed symbol at
								// SymbolArray[2].
								this.MyHoverItem.MoveIndex = TDToolBar.MoveField_Down;
								if (this.ButtonPressEvent != null)
								{
									this.ButtonPressEvent(true, this.MyHoverItem);
								}
								if (this.UseVertical)
								{
									this.DrawMoveFieldV(true, this.MyHoverItem, this.MyRect.X - this.MySurfacePos.X, this.MyRect.Y - this.MySurfacePos.Y + this.MyHoverItem.PosY);
								}
								else
								{
									this.DrawMoveFieldH(true, this.MyHoverItem, this.MyRect.X - this.MySurfacePos.X + this.MyHoverItem.PosX, this.MyRect.Y - this.MySurfacePos.Y);
								}
								// Cursor.Current is swapped for the TDSymbolCursors.Hide cursor,
								// and the screen position is recorded as the anchor that
								// MouseMoveDown measures against and snaps back to.
								Cursor.Current = TDSymbolCursors.Hide;
								this.MyMouseLocation = Cursor.Position;
							}
							break;
					}
					if (this.PaintEvent != null) this.PaintEvent(this);
				}
			}
			return true;
		}
		//
		//鼠标弹起[MouseUp]
		//
		public bool MouseUp(Point Location)
		{
			if (this.MyMouseDown == false) return false;
			// The press flag is cleared before the Enabled check, so disabling the bar during a
			// press cannot leave it stuck.
			this.MyMouseDown = false;
			if (this.Enabled == false) return false;
			if (this.MyHoverItem != null && this.MyHoverItem.Enabled)
			{//焦点不为null
				switch (this.MyHoverItem.ItemType)
				{
					case TDToolBarItemType.Empty: return true;
					case TDToolBarItemType.Button:
						{
							if (this.ButtonPressEvent != null)
							{
								this.ButtonPressEvent(false, this.MyHoverItem);
							}
							// The ButtonPressEvent handler can reach back into this toolbar, for
							// example through MouseLeave, and clear the hover item. In that case
							// there is nothing left to redraw.
							if (this.MyHoverItem == null) return true;
							if (this.UseVertical)
							{
								this.DrawButtonV(true, this.MyHoverItem, this.MyRect.X - this.MySurfacePos.X, this.MyRect.Y - this.MySurfacePos.Y + this.MyHoverItem.PosY);
							}
							else
							{
								this.DrawButtonH(true, this.MyHoverItem, this.MyRect.X - this.MySurfacePos.X + this.MyHoverItem.PosX, this.MyRect.Y - this.MySurfacePos.Y);
							}
						}
						break;
					case TDToolBarItemType.Move:
						{
							// Resetting to MoveField_Nothing brings back the plain hover symbol at
							// SymbolArray[1].
							this.MyHoverItem.MoveIndex = TDToolBar.MoveField_Nothing;
							if (this.ButtonPressEvent != null)
							{
								this.ButtonPressEvent(false, this.MyHoverItem);
							}
							if (this.MyHoverItem == null) return true;
							if (this.UseVertical)
							{
								this.DrawMoveFieldV(true, this.MyHoverItem, this.MyRect.X - this.MySurfacePos.X, this.MyRect.Y - this.MySurfacePos.Y + this.MyHoverItem.PosY);
							}
							else
							{
								this.DrawMoveFieldH(true, this.MyHoverItem, this.MyRect.X - this.MySurfacePos.X + this.MyHoverItem.PosX, this.MyRect.Y - this.MySurfacePos.Y);
							}
							// Returns the cursor to the anchor and shows the hand cursor again.
							Cursor.Position = this.MyMouseLocation;
							Cursor.Current = Cursors.Hand;
						}
						break;
				}
				if (this.PaintEvent != null) this.PaintEvent(this);
			}
			return true;
		}
		//
		//鼠标滚轮[MouseWheel]
		//
		public bool MouseWheelX(Point Location, int Delta)
		{
			// Wheel input is not acted on. The result reports only whether the bar is enabled.
			if (this.Enabled == false) return false;
			return true;
		}
		public bool MouseWheelY(Point Location, int Delta)
		{
			if (this.Enabled == false) return false;
			return true;
		}
		//
		//绘制工具条[Drawing toolbars]
		//
		public void DrawBar(bool Background)
		{
			// Paints the full bar. Item offsets are accumulated here rather than read from PosX
			// and PosY, so the picture is right even before Update runs.
			if (this.Enabled == false) return;
			if (this.Surface == null) return;
			int PosX = this.MyRect.X - this.MySurfacePos.X;
			int PosY = this.MyRect.Y - this.MySurfacePos.Y;
			if (this.UseVertical)
			{//纵向模式
				// The bar background is painted once for its whole length, so items are drawn with
				// Background false to avoid repainting it cell by cell.
				if (Background)
				{//操作字段背景
					this.Surface.DrawLineYColorArray(PosX, PosY, this.MyRect.Height, this.ColorArray);
				}
				foreach (TDToolBarItem Item in this.MyItemList)
				{
					if (Item.Visible)
					{
						this.DrawItemV(false, Item, PosX, PosY);
						PosY += Item.Height;
					}
				}
			}
			else
			{//横向模式
				if (Background)
				{//操作字段背景
					this.Surface.DrawLineXColorArray(PosX, PosY, this.MyRect.Width, this.ColorArray);
				}
				foreach (TDToolBarItem Item in this.MyItemList)
				{
					if (Item.Visible)
					{
						this.DrawItemH(false, Item, PosX, PosY);
						PosX += Item.Width;
					}
				}
			}
		}
		//
		//更新[Update]
		//
		public void Update()
		{
			// Recomputes each visible item's offset from the start of the bar. Call it after
			// adding items or changing Visible or sizes, because hit-testing, tips and single-item
			// redraws read these offsets.
			if (this.UseVertical)
			{//纵向模式
				int PosY = 0;
				foreach (TDToolBarItem Item in this.MyItemList)
				{
					// Hidden items keep their old offset and take no space. The hit tests skip
					// them, so the stale value is never read there.
					if (Item.Visible == false) continue;
					Item.PosY = PosY;
					PosY += Item.Height;
				}
			}
			else
			{//横向模式
				int PosX = 0;
				foreach (TDToolBarItem Item in this.MyItemList)
				{
					if (Item.Visible == false) continue;
					Item.PosX = PosX;
					PosX += Item.Width;
				}
			}
		}
	}
}
