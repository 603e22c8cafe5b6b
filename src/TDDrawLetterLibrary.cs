using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.IO.Compression;
using System.Runtime.InteropServices;
using TDDraw;
using IOSystem;

namespace TDDrawUser
{
    /// <summary>
    /// The fonts and letter images shared by all texts of a help document. Texts and directory
    /// entries hold references to fonts and letters; saved files address them by SaveIndex. The
    /// image letters (TDDrawImageLetter) of those texts read ZoomFactor from it.
    /// </summary>
    public class TDDrawLetterLibrary : ITDDrawImageLetterLibrary
    {
        /// <summary>
        /// Row width of the image that carries all letter images of a saved file.
        /// </summary>
        private const int ImageWidth = 1024;

        private List<TDDrawLetterFont> MyFontList;
        private List<TDDrawLetterItem> MyLetterList;
        private TDDrawText MyDrawText;
        private double MyDocumentFactor;
        private double MyDisplayFactor;
        private double MyZoomFactor;
        /// <summary>
        /// The letter image memory of a loaded file; the letters are cut out of it.
        /// </summary>
        private TDDrawImage MyImage;

        /// <summary>
        /// All fonts; a font's SaveIndex is its place here when saved.
        /// </summary>
        public List<TDDrawLetterFont> FontList
        {
            get { return MyFontList; }
        }

        /// <summary>
        /// All letters of all fonts. After a load the order is the saved order, so an index read
        /// from the file points into this list.
        /// </summary>
        public List<TDDrawLetterItem> LetterList
        {
            get { return MyLetterList; }
        }

        public TDDrawText DrawText
        {
            get { return MyDrawText; }
        }

        public double DocumentFactor
        {
            get { return MyDocumentFactor; }
            set { MyDocumentFactor = value; }
        }

        public double DisplayFactor
        {
            get { return MyDisplayFactor; }
            set { MyDisplayFactor = value; }
        }

        /// <summary>
        /// DisplayFactor / DocumentFactor.
        /// </summary>
        public double ZoomFactor
        {
            get { return MyZoomFactor; }
            set { MyZoomFactor = value; }
        }

        public TDDrawLetterLibrary()
        {
            MyFontList = new List<TDDrawLetterFont>();
            MyLetterList = new List<TDDrawLetterItem>();
            MyDrawText = new TDDrawText();
            MyDocumentFactor = 1.0;
            MyDisplayFactor = 1.0;
            MyZoomFactor = 1.0;
        }

        /// <summary>
        /// Returns the library font for Font (same name, size and style), made once and shared;
        /// every call adds one reference. A null Font gives null.
        /// </summary>
        public TDDrawLetterFont MakeFont(TDDrawFont Font)
        {
            if (Font == null) return null;

            foreach (TDDrawLetterFont Item in MyFontList)
            {
                if (Item.Font.Name == Font.Name && Item.Font.Size == Font.Size && Item.Font.Style == Font.Style)
                {
                    Item.Reference++;
                    return Item;
                }
            }

            TDDrawLetterFont NewItem = new TDDrawLetterFont(Font, MyDocumentFactor);
            NewItem.Reference = 1;
            MyFontList.Add(NewItem);
            return NewItem;
        }

        /// <summary>
        /// Ends a save: drops the fonts and letters no text refers to any more.
        /// </summary>
        public void Clear()
        {
            MyFontList.RemoveAll(Font => Font.Reference <= 0);
            MyLetterList.Clear();
            foreach (TDDrawLetterFont Font in MyFontList)
            {
                Font.LetterList.RemoveAll(Letter => Letter.Reference <= 0);
                MyLetterList.AddRange(Font.LetterList);
            }
        }

        /// <summary>
        /// Remakes the display image of every letter for a new display zoom.
        /// </summary>
        public void UpdateDisplay(double DisplayFactor)
        {
            MyDisplayFactor = DisplayFactor;
            MyZoomFactor = DisplayFactor / MyDocumentFactor;

            foreach (TDDrawLetterFont Font in MyFontList)
            {
                foreach (TDDrawLetterItem Letter in Font.LetterList)
                    Letter.MakeDisplay(Font, MyDocumentFactor, MyDisplayFactor);
            }
        }

