/*
 * Handles the control's timer-driven actions, the inline value editor's callbacks, and the layout
 * arithmetic for a vertical stack of groups shown as columns, lists or thumbnail grids. Every
 * group in MyItemList carries its own Width and Height, and most methods walk that list adding
 * heights to turn a group or row into a content Y offset, or a mouse Y back into a group and row.
 * The per-type SetGroup*Size methods fill those sizes first. SetListSize then lays out thumbnail
 * groups for the current client width and sets the scroll extent, and SetListIndex uses the stored
 * heights with ScrollPosY to find the visible groups. The other helpers fit images into boxes and
 * convert between slider pixels and values.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using TDMedia;
using TDDraw;

namespace TDDrawUser
{
    public partial class TDImageGroupControl : TDScrollControl
    {
        #region 事件处理方法

        /// <summary>
        /// A single MyTimer serves several repeating actions, and MyTimerAction picks which one
        /// each tick performs.
        /// </summary>
        private void Timer_Tick(object sender, EventArgs e)
        {
            switch (MyTimerAction)
            {
                case TDImageGroupTimerAction.Preview:
                    {
                        // Preview runs only once, so the timer is disabled before PreviewStart. If
                        // PreviewStart returns false, the cursor and drawing are left unchanged.
                        MyTimer.Enabled = false;

                        if (!PreviewStart()) return;

                        MyDevice.Cursor = TDSymbolCursors.Hide;

                        base.DrawControl();
                    }
                    break;
                case TDImageGroupTimerAction.VolumeNeg:
                    {
                        // Volume is an index from 0 to 5 that this case lowers by one each tick.
                        // When it is already 0 the tick returns early, without repainting or
                        // raising an event.
                        int NewValue = MyPlayerVolumeIndex - 1;
                        if (NewValue < 0) NewValue = 0;
                        if (MyPlayerVolumeIndex == NewValue) return;

                        MyPlayerVolumeIndex = NewValue;
                        ClientUpdatePaint();

                        if (MyPlayerEnable)
                        {
                            // The handler receives the index as a fraction of 5, so index 3 gives
                            // 0.6. This case reports Begin, while the raising case reports Move.
                            if (PlayerVolumeEvent != null) PlayerVolumeEvent.Invoke(TDImageGroupAction.Begin, NewValue / 5.0);
                        }
                    }
                    break;
                case TDImageGroupTimerAction.VolumePos:
                    {
                        int NewValue = MyPlayerVolumeIndex + 1;
                        if (NewValue > 5) NewValue = 5;
                        // When the index is already at 5 the timer is turned off, so repeated
                        // raising stops at the top.
                        if (MyPlayerVolumeIndex == NewValue)
                        {
                            MyTimer.Enabled = false;
                            return;
                        }

                        MyPlayerVolumeIndex = NewValue;
                        ClientUpdatePaint();

                        if (MyPlayerEnable)
                        {
                            if (PlayerVolumeEvent != null) PlayerVolumeEvent.Invoke(TDImageGroupAction.Move, NewValue / 5.0);
                        }
                    }
                    break;
                case TDImageGroupTimerAction.PreviewStep:
                    {
                        long NewValue;
                        // Frames mode steps back one position and any other mode steps back
                        // 400000. The result is clamped at 0, and the timer stops once there is
                        // nothing left to move.
                        if (MyPlayerMode == TDImageGroupPlayerMode.Frames) NewValue = MyPlayerSliderPosition - 1;
                        else NewValue = MyPlayerSliderPosition - 400000;
                        if (NewValue < 0) NewValue = 0;
                        if (MyPlayerSliderPosition == NewValue)
                        {
                            MyTimer.Enabled = false;
                            return;
                        }

                        MyPlayerSliderPosition = NewValue;
                        ClientUpdatePaint();

                        if (PlayerButtonEvent != null)
                        {
                            // Each step raises the button event twice with the same position,
                            // first with true and then with false.
                            PlayerButtonEvent.Invoke(true, MyHoverType, NewValue);
                            PlayerButtonEvent.Invoke(false, MyHoverType, NewValue);
                        }
                    }
                    break;
                case TDImageGroupTimerAction.NextStep:
                    {
                        long NewValue;
                        // Stepping forward uses the same step sizes as stepping back.
                        if (MyPlayerMode == TDImageGroupPlayerMode.Frames) NewValue = MyPlayerSliderPosition + 1;
                        else NewValue = MyPlayerSliderPosition + 400000;
                        // As with slider dragging, the limit is MyPlayerDuration - 1.
                        if (NewValue > MyPlayerDuration - 1) NewValue = Math.Max(MyPlayerDuration - 1, 0);
                        // With MyPlayerDuration 100 and the slider at 99, NewValue clamps to 99
                        // and the tick returns without repainting. Unlike the backward case, the
                        // timer is left running here.
                        if (MyPlayerSliderPosition == NewValue) return;

                        MyPlayerSliderPosition = NewValue;
                        ClientUpdatePaint();

                        if (PlayerButtonEvent != null)
                        {
                            PlayerButtonEvent.Invoke(true, MyHoverType, NewValue);
                            PlayerButtonEvent.Invoke(false, MyHoverType, NewValue);
                        }
                    }
                    break;
                default:
                    // An unrecognised action switches the timer off so it does not keep firing.
                    MyTimer.Enabled = false;
                    break;
            }
        }
        private void ValueControl_Changed(object Value, ref bool Error)
        {
            // Forwards every intermediate editor value as a Move action. The handler can set Error
            // through the ref argument.
            if (EditItemEvent != null) EditItemEvent.Invoke(TDImageGroupAction.Move, Value, ref Error, MyEditGroupIndex, MyEditGroupItem, MyEditRowIndex, MyEditRowItem, MyEditTextIndex, MyEditTextItem);
        }
        private void ValueControl_LostFocus(bool NewValue, object Value)
        {
            // When NewValue is true the edited value is committed. When it is false the editor is
            // only closed.
            if (NewValue)
            {
                // The edited group, row and text items are copied into locals before
                // CloseValueControl runs, so the code after it works on the items as they were
                // when editing ended.
                TDImageGroupItem GroupItem = MyEditGroupItem;
                TDImageGroupRowItem RowItem = MyEditRowItem;
                TDImageGroupTextItem TextItem = MyEditTextItem;

                CloseValueControl();

                if (EditItemEvent != null)
                {
                    bool Error = false;

                    // With a handler attached, the handler receives the End action and takes
                    // charge of applying the value.
                    EditItemEvent.Invoke(TDImageGroupAction.End, Value, ref Error, MyEditGroupIndex, GroupItem, MyEditRowIndex, RowItem, MyEditTextIndex, TextItem);
                }
                else
                {
                    // With no handler, the value is written straight into the text item, and null
                    // becomes an empty string. Width is reset to 0 so the sizing methods, which
                    // measure only zero widths, measure the new text again.
                    TextItem.Text = Value == null ? "" : Value.ToString();
                    TextItem.Width = 0;

                    UpdateGroupItem(GroupItem);
                    UpdateList();
                }

                // If the mouse is still over this control, the hover text and sub index are
                // cleared and hover is recomputed. Otherwise the device only refreshes mouse
                // movement.
                if (MyDevice.MouseControl == this)
                {
                    MyTextItem = null;
                    MySubIndex = -1;

                    OnMouseMove(false);

                    if (MyDevice != null) MyDevice.ToDeviceClip();
                }
                else MyDevice.UpdateMouseMove();
            }
            else
            {
                CloseValueControl();

                if (MyDevice.MouseControl == this)
                {
                    MyTextItem = null;
                    MySubIndex = -1;

                    OnMouseMove(false);

                    if (MyDevice != null) MyDevice.ToDeviceClip();
                }

                // On this path the device's mouse-move update runs whether or not the mouse is
                // over this control.
                MyDevice.UpdateMouseMove();
            }
        }
        private void ValueControl_Paint()
        {
            // Repaint requests from the editor are turned into a repaint of this control's client
            // area.
            ClientUpdatePaint();
        }

        #endregion

        #region 组合框方法

        protected void SetListSize()
        {
            // An empty list has nothing to scroll, so both scroll maxima become 0.
            if (MyItemList.Count == 0)
            {
                SetScrollMax(0, 0);
                return;
            }

            int MaxWidth = 0;
            int MaxHeight = 0;

            // The client size is saved here because SetScrollMax may change it. Any change is
            // detected at the end of the method.
            int Size = ClientWidth;
            int Height = ClientHeight;

            for (int i = 0; i < MyItemList.Count; i++)
            {
                TDImageGroupItem Item = MyItemList[i];

                // Thumbnail groups are re-laid out against the current client width because their
                // column count depends on it. Other group types keep the sizes their own SizeSet
                // methods stored.
                if (Item.Type == TDImageGroupType.Thumbnail) SetGroupThumbnailSize(Item, Size);

                if (MaxWidth < Item.Width) MaxWidth = Item.Width;

                MaxHeight += Item.Height;
            }

            // The horizontal extent is the widest group plus the MyGroupPosX offset, and the
            // vertical extent is the sum of all group heights.
            SetScrollMax(MyGroupPosX + MaxWidth, MaxHeight);

            // If setting the scroll range changed the client area, OnResize runs so that layout
            // catches up with the new size.
            if (Size != ClientWidth || Height != ClientHeight) OnResize();
        }
        /// <summary>
        /// Finds the range of groups that overlap the viewport. MyGroupBeginIndex is inclusive,
        /// MyGroupEndIndex is exclusive, and MyGroupPosY is the client Y of the first visible
        /// group.
        /// </summary>
        protected void SetListIndex()
        {
            if (MyItemList.Count == 0)
            {
                MyGroupBeginIndex = 0;
                MyGroupEndIndex = 0;
                MyGroupPosY = 0;
                return;
            }

            // MaxHeight starts at minus the scroll offset, so it tracks each group's bottom edge
            // in client coordinates. For heights 100, 200 and 150 with ScrollPosY 250, the running
            // values are -150 and then 50. That makes group 1 the first visible group, with its
            // top at -150.
            int MaxHeight = -ScrollPosY;
            int i = 0;

            for (; i < MyItemList.Count; i++)
            {
                MaxHeight += MyItemList[i].Height;
                if (MaxHeight > 0)
                {
                    MyGroupBeginIndex = i;
                    MyGroupPosY = MaxHeight - MyItemList[i].Height;
                    break;
                }
            }

            int ClientHeight = this.ClientHeight;
            // Groups keep being added until the accumulated bottom reaches ClientHeight.
            // Continuing the example with ClientHeight 300, 50 plus 150 gives 200, the loop runs
            // out of groups, and the end index becomes Count, which is 3.
            for (int j = MyGroupBeginIndex + 1; j < MyItemList.Count; j++)
            {
                if (MaxHeight >= ClientHeight)
                {
                    MyGroupEndIndex = j;
                    return;
                }
                MaxHeight += MyItemList[j].Height;
            }

            MyGroupEndIndex = MyItemList.Count;
        }

        /// <summary>
        /// Centers a font vertically inside a line of TextHeight, and any odd pixel goes to the
        /// bottom. For TextHeight 20 and Font.Height 13, Top is 3 and Bottom is 4.
        /// </summary>
        protected Padding GetTextPadding(TDDrawFont Font, int TextLeft, int TextRight, int TextHeight)
        {
            int Top = (TextHeight - Font.Height) / 2;
            int Bottom = TextHeight - Top - Font.Height;
            return new Padding(TextLeft, Top, TextRight, Bottom);
        }
        /// <summary>
        /// Fits a Width by Height source into a NewWidth by NewHeight box, keeping the aspect ratio
        /// and centering the result. Products are computed in long so large dimensions do not
        /// overflow int. Each fitted side is at least 1 pixel.
        /// </summary>
        protected Rectangle GetVideoRect(int Width, int Height, int NewWidth, int NewHeight)
        {
            long NewWidth2;

            // A source taller than it is wide first tries filling the full height. It falls
            // through to the width-fit attempt when the scaled width would be too wide.
            if (Width < Height)
            {
                NewWidth2 = (long)Width * NewHeight / Height;
                if (NewWidth2 == 0) NewWidth2 = 1;
                if (NewWidth2 <= NewWidth) return new Rectangle((int)(NewWidth - NewWidth2) / 2, 0, (int)NewWidth2, NewHeight);
            }

            // Fit to full width. For 1920x1080 into 400x300, the height becomes 1080*400/1920 =
            // 225, giving the rectangle (0, 37, 400, 225).
            long NewHeight2 = (long)Height * NewWidth / Width;
            if (NewHeight2 == 0) NewHeight2 = 1;
            if (NewHeight2 <= NewHeight) return new Rectangle(0, (int)(NewHeight - NewHeight2) / 2, NewWidth, (int)NewHeight2);

            // When the width fit is too tall, the code falls back to filling the full height and
            // centering horizontally.
            NewWidth2 = (long)Width * NewHeight / Height;
            if (NewWidth2 == 0) NewWidth2 = 1;
            return new Rectangle((int)(NewWidth - NewWidth2) / 2, 0, (int)NewWidth2, NewHeight);
        }

        /// <summary>
        /// Size is value units per track pixel. The track is the item width minus its text, the
        /// knob size and the slider padding. With Min 0, Max 100 and a 200-pixel track, Size is
        /// 0.5, so Value 50 maps to pixel 100.
        /// </summary>
        protected int GetToolSliderPosX(TDImageGroupToolItem ToolItem, int Value)
        {
            double Size = ToolItem.MaxValue - ToolItem.MinValue;
            Size /= ToolItem.Width - ToolItem.TextWidth - MyToolSliderSize - MyToolSliderPadding.Horizontal;
            return Convert.ToInt32((Value - ToolItem.MinValue) / Size);
        }
        /// <summary>
        /// This is the inverse of GetToolSliderPosX: pixel 100 in the example above maps back to
        /// 50. Convert.ToInt32 rounds to the nearest integer, and ties go to the even integer.
        /// </summary>
        protected int GetToolSliderValue(TDImageGroupToolItem ToolItem, int PosX)
        {
            double Size = ToolItem.MaxValue - ToolItem.MinValue;
            Size /= ToolItem.Width - ToolItem.TextWidth - MyToolSliderSize - MyToolSliderPadding.Horizontal;
            return Convert.ToInt32(PosX * Size + ToolItem.MinValue);
        }
        /// <summary>
        /// Converts a client X into a player position between 0 and MyPlayerDuration - 1. A
        /// duration below 2 always yields 0.
        /// </summary>
        protected long GetPlayerSliderPosition(int PosX)
        {
            if (MyPlayerDuration < 2) return 0;

            int PosX2;
            int PosX3;
            int PosX4;

            int ClientWidth = this.ClientWidth;
            int TextSize = MyPlayerTextDurationWidth + MyPlayerTextPadding.Horizontal;

            PosX4 = 0;
            PosX3 = ClientWidth - TextSize;
            // The track sits between two time labels of width TextSize. When the client is
            // narrower than both labels plus 40 pixels, half the shortfall is pushed past each
            // edge, so PosX4 becomes negative and PosX3 extends past the width.
            if (TextSize * 2 + 40 > ClientWidth)
            {
                PosX2 = (TextSize * 2 + 40 - ClientWidth) / 2;
                PosX4 -= PosX2;
                PosX3 += PosX2;
            }

            // The track runs from PosX4 + TextSize + 2 to PosX3 - 2. With ClientWidth 500 and
            // TextSize 60 it starts at 62 and is 376 pixels long. PosX 250 with duration 101 then
            // gives 188 * 100 / 376 = 50.
            int Size = PosX3 - PosX4 - TextSize - 4;

            double PosX5 = PosX4 + TextSize + 2;
            long NewDuration = Convert.ToInt64((PosX - PosX5) * (MyPlayerDuration - 1) / Size);
            if (NewDuration < 0) NewDuration = 0;
            if (NewDuration >= MyPlayerDuration) NewDuration = MyPlayerDuration - 1;
            return NewDuration;
        }

        /// <summary>
        /// PosY enters as a content Y and is rewritten to an offset inside whatever was hit. The
        /// method returns null for the header or tool bar, and in that case PosY becomes relative
        /// to the group's top.
        /// </summary>
        protected TDImageGroupRowItem GetListRowItem(TDImageGroupItem GroupItem, ref int PosY)
        {
            if (GroupItem == null) return null;
            if (!GroupItem.HasItem) return null;

            int Y = 0;
            for (int i = 0; i < MyItemList.Count; i++)
            {
                TDImageGroupItem Item = MyItemList[i];
                if (Item == GroupItem)
                {
                    Y += MyGroupHeight;
                    if (Y >= PosY)
                    {
                        PosY = PosY - (Y - MyGroupHeight);
                        return null;
                    }

                    if (Item.IsListToolVisible)
                    {
                        Y += MyToolHeight;
                        if (Y >= PosY)
                        {
                            PosY = PosY - (Y - MyGroupHeight - MyToolHeight);
                            return null;
                        }
                    }

                    // Example with the group at Y 0, MyGroupHeight 30, tool height 24,
                    // ListItemHeight 40 and PosY 150. The rows start at 54, the index is 96 / 40 =
                    // 2, and the returned row 2 leaves PosY at 16. Indexes past the end clamp to
                    // the last row.
                    int Index = (PosY - Y) / Item.ListItemHeight;
                    if (Index >= Item.ItemList.Count) Index = Item.ItemList.Count - 1;

                    Y += Item.ListItemHeight * Index;
                    PosY = PosY - Y;
                    return Item.ItemList[Index];
                }
                else Y += Item.Height;
            }

            return null;
        }
        /// <summary>
        /// Works like GetListRowItem, except that rows are thumbnail grid lines of padding plus
        /// image height. The item returned is the first one in the grid line that was hit.
        /// </summary>
        protected TDImageGroupRowItem GetThumbnailRowItem(TDImageGroupItem GroupItem, ref int PosY)
        {
            if (GroupItem == null) return null;
            if (!GroupItem.HasItem) return null;

            int Y = 0;
            for (int i = 0; i < MyItemList.Count; i++)
            {
                TDImageGroupItem Item = MyItemList[i];
                if (Item == GroupItem)
                {
                    Y += MyGroupHeight;
                    if (Y >= PosY)
                    {
                        PosY = PosY - (Y - MyGroupHeight);
                        return null;
                    }

                    if (Item.IsThumbnailToolVisible)
                    {
                        Y += MyToolHeight;
                        if (Y >= PosY)
                        {
                            PosY = PosY - (Y - MyGroupHeight - MyToolHeight);
                            return null;
                        }
                    }

                    // A grid line's height combines the vertical image padding with the group's
                    // thumbnail image height.
                    int Size = MyThumbnailImagePadding.Vertical + Item.ThumbnailImageHeight;

                    int Index = (PosY - Y) / Size;
                    if (Index * Item.ThumbnailImageCountX >= Item.ItemList.Count) Index = Item.ThumbnailImageCountY - 1;

                    Y += Size * Index;
                    PosY = PosY - Y;
                    // The grid line index is multiplied by the column count to reach the first
                    // item on that line.
                    return Item.ItemList[Index * Item.ThumbnailImageCountX];
                }
                else Y += Item.Height;
            }

            return null;
        }
        /// <summary>
        /// Returns the content Y of a group's top when RowItem is null, or of the row's top
        /// otherwise. A row that is not in the group gives the start of the row area, and a group
        /// that is not in the list gives 0.
        /// </summary>
        protected int GetColumnRowItemPosY(TDImageGroupItem GroupItem, TDImageGroupRowItem RowItem)
        {
            if (GroupItem == null) return 0;

            int Y = 0;
            for (int i = 0; i < MyItemList.Count; i++)
            {
                TDImageGroupItem Item = MyItemList[i];
                if (Item == GroupItem)
                {
                    if (RowItem == null) return Y;

                    Y += MyGroupHeight;
                    if (Item.IsColumnToolVisible) Y += MyToolHeight;

                    int Index = Item.ItemList.IndexOf(RowItem);
                    if (Index == -1) return Y;

                    // Column rows are stacked evenly, so row n lies n * ColumnItemHeight below the
                    // header and tool bar.
                    Y += Item.ColumnItemHeight * Index;
                    return Y;
                }
                else Y += Item.Height;
            }

            return 0;
        }
        protected int GetListRowItemPosY(TDImageGroupItem GroupItem, TDImageGroupRowItem RowItem)
        {
            if (GroupItem == null) return 0;

            int Y = 0;
            for (int i = 0; i < MyItemList.Count; i++)
            {
                TDImageGroupItem Item = MyItemList[i];
                if (Item == GroupItem)
                {
                    if (RowItem == null) return Y;

                    Y += MyGroupHeight;
                    if (Item.IsListToolVisible) Y += MyToolHeight;

                    int Index = Item.ItemList.IndexOf(RowItem);
                    if (Index == -1) return Y;

                    Y += Item.ListItemHeight * Index;
                    return Y;
                }
                else Y += Item.Height;
            }

            return 0;
        }
        protected int GetThumbnailRowItemPosY(TDImageGroupItem GroupItem, TDImageGroupRowItem RowItem)
        {
            if (GroupItem == null) return 0;

            int Y = 0;
            for (int i = 0; i < MyItemList.Count; i++)
            {
                TDImageGroupItem Item = MyItemList[i];
                if (Item == GroupItem)
                {
                    if (RowItem == null) return Y;

                    Y += MyGroupHeight;
                    if (Item.IsThumbnailToolVisible) Y += MyToolHeight;

                    int Index = Item.ItemList.IndexOf(RowItem);
                    if (Index == -1) return Y;

                    Y += (Item.ThumbnailImageHeight + MyThumbnailImagePadding.Vertical) * (Index / Item.ThumbnailImageCountX);
                    return Y;
                }
                else Y += Item.Height;
            }

            return 0;
        }
        /// <summary>
        /// Turns a content Y and an item height into a scroll offset that shows the item at the
        /// top, center or bottom of the client area. Only center and bottom account for a visible
        /// tool bar. For PosY 500, Height 40, ClientHeight 300 and a 24-pixel tool bar, center
        /// gives 524 - 130 = 394 and bottom gives 264.
        /// </summary>
        protected int GetRowItemAlignmentPosY(bool IsToolVisible, int PosY, int Height, TDVerticalAlignment Alignment)
        {
            switch (Alignment)
            {
                case TDVerticalAlignment.Top: return PosY;
                case TDVerticalAlignment.Center:
                    {
                        if (IsToolVisible) PosY += MyToolHeight;
                        return PosY - (ClientHeight - Height) / 2;
                    }
                case TDVerticalAlignment.Bottom:
                    {
                        if (IsToolVisible) PosY += MyToolHeight;
                        return PosY - ClientHeight + Height;
                    }
            }
            // Any alignment value other than the three handled returns PosY unchanged.
            return PosY;
        }
        protected int GetColumnRowItemPosY(TDImageGroupItem GroupItem, TDImageGroupRowItem RowItem, TDVerticalAlignment Alignment)
        {
            if (GroupItem == null) return 0;

            int Y = 0;
            for (int i = 0; i < MyItemList.Count; i++)
            {
                TDImageGroupItem Item = MyItemList[i];
                if (Item == GroupItem)
                {
                    // A null row, a collapsed group or a group without items aligns on the group
                    // header instead.
                    if (RowItem == null || !Item.Expanded || !Item.HasItem) return GetRowItemAlignmentPosY(Item.IsColumnToolVisible, Y, MyGroupHeight, Alignment);

                    Y += MyGroupHeight;
                    int Index = Item.ItemList.IndexOf(RowItem);
                    // A row that is not found is aligned at the top of the row area, using the
                    // header height as its height.
                    if (Index == -1) return GetRowItemAlignmentPosY(Item.IsColumnToolVisible, Y, MyGroupHeight, Alignment);

                    Y += Item.ColumnItemHeight * Index;
                    return GetRowItemAlignmentPosY(Item.IsColumnToolVisible, Y, Item.ColumnItemHeight, Alignment);
                }
                else Y += Item.Height;
            }

            return 0;
        }
        protected int GetListRowItemPosY(TDImageGroupItem GroupItem, TDImageGroupRowItem RowItem, TDVerticalAlignment Alignment)
        {
            if (GroupItem == null) return 0;

            int Y = 0;
            for (int i = 0; i < MyItemList.Count; i++)
            {
                TDImageGroupItem Item = MyItemList[i];
                if (Item == GroupItem)
                {
                    if (RowItem == null || !Item.Expanded || !Item.HasItem) return GetRowItemAlignmentPosY(Item.IsListToolVisible, Y, MyGroupHeight, Alignment);

                    Y += MyGroupHeight;
                    int Index = Item.ItemList.IndexOf(RowItem);
                    if (Index == -1) return GetRowItemAlignmentPosY(Item.IsListToolVisible, Y, MyGroupHeight, Alignment);

                    Y += Item.ListItemHeight * Index;
                    return GetRowItemAlignmentPosY(Item.IsListToolVisible, Y, Item.ListItemHeight, Alignment);
                }
                else Y += Item.Height;
            }

            return 0;
        }
        protected int GetThumbnailRowItemPosY(TDImageGroupItem GroupItem, TDImageGroupRowItem RowItem, TDVerticalAlignment Alignment)
        {
            if (GroupItem == null) return 0;

            int Y = 0;
            for (int i = 0; i < MyItemList.Count; i++)
            {
                TDImageGroupItem Item = MyItemList[i];
                if (Item == GroupItem)
                {
                    if (RowItem == null || !Item.Expanded || !Item.HasItem) return GetRowItemAlignmentPosY(Item.IsThumbnailToolVisible, Y, MyGroupHeight, Alignment);

                    Y += MyGroupHeight;
                    int Index = Item.ItemList.IndexOf(RowItem);
                    if (Index == -1) return GetRowItemAlignmentPosY(Item.IsThumbnailToolVisible, Y, MyGroupHeight, Alignment);

                    Y += (Item.ThumbnailImageHeight + MyThumbnailImagePadding.Vertical) * (Index / Item.ThumbnailImageCountX);
                    return GetRowItemAlignmentPosY(Item.IsThumbnailToolVisible, Y, Item.ThumbnailImageHeight + MyThumbnailImagePadding.Vertical, Alignment);
                }
                else Y += Item.Height;
            }

            return 0;
        }

        /// <summary>
        /// Hit-tests the mouse Y against the groups. It returns false only for an empty list or a
        /// point below every group. Otherwise it returns true with GroupIndex set, and the row
        /// outputs are written only when an expanded group's row area is hit.
        /// </summary>
        protected bool GetItemIndex(ref int GroupIndex, ref int BeginIndex, ref int EndIndex, ref int HoverIndexY)
        {
            if (MyItemList.Count == 0) return false;

            int PosY = MyMouseLocation.Y;

            // PosY2 tracks each group's top in client coordinates, matching MyMouseLocation, by
            // starting at minus the scroll offset.
            int PosY2 = -ScrollPosY;

            for (int i = 0; i < MyItemList.Count; i++)
            {
                TDImageGroupItem Item = MyItemList[i];
                if (PosY2 + Item.Height > PosY)
                {
                    GroupIndex = i;
                    if (!Item.Expanded) return true;

                    switch (Item.Type)
                    {
                        case TDImageGroupType.Column:
                            {
                                PosY2 += MyGroupHeight;
                                if (Item.IsColumnToolVisible) PosY2 += MyToolHeight;
                                // A point inside the header or tool bar reports the group but
                                // leaves BeginIndex and EndIndex untouched.
                                if (PosY2 > PosY) return true;

                                int Index = (PosY - PosY2) / Item.ColumnItemHeight;
                                if (Index < 0 || Index >= Item.ItemList.Count) return true;

                                BeginIndex = Index;
                                EndIndex = Index;
                                return true;
                            }
                        case TDImageGroupType.List:
                            {
                                PosY2 += MyGroupHeight;
                                if (Item.IsListToolVisible) PosY2 += MyToolHeight;
                                if (PosY2 > PosY) return true;

                                int Index = (PosY - PosY2) / Item.ListItemHeight;
                                if (Index < 0 || Index >= Item.ItemList.Count) return true;

                                BeginIndex = Index;
                                EndIndex = Index;
                                return true;
                            }
                        case TDImageGroupType.Thumbnail:
                            {
                                PosY2 += MyGroupHeight;
                                if (Item.IsThumbnailToolVisible) PosY2 += MyToolHeight;
                                if (PosY2 > PosY) return true;

                                int Height = MyThumbnailImagePadding.Vertical + Item.ThumbnailImageHeight;
                                int Count1 = (PosY - PosY2) / Height;
                                if (Count1 < 0 || Count1 >= Item.ThumbnailImageCountY) return true;

                                HoverIndexY = Count1;
                                Count1 *= Item.ThumbnailImageCountX;
                                int Count2 = Count1 + Item.ThumbnailImageCountX - 1;
                                if (Count1 >= Item.ItemList.Count) Count1 = Item.ItemList.Count - 1;
                                if (Count2 >= Item.ItemList.Count) Count2 = Item.ItemList.Count - 1;

                                BeginIndex = Count1;
                                EndIndex = Count2;

                                return true;
                            }
                    }
                }
                else PosY2 += Item.Height;
            }

            return false;
        }

        /// <summary>
        /// Fills in defaults for every text item in the group. A null font or a zero width or color
        /// counts as unset, so only missing widths are measured.
        /// </summary>
        protected void SetGroupTextWidth(TDImageGroupItem Item)
        {
            TDImageGroupTextItem TextItem;
            foreach (var RowItem in Item.ItemList)
            {
                if (RowItem.TextArray != null)
                {
                    for (int j = 0; j < RowItem.TextArray.Length; j++)
                    {
                        TextItem = RowItem.TextArray[j];
                        if (TextItem != null)
                        {
                            if (TextItem.Font == null) TextItem.Font = MyFont;
                            if (TextItem.Width == 0) TextItem.Width = GetTextWidth(TextItem.Font, TextItem.Text);
                            if (TextItem.Color == 0) TextItem.Color = MyTextColor;
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Computes where an image sits inside a NewWidth by NewHeight cell. Images that fit and do
        /// not use zoom are centered at natural size, so 50x40 in 100x80 lands at (25, 20). All
        /// other images are aspect-fitted like GetVideoRect.
        /// </summary>
        protected void SetImageRect(TDImageGroupImageItem ImageItem, int NewWidth, int NewHeight)
        {
            if (ImageItem == null) return;

            long SourceWidth = ImageItem.Image.Width;
            long SourceHeight = ImageItem.Image.Height;

            if (!ImageItem.UseZoom && SourceWidth <= NewWidth && SourceHeight <= NewHeight)
            {
                ImageItem.PosX = (int)(NewWidth - SourceWidth) / 2;
                ImageItem.PosY = (int)(NewHeight - SourceHeight) / 2;

                ImageItem.Width = (int)SourceWidth;
                ImageItem.Height = (int)SourceHeight;
                return;
            }

            long NewWidth2;

            // Tall images try a full-height fit first. For 300x600 in 100x80 the width becomes 40,
            // which is placed at X 30.
            if (SourceWidth < SourceHeight)
            {
                NewWidth2 = SourceWidth * NewHeight / SourceHeight;
                if (NewWidth2 == 0) NewWidth2 = 1;
                if (NewWidth2 <= NewWidth)
                {
                    ImageItem.PosX = (int)(NewWidth - NewWidth2) / 2;
                    ImageItem.PosY = 0;

                    ImageItem.Width = (int)NewWidth2;
                    ImageItem.Height = NewHeight;
                    return;
                }
            }

            long NewHeight2 = SourceHeight * NewWidth / SourceWidth;
            if (NewHeight2 == 0) NewHeight2 = 1;
            if (NewHeight2 <= NewHeight)
            {
                ImageItem.PosX = 0;
                ImageItem.PosY = (int)(NewHeight - NewHeight2) / 2;

                ImageItem.Width = NewWidth;
                ImageItem.Height = (int)NewHeight2;
                return;
            }

            NewWidth2 = SourceWidth * NewHeight / SourceHeight;
            if (NewWidth2 == 0) NewWidth2 = 1;
            ImageItem.PosX = (int)(NewWidth - NewWidth2) / 2;
            ImageItem.PosY = 0;

            ImageItem.Width = (int)NewWidth2;
            ImageItem.Height = NewHeight;
        }

        /// <summary>
        /// Sizes a column group. The header width comes from the measured title, and the height
        /// covers only the header unless the group is expanded, has items and has a column tool.
        /// </summary>
        protected void SetGroupColumnSize(TDImageGroupItem Item)
        {
            if (Item.Font == null) Item.Font = MyFont;
            if (Item.TextColor == 0) Item.TextColor = MyGroupTextColor;
            if (Item.TextWidth == 0) Item.TextWidth = GetTextWidth(Item.Font, Item.Text);
            if (Item.ColumnItemHeight == 0) Item.ColumnItemHeight = MyColumnItemHeight;

            Item.GroupWidth = MyGroupWidth + Item.TextWidth + MyGroupTextPadding.Horizontal;
            Item.Width = Item.GroupWidth;
            Item.Height = MyGroupHeight;

            if (!Item.Expanded) return;
            if (!Item.HasItem) return;
            if (!Item.HasColumnTool) return;

            // The tool row counts toward the height only when ExpandedTool is set, while every row
            // adds ColumnItemHeight.
            if (Item.ExpandedTool) Item.Height += MyToolHeight;
            Item.Height += Item.ItemList.Count * Item.ColumnItemHeight;

            // Column MaxWidth is reset so that it becomes the widest cell text in this pass, not a
            // value left over from an earlier pass.
            foreach (var ToolItem in Item.ColumnToolArray) ToolItem.MaxWidth = 0;

            TDImageGroupTextItem TextItem;
            TDImageGroupTextItem TextItem2;
            int Width;
            foreach (var RowItem in Item.ItemList)
            {
                if (RowItem.TextArray != null)
                {
                    for (int i = 0; i < RowItem.TextArray.Length; i++)
                    {
                        TextItem = RowItem.TextArray[i];
                        if (TextItem != null)
                        {
                            if (TextItem.Font == null) TextItem.Font = MyFont;
                            if (TextItem.Width == 0) TextItem.Width = GetTextWidth(TextItem.Font, TextItem.Text);
                            if (TextItem.Color == 0) TextItem.Color = MyTextColor;
                        }
                    }

                    foreach (var ToolItem in Item.ColumnToolArray)
                    {
                        if (ToolItem.ItemTextIndex >= 0)
                        {
                            // ItemTextIndex picks which entry of each row's TextArray fills this
                            // column, and a negative index skips measurement.
                            TextItem2 = RowItem.TextArray[ToolItem.ItemTextIndex];
                            if (TextItem2 != null)
                            {
                                Width = TextItem2.Width + MyColumnTextHorizontal;
                                if (ToolItem.MaxWidth < Width) ToolItem.MaxWidth = Width;
                            }
                        }
                    }
                }
            }

            int TotalWidth = 0;

            foreach (var ToolItem in Item.ColumnToolArray)
            {
                if (ToolItem.Font == null) ToolItem.Font = MyFont;
                if (ToolItem.TextColor == 0) ToolItem.TextColor = MyTextColor;
                // For sizeable columns, MinWidth defaults to the header text width, plus room for
                // the sort mark when the column is sortable. MaxWidth never falls below MinWidth,
                // and the width defaults to MaxWidth or is clamped down to it. Non-sizeable
                // columns keep their own Width.
                if (ToolItem.Sizeable)
                {
                    if (ToolItem.MinWidth == 0)
                    {
                        ToolItem.MinWidth = MyColumnTextHorizontal + GetTextWidth(ToolItem.Font, ToolItem.Text);
                        if (ToolItem.Sortable) ToolItem.MinWidth += MyColumnSortWidth;
                    }
                    if (ToolItem.MaxWidth < ToolItem.MinWidth) ToolItem.MaxWidth = ToolItem.MinWidth;

                    if (ToolItem.Width == 0) ToolItem.Width = ToolItem.MaxWidth;
                    else if (ToolItem.Width > ToolItem.MaxWidth) ToolItem.Width = ToolItem.MaxWidth;
                }

                TotalWidth += ToolItem.Width;
            }

            Item.ColumnToolWidth = TotalWidth;
            // The group is at least as wide as the sum of its column widths.
            if (Item.Width < TotalWidth) Item.Width = TotalWidth;
        }
        /// <summary>
        /// Sizes a list group. Each row is an image cell beside a block of ListTextCount text
        /// lines.
        /// </summary>
        protected void SetGroupListSize(TDImageGroupItem Item)
        {
            if (Item.Font == null) Item.Font = MyFont;
            if (Item.TextColor == 0) Item.TextColor = MyGroupTextColor;
            if (Item.TextWidth == 0) Item.TextWidth = GetTextWidth(Item.Font, Item.Text);
            if (Item.ListTextHeight == 0) Item.ListTextHeight = MyListTextHeight;

            Item.GroupWidth = MyGroupWidth + Item.TextWidth + MyGroupTextPadding.Horizontal;
            Item.Width = Item.GroupWidth;
            Item.Height = MyGroupHeight;

            if (!Item.Expanded) return;
            if (!Item.HasItem) return;

            int TotalWidth;

            if (Item.IsListToolVisible)
            {
                // The tool width is summed only while ListToolWidth is 0, so after the first pass
                // the stored value is kept.
                if (Item.ListToolWidth == 0)
                {
                    TotalWidth = 0;
                    foreach (var ToolItem in Item.ListToolArray)
                    {
                        TotalWidth += ToolItem.Width;

                        if (ToolItem.Font == null) ToolItem.Font = MyFont;
                        if (ToolItem.TextColor == 0) ToolItem.TextColor = MyTextColor;
                    }
                    Item.ListToolWidth = TotalWidth;
                    if (Item.Width < Item.ListToolWidth) Item.Width = Item.ListToolWidth;
                }
                Item.Height += MyToolHeight;
            }

            int ItemTextWidth = 0;
            // Example: 2 lines of height 16, 8 pixels of vertical padding and a line gap of 4 give
            // 16*2 + 8 + 4 = 44.
            int ItemHeight = Item.ListTextCount * Item.ListTextHeight + MyListTextPadding.Vertical + (Item.ListTextCount - 1) * MyListTextDistanceY;

            int ItemImageIndex = Item.ListImageIndex;
            int ItemImageWidth = Item.ListImageWidth;
            int ItemImageHeight = Item.ListImageHeight;

            TDImageGroupTextItem TextItem;
            foreach (var RowItem in Item.ItemList)
            {
                if (RowItem.TextArray != null)
                {
                    for (int i = 0; i < RowItem.TextArray.Length; i++)
                    {
                        TextItem = RowItem.TextArray[i];
                        if (TextItem != null)
                        {
                            if (TextItem.Font == null) TextItem.Font = MyFont;
                            if (TextItem.Width == 0) TextItem.Width = GetTextWidth(TextItem.Font, TextItem.Text);
                            if (TextItem.Color == 0) TextItem.Color = MyTextColor;
                        }
                    }

                    TDImageGroupTextItem TextItem2;
                    // Only the texts from ListTextIndex to ListTextIndex + ListTextCount - 1
                    // affect the row width, so every TextArray must reach that far.
                    for (int i = Item.ListTextIndex; i < Item.ListTextIndex + Item.ListTextCount; i++)
                    {
                        TextItem2 = RowItem.TextArray[i];
                        if (TextItem2 != null)
                        {
                            if (ItemTextWidth < TextItem2.Width) ItemTextWidth = TextItem2.Width;
                        }
                    }
                }
                if (ItemImageIndex >= 0 && RowItem.ImageArray != null) SetImageRect(RowItem.ImageArray[ItemImageIndex], ItemImageWidth, ItemImageHeight);
            }

            ItemTextWidth += MyListTextPadding.Horizontal + MyListTextHorizontal;
            ItemImageWidth += MyListImagePadding.Horizontal;
            ItemImageHeight += MyListImagePadding.Vertical;

            Item.ListItemWidth = ItemImageWidth + ItemTextWidth;
            // The row height is the larger of the padded image and the text block. A 48-pixel
            // image with 8 pixels of padding gives 56, which beats 44.
            Item.ListItemHeight = ItemImageHeight > ItemHeight ? ItemImageHeight : ItemHeight;

            if (Item.Width < Item.ListItemWidth) Item.Width = Item.ListItemWidth;
            Item.Height += Item.ListItemHeight * Item.ItemList.Count;
        }
        /// <summary>
        /// Prepares a thumbnail group's header width, tool width, text defaults and image
        /// rectangles. It does not set Width or Height, which depend on the client width and are
        /// filled by the overload that SetListSize calls. That overload reads GroupWidth and
        /// ThumbnailToolWidth, both of which this method fills.
        /// </summary>
        protected void SetGroupThumbnailSize(TDImageGroupItem Item)
        {
            if (Item.Font == null) Item.Font = MyFont;
            if (Item.TextColor == 0) Item.TextColor = MyGroupTextColor;
            if (Item.TextWidth == 0) Item.TextWidth = GetTextWidth(Item.Font, Item.Text);
            if (Item.ThumbnailTextHeight == 0) Item.ThumbnailTextHeight = MyThumbnailTextHeight;

            Item.GroupWidth = MyGroupWidth + Item.TextWidth + MyGroupTextPadding.Horizontal;

            if (!Item.Expanded) return;
            if (!Item.HasItem) return;

            int TotalWidth;

            if (Item.IsThumbnailToolVisible)
            {
                if (Item.ThumbnailToolWidth == 0)
                {
                    TotalWidth = 0;
                    foreach (var ToolItem in Item.ThumbnailToolArray)
                    {
                        TotalWidth += ToolItem.Width;

                        if (ToolItem.Font == null) ToolItem.Font = MyFont;
                        if (ToolItem.TextColor == 0) ToolItem.TextColor = MyTextColor;
                    }
                    Item.ThumbnailToolWidth = TotalWidth;
                }
            }

            int ItemImageIndex = Item.ThumbnailImageIndex;
            int ItemImageWidth = Item.ThumbnailImageWidth;
            int ItemImageHeight = Item.ThumbnailImageHeight;

            TDImageGroupTextItem TextItem;
            foreach (var RowItem in Item.ItemList)
            {
                if (RowItem.TextArray != null)
                {
                    for (int i = 0; i < RowItem.TextArray.Length; i++)
                    {
                        TextItem = RowItem.TextArray[i];
                        if (TextItem != null)
                        {
                            if (TextItem.Font == null) TextItem.Font = MyFont;
                            if (TextItem.Width == 0) TextItem.Width = GetTextWidth(TextItem.Font, TextItem.Text);
                            if (TextItem.Color == 0) TextItem.Color = MyTextColor;
                        }
                    }
                }
                if (ItemImageIndex >= 0 && RowItem.ImageArray != null) SetImageRect(RowItem.ImageArray[ItemImageIndex], ItemImageWidth, ItemImageHeight);
            }
        }
        /// <summary>
        /// Lays a thumbnail group out as a grid within MaxWidth and sets its Width and Height.
        /// </summary>
        protected void SetGroupThumbnailSize(TDImageGroupItem Item, int MaxWidth)
        {
            Item.Width = Item.GroupWidth;
            Item.Height = MyGroupHeight;

            if (!Item.Expanded) return;
            if (!Item.HasItem) return;

            if (Item.IsThumbnailToolVisible)
            {
                if (Item.Width < Item.ThumbnailToolWidth) Item.Width = Item.ThumbnailToolWidth;
                Item.Height += MyToolHeight;
            }

            int ItemCount = Item.ItemList.Count;
            int ItemWidth = MyThumbnailImagePadding.Horizontal + Item.ThumbnailImageWidth;
            int ItemHeight = MyThumbnailImagePadding.Vertical + Item.ThumbnailImageHeight;

            // The column count is whatever fits after MyGroupPosX, clamped to between 1 and the
            // item count. With MaxWidth 500, MyGroupPosX 10 and a cell width of 120, that gives 4
            // columns.
            int ImagesX = (MaxWidth - MyGroupPosX) / ItemWidth;
            if (ImagesX < 1) ImagesX = 1;
            if (ImagesX > ItemCount) ImagesX = ItemCount;

            Item.ThumbnailImageCountX = ImagesX;
            // The row count is the ceiling of items divided by columns: 10 items in 4 columns give
            // (10 + 3) / 4 = 3 rows, which add 3 cell heights to the group's height.
            Item.ThumbnailImageCountY = (ItemCount + ImagesX - 1) / ImagesX;

            if (Item.Width < ItemWidth) Item.Width = ItemWidth;
            Item.Height += Item.ThumbnailImageCountY * ItemHeight;
        }

        #endregion
    }
}
