using System;
using System.Collections.Generic;
using IOSystem;

namespace TDDrawUser
{
    /// <summary>
    /// Page element without content: it only keeps a place of Width by Height free.
    /// </summary>
    [Serializable]
    public class TDHelpEmpty : ITDHelpPageItem
    {
        public int Width;
        public int Height;

        //
        // ITDHelpPageItem
        //

        public TDHelpPageType Type
        {
            get { return TDHelpPageType.Empty; }
        }

        public bool UseLanguage
        {
            get { return false; }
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

        public TDHelpEmpty()
        { }

        public TDHelpEmpty(int Width, int Height)
        {
            this.Width = Width;
            this.Height = Height;
        }

        //
        // Nothing is shared and nothing depends on the language
        //

        public void Remove()
        { }

        public void MakeLanguage(string Letter, Dictionary<string, bool> LanguageDictionary)
        { }

        public void RemoveLanguage(string Letter)
        { }

        public void UpdateLanguage(string Letter)
        { }

        public void MakeMemoryItem(TDHelpMemory MemoryItem)
        { }

        public void UpdateMain(TDHelpMain Main)
        { }

        /// <summary>
        /// The empty place takes the content area its page item offers.
        /// </summary>
        public void UpdateSize(int Width, int Height)
        {
            this.Width = Math.Max(0, Width);
            this.Height = Math.Max(0, Height);
        }

        public void UpdateDocument(double ZoomFactor)
        {
            Width = (int)(Width * ZoomFactor);
            Height = (int)(Height * ZoomFactor);
        }

        //
        // Save and Load: the size only, the same in every version and format
        //

        public bool Save(TDHelpMain Main, IOBinaryWriter Writer)
        {
            Writer.LastID = TDHelpMain.Error_Empty;
            Writer.SetSize(Width, Height);
            return !Writer.HasError;
        }

        public static TDHelpEmpty Load(TDHelpMain Main, IOBinaryReader Reader)
        {
            Reader.LastID = TDHelpMain.Error_Empty;

            TDHelpEmpty Item = new TDHelpEmpty();
            Item.Width = Reader.GetInt32();
            Item.Height = Reader.GetInt32();

            if (Reader.HasError || Item.Width < 0 || Item.Height < 0)
                return null;
            return Item;
        }
    }
}
