/*
 * Wraps a media player item and an optional cover image as one page element, forwarding every
 * page-item call to the item and, when a cover exists, to the cover as well. Item must be set
 * before any of these calls, since it is used without a null check, while Image may stay null.
 * Save writes a presence flag, then the cover, then the item, and Load reads them back in that
 * same order.
 */
using System;
using System.Collections.Generic;
using IOSystem;

namespace TDDrawUser
{
    /// <summary>
    /// Page element that plays media: Item holds the media and its field, Image is an optional
    /// cover shown while the player is not running.
    /// </summary>
    [Serializable]
    public class TDHelpPlayer : ITDHelpPageItem
    {
        public TDHelpImage Image;
        public TDHelpPlayerItem Item;

        //
        // ITDHelpPageItem
        //

        public TDHelpPageType Type
        {
            get { return TDHelpPageType.Player; }
        }

        public bool UseLanguage
        {
            // The player counts as language-dependent if either its media or its cover has
            // language variants.
            get { return Item.UseLanguage || (Image != null && Image.UseLanguage); }
        }

        public bool UseFullscreen
        {
            get { return Item.UseFullscreen; }
        }

        /// <summary>
        /// The field size is the player item's; a cover image is drawn into the same field.
        /// </summary>
        public int ItemWidth
        {
            get { return Item.Width; }
        }

        public int ItemHeight
        {
            get { return Item.Height; }
        }

        public TDHelpPlayer()
        { }

        public void Remove()
        {
            // Releases the media references of the item and its language variants, so TDHelpMain
            // can drop entries that fall to zero.
            Item.Remove();
            if (Image != null) Image.Remove();
        }

        public void MakeLanguage(string Letter, Dictionary<string, bool> LanguageDictionary)
        {
            Item.MakeLanguage(Letter, LanguageDictionary);
            if (Image != null) Image.MakeLanguage(Letter, LanguageDictionary);
        }

        public void RemoveLanguage(string Letter)
        {
            Item.RemoveLanguage(Letter);
            if (Image != null) Image.RemoveLanguage(Letter);
        }

        public void UpdateLanguage(string Letter)
        {
            Item.UpdateLanguage(Letter);
            if (Image != null) Image.UpdateLanguage(Letter);
        }

        public void MakeMemoryItem(TDHelpMemory MemoryItem)
        {
            Item.MakeMemoryItem(MemoryItem);
            if (Image != null) Image.MakeMemoryItem(MemoryItem);
        }

        /// <summary>
        /// The player keeps the size it was given.
        /// </summary>
        public void UpdateSize(int Width, int Height)
        { }

        public void UpdateMain(TDHelpMain Main)
        {
            Item.UpdateMain(Main);
            if (Image != null) Image.UpdateMain(Main);
        }

        public void UpdateDocument(double ZoomFactor)
        {
            Item.UpdateDocument(ZoomFactor);
            if (Image != null) Image.UpdateDocument(ZoomFactor);
        }

        //
        // Save and Load: whether a cover exists, the cover, then the player item
        //

        public bool Save(TDHelpMain Main, IOBinaryWriter Writer)
        {
            Writer.LastID = TDHelpMain.Error_Player;
            // The flag comes first so Load knows whether a cover image follows before reading the
            // item.
            Writer.SetBoolean(Image != null);

            // The cover must be written before the item, because Load reads it first; swapping the
            // order would misread the stream.
            if (Image != null && !Image.Save(Main, Writer))
                return false;
            if (!Item.Save(Main, Writer))
                return false;

            return !Writer.HasError;
        }

        public static TDHelpPlayer Load(TDHelpMain Main, IOBinaryReader Reader)
        {
            Reader.LastID = TDHelpMain.Error_Player;

            TDHelpPlayer Player = new TDHelpPlayer();
            bool UseImage = Reader.GetBoolean();
            // The flag is checked for a read error before it decides whether an image is read.
            if (Reader.HasError)
                return null;

            if (UseImage)
            {
                Player.Image = TDHelpImage.Load(Main, Reader, null);
                if (Player.Image == null)
                    return null;
            }

            // Parent is null, so the item also reads its language variants after its own data, and
            // each loaded item adds a reference to its media memory.
            Player.Item = TDHelpPlayerItem.Load(Main, Reader, null);
            if (Player.Item == null)
                return null;

            return Player;
        }
    }
}
