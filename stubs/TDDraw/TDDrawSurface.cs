// Stand-in for the author's TDDraw library (owner-drawn UI framework): TDDrawSurface, the drawing
// primitives on a TDDrawImage (pixel work through LockBits, text and quality scaling through
// System.Drawing) and the static colour helpers.
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Drawing.Text;
using System.Threading;

namespace TDDraw
{
    /// <summary>
    /// A colour split into its channels (0..255 each) for computing gradients.
    /// </summary>
    public struct TDDrawColorS
    {
        public double A, R, G, B;

        public TDDrawColorS(uint Color)
        {
            A = Color >> 24;
            R = (Color >> 16) & 0xFF;
            G = (Color >> 8) & 0xFF;
            B = Color & 0xFF;
        }

        /// <summary>The colour between this one (Factor 0) and End (Factor 1).</summary>
        public uint Mix(TDDrawColorS End, double Factor)
        {
            return TDDrawSurface.MakeColor(A + (End.A - A) * Factor, R + (End.R - R) * Factor, G + (End.G - G) * Factor, B + (End.B - B) * Factor);
        }
    }

    /// <summary>
    /// The locked pixels of a rectangle of an image (rows of Stride pixels); Left/Top is the
    /// offset of the locked part inside the rectangle that was asked for.
    /// </summary>
    internal unsafe sealed class TDPixelArea : IDisposable
    {
        public uint* Pixels;
        public int Stride, Width, Height, Left, Top;
        private readonly TDDrawImage MyImage;

        public TDPixelArea(TDDrawImage Image, Rectangle Area, int Left, int Top)
        {
            MyImage = Image;
            Monitor.Enter(Image);
            Pixels = Image.PixelsForWrite(Area.X, Area.Y);
            Stride = Image.Width;
            Width = Area.Width;
            Height = Area.Height;
            this.Left = Left;
            this.Top = Top;
        }

        public uint* Row(int Y) { return Pixels + (long)Y * Stride; }

        public void Dispose()
        {
            Monitor.Exit(MyImage);
        }
    }

    public class TDDrawSurface
    {
        private TDDrawImage MyImage;
        private TDDrawDevice MyDevice;
        // Surface coordinates (0, 0) are at MyOrigin of the image
        private Point MyOrigin;
        // Drawing is confined to MyClip (image coordinates) when MyUseClip is set
        private Rectangle MyClip;
        private bool MyUseClip;

        public TDDrawSurface()
        {
        }

        public TDDrawSurface(TDDrawImage Image)
        {
            SetClip(Image);
        }

        // ------------------------------------------------------------------ target and clip

        /// <summary>Draws on the whole image.</summary>
        public void SetClip(TDDrawImage Image)
        {
            MyImage = Image;
            MyDevice = null;
            MyOrigin = Point.Empty;
            MyUseClip = false;
        }

        /// <summary>Draws on the part (X, Y, Width, Height) of the image; (0, 0) is its top left.</summary>
        public void SetClip(TDDrawImage Image, int X, int Y, int Width, int Height)
        {
            MyImage = Image;
            MyDevice = null;
            SetView(new Point(X, Y), new Rectangle(X, Y, Width, Height));
        }

        /// <summary>Draws on the part (X, Y, Width, Height) of the device's back buffer.</summary>
        public void SetClip(TDDrawDevice Device, int X, int Y, int Width, int Height)
        {
            MyImage = null;
            MyDevice = Device;
            SetView(new Point(X, Y), new Rectangle(X, Y, Width, Height));
        }

        /// <summary>
        /// Draws on a clipped control in the device's back buffer: (0, 0) is the top left of its
        /// display area, only its visible part is drawn on.
        /// </summary>
        public void SetClip(TDDrawDevice Device, TDClipRectangle Clip)
        {
            MyImage = null;
            MyDevice = Device;
            SetView(Clip.DisplayRect.Location, Clip.ClipRect);
        }

        /// <summary>Origin and clip (image coordinates) for the following calls.</summary>
        internal void SetView(Point Origin, Rectangle Clip)
        {
            MyOrigin = Origin;
            MyClip = Clip;
            MyUseClip = true;
        }

        /// <summary>The image drawn on.</summary>
        internal TDDrawImage Image
        {
            get { return MyDevice != null ? MyDevice.BackImage : MyImage; }
        }

        /// <summary>The part of the image that may be drawn on (image coordinates).</summary>
        internal Rectangle Bounds
        {
            get
            {
                TDDrawImage Target = Image;
                if (Target == null || !Target.HasMemory) return Rectangle.Empty;
                Rectangle Result = new Rectangle(0, 0, Target.Width, Target.Height);
                if (MyUseClip) Result.Intersect(MyClip);
                return Result;
            }
        }

        /// <summary>The drawable part in surface coordinates.</summary>
        internal Rectangle ClientBounds
        {
            get
            {
                Rectangle Result = Bounds;
                Result.Offset(-MyOrigin.X, -MyOrigin.Y);
                return Result;
            }
        }

        // Locks the visible part of (X, Y, Width, Height) (surface coordinates); null when nothing is visible
        private TDPixelArea Open(int X, int Y, int Width, int Height)
        {
            if (Width <= 0 || Height <= 0) return null;
            Rectangle Area = new Rectangle(X + MyOrigin.X, Y + MyOrigin.Y, Width, Height);
            Area.Intersect(Bounds);
            if (Area.Width <= 0 || Area.Height <= 0) return null;
            return new TDPixelArea(Image, Area, Area.X - MyOrigin.X - X, Area.Y - MyOrigin.Y - Y);
        }

        // ------------------------------------------------------------------ colour arithmetic

        internal static uint MakeColor(double A, double R, double G, double B)
        {
            return ((uint)Clamp(A) << 24) | ((uint)Clamp(R) << 16) | ((uint)Clamp(G) << 8) | (uint)Clamp(B);
        }

        private static int Clamp(double Value)
        {
            int Result = (int)Math.Round(Value);
            return Result < 0 ? 0 : (Result > 255 ? 255 : Result);
        }

        /// <summary>Src laid over Dst with the weight Alpha (0..255), both not premultiplied.</summary>
        internal static uint Blend(uint Dst, uint Src, uint Alpha)
        {
            if (Alpha == 0) return Dst;
            if (Alpha >= 255) return Src | 0xFF000000;
            uint Inverse = 255 - Alpha;
            uint DstAlpha = Dst >> 24;
            if (DstAlpha == 255)
            {
                uint R = (((Src >> 16) & 0xFF) * Alpha + ((Dst >> 16) & 0xFF) * Inverse + 127) / 255;
                uint G = (((Src >> 8) & 0xFF) * Alpha + ((Dst >> 8) & 0xFF) * Inverse + 127) / 255;
                uint B = ((Src & 0xFF) * Alpha + (Dst & 0xFF) * Inverse + 127) / 255;
                return 0xFF000000 | (R << 16) | (G << 8) | B;
            }
            uint DstWeight = DstAlpha * Inverse / 255;
            uint OutAlpha = Alpha + DstWeight;
            if (OutAlpha == 0) return 0;
            uint OR = (((Src >> 16) & 0xFF) * Alpha + ((Dst >> 16) & 0xFF) * DstWeight) / OutAlpha;
            uint OG = (((Src >> 8) & 0xFF) * Alpha + ((Dst >> 8) & 0xFF) * DstWeight) / OutAlpha;
            uint OB = ((Src & 0xFF) * Alpha + (Dst & 0xFF) * DstWeight) / OutAlpha;
            return (OutAlpha << 24) | (OR << 16) | (OG << 8) | OB;
        }

        /// <summary>Src laid over Dst with Src's own alpha.</summary>
        internal static uint Blend(uint Dst, uint Src)
        {
            return Blend(Dst, Src, Src >> 24);
        }

