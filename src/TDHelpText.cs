/*
 * Holds one block of laid-out help text: its fonts, the glyph items for each font, its colours,
 * the packed per-character info arrays and an optional per-language set of copies. Content reaches
 * an instance either from a binary page stream through the static Load, which picks a reader or
 * writer layout by version, or from .NET serialization, where OnSerializing stores fonts as
 * strings and UpdateMain later rebuilds fonts and glyphs from them. Fonts and glyph items come
 * from a shared letter library and carry reference counts, so every path that takes or drops these
 * arrays pairs AddReference with RemoveReference. Layout goes to a TDDrawImageLetter, which turns
 * Width and the arrays into a TextHeight.
 */
using System;
using System.Runtime.Serialization;
using System.Collections.Generic;

namespace TDDrawUser
{
    /// <summary>
    /// Instances made by Load or copied by MakeItemLanguage often share array references, so
    /// changing an array in place affects every instance holding it.
    /// </summary>
    [Serializable()]
    public class TDHelpText : ITDHelpPageItem
    {
        /// <summary>
        /// These values fill the low four bits of Flags that TextAlignment reads and writes.
        /// </summary>
        const int TextAlignment_Left = 0;
        const int TextAlignment_Right = 1;
        const int TextAlignment_Center = 2;
        const int TextAlignment_Justified = 3;

        /// <summary>
        /// Option bits kept in Flags above the alignment nibble, so both fit together in the low
        /// byte.
        /// </summary>
        const int Flag_UseLanguage = 0x0010;
        const int Flag_UseSizeable = 0x0020;
        const int Flag_UseSeparator = 0x0040;

        const char BreakChar = '\r';

        /// <summary>
        /// Upper bound that UpdateSize puts on Width when the text is sizeable.
        /// </summary>
        public const int MaxSize = 200000;

        /// <summary>
        /// Bits 0-3 hold the alignment and the Flag_ constants mark the options; the whole value is
        /// saved and loaded as one UInt16.
        /// </summary>
        public ushort Flags;
        /// <summary>
        /// The colour table; when it has more than one entry, InfoColorArray is written and read as
        /// well.
        /// </summary>
        public UInt32[] ColorArray;

        //
        // Text
        //
        public int TextLength;

        //
        // Separator
        //
        public char SeparatorChar;

        /// <summary>
        /// One separator glyph per font, at the same index as FontArray; it is null when the
        /// separator option is off.
        /// </summary>
        [NonSerialized]
        public TDDrawLetterItem[] SeparatorLetterArray;

        //
        // Font
        //
        [NonSerialized]
        public TDDrawLetterFont[] FontArray;

        /// <summary>
        /// Set by OnSerializing as "name|size|style" per font and cleared by InstallFontLetter once
        /// the fonts are rebuilt, so it only carries data across serialization.
        /// </summary>
        public string[] FontStringArray;

        //
        // Letter
        //
        public char[][] LetterCharArray;

        /// <summary>
        /// Row i holds the glyph items drawn with FontArray[i]; both arrays must be the same
        /// length, since AddReference and RemoveReference index rows by font index.
        /// </summary>
        [NonSerialized]
        public TDDrawLetterItem[][] LetterArray;

        /// <summary>
        /// Per-character info arrays handed straight to TDDrawImageLetter.InstallMultiLine; the
        /// font, colour and index arrays stay null when there is at most one font, colour or index.
        /// </summary>
        public byte[] InfoTypeArray;
        public byte[] InfoFontArray;
        public byte[] InfoColorArray;
        public byte[] InfoIndexArray;
        /// <summary>
        /// The index array is saved and loaded only when this count is above one.
        /// </summary>
        public int InfoIndexCount;

        [NonSerialized]
        public TDDrawLetterLibrary Library;

        [NonSerialized]
        public TDDraw.TDDrawImageLetter DrawImageLetter;

        /// <summary>
        /// Per-language copies keyed by the strings in Main.LanguageLetterList; it stays null while
        /// the language option is off or no copies have been made.
        /// </summary>
        public Dictionary<string, TDHelpText> ItemDictionary;

        //
        // Property Width and Height
        //

        public int Width;
        /// <summary>
        /// Output of layout: UpdateImageLetter and UpdateSize overwrite it with the TextHeight that
        /// TDDrawImageLetter computes.
        /// </summary>
        public int Height;

        //
        // Flags
        //

        public int TextAlignment
        {
            // Example: Flags 0x0032 gives alignment 2, the centre value.
            get { return Flags & 0x0f; }
            // Keeps the option bits and replaces the alignment nibble; Flags 0x0032 set to 3
            // becomes 0x0033. The byte cast limits the result to eight bits, which holds all bits
            // this class defines.
            set { Flags = (byte)((Flags & 0xf0) | (value & 0x0f)); }
        }

        public bool UseSeparator
        {
            get
            {
                if ((Flags & Flag_UseSeparator) != 0)
                    return true;
                else
                    return false;
            }
            set
            {
                if (value) Flags |= Flag_UseSeparator;
                else
                {
                    // Setting the bit and then XOR-ing it clears it whatever its prior state;
                    // Flags 0x0062 becomes 0x0062 and then 0x0022.
                    Flags |= Flag_UseSeparator;
                    Flags ^= Flag_UseSeparator;
                }
            }
        }

