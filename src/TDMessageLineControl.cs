/*
 * Lays out a list of message-line items in rows and shared columns, paints them, and turns mouse
 * input into hover, tooltips and button clicks. UpdateList must run first. It walks the items once
 * to find each column's width and left edge and the control's total size, and stores the args and
 * image strip. OnPaint and GetHoverItem then repeat the same row walk with those arrays, so
 * drawing and hit testing break rows at the same items. The mouse handlers share MyHoverItem,
 * MyMouseDown, MyHoverRect and MyTipTextItem. The item found under the mouse drives tooltips and
 * the press-button look, and a release over a press button calls ClickButton on the args.
 */
using System;
using System.Drawing;
using System.Net.Mime;
using System.Windows.Forms;
using System.Xml.Serialization;
using System.Collections.Generic;

using TDDraw;

namespace TDDrawUser
{
    /// <summary>
    /// Owner-drawn control that paints every item itself with the base class's fill, line, image
    /// and text calls.
    /// </summary>
    public class TDMessageLineControl : TDDrawControl
    {
        #region Variables

        /// <summary>
        /// Set by a press on a press-button item and cleared on any release; DrawItem reads it to
        /// pick PressColor for the hovered item.
        /// </summary>
        protected bool MyMouseDown;

        /// <summary>
        /// Size of the laid-out content; only UpdateList and ClearList write these.
        /// </summary>
        protected int MyWidth;
        protected int MyHeight;

        protected UInt32 MyBackColor;

        /// <summary>
        /// Current item list; null until UpdateList gets non-null args, and painting, hit testing
        /// and clicking all check it first.
        /// </summary>
        protected TDMessageLineArgs MyArgs;
        /// <summary>
        /// Tooltip description created on first need and reused for every later showing.
        /// </summary>
        protected TDTipItem MyTipItem;

        /// <summary>
        /// Left edge of each column and width of its widest item, indexed by ColumnIndex and sized
        /// to Args.ColumnCount in UpdateList, so an item's ColumnIndex must be -1 or below
        /// ColumnCount.
        /// </summary>
        protected int[] MyItemPosXArray;
        protected int[] MyItemWidthArray;

        /// <summary>
        /// Border thickness from the global zoom setting applied to one pixel, used for rounded and
        /// straight item borders.
        /// </summary>
        protected int MyBorderSize;

        /// <summary>
        /// Item under the mouse from the last hit test; MyTipTextItem is the item whose tooltip is
        /// shown or pending, cleared whenever the tip is hidden.
        /// </summary>
        protected TDMessageLineItem MyHoverItem;
        protected TDMessageLineItem MyTipTextItem;

        /// <summary>
        /// Bounds of MyHoverItem in control coordinates, written by GetHoverItem on a successful
        /// hit and used to place the tooltip.
        /// </summary>
        protected Rectangle MyHoverRect;

        /// <summary>
        /// Strip whose cells sit side by side; an item's ImageStripIndex n selects the cell at x =
        /// n times the cell width, y = 0.
        /// </summary>
        protected TDDrawImage MyImageStrip;
        protected Size MyImageStripItemSize;

        #endregion

        #region Property

        /// <summary>
        /// Reads and writes the base class's MyEnabled field.
        /// </summary>
        public bool Enabled
        {
            get { return MyEnabled; }
            set { MyEnabled = value; }
        }

        public UInt32 BackColor
        {
            get { return MyBackColor; }
            set { MyBackColor = value; }
        }

        public int Width
        {
            get { return MyWidth; }
        }

        public int Height
        {
            get { return MyHeight; }
        }

        public Size Size
        {
            get { return new Size(MyWidth, MyHeight); }
        }

        #endregion

        #region Build

        /// <summary>
        /// Starts with no item list, so only the background is painted until UpdateList is called.
        /// </summary>
        public TDMessageLineControl(bool Enabled)
		{
            MyEnabled = Enabled;

            MyBorderSize = TDGlobalSetting.ZoomInt32Min(1);

            MyBackColor = 0xFFF8F8F8;
        }

        #endregion

        #region Draw

