// Stand-in for the author's TDMedia library (media players, thumbnails, file reading, downloads):
// the picture players (GIF, animation, icon, symbol, picture animation), decoded for real with
// System.Drawing and shown on a real-time clock.
using System;
using System.Collections.Generic;
using System.Drawing;

namespace TDMedia
{
    /// <summary>Plays a GIF (or any picture) for the help reader; Position and Duration in 100 ns ticks.</summary>
    public class TDGifPlayer : TDMediaFramePlayer
    {
        public bool OpenSource(string FilePath)
        {
            return Open(TDMediaFrameList.FromImage(TDMediaData.FromFile(FilePath)));
        }

        public bool OpenSource(TDDownloadMemory Memory)
        {
            return Open(TDMediaFrameList.FromImage(TDMediaData.FromMemory(Memory)));
        }

        public bool OpenSource(TDMemoryPointer Pointer)
        {
            return Open(TDMediaFrameList.FromImage(TDMediaData.FromPointer(Pointer)));
        }

        /// <summary>Asks for the current frame to be drawn again.</summary>
        public bool UpdateImage
        {
            get { return MyUpdateImage; }
            set { MyUpdateImage = value; }
        }

        /// <summary>Draws the frame over BackColor.</summary>
        public bool MakeFrameImage(IntPtr Memory, int Width, int Height, RectangleF DestRect, RectangleF SourceRect)
        {
            return DrawFrame(Memory, Width, Height, DestRect, SourceRect, MyBackColor, false);
        }
    }

    /// <summary>Base of the file player's frame-by-frame players (animation, icon, symbol).</summary>
    public abstract class TDMediaStepPlayer : TDMediaFramePlayer
    {
        /// <summary>Index of the frame shown now.</summary>
        public long FramePosition
        {
            get { return FrameIndex; }
            set { FrameIndex = (int)value; }
        }

        public bool MakeFrameImageQuality(IntPtr Memory, int Width, int Height, RectangleF DestRect, RectangleF SourceRect)
        {
            return DrawFrame(Memory, Width, Height, DestRect, SourceRect, MyBackColor, true);
        }

        /// <summary>Copies the frame shown now into an image of its size.</summary>
        public void MakeImage(IntPtr Memory, int Width, int Height)
        {
            DrawWhole(Memory, Width, Height);
        }

        /// <summary>Waits up to MilliSeconds for the next frame; true when one is due.</summary>
        public bool WaitForFrame(int MilliSeconds)
        {
            return WaitFrame(MilliSeconds);
        }
    }

    /// <summary>Plays the frames of a GIF animation.</summary>
    public class TDAnimatePlayer : TDMediaStepPlayer
    {
        public bool OpenSource(string FilePath)
        {
            return Open(TDMediaFrameList.FromImage(TDMediaData.FromFile(FilePath)));
        }
    }

    /// <summary>
    /// Plays an icon, cursor or animated cursor: a sequence is one picture size, shown in every
    /// frame of the file (an ICO has one frame, an ANI one per step).
    /// </summary>
    public class TDIconPlayer : TDMediaStepPlayer
    {
        private TDMediaIcon MyIcon;

        public bool OpenSource(string FilePath)
        {
            Release();
            MyIcon = TDMediaIcon.Load(TDMediaData.FromFile(FilePath));
            if (MyIcon == null) return false;
            SetSequenceIndex(GetSequenceIndexMaxSize());
            return true;
        }

        /// <summary>The sequence with the largest pictures, or -1 when nothing is open.</summary>
        public int GetSequenceIndexMaxSize()
        {
            if (MyIcon == null) return -1;
            List<Bitmap> Pictures = MyIcon.Frames[0];
            return Pictures.IndexOf(TDMediaIcon.Largest(Pictures));
        }

