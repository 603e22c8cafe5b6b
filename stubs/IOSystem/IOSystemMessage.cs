// Stand-in for the author's IOSystem library (file-system helpers): IOSystemMessage, the state and
// callback sink of the IODirectory *Message walks, with IIOSystemMessage, IOSystemError and
// IOSystemEntry. Errors never stop a walk: each one is recorded in ErrorList, reported through the
// error callback, and the entry is skipped. Setting Break ends the walk at the next entry or chunk.
using System;
using System.Collections.Generic;
using System.IO;

namespace IOSystem
{
    /// <summary>
    /// Receives the per-entry callbacks of a walk. Read the current state from the IOSystemMessage.
    /// </summary>
    public interface IIOSystemMessage
    {
        void IOMessageDirectoryBefore();
        void IOMessageDirectoryAfter();
        void IOMessageDirectoryError(IOSystemError Error);
        void IOMessageFileBefore();
        void IOMessageFileAfter();
        void IOMessageFileError(IOSystemError Error);
        void IOMessageFileWorking(IOSystemWorking Type);
    }

    /// <summary>
    /// One failed entry. Source is the entry's path, Destination its target (a path or null).
    /// </summary>
    public class IOSystemError
    {
        public bool IsDirectory { get; private set; }
        public IOSystemErrorType Type { get; private set; }
        public IOSystemAction Action { get; private set; }
        public string Name { get; private set; }
        public string Source { get; private set; }
        public object Destination { get; private set; }

        /// <summary>
        /// True when the last failing file call on this thread failed because the disk was full.
        /// </summary>
        public static bool IsFullDisk { get { return IOFile.IsLastErrorDiskFull; } }

        public IOSystemError(bool IsDirectory, IOSystemErrorType Type, IOSystemAction Action, string Name, string Source, object Destination)
        {
            this.IsDirectory = IsDirectory;
            this.Type = Type;
            this.Action = Action;
            this.Name = Name;
            this.Source = Source;
            this.Destination = Destination;
        }
    }

    /// <summary>
    /// A file or folder found by a walk.
    /// </summary>
    public class IOSystemEntry
    {
        public string Name { get; private set; }
        public IOSystemAttribute Attributes { get; private set; }
        public long Size { get; private set; }
        public DateTime CreationTime { get; private set; }

        internal IOSystemEntry(FileSystemInfo Info, HashSet<string> MountPoints)
        {
            Name = Info.Name;
            bool IsDirectory = Info is DirectoryInfo;
            IOSystemAttribute Attribute = (IOSystemAttribute)(int)Info.Attributes;
            // On this platform a reparse point is a symbolic link.
            if ((Attribute & IOSystemAttribute.ReparsePoint) != 0) Attribute |= IOSystemAttribute.Symlink;
            if (IsDirectory && MountPoints != null && MountPoints.Contains(Info.FullName.TrimEnd('/')))
                Attribute |= IOSystemAttribute.MountPoint | IOSystemAttribute.ReparsePoint;
            Attributes = Attribute;
            FileInfo File = Info as FileInfo;
            Size = File != null ? File.Length : 0L;
            CreationTime = Info.CreationTime;
        }
    }

    public class IOSystemMessage
    {
        private IIOSystemMessage MyTarget;
        private IOFile MyFile;
        private List<IOSystemError> MyErrorList;
        private IOSystemEntry MyEntry;
        private HashSet<string> MyMountPoints;

        private bool MySubDirectory;
        private bool MyUseFile;
        private bool MyUseDirectory;
        private bool MyUseFileError;
        private bool MyUseDirectoryError;
        private long MyWorkTime;
        private long MyWorkNext;
        private long MyClusterSize;

        /// <summary>
        /// The file handle (and its memory) used for copies and wipes.
        /// </summary>
        public IOFile File { get { return MyFile; } }

        /// <summary>
        /// Set from a callback to end the running walk.
        /// </summary>
        public bool Break { get; set; }
        public bool OverrideFile { get; set; }
        public bool CombineDirectory { get; set; }

