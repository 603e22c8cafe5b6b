/*
 * Keeps undo records for text editing. Each item stores one edit's kind, caret position, affected
 * row range, a character length and, for some kinds, a payload of text. Each recording method sets
 * only the fields its kind needs and leaves the others at their previous values. TDTextRestore
 * holds the list of items together with limits on total length and record count and a batch size
 * for removal, and it can clear or copy that state.
 */
using System;
using System.Collections.Generic;

namespace TDDrawUser
{
    #region TDTextRestoreItem : 文本恢复项

    public class TDTextRestoreItem        
    {
        #region 变量

        public TDTextRestoreType Type { get; set; }                                  // 文本恢复项类型
        /// <summary>
        /// The payload type depends on Type. DeleteChar stores a Char, while SelectRemoveSingle,
        /// Insert and NewLine store a String. DeleteLine stores String[2], and SelectRemoveMulti
        /// stores Object[2] holding String[] and Int32[].
        /// </summary>
        public Object Object { get; set; }                                          // 文本恢复项 Object
        public Int32 CaretRow { get; set; }                                         // 光标位置
        public Int32 CaretIndex { get; set; }
        public Int32 BeginRow { get; set; }                                         // 开始选取位置
        public Int32 EndRow { get; set; }                                           // 结束选取位置
        public Int64 Length { get; set; }                                           // 文本长度

        #endregion

        #region 函数

        public TDTextRestoreItem() { }
        
        // 输入字符
        public void AddChar(Int32 CaretRow, Int32 CaretIndex)
        {
            // Neither a payload nor EndRow is set here; only the caret and the start row are
            // recorded.
            Type = TDTextRestoreType.AddChar;
            Length = 1;
            BeginRow = CaretRow;
            this.CaretRow = CaretRow;
            this.CaretIndex = CaretIndex;
        }
        
        // 删除字符
        public void DeleteChar(Char Value, Int32 CaretRow, Int32 CaretIndex)
        {
            Type = TDTextRestoreType.DeleteChar;
            Length = 1;
            this.Object = Value;
            BeginRow = CaretRow;
            this.CaretRow = CaretRow;
            this.CaretIndex = CaretIndex;
        }

        // 删除空行
        public void DeleteEmptyLine(Int32 CaretRow)
        {
            Type = TDTextRestoreType.DeleteEmptyLine;
            Length = 1;
            BeginRow = CaretRow;
            this.CaretRow = CaretRow;
            CaretIndex = 0;
        }

        // 删除行
        public void DeleteLine(String TextA, String TextB, Int32 BeginRow)
        {
            Type = TDTextRestoreType.DeleteLine;
            // TextA and TextB must not be null. The caret is recorded at the start of the row
            // after BeginRow.
            Length = TextA.Length + TextB.Length;
            this.Object = new String[] { TextA, TextB };
            this.BeginRow = BeginRow;
            this.EndRow = BeginRow + 1;
            this.CaretRow = BeginRow + 1;
            this.CaretIndex = 0;
        }

        // 删除选中
        public void SelectRemove(List<String> TextList, List<Int32> WidthList, Int32 BeginRow, Int32 EndRow, Int32 CaretRow, Int32 CaretIndex)
        {
            // A single-row selection stores the whole text of that row, not just the selected
            // part.
            if (BeginRow == EndRow)
            {
                Type = TDTextRestoreType.SelectRemoveSingle;
                Length = TextList[BeginRow].Length;
                Object = TextList[BeginRow];
                this.BeginRow = BeginRow;
            }
            else
            {
                Type = TDTextRestoreType.SelectRemoveMulti;
                // For example, BeginRow 2 and EndRow 4 give Count 3.
                Int32 Count = EndRow - BeginRow + 1;
                String[] Texts = new String[Count];
                Int32[] Widths = new Int32[Count];

                for (Int32 Index = BeginRow; Index <= EndRow; Index++)
                {
                    // Each row adds its length plus 2 onto Length without resetting it first, so
                    // rows "ab" and "c" add (2+2)+(1+2) = 7.
                    Length += TextList[Index].Length + 1 + 1;
                }

                // Copying into new arrays keeps the record fixed even if TextList or WidthList
                // change later.
                TextList.CopyTo(BeginRow, Texts, 0, Count);
                WidthList.CopyTo(BeginRow, Widths, 0, Count);
                Object = new Object[2] { Texts, Widths };
                this.BeginRow = BeginRow;
                this.EndRow = EndRow;
            }
            
            // Both branches record the caret.
            this.CaretRow = CaretRow;
            this.CaretIndex = CaretIndex;
        }

