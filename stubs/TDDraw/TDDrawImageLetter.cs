// Stand-in for the author's TDDraw library (owner-drawn UI framework): TDDrawImageLetter, a text
// laid out from prepared letter images (help documents), and TDDrawImageLetterValue, the letter.
using System;
using System.Collections.Generic;

namespace TDDraw
{
    /// <summary>
    /// One letter with its image at display size: Image is the letter's shape (alpha), drawn at
    /// dImageX right of the pen position and ImageY below the baseline; rWidth is the advance in
    /// document units.
    /// </summary>
    public class TDDrawImageLetterValue
    {
        public char Letter;
        public TDDrawImage Image;
        public double dImageX;
        public int ImageY;
        public double rWidth;
    }

    /// <summary>
    /// Implemented by a letter library that knows its zoom (display pixels per document unit);
    /// without it a TDDrawImageLetter uses the zoom 1.
    /// </summary>
    public interface ITDDrawImageLetterLibrary
    {
        double ZoomFactor { get; }
    }

    public class TDDrawImageLetter
    {
        // Kinds of the characters of a text (one byte each)
        internal const byte TypeLetter = 0;
        internal const byte TypeSpace = 1;
        internal const byte TypeNewLine = 2;
        internal const byte TypeSeparator = 3;

        /// <summary>A letter put at X (display pixels from the left) on the line with the baseline Baseline.</summary>
        internal struct Placement
        {
            public TDDrawImageLetterValue Letter;
            public int X, Baseline;
            public uint Color;
        }

        private readonly object MyLibrary;
        private TDDrawTextAlignment MyAlignment;
        private int MyTextLength;
        private TDDrawImageLetterValue[][] MyLetters;
        private TDDrawImageLetterValue[] MySeparators;
        private uint[] MyColors;
        private byte[] MyInfoType, MyInfoFont, MyInfoColor, MyInfoIndex;
        private int MyInfoIndexCount;
        private bool MyMultiLine;
        private int MyTextWidth, MyTextHeight, MyWordMaxWidth, MyDisplayWidth, MyDisplayHeight;
        private List<Placement> MyPlacements = new List<Placement>();

        /// <summary>An empty text of the library (TDDrawLetterLibrary).</summary>
        public TDDrawImageLetter(object Library)
        {
            MyLibrary = Library;
        }

        private double Zoom
        {
            get
            {
                ITDDrawImageLetterLibrary Library = MyLibrary as ITDDrawImageLetterLibrary;
                return Library == null || Library.ZoomFactor <= 0 ? 1 : Library.ZoomFactor;
            }
        }

        /// <summary>Width of the text in document units; setting it lays a multi-line text out again.</summary>
        public int TextWidth
        {
            get { return MyTextWidth; }
            set
            {
                MyTextWidth = value;
                Layout();
            }
        }

        /// <summary>Height of the text in document units.</summary>
        public int TextHeight { get { return MyTextHeight; } }

        /// <summary>Width of the widest word in document units (a narrower text would cut it).</summary>
        public int WordMaxWidth { get { return MyWordMaxWidth; } }

        public int DisplayWidth { get { return MyDisplayWidth; } }
        public int DisplayHeight { get { return MyDisplayHeight; } }

        internal List<Placement> Placements { get { return MyPlacements; } }

        // ------------------------------------------------------------------ info arrays

        /// <summary>Unpacks kinds stored with 2 bits per character (4 per byte, lowest bits first).</summary>
        public static byte[] MakeInfoTypeCompress2Bit(byte[] Packed, int TextLength)
        {
            if (Packed == null || TextLength < 0) return null;
            byte[] Result = new byte[TextLength];
            for (int i = 0; i < TextLength && i / 4 < Packed.Length; i++)
                Result[i] = (byte)((Packed[i / 4] >> ((i % 4) * 2)) & 3);
            return Result;
        }

        /// <summary>
        /// For each character of Text the index of its letter in Letters (one byte each, two bytes
        /// low first when there are more than 256 letters); null for a single letter.
        /// </summary>
        public static byte[] MakeInfoIndexCompress(TDDrawImageLetterValue[] Letters, string Text)
        {
            if (Letters == null || Text == null || Letters.Length <= 1) return null;
            int Size = Letters.Length > 256 ? 2 : 1;
            byte[] Result = new byte[Text.Length * Size];
            for (int i = 0; i < Text.Length; i++)
            {
                int Index = Math.Max(0, Array.FindIndex(Letters, L => L != null && L.Letter == Text[i]));
                Result[i * Size] = (byte)Index;
                if (Size == 2) Result[i * Size + 1] = (byte)(Index >> 8);
            }
            return Result;
        }

        /// <summary>The kind of each character of the installed text.</summary>
        public byte[] GetInfoTypeCompress()
        {
            return MyInfoType;
        }

