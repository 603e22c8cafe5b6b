/*
 * Shows one image in a scrolled view, with mouse dragging to pan and the wheel or ZoomSize to zoom
 * in whole-number steps. UpdateSize computes MyImageRect, which holds the scaled image size and
 * its centring offset, and sets the scroll ranges. UpdateImage then either leaves OnPaint to draw
 * the image directly with the fast scaled calls or queues a render of the current view on
 * TDPictureViewerThread. A finished render arrives in Thread_ResultEvent as MyBackImage, and
 * OnPaint copies it unchanged until a pan, scroll, zoom, resize or new image clears it. Any change
 * to the image, zoom or view size must call UpdateSize before UpdateImage, because the render uses
 * MyImageRect.
 */
using System;
using System.Drawing ;
using System.Windows.Forms ;

using TDDraw ;

namespace TDDrawUser
{
    // 图片查看器控件
    public class TDPictureViewerControl : TDDrawControl
    {
        private bool MyMouseDown ; // 按下鼠标标志
        private bool MyUseQuality ; // 使用质量标志
        /// <summary>
        /// Starts as uint.MaxValue; it fills the background and is used for each view-sized buffer
        /// handed to the render thread.
        /// </summary>
        private uint MyBackColor ; // 背景颜色
        
        private int MyWidth ; // 视野宽度
        private int MyHeight ; // 视野高度
        
        /// <summary>
        /// Whole-number magnification on top of the fitted size; 1 means fitted to the view, or
        /// native size when the image already fits.
        /// </summary>
        private int MyZoomSize ; // 缩放大小
        /// <summary>
        /// Scaled from 20 by the global zoom setting; GetZoomMax returns it when the image is small
        /// compared with the view.
        /// </summary>
        private int MyZoomMaxValue ; // 缩放最大值
        
        private TDDrawMode MyImageMode ; // 图片模式
        private TDDrawImage MyImage ; // 图片
        /// <summary>
        /// Image area in content coordinates: Size is the scaled image and X/Y is the centring
        /// offset inside the view, which is 0 on any axis where the image is larger than the view.
        /// </summary>
        private Rectangle MyImageRect ; // 图片矩形
        
        private int MyTextBorderSize ; // 文本边框大小
        private Padding MyTextPadding ; // 文本边框
        private Point MyTextShadowLocation ; // 文本阴影
        
        private Point MyTextSymbolPosition ; // 文本符号位置
        
        /// <summary>
        /// Last finished render from the thread, covering the whole view; while it is non-null,
        /// OnPaint only copies it.
        /// </summary>
        private TDDrawImage MyBackImage ; // 背景图片
        private TDMainScroll MyScroll ; // 滚动条组件
        
        /// <summary>
        /// Anchor in content coordinates: scroll position plus pointer position at the moment of
        /// the press.
        /// </summary>
        private Point MyMouseDownLocation ; // 按下鼠标位置
        private TDPictureViewerThread MyThread ; // 线程组件
        
        private TDDrawFont MyFont ; // 文本字型
        private TDDrawImage MyStopImage ; // 禁止图片
        
        private string MyStopText ; // 禁止文本
        private int MyStopTextWidth ; // 禁止文本宽度
        
        // 创建图片查看器控件
        public TDPictureViewerControl(TDMainScroll Scroll)
        {
            MyScroll = Scroll ;
            MyZoomSize = 1 ;
            
            MyBackColor = uint.MaxValue ;
            
            MyFont = TDDrawFont.MenuFont ;
            MyStopImage = TDSymbolImages.StopLarge ;
            
            MyStopText = TDDrawControlLanguage.PictureViewerWindowText[TDDrawControlLanguage.PictureViewerWindowInfoNoImage] ;
            // Measured once here, because the no-image text and font are not changed anywhere
            // afterwards.
            MyStopTextWidth = GetTextWidth(MyFont, MyStopText) ;
            
            MyTextBorderSize = TDGlobalSetting.ZoomInt32Min(1) ;
            MyTextPadding = TDGlobalSetting.ZoomPadding(10, 7, 10, 7) ;
            MyTextShadowLocation = TDGlobalSetting.ZoomPoint(7, 7) ;
            
            MyTextSymbolPosition = TDGlobalSetting.ZoomPoint(10, 15) ;
            MyZoomMaxValue = TDGlobalSetting.ZoomInt32Min(20) ;
            
            MyThread = new TDPictureViewerThread() ;
            // Renders from the background thread come back through this handler.
            MyThread.ResultEvent += Thread_ResultEvent ;
        }
        
