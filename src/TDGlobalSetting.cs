using System;
using System.Diagnostics;
using System.Text;

using System.Windows.Forms;
using System.Drawing;

using TDMedia;
using TDDraw;

namespace TDDrawUser
{
    /// <summary>
    /// Allgemeine globale Einstellungen
    /// </summary>
    public class TDGlobalSetting
    {
        /// <summary>
        /// Static fields start at their defaults, so ZoomFactor is 0 until it is assigned or
        /// LoadValues runs, and every Zoom method that uses it returns 0 (or 1 for the Min
        /// variants) until then.
        /// </summary>
        private static bool MyShowWindow;
        /// <summary>
        /// Read only by SaveValues: when true, saving also starts a new instance of the executable.
        /// Neither this nor UseAdmin is loaded or saved.
        /// </summary>
        private static bool MyUseRestart;
        /// <summary>
        /// Used only together with UseRestart: the new instance is started with the "runas" verb,
        /// which asks Windows for elevation.
        /// </summary>
        private static bool MyUseAdmin;
        private static double MyZoomFactor;
        private static double MyDisplayFactor;
        private static string MyDisplayISOLanguage;

        public static bool ShowWindow
        {
            get { return MyShowWindow; }
            set { MyShowWindow = value; }
        }
        public static bool UseRestart
        {
            get { return MyUseRestart; }
            set { MyUseRestart = value; }
        }
        public static bool UseAdmin
        {
            get { return MyUseAdmin; }
            set { MyUseAdmin = value; }
        }
        /// <summary>
        /// Benutzerdefinierter Zoomfaktor (Standard = 1)
        /// </summary>
        public static double ZoomFactor
        {
            get { return MyZoomFactor; }
            // Assigning through this property, not the field, is what rescales the menu and
            // default fonts; LoadValues relies on that.
            set 
            {
                MyZoomFactor = value;
                TDDrawFont.UpdateMenuFont((float)MyZoomFactor);
                TDDrawFont.UpdateDefaultFont((float)MyZoomFactor);
            }
        }
        /// <summary>
        /// Empfohlener Zoomfaktor (Standard = 1), wird anhand der Bildschirmauflösung bestimmt
        /// </summary>
        public static double DisplayFactor
        {
            get { return MyDisplayFactor; }
            set { MyDisplayFactor = value; }
        }
        /// <summary>
        /// Die ISO Namen der verfügbaren Sprachen überschreiben
        /// </summary>
        public static string DisplayISOLanguage
        {
            get { return MyDisplayISOLanguage; }
            set { MyDisplayISOLanguage = value; }
        }

        /// <summary>
        /// Recommended factor from the primary screen height only; width and system DPI play no
        /// part. Example: a height of 2160 gives 2, a height of 1080 gives 1, and the result is
        /// never above 4.
        /// </summary>
        static TDGlobalSetting()
        {
            int Height = Screen.PrimaryScreen.Bounds.Height;
            // Bestimmt Faktor für empfohlene Größen, festgelegt durch die Bildschirmauflösung
            if (Height > 4000)
                MyDisplayFactor = 4;
            else if (Height > 3000)
                MyDisplayFactor = 3;
            else if (Height > 2000)
                MyDisplayFactor = 2;
            else
                MyDisplayFactor = 1;
        }

