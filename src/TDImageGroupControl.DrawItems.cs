/*
 * Renders the contents of an image group control using the drawing primitives of its base class.
 * DrawGroupColumn lays out one column-view group: it finds the first visible column and row, draws
 * each row through DrawItemColumn, then draws the pinned column header. DrawItemList and
 * DrawItemThumbnail draw one item each in the other two layouts. Hover, selection, press and edit
 * state come from shared fields such as MyRowItem, MyTextItem, MyEditTextItem and MyMouseButton.
 * Row drawers never paint the hovered text box; they set MyDrawTextHover instead, and
 * DrawItemHoverText must run after all rows so that raised box lands on top.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using TDDraw;

namespace TDDrawUser
{
    public partial class TDImageGroupControl : TDScrollControl
    {
        /// <summary>
        /// Draws the tool row under a group header, one button or slider per entry of ToolArray,
        /// placed left to right by adding up tool widths. The row's y stays pinned below the header
        /// while the group scrolls up. Its x follows horizontal scrolling only when the strip is
        /// wider than MaxWidth.
        /// </summary>
        protected void DrawToolStrip(TDImageGroupItem Item, int Index, TDImageGroupToolItem[] ToolArray, int PosX, int PosY, int Width, int MaxWidth)
        {
            int x = MyGroupPosX;
            // A negative PosY + MyGroupHeight means the header has scrolled above the view, so the
            // strip sticks at y = 0; for example PosY = -80 and MyGroupHeight = 30 give y = 0.
            int y = PosY + MyGroupHeight < 0 ? 0 : PosY + MyGroupHeight;
            // When the strip fits, it stays at MyGroupPosX whatever PosX is. When it does not fit,
            // it scrolls with PosX but its right end is kept at or beyond MaxWidth: MyGroupPosX
            // 20, Width 500, MaxWidth 400 and PosX -300 give x = -280, which is raised to 400 -
            // 500 = -100.
            if (MyGroupPosX + Width > MaxWidth)
            {
                x = PosX + MyGroupPosX;
                if (x < MaxWidth - Width)
                {
                    x = MaxWidth - Width;
                }
            }
            // Keeps the strip inside its group: once the group's bottom rises above y +
            // MyToolHeight, the strip is pushed up with it rather than overlapping whatever lies
            // below the group.
            if (y + MyToolHeight > PosY + Item.Height)
            {
                y = PosY + Item.Height - MyToolHeight;
            }
            // Fills the MyGroupPosX-wide gutter to the left of the first tool, then draws the
            // colour-array line across the rest of the row up to MaxWidth.
            FillRectangle(x - MyGroupPosX, y, MyGroupPosX, MyToolHeight, MyToolBackColor);
            DrawLineXColorArray(x, y, MaxWidth - x, MyToolColorArray);
            // The pressed look applies only while the left button is down; this flag is passed to
            // each button together with that button's own hover flag.
            bool MousePress = MyMouseButton == MouseButtons.Left ? true : false;
            TDImageGroupToolItem tool = null;
            // The increment x += tool.Width also runs after every continue, so skipped or undrawn
            // tools still reserve their width. tool is set at the top of each pass, before the
            // increment reads its width.
            for (int i = 0; i < ToolArray.Length; x += tool.Width, i++)
            {
                tool = ToolArray[i];
                // A tool counts as hovered only when it is the same object as MyToolItem.
                bool hovertool = MyToolItem == tool ? true : false;
                // Nothing and unknown types draw nothing, and buttons draw and then continue. Only
                // Slider leaves the switch with break and falls through to the slider code after
                // it.
                switch (tool.Type)
                {
                    case TDImageGroupToolType.Nothing:
                        continue;
                    case TDImageGroupToolType.Button:
                        switch (tool.Action)
                        {
                            case TDImageGroupToolAction.User:
                                // User buttons need both a tool image strip and a non-negative
                                // image index; otherwise their slot is left empty.
                                if (MyToolImageStrip == null || tool.ImageIndex < 0)
                                {
                                    continue;
                                }
                                DrawToolUserButton(hovertool, MousePress, tool.Select, x, y, tool.Width, tool.ImageIndex);
                                continue;
                            // The three built-in buttons act as toggles: the Stop symbol is shown
                            // while the item's matching flag (UsePreview, UseOpen or UseTitle) is
                            // on, and the plain symbol while it is off.
                            case TDImageGroupToolAction.ButtonPreview:
                                if (Item.UsePreview)
                                {
                                    DrawToolButton(tool.Enabled, hovertool, MousePress, false, x, y, tool.Width, SymbolPreviewStop);
                                }
                                else
                                {
                                    DrawToolButton(tool.Enabled, hovertool, MousePress, false, x, y, tool.Width, SymbolPreview);
                                }
                                continue;
                            case TDImageGroupToolAction.ButtonOpen:
                                if (Item.UseOpen)
                                {
                                    DrawToolButton(tool.Enabled, hovertool, MousePress, false, x, y, tool.Width, SymbolOpenStop);
                                }
                                else
                                {
                                    DrawToolButton(tool.Enabled, hovertool, MousePress, false, x, y, tool.Width, SymbolOpen);
                                }
                                continue;
                            case TDImageGroupToolAction.ButtonTitle:
                                if (Item.UseTitle)
                                {
                                    DrawToolButton(tool.Enabled, hovertool, MousePress, false, x, y, tool.Width, SymbolTitleStop);
                                }
                                else
                                {
                                    DrawToolButton(tool.Enabled, hovertool, MousePress, false, x, y, tool.Width, SymbolTitle);
                                }
                                continue;
                            default:
                                continue;
                        }
                    case TDImageGroupToolType.Slider:
                        break;
                    default:
                        continue;
                }
                // This is the slider's left border: a one-pixel line when the border size is 1,
                // otherwise a filled bar centred on x by shifting it left by half the border size.
                if (MyToolBorderSize == 1)
                {
                    DrawLineY(x, y, MyToolHeight, MyToolBorderColor);
                }
                else
                {
                    FillRectangle(x - MyToolBorderSize / 2, y, MyToolBorderSize, MyToolHeight, MyToolBorderColor);
                }
                // An optional icon is taken from the tool image strip. Each icon occupies one
                // MyToolImageStripRect.Width-wide cell, so ImageIndex 3 reads from source x = 3 *
                // width.
                if (tool.ImageIndex != -1)
                {
                    DrawImageAlpha(x + MyToolImageStripRect.X, y + MyToolButtonImageY, MyToolImageStripRect.Width, MyToolImageStripRect.Height, MyToolImageStrip, tool.ImageIndex * MyToolImageStripRect.Width, 0);
                }
                // SX is where the track starts, offset by half the thumb size so the thumb's
                // centre can reach it. PX is the thumb's left edge for the current value. EX is
                // the track length left after removing the value text, both paddings and one thumb
                // width. MX1 and MX2 mark MinValue and MaxValue, and MX3 the first step, which is
                // used below to measure tick spacing. Ticks run from MY1 over a height of MY2
                // inside the vertical padding, and MY3 is their middle, where the track runs.
                int SX = x + MyToolSliderPadding.Left + MyToolSliderSize / 2;
                int PX = x + MyToolSliderPadding.Left + GetToolSliderPosX(tool, tool.Value);
                int EX = tool.Width - tool.TextWidth - MyToolSliderPadding.Horizontal - MyToolSliderSize;
                int MX1 = SX + GetToolSliderPosX(tool, tool.MinValue);
                int MX2 = SX + GetToolSliderPosX(tool, tool.MaxValue);
                int MX3 = SX + GetToolSliderPosX(tool, tool.MinValue + 1);
                int MY1 = y + MyToolSliderPadding.Top;
                int MY2 = MyToolHeight - MyToolSliderPadding.Vertical;
                int MY3 = MY1 + MY2 / 2;
                // The track and the end ticks use MyToolBorderSize as their thickness, so they
                // match the strip's borders.
                if (MyToolBorderSize == 1)
                {
                    DrawLineY(MX1, MY1, MY2, MyToolSliderColor);
                    DrawLineX(SX, MY3, EX, MyToolSliderColor);
                }
                else
                {
                    FillRectangle(SX, MY3, EX - MyToolBorderSize / 2, MyToolBorderSize, MyToolSliderColor);
                    FillRectangle(MX1 - MyToolBorderSize / 2, MY1, MyToolBorderSize, MY2, MyToolSliderColor);
                }
                // An extra full-height tick marks zero when the range straddles it, for example -5
                // to 5. A range of 0 to 10 gets none, because the MinValue tick already sits at
                // zero.
                if (tool.MinValue < 0 && tool.MaxValue > 0)
                {
                    DrawLineY(SX + GetToolSliderPosX(tool, 0), MY1, MY2, MyToolSliderColor);
                }
                if (MyToolBorderSize == 1)
                {
                    DrawLineY(MX2, MY1, MY2, MyToolSliderColor);
                }
                else
                {
                    FillRectangle(MX2 - MyToolBorderSize / 2, MY1, MyToolBorderSize, MY2, MyToolSliderColor);
                }
                // Half-height ticks, one for each integer strictly between MinValue and MaxValue,
                // are drawn only when neighbouring values lie at least 5 pixels apart; dense
                // ranges show just the end ticks.
                if (MX3 >= MX1 + 5)
                {
                    int mh = MY3 - MY1;
                    if (MyToolBorderSize == 1)
                    {
                        for (int value = tool.MinValue + 1; value < tool.MaxValue; value++)
                        {
                            MX3 = SX + GetToolSliderPosX(tool, value);
                            DrawLineY(MX3, MY1, mh, MyToolSliderColor);
                        }
                    }
                    else
                    {
                        for (int value = tool.MinValue + 1; value < tool.MaxValue; value++)
                        {
                            MX3 = SX + GetToolSliderPosX(tool, value) - MyToolBorderSize / 2;
                            FillRectangle(MX3, MY1, MyToolBorderSize, mh, MyToolSliderColor);
                        }
                    }
                }
                // The thumb is the SymbolSlider cell of the control image strip, centred
                // vertically in the strip. It is drawn after the track and ticks so it covers
                // them.
                DrawImageAlpha(PX, y + (MyToolHeight - MyControlImageStripSize.Height) / 2, MyControlImageStripSize.Width, MyControlImageStripSize.Height, MyControlImageStrip, SymbolSlider * MyControlImageStripSize.Width, 0);
                // The value text goes into the TextWidth reserved at the tool's right end; a
                // TextWidth of 0 hides it.
                if (tool.TextWidth > 0)
                {
                    DrawTextLine(tool.Font, tool.Value.ToString(), x + tool.Width - tool.TextWidth, y + (MyToolHeight - tool.Font.Height) / 2, tool.TextColor);
                }
                // The right border closes the slider; a following slider draws its left border on
                // this same x.
                if (MyToolBorderSize == 1)
                {
                    DrawLineY(x + tool.Width, y, MyToolHeight, MyToolBorderColor);
                }
                else
                {
                    FillRectangle(x + tool.Width - MyToolBorderSize / 2, y, MyToolBorderSize, MyToolHeight, MyToolBorderColor);
                }
            }
        }

        /// <summary>
        /// Draws the sortable column header row of a column-view group. The row's y coordinate,
        /// RowY, is pinned and clamped the same way as the tool strip. Columns before BeginIndex
        /// are skipped because they have scrolled off the left edge.
        /// </summary>
        protected void DrawColumnStrip(TDImageGroupItem Item, int Index, int BeginIndex, int ColumnPosX, int PosX, int PosY, int Width, int MaxWidth)
        {
            // Example of the clamp: with PosY = -500, MyGroupHeight 30, Item.Height 520 and
            // MyToolHeight 24, RowY starts at 0, but the group ends at 20, so RowY becomes -4 and
            // the row slides out with the group.
            int RowY = PosY + MyGroupHeight < 0 ? 0 : PosY + MyGroupHeight;
            if (RowY + MyToolHeight > PosY + Item.Height)
            {
                RowY = PosY + Item.Height - MyToolHeight;
            }
            // Fills the gutter at the group's left edge, MyGroupPosX wide, in the tool back
            // colour. The colour-array line starts at the first visible column, ColumnPosX.
            FillRectangle(PosX, RowY, MyGroupPosX, MyToolHeight, MyToolBackColor);
            DrawLineXColorArray(ColumnPosX, RowY, MaxWidth - ColumnPosX, MyToolColorArray);
            // Header text is centred vertically using MyGroupHeight and the item's font height.
            int TextY = RowY + (MyGroupHeight - Item.Font.Height) / 2;
            for (int i = BeginIndex; i < Item.ColumnToolArray.Length; i++)
            {
                var tool = Item.ColumnToolArray[i];
                // Sortable columns reserve MyColumnSortWidth at the left for a sort icon from the
                // control image strip. The icon is cell 0 when this column is the sort column and
                // marked Unsort, cell 1 when it is the sort column otherwise, and the
                // SymbolSortDisable cell for any other sortable column.
                if (tool.Sortable)
                {
                    if (Item.ColumnToolSortIndex == i)
                    {
                        if (tool.Unsort)
                        {
                            DrawImageAlpha(ColumnPosX + MyColumnSortImageLocation.X, RowY + MyColumnSortImageLocation.Y, MyControlImageStripSize.Width, MyControlImageStripSize.Height, MyControlImageStrip, 0, 0);
                        }
                        else
                        {
                            DrawImageAlpha(ColumnPosX + MyColumnSortImageLocation.X, RowY + MyColumnSortImageLocation.Y, MyControlImageStripSize.Width, MyControlImageStripSize.Height, MyControlImageStrip, MyControlImageStripSize.Width, 0);
                        }
                    }
                    else
                    {
                        DrawImageAlpha(ColumnPosX + MyColumnSortImageLocation.X, RowY + MyColumnSortImageLocation.Y, MyControlImageStripSize.Width, MyControlImageStripSize.Height, MyControlImageStrip, SymbolSortDisable * MyControlImageStripSize.Width, 0);
                    }
                    // The text's clip width subtracts the left margin, the sort icon and 2 more
                    // pixels; width 120 with MyColumnTextLeft 4 and MyColumnSortWidth 16 leaves
                    // 98.
                    DrawTextLine(tool.Font, tool.Text, ColumnPosX + MyColumnSortWidth + MyColumnTextLeft, TextY, tool.Width - MyColumnTextLeft - MyColumnSortWidth - 2, tool.TextColor);
                }
                else
                {
                    DrawTextLine(tool.Font, tool.Text, ColumnPosX + MyColumnTextLeft, TextY, tool.Width - MyColumnTextLeft - 2, tool.TextColor);
                }
                // Each column draws only its left border. ColumnPosX then advances by the column
                // width, so after the loop it sits on the right edge of the last column, where the
                // closing border is drawn.
                if (MyColumnBorderSize == 1)
                {
                    DrawLineY(ColumnPosX, RowY, MyToolHeight, MyToolBorderColor);
                }
                else
                {
                    DrawRectangle(ColumnPosX - MyColumnBorderSize / 2, RowY, MyColumnBorderSize, MyToolHeight, MyToolBorderColor);
                }
                ColumnPosX += tool.Width;
            }
            if (MyColumnBorderSize == 1)
            {
                DrawLineY(ColumnPosX, RowY, MyToolHeight, MyToolBorderColor);
            }
            else
            {
                FillRectangle(ColumnPosX - MyColumnBorderSize / 2, RowY, MyColumnBorderSize, MyToolHeight, MyToolBorderColor);
            }
        }

        /// <summary>
        /// Fills the inside inset by one pixel on every side, then outlines the full rectangle. The
        /// outline is rounded with radius 2 when MyBorderSize is 1; otherwise MyBorderSize is
        /// passed for each of the three size arguments of DrawRectangleRoundSize.
        /// </summary>
        protected void DrawItemBorder(int PosX, int PosY, int Width, int Height, uint BackColor, uint BorderColor)
        {
            FillRectangle(PosX + 1, PosY + 1, Width - 2, Height - 2, BackColor);
            if (MyBorderSize == 1)
            {
                DrawRectangleRound(PosX, PosY, Width, Height, 2, 2, BorderColor);
            }
            else
            {
                DrawRectangleRoundSize(PosX, PosY, Width, Height, MyBorderSize, MyBorderSize, MyBorderSize, BorderColor);
            }
        }

        /// <summary>
        /// Draws one text box in this order: an alpha shadow offset down-right by MyTextShadow, a
        /// background inset by one pixel, the text clipped to Width minus both margins, then the
        /// border over the edge. Editable items differ only in their background and border colours.
        /// Vertical centring uses the control's Font height, not the item's font.
        /// </summary>
        protected void DrawItemText(TDImageGroupTextItem TextItem, int PosX, int PosY, int Width, int Height, int TextLeft, int TextRight)
        {
            int X = PosX + TextLeft;
            int Y = PosY + (Height - Font.Height) / 2;
            if (TextItem.Editable)
            {
                FillRectangleAlpha(PosX + MyTextShadow, PosY + MyTextShadow, Width, Height, MyTextShadowColor);
                FillRectangleAlpha(PosX + 1, PosY + 1, Width - 2, Height - 2, MyTextEditBackColor);
                DrawTextLine(TextItem.Font, TextItem.Text, X, Y, Width - TextLeft - TextRight, TextItem.Color);
                if (MyBorderSize == 1)
                {
                    DrawRectangleRound(PosX, PosY, Width, Height, 2, 2, MyTextEditBorderColor);
                }
                else
                {
                    DrawRectangleRoundSize(PosX, PosY, Width, Height, MyBorderSize, MyBorderSize, MyBorderSize, MyTextEditBorderColor);
                }
            }
            else
            {
                FillRectangleAlpha(PosX + MyTextShadow, PosY + MyTextShadow, Width, Height, MyTextShadowColor);
                FillRectangleAlpha(PosX + 1, PosY + 1, Width - 2, Height - 2, MyTextBackColor);
                DrawTextLine(TextItem.Font, TextItem.Text, X, Y, Width - TextLeft - TextRight, TextItem.Color);
                if (MyBorderSize == 1)
                {
                    DrawRectangleRound(PosX, PosY, Width, Height, 2, 2, MyTextBorderColor);
                }
                else
                {
                    DrawRectangleRoundSize(PosX, PosY, Width, Height, MyBorderSize, MyBorderSize, MyBorderSize, MyTextBorderColor);
                }
            }
        }

        /// <summary>
        /// Draws the hovered text box that the row drawers skipped, raised up-left by MyHoverSize
        /// with its shadow pushed the same amount down-right. Its bounds come from MyTextHoverRect.
        /// It must run after every row has been drawn, or later rows would paint over the raised
        /// box.
        /// </summary>
        protected void DrawItemHoverText(int TextLeft, int TextRight)
        {
            if (!MyDrawTextHover)
            {
                return;
            }
            // The flag is cleared before any other check, so each request from a row drawer
            // produces at most one draw, even when nothing ends up being drawn.
            MyDrawTextHover = false;
            if (MyTextItem == null)
            {
                return;
            }
            // The text box currently being edited is not drawn here.
            if (MyEditTextItem == MyTextItem)
            {
                return;
            }
            var TextItem = MyTextItem;
            int PosX = MyTextHoverRect.X;
            int PosY = MyTextHoverRect.Y;
            int Width = MyTextHoverRect.Width;
            int Height = MyTextHoverRect.Height;
            int X = PosX + TextLeft;
            int Y = PosY + (Height - Font.Height) / 2;
            // Box and shadow move apart by MyHoverSize each, so with MyHoverSize 2 and
            // MyTextShadow 3 the shadow starts 7 pixels right of and below the raised box. Unlike
            // DrawItemText, the background here uses FillRectangle rather than FillRectangleAlpha.
            if (TextItem.Editable)
            {
                FillRectangleAlpha(PosX + MyHoverSize + MyTextShadow, PosY + MyHoverSize + MyTextShadow, Width, Height, MyTextShadowColor);
                FillRectangle(PosX + 1 - MyHoverSize, PosY + 1 - MyHoverSize, Width - 2, Height - 2, MyTextEditBackColor);
                DrawTextLine(TextItem.Font, TextItem.Text, X - MyHoverSize, Y - MyHoverSize, Width - TextLeft - TextRight, TextItem.Color);
                if (MyBorderSize == 1)
                {
                    DrawRectangleRound(PosX - MyHoverSize, PosY - MyHoverSize, Width, Height, 2, 2, MyTextEditBorderColor);
                }
                else
                {
                    DrawRectangleRoundSize(PosX - MyHoverSize, PosY - MyHoverSize, Width, Height, MyBorderSize, MyBorderSize, MyBorderSize, MyTextEditBorderColor);
                }
            }
            else
            {
                FillRectangleAlpha(PosX + MyHoverSize + MyTextShadow, PosY + MyHoverSize + MyTextShadow, Width, Height, MyTextShadowColor);
                FillRectangle(PosX + 1 - MyHoverSize, PosY + 1 - MyHoverSize, Width - 2, Height - 2, MyTextBackColor);
                DrawTextLine(TextItem.Font, TextItem.Text, X - MyHoverSize, Y - MyHoverSize, Width - TextLeft - TextRight, TextItem.Color);
                if (MyBorderSize == 1)
                {
                    DrawRectangleRound(PosX - MyHoverSize, PosY - MyHoverSize, Width, Height, 2, 2, MyTextBorderColor);
                }
                else
                {
                    DrawRectangleRoundSize(PosX - MyHoverSize, PosY - MyHoverSize, Width, Height, MyBorderSize, MyBorderSize, MyBorderSize, MyTextBorderColor);
                }
            }
        }
        
        /// <summary>
        /// Draws cell ImageIndex of the control image strip as a push button with three looks. When
        /// idle, it has a shadow at MyItemButtonShadow. When hovered, the icon is lifted up-left
        /// and the shadow pushed down-right by MyHoverSize. When hovered with the left button down,
        /// the icon is pressed down-right by MyHoverSize and has no shadow.
        /// </summary>
        protected void DrawItemButton(bool Hover, int PosX, int PosY, int ImageIndex)
        {
            if (Hover)
            {
                if (MyMouseButton == MouseButtons.Left)
                {
                    DrawImageAlpha(PosX + MyHoverSize, PosY + MyHoverSize, MyControlImageStripSize.Width, MyControlImageStripSize.Height, MyControlImageStrip, ImageIndex * MyControlImageStripSize.Width, 0);
                }
                else
                {
                    DrawImageShadowAlphaColorAlpha(PosX + MyHoverSize + MyItemButtonShadow, PosY + MyHoverSize + MyItemButtonShadow, MyControlImageStripSize.Width, MyControlImageStripSize.Height, MyControlImageStrip, ImageIndex * MyControlImageStripSize.Width, 0, MyButtonShadowColor);
                    DrawImageAlpha(PosX - MyHoverSize, PosY - MyHoverSize, MyControlImageStripSize.Width, MyControlImageStripSize.Height, MyControlImageStrip, ImageIndex * MyControlImageStripSize.Width, 0);
                }
            }
            else
            {
                DrawImageShadowAlphaColorAlpha(PosX + MyItemButtonShadow, PosY + MyItemButtonShadow, MyControlImageStripSize.Width, MyControlImageStripSize.Height, MyControlImageStrip, ImageIndex * MyControlImageStripSize.Width, 0, MyButtonShadowColor);
                DrawImageAlpha(PosX, PosY, MyControlImageStripSize.Width, MyControlImageStripSize.Height, MyControlImageStrip, ImageIndex * MyControlImageStripSize.Width, 0);
            }
        }

        /// <summary>
        /// Draws one row of a column-view group: a selection or hover background across Width, then
        /// each column's image, icon and text from ColumnBeginIndex onwards. PosX is the left edge
        /// of that first visible column.
        /// </summary>
        protected void DrawItemColumn(TDImageGroupRowItem Item, int Index, int GroupIndex, TDImageGroupColumnItem[] ColumnArray, int ColumnBeginIndex, int PosX, int PosY, int Width, int Height, int MaxWidth)
        {
            int x = PosX;
            bool Hover = MyRowItem == Item ? true : false;
            // Rows that are both selected and hovered get a bordered box, selected-only rows a
            // flat fill, and hovered-only rows the hover box. An unselected row without hover gets
            // no background.
            if (Item.Selected)
            {
                if (Hover)
                {
                    DrawItemBorder(PosX, PosY, Width, Height, MyHoverSelectColor, MyHoverSelectBorderColor);
                }
                else
                {
                    FillRectangle(PosX, PosY, Width, Height, MySelectColor);
                }
            }
            else if (Hover)
            {
                DrawItemBorder(PosX, PosY, Width, Height, MyHoverColor, MyHoverBorderColor);
            }
            for (int i = ColumnBeginIndex; i < ColumnArray.Length; i++)
            {
                var tool = ColumnArray[i];
                int width = tool.Width;
                int index = tool.ItemImageIndex;
                // ItemImageIndex picks an entry of the row's ImageArray; a null entry leaves the
                // cell without an image or overlay.
                if (index > -1 && Item.ImageArray[index] != null)
                {
                    TDImageGroupImageItem image = Item.ImageArray[index];
                    switch (image.Mode)
                    {
                        case TDDrawMode.NoTransparent:
                            DrawImage(image.Image, tool.ItemImageLocation.X + x, tool.ItemImageLocation.Y + PosY);
                            break;
                        case TDDrawMode.Transparent:
                            DrawImageTransparent(image.Image, tool.ItemImageLocation.X + x, tool.ItemImageLocation.Y + PosY);
                            break;
                        case TDDrawMode.Alpha:
                            DrawImageAlpha(image.Image, tool.ItemImageLocation.X + x, tool.ItemImageLocation.Y + PosY);
                            break;
                    }
                    // An image can carry an extra overlay icon from MyImageStrip. It is placed at
                    // MyImageStripRect relative to the column and row, not relative to the image's
                    // own location.
                    if (image.ImageIndex > -1)
                    {
                        DrawImageAlpha(MyImageStripRect.X + x, MyImageStripRect.Y + PosY, MyImageStripRect.Width, MyImageStripRect.Height, MyImageStrip, image.ImageIndex * MyImageStripRect.Width, 0);
                    }
                }
                int imagestript = tool.ItemImageStripIndex;
                if (imagestript > -1)
                {
                    // Clickable icons react as buttons, but only for the column under the mouse:
                    // the row must be hovered and MySubIndex must equal this column's index i.
                    if (tool.Clickable)
                    {
                        DrawItemButton(Hover && MySubIndex == i, tool.ItemImageLocation.X + x, tool.ItemImageLocation.Y + PosY, imagestript);
                    }
                    else
                    {
                        DrawImageAlpha(tool.ItemImageLocation.X + x, tool.ItemImageLocation.Y + PosY, MyControlImageStripSize.Width, MyControlImageStripSize.Height, MyControlImageStrip, imagestript * MyControlImageStripSize.Width, 0);
                    }
                }
                int textIndex = tool.ItemTextIndex;
                if (textIndex > -1)
                {
                    TDImageGroupTextItem text = Item.TextArray[textIndex];
                    if (text != null)
                    {
                        // The text being edited is skipped here, and the hovered text is only
                        // flagged for DrawItemHoverText, so neither is painted twice.
                        if (MyEditTextItem != text)
                        {
                            int TextWidth = text.Width;
                            int TextPosX = x + MyColumnTextLeft, TextPosY = PosY + (Height - text.Font.Height) / 2;
                            if (MyTextItem == text)
                            {
                                MyDrawTextHover = true;
                            }
                            else
                            {
                                // The clip width is reduced so the text plus MyColumnTextLeft and
                                // 2 pixels fits the column; column width 100, left margin 4 and
                                // text 120 wide give 94.
                                if (MyColumnTextLeft + TextWidth + 2 > width)
                                {
                                    TextWidth = width - MyColumnTextLeft - 2;
                                }
                                // Alignment positions are computed relative to the column and
                                // never start left of MyColumnTextLeft. Center with width 100 and
                                // TextWidth 40 gives x + 30; Right with MyColumnTextRight 4 gives
                                // x + 56. Left keeps the initial x + MyColumnTextLeft.
                                switch (text.Alignment)
                                {
                                    case TDTextAlignment.Center:
                                        TextPosX = (width - TextWidth) / 2;
                                        if (TextPosX < MyColumnTextLeft)
                                        {
                                            TextPosX = MyColumnTextLeft;
                                        }
                                        TextPosX += x;
                                        break;
                                    case TDTextAlignment.Right:
                                        TextPosX = width - MyColumnTextRight - TextWidth;
                                        if (TextPosX < MyColumnTextLeft)
                                        {
                                            TextPosX = MyColumnTextLeft;
                                        }
                                        TextPosX += x;
                                        break;
                                    case TDTextAlignment.Left:
                                        break;
                                }
                                DrawTextLine(text.Font, text.Text, TextPosX, TextPosY, TextWidth, text.Color);
                            }
                        }
                    }
                }
                // Columns stop once the next one would start past MaxWidth, since the rest would
                // lie off the right edge.
                x += width;
                if (x > MaxWidth)
                {
                    return;
                }
            }
        }
        
        /// <summary>
        /// Draws one list-layout item in this order: background box, an optional image on the left
        /// with shadow, border and preview button, then an open button and a vertical separator at
        /// TextPosX. Last comes a column of text boxes from TextBeginIndex up to but not including
        /// TextEndIndex.
        /// </summary>
        protected void DrawItemList(bool UsePreview, bool UseOpen, TDImageGroupRowItem Item, int Index, int GroupIndex, int TextBeginIndex, int TextEndIndex, int TextPosX, int TextHeight, int ImageIndex, int PosX, int PosY, int Width, int Height, int MaxWidth, int MaxHeight)
        {
            bool Hover = MyRowItem == Item ? true : false;
            if (Item.Selected)
            {
                if (Hover)
                {
                    DrawItemBorder(PosX + MyListBorderPadding.Left, PosY + MyListBorderPadding.Top, Width - MyListBorderPadding.Horizontal, Height - MyListBorderPadding.Vertical, MyHoverSelectColor, MyHoverSelectBorderColor);
                }
                else
                {
                    DrawItemBorder(PosX + MyListBorderPadding.Left, PosY + MyListBorderPadding.Top, Width - MyListBorderPadding.Horizontal, Height - MyListBorderPadding.Vertical, MySelectColor, MySelectBorderColor);
                }
            }
            else if (Hover)
            {
                DrawItemBorder(PosX + MyListBorderPadding.Left, PosY + MyListBorderPadding.Top, Width - MyListBorderPadding.Horizontal, Height - MyListBorderPadding.Vertical, MyHoverColor, MyHoverBorderColor);
            }
            // A negative ImageIndex means no image, and then no preview button is drawn either;
            // the open button below is still drawn.
            if (ImageIndex >= 0)
            {
                TDImageGroupImageItem Image = Item.ImageArray[ImageIndex];
                if (Image != null)
                {
                    int X = PosX + MyListImagePadding.Left, Y = PosY + MyListImagePadding.Top;
                    int W = Image.Width, H = Image.Height;
                    if (W > Image.Width)
                    {
                        X += (W - Image.Width) / 2;
                    }
                    else
                    {
                        X += Image.PosX;
                    }
                    // The image is centred vertically when the row is taller than the image plus
                    // padding; Height 100, vertical padding 10 and image height 60 add 15.
                    // Otherwise the image's own PosY offset is used.
                    if (Height > MyListImagePadding.Vertical + Image.Height)
                    {
                        Y += (Height - MyListImagePadding.Vertical - Image.Height) / 2;
                    }
                    else
                    {
                        Y += Image.PosY;
                    }
                    // Hover lifts the image up-left and pushes its shadow down-right, so the
                    // distance between them grows by 2 * MyHoverSize.
                    int ShadowX = X + MyImageShadow;
                    int ShadowY = Y + MyImageShadow;
                    if (Hover)
                    {
                        X -= MyHoverSize;
                        Y -= MyHoverSize;
                        ShadowX += MyHoverSize;
                        ShadowY += MyHoverSize;
                    }
                    // The list layout always uses a rectangular alpha shadow, drawn before the
                    // image so the image covers it. Transparent and Alpha images both go through
                    // the alpha blit.
                    if (Image.UseShadow)
                    {
                        FillRectangleAlpha(ShadowX, ShadowY, W, H, MyImageShadowColor);
                    }
                    switch (Image.Mode)
                    {
                        case TDDrawMode.NoTransparent:
                            DrawImageFast(Image.Image, X, Y, W, H);
                            break;
                        case TDDrawMode.Transparent:
                        case TDDrawMode.Alpha:
                            DrawImageFastAlpha(Image.Image, X, Y, W, H);
                            break;
                    }
                    // The border sits outside the image, enlarged by MyBorderSize on each side.
                    if (Image.UseBorder)
                    {
                        DrawBorderLine(X - MyBorderSize, Y - MyBorderSize, W + MyBorderSize * 2, H + MyBorderSize * 2, MyBorderSize, MyBorderSize, MyBorderSize, MyBorderSize, MyImageBorderColor);
                    }
                    // The preview button sits at the item's bottom-left, and the open button just
                    // left of the separator at TextPosX. Each one lights up only when the row is
                    // hovered and MyHoverType names that button.
                    if (UsePreview)
                    {
                        DrawItemButton(Hover && MyHoverType == TDImageGroupHoverType.ItemButtonPreview, PosX + MyListPreviewButtonLeft, PosY + Height - MyListPreviewButtonBottom - MyControlImageStripSize.Height, SymbolPreview);
                    }
                }
            }

            if (UseOpen)
            {
                DrawItemButton(Hover && MyHoverType == TDImageGroupHoverType.ItemButtonOpen, TextPosX - MyListOpenButtonRight - MyControlImageStripSize.Width, PosY + Height - MyListOpenButtonBottom - MyControlImageStripSize.Height, SymbolOpen);
            }
            int TextInitY = PosY + MyListTextPadding.Top;
            // The separator is two alpha lines side by side in colours A and B when MyBorderSize
            // is 1, otherwise one MyBorderSize-wide rectangle in colour A.
            if (MyBorderSize == 1)
            {
                DrawLineYAlpha(TextPosX, TextInitY, Height - MyListTextPadding.Vertical, MyListBorderColorA);
                DrawLineYAlpha(TextPosX + 1, TextInitY, Height - MyListTextPadding.Vertical, MyListBorderColorB);
            }
            else
            {
                DrawRectangleAlpha(TextPosX, TextInitY, MyBorderSize, Height - MyListTextPadding.Vertical, MyListBorderColorA);
            }
            TextPosX += MyListTextPadding.Left;
            // Each text box is item.Width + MyListTextHorizontal wide and TextHeight tall. Rows
            // advance by TextHeight + MyListTextDistanceY even for null or edited entries, so
            // later texts keep their slot. Drawing stops once the next row would start below
            // MaxHeight.
            for (int value = TextBeginIndex; value < TextEndIndex; value++)
            {
                var item = Item.TextArray[value];
                if (item != null && MyEditTextItem != item)
                {
                    if (MyTextItem == item)
                    {
                        MyDrawTextHover = true;
                    }
                    else
                    {
                        DrawItemText(item, TextPosX, TextInitY, item.Width + MyListTextHorizontal, TextHeight, MyListTextLeft, MyListTextRight);
                    }
                }
                TextInitY += TextHeight + MyListTextDistanceY;
                if (TextInitY > MaxHeight)
                {
                    return;
                }
            }
        }
        
        /// <summary>
        /// Draws one thumbnail-layout item: background box, the image at its own PosX/PosY offset
        /// plus padding, a preview button at bottom-left and an open button at bottom-right. When
        /// UseTitle is set, the title text box is drawn at the text padding offset.
        /// </summary>
        protected void DrawItemThumbnail(bool UsePreview, bool UseOpen, bool UseTitle, TDImageGroupRowItem Item, int IndexY, int GroupIndex, int TextIndex, int TextHeight, int ImageIndex, int PosX, int PosY, int Width, int Height, int MaxWidth, int MaxHeight)
        {
            // Because ?: binds looser than ||, this reads as: hovered when the item is MyRowItem,
            // or when it belongs to the hovered group and its IndexY equals
            // MyThumbnailHoverIndexY. Every item in that group sharing that IndexY is therefore
            // drawn hovered.
            bool Hover = MyRowItem == Item ? true : false || (MyGroupIndex == GroupIndex && MyThumbnailHoverIndexY == IndexY);
            if (Item.Selected)
            {
                if (Hover)
                {
                    DrawItemBorder(PosX + MyThumbnailBorderPadding.Left, PosY + MyThumbnailBorderPadding.Top, Width - MyThumbnailBorderPadding.Horizontal, Height - MyThumbnailBorderPadding.Vertical, MyHoverSelectColor, MyHoverSelectBorderColor);
                }
                else
                {
                    DrawItemBorder(PosX + MyThumbnailBorderPadding.Left, PosY + MyThumbnailBorderPadding.Top, Width - MyThumbnailBorderPadding.Horizontal, Height - MyThumbnailBorderPadding.Vertical, MySelectColor, MySelectBorderColor);
                }
            }
            else if (Hover)
            {
                DrawItemBorder(PosX + MyThumbnailBorderPadding.Left, PosY + MyThumbnailBorderPadding.Top, Width - MyThumbnailBorderPadding.Horizontal, Height - MyThumbnailBorderPadding.Vertical, MyHoverColor, MyHoverBorderColor);
            }
            if (ImageIndex >= 0)
            {
                TDImageGroupImageItem Image = Item.ImageArray[ImageIndex];
                if (Image != null)
                {
                    int X = PosX + Image.PosX + MyThumbnailImagePadding.Left;
                    int Y = PosY + Image.PosY + MyThumbnailImagePadding.Top;
                    int W = Image.Width, H = Image.Height;
                    int ShadowX = X + MyImageShadow;
                    int ShadowY = Y + MyImageShadow;
                    if (Hover)
                    {
                        X -= MyHoverSize;
                        Y -= MyHoverSize;
                        ShadowX += MyHoverSize;
                        ShadowY += MyHoverSize;
                    }
                    // Opaque images get a plain rectangular alpha shadow. Transparent and Alpha
                    // images get their shadow from DrawImageFastShadowAlphaColorAlpha, drawn from
                    // the image itself, and are then drawn with the alpha blit.
                    switch (Image.Mode)
                    {
                        case TDDrawMode.NoTransparent:
                            if (Image.UseShadow)
                            {
                                FillRectangleAlpha(ShadowX, ShadowY, W, H, MyImageShadowColor);
                            }
                            DrawImageFast(Image.Image, X, Y, W, H);
                            break;
                        case TDDrawMode.Transparent:
                            if (Image.UseShadow)
                            {
                                DrawImageFastShadowAlphaColorAlpha(Image.Image, ShadowX, ShadowY, W, H, MyImageShadowColor);
                            }
                            DrawImageFastAlpha(Image.Image, X, Y, W, H);
                            break;
                        case TDDrawMode.Alpha:
                            if (Image.UseShadow)
                            {
                                DrawImageFastShadowAlphaColorAlpha(Image.Image, ShadowX, ShadowY, W, H, MyImageShadowColor);
                            }
                            DrawImageFastAlpha(Image.Image, X, Y, W, H);
                            break;
                    }
                    if (Image.UseBorder)
                    {
                        DrawBorderLine(X - MyBorderSize, Y - MyBorderSize, W + MyBorderSize * 2, H + MyBorderSize * 2, MyBorderSize, MyBorderSize, MyBorderSize, MyBorderSize, MyImageBorderColor);
                    }
                    if (UsePreview)
                    {
                        DrawItemButton(Hover && MyHoverType == TDImageGroupHoverType.ItemButtonPreview, PosX + MyThumbnailPreviewButtonLeft, PosY + Height - MyThumbnailPreviewButtonBottom - MyControlImageStripSize.Height, SymbolPreview);
                    }
                }
            }
            // The open button does not depend on an image and is anchored to the item's
            // bottom-right corner.
            if (UseOpen)
            {
                DrawItemButton(Hover && MyHoverType == TDImageGroupHoverType.ItemButtonOpen, PosX + Width - MyThumbnailOpenButtonRight - MyControlImageStripSize.Width, PosY + Height - MyThumbnailOpenButtonBottom - MyControlImageStripSize.Height, SymbolOpen);
            }
            if (UseTitle)
            {
                if (TextIndex >= 0)
                {
                    TDImageGroupTextItem TextItem = Item.TextArray[TextIndex];
                    if (TextItem != null)
                    {
                        if (MyEditTextItem != TextItem)
                        {
                            int X = PosX + MyThumbnailTextPadding.Left, Y = PosY + MyThumbnailTextPadding.Top;
                            int TextWidth = TextItem.Width + MyThumbnailTextHorizontal;
                            if (MyTextItem == TextItem)
                            {
                                MyDrawTextHover = true;
                            }
                            else
                            {
                                // Title width is the text width plus MyThumbnailTextHorizontal,
                                // capped to the item width minus horizontal padding; item 120,
                                // padding 10 and text 150 give 110.
                                if (TextWidth > Width - MyThumbnailTextPadding.Horizontal)
                                {
                                    TextWidth = Width - MyThumbnailTextPadding.Horizontal;
                                }
                                DrawItemText(TextItem, X, Y, TextWidth, TextHeight, MyThumbnailTextLeft, MyThumbnailTextRight);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Draws two vertical bands at the group's left edge: the move region, then the select
        /// region beside it. The move region's border is its own last pixel column, while the
        /// select region's border is the pixel just past it.
        /// </summary>
        protected void DrawGroupRegion(int PosX, int PosY, int Height)
        {
            FillRectangle(PosX, PosY, MyMoveRegionWidth, Height, MyMoveRegionColor);
            FillRectangle(PosX + MyMoveRegionWidth, PosY, MySelectRegionWidth, Height, MySelectRegionColor);
            DrawLineY(PosX + MyMoveRegionWidth - 1, PosY, Height, MyMoveRegionBorderColor);
            DrawLineY(PosX + MyMoveRegionWidth + MySelectRegionWidth, PosY, Height, MySelectRegionBorderColor);
        }
        /// <summary>
        /// Draws a column-view group in this order: the header strip, then, if the group is
        /// expanded and has column tools and items, the gutter bands, the visible rows, the pinned
        /// column header and finally the hovered text. The header strip is drawn even for collapsed
        /// or empty groups.
        /// </summary>
        protected void DrawGroupColumn(TDImageGroupItem Item, int Index, int PosX, int PosY, int MaxWidth, int MaxHeight)
        {
            DrawGroupStrip(Item, Index, PosX, PosY, Item.GroupWidth, MaxWidth, MaxHeight);
            if (!Item.Expanded)
            {
                return;
            }
            if (!Item.HasColumnTool)
            {
                return;
            }
            if (!Item.HasItem)
            {
                return;
            }
            bool expandtool = Item.ExpandedTool;
            // Finds the first column whose right edge is past x = 0, with StartX as its left edge;
            // PosX + MyGroupPosX = -150 with widths 100, 100, 100 gives BeginIndex 1 and StartX
            // -50. If no column reaches past 0, BeginIndex stays at Length and no columns are
            // drawn.
            int StartX = PosX + MyGroupPosX;
            int BeginIndex = Item.ColumnToolArray.Length;
            for (int i = 0; i < Item.ColumnToolArray.Length; i++)
            {
                StartX += Item.ColumnToolArray[i].Width;
                if (StartX > 0)
                {
                    BeginIndex = i;
                    StartX -= Item.ColumnToolArray[i].Width;
                    break;
                }
            }
            int ItemHeight = Item.ColumnItemHeight;
            // StartIndex is the first row below the top of the view; PosY -530, MyGroupHeight 30
            // and ItemHeight 50 give 500 / 50 = 10. A group still below the top gives a negative
            // quotient, which is clamped to 0. ItemHeight must not be 0, or the division throws.
            int StartIndex = (-PosY - MyGroupHeight) / ItemHeight;
            if (StartIndex < 0)
            {
                StartIndex = 0;
            }
            // Rows start below the header, plus the tool row when it is expanded. The region bands
            // fill from there to the group's bottom.
            int StartY = expandtool ? MyGroupHeight + MyToolHeight : MyGroupHeight;
            DrawGroupRegion(PosX, PosY + StartY, Item.Height - StartY);
            StartY = PosY + StartY + StartIndex * ItemHeight;
            int ItemWidth = Item.ColumnToolWidth;
            // Rows are drawn until one starts below MaxHeight.
            for (int i = StartIndex; i < Item.ItemList.Count; i++)
            {
                DrawItemColumn(Item.ItemList[i], i, Index, Item.ColumnToolArray, BeginIndex, StartX, StartY, ItemWidth, ItemHeight, MaxWidth);
                StartY += ItemHeight;
                if (StartY > MaxHeight)
                {
                    break;
                }
            }
            // The column header is drawn after the rows so it covers rows scrolled beneath its
            // pinned position. It receives StartX, the left edge of column BeginIndex.
            if (expandtool)
            {
                DrawColumnStrip(Item, Index, BeginIndex, StartX, PosX, PosY, Item.ColumnToolWidth, MaxWidth);
            }
            // This runs last so the raised hovered text lies above both the rows and the header.
            DrawItemHoverText(MyColumnTextLeft, MyColumnTextRight);
        }
    }
}
