/*
 * Runs a directory watcher on a TDThread. The directory path arrives as ThreadObject, the
 * configured TDWatcherType selects which IOWatcher run method to call, and that method's return
 * value replaces ThreadObject as the thread's result. While the watcher runs, it calls back
 * through IIOWatcherMessage, and both callbacks pass their value on to Update.
 */
using System;
using IOSystem;

namespace TDDrawUser
{
    public class TDWatcherThread : TDThread, IIOWatcherMessage
    {
        bool MyUseSubDirectory;
        bool MyUseUpdateTimeOut;
        uint MyTimeOut;
        IOWatcher MyWatcher;
        IOSystemChangeFlags MyFlags;
        TDWatcherType MyType;
        string MyDirectoryPath;
        public string DirectoryPath { get { return MyDirectoryPath; } }
        public TDWatcherThread(bool UseSubDirectory, bool UseUpdateTimeOut, TDWatcherType Type, IOSystemChangeFlags Flags, uint TimeOut)
        {
            // A zero timeout is replaced by uint.MaxValue, the largest value the field can hold.
            if (TimeOut == 0) TimeOut = uint.MaxValue;
            MyWatcher = new IOWatcher(64 * 1024);
            MyUseSubDirectory = UseSubDirectory;
            MyUseUpdateTimeOut = UseUpdateTimeOut;
            MyFlags = Flags;
            MyType = Type;
            MyTimeOut = TimeOut;
        }
        protected override void OnThreadWork()
        {
            // ThreadObject must be a string here or the cast throws. A type with no matching case
            // leaves the path in ThreadObject as the result.
            MyDirectoryPath = (string)ThreadObject;
            switch (MyType)
            {
                case TDWatcherType.ChangesNewName:
                    ThreadObject = MyWatcher.RunChangesNewName(MyUseSubDirectory, MyUseUpdateTimeOut, MyDirectoryPath, MyFlags, this, MyTimeOut); break;
                case TDWatcherType.ChangesAll:
                    ThreadObject = MyWatcher.RunChangesAll(MyUseSubDirectory, MyUseUpdateTimeOut, MyDirectoryPath, MyFlags, this, MyTimeOut); break;
                case TDWatcherType.ChangesListNewName:
                    ThreadObject = MyWatcher.RunChangesListNewName(MyUseSubDirectory, MyUseUpdateTimeOut, MyDirectoryPath, MyFlags, this, MyTimeOut); break;
                case TDWatcherType.ChangesListAll:
                    ThreadObject = MyWatcher.RunChangesListAll(MyUseSubDirectory, MyUseUpdateTimeOut, MyDirectoryPath, MyFlags, this, MyTimeOut); break;
                case TDWatcherType.Notify:
                    ThreadObject = MyWatcher.RunNotify(MyUseSubDirectory, MyDirectoryPath, MyFlags, this, 1000, MyTimeOut); break;
            }
        }

        /// <summary>
        /// The watcher's exit flag stays set for the whole StopWait and is cleared only after it
        /// returns, whereas ExitClose leaves it set.
        /// </summary>
        public void ExitStopWait()
        {
            MyWatcher.ExitSet();
            StopWait();
            MyWatcher.ExitReset();
        }
        public void ExitClose()
        {
            MyWatcher.ExitSet();
            Close();
        }

        public void IOWatcherMessageChanged(object Object)
        {
            Update(Object);
        }
        public void IOWatcherMessageNotify(int Count)
        {
            Update(Count);
        }
    }
}
