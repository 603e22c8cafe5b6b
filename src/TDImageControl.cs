/*
 * Displays one image, or one frame of a horizontal image strip, inside a bordered area with a
 * background color and optional tip text. An image can be fitted to the inner area when it is set,
 * where SetImage and MakeImageZoom build a resized copy using GetImageSize, or at paint time when
 * UseZoom is on. OnResize stores the inner display size and raises ResizeEvent, either at once or,
 * when UseTimer is on, from a one-shot timer tick, so several resizes in quick succession lead to
 * fewer events. The mouse handlers show the tip over the whole display rectangle and hide it on
 * leave or press.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Drawing2D;

namespace TDDrawUser
{
    /// <summary>表示图像控件</summary>
    public class TDImageControl : TDDraw.TDDrawControl
    {
        /// <summary>变大代理</summary>
        /// <param name="Control">触发的图像控件</param>
        public delegate void ResizeHandler(TDImageControl Control);
        /// <summary>发生变大事件</summary>
        public event ResizeHandler ResizeEvent;



        //判断
        /// <summary>获取或设置当前是否使能</summary>
        public new bool Enabled
        {
            get
            {
                return this.MyEnabled;
            }
            set
            {
                // The flag reaches the draw calls for unscaled images and strips only; zoomed
                // drawing does not use it.
                this.MyEnabled = value;
            }
        }



        //允许缩放
        /// <summary>获取或设置是否允许缩放</summary>
        public bool UseZoom
        {
            get
            {
                return this.MyUseZoom;
            }
            set
            {
                this.MyUseZoom = value;
            }
        }
        /// <summary>获取或设置是否允许缩放且拉伸</summary>
        /// <remarks>非允许缩放时无效</remarks>
        public bool UseZoomStretch
        {
            get
            {
                // Read only in the zoomed branch of OnPaint, where it is passed to GetImageRect.
                return this.MyUseZoomStretch;
            }
            set
            {
                this.MyUseZoomStretch = value;
            }
        }



        //允许定时
        /// <summary>获取或设置是否允许定时</summary>
        /// <remarks>此项可以减少大量快速计算压力, 必要时可以关闭</remarks>
        public bool UseTimer
        {
            get
            {
                // Whether the timer exists is the flag itself; no separate boolean is kept.
                return (this.MyTimerResize != null);
            }
            set
            {
                //如需开启
                if (value == true)
                {
                    //重复添加
                    if (this.MyTimerResize != null)
                    {
                        // Turning it on again keeps the existing timer, so the tick handler is
                        // never attached twice.
                        return;
                    }
                    //赋值定时器
                    this.MyTimerResize = new Timer();
                    // 32 ms is how long after a size change the deferred ResizeEvent fires.
                    this.MyTimerResize.Interval = 32;
                    this.MyTimerResize.Tick += new EventHandler(TimerResize_Tick);
                }
                //如需关闭
                else
                {
                    //重复关闭
                    if (this.MyTimerResize == null)
                    {
                        return;
                    }
                    // The timer is stopped and its handler detached before the reference is
                    // dropped, so a pending tick cannot raise ResizeEvent afterwards.
                    this.MyTimerResize.Enabled = false;
                    this.MyTimerResize.Tick -= new EventHandler(TimerResize_Tick);
                    this.MyTimerResize = null;
                }
            }
        }



        //背景颜色
        /// <summary>获取或设置背景颜色</summary>
        public uint BackColor
        {
            get
            {
                return this.MyBackColor;
            }
            set
            {
                this.MyBackColor = value;
            }
        }
        /// <summary>获取或设置背景颜色的阿尔法值</summary>
        public byte BackColorAlpha
        {
            get
            {
                return base.GetColorAlpha(this.MyBackColor);
            }
            set
            {
                // Each channel setter rebuilds the packed color through the base helpers, changing
                // one channel and keeping the other three.
                this.MyBackColor = base.GetColorChangedAlpha(this.MyBackColor, value);
            }
        }
        /// <summary>获取或设置背景颜色的红色值</summary>
        public byte BackColorRed
        {
            get
            {
                return base.GetColorRed(this.MyBackColor);
            }
            set
            {
                this.MyBackColor = base.GetColorChangedRed(this.MyBackColor, value);
            }
        }
        /// <summary>获取或设置背景颜色的绿色值</summary>
        public byte BackColorGreen
        {
            get
            {
                return base.GetColorGreen(this.MyBackColor);
            }
            set
            {
                this.MyBackColor = base.GetColorChangedGreen(this.MyBackColor, value);
            }
        }
        /// <summary>获取或设置背景颜色的蓝色值</summary>
        public byte BackColorBlue
        {
            get
            {
                return base.GetColorBlue(this.MyBackColor);
            }
            set
            {
                this.MyBackColor = base.GetColorChangedBlue(this.MyBackColor, value);
            }
        }



        //边框颜色
        /// <summary>获取或设置边框颜色</summary>
        public uint BorderColor
        {
            get
            {
                return this.MyBorderColor;
            }
            set
            {
                this.MyBorderColor = value;
            }
        }



        //尺寸
        /// <summary>获取或设置边框间距(像素)</summary>
        public Padding BorderPadding
        {
            get
            {
                return this.MyBorderPadding;
            }
            set
            {
                // Changing the padding does not resize the control; call UpdateSize so width and
                // height include the new padding.
                this.MyBorderPadding = value;
            }
        }
        /// <summary>获取或设置边框左边间距(像素)</summary>
        public int BorderLeft
        {
            get
            {
                return this.MyBorderPadding.Left;
            }
            set
            {
                // Assigning a single side works because MyBorderPadding is a field of the struct
                // type Padding; going through a property would change only a copy.
                this.MyBorderPadding.Left = value;
            }
        }
        /// <summary>获取或设置边框右边间距(像素)</summary>
        public int BorderRight
        {
            get
            {
                return this.MyBorderPadding.Right;
            }
            set
            {
                this.MyBorderPadding.Right = value;
            }
        }
        /// <summary>获取或设置边框上边间距(像素)</summary>
        public int BorderTop
        {
            get
            {
                return this.MyBorderPadding.Top;
            }
            set
            {
                this.MyBorderPadding.Top = value;
            }
        }
        /// <summary>获取或设置边框下边间距(像素)</summary>
        public int BorderBottom
        {
            get
            {
                return this.MyBorderPadding.Bottom;
            }
            set
            {
                this.MyBorderPadding.Bottom = value;
            }
        }



        //功能性
        /// <summary>获取或设置控件宽度(像素)</summary>
        public int Width
        {
            get
            {
                return this.MyWidth;
            }
            set
            {
                // The value is only stored; OnResize replaces it with the display rectangle width,
                // and GetImageSize reads it to find the available space.
                this.MyWidth = value;
            }
        }
        /// <summary>获取或设置控件高度(像素)</summary>
        public int Height
        {
            get
            {
                return this.MyHeight;
            }
            set
            {
                this.MyHeight = value;
            }
        }
        /// <summary>获取控件大小(像素)</summary>
        public Size Size
        {
            get
            {
                return new Size(this.MyWidth, this.MyHeight);
            }
        }



        /// <summary>获取图像显示区域宽度(像素)</summary>
        public int DisplayWidth
        {
            get
            {
                // Set in OnResize to the control size minus the padding; it stays 0 until the
                // first resize.
                return this.MyDisplaySize.Width;
            }
        }
        /// <summary>获取图像显示区域高度(像素)</summary>
        public int DisplayHeight
        {
            get
            {
                return this.MyDisplaySize.Height;
            }
        }
        /// <summary>获取图像显示区大小(像素)</summary>
        public Size DisplaySize
        {
            get
            {
                return this.MyDisplaySize;
            }
        }



        //图像参数
        /// <summary>获取或设置图像绘制模式</summary>
        public TDDraw.TDDrawMode DrawMode
        {
            get
            {
                return this.MyDrawMode;
            }
            set
            {
                this.MyDrawMode = value;
            }
        }
        /// <summary>获取或设置图像</summary>
        public TDDraw.TDDrawImage Image
        {
            get
            {
                return this.MyImage;
            }
            set
            {
                this.MyImage = value;
            }
        }
        /// <summary>获取或设置条状图像(图片条)</summary>
        /// <remarks>条状图像的原始多个图像要水平排列</remarks>
        public TDDraw.TDDrawImage ImageStrip
        {
            get
            {
                return this.MyImageStrip;
            }
            set
            {
                this.MyImageStrip = value;
            }
        }
        /// <summary>获取或设置图像长宽大小</summary>
        public Size ImageSize
        {
            get
            {
                return this.MyImageSize;
            }
            set
            {
                // For a strip this must be the size of one frame, because OnPaint uses it both to
                // centre the frame and to cut it out.
                this.MyImageSize = value;
            }
        }
        /// <summary>获取或设置图像编号(从 0 开始)</summary>
        /// <remarks>条状图像有效, 指多个图像区域编号</remarks>
        public int ImageIndex
        {
            get
            {
                return this.MyImageIndex;
            }
            set
            {
                // Frame N is read from the strip starting at X = N times ImageSize.Width.
                this.MyImageIndex = value;
            }
        }



        //提示文本
        /// <summary>获取或设置提示文本</summary>
        /// <remarks>赋值 null 则不显示提示</remarks>
        public string TipText
        {
            get
            {
                return this.MyTipText;
            }
            set
            {
                //空文本转为 null
                if (value == String.Empty)
                {
                    // An empty string counts as no tip.
                    value = null;
                }
                //赋值
                this.MyTipText = value;
                //创建提示项
                if (value == null || this.MyTipItem != null)
                {
                    // Once created, the tip item is kept even when the text is cleared; a null
                    // MyTipText alone turns tips off in the mouse handlers.
                    return;
                }
                // ShowTipText and ShowTipTextFast use MyTipItem without a null check, and this
                // setter keeps that working: whenever MyTipText is non-null, MyTipItem exists.
                this.MyTipItem = new TDTipItem();
            }
        }



        /// <summary>获取或设置控件下标(用作外部判断使用, 无其他意义)</summary>
        public int Index { get; set; }



        /// <summary>初始化 TDImageControl 类的新实例(尺寸将由图像决定)</summary>
        /// <param name="Enabled">控件是否可用</param>
        /// <param name="DrawMode">图像绘制模式</param>
        /// <param name="TipText">提示文本(null-不显示提示)</param>
        public TDImageControl(bool Enabled, TDDraw.TDDrawMode DrawMode, string TipText)
        {
            //赋值各项参数
            this.MyEnabled = Enabled;
            // This constructor leaves width, height and padding at zero; UpdateSize or OnResize
            // sets them later.
            this.MyDrawMode = DrawMode;
            // ImageSize starts at Int32.MaxValue in both dimensions, and that value reaches
            // GetImageRect and the strip centring in OnPaint unless ImageSize is set first.
            this.MyImageSize = new Size(Int32.MaxValue, Int32.MaxValue);
            this.MyBorderColor = 0xFFF0F0F0;//边框颜色
            this.MyBackColor = 0xFFF8F8F8;//背景颜色
            // The value is assigned through the property rather than the field, so empty text
            // becomes null and the tip item is created.
            this.TipText = TipText;//提示文本
        }
        /// <summary>初始化 TDImageControl 类的新实例(高度固定)</summary>
        /// <param name="Enabled">控件是否可用</param>
        /// <param name="DrawMode">图像绘制模式</param>
        /// <param name="Border">边框间距</param>
        /// <param name="Width">控件宽度(像素)</param>
        /// <param name="TipText">提示文本(null-不显示提示)</param>
        public TDImageControl(bool Enabled, TDDraw.TDDrawMode DrawMode, int Border, int Width, string TipText)
        {
            //赋值尺寸
            this.MyWidth = Width;
            // Only the width is a parameter here; the height is fixed to
            // TDButtonControl.Field_Height.
            this.MyHeight = TDButtonControl.Field_Height;//默认按钮高度
            //赋值各项参数
            this.MyEnabled = Enabled;
            this.MyDrawMode = DrawMode;
            this.MyImageSize = new Size(Int32.MaxValue, Int32.MaxValue);
            this.MyBorderColor = 0xFFF0F0F0;//边框颜色
            this.MyBackColor = 0xFFF8F8F8;//背景颜色
            // new Padding(Border) applies the same value to all four sides.
            this.MyBorderPadding = new Padding(Border);//边框间距
            this.TipText = TipText;//提示文本
        }
        /// <summary>初始化 TDImageControl 类的新实例(固定大小)</summary>
        /// <param name="Enabled">控件是否可用</param>
        /// <param name="DrawMode">图像绘制模式</param>
        /// <param name="Border">边框间距</param>
        /// <param name="Width">控件宽度(像素)</param>
        /// <param name="Height">控件高度(像素)</param>
        /// <param name="TipText">提示文本(null-不显示提示)</param>
        public TDImageControl(bool Enabled, TDDraw.TDDrawMode DrawMode, int Border, int Width, int Height, string TipText)
        {
            //赋值尺寸
            this.MyWidth = Width;
            // Both dimensions are given explicitly; the padding is applied to all four sides as in
            // the other constructor.
            this.MyHeight = Height;
            //赋值各项参数
            this.MyEnabled = Enabled;
            this.MyDrawMode = DrawMode;
            this.MyImageSize = new Size(Int32.MaxValue, Int32.MaxValue);
            this.MyBorderColor = 0xFFF0F0F0;//边框颜色
            this.MyBackColor = 0xFFF8F8F8;//背景颜色
            this.MyBorderPadding = new Padding(Border);//边框间距
            this.TipText = TipText;//提示文本
        }



        //颜色与图像
        /// <summary>[保护]背景颜色</summary>
        protected uint MyBackColor;
        /// <summary>[保护]边框颜色</summary>
        protected uint MyBorderColor;
        /// <summary>[保护]边框间距</summary>
        protected Padding MyBorderPadding;
        /// <summary>[保护]图像</summary>
        protected TDDraw.TDDrawImage MyImage;
        /// <summary>[保护]条状图像</summary>
        protected TDDraw.TDDrawImage MyImageStrip;
        /// <summary>[保护]图像长宽大小</summary>
        protected Size MyImageSize;
        /// <summary>[保护]图像编号</summary>
        protected int MyImageIndex;
        /// <summary>[保护]图像绘制模式</summary>
        protected TDDraw.TDDrawMode MyDrawMode;



        //自适应与定时
        /// <summary>[保护]控件宽度(像素)</summary>
        protected int MyWidth;
        /// <summary>[保护]控件高度(像素)</summary>
        protected int MyHeight;
        /// <summary>[保护]是否允许图像缩放</summary>
        protected bool MyUseZoom;
        /// <summary>[保护]是否允许图像缩放且拉伸</summary>
        protected bool MyUseZoomStretch;
        /// <summary>[保护]图像显示区域(像素)</summary>
        protected Size MyDisplaySize;
        /// <summary>[保护]定时器(null-不使用定时器)</summary>
        protected Timer MyTimerResize;
        /// <summary>[保护]定时器事件(只有使用定时器才执行)</summary>
        private void TimerResize_Tick(object sender, EventArgs e)
        {
            //关闭定时器
            this.MyTimerResize.Enabled = false;
            //更新图像大小事件
            if (this.ResizeEvent != null)
            {
                // The timer has already disabled itself above, so each tick raises the event once.
                // OnResize enables the timer again on the next real size change.
                this.ResizeEvent(this);
            }
        }



        //提示文本
        /// <summary>[保护]提示文本(null-无)</summary>
        protected string MyTipText;
        /// <summary>[保护]提示项</summary>
        protected TDTipItem MyTipItem;
        /// <summary>[保护]显示提示文本(持续长时间)</summary>
        protected void ShowTipText()
        {
            //赋值提示项
            this.MyTipItem.ScreenPoint = this.MyDevice.PointToScreen(this.MyDisplayRect.X, this.MyDisplayRect.Y);
            // The tip covers the whole display rectangle of the control, converted to screen
            // coordinates through the device.
            this.MyTipItem.ScreenSize = this.MyDisplayRect.Size;
            this.MyTipItem.Text = this.MyTipText;
            //正常显示提示文本窗口
            TDTipWindow.ShowTip(this.MyTipItem, 1000);
        }
        /// <summary>[保护]显示提示文本(加快显示时间)</summary>
        protected void ShowTipTextFast()
        {
            //赋值提示项
            this.MyTipItem.ScreenPoint = this.MyDevice.PointToScreen(this.MyDisplayRect.X, this.MyDisplayRect.Y);
            // The same as ShowTipText except that it passes 15 instead of 1000 to ShowTip; it is
            // the quicker tip shown after a click.
            this.MyTipItem.ScreenSize = this.MyDisplayRect.Size;
            this.MyTipItem.Text = this.MyTipText;
            //加快显示提示文本窗口
            TDTipWindow.ShowTip(this.MyTipItem, 15);
        }



        //函数
        /// <summary>[保护]获取图像显示区大小(像素)(当前大小与传入图像大小取小值)</summary>
        /// <param name="Width">待显示图像宽度(像素)</param>
        /// <param name="Height">待显示图像高度(像素)</param>
        /// <returns>可能自适应后的大小(像素)(最小 1)</returns>
        protected Size GetImageSize(int Width, int Height)
        {
            //显示区域大小(保证不低于 1 像素)
            int DisplayWidth = this.MyWidth - this.MyBorderPadding.Horizontal;
            // The available space is the control size minus the padding.
            int DisplayHeight = this.MyHeight - this.MyBorderPadding.Vertical;
            // Both are clamped to at least 1 pixel, so the returned size is never zero or
            // negative, however large the padding is.
            if (DisplayWidth < 1) DisplayWidth = 1;
            if (DisplayHeight < 1) DisplayHeight = 1;
            //如果显示区大于待显示图像大小
            if (DisplayWidth >= Width && DisplayHeight >= Height)
            {
                // An image that already fits is never enlarged; a 16x16 image in a 100x50 area
                // stays 16x16.
                return new Size(Width, Height);
            }
            //待显示图像的大小超过了显示区大小
            long NewWidthByHeight;
            //高大则高度保持显示区高度, 宽按比例减少
            if (Width < Height)
            {
                // A taller image first tries the full display height, using long to avoid
                // overflow; 50x200 into 100x80 gives width 50*80/200 = 20, so 20x80.
                NewWidthByHeight = (long)Width * DisplayHeight / Height;
                if (NewWidthByHeight == 0)
                {
                    // Rounding down can reach 0 for very thin images, so the width is kept at 1.
                    NewWidthByHeight = 1;
                }
                //如果按此法可收缩到显示区宽度以内
                if (NewWidthByHeight <= DisplayWidth)
                {
                    return new Size((int)NewWidthByHeight, DisplayHeight);
                }
            }
            //否则宽度保持显示区宽度, 高按比例减少
            long NewHeight = (long)Height * DisplayWidth / Width;
            if (NewHeight == 0)
            {
                NewHeight = 1;
            }
            //如果按此法可收缩到显示区高度以内
            if (NewHeight <= DisplayHeight)
            {
                return new Size(DisplayWidth, (int)NewHeight);
            }
            //否则
            else
            {
                // If fitting to the width still leaves the image too tall, it falls back to the
                // full height; 200x190 into 100x50 gives height 95, which is over 50, so the width
                // becomes 200*50/190 = 52 and the result is 52x50.
                NewWidthByHeight = (long)Width * DisplayHeight / Height;
                if (NewWidthByHeight == 0)
                {
                    NewWidthByHeight = 1;
                }
                return new Size((int)NewWidthByHeight, DisplayHeight);
            }
        }



        /// <summary>[保护]响应图像显示区域大小改变后的操作</summary>
        protected override void OnResize()
        {
            //先保存为控件大小
            this.MyWidth = this.MyDisplayRect.Width;
            // Unlike GetImageSize, the inner size computed here is not clamped and can be zero or
            // negative when the padding exceeds the size.
            this.MyHeight = this.MyDisplayRect.Height;
            //再计算控件内部大小(去除边框间距)
            int DisplayWidth = this.MyWidth - this.MyBorderPadding.Horizontal;
            int DisplayHeight = this.MyHeight - this.MyBorderPadding.Vertical;
            //判断是否真正有尺寸上的变动
            if (this.MyDisplaySize.Width == DisplayWidth && this.MyDisplaySize.Height == DisplayHeight)
            {
                // Returning early when the inner size is unchanged keeps repeated resize
                // notifications from raising ResizeEvent again.
                return;
            }
            //赋值大小
            this.MyDisplaySize.Width = DisplayWidth;
            this.MyDisplaySize.Height = DisplayHeight;
            //判断是否触发变更事件
            if (this.ResizeEvent == null)
            {
                // Without a handler, the new size is still stored for DisplaySize and for zoomed
                // painting.
                return;
            }
            //判断是否不采用定时器
            if (this.MyTimerResize == null)
            {
                this.ResizeEvent(this);
            }
            //启用定时器
            else
            {
                // With the timer on, the event is raised later from TimerResize_Tick instead of
                // immediately.
                this.MyTimerResize.Enabled = true;
            }
        }
        /// <summary>[保护]响应渲染内容的操作</summary>
        protected override void OnPaint()
        {
            int PointX;
            int PointY;
            int BeginX;
            int BeginY;
            //绘制背景
            if (this.MyBackColor > 0)
            {
                // Only a color value of exactly 0 skips the background fill.
                base.FillBackground(this.MyBackColor);
            }
            //绘制图像
            if (this.MyImage != null)
            {
                //是否允许缩放
                if (this.MyUseZoom)
                {
                    // Zoomed drawing gets its destination from GetImageRect, which is given the
                    // image size, ImageSize and the inner display size, and it uses the fast draw
                    // calls, which take no enabled flag.
                    Rectangle Rect = base.GetImageRect(this.MyUseZoomStretch, this.MyImage.Width, this.MyImage.Height, this.MyImageSize.Width, this.MyImageSize.Height, this.MyDisplaySize.Width, this.MyDisplaySize.Height);
                    //根据不同绘制方式进行绘制
                    switch (this.MyDrawMode)
                    {
                        // A draw mode outside these three cases draws no image.
                        case TDDraw.TDDrawMode.Normal:
                            base.DrawImageFast(/*无需考虑使能， 采用快速方法*/this.MyImage, Rect.X, Rect.Y, Rect.Width, Rect.Height);
                            break;

                        case TDDraw.TDDrawMode.Transparent:
                            base.DrawImageFastTransparent(/*无需考虑使能， 采用快速方法*/this.MyImage, Rect.X, Rect.Y, Rect.Width, Rect.Height);
                            break;

                        case TDDraw.TDDrawMode.Alpha:
                            base.DrawImageFastAlpha(/*无需考虑使能， 采用快速方法*/this.MyImage, Rect.X, Rect.Y, Rect.Width, Rect.Height);
                            break;
                    }
                }
                //不允许缩放
                else
                {
                    //水平与垂直居中
                    PointX = (this.MyWidth - this.MyImage.Width) / 2;
                    // An unscaled image is centred in the whole control, padding included; a
                    // 40-pixel image in a 100-pixel control starts at X 30, and a larger image
                    // gets a negative offset.
                    PointY = (this.MyHeight - this.MyImage.Height) / 2;
                    //根据不同绘制方式进行绘制
                    switch (this.MyDrawMode)
                    {
                        case TDDraw.TDDrawMode.Normal:
                            base.DrawImage(this.MyEnabled, this.MyImage, PointX, PointY);
                            break;

                        case TDDraw.TDDrawMode.Transparent:
                            base.DrawImageTransparent(this.MyEnabled, this.MyImage, PointX, PointY);
                            break;

                        case TDDraw.TDDrawMode.Alpha:
                            base.DrawImageAlpha(this.MyEnabled, this.MyImage, PointX, PointY);
                            break;
                    }
                }
            }
            //绘制条状图像
            else if (this.MyImageStrip != null)
            {
                //水平与垂直居中
                PointX = (this.MyWidth - this.MyImageSize.Width) / 2;
                // A strip frame is centred using ImageSize, which must hold the size of one frame.
                PointY = (this.MyHeight - this.MyImageSize.Height) / 2;
                BeginX = this.MyImageSize.Width;
                // BeginX and BeginY are the frame's width and height, passed as the size to draw.
                BeginY = this.MyImageSize.Height;
                //根据不同绘制方式进行绘制
                switch (this.MyDrawMode)
                {
                    case TDDraw.TDDrawMode.Normal:
                        // The source X offset selects the frame; frames 24 pixels wide at index 2
                        // are read from X 48, with the top edge at 0.
                        base.DrawImage(this.MyEnabled, PointX, PointY, BeginX, BeginY, this.MyImageStrip, this.MyImageSize.Width * this.MyImageIndex, /*上边虚边距=0*/0);
                        break;

                    case TDDraw.TDDrawMode.Transparent:
                        base.DrawImageTransparent(this.MyEnabled, PointX, PointY, BeginX, BeginY, this.MyImageStrip, this.MyImageSize.Width * this.MyImageIndex, /*上边虚边距=0*/0);
                        break;

                    case TDDraw.TDDrawMode.Alpha:
                        base.DrawImageAlpha(this.MyEnabled, PointX, PointY, BeginX, BeginY, this.MyImageStrip, this.MyImageSize.Width * this.MyImageIndex, /*上边虚边距=0*/0);
                        break;
                }
            }
            //绘制控件线条
            base.DrawBorderLine(0, 0, this.MyWidth, this.MyHeight, this.MyBorderPadding.Left, this.MyBorderPadding.Right, this.MyBorderPadding.Top, this.MyBorderPadding.Bottom, this.MyBorderColor);
        }



        /// <summary>[保护]响应鼠标移动的操作</summary>
        /// <param name="Activated">操作(true-以内, false-以外)</param>
        protected override void OnMouseMove(bool Activated)
        {
            //要求是鼠标当前控件上
            if (Activated == false)
            {
                // Moves reported outside the control are ignored, so the leave and press handlers
                // alone hide the tip in that case.
                return;
            }
            //显示提示
            if (this.MyTipText != null)
            {
                this.MyDevice.Cursor = Cursors.Help;
                // The tip is shown again on every move inside the control, not only on entry.
                this.ShowTipText();
                return;
            }
            //删除提示
            this.MyDevice.Cursor = Cursors.Default;
            // Without tip text the cursor returns to the default and the tip window is hidden.
            TDTipWindow.HideTip();
        }
        /// <summary>[保护]鼠标离开时的操作</summary>
        protected override void OnMouseLeave()
        {
            //删除提示项
            if (this.MyTipItem == null)
            {
                // Only a control that has had tip text owns a tip item, so others leave the shared
                // tip window alone.
                return;
            }
            TDTipWindow.HideTip();
        }
        /// <summary>[保护]鼠标按下时的操作</summary>
        /// <param name="Button">按下的鼠标按键</param>
        protected override void OnMouseDown(MouseButtons Button)
        {
            //删除提示项
            if (this.MyTipItem == null)
            {
                return;
            }
            // Pressing any mouse button hides the tip, under the same tip-item condition as
            // OnMouseLeave.
            TDTipWindow.HideTip();
        }
        /// <summary>[保护]鼠标点击时的操作</summary>
        /// <param name="Button">点击的鼠标按键</param>
        protected override void OnMouseUp(MouseButtons Button)
        {
            //无提示文本不操作
            if (this.MyTipText == null)
            {
                return;
            }
            //显示快速提示
            if (TDTipWindow.IsVisible == false)
            {
                // After a release the tip reappears with the short delay, but only if no tip
                // window is visible.
                this.ShowTipTextFast();
            }
        }



        //功能性
        //背景
        /// <summary>修改背景颜色阿尔法值</summary>
        /// <param name="Alpha">背景颜色阿尔法值</param>
        public void ChangedBackColorAlpha(byte Alpha)
        {
            // Has the same effect as setting BackColorAlpha; the other three methods mirror the
            // red, green and blue setters.
            this.MyBackColor = base.GetColorChangedAlpha(this.MyBackColor, Alpha);
        }
        /// <summary>修改背景颜色红色值</summary>
        /// <param name="Red">背景颜色红色值</param>
        public void ChangedBackColorRed(byte Red)
        {
            this.MyBackColor = base.GetColorChangedRed(this.MyBackColor, Red);
        }
        /// <summary>修改背景颜色绿色值</summary>
        /// <param name="Green">背景颜色绿色值</param>
        public void ChangedBackColorGreen(byte Green)
        {
            this.MyBackColor = base.GetColorChangedGreen(this.MyBackColor, Green);
        }
        /// <summary>修改背景颜色蓝色值</summary>
        /// <param name="Blue">背景颜色蓝色值</param>
        public void ChangedBackColorBlue(byte Blue)
        {
            this.MyBackColor = base.GetColorChangedBlue(this.MyBackColor, Blue);
        }
        /// <summary>重置背景颜色</summary>
        public void ResetBackColor()
        {
            // The reset color is a fixed value, not the 0xFFF8F8F8 that the constructors assign.
            this.MyBackColor = 0xFFF2F2F2;
        }
        /// <summary>根据图像大小和边框间距来更新控件大小(修改后必须更新)</summary>
        public void UpdateSize()
        {
            //先加上图像大小像素
            this.MyWidth = 0;
            this.MyHeight = 0;
            // Without an image the size is just the padding; a 32x32 image with padding 2 on every
            // side gives 36x36. ImageStrip is not taken into account.
            if (this.MyImage != null)
            {
                this.MyWidth = this.MyImage.Width;
                this.MyHeight = this.MyImage.Height;
            }
            //再加上边框间距像素
            this.MyWidth += this.MyBorderPadding.Horizontal;
            // This uses the current padding, so change the padding before calling UpdateSize.
            this.MyHeight += this.MyBorderPadding.Vertical;
        }
        //图像
        /// <summary>设置图像</summary>
        /// <param name="MakeDrawMode">是否根据图像进行绘制模式选取</param>
        /// <param name="Image">图像</param>
        public void SetImage(bool MakeDrawMode, TDDraw.TDDrawImage Image)
        {
            //空图像直接返回
            if (Image == null)
            {
                // A null image leaves both the current image and the draw mode unchanged.
                return;
            }
            //获取自适应后的显示大小
            Size DisplaySize = GetImageSize(Image.Width, Image.Height);
            //获取的相同，则赋值指针
            if (Image.Size == DisplaySize)
            {
                // When the fitted size equals the image's own size, the same image object is kept,
                // so later changes to it show in this control.
                this.MyImage = Image;
            }
            //如果不相同，则创建新图像，并拉伸到相应的位置
            else
            {
                // Otherwise a new image of the fitted size is created, and the source is drawn
                // scaled into it through a TDDrawSurface in alpha mode.
                this.MyImage = new TDDraw.TDDrawImage(DisplaySize.Width, DisplaySize.Height, true);
                TDDraw.TDDrawSurface MySurface = new TDDraw.TDDrawSurface(this.MyImage);
                //使用高品质绘制
                MySurface.DrawImageQuality(TDDraw.TDDrawMode.Alpha, Image);
            }
            //根据图像选取绘制模式
            if (MakeDrawMode)
            {
                // The mode is chosen from the stored, possibly resized, image rather than from the
                // source.
                this.MyDrawMode = this.MyImage.GetDrawMode();
            }
        }
        /// <summary>设置图像</summary>
        /// <param name="Mode">绘制方式</param>
        /// <param name="Image">图像</param>
        public void SetImage(TDDraw.TDDrawMode Mode, TDDraw.TDDrawImage Image)
        {
            //空图像直接返回
            if (Image == null)
            {
                return;
            }
            this.SetImage(false, Image);
            // The mode is set after SetImage(false, …), so the explicit mode wins over any
            // automatic choice.
            this.MyDrawMode = Mode;
        }
        //图像缩放
        /// <summary>图像自适应显示区域大小(只能用于非图片条)</summary>
        /// <param name="Image">来源图像</param>
        /// <returns>图像是否真的发生了变动</returns>
        public bool MakeImageZoom(TDDraw.TDDrawImage Image)
        {
            //如果自适应后为 0, 则特殊处理
            Size NewDisplaySize = GetImageSize(Image.Width, Image.Height);
            // A fitted size under 1 pixel clears the image, and true is returned only if there was
            // an image to clear.
            if (NewDisplaySize.Width < 1 || NewDisplaySize.Height < 1)
            {
                //本来就无图像, 不予处理
                if (this.MyImage == null)
                {
                    return false;
                }
                //清除图像
                this.MyImage = null;
                return true;
            }
            //大小未变, 不予处理
            if (this.MyImage != null && this.MyImage.Width == NewDisplaySize.Width && this.MyImage.Height == NewDisplaySize.Height)
            {
                // Only sizes are compared, so a different source with the same fitted size leaves
                // the old image in place and returns false.
                return false;
            }
            //创建新图像
            this.MyImage = new TDDraw.TDDrawImage(NewDisplaySize.Width, NewDisplaySize.Height, false);
            //获取原图像
            Bitmap SourceImage = new Bitmap(Image.Width, Image.Height, Image.Width * 4, System.Drawing.Imaging.PixelFormat.Format32bppArgb, ((TDDraw.TDDrawMemory)Image).Memory);
            //获取现图像
            Bitmap NewImage = new Bitmap(NewDisplaySize.Width, NewDisplaySize.Height, NewDisplaySize.Width * 4, System.Drawing.Imaging.PixelFormat.Format32bppArgb, ((TDDraw.TDDrawMemory)this.MyImage).Memory);
            //创建绘图区
            Graphics MyGraphics = Graphics.FromImage(NewImage);
            //采用直接复制模式
            MyGraphics.CompositingMode = CompositingMode.SourceCopy;
            //采用高品质双线性插值
            MyGraphics.InterpolationMode = InterpolationMode.HighQualityBilinear;
            //拉伸贴入
            MyGraphics.DrawImage(SourceImage, new Rectangle(0, 0, NewDisplaySize.Width, NewDisplaySize.Height));
            // Both bitmaps wrap the images' pixel memory directly as 32-bit ARGB with a stride of
            // width times 4, so drawing into NewImage writes into MyImage; SourceCopy replaces the
            // destination pixels, alpha included, instead of blending them.
            MyGraphics.Dispose();
            //libgdiplus 在 LockBits 时才把绘图写入所包装的内存
            NewImage.UnlockBits(NewImage.LockBits(new Rectangle(0, 0, NewDisplaySize.Width, NewDisplaySize.Height), System.Drawing.Imaging.ImageLockMode.ReadOnly, System.Drawing.Imaging.PixelFormat.Format32bppArgb));
            // NewImage only wraps the memory of MyImage, so disposing it leaves the scaled pixels
            // in MyImage.
            NewImage.Dispose();
            // True tells the caller that the image was replaced and needs a repaint.
            return true;
        }
    }
}
