// Stand-in for the author's TDDraw library (owner-drawn UI framework): TDDrawRegion, the outline of a
// window (e.g. rounded corners). The stand-in drops it; windows stay rectangular.

namespace TDDraw
{
    public enum TDDrawRegionType
    {
        Window
    }

    public enum TDDrawRegionPosX
    {
        Zero, Left
    }

    public enum TDDrawRegionPosY
    {
        Zero, Top
    }

    public enum TDDrawRegionCombine
    {
        New, Union
    }

    public class TDDrawRegion
    {
        /// <summary>Adds a rounded rectangle to the outline (dropped: windows stay rectangular).</summary>
        public void AddRectangleRound(TDDrawRegionPosX PosX, TDDrawRegionPosY PosY, bool UseWidth, bool UseHeight,
                                      int X, int Y, int Width, int Height, int RoundWidth, int RoundHeight,
                                      TDDrawRegionCombine Combine)
        {
        }
    }
}