        public bool UseSizeable
        {
            get
            {
                if ((Flags & Flag_UseSizeable) != 0)
                    return true;
                else
                    return false;
            }
            set
            {
                if (value) Flags |= Flag_UseSizeable;
                else
                {
                    // Same set-then-XOR clear as the separator bit, applied to 0x0020.
                    Flags |= Flag_UseSizeable;
                    Flags ^= Flag_UseSizeable;
                }
            }
        }

        //
        // ITDHelpPageItem 
        //

        public TDHelpPageType Type
        {
            get { return TDHelpPageType.Text; }
        }

        public bool UseLanguage
        {
            get
            {
                if ((Flags & Flag_UseLanguage) != 0)
                    return true;
                else
                    return false;
            }
            set
            {
                if (value) Flags |= Flag_UseLanguage;
                else
                {
                    // Same set-then-XOR clear, applied to 0x0010.
                    Flags |= Flag_UseLanguage;
                    Flags ^= Flag_UseLanguage;
                }
            }
        }

        public bool UseFullscreen
        {
            get { return false; }
        }

        public int ItemWidth
        {
            get { return Width; }
        }

        public int ItemHeight
        {
            get { return Height; }
        }

        //
        // Construction 
        //

        public TDHelpText()
        { }

        //
        // Reference
        //

        void AddReference()
        {
            // An instance with no glyph rows holds no references, so nothing is counted.
            if (LetterArray == null) return;

            // Each font is counted once, and each of its glyph items once per occurrence in its
            // row, so a glyph that appears twice in a row is counted twice.
            for (int i = 0; i < FontArray.Length; i++)
            {
                FontArray[i].Reference++;
                foreach (TDDrawLetterItem LetterItem in LetterArray[i])
                    LetterItem.Reference++;
            }
            // The separator glyphs are counted only when present, so instances without the
            // separator option skip this step.
            if (SeparatorLetterArray == null) return;
            foreach (TDDrawLetterItem LetterItem in SeparatorLetterArray)
                LetterItem.Reference++;
        }

        //
        // Language Operation
        //

        TDHelpText MakeItemLanguage()
        {
            // The copy shares every array with this instance, not duplicates of them; only
            // Library, DrawImageLetter and ItemDictionary are left unset.
            TDHelpText HelpText = new TDHelpText();

            HelpText.Flags = Flags;
            HelpText.ColorArray = ColorArray;

            HelpText.SeparatorChar = SeparatorChar;
            HelpText.SeparatorLetterArray = SeparatorLetterArray;

            HelpText.FontArray = FontArray;
            HelpText.LetterArray = LetterArray;

            HelpText.LetterCharArray = LetterCharArray;
            HelpText.TextLength = TextLength;

            HelpText.InfoTypeArray = InfoTypeArray;
            HelpText.InfoFontArray = InfoFontArray;
            HelpText.InfoColorArray = InfoColorArray;
            HelpText.InfoIndexArray = InfoIndexArray;
            HelpText.InfoIndexCount = InfoIndexCount;

            HelpText.Width = Width;
            HelpText.Height = Height;

            // The shared fonts and glyphs now have one more holder, so their counts go up once;
            // Remove on the copy later brings them back down.
            AddReference();

            return HelpText;
        }

        //
        // Load Font
        //

        TDDraw.TDDrawFont MakeFont(string FontString)
        {
            // A missing font string yields no font instead of an exception.
            if (FontString == null) return null;
            // Expects "name|size|style", for example "Arial|12|1" for a 12-pixel bold Arial font.
            string[] Strings = FontString.Split('|');

            try
            {
                string Name = Strings[0];
                // A missing part or a bad number throws here, and the catch below turns that into
                // a null result.
                float EmSize = float.Parse(Strings[1]);
                System.Drawing.FontStyle Style = (System.Drawing.FontStyle)byte.Parse(Strings[2]);

                return new TDDraw.TDDrawFont(Name, EmSize, Style, System.Drawing.GraphicsUnit.Pixel);
            }
            catch (Exception) { }
            return null;
        }

        void InstallFontLetter(TDDrawLetterLibrary Library)
        {
            // Relies on FontStringArray from OnSerializing, so this only runs on an instance that
            // went through serialization.
            int Count = FontStringArray.Length;

            FontArray = new TDDrawLetterFont[Count];

            LetterArray = new TDDrawLetterItem[Count][];
            if (UseSeparator)
                SeparatorLetterArray = new TDDrawLetterItem[Count];

            for (int i = 0; i < Count; i++)
            {
                // The string is parsed into a font first, then the library supplies its own shared
                // font object for it.
                TDDrawLetterFont Font = Library.MakeFont(MakeFont(FontStringArray[i]));
                FontArray[i] = Font;
                // Glyph rows are rebuilt from the stored characters, so LetterCharArray must have
                // one row per font string.
                LetterArray[i] = Font.MakeLetterArray(Library, LetterCharArray[i]);

                // One separator glyph is made per font, matching the index layout the stream
                // loaders read.
                if (UseSeparator)
                    SeparatorLetterArray[i] = Font.MakeLetter(Library, SeparatorChar);
            }

            // Cleared so the strings are not kept once the fonts they describe are live again.
            FontStringArray = null;
        }