        /// <summary>Shows the pictures of one size from every frame.</summary>
        public void SetSequenceIndex(int Index)
        {
            if (MyIcon == null || Index < 0) return;
            List<Bitmap> Frames = new List<Bitmap>();
            foreach (List<Bitmap> Pictures in MyIcon.Frames)
                Frames.Add(new Bitmap(Pictures[Math.Min(Index, Pictures.Count - 1)]));
            Open(Frames, MyIcon.Delays);
        }

        public override void Release()
        {
            base.Release();
            if (MyIcon != null) MyIcon.Dispose();
            MyIcon = null;
        }
    }

    /// <summary>
    /// Plays the pictures of an icon or cursor file one after another (each may have its own size),
    /// the frames of an animated cursor, or a single bitmap (DIB).
    /// </summary>
    public class TDSymbolPlayer : TDMediaStepPlayer
    {
        private TDFileType MyFileType;

        public bool OpenSource(string FilePath)
        {
            byte[] Data = TDMediaData.FromFile(FilePath);
            List<Bitmap> Frames = new List<Bitmap>();
            List<int> Delays = new List<int>();
            TDMediaIcon Icon = TDMediaIcon.Load(Data);
            if (Icon != null)
            {
                MyFileType = TDFileType.Symbol;
                for (int Index = 0; Index < Icon.Frames.Count; Index++)
                {
                    if (Icon.IsAnimated)
                    {
                        Frames.Add(new Bitmap(TDMediaIcon.Largest(Icon.Frames[Index])));
                        Delays.Add(Icon.Delays[Index]);
                    }
                    else
                        foreach (Bitmap Picture in Icon.Frames[Index])
                        {
                            Frames.Add(new Bitmap(Picture));
                            Delays.Add(TDMediaIcon.StillDelay);
                        }
                }
                Icon.Dispose();
            }
            else if (TDMediaData.StartsWith(Data, 0, "BM"))
            {
                MyFileType = TDFileType.DIB;
                Bitmap Picture = TDMediaDraw.Decode(Data);
                if (Picture != null)
                {
                    Frames.Add(Picture);
                    Delays.Add(TDMediaIcon.StillDelay);
                }
            }
            return Open(Frames, Delays);
        }

        /// <summary>Symbol for icons and cursors, DIB for a bitmap.</summary>
        public TDFileType FileType
        {
            get { return MyFileType; }
        }

        public Size GetFrameSize(int Index)
        {
            if (Index < 0 || Index >= MyFrames.Count) return Size.Empty;
            return MyFrames[Index].Size;
        }

        /// <summary>True: the size of the frame shown now; false: of the first frame.</summary>
        public Size GetFrameSize(bool Current)
        {
            return Current ? Size : GetFrameSize(0);
        }
    }

    /// <summary>
    /// Plays a picture animation: the GIF player's frames, which may be transparent. Pictures carry
    /// no sound, so HasSound stays false and Volume is only kept.
    /// </summary>
    public class TDPictureAnimationPlayer : TDGifPlayer
    {
        private bool MyHasAlpha;
        private double MyVolume = 1;

        public TDPictureAnimationPlayer()
        {
        }

        public TDPictureAnimationPlayer(bool UseSound)
        {
        }

        internal override bool Open(TDMediaFrameList List)
        {
            if (!base.Open(List)) return false;
            MyHasAlpha = MyFrames.Exists(TDMediaDraw.HasAlpha);
            return true;
        }

        public uint ImageColor
        {
            get { return MyBackColor; }
        }

        public bool HasAlpha
        {
            get { return MyHasAlpha; }
        }

        public bool HasSound
        {
            get { return false; }
        }

        public double Volume
        {
            get { return MyVolume; }
            set { MyVolume = value; }
        }

        /// <summary>Draws the frame keeping its transparency.</summary>
        public bool MakeFrameImageAlpha(IntPtr Memory, int Width, int Height, RectangleF DestRect, RectangleF SourceRect)
        {
            return DrawFrame(Memory, Width, Height, DestRect, SourceRect, 0, false);
        }
    }
}
