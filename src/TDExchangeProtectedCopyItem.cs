using System;
using System.Collections.Generic;


using IOSystem;

namespace TDDrawUser
{

    /// <summary>
    /// wrap protect copy item.
    /// </summary>
    public class TDExchangeProtectedCopyItem
    {

        /// <summary>
        /// set source parent path.
        /// </summary>
        public string SourcePath { get; set; }


        /// <summary>
        /// set destination parent path.
        /// </summary>
        public string DestPath { get; set; }


        /// <summary>
        /// Index of used protect data object.
        /// </summary>
        public int FormatIndex { get; set; }


        /// <summary>
        /// wrap item.
        /// </summary>
        public IOFileProtectedItem Item { get; set; }


        /// <summary>
        /// set item list.
        /// </summary>
        public List<TDExchangeProtectedCopyItem> ItemList { get; set; }






        #region constructor (out)
        ////////////////////////////////////////////////
        //
        // constructor (out)
        //



        /// <summary>
        /// set argment.
        /// </summary>
        /// <param name="Item">IO item</param>
        /// <param name="FormatIndex">used Index of protect data object.</param>
        public TDExchangeProtectedCopyItem(IOFileProtectedItem Item, int FormatIndex)
        {
            // Item must not be null; its Type is read just below.
            this.Item = Item;
            // FormatIndex is later used as the FORMATETC lindex, so it picks which file-contents
            // entry of the data object this item reads.
            this.FormatIndex = FormatIndex;


            // Only directories get a child list; code that walks ItemList on a file or memory item
            // gets null.
            if (Item.Type == IOFileProtectedItemType.Directory) {
                ItemList = new List<TDExchangeProtectedCopyItem>();
            }
        }




        #endregion

    }

}