        //
        // Save
        //

        bool SaveV1(TDHelpMain Main, IOSystem.IOBinaryWriter Writer)
        {
            if (ItemDictionary == null)
            {
                Writer.LastID = TDHelpMain.Error_Text;

                Writer.SetUInt16(Flags);

                Writer.SetSize(Width, Height);
                Writer.SetUInt32Array(ColorArray);
                Writer.SetInt32(FontArray.Length);
                for (int i = 0; i < FontArray.Length; i++)
                    Writer.SetInt32(FontArray[i].SaveIndex);

                for (int i = 0; i < LetterArray.Length; i++)
                {
                    TDDrawLetterItem[] ItemArray = LetterArray[i];
                    Writer.SetInt32(ItemArray.Length);
                    for (int j = 0; j < ItemArray.Length; j++)
                        Writer.SetInt32(ItemArray[j].SaveIndex);
                }
                Writer.SetInt32(TextLength);
                Writer.SetByteArray(InfoTypeArray);
                if (FontArray.Length > 1)
                    Writer.SetByteArray(InfoFontArray);
                if (ColorArray.Length > 1)
                    Writer.SetByteArray(InfoColorArray);

                Writer.SetInt32(InfoIndexCount);
                if (InfoIndexCount > 1)
                    Writer.SetByteArray(InfoIndexArray);

                if (UseSeparator)
                {
                    for (int i = 0; i < SeparatorLetterArray.Length; i++)
                        Writer.SetInt32(SeparatorLetterArray[i].SaveIndex);
                }
            }
            else
            {
                foreach (string Letter in Main.LanguageLetterList)
                    if (!ItemDictionary[Letter].Save(Main, Writer))
                        return false;
            }
            return !Writer.HasError;
        }

        //
        // SaveReaderV2
        //

        bool SaveReaderV2(TDHelpMain Main, IOSystem.IOBinaryWriter Writer)
        {
            // With language copies present, only the copies are written, one record per language
            // in LanguageLetterList order, never this instance itself; the loaders read them back
            // in that order.
            if (ItemDictionary != null)
            {
                foreach (string Letter in Main.LanguageLetterList)
                    if (!ItemDictionary[Letter].SaveReaderV2 (Main, Writer)) return false;
                return !Writer.HasError;
            }
            // Tags the writer with the text-item ID before any field of this record is written.
            Writer.LastID = TDHelpMain.Error_Text;

            Writer.SetUInt16(Flags);

            Writer.SetSize(Width, Height);
            Writer.SetUInt32Array(ColorArray);
            // Fonts and glyphs are stored as their library SaveIndex values, which the loaders
            // check against Library.FontList and LetterList.
            Writer.SetInt32(FontArray.Length);
            for (int i = 0; i < FontArray.Length; i++)
                Writer.SetInt32(FontArray[i].SaveIndex);

            for (int i = 0; i < LetterArray.Length; i++)
            {
                TDDrawLetterItem[] ItemArray = LetterArray[i];
                Writer.SetInt32(ItemArray.Length);
                for (int j = 0; j < ItemArray.Length; j++)
                    Writer.SetInt32(ItemArray[j].SaveIndex);
            }
            Writer.SetInt32(TextLength);
            Writer.SetByteArray(InfoTypeArray);
            // Each optional array is written under the same condition the loaders test, so reader
            // and writer stay in step; with one font, no font info is in the stream.
            if (FontArray.Length > 1)
                Writer.SetByteArray(InfoFontArray);
            if (ColorArray.Length > 1)
                Writer.SetByteArray(InfoColorArray);

            Writer.SetInt32(InfoIndexCount);
            if (InfoIndexCount > 1)
                Writer.SetByteArray(InfoIndexArray);

            // One index per font follows, only when the separator bit in the already written Flags
            // is set.
            if (UseSeparator)
            {
                for (int i = 0; i < SeparatorLetterArray.Length; i++)
                    Writer.SetInt32(SeparatorLetterArray[i].SaveIndex);
            }
            return !Writer.HasError;
        }

        //
        // SaveWriterV2
        //

        bool SaveWriterV2(TDHelpMain Main, IOSystem.IOBinaryWriter Writer)
        {
            // Writes the same layout as SaveReaderV2, recursing into the language copies the same
            // way.
            if (ItemDictionary != null)
            {
                foreach (string Letter in Main.LanguageLetterList)
                    if (!ItemDictionary[Letter].SaveWriterV2(Main, Writer)) return false;
                return !Writer.HasError;
            }
            Writer.LastID = TDHelpMain.Error_Text;

            Writer.SetUInt16(Flags);

            Writer.SetSize(Width, Height);
            Writer.SetUInt32Array(ColorArray);
            Writer.SetInt32(FontArray.Length);
            for (int i = 0; i < FontArray.Length; i++)
                Writer.SetInt32(FontArray[i].SaveIndex);

            for (int i = 0; i < LetterArray.Length; i++)
            {
                TDDrawLetterItem[] ItemArray = LetterArray[i];
                Writer.SetInt32(ItemArray.Length);
                for (int j = 0; j < ItemArray.Length; j++)
                    Writer.SetInt32(ItemArray[j].SaveIndex);
            }
            Writer.SetInt32(TextLength);
            Writer.SetByteArray(InfoTypeArray);
            if (FontArray.Length > 1)
                Writer.SetByteArray(InfoFontArray);
            if (ColorArray.Length > 1)
                Writer.SetByteArray(InfoColorArray);

            Writer.SetInt32(InfoIndexCount);
            if (InfoIndexCount > 1)
                Writer.SetByteArray(InfoIndexArray);

            if (UseSeparator)
            {
                for (int i = 0; i < SeparatorLetterArray.Length; i++)
                    Writer.SetInt32(SeparatorLetterArray[i].SaveIndex);
            }
            return !Writer.HasError;
        }

