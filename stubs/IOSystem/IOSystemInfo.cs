// Stand-in for the author's IOSystem library (file-system helpers): small system helpers - IOTime
// (monotonic clock), IOMemory (physical memory from /proc/meminfo), IOVersionInfo (OS version),
// IOFileMemory (a byte buffer), IOFileProtectedItem (an entry of a dropped file list), IODragDrop
// (COM IStream of a drop; a plain stand-in on this platform) and IODeviceNotification (volume
// arrival notices; nothing is raised here).
using System;
using System.Diagnostics;
using System.IO;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;

namespace IOSystem
{
    public static class IOTime
    {
        /// <summary>
        /// Milliseconds of a monotonic clock.
        /// </summary>
        public static long MilliTicks
        {
            get { return (long)(Stopwatch.GetTimestamp() * (1000.0 / Stopwatch.Frequency)); }
        }

        /// <summary>
        /// Nanoseconds of a monotonic clock.
        /// </summary>
        public static long NanoTicks
        {
            get { return (long)(Stopwatch.GetTimestamp() * (1000000000.0 / Stopwatch.Frequency)); }
        }
    }

    public static class IOMemory
    {
        // A /proc/meminfo value in bytes, 0 when not there.
        private static long ReadMemoryInfo(string Key)
        {
            try
            {
                if (!File.Exists("/proc/meminfo")) return 0L;
                foreach (string Line in File.ReadAllLines("/proc/meminfo"))
                {
                    if (!Line.StartsWith(Key + ":")) continue;
                    string[] Parts = Line.Substring(Key.Length + 1).Trim().Split(' ');
                    long Value;
                    if (long.TryParse(Parts[0], out Value))
                        return Parts.Length > 1 && Parts[Parts.Length - 1] == "kB" ? Value * 1024L : Value;
                }
            }
            catch (Exception)
            {
            }
            return 0L;
        }

        /// <summary>
        /// Installed physical memory in bytes (0 when unknown).
        /// </summary>
        public static long TotalPhyscialMemory { get { return ReadMemoryInfo("MemTotal"); } }

        /// <summary>
        /// True when Size bytes can be had without swapping (true when unknown).
        /// </summary>
        public static bool IsMemoryAvailable(ulong Size)
        {
            long Available = ReadMemoryInfo("MemAvailable");
            if (Available <= 0L) return true;
            return Size <= (ulong)Available;
        }
    }

    public static class IOVersionInfo
    {
        public static string WindowVersion { get { return Environment.OSVersion.VersionString; } }

        public static string CSDVersion { get { return Environment.OSVersion.ServicePack; } }
    }

    /// <summary>
    /// A byte buffer used as the chunk of a copy.
    /// </summary>
    public class IOFileMemory
    {
        private byte[] MyMemory;

        public IOFileMemory(long Size)
        {
            MyMemory = new byte[Math.Max(Size, 1L)];
        }

        public byte[] Memory { get { return MyMemory; } }

        public int SSize { get { return MyMemory == null ? 0 : MyMemory.Length; } }

        public void Release()
        {
            MyMemory = null;
        }
    }

    /// <summary>
    /// One entry of a dropped or pasted file list: a folder, a file at Path, or data that only the
    /// drop's data object holds (Memory).
    /// </summary>
    public class IOFileProtectedItem
    {
        public IOFileProtectedItemType Type { get; set; }
        public string Name { get; set; }
        public string Path { get; set; }
        public long Size { get; set; }
    }

    /// <summary>
    /// Reads the contents stream (an IStream pointer) of a drop. COM streams come only from Windows
    /// shells, so on this platform the calls fail unless the runtime can wrap the pointer.
    /// </summary>
    public static class IODragDrop
    {
        public static bool ResetStream(IntPtr Stream, ulong Size)
        {
            if (Stream == IntPtr.Zero) return false;
            try
            {
                IStream Source = (IStream)Marshal.GetObjectForIUnknown(Stream);
                Source.Seek(0L, 0, IntPtr.Zero);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        public static bool CopyStreamToMemory(IntPtr Stream, IOFileMemory Memory, uint Size)
        {
            if (Stream == IntPtr.Zero || Memory == null || Memory.Memory == null || Size > Memory.Memory.Length) return false;
            IntPtr CountPointer = Marshal.AllocHGlobal(4);
            try
            {
                IStream Source = (IStream)Marshal.GetObjectForIUnknown(Stream);
                byte[] Chunk = new byte[Size];
                int Done = 0;
                while (Done < Size)
                {
                    Source.Read(Chunk, (int)Size - Done, CountPointer);
                    int Count = Marshal.ReadInt32(CountPointer);
                    if (Count <= 0) return false;
                    Buffer.BlockCopy(Chunk, 0, Memory.Memory, Done, Count);
                    Done += Count;
                }
                return true;
            }
            catch (Exception)
            {
                return false;
            }
            finally
            {
                Marshal.FreeHGlobal(CountPointer);
            }
        }
    }

    /// <summary>
    /// Volume arrival and removal notices of one volume. This platform sends none.
    /// </summary>
    public class IODeviceNotification
    {
    }
}
