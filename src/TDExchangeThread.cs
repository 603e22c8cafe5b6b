/*
 * Runs one queued file or directory operation per work call on a worker thread: copy, move,
 * delete, shred, rename, retime or resize, or a pluggable virtual exchange. OnThreadWork takes a
 * TDExchangeItem from ThreadObject, clears its result, and dispatches on Action and IsFile. On
 * failure, each handler checks preconditions in a fixed order and writes an IOSystemErrorType and
 * a localized message into the item. Directory operations and file copy share the MyMessage
 * object, which is configured before each call and cleared after it. Its progress callbacks into
 * this class send updates and poll for stop or pause.
 */
using System;
using System.IO;
using System.Threading;
using IOSystem;

namespace TDDrawUser
{
    /// <summary>
    /// Implements IIOSystemMessage itself and passes this instance to the IOSystemMessage it
    /// creates. The IOMessage methods at the end therefore serve operations driven through
    /// MyMessage. Only one item is handled at a time, held in MyItem.
    /// </summary>
    public class TDExchangeThread : TDThread,IIOSystemMessage
    {
        /// <summary>
        /// Shared state for every IODirectory ...Message call, and the reader for FileCopy's source
        /// through its File property. Handlers set its mode with SetMove, SetCopy, SetValue,
        /// SetDelete or SetShredder before the call and Clear() it afterwards, so flags and errors
        /// from one item do not carry into the next.
        /// </summary>
        private IOSystemMessage MyMessage;
        /// <summary>
        /// Set only while OnThreadWork processes an item. The copy error callbacks read its
        /// EditDestination, so they rely on it being non-null during a copy.
        /// </summary>
        private TDExchangeItem MyItem;
        /// <summary>
        /// Both policies are kept in step with MyMessage through the OverrideFile and
        /// CombineDirectory properties. Handlers read these fields to decide whether an existing
        /// target blocks the operation.
        /// </summary>
        private bool MyCombineDirectory;
        private bool MyOverrideFile;
        /// <summary>
        /// Fixed in the constructor and passed as the last argument to SetCopy and SetShredder.
        /// </summary>
        private int MyWorkMessageTime;

        /// <summary>
        /// Localized message fragments, looked up once by index in the constructor. Handlers
        /// concatenate them into item messages, and a "...CanChange" fragment is appended only when
        /// the item allows that path to be edited.
        /// </summary>
        private string MySourceDirectoryNoExits;
        private string MySourceCanChange;
        private string MySourceFileNoExits;
        private string MySourceFileNoMove;
        private string MySourceFileNoRead;
        private string MySourceFileNoDelete;
        private string MySourceFileNoRename;
        private string MySourceFileNoOpen;
        private string MySourceFileNoDestroy;
        private string MyDestPathNoExits;
        private string MyDestCanChange;
        private string MyDestDirectoryExitsCombine;
        private string MyDestVolumeReadOnly;
        private string MyDestVolumeNoMemoryMax;
        private string MyDestVolumeNoMemory;
        private string MyDestDirectoryNoRenameExits;
        private string MyDestDirectoryNoRename;
        private string MyDestFileExitsNoDelete;
        private string MyDestFileExitsOverride;
        private string MyDestFileNoCreate;
        private string MyDestFileNoCopy;
        private string MyDestFileNoRenameExits;
        private string MyDestFileNoRename;
        private string MyDestFileNoRetime;
        private string MyDestFileNoResize;
        private string MyDestDirectoryNoCreate;
        private string MyDirectoryExitsCombine;
        private string MyDirectoryNoCreate;
        private string MyDirectoryNoCreateNoMemory;
        private string MyDirectoryNoDelete;
        private string MyDirectoryNoExits;
        private string MyDirectoryNoRename;
        private string MyFileExitsOverride;
        private string MyFileNoMove;
        private string MyFileNoDelete;
        private string MyFileNoRename;
        private string MyFileNoDestroy;
        private string MyVolume;
        private string MyAvailable;
        private string MyNeed;
        private string MyVolumeNoMemory;

        /// <summary>
        /// The setter writes both the field and MyMessage, so the pre-checks here and the work
        /// inside IOSystemMessage use the same override policy. The constructor creates MyMessage,
        /// so setting the property right after construction is valid.
        /// </summary>
        public bool OverrideFile
        {
            get { return MyOverrideFile; }
            set
            {
                MyOverrideFile = value;
                MyMessage.OverrideFile = value;
            }
        }

        /// <summary>
        /// Like OverrideFile, this property mirrors its value into MyMessage; DirectoryMove and
        /// DirectoryCopy also pass the field to SetMove and SetCopy.
        /// </summary>
        public bool CombineDirectory
        {
            get { return MyCombineDirectory; }
            set
            {
                MyCombineDirectory = value;
                MyMessage.CombineDirectory = value;
            }
        }

        /// <summary>
        /// When true, DirectoryCopy skips its free-space pre-check. The value is also passed to
        /// virtual exchanges in Begin.
        /// </summary>
        public bool MaxFreeSize { get; set; }
        /// <summary>
        /// Polled by IsStop and IsStopMessage; while it stays true, the worker sleeps in 60 ms
        /// steps instead of continuing.
        /// </summary>
        public bool Pause { get; set; }
        /// <summary>
        /// When false, the progress callbacks return at once: no Update is sent and no stop or
        /// pause check runs. The error callbacks ignore this flag.
        /// </summary>
        public bool Visible { get; set; }

