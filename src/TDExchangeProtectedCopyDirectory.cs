/*
 * Copies a tree of protected drag-and-drop items into a destination directory, one step per call,
 * for a caller that drives it through the ITDExchangeSystem methods. Begin sums the sizes of the
 * whole tree, checks free space and prepares the destination. Next then picks each item in turn
 * from the current parent's list. Working either creates a subdirectory and queues it as a later
 * parent, or opens the source and destination and copies one buffer per call until the item ends.
 * File items are read from their path on disk; memory items are read from an IStream that the
 * IDataObject returns for the file contents format and the item's FormatIndex. The buffer, open
 * files and stream stay in fields between calls until ReleaseMemoryFile frees them, and after each
 * call Message holds that step's progress or error update.
 */
using IOSystem;

using System;
using System.Collections.Generic;
using System.Runtime.InteropServices.ComTypes;


namespace TDDrawUser {


    /// <summary>
    /// ProtectedExchange class
    /// </summary>
    public class TDExchangeProtectedCopyDirectory : ITDExchangeSystem {

        #region declare

        /// <summary>
        /// to check when ready for file override.
        /// </summary>
        private bool MyOverrideFile;


        /// <summary>
        /// parent item list.
        /// </summary>
        private List<TDExchangeProtectedCopyItem> MyParentList;


        /// <summary>
        /// parent item [wait next directory ProtectedExchange.]
        /// </summary>
        private TDExchangeProtectedCopyItem MyParentItem;


        /// <summary>
        /// child item.
        /// </summary>
        private TDExchangeProtectedCopyItem MyCopyItem;


        /// <summary>
        /// IO file item
        /// </summary>
        private IOFileProtectedItem MyItem;


        /// <summary>
        /// item list index.
        /// </summary>
        private int MyItemIndex;


        /// <summary>
        /// parent item list index.
        /// </summary>
        private int MyParentIndex;


        /// <summary>
        /// size to ProtectedExchange file.
        /// </summary>
        private long MySize;


        /// <summary>
        /// save file.
        /// </summary>
        private IOFile MyFile;


        /// <summary>
        /// read file.
        /// </summary>
        private IOFile MyReadFile;


        /// <summary>
        /// read/save memory.
        /// </summary>
        private IOFileMemory MyMemory;


        /// <summary>
        /// IStream object pointer to read memory.
        /// </summary>
        private IntPtr MyStream;


        /// <summary>
        /// to read data position in file.
        /// </summary>
        private long MyPosition;


        /// <summary>
        /// to inform the availability to access a data transfer object that contains the data being transferred in a drag-and-drop operation.
        /// </summary>
        private IDataObject MyDataObject;


        /// <summary>
        /// clipboard format ID of the file contents.
        /// </summary>
        private short MyFileContentsFormatID;


        /// <summary>
        /// language text.
        /// </summary>
        private string[] MyLanguage;
        #endregion



        /// <summary>
        /// return message if initializing (before call <see cref="Next"/> method.)
        /// </summary>
        public TDExchangeUpdate Message { get; set; }


        #region constructor (out)
        ////////////////////////////////////////////////
        //
        // constructor (out)
        //



        /// <param name="Item">ProtectedExchange object</param>
        /// <param name="DataObject">to inform the availability</param>
        /// <param name="FileContentsFormatID">clipboard format ID of the file contents</param>
        public TDExchangeProtectedCopyDirectory(TDExchangeProtectedCopyItem Item, IDataObject DataObject, short FileContentsFormatID) {

            // Kept so memory items can later request their stream, and passed on to every
            // single-item or subdirectory copier built for an error report.
            MyDataObject = DataObject;
            // The root starts as the current parent and must be a directory item, since only those
            // get an ItemList, which Begin and Next iterate; Next later replaces it with each
            // queued subdirectory.
            MyParentItem = Item;

            MyFileContentsFormatID = FileContentsFormatID;


            // Starts empty; Working appends each subdirectory it creates, so subdirectories are
            // walked in the order they were reached, one whole level after another.
            MyParentList = new List<TDExchangeProtectedCopyItem>();
            MyLanguage = TDDrawControlLanguage.ExchangeThreadText;
        }

        #endregion




        #region private