        // Grey, half transparent version of a pixel (disabled images)
        private static uint Disabled(uint Pixel)
        {
            uint Grey = (((Pixel >> 16) & 0xFF) * 30 + ((Pixel >> 8) & 0xFF) * 59 + (Pixel & 0xFF) * 11) / 100;
            Grey = 128 + Grey / 2;
            return ((Pixel >> 25) << 24) | (Grey << 16) | (Grey << 8) | Grey;
        }

        // ------------------------------------------------------------------ rectangles and lines

        /// <summary>Sets the pixels of the rectangle to Color (no blending).</summary>
        public unsafe void FillRectangle(int X, int Y, int Width, int Height, uint Color)
        {
            using (TDPixelArea Area = Open(X, Y, Width, Height))
            {
                if (Area == null) return;
                for (int j = 0; j < Area.Height; j++)
                {
                    uint* P = Area.Row(j);
                    for (int i = 0; i < Area.Width; i++) P[i] = Color;
                }
            }
        }

        /// <summary>Lays Color over the rectangle with the colour's alpha.</summary>
        public unsafe void FillRectangleAlpha(int X, int Y, int Width, int Height, uint Color)
        {
            using (TDPixelArea Area = Open(X, Y, Width, Height))
            {
                if (Area == null) return;
                uint Alpha = Color >> 24;
                for (int j = 0; j < Area.Height; j++)
                {
                    uint* P = Area.Row(j);
                    for (int i = 0; i < Area.Width; i++) P[i] = Blend(P[i], Color, Alpha);
                }
            }
        }

        /// <summary>Sets only the alpha channel of the rectangle's pixels.</summary>
        public unsafe void FillAlphaRectangle(int X, int Y, int Width, int Height, int Alpha)
        {
            using (TDPixelArea Area = Open(X, Y, Width, Height))
            {
                if (Area == null) return;
                uint A = (uint)(Alpha & 0xFF) << 24;
                for (int j = 0; j < Area.Height; j++)
                {
                    uint* P = Area.Row(j);
                    for (int i = 0; i < Area.Width; i++) P[i] = (P[i] & 0x00FFFFFF) | A;
                }
            }
        }

        /// <summary>Fills the whole drawable part.</summary>
        public void FillBackground(uint Color)
        {
            Rectangle Rect = ClientBounds;
            FillRectangle(Rect.X, Rect.Y, Rect.Width, Rect.Height, Color);
        }

        public void DrawLineX(int X, int Y, int Width, uint Color)
        {
            FillRectangle(X, Y, Width, 1, Color);
        }

        public void DrawLineY(int X, int Y, int Height, uint Color)
        {
            FillRectangle(X, Y, 1, Height, Color);
        }

        public void DrawLineXAlpha(int X, int Y, int Width, uint Color)
        {
            FillRectangleAlpha(X, Y, Width, 1, Color);
        }

        public void DrawLineYAlpha(int X, int Y, int Height, uint Color)
        {
            FillRectangleAlpha(X, Y, 1, Height, Color);
        }

        /// <summary>A one pixel line from (X1, Y1) to (X2, Y2), both ends included.</summary>
        public void DrawLine(int X1, int Y1, int X2, int Y2, uint Color)
        {
            if (Y1 == Y2) { DrawLineX(Math.Min(X1, X2), Y1, Math.Abs(X2 - X1) + 1, Color); return; }
            if (X1 == X2) { DrawLineY(X1, Math.Min(Y1, Y2), Math.Abs(Y2 - Y1) + 1, Color); return; }
            int DX = Math.Abs(X2 - X1), DY = -Math.Abs(Y2 - Y1);
            int SX = X1 < X2 ? 1 : -1, SY = Y1 < Y2 ? 1 : -1, Error = DX + DY;
            while (true)
            {
                FillRectangle(X1, Y1, 1, 1, Color);
                if (X1 == X2 && Y1 == Y2) break;
                int E2 = 2 * Error;
                if (E2 >= DY) { Error += DY; X1 += SX; }
                if (E2 <= DX) { Error += DX; Y1 += SY; }
            }
        }

        /// <summary>One pixel frame inside the rectangle.</summary>
        public void DrawRectangle(int X, int Y, int Width, int Height, uint Color)
        {
            DrawBorderLine(X, Y, Width, Height, 1, 1, 1, 1, Color);
        }

        /// <summary>One pixel frame blended with the colour's alpha.</summary>
        public void DrawRectangleAlpha(int X, int Y, int Width, int Height, uint Color)
        {
            if (Width <= 0 || Height <= 0) return;
            FillRectangleAlpha(X, Y, Width, 1, Color);
            if (Height > 1) FillRectangleAlpha(X, Y + Height - 1, Width, 1, Color);
            FillRectangleAlpha(X, Y + 1, 1, Height - 2, Color);
            if (Width > 1) FillRectangleAlpha(X + Width - 1, Y + 1, 1, Height - 2, Color);
        }

        /// <summary>One pixel selection frame: the pixels below are inverted with the weight Alpha.</summary>
        public unsafe void DrawRectangleSelectAlpha(int X, int Y, int Width, int Height, int Alpha)
        {
            Rectangle[] Lines = { new Rectangle(X, Y, Width, 1), new Rectangle(X, Y + Height - 1, Width, 1),
                                  new Rectangle(X, Y + 1, 1, Height - 2), new Rectangle(X + Width - 1, Y + 1, 1, Height - 2) };
            foreach (Rectangle Line in Lines)
                using (TDPixelArea Area = Open(Line.X, Line.Y, Line.Width, Line.Height))
                {
                    if (Area == null) continue;
                    for (int j = 0; j < Area.Height; j++)
                    {
                        uint* P = Area.Row(j);
                        for (int i = 0; i < Area.Width; i++) P[i] = Blend(P[i], ~P[i], (uint)Alpha);
                    }
                }
        }

        /// <summary>Frame with its own thickness on each side, inside the rectangle.</summary>
        public void DrawBorderLine(int X, int Y, int Width, int Height, int Left, int Right, int Top, int Bottom, uint Color)
        {
            FillRectangle(X, Y, Width, Top, Color);
            FillRectangle(X, Y + Height - Bottom, Width, Bottom, Color);
            FillRectangle(X, Y + Top, Left, Height - Top - Bottom, Color);
            FillRectangle(X + Width - Right, Y + Top, Right, Height - Top - Bottom, Color);
        }

        /// <summary>Raised one pixel frame: top and left in LightColor, bottom and right in DarkColor.</summary>
        public void DrawBorderLine(int X, int Y, int Width, int Height, uint LightColor, uint DarkColor)
        {
            DrawLineX(X, Y, Width, LightColor);
            DrawLineY(X, Y, Height, LightColor);
            DrawLineX(X, Y + Height - 1, Width, DarkColor);
            DrawLineY(X + Width - 1, Y, Height, DarkColor);
        }

        // ------------------------------------------------------------------ rounded shapes

        // Pixels cut off at the start and end of row J of a Width x Height rectangle whose corners
        // are ellipses of RoundX x RoundY (as the GDI RoundRect)
        private static int RoundInset(int J, int Width, int Height, int RoundX, int RoundY)
        {
            if (RoundX <= 1 || RoundY <= 1) return 0;
            double A = Math.Min(RoundX, Width) / 2.0, B = Math.Min(RoundY, Height) / 2.0;
            double DY = 0;
            if (J + 0.5 < B) DY = B - (J + 0.5);
            else if (J + 0.5 > Height - B) DY = (J + 0.5) - (Height - B);
            if (DY <= 0) return 0;
            double Extent = A * Math.Sqrt(Math.Max(0, 1 - (DY / B) * (DY / B)));
            return (int)Math.Round(A - Extent);
        }