        /// <summary>
        /// Scales every font and letter width by Factor for a new DocumentFactor. The letter images
        /// stay: they belong to display zooms, which do not change.
        /// </summary>
        public void UpdateDocument(double Factor, double DocumentFactor)
        {
            MyDocumentFactor = DocumentFactor;
            MyZoomFactor = MyDisplayFactor / DocumentFactor;

            foreach (TDDrawLetterFont Font in MyFontList)
            {
                TDDrawFont DrawFont = Font.Font;
                Font.Install(new TDDrawFont(DrawFont.Name, (float)(Font.dSize * Factor), DrawFont.Style, GraphicsUnit.Pixel), DocumentFactor);

                foreach (TDDrawLetterItem Letter in Font.LetterList)
                    Letter.rWidth *= Factor;
            }
        }

        //
        // Letter images
        //

        /// <summary>
        /// Copies Image to Position (in pixels) of PixelArray and returns the position after it.
        /// </summary>
        static int CopyImage(TDDrawImage Image, int[] PixelArray, int Position)
        {
            int Count = Image.Width * Image.Height;
            Marshal.Copy(Image.Memory, PixelArray, Position, Count);
            return Position + Count;
        }

        /// <summary>
        /// Lays the four images of every letter one after the other into one image (rows of
        /// ImageWidth pixels) and sets the letters' positions (pixel offsets) in it. Null when no
        /// letter has an image.
        /// </summary>
        int[] MakePixelArray()
        {
            int Count = 0;
            foreach (TDDrawLetterFont Font in MyFontList)
            {
                foreach (TDDrawLetterItem Letter in Font.LetterList)
                {
                    if (Letter.Image == null) continue;
                    Count += Letter.ImageA.Width * Letter.ImageA.Height + Letter.ImageB.Width * Letter.ImageB.Height
                           + Letter.ImageC.Width * Letter.ImageC.Height + Letter.ImageD.Width * Letter.ImageD.Height;
                }
            }
            if (Count == 0) return null;

            int[] PixelArray = new int[(Count + ImageWidth - 1) / ImageWidth * ImageWidth];
            int Position = 0;

            foreach (TDDrawLetterFont Font in MyFontList)
            {
                foreach (TDDrawLetterItem Letter in Font.LetterList)
                {
                    if (Letter.Image == null) continue;
                    Letter.PositionA = Position;
                    Position = CopyImage(Letter.ImageA, PixelArray, Position);
                    Letter.PositionB = Position;
                    Position = CopyImage(Letter.ImageB, PixelArray, Position);
                    Letter.PositionC = Position;
                    Position = CopyImage(Letter.ImageC, PixelArray, Position);
                    Letter.PositionD = Position;
                    Position = CopyImage(Letter.ImageD, PixelArray, Position);
                }
            }
            return PixelArray;
        }

        /// <summary>
        /// The pixels as bytes, compressed with Deflate (lossless: the letter edges keep their
        /// exact alpha).
        /// </summary>
        static byte[] Compress(int[] PixelArray)
        {
            byte[] ByteArray = new byte[PixelArray.Length * 4];
            Buffer.BlockCopy(PixelArray, 0, ByteArray, 0, ByteArray.Length);

            using (MemoryStream Stream = new MemoryStream())
            {
                using (DeflateStream Deflate = new DeflateStream(Stream, CompressionMode.Compress))
                    Deflate.Write(ByteArray, 0, ByteArray.Length);
                return Stream.ToArray();
            }
        }

        /// <summary>
        /// Unpacks Compress's bytes into a new image of Size; null when they do not fill it exactly.
        /// </summary>
        static TDDrawImage Decompress(byte[] CompressArray, Size Size)
        {
            byte[] ByteArray = new byte[Size.Width * Size.Height * 4];
            int Count = 0;
            try
            {
                using (DeflateStream Deflate = new DeflateStream(new MemoryStream(CompressArray), CompressionMode.Decompress))
                {
                    int Read;
                    while (Count < ByteArray.Length && (Read = Deflate.Read(ByteArray, Count, ByteArray.Length - Count)) > 0)
                        Count += Read;
                    if (Count != ByteArray.Length || Deflate.ReadByte() != -1) return null;
                }
            }
            catch (Exception) { return null; }

            TDDrawImage Image = new TDDrawImage(Size.Width, Size.Height, true);
            Marshal.Copy(ByteArray, 0, Image.Memory, ByteArray.Length);
            return Image;
        }

        //
        // Save and Load
        //

