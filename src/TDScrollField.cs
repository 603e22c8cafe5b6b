/*
 * Parts of a scroll control that can be hit: client, sliders, bars and four buttons.
 */
namespace TDDrawUser
{
	public enum TDScrollField
	{
		Nothing, Client, 
		HSlider, HBar, VSlider, VBar,
		ButtonTop, ButtonBottom, ButtonLeft, ButtonRight,
	}
}