        // Spans of row J of the rounded frame of thickness Size: up to two (Begin, End) pairs
        private static int FrameSpans(int J, int Width, int Height, int RoundX, int RoundY, int Size, int[] Spans)
        {
            int Outer = RoundInset(J, Width, Height, RoundX, RoundY);
            if (J < Size || J >= Height - Size || Width <= 2 * Size)
            {
                Spans[0] = Outer; Spans[1] = Width - Outer;
                return 1;
            }
            int Inner = Size + RoundInset(J - Size, Width - 2 * Size, Height - 2 * Size, RoundX - 2 * Size, RoundY - 2 * Size);
            Inner = Math.Max(Inner, Outer + Size);
            Spans[0] = Outer; Spans[1] = Math.Min(Inner, Width - Outer);
            Spans[2] = Math.Max(Width - Inner, Spans[1]); Spans[3] = Width - Outer;
            return 2;
        }

        // Runs over the pixels of a rounded rectangle: Mode 0 set, 1 blend, 2 set alpha, 3 colour per row
        private unsafe void FillRound(int X, int Y, int Width, int Height, int RoundX, int RoundY, uint Color, int Mode, uint[] Rows)
        {
            using (TDPixelArea Area = Open(X, Y, Width, Height))
            {
                if (Area == null) return;
                for (int j = 0; j < Area.Height; j++)
                {
                    int Row = j + Area.Top;
                    int Inset = RoundInset(Row, Width, Height, RoundX, RoundY);
                    int Begin = Math.Max(Inset - Area.Left, 0), End = Math.Min(Width - Inset - Area.Left, Area.Width);
                    uint C = Mode == 3 ? Rows[Row] : Color;
                    uint* P = Area.Row(j);
                    for (int i = Begin; i < End; i++)
                    {
                        if (Mode == 1) P[i] = Blend(P[i], C);
                        else if (Mode == 2) P[i] = (P[i] & 0x00FFFFFF) | (C << 24);
                        else P[i] = C;
                    }
                }
            }
        }

        public void FillRectangleRound(int X, int Y, int Width, int Height, int RoundX, int RoundY, uint Color)
        {
            FillRound(X, Y, Width, Height, RoundX, RoundY, Color, 0, null);
        }

        public void FillRectangleRoundAlpha(int X, int Y, int Width, int Height, int RoundX, int RoundY, uint Color)
        {
            FillRound(X, Y, Width, Height, RoundX, RoundY, Color, 1, null);
        }

        /// <summary>Sets the alpha channel inside the rounded rectangle.</summary>
        public void FillAlphaRectangleRound(int X, int Y, int Width, int Height, int RoundX, int RoundY, int Alpha)
        {
            FillRound(X, Y, Width, Height, RoundX, RoundY, (uint)(Alpha & 0xFF), 2, null);
        }

        /// <summary>Rounded rectangle as high as the colour array, row J in Colors[J].</summary>
        public void FillRectangleRoundXColorArray(int X, int Y, int Width, int RoundX, int RoundY, uint[] Colors)
        {
            if (Colors == null) return;
            FillRound(X, Y, Width, Colors.Length, RoundX, RoundY, 0, 3, Colors);
        }

        /// <summary>Rounded rectangle; the rows take the colours of the array (the last one repeats).</summary>
        public void FillRectangleRoundXColorArray(int X, int Y, int Width, int Height, int RoundX, int RoundY, uint[] Colors)
        {
            if (Colors == null || Colors.Length == 0 || Height <= 0) return;
            uint[] Rows = new uint[Height];
            for (int j = 0; j < Height; j++) Rows[j] = Colors[Math.Min(j, Colors.Length - 1)];
            FillRound(X, Y, Width, Height, RoundX, RoundY, 0, 3, Rows);
        }

        /// <summary>
        /// Rounded rectangle: TopColors for the first rows, BottomColors for the last rows and
        /// BackColor between them.
        /// </summary>
        public void FillRectangleRoundXColorArray(int X, int Y, int Width, int Height, int RoundX, int RoundY, uint[] TopColors, uint[] BottomColors, uint BackColor)
        {
            if (Height <= 0) return;
            uint[] Rows = new uint[Height];
            for (int j = 0; j < Height; j++) Rows[j] = BackColor;
            if (BottomColors != null)
                for (int j = 0; j < BottomColors.Length; j++)
                    if (Height - BottomColors.Length + j >= 0) Rows[Height - BottomColors.Length + j] = BottomColors[j];
            if (TopColors != null)
                for (int j = 0; j < TopColors.Length && j < Height; j++) Rows[j] = TopColors[j];
            FillRound(X, Y, Width, Height, RoundX, RoundY, 0, 3, Rows);
        }

        /// <summary>Ellipse filling the rectangle.</summary>
        public void FillEllipse(int X, int Y, int Width, int Height, uint Color)
        {
            FillRound(X, Y, Width, Height, Width, Height, Color, 0, null);
        }

        /// <summary>One pixel frame of a rounded rectangle.</summary>
        public void DrawRectangleRound(int X, int Y, int Width, int Height, int RoundX, int RoundY, uint Color)
        {
            DrawRectangleRoundSize(X, Y, Width, Height, RoundX, RoundY, 1, Color);
        }

        /// <summary>Frame of a rounded rectangle, Size pixels thick, inside the rectangle.</summary>
        public unsafe void DrawRectangleRoundSize(int X, int Y, int Width, int Height, int RoundX, int RoundY, int Size, uint Color)
        {
            if (Size <= 0) return;
            int[] Spans = new int[4];
            using (TDPixelArea Area = Open(X, Y, Width, Height))
            {
                if (Area == null) return;
                for (int j = 0; j < Area.Height; j++)
                {
                    int Count = FrameSpans(j + Area.Top, Width, Height, RoundX, RoundY, Size, Spans);
                    uint* P = Area.Row(j);
                    for (int s = 0; s < Count; s++)
                        for (int i = Math.Max(Spans[s * 2] - Area.Left, 0); i < Math.Min(Spans[s * 2 + 1] - Area.Left, Area.Width); i++)
                            P[i] = Color;
                }
            }
        }

        // ------------------------------------------------------------------ colour arrays

        /// <summary>Colors.Length horizontal lines of Width pixels, line J in Colors[J].</summary>
        public void DrawLineXColorArray(int X, int Y, int Width, uint[] Colors)
        {
            if (Colors == null) return;
            DrawLineXColorArray(X, Y, Width, Colors, 0, Colors.Length);
        }

        /// <summary>Count horizontal lines taking the colours from Colors[Begin] on.</summary>
        public unsafe void DrawLineXColorArray(int X, int Y, int Width, uint[] Colors, int Begin, int Count)
        {
            if (Colors == null) return;
            Count = Math.Min(Count, Colors.Length - Begin);
            using (TDPixelArea Area = Open(X, Y, Width, Count))
            {
                if (Area == null) return;
                for (int j = 0; j < Area.Height; j++)
                {
                    uint C = Colors[Begin + j + Area.Top];
                    uint* P = Area.Row(j);
                    for (int i = 0; i < Area.Width; i++) P[i] = C;
                }
            }
        }

        /// <summary>As DrawLineXColorArray, blended with each colour's alpha.</summary>
        public unsafe void DrawLineXColorArrayAlpha(int X, int Y, int Width, uint[] Colors)
        {
            if (Colors == null) return;
            using (TDPixelArea Area = Open(X, Y, Width, Colors.Length))
            {
                if (Area == null) return;
                for (int j = 0; j < Area.Height; j++)
                {
                    uint C = Colors[j + Area.Top];
                    uint* P = Area.Row(j);
                    for (int i = 0; i < Area.Width; i++) P[i] = Blend(P[i], C);
                }
            }
        }