        public IOSystemAction Action { get; private set; }
        /// <summary>
        /// Path of the entry the current callback is about.
        /// </summary>
        public string Source { get; private set; }
        /// <summary>
        /// Bytes done so far by the running copy or wipe, over all its files.
        /// </summary>
        public long WorkSize { get; private set; }

        public int ValueDirectoryCount { get; private set; }
        public int ValueFileCount { get; private set; }
        public long ValueFileSize { get; private set; }
        /// <summary>
        /// ValueFileSize with each file rounded up to whole clusters.
        /// </summary>
        public long ValueClusterSize { get; private set; }

        public bool HasError { get { return MyErrorList.Count > 0; } }
        public List<IOSystemError> ErrorList { get { return MyErrorList; } }

        public IOSystemMessage(IIOSystemMessage Target) : this(Target, null)
        {
        }

        public IOSystemMessage(IIOSystemMessage Target, IOFile File)
        {
            MyTarget = Target;
            MyFile = File ?? new IOFile();
            MyErrorList = new List<IOSystemError>();
        }

        /// <summary>
        /// The entry the current callback is about.
        /// </summary>
        public IOSystemEntry GetEntry()
        {
            return MyEntry;
        }

        /// <summary>
        /// Drops errors, totals and the current entry.
        /// </summary>
        public void Clear()
        {
            MyErrorList.Clear();
            MyEntry = null;
            MyMountPoints = null;
            Source = null;
            Break = false;
            WorkSize = 0L;
            ValueDirectoryCount = 0;
            ValueFileCount = 0;
            ValueFileSize = 0L;
            ValueClusterSize = 0L;
        }

        private void Set(IOSystemAction Action, bool SubDirectory, bool UseFile, bool UseDirectory, bool UseFileError, bool UseDirectoryError, long WorkTime)
        {
            this.Action = Action;
            MySubDirectory = SubDirectory;
            MyUseFile = UseFile;
            MyUseDirectory = UseDirectory;
            MyUseFileError = UseFileError;
            MyUseDirectoryError = UseDirectoryError;
            MyWorkTime = WorkTime;
            Break = false;
            WorkSize = 0L;
            MyEntry = null;
        }

        /// <summary>
        /// Listing: SubDirectory also lists sub-folders; UseFile / UseDirectory report files /
        /// folders through the Before and After callbacks; the error flags report failures.
        /// </summary>
        public void SetFind(bool SubDirectory, bool UseFile, bool UseFileError, bool UseDirectory, bool UseDirectoryError)
        {
            Set(Action, SubDirectory, UseFile, UseDirectory, UseFileError, UseDirectoryError, 0L);
        }

        /// <summary>
        /// Counting (resets the Value totals). The flags switch file, folder and error callbacks.
        /// </summary>
        public void SetValue(bool UseFile, bool UseDirectory, bool UseError)
        {
            Set(IOSystemAction.Value, true, UseFile, UseDirectory, UseError, UseError, 0L);
            ValueDirectoryCount = 0;
            ValueFileCount = 0;
            ValueFileSize = 0L;
            ValueClusterSize = 0L;
        }

        /// <summary>
        /// Copy; WorkTime (in 100 ns ticks) is the least time between two IOMessageFileWorking calls.
        /// </summary>
        public void SetCopy(bool OverrideFile, bool CombineDirectory, bool UseFile, bool UseDirectory, bool UseError, int WorkTime)
        {
            this.OverrideFile = OverrideFile;
            this.CombineDirectory = CombineDirectory;
            Set(IOSystemAction.Copy, true, UseFile, UseDirectory, UseError, UseError, WorkTime);
        }

        public void SetMove(bool OverrideFile, bool CombineDirectory, bool UseMessage)
        {
            this.OverrideFile = OverrideFile;
            this.CombineDirectory = CombineDirectory;
            Set(IOSystemAction.Move, true, UseMessage, UseMessage, UseMessage, UseMessage, 0L);
        }

        public void SetDelete(bool UseFile, bool UseDirectory, bool UseError)
        {
            Set(IOSystemAction.Delete, true, UseFile, UseDirectory, UseError, UseError, 0L);
        }

