// Stand-in for the author's TDMedia library (media players, thumbnails, file reading, downloads):
// the memory blocks that media is opened from (downloads, memory files, pointers into them).
using System;
using System.IO;

namespace TDMedia
{
    /// <summary>
    /// The bytes of a download, filled by TDInternet on its thread while other threads read how far
    /// it got (Position, Size) or open players on it.
    /// </summary>
    public class TDDownloadMemory
    {
        private readonly object MyLock = new object();
        private byte[] MyBuffer = new byte[0];
        private long MyPosition;
        private long MySize;
        private bool MyComplete;

        /// <summary>Bytes received so far.</summary>
        public long Position
        {
            get { lock (MyLock) return MyPosition; }
        }

        /// <summary>Bytes expected in all (the bytes received while the length is not known).</summary>
        public long Size
        {
            get { lock (MyLock) return Math.Max(MySize, MyPosition); }
        }

        /// <summary>True when the whole download has arrived.</summary>
        public bool Complete
        {
            get { lock (MyLock) return MyComplete; }
        }

        internal void SetSize(long Size)
        {
            lock (MyLock) MySize = Size;
        }

        internal void SetComplete()
        {
            lock (MyLock)
            {
                MySize = MyPosition;
                MyComplete = true;
            }
        }

        internal void Write(byte[] Data, int Count)
        {
            lock (MyLock)
            {
                if (MyPosition + Count > MyBuffer.Length)
                {
                    long Capacity = Math.Max(Math.Max(MySize, MyPosition + Count), MyBuffer.Length * 2L);
                    Array.Resize(ref MyBuffer, (int)Math.Min(Capacity, int.MaxValue));
                }
                Buffer.BlockCopy(Data, 0, MyBuffer, (int)MyPosition, Count);
                MyPosition += Count;
            }
        }

        /// <summary>A copy of the bytes received so far.</summary>
        internal byte[] GetBytes()
        {
            lock (MyLock)
            {
                byte[] Result = new byte[MyPosition];
                Buffer.BlockCopy(MyBuffer, 0, Result, 0, (int)MyPosition);
                return Result;
            }
        }

        /// <summary>The whole download, or null while it is not complete.</summary>
        public byte[] ToArray()
        {
            if (!Complete) return null;
            return GetBytes();
        }

        /// <summary>Writes the complete download to a file.</summary>
        public bool SaveToFile(string FilePath)
        {
            byte[] Data = ToArray();
            if (Data == null) return false;
            try
            {
                File.WriteAllBytes(FilePath, Data);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }
    }

    /// <summary>A block of media bytes kept in memory (e.g. a player stored inside a help document).</summary>
    public class TDFileMemory
    {
        private TDMemoryPointer MyMemory;

        /// <summary>The block as a pointer the players open.</summary>
        public TDMemoryPointer Memory
        {
            get { return MyMemory; }
        }

        public static TDFileMemory FromByteArray(byte[] ByteArray)
        {
            if (ByteArray == null) return null;
            TDFileMemory Result = new TDFileMemory();
            Result.MyMemory = new TDMemoryPointer(ByteArray);
            return Result;
        }
    }

    /// <summary>Points at media bytes in memory.</summary>
    public class TDMemoryPointer
    {
        private readonly byte[] MyData;

        internal TDMemoryPointer(byte[] Data)
        {
            MyData = Data;
        }

        internal byte[] Data
        {
            get { return MyData; }
        }
    }
}
