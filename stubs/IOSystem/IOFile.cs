// Stand-in for the author's IOSystem library (file-system helpers): IOFile, file names and one open
// file handle, on System.IO. Names are split at '/' and '\' alike, so Windows-style paths keep working.
using System;
using System.IO;
using System.Text;

namespace IOSystem
{
    public class IOFile
    {
        // Chunk size of CopyTo when no memory was made with CreateMemory.
        private const int DefaultMemorySize = 1048576;

        // Set by a failed call on this thread when the disk was full, cleared at the start of each call.
        [ThreadStatic]
        private static bool MyLastErrorDiskFull;

        private FileStream MyStream;
        private string MyPath;
        private byte[] MyMemory;
        private byte[] MyRandomMemory;

        /// <summary>
        /// True when the last failing file call on this thread failed because the disk was full.
        /// </summary>
        public static bool IsLastErrorDiskFull { get { return MyLastErrorDiskFull; } }

        /// <summary>
        /// Characters refused in a file name.
        /// </summary>
        public static string InvalidFileName { get { return "\\/:*?\"<>|"; } }

        public static int MaxFileLength { get { return 255; } }

        /// <summary>
        /// Length of the open file (0 when none is open).
        /// </summary>
        public long Size
        {
            get
            {
                try { return MyStream == null ? 0L : MyStream.Length; }
                catch (Exception) { return 0L; }
            }
        }

        ////////////////////////////////////////////////////////////////
        // Errors

        internal static void ClearError()
        {
            MyLastErrorDiskFull = false;
        }

        internal static void SetError(Exception Error)
        {
            MyLastErrorDiskFull = IsDiskFull(Error);
        }

        internal static bool IsDiskFull(Exception Error)
        {
            if (Error == null) return false;
            // ERROR_HANDLE_DISK_FULL (39) and ERROR_DISK_FULL (112); Mono maps ENOSPC to these.
            int Code = Error.HResult & 0xFFFF;
            if (Code == 39 || Code == 112) return true;
            string Message = Error.Message ?? string.Empty;
            return Message.IndexOf("disk full", StringComparison.OrdinalIgnoreCase) >= 0
                || Message.IndexOf("no space left", StringComparison.OrdinalIgnoreCase) >= 0;
        }

        ////////////////////////////////////////////////////////////////
        // Names

        internal static int LastSeparator(string Path)
        {
            return Path.LastIndexOfAny(new char[] { '/', '\\' });
        }

        public static string GetFileName(string Path)
        {
            if (string.IsNullOrEmpty(Path)) return string.Empty;
            return Path.Substring(LastSeparator(Path) + 1);
        }

        /// <summary>
        /// Extension of the name with its point, e.g. ".jpg"; empty when there is none.
        /// </summary>
        public static string GetExtension(string Path)
        {
            string Name = GetFileName(Path);
            int Index = Name.LastIndexOf('.');
            if (Index < 0 || Index == Name.Length - 1) return string.Empty;
            return Name.Substring(Index);
        }

        public static string GetFileNameExtension(string Path)
        {
            return GetExtension(Path);
        }

        public static string GetExtensionWithoutPoint(string Path)
        {
            string Extension = GetExtension(Path);
            return Extension.Length == 0 ? Extension : Extension.Substring(1);
        }

        public static string GetFileNameWithoutExtension(string Path)
        {
            string Name = GetFileName(Path);
            string Extension = GetExtension(Name);
            return Name.Substring(0, Name.Length - Extension.Length);
        }

        public static string GetNameWithoutExtension(string Name)
        {
            return GetFileNameWithoutExtension(Name);
        }

