using System;
using System.Drawing;
using System.Threading;
using TDDraw;

namespace TDDrawUser
{
    /// <summary>
    /// 类 TDThreadCompressStart
    /// </summary>
    /// <JA></JA>
    /// <summary>
    /// 类 TDThreadCompressStart
    /// </summary>
    public class TDThreadCompressStart
    {
        /// <summary>
        /// 绘制模式
        /// </summary>
        /// <JA></JA>
        /// <summary>
        /// 绘制模式
        /// </summary>
        public TDDrawMode DrawMode
        {
            // One job for a worker: the source strip to shrink into the shared target image.
            get;
            set;
        }

        /// <summary>
        /// 压缩值
        /// </summary>
        /// <JA></JA>
        /// <summary>
        /// 压缩值
        /// </summary>
        public TDDrawCompressMode Mode
        {
            get;
            set;
        }

        /// <summary>
        /// 原始图像
        /// </summary>
        /// <JA></JA>
        /// <summary>
        /// 原始图像
        /// </summary>
        public TDDrawImage SrcImage
        {
            get;
            set;
        }

        /// <summary>
        /// 目标图像
        /// </summary>
        /// <JA></JA>
        /// <summary>
        /// 目标图像
        /// </summary>
        public TDDrawImage DestImage
        {
            get;
            set;
        }

        /// <summary>
        /// 压缩区域
        /// </summary>
        /// <JA></JA>
        /// <summary>
        /// 压缩区域
        /// </summary>
        public Rectangle SrcRect
        {
            get;
            set;
        }

        /// <summary>
        /// 初始化对象
        /// </summary>
        /// <param name="DrawMode">绘制模式</param>
        /// <param name="Mode">压缩模式</param>
        /// <param name="DestImage">目标图像</param>
        /// <param name="SrcImage">原始图像</param>
        /// <param name="SrcRect">压缩区域</param>
        /// <JA></JA>
        /// <summary>
        /// 初始化对象
        /// </summary>
        /// <param name="DrawMode">绘制模式</param>
        /// <param name="Mode">压缩模式</param>
        /// <param name="DestImage">目标图像</param>
        /// <param name="SrcImage">原始图像</param>
        /// <param name="SrcRect">压缩区域</param>
        public TDThreadCompressStart(TDDrawMode DrawMode, TDDrawCompressMode Mode, TDDrawImage DestImage, TDDrawImage SrcImage, Rectangle SrcRect)
        {
            this.DrawMode = DrawMode;
            this.Mode = Mode;
            this.DestImage = DestImage;
            this.SrcImage = SrcImage;
            this.SrcRect = SrcRect;
        }
    }

    /// <summary>
    /// 类 TDThreadSync 在线程中运行 TDThreadCompress.RunCompress 的函数
    /// </summary>
    /// <JA></JA>
    /// <summary>
    /// 类 TDThreadSync 在线程中运行 TDThreadCompress.RunCompress 的函数
    /// </summary>
    public class TDThreadSync
    {
        /// <summary>
        /// 线程结束
        /// </summary>
        private bool MyClose;

        /// <summary>
        /// 线程运行标志
        /// </summary>
        private bool MyRun;
        
        /// <summary>
        /// 线程运行事件信息
        /// </summary>
        private AutoResetEvent MyThreadRunEvent;

        /// <summary>
        /// 线程等待事件信息
        /// </summary>
        private AutoResetEvent MyThreadWaitEvent;

        /// <summary>
        /// 线程执行对象
        /// </summary>
        protected object MyObject;

        /// <summary>
        /// 初始化对象
        /// </summary>
        /// <JA></JA>
        /// <summary>
        /// 初始化对象
        /// </summary>
        protected TDThreadSync()
        {
            // MyClose starts true, so the first Run creates the worker thread.
            MyClose = true;
            MyThreadRunEvent = new AutoResetEvent(false);
            MyThreadWaitEvent = new AutoResetEvent(false);
        }