        /// <summary>
        /// Paints one item into the given rectangle in three stages: background, border, then image
        /// and text placed inside BorderPadding.
        /// </summary>
        protected void DrawItem(TDMessageLineItem Item, int PosX, int PosY, int Width, int Height)
        {
            // The gradient styles need both color arrays; each array's length serves as the pixel
            // height of its top or bottom band.
            if (Item.TopColorArray != null && Item.BottomColorArray != null)
            {
                if (Item.UsePressButton)
                {
                    // Press button: the whole rectangle takes BorderColor and a smaller face is
                    // painted over it, so the uncovered margin forms the border.
                    FillRectangle(PosX, PosY, Width, Height, Item.BorderColor);


                    // Example: PosX 10, Width 100 and BorderPadding left 4, right 4 give a face at
                    // x 12 with width 96, ending at 108, leaving 2 pixels on each side; top and
                    // bottom always leave 2.
                    int nPosX = PosX + Item.BorderPadding.Left / 2;
                    int nPosY = PosY + 2;
                    int nWidth = Width - Item.BorderPadding.Horizontal / 2;
                    int nHeight = Height - 4;


                    // The face color follows hover and press state, which is why the mouse
                    // handlers repaint whenever a press button is involved.
                    if (MyHoverItem == Item)
                    {
                        if (MyMouseDown == true)
                        {
                            FillRectangle(nPosX, nPosY, nWidth, nHeight, Item.PressColor);
                        }
                        else
                        {
                            FillRectangle(nPosX, nPosY, nWidth, nHeight, Item.HoverColor);
                        }
                    }
                    else
                    {
                        FillRectangle(nPosX, nPosY, nWidth, nHeight, Item.BackColor);
                    }

                    DrawLineXColorArrayAlpha(nPosX, nPosY, nWidth, Item.TopColorArray);
                    // Placed so the bottom band's last line is the face's last line.
                    DrawLineXColorArrayAlpha(nPosX, nPosY + nHeight - Item.BottomColorArray.Length, nWidth, Item.BottomColorArray);
                }
                else
                {
                    if (Item.UseRoundBorder)
                    {
                        FillRectangleRoundXColorArray(
                            PosX,
                            PosY,
                            Width,
                            Height,
                            Item.RoundSize.X,
                            Item.RoundSize.Y,
                            Item.TopColorArray,
                            Item.BottomColorArray,
                            Item.BackColor);
                    }
                    else
                    {
                        DrawLineXColorArray(PosX, PosY, Width, Item.TopColorArray);
                        // Example: Height 24 with 3-line top and bottom arrays fills from PosY + 3
                        // with height 18, and the bottom band starts at PosY + 21.
                        FillRectangle(PosX, PosY + Item.TopColorArray.Length, Width, Height - Item.TopColorArray.Length - Item.BottomColorArray.Length, Item.BackColor);
                        DrawLineXColorArray(PosX, PosY + Height - Item.BottomColorArray.Length, Width, Item.BottomColorArray);
                    }
                }
            }
            else
            {
                // Without gradients, a BackColor of 0 means no fill and the control background
                // shows through.
                if (Item.BackColor!=0)
                {
                    if (Item.UseRoundBorder)
                    {
                        FillRectangleRound(PosX, PosY, Width, Height, Item.RoundSize.X, Item.RoundSize.Y, Item.BackColor);
                    }
                    else
                    {
                        FillRectangle(PosX, PosY, Width, Height, Item.BackColor);
                    }
                }
            }

            // Press buttons are skipped here because their border is the BorderColor margin
            // already drawn.
            if (Item.BorderColor != 0 && Item.UsePressButton == false)
            {
                if (Item.UseRoundBorder)
                {
                    DrawRectangleRoundSize(PosX, PosY, Width, Height, Item.RoundSize.X, Item.RoundSize.Y, MyBorderSize, Item.BorderColor);
                }
                else
                {
                    DrawBorderLine(PosX, PosY, Width, Height, MyBorderSize, MyBorderSize, MyBorderSize, MyBorderSize, Item.BorderColor);
                }
            }

            // From here positions are inside BorderPadding; TextPosX/Y and ImagePosX/Y are offsets
            // from this inner corner.
            PosX += Item.BorderPadding.Left;
            PosY += Item.BorderPadding.Top;

            int nTextPosX = PosX + Item.TextPosX;
            int nTextPosY = PosY + Item.TextPosY;

            if (Item.Image != null)
            {
                int nImagePosX = PosX + Item.ImagePosX;
                int nImagePosY = PosY + Item.ImagePosY;

                // With text present, image and text sit side by side DistanceX apart, and the
                // shorter of the two is centred vertically against the taller.
                if (Item.Text != null)
                {
                    // On the right, the image starts after TextWidth; otherwise the text is pushed
                    // right past the image's width.
                    if (Item.UseImageRightSide)
                    {
                        nImagePosX = PosX + Item.TextWidth + Item.DistanceX + Item.ImagePosX;
                    }
                    else
                    {
                        nTextPosX = PosX + Item.Image.Width + Item.DistanceX + Item.TextPosX;
                    }

                    // Example: a 24-pixel image with a 16-pixel font moves the text down (24 - 16)
                    // / 2 = 4; with a taller font the image moves down instead.
                    if (Item.Image.Height > Item.Font.Height)
                    {
                        nTextPosY = PosY + Item.TextPosY + (Item.Image.Height - Item.Font.Height) / 2;
                    }
                    else
                    {
                        nImagePosY = PosY + Item.ImagePosY + (Item.Font.Height - Item.Image.Height) / 2;
                    }
                }

                // Only these three modes draw; any other ImageMode leaves the image out while the
                // text is still drawn.
                switch (Item.ImageMode)
                {
                    case TDDrawMode.NoChange:
                        DrawImageAlpha(Item.Image, nImagePosX, nImagePosY);
                        break;
                    case TDDrawMode.CopyMode:
                        DrawImage(Item.Image, nImagePosX, nImagePosY);
                        break;
                    case TDDrawMode.PngMode:
                        DrawImageTransparent(Item.Image, nImagePosX, nImagePosY);
                        break;
                }
            }
            else if (Item.ImageStripIndex > -1 && MyImageStrip != null)
            {
                // An item's own Image takes precedence; a strip cell is used only when Image is
                // null, the index is 0 or more and UpdateList stored a strip. Placement mirrors
                // the image case with the strip's cell size.
                int nImagePosX = PosX + Item.ImagePosX;
                int nImagePosY = PosY + Item.ImagePosY;

                if (Item.Text != null)
                {
                    if (Item.UseImageRightSide)
                    {
                        nImagePosX = PosX + Item.TextWidth + Item.DistanceX + Item.ImagePosX;
                    }
                    else
                    {
                        nTextPosX = PosX + MyImageStripItemSize.Width + Item.DistanceX + Item.TextPosX;
                    }

                    if (MyImageStripItemSize.Height > Item.Font.Height)
                    {
                        nTextPosY = PosY + Item.TextPosY + (MyImageStripItemSize.Height - Item.Font.Height) / 2;
                    }
                    else
                    {
                        nImagePosY = PosY + Item.ImagePosY + (Item.Font.Height - MyImageStripItemSize.Height) / 2;
                    }
                }

                switch (Item.ImageMode)
                {
                    case TDDrawMode.NoChange:
                        // Source x is the cell index times the cell width, e.g. index 3 with
                        // 16-pixel cells reads from x 48.
                        DrawImageAlpha(nImagePosX, nImagePosY, MyImageStripItemSize.Width, MyImageStripItemSize.Height, MyImageStrip, MyImageStripItemSize.Width * Item.ImageStripIndex, 0);
                        break;
                    case TDDrawMode.CopyMode:
                        DrawImage(nImagePosX, nImagePosY, MyImageStripItemSize.Width, MyImageStripItemSize.Height, MyImageStrip, MyImageStripItemSize.Width * Item.ImageStripIndex, 0);
                        break;
                    case TDDrawMode.PngMode:
                        DrawImageTransparent(nImagePosX, nImagePosY, MyImageStripItemSize.Width, MyImageStripItemSize.Height, MyImageStrip, MyImageStripItemSize.Width * Item.ImageStripIndex, 0);
                        break;
                }
            }

            if (Item.Text != null)
            {
                // TextWidth is passed as the line width and is the same width used to place a
                // right-side image.
                this.DrawTextLine(Item.Font, Item.Text, nTextPosX, nTextPosY, Item.TextWidth, Item.TextColor);
            }
        }