        /// <summary>
        /// The folder part without a trailing separator ("/a/b.txt" gives "/a"); a root keeps its
        /// separator ("/b.txt" gives "/", "C:\b.txt" gives "C:\"); empty when there is no folder part.
        /// </summary>
        public static string GetDirectoryName(string Path)
        {
            if (string.IsNullOrEmpty(Path)) return string.Empty;
            int Index = LastSeparator(Path);
            if (Index < 0) return string.Empty;
            if (Index == 0) return Path.Length > 1 ? Path.Substring(0, 1) : string.Empty;
            string Directory = Path.Substring(0, Index);
            if (Directory.EndsWith(":")) return Path.Substring(0, Index + 1);
            return Directory;
        }

        public static string GetDirectoryNameWithSeparator(string Path)
        {
            string Directory = GetDirectoryName(Path);
            if (Directory.Length == 0) return Directory;
            if (Directory.EndsWith("/") || Directory.EndsWith("\\")) return Directory;
            return Directory + Path[LastSeparator(Path)];
        }

        public static IOSystemType GetSystemType(string Path)
        {
            return IODirectory.GetSystemType(Path);
        }

        ////////////////////////////////////////////////////////////////
        // Whole files

        /// <summary>
        /// True when a file or a folder exists at the path.
        /// </summary>
        public static bool Exists(string Path)
        {
            if (string.IsNullOrEmpty(Path)) return false;
            return File.Exists(Path) || Directory.Exists(Path);
        }

        public static bool Delete(string Path)
        {
            ClearError();
            if (string.IsNullOrEmpty(Path) || !File.Exists(Path)) return false;
            try
            {
                File.Delete(Path);
                return !File.Exists(Path);
            }
            catch (Exception Error)
            {
                SetError(Error);
                return false;
            }
        }

        /// <summary>
        /// Moves a file; fails when the target exists.
        /// </summary>
        public static bool Move(string Source, string Destination)
        {
            ClearError();
            if (string.IsNullOrEmpty(Source) || string.IsNullOrEmpty(Destination)) return false;
            if (!File.Exists(Source) || Exists(Destination)) return false;
            try
            {
                File.Move(Source, Destination);
                return true;
            }
            catch (Exception Error)
            {
                SetError(Error);
                return false;
            }
        }

        /// <summary>
        /// Gives the file at Path the name NewName in the same folder.
        /// </summary>
        public static bool Rename(string NewName, string Path)
        {
            if (string.IsNullOrEmpty(NewName) || string.IsNullOrEmpty(Path)) return false;
            return Move(Path, GetDirectoryNameWithSeparator(Path) + NewName);
        }

        /// <summary>
        /// Moves a file or folder into the desktop trash (freedesktop.org layout under
        /// $XDG_DATA_HOME/Trash, default ~/.local/share/Trash). Handle and UseMessage have no use here.
        /// </summary>
        public static bool Recycle(bool UseMessage, IntPtr Handle, string Path)
        {
            ClearError();
            if (string.IsNullOrEmpty(Path)) return false;
            string InfoPath = null;
            try
            {
                string FullPath = System.IO.Path.GetFullPath(Path);
                if (FullPath.Length > 1) FullPath = FullPath.TrimEnd('/', '\\');
                bool IsDirectory = Directory.Exists(FullPath);
                if (!IsDirectory && !File.Exists(FullPath)) return false;

                string DataHome = Environment.GetEnvironmentVariable("XDG_DATA_HOME");
                if (string.IsNullOrEmpty(DataHome))
                    DataHome = System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".local/share");
                string TrashFiles = System.IO.Path.Combine(DataHome, "Trash/files");
                string TrashInfo = System.IO.Path.Combine(DataHome, "Trash/info");
                Directory.CreateDirectory(TrashFiles);
                Directory.CreateDirectory(TrashInfo);

                // A free name in the trash: "a.txt", "a.2.txt", "a.3.txt" ...
                string Name = GetFileName(FullPath);
                string Base = IsDirectory ? Name : GetFileNameWithoutExtension(Name);
                string Extension = IsDirectory ? string.Empty : GetExtension(Name);
                string TrashName = Name;
                for (int Number = 2; ; Number++)
                {
                    string Target = System.IO.Path.Combine(TrashFiles, TrashName);
                    if (!File.Exists(Target) && !Directory.Exists(Target))
                    {
                        InfoPath = System.IO.Path.Combine(TrashInfo, TrashName + ".trashinfo");
                        try
                        {
                            using (FileStream Stream = new FileStream(InfoPath, FileMode.CreateNew, FileAccess.Write))
                            {
                                byte[] Text = Encoding.UTF8.GetBytes("[Trash Info]\nPath=" + EscapePath(FullPath)
                                    + "\nDeletionDate=" + DateTime.Now.ToString("yyyy-MM-ddTHH:mm:ss") + "\n");
                                Stream.Write(Text, 0, Text.Length);
                            }
                            break;
                        }
                        catch (IOException)
                        {
                            if (!File.Exists(InfoPath)) throw;
                            InfoPath = null;
                        }
                    }
                    TrashName = Base + "." + Number + Extension;
                }

                string TrashPath = System.IO.Path.Combine(TrashFiles, TrashName);
                bool Moved = IsDirectory ? IODirectory.MoveTree(FullPath, TrashPath) : MoveAny(FullPath, TrashPath);
                if (!Moved)
                {
                    File.Delete(InfoPath);
                    return false;
                }
                return true;
            }
            catch (Exception Error)
            {
                SetError(Error);
                if (InfoPath != null)
                {
                    try { File.Delete(InfoPath); } catch (Exception) { }
                }
                return false;
            }
        }