        /// <summary>
        /// 线程工作函数
        /// </summary>
        /// <JA></JA>
        /// <summary>
        /// 线程工作函数
        /// </summary>
        private void ThreadWork()
        {
            while (true)
            {
                // The worker sleeps until Run or Close signals; the close flag is read after
                // waking.
                MyThreadRunEvent.WaitOne();
                MyThreadRunEvent.Reset();
                if (MyClose)
                {
                    OnThreadClose();
                    MyThreadWaitEvent.Set();
                    break;
                }
                OnThreadWork();
                // This signal is what Wait blocks on, so each Run must be paired with one Wait.
                MyThreadWaitEvent.Set();
            }
        }

        /// <summary>
        /// 线程工作函数
        /// </summary>
        /// <JA></JA>
        /// <summary>
        /// 线程工作函数
        /// </summary>
        protected virtual void OnThreadWork()
        {
        }

        /// <summary>
        /// 线程结束时执行
        /// </summary>
        /// <JA></JA>
        /// <summary>
        /// 线程结束时执行
        /// </summary>
        protected virtual void OnThreadClose()
        {
        }

        /// <summary>
        /// 设置线程执行对象，启动或恢复线程
        /// </summary>
        /// <param name="Object">线程执行对象</param>
        /// <returns>true 线程恢复工作，false 线程正在工作中无法启动</returns>
        /// <JA></JA>
        /// <summary>
        /// 设置线程执行对象，启动或恢复线程
        /// </summary>
        /// <param name="Object">线程执行对象</param>
        /// <returns>true 线程恢复工作，false 线程正在工作中无法启动</returns>
        public bool Run(object Object)
        {
            // One job at a time; Run fails until Wait has picked up the previous result.
            if (MyRun)
            {
                return false;
            }
            MyObject = Object;
            if (MyClose)
            {
                // The thread is created lazily and kept for later jobs until Close.
                new Thread(ThreadWork).Start();
                MyClose = false;
            }
            MyRun = true;
            // The job object is set before the signal, so the worker sees it when it wakes.
            MyThreadRunEvent.Set();
            return true;
        }

        /// <summary>
        /// 等待线程结束
        /// </summary>
        /// <returns>true 线程结束，false 线程没有工作</returns>
        /// <JA></JA>
        /// <summary>
        /// 等待线程结束
        /// </summary>
        /// <returns>true 线程结束，false 线程没有工作</returns>
        public bool Wait()
        {
            if (!MyRun)
            {
                return false;
            }
            // Blocks until the worker finishes; the job object is then dropped so its images can
            // be freed.
            MyThreadWaitEvent.WaitOne();
            MyThreadWaitEvent.Reset();
            MyObject = null;
            MyRun = false;
            return true;
        }

        /// <summary>
        /// 准备关闭线程
        /// </summary>
        /// <JA></JA>
        /// <summary>
        /// 准备关闭线程
        /// </summary>
        public void Close()
        {
            if (MyClose)
            {
                return;
            }
            // A job still running is finished first, then the worker is woken with the close flag
            // and Close waits for it to exit.
            Wait();
            MyClose = true;
            MyThreadRunEvent.Set(); 
            MyThreadWaitEvent.WaitOne();
            MyThreadWaitEvent.Reset();
        }
    }

    /// <summary>
    /// 类 TDThreadCompress 线程工作在 TDThreadCompress.MySurface.DrawImageCompressRegion 函数
    /// </summary>
    /// <JA></JA>
    /// <summary>
    /// 类 TDThreadCompress 线程工作在 TDThreadCompress.MySurface.DrawImageCompressRegion 函数
    /// </summary>
    public class TDThreadCompress : TDThreadSync
    {
        /// <summary>
        /// 绘制表面对象
        /// </summary>
        private TDDrawSurface MySurface;

        /// <summary>
        /// 初始化对象
        /// </summary>
        /// <JA></JA>
        /// <summary>
        /// 初始化对象
        /// </summary>
        public TDThreadCompress()
        {
            MySurface = new TDDrawSurface();
        }