        //
        // Load
        //

        TDHelpText LoadReaderV1(TDHelpMain Main, IOSystem.IOBinaryReader Reader, TDHelpText Parent)
        {
            // Reader-mode layout, version 1: the info-type array is stored packed and is unpacked
            // against TextLength.
            Reader.LastID = TDHelpMain.Error_Text;

            Flags = Reader.GetUInt16();

            Width = Reader.GetInt32();
            Height = Reader.GetInt32();
            ColorArray = Reader.GetUInt32Array();
            List<TDDrawLetterFont> FontList = Main.Library.FontList;
            int Count = Reader.GetInt32();
            // Font count must be 1 to 256; any other value aborts the load with a null result.
            if (Count <= 0 || Count > 256) return null;
            FontArray = new TDDrawLetterFont[Count];
            for (int i = 0; i < Count; i++)
            {
                int Index = Reader.GetInt32();
                // Every stored index must fall inside the library's font list, or the load fails.
                if (Index < 0 || Index >= FontList.Count) return null;
                FontArray[i] = FontList[Index];
            }
            // The reader's error state is checked after each block so a truncated stream stops
            // before later counts are trusted.
            if (Reader.HasError) return null;
            List<TDDrawLetterItem> LetterList = Main.Library.LetterList;
            LetterArray = new TDDrawLetterItem[Count][];
            for (int i = 0; i < Count; i++)
            {
                int Count2 = Reader.GetInt32();
                // Each glyph row must hold 1 to 65536 entries.
                if (Count2 <= 0 || Count2 > 65536) return null;

                TDDrawLetterItem[] LetterItemArray = new TDDrawLetterItem[Count2];
                for (int j = 0; j < Count2; j++)
                {
                    int Index = Reader.GetInt32();
                    if (Index < 0 || Index >= LetterList.Count) return null;
                    LetterItemArray[j] = LetterList[Index];
                }
                LetterArray[i] = LetterItemArray;
            }
            if (Reader.HasError) return null;
            TextLength = Reader.GetInt32();
            // Version 1 stores the info types packed; MakeInfoTypeCompress2Bit expands them into
            // one entry per character of TextLength.
            InfoTypeArray = TDDraw.TDDrawImageLetter.MakeInfoTypeCompress2Bit (Reader.GetByteArray(), TextLength);

            // Mirrors the save side: font info is present only with more than one font, colour
            // info only with more than one colour.
            if (Count > 1)
                InfoFontArray = Reader.GetByteArray();
            if (ColorArray.Length > 1)
                InfoColorArray = Reader.GetByteArray();

            InfoIndexCount = Reader.GetInt32();
            if (InfoIndexCount > 1)
                InfoIndexArray = Reader.GetByteArray();

            if (Reader.HasError) return null;
            // One separator glyph per font follows only when the flags just read enable the
            // separator.
            if (UseSeparator)
            {
                SeparatorLetterArray = new TDDrawLetterItem[Count];

                for (int i = 0; i < Count; i++)
                {
                    int Index = Reader.GetInt32();
                    if (Index < 0 || Index >= LetterList.Count) return null;
                    SeparatorLetterArray[i] = LetterList[Index];
                }
            }
            if (Reader.HasError) return null;
            // A language copy loaded for a parent stops here, so it gets no library, no image
            // letter and no layout of its own.
            if (Parent != null) return this;
            Library = Main.Library;
            DrawImageLetter = new TDDraw.TDDrawImageLetter(Main.Library);
            // Text without the language option is laid out at once and needs no copies.
            if (!UseLanguage)
            {
                UpdateImageLetter();
                return this;
            }
            // The record just read belongs to the first language; the first pass makes a copy of
            // it, and each later language reads its own record from the stream.
            if (Main.LanguageLetterList != null)
            {
                foreach (string Letter in Main.LanguageLetterList)
                {
                    if (ItemDictionary == null)
                    {
                        ItemDictionary = new Dictionary<string, TDHelpText>();
                        ItemDictionary[Letter] = MakeItemLanguage();
                    }
                    else
                    {
                        // Passing this as Parent makes the nested load stop after its fields, so
                        // language records never nest deeper.
                        TDHelpText HelpText = Load(Main, Reader, this);
                        if (HelpText == null) return null;
                        ItemDictionary[Letter] = HelpText;
                    }
                }
            }
            if (Reader.HasError) return null;
            return this;
        }

        //
        // LoadReaderV2
        //

