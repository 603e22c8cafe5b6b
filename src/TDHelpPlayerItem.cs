using System;
using System.Collections.Generic;
using IOSystem;

namespace TDDrawUser
{
    /// <summary>
    /// The media part of a help player: what is played (PlayerMemory, or Url for downloaded and
    /// streamed media), how (the flags) and the field size and colour. Like TDHelpImage it can hold
    /// one variant per language.
    /// </summary>
    [Serializable]
    public class TDHelpPlayerItem
    {
        private const int Flag_UseLanguage = 0x0001;
        private const int Flag_UseFullscreen = 0x0002;
        private const int Flag_UseExpanded = 0x0004;
        private const int Flag_UseDownload = 0x0008;
        private const int Flag_UseStreaming = 0x0010;
        private const int Flag_UseRepeat = 0x0020;
        private const int Flag_UseVolume = 0x0040;
        private const int Flag_UsePosition = 0x0080;

        // saved //
        public ushort Flags;
        public int Width;
        public int Height;
        /// <summary>
        /// Background of the field while no image or frame is shown.
        /// </summary>
        public uint Color;
        public string Url;
        public TDHelpPlayerMemory PlayerMemory;

        /// <summary>
        /// When this is not null, saving writes only the variants, one per language letter.
        /// </summary>
        public Dictionary<string, TDHelpPlayerItem> ItemDictionary;

        // runtime //
        /// <summary>
        /// Local copy of downloaded media.
        /// </summary>
        [NonSerialized] public string FilePath;
        [NonSerialized] public bool Error;

        //
        // Flags: each one is one bit of Flags; setting and then toggling a bit clears it
        //

        public bool UseLanguage
        {
            get { return (Flags & Flag_UseLanguage) != 0; }
            set { if (value) Flags |= Flag_UseLanguage; else { Flags |= Flag_UseLanguage; Flags ^= Flag_UseLanguage; } }
        }

        public bool UseFullscreen
        {
            get { return (Flags & Flag_UseFullscreen) != 0; }
            set { if (value) Flags |= Flag_UseFullscreen; else { Flags |= Flag_UseFullscreen; Flags ^= Flag_UseFullscreen; } }
        }

        /// <summary>
        /// Full screen may enlarge the media beyond its own size.
        /// </summary>
        public bool UseExpanded
        {
            get { return (Flags & Flag_UseExpanded) != 0; }
            set { if (value) Flags |= Flag_UseExpanded; else { Flags |= Flag_UseExpanded; Flags ^= Flag_UseExpanded; } }
        }

        /// <summary>
        /// The media is downloaded from Url into a local file before playing.
        /// </summary>
        public bool UseDownload
        {
            get { return (Flags & Flag_UseDownload) != 0; }
            set { if (value) Flags |= Flag_UseDownload; else { Flags |= Flag_UseDownload; Flags ^= Flag_UseDownload; } }
        }

        /// <summary>
        /// The media is played straight from Url.
        /// </summary>
        public bool UseStreaming
        {
            get { return (Flags & Flag_UseStreaming) != 0; }
            set { if (value) Flags |= Flag_UseStreaming; else { Flags |= Flag_UseStreaming; Flags ^= Flag_UseStreaming; } }
        }

        public bool UseRepeat
        {
            get { return (Flags & Flag_UseRepeat) != 0; }
            set { if (value) Flags |= Flag_UseRepeat; else { Flags |= Flag_UseRepeat; Flags ^= Flag_UseRepeat; } }
        }

        public bool UseVolume
        {
            get { return (Flags & Flag_UseVolume) != 0; }
            set { if (value) Flags |= Flag_UseVolume; else { Flags |= Flag_UseVolume; Flags ^= Flag_UseVolume; } }
        }

        public bool UsePosition
        {
            get { return (Flags & Flag_UsePosition) != 0; }
            set { if (value) Flags |= Flag_UsePosition; else { Flags |= Flag_UsePosition; Flags ^= Flag_UsePosition; } }
        }

        /// <summary>
        /// Media without data (downloaded or streamed) is not in TDHelpMain.PlayerMemoryList, so
        /// its memory values are written with the item instead of a list index.
        /// </summary>
        bool UseUrl
        {
            get { return UseDownload || UseStreaming; }
        }

        public TDHelpPlayerItem()
        { }

        //
        // Save
        //