        // 使用质量
        public bool UseQuality
        {
            set
            {
                MyUseQuality = value ;
                // Changing the quality setting re-runs UpdateImage, which drops the cached render
                // and may queue a new one.
                UpdateImage() ;
            }
            get
            {
                return MyUseQuality ;
            }
        }
        
        // 图片
        public TDDrawImage Image
        {
            set
            {
                if (value != null)
                {
                    // An image without pixel memory is treated exactly like null, so the control
                    // never keeps an empty image.
                    if (!value.HasMemory)
                    {
                        value = null ;
                    }
                }
                
                if (MyImage == value)
                {
                    // Setting the same image again returns here and keeps the current zoom and
                    // scroll instead of resetting them.
                    return ;
                }
                
                MyImage = value ;
                
                if (value != null)
                {
                    // The mode is refreshed only for a real image; with null the old mode does no
                    // harm, because OnPaint returns before using it.
                    MyImageMode = value.GetDrawMode() ;
                }
                
                // A new image always starts unzoomed at the top-left scroll position.
                MyScroll.PosX = 0 ;
                MyScroll.PosY = 0 ;
                
                MyZoomSize = 1 ;
                
                UpdateSize() ;
                UpdateImage() ;
            }
            get
            {
                return MyImage ;
            }
        }
        
        // 缩放大小
        public int ZoomSize
        {
            set
            {
                // The value is clamped into 1..GetZoomMax, so callers such as ZoomSize *= 2 cannot
                // go past the limits.
                int MaxValue = GetZoomMax() ;
                
                if (value < 1)
                {
                    value = 1 ;
                }
                if (value > MaxValue)
                {
                    value = MaxValue ;
                }
                
                if (MyZoomSize == value)
                {
                    return ;
                }
                
                // Converts the view centre into unzoomed image coordinates at the old zoom, then
                // maps it back at the new zoom so the same image point stays centred. Example:
                // view 400 wide, scroll 100, rect X 0, zoom 2 gives (100+200-0)/2 = 150; at zoom 4
                // the scroll becomes 150*4-200+0 = 400.
                int PosX = (MyScroll.PosX + MyWidth / 2 - MyImageRect.X) / MyZoomSize ;
                int PosY = (MyScroll.PosY + MyHeight / 2 - MyImageRect.Y) / MyZoomSize ;
                
                MyZoomSize = value ;
                // UpdateSize has to run between the two steps, because it changes MyImageRect.X/Y
                // and the scroll range that the second step depends on.
                UpdateSize() ;
                
                MyScroll.PosX = PosX * MyZoomSize - MyWidth / 2 + MyImageRect.X ;
                MyScroll.PosY = PosY * MyZoomSize - MyHeight / 2 + MyImageRect.Y ;
                
                UpdateImage() ;
            }
            get
            {
                return MyZoomSize ;
            }
        }
        
