/*
 * Pairs a parent folder row with a list of folder rows, keeping both references exactly as passed
 * to the constructor.
 */
using System.Collections.Generic;

namespace TDDrawUser
{
    public class TDFolderThreadResult
    {
        public TDFolderRow ParentItem { get; set; }
        public List<TDFolderRow> FolderList { get; set; }
        public TDFolderThreadResult(TDFolderRow ParentItem, List<TDFolderRow> FolderList)
        {
            this.ParentItem = ParentItem;
            this.FolderList = FolderList;
        }
    }
}
