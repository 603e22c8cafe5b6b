/*
 * Displays a scrollable list of rows. Each row is a horizontal run of data cells, and a row can
 * hold child rows that are spliced into the display when it is expanded. MyRowList is the flat
 * list of rows currently shown, in display order, and painting, hit testing and scrolling all
 * index into it with row index = pixel Y / MyRowHeight. Mouse handlers find the cell under the
 * cursor through GetRowDataItem, cache it in MyRowItem and MyItem, and then act on that cell's
 * ActionType (expand, click, select, toggle, range-select, move, edit), raising the matching
 * events. Selection is held both in each row's Selected flag and in MyRowSelectList, which the
 * handlers clear, refill or rebuild. The public add, insert and remove methods only edit the
 * lists, so callers must follow them with UpdateList to recompute the scroll extents and the
 * visible row range.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using TDDraw;

namespace TDDrawUser
{
    /// <summary>
    /// 数据信息列表控件
    /// <para>面板控件子类</para>
    /// </summary>
    public class TDDataControl : TDScrollControl, IComparer<TDDataRowItem>, IEnumerable<TDDataRowItem>, IEnumerable
    {
        #region 委托结构
        /// <summary>
        /// Down is true when raised from the press handler and false when raised from the release
        /// handler. RowIndex is a position in the flat displayed list, not in the parent's RowList.
        /// </summary>
        public delegate void ClickHandler(bool Down, MouseButtons Button, int RowIndex, TDDataRowItem RowItem, int ItemIndex, TDDataItem Item);
        /// <summary>
        /// Count is 0 for presses and for clicks on empty space. After a range-select drag it is
        /// the size of the rebuilt MyRowSelectList.
        /// </summary>
        public delegate void MultiHandler(bool Down, MouseButtons Button, int Count);
        public delegate void HoverHandler(int RowIndex, TDDataRowItem RowItem, int ItemIndex, TDDataItem Item);
        public delegate void DragHandler(int RowIndex, TDDataRowItem RowItem, int ItemIndex, TDDataItem Item, DragEventArgs Args);
        public delegate void DragLeaveHandler();
        public delegate void EditBeginHandler(TDValueArgs Args, int RowIndex, TDDataRowItem RowItem, int ItemIndex, TDDataItem Item);
        /// <summary>
        /// Error is passed by reference so a handler can mark the edited value as rejected. The
        /// call is forwarded from the editor's ChangedEvent together with the recorded edit target.
        /// </summary>
        public delegate void EditHandler(object Value, ref bool Error, int RowIndex, TDDataRowItem RowItem, int ItemIndex, TDDataItem Item);
        public delegate void EditEndHandler(object Value, int RowIndex, TDDataRowItem RowItem, int ItemIndex, TDDataItem Item);
        /// <summary>
        /// OverItem receives MyMoveItem, the row the cursor is over during a move drag. On press it
        /// is the pressed row itself.
        /// </summary>
        public delegate void MoveHandler(bool Down, MouseButtons Button, int RowIndex, TDDataRowItem RowItem, TDDataRowItem OverItem);
        #endregion

        #region 事件定义
        /// <summary>
        /// On press this is raised before the RowList checks, so a handler can fill RowList at that
        /// moment and the expansion then proceeds. On release it is raised when the row ended up
        /// expanded.
        /// </summary>
        public event ClickHandler ExpandedEvent;
        /// <summary>
        /// On press this is raised after the child rows have been removed from the flat list but
        /// while the row's Expanded flag is still true. On release it is raised when the row ended
        /// up collapsed.
        /// </summary>
        public event ClickHandler ReducedEvent;
        public event ClickHandler ClickEvent;
        public event ClickHandler SelectEvent;
        public event ClickHandler ToggleSelectEvent;
        /// <summary>
        /// Raised with Down true when a press clears the selection or starts a range, and with Down
        /// false and the final count on release.
        /// </summary>
        public event MultiHandler MultiSelectEvent;
        public event HoverHandler HoverEvent;
        /// <summary>
        /// Enter fires on every drag entry. Over fires only when the hovered cell changes, and Drop
        /// fires with the cell that was last hovered.
        /// </summary>
        public event DragHandler DragEnterEvent;
        public event DragHandler DragOverEvent;
        public event DragHandler DragDropEvent;
        public event DragLeaveHandler DragLeaveEvent;
        /// <summary>
        /// The handler fills the supplied TDValueArgs. The inline editor opens only if Args.Code is
        /// left as something other than TypeCode.Empty.
        /// </summary>
        public event EditBeginHandler EditBeginEvent;
        public event EditHandler EditEvent;
        /// <summary>
        /// When this has a subscriber, storing the edited value is left to the handler. Otherwise
        /// ValueControl_LostFocus writes Value.ToString() into the cell itself.
        /// </summary>
        public event EditEndHandler EditEndEvent;
        public event MoveHandler MoveEvent;
        #endregion

        //数据
        protected static TDDrawImage MyDefaultSymbolImage = TDGlobalSetting.ZoomImage(Properties.Resources.ImageDataControlSmall, Properties.Resources.ImageDataControlMiddle, Properties.Resources.ImageDataControlLarge, 6, 6);
        /// <summary>
        /// Rows in display order: each row is followed directly by the displayed descendants of
        /// that row when it is expanded. Row i occupies pixels i*MyRowHeight up to
        /// (i+1)*MyRowHeight.
        /// </summary>
        protected List<TDDataRowItem> MyRowList; //列表
        /// <summary>
        /// Mirrors rows whose Selected flag is set. The handlers clear and refill it, and
        /// UpdateSelectList rebuilds it from the displayed rows only.
        /// </summary>
        protected List<TDDataRowItem> MyRowSelectList; //已选列表
        /// <summary>
        /// Row under the cursor while a move-select drag is in progress. It is passed to MoveEvent
        /// as OverItem and reset to null by DoDragDrop.
        /// </summary>
        protected TDDataRowItem MyMoveItem; //移动项
        protected TDDataRowItem MyDragItem; //拖动项

        /// <summary>
        /// Parent shared by every row a range-select drag may select. It is set on press and
        /// cleared on release. Rows with a different Parent are only flagged with a No cursor and
        /// are never selected.
        /// </summary>
        protected TDDataRowItem MySelectParent;

        /// <summary>
        /// Row under the mouse as last resolved by a hover pass. Comparing it, together with
        /// MyItem, against a fresh hit test is how hover changes are detected.
        /// </summary>
        protected TDDataRowItem MyRowItem;
        protected TDDataItem MyItem;
        /// <summary>
        /// Target of the open inline editor, recorded by OpenValueControl. MyEditItem being
        /// non-null is the sign that an editor is open, and several handlers test it.
        /// </summary>
        protected TDDataRowItem MyEditRowItem;
        protected TDDataItem MyEditItem;
        /// <summary>
        /// These two indexes are not cleared by CloseValueControl, so they stay valid for
        /// EditEndEvent after the editor closes.
        /// </summary>
        protected int MyEditRowIndex;
        protected int MyEditIndex;

        //变量
        protected bool MyUseMultiUnselected; //启用多重反选
        /// <summary>
        /// Font height plus MyTextBorderHeight. It is recomputed only by the Font setter.
        /// </summary>
        protected int MyRowHeight; //行高

        /// <summary>
        /// Flat-list index of the hovered row, or -1 when the mouse is over empty space or outside
        /// the control.
        /// </summary>
        protected int MyRowIndex;
        /// <summary>
        /// Row drawn with hover colours. It stays -1 unless the hovered cell has UseItemIndex or
        /// UseRowIndex set.
        /// </summary>
        protected int MyRowHoverIndex;

        /// <summary>
        /// Half-open range [begin, end) of the rows that OnClientPaint draws, computed by
        /// SetListRowIndex from the scroll position and the client height.
        /// </summary>
        protected int MyRowBeginIndex;
        protected int MyRowEndIndex;

        /// <summary>
        /// Anchor row of a drag range-selection, or -1 when no range drag is active. The scroll
        /// handlers test it to decide whether to extend the range.
        /// </summary>
        protected int MyRowSelectBeginIndex;
        /// <summary>
        /// Row the range currently reaches. SetMultiSelection compares the row under the mouse
        /// against it to decide what to select or deselect.
        /// </summary>
        protected int MyRowSelectEndIndex;

        protected int MyItemIndex;
        /// <summary>
        /// Hovered cell index. A value of -1 while MyRowHoverIndex is set means every cell of that
        /// row paints as hovered.
        /// </summary>
        protected int MyItemHoverIndex;
        protected int MyItemSelectIndex;

        /// <summary>
        /// Left and top text padding. MyTextBorderWidth and MyTextBorderHeight are the total
        /// horizontal and vertical padding, so the right padding is MyTextBorderWidth - MyTextPosX.
        /// </summary>
        protected int MyTextPosX; //文本X位置
        protected int MyTextPosY; //文本Y位置
        /// <summary>
        /// Client-space top-left corner of the hovered cell, set by GetRowDataItem and used to
        /// anchor the tooltip.
        /// </summary>
        protected int MyHoverPosX;
        protected int MyHoverPosY;
        protected int MyTextBorderWidth; //文本边框宽度
        protected int MyTextBorderHeight; //文本边框高度

        protected TDDrawFont MyFont; //文本字体
        /// <summary>
        /// Indexed by a cell's FontIndex. Index 0 selects MyFont instead, so entry 0 of this array
        /// is not read here.
        /// </summary>
        protected TDDrawFont[] MyFontArray; //文本字体组

        protected uint MyTextColor; //文本颜色
        protected uint MyBackColor; //背景颜色
        protected uint MyHoverColor; //悬停颜色
        /// <summary>
        /// Blended into a cell's BackColorArray colour when it is hovered. Plain cells use
        /// MyHoverColor directly instead.
        /// </summary>
        protected uint MyHoverCombineColor; //悬停颜色
        protected uint MySelectColor; //选择颜色
        /// <summary>
        /// Blended into a cell's BackColorArray colour when its row is selected. Plain cells are
        /// filled with MySelectColor.
        /// </summary>
        protected uint MySelectCombineColor; //选择颜色
        protected uint MyBorderColor; //边框颜色

        protected uint MyEditBackColor; //编辑框背景颜色

        /// <summary>
        /// Indexed by FrontColorIndex. Index 0 means MyTextColor is used instead.
        /// </summary>
        protected uint[] MyFrontColorArray; //文字颜色组
        /// <summary>
        /// Indexed by BackColorIndex. Index 0 means the cell gets the default hover and select
        /// fills.
        /// </summary>
        protected uint[] MyBackColorArray; //背景颜色组

        /// <summary>
        /// One colour per pixel line of a row, built by CreateRoundColor and drawn by
        /// DrawLineXColorArray for UseButton cells. They are built in the constructor from the row
        /// height at that moment, and the Font setter does not rebuild them.
        /// </summary>
        protected uint[] MyButtonColorArray; //按钮所在行颜色组
        protected uint[] MyButtonHoverColorArray; //悬停在按钮所在行颜色组
        protected uint[] MyButtonSelectColorArray; //按钮所在行已选颜色组
        protected uint[] MyButtonSelectHoverColorArray; //悬停在按钮所在行已选颜色组

        /// <summary>
        /// Horizontal strip of images of equal size. Image n is cut from x = n *
        /// MyImageStripSize.Width, y = 0.
        /// </summary>
        protected TDDrawImage MyImageStrip; //影像条
        protected Size MyImageStripSize; //影像条尺寸

        /// <summary>
        /// Three-frame strip for expand glyphs. Frame 0 is collapsed, frame 1 is expanded, and
        /// frame 2 is used when RowList exists but is empty.
        /// </summary>
        protected TDDrawImage MyImageExpandedStrip; //折叠影像条
        protected Size MyImageExpandedStripSize; //折叠影像条尺寸

        protected int MyMouseRefPosX; //拖动表头参考点
        /// <summary>
        /// True between a press and its release on a cell that sets it. While true, a hovered
        /// UseButton cell paints in its pressed fill.
        /// </summary>
        protected bool MyButtonDown; //按下按钮

        /// <summary>
        /// Created on the first edit and reused afterwards. It is in MyChildList only while an edit
        /// is open.
        /// </summary>
        protected TDValueControl MyValueControl; //编辑框
        protected TDTipItem MyTipItem; //沾贴信息项目
        /// <summary>
        /// Effect reported by the last drag feedback. It lets OnClientDragFeedback skip cursor work
        /// when the effect has not changed, and DoDragDrop returns it.
        /// </summary>
        protected DragDropEffects MyDragEffects; //拖动效应
        protected bool MyDragUseDefaultCursors; //拖动使用默认光标

        //属性__________
        public bool Enabled { get { return this.MyEnabled; } set { this.MyEnabled = value; } } //启用状态
        /// <summary>
        /// When true, pressing on empty space or on a cell with ActionType Nothing deselects
        /// everything and raises MultiSelectEvent.
        /// </summary>
        public bool UseMultiUnselected { get { return this.MyUseMultiUnselected; } set { this.MyUseMultiUnselected = value; } } //启用多重反选
        public uint BackColor { get { return this.MyBackColor; } set { this.MyBackColor = value; } } //背景颜色
        public uint EditBackColor { get { return this.MyEditBackColor; } set { this.MyEditBackColor = value; } } //编辑框背景颜色
        public uint BorderColor { get { return this.MyBorderColor; } set { this.MyBorderColor = value; } } //边框颜色
        public uint HoverColor { get { return this.MyHoverColor; } set { this.MyHoverColor = value; } } //悬停颜色
        public uint HoverCombineColor { get { return this.MyHoverCombineColor; } set { this.MyHoverCombineColor = value; } } //悬停颜色
        public uint SelectColor { get { return this.MySelectColor; } set { this.MySelectColor = value; } } //选择颜色
        public uint SelectCombineColor { get { return this.MySelectCombineColor; } set { this.MySelectCombineColor = value; } } //选择颜色
        public uint TextColor { get { return this.MyTextColor; } set { this.MyTextColor = value; } } //文本颜色

        /// <summary>
        /// The getter rebuilds the right and bottom values as totals minus left and top. So
        /// Padding(10,4,10,4) is stored as 10, 4, 20, 8 and read back unchanged. The row height
        /// only picks up a new vertical total the next time Font is assigned.
        /// </summary>
        public Padding TextBorderPadding //文本边框位置
        {
            get { return new Padding(this.MyTextPosX, this.MyTextPosY, this.MyTextBorderWidth - this.MyTextPosX, this.MyTextBorderHeight - this.MyTextPosY); }
            set { this.MyTextPosX = value.Left; this.MyTextPosY = value.Top; this.MyTextBorderWidth = value.Horizontal; this.MyTextBorderHeight = value.Vertical; }
        }

        public uint[] FrontColorArray { get { return this.MyFrontColorArray; } set { this.MyFrontColorArray = value; } } //文字颜色组
        public uint[] BackColorArray { get { return this.MyBackColorArray; } set { this.MyBackColorArray = value; } } //背景颜色组

        /// <summary>
        /// Assigning null falls back to MenuFont. With font height 16 and vertical padding 8, rows
        /// become 24 px, and 24 is also the scroll-button and wheel step, so one step moves one
        /// row. The horizontal step is the average character width.
        /// </summary>
        public TDDrawFont Font //文本字体
        {
            get { return this.MyFont; }
            set
            {
                if (value == null) value = TDDrawFont.MenuFont;
                this.MyFont = value;
                this.MyRowHeight = value.Height + this.MyTextBorderHeight;
                this.ButtonStepX = this.MyFont.AveCharWidth;
                this.ButtonStepY = this.MyRowHeight;
                this.WheelStepX = this.MyFont.AveCharWidth;
                this.WheelStepY = this.MyRowHeight;
            }
        }

        public TDDrawFont[] FontArray { get { return this.MyFontArray; } set { this.MyFontArray = value; } } //文本字体组
        /// <summary>
        /// Reads and writes the shared device cursor, which the hover and drag handlers also set.
        /// </summary>
        public Cursor Cursor { get { return this.MyDevice.Cursor; } set { this.MyDevice.Cursor = value; } } //光标
        /// <summary>
        /// When null, drag feedback keeps the system default cursor for a refused drop.
        /// DragCursorOK does the same for an accepted drop.
        /// </summary>
        public Cursor DragCursorNone { get; set; } //拖动禁止光标
        public Cursor DragCursorOK { get; set; } //拖动允许光标
        public TDDrawImage ImageStrip { get { return this.MyImageStrip; } set { this.MyImageStrip = value; } } //影像条
        public Size ImageStripSize { get { return this.MyImageStripSize; } set { this.MyImageStripSize = value; } } //影像条尺寸
        public int RowSelectCount { get { return this.MyRowSelectList.Count; } } //已选数量
        /// <summary>
        /// Returns the live list itself, so a caller that edits it also changes what the control
        /// treats as selected.
        /// </summary>
        public List<TDDataRowItem> RowSelectList { get { return this.MyRowSelectList; } } //已选项集合
        //只进属性
        public TDDataRowItem RowSingleSelectItem //单选项
        {
            // Returns null unless exactly one row is in MyRowSelectList.
            get
            {
                if (this.MyRowSelectList.Count != 1) return null;
                return this.MyRowSelectList[0];
            }
        }

        /// <summary>
        /// First row in MyRowSelectList order. That is the order rows were added, which after a
        /// range-select is tree order rather than the order they were clicked.
        /// </summary>
        public TDDataRowItem RowFirstSelectItem//首选项
        {
            get
            {
                if (this.MyRowSelectList.Count == 0) return null;
                return this.MyRowSelectList[0];
            }
        } 

        public int RowHeight { get { return this.MyRowHeight; } }
        /// <summary>
        /// Counts only rows in the flat list. Children of collapsed rows are not included.
        /// </summary>
        public int RowCount { get { return this.MyRowList.Count; } }

        /// <summary>
        /// 创建数据信息列表控件
        /// </summary>
        public TDDataControl()
        {
            //数据初始
            this.MyEnabled = true;
            // The default constructor and the padding constructor share this initialisation and
            // differ only in how the text padding is set.
            this.MyBackColor = 0xFFFFFFFF;
            this.MyHoverColor = 0xFFF0F0F0;
            this.MyHoverCombineColor = 0xFFE0E0E0;
            this.MySelectColor = 0xFFE8E8E8;
            this.MySelectCombineColor = 0xFFC0C0C0;
            this.MyTextColor = 0xFF000000;
            this.MyBorderColor = 0xFFE8E8E8;

            this.MyEditBackColor = 0xFFFFFFE8;

            // Both lists must exist before Font is assigned below, because the hover and paint
            // code read them.
            this.MyRowList = new List<TDDataRowItem>();
            this.MyRowSelectList = new List<TDDataRowItem>();

            // Left 10 and top 4 with totals 20 and 8, which means 10 px on the right and 4 px at
            // the bottom.
            this.MyTextPosX = 10;
            this.MyTextPosY = 4;
            this.MyTextBorderWidth = 20;
            this.MyTextBorderHeight = 8;

            // Must come after the padding so MyRowHeight includes MyTextBorderHeight, and before
            // the button colour arrays, which are sized from MyRowHeight.
            this.Font = TDDrawFont.MenuFont;

            // -1 marks that no row is hovered yet.
            this.MyRowIndex = -1;

            this.MyRowHoverIndex = -1;

            // -1 marks that no range-select drag is in progress.
            this.MyRowSelectBeginIndex = -1;

            // All instances start with the shared static glyph strip, sized through the global
            // zoom setting.
            this.MyImageExpandedStrip = MyDefaultSymbolImage;
            this.MyImageExpandedStripSize = TDGlobalSetting.ZoomSize(6, 6);
            this.MyTipItem = new TDTipItem();

            //按钮颜色组
            this.MyButtonColorArray = CreateRoundColor(this.MyRowHeight, 1, 0.3, GetColorS(0xFFF8F8F8), GetColorS(0xFFFFFFFF), GetColorS(0xFFFAFAFA), GetColorS(0xFFF4F4F4));
            // Each array holds one colour per pixel line of a row. The hover variants use a
            // different blend factor and base colours from the normal variants.
            this.MyButtonHoverColorArray = CreateRoundColor(this.MyRowHeight, 1, 0.6, GetColorS(0xFFF4F4F4), GetColorS(0xFFFFFFFF), GetColorS(0xFFF4F4F4), GetColorS(0xFFE8E8E8));

            // The selected-row variants are drawn on UseButton cells of selected rows.
            this.MyButtonSelectColorArray = CreateRoundColor(this.MyRowHeight, 1, 0.3, GetColorS(0xFFEAEAEA), GetColorS(0xFFF4F4F4), GetColorS(0xFFEAEAEA), GetColorS(0xFFE0E0E0));
            this.MyButtonSelectHoverColorArray = CreateRoundColor(this.MyRowHeight, 1, 0.6, GetColorS(0xFFF0F0F0), GetColorS(0xFFF8F8F8), GetColorS(0xFFF0F0F0), GetColorS(0xFFE4E4E4));
        }

        /// <summary>
        /// 创建数据信息列表控件
        /// </summary>
        public TDDataControl(Padding TextPadding)
        {
            //数据初始
            this.MyEnabled = true;
            this.MyBackColor = 0xFFFFFFFF;
            this.MyHoverColor = 0xFFF0F0F0;
            this.MyHoverCombineColor = 0xFFE0E0E0;
            this.MySelectColor = 0xFFE8E8E8;
            this.MySelectCombineColor = 0xFFC0C0C0;
            this.MyTextColor = 0xFF000000;
            this.MyBorderColor = 0xFFE8E8E8;

            this.MyEditBackColor = 0xFFFFFFE8;

            this.MyRowList = new List<TDDataRowItem>();
            this.MyRowSelectList = new List<TDDataRowItem>();

            // Padding.Horizontal and Padding.Vertical are left+right and top+bottom, which are the
            // totals this class stores.
            this.MyTextPosX = TextPadding.Left;
            this.MyTextPosY = TextPadding.Top;
            this.MyTextBorderWidth = TextPadding.Horizontal;
            this.MyTextBorderHeight = TextPadding.Vertical;

            // As in the default constructor, assigning Font here derives the row height from the
            // padding set just above.
            this.Font = TDDrawFont.MenuFont;

            this.MyRowIndex = -1;

            this.MyRowHoverIndex = -1;

            this.MyRowSelectBeginIndex = -1;

            this.MyImageExpandedStrip = MyDefaultSymbolImage;
            this.MyImageExpandedStripSize = TDGlobalSetting.ZoomSize(6, 6);
            this.MyTipItem = new TDTipItem();

            //按钮颜色组
            this.MyButtonColorArray = CreateRoundColor(this.MyRowHeight, 1, 0.3, GetColorS(0xFFF8F8F8), GetColorS(0xFFFFFFFF), GetColorS(0xFFFAFAFA), GetColorS(0xFFF4F4F4));
            this.MyButtonHoverColorArray = CreateRoundColor(this.MyRowHeight, 1, 0.6, GetColorS(0xFFF4F4F4), GetColorS(0xFFFFFFFF), GetColorS(0xFFF4F4F4), GetColorS(0xFFE8E8E8));

            this.MyButtonSelectColorArray = CreateRoundColor(this.MyRowHeight, 1, 0.3, GetColorS(0xFFEAEAEA), GetColorS(0xFFF4F4F4), GetColorS(0xFFEAEAEA), GetColorS(0xFFE0E0E0));
            this.MyButtonSelectHoverColorArray = CreateRoundColor(this.MyRowHeight, 1, 0.6, GetColorS(0xFFF0F0F0), GetColorS(0xFFF8F8F8), GetColorS(0xFFF0F0F0), GetColorS(0xFFE4E4E4));
        }

        /// <summary>
        /// Relays each change from the editor to EditEvent, together with the edit target that
        /// OpenValueControl recorded.
        /// </summary>
        private void ValueControl_Changed(object Value, ref bool Error) //更新数据值
        {
            if (this.EditEvent != null) EditEvent(Value, ref Error, this.MyEditRowIndex, this.MyEditRowItem, this.MyEditIndex, this.MyEditItem);
        }

        /// <summary>
        /// NewValue true commits the value and false cancels the edit. In both cases the editor is
        /// closed first and hover is refreshed afterwards.
        /// </summary>
        private void ValueControl_LostFocus(bool NewValue, object Value) //失去焦点
        {
            if (NewValue) //修改
            {
                // These copies are taken because CloseValueControl nulls MyEditRowItem and
                // MyEditItem before the event or the default commit needs them.
                TDDataRowItem RowItem = this.MyEditRowItem;
                TDDataItem Item = this.MyEditItem;

                CloseValueControl();

                if (this.EditEndEvent != null) //有代理
                {
                    this.EditEndEvent(Value, this.MyEditRowIndex, RowItem, this.MyEditIndex, Item);
                }
                else //没代理
                {
                    // A null value is stored as an empty string. The cell and its row are then
                    // re-measured, and UpdateList resizes the scroll area in case this row is now
                    // the widest.
                    Item.Data = Value == null ? "" : Value.ToString();
                    SetDataTextWidth(Item);
                    UpdateRowWidth(RowItem);
                    UpdateList(); //更新列表
                }

                // The editor covered the cell, so the hover state under the mouse is recomputed
                // now that it is gone.
                this.MyDevice.UpdateMouseMove();

                //优化
                if (this.MyDevice.MouseControl != this) this.DrawControl();
            }
            else //取消编辑
            {
                // A cancelled edit leaves the cell data and widths unchanged.
                CloseValueControl();
                this.MyDevice.UpdateMouseMove();

                //优化
                if (this.MyDevice.MouseControl != this) this.DrawControl();
            }
        }

        /// <summary>
        /// Any repaint requested by the editor redraws this control's client area, which hosts the
        /// editor.
        /// </summary>
        private void ValueControl_Paint()
        {
            ClientUpdatePaint();
        }

        //-----------自建函数
        /// <summary>
        /// 设置列表索引
        /// </summary>
        protected void SetListRowIndex()
        {
            // Example: row height 24, ScrollPosY 50, client height 100 gives begin 50/24 = 2 and
            // end 150/24 + 1 = 7. The +1 covers a partly visible bottom row. Only end is clamped
            // to the row count.
            this.MyRowBeginIndex = (this.ScrollPosY / this.MyRowHeight);
            this.MyRowEndIndex = ((this.ClientHeight + this.ScrollPosY) / this.MyRowHeight) + 1;
            if (this.MyRowEndIndex > this.MyRowList.Count) this.MyRowEndIndex = this.MyRowList.Count;
        }

        /// <summary>
        /// 设置列表高度
        /// </summary>
        protected void SetListHeight()
        {
            // Sets only the vertical extent. SetListSize sets both.
            this.ScrollMaxY = this.MyRowList.Count * this.MyRowHeight;
        }

        /// <summary>
        /// 设置列表尺寸
        /// </summary>
        protected void SetListSize()
        {
            // An empty list resets both extents to 0. Otherwise width is the widest row's Width
            // and height is count times row height, each plus 1. For example, 3 rows of 24 px give
            // 73.
            if (this.MyRowList.Count == 0)
            {
                SetScrollMax(0, 0);
            }
            else
            {
                int TempWidth = 0;
                int TempHeight = this.MyRowList.Count * this.MyRowHeight;
                for (int i = 0; i < this.MyRowList.Count; i++)
                {
                    if (TempWidth < this.MyRowList[i].Width) TempWidth = this.MyRowList[i].Width;
                }
                SetScrollMax(TempWidth + 1, TempHeight + 1);
            }
        }

        /// <summary>
        /// 设置父项已选
        /// </summary>
        /// <param name="Selected">已选</param>
        /// <param name="Parent">父项</param>
        protected void SetParentSelected(bool Selected, TDDataRowItem Parent)
        {
            // Sets Selected on Parent and on every ancestor above it, up to a row whose Parent is
            // null.
            if (Parent == null) return;
            Parent.Selected = Selected;
            SetParentSelected(Selected, Parent.Parent); //递归
        }

        /// <summary>
        /// 设置已选列表
        /// </summary>
        /// <param name="Selected">已选</param>
        /// <param name="RowItem">行项</param>
        protected void SetSelectList(bool Selected, TDDataRowItem RowItem)
        {
            // Selected here means an ancestor has already been listed. The first selected row on
            // each path down the tree is added to MyRowSelectList, and every row beneath it gets
            // Selected cleared. For example, with A and its child B both selected, A is listed and
            // B's flag is reset.
            if (RowItem == null) return;
            if (Selected)
            {
                RowItem.Selected = false;
            }
            else
            {
                if (RowItem.Selected)
                {
                    this.MyRowSelectList.Add(RowItem); //添加选择项
                    Selected = true;
                }
            }
            // The recursion goes through RowList whether or not the row is expanded, so collapsed
            // subtrees are handled too.
            if (RowItem.RowList == null) return;
            foreach (TDDataRowItem SubRowItem in RowItem.RowList) //查询子项
            {
                SetSelectList(Selected, SubRowItem); //递归
            }
        }

        /// <summary>
        /// 设置行项宽度
        /// </summary>
        /// <param name="Parent">父项</param>
        protected void SetRowListWidth(TDDataRowItem Parent)
        {
            // Visits the whole subtree, including rows not in the flat list, and sets Parent links
            // and row widths so the rows are ready whenever they are displayed.
            if (Parent.RowList == null) return;
            foreach (TDDataRowItem RowItem in Parent.RowList)
            {
                RowItem.Parent = Parent;
                RowItem.Width = GetDataListWidth(RowItem.DataList); //更新整行宽度
                if (RowItem.RowList != null) SetRowListWidth(RowItem); //递归
            }
        }

        /// <summary>
        /// 设置多项选择
        /// </summary>
        /// <returns>返回更新结果</returns>
        protected bool SetMultiSelection()
        {
            // Moves the end of the drag range to the row under the mouse, clamped to the list
            // bounds. It returns false without changes when that row is already the end. The
            // anchor row itself is never changed here, because the release handler decides its
            // state.
            int TempIndex = (this.ScrollPosY + this.MyMouseLocation.Y) / this.MyRowHeight;
            if (TempIndex < 0) TempIndex = 0;
            if (TempIndex >= this.MyRowList.Count) TempIndex = this.MyRowList.Count - 1;
            if (this.MyRowSelectEndIndex == TempIndex) return false;

            // The cursor signals whether the row under the mouse shares the drag's parent and can
            // therefore be selected.
            if (this.MyRowList[TempIndex].Parent == this.MySelectParent)
            {
                if (this.MyDevice.Cursor != Cursors.NoMoveVert)
                {
                    this.MyDevice.Cursor = Cursors.NoMoveVert;
                }
            }
            else
            {
                if (this.MyDevice.Cursor != Cursors.No) this.MyDevice.Cursor = Cursors.No;
            }

            // Case: the mouse is above the anchor. Example: anchor 5, old end 8, new 3. Rows 8, 7
            // and 6 are deselected and the end collapses to 5. Then rows 3 and 4 are selected
            // where their parent matches.
            if (this.MyRowSelectBeginIndex > TempIndex)
            {
                if (this.MyRowSelectBeginIndex < this.MyRowSelectEndIndex)
                {
                    for (int i = this.MyRowSelectEndIndex; i > this.MyRowSelectBeginIndex; i--)
                    {
                        this.MyRowList[i].Selected = false;
                    }
                    this.MyRowSelectEndIndex = this.MyRowSelectBeginIndex;
                }

                // The old end is still above the new row, so the range shrank toward the anchor.
                // The rows from the old end up to the new row, exclusive, are deselected.
                if (this.MyRowSelectEndIndex < TempIndex)
                {
                    for (int i = this.MyRowSelectEndIndex; i < TempIndex; i++)
                    {
                        this.MyRowList[i].Selected = false;
                    }
                }
                else
                {
                    for (int i = TempIndex; i < this.MyRowSelectEndIndex; i++)
                    {
                        if (this.MyRowList[i].Parent == this.MySelectParent)
                        {
                            this.MyRowList[i].Selected = true;
                        }
                    }
                }
            }
            else
            {
                // Case: the mouse is at or below the anchor. If the range was previously above the
                // anchor, it is first cleared back to the anchor.
                if (this.MyRowSelectBeginIndex > this.MyRowSelectEndIndex)
                {
                    for (int i = this.MyRowSelectEndIndex; i < this.MyRowSelectBeginIndex; i++)
                    {
                        this.MyRowList[i].Selected = false;
                    }
                    this.MyRowSelectEndIndex = this.MyRowSelectBeginIndex;
                }

                // Shrinking downward from a larger range. Example: anchor 5, old end 9, new 7.
                // Rows 9 and 8 are deselected.
                if (this.MyRowSelectEndIndex > TempIndex)
                {
                    for (int i = this.MyRowSelectEndIndex; i > TempIndex; i--)
                    {
                        this.MyRowList[i].Selected = false;
                    }
                }
                else
                {
                    // Growing downward. Example: anchor 5, end 5, new 7. Rows 7 and 6 are selected
                    // if they share MySelectParent.
                    for (int i = TempIndex; i > this.MyRowSelectEndIndex; i--)
                    {
                        if (this.MyRowList[i].Parent == this.MySelectParent)
                        {
                            this.MyRowList[i].Selected = true;
                        }
                    }
                }
            }
            this.MyRowSelectEndIndex = TempIndex;
            return true;
        }

        /// <summary>
        /// 设置数据项目的文本宽度
        /// </summary>
        /// <param name="Item">项目</param>
        protected void SetDataTextWidth(TDDataItem Item)
        {
            // Only Text cells are measured. Width is the text width plus the horizontal padding,
            // so 50 px of text gives 70.
            if (Item.DisplayType != TDDataDisplayType.Text) return;

            if (Item.FontIndex == 0)
            {
                Item.Width = this.MyFont.GetTextWidth((string)Item.Data) + this.MyTextBorderWidth;
            }
            else
            {
                Item.Width = this.MyFontArray[Item.FontIndex].GetTextWidth((string)Item.Data) + this.MyTextBorderWidth;
            }
        }

        /// <summary>
        /// 获取行数据项
        /// </summary>
        /// <param name="RowIndex">行索引</param>
        /// <param name="RowItem">行项</param>
        /// <param name="ItemIndex">项索引</param>
        /// <param name="Item">项目</param>
        protected void GetRowDataItem(ref int RowIndex, ref TDDataRowItem RowItem, ref int ItemIndex, ref TDDataItem Item)
        {
            // Outputs are left untouched when the mouse is below the last row, so callers' initial
            // -1 and null mean nothing is there. A row with no cells yields RowIndex and RowItem
            // but a null Item.
            int TempRowIndex = (this.MyMouseLocation.Y + this.ScrollPosY) / this.MyRowHeight;
            if (TempRowIndex >= this.MyRowList.Count) return;
            RowIndex = TempRowIndex;
            RowItem = this.MyRowList[TempRowIndex];
            List<TDDataItem> DataList = RowItem.DataList;
            if (DataList == null || DataList.Count == 0) return;

            int TempX = -this.ScrollPosX;
            // Cells are walked left to right, accumulating their right edges from -ScrollPosX.
            // Example: widths 70 and 40, no scroll, mouse X 90. The first edge 70 is passed and
            // the second edge 110 is hit, so the cell is index 1 with HoverPosX 70.
            for (int i = 0; i < DataList.Count; i++)
            {
                TempX = TempX + DataList[i].Width;
                if (this.MyMouseLocation.X < TempX)
                {
                    ItemIndex = i;
                    Item = DataList[i];
                    this.MyHoverPosX = TempX - Item.Width;
                    this.MyHoverPosY = TempRowIndex * this.MyRowHeight - this.ScrollPosY;
                    return;
                }
            }
            // A mouse X past the last cell still resolves to the last cell. This matches
            // OnClientPaint, which stretches the last cell to the right edge.
            ItemIndex = DataList.Count - 1;
            Item = DataList[ItemIndex];
            this.MyHoverPosX = TempX - Item.Width;
            this.MyHoverPosY = TempRowIndex * this.MyRowHeight - this.ScrollPosY;
        }

        /// <summary>
        /// 获取行项列表数量
        /// </summary>
        /// <param name="RowList">行项列表</param>
        /// <returns>返回行项数量</returns>
        protected int GetRowItemListCount(List<TDDataRowItem> RowList)
        {
            // Counts how many flat-list rows a list contributes: each row plus, recursively, the
            // children of each expanded row. Example: 3 rows, one of them expanded with 2
            // collapsed children, gives 5.
            if (RowList == null) return 0;
            int TempCount = RowList.Count;
            for (int i = 0; i < RowList.Count; i++)
            {
                TDDataRowItem Item = RowList[i];
                if (Item.Expanded)
                {
                    TempCount += GetRowItemListCount(Item.RowList);
                }
            }
            return TempCount;
        }

        /// <summary>
        /// 获取数据项目列表宽度
        /// </summary>
        /// <param name="DataList">数据列表</param>
        /// <returns>返回总宽度</returns>
        protected int GetDataListWidth(List<TDDataItem> DataList)
        {
            // Sums the cell widths of a row. Text cells are measured only while their Width is 0,
            // so later text changes must reset or remeasure Width themselves.
            if (DataList == null) return 0;
            int TempWidth = 0;
            foreach (TDDataItem Item in DataList)
            {
                if (Item.DisplayType == TDDataDisplayType.Text && Item.Width == 0)
                {
                    if (Item.FontIndex == 0)
                    {
                        Item.Width = this.MyFont.GetTextWidth((string)Item.Data) + this.MyTextBorderWidth;
                    }
                    else
                    {
                        Item.Width = this.MyFontArray[Item.FontIndex].GetTextWidth((string)Item.Data) + this.MyTextBorderWidth;
                    }
                }
                TempWidth = TempWidth + Item.Width;
            }
            return TempWidth;
        }

        /// <summary>
        /// 添加行项列表
        /// </summary>
        /// <param name="Parent">父项</param>
        protected void AddRowList(TDDataRowItem Parent)
        {
            // Appends the children of Parent in display order, recursing into expanded children.
            // Collapsed subtrees are only given Parent links and widths through SetRowListWidth,
            // without being listed.
            if (Parent.RowList == null) return;
            foreach (TDDataRowItem RowItem in Parent.RowList)
            {
                RowItem.Parent = Parent;
                RowItem.Width = GetDataListWidth(RowItem.DataList);
                this.MyRowList.Add(RowItem);
                if (RowItem.RowList != null)
                {
                    if (RowItem.Expanded)
                    {
                        AddRowList(RowItem); //递归
                    }
                    else
                    {
                        SetRowListWidth(RowItem); //递归
                    }
                }
            }
        }

        /// <summary>
        /// 插入行项列表
        /// </summary>
        /// <param name="Index">插入位置</param>
        /// <param name="RowList">行项列表</param>
        /// <returns>返回下次插入位置</returns>
        protected int InsertRowItemList(int Index, List<TDDataRowItem> RowList)
        {
            // Inserts the rows and the expanded descendants of each, starting at Index, and
            // returns the position just after the inserted block so the recursion continues after
            // each subtree. Example: Index 4 with two children, the first expanded with one child,
            // fills 4, 5 and 6 and returns 7. Parent links and widths are not set here.
            if (RowList == null) return Index;
            if (Index < 0 || Index > this.MyRowList.Count) return Index;
            for (int i = 0; i < RowList.Count; i++)
            {
                TDDataRowItem RowItem = RowList[i];
                this.MyRowList.Insert(Index, RowItem);
                Index++;
                if (RowItem.Expanded)
                {
                    Index = InsertRowItemList(Index, RowItem.RowList); //递归
                }
            }
            return Index;
        }

        /// <summary>
        /// 移除行项列表
        /// </summary>
        /// <param name="Index">索引</param>
        /// <param name="RowList">行项列表</param>
        protected void RemoveRowItemList(int Index, List<TDDataRowItem> RowList)
        {
            // Removes one contiguous block, sized the same way as GetRowItemListCount. It
            // therefore relies on the rows from Index being exactly this displayed subtree, with
            // the children's Expanded flags unchanged since their rows were inserted.
            if (RowList == null) return;
            if (Index < 0 || Index >= this.MyRowList.Count) return;
            int TempCount = RowList.Count;
            for (int i = 0; i < RowList.Count; i++)
            {
                TDDataRowItem Item = RowList[i];
                if (Item.Expanded)
                {
                    TempCount += GetRowItemListCount(Item.RowList);
                }
            }
            this.MyRowList.RemoveRange(Index, TempCount);
        }

        /// <summary>
        /// 拥有已选父项
        /// </summary>
        /// <param name="Item">项</param>
        /// <returns>拥有已选父项</returns>
        protected bool HasSelectedParent(TDDataRowItem Item)
        {
            // Checks the item itself as well as its ancestors, so a selected item returns true on
            // its own.
            if (Item == null) return false;
            if (Item.Selected) return true;
            return HasSelectedParent(Item.Parent); //递回测试
        }

        protected bool IsParentExpanded(TDDataRowItem Item)
        {
            // A null item counts as expanded. Called with a row's Parent, it returns true when
            // that row belongs in the flat list: either a root, or a row whose whole ancestor
            // chain is expanded.
            if (Item == null) return true;
            if (!IsParentExpanded(Item.Parent)) return false;
            return Item.Expanded;
        }

        /// <summary>
        /// 打开编辑器
        /// </summary>
        /// <param name="RowIndex">行索引</param>
        /// <param name="RowItem">行项</param>
        /// <param name="ItemIndex">项目索引</param>
        /// <param name="Item">项目</param>
        /// <param name="PosX">位置X</param>
        /// <param name="PosY">位置Y</param>
        /// <param name="Args">编辑参数</param>
        protected void OpenValueControl(int RowIndex, TDDataRowItem RowItem, int ItemIndex, TDDataItem Item, int PosX, int PosY, TDValueArgs Args)
        {
            // The editor runs from PosX to the right edge of the client. Example: client width 300
            // and PosX 120 give width 180. A cell scrolled partly off the left gives a width over
            // 300, which is clamped, and PosX then becomes 0. Widths under 20 px do not open the
            // editor.
            if (this.MyRowHeight > this.ClientHeight) return;
            int Width = this.ClientWidth - PosX;//编辑框宽度
            if (Width > this.ClientWidth) Width = this.ClientWidth;
            if (Width < 20) return;

            // The first use creates the editor and wires its events once. Later edits reuse it.
            if (this.MyValueControl == null)//编辑框为空
            {
                this.MyValueControl = new TDValueControl(); //创建编辑框
                this.MyValueControl.BackColor = this.MyEditBackColor;
                this.MyValueControl.BorderColor = this.MyBorderColor;
                this.MyValueControl.LostFocusEvent += ValueControl_LostFocus;
                this.MyValueControl.ChangedEvent += ValueControl_Changed;
                this.MyValueControl.PaintEvent += ValueControl_Paint;
                this.MyValueControl.SetButtonVisible(false, false, false, false, false);
            }

            int TempPosX = this.MyTextPosX;
            int TempPosX2 = this.MyTextPosX;
            int TempPosY = this.MyTextPosY;
            // The bottom text padding is chosen so the text sits as in a painted cell. Example:
            // row 24, top 4, font height 16 gives 24 - 4 - 16 + 1 = 5.
            int TempPosY2 = this.MyRowHeight - TempPosY - this.MyFont.Height + 1;

            if (Item.FontIndex > 0)
            {
                TempPosY2 = this.MyRowHeight - TempPosY - this.MyFontArray[Item.FontIndex].Height;
            }
            this.MyValueControl.BorderPadding = new Padding(1);
            this.MyValueControl.TextPadding = new Padding(TempPosX, TempPosY, TempPosX2, TempPosY2);
            //设置参数
            this.MyValueControl.Height = this.MyRowHeight + 1;

            if (PosX + Width > this.ClientWidth) PosX = this.ClientWidth - Width;
            if (PosX < 0) PosX = 0;
            if (PosY < 0) PosY = 0;

            //记录
            this.MyEditItem = Item;
            this.MyEditIndex = ItemIndex;
            this.MyEditRowItem = RowItem;
            this.MyEditRowIndex = RowIndex;

            // The editor is a child only while open. InitScreen attaches it to the device, and
            // InitDisplay places it in device coordinates offset by this control's MyDisplayRect.
            this.MyChildList.Add(this.MyValueControl);
            this.MyValueControl.Message(TDDrawMessage.InitScreen, this.MyDevice);
            this.MyValueControl.Message(TDDrawMessage.InitDisplay, new Rectangle(this.MyDisplayRect.X + PosX, this.MyDisplayRect.Y + PosY, Width, this.MyRowHeight + 1)); //初始显示
            this.MyValueControl.SetValue(Args);
            this.MyValueControl.SetFocus();
        }

        /// <summary>
        /// 关闭编辑器
        /// </summary>
        protected void CloseValueControl()
        {
            // Repeated calls are harmless, because a null MyEditItem means nothing is open.
            // InitScreen with null detaches the editor from the device, and the press state is
            // reset.
            if (this.MyEditItem == null) return;
            this.MyEditItem = null;
            this.MyEditRowItem = null;
            this.MyChildList.Remove(this.MyValueControl);
            this.MyMouseButton = MouseButtons.None;
            this.MyValueControl.Message(TDDrawMessage.InitScreen, null);
        }

        /// <summary>
        /// 鼠标悬停
        /// </summary>
        /// <returns>返回行项结果</returns>
        protected bool MouseHover()
        {
            // The same hover update as OnClientMouseMove, but without cursor, tooltip or event
            // work. It returns true only when the hovered row or cell changed, which the drag
            // handlers use to decide whether to raise events and repaint.
            TDDataRowItem RowItem = null;
            TDDataItem Item = null;
            int RowIndex = -1;
            int ItemIndex = -1;
            GetRowDataItem(ref RowIndex, ref RowItem, ref ItemIndex, ref Item);
            //刷新
            if (this.MyRowItem == RowItem && this.MyItem == Item) return false;
            this.MyRowItem = RowItem;
            this.MyRowIndex = RowIndex;
            this.MyRowHoverIndex = -1;

            this.MyItem = Item;
            this.MyItemIndex = ItemIndex;
            this.MyItemHoverIndex = -1;

            if (Item != null)
            {
                if (Item.UseItemIndex)
                {
                    this.MyRowHoverIndex = RowIndex;
                    this.MyItemHoverIndex = ItemIndex;
                }
                else if (Item.UseRowIndex)
                {
                    this.MyRowHoverIndex = RowIndex;
                }
            }
            return true;
        }

        /// <summary>
        /// 绘制数据项目
        /// </summary>
        /// <param name="RowItem">行项</param>
        /// <param name="Item">数据项目</param>
        /// <param name="RowIndex">行项索引</param>
        /// <param name="ItemIndex">项索引</param>
        /// <param name="X">横向位置</param>
        /// <param name="Y">竖向位置</param>
        /// <param name="Width">宽度</param>
        /// <param name="Height">高度</param>
        protected virtual void OnPaintItem(TDDataRowItem RowItem, TDDataItem Item, int RowIndex, int ItemIndex, int X, int Y, int Width, int Height)
        {
            // A cell paints as hovered when its row is the hover row and either it is the hover
            // cell or the whole row is highlighted (-1). The fill is chosen from three kinds:
            // button cells, cells with a background index, and plain cells.
            bool Hover = this.MyRowHoverIndex == RowIndex && (this.MyItemHoverIndex == ItemIndex || this.MyItemHoverIndex == -1);
            //填充底色
            if (Item.UseButton)
            {
                if (Hover)
                {
                    // A hovered button cell that is held down gets a flat blend of the select and
                    // hover colours instead of its gradient.
                    if (this.MyButtonDown)
                    {
                        FillRectangle(X, Y, Width, Height + 1, GetColorCombineU(this.MySelectColor, this.MyHoverColor));
                    }
                    else
                    {
                        if (RowItem.Selected)
                        {
                            DrawLineXColorArray(X, Y, Width, this.MyButtonSelectHoverColorArray);
                        }
                        else
                        {
                            DrawLineXColorArray(X, Y, Width, this.MyButtonHoverColorArray);
                        }
                    }
                }
                else
                {
                    if (RowItem.Selected)
                    {
                        DrawLineXColorArray(X, Y, Width, this.MyButtonSelectColorArray);
                    }
                    else
                    {
                        DrawLineXColorArray(X, Y, Width, this.MyButtonColorArray);
                    }
                }
            }
            else if (Item.BackColorIndex != 0)
            {
                // An indexed background is blended with the hover and select combine colours as
                // needed. Every fill here uses Height + 1, so it also covers the bottom border
                // line at Y + Height.
                if (Hover)
                {
                    if (RowItem.Selected)
                    {
                        FillRectangle(X, Y, Width, Height + 1, GetColorCombineU(this.MyBackColorArray[Item.BackColorIndex], this.MyHoverCombineColor, this.MySelectCombineColor));
                    }
                    else
                    {
                        FillRectangle(X, Y, Width, Height + 1, GetColorCombineU(this.MyBackColorArray[Item.BackColorIndex], this.MyHoverCombineColor));
                    }
                }
                else
                {
                    if (RowItem.Selected)
                    {
                        FillRectangle(X, Y, Width, Height + 1, GetColorCombineU(this.MyBackColorArray[Item.BackColorIndex], this.MySelectCombineColor));
                    }
                    else
                    {
                        FillRectangle(X, Y, Width, Height + 1, this.MyBackColorArray[Item.BackColorIndex]);
                    }
                }
            }
            else
            {
                // Plain cells are filled only when hovered or selected. Otherwise the background
                // painted in OnClientPaint shows through.
                if (Hover)
                {
                    if (RowItem.Selected)
                    {
                        FillRectangle(X, Y, Width, Height + 1, GetColorCombineU(this.MySelectColor, this.MyHoverColor));
                    }
                    else
                    {
                        FillRectangle(X, Y, Width, Height + 1, this.MyHoverColor);
                    }
                }
                else
                {
                    if (RowItem.Selected) FillRectangle(X, Y, Width, Height + 1, this.MySelectColor);
                }
            }

            //绘制数据
            switch (Item.DisplayType)
            {
                case TDDataDisplayType.Text:
                    // For Text cells, Data must be a string. Colour and font indexes of 0 fall
                    // back to the control defaults.
                    string Text = (string)Item.Data;
                    uint TextColor;
                    if (Item.FrontColorIndex == 0)
                    {
                        TextColor = this.MyTextColor;
                    }
                    else
                    {
                        TextColor = this.MyFrontColorArray[Item.FrontColorIndex];
                    }
                    // When the control is disabled, text is drawn in a faded version of its
                    // colour.
                    if (!this.MyEnabled) TextColor = GetColorDisable(TextColor, 150);
                    TDDrawFont MyFont;
                    if (Item.FontIndex == 0)
                    {
                        MyFont = this.MyFont;
                    }
                    else
                    {
                        MyFont = this.MyFontArray[Item.FontIndex];
                    }
                    // The text starts inside the left and top padding and is limited to the cell
                    // width minus the left padding.
                    DrawTextLine(MyFont, Text, this.MyTextPosX + X, this.MyTextPosY + Y, Width - this.MyTextPosX, TextColor);
                    break;
                case TDDataDisplayType.Image:
                    TDDrawImage Image = (TDDrawImage)Item.Data;
                    // The image is centred in the cell. The +1 in the vertical term counts the
                    // extra bottom pixel line: height 24 and image 16 give (24 - 16 + 1) / 2 = 4.
                    int PosX = (Width - Image.Width) / 2;
                    int PosY = (Height - Image.Height + 1) / 2;
                    DrawImageAlpha(this.MyEnabled, Image, PosX + X, PosY + Y);
                    break;
                case TDDataDisplayType.ImageIndex:
                    // For ImageIndex cells, Data is an int. It selects the frame at x = index *
                    // strip width, centred like a single image.
                    int TempImageIndex = (int)Item.Data;
                    int TempPosX = (Width - this.MyImageStripSize.Width) / 2;
                    int TempPosY = (Height - this.MyImageStripSize.Height + 1) / 2;
                    DrawImageAlpha(this.MyEnabled, TempPosX + X, TempPosY + Y, this.MyImageStripSize.Width, this.MyImageStripSize.Height, this.MyImageStrip, TempImageIndex * this.MyImageStripSize.Width, 0);
                    break;
                case TDDataDisplayType.ImageExpanded:
                    int TempPosX3 = (Width - this.MyImageExpandedStripSize.Width) / 2;
                    int TempPosY3 = (Height - this.MyImageExpandedStripSize.Height + 1) / 2;
                    // Frame 2 is drawn when the row has an empty RowList, frame 1 when it is
                    // expanded, and frame 0 otherwise, including a null RowList.
                    if (RowItem.RowList != null && RowItem.RowList.Count == 0)
                    {
                        DrawImageAlpha(this.MyEnabled, TempPosX3 + X, TempPosY3 + Y, this.MyImageExpandedStripSize.Width, this.MyImageExpandedStripSize.Height, this.MyImageExpandedStrip, this.MyImageExpandedStripSize.Width * 2, 0);
                    }
                    else if (RowItem.Expanded)
                    {
                        DrawImageAlpha(this.MyEnabled, TempPosX3 + X, TempPosY3 + Y, this.MyImageExpandedStripSize.Width, this.MyImageExpandedStripSize.Height, this.MyImageExpandedStrip, this.MyImageExpandedStripSize.Width, 0);
                    }
                    else
                    {
                        DrawImageAlpha(this.MyEnabled, TempPosX3 + X, TempPosY3 + Y, this.MyImageExpandedStripSize.Width, this.MyImageExpandedStripSize.Height, this.MyImageExpandedStrip, 0, 0);
                    }
                    break;
                case TDDataDisplayType.ImageHover:
                    // The strip frame is drawn only while the cell is hovered.
                    if (!Hover) break;
                    int TempImageIndex2 = (int)Item.Data;
                    int TempPosX2 = (Width - this.MyImageStripSize.Width) / 2;
                    int TempPosY2 = (Height - this.MyImageStripSize.Height + 1) / 2;
                    DrawImageAlpha(this.MyEnabled, TempPosX2 + X, TempPosY2 + Y, this.MyImageStripSize.Width, this.MyImageStripSize.Height, this.MyImageStrip, TempImageIndex2 * this.MyImageStripSize.Width, 0);
                    break;
            }

            //绘制边框
            if (Item.BorderLeft)
            {
                // The right and bottom lines sit at X + Width and Y + Height, one pixel past the
                // cell. A right border and the next cell's left border therefore land on the same
                // column.
                DrawLineY(X, Y, Height + 1, this.MyBorderColor);
            }
            if (Item.BorderRight)
            {
                DrawLineY(X + Width, Y, Height + 1, this.MyBorderColor);
            }
            if (Item.BorderTop)
            {
                DrawLineX(X, Y, Width, this.MyBorderColor);
            }
            if (Item.BorderBottom)
            {
                DrawLineX(X, Y + Height, Width, this.MyBorderColor);
            }
        }

        //-----------重写函数
        protected override void OnClientResize()
        {
            // A resize changes the number of rows that fit, so the painted range is recomputed.
            SetListRowIndex();
        }

        protected override void OnClientPaint()
        {
            // Only rows in [MyRowBeginIndex, MyRowEndIndex) are painted. ItemY starts negative for
            // a partly scrolled top row. Example: begin 2, height 24, scroll 50 gives -2.
            FillRectangle(0, 0, this.ClientWidth, this.ClientHeight, this.MyBackColor);
            int TempX = -this.ScrollPosX;
            int RightX = this.ClientWidth;
            int ItemY = this.MyRowBeginIndex * this.MyRowHeight - this.ScrollPosY;
            for (int RowIndex = this.MyRowBeginIndex; RowIndex < this.MyRowEndIndex; RowIndex++)
            {
                TDDataRowItem RowItem = this.MyRowList[RowIndex];
                int ItemX = TempX;
                if (RowItem.DataList != null)
                {
                    int ItemCount = RowItem.DataList.Count;
                    for (int i = 0; i < ItemCount; i++)
                    {
                        TDDataItem Item = RowItem.DataList[i];
                        int ItemWidth = Item.Width;
                        // ItemX starts at TempX and only grows, so this check only leaves out
                        // zero-width cells.
                        if (ItemX + ItemWidth > TempX)
                        {
                            // The last cell is stretched to reach one pixel short of the right
                            // edge. Example: client 300, last cell at 200 and 50 wide, is painted
                            // 99 wide. A cell already wider keeps its own width.
                            if (i == ItemCount - 1)
                            {
                                if (ItemWidth > RightX - ItemX - 1)
                                {
                                    OnPaintItem(RowItem, Item, RowIndex, i, ItemX, ItemY, ItemWidth, this.MyRowHeight);
                                }
                                else
                                {
                                    OnPaintItem(RowItem, Item, RowIndex, i, ItemX, ItemY, RightX - ItemX - 1, this.MyRowHeight);
                                }
                            }
                            else
                            {
                                OnPaintItem(RowItem, Item, RowIndex, i, ItemX, ItemY, ItemWidth, this.MyRowHeight);
                            }
                        }
                        ItemX = ItemX + ItemWidth;
                        // Cells that start at or past the right edge are not visited.
                        if (ItemX >= RightX) break;
                    }
                }
                //绘制行
                ItemY = ItemY + this.MyRowHeight;
            }
        }

        /// <summary>
        /// Activated is passed by the caller; UpdateMouse passes true. When the hovered cell is
        /// unchanged, Activated only resets the cursor to the default.
        /// </summary>
        protected override void OnClientMouseMove(bool Activated)
        {
            TDDataRowItem RowItem = null;
            TDDataItem Item = null;
            int RowIndex = -1;
            int ItemIndex = -1;
            GetRowDataItem(ref RowIndex, ref RowItem, ref ItemIndex, ref Item);
            //刷新
            if (this.MyRowItem == RowItem && this.MyItem == Item)
            {
                if (Activated)
                {
                    this.MyDevice.Cursor = Cursors.Default; //光标
                }
                return;
            }
            this.MyRowItem = RowItem;
            this.MyRowIndex = RowIndex;
            this.MyRowHoverIndex = -1;

            this.MyItem = Item;
            this.MyItemIndex = ItemIndex;
            this.MyItemHoverIndex = -1;

            // Over empty space or a row without cells, the cursor and tooltip are reset.
            if (Item == null)
            {
                this.MyDevice.Cursor = Cursors.Default; //光标
                TDTipWindow.HideTip(); //沾贴隐藏
            }
            else
            {
                if (Item.UseItemIndex)
                {
                    this.MyRowHoverIndex = RowIndex;
                    this.MyItemHoverIndex = ItemIndex;
                }
                else if (Item.UseRowIndex)
                {
                    this.MyRowHoverIndex = RowIndex;
                }
                // The cursor tells the user what a press will do: a hand for click-like actions, a
                // vertical arrow for range-select, a four-way arrow for move, and a text beam for
                // edit.
                switch (Item.ActionType)
                {
                    case TDDataActionType.Nothing: //无动作
                        this.MyDevice.Cursor = Cursors.Default; //光标
                        break;
                    case TDDataActionType.Expandable: //展开
                        this.MyDevice.Cursor = Cursors.Hand; //光标
                        break;
                    case TDDataActionType.Clickable: //可点击
                        this.MyDevice.Cursor = Cursors.Hand; //光标
                        break;
                    case TDDataActionType.Selectable: //可选择
                        this.MyDevice.Cursor = Cursors.Hand; //光标
                        break;
                    case TDDataActionType.ToggleSelectable: //可切换选择
                        this.MyDevice.Cursor = Cursors.Hand; //光标
                        break;
                    case TDDataActionType.MultiSelectable: //可多选
                        this.MyDevice.Cursor = Cursors.NoMoveVert; //光标
                        break;
                    case TDDataActionType.MoveSelectable: //可移动选择
                        this.MyDevice.Cursor = Cursors.NoMove2D; //光标
                        break;
                    case TDDataActionType.Editable: //可编辑
                        this.MyDevice.Cursor = Cursors.IBeam; //光标
                        break;
                }
                // The tooltip is anchored at the hovered cell's screen position and sized to the
                // cell width and the row height.
                if (Item.TipText != null && Item.TipText != string.Empty)
                {
                    this.MyTipItem.ScreenPoint = this.MyDevice.PointToScreen(this.MyDisplayRect.X + this.MyHoverPosX, this.MyDisplayRect.Y + this.MyHoverPosY);
                    this.MyTipItem.ScreenSize = new Size(Item.Width, this.MyRowHeight);
                    this.MyTipItem.Text = Item.TipText;
                    TDTipWindow.ShowTip(this.MyTipItem, 1000); //沾贴
                }
                else
                {
                    TDTipWindow.HideTip(); //沾贴隐藏
                }
            }

            // Raised on every hover change, including a change to empty space with -1 indexes and
            // null items.
            if (this.HoverEvent != null) HoverEvent(RowIndex, RowItem, ItemIndex, Item);

            ClientUpdatePaint();
        }

        /// <summary>
        /// Handles mouse movement with a button held down. MyItem is the cell captured at press
        /// time, so its action decides the behaviour.
        /// </summary>
        protected override void OnClientMouseMoveDown()
        {
            if (this.MyItem == null) return;
            switch (this.MyItem.ActionType)
            {
                // Extends or shrinks the range to the row under the mouse.
                case TDDataActionType.MultiSelectable: //可多选
                    SetMultiSelection();
                    break;
                case TDDataActionType.MoveSelectable: //可移动选择
                    TDDataRowItem RowItem = null;
                    TDDataItem Item = null;
                    int RowIndex = -1;
                    int ItemIndex = -1;
                    // Resolves the row now under the mouse as the move target. Processing stops
                    // early when the target has not changed.
                    GetRowDataItem(ref RowIndex, ref RowItem, ref ItemIndex, ref Item);
                    //刷新
                    if (this.MyMoveItem == RowItem) return;
                    this.MyMoveItem = RowItem;
                    if (RowItem == null)//无项
                    {
                        this.MyDevice.Cursor = Cursors.No;
                        return;
                    }
                    // A target is refused with a No cursor when it is selected, lies under a
                    // selected ancestor, or is the parent of the pressed row (MyRowItem).
                    if (this.MyMoveItem.Selected) //移动项已选
                    {
                        this.MyDevice.Cursor = Cursors.No;
                        return;
                    }
                    if (HasSelectedParent(this.MyMoveItem)) //具有已选父项
                    {
                        this.MyDevice.Cursor = Cursors.No;
                        return;
                    }
                    if (this.MyRowItem.Parent == this.MyMoveItem) //不能拖动到父级
                    {
                        this.MyDevice.Cursor = Cursors.No;
                        return;
                    }
                    this.MyDevice.Cursor = Cursors.NoMove2D;
                    return;
                default:
                    return;
            }
            ClientUpdatePaint();
        }

        /// <summary>
        /// Clears all hover state, tells HoverEvent listeners that nothing is hovered, and repaints
        /// without highlights.
        /// </summary>
        protected override void OnClientMouseLeave()
        {
            this.MyRowItem = null;
            this.MyRowIndex = -1;
            this.MyRowHoverIndex = -1;
            this.MyItem = null;
            this.MyItemIndex = -1;
            this.MyItemHoverIndex = -1;
            if (this.HoverEvent != null) HoverEvent(-1, null, -1, null);
            TDTipWindow.HideTip(); //沾贴隐藏
            ClientUpdatePaint();
        }

        /// <summary>
        /// The press is ignored unless Button matches MyMouseButton.
        /// </summary>
        protected override void OnClientMouseDown(MouseButtons Button)
        {
            if (this.MyMouseButton != Button) return;
            // A press on empty space only matters when UseMultiUnselected is on. Then every
            // selected row is deselected and the listeners are told with a count of 0.
            if (this.MyItem == null)
            {
                if (!this.MyUseMultiUnselected) return;
                if (this.MyRowSelectList.Count == 0) return;
                foreach (TDDataRowItem Item in this.MyRowSelectList)
                {
                    Item.Selected = false;
                }
                this.MyRowSelectList.Clear();
                if (this.MultiSelectEvent != null) MultiSelectEvent(true, this.MyMouseButton, 0);
                ClientUpdatePaint();
                return;
            }
            // The tooltip is hidden before any action so it does not cover the result.
            TDTipWindow.HideTip(); //沾贴隐藏
            switch (this.MyItem.ActionType)
            {
                case TDDataActionType.Nothing: //无动作
                    if (!this.MyUseMultiUnselected) return;
                    if (this.MyRowSelectList.Count == 0) return;
                    foreach (TDDataRowItem Item in this.MyRowSelectList)
                    {
                        Item.Selected = false;
                    }
                    this.MyRowSelectList.Clear();
                    if (this.MultiSelectEvent != null) MultiSelectEvent(true, this.MyMouseButton, 0);
                    break;
                case TDDataActionType.Expandable: //展开
                    // Collapsing removes the displayed descendants first and then resets Expanded.
                    // UpdateList runs between them, so the scroll size shrinks to match.
                    if (this.MyRowItem.Expanded)
                    {
                        RemoveRowItemList(this.MyRowIndex + 1, this.MyRowItem.RowList);
                        UpdateList();
                        if (this.ReducedEvent != null) ReducedEvent(true, this.MyMouseButton, this.MyRowIndex, this.MyRowItem, this.MyItemIndex, this.MyItem);
                        this.MyRowItem.Expanded = false;
                    }
                    else
                    {
                        // The event comes before the RowList checks, so a handler can fill
                        // children at this point. A row with no children stays collapsed.
                        if (this.ExpandedEvent != null) ExpandedEvent(true, this.MyMouseButton, this.MyRowIndex, this.MyRowItem, this.MyItemIndex, this.MyItem);
                        if (this.MyRowItem.RowList == null) return;
                        if (this.MyRowItem.RowList.Count == 0) return;
                        this.MyRowItem.Expanded = true;
                        InsertRowItemList(this.MyRowIndex + 1, this.MyRowItem.RowList);
                        UpdateList();
                    }
                    // Expansion changes the row layout, so the whole control is redrawn here and
                    // the client-only repaint at the end is skipped.
                    DrawControl();
                    return;
                case TDDataActionType.MoveSelectable: //可移动选择
                    // Pressing an unselected row makes it the only selection. Pressing a selected
                    // row keeps the current selection so that every selected row can be moved
                    // together.
                    if (!this.MyRowItem.Selected)
                    {
                        foreach (TDDataRowItem Item in this.MyRowSelectList)
                        {
                            Item.Selected = false;
                        }
                        this.MyRowSelectList.Clear();
                        this.MyRowSelectList.Add(this.MyRowItem);
                        this.MyRowItem.Selected = true;
                    }
                    if (this.MoveEvent != null) MoveEvent(true, this.MyMouseButton, this.MyRowIndex, this.MyRowItem, this.MyMoveItem);
                    // A MoveEvent handler that calls DoDragDrop resets MyMouseButton to None, so
                    // the press ends here.
                    if (this.MyMouseButton == MouseButtons.None) return;
                    if (this.MyRowIndex == -1)
                    {
                        this.MyRowItem = null;
                        this.MyItem = null;
                        return;
                    }
                    this.MyMoveItem = this.MyRowItem;

                    this.MyButtonDown = true;
                    // Auto-scroll is started so that dragging near an edge scrolls the list.
                    // Scroll changes then re-run the hover logic.
                    AutoScrollTimer(true);
                    break;
                case TDDataActionType.Clickable: //可点击
                    if (this.ClickEvent != null) ClickEvent(true, this.MyMouseButton, this.MyRowIndex, this.MyRowItem, this.MyItemIndex, this.MyItem);
                    this.MyButtonDown = true;
                    break;
                case TDDataActionType.Editable: //可编辑
                    // Without an EditBeginEvent handler, or when it leaves Args.Code empty, an
                    // Editable cell does nothing on press.
                    if (this.EditBeginEvent != null)
                    {
                        TDValueArgs Args = new TDValueArgs();
                        EditBeginEvent(Args, this.MyRowIndex, this.MyRowItem, this.MyItemIndex, this.MyItem);
                        if (Args.Code != TypeCode.Empty)
                        {
                            OpenItemEdit(this.MyRowItem, this.MyItemIndex, Args);
                            return;
                        }
                    }
                    break;
                case TDDataActionType.Selectable: //可选择
                    foreach (TDDataRowItem Item in this.MyRowSelectList)
                    {
                        Item.Selected = false;
                    }
                    this.MyRowSelectList.Clear();
                    this.MyRowSelectList.Add(this.MyRowItem);
                    this.MyRowItem.Selected = true;
                    if (this.SelectEvent != null) SelectEvent(true, this.MyMouseButton, this.MyRowIndex, this.MyRowItem, this.MyItemIndex, this.MyItem);
                    this.MyButtonDown = true; //按下按钮
                    break;
                case TDDataActionType.ToggleSelectable: //可切换选择
                    // The state is captured before the selection is cleared. A click on a selected
                    // row leaves nothing selected, and a click on any other row makes it the only
                    // selection.
                    bool Selected = this.MyRowItem.Selected;
                    foreach (TDDataRowItem Item in this.MyRowSelectList)
                    {
                        Item.Selected = false;
                    }
                    this.MyRowSelectList.Clear();
                    if (Selected == false)
                    {
                        this.MyRowItem.Selected = true;
                        this.MyRowSelectList.Add(this.MyRowItem);
                    }

                    if (this.ToggleSelectEvent != null) ToggleSelectEvent(true, this.MyMouseButton, this.MyRowIndex, this.MyRowItem, this.MyItemIndex, this.MyItem);
                    this.MyButtonDown = true; //按下按钮
                    break;
                case TDDataActionType.MultiSelectable: //可多选
                    // Rows with another parent are deselected. Rows sharing the pressed row's
                    // parent keep their flags, so a drag adds to them. The list itself is cleared
                    // and rebuilt on release.
                    this.MySelectParent = this.MyRowItem.Parent;
                    foreach (TDDataRowItem Item in this.MyRowSelectList)
                    {
                        if (Item.Parent != this.MySelectParent)
                        {
                            Item.Selected = false;
                        }
                    }
                    this.MyRowSelectList.Clear();
                    if (this.MultiSelectEvent != null) MultiSelectEvent(true, this.MyMouseButton, 0);

                    this.MyButtonDown = true;
                    // The anchor and the end both start at the pressed row. SetMultiSelection
                    // moves the end as the mouse or the scroll position changes.
                    this.MyRowSelectBeginIndex = this.MyRowIndex;
                    this.MyRowSelectEndIndex = this.MyRowIndex;
                    AutoScrollTimer(true); //启动自动滚动
                    break;
            }
            ClientUpdatePaint();
        }

        /// <summary>
        /// Runs only when MyMouseButton is None. MyItem is still the cell captured at press time,
        /// so releases are matched to presses.
        /// </summary>
        protected override void OnClientMouseUp(MouseButtons Button)
        {
            if (this.MyMouseButton != MouseButtons.None) return;
            if (this.MyItem == null)
            {
                if (!this.MyUseMultiUnselected) return;
                if (this.MultiSelectEvent != null) MultiSelectEvent(false, Button, 0);
                ClientUpdatePaint();
                return;
            }
            switch (this.MyItem.ActionType)
            {
                case TDDataActionType.Nothing: //无动作
                    if (!this.MyUseMultiUnselected) return;
                    if (this.MultiSelectEvent != null) MultiSelectEvent(false, Button, 0);
                    break;
                case TDDataActionType.Expandable: //展开
                    // After the toggle done on press, the release reports the row's new state
                    // through ExpandedEvent or ReducedEvent.
                    if (this.MyRowItem.Expanded == true)
                    {
                        if (this.ExpandedEvent != null) ExpandedEvent(false, Button, this.MyRowIndex, this.MyRowItem, this.MyItemIndex, this.MyItem);
                    }
                    else
                    {
                        if (this.ReducedEvent != null) ReducedEvent(false, Button, this.MyRowIndex, this.MyRowItem, this.MyItemIndex, this.MyItem);
                    }
                    break;
                case TDDataActionType.Clickable: //可点击
                    if (this.ClickEvent != null) ClickEvent(false, Button, this.MyRowIndex, this.MyRowItem, this.MyItemIndex, this.MyItem);
                    this.MyButtonDown = false;
                    break;
                case TDDataActionType.MoveSelectable: //可移动选择
                    if (this.MoveEvent != null) MoveEvent(false, this.MyMouseButton, this.MyRowIndex, this.MyRowItem, this.MyMoveItem);
                    this.MyButtonDown = false;
                    AutoScrollTimer(false);
                    break;
                case TDDataActionType.Editable: //可编辑
                    this.MyButtonDown = false;
                    break;
                case TDDataActionType.Selectable: //可选择
                    // SelectEvent on release is raised only if the row is still selected at that
                    // point.
                    if (this.MyRowItem.Selected)//弹起光标在已选范围内才调用
                    {
                        if (this.SelectEvent != null) SelectEvent(false, Button, this.MyRowIndex, this.MyRowItem, this.MyItemIndex, this.MyItem);
                    }
                    this.MyButtonDown = false;
                    break;
                case TDDataActionType.ToggleSelectable: //可切换选择
                    // The release of a toggle click is reported through SelectEvent.
                    if (this.SelectEvent != null) SelectEvent(false, Button, this.MyRowIndex, this.MyRowItem, this.MyItemIndex, this.MyItem);
                    this.MyButtonDown = false;
                    break;
                case TDDataActionType.MultiSelectable: //可多选
                    // A click without dragging toggles the anchor row. A drag forces the anchor to
                    // selected, so the anchor always ends up in a dragged range.
                    if (this.MyRowSelectBeginIndex == this.MyRowSelectEndIndex)
                    {
                        this.MyRowList[this.MyRowSelectBeginIndex].Selected = this.MyRowList[this.MyRowSelectBeginIndex].Selected ? false : true;
                    }
                    else
                    {
                        this.MyRowList[this.MyRowSelectBeginIndex].Selected = true;
                    }
                    foreach (TDDataRowItem Item in this.MyRowList)
                    {
                        // SelectList is rebuilt from the roots. SetSelectList recurses through
                        // every RowList and lists only the topmost selected rows, clearing the
                        // flags of their descendants.
                        if (Item.Parent == null) SetSelectList(false, Item);
                    }
                    if (this.MultiSelectEvent != null) MultiSelectEvent(false, Button, this.MyRowSelectList.Count);

                    this.MyButtonDown = false;
                    AutoScrollTimer(false); //关闭自动滚动
                    // Resetting the anchor to -1 stops the scroll handlers from extending the
                    // range any further.
                    this.MyRowSelectBeginIndex = -1;
                    this.MySelectParent = null;
                    break;
            }
            // A release over empty space clears the cached hover row and cell and skips the
            // repaint.
            if (this.MyRowIndex == -1)//光标在空白区域
            {
                this.MyRowItem = null;
                this.MyItem = null;
                return;
            }
            ClientUpdatePaint();
        }

        /// <summary>
        /// The editor is placed at a fixed client position, so any scroll commits or cancels it
        /// through LostFocus. During a range drag, the range is re-extended to the row now under
        /// the mouse, which is how auto-scroll grows a selection.
        /// </summary>
        protected override void OnScrollChanged(bool AutoScroll)
        {
            if (this.MyEditItem != null) this.MyValueControl.LostFocus(); //编辑失去焦点
            SetListRowIndex();
            if (this.MyRowSelectBeginIndex != -1) SetMultiSelection();
        }

        /// <summary>
        /// Horizontal scrolling does not change the visible row range. Only an open editor has to
        /// be closed.
        /// </summary>
        protected override void OnScrollPosXChanged(bool AutoScroll)
        {
            if (this.MyEditItem == null) return;
            this.MyValueControl.LostFocus(); //编辑失去焦点
        }

        /// <summary>
        /// The same as OnScrollChanged, for vertical position changes.
        /// </summary>
        protected override void OnScrollPosYChanged(bool AutoScroll)
        {
            if (this.MyEditItem != null) this.MyValueControl.LostFocus(); //编辑失去焦点
            SetListRowIndex();
            if (this.MyRowSelectBeginIndex != -1) SetMultiSelection();
        }

        protected override void OnClientDragEnter(DragEventArgs Args)
        {
            // Entry is always reported to DragEnterEvent. A repaint is done only when the hovered
            // cell actually changed.
            if (MouseHover()) //重新设置行项
            {
                if (this.DragEnterEvent != null) DragEnterEvent(this.MyRowIndex, this.MyRowItem, this.MyItemIndex, this.MyItem, Args);
                DrawControl(); //绘制
            }
            else
            {
                if (this.DragEnterEvent != null) DragEnterEvent(this.MyRowIndex, this.MyRowItem, this.MyItemIndex, this.MyItem, Args);
            }           
        }

        protected override void OnClientDragOver(DragEventArgs Args)
        {
            // DragOverEvent is raised only when the cell under the cursor changes, not on every
            // move.
            if (MouseHover()) //重新设置行项
            {
                if (this.DragOverEvent != null) DragOverEvent(this.MyRowIndex, this.MyRowItem, this.MyItemIndex, this.MyItem, Args);
                DrawControl(); //绘制
            }
        }

        protected override void OnClientDragDrop(DragEventArgs Args)
        {
            // The drop is reported with the cell last set by the drag enter and over handlers.
            if (this.DragDropEvent != null) DragDropEvent(this.MyRowIndex, this.MyRowItem, this.MyItemIndex, this.MyItem, Args);
            DrawControl(); //绘制
        }

        protected override void OnClientDragLeave()
        {
            // Clears all hover state so no row stays highlighted after the drag leaves.
            this.MyRowItem = null;
            this.MyRowIndex = -1;
            this.MyRowHoverIndex = -1;
            this.MyItem = null;
            this.MyItemIndex = -1;
            this.MyItemHoverIndex = -1;

            if (this.DragLeaveEvent != null) DragLeaveEvent();
            DrawControl(); //绘制
        }

        protected override void OnClientDragFeedback(GiveFeedbackEventArgs Args)
        {
            // When the effect is unchanged, the previous cursor decision is repeated without
            // setting Cursor.Current again.
            if (this.MyDragEffects == Args.Effect)
            {
                Args.UseDefaultCursors = this.MyDragUseDefaultCursors;
                return;
            }
            this.MyDragEffects = Args.Effect;
            // A custom cursor replaces the system drag cursor only when the matching property
            // (None or OK) is set.
            if (Args.Effect == DragDropEffects.None) //目标禁止
            {
                if (this.DragCursorNone == null)
                {
                    this.MyDragUseDefaultCursors = true; //使用默认
                }
                else
                {
                    Cursor.Current = this.DragCursorNone;
                    this.MyDragUseDefaultCursors = false;
                }
            }
            else
            {
                if (this.DragCursorOK == null)
                {
                    this.MyDragUseDefaultCursors = true; //使用默认
                }
                else
                {
                    Cursor.Current = this.DragCursorOK;
                    this.MyDragUseDefaultCursors = false;
                }
            }
            Args.UseDefaultCursors = this.MyDragUseDefaultCursors;
        }

        //-----------辅助函数
        /// <summary>
        /// 清除列表
        /// </summary>
        public void ClearList()
        {
            // Clears the flat and selected lists, the indexes and the scroll position. The rows'
            // own Selected and Expanded flags are left as they are.
            this.MyRowList.Clear();
            this.MyRowSelectList.Clear();

            this.MyRowBeginIndex = 0;
            this.MyRowEndIndex = 0;

            this.MyRowIndex = -1;
            this.MyItemIndex = -1;
            this.MyItemSelectIndex = -1;
            ResetScrollPos();
        }

        /// <summary>
        /// 清除已选列表
        /// </summary>
        public void ClearSelectList()
        {
            // Deselects and forgets every selected row. No repaint is done.
            if (this.MyRowSelectList.Count == 0) return;
            foreach (TDDataRowItem Item in this.MyRowSelectList)
            {
                Item.Selected = false;
            }
            this.MyRowSelectList.Clear();
        }

        /// <summary>
        /// 清除悬停
        /// </summary>
        public void ClearHover()
        {
            // Only resets the hover fields, so the next mouse move sees a change. No repaint is
            // done.
            this.MyRowItem = null;
            this.MyRowIndex = -1;
            this.MyRowHoverIndex = -1;
            this.MyItem = null;
            this.MyItemIndex = -1;
            this.MyItemHoverIndex = -1;
        }

        /// <summary>
        /// 添加行项
        /// </summary>
        /// <param name="RowItem">行项</param>
        public void AddRowItem(TDDataRowItem RowItem)
        {
            // Appends the row and, if it is expanded, its displayed descendants. The row's own
            // Parent is not set, and none of the add or insert methods call UpdateList.
            if (RowItem == null) return;
            RowItem.Width = GetDataListWidth(RowItem.DataList);
            this.MyRowList.Add(RowItem);
            if (RowItem.Expanded)
            {
                AddRowList(RowItem);
            }
            else
            {
                SetRowListWidth(RowItem);
            }
        }

        /// <summary>
        /// 添加行项列表
        /// </summary>
        /// <param name="RowList">行项列表</param>
        public void AddRowItemList(List<TDDataRowItem> RowList)
        {
            // The same as AddRowItem for each row. Rows without a RowList skip the child handling.
            if (RowList == null) return;
            foreach (TDDataRowItem RowItem in RowList)
            {
                RowItem.Width = GetDataListWidth(RowItem.DataList);
                this.MyRowList.Add(RowItem);
                if (RowItem.RowList != null)
                {
                    if (RowItem.Expanded)
                    {
                        AddRowList(RowItem);
                    }
                    else
                    {
                        SetRowListWidth(RowItem);
                    }
                }
            }
        }

        /// <summary>
        /// 添加行项枚举列表
        /// </summary>
        /// <param name="RowList">行项列表</param>
        public void AddRowItemEnum(IEnumerable RowList)
        {
            // Each element is cast to TDDataRowItem by the foreach, so an element of another type
            // throws InvalidCastException.
            if (RowList == null) return;
            foreach (TDDataRowItem RowItem in RowList)
            {
                RowItem.Width = GetDataListWidth(RowItem.DataList);
                this.MyRowList.Add(RowItem);
                if (RowItem.RowList != null)
                {
                    if (RowItem.Expanded)
                    {
                        AddRowList(RowItem);
                    }
                    else
                    {
                        SetRowListWidth(RowItem);
                    }
                }
            }
        }

        /// <summary>
        /// 插入行项项前
        /// </summary>
        /// <param name="BeforeItem">前项</param>
        /// <param name="RowItem">插入行项</param>
        public void InsertBeforeRowItem(TDDataRowItem BeforeItem, TDDataRowItem RowItem)
        {
            // BeforeItem must already be in the flat list, or nothing is inserted. The row is not
            // added to any parent's RowList and its Parent is not set.
            if (BeforeItem == null || RowItem == null) return;
            RowItem.Width = GetDataListWidth(RowItem.DataList);
            int Index = this.MyRowList.IndexOf(BeforeItem);
            if (Index < 0) return;
            this.MyRowList.Insert(Index, RowItem);
            if (RowItem.Expanded)
            {
                InsertRowItemList(Index + 1, RowItem.RowList);
            }
            else
            {
                SetRowListWidth(RowItem);
            }
        }

        /// <summary>
        /// 插入行项项后
        /// </summary>
        /// <param name="AfterItem">后项</param>
        /// <param name="RowItem">插入行项</param>
        public void InsertAfterRowItem(TDDataRowItem AfterItem, TDDataRowItem RowItem)
        {
            // The row goes directly after AfterItem. If AfterItem is expanded, that places it
            // before AfterItem's displayed children.
            if (AfterItem == null || RowItem == null) return;
            RowItem.Width = GetDataListWidth(RowItem.DataList);
            int Index = this.MyRowList.IndexOf(AfterItem);
            if (Index < 0) return;
            this.MyRowList.Insert(Index + 1, RowItem);
            if (RowItem.Expanded)
            {
                InsertRowItemList(Index + 2, RowItem.RowList);
            }
            else
            {
                SetRowListWidth(RowItem);
            }
        }

        /// <summary>
        /// 插入行项项
        /// </summary>
        /// <param name="Parent">父项</param>
        /// <param name="Index">索引</param>
        /// <param name="RowItem">插入行项</param>
        public void InsertRowItem(TDDataRowItem Parent, int Index, TDDataRowItem RowItem)
        {
            // Adds the row to Parent.RowList (a negative index appends and a large index is
            // clamped). If Parent is expanded and in the flat list, the row is also placed in the
            // flat list.
            if (Parent == null || Parent.RowList == null || RowItem == null) return;
            if (Index < 0)
            {
                Parent.RowList.Add(RowItem);
            }
            else
            {
                if (Index > Parent.RowList.Count) Index = Parent.RowList.Count;
                Parent.RowList.Insert(Index, RowItem);
            }
            RowItem.Parent = Parent;
            RowItem.Width = GetDataListWidth(RowItem.DataList);
            if (Parent.Expanded == false)
            {
                SetRowListWidth(Parent);
                return;
            }
            // The flat position is found by walking Parent's children. Example: Parent at 3, child
            // A expanded with 2 displayed descendants, new row second: A gives 4, plus 2 gives 6,
            // and the new row gives 7.
            int TempIndex = this.MyRowList.IndexOf(Parent);
            if (TempIndex < 0) return;
            foreach (TDDataRowItem Item in Parent.RowList)
            {
                TempIndex++;
                if (RowItem == Item) break;
                if (Item.Expanded)
                {
                    TempIndex += GetRowItemListCount(Item.RowList);
                }
            }
            // If the row has children and is expanded, they follow it, which keeps the display
            // order contiguous.
            this.MyRowList.Insert(TempIndex, RowItem);

            if (RowItem.Expanded)
            {
                InsertRowItemList(TempIndex + 1, RowItem.RowList);
            }
            else
            {
                SetRowListWidth(RowItem);
            }
        }

        /// <summary>
        /// 插入行项项
        /// </summary>
        /// <param name="Parent">父项</param>
        /// <param name="RowItem">行项</param>
        public void InsertRowItem(TDDataRowItem Parent, TDDataRowItem RowItem)
        {
            // Only the flat list is updated: the row must already be in Parent.RowList, and Parent
            // must be expanded and displayed.
            if (Parent == null || Parent.RowList == null || RowItem == null) return;
            RowItem.Width = GetDataListWidth(RowItem.DataList);
            if (Parent.Expanded == false) return;
            int Index = Parent.RowList.IndexOf(RowItem);
            if (Index < 0) return;

            // The displayed subtrees of earlier siblings are added to the sibling index. Example:
            // position 2 with sibling 0 showing 3 rows gives 5. With Parent at 10, the insert
            // lands at 16.
            int Count = Index;
            for (int i = 0; i < Count; i++)
            {
                TDDataRowItem TempItem = Parent.RowList[i];
                if (TempItem.Expanded)
                {
                    Index += GetRowItemListCount(TempItem.RowList);
                }
            }

            int TempIndex = this.MyRowList.IndexOf(Parent);
            if (TempIndex < 0) return;
            TempIndex = TempIndex + Index + 1;
            this.MyRowList.Insert(TempIndex, RowItem);

            if (RowItem.Expanded)
            {
                InsertRowItemList(TempIndex + 1, RowItem.RowList);
            }
            else
            {
                SetRowListWidth(RowItem);
            }
        }

        /// <summary>
        /// 删除行项
        /// </summary>
        /// <param name="UpdateSelectList">更新已选列表</param>
        /// <param name="RowItem">行项</param>
        /// <param name="Parent">父项</param>
        public void RemoveRowItem(bool UpdateSelectList, TDDataRowItem RowItem, TDDataRowItem Parent)
        {
            // Removes the row from Parent.RowList whenever Parent is given, even if the row is not
            // displayed. It then removes the row and its displayed descendants from the flat list.
            // The row's Parent field is not cleared.
            if (RowItem == null) return;
            int Index = this.MyRowList.IndexOf(RowItem);
            if (Parent != null)
            {
                Parent.RowList.Remove(RowItem);
            }
            if (Index < 0) return;
            if (RowItem.Expanded)
            {
                RemoveRowItemList(Index + 1, RowItem.RowList);
            }
            this.MyRowList.Remove(RowItem);
            // When UpdateSelectList is requested, the selection list is rebuilt from the remaining
            // displayed rows.
            if (UpdateSelectList) this.UpdateSelectList();
        }

        /// <summary>
        /// 删除项目下子项
        /// </summary>
        /// <param name="RowItem">项目</param>
        public void RemoveChildren(TDDataRowItem RowItem)
        {
            // Removes the displayed descendants from the flat list only. The row's RowList and
            // Expanded flag are not changed.
            if (RowItem == null) return;
            if (RowItem.Expanded == false) return;
            int Index = this.MyRowList.IndexOf(RowItem);
            if (Index < 0) return;
            RemoveRowItemList(Index + 1, RowItem.RowList);
            UpdateSelectList();
        }

        /// <summary>
        /// 删除已选行项
        /// </summary>
        public void RemoveSelectedRowItems()
        {            
            // Each selected row is detached from its parent's RowList and removed from the flat
            // list together with its displayed descendants. The selection list is then emptied.
            foreach (TDDataRowItem Item in this.MyRowSelectList)
            {
                int Index = this.MyRowList.IndexOf(Item);
                if (Item.Parent != null)
                {
                    Item.Parent.RowList.Remove(Item);
                }
                if (Index < 0) return;
                if (Item.Expanded)
                {
                    RemoveRowItemList(Index + 1, Item.RowList);
                }
                this.MyRowList.Remove(Item);
            }
            this.MyRowSelectList.Clear();
        }

        /// <summary>
        /// 移除父项
        /// </summary>
        /// <param name="RowItem">行项</param>
        public void RemoveParent(TDDataRowItem RowItem)
        {
            // Clears Parent links through the whole subtree. Neither list in this control is
            // touched.
            if (RowItem == null) return;
            RowItem.Parent = null;
            RemoveParent(RowItem.RowList);
        }

        /// <summary>
        /// 移除父项
        /// </summary>
        /// <param name="RowList">行项列表</param>
        public void RemoveParent(List<TDDataRowItem> RowList)
        {
            if (RowList == null) return;
            foreach (TDDataRowItem Item in RowList)
            {
                Item.Parent = null;
                RemoveParent(Item.RowList);
            }
        }

        /// <summary>
        /// 移除已选
        /// </summary>
        /// <param name="RowItem">行项</param>
        public void RemoveSelected(TDDataRowItem RowItem)
        {
            // Clears Selected flags through the whole subtree. MyRowSelectList is not changed, so
            // UpdateSelectList may be needed afterwards.
            if (RowItem == null) return;
            RowItem.Selected = false;
            RemoveSelected(RowItem.RowList);
        }

        /// <summary>
        /// 移除已选
        /// </summary>
        /// <param name="RowList">行项列表</param>
        public void RemoveSelected(List<TDDataRowItem> RowList)
        {
            if (RowList == null) return;
            foreach (TDDataRowItem Item in RowList)
            {
                Item.Selected = false;
                RemoveSelected(Item.RowList);
            }
        }

        /// <summary>
        /// 打开项目编辑
        /// </summary>
        /// <param name="RowItem">行项</param>
        /// <param name="DataIndex">数据索引</param>
        /// <param name="Args">编辑参数</param>
        public void OpenItemEdit(TDDataRowItem RowItem, int DataIndex, TDValueArgs Args)
        {
            // Only Text cells of rows in the flat list can be edited, and only if at least one
            // whole row fits in the client area.
            if (Args == null || RowItem == null || DataIndex < 0) return;
            if (DataIndex >= RowItem.DataList.Count) return;
            if (this.ClientHeight < this.MyRowHeight) return;
            TDDataItem Item = RowItem.DataList[DataIndex];
            if (Item.DisplayType != TDDataDisplayType.Text) return;
            int RowIndex = this.MyRowList.IndexOf(RowItem);
            if (RowIndex < 0) return;
            // The cell's X is the sum of the widths of the cells before it, shifted by the
            // horizontal scroll.
            int TempX = -this.ScrollPosX;
            int TempY = RowIndex * MyRowHeight - this.ScrollPosY;
            for (int i = 0; i < DataIndex; i++)
            {
                if (RowItem.DataList[i] == Item) break;
                TempX = TempX + RowItem.DataList[i].Width;
            }
            // The row is scrolled fully into view. Example: row 10 of 24 px, client 100, scroll 0
            // gives Y 240, which is too low, so Y becomes 76 and ScrollPosY becomes 164.
            if (TempY < 0)
            {
                this.ScrollPosY = RowIndex * MyRowHeight;
                UpdateList();
                TempY = 0;
            }
            else if (TempY + this.MyRowHeight > this.ClientHeight)
            {
                TempY = this.ClientHeight - this.MyRowHeight;
                this.ScrollPosY = RowIndex * MyRowHeight - TempY;
                UpdateList();
            }
            OpenValueControl(RowIndex, RowItem, DataIndex, Item, TempX, TempY, Args);
        }

        /// <summary>
        /// 展开行项
        /// </summary>
        /// <param name="Item">项目</param>
        public void ExpandedRow(TDDataRowItem Item)
        {
            // Ancestors are expanded first, root downward, so each row is in the flat list before
            // its children are inserted. Rows already expanded or without children are skipped.
            // UpdateList is not called.
            if (Item == null) return;
            ExpandedRow(Item.Parent); //递归
            if (Item.Expanded || Item.RowList == null || Item.RowList.Count == 0) return;
            int Index = this.MyRowList.IndexOf(Item);
            if (Index == -1) return;
            Item.Expanded = true;
            InsertRowItemList(Index + 1, Item.RowList);
        }

        /// <summary>
        /// 展开行项
        /// </summary>
        /// <param name="UseParentExpanded">父项展开</param>
        /// <param name="Item">项目</param>
        public void ExpandedRow(bool UseParentExpanded, TDDataRowItem Item)
        {
            // With UseParentExpanded false, nothing happens unless every ancestor is already
            // expanded, so that the row is displayed.
            if (Item == null) return;
            if (UseParentExpanded)
            {
                ExpandedRow(true, Item.Parent); //递归
            }
            else
            {
                if (!IsParentExpanded(Item.Parent)) return;
            }
            if (Item.Expanded || Item.RowList == null || Item.RowList.Count == 0) return;

            int Index = this.MyRowList.IndexOf(Item);
            if (Index == -1) return;
            Item.Expanded = true;
            InsertRowItemList(Index + 1, Item.RowList);
        }

        /// <summary>
        /// 隐藏行项
        /// </summary>
        /// <param name="Item">项目</param>
        public void ReductionRow(TDDataRowItem Item)
        {
            // Ancestors are expanded first, and the row always ends with Expanded false. The flat
            // list changes only if the row was expanded with children.
            if (Item == null) return;
            ExpandedRow(true, Item.Parent); //递归
            if (Item.Expanded == false || Item.RowList == null || Item.RowList.Count == 0)
            {
                Item.Expanded = false;
                return;
            }
            int Index = this.MyRowList.IndexOf(Item);
            RemoveRowItemList(Index + 1, Item.RowList);
            Item.Expanded = false;
        }

        /// <summary>
        /// 隐藏行项
        /// </summary>
        /// <param name="UseParentExpanded">父项展开</param>
        /// <param name="Item">项目</param>
        public void ReductionRow(bool UseParentExpanded, TDDataRowItem Item)
        {
            // Like ReductionRow(Item), but when UseParentExpanded is false it gives up unless the
            // row is already displayed.
            if (Item == null) return;
            if (UseParentExpanded)
            {
                ExpandedRow(true, Item.Parent); //递归
            }
            else
            {
                if (!IsParentExpanded(Item.Parent)) return;
            }

            if (Item.Expanded == false || Item.RowList == null || Item.RowList.Count == 0) return;
            int Index = this.MyRowList.IndexOf(Item);
            RemoveRowItemList(Index + 1, Item.RowList);
            Item.Expanded = false;
        }

        /// <summary>
        /// 通过索引获取行项
        /// </summary>
        /// <param name="Index">索引</param>
        public TDDataRowItem GetRowItemByIndex(int Index)
        {
            // Returns null for an index outside the flat list instead of throwing.
            if (Index < 0 || Index >= this.MyRowList.Count) return null;
            return this.MyRowList[Index];
        }

        /// <summary>
        /// 执行拖动操作
        /// </summary>
        /// <param name="Data">拖动数据</param>
        /// <param name="Effects">拖动效果</param>
        /// <returns>返回拖动效果</returns>
        public DragDropEffects DoDragDrop(object Data, DragDropEffects Effects)
        {
            // This control becomes the device's drag feedback target for the duration of the drag,
            // and the initial cursor is chosen for a None effect.
            this.MyDevice.DragFeedbackControl = this; //拖动反馈
            this.MyDragEffects = DragDropEffects.None;
            if (this.DragCursorNone == null)
            {
                this.MyDragUseDefaultCursors = true; //使用默认
            }
            else
            {
                Cursor.Current = this.DragCursorNone;
                this.MyDragUseDefaultCursors = false;
            }

            // If the mouse was over the client area, hover is cleared and the control redrawn, so
            // no hover highlight remains on it.
            if (this.MyDevice.MouseControl == this && this.ScrollHoverType == TDScrollHoverType.Client)
            {
                this.ScrollHoverType = TDScrollHoverType.Nothing;
                this.MyDevice.MouseControl = null;
                DrawControl();
                this.MyRowItem = null;
                this.MyRowIndex = -1;
                this.MyRowHoverIndex = -1;
                this.MyItem = null;
                this.MyItemIndex = -1;
                this.MyItemHoverIndex = -1;
            }
            this.MyMoveItem = null;
            // Resetting the press state tells the press handler to stop, and it also keeps the
            // later release from acting as a normal release.
            this.MyMouseButton = MouseButtons.None;
            this.MyDevice.DoDragDrop(Data, Effects);
            // Returns the effect last recorded by OnClientDragFeedback.
            this.MyDevice.DragFeedbackControl = null;
            return MyDragEffects;
        }

        /// <summary>
        /// 显示行项
        /// </summary>
        /// <param name="Index">索引</param>
        public void VisibleRow(int Index)
        {
            if (Index < 0 || Index >= this.MyRowList.Count) return;
            // Scrolls so the row is at the top.
            this.ScrollPosY = Index * this.MyRowHeight;
        }

        /// <summary>
        /// 显示行项
        /// </summary>
        /// <param name="Item">项目</param>
        public void VisibleRow(TDDataRowItem Item)
        {
            if (Item == null) return;
            int Index = this.MyRowList.IndexOf(Item);
            if (Index < 0) return;

            // Scrolls only as much as needed. Example: row 10 at 240, client 100, scroll 0: 76 <
            // 240, so the scroll becomes 164 and the row sits at the bottom.
            int RowY = Index * this.MyRowHeight;
            if (this.ScrollPosY > RowY) this.ScrollPosY = RowY;//比列表上边还靠上
            if (this.ScrollPosY + this.ClientHeight - this.MyRowHeight < RowY)//比列表下边还靠下
            {
                this.ScrollPosY = RowY - this.ClientHeight + this.MyRowHeight;
            }
        }

        /// <summary>
        /// 显示行项
        /// </summary>
        /// <param name="Item">项目</param>
        /// <param name="Alignment">顶对齐方式</param>
        public void VisibleRow(TDDataRowItem Item, TDVerticalAlignment Alignment)
        {
            if (Item == null) return;
            if (Alignment == TDVerticalAlignment.Nothing) return;
            int Index = this.MyRowList.IndexOf(Item);
            if (Index == -1) return;
            switch (Alignment)
            {
                case TDVerticalAlignment.Top:
                    this.ScrollPosY = Index * this.MyRowHeight;
                    break;
                case TDVerticalAlignment.Center:
                    // Centring subtracts half the space left around one row. With client 100 and
                    // row 24 that is 38, so row 10 scrolls to 202.
                    this.ScrollPosY = (Index * this.MyRowHeight) - (this.ClientHeight - this.MyRowHeight) / 2;
                    break;
                case TDVerticalAlignment.Bottom:
                    this.ScrollPosY = (Index * this.MyRowHeight) - this.ClientHeight + this.MyRowHeight;
                    break;
            }
        }

        /// <summary>
        /// 选择行项
        /// </summary>
        /// <param name="Item">行项</param>
        /// <param name="Expanded">展开父项</param>
        public void SelectRow(bool Expanded, TDDataRowItem Item)
        {
            // Replaces the selection with this one row, or clears it when Item is null. With
            // Expanded true, the ancestors are expanded so the row becomes displayed. No
            // UpdateList or repaint is done.
            foreach (TDDataRowItem RowItem in this.MyRowSelectList)
            {
                RowItem.Selected = false;
            }
            this.MyRowSelectList.Clear();
            if (Item == null) return;
            this.MyRowSelectList.Add(Item);
            Item.Selected = true;
            if (Expanded == false) return;
            ExpandedRow(Item.Parent); //递归
        }

        /// <summary>
        /// 排序列表
        /// </summary>
        /// <param name="Comparison">排序方法</param>
        public void SortList(Comparison<TDDataRowItem> Comparison)
        {
            if (Comparison == null) return;
            // Sorts the flat list as a whole, ignoring the tree. The order of each RowList is
            // unchanged.
            this.MyRowList.Sort(Comparison);
        }

        /// <summary>
        /// 更新项目文本
        /// </summary>
        /// <param name="RowItem">行项</param>
        /// <param name="Index">项索引</param>
        /// <param name="Text">项目文本</param>
        public void UpdateItemText(TDDataRowItem RowItem, int Index, string Text)
        {
            // Only the changed cell is re-measured, and the row width is adjusted by the
            // difference. Example: row 200 with the cell going from 70 to 90 becomes 220. The
            // scroll size needs UpdateList.
            if (Index < 0 || Index >= RowItem.DataList.Count) return;
            TDDataItem Item = RowItem.DataList[Index];
            if (Item.DisplayType != TDDataDisplayType.Text) return;
            int TempWidth = Item.Width;
            Item.Data = Text;
            if (Item.FontIndex == 0)
            {
                Item.Width = this.MyFont.GetTextWidth(Text) + this.MyTextBorderWidth;
            }
            else
            {
                Item.Width = this.MyFontArray[Item.FontIndex].GetTextWidth(Text) + this.MyTextBorderWidth;
            }
            RowItem.Width = RowItem.Width - (TempWidth - Item.Width);
        }

        /// <summary>
        /// 更新项目宽度
        /// </summary>
        /// <param name="Item">项目</param>
        public void UpdateRowWidth(TDDataRowItem Item)
        {
            if (Item == null) return;
            // Cached cell widths are reused. Only Text cells with Width 0 are measured again.
            Item.Width = GetDataListWidth(Item.DataList);
        }

        /// <summary>
        /// 更新项目列表
        /// </summary>
        /// <param name="RowList">行项列表</param>
        public void UpdateItemList(IEnumerable RowList)
        {
            // Replaces the flat list with these rows and their displayed descendants. The
            // selection list and the scroll position are not changed.
            if (RowList == null) return;
            this.MyRowList.Clear();
            foreach (TDDataRowItem RowItem in RowList)
            {
                RowItem.Width = GetDataListWidth(RowItem.DataList);
                this.MyRowList.Add(RowItem);
                if (RowItem.RowList != null)
                {
                    if (RowItem.Expanded)
                    {
                        AddRowList(RowItem);
                    }
                    else
                    {
                        SetRowListWidth(RowItem);
                    }
                }
            }
        }

        /// <summary>
        /// 更新列表
        /// </summary>
        public void UpdateList()
        {
            // Order: the visible row range, then the scroll extents, then the base layout. Call it
            // after any change to the rows or their widths.
            SetListRowIndex();
            SetListSize();
            OnResize();
        }

        /// <summary>
        /// 更新已选列表
        /// </summary>
        public void UpdateSelectList()
        {
            // Only rows in the flat list are considered, so selected rows inside collapsed parents
            // are left out.
            this.MyRowSelectList.Clear();
            foreach (TDDataRowItem RowItem in this.MyRowList)
            {
                if (RowItem.Selected) this.MyRowSelectList.Add(RowItem);
            }
        }

        /// <summary>
        /// 更新鼠标
        /// </summary>
        public void UpdateMouse()
        {
            // Works only while the mouse is over this control with no button held. Clearing hover
            // forces the simulated move to treat the cell under the mouse as new.
            if (this.MyDevice == null) return;
            if (this.MyDevice.MouseControl != this) return;
            if (this.MyMouseButton != MouseButtons.None) return;
            ClearHover();
            OnMouseMove(true);
            this.MyDevice.ToDeviceClip(); //虚拟位置转换
        }

        //-----------排序比较数据行项
        public int Compare(TDDataRowItem x, TDDataRowItem y)
        {
            string xValue = null;
            string yValue = null;
            if (yValue == xValue) return 0;
            if (xValue == null) return -1;
            if (yValue == null) return 1;
            return xValue.CompareTo(yValue);
        }

        IEnumerator<TDDataRowItem> IEnumerable<TDDataRowItem>.GetEnumerator()
        {
            // Enumerates the flat displayed list, not the full tree.
            return new TDDataRowEnumerator(this.MyRowList);
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return new TDDataRowEnumerator(this.MyRowList);
        }

    }
}