        public void SetShredder(bool UseFile, bool UseDirectory, bool UseError, int WorkTime)
        {
            Set(IOSystemAction.Shredder, true, UseFile, UseDirectory, UseError, UseError, WorkTime);
        }

        ////////////////////////////////////////////////////////////////
        // Callbacks

        private void DirectoryBefore(string Path)
        {
            Source = Path;
            if (MyUseDirectory) MyTarget.IOMessageDirectoryBefore();
        }

        private void DirectoryAfter(string Path)
        {
            Source = Path;
            if (MyUseDirectory) MyTarget.IOMessageDirectoryAfter();
        }

        private void FileBefore(string Path)
        {
            Source = Path;
            MyWorkNext = DateTime.Now.Ticks + MyWorkTime;
            if (MyUseFile) MyTarget.IOMessageFileBefore();
        }

        private void FileAfter(string Path)
        {
            Source = Path;
            if (MyUseFile) MyTarget.IOMessageFileAfter();
        }

        // Called after each chunk; reports at most once per WorkTime.
        private void FileWorking(IOSystemWorking Type)
        {
            long Now = DateTime.Now.Ticks;
            if (Now < MyWorkNext) return;
            MyWorkNext = Now + MyWorkTime;
            if (MyUseFile) MyTarget.IOMessageFileWorking(Type);
        }

        private void AddError(bool IsDirectory, IOSystemErrorType Type, string Name, string Path, object Destination)
        {
            IOSystemError Error = new IOSystemError(IsDirectory, Type, Action, Name, Path, Destination);
            MyErrorList.Add(Error);
            Source = Path;
            if (IsDirectory)
            {
                if (MyUseDirectoryError) MyTarget.IOMessageDirectoryError(Error);
            }
            else
            {
                if (MyUseFileError) MyTarget.IOMessageFileError(Error);
            }
        }

        ////////////////////////////////////////////////////////////////
        // Walk helpers

        private static string NameOf(string Name, string Path)
        {
            return string.IsNullOrEmpty(Name) ? IODirectory.GetName(Path) : Name;
        }

        private static bool IsLink(FileSystemInfo Info)
        {
            return (Info.Attributes & FileAttributes.ReparsePoint) != 0;
        }

        // Entries of a folder sorted by name, or null when it cannot be read.
        private static FileSystemInfo[] List(string Path)
        {
            try
            {
                FileSystemInfo[] Infos = new DirectoryInfo(Path).GetFileSystemInfos();
                Array.Sort(Infos, (A, B) => string.Compare(A.Name, B.Name, StringComparison.OrdinalIgnoreCase));
                return Infos;
            }
            catch (Exception)
            {
                return null;
            }
        }

        private IOSystemEntry MakeEntry(FileSystemInfo Info)
        {
            try { return new IOSystemEntry(Info, MyMountPoints); }
            catch (Exception) { return null; }
        }

        private static long ClusterRound(long Size, long ClusterSize)
        {
            if (ClusterSize <= 0L) return Size;
            return (Size + ClusterSize - 1L) / ClusterSize * ClusterSize;
        }

        private static string Join(string Folder, string Name)
        {
            return IODirectory.GetPathWithSeparator(Folder) + Name;
        }

        // False, with a FindNotFound error, when the top folder of a walk is not there.
        private bool TopExists(string Name, string Path, object Destination)
        {
            if (Directory.Exists(Path)) return true;
            AddError(true, IOSystemErrorType.FindNotFound, NameOf(Name, Path), Path, Destination);
            return false;
        }

        // Makes the target folder (with CombineDirectory an existing one is used) and lists Source;
        // null after an error.
        private FileSystemInfo[] ListInto(string Name, string Source, string Destination)
        {
            if (Directory.Exists(Destination))
            {
                if (!CombineDirectory)
                {
                    AddError(true, IOSystemErrorType.DestinationExits, Name, Source, Destination);
                    return null;
                }
            }
            else
            {
                IOFile.ClearError();
                try
                {
                    Directory.CreateDirectory(Destination);
                }
                catch (Exception Error)
                {
                    IOFile.SetError(Error);
                    AddError(true, IOFile.IsLastErrorDiskFull ? IOSystemErrorType.AccessMemory : IOSystemErrorType.Create, Name, Source, Destination);
                    return null;
                }
            }
            FileSystemInfo[] Infos = List(Source);
            if (Infos == null) AddError(true, IOSystemErrorType.Open, Name, Source, Destination);
            return Infos;
        }

