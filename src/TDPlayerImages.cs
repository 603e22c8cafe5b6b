/*
 * Loads the stop image once, in the static constructor, from embedded resources and exposes it
 * read-only through Stop.
 */
using TDDraw;

namespace TDDrawUser
{
	/// <summary>
	/// A bunch of images.
	/// </summary>
	public class TDPlayerImages
	{
		static private TDDrawImage MyStopImage = null;
		static public TDDrawImage Stop { get { return MyStopImage; } }

		static TDPlayerImages()
		{
			MyStopImage = new TDDrawImage(TDDrawUser.Properties.Resources.ImageStop, 0xFFFFFFFF);
		}
	}
}