        /// <summary>
        /// Both formats share one layout: Flags, size, colour, then either Url with the memory
        /// values or the memory index. With variants, only the variants are written, in
        /// LanguageLetterList order.
        /// </summary>
        bool SaveV2(TDHelpMain Main, IOBinaryWriter Writer)
        {
            if (ItemDictionary != null)
            {
                foreach (string Letter in Main.LanguageLetterList)
                    if (!ItemDictionary[Letter].SaveV2(Main, Writer)) return false;
                return !Writer.HasError;
            }

            Writer.LastID = TDHelpMain.Error_PlayerItem;

            Writer.SetUInt16(Flags);
            Writer.SetSize(Width, Height);
            Writer.SetUInt32(Color);

            if (UseUrl)
            {
                Writer.SetString(Url);
                Writer.SetUInt8((byte)PlayerMemory.Type);
                Writer.SetSize(PlayerMemory.Size);
                Writer.SetInt64(PlayerMemory.Duration);
            }
            else
                Writer.SetInt32(PlayerMemory.SaveIndex);

            return !Writer.HasError;
        }

        //
        // Load
        //

        /// <summary>
        /// Versions 1 and 2 share the layout. The first language variant reuses the data just read;
        /// the others follow in LanguageLetterList order.
        /// </summary>
        TDHelpPlayerItem LoadV2(TDHelpMain Main, IOBinaryReader Reader, TDHelpPlayerItem Parent)
        {
            Reader.LastID = TDHelpMain.Error_PlayerItem;

            Flags = Reader.GetUInt16();
            Width = Reader.GetInt32();
            Height = Reader.GetInt32();
            Color = Reader.GetUInt32();

            if (UseUrl)
            {
                Url = Reader.GetString();
                PlayerMemory = new TDHelpPlayerMemory();
                PlayerMemory.Type = (TDHelpPlayerType)Reader.GetUInt8();
                PlayerMemory.Size = Reader.GetSize();
                PlayerMemory.Duration = Reader.GetInt64();

                if (Url == null || Url == string.Empty || PlayerMemory.Type > TDHelpPlayerType.PictureAnimation)
                    return null;
            }
            else
            {
                int MemoryIndex = Reader.GetInt32();

                if (MemoryIndex < 0 || MemoryIndex >= Main.PlayerMemoryList.Count)
                    return null;

                PlayerMemory = Main.PlayerMemoryList[MemoryIndex];
            }
            PlayerMemory.Reference++;

            if (Reader.HasError)
                return null;

            // [Load Dictionary] //
            if (Parent == null && UseLanguage && Main.LanguageLetterList != null)
            {
                foreach (string Letter in Main.LanguageLetterList)
                {
                    if (ItemDictionary == null)
                    {
                        ItemDictionary = new Dictionary<string, TDHelpPlayerItem>();
                        ItemDictionary[Letter] = Duplicated();
                        continue;
                    }

                    TDHelpPlayerItem DictionaryItem = Load(Main, Reader, this);
                    if (DictionaryItem == null)
                        return null;
                    ItemDictionary[Letter] = DictionaryItem;
                }
            }

            if (Reader.HasError)
                return null;
            return this;
        }

        //
        // Shared memory
        //

        /// <summary>
        /// The copy shares the memory and adds a reference to it; it never copies ItemDictionary.
        /// </summary>
        public TDHelpPlayerItem Duplicated()
        {
            TDHelpPlayerItem Item = new TDHelpPlayerItem();

            Item.Flags = Flags;
            Item.Width = Width;
            Item.Height = Height;
            Item.Color = Color;
            Item.Url = Url;
            Item.PlayerMemory = PlayerMemory;

            if (Item.PlayerMemory != null)
                Item.PlayerMemory.Reference++;

            return Item;
        }

        /// <summary>
        /// Swaps the memory, moving one reference from the old entry to the new one.
        /// </summary>
        public void UpdateMemory(TDHelpPlayerMemory Item)
        {
            if (Item == null)
                return;

            if (PlayerMemory != null)
                PlayerMemory.Reference--;

            PlayerMemory = Item;
            PlayerMemory.Reference++;
        }

        /// <summary>
        /// Releases the references of this item and its variants.
        /// </summary>
        public void Remove()
        {
            if (PlayerMemory != null)
            {
                PlayerMemory.Reference--;
                PlayerMemory = null;
            }

            if (ItemDictionary == null)
                return;
            foreach (TDHelpPlayerItem Item in ItemDictionary.Values)
                Item.Remove();
        }

