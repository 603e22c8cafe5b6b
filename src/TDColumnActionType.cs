/*
 * Actions a column, its rows or its header can take; Nothing is 0 and so the default value.
 */
namespace TDDrawUser
{
    public enum TDColumnActionType : byte
    {
        Nothing,
        Clickable,
        Editable,
        RowClickable,
        RowSelectable,
        RowToggleSelectable,
        RowMultiSelectable,
        RowMoveSelectable,
        ColumnSizeable,
        ColumnSortable,
        ColumnClickable,
        ColumnHelp,
        ClickableButton,
    }
}
