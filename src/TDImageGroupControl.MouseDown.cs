/*
 * Draws the media player overlay and turns a mouse press on the image group control into the
 * matching selection, layout, tool or editing action. DrawPlayer paints the background, image,
 * optional texts and a centered toolbar; each toolbar helper returns the width it used, and that
 * width advances the x position for the next element. MouseDownGroup routes a press by MyHoverType
 * to one of the MouseDown handlers. The handlers read the hover state left by earlier hit testing
 * (MyGroupItem, MyRowItem, MyToolItem, MyThumbnailHoverIndexY and the mouse location) and record
 * reference positions for the drag that may follow. Most handlers raise a Begin event so
 * subscribers can react or take over.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.Xml.Serialization;
using System.IO.Compression;
using TDDraw;
using TDMedia;

namespace TDDrawUser
{
	public partial class TDImageGroupControl : TDScrollControl
	{
		#region 그리기

		/// <summary>
		/// Paints the whole player view. When MyPlayerHide is set, it stops after the image, so no
		/// texts or toolbar are drawn.
		/// </summary>
		protected void DrawPlayer()
		{
			// The background color comes from the palette at MyPlayerColorIndex, which the color
			// button further down cycles through.
			FillBackground(MyPlayerBackColorArray[MyPlayerColorIndex]);

			Int32 imageareawidth = ClientWidth;
			Int32 imageareaheight = ClientHeight;

			// Player을 그린다.
			DrawPlayerImage(imageareawidth);

			if (MyPlayerHide)
				return;

			// 오디오 텍스트를 그린다.
			if (MyPlayerUseAudioText)
				DrawPlayerAudioText(imageareawidth, imageareaheight);

			// 제목을 그린다.
			DrawPlayerTitle(imageareawidth);

			// Centers the toolbar horizontally and places it above the image strip, the slider bar
			// and a gap. For example, a client width of 800 and a bar width of 400 put the left
			// edge at 200.
			Int32 barposx = (imageareawidth - MyPlayerBarWidth) / 2;
			Int32 barposy = ClientHeight - MyPlayerImageStripHeight - MyPlayerSliderBarHeight - MyPlayerToolBarDistance;

			// Each draw call returns the width it used, and adding it to barposx places the next
			// element right after it. The third argument 0 here and 1 on the closing border select
			// the two ends.
			barposx += DrawPlayerBorder(barposx, barposy, 0);
			// MyPlayerHideIndex hides button groups step by step. Volume needs it below 4, preview
			// and next below 3, the step buttons below 2, and repeat and color below 1.
			if (MyPlayerHideIndex < 2)
			{
				// The step buttons are active only while playback is paused. When steps are off,
				// they are still drawn disabled so the bar layout does not shift.
				if (MyPlayerUseStep)
				{
					barposx += DrawPlayerButton(MyPlayerEnable && MyPlayerState == TDImageGroupPlayerState.Pause, TDImageGroupHoverType.PreviewStepButton, barposx, barposy, 3);
				}
				else
				{
					barposx += DrawPlayerButton(false, TDImageGroupHoverType.PreviewStepButton, barposx, barposy, 3);
				}
			}

			if (MyPlayerHideIndex < 3)
			{
				barposx += DrawPlayerButton(true, TDImageGroupHoverType.PreviewButton, barposx, barposy, 2);
				barposx += DrawPlayerSeperator(barposx, barposy);
			}

			// With position support, stop and play reflect the player state through the last
			// argument. Without it, the second slot shows a zoom button, which is enabled only
			// when an image exists.
			if (MyPlayerUsePosition)
			{
				barposx += DrawPlayerButton(true, TDImageGroupHoverType.StopButton, barposx, barposy, (MyPlayerEnable == false || MyPlayerState == TDImageGroupPlayerState.Stop) ? 9 : 0);
				barposx += DrawPlayerButton(MyPlayerEnable, TDImageGroupHoverType.PlayButton, barposx, barposy, (MyPlayerState == TDImageGroupPlayerState.Play) ? 10 : 1);
			}
			else
			{
				barposx += DrawPlayerButton(true, TDImageGroupHoverType.StopButton, barposx, barposy, 9);
				barposx += DrawPlayerButton(MyPlayerEnable && MyPlayerImage != null, TDImageGroupHoverType.ZoomButton, barposx, barposy, MyPlayerOrginalSize ? 16 : 15);
			}

			if (MyPlayerHideIndex < 3)
			{
				barposx += DrawPlayerSeperator(barposx, barposy);
				barposx += DrawPlayerButton(true, TDImageGroupHoverType.NextButton, barposx, barposy, 5);
			}
			if (MyPlayerHideIndex < 2)
			{
				if (MyPlayerUseStep)
				{
					barposx += DrawPlayerButton(MyPlayerEnable && MyPlayerState == TDImageGroupPlayerState.Pause, TDImageGroupHoverType.NextStepButton, barposx, barposy, 4);
				}
				else
				{
					barposx += DrawPlayerButton(false, TDImageGroupHoverType.NextStepButton, barposx, barposy, 4);
				}
			}

			// This separator is drawn at every hide level, so the volume area is always set apart
			// from the buttons before it.
			barposx += DrawPlayerSeperator(barposx, barposy);
			if (MyPlayerHideIndex < 1)
			{
				barposx += DrawPlayerButton(MyPlayerUsePosition, TDImageGroupHoverType.RepeatButton, barposx, barposy, MyPlayerRepeat ? 11 : 12);
				// The color button previews the next palette entry and wraps to the first one at
				// the end. With three colors and index 2, it shows entry 0.
				barposx += DrawPlayerButtonColor(true, TDImageGroupHoverType.BackColorButton, barposx, barposy, 8, MyPlayerColorIndex + 1 >= MyPlayerBackColorArray.Length ? MyPlayerBackColorArray[0] : MyPlayerBackColorArray[MyPlayerColorIndex + 1]);

				barposx += DrawPlayerSeperator(barposx, barposy);
			}

			if (MyPlayerHideIndex < 4)
			{
				if (MyPlayerUseVolume)
				{
					barposx += DrawPlayerButton(true, TDImageGroupHoverType.VolumeMuteButton, barposx, barposy, MyPlayerMute ? 14 : 13);
					// Volume down is enabled only above index 0 and volume up only below 5, and
					// both only while not muted. This keeps the index within 0 to 5.
					barposx += DrawPlayerButton(MyPlayerMute == false && MyPlayerVolumeIndex > 0, TDImageGroupHoverType.VolumeNegButton, barposx, barposy, 6);
					barposx += DrawPlayerButton(MyPlayerMute == false && MyPlayerVolumeIndex < 5, TDImageGroupHoverType.VolumePosButton, barposx, barposy, 7);
				}
				else
				{
					barposx += DrawPlayerButton(false, TDImageGroupHoverType.VolumeMuteButton, barposx, barposy, MyPlayerMute ? 14 : 13);
					barposx += DrawPlayerButton(false, TDImageGroupHoverType.VolumeNegButton, barposx, barposy, 6);
					barposx += DrawPlayerButton(false, TDImageGroupHoverType.VolumePosButton, barposx, barposy, 7);
				}
			}

			barposx += DrawPlayerVolume(!MyPlayerMute && MyPlayerUseVolume, barposx, barposy, 17);

			// Draws the closing border at the final x; its returned width is not needed because
			// nothing follows it.
			DrawPlayerBorder(barposx, barposy, 1);

			if (MyPlayerUsePosition)
				DrawPlayerSlider(imageareawidth);
		}

		#endregion 그리기

		#region 마우스 이벤트

		/// <summary>
		/// Starts a drag-move of items. The pressed row, or the hovered thumbnail row, must be part
		/// of the selection that is moved.
		/// </summary>
		protected void MouseDownMove()
		{
			// The press point is kept as the reference against which later mouse positions are
			// measured.
			MyMouseRefPosX = MyMouseLocation.X;
			MyMouseRefPosY = MyMouseLocation.Y;

			switch (MyGroupItem.Type)
			{
				case TDImageGroupType.Column:
					// An unselected row replaces the whole selection. An already selected row
					// keeps the current multi-selection, so several items can be dragged together.
					if (MyRowItem.Selected == false)
					{
						foreach (TDImageGroupRowItem item in MyRowSelectList) { item.Selected = false; }
						MyRowSelectList.Clear();
						MyRowSelectList.Add(MyRowItem);
						MyRowItem.Selected = true;
					}
					// The hover item is cleared so that nothing is still marked as the item under
					// the pointer once the move begins.
					MyItemIndex = -1;
					MyRowItem = null;
					break;
				case TDImageGroupType.List:
					if (MyRowItem.Selected == false)
					{
						foreach (TDImageGroupRowItem item in MyRowSelectList) { item.Selected = false; }
						MyRowSelectList.Clear();
						MyRowSelectList.Add(MyRowItem);
						MyRowItem.Selected = true;
					}
					MyItemIndex = -1;
					MyRowItem = null;
					break;
				case TDImageGroupType.Thumbnail:
					// A thumbnail row covers ThumbnailImageCountX consecutive items, and the end
					// is clamped to the item count. With 4 per row, row 2 and 10 items, the range
					// is 8 to 9.
					Int32 itemindex = (MyThumbnailHoverIndexY * MyGroupItem.ThumbnailImageCountX);
					Int32 itemendindex = ((MyThumbnailHoverIndexY + 1) * MyGroupItem.ThumbnailImageCountX);
					if (itemendindex > MyGroupItem.ItemList.Count)
						itemendindex = MyGroupItem.ItemList.Count;

					Boolean selected = false;
					for (Int32 FOR = itemindex; FOR < itemendindex; FOR++)
					{
						if (MyGroupItem.ItemList[FOR].Selected)
						{
							selected = true;
							break;
						}
					}
					// The row's items replace the selection only when none of them is already
					// selected. Otherwise the existing selection is kept.
					if (selected == false)
					{
						foreach (TDImageGroupRowItem item in MyRowSelectList) { item.Selected = false; }
						MyRowSelectList.Clear();
						for (Int32 FOR = itemindex; FOR < itemendindex; FOR++)
						{
							MyGroupItem.ItemList[FOR].Selected = true;
							MyRowSelectList.Add(MyGroupItem.ItemList[FOR]);
						}
					}
					MyThumbnailHoverIndexY = -1;
					MyItemIndex = -1;
					MyRowItem = null;
					break;
			}
			// Subscribers receive the selection list that is about to be moved.
			if (MoveEvent != null)
				MoveEvent(TDImageGroupAction.Begin, 0, MyRowSelectList);
		}

		/// <summary>
		/// Starts a rubber-band or toggle selection. The anchor is stored in content coordinates by
		/// adding the scroll offsets to the mouse location.
		/// </summary>
		protected void MouseDownMultiSelect()
		{
			MySelectLocation.X = ScrollPosX + MyMouseLocation.X;
			MySelectLocation.Y = ScrollPosY + MyMouseLocation.Y;
			MyMouseRefPosY = MySelectLocation.Y;

			// The auto-scroll timer runs while selecting, so the selection can continue past the
			// visible edge.
			AutoScrollTimer(true);

			MySelectRun = true;
			// The begin and end indices both start at the pressed item, so the selected range is
			// initially just that item.
			MySelectGroupIndex = MyGroupIndex;
			MySelectBeginIndex = MyItemIndex;
			MySelectEndIndex = MyItemIndex;

			if (MyRowItem == null)
			{
				// With no row item but a hovered thumbnail row, the whole row toggles as one. If
				// any item in it is selected, the entire row is cleared; otherwise the entire row
				// is selected.
				if (MyThumbnailHoverIndexY != -1)
				{
					Int32 itemindex = (MyThumbnailHoverIndexY * MyGroupItem.ThumbnailImageCountX);
					Int32 itemendindex = ((MyThumbnailHoverIndexY + 1) * MyGroupItem.ThumbnailImageCountX);
					if (itemendindex > MyGroupItem.ItemList.Count)
						itemendindex = MyGroupItem.ItemList.Count;

					Boolean selected = true;
					for (Int32 FOR = itemindex; FOR < itemendindex; FOR++)
					{
						if (MyGroupItem.ItemList[FOR].Selected)
						{
							selected = false;
							break;
						}
					}

					// The item and select ranges are widened to cover the whole thumbnail row,
					// using inclusive end indices, hence the minus one.
					MyItemIndex = itemindex;
					MyItemEndIndex = itemendindex - 1;
					MySelectBeginIndex = itemindex;
					MySelectEndIndex = itemendindex - 1;
					for (Int32 FOR = itemindex; FOR < itemendindex; FOR++)
					{ MyGroupItem.ItemList[FOR].Selected = selected; }
				}
			}
			else
			{
				MyRowItem.Selected = MyRowItem.Selected ? false : true;
			}
			// The count passed is the size of MyRowSelectList at this point. The toggles above set
			// Selected flags only and do not add to or remove from that list.
			if (MultiSelectEvent != null)
				MultiSelectEvent(TDImageGroupAction.Begin, MyRowSelectList.Count);
		}

		/// <summary>
		/// Toggles whether the group is expanded. The group is updated first, then the list layout,
		/// then a forced repaint, so each step works from the result of the one before.
		/// </summary>
		protected void MouseDownButtonExpanded()
		{
			MyGroupItem.Expanded = MyGroupItem.Expanded ? false : true;
			UpdateGroupItem(MyGroupItem);
			UpdateList();
			UpdatePaint(true);
		}

		protected void MouseDownButtonToolExpanded()
		{
			MyGroupItem.ExpandedTool = MyGroupItem.ExpandedTool ? false : true;
			UpdateGroupItem(MyGroupItem);
			UpdateList();
			UpdatePaint(true);
		}

		/// <summary>
		/// Returns early when the group already uses this view, which avoids a needless relayout.
		/// The List and Thumbnail handlers below follow the same pattern.
		/// </summary>
		protected void MouseDownButtonColumn()
		{
			if (MyGroupItem.Type == TDImageGroupType.Column) return;

			MyGroupItem.Type = TDImageGroupType.Column;
			UpdateGroupItem(MyGroupItem);
			UpdateList();
			UpdatePaint(true);
		}

		protected void MouseDownButtonList()
		{
			if (MyGroupItem.Type == TDImageGroupType.List) return;

			MyGroupItem.Type = TDImageGroupType.List;
			UpdateGroupItem(MyGroupItem);
			UpdateList();
			UpdatePaint(true);
		}

		protected void MouseDownButtonThumbnail()
		{
			if (MyGroupItem.Type == TDImageGroupType.Thumbnail) return;

			MyGroupItem.Type = TDImageGroupType.Thumbnail;
			UpdateGroupItem(MyGroupItem);
			UpdateList();
			UpdatePaint(true);
		}

		/// <summary>
		/// Toggles the group flag that belongs to the pressed tool button. User buttons change no
		/// state here, but the event is still raised for them.
		/// </summary>
		protected void MouseDownToolButton()
		{
			switch (MyToolItem.Action)
			{
				case TDImageGroupToolAction.ButtonPreview:
					MyGroupItem.UsePreview = MyGroupItem.UsePreview ? false : true;
					break;
				case TDImageGroupToolAction.ButtonOpen:
					MyGroupItem.UseOpen = MyGroupItem.UseOpen ? false : true;
					break;
				case TDImageGroupToolAction.ButtonTitle:
					MyGroupItem.UseTitle = MyGroupItem.UseTitle ? false : true;
					break;
				case TDImageGroupToolAction.User:
					break;
			}
			if (ToolButtonEvent != null)
				ToolButtonEvent(true, MyGroupIndex, MyGroupItem, MySubIndex, MyToolItem);
		}

		/// <summary>
		/// Begins dragging a tool slider knob. The x reference is the gap between the knob position
		/// and the mouse, so the knob does not jump under the pointer.
		/// </summary>
		protected void MouseDownToolSlider()
		{
			Int32 sliderposx = GetToolSliderPosX(MyToolItem, MyToolItem.Value);
			// barposy starts just below the tool area in content coordinates and is passed by
			// reference to the row lookup, which may change it.
			Int32 barposy = ScrollPosY + MyToolHeight;

			MyMouseRefPosX = sliderposx - MyMouseLocation.X;

			// Each size slider records which row sits under the tool area. For List and Thumbnail
			// groups, the combined image sliders pick the lookup that matches the view; in any
			// other view they record nothing.
			switch (MyToolItem.Action)
			{
				case TDImageGroupToolAction.SliderImageSize:
					switch (MyGroupItem.Type)
					{
						case TDImageGroupType.List:
							MySliderRowItem = GetListRowItem(MyGroupItem, ref barposy);
							// The value left in barposy is scaled by 10000 and divided by the row
							// height, giving a row count with four decimal places. For example,
							// 250 with a row height of 50 gives 50000, which is 5.0 rows. When no
							// row is found, the scroll position is stored instead.
							MyMouseRefPosY = MySliderRowItem == null ? ScrollPosY : barposy * 10000 / MyGroupItem.ListItemHeight;
							break;
						case TDImageGroupType.Thumbnail:
							MySliderRowItem = GetThumbnailRowItem(MyGroupItem, ref barposy);
							// Thumbnail rows are measured with their vertical padding included in
							// the row height.
							MyMouseRefPosY = MySliderRowItem == null ? ScrollPosY : barposy * 10000 / (MyThumbnailImagePadding.Vertical + MyGroupItem.ThumbnailImageHeight);
							break;
					}
					break;
				case TDImageGroupToolAction.SliderImageWidth:
					switch (MyGroupItem.Type)
					{
						case TDImageGroupType.List:
							MySliderRowItem = GetListRowItem(MyGroupItem, ref barposy);
							MyMouseRefPosY = MySliderRowItem == null ? ScrollPosY : barposy * 10000 / MyGroupItem.ListItemHeight;
							break;
						case TDImageGroupType.Thumbnail:
							MySliderRowItem = GetThumbnailRowItem(MyGroupItem, ref barposy);
							MyMouseRefPosY = MySliderRowItem == null ? ScrollPosY : barposy * 10000 / (MyThumbnailImagePadding.Vertical + MyGroupItem.ThumbnailImageHeight);
							break;
					}
					break;
				case TDImageGroupToolAction.SliderImageHeight:
					switch (MyGroupItem.Type)
					{
						case TDImageGroupType.List:
							MySliderRowItem = GetListRowItem(MyGroupItem, ref barposy);
							MyMouseRefPosY = MySliderRowItem == null ? ScrollPosY : barposy * 10000 / MyGroupItem.ListItemHeight;
							break;
						case TDImageGroupType.Thumbnail:
							MySliderRowItem = GetThumbnailRowItem(MyGroupItem, ref barposy);
							MyMouseRefPosY = MySliderRowItem == null ? ScrollPosY : barposy * 10000 / (MyThumbnailImagePadding.Vertical + MyGroupItem.ThumbnailImageHeight);
							break;
					}
					break;
				case TDImageGroupToolAction.SliderListImageSize:
					MySliderRowItem = GetListRowItem(MyGroupItem, ref barposy);
					MyMouseRefPosY = MySliderRowItem == null ? ScrollPosY : barposy * 10000 / MyGroupItem.ListItemHeight;
					break;
				case TDImageGroupToolAction.SliderListImageWidth:
					MySliderRowItem = GetListRowItem(MyGroupItem, ref barposy);
					MyMouseRefPosY = MySliderRowItem == null ? ScrollPosY : barposy * 10000 / MyGroupItem.ListItemHeight;
					break;
				case TDImageGroupToolAction.SliderListImageHeight:
					MySliderRowItem = GetListRowItem(MyGroupItem, ref barposy);
					MyMouseRefPosY = MySliderRowItem == null ? ScrollPosY : barposy * 10000 / MyGroupItem.ListItemHeight;
					break;
				case TDImageGroupToolAction.SliderThumbnailImageSize:
					MySliderRowItem = GetThumbnailRowItem(MyGroupItem, ref barposy);
					MyMouseRefPosY = MySliderRowItem == null ? ScrollPosY : barposy * 10000 / (MyThumbnailImagePadding.Vertical + MyGroupItem.ThumbnailImageHeight);
					break;
				case TDImageGroupToolAction.SliderThumbnailImageWidth:
					MySliderRowItem = GetThumbnailRowItem(MyGroupItem, ref barposy);
					MyMouseRefPosY = MySliderRowItem == null ? ScrollPosY : barposy * 10000 / (MyThumbnailImagePadding.Vertical + MyGroupItem.ThumbnailImageHeight);
					break;
				case TDImageGroupToolAction.SliderThumbnailImageHeight:
					MySliderRowItem = GetThumbnailRowItem(MyGroupItem, ref barposy);
					MyMouseRefPosY = MySliderRowItem == null ? ScrollPosY : barposy * 10000 / (MyThumbnailImagePadding.Vertical + MyGroupItem.ThumbnailImageHeight);
					break;
				case TDImageGroupToolAction.User:
					break;
			}
			if (ToolSliderEvent != null)
				ToolSliderEvent(TDImageGroupAction.Begin, MyGroupIndex, MyGroupItem, MySubIndex, MyToolItem);
		}

		/// <summary>
		/// A press on the slider track is handled like a knob drag. sliderposx is the center of the
		/// knob when it sits at the left end of the track.
		/// </summary>
		protected void MouseDownToolSliderBar()
		{
			Int32 sliderposx = MyToolLocation.X + MyToolSliderPadding.Left + MyToolSliderSize / 2;
			Int32 barposy = ScrollPosY + MyToolHeight;

			MyMouseRefPosX = MyMouseLocation.X - sliderposx - MyMouseLocation.X;

			switch (MyToolItem.Action)
			{
				case TDImageGroupToolAction.SliderImageSize:
					switch (MyGroupItem.Type)
					{
						case TDImageGroupType.List:
							MySliderRowItem = GetListRowItem(MyGroupItem, ref barposy);
							MyMouseRefPosY = MySliderRowItem == null ? ScrollPosY : barposy * 10000 / MyGroupItem.ListItemHeight;
							break;
						case TDImageGroupType.Thumbnail:
							MySliderRowItem = GetThumbnailRowItem(MyGroupItem, ref barposy);
							MyMouseRefPosY = MySliderRowItem == null ? ScrollPosY : barposy * 10000 / (MyThumbnailImagePadding.Vertical + MyGroupItem.ThumbnailImageHeight);
							break;
					}
					break;
				case TDImageGroupToolAction.SliderImageWidth:
					switch (MyGroupItem.Type)
					{
						case TDImageGroupType.List:
							MySliderRowItem = GetListRowItem(MyGroupItem, ref barposy);
							MyMouseRefPosY = MySliderRowItem == null ? ScrollPosY : barposy * 10000 / MyGroupItem.ListItemHeight;
							break;
						case TDImageGroupType.Thumbnail:
							MySliderRowItem = GetThumbnailRowItem(MyGroupItem, ref barposy);
							MyMouseRefPosY = MySliderRowItem == null ? ScrollPosY : barposy * 10000 / (MyThumbnailImagePadding.Vertical + MyGroupItem.ThumbnailImageHeight);
							break;
					}
					break;
				case TDImageGroupToolAction.SliderImageHeight:
					switch (MyGroupItem.Type)
					{
						case TDImageGroupType.List:
							MySliderRowItem = GetListRowItem(MyGroupItem, ref barposy);
							MyMouseRefPosY = MySliderRowItem == null ? ScrollPosY : barposy * 10000 / MyGroupItem.ListItemHeight;
							break;
						case TDImageGroupType.Thumbnail:
							MySliderRowItem = GetThumbnailRowItem(MyGroupItem, ref barposy);
							MyMouseRefPosY = MySliderRowItem == null ? ScrollPosY : barposy * 10000 / (MyThumbnailImagePadding.Vertical + MyGroupItem.ThumbnailImageHeight);
							break;
					}
					break;
				case TDImageGroupToolAction.SliderListImageSize:
					MySliderRowItem = GetListRowItem(MyGroupItem, ref barposy);
					MyMouseRefPosY = MySliderRowItem == null ? ScrollPosY : barposy * 10000 / MyGroupItem.ListItemHeight;
					break;
				case TDImageGroupToolAction.SliderListImageWidth:
					MySliderRowItem = GetListRowItem(MyGroupItem, ref barposy);
					MyMouseRefPosY = MySliderRowItem == null ? ScrollPosY : barposy * 10000 / MyGroupItem.ListItemHeight;
					break;
				case TDImageGroupToolAction.SliderListImageHeight:
					MySliderRowItem = GetListRowItem(MyGroupItem, ref barposy);
					MyMouseRefPosY = MySliderRowItem == null ? ScrollPosY : barposy * 10000 / MyGroupItem.ListItemHeight;
					break;
				case TDImageGroupToolAction.SliderThumbnailImageSize:
					MySliderRowItem = GetThumbnailRowItem(MyGroupItem, ref barposy);
					MyMouseRefPosY = MySliderRowItem == null ? ScrollPosY : barposy * 10000 / (MyThumbnailImagePadding.Vertical + MyGroupItem.ThumbnailImageHeight);
					break;
				case TDImageGroupToolAction.SliderThumbnailImageWidth:
					MySliderRowItem = GetThumbnailRowItem(MyGroupItem, ref barposy);
					MyMouseRefPosY = MySliderRowItem == null ? ScrollPosY : barposy * 10000 / (MyThumbnailImagePadding.Vertical + MyGroupItem.ThumbnailImageHeight);
					break;
				case TDImageGroupToolAction.SliderThumbnailImageHeight:
					MySliderRowItem = GetThumbnailRowItem(MyGroupItem, ref barposy);
					MyMouseRefPosY = MySliderRowItem == null ? ScrollPosY : barposy * 10000 / (MyThumbnailImagePadding.Vertical + MyGroupItem.ThumbnailImageHeight);
					break;
				case TDImageGroupToolAction.User:
					break;
			}
			// Switches the hover type to ToolSlider so that later mouse moves follow the knob-drag
			// path. The first move step then runs at once, at the position of the press.
			MyHoverType = TDImageGroupHoverType.ToolSlider;
			if (ToolSliderEvent != null)
				ToolSliderEvent(TDImageGroupAction.Begin, MyGroupIndex, MyGroupItem, MySubIndex, MyToolItem);

			MouseMoveDownToolSlider();
		}

		protected void MouseDownToolColumnSort()
		{
			// A second click on the sorted column reverses the order. The ReverseEvent handler can take over
			// by setting Value, in which case only the Unsort flag flips and the list is left
			// alone.
			if (MyGroupItem.ColumnToolSortIndex == MySubIndex)
			{
				if (ReverseEvent != null)
				{
					Boolean Value = false;
					ReverseEvent(ref Value, MySubIndex, MyGroupItem.ItemList);
					if (Value)
					{
						MyColumnItem.Unsort = MyColumnItem.Unsort ? false : true;
						return;
					}
				}
				MyColumnItem.Unsort = MyColumnItem.Unsort ? false : true;
				MyGroupItem.ItemList.Reverse();
			}
			else
			{
				// A click on a new column sorts only through the SortEvent handler; without one, just the
				// sort index and flag change and the item order stays as it was.
				if (SortEvent != null)
				{
					Boolean Value = false;
					SortEvent(ref Value, MySubIndex, MyGroupItem.ItemList);
					if (Value)
					{
						MyColumnItem.Unsort = false;
						MyGroupItem.ColumnToolSortIndex = MySubIndex;
						return;
					}
				}
				MyColumnItem.Unsort = false;
				MyGroupItem.ColumnToolSortIndex = MySubIndex;
			}
		}

		/// <summary>
		/// Opens an inline editor for a text cell, but only through EditItemEvent. The handler
		/// fills the value, or sets valueuse to handle the edit itself; either a set flag or a null
		/// value cancels the editor.
		/// </summary>
		protected void MouseDownItemTextEdit()
		{
			if (EditItemEvent == null)
				return;

			TDValueArgs value = new TDValueArgs();
			Boolean valueuse = false;
			if (EditItemEvent != null)
				EditItemEvent(TDImageGroupAction.Begin, value, ref valueuse, MyGroupIndex, MyGroupItem, MyItemIndex, MyRowItem, MyTextIndex, MyTextItem);
			if (valueuse || value.Value == null)
				return;

			switch (MyGroupItem.Type)
			{
				case TDImageGroupType.Column:
					// The editor is 50 wider than the text, with a minimum of 75. Text 20 wide
					// gives 70, which is raised to 75.
					Int32 columnwidth = MyTextHoverRect.Width + 50;
					Padding columnpadding = GetTextPadding(MyTextItem.Font, MyColumnTextLeft, MyColumnTextRight, MyGroupItem.ColumnItemHeight);
					if (columnwidth < 75) columnwidth = 75;
					OpenValueControl(MyTextHoverRect.X, MyTextHoverRect.Y, columnwidth, MyGroupItem.ColumnItemHeight, columnpadding, value);
					break;
				case TDImageGroupType.List:
					Int32 listwidth = MyTextHoverRect.Width + 50;
					Padding listpadding = GetTextPadding(MyTextItem.Font, MyListTextLeft, MyListTextRight, MyGroupItem.ListTextHeight);
					if (listwidth < 75) listwidth = 75;
					OpenValueControl(MyTextHoverRect.X, MyTextHoverRect.Y, listwidth, MyGroupItem.ListTextHeight, listpadding, value);
					break;
				case TDImageGroupType.Thumbnail:
					Int32 thumbnailwidth = MyTextHoverRect.Width + 50;
					Padding thumbnailpadding = GetTextPadding(MyTextItem.Font, MyThumbnailTextLeft, MyThumbnailTextRight, MyGroupItem.ThumbnailTextHeight);
					// In thumbnails the editor is at least as wide as the image cell minus the
					// horizontal text margin, so it spans the cell instead of a fixed minimum.
					Int32 imagewiddth = MyGroupItem.ThumbnailImageWidth + MyThumbnailImagePadding.Horizontal - MyThumbnailTextHorizontal;
					if (thumbnailwidth < imagewiddth) thumbnailwidth = imagewiddth;
					OpenValueControl(MyTextHoverRect.X, MyTextHoverRect.Y, thumbnailwidth, MyGroupItem.ThumbnailTextHeight, thumbnailpadding, value);
					break;
			}
		}

		/// <summary>
		/// Selects a single item. The SingleSelectEvent handler runs before any change and sees the
		/// selection count from before the click.
		/// </summary>
		protected void MouseDownItem()
		{
			if (SingleSelectEvent != null)
				SingleSelectEvent(true, MyGroupIndex, MyGroupItem, MySubIndex, MyRowItem, MyRowSelectList.Count);

			// In single-select mode, an already selected item is cleared and added back, leaving
			// it as the only entry. An unselected item only clears the list.
			if (MyMultiSelectable == false)
			{
				if (MyRowItem.Selected)
				{
					ClearSelectList();
					MyRowSelectList.Add(MyRowItem);
				}
				else
				{
					ClearSelectList();
				}
			}
			MyRowItem.Selected = true;

			// The press point is stored as the reference for a drag that may follow.
			MyMouseRefPosX = MyMouseLocation.X;
			MyMouseRefPosY = MyMouseLocation.Y;
		}

		/// <summary>
		/// Dispatches a mouse press by the hover type found during hit testing. Cases that return
		/// skip the final repaint: the layout buttons repaint themselves, and slider and
		/// column-size presses only start a drag.
		/// </summary>
		protected void MouseDownGroup()
		{
			switch (MyHoverType)
			{
				// A click on empty space deselects everything, but only when a MultiSelectEvent handler is
				// attached. The handler is told how many items were selected before they are
				// cleared.
				case TDImageGroupHoverType.Nothing:
					if (MultiSelectEvent == null)
						return;

					if (MyRowSelectList.Count > 0)
					{
						MultiSelectEvent(TDImageGroupAction.Begin, MyRowSelectList.Count);
						foreach (TDImageGroupRowItem item in MyRowSelectList) { item.Selected = false; }
					}
					break;
				case TDImageGroupHoverType.Move:
					MouseDownMove();
					break;
				case TDImageGroupHoverType.Select:
					MouseDownItem();
					break;
				case TDImageGroupHoverType.MultiSelect:
					MouseDownMultiSelect();
					break;
				case TDImageGroupHoverType.ButtonExpanded:
					MouseDownButtonExpanded();
					return;
				case TDImageGroupHoverType.ButtonToolExpanded:
					MouseDownButtonToolExpanded();
					return;
				case TDImageGroupHoverType.ButtonColumn:
					MouseDownButtonColumn();
					return;
				case TDImageGroupHoverType.ButtonList:
					MouseDownButtonList();
					return;
				case TDImageGroupHoverType.ButtonThumbnail:
					MouseDownButtonThumbnail();
					return;
				case TDImageGroupHoverType.ToolButton:
					MouseDownToolButton();
					break;
				case TDImageGroupHoverType.ToolSlider:
					MouseDownToolSlider();
					return;
				case TDImageGroupHoverType.ToolSliderBar:
					MouseDownToolSliderBar();
					return;
				case TDImageGroupHoverType.ToolColumnSize:
					// Stores the offset between the column width and the press x. For a width of
					// 120 pressed at x 300 the offset is -180, so adding it to a later x of 320
					// gives 140.
					MyMouseRefPosX = MyColumnItem.Width - MyMouseLocation.X;
					return;
				case TDImageGroupHoverType.ToolColumnSort:
					MouseDownToolColumnSort();
					break;
				case TDImageGroupHoverType.ItemButtonPreview:
					// Stops MyTimer when the preview button is pressed.
					MyTimer.Enabled = false;
					break;
				case TDImageGroupHoverType.ItemButtonOpen:
					if (OpenItemEvent != null)
						OpenItemEvent(true, MyGroupIndex, MyGroupItem, MySubIndex, MyRowItem);
					break;
				case TDImageGroupHoverType.Item:
					// A plain item press changes the selection only when the control is
					// selectable.
					if (MySelectable)
						MouseDownItem();
					break;
				case TDImageGroupHoverType.ItemClick:
					if (ClickItemEvent != null)
						ClickItemEvent(true, MyGroupIndex, MyGroupItem, MySubIndex, MyRowItem);
					break;
				case TDImageGroupHoverType.ItemTextEdit:
					MouseDownItemTextEdit();
					break;
			}
			// Repaints once for every case that breaks out of the switch.
			ClientUpdatePaint();
		}

		#endregion 마우스 이벤트
	}
}
