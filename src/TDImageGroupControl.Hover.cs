/*
 * Hit-testing, selection and overlay handling for a scrolling control that draws groups of rows in
 * Column, List or Thumbnail layout. GetHoverType stacks the heights of the visible groups from
 * MyGroupPosY to find the group under MyMouseLocation. It resolves the group header strip itself
 * and passes the body to the GetHover*Type method for that group's layout, which returns a hover
 * kind and fills ItemIndex and SubIndex through ref parameters. The hover methods also write
 * fields that persist between calls, such as MyTextHoverRect, MyToolLocation, MyGroupLocation and
 * MyThumbnailHoverIndexY, and GetHoverType reads MyTextHoverRect back to keep a text hover stable.
 * The player and preview start methods copy the current hover target into MyPlayer* fields, and
 * their close methods raise the close event with that copy before clearing it; the value editor
 * and tooltips are placed by adding MyDisplayRect to client coordinates.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Collections.Generic;

using TDDraw;
using TDMedia;

namespace TDDrawUser
{
    public partial class TDImageGroupControl : TDScrollControl
    {
        /// <summary>
        /// Sets Selected on every row from (BeginGroupIndex, BeginItemIndex) through
        /// (EndGroupIndex, EndItemIndex), both ends inclusive, in MyItemList order. For example,
        /// begin group 1 row 3 and end group 3 row 0 marks rows 3 onward of group 1, all of group 2
        /// and row 0 of group 3. Item indexes are used as given and are not clamped.
        /// </summary>
        protected void SetGroupSelected( bool Selected, int BeginGroupIndex, int EndGroupIndex, int BeginItemIndex, int EndItemIndex ) // internal
        {
            if ( BeginGroupIndex == EndGroupIndex ) // single group
            {
                // Both ends at -1 means there is no range, so nothing is touched.
                if ( BeginGroupIndex == -1 ) { return; }

                TDImageGroupItem RowGroupItem = MyItemList[ BeginGroupIndex ];
                // Within a single group both item bounds are inclusive.
                for ( int i = BeginItemIndex; i <= EndItemIndex; i++ )
                {
                    RowGroupItem.ItemList[ i ].Selected = Selected;
                }//i
            }//single group
            else //multi group
            {
                // A begin group of -1 skips this partial block, and the middle loop below then
                // starts at group 0, so the range runs from the very first group.
                if ( BeginGroupIndex != -1 )
                {
                    TDImageGroupItem ItemGroup = MyItemList[ BeginGroupIndex ];
                    for ( int i = BeginItemIndex; i < ItemGroup.ItemList.Count; i++ )
                    {
                        ItemGroup.ItemList[ i ].Selected = Selected;
                    }//i
                }

                // Groups strictly between the two ends are selected completely.
                if ( EndGroupIndex > BeginGroupIndex + 1 )
                {
                    for ( int i = BeginGroupIndex + 1; i < EndGroupIndex; i++ )
                    {
                        TDImageGroupItem ItemGroup = MyItemList[ i ];
                        for ( int j = 0; j < ItemGroup.ItemList.Count; j++ )
                        {
                            ItemGroup.ItemList[ j ].Selected = Selected;
                        }//j
                    }//i
                }

                // The end group is covered from its first row up to EndItemIndex inclusive.
                if ( EndGroupIndex != -1 )
                {
                    TDImageGroupItem ItemGroup = MyItemList[ EndGroupIndex ];
                    for ( int i = 0; i <= EndItemIndex; i++ )
                    {
                        ItemGroup.ItemList[ i ].Selected = Selected;
                    }//i
                }
            }//multi group
        }

        /// <summary>
        /// Stores the pending action in MyTimerAction and enables MyTimer with the given interval;
        /// a second call replaces the pending action.
        /// </summary>
        protected void SetTimerAction( TDImageGroupTimerAction Action, int Interval ) // internal
        {
            MyTimerAction = Action;
            MyTimer.Enabled = true;
            MyTimer.Interval = Interval;
        }

        // player //

        protected Boolean PlayerStart()
        {
            // The event needs a subscriber and a current hover target (group and row); otherwise
            // the player is not started.
            if ( PlayerEvent == null || MyGroupItem == null || MyRowItem == null ) { return false; }

            // The second argument is false when opening and true when closing. MyPlayerShow is
            // read right after the event, so its value after the handler returns decides whether
            // the player opens; if it is false the state becomes Close and no target is copied.
            PlayerEvent.Invoke( MyPreviewShow, false, MyGroupIndex, MyGroupItem, MyItemIndex, MyRowItem );
            if ( !MyPlayerShow )
            {
                MyPlayerState = TDImageGroupPlayerState.Close;
                return false;
            }

            MyPlayerItem = MyRowItem.PlayerItem;
            // The thumbnail is used only when the row has a player item and the preview is not
            // showing.
            MyPlayerUseThumbnail = ( MyPlayerItem != null && !MyPreviewShow );

            // The hover fields change as the mouse moves, so the target is copied here and kept
            // until PlayerClose.
            MyPlayerGroupIndex = MyGroupIndex;
            MyPlayerGroupItem = MyGroupItem;
            MyPlayerRowIndex = MyItemIndex;
            MyPlayerRowItem = MyRowItem;

            // The scroll range is reduced to zero and the resize handling runs again for the
            // player view.
            SetScrollMax( 0, 0 );
            OnResize( );
            return true;
        }

        /// <summary>
        /// Clears the player and preview flags before raising the close event, so the handler sees
        /// both as false. The stored group and row items must stay set until VisibleRowItem has
        /// centered that row in the list; they are nulled only afterwards.
        /// </summary>
        protected void PlayerClose()
        {
            MyPreviewShow = false;
            MyPlayerShow = false;
            // The close event receives the copied target, not the current hover target.
            if ( PlayerEvent != null ) { PlayerEvent.Invoke( MyPreviewShow, true, MyPlayerGroupIndex, MyPlayerGroupItem, MyPlayerRowIndex, MyPlayerRowItem ); }
            MyPlayerError = false;
            MyPlayerEnable = false;

            MyPlayerGroupIndex = -1;
            MyPlayerRowIndex = -1;
            MyPlayerItem = null;
            PlayerImage = null;

            // The list is updated before VisibleRowItem, so the row is centered against the
            // updated list.
            UpdateList( );

            VisibleRowItem( MyPlayerGroupItem, MyPlayerRowItem, TDVerticalAlignment.Center );

            MyPlayerGroupItem = null;
            MyPlayerRowItem = null;

            // The base DrawControl is called to redraw once the list view is back.
            base.DrawControl( );
        }

        // preview //

        protected Boolean PreviewStart()
        {
            // Same precondition as PlayerStart: a subscriber and a current group and row.
            if ( PreviewEvent == null || MyGroupItem == null || MyRowItem == null ) { return false; }

            // The preview rectangle is the client area minus MyPreviewPadding.
            MyPreviewRect.X = MyPreviewPadding.Left;
            MyPreviewRect.Y = MyPreviewPadding.Top;
            MyPreviewRect.Width = ClientWidth - MyPreviewPadding.Horizontal;
            MyPreviewRect.Height = ClientHeight - MyPreviewPadding.Vertical;

            // If the padded area is below the minimum size, the minimum wins and the rectangle is
            // centered, even if it then overhangs. Example: ClientWidth 300 with 20 px padding on
            // each side gives 260; a minimum of 400 sets Width 400 and X = (300 - 400) / 2 = -50.
            if ( MyPreviewRect.Width < MyPreviewMinimumSize.Width )
            {
                MyPreviewRect.Width = MyPreviewMinimumSize.Width;
                MyPreviewRect.X = ( ClientWidth - MyPreviewRect.Width ) / 2;
            }

            if ( MyPreviewRect.Height < MyPreviewMinimumSize.Height )
            {
                MyPreviewRect.Height = MyPreviewMinimumSize.Height;
                MyPreviewRect.Y = ( ClientHeight - MyPreviewRect.Height ) / 2;
            }

            // The first argument is false when opening and true when closing; the handler gets the
            // target size, not the position.
            PreviewEvent.Invoke( false, MyGroupIndex, MyGroupItem, MyItemIndex, MyRowItem, MyPreviewRect.Size );

            // The preview shares the MyPlayer* target fields with the player; PreviewClose resets
            // them.
            MyPlayerGroupIndex = MyGroupIndex;
            MyPlayerGroupItem = MyGroupItem;
            MyPlayerRowIndex = MyItemIndex;
            MyPlayerRowItem = MyRowItem;

            // MyPreviewShow is set only after the event, so the handler still sees the preview as
            // not shown.
            MyPreviewShow = true;

            return true;
        }

        /// <summary>
        /// The close event is raised first so the handler still gets the stored target, which is
        /// then cleared. MyPlayerShow is left unchanged, and no redraw is done here.
        /// </summary>
        protected void PreviewClose()
        {
            if ( PreviewEvent != null ) { PreviewEvent.Invoke( true, MyPlayerGroupIndex, MyPlayerGroupItem, MyPlayerRowIndex, MyPlayerRowItem, MyPreviewRect.Size ); }
            MyPreviewShow = false;
            MyPlayerError = false;
            MyPlayerEnable = false;

            MyPlayerGroupIndex = -1;
            MyPlayerGroupItem = null;
            MyPlayerRowIndex = -1;
            MyPlayerRowItem = null;

            PlayerImage = null;
        }

        // value control //

        protected void OpenValueControl( int PosX, int PosY, int Width, int Height, Padding TextPadding, TDValueArgs Args )
        {
            // The editor is not opened when it is taller than the client area or when the client
            // is narrower than 20 px; a width that is too large is reduced to the client width
            // instead.
            if ( Height > ClientHeight ) { return; }
            if ( 20 > ClientWidth ) { return; }
            if ( Width > ClientWidth ) { Width = ClientWidth; }

            // The editor is created once and reused, so its colors, handlers and hidden buttons
            // are set only here and the handlers are never attached twice.
            if ( MyValueControl == null )
            {
                MyValueControl = new TDValueControl( );
                MyValueControl.BackColor = MyTextEditBackColor;
                MyValueControl.BorderColor = MyTextEditBorderColor;
                MyValueControl.LostFocusEvent += ValueControl_LostFocus;
                MyValueControl.ChangedEvent += ValueControl_Changed;
                MyValueControl.PaintEvent += ValueControl_Paint;
                MyValueControl.SetButtonVisible( false, false, false, false, false );
            }

            // Border, padding, font and color are applied on every open, since they can differ
            // between text items.
            MyValueControl.BorderPadding = new Padding( MyBorderSize );
            MyValueControl.TextPadding = TextPadding;

            MyValueControl.Font = MyTextItem.Font;
            MyValueControl.TextColor = MyTextItem.Color;

            // Keeps the editor inside the client area horizontally. Example: ClientWidth 200,
            // Width 80 and PosX 150 gives PosX 120; negative positions become 0. PosY is only
            // clamped at 0.
            if ( PosX + Width > ClientWidth ) { PosX = ClientWidth - Width; }
            if ( PosX < 0 ) { PosX = 0; }
            if ( PosY < 0 ) { PosY = 0; }

            // The edited target is copied so it stays fixed while the hover target moves;
            // CloseValueControl treats MyEditTextItem as the sign that the editor is open.
            MyEditGroupItem = MyGroupItem;
            MyEditGroupIndex = MyGroupIndex;
            MyEditRowItem = MyRowItem;
            MyEditRowIndex = MyItemIndex;
            MyEditTextItem = MyTextItem;
            MyEditTextIndex = MyTextIndex;

            // The editor becomes a child only while open; CloseValueControl removes it again.
            MyChildList.Add( MyValueControl );

            // The bounds are client coordinates shifted by MyDisplayRect into device coordinates.
            MyValueControl.Message( TDDrawMessage.IgnoreDraw, MyDevice );
            MyValueControl.Message( TDDrawMessage.BoundsChanged, new Rectangle( MyDisplayRect.X + PosX, MyDisplayRect.Y + PosY, Width, Height ) );
            MyValueControl.SetValue( Args );
            // When a mouse button opened the editor, the stored mouse arguments are passed on with
            // the focus; MyMouseButton is then cleared so the same press is not handled again
            // here.
            if ( MyMouseButton == MouseButtons.None ) { MyValueControl.SetFocus( ); }
            else { MyValueControl.SetFocus( MyMouseEventArgs ); }

            MyMouseButton = MouseButtons.None;
        }

        protected void CloseValueControl()
        {
            // MyEditTextItem being null means the editor is not open, so repeat calls do nothing.
            // The edit index fields are not reset.
            if ( MyEditTextItem == null ) { return; }

            MyEditGroupItem = null;
            MyEditRowItem = null;
            MyEditTextItem = null;

            MyChildList.Remove( MyValueControl );

            // The editor leaves the child list first, then gets IgnoreDraw with a null device.
            MyValueControl.Message( TDDrawMessage.IgnoreDraw, null );

            // If the device still routes the mouse to the removed editor, it gets MouseLeave and
            // the mouse target is worked out again, so hover does not stay on a control that is
            // gone.
            if ( MyDevice.MouseControl == MyValueControl )
            {
                MyValueControl.Message( TDDrawMessage.MouseLeave, null );
                MyDevice.MouseControl = null;
                MyDevice.UpdateMouseMove( );
            }
        }

        // tip //

        protected void ShowTipText( string Text, Rectangle Rect )
        {
            // A null text or a missing tip item shows nothing. The client rectangle is shifted by
            // MyDisplayRect and turned into a screen point, and MyShowTipText records that a tip
            // was requested.
            if ( Text == null || MyTipItem == null ) { return; }

            MyTipItem.ScreenPoint = MyDevice.PointToScreen( MyDisplayRect.X + Rect.X, MyDisplayRect.Y + Rect.Y );
            MyTipItem.ScreenSize = Rect.Size;
            MyTipItem.Text = Text;

            TDTipWindow.ShowTip( MyTipItem, 1000 );
            MyShowTipText = true;
        }

        /// <summary>
        /// Same as the Rectangle overload, with the position and size passed separately.
        /// </summary>
        protected void ShowTipText( string Text, int PosX, int PosY, int Width, int Height )
        {
            if ( Text == null || MyTipItem == null ) { return; }

            MyTipItem.ScreenPoint = MyDevice.PointToScreen( MyDisplayRect.X + PosX, MyDisplayRect.Y + PosY );
            MyTipItem.ScreenSize = new Size( Width, Height );
            MyTipItem.Text = Text;

            TDTipWindow.ShowTip( MyTipItem, 1000 );
            MyShowTipText = true;
        }

        /// <summary>
        /// Chooses the tooltip for the hovered player button. Toggle buttons depend on state: while
        /// playing, PlayButton shows the Pause entry; once stopped, StopButton shows the Close
        /// entry; Mute, Repeat and Zoom switch between two entries by their flags.
        /// </summary>
        protected void ShowPlayerTipText()
        {
            string Text = null;
            switch ( MyHoverType )
            {
                case TDImageGroupHoverType.PlayButton:
                    if ( MyPlayerState == TDImageGroupPlayerState.Play ) { Text = MyLanguage[ TDDrawControlLanguage.ImageGroupButtonPause ]; }
                    else { Text = MyLanguage[ TDDrawControlLanguage.ImageGroupButtonPlay ]; }
                    break;
                case TDImageGroupHoverType.StopButton:
                    if ( MyPlayerState == TDImageGroupPlayerState.Stop ) { Text = MyLanguage[ TDDrawControlLanguage.ImageGroupButtonClose ]; }
                    else { Text = MyLanguage[ TDDrawControlLanguage.ImageGroupButtonStop ]; }
                    break;
                case TDImageGroupHoverType.PreviewButton: Text = MyLanguage[ TDDrawControlLanguage.ImageGroupButtonPreview ]; break;
                case TDImageGroupHoverType.PreviewStepButton: Text = MyLanguage[ TDDrawControlLanguage.ImageGroupButtonPreviewStep ]; break;
                case TDImageGroupHoverType.NextButton: Text = MyLanguage[ TDDrawControlLanguage.ImageGroupButtonNext ]; break;
                case TDImageGroupHoverType.NextStepButton: Text = MyLanguage[ TDDrawControlLanguage.ImageGroupButtonNextStep ]; break;
                case TDImageGroupHoverType.BackColorButton: Text = MyLanguage[ TDDrawControlLanguage.ImageGroupButtonColor ]; break;
                case TDImageGroupHoverType.VolumeMuteButton:
                    if ( MyPlayerMute ) { Text = MyLanguage[ TDDrawControlLanguage.ImageGroupButtonMuteOn ]; }
                    else { Text = MyLanguage[ TDDrawControlLanguage.ImageGroupButtonMuteOff ]; }
                    break;
                case TDImageGroupHoverType.VolumePosButton: Text = MyLanguage[ TDDrawControlLanguage.ImageGroupButtonVolumePos ]; break;
                case TDImageGroupHoverType.VolumeNegButton: Text = MyLanguage[ TDDrawControlLanguage.ImageGroupButtonVolumeNeg ]; break;
                case TDImageGroupHoverType.RepeatButton:
                    if ( MyPlayerRepeat ) { Text = MyLanguage[ TDDrawControlLanguage.ImageGroupButtonNoRepeat ]; }
                    else { Text = MyLanguage[ TDDrawControlLanguage.ImageGroupButtonRepeat ]; }
                    break;
                case TDImageGroupHoverType.ZoomButton:
                    if ( MyPlayerOrginalSize ) { Text = MyLanguage[ TDDrawControlLanguage.ImageGroupButtonNoOrginal ]; }
                    else { Text = MyLanguage[ TDDrawControlLanguage.ImageGroupButtonOrginal ]; }
                    break;
            }

            // Hover types not listed above leave Text null, so no tip is shown.
            if ( Text == null ) { return; }
            // The tip sits at the hovered player button, 5 px above the image strip and slider bar
            // at the bottom of the client area.
            ShowTipText( Text, MyPlayerButtonPosX, ClientHeight - MyPlayerImageStripHeight - MyPlayerSliderBarHeight - 5, MyPlayerButtonWidth, MyPlayerImageStripHeight );
        }

        // hover //

        protected TDImageGroupHoverType GetHoverColumnType( TDImageGroupItem Item, int PosX, int PosY, int MaxWidth, int MaxHeight, ref int ItemIndex, ref int SubIndex )
        {
            // Column layout: finds a column resize edge, the header tool row, the select strip, a
            // text cell or a plain row. SubIndex returns the column and ItemIndex the row.
            int MousePosX = MyMouseLocation.X;
            int MousePosY = MyMouseLocation.Y;

            // The first column starts at the scrolled PosX, which is negative when scrolled, plus
            // the group indent.
            int ColumnPosX = PosX + MyGroupPosX;
            TDImageGroupColumnItem ColumnTool = null;

            int ColumnWidth = Item.ColumnToolWidth;

            // Past the right end of all columns, the 5 px just beyond it resize the last column if
            // it is sizeable; otherwise SubIndex goes back to -1 and the result is Nothing.
            if ( ColumnPosX + ColumnWidth <= MousePosX )
            {
                if ( ColumnPosX + ColumnWidth + 5 > MousePosX ) // resize
                {
                    SubIndex = Item.ColumnToolArray.Length - 1;
                    if ( Item.ColumnToolArray[ SubIndex ].Sizeable ) { return TDImageGroupHoverType.ToolColumnSize; }

                    SubIndex = -1;
                }

                return TDImageGroupHoverType.Nothing;
            }

            // Walks the columns, keeping ColumnPosX at each right edge. Example: indent 20, widths
            // 100 and 80, MyColumnSizeDistance 4 gives edges 120 and 200. Mouse at 118 or 122 is
            // within 4 px of 120, so column 0 is resized. Mouse at 150 stops at column 1 with
            // SubIndex 1.
            for ( int i = 0; i < Item.ColumnToolArray.Length; i++ ) // width
            {
                ColumnTool = Item.ColumnToolArray[ i ];
                ColumnPosX += ColumnTool.Width;

                if ( ColumnPosX > MousePosX )
                {
                    SubIndex = i;
                    if ( ColumnTool.Sizeable && ( ColumnPosX - MyColumnSizeDistance < MousePosX ) ) // resize
                    {
                        return TDImageGroupHoverType.ToolColumnSize;
                    }
                    break;
                }
                else if ( ColumnTool.Sizeable && ( ColumnPosX + MyColumnSizeDistance > MousePosX ) ) // resize
                {
                    SubIndex = i;
                    return TDImageGroupHoverType.ToolColumnSize;
                }
            }

            // Skips the group header; the caller passes the top of the group.
            PosY += MyGroupHeight;

            if ( Item.IsColumnToolVisible )
            {
                if ( PosY + MyToolHeight > MousePosY )
                {
                    // When the mouse is left of the first column, the loop stops at column 0, so
                    // this test covers the button area before the columns.
                    if ( PosX + MyGroupPosX > MousePosX ) { return TDImageGroupHoverType.Nothing; } // buttons
                    if ( ColumnTool.Sortable ) { return TDImageGroupHoverType.ToolColumnSort; } // sort

                    return TDImageGroupHoverType.ToolColumn;
                }

                PosY += MyToolHeight;
            }

            // The row index comes from integer division by the row height. Example: mouse 95, PosY
            // 45, height 20 gives row 2.
            ItemIndex = ( MousePosY - PosY ) / Item.ColumnItemHeight;

            // The strip at the left of the group holds MyMoveRegionWidth and then
            // MySelectRegionWidth, measured from PosX without the indent. With multi-select only
            // the move part gives Move; with single select the whole strip gives Move when moving
            // is allowed.
            if ( PosX + MyMoveRegionWidth + MySelectRegionWidth > MousePosX ) // selectable
            {
                if ( MyMultiSelectable )
                {
                    if ( PosX + MyMoveRegionWidth > MousePosX && MyMoveSelectable ) { return TDImageGroupHoverType.Move; }

                    return TDImageGroupHoverType.MultiSelect;
                }
                if ( MySelectable )
                {
                    if ( MyMoveSelectable ) { return TDImageGroupHoverType.Move; }

                    return TDImageGroupHoverType.Select;
                }

                return TDImageGroupHoverType.Nothing;
            }

            // ColumnPosX is still the right edge of the found column here, so subtracting its
            // width gives the left edge of the text hover rectangle.
            if ( ColumnTool.ItemTextIndex >= 0 )
            {
                TDImageGroupTextItem TextItem = Item.ItemList[ ItemIndex ].TextArray[ ColumnTool.ItemTextIndex ];

                if ( TextItem != null )
                {
                    MyTextHoverRect.X = ColumnPosX - ColumnTool.Width;
                    MyTextHoverRect.Y = PosY + ItemIndex * Item.ColumnItemHeight;
                    MyTextHoverRect.Width = TextItem.Width + MyColumnTextHorizontal;
                    MyTextHoverRect.Height = Item.ColumnItemHeight;
                    if ( !TextItem.Editable ) { return TDImageGroupHoverType.ItemText; }

                    return TDImageGroupHoverType.ItemTextEdit;
                }
            }

            // Cells without text hits give ItemClick for clickable columns and Item for the rest.
            if ( ColumnTool.Clickable )
            {
                return TDImageGroupHoverType.ItemClick;
            }

            return TDImageGroupHoverType.Item;
        }

        protected TDImageGroupHoverType GetHoverListType( TDImageGroupItem Item, int PosX, int PosY, int MaxWidth, int MaxHeight, ref int ItemIndex, ref int SubIndex )
        {
            // List layout: tries the group tool bar, the select strip, the preview and open
            // buttons on the image, and the text lines beside it. SubIndex returns the tool index
            // or the TextArray slot.
            int MousePosX = MyMouseLocation.X;
            int MousePosY = MyMouseLocation.Y;
            int ToolPosX, ToolPosY, ToolWidth, SliderPosX;
            TDImageGroupToolItem ListTool;

            // The tool bar stays visible: when the group top scrolls above the client, ToolPosY is
            // clamped to 0, but never below the group bottom. Example: PosY -100, header 30, tool
            // 24 gives -70, clamped to 0.
            if ( Item.IsListToolVisible ) // tool
            {
                ToolPosY = PosY + MyGroupHeight;

                if ( ToolPosY < 0 ) { ToolPosY = 0; }
                if ( ToolPosY + MyToolHeight > PosY + Item.Height ) { ToolPosY = PosY + Item.Height - MyToolHeight; }

                if ( ToolPosY + MyToolHeight > MousePosY ) // behind tool
                {
                    // If the bar fits, it stays at the indent regardless of horizontal scroll.
                    // Otherwise it follows the scroll but not past the right edge. Example:
                    // MaxWidth 400, ToolWidth 500, indent 20, PosX -150 gives -130, clamped to
                    // -100.
                    ToolPosX = MyGroupPosX;
                    ToolWidth = Item.ListToolWidth;
                    if ( MyGroupPosX + ToolWidth > MaxWidth ) // behind
                    {
                        ToolPosX = PosX + MyGroupPosX;
                        if ( ToolPosX < MaxWidth - ToolWidth ) { ToolPosX = MaxWidth - ToolWidth; }
                    }

                    if ( ToolPosX > MousePosX || ( ToolPosX + ToolWidth ) <= MousePosX ){ return TDImageGroupHoverType.Nothing; }

                    // ToolPosX moves right by each tool width; on a hit it is moved back to the
                    // left edge of that tool.
                    for ( int i = 0; i < Item.ListToolArray.Length; i++ )
                    {
                        ListTool = Item.ListToolArray[ i ];
                        ToolPosX += ListTool.Width;

                        if ( ToolPosX > MousePosX ) // find
                        {
                            SubIndex = i;
                            ToolPosX -= ListTool.Width;

                            switch ( ListTool.Type )
                            {
                                case TDImageGroupToolType.Nothing: return TDImageGroupHoverType.Tool;

                                // The tool location is recorded even for a disabled button, which
                                // reports Nothing.
                                case TDImageGroupToolType.Button:
                                    MyToolLocation.X = ToolPosX;
                                    MyToolLocation.Y = ToolPosY;
                                    if ( !ListTool.Enabled ) { return TDImageGroupHoverType.Nothing; }
                                    return TDImageGroupHoverType.ToolButton;

                                case TDImageGroupToolType.Slider:
                                    MyToolLocation.X = ToolPosX;
                                    MyToolLocation.Y = ToolPosY;
                                    // The knob starts at the tool left edge plus the slider
                                    // padding plus the offset GetToolSliderPosX gives for the
                                    // current value. MyToolSliderSize pixels from there are the
                                    // knob; the rest of the tool is the bar.
                                    SliderPosX = ToolPosX + MyToolSliderPadding.Left + GetToolSliderPosX( ListTool, ListTool.Value );
                                    if ( SliderPosX <= MousePosX && SliderPosX + MyToolSliderSize > MousePosX ) { return TDImageGroupHoverType.ToolSlider; }
                                    return TDImageGroupHoverType.ToolSliderBar;
                            }
                        }
                    }//i
                }

                // The mouse is below the tool bar, so the rows start one tool height lower.
                PosY += MyToolHeight;
            }

            // A group with no items has nothing below its header and tool bar to hit.
            if ( !Item.HasItem ) { return TDImageGroupHoverType.Nothing; } // nothing

            PosY += MyGroupHeight;

            int ItemPosX = PosX + MyGroupPosX;
            int ItemPosY;
            int ItemWidth = Item.ListItemWidth;
            int ItemHeight = Item.ListItemHeight;

            // Right of the row width is empty space.
            if ( ItemPosX + ItemWidth <= MousePosX ) { return TDImageGroupHoverType.Nothing; } // nothing

            // Rows outside the list report Nothing with ItemIndex set back to -1.
            ItemIndex = ( MousePosY - PosY ) / ItemHeight;
            if ( ItemIndex < 0 || ItemIndex >= Item.ItemList.Count ) // empty
            {
                ItemIndex = -1;
                return TDImageGroupHoverType.Nothing;
            }

            // Left of the indented row is the select strip, with the same move and select rules as
            // the column layout.
            if ( ItemPosX > MousePosX ) // selectable
            {
                if ( MyMultiSelectable )
                {
                    if ( PosX + MyMoveRegionWidth > MousePosX && MyMoveSelectable ) { return TDImageGroupHoverType.Move; }

                    return TDImageGroupHoverType.MultiSelect;
                }
                if ( MySelectable )
                {
                    if ( MyMoveSelectable ) { return TDImageGroupHoverType.Move; }

                    return TDImageGroupHoverType.Select;
                }

                return TDImageGroupHoverType.Nothing;
            }

            ItemPosY = PosY + ItemIndex * ItemHeight;

            TDImageGroupRowItem RowItem = Item.ItemList[ ItemIndex ];
            int PreviewPosX, PreviewPosY;
            
            // The preview button is a MyControlImageStripSize box at the bottom left of the image,
            // checked only when the row has an image in ListImageIndex.
            if ( Item.UsePreview && RowItem.ImageArray[ Item.ListImageIndex ] != null ) // preview
            {
                PreviewPosX = ItemPosX + MyListPreviewButtonLeft;
                PreviewPosY = ItemPosY + ItemHeight - MyListPreviewButtonBottom - MyControlImageStripSize.Height;

                if ( PreviewPosX <= MousePosX && PreviewPosX + MyControlImageStripSize.Width > MousePosX && // real
                     PreviewPosY <= MousePosY && PreviewPosY + MyControlImageStripSize.Height > MousePosY )
                {
                    return TDImageGroupHoverType.ItemButtonPreview;
                }
            }

            int OpenPosX, OpenPosY;

            if ( Item.UseOpen ) // open
            {
                // The open button is aligned to the bottom right of the padded image area.
                OpenPosX = ItemPosX + Item.ListImageWidth + MyListImagePadding.Horizontal - MyListOpenButtonRight - MyControlImageStripSize.Width;
                OpenPosY = ItemPosY + ItemHeight - MyListOpenButtonBottom - MyControlImageStripSize.Height;

                if ( OpenPosX <= MousePosX && OpenPosX + MyControlImageStripSize.Width > MousePosX && // open button
                     OpenPosY <= MousePosY && OpenPosY + MyControlImageStripSize.Height > MousePosY )
                {
                    return TDImageGroupHoverType.ItemButtonOpen;
                }
            }

            // The text block starts after the image, its padding and the left text padding.
            ItemPosX += Item.ListImageWidth + MyListImagePadding.Horizontal + MyListTextPadding.Left;
            ItemPosY += MyListTextPadding.Top;

            if ( ItemPosX > MousePosX ) { return TDImageGroupHoverType.Item; } // behind text
            // Above or below the padded text band is still the row, not a text line.
            if ( ItemPosY > MousePosY || ( ItemPosY + ItemHeight - MyListTextPadding.Vertical ) <= MousePosY ) { return TDImageGroupHoverType.Item; }

            int ItemTextHeight = Item.ListTextHeight + MyListTextDistanceY;

            SubIndex = ( MousePosY - ItemPosY ) / ItemTextHeight;
            if ( SubIndex < 0 || SubIndex >= Item.ListTextCount ) // empty text
            {
                SubIndex = -1;
                return TDImageGroupHoverType.Item;
            }

            SubIndex = SubIndex + Item.ListTextIndex;
            TDImageGroupTextItem TextItem = RowItem.TextArray[ SubIndex ];
            if ( TextItem != null )
            {
                // Right of the measured text, or in the gap under its line, counts as the row.
                if ( ItemPosX + TextItem.Width + MyListTextHorizontal <= MousePosX ) { return TDImageGroupHoverType.Item; } // behind text
                ItemPosY += ( SubIndex - Item.ListTextIndex ) * ItemTextHeight;
                if ( ItemPosY + ItemTextHeight - MyListTextDistanceY <= MousePosY ) { return TDImageGroupHoverType.Item; }

                // This rectangle lets GetHoverType keep this text hover while the mouse stays
                // inside it.
                MyTextHoverRect.X = ItemPosX;
                MyTextHoverRect.Y = ItemPosY;
                MyTextHoverRect.Width = TextItem.Width + MyListTextHorizontal;
                MyTextHoverRect.Height = Item.ListTextHeight;
                if ( !TextItem.Editable ) { return TDImageGroupHoverType.ItemText; }

                return TDImageGroupHoverType.ItemTextEdit;
            }

            return TDImageGroupHoverType.Item; // text
        }

        protected TDImageGroupHoverType GetHoverThumbnailType( TDImageGroupItem Item, int PosX, int PosY, int MaxWidth, int MaxHeight, ref int ItemIndex, ref int SubIndex )
        {
            // Thumbnail layout: same tool bar rules as the list layout, then a grid of cells, each
            // with a title, a preview button and an open button.
            int MousePosX = MyMouseLocation.X;
            int MousePosY = MyMouseLocation.Y;
            int ToolPosX, ToolPosY, ToolWidth, SliderPosX;
            TDImageGroupToolItem ThumbnailTool;

            // Unlike the list layout, tool types not listed here return Tool.
            if ( Item.IsThumbnailToolVisible ) // tool
            {
                ToolPosY = PosY + MyGroupHeight;

                if ( ToolPosY < 0 ) { ToolPosY = 0; }
                if ( ToolPosY + MyToolHeight > PosY + Item.Height ) { ToolPosY = PosY + Item.Height - MyToolHeight; }

                if ( ToolPosY + MyToolHeight > MousePosY ) // behind tool
                {
                    ToolPosX = MyGroupPosX;
                    ToolWidth = Item.ThumbnailToolWidth;
                    if ( MyGroupPosX + ToolWidth > MaxWidth ) // behind
                    {
                        ToolPosX = PosX + MyGroupPosX;
                        if ( ToolPosX < MaxWidth - ToolWidth ) { ToolPosX = MaxWidth - ToolWidth; }
                    }

                    if ( ToolPosX > MousePosX || ( ToolPosX + ToolWidth ) <= MousePosX ) { return TDImageGroupHoverType.Nothing; }

                    for ( int i = 0; i < Item.ThumbnailToolArray.Length; i++ )
                    {
                        ThumbnailTool = Item.ThumbnailToolArray[ i ];
                        ToolPosX += ThumbnailTool.Width;

                        if ( ToolPosX > MousePosX ) // find
                        {
                            SubIndex = i;
                            ToolPosX -= ThumbnailTool.Width;

                            switch ( ThumbnailTool.Type )
                            {
                                case TDImageGroupToolType.Nothing: return TDImageGroupHoverType.Tool;

                                case TDImageGroupToolType.Button:
                                    MyToolLocation.X = ToolPosX;
                                    MyToolLocation.Y = ToolPosY;
                                    if ( !ThumbnailTool.Enabled ) { return TDImageGroupHoverType.Nothing; }
                                    return TDImageGroupHoverType.ToolButton;

                                case TDImageGroupToolType.Slider:
                                    MyToolLocation.X = ToolPosX;
                                    MyToolLocation.Y = ToolPosY;
                                    SliderPosX = ToolPosX + MyToolSliderPadding.Left + GetToolSliderPosX( ThumbnailTool, ThumbnailTool.Value );
                                    if ( SliderPosX <= MousePosX && SliderPosX + MyToolSliderSize > MousePosX ) { return TDImageGroupHoverType.ToolSlider; }
                                    return TDImageGroupHoverType.ToolSliderBar;

                                default: return TDImageGroupHoverType.Tool;
                            }
                        }
                    }//i
                }

                PosY += MyToolHeight;
            }

            if ( !Item.HasItem ) { return TDImageGroupHoverType.Nothing; } // nothing

            PosY += MyGroupHeight;

            // A cell is the thumbnail image plus its padding in both directions.
            int ItemWidth = MyThumbnailImagePadding.Horizontal + Item.ThumbnailImageWidth;
            int ItemHeight = MyThumbnailImagePadding.Vertical + Item.ThumbnailImageHeight;
            int ItemIndexX;
            // Rows past ThumbnailImageCountY are Nothing.
            int ItemIndexY = ( MousePosY - PosY ) / ItemHeight;
            int ItemCountX = Item.ThumbnailImageCountX;
            int ItemCountY = Item.ThumbnailImageCountY;
            if ( ItemIndexY < 0 || ItemIndexY >= ItemCountY ) { return TDImageGroupHoverType.Nothing; } // nothing

            // Left of the grid only multi-select offers a strip. SubIndex carries the grid row,
            // MyThumbnailHoverIndexY records it, and the move part gives Move. Without
            // multi-select the result is Nothing.
            if ( PosX + MyGroupPosX > MousePosX ) // selectable
            {
                SubIndex = ItemIndexY;
                if ( MyMultiSelectable )
                {
                    MyThumbnailHoverIndexY = ItemIndexY;

                    if ( PosX + MyMoveRegionWidth > MousePosX && MyMoveSelectable ) { return TDImageGroupHoverType.Move; }

                    return TDImageGroupHoverType.MultiSelect;
                }

                return TDImageGroupHoverType.Nothing;
            }

            int ItemPosX, ItemOffsetX;

            // With several rows and columns the columns are spread over the width: each slot is
            // (MaxWidth - indent) / ItemCountX and the cell is centered in it. Example: MaxWidth
            // 820, indent 20, 4 columns, cell 150 gives slot 200 and cells starting 25 px into
            // each slot; mouse 530 gives column 2 and offset 85.
            if ( ItemCountY > 1 )
            {
                if ( ItemCountX > 1 ) // compression
                {
                    ItemIndexX = ( MousePosX - ( PosX + MyGroupPosX ) ) / ( ( MaxWidth - MyGroupPosX ) / ItemCountX );
                    ItemPosX = PosX + MyGroupPosX + ( ( MaxWidth - MyGroupPosX ) / ItemCountX - ItemWidth ) / 2;

                    ItemOffsetX = MousePosX - ( ItemPosX + ( MaxWidth - MyGroupPosX ) * ItemIndexX / ItemCountX );
                }
                else
                {
                    // With one column over several rows, cells are packed from the left at a fixed
                    // ItemWidth pitch.
                    ItemIndexX = ( MousePosX - ( PosX + MyGroupPosX ) ) / ItemWidth;

                    // This offset includes PosX, like the index above, so it follows the
                    // horizontal scroll.
                    ItemOffsetX = MousePosX - ( PosX + MyGroupPosX + ItemIndexX * ItemWidth );
                }
            }
            else
            {
                // A single row is packed from the left the same way.
                ItemIndexX = ( MousePosX - ( PosX + MyGroupPosX ) ) / ItemWidth;

                ItemOffsetX = MousePosX - ( PosX + MyGroupPosX + ItemIndexX * ItemWidth );
            }

            // Rejects columns outside the grid, slots past the last item of a partial last row,
            // and the gaps between spread-out cells, where the offset is negative or wider than
            // the cell.
            if ( ItemIndexX < 0 || ItemIndexX >= ItemCountX ) { return TDImageGroupHoverType.Nothing; } // nothing
            if ( ( ItemIndexX + ItemIndexY * ItemCountX ) >= Item.ItemList.Count ) { return TDImageGroupHoverType.Nothing; }
            if ( ItemOffsetX < 0 || ItemOffsetX >= ItemWidth ) { return TDImageGroupHoverType.Nothing; }

            int ItemOffsetY = MousePosY - ( PosY + ItemIndexY * ItemHeight );
            if ( ItemOffsetY < 0 || ItemOffsetY >= ItemHeight ) { return TDImageGroupHoverType.Nothing; } // nothing

            // Items fill the grid row by row.
            ItemIndex = ItemIndexX + ItemIndexY * ItemCountX;

            TDImageGroupRowItem RowItem = Item.ItemList[ ItemIndex ];

            // The title hit area starts at the text padding inside the cell; its width is clipped
            // to the cell minus the horizontal text padding.
            if ( Item.UseTitle && Item.ThumbnailTextIndex >= 0 )
            {
                TDImageGroupTextItem TextItem = RowItem.TextArray[ Item.ThumbnailTextIndex ];

                if ( TextItem != null )
                {
                    int TextWidth = TextItem.Width + MyThumbnailTextHorizontal;
                    int TextHeight = Item.ThumbnailTextHeight;

                    if ( TextWidth > ( ItemWidth - MyThumbnailTextPadding.Horizontal ) ) { TextWidth = ItemWidth - MyThumbnailTextPadding.Horizontal; }

                    if ( ( MyThumbnailTextPadding.Left <= ItemOffsetX && ItemOffsetX < ( MyThumbnailTextPadding.Left + TextWidth ) ) &&
                         ( MyThumbnailTextPadding.Top <= ItemOffsetY && ItemOffsetY < ( MyThumbnailTextPadding.Top + TextHeight ) ) )
                    {
                        SubIndex = Item.ThumbnailTextIndex;

                        // Mouse minus offset gives the cell origin, so the rectangle is in client
                        // coordinates like in the other layouts.
                        MyTextHoverRect.X = MyThumbnailTextPadding.Left + MousePosX - ItemOffsetX;
                        MyTextHoverRect.Y = MyThumbnailTextPadding.Top + MousePosY - ItemOffsetY;
                        MyTextHoverRect.Width = TextItem.Width + MyThumbnailTextHorizontal;
                        MyTextHoverRect.Height = Item.ThumbnailTextHeight;
                        if ( !TextItem.Editable ) { return TDImageGroupHoverType.ItemText; }

                        return TDImageGroupHoverType.ItemTextEdit;
                    }
                }
            }

            // position
            int PreviewPosY;
            // The preview button is at the bottom left inside the cell, shown only when the row
            // has an image in ThumbnailImageIndex.
            if ( Item.UsePreview && Item.ThumbnailImageIndex >= 0 && RowItem.ImageArray[ Item.ThumbnailImageIndex ] != null ) // preview
            {
                PreviewPosY = ItemHeight - MyThumbnailPreviewButtonBottom - MyControlImageStripSize.Height;

                if ( ( MyThumbnailPreviewButtonLeft <= ItemOffsetX && ItemOffsetX < ( MyThumbnailPreviewButtonLeft + MyControlImageStripSize.Width ) )&&
                     ( PreviewPosY <= ItemOffsetY && ItemOffsetY < ( ItemHeight - MyThumbnailPreviewButtonBottom ) ) )
                {
                    return TDImageGroupHoverType.ItemButtonPreview;
                }
            }

            int OpenPosX, OpenPosY;
            if ( Item.UseOpen ) // open
            {
                // The open button is at the bottom right inside the cell.
                OpenPosX = ItemWidth - MyThumbnailOpenButtonRight - MyControlImageStripSize.Width;
                OpenPosY = ItemHeight - MyThumbnailOpenButtonBottom - MyControlImageStripSize.Height;

                if ( ( OpenPosX <= ItemOffsetX && ItemOffsetX < ( ItemWidth - MyThumbnailOpenButtonRight ) ) &&
                     ( OpenPosY <= ItemOffsetY && ItemOffsetY < ( ItemHeight - MyThumbnailOpenButtonBottom ) ) )
                {
                    return TDImageGroupHoverType.ItemButtonOpen;
                }
            }

            return TDImageGroupHoverType.Item;
        }

        /// <summary>
        /// Returns what lies under MyMouseLocation. The ref indexes are written only for the parts
        /// that are found, so callers must set them first. MyThumbnailHoverIndexY is reset to -1 on
        /// every call.
        /// </summary>
        protected TDImageGroupHoverType GetHoverType( ref int GroupIndex, ref int ItemIndex, ref int SubIndex )
        {
            if ( MyItemList.Count == 0 ) { return TDImageGroupHoverType.Nothing; } // empty

            int MousePosX = MyMouseLocation.X;
            int MousePosY = MyMouseLocation.Y;

            // PosX is the negative horizontal scroll, the left edge of the content in client
            // coordinates.
            int PosX = -ScrollPosX;
            int PosY;

            int MaxWidth = ClientWidth;
            int MaxHeight = ClientHeight;

            MyThumbnailHoverIndexY = -1;

            // When the client is over twice the button height, the left strip gets page buttons:
            // the top one shows while the first visible group is expanded and scrolled down, the
            // bottom one while the last visible group is expanded and more lies below.
            // MyGroupEndIndex is exclusive.
            if ( MousePosX < MyPageButtonSize.Width && MaxHeight > MyPageButtonSize.Height * 2 ) // page button
            {
                PosY = ScrollPosY;

                TDImageGroupItem BeginItemGroup = MyItemList[ MyGroupBeginIndex ];
                if ( BeginItemGroup.Expanded && PosY > 0 && MousePosY < MyPageButtonSize.Height ) { return TDImageGroupHoverType.ButtonPageUp; }

                TDImageGroupItem EndItemGroup = MyItemList[ MyGroupEndIndex - 1 ];
                if ( EndItemGroup.Expanded && PosY + MaxHeight < ScrollMaxY && MousePosY >= ( MaxHeight - MyPageButtonSize.Height ) ) { return TDImageGroupHoverType.ButtonPageDown; }
            }

            // While a text item is hovered and the mouse stays inside MyTextHoverRect, the last
            // result and indexes are returned unchanged without a new hit test.
            if ( MyTextItem != null )
            {
                if ( MousePosX >= MyTextHoverRect.X && MousePosX < MyTextHoverRect.Right &&
                     MousePosY >= MyTextHoverRect.Y && MousePosY < MyTextHoverRect.Bottom )
                {
                    GroupIndex = MyGroupIndex;
                    ItemIndex = MyItemIndex;
                    SubIndex = MySubIndex;

                    return MyHoverType;
                }
            }

            // The groups are walked from MyGroupPosY by height; the first group whose bottom is
            // below the mouse holds it.
            PosY = MyGroupPosY;

            for ( int i = MyGroupBeginIndex; i < MyGroupEndIndex; i++ )
            {
                TDImageGroupItem ItemGroup = MyItemList[ i ];
                PosY += ItemGroup.Height;
                if ( PosY > MousePosY )
                {
                    GroupIndex = i;

                    int GroupPosY = PosY - ItemGroup.Height;
                    // The header runs left to right: expand button, tool expand button, text, then
                    // buttons for Column, List and Thumbnail if the group uses them. It moves left
                    // to fit the client but not below 0. Example: MaxWidth 300, MyGroupWidth 120,
                    // text 250 gives -70, clamped to 0.
                    if ( ( GroupPosY + MyGroupHeight ) > MousePosY ) // group
                    {
                        int GroupPosX = PosX + MyGroupPosX;
                        int TextWidth = ItemGroup.TextWidth + MyGroupTextPadding.Horizontal;

                        if ( GroupPosX + MyGroupWidth + TextWidth > MaxWidth ) { GroupPosX = MaxWidth - MyGroupWidth - TextWidth; }
                        if ( GroupPosX < 0 ) { GroupPosX = 0; }
                        if ( GroupPosX > MousePosX ) { return TDImageGroupHoverType.Group; } // left nothing

                        if ( ( GroupPosX + MyGroupButtonWidth ) > MousePosX )
                        {
                            MyGroupLocation.X = GroupPosX;
                            MyGroupLocation.Y = GroupPosY;
                            // Expand buttons of a group with no items count as the plain header.
                            if ( !ItemGroup.HasItem ) { return TDImageGroupHoverType.Group; }

                            return TDImageGroupHoverType.ButtonExpanded;
                        }
                        else { GroupPosX += MyGroupButtonWidth; }

                        if ( ( GroupPosX + MyGroupButtonWidth ) > MousePosX )
                        {
                            MyGroupLocation.X = GroupPosX;
                            MyGroupLocation.Y = GroupPosY;
                            if ( !ItemGroup.HasItem ) { return TDImageGroupHoverType.Group; }

                            return TDImageGroupHoverType.ButtonToolExpanded;
                        }
                        else { GroupPosX += MyGroupButtonWidth; }

                        // The text is clipped to the width left after MyGroupWidth, never below 0.
                        if ( MyGroupWidth + TextWidth > MaxWidth ) { TextWidth = MaxWidth - MyGroupWidth; }
                        if ( TextWidth < 0 ) { TextWidth = 0; }
                        if ( ( GroupPosX + TextWidth ) > MousePosX )
                        {
                            MyGroupLocation.X = GroupPosX;
                            MyGroupLocation.Y = GroupPosY;

                            return TDImageGroupHoverType.GroupText;
                        }
                        else { GroupPosX += TextWidth; }

                        if ( ItemGroup.UseColumn )
                        {
                            if ( ( GroupPosX + MyGroupButtonWidth ) > MousePosX )
                            {
                                MyGroupLocation.X = GroupPosX;
                                MyGroupLocation.Y = GroupPosY;

                                return TDImageGroupHoverType.ButtonColumn;
                            }
                            else { GroupPosX += MyGroupButtonWidth; }
                        }

                        if ( ItemGroup.UseList )
                        {
                            if ( ( GroupPosX + MyGroupButtonWidth ) > MousePosX )
                            {
                                MyGroupLocation.X = GroupPosX;
                                MyGroupLocation.Y = GroupPosY;

                                return TDImageGroupHoverType.ButtonList;
                            }
                            else { GroupPosX += MyGroupButtonWidth; }
                        }

                        if ( ItemGroup.UseThumbnail )
                        {
                            if ( ( GroupPosX + MyGroupButtonWidth ) > MousePosX )
                            {
                                MyGroupLocation.X = GroupPosX;
                                MyGroupLocation.Y = GroupPosY;

                                return TDImageGroupHoverType.ButtonThumbnail;
                            }
                            else { GroupPosX += MyGroupButtonWidth; }
                        }

                        return TDImageGroupHoverType.Group; //  not find
                    }

                    // The body methods get the group top and add the header height themselves.
                    switch ( ItemGroup.Type )
                    {
                        case TDImageGroupType.Column:
                            return GetHoverColumnType( ItemGroup, PosX, GroupPosY, MaxWidth, MaxHeight, ref ItemIndex, ref SubIndex );

                        case TDImageGroupType.List:
                            return GetHoverListType( ItemGroup, PosX, GroupPosY, MaxWidth, MaxHeight, ref ItemIndex, ref SubIndex );

                        case TDImageGroupType.Thumbnail:
                            return GetHoverThumbnailType( ItemGroup, PosX, GroupPosY, MaxWidth, MaxHeight, ref ItemIndex, ref SubIndex );
                    }
                }
            }

            // The mouse is below the last visible group.
            return TDImageGroupHoverType.Nothing;
        }
    }
}
