/*
 * What an image group player shows; None is last, so 0 is Image.
 */
using System.Drawing;

namespace TDDrawUser
{
    public enum TDImageGroupPlayerMode : byte
    {
        Image, Frames, Audio, AudioImage, Video, None
    }
}
