/*
 * Parts of a color chooser that can be active; Nothing is the default.
 */
namespace TDDrawUser
{
	public enum TDColorChooseField
	{
		Nothing, Foreground, Background, ColorLine, AlphaLine, Text
	}
}
