// Stand-in for the author's IOSystem library (file-system helpers): the enums and flag sets.
// Several callers name the same value differently; such names are declared as aliases with equal values.
using System;

namespace IOSystem
{
    /// <summary>
    /// The kind of work an entry takes part in. The values 0 to 8 double as image and text index in
    /// the exchange window (Move, Copy, Delete, Recycle, Destroy, Rename, Retime, Resize, Virtual).
    /// </summary>
    public enum IOSystemAction
    {
        Move = 0,
        DestinationMove = 0,
        Copy = 1,
        DestinationCopy = 1,
        Delete = 2,
        DestinationRecycleBin = 3,
        Shredder = 4,
        Name = 5,
        SetPhysicalFileName = 5,
        Time = 6,
        SetPhysicalFileTime = 6,
        Size = 7,
        SetPhysicalFileSize = 7,
        // Items run through an ITDExchangeSystem held in their Tag.
        Virtual = 8,
        SetSystemDirectoryName = 8,
        ProtectedExchange = 8,
        // The counting pass before a copy or wipe.
        Value = 9,
    }

    /// <summary>
    /// Why an entry failed. None and Null are the same "no error" value (the default).
    /// </summary>
    public enum IOSystemErrorType
    {
        None = 0,
        Null = 0,
        FindNotFound,
        SourceNonExists,
        Open,
        Create,
        Move,
        Delete,
        Exits,
        DestExists,
        DestinationExits,
        DestDirectoryExists,
        AlreadyExists,
        ReadOnly,
        ReadError,
        WriteError,
        AccessMemory,
        DiskFull,
        FileDestroy,
    }

    /// <summary>
    /// What a path names. Callers use several names for "nothing there" and for "root of a drive";
    /// those are aliases.
    /// </summary>
    public enum IOSystemType
    {
        Empty = 0,
        None = 0,
        Unknown = 0,
        File = 1,
        Directory = 2,
        DriveDirectory = 2,
        Root = 3,
        RootDirectory = 3,
        Drive = 3,
        Device = 3,
        Volume = 3,
    }

    /// <summary>
    /// File attributes: the values of System.IO.FileAttributes (an entry's attributes are cast from
    /// them), with Symlink and MountPoint added.
    /// </summary>
    [Flags]
    public enum IOSystemAttribute
    {
        ReadOnly = 0x1,
        Hidden = 0x2,
        System = 0x4,
        Archive = 0x20,
        Temporary = 0x100,
        ReparsePoint = 0x400,
        Compressed = 0x800,
        Offline = 0x1000,
        NotContentIndexed = 0x2000,
        Encrypted = 0x4000,
        Symlink = 0x100000,
        MountPoint = 0x200000,
    }

    /// <summary>
    /// Named masks of IOSystemAttribute, so that Attributes.HasFlag(IOSystemAttributes.X) compares
    /// values of one enum type.
    /// </summary>
    public static class IOSystemAttributes
    {
        public const IOSystemAttribute HiddenFile = IOSystemAttribute.Hidden;
        public const IOSystemAttribute SystemFile = IOSystemAttribute.System;
        public const IOSystemAttribute ReparsePoint = IOSystemAttribute.ReparsePoint;
        public const IOSystemAttribute SymlinkFile = IOSystemAttribute.Symlink;
        public const IOSystemAttribute MountReparsePoint = IOSystemAttribute.MountPoint;
    }

    /// <summary>
    /// Volume kinds: the values of System.IO.DriveType (a volume's kind is cast from it), which
    /// serve as image index of a volume row.
    /// </summary>
    public enum IOSystemVolumeType
    {
        Unknown = 0,
        NoRootDirectory = 1,
    }

    [Flags]
    public enum IOVolumeFlags
    {
        None = 0,
        ReadOnly = 0x80000,
    }

    /// <summary>
    /// Which changes a watcher reports; the values are those of System.IO.NotifyFilters (All: every one).
    /// </summary>
    [Flags]
    public enum IOSystemChangeFlags
    {
        None = 0,
        FileName = 0x1,
        DirectoryName = 0x2,
        Attributes = 0x4,
        Size = 0x8,
        LastWrite = 0x10,
        All = 0x17F,
    }

    /// <summary>
    /// How a watcher run ended.
    /// </summary>
    public enum IOWatcherError
    {
        None = 0,
        Exit,
        TimeOut,
        PathNotFound,
        Overflow,
        Error,
    }

    /// <summary>
    /// The step reported through IIOSystemMessage.IOMessageFileWorking.
    /// </summary>
    public enum IOSystemWorking
    {
        Copy,
        Shredder,
    }

    public enum IOFileProtectedItemType
    {
        Directory,
        File,
        Memory,
    }
}
