// Stand-in for the author's IOSystem library (file-system helpers): IOWatcher, a blocking change
// watch on a folder (System.IO.FileSystemWatcher). Each Run call blocks the calling thread until
// ExitSet (result Exit), an error, or - for the RunChanges* calls - the changes it waits for. Changes
// are handed out as System.IO.FileSystemEventArgs (RenamedEventArgs for renames).
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;

namespace IOSystem
{
    public interface IIOWatcherMessage
    {
        /// <summary>
        /// One change (a FileSystemEventArgs); called on the watching thread.
        /// </summary>
        void IOWatcherMessageChanged(object Object);

        /// <summary>
        /// Count changes happened; called on the watching thread.
        /// </summary>
        void IOWatcherMessageNotify(int Count);
    }

    public class IOWatcher
    {
        private int MyBufferSize;
        private ManualResetEvent MyExit;

        // The state of one run, filled by the watcher's event threads.
        private class WatchState
        {
            public object Lock = new object();
            public Queue<FileSystemEventArgs> Queue = new Queue<FileSystemEventArgs>();
            public AutoResetEvent Changed = new AutoResetEvent(false);
            public IOWatcherError Error = IOWatcherError.None;
        }

        /// <summary>
        /// BufferSize: bytes the system may queue for one watch before changes are lost.
        /// </summary>
        public IOWatcher(int BufferSize)
        {
            MyBufferSize = BufferSize;
            MyExit = new ManualResetEvent(false);
        }

        /// <summary>
        /// Ends the running Run call (and any later one until ExitReset).
        /// </summary>
        public void ExitSet()
        {
            MyExit.Set();
        }

        public void ExitReset()
        {
            MyExit.Reset();
        }

        private FileSystemWatcher Start(bool SubDirectory, string Path, IOSystemChangeFlags Flags, WatchState State)
        {
            FileSystemWatcher Watcher = new FileSystemWatcher(Path);
            Watcher.IncludeSubdirectories = SubDirectory;
            if (Flags != IOSystemChangeFlags.None) Watcher.NotifyFilter = (NotifyFilters)(int)(Flags & IOSystemChangeFlags.All);
            Watcher.InternalBufferSize = Math.Max(MyBufferSize, 4096);
            FileSystemEventHandler Handler = (Sender, Args) =>
            {
                lock (State.Lock) State.Queue.Enqueue(Args);
                State.Changed.Set();
            };
            Watcher.Changed += Handler;
            Watcher.Created += Handler;
            Watcher.Deleted += Handler;
            Watcher.Renamed += (Sender, Args) =>
            {
                lock (State.Lock) State.Queue.Enqueue(Args);
                State.Changed.Set();
            };
            Watcher.Error += (Sender, Args) =>
            {
                State.Error = Args.GetException() is InternalBufferOverflowException ? IOWatcherError.Overflow : IOWatcherError.Error;
                State.Changed.Set();
            };
            Watcher.EnableRaisingEvents = true;
            return Watcher;
        }

        private static int ToWait(uint TimeOut)
        {
            return TimeOut >= int.MaxValue ? Timeout.Infinite : (int)TimeOut;
        }

        // Waits for a change or the exit signal: 0 exit, 1 change, WaitHandle.WaitTimeout.
        private int Wait(WatchState State, int TimeOut)
        {
            return WaitHandle.WaitAny(new WaitHandle[] { MyExit, State.Changed }, TimeOut);
        }

        private static List<FileSystemEventArgs> Take(WatchState State, int MaxCount)
        {
            List<FileSystemEventArgs> Result = new List<FileSystemEventArgs>();
            lock (State.Lock)
            {
                while (State.Queue.Count > 0 && Result.Count < MaxCount)
                    Result.Add(State.Queue.Dequeue());
                if (State.Queue.Count > 0) State.Changed.Set();
            }
            return Result;
        }

        /// <summary>
        /// Counts changes and calls IOMessageNotify(Count) when MaxCount changes came together or
        /// when TimeOut milliseconds passed without a new change while some are counted.
        /// </summary>
        public IOWatcherError RunNotify(bool SubDirectory, string Path, IOSystemChangeFlags Flags, IIOWatcherMessage Message, int MaxCount, uint TimeOut)
        {
            if (!Directory.Exists(Path)) return IOWatcherError.PathNotFound;
            WatchState State = new WatchState();
            try
            {
                using (FileSystemWatcher Watcher = Start(SubDirectory, Path, Flags, State))
                {
                    int Count = 0;
                    for (;;)
                    {
                        int Index = Wait(State, Count > 0 ? ToWait(TimeOut) : Timeout.Infinite);
                        if (Index == 0) return IOWatcherError.Exit;
                        if (State.Error != IOWatcherError.None) return State.Error;
                        if (Index == WaitHandle.WaitTimeout)
                        {
                            Message.IOWatcherMessageNotify(Count);
                            Count = 0;
                            continue;
                        }
                        Count += Take(State, int.MaxValue).Count;
                        if (Count >= MaxCount)
                        {
                            Message.IOWatcherMessageNotify(Count);
                            Count = 0;
                        }
                    }
                }
            }
            catch (Exception)
            {
                return IOWatcherError.Error;
            }
        }