        TDHelpText LoadReaderV2(TDHelpMain Main, IOSystem.IOBinaryReader Reader, TDHelpText Parent)
        {
            Reader.LastID = TDHelpMain.Error_Text;

            Flags = Reader.GetUInt16();

            Width = Reader.GetInt32();
            Height = Reader.GetInt32();
            ColorArray = Reader.GetUInt32Array();
            List<TDDrawLetterFont> FontList = Main.Library.FontList;
            int Count = Reader.GetInt32();
            if (Count <= 0 || Count > 256) return null;
            FontArray = new TDDrawLetterFont[Count];
            for (int i = 0; i < Count; i++)
            {
                int Index = Reader.GetInt32();
                if (Index < 0 || Index >= FontList.Count) return null;
                FontArray[i] = FontList[Index];
            }
            if (Reader.HasError) return null;
            List<TDDrawLetterItem> LetterList = Main.Library.LetterList;
            LetterArray = new TDDrawLetterItem[Count][];
            for (int i = 0; i < Count; i++)
            {
                int Count2 = Reader.GetInt32();
                if (Count2 <= 0 || Count2 > 65536) return null;

                TDDrawLetterItem[] LetterItemArray = new TDDrawLetterItem[Count2];
                for (int j = 0; j < Count2; j++)
                {
                    int Index = Reader.GetInt32();
                    if (Index < 0 || Index >= LetterList.Count) return null;
                    LetterItemArray[j] = LetterList[Index];
                }
                LetterArray[i] = LetterItemArray;
            }
            if (Reader.HasError) return null;
            TextLength = Reader.GetInt32();
            // Version 2 stores the info-type array unpacked, so it is used as read.
            InfoTypeArray = Reader.GetByteArray ();

            if (Count > 1)
                InfoFontArray = Reader.GetByteArray();
            if (ColorArray.Length > 1)
                InfoColorArray = Reader.GetByteArray();

            InfoIndexCount = Reader.GetInt32();
            if (InfoIndexCount > 1)
                InfoIndexArray = Reader.GetByteArray();

            if (Reader.HasError) return null;
            if (UseSeparator)
            {
                SeparatorLetterArray = new TDDrawLetterItem[Count];

                for (int i = 0; i < Count; i++)
                {
                    int Index = Reader.GetInt32();
                    if (Index < 0 || Index >= LetterList.Count) return null;
                    SeparatorLetterArray[i] = LetterList[Index];
                }
            }
            if (Reader.HasError) return null;
            // Same early return for language copies as in version 1.
            if (Parent != null) return this;
            Library = Main.Library;
            DrawImageLetter = new TDDraw.TDDrawImageLetter(Main.Library);
            if (!UseLanguage)
            {
                UpdateImageLetter();
                return this;
            }
            if (Main.LanguageLetterList != null)
            {
                foreach (string Letter in Main.LanguageLetterList)
                {
                    if (ItemDictionary == null)
                    {
                        ItemDictionary = new Dictionary<string, TDHelpText>();
                        ItemDictionary[Letter] = MakeItemLanguage();
                    }
                    else
                    {
                        TDHelpText HelpText = Load(Main, Reader, this);
                        if (HelpText == null) return null;
                        ItemDictionary[Letter] = HelpText;
                    }
                }
            }
            if (Reader.HasError) return null;
            return this;
        }

