// Stand-in for the author's TDDraw library (owner-drawn UI framework): TDDrawFont, a font with its
// pixel metrics; text is measured with System.Drawing the same way TDDrawSurface draws it.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Text;

namespace TDDraw
{
    public class TDDrawFont
    {
        private readonly Font MyFont;
        private int MyHeight = -1, MyAscent = -1, MyAveCharWidth = -1, MyMaxCharWidth = -1, MyDrawOffset = -1;
        private readonly Dictionary<char, int> MyEndWidths = new Dictionary<char, int>();

        // Measuring and drawing share this format, so widths and drawn text agree
        internal static readonly StringFormat Format = MakeFormat();
        private static readonly object MySync = new object();
        private static readonly Bitmap MyMeasureBitmap = new Bitmap(1, 1, PixelFormat.Format32bppArgb);
        private static readonly Graphics MyMeasure = MakeMeasure();

        private static TDDrawFont MyMenuFont = MakeBaseFont(1);
        private static TDDrawFont MyDefaultFont = MakeBaseFont(1);

        private static StringFormat MakeFormat()
        {
            StringFormat Result = (StringFormat)StringFormat.GenericTypographic.Clone();
            Result.FormatFlags |= StringFormatFlags.MeasureTrailingSpaces | StringFormatFlags.NoWrap;
            return Result;
        }

        private static Graphics MakeMeasure()
        {
            Graphics Result = Graphics.FromImage(MyMeasureBitmap);
            Result.TextRenderingHint = TextRenderingHint.AntiAlias;
            return Result;
        }

        // The menu font of Windows (Segoe UI 9 pt = 12 pixels) scaled by Factor
        private static TDDrawFont MakeBaseFont(float Factor)
        {
            return new TDDrawFont(FontFamily.GenericSansSerif, 12 * Factor, FontStyle.Regular, GraphicsUnit.Pixel);
        }

        public TDDrawFont(Font Font)
        {
            MyFont = Font;
        }

        /// <summary>A regular font of Size pixels.</summary>
        public TDDrawFont(FontFamily Family, float Size) : this(Family, Size, FontStyle.Regular, GraphicsUnit.Pixel)
        {
        }

        public TDDrawFont(FontFamily Family, float Size, GraphicsUnit Unit) : this(Family, Size, FontStyle.Regular, Unit)
        {
        }

        public TDDrawFont(FontFamily Family, float Size, FontStyle Style, GraphicsUnit Unit)
        {
            MyFont = new Font(Family, Size, Style, Unit);
        }

        public TDDrawFont(string Name, float Size, FontStyle Style, GraphicsUnit Unit)
        {
            MyFont = new Font(Name, Size, Style, Unit);
        }

        /// <summary>The font of menus and most controls.</summary>
        public static TDDrawFont MenuFont { get { return MyMenuFont; } }

        /// <summary>The default text font.</summary>
        public static TDDrawFont DefaultFont { get { return MyDefaultFont; } }

        /// <summary>Makes the menu font again for the display zoom Factor.</summary>
        public static void UpdateMenuFont(float Factor)
        {
            MyMenuFont = MakeBaseFont(Factor);
        }

        public static void UpdateDefaultFont(float Factor)
        {
            MyDefaultFont = MakeBaseFont(Factor);
        }

        public Font InternalFont { get { return MyFont; } }
        public FontFamily Family { get { return MyFont.FontFamily; } }
        public string Name { get { return MyFont.Name; } }
        public float Size { get { return MyFont.Size; } }
        public FontStyle Style { get { return MyFont.Style; } }
        public bool Italic { get { return MyFont.Italic; } }

        /// <summary>A key equal for fonts of the same name, size, style and unit.</summary>
        public string EqualString
        {
            get { return MyFont.Name + "|" + MyFont.Size.ToString(System.Globalization.CultureInfo.InvariantCulture) + "|" + (int)MyFont.Style + "|" + (int)MyFont.Unit; }
        }

        /// <summary>Line height in pixels.</summary>
        public int Height
        {
            get
            {
                if (MyHeight < 0)
                    lock (MySync) MyHeight = Math.Max(1, (int)Math.Ceiling(MyFont.GetHeight(MyMeasure)));
                return MyHeight;
            }
        }

        /// <summary>Pixels from the top of the line to the baseline.</summary>
        public int Ascent
        {
            get
            {
                if (MyAscent < 0)
                {
                    FontFamily F = MyFont.FontFamily;
                    MyAscent = (int)Math.Round(PixelSize * F.GetCellAscent(MyFont.Style) / F.GetEmHeight(MyFont.Style));
                }
                return MyAscent;
            }
        }

        /// <summary>
        /// Rows that Graphics.DrawString (libgdiplus, placing lines by Pango's rounded metrics)
        /// puts the baseline below Ascent (a row or two): where the foot of an "H" lands. Text is drawn
        /// that much higher, so that it sits on Ascent and its descenders stay inside Height.
        /// </summary>
        internal int DrawOffset
        {
            get
            {
                if (MyDrawOffset < 0)
                {
                    int Left, Right, Top, Bottom;
                    MyDrawOffset = InkBounds('H', 0, out Left, out Right, out Top, out Bottom, out _) ? Math.Max(0, Bottom + 1) : 0;
                }
                return MyDrawOffset;
            }
        }

        /// <summary>The em size in pixels.</summary>
        internal float PixelSize
        {
            get { lock (MySync) return MyFont.SizeInPoints * MyMeasure.DpiY / 72f; }
        }

