/*
 * A help page keeps an ordered list of lines and hands most of its work to them. Image and player
 * collection, language upkeep, zoom updates and removal each loop over the lines and call the line
 * method of the same name. Saving writes the line count followed by each line's record. Loading
 * reads that count and rebuilds the lines one at a time through the line loader, returning null at
 * the first negative count, failed line or reader error. Lookups walk the items of each line,
 * compare by reference, and search an item's ItemDictionary values instead of the item when it has
 * them.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using IOSystem;

namespace TDDrawUser
{
    [Serializable]
    public class TDHelpPage
    {
        public const int MaxLineCount = 1000;

        /// <summary>
        /// Lines in display order; this order is the order they are saved and loaded, and the order
        /// UpdateSize stacks them vertically.
        /// </summary>
        public List<TDHelpPageLine> ItemList;

        /// <summary>
        /// Starts with an empty list so the loaders can append to it and the loops below need no
        /// null check.
        /// </summary>
        public TDHelpPage()
        {
            ItemList = new List<TDHelpPageLine>();
        }

        /// <summary>
        /// Record layout is a 32-bit line count, then each line's own record back to back. Stops at
        /// the first line that fails to save; otherwise the result reflects the writer's
        /// accumulated error state.
        /// </summary>
        private bool SaveV1(TDHelpMain Main, IOBinaryWriter Writer)
        {
            // Error code for a page, set before writing; each line sets Error_PageLine for its own
            // record.
            Writer.LastID = TDHelpMain.Error_Page;
            Writer.SetInt32(ItemList.Count);
            foreach (TDHelpPageLine Item in ItemList) if (!Item.Save(Main, Writer)) return false;
            return !Writer.HasError;
        }

        /// <summary>
        /// Writes the same count-then-lines layout as SaveV1; Save picks this routine when
        /// Main.UseWriter is false.
        /// </summary>
        private bool SaveReaderV2(TDHelpMain Main, IOBinaryWriter Writer)
        {
            Writer.LastID = TDHelpMain.Error_Page;
            Writer.SetInt32(ItemList.Count);
            foreach (TDHelpPageLine Item in ItemList) if (!Item.Save(Main, Writer)) return false;
            return !Writer.HasError;
        }

        /// <summary>
        /// Writes the same count-then-lines layout as SaveReaderV2; Save picks this routine when
        /// Main.UseWriter is true.
        /// </summary>
        private bool SaveWriterV2(TDHelpMain Main, IOBinaryWriter Writer)
        {
            Writer.LastID = TDHelpMain.Error_Page;
            Writer.SetInt32(ItemList.Count);
            foreach (TDHelpPageLine Item in ItemList) if (!Item.Save(Main, Writer)) return false;
            return !Writer.HasError;
        }

        /// <summary>
        /// Reads the count written by the save routines, then loads that many lines into this
        /// instance's list. A negative count yields null and a count of 0 yields an empty page. If
        /// the second of three lines fails, the method returns null after adding only one line, and
        /// LoadV1 passes that null on, so the partly filled page is dropped.
        /// </summary>
        private TDHelpPage LoadReaderV1(TDHelpMain Main, IOBinaryReader Reader)
        {
            Reader.LastID = TDHelpMain.Error_Page;
            int ItemCount = Reader.GetInt32();
            if (ItemCount < 0) return null;
            for (int Index = 0; Index < ItemCount; Index++)
            {
                TDHelpPageLine Item = TDHelpPageLine.Load(Main, Reader);
                if (Item == null) return null;
                ItemList.Add(Item);
            }
            // Checked after the loop so an error flagged on the reader is still caught when every
            // line returned an object.
            if (Reader.HasError) return null;
            return this;
        }

        /// <summary>
        /// Same record walk as LoadReaderV1; LoadV1 picks it for version 2 when Main.UseWriter is
        /// false.
        /// </summary>
        private TDHelpPage LoadReaderV2(TDHelpMain Main, IOBinaryReader Reader)
        {
            Reader.LastID = TDHelpMain.Error_Page;
            int ItemCount = Reader.GetInt32();
            if (ItemCount < 0) return null;
            for (int Index = 0; Index < ItemCount; Index++)
            {
                TDHelpPageLine Item = TDHelpPageLine.Load(Main, Reader);
                if (Item == null) return null;
                ItemList.Add(Item);
            }
            if (Reader.HasError) return null;
            return this;
        }

        /// <summary>
        /// Same record walk as LoadReaderV1; LoadV1 picks it for version 1 when Main.UseWriter is
        /// true.
        /// </summary>
        private TDHelpPage LoadWriterV1(TDHelpMain Main, IOBinaryReader Reader)
        {
            Reader.LastID = TDHelpMain.Error_Page;
            int ItemCount = Reader.GetInt32();
            if (ItemCount < 0) return null;
            for (int Index = 0; Index < ItemCount; Index++)
            {
                TDHelpPageLine Item = TDHelpPageLine.Load(Main, Reader);
                if (Item == null) return null;
                ItemList.Add(Item);
            }
            if (Reader.HasError) return null;
            return this;
        }

        /// <summary>
        /// Same record walk as LoadReaderV1; LoadV1 picks it for version 2 when Main.UseWriter is
        /// true.
        /// </summary>
        private TDHelpPage LoadWriterV2(TDHelpMain Main, IOBinaryReader Reader)
        {
            Reader.LastID = TDHelpMain.Error_Page;
            int ItemCount = Reader.GetInt32();
            if (ItemCount < 0) return null;
            for (int Index = 0; Index < ItemCount; Index++)
            {
                TDHelpPageLine Item = TDHelpPageLine.Load(Main, Reader);
                if (Item == null) return null;
                ItemList.Add(Item);
            }
            if (Reader.HasError) return null;
            return this;
        }

        /// <summary>
        /// Every line adds into the one dictionary the caller passes in, so images from all lines
        /// of the page end up in a single collection.
        /// </summary>
        public void AddDisplayImage(bool UseDownload, Dictionary<byte[], List<TDHelpImage>> ImageDictionary)
        {
            if (ItemList.Count == 0) return;
            foreach (TDHelpPageLine PageLine in ItemList) PageLine.AddDisplayImage(UseDownload, ImageDictionary);
        }

        public void AddLoadImage(bool UseDownload, Dictionary<byte[], List<TDHelpImage>> ImageDictionary)
        {
            if (ItemList.Count == 0) return;
            foreach (TDHelpPageLine PageLine in ItemList) PageLine.AddLoadImage(UseDownload, ImageDictionary);
        }

        /// <summary>
        /// Appends to the caller's list and does not check for entries already there, so two calls
        /// with the same list add the same players twice.
        /// </summary>
        public void AddPlayerDownload(List<TDHelpPlayerItem> PlayerList)
        {
            if (ItemList.Count == 0) return;
            foreach (TDHelpPageLine PageLine in ItemList) PageLine.AddPlayerDownload(PlayerList);
        }

        public void AddPlayerData(Dictionary<byte[], List<TDHelpPlayerItem>> PlayerDictionary)
        {
            if (ItemList.Count == 0) return;
            foreach (TDHelpPageLine PageLine in ItemList) PageLine.AddPlayerData(PlayerDictionary);
        }

        public void AddItemImage(Dictionary<byte[], List<TDHelpPageItem>> ItemDictionary)
        {
            if (ItemList.Count == 0) return;
        }

        public void AddPageItemImage(Dictionary<byte[], List<TDHelpPageItem>> ItemDictionary)
        {
            if (ItemList.Count == 0) return;
        }

        /// <summary>
        /// Releases the items of each line but keeps the lines in ItemList; use the overload that
        /// takes a line to take a line out of the page.
        /// </summary>
        public void Remove()
        {
            if (ItemList.Count == 0) return;
            foreach (TDHelpPageLine PageLine in ItemList) PageLine.Remove();
        }

        /// <summary>
        /// Detaches the line first, then tells it to release its items. Item.Remove runs even when
        /// the line was not on this page, and a null Item throws at that call.
        /// </summary>
        public void Remove(TDHelpPageLine Item)
        {
            ItemList.Remove(Item);
            Item.Remove();
        }

        public void RemoveDisplayImage()
        {
            if (ItemList.Count == 0) return;
            foreach (TDHelpPageLine PageLine in ItemList) PageLine.RemoveDisplayImage();
        }

        /// <summary>
        /// Each line adds the new letter to its own per-language heights and passes it on to its
        /// items.
        /// </summary>
        public void MakeLanguage(string Letter, Dictionary<string, bool> LanguageDictionary)
        {
            if (ItemList.Count == 0) return;
            foreach (TDHelpPageLine PageLine in ItemList) PageLine.MakeLanguage(Letter, LanguageDictionary);
        }

        /// <summary>
        /// A null Letter is passed through unchanged; lines take it to mean dropping all of their
        /// per-language heights.
        /// </summary>
        public void RemoveLanguage(string Letter)
        {
            if (ItemList.Count == 0) return;
            foreach (TDHelpPageLine PageLine in ItemList) PageLine.RemoveLanguage(Letter);
        }

        /// <summary>
        /// Has no empty-list check; on an empty page the loop simply does nothing.
        /// </summary>
        public void MakeMemoryItem(TDHelpMemory MemoryItem)
        {
            foreach (TDHelpPageLine PageLine in ItemList) PageLine.MakeMemoryItem(MemoryItem);
        }

        /// <summary>
        /// Switches each line to the height stored for Letter. Lines without per-language heights
        /// keep their current Height.
        /// </summary>
        public void UpdateLanguage(string Letter)
        {
            if (ItemList.Count == 0) return;
            foreach (TDHelpPageLine PageLine in ItemList) PageLine.UpdateLanguage(Letter);
        }

        /// <summary>
        /// Scales line heights in place with truncation, so zooming out and back in need not
        /// restore them. For example, 15 at 0.5 becomes 7, and 7 at 2.0 becomes 14.
        /// </summary>
        public void UpdateDocument(double ZoomFactor)
        {
            if (ItemList.Count == 0) return;
            foreach (TDHelpPageLine PageLine in ItemList) PageLine.UpdateDocument(ZoomFactor);
        }

        /// <summary>
        /// The width is the largest scaled line width, and the height is the sum of each line's
        /// Height times ZoomFactor, truncated per line. Lines with widths 300 and 250 and heights
        /// 20 and 31 at zoom 1.5 give width 300 and height 30 + 46 = 76. An empty page gives a 0 by
        /// 0 size.
        /// </summary>
        public Size UpdateSize(double ZoomFactor)
        {
            if (ItemList.Count == 0) return new Size();
            int Width = 0;
            int Height = 0;
            foreach (TDHelpPageLine PageLine in ItemList)
            {
                // Must run before PageLine.Height is read below, because the line's UpdateSize
                // rewrites Height from its items.
                int TempWidth = PageLine.UpdateSize(ZoomFactor);
                if (Width < TempWidth) Width = TempWidth;
                Height += (int)(PageLine.Height * ZoomFactor);
            }
            return new Size(Width, Height);
        }

        /// <summary>
        /// Passes the document to each line, so lines can create per-language heights once the
        /// document has languages.
        /// </summary>
        public void UpdateMain(TDHelpMain Main)
        {
            if (ItemList.Count == 0) return;
            foreach (TDHelpPageLine PageLine in ItemList) PageLine.UpdateMain(Main);
        }

        /// <summary>
        /// Builds a new list on each call, in line order and then item order. Items with no image
        /// add nothing.
        /// </summary>
        public List<TDHelpImage> GetImageList()
        {
            List<TDHelpImage> ImageList = new List<TDHelpImage>();
            if (ItemList.Count == 0) return ImageList;
            foreach (TDHelpPageLine PageLine in ItemList) PageLine.AddImageItem(ImageList);
            return ImageList;
        }

        /// <summary>
        /// Collects the page items themselves, not their images, for those whose ImageMemory is
        /// set.
        /// </summary>
        public List<TDHelpPageItem> GetPageImageList()
        {
            List<TDHelpPageItem> PageList = new List<TDHelpPageItem>();
            if (ItemList.Count == 0) return PageList;
            foreach (TDHelpPageLine PageLine in ItemList) PageLine.AddPageImageItem(PageList);
            return PageList;
        }

        /// <summary>
        /// Searches for a content object by reference and returns at the first match. Image and
        /// Text items are checked against their variants or themselves. Player items are checked
        /// through the player's image and then the player item. Items of any other type are not
        /// examined.
        /// </summary>
        public bool FindItem(ITDHelpPageItem Item)
        {
            foreach (TDHelpPageLine PageLine in ItemList)
            {
                foreach (TDHelpPageItem PageItem in PageLine.ItemList)
                {
                    switch (PageItem.Item.Type)
                    {
                        case TDHelpPageType.Image:
                            TDHelpImage Image = (TDHelpImage)PageItem.Item;
                            // When variants exist, only the dictionary values are compared; the
                            // base object matches only if it is also one of those values.
                            if (Image.ItemDictionary != null)
                            {
                                foreach (TDHelpImage NewImage in Image.ItemDictionary.Values)
                                    if (NewImage == Item) return true;
                            }
                            else if (Image == Item) return true;
                            break;
                        case TDHelpPageType.Player:
                            TDHelpImage PlayerImage = ((TDHelpPlayer)PageItem.Item).Image;
                            // A player may have no image; in that case the search goes straight to
                            // the player item.
                            if (PlayerImage != null)
                            {
                                if (PlayerImage.ItemDictionary != null)
                                {
                                    foreach (TDHelpImage NewImage in PlayerImage.ItemDictionary.Values)
                                        if (NewImage == Item) return true;
                                }
                                else if (PlayerImage == Item) return true;
                            }
                            // The player item is read without a null check, so player entries must
                            // carry one.
                            TDHelpPlayerItem Player = ((TDHelpPlayer)PageItem.Item).Item;
                            if (Player.ItemDictionary != null)
                            {
                                foreach (TDHelpPlayerItem NewPlayer in Player.ItemDictionary.Values)
                                    if (NewPlayer == Item) return true;
                            }
                            else if (Player == Item) return true;
                            break;
                        case TDHelpPageType.Text:
                            TDHelpText Text = (TDHelpText)PageItem.Item;
                            if (Text.ItemDictionary != null)
                            {
                                foreach (TDHelpText NewText in Text.ItemDictionary.Values)
                                    if (NewText == Item) return true;
                            }
                            else if (Text == Item) return true;
                            break;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Applies the same variant rule at the page-item level: an item with an ItemDictionary is
        /// matched only through its values.
        /// </summary>
        public bool FindItem(TDHelpPageItem Item)
        {
            foreach (TDHelpPageLine PageLine in ItemList)
            {
                foreach (TDHelpPageItem PageItem in PageLine.ItemList)
                {
                    if (PageItem.ItemDictionary != null)
                    {
                        foreach (TDHelpPageItem NewItem in PageItem.ItemDictionary.Values)
                            if (NewItem == Item) return true;
                    }
                    else if (PageItem == Item) return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Compares ID strings by value, against top-level page items only; variants in
        /// ItemDictionary are not searched.
        /// </summary>
        public bool FindItem(string ID)
        {
            foreach (TDHelpPageLine PageLine in ItemList)
            {
                foreach (TDHelpPageItem PageItem in PageLine.ItemList) if (PageItem.ID == ID) return true;
            }
            return false;
        }

        /// <summary>
        /// Matches like FindItem with a content object but returns the page item that contains the
        /// match. A hit on a variant or on a player's image therefore yields the owning
        /// TDHelpPageItem. Returns null when nothing matches.
        /// </summary>
        public TDHelpPageItem GetPageItem(ITDHelpPageItem Item)
        {
            foreach (TDHelpPageLine PageLine in ItemList)
            {
                foreach (TDHelpPageItem PageItem in PageLine.ItemList)
                {
                    switch (PageItem.Item.Type)
                    {
                        case TDHelpPageType.Image:
                            TDHelpImage Image = (TDHelpImage)PageItem.Item;
                            if (Image.ItemDictionary != null)
                            {
                                foreach (TDHelpImage NewImage in Image.ItemDictionary.Values)
                                    if (NewImage == Item) return PageItem;
                            }
                            else if (Image == Item) return PageItem;
                            break;
                        case TDHelpPageType.Player:
                            TDHelpImage PlayerImage = ((TDHelpPlayer)PageItem.Item).Image;
                            if (PlayerImage != null)
                            {
                                if (PlayerImage.ItemDictionary != null)
                                {
                                    foreach (TDHelpImage NewImage in PlayerImage.ItemDictionary.Values)
                                        if (NewImage == Item) return PageItem;
                                }
                                else if (PlayerImage == Item) return PageItem;
                            }
                            TDHelpPlayerItem Player = ((TDHelpPlayer)PageItem.Item).Item;
                            if (Player.ItemDictionary != null)
                            {
                                foreach (TDHelpPlayerItem NewPlayer in Player.ItemDictionary.Values)
                                    if (NewPlayer == Item) return PageItem;
                            }
                            else if (Player == Item) return PageItem;
                            break;
                        case TDHelpPageType.Text:
                            TDHelpText Text = (TDHelpText)PageItem.Item;
                            if (Text.ItemDictionary != null)
                            {
                                foreach (TDHelpText NewText in Text.ItemDictionary.Values)
                                    if (NewText == Item) return PageItem;
                            }
                            else if (Text == Item) return PageItem;
                            break;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Returns the owning top-level page item when Item is one of its variants, or the item
        /// itself when it sits on a line directly. Returns null if it is not found.
        /// </summary>
        public TDHelpPageItem GetPageItem(TDHelpPageItem Item)
        {
            foreach (TDHelpPageLine PageLine in ItemList)
            {
                foreach (TDHelpPageItem PageItem in PageLine.ItemList)
                {
                    if (PageItem.ItemDictionary != null)
                    {
                        foreach (TDHelpPageItem NewItem in PageItem.ItemDictionary.Values)
                            if (NewItem == Item) return PageItem;
                    }
                    else if (PageItem == Item) return PageItem;
                }
            }
            return null;
        }

        /// <summary>
        /// Returns the first top-level item with an equal ID, or null; a later item with the same
        /// ID is never returned.
        /// </summary>
        public TDHelpPageItem GetPageItem(string ID)
        {
            foreach (TDHelpPageLine PageLine in ItemList)
            {
                foreach (TDHelpPageItem PageItem in PageLine.ItemList) if (PageItem.ID == ID) return PageItem;
            }
            return null;
        }

        /// <summary>
        /// Chooses only by Main.UseWriter; Main.Version is not consulted when saving, while LoadV1
        /// does choose by version.
        /// </summary>
        public bool Save(TDHelpMain Main, IOBinaryWriter Writer)
        {
            if (Main.UseWriter) return SaveWriterV2(Main, Writer);
            return SaveReaderV2(Main, Writer);
        }

        /// <summary>
        /// Creates a fresh page and fills it with the reader routine that matches Main.UseWriter
        /// and Main.Version. Versions other than 1 and 2 return null, as does any failure in the
        /// chosen routine, so the caller gets either a fully loaded page or null.
        /// </summary>
        public static TDHelpPage LoadV1(TDHelpMain Main, IOBinaryReader Reader)
        {
            TDHelpPage Page = new TDHelpPage();
            if (Main.UseWriter)
            {
                switch (Main.Version)
                {
                    case 1: return Page.LoadWriterV1(Main, Reader);
                    case 2: return Page.LoadWriterV2(Main, Reader);
                }
            }
            else
            {
                switch (Main.Version)
                {
                    case 1: return Page.LoadReaderV1(Main, Reader);
                    case 2: return Page.LoadReaderV2(Main, Reader);
                }
            }
            return null;
        }
    }
}
