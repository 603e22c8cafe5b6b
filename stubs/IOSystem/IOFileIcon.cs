// Stand-in for the author's IOSystem library (file-system helpers): IOFileIcon, the icon of an icon
// file (.ico, .cur, first frame of .ani) read with System.Drawing.Icon; programs (.exe, .dll) have no
// shell icons on this platform and get the generic application icon.
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;

namespace IOSystem
{
    public class IOFileIcon
    {
        private Bitmap MyBitmap;

        /// <summary>
        /// The size the icon is made at.
        /// </summary>
        public Size Size { get; set; }

        public int Width { get { return MyBitmap == null ? Size.Width : MyBitmap.Width; } }

        public int Height { get { return MyBitmap == null ? Size.Height : MyBitmap.Height; } }

        public bool OpenIconSource(string Path)
        {
            Release();
            if (!File.Exists(Path)) return false;
            try
            {
                using (FileStream Stream = File.OpenRead(Path))
                    return SetIcon(Stream);
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// An animated cursor: the first "icon" chunk of its RIFF "ACON" data.
        /// </summary>
        public bool OpenAniSource(string Path)
        {
            Release();
            if (!File.Exists(Path)) return false;
            try
            {
                byte[] Data = File.ReadAllBytes(Path);
                if (Data.Length < 12 || Encoding.ASCII.GetString(Data, 0, 4) != "RIFF" || Encoding.ASCII.GetString(Data, 8, 4) != "ACON") return false;
                int Position = 12;
                while (Position + 8 <= Data.Length)
                {
                    string Id = Encoding.ASCII.GetString(Data, Position, 4);
                    int Length = BitConverter.ToInt32(Data, Position + 4);
                    if (Length < 0 || Position + 8 + Length > Data.Length) return false;
                    if (Id == "icon")
                    {
                        using (MemoryStream Stream = new MemoryStream(Data, Position + 8, Length))
                            return SetIcon(Stream);
                    }
                    // A LIST chunk is entered (its 4-byte type follows the header); others are skipped
                    // with their padding byte.
                    if (Id == "LIST") Position += 12;
                    else Position += 8 + Length + (Length & 1);
                }
                return false;
            }
            catch (Exception)
            {
                return false;
            }
        }

        public bool OpenExeSource(string Path)
        {
            Release();
            if (!File.Exists(Path)) return false;
            try
            {
                SetBitmap(SystemIcons.Application.ToBitmap());
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        private bool SetIcon(Stream Stream)
        {
            Size Wanted = Size.Width > 0 && Size.Height > 0 ? Size : new Size(32, 32);
            using (Icon Icon = new Icon(Stream, Wanted))
                SetBitmap(Icon.ToBitmap());
            return true;
        }

        // Scales the image into Size (aspect kept, centred) as 32-bit ARGB.
        private void SetBitmap(Bitmap Source)
        {
            using (Source)
            {
                int TargetWidth = Size.Width > 0 ? Size.Width : Source.Width;
                int TargetHeight = Size.Height > 0 ? Size.Height : Source.Height;
                Bitmap Result = new Bitmap(TargetWidth, TargetHeight, PixelFormat.Format32bppArgb);
                using (Graphics Graphics = Graphics.FromImage(Result))
                {
                    Graphics.Clear(Color.Transparent);
                    Graphics.InterpolationMode = InterpolationMode.HighQualityBicubic;
                    double Factor = Math.Min((double)TargetWidth / Source.Width, (double)TargetHeight / Source.Height);
                    int DrawWidth = Math.Max(1, (int)(Source.Width * Factor));
                    int DrawHeight = Math.Max(1, (int)(Source.Height * Factor));
                    Graphics.DrawImage(Source, (TargetWidth - DrawWidth) / 2, (TargetHeight - DrawHeight) / 2, DrawWidth, DrawHeight);
                }
                MyBitmap = Result;
            }
        }

        /// <summary>
        /// Writes the icon as 32-bit ARGB pixels, rows top-down, Width * 4 bytes per row, into Memory
        /// (an IntPtr to such pixels, or a byte[], int[] or uint[] array).
        /// </summary>
        public bool MakeImage(object Memory, int Width, int Height)
        {
            if (MyBitmap == null || Memory == null || Width <= 0 || Height <= 0) return false;
            int[] Pixels = new int[Width * Height];
            using (Bitmap Frame = new Bitmap(Width, Height, PixelFormat.Format32bppArgb))
            {
                using (Graphics Graphics = Graphics.FromImage(Frame))
                {
                    Graphics.Clear(Color.Transparent);
                    Graphics.InterpolationMode = InterpolationMode.HighQualityBicubic;
                    Graphics.DrawImage(MyBitmap, 0, 0, Width, Height);
                }
                BitmapData Data = Frame.LockBits(new Rectangle(0, 0, Width, Height), ImageLockMode.ReadOnly, PixelFormat.Format32bppArgb);
                try
                {
                    for (int Y = 0; Y < Height; Y++)
                        Marshal.Copy(Data.Scan0 + Y * Data.Stride, Pixels, Y * Width, Width);
                }
                finally
                {
                    Frame.UnlockBits(Data);
                }
            }
            if (Memory is IntPtr)
            {
                if ((IntPtr)Memory == IntPtr.Zero) return false;
                Marshal.Copy(Pixels, 0, (IntPtr)Memory, Pixels.Length);
            }
            else if (Memory is int[])
            {
                int[] Target = (int[])Memory;
                Array.Copy(Pixels, Target, Math.Min(Pixels.Length, Target.Length));
            }
            else if (Memory is uint[] || Memory is byte[])
            {
                Array Target = (Array)Memory;
                Buffer.BlockCopy(Pixels, 0, Target, 0, Math.Min(Pixels.Length * 4, Buffer.ByteLength(Target)));
            }
            else
            {
                return false;
            }
            return true;
        }

        public void Release()
        {
            if (MyBitmap != null) MyBitmap.Dispose();
            MyBitmap = null;
        }
    }
}
