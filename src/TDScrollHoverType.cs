/*
 * Parts of a scroll frame the pointer can be over, including bars, buttons and panel.
 */
namespace TDDrawUser
{
	public enum TDScrollHoverType
	{
		Nothing, Client, Frame,
		ButtonTop, ButtonBottom, ButtonLeft, ButtonRight,
		BarTop, BarBottom, BarLeft, BarRight,
		ScrollBarX, ScrollBarY, ButtonPanel,
	}
}
