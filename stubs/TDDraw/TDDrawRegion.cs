// Stand-in for the author's TDDraw library (owner-drawn UI framework): TDDrawRegion, the outline of a
// window (e.g. rounded corners). The stand-in only records it; windows stay rectangular.
using System.Collections.Generic;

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
        /// <summary>One recorded part of the outline.</summary>
        private class TDDrawRegionItem
        {
            public TDDrawRegionPosX PosX;
            public TDDrawRegionPosY PosY;
            public bool UseWidth;
            public bool UseHeight;
            public int X;
            public int Y;
            public int Width;
            public int Height;
            public int RoundWidth;
            public int RoundHeight;
            public TDDrawRegionCombine Combine;
        }

        private List<TDDrawRegionItem> MyItemList = new List<TDDrawRegionItem>();

        /// <summary>Adds a rounded rectangle to the outline (recorded only).</summary>
        public void AddRectangleRound(TDDrawRegionPosX PosX, TDDrawRegionPosY PosY, bool UseWidth, bool UseHeight,
                                      int X, int Y, int Width, int Height, int RoundWidth, int RoundHeight,
                                      TDDrawRegionCombine Combine)
        {
            TDDrawRegionItem Item = new TDDrawRegionItem();
            Item.PosX = PosX;
            Item.PosY = PosY;
            Item.UseWidth = UseWidth;
            Item.UseHeight = UseHeight;
            Item.X = X;
            Item.Y = Y;
            Item.Width = Width;
            Item.Height = Height;
            Item.RoundWidth = RoundWidth;
            Item.RoundHeight = RoundHeight;
            Item.Combine = Combine;
            // A new outline replaces what was recorded before
            if (Combine == TDDrawRegionCombine.New) MyItemList.Clear();
            MyItemList.Add(Item);
        }
    }
}
