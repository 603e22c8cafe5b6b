/*
 * Carries the outcome of one TDWatcherVolumeThread pass, with Start recording which phase produced
 * it. Install results report readiness and, when ready, the built root row. Watcher results are
 * always marked ready and carry the watcher's error.
 */
using IOSystem;

namespace TDDrawUser
{
    public class TDWatcherVolumeResult
    {
        public bool IsReady { get; set; }
        public IOWatcherError Error { get; set; }
        public TDFolderRow FolderItem { get; set; }
        public TDWatcherVolumeStart Start { get; set; }
        public TDWatcherVolumeResult()
        {
            this.Start = TDWatcherVolumeStart.Install;
        }
        public TDWatcherVolumeResult(IOWatcherError Error)
        {
            this.IsReady = true;
            this.Error = Error;
            this.Start = TDWatcherVolumeStart.Watcher;
        }
        public TDWatcherVolumeResult(bool IsReady, TDFolderRow FolderItem)
        {
            this.IsReady = IsReady;
            this.FolderItem = FolderItem;
            this.Start = TDWatcherVolumeStart.Install;
        }
    }
}
