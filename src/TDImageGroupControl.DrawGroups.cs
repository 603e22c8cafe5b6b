/*
 * Paints the scrollable image-group view and its media player overlay using the control's
 * low-level drawing calls. DrawGroup is the entry point: it clears the background and walks the
 * groups from MyGroupBeginIndex up to MyGroupEndIndex. It sends each group to the column, list or
 * thumbnail painter by its type and stacks the groups downward by each group's Height, then adds
 * the page buttons, the selection counter and the preview. The list and thumbnail painters draw
 * the group strip first and stop there for collapsed or empty groups; otherwise they work out the
 * first visible row from the scroll offset and stop once rows pass the client bottom. The player
 * and preview painters read shared state such as MyPlayerImage, MyPlayerImageMode, MyHoverType and
 * MyMouseButton, and the button painters return their width so a caller can advance along a
 * toolbar.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;

namespace TDDrawUser {
    public partial class TDImageGroupControl : TDScrollControl {
        /// <summary>
        /// Paints one list-style group whose top-left corner is at PosX, PosY. PosY is negative
        /// when the group's top has scrolled above the client area, and the row-skipping below
        /// depends on that.
        /// </summary>
        protected void DrawGroupList(TDImageGroupItem Item, int Index, int PosX, int PosY, int MaxWidth, int MaxHeight) {
            DrawGroupStrip(Item, Index, PosX, PosY, Item.GroupWidth, MaxWidth, MaxHeight);
            // A collapsed group shows only its header strip, and a group with no items stops
            // before its content region is filled.
            if (!Item.Expanded) return;
            if (!Item.HasItem) return;
            bool UseListToolBar = Item.IsListToolVisible;
            int ItemWidth = Item.ListItemWidth;
            int ItemHeight = Item.ListItemHeight;
            int ImageIndex = Item.ListImageIndex;
            int ImageWidth = Item.ListImageWidth;
            int TextIndex = Item.ListTextIndex;
            // TextEndIndex is an exclusive end for the text columns, so ListTextIndex 2 with
            // ListTextCount 3 covers columns 2, 3 and 4.
            int TextEndIndex = Item.ListTextIndex + Item.ListTextCount;
            // Rows begin below the group header and, when the list toolbar is visible, also below
            // the toolbar.
            int StartY = UseListToolBar ? MyGroupHeight + MyToolHeight : MyGroupHeight;
            DrawGroupRegion(PosX, PosY + StartY, Item.Height - StartY);
            // The number of whole rows hidden above the client top. For example, PosY -250, StartY
            // 30 and ItemHeight 40 give 220 / 40 = 5, so rows 0 to 4 are skipped and row 5 starts
            // at Y = -250 + 30 + 200 = -20, partly visible.
            int StartIndex = (-PosY - StartY) / ItemHeight;
            // When the group starts on screen, the numerator is zero or negative, and the clamp
            // makes drawing begin at the first row.
            if (StartIndex < 0) StartIndex = 0;
            bool UsePreview = Item.UsePreview;
            bool UseOpen = Item.UseOpen;
            int X = PosX + MyGroupPosX;
            int Y = PosY + StartY + StartIndex * ItemHeight;
            // Row text starts to the right of the row image plus its horizontal padding, and the
            // same value is shared by every row.
            int TextLeftX = X + ImageWidth + MyListImagePadding.Horizontal;
            int TextHeight = Item.ListTextHeight;
            // Y advances before the bottom check, so the row that crosses MaxHeight is still drawn
            // and only rows starting fully below it are skipped.
            for (int iIndex = StartIndex; iIndex < Item.ItemList.Count; iIndex++) {
                DrawItemList(UsePreview, UseOpen, Item.ItemList[iIndex], iIndex, Index, TextIndex, TextEndIndex, TextLeftX, TextHeight,
                    ImageIndex, X, Y, ItemWidth, ItemHeight, MaxWidth, MaxHeight);
                Y += ItemHeight;
                if (Y > MaxHeight) break;
            }
            // The toolbar is drawn after the rows, so it paints over any row that overlaps it.
            if (UseListToolBar) DrawToolStrip(Item, Index, Item.ListToolArray, PosX, PosY, Item.ListToolWidth, MaxWidth);
            // Hover text is drawn last, bounded by the list text edges, so it lies above every row
            // of this group.
            DrawItemHoverText(MyListTextLeft, MyListTextRight);
        }

        /// <summary>
        /// Paints one thumbnail-style group as a grid, a single column or a single row, depending
        /// on the item's column and row counts. Cell width and height include the thumbnail padding
        /// on top of the image size.
        /// </summary>
        protected void DrawGroupThumbnail(TDImageGroupItem Item, int Index, int PosX, int PosY, int MaxWidth, int MaxHeight) {
            DrawGroupStrip(Item, Index, PosX, PosY, Item.GroupWidth, MaxWidth, MaxHeight);
            if (!Item.Expanded) return;
            if (!Item.HasItem) return;
            bool UseThumbnailToolBar = Item.IsThumbnailToolVisible;
            int ItemWidth = MyThumbnailImagePadding.Horizontal + Item.ThumbnailImageWidth;
            int ItemHeight = MyThumbnailImagePadding.Vertical + Item.ThumbnailImageHeight;
            int TextIndex = Item.ThumbnailTextIndex;
            int TextHeight = Item.ThumbnailTextHeight;
            int ImageIndex = Item.ThumbnailImageIndex;
            int StartY = UseThumbnailToolBar ? MyGroupHeight + MyToolHeight : MyGroupHeight;
            DrawGroupRegion(PosX, PosY + StartY, Item.Height - StartY);
            // StartIndex counts whole grid rows hidden above the client top, computed the same way
            // as in the list painter.
            int StartIndex = (-PosY - StartY) / ItemHeight;
            if (StartIndex < 0) StartIndex = 0;
            // Converts the first visible row into an item index: with 4 columns, row 3 begins at
            // item 12.
            int ItemStartIndex = StartIndex * Item.ThumbnailImageCountX;
            int X = PosX + MyGroupPosX;
            int Y = PosY + StartY + StartIndex * ItemHeight;
            bool UsePreview = Item.UsePreview;
            bool UseOpen = Item.UseOpen;
            bool UseTitle = Item.UseTitle;
            // More than one row uses either the grid or the single-column stack. Otherwise every
            // item goes on one horizontal row.
            if (Item.ThumbnailImageCountY > 1) {
                if (Item.ThumbnailImageCountX > 1) {
                    // The width right of MyGroupPosX is split into ThumbnailImageCountX equal
                    // slots, and X0 centres a cell in the first slot. For example, MaxWidth 820,
                    // MyGroupPosX 20, 4 columns and cell width 150 give slots of 200 and X0 = PosX
                    // + 20 + 25.
                    int X0 = PosX + MyGroupPosX + ((MaxWidth - MyGroupPosX) / Item.ThumbnailImageCountX - ItemWidth) / 2;
                    int iCountX = 0;
                    X = X0;
                    for (int iIndex = ItemStartIndex; iIndex < Item.ItemList.Count; iIndex++) {
                        DrawItemThumbnail(UsePreview, UseOpen, UseTitle, Item.ItemList[iIndex], StartIndex, Index, TextIndex, TextHeight, ImageIndex, X, Y, ItemWidth, ItemHeight, MaxWidth, MaxHeight);
                        // After each cell the next column's X is taken from the full width as
                        // (MaxWidth - MyGroupPosX) * iCountX / columns rather than by adding a
                        // rounded slot width, so rounding does not build up. With 800 and 4
                        // columns, column 2 is X0 + 400.
                        iCountX++;
                        // After the last column the position wraps to X0 on the next row. The
                        // bottom check runs only here, so a row that crosses MaxHeight is always
                        // finished.
                        if (iCountX == Item.ThumbnailImageCountX) {
                            X = X0;
                            Y = Y + ItemHeight;
                            iCountX = 0;
                            StartIndex++;
                            if (Y > MaxHeight) break;
                        }
                        else X = X0 + (MaxWidth - MyGroupPosX) * iCountX / Item.ThumbnailImageCountX;
                    }
                }
                else {
                    // With one column, each item is its own row, so the item index starts at the
                    // first visible row and Y steps by the cell height.
                    for (int iIndex = ItemStartIndex; iIndex < Item.ItemList.Count; iIndex++) {
                        DrawItemThumbnail(UsePreview, UseOpen, UseTitle, Item.ItemList[iIndex], iIndex, Index, TextIndex, TextHeight, ImageIndex, X, Y, ItemWidth, ItemHeight, MaxWidth, MaxHeight);
                        Y += ItemHeight;
                        if (Y > MaxHeight) break;
                    }
                }
            }
            else {
                // Single-row layout: every item from the first one is drawn left to right in steps
                // of the cell width, with no scroll skipping and no bottom check.
                for (int iIndex = 0; iIndex < Item.ItemList.Count; iIndex++) {
                    DrawItemThumbnail(UsePreview, UseOpen, UseTitle, Item.ItemList[iIndex], 0, Index, TextIndex, TextHeight, ImageIndex, X, Y, ItemWidth, ItemHeight, MaxWidth, MaxHeight);
                    X += ItemWidth;
                }
            }
            // The toolbar and then the hover text are painted over the thumbnails, as in the list
            // painter, but using the thumbnail toolbar and text bounds.
            if (UseThumbnailToolBar) DrawToolStrip(Item, Index, Item.ThumbnailToolArray, PosX, PosY, Item.ThumbnailToolWidth, MaxWidth);
            DrawItemHoverText(MyThumbnailTextLeft, MyThumbnailTextRight);
        }

        /// <summary>
        /// Draws one player toolbar button: a background frame from MyPlayerImageStrip and a symbol
        /// from MyPlayerSymbolStrip. Each symbol has four frames of symbol width: 0 normal, 1
        /// hover, 2 pressed and 3 disabled. For example, width 16, SymbolIndex 2 and hover give
        /// offset 2 * 64 + 16 = 144. It returns the button width so the caller can move to the next
        /// button.
        /// </summary>
        protected int DrawPlayerButton(bool Enabled, TDImageGroupHoverType HoverType, int PosX, int PosY, int SymbolIndex) {
            // A disabled button uses the plain background frame and the fourth symbol frame,
            // whatever the hover state.
            if (!Enabled) {
                DrawImageAlpha(PosX, PosY, MyPlayerButtonWidth, MyPlayerImageStripHeight, MyPlayerImageStrip, 0, 0);
                DrawImageAlpha(PosX + MyPlayerSymbolStripRect.X, PosY + MyPlayerSymbolStripRect.Y,
                    MyPlayerSymbolStripRect.Width, MyPlayerSymbolStripRect.Height,
                    MyPlayerSymbolStrip, SymbolIndex * (MyPlayerSymbolStripRect.Width * 4) + MyPlayerSymbolStripRect.Width * 3,
                    0);
                return MyPlayerButtonWidth;
            }
            // The button is hovered when the control's current hover target equals this button's
            // type. With no mouse button held, the raised background frame at offset
            // MyPlayerButtonWidth and the hover symbol are used.
            if (MyHoverType == HoverType) {
                if (MyMouseButton == MouseButtons.None) {
                    DrawImageAlpha(PosX, PosY, MyPlayerButtonWidth, MyPlayerImageStripHeight, MyPlayerImageStrip,
                        MyPlayerButtonWidth, 0);
                    DrawImageAlpha(PosX + MyPlayerSymbolStripRect.X, PosY + MyPlayerSymbolStripRect.Y,
                        MyPlayerSymbolStripRect.Width, MyPlayerSymbolStripRect.Height,
                        MyPlayerSymbolStrip, SymbolIndex * (MyPlayerSymbolStripRect.Width * 4) + MyPlayerSymbolStripRect.Width,
                        0);
                }
                else {
                    // While a mouse button is held over it, the button keeps the plain background
                    // and shows the pressed symbol frame.
                    DrawImageAlpha(PosX, PosY, MyPlayerButtonWidth, MyPlayerImageStripHeight, MyPlayerImageStrip,
                        0, 0);
                    DrawImageAlpha(PosX + MyPlayerSymbolStripRect.X, PosY + MyPlayerSymbolStripRect.Y,
                        MyPlayerSymbolStripRect.Width, MyPlayerSymbolStripRect.Height,
                        MyPlayerSymbolStrip, SymbolIndex * (MyPlayerSymbolStripRect.Width * 4) + MyPlayerSymbolStripRect.Width * 2,
                        0);
                }
            }
            else {
                // A button that is not hovered uses the plain background and the first, normal
                // symbol frame.
                DrawImageAlpha(PosX, PosY, MyPlayerButtonWidth, MyPlayerImageStripHeight, MyPlayerImageStrip,
                    0, 0);
                DrawImageAlpha(PosX + MyPlayerSymbolStripRect.X, PosY + MyPlayerSymbolStripRect.Y,
                    MyPlayerSymbolStripRect.Width, MyPlayerSymbolStripRect.Height,
                    MyPlayerSymbolStrip, SymbolIndex * (MyPlayerSymbolStripRect.Width * 4),
                    0);
            }
            return MyPlayerButtonWidth;
        }

        /// <summary>
        /// Same frame selection as DrawPlayerButton, plus a colour swatch filled into
        /// MyPlayerBackColorRect. It is painted after the images in every state, so it always sits
        /// on top.
        /// </summary>
        protected int DrawPlayerButtonColor(bool Enabled, TDImageGroupHoverType HoverType, int PosX, int PosY, int SymbolIndex, uint Color) {
            if (!Enabled) {
                DrawImageAlpha(PosX, PosY, MyPlayerButtonWidth, MyPlayerImageStripHeight, MyPlayerImageStrip, 0, 0);
                DrawImageAlpha(PosX + MyPlayerSymbolStripRect.X, PosY + MyPlayerSymbolStripRect.Y,
                    MyPlayerSymbolStripRect.Width, MyPlayerSymbolStripRect.Height,
                    MyPlayerSymbolStrip, SymbolIndex * (MyPlayerSymbolStripRect.Width * 4) + MyPlayerSymbolStripRect.Width * 3,
                    0);
                // The swatch is drawn on disabled buttons too, so the colour stays visible while
                // the button cannot be used.
                FillRectangle(PosX + MyPlayerBackColorRect.X, PosY + MyPlayerBackColorRect.Y, MyPlayerBackColorRect.Width, MyPlayerBackColorRect.Height, Color);
                return MyPlayerButtonWidth;
            }
            if (MyHoverType == HoverType) {
                if (MyMouseButton == MouseButtons.None) {
                    DrawImageAlpha(PosX, PosY, MyPlayerButtonWidth, MyPlayerImageStripHeight, MyPlayerImageStrip,
                        MyPlayerButtonWidth, 0);
                    DrawImageAlpha(PosX + MyPlayerSymbolStripRect.X, PosY + MyPlayerSymbolStripRect.Y,
                        MyPlayerSymbolStripRect.Width, MyPlayerSymbolStripRect.Height,
                        MyPlayerSymbolStrip, SymbolIndex * (MyPlayerSymbolStripRect.Width * 4) + MyPlayerSymbolStripRect.Width,
                        0);
                }
                else {
                    DrawImageAlpha(PosX, PosY, MyPlayerButtonWidth, MyPlayerImageStripHeight, MyPlayerImageStrip, 0, 0);
                    DrawImageAlpha(PosX + MyPlayerSymbolStripRect.X, PosY + MyPlayerSymbolStripRect.Y,
                        MyPlayerSymbolStripRect.Width, MyPlayerSymbolStripRect.Height,
                        MyPlayerSymbolStrip, SymbolIndex * (MyPlayerSymbolStripRect.Width * 4) + MyPlayerSymbolStripRect.Width * 2,
                        0);
                }
                FillRectangle(PosX + MyPlayerBackColorRect.X, PosY + MyPlayerBackColorRect.Y, MyPlayerBackColorRect.Width, MyPlayerBackColorRect.Height, Color);
            }
            else {
                DrawImageAlpha(PosX, PosY, MyPlayerButtonWidth, MyPlayerImageStripHeight, MyPlayerImageStrip, 0, 0);
                DrawImageAlpha(PosX + MyPlayerSymbolStripRect.X, PosY + MyPlayerSymbolStripRect.Y,
                    MyPlayerSymbolStripRect.Width, MyPlayerSymbolStripRect.Height,
                    MyPlayerSymbolStrip, SymbolIndex * (MyPlayerSymbolStripRect.Width * 4),
                    0);
                FillRectangle(PosX + MyPlayerBackColorRect.X, PosY + MyPlayerBackColorRect.Y, MyPlayerBackColorRect.Width, MyPlayerBackColorRect.Height, Color);
            }
            return MyPlayerButtonWidth;
        }

        /// <summary>
        /// In the image strip, the separator frame follows the two button frames and two border
        /// frames, so its offset is 2 * button width + 2 * border width.
        /// </summary>
        protected int DrawPlayerSeperator(int PosX, int PosY) {
            DrawImageAlpha(PosX, PosY, MyPlayerSeperatorWidth, MyPlayerImageStripHeight, MyPlayerImageStrip,
                MyPlayerButtonWidth * 2 + MyPlayerBorderWidth * 2, 0);
            return MyPlayerSeperatorWidth;
        }

        /// <summary>
        /// Border frames follow the two button frames in the strip, and ImageIndex picks one. For
        /// example, ImageIndex 1 starts at 2 * button width + border width. The return value lets
        /// the caller advance past it.
        /// </summary>
        protected int DrawPlayerBorder(int PosX, int PosY, int ImageIndex) {
            DrawImageAlpha(PosX, PosY, MyPlayerBorderWidth, MyPlayerImageStripHeight, MyPlayerImageStrip,
                MyPlayerButtonWidth * 2 + ImageIndex * MyPlayerBorderWidth, 0);
            return MyPlayerBorderWidth;
        }

        /// <summary>
        /// The volume button has no hover or pressed look. Disabled, it shows the symbol's first
        /// frame; enabled, it shows the frame chosen by MyPlayerVolumeIndex, which offsets by whole
        /// symbol widths within that symbol's group.
        /// </summary>
        protected int DrawPlayerVolume(bool Enabled, int PosX, int PosY, int SymbolIndex) {
            if (!Enabled) {
                DrawImageAlpha(PosX, PosY, MyPlayerButtonWidth, MyPlayerImageStripHeight, MyPlayerImageStrip, 0, 0);
                DrawImageAlpha(PosX + MyPlayerSymbolStripRect.X, PosY + MyPlayerSymbolStripRect.Y,
                    MyPlayerSymbolStripRect.Width, MyPlayerSymbolStripRect.Height,
                    MyPlayerSymbolStrip, SymbolIndex * (MyPlayerSymbolStripRect.Width * 4), 0);
                return MyPlayerButtonWidth;
            }
            DrawImageAlpha(PosX, PosY, MyPlayerButtonWidth, MyPlayerImageStripHeight, MyPlayerImageStrip, 0, 0);
            DrawImageAlpha(PosX + MyPlayerSymbolStripRect.X, PosY + MyPlayerSymbolStripRect.Y,
                MyPlayerSymbolStripRect.Width, MyPlayerSymbolStripRect.Height,
                MyPlayerSymbolStrip, SymbolIndex * (MyPlayerSymbolStripRect.Width * 4) + MyPlayerVolumeIndex *
                MyPlayerSymbolStripRect.Width, 0);
            return MyPlayerButtonWidth;
        }

        /// <summary>
        /// Centres the title box at the top edge, sized from the pre-measured title width plus
        /// padding. Nothing is drawn while the title is null.
        /// </summary>
        protected void DrawPlayerTitle(int MaxWidth) {
            if (MyPlayerTextTitle == null) return;
            int Width = MyPlayerTextTitleWidth + MyPlayerTextPadding.Horizontal;
            int Height = MyFont.Height + MyPlayerTextPadding.Vertical;
            int X = (MaxWidth - Width) / 2;
            FillRectangleAlpha(X, 0, Width, Height, MyPlayerTextBackColor);
            DrawTextLine(MyFont, MyPlayerTextTitle, X + MyPlayerTextPadding.Left, MyPlayerTextPadding.Top, MyPlayerTextColor);
            DrawBorderLine(X, 0, Width, Height, MyBorderSize, MyBorderSize, MyBorderSize, MyBorderSize, MyPlayerSliderBorderColor);
        }

        /// <summary>
        /// Paints the player's main picture. In thumbnail mode it fits MyPlayerItem.Image between
        /// the title row and the button strip and slider bar, with 5 extra pixels kept free, and
        /// records where it went in MyPlayerImageRect. Otherwise it draws the current frame, or an
        /// error box when there is none.
        /// </summary>
        protected void DrawPlayerImage(int MaxWidth) {
            if (MyPlayerUseThumbnail) {
                int TextHeight = MyFont.Height + MyPlayerTextPadding.Vertical;
                int MaxImageWidth = ClientWidth - MyPlayerImagePadding.Horizontal;
                // Available height removes the title text row, the button strip, the slider bar
                // and 5 more pixels from the client height.
                int MaxImageHeight = ClientHeight - MyPlayerImagePadding.Vertical - TextHeight - MyPlayerImageStripHeight - MyPlayerSliderBarHeight - 5;
                int Width = MyPlayerItem.Image.Width;
                int Height = MyPlayerItem.Image.Height;
                int X = (MaxImageWidth - Width) / 2;
                int Y = (MaxImageHeight - Height) / 2;
                // A negative centring offset means the image is larger than the free area in that
                // direction, so it is scaled down to fit instead of drawn at its own size.
                if (X < 0 || Y < 0) {
                    // Each available size is raised to at least 100 before fitting, so a very
                    // small window still gets a target of usable size.
                    MyPlayerImageRect = GetVideoRect(Width, Height, (MaxImageWidth < 100) ? 100 : MaxImageWidth, (MaxImageHeight < 100) ? 100 : MaxImageHeight);
                    // The fitted rectangle is centred in the free area and shifted down below the
                    // title row, mirroring the unscaled branch.
                    MyPlayerImageRect.X = MyPlayerImagePadding.Left + (MaxImageWidth - MyPlayerImageRect.Width) / 2;
                    MyPlayerImageRect.Y = MyPlayerImagePadding.Top + TextHeight + (MaxImageHeight - MyPlayerImageRect.Height) / 2;
                    DrawImageFastAlpha(MyPlayerItem.Image, MyPlayerImageRect.X, MyPlayerImageRect.Y, MyPlayerImageRect.Width, MyPlayerImageRect.Height);
                }
                else {
                    MyPlayerImageRect.X = MyPlayerImagePadding.Left + X;
                    MyPlayerImageRect.Y = MyPlayerImagePadding.Top + Y + TextHeight;
                    MyPlayerImageRect.Width = Width;
                    MyPlayerImageRect.Height = Height;
                    DrawImageAlpha(MyPlayerItem.Image, MyPlayerImageRect.X, MyPlayerImageRect.Y);
                }
                // When the pointer is over the image index area, it is shown with a translucent
                // white wash, a border in the current player colour and a selection overlay with
                // alpha 128. The border is grown by half the border size on each side, so a border
                // size of 3 adds 1 pixel per side by integer division.
                if (MyHoverType == TDImageGroupHoverType.PlayerImageIndex) {
                    FillRectangleAlpha(MyPlayerImageIndexRect.X, MyPlayerImageIndexRect.Y, MyPlayerImageIndexRect.Width, MyPlayerImageIndexRect.Height, 0x40FFFFFF);
                    DrawBorderLine(MyPlayerImageIndexRect.X - MyBorderSize / 2, MyPlayerImageIndexRect.Y - MyBorderSize / 2, MyPlayerImageIndexRect.Width + (MyBorderSize / 2) * 2, MyPlayerImageIndexRect.Height + (MyBorderSize / 2) * 2, MyBorderSize, MyBorderSize, MyBorderSize, MyBorderSize, MyPlayerBackColorArray[MyPlayerColorIndex]);
                    DrawRectangleSelectAlpha(MyPlayerImageIndexRect.X, MyPlayerImageIndexRect.Y, MyPlayerImageIndexRect.Width, MyPlayerImageIndexRect.Height, 128);
                }
            }
            else {
                // Without a frame, only an error box can appear, and only when the error flag is
                // set and error text exists. The method returns either way, so the switch below
                // always has an image.
                if (MyPlayerImage == null) {
                    if (MyPlayerError && MyPlayerTextError != null) {
                        int MaxImageHeight = ClientHeight;
                        // The box is 20 pixels wider than text plus padding, and the text is moved
                        // right by 10, leaving equal margins. The stop icon is placed 16 pixels up
                        // and left so it overlaps the box's top-left corner.
                        int Width = MyPlayerTextErrorWidth + MyPlayerTextPadding.Horizontal + 20;
                        int Height = MyFont.Height + MyPlayerTextPadding.Vertical;
                        int X = (MaxWidth - Width) / 2;
                        int Y = (MaxImageHeight - Height) / 2;
                        FillRectangleAlpha(X, Y, Width, Height, MyPlayerTextBackColor);
                        DrawTextLine(MyFont, MyPlayerTextError, X + MyPlayerTextPadding.Left + 10, Y + MyPlayerTextPadding.Top, MyPlayerTextColor);
                        DrawRectangle(X, Y, Width, Height, MyPlayerSliderBorderColor);
                        DrawImageTransparent(TDSymbolImages.StopLarge, X - 16, Y - 16);
                    }
                    return;
                }
                // The draw mode chooses plain copy, colour-key transparency or alpha blending at
                // MyPlayerImagePosition. Any other mode draws nothing.
                switch (MyPlayerImageMode) {
                    case TDDraw.TDDrawMode.Copy:
                        DrawImage(MyPlayerImage, MyPlayerImagePosition.X, MyPlayerImagePosition.Y);
                        break;
                    case TDDraw.TDDrawMode.Transparent:
                        DrawImageTransparent(MyPlayerImage, MyPlayerImagePosition.X, MyPlayerImagePosition.Y);
                        break;
                    case TDDraw.TDDrawMode.Alpha:
                        DrawImageAlpha(MyPlayerImage, MyPlayerImagePosition.X, MyPlayerImagePosition.Y);
                        break;
                }
            }
        }

        /// <summary>
        /// Paints the bottom slider bar: a label box at each end, both sized from the duration text
        /// width, with the progress bar between them. The left box shows the duration text and the
        /// right box shows the position text.
        /// </summary>
        protected void DrawPlayerSlider(int MaxWidth) {
            int SliderY = ClientHeight - MyPlayerSliderBarHeight;
            int DurationWidth = MyPlayerTextDurationWidth + MyPlayerTextPadding.Horizontal;
            int DurationX1 = 0;
            int DurationX2 = MaxWidth - DurationWidth;
            // If both labels plus a 40-pixel minimum bar do not fit, the labels are pushed outward
            // by half the shortfall each, partly off screen, so the bar keeps its room. For
            // example, label width 100 and MaxWidth 200 give a shortfall of 40, so the labels sit
            // at -20 and 120.
            if (DurationWidth + DurationWidth + 40 > MaxWidth) {
                int GapForTextWidth = DurationWidth + DurationWidth + 40 - MaxWidth;
                int GapForTextWidthHalf = GapForTextWidth / 2;
                DurationX1 -= GapForTextWidthHalf;
                DurationX2 += GapForTextWidthHalf;
            }

            int BarPosX = DurationX1 + DurationWidth;
            // The bar spans the space between the labels, minus two border widths on each side. In
            // the example above it is 40 - 4 * MyBorderSize.
            int BarWidth = DurationX2 - DurationX1 - DurationWidth - MyBorderSize * 4;
            int PosX = 0, SliderX = 0;
            // A duration of 0 or 1 would divide by zero or leave nothing to scale, so the bar
            // stays empty. Otherwise the position maps linearly onto the bar. For example,
            // duration 101, position 50 and BarWidth 400 give 200.
            if (MyPlayerDuration > 1) {
                PosX = Convert.ToInt32(MyPlayerPosition * BarWidth / (MyPlayerDuration - 1));
                SliderX = Convert.ToInt32(MyPlayerSliderPosition * BarWidth / (MyPlayerDuration - 1));
            }

            // The played part is filled in the slider colour and the rest in the back colour. Both
            // are inset by two border widths, so together they cover exactly BarWidth.
            FillRectangleAlpha(BarPosX + MyBorderSize * 2, SliderY + MyBorderSize * 2, PosX, MyPlayerSliderBarHeight - MyBorderSize * 4, MyPlayerSliderColor);
            FillRectangleAlpha(BarPosX + PosX + MyBorderSize * 2, SliderY + MyBorderSize * 2, BarWidth - PosX, MyPlayerSliderBarHeight - MyBorderSize * 4, MyPlayerSliderBackColor);

            // The second position is marked with a one-pixel vertical line and is not shown while
            // it maps to 0.
            if (SliderX > 0) DrawLineYAlpha(BarPosX + SliderX + MyBorderSize, SliderY + MyBorderSize * 2, MyPlayerSliderBarHeight - MyBorderSize * 4, MyPlayerSliderColor);

            // Label boxes are painted after the bar so their backgrounds sit over the bar's ends.
            FillRectangleAlpha(DurationX1, SliderY, DurationWidth, MyPlayerSliderBarHeight, MyPlayerTextBackColor);
            FillRectangleAlpha(DurationX2, SliderY, DurationWidth, MyPlayerSliderBarHeight, MyPlayerTextBackColor);
            DrawTextLine(MyFont, MyPlayerTextDuration, DurationX1 + MyPlayerTextPadding.Left, SliderY + MyPlayerTextPadding.Top, MyPlayerTextColor);
            DrawTextLine(MyFont, MyPlayerTextPosition, DurationX2 + MyPlayerTextPadding.Left, SliderY + MyPlayerTextPadding.Top, MyPlayerTextColor);
            DrawBorderLine(0, SliderY, MaxWidth, MyPlayerSliderBarHeight, MyBorderSize, MyBorderSize, MyBorderSize, MyBorderSize, MyPlayerSliderBorderColor);
            // Dividers separate the labels from the bar: single lines for a 1-pixel border,
            // otherwise filled strips of border width, with the left one ending at BarPosX.
            if (MyBorderSize == 1) {
                DrawLineY(BarPosX, SliderY, MyPlayerSliderBarHeight, MyPlayerSliderBorderColor);
                DrawLineY(DurationX2 - 1, SliderY, MyPlayerSliderBarHeight, MyPlayerSliderBorderColor);
            }
            else {
                FillRectangle(BarPosX + 1 - MyBorderSize, SliderY, MyBorderSize, MyPlayerSliderBarHeight, MyPlayerSliderBorderColor);
                FillRectangle(DurationX2 - 1, SliderY, MyBorderSize, MyPlayerSliderBarHeight, MyPlayerSliderBorderColor);
            }
        }

        /// <summary>
        /// Stacks the audio text lines as boxes, centred as a block between the top title row and
        /// the button strip and slider at the bottom, with each line centred horizontally. It does
        /// nothing while the array is null.
        /// </summary>
        protected void DrawPlayerAudioText(int MaxWidth, int MaxHeight) {
            if (MyPlayerAudioTextArray == null) return;
            int TextHeight = MyFont.Height + MyPlayerTextPadding.Vertical;
            // Height of all lines with gaps only between them: 3 lines of height 20 with a
            // distance of 5 give 3 * 25 - 5 = 70.
            int TotalHeight = MyPlayerAudioTextArray.Length * (TextHeight + MyPlayerAudioTextDistance) - MyPlayerAudioTextDistance;
            // Starts below the title row plus one gap, then centres the block in the height left
            // after the bottom strip, slider and spacing.
            int Y = TextHeight + MyPlayerAudioTextDistance + (MaxHeight - TextHeight - MyPlayerAudioTextDistance - MyPlayerImageStripHeight - MyPlayerSliderBarHeight - MyPlayerAudioTextDistance - MyPlayerToolBarDistance - TotalHeight) / 2;
            for (int i = 0; i < MyPlayerAudioTextArray.Length; i++) {
                int TextWidth = MyPlayerAudioTextWidthArray[i] + MyPlayerTextPadding.Horizontal;
                int X = (MaxWidth - TextWidth) / 2;
                // A line wider than the space between the side margins is pinned to the left
                // margin and its box is narrowed to fit. DrawTextLine gets the narrowed width as
                // its limit.
                if (X < MyPlayerAudioTextDistance) {
                    X = MyPlayerAudioTextDistance;
                    TextWidth = MaxWidth - MyPlayerAudioTextDistance * 2;
                }
                FillRectangleAlpha(X, Y, TextWidth, TextHeight, MyPlayerTextBackColor);
                DrawTextLine(MyFont, MyPlayerAudioTextArray[i], X + MyPlayerTextPadding.Left, Y + MyPlayerTextPadding.Top, TextWidth - MyPlayerTextPadding.Right - 2, MyPlayerTextColor);
                DrawBorderLine(X, Y, TextWidth, TextHeight, MyBorderSize, MyBorderSize, MyBorderSize, MyBorderSize, MyPlayerSliderBorderColor);
                Y += TextHeight + MyPlayerAudioTextDistance;
            }
        }

        /// <summary>
        /// Draws the title box offset by MyPreviewTextLocation from the preview image's corner. A
        /// translucent shadow goes first, then an opaque back, the text and a border, so the shadow
        /// only shows at the offset edges.
        /// </summary>
        protected void DrawPreviewTitle(int PosX, int PosY) {
            if (MyPlayerTextTitle == null) return;
            int Width = MyPlayerTextTitleWidth + MyPreviewTextPadding.Horizontal;
            int Height = MyFont.Height + MyPreviewTextPadding.Vertical;
            int X = PosX + MyPreviewTextLocation.X;
            int Y = PosY + MyPreviewTextLocation.Y;
            FillRectangleAlpha(X + MyPreviewTextShadowLocation.X, Y + MyPreviewTextShadowLocation.X, Width, Height, MyPreviewTextShadowColor);
            FillRectangle(X, Y, Width, Height, MyPreviewTextBackColor);
            DrawTextLine(MyFont, MyPlayerTextTitle, X + MyPreviewTextPadding.Left, Y + MyPreviewTextPadding.Top, MyPreviewTextColor);
            DrawBorderLine(X, Y, Width, Height, MyBorderSize, MyBorderSize, MyBorderSize, MyBorderSize, MyPreviewTextBorderColor);
        }

        /// <summary>
        /// PosY is the bottom edge of the preview image, and the labels are drawn above it by the
        /// text height plus the location offset. The duration box sits at the left, and both boxes
        /// use the duration text width.
        /// </summary>
        protected void DrawPreviewPosition(int PosX, int PosY, int Width) {
            int TextWidth = MyPlayerTextDurationWidth + MyPreviewTextPadding.Horizontal;
            int TextHeight = MyFont.Height + MyPreviewTextPadding.Vertical;
            int X = PosX + MyPreviewTextLocation.X;
            int Y = PosY - TextHeight - MyPreviewTextLocation.Y;
            FillRectangleAlpha(X + MyPreviewTextShadowLocation.X, Y + MyPreviewTextShadowLocation.X, TextWidth, TextHeight, MyPreviewTextShadowColor);
            FillRectangle(X, Y, TextWidth, TextHeight, MyPreviewTextBackColor);
            DrawTextLine(MyFont, MyPlayerTextDuration, X + MyPreviewTextPadding.Left, Y + MyPreviewTextPadding.Top, MyPreviewTextColor);
            DrawBorderLine(X, Y, TextWidth, TextHeight, MyBorderSize, MyBorderSize, MyBorderSize, MyBorderSize, MyPreviewTextBorderColor);
            // The position label is right-aligned to the preview width. If that would overlap the
            // duration label, it is placed just after that label instead, with a 10-pixel gap.
            int X2 = PosX + Width - TextWidth - MyPreviewTextLocation.X;
            if (X + TextWidth + 10 > X2) { X += TextWidth + 10; }
            else { X = X2; }
            FillRectangleAlpha(X + MyPreviewTextShadowLocation.X, Y + MyPreviewTextShadowLocation.X, TextWidth, TextHeight, MyPreviewTextShadowColor);
            FillRectangle(X, Y, TextWidth, TextHeight, MyPreviewTextBackColor);
            DrawTextLine(MyFont, MyPlayerTextPosition, X + MyPreviewTextPadding.Left, Y + MyPreviewTextPadding.Top, MyPreviewTextColor);
            DrawBorderLine(X, Y, TextWidth, TextHeight, MyBorderSize, MyBorderSize, MyBorderSize, MyBorderSize, MyPreviewTextBorderColor);
        }

        /// <summary>
        /// Paints the floating preview at MyPreviewRect, offset by MyPlayerImagePosition, with the
        /// backdrop and border depending on the draw mode. It does nothing when there is no frame.
        /// </summary>
        protected void DrawPreviewImage() {
            if (MyPlayerImage == null) return;
            int PosX = MyPreviewRect.X, PosY = MyPreviewRect.Y;
            int Width = MyPlayerImage.Width, Height = MyPlayerImage.Height;
            switch (MyPlayerImageMode) {
                // In copy mode the shadow and border hug the image at its own size, so the title
                // and position labels line up with the image.
                case TDDraw.TDDrawMode.Copy:
                    PosX += MyPlayerImagePosition.X;
                    PosY += MyPlayerImagePosition.Y;
                    FillRectangleAlpha(PosX + MyPreviewShadowLocation.X, PosY + MyPreviewShadowLocation.Y, MyPlayerImage.Width, MyPlayerImage.Height, MyPreviewImageShadowColor);
                    DrawImage(MyPlayerImage, MyPreviewRect.X + MyPlayerImagePosition.X, MyPreviewRect.Y + MyPlayerImagePosition.Y);
                    DrawBorderLine(PosX - MyBorderSize, PosY - MyBorderSize, MyPlayerImage.Width + MyBorderSize * 2, MyPlayerImage.Height + MyBorderSize * 2, MyBorderSize, MyBorderSize, MyBorderSize, MyBorderSize, MyPreviewImageBorderColor);
                    DrawPreviewTitle(PosX, PosY);
                    if (MyPlayerUsePosition) {
                        // PosY + Height is the image's bottom edge, which DrawPreviewPosition uses
                        // to place the labels just above it.
                        DrawPreviewPosition(PosX, PosY + Height, Width);
                    }
                    break;
                case TDDraw.TDDrawMode.Transparent:
                    // When position labels are shown, the backdrop covers the whole preview
                    // rectangle from its corner, so the labels line up with that frame while the
                    // image itself is still drawn at its offset. Otherwise the frame follows the
                    // offset image.
                    if (MyPlayerUsePosition) {
                        Width = MyPreviewRect.Width;
                        Height = MyPreviewRect.Height;
                    }
                    else {
                        PosX += MyPlayerImagePosition.X;
                        PosY += MyPlayerImagePosition.Y;
                    }
                    FillRectangleAlpha(PosX - MyPreviewAlphaBorderSize, PosY - MyPreviewAlphaBorderSize, Width + MyPreviewAlphaBorderSize * 2, Height + MyPreviewAlphaBorderSize * 2, MyPreviewImageBackColor);
                    DrawImageTransparent(MyPlayerImage, MyPreviewRect.X + MyPlayerImagePosition.X, MyPreviewRect.Y + MyPlayerImagePosition.Y);
                    DrawBorderLine(PosX - MyPreviewAlphaBorderSize, PosY - MyPreviewAlphaBorderSize, Width + MyPreviewAlphaBorderSize * 2, Height + MyPreviewAlphaBorderSize * 2, MyBorderSize, MyBorderSize, MyBorderSize, MyBorderSize, MyPreviewImageBorderColor);
                    DrawPreviewTitle(PosX, PosY);
                    if (MyPlayerUsePosition) {
                        DrawPreviewPosition(PosX, PosY + Height, Width);
                    }
                    break;
                // Alpha mode frames the preview the same way as transparent mode and differs only
                // in using alpha blending for the image.
                case TDDraw.TDDrawMode.Alpha:
                    if (MyPlayerUsePosition) {
                        Width = MyPreviewRect.Width;
                        Height = MyPreviewRect.Height;
                    }
                    else {
                        PosX += MyPlayerImagePosition.X;
                        PosY += MyPlayerImagePosition.Y;
                    }
                    FillRectangleAlpha(PosX - MyPreviewAlphaBorderSize, PosY - MyPreviewAlphaBorderSize, Width + MyPreviewAlphaBorderSize * 2, Height + MyPreviewAlphaBorderSize * 2, MyPreviewImageBackColor);
                    DrawImageAlpha(MyPlayerImage, MyPreviewRect.X + MyPlayerImagePosition.X, MyPreviewRect.Y + MyPlayerImagePosition.Y);
                    DrawBorderLine(PosX - MyPreviewAlphaBorderSize, PosY - MyPreviewAlphaBorderSize, Width + MyPreviewAlphaBorderSize * 2, Height + MyPreviewAlphaBorderSize * 2, MyBorderSize, MyBorderSize, MyBorderSize, MyBorderSize, MyPreviewImageBorderColor);
                    DrawPreviewTitle(PosX, PosY);
                    if (MyPlayerUsePosition) {
                        DrawPreviewPosition(PosX, PosY + Height, Width);
                    }
                    break;
            }
        }

        /// <summary>
        /// Shows the number of selected rows in a badge at the top right, drawn with a shadow and
        /// fixed green colours. It draws nothing when no row is selected.
        /// </summary>
        protected void DrawSelectCount() {
            if (MyRowSelectList.Count == 0) return;
            string strCounter = MyRowSelectList.Count.ToString();
            int TextWidth = this.GetTextWidth(MyFont, strCounter);
            // The badge is moved left by twice the shadow size and down by one, so its shadow,
            // offset by the same size, stays inside the client area.
            int X = ClientWidth - TextWidth - MySelectCountTextPadding.Horizontal - MySelectCountShadowSize * 2;
            int Y = MySelectCountShadowSize;
            int BackWidth = TextWidth + MySelectCountTextPadding.Horizontal;
            int BackHeight = MyFont.Height + MySelectCountTextPadding.Vertical;
            FillRectangleAlpha(X + MySelectCountShadowSize, Y + MySelectCountShadowSize, BackWidth, BackHeight, MyButtonShadowColor);
            FillRectangle(X, Y, BackWidth, BackHeight, 0xFFE8FFF0);
            DrawBorderLine(X, Y, BackWidth, BackHeight, MyBorderSize, MyBorderSize, MyBorderSize, MyBorderSize, 0xFF70FF80);
            DrawTextLine(MyFont, strCounter, X + MySelectCountTextPadding.Left, Y + MySelectCountTextPadding.Top, TextWidth, 0xFF00A000);
        }

        /// <summary>
        /// Main paint pass: clears the background, then draws the group range, the page buttons,
        /// the selection counter and the preview, in that order, so later layers cover earlier
        /// ones.
        /// </summary>
        protected void DrawGroup() {
            // The background is filled before the empty check, so an empty list still repaints
            // cleanly.
            FillBackground(MyBackColor);

            if (MyItemList.Count == 0) return;
            // Groups shift left by the horizontal scroll and are stacked downward from
            // MyGroupPosY, each one advancing Y by its own Height.
            int X = - ScrollPosX;
            int Y = MyGroupPosY;
            int MaxWidth = ClientWidth;
            int MaxHeight = ClientHeight;
            // The hover-text flag is cleared at the start of each paint pass, before any group
            // painter runs.
            MyDrawTextHover = false;
            for (int iIndex = MyGroupBeginIndex; iIndex < MyGroupEndIndex; iIndex++) {
                TDImageGroupItem Item = MyItemList[iIndex];
                switch (Item.Type) {
                    case TDImageGroupType.Column:
                        DrawGroupColumn(Item, iIndex, X, Y, MaxWidth, MaxHeight);
                        break;
                    case TDImageGroupType.List:
                        DrawGroupList(Item, iIndex, X, Y, MaxWidth, MaxHeight);
                        break;
                    case TDImageGroupType.Thumbnail:
                        DrawGroupThumbnail(Item, iIndex, X, Y, MaxWidth, MaxHeight);
                        break;
                }
                Y += Item.Height;
            }
            // Page buttons are drawn only when the client is taller than two buttons.
            if (MaxHeight > MyPageButtonSize.Height * 2) {   //PageUp and PageDown
                Y = ScrollPosY;
                TDImageGroupItem Item0 = MyItemList[MyGroupBeginIndex];
                // Page up appears when the first drawn group is expanded and the view is scrolled
                // down. It is shown highlighted while hovered, unless the left button is held.
                if (Item0.Expanded && Y > 0) {
                    if (MyHoverType == TDImageGroupHoverType.ButtonPageUp && MyMouseButton != MouseButtons.Left) DrawPageButton(true, 0, SymbolPageUp);
                    else DrawPageButton(false, 0, SymbolPageUp);
                }
                TDImageGroupItem ItemN = MyItemList[MyGroupEndIndex - 1];
                // Page down appears when the last drawn group is expanded and content remains
                // below the view, and it is placed MyPageButtonLocation.Y above the bottom edge.
                if (ItemN.Expanded && Y + MaxHeight < ScrollMaxY) {
                    Y = MaxHeight - MyPageButtonSize.Height - MyPageButtonLocation.Y;
                    if (MyHoverType == TDImageGroupHoverType.ButtonPageDown && MyMouseButton != MouseButtons.Left) DrawPageButton(true, Y, SymbolPageDown);
                    else DrawPageButton(false, Y, SymbolPageDown);
                }
            }

            // Select Counter
            if (MyShowSelectCount) DrawSelectCount();

            // Preview
            if (MyPreviewShow) DrawPreviewImage();
        }
    }
}
