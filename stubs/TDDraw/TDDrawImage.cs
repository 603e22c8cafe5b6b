// Stand-in for the author's TDDraw library (owner-drawn UI framework): TDDrawImage, a 32-bit ARGB
// image (colours 0xAARRGGBB, not premultiplied) kept in unmanaged pixel memory, Width * Height
// pixels row by row without padding. System.Drawing bitmaps are made from it only where needed
// (libgdiplus makes every later LockBits of a bitmap slow once a Graphics has used it).
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.IO;
using System.Runtime.InteropServices;

namespace TDDraw
{
    /// <summary>
    /// The pixel memory of an image: Memory points at Width * Height 32-bit ARGB pixels, row by row.
    /// </summary>
    public class TDDrawMemory
    {
        public virtual IntPtr Memory { get { return IntPtr.Zero; } }
    }

    public class TDDrawImage : TDDrawMemory, IDisposable
    {
        private IntPtr MyMemory;
        private int MyWidth, MyHeight;
        private bool MyLock;
        // Counts changes of the pixels; MyBitmap holds them as of MyBitmapVersion
        private int MyVersion, MyBitmapVersion = -1;
        private Bitmap MyBitmap;

        /// <summary>A copy of the bitmap's pixels.</summary>
        public TDDrawImage(Bitmap Bitmap)
        {
            Allocate(Bitmap.Width, Bitmap.Height);
            CopyFrom(Bitmap);
        }

        /// <summary>Copy of the bitmap where the pixels of TransparentColor become fully transparent.</summary>
        public TDDrawImage(Bitmap Bitmap, uint TransparentColor) : this(Bitmap)
        {
            ChangedColor(TransparentColor, 0x00000000);
        }

        /// <summary>Empty image, every pixel 0 (transparent).</summary>
        public TDDrawImage(int Width, int Height)
        {
            Allocate(Width, Height);
        }

        /// <summary>Empty image; the memory is cleared (all pixels 0) either way.</summary>
        public TDDrawImage(int Width, int Height, bool Clear) : this(Width, Height)
        {
        }

        /// <summary>Image filled with one colour.</summary>
        public TDDrawImage(int Width, int Height, uint Color) : this(Width, Height)
        {
            if (Color != 0) new TDDrawSurface(this).FillBackground(Color);
        }

        /// <summary>Copy of the image scaled to Width x Height (high quality).</summary>
        public TDDrawImage(TDDrawImage Image, int Width, int Height) : this(Width, Height)
        {
            new TDDrawSurface(this).DrawImageHighQuality(Image);
        }

        /// <summary>Copy of the part (X, Y, Width, Height) of the image.</summary>
        public TDDrawImage(TDDrawImage Image, int X, int Y, int Width, int Height) : this(Width, Height)
        {
            new TDDrawSurface(this).DrawImage(0, 0, Width, Height, Image, X, Y);
        }

        private void Allocate(int Width, int Height)
        {
            MyWidth = Math.Max(1, Width);
            MyHeight = Math.Max(1, Height);
            long Size = (long)MyWidth * MyHeight * 4;
            MyMemory = Marshal.AllocHGlobal(new IntPtr(Size));
            GC.AddMemoryPressure(Size);
            Clear(MyMemory, Size);
            MyVersion++;
        }

        private static unsafe void Clear(IntPtr Memory, long Size)
        {
            byte* P = (byte*)Memory;
            for (long i = 0; i < Size; i++) P[i] = 0;
        }

        // Copies the pixels of a bitmap of the same size (any format) into the memory
        private unsafe void CopyFrom(Image Source)
        {
            Bitmap Argb = Source as Bitmap;
            bool Converted = Argb == null || Argb.PixelFormat != PixelFormat.Format32bppArgb;
            if (Converted)
            {
                Argb = new Bitmap(MyWidth, MyHeight, PixelFormat.Format32bppArgb);
                using (Graphics G = Graphics.FromImage(Argb))
                {
                    G.CompositingMode = CompositingMode.SourceCopy;
                    G.DrawImage(Source, new Rectangle(0, 0, MyWidth, MyHeight), 0, 0, Source.Width, Source.Height, GraphicsUnit.Pixel);
                }
            }
            BitmapData Data = Argb.LockBits(new Rectangle(0, 0, MyWidth, MyHeight), ImageLockMode.ReadOnly, PixelFormat.Format32bppArgb);
            for (int Y = 0; Y < MyHeight; Y++)
                Buffer.MemoryCopy((byte*)Data.Scan0 + Y * Data.Stride, (byte*)MyMemory + (long)Y * MyWidth * 4, MyWidth * 4, MyWidth * 4);
            Argb.UnlockBits(Data);
            if (Converted) Argb.Dispose();
            MyVersion++;
        }

