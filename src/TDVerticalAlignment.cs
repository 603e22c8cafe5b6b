/*
 * Vertical placement choices, with Nothing as the default 0 value.
 */
namespace TDDrawUser
{
	public enum TDVerticalAlignment
	{
		Nothing, Top, Bottom, Center
	}
}
