/*
 * Draws a help reader's table of contents as a scrollable, animated tree and turns mouse input
 * into expand, collapse and open actions. InstallMain takes a TDHelpMain whose DirectoryList
 * becomes the item list, queues directory images on a background thread and sets the scroll range
 * through UpdateList. OnPaint walks the visible tree with DrawItemList and DrawItem. GetHoverList
 * repeats the same top-to-bottom layout walk to find the row under the cursor, so the two walks
 * must stay in step. Pressing an expand target toggles Expanded and hands the item to a timer that
 * moves ExpandedIndex one animation frame per tick. Releasing over a page row makes it the current
 * directory and raises OpenEvent with its page.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using TDDraw;

/* 繪圖 - 使用 TDDraw
 * 版本 - 1.2.0
 * 修改 - 2016/12/14
 */

namespace TDDrawUser
{
    /* 瀏覽器 - 目錄控制項
     * 版本 - 1.2.0
     * 修改 - 2016/10/10
     */
    public class TDHelpReaderDirectoryControl : TDDrawControl
    {
        #region "Install"

        /* 元件資源
         * 版本 - 1.0.0
         * 修改 - 2016/10/10
         */
        private const int Symbol_Expand = 0;
        //箭頭圖示_展開
        private const int Symbol_Reduce = 1;
        //箭頭圖示_縮小
        private const int Symbol_Open = 2;
        //箭頭圖示_開啟
        private const int Symbol_Page = 3;
        //箭頭圖示_頁面

        /* 物件
         * 版本 - 1.2.0
         * 修改 - 2016/10/10
         */
        public delegate void OpenHandle(TDHelpPage Page);
        //動作 - 開啟
        public event OpenHandle OpenEvent;
        //事件 - 開啟

        /* 項目資料
         * 版本 - 1.2.0
         * 修改 - 2016/10/24
         */
        private const int Item_Nothing = 0;
        //項目_空白
        private const int Item_Index = 1;
        //項目_索引
        private const int Item_Open = 2;
        //項目_開啟
        private const int Item_Expanded = 3;
        //項目_展開

        /* 屬性
         * 版本 - 1.0.0
         * 修改 - 2016/10/10
         */
        private bool MyMouseDown;
        //滑鼠按下
        private uint MyBackColor;
        //元件 - BackColor
        private Padding MyBorderPadding;
        //元件 - 邊框預留空間
        private Size MyButtonSize;
        //元件 - 按鈕大小
        private Point MyButtonSymbolLocation;
        //元件 - 按鈕_圖示座標
        private Point MyButtonRundLocation;
        //元件 - 按鈕_圓角座標
        private Point MyButtonShadowLocation;
        //元件 - 按鈕_陰影座標
        private TDDrawImage MyImageStrip;
        //元件 - 影像帶
        private Size MyImageItemSize;
        //元件 - 影像項目大小
        

        /* 項目
         * 版本 - 1.2.0
         * 修改 - 2016/10/24
         */
        private TDHelpDirectoryItem MyHoverItem;
        //項目 - 焦點
        private int MyHoverIndex;
        //項目 - 焦點索引
        private Rectangle MyHoverRect;
        //項目 - 焦點範圍矩型

        /* 主項目
         * 版本 - 1.2.0
         * 修改 - 2016/10/24
         */
        private TDHelpMain MyMainItem;
        //主項目

        /* 列表
         * 版本 - 1.0.0
         * 修改 - 2016/10/10
         */
        private List<TDHelpDirectoryItem> MyItemList;
        //目錄項目列表

        /* Spliter捲軸
         * 版本 - 1.0.0
         * 修改 - 2016/10/10
         */
        private TDSpliterScroll MyScroll;
        //Spliter捲軸

        /* 影像執行緒
         * 版本 - 1.0.0
         * 修改 - 2016/10/10
         */
        private TDHelpDirectoryImageThread MyDirectoryImageThread;
        //目錄影像執行緒

        /* 系統資料
         * 版本 - 1.0.0
         * 修改 - 2016/10/10
         */
        private int MyWidth;
        //寬
        private int MyHeight;
        //高

        /* 計時器
         * 版本 - 1.0.0
         * 修改 - 2016/12/14
         */
        private Timer MyTimer;
        //計時器
        private List<TDHelpDirectoryItem> MyTimerList;
        //計時器列表

        /* 縮放比率
         * 版本 - 1.0.0
         * 修改 - 2016/12/14
         */
        private double MyZoomFactor;
        //縮放比率

        /* 縮放數值
         * 版本 - 1.0.0
         * 修改 - 2016/12/14
         */
        private int MyHoverSize;
        //游標遠離元件的延伸尺寸
        private int MyBorderSize;
        //邊框大小

        /* 屬性
         * 版本 - 1.0.0
         * 修改 - 2016/10/10
         */
        public Padding BorderPadding
        {
            // The value is stored as given. InstallMain replaces it with a zoomed copy of the main
            // item's DirectoryPadding, and Clear resets it to 20 on each side. Its Left and Top
            // give the starting point for both painting and hit-testing.
            get { return MyBorderPadding; }
            set
            {
                MyBorderPadding = value;
            }
        }
        //邊框 - 保留區
        public uint BackColor
        {
            get { return MyBackColor; }
            set
            {
                // Zero is treated as unset and mapped to the same default color that Install and
                // Clear assign.
                if (value == 0)
                    value = 0xFFF8F8F8;
                MyBackColor = value;
            }
        }
        //元件 - BackColor
        public new int Width { get { return MyWidth; } }
        //寬
        public new int Height { get { return MyHeight; } }
        //高
        public new Size Size { get { return new Size(MyWidth, MyHeight); } }
        //寬高