        /// <summary>Average width of a character (the Latin letters).</summary>
        public int AveCharWidth
        {
            get
            {
                if (MyAveCharWidth < 0)
                {
                    const string Letters = "abcdefghijklmnopqrstuvwxyzABCDEFGHIJKLMNOPQRSTUVWXYZ";
                    MyAveCharWidth = Math.Max(1, (int)Math.Round(Measure(Letters) / Letters.Length));
                }
                return MyAveCharWidth;
            }
        }

        /// <summary>Width of the widest common character.</summary>
        public int MaxCharWidth
        {
            get
            {
                if (MyMaxCharWidth < 0)
                {
                    int Max = 1;
                    foreach (char C in "WMmw@%")
                        Max = Math.Max(Max, GetCharWidth(C));
                    MyMaxCharWidth = Max;
                }
                return MyMaxCharWidth;
            }
        }

        private float Measure(string Text)
        {
            if (string.IsNullOrEmpty(Text)) return 0;
            lock (MySync) return MyMeasure.MeasureString(Text, MyFont, PointF.Empty, Format).Width;
        }

        /// <summary>Width of the text in pixels.</summary>
        public int GetTextWidth(string Text)
        {
            return (int)Math.Ceiling(Measure(Text));
        }

        /// <summary>Width of the first Count characters of the text.</summary>
        public int GetTextWidth(string Text, int Count)
        {
            if (Text == null || Count <= 0) return 0;
            return GetTextWidth(Count >= Text.Length ? Text : Text.Substring(0, Count));
        }

        /// <summary>Advance of one character.</summary>
        public int GetCharWidth(char Letter)
        {
            return (int)Math.Round(Measure(Letter.ToString()));
        }

        /// <summary>Pixels the last character of the text reaches beyond its advance (italic overhang).</summary>
        public int GetTextEndWidth(string Text)
        {
            if (string.IsNullOrEmpty(Text)) return 0;
            char Last = Text[Text.Length - 1];
            int Result;
            lock (MyEndWidths)
                if (MyEndWidths.TryGetValue(Last, out Result)) return Result;
            int Left, Right;
            Result = InkBounds(Last, out Left, out Right) ? Math.Max(0, Right + 1 - (int)Math.Ceiling(Measure(Last.ToString()))) : 0;
            lock (MyEndWidths) MyEndWidths[Last] = Result;
            return Result;
        }

        /// <summary>
        /// The columns (relative to the pen position) of the first and last inked pixel of the
        /// character; false when it draws nothing.
        /// </summary>
        internal bool InkBounds(char Letter, out int Left, out int Right)
        {
            int Top, Bottom;
            return InkBounds(Letter, 0, out Left, out Right, out Top, out Bottom, out _);
        }

        /// <summary>
        /// Draws the character and finds its inked box (relative to the pen position on the
        /// baseline); Shape receives the character's coverage (alpha) cut to that box.
        /// </summary>
        internal bool InkBounds(char Letter, out int Left, out int Right, out int Top, out int Bottom, out TDDrawImage Shape)
        {
            return InkBounds(Letter, DrawOffset, out Left, out Right, out Top, out Bottom, out Shape);
        }

        // The same, with the character drawn Offset rows higher
        private unsafe bool InkBounds(char Letter, int Offset, out int Left, out int Right, out int Top, out int Bottom, out TDDrawImage Shape)
        {
            Left = Right = Top = Bottom = 0;
            Shape = null;
            int Size = Height;
            int Pad = Size;
            int Width = (int)Math.Ceiling(Measure(Letter.ToString())) + Pad * 2, BoxHeight = Size + Pad * 2;
            using (Bitmap Canvas = new Bitmap(Width, BoxHeight, PixelFormat.Format32bppArgb))
            {
                using (Graphics G = Graphics.FromImage(Canvas))
                {
                    G.TextRenderingHint = TextRenderingHint.AntiAlias;
                    G.DrawString(Letter.ToString(), MyFont, Brushes.White, Pad, Pad - Offset, Format);
                }
                BitmapData Data = Canvas.LockBits(new Rectangle(0, 0, Width, BoxHeight), ImageLockMode.ReadOnly, PixelFormat.Format32bppArgb);
                int MinX = int.MaxValue, MaxX = -1, MinY = int.MaxValue, MaxY = -1;
                for (int Y = 0; Y < BoxHeight; Y++)
                {
                    uint* Row = (uint*)((byte*)Data.Scan0 + Y * Data.Stride);
                    for (int X = 0; X < Width; X++)
                        if ((Row[X] >> 24) != 0)
                        {
                            MinX = Math.Min(MinX, X); MaxX = Math.Max(MaxX, X);
                            MinY = Math.Min(MinY, Y); MaxY = Math.Max(MaxY, Y);
                        }
                }
                if (MaxX >= 0)
                {
                    Shape = new TDDrawImage(MaxX - MinX + 1, MaxY - MinY + 1);
                    uint[] Pixels = new uint[Shape.Width * Shape.Height];
                    for (int Y = MinY; Y <= MaxY; Y++)
                    {
                        uint* Row = (uint*)((byte*)Data.Scan0 + Y * Data.Stride);
                        for (int X = MinX; X <= MaxX; X++)
                            Pixels[(Y - MinY) * Shape.Width + X - MinX] = (Row[X] & 0xFF000000) | 0x00FFFFFF;
                    }
                    Shape.SetPixels(Pixels);
                }
                Canvas.UnlockBits(Data);
                if (MaxX < 0) return false;
                Left = MinX - Pad; Right = MaxX - Pad;
                Top = MinY - Pad - Ascent; Bottom = MaxY - Pad - Ascent;
                return true;
            }
        }
    }
}
