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

        // Names the windows use: no reader has a bit for auto size, byte separators, row height or
        // the part layouts, so those add nothing; a resizable column is Sizeable, a fixed selection
        // column Selectable and a number column right aligned.
        None = Nothing,
        Text = Nothing,
        AutoSize = Nothing,
        ByteSeparator = Nothing,
        SizeHeight = Nothing,
        FixedView = Nothing,
        PartFix = Nothing,
        PartFill = Nothing,
        Sizable = Sizeable,
        Resize = Sizeable,
        FixedSelect = Selectable,
        Number = RightAlignment,
    }
}