        /// <summary>
        /// The pixels as a Format32bppArgb bitmap: a copy kept by the image and brought up to date
        /// when the pixels changed. Drawing into it does not change the image.
        /// </summary>
        internal unsafe Bitmap Bitmap
        {
            get
            {
                lock (this)
                {
                    if (MyMemory == IntPtr.Zero) return null;
                    if (MyBitmap == null || MyBitmap.Width != MyWidth || MyBitmap.Height != MyHeight)
                    {
                        if (MyBitmap != null) MyBitmap.Dispose();
                        MyBitmap = new Bitmap(MyWidth, MyHeight, PixelFormat.Format32bppArgb);
                        MyBitmapVersion = -1;
                    }
                    if (MyBitmapVersion != MyVersion)
                    {
                        BitmapData Data = MyBitmap.LockBits(new Rectangle(0, 0, MyWidth, MyHeight), ImageLockMode.WriteOnly, PixelFormat.Format32bppArgb);
                        for (int Y = 0; Y < MyHeight; Y++)
                            Buffer.MemoryCopy((byte*)MyMemory + (long)Y * MyWidth * 4, (byte*)Data.Scan0 + Y * Data.Stride, MyWidth * 4, MyWidth * 4);
                        MyBitmap.UnlockBits(Data);
                        MyBitmapVersion = MyVersion;
                    }
                    return MyBitmap;
                }
            }
        }

        /// <summary>Pointer to pixel (X, Y) for changing pixels; marks the pixels as changed.</summary>
        internal unsafe uint* PixelsForWrite(int X, int Y)
        {
            MyVersion++;
            return (uint*)MyMemory + (long)Y * MyWidth + X;
        }

        public int Width { get { return MyMemory == IntPtr.Zero ? 0 : MyWidth; } }
        public int Height { get { return MyMemory == IntPtr.Zero ? 0 : MyHeight; } }
        public Size Size { get { return new Size(Width, Height); } }

        /// <summary>True while the image holds pixel memory (not released).</summary>
        public bool HasMemory { get { return MyMemory != IntPtr.Zero; } }

        /// <summary>Set by a thread while it works on the image.</summary>
        public bool Lock { get { return MyLock; } set { MyLock = value; } }

        /// <summary>
        /// Pointer to the pixels (Width * Height * 4 bytes, ARGB rows without padding); valid until
        /// the image is released or resized. It may be written to.
        /// </summary>
        public override IntPtr Memory
        {
            get
            {
                MyVersion++;
                return MyMemory;
            }
        }

        /// <summary>All pixels as one array (row by row).</summary>
        internal uint[] GetPixels()
        {
            return GetPixels(new Rectangle(0, 0, Width, Height));
        }

        /// <summary>The pixels of Area (inside the image) as one array (row by row).</summary>
        internal unsafe uint[] GetPixels(Rectangle Area)
        {
            uint[] Pixels = new uint[Math.Max(0, Area.Width) * Math.Max(0, Area.Height)];
            if (Pixels.Length == 0) return Pixels;
            lock (this)
                fixed (uint* Target = Pixels)
                    for (int Y = 0; Y < Area.Height; Y++)
                        Buffer.MemoryCopy((uint*)MyMemory + (long)(Area.Y + Y) * MyWidth + Area.X, Target + Y * Area.Width, Area.Width * 4, Area.Width * 4);
            return Pixels;
        }

        /// <summary>Replaces all pixels.</summary>
        internal unsafe void SetPixels(uint[] Pixels)
        {
            lock (this)
                fixed (uint* Source = Pixels)
                    Buffer.MemoryCopy(Source, (void*)MyMemory, (long)MyWidth * MyHeight * 4, (long)MyWidth * MyHeight * 4);
            MyVersion++;
        }

        // ---- loading ----

        /// <summary>Loads an image file; null when it cannot be read.</summary>
        public static TDDrawImage FromFile(string FilePath)
        {
            return FromFile(false, FilePath);
        }

