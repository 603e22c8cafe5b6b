/*
 * Enums for a file thumbnail view: save updates, default save places, view types, open and create
 * actions, and a 32-bit control flag set in which several members are combinations of others.
 */
using System;

using IOSystem;

namespace TDDrawUser
{
    public enum TDThumbnailSaveUpdateType
    {
        Install, Format, Refresh,
    }

    public enum TDThumbnailSaveDefault
    {
        Documents, Music, Pictures, File,
    }

    public enum TDFileThumbnailType
    {
        Standard, ChooseSingle, ChooseMulti
    }

    public enum TDFileThumbnailAction
    {
        Nothing,
        OpenSingleFile,
        OpenSingleUrl,
        OpenMultiFile,
        OpenSingleFolder,
        OpenMultiFolder,
        OpenMultiBoth,
        CreateFile,
        CreateFolder
    }

    [Flags]
    public enum TDFileThumbnailControlFlags : uint
    {
        Nothing = 0,

        /// <summary>
        /// MultiSelectable (3) contains the Selectable bit 1, so a test for Selectable also holds
        /// for it.
        /// </summary>
        Selectable = 0x00000001, MultiSelectable = 0x00000003,
        Refresh = 0x00000004, Dropdown = 0x00000008,

        ChangedName = 0x00000010, ChangedTime = 0x00000020, ChangedSize = 0x00000040,
        Changed = ChangedName | ChangedTime | ChangedSize,

        Insert = 0x00000100, Copy = 0x00000200,
        Destroy = 0x00000400, Delete = 0x00000800, Exchanged = Insert | Copy | Destroy | Delete,
        /// <summary>
        /// DeleteEmpty (0x1800) contains the Delete bit 0x800 plus 0x1000.
        /// </summary>
        DeleteEmpty = 0x00001800, OpenFile = 0x00002000, NewFile = 0x00004000,
        Player = 0x00008000,

        /// <summary>
        /// AttributeOther (0x70000) contains both the Hidden and the ReadOnly bits.
        /// </summary>
        AttributeHidden = 0x00010000, AttributeReadOnly = 0x00020000, AttributeOther = 0x00070000,
        /// <summary>
        /// Each menu panel value contains the Selectable bit 1; the active and deactive values also
        /// contain MenuPanel's bit 0x01000000.
        /// </summary>
        MenuPanel = 0x01000001, MenuPanelActive = 0x03000001, MenuPanelDeactive = 0x05000001,

        All = 0xF33FEFFF,
        Button = 0x0100FF02,
    }
}