        /// <summary>The letter index of each character of the installed text.</summary>
        public byte[] GetInfoIndexCompress()
        {
            return MyInfoIndex;
        }

        private static int IndexAt(byte[] InfoIndex, int Count, int Position)
        {
            if (InfoIndex == null || Count <= 1) return 0;
            if (Count > 256)
                return Position * 2 + 1 < InfoIndex.Length ? InfoIndex[Position * 2] | (InfoIndex[Position * 2 + 1] << 8) : 0;
            return Position < InfoIndex.Length ? InfoIndex[Position] : 0;
        }

        // ------------------------------------------------------------------ install

        /// <summary>One line of the characters Chars, with one font and one colour.</summary>
        public void InstallSingleLine(TDDrawTextAlignment Alignment, object Font, TDDrawImageLetterValue[] Letters, uint Color, char[] Chars)
        {
            if (Chars == null) Chars = new char[0];
            byte[] InfoType = new byte[Chars.Length];
            for (int i = 0; i < Chars.Length; i++)
                InfoType[i] = Chars[i] == '\n' ? TypeNewLine : (Chars[i] == ' ' ? TypeSpace : TypeLetter);
            InstallSingleLine(Alignment, Chars.Length, Font, Letters, Color, InfoType, MakeInfoIndexCompress(Letters, new string(Chars)));
        }

        /// <summary>One line of TextLength characters given by their kinds and letter indexes.</summary>
        public void InstallSingleLine(TDDrawTextAlignment Alignment, int TextLength, object Font, TDDrawImageLetterValue[] Letters, uint Color, byte[] InfoType, byte[] InfoIndex)
        {
            MyMultiLine = false;
            MyAlignment = Alignment;
            MyTextLength = TextLength;
            MyLetters = new TDDrawImageLetterValue[][] { Letters ?? new TDDrawImageLetterValue[0] };
            MySeparators = null;
            MyColors = new uint[] { Color };
            MyInfoType = InfoType;
            MyInfoFont = null;
            MyInfoColor = null;
            MyInfoIndex = InfoIndex;
            MyInfoIndexCount = Letters == null ? 0 : Letters.Length;
            MyTextWidth = 0;
            Layout();
        }

        /// <summary>
        /// A text in several fonts and colours, broken into lines no wider than Width (document
        /// units). For each character InfoType gives its kind, InfoFont the font (index into
        /// Fonts and Letters), InfoColor the colour and InfoIndex its letter.
        /// </summary>
        public void InstallMultiLine(TDDrawTextAlignment Alignment, int Width, int TextLength, int InfoIndexCount, object[] Fonts, TDDrawImageLetterValue[][] Letters, TDDrawImageLetterValue[] Separators, uint[] Colors, byte[] InfoType, byte[] InfoFont, byte[] InfoColor, byte[] InfoIndex)
        {
            MyMultiLine = true;
            MyAlignment = Alignment;
            MyTextLength = TextLength;
            MyLetters = Letters ?? new TDDrawImageLetterValue[0][];
            MySeparators = Separators;
            MyColors = Colors == null || Colors.Length == 0 ? new uint[] { 0xFF000000 } : Colors;
            MyInfoType = InfoType;
            MyInfoFont = InfoFont;
            MyInfoColor = InfoColor;
            MyInfoIndex = InfoIndex;
            MyInfoIndexCount = InfoIndexCount;
            MyTextWidth = Width;
            Layout();
        }

        // ------------------------------------------------------------------ layout

        // One character ready for layout
        private struct Glyph
        {
            public TDDrawImageLetterValue Letter;
            public byte Type;
            public double Advance;
            public uint Color;
        }

        private Glyph[] MakeGlyphs()
        {
            Glyph[] Glyphs = new Glyph[Math.Max(0, MyTextLength)];
            for (int i = 0; i < Glyphs.Length; i++)
            {
                int Font = MyInfoFont != null && i < MyInfoFont.Length ? MyInfoFont[i] : 0;
                int ColorIndex = MyInfoColor != null && i < MyInfoColor.Length ? MyInfoColor[i] : 0;
                byte Type = MyInfoType != null && i < MyInfoType.Length ? MyInfoType[i] : TypeLetter;
                TDDrawImageLetterValue Letter = null;
                if (Type == TypeSeparator)
                    Letter = MySeparators != null && Font < MySeparators.Length ? MySeparators[Font] : null;
                else if (Font < MyLetters.Length && MyLetters[Font] != null && MyLetters[Font].Length > 0)
                {
                    TDDrawImageLetterValue[] List = MyLetters[Font];
                    Letter = List[Math.Min(IndexAt(MyInfoIndex, MyInfoIndexCount, i), List.Length - 1)];
                }
                Glyphs[i].Letter = Letter;
                Glyphs[i].Type = Type;
                Glyphs[i].Advance = Type == TypeNewLine || Letter == null ? 0 : Letter.rWidth;
                Glyphs[i].Color = MyColors[Math.Min(ColorIndex, MyColors.Length - 1)];
            }
            return Glyphs;
        }