        /// <summary>
        /// Layout: the letter image (a flag, then its size and compressed pixels), the font count,
        /// and per font its
        /// name, size, style, letter count and letters. Fonts and letters get their SaveIndex here,
        /// before any text is written.
        /// </summary>
        public bool Save(TDHelpMain Main, IOBinaryWriter Writer)
        {
            Writer.LastID = TDHelpMain.Error_LibraryImage;

            int[] PixelArray = MakePixelArray();
            Writer.SetBoolean(PixelArray != null);
            if (PixelArray != null)
            {
                Writer.SetSize(ImageWidth, PixelArray.Length / ImageWidth);
                Writer.SetByteArray(Compress(PixelArray));
            }
            if (Writer.HasError) return false;

            Writer.LastID = TDHelpMain.Error_LibraryFont;
            Writer.SetInt32(MyFontList.Count);

            int LetterIndex = 0;
            for (int FontIndex = 0; FontIndex < MyFontList.Count; FontIndex++)
            {
                TDDrawLetterFont Font = MyFontList[FontIndex];
                Font.SaveIndex = FontIndex;

                Writer.LastID = TDHelpMain.Error_LibraryFont;
                Writer.SetString(Font.Font.Name);
                Writer.SetDouble(Font.dSize);
                Writer.SetUInt8((byte)Font.Font.Style);
                Writer.SetInt32(Font.LetterList.Count);

                foreach (TDDrawLetterItem Letter in Font.LetterList)
                {
                    Writer.LastID = TDHelpMain.Error_LibraryLetter;
                    Letter.SaveIndex = LetterIndex++;
                    if (!Letter.Save(Main, Writer)) return false;
                }
            }
            return !Writer.HasError;
        }

        /// <summary>
        /// Reads what Save wrote. The factors come from Main, which has read them before. Null on
        /// error, with the error code in Reader.LastID.
        /// </summary>
        public static TDDrawLetterLibrary Load(TDHelpMain Main, IOBinaryReader Reader)
        {
            TDDrawLetterLibrary Library = new TDDrawLetterLibrary();
            Library.MyDocumentFactor = Main.DocumentFactor;
            Library.MyDisplayFactor = Main.DisplayFactor;
            Library.MyZoomFactor = Main.ZoomFactor;

            // [Letter Image] //
            Reader.LastID = TDHelpMain.Error_LibraryImage;
            if (Reader.GetBoolean())
            {
                Size ImageSize = Reader.GetSize();
                byte[] ImageByteArray = Reader.GetByteArray();
                if (Reader.HasError || ImageSize.Width < 1 || ImageSize.Height < 1 || ImageByteArray == null) return null;

                Reader.LastID = TDHelpMain.Error_LibraryImageMemory;
                Library.MyImage = Decompress(ImageByteArray, ImageSize);
                if (Library.MyImage == null || !Library.MyImage.HasMemory) return null;
            }

            // [Fonts] //
            Reader.LastID = TDHelpMain.Error_LibraryFont;
            int FontCount = Reader.GetInt32();
            if (Reader.HasError || FontCount < 0) return null;

            for (int FontIndex = 0; FontIndex < FontCount; FontIndex++)
            {
                Reader.LastID = TDHelpMain.Error_LibraryFont;
                string Name = Reader.GetString();
                double Size = Reader.GetDouble();
                FontStyle Style = (FontStyle)Reader.GetUInt8();
                int LetterCount = Reader.GetInt32();
                if (Reader.HasError || Name == null || Size <= 0 || LetterCount < 0) return null;

                Reader.LastID = TDHelpMain.Error_LibraryFontType;
                TDDrawLetterFont Font;
                try
                {
                    Font = new TDDrawLetterFont(new TDDrawFont(Name, (float)Size, Style, GraphicsUnit.Pixel), Library.MyDocumentFactor);
                }
                catch (Exception) { return null; }
                Library.MyFontList.Add(Font);

                // [Letters] //
                for (int LetterIndex = 0; LetterIndex < LetterCount; LetterIndex++)
                {
                    TDDrawLetterItem Letter = TDDrawLetterItem.Load(Main, Library, Font, Library.MyImage, Reader);
                    if (Letter == null) return null;
                    Font.LetterList.Add(Letter);
                    Library.MyLetterList.Add(Letter);
                }
            }

            if (Reader.HasError) return null;
            return Library;
        }
    }
}