        // 得到图片大小(宽度,高度,新宽度,新高度)
        private Size GetImageSize(int Width, int Height, int NewWidth, int NewHeight)
        {
            // Fits Width×Height into NewWidth×NewHeight keeping the aspect ratio, with long
            // products against overflow and no side below 1. Portrait images try matching the
            // height first; otherwise the width is matched and, if that makes the image too tall,
            // the height is matched instead. Example: 300×600 into 400×400 gives 300*400/600 =
            // 200, so 200×400; 800×200 gives 200*400/800 = 100, so 400×100.
            if (Width < Height)
            {
                long value = (long)Width * (long)NewHeight / Height ;
                if (value == 0)
                {
                    value = 1 ;
                }
                if (value <= NewWidth)
                {
                    return new Size((int)value, NewHeight) ;
                }
            }
            
            long value2 = (long)Height * (long)NewWidth / Width ;
            if (value2 == 0)
            {
                value2 = 1 ;
            }
            if (value2 <= NewHeight)
            {
                return new Size(NewWidth, (int)value2) ;
            }
            
            long value3 = (long)Width * (long)NewHeight / Height ;
            if (value3 == 0)
            {
                value3 = 1 ;
            }
            return new Size((int)value3, NewHeight) ;
        }
        
        // 得到图片矩形(宽度,高度,新宽度,新高度)
        private Rectangle GetImageRect(int Width, int Height, int NewWidth, int NewHeight)
        {
            // Same fitting as GetImageSize, and it also centres the fitted size in the
            // NewWidth×NewHeight area by halving the leftover width or height.
            if (Width < Height)
            {
                long value = (long)Width * (long)NewHeight / Height ;
                if (value == 0)
                {
                    value = 1 ;
                }
                if (value <= NewWidth)
                {
                    return new Rectangle((int)(NewWidth - value) / 2, 0, (int)value, NewHeight) ;
                }
            }
            
            long value2 = (long)Height * (long)NewWidth / Width ;
            if (value2 == 0)
            {
                value2 = 1 ;
            }
            if (value2 <= NewHeight)
            {
                return new Rectangle(0, (int)(NewHeight - value2) / 2, NewWidth, (int)value2) ;
            }
            
            long value3 = (long)Width * (long)NewHeight / Height ;
            if (value3 == 0)
            {
                value3 = 1 ;
            }
            return new Rectangle((int)(NewWidth - value3) / 2, 0, (int)value3, NewHeight) ;
        }
        
        // 得到缩放最大值
        private int GetZoomMax()
        {
            // A view with no image or no size yet allows only zoom 1, which also prevents a divide
            // by zero below.
            if (MyImage == null || MyWidth < 1 || MyHeight < 1)
            {
                return 1 ;
            }
            
            // Each value is the image-to-view ratio on one axis, scaled by MyZoomMaxValue. If both
            // stay below it, the fixed maximum applies. Otherwise the larger ratio becomes the
            // maximum, capped so that view size times zoom stays within 100000000. Example: view
            // 500×400, maximum 20, image 1000×300 gives ValueX 40 and ValueY 15; 500*40 = 20000 is
            // under the cap, so the result is 40.
            int ValueX = MyImage.Width * MyZoomMaxValue / MyWidth ;
            int ValueY = MyImage.Height * MyZoomMaxValue / MyHeight ;
            
            if (ValueX < MyZoomMaxValue && ValueY < MyZoomMaxValue)
            {
                return MyZoomMaxValue ;
            }
            
            // 10000, 10000
            int Max = 100000000 ;
            
            if (ValueX > ValueY)
            {
                long Value = (long)MyWidth * (long)ValueX ;
                if (Value > Max)
                {
                    ValueX = Max / MyWidth ;
                }
                return ValueX ;
            }
            else
            {
                long Value = (long)MyHeight * (long)ValueY ;
                if (Value > Max)
                {
                    ValueY = Max / MyHeight ;
                }
                return ValueY ;
            }
        }
        
        // 线程动作事件
        private void Thread_ResultEvent(TDThread Thread, object Object)
        {
            TDPictureViewerThreadItem Item = (TDPictureViewerThreadItem)Object ;
            
            // Removed items are skipped, and RunNext is called here as well so the queue keeps
            // moving.
            if (Item.Remove)
            {
                MyThread.RunNext() ;
                return ;
            }
            
            // A result is dropped whenever RunNext returns true; only a result that arrives when
            // it returns false becomes the cached frame.
            if (MyThread.RunNext())
            {
                return ;
            }
            
            MyBackImage = Item.BackImage ;
            DrawControl() ;
        }
        
