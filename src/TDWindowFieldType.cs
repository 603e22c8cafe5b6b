/*
 * Areas of a window frame: resize edges and corners, the move area, and the frame's buttons.
 */
namespace TDDrawUser
{
    public enum TDWindowFieldType
    {
        Nothing, Right, RightTop, RightBottom,
        Left, LeftTop, LeftBottom, Top, Bottom, Moveable,
        ButtonFrame, ButtonMinimize, ButtonMaximize, ButtonClose,
        ButtonRun, ButtonExpand, ButtonTab, ButtonHelp, ButtonApply,
    }
}
