/*
 * Implements a scrollable multi-column list drawn on a TD surface: a header row of TDColumnItem
 * columns above TDRowItem rows, where each row's ItemList holds one TDRowSubItem per column. When
 * the mouse moves, the pointer is resolved to a column, row and cell, cached in the My* hover
 * fields and turned into a TDColumnActionType. The press, drag and release handlers act on that
 * type to sort, resize, select, range-select, move or edit, raising the matching events. Layout is
 * cached, so after changing columns, rows or widths callers must run UpdateList before painting.
 * Cell editing places one shared TDValueControl child over the cell.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using TDDraw;
using TDMedia;

namespace TDDrawUser
{
	/// <summary>
	/// Serves as its own IComparer, so MyRowList.Sort(this) orders rows by the text of the current
	/// sort column. Enumerating the control walks MyRowList through a TDRowEnumerator.
	/// </summary>
	public class TDColumnControl : TDScrollControl, IComparer<TDRowItem>, IEnumerable<TDRowItem>
	{
		/// <summary>
		/// Shared by SelectEvent, ClickEvent and ToggleSelectEvent. Down is true when raised from
		/// mouse-down and false from mouse-up. The indexes and items are the hovered row and column
		/// cached at that moment.
		/// </summary>
		public delegate void ClickHandler(TDColumnControl Control, bool Down, MouseButtons Button, int RowIndex, TDRowItem RowItem, int SubIndex, TDRowSubItem SubItem);

		/// <summary>
		/// Raised for header clicks. Down is true on press and false on release; by the time of the
		/// release, a selectable column has already toggled its Selected flag.
		/// </summary>
		public delegate void ColumnHandler(TDColumnControl Control, bool Down, MouseButtons Button, int ColumnIndex, TDColumnItem Item);

		/// <summary>
		/// Shared by the drag enter, over and drop events. The row and cell arguments are the ones
		/// last resolved by MouseHover, which can be -1 or null when the pointer is over the header
		/// or below the last row.
		/// </summary>
		public delegate void DragHandler(TDColumnControl Control, int RowIndex, TDRowItem RowItem, int SubIndex, TDRowSubItem SubItem, DragEventArgs Args);

		public delegate void DragLeaveHandler(TDColumnControl Control);

		public delegate void EditBeginHandler(TDColumnControl Control, TDValueArgs Args, int RowIndex, TDRowItem RowItem, int SubIndex, TDRowSubItem SubItem);

		public delegate void EditEndHandler(TDColumnControl Control, object Value, int RowIndex, TDRowItem RowItem, int SubIndex, TDRowSubItem SubItem);

		/// <summary>
		/// Raised from the value control's change notification. A handler sets Error to true to
		/// reject the value, and the flag travels back to the value control through the ref
		/// parameter.
		/// </summary>
		public delegate void EditHandler(TDColumnControl Control, object Value, ref bool Error, int RowIndex, TDRowItem RowItem, int SubIndex, TDRowSubItem SubItem);

		public delegate void MoveBeginHandler(TDColumnControl Control, MouseButtons Button, int RowIndex, TDRowItem RowItem, int SubIndex, TDRowSubItem SubItem);

		public delegate void MoveHandler(TDColumnControl Control, MouseButtons Button, TDRowItem MoveItem, int RowIndex, TDRowItem RowItem, int SubIndex, TDRowSubItem SubItem);

		/// <summary>
		/// Count is the number of entries in the selection list when raised. It is 0 right after a
		/// press cleared the selection or began a range selection.
		/// </summary>
		public delegate void MultiHandler(TDColumnControl Control, bool Down, MouseButtons Button, int Count);

		/// <summary>
		/// Receives the live row list after it has been reversed by a click on the already-sorted
		/// column. Through ReverseRowList(bool, int) it replaces the built-in re-sort instead.
		/// </summary>
		public delegate void ReverseHandler(TDColumnControl Control, int ColumnIndex, List<TDRowItem> RowList);

		/// <summary>
		/// A handler that orders RowList itself must set UserSort to true. If it is left false, the
		/// control sorts with its own Compare after the handler returns.
		/// </summary>
		public delegate void SortHandler(TDColumnControl Control, ref bool UserSort, int ColumnIndex, List<TDRowItem> RowList);

		public event ColumnHandler ColumnClickEvent;

		public event ClickHandler SelectEvent;

		public event ClickHandler ClickEvent;

		public event ClickHandler ToggleSelectEvent;

		public event MultiHandler MultiSelectEvent;

		public event EditBeginHandler EditBeginEvent;

		public event EditHandler EditEvent;

		public event EditEndHandler EditEndEvent;

		public event SortHandler SortEvent;

		public event ReverseHandler ReverseEvent;

		public event MoveBeginHandler MoveBeginEvent;

		/// <summary>
		/// Raised each time the hovered row or column changes while a move drag is held, including
		/// when auto-scrolling moves rows under a still pointer.
		/// </summary>
		public event MoveHandler MoveEvent;

		/// <summary>
		/// Raised once on mouse-up at the end of a move drag, with the grabbed row and the row and
		/// cell under the pointer at release.
		/// </summary>
		public event MoveHandler MoveEndEvent;

		public event DragHandler DragEnterEvent;

		public event DragHandler DragOverEvent;

		public event DragHandler DragDropEvent;

		public event DragLeaveHandler DragLeaveEvent;

		protected static TDDrawImage MyDefaultSymbolImage;

		/// <summary>
		/// All rows in display order. Row i occupies y = MyColumnHeight + i * MyRowHeight -
		/// ScrollPosY in client coordinates.
		/// </summary>
		protected List<TDRowItem> MyRowList;

		/// <summary>
		/// Selected rows. Most methods update this list together with each row's Selected flag.
		/// During a drag range selection only the flags change, and mouse-up rebuilds the list from
		/// them.
		/// </summary>
		protected List<TDRowItem> MyRowSelectList;

		protected List<TDColumnItem> MyColumnList;

		/// <summary>
		/// When true, a plain row select or toggle first clears the other selected rows. When
		/// false, clicks add to or toggle within the existing selection.
		/// </summary>
		protected bool MyUseMultiUnselected;

		/// <summary>
		/// When true, pressing on empty space keeps the current selection instead of clearing it.
		/// </summary>
		protected bool MyUseNoUnselected;

		protected bool MyColumnSizeable;

		protected bool MyColumnSortable;

		/// <summary>
		/// Hovered column, row and cell cached by OnClientMouseMove and MouseHover. They are null,
		/// and the indexes -1, when the pointer is not over one.
		/// </summary>
		protected TDColumnItem MyColumnItem;

		protected TDRowItem MyRowItem;

		protected TDRowSubItem MySubItem;

		/// <summary>
		/// Target of the open cell editor. A non-null MyEditItem is the test used everywhere for
		/// whether the editor is open.
		/// </summary>
		protected TDRowItem MyEditRowItem;

		protected TDRowSubItem MyEditItem;

		protected int MyEditColumnIndex;

		protected int MyEditRowIndex;

		/// <summary>
		/// Row grabbed at the start of a move drag. DoDragDrop clears it, so a MoveBeginEvent
		/// handler that starts a drag-and-drop makes the press handler stop before starting
		/// auto-scroll.
		/// </summary>
		protected TDRowItem MyMoveRowItem;

		protected MouseButtons MyMoveButton;

		protected int MyColumnHeight;

		protected int MyColumnIndex;

		/// <summary>
		/// Pixel tolerance on each side of a column border within which the pointer grabs that
		/// border for resizing.
		/// </summary>
		protected int MyColumnSizeDistance;

		/// <summary>
		/// Column the rows are sorted by, or -1 when unsorted. Compare indexes ItemList with it, so
		/// it must be valid whenever Sort(this) runs.
		/// </summary>
		protected int MyColumnSortIndex;

		/// <summary>
		/// Column indexes tried in order to break ties in Compare when the sort column's texts are
		/// equal.
		/// </summary>
		protected int[] MyColumnSortDefaultArray;

		/// <summary>
		/// Visible column range, from begin inclusive to end exclusive, computed by
		/// SetListColumnIndex.
		/// </summary>
		protected int MyColumnBeginIndex;

		protected int MyColumnEndIndex;

		protected Padding MyColumnTextPadding;

		protected uint MyColumnTextColor;

		protected uint MyColumnTextDisableColor;

		protected uint MyColumnBorderColor;

		/// <summary>
		/// Header background colors built by CreateRoundColor for the current MyColumnHeight. They
		/// must be rebuilt whenever the header height changes.
		/// </summary>
		protected uint[] MyColumnColorArray;

		/// <summary>
		/// Icon strip read in frames that are MyColumnImageRect.Width wide. Frames 0 and 1 show the
		/// sorted column, chosen by Unsort. Frame 2 marks a sortable column, and frames 3 and 4
		/// show unselected and selected checkable state. ImageIndex and ImageIndex + 1 give a
		/// custom column image when enabled and disabled.
		/// </summary>
		protected TDDrawImage MyColumnImage;

		protected Rectangle MyColumnImageRect;

		protected int MyRowHeight;

		protected int MyRowIndex;

		/// <summary>
		/// Visible row range, from begin inclusive to end exclusive, computed by SetListRowIndex
		/// from the scroll position.
		/// </summary>
		protected int MyRowBeginIndex;

		protected int MyRowEndIndex;

		/// <summary>
		/// Anchor row and current far end of a drag range selection. Both are -1 when no range drag
		/// is active.
		/// </summary>
		protected int MyRowSelectBeginIndex;

		protected int MyRowSelectEndIndex;

		/// <summary>
		/// Grid line thickness. A value of 1 draws single-pixel lines; larger values fill
		/// rectangles centred on each border.
		/// </summary>
		protected int MyRowBorderSize;

		/// <summary>
		/// What the next press will do. OnClientMouseMove chooses it from the header state or the
		/// hovered cell's ActionType, and the press, drag and release handlers switch on it.
		/// </summary>
		protected TDColumnActionType MyActionType;

		protected TDDrawFont MyFont;

		protected Padding MyTextPadding;

		protected uint MyTextColor;

		protected uint MyTextDisableColor;

		protected uint MyBackColor;

		protected uint MyHoverColor;

		protected uint MyHoverCombineColor;

		protected uint MySelectColor;

		protected uint MySelectCombineColor;

		protected uint MyBorderColor;

		protected uint MyDisableColor;

		protected uint MyEditBackColor;

		protected TDDrawMode MyImageStripMode;

		protected TDDrawImage MyImageStrip;

		protected Rectangle MyImageStripRect;

		protected TDDrawMode MyImageMode;

		protected System.Drawing.Point MyImageLocation;

		/// <summary>
		/// Offset captured at the start of a column resize. Adding it to the current mouse X gives
		/// the new width, so the border follows the pointer.
		/// </summary>
		protected int MyMouseRefPosX;

		protected TDValueControl MyValueControl;

		/// <summary>
		/// Last drag effect seen by OnClientDragFeedback and whether default cursors were chosen
		/// for it. Feedback repeated with the same effect reuses the choice.
		/// </summary>
		protected DragDropEffects MyDragEffects;

		protected bool MyDragUseDefaultCursors;

		protected TDTipItem MyTipItem;

		/// <summary>
		/// Text of the tip currently shown, or null. Hiding is skipped when no tip is up.
		/// </summary>
		protected string MyTipText;

		/// <summary>
		/// Left edge in client coordinates and width of the last column walked by
		/// GetRowSubItemIndex. The tooltip is placed over this header cell.
		/// </summary>
		protected int MyColumnPosX;

		protected int MyColumnWidth;

		public bool Enabled
		{
			get
			{
				return MyEnabled;
			}
			set
			{
				MyEnabled = value;
			}
		}

		public bool UseMultiUnselected
		{
			get
			{
				return MyUseMultiUnselected;
			}
			set
			{
				MyUseMultiUnselected = value;
			}
		}

		public bool UseNoUnselected
		{
			get
			{
				return MyUseNoUnselected;
			}
			set
			{
				MyUseNoUnselected = value;
			}
		}

		public uint BackColor
		{
			get
			{
				return MyBackColor;
			}
			set
			{
				MyBackColor = value;
			}
		}

		public uint BorderColor
		{
			get
			{
				return MyBorderColor;
			}
			set
			{
				MyBorderColor = value;
			}
		}

		public uint EditBackColor
		{
			get
			{
				return MyEditBackColor;
			}
			set
			{
				MyEditBackColor = value;
			}
		}

		public uint HoverColor
		{
			get
			{
				return MyHoverColor;
			}
			set
			{
				MyHoverColor = value;
			}
		}

		public uint HoverCombineColor
		{
			get
			{
				return MyHoverCombineColor;
			}
			set
			{
				MyHoverCombineColor = value;
			}
		}

		public uint SelectColor
		{
			get
			{
				return MySelectColor;
			}
			set
			{
				MySelectColor = value;
			}
		}

		public uint SelectCombineColor
		{
			get
			{
				return MySelectCombineColor;
			}
			set
			{
				MySelectCombineColor = value;
			}
		}

		public uint TextColor
		{
			get
			{
				return MyTextColor;
			}
			set
			{
				MyTextColor = value;
			}
		}

		public uint TextDisableColor
		{
			get
			{
				return MyTextDisableColor;
			}
			set
			{
				MyTextDisableColor = value;
			}
		}

		public uint DisableColor
		{
			get
			{
				return MyDisableColor;
			}
			set
			{
				MyDisableColor = value;
			}
		}

		public TDDrawFont Font
		{
			get
			{
				return MyFont;
			}
			// The value must not be null, since its Height is read at once. Row and header heights
			// are derived from it. For example, font height 16 with vertical text padding 8 gives
			// rows 24 high. The header icon rectangle, scroll margins and scroll steps are
			// rebuilt, every column and cell text width is remeasured, and the header colors are
			// reset to the built-in set.
			set
			{
				int iconSize = TDGlobalSetting.ZoomInt32(16);
				int margin = TDGlobalSetting.ZoomInt32(10);
				MyFont = value;
				MyRowHeight = MyFont.Height + MyTextPadding.Vertical;
				MyColumnHeight = MyFont.Height + MyColumnTextPadding.Vertical;
				// Centres the zoomed icon vertically in the header. For example, a header 28 high
				// with a 16 pixel icon gives y = (28 - 16 + 1) / 2 = 6.
				MyColumnImageRect = new Rectangle(TDGlobalSetting.ZoomInt32(5), (MyColumnHeight - iconSize + 1) / 2, iconSize, iconSize);
				MyAutoScrollMargin = new Padding(margin, MyColumnHeight + margin, margin, margin);
				ButtonStepX = MyFont.AveCharWidth;
				ButtonStepY = MyRowHeight;
				WheelStepX = MyFont.AveCharWidth;
				WheelStepY = MyRowHeight;
				SetListTextWidth();
				MyColumnColorArray = CreateRoundColor(MyColumnHeight, 0.5, 0.6, GetColorS(4294243572u), GetColorS(uint.MaxValue), GetColorS(4294506744u), GetColorS(4293585642u));
			}
		}

		public object Tag
		{
			get;
			set;
		}

		public Cursor Cursor
		{
			get
			{
				return MyDevice.Cursor;
			}
			set
			{
				MyDevice.Cursor = value;
			}
		}

		public Cursor DragCursorNone
		{
			get;
			set;
		}

		public Cursor DragCursorOK
		{
			get;
			set;
		}

		public Padding TextPadding
		{
			get
			{
				return MyTextPadding;
			}
			set
			{
				// Only the row height and vertical scroll steps follow the new padding. The header
				// height keeps its current value.
				MyTextPadding = value;
				MyRowHeight = MyFont.Height + MyTextPadding.Vertical;
				ButtonStepY = MyRowHeight;
				WheelStepY = MyRowHeight;
			}
		}

		public TDDrawMode ImageStripMode
		{
			get
			{
				return MyImageStripMode;
			}
			set
			{
				MyImageStripMode = value;
			}
		}

		public TDDrawImage ImageStrip
		{
			get
			{
				return MyImageStrip;
			}
			set
			{
				MyImageStrip = value;
			}
		}

		public Rectangle ImageStripRect
		{
			get
			{
				return MyImageStripRect;
			}
			set
			{
				MyImageStripRect = value;
			}
		}

		public TDDrawMode ImageMode
		{
			get
			{
				return MyImageMode;
			}
			set
			{
				MyImageMode = value;
			}
		}

		public System.Drawing.Point ImageLocation
		{
			get
			{
				return MyImageLocation;
			}
			set
			{
				MyImageLocation = value;
			}
		}

		public int RowHeight
		{
			get
			{
				return MyRowHeight;
			}
			set
			{
				// The height is clamped to at least 10. The spare space is then split into top and
				// bottom text padding, with any odd pixel at the top. For example, height 24 with
				// font 15 gives top (24 - 15 + 1) / 2 = 5 and bottom 24 - 15 - 5 = 4.
				if (value < 10)
				{
					value = 10;
				}
				MyRowHeight = value;
				MyTextPadding.Top = (value - MyFont.Height + 1) / 2;
				if (MyTextPadding.Top < 0)
				{
					MyTextPadding.Top = 0;
				}
				MyTextPadding.Bottom = MyRowHeight - MyFont.Height - MyTextPadding.Top;
			}
		}

		public int RowCount
		{
			get
			{
				return MyRowList.Count;
			}
		}

		public List<TDRowItem> RowSelectList
		{
			get
			{
				// Returns the live list, not a copy, so changes by the caller bypass the rows'
				// Selected flags.
				return MyRowSelectList;
			}
		}

		public int RowSelectCount
		{
			get
			{
				return MyRowSelectList.Count;
			}
		}

		public int RowBeginIndex
		{
			get
			{
				return MyRowBeginIndex;
			}
		}

		public TDRowItem RowSelectItem
		{
			get
			{
				// Yields a row only when exactly one row is selected, and null for none or
				// several.
				if (MyRowSelectList.Count != 1)
				{
					return null;
				}
				return MyRowSelectList[0];
			}
		}

		public TDRowItem EditRowItem
		{
			get
			{
				return MyEditRowItem;
			}
		}

		public TDRowSubItem EditRowSubItem
		{
			get
			{
				return MyEditItem;
			}
		}

		public int EditColumnIndex
		{
			get
			{
				return MyEditColumnIndex;
			}
		}

		public Padding ColumnTextPadding
		{
			get
			{
				return MyColumnTextPadding;
			}
			set
			{
				MyColumnTextPadding = value;
				MyColumnHeight = MyFont.Height + MyColumnTextPadding.Vertical;
				MyColumnImageRect = new Rectangle(5, (MyColumnHeight - 16) / 2, 16, 16);
				MyAutoScrollMargin = new Padding(10, MyColumnHeight + 10, 10, 10);
			}
		}

		public int ColumnSortIndex
		{
			get
			{
				return MyColumnSortIndex;
			}
			set
			{
				// Assigning sorts at once through SortRowList. An out-of-range value only resets
				// the index to -1 and leaves the row order as it is.
				SortRowList(value);
			}
		}

		public bool ColumnUnsort
		{
			get
			{
				if (MyColumnSortIndex < 0 || MyColumnSortIndex >= MyColumnList.Count)
				{
					return false;
				}
				return MyColumnList[MyColumnSortIndex].Unsort;
			}
			set
			{
				// Reverses the rows only when the direction actually changes, so the row order
				// stays in step with the Unsort flag of the sort column.
				if (MyColumnSortIndex >= 0 && MyColumnSortIndex < MyColumnList.Count && MyColumnList[MyColumnSortIndex].Unsort != value)
				{
					MyColumnList[MyColumnSortIndex].Unsort = !MyColumnList[MyColumnSortIndex].Unsort;
					MyRowList.Reverse();
				}
			}
		}

		public int ColumnWidth
		{
			get
			{
				// Total content width, the sum of all column widths. The stretching of the last
				// column at paint time is not included.
				int width = 0;
				for (int i = 0; i < MyColumnList.Count; i++)
				{
					width += MyColumnList[i].Width;
				}
				return width;
			}
		}

		public int ColumnHeight
		{
			get
			{
				return MyColumnHeight;
			}
			set
			{
				// The height is clamped to at least 10, the icon is centred, and the spare height
				// is split into header text padding. For example, height 30 with font 16 gives top
				// (30 - 16 + 1) / 2 = 7 and bottom 30 - 16 - 7 = 7. The scroll margin and header
				// colors are rebuilt for the new height.
				if (value < 10)
				{
					value = 10;
				}
				int iconSize = TDGlobalSetting.ZoomInt32(16);
				int margin = TDGlobalSetting.ZoomInt32(10);
				MyColumnHeight = value;
				MyColumnImageRect = new Rectangle(TDGlobalSetting.ZoomInt32(5), (MyColumnHeight - iconSize) / 2, iconSize, iconSize);
				MyColumnTextPadding.Top = (value - MyFont.Height + 1) / 2;
				if (MyColumnTextPadding.Top < 0)
				{
					MyColumnTextPadding.Top = 0;
				}
				MyColumnTextPadding.Bottom = MyColumnHeight - MyFont.Height - MyColumnTextPadding.Top;
				MyAutoScrollMargin = new Padding(margin, MyColumnHeight + margin, margin, margin);
				MyColumnColorArray = CreateRoundColor(MyColumnHeight, 0.5, 0.6, GetColorS(4294243572u), GetColorS(uint.MaxValue), GetColorS(4294506744u), GetColorS(4293585642u));
			}
		}

		public int[] ColumnSortDefaultArray
		{
			get
			{
				return MyColumnSortDefaultArray;
			}
			set
			{
				MyColumnSortDefaultArray = value;
			}
		}

		public int ColumnCount
		{
			get
			{
				return MyColumnList.Count;
			}
		}

		public int ColumnBeginIndex
		{
			get
			{
				return MyColumnBeginIndex;
			}
		}

		public uint ColumnTextColor
		{
			get
			{
				return MyColumnTextColor;
			}
			set
			{
				MyColumnTextColor = value;
			}
		}

		public uint ColumnTextDisableColor
		{
			get
			{
				return MyColumnTextDisableColor;
			}
			set
			{
				MyColumnTextDisableColor = value;
			}
		}

		public uint ColumnBorderColor
		{
			get
			{
				return MyColumnBorderColor;
			}
			set
			{
				MyColumnBorderColor = value;
			}
		}

		public TDDrawImage ColumnImage
		{
			get
			{
				return MyColumnImage;
			}
			set
			{
				MyColumnImage = value;
			}
		}

		public Rectangle ColumnImageRect
		{
			get
			{
				return MyColumnImageRect;
			}
		}

		public int Index { get; set; }

		static TDColumnControl()
		{
			// Loads the size-matched symbol strip once. Every instance shares it as its default
			// MyColumnImage.
			MyDefaultSymbolImage = TDGlobalSetting.ZoomImage(Properties.Resources.ImageColumnControlSmall, Properties.Resources.ImageColumnControlMiddle, Properties.Resources.ImageColumnControlLarge, 16, 16);
		}

        public TDColumnControl()
        {
            // Both paddings are set before Font is assigned, because the Font setter reads them to
            // derive the row and header heights. The -1 indexes mean nothing is hovered, sorted or
            // anchored yet.
            MyEnabled = true;
            MyUseMultiUnselected = true;
            MyBackColor = uint.MaxValue;
            MyHoverColor = 4293980400u;
            MyHoverCombineColor = 4292927712u;
            MySelectColor = 4292927712u;
            MySelectCombineColor = 4290822336u;
            MyTextColor = 4278190080u;
            MyTextDisableColor = 4288716960u;
            MyBorderColor = 4293454056u;
            MyDisableColor = 4294638330u;
            MyEditBackColor = 4293984240u;
            MyColumnTextColor = 4278190080u;
            MyColumnTextDisableColor = 4288716960u;
            MyColumnBorderColor = 4293980400u;
            MyImageStripMode = TDDrawMode.Alpha;
            MyImageMode = TDDrawMode.Alpha;
            MyRowList = new List<TDRowItem>();
            MyRowSelectList = new List<TDRowItem>();
            MyColumnList = new List<TDColumnItem>();
            MyTextPadding = TDGlobalSetting.ZoomPadding(10, 4, 10, 4);
            MyColumnTextPadding = TDGlobalSetting.ZoomPadding(10, 6, 10, 6);
            MyColumnSizeDistance = TDGlobalSetting.ZoomInt32(5);
            Font = TDDraw.TDDrawFont.MenuFont;
            MyColumnIndex = -1;
            MyColumnSortIndex = -1;
            MyRowIndex = -1;
            MyRowSelectBeginIndex = -1;
            MyRowBorderSize = TDGlobalSetting.ZoomInt32Min(1);
            MyColumnImage = MyDefaultSymbolImage;
            MyTipItem = new TDTipItem();
        }

		/// <summary>
		/// Forwards every value change, together with the edit target recorded by OpenValueControl,
		/// so a handler can veto the value through Error.
		/// </summary>
		private void ValueControl_Changed(object Value, ref bool Error)
		{
			if (this.EditEvent != null)
			{
				this.EditEvent(this, Value, ref Error, MyEditRowIndex, MyEditRowItem, MyEditColumnIndex, MyEditItem);
			}
		}

		/// <summary>
		/// Called when the editor loses focus. NewValue is true when the value should be committed.
		/// The row and sub-item are captured first, because CloseValueControl clears the fields.
		/// The row and column indexes are not cleared, so they are still valid for the event.
		/// </summary>
		private void ValueControl_LostFocus(bool NewValue, object Value)
		{
			if (NewValue)
			{
				TDRowItem editRowItem = MyEditRowItem;
				TDRowSubItem editItem = MyEditItem;
				CloseValueControl();
				if (this.EditEndEvent != null)
				{
					this.EditEndEvent(this, Value, MyEditRowIndex, editRowItem, MyEditColumnIndex, editItem);
				}
				else
				{
					editItem.Text = Value.ToString();
					editItem.TextWidth = MyFont.GetTextWidth(Value.ToString());
					ColumnAutoSize(MyEditColumnIndex);
					UpdateList();
				}
				// Recomputes hover state now that the editor is gone. A redraw is forced only when
				// the pointer is elsewhere, since otherwise the mouse handling repaints.
				MyDevice.UpdateMouseMove();
				if (MyDevice.MouseControl != this)
				{
					DrawControl();
				}
			}
			else
			{
				CloseValueControl();
				MyDevice.UpdateMouseMove();
				if (MyDevice.MouseControl != this)
				{
					DrawControl();
				}
			}
		}

		private void ValueControl_Paint()
		{
			ClientUpdatePaint();
		}

		/// <summary>
		/// Requires the X positions from SetListColumnPosX. Begin is the last column starting at or
		/// left of the scroll position; end is the first column starting past the right edge, or
		/// the column count. For example, widths 100, 150 and 200 give X 0, 100 and 250. Scrolled
		/// to 120 with client width 200, begin is 1 and end is 3.
		/// </summary>
		protected void SetListColumnIndex()
		{
			int beginX = ScrollPosX;
			int endX = ScrollPosX + ClientWidth;
			for (int i = 0; i < MyColumnList.Count; i++)
			{
				TDColumnItem columnItem = MyColumnList[i];
				if (columnItem.X <= beginX)
				{
					MyColumnBeginIndex = i;
				}
				if (columnItem.X > endX)
				{
					MyColumnEndIndex = i;
					return;
				}
			}
			MyColumnEndIndex = MyColumnList.Count;
		}

		/// <summary>
		/// Stores each column's left edge as the running sum of the widths before it, in content
		/// coordinates.
		/// </summary>
		protected void SetListColumnPosX()
		{
			int posX = 0;
			for (int i = 0; i < MyColumnList.Count; i++)
			{
				TDColumnItem columnItem = MyColumnList[i];
				columnItem.X = posX;
				posX += columnItem.Width;
			}
		}

		/// <summary>
		/// The first visible row is the number of whole rows scrolled past. The end adds one to
		/// cover a partly visible row, and is capped at the row count. For example, scroll 50, row
		/// 20, client 200 and header 24 give begin 2 and end (200 - 24 + 50) / 20 + 1 = 12.
		/// </summary>
		protected void SetListRowIndex()
		{
			MyRowBeginIndex = ScrollPosY / MyRowHeight;
			MyRowEndIndex = (ClientHeight - MyColumnHeight + ScrollPosY) / MyRowHeight + 1;
			if (MyRowEndIndex > MyRowList.Count)
			{
				MyRowEndIndex = MyRowList.Count;
			}
		}

		protected void SetListHeight()
		{
			// Sets only the vertical extent. SetListSize sets both dimensions.
			ScrollMaxY = MyRowList.Count * MyRowHeight + MyColumnHeight;
		}

		/// <summary>
		/// Remeasures column titles and cell texts with the control font. The Font setter calls it
		/// so cached widths match the new font.
		/// </summary>
		protected void SetListTextWidth()
		{
			for (int i = 0; i < MyColumnList.Count; i++)
			{
				TDColumnItem columnItem = MyColumnList[i];
				columnItem.TextWidth = MyFont.GetTextWidth(columnItem.Text);
			}
			for (int i = 0; i < MyRowList.Count; i++)
			{
				TDRowItem rowItem = MyRowList[i];
				if (rowItem.ItemList != null)
				{
					List<TDRowSubItem> itemList = rowItem.ItemList;
					for (int j = 0; j < itemList.Count; j++)
					{
						TDRowSubItem subItem = itemList[j];
						subItem.TextWidth = MyFont.GetTextWidth(subItem.Text);
					}
				}
			}
		}

		protected void SetListSize()
		{
			// With no columns the scroll extent collapses to zero even if rows exist, since
			// nothing can be drawn.
			if (MyColumnList.Count == 0)
			{
				SetScrollMax(0, 0);
				return;
			}
			int width = 0;
			int height = MyRowList.Count * MyRowHeight + MyColumnHeight;
			for (int i = 0; i < MyColumnList.Count; i++)
			{
				width += MyColumnList[i].Width;
			}
			SetScrollMax(width, height);
		}

		/// <summary>
		/// Returns the width a column needs: the wider of its widest cell text plus padding and
		/// SubItemTextPosX, and its title plus header padding plus one icon width each for
		/// sortable, selectable and image. For example, cells up to 80 with padding 20 need 100,
		/// while a sortable title of 60 needs 60 + 20 + 16 = 96, so the result is 100.
		/// </summary>
		protected int GetColumnTextWidth(int Index)
		{
			int textWidth = 0;
			for (int i = 0; i < MyRowList.Count; i++)
			{
				TDRowItem rowItem = MyRowList[i];
				if (rowItem.ItemList != null && rowItem.ItemList.Count > Index)
				{
					TDRowSubItem subItem = rowItem.ItemList[Index];
					if (textWidth < subItem.TextWidth)
					{
						textWidth = subItem.TextWidth;
					}
				}
			}
			textWidth += MyTextPadding.Horizontal + MyColumnList[Index].SubItemTextPosX;
			int columnTextWidth = MyColumnList[Index].TextWidth + MyColumnTextPadding.Horizontal;
			if (MyColumnList[Index].Sortable)
			{
				columnTextWidth += MyColumnImageRect.Width;
			}
			if (MyColumnList[Index].Selectable)
			{
				columnTextWidth += MyColumnImageRect.Width;
			}
			if (MyColumnList[Index].UseImage)
			{
				columnTextWidth += MyColumnImageRect.Width;
			}
			if (textWidth < columnTextWidth)
			{
				textWidth = columnTextWidth;
			}
			return textWidth;
		}

		/// <summary>
		/// Hit-tests the pointer for hover handling. It sets ColumnSizeable when the pointer is
		/// within MyColumnSizeDistance of a resizable border. In that case the row outputs are
		/// reset so the press resizes instead of acting on a cell. Pointers below the last row
		/// return with no column. Pointers right of all columns fall on the last one. Every row's
		/// ItemList is assumed to have an entry per column.
		/// </summary>
		protected void GetRowSubItemIndex(ref bool ColumnSizeable, ref int ColumnIndex, ref TDColumnItem ColumnItem, ref int RowIndex, ref TDRowItem RowItem, ref TDRowSubItem SubItem)
		{
			if (MyColumnList.Count == 0)
			{
				return;
			}
			if (base.MyMouseLocation.Y >= MyColumnHeight)
			{
				// Converts the pointer Y to a row index under the header. For example, Y 74,
				// scroll 40, header 24 and row 20 give (74 + 40 - 24) / 20 = 4.
				RowIndex = (base.MyMouseLocation.Y + ScrollPosY - MyColumnHeight) / MyRowHeight;
				if (RowIndex >= MyRowList.Count)
				{
					return;
				}
				RowItem = MyRowList[RowIndex];
			}
			int posX = -ScrollPosX;
			for (int i = 0; i < MyColumnList.Count; i++)
			{
				// Earlier columns did not match, so X here lies in the first MyColumnSizeDistance
				// pixels of column i. That is the right border of column i - 1, which is grabbed
				// only if that column is sizeable.
				if (i > 0 && base.MyMouseLocation.X < posX + MyColumnSizeDistance)
				{
					ColumnIndex = i - 1;
					ColumnItem = MyColumnList[ColumnIndex];
					if (ColumnItem.Sizeable)
					{
						RowIndex = -1;
						RowItem = null;
						ColumnSizeable = true;
						return;
					}
				}
				// Records this column's screen edge and width before moving on, so ShowTipText can
				// place the tooltip over the matched header cell.
				MyColumnPosX = posX;
				MyColumnWidth = MyColumnList[i].Width;
				posX += MyColumnWidth;
				if (base.MyMouseLocation.X >= posX)
				{
					continue;
				}
				ColumnIndex = i;
				ColumnItem = MyColumnList[i];
				// The last MyColumnSizeDistance pixels inside a column also grab its right border,
				// except for the last column, which stretches to the client edge.
				if (ColumnItem.Sizeable && i < MyColumnList.Count - 1 && base.MyMouseLocation.X > posX - MyColumnSizeDistance)
				{
					RowIndex = -1;
					RowItem = null;
					ColumnSizeable = true;
				}
				else if (RowItem != null)
				{
					SubItem = RowItem.ItemList[i];
				}
				return;
			}
			ColumnIndex = MyColumnList.Count - 1;
			ColumnItem = MyColumnList[ColumnIndex];
			if (RowItem != null)
			{
				SubItem = RowItem.ItemList[ColumnIndex];
			}
		}

		/// <summary>
		/// Variant used by MouseHover during drags, moves and scroll updates. It has no border
		/// detection and returns nothing when the pointer lies outside the client area.
		/// </summary>
		protected void GetRowSubItemIndex(ref int ColumnIndex, ref TDColumnItem ColumnItem, ref int RowIndex, ref TDRowItem RowItem, ref TDRowSubItem SubItem)
		{
			if (MyColumnList.Count == 0)
			{
				return;
			}
			if (base.MyMouseLocation.X < 0 || base.MyMouseLocation.X >= ClientWidth)
			{
				return;
			}
			if (base.MyMouseLocation.Y < 0 || base.MyMouseLocation.Y >= ClientHeight)
			{
				return;
			}
			if (base.MyMouseLocation.Y >= MyColumnHeight)
			{
				RowIndex = (base.MyMouseLocation.Y + ScrollPosY - MyColumnHeight) / MyRowHeight;
				if (RowIndex >= MyRowList.Count)
				{
					return;
				}
				RowItem = MyRowList[RowIndex];
			}
			int posX = -ScrollPosX;
			for (int i = 0; i < MyColumnList.Count; i++)
			{
				posX += MyColumnList[i].Width;
				if (base.MyMouseLocation.X < posX)
				{
					ColumnIndex = i;
					ColumnItem = MyColumnList[i];
					if (RowItem != null)
					{
						SubItem = RowItem.ItemList[i];
					}
					return;
				}
			}
			ColumnIndex = MyColumnList.Count - 1;
			ColumnItem = MyColumnList[ColumnIndex];
			if (RowItem != null)
			{
				SubItem = RowItem.ItemList[ColumnIndex];
			}
		}

		/// <summary>
		/// Extends or shrinks the drag range selection from the anchor to the row under the
		/// pointer, clamped to the list. It returns false when the far end did not move, so the
		/// caller can skip repainting. The anchor row itself is toggled only at mouse-down. For
		/// example, with anchor 5 and end 5, moving to row 8 selects 6 to 8. Moving back to 6
		/// unselects 7 and 8. Moving to 3 unselects 6, then selects 3 and 4.
		/// </summary>
		protected bool SetMultiSelection()
		{
			int index = (ScrollPosY + base.MyMouseLocation.Y - MyColumnHeight) / MyRowHeight;
			if (index < 0)
			{
				index = 0;
			}
			if (index >= MyRowList.Count)
			{
				index = MyRowList.Count - 1;
			}
			if (MyRowSelectEndIndex == index)
			{
				return false;
			}
			if (MyRowSelectBeginIndex > index)
			{
				// The range has crossed to above the anchor, so the rows below the anchor that the
				// range held are unselected before growing upwards.
				if (MyRowSelectBeginIndex < MyRowSelectEndIndex)
				{
					for (int i = MyRowSelectEndIndex; i > MyRowSelectBeginIndex; i--)
					{
						MyRowList[i].Selected = false;
					}
					MyRowSelectEndIndex = MyRowSelectBeginIndex;
				}
				if (MyRowSelectEndIndex < index)
				{
					for (int j = MyRowSelectEndIndex; j < index; j++)
					{
						MyRowList[j].Selected = false;
					}
				}
				else
				{
					for (int k = index; k < MyRowSelectEndIndex; k++)
					{
						MyRowList[k].Selected = true;
					}
				}
			}
			else
			{
				// Mirror case: the range has crossed to below the anchor, so the rows above it are
				// cleared first.
				if (MyRowSelectBeginIndex > MyRowSelectEndIndex)
				{
					for (int l = MyRowSelectEndIndex; l < MyRowSelectBeginIndex; l++)
					{
						MyRowList[l].Selected = false;
					}
					MyRowSelectEndIndex = MyRowSelectBeginIndex;
				}
				if (MyRowSelectEndIndex > index)
				{
					for (int m = MyRowSelectEndIndex; m > index; m--)
					{
						MyRowList[m].Selected = false;
					}
				}
				else
				{
					for (int n = index; n > MyRowSelectEndIndex; n--)
					{
						MyRowList[n].Selected = true;
					}
				}
			}
			MyRowSelectEndIndex = index;
			return true;
		}

		/// <summary>
		/// Positions and opens the shared value control over a cell. It does nothing if the header
		/// plus one row does not fit. The width is the visible part of the column but at least 200,
		/// plus one pixel, and no wider than the client area. The box then shifts left to fit. For
		/// example, client 600, PosX 500 and a column 150 wide give width 201 and PosX 399.
		/// </summary>
		protected void OpenValueControl(int RowIndex, TDRowItem RowItem, int ItemIndex, TDRowSubItem Item, int PosX, int PosY, TDValueArgs Args)
		{
			if (MyColumnHeight + MyRowHeight > ClientHeight)
			{
				return;
			}
			TDColumnItem columnItem = MyColumnList[ItemIndex];
			int width = ClientWidth - PosX;
			if (width > columnItem.Width)
			{
				width = columnItem.Width;
			}
			if (width < 200)
			{
				width = 200;
			}
			width++;
			// Moves the box up one pixel, matching the extra pixel of width and height, so its
			// border overlaps the cell's grid lines.
			PosY--;
			if (width > ClientWidth)
			{
				width = ClientWidth;
			}
			if (width < 20)
			{
				return;
			}
			// The editor is created and wired to the three handlers only on first use. Later edits
			// reuse the same instance.
			if (MyValueControl == null)
			{
				MyValueControl = new TDValueControl();
				MyValueControl.BackColor = MyEditBackColor;
				MyValueControl.BorderColor = MyBorderColor;
				MyValueControl.LostFocusEvent += ValueControl_LostFocus;
				MyValueControl.ChangedEvent += ValueControl_Changed;
				MyValueControl.PaintEvent += ValueControl_Paint;
				MyValueControl.SetButtonVisible(false, false, false, false, false);
			}
			// Mirrors the cell's text padding inside the editor, allowing for its one pixel
			// border, so edited text sits where the cell text was drawn.
			int paddingLeft = columnItem.SubItemTextPosX + MyTextPadding.Left;
			int paddingRight = MyTextPadding.Right + 1;
			int paddingTop = MyTextPadding.Top + 1;
			int paddingBottom = MyRowHeight + 1 - paddingTop - MyFont.Height;
			MyValueControl.BorderPadding = new Padding(1);
			MyValueControl.TextPadding = new Padding(paddingLeft, paddingTop, paddingRight, paddingBottom);
			MyValueControl.Font = ((Item.Font == null) ? MyFont : Item.Font);
			MyValueControl.Height = MyRowHeight + 1;
			if (PosX + width > ClientWidth)
			{
				PosX = ClientWidth - width;
			}
			if (PosX < 0)
			{
				PosX = 0;
			}
			if (PosY < 0)
			{
				PosY = 0;
			}
			// Records the edit target before the editor is initialised. From this point MyEditItem
			// being non-null marks the editor as open.
			MyEditItem = Item;
			MyEditColumnIndex = ItemIndex;
			MyEditRowItem = RowItem;
			MyEditRowIndex = RowIndex;
			MyChildList.Add(MyValueControl);
			MyValueControl.Message(TDDrawMessage.WM_INITIALIZE, MyDevice);
			MyValueControl.Message(TDDrawMessage.WM_SETBOUNDS, new Rectangle(MyDisplayRect.X + PosX, MyDisplayRect.Y + PosY, width, MyRowHeight + 1));
			MyValueControl.SetValue(Args);
			// Focuses plainly when opened programmatically. When a button is still held, the
			// pending mouse event args are passed to SetFocus.
			if (MyMouseButton == MouseButtons.None)
			{
				MyValueControl.SetFocus();
			}
			else
			{
				MyValueControl.SetFocus(MyMouseEventArgs);
			}
		}

		/// <summary>
		/// Does nothing when no edit is open. Otherwise it clears the edit target, detaches the
		/// editor from the child list and resets MyMouseButton before sending WM_INITIALIZE with
		/// null.
		/// </summary>
		protected void CloseValueControl()
		{
			if (MyEditItem == null)
			{
				return;
			}
			MyEditItem = null;
			MyEditRowItem = null;
			MyChildList.Remove(MyValueControl);
			MyMouseButton = MouseButtons.None;
			MyValueControl.Message(TDDrawMessage.WM_INITIALIZE, null);
		}

		/// <summary>
		/// Refreshes the cached hover fields and returns true only when the hovered column or row
		/// item changed. Drag, move and scroll handlers use the result to skip events and redraws
		/// when nothing moved.
		/// </summary>
		protected bool MouseHover()
		{
			int ColumnIndex = -1;
			TDColumnItem ColumnItem = null;
			int RowIndex = -1;
			TDRowItem RowItem = null;
			TDRowSubItem SubItem = null;
			GetRowSubItemIndex(ref ColumnIndex, ref ColumnItem, ref RowIndex, ref RowItem, ref SubItem);
			if (MyColumnItem == ColumnItem && MyRowItem == RowItem)
			{
				return false;
			}
			MyColumnIndex = ColumnIndex;
			MyColumnItem = ColumnItem;
			MyRowIndex = RowIndex;
			MyRowItem = RowItem;
			MySubItem = SubItem;
			return true;
		}

		/// <summary>
		/// A null text hides any visible tip. Otherwise the tip is placed over the header cell
		/// recorded by GetRowSubItemIndex. It differs from ShowTipTextFast only in passing 1000
		/// instead of 0 to TDTipWindow.ShowTip.
		/// </summary>
		protected void ShowTipText(string TipText)
		{
			if (TipText == null)
			{
				if (MyTipText != null)
				{
					MyTipText = null;
					TDTipWindow.HideTip();
				}
				return;
			}
			MyTipItem.ScreenPoint = MyDevice.PointToScreen(MyDisplayRect.X + MyColumnPosX, MyDisplayRect.Y);
			MyTipItem.ScreenSize = new System.Drawing.Size(MyColumnWidth, MyColumnHeight);
			MyTipText = TipText;
			MyTipItem.Text = TipText;
			TDTipWindow.ShowTip(MyTipItem, 1000);
		}

		protected void ShowTipTextFast(string TipText)
		{
			if (TipText == null)
			{
				if (MyTipText != null)
				{
					MyTipText = null;
					TDTipWindow.HideTip();
				}
				return;
			}
			MyTipItem.ScreenPoint = MyDevice.PointToScreen(MyDisplayRect.X + MyColumnPosX, MyDisplayRect.Y);
			MyTipItem.ScreenSize = new System.Drawing.Size(MyColumnWidth, MyColumnHeight);
			MyTipText = TipText;
			MyTipItem.Text = TipText;
			TDTipWindow.ShowTip(MyTipItem, 0);
		}

		/// <summary>
		/// Hides the tip only if one is showing, so it can be called on every move.
		/// </summary>
		protected void HideTipText()
		{
			if (MyTipText != null)
			{
				MyTipText = null;
				TDTipWindow.HideTip();
			}
		}

		/// <summary>
		/// Paints one header cell: background colors, border lines, then icons from left to right,
		/// each taking MyColumnImageRect.Width off the text area, and finally the title clipped to
		/// what remains. The sort icon is drawn only while enabled. A disabled sorted column that
		/// is sortable shows the plain sortable icon instead.
		/// </summary>
		protected virtual void OnPaintColumn(TDColumnItem Item, int Index, int X, int Width, int Height, Padding TextPadding)
		{
			DrawLineXColorArray(X, 0, Width, MyColumnColorArray);
			if (MyRowBorderSize == 1)
			{
				DrawLineY(X, 0, Height, MyColumnBorderColor);
				DrawLineY(X + Width, 0, Height, MyColumnBorderColor);
			}
			else
			{
				// Thicker borders are centred on the column edge. For example, size 3 starts the
				// fill one pixel left of X.
				FillRectangle(X - MyRowBorderSize / 2, 0, MyRowBorderSize, Height, MyColumnBorderColor);
				FillRectangle(X + Width - MyRowBorderSize / 2, 0, MyRowBorderSize, Height, MyColumnBorderColor);
			}
			if (MyEnabled && MyColumnSortIndex == Index)
			{
				if (Item.Unsort)
				{
					DrawImageAlpha(X + MyColumnImageRect.X, MyColumnImageRect.Y, MyColumnImageRect.Width, MyColumnImageRect.Height, MyColumnImage, 0, 0);
				}
				else
				{
					DrawImageAlpha(X + MyColumnImageRect.X, MyColumnImageRect.Y, MyColumnImageRect.Width, MyColumnImageRect.Height, MyColumnImage, MyColumnImageRect.Width, 0);
				}
				X += MyColumnImageRect.Width;
				Width -= MyColumnImageRect.Width;
			}
			else if (Item.Sortable)
			{
				DrawImageAlpha(X + MyColumnImageRect.X, MyColumnImageRect.Y, MyColumnImageRect.Width, MyColumnImageRect.Height, MyColumnImage, MyColumnImageRect.Width * 2, 0);
				X += MyColumnImageRect.Width;
				Width -= MyColumnImageRect.Width;
			}
			if (Item.Selectable)
			{
				if (Item.Selected)
				{
					DrawImageAlpha(MyEnabled, X + MyColumnImageRect.X, MyColumnImageRect.Y, MyColumnImageRect.Width, MyColumnImageRect.Height, MyColumnImage, MyColumnImageRect.Width * 4, 0);
				}
				else
				{
					DrawImageAlpha(MyEnabled, X + MyColumnImageRect.X, MyColumnImageRect.Y, MyColumnImageRect.Width, MyColumnImageRect.Height, MyColumnImage, MyColumnImageRect.Width * 3, 0);
				}
				X += MyColumnImageRect.Width;
				Width -= MyColumnImageRect.Width;
			}
			if (Item.UseImage)
			{
				if (MyEnabled)
				{
					DrawImageAlpha(X + MyColumnImageRect.X, MyColumnImageRect.Y, MyColumnImageRect.Width, MyColumnImageRect.Height, MyColumnImage, MyColumnImageRect.Width * Item.ImageIndex, 0);
				}
				else
				{
					DrawImageAlpha(X + MyColumnImageRect.X, MyColumnImageRect.Y, MyColumnImageRect.Width, MyColumnImageRect.Height, MyColumnImage, MyColumnImageRect.Width * (Item.ImageIndex + 1), 0);
				}
				X += MyColumnImageRect.Width;
				Width -= MyColumnImageRect.Width;
			}
			// Clips the title to the width left after icons and padding. A title that is too long
			// is cut rather than widening the header.
			int textWidth = Item.TextWidth;
			if (textWidth > Width - TextPadding.Left - 1)
			{
				textWidth = Width - TextPadding.Left - 1;
			}
			if (MyEnabled)
			{
				DrawTextLine(MyFont, Item.Text, X + TextPadding.Left, TextPadding.Top, textWidth, MyColumnTextColor);
			}
			else
			{
				DrawTextLine(MyFont, Item.Text, X + TextPadding.Left, TextPadding.Top, textWidth, MyColumnTextDisableColor);
			}
		}

		/// <summary>
		/// Paints one cell in this order: background, image, strip image, check icon, grid lines,
		/// then text. A BackColor of 0 means the cell has no own background. The control's hover
		/// and select colors are used then, and combined when the row is both hovered and selected.
		/// Hover is per row, decided by MyRowIndex. When disabled, only cells with their own
		/// background are filled, in a dimmed version.
		/// </summary>
		protected virtual void OnPaintRowSub(bool Selected, bool RightAlignment, TDRowSubItem Item, int Index, int X, int Y, int Width, int Height, TDColumnItem ColumnItem, int TextPosX, Padding TextPadding)
		{
			if (MyEnabled)
			{
				if (Item.BackColor == 0)
				{
					if (MyRowIndex == Index)
					{
						if (Selected)
						{
							FillRectangle(X, Y, Width, Height, GetColorCombineU(MySelectColor, MyHoverColor));
						}
						else
						{
							FillRectangle(X, Y, Width, Height, MyHoverColor);
						}
					}
					else if (Selected)
					{
						FillRectangle(X, Y, Width, Height, MySelectColor);
					}
				}
				else if (MyRowIndex == Index)
				{
					if (Selected)
					{
						FillRectangle(X, Y, Width, Height, GetColorCombineU(Item.BackColor, MyHoverCombineColor, MySelectCombineColor));
					}
					else
					{
						FillRectangle(X, Y, Width, Height, GetColorCombineU(Item.BackColor, MyHoverCombineColor));
					}
				}
				else if (Selected)
				{
					FillRectangle(X, Y, Width, Height, GetColorCombineU(Item.BackColor, MySelectCombineColor));
				}
				else
				{
					FillRectangle(X, Y, Width, Height, Item.BackColor);
				}
			}
			else if (Item.BackColor > 0)
			{
				FillRectangle(X, Y, Width, Height, GetColorDisable(Item.BackColor, 220));
			}
			if (Item.Image != null)
			{
				// Places the image by the column's alignment and shrinks it to the cell. For
				// example, centring a 40 wide image in a 100 wide cell with location X 2 gives x =
				// 2 + (100 - 40) / 2 = 32. When the image is wider than the cell, it starts at the
				// cell edge and takes the full width.
				int imageX = X + MyImageLocation.X;
				int imageY = Y + MyImageLocation.Y;
				int imageWidth = Item.Image.Width;
				int imageHeight = Item.Image.Height;
				switch (ColumnItem.ImageHorizontalAlignment)
				{
				case TDHorizontalAlignment.Nothing:
					if (imageWidth > Width - MyImageLocation.X)
					{
						imageWidth = Width - MyImageLocation.X;
					}
					break;
				case TDHorizontalAlignment.Left:
					if (imageWidth > Width - MyImageLocation.X)
					{
						imageWidth = Width - MyImageLocation.X;
					}
					break;
				case TDHorizontalAlignment.Center:
					imageX = MyImageLocation.X + (Width - imageWidth) / 2;
					if (imageX < 0)
					{
						imageX = 0;
						imageWidth = Width;
					}
					else if (imageWidth > Width - imageX)
					{
						imageWidth = Width - imageX;
					}
					imageX += X;
					break;
				case TDHorizontalAlignment.Right:
					imageX = Width - imageWidth - MyImageLocation.X;
					if (imageX < 0)
					{
						imageX = 0;
					}
					if (imageWidth > Width - MyImageLocation.X)
					{
						imageWidth = Width - MyImageLocation.X;
					}
					imageX += X;
					break;
				}
				switch (ColumnItem.ImageVerticalAlignment)
				{
				case TDVerticalAlignment.Nothing:
					if (imageHeight > Height - MyImageLocation.Y)
					{
						imageHeight = Height - MyImageLocation.Y;
					}
					break;
				case TDVerticalAlignment.Top:
					if (imageHeight > Height - MyImageLocation.Y)
					{
						imageHeight = Height - MyImageLocation.Y;
					}
					break;
				case TDVerticalAlignment.Center:
					imageY = MyImageLocation.Y + (Height - imageHeight) / 2;
					if (imageY < 0)
					{
						imageY = 0;
						imageHeight = Height;
					}
					else if (imageHeight > Height - imageY)
					{
						imageHeight = Height - imageY;
					}
					imageY += Y;
					break;
				case TDVerticalAlignment.Bottom:
					imageY = Height - imageHeight - MyImageLocation.Y;
					if (imageY < 0)
					{
						imageY = 0;
					}
					if (imageHeight > Height - MyImageLocation.Y)
					{
						imageHeight = Height - MyImageLocation.Y;
					}
					imageY += Y;
					break;
				}
				// A hovered ClickableButton with no button held gets a shadow one pixel
				// down-right, and the image is drawn one pixel up-left of its resting place.
				if (Item.ActionType == TDColumnActionType.ClickableButton && MySubItem == Item && MyMouseButton == MouseButtons.None)
				{
					switch (MyImageMode)
					{
					case TDDrawMode.Copy:
						FillRectangleAlpha(imageX + 1, imageY + 1, imageWidth, imageHeight, 536870912u);
						break;
					case TDDrawMode.Transparent:
						DrawImageShadowTransparentColorAlpha(Item.Image, imageX + 1, imageY + 1, 536870912u);
						break;
					case TDDrawMode.Alpha:
						DrawImageShadowAlphaColorAlpha(Item.Image, imageX + 1, imageY + 1, 536870912u);
						break;
					}
					imageX--;
					imageY--;
				}
				switch (MyImageMode)
				{
				case TDDrawMode.Copy:
					DrawImage(MyEnabled, imageX, imageY, imageWidth, imageHeight, Item.Image, 0, 0);
					break;
				case TDDrawMode.Transparent:
					DrawImageTransparent(MyEnabled, imageX, imageY, imageWidth, imageHeight, Item.Image, 0, 0);
					break;
				case TDDrawMode.Alpha:
					DrawImageAlpha(MyEnabled, imageX, imageY, imageWidth, imageHeight, Item.Image, 0, 0);
					break;
				}
			}
			// Draws frame ImageIndex of the shared strip, with frames MyImageStripRect.Width wide.
			// A negative ImageIndex means no strip image for this cell.
			if (MyImageStrip != null && Item.ImageIndex >= 0)
			{
				int stripX = X + MyImageStripRect.X;
				int stripY = Y + MyImageStripRect.Y;
				int stripWidth = MyImageStripRect.Width;
				int stripHeight = MyImageStripRect.Height;
				switch (ColumnItem.ImageHorizontalAlignment)
				{
				case TDHorizontalAlignment.Nothing:
					if (stripWidth > Width - MyImageStripRect.X)
					{
						stripWidth = Width - MyImageStripRect.X;
					}
					break;
				case TDHorizontalAlignment.Left:
					if (stripWidth > Width - MyImageStripRect.X)
					{
						stripWidth = Width - MyImageStripRect.X;
					}
					break;
				case TDHorizontalAlignment.Center:
					stripX = MyImageStripRect.X + (Width - stripWidth) / 2;
					if (stripX < 0)
					{
						stripX = 0;
						stripWidth = Width;
					}
					else if (stripWidth > Width - stripX)
					{
						stripWidth = Width - stripX;
					}
					stripX += X;
					break;
				case TDHorizontalAlignment.Right:
					stripX = Width - stripWidth - MyImageStripRect.X;
					if (stripX < 0)
					{
						stripX = 0;
					}
					if (stripWidth > Width - MyImageStripRect.X)
					{
						stripWidth = Width - MyImageStripRect.X;
					}
					stripX += X;
					break;
				}
				switch (ColumnItem.ImageVerticalAlignment)
				{
				case TDVerticalAlignment.Nothing:
					if (stripHeight > Height - MyImageStripRect.Y)
					{
						stripHeight = Height - MyImageStripRect.Y;
					}
					break;
				case TDVerticalAlignment.Top:
					if (stripHeight > Height - MyImageStripRect.Y)
					{
						stripHeight = Height - MyImageStripRect.Y;
					}
					break;
				case TDVerticalAlignment.Center:
					stripY = MyImageStripRect.Y + (Height - stripHeight) / 2;
					if (stripY < 0)
					{
						stripY = 0;
						stripHeight = Height;
					}
					else if (stripHeight > Height - stripY)
					{
						stripHeight = Height - stripY;
					}
					stripY += Y;
					break;
				case TDVerticalAlignment.Bottom:
					stripY = Height - stripHeight - MyImageStripRect.Y;
					if (stripY < 0)
					{
						stripY = 0;
					}
					if (stripHeight > Height - MyImageStripRect.Y)
					{
						stripHeight = Height - MyImageStripRect.Y;
					}
					stripY += Y;
					break;
				}
				if (Item.ActionType == TDColumnActionType.ClickableButton && MySubItem == Item && MyMouseButton == MouseButtons.None)
				{
					switch (MyImageStripMode)
					{
					case TDDrawMode.Copy:
						FillRectangleAlpha(stripX + 1, stripY + 1, stripWidth, stripHeight, 536870912u);
						break;
					case TDDrawMode.Transparent:
						DrawImageShadowTransparentColorAlpha(stripX + 1, stripY + 1, stripWidth, stripHeight, MyImageStrip, MyImageStripRect.Width * Item.ImageIndex, 0, 536870912u);
						break;
					case TDDrawMode.Alpha:
						DrawImageShadowAlphaColorAlpha(stripX + 1, stripY + 1, stripWidth, stripHeight, MyImageStrip, MyImageStripRect.Width * Item.ImageIndex, 0, 536870912u);
						break;
					}
					stripX--;
					stripY--;
				}
				switch (MyImageStripMode)
				{
				case TDDrawMode.Copy:
					DrawImage(MyEnabled, stripX, stripY, stripWidth, stripHeight, MyImageStrip, MyImageStripRect.Width * Item.ImageIndex, 0);
					break;
				case TDDrawMode.Transparent:
					DrawImageTransparent(MyEnabled, stripX, stripY, stripWidth, stripHeight, MyImageStrip, MyImageStripRect.Width * Item.ImageIndex, 0);
					break;
				case TDDrawMode.Alpha:
					DrawImageAlpha(MyEnabled, stripX, stripY, stripWidth, stripHeight, MyImageStrip, MyImageStripRect.Width * Item.ImageIndex, 0);
					break;
				}
			}
			// Selectable columns show the check icon frames 3 and 4 from the header strip in each
			// cell, centred vertically and clipped to the cell width.
			if (ColumnItem.Selectable)
			{
				int symbolY = Y + (Height - MyColumnImageRect.Height) / 2;
				int symbolWidth = MyColumnImageRect.Width;
				if (symbolWidth > Width - MyColumnImageRect.X)
				{
					symbolWidth = Width - MyColumnImageRect.X;
				}
				if (Selected)
				{
					DrawImageAlpha(MyEnabled, X + MyColumnImageRect.X, symbolY, symbolWidth, MyColumnImageRect.Height, MyColumnImage, MyColumnImageRect.Width * 4, 0);
				}
				else
				{
					DrawImageAlpha(MyEnabled, X + MyColumnImageRect.X, symbolY, symbolWidth, MyColumnImageRect.Height, MyColumnImage, MyColumnImageRect.Width * 3, 0);
				}
			}
			// Each cell draws its left, right and bottom grid lines, so adjacent cells overlap on
			// shared borders.
			if (MyRowBorderSize == 1)
			{
				DrawLineY(X, Y, Height, MyBorderColor);
				DrawLineY(X + Width, Y, Height, MyBorderColor);
				DrawLineX(X, Y + Height - 1, Width, MyBorderColor);
			}
			else
			{
				FillRectangle(X - MyRowBorderSize / 2, Y, MyRowBorderSize, Height, MyBorderColor);
				FillRectangle(X + Width - MyRowBorderSize / 2, Y, MyRowBorderSize, Height, MyBorderColor);
				FillRectangle(X, Y + Height - 1 - MyRowBorderSize / 2, Width, MyRowBorderSize, MyBorderColor);
			}
			// A cell with null text stops here, after its background, images and borders.
			if (Item.Text == null)
			{
				return;
			}
			int textWidth = Item.TextWidth;
			TDDrawFont font = (Item.Font == null) ? MyFont : Item.Font;
			// Right-aligned text is measured from the right edge. For example, width 100, right
			// padding 10 and text 50 give x = X + 100 - 10 - 50 = X + 40. Text that does not fit
			// is drawn from the right edge at width - 5.
			if (RightAlignment)
			{
				TextPosX += TextPadding.Right;
				if (textWidth > Width - TextPosX - 5)
				{
					TextPosX = 0;
					textWidth = Width - 5;
				}
			}
			else
			{
				TextPosX += TextPadding.Left;
				if (textWidth > Width - TextPosX - 1)
				{
					textWidth = Width - TextPosX - 1;
				}
			}
			// TextPadding is a struct parameter, so re-centring here changes only this call's copy
			// and not MyTextPadding.
			if (ColumnItem.CenterTextHeight)
			{
				TextPadding.Top = (MyRowHeight - font.Height + 1) / 2;
			}
			if (!MyEnabled)
			{
				if (RightAlignment)
				{
					DrawTextLine(font, Item.Text, X + Width - TextPosX - textWidth, Y + TextPadding.Top, textWidth, MyTextDisableColor);
				}
				else
				{
					DrawTextLine(font, Item.Text, X + TextPosX, Y + TextPadding.Top, textWidth, MyTextDisableColor);
				}
			}
			else if (Item.TextColor == 0)
			{
				if (RightAlignment)
				{
					DrawTextLine(font, Item.Text, X + Width - TextPosX - textWidth, Y + TextPadding.Top, textWidth, MyTextColor);
				}
				else
				{
					DrawTextLine(font, Item.Text, X + TextPosX, Y + TextPadding.Top, textWidth, MyTextColor);
				}
			}
			else if (RightAlignment)
			{
				DrawTextLine(font, Item.Text, X + Width - TextPosX - textWidth, Y + TextPadding.Top, textWidth, Item.TextColor);
			}
			else
			{
				DrawTextLine(font, Item.Text, X + TextPosX, Y + TextPadding.Top, textWidth, Item.TextColor);
			}
		}

		/// <summary>
		/// After a resize, the visible column and row ranges are recomputed from the new client
		/// size.
		/// </summary>
		protected override void OnClientResize()
		{
			SetListColumnIndex();
			SetListRowIndex();
		}

		/// <summary>
		/// Fills the background, then paints each visible column top to bottom: its visible cells
		/// first and its header last. The header therefore covers any partly scrolled row drawn
		/// under it. The last column is stretched to the right edge of the client.
		/// </summary>
		protected override void OnClientPaint()
		{
			if (MyEnabled)
			{
				FillRectangle(0, 0, ClientWidth, ClientHeight, MyBackColor);
			}
			else
			{
				FillRectangle(0, 0, ClientWidth, ClientHeight, MyDisableColor);
			}
			int offsetX = -ScrollPosX;
			int startY = MyColumnHeight + MyRowBeginIndex * MyRowHeight - ScrollPosY;
			int lastIndex = MyColumnList.Count - 1;
			int rightEdge = ClientWidth;
			// When scrolled fully right, or when the content is narrower than the client, the
			// stretch stops one pixel short so the last column's right border line stays inside
			// the client.
			if (ScrollPosX == ScrollMaxX - ClientWidth)
			{
				rightEdge--;
			}
			else if (ClientWidth > ScrollMaxX)
			{
				rightEdge--;
			}
			for (int i = MyColumnBeginIndex; i < MyColumnEndIndex; i++)
			{
				TDColumnItem columnItem = MyColumnList[i];
				bool rightAlignment = columnItem.RightAlignment;
				int columnX = offsetX + columnItem.X;
				int rowY = startY;
				int columnWidth = columnItem.Width;
				if (i == lastIndex)
				{
					columnWidth = rightEdge - columnX;
				}
				for (int j = MyRowBeginIndex; j < MyRowEndIndex; j++)
				{
					TDRowItem rowItem = MyRowList[j];
					bool selected = rowItem.Selected;
					if (rowItem.ItemList != null && rowItem.ItemList.Count > i)
					{
						OnPaintRowSub(selected, rightAlignment, rowItem.ItemList[i], j, columnX, rowY, columnWidth, MyRowHeight, columnItem, columnItem.SubItemTextPosX, MyTextPadding);
					}
					rowY += MyRowHeight;
				}
				OnPaintColumn(columnItem, i, columnX, columnWidth, MyColumnHeight, MyColumnTextPadding);
			}
		}

		/// <summary>
		/// Runs on every mouse move. If the sizing state, column and row are unchanged it returns
		/// early, only resetting the cursor when Activated. Otherwise it caches the new hover
		/// target and chooses the cursor and action. Over the header the precedence is resize, then
		/// sort, then click, then help when TipText is set, then nothing. Over a cell the cell's
		/// own ActionType decides.
		/// </summary>
		protected override void OnClientMouseMove(bool Activated)
		{
			bool ColumnSizeable = false;
			int ColumnIndex = -1;
			TDColumnItem ColumnItem = null;
			int RowIndex = -1;
			TDRowItem RowItem = null;
			TDRowSubItem SubItem = null;
			GetRowSubItemIndex(ref ColumnSizeable, ref ColumnIndex, ref ColumnItem, ref RowIndex, ref RowItem, ref SubItem);
			if (MyColumnSizeable == ColumnSizeable && MyColumnItem == ColumnItem && MyRowItem == RowItem)
			{
				if (Activated)
				{
					MyDevice.Cursor = Cursors.Default;
				}
				return;
			}
			MyColumnSizeable = ColumnSizeable;
			MyColumnIndex = ColumnIndex;
			MyColumnItem = ColumnItem;
			MyRowIndex = RowIndex;
			MyRowItem = RowItem;
			MySubItem = SubItem;
			if (SubItem == null)
			{
				if (ColumnItem == null)
				{
					HideTipText();
					MyDevice.Cursor = Cursors.Default;
					MyActionType = TDColumnActionType.Nothing;
				}
				else
				{
					ShowTipText(ColumnItem.TipText);
					if (ColumnSizeable)
					{
						MyDevice.Cursor = Cursors.VSplit;
						MyActionType = TDColumnActionType.ColumnSizeable;
					}
					else if (ColumnItem.Sortable)
					{
						MyDevice.Cursor = Cursors.Hand;
						MyActionType = TDColumnActionType.ColumnSortable;
					}
					else if (ColumnItem.Clickable)
					{
						MyDevice.Cursor = Cursors.Hand;
						MyActionType = TDColumnActionType.ColumnClickable;
					}
					else if (ColumnItem.TipText == null)
					{
						MyDevice.Cursor = Cursors.Default;
						MyActionType = TDColumnActionType.Nothing;
					}
					else
					{
						MyDevice.Cursor = Cursors.Help;
						MyActionType = TDColumnActionType.ColumnHelp;
					}
				}
			}
			else
			{
				HideTipText();
				MyActionType = SubItem.ActionType;
				switch (SubItem.ActionType)
				{
				case TDColumnActionType.Nothing:
					MyDevice.Cursor = Cursors.Default;
					break;
				case TDColumnActionType.Clickable:
					MyDevice.Cursor = Cursors.Hand;
					break;
				case TDColumnActionType.ClickableButton:
					MyDevice.Cursor = Cursors.Hand;
					break;
				case TDColumnActionType.Editable:
					MyDevice.Cursor = Cursors.IBeam;
					break;
				case TDColumnActionType.ColumnClickable:
					MyDevice.Cursor = Cursors.Hand;
					break;
				case TDColumnActionType.ColumnSortable:
					MyDevice.Cursor = Cursors.Hand;
					break;
				case TDColumnActionType.ColumnSizeable:
					MyDevice.Cursor = Cursors.VSplit;
					break;
				case TDColumnActionType.RowClickable:
					MyDevice.Cursor = Cursors.Hand;
					break;
				case TDColumnActionType.RowSelectable:
					MyDevice.Cursor = Cursors.Hand;
					break;
				case TDColumnActionType.RowToggleSelectable:
					MyDevice.Cursor = Cursors.Hand;
					break;
				case TDColumnActionType.RowMultiSelectable:
					MyDevice.Cursor = Cursors.NoMoveVert;
					break;
				case TDColumnActionType.RowMoveSelectable:
					MyDevice.Cursor = Cursors.NoMove2D;
					break;
				}
			}
			ClientUpdatePaint();
		}

		/// <summary>
		/// Handles pointer motion with a button held. A range selection follows the pointer, and a
		/// move drag raises MoveEvent when the hovered cell changes. A column resize sets the width
		/// to the captured offset plus the mouse X, clamped to the column's Min and Max width when
		/// these are positive, otherwise to 10 and 2600. It then recomputes positions, visible
		/// range and extents.
		/// </summary>
		protected override void OnClientMouseMoveDown()
		{
			switch (MyActionType)
			{
			case TDColumnActionType.RowMultiSelectable:
				if (SetMultiSelection())
				{
					break;
				}
				return;
			case TDColumnActionType.ColumnSizeable:
			{
				int width = MyMouseRefPosX + base.MyMouseLocation.X;
				int maxWidth = 2600;
				int minWidth = 10;
				TDColumnItem columnItem = MyColumnList[MyColumnIndex];
				if (columnItem.MaxWidth > 0)
				{
					maxWidth = columnItem.MaxWidth;
				}
				if (columnItem.MinWidth > 0)
				{
					minWidth = columnItem.MinWidth;
				}
				if (width > maxWidth)
				{
					width = maxWidth;
				}
				if (width < minWidth)
				{
					width = minWidth;
				}
				if (columnItem.Width != width)
				{
					columnItem.Width = width;
					SetListColumnPosX();
					SetListColumnIndex();
					SetListSize();
					OnResize();
					UpdatePaint(false);
				}
				return;
			}
			case TDColumnActionType.RowMoveSelectable:
				if (!MouseHover())
				{
					return;
				}
				if (this.MoveEvent != null)
				{
					this.MoveEvent(this, MyMoveButton, MyMoveRowItem, MyRowIndex, MyRowItem, MyColumnIndex, MySubItem);
				}
				break;
			default:
				return;
			}
			ClientUpdatePaint();
		}

		/// <summary>
		/// Forgets every hover target and the pending action, so a press arriving after the pointer
		/// left does nothing.
		/// </summary>
		protected override void OnClientMouseLeave()
		{
			MySubItem = null;
			MyRowIndex = -1;
			MyRowItem = null;
			MyColumnIndex = -1;
			MyColumnItem = null;
			MyColumnSizeable = false;
			MyActionType = TDColumnActionType.Nothing;
			HideTipText();
			ClientUpdatePaint();
		}

		/// <summary>
		/// Acts only when Button matches the press recorded in MyMouseButton, and hides any tip
		/// first. Each action type has its own press behaviour. The row-selection cases keep
		/// MyRowSelectList and the Selected flags consistent, except range selection, which clears
		/// only the list and rebuilds it at mouse-up.
		/// </summary>
		protected override void OnClientMouseDown(MouseButtons Button)
		{
			if (MyMouseButton != Button)
			{
				return;
			}
			HideTipText();
			switch (MyActionType)
			{
			case TDColumnActionType.Nothing:
				if (UseNoUnselected)
				{
					return;
				}
				ClearSelectList();
				if (this.MultiSelectEvent != null)
				{
					this.MultiSelectEvent(this, true, MyMouseButton, 0);
				}
				break;
			case TDColumnActionType.Clickable:
				if (this.ClickEvent != null)
				{
					this.ClickEvent(this, true, MyMouseButton, MyRowIndex, MyRowItem, MyColumnIndex, MySubItem);
				}
				break;
			case TDColumnActionType.ClickableButton:
				if (this.ClickEvent != null)
				{
					this.ClickEvent(this, true, MyMouseButton, MyRowIndex, MyRowItem, MyColumnIndex, MySubItem);
				}
				break;
			case TDColumnActionType.Editable:
			{
				// Editing needs an EditBeginEvent handler that fills in valueArgs.Value. With no
				// handler or a null value, no editor opens.
				if (this.EditBeginEvent == null)
				{
					return;
				}
				TDValueArgs valueArgs = new TDValueArgs();
				this.EditBeginEvent(this, valueArgs, MyRowIndex, MyRowItem, MyColumnIndex, MySubItem);
				if (valueArgs.Value == null)
				{
					return;
				}
				OpenItemEdit(MyRowItem, MyColumnIndex, valueArgs);
				break;
			}
			case TDColumnActionType.ColumnClickable:
				if (this.ColumnClickEvent != null)
				{
					this.ColumnClickEvent(this, true, MyMouseButton, MyColumnIndex, MyColumnItem);
				}
				break;
			case TDColumnActionType.ColumnSortable:
				// Clicking the column that is already sorted flips its direction by reversing the
				// list instead of sorting again. A click on another column sorts ascending,
				// through SortEvent when it handles the sort or through Compare otherwise.
				if (MyColumnSortIndex == MyColumnIndex)
				{
					MyColumnList[MyColumnIndex].Unsort = !MyColumnList[MyColumnIndex].Unsort;
					MyRowList.Reverse();
					if (this.ReverseEvent != null)
					{
						this.ReverseEvent(this, MyColumnIndex, MyRowList);
					}
				}
				else if (this.SortEvent != null)
				{
					bool UserSort = false;
					this.SortEvent(this, ref UserSort, MyColumnIndex, MyRowList);
					if (UserSort)
					{
						MyColumnList[MyColumnIndex].Unsort = false;
						MyColumnSortIndex = MyColumnIndex;
					}
					else
					{
						MyColumnList[MyColumnIndex].Unsort = false;
						MyColumnSortIndex = MyColumnIndex;
						MyRowList.Sort(this);
					}
				}
				else
				{
					MyColumnList[MyColumnIndex].Unsort = false;
					MyColumnSortIndex = MyColumnIndex;
					MyRowList.Sort(this);
				}
				break;
			case TDColumnActionType.ColumnSizeable:
				// Stores width minus mouse X. For example, a column 120 wide pressed at x 300
				// stores -180, so dragging to 340 later gives 160.
				MyMouseRefPosX = MyColumnList[MyColumnIndex].Width - base.MyMouseLocation.X;
				return;
			case TDColumnActionType.ColumnHelp:
				return;
			case TDColumnActionType.RowSelectable:
				// In single-select mode the press replaces the whole selection with this row.
				// Otherwise it adds the row if it is not yet selected.
				if (MyUseMultiUnselected)
				{
					ClearSelectList();
					MyRowItem.Selected = true;
					MyRowSelectList.Add(MyRowItem);
					if (this.SelectEvent != null)
					{
						this.SelectEvent(this, true, MyMouseButton, MyRowIndex, MyRowItem, MyColumnIndex, MySubItem);
					}
				}
				else if (!MyRowItem.Selected)
				{
					MyRowItem.Selected = true;
					MyRowSelectList.Add(MyRowItem);
					if (this.MultiSelectEvent != null)
					{
						this.MultiSelectEvent(this, true, MyMouseButton, MyRowSelectList.Count);
					}
				}
				break;
			case TDColumnActionType.RowToggleSelectable:
			{
				// The state is read before ClearSelectList, which would reset it. In single-select
				// mode this makes a click on the only selected row unselect it.
				bool selected = MyRowItem.Selected;
				if (MyUseMultiUnselected)
				{
					ClearSelectList();
					if (!selected)
					{
						MyRowItem.Selected = true;
						MyRowSelectList.Add(MyRowItem);
					}
					if (this.ToggleSelectEvent != null)
					{
						this.ToggleSelectEvent(this, true, MyMouseButton, MyRowIndex, MyRowItem, MyColumnIndex, MySubItem);
					}
				}
				else
				{
					if (selected)
					{
						MyRowItem.Selected = false;
						MyRowSelectList.Remove(MyRowItem);
					}
					else
					{
						MyRowItem.Selected = true;
						MyRowSelectList.Add(MyRowItem);
					}
					if (this.MultiSelectEvent != null)
					{
						this.MultiSelectEvent(this, true, MyMouseButton, MyRowSelectList.Count);
					}
				}
				break;
			}
			case TDColumnActionType.RowMultiSelectable:
				// Starts a range selection: only the list is emptied, while other rows keep their
				// flags. The anchor row is toggled and auto-scrolling begins, so dragging past an
				// edge scrolls and extends the range.
				MyRowSelectList.Clear();
				if (this.MultiSelectEvent != null)
				{
					this.MultiSelectEvent(this, true, MyMouseButton, 0);
				}
				MyRowItem.Selected = !MyRowItem.Selected;
				MyRowSelectBeginIndex = MyRowIndex;
				MyRowSelectEndIndex = MyRowIndex;
				AutoScrollTimer(true);
				break;
			case TDColumnActionType.RowMoveSelectable:
				// Grabbing an unselected row makes it the only selection. Grabbing a selected row
				// keeps the current multi-selection to move together.
				if (!MyRowItem.Selected)
				{
					ClearSelectList();
					MyRowItem.Selected = true;
					MyRowSelectList.Add(MyRowItem);
				}
				MyMoveRowItem = MyRowItem;
				MyMoveButton = MyMouseButton;
				if (this.MoveBeginEvent != null)
				{
					this.MoveBeginEvent(this, MyMouseButton, MyRowIndex, MyRowItem, MyColumnIndex, MySubItem);
				}
				if (MyMoveRowItem == null)
				{
					return;
				}
				AutoScrollTimer(true);
				break;
			}
			ClientUpdatePaint();
		}

		/// <summary>
		/// Runs only after the press has been released, when MyMouseButton is None. Release events
		/// mirror the press events with Down false. Sorting and resizing finished on press or drag,
		/// and help shows its tip at once.
		/// </summary>
		protected override void OnClientMouseUp(MouseButtons Button)
		{
			if (MyMouseButton != MouseButtons.None)
			{
				return;
			}
			switch (MyActionType)
			{
			case TDColumnActionType.Nothing:
				if (UseNoUnselected)
				{
					return;
				}
				if (this.MultiSelectEvent != null)
				{
					this.MultiSelectEvent(this, false, Button, MyRowSelectList.Count);
				}
				break;
			case TDColumnActionType.Clickable:
				if (this.ClickEvent != null)
				{
					this.ClickEvent(this, false, Button, MyRowIndex, MyRowItem, MyColumnIndex, MySubItem);
				}
				break;
			case TDColumnActionType.ClickableButton:
				if (this.ClickEvent != null)
				{
					this.ClickEvent(this, false, Button, MyRowIndex, MyRowItem, MyColumnIndex, MySubItem);
				}
				break;
			case TDColumnActionType.ColumnClickable:
				if (MyColumnItem.Selectable)
				{
					MyColumnItem.Selected = !MyColumnItem.Selected;
				}
				if (this.ColumnClickEvent != null)
				{
					this.ColumnClickEvent(this, false, MyMouseButton, MyColumnIndex, MyColumnItem);
				}
				break;
			case TDColumnActionType.ColumnHelp:
				ShowTipTextFast(MyColumnItem.TipText);
				return;
			case TDColumnActionType.ColumnSortable:
			case TDColumnActionType.ColumnSizeable:
				return;
			case TDColumnActionType.RowSelectable:
				if (MyUseMultiUnselected)
				{
					if (this.SelectEvent != null)
					{
						this.SelectEvent(this, false, Button, MyRowIndex, MyRowItem, MyColumnIndex, MySubItem);
					}
				}
				else if (this.MultiSelectEvent != null)
				{
					this.MultiSelectEvent(this, false, MyMouseButton, MyRowSelectList.Count);
				}
				break;
			case TDColumnActionType.RowToggleSelectable:
				if (MyUseMultiUnselected)
				{
					if (this.ToggleSelectEvent != null)
					{
						this.ToggleSelectEvent(this, false, Button, MyRowIndex, MyRowItem, MyColumnIndex, MySubItem);
					}
				}
				else if (this.MultiSelectEvent != null)
				{
					this.MultiSelectEvent(this, false, MyMouseButton, MyRowSelectList.Count);
				}
				break;
			case TDColumnActionType.RowMultiSelectable:
				// When the range covers more than the anchor, the anchor is forced selected even
				// if the press toggled it off. MyRowSelectList is then rebuilt from every row's
				// flag.
				if (MyRowSelectBeginIndex != MyRowSelectEndIndex)
				{
					MyRowItem.Selected = true;
				}
				foreach (TDRowItem rowItem in MyRowList)
				{
					if (rowItem.Selected)
					{
						MyRowSelectList.Add(rowItem);
					}
				}
				MyRowSelectBeginIndex = -1;
				MyRowSelectEndIndex = -1;
				AutoScrollTimer(false);
				if (this.MultiSelectEvent != null)
				{
					this.MultiSelectEvent(this, false, Button, MyRowSelectList.Count);
				}
				break;
			case TDColumnActionType.RowMoveSelectable:
				AutoScrollTimer(false);
				if (this.MoveEndEvent != null)
				{
					this.MoveEndEvent(this, MyMoveButton, MyMoveRowItem, MyRowIndex, MyRowItem, MyColumnIndex, MySubItem);
				}
				// Ending a move clears all hover state like a mouse leave, so the next move
				// recomputes the action from scratch.
				OnClientMouseLeave();
				return;
			}
			ClientUpdatePaint();
		}

		/// <summary>
		/// Any scroll commits or cancels an open edit through LostFocus, since the editor would no
		/// longer sit over its cell. With a button held, a range selection or move continues, so
		/// auto-scroll keeps extending it.
		/// </summary>
		protected override void OnScrollChanged(bool AutoScroll)
		{
			if (MyEditItem != null)
			{
				MyValueControl.LostFocus();
			}
			SetListColumnIndex();
			SetListRowIndex();
			if (MyMouseButton == MouseButtons.None)
			{
				return;
			}
			switch (MyActionType)
			{
			case TDColumnActionType.RowMultiSelectable:
				SetMultiSelection();
				break;
			case TDColumnActionType.RowMoveSelectable:
				if (MouseHover() && this.MoveEvent != null)
				{
					this.MoveEvent(this, MyMoveButton, MyMoveRowItem, MyRowIndex, MyRowItem, MyColumnIndex, MySubItem);
				}
				break;
			}
		}

		protected override void OnScrollPosXChanged(bool AutoScroll)
		{
			if (MyEditItem != null)
			{
				MyValueControl.LostFocus();
			}
			SetListColumnIndex();
			if (MyMouseButton == MouseButtons.None)
			{
				return;
			}
			switch (MyActionType)
			{
			case TDColumnActionType.RowMultiSelectable:
				// A horizontal scroll cannot change which row is under the pointer, so a range
				// selection needs no update here.
				break;
			case TDColumnActionType.RowMoveSelectable:
				if (MouseHover() && this.MoveEvent != null)
				{
					this.MoveEvent(this, MyMoveButton, MyMoveRowItem, MyRowIndex, MyRowItem, MyColumnIndex, MySubItem);
				}
				break;
			}
		}

		protected override void OnScrollPosYChanged(bool AutoScroll)
		{
			if (MyEditItem != null)
			{
				MyValueControl.LostFocus();
			}
			SetListRowIndex();
			if (MyMouseButton == MouseButtons.None)
			{
				return;
			}
			switch (MyActionType)
			{
			case TDColumnActionType.RowMultiSelectable:
				SetMultiSelection();
				break;
			case TDColumnActionType.RowMoveSelectable:
				if (MouseHover() && this.MoveEvent != null)
				{
					this.MoveEvent(this, MyMoveButton, MyMoveRowItem, MyRowIndex, MyRowItem, MyColumnIndex, MySubItem);
				}
				break;
			}
		}

		/// <summary>
		/// DragEnterEvent is raised whether or not the hover target changed. A redraw happens only
		/// when it did.
		/// </summary>
		protected override void OnClientDragEnter(DragEventArgs Args)
		{
			if (MouseHover())
			{
				if (this.DragEnterEvent != null)
				{
					this.DragEnterEvent(this, MyRowIndex, MyRowItem, MyColumnIndex, MySubItem, Args);
				}
				DrawControl();
			}
			else if (this.DragEnterEvent != null)
			{
				this.DragEnterEvent(this, MyRowIndex, MyRowItem, MyColumnIndex, MySubItem, Args);
			}
		}

		/// <summary>
		/// Unlike enter, DragOverEvent is raised only when MouseHover reports a new column or row.
		/// A handler that sets Args.Effect therefore sees one call per cell change.
		/// </summary>
		protected override void OnClientDragOver(DragEventArgs Args)
		{
			if (MouseHover())
			{
				if (this.DragOverEvent != null)
				{
					this.DragOverEvent(this, MyRowIndex, MyRowItem, MyColumnIndex, MySubItem, Args);
				}
				DrawControl();
			}
		}

		/// <summary>
		/// Reports the drop on the cell resolved by the last drag enter or over, without
		/// hit-testing again.
		/// </summary>
		protected override void OnClientDragDrop(DragEventArgs Args)
		{
			if (this.DragDropEvent != null)
			{
				this.DragDropEvent(this, MyRowIndex, MyRowItem, MyColumnIndex, MySubItem, Args);
			}
			DrawControl();
		}

		protected override void OnClientDragLeave()
		{
			MyColumnSizeable = false;
			MyColumnItem = null;
			MyRowItem = null;
			MySubItem = null;
			MyColumnIndex = -1;
			MyRowIndex = -1;
			if (this.DragLeaveEvent != null)
			{
				this.DragLeaveEvent(this);
			}
			DrawControl();
		}

		/// <summary>
		/// Reuses the cursor choice while the drag effect stays the same. When it changes,
		/// DragCursorNone or DragCursorOK is installed if set. Otherwise default cursors are
		/// requested.
		/// </summary>
		protected override void OnClientDragFeedback(GiveFeedbackEventArgs Args)
		{
			if (MyDragEffects == Args.Effect)
			{
				Args.UseDefaultCursors = MyDragUseDefaultCursors;
				return;
			}
			MyDragEffects = Args.Effect;
			if (Args.Effect == DragDropEffects.None)
			{
				if (DragCursorNone == null)
				{
					MyDragUseDefaultCursors = true;
				}
				else
				{
					Cursor.Current = DragCursorNone;
					MyDragUseDefaultCursors = false;
				}
			}
			else if (DragCursorOK == null)
			{
				MyDragUseDefaultCursors = true;
			}
			else
			{
				Cursor.Current = DragCursorOK;
				MyDragUseDefaultCursors = false;
			}
			Args.UseDefaultCursors = MyDragUseDefaultCursors;
		}

		/// <summary>
		/// Rebuilds the header colors for the current header height. Assigning Font or ColumnHeight
		/// later rebuilds them from the built-in colors, so custom colors must be applied after
		/// those.
		/// </summary>
		public void CreateColumnColor(uint Begin, uint Between, uint Middle, uint End)
		{
			MyColumnColorArray = TDDrawSurface.CreateRoundColor(MyColumnHeight, 0.5, 0.6, Begin, Between, Middle, End);
		}

		public void CreateColumnColor(uint[] ColorArray, int Index)
		{
			// Takes four consecutive entries starting at Index and ignores requests that do not
			// fit. For example, Index 4 needs an array of at least 8 entries.
			if (ColorArray != null && Index >= 0 && Index + 4 <= ColorArray.Length)
			{
				MyColumnColorArray = TDDrawSurface.CreateRoundColor(MyColumnHeight, 0.5, 0.6, ColorArray[Index], ColorArray[Index + 1], ColorArray[Index + 2], ColorArray[Index + 3]);
			}
		}

		/// <summary>
		/// Restores the built-in header colors and both border colors, using the same constants as
		/// the constructor and the Font setter.
		/// </summary>
		public void ResetColumnColor()
		{
			MyColumnColorArray = TDDrawSurface.CreateRoundColor(MyColumnHeight, 0.5, 0.6, 4294243572u, uint.MaxValue, 4294506744u, 4293585642u);
			MyColumnBorderColor = 4293980400u;
			MyBorderColor = 4293454056u;
		}

		/// <summary>
		/// The title is measured only when TextWidth is still 0, so a preset width is kept.
		/// Existing rows get no new cell, and the layout is not refreshed until UpdateList.
		/// </summary>
		public void AddColumnItem(TDColumnItem Item)
		{
			if (Item != null)
			{
				if (Item.TextWidth == 0)
				{
					Item.TextWidth = MyFont.GetTextWidth(Item.Text);
				}
				MyColumnList.Add(Item);
			}
		}

		public void InsertColumnItem(int Index, TDColumnItem Item)
		{
			if (Item != null && Index >= 0 && Index <= MyColumnList.Count)
			{
				if (Item.TextWidth == 0)
				{
					Item.TextWidth = MyFont.GetTextWidth(Item.Text);
				}
				MyColumnList.Insert(Index, Item);
			}
		}

		/// <summary>
		/// Also removes the cell at the same index from every row, so row cells stay aligned with
		/// the columns.
		/// </summary>
		public void RemoveColumnItem(int Index)
		{
			if (Index < 0 || Index >= MyColumnList.Count)
			{
				return;
			}
			MyColumnList.RemoveAt(Index);
			if (MyRowList.Count == 0)
			{
				return;
			}
			for (int i = 0; i < MyRowList.Count; i++)
			{
				TDRowItem rowItem = MyRowList[i];
				if (rowItem.ItemList != null)
				{
					rowItem.ItemList.RemoveAt(Index);
				}
			}
		}

		public void RemoveColumnItem(TDColumnItem Item)
		{
			if (Item == null)
			{
				return;
			}
			int index = MyColumnList.IndexOf(Item);
			if (index < 0 || index >= MyColumnList.Count)
			{
				return;
			}
			MyColumnList.RemoveAt(index);
			if (MyRowList.Count != 0)
			{
				for (int i = 0; i < MyRowList.Count; i++)
				{
					TDRowItem rowItem = MyRowList[i];
					if (rowItem.ItemList != null)
					{
						rowItem.ItemList.RemoveAt(index);
					}
				}
			}
		}

		/// <summary>
		/// Cells with TextWidth 0 are measured with their own font or the control font. Italic
		/// fonts add one average character width. Layout is not refreshed, so callers run
		/// UpdateList after adding rows.
		/// </summary>
		public void AddRowItem(TDRowItem Item)
		{
			if (Item == null)
			{
				return;
			}
			if (Item.ItemList != null)
			{
				List<TDRowSubItem> itemList = Item.ItemList;
				for (int i = 0; i < itemList.Count; i++)
				{
					TDRowSubItem subItem = itemList[i];
					if (subItem.TextWidth == 0)
					{
						if (subItem.Font == null)
						{
							subItem.TextWidth = GetTextWidth(MyFont, subItem.Text);
						}
						else if (subItem.Font.Italic)
						{
							subItem.TextWidth = GetTextWidth(subItem.Font, subItem.Text) + subItem.Font.AveCharWidth;
						}
						else
						{
							subItem.TextWidth = GetTextWidth(subItem.Font, subItem.Text);
						}
					}
				}
			}
			MyRowList.Add(Item);
		}

		public void InsertRowItem(int Index, TDRowItem Item)
		{
			if (Item == null)
			{
				return;
			}
			if (Index >= 0 && Index <= MyRowList.Count)
			{
				if (Item.ItemList != null)
				{
					List<TDRowSubItem> itemList = Item.ItemList;
					for (int i = 0; i < itemList.Count; i++)
					{
						TDRowSubItem subItem = itemList[i];
						if (subItem.TextWidth == 0)
						{
							if (subItem.Font == null)
							{
								subItem.TextWidth = GetTextWidth(MyFont, subItem.Text);
							}
							else if (subItem.Font.Italic)
							{
								subItem.TextWidth = GetTextWidth(subItem.Font, subItem.Text) + subItem.Font.AveCharWidth;
							}
							else
							{
								subItem.TextWidth = GetTextWidth(subItem.Font, subItem.Text);
							}
						}
					}
				}
				MyRowList.Insert(Index, Item);
			}
		}

		/// <summary>
		/// Inserts the selected rows before Item when Item is given, whose index then overrides
		/// Index, or at Index otherwise. Out-of-range positions append. The selected rows are not
		/// removed from their old places. After RemoveSelectRowItem(false), which keeps
		/// MyRowSelectList, this completes a move.
		/// </summary>
		public void InsertSelectList(int Index, TDRowItem Item)
		{
			if (Item != null)
			{
				Index = MyRowList.IndexOf(Item);
			}
			if (Index < 0 || Index >= MyRowList.Count)
			{
				MyRowList.AddRange(MyRowSelectList);
			}
			else
			{
				MyRowList.InsertRange(Index, MyRowSelectList);
			}
		}

		/// <summary>
		/// Removes every flagged row, then reinserts MyRowSelectList before Item. If Item was
		/// itself selected it is no longer found, so the block is appended at the end. The
		/// reinserted rows keep their flags.
		/// </summary>
		public void MoveRowSelectItems(TDRowItem Item)
		{
			int index = 0;
			// Index only advances when nothing was removed, because RemoveAt shifts the next row
			// into the current slot.
			while (index < MyRowList.Count)
			{
				if (MyRowList[index].Selected)
				{
					MyRowList.RemoveAt(index);
				}
				else
				{
					index++;
				}
			}
			index = MyRowList.IndexOf(Item);
			if (index == -1)
			{
				MyRowList.AddRange(MyRowSelectList);
			}
			else
			{
				MyRowList.InsertRange(index, MyRowSelectList);
			}
		}

		public void RemoveRowItem(int Index)
		{
			if (Index >= 0 && Index < MyRowList.Count)
			{
				MyRowList.RemoveAt(Index);
			}
		}

		public void RemoveRowItem(TDRowItem Item)
		{
			if (Item != null)
			{
				MyRowList.Remove(Item);
			}
		}

		/// <summary>
		/// Clips Count to the rows left. For example, with 10 rows, Index 8 and Count 5 remove only
		/// 2. An out-of-range Index removes nothing.
		/// </summary>
		public void RemoveRangeRowItem(int Index, int Count)
		{
			if (Index >= 0 && Index < MyRowList.Count)
			{
				if (Index + Count > MyRowList.Count)
				{
					Count = MyRowList.Count - Index;
				}
				MyRowList.RemoveRange(Index, Count);
			}
		}

		/// <summary>
		/// Rows not in the list are skipped. The selection list is not touched.
		/// </summary>
		public void RemoveRangeRowItem(IEnumerable<TDRowItem> List)
		{
			if (List == null)
			{
				return;
			}
			foreach (TDRowItem item in List)
			{
				MyRowList.Remove(item);
			}
		}

		/// <summary>
		/// Deletes every row whose Selected flag is set and empties the selection list.
		/// </summary>
		public void RemoveSelectRowItem()
		{
			int index = 0;
			while (index < MyRowList.Count)
			{
				if (MyRowList[index].Selected)
				{
					MyRowList.RemoveAt(index);
				}
				else
				{
					index++;
				}
			}
			MyRowSelectList.Clear();
		}

		/// <summary>
		/// With ClearList false the selected rows stay in MyRowSelectList, so InsertSelectList can
		/// put them back elsewhere.
		/// </summary>
		public void RemoveSelectRowItem(bool ClearList)
		{
			int index = 0;
			while (index < MyRowList.Count)
			{
				if (MyRowList[index].Selected)
				{
					MyRowList.RemoveAt(index);
				}
				else
				{
					index++;
				}
			}
			if (ClearList)
			{
				MyRowSelectList.Clear();
			}
		}

		public void RemoveAll(Predicate<TDRowItem> match)
		{
			MyRowList.RemoveAll(match);
		}

		public TDColumnItem GetColumnItem(int ColumnIndex)
		{
			if (ColumnIndex < 0 || ColumnIndex >= MyColumnList.Count)
			{
				return null;
			}
			return MyColumnList[ColumnIndex];
		}

		/// <summary>
		/// Checks the column against the row's own ItemList count, not the column count, so a short
		/// row yields null instead of throwing.
		/// </summary>
		public TDRowSubItem GetRowSubItem(int ColumnIndex, int RowIndex)
		{
			if (RowIndex < 0 || RowIndex >= MyRowList.Count)
			{
				return null;
			}
			if (ColumnIndex < 0 || ColumnIndex >= MyRowList[RowIndex].ItemList.Count)
			{
				return null;
			}
			return MyRowList[RowIndex].ItemList[ColumnIndex];
		}

		public TDRowItem GetRowItem(int RowIndex)
		{
			if (RowIndex < 0 || RowIndex >= MyRowList.Count)
			{
				return null;
			}
			return MyRowList[RowIndex];
		}

		/// <summary>
		/// Tag is typed object, so == compares references. Only the very same tag instance matches,
		/// not an equal value.
		/// </summary>
		public TDRowItem GetRowItemByTag(object Tag)
		{
			for (int i = 0; i < MyRowList.Count; i++)
			{
				if (MyRowList[i].Tag == Tag)
				{
					return MyRowList[i];
				}
			}
			return null;
		}

		/// <summary>
		/// The first row whose cell text equals Text, compared by string value, is returned.
		/// ColumnIndex is not checked against the row's ItemList.
		/// </summary>
		public TDRowItem GetRowItemByText(int ColumnIndex, string Text)
		{
			if (Text == null)
			{
				return null;
			}
			for (int i = 0; i < MyRowList.Count; i++)
			{
				if (MyRowList[i].ItemList[ColumnIndex].Text == Text)
				{
					return MyRowList[i];
				}
			}
			return null;
		}

		public TDRowItem GetRowItemByText(int ColumnIndexA, string TextA, int ColumnIndexB, string TextB)
		{
			if (TextA == null || TextB == null)
			{
				return null;
			}
			for (int i = 0; i < MyRowList.Count; i++)
			{
				if (MyRowList[i].ItemList[ColumnIndexA].Text == TextA && MyRowList[i].ItemList[ColumnIndexB].Text == TextB)
				{
					return MyRowList[i];
				}
			}
			return null;
		}

		public TDRowItem[] GetRowItemArray()
		{
			return MyRowList.ToArray();
		}

		public int GetRowIndex(TDRowItem Item)
		{
			if (Item == null)
			{
				return -1;
			}
			return MyRowList.IndexOf(Item);
		}

		/// <summary>
		/// Replaces all rows. ClearRowList also resets selection, sort state, scroll position and
		/// hover. Cells with TextWidth 0 are measured as in AddRowItem. A null array leaves the
		/// list empty.
		/// </summary>
		public void SetRowItemArray(TDRowItem[] ItemArray)
		{
			if (MyRowList.Count > 0)
			{
				ClearRowList();
			}
			if (ItemArray == null)
			{
				return;
			}
			foreach (TDRowItem rowItem in ItemArray)
			{
				if (rowItem.ItemList != null)
				{
					List<TDRowSubItem> itemList = rowItem.ItemList;
					for (int j = 0; j < itemList.Count; j++)
					{
						TDRowSubItem subItem = itemList[j];
						if (subItem.TextWidth == 0)
						{
							if (subItem.Font == null)
							{
								subItem.TextWidth = GetTextWidth(MyFont, subItem.Text);
							}
							else if (subItem.Font.Italic)
							{
								subItem.TextWidth = GetTextWidth(subItem.Font, subItem.Text) + subItem.Font.AveCharWidth;
							}
							else
							{
								subItem.TextWidth = GetTextWidth(subItem.Font, subItem.Text);
							}
						}
					}
				}
				MyRowList.Add(rowItem);
			}
		}

		/// <summary>
		/// Same as SetRowItemArray for a list. The items are added one by one, so the control keeps
		/// its own list rather than the one passed in.
		/// </summary>
		public void SetRowItemList(List<TDRowItem> ItemList)
		{
			if (MyRowList.Count > 0)
			{
				ClearRowList();
			}
			if (ItemList == null)
			{
				return;
			}
			foreach (TDRowItem Item in ItemList)
			{
				if (Item.ItemList != null)
				{
					List<TDRowSubItem> itemList = Item.ItemList;
					for (int j = 0; j < itemList.Count; j++)
					{
						TDRowSubItem subItem = itemList[j];
						if (subItem.TextWidth == 0)
						{
							if (subItem.Font == null)
							{
								subItem.TextWidth = GetTextWidth(MyFont, subItem.Text);
							}
							else if (subItem.Font.Italic)
							{
								subItem.TextWidth = GetTextWidth(subItem.Font, subItem.Text) + subItem.Font.AveCharWidth;
							}
							else
							{
								subItem.TextWidth = GetTextWidth(subItem.Font, subItem.Text);
							}
						}
					}
				}
				MyRowList.Add(Item);
			}
		}

		/// <summary>
		/// Starts a drag from this control with feedback routed to OnClientDragFeedback. Hover
		/// state is released and the pending move and press are cleared, so the mouse-up after the
		/// drop does not finish a move or selection. It returns the last effect recorded by
		/// OnClientDragFeedback.
		/// </summary>
		public DragDropEffects DoDragDrop(object Data, DragDropEffects Effects)
		{
			if (MyDevice == null)
			{
				return DragDropEffects.None;
			}
			MyDevice.DragFeedbackControl = this;
			MyDragEffects = DragDropEffects.None;
			if (DragCursorNone == null)
			{
				MyDragUseDefaultCursors = true;
			}
			else
			{
				Cursor.Current = DragCursorNone;
				MyDragUseDefaultCursors = false;
			}
			if (MyDevice.MouseControl == this && ScrollHoverType == TDScrollHoverType.Client)
			{
				ScrollHoverType = TDScrollHoverType.Nothing;
				MyDevice.MouseControl = null;
				DrawControl();
				MySubItem = null;
				MyRowIndex = -1;
				MyRowItem = null;
				MyColumnIndex = -1;
				MyColumnItem = null;
				MyColumnSizeable = false;
				MyActionType = TDColumnActionType.Nothing;
			}
			MyMoveRowItem = null;
			MyMouseButton = MouseButtons.None;
			MyDevice.DoDragDrop(Data, Effects);
			MyDevice.DragFeedbackControl = null;
			return MyDragEffects;
		}

		/// <summary>
		/// Opens the editor on a cell after scrolling its row into view. A row above the view is
		/// scrolled to the top, and one below is scrolled so it sits on the bottom edge. The X
		/// offset sums the widths of the columns before ItemIndex, stopping early if the same
		/// sub-item object appears at a lower index. The editor's Y passed on includes the header
		/// height.
		/// </summary>
		public void OpenItemEdit(TDRowItem RowItem, int ItemIndex, TDValueArgs Args)
		{
			if (Args == null || RowItem == null || ItemIndex < 0 || ItemIndex >= RowItem.ItemList.Count || ClientHeight < MyRowHeight)
			{
				return;
			}
			TDRowSubItem subItem = RowItem.ItemList[ItemIndex];
			int rowIndex = MyRowList.IndexOf(RowItem);
			if (rowIndex >= 0)
			{
				int posX = -ScrollPosX;
				int posY = rowIndex * MyRowHeight - ScrollPosY;
				for (int i = 0; i < ItemIndex && RowItem.ItemList[i] != subItem; i++)
				{
					posX += MyColumnList[i].Width;
				}
				if (posY < 0)
				{
					ScrollPosY = rowIndex * MyRowHeight;
					UpdateList();
					posY = 0;
				}
				else if (MyColumnHeight + posY + MyRowHeight > ClientHeight)
				{
					posY = ClientHeight - MyRowHeight - MyColumnHeight;
					ScrollPosY = rowIndex * MyRowHeight - posY;
					UpdateList();
				}
				OpenValueControl(rowIndex, RowItem, ItemIndex, subItem, posX, posY + MyColumnHeight, Args);
			}
		}

		/// <summary>
		/// Ends an open edit from outside by triggering the editor's lost-focus path, which commits
		/// or cancels as the editor decides.
		/// </summary>
		public void EditLostFocus()
		{
			if (MyEditItem != null)
			{
				MyValueControl.LostFocus();
			}
		}

		/// <summary>
		/// Sorts ascending by the column: through SortEvent when a handler sets UserSort, otherwise
		/// with Compare. An invalid index only clears the sort marker and leaves the order
		/// unchanged.
		/// </summary>
		public void SortRowList(int Index)
		{
			if (Index < 0 || Index >= MyColumnList.Count)
			{
				MyColumnSortIndex = -1;
			}
			else if (this.SortEvent != null)
			{
				bool UserSort = false;
				this.SortEvent(this, ref UserSort, Index, MyRowList);
				if (UserSort)
				{
					MyColumnSortIndex = Index;
					MyColumnList[Index].Unsort = false;
				}
				else
				{
					MyColumnSortIndex = Index;
					MyColumnList[Index].Unsort = false;
					MyRowList.Sort(this);
				}
			}
			else
			{
				MyColumnSortIndex = Index;
				MyColumnList[Index].Unsort = false;
				MyRowList.Sort(this);
			}
		}

		/// <summary>
		/// Sorts ascending, then reverses the list when Unsort is true. A user sort is also
		/// reversed, so the handler should sort ascending.
		/// </summary>
		public void SortRowList(bool Unsort, int Index)
		{
			if (Index < 0 || Index >= MyColumnList.Count)
			{
				MyColumnSortIndex = -1;
			}
			else
			{
				if (this.SortEvent != null)
				{
					bool UserSort = false;
					this.SortEvent(this, ref UserSort, Index, MyRowList);
					if (UserSort)
					{
						MyColumnSortIndex = Index;
						MyColumnList[Index].Unsort = Unsort;
						if (Unsort)
						{
							MyRowList.Reverse();
						}
						return;
					}
				}
				MyColumnSortIndex = Index;
				MyColumnList[Index].Unsort = Unsort;
				MyRowList.Sort(this);
				if (Unsort)
				{
					MyRowList.Reverse();
				}
			}
		}

		/// <summary>
		/// Reorders the rows by the given comparison without changing the sort column or its
		/// direction flag.
		/// </summary>
		public void SortRowList(Comparison<TDRowItem> Comparison)
		{
			MyRowList.Sort(Comparison);
		}

		/// <summary>
		/// Flips the direction of the current sort column by reversing the list. It does nothing
		/// when no column is sorted.
		/// </summary>
		public void ReverseRowList()
		{
			if (MyColumnSortIndex >= 0 && MyColumnSortIndex < MyColumnList.Count)
			{
				MyColumnList[MyColumnSortIndex].Unsort = !MyColumnList[MyColumnSortIndex].Unsort;
				MyRowList.Reverse();
			}
		}

		/// <summary>
		/// Sets the sort column and direction. A ReverseEvent handler is then responsible for the
		/// ordering. Otherwise the list is re-sorted ascending and reversed when Unsort is true.
		/// </summary>
		public void ReverseRowList(bool Unsort, int Index)
		{
			if (Index < 0 || Index >= MyColumnList.Count)
			{
				MyColumnSortIndex = -1;
				return;
			}
			MyColumnSortIndex = Index;
			MyColumnList[Index].Unsort = Unsort;
			if (this.ReverseEvent != null)
			{
				this.ReverseEvent(this, Index, MyRowList);
				return;
			}
			MyRowList.Sort(this);
			if (Unsort)
			{
				MyRowList.Reverse();
			}
		}

		/// <summary>
		/// Scrolls so the row sits at the top of the rows area.
		/// </summary>
		public void VisibleRow(int Index)
		{
			if (Index >= 0 && Index < MyRowList.Count)
			{
				ScrollPosY = Index * MyRowHeight;
			}
		}

		public void VisibleRow(TDRowItem Item)
		{
			if (Item == null)
			{
				return;
			}
			int index = MyRowList.IndexOf(Item);
			if (index >= 0)
			{
				ScrollPosY = index * MyRowHeight;
			}
		}

		public void VisibleRow(TDRowItem Item, TDVerticalAlignment Alignment)
		{
			if (Item == null || Alignment == TDVerticalAlignment.Nothing)
			{
				return;
			}
			int index = MyRowList.IndexOf(Item);
			if (index != -1)
			{
				switch (Alignment)
				{
				case TDVerticalAlignment.Top:
					ScrollPosY = index * MyRowHeight;
					break;
				case TDVerticalAlignment.Center:
					// Centres the row in the area below the header. For example, index 10, row 20,
					// client 224 and header 24 give scroll 200 - (224 - 24 - 20) / 2 = 110,
					// leaving 90 pixels above the row and 90 below it.
					ScrollPosY = index * MyRowHeight - (ClientHeight - MyColumnHeight - MyRowHeight) / 2;
					break;
				case TDVerticalAlignment.Bottom:
					// Places the row's bottom on the client's bottom edge.
					ScrollPosY = index * MyRowHeight - (ClientHeight - MyColumnHeight) + MyRowHeight;
					break;
				}
			}
		}

		/// <summary>
		/// Flags every row and copies all of them into the selection list in display order.
		/// </summary>
		public void SelectAll()
		{
			if (MyRowList.Count != 0)
			{
				foreach (TDRowItem rowItem in MyRowList)
				{
					rowItem.Selected = true;
				}
				MyRowSelectList.Clear();
				MyRowSelectList.AddRange(MyRowList);
			}
		}

		public void UnSelectAll()
		{
			if (MyRowList.Count != 0)
			{
				MyRowSelectList.Clear();
				foreach (TDRowItem rowItem in MyRowList)
				{
					rowItem.Selected = false;
				}
			}
		}

		/// <summary>
		/// Flips every row's flag and rebuilds the selection list from the rows that end up
		/// selected, in display order.
		/// </summary>
		public void InvertSelectAll()
		{
			if (MyRowList.Count != 0)
			{
				MyRowSelectList.Clear();
				foreach (TDRowItem rowItem in MyRowList)
				{
					if (rowItem.Selected)
					{
						rowItem.Selected = false;
						continue;
					}
					rowItem.Selected = true;
					MyRowSelectList.Add(rowItem);
				}
			}
		}

		/// <summary>
		/// Replaces the selection with the row at Index, or just clears it when Index is out of
		/// range. When Visible is set, it scrolls only as far as needed. For example, index 10, row
		/// 20, header 24 and client 200 give top 200 and bottom 44. Any scroll from 44 up to 199
		/// already shows the row fully.
		/// </summary>
		public void SelectRow(bool Visible, int Index)
		{
			if (Index < 0 || Index >= MyRowList.Count)
			{
				Index = -1;
			}
			if (MyRowSelectList.Count > 0)
			{
				foreach (TDRowItem rowItem in MyRowSelectList)
				{
					rowItem.Selected = false;
				}
				MyRowSelectList.Clear();
			}
			if (Index == -1)
			{
				return;
			}
			MyRowList[Index].Selected = true;
			MyRowSelectList.Add(MyRowList[Index]);
			if (!Visible)
			{
				return;
			}
			int top = Index * MyRowHeight;
			int bottom = Index * MyRowHeight + MyColumnHeight + MyRowHeight - ClientHeight;
			if (ScrollPosY >= bottom && ScrollPosY < top)
			{
				return;
			}
			if (ScrollPosY < bottom)
			{
				ScrollPosY = bottom;
			}
			else
			{
				ScrollPosY = top;
			}
		}

		public void SelectRow(bool Visible, int Index, TDVerticalAlignment Alignment)
		{
			if (Index < 0 || Index >= MyRowList.Count)
			{
				Index = -1;
			}
			if (MyRowSelectList.Count > 0)
			{
				foreach (TDRowItem rowItem in MyRowSelectList)
				{
					rowItem.Selected = false;
				}
				MyRowSelectList.Clear();
			}
			if (Index == -1)
			{
				return;
			}
			MyRowList[Index].Selected = true;
			MyRowSelectList.Add(MyRowList[Index]);
			if (!Visible)
			{
				return;
			}
			switch (Alignment)
			{
			case TDVerticalAlignment.Top:
				ScrollPosY = Index * MyRowHeight;
				break;
			case TDVerticalAlignment.Center:
				ScrollPosY = Index * MyRowHeight - (ClientHeight - MyColumnHeight - MyRowHeight) / 2;
				break;
			case TDVerticalAlignment.Bottom:
				ScrollPosY = Index * MyRowHeight - (ClientHeight - MyColumnHeight) + MyRowHeight;
				break;
			}
		}

		/// <summary>
		/// Unlike the index variant, a row not found in the list still clears the previous
		/// selection but selects nothing.
		/// </summary>
		public void SelectRow(bool Visible, TDRowItem Item)
		{
			if (Item == null)
			{
				return;
			}
			if (MyRowSelectList.Count > 0)
			{
				foreach (TDRowItem rowItem in MyRowSelectList)
				{
					rowItem.Selected = false;
				}
				MyRowSelectList.Clear();
			}
			int index = MyRowList.IndexOf(Item);
			if (index != -1)
			{
				Item.Selected = true;
				MyRowSelectList.Add(Item);
				if (Visible)
				{
					int top = index * MyRowHeight;
					int bottom = index * MyRowHeight + MyColumnHeight + MyRowHeight - ClientHeight;
					if (ScrollPosY < bottom || ScrollPosY >= top)
					{
						if (ScrollPosY < bottom)
						{
							ScrollPosY = bottom;
						}
						else
						{
							ScrollPosY = top;
						}
					}
				}
			}
		}

		public void SelectRow(bool Visible, TDRowItem Item, TDVerticalAlignment Alignment)
		{
			if (Item == null)
			{
				return;
			}
			if (MyRowSelectList.Count > 0)
			{
				foreach (TDRowItem rowItem in MyRowSelectList)
				{
					rowItem.Selected = false;
				}
				MyRowSelectList.Clear();
			}
			int index = MyRowList.IndexOf(Item);
			if (index != -1)
			{
				Item.Selected = true;
				MyRowSelectList.Add(Item);
				if (Visible)
				{
					switch (Alignment)
					{
					case TDVerticalAlignment.Top:
						ScrollPosY = index * MyRowHeight;
						break;
					case TDVerticalAlignment.Center:
						ScrollPosY = index * MyRowHeight - (ClientHeight - MyColumnHeight - MyRowHeight) / 2;
						break;
					case TDVerticalAlignment.Bottom:
						ScrollPosY = index * MyRowHeight - (ClientHeight - MyColumnHeight) + MyRowHeight;
						break;
					}
				}
			}
		}

		/// <summary>
		/// Empties columns as well as rows. The edit is ended first, so a commit handler still sees
		/// its row and column.
		/// </summary>
		public void ClearList()
		{
			if (MyEditItem != null)
			{
				MyValueControl.LostFocus();
			}
			MyRowSelectList.Clear();
			MyRowBeginIndex = 0;
			MyRowEndIndex = 0;
			MyColumnList.Clear();
			MyRowList.Clear();
			MyColumnIndex = -1;
			MyColumnItem = null;
			MyColumnSortIndex = -1;
			MyRowIndex = -1;
			MyRowItem = null;
			MySubItem = null;
			MyMoveRowItem = null;
			MyActionType = TDColumnActionType.Nothing;
			if (MyDevice != null && MyDevice.MouseControl == this)
			{
				MyDevice.MouseControl = null;
			}
		}

		/// <summary>
		/// Unflags only the rows in the selection list. Rows flagged but missing from the list, as
		/// during a range drag, keep their flags.
		/// </summary>
		public void ClearSelectList()
		{
			if (MyRowSelectList.Count != 0)
			{
				foreach (TDRowItem rowItem in MyRowSelectList)
				{
					rowItem.Selected = false;
				}
				MyRowSelectList.Clear();
			}
		}

		/// <summary>
		/// Keeps the columns but clears rows, selection, hover, sort column and every column's
		/// direction. It also resets the scroll position and stops auto-scrolling.
		/// </summary>
		public void ClearRowList()
		{
			if (MyEditItem != null)
			{
				MyValueControl.LostFocus();
			}
			MyRowSelectList.Clear();
			MyRowBeginIndex = 0;
			MyRowEndIndex = 0;
			MyRowList.Clear();
			MyColumnIndex = -1;
			MyColumnItem = null;
			MyColumnSortIndex = -1;
			MyRowIndex = -1;
			MyRowItem = null;
			MySubItem = null;
			MyMoveRowItem = null;
			MyActionType = TDColumnActionType.Nothing;
			foreach (TDColumnItem columnItem in MyColumnList)
			{
				columnItem.Unsort = false;
			}
			ResetScrollPos();
			AutoScrollTimer(false);
			if (MyDevice != null && MyDevice.MouseControl == this)
			{
				MyDevice.MouseControl = null;
			}
		}

		/// <summary>
		/// Fits every column to its content and also caps MaxWidth there, so interactive resizing
		/// cannot widen it past its content. Layout is refreshed only by a later UpdateList.
		/// </summary>
		public void ColumnAutoSize()
		{
			for (int i = 0; i < MyColumnList.Count; i++)
			{
				int columnTextWidth = GetColumnTextWidth(i);
				MyColumnList[i].Width = columnTextWidth;
				MyColumnList[i].MaxWidth = columnTextWidth;
			}
		}

		public void ColumnAutoSize(int Index)
		{
			if (Index >= 0 && Index < MyColumnList.Count)
			{
				int columnTextWidth = GetColumnTextWidth(Index);
				MyColumnList[Index].Width = columnTextWidth;
				MyColumnList[Index].MaxWidth = columnTextWidth;
			}
		}

		/// <summary>
		/// Narrows a column to Factor of the client width, clamped to 0 to 1, only when both its
		/// MaxWidth and Width are at least that. For example, client 800 and factor 0.25 give 200.
		/// Results under 10 become 0.
		/// </summary>
		public void ColumnMaxSize(int Index, double Factor)
		{
			if (Index < 0 || Index >= MyColumnList.Count)
			{
				return;
			}
			if (Factor < 0.0)
			{
				Factor = 0.0;
			}
			if (Factor > 1.0)
			{
				Factor = 1.0;
			}
			int width = Convert.ToInt32((double)ClientWidth * Factor);
			if (MyColumnList[Index].MaxWidth >= width && MyColumnList[Index].Width >= width)
			{
				if (width < 10)
				{
					width = 0;
				}
				MyColumnList[Index].Width = width;
			}
		}

		/// <summary>
		/// Reapplies the current sort after data changes and keeps the direction by reversing
		/// afterwards when Unsort is set. A user sort from SortEvent is reversed the same way.
		/// </summary>
		public void UpdateSort()
		{
			if (MyColumnSortIndex == -1)
			{
				return;
			}
			if (this.SortEvent != null)
			{
				bool UserSort = false;
				this.SortEvent(this, ref UserSort, MyColumnSortIndex, MyRowList);
				if (UserSort)
				{
					if (MyColumnList[MyColumnSortIndex].Unsort)
					{
						MyRowList.Reverse();
					}
					return;
				}
			}
			MyRowList.Sort(this);
			if (MyColumnList[MyColumnSortIndex].Unsort)
			{
				MyRowList.Reverse();
			}
		}

		/// <summary>
		/// Recomputes the whole layout. The order matters: X positions must exist before the
		/// visible column range is found, and the extents must be set before OnResize.
		/// </summary>
		public void UpdateList()
		{
			SetListColumnPosX();
			SetListColumnIndex();
			SetListRowIndex();
			SetListSize();
			OnResize();
		}

		/// <summary>
		/// Rebuilds the selection list from the rows' Selected flags, for callers that set flags
		/// directly.
		/// </summary>
		public void UpdateSelectList()
		{
			MyRowSelectList.Clear();
			if (MyRowList.Count == 0)
			{
				return;
			}
			foreach (TDRowItem rowItem in MyRowList)
			{
				if (rowItem.Selected)
				{
					MyRowSelectList.Add(rowItem);
				}
			}
		}

		/// <summary>
		/// Like ColumnAutoSize, but only shrinks columns wider than their content. Narrower columns
		/// keep their width while their MaxWidth is raised to the content width.
		/// </summary>
		public void UpdateAutoSize()
		{
			for (int i = 0; i < MyColumnList.Count; i++)
			{
				int width = MyColumnList[i].Width;
				int textWidth = GetColumnTextWidth(i);
				if (width > textWidth)
				{
					MyColumnList[i].Width = textWidth;
				}
				MyColumnList[i].MaxWidth = textWidth;
			}
		}

		public void UpdateAutoSize(int Index)
		{
			if (Index >= 0 && Index < MyColumnList.Count)
			{
				int width = MyColumnList[Index].Width;
				int textWidth = GetColumnTextWidth(Index);
				if (width > textWidth)
				{
					MyColumnList[Index].Width = textWidth;
				}
				MyColumnList[Index].MaxWidth = textWidth;
			}
		}

		/// <summary>
		/// Clearing the cached row makes OnClientMouseMove treat the hover as changed. The cursor
		/// and action are then recomputed after rows were changed under a still pointer.
		/// </summary>
		public void UpdateHoverRowItem()
		{
			MyRowItem = null;
			OnClientMouseMove(false);
		}

		/// <summary>
		/// Sets the text and remeasures it with the cell's font or the control font, adding one
		/// average character width for italic fonts as AddRowItem does.
		/// </summary>
		public void UpdateSubItemText(TDRowSubItem Item, string Text)
		{
			if (Item != null)
			{
				Item.Text = Text;
				if (Item.Font == null)
				{
					Item.TextWidth = GetTextWidth(MyFont, Text);
				}
				else if (Item.Font.Italic)
				{
					Item.TextWidth = GetTextWidth(Item.Font, Text) + Item.Font.AveCharWidth;
				}
				else
				{
					Item.TextWidth = GetTextWidth(Item.Font, Text);
				}
			}
		}

		/// <summary>
		/// Checks ColumnIndex against the column count but not against this row's ItemList length.
		/// </summary>
		public void UpdateSubItemText(TDRowItem Item, int ColumnIndex, string Text)
		{
			if (Item == null || ColumnIndex < 0 || ColumnIndex >= MyColumnList.Count)
			{
				return;
			}
			Item.ItemList[ColumnIndex].Text = Text;
			if (Item.ItemList[ColumnIndex].Font == null)
			{
				Item.ItemList[ColumnIndex].TextWidth = GetTextWidth(MyFont, Text);
			}
			else if (Item.ItemList[ColumnIndex].Font.Italic)
			{
				Item.ItemList[ColumnIndex].TextWidth = GetTextWidth(Item.ItemList[ColumnIndex].Font, Text) + Item.ItemList[ColumnIndex].Font.AveCharWidth;
			}
			else
			{
				Item.ItemList[ColumnIndex].TextWidth = GetTextWidth(Item.ItemList[ColumnIndex].Font, Text);
			}
		}

		public void UpdateSubItemText(int ColumnIndex, int RowIndex, string Text)
		{
			if (ColumnIndex >= 0 && ColumnIndex < MyColumnList.Count && RowIndex >= 0 && RowIndex < MyRowList.Count)
			{
				TDRowItem rowItem = MyRowList[RowIndex];
				rowItem.ItemList[ColumnIndex].Text = Text;
				if (rowItem.ItemList[ColumnIndex].Font == null)
				{
					rowItem.ItemList[ColumnIndex].TextWidth = GetTextWidth(MyFont, Text);
				}
				else if (rowItem.ItemList[ColumnIndex].Font.Italic)
				{
					rowItem.ItemList[ColumnIndex].TextWidth = GetTextWidth(rowItem.ItemList[ColumnIndex].Font, Text) + rowItem.ItemList[ColumnIndex].Font.AveCharWidth;
				}
				else
				{
					rowItem.ItemList[ColumnIndex].TextWidth = GetTextWidth(rowItem.ItemList[ColumnIndex].Font, Text);
				}
			}
		}

		/// <summary>
		/// Orders by the sort column's text with String.CompareTo, which compares using the current
		/// culture. Null sorts before any text. Equal texts are decided by the first differing
		/// column in MyColumnSortDefaultArray, skipping the sort column. With no such array, or no
		/// difference, they compare equal.
		/// </summary>
		public int Compare(TDRowItem x, TDRowItem y)
		{
			string textX = x.ItemList[MyColumnSortIndex].Text;
			string textY = y.ItemList[MyColumnSortIndex].Text;
			if (textY == textX)
			{
				if (MyColumnSortDefaultArray == null)
				{
					return 0;
				}
				for (int i = 0; i < MyColumnSortDefaultArray.Length; i++)
				{
					int columnIndex = MyColumnSortDefaultArray[i];
					if (MyColumnSortIndex != columnIndex)
					{
						textX = x.ItemList[columnIndex].Text;
						textY = y.ItemList[columnIndex].Text;
						if (textY != textX)
						{
							if (textX == null)
							{
								return -1;
							}
							if (textY == null)
							{
								return 1;
							}
							return textX.CompareTo(textY);
						}
					}
				}
				return 0;
			}
			if (textX == null)
			{
				return -1;
			}
			if (textY == null)
			{
				return 1;
			}
			return textX.CompareTo(textY);
		}

		/// <summary>
		/// Both enumerators walk the live row list, so rows must not be added or removed while
		/// enumerating.
		/// </summary>
		IEnumerator<TDRowItem> IEnumerable<TDRowItem>.GetEnumerator()
		{
			return new TDRowEnumerator(MyRowList);
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return new TDRowEnumerator(MyRowList);
		}
	}
}