        // 改变大小时
        protected override void OnResize()
        {
            MyWidth = MyDisplayRect.Width ;
            MyHeight = MyDisplayRect.Height ;
            
            // Resizing drops back to zoom 1, because the fitted size depends on the view size.
            MyZoomSize = 1 ;
            
            UpdateSize() ;
            UpdateImage() ;
        }
        
        // 绘图时
        protected override void OnPaint()
        {
            // 背景图片
            if (MyBackImage != null)
            {
                // The cached render already holds the background and the image for the whole view,
                // so nothing else is drawn.
                DrawImage(MyBackImage, 0, 0) ;
                return ;
            }
            
            FillBackground(MyBackColor) ;
            
            // 没有图片
            if (MyImage == null)
            {
                // 设置宽高
                int Width = MyStopTextWidth + MyTextPadding.Horizontal ;
                int Height = MyFont.Height + MyTextPadding.Vertical ;
                
                // 设置左上
                int PosX = (MyWidth - Width) / 2 ;
                int PosY = (MyHeight - Height) / 2 ;
                
                // 绘制阴影
                FillRectangleAlpha(PosX + MyTextShadowLocation.X, PosY + MyTextShadowLocation.Y, Width, Height, 0x20000000) ;
                FillRectangle(PosX, PosY, Width, Height, 0xFFFFE6AA) ;
                DrawBorderLine(PosX, PosY, Width, Height, MyTextBorderSize, MyTextBorderSize, MyTextBorderSize, MyTextBorderSize, 0xFFF0AF73) ;
                
                // 绘制文本
                DrawTextLine(MyFont, MyStopText,
                    PosX + MyTextPadding.Left, PosY + MyTextPadding.Top,
                    MyStopTextWidth, 0xFF602F03) ;
                
                // 设置坐标
                PosX += Width - MyTextSymbolPosition.X ;
                PosY -= MyTextSymbolPosition.Y ;
                
                // 绘制阴影
                DrawImageShadowAlphaColorAlpha(MyStopImage,
                    PosX + MyTextShadowLocation.X, PosY + MyTextShadowLocation.Y,
                    0x20000000) ;
                DrawImageAlpha(MyStopImage, PosX, PosY) ;
                
                return ;
            }
            
            // 获取矩形
            int DrawPosX = MyImageRect.X - MyScroll.PosX ;
            // Screen position is content position minus scroll; the fast draw calls scale the
            // image to the rect size, and a mode outside the three cases draws nothing.
            int DrawPosY = MyImageRect.Y - MyScroll.PosY ;
            int DrawWidth = MyImageRect.Width ;
            int DrawHeight = MyImageRect.Height ;
            
            // 绘制图片
            switch (MyImageMode)
            {
                case TDDrawMode.Sharp:DrawImageFast(MyImage, DrawPosX, DrawPosY, DrawWidth, DrawHeight) ; break ;
                case TDDrawMode.Transparent:DrawImageFastTransparent(MyImage, DrawPosX, DrawPosY, DrawWidth, DrawHeight) ; break ;
                case TDDrawMode.Alpha:DrawImageFastAlpha(MyImage, DrawPosX, DrawPosY, DrawWidth, DrawHeight) ; break ;
            }
        }
        
        // 鼠标进入移动时
        protected override void OnMouseMove(bool Activated)
        {
            if (MyImage == null)
            {
                if (Activated)
                {
                    MyDevice.Cursor = Cursors.Default ;
                }
            }
            
            else
            {
                if (Activated)
                {
                    MyDevice.Cursor = Cursors.SizeAll ;
                }
            }
        }
        
