/*
 * Turns mouse presses, drags and releases into actions on the image-group list and on its embedded
 * media player. Each handler branches on the hover type already stored in MyHoverType and reads
 * shared state such as MyMouseRefPosX/MyMouseRefPosY, MyRowSelectList and the current group and
 * row indices. Player buttons work in pairs: the press sends PlayerButtonEvent with true and the
 * value the click would produce, and the release stores that value and sends false. Group handlers
 * act only for particular buttons. Most handlers finish by repainting through ClientUpdatePaint or
 * base.UpdatePaint(true).
 */
namespace TDDrawUser
{
    using TDDraw;
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Windows.Forms;
    using TDMedia;

    /// <summary>
    /// <see cref="TDMedia.TDMediaControl"/> 的 <see cref="TDImageGroup"/> 图像资源管理控件对象。
    /// <para>扩展的播放控制器功能，能够支持媒体文件和媒体流，支持常用视频编码格式，音频格式使用 <see cref=" TDMedia.TDAudioFormat.PCM_Float_44KHz_Mono"/> 进行预览或播放。</para>
    /// <para>控件从 <see cref="TDScrollControl"/> 对象继承，支持同时多个图像组位于不同的控件中进行排列，组内支持简单工具调整，内部集成双缓冲绘图和自动销毁，无需其它控件。</para>
    /// </summary>
    public partial class TDImageGroupControl : TDScrollControl
    {
        #region 控件设计函数

