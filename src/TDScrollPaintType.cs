/*
 * Three paint kinds for scrolling: Hover, Scroll and Time.
 */
namespace TDDrawUser
{
	public enum TDScrollPaintType
	{
		Hover, Scroll, Time
	}
}