        // 鼠标离开时
        protected override void OnMouseLeave()
        {
        }
        
        // 鼠标按下移动时
        protected override void OnMouseMoveDown()
        {
            if (!MyMouseDown)
            {
                return ;
            }
            
            // 没有图片
            if (MyImage == null)
            {
                return ;
            }
            
            // The new scroll is the anchor minus the current pointer, so the image point grabbed
            // at the press stays under the pointer. Example: scroll 50 and a press at 100 give
            // anchor 150; moving to 80 sets scroll 70.
            int PosX = MyMouseDownLocation.X - MyMouseLocation.X ;
            int PosY = MyMouseDownLocation.Y - MyMouseLocation.Y ;
            
            if (MyScroll.PosX == PosX && MyScroll.PosY == PosY)
            {
                return ;
            }
            
            int OldPosX = MyScroll.PosX ;
            int OldPosY = MyScroll.PosY ;
            
            MyScroll.PosX = PosX ;
            MyScroll.PosY = PosY ;
            
            // If the scroll moved on neither axis, there is nothing new to show.
            if (MyScroll.PosX == OldPosX && MyScroll.PosY == OldPosY)
            {
                return ;
            }
            
            // Dropping the cache makes OnPaint draw the fast scaled image during the drag; a new
            // render is requested only on release.
            MyBackImage = null ;
            UpdatePaint(false) ;
        }
        
        // 鼠标按下时
        protected override void OnMouseDown(MouseButtons Button)
        {
            if (Button != MouseButtons.Left)
            {
                return ;
            }
            
            // 没有图片
            if (MyImage == null)
            {
                return ;
            }
            
            // The stored button state must also be the left button, so the event argument and
            // MyMouseButton have to agree.
            if (MyMouseButton != MouseButtons.Left)
            {
                return ;
            }
            
            MyMouseDown = true ;
            // Kept in content coordinates so that later scroll changes do not move the anchor.
            MyMouseDownLocation.X = MyScroll.PosX + MyMouseLocation.X ;
            MyMouseDownLocation.Y = MyScroll.PosY + MyMouseLocation.Y ;
        }
        
        // 鼠标松开时
        protected override void OnMouseUp(MouseButtons Button)
        {
            if (!MyMouseDown)
            {
                return ;
            }
            
            // 没有图片
            if (MyImage == null)
            {
                return ;
            }
            
            MyMouseDown = false ;
            
            // A cached render that is present at release is kept, and no further render is queued.
            if (MyBackImage != null)
            {
                return ;
            }
            
            UpdateImage() ;
        }
        
        // 鼠标滚轮改变时
        protected override void OnMouseWheelY()
        {
            // Wheel zoom is ignored during a drag so that the drag anchor stays valid.
            if (MyMouseDown)
            {
                return ;
            }
            
            // 没有图片
            if (MyImage == null)
            {
                return ;
            }
            
            int ZoomSize ;
            
            if (MyMouseWheelYDelta > 0)
            {
                // Each wheel step doubles or halves the zoom, for example 1, 2, 4, 8, and the
                // result is then clamped to 1..GetZoomMax.
                ZoomSize = MyZoomSize * 2 ;
            }
            else
            {
                ZoomSize = MyZoomSize / 2 ;
            }
            
            int MaxValue = GetZoomMax() ;
            
            if (ZoomSize < 1)
            {
                ZoomSize = 1 ;
            }
            if (ZoomSize > MaxValue)
            {
                ZoomSize = MaxValue ;
            }
            
            if (MyZoomSize == ZoomSize)
            {
                return ;
            }
            
            // Same anchoring as the ZoomSize setter, but around the pointer instead of the view
            // centre, so the image point under the mouse stays in place.
            int PosX = (MyScroll.PosX + MyMouseLocation.X - MyImageRect.X) / MyZoomSize ;
            int PosY = (MyScroll.PosY + MyMouseLocation.Y - MyImageRect.Y) / MyZoomSize ;
            
            MyZoomSize = ZoomSize ;
            
            UpdateSize() ;
            
            MyScroll.PosX = PosX * MyZoomSize - MyMouseLocation.X + MyImageRect.X ;
            MyScroll.PosY = PosY * MyZoomSize - MyMouseLocation.Y + MyImageRect.Y ;
            
            UpdateImage() ;
            
            UpdatePaint(false) ;
        }
        
