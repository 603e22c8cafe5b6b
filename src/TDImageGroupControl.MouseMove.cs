/*
 * Routes the scroll control's client callbacks for resize, paint, mouse, wheel, scroll and drag to
 * either the player view or the group view, depending on MyPlayerShow. It tracks which region the
 * pointer is over and sets the cursor and tip for it, and it offers public methods that maintain
 * the group list, the row selection and sizes. The hover fields (MyHoverType, the group, row and
 * sub indices, and the cached group, row, tool, column and text references) are written by
 * MouseMoveGroup, MouseHoverGroup and ClearHoverGroup. The drag handlers and the drag events then
 * read those fields. MyRowCount is kept in step with the row lists by the add and remove methods.
 * An open tip is always hidden through the MyShowTipText flag before hover state changes.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Security.Permissions;
using System.Drawing;
using System.Drawing.Text;
using System.Drawing.Imaging;
using System.Drawing.Design;
using System.Text.RegularExpressions;
using TDDraw;

namespace TDDrawUser {
  #region TDImageGroupControl
  public partial class TDImageGroupControl: TDScrollControl {
    #region mouse move
    /// <summary>
    /// GetHoverType resolves the region under the pointer into a hover type plus group, row and sub
    /// indices. If all four match the stored values, the method returns early. Otherwise it ends
    /// any pending or open preview, hides the tip and stores the new state. It then resolves cached
    /// references from the indices, picks a cursor and an optional tip for the region, and repaints
    /// once.
    /// </summary>
    protected void MouseMoveGroup(bool Activated) {
      int tmpGroupIndex = -1;
      int tmpItemIndex = -1;
      int tmpSubIndex = -1;
      // The indices start at -1, and GetHoverType fills them by ref; -1 means no group, row or sub
      // part is under the pointer.
      TDImageGroupHoverType tmpHoverType = GetHoverType(ref tmpGroupIndex, ref tmpItemIndex, ref tmpSubIndex);
      // All four values must match for the move to be ignored, so moving from tool 2 to tool 3 in
      // the same tool row counts as a change even though the hover type stays ToolButton.
      if (this.MyHoverType == tmpHoverType && this.MyGroupIndex == tmpGroupIndex && this.MyItemIndex == tmpItemIndex && this.MySubIndex == tmpSubIndex) {
        // When the hover has not changed, Activated is the only reason to touch the cursor, and it
        // is reset to Default.
        if (Activated) {
          this.MyDevice.Cursor = System.Windows.Forms.Cursors.Default;
        }
        return;
      }
      // This tests the old hover type before it is overwritten below, so it reacts to leaving the
      // preview button. An open preview is closed; otherwise the preview armed through
      // SetTimerAction is still waiting on the timer.
      if (this.MyHoverType == TDImageGroupHoverType.ItemButtonPreview) {
        if (this.MyPreviewShow) {
          PreviewClose();
        }
        else {
          this.MyTimer.Enabled = false; // clear preview action
        }
      }
      // Any tip from the previous region is hidden first, so the switch below can show a new one
      // without two tips overlapping.
      if (this.MyShowTipText) {
        this.MyShowTipText = false;
        TDTipWindow.HideTip();
      }
      this.MyHoverType = tmpHoverType;
      this.MyGroupIndex = tmpGroupIndex;
      this.MyItemIndex = tmpItemIndex;
      this.MySubIndex = tmpSubIndex;
      // The row lookup dereferences MyGroupItem, so a row index other than -1 must come with a
      // group index other than -1, or this throws.
      this.MyGroupItem = tmpGroupIndex == -1 ? null : this.MyItemList[tmpGroupIndex];
      this.MyRowItem = tmpItemIndex == -1 ? null : this.MyGroupItem.ItemList[tmpItemIndex];
      // The tool, column and text references are cleared so none from the previous region
      // survives; at most the matching case below sets one again.
      this.MyToolItem = null;
      this.MyColumnItem = null;
      this.MyTextItem = null;
      switch (tmpHoverType) {
        case TDImageGroupHoverType.Nothing:
          this.MyDevice.Cursor = System.Windows.Forms.Cursors.Default;
          break;
        case TDImageGroupHoverType.Move:
          this.MyDevice.Cursor = System.Windows.Forms.Cursors.NoMove2D;
          break;
        case TDImageGroupHoverType.Select:
          this.MyDevice.Cursor = System.Windows.Forms.Cursors.Hand;
          break;
        case TDImageGroupHoverType.MultiSelect:
          this.MyDevice.Cursor = System.Windows.Forms.Cursors.NoMoveVert;
          break;
        case TDImageGroupHoverType.ButtonPageUp:
          this.MyDevice.Cursor = System.Windows.Forms.Cursors.Hand;
          break;
        case TDImageGroupHoverType.ButtonPageDown:
          this.MyDevice.Cursor = System.Windows.Forms.Cursors.Hand;
          break;
        case TDImageGroupHoverType.ButtonExpanded:
          this.MyDevice.Cursor = System.Windows.Forms.Cursors.Hand;
          // The tip text follows the current state: an expanded group offers the reduce text, a
          // collapsed one the expand text. All header button tips share the rectangle built from
          // MyGroupLocation, MyGroupButtonWidth and MyGroupHeight.
          ShowTipText(this.MyGroupItem.Expanded ? this.MyLanguage[TDDrawControlLanguage.ImageGroupTipGroupReduce] : this.MyLanguage[TDDrawControlLanguage.ImageGroupTipGroupExpand], this.MyGroupLocation.X, this.MyGroupLocation.Y, this.MyGroupButtonWidth, this.MyGroupHeight);
          break;
        case TDImageGroupHoverType.ButtonToolExpanded:
          this.MyDevice.Cursor = System.Windows.Forms.Cursors.Hand;
          ShowTipText(this.MyGroupItem.ExpandedTool ? this.MyLanguage[TDDrawControlLanguage.ImageGroupTipToolReduce] : this.MyLanguage[TDDrawControlLanguage.ImageGroupTipToolExpand], this.MyGroupLocation.X, this.MyGroupLocation.Y, this.MyGroupButtonWidth, this.MyGroupHeight);
          break;
        case TDImageGroupHoverType.ButtonColumn:
          this.MyDevice.Cursor = System.Windows.Forms.Cursors.Hand;
          ShowTipText(this.MyLanguage[TDDrawControlLanguage.ImageGroupTipColumn], this.MyGroupLocation.X, this.MyGroupLocation.Y, this.MyGroupButtonWidth, this.MyGroupHeight); // column
          break;
        case TDImageGroupHoverType.ButtonList:
          this.MyDevice.Cursor = System.Windows.Forms.Cursors.Hand;
          ShowTipText(this.MyLanguage[TDDrawControlLanguage.ImageGroupTipList], this.MyGroupLocation.X, this.MyGroupLocation.Y, this.MyGroupButtonWidth, this.MyGroupHeight); // list
          break;
        case TDImageGroupHoverType.ButtonThumbnail:
          this.MyDevice.Cursor = System.Windows.Forms.Cursors.Hand;
          ShowTipText(this.MyLanguage[TDDrawControlLanguage.ImageGroupTipThumbnail], this.MyGroupLocation.X, this.MyGroupLocation.Y, this.MyGroupButtonWidth, this.MyGroupHeight); // thumbnail
          break;
        case TDImageGroupHoverType.Group:
          this.MyDevice.Cursor = System.Windows.Forms.Cursors.Default;
          break;
        case TDImageGroupHoverType.GroupText:
          this.MyDevice.Cursor = System.Windows.Forms.Cursors.IBeam;
          break;
        case TDImageGroupHoverType.Tool:
          this.MyDevice.Cursor = System.Windows.Forms.Cursors.Default;
          break;
        // The sub index indexes the tool array of the group's layout: List groups use
        // ListToolArray, and every other type uses ThumbnailToolArray.
        case TDImageGroupHoverType.ToolButton:
          if (this.MyGroupItem.Type == TDImageGroupType.List) {
            this.MyToolItem = this.MyGroupItem.ListToolArray[tmpSubIndex];
          }
          else {
            this.MyToolItem = this.MyGroupItem.ThumbnailToolArray[tmpSubIndex];
          }
          this.MyDevice.Cursor = System.Windows.Forms.Cursors.Hand;
          // Tool tips are anchored at MyToolLocation with the tool's own width, so each tool gets
          // its own tip area.
          ShowTipText(this.MyToolItem.TipText, this.MyToolLocation.X, this.MyToolLocation.Y, this.MyToolItem.Width, this.MyToolHeight);
          break;
        case TDImageGroupHoverType.ToolSliderBar:
          if (this.MyGroupItem.Type == TDImageGroupType.List) {
            this.MyToolItem = this.MyGroupItem.ListToolArray[tmpSubIndex];
          }
          else {
            this.MyToolItem = this.MyGroupItem.ThumbnailToolArray[tmpSubIndex];
          }
          this.MyDevice.Cursor = System.Windows.Forms.Cursors.VSplit;
          ShowTipText(this.MyToolItem.TipText, this.MyToolLocation.X, this.MyToolLocation.Y, this.MyToolItem.Width, this.MyToolHeight);
          break;
        // The slider knob resolves its tool like the bar does but shows no tip.
        case TDImageGroupHoverType.ToolSlider:
          if (this.MyGroupItem.Type == TDImageGroupType.List) {
            this.MyToolItem = this.MyGroupItem.ListToolArray[tmpSubIndex];
          }
          else {
            this.MyToolItem = this.MyGroupItem.ThumbnailToolArray[tmpSubIndex];
          }
          this.MyDevice.Cursor = System.Windows.Forms.Cursors.Hand;
          break;
        case TDImageGroupHoverType.ToolColumn:
          this.MyColumnItem = this.MyGroupItem.ColumnToolArray[tmpSubIndex];
          this.MyDevice.Cursor = System.Windows.Forms.Cursors.Default;
          break;
        case TDImageGroupHoverType.ToolColumnSort:
          this.MyColumnItem = this.MyGroupItem.ColumnToolArray[tmpSubIndex];
          this.MyDevice.Cursor = System.Windows.Forms.Cursors.Hand;
          break;
        case TDImageGroupHoverType.ToolColumnSize:
          this.MyColumnItem = this.MyGroupItem.ColumnToolArray[tmpSubIndex];
          this.MyDevice.Cursor = System.Windows.Forms.Cursors.VSplit;
          break;
        case TDImageGroupHoverType.Item:
          // In column groups the sub index picks the column under the pointer, and only a
          // Selectable column gets the Hand cursor; list and thumbnail rows keep Default.
          if (this.MyGroupItem.Type == TDImageGroupType.Column) {
            this.MyColumnItem = this.MyGroupItem.ColumnToolArray[tmpSubIndex];
            if (this.MyColumnItem.Selectable) {
              this.MyDevice.Cursor = System.Windows.Forms.Cursors.Hand;
            }
            else {
              this.MyDevice.Cursor = System.Windows.Forms.Cursors.Default;
            }
          }
          else {
            this.MyDevice.Cursor = System.Windows.Forms.Cursors.Default;
          }
          break;
        case TDImageGroupHoverType.ItemClick:
          this.MyDevice.Cursor = System.Windows.Forms.Cursors.Hand;
          break;
        case TDImageGroupHoverType.ItemButtonPreview:
          this.MyDevice.Cursor = System.Windows.Forms.Cursors.Hand;
          // The preview is not opened at once; a Preview timer action is scheduled after
          // MyPreviewStartTime, and it is cancelled above or by ClearHoverGroup if the pointer
          // leaves first.
          SetTimerAction(TDImageGroupTimerAction.Preview, this.MyPreviewStartTime);
          break;
        case TDImageGroupHoverType.ItemButtonOpen:
          this.MyDevice.Cursor = System.Windows.Forms.Cursors.Hand;
          break;
        // Column groups map the column to a text slot through ItemTextIndex, so the column order
        // can differ from the TextArray order; for example, column 0 with ItemTextIndex 2 reads
        // TextArray[2]. Other types use the sub index directly.
        case TDImageGroupHoverType.ItemText:
          this.MyDevice.Cursor = System.Windows.Forms.Cursors.Default;
          if (this.MyGroupItem.Type == TDImageGroupType.Column) {
            this.MyColumnItem = this.MyGroupItem.ColumnToolArray[tmpSubIndex];
            this.MyTextIndex = this.MyColumnItem.ItemTextIndex;
          }
          else {
            this.MyTextIndex = tmpSubIndex;
          }
          this.MyTextItem = this.MyRowItem.TextArray[this.MyTextIndex];
          break;
        case TDImageGroupHoverType.ItemTextEdit:
          this.MyDevice.Cursor = System.Windows.Forms.Cursors.IBeam;
          if (this.MyGroupItem.Type == TDImageGroupType.Column) {
            this.MyColumnItem = this.MyGroupItem.ColumnToolArray[tmpSubIndex];
            this.MyTextIndex = this.MyColumnItem.ItemTextIndex;
          }
          else {
            this.MyTextIndex = tmpSubIndex;
          }
          this.MyTextItem = this.MyRowItem.TextArray[this.MyTextIndex];
          break;
      }
      // A single repaint after the state change lets the drawing code highlight the new region and
      // drop the old highlight.
      ClientUpdatePaint();
    }
    /// <summary>
    /// Same pattern as MouseMoveGroup for the player view, but only the hover type is compared.
    /// Movement inside the image index strip is handled separately, because the pointed position
    /// can change without the type changing.
    /// </summary>
    protected void MouseMovePlayer(bool Activated) {
      TDImageGroupHoverType tmpHoverType = GetHoverPlayerType();
      if (this.MyHoverType == tmpHoverType) {
        if (Activated) {
          this.MyDevice.Cursor = System.Windows.Forms.Cursors.Default;
        }
        // While staying over the index strip, the tip and repaint happen only when
        // MyPlayerHoverIndex moves to a different position.
        if (tmpHoverType == TDImageGroupHoverType.PlayerImageIndex) {
          if (this.MyPlayerImageIndex == this.MyPlayerHoverIndex) {
            return;
          }
          this.MyPlayerImageIndex = this.MyPlayerHoverIndex;
          if (this.MyShowTipText) {
            this.MyShowTipText = false;
            TDTipWindow.HideTip();
          }
          // The position value is passed as ticks to the DateTime constructor, and only its long
          // time string is shown as the tip over MyPlayerImageIndexRect.
          ShowTipText(new DateTime(this.MyPlayerItem.PositionArray[this.MyPlayerImageIndex]).ToLongTimeString(), this.MyPlayerImageIndexRect);
          ClientUpdatePaint();
        }
        return;
      }
      this.MyHoverType = tmpHoverType;
      if (this.MyShowTipText) {
        this.MyShowTipText = false;
        TDTipWindow.HideTip();
      }
      // The tip was already hidden above, so each case may show a fresh one; only the index strip
      // and the default case do.
      switch (tmpHoverType) {
        case TDImageGroupHoverType.Nothing:
          this.MyDevice.Cursor = System.Windows.Forms.Cursors.Default;
          break;
        case TDImageGroupHoverType.PlayerBar:
          this.MyDevice.Cursor = System.Windows.Forms.Cursors.Default;
          break;
        case TDImageGroupHoverType.PlayerSliderBar:
          this.MyDevice.Cursor = System.Windows.Forms.Cursors.Default;
          break;
        case TDImageGroupHoverType.PlayerSlider:
          this.MyDevice.Cursor = System.Windows.Forms.Cursors.VSplit;
          break;
        case TDImageGroupHoverType.PlayerImage:
          this.MyDevice.Cursor = System.Windows.Forms.Cursors.Cross;
          break;
        case TDImageGroupHoverType.PlayerImageIndex:
          this.MyDevice.Cursor = System.Windows.Forms.Cursors.Hand;
          this.MyPlayerImageIndex = this.MyPlayerHoverIndex;
          ShowTipText(new DateTime(this.MyPlayerItem.PositionArray[this.MyPlayerImageIndex]).ToLongTimeString(), this.MyPlayerImageIndexRect);
          break;
        // Every player hover type not listed above gets a Hand cursor, and ShowPlayerTipText
        // chooses its tip.
        default:
          this.MyDevice.Cursor = System.Windows.Forms.Cursors.Hand;
          ShowPlayerTipText();
          break;
      }
      ClientUpdatePaint();
    }
    /// <summary>
    /// ClearHoverGroup resets all hover state and disables the timer, so a preview still waiting on
    /// it cannot open after the pointer has left.
    /// </summary>
    protected void MouseLeaveGroup() {
      ClearHoverGroup();
      if (this.MyPreviewShow) {
        PreviewClose();
      }
      if (this.MyShowTipText) {
        this.MyShowTipText = false;
        TDTipWindow.HideTip();
      }
      ClientUpdatePaint();
    }
    /// <summary>
    /// The player keeps no cached hover references, so resetting the type and stopping the timer is
    /// enough here.
    /// </summary>
    protected void MouseLeavePlayer() {
      this.MyHoverType = TDImageGroupHoverType.Nothing;
      this.MyTimer.Enabled = false;
      if (this.MyShowTipText) {
        this.MyShowTipText = false;
        TDTipWindow.HideTip();
      }
      ClientUpdatePaint();
    }
    // scroll
    protected void MouseWheelYPlayer() {
      // The wheel only zooms while the pointer is over the player image. The event gets true for a
      // positive wheel delta and false otherwise, plus the mouse location to zoom around.
      if (this.MyHoverType != TDImageGroupHoverType.PlayerImage) {
        return;
      }
      if (this.PlayerZoomEvent != null) {
        this.PlayerZoomEvent(this.MyMouseWheelYDelta > 0 ? true : false, this.MyMouseLocation);
      }
    }
    #endregion
    #region drag
    /// <summary>
    /// Resolves hover state like MouseMoveGroup but changes no cursor, preview or repaint, because
    /// it serves the drag handlers. It returns true only when the hover changed, which tells the
    /// caller to redraw.
    /// </summary>
    protected bool MouseHoverGroup() {
      int tmpGroupIndex = -1;
      int tmpItemIndex = -1;
      int tmpSubIndex = -1;
      TDImageGroupHoverType tmpHoverType = GetHoverType(ref tmpGroupIndex, ref tmpItemIndex, ref tmpSubIndex);
      // Returning false here lets DragOver skip both its event and its redraw while the pointer
      // stays in the same region.
      if (this.MyHoverType == tmpHoverType && this.MyGroupIndex == tmpGroupIndex && this.MyItemIndex == tmpItemIndex && this.MySubIndex == tmpSubIndex) {
        return false;
      }
      if (this.MyShowTipText) {
        this.MyShowTipText = false;
        TDTipWindow.HideTip();
      }
      this.MyHoverType = tmpHoverType;
      this.MyGroupIndex = tmpGroupIndex;
      this.MyItemIndex = tmpItemIndex;
      this.MySubIndex = tmpSubIndex;
      this.MyGroupItem = tmpGroupIndex == -1 ? null : this.MyItemList[tmpGroupIndex];
      // The same rule as in MouseMoveGroup applies: a row index needs a resolved group, or this
      // dereference throws.
      this.MyRowItem = tmpItemIndex == -1 ? null : this.MyGroupItem.ItemList[tmpItemIndex];
      this.MyToolItem = null;
      this.MyColumnItem = null;
      this.MyTextItem = null;
      switch (tmpHoverType) {
        case TDImageGroupHoverType.ToolButton:
          if (this.MyGroupItem.Type == TDImageGroupType.List) {
            this.MyToolItem = this.MyGroupItem.ListToolArray[tmpSubIndex];
          }
          else {
            this.MyToolItem = this.MyGroupItem.ThumbnailToolArray[tmpSubIndex];
          }
          break;
        case TDImageGroupHoverType.ToolSliderBar:
          if (this.MyGroupItem.Type == TDImageGroupType.List) {
            this.MyToolItem = this.MyGroupItem.ListToolArray[tmpSubIndex];
          }
          else {
            this.MyToolItem = this.MyGroupItem.ThumbnailToolArray[tmpSubIndex];
          }
          break;
        case TDImageGroupHoverType.ToolSlider:
          if (this.MyGroupItem.Type == TDImageGroupType.List) {
            this.MyToolItem = this.MyGroupItem.ListToolArray[tmpSubIndex];
          }
          else {
            this.MyToolItem = this.MyGroupItem.ThumbnailToolArray[tmpSubIndex];
          }
          break;
        case TDImageGroupHoverType.ToolColumn:
          this.MyColumnItem = this.MyGroupItem.ColumnToolArray[tmpSubIndex];
          break;
        case TDImageGroupHoverType.ToolColumnSort:
          this.MyColumnItem = this.MyGroupItem.ColumnToolArray[tmpSubIndex];
          break;
        case TDImageGroupHoverType.ToolColumnSize:
          this.MyColumnItem = this.MyGroupItem.ColumnToolArray[tmpSubIndex];
          break;
        case TDImageGroupHoverType.Item:
          if (this.MyGroupItem.Type == TDImageGroupType.Column) {
            this.MyColumnItem = this.MyGroupItem.ColumnToolArray[tmpSubIndex];
          }
          break;
        case TDImageGroupHoverType.ItemText:
          if (this.MyGroupItem.Type == TDImageGroupType.Column) {
            this.MyColumnItem = this.MyGroupItem.ColumnToolArray[tmpSubIndex];
            this.MyTextIndex = this.MyColumnItem.ItemTextIndex;
          }
          else {
            this.MyTextIndex = tmpSubIndex;
          }
          this.MyTextItem = this.MyRowItem.TextArray[this.MyTextIndex];
          break;
        case TDImageGroupHoverType.ItemTextEdit:
          if (this.MyGroupItem.Type == TDImageGroupType.Column) {
            this.MyColumnItem = this.MyGroupItem.ColumnToolArray[tmpSubIndex];
            this.MyTextIndex = this.MyColumnItem.ItemTextIndex;
          }
          else {
            this.MyTextIndex = tmpSubIndex;
          }
          this.MyTextItem = this.MyRowItem.TextArray[this.MyTextIndex];
          break;
      }
      return true;
    }
    #endregion
    #region scroll
    /// <summary>
    /// Scrolling moves content under a still pointer, so the state tied to the old position is
    /// dropped. A running text edit is ended through LostFocus, and an active multi-select is
    /// updated for the new scroll position. The text hover and sub index are cleared.
    /// </summary>
    protected void ScrollGroup(bool UseVertical) {
      if (this.MyEditTextItem != null) {
        this.MyValueControl.LostFocus();
      }
      if (this.MySelectRun) {
        MouseMoveDownMultiSelect();
      }
      this.MyTextItem = null;
      this.MySubIndex = -1;
      // Only vertical scrolling recomputes the list index; horizontal scrolling passes false.
      if (UseVertical) {
        SetListIndex();
      }
    }
    #endregion
    #region resize
    /// <summary>
    /// Computes the width of the player bar and how many button sets are hidden to fit ClientWidth,
    /// then reports the new client size to PlayerResizeEvent.
    /// </summary>
    protected void ResizePlayer() {
      int tmpWidth = ClientWidth;
      this.MyPlayerHideIndex = 0;
      // The full bar holds 12 buttons, four separators and a border on each side.
      this.MyPlayerBarWidth = this.MyPlayerButtonWidth * 12 + this.MyPlayerSeperatorWidth * 4 + this.MyPlayerBorderWidth * 2;
      // Each of the four steps drops one set while the client is narrower, so MyPlayerHideIndex
      // ends between 0 and 4. For example, with button 20, separator 4 and border 2 the full bar
      // is 260; at a client width of 230 the first step gives 216 and hide index 1, and the checks
      // that follow stop there.
      if (tmpWidth < this.MyPlayerBarWidth) {
        this.MyPlayerBarWidth -= this.MyPlayerButtonWidth * 2 + this.MyPlayerSeperatorWidth;
        this.MyPlayerHideIndex++;
      }
      if (tmpWidth < this.MyPlayerBarWidth) {
        this.MyPlayerBarWidth -= this.MyPlayerButtonWidth * 2;
        this.MyPlayerHideIndex++;
      }
      if (tmpWidth < this.MyPlayerBarWidth) {
        this.MyPlayerBarWidth -= this.MyPlayerButtonWidth * 2 + this.MyPlayerSeperatorWidth * 2;
        this.MyPlayerHideIndex++;
      }
      if (tmpWidth < this.MyPlayerBarWidth) {
        this.MyPlayerBarWidth -= this.MyPlayerButtonWidth * 3;
        this.MyPlayerHideIndex++;
      }
      // The width and hide index are updated even when the player is disabled; only the event
      // needs MyPlayerEnable.
      if (!this.MyPlayerEnable) {
        return;
      }
      if (this.PlayerResizeEvent != null) {
        this.PlayerResizeEvent(this.MyPlayerGroupIndex, this.MyPlayerGroupItem, this.MyPlayerRowIndex, this.MyPlayerRowItem, new Size(ClientWidth, ClientHeight));
      }
    }
    #endregion
    #region overrides
    // resize, paint
    protected override void OnClientResize() {
      // Each override below dispatches on MyPlayerShow, so exactly one of the two views handles a
      // callback. For the group view, sizes are recomputed before the list index, in the same
      // order as UpdateList.
      if (this.MyPlayerShow) {
        ResizePlayer();
        return;
      }
      this.SetListSize();
      this.SetListIndex();
    }
    protected override void OnClientPaint() {
      if (this.MyPlayerShow) {
        DrawPlayer();
        return;
      }
      DrawGroup();
    }
    // mouse
    protected override void OnClientMouseMove(bool Activated) {
      if (this.MyPlayerShow) {
        MouseMovePlayer(Activated);
        return;
      }
      MouseMoveGroup(Activated);
    }
    protected override void OnClientMouseMoveDown() {
      // Only left-button drags reach the move-down handlers.
      if (this.MyMouseButton != System.Windows.Forms.MouseButtons.Left) {
        return;
      }
      if (this.MyPlayerShow) {
        MouseMoveDownPlayer();
        return;
      }
      MouseMoveDownGroup();
    }
    protected override void OnClientMouseLeave() {
      if (this.MyPlayerShow) {
        MouseLeavePlayer();
        return;
      }
      MouseLeaveGroup();
    }
    protected override void OnClientMouseDown(System.Windows.Forms.MouseButtons Button) {
      // The tip is hidden for any button before the left-button filter, so a right click also
      // dismisses it.
      if (this.MyShowTipText) {
        this.MyShowTipText = false;
        TDTipWindow.HideTip();
      }
      if (Button != System.Windows.Forms.MouseButtons.Left) {
        return;
      }
      if (this.MyPlayerShow) {
        MouseDownPlayer();
        return;
      }
      MouseDownGroup();
    }
    protected override void OnClientMouseUp(System.Windows.Forms.MouseButtons Button) {
      if (Button != System.Windows.Forms.MouseButtons.Left) {
        return;
      }
      if (this.MyPlayerShow) {
        MouseUpPlayer();
        return;
      }
      MouseUpGroup();
    }
    protected override bool OnClientMouseWheelY() {
      // Returning true tells the caller the player consumed the wheel; false in the group view
      // leaves the wheel to the caller.
      if (this.MyPlayerShow) {
        MouseWheelYPlayer();
        return true;
      }
      return false;
    }
    // scroll
    protected override void OnScrollChanged(bool AutoScroll) {
      // The player view ignores scrolling. Horizontal changes pass false so the list index is not
      // recomputed, while the other two pass true.
      if (this.MyPlayerShow) {
        return;
      }
      ScrollGroup(true);
    }
    protected override void OnScrollPosXChanged(bool AutoScroll) {
      if (this.MyPlayerShow) {
        return;
      }
      ScrollGroup(false);
    }
    protected override void OnScrollPosYChanged(bool AutoScroll) {
      if (this.MyPlayerShow) {
        return;
      }
      ScrollGroup(true);
    }
    // drag
    protected override void OnClientDragEnter(DragEventArgs Args) {
      // DragEnter always raises its event with the current hover group and row, which may be -1
      // and null over empty space. It redraws only when MouseHoverGroup reports a change.
      if (MouseHoverGroup()) {
        if (this.DragEnterEvent != null) {
          this.DragEnterEvent(this.MyGroupIndex, this.MyGroupItem, this.MyItemIndex, this.MyRowItem, Args);
        }
        DrawControl();
        return;
      }
      if (this.DragEnterEvent != null) {
        this.DragEnterEvent(this.MyGroupIndex, this.MyGroupItem, this.MyItemIndex, this.MyRowItem, Args);
      }
    }
    protected override void OnClientDragOver(DragEventArgs Args) {
      // Unlike DragEnter, DragOver raises its event only when the hover region changed, so
      // handlers see one call per region rather than one per mouse move.
      if (MouseHoverGroup()) {
        if (this.DragOverEvent != null) {
          this.DragOverEvent(this.MyGroupIndex, this.MyGroupItem, this.MyItemIndex, this.MyRowItem, Args);
        }  
        DrawControl();
      }
    }
    protected override void OnClientDragDrop(DragEventArgs Args) {
      // The drop uses the hover state left by the last DragEnter or DragOver, because no hover
      // update happens here.
      if (this.DragDropEvent != null) {
        this.DragDropEvent(this.MyGroupIndex, this.MyGroupItem, this.MyItemIndex, this.MyRowItem, Args);
      }        
      DrawControl();
    }
    protected override void OnClientDragLeave() {
      if (this.DragLeaveEvent != null) {
        this.DragLeaveEvent();
      }       
      DrawControl();
    }
    protected override void OnClientDragFeedback(GiveFeedbackEventArgs Args) {
      // The last effect is cached in MyDragEffects, so a repeated effect reuses the previous
      // cursor decision. DragCursorNone is used for None and DragCursorOK for any other effect. A
      // null custom cursor falls back to the system drag cursors, and setting Cursor.Current
      // requires UseDefaultCursors to be false.
      if (this.MyDragEffects == Args.Effect) {
        Args.UseDefaultCursors = this.MyDragUseDefaultCursors;
        return;
      }
      this.MyDragEffects = Args.Effect;
      if (Args.Effect == DragDropEffects.None) {
        if (this.DragCursorNone == null) {
          this.MyDragUseDefaultCursors = true;
        }
        else {
          Cursor.Current = this.DragCursorNone;
          this.MyDragUseDefaultCursors = false;
        }
      }
      else {
        if (this.DragCursorOK == null) {
          this.MyDragUseDefaultCursors = true;
        }
        else {
          Cursor.Current = this.DragCursorOK;
          this.MyDragUseDefaultCursors = false;
        }
      }
      Args.UseDefaultCursors = this.MyDragUseDefaultCursors;
    }
    #endregion
    #region functions
    /// <summary>
    /// Resets the control to an empty group view. Any text edit is ended first, while the edited
    /// items still exist. The selections, groups and row count are then cleared, preview and player
    /// are switched off, and the hover, player and edit references are reset. The timer is stopped
    /// and the tip hidden.
    /// </summary>
    public void ClearList() {
      if (this.MyEditTextItem != null) {
        this.MyValueControl.LostFocus();
      }
      this.MyRowSelectList.Clear();
      this.MyItemList.Clear();
      this.MyRowCount = 0;
      this.MyPreviewShow = false;
      this.MyPlayerShow = false;
      this.MyPlayerError = false;
      this.MyPlayerItem = null;
      this.PlayerImage = null;
      ClearHoverGroup();
      this.MyPlayerGroupIndex = -1;
      this.MyPlayerRowIndex = -1;
      this.MyPlayerGroupItem = null;
      this.MyPlayerRowItem = null;
      this.MyEditGroupItem = null;
      this.MyEditRowItem = null;
      this.MyEditTextItem = null;
      this.MyTimer.Enabled = false;
      if (this.MyShowTipText) {
        this.MyShowTipText = false;
        TDTipWindow.HideTip();
      }
      // Without a device only the mouse-control release is skipped; everything above still runs.
      if (this.MyDevice == null) {
        return;
      }
      // The device's mouse control is released only when this control holds it, so capture held by
      // another control is left alone.
      if (this.MyDevice.MouseControl == this) {
        this.MyDevice.MouseControl = null;
      }
    }
    public void ClearSelectList() {
      // The Selected flag lives on each row, so it must be cleared before the list that tracks the
      // rows is emptied.
      if (this.MyRowSelectList.Count == 0) {
        return;
      }
      foreach (TDImageGroupRowItem RowItem in this.MyRowSelectList) {
        RowItem.Selected = false;
      }
      this.MyRowSelectList.Clear();
    }
    /// <summary>
    /// Returns all hover state to the -1 and null starting values, including the thumbnail hover
    /// row, text hover and slider row, and disables the timer so a pending preview cannot fire.
    /// </summary>
    public void ClearHoverGroup() {
      this.MyHoverType = TDImageGroupHoverType.Nothing;
      this.MyGroupIndex = -1;
      this.MyItemIndex = -1;
      this.MySubIndex = -1;
      this.MyThumbnailHoverIndexY = -1;
      this.MyGroupItem = null;
      this.MyRowItem = null;
      this.MyToolItem = null;
      this.MyColumnItem = null;
      this.MyTextItem = null;
      this.MyTextHoverItem = null;
      this.MySliderRowItem = null;
      this.MyTimer.Enabled = false;
    }
    // item
    public void AddGroupItem(TDImageGroupItem Item) {
      // The group is measured by UpdateGroupItem before it is added. MyRowCount grows by the
      // group's row count, for example +5 for a group with five rows, and a null row list adds
      // nothing.
      UpdateGroupItem(Item);
      this.MyItemList.Add(Item);
      if (Item.ItemList == null) {
        return;
      }
      this.MyRowCount += Item.ItemList.Count;
    }
    public void InsertGroupItem(int Index, TDImageGroupItem Item) {
      UpdateGroupItem(Item);
      this.MyItemList.Insert(Index, Item);
      if (Item.ItemList == null) {
        return;
      }
      this.MyRowCount += Item.ItemList.Count;
    }
    /// <summary>
    /// The row list is created on first use. The count grows by one, but the group is not
    /// re-measured, so UpdateGroupItem or UpdateList is needed afterwards for the layout to change.
    /// </summary>
    public void AddRowItem(TDImageGroupItem Item, TDImageGroupRowItem RowItem) {
      if (Item == null || RowItem == null) {
        return;
      }
      if (Item.ItemList == null) {
        Item.ItemList = new List<TDImageGroupRowItem>();
      }
      Item.ItemList.Add(RowItem);
      this.MyRowCount++;
    }
    /// <summary>
    /// Selected rows of the group are first unmarked and taken out of the selection list. The row
    /// count drops only if the group was actually in the list.
    /// </summary>
    public void Remove(TDImageGroupItem Item) {
      if (Item.ItemList != null && Item.ItemList.Count > 0) {
        foreach (TDImageGroupRowItem RowItem in Item.ItemList) {
          if (RowItem.Selected) {
            RowItem.Selected = false;
            this.MyRowSelectList.Remove(RowItem);
          }
        }
      }
      if (this.MyItemList.Remove(Item) && Item.ItemList != null) {
        this.MyRowCount -= Item.ItemList.Count;
      }
    }
    /// <summary>
    /// List.RemoveAll returns how many rows it removed, and that number is subtracted, so
    /// MyRowCount stays equal to the sum of all row lists.
    /// </summary>
    public void RemoveAll(Predicate<TDImageGroupRowItem> match) {
      foreach (TDImageGroupItem Item in this.MyItemList) {
        if (Item.ItemList == null || Item.ItemList.Count == 0) {
          continue;
        }
        this.MyRowCount -= Item.ItemList.RemoveAll(match);
      }
    }
    public void RemoveRowItem(TDImageGroupItem Item, TDImageGroupRowItem RowItem) {
      if (Item == null || RowItem == null) {
        return;
      }
      if (Item.ItemList == null) {
        return;
      }
      // The count drops only when the row was found, so removing an absent row twice leaves
      // MyRowCount unchanged.
      if (Item.ItemList.Remove(RowItem)) {
        this.MyRowCount--;
      }
    }
    // select
    public void InvertSelectAll() {
      // The selection list is rebuilt from scratch: each row's flag is flipped, and only rows that
      // become selected are added.
      this.MyRowSelectList.Clear();
      foreach (TDImageGroupItem Item in this.MyItemList) {
        if (Item.ItemList == null || Item.ItemList.Count == 0) {
          continue;
        }
        foreach (TDImageGroupRowItem RowItem in Item.ItemList) {
          if (RowItem.Selected) {
            RowItem.Selected = false;
          }
          else {
            RowItem.Selected = true;
            this.MyRowSelectList.Add(RowItem);
          }
        }
      }
    }
    public void SelectAll() {
      // Every row of every group is marked and added, in group order and then row order.
      this.MyRowSelectList.Clear();
      foreach (TDImageGroupItem Item in this.MyItemList) {
        if (Item.ItemList == null || Item.ItemList.Count == 0) {
          continue;
        }
        foreach (TDImageGroupRowItem RowItem in Item.ItemList) {
          RowItem.Selected = true;
          this.MyRowSelectList.Add(RowItem);
        }
      }
    }
    public void UnSelectAll() {
      // Same as ClearSelectList but without the early return for an empty list.
      foreach (TDImageGroupRowItem RowItem in this.MyRowSelectList) {
        RowItem.Selected = false;
      }
      this.MyRowSelectList.Clear();
    }
    // list
    public void SortList() {
      // The parameterless overload sorts groups with CompareGroup; the other ignores a null
      // comparison and leaves the order as it is.
      this.MyItemList.Sort(CompareGroup);
    }
    public void SortList(Comparison<TDImageGroupItem> Comparison) {
      if (Comparison == null) {
        return;
      }
      this.MyItemList.Sort(Comparison);
    }
    public void EditLostFocus() {
      // Ends an active text edit through the value control; it does nothing when no text is being
      // edited.
      if (this.MyEditTextItem == null) {
        return;
      }
      this.MyValueControl.LostFocus();
    }
    public DragDropEffects DoDragDrop(object Data, DragDropEffects Effects) {
      // Registers this control for drag feedback, starts with the None cursor and releases client
      // mouse capture so no hover highlight remains during the drag. It then runs the device drag.
      // The result is MyDragEffects as last recorded by OnClientDragFeedback, not a value from the
      // device call.
      if (this.MyDevice == null) {
        return System.Windows.Forms.DragDropEffects.None;
      }
      this.MyDevice.DragFeedbackControl = this;
      this.MyDragEffects = DragDropEffects.None;
      if (this.DragCursorNone == null) {
        this.MyDragUseDefaultCursors = true;
      }
      else {
        Cursor.Current = this.DragCursorNone;
        this.MyDragUseDefaultCursors = false;
      }
      if (this.MyDevice.MouseControl == this && this.ScrollHoverType == TDScrollHoverType.Client) {
        this.ScrollHoverType = TDScrollHoverType.Nothing;
        this.MyDevice.MouseControl = null;
        DrawControl();
        ClearHoverGroup();
      }
      // Clearing the button makes OnClientMouseMoveDown ignore moves until a new left press.
      this.MyMouseButton = System.Windows.Forms.MouseButtons.None;
      this.MyDevice.DoDragDrop(Data, Effects);
      // Unregistering after the device call stops later feedback callbacks from reaching this
      // control.
      this.MyDevice.DragFeedbackControl = null;
      ClearHoverGroup();
      return MyDragEffects;
    }
    // style
    public void ColumnMaxSize(int Index, double Factor) {
      // Factor is clamped to 0..1 and scaled by ClientWidth with a floor of 10; for example, width
      // 800 and factor 0.25 give 200, and factor 0.005 gives 4, which is raised to 10.
      if (Factor < 0) {
        Factor = 0;
      }
      if (Factor > 1) {
        Factor = 1;
      }
      int tmpWidth = Convert.ToInt32(ClientWidth * Factor);
      if (tmpWidth < 10) {
        tmpWidth = 10;
      }
      foreach (TDImageGroupItem Item in this.MyItemList) {
        // Column Index is set in every group that has a column tool long enough. Only Column-type
        // groups also cap it at MaxWidth and recompute their widths.
        if (Item.HasColumnTool == false || Index >= Item.ColumnToolArray.Length) {
          continue;
        }
        TDImageGroupColumnItem ColumnItem = Item.ColumnToolArray[Index];
        ColumnItem.Width = tmpWidth;
        if (Item.Type != TDImageGroupType.Column) {
          continue;
        }
        if (ColumnItem.Width > ColumnItem.MaxWidth) {
          ColumnItem.Width = ColumnItem.MaxWidth;
        }
        // The group width becomes the larger of GroupWidth and the column total; for example,
        // columns 200, 150 and 100 with a GroupWidth of 400 give 450.
        int tmpColumnToolWidth = 0;
        foreach (TDImageGroupColumnItem CI in Item.ColumnToolArray) {
          tmpColumnToolWidth += CI.Width;
        }
        Item.ColumnToolWidth = tmpColumnToolWidth;
        if (Item.GroupWidth < tmpColumnToolWidth) {
          Item.Width = tmpColumnToolWidth;
        }
        else {
          Item.Width = Item.GroupWidth;
        }
      }
    }
    public void VisibleRowItem(TDImageGroupItem Item, TDImageGroupRowItem RowItem, TDVerticalAlignment Alignment) {
      // Scrolls vertically so the row sits where Alignment asks; the Y comes from the layout
      // helper for the group's type, and X is always reset to 0.
      if (Item == null || RowItem == null || Alignment == TDVerticalAlignment.Nothing) {
        return;
      }
      int tmpY = 0;
      switch (Item.Type) {
        case TDImageGroupType.Column:
          tmpY = GetColumnRowItemPosY(Item, RowItem, Alignment);
          break;
        case TDImageGroupType.List:
          tmpY = GetListRowItemPosY(Item, RowItem, Alignment);
          break;
        case TDImageGroupType.Thumbnail:
          tmpY = GetThumbnailRowItemPosY(Item, RowItem, Alignment);
          break;
      }
      this.ScrollLocation = new Point(0, tmpY);
    }
    public void VisibleRowItem(bool UseGroupBiggerClient, TDImageGroupItem Item, TDImageGroupRowItem RowItem, TDVerticalAlignment Alignment) {
      if (Item == null || RowItem == null || Alignment == TDVerticalAlignment.Nothing) {
        return;
      }
      // With UseGroupBiggerClient, a group shorter than the client area is not scrolled to.
      if (UseGroupBiggerClient == true && Item.Height < ClientHeight) {
        return;
      }
      int tmpY = 0;
      switch (Item.Type) {
        case TDImageGroupType.Column:
          tmpY = GetColumnRowItemPosY(Item, RowItem, Alignment);
          break;
        case TDImageGroupType.List:
          tmpY = GetListRowItemPosY(Item, RowItem, Alignment);
          break;
        case TDImageGroupType.Thumbnail:
          tmpY = GetThumbnailRowItemPosY(Item, RowItem, Alignment);
          break;
      }
      this.ScrollLocation = new Point(0, tmpY);
    }
    public void UpdateToolSliderWidth(TDImageGroupToolItem ToolItem, int Step) {
      // Steps below 5 are ignored. The width is the value range times the step plus padding, text
      // and knob size; for example, range 0..10 with step 5 gives 50 plus those extras.
      if (ToolItem == null || Step < 5) {
        return;
      }
      ToolItem.Width = (ToolItem.MaxValue - ToolItem.MinValue) * Step;
      ToolItem.Width += this.MyToolSliderPadding.Horizontal + ToolItem.TextWidth + this.MyToolSliderSize;
    }
    public void UpdateImageRect(TDImageGroupItem Item, TDImageGroupImageItem ImageItem) {
      // Only List and Thumbnail groups size their images here; a Column group leaves ImageItem
      // unchanged.
      if (Item == null || ImageItem == null) {
        return;
      }
      switch (Item.Type) {
        case TDImageGroupType.List:
          SetImageRect(ImageItem, Item.ListImageWidth, Item.ListImageHeight);
          break;
        case TDImageGroupType.Thumbnail:
          SetImageRect(ImageItem, Item.ThumbnailImageWidth, Item.ThumbnailImageHeight);
          break;
      }
    }    
    public void UpdateGroupItem(TDImageGroupItem Item) {
      // Dispatches to the size calculation for the group's type; a null group is ignored.
      if (Item == null) {
        return;
      }
      switch (Item.Type) {
        case TDImageGroupType.Column:
          SetGroupColumnSize(Item);
          break;
        case TDImageGroupType.List:
          SetGroupListSize(Item);
          break;
        case TDImageGroupType.Thumbnail:
          SetGroupThumbnailSize(Item);
          break;
      }        
    }
    public void UpdateGroupAll() {
      // Re-measures every group, for example after a style or size setting changed.
      foreach (TDImageGroupItem Item in this.MyItemList) {
        UpdateGroupItem(Item);
      }
    }
    public void UpdateSelectList() {
      // Rebuilds the selection list from the rows' Selected flags, for when callers set the flags
      // directly.
      this.MyRowSelectList.Clear();
      foreach (TDImageGroupItem Item in this.MyItemList) {
        if (Item.ItemList == null || Item.ItemList.Count == 0) {
          continue;
        }
        foreach (TDImageGroupRowItem RowItem in Item.ItemList) {
          if (RowItem.Selected) {
            this.MyRowSelectList.Add(RowItem);
          }
        }
      }
    }
    public void UpdateList() {
      // In the player view this does nothing. Otherwise sizes and the list index are recomputed,
      // and then OnResize runs so the scroll control can react to the new content size.
      if (this.MyPlayerShow) {
        return;
      }
      this.SetListSize();
      this.SetListIndex();
      this.OnResize();
    }
    #endregion
  }
  #endregion
}