        // Deletes a folder the walk has emptied, found now at Target, and reports it done.
        private void RemoveFolder(string Name, string Path, string Target, object Destination)
        {
            try
            {
                Directory.Delete(Target, false);
            }
            catch (Exception)
            {
                AddError(true, IOSystemErrorType.Delete, Name, Path, Destination);
                return;
            }
            MyEntry = null;
            DirectoryAfter(Path);
        }

        ////////////////////////////////////////////////////////////////
        // Find

        internal void RunFind(string Name, string Path)
        {
            MyMountPoints = IOVolume.GetMountPoints();
            Find(NameOf(Name, Path), Path);
        }

        private void Find(string Name, string Path)
        {
            FileSystemInfo[] Infos = List(Path);
            if (Infos == null)
            {
                AddError(true, Directory.Exists(Path) ? IOSystemErrorType.Open : IOSystemErrorType.FindNotFound, Name, Path, null);
                return;
            }
            foreach (FileSystemInfo Info in Infos)
            {
                if (Break) return;
                MyEntry = MakeEntry(Info);
                if (MyEntry == null) continue;
                if (Info is DirectoryInfo)
                {
                    if (MyUseDirectory)
                    {
                        DirectoryBefore(Info.FullName);
                        DirectoryAfter(Info.FullName);
                    }
                    if (MySubDirectory && !IsLink(Info)) Find(Info.Name, Info.FullName);
                }
                else if (MyUseFile)
                {
                    FileBefore(Info.FullName);
                    FileAfter(Info.FullName);
                }
            }
        }

        ////////////////////////////////////////////////////////////////
        // Value

        internal void RunValue(string Name, string Path, long ClusterSize)
        {
            MyClusterSize = ClusterSize;
            FileInfo File = new FileInfo(Path);
            if (File.Exists)
            {
                ValueFile(File);
                return;
            }
            if (TopExists(Name, Path, null)) Value(NameOf(Name, Path), Path, 0);
        }

        private void ValueFile(FileInfo File)
        {
            MyEntry = MakeEntry(File);
            FileBefore(File.FullName);
            ValueFileCount++;
            ValueFileSize += File.Length;
            ValueClusterSize += ClusterRound(File.Length, MyClusterSize);
            FileAfter(File.FullName);
        }

        private void Value(string Name, string Path, int Depth)
        {
            DirectoryBefore(Path);
            FileSystemInfo[] Infos = List(Path);
            if (Infos == null)
            {
                AddError(true, IOSystemErrorType.Open, Name, Path, null);
                return;
            }
            foreach (FileSystemInfo Info in Infos)
            {
                if (Break) return;
                if (Info is DirectoryInfo)
                {
                    ValueDirectoryCount++;
                    // Linked folders are counted through, as the copy follows them; the depth
                    // limit guards against a link loop.
                    if (Depth < 64) Value(Info.Name, Info.FullName, Depth + 1);
                }
                else
                {
                    ValueFile((FileInfo)Info);
                }
            }
            MyEntry = null;
            DirectoryAfter(Path);
        }

        ////////////////////////////////////////////////////////////////
        // Copy

        internal void RunCopy(string Name, string Source, string Destination)
        {
            if (System.IO.File.Exists(Source))
            {
                CopyFile(new FileInfo(Source), Destination);
                return;
            }
            if (TopExists(Name, Source, Destination)) Copy(NameOf(Name, Source), Source, Destination, 0);
        }

        private void Copy(string Name, string Source, string Destination, int Depth)
        {
            if (Break) return;
            DirectoryBefore(Source);
            FileSystemInfo[] Infos = ListInto(Name, Source, Destination);
            if (Infos == null) return;
            foreach (FileSystemInfo Info in Infos)
            {
                if (Break) return;
                if (Info is DirectoryInfo)
                {
                    if (Depth < 64) Copy(Info.Name, Info.FullName, Join(Destination, Info.Name), Depth + 1);
                }
                else
                {
                    CopyFile((FileInfo)Info, Join(Destination, Info.Name));
                }
            }
            MyEntry = null;
            DirectoryAfter(Source);
        }