        // 清除背景图片
        public void ClearBackImage()
        {
            MyBackImage = null ;
        }
        
        // 刷新大小
        public void UpdateSize()
        {
            // 没有图片
            if (MyImage == null)
            {
                MyScroll.MaxX = 0 ;
                MyScroll.MaxY = 0 ;
                return ;
            }
            
            int ImageW = MyImage.Width ;
            int ImageH = MyImage.Height ;
            int ImageZoom = MyZoomSize ;
            
            // An image that fits the view is shown at native size times the zoom; a larger one is
            // first fitted with GetImageSize and then multiplied. Example: 2000×1000 in an 800×600
            // view fits to 800×400, and zoom 2 makes the rect 1600×800.
            if (ImageW <= MyWidth && ImageH <= MyHeight)
            {
                MyImageRect.Size = new Size(ImageW * ImageZoom, ImageH * ImageZoom) ;
            }
            else
            {
                MyImageRect.Size = GetImageSize(ImageW, ImageH, MyWidth, MyHeight) ;
                MyImageRect.Width = MyImageRect.Width * ImageZoom ;
                MyImageRect.Height = MyImageRect.Height * ImageZoom ;
            }
            
            // The scroll range equals the scaled image size.
            MyScroll.MaxX = MyImageRect.Width ;
            MyScroll.MaxY = MyImageRect.Height ;
            
            // An axis larger than the view starts at 0 and is reached by scrolling; a smaller axis
            // is centred. In the example above, both axes of 1600×800 exceed the view and get 0;
            // at zoom 1, Y would be (600-400)/2 = 100.
            if (MyImageRect.Width > MyWidth)
            {
                MyImageRect.X = 0 ;
            }
            else
            {
                MyImageRect.X = (MyWidth - MyImageRect.Width) / 2 ;
            }
            
            if (MyImageRect.Height > MyHeight)
            {
                MyImageRect.Y = 0 ;
            }
            else
            {
                MyImageRect.Y = (MyHeight - MyImageRect.Height) / 2 ;
            }
        }
        
        // 刷新图片
        public void UpdateImage()
        {
            // Once this runs, any cached render is out of date, so it is dropped first.
            MyBackImage = null ;
            
            // 没有图片
            if (MyImage == null)
            {
                return ;
            }
            
            // 不使用质量
            if (!MyUseQuality)
            {
                int ImageW = MyImage.Width ;
                int ImageH = MyImage.Height ;
                
                // 不要调整
                if (MyImageRect.Width >= ImageW && MyImageRect.Height >= ImageH)
                {
                    return ;
                }
            }
            
            // 创建矩形图片
            Rectangle NewImageRect = MyImageRect ;
            // The rect is moved into view coordinates, and the thread receives a new view-sized
            // buffer, made with the background colour, to draw into.
            NewImageRect.X -= MyScroll.PosX ;
            NewImageRect.Y -= MyScroll.PosY ;
            
            // 线程动作
            MyThread.AddItem(MyUseQuality, MyImageMode, MyImage, new TDDrawImage(MyWidth, MyHeight, MyBackColor), NewImageRect) ;
            MyThread.RunNext() ;
        }
        
        // 关闭
        public void Close()
        {
            // 清除线程
            MyThread.Clear() ;
            // The thread is stopped before the images are released, so no queued work remains when
            // the references are cleared.
            MyThread.CloseWait() ;
            
            // 清除图片
            MyImage = null ;
            MyBackImage = null ;
        }
    }
}
