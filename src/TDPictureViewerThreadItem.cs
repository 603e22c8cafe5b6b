using System.Drawing;

using TDDraw;

namespace TDDrawUser
{
    /// <summary>
    /// One render job of TDPictureViewerThread: the picture drawn into a view-sized back image at
    /// the given rectangle. Remove marks a job whose result is no longer wanted.
    /// </summary>
    public class TDPictureViewerThreadItem
    {
        public bool UseQuality;
        public bool Remove;
        public TDDrawMode ImageMode;
        public TDDrawImage Image;
        public TDDrawImage BackImage;
        public Rectangle ImageRect;

        public TDPictureViewerThreadItem(bool UseQuality, TDDrawMode ImageMode, TDDrawImage Image, TDDrawImage BackImage, Rectangle ImageRect)
        {
            this.UseQuality = UseQuality;
            this.ImageMode = ImageMode;
            this.Image = Image;
            this.BackImage = BackImage;
            this.ImageRect = ImageRect;
        }
    }
}