        /// <summary>
        /// File becomes MyMessage.File, which FileCopy later uses to open and read the source.
        /// </summary>
        public TDExchangeThread(IOFile File)
        {
            MyMessage = new IOSystemMessage(this, File);
            MyWorkMessageTime = 2000000;

            // Each constant below indexes this array, so the array must cover every one of them or
            // construction throws IndexOutOfRangeException.
            string[] MyText = TDDrawControlLanguage.ExchangeThreadText;

            MySourceDirectoryNoExits = MyText[TDDrawControlLanguage.ExchangeThreadSourceDirectoryNoExits];
            MySourceCanChange = MyText[TDDrawControlLanguage.ExchangeThreadSourceCanChange];
            MySourceFileNoExits = MyText[TDDrawControlLanguage.ExchangeThreadSourceFileNoExits];
            MySourceFileNoMove = MyText[TDDrawControlLanguage.ExchangeThreadSourceFileNoMove];
            MySourceFileNoRead = MyText[TDDrawControlLanguage.ExchangeThreadSourceFileNoRead];
            MySourceFileNoDelete = MyText[TDDrawControlLanguage.ExchangeThreadSourceFileNoDelete];
            MySourceFileNoRename = MyText[TDDrawControlLanguage.ExchangeThreadSourceFileNoRename];
            MySourceFileNoOpen = MyText[TDDrawControlLanguage.ExchangeThreadSourceFileNoOpen];
            MySourceFileNoDestroy = MyText[TDDrawControlLanguage.ExchangeThreadSourceFileNoDestroy];

            MyDestPathNoExits = MyText[TDDrawControlLanguage.ExchangeThreadDestPathNoExits];
            MyDestCanChange = MyText[TDDrawControlLanguage.ExchangeThreadDestCanChange];
            MyDestDirectoryExitsCombine = MyText[TDDrawControlLanguage.ExchangeThreadDestDirectoryExitsCombine];
            MyDestVolumeReadOnly = MyText[TDDrawControlLanguage.ExchangeThreadDestVolumeReadOnly];
            MyDestVolumeNoMemoryMax = MyText[TDDrawControlLanguage.ExchangeThreadDestVolumeNoMemoryMax];
            MyDestVolumeNoMemory = MyText[TDDrawControlLanguage.ExchangeThreadDestVolumeNoMemory];
            MyDestDirectoryNoRenameExits = MyText[TDDrawControlLanguage.ExchangeThreadDestDirectoryNoRenameExits];
            MyDestDirectoryNoRename = MyText[TDDrawControlLanguage.ExchangeThreadDestDirectoryNoRename];
            MyDestFileExitsNoDelete = MyText[TDDrawControlLanguage.ExchangeThreadDestFileExitsNoDelete];
            MyDestFileExitsOverride = MyText[TDDrawControlLanguage.ExchangeThreadDestFileExitsOverride];
            MyDestFileNoCreate = MyText[TDDrawControlLanguage.ExchangeThreadDestFileNoCreate];
            MyDestFileNoCopy = MyText[TDDrawControlLanguage.ExchangeThreadDestFileNoCopy];
            MyDestFileNoRenameExits = MyText[TDDrawControlLanguage.ExchangeThreadDestFileNoRenameExits];
            MyDestFileNoRename = MyText[TDDrawControlLanguage.ExchangeThreadDestFileNoRename];
            MyDestFileNoRetime = MyText[TDDrawControlLanguage.ExchangeThreadDestFileNoRetime];
            MyDestFileNoResize = MyText[TDDrawControlLanguage.ExchangeThreadDestFileNoResize];
            MyDestDirectoryNoCreate = MyText[TDDrawControlLanguage.ExchangeThreadDestDirectoryNoCreate];

            MyDirectoryExitsCombine = MyText[TDDrawControlLanguage.ExchangeThreadDirectoryExitsCombine];
            MyDirectoryNoCreate = MyText[TDDrawControlLanguage.ExchangeThreadDirectoryNoCreate];
            MyDirectoryNoCreateNoMemory = MyText[TDDrawControlLanguage.ExchangeThreadDirectoryNoCreateNoMemory];
            MyDirectoryNoDelete = MyText[TDDrawControlLanguage.ExchangeThreadDirectoryNoDelete];
            MyDirectoryNoExits = MyText[TDDrawControlLanguage.ExchangeThreadDirectoryNoExits];
            MyDirectoryNoRename = MyText[TDDrawControlLanguage.ExchangeThreadDirectoryNoRename];
            MyFileExitsOverride = MyText[TDDrawControlLanguage.ExchangeThreadFileExitsOverride];
            MyFileNoMove = MyText[TDDrawControlLanguage.ExchangeThreadFileNoMove];
            MyFileNoDelete = MyText[TDDrawControlLanguage.ExchangeThreadFileNoDelete];
            MyFileNoRename = MyText[TDDrawControlLanguage.ExchangeThreadFileNoRename];
            MyFileNoDestroy = MyText[TDDrawControlLanguage.ExchangeThreadFileNoDestroy];
            MyVolume = MyText[TDDrawControlLanguage.ExchangeThreadVolume];
            MyAvailable = MyText[TDDrawControlLanguage.ExchangeThreadAvailable];
            MyNeed = MyText[TDDrawControlLanguage.ExchangeThreadNeed];
            MyVolumeNoMemory = MyText[TDDrawControlLanguage.ExchangeThreadVolumeNoMemory];
        }

        /// <summary>
        /// Returns true as soon as StateRun is false. If Pause is set, it sends a pause update,
        /// sleeps in 60 ms steps until Pause clears, and then sends an unpause update. If StateRun
        /// ends during the wait, it returns true without sending the unpause update.
        /// </summary>
        private bool IsStop()
        {
            if (!StateRun)
                return true;
            
            if (Pause)
            {
                Update(new TDExchangeUpdatePause(true));
                do
                {
                    Thread.Sleep(60);

                    if (!StateRun)
                        return true;
                } while (Pause);
                Update(new TDExchangeUpdatePause(false));
            }

            return false;
        }


        /// <summary>
        /// Same logic as IsStop, but it also sets MyMessage.Break on every stop path, so the
        /// operation running through MyMessage can see the request. The callbacks ignore the return
        /// value; Break is how the stop takes effect there.
        /// </summary>
        private bool IsStopMessage()
        {
            if (!StateRun)
            {
                MyMessage.Break = true;
                return true;
            }

            if (Pause)
            {
                Update(new TDExchangeUpdatePause(true));
                do
                {
                    Thread.Sleep(60);

                    if (!StateRun)
                    {
                        MyMessage.Break = true;
                        return true;
                    }
                } while (Pause);
                Update(new TDExchangeUpdatePause(false));
            }

            return false;
        }

        /// <summary>
        /// Formats with the current culture's digit grouping: 1234567 gives "1,234,567 Bytes" under
        /// an English culture. Zero needs its own case because the "#,#" format turns 0 into an
        /// empty string.
        /// </summary>
        private string GetByteSize(long Size)
        {
            if (Size == 0L)
                return "0 Byte";
            return Size.ToString("#,#") + " Bytes";
        }

