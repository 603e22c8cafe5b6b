// Stand-in for the author's IOSystem library (file-system helpers): IODirectory, folder paths and
// folder operations on System.IO. The *Message operations walk a folder tree and report each entry
// to an IOSystemMessage (see IOSystemMessage.cs).
using System;
using System.IO;

namespace IOSystem
{
    public static class IODirectory
    {
        public static string DirectorySeparator { get { return Path.DirectorySeparatorChar.ToString(); } }

        public static char DirectorySeparatorChar { get { return Path.DirectorySeparatorChar; } }

        /// <summary>
        /// Characters refused in a path that may hold separators and a drive colon.
        /// </summary>
        public static string InvalidPathWithSeparator { get { return "*?\"<>|"; } }

        ////////////////////////////////////////////////////////////////
        // Names

        public static string GetDirectoryName(string Path)
        {
            return IOFile.GetDirectoryName(Path);
        }

        /// <summary>
        /// The last part of a folder path, trailing separators ignored ("/a/b/" gives "b"); a root
        /// gives itself.
        /// </summary>
        public static string GetName(string Path)
        {
            if (string.IsNullOrEmpty(Path)) return string.Empty;
            string Trimmed = Path.TrimEnd('/', '\\');
            string Name = IOFile.GetFileName(Trimmed);
            return Name.Length == 0 ? Path : Name;
        }

        // The separator style of a path: '\' for paths written only with it, otherwise the system one.
        internal static char SeparatorOf(string Path)
        {
            if (Path.IndexOf('\\') >= 0 && Path.IndexOf('/') < 0) return '\\';
            return System.IO.Path.DirectorySeparatorChar;
        }

        public static string GetPathWithSeparator(string Path)
        {
            if (string.IsNullOrEmpty(Path)) return string.Empty;
            if (Path.EndsWith("/") || Path.EndsWith("\\")) return Path;
            return Path + SeparatorOf(Path);
        }

        public static string GetPathRootWithSeparator(string Path)
        {
            if (string.IsNullOrEmpty(Path)) return string.Empty;
            string Root;
            try { Root = System.IO.Path.GetPathRoot(Path); }
            catch (Exception) { return string.Empty; }
            if (string.IsNullOrEmpty(Root)) return string.Empty;
            return GetPathWithSeparator(Root);
        }

        /// <summary>
        /// Empty (nothing there or no valid path), File, Directory, or Root for the root of a volume.
        /// </summary>
        public static IOSystemType GetSystemType(string Path)
        {
            if (string.IsNullOrEmpty(Path)) return IOSystemType.Empty;
            try
            {
                if (Directory.Exists(Path))
                {
                    string FullPath = System.IO.Path.GetFullPath(Path);
                    string Root = System.IO.Path.GetPathRoot(FullPath);
                    if (FullPath.TrimEnd('/', '\\') == (Root ?? string.Empty).TrimEnd('/', '\\'))
                        return IOSystemType.Root;
                    return IOSystemType.Directory;
                }
                if (File.Exists(Path)) return IOSystemType.File;
            }
            catch (Exception)
            {
            }
            return IOSystemType.Empty;
        }

        ////////////////////////////////////////////////////////////////
        // Single folders

        public static bool Exists(string Path)
        {
            if (string.IsNullOrEmpty(Path)) return false;
            return Directory.Exists(Path);
        }

        public static bool Create(string Path)
        {
            IOFile.ClearError();
            if (string.IsNullOrEmpty(Path)) return false;
            try
            {
                Directory.CreateDirectory(Path);
                return Directory.Exists(Path);
            }
            catch (Exception Error)
            {
                IOFile.SetError(Error);
                return false;
            }
        }

        /// <summary>
        /// Moves or renames a folder in one step; fails when the target exists or (on this
        /// platform) when it lies on another volume.
        /// </summary>
        public static bool Move(string Source, string Destination)
        {
            IOFile.ClearError();
            if (string.IsNullOrEmpty(Source) || string.IsNullOrEmpty(Destination)) return false;
            if (!Directory.Exists(Source) || IOFile.Exists(Destination)) return false;
            try
            {
                Directory.Move(Source, Destination);
                return true;
            }
            catch (Exception Error)
            {
                IOFile.SetError(Error);
                return false;
            }
        }

