// Stand-in for the author's IOSystem library (file-system helpers): IOBinaryWriter / IOBinaryReader,
// typed values in a binary file (help documents .tdhw/.tdhr). Layout, little-endian: integers at
// their width, Boolean 1 byte, Double 8, WChar 2 (UTF-16), Point/Size two Int32, Padding four Int32
// (Left, Top, Right, Bottom), String and arrays an Int32 count (-1 for null) then the items, strings
// in UTF-16; StringChar is UTF-16 without a count, StringFourChar four ASCII bytes.
// A writer without a created file only counts (Size, Position), which measures a save.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Text;
using System.Windows.Forms;

namespace IOSystem
{
    /// <summary>
    /// One file of a reader or writer.
    /// </summary>
    public class IOBinaryFileItem
    {
        private FileStream MyStream;

        internal string Path { get; private set; }
        public long Size { get; private set; }

        internal IOBinaryFileItem(string Path, FileStream Stream)
        {
            this.Path = Path;
            MyStream = Stream;
            UpdateSize();
        }

        /// <summary>
        /// Reads the current length of the file into Size.
        /// </summary>
        public void UpdateSize()
        {
            try
            {
                if (MyStream != null)
                {
                    if (MyStream.CanWrite) MyStream.Flush();
                    Size = MyStream.Length;
                }
                else if (File.Exists(Path))
                {
                    Size = new FileInfo(Path).Length;
                }
            }
            catch (Exception)
            {
            }
        }

        internal void Detach()
        {
            MyStream = null;
        }
    }

    /// <summary>
    /// The writer as the letter items save through it.
    /// </summary>
    public interface IIOBinaryWriter
    {
        bool HasError { get; }
        void SetInt32(int Value);
        void SetDouble(double Value);
        void SetWChar(char Value);
        void SetSize(Size Value);
        void SetSizeToInt16(Size Value);
    }

    public class IOBinaryWriter : IIOBinaryWriter
    {
        private int MyBufferSize;
        private FileStream MyStream;
        private List<IOBinaryFileItem> MyFileList;
        private long MyPosition;
        private long MySize;

        /// <summary>
        /// BufferSize: bytes buffered before they go to the file.
        /// </summary>
        public IOBinaryWriter(int BufferSize)
        {
            MyBufferSize = Math.Max(BufferSize, 4096);
            MyFileList = new List<IOBinaryFileItem>();
        }

        /// <summary>
        /// Set when a write failed; later writes are skipped.
        /// </summary>
        public bool HasError { get; private set; }

        /// <summary>
        /// Error code a part stores before it writes, handed back by the caller on failure.
        /// </summary>
        public int LastID { get; set; }

        public long Position { get { return MyPosition; } }

        /// <summary>
        /// Bytes written (or counted) so far.
        /// </summary>
        public long Size { get { return MySize; } }

        public List<IOBinaryFileItem> FileList { get { return MyFileList; } }

