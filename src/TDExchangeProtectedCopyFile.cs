using IOSystem;

using System;
using System.Runtime.InteropServices.ComTypes;

namespace TDDrawUser {


    /// <summary>
    /// ProtectedExchange class
    /// </summary>
    public class TDExchangeProtectedCopyFile : ITDExchangeSystem {
        #region declare

        /// <summary>
        /// protect copy item.
        /// </summary>
        private TDExchangeProtectedCopyItem MyCopyItem;


        /// <summary>
        /// IO file item
        /// </summary>
        private IOFileProtectedItem MyItem;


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
        /// source path.
        /// </summary>
        private string MySourcePath;


        /// <summary>
        /// destination path.
        /// </summary>
        private string MyDestPath;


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



        /// <param name="CopyItem">protect copy item</param>
        /// <param name="DataObject">to inform the availability</param>
        /// <param name="FileContentsFormatID">clipboard format ID of the file contents</param>
        public TDExchangeProtectedCopyFile(TDExchangeProtectedCopyItem CopyItem, IDataObject DataObject, short FileContentsFormatID) {

            MyCopyItem = CopyItem;
            MyItem = CopyItem.Item;
            MyDataObject = DataObject;

            MyFileContentsFormatID = FileContentsFormatID;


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

            format.lindex = MyCopyItem.FormatIndex;
            format.cfFormat = MyFileContentsFormatID;
            format.dwAspect = DVASPECT.DVASPECT_CONTENT;
            format.tymed = TYMED.TYMED_ISTREAM;



            try {
                MyDataObject.GetData(ref format, out storage);
            }
            catch (Exception) {
                return false;


            }



            MyPosition = 0;

            MyMemory = new IOFileMemory(GetMemoryFileSize());
            MyStream = storage.unionmember;


            IODragDrop.ResetStream(MyStream, (ulong)MyItem.Size);




            return true;
        }


        /// <summary>
        /// release memory and file object.
        /// </summary>
        /// <param name="Delete">delete save file when failure</param>
        private void ReleaseMemoryFile(bool Delete)  {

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

            if (Delete) {
                // MyDestPath is set only after the target is created, in Begin, so a delete before
                // that point uses a null path.
                IOFile.Delete(MyDestPath);
            }
        }


