/*
 * Represents one folder in the volume tree as a drawable row. The root form is built from a volume
 * path. Each child form is built from a file system entry and its parent row: it inherits the
 * parent's read-only state and extends the parent's path. Both the child constructor and
 * UpdatePath parse a numeric suffix in parentheses into EqualName and EqualIndex.
 */
using System;
using IOSystem;
using System.Collections.Generic;

namespace TDDrawUser
{
    public class TDFolderRow : TDDataRowItem
    {
        public bool IsRoot { get; set; }
        public bool IsReadOnly { get; set; }
        public IOSystemAttribute Attribute { get; set; }
        public DateTime CreationTime { get; set; }
        public string Name { get; set; }
        public string Path { get; set; }
        /// <summary>
        /// Depth in the tree: root rows leave it at 0, and each child adds 1 to its parent's value.
        /// </summary>
        public int Index { get; set; }
        public string EqualName { get; set; }
        public int EqualIndex { get; set; }
        public byte UpdateID { get; set; }
        /// <summary>
        /// Root rows get neither DataList nor RowList here; MakeRow in TDWatcherVolumeThread
        /// assigns DataList before adding cells.
        /// </summary>
        public TDFolderRow(string Path)
        {
            this.IsRoot = true;
            this.IsReadOnly = IOVolume.IsReadOnly(Path);
            this.Path = Path;
            this.Name = IOVolume.GetName(Path);
        }
        public TDFolderRow(IOSystemEntry Entry, TDFolderRow Parent)
        {
            // Parent.Path must end with a separator, because the name is appended to it directly
            // and a separator is added after the name.
            this.Path = Parent.Path + Entry.Name + System.IO.Path.DirectorySeparatorChar;
            this.Name = Entry.Name;
            this.Attribute = Entry.Attributes;
            this.CreationTime = Entry.CreationTime;
            this.Index = Parent.Index + 1;
            this.IsReadOnly = Parent.IsReadOnly;
            this.Parent = Parent;
            // Example: for "Report (2)", '(' is at 7 so i is 8, and ')' is at 9 so j is 1. "2"
            // parses, so EqualName becomes "report ()" and EqualIndex becomes 2. A ')' that comes
            // before the '(' makes j negative, and parsing is skipped.
            int i = this.Name.IndexOf('(') + 1;
            if (i > 0)
            {
                int j = this.Name.IndexOf(')') - i;
                if (j > 0)
                {
                    int m = 0;
                    if (int.TryParse(this.Name.Substring(i, j), out m))
                    {
                        this.EqualName = this.Name.Remove(i, j).ToLower();
                        this.EqualIndex = m;
                    }
                }
            }
            this.DataList = new List<TDDataItem>();
        }
        /// <summary>
        /// Resets EqualName and EqualIndex before reparsing, so a new name without a number keeps
        /// no old values. Index, Parent and child rows are not touched.
        /// </summary>
        public void UpdatePath(string Path)
        {
            this.Path = Path;
            this.Name = IODirectory.GetName(Path);
            this.EqualName = null;
            this.EqualIndex = 0;
            int i = this.Name.IndexOf('(') + 1;
            if (i > 0)
            {
                int j = this.Name.IndexOf(')') - i;
                if (j > 0)
                {
                    int m = 0;
                    if (int.TryParse(this.Name.Substring(i, j), out m))
                    {
                        this.EqualName = this.Name.Remove(i, j).ToLower();
                        this.EqualIndex = m;
                    }
                }
            }
        }
    }
}
