// Stand-in for the author's TDDraw library (owner-drawn UI framework): the non-drawing enums and
// constants (mouse, focus, media frame states and file header types).
using System.Windows.Forms;

namespace TDDraw
{
    /// <summary>Mouse button constants, comparable with a control's MyMouseButton.</summary>
    public static class TDMouseButton
    {
        public const MouseButtons None = MouseButtons.None;
    }

    /// <summary>Why the focus control loses the focus (TDDrawControl.OnLostFocus).</summary>
    public enum TDDrawMessageLostFocus
    {
        // A mouse button went down on another control of the window
        MouseDown
    }

    /// <summary>
    /// What a media player's MakeFrame produced. The callers' names for one state share a value
    /// (each switch uses one name per state).
    /// </summary>
    public enum TDFrameState
    {
        // Nothing new to show (still running; the position may have moved)
        Nothing = 0, Success = 0,
        // A new picture frame is ready
        MediaFrame = 1, Video = 1, Running = 1,
        // Playback reached the end
        End = 2, Ended = 2,
        // The player failed and must be released
        Failure = 3, Error = 3, OpenFailed = 3,
        // Sound only: there is no picture for this frame
        VideoDisconnect = 4, Audio = 4,
        // One frame could not be decoded; playback goes on
        MediaError = 5,
        // The frame changed because the position was set
        Update = 6,
        // Frames are still being read ahead; the current one can be drawn
        Buffering = 7
    }

    /// <summary>
    /// The kind of file a reader found from its header. The callers' names for one kind share a
    /// value (each switch uses one name per kind).
    /// </summary>
    public enum TDHeaderType
    {
        MPEG = 1, Video = 1,
        AVI = 2, Group = 2,
        WMV = 3, Audio = 3,
        GIF89a = 4,
        CUR = 5, Symbol = 5,
        ICO = 6, ICON = 6,
        ANI = 7, DIB = 7,
        TDDP = 8, PicturAnimation = 8,
        Ole = 9, Document = 9,
        Excel = 10,
        PowerPoint = 11,
        PDF = 12,
        WP = 13,
        RTF = 14,
        ZIP = 15,
        TDDV = 16, PictureAnimation = 16
    }
}