        // URL form of an absolute path: each part escaped, '/' kept.
        private static string EscapePath(string FullPath)
        {
            string[] Parts = FullPath.Split('/');
            for (int Index = 0; Index < Parts.Length; Index++)
                Parts[Index] = Uri.EscapeDataString(Parts[Index]);
            return string.Join("/", Parts);
        }

        // File move that also works across volumes (copy, keep times, delete).
        private static bool MoveAny(string Source, string Destination)
        {
            try
            {
                File.Move(Source, Destination);
                return true;
            }
            catch (IOException)
            {
                File.Copy(Source, Destination);
                File.SetLastWriteTime(Destination, File.GetLastWriteTime(Source));
                File.Delete(Source);
                return true;
            }
        }

        public static bool SetTime(bool Creation, bool LastAccess, bool LastWrite, string Path, DateTime Time)
        {
            ClearError();
            if (string.IsNullOrEmpty(Path) || !File.Exists(Path)) return false;
            try
            {
                if (Creation) File.SetCreationTime(Path, Time);
                if (LastAccess) File.SetLastAccessTime(Path, Time);
                if (LastWrite) File.SetLastWriteTime(Path, Time);
                return true;
            }
            catch (Exception Error)
            {
                SetError(Error);
                return false;
            }
        }

        /// <summary>
        /// Cuts or extends the file to Size bytes.
        /// </summary>
        public static bool SetFileSize(string Path, long Size)
        {
            ClearError();
            if (string.IsNullOrEmpty(Path) || !File.Exists(Path) || Size < 0L) return false;
            try
            {
                using (FileStream Stream = new FileStream(Path, FileMode.Open, FileAccess.Write, FileShare.ReadWrite))
                    Stream.SetLength(Size);
                return true;
            }
            catch (Exception Error)
            {
                SetError(Error);
                return false;
            }
        }

        public static long GetFileSize(string Path)
        {
            try { return new FileInfo(Path).Length; }
            catch (Exception) { return 0L; }
        }