        // Folder move that also works across volumes: a copy of the tree, then the source is deleted.
        internal static bool MoveTree(string Source, string Destination)
        {
            if (Move(Source, Destination)) return true;
            if (Directory.Exists(Destination)) return false;
            try
            {
                CopyTree(Source, Destination);
                Directory.Delete(Source, true);
                return true;
            }
            catch (Exception Error)
            {
                IOFile.SetError(Error);
                return false;
            }
        }

        private static void CopyTree(string Source, string Destination)
        {
            Directory.CreateDirectory(Destination);
            foreach (string FilePath in Directory.GetFiles(Source))
            {
                string Target = Path.Combine(Destination, Path.GetFileName(FilePath));
                File.Copy(FilePath, Target);
                File.SetLastWriteTime(Target, File.GetLastWriteTime(FilePath));
            }
            foreach (string DirectoryPath in Directory.GetDirectories(Source))
                CopyTree(DirectoryPath, Path.Combine(Destination, Path.GetFileName(DirectoryPath)));
        }

        /// <summary>
        /// Deletes the folder with everything in it. With Write set, write-protected entries are
        /// made writable and deleted too; without it they stop the removal.
        /// </summary>
        public static bool Remove(string Path, bool Write)
        {
            IOFile.ClearError();
            if (string.IsNullOrEmpty(Path) || !Directory.Exists(Path)) return false;
            try
            {
                RemoveTree(new DirectoryInfo(Path), Write);
                return !Directory.Exists(Path);
            }
            catch (Exception Error)
            {
                IOFile.SetError(Error);
                return false;
            }
        }

        private static void RemoveTree(DirectoryInfo Folder, bool Write)
        {
            foreach (FileSystemInfo Info in Folder.GetFileSystemInfos())
            {
                if ((Info.Attributes & FileAttributes.ReadOnly) != 0)
                {
                    if (!Write) throw new IOException("Write-protected: " + Info.FullName);
                    Info.Attributes &= ~FileAttributes.ReadOnly;
                }
                DirectoryInfo SubFolder = Info as DirectoryInfo;
                if (SubFolder != null && (Info.Attributes & FileAttributes.ReparsePoint) == 0)
                    RemoveTree(SubFolder, Write);
                else if (SubFolder != null)
                    SubFolder.Delete(false);
                else
                    Info.Delete();
            }
            Folder.Delete(false);
        }

        public static bool SetTime(bool Creation, bool LastAccess, bool LastWrite, string Path, DateTime Time)
        {
            IOFile.ClearError();
            if (string.IsNullOrEmpty(Path) || !Directory.Exists(Path)) return false;
            try
            {
                if (Creation) Directory.SetCreationTime(Path, Time);
                if (LastAccess) Directory.SetLastAccessTime(Path, Time);
                if (LastWrite) Directory.SetLastWriteTime(Path, Time);
                return true;
            }
            catch (Exception Error)
            {
                IOFile.SetError(Error);
                return false;
            }
        }

        ////////////////////////////////////////////////////////////////
        // Walks reported through an IOSystemMessage. Name is the display name of the top entry.

        /// <summary>
        /// Lists the entries of one folder (set up with IOSystemMessage.SetFind); each one is handed
        /// out through GetEntry in the callbacks.
        /// </summary>
        public static void FindMessage(string Name, string Path, IOSystemMessage Message)
        {
            Message.RunFind(Name, Path);
        }

        /// <summary>
        /// Counts folders, files and bytes under Path (set up with SetValue). ClusterSize rounds each
        /// file up for ValueClusterSize; 0 leaves sizes as they are.
        /// </summary>
        public static void ValueMessage(string Name, string Path, long ClusterSize, IOSystemMessage Message)
        {
            Message.RunValue(Name, Path, ClusterSize);
        }

        public static void CopyMessage(string Name, string Source, string Destination, IOSystemMessage Message)
        {
            Message.RunCopy(Name, Source, Destination);
        }

        public static void MoveMessage(string Name, string Source, string Destination, IOSystemMessage Message)
        {
            Message.RunMove(Name, Source, Destination);
        }

        public static void DeleteMessage(string Name, string Source, IOSystemMessage Message)
        {
            Message.RunDelete(Name, Source);
        }

        /// <summary>
        /// Wipes the tree: every file is overwritten with random bytes, renamed and deleted, then
        /// every folder is renamed and deleted.
        /// </summary>
        public static void ShredderMessage(string Name, string Source, IOSystemMessage Message)
        {
            Message.RunShredder(Name, Source);
        }
    }
}
