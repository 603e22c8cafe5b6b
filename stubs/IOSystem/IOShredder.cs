// Stand-in for the author's IOSystem library (file-system helpers): IOShredder, which wipes one file
// by overwriting it with random bytes in chunks, then renames it to a random name and deletes it.
using System;
using System.IO;

namespace IOSystem
{
    public class IOShredder
    {
        private const int DefaultMemorySize = 1048576;

        private FileStream MyStream;
        private string MyPath;
        private byte[] MyMemory;
        private Random MyRandom;
        private long MySize;
        private int MyCount;
        private int MyPass;
        private long MyPassPosition;

        public IOShredder() : this(null)
        {
        }

        // Memory: random bytes to write (an IOFile's random memory); null makes its own.
        internal IOShredder(byte[] Memory)
        {
            MyMemory = Memory;
            MyRandom = new Random();
        }

        public long Size { get { return MySize; } }

        /// <summary>
        /// Progress over all passes, scaled to 0 ... Size.
        /// </summary>
        public long Position
        {
            get
            {
                if (MyCount == 0) return MyStream == null ? MySize : 0L;
                return (long)(((double)MyPass * MySize + MyPassPosition) / MyCount);
            }
        }

        public bool HasNext { get { return MyStream != null && MyPass < MyCount; } }

        public bool OpenFile(string Path)
        {
            Release();
            IOFile.ClearError();
            try
            {
                MyStream = new FileStream(Path, FileMode.Open, FileAccess.ReadWrite, FileShare.None);
                MyPath = Path;
                MySize = MyStream.Length;
                MyCount = 0;
                MyPass = 0;
                MyPassPosition = 0L;
                return true;
            }
            catch (Exception Error)
            {
                IOFile.SetError(Error);
                MyStream = null;
                return false;
            }
        }

        /// <summary>
        /// Prepares Count overwrite passes.
        /// </summary>
        public bool Install(int Count)
        {
            if (MyStream == null || Count < 1) return false;
            if (MyMemory == null)
            {
                MyMemory = new byte[DefaultMemorySize];
                MyRandom.NextBytes(MyMemory);
            }
            MyCount = Count;
            MyPass = 0;
            MyPassPosition = 0L;
            try
            {
                MyStream.Seek(0L, SeekOrigin.Begin);
                return true;
            }
            catch (Exception Error)
            {
                IOFile.SetError(Error);
                return false;
            }
        }

        /// <summary>
        /// Overwrites the next chunk.
        /// </summary>
        public bool RunNext()
        {
            if (!HasNext) return false;
            IOFile.ClearError();
            try
            {
                int Length = (int)Math.Min(MyMemory.Length, MySize - MyPassPosition);
                MyStream.Write(MyMemory, 0, Length);
                MyPassPosition += Length;
                if (MyPassPosition >= MySize)
                {
                    // Each pass reaches the disk before the next one starts with new random bytes.
                    MyStream.Flush(true);
                    MyPass++;
                    MyPassPosition = 0L;
                    MyStream.Seek(0L, SeekOrigin.Begin);
                    if (MyPass < MyCount) MyRandom.NextBytes(MyMemory);
                }
                return true;
            }
            catch (Exception Error)
            {
                IOFile.SetError(Error);
                return false;
            }
        }

        /// <summary>
        /// Closes the file and leaves it where it is.
        /// </summary>
        public void Release()
        {
            if (MyStream != null)
            {
                try { MyStream.Dispose(); }
                catch (Exception) { }
            }
            MyStream = null;
        }

        /// <summary>
        /// Closes the file, renames it to a random name and deletes it.
        /// </summary>
        public bool Close()
        {
            return Finish() == IOSystemErrorType.None;
        }

        // Close with the failing step: Move (rename) or Delete.
        internal IOSystemErrorType Finish()
        {
            if (MyPath == null) return IOSystemErrorType.FileDestroy;
            Release();
            string RandomName = RandomPath(MyPath);
            try
            {
                File.Move(MyPath, RandomName);
            }
            catch (Exception Error)
            {
                IOFile.SetError(Error);
                return IOSystemErrorType.Move;
            }
            try
            {
                File.Delete(RandomName);
            }
            catch (Exception Error)
            {
                IOFile.SetError(Error);
                return IOSystemErrorType.Delete;
            }
            MyPath = null;
            return IOSystemErrorType.None;
        }

        // A free random name of the same length (at least 8 letters) in the same folder.
        internal static string RandomPath(string Path)
        {
            string TrimmedPath = Path.TrimEnd('/', '\\');
            string Folder = IOFile.GetDirectoryNameWithSeparator(TrimmedPath);
            int Length = Math.Max(8, IOFile.GetFileName(TrimmedPath).Length);
            Random Random = new Random();
            const string Letters = "abcdefghijklmnopqrstuvwxyz0123456789";
            for (;;)
            {
                char[] Name = new char[Length];
                for (int Index = 0; Index < Length; Index++)
                    Name[Index] = Letters[Random.Next(Letters.Length)];
                string Result = Folder + new string(Name);
                if (!File.Exists(Result) && !Directory.Exists(Result)) return Result;
            }
        }
    }
}