        /// <summary>
        /// initialize to read memory.
        /// </summary>
        /// <returns>success or not</returns>
        private bool SetMemoryStream() {


            STGMEDIUM storage = new STGMEDIUM();
            FORMATETC format = new FORMATETC();

            // Requests, as a stream, only the contents of the entry at FormatIndex in the file
            // contents clipboard format.
            format.lindex = MyCopyItem.FormatIndex;
            format.cfFormat = MyFileContentsFormatID;
            format.dwAspect = DVASPECT.DVASPECT_CONTENT;
            format.tymed = TYMED.TYMED_ISTREAM;



            // Any exception from GetData counts as failure; nothing has been allocated yet, so
            // returning false leaves no state to clean up.
            try {
                MyDataObject.GetData(ref format, out storage);
            }
            catch (Exception) {
                return false;


            }



            // Position restarts at zero for every item, while MySize keeps the running total
            // across items.
            MyPosition = 0;

            MyMemory = new IOFileMemory(GetMemoryFileSize());
            // From here the stream pointer is held by this object and later released by
            // ReleaseMemoryFile through Marshal.Release, which drops the COM reference.
            MyStream = storage.unionmember;


            // Called with the item size before the first read in Working.
            IODragDrop.ResetStream(MyStream, (ulong)MyItem.Size);




            return true;
        }


        /// <summary>
        /// release memory and file object.
        /// </summary>
        /// <param name="Delete">delete save file when failure</param>
        private void ReleaseMemoryFile(bool Delete)  {

            // Each resource is released only if present and its field is then reset, so a second
            // call, or a call with some fields never set, does nothing for them.
            if (MyMemory != null) {
                MyMemory.Release();
                MyMemory = null;
            }


            if (MyFile != null) {
                MyFile.Close();
                MyFile = null;
            }


            if (MyReadFile != null) {
                MyReadFile.Close();
                MyReadFile = null;
            }

            if (MyStream != IntPtr.Zero) {
                System.Runtime.InteropServices.Marshal.Release(MyStream);
                MyStream = IntPtr.Zero;
            }

            // Deletes the partly written destination, whose path is built from the current parent
            // and item name, so this must run while MyParentItem and MyItem still refer to the
            // failed item.
            if (Delete) {
                IOFile.Delete(MyParentItem.DestPath + IODirectory.DirectorySeparator + MyItem.Name);
            }


        }


        /// <summary>
        /// get byte cast data.
        /// </summary>
        /// <param name="ByteSize">file size [byte]</param>
        /// <returns>size string [MB, KB, B]</returns>
        private string GetFileSize(long ByteSize) {
            // Example: 1536 gives "1.5 KB", 2621440 gives "2.5 MB", and values under 1024 stay
            // whole bytes.
            if (ByteSize < 1024) {
                if (ByteSize == 0) {
                    return "0 Byte";
                }
                else {
                    return ByteSize + " Bytes";
                }
            }
            else if (ByteSize < 1024 * 1024) {
                return ((double)ByteSize / 1024).ToString("#,#.0") + " KB";
            }
            else {

                return ((double)ByteSize / (1024 * 1024)).ToString("#,#.0") + " MB";
            }
        }


        /// <summary>
        /// get ProtectedExchange memory size.
        /// </summary>
        /// <param name="ParentItem">ProtectedExchang item objcet</param>
        /// <returns>size [byte]</returns>
        long GetMemorySize(TDExchangeProtectedCopyItem ParentItem) {
            long Size = 0;

            // Directories add the recursive sum of their own ItemList; files and memory items add
            // their Size. Example: a 100-byte file plus a subdirectory holding a 50-byte memory
            // item gives 150.
            foreach (TDExchangeProtectedCopyItem Item in ParentItem.ItemList) {
                IOFileProtectedItem ioItem = Item.Item;

                switch (ioItem.Type) {

                    // mean directory
                    case IOFileProtectedItemType.Directory:
                        Size += GetMemorySize(Item);
                        break;


                    // mean file
                    case IOFileProtectedItemType.File:
                        Size += ioItem.Size;
                        break;


                    // mean memory item
                    case IOFileProtectedItemType.Memory:
                        Size += ioItem.Size;
                        break;
                }
            }

            return Size;
        }