        /// <summary>
        /// 线程工作调用函数
        /// </summary>
        /// <JA></JA>
        /// <summary>
        /// 线程工作调用函数
        /// </summary>
        protected override void OnThreadWork()
        {
            TDThreadCompressStart Start = (TDThreadCompressStart)MyObject;
            // Each worker has its own surface, so threads can draw into the same target at once,
            // each on its own rows.
            MySurface.SetClip(Start.DestImage);
            MySurface.DrawImageCompressRegion(Start.DrawMode, Start.Mode, Start.SrcRect.X, Start.SrcRect.Y, Start.SrcRect.Width, Start.SrcRect.Height, Start.SrcImage);
        }
    }

    /// <summary>
    /// 类 TDCompressImage
    /// </summary>
    /// <JA></JA>
    /// <summary>
    /// 类 TDCompressImage
    /// </summary>
    public class TDCompressImage
    {
        /// <summary>
        /// 线程数量
        /// </summary>
        private int MyCount;

        /// <summary>
        /// 线程组集合
        /// </summary>
        private TDThreadCompress[] MyThreadArray;

        /// <summary>
        /// 绘制表面对象
        /// </summary>
        /// <JA></JA>
        /// <summary>
        /// 绘制表面对象
        /// </summary>
        private TDDrawSurface MySurface;

        /// <summary>
        /// 初始化对象
        /// </summary>
        /// <JA></JA>
        /// <summary>
        /// 初始化对象
        /// </summary>
        public TDCompressImage()
        {
            // One worker per logical processor.
            MyCount = Environment.ProcessorCount;
            MyThreadArray = new TDThreadCompress[MyCount];
            MySurface = new TDDrawSurface();
            for (int i = 0; i < MyCount; i++)
            {
                MyThreadArray[i] = new TDThreadCompress();
            }
        }

        /// <summary>
        /// 建立压缩图像，若压缩时内存不足导致崩溃原因为建立图像不够压缩
        /// </summary>
        /// <param name="DrawMode">绘制模式</param>
        /// <param name="Mode">压缩模式</param>
        /// <param name="Image">原始图像</param>
        /// <returns>压缩后的图像</returns>
        /// <JA></JA>
        /// <summary>
        /// 建立压缩图像，若压缩时内存不足导致崩溃原因为建立图像不够压缩
        /// </summary>
        /// <param name="DrawMode">绘制模式</param>
        /// <param name="Mode">压缩模式</param>
        /// <param name="Image">原始图像</param>
        /// <returns>压缩后的图像</returns>
        public TDDrawImage MakeImage(TDDrawMode DrawMode, TDDrawCompressMode Mode, TDDrawImage Image)
        {
            if (Image == null)
            {
                return null;
            }
            int Top = 0;
            // The enum value is the shrink factor; e.g. 2 turns a 1000x600 image into 500x300.
            int Size = (int)Mode;
            int Width = Image.Width / Size;
            int Height = Image.Height / Size;
            // Each side is at least 1 pixel, even for an image smaller than the factor.
            if (Width == 0)
            {
                Width = 1;
            }
            if (Height == 0)
            {
                Height = 1;
            }
            TDDrawImage DestImage = new TDDrawImage(Width, Height);
            MySurface.SetClip(DestImage);
            // Size becomes factor times worker count, used to split source rows into target rows
            // per worker.
            Size *= MyCount;
            // Small images are done on this thread; fewer than 4 source rows per worker is not
            // worth the split.
            if (Image.Width == 1 || Image.Height < MyCount * 4)
            {
                MySurface.DrawImageQuality(DrawMode, Image);
                return DestImage;
            }
            //线程分配绘制
            for (int i = 0; i < MyCount; i++)
            {
                // Rows are taken as the difference of rounded-down boundaries, so all strips add
                // up to the full height; e.g. height 600, factor 2, 4 workers gives 75 rows each.
                Height = (i + 1) * Image.Height / Size - i * Image.Height / Size;
                if (Height < 1)
                {
                    Height = 1;
                }
                // The rectangle is in target coordinates: full target width, from Top down.
                MyThreadArray[i].Run(new TDThreadCompressStart(DrawMode, Mode, DestImage, Image, new Rectangle(0, Top, Width, Height)));
                Top += Height;
            }
            //等待线程结束
            for (int i = 0; i < MyCount; i++)
            {
                // All strips must finish before the border pass, or it would race with the
                // workers.
                MyThreadArray[i].Wait();
            }
            //绘制边线，多个线程压缩后在边线无法绘制，只好最后单独绘制
            MySurface.DrawImageCompressBorder(DrawMode, Mode, Image);
            return DestImage;
        }

