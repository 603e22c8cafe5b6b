// Stand-in for the author's TDMedia library (media players, thumbnails, file reading, downloads):
// the thumbnail makers and the file-header reader. Pictures, GIF frames and icons are decoded and
// scaled for real (System.Drawing); audio gives its real ID3 tags and cover, video its real size
// and length with black frames, documents are recognised but not rendered (no page image).
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Text;
using TDDraw;

namespace TDMedia
{
    /// <summary>Tells the kind of a file from its first bytes.</summary>
    public class TDFileReader
    {
        private TDHeaderType MyHeaderType;

        /// <summary>Reads the header; false when the file cannot be read or its kind is not known.</summary>
        public bool OpenSource(string FilePath)
        {
            TDHeaderType? Type = ReadHeader(ReadHead(FilePath));
            if (Type == null) return false;
            MyHeaderType = Type.Value;
            return true;
        }

        public TDHeaderType HeaderType
        {
            get { return MyHeaderType; }
        }

        /// <summary>The header is read at once, so nothing stays open.</summary>
        public void Release()
        {
        }

        /// <summary>The first bytes of a file, or null when it cannot be read.</summary>
        internal static byte[] ReadHead(string FilePath)
        {
            byte[] Head = new byte[16];
            try
            {
                using (FileStream Stream = new FileStream(FilePath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                    Array.Resize(ref Head, Stream.Read(Head, 0, Head.Length));
                return Head;
            }
            catch (Exception)
            {
                return null;
            }
        }

        internal static TDHeaderType? ReadHeader(byte[] Head)
        {
            if (Head == null) return null;
            if (TDMediaData.StartsWith(Head, 0, "GIF8")) return TDHeaderType.GIF89a;
            if (TDMediaIcon.IsAniHeader(Head)) return TDHeaderType.ANI;
            if (TDMediaIcon.IsIconHeader(Head, 0)) return TDMediaData.Int16(Head, 2) == 2 ? TDHeaderType.CUR : TDHeaderType.ICO;
            if (TDMediaData.StartsWith(Head, 0, "RIFF") && TDMediaData.StartsWith(Head, 8, "AVI ")) return TDHeaderType.AVI;
            if (TDMediaData.StartsWith(Head, 0, "RIFF") && TDMediaData.StartsWith(Head, 8, "WAVE")) return TDHeaderType.Audio;
            if (TDMediaData.StartsWith(Head, 0, "\x30\x26\xB2\x75\x8E\x66\xCF\x11")) return TDHeaderType.WMV;
            if (TDMediaData.StartsWith(Head, 0, "\0\0\x01\xBA") || TDMediaData.StartsWith(Head, 0, "\0\0\x01\xB3") ||
                TDMediaData.StartsWith(Head, 4, "ftyp") || TDMediaData.StartsWith(Head, 0, "ID3") ||
                (Head.Length >= 2 && Head[0] == 0xFF && (Head[1] & 0xE0) == 0xE0)) return TDHeaderType.MPEG;
            if (TDMediaData.StartsWith(Head, 0, "\xD0\xCF\x11\xE0\xA1\xB1\x1A\xE1")) return TDHeaderType.Ole;
            if (TDMediaData.StartsWith(Head, 0, "%PDF")) return TDHeaderType.PDF;
            if (TDMediaData.StartsWith(Head, 0, "\xFFWPC")) return TDHeaderType.WP;
            if (TDMediaData.StartsWith(Head, 0, "{\\rtf")) return TDHeaderType.RTF;
            if (TDMediaData.StartsWith(Head, 0, "PK\x03\x04")) return TDHeaderType.ZIP;
            if (TDMediaData.StartsWith(Head, 0, "TDDP")) return TDHeaderType.TDDP;
            if (TDMediaData.StartsWith(Head, 0, "TDDV")) return TDHeaderType.TDDV;
            return null;
        }
    }

    /// <summary>Decodes a picture for its thumbnail; GIFs and icons are only recognised (HasGIF, HasICON).</summary>
    public class TDImageThumbnail
    {
        private Bitmap MyImage;
        private TDFileType MyFileType;
        private bool MyHasGIF;
        private bool MyHasICON;
        private bool MyHasAlpha;
        private int MyWidth;
        private int MyHeight;

        public bool OpenSource(string FilePath)
        {
            Release();
            byte[] Data = TDMediaData.FromFile(FilePath);
            MyHasGIF = TDMediaData.StartsWith(Data, 0, "GIF8");
            MyHasICON = TDMediaIcon.IsIconHeader(Data, 0);
            if (MyHasGIF || MyHasICON)
            {
                MyFileType = MyHasGIF ? TDFileType.AnimateGIF : TDFileType.ICO;
                return true;
            }
            MyImage = TDMediaDraw.Decode(Data);
            if (MyImage == null) return false;
            MyFileType = TDFileType.Image;
            MyWidth = MyImage.Width;
            MyHeight = MyImage.Height;
            MyHasAlpha = TDMediaDraw.HasAlpha(MyImage);
            return true;
        }

        public TDFileType FileType
        {
            get { return MyFileType; }
        }

        public bool HasGIF
        {
            get { return MyHasGIF; }
        }

        public bool HasICON
        {
            get { return MyHasICON; }
        }

        /// <summary>True when some pixel is not opaque (still valid after Release).</summary>
        public bool HasAlpha
        {
            get { return MyHasAlpha; }
        }

        public int Width
        {
            get { return MyWidth; }
        }

        public int Height
        {
            get { return MyHeight; }
        }

        /// <summary>Scales the whole picture onto the whole image.</summary>
        public void MakeImage(IntPtr Memory, int Width, int Height)
        {
            if (MyImage == null) return;
            TDMediaDraw.Draw(Memory, Width, Height, MyImage, new RectangleF(0, 0, Width, Height), new RectangleF(0, 0, MyWidth, MyHeight), null, true);
        }

        /// <summary>
        /// Scales the picture to fit the image keeping its aspect, centred and enlarged by Zoom;
        /// Quality from 100 up picks the slow, smooth filter.
        /// </summary>
        public void MakeImageQuality(double Zoom, int Quality, IntPtr Memory, int Width, int Height)
        {
            if (MyImage == null) return;
            RectangleF Rect = TDMediaDraw.Fit(MyWidth, MyHeight, new RectangleF(0, 0, Width, Height));
            Rect.Inflate((float)(Rect.Width * (Zoom - 1) / 2), (float)(Rect.Height * (Zoom - 1) / 2));
            TDMediaDraw.Draw(Memory, Width, Height, MyImage, Rect, new RectangleF(0, 0, MyWidth, MyHeight), null, Quality >= 100);
        }

        public void Release()
        {
            if (MyImage != null) MyImage.Dispose();
            MyImage = null;
        }
    }

    /// <summary>Frames of a GIF animation for its thumbnail.</summary>
    public class TDAnimateThumbnail
    {
        private TDMediaFrameList MyFrames;
        private int MyIndex;

        /// <summary>Colour under the frames.</summary>
        public uint BackColor { get; set; }

        public bool OpenSource(string FilePath)
        {
            Release();
            MyFrames = TDMediaFrameList.FromImage(TDMediaData.FromFile(FilePath));
            return MyFrames != null;
        }

        public int FrameCount
        {
            get { return MyFrames == null ? 0 : MyFrames.Frames.Count; }
        }

        public int Width
        {
            get { return FrameCount == 0 ? 0 : MyFrames.Frames[0].Width; }
        }

        public int Height
        {
            get { return FrameCount == 0 ? 0 : MyFrames.Frames[0].Height; }
        }

        /// <summary>Steps over frame Index: the next frame drawn is the one after it.</summary>
        public void MakeFrame(int Index)
        {
            MyIndex = Math.Max(0, Math.Min(Index + 1, FrameCount - 1));
        }

        /// <summary>Draws the current frame into DestRect.</summary>
        public bool MakeFrameImageQuality(IntPtr Memory, int Width, int Height, RectangleF DestRect, RectangleF SourceRect)
        {
            if (FrameCount == 0) return false;
            return TDMediaDraw.Draw(Memory, Width, Height, MyFrames.Frames[MyIndex], DestRect, SourceRect, BackColor, true);
        }

        /// <summary>Draws the first frame into DestRect.</summary>
        public bool MakeImageQuality(IntPtr Memory, int Width, int Height, RectangleF DestRect, RectangleF SourceRect)
        {
            if (FrameCount == 0) return false;
            return TDMediaDraw.Draw(Memory, Width, Height, MyFrames.Frames[0], DestRect, SourceRect, BackColor, true);
        }

        public void Release()
        {
            if (MyFrames != null)
                foreach (Bitmap Frame in MyFrames.Frames) Frame.Dispose();
            MyFrames = null;
            MyIndex = 0;
        }
    }

    /// <summary>
    /// Pictures of an icon, cursor or animated cursor for its thumbnail, or the version texts of a
    /// program file. Frame 0 stands for the whole file (its largest picture), frames 1 to Count - 1
    /// are the pictures (of an ANI: the largest picture of each step).
    /// </summary>
    public class TDSymbolThumbnail
    {
        public const int FileDescription = 0;
        public const int ProductName = 1;
        public const int ProductVersion = 2;
        public const int LegalCopyright = 3;

        private readonly List<Bitmap> MyPictures = new List<Bitmap>();
        private TDFileType MyFileType;
        private string[] MyResourceTextArray;

        /// <summary>Most frames to load, frame 0 included; -1 loads all.</summary>
        public int MaxCount { get; set; } = -1;

        public bool OpenSource(string FilePath)
        {
            Release();
            byte[] Data = TDMediaData.FromFile(FilePath);
            TDMediaIcon Icon = TDMediaIcon.Load(Data);
            if (Icon != null)
            {
                if (Icon.IsAnimated)
                    MyFileType = Icon.IsCursor ? TDFileType.AnimateCUR : TDFileType.AnimateICO;
                else
                    MyFileType = Icon.IsCursor ? TDFileType.CUR : TDFileType.ICO;
                List<Bitmap> Pictures = Icon.IsAnimated ? Icon.Frames.ConvertAll(TDMediaIcon.Largest) : Icon.Frames[0];
                MyPictures.Add(new Bitmap(TDMediaIcon.Largest(Pictures)));
                foreach (Bitmap Picture in Pictures)
                    if (MaxCount < 0 || MyPictures.Count < MaxCount) MyPictures.Add(new Bitmap(Picture));
                Icon.Dispose();
                return true;
            }
            if (TDMediaData.StartsWith(Data, 0, "MZ"))
            {
                // A program file: its version texts (no icons are taken from it).
                MyFileType = TDFileType.Resource;
                try
                {
                    FileVersionInfo Info = FileVersionInfo.GetVersionInfo(FilePath);
                    MyResourceTextArray = new string[4];
                    MyResourceTextArray[FileDescription] = TextOrNull(Info.FileDescription);
                    MyResourceTextArray[ProductName] = TextOrNull(Info.ProductName);
                    MyResourceTextArray[ProductVersion] = TextOrNull(Info.ProductVersion);
                    MyResourceTextArray[LegalCopyright] = TextOrNull(Info.LegalCopyright);
                }
                catch (Exception)
                {
                    MyResourceTextArray = null;
                }
                return true;
            }
            return false;
        }

        private static string TextOrNull(string Text)
        {
            return string.IsNullOrWhiteSpace(Text) ? null : Text.Trim();
        }

        public TDFileType FileType
        {
            get { return MyFileType; }
        }

        /// <summary>Frames of the file, frame 0 included (1 when it has no pictures).</summary>
        public int Count
        {
            get { return Math.Max(1, MyPictures.Count); }
        }

        /// <summary>Version texts by FileDescription, ProductName, ProductVersion, LegalCopyright; null for icons.</summary>
        public string[] ResourceTextArray
        {
            get { return MyResourceTextArray; }
        }

        public Size GetFrameSize(int Index)
        {
            if (Index < 0 || Index >= MyPictures.Count) return Size.Empty;
            return MyPictures[Index].Size;
        }

        public bool MakeFrameImageQuality(IntPtr Memory, int Width, int Height, int Index, RectangleF DestRect, RectangleF SourceRect)
        {
            if (Index < 0 || Index >= MyPictures.Count) return false;
            return TDMediaDraw.Draw(Memory, Width, Height, MyPictures[Index], DestRect, SourceRect, null, true);
        }

        public void Release()
        {
            foreach (Bitmap Picture in MyPictures) Picture.Dispose();
            MyPictures.Clear();
            MyResourceTextArray = null;
        }
    }

    /// <summary>
    /// Tags (ID3v2.3/2.4 text frames and cover picture, else ID3v1) of an audio file; the file must
    /// hold sound (WAV, MP3, MP4, AVI audio) or a tag.
    /// </summary>
    public class TDAudioThumbnail
    {
        private readonly bool MyUseImage = true;
        private readonly bool MyUseText = true;
        private Bitmap MyCover;
        private TDDrawImage MyImage;

        public TDAudioThumbnail()
        {
        }

        public TDAudioThumbnail(bool UseImage, bool UseText)
        {
            MyUseImage = UseImage;
            MyUseText = UseText;
        }

        public string Title { get; private set; } = string.Empty;
        public string Artist { get; private set; } = string.Empty;
        public string Album { get; private set; } = string.Empty;
        public string Band { get; private set; } = string.Empty;
        public string Genre { get; private set; } = string.Empty;
        public string Year { get; private set; } = string.Empty;
        public string Number { get; private set; } = string.Empty;
        public string Copyright { get; private set; } = string.Empty;

        public bool HasInfoText
        {
            get { return (Title + Artist + Album + Band + Genre + Year + Number + Copyright).Length > 0; }
        }

        /// <summary>The cover picture, or null.</summary>
        public TDDrawImage Image
        {
            get { return MyImage; }
        }

        public bool OpenSource(string FilePath)
        {
            try
            {
                using (FileStream Stream = new FileStream(FilePath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                    return Open(Stream, TDMediaInfo.FromFile(FilePath));
            }
            catch (Exception)
            {
                Release();
                return false;
            }
        }

        public bool OpenSource(TDDownloadMemory Memory)
        {
            return OpenBytes(TDMediaData.FromMemory(Memory));
        }

        public bool OpenSource(TDMemoryPointer Pointer)
        {
            return OpenBytes(TDMediaData.FromPointer(Pointer));
        }

        private bool OpenBytes(byte[] Data)
        {
            if (Data == null) return false;
            return Open(new MemoryStream(Data), TDMediaInfo.FromBytes(Data));
        }

        private bool Open(Stream Stream, TDMediaInfo Info)
        {
            Release();
            bool HasTag = ReadId3v2(Stream) | ReadId3v1(Stream);
            if (MyCover != null) MyImage = new TDDrawImage(new Bitmap(MyCover));
            return HasTag || (Info != null && Info.HasAudio);
        }

        private static int SyncSafe(byte[] Data, int Offset)
        {
            return (Data[Offset] & 0x7F) << 21 | (Data[Offset + 1] & 0x7F) << 14 | (Data[Offset + 2] & 0x7F) << 7 | (Data[Offset + 3] & 0x7F);
        }

        private bool ReadId3v2(Stream Stream)
        {
            byte[] Header = TDMediaData.ReadAt(Stream, 0, 10);
            if (!TDMediaData.StartsWith(Header, 0, "ID3") || (Header[3] != 3 && Header[3] != 4)) return false;
            bool Version4 = Header[3] == 4;
            byte[] Tag = TDMediaData.ReadAt(Stream, 10, SyncSafe(Header, 6));
            if (Tag == null) return false;
            int Position = 0;
            if ((Header[5] & 0x40) != 0 && Tag.Length >= 4)
                Position = Version4 ? SyncSafe(Tag, 0) : 4 + (int)((uint)Tag[0] << 24 | (uint)Tag[1] << 16 | (uint)Tag[2] << 8 | Tag[3]);
            while (Position + 10 <= Tag.Length && Tag[Position] != 0)
            {
                string Id = Encoding.ASCII.GetString(Tag, Position, 4);
                int Size = Version4 ? SyncSafe(Tag, Position + 4) : Tag[Position + 4] << 24 | Tag[Position + 5] << 16 | Tag[Position + 6] << 8 | Tag[Position + 7];
                int Body = Position + 10;
                if (Size <= 0 || Body + Size > Tag.Length) break;
                if (Id == "APIC")
                {
                    if (MyUseImage && MyCover == null) MyCover = ReadPicture(Tag, Body, Size);
                }
                else if (MyUseText && Id[0] == 'T')
                    SetText(Id, ReadText(Tag, Body, Size));
                Position = Body + Size;
            }
            return true;
        }

        private void SetText(string Id, string Text)
        {
            switch (Id)
            {
                case "TIT2": Title = Text; break;
                case "TPE1": Artist = Text; break;
                case "TALB": Album = Text; break;
                case "TPE2": Band = Text; break;
                case "TCON": Genre = Text; break;
                case "TYER": Year = Text; break;
                case "TDRC": Year = Text; break;
                case "TRCK": Number = Text; break;
                case "TCOP": Copyright = Text; break;
            }
        }

        private static Encoding TextEncoding(byte Code, byte[] Data, int Start)
        {
            switch (Code)
            {
                case 1: return Data.Length > Start + 1 && Data[Start] == 0xFE ? Encoding.BigEndianUnicode : Encoding.Unicode;
                case 2: return Encoding.BigEndianUnicode;
                case 3: return Encoding.UTF8;
                default: return Encoding.GetEncoding(28591);
            }
        }

        private static string ReadText(byte[] Data, int Start, int Size)
        {
            Encoding Encoding = TextEncoding(Data[Start], Data, Start + 1);
            string Text = Encoding.GetString(Data, Start + 1, Size - 1);
            return Text.Trim('\0', '\uFEFF', ' ');
        }

        /// <summary>APIC: encoding, MIME type, picture type, description, picture bytes.</summary>
        private static Bitmap ReadPicture(byte[] Data, int Start, int Size)
        {
            int End = Start + Size;
            int Position = Array.IndexOf(Data, (byte)0, Start + 1, End - Start - 1) + 2;
            if (Position < 2) return null;
            bool Wide = Data[Start] == 1 || Data[Start] == 2;
            while (Position < End && (Data[Position] != 0 || (Wide && Position + 1 < End && Data[Position + 1] != 0)))
                Position += Wide ? 2 : 1;
            Position += Wide ? 2 : 1;
            if (Position >= End) return null;
            byte[] Picture = new byte[End - Position];
            Buffer.BlockCopy(Data, Position, Picture, 0, Picture.Length);
            return TDMediaDraw.Decode(Picture);
        }

        private bool ReadId3v1(Stream Stream)
        {
            byte[] Tag = TDMediaData.ReadAt(Stream, Stream.Length - 128, 128);
            if (!TDMediaData.StartsWith(Tag, 0, "TAG")) return false;
            if (!MyUseText || HasInfoText) return true;
            Encoding Latin = Encoding.GetEncoding(28591);
            Func<int, int, string> Field = (Start, Length) => Latin.GetString(Tag, Start, Length).Trim('\0', ' ');
            Title = Field(3, 30);
            Artist = Field(33, 30);
            Album = Field(63, 30);
            Year = Field(93, 4);
            if (Tag[125] == 0 && Tag[126] != 0) Number = Tag[126].ToString();
            if (Tag[127] != 255) Genre = "(" + Tag[127] + ")";
            return true;
        }

        public void MakeImageQuality(IntPtr Memory, int Width, int Height, RectangleF DestRect, RectangleF SourceRect)
        {
            if (MyCover == null) return;
            TDMediaDraw.Draw(Memory, Width, Height, MyCover, DestRect, SourceRect, null, true);
        }

        public void Release()
        {
            if (MyCover != null) MyCover.Dispose();
            MyCover = null;
            MyImage = null;
            Title = Artist = Album = Band = Genre = Year = Number = Copyright = string.Empty;
        }
    }

    /// <summary>
    /// Length, picture size and streams of a video file for its thumbnail; without a decoder the
    /// sampled frames are black.
    /// </summary>
    public class TDVideoThumbnail
    {
        private TDMediaInfo MyInfo;
        private long MyPosition;

        /// <summary>How many samples the decoder may read to find a frame (no decoder here: kept only).</summary>
        public int MaxSampleCount { get; set; }

        public bool OpenSource(string FilePath)
        {
            MyInfo = TDMediaInfo.FromFile(FilePath);
            MyPosition = 0;
            return MyInfo != null;
        }

        public bool HasVideo
        {
            get { return MyInfo != null && MyInfo.HasVideo; }
        }

        public bool HasAudio
        {
            get { return MyInfo != null && MyInfo.HasAudio; }
        }

        public long Duration
        {
            get { return MyInfo == null ? 0 : MyInfo.Duration; }
        }

        public int Width
        {
            get { return MyInfo == null ? 0 : MyInfo.Width; }
        }

        public int Height
        {
            get { return MyInfo == null ? 0 : MyInfo.Height; }
        }

        public TDFileType FileType
        {
            get { return HasVideo ? TDFileType.Video : TDFileType.Audio; }
        }

        /// <summary>Position of the last sample.</summary>
        public long Position
        {
            get { return MyPosition; }
        }

        /// <summary>Goes to the frame at Time (100 ns ticks).</summary>
        public bool MakeSample(long Time)
        {
            if (MyInfo == null || Time < 0 || Time > MyInfo.Duration) return false;
            MyPosition = Time;
            return true;
        }

        /// <summary>Draws the sampled (black) frame into DestRect.</summary>
        public bool MakeFrameImage(IntPtr Memory, int Width, int Height, RectangleF DestRect, RectangleF SourceRect)
        {
            return TDMediaDraw.Draw(Memory, Width, Height, null, DestRect, SourceRect, 0xFF000000, false);
        }

        /// <summary>Draws an error picture (pixel memory of its own) fitted into DestRect on black.</summary>
        public bool MakeFrameImageError(IntPtr SourceMemory, int SourceWidth, int SourceHeight, IntPtr Memory, int Width, int Height, RectangleF DestRect)
        {
            if (SourceMemory == IntPtr.Zero || SourceWidth < 1 || SourceHeight < 1) return false;
            if (!TDMediaDraw.Draw(Memory, Width, Height, null, DestRect, DestRect, 0xFF000000, false)) return false;
            using (Bitmap Source = TDMediaDraw.FromMemory(SourceMemory, SourceWidth, SourceHeight))
                return TDMediaDraw.Draw(Memory, Width, Height, Source, TDMediaDraw.Fit(SourceWidth, SourceHeight, DestRect), new RectangleF(0, 0, SourceWidth, SourceHeight), null, true);
        }

        public void Release()
        {
            MyInfo = null;
            MyPosition = 0;
        }
    }

    /// <summary>
    /// Recognises documents (OLE, PDF, WordPerfect, RTF, ZIP-based office files); there is no page
    /// renderer here, so a document has no image.
    /// </summary>
    public class TDDocumentThumbnail
    {
        private TDFileType MyFileType;

        public bool OpenSource(string FilePath)
        {
            MyFileType = TDFileType.Unknown;
            TDHeaderType? Type = TDFileReader.ReadHeader(TDFileReader.ReadHead(FilePath));
            if (Type != TDHeaderType.Ole && Type != TDHeaderType.PDF && Type != TDHeaderType.WP && Type != TDHeaderType.RTF && Type != TDHeaderType.ZIP)
                return false;
            MyFileType = TDFileType.Document;
            return true;
        }

        public TDFileType FileType
        {
            get { return MyFileType; }
        }

        public bool HasImage
        {
            get { return false; }
        }

        public bool HasAlpha
        {
            get { return false; }
        }

        public int Width
        {
            get { return 0; }
        }

        public int Height
        {
            get { return 0; }
        }

        public Size Size
        {
            get { return Size.Empty; }
        }

        /// <summary>Without a renderer the page is left white.</summary>
        public void MakeImage(IntPtr Memory, int Width, int Height)
        {
            TDMediaDraw.Draw(Memory, Width, Height, null, new RectangleF(0, 0, Width, Height), RectangleF.Empty, 0xFFFFFFFF, false);
        }

        /// <summary>Without a renderer the page is left white.</summary>
        public void MakeImageQuality(double Zoom, int Quality, IntPtr Memory, int Width, int Height)
        {
            MakeImage(Memory, Width, Height);
        }

        public void Release()
        {
        }
    }
}