        /// <summary>
        /// Horizontal colour lines drawn only where the pixel of Mask at the same place relative to
        /// (X, Y) is not 0 (a shape drawn before, e.g. a rounded fill with the value 1).
        /// </summary>
        public unsafe void DrawLineXColorArray(int X, int Y, int Width, TDDrawImage Mask, uint[] Colors)
        {
            if (Colors == null || Mask == null) return;
            uint[] Shape = Mask.GetPixels(Rectangle.Intersect(new Rectangle(0, 0, Width, Colors.Length), new Rectangle(0, 0, Mask.Width, Mask.Height)));
            int ShapeWidth = Math.Min(Width, Mask.Width), ShapeHeight = Math.Min(Colors.Length, Mask.Height);
            using (TDPixelArea Area = Open(X, Y, ShapeWidth, ShapeHeight))
            {
                if (Area == null) return;
                for (int j = 0; j < Area.Height; j++)
                {
                    uint C = Colors[j + Area.Top];
                    uint* P = Area.Row(j);
                    for (int i = 0; i < Area.Width; i++)
                        if (Shape[(j + Area.Top) * ShapeWidth + i + Area.Left] != 0) P[i] = C;
                }
            }
        }

        /// <summary>Colors.Length vertical lines of Height pixels, column I in Colors[I].</summary>
        public void DrawLineYColorArray(int X, int Y, int Height, uint[] Colors)
        {
            if (Colors == null) return;
            DrawLineYColorArray(X, Y, Height, Colors, 0, Colors.Length);
        }

        /// <summary>Count vertical lines taking the colours from Colors[Begin] on.</summary>
        public unsafe void DrawLineYColorArray(int X, int Y, int Height, uint[] Colors, int Begin, int Count)
        {
            if (Colors == null) return;
            Count = Math.Min(Count, Colors.Length - Begin);
            using (TDPixelArea Area = Open(X, Y, Count, Height))
            {
                if (Area == null) return;
                for (int j = 0; j < Area.Height; j++)
                {
                    uint* P = Area.Row(j);
                    for (int i = 0; i < Area.Width; i++) P[i] = Colors[Begin + i + Area.Left];
                }
            }
        }

        /// <summary>Vertical colour lines drawn only where Mask (relative to (X, Y)) is not 0.</summary>
        public unsafe void DrawLineYColorArray(int X, int Y, int Height, TDDrawImage Mask, uint[] Colors)
        {
            if (Colors == null || Mask == null) return;
            uint[] Shape = Mask.GetPixels(Rectangle.Intersect(new Rectangle(0, 0, Colors.Length, Height), new Rectangle(0, 0, Mask.Width, Mask.Height)));
            int ShapeWidth = Math.Min(Colors.Length, Mask.Width), ShapeHeight = Math.Min(Height, Mask.Height);
            using (TDPixelArea Area = Open(X, Y, ShapeWidth, ShapeHeight))
            {
                if (Area == null) return;
                for (int j = 0; j < Area.Height; j++)
                {
                    uint* P = Area.Row(j);
                    for (int i = 0; i < Area.Width; i++)
                        if (Shape[(j + Area.Top) * ShapeWidth + i + Area.Left] != 0) P[i] = Colors[i + Area.Left];
                }
            }
        }

        /// <summary>Horizontal lines in the colours of the TDDrawColor.</summary>
        public void DrawColorLineX(int X, int Y, int Width, TDDrawColor Color)
        {
            DrawLineXColorArray(X, Y, Width, Color.ColorArray);
        }

        /// <summary>Height horizontal lines in the colours of the TDDrawColor (the last one repeats).</summary>
        public void DrawColorLineX(int X, int Y, int Width, int Height, TDDrawColor Color)
        {
            uint[] Colors = Color.ColorArray;
            if (Colors == null || Colors.Length == 0) return;
            DrawLineXColorArray(X, Y, Width, Colors, 0, Math.Min(Height, Colors.Length));
            if (Height > Colors.Length) FillRectangle(X, Y + Colors.Length, Width, Height - Colors.Length, Colors[Colors.Length - 1]);
        }

        /// <summary>Vertical lines in the colours of the TDDrawColor.</summary>
        public void DrawColorLineY(int X, int Y, int Height, TDDrawColor Color)
        {
            DrawLineYColorArray(X, Y, Height, Color.ColorArray);
        }

        // ------------------------------------------------------------------ images

        // How the pixels of an image are put down
        private enum ImageWay { Copy, Alpha, Transparent, ShadowAlpha, ShadowTransparent, Disabled }

        private static ImageWay WayOf(TDDrawMode Mode)
        {
            switch (Mode)
            {
                case TDDrawMode.Copy: return ImageWay.Copy;
                case TDDrawMode.Transparent: return ImageWay.Transparent;
                default: return ImageWay.Alpha;
            }
        }

        private static uint Put(uint Dst, uint Src, ImageWay Way, uint Color)
        {
            switch (Way)
            {
                case ImageWay.Copy: return Src;
                case ImageWay.Alpha: return Blend(Dst, Src);
                case ImageWay.Transparent: return (Src >> 24) == 0 ? Dst : Src | 0xFF000000;
                case ImageWay.ShadowAlpha: return Blend(Dst, Color, (Src >> 24) * (Color >> 24) / 255);
                case ImageWay.ShadowTransparent: return (Src >> 24) == 0 ? Dst : Blend(Dst, Color);
                default: return Blend(Dst, Disabled(Src));
            }
        }

        // The part (SourceX, SourceY, Width, Height) of Image put at (X, Y)
        private unsafe void PutImage(int X, int Y, int Width, int Height, TDDrawImage Image, int SourceX, int SourceY, ImageWay Way, uint Color)
        {
            if (Image == null || !Image.HasMemory) return;
            // Keep the source part inside the image
            if (SourceX < 0) { X -= SourceX; Width += SourceX; SourceX = 0; }
            if (SourceY < 0) { Y -= SourceY; Height += SourceY; SourceY = 0; }
            Width = Math.Min(Width, Image.Width - SourceX);
            Height = Math.Min(Height, Image.Height - SourceY);
            if (Width <= 0 || Height <= 0) return;
            Rectangle Visible = Rectangle.Intersect(new Rectangle(X, Y, Width, Height), ClientBounds);
            if (Visible.Width <= 0 || Visible.Height <= 0) return;
            uint[] Source = Image.GetPixels(new Rectangle(SourceX + Visible.X - X, SourceY + Visible.Y - Y, Visible.Width, Visible.Height));
            using (TDPixelArea Area = Open(Visible.X, Visible.Y, Visible.Width, Visible.Height))
            {
                if (Area == null) return;
                for (int j = 0; j < Area.Height; j++)
                {
                    uint* P = Area.Row(j);
                    int S = j * Visible.Width;
                    for (int i = 0; i < Area.Width; i++) P[i] = Put(P[i], Source[S + i], Way, Color);
                }
            }
        }

        // Image scaled to (X, Y, Width, Height) by the nearest pixel
        private unsafe void PutImageFast(TDDrawImage Image, int X, int Y, int Width, int Height, ImageWay Way, uint Color)
        {
            if (Image == null || !Image.HasMemory || Width <= 0 || Height <= 0) return;
            if (Width == Image.Width && Height == Image.Height) { PutImage(X, Y, Width, Height, Image, 0, 0, Way, Color); return; }
            Rectangle Visible = Rectangle.Intersect(new Rectangle(X, Y, Width, Height), ClientBounds);
            if (Visible.Width <= 0 || Visible.Height <= 0) return;
            int[] Columns = new int[Visible.Width];
            for (int i = 0; i < Visible.Width; i++) Columns[i] = (int)((Visible.X - X + i + 0.5) * Image.Width / Width);
            int Top = (int)((Visible.Y - Y + 0.5) * Image.Height / Height);
            int Bottom = (int)((Visible.Bottom - Y - 0.5) * Image.Height / Height);
            int Left = Columns[0], Right = Columns[Visible.Width - 1];
            Rectangle SourceRect = new Rectangle(Left, Top, Right - Left + 1, Bottom - Top + 1);
            uint[] Source = Image.GetPixels(SourceRect);
            using (TDPixelArea Area = Open(Visible.X, Visible.Y, Visible.Width, Visible.Height))
            {
                if (Area == null) return;
                for (int j = 0; j < Area.Height; j++)
                {
                    int SY = Math.Min((int)((Visible.Y - Y + j + 0.5) * Image.Height / Height), Bottom) - Top;
                    uint* P = Area.Row(j);
                    for (int i = 0; i < Area.Width; i++)
                        P[i] = Put(P[i], Source[SY * SourceRect.Width + Columns[i] - Left], Way, Color);
                }
            }
        }

