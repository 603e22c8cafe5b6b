/*
 * Implements a scrolling, owner-drawn list of text rows with optional images, hover highlighting,
 * alphabetical sorting and either single selection or drag-based multiple selection. TDListItem is
 * the default row record. TDListControl keeps rows in MyItemList, derives the visible row range
 * and scroll extents from a fixed item height, and paints only the visible rows. In single mode
 * the selection is the index MyItemSelectIndex. In multi mode it is the Selected flag on each row,
 * mirrored by MyItemSelectList and grown from an anchor as the mouse drags or auto-scrolls. Add,
 * insert and remove calls leave layout untouched until UpdateList recomputes the visible range and
 * scroll size.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;

using TDDraw;
using TDMedia;

namespace TDDrawUser {
  /// <summary>
  /// Plain row record; TextWidth is the pixel width used when drawing Text, and a zero width tells
  /// the control's AddItem and InsertItem methods to measure it.
  /// </summary>
  public class TDListItem : ITDListItem {
    private bool selected;
    private string text;
    private int textWidth;

    private int imageIndex;
    private TDDrawImage image;
    private object tag;

    public bool Selected {
      get { return selected; }
      set { selected = value; }
    }

    public string Text {
      get { return text; }
      set { text = value; }
    }

    public int TextWidth {
      get { return textWidth; }
      set { textWidth = value; }
    }

    public int ImageIndex {
      get { return imageIndex; }
      set { imageIndex = value; }
    }

    public TDDrawImage Image {
      get { return image; }
      set { image = value; }
    }

    public object Tag {
      get { return tag; }
      set { tag = value; }
    }


    public TDListItem(string Text, int TextWidth, object Tag) {
      this.Text = Text;
      this.TextWidth = TextWidth;
      this.Tag = Tag;
    }

    public TDListItem(string Text, int TextWidth, int ImageIndex, object Tag) {
      this.Text = Text;
      this.TextWidth = TextWidth;
      this.ImageIndex = ImageIndex;
      this.Tag = Tag;
    }

    public TDListItem(string Text, int TextWidth, TDDrawImage Image, object Tag) {
      this.Text = Text;
      this.TextWidth = TextWidth;
      this.Image = Image;
      this.Tag = Tag;
    }
  }


  public class TDListControl : TDScrollControl, IComparer<ITDListItem> {
    /// <summary>
    /// Selected is false when the previous single selection is dropped on mouse down, and true on
    /// mouse up; on mouse up Index can be -1 with a null Item when nothing ends up selected.
    /// </summary>
    public delegate void SelectHandler(bool Selected, int Index, ITDListItem Item);
    /// <summary>
    /// Receives MyItemSelectList itself rather than a copy, so later selection changes appear in
    /// the same list object.
    /// </summary>
    public delegate void MultiSelectHandler(List<ITDListItem> ItemList);
    public event SelectHandler ItemSelect;
    public event MultiSelectHandler ItemMultiSelect;
    protected List<ITDListItem> MyItemList;
    /// <summary>
    /// Rows selected in multi mode, in the order they were added, kept in step with the rows'
    /// Selected flags.
    /// </summary>
    protected List<ITDListItem> MyItemSelectList;
    /// <summary>
    /// Visible row range from SetListIndex; MyEndIndex is exclusive and never exceeds the row
    /// count.
    /// </summary>
    protected int MyBeginIndex, MyEndIndex;
    protected int MyItemHeight;
    protected int MyItemIndex, MyItemSelectIndex;            // 마우스 위치, 선택한 아이템
    /// <summary>
    /// Anchor row and current far end of a multi-select drag; the anchor is -1 whenever no drag is
    /// in progress.
    /// </summary>
    protected int MyItemSelectBeginIndex, MyItemSelectEndIndex;
    protected bool MyItemSelectable, MyItemMultiSelectable;  // 선택할 수 있는지 없는지, 다중 선택할수 있는지 없는지
    protected bool MyItemSelected;                           // 다중 선택일경우 기존에 선택되어 있는자 인지 체크
    protected TDDrawFont MyFront;                            // 글씨 폰트
    protected Padding MyTextPadding;                         // 글씨 출력 여백
    protected uint MyTextColor;                              // 글씨 색깔
    protected TDDrawImage MyImage;                           // 아이템 이미지
    protected Rectangle MyImageRect;                         // 아이템 이미지 출력 위치 및 사이즈
    protected uint MyBackColor;                              // 리스트 배경 색깔
    protected uint MySelectColor;                            // 마우스 눌린 상태일때 색깔
    protected uint[] MyHoverColorArray;                      // 마우스 오버 상태시 색깔 테이블, 리스트 아이템 배경 이펙트에 사용
    protected uint[] MyHoverSelectColorArray;                // 마우스 눌린 상태에서 마우스 오버 상태시 색깔 테이블, 리스트 아이템 배경 이펙트에 사용
    protected uint[] MyMakeHoverColorArray;                  // 배경 만들때 사용하는 색깔 배열
    protected uint[] MyMakeHoverSelectColorArray;            // 배경 만들때 사용하는 색깔 배열


    // 컨트롤 바탕 색깔
    public uint BackColor {
      get { return MyBackColor; }
      set { MyBackColor = value; }
    }

    // 선택시 배경 색깔
    public uint SelectColor {
      get { return MySelectColor; }
      set { MySelectColor = value; }
    }

    // 글씨 색깔
    public uint TextColor {
      get { return MyTextColor; }
      set { MyTextColor = value; }
    }

    // 글씨 폰트
    public TDDrawFont Front {
      get { return MyFront; }
      set {
        // A null font falls back to the menu font rather than being stored.
        if(value == null) value = TDDrawFont.MenuFont;

        MyFront = value;
        // Item height is font height plus vertical padding, e.g. 12 + (3 + 3) = 18.
        MyItemHeight = MyFront.Height + MyTextPadding.Vertical;

        // Both hover tables are built from the item height, so they must be rebuilt whenever it
        // changes.
        InstallHoverColorArray();
        InstallHoverSelectColorArray();

        ButtonStepX = MyFront.AveCharWidth;
        ButtonStepY = MyItemHeight;
        WheelStepX = MyFront.AveCharWidth;
        WheelStepY = MyItemHeight;

        // Widths measured with the old font would be wrong, so every row is measured again.
        SetListTextWidth();
      }
    }

    // 글씨 출력 여백
    public Padding TextPadding {
      get { return MyTextPadding; }
      set {
        MyTextPadding = value;
        // Reads MyFront, so a font must already be set; only the vertical steps change, since
        // horizontal steps follow the font's average character width.
        MyItemHeight = MyFront.Height + MyTextPadding.Vertical;

        InstallHoverColorArray();
        InstallHoverSelectColorArray();

        ButtonStepY = MyItemHeight;
        WheelStepY = MyItemHeight;
      }
    }

    // 아이템에 출력할 이미지 파일
    public TDDrawImage Image {
      get { return MyImage; }
      set { MyImage = value; }
    }

    // 아이템 이미지 출력 위치 및 사이즈
    public Rectangle ImageRectangle {
      get { return MyImageRect; }
      set { MyImageRect = value; }
    }

    // 아이템을 선택을 할수 있을 지 없을지
    public bool ItemSelectable {
      get { return MyItemSelectable; }
      set {
        // Clears any multi-selection so flags from the previous mode don't linger;
        // MyItemSelectIndex is left as it is.
        MyItemSelectable = value;
        ResetMultiSelection();
      }
    }

    // 아이템 다중 선택 할수 있을지 없을지
    public bool ItemMultiSelectable {
      get { return MyItemMultiSelectable; }
      set {
        MyItemMultiSelectable = value;
        ResetMultiSelection();
      }
    }

    // 아이템 한칸의 높이
    public int ItemHeight {
      get { return MyItemHeight; }
    }

    // 선택된 리스트의 첨자, MyItemMultiSelectable 이 false 일때만 의미가 있음
    public int SelectedIndex {
      get { return MyItemSelectIndex; }
    }

    // 다중 선택일땐 선택한 갯수를 리턴해주고 아닐땐 1 또는 0 값을 리턴
    public int SelectedItemCount {
      get {
        if(MyItemMultiSelectable) return MyItemSelectList.Count;
        else if(MyItemSelectIndex != -1) return 1;
        return 0;
      }
    }

    // 선택한 아이템 데이터
    public ITDListItem SelectedItem {
      get {
        // In multi mode this is the first tracked row, which after a drag is the row the press
        // started on, not necessarily the topmost selected row.
        if(MyItemMultiSelectable) {
          if(MyItemSelectList.Count == 0)
            return null;
          else return MyItemSelectList[0];
        } else {
          if(MyItemSelectIndex == -1)
            return null;
          return MyItemList[MyItemSelectIndex];
        }
      }
    }
    #region 컨트롤 초기화, 해제
    public TDListControl () {
      MyBackColor = 0xFFFFFFFF;
      MySelectColor = 0xFFE8E8E8;
      MyTextColor = 0xFF000000;
      MyMakeHoverColorArray = new uint[] { 0xFFF4F4F4, 0xFFFFFFFF, 0xFFF8F8F8, 0xFFEAEAEA };
      MyMakeHoverSelectColorArray = new uint[] { 0xFFF0F0F0, 0xFFF8F8F8, 0xFFF0F0F0, 0xFFE0E0E0 };

      MyItemList = new List<ITDListItem>();
      MyItemSelectList = new List<ITDListItem>();

      // 초기화
      MyTextPadding = new Padding(10, 3, 10, 3);
      // Padding and both colour source arrays must exist before this assignment, because the Front
      // setter reads the padding and builds the hover tables from those arrays.
      Front = TDDrawFont.MenuFont;
      // -1 means no hovered row, no single selection and no drag anchor.
      MyItemIndex = -1;
      MyItemSelectIndex = -1;
      MyItemSelectBeginIndex = -1;
      MyItemSelectable = true;
    }
    #endregion
    #region 컨트롤 처리 함수 선언
    protected void SetListIndex () {
      // Rows come from dividing pixel offsets by item height; the +1 takes in a partly visible
      // last row. E.g. ScrollPosY 45, ClientHeight 100, height 18 gives begin 2 and end 145 / 18 +
      // 1 = 9, then capped at the row count.
      MyBeginIndex = ScrollPosY / MyItemHeight;
      MyEndIndex = (ClientHeight + ScrollPosY) / MyItemHeight + 1;

      if(MyEndIndex > MyItemList.Count)
        MyEndIndex = MyItemList.Count;
    }

    protected void SetListHeight () {
      // Sets only the vertical extent; SetListSize sets both axes.
      ScrollMaxY = MyItemList.Count * MyItemHeight;
    }

    protected void SetListTextWidth() {
      // Overwrites every row's width, including widths the caller supplied.
      if(MyItemList.Count == 0) return;

      for(int i = 0; i < MyItemList.Count; i++)
        MyItemList[i].TextWidth = MyFront.GetTextWidth(MyItemList[i].Text);
    }

    protected void SetListSize () {
      // An empty list has no scrollable area at all.
      if(MyItemList.Count == 0) {
        SetScrollMax(0, 0);
        return;
      }

      int MaxWidth = 0;
      // Scroll width is the widest row text plus left and right padding, e.g. 120 + 10 + 10 = 140;
      // height is rows times item height.
      int TotalHeight = MyItemList.Count * MyItemHeight;

      for(int i = 0; i < MyItemList.Count; i++) {
        int Width = MyItemList[i].TextWidth;

        if(MaxWidth < Width)
          MaxWidth = Width;
      }

      // 패딩 포함시켜준다
      SetScrollMax(MaxWidth + MyTextPadding.Horizontal, TotalHeight);
    }

    protected void SetMultiSelection () {
      // Moves the far end of the drag range to the row under the pointer, clamped to the list, and
      // changes only rows whose state differs. The anchor row is never unselected here.
      int Pos = (ScrollPosY + MyMouseLocation.Y) / MyItemHeight;

      if(Pos < 0) Pos = 0;
      if(Pos >= MyItemList.Count)
        Pos = MyItemList.Count - 1;

      if(MyItemSelectEndIndex == Pos) return;

      // Pointer above the anchor: first undo any part of the range that lay below the anchor, then
      // either grow the range upward or shrink it back toward the anchor.
      if(MyItemSelectBeginIndex > Pos) {
        if(MyItemSelectBeginIndex < MyItemSelectEndIndex) {
          for(int i = MyItemSelectEndIndex; i > MyItemSelectBeginIndex; i--) {
            MyItemList[i].Selected = false;
            MyItemSelectList.Remove(MyItemList[i]);
          }

          MyItemSelectEndIndex = MyItemSelectBeginIndex;
        }

        if(MyItemSelectEndIndex < Pos) {
          for(int i = MyItemSelectEndIndex; i < Pos; i++) {
            MyItemList[i].Selected = false;
            MyItemSelectList.Remove(MyItemList[i]);
          }
        } else {
          for(int i = Pos; i < MyItemSelectEndIndex; i++) {
            MyItemList[i].Selected = true;
            MyItemSelectList.Add(MyItemList[i]);
          }
        }
      } else {
        // Mirror case for a pointer at or below the anchor: undo any part above it first.
        if(MyItemSelectBeginIndex > MyItemSelectEndIndex) {
          for(int i = MyItemSelectEndIndex; i < MyItemSelectBeginIndex; i++) {
            MyItemList[i].Selected = false;
            MyItemSelectList.Remove(MyItemList[i]);
          }

          MyItemSelectEndIndex = MyItemSelectBeginIndex;
        }

        if(MyItemSelectEndIndex > Pos) {
          for(int i = MyItemSelectEndIndex; i > Pos; i--) {
            MyItemList[i].Selected = false;
            MyItemSelectList.Remove(MyItemList[i]);
          }
        } else {
          for(int i = Pos; i > MyItemSelectEndIndex; i--) {
            MyItemList[i].Selected = true;
            MyItemSelectList.Add(MyItemList[i]);
          }
        }
      }

      // E.g. anchor 5: moving to row 8 selects 8, 7 and 6; then moving to row 3 unselects 8, 7 and
      // 6, collapses the end to 5, and selects 3 and 4.
      MyItemSelectEndIndex = Pos;
    }

    protected void ResetMultiSelection () {
      // Touches only rows held in the tracking list and leaves MyItemSelectIndex alone.
      if(MyItemSelectList.Count == 0)
        return;

      for(int i = 0; i < MyItemSelectList.Count; i++)
        MyItemSelectList[i].Selected = false;

      MyItemSelectList.Clear();
    }



    /// <summary>
    /// The two doubles and four source colours shape a gradient table of MyItemHeight;
    /// SetHoverColor and the font and padding setters call this again.
    /// </summary>
    protected void InstallHoverColorArray () {
      MyHoverColorArray = CreateRoundColor(MyItemHeight, 0.5, 0.6,
                                           GetColorS(MyMakeHoverColorArray[0]),
                                           GetColorS(MyMakeHoverColorArray[1]),
                                           GetColorS(MyMakeHoverColorArray[2]),
                                           GetColorS(MyMakeHoverColorArray[3])
                                           );
    }

    protected void InstallHoverSelectColorArray () {
      MyHoverSelectColorArray = CreateRoundColor(MyItemHeight, 0.3, 0.3,
                                           GetColorS(MyMakeHoverSelectColorArray[0]),
                                           GetColorS(MyMakeHoverSelectColorArray[1]),
                                           GetColorS(MyMakeHoverSelectColorArray[2]),
                                           GetColorS(MyMakeHoverSelectColorArray[3])
                                           );
    }
    #endregion
    #region 컨트롤 이벤트 처리
    protected override void OnClientResize () {
      SetListIndex();
    }

    protected override void OnClientPaint () {
      // 전체 배경 출력
      FillRectangle(0, 0, ClientWidth, ClientHeight, 0xFFFFFFFF);

      // 리스트 뷰 출력
      int x = -ScrollPosX;
      // Starts at the top of the first visible row relative to the viewport, which is negative
      // when that row is partly scrolled off.
      int y = MyBeginIndex * MyItemHeight - ScrollPosY;

      for(int i = MyBeginIndex; i < MyEndIndex; i++) {
        ITDListItem Item = MyItemList[i];
        // Background priority: a hovered row that is selected, by flag in multi mode or by index,
        // gets the hover-select gradient; any other hovered row gets the hover gradient; an
        // unhovered selected row gets the flat select colour.
        if(MyItemMultiSelectable && Item.Selected) {
          if(MyItemIndex == i)
            DrawLineXColorArray(0, y, ClientWidth, MyHoverSelectColorArray);
          else
            FillRectangle(0, y, ClientWidth, MyItemHeight, MySelectColor);
        } else if(MyItemIndex == i) {
          if(MyItemSelectIndex == i)
            DrawLineXColorArray(0, y, ClientWidth, MyHoverSelectColorArray);
          else
            DrawLineXColorArray(0, y, ClientWidth, MyHoverColorArray);
        } else if(MyItemSelectIndex == i)
          FillRectangle(0, y, ClientWidth, MyItemHeight, MySelectColor);

        // A row's own image is drawn whole; otherwise the shared image is read as a strip of cells
        // MyImageRect.Width wide, so ImageIndex 3 with width 16 starts at source x 48.
        if(Item.Image == null) {
          if(MyImage != null)
            DrawImageTransparent(x + MyImageRect.X, y + MyImageRect.Y,
                                 MyImageRect.Width, MyImageRect.Height, MyImage,
                                 MyImageRect.Width * Item.ImageIndex, 0);
        } else DrawImageTransparent(Item.Image, x + MyImageRect.X, y + MyImageRect.Y);

        DrawTextLine(MyFront, Item.Text, x + MyTextPadding.Left, y + MyTextPadding.Top, Item.TextWidth, MyTextColor);
        y += MyItemHeight;
      }
    }

    protected override void OnClientMouseMove (bool Activated) {
      // Row under the pointer, or -1 past the last row; a repaint happens only when the hovered
      // row changes.
      int Pos = (ScrollPosY + MyMouseLocation.Y) / MyItemHeight;
      if(Pos >= MyItemList.Count)
        Pos = -1;

      if(MyItemIndex == Pos) {
        // Same row as before: only the cursor may be reset, and only when Activated is set.
        if(Activated) MyDevice.Cursor = Cursors.Default;
        return;
      }

      MyItemIndex = Pos;

      if(Pos == -1) MyDevice.Cursor = Cursors.Default;
      else MyDevice.Cursor = Cursors.Hand;

      ClientUpdatePaint();
    }

    protected override void OnClientMouseMoveDown () {
      // Acts only during a multi-select drag, whose anchor is set on mouse down.
      if(MyItemSelectBeginIndex == -1) return;

      SetMultiSelection();
      ClientUpdatePaint();
    }

    protected override void OnClientMouseLeave () {
      MyItemIndex = -1;
      ClientUpdatePaint();
    }

    protected override void OnClientMouseDown (MouseButtons Button) {
      // Ignores any press whose button differs from MyMouseButton.
      if(MyMouseButton != Button) return;

      // 리스트 선택
      if(!MyItemSelectable) return;

      // In single mode a press fires ItemSelect(false) for the old selection and then toggles:
      // pressing the selected row, or empty space below the rows, leaves nothing selected.
      if(MyItemMultiSelectable) {
        // Remember whether the pressed row was already selected, so mouse up can toggle a lone
        // click off.
        if(MyItemIndex != -1)
          MyItemSelected = MyItemList[MyItemIndex].Selected;

        ResetMultiSelection();

        if(MyItemIndex != -1) {
          MyItemSelectBeginIndex = MyItemIndex;
          MyItemSelectEndIndex = MyItemIndex;
          MyItemList[MyItemIndex].Selected = true;
          MyItemSelectList.Add(MyItemList[MyItemIndex]);

          // Starts the base auto-scroll timer; while the anchor is set, the scroll callbacks below
          // keep extending the selection.
          AutoScrollTimer(true);
        }
      } else {
        // 선택한 아이템이 존재하면 선택 해지 함수 호출
        if(MyItemSelectIndex != -1 && ItemSelect != null)
          ItemSelect(false, MyItemSelectIndex, MyItemList[MyItemSelectIndex]);

        // 선택한 리스트가 이미 선택된 아이템이면 선택 해지
        if(MyItemSelectIndex == MyItemIndex) MyItemSelectIndex = -1;
        else MyItemSelectIndex = MyItemIndex;
      }

      ClientUpdatePaint();
    }

    protected override void OnClientMouseUp (MouseButtons Button) {
      // Runs only once MyMouseButton has returned to None.
      if(MyMouseButton != MouseButtons.None) return;

      // 선택한 아이템 선택 함수 호출
      if(!MyItemSelectable) return;

      if(MyItemMultiSelectable) {
        // A plain click on a row that was already selected, with no drag beyond it, deselects it.
        if(MyItemSelected && MyItemSelectList.Count == 1) {
          ResetMultiSelection();
          ClientUpdatePaint();
        }

        // The handler sees the live list; the drag state is reset and auto-scroll stopped only
        // after it returns.
        if(ItemMultiSelect != null) ItemMultiSelect(MyItemSelectList);
        MyItemSelectBeginIndex = -1;
        MyItemSelectEndIndex = 0;

        AutoScrollTimer(false);
      } else {
        if(ItemSelect != null) {
          if(MyItemSelectIndex == -1)
            ItemSelect(true, MyItemSelectIndex, null);
          else ItemSelect(true, MyItemSelectIndex, MyItemList[MyItemSelectIndex]);
        }
      }
    }

    protected override void OnScrollChanged (bool AutoScroll) {
      SetListIndex();
      // Scrolling moves rows under a stationary pointer, so during a drag the range is recomputed
      // as well.
      if(MyItemSelectBeginIndex != -1)
        SetMultiSelection();
    }

    protected override void OnScrollPosYChanged (bool AutoScroll) {
      SetListIndex();
      if(MyItemSelectBeginIndex != -1)
        SetMultiSelection();
    }
    #endregion

    #region 리스트 처리 함수 선언
    public void AddText(string Text, object Tag) {
      // Methods without a width argument measure the text with the current font; no add or insert
      // call refreshes scroll size or visible range.
      MyItemList.Add(new TDListItem(Text, MyFront.GetTextWidth(Text), Tag));
    }

    public void AddText(string Text, int TextWidth, object Tag) {
      MyItemList.Add(new TDListItem(Text, TextWidth, Tag));
    }

    public void AddTextImage (string Text, TDDrawImage Image, object Tag) {
      MyItemList.Add(new TDListItem(Text, MyFront.GetTextWidth(Text), Image, Tag));
    }

    public void AddTextImage (string Text, int TextWidth, TDDrawImage Image, object Tag) {
      MyItemList.Add(new TDListItem(Text, TextWidth, Image, Tag));
    }

    public void AddTextImageIndex (string Text, int ImageIndex, object Tag) {
      MyItemList.Add(new TDListItem(Text, MyFront.GetTextWidth(Text), ImageIndex, Tag));
    }

    public void AddTextImageIndex (string Text, int TextWidth, int ImageIndex, object Tag) {
      MyItemList.Add(new TDListItem(Text, TextWidth, ImageIndex, Tag));
    }


    public void InsertText(int Index, string Text, object Tag) {
      // Index may equal Count to append; anything outside 0..Count is ignored without error, and
      // MyItemSelectIndex is not adjusted.
      if(Index < 0 || Index > MyItemList.Count) return;
      MyItemList.Insert(Index, new TDListItem(Text, MyFront.GetTextWidth(Text), Tag));
    }

    public void InsertText(int Index, string Text, int TextWidth, object Tag) {
      if(Index < 0 || Index > MyItemList.Count) return;
      MyItemList.Insert(Index, new TDListItem(Text, TextWidth, Tag));
    }

    public void InsertTextImage (int Index, string Text, TDDrawImage Image, object Tag) {
      if(Index < 0 || Index > MyItemList.Count) return;
      MyItemList.Insert(Index, new TDListItem(Text, MyFront.GetTextWidth(Text), Image, Tag));
    }

    public void InsertTextImage (int Index, string Text, int TextWidth, TDDrawImage Image, object Tag) {
      if(Index < 0 || Index > MyItemList.Count) return;
      MyItemList.Insert(Index, new TDListItem(Text, TextWidth, Image, Tag));
    }

    public void InsertTextImageIndex (int Index, string Text, int ImageIndex, object Tag) {
      if(Index < 0 || Index > MyItemList.Count) return;
      MyItemList.Insert(Index, new TDListItem(Text, MyFront.GetTextWidth(Text), ImageIndex, Tag));
    }

    public void InsertTextImageIndex (int Index, string Text, int TextWidth, int ImageIndex, object Tag) {
      if(Index < 0 || Index > MyItemList.Count) return;
      MyItemList.Insert(Index, new TDListItem(Text, TextWidth, ImageIndex, Tag));
    }

    public void AddItem(ITDListItem Item) {
      // A zero width counts as unmeasured and is filled in from the font.
      if(Item.TextWidth == 0)
        Item.TextWidth = MyFront.GetTextWidth(Item.Text);

      MyItemList.Add(Item);
    }

    public void AddItemRange (IEnumerable<ITDListItem> ItemCollection) {
      // The collection is enumerated twice, once here for measuring and once by AddRange.
      foreach(ITDListItem Item in ItemCollection) {
        if(Item.TextWidth == 0)
          Item.TextWidth = MyFront.GetTextWidth(Item.Text);
      }

      MyItemList.AddRange(ItemCollection);
    }

    public void InsertItem(int Index, ITDListItem Item) {
      if(Index < 0 || Index > MyItemList.Count) return;

      if(Item.TextWidth == 0)
        Item.TextWidth = MyFront.GetTextWidth(Item.Text);

      MyItemList.Insert(Index, Item);
    }

    public void InsertItemRange(int Index, IEnumerable<ITDListItem> ItemCollection) {
      if(Index < 0 || Index > MyItemList.Count) return;

      foreach(ITDListItem Item in ItemCollection) {
        if(Item.TextWidth == 0)
          Item.TextWidth = MyFront.GetTextWidth(Item.Text);
      }

      MyItemList.InsertRange(Index, ItemCollection);
    }

    public void RemoveItem(ITDListItem Item) {
      int Index = MyItemList.IndexOf(Item);
      if(Index == -1) return;

      // In single mode, indexes after the removed row shift down by one and MyItemSelectIndex
      // follows them.
      if(MyItemMultiSelectable) MyItemSelectList.Remove(Item);
      else {
        if(MyItemSelectIndex == Index)
          MyItemSelectIndex = -1;
        else if(MyItemSelectIndex > Index)
          MyItemSelectIndex--;
      }

      MyItemList.Remove(Item);
    }

    public void RemoveItemAt(int Index) {
      // Same selection bookkeeping as RemoveItem, but by position.
      if(Index < 0 || Index >= MyItemList.Count) return;

      if(MyItemMultiSelectable)
        MyItemSelectList.Remove(MyItemList[Index]);
      else {
        if(MyItemSelectIndex == Index)
          MyItemSelectIndex = -1;
        else if(MyItemSelectIndex > Index)
          MyItemSelectIndex--;
      }

      MyItemList.RemoveAt(Index);
    }

    public void RemoveItemRange(int Index, int Count) {
      if(Index < 0 || Index >= MyItemList.Count) return;
      // Count is clipped to the list end, e.g. 10 rows with Index 8 and Count 5 gives Count 2.
      if(Index + Count > MyItemList.Count)
        Count = MyItemList.Count - Index;

      if(MyItemMultiSelectable) {
        for(int i = Index; i < Index + Count; i++)
          MyItemList[i].Selected = false;

        // Drops the tracked items whose flags were cleared above, which are the ones in the range.
        MyItemSelectList.RemoveAll(RemoveSelected);
      } else {
        // E.g. removing 3 rows at index 2 moves a selection at 7 to 4, while a selection at 2, 3
        // or 4 is cleared.
        if(MyItemSelectIndex >= Index && MyItemSelectIndex < Index + Count)
          MyItemSelectIndex = -1;
        else if(MyItemSelectIndex >= Index + Count)
          MyItemSelectIndex -= Count;
      }

      MyItemList.RemoveRange(Index, Count);
    }

    /// <summary>
    /// Predicate for RemoveAll: true for rows whose Selected flag is now false.
    /// </summary>
    private bool RemoveSelected(ITDListItem Item) {
      return !Item.Selected;
    }

    public void SetItemText(int Index, string Text) {
      if(Index < 0 || Index >= MyItemList.Count) return;

      MyItemList[Index].Text = Text;
      // Remeasures so drawing and scroll width follow the new text.
      MyItemList[Index].TextWidth = MyFront.GetTextWidth(Text);
    }

    public void SetItemSelectIndex (int Index) {
      // Sets the single selection without firing ItemSelect or repainting.
      if(Index < 0 || Index >= MyItemList.Count) return;
      MyItemSelectIndex = Index;
    }


    // 리스트 마우스 오버에 대한 컬러 테이블 만드는 색상 정보 설정
    public void SetHoverColor(uint Begin, uint Between, uint Middle, uint End) {
      // Stored in the order the gradient builder takes its four colour arguments.
      MyMakeHoverColorArray[0] = Begin;
      MyMakeHoverColorArray[1] = Between;
      MyMakeHoverColorArray[2] = Middle;
      MyMakeHoverColorArray[3] = End;

      InstallHoverColorArray();
    }

    // 리스트 마우스 선택 후 오버에 대한 컬러 테이블 만드는 색상 정보 설정
    public void SetHoverSelectColor(uint Begin, uint Between, uint Middle, uint End) {
      MyMakeHoverSelectColorArray[0] = Begin;
      MyMakeHoverSelectColorArray[1] = Between;
      MyMakeHoverSelectColorArray[2] = Middle;
      MyMakeHoverSelectColorArray[3] = End;

      InstallHoverSelectColorArray();
    }
    public ITDListItem GetItem (int Index) {
      // Returns null out of range, which SortList relies on when MyItemSelectIndex is -1.
      if(Index < 0 || Index >= MyItemList.Count) return null;
      return MyItemList[Index];
    }

    public void SortList () {
      // The sort reorders rows, so MyItemSelectIndex is looked up again for the selected item.
      ITDListItem SelectItem = GetItem(MyItemSelectIndex);
      // Uses Compare below; List.Sort is not stable, so rows with equal text may swap places.
      MyItemList.Sort(this);
      if(SelectItem != null) MyItemSelectIndex = MyItemList.IndexOf(SelectItem);
    }

    // 리스트 및 선택한 리스트 목록 지우기
    public void ClearList () {
      // Rows are dropped without clearing their Selected flags, and hover and drag indexes keep
      // their values.
      MyItemList.Clear();
      MyItemSelectList.Clear();
      MyItemSelectIndex = -1;
    }

    // 리스트 첨자에 수정이 되지 않고 내가 선택한 아이템만 변경이 있을때 호출
    public void ClearSelectList() {
      // Unlike ResetMultiSelection, this also clears the single selection index.
      if(MyItemSelectList.Count > 0) {
        foreach(ITDListItem Item in MyItemSelectList)
          Item.Selected = false;

        MyItemSelectList.Clear();
      }

      MyItemSelectIndex = -1;
    }

    public void UpdateList () {
      // Clears multi-selection, recomputes the visible range and the scroll extents, then lets the
      // base lay out again through OnResize.
      ResetMultiSelection();
      SetListIndex();
      SetListSize();
      OnResize();
    }

    public int Compare (ITDListItem x, ITDListItem y) {
      // Equal or both-null texts compare equal, a null text sorts first, and otherwise
      // string.CompareTo applies, which uses the current culture.
      if(y.Text == x.Text) return 0;
      if(x.Text == null) return -1;
      if(y.Text == null) return 1;

      return x.Text.CompareTo(y.Text);
    }
    #endregion
  }
}
