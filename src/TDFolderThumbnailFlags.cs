/*
 * Flag set for a folder thumbnail view; its low bits differ from TDFileThumbnailControlFlags (here
 * MultiSelectable is 1, Refresh 2, Dropdown 4), so values cannot be cast between the two, and
 * Changed (0x70) includes ChangedDriveName.
 */
namespace TDDrawUser
{
    using IOSystem;
    using System;

    [Flags]
    public enum TDFolderThumbnailFlags : uint
    {
        AttributeHidden = 0x10000,
        AttributeOther = 0x70000,
        AttributeReadOnly = 0x20000,
        Button = 0x1004f00,
        ChangedDriveName = 0x40,
        ChangedName = 0x10,
        ChangedTime = 0x20,
        Changed = 0x70,
        Copy = 0x200,
        Delete = 0x800,
        DeleteEmpty = 0x1800,
        Destroy = 0x400,
        Dropdown = 4,
        Exchanged = 0xf00,
        Insert = 0x100,
        MenuPanel = 0x1000000,
        MenuPanelActive = 0x3000000,
        MenuPanelDeactive = 0x5000000,
        MultiSelectable = 1,
        NewFolder = 0x4000,
        Nothing = 0,
        Refresh = 2,
        All = 0xf33f4fff,
    }
}