        /* 初使化
         * 版本 - 1.0.0
         * 修改 - 2016/10/10
         */
        public TDHelpReaderDirectoryControl(TDSpliterScroll Scroll)
        {
            // The scroller is kept by reference. The wheel handlers move its PosX and PosY, and
            // UpdateList sets its MaxX and MaxY.
            MyScroll = Scroll;
            // Starts from the global zoom. InstallMain later replaces it with the main item's own
            // factor, which then scales every per-item offset in hit tests and drawing.
            MyZoomFactor = TDGlobalSetting.ZoomFactor;
            MyHoverSize = TDGlobalSetting.ZoomInt32Min(1);
            // MyBorderSize is both the outline thickness and the distance a hovered row is lifted
            // up and to the left.
            MyBorderSize = TDGlobalSetting.ZoomInt32Min(1);
            // Install leaves the item list empty, so UpdateList takes its empty branch until
            // InstallMain supplies a list.
            Install();
        }
        /// <summary>
        /// Sets the default color, the zoomed image strip, the button geometry, an empty item list
        /// and the animation timer. Clear restores several of these same defaults.
        /// </summary>
        private void Install()
        {
            //元件 - 背景
            MyBackColor = 0xFFF8F8F8;
            //元件 - 影像資源
            MyImageStrip = TDGlobalSetting.ZoomImage(TDDrawUser.Properties.Resources
                .ImageHelpReaderDirectoryControlSmall,
                TDDrawUser.Properties.Resources
                .ImageHelpReaderDirectoryControlMiddle,
                TDDrawUser.Properties.Resources
                .ImageHelpReaderDirectoryControlLarge,
                20, 20);
            // One frame of the strip is 20 by 20 before zoom. The Symbol_ constants pick a frame
            // by multiplying by this width; for example, Symbol_Page (3) with a 20-pixel width
            // reads from x 60.
            MyImageItemSize = TDGlobalSetting.ZoomSize(20,20);
            //元件 - 按鈕
            MyButtonSize = TDGlobalSetting.ZoomSize(31, 30);
            //元件 - 按鈕_圖示座標
            MyButtonSymbolLocation = TDGlobalSetting.ZoomPoint(5, 5);
            //元件 - 按鈕_圓角座標
            MyButtonRundLocation = TDGlobalSetting.ZoomPoint(5, 6);
            //元件 - 按鈕_陰影座標
            MyButtonShadowLocation = TDGlobalSetting.ZoomPoint(8, 8);
            //邊框 - 保留區
            MyBorderPadding = new Padding(20);
            //列表
            MyItemList = new List<TDHelpDirectoryItem>();
            //計時器
            MyTimer = new Timer();
            // The timer is not enabled here; RunExpandedTimer switches it on when the first item
            // starts animating.
            MyTimer.Tick += Timer_Tick;
            MyTimer.Interval = TDHelpDirectoryItem.ExpandedTimeStep; //過度效應速度
            MyTimerList = new List<TDHelpDirectoryItem>();
        }
        /// <summary>
        /// Does nothing if a thread already exists, so calling InstallMain again keeps the existing
        /// worker instead of creating another.
        /// </summary>
        private void StartDirectoryImageThread()
        {
            //判斷執行緒是否啟動
            if (MyDirectoryImageThread != null)
                return;
            /* 啟動執行緒 */
            //參數
            MyDirectoryImageThread = new TDHelpDirectoryImageThread();
            // Results come back through this handler, which also requests the next image.
            MyDirectoryImageThread.ResultEvent += DirectoryImageThread_ResultEvent;
        }
        private void CloseDirectoryImageThread()
        {
            //判斷執行緒是否啟動
            if (MyDirectoryImageThread == null)
                return;
            /* 關閉執行緒 */
            //清空
            MyDirectoryImageThread.Clear();
            //關閉
            MyDirectoryImageThread.Close();
            // Unsubscribing and setting the field to null lets a later StartDirectoryImageThread
            // create a fresh thread.
            MyDirectoryImageThread.ResultEvent -= DirectoryImageThread_ResultEvent;
            MyDirectoryImageThread = null;
        }
        /// <summary>
        /// Adds an item to the animation set and switches the timer on if the set was empty. An
        /// item already in the set is not added twice; because Timer_Tick reads Expanded on every
        /// tick, a second click simply reverses the direction of the animation already running.
        /// </summary>
        private void RunExpandedTimer(TDHelpDirectoryItem Item)
        {
            //啟動計時器
            if (MyTimerList.Count == 0)
                MyTimer.Enabled = true;
            if (MyTimerList.Contains(Item))
                return;
            MyTimerList.Add(Item);
        }

