/*
 * Renders TDHelpImage byte data at a zoomed size on a worker thread. AddItem computes the target
 * size, skips images already shown at that size, and queues a record holding the bytes and the
 * size. OnThreadWork passes these to TDHelpImage.MakeImage and stores Image and Mode. RunNext and
 * Clear manage the queue and the running item as in the other image queues, and RunItem exposes
 * the running item.
 */
using System;
using System.Collections.Generic;

using System.Drawing;
using System.Drawing.Imaging;

using TDDraw;
using TDMedia;

namespace TDDrawUser
{
  public class TDHelpFieldImage
  {
    /// <summary>
    /// Set by Clear; checked only before MakeImage, so a Clear during rendering does not stop Image
    /// from being assigned.
    /// </summary>
    public bool Remove;
    public TDDrawMode Mode;
    public TDDrawImage Image;
    public int ImageWidth;
    public int ImageHeight;
    /// <summary>
    /// Taken from the item's ImageMemory at construction; the worker does not read Item.
    /// </summary>
    public byte[] ByteArray;

    public TDHelpImage Item;

    public TDHelpFieldImage(TDHelpImage Item, int ImageWidth, int ImageHeight)
    {
      this.Item = Item;
      this.ImageWidth = ImageWidth;
      this.ImageHeight = ImageHeight;

      this.ByteArray = Item.ImageMemory.ImageByteArray;
    }
  }


  public class TDHelpFieldImageThread : TDThread
  {
    private List<TDHelpFieldImage> MyItemList;
    private TDHelpFieldImage MyRunItem;
    public long WaitTime;

    /// <summary>
    /// Stays set after the item finishes until the next RunNext or Clear.
    /// </summary>
    public TDHelpFieldImage RunItem
    {
      get { return this.MyRunItem; } 
    }

    public TDHelpFieldImageThread()
    {
      this.MyItemList = new List<TDHelpFieldImage>(); ;
    } 
    
    protected override void OnThreadWork()
    {
      TDHelpFieldImage Item = (TDHelpFieldImage)this.ThreadObject;

      if(Item.Remove == true) return;
      Item.Image = TDHelpImage.MakeImage(Item.ByteArray, Item.ImageWidth, Item.ImageHeight);
      if(Item.Image == null) return;
      Item.Mode = Item.Image.GetDrawMode();
    }
    public bool AddItem(bool UseUpdate, double ZoomFactor, TDHelpImage ImageItem)
    {
      if(ImageItem == null) return false;
      // Truncating cast, then a minimum of 1: Width 101 at zoom 1.5 gives 151, and Width 15 at
      // zoom 0.05 gives 0, which is raised to 1.
      int ImageWidth =  (int) (ImageItem.Width * ZoomFactor);
      int ImageHeight = (int) (ImageItem.Height * ZoomFactor);
      if(ImageWidth  < 1) ImageWidth  = 1;
      if(ImageHeight < 1) ImageHeight = 1;
      // An image already at the target size is not queued again, and the method returns false.
      if(ImageItem.Image != null && ImageItem.Image.Width == ImageWidth && ImageItem.Image.Height == ImageHeight) return false;
      // With UseUpdate an existing entry for the same TDHelpImage keeps its queue slot but gets
      // the new size.
      if (UseUpdate)
      {
        for (int Index = 0; Index < this.MyItemList.Count; Index++)
        {
          if (this.MyItemList[Index].Item == ImageItem)
          {
            this.MyItemList[Index] = new TDHelpFieldImage(ImageItem, ImageWidth, ImageHeight);
            return true;
          }
        }
      }
      this.MyItemList.Add(new TDHelpFieldImage(ImageItem, ImageWidth, ImageHeight));
      return true;
    }
    /// <summary>
    /// True for any non-empty list, whatever each AddItem returned.
    /// </summary>
    public bool AddItemList(bool UseUpdate, double ZoomFactor, List<TDHelpImage> ImageList)
    {
      if (ImageList == null || ImageList.Count == 0) return false;
      foreach (TDHelpImage Item in ImageList) this.AddItem(UseUpdate, ZoomFactor, Item);
      return true;
    }
    public void Clear()
    {
      this.MyItemList.Clear();
      if (this.MyRunItem != null)
      {
        this.MyRunItem.Remove = true;
        this.MyRunItem = null;
      }
    }
    /// <summary>
    /// Clears MyRunItem when the queue is empty, so RunItem then reads null.
    /// </summary>
    public void RunNext()
    {
      if (base.StateRun) return;
      if (this.MyItemList.Count == 0)
      {
        this.MyRunItem = null;
        return;
      }
      this.MyRunItem = this.MyItemList[0];
      this.MyItemList.RemoveAt(0);
      Run(this.MyRunItem);
    }
  }
}