        // The source part (doubles) of Image scaled smoothly to (X, Y, Width, Height); only the
        // visible part of that and of Region (when given) is drawn
        private void PutImageQuality(TDDrawImage Image, RectangleF Source, Rectangle Target, Rectangle? Region, ImageWay Way, uint Color)
        {
            if (Image == null || !Image.HasMemory || Target.Width <= 0 || Target.Height <= 0 || Source.Width <= 0 || Source.Height <= 0) return;
            Rectangle Visible = Rectangle.Intersect(Target, ClientBounds);
            if (Region.HasValue) Visible.Intersect(Region.Value);
            if (Visible.Width <= 0 || Visible.Height <= 0) return;
            TDDrawImage Part;
            using (Bitmap Scaled = new Bitmap(Visible.Width, Visible.Height, PixelFormat.Format32bppArgb))
            {
                lock (Image)
                {
                    using (Graphics G = Graphics.FromImage(Scaled))
                    using (ImageAttributes Attributes = new ImageAttributes())
                    {
                        G.CompositingMode = CompositingMode.SourceCopy;
                        G.InterpolationMode = InterpolationMode.HighQualityBicubic;
                        G.PixelOffsetMode = PixelOffsetMode.HighQuality;
                        Attributes.SetWrapMode(WrapMode.TileFlipXY);
                        G.TranslateTransform(Target.X - Visible.X, Target.Y - Visible.Y);
                        G.DrawImage(Image.Bitmap, new Rectangle(0, 0, Target.Width, Target.Height),
                            Source.X, Source.Y, Source.Width, Source.Height, GraphicsUnit.Pixel, Attributes);
                    }
                }
                Part = new TDDrawImage(Scaled);
            }
            PutImage(Visible.X, Visible.Y, Visible.Width, Visible.Height, Part, 0, 0, Way, Color);
            Part.Dispose();
        }

        /// <summary>Copies the image as is (alpha included) to (X, Y).</summary>
        public void DrawImage(TDDrawImage Image, int X, int Y)
        {
            if (Image != null) PutImage(X, Y, Image.Width, Image.Height, Image, 0, 0, ImageWay.Copy, 0);
        }

        /// <summary>Copies the part (SourceX, SourceY, Width, Height) of the image to (X, Y).</summary>
        public void DrawImage(int X, int Y, int Width, int Height, TDDrawImage Image, int SourceX, int SourceY)
        {
            PutImage(X, Y, Width, Height, Image, SourceX, SourceY, ImageWay.Copy, 0);
        }

        public void DrawImageAlpha(TDDrawImage Image, int X, int Y)
        {
            if (Image != null) PutImage(X, Y, Image.Width, Image.Height, Image, 0, 0, ImageWay.Alpha, 0);
        }

        /// <summary>The part of the image blended with its alpha at (X, Y).</summary>
        public void DrawImageAlpha(int X, int Y, int Width, int Height, TDDrawImage Image, int SourceX, int SourceY)
        {
            PutImage(X, Y, Width, Height, Image, SourceX, SourceY, ImageWay.Alpha, 0);
        }

        /// <summary>Blended image; when not Enabled it is drawn grey and faded.</summary>
        public void DrawImageAlpha(bool Enabled, int X, int Y, int Width, int Height, TDDrawImage Image, int SourceX, int SourceY)
        {
            PutImage(X, Y, Width, Height, Image, SourceX, SourceY, Enabled ? ImageWay.Alpha : ImageWay.Disabled, 0);
        }

        /// <summary>The image's shape (its alpha) filled with Color (Color's alpha included).</summary>
        public void DrawImageAlphaColor(int X, int Y, int Width, int Height, TDDrawImage Image, int SourceX, int SourceY, uint Color)
        {
            PutImage(X, Y, Width, Height, Image, SourceX, SourceY, ImageWay.ShadowAlpha, Color);
        }

        public void DrawImageTransparent(TDDrawImage Image, int X, int Y)
        {
            if (Image != null) PutImage(X, Y, Image.Width, Image.Height, Image, 0, 0, ImageWay.Transparent, 0);
        }

        /// <summary>The part of the image with pixels of alpha 0 left out, the others copied opaque.</summary>
        public void DrawImageTransparent(int X, int Y, int Width, int Height, TDDrawImage Image, int SourceX, int SourceY)
        {
            PutImage(X, Y, Width, Height, Image, SourceX, SourceY, ImageWay.Transparent, 0);
        }

        public void DrawImageTransparent(bool Enabled, int X, int Y, int Width, int Height, TDDrawImage Image, int SourceX, int SourceY)
        {
            PutImage(X, Y, Width, Height, Image, SourceX, SourceY, Enabled ? ImageWay.Transparent : ImageWay.Disabled, 0);
        }

        /// <summary>As DrawImageTransparent; pixels equal to TransparentColor are left out too.</summary>
        public unsafe void DrawImageTransparent(int X, int Y, int Width, int Height, TDDrawImage Image, int SourceX, int SourceY, uint TransparentColor)
        {
            if (Image == null) return;
            TDDrawImage Part = new TDDrawImage(Image, SourceX, SourceY, Width, Height);
            Part.ChangedColor(TransparentColor, 0);
            PutImage(X, Y, Width, Height, Part, 0, 0, ImageWay.Transparent, 0);
            Part.Dispose();
        }

        /// <summary>Shadow: the image's shape (alpha) in Color, blended with Color's alpha.</summary>
        public void DrawImageShadowAlpha(int X, int Y, int Width, int Height, TDDrawImage Image, int SourceX, int SourceY, uint Color)
        {
            PutImage(X, Y, Width, Height, Image, SourceX, SourceY, ImageWay.ShadowAlpha, Color);
        }

        /// <summary>Shadow: every pixel of the image that is not transparent laid down in Color.</summary>
        public void DrawImageShadowTransparent(int X, int Y, int Width, int Height, TDDrawImage Image, int SourceX, int SourceY, uint Color)
        {
            PutImage(X, Y, Width, Height, Image, SourceX, SourceY, ImageWay.ShadowTransparent, Color);
        }

        public void DrawImageShadowAlpha(TDDrawImage Image, int X, int Y, uint Color)
        {
            if (Image != null) DrawImageShadowAlpha(X, Y, Image.Width, Image.Height, Image, 0, 0, Color);
        }

        public void DrawImageShadowTransparent(TDDrawImage Image, int X, int Y, uint Color)
        {
            if (Image != null) DrawImageShadowTransparent(X, Y, Image.Width, Image.Height, Image, 0, 0, Color);
        }

        /// <summary>The whole image scaled to (X, Y, Width, Height), nearest pixel, copied.</summary>
        public void DrawImageFast(TDDrawImage Image, int X, int Y, int Width, int Height)
        {
            PutImageFast(Image, X, Y, Width, Height, ImageWay.Copy, 0);
        }

        public void DrawImageFastAlpha(TDDrawImage Image, int X, int Y, int Width, int Height)
        {
            PutImageFast(Image, X, Y, Width, Height, ImageWay.Alpha, 0);
        }

        public void DrawImageFastTransparent(TDDrawImage Image, int X, int Y, int Width, int Height)
        {
            PutImageFast(Image, X, Y, Width, Height, ImageWay.Transparent, 0);
        }

        public void DrawImageFastShadowAlpha(TDDrawImage Image, int X, int Y, int Width, int Height, uint Color)
        {
            PutImageFast(Image, X, Y, Width, Height, ImageWay.ShadowAlpha, Color);
        }