        /// <summary>
        /// get read [and save] file memory size
        /// </summary>
        /// <returns>memory size</returns>
        private long GetMemoryFileSize() {
            const int DefaultMemorySize = 10000000;


            // The buffer is the item size capped at 10,000,000 bytes, or 65535 bytes when IOMemory
            // reports the capped size unavailable. Example: a 25,000,000-byte item gets a
            // 10,000,000-byte buffer and is copied in three chunks of 10M, 10M and 5M.
            long ReadSize = MyItem.Size;

            if (ReadSize > DefaultMemorySize) {
                ReadSize = DefaultMemorySize;
            }

            // to check the availability to alocate new memory.
            if (IOMemory.IsMemoryAvailable((ulong)ReadSize)) {
                return ReadSize;
            }


            return 65535;
        }


        #endregion



        #region public




        /// <summary>
        /// to check the path is available.
        /// </summary>
        /// <param name="Path">current file or directory path</param>
        /// <returns>Yes or No</returns>
        public bool CanChanged(string Path) {

            IOSystemType SystemType = IODirectory.GetSystemType(Path);

            switch (SystemType) {
                
                // not exists
                case IOSystemType.Unknown:

                    // A missing path is acceptable only when its parent directory exists, since
                    // Begin can then create it.
                    string DirPath = IODirectory.GetDirectoryName(Path);

                    // directory path is not exists.
                    if (!IODirectory.Exists(DirPath)) {
                        return false;
                    }

                    break;
                

                // Directory
                case IOSystemType.Directory:
                    break;


                // Drive
                case IOSystemType.Drive:
                    // A drive is accepted only in the bare form ending with a colon.
                    if (!Path.EndsWith(":")) {
                        return false;
                    }
                    break;


                // File
                case IOSystemType.File:
                    // An existing file cannot serve as the destination directory.
                    return false;
            }

            // Any other system type falls through to acceptance.
            return true;
        }




        /// <summary>
        /// Initializing
        /// </summary>
        /// <param name="CombineDirectory">When directory is exists, *** Duties ***.
        /// <para>
        /// *** Yes mean override directory and file.</para>
        /// <para>*** No mean save exists directory &amp; file.</para>
        /// </param>
        /// <param name="OverrideFile">always new file create</param>
        /// <param name="MaxFreeSize">No care free size of disk</param>
        /// <param name="Item">parameter</param>
        /// <returns>Initializing all tasks ended.</returns>
        public bool Begin(bool CombineDirectory, bool OverrideFile, bool MaxFreeSize, TDExchangeItem Item) {



            string DestPath = (string)Item.Destination;
            // The tree total is computed once, both for the free-space check and for the maximum
            // progress value sent in Message.
            long MemorySize = GetMemorySize(MyParentItem);

            // disk size check
            if (!MaxFreeSize) {
                // Skipped when MaxFreeSize is true; a total equal to the free space is already
                // treated as full.
                long DirSize =  IOVolume.GetFreeAvailableSize(DestPath);


                // Disk is full.
                if (MemorySize >= DirSize) {
                    Item.Error = IOSystemErrorType.DiskFull;
                    Item.Message = MyLanguage[TDDrawControlLanguage.ExchangeThreadDestVolumeNoMemoryMax] + "(" + GetFileSize(MemorySize) + " -> " + GetFileSize(DirSize) + ")";

                    return false;
                }
            }


            IOSystemType SystemType = IODirectory.GetSystemType(DestPath);

            switch (SystemType) {

                // destination is not exists.
                case IOSystemType.Unknown:
                    // A missing destination is created here, so later steps only need to create
                    // its children.
                    if (!IODirectory.Create(DestPath)) {
                        Item.Error = IOSystemErrorType.WriteError;
                        Item.Message = MyLanguage[TDDrawControlLanguage.ExchangeThreadDestDirectoryNoCreate];

                        return false;
                    }
                    break;


                // destination is file.
                case IOSystemType.File:
                    Item.Error = IOSystemErrorType.WriteError;
                    Item.Message = MyLanguage[TDDrawControlLanguage.ExchangeThreadDestDirectoryNoCreate];

                    return false;
                

                // destination is directory or drive.
                default:

                    // admit combine of the directory.
                    if (!CombineDirectory) {
                        // An existing directory or drive is used only when merging is allowed.
                        Item.Error = IOSystemErrorType.DestDirectoryExists;
                        Item.Message = MyLanguage[TDDrawControlLanguage.ExchangeThreadDestDirectoryExitsCombine];

                        return false;
                    }
                    
                    break;
            }


            // Kept for Working, which chooses between CreateFileAlways and CreateFileNew for each
            // file.
            MyOverrideFile = OverrideFile;

            // This first update carries the total byte count for the whole operation.
            Message = new TDExchangeUpdateInfoMaxSize(IOSystemAction.ProtectedExchange, Item.Source, MemorySize);


            // Only the root's paths are set here; Working sets each subdirectory's paths before
            // Next reaches it, and all progress and error paths are built from them.
            MyParentItem.SourcePath = Item.Source;
            MyParentItem.DestPath = DestPath;

            // MySize is the running byte count for the whole tree, reset for each Begin.
            MySize = 0;


            return true;
        }



