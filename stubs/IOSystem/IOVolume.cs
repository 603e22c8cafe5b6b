// Stand-in for the author's IOSystem library (file-system helpers): IOVolume, the volume a path lies
// on (System.IO.DriveInfo, the mounted volume with the longest matching root). Read-only state comes
// from /proc/mounts, the cluster size from statvfs (Mono.Posix) when those exist.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace IOSystem
{
    public static class IOVolume
    {
        private const long DefaultClusterSize = 4096L;

        // The volume holding the path (the path need not exist), or null.
        internal static DriveInfo GetDrive(string Path)
        {
            if (string.IsNullOrEmpty(Path)) return null;
            try
            {
                string FullPath = System.IO.Path.GetFullPath(Path);
                DriveInfo Result = null;
                int ResultLength = -1;
                foreach (DriveInfo Drive in DriveInfo.GetDrives())
                {
                    string Root = Drive.Name;
                    string RootTrimmed = Root.TrimEnd('/', '\\');
                    bool Match = FullPath.Equals(Root, StringComparison.OrdinalIgnoreCase)
                        || FullPath.Equals(RootTrimmed, StringComparison.OrdinalIgnoreCase)
                        || FullPath.StartsWith(RootTrimmed + "/", StringComparison.Ordinal)
                        || FullPath.StartsWith(RootTrimmed + "\\", StringComparison.OrdinalIgnoreCase);
                    if (Match && RootTrimmed.Length > ResultLength)
                    {
                        Result = Drive;
                        ResultLength = RootTrimmed.Length;
                    }
                }
                return Result;
            }
            catch (Exception)
            {
                return null;
            }
        }

        // Mount points listed in /proc/mounts, without trailing separator ("/" stays "").
        internal static HashSet<string> GetMountPoints()
        {
            HashSet<string> Result = new HashSet<string>();
            foreach (string[] Mount in ReadMounts())
                Result.Add(Mount[1].TrimEnd('/'));
            return Result;
        }

        private static List<string[]> ReadMounts()
        {
            List<string[]> Result = new List<string[]>();
            try
            {
                if (!File.Exists("/proc/mounts")) return Result;
                foreach (string Line in File.ReadAllLines("/proc/mounts"))
                {
                    string[] Parts = Line.Split(' ');
                    if (Parts.Length < 4) continue;
                    // Spaces and other characters in mount points are written as octal escapes.
                    Parts[1] = Parts[1].Replace("\\040", " ").Replace("\\011", "\t").Replace("\\012", "\n").Replace("\\134", "\\");
                    Result.Add(Parts);
                }
            }
            catch (Exception)
            {
            }
            return Result;
        }

        public static bool IsReady(string Path)
        {
            DriveInfo Drive = GetDrive(Path);
            try { return Drive != null && Drive.IsReady; }
            catch (Exception) { return false; }
        }

        /// <summary>
        /// The volume label, or the root of the volume when it has none.
        /// </summary>
        public static string GetName(string Path)
        {
            DriveInfo Drive = GetDrive(Path);
            if (Drive == null) return string.Empty;
            try
            {
                string Label = Drive.VolumeLabel;
                if (!string.IsNullOrEmpty(Label)) return Label;
            }
            catch (Exception)
            {
            }
            return Drive.Name;
        }

        public static IOSystemVolumeType GetTypeFrom(string Path)
        {
            DriveInfo Drive = GetDrive(Path);
            if (Drive == null) return IOSystemVolumeType.NoRootDirectory;
            try { return (IOSystemVolumeType)(int)Drive.DriveType; }
            catch (Exception) { return IOSystemVolumeType.Unknown; }
        }

        /// <summary>
        /// The file system name, e.g. "ext4" or "NTFS".
        /// </summary>
        public static string GetFormat(string Path)
        {
            DriveInfo Drive = GetDrive(Path);
            try { return Drive == null ? string.Empty : Drive.DriveFormat; }
            catch (Exception) { return string.Empty; }
        }

        public static IOVolumeFlags GetFlags(string Path)
        {
            DriveInfo Drive = GetDrive(Path);
            if (Drive == null) return IOVolumeFlags.None;
            if (Drive.DriveType == DriveType.CDRom) return IOVolumeFlags.ReadOnly;
            string Root = Drive.Name.TrimEnd('/');
            IOVolumeFlags Flags = IOVolumeFlags.None;
            // The last mount on a point is the one in effect.
            foreach (string[] Mount in ReadMounts())
            {
                if (Mount[1].TrimEnd('/') != Root) continue;
                Flags = Array.IndexOf(Mount[3].Split(','), "ro") >= 0 ? IOVolumeFlags.ReadOnly : IOVolumeFlags.None;
            }
            return Flags;
        }

        public static bool IsReadOnly(string Path)
        {
            return (GetFlags(Path) & IOVolumeFlags.ReadOnly) == IOVolumeFlags.ReadOnly;
        }

        /// <summary>
        /// Free bytes the current user may use (0 when unknown).
        /// </summary>
        public static long GetFreeAvailableSize(string Path)
        {
            long FreeSize = 0L;
            FreeAvailableSize(Path, ref FreeSize);
            return FreeSize;
        }

        public static bool FreeAvailableSize(string Path, ref long FreeSize)
        {
            DriveInfo Drive = GetDrive(Path);
            if (Drive == null) return false;
            try
            {
                FreeSize = Drive.AvailableFreeSpace;
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        public static bool Sizes(string Path, ref long Size, ref long FreeSize, ref long FreeAvailableSize)
        {
            DriveInfo Drive = GetDrive(Path);
            if (Drive == null) return false;
            try
            {
                Size = Drive.TotalSize;
                FreeSize = Drive.TotalFreeSpace;
                FreeAvailableSize = Drive.AvailableFreeSpace;
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// The allocation unit of the volume (block size), 4096 when it cannot be read.
        /// </summary>
        public static long GetBytesPerCluster(string Path)
        {
            DriveInfo Drive = GetDrive(Path);
            if (Drive == null) return DefaultClusterSize;
            try
            {
                Type Syscall = Type.GetType("Mono.Unix.Native.Syscall, Mono.Posix, Version=4.0.0.0, Culture=neutral, PublicKeyToken=0738eb9f132ed756");
                Type Statvfs = Type.GetType("Mono.Unix.Native.Statvfs, Mono.Posix, Version=4.0.0.0, Culture=neutral, PublicKeyToken=0738eb9f132ed756");
                if (Syscall == null || Statvfs == null) return DefaultClusterSize;
                MethodInfo Method = Syscall.GetMethod("statvfs", new Type[] { typeof(string), Statvfs.MakeByRefType() });
                if (Method == null) return DefaultClusterSize;
                object[] Arguments = new object[] { Drive.Name, null };
                if ((int)Method.Invoke(null, Arguments) != 0) return DefaultClusterSize;
                ulong BlockSize = (ulong)Statvfs.GetField("f_frsize").GetValue(Arguments[1]);
                if (BlockSize == 0UL) BlockSize = (ulong)Statvfs.GetField("f_bsize").GetValue(Arguments[1]);
                return BlockSize == 0UL ? DefaultClusterSize : (long)BlockSize;
            }
            catch (Exception)
            {
                return DefaultClusterSize;
            }
        }

        public static string GetPathRootWithSeparator(string Path)
        {
            DriveInfo Drive = GetDrive(Path);
            if (Drive == null) return IODirectory.GetPathRootWithSeparator(Path);
            return IODirectory.GetPathWithSeparator(Drive.Name);
        }
    }
}