        /// <summary>
        /// Skaliert den Vektor, hinsichtlich des Zoomfaktors
        /// </summary>
        /// <param name="Size">Das Maß das skaliert werden soll</param>
        /// <returns>Das skalierte Maß</returns>
        public static Size ZoomSize(Size Size)
        {
            Size.Width = (int)(Size.Width * MyZoomFactor);
            Size.Height = (int)(Size.Height * MyZoomFactor);
            return Size;
        }
        /// <summary>
        /// Skaliert den Vektor, hinsichtlich des Zoomfaktors
        /// </summary>
        /// <param name="Width">Die Breite die skaliert werden soll</param>
        /// <param name="Height">Die Höhe die skaliert werden soll</param>
        /// <returns>Das skalierte Maß</returns>
        public static Size ZoomSize(int Width, int Height)
        {
            Width = (int)(Width * MyZoomFactor);
            Height = (int)(Height * MyZoomFactor);
            return new Size(Width, Height);
        }
        /// <summary>
        /// Skaliert den Vektor, hinsichtlich des Zoomfaktors, bis zu einer minmalen Größe von 1
        /// </summary>
        /// <param name="Width">Die Breite die skaliert werden soll</param>
        /// <param name="Height">Die Höhe die skaliert werden soll</param>
        /// <returns>Das skalierte Maß</returns>
        public static Size ZoomSizeMin(int Width, int Height)
        {
            Width = (int)(Width * MyZoomFactor);
            Height = (int)(Height * MyZoomFactor);
            if (Width < 1) Width = 1;
            if (Height < 1) Height = 1;
            return new Size(Width, Height);
        }
        /// <summary>
        /// Skaliert den Vektor, hinsichtlich des angegebenen Faktors
        /// </summary>
        /// <param name="Factor">Faktor der mit dem angegebenen Maß multipliziert wird</param>
        /// <param name="Size">Das Maß das skaliert werden soll</param>
        /// <returns>Das skalierte Maß</returns>
        public static Size ZoomSize(double Factor, Size Size)
        {
            Size.Width = (int)(Size.Width * Factor);
            Size.Height = (int)(Size.Height * Factor);
            return Size;
        }
        /// <summary>
        /// Skaliert den Vektor, hinsichtlich des angegebenen Faktors
        /// </summary>
        /// <param name="Factor">Faktor der mit der angegebenen Breite und Höhe multipliziert wird</param>
        /// <param name="Width">Die Breite die skaliert werden soll</param>
        /// <param name="Height">Die Höhe die skaliert werden soll</param>
        /// <returns>Das skalierte Maß</returns>
        public static Size ZoomSize(double Factor, int Width, int Height)
        {
            Width = (int)(Width * Factor);
            Height = (int)(Height * Factor);
            return new Size(Width, Height);
        }
        /// <summary>
        /// Skaliert den Vektor, hinsichtlich des angegebenen Faktors, bis zu einer minmalen Größe von 1
        /// </summary>
        /// <param name="Factor">Faktor der mit dem angegebenen Maß multipliziert wird</param>
        /// <param name="Size">Das Maß das skaliert werden soll</param>
        /// <returns>Das skalierte Maß</returns>
        public static Size ZoomSizeMin(double Factor, Size Size)
        {
            Size.Width = (int)(Size.Width * Factor);
            Size.Height = (int)(Size.Height * Factor);
            if (Size.Width < 1) Size.Width = 1;
            if (Size.Height < 1) Size.Height = 1;
            return Size;
        }
        /// <summary>
        /// Skaliert den Vektor, hinsichtlich des angegebenen Faktors, bis zu einer minmalen Größe von 1
        /// </summary>
        /// <param name="Factor">Faktor der mit der angegebenen Breite und Höhe multipliziert wird</param>
        /// <param name="Width">Die Breite die skaliert werden soll</param>
        /// <param name="Height">Die Höhe die skaliert werden soll</param>
        /// <returns>Das skalierte Maß</returns>
        public static Size ZoomSizeMin(double Factor, int Width, int Height)
        {
            Width = (int)(Width * Factor);
            Height = (int)(Height * Factor);
            if (Width < 1) Width = 1;
            if (Height < 1) Height = 1;
            return new Size(Width, Height);
        }
        /// <summary>
        /// Skaliert den Vektor, hinsichtlich des angegebenen Faktors, die Nachkommastellen werden gerundet
        /// </summary>
        /// <param name="Factor">Faktor der mit der angegebenen Breite und Höhe multipliziert wird</param>
        /// <param name="Width">Die Breite die skaliert werden soll</param>
        /// <param name="Height">Die Höhe die skaliert werden soll</param>
        /// <returns>Das skalierte Maß</returns>
        public static Size ZoomSizeMax(double Factor, int Width, int Height)
        {
            Width = (int)(Width * Factor + 0.5);
            Height = (int)(Height * Factor + 0.5);
            return new Size(Width, Height);
        }
        /// <summary>
        /// Skaliert das Rechteck, hinsichtlich des Zoomfaktors
        /// </summary>
        /// <param name="Rect">Das Rechteck das skaliert werden soll</param>
        /// <returns>Das skalierte Rechteck</returns>
        public static Rectangle ZoomRectangle(Rectangle Rect)
        {
            Rect.X = (int)(Rect.X * MyZoomFactor);
            Rect.Y = (int)(Rect.Y * MyZoomFactor);
            Rect.Width = (int)(Rect.Width * MyZoomFactor);
            Rect.Height = (int)(Rect.Height * MyZoomFactor);
            return Rect;
        }
        /// <summary>
        /// Skaliert das Rechteck, hinsichtlich des Zoomfaktors
        /// </summary>
        /// <param name="X">Die X Koordinate die skaliert werden soll</param>
        /// <param name="Y">Die Y Koordinate die skaliert werden soll</param>
        /// <param name="Width">Die Breite die skaliert werden soll</param>
        /// <param name="Height">Die Höhe die skaliert werden soll</param>
        /// <returns>Das skalierte Rechteck</returns>
        public static Rectangle ZoomRectangle(int X, int Y, int Width, int Height)
        {
            X = (int)(X * MyZoomFactor);
            Y = (int)(Y * MyZoomFactor);
            Width = (int)(Width * MyZoomFactor);
            Height = (int)(Height * MyZoomFactor);
            return new Rectangle(X, Y, Width, Height);
        }
        /// <summary>
        /// Skaliert das Rechteck, hinsichtlich des Zoomfaktors, bis zu einer minmalen Größe von 1
        /// </summary>
        /// <param name="X">Die X Koordinate die skaliert werden soll</param>
        /// <param name="Y">Die Y Koordinate die skaliert werden soll</param>
        /// <param name="Width">Die Breite die skaliert werden soll</param>
        /// <param name="Height">Die Höhe die skaliert werden soll</param>
        /// <returns>Das skalierte Rechteck</returns>
        public static Rectangle ZoomRectangleMin(int X, int Y, int Width, int Height)
        {
            X = (int)(X * MyZoomFactor);
            Y = (int)(Y * MyZoomFactor);
            Width = (int)(Width * MyZoomFactor);
            Height = (int)(Height * MyZoomFactor);
            if (X < 1) X = 1;
            if (Y < 1) Y = 1;
            if (Width < 1) Width = 1;
            if (Height < 1) Height = 1;
            return new Rectangle(X, Y, Width, Height);
        }
        /// <summary>
        /// Skaliert den Padding, hinsichtlich des Zoomfaktors
        /// </summary>
        /// <param name="Padding">Der Padding der skaliert werden soll</param>
        /// <returns>Der skalierte Padding</returns>
        public static Padding ZoomPadding(Padding Padding)
        {
            Padding.Left = (int)(Padding.Left * MyZoomFactor);
            Padding.Top = (int)(Padding.Top * MyZoomFactor);
            Padding.Right = (int)(Padding.Right * MyZoomFactor);
            Padding.Bottom = (int)(Padding.Bottom * MyZoomFactor);
            return Padding;
        }
        /// <summary>
        /// Skaliert den Padding, hinsichtlich des Zoomfaktors
        /// </summary>
        /// <param name="Size">Der Abstand der skaliert werden soll</param>
        /// <returns>Der skalierte Padding</returns>
        public static Padding ZoomPadding(int Size)
        {
            Size = (int)(Size * MyZoomFactor);
            return new Padding(Size, Size, Size, Size);
        }
        /// <summary>
        /// Skaliert den Padding, hinsichtlich des Zoomfaktors
        /// </summary>
        /// <param name="Left">Der Abstand links der skaliert werden soll</param>
        /// <param name="Top">Der Abstand oben der skaliert werden soll</param>
        /// <param name="Right">Der Abstand rechts der skaliert werden soll</param>
        /// <param name="Bottom">Der Abstand unten der skaliert werden soll</param>
        /// <returns>Der skalierte Padding</returns>
        public static Padding ZoomPadding(int Left, int Top, int Right, int Bottom)
        {
            Left = (int)(Left * MyZoomFactor);
            Top = (int)(Top * MyZoomFactor);
            Right = (int)(Right * MyZoomFactor);
            Bottom = (int)(Bottom * MyZoomFactor);
            return new Padding(Left, Top, Right, Bottom);
        }
        /// <summary>
        /// Skaliert den Padding, hinsichtlich des Zoomfaktors, bis zu einer minmalen Größe von 1
        /// </summary>
        /// <param name="Size">Der Abstand der skaliert werden soll</param>
        /// <returns>Der skalierte Padding</returns>
        public static Padding ZoomPaddingMin(int Size)
        {
            Size = (int)(Size * MyZoomFactor);
            if (Size < 1) Size = 1;
            return new Padding(Size, Size, Size, Size);
        }
        /// <summary>
        /// Skaliert den Padding, hinsichtlich des Zoomfaktors, bis zu einer minmalen Größe von 1
        /// </summary>
        /// <param name="Left">Der Abstand links der skaliert werden soll</param>
        /// <param name="Top">Der Abstand oben der skaliert werden soll</param>
        /// <param name="Right">Der Abstand rechts der skaliert werden soll</param>
        /// <param name="Bottom">Der Abstand unten der skaliert werden soll</param>
        /// <returns>Der skalierte Padding</returns>
        public static Padding ZoomPaddingMin(int Left, int Top, int Right, int Bottom)
        {
            Left = (int)(Left * MyZoomFactor);
            Top = (int)(Top * MyZoomFactor);
            Right = (int)(Right * MyZoomFactor);
            Bottom = (int)(Bottom * MyZoomFactor);
            if (Left < 1) Left = 1;
            if (Top < 1) Top = 1;
            if (Right < 1) Right = 1;
            if (Bottom < 1) Bottom = 1;
            return new Padding(Left, Top, Right, Bottom);
        }
        /// <summary>
        /// Skaliert den Padding, hinsichtlich des angegebenen Faktors
        /// </summary>
        /// <param name="Factor">Faktor, der mit dem Abstand multipliziert wird</param>
        /// <param name="Padding">Der Padding der skaliert werden soll</param>
        /// <returns>Der skalierte Padding</returns>
        public static Padding ZoomPadding(double Factor, Padding Padding)
        {
            Padding.Left = (int)(Padding.Left * Factor);
            Padding.Top = (int)(Padding.Top * Factor);
            Padding.Right = (int)(Padding.Right * Factor);
            Padding.Bottom = (int)(Padding.Bottom * Factor);
            return Padding;
        }
        /// <summary>
        /// Skaliert den Padding, hinsichtlich des angegebenen Faktors
        /// </summary>
        /// <param name="Factor">Faktor, der mit dem Abstand multipliziert wird</param>
        /// <param name="Size">Der Abstand der skaliert werden soll</param>
        /// <returns>Der skalierte Padding</returns>
        public static Padding ZoomPadding(double Factor, int Size)
        {
            Size = (int)(Size * Factor);
            return new Padding(Size, Size, Size, Size);
        }
        /// <summary>
        /// Skaliert den Padding, hinsichtlich des angegebenen Faktors
        /// </summary>
        /// <param name="Factor">Faktor, der mit den Abständen multipliziert wird</param>
        /// <param name="Left">Der Abstand links der skaliert werden soll</param>
        /// <param name="Top">Der Abstand oben der skaliert werden soll</param>
        /// <param name="Right">Der Abstand rechts der skaliert werden soll</param>
        /// <param name="Bottom">Der Abstand unten der skaliert werden soll</param>
        /// <returns>Der skalierte Padding</returns>
        public static Padding ZoomPadding(double Factor, int Left, int Top, int Right, int Bottom)
        {
            Left = (int)(Left * Factor);
            Top = (int)(Top * Factor);
            Right = (int)(Right * Factor);
            Bottom = (int)(Bottom * Factor);
            return new Padding(Left, Top, Right, Bottom);
        }
        /// <summary>
        /// Skaliert den Padding, hinsichtlich des angegebenen Faktors, die Nachkommastellen werden gerundet
        /// </summary>
        /// <param name="Factor">Faktor, der mit den Abständen multipliziert wird</param>
        /// <param name="Left">Der Abstand links der skaliert werden soll</param>
        /// <param name="Top">Der Abstand oben der skaliert werden soll</param>
        /// <param name="Right">Der Abstand rechts der skaliert werden soll</param>
        /// <param name="Bottom">Der Abstand unten der skaliert werden soll</param>
        /// <returns>Der skalierte Padding</returns>
        public static Padding ZoomPaddingMax(double Factor, int Left, int Top, int Right, int Bottom)
        {
            Left = (int)(Left * Factor + 0.5);
            Top = (int)(Top * Factor + 0.5);
            Right = (int)(Right * Factor + 0.5);
            Bottom = (int)(Bottom * Factor + 0.5);
            return new Padding(Left, Top, Right, Bottom);
        }
        /// <summary>
        /// Skaliert den Punkt, hinsichtlich des Zoomfaktors
        /// </summary>
        /// <param name="Point">Der Punkt der skaliert werden soll</param>
        /// <returns>Der skalierte Punkt</returns>
        public static Point ZoomPoint(Point Point)
        {
            Point.X = (int)(Point.X * MyZoomFactor);
            Point.Y = (int)(Point.Y * MyZoomFactor);
            return Point;
        }
        /// <summary>
        /// Skaliert den Punkt, hinsichtlich des Zoomfaktors
        /// </summary>
        /// <param name="X">Die X Koordinate die skaliert werden soll</param>
        /// <param name="Y">Die Y Koordinate die skaliert werden soll</param>
        /// <returns>Der skalierte Punkt</returns>
        public static Point ZoomPoint(int X, int Y)
        {
            X = (int)(X * MyZoomFactor);
            Y = (int)(Y * MyZoomFactor);
            return new Point(X, Y);
        }
        /// <summary>
        /// Skaliert den Punkt, hinsichtlich des Zoomfaktors, bis zu einer minmalen Größe von 1
        /// </summary>
        /// <param name="X">Die X Koordinate die skaliert werden soll</param>
        /// <param name="Y">Die Y Koordinate die skaliert werden soll</param>
        /// <returns>Der skalierte Punkt</returns>
        public static Point ZoomPointMin(int X, int Y)
        {
            X = (int)(X * MyZoomFactor);
            Y = (int)(Y * MyZoomFactor);
            if (X < 1) X = 1;
            if (Y < 1) Y = 1;
            return new Point(X, Y);
        }
        /// <summary>
        /// Skaliert den Punkt, hinsichtlich des angegebenen Faktors
        /// </summary>
        /// <param name="Factor">Faktor, der mit dem angegebenen Punkt multipliziert wird</param>
        /// <param name="Point">Der Punkt der skaliert werden soll</param>
        /// <returns>Der skalierte Punkt</returns>
        public static Point ZoomPoint(double Factor, Point Point)
        {
            Point.X = (int)(Point.X * Factor);
            Point.Y = (int)(Point.Y * Factor);
            return Point;
        }
        /// <summary>
        /// Skaliert den Punkt, hinsichtlich des angegebenen Faktors
        /// </summary>
        /// <param name="Factor">Faktor, der mit der X und der Y Koordinate multipliziert wird</param>
        /// <param name="X">Die X Koordinate die skaliert werden soll</param>
        /// <param name="Y">Die Y Koordinate die skaliert werden soll</param>
        /// <returns>Der skalierte Punkt</returns>
        public static Point ZoomPoint(double Factor, int X, int Y)
        {
            X = (int)(X * Factor);
            Y = (int)(Y * Factor);
            return new Point(X, Y);
        }
        /// <summary>
        /// Skaliert den Punkt, hinsichtlich des angegebenen Faktors, bis zu einer minmalen Größe von 1
        /// </summary>
        /// <param name="Factor">Faktor, der mit dem angegebenen Punkt multipliziert wird</param>
        /// <param name="Point">Der Punkt der skaliert werden soll</param>
        /// <returns>Der skalierte Punkt</returns>
        public static Point ZoomPointMin(double Factor, Point Point)
        {
            Point.X = (int)(Point.X * Factor);
            Point.Y = (int)(Point.Y * Factor);
            if (Point.X < 1) Point.X = 1;
            if (Point.Y < 1) Point.Y = 1;
            return Point;
        }
        /// <summary>
        /// Skaliert den Punkt, hinsichtlich des angegebenen Faktors, die Nachkommastellen werden gerundet
        /// </summary>
        /// <param name="Factor">Faktor, der mit der X und der Y Koordinate multipliziert wird</param>
        /// <param name="X">Die X Koordinate die skaliert werden soll</param>
        /// <param name="Y">Die Y Koordinate die skaliert werden soll</param>
        /// <returns>Der skalierte Punkt</returns>
        public static Point ZoomPointMax(double Factor, int X, int Y)
        {
            X = (int)(X * Factor + 0.5);
            Y = (int)(Y * Factor + 0.5);
            return new Point(X, Y);
        }
        /// <summary>
        /// Skaliert die ganze Zahl, hinsichtlich des Zoomfaktors
        /// </summary>
        /// <param name="Value">Die Zahl die skaliert werden soll</param>
        /// <returns>Die skalierte Zahl</returns>
        public static int ZoomInt32(int Value)
        {
            Value = (int)(Value * MyZoomFactor);
            return Value;
        }
        /// <summary>
        /// Skaliert die ganze Zahl, hinsichtlich des Zoomfaktors, bis zu einer minmalen Größe von 1
        /// </summary>
        /// <param name="Value">Die Zahl die skaliert werden soll</param>
        /// <returns>Die skalierte Zahl</returns>
        public static int ZoomInt32Min(int Value)
        {
            Value = (int)(Value * MyZoomFactor);
            if (Value < 1) Value = 1;
            return Value;
        }
        /// <summary>
        /// Skaliert die ganze Zahl, hinsichtlich des angegebenen Faktors
        /// </summary>
        /// <param name="Factor">Faktor, der mit der Zahl multipliziert wird</param>
        /// <param name="Value">Die Zahl die skaliert werden soll</param>
        /// <returns>Die skalierte Zahl</returns>
        public static int ZoomInt32(double Factor, int Value)
        {
            Value = (int)(Value * Factor);
            return Value;
        }
        /// <summary>
        /// Skaliert die ganze Zahl, hinsichtlich des angegebenen Faktors, bis zu einer minmalen Größe von 1
        /// </summary>
        /// <param name="Factor">Faktor, der mit der Zahl multipliziert wird</param>
        /// <param name="Value">Die Zahl die skaliert werden soll</param>
        /// <returns>Die skalierte Zahl</returns>
        public static int ZoomInt32Min(double Factor, int Value)
        {
            Value = (int)(Value * Factor);
            if (Value < 1) Value = 1;
            return Value;
        }
        /// <summary>
        /// Skaliert das Bild, hinsichtlich des Zoomfaktors
        /// </summary>
        /// <param name="Bitmap">Referenz auf das Bild</param>
        /// <returns>Das skalierte Bild</returns>
        public static TDDrawImage ZoomImage(Bitmap Bitmap)
        {
            TDDrawImage MyResourceImage = new TDDrawImage(Bitmap);
            int Width = (int)(Bitmap.Width * MyZoomFactor);
            int Height = (int)(Bitmap.Height * MyZoomFactor);
            if (Width == 0) Width = 1;
            if (Height == 0) Height = 1;
            TDDrawImage MyBrushImage = new TDDrawImage(Width, Height, true);
            TDDrawSurface MyBrushSurface = new TDDrawSurface(MyBrushImage);
            MyBrushSurface.DrawImageHighQuality(MyResourceImage);
            return MyBrushImage;
        }
        /// <summary>
        /// Skaliert das Bild, hinsichtlich des angegebenen Faktors
        /// </summary>
        /// <param name="Factor">Faktor, der mit der X und der Y Koordinate multipliziert wird</param>
        /// <param name="ResourceImage">Referenz auf das Bild</param>
        /// <param name="ItemWidth">Breite des Bildobjektes</param>
        /// <param name="ItemHeight">Höhe des Bildobjektes</param>
        /// <returns>Das skalierte Bild</returns>
        public static TDDrawImage ZoomImage(double Factor, TDDrawImage ResourceImage, int ItemWidth, int ItemHeight)
        {
            // Integer division: trailing pixels that do not fill a whole item are dropped. A strip
            // narrower than one item still yields one item.
            int ItemCount = ResourceImage.Width / ItemWidth;
            int ZoomItemWidth = (int)(ItemWidth * Factor);
            int ZoomItemHeight = (int)(ItemHeight * Factor);
            if (ItemCount == 0) ItemCount = 1;
            if (ZoomItemWidth == 0) ZoomItemWidth = 1;
            if (ZoomItemHeight == 0) ZoomItemHeight = 1;
            TDDrawImage MyBrushImage = new TDDrawImage(ZoomItemWidth * ItemCount, ZoomItemHeight, true);
            TDDrawSurface MyBrushSurface = new TDDrawSurface();
            // The clip confines each draw to its own cell, so DrawImageHighQuality stretches one
            // source item into exactly one target cell.
            for (int Index = 0; Index < ItemCount; Index++)
            {
                MyBrushSurface.SetClip(MyBrushImage, ZoomItemWidth * Index, 0, ZoomItemWidth, ZoomItemHeight);
                MyBrushSurface.DrawImageHighQuality(new TDDrawImage(ResourceImage, ItemWidth * Index, 0, ItemWidth, ItemHeight));
            }
            return MyBrushImage;
        }
        /// <summary>
        /// Skaliert das Bild, hinsichtlich des Zoomfaktors
        /// </summary>
        /// <param name="Small">Referenz auf das Bild für 100% Skalierung</param>
        /// <param name="Middle">Referenz auf das Bild für 200% Skalierung</param>
        /// <param name="Large">Referenz auf das Bild für 300% Skalierung</param>
        /// <param name="ItemWidth">Die Breite des Bildobjektes für 100% Skalierung</param>
        /// <param name="ItemHeight">Die Höhe des Bildobjektes für 100% Skalierung</param>
        /// <returns>Das skalierte Bild</returns>
        public static TDDraw.TDDrawImage ZoomImage(Bitmap Small, Bitmap Middle, Bitmap Large, int ItemWidth, int ItemHeight)
        {
            TDDraw.TDDrawImage MyResourceImage = null;
            Size MyItemSize = new Size(ItemWidth, ItemHeight);
            int ImageType = 0;
            if (MyZoomFactor < 2)
            {
                // An exact match returns the source strip unscaled. No item splitting or
                // resampling is done.
                if (MyZoomFactor == 1) return new TDDraw.TDDrawImage(Small);
            }
            else if (MyZoomFactor < 3)
            {
                if (Middle != null)
                {
                    if (MyZoomFactor == 2) return new TDDraw.TDDrawImage(Middle);
                    ImageType = 1;
                }
            }
            else if (Large != null)
            {
                if (MyZoomFactor == 3) return new TDDraw.TDDrawImage(Large);
                ImageType = 2;
            }
            else if (Middle != null)
            {
                ImageType = 1;
            }
            switch (ImageType)
            {
                case 0: MyResourceImage = new TDDraw.TDDrawImage(Small); break;
                // Middle and Large hold the same items at 2x and 3x, so the source cell size grows
                // with them while the item count is still taken from Small.
                case 1: MyResourceImage = new TDDraw.TDDrawImage(Middle); MyItemSize = new Size(ItemWidth * 2, ItemHeight * 2); break;
                case 2: MyResourceImage = new TDDraw.TDDrawImage(Large); MyItemSize = new Size(ItemWidth * 3, ItemHeight * 3); break;
            }
            int ItemCount = Small.Width / ItemWidth;
            // The target cell always follows the requested factor, not the chosen source. Example:
            // ItemWidth 16 at factor 2.5 gives 40 px cells cut from 32 px Middle cells.
            int ZoomItemWidth = (int)(ItemWidth * MyZoomFactor);
            int ZoomItemHeight = (int)(ItemHeight * MyZoomFactor);
            if (ItemCount == 0) ItemCount = 1;
            if (ZoomItemWidth == 0) ZoomItemWidth = 1;
            if (ZoomItemHeight == 0) ZoomItemHeight = 1;
            TDDrawImage MyBrushImage = new TDDrawImage(ZoomItemWidth * ItemCount, ZoomItemHeight, true);
            TDDrawSurface MyBrushSurface = new TDDrawSurface();
            for (int Index = 0; Index < ItemCount; Index++)
            {
                MyBrushSurface.SetClip(MyBrushImage, ZoomItemWidth * Index, 0, ZoomItemWidth, ZoomItemHeight);
                MyBrushSurface.DrawImageHighQuality(new TDDrawImage(MyResourceImage, MyItemSize.Width * Index, 0, MyItemSize.Width, MyItemSize.Height));
            }
            return MyBrushImage;
        }
        /// <summary>
        /// Skaliert das Bild, hinsichtlich des angegebenen Faktors
        /// </summary>
        /// <param name="Factor">Faktor, der mit der X und der Y Koordinate multipliziert wird</param>
        /// <param name="Small">Referenz auf das Bild für 100% Skalierung</param>
        /// <param name="Middle">Referenz auf das Bild für 200% Skalierung</param>
        /// <param name="Large">Referenz auf das Bild für 300% Skalierung</param>
        /// <param name="ItemWidth">Die Breite des Bildobjektes für 100% Skalierung</param>
        /// <param name="ItemHeight">Die Höhe des Bildobjektes für 100% Skalierung</param>
        /// <returns>Das skalierte Bild</returns>
        public static TDDrawImage ZoomImage(double Factor, Bitmap Small, Bitmap Middle, Bitmap Large, int ItemWidth, int ItemHeight)
        {
            TDDrawImage MyResourceImage = null;
            Size MyItemSize = new Size(ItemWidth, ItemHeight);
            int ImageType = 0;
            if (Factor < 2)
            {
                if (Factor == 1) return new TDDrawImage(Small);
            }
            else if (Factor < 3)
            {
                if (Middle != null)
                {
                    if (Factor == 2) return new TDDrawImage(Middle);
                    ImageType = 1;
                }
            }
            else if (Large != null)
            {
                if (Factor == 3) return new TDDrawImage(Large);
                ImageType = 2;
            }
            else if (Middle != null)
            {
                ImageType = 1;
            }
            switch (ImageType)
            {
                case 0: MyResourceImage = new TDDrawImage(Small); break;
                case 1: MyResourceImage = new TDDrawImage(Middle); MyItemSize = new Size(ItemWidth * 2, ItemHeight * 2); break;
                case 2: MyResourceImage = new TDDrawImage(Large); MyItemSize = new Size(ItemWidth * 3, ItemHeight * 3); break;
            }
            int ItemCount = Small.Width / ItemWidth;
            int ZoomItemWidth = (int)(ItemWidth * Factor);
            int ZoomItemHeight = (int)(ItemHeight * Factor);
            if (ItemCount == 0) ItemCount = 1;
            if (ZoomItemWidth == 0) ZoomItemWidth = 1;
            if (ZoomItemHeight == 0) ZoomItemHeight = 1;
            TDDrawImage MyBrushImage = new TDDrawImage(ZoomItemWidth * ItemCount, ZoomItemHeight, true);
            TDDrawSurface MyBrushSurface = new TDDrawSurface();
            for (int Index = 0; Index < ItemCount; Index++)
            {
                MyBrushSurface.SetClip(MyBrushImage, ZoomItemWidth * Index, 0, ZoomItemWidth, ZoomItemHeight);
                MyBrushSurface.DrawImageHighQuality(new TDDrawImage(MyResourceImage, MyItemSize.Width * Index, 0, MyItemSize.Width, MyItemSize.Height));
            }
            return MyBrushImage;
        }
        /// <summary>
        /// Skaliert die Bilder, hinsichtlich des Zoomfaktors
        /// </summary>
        /// <param name="Small">Referenz auf das Bild für 100% Skalierung</param>
        /// <param name="Middle">Referenz auf das Bild für 200% Skalierung</param>
        /// <param name="Large">Referenz auf das Bild für 300% Skalierung</param>
        /// <param name="ItemWidth">Die Breite des Bildobjektes für 100% Skalierung</param>
        /// <param name="ItemHeight">Die Höhe des Bildobjektes für 100% Skalierung</param>
        /// <returns>Ein Array von skalierten Bildern</returns>
        public static TDDrawImage[] ZoomImageArray(Bitmap Small, Bitmap Middle, Bitmap Large, int ItemWidth, int ItemHeight)
        {
            TDDrawImage MyResourceImage = null;
            Size MyItemSize = new Size(ItemWidth, ItemHeight);
            int ImageType = 0;
            int ItemCount = Small.Width / ItemWidth;
            TDDrawSurface MySurface = new TDDrawSurface();
            TDDrawImage[] MyArray = new TDDrawImage[ItemCount];
            if (MyZoomFactor < 2)
            {
                if (MyZoomFactor == 1)
                {
                    MyResourceImage = new TDDrawImage(Small);
                    for (int Index = 0; Index < ItemCount; Index++)
                    {
                        MyArray[Index] = new TDDrawImage(ItemWidth, ItemHeight, true);
                        MySurface.SetClip(MyArray[Index]);
                        // Exact factor: a plain copy of one cell at its native size, without
                        // resampling.
                        MySurface.DrawImage(0, 0, ItemWidth, ItemHeight, MyResourceImage, ItemWidth * Index, 0);
                    }
                    return MyArray;
                }
            }
            else if (MyZoomFactor < 3)
            {
                if (Middle != null)
                {
                    if (MyZoomFactor == 2)
                    {
                        MyResourceImage = new TDDrawImage(Middle);
                        for (int Index = 0; Index < ItemCount; Index++)
                        {
                            MyArray[Index] = new TDDrawImage(ItemWidth * 2, ItemHeight * 2, true);
                            MySurface.SetClip(MyArray[Index]);
                            MySurface.DrawImage(0, 0, ItemWidth * 2, ItemHeight * 2, MyResourceImage, ItemWidth * 2 * Index, 0);
                        }
                        return MyArray;
                    }
                    ImageType = 1;
                }
            }
            else if (Large != null)
            {
                if (MyZoomFactor == 3)
                {
                    MyResourceImage = new TDDrawImage(Large);
                    for (int Index = 0; Index < ItemCount; Index++)
                    {
                        MyArray[Index] = new TDDrawImage(ItemWidth * 3, ItemHeight * 3, true);
                        MySurface.SetClip(MyArray[Index]);
                        MySurface.DrawImage(0, 0, ItemWidth * 3, ItemHeight * 3, MyResourceImage, ItemWidth * 3 * Index, 0);
                    }
                    return MyArray;
                }
                ImageType = 2;
            }
            else if (Middle != null)
            {
                ImageType = 1;
            }
            switch (ImageType)
            {
                case 0: MyResourceImage = new TDDrawImage(Small); break;
                case 1: MyResourceImage = new TDDrawImage(Middle); MyItemSize = new Size(ItemWidth * 2, ItemHeight * 2); break;
                case 2: MyResourceImage = new TDDrawImage(Large); MyItemSize = new Size(ItemWidth * 3, ItemHeight * 3); break;
            }
            int ZoomItemWidth = (int)(ItemWidth * MyZoomFactor);
            int ZoomItemHeight = (int)(ItemHeight * MyZoomFactor);
            // Non-exact factor: each cell is resampled from the chosen source into a cell of
            // ItemWidth and ItemHeight times the factor.
            for (int Index = 0; Index < ItemCount; Index++)
            {
                MyArray[Index] = new TDDrawImage(ZoomItemWidth, ZoomItemHeight, true);
                MySurface.SetClip(MyArray[Index]);
                MySurface.DrawImageHighQuality(new TDDrawImage(MyResourceImage, MyItemSize.Width * Index, 0, MyItemSize.Width, MyItemSize.Height));
            }
            return MyArray;
        }