        /// <summary>
        /// Skip to next item.
        /// </summary>
        /// <returns>Yes or No</returns>
        public bool Next() {

            // Cleared first so an update from an earlier call is never read again.
            Message = null;


            // Loops until an item is found, passing over parents whose lists are used up,
            // including empty directories.
            for ( ; ; ) { 
                if (MyItemIndex < MyParentItem.ItemList.Count) {
                    MyCopyItem = MyParentItem.ItemList[MyItemIndex];
                    MyItem = MyCopyItem.Item;

                    // The index advances before Working runs, so Next never returns to an item
                    // whose setup failed.
                    MyItemIndex++;

                    // Reports the item's source path with the total copied so far.
                    Message = new TDExchangeUpdateInfoSize(IOSystemAction.ProtectedExchange, MyParentItem.SourcePath + IODirectory.DirectorySeparator + MyItem.Name, MySize);

                    return true;
                }


                // The count is read on every pass because Working keeps appending subdirectories;
                // the walk ends only when all queued ones are used up.
                if (MyParentIndex == MyParentList.Count) {
                    return false;
                }


                // The next queued subdirectory becomes the current parent and its list is read
                // from the start.
                MyParentItem = MyParentList[MyParentIndex];
                MyParentIndex++;

                MyItemIndex = 0;
            }
        }



