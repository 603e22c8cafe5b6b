/*
 * Builds one lookup per memory list of a TDHelpMain, mapping each entry to a new empty item list
 * so later code can fill lists per key without first checking that the key exists. The constructor
 * reads the Main lists once, so entries added to them afterwards have no key here.
 */
using System.Collections.Generic;

namespace TDDrawUser
{
    public class TDHelpMemory
    {
        public Dictionary<TDHelpPlayerMemory, List<TDHelpPlayerItem>> PlayerMemoryDictionary;
        public Dictionary<TDHelpImageMemory, List<TDHelpImage>> FieldImageDictionary;
        public Dictionary<TDHelpImageMemory, List<TDHelpImage>> FieldImageOriginalDictionary;
        public Dictionary<TDHelpImageMemory, List<TDHelpPageItem>> PageImageDictionary;
        public Dictionary<TDHelpImageMemory, List<TDHelpDirectoryItem>> DirectoryImageDictionary;

        public TDHelpMemory(TDHelpMain Main)
        {
            this.PlayerMemoryDictionary = new Dictionary<TDHelpPlayerMemory, List<TDHelpPlayerItem>>();
            this.FieldImageDictionary = new Dictionary<TDHelpImageMemory, List<TDHelpImage>>();
            this.FieldImageOriginalDictionary = new Dictionary<TDHelpImageMemory, List<TDHelpImage>>();
            this.PageImageDictionary = new Dictionary<TDHelpImageMemory, List<TDHelpPageItem>>();
            this.DirectoryImageDictionary = new Dictionary<TDHelpImageMemory, List<TDHelpDirectoryItem>>();

            // Assigning through the indexer rather than Add means a repeated entry replaces its
            // earlier empty list instead of throwing; a null entry still throws.
            foreach (TDHelpPlayerMemory PlayerMemory in Main.PlayerMemoryList)
            {
                this.PlayerMemoryDictionary[PlayerMemory] = new List<TDHelpPlayerItem>();
            }

            foreach (TDHelpImageMemory FieldImage in Main.FieldImageList)
            {
                this.FieldImageDictionary[FieldImage] = new List<TDHelpImage>();
            }

            foreach (TDHelpImageMemory FieldImageOriginal in Main.FieldImageOriginalList)
            {
                this.FieldImageOriginalDictionary[FieldImageOriginal] = new List<TDHelpImage>();
            }

            // Download images share FieldImageDictionary with field images, so an entry found in
            // both lists ends up with a single empty list.
            foreach (TDHelpImageMemory FieldImage in Main.DownloadImageList)
            {
                this.FieldImageDictionary[FieldImage] = new List<TDHelpImage>();
            }

            foreach (TDHelpImageMemory PageImage in Main.PageImageList)
            {
                this.PageImageDictionary[PageImage] = new List<TDHelpPageItem>();
            }

            // Directory images get their own dictionary, whose lists hold directory items rather
            // than page items.
            foreach (TDHelpImageMemory PageImage in Main.DirectoryImageList)
            {
                this.DirectoryImageDictionary[PageImage] = new List<TDHelpDirectoryItem>();
            }
        }
    }
}