        // 插入行尾
        public void InsertEnd(Int32 BeginRow, Int32 EndRow, Int32 CaretRow, Int32 CaretIndex)
        {
            Type = TDTextRestoreType.InsertEnd;
            Length = 1;
            this.BeginRow = BeginRow;
            this.EndRow = EndRow;
            this.CaretRow = CaretRow;
            this.CaretIndex = CaretIndex;
        }

        // 插入字符串
        public void Insert(String Text, Int32 BeginRow, Int32 EndRow, Int32 CaretRow, Int32 CaretIndex)
        {
            // Text must not be null, since its length is read.
            Type = TDTextRestoreType.Insert;
            Object = Text;
            Length = Text.Length;
            this.BeginRow = BeginRow;
            this.EndRow = EndRow;
            this.CaretRow = CaretRow;
            this.CaretIndex = CaretIndex;
        }

        // 新建空行
        public void NewEmptyLine(Int32 Row, Int32 CaretRow, Int32 CaretIndex)
        {
            Type = TDTextRestoreType.NewEmptyLine;
            Length = 1;
            BeginRow = Row;
            this.CaretRow = CaretRow;
            this.CaretIndex = CaretIndex;
        }

        // 换行
        public void NewLine(String Text, Int32 CaretRow, Int32 CaretIndex)
        {
            Type = TDTextRestoreType.NewLine;
            // The row after the caret row becomes EndRow.
            Length = Text.Length;
            this.Object = Text;
            this.BeginRow = CaretRow;
            this.EndRow = CaretRow + 1;
            this.CaretRow = CaretRow;
            this.CaretIndex = CaretIndex;
        }

        #endregion

    }  // TDTextRestoreItem

    #endregion

    #region TDTextRestore 文本恢复

    public class TDTextRestore
    {
        #region 变量

        public List<TDTextRestoreItem> ItemList { get; set; }                       // 文本恢复项列表
        public Int64 Length { get; set; }                                           // 当前文本长度
        public Int64 MaxLength { get; set; }                                        // 最大文本长度
        public Int32 MaxCount { get; set; }                                         // 最大恢复记录个数
        public Int32 RemoveCount { get; set; }                                      // 恢复记录满时，每次要删除个数

        #endregion

        #region 函数
        public TDTextRestore()
        {
            ItemList = new List<TDTextRestoreItem>();
            // The defaults are 10,000,000 characters, 10,000 records and batches of 100.
            MaxLength = 10000000;
            MaxCount = 10000;
            RemoveCount = 100;
        }

        public TDTextRestore(List<TDTextRestoreItem> ItemList, Int64 Length, Int64 MaxLength, Int32 MaxCount, Int32 RemoveCount)
        {
            // The list is stored as given, not copied, and may be null, which ClearList tolerates.
            this.ItemList = ItemList;
            this.Length = Length;
            this.MaxLength = MaxLength;
            this.MaxCount = MaxCount;
            this.RemoveCount = RemoveCount;
        }

        // 清除记录
        public void ClearList()
        {
            // When ItemList is null, nothing is cleared and Length keeps its value.
            if (ItemList == null)
            {
                return;
            }

            ItemList.Clear();
            Length = 0;
        }

        // 复制出一个新 TDTextRestore
        public TDTextRestore Duplicated()
        {
            TDTextRestore tr = new TDTextRestore();

            tr.Length = this.Length;
            tr.MaxLength = this.MaxLength;
            tr.MaxCount = this.MaxCount;
            tr.RemoveCount = this.RemoveCount;
            // The new list holds the same item objects, so a change to an item shows through both
            // copies, but adding or removing items affects only one list.
            tr.ItemList.AddRange(this.ItemList);

            return tr;
        }
        #endregion

    } // TDTextRestore
    #endregion
}
