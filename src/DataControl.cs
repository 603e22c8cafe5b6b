/*
 * Lays out child drawing controls side by side in a single horizontal line. Each child is added
 * through AddControl, which wraps it in a TDPanelLineItem holding its left gap, base width and
 * whether it may grow; the running sums of these set the line's natural width. OnResize then walks
 * the items left to right and sends each child its slice of the line. If the space is narrower
 * than the natural width, every child keeps its base width and the overflow is clipped. If there
 * is extra space, it is shared among the sizable children. Heights are never allowed to fall below
 * the line height.
 */
using System.Collections.Generic;
using System.Windows.Forms;

using TDDraw;

namespace TDDrawUser
{
	/// <summary>
	/// Layout record for one child: DistanceX is the gap before it, Width its base width, Sizable
	/// whether it takes a share of any extra width.
	/// </summary>
	public class TDPanelLineItem
	{
		public bool Sizable;
		public int DistanceX;
		public int Width;
		public TDDrawControl Control;

		public TDPanelLineItem(bool Sizable, int DistanceX, int Width, TDDrawControl Control)
		{
			this.Sizable = Sizable;
			this.DistanceX = DistanceX;
			this.Width = Width;
			this.Control = Control;
		}
	}
	public class TDPanelLineControl : TDDrawControl
	{
		/// <summary>
		/// Items in left-to-right order; OnResize lays them out in this order.
		/// </summary>
		private List<TDPanelLineItem> MyItemList;
		/// <summary>
		/// Number of sizable items. It is only used as a divisor inside Item.Sizable branches, so
		/// it is at least 1 wherever it is read.
		/// </summary>
		private int MySizableCount;
		/// <summary>
		/// Sum of DistanceX + Width over all items, kept up to date by AddControl.
		/// </summary>
		private int MyLineWidth;
		private int MyLineHeight;
		public int Width
		{
			get { return MyLineWidth; }
		}
		public int Height
		{
			get { return MyLineHeight; }
		}
		public TDPanelLineControl()
		{
			MyLineHeight = TDButtonControl.Field_Height;
			
			MyChildList = new List<TDDrawControl>();
			MyItemList = new List<TDPanelLineItem>();
		}
		public TDPanelLineControl(int LineHeight)
		{
			// Zero or negative heights fall back to the button field height, as in the
			// parameterless constructor.
			if (LineHeight <= 0) MyLineHeight = TDButtonControl.Field_Height;
			else MyLineHeight = LineHeight;
			
			MyChildList = new List<TDDrawControl>();
			MyItemList = new List<TDPanelLineItem>();
		}
		
