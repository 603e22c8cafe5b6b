/*
 * Toolbar item kinds and the field that can be pressed; Nothing is 0 in both.
 */
namespace TDDrawUser
{
    public enum TDToolBarItemField
    {
       Nothing, Press
    }

    public enum TDToolBarItemType
    {
        Nothing, Empty, Button, Move
    }
}