        /// <summary>
        /// get byte cast data.
        /// </summary>
        /// <param name="ByteSize">file size [byte]</param>
        /// <returns>size string [MB, KB, B]</returns>
        private string GetFileSize(long ByteSize) {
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
        /// get read [and save] file memory size
        /// </summary>
        /// <returns>memory size</returns>
        private long GetMemoryFileSize() {
            const int DefaultMemorySize = 10000000;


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

            // An existing file may be overwritten, but a folder may not.
            if (IOFile.Exists(Path)) {
                if (IODirectory.Exists(Path)) {
                    return false;
                }
                else {
                    return true;
                }
            }


            string Directory = IOFile.GetDirectoryName(Path);
            string File = IOFile.GetFileName(Path);


            // A path with no folder part or no file name is refused.
            if ((Directory == string.Empty) || (File == string.Empty)) {
                return false;
            }


            if (IODirectory.Exists(Directory)) {
                return true;
            }


            return false;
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



            string DestDirectory = IODirectory.GetDirectoryName((string)Item.Destination);
            string DestFile = IOFile.GetFileName((string)Item.Destination);


            // Only this one item is checked for space, against the free space in the target
            // folder; an equal amount counts as full.
            long MemorySize = MyItem.Size;


            // disk size check
            long DirectorySize = IOVolume.GetFreeAvailableSize(DestDirectory);

            // Disk is full.
            if (MemorySize >= DirectorySize) {
                Item.Error = IOSystemErrorType.DiskFull;
                Item.Message = MyLanguage[TDDrawControlLanguage.ExchangeThreadDestVolumeNoMemory] + "(" + GetFileSize(MemorySize) + " -> " + GetFileSize(DirectorySize) + ")";

                return false;
            }




            //////////////////////////////////////////
            //
            // item type is file
            //


            // Item is File
            if (MyItem.Type ==  IOFileProtectedItemType.File) {
                // File items are read from the source path. Other item types go on to the stream
                // branch below.
                MyReadFile = new IOFile();


                // failed to open file.
                if (!MyReadFile.OpenRead(MyItem.Path)) {


                    Item.Error = IOSystemErrorType.SourceNonExists;
                    Item.Message = MyLanguage[TDDrawControlLanguage.ExchangeThreadSourceFileNoOpen];

                    ReleaseMemoryFile(false);

                    return false;
                }


                // OK, opened (source).
                MyFile = new IOFile();


                // always override
                if (OverrideFile) {
                    if (!MyFile.CreateFileAlways((string)Item.Destination)) {

                        Item.Error = IOSystemErrorType.WriteError;
                        Item.Message = MyLanguage[TDDrawControlLanguage.ExchangeThreadDestFileNoCreate];

                        ReleaseMemoryFile(false);

                        return false;
                    }
                }




                // never descend
                else if (!MyFile.CreateFileNew((string)Item.Destination)) {

                    Item.Error = IOSystemErrorType.DestExists;
                    Item.Message = MyLanguage[TDDrawControlLanguage.ExchangeThreadDestFileExitsOverride];

                    ReleaseMemoryFile(false);

                    return false;
                }




                // size 0, then copy time and release memory and break.
                if (MyItem.Size == 0) {
                    IOFile.CopyFileTimes(MyReadFile, MyFile);
                    ReleaseMemoryFile(false);

                    // An empty file is done within Begin. It returns false so that no chunk copy
                    // starts.
                    return false;
                }



                // create memory and memory to throw initializing of event.
                MyPosition = 0;

                MyMemory = new IOFileMemory(GetMemoryFileSize());


                // Paths are saved only once the copy will go ahead; error messages in Working use
                // them.
                MySourcePath = MyItem.Path;
                MyDestPath = (string)Item.Destination;


                return true;
            }




            //////////////////////////////////////////
            //
            // item type is Memory
            //



            // opened (source).
            MyFile = new IOFile();


            // always override
            if (OverrideFile) {
                if (!MyFile.CreateFileAlways((string)Item.Destination)) {

                    Item.Error = IOSystemErrorType.WriteError;
                    Item.Message = MyLanguage[TDDrawControlLanguage.ExchangeThreadDestFileNoCreate];

                    ReleaseMemoryFile(false);

                    return false;
                }
            }



            // never descend
            else if (!MyFile.CreateFileNew((string)Item.Destination)) {

                Item.Error = IOSystemErrorType.DestExists;
                Item.Message = MyLanguage[TDDrawControlLanguage.ExchangeThreadDestFileExitsOverride];

                ReleaseMemoryFile(false);

                return false;
            }




            // size 0, then release memory and break.
            if (MyItem.Size == 0) {
                ReleaseMemoryFile(false);

                return false;
            }



            MySourcePath = Item.Source;
            MyDestPath = (string)Item.Destination;


            // success to initialize the stream
            if (SetMemoryStream()) {
                return true;
            }



            // unable to initialize the stream
            Item.Error = IOSystemErrorType.ReadError;
            Item.Message = MyLanguage[TDDrawControlLanguage.ExchangeThreadDestFileNoCopy];

            // The empty target was already created, so it is deleted.
            ReleaseMemoryFile(true);

            return false;
        }



        /// <summary>
        /// Skip to next item.
        /// </summary>
        /// <returns>Yes or No</returns>
        public bool Next() {

            Message = null;


            // stream memory is not exists
            if (MyMemory == null) {
                // A null buffer means Begin did not start a copy, so there is nothing to run.
                return false;
            }

            // The item size is sent as the progress maximum before the first chunk.
            Message = new TDExchangeUpdateSize(true, MyItem.Size);

            return true;
        }



        /// <summary>
        /// ProtectedExchange another work.
        /// </summary>
        /// <returns>Yes or No</returns>
        public bool Working() {

            Message = null;




            // ProtectedExchange file memory.
            if (MyMemory != null) {


                // end to ProtectedExchange
                if (MyPosition == MyItem.Size) {

                    if (MyReadFile != null) {
                        IOFile.CopyFileTimes(MyReadFile, MyFile);
                    }

                    ReleaseMemoryFile(false);

                    return false;
                }

                int ReadSize = MyMemory.SSize;


                // to check the memory size.
                if (MyPosition + ReadSize > MyItem.Size) {
                    ReadSize = (int)(MyItem.Size - MyPosition);
                }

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

                        // A failed stream read gives an empty retry item, as there is no way to
                        // read it again.
                        Message = new TDExchangeUpdateItem(new TDExchangeItem(true, false, false, new IOSystemError(false, IOSystemErrorType.ReadError, IOSystemAction.ProtectedExchange, MyItem.Name, MySourcePath, MyDestPath), MyLanguage[TDDrawControlLanguage.ExchangeThreadDestFileNoCopy], new TDExchangeProtectedEmptyItem()));


                        ReleaseMemoryFile(true);

                        return false;
                    }
                }




                // file
                else {

                    // read memory
                    if (!MyReadFile.ReadData(MyMemory.Memory, ReadSize)) {
                        Message = new TDExchangeUpdateItem(new TDExchangeItem(true, false, true, new IOSystemError(false, IOSystemErrorType.ReadError, IOSystemAction.ProtectedExchange, MyItem.Name, MySourcePath, MyDestPath), MyLanguage[TDDrawControlLanguage.ExchangeThreadSourceFileNoRead], new TDExchangeProtectedCopyFile(MyCopyItem, MyDataObject, MyFileContentsFormatID)));

                        ReleaseMemoryFile(true);

                        return false;
                    }
                }






                // write memory

                if (!MyFile.WriteData(MyMemory.Memory, ReadSize)) {

                    // disk size
                    if (IOFile.IsLastErrorDiskFull) {


                        long DirSize = IOVolume.GetFreeAvailableSize(MyDestPath);


                        Message = new TDExchangeUpdateItem(new TDExchangeItem(true, false, true, new IOSystemError(false, IOSystemErrorType.DiskFull, IOSystemAction.ProtectedExchange, MyItem.Name, MySourcePath, MyDestPath), MyLanguage[TDDrawControlLanguage.ExchangeThreadDestVolumeNoMemory] + "(" + GetFileSize(MyItem.Size) + " -> " + GetFileSize(DirSize) + ")", new TDExchangeProtectedCopyFile(MyCopyItem, MyDataObject, MyFileContentsFormatID)));


                        ReleaseMemoryFile(true);

                        return false;

                    }


                    // other issues
                    Message = new TDExchangeUpdateItem(new TDExchangeItem(true, false, true, new IOSystemError(false, IOSystemErrorType.ReadError, IOSystemAction.ProtectedExchange, MyItem.Name, MySourcePath, MyDestPath), MyLanguage[TDDrawControlLanguage.ExchangeThreadDestFileNoCopy], new TDExchangeProtectedCopyFile(MyCopyItem, MyDataObject, MyFileContentsFormatID)));

                    ReleaseMemoryFile(true);

                    return false;

                }



                // success

                MySize += ReadSize;
                MyPosition += ReadSize;

                Message = new TDExchangeUpdateSize(false, MySize);
                return true;

            }

            // Without a buffer there is no chunk copy running, so this call always does nothing.
            return false;
        }



        #endregion

    }

}