        #endregion

        #region Tip

        /// <summary>
        /// Always restores the default cursor, but clears MyTipTextItem and hides the tip window
        /// only when a tip is current, so repeated calls only reset the cursor.
        /// </summary>
        protected void HideTipText()
        {
            MyDevice.Cursor = Cursors.Default;

            if (MyTipTextItem == null)
            {
                return;
            }

            MyTipTextItem = null;

            TDTipWindow.HideTip();
        }

        /// <summary>
        /// Records the item, switches to the help cursor and shows its TipText over MyHoverRect,
        /// which GetHoverItem must already have set; it passes 1000 where ShowTipTextFast passes
        /// 15.
        /// </summary>
        protected void ShowTipText(TDMessageLineItem Item)
        {
            MyTipTextItem = Item;

            MyDevice.Cursor = Cursors.Help;

            //---------------------

            if (MyTipItem == null)
            {
                MyTipItem = new TDTipItem();
            }

            // MyHoverRect is relative to the control, so MyDisplayRect's origin is added before
            // converting to screen coordinates.
            MyTipItem.ScreenPoint = MyDevice.PointToScreen(MyDisplayRect.X + MyHoverRect.X, MyDisplayRect.Y + MyHoverRect.Y);
            MyTipItem.ScreenSize = MyHoverRect.Size;
            MyTipItem.Text = Item.TipText;

            TDTipWindow.ShowTip(MyTipItem, 1000);
        }

