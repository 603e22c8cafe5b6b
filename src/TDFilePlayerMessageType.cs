/*
 * Two enums for a file player: the kinds of value it reports, such as state, volume or zoom, and
 * the begin, run and end steps of frame, audio, video and picture playback.
 */
using System.Drawing;

namespace TDDrawUser
{
    public enum TDFilePlayerMessageType
    {
        State, Volume, Time, Size, Repeat, Zoom, Position, OrginalSize,
    }

    public enum TDFilePlayerUpdateType
    {
        FrameBegin,
        FrameRun,
        FrameEnded,
        AudioBegin,
        AudioImage,
        VideoBegin,
        VideoRun,
        VideoError,
        VideoAudioEnded,
        VideoAudioRun,
        PictureAudioBegin,
        PictureBegin,
        PictureRun,
    }
}