        TDHelpText LoadWriterV1(TDHelpMain Main, IOSystem.IOBinaryReader Reader, TDHelpText Parent)
        {
            Reader.LastID = TDHelpMain.Error_Text; 

            Flags = Reader.GetUInt16();

            Width = Reader.GetInt32();
            Height = Reader.GetInt32();
            // This layout has one extra Int32 here that is read and discarded; version 2 lacks it.
            Reader.GetInt32();
            ColorArray = Reader.GetUInt32Array();
            // Writer-mode loads also feed each colour table and font into the main object's shared
            // colour and font lists.
            Main.TextColorArgs.AddColorArray(ColorArray);
            List<TDDrawLetterFont> FontList = Main.Library.FontList;
            int Count = Reader.GetInt32();
            if (Count <= 0 || Count > 256) return null;
            FontArray = new TDDrawLetterFont[Count];
            for (int i = 0; i < Count; i++)
            {
                int Index = Reader.GetInt32();
                if (Index < 0 || Index >= FontList.Count) return null;
                FontArray[i] = FontList[Index];
                Main.TextFontArgs.AddFont(FontArray[i].Font);
            }
            if (Reader.HasError) return null;
            List<TDDrawLetterItem> LetterList = Main.Library.LetterList;

            LetterArray = new TDDrawLetterItem[Count][];
            LetterCharArray = new char[Count][];
            for (int i = 0; i < Count; i++)
            {
                int Count2 = Reader.GetInt32();
                if (Count2 <= 0 || Count2 > 65536) return null;

                TDDrawLetterItem[] LetterItemArray = new TDDrawLetterItem[Count2];
                // The characters of each glyph row are rebuilt from the items, so LetterCharArray
                // is filled for later serialization.
                char[] CharArray = new char[Count2];
                for (int j = 0; j < Count2; j++)
                {
                    int Index = Reader.GetInt32();
                    if (Index < 0 || Index >= LetterList.Count) return null;
                    TDDrawLetterItem Item = LetterList[Index];
                    LetterItemArray[j] = Item;
                    CharArray[j] = Item.Letter;
                }
                LetterArray[i] = LetterItemArray;
                LetterCharArray[i] = CharArray;
            }
            if (Reader.HasError) return null;
            TextLength = Reader.GetInt32();
            InfoTypeArray = TDDraw.TDDrawImageLetter.MakeInfoTypeCompress2Bit(Reader.GetByteArray(), TextLength);

            if (Count > 1)
                InfoFontArray = Reader.GetByteArray();
            if (ColorArray.Length > 1)
                InfoColorArray = Reader.GetByteArray();

            InfoIndexCount = Reader.GetInt32();
            if (InfoIndexCount > 1)
                InfoIndexArray = Reader.GetByteArray();

            if (Reader.HasError) return null;
            if (UseSeparator)
            {
                SeparatorLetterArray = new TDDrawLetterItem[Count];

                for (int i = 0; i < Count; i++)
                {
                    int Index = Reader.GetInt32();
                    if (Index < 0 || Index >= LetterList.Count) return null;
                    SeparatorLetterArray[i] = LetterList[Index];
                }
                // The font count is at least one here, so index 0 exists; the separator character
                // is taken from the first font's glyph.
                SeparatorChar = SeparatorLetterArray[0].Letter;
            }
            // In writer mode this instance holds its fonts and glyphs, so their counts are raised;
            // the reader loads do not count them.
            AddReference();

            if (Reader.HasError) return null;
            if (Parent != null) return this;
            Library = Main.Library;
            DrawImageLetter = new TDDraw.TDDrawImageLetter(Main.Library);
            if (!UseLanguage)
            {
                UpdateImageLetter();
                return this;
            }
            if (Main.LanguageLetterList != null)
            {
                foreach (string Letter in Main.LanguageLetterList)
                {
                    if (ItemDictionary == null)
                    {
                        ItemDictionary = new Dictionary<string, TDHelpText>();
                        ItemDictionary[Letter] = MakeItemLanguage();
                    }
                    else
                    {
                        TDHelpText HelpText = Load(Main, Reader, this);
                        if (HelpText == null) return null;
                        ItemDictionary[Letter] = HelpText;
                    }
                }
            }
            if (Reader.HasError) return null;
            return this;
        }

        TDHelpText LoadWriterV2(TDHelpMain Main, IOSystem.IOBinaryReader Reader, TDHelpText Parent)
        {
            Reader.LastID = TDHelpMain.Error_Text;

            Flags = Reader.GetUInt16();

            Width = Reader.GetInt32();
            Height = Reader.GetInt32();
            ColorArray = Reader.GetUInt32Array();
            Main.TextColorArgs.AddColorArray(ColorArray);
            List<TDDrawLetterFont> FontList = Main.Library.FontList;
            int Count = Reader.GetInt32();
            if (Count <= 0 || Count > 256) return null;
            FontArray = new TDDrawLetterFont[Count];
            for (int i = 0; i < Count; i++)
            {
                int Index = Reader.GetInt32();
                if (Index < 0 || Index >= FontList.Count) return null;
                FontArray[i] = FontList[Index];
                Main.TextFontArgs.AddFont(FontArray[i].Font);
            }
            if (Reader.HasError) return null;
            List<TDDrawLetterItem> LetterList = Main.Library.LetterList;

            LetterArray = new TDDrawLetterItem[Count][];
            LetterCharArray = new char[Count][];
            for (int i = 0; i < Count; i++)
            {
                int Count2 = Reader.GetInt32();
                if (Count2 <= 0 || Count2 > 65536) return null;

                TDDrawLetterItem[] LetterItemArray = new TDDrawLetterItem[Count2];
                char[] CharArray = new char[Count2];
                for (int j = 0; j < Count2; j++)
                {
                    int Index = Reader.GetInt32();
                    if (Index < 0 || Index >= LetterList.Count) return null;
                    TDDrawLetterItem Item = LetterList[Index];
                    LetterItemArray[j] = Item;
                    CharArray[j] = Item.Letter;
                }
                LetterArray[i] = LetterItemArray;
                LetterCharArray[i] = CharArray;
            }
            if (Reader.HasError) return null;
            TextLength = Reader.GetInt32();
            // Unpacked info types, as in LoadReaderV2.
            InfoTypeArray = Reader.GetByteArray ();

            if (Count > 1)
                InfoFontArray = Reader.GetByteArray();
            if (ColorArray.Length > 1)
                InfoColorArray = Reader.GetByteArray();

            InfoIndexCount = Reader.GetInt32();
            if (InfoIndexCount > 1)
                InfoIndexArray = Reader.GetByteArray();

            if (Reader.HasError) return null;
            if (UseSeparator)
            {
                SeparatorLetterArray = new TDDrawLetterItem[Count];

                for (int i = 0; i < Count; i++)
                {
                    int Index = Reader.GetInt32();
                    if (Index < 0 || Index >= LetterList.Count) return null;
                    SeparatorLetterArray[i] = LetterList[Index];
                }
                SeparatorChar = SeparatorLetterArray[0].Letter;
            }
            // Same reference counting as LoadWriterV1, before the language copies are made.
            AddReference();

            if (Reader.HasError) return null;
            if (Parent != null) return this;
            Library = Main.Library;
            DrawImageLetter = new TDDraw.TDDrawImageLetter(Main.Library);
            if (!UseLanguage)
            {
                UpdateImageLetter();
                return this;
            }
            if (Main.LanguageLetterList != null)
            {
                foreach (string Letter in Main.LanguageLetterList)
                {
                    if (ItemDictionary == null)
                    {
                        ItemDictionary = new Dictionary<string, TDHelpText>();
                        ItemDictionary[Letter] = MakeItemLanguage();
                    }
                    else
                    {
                        TDHelpText HelpText = Load(Main, Reader, this);
                        if (HelpText == null) return null;
                        ItemDictionary[Letter] = HelpText;
                    }
                }
            }
            if (Reader.HasError) return null;
            return this;
        }

