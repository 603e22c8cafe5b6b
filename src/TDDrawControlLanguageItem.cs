/*
 * Holds one language entry: a Letter code, a display Name and a NameWidth. ToString returns Name,
 * and sorting orders entries by Name.
 */
using System;

/* 語系項目物件
 * 版本 - 1.0.0
 * 修改 - 2016/11/03
 */

namespace TDDrawUser
{
    /* 語系項目物件
     * 版本 - 1.0.0
     * 修改 - 2016/11/03
     */
    public class TDDrawControlLanguageItem : IComparable<TDDrawControlLanguageItem>
    {
        public string Letter;
        public string Name;
        public int NameWidth;
        public TDDrawControlLanguageItem(string Letter, string Name, int NameWidth)
        {
            this.Letter = Letter;
            this.Name = Name;
            this.NameWidth = NameWidth;
        }
        public override string ToString()
        {
            return Name;
        }
        //比較項目名稱
        public int CompareTo(TDDrawControlLanguageItem Item)
        {
            // Uses string.CompareTo, which compares by the current culture. A null Item or a null
            // Name throws NullReferenceException.
            return Name.CompareTo(Item.Name);
        }
    }
}
