/*
 * Models one row of a drawn tree-style grid. A row holds its cells (TDDataItem) in DataList, its
 * optional child rows in RowList and a back link in Parent, along with Expanded, Selected, Width
 * and a caller-supplied Tag. Each Add method builds one cell with a fixed mix of action type,
 * style flags and display type. It fills Data, Width, colors or tip text and then appends the
 * cell, so cell order equals call order. The Set methods reshape or refill a cell that already
 * exists, addressed by its position in DataList. AddRowItem grows the tree one child at a time.
 */
using System.Collections.Generic;

namespace TDDrawUser
{
    public class TDDataRowItem
    {
        public bool Expanded { get; set; }
        public bool Selected { get; set; }
        public TDDataRowItem Parent { get; set; }
        /// <summary>
        /// Cells in drawing order. Every Add method appends here and every Set or Insert method
        /// indexes into it, so the list must be non-null before any of them runs.
        /// </summary>
        public List<TDDataItem> DataList { get; set; }
        /// <summary>
        /// Child rows. This is null for leaf rows built with UseRowList false or by the
        /// parameterless constructor, and AddRowItem on such a row throws NullReferenceException.
        /// </summary>
        public List<TDDataRowItem> RowList { get; set; }
        public int Width { get; set; }
        public object Tag { get; set; }
        /// <summary>
        /// Leaves both DataList and RowList null, so a caller such as a derived row must assign
        /// DataList before adding cells.
        /// </summary>
        public TDDataRowItem() { }
        /// <summary>
        /// Creates both lists, so the row can hold cells and children from the start.
        /// </summary>
        public TDDataRowItem(object Tag)
        {
            this.RowList = new List<TDDataRowItem>();
            this.DataList = new List<TDDataItem>();
            this.Tag = Tag;
        }
        /// <summary>
        /// Always creates DataList but creates RowList only when UseRowList is true, which lets
        /// leaf rows go without a child list.
        /// </summary>
        public TDDataRowItem(bool UseRowList, object Tag)
        {
            if (UseRowList) this.RowList = new List<TDDataRowItem>();
            this.DataList = new List<TDDataItem>();
            this.Tag = Tag;
        }
        /// <summary>
        /// Takes the given lists as they are, so the row shares them with the caller, and either
        /// list may be null.
        /// </summary>
        public TDDataRowItem(bool Expanded, List<TDDataRowItem> RowList, List<TDDataItem> DataList, object Tag)
        {
            this.Expanded = Expanded;
            this.RowList = RowList;
            this.DataList = DataList;
            this.Tag = Tag;
        }
        /// <summary>
        /// Replaces only the cell's Data. Index must lie in 0..DataList.Count-1, or the list
        /// indexer throws ArgumentOutOfRangeException; the same holds for every Set method.
        /// </summary>
        public void SetData(int Index, object Data)
        {
            this.DataList[Index].Data = Data;
        }
        public void SetFrontColor(int Index, byte FrontColorIndex)
        {
            this.DataList[Index].FrontColorIndex = FrontColorIndex;
        }
        /// <summary>
        /// Image cells keep their image index in Data, the same place the Add image methods store
        /// it, so this writes the same field as SetData given an int.
        /// </summary>
        public void SetImageIndex(int Index, int ImageIndex)
        {
            this.DataList[Index].Data = ImageIndex;
        }
        /// <summary>
        /// Turns an existing cell into an expandable image cell of the given width. StyleFlags,
        /// Data and colors are left as they were.
        /// </summary>
        public void SetExpandableImage(int Index, int Width)
        {
            var ItemData = this.DataList[Index];
            ItemData.ActionType = TDDataActionType.Expandable;
            ItemData.DisplayType = TDDataDisplayType.ImageExpanded;
            ItemData.Width = Width;
        }
        /// <summary>
        /// Clears the cell's action and display but keeps its StyleFlags, Data and colors, so
        /// borders set earlier still apply.
        /// </summary>
        public void SetEmpty(int Index, int Width)
        {
            var ItemData = this.DataList[Index];
            ItemData.ActionType = TDDataActionType.Nothing;
            ItemData.DisplayType = TDDataDisplayType.Nothing;
            ItemData.Width = Width;
        }
        /// <summary>
        /// Assigns StyleFlags outright rather than adding to them, so any border or button flags
        /// the cell had are replaced by UseRowIndex alone.
        /// </summary>
        public void SetSelectableRowIndex(int Index, int Width)
        {
            var ItemData = this.DataList[Index];
            ItemData.ActionType = TDDataActionType.Selectable;
            ItemData.DisplayType = TDDataDisplayType.Nothing;
            ItemData.StyleFlags = TDDataStyleFlags.UseRowIndex;
            ItemData.Width = Width;
        }
        /// <summary>
        /// Builds the child the same way the two-argument constructor does, links it back through
        /// Parent and appends it at the end of RowList, so sibling order is insertion order. The
        /// child is returned so the caller can add its cells.
        /// </summary>
        public TDDataRowItem AddRowItem(bool UseRowList, object Tag)
        {
            var Item = new TDDataRowItem();
            Item.Parent = this;
            Item.RowList = UseRowList ? new List<TDDataRowItem>() : null;
            Item.DataList = new List<TDDataItem>();
            Item.Tag = Tag;
            this.RowList.Add(Item);
            return Item;
        }
        /// <summary>
        /// Adds a spacer cell with only Width set; its action, display and flags stay at TDDataItem
        /// defaults.
        /// </summary>
        public void AddEmpty(int Width)
        {
            var ItemData = new TDDataItem();
            ItemData.Width = Width;
            this.DataList.Add(ItemData);
        }
        /// <summary>
        /// Clickable image cell drawn with the hover display. It has borders on the right, top and
        /// bottom but none on the left. BackColorIndex is fixed at 1 and the tip text is stored on
        /// the cell.
        /// </summary>
        public void AddBorderNoLeftRowIndexButtonImageHoverIndex(int ImageIndex, int Width, string TipText)
        {
            var ItemData = new TDDataItem();
            ItemData.ActionType = TDDataActionType.Clickable;
            ItemData.StyleFlags = TDDataStyleFlags.UseRowIndex | TDDataStyleFlags.UseItemIndex | TDDataStyleFlags.BorderRight | TDDataStyleFlags.BorderTop | TDDataStyleFlags.BorderBottom;
            ItemData.DisplayType = TDDataDisplayType.ImageHover;
            ItemData.BackColorIndex = 1;
            ItemData.Data = ImageIndex;
            ItemData.Width = Width;
            ItemData.TipText = TipText;
            this.DataList.Add(ItemData);
        }
        /// <summary>
        /// Text cells like this one do not set Width, so it stays at TDDataItem's default.
        /// </summary>
        public void AddBorderRightRowIndexButtonText(string Text)
        {
            var ItemData = new TDDataItem();
            ItemData.ActionType = TDDataActionType.Nothing;
            ItemData.StyleFlags = TDDataStyleFlags.UseRowIndex | TDDataStyleFlags.UseButton | TDDataStyleFlags.BorderRight;
            ItemData.DisplayType = TDDataDisplayType.Text;
            ItemData.Data = Text;
            this.DataList.Add(ItemData);
        }
        /// <summary>
        /// Unlike the row-index variants, this cell has no UseRowIndex flag. It gets button styling
        /// and borders on all four sides.
        /// </summary>
        public void AddBorderAllButtonText(string Text)
        {
            var ItemData = new TDDataItem();
            ItemData.ActionType = TDDataActionType.Nothing;
            ItemData.StyleFlags = TDDataStyleFlags.UseButton | TDDataStyleFlags.BorderLeft | TDDataStyleFlags.BorderRight | TDDataStyleFlags.BorderTop | TDDataStyleFlags.BorderBottom;
            ItemData.DisplayType = TDDataDisplayType.Text;
            ItemData.Data = Text;
            this.DataList.Add(ItemData);
        }
        /// <summary>
        /// Uses the combined BorderAll flag with no button flag, giving a plain bordered text cell
        /// with no action.
        /// </summary>
        public void AddBorderAllText(string Text)
        {
            var ItemData = new TDDataItem();
            ItemData.ActionType = TDDataActionType.Nothing;
            ItemData.StyleFlags = TDDataStyleFlags.BorderAll;
            ItemData.DisplayType = TDDataDisplayType.Text;
            ItemData.Data = Text;
            this.DataList.Add(ItemData);
        }
        /// <summary>
        /// Same cell as AddBorderRightRowIndexButtonText, plus a text color index stored in
        /// FrontColorIndex.
        /// </summary>
        public void AddBorderRightRowIndexButtonTextColor(string Text, byte ColorIndex)
        {
            var ItemData = new TDDataItem();
            ItemData.ActionType = TDDataActionType.Nothing;
            ItemData.StyleFlags = TDDataStyleFlags.UseRowIndex | TDDataStyleFlags.UseButton | TDDataStyleFlags.BorderRight;
            ItemData.DisplayType = TDDataDisplayType.Text;
            ItemData.FrontColorIndex = ColorIndex;
            ItemData.Data = Text;
            this.DataList.Add(ItemData);
        }
        /// <summary>
        /// Image cell whose Data is the image index, bordered only on the left, with no action.
        /// </summary>
        public void AddBorderLeftRowIndexButtonImageIndex(int ImageIndex, int Width)
        {
            var ItemData = new TDDataItem();
            ItemData.ActionType = TDDataActionType.Nothing;
            ItemData.StyleFlags = TDDataStyleFlags.UseRowIndex | TDDataStyleFlags.UseButton | TDDataStyleFlags.BorderLeft;
            ItemData.DisplayType = TDDataDisplayType.ImageIndex;
            ItemData.Data = ImageIndex;
            ItemData.Width = Width;
            this.DataList.Add(ItemData);
        }
        /// <summary>
        /// Selectable cell that draws no content; only ActionType, UseRowIndex and Width are set.
        /// </summary>
        public void AddSelectableRowIndex(int Width)
        {
            var ItemData = new TDDataItem();
            ItemData.ActionType = TDDataActionType.Selectable;
            ItemData.StyleFlags = TDDataStyleFlags.UseRowIndex;
            ItemData.Width = Width;
            this.DataList.Add(ItemData);
        }
        /// <summary>
        /// Uses the combined BorderAllUseRowIndex flag and sets both color indexes, but sets no
        /// display type or Data.
        /// </summary>
        public void AddSelectableBorderRowIndexColor(byte FrontColorIndex, byte BackColorIndex, int Width)
        {
            var ItemData = new TDDataItem();
            ItemData.ActionType = TDDataActionType.Selectable;
            ItemData.StyleFlags = TDDataStyleFlags.BorderAllUseRowIndex;
            ItemData.FrontColorIndex = FrontColorIndex;
            ItemData.BackColorIndex = BackColorIndex;
            ItemData.Width = Width;
            this.DataList.Add(ItemData);
        }
        public void AddSelectableBorderRowIndexText(string Text)
        {
            var ItemData = new TDDataItem();
            ItemData.ActionType = TDDataActionType.Selectable;
            ItemData.StyleFlags = TDDataStyleFlags.BorderAllUseRowIndex;
            ItemData.DisplayType = TDDataDisplayType.Text;
            ItemData.Data = Text;
            this.DataList.Add(ItemData);
        }
        public void AddSelectableBorderRowIndexButtonText(string Text)
        {
            var ItemData = new TDDataItem();
            ItemData.ActionType = TDDataActionType.Selectable;
            ItemData.StyleFlags = TDDataStyleFlags.UseRowIndex | TDDataStyleFlags.UseButton | TDDataStyleFlags.BorderLeft | TDDataStyleFlags.BorderRight | TDDataStyleFlags.BorderTop | TDDataStyleFlags.BorderBottom;
            ItemData.DisplayType = TDDataDisplayType.Text;
            ItemData.Data = Text;
            this.DataList.Add(ItemData);
        }
        public void AddSelectableBorderRightRowIndexButtonText(string Text)
        {
            var ItemData = new TDDataItem();
            ItemData.ActionType = TDDataActionType.Selectable;
            ItemData.StyleFlags = TDDataStyleFlags.UseRowIndex | TDDataStyleFlags.UseButton | TDDataStyleFlags.BorderRight;
            ItemData.DisplayType = TDDataDisplayType.Text;
            ItemData.Data = Text;
            this.DataList.Add(ItemData);
        }
        /// <summary>
        /// Overload that also sets FrontColorIndex; otherwise it is identical to the one-argument
        /// version.
        /// </summary>
        public void AddSelectableBorderRightRowIndexButtonText(string Text, byte TextColorIndex)
        {
            var ItemData = new TDDataItem();
            ItemData.ActionType = TDDataActionType.Selectable;
            ItemData.StyleFlags = TDDataStyleFlags.UseRowIndex | TDDataStyleFlags.UseButton | TDDataStyleFlags.BorderRight;
            ItemData.DisplayType = TDDataDisplayType.Text;
            ItemData.Data = Text;
            ItemData.FrontColorIndex = TextColorIndex;
            this.DataList.Add(ItemData);
        }
        public void AddSelectableBorderRowIndexButtonImageIndex(int ImageIndex, int Width)
        {
            var ItemData = new TDDataItem();
            ItemData.ActionType = TDDataActionType.Selectable;
            ItemData.StyleFlags = TDDataStyleFlags.UseRowIndex | TDDataStyleFlags.UseButton | TDDataStyleFlags.BorderLeft | TDDataStyleFlags.BorderRight | TDDataStyleFlags.BorderTop | TDDataStyleFlags.BorderBottom;
            ItemData.DisplayType = TDDataDisplayType.ImageIndex;
            ItemData.Data = ImageIndex;
            ItemData.Width = Width;
            this.DataList.Add(ItemData);
        }
        /// <summary>
        /// MakeRow in TDWatcherVolumeThread follows this left-bordered image cell with
        /// AddSelectableBorderRightRowIndexButtonText, so the volume image and its label sit side
        /// by side.
        /// </summary>
        public void AddSelectableBorderLeftRowIndexButtonImageIndex(int ImageIndex, int Width)
        {
            var ItemData = new TDDataItem();
            ItemData.ActionType = TDDataActionType.Selectable;
            ItemData.StyleFlags = TDDataStyleFlags.UseRowIndex | TDDataStyleFlags.UseButton | TDDataStyleFlags.BorderLeft;
            ItemData.DisplayType = TDDataDisplayType.ImageIndex;
            ItemData.Data = ImageIndex;
            ItemData.Width = Width;
            this.DataList.Add(ItemData);
        }
        /// <summary>
        /// Marks the cell with UseItemIndex instead of UseRowIndex, and sets both a font index and
        /// a text color index.
        /// </summary>
        public void AddSelectableBorderItemIndexButtonTextFontFrontColor(string Text, byte FontIndex, byte FrontColorIndex)
        {
            var ItemData = new TDDataItem();
            ItemData.ActionType = TDDataActionType.Selectable;
            ItemData.StyleFlags = TDDataStyleFlags.UseItemIndex | TDDataStyleFlags.UseButton | TDDataStyleFlags.BorderLeft | TDDataStyleFlags.BorderRight | TDDataStyleFlags.BorderTop | TDDataStyleFlags.BorderBottom;
            ItemData.DisplayType = TDDataDisplayType.Text;
            ItemData.Data = Text;
            ItemData.FrontColorIndex = FrontColorIndex;
            ItemData.FontIndex = FontIndex;
            this.DataList.Add(ItemData);
        }
        /// <summary>
        /// Same flags and width as AddSelectableRowIndex, with the ToggleSelectable action.
        /// </summary>
        public void AddToggleSelectableRowIndex(int Width)
        {
            var ItemData = new TDDataItem();
            ItemData.ActionType = TDDataActionType.ToggleSelectable;
            ItemData.StyleFlags = TDDataStyleFlags.UseRowIndex;
            ItemData.Width = Width;
            this.DataList.Add(ItemData);
        }
        public void AddToggleSelectableBorderRowIndexButtonText(string Text)
        {
            var ItemData = new TDDataItem();
            ItemData.ActionType = TDDataActionType.ToggleSelectable;
            ItemData.StyleFlags = TDDataStyleFlags.UseRowIndex | TDDataStyleFlags.UseButton | TDDataStyleFlags.BorderLeft | TDDataStyleFlags.BorderRight | TDDataStyleFlags.BorderTop | TDDataStyleFlags.BorderBottom;
            ItemData.DisplayType = TDDataDisplayType.Text;
            ItemData.Data = Text;
            this.DataList.Add(ItemData);
        }
        /// <summary>
        /// This method and AddMoveSelectableRowIndex differ from AddSelectableRowIndex only in
        /// ActionType.
        /// </summary>
        public void AddMultiSelectableRowIndex(int Width)
        {
            var ItemData = new TDDataItem();
            ItemData.ActionType = TDDataActionType.MultiSelectable;
            ItemData.StyleFlags = TDDataStyleFlags.UseRowIndex;
            ItemData.Width = Width;
            this.DataList.Add(ItemData);
        }
        public void AddMoveSelectableRowIndex(int Width)
        {
            var ItemData = new TDDataItem();
            ItemData.ActionType = TDDataActionType.MoveSelectable;
            ItemData.StyleFlags = TDDataStyleFlags.UseRowIndex;
            ItemData.Width = Width;
            this.DataList.Add(ItemData);
        }
        /// <summary>
        /// Expandable text cell. Unlike AddExpandableImage, it has borders and row-index styling,
        /// and it sets no Width.
        /// </summary>
        public void AddExpandableBorderRowIndexText(string Text)
        {
            var ItemData = new TDDataItem();
            ItemData.ActionType = TDDataActionType.Expandable;
            ItemData.StyleFlags = TDDataStyleFlags.BorderAllUseRowIndex;
            ItemData.DisplayType = TDDataDisplayType.Text;
            ItemData.Data = Text;
            this.DataList.Add(ItemData);
        }
        /// <summary>
        /// Builds the same cell that SetExpandableImage produces in an existing slot, but appends
        /// it with default StyleFlags.
        /// </summary>
        public void AddExpandableImage(int Width)
        {
            var ItemData = new TDDataItem();
            ItemData.ActionType = TDDataActionType.Expandable;
            ItemData.DisplayType = TDDataDisplayType.ImageExpanded;
            ItemData.Width = Width;
            this.DataList.Add(ItemData);
        }
        /// <summary>
        /// The caller's flags are OR'd with UseItemIndex and UseButton, so those two are always
        /// present. For example, passing BorderLeft yields BorderLeft, UseItemIndex and UseButton
        /// together.
        /// </summary>
        public void AddClickableStyleItemIndexButtonImage(TDDataStyleFlags StyleFlags, int ImageIndex, int Width)
        {
            var ItemData = new TDDataItem();
            ItemData.ActionType = TDDataActionType.Clickable;
            ItemData.StyleFlags = StyleFlags | TDDataStyleFlags.UseItemIndex | TDDataStyleFlags.UseButton;
            ItemData.DisplayType = TDDataDisplayType.ImageIndex;
            ItemData.Data = ImageIndex;
            ItemData.Width = Width;
            this.DataList.Add(ItemData);
        }
        /// <summary>
        /// Inserts instead of appending. DataIndex may run from 0 to DataList.Count: Count appends,
        /// and smaller values shift later cells right by one, which changes the index any Set call
        /// must use for them.
        /// </summary>
        public void InsertBorderRowIndexButtonItemIndexImageIndex(int DataIndex, int ImageIndex, int Width, string TipText)
        {
            var ItemData = new TDDataItem();
            ItemData.ActionType = TDDataActionType.Clickable;
            ItemData.StyleFlags = TDDataStyleFlags.BorderAllUseButton;
            ItemData.DisplayType = TDDataDisplayType.ImageIndex;
            ItemData.TipText = TipText;
            ItemData.Data = ImageIndex;
            ItemData.Width = Width;
            this.DataList.Insert(DataIndex, ItemData);
        }
        /// <summary>
        /// Editable text cell whose Tag is stored on the cell itself, separate from the row's own
        /// Tag.
        /// </summary>
        public void AddEditableBorderAllItemIndexText(string Text, object Tag)
        {
            var ItemData = new TDDataItem();
            ItemData.ActionType = TDDataActionType.Editable;
            ItemData.StyleFlags = TDDataStyleFlags.BorderAllUseItemIndex;
            ItemData.DisplayType = TDDataDisplayType.Text;
            ItemData.Data = Text;
            ItemData.Tag = Tag;
            this.DataList.Add(ItemData);
        }
        /// <summary>
        /// Overload that also sets BackColorIndex.
        /// </summary>
        public void AddEditableBorderAllItemIndexText(string Text, byte BackColorIndex, object Tag)
        {
            var ItemData = new TDDataItem();
            ItemData.ActionType = TDDataActionType.Editable;
            ItemData.StyleFlags = TDDataStyleFlags.BorderAllUseItemIndex;
            ItemData.DisplayType = TDDataDisplayType.Text;
            ItemData.Data = Text;
            ItemData.BackColorIndex = BackColorIndex;
            ItemData.Tag = Tag;
            this.DataList.Add(ItemData);
        }
        /// <summary>
        /// Clickable counterpart of the editable text cell, with the same flags and a per-cell Tag.
        /// </summary>
        public void AddClickableBorderAllItemIndexText(string Text, object Tag)
        {
            var ItemData = new TDDataItem();
            ItemData.ActionType = TDDataActionType.Clickable;
            ItemData.StyleFlags = TDDataStyleFlags.BorderAllUseItemIndex;
            ItemData.DisplayType = TDDataDisplayType.Text;
            ItemData.Data = Text;
            ItemData.Tag = Tag;
            this.DataList.Add(ItemData);
        }
        /// <summary>
        /// Clickable image cell carrying a width, tip text and a per-cell Tag.
        /// </summary>
        public void AddClickableBorderAllItemIndexImageIndex(int ImageIndex, int Width, string TipText, object Tag)
        {
            var ItemData = new TDDataItem();
            ItemData.ActionType = TDDataActionType.Clickable;
            ItemData.StyleFlags = TDDataStyleFlags.BorderAllUseItemIndex;
            ItemData.DisplayType = TDDataDisplayType.ImageIndex;
            ItemData.TipText = TipText;
            ItemData.Data = ImageIndex;
            ItemData.Width = Width;
            ItemData.Tag = Tag;
            this.DataList.Add(ItemData);
        }
    }
}
