/*
 * One bit per kind of file group; All sets all 16 bits of the ushort, including bits no kind uses.
 */
using System;
using System.Drawing;

namespace TDDrawUser
{
    [Flags]
    public enum TDFileGroupControlFlags : ushort
    {
        Nothing = 0x0000,
        Image = 0x0001,
        Symbol = 0x0002,
        Animate = 0x0004,
        Audio = 0x0008,
        Video = 0x0010,
        Execute = 0x0020,
        Library = 0x0040,
        Various = 0x0080,
        Document = 0x0100,
        All = 0xFFFF,
    }
}