        /// <summary>
        /// ProtectedExchange another work.
        /// </summary>
        /// <returns>Yes or No</returns>
        public bool Working() {

            // With a buffer allocated this call copies one chunk; without one it sets up the item
            // that Next selected.
            Message = null;




            // ProtectedExchange file memory.
            if (MyMemory != null) {


                // end to ProtectedExchange
                if (MyPosition == MyItem.Size) {

                    // Only file sources pass their time stamps to the destination; memory items
                    // have no source file to copy them from.
                    if (MyReadFile != null) {
                        IOFile.CopyFileTimes(MyReadFile, MyFile);
                    }

                    ReleaseMemoryFile(false);

                    return false;
                }

                // Clamped to what remains. Example: size 25,000,000, position 20,000,000 and a
                // 10,000,000-byte buffer give 5,000,000.
                int ReadSize = MyMemory.SSize;


                // to check the memory size.
                if (MyPosition + ReadSize > MyItem.Size) {
                    ReadSize = (int)(MyItem.Size - MyPosition);
                }

                // Nothing left to read ends the item the same way as the completed case.
                if (ReadSize == 0) {
                    if (MyReadFile != null) {
                        IOFile.CopyFileTimes(MyReadFile, MyFile);
                    }
                    
                    ReleaseMemoryFile(false);

                    return false;
                }



                // memory
                if (MyReadFile == null) {

                    // read memory
                    if (!IODragDrop.CopyStreamToMemory(MyStream, MyMemory, (uint)ReadSize)) {

                        // A stream read failure is reported with a TDExchangeProtectedEmptyItem,
                        // whose methods all return false, and the partial file is deleted.
                        Message = new TDExchangeUpdateItem(new TDExchangeItem(true, false, false, new IOSystemError(false, IOSystemErrorType.ReadError, IOSystemAction.ProtectedExchange, MyItem.Name, MyParentItem.SourcePath + IODirectory.DirectorySeparator + MyItem.Name, MyParentItem.DestPath + IODirectory.DirectorySeparator + MyItem.Name), MyLanguage[TDDrawControlLanguage.ExchangeThreadDestFileNoCopy], new TDExchangeProtectedEmptyItem()));


                        ReleaseMemoryFile(true);

                        return false;
                    }
                }




                // file
                else {

                    // read memory
                    if (!MyReadFile.ReadData(MyMemory.Memory, ReadSize)) {

                        // A source read failure is reported with a TDExchangeProtectedCopyFile for
                        // this one item; then both files are closed and the partial destination is
                        // deleted.
                        Message = new TDExchangeUpdateItem(new TDExchangeItem(true, false, true, new IOSystemError(false, IOSystemErrorType.ReadError, IOSystemAction.ProtectedExchange, MyItem.Name, MyItem.Path, MyParentItem.DestPath + IODirectory.DirectorySeparator + MyItem.Name), MyLanguage[TDDrawControlLanguage.ExchangeThreadSourceFileNoRead], new TDExchangeProtectedCopyFile(MyCopyItem, MyDataObject, MyFileContentsFormatID)));


                        ReleaseMemoryFile(true);

                        return false;
                    }
                }





                // write memory

                if (!MyFile.WriteData(MyMemory.Memory, ReadSize)) {

                    // disk size
                    if (IOFile.IsLastErrorDiskFull) {


                        // Free space is read for the destination file so the message can show
                        // required against available size.
                        long DirSize = IOVolume.GetFreeAvailableSize(MyParentItem.DestPath + IODirectory.DirectorySeparator + MyItem.Name);


                        // with source path information
                        if (MyReadFile == null) {
                            // Memory items name their source as parent path plus item name, while
                            // file items at the else branch use the item's own path.
                            Message = new TDExchangeUpdateItem(new TDExchangeItem(true, false, true, new IOSystemError(false, IOSystemErrorType.DiskFull, IOSystemAction.ProtectedExchange, MyItem.Name, MyParentItem.SourcePath + IODirectory.DirectorySeparator + MyItem.Name, MyParentItem.DestPath + IODirectory.DirectorySeparator + MyItem.Name), MyLanguage[TDDrawControlLanguage.ExchangeThreadDestVolumeNoMemory] + "(" + GetFileSize(MyItem.Size) + " -> " + GetFileSize(DirSize) + ")", new TDExchangeProtectedCopyFile(MyCopyItem, MyDataObject, MyFileContentsFormatID)));
                        }



                        // with MyItem path information
                        else {
                            Message = new TDExchangeUpdateItem(new TDExchangeItem(true, false, true, new IOSystemError(false, IOSystemErrorType.DiskFull, IOSystemAction.ProtectedExchange, MyItem.Name, MyItem.Path, MyParentItem.DestPath + IODirectory.DirectorySeparator + MyItem.Name), MyLanguage[TDDrawControlLanguage.ExchangeThreadDestVolumeNoMemory] + "(" + GetFileSize(MyItem.Size) + " -> " + GetFileSize(DirSize) + ")", new TDExchangeProtectedCopyFile(MyCopyItem, MyDataObject, MyFileContentsFormatID)));
                        }

                        ReleaseMemoryFile(true);

                        return false;

                    }


                    // other issues

                    // with source path information
                    if (MyReadFile == null) {
                        // Any other write failure is reported as ReadError with the
                        // destination-not-copied text.
                        Message = new TDExchangeUpdateItem(new TDExchangeItem(true, false, true, new IOSystemError(false, IOSystemErrorType.ReadError, IOSystemAction.ProtectedExchange, MyItem.Name, MyParentItem.SourcePath + IODirectory.DirectorySeparator + MyItem.Name, MyParentItem.DestPath + IODirectory.DirectorySeparator + MyItem.Name), MyLanguage[TDDrawControlLanguage.ExchangeThreadDestFileNoCopy], new TDExchangeProtectedCopyFile(MyCopyItem, MyDataObject, MyFileContentsFormatID)));
                    }



                    // with MyItem path information
                    else {
                        Message = new TDExchangeUpdateItem(new TDExchangeItem(true, false, true, new IOSystemError(false, IOSystemErrorType.ReadError, IOSystemAction.ProtectedExchange, MyItem.Name, MyItem.Path, MyParentItem.DestPath + IODirectory.DirectorySeparator + MyItem.Name), MyLanguage[TDDrawControlLanguage.ExchangeThreadDestFileNoCopy], new TDExchangeProtectedCopyFile(MyCopyItem, MyDataObject, MyFileContentsFormatID)));
                    }


                    ReleaseMemoryFile(true);

                    return false;

                }



                // success

                MySize += ReadSize;
                // MySize grows across all items for total progress, MyPosition only within this
                // item; returning true asks for another Working call.
                MyPosition += ReadSize;

                Message = new TDExchangeUpdateSize(false, MySize);
                return true;

            }


            // Setup branch: paths of the selected item under the current parent's source and
            // destination.
            string ItemName = MyItem.Name;
            string SourcePath = MyParentItem.SourcePath + IODirectory.DirectorySeparator + ItemName;
            string DestPath = MyParentItem.DestPath + IODirectory.DirectorySeparator + ItemName;


            // initializing
            switch (MyItem.Type) {




                // mean directory
                case IOFileProtectedItemType.Directory:

                    // An existing directory is reused; creation is tried only when it is missing.
                    if (!IODirectory.Exists(DestPath)) {
                        if (!IODirectory.Create(DestPath)) {
                            // The report carries a new directory copier for this subdirectory.
                            Message = new TDExchangeUpdateItem(new TDExchangeItem(false, false, true, new IOSystemError(true, IOSystemErrorType.WriteError, IOSystemAction.ProtectedExchange, ItemName, SourcePath, DestPath), MyLanguage[TDDrawControlLanguage.ExchangeThreadDestDirectoryNoCreate], new TDExchangeProtectedCopyDirectory(MyCopyItem, MyDataObject, MyFileContentsFormatID)));

                            return false;
                        }
                    }

                    // Paths are set before queuing so Next and Working can build the children's
                    // paths from them.
                    MyCopyItem.SourcePath = SourcePath;
                    MyCopyItem.DestPath = DestPath;

                    MyParentList.Add(MyCopyItem);
                    // Directories need no chunk copy, so this falls through to the final return
                    // false.
                    break;





                // mean file
                case IOFileProtectedItemType.File:

                    long FreeSize = IOVolume.GetFreeAvailableSize(DestPath);
                    
                    // A size equal to the free space counts as not fitting; only Message is set
                    // and nothing is opened.
                    if (MyItem.Size >= FreeSize) {



                        Message = new TDExchangeUpdateItem(new TDExchangeItem(true, false, true, new IOSystemError(false, IOSystemErrorType.DiskFull, IOSystemAction.ProtectedExchange, ItemName, MyItem.Path, DestPath), MyLanguage[TDDrawControlLanguage.ExchangeThreadDestVolumeNoMemory] + "(" + GetFileSize(MyItem.Size) + " -> " + GetFileSize(FreeSize) + ")", new TDExchangeProtectedCopyFile(MyCopyItem, MyDataObject, MyFileContentsFormatID)));
                    }

                    else {


                        // The source is opened before the destination, so a missing source never
                        // leaves a new empty file behind.
                        MyReadFile = new IOFile();


                        // failed to open file.
                        if (!MyReadFile.OpenRead(MyItem.Path)) {


                            Message = new TDExchangeUpdateItem(new TDExchangeItem(true, false, true, new IOSystemError(false, IOSystemErrorType.SourceNonExists, IOSystemAction.ProtectedExchange, ItemName, MyItem.Path, DestPath), MyLanguage[TDDrawControlLanguage.ExchangeThreadSourceFileNoOpen], new TDExchangeProtectedCopyFile(MyCopyItem, MyDataObject, MyFileContentsFormatID)));

                            ReleaseMemoryFile(false);
                        }

                        // OK, opened (source).
                        else {

                            MyFile = new IOFile();


                            // always override
                            if (MyOverrideFile) {
                                // With MyOverrideFile set, the destination is created even if it
                                // exists; otherwise CreateFileNew fails on an existing file, which
                                // is reported as DestExists.
                                if (!MyFile.CreateFileAlways(DestPath)) {

                                    Message = new TDExchangeUpdateItem(new TDExchangeItem(true, false, true, new IOSystemError(false, IOSystemErrorType.WriteError, IOSystemAction.ProtectedExchange, ItemName, MyItem.Path, DestPath), MyLanguage[TDDrawControlLanguage.ExchangeThreadDestFileNoCreate], new TDExchangeProtectedCopyFile(MyCopyItem, MyDataObject, MyFileContentsFormatID)));

                                    ReleaseMemoryFile(false);
                                    // Leaves the switch, so Working returns false with the error
                                    // in Message.
                                    break;
                                }
                            }



                            // never descend
                            else if (!MyFile.CreateFileNew(DestPath)) {

                                Message = new TDExchangeUpdateItem(new TDExchangeItem(true, false, true, new IOSystemError(false, IOSystemErrorType.DestExists, IOSystemAction.ProtectedExchange, ItemName, MyItem.Path, DestPath), MyLanguage[TDDrawControlLanguage.ExchangeThreadDestFileExitsOverride], new TDExchangeProtectedCopyFile(MyCopyItem, MyDataObject, MyFileContentsFormatID)));


                                ReleaseMemoryFile(false);

                                break;
                            }




                            // size 0, then copy time and release memory and break.
                            if (MyItem.Size == 0) {
                                // A zero-length file is complete once created; only its times are
                                // copied and no buffer is made.
                                IOFile.CopyFileTimes(MyReadFile, MyFile);
                                ReleaseMemoryFile(false);
                            }


                            // create memory and memory to throw initializing of event.
                            else {

                                MyPosition = 0;

                                // Allocating the buffer and returning true sends the next Working
                                // call into the chunk copy branch.
                                MyMemory = new IOFileMemory(GetMemoryFileSize());


                                return true;
                            }
                        }
                    }
                    break;



                // mean memory
                case IOFileProtectedItemType.Memory:

                    // Memory items follow the same checks as files, but have no source file,
                    // because their data comes from the data object stream.
                    FreeSize = IOVolume.GetFreeAvailableSize(DestPath);

                    if (MyItem.Size >= FreeSize) {

                        Message = new TDExchangeUpdateItem(new TDExchangeItem(true, false, true, new IOSystemError(false, IOSystemErrorType.DiskFull, IOSystemAction.ProtectedExchange, ItemName, SourcePath, DestPath), MyLanguage[TDDrawControlLanguage.ExchangeThreadDestVolumeNoMemory] + "(" + GetFileSize(MyItem.Size) + " -> " + GetFileSize(FreeSize) + ")", new TDExchangeProtectedCopyFile(MyCopyItem, MyDataObject, MyFileContentsFormatID)));
                    }

                    else {



                        MyFile = new IOFile();


                        // always override
                        if (MyOverrideFile) {
                            if (!MyFile.CreateFileAlways(DestPath)) {

                                Message = new TDExchangeUpdateItem(new TDExchangeItem(true, false, true, new IOSystemError(false, IOSystemErrorType.WriteError, IOSystemAction.ProtectedExchange, ItemName, SourcePath, DestPath), MyLanguage[TDDrawControlLanguage.ExchangeThreadDestFileNoCreate], new TDExchangeProtectedCopyFile(MyCopyItem, MyDataObject, MyFileContentsFormatID)));

                                ReleaseMemoryFile(false);
                                break;
                            }
                        }



                        // never descend
                        else if (!MyFile.CreateFileNew(DestPath)) {

                            Message = new TDExchangeUpdateItem(new TDExchangeItem(true, false, true, new IOSystemError(false, IOSystemErrorType.DestExists, IOSystemAction.ProtectedExchange, ItemName, SourcePath, DestPath), MyLanguage[TDDrawControlLanguage.ExchangeThreadDestFileExitsOverride], new TDExchangeProtectedCopyFile(MyCopyItem, MyDataObject, MyFileContentsFormatID)));


                            ReleaseMemoryFile(false);

                            break;
                        }




                        // size 0, then release memory and break.
                        if (MyItem.Size == 0) {
                            // An empty memory item keeps the newly created empty destination.
                            ReleaseMemoryFile(false);
                        }



                        // create memory and memory to throw initializing of event.
                        else {

                            // success to initialize the stream
                            if (SetMemoryStream()) {
                                // The buffer and stream now drive the chunk copy in later calls.
                                return true;
                            }


                            // unable to initialize the stream
                            Message = new TDExchangeUpdateItem(new TDExchangeItem(true, false, false, new IOSystemError(false, IOSystemErrorType.ReadError, IOSystemAction.ProtectedExchange, ItemName, SourcePath, DestPath), MyLanguage[TDDrawControlLanguage.ExchangeThreadDestFileNoCopy], new TDExchangeProtectedCopyFile(MyCopyItem, MyDataObject, MyFileContentsFormatID)));

                            // On stream failure the just-created destination is deleted.
                            ReleaseMemoryFile(true);
                        }
                    }
                    break;


            }

            // Reached for directories, completed empty items and every setup failure; Message
            // tells which.
            return false;
        }



        #endregion

    }

}