        /// <summary>
        /// 建立压缩图像，若压缩时内存不足导致崩溃原因为建立图像不够压缩
        /// </summary>
        /// <param name="DrawMode">绘制模式</param>
        /// <param name="Mode">压缩模式</param>
        /// <param name="DestImage">目标图像</param>
        /// <param name="SrcImage">原始图像</param>
        /// <param name="SrcRect">压缩区域</param>
        /// <returns>变化区域</returns>
        /// <JA></JA>
        /// <summary>
        /// 建立压缩图像，若压缩时内存不足导致崩溃原因为建立图像不够压缩
        /// </summary>
        /// <param name="DrawMode">绘制模式</param>
        /// <param name="Mode">压缩模式</param>
        /// <param name="DestImage">目标图像</param>
        /// <param name="SrcImage">原始图像</param>
        /// <param name="SrcRect">压缩区域</param>
        /// <returns>变化区域</returns>
        public Rectangle UpdateImage(TDDrawMode DrawMode, TDDrawCompressMode Mode, TDDrawImage DestImage, TDDrawImage SrcImage, Rectangle SrcRect)
        {
            if (SrcImage == null || DestImage == null)
            {
                return SrcRect;
            }
            int Top = 0;
            int Size = (int)Mode;
            // The source rectangle becomes target coordinates; Width and Height get 1 added to
            // cover pixels cut by rounding, e.g. source 0,0,101,51 at factor 2 gives 0,0,51,26.
            SrcRect.Width = (SrcRect.X + SrcRect.Width) / Size - SrcRect.X / Size;
            SrcRect.Height = (SrcRect.Y + SrcRect.Height) / Size - SrcRect.Y / Size;
            SrcRect.X /= Size;
            SrcRect.Y /= Size;
            SrcRect.Width += 1;
            SrcRect.Height += 1;
            MySurface.SetClip(DestImage);
            // The same small-job threshold as MakeImage, here tested on the target height of the
            // region.
            if (SrcImage.Width == 1 || SrcRect.Height < MyCount * 4)
            {
                MySurface.DrawImageQualityRegion(DrawMode, SrcRect.X, SrcRect.Y, SrcRect.Width, SrcRect.Height, SrcImage);
                return SrcRect;
            }
            //线程分配绘制
            for (int i = 0; i < MyCount; i++)
            {
                // The region's target rows are split evenly among workers, with the same
                // difference method so the strips cover it without gaps.
                Size = (i + 1) * SrcRect.Height / MyCount - i * SrcRect.Height / MyCount;
                if (Size < 1)
                {
                    Size = 1;
                }
                MyThreadArray[i].Run(new TDThreadCompressStart(DrawMode, Mode, DestImage, SrcImage, new Rectangle(SrcRect.X, SrcRect.Y + Top, SrcRect.Width, Size)));
                Top += Size;
            }
            //等待线程结束
            for (int i = 0; i < MyCount; i++)
            {
                MyThreadArray[i].Wait();
            }
            //绘制边线，多个线程压缩后在边线无法绘制，只好最后单独绘制
            MySurface.DrawImageCompressBorder(DrawMode, Mode, SrcImage);
            // Returns the changed area in target coordinates, not source ones.
            return SrcRect;
        }

        /// <summary>
        /// 关闭所有线程
        /// </summary>
        /// <JA></JA>
        /// <summary>
        /// 关闭所有线程
        /// </summary>
        public void CloseThreads()
        {
            // Each worker's thread is ended; a later MakeImage or UpdateImage starts new threads
            // through Run.
            for (int i = 0; i < MyCount; i++)
            {
                MyThreadArray[i].Close();
            }
        }
    }
}