        /// <summary>
        /// Reshows the current tip item's text at the same place with the shorter argument; does
        /// nothing when no tip item is current.
        /// </summary>
        protected void ShowTipTextFast()
        {
            if (MyTipTextItem == null)
            {
                return;
            }

            //---------------------

            if (MyTipItem == null)
            {
                MyTipItem = new TDTipItem();
            }

            MyTipItem.ScreenPoint = MyDevice.PointToScreen(MyDisplayRect.X + MyHoverRect.X, MyDisplayRect.Y + MyHoverRect.Y);
            MyTipItem.ScreenSize = MyHoverRect.Size;
            MyTipItem.Text = MyTipTextItem.TipText;

            TDTipWindow.ShowTip(MyTipItem, 15);
        }

        #endregion

        #region Item

        /// <summary>
        /// Repeats the row walk of OnPaint and returns the first item whose padded rectangle
        /// contains the mouse, or null. Items are tested in list order, so where rectangles overlap
        /// the earlier one wins.
        /// </summary>
        protected TDMessageLineItem GetHoverItem()
        {
            if (MyArgs == null)
            {
                return null;
            }

            //---------------------

            int nMouseX = MyMouseLocation.X;
            int nMouseY = MyMouseLocation.Y;

            //---------------------

            int nNowY = 0;
            int nLastHeight = 0;

            foreach (TDMessageLineItem MyItem in MyArgs.ItemList)
            {
                // A NewLine item starts a new row below the tallest item of the previous row; on
                // the first item this adds 0.
                if (MyItem.NewLine == true)
                {
                    nNowY += nLastHeight;
                    nLastHeight = 0;
                }

                //---------------------

                int nNowX;
                int nNowPosX;
                int nNowPosY;
                int nNowWidth;
                int nNowHeight;

                nNowX = 0;

                nNowPosY = nNowY + MyItem.DistancePadding.Top;
                nNowWidth = MyItem.Width - MyItem.DistancePadding.Horizontal;
                nNowHeight = MyItem.Height - MyItem.DistancePadding.Vertical;

                // Columnless items are measured from x 0 whatever else shares the row; column
                // items start at their column's left edge.
                if (MyItem.ColumnIndex == -1)
                {
                    nNowX += MyItem.DistancePadding.Left;
                }
                else
                {
                    nNowX = MyItemPosXArray[MyItem.ColumnIndex] + MyItem.DistancePadding.Left;
                }

                //---------------------

                nNowPosX = nNowX;

                // Half-open test: the left and top edges count as a hit, the right and bottom
                // edges do not.
                if (nMouseX >= nNowPosX && nMouseX < nNowPosX + nNowWidth && nMouseY >= nNowPosY && nMouseY < nNowPosY + nNowHeight)
                {
                    MyHoverRect = new Rectangle(nNowPosX, nNowPosY, nNowWidth, nNowHeight);

                    return MyItem;
                }

                //---------------------

                if (nLastHeight < MyItem.Height)
                {
                    // Row height is the full Height, including DistancePadding, of the tallest
                    // item seen so far in the row.
                    nLastHeight = MyItem.Height;
                }
            }

            return null;
        }