        /// <summary>
        /// Lädt die TDGlobalSetting Einstellungen aus der Konfigurationsdatei
        /// </summary>
        public static void LoadValues()
        {
            // GetModuleAlways is used here, while SaveValues uses GetModule, which it checks for
            // null.
            TDSetting MySetting = TDSetting.GetModuleAlways("TDGlobalSetting");
            MyShowWindow = MySetting.GetBoolean("ShowWindow", true);
            // Bounds 1 and 4 are passed, and the screen-derived value from the static constructor
            // serves as the default.
            MyDisplayFactor = MySetting.GetDouble("DisplayFactor", 1, 4, MyDisplayFactor);
            MyDisplayISOLanguage = MySetting.GetString("DisplayISOLanguage", TDMultiLanguage.TwoLetterISOLanguageName);
            // Assigned through the property so the fonts are rescaled as well. The zoom factor
            // itself is not stored and always starts at the display factor.
            ZoomFactor = MyDisplayFactor;
        }
        /// <summary>
        /// Speichert die TDGlobalSetting Einstellungen in die Konfigurationsdatei
        /// </summary>
        public static void SaveValues()
        {
            TDSetting MySetting = TDSetting.GetModule("TDGlobalSetting");
            // With no module entry nothing of this class is written, but the save of all modules
            // still runs.
            if (MySetting == null) TDSetting.SaveModule(); // alle Einstellungen speichern
            else
            {
                MySetting.SetBoolean("ShowWindow", MyShowWindow);
                MySetting.SetDouble("DisplayFactor", MyDisplayFactor);
                MySetting.SetString("DisplayISOLanguage", MyDisplayISOLanguage);
                TDSetting.SaveModule(); // alle Einstellungen speichern
            }
            // Only a new instance is started; this process keeps running and has to be ended by
            // the caller.
            if (MyUseRestart)
            {
                try
                {
                    if (MyUseAdmin)
                    {
                        ProcessStartInfo info = new ProcessStartInfo(Application.ExecutablePath);
                        info.Verb = "runas";
                        // If the user declines the elevation prompt, Process.Start throws. The
                        // catch below then shows the error.
                        Process.Start(info);
                    }
                    else Process.Start(Application.ExecutablePath);
                }
                catch (Exception E) { TDMessageLineWindow.ShowError(E.Message, "The program could not be restarted!"); }
            }
        }
    }
}