        /* 找到焦點項目(遞迴)
         * 版本 - 1.0.0
         * 修改 - 2016/10/10
         */
        private TDHelpDirectoryItem GetHoverList(
            TDHelpDirectoryItem DirectoryItem,
            List<TDHelpDirectoryItem> ItemList, 
            int PosX, ref int PosY, int Height,
            int MouseX, int MouseY)
        {
            //數量
            int MyCount = ItemList.Count;
            // An empty list gives no hit and leaves PosY unchanged. While a parent is animating,
            // only part of its children are tested: (ExpandedIndex+1) × Count / ItemCount. For
            // example, 10 children, a 5-frame ExpandedItem and ExpandedIndex 2 give 3×10/5 = 6,
            // and the last frame gives all 10. DrawItemList uses the same count.
            if (MyCount == 0)
                return null;
            //目錄項目 - 展開
            if (DirectoryItem != null)
                MyCount = (DirectoryItem.ExpandedIndex+1) * ItemList.Count / DirectoryItem.ExpandedItem.ItemCount;
            /* 遞迴 */
            for (int j = 0; j < MyCount; j++)
            {
                //目錄項目
                TDHelpDirectoryItem Item = ItemList[j];
                //焦點項目 - 範圍
                if (MouseX >= PosX && MouseX < PosX + Item.DisplayWidth &&
                    MouseY >= PosY && MouseY < PosY + Item.DisplayHeight)
                {
                    // MyHoverRect records the hit row's top-left corner and size. GetHoverIndex
                    // reads it right after this, so GetHoverItem must run first.
                    MyHoverRect = new Rectangle(PosX, PosY,
                        Item.DisplayWidth, Item.DisplayHeight);
                    return Item;
                }
                //遞迴_縱座標
                PosY += Item.DisplayHeight;
                //目錄項目 - 展開
                if (Item.ExpandedIndex > 0 &&
                    Item.ItemList.Count > 0)
                {
                    // PosY is passed by ref, so rows inside an expanded child advance the same
                    // running y that later siblings use. If the child has no hit, the walk
                    // continues at the y just below that child's last row.
                    Item = GetHoverList(
                        Item, Item.ItemList,
                        PosX, ref PosY, Height, 
                        MouseX, MouseY);
                    if (Item != null)
                        return Item;
                }
                //停止遞迴
                if (PosY > Height)
                    break;
            }
            // The loop stops once the running y passes the control height, so rows below the view
            // are never tested. Null means the cursor is over no row.
            return null;
        }
        //找到焦點項目
        private TDHelpDirectoryItem GetHoverItem()
        {
            //捲軸 - 座標
            int MyScrollPosX = MyScroll.PosX;
            // Content scrolls by shifting the starting point left and up by the scroll position,
            // the same way OnPaint does.
            int MyScrollPosY = MyScroll.PosY;
            //游標座標
            int MyMouseX = MyMouseLocation.X;
            int MyMouseY = MyMouseLocation.Y;
            //項目初始座標
            int MyPosX = MyBorderPadding.Left - MyScrollPosX;
            // For example, a top padding of 20 and a scroll PosY of 50 put the first row at y -30,
            // partly above the view.
            int MyPosY = MyBorderPadding.Top - MyScrollPosY;
            // The control height is where the layout walk stops.
            int MyHeight = this.MyHeight;
            /* 遞迴 */
            return GetHoverList(null,MyItemList,
                MyPosX, ref MyPosY,
                MyHeight, MyMouseX, MyMouseY);
        }

