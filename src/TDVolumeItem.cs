/*
 * Holds the state for one volume: its size, format, type and read-only flag, its root folder row,
 * and its watcher and folder threads. FolderList is a queue of folder rows waiting for the folder
 * thread. The Run methods start the head of the queue only when the thread is idle.
 * RunNextFolderThread drops the finished head and starts the next, so rows are processed one at a
 * time in queue order.
 */
using IOSystem;
using System.Collections.Generic;

namespace TDDrawUser
{
    public class TDVolumeItem
    {
        public bool IsReadOnly { get; set; }
        public string Path { get; set; }
        public string FolderPath { get; set; }
        public TDFolderRow FolderItem { get; set; }
        public TDWatcherVolumeThread WatcherThread { get; set; }
        public TDFolderThread FolderThread { get; set; }
        public Dictionary<string, TDFolderRow> FolderDictionary { get; set; }
        public List<TDFolderRow> FolderList { get; set; }
        public Dictionary<string, object> ExpandedDictionary { get; set; }
        public IODeviceNotification DeviceNotify { get; set; }
        public long Size { get; set; }
        public long FreeSize { get; set; }
        public long FreeAvailableSize { get; set; }
        public string Format { get; set; }
        public IOSystemVolumeType Type { get; set; }
        /// <summary>
        /// The thread properties and ExpandedDictionary stay null here, so FolderThread must be
        /// assigned before any Run or Stop method is called.
        /// </summary>
        public TDVolumeItem(string Path)
        {
            this.Path = Path;
            this.FolderList = new List<TDFolderRow>();
            this.FolderDictionary = new Dictionary<string, TDFolderRow>();
        }
        public void RunFolderThread()
        {
            if (this.FolderThread.StateRun) return;
            if (this.FolderList.Count == 0) return;
            this.FolderThread.Run(this.FolderList[0]);
        }
        /// <summary>
        /// Enqueues first, so a busy thread leaves the row waiting. When the thread is idle, the
        /// head is run, and that may be an earlier row rather than Item.
        /// </summary>
        public void RunFolderThread(TDFolderRow Item)
        {
            this.FolderList.Add(Item);
            if (this.FolderThread.StateRun) return;
            this.FolderThread.Run(this.FolderList[0]);
        }
        public void RunNextFolderThread()
        {
            if (this.FolderList.Count == 0) return;
            this.FolderList.RemoveAt(0);
            // ExpandedDictionary is cleared only after the last queued row has been removed.
            if (this.FolderList.Count == 0)
                this.ExpandedDictionary = null;
            else this.FolderThread.Run(this.FolderList[0]);
        }
        public void StopFolderThread()
        {
            this.FolderThread.Stop();
        }
        public void StopClearFolderThread()
        {
            this.FolderThread.Stop();
            this.FolderList.Clear();
        }
        public void StopWaitClearFolderThread()
        {
            this.FolderThread.StopWait();
            this.FolderList.Clear();
        }
    }
}
