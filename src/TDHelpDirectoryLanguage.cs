/*
 * Holds one language's text entry for a help directory: its color, its text, its font, the shared
 * letter items that draw the text, and two byte arrays of per-character info. Binary Load picks
 * one of four loaders by Main.UseWriter and Main.Version, resolving saved font and letter indices
 * against the Main.Library lists. Save always writes the version 2 layout and chooses the form
 * that also stores the text. For runtime serialization, Font and LetterArray are skipped, the font
 * is flattened into FontString first, and UpdateMain must be called afterwards to rebuild font and
 * letters from FontString and TextString.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Text;

using IOSystem;
using TDDraw;
using System.Runtime.Serialization;

namespace TDDrawUser
{
    /// <summary>
    /// Fields marked NonSerialized come back null after deserialization and are rebuilt by
    /// UpdateMain.
    /// </summary>
    [Serializable]
    public class TDHelpDirectoryLanguage
    {
        public uint TextColor;
        public String TextString;
        /// <summary>
        /// Number of characters; the writer loaders reject a stored text whose length differs from
        /// this value.
        /// </summary>
        public int TextLength;
        [NonSerialized]
        public TDDrawLetterFont Font;
        /// <summary>
        /// Holds the font as "name|size|style" only between OnSerializing and the next MakeFont
        /// call, which clears it again.
        /// </summary>
        public String FontString;
        [NonSerialized]
        public TDDrawLetterItem[] LetterArray;
        public byte[] InfoTypeArray;
        /// <summary>
        /// Saved and loaded only when there is more than one letter item; with a single letter a
        /// freshly loaded instance leaves it null.
        /// </summary>
        public byte[] InfoIndexArray;

        public TDHelpDirectoryLanguage()
        {
        }

        /// <summary>
        /// Increments the reference count of the font and of every letter slot, so a letter that
        /// appears twice is counted twice; Remove undoes exactly these increments.
        /// </summary>
        void AddReference()
        {
            if (Font != null)
                Font.Reference++;

            if (LetterArray != null)
            {
                foreach (TDDrawLetterItem i in LetterArray)
                    i.Reference++;
            }
        }

        /// <summary>
        /// Parses FontString back into a font and returns null when FontString is null or any part
        /// is missing or unparsable. FontString is cleared on both success and failure, so a second
        /// call returns null.
        /// </summary>
        TDDrawFont MakeFont()
        {
            if (FontString == null)
                return null;

            string[] mStringArray = FontString.Split('|');
            string mName;
            float mSize;
            FontStyle mStyle;

            try
            {
                mName = mStringArray[0];
                mSize = float.Parse(mStringArray[1]);
                // Style is stored as the byte value of the FontStyle flags, e.g. "Sans|12|3" gives
                // Bold|Italic (1|2).
                mStyle = (FontStyle)(byte.Parse(mStringArray[2]));
                FontString = null;
                return new TDDrawFont(mName, mSize, mStyle, GraphicsUnit.Pixel);
            }
            catch (Exception)
            {
                FontString = null;
                return null;
            }
        }

        /// <summary>
        /// Does the same font-and-letter build as UpdateMain, but from an already parsed font and
        /// without touching InfoIndexArray.
        /// </summary>
        void InstallFontLetter(TDDrawFont Font, TDDrawLetterLibrary Library)
        {
            this.Font = Library.MakeFont(Font);
            LetterArray = this.Font.MakeLetterArray(Library, TextString);
        }

        /// <summary>
        /// Writes the same fields in the same order as the V2 savers, adding TextString only when
        /// Main.UseWriter is set.
        /// </summary>
        bool SaveV1(TDHelpMain Main, IOBinaryWriter Writer)
        {
            // Every writer and loader sets LastID to Error_DirectoryLanguage before the first field.
            // The same value is used on both sides.
            Writer.LastID = TDHelpMain.Error_DirectoryLanguage;

            Writer.SetUInt32(this.TextColor);
            Writer.SetInt32(this.TextLength);
            Writer.SetInt32(this.Font.SaveIndex);

            // The count comes before the indices so a loader can size LetterArray first; each
            // SaveIndex is looked up again in Main.Library.LetterList on load.
            Writer.SetInt32(LetterArray.Length);
            for (int i = 0; i < LetterArray.Length; i++)
                Writer.SetInt32(LetterArray[i].SaveIndex);

            Writer.SetByteArray(InfoTypeArray);
            // Must match the loaders' mCount > 1 test, or the reader would read or skip a byte
            // array out of step with the stream.
            if (LetterArray.Length > 1)
                Writer.SetByteArray(InfoIndexArray);

            if (Main.UseWriter)
                Writer.SetString(TextString);

            return !Writer.HasError;
        }

        /// <summary>
        /// Writes the reader form: color, length, font index, letter count and indices, the
        /// info-type array, and the info-index array when there are two or more letters; no text.
        /// </summary>
        bool SaveReaderV2(TDHelpMain Main, IOBinaryWriter Writer)
        {
            Writer.LastID = TDHelpMain.Error_DirectoryLanguage;

            Writer.SetUInt32(this.TextColor);
            Writer.SetInt32(this.TextLength);
            Writer.SetInt32(this.Font.SaveIndex);

            Writer.SetInt32(LetterArray.Length);
            for (int i = 0; i < LetterArray.Length; i++)
                Writer.SetInt32(LetterArray[i].SaveIndex);

            Writer.SetByteArray(InfoTypeArray);
            if (LetterArray.Length > 1)
                Writer.SetByteArray(InfoIndexArray);

            return !Writer.HasError;
        }

        /// <summary>
        /// Writes the reader form followed by TextString, which LoadWriterV2 reads back and checks
        /// against TextLength.
        /// </summary>
        bool SaveWriterV2(TDHelpMain Main, IOBinaryWriter Writer)
        {
            Writer.LastID = TDHelpMain.Error_DirectoryLanguage;

            Writer.SetUInt32(this.TextColor);
            Writer.SetInt32(this.TextLength);
            Writer.SetInt32(this.Font.SaveIndex);

            Writer.SetInt32(LetterArray.Length);
            for (int i = 0; i < LetterArray.Length; i++)
                Writer.SetInt32(LetterArray[i].SaveIndex);

            Writer.SetByteArray(InfoTypeArray);
            if (LetterArray.Length > 1)
                Writer.SetByteArray(InfoIndexArray);

            Writer.SetString(TextString);

            return !Writer.HasError;
        }

        /// <summary>
        /// Each group of reads is followed by HasError or range checks, and any failure returns
        /// null so the caller drops the partly filled instance. The reader loaders take no
        /// references and register nothing with Main.
        /// </summary>
        TDHelpDirectoryLanguage LoadReaderV1(TDHelpMain Main, IOBinaryReader Reader)
        {
            Reader.LastID = TDHelpMain.Error_DirectoryLanguage;

            TextColor = Reader.GetUInt32();
            // Version 1 has an extra value here and another after the info-type array; both are
            // read only to keep the stream position in step and are not kept.
            Reader.GetSize();
            TextLength = Reader.GetInt32();
            if (Reader.HasError)
                return null;

            int mIndex = Reader.GetInt32();
            // The saved font index must lie in 0..Count-1; with three fonts, an index of 3 or -1
            // fails the load.
            if (mIndex < 0 || mIndex >= Main.Library.FontList.Count)
                return null;
            else
                Font = Main.Library.FontList[mIndex];
            if (Reader.HasError)
                return null;

            int mCount = Reader.GetInt32();
            // Zero or negative counts are rejected, so a successfully loaded entry has at least
            // one letter item.
            if (mCount < 1)
                return null;

            LetterArray = new TDDrawLetterItem[mCount];
            List<TDDrawLetterItem> mList = Main.Library.LetterList;

            for (int i = 0; i < mCount; i++)
            {
                mIndex = Reader.GetInt32();
                if (mIndex < 0 || mIndex >= mList.Count)
                    return null;
                else
                    LetterArray[i] = mList[mIndex];
            }

            if (Reader.HasError)
                return null;

            // Version 1 info-type data is passed through MakeInfoTypeCompress2Bit with TextLength
            // before being kept, while version 2 keeps it as read; the savers write the kept array
            // directly.
            InfoTypeArray = TDDrawImageLetter.MakeInfoTypeCompress2Bit(Reader.GetByteArray(), TextLength);
            Reader.GetInt32();

            if (mCount > 1)
                InfoIndexArray = Reader.GetByteArray();
            if (Reader.HasError)
                return null;

            return this;
        }

        /// <summary>
        /// Reads the same fields as LoadReaderV1, but without the two extra values and without
        /// converting the info-type array.
        /// </summary>
        TDHelpDirectoryLanguage LoadReaderV2(TDHelpMain Main, IOBinaryReader Reader)
        {
            Reader.LastID = TDHelpMain.Error_DirectoryLanguage;

            TextColor = Reader.GetUInt32();
            TextLength = Reader.GetInt32();
            if (Reader.HasError)
                return null;

            int mIndex = Reader.GetInt32();
            if (mIndex < 0 || mIndex >= Main.Library.FontList.Count)
                return null;
            else
                Font = Main.Library.FontList[mIndex];
            if (Reader.HasError)
                return null;

            int mCount = Reader.GetInt32();
            if (mCount < 1)
                return null;

            LetterArray = new TDDrawLetterItem[mCount];
            List<TDDrawLetterItem> mList = Main.Library.LetterList;

            for (int i = 0; i < mCount; i++)
            {
                mIndex = Reader.GetInt32();
                if (mIndex < 0 || mIndex >= mList.Count)
                    return null;
                else
                    LetterArray[i] = mList[mIndex];
            }

            if (Reader.HasError)
                return null;

            InfoTypeArray = Reader.GetByteArray();
            if (mCount > 1)
                InfoIndexArray = Reader.GetByteArray();
            if (Reader.HasError)
                return null;

            return this;
        }

        /// <summary>
        /// The writer form adds the text after the arrays and, only on full success, takes
        /// references and registers the font and color with Main.
        /// </summary>
        TDHelpDirectoryLanguage LoadWriterV1(TDHelpMain Main, IOBinaryReader Reader)
        {
            Reader.LastID = TDHelpMain.Error_DirectoryLanguage;

            TextColor = Reader.GetUInt32();
            Reader.GetSize();
            TextLength = Reader.GetInt32();
            if (Reader.HasError)
                return null;

            int mIndex = Reader.GetInt32();
            if (mIndex < 0 || mIndex >= Main.Library.FontList.Count)
                return null;
            else
                Font = Main.Library.FontList[mIndex];
            if (Reader.HasError)
                return null;

            int mCount = Reader.GetInt32();
            if (mCount < 1)
                return null;

            LetterArray = new TDDrawLetterItem[mCount];
            List<TDDrawLetterItem> mList = Main.Library.LetterList;

            for (int i = 0; i < mCount; i++)
            {
                mIndex = Reader.GetInt32();
                if (mIndex < 0 || mIndex >= mList.Count)
                    return null;

                LetterArray[i] = mList[mIndex];
            }

            if (Reader.HasError)
                return null;

            InfoTypeArray = TDDrawImageLetter.MakeInfoTypeCompress2Bit(Reader.GetByteArray(), TextLength);
            Reader.GetInt32();

            if (mCount > 1)
                InfoIndexArray = Reader.GetByteArray();
            if (Reader.HasError)
                return null;

            TextString = Reader.GetString();
            // The text must be present, non-empty and exactly TextLength characters; 5 stored
            // characters against a TextLength of 6 fails the load.
            if (Reader.HasError || TextString == null || TextString == string.Empty || TextString.Length != TextLength)
                return null;

            // References are taken only after every check has passed, so a failed load leaves the
            // library counts unchanged.
            AddReference();
            Main.TextFontArgs.AddFont(this.Font.Font);
            Main.TextColorArgs.AddColor(this.TextColor);
            return this;
        }

        /// <summary>
        /// Same as LoadWriterV1, but reading the version 2 body used by LoadReaderV2.
        /// </summary>
        TDHelpDirectoryLanguage LoadWriterV2(TDHelpMain Main, IOBinaryReader Reader)
        {
            Reader.LastID = TDHelpMain.Error_DirectoryLanguage;

            TextColor = Reader.GetUInt32();
            TextLength = Reader.GetInt32();
            if (Reader.HasError)
                return null;

            int mIndex = Reader.GetInt32();
            if (mIndex < 0 || mIndex >= Main.Library.FontList.Count)
                return null;
            else
                Font = Main.Library.FontList[mIndex];
            if (Reader.HasError)
                return null;

            int mCount = Reader.GetInt32();
            if (mCount < 1)
                return null;

            LetterArray = new TDDrawLetterItem[mCount];
            List<TDDrawLetterItem> mList = Main.Library.LetterList;

            for (int i = 0; i < mCount; i++)
            {
                mIndex = Reader.GetInt32();
                if (mIndex < 0 || mIndex >= mList.Count)
                    return null;

                LetterArray[i] = mList[mIndex];
            }

            if (Reader.HasError)
                return null;

            InfoTypeArray = Reader.GetByteArray();
            if (mCount > 1)
                InfoIndexArray = Reader.GetByteArray();
            if (Reader.HasError)
                return null;

            TextString = Reader.GetString();
            if (Reader.HasError || TextString == null || TextString == string.Empty || TextString.Length != TextLength)
                return null;

            AddReference();
            Main.TextFontArgs.AddFont(this.Font.Font);
            Main.TextColorArgs.AddColor(this.TextColor);
            return this;
        }

        /// <summary>
        /// Runs before serialization so the font, which is not serialized itself, survives as
        /// FontString; it requires Font to be set.
        /// </summary>
        [OnSerializing]
        internal void OnSerializingMethod(StreamingContext context)
        {
            TDDrawFont mFont = Font.Font;
            // The size uses the default float-to-string conversion, and MakeFont reads it back
            // with float.Parse.
            FontString = mFont.Name + "|" + mFont.Size + "|" + ((byte)mFont.Style).ToString();
        }

        /// <summary>
        /// Releases the counts taken by AddReference and clears Font and LetterArray, so a second
        /// call changes nothing.
        /// </summary>
        public void Remove()
        {
            if (Font != null)
            {
                Font.Reference--;
                Font = null;
            }

            if (LetterArray != null)
            {
                foreach (TDDrawLetterItem i in LetterArray)
                    i.Reference--;
                LetterArray = null;
            }
        }

        /// <summary>
        /// Rebuilds state after deserialization: parses FontString, gets the font from the library,
        /// builds letters for TextString, recomputes InfoIndexArray from them, and registers the
        /// font and color. It does not call AddReference, and it must run before Save, which
        /// dereferences Font and LetterArray.
        /// </summary>
        public void UpdateMain(TDHelpMain Main)
        {
            Font = Main.Library.MakeFont(MakeFont());
            LetterArray = Font.MakeLetterArray(Main.Library, TextString);
            InfoIndexArray = TDDrawImageLetter.MakeInfoIndexCompress(LetterArray, TextString);
            Main.TextFontArgs.AddFont(this.Font.Font);
            Main.TextColorArgs.AddColor(this.TextColor);
        }

        /// <summary>
        /// Always writes the version 2 layout; the flag only decides whether TextString is
        /// included.
        /// </summary>
        public bool Save(TDHelpMain Main, IOBinaryWriter Writer)
        {
            if (Main.UseWriter)
                return SaveWriterV2(Main, Writer);
            else
                return SaveReaderV2(Main, Writer);
        }

        /// <summary>
        /// Any version other than 1 or 2 returns null, and so does any failed load.
        /// </summary>
        public static TDHelpDirectoryLanguage Load(TDHelpMain Main, IOBinaryReader Reader)
        {
            TDHelpDirectoryLanguage mLanguage = new TDHelpDirectoryLanguage();

            if (Main.UseWriter)
            {
                switch (Main.Version)
                {
                    case 1: return mLanguage.LoadWriterV1(Main, Reader);
                    case 2: return mLanguage.LoadWriterV2(Main, Reader);
                }
            }
            else
            {
                switch (Main.Version)
                {
                    case 1: return mLanguage.LoadReaderV1(Main, Reader);
                    case 2: return mLanguage.LoadReaderV2(Main, Reader);
                }
            }

            return null;
        }
    }
}