        //
        // Serialization
        //

        [OnSerializing]
        internal void OnSerializingMethod(StreamingContext context)
        {
            //
            // Make FontString Array
            //
            FontStringArray = new string[FontArray.Length];

            // Each font is stored in the "name|size|style" form that MakeFont parses when
            // UpdateMain rebuilds the fonts.
            for (int i = 0; i < FontArray.Length; i++)
            {
                TDDraw.TDDrawFont Font = FontArray[i].Font;

                // The style is written as its byte value, for example 1 for bold, which MakeFont
                // casts back to a FontStyle.
                FontStringArray[i] = Font.Name + "|" + Font.Size + "|" + ((byte)Font.Style).ToString();
            }
        }

        //
        // Reference
        //

        public void RemoveReference()
        {
            // Undoes AddReference step for step, so both must walk the same arrays.
            if (LetterArray == null) return;

            for (int i = 0; i < FontArray.Length; i++)
            {
                FontArray[i].Reference--;
                foreach (TDDrawLetterItem LetterItem in LetterArray[i])
                    LetterItem.Reference--;
            }
            // Separator glyphs are released only when the array exists.
            if (SeparatorLetterArray == null) return;
            foreach (TDDrawLetterItem LetterItem in SeparatorLetterArray)
                LetterItem.Reference--;
        }

        //
        // MakeFontArray
        //

        public TDDraw.TDDrawFont[] MakeFontArray()
        {
            // Returns the drawing fonts in the same order as FontArray, so index i still matches
            // glyph row i.
            TDDraw.TDDrawFont[] FontArray = new TDDraw.TDDrawFont[this.FontArray.Length];
            for (int i = 0; i < FontArray.Length; i++) FontArray[i] = this.FontArray[i].Font;
            return FontArray;
        }

        //
        // UpdateImageLetter
        //

        public void UpdateImageLetter()
        {
            // Lays the text out at the current Width with all glyph and info arrays;
            // DrawImageLetter must already exist, as the loaders and UpdateMain create it first.
            DrawImageLetter.InstallMultiLine((TDDraw.TDDrawTextAlignment)TextAlignment, Width, TextLength, InfoIndexCount,
                FontArray, LetterArray, SeparatorLetterArray, ColorArray, InfoTypeArray, InfoFontArray, InfoColorArray, InfoIndexArray);
            // Height is never set on its own; it always follows from the layout.
            Height = DrawImageLetter.TextHeight;
        }

        //
        // Remove
        //

        public void Remove()
        {
            // Releases this instance's own counts first, then each language copy releases its
            // counts.
            RemoveReference();

            if (ItemDictionary == null) return;
            foreach (TDHelpText HelpText in ItemDictionary.Values)
                HelpText.Remove();
            ItemDictionary = null;
        }

        //
        // MakeLanguage
        //

        public void MakeLanguage(string Letter, Dictionary<string, bool> LanguageDictionary)
        {
            // Turning the option on creates copies; turning it off releases and drops them.
            if (UseLanguage)
            {
                if (ItemDictionary == null)
                {
                    ItemDictionary = new Dictionary<string, TDHelpText>();

                    // On first use, the keys of LanguageDictionary, not the Letter argument,
                    // decide which copies are made, each a snapshot of the current content.
                    foreach (string l in LanguageDictionary.Keys)
                        ItemDictionary[l] = MakeItemLanguage();
                }
                else
                {
                    // An existing copy for Letter is released before a new snapshot replaces it,
                    // so its counts do not stay raised.
                    if (ItemDictionary.ContainsKey (Letter)) ItemDictionary[Letter].Remove();
                    ItemDictionary[Letter] = MakeItemLanguage();
                }
            }
            else
            {
                // With the option off there is nothing to keep; every copy is released before the
                // dictionary is dropped.
                if (ItemDictionary == null) return;
                foreach (TDHelpText HelpText in ItemDictionary.Values)
                    HelpText.Remove();
                ItemDictionary = null;
            }
        }

        //
        // RemoveLanguage
        //

        public void RemoveLanguage(string Letter)
        {
            if (ItemDictionary == null) return;

            // A null Letter means all languages.
            if (Letter == null)
            {
                foreach (TDHelpText HelpText in ItemDictionary.Values)
                    HelpText.Remove();
                ItemDictionary = null;
            }
            else
            {
                if (ItemDictionary.ContainsKey(Letter)) ItemDictionary[Letter].Remove();

                // Dictionary.Remove is a no-op for a missing key.
                ItemDictionary.Remove(Letter);
                // An empty dictionary is set back to null, which Save reads as having no language
                // copies.
                if (ItemDictionary.Count == 0) ItemDictionary = null;
            }
        }


