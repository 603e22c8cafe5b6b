/*
 * Describes one drawable cell of a row: its style bit flags, display and action kinds, palette
 * indexes for colors and font, width, a payload and a caller-supplied tag. The constructor
 * overloads are shortcuts that each fill a subset of these. Text overloads store a string in Data,
 * image overloads store a boxed Int32 index, and any property an overload leaves out keeps its
 * default. Read-only boolean properties decode single flags from StyleFlags, so callers can test
 * each flag without masking bits themselves. TDDataRowEnumerator walks a List of TDDataRowItem by
 * index.
 */
using System;

namespace TDDrawUser
{
    public class TDDataItem
    {
        public bool BorderLeft
        {
            get
            {
                // True only when every bit of the BorderLeft value is also set in StyleFlags, and
                // bits outside it are ignored. The six getters below use the same mask-and-compare
                // test for their own flag.
                if ((StyleFlags & TDDataStyleFlags.BorderLeft) == TDDataStyleFlags.BorderLeft) return true;
                else return false;
            }
        }
        public bool BorderRight
        {
            get
            {
                if ((StyleFlags & TDDataStyleFlags.BorderRight) == TDDataStyleFlags.BorderRight) return true;
                else return false;
            }
        }
        public bool BorderTop
        {
            get
            {
                if ((StyleFlags & TDDataStyleFlags.BorderTop) == TDDataStyleFlags.BorderTop) return true;
                else return false;
            }
        }
        public bool BorderBottom
        {
            get
            {
                if ((StyleFlags & TDDataStyleFlags.BorderBottom) == TDDataStyleFlags.BorderBottom) return true;
                else return false;
            }
        }
        public bool UseItemIndex
        {
            get
            {
                if ((StyleFlags & TDDataStyleFlags.UseItemIndex) == TDDataStyleFlags.UseItemIndex) return true;
                else return false;
            }
        }
        public bool UseRowIndex
        {
            get
            {
                if ((StyleFlags & TDDataStyleFlags.UseRowIndex) == TDDataStyleFlags.UseRowIndex) return true;
                else return false;
            }
        }
        public bool UseButton
        {
            get
            {
                // Besides being passed in directly, this bit is ORed in by the constructors that
                // take a Boolean UseButton argument.
                if ((StyleFlags & TDDataStyleFlags.UseButton) == TDDataStyleFlags.UseButton) return true;
                else return false;
            }
        }
        public string TipText { get; set; }
        public TDDataDisplayType DisplayType { get; set; }
        public TDDataActionType ActionType { get; set; }
        public TDDataStyleFlags StyleFlags { get; set; }
        /// <summary>
        /// The palette and font indexes are bytes, so they range from 0 to 255. An overload that
        /// does not take one of them leaves it at 0.
        /// </summary>
        public byte FrontColorIndex { get; set; }
        public byte BackColorIndex { get; set; }
        public byte FontIndex { get; set; }
        /// <summary>
        /// The overloads that take FontIndex and FrontColorIndex but no Width leave this at 0.
        /// </summary>
        public Int32 Width { get; set; }
        /// <summary>
        /// Holds a string for the text overloads and a boxed Int32 for the image-index overloads.
        /// Readers must cast it according to DisplayType.
        /// </summary>
        public object Data { get; set; }
        public object Tag { get; set; }

        public TDDataItem() { }

        //一般矩形框
        public TDDataItem(Int32 Width, object Tag)
        {
            // A plain bordered cell: only StyleFlags, Width and Tag are set, so DisplayType and
            // ActionType keep their enum defaults and Data stays null.
            StyleFlags = TDDataStyleFlags.BorderAll;
            this.Width = Width;
            this.Tag = Tag;
        }

        public TDDataItem(TDDataStyleFlags StyleFlags, Int32 Width, object Tag)
        {
            // The caller's flags are stored exactly as passed, and no UseButton bit is added here.
            this.StyleFlags = StyleFlags;
            this.Width = Width;
            this.Tag = Tag;
        }

        public TDDataItem(TDDataActionType ActionType, TDDataStyleFlags StyleFlags, Int32 Width, object Tag)
        {
            this.ActionType = ActionType;
            this.StyleFlags = StyleFlags;
            this.Width = Width;
            this.Tag = Tag;
        }

        public TDDataItem(TDDataActionType ActionType, TDDataStyleFlags StyleFlags, Int32 Width, Byte FrontColorIndex, byte BackColorIndex, object Tag)
        {
            // Takes colors but neither DisplayType nor Data, so Data stays null and DisplayType
            // keeps its default.
            this.ActionType = ActionType;
            this.StyleFlags = StyleFlags;
            FontIndex = FontIndex;
            this.FrontColorIndex = FrontColorIndex;
            this.BackColorIndex = BackColorIndex;
            this.Width = Width;
            this.Tag = Tag;
        }

