/*
 * Holds one image item of a help page: its displayed size, option bits and links to shared,
 * reference-counted image memory, plus optional per-language copies of itself. The static Load
 * picks one of four readers by Main.UseWriter and Main.Version, and Save picks one of two writers
 * by UseWriter; each writer's field order must match its reader's. Duplicated, UpdateImage,
 * UpdateImageOriginal, UpdateLanguage and Remove keep the memory objects' Reference counts in step
 * by raising a count when a link is taken and lowering it when a link is released. The static
 * helpers fit a source size into a target box while keeping its aspect ratio, and resample 32-bit
 * ARGB pixel buffers with GDI+.
 */
#region Using directives

using TDDraw;
using System;
using System.Drawing;
using System.Drawing.Imaging;
using IOSystem;
using System.Collections.Generic;

#endregion


namespace TDDrawUser
    {
    #region TDHelpImage class

    /// <summary>
    /// Lets the runtime serializer copy an item. The fields marked NonSerialized (ImageMode, Image,
    /// WaitIndex) are left out and come back as defaults.
    /// </summary>
    [Serializable]
    public class TDHelpImage : ITDHelpPageItem
	    {
        #region Type values

        /// <summary>
        /// Each option is one bit in Flags. The eight values are distinct powers of two up to 128,
        /// so all of them fit in the low byte of the ushort.
        /// </summary>
        private const int Flag_UseLanguage   = 1;
        private const int Flag_UseFullscreen = 2;
        private const int Flag_UseSizeable   = 4;
        private const int Flag_UseExpanded   = 8;
        private const int Flag_UseEdit       =16;
        private const int Flag_UseDownload   =32;
        private const int Flag_UseJpeg       =64;
        private const int Flag_UsePng        =128;

        #endregion


        #region Type variables

        /// <summary>
        /// Upper bound that UpdateSize clamps each requested dimension to; the lower bound there is
        /// 3.
        /// </summary>
        public const int MaxSize = 20000;

        // saved //
        public ushort Flags;
        /// <summary>
        /// Drawing cache for the current memory. It is not serialized, and UpdateLanguage resets it
        /// to None and null when the item switches to another language's memory.
        /// </summary>
        [NonSerialized] public TDDrawMode ImageMode;
        [NonSerialized] public TDDrawImage Image;
        /// <summary>
        /// Written by SaveWriterV2 and read by both LoadWriter methods; the reader-side V2 format
        /// does not carry it.
        /// </summary>
        public byte Quality; 
        /// <summary>
        /// Displayed size, which may differ from the source pixel size in ImageMemory.ImageSize.
        /// UpdateSize and UpdateDocument change it.
        /// </summary>
        public int Width;
        public int Height;
        [NonSerialized] public int WaitIndex;

        /// <summary>
        /// Entries taken from Main's lists. Several items can point to the same entry, which is why
        /// Reference is counted. OriginalMemory may stay null.
        /// </summary>
        public TDHelpImageMemory ImageMemory;
        public TDHelpImageMemory OriginalMemory;

        /// <summary>
        /// Per-language variants keyed by language letter, or null when the item is not
        /// language-specific. Only a top item gets one: a load with a non-null Parent never creates
        /// it.
        /// </summary>
        public Dictionary<string,TDHelpImage> ItemDictionary;

        #endregion


        #region Type properties

        /// <summary>
        /// When this bit is clear, UpdateSize returns at once and the size stays fixed.
        /// </summary>
        public bool UseSizeable
            {
            get
                {
                if ((this.Flags & Flag_UseSizeable) != 0)
                    { return true; }
                else
                    { return false; }
                }
            set
                {
                if (value == true)
                    { this.Flags |= Flag_UseSizeable; }
                else
                    {
                    // Clearing is done as set-then-toggle, which leaves the bit off whatever its
                    // prior state. For example, Flags 5 with bit 4 stays 5 after the OR and
                    // becomes 1 after the XOR.
                    this.Flags |= Flag_UseSizeable;
                    this.Flags ^= Flag_UseSizeable;
                    }
                }
            }

        /// <summary>
        /// When this bit is clear, UpdateSize also caps the size at the source pixel size, so the
        /// image is not enlarged.
        /// </summary>
        public bool UseExpanded
            {
            get
                {
                if ((this.Flags & Flag_UseExpanded) != 0)
                    { return true; }
                else
                    { return false; }
                }
            set
                {
                if (value == true)
                    { this.Flags |= Flag_UseExpanded; }
                else
                    {
                    this.Flags |= Flag_UseExpanded;
                    this.Flags ^= Flag_UseExpanded;
                    }
                }
            }

        public bool UseEdit
            {
            get
                {
                if ((this.Flags & Flag_UseEdit) != 0)
                    { return true; }
                else
                    { return false; }
                }
            set
                {
                if (value == true)
                    { this.Flags |= Flag_UseEdit; }
                else
                    {
                    this.Flags |= Flag_UseEdit;
                    this.Flags ^= Flag_UseEdit;
                    }
                }
            }

        /// <summary>
        /// Selects download memory over field memory in loading, saving and UpdateMain, and removes
        /// the original index from the SaveWriterV2 record.
        /// </summary>
        public bool UseDownload
            {
            get
                {
                if ((this.Flags & Flag_UseDownload) != 0)
                    { return true; }
                else
                    { return false; }
                }
            set
                {
                if (value == true)
                    { this.Flags |= Flag_UseDownload; }
                else
                    {
                    this.Flags |= Flag_UseDownload;
                    this.Flags ^= Flag_UseDownload;
                    }
                }
            }

        public bool UseJpeg
            {
            get
                {
                if ((this.Flags & Flag_UseJpeg) != 0)
                    {return true;}
                else
                    {return false;}
                }
            set
                {
                if (value == true)
                    { this.Flags |= Flag_UseJpeg; }
                else
                    {
                    this.Flags |= Flag_UseJpeg;
                    this.Flags ^= Flag_UseJpeg;
                    }
                }
            }

        public bool UsePng
            {
            get
                {
                if ((this.Flags & Flag_UsePng) != 0)
                    { return true; }
                else
                    { return false; }
                }
            set
                {
                if (value == true)
                    { this.Flags |= Flag_UsePng; }
                else
                    {
                    this.Flags |= Flag_UsePng;
                    this.Flags ^= Flag_UsePng;
                    }
                }
            }

        /// <summary>
        /// Displayed size built from Width and Height, not the source size.
        /// </summary>
        public Size Size
            {
            get
                {return new Size(this.Width,this.Height);}
            }

        // ITDHelpPageItem //

        public TDHelpPageType Type
            {get{return TDHelpPageType.Image;}}

        /// <summary>
        /// Read by the loaders. Together with a null Parent and a non-null LanguageLetterList, this
        /// bit makes the loader read one extra record for each further language.
        /// </summary>
        public bool UseLanguage
            {
            get
                {
                if ((this.Flags & Flag_UseLanguage) != 0)
                    {return true;}
                else
                    {return false;}
                }
            set
                {
                if (value == true)
                    {this.Flags |= Flag_UseLanguage;}
                else
                    {
                    this.Flags |= Flag_UseLanguage;
                    this.Flags ^= Flag_UseLanguage;
                    }
                }
            }

        public bool UseFullscreen
            {
            get
                {
                if ((this.Flags & Flag_UseFullscreen) != 0)
                    {return true;}
                else
                    {return false;}
                }
            set
                {
                if (value == true)
                    {this.Flags |= Flag_UseFullscreen;}
                else
                    {
                    this.Flags |= Flag_UseFullscreen;
                    this.Flags ^= Flag_UseFullscreen;
                    }
                }
            }

        public int ItemWidth
            {get{return this.Width;}}

        public int ItemHeight
            {get{return this.Height;}}


        #endregion


        #region Public methods

        /// <summary>
        /// Empty item for the loaders and Duplicated to fill. A Flags value of 0 means every option
        /// is off.
        /// </summary>
        public TDHelpImage()
            {}

        public TDHelpImage(int Width,int Height)
            {
            this.Width = Width;
            this.Height = Height;
            }

        public TDHelpImage(Size Size)
            {
            this.Width = Size.Width;
            this.Height = Size.Height;
            }

        #region SaveV1

        /// <summary>
        /// Older layout. In reader mode, a download item writes its source size instead of a memory
        /// index, and Quality is written only in writer mode. Language variants are written through
        /// Save, so they use the format that UseWriter selects.
        /// </summary>
        bool SaveV1(TDHelpMain Main,IOBinaryWriter Writer)
            {
            // [Save Dictionary] //
            if (this.ItemDictionary == null)
                {
                // [Save Image] //
                Writer.LastID = TDHelpMain.Error_Image;

                Writer.SetUInt16(this.Flags);

                Writer.SetSize(this.Width,this.Height);

                // [Save Memory Index Or Size] //
                if (Main.UseWriter == false && this.UseDownload == true)
                    {Writer.SetSize(this.ImageMemory.ImageSize);}
                else
                    {Writer.SetInt32(this.ImageMemory.SaveIndex);}

                // [Save Image Quality] //
                if (Main.UseWriter == true)
                    {Writer.SetUInt8(this.Quality);}
                }
            else
                {
                foreach (string Letter in Main.LanguageLetterList)
                    {
                    if (this.ItemDictionary[Letter].Save(Main,Writer) == false)
                        {return false;}
                    }
                }

            return !Writer.HasError;
            }

        #endregion

        #region SaveReaderV2

        /// <summary>
        /// Reader-side record, in the order LoadReaderV2 expects: flags, width and height, then one
        /// Int32 memory index. An item with a language dictionary writes no record of its own. It
        /// writes one record per letter in LanguageLetterList order, and the loader turns the first
        /// of these into the top item.
        /// </summary>
        bool SaveReaderV2(TDHelpMain Main,IOBinaryWriter Writer)
            {
            // [Save Dictionary] //
            if (this.ItemDictionary != null)
                {
                foreach (string Letter in Main.LanguageLetterList)
                    {
                    // Indexing by each letter needs the dictionary to hold every letter in
                    // LanguageLetterList; a missing letter throws KeyNotFoundException.
                    if (this.ItemDictionary[Letter].SaveReaderV2(Main,Writer) == false)
                        {return false;}
                    }

                return !Writer.HasError;
                }


            // [Save Image] //
            Writer.LastID = TDHelpMain.Error_Image;

            Writer.SetUInt16(this.Flags);

            Writer.SetSize(this.Width,this.Height);

            // [Save Memory Index] //
            Writer.SetInt32(this.ImageMemory.SaveIndex);


            return !Writer.HasError;
            }

        #endregion

        #region SaveWriterV2

        /// <summary>
        /// Writer-side record, read back by LoadWriterV2: flags, size and memory index. For
        /// non-download items the original's index follows, or -1 when there is none, and Quality
        /// comes last. The -1 marker lets LoadWriterV2 leave OriginalMemory null.
        /// </summary>
        bool SaveWriterV2(TDHelpMain Main,IOBinaryWriter Writer)
            {
            // [Save Dictionary] //
            if (this.ItemDictionary != null)
                {
                foreach (string Letter in Main.LanguageLetterList)
                    {
                    if (this.ItemDictionary[Letter].SaveWriterV2(Main,Writer) == false)
                        {return false;}
                    }

                return !Writer.HasError;
                }


            // [Save Image] //
            Writer.LastID = TDHelpMain.Error_Image;

            Writer.SetUInt16(this.Flags);

            Writer.SetSize(this.Width,this.Height);

            // [Save Memory Index] //
            Writer.SetInt32(this.ImageMemory.SaveIndex);

            // [Save Memory Index Original] //
            if (this.UseDownload == false)
                {
                // [Save Memory Index Original] //
                if (this.OriginalMemory == null)
                    {Writer.SetInt32(-1);}
                else
                    {Writer.SetInt32(this.OriginalMemory.SaveIndex);}
                }

            // [Save Image Quality] //
            Writer.SetUInt8(this.Quality);


            return !Writer.HasError;
            }

        #endregion

        #region LoadReaderV1

        /// <summary>
        /// Reads the first reader format. A download item carries its Url and source size inline
        /// and gets a new memory object. Any other item refers by index into Main.FieldImageList,
        /// and an index outside that list makes the whole load return null.
        /// </summary>
        TDHelpImage LoadReaderV1(TDHelpMain Main,IOBinaryReader Reader,TDHelpImage Parent)
            {
            // [Load Image] //
            Reader.LastID = TDHelpMain.Error_Image;

            // [Load] //
            this.Flags = Reader.GetUInt16();

            this.Width  = Reader.GetInt32();
            this.Height = Reader.GetInt32();

            // [Load Memory Data Index] //
            if (this.UseDownload == true)
                {
                this.ImageMemory = new TDHelpImageMemory();

                this.ImageMemory.Url = Reader.GetString();
                this.ImageMemory.ImageSize = Reader.GetSize();
                }
            else
                {
                int MemoryIndex = Reader.GetInt32();

                // The range check comes before indexing, so a bad index gives null instead of an
                // ArgumentOutOfRangeException.
                if (MemoryIndex < 0 || MemoryIndex >= Main.FieldImageList.Count)
                    {return null;}

                this.ImageMemory = Main.FieldImageList[MemoryIndex];
                this.ImageMemory.Reference++;
                }



            // [Load Dictionary] //
            if (Parent == null && this.UseLanguage == true && Main.LanguageLetterList != null)
                {
                // The record just read serves as the first language: that letter gets a duplicate
                // of this item. Each later letter reads its own record with Parent set to this, so
                // those records never open dictionaries of their own. With letters A, B and C, the
                // stream holds three records, and the first one is also the top item.
                foreach (string Letter in Main.LanguageLetterList)
                    {
                    // [This Item] //
                    if (this.ItemDictionary == null)
                        {
                        this.ItemDictionary = new Dictionary<string,TDHelpImage>();
                        this.ItemDictionary[Letter] = this.Duplicated();
                        continue;
                        }


                    // [Other Item] //
                    TDHelpImage DictionaryItem = TDHelpImage.Load(Main,Reader,this);

                    if (DictionaryItem == null)
                        {return null;}     

                    this.ItemDictionary[Letter] = DictionaryItem;
                    }

                }


            // Reads are not checked one by one; this single HasError test turns any failed read
            // into a null result.
            if (Reader.HasError == true)
                {return null;}

            return this;
            }

        #endregion

        #region LoadReaderV2

        /// <summary>
        /// Counterpart of SaveReaderV2. The single index points into DownloadImageList for download
        /// items and into FieldImageList otherwise, and the chosen entry's Reference is raised
        /// once.
        /// </summary>
        TDHelpImage LoadReaderV2(TDHelpMain Main,IOBinaryReader Reader,TDHelpImage Parent)
            {
            // [Load Image] //
            Reader.LastID = TDHelpMain.Error_Image;

            // [Load] //
            this.Flags = Reader.GetUInt16();
            this.Width  = Reader.GetInt32();
            this.Height = Reader.GetInt32();

            int MemoryIndex = Reader.GetInt32();

            if (this.UseDownload == true)
                {
                if (MemoryIndex < 0 || MemoryIndex >= Main.DownloadImageList.Count)
                    {return null;}

                this.ImageMemory = Main.DownloadImageList[MemoryIndex];
                }
            else
                {
                if (MemoryIndex < 0 || MemoryIndex >= Main.FieldImageList.Count)
                    {return null;}

                this.ImageMemory = Main.FieldImageList[MemoryIndex];
                }


            // Both branches have set ImageMemory by this point, since an out-of-range index
            // returned earlier.
            this.ImageMemory.Reference++;


            // [Load Dictionary] //
            if (Parent == null && this.UseLanguage == true && Main.LanguageLetterList != null)
                {
                foreach (string Letter in Main.LanguageLetterList)
                    {
                    // [This Item] //
                    if (this.ItemDictionary == null)
                        {
                        this.ItemDictionary = new Dictionary<string,TDHelpImage>();
                        this.ItemDictionary[Letter] = this.Duplicated();
                        continue;
                        }


                    // [Other Item] //
                    TDHelpImage DictionaryItem = TDHelpImage.Load(Main,Reader,this);

                    if (DictionaryItem == null)
                        {return null;}     

                    this.ItemDictionary[Letter] = DictionaryItem;
                    }

                }


            if (Reader.HasError == true)
                {return null;}

            return this;
            }

        #endregion

        #region LoadWriterV1

        /// <summary>
        /// Reads the first writer format, in which a Url is always present and an original index is
        /// required. A memory index of -1 means only the original exists: the original becomes
        /// ImageMemory, and for a field image its mode, size and bytes are handed to
        /// Main.MakeFieldImage. Otherwise both memories are taken and both get the Url.
        /// </summary>
        TDHelpImage LoadWriterV1(TDHelpMain Main,IOBinaryReader Reader,TDHelpImage Parent)
            {
            // [Load Image] //
            Reader.LastID = TDHelpMain.Error_Image;

            // [Load] //
            this.Flags = Reader.GetUInt16();

            this.Width  = Reader.GetInt32();
            this.Height = Reader.GetInt32();

            string Url  = Reader.GetString();
            int MemoryIndex = Reader.GetInt32();

            // Here -1 is allowed as the marker for no separate field image; any other value must
            // index FieldImageList.
            if (MemoryIndex < -1 || MemoryIndex >= Main.FieldImageList.Count)
                {return null;}

            // [Load Memory Data Index] //
            int MemoryOriginalIndex = Reader.GetInt32();

            // Unlike LoadWriterV2, this format has no -1 for the original, so the index must be
            // valid.
            if (MemoryOriginalIndex < 0 ||
                MemoryOriginalIndex >= Main.FieldImageOriginalList.Count)
                {return null;}


            // [Store Memory Data Index] //
            if (MemoryIndex == -1)
                {
                this.ImageMemory = Main.FieldImageOriginalList[MemoryOriginalIndex];
                this.ImageMemory.Url = Url;
                this.ImageMemory.Reference++;

                if (this.UseDownload == false)
                    {
                    Main.MakeFieldImage(this, 
                        this.ImageMemory.ImageMode,
                        this.ImageMemory.ImageSize,
                        this.ImageMemory.ImageByteArray);
                    }
                }
            else
                {
                this.ImageMemory = Main.FieldImageList[MemoryIndex];
                this.ImageMemory.Url = Url;
                this.ImageMemory.Reference++;
                this.OriginalMemory = Main.FieldImageOriginalList[MemoryOriginalIndex];
                this.OriginalMemory.Url = Url;
                this.OriginalMemory.Reference++;
                }


            // [Load Quality] //
            this.Quality = Reader.GetUInt8();


            // [Remake Download Image] //
            if (this.UseDownload == true)
                {
                // Download items are passed to Main after Quality is read, whichever memory branch
                // ran above.
                Main.MakeDownloadImage(this, this.ImageMemory.Url,
                    this.ImageMemory.ImageMode,
                    this.ImageMemory.ImageSize,
                    this.ImageMemory.ImageByteArray);
                }



            // [Load Dictionary] //
            if (Parent == null && this.UseLanguage == true && Main.LanguageLetterList != null)
                {
                foreach (string Letter in Main.LanguageLetterList)
                    {
                    // [This Item] //
                    if (this.ItemDictionary == null)
                        {
                        this.ItemDictionary = new Dictionary<string,TDHelpImage>();
                        this.ItemDictionary[Letter] = this.Duplicated();
                        continue;
                        }


                    // [Other Item] //
                    TDHelpImage DictionaryItem = TDHelpImage.Load(Main,Reader,this);

                    if (DictionaryItem == null)
                        {return null;}     

                    this.ItemDictionary[Letter] = DictionaryItem;
                    }

                }


            if (Reader.HasError == true)
                {return null;}

            return this;
            }

        #endregion

        #region LoadWriterV2

        /// <summary>
        /// Counterpart of SaveWriterV2. The original index is read only for non-download items,
        /// matching the writer, and a -1 there leaves OriginalMemory null. Any other out-of-range
        /// value fails the load.
        /// </summary>
        TDHelpImage LoadWriterV2(TDHelpMain Main,IOBinaryReader Reader,TDHelpImage Parent)
            {
            // [Load Image] //
            Reader.LastID = TDHelpMain.Error_Image;

            // [Load] //
            this.Flags = Reader.GetUInt16();
            this.Width  = Reader.GetInt32();
            this.Height = Reader.GetInt32();

            // [Load Memory Data Index] //
            int MemoryIndex = Reader.GetInt32();

            if (this.UseDownload == true)
                {
                if (MemoryIndex < 0 || MemoryIndex >= Main.DownloadImageList.Count)
                    {return null;}

                this.ImageMemory = Main.DownloadImageList[MemoryIndex];
                }
            else
                {
                if (MemoryIndex < 0 || MemoryIndex >= Main.FieldImageList.Count)
                    {return null;}

                this.ImageMemory = Main.FieldImageList[MemoryIndex];

                // [Load Original Memory Data Index] //
                int OriginalMemoryIndex = Reader.GetInt32();

                if (OriginalMemoryIndex != -1)
                    {
                    if (OriginalMemoryIndex < 0 || 
                        OriginalMemoryIndex >= Main.FieldImageOriginalList.Count)
                        {return null;}

                    this.OriginalMemory = Main.FieldImageOriginalList[OriginalMemoryIndex];

                    this.OriginalMemory.Reference++;
                    }
                }


            // The count is raised after both branches, so ImageMemory from either list is counted
            // once.
            this.ImageMemory.Reference++;

            // [Load Quality] //
            this.Quality = Reader.GetUInt8();


            // [Load Dictionary] //
            if (Parent == null && this.UseLanguage == true && Main.LanguageLetterList != null)
                {
                foreach (string Letter in Main.LanguageLetterList)
                    {
                    // [This Item] //
                    if (this.ItemDictionary == null)
                        {
                        this.ItemDictionary = new Dictionary<string,TDHelpImage>();
                        this.ItemDictionary[Letter] = this.Duplicated();
                        continue;
                        }


                    // [Other Item] //
                    TDHelpImage DictionaryItem = TDHelpImage.Load(Main,Reader,this);

                    if (DictionaryItem == null)
                        {return null;}     

                    this.ItemDictionary[Letter] = DictionaryItem;
                    }

                }


            if (Reader.HasError == true)
                {return null;}

            return this;
            }

        #endregion


        /// <summary>
        /// Makes a shallow copy that shares both memory objects and raises each one's Reference, so
        /// the copy's later Remove balances it. The dictionary and the NonSerialized cache are not
        /// copied, so the duplicate is a plain single-language item.
        /// </summary>
        public TDHelpImage Duplicated()
            {
            TDHelpImage Item = new TDHelpImage();

            Item.Flags = this.Flags;
            Item.Quality = this.Quality;
            Item.Width = this.Width;
            Item.Height = this.Height;

            Item.ImageMemory = this.ImageMemory;
            Item.OriginalMemory = this.OriginalMemory;

            if (Item.ImageMemory != null)
                {Item.ImageMemory.Reference++;}

            if (Item.OriginalMemory != null)
                {Item.OriginalMemory.Reference++;}

            return Item;
            }

        /// <summary>
        /// Swaps in a new field memory, moving one reference from the old object to the new one. A
        /// null argument is ignored and the current memory is kept.
        /// </summary>
        public void UpdateImage(TDHelpImageMemory Item)
            {
            if (Item == null)
                {return;}

            if (this.ImageMemory != null)
                {this.ImageMemory.Reference--;}

            this.ImageMemory = Item;
            this.ImageMemory.Reference++;
            }

        /// <summary>
        /// Unlike UpdateImage, this accepts null, which releases the original and leaves
        /// OriginalMemory null.
        /// </summary>
        public void UpdateImageOriginal(TDHelpImageMemory Item)
            {
            if (this.OriginalMemory != null)
                {this.OriginalMemory.Reference--;}

            this.OriginalMemory = Item;

            if (Item == null)
                {return;}

            this.OriginalMemory.Reference++;
            }

        /// <summary>
        /// Releases this item's references and clears both links, then does the same for every
        /// language variant. A second call does not decrement again, because the links are already
        /// null after the first.
        /// </summary>
        public void Remove()
            {
            if (this.ImageMemory != null)
                {
                this.ImageMemory.Reference--;
                this.ImageMemory = null;
                }

            if (this.OriginalMemory != null)
                {
                this.OriginalMemory.Reference--;
                this.OriginalMemory = null;
                }

            if (this.ItemDictionary == null)
                {return;}

            foreach (TDHelpImage DictionaryItem in this.ItemDictionary.Values)
                {DictionaryItem.Remove();}
            }

        /// <summary>
        /// If UseLanguage is set and no dictionary exists, creates a duplicate for every key of
        /// LanguageDictionary and ignores Letter. Later calls replace only Letter's variant with a
        /// fresh duplicate of the current state, releasing the old variant first. If UseLanguage is
        /// clear, the dictionary is dropped.
        /// </summary>
        public void MakeLanguage(string Letter,
            Dictionary<string,bool> LanguageDictionary)
            {
            if (this.UseLanguage == true)
                {
                // [First Time] //
                if (this.ItemDictionary == null)
                    {
                    this.ItemDictionary = new Dictionary<string,TDHelpImage>();

                    foreach (string Key in LanguageDictionary.Keys)
                        {this.ItemDictionary[Key] = this.Duplicated();}

                    return;
                    }


                // [Update Item] //
                if (this.ItemDictionary.ContainsKey(Letter) == true)
                    {this.ItemDictionary[Letter].Remove();}

                this.ItemDictionary[Letter] = this.Duplicated();
                return;
                }


            // [Remove Dictionary] //
            this.ItemDictionary = null;
            }

        /// <summary>
        /// A null Letter releases and drops every variant. Otherwise Letter must be a key, since
        /// the indexer throws for a missing one. Removing the last variant sets the dictionary back
        /// to null, so a later MakeLanguage starts from scratch.
        /// </summary>
        public void RemoveLanguage(string Letter)
            {
            if (this.ItemDictionary == null)
                {return;}

            // [Remove All] //
            if (Letter == null)
                {
                foreach (TDHelpImage DictionaryItem in this.ItemDictionary.Values)
                    {DictionaryItem.Remove();}

                this.ItemDictionary = null;
                return;
                }


            // [Remove Item] //
            this.ItemDictionary[Letter].Remove();
            this.ItemDictionary.Remove(Letter);

            if (this.ItemDictionary.Count == 0)
                {this.ItemDictionary = null;}
            }

        /// <summary>
        /// Makes this top item show the Letter variant. It releases its own references, copies the
        /// variant's flags, quality, size and memories, and then takes new references. Letter must
        /// be present in the dictionary.
        /// </summary>
        public void UpdateLanguage(string Letter)
            {
            if (this.ItemDictionary == null)
                {return;}

            TDHelpImage Item = this.ItemDictionary[Letter];

            if (this.ImageMemory != null)
                {this.ImageMemory.Reference--;}

            if (this.OriginalMemory != null)
                {this.OriginalMemory.Reference--;}

            this.Flags = Item.Flags;
            this.Quality = Item.Quality;
            this.Width = Item.Width;
            this.Height = Item.Height;

            this.ImageMemory = Item.ImageMemory;
            this.OriginalMemory = Item.OriginalMemory;

            // Clears the drawing cache, which was built from the memory just replaced.
            this.ImageMode = TDDrawMode.None;
            this.Image = null;

            if (this.ImageMemory != null)
                {this.ImageMemory.Reference++;}

            if (this.OriginalMemory != null)
                {this.OriginalMemory.Reference++;}
            }

        /// <summary>
        /// Registers each item under the memory objects it uses in MemoryItem's two dictionaries.
        /// Those dictionaries must already hold a list for every memory in use, since a missing key
        /// throws. An item with languages registers only its variants, not itself.
        /// </summary>
        public void MakeMemoryItem(TDHelpMemory MemoryItem)
            {
            // [Not Dictionary] //
            if (this.ItemDictionary == null)
                {
                if (this.ImageMemory != null)
                    {MemoryItem.FieldImageDictionary[this.ImageMemory].Add(this);}

                if (this.OriginalMemory != null)
                    {
                    MemoryItem.FieldImageOriginalDictionary[this.OriginalMemory].Add(this);
                    }

                return;
                }


            // [Dictionary] //
            foreach (TDHelpImage Item in this.ItemDictionary.Values)
                {Item.MakeMemoryItem(MemoryItem);}
            }


        /// <summary>
        /// Fits a requested box to the source aspect ratio and stores the result in Width and
        /// Height. It needs an ImageMemory with a nonzero source size, because the ratios divide by
        /// it. Each dimension is first clamped to 3..MaxSize and, without UseExpanded, to the
        /// source size.
        /// </summary>
        public void UpdateSize(int Width,int Height)
            {
            // [Fix Size] //
            if (this.UseSizeable == false)
                {return;}

            if (Width > TDHelpImage.MaxSize)
                {Width = TDHelpImage.MaxSize;}

            if (Width < 3)
                {Width = 3;}

            if (Height > TDHelpImage.MaxSize)
                {Height = TDHelpImage.MaxSize;}

            if (Height < 3)
                {Height = 3;}

            if (this.UseExpanded == false)
                {
                if (Width > this.ImageMemory.ImageSize.Width)
                    {Width = this.ImageMemory.ImageSize.Width;}

                if (Height > this.ImageMemory.ImageSize.Height)
                    {Height = this.ImageMemory.ImageSize.Height;}
                }



            // [Get Sizes] //
            int ImageWidth  = this.ImageMemory.ImageSize.Width;
            int ImageHeight = this.ImageMemory.ImageSize.Height;

            long NewWidth;

            // Portrait source: try full height first. For a 200x400 source and a 300x300 box
            // without UseExpanded, width clamps to 200, and NewWidth = 200*300/400 = 150 fits,
            // giving 150x300.
            if (ImageWidth < ImageHeight)
                {
                NewWidth = (long)ImageWidth * (long)Height / ImageHeight;

                if (NewWidth == 0) {NewWidth = 1;}


                if (NewWidth <= Width)
                    {
                    this.Width = (int)NewWidth;
                    this.Height = Height;
                    return;
                    }
                }

            // Otherwise try full width. For a 400x200 source and a 300x300 box without
            // UseExpanded, height clamps to 200, and NewHeight = 200*300/400 = 150 fits, giving
            // 300x150. The long products avoid int overflow for sizes up to MaxSize.
            long NewHeight = (long)ImageHeight * (long)Width / ImageWidth;

            if (NewHeight == 0) {NewHeight = 1;}

            if (NewHeight <= Height)
                {
                this.Width = Width;
                this.Height = (int)NewHeight;
                return;
                }


            // Full width did not fit, so height decides. For a 400x200 source and a 400x100 box,
            // NewHeight 200 exceeds 100, so NewWidth = 400*100/200 = 200, giving 200x100.
            NewWidth = (long)ImageWidth * (long)Height / ImageHeight;

            if (NewWidth == 0) {NewWidth = 1;}

            this.Width = (int)NewWidth;
            this.Height = Height;
            }

        /// <summary>
        /// Passes the stored mode, size and bytes of each memory to Main, as a download or field
        /// image according to UseDownload, then recurses into the language variants.
        /// </summary>
        public void UpdateMain(TDHelpMain Main)
            {
            // OriginalMemory is read before the Make calls, so the original passed on is the one
            // held on entry even if those calls reassign the field.
            TDHelpImageMemory FieldImageOriginalMemory = this.OriginalMemory;

            if (this.ImageMemory != null)
                {
                if (this.UseDownload == true)
                    {
                    Main.MakeDownloadImage(this, 
                        this.ImageMemory.Url,
                        this.ImageMemory.ImageMode,
                        this.ImageMemory.ImageSize,
                        this.ImageMemory.ImageByteArray);
                    }
                else
                    {
                    Main.MakeFieldImage(this, 
                        this.ImageMemory.ImageMode,
                        this.ImageMemory.ImageSize,
                        this.ImageMemory.ImageByteArray);
                    }
                }

            if (FieldImageOriginalMemory != null)
                {
                Main.MakeFieldImageOriginal(this, 
                    FieldImageOriginalMemory.ImageMode,
                    FieldImageOriginalMemory.ImageSize,
                    FieldImageOriginalMemory.ImageByteArray);
                }


            if (this.ItemDictionary == null)
                {return;}

            foreach (TDHelpImage Item in this.ItemDictionary.Values)
                {Item.UpdateMain(Main);}
            }

        /// <summary>
        /// Scales the displayed size and the variants' sizes by ZoomFactor, truncating toward zero,
        /// so 101 at 0.5 becomes 50. Fractions are lost each time, so a zoom followed by its
        /// inverse need not restore the size.
        /// </summary>
        public void UpdateDocument(double ZoomFactor)
            {
            this.Width = (int)(this.Width * ZoomFactor);
            this.Height = (int)(this.Height * ZoomFactor);


            if (this.ItemDictionary == null)
                {return;}

            foreach (TDHelpImage Item in this.ItemDictionary.Values)
                {
                Item.Width = (int)(Item.Width * ZoomFactor);
                Item.Height = (int)(Item.Height * ZoomFactor);
                }
            }


        /// <summary>
        /// Chooses the format by Main.UseWriter. It must agree with the branch Load takes for the
        /// same Main, or the fields are misread.
        /// </summary>
        public bool Save(TDHelpMain Main,IOBinaryWriter Writer)
            {
            switch (Main.UseWriter)
                {
                case false:
                    return this.SaveReaderV2(Main,Writer);

                case true:
                    return this.SaveWriterV2(Main,Writer);
                }

            return false;
            }

        #endregion


        #region Public static methods

        /// <summary>
        /// Resamples a 32-bit ARGB buffer to Width x Height. When the size already matches, the
        /// same instance comes back, not a copy. Any exception inside the drawing block makes the
        /// result null.
        /// </summary>
        public static TDDrawImage MakeImage(TDDrawImage Image,int Width,int Height)
            {
            // [Simple] //
            if (Image == null)
                {return null;}

            if (Image.Width == Width && Image.Height == Height)
                {return Image;}


            // [With Alpha] //
            TDDrawImage NewImage = new TDDrawImage(Width,Height,true);


            try
                {
                // Both bitmaps wrap existing pixel memory with a stride of four bytes per pixel
                // and no padding, so drawing writes straight into NewImage.Memory.
                Bitmap ToImage = new Bitmap(Width,Height,
                    Width*4,PixelFormat.Format32bppArgb,NewImage.Memory);

                Bitmap FromImage = new Bitmap(Image.Width,Image.Height,
                    Image.Width*4,PixelFormat.Format32bppArgb,Image.Memory);


                Graphics Graph = Graphics.FromImage(ToImage);

                Graph.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;
                // SourceCopy replaces destination pixels, alpha included, instead of blending with
                // what is already there.
                Graph.CompositingMode = System.Drawing.Drawing2D.CompositingMode.SourceCopy;
                Graph.PixelOffsetMode = System.Drawing.Drawing2D.PixelOffsetMode.HighQuality;


                Graph.DrawImage(FromImage,new Rectangle(0,0,Width,Height));
                // libgdiplus writes the drawing into the wrapped memory on LockBits.
                ToImage.UnlockBits(ToImage.LockBits(new Rectangle(0,0,Width,Height),ImageLockMode.ReadOnly,PixelFormat.Format32bppArgb));
                Graph.Dispose();
                FromImage.Dispose();
                ToImage.Dispose();
                }
            catch (Exception)
                {return null;}

            return NewImage;
            }

        /// <summary>
        /// Decodes the bytes through TDDrawImage.FromByteArray and resizes when needed. Null or
        /// empty input and a failed decode both give null.
        /// </summary>
        public static TDDrawImage MakeImage(byte[] ByteArray,int Width,int Height)
            {
            // [Simple] //
            if (ByteArray == null || ByteArray.Length == 0)
                {return null;}


            TDDrawImage Image = TDDrawImage.FromByteArray(ByteArray);

            if (Image == null)
                {return null;}


            // [Normal Check] //
            if (Image.Width == Width && Image.Height == Height)
                {return Image;}


            // [Make Image] //
            return MakeImage(Image,Width,Height);
            }

        /// <summary>
        /// Uses the same fitting rule as UpdateSize, without clamping and without changing an item.
        /// It returns the largest size with the source aspect ratio that fits NewWidth x NewHeight,
        /// with each computed side at least 1. Width and Height must be nonzero.
        /// </summary>
        public static Size GetImageSize(int Width,int Height,int NewWidth,int NewHeight)
            {
            long ResizeWidth;

            // [Fix Sizes] //
            if (Width < Height)
                {
                ResizeWidth = (long)Width * (long)NewHeight / Height;

                if (ResizeWidth == 0) {ResizeWidth = 1;}


                if (ResizeWidth <= NewWidth)
                    {return new Size((int)ResizeWidth,NewHeight);}
                }

            long ResizeHeight = (long)Height * (long)NewWidth / Width;

            if (ResizeHeight == 0) {ResizeHeight = 1;}

            if (ResizeHeight <= NewHeight)
                {return new Size(NewWidth,(int)ResizeHeight);}


            ResizeWidth = (long)Width * (long)NewHeight / Height;

            if (ResizeWidth == 0) {ResizeWidth = 1;}

            return new Size((int)ResizeWidth,NewHeight);
            }

        /// <summary>
        /// Uses the same fit as GetImageSize, centred in the target box. For a 400x200 source in
        /// 100x100, NewY = 200*100/400 = 50, so the rectangle is (0, 25, 100, 50).
        /// </summary>
        public static Rectangle GetImageRect(int Width,int Height,int NewWidth,int NewHeight)
            {
            long NewX;

            // [Fix Sizes] //
            if (Width < Height)
                {
                NewX = (long)Width * (long)NewHeight / Height;

                if (NewX == 0) {NewX = 1;}


                if (NewX <= NewWidth)
                    {return new Rectangle((int)(NewWidth-NewX)/2,0,(int)NewX,NewHeight);}
                }

            long NewY = (long)Height * (long)NewWidth / Width;

            if (NewY == 0) {NewY = 1;}

            if (NewY <= NewHeight)
                {return new Rectangle(0,(NewHeight-(int)NewY)/2,NewWidth,(int)NewY);}


            NewX = (long)Width * (long)NewHeight / Height;

            if (NewX == 0) {NewX = 1;}

            return new Rectangle((int)(NewWidth-NewX)/2,0,(int)NewX,NewHeight);
            }

        /// <summary>
        /// Creates an empty item and fills it with the reader that matches Main.UseWriter and
        /// Main.Version. Versions other than 1 and 2 give null, as does any failed load. Pass a
        /// null Parent for a top item so its language records are read too.
        /// </summary>
        public static TDHelpImage Load(TDHelpMain Main,IOBinaryReader Reader,TDHelpImage Parent)
            {
            TDHelpImage Item = new TDHelpImage();

            if (Main.UseWriter == true)
                {
                switch (Main.Version)
                    {
                    case 1:
                        return Item.LoadWriterV1(Main,Reader,Parent);

                    case 2:
                        return Item.LoadWriterV2(Main,Reader,Parent);
                    }
                }
            else
                {
                switch (Main.Version)
                    {
                    case 1:
                        return Item.LoadReaderV1(Main,Reader,Parent);

                    case 2:
                        return Item.LoadReaderV2(Main,Reader,Parent);
                    }
                }


            return null;
            }

        #endregion
        }

    #endregion
    }
