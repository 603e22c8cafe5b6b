/*
 * A page line holds a row of page items and a line height, with an optional height per language
 * letter in HeightDictionary. Saving writes either the single height or one height per entry of
 * Main.LanguageLetterList in that list's order, then the item count and each item. Loading reads
 * the same layout back. The language methods keep HeightDictionary in step with the document's
 * languages, and UpdateLanguage copies the chosen language's height into Height. UpdateSize
 * recomputes Height from the items before summing their scaled widths, and several other methods
 * loop over the items.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using IOSystem;

namespace TDDrawUser
{
    [Serializable]public class TDHelpPageLine
	{
		public const int MaxHeight = 200000;
		public const int MaxItemCount = 1000;

		/// <summary>
		/// Height in effect for the current language and zoom; when per-language heights exist,
		/// UpdateLanguage overwrites it.
		/// </summary>
		public int Height;
		public List<TDHelpPageItem> ItemList;
		/// <summary>
		/// Per-language heights keyed by language letter, null until a language is added. When the
		/// document has languages, saving writes these instead of Height.
		/// </summary>
		public Dictionary<string, int> HeightDictionary;

		public TDHelpPageLine()
		{
			ItemList = new List<TDHelpPageItem>();
		}

		private void AddDisplayImage(bool UseDownload, TDHelpImage Image, Dictionary<byte[], List<TDHelpImage>> ImageDictionary)
		{
		}

		private void AddLoadImage(bool UseDownload, TDHelpImage Image, Dictionary<byte[], List<TDHelpImage>> ImageDictionary)
		{
		}

        /// <summary>
        /// With languages, writes one height per letter in Main.LanguageLetterList order. A letter
        /// missing from HeightDictionary throws KeyNotFoundException, and a null HeightDictionary
        /// throws, so MakeLanguage or UpdateMain must have filled it first.
        /// </summary>
        private bool SaveV1(TDHelpMain Main, IOBinaryWriter Writer)
        {
            // Error code for a line, set before any field is written; the page uses Error_Page for
            // its own record.
            Writer.LastID = TDHelpMain.Error_PageLine;
            if (Main.LanguageLetterList == null) Writer.SetInt32(Height);
            else foreach (string Letter in Main.LanguageLetterList) Writer.SetInt32(HeightDictionary[Letter]);
            Writer.SetInt32(ItemList.Count);
            foreach (TDHelpPageItem Item in ItemList) if (!Item.Save(Main, Writer)) return false;
            return !Writer.HasError;
        }

        /// <summary>
        /// Same layout as SaveV1; Save picks it when Main.UseWriter is false.
        /// </summary>
        private bool SaveReaderV2(TDHelpMain Main, IOBinaryWriter Writer)
        {
            Writer.LastID = TDHelpMain.Error_PageLine;
            if (Main.LanguageLetterList == null) Writer.SetInt32(Height);
            else foreach (string Letter in Main.LanguageLetterList) Writer.SetInt32(HeightDictionary[Letter]);
            Writer.SetInt32(ItemList.Count);
            foreach (TDHelpPageItem Item in ItemList) if (!Item.Save(Main, Writer)) return false;
            return !Writer.HasError;
        }

        /// <summary>
        /// Same layout as SaveV1; Save picks it when Main.UseWriter is true.
        /// </summary>
        private bool SaveWriterV2(TDHelpMain Main, IOBinaryWriter Writer)
        {
            Writer.LastID = TDHelpMain.Error_PageLine;
            if (Main.LanguageLetterList == null) Writer.SetInt32(Height);
            else foreach (string Letter in Main.LanguageLetterList) Writer.SetInt32(HeightDictionary[Letter]);
            Writer.SetInt32(ItemList.Count);
            foreach (TDHelpPageItem Item in ItemList) if (!Item.Save(Main, Writer)) return false;
            return !Writer.HasError;
        }

        /// <summary>
        /// Must read with the same LanguageLetterList used when the record was written, because
        /// that list sets how many integers are read before the item count. With letters "a" and
        /// "b", two heights come first. A negative count, a null item or a reader error yields
        /// null.
        /// </summary>
        private TDHelpPageLine LoadReaderV1(TDHelpMain Main, IOBinaryReader Reader)
        {
            Reader.LastID = TDHelpMain.Error_PageLine;
            if (Main.LanguageLetterList == null) Height = Reader.GetInt32();
            else
            {
                // Height stays 0 on a newly loaded line with languages until UpdateLanguage picks
                // one.
                HeightDictionary = new Dictionary<string, int>();
                foreach (string Letter in Main.LanguageLetterList) HeightDictionary[Letter] = Reader.GetInt32();
            }
            int ItemCount = Reader.GetInt32();
            if (ItemCount < 0) return null;
            for (int Index = 0; Index < ItemCount; Index++)
            {
                TDHelpPageItem Item = TDHelpPageItem.Load(Main, Reader, null);
                if (Item == null) return null;
                ItemList.Add(Item);
            }
            if (Reader.HasError) return null;
            return this;
        }

        /// <summary>
        /// Same walk as LoadReaderV1, chosen for version 2 when Main.UseWriter is false.
        /// </summary>
        private TDHelpPageLine LoadReaderV2(TDHelpMain Main, IOBinaryReader Reader)
        {
            Reader.LastID = TDHelpMain.Error_PageLine;
            if (Main.LanguageLetterList == null) Height = Reader.GetInt32();
            else
            {
                HeightDictionary = new Dictionary<string, int>();
                foreach (string Letter in Main.LanguageLetterList) HeightDictionary[Letter] = Reader.GetInt32();
            }
            int ItemCount = Reader.GetInt32();
            if (ItemCount < 0) return null;
            for (int Index = 0; Index < ItemCount; Index++)
            {
                TDHelpPageItem Item = TDHelpPageItem.Load(Main, Reader, null);
                if (Item == null) return null;
                ItemList.Add(Item);
            }
            if (Reader.HasError) return null;
            return this;
        }

        /// <summary>
        /// Same walk as LoadReaderV1, chosen for version 1 when Main.UseWriter is true.
        /// </summary>
        private TDHelpPageLine LoadWriterV1(TDHelpMain Main, IOBinaryReader Reader)
        {
            Reader.LastID = TDHelpMain.Error_PageLine;
            if (Main.LanguageLetterList == null) Height = Reader.GetInt32();
            else
            {
                HeightDictionary = new Dictionary<string, int>();
                foreach (string Letter in Main.LanguageLetterList) HeightDictionary[Letter] = Reader.GetInt32();
            }
            int ItemCount = Reader.GetInt32();
            if (ItemCount < 0) return null;
            for (int Index = 0; Index < ItemCount; Index++)
            {
                TDHelpPageItem Item = TDHelpPageItem.Load(Main, Reader, null);
                if (Item == null) return null;
                ItemList.Add(Item);
            }
            if (Reader.HasError) return null;
            return this;
        }

        /// <summary>
        /// Same walk as LoadReaderV1, chosen for version 2 when Main.UseWriter is true.
        /// </summary>
        private TDHelpPageLine LoadWriterV2(TDHelpMain Main, IOBinaryReader Reader)
        {
            Reader.LastID = TDHelpMain.Error_PageLine;
            if (Main.LanguageLetterList == null) Height = Reader.GetInt32();
            else
            {
                HeightDictionary = new Dictionary<string, int>();
                foreach (string Letter in Main.LanguageLetterList) HeightDictionary[Letter] = Reader.GetInt32();
            }
            int ItemCount = Reader.GetInt32();
            if (ItemCount < 0) return null;
            for (int Index = 0; Index < ItemCount; Index++)
            {
                TDHelpPageItem Item = TDHelpPageItem.Load(Main, Reader, null);
                if (Item == null) return null;
                ItemList.Add(Item);
            }
            if (Reader.HasError) return null;
            return this;
        }

		/// <summary>
		/// Passes each item's image to the private overload; items without an image pass null.
		/// </summary>
		public void AddDisplayImage(bool UseDownload, Dictionary<byte[], List<TDHelpImage>> ImageDictionary)
		{
			if (ItemList.Count == 0) return;
			foreach (TDHelpPageItem PageItem in ItemList)
			{
				AddDisplayImage(UseDownload, PageItem.GetImageItem(), ImageDictionary);
			}
		}

		public void AddLoadImage(bool UseDownload, Dictionary<byte[], List<TDHelpImage>> ImageDictionary)
		{
			if (ItemList.Count == 0) return;
			foreach (TDHelpPageItem PageItem in ItemList)
			{
                AddLoadImage(UseDownload, PageItem.GetImageItem(), ImageDictionary);
			}
		}

		/// <summary>
		/// Only Player items are considered. A player with variants adds each variant whose
		/// UseDownload is set; otherwise the player is added if its own UseDownload is set. Results
		/// are appended without a check for duplicates.
		/// </summary>
		public void AddPlayerDownload(List<TDHelpPlayerItem> PlayerList)
		{
			if (ItemList.Count == 0) return;
			foreach (TDHelpPageItem PageItem in ItemList)
			{
				switch (PageItem.Item.Type)
				{
					case TDHelpPageType.Player:
						TDHelpPlayerItem Player = ((TDHelpPlayer)PageItem.Item).Item;
						if (Player.ItemDictionary != null)
						{
							foreach (TDHelpPlayerItem Item in Player.ItemDictionary.Values) if (Item.UseDownload) PlayerList.Add(Item);
						}
						else if (Player.UseDownload) PlayerList.Add(Player);
						break;
				}
			}
		}

		public void AddPlayerData(Dictionary<byte[], List<TDHelpPlayerItem>> PlayerDictionary)
		{
			if (ItemList.Count == 0) return;
		}

        /// <summary>
        /// Skips items whose GetImageItem returns null.
        /// </summary>
        public void AddImageItem(List<TDHelpImage> ImageList)
        {
            if (ItemList.Count == 0) return;
            foreach (TDHelpPageItem Item in ItemList)
            {
                TDHelpImage Image = Item.GetImageItem();
                if (Image != null) ImageList.Add(Image);
            }
        }

        /// <summary>
        /// Adds the page items themselves, for those whose ImageMemory is set.
        /// </summary>
        public void AddPageImageItem(List<TDHelpPageItem> PageList)
        {
            if (ItemList.Count == 0) return;
            foreach (TDHelpPageItem Item in ItemList) if (Item.ImageMemory != null) PageList.Add(Item);
        }

		public void Remove()
		{
			if (ItemList.Count == 0) return;
			foreach (TDHelpPageItem PageItem in ItemList) PageItem.Remove();
		}

		public void RemoveDisplayImage()
		{
			if (ItemList.Count == 0) return;
			foreach (TDHelpPageItem PageItem in ItemList) PageItem.RemoveDisplayImage();
		}

        /// <summary>
        /// If per-language heights already exist, only Letter is added, set to the current Height
        /// and overwriting any value it had. Otherwise the dictionary is created with every key of
        /// LanguageDictionary set to Height, and Letter is stored only if it is one of those keys.
        /// Height 40 with languages en and fr gives en=40 and fr=40. Heights change even when the
        /// line has no items.
        /// </summary>
        public void MakeLanguage(string Letter, Dictionary<string, bool> LanguageDictionary)
		{
			if (HeightDictionary != null) HeightDictionary[Letter] = Height;
			else
			{
				HeightDictionary = new Dictionary<string, int>();
                foreach (string Key in LanguageDictionary.Keys) HeightDictionary[Key] = Height;
			}
			if (ItemList.Count == 0) return;
            foreach (TDHelpPageItem PageItem in ItemList) PageItem.MakeLanguage(Letter, LanguageDictionary);
		}

		/// <summary>
		/// A null Letter drops all per-language heights. Removing the last remaining letter also
		/// sets the dictionary back to null, so the line returns to its single Height.
		/// </summary>
		public void RemoveLanguage(string Letter)
		{
			if (HeightDictionary != null)
			{
				if (Letter == null) HeightDictionary = null;
				else
				{
					HeightDictionary.Remove(Letter);
					if (HeightDictionary.Count == 0) HeightDictionary = null;
				}
			}
			if (ItemList.Count == 0) return;
			foreach (TDHelpPageItem PageItem in ItemList) PageItem.RemoveLanguage(Letter);
		}

		public void MakeMemoryItem(TDHelpMemory MemoryItem)
		{
			foreach (TDHelpPageItem PageItem in ItemList) PageItem.MakeMemoryItem(MemoryItem);
		}

		/// <summary>
		/// The indexer throws KeyNotFoundException if Letter has no stored height, so the letter
		/// must first have been added through MakeLanguage or UpdateMain.
		/// </summary>
		public void UpdateLanguage(string Letter)
		{
			if (HeightDictionary != null) Height = HeightDictionary[Letter];
			if (ItemList.Count == 0) return;
			foreach (TDHelpPageItem PageItem in ItemList) PageItem.UpdateLanguage(Letter);
		}

		/// <summary>
		/// Scales Height and each per-language height by ZoomFactor, truncating, so 45 at 0.5
		/// becomes 22. A line without items is left unscaled.
		/// </summary>
		public void UpdateDocument(double ZoomFactor)
		{
			if (ItemList.Count == 0) return;
			Height = (int)(Height * ZoomFactor);
			if (HeightDictionary != null)
			{
				// This local shadows the field; this.HeightDictionary in the loop still refers to
				// the old values being scaled, and the field is replaced whole afterward.
				Dictionary<string, int> HeightDictionary = new Dictionary<string, int>();
				foreach (KeyValuePair<string, int> Item in this.HeightDictionary) HeightDictionary[Item.Key] = (int)(Item.Value * ZoomFactor);
				this.HeightDictionary = HeightDictionary;
			}
			foreach (TDHelpPageItem PageItem in ItemList) PageItem.UpdateDocument(ZoomFactor);
		}

		/// <summary>
		/// Passes Height through each item's UpdateHeight in turn, so the final Height is what the
		/// last item returns given the previous result. Each item's width for that final height is
		/// then scaled by ZoomFactor, truncated per item, and summed. Height itself is left
		/// unscaled here; the page scales it when adding up. An empty line returns 0 and keeps its
		/// Height.
		/// </summary>
		public int UpdateSize(double ZoomFactor)
		{
			if (ItemList.Count == 0) return 0;
			int Width = 0;
			foreach (TDHelpPageItem PageItem in ItemList) Height = PageItem.UpdateHeight(Height);
			foreach (TDHelpPageItem PageItem in ItemList) Width += (int)(PageItem.UpdateWidth(Height) * ZoomFactor);
			return Width;
		}

		/// <summary>
		/// Creates per-language heights from Main.LanguageDictionary only when the line has none
		/// and the document has at least one language; existing heights are kept.
		/// Main.LanguageDictionary must not be null.
		/// </summary>
		public void UpdateMain(TDHelpMain Main)
		{
			if ((HeightDictionary == null) && (Main.LanguageDictionary.Count > 0))
			{
				HeightDictionary = new Dictionary<string, int>();
				foreach (string Key in Main.LanguageDictionary.Keys) HeightDictionary[Key] = Height;
			}
			if (ItemList.Count == 0) return;
			foreach (TDHelpPageItem PageItem in ItemList) PageItem.UpdateMain(Main);
		}

        /// <summary>
        /// Chooses only by Main.UseWriter; Main.Version is not consulted when saving.
        /// </summary>
        public bool Save(TDHelpMain Main, IOBinaryWriter Writer)
        {
            if (Main.UseWriter) return SaveWriterV2(Main, Writer);
            return SaveReaderV2(Main, Writer);
        }

        /// <summary>
        /// Fills a fresh line with the routine for Main.UseWriter and Main.Version. Unknown
        /// versions and failed reads give null, which makes the page loaders stop and return null
        /// too.
        /// </summary>
        public static TDHelpPageLine Load(TDHelpMain Main, IOBinaryReader Reader)
        {
            TDHelpPageLine PageLine = new TDHelpPageLine();
            if (Main.UseWriter)
            {
                switch (Main.Version)
                {
                    case 1: return PageLine.LoadWriterV1(Main, Reader);
                    case 2: return PageLine.LoadWriterV2(Main, Reader);
                }
            }
            else
            {
                switch (Main.Version)
                {
                    case 1: return PageLine.LoadReaderV1(Main, Reader);
                    case 2: return PageLine.LoadReaderV2(Main, Reader);
                }   
            }
            return null;
        }
	}
}