        //文字 是否使用按钮
        public TDDataItem(Boolean UseButton, String Text, Int32 Width, object Tag)
        {
            // A text cell that is always Clickable. The Boolean picks BorderAllUseButton or
            // BorderAll as a whole value, rather than merging into caller flags as the overloads
            // with a StyleFlags argument do.
            DisplayType = TDDataDisplayType.Text;
            ActionType = TDDataActionType.Clickable;
            StyleFlags = UseButton ? TDDataStyleFlags.BorderAllUseButton : TDDataStyleFlags.BorderAll;
            Data = Text;
            this.Width = Width;
            this.Tag = Tag;
        }

        //文字 是否使用按钮,边框格式
        public TDDataItem(Boolean UseButton, TDDataStyleFlags StyleFlags, String Text, Int32 Width, object Tag)
        {
            DisplayType = TDDataDisplayType.Text;
            ActionType = TDDataActionType.Clickable;
            // When UseButton is true, the UseButton flag is ORed into the caller's flags. The caller's
            // border bits are kept, and the cast through byte drops any flag bits above the low eight.
            this.StyleFlags = UseButton ? (TDDataStyleFlags)((byte)TDDataStyleFlags.UseButton | (byte)StyleFlags) : StyleFlags;
            Data = Text;
            this.Width = Width;
            this.Tag = Tag;
        }

        //文字 是否使用按钮,边框格式
        public TDDataItem(Boolean UseButton, TDDataStyleFlags StyleFlags, String Text, Byte FontIndex, Byte FrontColorIndex, object Tag)
        {
            // Sets the font and foreground color but takes no Width, so Width and BackColorIndex
            // both stay 0 after construction.
            DisplayType = TDDataDisplayType.Text;
            ActionType = TDDataActionType.Clickable;
            this.StyleFlags = UseButton ? (TDDataStyleFlags)((byte)TDDataStyleFlags.UseButton | (byte)StyleFlags) : StyleFlags;
            this.FontIndex = FontIndex;
            this.FrontColorIndex = FrontColorIndex;
            Data = Text;
            this.Tag = Tag;
        }

        //文字 是否使用按钮,ActionType 边框格式
        public TDDataItem(Boolean UseButton, TDDataActionType ActionType, TDDataStyleFlags StyleFlags, String Text, Int32 Width, object Tag)
        {
            // Unlike the text overloads without an ActionType argument, the caller's action type
            // is used here instead of Clickable.
            this.ActionType = ActionType;
            DisplayType = TDDataDisplayType.Text;
            this.StyleFlags = UseButton ? (TDDataStyleFlags)((byte)TDDataStyleFlags.UseButton | (byte)StyleFlags) : StyleFlags;
            Data = Text;
            this.Width = Width;
            this.Tag = Tag;
        }

        //文字 是否使用按钮,ActionType 边框格式
        public TDDataItem(Boolean UseButton, TDDataActionType ActionType, TDDataStyleFlags StyleFlags, String Text, Byte FontIndex, Byte FrontColorIndex, object Tag)
        {
            // As in the Width-less overload above, Width and BackColorIndex stay 0.
            this.ActionType = ActionType;
            DisplayType = TDDataDisplayType.Text;
            this.StyleFlags = UseButton ? (TDDataStyleFlags)((byte)TDDataStyleFlags.UseButton | (byte)StyleFlags) : StyleFlags;
            this.FontIndex = FontIndex;
            this.FrontColorIndex = FrontColorIndex;
            Data = Text;
            this.Tag = Tag;
        }

        // 文字 是否使用按钮,ActionType 边框格式
        public TDDataItem(Boolean UseButton, TDDataActionType ActionType, TDDataStyleFlags StyleFlags, String Text, Byte FontIndex, Int32 Width, Byte FrontColorIndex, byte BackColorIndex, object Tag)
        {
            // The fullest text overload: every property comes from the arguments except
            // DisplayType, which is fixed to Text.
            this.ActionType = ActionType;
            DisplayType = TDDataDisplayType.Text;
            this.StyleFlags = UseButton ? (TDDataStyleFlags)((byte)TDDataStyleFlags.UseButton | (byte)StyleFlags) : StyleFlags;
            this.FontIndex = FontIndex;
            this.FrontColorIndex = FrontColorIndex;
            this.BackColorIndex = BackColorIndex;
            Data = Text;
            this.Width = Width;
            this.Tag = Tag;
        }

        //图标索引
        public TDDataItem(Boolean UseButton, Int32 ImageIndex, Int32 Width, object Tag)
        {
            // An image cell where Data gets the index boxed as an Int32. ActionType is not set and
            // keeps its default, unlike the text overload with the same Boolean, which makes the
            // cell Clickable.
            DisplayType = TDDataDisplayType.ImageIndex;
            StyleFlags = UseButton ? TDDataStyleFlags.BorderAllUseButton : TDDataStyleFlags.BorderAll;
            Data = ImageIndex;
            this.Width = Width;
            this.Tag = Tag;
        }

