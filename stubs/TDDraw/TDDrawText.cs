// Stand-in for the author's TDDraw library (owner-drawn UI framework): TDDrawText, the letter
// measuring and letter images of the help documents (drawn with System.Drawing).
using System;
using System.Drawing;

namespace TDDraw
{
    public class TDDrawText
    {
        /// <summary>
        /// The A, B and C widths of the character in the font's pixels (at an em font: em units):
        /// space before the ink, width of the ink, space after it; together the advance.
        /// </summary>
        public static short[] GetCharWidths(TDDrawFont Font, char Letter)
        {
            int Advance = Font.GetCharWidth(Letter);
            int Left, Right;
            // Drawing a letter as large as an em font (2048 pixels) takes a quarter second: its ink
            // is found at 256 pixels and scaled up.
            if (Font.Size > 256)
            {
                double Scale = Font.Size / 256;
                if (!new TDDrawFont(Font.Name, 256, Font.Style, GraphicsUnit.Pixel).InkBounds(Letter, out Left, out Right)) return new short[] { 0, 0, (short)Advance };
                Left = (int)Math.Floor(Left * Scale);
                Right = (int)Math.Ceiling((Right + 1) * Scale) - 1;
            }
            else if (!Font.InkBounds(Letter, out Left, out Right)) return new short[] { 0, 0, (short)Advance };
            int A = Left, B = Right - Left + 1;
            return new short[] { (short)A, (short)B, (short)(Advance - A - B) };
        }

        /// <summary>
        /// The character's shape (white, coverage in the alpha) cut to its ink, drawn with the font
        /// of the wanted zoom. PosX receives the distance of the image from the pen position, PosY
        /// the distance of its top from the baseline (negative above); the expected widths AWidth
        /// and BlackWidth are not needed, the ink is measured. Null when the character has no ink.
        /// </summary>
        public TDDrawImage MakeDisplayImage(TDDrawFont Font, char Letter, double AWidth, double BlackWidth, ref double PosX, ref int PosY)
        {
            int Left, Right, Top, Bottom;
            TDDrawImage Shape;
            if (Font == null || !Font.InkBounds(Letter, out Left, out Right, out Top, out Bottom, out Shape)) return null;
            PosX = Left;
            PosY = Top;
            return Shape;
        }
    }
}