        /// <summary>
        /// A missing destination is first tried with a plain IODirectory.Move. Only when that fails
        /// while the parent exists, or when the destination exists and combining is allowed, does
        /// the method fall back to the entry-by-entry MoveMessage.
        /// </summary>
        private void DirectoryMove(TDExchangeItem Item)
        {
            if (!IODirectory.Exists(Item.Source))
            {
                Item.Error = IOSystemErrorType.FindNotFound;
                Item.Message = MySourceDirectoryNoExits;
                if (Item.EditSource)
                    Item.Message += MySourceCanChange;

                return;
            }

            if (!IODirectory.Exists((string)Item.Destination))
            {
                // A successful plain move returns here, before MyMessage is configured, so there
                // is nothing to clear.
                if (IODirectory.Move(Item.Source, (string)Item.Destination))
                    return;

                // Tells a missing parent path apart from other move failures. If the parent
                // exists, control falls through to MoveMessage.
                if (!IODirectory.Exists(Path.GetDirectoryName((string)Item.Destination)))
                {
                    Item.Error = IOSystemErrorType.FindNotFound;
                    Item.Message = MyDestPathNoExits;
                    if (Item.EditDestination)
                        Item.Message += MyDestCanChange;

                    return;
                }
            }
            else
            {
                // An existing destination is merged into only when CombineDirectory is set;
                // otherwise the item fails before anything moves.
                if (!MyCombineDirectory)
                {
                    Item.Error = IOSystemErrorType.DestinationExits;
                    Item.Message = MyDestDirectoryExitsCombine;
                    if (Item.EditDestination)
                        Item.Message += MyDestCanChange;

                    return;
                }
            }

            // SetMove receives the current override and combine policies; the third flag is always
            // true here.
            MyMessage.SetMove(MyOverrideFile, MyCombineDirectory, true);
            IODirectory.MoveMessage(Item.Name, Item.Source, (string)Item.Destination, MyMessage);

            // Only the first entry of ErrorList is copied into the item. An error type not handled
            // by the switches below sets Item.Error but leaves Item.Message null.
            if (MyMessage.HasError)
            {
                IOSystemError Error = MyMessage.ErrorList[0];
                Item.Error = Error.Type;

                // The same error type maps to different texts for directories and files. For
                // example, Delete gives MyDirectoryNoDelete for a directory and MyFileNoDelete for
                // a file, each followed by the failing source path.
                if (Error.IsDirectory)
                {
                    switch (Error.Type)
                    {
                        case IOSystemErrorType.DestinationExits:
                            Item.Message = MyDirectoryExitsCombine + (string)Error.Destination;
                            break;

                        case IOSystemErrorType.Create:
                            Item.Message = MyDirectoryNoCreate + (string)Error.Destination;
                            break;

                        case IOSystemErrorType.AccessMemory:
                            Item.Message = MyDirectoryNoCreateNoMemory + (string)Error.Destination;
                            break;

                        case IOSystemErrorType.Delete:
                            Item.Message = MyDirectoryNoDelete + Error.Source;
                            break;
                    }
                }
                else
                {
                    switch (Error.Type)
                    {
                        case IOSystemErrorType.Exits:
                            Item.Message = MyFileExitsOverride + (string)Error.Destination;
                            break;

                        case IOSystemErrorType.Move:
                            Item.Message = MyFileNoMove + Error.Source;
                            break;

                        case IOSystemErrorType.Delete:
                            Item.Message = MyFileNoDelete + Error.Source;
                            break;
                    }
                }
            }
            // Runs after MoveMessage on both the success and the error path, which resets
            // MyMessage for the next item.
            MyMessage.Clear();
        }