        private void CopyFile(FileInfo Info, string Destination)
        {
            string Path = Info.FullName;
            long Length = Info.Length;
            MyEntry = MakeEntry(Info);
            FileBefore(Path);

            if (System.IO.File.Exists(Destination) || Directory.Exists(Destination))
            {
                if (!OverrideFile || Directory.Exists(Destination))
                {
                    WorkSize += Length;
                    AddError(false, IOSystemErrorType.Exits, Info.Name, Path, Destination);
                    return;
                }
            }

            IOFile Reader = MyFile;
            if (!Reader.OpenRead(Path))
            {
                WorkSize += Length;
                AddError(false, IOSystemErrorType.Open, Info.Name, Path, Destination);
                return;
            }
            IOFile Writer = new IOFile();
            if (!Writer.CreateFileAlways(Destination))
            {
                bool Full = IOFile.IsLastErrorDiskFull;
                Reader.Close();
                WorkSize += Length;
                AddError(false, Full ? IOSystemErrorType.AccessMemory : IOSystemErrorType.Create, Info.Name, Path, Destination);
                return;
            }

            long Done = 0L;
            Length = Reader.Size;
            while (Reader.CopyTo(Writer))
            {
                long Size = Writer.Size;
                WorkSize += Size - Done;
                Done = Size;
                if (Break) break;
                FileWorking(IOSystemWorking.Copy);
            }
            bool DiskFull = IOFile.IsLastErrorDiskFull;
            if (Done == Length) IOFile.CopyFileTimes(Reader, Writer);
            Writer.Close();
            Reader.Close();

            if (Done == Length)
            {
                FileAfter(Path);
                return;
            }
            // A stopped or failed copy leaves no partial file behind.
            IOFile.Delete(Destination);
            if (Break) return;
            WorkSize += Length - Done;
            AddError(false, DiskFull ? IOSystemErrorType.AccessMemory : IOSystemErrorType.FileDestroy, Info.Name, Path, Destination);
        }

        ////////////////////////////////////////////////////////////////
        // Move

        internal void RunMove(string Name, string Source, string Destination)
        {
            if (TopExists(Name, Source, Destination)) Move(NameOf(Name, Source), Source, Destination);
        }

        private void Move(string Name, string Source, string Destination)
        {
            if (Break) return;
            DirectoryBefore(Source);
            // In one step when possible (same volume), else folder by folder.
            if (!Directory.Exists(Destination) && IODirectory.Move(Source, Destination))
            {
                DirectoryAfter(Source);
                return;
            }
            FileSystemInfo[] Infos = ListInto(Name, Source, Destination);
            if (Infos == null) return;
            foreach (FileSystemInfo Info in Infos)
            {
                if (Break) return;
                string Target = Join(Destination, Info.Name);
                if (Info is DirectoryInfo && !IsLink(Info))
                    Move(Info.Name, Info.FullName, Target);
                else
                    MoveFile(Info, Target);
            }
            RemoveFolder(Name, Source, Source, Destination);
        }

        // Files and linked folders.
        private void MoveFile(FileSystemInfo Info, string Destination)
        {
            string Path = Info.FullName;
            MyEntry = MakeEntry(Info);
            FileBefore(Path);
            if (System.IO.File.Exists(Destination) || Directory.Exists(Destination))
            {
                if (!OverrideFile || Directory.Exists(Destination) || !IOFile.Delete(Destination))
                {
                    AddError(false, IOSystemErrorType.Exits, Info.Name, Path, Destination);
                    return;
                }
            }
            try
            {
                if (Info is DirectoryInfo)
                    Directory.Move(Path, Destination);
                else
                    System.IO.File.Move(Path, Destination);
            }
            catch (Exception)
            {
                AddError(false, IOSystemErrorType.Move, Info.Name, Path, Destination);
                return;
            }
            FileAfter(Path);
        }

