using System;
using System.Drawing;
using TDDraw;
using IOSystem;

namespace TDDrawUser
{
    /// <summary>
    /// Image data shared by help items (page images, field images, download images and directory
    /// strips). Items count their use in Reference; TDHelpMain drops entries that fall to zero.
    /// </summary>
    [Serializable]
    public class TDHelpImageMemory
    {
        // saved //
        public string Url;
        public TDDrawMode ImageMode;
        public Size ImageSize;
        public byte[] ImageByteArray;

        /// <summary>
        /// Page and directory images are strips of ItemCount frames, each ItemWidth wide.
        /// </summary>
        public int ItemCount;
        public int ItemWidth;

        public int Reference;
        public int SaveIndex;

        // runtime //
        [NonSerialized] public string FilePath;
        [NonSerialized] public bool Error;
        [NonSerialized] public TDDrawImage DisplayImage;
        [NonSerialized] public TDDrawMode DisplayImageMode;
        [NonSerialized] public int DisplayItemWidth;

        public TDHelpImageMemory()
        { }

        /// <summary>
        /// Strips (page and directory images) also store their frame count.
        /// </summary>
        static bool IsStrip(TDHelpImageType Type)
        {
            return Type == TDHelpImageType.Field || Type == TDHelpImageType.Directory;
        }

        /// <summary>
        /// A copy of the data with no references; the caller adds it to its list and counts it.
        /// </summary>
        public TDHelpImageMemory Duplicated()
        {
            TDHelpImageMemory Item = new TDHelpImageMemory();

            Item.Url = Url;
            Item.ImageMode = ImageMode;
            Item.ImageSize = ImageSize;
            Item.ImageByteArray = ImageByteArray;
            Item.ItemCount = ItemCount;
            Item.ItemWidth = ItemWidth;

            return Item;
        }

        //
        // Save
        //

        /// <summary>
        /// Layout: [Url for downloads], mode, size, [frame count for strips], [bytes]. A download
        /// in the reader format carries no bytes: the reader fetches it from Url.
        /// </summary>
        bool SaveV2(TDHelpImageType Type, TDHelpMain Main, IOBinaryWriter Writer)
        {
            Writer.LastID = TDHelpMain.Error_ImageMemory;

            if (Type == TDHelpImageType.FieldDownload)
                Writer.SetString(Url);

            Writer.SetUInt8((byte)ImageMode);
            Writer.SetSize(ImageSize);

            if (IsStrip(Type))
                Writer.SetInt32(ItemCount);

            if (Type != TDHelpImageType.FieldDownload || Main.UseWriter)
                Writer.SetByteArray(ImageByteArray);

            return !Writer.HasError;
        }

        //
        // Load
        //

        /// <summary>
        /// Version 1 stores no frame count; the first page or directory item using the strip sets
        /// it (ItemCount stays 0 until then). Version 1 has no download list.
        /// </summary>
        TDHelpImageMemory LoadV1(TDHelpImageType Type, TDHelpMain Main, IOBinaryReader Reader)
        {
            Reader.LastID = TDHelpMain.Error_ImageMemory;

            ImageMode = (TDDrawMode)Reader.GetUInt8();
            ImageSize = Reader.GetSize();
            ImageByteArray = Reader.GetByteArray();

            if (Reader.HasError || ImageByteArray == null || ImageByteArray.Length == 0)
                return null;

            return this;
        }

        TDHelpImageMemory LoadV2(TDHelpImageType Type, TDHelpMain Main, IOBinaryReader Reader)
        {
            Reader.LastID = TDHelpMain.Error_ImageMemory;

            if (Type == TDHelpImageType.FieldDownload)
            {
                Url = Reader.GetString();
                if (Url == null || Url == string.Empty)
                    return null;
            }

            ImageMode = (TDDrawMode)Reader.GetUInt8();
            ImageSize = Reader.GetSize();

            if (IsStrip(Type))
            {
                // The count divides the width, so it must be positive.
                ItemCount = Reader.GetInt32();
                if (ItemCount <= 0)
                    return null;
                ItemWidth = ImageSize.Width / ItemCount;
            }

            if (Type != TDHelpImageType.FieldDownload || Main.UseWriter)
            {
                ImageByteArray = Reader.GetByteArray();
                if (ImageByteArray == null || ImageByteArray.Length == 0)
                    return null;
            }

            if (Reader.HasError)
                return null;

            return this;
        }

        /// <summary>
        /// Saving always writes version 2; Type must be the one given to Load for this list.
        /// </summary>
        public bool Save(TDHelpImageType Type, TDHelpMain Main, IOBinaryWriter Writer)
        {
            return SaveV2(Type, Main, Writer);
        }

        /// <summary>
        /// Returns null on any read error or bad value; Reader.LastID then holds Error_ImageMemory.
        /// </summary>
        public static TDHelpImageMemory Load(TDHelpImageType Type, TDHelpMain Main, IOBinaryReader Reader)
        {
            TDHelpImageMemory Item = new TDHelpImageMemory();

            switch (Main.Version)
            {
                case 1: return Item.LoadV1(Type, Main, Reader);
                case 2: return Item.LoadV2(Type, Main, Reader);
            }
            return null;
        }
    }
}
