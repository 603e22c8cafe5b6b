/*
 * Action, display and style enums for list data, and the properties each list item exposes:
 * selection, text with its width, an image given either by index or as an object, and a free Tag.
 */
using System;
using System.Drawing;

namespace TDDrawUser
{
    public enum TDDataActionType : byte
    {
        Nothing, Clickable, Expandable, Selectable, ToggleSelectable, MultiSelectable, MoveSelectable, Editable
    }

    public enum TDDataDisplayType : byte
    {
        Nothing, Text, Image, ImageIndex, ImageExpanded, ImageHover
    }

    [Flags]
    public enum TDDataStyleFlags : byte
    {
        Nothing = 0,

        UseRowIndex = 1,
        UseItemIndex = 2,
        UseButton = 4,

        BorderLeft = 16,
        BorderRight = 32,
        BorderTop = 64,
        BorderBottom = 128,

        /// <summary>
        /// Each BorderNo value is BorderAll (240) minus one side bit, for example 240 - 16 = 224
        /// keeps right, top and bottom.
        /// </summary>
        BorderNoLeft = 224,
        BorderNoRight = 208,
        BorderNoTop = 176,
        BorderNoBottom = 112,

        /// <summary>
        /// Two-side presets: 16 + 32 = 48 for left and right, 64 + 128 = 192 for top and bottom.
        /// </summary>
        BorderLeftRight = 48,
        BorderTopBottom = 192,
        BorderAll = 240,

        /// <summary>
        /// BorderAllUseButton is 240 | 4 | 2 | 1 = 247, every flag bit except 8, which no member
        /// uses.
        /// </summary>
        BorderAllUseRowIndex = BorderAll | UseRowIndex,
        BorderAllUseItemIndex = BorderAll | UseItemIndex,
        BorderAllUseButton = BorderAll | UseButton | UseItemIndex | UseRowIndex,
    }

    public interface ITDListItem
    {
        bool Selected { get; set; }
        string Text { get; set; }
        int TextWidth { get; set; }
		int ImageIndex { get; set; }
		TDDraw.TDDrawImage Image { get; set; }  
        object Tag { get; set; }
    }
}