        public void DrawImageFastShadowTransparent(TDDrawImage Image, int X, int Y, int Width, int Height, uint Color)
        {
            PutImageFast(Image, X, Y, Width, Height, ImageWay.ShadowTransparent, Color);
        }

        /// <summary>The whole image scaled smoothly over the drawable part, copied.</summary>
        public void DrawImageHighQuality(TDDrawImage Image)
        {
            if (Image == null) return;
            PutImageQuality(Image, new RectangleF(0, 0, Image.Width, Image.Height), ClientBounds, null, ImageWay.Copy, 0);
        }

        /// <summary>The whole image scaled smoothly over the drawable part in the given mode.</summary>
        public void DrawImageQuality(TDDrawMode Mode, TDDrawImage Image)
        {
            if (Image == null) return;
            PutImageQuality(Image, new RectangleF(0, 0, Image.Width, Image.Height), ClientBounds, null, WayOf(Mode), 0);
        }

        /// <summary>The whole image scaled smoothly to (X, Y, Width, Height) in the given mode.</summary>
        public void DrawImageQuality(TDDrawMode Mode, int X, int Y, int Width, int Height, TDDrawImage Image)
        {
            if (Image == null) return;
            PutImageQuality(Image, new RectangleF(0, 0, Image.Width, Image.Height), new Rectangle(X, Y, Width, Height), null, WayOf(Mode), 0);
        }

        public void DrawImageQualityAlpha(int X, int Y, int Width, int Height, TDDrawImage Image)
        {
            DrawImageQuality(TDDrawMode.Alpha, X, Y, Width, Height, Image);
        }

        /// <summary>
        /// Only the region (X, Y, Width, Height) of the drawable part, taken from the whole image
        /// scaled over the whole drawable part.
        /// </summary>
        public void DrawImageQualityRegion(TDDrawMode Mode, int X, int Y, int Width, int Height, TDDrawImage Image)
        {
            if (Image == null) return;
            PutImageQuality(Image, new RectangleF(0, 0, Image.Width, Image.Height), ClientBounds, new Rectangle(X, Y, Width, Height), WayOf(Mode), 0);
        }

        /// <summary>
        /// The part (SourceX, SourceY, SourceWidth, SourceHeight) of the image scaled over the whole
        /// drawable part; only the region (X, Y, Width, Height) is drawn.
        /// </summary>
        public void DrawImageCompressRegion(TDDrawMode Mode, int X, int Y, int Width, int Height, TDDrawImage Image, int SourceX, int SourceY, int SourceWidth, int SourceHeight)
        {
            if (Image == null) return;
            PutImageQuality(Image, new RectangleF(SourceX, SourceY, SourceWidth, SourceHeight), ClientBounds, new Rectangle(X, Y, Width, Height), WayOf(Mode), 0);
        }

        /// <summary>The part (SourceX, SourceY, SourceWidth, SourceHeight) stretched to (X, Y, Width, Height).</summary>
        public void DrawImageStretchClip(bool Quality, int X, int Y, int Width, int Height, TDDrawImage Image, double SourceX, double SourceY, double SourceWidth, double SourceHeight)
        {
            if (Image == null) return;
            RectangleF Source = new RectangleF((float)SourceX, (float)SourceY, (float)SourceWidth, (float)SourceHeight);
            if (Quality)
            {
                PutImageQuality(Image, Source, new Rectangle(X, Y, Width, Height), null, ImageWay.Copy, 0);
                return;
            }
            Rectangle Part = Rectangle.Intersect(Rectangle.FromLTRB((int)Math.Floor(SourceX), (int)Math.Floor(SourceY), (int)Math.Ceiling(SourceX + SourceWidth), (int)Math.Ceiling(SourceY + SourceHeight)), new Rectangle(0, 0, Image.Width, Image.Height));
            if (Part.Width <= 0 || Part.Height <= 0) return;
            TDDrawImage Cut = new TDDrawImage(Image, Part.X, Part.Y, Part.Width, Part.Height);
            double ScaleX = Width / SourceWidth, ScaleY = Height / SourceHeight;
            PutImageFast(Cut, X + (int)Math.Round((Part.X - SourceX) * ScaleX), Y + (int)Math.Round((Part.Y - SourceY) * ScaleY),
                (int)Math.Round(Part.Width * ScaleX), (int)Math.Round(Part.Height * ScaleY), ImageWay.Copy, 0);
            Cut.Dispose();
        }

        // Box average of the Factor x Factor source block of each target pixel in (X, Y, Width, Height)
        private unsafe void PutCompressed(TDDrawMode Mode, int Factor, int X, int Y, int Width, int Height, TDDrawImage Image)
        {
            if (Image == null || !Image.HasMemory || Factor < 1) return;
            Rectangle Visible = Rectangle.Intersect(new Rectangle(X, Y, Width, Height), ClientBounds);
            Visible.Intersect(new Rectangle(0, 0, (Image.Width + Factor - 1) / Factor, (Image.Height + Factor - 1) / Factor));
            if (Visible.Width <= 0 || Visible.Height <= 0) return;
            Rectangle SourceRect = Rectangle.Intersect(new Rectangle(Visible.X * Factor, Visible.Y * Factor, Visible.Width * Factor, Visible.Height * Factor), new Rectangle(0, 0, Image.Width, Image.Height));
            uint[] Source = Image.GetPixels(SourceRect);
            bool UseAlpha = Mode != TDDrawMode.Copy;
            using (TDPixelArea Area = Open(Visible.X, Visible.Y, Visible.Width, Visible.Height))
            {
                if (Area == null) return;
                for (int j = 0; j < Area.Height; j++)
                {
                    uint* P = Area.Row(j);
                    int Y0 = j * Factor, Y1 = Math.Min(Y0 + Factor, SourceRect.Height);
                    for (int i = 0; i < Area.Width; i++)
                    {
                        int X0 = i * Factor, X1 = Math.Min(X0 + Factor, SourceRect.Width);
                        long SA = 0, SR = 0, SG = 0, SB = 0, Count = 0;
                        for (int SY = Y0; SY < Y1; SY++)
                            for (int SX = X0; SX < X1; SX++)
                            {
                                uint C = Source[SY * SourceRect.Width + SX];
                                long A = UseAlpha ? C >> 24 : 255;
                                SA += A; SR += ((C >> 16) & 0xFF) * A; SG += ((C >> 8) & 0xFF) * A; SB += (C & 0xFF) * A;
                                Count++;
                            }
                        if (Count == 0) continue;
                        P[i] = SA == 0 ? 0 : MakeColor((double)SA / Count, (double)SR / SA, (double)SG / SA, (double)SB / SA);
                    }
                }
            }
        }

        /// <summary>The region (X, Y, Width, Height) of the image reduced by the compress factor.</summary>
        public void DrawImageCompressRegion(TDDrawMode Mode, TDDrawCompressMode Compress, int X, int Y, int Width, int Height, TDDrawImage Image)
        {
            PutCompressed(Mode, (int)Compress, X, Y, Width, Height, Image);
        }

        /// <summary>The last column and row of the image reduced by the compress factor.</summary>
        public void DrawImageCompressBorder(TDDrawMode Mode, TDDrawCompressMode Compress, TDDrawImage Image)
        {
            if (Image == null) return;
            int Factor = (int)Compress;
            int Width = Math.Max(1, Image.Width / Factor), Height = Math.Max(1, Image.Height / Factor);
            PutCompressed(Mode, Factor, Width - 1, 0, 1, Height, Image);
            PutCompressed(Mode, Factor, 0, Height - 1, Width, 1, Image);
        }