        #endregion

        #region Override

        protected override void OnResize()
        {
            
        }

        /// <summary>
        /// The background is always painted; items are drawn only when args are set, using the row
        /// breaks and column arrays from UpdateList.
        /// </summary>
        protected override void OnPaint()
        {
            FillBackground(MyBackColor);

            //---------------------

            if (MyArgs == null)
            {
                return;
            }

            //---------------------

            int nNowY = 0;
            int nLastHeight = 0;

            foreach (TDMessageLineItem MyItem in MyArgs.ItemList)
            {
                if (MyItem.NewLine == true)
                {
                    nNowY += nLastHeight;
                    nLastHeight = 0;
                }

                //---------------------

                if (MyItem.ColumnIndex == -1)
                {
                    DrawItem(
                        MyItem,
                        MyItem.DistancePadding.Left,
                        nNowY + MyItem.DistancePadding.Top,
                        MyItem.Width - MyItem.DistancePadding.Horizontal,
                        MyItem.Height - MyItem.DistancePadding.Vertical);
                }
                else
                {
                    // Column items get the column's width minus their own horizontal padding, so
                    // narrower items stretch to line up with the widest.
                    DrawItem(
                        MyItem,
                        MyItemPosXArray[MyItem.ColumnIndex] + MyItem.DistancePadding.Left,
                        nNowY + MyItem.DistancePadding.Top,
                        MyItemWidthArray[MyItem.ColumnIndex] - MyItem.DistancePadding.Horizontal,
                        MyItem.Height - MyItem.DistancePadding.Vertical);
                }

                //---------------------

                if (nLastHeight < MyItem.Height)
                {
                    nLastHeight = MyItem.Height;
                }
            }
        }

        /// <summary>
        /// Repaints only when the hover change leaves or enters a press button, since only press
        /// buttons look different on hover.
        /// </summary>
        protected override void OnMouseMove(bool Activated)
        {
            TDMessageLineItem MyItem = GetHoverItem();

            // Same item as before: nothing changes, except that an activated control gets the
            // default cursor back.
            if (MyHoverItem == MyItem)
            {
                if (Activated)
                {
                    MyDevice.Cursor = Cursors.Default;
                }

                return;
            }

            bool nUpdate = false;

            //---------------------

            if (MyHoverItem != null && MyHoverItem.UsePressButton)
            {
                nUpdate = true;
            }

            MyHoverItem = MyItem;

            if (MyItem == null)
            {
                HideTipText();
            }
            else
            {
                //---------------------

                if (MyItem.TipText == null || MyItem.TipText == string.Empty)
                {
                    HideTipText();
                }
                else
                {
                    // ShowTipText sets the help cursor and HideTipText the default; the hand
                    // cursor set below overrides either for press buttons.
                    ShowTipText(MyItem);
                }

                if (MyItem.UsePressButton)
                {
                    MyDevice.Cursor = Cursors.Hand;
                    nUpdate = true;
                }
            }

            //---------------------

            if (nUpdate)
            {
                UpdatePaint(false);
            }
        }

        /// <summary>
        /// Hides any tip, drops the hover, and repaints if the hovered item was a press button so
        /// its face returns to BackColor.
        /// </summary>
        protected override void OnMouseLeave()
        {
            HideTipText();

            bool nUpdate = false;

            //---------------------

            if (MyHoverItem != null && MyHoverItem.UsePressButton)
            {
                nUpdate = true;
            }

            MyHoverItem = null;

            //---------------------

            if (nUpdate)
            {
                UpdatePaint(false);
            }
        }

