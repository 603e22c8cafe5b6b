using System;

namespace TDDrawUser
{
    /// <summary>
    /// Column behavior bits that can be combined.
    /// </summary>
    [Flags]
    public enum TDColumnStyleFlags : byte
    {
        Nothing = 0,
        Clickable = 1,
        Sizeable = 2,
        Sortable = 4,
        Selectable = 8,
        RightAlignment = 16,
    }
}