        //
        // Language
        //

        public void MakeLanguage(string Letter, Dictionary<string, bool> LanguageDictionary)
        {
            if (UseLanguage)
            {
                if (ItemDictionary == null)
                {
                    ItemDictionary = new Dictionary<string, TDHelpPlayerItem>();
                    foreach (string Key in LanguageDictionary.Keys)
                        ItemDictionary[Key] = Duplicated();
                    return;
                }

                if (ItemDictionary.ContainsKey(Letter))
                    ItemDictionary[Letter].Remove();
                ItemDictionary[Letter] = Duplicated();
                return;
            }

            if (ItemDictionary == null)
                return;
            foreach (TDHelpPlayerItem Item in ItemDictionary.Values)
                Item.Remove();
            ItemDictionary = null;
        }

        /// <summary>
        /// A null Letter removes all variants.
        /// </summary>
        public void RemoveLanguage(string Letter)
        {
            if (ItemDictionary == null)
                return;

            if (Letter == null)
            {
                foreach (TDHelpPlayerItem Item in ItemDictionary.Values)
                    Item.Remove();
                ItemDictionary = null;
                return;
            }

            if (ItemDictionary.ContainsKey(Letter))
                ItemDictionary[Letter].Remove();
            ItemDictionary.Remove(Letter);
            if (ItemDictionary.Count == 0)
                ItemDictionary = null;
        }

        /// <summary>
        /// Copies the chosen variant into this item, moving the memory reference across.
        /// </summary>
        public void UpdateLanguage(string Letter)
        {
            if (ItemDictionary == null)
                return;

            TDHelpPlayerItem Item = ItemDictionary[Letter];

            if (PlayerMemory != null)
                PlayerMemory.Reference--;

            Flags = Item.Flags;
            Width = Item.Width;
            Height = Item.Height;
            Color = Item.Color;
            Url = Item.Url;
            PlayerMemory = Item.PlayerMemory;

            FilePath = null;
            Error = false;

            if (PlayerMemory != null)
                PlayerMemory.Reference++;
        }

        //
        // Update
        //

        /// <summary>
        /// Records this item under its memory; media without data has no entry there.
        /// </summary>
        public void MakeMemoryItem(TDHelpMemory MemoryItem)
        {
            if (ItemDictionary == null)
            {
                if (PlayerMemory != null && MemoryItem.PlayerMemoryDictionary.ContainsKey(PlayerMemory))
                    MemoryItem.PlayerMemoryDictionary[PlayerMemory].Add(this);
                return;
            }

            foreach (TDHelpPlayerItem Item in ItemDictionary.Values)
                Item.MakeMemoryItem(MemoryItem);
        }

        /// <summary>
        /// Moves the memory into Main's shared list (after a copy from the clipboard).
        /// </summary>
        public void UpdateMain(TDHelpMain Main)
        {
            if (PlayerMemory != null)
                Main.MakePlayerMemory(this, PlayerMemory.Type, PlayerMemory.Size, PlayerMemory.ByteArray, PlayerMemory.Duration);

            if (ItemDictionary == null)
                return;
            foreach (TDHelpPlayerItem Item in ItemDictionary.Values)
                Item.UpdateMain(Main);
        }

        public void UpdateDocument(double ZoomFactor)
        {
            Width = (int)(Width * ZoomFactor);
            Height = (int)(Height * ZoomFactor);

            if (ItemDictionary == null)
                return;
            foreach (TDHelpPlayerItem Item in ItemDictionary.Values)
            {
                Item.Width = (int)(Item.Width * ZoomFactor);
                Item.Height = (int)(Item.Height * ZoomFactor);
            }
        }

        /// <summary>
        /// Saving always writes version 2.
        /// </summary>
        public bool Save(TDHelpMain Main, IOBinaryWriter Writer)
        {
            return SaveV2(Main, Writer);
        }

        /// <summary>
        /// Parent is null for the item itself and set for its language variants.
        /// </summary>
        public static TDHelpPlayerItem Load(TDHelpMain Main, IOBinaryReader Reader, TDHelpPlayerItem Parent)
        {
            TDHelpPlayerItem Item = new TDHelpPlayerItem();

            switch (Main.Version)
            {
                case 1:
                case 2: return Item.LoadV2(Main, Reader, Parent);
            }
            return null;
        }
    }
}
