// Stand-in for the author's TDMedia library (media players, thumbnails, file reading, downloads):
// the small shared types (file kinds, player states, download errors, RectangleD, the clocks).
using System.Diagnostics;

namespace TDMedia
{
    /// <summary>
    /// Kind of a file, as the file browser rows (thumbnail side) and the file player name them.
    /// The player side uses its own names for the same values, so each of its names is an alias
    /// of the row kind it has to play: an unknown row is probed (MediaGroup), ICO goes to the icon
    /// player (ICON), cursors and animated cursors/icons go to the symbol player (Excel, Symbol,
    /// PowerPoint, DIB), a picture row is a zoomable picture (Text), and so on.
    /// </summary>
    public enum TDFileType
    {
        Unknown,
        CUR,
        ICO,
        AnimateCUR,
        AnimateICO,
        Resource,
        Resource_DLL_EXE,
        Image,
        Audio,
        Animate_Video,
        AnimateGIF,
        Audio_Video,
        Video,
        CD_Audio,
        Document,

        MediaGroup = Unknown,
        Excel = CUR,
        ICON = ICO,
        Symbol = AnimateCUR,
        PowerPoint = AnimateICO,
        DIB = Resource,
        Text = Image,
        PicturAnimation = Animate_Video,
        GIF = AnimateGIF,
        MediaVideo = Audio_Video,
        MediaAudio = CD_Audio,
    }

    /// <summary>State of a player; Close means no source is open.</summary>
    public enum TDPlayerState
    {
        Close,
        Stop,
        Pause,
        Play,
    }

    /// <summary>Why the last TDInternet call failed.</summary>
    public enum TDInternetError
    {
        None,
        OpenFile,
        Read,
        Write,
        Memory,
        Disconnect,
    }

    /// <summary>A rectangle in double precision.</summary>
    public struct RectangleD
    {
        public double X;
        public double Y;
        public double Width;
        public double Height;

        public RectangleD(double X, double Y, double Width, double Height)
        {
            this.X = X;
            this.Y = Y;
            this.Width = Width;
            this.Height = Height;
        }
    }

    /// <summary>The media clock.</summary>
    public static class TDMediaTime
    {
        /// <summary>Milliseconds of a monotonic clock.</summary>
        public static long MilliTicks
        {
            get { return Stopwatch.GetTimestamp() * 1000 / Stopwatch.Frequency; }
        }
    }

    /// <summary>Graphics set-up for video rendering.</summary>
    public static class TDMediaGraphics
    {
        /// <summary>The stand-in's video frames are drawn with System.Drawing, which needs no set-up.</summary>
        public static void StartUp()
        {
        }
    }
}