        /// <summary>Copies the part of the drawable area at (X, Y) with the size of Image into Image.</summary>
        public void CopyToImage(TDDrawImage Image, int X, int Y)
        {
            TDDrawImage Source = this.Image;
            if (Image == null || Source == null) return;
            Rectangle Visible = Rectangle.Intersect(new Rectangle(X, Y, Image.Width, Image.Height), ClientBounds);
            if (Visible.Width <= 0 || Visible.Height <= 0) return;
            TDDrawImage Part = new TDDrawImage(Source, Visible.X + MyOrigin.X, Visible.Y + MyOrigin.Y, Visible.Width, Visible.Height);
            new TDDrawSurface(Image).DrawImage(Part, Visible.X - X, Visible.Y - Y);
            Part.Dispose();
        }

        // ------------------------------------------------------------------ text

        /// <summary>One line of text at (X, Y) (top of the line).</summary>
        public void DrawTextLine(TDDrawFont Font, string Text, int X, int Y, uint Color)
        {
            DrawTextLine(Font, Text, X, Y, int.MaxValue / 4, Color);
        }

        /// <summary>One line of text cut at Width.</summary>
        public void DrawTextLine(TDDrawFont Font, string Text, int X, int Y, int Width, uint Color)
        {
            if (Font == null) return;
            DrawTextLine(Font, Text, X, Y, Width, Font.Height, Color);
        }

        /// <summary>One line of text cut to (X, Y, Width, Height).</summary>
        public void DrawTextLine(TDDrawFont Font, string Text, int X, int Y, int Width, int Height, uint Color)
        {
            DrawText(Font, Text, X, Y, new Rectangle(X, Y, Width, Height), Color);
        }

        /// <summary>Selected text: the line's background in BackColor, the text in TextColor.</summary>
        public void DrawTextLine(TDDrawFont Font, string Text, int X, int Y, int Width, uint TextColor, uint BackColor)
        {
            if (Font == null) return;
            FillRectangle(X, Y, Width, Font.Height, BackColor);
            DrawTextLine(Font, Text, X, Y, Width, Font.Height, TextColor);
        }

        /// <summary>
        /// A line with the characters SelectIndex .. SelectIndex + SelectLength selected: those are
        /// drawn in SelectTextColor on SelectBackColor, the rest in TextColor.
        /// </summary>
        public void DrawTextLine(TDDrawFont Font, string Text, int X, int Y, int Width, int Height, uint TextColor, int SelectIndex, int SelectLength, uint SelectTextColor, uint SelectBackColor)
        {
            if (Font == null || Text == null) return;
            SelectIndex = Math.Max(0, Math.Min(SelectIndex, Text.Length));
            SelectLength = Math.Max(0, Math.Min(SelectLength, Text.Length - SelectIndex));
            int Begin = Font.GetTextWidth(Text, SelectIndex);
            int End = SelectIndex + SelectLength == Text.Length ? Width : Font.GetTextWidth(Text, SelectIndex + SelectLength);
            DrawTextLine(Font, Text, X, Y, Width, Height, TextColor);
            if (End <= Begin) return;
            FillRectangle(X + Begin, Y, End - Begin, Height, SelectBackColor);
            Rectangle Cut = Rectangle.Intersect(new Rectangle(X + Begin, Y, End - Begin, Height), new Rectangle(X, Y, Width, Height));
            DrawText(Font, Text, X, Y, Cut, SelectTextColor);
        }

        // The text drawn at (X, Y) inside Cut (surface coordinates)
        private void DrawText(TDDrawFont Font, string Text, int X, int Y, Rectangle Cut, uint Color)
        {
            TDDrawImage Target = Image;
            if (Font == null || string.IsNullOrEmpty(Text) || Target == null) return;
            Cut.Offset(MyOrigin);
            Cut.Intersect(Bounds);
            if (Cut.Width <= 0 || Cut.Height <= 0) return;
            // Drawn on a transparent bitmap of the cut size, then laid over the target
            TDDrawImage Part;
            using (Bitmap TextBitmap = new Bitmap(Cut.Width, Cut.Height, PixelFormat.Format32bppArgb))
            {
                using (Graphics G = Graphics.FromImage(TextBitmap))
                using (SolidBrush Brush = new SolidBrush(System.Drawing.Color.FromArgb((int)Color)))
                {
                    G.TextRenderingHint = TextRenderingHint.AntiAlias;
                    G.DrawString(Text, Font.InternalFont, Brush, X + MyOrigin.X - Cut.X, Y + MyOrigin.Y - Cut.Y - Font.DrawOffset, TDDrawFont.Format);
                }
                Part = new TDDrawImage(TextBitmap);
            }
            PutImage(Cut.X - MyOrigin.X, Cut.Y - MyOrigin.Y, Cut.Width, Cut.Height, Part, 0, 0, ImageWay.Alpha, 0);
            Part.Dispose();
        }

        // ------------------------------------------------------------------ letter texts

        /// <summary>The letter images of a laid out text at (X, Y), cut to (ClipX, ClipY, ClipWidth, ClipHeight).</summary>
        public void DrawImageLetter(TDDrawImageLetter Letter, int X, int Y, int ClipX, int ClipY, int ClipWidth, int ClipHeight)
        {
            DrawLetters(Letter, X, Y, new Rectangle(ClipX, ClipY, ClipWidth, ClipHeight), false, 0);
        }

        /// <summary>The shadow (letter shapes in Color) of a laid out text.</summary>
        public void DrawImageLetterShadow(TDDrawImageLetter Letter, int X, int Y, int ClipX, int ClipY, int ClipWidth, int ClipHeight, uint Color)
        {
            DrawLetters(Letter, X, Y, new Rectangle(ClipX, ClipY, ClipWidth, ClipHeight), true, Color);
        }

        private void DrawLetters(TDDrawImageLetter Letter, int X, int Y, Rectangle Clip, bool Shadow, uint ShadowColor)
        {
            if (Letter == null) return;
            bool OldUseClip = MyUseClip;
            Rectangle OldClip = MyClip;
            Rectangle NewClip = new Rectangle(Clip.X + MyOrigin.X, Clip.Y + MyOrigin.Y, Clip.Width, Clip.Height);
            if (MyUseClip) NewClip.Intersect(MyClip);
            MyClip = NewClip;
            MyUseClip = true;
            try
            {
                foreach (TDDrawImageLetter.Placement Item in Letter.Placements)
                {
                    TDDrawImage LetterImage = Item.Letter.Image;
                    if (LetterImage == null) continue;
                    int PosX = X + Item.X + (int)Math.Round(Item.Letter.dImageX);
                    int PosY = Y + Item.Baseline + Item.Letter.ImageY;
                    if (Shadow)
                        PutImage(PosX, PosY, LetterImage.Width, LetterImage.Height, LetterImage, 0, 0, ImageWay.ShadowAlpha, ShadowColor);
                    else
                        PutImage(PosX, PosY, LetterImage.Width, LetterImage.Height, LetterImage, 0, 0, ImageWay.ShadowAlpha, Item.Color);
                }
            }
            finally
            {
                MyClip = OldClip;
                MyUseClip = OldUseClip;
            }
        }

        // ------------------------------------------------------------------ colour helpers

        /// <summary>The colour split into channels, for the gradient builders.</summary>
        public static TDDrawColorS GetColorS(uint Color)
        {
            return new TDDrawColorS(Color);
        }

        /// <summary>Count colours from Begin to End (both included), evenly spaced.</summary>
        public static uint[] CreateLiniearColor(int Count, uint Begin, uint End)
        {
            TDDrawColorS B = new TDDrawColorS(Begin), E = new TDDrawColorS(End);
            uint[] Result = new uint[Math.Max(0, Count)];
            for (int i = 0; i < Result.Length; i++) Result[i] = B.Mix(E, Result.Length == 1 ? 0 : (double)i / (Result.Length - 1));
            return Result;
        }

        // Position 0..1 of entry I of Length entries
        private static double Position(int I, int Length)
        {
            return Length <= 1 ? 0 : (double)I / (Length - 1);
        }

