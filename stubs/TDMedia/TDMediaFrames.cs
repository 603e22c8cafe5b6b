// Stand-in for the author's TDMedia library (media players, thumbnails, file reading, downloads):
// the shared inner workings: reading sources, drawing into 32-bit ARGB pixel memory, the play clock,
// decoding picture frames (GIF and other pictures through System.Drawing, ICO/CUR/ANI by hand), and
// the bases of the players (the clock's controls, the picture frames).
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.IO;
using System.Runtime.InteropServices;
using TDDraw;

namespace TDMedia
{
    /// <summary>Bytes of the three kinds of source the players and makers open.</summary>
    internal static class TDMediaData
    {
        internal static byte[] FromFile(string FilePath)
        {
            try
            {
                return File.ReadAllBytes(FilePath);
            }
            catch (Exception)
            {
                return null;
            }
        }

        internal static byte[] FromMemory(TDDownloadMemory Memory)
        {
            return Memory == null ? null : Memory.GetBytes();
        }

        internal static byte[] FromPointer(TDMemoryPointer Pointer)
        {
            return Pointer == null ? null : Pointer.Data;
        }

        /// <summary>Count bytes of a stream at Offset, or null when they are not all there.</summary>
        internal static byte[] ReadAt(Stream Stream, long Offset, int Count)
        {
            if (Offset < 0 || Offset + Count > Stream.Length) return null;
            byte[] Result = new byte[Count];
            Stream.Position = Offset;
            int Done = 0;
            while (Done < Count)
            {
                int Read = Stream.Read(Result, Done, Count - Done);
                if (Read <= 0) return null;
                Done += Read;
            }
            return Result;
        }

        internal static int Int16(byte[] Data, int Offset)
        {
            return Data[Offset] | (Data[Offset + 1] << 8);
        }

        internal static int Int32(byte[] Data, int Offset)
        {
            return Data[Offset] | (Data[Offset + 1] << 8) | (Data[Offset + 2] << 16) | (Data[Offset + 3] << 24);
        }

        internal static bool StartsWith(byte[] Data, int Offset, string Text)
        {
            if (Data == null || Offset + Text.Length > Data.Length) return false;
            for (int Index = 0; Index < Text.Length; Index++)
                if (Data[Offset + Index] != (byte)Text[Index]) return false;
            return true;
        }
    }

    /// <summary>
    /// Drawing into the pixel memory of a TDDrawImage (32-bit ARGB, rows of Width * 4 bytes). A
    /// Bitmap made on that memory does not write through under libgdiplus, so the pixels are
    /// copied into a bitmap, drawn on and copied back.
    /// </summary>
    internal static class TDMediaDraw
    {
        /// <summary>A bitmap holding a copy of the pixel memory.</summary>
        internal static Bitmap FromMemory(IntPtr Memory, int Width, int Height)
        {
            Bitmap Result = new Bitmap(Width, Height, PixelFormat.Format32bppArgb);
            BitmapData Data = Result.LockBits(new Rectangle(0, 0, Width, Height), ImageLockMode.WriteOnly, PixelFormat.Format32bppArgb);
            CopyRows(Memory, Width * 4, Data.Scan0, Data.Stride, Width * 4, Height);
            Result.UnlockBits(Data);
            return Result;
        }

        private static void ToMemory(Bitmap Bitmap, IntPtr Memory)
        {
            BitmapData Data = Bitmap.LockBits(new Rectangle(0, 0, Bitmap.Width, Bitmap.Height), ImageLockMode.ReadOnly, PixelFormat.Format32bppArgb);
            CopyRows(Data.Scan0, Data.Stride, Memory, Bitmap.Width * 4, Bitmap.Width * 4, Bitmap.Height);
            Bitmap.UnlockBits(Data);
        }

        private static unsafe void CopyRows(IntPtr Source, int SourceStride, IntPtr Target, int TargetStride, int RowBytes, int Rows)
        {
            for (int Row = 0; Row < Rows; Row++)
                Buffer.MemoryCopy((byte*)Source + (long)Row * SourceStride, (byte*)Target + (long)Row * TargetStride, RowBytes, RowBytes);
        }