        /* 找到焦點子項目
         * 版本 - 1.2.0
         * 修改 - 2016/10/12
         */
        private int GetHoverIndex(TDHelpDirectoryItem Item)
        {
            // With no hovered row, the result is Item_Nothing.
            if (Item == null)
                return Item_Nothing;
            //游標座標
            int MyMouseX = MyMouseLocation.X;
            int MyMouseY = MyMouseLocation.Y;
            //項目初始座標
            int MyPosX = MyHoverRect.X;
            // MyHoverRect was set by the GetHoverList call that found this Item.
            int MyPosY = MyHoverRect.Y;
            //按鈕
            if (Item.Expandable)
            {
                //按鈕初始座標
                int MyExpandedButtonPosX = MyPosX + (int)(Item.ExpandedLocation.X * MyZoomFactor);
                // Item geometry is stored unzoomed, multiplied by MyZoomFactor here and truncated
                // to int.
                int MyExpandedButtonPosY = MyPosY + (int)(Item.ExpandedLocation.Y * MyZoomFactor);
                //按鈕大小
                int MyExpandedButtonWidth = (int)(Item.ExpandedItem.ItemWidth * MyZoomFactor);
                // The button is one frame of ExpandedItem wide (ItemWidth) and as tall as its
                // image.
                int MyExpandedButtonHeight = (int)(Item.ExpandedItem.ImageSize.Height * MyZoomFactor);
                // The expand button is tested first, so it wins wherever it overlaps the row body.
                if (MyMouseX >= MyExpandedButtonPosX && MyMouseX < MyExpandedButtonPosX + MyExpandedButtonWidth &&
                    MyMouseY >= MyExpandedButtonPosY && MyMouseY < MyExpandedButtonPosY + MyExpandedButtonHeight)
                    return Item_Expanded;
            }
            //項目保留區
            int MyLeftBorder = (int)(Item.BorderPadding.Left * MyZoomFactor);
            int MyRightBorder = (int)(Item.BorderPadding.Right * MyZoomFactor);
            int MyTopBorder = (int)(Item.BorderPadding.Top * MyZoomFactor);
            int MyBottomBorder = (int)(Item.BorderPadding.Bottom * MyZoomFactor);
            //項目初始座標
            int MyItemPosX = MyPosX + MyLeftBorder;
            int MyItemPosY = MyPosY + MyTopBorder;
            //項目大小
            int MyItemWidth = Item.DisplayWidth - MyLeftBorder - MyRightBorder;
            // The body is the row minus its zoomed BorderPadding. For example, a 200-wide row with
            // left and right padding of 10 at zoom 1.5 leaves 200-15-15 = 170.
            int MyItemHeight = Item.DisplayHeight - MyTopBorder - MyBottomBorder;
            if (MyMouseX >= MyItemPosX && MyMouseX < MyItemPosX + MyItemWidth &&
                MyMouseY >= MyItemPosY && MyMouseY < MyItemPosY + MyItemHeight)
            {
                // Inside the body, a page takes priority: a row with both a page and children
                // opens on a body click and expands only through its button.
                if (Item.Page != null)
                    return Item_Open;
                if (Item.Expandable)
                    return Item_Expanded;
                // Item_Index marks a row with neither a page nor children; it shows the help
                // cursor and does nothing when clicked.
                return Item_Index;
            }
            // The padding strip around the body counts as empty space.
            return Item_Nothing;
        }
        //畫出單一項目
        private void DrawItem(TDHelpDirectoryItem Item, int PosX, int PosY)
        {
            //項目 - 邊框
            int MyLeftBorder = (int)(Item.BorderPadding.Left * MyZoomFactor);
            // Draws one row at PosX, PosY, in this order: shadow, background and text, border, the
            // animated expand icon, and, for rows with a page, an open or page icon past the row's
            // right edge.
            int MyRightBorder = (int)(Item.BorderPadding.Right * MyZoomFactor);
            int MyTopBorder = (int)(Item.BorderPadding.Top * MyZoomFactor);
            int MyBottomBorder = (int)(Item.BorderPadding.Bottom * MyZoomFactor);
            //項目 - 陰影
            int MyItemShadowPosX = (int)(Item.ShadowLocation.X * MyZoomFactor);
            int MyItemShadowPosY = (int)(Item.ShadowLocation.Y * MyZoomFactor);
            //項目 - 分項大小
            int MyWidth = Item.DisplayWidth - MyLeftBorder - MyRightBorder;
            // These local MyWidth and MyHeight hide the control's fields, so the control size is
            // reached through this.MyWidth and this.MyHeight below.
            int MyHeight = Item.DisplayHeight - MyTopBorder - MyBottomBorder;
            
            //項目 - 縮放圓角大小
            int MyRoundWidth = (int)(Item.RoundSize.Width * MyZoomFactor);
            int MyRoundHeight = (int)(Item.RoundSize.Height * MyZoomFactor);
            //項目 - 縮放分項座標
            int MyItemPosX = PosX + MyLeftBorder;
            int MyItemPosY = PosY + MyTopBorder;

            /* 停止焦點動畫效用 */
            //陰影顏色
            uint MyShadowColor = Item.ShadowColor;
            //陰影座標
            int MyItemPosShadowX = MyItemShadowPosX;
            // Local copies of the shadow offset, so the hover lift can change them without
            // touching the item's stored ShadowLocation.
            int MyItemPosShadowY = MyItemShadowPosY;
            /* 焦點效應 */
            if (!MyMouseDown && MyHoverItem == Item)
            {
                // The lift applies only while no button is held, and only to rows that react to a
                // click: an open target, or an expand target on a row without a page.
                if (MyHoverIndex == Item_Open ||
                    //目錄項目 - 展開
                    (MyHoverIndex == Item_Expanded && Item.Page == null))
                {
                    //修正座標
                    MyItemPosX -= MyBorderSize;
                    MyItemPosY -= MyBorderSize;
                    //陰影座標
                    MyItemPosShadowX += MyBorderSize;
                    // The body moves up and left by MyBorderSize while the shadow offset grows by
                    // the same amount, so the shadow stays put. With a border of 1 and
                    // ShadowLocation.X of 2, the body moves to x-1 and the shadow still lands at
                    // (x-1)+3 = x+2.
                    MyItemPosShadowY += MyBorderSize;
                }
            }

            /* 陰影 */
            if (Item.UseShadow && Item.UseBackground)
            {
                // The shadow rectangle is filled only when a background is drawn; rows without a
                // background get shadowed text and outlines instead.
                if (Item.UseRound)
                    FillRectangleRound(
                        MyItemPosX + MyItemPosShadowX,
                        MyItemPosY + MyItemPosShadowY,
                        MyWidth, MyHeight,
                        MyRoundWidth, MyRoundHeight,
                        MyShadowColor);
                else
                    FillRectangle(
                        MyItemPosX + MyItemPosShadowX,
                        MyItemPosY + MyItemPosShadowY,
                        MyWidth, MyHeight, MyShadowColor);
            }

            /* 字型 */
            //字型初始座標
            int MyTextPosX = MyItemPosX + (int)(Item.TextLeft * MyZoomFactor);
            // The text origin is relative to the possibly lifted body, so the text moves with the
            // hover lift.
            int MyTextPosY = MyItemPosY + (int)(Item.TextTop * MyZoomFactor);
            
            /* 背景 */
            if (Item.UseBackground)
            {
                //背景 - 純色
                if (Item.ColorArray == null)
                {
                    // With no ColorArray the body is a flat fill in BackColorMiddle; otherwise
                    // ColorArray supplies the fill.
                    if (Item.UseRound)
                        FillRectangleRound(
                            MyItemPosX, MyItemPosY,
                            MyWidth, MyHeight,
                            MyRoundWidth, MyRoundHeight,
                            Item.BackColorMiddle);
                    else
                        FillRectangle(
                            MyItemPosX, MyItemPosY,
                            MyWidth, MyHeight,
                            Item.BackColorMiddle);
                }
                //背景 - 漸層
                else
                {
                    // After a background, the text is clipped only to the whole control, whereas
                    // rows without a background clip their text to the body rectangle.
                    if (Item.UseRound)
                        FillRectangleRoundXColorArray(
                            MyItemPosX, MyItemPosY,
                            MyWidth,
                            MyRoundWidth, MyRoundHeight,
                            Item.ColorArray);
                    else
                        DrawLineXColorArray(
                            MyItemPosX, MyItemPosY,
                            MyWidth, Item.ColorArray);
                }
                /* 顯示全部字母 */
                DrawImageLetter(Item.DrawImageLetter,
                    MyTextPosX, MyTextPosY,
                    0, 0, this.MyWidth, this.MyHeight);
                /* 繪製邊框 */
                if (Item.UseBorder)
                {
                    // The outline is drawn after the fill and text, so it sits on top of them.
                    if (Item.UseRound)
                        DrawRectangleRoundSize(
                            MyItemPosX, MyItemPosY,
                            MyWidth, MyHeight,
                            MyRoundWidth, MyRoundHeight,
                            MyBorderSize,
                            Item.BorderColor);
                    else
                        DrawBorderLine(
                            MyItemPosX, MyItemPosY,
                            MyWidth, MyHeight,
                            MyBorderSize, MyBorderSize, MyBorderSize, MyBorderSize,
                            Item.BorderColor);
                }
            }
            //沒有背景
            else
            {
                //陰影字型
                if (Item.UseShadow)
                {
                    /* 顯示全部字母 */
                    DrawImageLetterShadow(Item.DrawImageLetter,
                        MyTextPosX + MyItemPosShadowX, MyTextPosY + MyItemPosShadowY,
                        MyItemPosX, MyItemPosY, MyWidth, MyHeight,
                        MyShadowColor);
                }
                /* 顯示全部字母 */
                DrawImageLetter(Item.DrawImageLetter,
                    MyTextPosX, MyTextPosY,
                    MyItemPosX, MyItemPosY, MyWidth, MyHeight);
                /* 繪製邊框 */
                if (Item.UseBorder)
                {
                    if (Item.UseRound)
                    {
                        // Without a background, the shadow is a second outline offset by the
                        // shadow amount. It is drawn before the real outline so the real one stays
                        // on top.
                        if (Item.UseShadow)
                            DrawRectangleRoundSize(
                                MyItemPosX + MyItemPosShadowX, MyItemPosY + MyItemPosShadowY,
                                MyWidth, MyHeight,
                                MyRoundWidth, MyRoundHeight,
                                MyBorderSize,
                                MyShadowColor);
                        DrawRectangleRoundSize(
                            MyItemPosX, MyItemPosY,
                            MyWidth, MyHeight,
                            MyRoundWidth, MyRoundHeight,
                            MyBorderSize,
                            Item.BorderColor);
                    }
                    else
                    {
                        if (Item.UseShadow)
                            DrawBorderLine(
                                MyItemPosX + MyItemPosShadowX, MyItemPosY + MyItemPosShadowY,
                                MyWidth, MyHeight,
                                MyBorderSize, MyBorderSize, MyBorderSize, MyBorderSize,
                                MyShadowColor);
                        DrawBorderLine(
                            MyItemPosX, MyItemPosY,
                            MyWidth, MyHeight,
                            MyBorderSize, MyBorderSize, MyBorderSize, MyBorderSize,
                            Item.BorderColor);
                    }
                }
            }
            //陰影座標
            MyItemPosShadowX = MyItemShadowPosX;
            // Reset because the body's hover lift changed these offsets; the expand icon applies
            // its own lift below.
            MyItemPosShadowY = MyItemShadowPosY;

            /* 展開圖示 */
            TDHelpImageMemory MyItem = Item.ExpandedItem;
            // The icon needs both the Expandable flag and a non-null ExpandedItem.
            if (Item.Expandable && MyItem != null)
            {
                //圖示座標
                int MyImagePosX = PosX + (int)(Item.ExpandedLocation.X * MyZoomFactor);
                // Placed from PosX and PosY, the unlifted row, so the icon lifts only when the
                // expand target itself is hovered.
                int MyImagePosY = PosY + (int)(Item.ExpandedLocation.Y * MyZoomFactor);
                /* 焦點效應 */
                if (!MyMouseDown && MyHoverItem == Item && MyHoverIndex == Item_Expanded)
                {
                    //修正座標
                    MyImagePosX -= MyBorderSize;
                    MyImagePosY -= MyBorderSize;
                    //陰影座標
                    MyItemPosShadowX += MyBorderSize;
                    MyItemPosShadowY += MyBorderSize;
                }
                // DisplayImage stays null until the image thread delivers it, and until then no
                // icon is drawn.
                if (MyItem.DisplayImage != null)
                {
                    //影像
                    TDDrawImage MyImage = MyItem.DisplayImage;
                    // DisplayItemWidth is the width of one frame; the frames lie side by side in
                    // DisplayImage.
                    int MyImageWidth = MyItem.DisplayItemWidth;
                    int MyImageHeight = MyItem.DisplayImage.Height;
                    //顯示模式
                    switch (MyItem.DisplayImageMode)
                    {
                        // Each mode draws the shadow first and then the frame at source x
                        // ExpandedIndex × frame width. For example, index 2 with 16-pixel frames
                        // reads from x 32, so the icon animates as Timer_Tick steps the index.
                        case TDDrawMode.Normal:
                            /* 陰影 */
                            if (Item.UseShadow)
                                FillRectangle(
                                    MyImagePosX + MyItemPosShadowX, MyImagePosY + MyItemPosShadowY,
                                    MyImageWidth, MyImageHeight,
                                    MyShadowColor);
                            /* 按鈕 */
                            DrawImage(
                                MyImagePosX, MyImagePosY,
                                MyImageWidth, MyImageHeight,
                                MyImage, Item.ExpandedIndex * MyImageWidth, 0);
                            break;
                        case TDDrawMode.Transparent:
                            /* 陰影 */
                            if (Item.UseShadow)
                                DrawImageShadowTransparent(
                                    MyImagePosX + MyItemPosShadowX, MyImagePosY + MyItemPosShadowY,
                                    MyImageWidth, MyImageHeight,
                                    MyImage, Item.ExpandedIndex * MyImageWidth, 0,
                                    MyShadowColor);
                            /* 按鈕 */
                            DrawImageTransparent(
                                MyImagePosX, MyImagePosY,
                                MyImageWidth, MyImageHeight,
                                MyImage, Item.ExpandedIndex * MyImageWidth, 0);
                            break;
                        case TDDrawMode.Alpha:
                            /* 陰影 */
                            if (Item.UseShadow)
                                DrawImageShadowAlpha(
                                    MyImagePosX + MyItemPosShadowX, MyImagePosY + MyItemPosShadowY,
                                    MyImageWidth, MyImageHeight,
                                    MyImage, Item.ExpandedIndex * MyImageWidth, 0,
                                    MyShadowColor);
                            /* 按鈕 */
                            DrawImageAlpha(
                                 MyImagePosX, MyImagePosY,
                                MyImageWidth, MyImageHeight,
                                MyImage, Item.ExpandedIndex * MyImageWidth, 0);
                            break;
                    }
                }
            }
            // Rows without a page stop here; only page rows get the right-hand icon.
            if (Item.Page == null)
                return;

            /* 打開圖示 */

            //座標
            MyItemPosX = PosX + MyLeftBorder;
            // Recomputed from PosX and PosY because the hover lift may have moved the body
            // coordinates.
            MyItemPosY = PosY + MyTopBorder;
            //陰影座標
            MyItemPosShadowX = MyItemShadowPosX;
            MyItemPosShadowY = MyItemShadowPosY;
            //圖示座標
            int MyImagePosX2 = PosX + Item.DisplayWidth;
            // The icon sits just past the row's right edge, centred on the body height; a body 30
            // high and an icon 20 high give an offset of 5. The current directory shows the
            // Symbol_Open frame and other page rows show Symbol_Page.
            int MyImagePosY2 = MyItemPosY + (MyHeight - MyImageItemSize.Height) / 2;
            //圖示影像
            int MyImageItem = (MyMainItem.Directory == Item) ?
                Symbol_Open : Symbol_Page;
            /* 陰影 */
            if (Item.UseShadow)
                DrawImageShadowAlpha(
                    MyImagePosX2 + MyItemPosShadowX,
                    MyImagePosY2 + MyItemPosShadowY,
                    MyImageItemSize.Width,
                    MyImageItemSize.Height,
                    MyImageStrip, Symbol_Open * MyImageItemSize.Width, 0,
                    MyShadowColor);
            /* 開啟 */
            DrawImageAlpha(
                MyImagePosX2,
                MyImagePosY2,
                MyImageItemSize.Width,
                MyImageItemSize.Height,
                MyImageStrip, MyImageItem* MyImageItemSize.Width, 0);
        }
        //畫出項目(遞迴)
        private int DrawItemList(TDHelpDirectoryItem DirectoryItem,
            List<TDHelpDirectoryItem> ItemList,
            int PosX, int PosY, int Height)
        {
            //數量
            int MyCount = ItemList.Count;
            // An empty list returns PosY unchanged, so the caller's running y does not advance.
            // The visible child count follows the same formula as GetHoverList.
            if (MyCount == 0)
                return PosY;
            //目錄項目 - 展開
            if (DirectoryItem != null)
                MyCount = (DirectoryItem.ExpandedIndex+1) * ItemList.Count / DirectoryItem.ExpandedItem.ItemCount;
            /* 遞迴 */
            for (int j = 0; j < MyCount; j++)
            {
                //目錄項目
                TDHelpDirectoryItem Item = ItemList[j];
                //排除可視範圍上方的項目
                if (PosY + Item.DisplayHeight >= 0)
                    DrawItem(Item, PosX, PosY);
                //遞迴_縱座標
                PosY += Item.DisplayHeight;
                //目錄項目 - 展開
                if (Item.ExpandedIndex > 0 &&
                    Item.ItemList.Count > 0)
                {
                    // Recurses into children only once ExpandedIndex has moved past 0. The
                    // returned y becomes the running y for the next sibling.
                    PosY = DrawItemList(
                        Item, Item.ItemList,
                        PosX, PosY,
                        Height);
                }
                //停止遞迴
                if (PosY > Height)
                    break;
            }
            // The parent call continues from this y. Rows ending above y 0 were skipped but still
            // advanced y, and the loop breaks once y passes Height.
            return PosY;
        }
        #endregion

