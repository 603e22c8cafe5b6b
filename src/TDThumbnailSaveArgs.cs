/*
 * Holds the options for a save operation: split size, backup choice and text, default name and
 * type, target path, and a list of output formats with a selected index. Formats should be added
 * with AddFormat before calling Install, because Install checks the requested index against the
 * list's current count. Update packs the selected format index, a file size and a split minimum
 * into a TDThumbnailSaveUpdate, hands it to every subscribed handler, and returns it so the caller
 * can read back whatever the handlers changed.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace TDDrawUser
{
    public class TDThumbnailSaveArgs
    {
        public bool UseSplitSize;
        public bool UseBackup;
        public bool SplitSelect, BackupSelect;
        public long SplitSize;
        /// <summary>
        /// Scales SplitSize by 1024; for example, a SplitSize of 5 yields 5120.
        /// </summary>
        public long SplitSizeLong
        {
            get
            {
                return SplitSize * 1024;
            }
        }
        public string BackupText;
        public string DefaultName;
        public TDThumbnailSaveDefault DefaultType;
        public string FilePath;

        public int FormatIndex;
        public List<TDRowItem> FormatList;

        public TDThumbnailSaveArgs()
        {
            FormatList = new List<TDRowItem>();
        }
        /// <summary>
        /// The parameters shadow the fields of the same name, so `this.` is needed on each
        /// assignment. UseSplitSize and SplitSize are left unchanged here.
        /// </summary>
        public void Install(bool SplitSelect, bool UseBackup, bool BackupSelect, string BackupText, TDThumbnailSaveDefault DefaultType,string DefaultName, int FormatIndex,string FilePath)
        {            
            this.SplitSelect = SplitSelect;
            this.UseBackup = UseBackup;
            this.BackupSelect = BackupSelect;
            this.BackupText = BackupText;
            this.DefaultType = DefaultType;
            this.DefaultName = DefaultName;
            this.FilePath = FilePath;


            // Only an index at or above the count is reset to 0; for example, index 3 with three
            // formats becomes 0, and with an empty list any non-negative index becomes 0.
            if (FormatIndex >= FormatList.Count)
            {
                this.FormatIndex = 0;
            }
            else
            {
                this.FormatIndex = FormatIndex;
            }
        }
        /// <summary>
        /// Silently ignores null or empty arguments. The extension is trimmed and lowercased, so "
        /// .PNG " is stored as ".png", and it is also the row's key. Columns are added in the order
        /// name, extension, description.
        /// </summary>
        public void AddFormat(string Name, string Extention, string Description)
        {
            if (Name == null || Extention == null || Description == null)
            {
                return;
            }
            if (Name == string.Empty || Extention == string.Empty|| Description == string.Empty)
            {
                return;
            }
            Extention = Extention.Trim().ToLower();
            if (Extention == ".")
            {
                return;
            }
            TDRowItem Item = new TDRowItem(Extention);
            Item.AddRowSelectableText(Name);
            Item.AddRowSelectableText(Extention);
            Item.AddRowSelectableText(Description);
            FormatList.Add(Item);
        }
        public delegate void UpdateHandle(TDThumbnailSaveUpdate Args);
        UpdateHandle updateHandler;
        public event UpdateHandle UpdateEvent
        {
            add
            {
                // Lock-free subscribe: retries the compare-exchange until no other thread has
                // replaced the handler between the read and the swap.
                UpdateHandle expected;
                UpdateHandle current = updateHandler;

                do
                {
                    expected = current;
                    current = System.Threading.Interlocked.CompareExchange(ref updateHandler, (UpdateHandle)Delegate.Combine(expected, value), expected);
                } while (current != expected);
            }
            remove
            {
                UpdateHandle expected;
                UpdateHandle current = updateHandler;
                do
                {
                    expected = current;
                    current = System.Threading.Interlocked.CompareExchange(ref updateHandler, (UpdateHandle)Delegate.Remove(expected, value), expected);
                } while (current != expected);
            }
        }
        public TDThumbnailSaveUpdate Update(TDThumbnailSaveUpdateType Type, long FileSize, long SplitMinSize)
        {
            // With no subscribers, returns a blank update whose FormatIndex is 0 and whose flags
            // are false.
            if (updateHandler == null)
            {
                return new TDThumbnailSaveUpdate();
            }
            TDThumbnailSaveUpdate Args = new TDThumbnailSaveUpdate(Type, FormatIndex, FileSize, SplitMinSize);
            updateHandler(Args);

            return Args;
        }
    }
    public class TDThumbnailSaveUpdate
    {
        public TDThumbnailSaveUpdateType Type;
        public int FormatIndex;

        /// <summary>
        /// Neither constructor sets these flags, so they stay false unless a handler or caller
        /// assigns them.
        /// </summary>
        public bool UseFileSize;
        public long FileSize;

        public bool UseFileSizeRefresh;
        public bool UseSplitSize;
        public long SplitMinSize;

        public TDThumbnailSaveUpdate()
        {

        }
        public TDThumbnailSaveUpdate(TDThumbnailSaveUpdateType Type, int FormatIndex, long FileSize, long SplitMinSize)
        {
            this.Type = Type;
            this.FormatIndex = FormatIndex;
            this.FileSize = FileSize;
            this.SplitMinSize = SplitMinSize;
        }
    }
}