        // Lines as (first, end) character ranges, broken at new lines and, for multi-line texts,
        // at spaces so that no line is wider than the text width
        private List<int[]> BreakLines(Glyph[] Glyphs)
        {
            List<int[]> Lines = new List<int[]>();
            int Begin = 0;
            double LineWidth = 0;
            int LastSpace = -1;
            for (int i = 0; i < Glyphs.Length; i++)
            {
                if (Glyphs[i].Type == TypeNewLine)
                {
                    Lines.Add(new[] { Begin, i });
                    Begin = i + 1; LineWidth = 0; LastSpace = -1;
                    continue;
                }
                if (Glyphs[i].Type == TypeSpace) LastSpace = i;
                LineWidth += Glyphs[i].Advance;
                if (MyMultiLine && MyTextWidth > 0 && LineWidth > MyTextWidth && LastSpace > Begin)
                {
                    Lines.Add(new[] { Begin, LastSpace });
                    Begin = LastSpace + 1;
                    LineWidth = 0;
                    for (int j = Begin; j <= i; j++) LineWidth += Glyphs[j].Advance;
                    LastSpace = -1;
                }
            }
            Lines.Add(new[] { Begin, Glyphs.Length });
            return Lines;
        }

        private void Layout()
        {
            MyPlacements = new List<Placement>();
            double Zoom = this.Zoom;
            Glyph[] Glyphs = MakeGlyphs();
            // Line metrics (display pixels) from the letter images: highest top and lowest bottom
            int Ascent = 0, Descent = 0;
            foreach (Glyph Item in Glyphs)
            {
                if (Item.Letter == null || Item.Letter.Image == null) continue;
                Ascent = Math.Max(Ascent, -Item.Letter.ImageY);
                Descent = Math.Max(Descent, Item.Letter.ImageY + Item.Letter.Image.Height);
            }
            int LineHeight = Math.Max(1, Ascent + Descent);
            // Widest word
            double Word = 0, WordMax = 0, Widest = 0;
            foreach (Glyph Item in Glyphs)
            {
                if (Item.Type == TypeSpace || Item.Type == TypeNewLine) Word = 0;
                else WordMax = Math.Max(WordMax, Word += Item.Advance);
            }
            MyWordMaxWidth = (int)Math.Ceiling(WordMax);
            List<int[]> Lines = BreakLines(Glyphs);
            foreach (int[] Line in Lines)
            {
                double Width = 0;
                for (int i = Line[0]; i < Line[1]; i++) Width += Glyphs[i].Advance;
                Widest = Math.Max(Widest, Width);
            }
            int AreaWidth = MyMultiLine && MyTextWidth > 0 ? MyTextWidth : (int)Math.Ceiling(Widest);
            for (int n = 0; n < Lines.Count; n++)
            {
                int[] Line = Lines[n];
                double Width = 0;
                int Spaces = 0;
                for (int i = Line[0]; i < Line[1]; i++)
                {
                    Width += Glyphs[i].Advance;
                    if (Glyphs[i].Type == TypeSpace) Spaces++;
                }
                double X = 0, Extra = 0;
                switch (MyAlignment)
                {
                    case TDDrawTextAlignment.Right: X = AreaWidth - Width; break;
                    case TDDrawTextAlignment.Center: X = (AreaWidth - Width) / 2; break;
                    case TDDrawTextAlignment.Justified:
                        // Every line but the last of a paragraph is widened at its spaces
                        bool LastOfParagraph = n == Lines.Count - 1 || (Line[1] < Glyphs.Length && Glyphs[Line[1]].Type == TypeNewLine);
                        if (!LastOfParagraph && Spaces > 0) Extra = (AreaWidth - Width) / Spaces;
                        break;
                }
                int Baseline = n * LineHeight + Ascent;
                for (int i = Line[0]; i < Line[1]; i++)
                {
                    if (Glyphs[i].Letter != null && Glyphs[i].Letter.Image != null)
                        MyPlacements.Add(new Placement { Letter = Glyphs[i].Letter, X = (int)Math.Round(X * Zoom), Baseline = Baseline, Color = Glyphs[i].Color });
                    X += Glyphs[i].Advance;
                    if (Glyphs[i].Type == TypeSpace) X += Extra;
                }
            }
            MyDisplayWidth = (int)Math.Ceiling(AreaWidth * Zoom);
            MyDisplayHeight = Lines.Count * LineHeight;
            if (!MyMultiLine) MyTextWidth = AreaWidth;
            MyTextHeight = (int)Math.Ceiling(MyDisplayHeight / Zoom);
        }
    }
}