        /// <summary>
        /// Hands every change to IOWatcherMessageChanged, at most MaxCount per wake-up.
        /// </summary>
        public IOWatcherError RunChangesVolume(bool SubDirectory, string Path, IOSystemChangeFlags Flags, IIOWatcherMessage Message, int MaxCount, uint TimeOut)
        {
            if (!Directory.Exists(Path)) return IOWatcherError.PathNotFound;
            WatchState State = new WatchState();
            try
            {
                using (FileSystemWatcher Watcher = Start(SubDirectory, Path, Flags, State))
                {
                    for (;;)
                    {
                        int Index = Wait(State, ToWait(TimeOut));
                        if (Index == 0) return IOWatcherError.Exit;
                        if (State.Error != IOWatcherError.None) return State.Error;
                        if (Index == WaitHandle.WaitTimeout) continue;
                        foreach (FileSystemEventArgs Change in Take(State, Math.Max(MaxCount, 1)))
                            Message.IOWatcherMessageChanged(Change);
                    }
                }
            }
            catch (Exception)
            {
                return IOWatcherError.Error;
            }
        }

        /// <summary>
        /// Waits for the first change and returns it (a FileSystemEventArgs), or an IOWatcherError
        /// (TimeOut when none came within TimeOut milliseconds).
        /// </summary>
        public object RunChangesAll(bool SubDirectory, bool UseUpdateTimeOut, string Path, IOSystemChangeFlags Flags, IIOWatcherMessage Message, uint TimeOut)
        {
            return RunChanges(SubDirectory, UseUpdateTimeOut, Path, Flags, TimeOut, false, false);
        }

        /// <summary>
        /// As RunChangesAll, counting only new names (created or renamed entries).
        /// </summary>
        public object RunChangesNewName(bool SubDirectory, bool UseUpdateTimeOut, string Path, IOSystemChangeFlags Flags, IIOWatcherMessage Message, uint TimeOut)
        {
            return RunChanges(SubDirectory, UseUpdateTimeOut, Path, Flags, TimeOut, false, true);
        }

        /// <summary>
        /// Waits for changes and returns them as a List&lt;FileSystemEventArgs&gt;. With
        /// UseUpdateTimeOut it keeps collecting until TimeOut milliseconds pass without a new one.
        /// </summary>
        public object RunChangesListAll(bool SubDirectory, bool UseUpdateTimeOut, string Path, IOSystemChangeFlags Flags, IIOWatcherMessage Message, uint TimeOut)
        {
            return RunChanges(SubDirectory, UseUpdateTimeOut, Path, Flags, TimeOut, true, false);
        }

        public object RunChangesListNewName(bool SubDirectory, bool UseUpdateTimeOut, string Path, IOSystemChangeFlags Flags, IIOWatcherMessage Message, uint TimeOut)
        {
            return RunChanges(SubDirectory, UseUpdateTimeOut, Path, Flags, TimeOut, true, true);
        }

        private object RunChanges(bool SubDirectory, bool UseUpdateTimeOut, string Path, IOSystemChangeFlags Flags, uint TimeOut, bool UseList, bool NewNameOnly)
        {
            if (!Directory.Exists(Path)) return IOWatcherError.PathNotFound;
            WatchState State = new WatchState();
            try
            {
                using (FileSystemWatcher Watcher = Start(SubDirectory, Path, Flags, State))
                {
                    List<FileSystemEventArgs> Result = new List<FileSystemEventArgs>();
                    for (;;)
                    {
                        int Index = Wait(State, ToWait(TimeOut));
                        if (Index == 0) return IOWatcherError.Exit;
                        if (State.Error != IOWatcherError.None) return State.Error;
                        if (Index == WaitHandle.WaitTimeout)
                        {
                            if (Result.Count > 0) return Result;
                            return IOWatcherError.TimeOut;
                        }
                        foreach (FileSystemEventArgs Change in Take(State, int.MaxValue))
                        {
                            if (NewNameOnly && Change.ChangeType != WatcherChangeTypes.Created && Change.ChangeType != WatcherChangeTypes.Renamed) continue;
                            if (!UseList) return Change;
                            Result.Add(Change);
                        }
                        if (Result.Count > 0 && !UseUpdateTimeOut) return Result;
                    }
                }
            }
            catch (Exception)
            {
                return IOWatcherError.Error;
            }
        }
    }
}
