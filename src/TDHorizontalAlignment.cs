/*
 * Horizontal placement choices, with Nothing as the default 0 value.
 */
namespace TDDrawUser
{
	public enum TDHorizontalAlignment
	{
		Nothing, Left, Right, Center
	}
}