		/// <summary>
		/// SrcX accumulates each child's left offset from the line's own left edge.
		/// </summary>
		protected override void OnResize()
		{
			int SrcX = 0;
			int SrcWidth = MyDisplayRect.Width;
			int SrcHeight = MyDisplayRect.Height;
			
			// Too narrow: children keep their base widths and are placed on a virtual strip
			// MyLineWidth wide. They are cut by a clip rectangle, either a new one over the
			// display rectangle or a slice of the inherited MyClipRect.
			if (SrcWidth < MyLineWidth)
			{
				if (SrcHeight < MyLineHeight) SrcHeight = MyLineHeight;
				if (MyClipRect == null)
				{
					TDClipRectangle LineClip = new TDClipRectangle(MyDisplayRect.X, MyDisplayRect.Y, MyDisplayRect.Width, MyDisplayRect.Height, MyDisplayRect.X, MyDisplayRect.Y, MyLineWidth, SrcHeight);
					for (int i = 0; i < MyItemList.Count; i++)
					{
						TDPanelLineItem Item = MyItemList[i];
						Item.Control.Message(TDDrawMessage.ChangeClipRect, LineClip.GetRect(SrcX + Item.DistanceX, 0, Item.Width, SrcHeight));
						SrcX += Item.Width + Item.DistanceX;
					}
				}
				else
				{
					for (int i = 0; i < MyItemList.Count; i++)
					{
						TDPanelLineItem Item = MyItemList[i];
						Item.Control.Message(TDDrawMessage.ChangeClipRect, MyClipRect.GetRect(SrcX + Item.DistanceX, 0, Item.Width, SrcHeight));
						SrcX += Item.Width + Item.DistanceX;
					}
				}
				return;
			}
			
			int ScaleWidth = 0;
			// Extra width to share out; it is not negative here because of the check above.
			int ScaleWidthUnit = SrcWidth - MyLineWidth;
			int ScaleCount = 1;
			
			if (MyClipRect == null)
			{
				// If the display is shorter than the line, the children are still laid out at full
				// line height, so they must be clipped rather than given plain display rectangles.
				if (SrcHeight < MyLineHeight)
				{
					SrcHeight = MyLineHeight;

					TDClipRectangle LineClip = new TDClipRectangle(MyDisplayRect.X, MyDisplayRect.Y, MyDisplayRect.Width, MyDisplayRect.Height, MyDisplayRect.X, MyDisplayRect.Y, SrcWidth, SrcHeight);
					for (int i = 0; i < MyItemList.Count; i++)
					{
						TDPanelLineItem Item = MyItemList[i];
						int ChildWidth = Item.Width;
						if (Item.Sizable)
						{
							// Cumulative rounding spreads remainders so the shares sum to exactly
							// ScaleWidthUnit. With 10 extra pixels and 3 sizable items, ScaleTemp
							// goes 3, 6, 10, giving the items 3, 3 and 4 extra pixels.
							int ScaleTemp = ScaleCount * ScaleWidthUnit / MySizableCount;
							ChildWidth += ScaleTemp - ScaleWidth;
							ScaleWidth = ScaleTemp;
							ScaleCount++;
						}
						Item.Control.Message(TDDrawMessage.ChangeClipRect, LineClip.GetRect(SrcX + Item.DistanceX, 0, ChildWidth, SrcHeight));
						SrcX += ChildWidth + Item.DistanceX;
					}
					return;
				}
				
				// Fits in both directions with no inherited clip, so children get plain display
				// rectangles in absolute coordinates.
				for (int i = 0; i < MyItemList.Count; i++)
				{
					TDPanelLineItem Item = MyItemList[i];
					int ChildWidth = Item.Width;
					if (Item.Sizable)
					{
						int ScaleTemp = ScaleCount * ScaleWidthUnit / MySizableCount;
						ChildWidth += ScaleTemp - ScaleWidth;
						ScaleWidth = ScaleTemp;
						ScaleCount++;
					}
					Item.Control.Message(TDDrawMessage.ChangeDisplayRect, new System.Drawing.Rectangle(MyDisplayRect.X + SrcX + Item.DistanceX, MyDisplayRect.Y, ChildWidth, SrcHeight));
					SrcX += ChildWidth + Item.DistanceX;
				}
				return;
			}

			// With an inherited clip, every child is positioned through MyClipRect.GetRect,
			// relative to the line's origin.
			if (SrcHeight < MyLineHeight) SrcHeight = MyLineHeight;
			
			for (int i = 0; i < MyItemList.Count; i++)
			{
				TDPanelLineItem Item = MyItemList[i];
				int ChildWidth = Item.Width;
				if (Item.Sizable)
				{
					int ScaleTemp = ScaleCount * ScaleWidthUnit / MySizableCount;
					ChildWidth += ScaleTemp - ScaleWidth;
					ScaleWidth = ScaleTemp;
					ScaleCount++;
				}
				Item.Control.Message(TDDrawMessage.ChangeClipRect, MyClipRect.GetRect(SrcX + Item.DistanceX, 0, ChildWidth, SrcHeight));
				SrcX += ChildWidth + Item.DistanceX;
			}
		}
		protected override void OnMouseMove(bool Activated)
		{
			if (Activated == false) return;

			MyDevice.Cursor = Cursors.Default;
		}
		public TDPanelLineItem AddControl(bool Sizable, int DistanceX, TDDrawControl Control, int Width)
		{
			// A null control is ignored and yields null; negative gap or width are clamped to 0 so
			// the line width never shrinks.
			if (Control == null) return null;

			if (Width < 0) Width = 0;
			if (DistanceX < 0) DistanceX = 0;
			
			TDPanelLineItem Item = new TDPanelLineItem(Sizable, DistanceX, Width, Control);
			
			MyLineWidth += DistanceX + Width;
			
			if (Sizable == true) MySizableCount++;
			
			MyItemList.Add(Item);
			// The control is also registered as a child of this control, alongside its layout
			// item.
			MyChildList.Add(Control);
			
			return Item;
		}
	}
}