        protected override void OnMouseDown(MouseButtons Button)
        {
            if (MyHoverItem == null)
            {
                return;
            }

            //---------------------

            if (MyHoverItem.UsePressButton)
            {
                // The repaint shows PressColor. The tip is then hidden directly rather than
                // through HideTipText, so the hand cursor stays.
                MyMouseDown = true;

                UpdatePaint(false);

                //---------------------

                if (MyTipTextItem != null)
                {
                    MyTipTextItem = null;

                    TDTipWindow.HideTip();
                }
            }
        }

        protected override void OnMouseUp(MouseButtons Button)
        {
            // Cleared before any check, so a release outside every item still ends the pressed
            // state.
            MyMouseDown = false;

            if (MyHoverItem == null)
            {
                return;
            }

            //---------------------

            if (MyHoverItem.UsePressButton)
            {
                MyMouseDown = false;

                if (MyArgs != null)
                {
                    // The click is reported before the repaint, which then shows the hover color
                    // because MyMouseDown is already false.
                    MyArgs.ClickButton(MyHoverItem);
                }

                UpdatePaint(false);
            }
            else
            {
                // On a plain item, a release reshows a pending tip quickly if the tip window is
                // not visible.
                if (MyTipTextItem != null && !TDTipWindow.IsVisible)
                {
                    ShowTipTextFast();
                }
            }
        }

        #endregion

        #region List

        /// <summary>
        /// Drops the args, hover, tip item, strip and size; the column arrays stay until UpdateList
        /// replaces them. It neither hides the tip window nor repaints.
        /// </summary>
        public void ClearList()
        {
            MyArgs = null;

            MyTipTextItem = null;
            MyHoverItem = null;

            MyImageStrip = null;

            MyWidth = 0;
            MyHeight = 0;
        }

        /// <summary>
        /// Example: row one holds a column 0 item of 50x20 and a column 1 item of 30x24; a NewLine
        /// column 0 item of 70x18 and a columnless 120x10 item form row two. Column widths become
        /// 70 and 30, left edges 0 and 70, width max(100, 120) = 120 and height 24 + 18 = 42.
        /// </summary>
        public void UpdateList(TDMessageLineArgs Args)
        {
            ClearList();

            MyArgs = Args;

            if (Args == null)
            {
                return;
            }

            int nNowX = 0;
            int nNowY = 0;

            int nNowMaxWidth = 0;
            int nNowMax = 0;
            
            MyItemPosXArray = new int[Args.ColumnCount];
            MyItemWidthArray = new int[Args.ColumnCount];

            foreach (TDMessageLineItem MyItem in Args.ItemList)
            {
                if (MyItem.NewLine == true)
                {
                    nNowY += nNowMax;
                    nNowMax = 0;
                }

                //---------------------

                if (MyItem.ColumnIndex == -1)
                {
                    // nNowMaxWidth holds the widest item that has no column
                    // (ColumnIndex -1). These items do not join the column grid; they only raise
                    // the minimum control width.
                    if (nNowMaxWidth < MyItem.Width)
                    {
                        nNowMaxWidth = MyItem.Width;
                    }
                }
                else
                {
                    if (MyItemWidthArray[MyItem.ColumnIndex] < MyItem.Width)
                    {
                        MyItemWidthArray[MyItem.ColumnIndex] = MyItem.Width;
                    }
                }

                if (nNowMax < MyItem.Height)
                {
                    nNowMax = MyItem.Height;
                }
            }

            // Adds the last row's height, which no later NewLine item would add.
            nNowY += nNowMax;

            //---------------------

            for (int i = 0; i < Args.ColumnCount; i++)
            {
                // Columns are placed left to right without gaps; each left edge is the sum of the
                // widths before it.
                MyItemPosXArray[i] = nNowX;
                nNowX += MyItemWidthArray[i];
            }

            // The widest columnless item can make the control wider than all columns together.
            if (nNowX < nNowMaxWidth)
            {
                nNowX = nNowMaxWidth;
            }

            MyWidth = nNowX;
            MyHeight = nNowY;

            MyImageStrip = Args.ImageStrip;
            MyImageStripItemSize = Args.ImageStripItemSize;
        }
	
		#endregion
    }
}