        public static TDDrawImage FromFile(bool UseEmbeddedColorManagement, string FilePath)
        {
            try
            {
                using (FileStream Stream = new FileStream(FilePath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                using (Image Source = Image.FromStream(Stream, UseEmbeddedColorManagement))
                    return new TDDrawImage((Bitmap)Source);
            }
            catch (Exception) { return null; }
        }

        /// <summary>Loads a picture that Paint can read (bmp, png, jpg, gif, tif, ico ...).</summary>
        public static TDDrawImage FromFilePicturePaint(bool UseEmbeddedColorManagement, string FilePath)
        {
            return FromFile(UseEmbeddedColorManagement, FilePath);
        }

        /// <summary>As above; Width and Height receive the picture's size.</summary>
        public static TDDrawImage FromFilePicturePaint(bool UseEmbeddedColorManagement, string FilePath, ref int Width, ref int Height)
        {
            TDDrawImage Image = FromFile(UseEmbeddedColorManagement, FilePath);
            if (Image != null)
            {
                Width = Image.Width;
                Height = Image.Height;
            }
            return Image;
        }

        public static TDDrawImage FromStream(Stream Stream)
        {
            try
            {
                using (Image Source = Image.FromStream(Stream))
                    return new TDDrawImage((Bitmap)Source);
            }
            catch (Exception) { return null; }
        }

        /// <summary>Decodes an encoded image (png, jpg, bmp ...); null on failure.</summary>
        public static TDDrawImage FromByteArray(byte[] ByteArray)
        {
            if (ByteArray == null) return null;
            using (MemoryStream Stream = new MemoryStream(ByteArray, false))
                return FromStream(Stream);
        }

        /// <summary>
        /// Cuts Width x Height pixels out of the pixel memory of Image, beginning at the pixel with the
        /// linear index Position (images stored one after another in one memory block).
        /// </summary>
        public static TDDrawImage FromMemory(TDDrawImage Image, int Position, int Width, int Height)
        {
            if (Image == null || !Image.HasMemory || Position < 0 || Width < 1 || Height < 1) return null;
            if ((long)Position + (long)Width * Height > (long)Image.Width * Image.Height) return null;
            uint[] Source = Image.GetPixels();
            uint[] Pixels = new uint[Width * Height];
            Array.Copy(Source, Position, Pixels, 0, Pixels.Length);
            TDDrawImage Result = new TDDrawImage(Width, Height);
            Result.SetPixels(Pixels);
            return Result;
        }

        // ---- saving ----

        /// <summary>The image encoded in Format (png, bmp, gif ...).</summary>
        public byte[] ToArrayImage(ImageFormat Format)
        {
            if (!HasMemory) return null;
            using (MemoryStream Stream = new MemoryStream())
            {
                lock (this) Bitmap.Save(Stream, Format);
                return Stream.ToArray();
            }
        }

        /// <summary>The image encoded as JPEG with the quality 0..100.</summary>
        public byte[] ToArrayJPGImage(int Quality)
        {
            if (!HasMemory) return null;
            ImageCodecInfo Codec = null;
            foreach (ImageCodecInfo Info in ImageCodecInfo.GetImageEncoders())
                if (Info.FormatID == ImageFormat.Jpeg.Guid) Codec = Info;
            using (MemoryStream Stream = new MemoryStream())
            {
                lock (this)
                {
                    if (Codec == null)
                        Bitmap.Save(Stream, ImageFormat.Jpeg);
                    else
                    {
                        EncoderParameters Parameters = new EncoderParameters(1);
                        Parameters.Param[0] = new EncoderParameter(Encoder.Quality, (long)Math.Max(0, Math.Min(100, Quality)));
                        Bitmap.Save(Stream, Codec, Parameters);
                    }
                }
                return Stream.ToArray();
            }
        }

        // ---- changes ----

        /// <summary>Alpha 255 opaque, only 0/255 alpha Transparent, otherwise Alpha.</summary>
        public TDDrawMode GetDrawMode()
        {
            bool Partial = false, Clear = false;
            foreach (uint Pixel in GetPixels())
            {
                uint A = Pixel >> 24;
                if (A == 255) continue;
                if (A == 0) Clear = true; else { Partial = true; break; }
            }
            if (Partial) return TDDrawMode.Alpha;
            return Clear ? TDDrawMode.Transparent : TDDrawMode.Copy;
        }

        /// <summary>Every pixel equal to OldColor gets NewColor.</summary>
        public void ChangedColor(uint OldColor, uint NewColor)
        {
            uint[] Pixels = GetPixels();
            for (int i = 0; i < Pixels.Length; i++)
                if (Pixels[i] == OldColor) Pixels[i] = NewColor;
            SetPixels(Pixels);
        }

        /// <summary>Every pixel with the alpha OldAlpha gets the alpha NewAlpha.</summary>
        public void ChangedAlpha(int OldAlpha, int NewAlpha)
        {
            uint[] Pixels = GetPixels();
            for (int i = 0; i < Pixels.Length; i++)
                if ((Pixels[i] >> 24) == (uint)OldAlpha) Pixels[i] = (Pixels[i] & 0x00FFFFFF) | ((uint)NewAlpha << 24);
            SetPixels(Pixels);
        }

        /// <summary>Sets every pixel to 0.</summary>
        public void ClearMemory()
        {
            if (!HasMemory) return;
            SetPixels(new uint[Width * Height]);
        }

        /// <summary>Shifts the content by (X, Y); the uncovered strip keeps its old pixels.</summary>
        public void Remove(int X, int Y)
        {
            if (!HasMemory) return;
            uint[] Pixels = GetPixels();
            uint[] Result = (uint[])Pixels.Clone();
            int W = Width, H = Height;
            for (int TY = Math.Max(0, Y); TY < Math.Min(H, H + Y); TY++)
                Array.Copy(Pixels, (TY - Y) * W + Math.Max(0, -X), Result, TY * W + Math.Max(0, X), W - Math.Abs(X));
            SetPixels(Result);
        }

        /// <summary>New size; the content is cleared.</summary>
        public void SetSize(int Width, int Height)
        {
            lock (this)
            {
                Free();
                Allocate(Width, Height);
            }
        }

        /// <summary>Copies Image (as is, alpha included) to (X, Y) of this image.</summary>
        public void DrawImage(TDDrawImage Image, int X, int Y)
        {
            new TDDrawSurface(this).DrawImage(Image, X, Y);
        }

        /// <summary>A copy turned by 90 degrees; null without pixels.</summary>
        public TDDrawImage Rotation(TDDrawRotation Rotation)
        {
            if (!HasMemory) return null;
            int W = Width, H = Height;
            uint[] Source = GetPixels();
            uint[] Pixels = new uint[Source.Length];
            for (int Y = 0; Y < H; Y++)
                for (int X = 0; X < W; X++)
                {
                    // Clockwise: (X, Y) goes to (H - 1 - Y, X); counterclockwise to (Y, W - 1 - X)
                    if (Rotation == TDDrawRotation.Clockwise) Pixels[X * H + (H - 1 - Y)] = Source[Y * W + X];
                    else Pixels[(W - 1 - X) * H + Y] = Source[Y * W + X];
                }
            TDDrawImage Result = new TDDrawImage(H, W);
            Result.SetPixels(Pixels);
            return Result;
        }

        /// <summary>
        /// A cursor of the image with the hot spot (HotSpotX, HotSpotY); pixels whose alpha is not
        /// above AlphaLimit are left out.
        /// </summary>
        public System.Windows.Forms.Cursor MakeCursor(int AlphaLimit, int HotSpotX, int HotSpotY)
        {
            uint[] Pixels = GetPixels();
            int W = Width, H = Height;
            for (int i = 0; i < Pixels.Length; i++)
                if ((int)(Pixels[i] >> 24) <= AlphaLimit) Pixels[i] = 0;
            // .cur file: header, one directory entry, a 32-bit DIB with an AND mask
            int MaskStride = ((W + 31) / 32) * 4;
            using (MemoryStream Stream = new MemoryStream())
            using (BinaryWriter Writer = new BinaryWriter(Stream))
            {
                int DibSize = 40 + W * H * 4 + MaskStride * H;
                Writer.Write((short)0); Writer.Write((short)2); Writer.Write((short)1);
                Writer.Write((byte)(W >= 256 ? 0 : W)); Writer.Write((byte)(H >= 256 ? 0 : H));
                Writer.Write((byte)0); Writer.Write((byte)0);
                Writer.Write((short)HotSpotX); Writer.Write((short)HotSpotY);
                Writer.Write(DibSize); Writer.Write(6 + 16);
                Writer.Write(40); Writer.Write(W); Writer.Write(H * 2); Writer.Write((short)1); Writer.Write((short)32);
                Writer.Write(0); Writer.Write(W * H * 4 + MaskStride * H); Writer.Write(0); Writer.Write(0); Writer.Write(0); Writer.Write(0);
                for (int Y = H - 1; Y >= 0; Y--)
                    for (int X = 0; X < W; X++) Writer.Write(Pixels[Y * W + X]);
                for (int Y = H - 1; Y >= 0; Y--)
                {
                    byte[] Row = new byte[MaskStride];
                    for (int X = 0; X < W; X++)
                        if (Pixels[Y * W + X] == 0) Row[X / 8] |= (byte)(0x80 >> (X % 8));
                    Writer.Write(Row);
                }
                Writer.Flush();
                Stream.Position = 0;
                try { return new System.Windows.Forms.Cursor(Stream); }
                catch (Exception) { return System.Windows.Forms.Cursors.Default; }
            }
        }

        // Frees the pixel memory (also from the finalizer)
        private void FreeMemory()
        {
            if (MyMemory != IntPtr.Zero)
            {
                Marshal.FreeHGlobal(MyMemory);
                GC.RemoveMemoryPressure((long)MyWidth * MyHeight * 4);
            }
            MyMemory = IntPtr.Zero;
        }

        private void Free()
        {
            FreeMemory();
            if (MyBitmap != null) MyBitmap.Dispose();
            MyBitmap = null;
        }

        /// <summary>Frees the pixel memory; HasMemory is false afterwards.</summary>
        public void Release()
        {
            lock (this) Free();
        }

        public void Dispose()
        {
            Release();
            GC.SuppressFinalize(this);
        }

        ~TDDrawImage()
        {
            FreeMemory();
        }
    }
}