        /// <summary>
        /// Creates the file (an existing one is replaced). FileSize is the size the caller expects;
        /// the file always takes the size that is written.
        /// </summary>
        public bool Create(string FilePath, long FileSize)
        {
            Close();
            IOFile.ClearError();
            try
            {
                MyStream = new FileStream(FilePath, FileMode.Create, FileAccess.ReadWrite, FileShare.Read, MyBufferSize);
                MyFileList.Add(new IOBinaryFileItem(FilePath, MyStream));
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
        /// Moves the write position (a header written first can be filled in later).
        /// </summary>
        public bool SetPosition(long Position)
        {
            if (Position < 0L) return false;
            if (MyStream != null)
            {
                try
                {
                    MyStream.Seek(Position, SeekOrigin.Begin);
                }
                catch (Exception)
                {
                    HasError = true;
                    return false;
                }
            }
            MyPosition = Position;
            return true;
        }

        /// <summary>
        /// Flushes and closes the file and starts over (size counting from 0).
        /// </summary>
        public void Close()
        {
            if (MyStream != null)
            {
                try { MyStream.Dispose(); }
                catch (Exception) { HasError = true; }
            }
            foreach (IOBinaryFileItem Item in MyFileList)
                Item.Detach();
            MyStream = null;
            MyFileList = new List<IOBinaryFileItem>();
            MyPosition = 0L;
            MySize = 0L;
            HasError = false;
        }

        /// <summary>
        /// Closes and deletes the files written, as after a failed save.
        /// </summary>
        public void Delete()
        {
            List<IOBinaryFileItem> Items = MyFileList;
            Close();
            foreach (IOBinaryFileItem Item in Items)
            {
                try { File.Delete(Item.Path); }
                catch (Exception) { }
            }
        }

        private void Write(byte[] Bytes)
        {
            if (HasError) return;
            if (MyStream != null)
            {
                try
                {
                    MyStream.Write(Bytes, 0, Bytes.Length);
                }
                catch (Exception Error)
                {
                    IOFile.SetError(Error);
                    HasError = true;
                    return;
                }
            }
            MyPosition += Bytes.Length;
            if (MyPosition > MySize) MySize = MyPosition;
        }

        public void SetBoolean(bool Value) { Write(new byte[] { Value ? (byte)1 : (byte)0 }); }
        public void SetUInt8(byte Value) { Write(new byte[] { Value }); }
        public void SetUInt16(ushort Value) { Write(BitConverter.GetBytes(Value)); }
        public void SetUInt32(uint Value) { Write(BitConverter.GetBytes(Value)); }
        public void SetInt32(int Value) { Write(BitConverter.GetBytes(Value)); }
        public void SetInt64(long Value) { Write(BitConverter.GetBytes(Value)); }
        public void SetDouble(double Value) { Write(BitConverter.GetBytes(Value)); }
        public void SetWChar(char Value) { Write(BitConverter.GetBytes(Value)); }

        public void SetString(string Value)
        {
            if (Value == null)
            {
                SetInt32(-1);
                return;
            }
            SetInt32(Value.Length);
            Write(Encoding.Unicode.GetBytes(Value));
        }

        /// <summary>
        /// The characters only; the reader must know the count.
        /// </summary>
        public void SetStringChar(string Value)
        {
            Write(Encoding.Unicode.GetBytes(Value ?? string.Empty));
        }

        /// <summary>
        /// Exactly four ASCII characters (shorter text is padded with zeros).
        /// </summary>
        public void SetStringFourChar(string Value)
        {
            byte[] Bytes = new byte[4];
            Encoding.ASCII.GetBytes((Value ?? string.Empty).PadRight(4, '\0'), 0, 4, Bytes, 0);
            Write(Bytes);
        }

        public void SetByteArray(byte[] Value)
        {
            if (Value == null)
            {
                SetInt32(-1);
                return;
            }
            SetInt32(Value.Length);
            Write(Value);
        }

        public void SetUInt32Array(uint[] Value)
        {
            if (Value == null)
            {
                SetInt32(-1);
                return;
            }
            SetInt32(Value.Length);
            byte[] Bytes = new byte[Value.Length * 4];
            Buffer.BlockCopy(Value, 0, Bytes, 0, Bytes.Length);
            Write(Bytes);
        }

        public void SetPoint(Point Value) { SetPoint(Value.X, Value.Y); }

        public void SetPoint(int X, int Y)
        {
            SetInt32(X);
            SetInt32(Y);
        }

        public void SetPointToSByte(sbyte X, sbyte Y) { Write(new byte[] { (byte)X, (byte)Y }); }

        public void SetSize(Size Value) { SetSize(Value.Width, Value.Height); }

        public void SetSize(int Width, int Height)
        {
            SetInt32(Width);
            SetInt32(Height);
        }

        public void SetSizeToInt16(Size Value)
        {
            Write(BitConverter.GetBytes((short)Value.Width));
            Write(BitConverter.GetBytes((short)Value.Height));
        }

        public void SetPadding(Padding Value) { SetPadding(Value.Left, Value.Top, Value.Right, Value.Bottom); }

        public void SetPadding(int Left, int Top, int Right, int Bottom)
        {
            SetInt32(Left);
            SetInt32(Top);
            SetInt32(Right);
            SetInt32(Bottom);
        }
    }

    public class IOBinaryReader
    {
        private int MyBufferSize;
        private FileStream MyStream;
        private List<IOBinaryFileItem> MyFileList;

        public IOBinaryReader(int BufferSize)
        {
            MyBufferSize = Math.Max(BufferSize, 4096);
            MyFileList = new List<IOBinaryFileItem>();
        }

        /// <summary>
        /// Set when a read failed or ran past the end; later reads give default values.
        /// </summary>
        public bool HasError { get; private set; }

        /// <summary>
        /// Error code a part stores before it reads, handed back by the caller on failure.
        /// </summary>
        public int LastID { get; set; }

        /// <summary>
        /// Total size of the open file(s).
        /// </summary>
        public long Size { get; private set; }

        public List<IOBinaryFileItem> FileList { get { return MyFileList; } }

        /// <summary>
        /// Opens the file for reading; Share is a System.IO.FileShare value (3: others may read and
        /// write).
        /// </summary>
        public bool Open(string FilePath, int Share)
        {
            Close();
            IOFile.ClearError();
            if (string.IsNullOrEmpty(FilePath)) return false;
            try
            {
                MyStream = new FileStream(FilePath, FileMode.Open, FileAccess.Read, (FileShare)Share, MyBufferSize);
                MyFileList.Add(new IOBinaryFileItem(FilePath, MyStream));
                Size = MyStream.Length;
                return true;
            }
            catch (Exception Error)
            {
                IOFile.SetError(Error);
                MyStream = null;
                return false;
            }
        }

        public void Close()
        {
            if (MyStream != null)
            {
                try { MyStream.Dispose(); }
                catch (Exception) { }
            }
            foreach (IOBinaryFileItem Item in MyFileList)
                Item.Detach();
            MyStream = null;
            MyFileList = new List<IOBinaryFileItem>();
            Size = 0L;
            HasError = false;
            LastID = 0;
        }

        // Count bytes, or null (and HasError) when they are not there.
        private byte[] Read(long Count)
        {
            if (HasError || MyStream == null || Count < 0L)
            {
                HasError = true;
                return null;
            }
            try
            {
                if (Count > Size - MyStream.Position)
                {
                    HasError = true;
                    return null;
                }
                byte[] Bytes = new byte[Count];
                int Done = 0;
                while (Done < Bytes.Length)
                {
                    int Length = MyStream.Read(Bytes, Done, Bytes.Length - Done);
                    if (Length <= 0)
                    {
                        HasError = true;
                        return null;
                    }
                    Done += Length;
                }
                return Bytes;
            }
            catch (Exception)
            {
                HasError = true;
                return null;
            }
        }

        public bool GetBoolean() { byte[] Bytes = Read(1); return Bytes != null && Bytes[0] != 0; }
        public byte GetUInt8() { byte[] Bytes = Read(1); return Bytes == null ? (byte)0 : Bytes[0]; }
        public sbyte GetInt8() { byte[] Bytes = Read(1); return Bytes == null ? (sbyte)0 : (sbyte)Bytes[0]; }
        public short GetInt16() { byte[] Bytes = Read(2); return Bytes == null ? (short)0 : BitConverter.ToInt16(Bytes, 0); }
        public ushort GetUInt16() { byte[] Bytes = Read(2); return Bytes == null ? (ushort)0 : BitConverter.ToUInt16(Bytes, 0); }
        public int GetInt32() { byte[] Bytes = Read(4); return Bytes == null ? 0 : BitConverter.ToInt32(Bytes, 0); }
        public uint GetUInt32() { byte[] Bytes = Read(4); return Bytes == null ? 0U : BitConverter.ToUInt32(Bytes, 0); }
        public long GetInt64() { byte[] Bytes = Read(8); return Bytes == null ? 0L : BitConverter.ToInt64(Bytes, 0); }
        public double GetDouble() { byte[] Bytes = Read(8); return Bytes == null ? 0.0 : BitConverter.ToDouble(Bytes, 0); }
        public char GetWChar() { byte[] Bytes = Read(2); return Bytes == null ? '\0' : BitConverter.ToChar(Bytes, 0); }

        // An Int32 count: -1 gives null, a count below -1 is an error.
        private int GetCount(out bool IsNull)
        {
            int Count = GetInt32();
            IsNull = Count == -1 || HasError;
            if (Count < -1) HasError = true;
            return Count;
        }

        public string GetString()
        {
            bool IsNull;
            int Count = GetCount(out IsNull);
            if (IsNull || HasError) return null;
            byte[] Bytes = Read(Count * 2L);
            return Bytes == null ? null : Encoding.Unicode.GetString(Bytes);
        }

        /// <summary>
        /// Count characters written by SetStringChar.
        /// </summary>
        public string GetStringChar(int Count)
        {
            byte[] Bytes = Read(Count * 2L);
            return Bytes == null ? null : Encoding.Unicode.GetString(Bytes);
        }

        public string GetStringFourChar()
        {
            byte[] Bytes = Read(4);
            return Bytes == null ? null : Encoding.ASCII.GetString(Bytes).TrimEnd('\0');
        }

        public byte[] GetByteArray()
        {
            bool IsNull;
            int Count = GetCount(out IsNull);
            if (IsNull || HasError) return null;
            return Read(Count);
        }

        public uint[] GetUInt32Array()
        {
            bool IsNull;
            int Count = GetCount(out IsNull);
            if (IsNull || HasError) return null;
            byte[] Bytes = Read(Count * 4L);
            if (Bytes == null) return null;
            uint[] Result = new uint[Count];
            Buffer.BlockCopy(Bytes, 0, Result, 0, Bytes.Length);
            return Result;
        }

        public Point GetPoint()
        {
            int X = GetInt32();
            int Y = GetInt32();
            return new Point(X, Y);
        }

        public Size GetSize()
        {
            int Width = GetInt32();
            int Height = GetInt32();
            return new Size(Width, Height);
        }

        public Padding GetPadding()
        {
            int Left = GetInt32();
            int Top = GetInt32();
            int Right = GetInt32();
            int Bottom = GetInt32();
            return new Padding(Left, Top, Right, Bottom);
        }
    }
}
