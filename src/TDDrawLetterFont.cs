using System;
using System.Collections.Generic;
using System.Drawing;
using TDDraw;

namespace TDDrawUser
{
    /// <summary>
    /// One font of a letter library and the letters made with it. Font is the document font
    /// (dSize pixels at the library's DocumentFactor); FontA to FontD draw the letter images at the
    /// display zooms 1, 1.5, 2 and 3; EmFont measures widths in font design units (EmSize).
    /// </summary>
    public class TDDrawLetterFont
    {
        public TDDrawFont Font;
        public TDDrawFont EmFont;
        public TDDrawFont FontA, FontB, FontC, FontD;
        public double dSize;
        public int EmSize;
        /// <summary>
        /// Ascent of FontA in pixels: the baseline offset of a version 1 letter image.
        /// </summary>
        public int EmAscent;
        public int SaveIndex = 0;
        public int Reference = 0;
        /// <summary>
        /// Letters of this font, in the order they are saved.
        /// </summary>
        public List<TDDrawLetterItem> LetterList = new List<TDDrawLetterItem>();

        public TDDrawLetterFont(TDDrawFont Font, double DocumentFactor)
        {
            Install(Font, DocumentFactor);
        }

        /// <summary>
        /// Makes the derived fonts. dSize / DocumentFactor is the size at display zoom 1.
        /// </summary>
        public void Install(TDDrawFont Font, double DocumentFactor)
        {
            string Name = Font.Name;
            FontStyle Style = Font.Style;
            FontFamily Family = Font.Family;
            double Size = Font.Size / DocumentFactor;

            this.Font = Font;
            dSize = Font.Size;
            EmSize = Family.GetEmHeight(Style);
            EmAscent = (int)Math.Round(Size * Family.GetCellAscent(Style) / EmSize);

            EmFont = new TDDrawFont(Name, EmSize, Style, GraphicsUnit.Pixel);
            FontA = new TDDrawFont(Name, (float)Size, Style, GraphicsUnit.Pixel);
            FontB = new TDDrawFont(Name, (float)(Size * 1.5), Style, GraphicsUnit.Pixel);
            FontC = new TDDrawFont(Name, (float)(Size * 2), Style, GraphicsUnit.Pixel);
            FontD = new TDDrawFont(Name, (float)(Size * 3), Style, GraphicsUnit.Pixel);
        }

        /// <summary>
        /// Returns the letter of this font, made once and shared; every call adds one reference.
        /// </summary>
        public TDDrawLetterItem MakeLetter(TDDrawLetterLibrary Library, char Letter)
        {
            foreach (TDDrawLetterItem Item in LetterList)
            {
                if (Item.Letter == Letter)
                {
                    Item.Reference++;
                    return Item;
                }
            }

            TDDrawLetterItem NewItem = new TDDrawLetterItem(Letter);
            NewItem.MakeZoom(Library.DrawText, this, Library.DocumentFactor);
            NewItem.MakeDisplay(this, Library.DocumentFactor, Library.DisplayFactor);
            NewItem.Reference = 1;

            LetterList.Add(NewItem);
            Library.LetterList.Add(NewItem);
            return NewItem;
        }

        /// <summary>
        /// The distinct letters of the text in order of first appearance, one reference each.
        /// </summary>
        public TDDrawLetterItem[] MakeLetterArray(TDDrawLetterLibrary Library, char[] CharArray)
        {
            List<TDDrawLetterItem> ItemList = new List<TDDrawLetterItem>();
            if (CharArray == null) return ItemList.ToArray();

            List<char> DoneList = new List<char>();
            foreach (char Letter in CharArray)
            {
                if (DoneList.Contains(Letter)) continue;
                DoneList.Add(Letter);
                ItemList.Add(MakeLetter(Library, Letter));
            }
            return ItemList.ToArray();
        }

        public TDDrawLetterItem[] MakeLetterArray(TDDrawLetterLibrary Library, string Text)
        {
            if (Text == null) return new TDDrawLetterItem[0];
            return MakeLetterArray(Library, Text.ToCharArray());
        }
    }
}
