// Stand-in for the author's TDMedia library (media players, thumbnails, file reading, downloads):
// TDInternet, a chunked download over HTTP (System.Net) or from a local file into a TDDownloadMemory.
using System;
using System.IO;
using System.Net;

namespace TDMedia
{
    /// <summary>
    /// One download at a time: Open* starts it, each ReadNext moves one chunk into DownloadMemory
    /// (and into the file made by CreateFileAlways), HasNext turns false at the end.
    /// </summary>
    public class TDInternet
    {
        private const int DefaultReadSize = 65535;

        private WebResponse MyResponse;
        private Stream MyStream;
        private FileStream MyFile;
        private TDDownloadMemory MyMemory;
        private TDInternetError MyError;
        private byte[] MyChunk;
        private bool MyHasNext;
        private bool MyIsHttp;

        public TDDownloadMemory DownloadMemory
        {
            get { return MyMemory; }
        }

        public TDInternetError Error
        {
            get { return MyError; }
        }

        /// <summary>True while a source is open (also after its last chunk, until Close).</summary>
        public bool HasHandle
        {
            get { return MyStream != null; }
        }

        /// <summary>True while chunks are left to read.</summary>
        public bool HasNext
        {
            get { return MyStream != null && MyHasNext; }
        }

        public long Position
        {
            get { return MyMemory == null ? 0 : MyMemory.Position; }
        }

        public long Size
        {
            get { return MyMemory == null ? 0 : MyMemory.Size; }
        }

        private void Start(Stream Stream, long Size, int ReadSize, bool IsHttp)
        {
            MyStream = Stream;
            MyMemory = new TDDownloadMemory();
            if (Size >= 0) MyMemory.SetSize(Size);
            MyChunk = new byte[ReadSize > 0 ? ReadSize : DefaultReadSize];
            MyHasNext = true;
            MyIsHttp = IsHttp;
        }

        /// <summary>Sends a GET request; a refused or missing resource is an OpenFile error, anything else Disconnect.</summary>
        public bool OpenHttp(string Url, string UserAgent)
        {
            Release();
            try
            {
                HttpWebRequest Request = (HttpWebRequest)WebRequest.Create(Url);
                Request.UserAgent = UserAgent;
                MyResponse = Request.GetResponse();
                Start(MyResponse.GetResponseStream(), MyResponse.ContentLength, DefaultReadSize, true);
                return true;
            }
            catch (WebException Exception)
            {
                if (Exception.Response != null) Exception.Response.Close();
                MyError = Exception.Status == WebExceptionStatus.ProtocolError ? TDInternetError.OpenFile : TDInternetError.Disconnect;
            }
            catch (Exception)
            {
                MyError = TDInternetError.OpenFile;
            }
            Close();
            return false;
        }

        /// <summary>Reads a local file in chunks of ReadSize bytes, starting at Position.</summary>
        public bool OpenFile(string FilePath, int ReadSize, long Position)
        {
            Release();
            try
            {
                FileStream Stream = new FileStream(FilePath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
                Stream.Position = Position;
                Start(Stream, Stream.Length - Position, ReadSize, false);
                return true;
            }
            catch (Exception)
            {
                MyError = TDInternetError.OpenFile;
                return false;
            }
        }

        /// <summary>Creates (or empties) a file that receives the download, including what has arrived already.</summary>
        public bool CreateFileAlways(string FilePath)
        {
            try
            {
                if (MyFile != null) MyFile.Dispose();
                MyFile = new FileStream(FilePath, FileMode.Create, FileAccess.Write);
                if (MyMemory != null)
                {
                    byte[] Data = MyMemory.GetBytes();
                    MyFile.Write(Data, 0, Data.Length);
                }
                return true;
            }
            catch (Exception)
            {
                MyFile = null;
                MyError = TDInternetError.Write;
                return false;
            }
        }

        /// <summary>Moves the next chunk; false with Error set when reading, writing or memory fails.</summary>
        public bool ReadNext()
        {
            if (!HasNext) return false;
            int Count;
            try
            {
                Count = MyStream.Read(MyChunk, 0, MyChunk.Length);
            }
            catch (Exception)
            {
                MyError = MyIsHttp ? TDInternetError.Disconnect : TDInternetError.Read;
                return false;
            }
            if (Count == 0)
            {
                MyHasNext = false;
                MyMemory.SetComplete();
                if (MyFile != null) MyFile.Flush();
                return true;
            }
            try
            {
                MyMemory.Write(MyChunk, Count);
            }
            catch (OutOfMemoryException)
            {
                MyError = TDInternetError.Memory;
                return false;
            }
            try
            {
                if (MyFile != null) MyFile.Write(MyChunk, 0, Count);
            }
            catch (Exception)
            {
                MyError = TDInternetError.Write;
                return false;
            }
            return true;
        }

        /// <summary>Closes the source and the file; DownloadMemory stays.</summary>
        public void Close()
        {
            if (MyStream != null) MyStream.Dispose();
            if (MyResponse != null) MyResponse.Close();
            if (MyFile != null) MyFile.Dispose();
            MyStream = null;
            MyResponse = null;
            MyFile = null;
            MyHasNext = false;
        }

        /// <summary>Closes everything and forgets the download.</summary>
        public void Release()
        {
            Close();
            MyMemory = null;
            MyError = TDInternetError.None;
        }
    }
}
