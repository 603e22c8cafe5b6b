/*
 * Paints the control's group, page and tool buttons using the colour arrays and border colours
 * prepared by the colour methods. Each button method tests Hover, then Press, then Select, and
 * returns after drawing the symbol, so exactly one look is drawn per call. Symbols are cut from an
 * image strip by offsetting SymbolIndex times the cell width. DrawGroupStrip lays out one group
 * header row: it paints the background, clamps the start x so the buttons and text fit, then draws
 * the expand buttons, the text and the view-mode buttons left to right, advancing x after each.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using TDDraw;
using TDDrawUser;

namespace TDDrawUser
{
    /// <summary>
	/// 绘画类
	/// </summary>
	public partial class TDImageGroupControl : TDScrollControl
	{
		/// <summary>
		/// 绘画目录按钮
		/// </summary>
		protected void DrawGroupButton(bool Hover, bool Press, bool Select, int PosX, int PosY, int SymbolIndex)
		{
			// The branches run from most to least specific: hover with press, hover only, select
			// only, then plain. Pressed and unhovered states draw the symbol at
			// MyGroupButtonImageLocation.Y, while hover without press draws it one pixel higher,
			// so pressing makes the symbol drop by a pixel.
			if (Hover)
			{
				if (Press)
				{
					if (Select)
					{
						// A pressed selected button reuses the plain selected array, not the
						// selected-hover one.
						DrawLineXColorArray(PosX, PosY, MyGroupButtonWidth, MyGroupSelectColorArray);
						if (MyGroupBorderSize == 1)
						{
							DrawRectangle(PosX, PosY, MyGroupButtonWidth, MyGroupHeight, MyGroupSelectBorderColor);
						}
						else
						{
							// A thicker border is drawn as nested one-pixel rectangles, each inset
							// by i on every side; with MyGroupBorderSize 3 they are inset 0, 1 and
							// 2 pixels and shrink by 0, 2 and 4 in width and height.
							for (int i = 0; i < MyGroupBorderSize; i++)
								DrawRectangle(PosX + i, PosY + i, MyGroupButtonWidth - i * 2, MyGroupHeight - i * 2, MyGroupSelectBorderColor);
						}
					}
					else
					{
						// A pressed but unselected button gets no background fill, only its two
						// side edges, so the strip background painted by DrawGroupStrip shows
						// through.
						if (MyGroupBorderSize == 1)
						{
							DrawLineY(PosX, PosY, MyGroupHeight, MyGroupBorderColor);
							DrawLineY(PosX + MyGroupButtonWidth, PosY, MyGroupHeight, MyGroupBorderColor);
						}
						else
						{
							// Thick side bars are centred on each edge: with MyGroupBorderSize 3
							// the left bar starts at PosX - 1, because 3 / 2 is 1 in integer
							// division, and covers three pixels.
							FillRectangle(PosX - MyGroupBorderSize / 2, PosY, MyGroupBorderSize, MyGroupHeight, MyGroupBorderColor);
							FillRectangle(PosX + MyGroupButtonWidth - MyGroupBorderSize / 2, PosY, MyGroupBorderSize, MyGroupHeight, MyGroupBorderColor);
						}
					}
					// SymbolIndex times the cell width picks the source column in
					// MyControlImageStrip; index 2 with 16-pixel cells reads from x 32.
					DrawImageAlpha(PosX + MyGroupButtonImageLocation.X, PosY + MyGroupButtonImageLocation.Y, MyControlImageStripSize.Width, MyControlImageStripSize.Height, MyControlImageStrip, SymbolIndex * MyControlImageStripSize.Width, 0);
					return;
				}
				if (Select)
				{
					DrawLineXColorArray(PosX, PosY, MyGroupButtonWidth, MyGroupSelectHoverColorArray);
					if (MyGroupBorderSize == 1)
					{
						DrawRectangle(PosX, PosY, MyGroupButtonWidth, MyGroupHeight, MyGroupSelectBorderColor);
					}
					else
					{
						for (int i = 0; i < MyGroupBorderSize; i++)
							DrawRectangle(PosX + i, PosY + i, MyGroupButtonWidth - i * 2, MyGroupHeight - i * 2, MyGroupSelectBorderColor);
					}
				}
				else
				{
					DrawLineXColorArray(PosX, PosY, MyGroupButtonWidth, MyGroupHoverColorArray);
					if (MyGroupBorderSize == 1)
					{
						DrawLineY(PosX, PosY, MyGroupHeight, MyGroupBorderColor);
						DrawLineY(PosX + MyGroupButtonWidth, PosY, MyGroupHeight, MyGroupBorderColor);
					}
					else
					{
						FillRectangle(PosX - MyGroupBorderSize / 2, PosY, MyGroupBorderSize, MyGroupHeight, MyGroupBorderColor);
						FillRectangle(PosX + MyGroupButtonWidth - MyGroupBorderSize / 2, PosY, MyGroupBorderSize, MyGroupHeight, MyGroupBorderColor);
					}
				}
				// Hover without press lifts the symbol one pixel above its resting position.
				DrawImageAlpha(PosX + MyGroupButtonImageLocation.X, PosY + MyGroupButtonImageLocation.Y - 1, MyControlImageStripSize.Width, MyControlImageStripSize.Height, MyControlImageStrip, SymbolIndex * MyControlImageStripSize.Width, 0);
				return;
			}
			if (Select)
			{
				DrawLineXColorArray(PosX, PosY, MyGroupButtonWidth, MyGroupSelectColorArray);
				if (MyGroupBorderSize == 1)
				{
					DrawRectangle(PosX, PosY, MyGroupButtonWidth, MyGroupHeight, MyGroupSelectBorderColor);
				}
				else
				{
					for (int i = 0; i < MyGroupBorderSize; i++)
						DrawRectangle(PosX + i, PosY + i, MyGroupButtonWidth - i * 2, MyGroupHeight - i * 2, MyGroupSelectBorderColor);
				}
                DrawImageAlpha(PosX + MyGroupButtonImageLocation.X, PosY + MyGroupButtonImageLocation.Y, MyControlImageStripSize.Width, MyControlImageStripSize.Height, MyControlImageStrip, SymbolIndex * MyControlImageStripSize.Width, 0);
				return;
			}
			// In the plain state only the side edges are drawn, with no fill.
			if (MyGroupBorderSize == 1)
			{
				DrawLineY(PosX, PosY, MyGroupHeight, MyGroupBorderColor);
				DrawLineY(PosX + MyGroupButtonWidth, PosY, MyGroupHeight, MyGroupBorderColor);
			}
			else
			{
				FillRectangle(PosX - MyGroupBorderSize / 2, PosY, MyGroupBorderSize, MyGroupHeight, MyGroupBorderColor);
				FillRectangle(PosX + MyGroupButtonWidth - MyGroupBorderSize / 2, PosY, MyGroupBorderSize, MyGroupHeight, MyGroupBorderColor);
			}
			DrawImageAlpha(PosX + MyGroupButtonImageLocation.X, PosY + MyGroupButtonImageLocation.Y, MyControlImageStripSize.Width, MyControlImageStripSize.Height, MyControlImageStrip, SymbolIndex * MyControlImageStripSize.Width, 0);
		}
		/// <summary>
		/// 绘画分页按钮
		/// </summary>
		protected void DrawPageButton(bool Hover, int PosY, int SymbolIndex)
		{
			// The hover branch places its fill, symbol and border lines from x 0 or 1 and PosY
			// directly, while the normal branch adds MyPageButtonLocation to them. The hover
			// shadow is also one pixel wider and two pixels taller than the button, and its right
			// line lies three pixels further out.
			if (Hover)
			{
				// The shadow is drawn first, offset down and right by MyPageButtonShadowSize, so
				// the face painted after it covers the overlap.
				FillRectangleAlpha(MyPageButtonLocation.X + MyPageButtonShadowSize + 1, PosY + MyPageButtonLocation.Y + MyPageButtonShadowSize, MyPageButtonSize.Width + 1, MyPageButtonSize.Height + 2, MyPageShadowColor);
				DrawLineYAlpha(MyPageButtonLocation.X + MyPageButtonShadowSize, PosY + MyPageButtonLocation.Y + MyPageButtonShadowSize + 1, MyPageButtonSize.Height, MyPageShadowColor);
				DrawLineYAlpha(MyPageButtonLocation.X + MyPageButtonShadowSize + MyPageButtonSize.Width + 2, PosY + MyPageButtonLocation.Y + MyPageButtonShadowSize + 1, MyPageButtonSize.Height, MyPageShadowColor);
				DrawLineXColorArray(1, PosY, MyPageButtonSize.Width - 2, MyPageHoverColorArray);
				DrawImageAlpha(MyPageImageLocation.X, PosY + MyPageImageLocation.Y, MyControlImageStripSize.Width, MyControlImageStripSize.Height, MyControlImageStrip, SymbolIndex * MyControlImageStripSize.Width, 0);
				// Border lines start at PosY + 1 and are two pixels shorter than the button,
				// leaving the corners open.
				DrawLineY(0, PosY + 1, MyPageButtonSize.Height - 2, MyPageBorderColor);
				DrawLineY(MyPageButtonSize.Width - 1, PosY + 1, MyPageButtonSize.Height - 2, MyPageBorderColor);
				return;
			}
            FillRectangleAlpha(MyPageButtonLocation.X + MyPageButtonShadowSize + 1, PosY + MyPageButtonLocation.Y + MyPageButtonShadowSize, MyPageButtonSize.Width - 2, MyPageButtonSize.Height, MyPageShadowColor);
            DrawLineYAlpha(MyPageButtonLocation.X + MyPageButtonShadowSize, PosY + MyPageButtonLocation.Y + MyPageButtonShadowSize + 1, MyPageButtonSize.Height - 2, MyPageShadowColor);
            DrawLineYAlpha(MyPageButtonLocation.X + MyPageButtonShadowSize + MyPageButtonSize.Width - 1, PosY + MyPageButtonLocation.Y + MyPageButtonShadowSize + 1, MyPageButtonSize.Height - 2, MyPageShadowColor);
            // The fill starts one pixel in and is two pixels narrower than the button, leaving the
            // border columns that are drawn last.
            DrawLineXColorArray(MyPageButtonLocation.X + 1, PosY + MyPageButtonLocation.Y, MyPageButtonSize.Width - 2, MyPageColorArray);
            DrawImageAlpha(MyPageButtonLocation.X + MyPageImageLocation.X, PosY + MyPageButtonLocation.Y + MyPageImageLocation.Y, MyControlImageStripSize.Width, MyControlImageStripSize.Height, MyControlImageStrip, SymbolIndex * MyControlImageStripSize.Width, 0);
            DrawLineY(MyPageButtonLocation.X, PosY + MyPageButtonLocation.Y + 1, MyPageButtonSize.Height - 2, MyPageBorderColor);
            DrawLineY(MyPageButtonLocation.X + MyPageButtonSize.Width - 1, PosY + MyPageButtonLocation.Y + 1, MyPageButtonSize.Height - 2, MyPageBorderColor);
		}
		/// <summary>
		/// 绘画按钮
		/// </summary>
		protected void DrawToolButton(bool Enabled, bool Hover, bool Press, bool Select, int PosX, int PosY, int Width, int SymbolIndex)
		{
			// The symbol is centred in the given width and then shifted one pixel right; Width 40
			// with a 16-pixel cell gives PosX + 12 + 1 = PosX + 13.
			int CenterPosX = PosX + (Width - MyControlImageStripSize.Width) / 2 + 1;
			// Only the unhovered branches pass Enabled to DrawImageAlpha; the hovered and pressed
			// branches call the overload without it.
			if (Hover)
			{
				if (Press)
				{
					if (Select)
					{
						DrawLineXColorArray(PosX, PosY, Width, MyToolSelectColorArray);
						DrawRectangle(PosX, PosY, Width, MyToolHeight, MyToolSelectBorderColor);
					}
					else
					{
						// Pressed but unselected draws one-pixel edges whatever MyToolBorderSize
						// is, unlike the unhovered plain state below, which draws centred bars
						// when the size is above 1.
						DrawLineY(PosX, PosY, MyToolHeight, MyToolBorderColor);
						DrawLineY(PosX + Width, PosY, MyToolHeight, MyToolBorderColor);
					}
					DrawImageAlpha(CenterPosX, PosY + MyToolButtonImageY, MyControlImageStripSize.Width, MyControlImageStripSize.Height, MyControlImageStrip, SymbolIndex * MyControlImageStripSize.Width, 0);
					return;
				}
				if (Select)
				{
					DrawLineXColorArray(PosX, PosY, Width, MyToolSelectHoverColorArray);
					DrawRectangle(PosX, PosY, Width, MyToolHeight, MyToolSelectBorderColor);
				}
				else
				{
					DrawLineXColorArray(PosX, PosY, Width, MyToolHoverColorArray);
					DrawLineY(PosX, PosY, MyToolHeight, MyToolBorderColor);
					DrawLineY(PosX + Width, PosY, MyToolHeight, MyToolBorderColor);

				}
				// Hover without press lifts the symbol one pixel.
				DrawImageAlpha(CenterPosX, PosY + MyToolButtonImageY - 1, MyControlImageStripSize.Width, MyControlImageStripSize.Height, MyControlImageStrip, SymbolIndex * MyControlImageStripSize.Width, 0);
				return;
			}
			if (Select)
			{
				DrawLineXColorArray(PosX, PosY, Width, MyToolSelectColorArray);
				DrawRectangle(PosX, PosY, Width, MyToolHeight, MyToolSelectBorderColor);
				DrawImageAlpha(Enabled, CenterPosX, PosY + MyToolButtonImageY, MyControlImageStripSize.Width, MyControlImageStripSize.Height, MyControlImageStrip, SymbolIndex * MyControlImageStripSize.Width, 0);
				return;
			}
            if (MyToolBorderSize == 1)
            {
                DrawLineY(PosX, PosY, MyToolHeight, MyToolBorderColor);
                DrawLineY(PosX + Width, PosY, MyToolHeight, MyToolBorderColor);
            }
            else
            {
                FillRectangle(PosX - MyToolBorderSize / 2, PosY, MyToolBorderSize, MyToolHeight, MyToolBorderColor);
                FillRectangle(PosX + Width - MyToolBorderSize / 2, PosY, MyToolBorderSize, MyToolHeight, MyToolBorderColor);
            }
			DrawImageAlpha(Enabled, CenterPosX, PosY + MyToolButtonImageY, MyControlImageStripSize.Width, MyControlImageStripSize.Height, MyControlImageStrip, SymbolIndex * MyControlImageStripSize.Width, 0);
		}
		/// <summary>
		/// 绘画用户按钮颜色
		/// </summary>
        protected void DrawToolUserButton(bool Hover, bool Press, bool Select, int PosX, int PosY, int Width, int SymbolIndex)
		{
			// The symbol sits at a fixed offset MyToolImageStripRect.X from the button's left and
			// comes from MyToolImageStrip, with its cell size taken from MyToolImageStripRect,
			// rather than being centred from the shared control strip.
			int CenterPosX = PosX + MyToolImageStripRect.X;
			int CenterPosY = PosY + MyToolButtonImageY;
			if (Hover)
			{
				if (Press)
				{
					if (Select)
					{
						DrawLineXColorArray(PosX, PosY, Width, MyToolSelectColorArray);
						DrawRectangle(PosX, PosY, Width, MyToolHeight, MyToolSelectBorderColor);
					}
					else
					{
						// Unlike DrawToolButton, the pressed unselected state here uses centred
						// bars when MyToolBorderSize is above 1.
						if (MyToolBorderSize == 1)
						{
							DrawLineY(PosX, PosY, MyToolHeight, MyToolBorderColor);
							DrawLineY(PosX + Width, PosY, MyToolHeight, MyToolBorderColor);
						}
						else
						{
							FillRectangle(PosX - MyToolBorderSize / 2, PosY, MyToolBorderSize, MyToolHeight, MyToolBorderColor);
							FillRectangle(PosX + Width - MyToolBorderSize / 2, PosY, MyToolBorderSize, MyToolHeight, MyToolBorderColor);
						}
					}
					DrawImageAlpha(CenterPosX, CenterPosY, MyToolImageStripRect.Width, MyToolImageStripRect.Height, MyToolImageStrip, SymbolIndex * MyToolImageStripRect.Width, 0);
					return;
				}
				if (Select)
				{
					DrawLineXColorArray(PosX, PosY, Width, MyToolSelectHoverColorArray);
					DrawRectangle(PosX, PosY, Width, MyToolHeight, MyToolSelectBorderColor);
				}
				else
				{
					DrawLineXColorArray(PosX, PosY, Width, MyToolHoverColorArray);
					if (MyToolBorderSize == 1)
					{
						DrawLineY(PosX, PosY, MyToolHeight, MyToolBorderColor);
						DrawLineY(PosX + Width, PosY, MyToolHeight, MyToolBorderColor);
					}
					else
					{
						FillRectangle(PosX - MyToolBorderSize / 2, PosY, MyToolBorderSize, MyToolHeight, MyToolBorderColor);
						FillRectangle(PosX + Width - MyToolBorderSize / 2, PosY, MyToolBorderSize, MyToolHeight, MyToolBorderColor);
					}
				}
				// CenterPosY - 1 lifts the symbol in the hover-only state.
				DrawImageAlpha(CenterPosX, CenterPosY - 1, MyToolImageStripRect.Width, MyToolImageStripRect.Height, MyToolImageStrip, SymbolIndex * MyToolImageStripRect.Width, 0);
				return;
			}
			if (Select)
			{
				DrawLineXColorArray(PosX, PosY, Width, MyToolSelectColorArray);
				DrawRectangle(PosX, PosY, Width, MyToolHeight, MyToolSelectBorderColor);
				DrawImageAlpha(CenterPosX, CenterPosY, MyToolImageStripRect.Width, MyToolImageStripRect.Height, MyToolImageStrip, SymbolIndex * MyToolImageStripRect.Width, 0);
				return;
			}
			if (MyToolBorderSize == 1)
			{
				DrawLineY(PosX, PosY, MyToolHeight, MyToolBorderColor);
				DrawLineY(PosX + Width, PosY, MyToolHeight, MyToolBorderColor);
			}
			else
			{
				FillRectangle(PosX - MyToolBorderSize / 2, PosY, MyToolBorderSize, MyToolHeight, MyToolBorderColor);
				FillRectangle(PosX + Width - MyToolBorderSize / 2, PosY, MyToolBorderSize, MyToolHeight, MyToolBorderColor);
			}
			DrawImageAlpha(CenterPosX, CenterPosY, MyToolImageStripRect.Width, MyToolImageStripRect.Height, MyToolImageStrip, SymbolIndex * MyToolImageStripRect.Width, 0);
		}
		/// <summary>
		/// 绘画目录条
		/// </summary>
		protected void DrawGroupStrip(TDImageGroupItem Item, int Index, int PosX, int PosY, int Width, int MaxWidth, int MaxHeight)
		{
			// x starts at the group indent MyGroupPosX past PosX, and y is the top of the row.
			int x = PosX + MyGroupPosX;
			int y = PosY;
			// Rows whose bottom edge is at or above 0 lie wholly above the visible area and are
			// skipped.
			if (PosY + MyGroupHeight > 0)
			{
				// The background spans the full MaxWidth from x 0, not from the indented x.
				DrawLineXColorArray(0, y, MaxWidth, MyGroupColorArray);
				//绘画文本
				int k = Item.TextWidth + MyGroupTextPadding.Horizontal;
				// If indent, button block and text would run past MaxWidth, x is pulled left so
				// the row ends at MaxWidth; with MaxWidth 300, MyGroupWidth 120 and k 100, x
				// becomes 80. It is then floored at 0.
				if (x + MyGroupWidth + k > MaxWidth)
				{
					x = MaxWidth - MyGroupWidth - k;
				}
				if (x < 0)
				{
					x = 0;
				}
				// This separator line marks the left edge of the button block.
				DrawLineY(x, y, MyGroupHeight, MyGroupBorderColor);
				// Press comes only from the left mouse button and is passed to every button of the
				// focused group, but DrawGroupButton uses it only together with hover.
				bool MousePress = (MyMouseButton == MouseButtons.Left);
				// Groups without children still reserve the two expand-button slots as blank
				// space, so their text lines up with groups that have them.
				if (Item.HasItem)
				{
					// Only the group at MyGroupIndex gets hover and press feedback, with the
					// hovered button chosen by MyHoverType; other groups draw their buttons at
					// rest.
					if (MyGroupIndex == Index)
					{
                        // An expanded group shows the reduce symbol and a collapsed one the expand
                        // symbol, and the tool row does the same.
                        DrawGroupButton(MyHoverType == TDImageGroupHoverType.ButtonExpanded, MousePress, false, x, y, Item.Expanded ? SymbolReduction : SymbolExpanded);
                        x += MyGroupButtonWidth;
                        DrawGroupButton(MyHoverType == TDImageGroupHoverType.ButtonToolExpanded, MousePress, false, x, y, Item.ExpandedTool ? SymbolToolReduction : SymbolToolExpanded);
                        x += MyGroupButtonWidth;
					}
					else
					{
						DrawGroupButton(false, false, false, x, y, Item.Expanded ? SymbolReduction : SymbolExpanded);
						x += MyGroupButtonWidth;
						DrawGroupButton(false, false, false, x, y, Item.ExpandedTool ? SymbolToolReduction : SymbolToolExpanded);
						x += MyGroupButtonWidth;
					}
				}
				else
				{
					x += MyGroupButtonWidth * 2;
				}
				// k is clipped so that MyGroupWidth plus the text area fits MaxWidth and is
				// floored at 0. The width passed to DrawTextLine subtracts the left padding.
				if (MyGroupWidth + k > MaxWidth)
				{
					k = MaxWidth - MyGroupWidth;
				}
				if (k < 0) k = 0;
				DrawTextLine(MyFont, Item.Text, x + MyGroupTextPadding.Left, y + MyGroupTextPadding.Top, k - MyGroupTextPadding.Left, Item.TextColor);
				// x moves past the text so the view buttons follow it.
				x += k;
				//绘画按钮
				if (MyGroupIndex == Index)
				{
					// View buttons appear only for the modes the item enables, in the order
					// column, list, thumbnail, and the one matching Item.Type is drawn as
					// selected. The thumbnail button doesn't advance x because nothing follows it.
					if (Item.UseColumn)
					{
						DrawGroupButton(MyHoverType == TDImageGroupHoverType.ButtonColumn, MousePress, (Item.Type == TDImageGroupType.Column), x, y, SymbolColumn);
						x += MyGroupButtonWidth;
					}
					if (Item.UseList)
					{
						DrawGroupButton(MyHoverType == TDImageGroupHoverType.ButtonList, MousePress, (Item.Type == TDImageGroupType.List), x, y, SymbolList);
						x += MyGroupButtonWidth;
					}
					if (Item.UseThumbnail)
					{
						DrawGroupButton(MyHoverType == TDImageGroupHoverType.ButtonThumbnail, MousePress, (Item.Type == TDImageGroupType.Thumbnail), x, y, SymbolThumbnail);
					}
				}
				else
				{
					if (Item.UseColumn)
					{
						DrawGroupButton(false, false, (Item.Type == TDImageGroupType.Column), x, y, SymbolColumn);
						x += MyGroupButtonWidth;
					}
					if (Item.UseList)
					{
						DrawGroupButton(false, false, (Item.Type == TDImageGroupType.List), x, y, SymbolList);
						x += MyGroupButtonWidth;
					}
					if (Item.UseThumbnail)
					{
						DrawGroupButton(false, false, (Item.Type == TDImageGroupType.Thumbnail), x, y, SymbolThumbnail);
					}
				}
			}
		}
	}
}
