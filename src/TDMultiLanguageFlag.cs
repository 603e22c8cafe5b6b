/*
 * Language flags; Currect is 0, meaning no other flag is set.
 */
using System;

namespace TDDrawUser
{
    [Flags]
    public enum TDMultiLanguageFlag
    {
        Currect = 0,
        Default = 1,
        Automatic = 2,
        System = 4,
    }
}