        #region "計時器"

        /// <summary>
        /// Runs every ExpandedTimeStep: each animating item moves one frame toward its target,
        /// finished items leave the set, then scroll limits are recomputed and the control is
        /// redrawn.
        /// </summary>
        private void Timer_Tick(object Sender, EventArgs e)
        {
            //沒有項目
            if (MyTimerList.Count == 0)
            {
                MyTimer.Enabled = false;
                // A tick with nothing to animate switches the timer off; RunExpandedTimer switches
                // it back on.
                return;
            }
            //要刪除的項目列表
            List<TDHelpDirectoryItem> MyTempList = null;
            /* 展開列表 */
            foreach (TDHelpDirectoryItem Item in MyTimerList)
            {
                //展開
                if(Item.Expanded)
                {
                    //展開索引
                    Item.ExpandedIndex += 1; //展開速度
                    // Expanding stops at the last frame, ItemCount-1. With 5 frames the index goes
                    // 1, 2, 3, 4, and the item is done at 4.
                    if (Item.ExpandedIndex >= Item.ExpandedItem.ItemCount - 1)
                    {
                        Item.ExpandedIndex = Item.ExpandedItem.ItemCount - 1;
                        //初使化 - 要刪除的項目列表
                        if (MyTempList == null)
                            MyTempList = new List<TDHelpDirectoryItem>();
                        //刪除項目
                        MyTempList.Add(Item);
                    }
                }
                //縮小
                else
                {
                    //展開索引
                    Item.ExpandedIndex -= 1; //展開速度
                    // Collapsing stops at 0, where DrawItemList stops drawing the children.
                    if (Item.ExpandedIndex <= 0)
                    {
                        Item.ExpandedIndex = 0;
                        //初使化 - 要刪除的項目列表
                        if (MyTempList == null)
                            MyTempList = new List<TDHelpDirectoryItem>();
                        //刪除項目
                        MyTempList.Add(Item);
                    }
                }
            }
            //刪除項目
            if (MyTempList != null)
            {
                // Removal waits until after the foreach, because changing a List<T> while
                // enumerating it throws InvalidOperationException.
                foreach (TDHelpDirectoryItem Item in MyTempList)
                {
                    MyTimerList.Remove(Item);
                }
            }
            // Scroll limits are recomputed because the number of visible children changed with the
            // index.
            UpdateList();
            DrawControl();
        }
        #endregion