        ////////////////////////////////////////////////////////////////
        // Delete

        internal void RunDelete(string Name, string Source)
        {
            if (TopExists(Name, Source, null)) Delete(NameOf(Name, Source), Source);
        }

        private void Delete(string Name, string Path)
        {
            if (Break) return;
            DirectoryBefore(Path);
            FileSystemInfo[] Infos = List(Path);
            if (Infos != null)
            {
                foreach (FileSystemInfo Info in Infos)
                {
                    if (Break) return;
                    if (Info is DirectoryInfo && !IsLink(Info))
                        Delete(Info.Name, Info.FullName);
                    else
                        DeleteFile(Info);
                }
            }
            RemoveFolder(Name, Path, Path, null);
        }

        // Files and linked folders (a link goes as the link only).
        private void DeleteFile(FileSystemInfo Info)
        {
            string Path = Info.FullName;
            MyEntry = MakeEntry(Info);
            FileBefore(Path);
            try
            {
                if (Info is DirectoryInfo)
                    Directory.Delete(Path, false);
                else
                    System.IO.File.Delete(Path);
            }
            catch (Exception)
            {
                AddError(false, IOSystemErrorType.Delete, Info.Name, Path, null);
                return;
            }
            FileAfter(Path);
        }

        ////////////////////////////////////////////////////////////////
        // Shredder

        internal void RunShredder(string Name, string Source)
        {
            if (TopExists(Name, Source, null)) Shred(NameOf(Name, Source), Source);
        }

        private void Shred(string Name, string Path)
        {
            if (Break) return;
            if (!Directory.Exists(Path))
            {
                AddError(true, IOSystemErrorType.FindNotFound, Name, Path, null);
                return;
            }
            DirectoryBefore(Path);
            FileSystemInfo[] Infos = List(Path);
            if (Infos != null)
            {
                foreach (FileSystemInfo Info in Infos)
                {
                    if (Break) return;
                    if (Info is DirectoryInfo && !IsLink(Info))
                        Shred(Info.Name, Info.FullName);
                    else
                        ShredFile(Info);
                }
            }
            // The folder gets a random name before it goes, so its name is not left behind.
            string RandomPath = IOShredder.RandomPath(Path);
            try
            {
                Directory.Move(Path, RandomPath);
            }
            catch (Exception)
            {
                AddError(true, IOSystemErrorType.Move, Name, Path, null);
                return;
            }
            RemoveFolder(Name, Path, RandomPath, null);
        }

        private void ShredFile(FileSystemInfo Info)
        {
            // A linked folder is only unlinked.
            if (Info is DirectoryInfo)
            {
                DeleteFile(Info);
                return;
            }
            string Path = Info.FullName;
            MyEntry = MakeEntry(Info);
            FileBefore(Path);
            long Length = ((FileInfo)Info).Length;
            IOShredder Shredder = new IOShredder(MyFile.RandomMemory);
            if (!Shredder.OpenFile(Path))
            {
                WorkSize += Length;
                AddError(false, IOSystemErrorType.FileDestroy, Info.Name, Path, null);
                return;
            }
            long Done = 0L;
            if (Shredder.Size > 0L && !Shredder.Install(1))
            {
                Shredder.Release();
                WorkSize += Length;
                AddError(false, IOSystemErrorType.FileDestroy, Info.Name, Path, null);
                return;
            }
            while (Shredder.HasNext)
            {
                if (!Shredder.RunNext())
                {
                    Shredder.Release();
                    WorkSize += Length - Done;
                    AddError(false, IOSystemErrorType.FileDestroy, Info.Name, Path, null);
                    return;
                }
                WorkSize += Shredder.Position - Done;
                Done = Shredder.Position;
                if (Break)
                {
                    Shredder.Release();
                    return;
                }
                FileWorking(IOSystemWorking.Shredder);
            }
            IOSystemErrorType Result = Shredder.Finish();
            if (Result != IOSystemErrorType.None)
            {
                AddError(false, Result, Info.Name, Path, null);
                return;
            }
            FileAfter(Path);
        }
    }
}