        //
        // UpdateLanguage
        //

        public void UpdateLanguage(string Letter)
        {
            if (ItemDictionary == null) return;

            // Throws KeyNotFoundException when no copy exists for Letter.
            TDHelpText HelpText = ItemDictionary[Letter];
            // The counts on the current arrays are released before they are replaced, so the old
            // fonts and glyphs lose this holder.
            RemoveReference();
            Flags = HelpText.Flags;
            ColorArray = HelpText.ColorArray;

            SeparatorChar = HelpText.SeparatorChar;
            SeparatorLetterArray = HelpText.SeparatorLetterArray;

            FontArray = HelpText.FontArray;
            LetterArray = HelpText.LetterArray;

            LetterCharArray = HelpText.LetterCharArray;
            TextLength = HelpText.TextLength;

            InfoTypeArray = HelpText.InfoTypeArray;
            InfoFontArray = HelpText.InfoFontArray;
            InfoColorArray = HelpText.InfoColorArray;
            InfoIndexArray = HelpText.InfoIndexArray;
            InfoIndexCount = HelpText.InfoIndexCount;

            Width = HelpText.Width;
            Height = HelpText.Height;
            // The adopted arrays gain this instance as a holder, matching the release above.
            AddReference();
            // The copied Width drives a new layout, which also recomputes Height.
            UpdateImageLetter();
        }

        //
        // MakeMemoryItem
        //

        public void MakeMemoryItem(TDHelpMemory MemoryItem)
        { }

        //
        // UpdateSize
        //

        public void UpdateSize(int Width, int Height)
        {
            // A text that is not sizeable keeps its Width; only the height is refreshed.
            if (UseSizeable)
            {
                // The cap is applied before the floor, so a floor larger than MaxSize wins; with
                // WordMaxWidth 80, a width of 250000 becomes 200000 and 50 becomes 80.
                if (Width > MaxSize) Width = MaxSize;
                // The floor keeps the widest word on one line.
                if (Width < DrawImageLetter.WordMaxWidth) Width = DrawImageLetter.WordMaxWidth;
                this.Width = Width;
                DrawImageLetter.TextWidth = Width;
            } 
            // Height always comes from the layout, sized or not.
            this.Height = DrawImageLetter.TextHeight;
        }

        //
        // UpdateMain
        //

        public void UpdateMain(TDHelpMain Main)
        {
            // Run after deserialization, since fonts, glyphs and the image letter are not
            // serialized and must be rebuilt against this library.
            Library = Main.Library;
            // Needs the FontStringArray made by OnSerializing, so this should run once per
            // deserialized instance.
            InstallFontLetter(Library);
            DrawImageLetter = new TDDraw.TDDrawImageLetter(Main.Library);
            UpdateImageLetter();
            // Language copies get their fonts and glyphs back but no image letter or layout;
            // UpdateLanguage lays them out through this instance.
            if (ItemDictionary == null) return;
            foreach (TDHelpText HelpText in ItemDictionary.Values)
                HelpText.InstallFontLetter(Library);
        }

        //
        // UpdateDocument
        //

        public void UpdateDocument(double ZoomFactor)
        {
            // Scaling truncates; a Width of 301 at factor 1.5 becomes 451.
            Width = (int)(Width * ZoomFactor);
            Height = (int)(Height * ZoomFactor);
            // The layout then sets Height again, so the scaled Height above is replaced by the
            // laid-out one.
            UpdateImageLetter();
            if (ItemDictionary == null) return;
            foreach (TDHelpText HelpText in ItemDictionary.Values)
            {
                // Language copies are only scaled, not laid out; their sizes are used when
                // UpdateLanguage copies them in.
                HelpText.Width = (int)(HelpText.Width * ZoomFactor);
                HelpText.Height = (int)(HelpText.Height * ZoomFactor);
            }
        }

        //
        // Save
        //

        public bool Save(TDHelpMain Main, IOSystem.IOBinaryWriter Writer)
        {
            // Writes version 2 in the writer or reader layout chosen by the main object.
            if (Main.UseWriter)
                return SaveWriterV2(Main, Writer);
            else
                return SaveReaderV2(Main, Writer);
        }

        //
        // Load
        //

        static public TDHelpText Load (TDHelpMain Main, IOSystem.IOBinaryReader Reader, TDHelpText Parent)
        {
            TDHelpText HelpText = new TDHelpText();
            // The stream layout depends on both the writer/reader mode and the version, so all
            // four loaders are reached only through here.
            if (Main.UseWriter)
            {
                switch (Main.Version)
                {
                    case 1: return HelpText.LoadWriterV1(Main, Reader, Parent);
                    case 2: return HelpText.LoadWriterV2(Main, Reader, Parent);
                }
            }
            else
            {
                switch (Main.Version)
                {
                    case 1: return HelpText.LoadReaderV1(Main, Reader, Parent);
                    case 2: return HelpText.LoadReaderV2(Main, Reader, Parent);
                }
            }
            // Any version other than 1 or 2 yields null, just like a failed load.
            return null;
        }
    }
}