        /// <summary>
        /// True when Target is Folder itself or lies under it, ignoring letter case and a trailing
        /// separator. Example: "C:\A\B" lies under "C:\A\", and the sibling "C:\AB" does not.
        /// </summary>
        internal static bool IsSameOrUnder(string Target, string Folder)
        {
            // TrimEnd removes every trailing separator, so "C:\A\\" and "C:\A" compare the same. A
            // drive root "C:\" trims to "C:", and its prefix "C:\" then matches every path on that
            // drive.
            Folder = Folder.TrimEnd(IODirectory.DirectorySeparatorChar);
            // Target is trimmed only for the equality test. The StartsWith test needs Folder plus
            // a separator, which is what keeps "C:\AB" from matching "C:\A".
            return Target.TrimEnd(IODirectory.DirectorySeparatorChar).Equals(Folder, StringComparison.OrdinalIgnoreCase) || Target.StartsWith(Folder + IODirectory.DirectorySeparator, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Checks run in a fixed order: source exists, destination parent exists, destination not
        /// inside the source, the existing-destination rule, the read-only volume, then free space.
        /// Every early return before the size scan leaves MyMessage untouched; the free-space
        /// failure clears it itself.
        /// </summary>
        private void DirectoryCopy(TDExchangeItem Item)
        {
            if (!IODirectory.Exists(Item.Source))
            {
                Item.Error = IOSystemErrorType.FindNotFound;
                Item.Message = MySourceDirectoryNoExits;
                if (Item.EditSource)
                    Item.Message += MySourceCanChange;

                return;
            }

            if (!IODirectory.Exists(Path.GetDirectoryName((string)Item.Destination)))
            {
                Item.Error = IOSystemErrorType.FindNotFound;
                Item.Message = MyDestPathNoExits;
                if (Item.EditDestination)
                    Item.Message += MyDestCanChange;

                return;
            }

            // A destination that is the source or lies under it would copy the folder into itself
            // and recurse, so it is refused. Example: source "C:\A\" trims to "C:\A", and "C:\A\B"
            // lies under it. The test ignores letter case, and a sibling such as "C:\AB" is allowed.
            if (IsSameOrUnder((string)Item.Destination, Item.Source))
            {
                Item.Error = IOSystemErrorType.DestinationExits;
                Item.Message = MyDestDirectoryExitsCombine;
                if (Item.EditDestination)
                    Item.Message += MyDestCanChange;

                return;
            }

            // An existing destination directory is allowed only when combining. Conflicts inside
            // it are handled later by CopyMessage according to OverrideFile.
            if (!MyCombineDirectory)
            {
                if (IODirectory.Exists((string)Item.Destination))
                {
                    Item.Error = IOSystemErrorType.DestinationExits;
                    Item.Message = MyDestDirectoryExitsCombine;
                    if (Item.EditDestination)
                        Item.Message += MyDestCanChange;

                    return;
                }
            }

            // The read-only flag is read from the volume holding the destination path. The message
            // names the volume and its root, for example "(D:\)".
            if ((IOVolume.GetFlags((string)Item.Destination) & IOVolumeFlags.ReadOnly) == IOVolumeFlags.ReadOnly)
            {
                Item.Error = IOSystemErrorType.ReadOnly;

                Item.Message = MyDestVolumeReadOnly;
                Item.Message += MyVolume + IOVolume.GetName((string)Item.Destination) + " (" + Path.GetPathRoot((string)Item.Destination) + "). ";
                if (Item.EditDestination)
                    Item.Message += MyDestCanChange;

                return;
            }

            // The source tree is scanned first. The destination's cluster size is passed in so
            // that ValueClusterSize can be compared with the destination's free space below.
            MyMessage.SetValue(false, true, true);
            IODirectory.ValueMessage(Item.Name, Item.Source, IOVolume.GetBytesPerCluster((string)Item.Destination), MyMessage);

            if (!MaxFreeSize)
            {
                // FreeSize starts at zero, so if FreeAvailableSize leaves it unwritten, any
                // directory with a non-zero ValueClusterSize fails the check.
                long FreeSize = 0L;
                IOVolume.FreeAvailableSize((string)Item.Destination, ref FreeSize);
                // Example: with 4,000,000 bytes free and a ValueClusterSize of 5,000,000, the item
                // fails with "...4,000,000 Bytes. ...5,000,000 Bytes." plus the volume name.
                // Nothing is copied.
                if (MyMessage.ValueClusterSize > FreeSize)
                {
                    Item.Error = IOSystemErrorType.AccessMemory;

                    Item.Message = MyDestVolumeNoMemoryMax;
                    Item.Message += MyAvailable + GetByteSize(FreeSize) + ". ";
                    Item.Message += MyNeed + GetByteSize(MyMessage.ValueClusterSize) + ". ";
                    Item.Message += MyVolume + IOVolume.GetName((string)Item.Destination) + " (" + Path.GetPathRoot((string)Item.Destination) + "). ";
                    if (Item.EditDestination)
                        Item.Message += MyDestCanChange;

                    MyMessage.Clear();
                    return;
                }
            }

            // The progress total is the plain file size (ValueFileSize), not the cluster-rounded
            // size. The callbacks then report WorkSize against this total.
            Update(new TDExchangeUpdateSize(true, MyMessage.ValueFileSize));

            // Unlike move and delete, this method does not read ErrorList afterwards. Copy
            // problems reach the caller only through IOMessageDirectoryError and
            // IOMessageFileError, which send a separate item for each error.
            MyMessage.SetCopy(MyOverrideFile, MyCombineDirectory, true, true, true, MyWorkMessageTime);
            IODirectory.CopyMessage(Item.Name, Item.Source, (string)Item.Destination, MyMessage);

            MyMessage.Clear();
        }

        private void DirectoryDelete(TDExchangeItem Item)
        {
            if (!IODirectory.Exists(Item.Source))
            {
                Item.Error = IOSystemErrorType.FindNotFound;
                Item.Message = MySourceDirectoryNoExits;
                if (Item.EditSource)
                    Item.Message += MySourceCanChange;

                return;
            }

            // Delete runs through MyMessage so the callbacks can report each removed path and poll
            // for stop.
            MyMessage.SetDelete(true, true, true);
            IODirectory.DeleteMessage(Item.Name, Item.Source, MyMessage);

            if (MyMessage.HasError)
            {
                // Only the first recorded error is reported, and its text depends only on whether
                // the failing entry was a directory.
                IOSystemError Error = MyMessage.ErrorList[0];
                Item.Error = Error.Type;

                if (Error.IsDirectory)
                    Item.Message = MyDirectoryNoDelete + Error.Source;
                else
                    Item.Message = MyFileNoDelete + Error.Source;
            }
            MyMessage.Clear();
        }

        private void DirectoryShredder(TDExchangeItem Item)
        {
            if (!IODirectory.Exists(Item.Source))
            {
                Item.Error = IOSystemErrorType.FindNotFound;
                Item.Message = MySourceDirectoryNoExits;
                if (Item.EditSource)
                    Item.Message += MySourceCanChange;

                return;
            }

            MyMessage.SetValue(false, true, true);
            // A cluster size of 0 is passed because only the total file size is needed here, as
            // the progress total for the shredding that follows.
            IODirectory.ValueMessage(Item.Name, Item.Source, 0L, MyMessage);

            Update(new TDExchangeUpdateSize(true, MyMessage.ValueFileSize));

            // The work time is passed, as for copy, to the shredder run through MyMessage.
            MyMessage.SetShredder(true, true, true, MyWorkMessageTime);
            IODirectory.ShredderMessage(Item.Name, Item.Source, MyMessage);

            // Only the first error is mapped. An error type not handled in the switches sets
            // Item.Error and leaves Item.Message null.
            if (MyMessage.HasError)
            {
                IOSystemError Error = MyMessage.ErrorList[0];
                Item.Error = Error.Type;

                if (Error.IsDirectory)
                {
                    switch (Error.Type)
                    {
                        case IOSystemErrorType.FindNotFound:
                            Item.Message = MyDirectoryNoExits + Error.Source;
                            break;

                        case IOSystemErrorType.Move:
                            Item.Message = MyDirectoryNoRename + Error.Source;
                            break;

                        case IOSystemErrorType.Delete:
                            Item.Message = MyDirectoryNoDelete + Error.Source;
                            break;
                    }
                }
                else
                {
                    switch (Error.Type)
                    {
                        case IOSystemErrorType.Move:
                            Item.Message = MyFileNoRename + Error.Source;
                            break;

                        case IOSystemErrorType.FileDestroy:
                            Item.Message = MyFileNoDestroy + Error.Source;
                            break;

                        case IOSystemErrorType.Delete:
                            Item.Message = MyFileNoDelete + Error.Source;
                            break;
                    }
                }
            }

            MyMessage.Clear();
        }

        /// <summary>
        /// Attempts the rename first and explains the failure afterwards. The diagnosis checks, in
        /// order, a missing source, a missing destination parent, an existing destination, and
        /// otherwise reports a generic rename error; the first condition that holds decides the
        /// message.
        /// </summary>
        private void DirectoryName(TDExchangeItem Item)
        {
            if (!IODirectory.Move(Item.Source, (string)Item.Destination))
            {
                if (!IODirectory.Exists(Item.Source))
                {
                    Item.Error = IOSystemErrorType.FindNotFound;
                    Item.Message = MySourceDirectoryNoExits;
                    if (Item.EditSource)
                        Item.Message += MySourceCanChange;

                    return;
                }

                if (!IODirectory.Exists(Path.GetDirectoryName((string)Item.Destination)))
                {
                    Item.Error = IOSystemErrorType.FindNotFound;
                    Item.Message = MyDestPathNoExits;
                    if (Item.EditDestination)
                        Item.Message += MyDestCanChange;

                    return;
                }

                if (IODirectory.Exists((string)Item.Destination))
                {
                    Item.Error = IOSystemErrorType.FindNotFound;
                    Item.Message = MyDestDirectoryNoRenameExits;
                    if (Item.EditDestination)
                        Item.Message += MyDestCanChange;

                    return;
                }

                Item.Error = IOSystemErrorType.Move;
                Item.Message = MyDestDirectoryNoRename;
                if (Item.EditDestination)
                    Item.Message += MyDestCanChange;
            }
        }

        /// <summary>
        /// For this action Destination holds a DateTime; the cast throws if it holds another type.
        /// One value is applied to all three time fields selected by the true flags.
        /// </summary>
        private void DirectoryTime(TDExchangeItem Item)
        {
            if (!IODirectory.SetTime(true, true, true, Item.Source, (DateTime)Item.Destination))
            {
                if (!IODirectory.Exists(Item.Source))
                {
                    Item.Error = IOSystemErrorType.FindNotFound;
                    Item.Message = MySourceDirectoryNoExits;
                    if (Item.EditSource)
                        Item.Message += MySourceCanChange;

                    return;
                }

                // When the source still exists, any failure to set the time is reported as
                // ReadOnly, whatever the actual cause.
                Item.Error = IOSystemErrorType.ReadOnly;
                Item.Message = MyDestFileNoRetime;
                if (Item.EditDestination)
                    Item.Message += MyDestCanChange;
            }
        }

        /// <summary>
        /// When overriding, the existing destination file is deleted before IOFile.Move is
        /// attempted. Without override, an existing destination stops the item right away.
        /// </summary>
        private void FileMove(TDExchangeItem Item)
        {
            if (IOFile.Exists((string)Item.Destination))
            {
                if (MyOverrideFile)
                {
                    if (!IOFile.Delete((string)Item.Destination))
                    {
                        Item.Error = IOSystemErrorType.Delete;
                        Item.Message = MyDestFileExitsNoDelete;
                        if (Item.EditDestination)
                            Item.Message += MyDestCanChange;

                        return;
                    }
                }
                else
                {
                    Item.Error = IOSystemErrorType.Exits;
                    Item.Message = MyDestFileExitsOverride;
                    if (Item.EditDestination)
                        Item.Message += MyDestCanChange;

                    return;
                }
            }

            // After a failed move, the checks run in order: source gone, then destination parent
            // missing, then a generic move failure charged to the source.
            if (!IOFile.Move(Item.Source, (string)Item.Destination))
            {
                if (!IOFile.Exists(Item.Source))
                {
                    Item.Error = IOSystemErrorType.FindNotFound;
                    Item.Message = MySourceFileNoExits;
                    if (Item.EditSource)
                        Item.Message += MySourceCanChange;

                    return;
                }

                if (!IODirectory.Exists(Path.GetDirectoryName((string)Item.Destination)))
                {
                    Item.Error = IOSystemErrorType.FindNotFound;
                    Item.Message = MyDestPathNoExits;
                    if (Item.EditDestination)
                        Item.Message += MyDestCanChange;

                    return;
                }

                Item.Error = IOSystemErrorType.Move;
                Item.Message = MySourceFileNoMove;
                if (Item.EditSource)
                    Item.Message += MySourceCanChange;
            }
        }

        /// <summary>
        /// Copies by hand: MyMessage.File reads the source and a new IOFile writes the destination,
        /// one CopyTo chunk at a time. After each chunk it reports the destination's size as
        /// progress. The copy counts as complete only when that size equals the source size. Once
        /// both files are open, every exit path closes both.
        /// </summary>
        private void FileCopy(TDExchangeItem Item)
        {
            // Without override, an existing destination is refused before any file is opened. With
            // override, CreateFileAlways below replaces it.
            if (!MyOverrideFile)
            {
                if (IOFile.Exists((string)Item.Destination))
                {
                    Item.Error = IOSystemErrorType.Exits;
                    Item.Message = MyDestFileExitsOverride;
                    if (Item.EditDestination)
                        Item.Message += MyDestCanChange;

                    return;
                }
            }

            // When opening fails, Exists decides between an unreadable file (Open) and a missing
            // one (FindNotFound).
            if (!MyMessage.File.OpenRead(Item.Source))
            {
                if (IOFile.Exists(Item.Source))
                {
                    Item.Error = IOSystemErrorType.Open;
                    Item.Message = MySourceFileNoRead;
                }
                else
                {
                    Item.Error = IOSystemErrorType.FindNotFound;
                    Item.Message = MySourceFileNoExits;
                }
                if (Item.EditSource)
                    Item.Message += MySourceCanChange;

                return;
            }

            IOFile IOFileDest = new IOFile();
            // If creation fails, the open source is closed first. The cause is then checked in
            // order: missing parent, full disk, read-only volume, and otherwise a generic Create
            // error.
            if (!IOFileDest.CreateFileAlways((string)Item.Destination))
            {
                MyMessage.File.Close();

                if (!IODirectory.Exists(Path.GetDirectoryName((string)Item.Destination)))
                {
                    Item.Error = IOSystemErrorType.FindNotFound;
                    Item.Message = MyDestPathNoExits;
                    if (Item.EditDestination)
                        Item.Message += MyDestCanChange;

                    return;
                }

                // The full-disk check runs right after the failed create. "Need" is the whole
                // source size, because nothing was written yet.
                if (IOSystemError.IsFullDisk)
                {
                    Item.Error = IOSystemErrorType.AccessMemory;

                    Item.Message = MyDestVolumeNoMemory;
                    Item.Message += MyAvailable + GetByteSize(IOVolume.GetFreeAvailableSize((string)Item.Destination)) + ". ";
                    Item.Message += MyNeed + GetByteSize(IOFile.GetFileSize(Item.Source)) + ". ";
                    Item.Message += MyVolume + IOVolume.GetName((string)Item.Destination) + " (" + Path.GetPathRoot((string)Item.Destination) + "). ";
                    if (Item.EditDestination)
                        Item.Message += MyDestCanChange;

                    return;
                }

                if ((IOVolume.GetFlags((string)Item.Destination) & IOVolumeFlags.ReadOnly) == IOVolumeFlags.ReadOnly)
                {
                    Item.Error = IOSystemErrorType.ReadOnly;

                    Item.Message = MyDestVolumeReadOnly;
                    Item.Message += MyVolume + IOVolume.GetName((string)Item.Destination) + " (" + Path.GetPathRoot((string)Item.Destination) + "). ";
                    if (Item.EditDestination)
                        Item.Message += MyDestCanChange;

                    return;
                }

                Item.Error = IOSystemErrorType.Create;
                Item.Message = MyDestFileNoCreate;
                if (Item.EditDestination)
                    Item.Message += MyDestCanChange;

                return;
            }

            // The size comes from the already opened source and is announced as the progress total
            // before any data moves.
            long FileSize = MyMessage.File.Size;
            Update(new TDExchangeUpdateSize(true, FileSize));

            // An empty source skips the loop. The result is an empty destination that carries the
            // source's times.
            if (FileSize == 0L)
            {
                IOFile.CopyFileTimes(MyMessage.File, IOFileDest);
                IOFileDest.Close();
                MyMessage.File.Close();
            }
            else
            {
                long Index = 0L;
                // Index always holds the destination's size after the last successful chunk.
                // Example: for a 10,485,760-byte source, the copy succeeds when Index reaches
                // 10,485,760 after the loop ends.
                while (MyMessage.File.CopyTo(IOFileDest))
                {
                    Index = IOFileDest.Size;
                    Update(new TDExchangeUpdateSize(false, Index));

                    // On stop, a complete copy keeps the source times. A partial destination is
                    // closed and then deleted, so no truncated file remains. No error is set on
                    // the item.
                    if (IsStop())
                    {
                        if (Index == FileSize)
                            IOFile.CopyFileTimes(MyMessage.File, IOFileDest);
                        IOFileDest.Close();
                        MyMessage.File.Close();

                        if (Index != FileSize)
                            IOFile.Delete((string)Item.Destination);

                        return;
                    }
                }

                // Times are copied before completeness is known; if the copy turns out to be
                // incomplete, the file is deleted below anyway.
                IOFile.CopyFileTimes(MyMessage.File, IOFileDest);
                IOFileDest.Close();
                MyMessage.File.Close();

                // If the first CopyTo already returned false, Index is still 0 while FileSize is
                // positive, so the method falls through to the error handling.
                if (Index == FileSize)
                    return;

                // In both failure branches the partial destination is deleted before the item is
                // marked, so a failed copy never leaves a short file behind.
                if (IOSystemError.IsFullDisk)
                {
                    IOFile.Delete((string)Item.Destination);

                    Item.Error = IOSystemErrorType.AccessMemory;

                    Item.Message = MyDestVolumeNoMemory;
                    Item.Message += MyAvailable + GetByteSize(IOVolume.GetFreeAvailableSize((string)Item.Destination)) + ". ";
                    Item.Message += MyNeed + GetByteSize(IOFile.GetFileSize(Item.Source)) + ". ";
                    Item.Message += MyVolume + IOVolume.GetName((string)Item.Destination) + " (" + Path.GetPathRoot((string)Item.Destination) + "). ";
                    if (Item.EditDestination)
                        Item.Message += MyDestCanChange;

                    return;
                }

                IOFile.Delete((string)Item.Destination);

                Item.Error = IOSystemErrorType.Create;
                Item.Message = MyDestFileNoCopy;
                if (Item.EditDestination)
                    Item.Message += MyDestCanChange;
            }
        }

        /// <summary>
        /// Deletes first and diagnoses only on failure. A missing source gives FindNotFound;
        /// anything else gives Delete.
        /// </summary>
        private void FileDelete(TDExchangeItem Item)
        {
            if (!IOFile.Delete(Item.Source))
            {
                if (!IOFile.Exists(Item.Source))
                {
                    Item.Error = IOSystemErrorType.FindNotFound;
                    Item.Message = MySourceFileNoExits;
                    if (Item.EditSource)
                        Item.Message += MySourceCanChange;

                    return;
                }

                Item.Error = IOSystemErrorType.Delete;
                Item.Message = MySourceFileNoDelete;
                if (Item.EditSource)
                    Item.Message += MySourceCanChange;
            }
        }

        /// <summary>
        /// Overwrite passes grow with the file size: up to 1,000,000 bytes gets 1, below 10,000,000
        /// gets 5, below 100,000,000 gets 20, and larger files get 50. For example, 50,000,000
        /// bytes gets 20 passes, and exactly 10,000,000 also gets 20 because the comparisons are
        /// strict.
        /// </summary>
        private void FileShredder(TDExchangeItem Item)
        {
            IOShredder IOFileShredder = new IOShredder();
            if (!IOFileShredder.OpenFile(Item.Source))
            {
                Item.Error = IOSystemErrorType.Open;
                Item.Message = MySourceFileNoOpen;
                if (Item.EditSource)
                    Item.Message += MySourceCanChange;

                return;
            }

            int Count = 1;
            if (IOFileShredder.Size > 1000000L)
            {
                if (IOFileShredder.Size < 10000000L)
                    Count = 5;
                else if (IOFileShredder.Size < 100000000L)
                    Count = 20;
                else
                    Count = 50;
            }

            // Install runs only for non-empty files. An empty file goes on to the loop and Close
            // without being prepared.
            if (IOFileShredder.Size > 0L)
            {
                if (!IOFileShredder.Install(Count))
                {
                    IOFileShredder.Release();

                    Item.Error = IOSystemErrorType.FileDestroy;
                    Item.Message = MySourceFileNoDestroy;
                    if (Item.EditSource)
                        Item.Message += MySourceCanChange;

                    return;
                }
            }

            Update(new TDExchangeUpdateSize(true, IOFileShredder.Size));
            // Position is reported before each step. A stop releases the shredder without calling
            // Close, and the item gets no error.
            while (IOFileShredder.HasNext)
            {
                Update(new TDExchangeUpdateSize(false, IOFileShredder.Position));
                if (IsStop())
                {
                    IOFileShredder.Release();
                    return;
                }

                if (!IOFileShredder.RunNext())
                {
                    IOFileShredder.Release();

                    Item.Error = IOSystemErrorType.FileDestroy;
                    Item.Message = MySourceFileNoDestroy;
                    if (Item.EditSource)
                        Item.Message += MySourceCanChange;

                    return;
                }
            }
            // The final position is reported after the last step so that progress reaches the end.
            Update(new TDExchangeUpdateSize(false, IOFileShredder.Position));

            // Close ends the operation for every file that was not stopped or failed earlier; if
            // Close fails, the item reports FileDestroy.
            if (!IOFileShredder.Close())
            {
                Item.Error = IOSystemErrorType.FileDestroy;
                Item.Message = MySourceFileNoDestroy;
                if (Item.EditSource)
                    Item.Message += MySourceCanChange;
            }
        }

        /// <summary>
        /// Uses the same try-then-diagnose order as DirectoryName, with file existence checks in
        /// place of directory ones.
        /// </summary>
        private void FileName(TDExchangeItem Item)
        {
            if (!IOFile.Move(Item.Source, (string)Item.Destination))
            {
                if (!IOFile.Exists(Item.Source))
                {
                    Item.Error = IOSystemErrorType.FindNotFound;
                    Item.Message = MySourceFileNoExits;
                    if (Item.EditSource)
                        Item.Message += MySourceCanChange;

                    return;
                }

                if (!IODirectory.Exists(Path.GetDirectoryName((string)Item.Destination)))
                {
                    Item.Error = IOSystemErrorType.FindNotFound;
                    Item.Message = MyDestPathNoExits;
                    if (Item.EditDestination)
                        Item.Message += MyDestCanChange;

                    return;
                }

                if (IOFile.Exists((string)Item.Destination))
                {
                    Item.Error = IOSystemErrorType.FindNotFound;
                    Item.Message = MyDestFileNoRenameExits;
                    if (Item.EditDestination)
                        Item.Message += MyDestCanChange;

                    return;
                }

                Item.Error = IOSystemErrorType.Move;
                Item.Message = MyDestFileNoRename;
                if (Item.EditDestination)
                    Item.Message += MyDestCanChange;
            }
        }

        /// <summary>
        /// Destination must hold a DateTime for this action, applied to all three time fields
        /// selected by the true flags. A failure while the source still exists is reported as
        /// ReadOnly.
        /// </summary>
        private void FileTime(TDExchangeItem Item)
        {
            if (!IOFile.SetTime(true, true, true, Item.Source, (DateTime)Item.Destination))
            {
                if (!IOFile.Exists(Item.Source))
                {
                    Item.Error = IOSystemErrorType.FindNotFound;
                    Item.Message = MySourceFileNoExits;
                    if (Item.EditSource)
                        Item.Message += MySourceCanChange;

                    return;
                }

                Item.Error = IOSystemErrorType.ReadOnly;
                Item.Message = MyDestFileNoRetime;
                if (Item.EditDestination)
                    Item.Message += MyDestCanChange;
            }
        }

        /// <summary>
        /// Destination must hold a boxed long. Unboxing a boxed int as long throws
        /// InvalidCastException, so the caller must store exactly a long. A failure while the
        /// source still exists is reported as ReadOnly.
        /// </summary>
        private void FileSize(TDExchangeItem Item)
        {
            if (!IOFile.SetFileSize(Item.Source, (long)Item.Destination))
            {
                if (!IOFile.Exists(Item.Source))
                {
                    Item.Error = IOSystemErrorType.FindNotFound;
                    Item.Message = MySourceFileNoExits;
                    if (Item.EditSource)
                        Item.Message += MySourceCanChange;

                    return;
                }

                Item.Error = IOSystemErrorType.ReadOnly;
                Item.Message = MyDestFileNoResize;
                if (Item.EditDestination)
                    Item.Message += MyDestCanChange;
            }
        }

        /// <summary>
        /// Item.Tag must be an ITDExchangeSystem, or the cast throws. The exchange is driven as
        /// Begin, then repeated Next calls, each followed by a Working loop. After each call, a
        /// non-null Exchange.Message is forwarded through Update. If Begin returns false, nothing
        /// else happens. A stop simply returns, and the exchange gets no further calls.
        /// </summary>
        private void VirtualSystem(TDExchangeItem Item)
        {
            ITDExchangeSystem Exchange = (ITDExchangeSystem)Item.Tag;

            if (!Exchange.Begin(CombineDirectory, OverrideFile, MaxFreeSize, Item))
                return;

            if (Exchange.Message != null)
                Update(Exchange.Message);

            while (Exchange.Next())
            {
                if (Exchange.Message != null)
                    Update(Exchange.Message);

                // The stop check runs on every Working iteration, so pause and cancel take effect
                // inside a long step and not only between steps.
                while (Exchange.Working())
                {
                    if (IsStop())
                        return;

                    if (Exchange.Message != null)
                        Update(Exchange.Message);
                }

                if (IsStop())
                    return;

                if (Exchange.Message != null)
                    Update(Exchange.Message);
            }
        }

        /// <summary>
        /// Checks for stop before taking the item, so a stopped thread leaves ThreadObject
        /// untouched. Error and Message are reset first, so a reused item does not keep the result
        /// of an earlier run. A directory with the Size action matches no handler and ends with
        /// Error still Null.
        /// </summary>
        protected override void OnThreadWork()
        {
            if (IsStop()) return;

            MyItem = (TDExchangeItem)ThreadObject;

            MyItem.Error = IOSystemErrorType.Null;
            MyItem.Message = null;

            switch (MyItem.Action)
            {
                case IOSystemAction.Move:
                    if (MyItem.IsFile)
                        FileMove(MyItem);
                    else
                        DirectoryMove(MyItem);
                    break;

                case IOSystemAction.Copy:
                    if (MyItem.IsFile)
                        FileCopy(MyItem);
                    else
                        DirectoryCopy(MyItem);
                    break;

                case IOSystemAction.Delete:
                    if (MyItem.IsFile)
                        FileDelete(MyItem);
                    else
                        DirectoryDelete(MyItem);
                    break;

                case IOSystemAction.Shredder:
                    if (MyItem.IsFile)
                        FileShredder(MyItem);
                    else
                        DirectoryShredder(MyItem);
                    break;

                case IOSystemAction.Name:
                    if (MyItem.IsFile)
                        FileName(MyItem);
                    else
                        DirectoryName(MyItem);
                    break;

                case IOSystemAction.Time:
                    if (MyItem.IsFile)
                        FileTime(MyItem);
                    else
                        DirectoryTime(MyItem);
                    break;

                case IOSystemAction.Size:
                    if (MyItem.IsFile)
                        FileSize(MyItem);
                    break;

                case IOSystemAction.Virtual:
                    VirtualSystem(MyItem);
                    break;
            }
            // Cleared so that MyItem is set only while an item is being processed.
            MyItem = null;
        }

        /// <summary>
        /// The before-callbacks only poll for stop or pause, and only when Visible is set.
        /// </summary>
        public void IOMessageDirectoryBefore()
        {
            if (!Visible)
                return;

            IsStopMessage();
        }

        public void IOMessageDirectoryAfter()
        {
            if (!Visible)
                return;

            // The update depends on MyMessage's current operation: during a scan (Value) and a
            // virtual run it resends the running total, and during a delete it reports the
            // directory just removed.
            switch (MyMessage.Action)
            {
                case IOSystemAction.Value:
                    Update(new TDExchangeUpdateSize(true, MyMessage.ValueFileSize));
                    break;

                case IOSystemAction.Delete:
                    Update(new TDExchangeUpdateInfo(MyMessage.Action, MyMessage.Source));
                    break;

                case IOSystemAction.Virtual:
                    Update(new TDExchangeUpdateSize(true, MyMessage.ValueFileSize));
                    break;
            }

            IsStopMessage();
        }

        public void IOMessageFileBefore()
        {
            if (!Visible)
                return;

            IsStopMessage();
        }

        public void IOMessageFileWorking(IOSystemWorking Type)
        {
            if (!Visible)
                return;

            // Copy and shredding report MyMessage.WorkSize as the current progress position,
            // within the total that the handler announced beforehand.
            switch (MyMessage.Action)
            {
                case IOSystemAction.Copy:
                    Update(new TDExchangeUpdateSize(false, MyMessage.WorkSize));
                    break;

                case IOSystemAction.Shredder:
                    Update(new TDExchangeUpdateSize(false, MyMessage.WorkSize));
                    break;
            }

            IsStopMessage();
        }

        public void IOMessageFileAfter()
        {
            if (!Visible)
                return;

            // After each file, a delete reports that file's path, while copy and shredding report
            // the updated work size.
            switch (MyMessage.Action)
            {
                case IOSystemAction.Delete:
                    Update(new TDExchangeUpdateInfo(MyMessage.Action, MyMessage.Source));
                    break;

                case IOSystemAction.Copy:
                    Update(new TDExchangeUpdateSize(false, MyMessage.WorkSize));
                    break;

                case IOSystemAction.Shredder:
                    Update(new TDExchangeUpdateSize(false, MyMessage.WorkSize));
                    break;
            }

            IsStopMessage();
        }

        /// <summary>
        /// Only errors from a copy are forwarded, each as a new TDExchangeItem. The caller's
        /// EditDestination carries over only for DestinationExits, so only that error offers the
        /// "can change" hint. An error type not listed here is sent with a null message. The stop
        /// check runs even when Visible is false.
        /// </summary>
        public void IOMessageDirectoryError(IOSystemError Error)
        {
            if (MyMessage.Action == IOSystemAction.Copy)
            {
                string Message = null;
                bool EditDestination = false;
                switch (Error.Type)
                {
                    case IOSystemErrorType.DestinationExits:
                        EditDestination = MyItem.EditDestination;
                        Message = MyDestDirectoryExitsCombine;
                        if (EditDestination)
                            Message += MyDestCanChange;
                        break;

                    case IOSystemErrorType.Create:
                        Message = MyDestDirectoryNoCreate;
                        break;

                    case IOSystemErrorType.AccessMemory:
                        Message = MyDestDirectoryNoCreate;
                        Message += MyVolumeNoMemory;
                        break;
                }

                // This call differs from the one in IOMessageFileError only in the first
                // constructor argument, false here and true there.
                Update(new TDExchangeUpdateItem(new TDExchangeItem(false, false, EditDestination, Error, Message, null)));
            }

            IsStopMessage();
        }

        /// <summary>
        /// Mirrors IOMessageDirectoryError for file entries during a copy. For AccessMemory it
        /// appends the size of the failing source file, read again at this point, as the space
        /// needed.
        /// </summary>
        public void IOMessageFileError(IOSystemError Error)
        {
            if (MyMessage.Action == IOSystemAction.Copy)
            {
                string Message = null;
                bool EditDestination = false;
                switch (Error.Type)
                {
                    case IOSystemErrorType.Exits:
                        EditDestination = MyItem.EditDestination;
                        Message = MyDestFileExitsOverride;
                        if (EditDestination)
                            Message += MyDestCanChange;
                        break;

                    case IOSystemErrorType.Create:
                        Message = MyDestFileNoCreate;
                        break;

                    case IOSystemErrorType.Open:
                        Message = MySourceFileNoRead;
                        break;

                    case IOSystemErrorType.FileDestroy:
                        Message = MyDestFileNoCopy;
                        break;

                    case IOSystemErrorType.AccessMemory:
                        Message = MyDestFileNoCopy;
                        Message += MyVolumeNoMemory;
                        Message += MyNeed + GetByteSize(IOFile.GetFileSize(Error.Source));
                        break;
                }

                Update(new TDExchangeUpdateItem(new TDExchangeItem(true, false, EditDestination, Error, Message, null)));
            }

            // Runs whatever the action and whatever Visible is, so a stop request also takes
            // effect after an error.
            IsStopMessage();
        }
    }
}