        /// <summary>
        /// Fills DestRect with BackColor (null: keeps what is there) and draws SourceRect of Source
        /// over it; Source may be null (a blank frame).
        /// </summary>
        internal static bool Draw(IntPtr Memory, int Width, int Height, Bitmap Source, RectangleF DestRect, RectangleF SourceRect, uint? BackColor, bool Quality)
        {
            if (Memory == IntPtr.Zero || Width < 1 || Height < 1) return false;
            try
            {
                using (Bitmap Target = FromMemory(Memory, Width, Height))
                {
                    using (Graphics Graphics = Graphics.FromImage(Target))
                    {
                        if (BackColor.HasValue)
                        {
                            Graphics.CompositingMode = CompositingMode.SourceCopy;
                            using (SolidBrush Brush = new SolidBrush(Color.FromArgb(unchecked((int)BackColor.Value))))
                                Graphics.FillRectangle(Brush, DestRect);
                        }
                        if (Source != null)
                        {
                            Graphics.CompositingMode = CompositingMode.SourceOver;
                            Graphics.InterpolationMode = Quality ? InterpolationMode.HighQualityBicubic : InterpolationMode.Bilinear;
                            Graphics.PixelOffsetMode = PixelOffsetMode.Half;
                            Graphics.DrawImage(Source, DestRect, SourceRect, GraphicsUnit.Pixel);
                        }
                    }
                    ToMemory(Target, Memory);
                }
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>The largest rectangle of the source's aspect ratio centred in Box.</summary>
        internal static RectangleF Fit(int SourceWidth, int SourceHeight, RectangleF Box)
        {
            if (SourceWidth < 1 || SourceHeight < 1) return Box;
            float Scale = Math.Min(Box.Width / SourceWidth, Box.Height / SourceHeight);
            float FitWidth = SourceWidth * Scale;
            float FitHeight = SourceHeight * Scale;
            return new RectangleF(Box.X + (Box.Width - FitWidth) / 2, Box.Y + (Box.Height - FitHeight) / 2, FitWidth, FitHeight);
        }

        /// <summary>A Format32bppArgb copy of a picture at its pixel size.</summary>
        internal static Bitmap ToArgb(Image Image)
        {
            Bitmap Result = new Bitmap(Image.Width, Image.Height, PixelFormat.Format32bppArgb);
            using (Graphics Graphics = Graphics.FromImage(Result))
            {
                Graphics.CompositingMode = CompositingMode.SourceCopy;
                Graphics.DrawImage(Image, new Rectangle(0, 0, Image.Width, Image.Height));
            }
            return Result;
        }

        /// <summary>Decodes a picture file's bytes (any format System.Drawing reads), or null.</summary>
        internal static Bitmap Decode(byte[] Data)
        {
            if (Data == null) return null;
            try
            {
                using (MemoryStream Stream = new MemoryStream(Data))
                using (Image Image = Image.FromStream(Stream))
                    return ToArgb(Image);
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>True when some pixel is not fully opaque.</summary>
        internal static bool HasAlpha(Bitmap Bitmap)
        {
            BitmapData Data = Bitmap.LockBits(new Rectangle(0, 0, Bitmap.Width, Bitmap.Height), ImageLockMode.ReadOnly, PixelFormat.Format32bppArgb);
            try
            {
                int[] Row = new int[Bitmap.Width];
                for (int Y = 0; Y < Bitmap.Height; Y++)
                {
                    Marshal.Copy(Data.Scan0 + Y * Data.Stride, Row, 0, Row.Length);
                    foreach (int Pixel in Row)
                        if ((uint)Pixel < 0xFF000000) return true;
                }
                return false;
            }
            finally
            {
                Bitmap.UnlockBits(Data);
            }
        }

        internal static Bitmap FromPixels(int[] Pixels, int Width, int Height)
        {
            Bitmap Result = new Bitmap(Width, Height, PixelFormat.Format32bppArgb);
            BitmapData Data = Result.LockBits(new Rectangle(0, 0, Width, Height), ImageLockMode.WriteOnly, PixelFormat.Format32bppArgb);
            for (int Y = 0; Y < Height; Y++)
                Marshal.Copy(Pixels, Y * Width, Data.Scan0 + Y * Data.Stride, Width);
            Result.UnlockBits(Data);
            return Result;
        }
    }

    /// <summary>
    /// The play clock of every player: a position in 100 ns ticks that runs in real time while
    /// playing, wraps when repeating and stops at Duration otherwise.
    /// </summary>
    internal class TDMediaClock
    {
        private readonly Stopwatch MyWatch = new Stopwatch();
        private long MyBase;

        internal long Duration;
        internal bool Repeat;
        internal TDPlayerState State = TDPlayerState.Close;

        internal void Open(long Duration)
        {
            this.Duration = Duration;
            MyBase = 0;
            MyWatch.Reset();
            State = TDPlayerState.Stop;
        }

        internal void Close()
        {
            Open(0);
            State = TDPlayerState.Close;
        }

        private long RawPosition
        {
            get { return State == TDPlayerState.Play ? MyBase + MyWatch.Elapsed.Ticks : MyBase; }
        }

        internal long Position
        {
            get
            {
                long Position = RawPosition;
                if (Duration <= 0) return 0;
                if (Position < Duration) return Position;
                return Repeat ? Position % Duration : Duration;
            }
            set
            {
                MyBase = Math.Max(0, Math.Min(value, Duration));
                if (State == TDPlayerState.Play) MyWatch.Restart();
            }
        }

        /// <summary>True once a play without repeat has run past the end.</summary>
        internal bool AtEnd
        {
            get { return State == TDPlayerState.Play && !Repeat && RawPosition >= Duration; }
        }

        internal void Play()
        {
            if (State == TDPlayerState.Close) return;
            if (MyBase >= Duration) MyBase = 0;
            State = TDPlayerState.Play;
            MyWatch.Restart();
        }

        internal void Pause()
        {
            if (State == TDPlayerState.Close) return;
            MyBase = Position;
            MyWatch.Reset();
            State = TDPlayerState.Pause;
        }

        internal void Stop()
        {
            if (State == TDPlayerState.Close) return;
            MyBase = 0;
            MyWatch.Reset();
            State = TDPlayerState.Stop;
        }

        /// <summary>Once a play without repeat has run past the end: stops there (the position stays at the end) and gives true.</summary>
        internal bool Finish()
        {
            if (!AtEnd) return false;
            MyBase = Duration;
            MyWatch.Reset();
            State = TDPlayerState.Stop;
            return true;
        }
    }

    /// <summary>Pictures of an animation with the time each one is shown.</summary>
    internal class TDMediaFrameList
    {
        // Frames of a GIF that ask for less than 20 ms are shown 100 ms, as web browsers do.
        private const int MinDelay = 20;
        private const int ShortDelay = 100;
        private const int PropertyTagFrameDelay = 0x5100;

        internal readonly List<Bitmap> Frames = new List<Bitmap>();
        internal readonly List<int> Delays = new List<int>();

        /// <summary>All frames of a picture file (the time frames of a GIF), or null when it does not decode.</summary>
        internal static TDMediaFrameList FromImage(byte[] Data)
        {
            if (Data == null) return null;
            try
            {
                using (MemoryStream Stream = new MemoryStream(Data))
                using (Image Image = Image.FromStream(Stream))
                {
                    TDMediaFrameList Result = new TDMediaFrameList();
                    bool HasTime = Array.IndexOf(Image.FrameDimensionsList, FrameDimension.Time.Guid) >= 0;
                    int Count = HasTime ? Image.GetFrameCount(FrameDimension.Time) : 1;
                    bool HasDelay = Array.IndexOf(Image.PropertyIdList, PropertyTagFrameDelay) >= 0;
                    for (int Index = 0; Index < Count; Index++)
                    {
                        if (HasTime) Image.SelectActiveFrame(FrameDimension.Time, Index);
                        Result.Frames.Add(TDMediaDraw.ToArgb(Image));
                        // GDI+ lists the delays of all frames (1/100 s each); libgdiplus gives the active frame's.
                        int Delay = 0;
                        byte[] DelayBytes = HasDelay ? Image.GetPropertyItem(PropertyTagFrameDelay).Value : null;
                        if (DelayBytes != null && DelayBytes.Length >= Count * 4)
                            Delay = TDMediaData.Int32(DelayBytes, Index * 4) * 10;
                        else if (DelayBytes != null && DelayBytes.Length >= 4)
                            Delay = TDMediaData.Int32(DelayBytes, 0) * 10;
                        Result.Delays.Add(Delay < MinDelay ? ShortDelay : Delay);
                    }
                    return Result;
                }
            }
            catch (Exception)
            {
                return null;
            }
        }
    }

    /// <summary>
    /// An icon, cursor or animated cursor (ANI) file: a list of frames, each holding the pictures of
    /// one ICO/CUR (one per size), and the time each frame is shown.
    /// </summary>
    internal class TDMediaIcon
    {
        // An icon without timing shows each picture one second.
        internal const int StillDelay = 1000;

        internal readonly List<List<Bitmap>> Frames = new List<List<Bitmap>>();
        internal readonly List<int> Delays = new List<int>();
        internal bool IsCursor;
        internal bool IsAnimated;

        internal static bool IsIconHeader(byte[] Data, int Offset)
        {
            return Data != null && Data.Length >= Offset + 6 && TDMediaData.Int16(Data, Offset) == 0 &&
                (TDMediaData.Int16(Data, Offset + 2) == 1 || TDMediaData.Int16(Data, Offset + 2) == 2) && TDMediaData.Int16(Data, Offset + 4) > 0;
        }

        internal static bool IsAniHeader(byte[] Data)
        {
            return TDMediaData.StartsWith(Data, 0, "RIFF") && TDMediaData.StartsWith(Data, 8, "ACON");
        }

        /// <summary>Reads an ICO, CUR or ANI file, or returns null.</summary>
        internal static TDMediaIcon Load(byte[] Data)
        {
            try
            {
                TDMediaIcon Result = new TDMediaIcon();
                if (IsIconHeader(Data, 0))
                {
                    Result.IsCursor = TDMediaData.Int16(Data, 2) == 2;
                    Result.Frames.Add(ReadIcon(Data, 0, Data.Length));
                    Result.Delays.Add(StillDelay);
                }
                else if (IsAniHeader(Data))
                {
                    Result.IsAnimated = true;
                    Result.ReadAni(Data);
                }
                if (Result.Frames.Count == 0 || Result.Frames[0].Count == 0) return null;
                return Result;
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>The largest picture of a frame.</summary>
        internal static Bitmap Largest(List<Bitmap> Pictures)
        {
            Bitmap Result = null;
            foreach (Bitmap Picture in Pictures)
                if (Result == null || Picture.Width * Picture.Height > Result.Width * Result.Height) Result = Picture;
            return Result;
        }

        internal void Dispose()
        {
            foreach (List<Bitmap> Frame in Frames)
                foreach (Bitmap Picture in Frame) Picture.Dispose();
            Frames.Clear();
            Delays.Clear();
        }

        /// <summary>The pictures of the ICO/CUR that starts at Offset.</summary>
        private static List<Bitmap> ReadIcon(byte[] Data, int Offset, int Length)
        {
            List<Bitmap> Result = new List<Bitmap>();
            int Count = TDMediaData.Int16(Data, Offset + 4);
            for (int Index = 0; Index < Count; Index++)
            {
                int Entry = Offset + 6 + Index * 16;
                int Size = TDMediaData.Int32(Data, Entry + 8);
                int Start = Offset + TDMediaData.Int32(Data, Entry + 12);
                if (Start < Offset || Start + Size > Offset + Length || Size <= 0) continue;
                Bitmap Picture;
                if (TDMediaData.StartsWith(Data, Start, "\x89PNG"))
                {
                    byte[] Png = new byte[Size];
                    Buffer.BlockCopy(Data, Start, Png, 0, Size);
                    Picture = TDMediaDraw.Decode(Png);
                }
                else
                    Picture = ReadDib(Data, Start, Start + Size);
                if (Picture != null) Result.Add(Picture);
            }
            return Result;
        }

        /// <summary>An icon picture stored as a DIB: colour bitmap (1 to 32 bits) and AND mask, both bottom-up.</summary>
        private static Bitmap ReadDib(byte[] Data, int Start, int End)
        {
            int HeaderSize = TDMediaData.Int32(Data, Start);
            int Width = TDMediaData.Int32(Data, Start + 4);
            int Height = TDMediaData.Int32(Data, Start + 8) / 2;
            int Bits = TDMediaData.Int16(Data, Start + 14);
            int ColorsUsed = TDMediaData.Int32(Data, Start + 32);
            if (Width < 1 || Height < 1 || Array.IndexOf(new[] { 1, 4, 8, 16, 24, 32 }, Bits) < 0) return null;
            int Colors = Bits <= 8 ? (ColorsUsed != 0 ? ColorsUsed : 1 << Bits) : 0;
            int Palette = Start + HeaderSize;
            int Xor = Palette + Colors * 4;
            int XorStride = (Width * Bits + 31) / 32 * 4;
            int And = Xor + XorStride * Height;
            int AndStride = (Width + 31) / 32 * 4;
            if (And > End) return null;
            bool UseMask = And + AndStride * Height <= End;
            int[] Pixels = new int[Width * Height];
            bool AnyAlpha = false;
            for (int Y = 0; Y < Height; Y++)
            {
                int Row = Xor + (Height - 1 - Y) * XorStride;
                for (int X = 0; X < Width; X++)
                {
                    int Pixel;
                    switch (Bits)
                    {
                        case 32:
                            Pixel = TDMediaData.Int32(Data, Row + X * 4);
                            if ((Pixel >> 24) != 0) AnyAlpha = true;
                            break;
                        case 24:
                            Pixel = Data[Row + X * 3] | (Data[Row + X * 3 + 1] << 8) | (Data[Row + X * 3 + 2] << 16);
                            break;
                        case 16:
                            int Word = TDMediaData.Int16(Data, Row + X * 2);
                            Pixel = ((Word & 0x1F) << 3) | (((Word >> 5) & 0x1F) << 11) | (((Word >> 10) & 0x1F) << 19);
                            break;
                        default:
                            int BitOffset = X * Bits;
                            int ColorIndex = (Data[Row + BitOffset / 8] >> (8 - Bits - BitOffset % 8)) & ((1 << Bits) - 1);
                            Pixel = TDMediaData.Int32(Data, Palette + ColorIndex * 4);
                            break;
                    }
                    Pixels[Y * Width + X] = Pixel & 0x00FFFFFF | (Bits == 32 ? Pixel & unchecked((int)0xFF000000) : 0);
                }
            }
            if (!AnyAlpha)
            {
                for (int Y = 0; Y < Height; Y++)
                {
                    int Row = And + (Height - 1 - Y) * AndStride;
                    for (int X = 0; X < Width; X++)
                    {
                        bool Transparent = UseMask && ((Data[Row + X / 8] >> (7 - X % 8)) & 1) != 0;
                        Pixels[Y * Width + X] = Transparent ? 0 : Pixels[Y * Width + X] | unchecked((int)0xFF000000);
                    }
                }
            }
            return TDMediaDraw.FromPixels(Pixels, Width, Height);
        }

        /// <summary>
        /// RIFF ACON: 'anih' (frame count, default rate in 1/60 s), optional 'rate' and 'seq '
        /// lists, and a LIST 'fram' of 'icon' chunks (ICO/CUR files).
        /// </summary>
        private void ReadAni(byte[] Data)
        {
            List<List<Bitmap>> Icons = new List<List<Bitmap>>();
            int[] Rates = null;
            int[] Sequence = null;
            int DefaultRate = 10;
            int Position = 12;
            while (Position + 8 <= Data.Length)
            {
                int Size = TDMediaData.Int32(Data, Position + 4);
                int Body = Position + 8;
                if (Size < 0 || Body + Size > Data.Length) break;
                if (TDMediaData.StartsWith(Data, Position, "anih") && Size >= 36)
                {
                    if (TDMediaData.Int32(Data, Body + 28) > 0) DefaultRate = TDMediaData.Int32(Data, Body + 28);
                }
                else if (TDMediaData.StartsWith(Data, Position, "rate"))
                    Rates = ReadInts(Data, Body, Size);
                else if (TDMediaData.StartsWith(Data, Position, "seq "))
                    Sequence = ReadInts(Data, Body, Size);
                else if (TDMediaData.StartsWith(Data, Position, "LIST") && TDMediaData.StartsWith(Data, Body, "fram"))
                {
                    for (int Chunk = Body + 4; Chunk + 8 <= Body + Size;)
                    {
                        int ChunkSize = TDMediaData.Int32(Data, Chunk + 4);
                        if (TDMediaData.StartsWith(Data, Chunk, "icon") && IsIconHeader(Data, Chunk + 8))
                        {
                            IsCursor = TDMediaData.Int16(Data, Chunk + 10) == 2;
                            Icons.Add(ReadIcon(Data, Chunk + 8, ChunkSize));
                        }
                        Chunk += 8 + ChunkSize + (ChunkSize & 1);
                    }
                }
                Position = Body + Size + (Size & 1);
            }
            int Steps = Sequence != null ? Sequence.Length : Icons.Count;
            for (int Step = 0; Step < Steps; Step++)
            {
                int Icon = Sequence != null ? Sequence[Step] : Step;
                if (Icon < 0 || Icon >= Icons.Count || Icons[Icon].Count == 0) continue;
                // A sequence may show one icon several times; each step gets its own copies.
                List<Bitmap> Frame = new List<Bitmap>();
                foreach (Bitmap Picture in Icons[Icon]) Frame.Add(new Bitmap(Picture));
                Frames.Add(Frame);
                int Rate = Rates != null && Step < Rates.Length ? Rates[Step] : DefaultRate;
                Delays.Add(Math.Max(1, Rate) * 1000 / 60);
            }
            foreach (List<Bitmap> Icon in Icons)
                foreach (Bitmap Picture in Icon) Picture.Dispose();
        }

        private static int[] ReadInts(byte[] Data, int Start, int Size)
        {
            int[] Result = new int[Size / 4];
            for (int Index = 0; Index < Result.Length; Index++) Result[Index] = TDMediaData.Int32(Data, Start + Index * 4);
            return Result;
        }
    }

    /// <summary>
    /// Base of every player: the play clock (a position in 100 ns ticks) and its controls.
    /// </summary>
    public abstract class TDMediaPlayer
    {
        internal readonly TDMediaClock MyClock = new TDMediaClock();

        public TDPlayerState State
        {
            get { return MyClock.State; }
        }

        /// <summary>True while a source is open.</summary>
        public bool HasHandle
        {
            get { return MyClock.State != TDPlayerState.Close; }
        }

        public long Duration
        {
            get { return MyClock.Duration; }
        }

        public virtual long Position
        {
            get { return MyClock.Position; }
            set { MyClock.Position = value; }
        }

        public bool Repeat
        {
            get { return MyClock.Repeat; }
            set { MyClock.Repeat = value; }
        }

        public void Play()
        {
            MyClock.Play();
        }

        public void Pause()
        {
            MyClock.Pause();
        }

        public virtual void Stop()
        {
            MyClock.Stop();
        }
    }

    /// <summary>
    /// Base of the picture players (GIF, animation, icon, symbol, picture animation): a list of
    /// frames shown one after another on the play clock; a frame is due for drawing when the clock
    /// moved to another frame or a redraw was asked for.
    /// </summary>
    public abstract class TDMediaFramePlayer : TDMediaPlayer
    {
        internal readonly List<Bitmap> MyFrames = new List<Bitmap>();
        internal readonly List<long> MyStarts = new List<long>();
        internal uint MyBackColor;
        internal int MyDrawnIndex = -1;
        internal bool MyUpdateImage;

        /// <summary>Colour under the frames (0 keeps them transparent).</summary>
        public uint BackColor
        {
            get { return MyBackColor; }
            set { MyBackColor = value; }
        }

        public int FrameCount
        {
            get { return MyFrames.Count; }
        }

        /// <summary>Size of the frame shown now.</summary>
        public Size Size
        {
            get { return MyFrames.Count == 0 ? Size.Empty : MyFrames[FrameIndex].Size; }
        }

        public int Width
        {
            get { return Size.Width; }
        }

        public int Height
        {
            get { return Size.Height; }
        }

        /// <summary>MediaFrame: a frame is due; End: the end was reached (once); Failure: nothing is open; Success: nothing to do.</summary>
        public TDFrameState MakeFrame()
        {
            if (MyFrames.Count == 0) return TDFrameState.Failure;
            if (MyClock.Finish()) return TDFrameState.End;
            return HasFrameDue ? TDFrameState.MediaFrame : TDFrameState.Success;
        }

        public virtual void Release()
        {
            ClearFrames();
            MyClock.Close();
        }

        private void ClearFrames()
        {
            foreach (Bitmap Frame in MyFrames) Frame.Dispose();
            MyFrames.Clear();
            MyStarts.Clear();
            MyDrawnIndex = -1;
        }

        /// <summary>Takes over the frames and their times in milliseconds.</summary>
        internal bool Open(List<Bitmap> Frames, List<int> Delays)
        {
            ClearFrames();
            MyClock.Close();
            if (Frames == null || Frames.Count == 0) return false;
            long Start = 0;
            for (int Index = 0; Index < Frames.Count; Index++)
            {
                MyFrames.Add(Frames[Index]);
                MyStarts.Add(Start);
                Start += Delays[Index] * TimeSpan.TicksPerMillisecond;
            }
            MyClock.Open(Start);
            return true;
        }

        internal virtual bool Open(TDMediaFrameList List)
        {
            return List != null && Open(List.Frames, List.Delays);
        }

        /// <summary>Index of the frame at the clock's position.</summary>
        internal int FrameIndex
        {
            get
            {
                long Position = MyClock.Position;
                int Index = MyStarts.BinarySearch(Position);
                if (Index < 0) Index = ~Index - 1;
                return Math.Max(0, Math.Min(Index, MyFrames.Count - 1));
            }
            set
            {
                if (MyFrames.Count > 0) MyClock.Position = MyStarts[Math.Max(0, Math.Min(value, MyFrames.Count - 1))];
            }
        }

        private bool HasFrameDue
        {
            get { return MyFrames.Count > 0 && (MyUpdateImage || FrameIndex != MyDrawnIndex || MyClock.AtEnd); }
        }

        /// <summary>Waits up to MilliSeconds for the next frame; true when one is due.</summary>
        internal bool WaitFrame(int MilliSeconds)
        {
            if (HasFrameDue) return true;
            long Wait = MilliSeconds;
            if (MyClock.State == TDPlayerState.Play)
            {
                int Next = FrameIndex + 1;
                long NextStart = Next < MyStarts.Count ? MyStarts[Next] : MyClock.Duration;
                Wait = Math.Min(Wait, (NextStart - MyClock.Position) / TimeSpan.TicksPerMillisecond + 1);
            }
            if (Wait > 0) System.Threading.Thread.Sleep((int)Wait);
            return HasFrameDue;
        }

        /// <summary>Draws the frame due now into pixel memory and marks it drawn.</summary>
        internal bool DrawFrame(IntPtr Memory, int Width, int Height, RectangleF DestRect, RectangleF SourceRect, uint BackColor, bool Quality)
        {
            if (MyFrames.Count == 0) return false;
            int Index = FrameIndex;
            MyDrawnIndex = Index;
            MyUpdateImage = false;
            return TDMediaDraw.Draw(Memory, Width, Height, MyFrames[Index], DestRect, SourceRect, BackColor, Quality);
        }

        /// <summary>Copies the frame due now over a whole image of its own size.</summary>
        internal void DrawWhole(IntPtr Memory, int Width, int Height)
        {
            if (MyFrames.Count == 0) return;
            Bitmap Frame = MyFrames[FrameIndex];
            DrawFrame(Memory, Width, Height, new RectangleF(0, 0, Width, Height), new RectangleF(0, 0, Frame.Width, Frame.Height), MyBackColor, true);
        }
    }
}
