// Stand-in for the author's TDMedia library (media players, thumbnails, file reading, downloads):
// the sound and video players. There is no sound device or video codec here: the players read the
// real length, picture size and streams from the file's container (WAV, AVI, MP4/MOV/M4A, MP3),
// then "play" silently on a real clock and show blank (black) video frames.
using System;
using System.Drawing;
using System.IO;
using System.Text;
using TDDraw;

namespace TDMedia
{
    /// <summary>Streams, picture size and length (100 ns ticks) read from a media container.</summary>
    internal class TDMediaInfo
    {
        internal bool HasAudio;
        internal bool HasVideo;
        internal int Width;
        internal int Height;
        internal long Duration;

        private Stream MyStream;

        internal static TDMediaInfo FromFile(string FilePath)
        {
            try
            {
                using (FileStream Stream = new FileStream(FilePath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                    return Read(Stream);
            }
            catch (Exception)
            {
                return null;
            }
        }

        internal static TDMediaInfo FromBytes(byte[] Data)
        {
            return Data == null ? null : Read(new MemoryStream(Data));
        }

        /// <summary>The container's facts, or null when it is not one of the known kinds.</summary>
        private static TDMediaInfo Read(Stream Stream)
        {
            TDMediaInfo Info = new TDMediaInfo();
            Info.MyStream = Stream;
            try
            {
                byte[] Head = Info.Bytes(0, 12);
                if (Head == null) return null;
                bool Known;
                if (TDMediaData.StartsWith(Head, 0, "RIFF"))
                    Known = Info.ReadRiff(12, Math.Min(Stream.Length, 8L + (uint)TDMediaData.Int32(Head, 4)));
                else if (TDMediaData.StartsWith(Head, 4, "ftyp"))
                    Known = Info.ReadBoxes(0, Stream.Length, null);
                else
                    Known = Info.ReadMp3(Head);
                return Known && (Info.HasAudio || Info.HasVideo) ? Info : null;
            }
            catch (Exception)
            {
                return null;
            }
        }

        private byte[] Bytes(long Offset, int Count)
        {
            return TDMediaData.ReadAt(MyStream, Offset, Count);
        }

        private static long BigEndian(byte[] Data, int Offset, int Count)
        {
            long Result = 0;
            for (int Index = 0; Index < Count; Index++) Result = (Result << 8) | Data[Offset + Index];
            return Result;
        }

        /// <summary>WAVE ('fmt ' byte rate, 'data' size) and AVI ('avih', stream headers 'strh').</summary>
        private bool ReadRiff(long Start, long End)
        {
            byte[] Form = Bytes(8, 4);
            bool IsWave = TDMediaData.StartsWith(Form, 0, "WAVE");
            if (!IsWave && !TDMediaData.StartsWith(Form, 0, "AVI ")) return false;
            long ByteRate = 0;
            long DataSize = 0;
            WalkRiff(Start, End, delegate (string Id, long Body, long Size)
            {
                if (Id == "fmt " && Size >= 12) ByteRate = (uint)TDMediaData.Int32(Bytes(Body, 12), 8);
                else if (Id == "data") DataSize = Size;
                else if (Id == "avih" && Size >= 40)
                {
                    byte[] Header = Bytes(Body, 40);
                    Duration = (long)(uint)TDMediaData.Int32(Header, 0) * (uint)TDMediaData.Int32(Header, 16) * 10;
                    Width = TDMediaData.Int32(Header, 32);
                    Height = TDMediaData.Int32(Header, 36);
                }
                else if (Id == "strh" && Size >= 4)
                {
                    byte[] Type = Bytes(Body, 4);
                    if (TDMediaData.StartsWith(Type, 0, "vids")) HasVideo = true;
                    if (TDMediaData.StartsWith(Type, 0, "auds")) HasAudio = true;
                }
            });
            if (IsWave)
            {
                HasAudio = ByteRate > 0;
                if (HasAudio) Duration = DataSize * TimeSpan.TicksPerSecond / ByteRate;
            }
            return true;
        }

        private void WalkRiff(long Start, long End, Action<string, long, long> Chunk)
        {
            for (long Position = Start; Position + 8 <= End;)
            {
                byte[] Header = Bytes(Position, 12 <= End - Position ? 12 : 8);
                if (Header == null) return;
                string Id = Encoding.ASCII.GetString(Header, 0, 4);
                long Size = (uint)TDMediaData.Int32(Header, 4);
                if (Id == "LIST" && Header.Length == 12)
                {
                    string List = Encoding.ASCII.GetString(Header, 8, 4);
                    if (List == "hdrl" || List == "strl") WalkRiff(Position + 12, Math.Min(End, Position + 8 + Size), Chunk);
                }
                else
                    Chunk(Id, Position + 8, Size);
                Position += 8 + Size + (Size & 1);
            }
        }

        /// <summary>MP4/MOV boxes: 'mvhd' length, and per 'trak' its 'tkhd' size and 'hdlr' kind.</summary>
        private bool ReadBoxes(long Start, long End, int[] Track)
        {
            for (long Position = Start; Position + 8 <= End;)
            {
                byte[] Header = Bytes(Position, 8);
                if (Header == null) break;
                long Size = BigEndian(Header, 0, 4);
                string Type = Encoding.ASCII.GetString(Header, 4, 4);
                long Body = Position + 8;
                if (Size == 1)
                {
                    Size = BigEndian(Bytes(Body, 8), 0, 8);
                    Body += 8;
                }
                else if (Size == 0)
                    Size = End - Position;
                if (Size < Body - Position) break;
                long BodyEnd = Position + Size;
                if (Type == "moov" || Type == "mdia")
                    ReadBoxes(Body, BodyEnd, Track);
                else if (Type == "trak")
                {
                    // Width, height (16.16 fixed) and handler of this track.
                    int[] ThisTrack = new int[3];
                    ReadBoxes(Body, BodyEnd, ThisTrack);
                    if (ThisTrack[2] == 1)
                    {
                        HasVideo = true;
                        Width = ThisTrack[0];
                        Height = ThisTrack[1];
                    }
                    if (ThisTrack[2] == 2) HasAudio = true;
                }
                else if (Type == "mvhd")
                {
                    byte[] Box = Bytes(Body, 32);
                    bool Long = Box[0] == 1;
                    long Scale = BigEndian(Box, Long ? 20 : 12, 4);
                    long Length = BigEndian(Box, Long ? 24 : 16, Long ? 8 : 4);
                    if (Scale > 0) Duration = Length * TimeSpan.TicksPerSecond / Scale;
                }
                else if (Type == "tkhd" && Track != null)
                {
                    byte[] Box = Bytes(Body, (int)Math.Min(96, BodyEnd - Body));
                    int Offset = Box != null && Box[0] == 1 ? 88 : 76;
                    if (Box != null && Box.Length >= Offset + 8)
                    {
                        Track[0] = (int)(BigEndian(Box, Offset, 4) >> 16);
                        Track[1] = (int)(BigEndian(Box, Offset + 4, 4) >> 16);
                    }
                }
                else if (Type == "hdlr" && Track != null)
                {
                    byte[] Box = Bytes(Body, 12);
                    if (TDMediaData.StartsWith(Box, 8, "vide")) Track[2] = 1;
                    if (TDMediaData.StartsWith(Box, 8, "soun")) Track[2] = 2;
                }
                Position = BodyEnd;
            }
            return true;
        }

        // Bit rates (kbit/s) of MPEG audio by version (1, 2/2.5) and layer (I, II, III).
        private static readonly int[][] BitRates =
        {
            new[] { 0, 32, 64, 96, 128, 160, 192, 224, 256, 288, 320, 352, 384, 416, 448 },
            new[] { 0, 32, 48, 56, 64, 80, 96, 112, 128, 160, 192, 224, 256, 320, 384 },
            new[] { 0, 32, 40, 48, 56, 64, 80, 96, 112, 128, 160, 192, 224, 256, 320 },
            new[] { 0, 32, 48, 56, 64, 80, 96, 112, 128, 144, 160, 176, 192, 224, 256 },
            new[] { 0, 8, 16, 24, 32, 40, 48, 56, 64, 80, 96, 112, 128, 144, 160 },
        };

        /// <summary>MPEG audio (after an ID3v2 tag): the first frame's bit rate gives the length.</summary>
        private bool ReadMp3(byte[] Head)
        {
            long Start = 0;
            if (TDMediaData.StartsWith(Head, 0, "ID3"))
                Start = 10 + ((Head[6] & 0x7F) << 21 | (Head[7] & 0x7F) << 14 | (Head[8] & 0x7F) << 7 | (Head[9] & 0x7F));
            byte[] Data = Bytes(Start, (int)Math.Min(4096, MyStream.Length - Start));
            if (Data == null) return false;
            for (int Index = 0; Index + 4 <= Data.Length; Index++)
            {
                if (Data[Index] != 0xFF || (Data[Index + 1] & 0xE0) != 0xE0) continue;
                int Version = (Data[Index + 1] >> 3) & 3;
                int Layer = (Data[Index + 1] >> 1) & 3;
                int Rate = Data[Index + 2] >> 4;
                if (Version == 1 || Layer == 0 || Rate == 0 || Rate == 15 || ((Data[Index + 2] >> 2) & 3) == 3) continue;
                int Table = Version == 3 ? 3 - Layer : (Layer == 3 ? 3 : 4);
                long BitRate = BitRates[Table][Rate] * 1000L;
                HasAudio = true;
                Duration = (MyStream.Length - Start - Index) * 8 * TimeSpan.TicksPerSecond / BitRate;
                return true;
            }
            return false;
        }
    }

    /// <summary>Base of the sound and video players: opened on a media container and played silently.</summary>
    public abstract class TDMediaStreamPlayer : TDMediaPlayer
    {
        private double MyVolume = 1;

        internal abstract bool Open(TDMediaInfo Info);

        public bool OpenSource(string FilePath)
        {
            return Open(TDMediaInfo.FromFile(FilePath));
        }

        public bool OpenSource(TDDownloadMemory Memory)
        {
            return Open(TDMediaInfo.FromBytes(TDMediaData.FromMemory(Memory)));
        }

        public bool OpenSource(TDMemoryPointer Pointer)
        {
            return Open(TDMediaInfo.FromBytes(TDMediaData.FromPointer(Pointer)));
        }

        /// <summary>Only kept: there is no sound device.</summary>
        public double Volume
        {
            get { return MyVolume; }
            set { MyVolume = value; }
        }
    }

    /// <summary>Plays sound silently: a real clock over the file's real length.</summary>
    public class TDSoundPlayer : TDMediaStreamPlayer
    {
        private bool MyEnded;

        internal override bool Open(TDMediaInfo Info)
        {
            Release();
            if (Info == null || !Info.HasAudio) return false;
            MyClock.Open(Info.Duration);
            return true;
        }

        /// <summary>Set by the device on a failure; the silent stand-in never fails once open.</summary>
        public bool HasError { get; set; }

        /// <summary>Turns true when playing without repeat reaches the end.</summary>
        public bool Ended
        {
            get
            {
                if (MyClock.Finish()) MyEnded = true;
                return MyEnded;
            }
            set { MyEnded = value; }
        }

        public void Release()
        {
            MyClock.Close();
            MyEnded = false;
            HasError = false;
        }
    }

    /// <summary>
    /// Plays video silently on a real clock over the file's real length and picture size; its
    /// frames are black, so one is due only after opening, seeking or stopping.
    /// </summary>
    public class TDVideoPlayer : TDMediaStreamPlayer
    {
        private TDMediaInfo MyInfo;
        private bool MyFrameDue;

        internal override bool Open(TDMediaInfo Info)
        {
            Release();
            if (Info == null) return false;
            MyInfo = Info;
            MyClock.Open(Info.Duration);
            MyFrameDue = true;
            return true;
        }

        public bool HasVideo
        {
            get { return MyInfo != null && MyInfo.HasVideo; }
        }

        public bool HasAudio
        {
            get { return MyInfo != null && MyInfo.HasAudio; }
        }

        /// <summary>Video when there is a picture, Audio otherwise.</summary>
        public TDFileType FileType
        {
            get { return HasVideo ? TDFileType.Video : TDFileType.Audio; }
        }

        public int Width
        {
            get { return MyInfo == null ? 0 : MyInfo.Width; }
        }

        public int Height
        {
            get { return MyInfo == null ? 0 : MyInfo.Height; }
        }

        public Size Size
        {
            get { return new Size(Width, Height); }
        }

        /// <summary>The silent stand-in has no decoder that could fail.</summary>
        public bool HasError
        {
            get { return false; }
        }

        public override long Position
        {
            get { return base.Position; }
            set
            {
                base.Position = value;
                MyFrameDue = true;
            }
        }

        /// <summary>Seeks while the position is dragged.</summary>
        public long VideoPosition
        {
            get { return Position; }
            set { Position = value; }
        }

        public override void Stop()
        {
            base.Stop();
            MyFrameDue = true;
        }

        public void Release()
        {
            MyClock.Close();
            MyInfo = null;
            MyFrameDue = false;
        }

        /// <summary>
        /// MediaFrame: a frame is due (Audio instead when there is no picture, once); End: the end
        /// was reached (once); Success: time went on.
        /// </summary>
        public TDFrameState MakeFrame()
        {
            if (MyInfo == null) return TDFrameState.Failure;
            if (MyClock.Finish()) return TDFrameState.End;
            if (!MyFrameDue) return TDFrameState.Success;
            if (HasVideo) return TDFrameState.MediaFrame;
            MyFrameDue = false;
            return TDFrameState.Audio;
        }

        /// <summary>Draws the (black) frame into DestRect.</summary>
        public bool MakeFrameImage(IntPtr Memory, int Width, int Height, RectangleF DestRect, RectangleF SourceRect)
        {
            MyFrameDue = false;
            return TDMediaDraw.Draw(Memory, Width, Height, null, DestRect, SourceRect, 0xFF000000, false);
        }
    }
}
