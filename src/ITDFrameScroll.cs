/*
 * Contract for a scrolling frame that holds a position and its limits and can scroll on its own
 * toward a mouse location.
 */
using System.Drawing;

namespace TDDrawUser
{
	public interface ITDFrameScroll
	{
		int PosX { get; set; }
		int PosY { get; set; }
		int MaxX { get; set; }
		int MaxY { get; set; }
		bool AutoStop();
		bool AutoRun(int PosX, int PosY, int Width, int Height, Point MouseLocation, int Step, int Interval);
	}
}