        //图标索引, 是否使用按钮, 图标间距
        public TDDataItem(Boolean UseButton, TDDataStyleFlags StyleFlags, Int32 ImageIndex, Int32 Width, object Tag)
        {
            DisplayType = TDDataDisplayType.ImageIndex;
            // Uses the same merge as the text overloads: with UseButton true and flags BorderTop,
            // the stored value holds BorderTop plus UseButton.
            this.StyleFlags = UseButton ? (TDDataStyleFlags)((byte)TDDataStyleFlags.UseButton | (byte)StyleFlags) : StyleFlags;
            Data = ImageIndex;
            this.Width = Width;
            this.Tag = Tag;
        }

        //图标索引, 是否使用按钮, 显示样式, 图标间距
        public TDDataItem(Boolean UseButton, TDDataActionType ActionType, TDDataStyleFlags StyleFlags, Int32 ImageIndex, Int32 Width, object Tag)
        {
            DisplayType = TDDataDisplayType.ImageIndex;
            this.ActionType = ActionType;
            this.StyleFlags = UseButton ? (TDDataStyleFlags)((byte)TDDataStyleFlags.UseButton | (byte)StyleFlags) : StyleFlags;
            Data = ImageIndex;
            this.Width = Width;
            this.Tag = Tag;
        }

        //图标索引, 显示样式, 图标间距
        public TDDataItem(TDDataActionType ActionType, TDDataStyleFlags StyleFlags, Int32 ImageIndex, Byte BackColorIndex, Int32 Width, object Tag)
        {
            DisplayType = TDDataDisplayType.ImageIndex;
            this.ActionType = ActionType;
            // There is no UseButton argument, so StyleFlags is stored as passed, and
            // BackColorIndex is the only color this overload sets.
            this.StyleFlags = StyleFlags;
            this.BackColorIndex = BackColorIndex;
            Data = ImageIndex;
            this.Width = Width;
            this.Tag = Tag;
        }

        //图标,Text,首个字符串
        public TDDataItem(Boolean UseButton, TDDataDisplayType DisplayType, TDDataActionType ActionType, TDDataStyleFlags StyleFlags, object Data, Int32 Width, object Tag)
        {
            // The general form does not check that the runtime type of Data matches DisplayType.
            // For example, Text with a boxed Int32 is accepted as is.
            this.DisplayType = DisplayType;
            this.ActionType = ActionType;
            this.StyleFlags = UseButton ? (TDDataStyleFlags)((byte)TDDataStyleFlags.UseButton | (byte)StyleFlags) : StyleFlags;
            this.Data = Data;
            this.Width = Width;
            this.Tag = Tag;
        }
    }

    /// <summary>
    /// An index-based enumerator over a List of TDDataRowItem. It keeps the list reference it is
    /// given, so changes to that list during enumeration are seen directly, and no modification
    /// check is made.
    /// </summary>
    public class TDDataRowEnumerator : System.Collections.Generic.IEnumerator<TDDataRowItem>
    {
        private System.Collections.Generic.List<TDDataRowItem> MyRowList;
        /// <summary>
        /// A value of -1 means the position is before the first row. Current is valid only after
        /// MoveNext has returned true.
        /// </summary>
        private Int32 MyEnumeratorIndex;

        object System.Collections.IEnumerator.Current
        {
            // Reading Current while the index is -1 makes the List indexer throw
            // ArgumentOutOfRangeException.
            get { return MyRowList[MyEnumeratorIndex]; }
        }

        TDDataRowItem System.Collections.Generic.IEnumerator<TDDataRowItem>.Current
        {
            get { return MyRowList[MyEnumeratorIndex]; }
        }

        public TDDataRowEnumerator(System.Collections.Generic.List<TDDataRowItem> RowList)
        {
            MyRowList = RowList;
            // Starts before the first row, so the first MoveNext lands on index 0.
            MyEnumeratorIndex = -1;
        }

        public bool MoveNext()
        {
            // With 2 rows, the first two calls reach indexes 0 and 1 and return true. The third
            // call reaches 2, fails the test, and resets the index to -1, so a further MoveNext
            // starts over at row 0 instead of staying finished.
            MyEnumeratorIndex++;
            if (MyEnumeratorIndex < MyRowList.Count)
                return true;
            MyEnumeratorIndex = -1;
            return false;
        }

        public void Reset()
        {
            // Only the position is reset, and the list reference is kept.
            MyEnumeratorIndex = -1;
        }

        /// <summary>
        /// There is nothing to release, because the enumerator only borrows the list it was given.
        /// </summary>
        public void Dispose()
        {
        }
    }
}