        #region "執行緒"

        /* 執行緒
         * 版本 - 1.0.0
         * 修改 - 2016/10/10
         */
        private void DirectoryImageThread_ResultEvent(TDThread Thread, object Object)
        {
            //執行下一個影像
            MyDirectoryImageThread.RunNext();
            //回傳項目
            TDHelpDirectoryImage MyDirectoryImage = (TDHelpDirectoryImage)Object;
            //影像設定為刪除
            if (MyDirectoryImage.Remove)
                return;
            //回傳確認
            if (MyDirectoryImage.Item.ImageByteArray == MyDirectoryImage.ByteArray)
            {
                // RunNext was called first, so the queue keeps moving even when this result is
                // dropped. A result is applied only when it is not flagged Remove and the item's
                // ImageByteArray still equals the ByteArray it was built from; output for data
                // that has since changed is ignored.
                MyDirectoryImage.Item.DisplayImage = MyDirectoryImage.Image;
                MyDirectoryImage.Item.DisplayImageMode = MyDirectoryImage.Mode;
                MyDirectoryImage.Item.DisplayItemWidth = MyDirectoryImage.ItemWidth;
                // Repaints so the newly loaded icon appears.
                DrawControl();
            }
        }
        #endregion

        #region "滑鼠事件"

        /* 元件尺寸
         * 版本 - 1.0.0
         * 修改 - 2016/09/28
         */
        protected override void OnResize()
        {
            //更新尺寸
            MyWidth = MyDisplayRect.Width;
            // These cached values are read by Width, Height and Size, and the height is the
            // cut-off for painting and hit-testing.
            MyHeight = MyDisplayRect.Height;
        }

