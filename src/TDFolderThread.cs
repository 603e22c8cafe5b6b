/*
 * Builds the display rows for the subfolders of one folder row on a worker thread. OnThreadWork
 * reads a TDFolderRow from ThreadObject and searches its path with IODirectory.FindMessage. Each
 * IOMessageDirectoryAfter callback turns the current entry into a row through MakeRow. MakeRow
 * reads that parent row and the UseDropdown and UseMultiSelectable flags, so those flags must be
 * set before the thread runs. If the thread is still running at the end, a TDFolderThreadResult
 * holding the parent and its new rows replaces ThreadObject.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using TDDraw;
using IOSystem;

namespace TDDrawUser {
    /// <summary>
    ///     TD系列专用的多线程对象的派生代码。专用于提取数据的线程<br />
    /// </summary>
    public class TDFolderThread : TDThread, IIOSystemMessage {
        IOSystemMessage MyMessage;

        /// <summary>
        /// Set for the length of one run; MakeRow gives it to every new row as the parent, so it
        /// must be assigned before the search starts.
        /// </summary>
        TDFolderRow MyFolderParent;
        string MyFolderPath;
        List<TDFolderRow> MyFolderList;

        TDVolumeItem MyVolumeItem;

        string MyDataTipName;
        bool MyChangedName;

        int MyDropdownWidth;
        int MyButtonWidth;
        int MyEmptyWidth;

        /// <summary>
        ///     是否使用多重选择<br />
        /// </summary>
        public bool UseMultiSelectable { get; set; }
        /// <summary>
        ///     是否使用单选菜单<br />
        /// </summary>
        public bool UseDropdown { get; set; }

        public TDVolumeItem VolumeItem {
            get {
                return MyVolumeItem;
            }
        }

        public TDFolderThread(
            bool ChangedName, TDVolumeItem VolumeItem,
            string DataTipName
            ) {
            MyChangedName = ChangedName;
            MyVolumeItem = VolumeItem;

            MyMessage = new IOSystemMessage(this);

            MyDataTipName = DataTipName;
            // Zoomed once here, so later changes to the global zoom do not reach rows built by
            // this thread.
            MyDropdownWidth = TDGlobalSetting.ZoomInt32(12);
            MyButtonWidth = TDGlobalSetting.ZoomInt32(30);
            MyEmptyWidth = TDGlobalSetting.ZoomInt32(5);
        }

        private TDFolderRow MakeRow(
            IOSystemEntry Entry
            ) {
            TDFolderRow Row = new TDFolderRow(Entry, MyFolderParent);
            // 0 for a plain name, 1 for hidden and 2 for system; a name that is both hidden and
            // system gets 1.
            byte ColorIndex = 0;

            if (Entry.Attributes.HasFlag(IOSystemAttributes.HiddenFile)) {
                ColorIndex = 1;
            }
            else if (Entry.Attributes.HasFlag(IOSystemAttributes.SystemFile)) {
                ColorIndex = 2;
            }

            // In the first cell the dropdown option wins over multiple selection, while the indent
            // cells below prefer multiple selection, so with both on the row mixes the two kinds
            // of cell.
            if (UseDropdown) {
                Row.AddMoveSelectableRowIndex(MyDropdownWidth);
            }
            else if (UseMultiSelectable) {
                Row.AddMultiSelectableRowIndex(MyDropdownWidth);
            }
            else {
                Row.AddEmpty(MyDropdownWidth);
            }

            if (UseMultiSelectable) {
                // The indent grows with Row.Index; if the zoomed width is 12, a row with Index 3
                // gets a cell 36 wide.
                Row.AddMultiSelectableRowIndex(Row.Index * MyDropdownWidth);
                Row.AddMultiSelectableRowIndex(MyDropdownWidth * 2);
            }
            else if (UseDropdown) {
                Row.AddMoveSelectableRowIndex(Row.Index * MyDropdownWidth);
                Row.AddMoveSelectableRowIndex(MyDropdownWidth * 2);
            }
            else {
                Row.AddEmpty(Row.Index * MyDropdownWidth);
                Row.AddEmpty(MyDropdownWidth * 2);
            }

            // The first matching flag in this order picks the image; an entry with none of them
            // gets image 7.
            if (Entry.Attributes.HasFlag(IOSystemAttributes.SymlinkFile)) {
                Row.AddSelectableBorderLeftRowIndexButtonImageIndex(8, MyButtonWidth);
            }
            else if (Entry.Attributes.HasFlag(IOSystemAttributes.MountReparsePoint)) {
                Row.AddSelectableBorderLeftRowIndexButtonImageIndex(9, MyButtonWidth);
            }
            else if (Entry.Attributes.HasFlag(IOSystemAttributes.ReparsePoint)) {
                Row.AddSelectableBorderLeftRowIndexButtonImageIndex(10, MyButtonWidth);
            }
            else {
                Row.AddSelectableBorderLeftRowIndexButtonImageIndex(7, MyButtonWidth);
            }

            Row.AddSelectableBorderRightRowIndexButtonText(Entry.Name, ColorIndex);

            // The rename button is added only when renaming was asked for in the constructor and
            // the row is not read-only.
            if (MyChangedName && !Row.IsReadOnly) {
                Row.AddBorderNoLeftRowIndexButtonImageHoverIndex(11, MyDropdownWidth, MyDataTipName);
            }

            Row.AddEmpty(MyEmptyWidth);
            return Row;
        }

        protected override void OnThreadWork() {
            MyFolderParent = (TDFolderRow)(ThreadObject);
            MyFolderPath = MyFolderParent.Path;
            MyFolderList = new List<TDFolderRow>();

            MyMessage.SetFind(false, false, false, true, false);
            IODirectory.FindMessage(string.Empty, MyFolderPath, MyMessage);

            // A stopped run leaves ThreadObject holding the parent row instead of a result.
            if (StateRun) {
                ThreadObject = new TDFolderThreadResult(MyFolderParent, MyFolderList);
            }

            // Dropped after the run so the thread object keeps no rows alive between runs.
            MyFolderList = null;
            MyFolderParent = null;
            MyMessage.Clear();
        }

        /// <summary>
        /// After this, VolumeItem returns null.
        /// </summary>
        public void ExitClose() {
            Close();
            MyVolumeItem = null;
        }

        public void IOMessageDirectoryAfter() {
            // Ends the search once the thread stops; otherwise one row per found folder is
            // appended in the order the search reports them.
            if (StateRun == false) {
                MyMessage.Break = true;
                return;
            }

            MyFolderList.Add(MakeRow(MyMessage.GetEntry()));
        }

        public void IOMessageDirectoryBefore() {
        }

        public void IOMessageDirectoryError(IOSystemError Error) {
        }

        public void IOMessageFileAfter() {
        }

        public void IOMessageFileBefore() {
        }

        public void IOMessageFileError(IOSystemError Error) {
        }

        public void IOMessageFileWorking(IOSystemWorking Type) {
        }
    }
}