        /// <summary>
        /// Length colours from Begin to End along a quarter sine (quick change first, slow at the
        /// end); Factor 1 is the pure sine, 0 a straight line.
        /// </summary>
        public static uint[] CreateSinusColor(int Length, double Factor, TDDrawColorS Begin, TDDrawColorS End)
        {
            uint[] Result = new uint[Math.Max(0, Length)];
            for (int i = 0; i < Result.Length; i++)
            {
                double T = Position(i, Result.Length);
                Result[i] = Begin.Mix(End, Factor * Math.Sin(T * Math.PI / 2) + (1 - Factor) * T);
            }
            return Result;
        }

        /// <summary>
        /// Length colours from Begin through Middle (reached at the position MiddlePosition, 0..1) to
        /// End, each part along a quarter sine.
        /// </summary>
        public static uint[] CreateSinusColor(int Length, double Factor, double MiddlePosition, TDDrawColorS Begin, TDDrawColorS Middle, TDDrawColorS End)
        {
            uint[] Result = new uint[Math.Max(0, Length)];
            for (int i = 0; i < Result.Length; i++)
            {
                double T = Position(i, Result.Length);
                if (T <= MiddlePosition && MiddlePosition > 0)
                {
                    double U = T / MiddlePosition;
                    Result[i] = Begin.Mix(Middle, Factor * Math.Sin(U * Math.PI / 2) + (1 - Factor) * U);
                }
                else
                {
                    double U = MiddlePosition >= 1 ? 1 : (T - MiddlePosition) / (1 - MiddlePosition);
                    Result[i] = Middle.Mix(End, Factor * Math.Sin(U * Math.PI / 2) + (1 - Factor) * U);
                }
            }
            return Result;
        }

        /// <summary>
        /// Length colours from Begin to End along a quarter cosine (slow change first, quick at the
        /// end); Factor 1 is the pure curve, 0 a straight line.
        /// </summary>
        public static uint[] CreateCosinusColor(int Length, double Factor, TDDrawColorS Begin, TDDrawColorS End)
        {
            uint[] Result = new uint[Math.Max(0, Length)];
            for (int i = 0; i < Result.Length; i++)
            {
                double T = Position(i, Result.Length);
                Result[i] = Begin.Mix(End, Factor * (1 - Math.Cos(T * Math.PI / 2)) + (1 - Factor) * T);
            }
            return Result;
        }

        /// <summary>
        /// Rounded (button) gradient of Length colours from four stops: Begin at the top turns into
        /// Between, which is reached at BetweenFactor * MiddlePosition; from there to Middle at
        /// MiddlePosition (0..1); from Middle to End at the bottom. The outer parts follow a
        /// quarter sine and cosine, so the face looks curved.
        /// </summary>
        public static uint[] CreateRoundColor(int Length, double BetweenFactor, double MiddlePosition, TDDrawColorS Begin, TDDrawColorS Between, TDDrawColorS Middle, TDDrawColorS End)
        {
            double P3 = Math.Max(0, Math.Min(1, MiddlePosition));
            double P2 = Math.Max(0, Math.Min(1, BetweenFactor)) * P3;
            uint[] Result = new uint[Math.Max(0, Length)];
            for (int i = 0; i < Result.Length; i++)
            {
                double T = Result.Length <= 1 ? 0 : (i + 0.5) / Result.Length;
                if (T < P2)
                    Result[i] = Begin.Mix(Between, Math.Sin(T / P2 * Math.PI / 2));
                else if (T < P3)
                    Result[i] = Between.Mix(Middle, (T - P2) / (P3 - P2));
                else
                    Result[i] = Middle.Mix(End, P3 >= 1 ? 1 : 1 - Math.Cos((T - P3) / (1 - P3) * Math.PI / 2));
            }
            return Result;
        }

        /// <summary>
        /// Rounded gradient from three stops: Begin at the top to Middle, reached at Factor / 2 of
        /// the length, then Middle to End at the bottom.
        /// </summary>
        public static uint[] CreateRoundColor(int Length, double Factor, TDDrawColorS Begin, TDDrawColorS Middle, TDDrawColorS End)
        {
            return CreateRoundColor(Length, Factor, 0.5, Begin, Middle, Middle, End);
        }

        /// <summary>CreateRoundColor with the stops given as colours.</summary>
        public static uint[] CreateRoundColor(int Length, double BetweenFactor, double MiddlePosition, uint Begin, uint Between, uint Middle, uint End)
        {
            return CreateRoundColor(Length, BetweenFactor, MiddlePosition, GetColorS(Begin), GetColorS(Between), GetColorS(Middle), GetColorS(End));
        }

        public static uint[] CreateRoundColor(int Length, double Factor, uint Begin, uint Middle, uint End)
        {
            return CreateRoundColor(Length, Factor, GetColorS(Begin), GetColorS(Middle), GetColorS(End));
        }

        public static byte GetColorAlpha(uint Color) { return (byte)(Color >> 24); }
        public static byte GetColorRed(uint Color) { return (byte)(Color >> 16); }
        public static byte GetColorGreen(uint Color) { return (byte)(Color >> 8); }
        public static byte GetColorBlue(uint Color) { return (byte)Color; }

        public static uint GetColorChangedAlpha(uint Color, byte Alpha) { return (Color & 0x00FFFFFF) | ((uint)Alpha << 24); }
        public static uint GetColorChangedRed(uint Color, byte Red) { return (Color & 0xFF00FFFF) | ((uint)Red << 16); }
        public static uint GetColorChangedGreen(uint Color, byte Green) { return (Color & 0xFFFF00FF) | ((uint)Green << 8); }
        public static uint GetColorChangedBlue(uint Color, byte Blue) { return (Color & 0xFFFFFF00) | Blue; }

        /// <summary>The alpha of the colour as an opaque grey (alpha in red, green and blue).</summary>
        public static uint GetColorUAlpha(uint Color)
        {
            uint A = Color >> 24;
            return 0xFF000000 | (A << 16) | (A << 8) | A;
        }

        /// <summary>A grey of the level Value with the alpha Alpha.</summary>
        public static uint GetColorUFromAlpha(int Alpha, byte Value)
        {
            return ((uint)(Alpha & 0xFF) << 24) | ((uint)Value << 16) | ((uint)Value << 8) | Value;
        }

        /// <summary>Colour lighter (Delta &gt; 0) or darker (Delta &lt; 0) by Delta on each channel.</summary>
        public static uint GetColorU(uint Color, int Delta)
        {
            TDDrawColorS C = new TDDrawColorS(Color);
            return MakeColor(C.A, C.R + Delta, C.G + Delta, C.B + Delta);
        }

        /// <summary>A related colour: lighter or darker by Delta on each channel.</summary>
        public static uint GetColorReference(uint Color, int Delta)
        {
            return GetColorU(Color, Delta);
        }

        /// <summary>Color laid over BackColor with Color's alpha; the result is opaque.</summary>
        public static uint GetAlphaColor(uint Color, uint BackColor)
        {
            return Blend(BackColor | 0xFF000000, Color);
        }

        /// <summary>Both colours combined as two layers on top of each other (multiplied).</summary>
        public static uint GetColorCombineU(uint Color1, uint Color2)
        {
            TDDrawColorS A = new TDDrawColorS(Color1), B = new TDDrawColorS(Color2);
            return MakeColor(Math.Max(A.A, B.A), A.R * B.R / 255, A.G * B.G / 255, A.B * B.B / 255);
        }

        public static uint GetColorCombineU(uint Color1, uint Color2, uint Color3)
        {
            return GetColorCombineU(GetColorCombineU(Color1, Color2), Color3);
        }

        /// <summary>The colour as a disabled one: its grey with the alpha Alpha.</summary>
        public static uint GetColorDisable(uint Color, int Alpha)
        {
            uint Grey = (((Color >> 16) & 0xFF) * 30 + ((Color >> 8) & 0xFF) * 59 + (Color & 0xFF) * 11) / 100;
            return ((uint)(Alpha & 0xFF) << 24) | (Grey << 16) | (Grey << 8) | Grey;
        }
    }
}
