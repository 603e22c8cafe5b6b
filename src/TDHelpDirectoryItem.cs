/*
 * Holds one node of a help directory tree: a single-line text label with optional rounded corners,
 * gradient background, shadow and border, an optional page, an animated expand image and a list of
 * child nodes. The static Load creates a node and picks one of four readers by Main.UseWriter and
 * Main.Version. Each reader recurses through Load for the children, with the new node as parent,
 * and Save writes the tree back in the same nested order. Font, letter and compressed layout data
 * are reference-counted and shared with per-language records. UpdateText and UpdateLanguage
 * release the old references before replacing that data. After a change to text or zoom,
 * UpdateImageLetter and then UpdateSize recompute DisplayWidth and DisplayHeight, which GetSize
 * sums over the visible tree.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;
using System.Runtime.Serialization;
using System.Windows.Forms;
using IOSystem;
using TDDraw;

namespace TDDrawUser
{
    /// <summary>
    /// Fields marked NonSerialized (font and letter objects, library, drawing helper, parent link,
    /// expansion state, display size) come back null or zero after .NET deserialization. UpdateMain
    /// and UpdateParent rebuild them. OnSerializingMethod keeps the font as FontString so that
    /// MakeFont can restore it.
    /// </summary>
    [Serializable]
    public class TDHelpDirectoryItem
    {
        /*****************************************************/
        #region Static

        public const Int32 BorderMaxLength = 10000;
        public const Int32 ExpandedMaxLength = 10000;
        public const Int32 ExpandedTimeStep = 15;

        #endregion
        /*****************************************************/
        #region Private

        private const Int32 Flag_UseRound = 0x0001;
        private const Int32 Flag_UseShadow = 0x0002;
        private const Int32 Flag_UseBorder = 0x0004;
        private const Int32 Flag_UseBackground = 0x0008;
        private const Int32 Flag_UseBackgroundStyle = 0x0010;
        private const Int32 Flag_UseLanguage = 0x0020;
        private const Int32 Flag_UsePage = 0x0040;

        #endregion
        /*****************************************************/
        #region Public

        public Boolean Expandable { get { return (this.ItemList.Count != 0); } }
        /// <summary>
        /// Each Use* property maps to one bit of Flags. Setting false first ORs the bit in and then
        /// XORs it out, which clears it whatever its earlier state: with Flags 0x0025, clearing
        /// 0x0020 gives 0x0025 | 0x0020 = 0x0025, then 0x0025 ^ 0x0020 = 0x0005.
        /// </summary>
        public Boolean UseLanguage
        {
            get
            {
                return ((this.Flags & Flag_UseLanguage) != 0);
            }
            set
            {
                if (value == true) this.Flags |= Flag_UseLanguage;
                else
                {
                    this.Flags |= Flag_UseLanguage;
                    this.Flags ^= Flag_UseLanguage;
                }
            }
        }
        public Boolean UsePage
        {
            get
            {
                return ((this.Flags & Flag_UsePage) != 0);
            }
            set
            {
                if (value == true) this.Flags |= Flag_UsePage;
                else
                {
                    this.Flags |= Flag_UsePage;
                    this.Flags ^= Flag_UsePage;
                }
            }
        }
        public Boolean UseRound
        {
            get
            {
                return ((this.Flags & Flag_UseRound) != 0);
            }
            set
            {
                if (value == true) this.Flags |= Flag_UseRound;
                else
                {
                    this.Flags |= Flag_UseRound;
                    this.Flags ^= Flag_UseRound;
                }
            }
        }
        public Boolean UseShadow
        {
            get
            {
                return ((this.Flags & Flag_UseShadow) != 0);
            }
            set
            {
                if (value == true) this.Flags |= Flag_UseShadow;
                else
                {
                    this.Flags |= Flag_UseShadow;
                    this.Flags ^= Flag_UseShadow;
                }
            }
        }
        public Boolean UseBorder
        {
            get
            {
                return ((this.Flags & Flag_UseBorder) != 0);
            }
            set
            {
                if (value == true) this.Flags |= Flag_UseBorder;
                else
                {
                    this.Flags |= Flag_UseBorder;
                    this.Flags ^= Flag_UseBorder;
                }
            }
        }
        public Boolean UseBackground
        {
            get
            {
                return ((this.Flags & Flag_UseBackground) != 0);
            }
            set
            {
                if (value == true) this.Flags |= Flag_UseBackground;
                else
                {
                    this.Flags |= Flag_UseBackground;
                    this.Flags ^= Flag_UseBackground;
                }
            }
        }
        public Boolean UseBackgroundStyle
        {
            get
            {
                return ((this.Flags & Flag_UseBackgroundStyle) != 0);
            }
            set
            {
                if (value == true) this.Flags |= Flag_UseBackgroundStyle;
                else
                {
                    this.Flags |= Flag_UseBackgroundStyle;
                    this.Flags ^= Flag_UseBackgroundStyle;
                }
            }
        }

        /// <summary>
        /// Marks the node open. GetSize counts children only while this is set, and how many
        /// depends on ExpandedIndex, the current frame of ExpandedItem.
        /// </summary>
        [NonSerialized]
        public Boolean Expanded = false;

        /// <summary>
        /// Set only by Remove, after which the node has released its references.
        /// </summary>
        [NonSerialized]
        public Boolean HasRemove = false;
        /// <summary>
        /// Bit set read and written through the Use* properties. The reader-format save and load
        /// methods test the same bits to decide which style fields are present in the stream, so a
        /// flag change alters the stream layout.
        /// </summary>
        public UInt16 Flags = 0x00;
        /// <summary>
        /// Corner size used when UseRound is set. It also widens the text padding (see TextLeft)
        /// and is scaled in place by ChangedValues.
        /// </summary>
        public Size RoundSize;

        /// <summary>
        /// Expand indicator image strip taken from Main.DirectoryImageList. Its Reference count is
        /// raised when a node takes it (loaders, Duplicated, UpdateImage) and lowered by Remove and
        /// UpdateImage.
        /// </summary>
        public TDHelpImageMemory ExpandedItem;
        public Point ExpandedLocation;
        /// <summary>
        /// Frame index into ExpandedItem. GetSize uses it to reveal children gradually.
        /// </summary>
        [NonSerialized]
        public Int32 ExpandedIndex = 0;

        /// <summary>
        /// Colours as packed 32-bit values. Middle is the plain fill; Begin, Middle and End feed
        /// the gradient UpdateSize builds when UseBackgroundStyle is also set.
        /// </summary>
        public UInt32 BackColorBegin;
        public UInt32 BackColorMiddle;
        public UInt32 BackColorEnd;
        /// <summary>
        /// Gradient rows produced by UpdateSize; null unless both background flags are on.
        /// </summary>
        [NonSerialized]
        public UInt32[] ColorArray = null;

        public Point ShadowLocation;
        public UInt32 ShadowColor;

        /// <summary>
        /// Outer padding, added around the text area in UpdateSize and scaled in place by
        /// ChangedValues.
        /// </summary>
        public Padding BorderPadding;
        public UInt32 BorderColor;

        public UInt32 TextColor;
        public String TextString;
        /// <summary>
        /// Raw text padding. Layout reads TextLeft through TextBottom instead, which raise each
        /// side to the round size when UseRound is set.
        /// </summary>
        public Padding TextPadding;
        public Int32 TextLength = 0;

        /// <summary>
        /// Shared font object with its own Reference count. It is not serialized and is recreated
        /// from FontString by UpdateMain.
        /// </summary>
        [NonSerialized]
        public TDDrawLetterFont Font = null;
        /// <summary>
        /// Font name, size and style joined by '|'. OnSerializingMethod writes it, and MakeFont
        /// clears it once parsed.
        /// </summary>
        public String FontString;
        /// <summary>
        /// Per-character glyph items from the library, each carrying a Reference count released by
        /// RemoveReference.
        /// </summary>
        [NonSerialized]
        public TDDrawLetterItem[] LetterArray = null;
        /// <summary>
        /// Compressed layout data produced by DrawImageLetter. UpdateImageLetter replays it without
        /// measuring the text again.
        /// </summary>
        public Byte[] InfoTypeArray = null;
        public Byte[] InfoIndexArray = null;

        [NonSerialized]
        public TDDrawLetterLibrary Library;
        [NonSerialized]
        public TDDrawImageLetter DrawImageLetter;
        /// <summary>
        /// Pixel size of this node alone, excluding children, as set by UpdateSize.
        /// </summary>
        [NonSerialized]
        public Int32 DisplayWidth = 0;
        [NonSerialized]
        public Int32 DisplayHeight = 0;

        /// <summary>
        /// Optional page; saved and loaded only when UsePage is set.
        /// </summary>
        public TDHelpPage Page;
        /// <summary>
        /// Not serialized; restored by the loaders and by UpdateParent.
        /// </summary>
        [NonSerialized]
        public TDHelpDirectoryItem Parent = null;
        public List<TDHelpDirectoryItem> ItemList = new List<TDHelpDirectoryItem>();

        /// <summary>
        /// Per-language text records keyed by language letter. It is null while the node is
        /// single-language, and its keys follow Main.LanguageLetterList when saved.
        /// </summary>
        public Dictionary<String, TDHelpDirectoryLanguage> ItemDictionary;

        /// <summary>
        /// With UseRound the side padding is at least the corner size: RoundSize.Width 8 and
        /// TextPadding.Left 5 give 8, while Left 12 gives 12.
        /// </summary>
        public Int32 TextLeft { get { if (this.UseRound == true && this.RoundSize.Width > this.TextPadding.Left) return this.RoundSize.Width; else return this.TextPadding.Left; } }
        public Int32 TextRight { get { if (this.UseRound == true && this.RoundSize.Width > this.TextPadding.Right) return this.RoundSize.Width; else return this.TextPadding.Right; } }
        public Int32 TextTop { get { if (this.UseRound == true && this.RoundSize.Height > this.TextPadding.Top) return this.RoundSize.Height; else return this.TextPadding.Top; } }
        public Int32 TextBottom { get { if (this.UseRound == true && this.RoundSize.Height > this.TextPadding.Bottom) return this.RoundSize.Height; else return this.TextPadding.Bottom; } }
        /// <summary>
        /// Sums both sides with the same rule as TextLeft and TextRight. RoundSize.Width 8 with
        /// padding Left 5 and Right 10 gives 8 + 10 = 18; without UseRound it is
        /// TextPadding.Horizontal, 15.
        /// </summary>
        public Int32 TextHorizontal { get { if (this.UseRound == true) { Int32 Value = 0; if (this.RoundSize.Width > this.TextPadding.Left) Value = this.RoundSize.Width; else Value = this.TextPadding.Left; if (this.RoundSize.Width > this.TextPadding.Right) Value += this.RoundSize.Width; else Value += this.TextPadding.Right; return Value; } else return this.TextPadding.Horizontal; } }
        public Int32 TextVertical { get { if (this.UseRound == true) { Int32 Value = 0; if (this.RoundSize.Height > this.TextPadding.Top) Value = this.RoundSize.Height; else Value = this.TextPadding.Top; if (this.RoundSize.Height > this.TextPadding.Bottom) Value += this.RoundSize.Height; else Value += this.TextPadding.Bottom; return Value; } else return this.TextPadding.Vertical; } }

        #endregion
        /*****************************************************/
        #region Constructor

        public TDHelpDirectoryItem()
        {
        }

        #endregion
        /*****************************************************/
        #region Private

        private void RemoveReference()
        {
            // Releases this node's hold on its font and letters by decrementing their counts, then
            // drops the text. The fields are nulled, so a second call decrements nothing.
            if (this.Font != null)
            {
                --this.Font.Reference;
                this.Font = null;
            }
            if (this.LetterArray != null)
            {
                foreach (TDDrawLetterItem Item in this.LetterArray) --Item.Reference;
                this.LetterArray = null;
            }
            this.TextString = null;
        }
        /// <summary>
        /// Takes one more reference on the current font and on each letter when another holder,
        /// such as a language record or a duplicate, begins sharing them. Unlike RemoveReference it
        /// leaves the fields in place.
        /// </summary>
        private void AddReference()
        {
            if (this.Font != null) ++this.Font.Reference;
            if (this.LetterArray != null)
            {
                foreach (TDDrawLetterItem Item in this.LetterArray) ++Item.Reference;
            }
        }

        /// <summary>
        /// Packs the current text into a new language record that shares the same font, letter and
        /// info arrays. AddReference counts the record's share separately from the node's.
        /// </summary>
        private TDHelpDirectoryLanguage MakeItemLanguage()
        {
            TDHelpDirectoryLanguage Item = new TDHelpDirectoryLanguage();

            Item.Font = this.Font;
            Item.TextColor = this.TextColor;
            Item.TextString = this.TextString;
            Item.TextLength = this.TextLength;
            Item.LetterArray = this.LetterArray;
            Item.InfoTypeArray = this.InfoTypeArray;
            Item.InfoIndexArray = this.InfoIndexArray;

            this.AddReference();

            return (Item);
        }
        /// <summary>
        /// Parses FontString as name|size|style: "Name|12|1" gives size 12 and FontStyle.Bold.
        /// FontString is cleared whether parsing succeeds or fails, so a second call returns null.
        /// A missing field or an unparsable number is caught and yields null.
        /// </summary>
        private TDDrawFont MakeFont()
        {
            if (this.FontString == null) return (null);
            String[] Array = this.FontString.Split(new Char[] { '|' });

            String Name;
            Single Size;
            FontStyle Style;
            TDDrawFont Value;

            try
            {
                Name = Array[0];
                Size = Single.Parse(Array[1]);
                Style = (FontStyle)Byte.Parse(Array[2]);
                this.FontString = null;
                Value = new TDDrawFont(Name, Size, Style, GraphicsUnit.Pixel);
            }
            catch (Exception) { this.FontString = null; return (null); }
            return (Value);
        }
        /// <summary>
        /// Registers the font with the library and builds the letters for TextString through that
        /// library font.
        /// </summary>
        private void InstallFontLetter(TDDrawFont Font)
        {
            this.Font = this.Library.MakeFont(Font);
            this.LetterArray = this.Font.MakeLetterArray(this.Library, this.TextString);
        }
        /// <summary>
        /// Scales stored geometry in place. Each cast truncates, so scaling compounds:
        /// RoundSize.Width 7 at 0.5 becomes 3, and at 2.0 afterwards it becomes 6, not 7.
        /// </summary>
        private void ChangedValues(Double ZoomFactor)
        {
            this.RoundSize.Width = (Int32)(this.RoundSize.Width * ZoomFactor);
            this.RoundSize.Height = (Int32)(this.RoundSize.Height * ZoomFactor);

            this.ShadowLocation.X = (Int32)(this.ShadowLocation.X * ZoomFactor);
            this.ShadowLocation.Y = (Int32)(this.ShadowLocation.Y * ZoomFactor);

            this.BorderPadding.Left = (Int32)(this.BorderPadding.Left * ZoomFactor);
            this.BorderPadding.Right = (Int32)(this.BorderPadding.Right * ZoomFactor);
            this.BorderPadding.Top = (Int32)(this.BorderPadding.Top * ZoomFactor);
            this.BorderPadding.Bottom = (Int32)(this.BorderPadding.Bottom * ZoomFactor);

            this.TextPadding.Left = (Int32)(this.TextPadding.Left * ZoomFactor);
            this.TextPadding.Right = (Int32)(this.TextPadding.Right * ZoomFactor);
            this.TextPadding.Top = (Int32)(this.TextPadding.Top * ZoomFactor);
            this.TextPadding.Bottom = (Int32)(this.TextPadding.Bottom * ZoomFactor);

            this.ExpandedLocation.X = (Int32)(this.ExpandedLocation.X * ZoomFactor);
            this.ExpandedLocation.Y = (Int32)(this.ExpandedLocation.Y * ZoomFactor);
        }

        // Save
        private Boolean SaveV1(TDHelpMain Main, IOBinaryWriter Writer)
        {
            // LastID is set to the directory error code at the same two points in every save and
            // load method.
            Writer.LastID = TDHelpMain.Error_Directory;
            // Writes flags, paddings, expand position and image index, then either every style
            // field (when Main.UseWriter is set) or only the fields enabled by flags. TextLeft
            // through TextBottom are written in place of TextPadding, so the stored padding
            // already includes the corner widening.
            Writer.SetUInt16(this.Flags);
            Writer.SetPadding(this.BorderPadding);
            Writer.SetPadding(this.TextLeft, this.TextTop, this.TextRight, this.TextBottom);
            Writer.SetPoint(this.ExpandedLocation);
            Writer.SetInt32(this.ExpandedItem.SaveIndex);

            if (Main.UseWriter == true)
            {
                Writer.SetSize(this.RoundSize);
                Writer.SetUInt32(this.BackColorMiddle);
                Writer.SetUInt32(this.BackColorBegin);
                Writer.SetUInt32(this.BackColorEnd);
                Writer.SetPoint(this.ShadowLocation);
                Writer.SetUInt32(this.ShadowColor);
                Writer.SetUInt32(this.BorderColor);
            }
            else
            {
                if (this.UseRound == true) Writer.SetSize(this.RoundSize);
                if (this.UseBackground == true)
                {
                    Writer.SetUInt32(this.BackColorMiddle);
                    if (this.UseBackgroundStyle == true)
                    {
                        Writer.SetUInt32(this.BackColorBegin);
                        Writer.SetUInt32(this.BackColorEnd);
                    }
                }
                if (this.UseShadow == true)
                {
                    Writer.SetPoint(this.ShadowLocation);
                    Writer.SetUInt32(this.ShadowColor);
                }
                if (this.UseBorder == true) Writer.SetUInt32(this.BorderColor);
            }

            // Language records are written in the order of Main.LanguageLetterList, and the
            // loaders read them back in that order, so the list must match between save and load.
            if (this.UseLanguage == true && Main.LanguageLetterList != null)
            {
                foreach (String LanguageLetter in Main.LanguageLetterList)
                {
                    if (this.ItemDictionary[LanguageLetter].Save(Main, Writer) == false) return (false);
                }
            }
            else
            {
                // With no per-language records, a temporary record built from the current text
                // goes through the same language writer. It is passed to Remove once written.
                TDHelpDirectoryLanguage Item = this.MakeItemLanguage();

                if (Item.Save(Main, Writer) == false) return (false);
                Item.Remove();
            }
            if (this.UsePage == true)
            {
                if (this.Page.Save(Main, Writer) == false) return (false);
            }

            Writer.LastID = TDHelpMain.Error_Directory;
            // The child count precedes the children. Each child goes through the public Save, so
            // it uses the layout Save selects, not this method's.
            Writer.SetInt32(this.ItemList.Count);
            foreach (TDHelpDirectoryItem Item in this.ItemList) if (Item.Save(Main, Writer) == false) return (false);

            return (Writer.HasError == false);
        }

        /// <summary>
        /// Reader-format version 2 layout. Style fields are written only when their flag is set, in
        /// the order the reader loaders test them: round size, background middle, begin and end,
        /// shadow point and colour, border colour.
        /// </summary>
        private Boolean SaveReaderV2(TDHelpMain Main, IOBinaryWriter Writer)
        {
            Writer.LastID = TDHelpMain.Error_Directory;
            Writer.SetUInt16(this.Flags);
            Writer.SetPadding(this.BorderPadding);
            Writer.SetPadding(this.TextLeft, this.TextTop, this.TextRight, this.TextBottom);
            Writer.SetPoint(this.ExpandedLocation);
            // Only the image's SaveIndex is stored. At load time it must be a valid position in
            // Main.DirectoryImageList, which the loaders check against the list bounds.
            Writer.SetInt32(this.ExpandedItem.SaveIndex);

            if (this.UseRound == true) Writer.SetSize(this.RoundSize);
            if (this.UseBackground == true)
            {
                Writer.SetUInt32(this.BackColorMiddle);
                if (this.UseBackgroundStyle == true)
                {
                    Writer.SetUInt32(this.BackColorBegin);
                    Writer.SetUInt32(this.BackColorEnd);
                }
            }
            if (this.UseShadow == true)
            {
                Writer.SetPoint(this.ShadowLocation);
                Writer.SetUInt32(this.ShadowColor);
            }
            if (this.UseBorder == true) Writer.SetUInt32(this.BorderColor);

            // Every letter in Main.LanguageLetterList must be a key of ItemDictionary here, or the
            // Dictionary indexer throws KeyNotFoundException.
            if (this.UseLanguage == true && Main.LanguageLetterList != null)
            {
                foreach (String LanguageLetter in Main.LanguageLetterList)
                {
                    if (this.ItemDictionary[LanguageLetter].Save(Main, Writer) == false) return (false);
                }
            }
            else
            {
                TDHelpDirectoryLanguage Item = this.MakeItemLanguage();

                if (Item.Save(Main, Writer) == false) return (false);
                Item.Remove();
            }
            if (this.UsePage == true)
            {
                if (this.Page.Save(Main, Writer) == false) return (false);
            }

            Writer.LastID = TDHelpMain.Error_Directory;
            Writer.SetInt32(this.ItemList.Count);
            foreach (TDHelpDirectoryItem Item in this.ItemList) if (Item.Save(Main, Writer) == false) return (false);

            return (Writer.HasError == false);
        }

        /// <summary>
        /// Writer-format version 2 layout. All seven style values are written regardless of flags,
        /// so settings for switched-off features survive a round trip through LoadWriterV2.
        /// </summary>
        private Boolean SaveWriterV2(TDHelpMain Main, IOBinaryWriter Writer)
        {
            Writer.LastID = TDHelpMain.Error_Directory;
            Writer.SetUInt16(this.Flags);
            Writer.SetPadding(this.BorderPadding);
            Writer.SetPadding(this.TextLeft, this.TextTop, this.TextRight, this.TextBottom);
            Writer.SetPoint(this.ExpandedLocation);
            Writer.SetInt32(this.ExpandedItem.SaveIndex);
            Writer.SetSize(this.RoundSize);
            Writer.SetUInt32(this.BackColorMiddle);
            Writer.SetUInt32(this.BackColorBegin);
            Writer.SetUInt32(this.BackColorEnd);
            Writer.SetPoint(this.ShadowLocation);
            Writer.SetUInt32(this.ShadowColor);
            Writer.SetUInt32(this.BorderColor);

            // Same per-language order rule as the reader layout; LoadWriterV2 fills ItemDictionary
            // by walking Main.LanguageLetterList in sequence.
            if (this.UseLanguage == true && Main.LanguageLetterList != null)
            {
                foreach (String LanguageLetter in Main.LanguageLetterList)
                {
                    if (this.ItemDictionary[LanguageLetter].Save(Main, Writer) == false) return (false);
                }
            }
            else
            {
                TDHelpDirectoryLanguage Item = this.MakeItemLanguage();

                if (Item.Save(Main, Writer) == false) return (false);
                Item.Remove();
            }
            if (this.UsePage == true)
            {
                if (this.Page.Save(Main, Writer) == false) return (false);
            }

            Writer.LastID = TDHelpMain.Error_Directory;
            Writer.SetInt32(this.ItemList.Count);
            foreach (TDHelpDirectoryItem Item in this.ItemList) if (Item.Save(Main, Writer) == false) return (false);

            return (Writer.HasError == false);
        }

        // Load
        private TDHelpDirectoryItem LoadReaderV1(TDHelpMain Main, IOBinaryReader Reader, TDHelpDirectoryItem Parent)
        {
            // Reads the version 1 reader layout. Besides the image index it carries a frame count
            // for the expand image, which divides the strip into equal frames.
            Reader.LastID = TDHelpMain.Error_Directory;
            this.Flags = Reader.GetUInt16();
            this.BorderPadding = Reader.GetPadding();
            this.TextPadding = Reader.GetPadding();
            this.ExpandedLocation = Reader.GetPoint();
            
            Int32 ItemCount = Reader.GetInt32();
            Int32 ExpandedIndex = Reader.GetInt32();
            // A count of zero or less is rejected before it can divide the image width below.
            if (ItemCount <= 0) return (null);
            if (ExpandedIndex < 0 || ExpandedIndex >= Main.DirectoryImageList.Count) return (null);

            this.ExpandedItem = Main.DirectoryImageList[ExpandedIndex];
            // The first node to use an unsplit image sets its frame layout: width 120 with 4
            // frames gives ItemWidth 30. A later node asking for a different count gets a
            // duplicate appended to Main.DirectoryImageList, which keeps the shared image's split
            // for the nodes already using it.
            if (this.ExpandedItem.ItemCount == 0)
            {
                this.ExpandedItem.ItemCount = ItemCount;
                this.ExpandedItem.ItemWidth = this.ExpandedItem.ImageSize.Width / ItemCount;
            }
            else if (this.ExpandedItem.ItemCount != ItemCount)
            {
                this.ExpandedItem = this.ExpandedItem.Duplicated();
                Main.DirectoryImageList.Add(this.ExpandedItem);

                this.ExpandedItem.ItemCount = ItemCount;
                this.ExpandedItem.ItemWidth = this.ExpandedItem.ImageSize.Width / ItemCount;
            }
            this.ExpandedItem.Reference++;

            // Only the style fields whose flags are set follow, in the order the reader-format
            // savers write them.
            if (this.UseRound == true) this.RoundSize = Reader.GetSize();
            if (this.UseBackground == true)
            {
                this.BackColorMiddle = Reader.GetUInt32();
                if (this.UseBackgroundStyle == true)
                {
                    this.BackColorBegin = Reader.GetUInt32();
                    this.BackColorEnd = Reader.GetUInt32();
                }
            }
            if (this.UseShadow == true)
            {
                this.ShadowLocation = Reader.GetPoint();
                this.ShadowColor = Reader.GetUInt32();
            }
            if (this.UseBorder == true) this.BorderColor = Reader.GetUInt32();

            // Parent, library and a new drawing helper are set before the text, because
            // UpdateImageLetter and UpdateSize below depend on them.
            this.Parent = Parent;
            this.Library = Main.Library;
            this.DrawImageLetter = new TDDrawImageLetter(Main.Library);

            // Multi-language nodes only fill the dictionary. Their own text fields stay unset and
            // DisplayWidth and DisplayHeight stay zero until UpdateLanguage copies one language
            // in.
            if (this.UseLanguage == true && Main.LanguageLetterList != null)
            {
                this.ItemDictionary = new Dictionary<String, TDHelpDirectoryLanguage>();
                foreach (String LanguageLetter in Main.LanguageLetterList)
                {
                    TDHelpDirectoryLanguage Item = TDHelpDirectoryLanguage.Load(Main, Reader);
                    if (Item == null) return (null);

                    this.ItemDictionary[LanguageLetter] = Item;
                }
            }
            else
            {
                // A single-language node takes the record's fields directly. No AddReference call
                // is made, so the record's font and letter counts become the node's.
                TDHelpDirectoryLanguage Item = TDHelpDirectoryLanguage.Load(Main, Reader);
                if (Item == null) return (null);

                this.TextColor = Item.TextColor;
                this.TextString = Item.TextString;
                this.TextLength = Item.TextLength;
                this.Font = Item.Font;
                this.LetterArray = Item.LetterArray;
                this.InfoTypeArray = Item.InfoTypeArray;
                this.InfoIndexArray = Item.InfoIndexArray;

                this.UpdateImageLetter();
                this.UpdateSize();
            }
            // Pages in both file versions are read with TDHelpPage.LoadV1.
            if (this.UsePage == true)
            {
                this.Page = TDHelpPage.LoadV1(Main, Reader);
                if (this.Page == null) return (null);
            }

            Reader.LastID = TDHelpMain.Error_Directory;
            Int32 ListCount = Reader.GetInt32();
            // Each child is loaded through the static Load with this node as parent. A null child
            // fails the whole subtree, and a negative count runs no iterations.
            for (Int32 i = 0; i < ListCount; ++i)
            {
                TDHelpDirectoryItem Item = TDHelpDirectoryItem.Load(Main, Reader, this);
                if (Item == null) return (null);

                this.ItemList.Add(Item);
            }
            // Reader errors recorded without a null return make the node fail here.
            if (Reader.HasError == true) return (null);

            return (this);
        }
        /// <summary>
        /// Version 2 reader layout. It matches version 1 except that no frame count is stored, so
        /// the image from DirectoryImageList keeps whatever frame split it already has.
        /// </summary>
        private TDHelpDirectoryItem LoadReaderV2(TDHelpMain Main, IOBinaryReader Reader, TDHelpDirectoryItem Parent)
        {
            Reader.LastID = TDHelpMain.Error_Directory;
            this.Flags = Reader.GetUInt16();
            this.BorderPadding = Reader.GetPadding();
            this.TextPadding = Reader.GetPadding();
            this.ExpandedLocation = Reader.GetPoint();


            Int32 ExpandedIndex = Reader.GetInt32();
            if (ExpandedIndex < 0 || ExpandedIndex >= Main.DirectoryImageList.Count) return (null);

            this.ExpandedItem = Main.DirectoryImageList[ExpandedIndex];
            this.ExpandedItem.Reference++;

            if (this.UseRound == true) this.RoundSize = Reader.GetSize();
            if (this.UseBackground == true)
            {
                this.BackColorMiddle = Reader.GetUInt32();
                if (this.UseBackgroundStyle == true)
                {
                    this.BackColorBegin = Reader.GetUInt32();
                    this.BackColorEnd = Reader.GetUInt32();
                }
            }
            if (this.UseShadow == true)
            {
                this.ShadowLocation = Reader.GetPoint();
                this.ShadowColor = Reader.GetUInt32();
            }
            if (this.UseBorder == true) this.BorderColor = Reader.GetUInt32();

            this.Parent = Parent;
            this.Library = Main.Library;
            this.DrawImageLetter = new TDDrawImageLetter(Main.Library);

            if (this.UseLanguage == true && Main.LanguageLetterList != null)
            {
                this.ItemDictionary = new Dictionary<String, TDHelpDirectoryLanguage>();
                foreach (String LanguageLetter in Main.LanguageLetterList)
                {
                    TDHelpDirectoryLanguage Item = TDHelpDirectoryLanguage.Load(Main, Reader);
                    if (Item == null) return (null);

                    this.ItemDictionary[LanguageLetter] = Item;
                }
            }
            else
            {
                TDHelpDirectoryLanguage Item = TDHelpDirectoryLanguage.Load(Main, Reader);
                if (Item == null) return (null);

                this.TextColor = Item.TextColor;
                this.TextString = Item.TextString;
                this.TextLength = Item.TextLength;
                this.Font = Item.Font;
                this.LetterArray = Item.LetterArray;
                this.InfoTypeArray = Item.InfoTypeArray;
                this.InfoIndexArray = Item.InfoIndexArray;

                this.UpdateImageLetter();
                this.UpdateSize();
            }
            if (this.UsePage == true)
            {
                this.Page = TDHelpPage.LoadV1(Main, Reader);
                if (this.Page == null) return (null);
            }

            Reader.LastID = TDHelpMain.Error_Directory;
            Int32 ListCount = Reader.GetInt32();
            // A negative child count is treated as unreadable data.
            if (ListCount < 0) return (null);
            for (Int32 i = 0; i < ListCount; ++i)
            {
                TDHelpDirectoryItem Item = TDHelpDirectoryItem.Load(Main, Reader, this);
                if (Item == null) return (null);

                this.ItemList.Add(Item);
            }
            if (Reader.HasError == true) return (null);

            return (this);
        }
        /// <summary>
        /// Version 1 writer layout: frame count handling as in LoadReaderV1, then all seven style
        /// values regardless of flags.
        /// </summary>
        private TDHelpDirectoryItem LoadWriterV1(TDHelpMain Main, IOBinaryReader Reader, TDHelpDirectoryItem Parent)
        {
            Reader.LastID = TDHelpMain.Error_Directory;
            this.Flags = Reader.GetUInt16();
            this.BorderPadding = Reader.GetPadding();
            this.TextPadding = Reader.GetPadding();
            this.ExpandedLocation = Reader.GetPoint();

            Int32 ItemCount = Reader.GetInt32();
            Int32 ExpandedIndex = Reader.GetInt32();
            if (ItemCount <= 0) return (null);
            if (ExpandedIndex < 0 || ExpandedIndex >= Main.DirectoryImageList.Count) return (null);

            this.ExpandedItem = Main.DirectoryImageList[ExpandedIndex];
            if (this.ExpandedItem.ItemCount == 0)
            {
                this.ExpandedItem.ItemCount = ItemCount;
                this.ExpandedItem.ItemWidth = this.ExpandedItem.ImageSize.Width / ItemCount;
            }
            else if (this.ExpandedItem.ItemCount != ItemCount)
            {
                this.ExpandedItem = this.ExpandedItem.Duplicated();
                Main.DirectoryImageList.Add(this.ExpandedItem);

                this.ExpandedItem.ItemCount = ItemCount;
                this.ExpandedItem.ItemWidth = this.ExpandedItem.ImageSize.Width / ItemCount;
            }
            this.ExpandedItem.Reference++;

            this.RoundSize = Reader.GetSize();
            this.BackColorMiddle = Reader.GetUInt32();
            this.BackColorBegin = Reader.GetUInt32();
            this.BackColorEnd = Reader.GetUInt32();
            this.ShadowLocation = Reader.GetPoint();
            this.ShadowColor = Reader.GetUInt32();
            this.BorderColor = Reader.GetUInt32();

            // Writer-format loads also record every style colour with Main's colour collections.
            // The reader-format loads skip this step.
            Main.ColorArgsDirectoryBackground.AddColor(this.BackColorMiddle);
            Main.ColorArgsDirectoryBackground.AddColor(this.BackColorBegin);
            Main.ColorArgsDirectoryBackground.AddColor(this.BackColorEnd);
            Main.ShadowColorArgs.AddColor(this.ShadowColor);
            Main.BorderColorArgs.AddColor(this.BorderColor);

            this.Parent = Parent;
            this.Library = Main.Library;
            this.DrawImageLetter = new TDDrawImageLetter(Main.Library);

            if (this.UseLanguage == true && Main.LanguageLetterList != null)
            {
                this.ItemDictionary = new Dictionary<String, TDHelpDirectoryLanguage>();
                foreach (String LanguageLetter in Main.LanguageLetterList)
                {
                    TDHelpDirectoryLanguage Item = TDHelpDirectoryLanguage.Load(Main, Reader);
                    if (Item == null) return (null);

                    this.ItemDictionary[LanguageLetter] = Item;
                }
            }
            else
            {
                TDHelpDirectoryLanguage Item = TDHelpDirectoryLanguage.Load(Main, Reader);
                if (Item == null) return (null);

                this.TextColor = Item.TextColor;
                this.TextString = Item.TextString;
                this.TextLength = Item.TextLength;
                this.Font = Item.Font;
                this.LetterArray = Item.LetterArray;
                this.InfoTypeArray = Item.InfoTypeArray;
                this.InfoIndexArray = Item.InfoIndexArray;

                this.UpdateImageLetter();
                this.UpdateSize();
            }
            if (this.UsePage == true)
            {
                this.Page = TDHelpPage.LoadV1(Main, Reader);
                if (this.Page == null) return (null);
            }

            Reader.LastID = TDHelpMain.Error_Directory;
            Int32 ListCount = Reader.GetInt32();
            for (Int32 i = 0; i < ListCount; ++i)
            {
                TDHelpDirectoryItem Item = TDHelpDirectoryItem.Load(Main, Reader, this);
                if (Item == null) return (null);

                this.ItemList.Add(Item);
            }
            if (Reader.HasError == true) return (null);

            return (this);
        }
        /// <summary>
        /// Version 2 writer layout: no frame count, all style values, and a negative child count is
        /// rejected.
        /// </summary>
        private TDHelpDirectoryItem LoadWriterV2(TDHelpMain Main, IOBinaryReader Reader, TDHelpDirectoryItem Parent)
        {
            Reader.LastID = TDHelpMain.Error_Directory;
            this.Flags = Reader.GetUInt16();
            this.BorderPadding = Reader.GetPadding();
            this.TextPadding = Reader.GetPadding();
            this.ExpandedLocation = Reader.GetPoint();

            Int32 ExpandedIndex = Reader.GetInt32();
            if (ExpandedIndex < 0 || ExpandedIndex >= Main.DirectoryImageList.Count) return (null);

            this.ExpandedItem = Main.DirectoryImageList[ExpandedIndex];
            this.ExpandedItem.Reference++;

            this.RoundSize = Reader.GetSize();
            this.BackColorMiddle = Reader.GetUInt32();
            this.BackColorBegin = Reader.GetUInt32();
            this.BackColorEnd = Reader.GetUInt32();
            this.ShadowLocation = Reader.GetPoint();
            this.ShadowColor = Reader.GetUInt32();
            this.BorderColor = Reader.GetUInt32();

            Main.ColorArgsDirectoryBackground.AddColor(this.BackColorMiddle);
            Main.ColorArgsDirectoryBackground.AddColor(this.BackColorBegin);
            Main.ColorArgsDirectoryBackground.AddColor(this.BackColorEnd);
            Main.ShadowColorArgs.AddColor(this.ShadowColor);
            Main.BorderColorArgs.AddColor(this.BorderColor);

            this.Parent = Parent;
            this.Library = Main.Library;
            this.DrawImageLetter = new TDDrawImageLetter(Main.Library);

            if (this.UseLanguage == true && Main.LanguageLetterList != null)
            {
                this.ItemDictionary = new Dictionary<String, TDHelpDirectoryLanguage>();
                foreach (String LanguageLetter in Main.LanguageLetterList)
                {
                    TDHelpDirectoryLanguage Item = TDHelpDirectoryLanguage.Load(Main, Reader);
                    if (Item == null) return (null);

                    this.ItemDictionary[LanguageLetter] = Item;
                }
            }
            else
            {
                TDHelpDirectoryLanguage Item = TDHelpDirectoryLanguage.Load(Main, Reader);
                if (Item == null) return (null);

                this.TextColor = Item.TextColor;
                this.TextString = Item.TextString;
                this.TextLength = Item.TextLength;
                this.Font = Item.Font;
                this.LetterArray = Item.LetterArray;
                this.InfoTypeArray = Item.InfoTypeArray;
                this.InfoIndexArray = Item.InfoIndexArray;

                this.UpdateImageLetter();
                this.UpdateSize();
            }
            if (this.UsePage == true)
            {
                this.Page = TDHelpPage.LoadV1(Main, Reader);
                if (this.Page == null) return (null);
            }

            Reader.LastID = TDHelpMain.Error_Directory;
            Int32 ListCount = Reader.GetInt32();
            if (ListCount < 0) return (null);
            for (Int32 i = 0; i < ListCount; ++i)
            {
                TDHelpDirectoryItem Item = TDHelpDirectoryItem.Load(Main, Reader, this);
                if (Item == null) return (null);

                this.ItemList.Add(Item);
            }
            if (Reader.HasError == true) return (null);

            return (this);
        }

        #endregion
        /*****************************************************/
        #region Internal

        [OnSerializing]
        internal void OnSerializingMethod(StreamingContext context)
        {
            // Runs before .NET serialization writes the object and flattens the non-serialized
            // Font into FontString. Font must not be null here. Size is formatted by string
            // concatenation and parsed back with Single.Parse, so both steps follow the current
            // culture's number format.
            TDDrawFont Font = this.Font.Font;

            this.FontString = Font.Name + "|" + Font.Size + "|" + ((Byte)Font.Style).ToString();
        }

        #endregion
        /*****************************************************/
        #region Public

        public TDHelpDirectoryItem Duplicated(Boolean UseText)
        {
            // Copies style, paddings and the expand image into a new node, taking one more
            // reference on the image. With UseText the copy shares this node's font, letters and
            // info arrays, and AddReference counts it as a second holder. Without UseText the copy
            // has no text. The copy starts with an empty ItemList and no Page or ItemDictionary.
            // Parent, Library and DrawImageLetter are unset, and it shares this node's ColorArray.
            TDHelpDirectoryItem Item = new TDHelpDirectoryItem();

            Item.Flags = this.Flags;
            Item.ColorArray = this.ColorArray;
            Item.RoundSize = this.RoundSize;

            Item.ExpandedItem = this.ExpandedItem;
            ++Item.ExpandedItem.Reference;
            Item.ExpandedLocation = this.ExpandedLocation;

            Item.BackColorBegin = this.BackColorBegin;
            Item.BackColorMiddle = this.BackColorMiddle;
            Item.BackColorEnd = this.BackColorEnd;

            Item.ShadowLocation = this.ShadowLocation;
            Item.ShadowColor = this.ShadowColor;

            Item.BorderPadding = this.BorderPadding;
            Item.BorderColor = this.BorderColor;

            Item.TextColor = this.TextColor;
            Item.TextPadding = this.TextPadding;

            if (UseText == true)
            {
                Item.Font = this.Font;
                Item.TextString = this.TextString;
                Item.TextLength = this.TextLength;
                Item.LetterArray = this.LetterArray;
                Item.InfoTypeArray = this.InfoTypeArray;
                Item.InfoIndexArray = this.InfoIndexArray;
                Item.TextLength = this.TextLength;
                this.AddReference();
            }

            return (Item);
        }

        /// <summary>
        /// Takes down the subtree: releases the text and image references, removes each child, the
        /// page and each language record, and nulls ItemList and ItemDictionary. Members that read
        /// ItemList.Count, such as Expandable and GetSize, need a list, so the node is not laid out
        /// again afterwards.
        /// </summary>
        public void Remove()
        {
            this.HasRemove = true;
            this.RemoveReference();

            if (this.ExpandedItem != null) --this.ExpandedItem.Reference;
            if (this.ItemList != null)
            {
                foreach (TDHelpDirectoryItem Item in this.ItemList) Item.Remove();
                this.ItemList = null;
            }
            if (this.Page != null) this.Page.Remove();

            if (this.ItemDictionary != null)
            {
                foreach (TDHelpDirectoryLanguage Item in this.ItemDictionary.Values) Item.Remove();
                this.ItemDictionary = null;
            }
        }
        /// <summary>
        /// Returns the size of the node plus its visible children: width is the widest seen, height
        /// the sum. With UseExpanded every descendant is included, as if the tree were fully open.
        /// Otherwise children count only when Expanded is set, and only the share reached by the
        /// current frame: ExpandedIndex 2, 6 children and a 4-frame image give (2+1)*6/4 = 4; frame
        /// 0 gives 1 and the last frame gives all 6.
        /// </summary>
        public Size GetSize(Boolean UseExpanded, Int32 Width)
        {
            Int32 Height = this.DisplayHeight;

            // Width is handed down and returned back up, so it grows to the widest node and
            // siblings end up sharing that width.
            if (Width < this.DisplayWidth) Width = this.DisplayWidth;
            if (this.ItemList.Count == 0) return (new Size(Width, Height));

            if (UseExpanded == true)
            {
                foreach (TDHelpDirectoryItem Item in this.ItemList)
                {
                    Size ItemSize = Item.GetSize(true, Width);

                    Width = ItemSize.Width;
                    Height += ItemSize.Height;
                }

                return (new Size(Width, Height));
            }
            else if (this.Expanded == true)
            {
                Int32 Count = (this.ExpandedIndex + 1) * this.ItemList.Count / this.ExpandedItem.ItemCount;

                for (Int32 i = 0; i < Count; ++i)
                {
                    Size ItemSize = this.ItemList[i].GetSize(false, Width);

                    Width = ItemSize.Width;
                    Height += ItemSize.Height;
                }

                return (new Size(Width, Height));
            }

            return (new Size(Width, Height));
        }
        /// <summary>
        /// Counts all descendants, not the node itself: two children, one of which has three
        /// children, give 2 + 3 = 5.
        /// </summary>
        public Int32 GetItemCount()
        {
            if (this.ItemList == null || this.ItemList.Count == 0) return (0);

            Int32 Value = this.ItemList.Count;

            foreach (TDHelpDirectoryItem Item in this.ItemList) Value += Item.GetItemCount();

            return (Value);
        }

        /// <summary>
        /// Replaces the text using the given font. The font and letters come from the library, are
        /// laid out in one left-aligned line, and the compressed layout arrays are stored.
        /// DisplayWidth and DisplayHeight are not recomputed, so UpdateSize is needed afterwards. A
        /// null TextString throws on ToCharArray.
        /// </summary>
        public void UpdateText(String TextString, TDDrawFont Font)
        {
            this.RemoveReference();

            // Created on demand for nodes that never went through a loader, such as ones made by
            // Duplicated or the constructor.
            if (this.DrawImageLetter == null) this.DrawImageLetter = new TDDrawImageLetter(this.Library);

            Char[] CharArray = TextString.ToCharArray();

            this.TextString = TextString;
            this.TextLength = TextString.Length;
            this.Font = this.Library.MakeFont(Font);
            this.LetterArray = this.Font.MakeLetterArray(this.Library, CharArray);

            this.DrawImageLetter.InstallSingleLine(TDDrawTextAlignment.Left, this.Font, this.LetterArray, this.TextColor, CharArray);
            this.InfoTypeArray = this.DrawImageLetter.GetInfoTypeCompress();
            this.InfoIndexArray = this.DrawImageLetter.GetInfoIndexCompress();
        }
        /// <summary>
        /// Each padding term is scaled and truncated on its own before being added. At ZoomFactor
        /// 1.5, text padding 3 and 3 with letter height 20 gives TextHeight 4 + 4 + 20 = 28. Border
        /// padding 2 and 2 then adds 3 + 3, for a DisplayHeight of 34.
        /// </summary>
        public void UpdateSize()
        {
            Double ZoomFactor = this.Library.ZoomFactor;
            Int32 TextHeight = (Int32)(this.TextTop * ZoomFactor) + (Int32)(this.TextBottom * ZoomFactor) + this.DrawImageLetter.DisplayHeight;

            this.DisplayWidth = (Int32)(this.BorderPadding.Left * ZoomFactor) + (Int32)(this.BorderPadding.Right * ZoomFactor) + (Int32)(this.TextLeft * ZoomFactor) + (Int32)(this.TextRight * ZoomFactor) + this.DrawImageLetter.DisplayWidth;
            this.DisplayHeight = (Int32)(this.BorderPadding.Top * ZoomFactor) + (Int32)(this.BorderPadding.Bottom * ZoomFactor) + TextHeight;

            // The gradient spans TextHeight rows, which is the text area with its padding but
            // without the border.
            if (this.UseBackground == true && this.UseBackgroundStyle == true) this.ColorArray = TDDrawSurface.CreateRoundColor(TextHeight, 1, TDDrawSurface.GetColorS(this.BackColorBegin), TDDrawSurface.GetColorS(this.BackColorMiddle), TDDrawSurface.GetColorS(this.BackColorEnd));
            else this.ColorArray = null;
        }

        /// <summary>
        /// Rebuilds state that serialization does not keep: the library, drawing helper, font from
        /// FontString and letters. It also registers the font and colours with Main and recurses
        /// into the page, children and language records. InfoIndexArray is rebuilt from the new
        /// letters, while InfoTypeArray is kept as deserialized.
        /// </summary>
        public void UpdateMain(TDHelpMain Main)
        {
            this.Library = Main.Library;
            this.DrawImageLetter = new TDDrawImageLetter(Main.Library);
            // MakeFont parses and then clears FontString, so this runs once per deserialized tree.
            this.Font = this.Library.MakeFont(this.MakeFont());
            this.LetterArray = this.Font.MakeLetterArray(this.Library, this.TextString);
            this.InfoIndexArray = TDDrawImageLetter.MakeInfoIndexCompress(this.LetterArray, this.TextString);
            this.UpdateImageLetter();

            Main.TextFontArgs.AddFont(this.Font.Font);
            Main.TextColorArgs.AddColor(this.TextColor);
            Main.ColorArgsDirectoryBackground.AddColor(this.BackColorBegin);
            Main.ColorArgsDirectoryBackground.AddColor(this.BackColorMiddle);
            Main.ColorArgsDirectoryBackground.AddColor(this.BackColorEnd);
            Main.BorderColorArgs.AddColor(this.BorderColor);
            Main.ShadowColorArgs.AddColor(this.ShadowColor);
            if (this.ExpandedItem != null)
            {
                Main.MakeDirectoryImage(this, this.ExpandedItem.ImageMode, this.ExpandedItem.ImageSize, this.ExpandedItem.ImageByteArray, this.ExpandedItem.ItemCount);
            }

            if (this.Page != null) Page.UpdateMain(Main);
            if (this.ItemList.Count > 0)
            {
                foreach (TDHelpDirectoryItem Item in this.ItemList) Item.UpdateMain(Main);
            }
            if (this.ItemDictionary != null)
            {
                foreach (TDHelpDirectoryLanguage Item in this.ItemDictionary.Values) Item.UpdateMain(Main);
            }
        }

        /// <summary>
        /// Relinks Parent pointers down the subtree, since Parent is not serialized.
        /// </summary>
        public void UpdateParent(TDHelpDirectoryItem Parent)
        {
            this.Parent = Parent;
            foreach (TDHelpDirectoryItem Item in this.ItemList) Item.UpdateParent(this);
        }
        /// <summary>
        /// Passes a zoom change to pages only. Node geometry is scaled by UpdateDocument.
        /// </summary>
        public void UpdatePageSize(Double ZoomFactor)
        {
            if (this.Page != null) this.Page.UpdateSize(ZoomFactor);
            if (this.ItemList != null && this.ItemList.Count > 0)
            {
                foreach (TDHelpDirectoryItem Item in this.ItemList) Item.UpdatePageSize(ZoomFactor);
            }
        }

        /// <summary>
        /// Swaps the expand image and moves one reference from the old image to the new one. Null
        /// keeps the current image, and passing the same image leaves its count unchanged.
        /// </summary>
        public void UpdateImage(TDHelpImageMemory Item)
        {
            if (Item == null) return;

            if (this.ExpandedItem != null) --this.ExpandedItem.Reference;

            this.ExpandedItem = Item;
            this.ExpandedItem.Reference++;
        }

        /// <summary>
        /// Adds or refreshes language Letter across the subtree, with pages and children handled
        /// first. Nodes with UseLanguage get records and other nodes lose any they had.
        /// LanguageDictionary supplies every language key when a node's dictionary is first
        /// created.
        /// </summary>
        public void MakeLanguage(String Letter, Dictionary<String, Boolean> LanguageDictionary)
        {
            if (this.Page != null) this.Page.MakeLanguage(Letter, LanguageDictionary);
            if (this.ItemList != null && this.ItemList.Count > 0)
            {
                foreach (TDHelpDirectoryItem Item in this.ItemList) Item.MakeLanguage(Letter, LanguageDictionary);
            }

            if (this.UseLanguage == true)
            {
                if (this.ItemDictionary == null)
                {
                    this.ItemDictionary = new Dictionary<String, TDHelpDirectoryLanguage>();
                    // When the node first becomes multi-language, every language starts as a copy
                    // of the current text, each with its own references.
                    foreach (String Key in LanguageDictionary.Keys) this.ItemDictionary[Key] = this.MakeItemLanguage();
                }
                else
                {
                    // An existing record for Letter is removed before it is overwritten, which
                    // releases its references.
                    if (this.ItemDictionary.ContainsKey(Letter) == true) this.ItemDictionary[Letter].Remove();
                    this.ItemDictionary[Letter] = this.MakeItemLanguage();
                }
            }
            else if (this.ItemDictionary != null)
            {
                foreach (TDHelpDirectoryLanguage Item in this.ItemDictionary.Values) Item.Remove();
                this.ItemDictionary = null;
            }
        }

        /// <summary>
        /// Removes language Letter from the subtree, with pages and children handled first. A null
        /// Letter drops every record on each node.
        /// </summary>
        public void RemoveLanguage(String Letter)
        {
            if (this.Page != null) this.Page.RemoveLanguage(Letter);
            if (this.ItemList != null && this.ItemList.Count > 0)
            {
                foreach (TDHelpDirectoryItem Item in this.ItemList) Item.RemoveLanguage(Letter);
            }

            if (this.ItemDictionary == null) return;
            if (Letter == null)
            {
                foreach (TDHelpDirectoryLanguage Item in this.ItemDictionary.Values) Item.Remove();
                this.ItemDictionary = null;
            }
            else
            {
                if (this.ItemDictionary.ContainsKey(Letter) == true) this.ItemDictionary[Letter].Remove();
                this.ItemDictionary.Remove(Letter);
                // An empty dictionary is dropped so that later checks treat the node as
                // single-language.
                if (this.ItemDictionary.Count == 0) this.ItemDictionary = null;
            }
        }

        /// <summary>
        /// Non-recursive; does nothing if the node already has records.
        /// </summary>
        public void MakeLanguage(Dictionary<String, Boolean> LanguageDictionary)
        {
            if (this.ItemDictionary != null) return;

            this.ItemDictionary = new Dictionary<String, TDHelpDirectoryLanguage>();
            foreach (String Key in LanguageDictionary.Keys) this.ItemDictionary[Key] = this.MakeItemLanguage();
        }

        /// <summary>
        /// Non-recursive; drops all of this node's language records.
        /// </summary>
        public void RemoveLanguage()
        {
            if (this.ItemDictionary == null) return;

            foreach (TDHelpDirectoryLanguage Item in this.ItemDictionary.Values) Item.Remove();
            this.ItemDictionary = null;
        }

        /// <summary>
        /// Visits pages and children first, then adds this node to the collection kept for its
        /// expand image in MemoryItem.DirectoryImageDictionary. The lookup for ExpandedItem must
        /// yield that collection. Nodes without an image are skipped.
        /// </summary>
        public void MakeMemoryItem(TDHelpMemory MemoryItem)
        {
            if (this.Page != null) this.Page.MakeMemoryItem(MemoryItem);
            if (this.ItemList != null)
            {
                foreach (TDHelpDirectoryItem Item in this.ItemList) Item.MakeMemoryItem(MemoryItem);
            }

            if (this.ExpandedItem == null) return;

            MemoryItem.DirectoryImageDictionary[this.ExpandedItem].Add(this);
        }

        /// <summary>
        /// Switches the shown text to language Letter across the subtree, with pages and children
        /// handled first. Letter must be a key of ItemDictionary or the Dictionary indexer throws.
        /// The node releases its old references and takes new ones on the record's shared data, so
        /// node and record each hold a count, then the node is laid out again.
        /// </summary>
        public void UpdateLanguage(String Letter)
        {
            if (this.Page != null) this.Page.UpdateLanguage(Letter);
            if (this.ItemList != null && this.ItemList.Count > 0)
            {
                foreach (TDHelpDirectoryItem Item in this.ItemList) Item.UpdateLanguage(Letter);
            }

            if (this.ItemDictionary == null) return;

            TDHelpDirectoryLanguage Current = this.ItemDictionary[Letter];

            this.RemoveReference();
            this.Font = Current.Font;
            this.TextColor = Current.TextColor;
            this.TextString = Current.TextString;
            this.TextLength = Current.TextLength;
            this.LetterArray = Current.LetterArray;
            this.InfoTypeArray = Current.InfoTypeArray;
            this.InfoIndexArray = Current.InfoIndexArray;
            this.AddReference();

            this.UpdateImageLetter();
            this.UpdateSize();
        }
        /// <summary>
        /// Replays the stored layout arrays into DrawImageLetter without measuring the text again.
        /// DrawImageLetter and Font must be set, as they are after a single-language load,
        /// UpdateMain or UpdateLanguage.
        /// </summary>
        public void UpdateImageLetter()
        {
            this.DrawImageLetter.InstallSingleLine(TDDrawTextAlignment.Left, this.TextLength, this.Font, this.LetterArray, this.TextColor, this.InfoTypeArray, this.InfoIndexArray);
        }

        /// <summary>
        /// Recomputes sizes for the subtree, children before their parent.
        /// </summary>
        public void UpdateDisplay()
        {
            if (this.ItemList != null && this.ItemList.Count > 0)
            {
                foreach (TDHelpDirectoryItem Item in this.ItemList) Item.UpdateDisplay();
            }

            this.UpdateSize();
        }

        /// <summary>
        /// Applies a zoom change permanently: the page, this node's stored geometry through
        /// ChangedValues, the children, then a new layout. Two calls with 2.0 scale the geometry by
        /// 4 overall.
        /// </summary>
        public void UpdateDocument(Double ZoomFactor)
        {
            if (this.Page != null) this.Page.UpdateDocument(ZoomFactor);

            this.ChangedValues(ZoomFactor);

            if (this.ItemList != null && this.ItemList.Count > 0)
            {
                foreach (TDHelpDirectoryItem Item in this.ItemList) Item.UpdateDocument(ZoomFactor);
            }

            this.UpdateImageLetter();
            this.UpdateSize();
        }

        /// <summary>
        /// Always writes the version 2 layout, in writer or reader form according to
        /// Main.UseWriter. Reading it back needs the same UseWriter setting and Version 2.
        /// </summary>
        public Boolean Save(TDHelpMain Main, IOBinaryWriter Writer)
        {
            if (Main.UseWriter == true) return (this.SaveWriterV2(Main, Writer));
            return (this.SaveReaderV2(Main, Writer));
        }

        /// <summary>
        /// Creates a node and reads it with the layout chosen by Main.UseWriter and Main.Version. A
        /// null return means the data was rejected.
        /// </summary>
        public static TDHelpDirectoryItem Load(TDHelpMain Main, IOBinaryReader Reader, TDHelpDirectoryItem Parent)
        {
            TDHelpDirectoryItem Value = new TDHelpDirectoryItem();

            if (Main.UseWriter == true)
            {
                // A version other than 1 or 2 leaves this switch and reaches the reader switch,
                // which also matches nothing and returns null.
                switch (Main.Version)
                {
                    case 1: return (Value.LoadWriterV1(Main, Reader, Parent));
                    case 2: return (Value.LoadWriterV2(Main, Reader, Parent));
                }
            }
            switch (Main.Version)
            {
                case 1: return (Value.LoadReaderV1(Main, Reader, Parent));
                case 2: return (Value.LoadReaderV2(Main, Reader, Parent));
            }

            return (null);
        }

        #endregion
        /*****************************************************/
    }
}
