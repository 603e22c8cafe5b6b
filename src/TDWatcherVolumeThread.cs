/*
 * Runs the per-volume work on a TDThread in two phases, chosen by the TDWatcherVolumeStart passed
 * as ThreadObject. Install checks whether the volume is ready and, if it is, fills the shared
 * TDVolumeItem with type, format, read-only state and sizes, then builds the volume's root row.
 * Watcher runs a volume-wide IOWatcher and reports its error. Each phase replaces ThreadObject
 * with a TDWatcherVolumeResult, and change callbacks are forwarded to Update while the watcher
 * runs.
 */
using System;
using System.IO;
using IOSystem;

namespace TDDrawUser
{
    public class TDWatcherVolumeThread : TDThread, IIOWatcherMessage
    {
        uint MyTimeOut;
        bool MyChangedName;
        IOWatcher MyWatcher;
        IOSystemChangeFlags MyFlags;
        TDVolumeItem MyVolumeItem;
        int MyMaxCount;
        TDWatcherVolumeStart MyStart;
        string MyDataTipName;
        int MyDropHalfWidth;
        int MyDropdownWidth;
        int MyImageWidth;
        int MyEditWidth;
        int MyEndWidth;
        public TDWatcherVolumeStart Start { get { return this.MyStart; } }
        public TDVolumeItem VolumeItem { get { return MyVolumeItem; } }
        public TDWatcherVolumeThread(bool ChangedName, TDVolumeItem VolumeItem, IOSystemChangeFlags Flags, int MaxCount, uint TimeOut, string DataTipName)
        {
            // A zero timeout becomes uint.MaxValue, and MaxCount is clamped to at least 1.
            if (TimeOut == 0) TimeOut = uint.MaxValue;
            if (MaxCount < 1) MaxCount = 1;
            MyChangedName = ChangedName;
            MyVolumeItem = VolumeItem;
            MyWatcher = new IOWatcher(64 * 1024);
            MyFlags = Flags;
            MyTimeOut = TimeOut;
            MyMaxCount = MaxCount;
            MyDataTipName = DataTipName;
            // Cell widths are scaled once through TDGlobalSetting.ZoomInt32 and reused for every
            // row this thread builds.
            MyDropHalfWidth = TDGlobalSetting.ZoomInt32(6);
            MyDropdownWidth = TDGlobalSetting.ZoomInt32(12);
            MyImageWidth = TDGlobalSetting.ZoomInt32(30);
            MyEditWidth = TDGlobalSetting.ZoomInt32(12);
            MyEndWidth = TDGlobalSetting.ZoomInt32(5);
        }
        TDFolderRow MakeRow(string Path)
        {
            TDFolderRow Item = new TDFolderRow(Path);
            // The root constructor creates no DataList, so one must be assigned before the Add
            // calls below.
            Item.DataList = new System.Collections.Generic.List<TDDataItem>();
            Item.AddEmpty(MyDropHalfWidth);
            // Taking the difference keeps the first two spacers summing exactly to
            // MyDropdownWidth, even if zooming rounds the half width unevenly.
            Item.AddEmpty(MyDropdownWidth - MyDropHalfWidth);
            Item.AddEmpty(MyDropdownWidth * 2);
            Item.AddSelectableBorderLeftRowIndexButtonImageIndex((int)this.MyVolumeItem.Type, MyImageWidth);
            // The label is the volume name followed by the path's first character. For example,
            // the name "Data" on path "D:\" gives "Data (D:)".
            Item.AddSelectableBorderRightRowIndexButtonText(Item.Name + " (" + Path[0] + ":)");
            // The edit image cell is added only when renaming is enabled and the volume is
            // writable, so read-only volumes get one cell fewer.
            if (this.MyChangedName && !Item.IsReadOnly)
                Item.AddBorderNoLeftRowIndexButtonImageHoverIndex(11, this.MyEditWidth, this.MyDataTipName);
            Item.AddEmpty(MyEndWidth);
            return Item;
        }
        /// <summary>
        /// Writes straight into the shared TDVolumeItem from the worker thread.
        /// </summary>
        void InitVolume()
        {
            string Path = MyVolumeItem.Path;
            this.MyVolumeItem.Type = IOVolume.GetTypeFrom(Path);
            this.MyVolumeItem.Format = IOVolume.GetFormat(Path);
            this.MyVolumeItem.IsReadOnly = IOVolume.IsReadOnly(Path);
            long Size = 0;
            long FreeSize = 0;
            long FreeAvailableSize = 0;
            IOVolume.Sizes(Path, ref Size, ref FreeSize, ref FreeAvailableSize);
            this.MyVolumeItem.Size = Size;
            this.MyVolumeItem.FreeSize = FreeSize;
            this.MyVolumeItem.FreeAvailableSize = FreeAvailableSize;
        }
        protected override void OnThreadWork()
        {
            MyStart = (TDWatcherVolumeStart)ThreadObject;
            // Clearing ThreadObject first means an early return after a stop leaves null as the
            // result, rather than the start value.
            ThreadObject = null;
            switch (MyStart)
            {
                case TDWatcherVolumeStart.Install:
                    if (IOVolume.IsReady(MyVolumeItem.Path))
                    {
                        // Skips the volume reads if the thread was stopped while IsReady ran.
                        if (!StateRun) return;
                        InitVolume();
                        ThreadObject = new TDWatcherVolumeResult(true, MakeRow(MyVolumeItem.Path));
                    }
                    else ThreadObject = new TDWatcherVolumeResult();
                    break;
                case TDWatcherVolumeStart.Watcher:
                    IOWatcherError Error = MyWatcher.RunChangesVolume(true, MyVolumeItem.Path, MyFlags, this, MyMaxCount, MyTimeOut);
                    if (!StateRun) return;
                    ThreadObject = new TDWatcherVolumeResult(Error);
                    break;
            }
        }
        /// <summary>
        /// In the Watcher phase, the exit flag is set around StopWait and cleared afterwards, and
        /// MyStart falls back to Install. Any other phase is stopped with a plain Stop.
        /// </summary>
        public void ExitStop()
        {
            if (!StateRun) return;
            if (MyStart == TDWatcherVolumeStart.Watcher)
            {
                MyWatcher.ExitSet();
                StopWait();
                MyWatcher.ExitReset();
                MyStart = TDWatcherVolumeStart.Install;
            }
            else Stop();
        }
        /// <summary>
        /// Drops the volume item reference after closing, so VolumeItem returns null from then on.
        /// </summary>
        public void ExitClose()
        {
            MyWatcher.ExitSet();
            Close();
            MyVolumeItem = null;
        }

        public void IOWatcherMessageChanged(object Object)
        {
            Update(Object);
        }
        /// <summary>
        /// Count notifications are ignored here, unlike in TDWatcherThread, which forwards them to
        /// Update.
        /// </summary>
        public void IOWatcherMessageNotify(int Count)
        {
        }
    }
}
