using System;
using System.Collections.Generic;
using System.Drawing;

using TDDraw;

namespace TDDrawUser
{
    /// <summary>
    /// Renders the picture of TDPictureViewerControl in the background. Jobs wait in a queue and
    /// run one at a time; the finished job comes back through ResultEvent with its BackImage drawn.
    /// </summary>
    public class TDPictureViewerThread : TDThread
    {
        /// <summary>
        /// Jobs not started yet, oldest first. Only the user interface thread touches the list.
        /// </summary>
        private List<TDPictureViewerThreadItem> MyItemList;

        /// <summary>
        /// The job handed to the worker last.
        /// </summary>
        private TDPictureViewerThreadItem MyItem;

        /// <summary>
        /// Drawing surface of the worker thread.
        /// </summary>
        private TDDrawSurface MySurface;

        public TDPictureViewerThread()
        {
            MyItemList = new List<TDPictureViewerThreadItem>();
            MySurface = new TDDrawSurface();
        }

        /// <summary>
        /// Queues a job behind the waiting ones; RunNext starts it.
        /// </summary>
        public void AddItem(bool UseQuality, TDDrawMode ImageMode, TDDrawImage Image, TDDrawImage BackImage, Rectangle ImageRect)
        {
            MyItemList.Add(new TDPictureViewerThreadItem(UseQuality, ImageMode, Image, BackImage, ImageRect));
        }

        /// <summary>
        /// Returns false when no job waits. While the worker is busy the job stays queued and true
        /// is returned; the result handler calls RunNext again when the worker is free.
        /// </summary>
        public bool RunNext()
        {
            if (MyItemList.Count == 0)
            {
                return false;
            }
            if (StateRun)
            {
                return true;
            }
            MyItem = MyItemList[0];
            MyItemList.RemoveAt(0);
            Run(MyItem);
            return true;
        }

        /// <summary>
        /// Drops every waiting job and marks the running one, so its result is thrown away.
        /// </summary>
        public void Clear()
        {
            MyItemList.Clear();
            if (MyItem != null)
            {
                MyItem.Remove = true;
                MyItem = null;
            }
        }

        /// <summary>
        /// Draws the part of the picture that falls inside the back image. ImageRect is in back
        /// image coordinates and may reach past its edges when the picture is zoomed.
        /// </summary>
        protected override void OnThreadWork()
        {
            TDPictureViewerThreadItem Item = (TDPictureViewerThreadItem)ThreadObject;
            if (Item == null || Item.Remove || Item.Image == null || Item.BackImage == null)
            {
                return;
            }
            if (Item.ImageRect.Width <= 0 || Item.ImageRect.Height <= 0)
            {
                return;
            }
            Rectangle DestRect = Rectangle.Intersect(new Rectangle(0, 0, Item.BackImage.Width, Item.BackImage.Height), Item.ImageRect);
            if (DestRect.Width <= 0 || DestRect.Height <= 0)
            {
                return;
            }
            // Source pixels per target pixel. A picture of 4000 shown 1000 wide gives 4.
            double FactorX = (double)Item.Image.Width / Item.ImageRect.Width;
            double FactorY = (double)Item.Image.Height / Item.ImageRect.Height;
            MySurface.SetClip(Item.BackImage);
            MySurface.DrawImageStretchClip(Item.UseQuality, DestRect.X, DestRect.Y, DestRect.Width, DestRect.Height, Item.Image,
                (DestRect.X - Item.ImageRect.X) * FactorX, (DestRect.Y - Item.ImageRect.Y) * FactorY,
                DestRect.Width * FactorX, DestRect.Height * FactorY);
        }
    }
}