        /* 畫面刷新
         * 版本 - 1.0.0
         * 修改 - 2016/10/10
         */
        protected override void OnPaint()
        {
            /* 參數 */
            //輸出範圍 - 邊界
            int MyHeight = this.MyHeight;
            //輸出範圍 - 座標
            int MyScrollPosX = MyScroll.PosX;
            int MyScrollPosY = MyScroll.PosY;
            //項目初始座標
            int MyPosX = MyBorderPadding.Left - MyScrollPosX;
            // Same starting point as GetHoverItem, so painted rows and hit-tested rows line up.
            int MyPosY = MyBorderPadding.Top - MyScrollPosY; ;
            //更新背景
            FillBackground(MyBackColor);
            //循跡 - 列表
            DrawItemList(null, MyItemList, MyPosX, MyPosY, MyHeight);
        }

        /* 滑鼠移動事件
         * 版本 - 1.0.0
         * 修改 - 2016/10/10
         */
        protected override void OnMouseMove(bool Activated)
        {
            /* 找到焦點項目 */
            TDHelpDirectoryItem MyHoverItem = GetHoverItem();
            // The row must be found before its index, because GetHoverIndex reads the MyHoverRect
            // that GetHoverItem leaves behind.
            int MyHoverIndex = GetHoverIndex(MyHoverItem);
            //沒有項目 或 焦點是原本項目 , 不要變動畫面
            if (this.MyHoverItem == MyHoverItem && this.MyHoverIndex == MyHoverIndex)
            {
                // An unchanged hover skips the repaint. When Activated is set, the cursor is still
                // reset to the default.
                if (Activated)
                    //游標
                    MyDevice.Cursor = Cursors.Default;
                return;
            }
            //焦點項目
            this.MyHoverItem = MyHoverItem;
            // The stored hover state drives DrawItem's lift effect and the press and release
            // handlers.
            this.MyHoverIndex = MyHoverIndex;
            //切換游標
            switch (MyHoverIndex)
            {
                // Empty space gets the default cursor, rows with no action the help cursor, and
                // open or expand targets the hand.
                case Item_Nothing:
                    MyDevice.Cursor = Cursors.Default;
                    break;
                case Item_Index:
                    MyDevice.Cursor = Cursors.Help;
                    break;
                case Item_Open:
                case Item_Expanded:
                    MyDevice.Cursor = Cursors.Hand;
                    break;
            }
            UpdatePaint(false);
        }

        /* 脫離
         * 版本 - 1.2.0
         * 修改 - 2016/10/12
         */
        protected override void OnMouseLeave()
        {
            //沒有焦點項目 , 不要變動畫面
            if (MyHoverIndex == Item_Nothing)
                return;
            //焦點項目
            MyHoverItem = null;
            MyHoverIndex = Item_Nothing;
            // Clearing the hover removes the lift on the next paint. Nothing changes if nothing
            // was hovered.
            UpdatePaint(false);
        }

        /* 滑鼠按下事件
         * 版本 - 1.2.0
         * 修改 - 2016/10/10
         */
        protected override void OnMouseDown(MouseButtons Button)
        {
            if (Button != MouseButtons.Left)
                return;
            // Set even when nothing is hovered. OnMouseUp acts only while it is set, and DrawItem
            // suppresses the lift while it is set.
            MyMouseDown = true;
            switch (MyHoverIndex)
            {
                    //沒有項目
                case Item_Nothing:
                    //索引項目
                case Item_Index:
                    return;
                    //展開項目
                case Item_Expanded:
                    // Only the target state flips here; the timer moves ExpandedIndex toward it
                    // one frame at a time.
                    MyHoverItem.Expanded = (MyHoverItem.Expanded)?false:true;
                    UpdateList();
                    OnResize();
                    RunExpandedTimer(MyHoverItem);
                    break;
            }
            // Reached for expand and open targets. An open target repaints so its lift disappears
            // while the button is held.
            UpdatePaint(false);
        }