        /// <summary>
        /// Gives Destination the creation, access and write times of Source. Both must be open (or
        /// have been opened) by path; pending writes of Destination are flushed first.
        /// </summary>
        public static bool CopyFileTimes(IOFile Source, IOFile Destination)
        {
            if (Source == null || Destination == null || Source.MyPath == null || Destination.MyPath == null) return false;
            try
            {
                if (Destination.MyStream != null) Destination.MyStream.Flush();
                File.SetCreationTime(Destination.MyPath, File.GetCreationTime(Source.MyPath));
                File.SetLastWriteTime(Destination.MyPath, File.GetLastWriteTime(Source.MyPath));
                File.SetLastAccessTime(Destination.MyPath, File.GetLastAccessTime(Source.MyPath));
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        ////////////////////////////////////////////////////////////////
        // One open file

        /// <summary>
        /// Chunk memory used by CopyTo.
        /// </summary>
        public void CreateMemory(int Size)
        {
            MyMemory = new byte[Math.Max(Size, 1)];
        }

        /// <summary>
        /// Memory of random bytes, used to overwrite files when they are wiped.
        /// </summary>
        public void CreateRandomMemory(int Size)
        {
            MyRandomMemory = new byte[Math.Max(Size, 1)];
            new Random().NextBytes(MyRandomMemory);
        }

        internal byte[] GetMemory()
        {
            if (MyMemory == null) MyMemory = new byte[DefaultMemorySize];
            return MyMemory;
        }

        internal byte[] RandomMemory { get { return MyRandomMemory; } }

        public bool OpenRead(string Path)
        {
            return Open(Path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite | FileShare.Delete);
        }

        /// <summary>
        /// Creates the file, emptying an existing one.
        /// </summary>
        public bool CreateFileAlways(string Path)
        {
            return Open(Path, FileMode.Create, FileAccess.ReadWrite, FileShare.Read);
        }

        /// <summary>
        /// Creates the file; fails when it exists.
        /// </summary>
        public bool CreateFileNew(string Path)
        {
            return Open(Path, FileMode.CreateNew, FileAccess.ReadWrite, FileShare.Read);
        }

        private bool Open(string Path, FileMode Mode, FileAccess Access, FileShare Share)
        {
            Close();
            ClearError();
            if (string.IsNullOrEmpty(Path)) return false;
            try
            {
                MyStream = new FileStream(Path, Mode, Access, Share, 4096);
                MyPath = Path;
                return true;
            }
            catch (Exception Error)
            {
                SetError(Error);
                return false;
            }
        }

        public void Close()
        {
            if (MyStream == null) return;
            try { MyStream.Dispose(); }
            catch (Exception Error) { SetError(Error); }
            MyStream = null;
        }

        /// <summary>
        /// Copies the next chunk of this file into Destination. False at the end of this file or on
        /// an error (see IsLastErrorDiskFull).
        /// </summary>
        public bool CopyTo(IOFile Destination)
        {
            ClearError();
            if (MyStream == null || Destination == null || Destination.MyStream == null) return false;
            byte[] Memory = GetMemory();
            try
            {
                int Count = MyStream.Read(Memory, 0, Memory.Length);
                if (Count <= 0) return false;
                Destination.MyStream.Write(Memory, 0, Count);
                Destination.MyStream.Flush();
                return true;
            }
            catch (Exception Error)
            {
                SetError(Error);
                return false;
            }
        }

        /// <summary>
        /// Reads exactly Size bytes into Memory.
        /// </summary>
        public bool ReadData(byte[] Memory, int Size)
        {
            ClearError();
            if (MyStream == null || Memory == null || Size < 0 || Size > Memory.Length) return false;
            try
            {
                int Done = 0;
                while (Done < Size)
                {
                    int Count = MyStream.Read(Memory, Done, Size - Done);
                    if (Count <= 0) return false;
                    Done += Count;
                }
                return true;
            }
            catch (Exception Error)
            {
                SetError(Error);
                return false;
            }
        }

        public bool WriteData(byte[] Memory, int Size)
        {
            ClearError();
            if (MyStream == null || Memory == null || Size < 0 || Size > Memory.Length) return false;
            try
            {
                MyStream.Write(Memory, 0, Size);
                MyStream.Flush();
                return true;
            }
            catch (Exception Error)
            {
                SetError(Error);
                return false;
            }
        }
    }
}
