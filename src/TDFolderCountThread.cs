/*
 * Totals folders, files, byte size and allocated size under a list of paths on a worker thread.
 * OnThreadWork walks each path through IODirectory.ValueMessage with one shared IOSystemMessage
 * built around this instance. Its directory and file after-callbacks stop the walk once the thread
 * stops running. Otherwise, at most once per update span, they report the totals of finished paths
 * plus the path in progress. The summed TDFolderCount then replaces the input list in
 * ThreadObject.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using IOSystem;

namespace TDDrawUser {

    /// <summary>
    ///     储存文件夹计算结果的类。<br />
    ///     1、存储器已分配计算的大小<br />
    ///     2、文件夹总计算<br />
    ///     3、文件总计算<br />
    ///     4、文件总大小<br />
    /// </summary>
    public class TDFolderCount {

        /// <summary>
        ///     文件夹个数。<br />
        /// </summary>
        public int DirectoryCount { get; set; }

        /// <summary>
        ///     文件总个数。<br />
        /// </summary>
        public int FileCount { get; set; }

        /// <summary>
        ///     文件大小。<br />
        /// </summary>
        public long FileSize { get; set; }

        /// <summary>
        ///     已分配大小。<br />
        /// </summary>
        public long CusterSize { get; set; }

        /// <summary>
        ///     初始化存储文件夹大小信息的初始值。<br />
        /// </summary>
        /// <param name="DirectoryCount">文件夹总数</param>
        /// <param name="FileCount">文件总数</param>
        /// <param name="FileSize">文件总合计大小</param>
        /// <param name="CusterSize">分配大小</param>
        public TDFolderCount(
            int DirectoryCount, int FileCount, long FileSize, long CusterSize
            ) {
            // Values are stored as given, with no checks; the thread builds a fresh instance for
            // each progress report and for the final result.
            this.DirectoryCount = DirectoryCount;
            this.FileCount = FileCount;
            this.FileSize = FileSize;
            this.CusterSize = CusterSize;
        }
    }

    /// <summary>
    ///     在子线程 计算已选择的大小。<br />
    /// </summary>
    public class TDFolderCountThread : TDThread, IIOSystemMessage {
        IOSystemMessage MyMessage;
        /// <summary>
        /// Measured in DateTime ticks of 100 nanoseconds, so 2000000 ticks puts at least 0.2
        /// seconds between two progress reports.
        /// </summary>
        long MyUpdateSpan;
        /// <summary>
        /// Tick after which the next progress report may go out; moved forward with each report.
        /// </summary>
        long MyUpdateTime;

        /// <summary>
        /// Totals of the paths already finished in this run.
        /// </summary>
        int MyDirCount;
        int MyFileCount;
        long MyFileSize;
        long MyClusterSize;

        /// <summary>
        ///     初始化成员<br />
        /// </summary>
        public TDFolderCountThread() {
            MyMessage = new IOSystemMessage(this);
            MyUpdateSpan = 2000000;
        }

        /// <summary>
        /// ThreadObject must be a List&lt;string&gt; of paths on entry. An empty list gives a
        /// result of all zeros.
        /// </summary>
        protected override void OnThreadWork() {
            // A null ThreadObject makes the foreach below throw, and any object that is not a
            // List<string> makes this cast throw.
            List<string> PathList = (List<string>)(ThreadObject);

            MyUpdateTime = DateTime.Now.Ticks + MyUpdateSpan;
            MyDirCount = 0;
            MyFileCount = 0;
            MyFileSize = 0;
            MyClusterSize = 0;

            foreach (string Path in PathList) {
                MyMessage.SetValue(true, true, true);
                // The cluster size is looked up for each path, so paths on different volumes each
                // use their own.
                IODirectory.ValueMessage(string.Empty, Path, IOVolume.GetBytesPerCluster(Path), MyMessage);

                // Added only after ValueMessage returns, which is why the callbacks add
                // MyMessage's values to these totals for their reports.
                MyDirCount += MyMessage.ValueDirectoryCount;
                MyFileCount += MyMessage.ValueFileCount;
                MyFileSize += MyMessage.ValueFileSize;
                MyClusterSize += MyMessage.ValueClusterSize;
            }

            // When the thread was stopped, ThreadObject keeps the input list and no result is
            // stored.
            if (StateRun) {
                // The allocated size is summed across paths, like the other totals.
                ThreadObject = new TDFolderCount(MyDirCount, MyFileCount, MyFileSize, MyClusterSize);
            }

            MyMessage.Clear();
        }

        public void IOMessageDirectoryAfter() {
            if (StateRun == false) {
                MyMessage.Break = true;
                return;
            }

            long NowTicks = DateTime.Now.Ticks;

            // For example, a report sent at tick T sets the next allowed report to T + 2000000,
            // and callbacks before then send nothing.
            if (NowTicks > MyUpdateTime) {
                MyUpdateTime = NowTicks + MyUpdateSpan;

                Update(new TDFolderCount(
                    MyMessage.ValueDirectoryCount + MyDirCount,
                    MyMessage.ValueFileCount + MyFileCount,
                    MyMessage.ValueFileSize + MyFileSize,
                    MyMessage.ValueClusterSize + MyClusterSize
                    ));
            }
        }

        public void IOMessageDirectoryBefore() {
        }

        public void IOMessageDirectoryError(IOSystemError Error) {
        }

        /// <summary>
        /// Same stop check and throttled report as IOMessageDirectoryAfter, so progress also
        /// updates between folders.
        /// </summary>
        public void IOMessageFileAfter() {
            //停止读取条件确认
            if (StateRun == false) {
                MyMessage.Break = true;
                return;
            }

            long NowTicks = DateTime.Now.Ticks;

            if (NowTicks > MyUpdateTime) {
                MyUpdateTime = NowTicks + MyUpdateSpan;

                Update(new TDFolderCount(
                    MyMessage.ValueDirectoryCount + MyDirCount,
                    MyMessage.ValueFileCount + MyFileCount,
                    MyMessage.ValueFileSize + MyFileSize,
                    MyMessage.ValueClusterSize + MyClusterSize
                    ));
            }
        }

        public void IOMessageFileBefore() {
        }

        public void IOMessageFileError(IOSystemError Error) {
        }

        public void IOMessageFileWorking(IOSystemWorking Type) {
        }
    }
}