        /* 滑鼠放開事件
         * 版本 - 1.0.0
         * 修改 - 2016/10/10
         */
        protected override void OnMouseUp(MouseButtons Button)
        {
            if (Button != MouseButtons.Left)
                return;
            //判斷作用
            if (!MyMouseDown)
                return;
            /* 重置項目 */
            MyMouseDown = false;
            // Uses the hover as it is at release, which is not necessarily the row that was
            // pressed if the cursor moved in between.
            switch (MyHoverIndex)
            {
                    //沒有項目
                case Item_Nothing:
                    //索引項目
                case Item_Index:
                    return;
                    //打開項目
                case Item_Open:
                    //變換目錄
                    MyMainItem.Directory = MyHoverItem;
                    //打開
                    if (OpenEvent!=null)
                        OpenEvent(MyHoverItem.Page);
                    // The current directory is set before OpenEvent is raised, so handlers and the
                    // next paint already see the new Symbol_Open row.
                    break;
                    //展開項目
                case Item_Expanded:
                    // Expansion was already handled on press, so release does nothing more.
                    return;
            }
            UpdatePaint(false);
        }

        /* 滑鼠滾輪X
         * 版本 - 1.0.0
         * 修改 - 2016/10/10
         */
        protected override void OnMouseWheelX()
        {
            // One horizontal wheel step moves the scroller 10 units; vertical steps move it 20.
            MyScroll.PosX += MyMouseWheelXDelta * 10;
            UpdatePaint(false);
        }

        /* 滑鼠滾輪Y
         * 版本 - 1.0.0
         * 修改 - 2016/10/10
         */
        protected override void OnMouseWheelY()
        {
            MyScroll.PosY += MyMouseWheelYDelta * 20;
            UpdatePaint(false);
        }
        #endregion

        #region "外部程式"

        /* 安裝主項目
         * 版本 - 1.2.0
         * 修改 - 2016/10/10
         */
        public void InstallMain(TDHelpMain MainItem)
        {
            /* 啟動 */
            MyMainItem = MainItem;
            //邊框 - 保留區
            MyBorderPadding = TDGlobalSetting.ZoomPadding(MyMainItem.ZoomFactor, MyMainItem.DirectoryPadding);
            // Padding and zoom now come from the main item, replacing the global values set in the
            // constructor.
            MyZoomFactor = MyMainItem.ZoomFactor;
            // The list is the main item's own DirectoryList object, not a copy, so changes made
            // through the main item show up here.
            MyItemList = MainItem.DirectoryList;
            // Must come after MyMainItem is set, since UpdateList asks it for the directory size.
            // The image thread is then started, queued with DirectoryImageList and started with
            // RunNext; each result calls RunNext again.
            UpdateList();
            /* 啟動執行緒 */
            StartDirectoryImageThread();
            //加入影像列表
            MyDirectoryImageThread.AddItemList(false,MyMainItem.ZoomFactor, MyMainItem.DirectoryImageList);
            //開始進行影像執行緒
            MyDirectoryImageThread.RunNext();
        }

        /* 顯示目錄項目
         * 版本 - 1.0.0
         * 修改 - 2016/10/10
         */
        public void ShowDirectory(TDHelpDirectoryItem Item)
        {
            // A null item is ignored.
            if (Item == null)
                return;
            /* 遞迴展開父項目 */
            TDHelpDirectoryItem MyItem = Item;
            // Walks up from the item, leaving the item itself as it is, and opens every ancestor
            // at once. ExpandedIndex jumps straight to the last frame without the timer, so all
            // children show immediately.
            while (MyItem.Parent != null)
            {
                MyItem = MyItem.Parent;
                MyItem.Expanded = true;
                // With zero frames, the index is left unchanged.
                if (MyItem.ExpandedItem.ItemCount > 0)
                    MyItem.ExpandedIndex = MyItem.ExpandedItem.ItemCount - 1;
            }
            // Scroll limits are refreshed for the newly opened branches before the item becomes
            // the current directory. Nothing here scrolls to the item or repaints.
            UpdateList();
            //目錄項目
            MyMainItem.Directory = Item;
        }

        /* 更新目錄
         * 版本 - 1.2.0
         * 修改 - 2016/10/20
         */
        public void UpdateList()
        {
            // An empty list zeroes the scroll range without calling into MyMainItem, which is null
            // after Clear.
            if (MyItemList.Count == 0)
            {
                MyScroll.MaxX = 0;
                MyScroll.MaxY = 0;
                OnResize();
                return;
            }
            Size MyDirectorySize = MyMainItem.GetDirectorySize(true);
            // The width adds padding on both sides plus one button width, leaving room for the
            // icon drawn past each row's right edge; the height adds only vertical padding. A
            // 300×500 directory with padding 20 and a 31-wide button gives 371×540.
            MyDirectorySize.Width += MyBorderPadding.Horizontal + MyButtonSize.Width;
            MyDirectorySize.Height += MyBorderPadding.Vertical;

            //捲軸 - 最大值
            MyScroll.MaxX = MyDirectorySize.Width;
            MyScroll.MaxY = MyDirectorySize.Height;
            // Refreshes the cached size after the scroll range changes.
            OnResize();
        }

        /* 清空
         * 版本 - 1.0.0
         * 修改 - 2016/10/10
         */
        public void Clear()
        {
            /* 計時器 */
            MyTimer.Enabled = false;
            /* 主項目 */
            MyMainItem = null;
            //邊框 - 保留區
            MyBorderPadding = new Padding(20);
            // Lists are replaced, not emptied, so the main item's DirectoryList object is left
            // intact. Clear does not touch the image thread; Close shuts it down.
            MyItemList = new List<TDHelpDirectoryItem>();
            MyTimerList = new List<TDHelpDirectoryItem>();
            MyBackColor = 0xFFF8F8F8;
        }

        /* 關閉
         * 版本 - 1.0.0
         * 修改 - 2016/10/10
         */
        public void Close()
        {
            // Clears pending work, closes the thread and unsubscribes; a later InstallMain starts
            // a new one.
            CloseDirectoryImageThread();
        }
        #endregion
    }
}
