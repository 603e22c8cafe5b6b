/*
 * Kinds of entry an image group displays, stored in one byte.
 */
using System.Drawing;

namespace TDDrawUser
{
    public enum TDImageGroupDisplay : byte
    {
        Group, Image, Video, Audio, Frames
    }
}
