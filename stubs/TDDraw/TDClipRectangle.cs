// Stand-in for the author's TDDraw library (owner-drawn UI framework): TDClipRectangle, the visible
// part of a control whose display rectangle is partly hidden (both in device coordinates).
using System.Drawing;

namespace TDDraw
{
    /// <summary>
    /// A display rectangle (the control's full area) and the part of it that is visible (the clip),
    /// both in device (window client) coordinates. Never changed after it is made.
    /// </summary>
    public class TDClipRectangle
    {
        private Rectangle MyDisplayRect;
        private Rectangle MyClipRect;

        /// <summary>Empty: nothing is displayed and nothing is visible.</summary>
        public TDClipRectangle()
        {
        }

        /// <summary>
        /// The clip area (ClipX..ClipHeight) and the display area (DisplayX..DisplayHeight); the
        /// visible part is where both overlap.
        /// </summary>
        public TDClipRectangle(int ClipX, int ClipY, int ClipWidth, int ClipHeight,
                               int DisplayX, int DisplayY, int DisplayWidth, int DisplayHeight)
        {
            MyDisplayRect = new Rectangle(DisplayX, DisplayY, DisplayWidth, DisplayHeight);
            MyClipRect = Rectangle.Intersect(new Rectangle(ClipX, ClipY, ClipWidth, ClipHeight), MyDisplayRect);
        }

        /// <summary>The visible part in device coordinates.</summary>
        public Rectangle ClipRect
        {
            get { return MyClipRect; }
        }

        /// <summary>The full display area in device coordinates.</summary>
        internal Rectangle DisplayRect
        {
            get { return MyDisplayRect; }
        }

        /// <summary>Width of the full display area.</summary>
        public int Width
        {
            get { return MyDisplayRect.Width; }
        }

        /// <summary>Height of the full display area.</summary>
        public int Height
        {
            get { return MyDisplayRect.Height; }
        }

        /// <summary>Left of the visible part, relative to the display area.</summary>
        public int BeginX
        {
            get { return MyClipRect.X - MyDisplayRect.X; }
        }

        /// <summary>Top of the visible part, relative to the display area.</summary>
        public int BeginY
        {
            get { return MyClipRect.Y - MyDisplayRect.Y; }
        }

        public int ClipWidth
        {
            get { return MyClipRect.Width; }
        }

        public int ClipHeight
        {
            get { return MyClipRect.Height; }
        }

        /// <summary>True when nothing of the display area is visible.</summary>
        public bool IsEmpty
        {
            get { return MyClipRect.Width <= 0 || MyClipRect.Height <= 0; }
        }

        /// <summary>
        /// The part (X, Y, Width, Height) of the display area, X and Y relative to its top left, as
        /// a new display area clipped to what is visible of this one.
        /// </summary>
        public TDClipRectangle GetRect(int X, int Y, int Width, int Height)
        {
            return new TDClipRectangle(MyClipRect.X, MyClipRect.Y, MyClipRect.Width, MyClipRect.Height,
                                       MyDisplayRect.X + X, MyDisplayRect.Y + Y, Width, Height);
        }
    }
}
