/*
 * The three layouts of an image group: column, list or thumbnail.
 */
using System.Collections.Generic;

namespace TDDrawUser
{
    public enum TDImageGroupType : byte
    {
        Column, List, Thumbnail
    }
}