        /// <summary>
        /// 执行鼠标按下的播放操作。
        /// </summary>
        protected void MouseDownPlayer()
        {
            // Handles a press on any player control. Bar areas and the image area return before
            // the final ClientUpdatePaint. Step and volume buttons also arm a timer action with a
            // 500 delay through SetTimerAction, and MouseUpPlayer disables MyTimer again on
            // release.
            switch (MyHoverType)
            {
                case TDImageGroupHoverType.PlayerBar://播放控制条
                case TDImageGroupHoverType.PlayerSliderBar:
                    return;
                case TDImageGroupHoverType.PreviewStepButton: //预览倒序
                    // Steps back one frame in Frames mode and by 400000 position units in every
                    // other mode. For example, a position of 150000 outside Frames mode gives
                    // -250000, which is clamped to 0.
                    long k = MyPlayerMode == TDImageGroupPlayerMode.Frames ? MyPlayerSliderPosition - 1L : MyPlayerSliderPosition - 400000L;
                    if (k < 0L) k = 0L;
                    // When the position is already 0, nothing changes, so no timer is armed and no
                    // event is raised.
                    if (MyPlayerSliderPosition != k)
                    {
                        MyPlayerSliderPosition = k;
                        SetTimerAction(TDImageGroupTimerAction.PreviewStep, 500);
                        if (PlayerButtonEvent != null) PlayerButtonEvent(true, MyHoverType, k);
                    }
                    break;
                case TDImageGroupHoverType.PreviewButton:	//倒序
                    // Wraps around: from row 0 it goes to the last row of MyGroupItem.ItemList.
                    // Per-item player state (audio text caches, error flag, original-size flag) is
                    // reset so the new row starts clean.
                    MyPlayerRowIndex--;
                    if (MyPlayerRowIndex < 0) MyPlayerRowIndex = MyGroupItem.ItemList.Count - 1;
                    MyPlayerRowItem = MyGroupItem.ItemList[MyPlayerRowIndex];
                    MyPlayerAudioTextArray = null;
                    MyPlayerAudioTextWidthArray = null;
                    MyPlayerError = false;
                    MyPlayerOrginalSize = false;
                    MyPlayerItem = MyPlayerRowItem.PlayerItem;
                    // The thumbnail is shown only when the newly chosen row has a player item.
                    MyPlayerUseThumbnail = MyPlayerItem != null;
                    if (PlayerButtonEvent != null) PlayerButtonEvent(true, MyHoverType, MyPlayerRowItem);
                    break;
                case TDImageGroupHoverType.StopButton:
                    // Decides at press time whether this click stops or closes: it closes when the
                    // player is not enabled or is already stopped. The handler receives the state
                    // the release will apply.
                    MyPlayerStopClose = !MyPlayerEnable || MyPlayerState == TDImageGroupPlayerState.Stop;
                    if (PlayerButtonEvent != null) PlayerButtonEvent(true, MyHoverType, MyPlayerStopClose ? TDImageGroupPlayerState.Close : TDImageGroupPlayerState.Stop);
                    break;
                case TDImageGroupHoverType.PlayButton:
                    MyPlayerUseThumbnail = false;
                    // Offers the toggled state (Pause while playing, otherwise Play).
                    // MyPlayerState itself changes only on release.
                    if (PlayerButtonEvent != null) PlayerButtonEvent(true, MyHoverType, MyPlayerState == TDImageGroupPlayerState.Play ? TDImageGroupPlayerState.Pause : TDImageGroupPlayerState.Play);
                    break;
                case TDImageGroupHoverType.ZoomButton:
                    if (PlayerButtonEvent != null) PlayerButtonEvent(true, MyHoverType, MyPlayerOrginalSize ? false : true);
                    break;
                case TDImageGroupHoverType.NextButton:	//递增
                    MyPlayerRowIndex++;
                    // Wraps forward: past the last row it returns to row 0, then resets the
                    // per-item player state exactly as the backward button does.
                    if (MyPlayerRowIndex >= MyGroupItem.ItemList.Count) MyPlayerRowIndex = 0;
                    MyPlayerRowItem = MyGroupItem.ItemList[MyPlayerRowIndex];
                    MyPlayerAudioTextArray = null;
                    MyPlayerAudioTextWidthArray = null;
                    MyPlayerError = false;
                    MyPlayerOrginalSize = false;
                    MyPlayerItem = MyPlayerRowItem.PlayerItem;
                    MyPlayerUseThumbnail = MyPlayerItem != null;
                    if (PlayerButtonEvent != null) PlayerButtonEvent(true, MyHoverType, MyPlayerRowItem);
                    break;
                case TDImageGroupHoverType.NextStepButton: //预览递增
                    // Mirrors the backward step, but clamps at MyPlayerDuration - 1 instead of 0.
                    long j = MyPlayerMode == TDImageGroupPlayerMode.Frames ? MyPlayerSliderPosition + 1L : MyPlayerSliderPosition + 400000L;
                    // Math.Max keeps the upper limit at 0 when MyPlayerDuration is 0. For example,
                    // with a duration of 100 and a position of 99, one frame forward gives 100,
                    // which is clamped back to 99. That equals the current position, so nothing is
                    // raised.
                    if (j > MyPlayerDuration - 1) j = Math.Max(MyPlayerDuration - 1, 0);
                    if (MyPlayerSliderPosition != j)
                    {
                        MyPlayerSliderPosition = j;
                        SetTimerAction(TDImageGroupTimerAction.NextStep, 500);
                        if (PlayerButtonEvent != null) PlayerButtonEvent(true, MyHoverType, j);
                    }
                    break;
                case TDImageGroupHoverType.RepeatButton:	//重复
                    if (MyPlayerEnable && PlayerButtonEvent != null) PlayerButtonEvent(true, MyHoverType, MyPlayerRepeat ? false : true);
                    break;
                case TDImageGroupHoverType.BackColorButton://设置颜色
                    // Offers the next background color, wrapping to element 0 after the last one.
                    // The index is advanced only on release.
                    if (MyPlayerEnable && PlayerButtonEvent != null) PlayerButtonEvent(true, MyHoverType, MyPlayerColorIndex + 1 >= MyPlayerBackColorArray.Length ? MyPlayerBackColorArray[0] : MyPlayerBackColorArray[MyPlayerColorIndex + 1]);
                    break;
                case TDImageGroupHoverType.VolumeMuteButton:	//静音
                    // Offers the volume the toggle would produce. Unmuting restores
                    // MyPlayerVolumeIndex / 5.0, so index 3 gives 0.6. Muting offers 0.
                    if (MyPlayerEnable && PlayerButtonEvent != null) PlayerButtonEvent(true, MyHoverType, MyPlayerMute ? MyPlayerVolumeIndex / 5.0D : 0.0D);
                    break;
                case TDImageGroupHoverType.VolumeNegButton:	//降低音量
                    // The volume index runs from 0 to 5, and handlers receive it divided by 5.0.
                    // At 0 the step is clamped, so no timer is armed and no event is raised.
                    int o = MyPlayerVolumeIndex - 1;
                    if (o < 0) o = 0;
                    if (MyPlayerVolumeIndex != o)
                    {
                        MyPlayerVolumeIndex = o;
                        SetTimerAction(TDImageGroupTimerAction.VolumeNeg, 500);
                        if (MyPlayerEnable && PlayerVolumeEvent != null) PlayerVolumeEvent(TDImageGroupAction.Begin, o / 5.0D);
                    }
                    break;
                case TDImageGroupHoverType.VolumePosButton:	//增加音量提升音量
                    int l = MyPlayerVolumeIndex + 1;
                    // The index is capped at 5, which is a volume of 1.0. For example, index 4
                    // becomes 5 and is reported as 1.0.
                    if (l > 5) l = 5;
                    if (MyPlayerVolumeIndex != l)
                    {
                        MyPlayerVolumeIndex = l;
                        SetTimerAction(TDImageGroupTimerAction.VolumePos, 500);
                        if (MyPlayerEnable && PlayerVolumeEvent != null) PlayerVolumeEvent(TDImageGroupAction.Begin, l / 5.0D);
                    }
                    break;
                case TDImageGroupHoverType.PlayerSlider://移动滑块
                    // The slider position is computed from the mouse X through
                    // GetPlayerSliderPosition and stored before the Begin event, so the handler
                    // and the repaint both see the new value.
                    long l2 = GetPlayerSliderPosition(MyMouseLocation.X);
                    MyPlayerSliderPosition = l2;
                    if (PlayerPositionEvent != null) PlayerPositionEvent(TDImageGroupAction.Begin, l2);
                    break;
                case TDImageGroupHoverType.PlayerImage://播放过程中的操控
                    if (PlayerLocationEvent != null) PlayerLocationEvent(TDImageGroupAction.Begin, MyMouseLocation);
                    return;
                case TDImageGroupHoverType.PlayerImageIndex://转到当前图像
                    // Jumps the slider to the stored position of the image at MyPlayerImageIndex.
                    // The playback itself is started on release.
                    MyPlayerSliderPosition = MyPlayerItem.PositionArray[MyPlayerImageIndex];
                    break;
                default: break;
            }
            ClientUpdatePaint();
        }
        /// <summary>
        /// 执行鼠标向上的移动操作。
        /// </summary>
        protected void MouseUpMove()
        {
            // Reports the drag distance as the larger of the horizontal and vertical offsets from
            // the reference point. For example, a reference of (10,10) and a cursor at (13,30)
            // give 20.
            int w1 = Math.Abs(MyMouseRefPosX - MyMouseLocation.X);
            int w2 = Math.Abs(MyMouseRefPosY - MyMouseLocation.Y);
            if (MoveEvent != null) MoveEvent(TDImageGroupAction.End, w1 > w2 ? w1 : w2, MyRowSelectList);
        }
        /// <summary>
        /// 执行鼠标向上的多种行图像选择操作。
        /// </summary>
        protected void MouseUpMultiSelect()
        {
            // Stops auto-scrolling and ends the selection run before UpdateSelectList rebuilds
            // MyRowSelectList, so the count reported to the handler is the final one.
            AutoScrollTimer(false);
            MySelectRun = false;
            UpdateSelectList();
            if (MultiSelectEvent != null) MultiSelectEvent(TDImageGroupAction.End, MyRowSelectList.Count);
        }
        /// <summary>
        /// 执行鼠标向上的释放工具条滑块的操作。
        /// </summary>
        protected void MouseUpToolSlider()
        {
            // Drops the anchor row that MouseMoveDownToolSlider uses to keep the view steady while
            // resizing.
            MySliderRowItem = null;
            if (ToolSliderEvent != null) ToolSliderEvent(TDImageGroupAction.End, MyGroupIndex, MyGroupItem, MySubIndex, MyToolItem);
        }
        /// <summary>
        /// 执行鼠标向上的调整前端的图像组的显示焦点。
        /// </summary>
        protected void MouseUpPageUp()
        {
            // When the first visible group starts exactly at the top, the view scrolls up by the
            // height of the preceding group. Otherwise MyGroupPosY is added to ScrollPosY to align
            // that first visible group.
            if (MyGroupPosY == 0)
            {
                ScrollPosY -= MyItemList[MyGroupBeginIndex - 1].Height;
            }
            else
            {
                ScrollPosY += MyGroupPosY;
            }
        }
        /// <summary>
        /// 执行鼠标向上的调整后端的图像组的显示焦点。
        /// </summary>
        protected void MouseUpPageDown()
        {
            // Adds up the heights of the visible groups, starting from MyGroupPosY. For example,
            // with MyGroupPosY -30, heights of 200 and 250 and a client height of 400, w1 is 420
            // and the view scrolls down by 20.
            int w1 = MyGroupPosY;
            for (int i = MyGroupBeginIndex; i < MyGroupEndIndex; i++)
            {
                w1 += MyItemList[i].Height;
            }
            // When the visible groups fill the client area exactly, the view advances by the full
            // height of the group at MyGroupEndIndex.
            if (w1 == ClientHeight)
            {
                ScrollPosY += MyItemList[MyGroupEndIndex].Height;
            }
            else
            {
                ScrollPosY += (w1 - ClientHeight);
            }
        }
        /// <summary>
        /// 执行鼠标向上的单行图像焦点操作。
        /// </summary>
        protected void MouseUpItem()
        {
            // With no pressed row, the release ends a move gesture. The final distance is
            // reported, and when the hover is still on an item, hover state is cleared and
            // recomputed through OnMouseMove(true).
            if (MyRowItem == null)
            {
                int w1 = Math.Abs(MyMouseRefPosX - MyMouseLocation.X);
                int w2 = Math.Abs(MyMouseRefPosY - MyMouseLocation.Y);
                if (MoveEvent != null) MoveEvent(TDImageGroupAction.End, w1 > w2 ? w1 : w2, MyRowSelectList);
                if (MyHoverType == TDImageGroupHoverType.Item)
                {
                    ClearHoverGroup();
                    OnMouseMove(true);
                }
                return;
            }
            // Toggles the pressed row in the selection list. Removing it also clears its Selected
            // flag.
            if (MyRowSelectList.Contains(MyRowItem))
            {
                MyRowSelectList.Remove(MyRowItem);
                MyRowItem.Selected = false;
            }
            else
            {
                MyRowSelectList.Add(MyRowItem);
            }
            if (SingleSelectEvent != null) SingleSelectEvent(false, MyGroupIndex, MyGroupItem, MyItemIndex, MyRowItem, MyRowSelectList.Count);
            // Resets the item index so the next press starts without a current row.
            MyItemIndex = -1;
        }
        /// <summary>
        /// 执行鼠标向上操作的静态处理。
        /// </summary>
        protected void MouseUpGroup()
        {
            // Acts only once no button is still held down.
            if (MyMouseButton != MouseButtons.None) return;

            switch (MyHoverType)
            {
                case TDImageGroupHoverType.Nothing:
                    // A click on empty space clears the selection and reports a count of 0.
                    // Without a MultiSelect handler it returns at once and skips the repaint.
                    if (MultiSelectEvent == null) return;
                    if (MyRowSelectList.Count > 0)
                    {
                        MyRowSelectList.Clear();
                        MultiSelectEvent(TDImageGroupAction.End, 0);
                    }
                    break;
                case TDImageGroupHoverType.Move:
                    MouseUpMove();
                    break;
                case TDImageGroupHoverType.Select:
                    MouseUpItem();
                    break;
                case TDImageGroupHoverType.MultiSelect:
                    MouseUpMultiSelect();
                    break;
                case TDImageGroupHoverType.ToolSlider:
                    MouseUpToolSlider();
                    break;
                case TDImageGroupHoverType.ToolButton:
                    if (ToolButtonEvent != null) ToolButtonEvent(false, MyGroupIndex, MyGroupItem, MySubIndex, MyToolItem);
                    break;
                case TDImageGroupHoverType.ButtonPageUp:
                    // Page buttons return here and skip the final ClientUpdatePaint; only
                    // ScrollPosY is changed.
                    MouseUpPageUp();
                    return;
                case TDImageGroupHoverType.ButtonPageDown:
                    MouseUpPageDown();
                    return;
                case TDImageGroupHoverType.ItemButtonPreview:
                    PlayerStart();
                    break;
                case TDImageGroupHoverType.ItemButtonOpen:
                    if (OpenItemEvent != null) OpenItemEvent(false, MyGroupIndex, MyGroupItem, MySubIndex, MyRowItem);
                    break;
                case TDImageGroupHoverType.Item:
                    // A plain item click toggles selection only when MySelectable is set.
                    if (MySelectable) MouseUpItem();
                    break;
                case TDImageGroupHoverType.ItemClick:
                    if (ClickItemEvent != null) ClickItemEvent(false, MyGroupIndex, MyGroupItem, MySubIndex, MyRowItem);
                    break;
                case TDImageGroupHoverType.ItemText: break;
                case TDImageGroupHoverType.ItemTextEdit: break;
                default: break;
            }
            ClientUpdatePaint();
        }
        /// <summary>
        /// 执行鼠标向上操作的其它操作处理。
        /// </summary>
        protected void MouseUpPlayer()
        {
            if (MyMouseButton != MouseButtons.None) return;

            // MyTimer is disabled on every release that gets past the button check, before the
            // hover type is examined.
            MyTimer.Enabled = false;
            switch (MyHoverType)
            {
                case TDImageGroupHoverType.PlayerBar://播放控制条
                case TDImageGroupHoverType.PlayerSliderBar:
                    return;
                case TDImageGroupHoverType.PreviewStepButton://预览倒序
                    if (PlayerButtonEvent != null) PlayerButtonEvent(false, MyHoverType, MyPlayerSliderPosition);
                    break;
                case TDImageGroupHoverType.PreviewButton://倒序
                    if (PlayerButtonEvent != null) PlayerButtonEvent(false, MyHoverType, MyPlayerRowItem);
                    break;
                case TDImageGroupHoverType.StopButton:
                    // Applies the stop-or-close choice of the press to the stored state. The
                    // player may have reported its stop in between, which must not turn it into a
                    // close.
                    MyPlayerState = MyPlayerStopClose ? TDImageGroupPlayerState.Close : TDImageGroupPlayerState.Stop;
                    if (MyPlayerState == TDImageGroupPlayerState.Close)
                    {
                        PlayerClose();
                        return;
                    }
                    if (MyPlayerItem != null) MyPlayerUseThumbnail = true;
                    if (PlayerButtonEvent != null) PlayerButtonEvent(false, MyHoverType, MyPlayerState);
                    break;
                case TDImageGroupHoverType.PlayButton:
                    // Applies the toggle offered on press. For example, Play becomes Pause, and
                    // Pause or Stop becomes Play.
                    MyPlayerState = MyPlayerState == TDImageGroupPlayerState.Play ? TDImageGroupPlayerState.Pause : TDImageGroupPlayerState.Play;
                    if (PlayerButtonEvent != null) PlayerButtonEvent(false, MyHoverType, MyPlayerState);
                    break;
                case TDImageGroupHoverType.ZoomButton:
                    if (PlayerButtonEvent != null) PlayerButtonEvent(false, MyHoverType, MyPlayerOrginalSize);
                    break;
                case TDImageGroupHoverType.NextButton://递增
                    if (PlayerButtonEvent != null) PlayerButtonEvent(false, MyHoverType, MyPlayerRowItem);
                    break;
                case TDImageGroupHoverType.NextStepButton://预览递增
                    if (PlayerButtonEvent != null) PlayerButtonEvent(false, MyHoverType, MyPlayerSliderPosition);
                    break;
                case TDImageGroupHoverType.RepeatButton:	//重复
                    // Repeat is flipped even when the player is not enabled. Only the notification
                    // depends on MyPlayerEnable.
                    MyPlayerRepeat = MyPlayerRepeat ? false : true;
                    if (MyPlayerEnable && PlayerButtonEvent != null) PlayerButtonEvent(false, MyHoverType, MyPlayerRepeat);
                    break;
                case TDImageGroupHoverType.BackColorButton://设置颜色
                    // Advances and wraps the color index. The result is also copied into the index
                    // kept for the current player mode, so each mode remembers its own background.
                    MyPlayerColorIndex++;
                    if (MyPlayerColorIndex >= MyPlayerBackColorArray.Length) MyPlayerColorIndex = 0;
                    switch (MyPlayerMode)
                    {
                        case TDImageGroupPlayerMode.Image:
                            MyPlayerImageColorIndex = MyPlayerColorIndex;
                            break;
                        case TDImageGroupPlayerMode.Frames:
                            MyPlayerFramesColorIndex = MyPlayerColorIndex;
                            break;
                        case TDImageGroupPlayerMode.Audio:
                            MyPlayerAudioColorIndex = MyPlayerColorIndex;
                            break;
                        case TDImageGroupPlayerMode.Video:
                            MyPlayerVideoColorIndex = MyPlayerColorIndex;
                            break;
                        default: break;
                    }
                    if (MyPlayerEnable && PlayerButtonEvent != null) PlayerButtonEvent(false, MyHoverType, MyPlayerBackColorArray[MyPlayerColorIndex]);
                    break;
                case TDImageGroupHoverType.VolumeMuteButton:	//静音
                    // Mute is flipped here, and the value sent matches the one the press offered.
                    MyPlayerMute = MyPlayerMute ? false : true;
                    if (MyPlayerEnable && PlayerButtonEvent != null) PlayerButtonEvent(false, MyHoverType, MyPlayerMute ? 0 : MyPlayerVolumeIndex / 5.0D);
                    break;
                case TDImageGroupHoverType.VolumeNegButton:	//降低音量
                    if (MyPlayerEnable && PlayerVolumeEvent != null) PlayerVolumeEvent(TDImageGroupAction.End, (double)MyPlayerVolumeIndex / 5.0D);
                    break;
                case TDImageGroupHoverType.VolumePosButton:	//增加音量提升音量
                    if (MyPlayerEnable && PlayerVolumeEvent != null) PlayerVolumeEvent(TDImageGroupAction.End, (double)MyPlayerVolumeIndex / 5.0D);
                    break;
                case TDImageGroupHoverType.PlayerSlider://移动滑块
                    if (PlayerPositionEvent != null) { PlayerPositionEvent(TDImageGroupAction.End, MyPlayerSliderPosition); }
                    else { MyPlayerPosition = MyPlayerSliderPosition; }
                    break;
                case TDImageGroupHoverType.PlayerImage://播放过程中的操控
                    if (PlayerLocationEvent != null) PlayerLocationEvent(TDImageGroupAction.End, MyMouseLocation);
                    return;
                case TDImageGroupHoverType.PlayerImageIndex://转到当前图像
                    // Emulates a complete seek followed by a Play click: a Begin/End position pair
                    // at the slider position, then a press/release pair for the Play button. It
                    // returns without the final ClientUpdatePaint.
                    MyPlayerState = TDImageGroupPlayerState.Play;
                    if (PlayerPositionEvent != null)
                    {
                        PlayerPositionEvent(TDImageGroupAction.Begin, MyPlayerSliderPosition);
                        PlayerPositionEvent(TDImageGroupAction.End, MyPlayerSliderPosition);
                    }
                    if (PlayerButtonEvent != null)
                    {
                        PlayerButtonEvent(true, TDImageGroupHoverType.PlayButton, TDImageGroupPlayerState.Play);
                        PlayerButtonEvent(false, TDImageGroupHoverType.PlayButton, TDImageGroupPlayerState.Play);
                    }
                    return;
                default: break;
            }
            ClientUpdatePaint();
        }
        /// <summary>
        /// 执行鼠标移动操作中按下类型的移动操作。
        /// </summary>
        protected void MouseMoveDownMove()
        {
            // Called on each drag step of a move. It reports the same larger-axis distance as
            // MouseUpMove, but with the Move action.
            int w1 = Math.Abs(MyMouseRefPosX - MyMouseLocation.X);
            int w2 = Math.Abs(MyMouseRefPosY - MyMouseLocation.Y);
            if (MoveEvent != null) MoveEvent(TDImageGroupAction.Move, w1 > w2 ? w1 : w2, MyRowSelectList);
        }
        /// <summary>
        /// 执行鼠标移动操作中按下类型的多种图像选择操作。
        /// </summary>
        protected void MouseMoveDownMultiSelect()
        {
            int GroupIndex = -1;
            int BeginIndex = -1;
            int EndIndex = -1;
            int HoverIndexY = -1;
            // GetItemIndex fills in the group, the first and last row, and the thumbnail row under
            // the cursor. Nothing is done while the cursor stays on the same group and row as the
            // previous call.
            GetItemIndex(ref GroupIndex, ref BeginIndex, ref EndIndex, ref HoverIndexY);
            if (MyGroupIndex == GroupIndex && MyItemIndex == BeginIndex) return;

            // These are set before the -1 substitution below, so both stay null when the cursor is
            // beyond every group.
            MyGroupItem = GroupIndex == -1 ? null : MyItemList[GroupIndex];
            MyRowItem = BeginIndex == -1 ? null : MyGroupItem.ItemList[BeginIndex];
            bool isTop = false;
            bool select = false;
            bool reset = false;
            // A cursor past all groups is treated as the last row of the last group, so the
            // selection extends to the end.
            if (GroupIndex == -1)
            {
                GroupIndex = MyItemList.Count - 1;
                BeginIndex = MyItemList[GroupIndex].ItemList.Count - 1;
                EndIndex = BeginIndex;
            }
            // isTop tells whether the cursor is above the anchor, which is
            // MySelectGroupIndex/MySelectBeginIndex where the drag began. It is compared first by
            // group, then by row within the same group.
            if (MySelectGroupIndex == GroupIndex)
            {
                if (MySelectBeginIndex > BeginIndex) isTop = true;
            }
            else if (MySelectGroupIndex > GroupIndex)
            {
                isTop = true;
            }
            // Compares the new position with the previous one (MyGroupIndex/MyItemIndex). Moving
            // away from the anchor selects the rows passed over. Moving back toward it, or
            // switching sides of the anchor compared with MySelectTop, clears rows through reset.
            if (MyGroupIndex == GroupIndex)
            {
                if (MyItemIndex > BeginIndex)
                {
                    select = isTop;
                    reset = MySelectTop != isTop || !isTop;
                }
                else
                {
                    reset = MySelectTop != isTop ? true : isTop;
                    select = !isTop;
                }
            }
            else if (MyGroupIndex > GroupIndex)
            {
                select = isTop;
                reset = MySelectTop != isTop || !isTop;
            }
            else
            {
                reset = MySelectTop != isTop ? true : isTop;
                select = !isTop;
            }
            MySelectTop = isTop;
            // r1 to r4 hold the range to clear, and r5 to r8 the range to select. Each is a start
            // group, end group, start row and end row. A row index of -1 is raised to 0.
            int r1 = -1;
            int r2 = -1;
            int r3 = -1;
            int r4 = -1;
            int r5 = -1;
            int r6 = -1;
            int r7 = -1;
            int r8 = -1;
            // Example below the anchor: with the anchor at group 0 row 5, the previous position at
            // row 7 and the cursor moving to rows 9 to 9, select is true and reset is false. Rows
            // 7 to 9 of group 0 are then selected.
            if (select)
            {
                if (isTop)
                {
                    if (reset)
                    {
                        r5 = GroupIndex;
                        r6 = MySelectGroupIndex;
                        r7 = BeginIndex;
                        r8 = MySelectEndIndex;
                        if (r7 == -1) r7 = 0;
                    }
                    else
                    {
                        r5 = GroupIndex;
                        r6 = MyGroupIndex;
                        r7 = BeginIndex;
                        r8 = MyItemIndex;
                        if (r7 == -1) r7 = 0;
                    }
                }
                else
                {
                    if (reset)
                    {
                        r5 = MySelectGroupIndex;
                        r6 = GroupIndex;
                        r7 = MySelectBeginIndex;
                        r8 = EndIndex;
                    }
                    else
                    {
                        r5 = MyGroupIndex;
                        r6 = GroupIndex;
                        r7 = MyItemIndex;
                        r8 = EndIndex;
                        if (r7 == -1) r7 = 0;
                    }
                }
            }
            if (reset)
            {
                if (isTop)
                {
                    if (select)
                    {
                        // When the cursor crosses from below to above the anchor, the old lower
                        // side is cleared starting just after the anchor's end row. The anchor
                        // itself is left selected.
                        r1 = MySelectGroupIndex;
                        r2 = MyGroupIndex;
                        r3 = MySelectEndIndex + 1;
                        r4 = MyItemIndex;
                    }
                    else
                    {
                        r1 = MyGroupIndex;
                        r2 = GroupIndex;
                        r3 = MyItemIndex;
                        r4 = BeginIndex - 1;
                        if (r3 == -1) r3 = 0;
                    }
                }
                else
                {
                    if (select)
                    {
                        r1 = MyGroupIndex;
                        r2 = MySelectGroupIndex;
                        r3 = MyItemIndex;
                        r4 = MySelectBeginIndex - 1;
                        if (r3 == -1) r3 = 0;
                    }
                    else
                    {
                        r1 = GroupIndex;
                        r2 = MyGroupIndex;
                        r3 = EndIndex + 1;
                        r4 = MyItemEndIndex;
                    }
                }
            }
            // Clearing runs before selecting, so any row in both ranges ends up selected.
            if (reset) SetGroupSelected(false, r1, r2, r3, r4);
            if (select) SetGroupSelected(true, r5, r6, r7, r8);
            MyGroupIndex = GroupIndex;
            MyItemIndex = BeginIndex;
            MyItemEndIndex = EndIndex;
            MySubIndex = -1;
            MyThumbnailHoverIndexY = HoverIndexY;
            if (MultiSelectEvent != null) MultiSelectEvent(TDImageGroupAction.Move, -1);
        }
        /// <summary>
        /// 执行鼠标移动操作中按下类型的工具滑块操作。
        /// </summary>
        protected void MouseMoveDownToolSlider()
        {
            // The slider value comes from the reference X plus the cursor X. It is clamped to the
            // tool's MinValue and MaxValue, and nothing is done when it equals the current value.
            int value = GetToolSliderValue(MyToolItem, MyMouseRefPosX + MyMouseLocation.X);
            if (value > MyToolItem.MaxValue) value = MyToolItem.MaxValue;
            if (value < MyToolItem.MinValue) value = MyToolItem.MinValue;
            if (MyToolItem.Value == value) return;

            MyToolItem.Value = value;
            switch (MyToolItem.Action)
            {
                // A User slider only notifies its handler. The other actions resize the group's
                // images, and an unknown action returns before any layout work.
                case TDImageGroupToolAction.User: if (ToolSliderEvent != null) ToolSliderEvent(TDImageGroupAction.Move, MyGroupIndex, MyGroupItem, MySubIndex, MyToolItem); break;
                case TDImageGroupToolAction.SliderImageSize:
                    MyGroupItem.ImageWidth = value;
                    MyGroupItem.ImageHeight = value;
                    MyGroupItem.ListImageWidth = value;
                    MyGroupItem.ListImageHeight = value;
                    MyGroupItem.ThumbnailImageWidth = value;
                    MyGroupItem.ThumbnailImageHeight = value;
                    break;
                case TDImageGroupToolAction.SliderImageWidth:
                    MyGroupItem.ImageWidth = value;
                    MyGroupItem.ListImageWidth = value;
                    MyGroupItem.ThumbnailImageWidth = value;
                    break;
                case TDImageGroupToolAction.SliderImageHeight:
                    MyGroupItem.ImageHeight = value;
                    MyGroupItem.ListImageHeight = value;
                    MyGroupItem.ThumbnailImageHeight = value;
                    break;
                case TDImageGroupToolAction.SliderListImageSize:
                    MyGroupItem.ListImageWidth = value;
                    MyGroupItem.ListImageHeight = value;
                    break;
                case TDImageGroupToolAction.SliderListImageWidth:
                    MyGroupItem.ListImageWidth = value;
                    break;
                case TDImageGroupToolAction.SliderListImageHeight:
                    MyGroupItem.ListImageHeight = value;
                    break;
                case TDImageGroupToolAction.SliderThumbnailImageSize:
                    MyGroupItem.ThumbnailImageWidth = value;
                    MyGroupItem.ThumbnailImageHeight = value;
                    break;
                case TDImageGroupToolAction.SliderThumbnailImageWidth:
                    MyGroupItem.ThumbnailImageWidth = value;
                    break;
                case TDImageGroupToolAction.SliderThumbnailImageHeight:
                    MyGroupItem.ThumbnailImageHeight = value;
                    break;
                default: return;
            }
            // The group and the list are recomputed before the scroll correction below, because
            // GetListRowItemPosY and GetThumbnailRowItemPosY must read the new row positions.
            UpdateGroupItem(MyGroupItem);
            UpdateList();
            switch (MyToolItem.Action)
            {
                case TDImageGroupToolAction.SliderImageSize:
                    switch (MyGroupItem.Type)
                    {
                        case TDImageGroupType.List:
                            // Keeps the anchor row under the cursor after resizing. MyMouseRefPosY
                            // is taken as parts per 10000 of the row height, so 5000 with a list
                            // row height of 40 adds 20 pixels. Without an anchor row,
                            // MyMouseRefPosY is used directly as the scroll position.
                            ScrollPosY = MySliderRowItem == null ? MyMouseRefPosY : GetListRowItemPosY(MyGroupItem, MySliderRowItem) + MyMouseRefPosY * MyGroupItem.ListItemHeight / 10000 - MyToolHeight;
                            break;
                        case TDImageGroupType.Thumbnail:
                            // Thumbnail rows are measured as the image height plus the vertical
                            // thumbnail padding.
                            ScrollPosY = MySliderRowItem == null ? MyMouseRefPosY : GetThumbnailRowItemPosY(MyGroupItem, MySliderRowItem) + MyMouseRefPosY * (MyThumbnailImagePadding.Vertical + MyGroupItem.ThumbnailImageHeight) / 10000 - MyToolHeight;
                            break;
                        default: break;
                    }
                    break;
                case TDImageGroupToolAction.SliderImageWidth:
                    switch (MyGroupItem.Type)
                    {
                        case TDImageGroupType.List:
                            ScrollPosY = MySliderRowItem == null ? MyMouseRefPosY : GetListRowItemPosY(MyGroupItem, MySliderRowItem) + MyMouseRefPosY * MyGroupItem.ListItemHeight / 10000 - MyToolHeight;
                            break;
                        case TDImageGroupType.Thumbnail:
                            ScrollPosY = MySliderRowItem == null ? MyMouseRefPosY : GetThumbnailRowItemPosY(MyGroupItem, MySliderRowItem) + MyMouseRefPosY * (MyThumbnailImagePadding.Vertical + MyGroupItem.ThumbnailImageHeight) / 10000 - MyToolHeight;
                            break;
                        default: break;
                    }
                    break;
                case TDImageGroupToolAction.SliderImageHeight:
                    switch (MyGroupItem.Type)
                    {
                        case TDImageGroupType.List:
                            ScrollPosY = MySliderRowItem == null ? MyMouseRefPosY : GetListRowItemPosY(MyGroupItem, MySliderRowItem) + MyMouseRefPosY * MyGroupItem.ListItemHeight / 10000 - MyToolHeight;
                            break;
                        case TDImageGroupType.Thumbnail:
                            ScrollPosY = MySliderRowItem == null ? MyMouseRefPosY : GetThumbnailRowItemPosY(MyGroupItem, MySliderRowItem) + MyMouseRefPosY * (MyThumbnailImagePadding.Vertical + MyGroupItem.ThumbnailImageHeight) / 10000 - MyToolHeight;
                            break;
                        default: break;
                    }
                    break;
                case TDImageGroupToolAction.SliderListImageSize:
                    ScrollPosY = MySliderRowItem == null ? MyMouseRefPosY : GetListRowItemPosY(MyGroupItem, MySliderRowItem) + MyMouseRefPosY * MyGroupItem.ListItemHeight / 10000 - MyToolHeight;
                    break;
                case TDImageGroupToolAction.SliderListImageWidth:
                    ScrollPosY = MySliderRowItem == null ? MyMouseRefPosY : GetListRowItemPosY(MyGroupItem, MySliderRowItem) + MyMouseRefPosY * MyGroupItem.ListItemHeight / 10000 - MyToolHeight;
                    break;
                case TDImageGroupToolAction.SliderListImageHeight:
                    ScrollPosY = MySliderRowItem == null ? MyMouseRefPosY : GetListRowItemPosY(MyGroupItem, MySliderRowItem) + MyMouseRefPosY * MyGroupItem.ListItemHeight / 10000 - MyToolHeight;
                    break;
                case TDImageGroupToolAction.SliderThumbnailImageSize:
                    ScrollPosY = MySliderRowItem == null ? MyMouseRefPosY : GetThumbnailRowItemPosY(MyGroupItem, MySliderRowItem) + MyMouseRefPosY * (MyThumbnailImagePadding.Vertical + MyGroupItem.ThumbnailImageHeight) / 10000 - MyToolHeight;
                    break;
                case TDImageGroupToolAction.SliderThumbnailImageWidth:
                    ScrollPosY = MySliderRowItem == null ? MyMouseRefPosY : GetThumbnailRowItemPosY(MyGroupItem, MySliderRowItem) + MyMouseRefPosY * (MyThumbnailImagePadding.Vertical + MyGroupItem.ThumbnailImageHeight) / 10000 - MyToolHeight;
                    break;
                case TDImageGroupToolAction.SliderThumbnailImageHeight:
                    ScrollPosY = MySliderRowItem == null ? MyMouseRefPosY : GetThumbnailRowItemPosY(MyGroupItem, MySliderRowItem) + MyMouseRefPosY * (MyThumbnailImagePadding.Vertical + MyGroupItem.ThumbnailImageHeight) / 10000 - MyToolHeight;
                    break;
                default: break;
            }
            base.UpdatePaint(true);
        }
        /// <summary>
        /// 执行鼠标移动操作中按下类型的欄的列级操作。
        /// </summary>
        protected void MouseMoveDownToolColumnSize()
        {
            // The new column width is the reference X plus the cursor X, clamped between
            // MyColumnMinWidth and the column's MaxWidth.
            int w1 = MyMouseRefPosX + MyMouseLocation.X;
            if (w1 > MyColumnItem.MaxWidth) w1 = MyColumnItem.MaxWidth;
            if (w1 < MyColumnMinWidth) w1 = MyColumnMinWidth;
            if (MyColumnItem.Width == w1) return;
            // Shifts the total column width by the change. For example, widening a column from 100
            // to 120 adds 20. The group is then as wide as the larger of that total and
            // GroupWidth.
            MyGroupItem.ColumnToolWidth -= MyColumnItem.Width - w1;
            if (MyGroupItem.ColumnToolWidth > MyGroupItem.GroupWidth)
            {
                MyGroupItem.Width = MyGroupItem.ColumnToolWidth;
            }
            else
            {
                MyGroupItem.Width = MyGroupItem.GroupWidth;
            }
            MyColumnItem.Width = w1;
            UpdateList();
            base.UpdatePaint(true);
        }
        /// <summary>
        /// 执行鼠标移动操作中按下类型的单行图像的相关操作，主要用于当前图像组图像能进行移动操作。
        /// </summary>
        protected void MouseMoveDownItem()
        {
            int w1 = Math.Abs(MyMouseRefPosX - MyMouseLocation.X);
            int w2 = Math.Abs(MyMouseRefPosY - MyMouseLocation.Y);
            int w3 = w1 > w2 ? w1 : w2;
            // Moves under 5 pixels are ignored; past that the cursor changes, and the drag only
            // starts beyond 10 pixels.
            if (w3 < 5) return;

            MyDevice.Cursor = Cursors.NoMove2D;
            if (w3 < 10) return;

            // On the first drag step beyond the threshold, a row outside the selection replaces
            // the whole selection. MyRowItem is then cleared so Begin fires only once per drag,
            // and later steps send only Move.
            if (MyRowItem != null)
            {
                if (!MyRowSelectList.Contains(MyRowItem))
                {
                    foreach (TDImageGroupRowItem RowItem in MyRowSelectList) RowItem.Selected = false;
                    MyRowSelectList.Clear();
                    MyRowSelectList.Add(MyRowItem);
                }
                MyThumbnailHoverIndexY = -1;
                MyRowItem = null;
                if (MoveEvent != null) MoveEvent(TDImageGroupAction.Begin, w3, MyRowSelectList);
                base.DrawControl();
            }
            if (MoveEvent != null) MoveEvent(TDImageGroupAction.Move, w3, MyRowSelectList);
        }
        /// <summary>
        /// 执行鼠标移动操作中按下类型的操作。
        /// </summary>
        protected void MouseMoveDownGroup()
        {
            // Drag handling applies only to the left button. Multi-select repaints here, while the
            // slider and column handlers repaint themselves.
            if (MyMouseButton != MouseButtons.Left) return;

            switch (MyHoverType)
            {
                case TDImageGroupHoverType.Move: //图像组滚动
                    MouseMoveDownMove();
                    return;
                case TDImageGroupHoverType.MultiSelect: //多种图像选择
                    MouseMoveDownMultiSelect();
                    ClientUpdatePaint();
                    return;
                case TDImageGroupHoverType.ToolSlider: //工具滑块
                    MouseMoveDownToolSlider();
                    return;
                case TDImageGroupHoverType.ToolColumnSize: //欄尺寸调整
                    MouseMoveDownToolColumnSize();
                    return;
                case TDImageGroupHoverType.Item: //图像组图像单行悬停
                    if (MyMoveSelectable) MouseMoveDownItem();
                    break;
                default: break;
            }
        }
        /// <summary>
        /// 执行鼠标移动操作中按下类型的播放操作。
        /// </summary>
        protected void MouseMoveDownPlayer()
        {
            switch (MyHoverType)
            {
                case TDImageGroupHoverType.PlayerSlider://移动滑块
                    long pos = GetPlayerSliderPosition(MyMouseLocation.X);
                    // The position event fires and the view repaints only when the computed slider
                    // position changes.
                    if (MyPlayerSliderPosition == pos) return;
                    MyPlayerSliderPosition = pos;
                    if (PlayerPositionEvent != null) { PlayerPositionEvent(TDImageGroupAction.Move, pos); }
                    break;
                case TDImageGroupHoverType.PlayerImage://播放过程中的操控
                    if (PlayerLocationEvent != null) PlayerLocationEvent(TDImageGroupAction.Move, MyMouseLocation);
                    return;
                default: return;
            }
            ClientUpdatePaint();
        }
        #endregion
    }
}
