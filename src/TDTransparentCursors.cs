/*
 * Builds transparent cursors lazily from one resource strip: the static constructor loads the
 * strip and allocates the cache array, and each property cuts out its 32-pixel cell, recolors it
 * and caches the cursor.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using TDDraw;

namespace TDDrawUser
{
	/// <summary>
	/// Transparent cursos
	/// </summary>
	public class TDTransparentCursors
	{
		const int ZoomIndex = 0;

		const int CursorCount = 1;

		static private TDDrawImage MyImage;

		static private Cursor[] MyCursors;

		static public Cursor Zoom
		{
			get
			{
				if (MyCursors[ZoomIndex] == null)
				{
					TDDrawImage Image = MakeImage(ZoomIndex);

					Image.ChangedColor(0xFF99FFFF, 0x4099FFFF);

					Image.ChangedColor(0xFFCCFFFF, 0x60CCFFFF);

					MakeCursor(ZoomIndex, Image, 10, 10);
				}

				return MyCursors[ZoomIndex];
			}
		}

		static TDTransparentCursors()
		{
			MyImage = new TDDrawImage(TDDrawUser.Properties.Resources.ImageTransparentCursor, 0xFFFFFFFF);

			MyCursors = new Cursor[CursorCount];
		}

		static private TDDrawImage MakeImage(int Index)
		{
			TDDrawImage Image = new TDDrawImage(32, 32, false);

			// A negative X offset of Index*32 brings cell Index to the origin; index 0 draws
			// unshifted, index 1 at -32.
			Image.DrawImage(MyImage, -Index * 32, 0);

			return Image;
		}
		static private void MakeCursor(int Index, TDDrawImage Image, int HotSpotX, int HotSpotY)
		{
			MyCursors[Index] = Image.MakeCursor(0, (ushort)HotSpotX, (ushort)HotSpotY);
		}

	}
}
