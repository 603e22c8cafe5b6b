/*
 * Parts of a split view the pointer can be over: border, Spliter and two buttons.
 */
namespace TDDrawUser
{
	public enum TDSplitHoverType
	{
		Nothing, Border, Spliter, ButtonA, ButtonB
	}
}
