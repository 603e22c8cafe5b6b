/*
 * Decodes queued page image bytes into display images on a worker thread. AddItem or AddItemList
 * queue records built from TDHelpImageMemory. RunNext passes the first record to Run while the
 * thread is idle. OnThreadWork decodes ByteArray, rejects a size other than Size, and scales the
 * image when ZoomFactor is not exactly 1. A cell strip (ItemCount above 1) is scaled by ZoomImage
 * and a single image by MakeImage. Results go into the record's Image, Mode and ItemWidth. Clear
 * drops pending records and flags the running one with Remove.
 */
using System;
using System.Collections.Generic;

using System.Drawing;
using System.Drawing.Imaging;

using TDDraw;
using TDMedia;

namespace TDDrawUser
{
  /// <summary>
  /// Snapshot of a TDHelpImageMemory taken in the constructor; the worker uses these copies, not
  /// Item.
  /// </summary>
  public class TDHelpPageImage
  {
    /// <summary>
    /// Checked after decoding and after scaling; once set, Mode is never assigned.
    /// </summary>
    public bool Remove;
    public double ZoomFactor;
    public TDDrawMode Mode;
    public TDDrawImage Image;
    public Size Size;
    public byte[] ByteArray;
    public int ItemCount;
    /// <summary>
    /// Cell width of a strip; the zoom branch overwrites it with the zoomed width.
    /// </summary>
    public int ItemWidth;
    public TDHelpImageMemory Item;

    public TDHelpPageImage(double ZoomFactor, TDHelpImageMemory Item)
    {
      this.Item = Item;
      this.ItemCount = Item.ItemCount;
      this.ItemWidth = Item.ItemWidth;
      this.Size = Item.ImageSize;
      this.ByteArray = Item.ImageByteArray;
      this.ZoomFactor = ZoomFactor;
    }
  }


  public class TDHelpPageImageThread : TDThread
  {
    private List<TDHelpPageImage> MyItemList;
    /// <summary>
    /// Only this record receives Remove from Clear; queued records are simply dropped.
    /// </summary>
    private TDHelpPageImage MyRunItem;

    public TDHelpPageImageThread()
    {
      this.MyItemList = new List<TDHelpPageImage>();
    } 
    
    protected override void OnThreadWork()
    {
      TDHelpPageImage Item = (TDHelpPageImage)this.ThreadObject;

      if(Item.Remove == true) return;
      if (Item.ByteArray == null || Item.ByteArray.Length == 0) return;

      if (Item.ZoomFactor == 1.0)
      {
        TDDrawImage DrawImage       = TDDrawImage.FromByteArray(Item.ByteArray);
        if (DrawImage == null || DrawImage.HasMemory == false) return;
        // A decoded size that differs from Size leaves the record without an image.
        if (DrawImage.Width != Item.Size.Width || DrawImage.Height != Item.Size.Height) return;
        if (Item.Remove == true) return;
        Item.Image      = DrawImage;
        Item.Mode       = Item.Image.GetDrawMode();
      }
      else
      {
        TDDrawImage DrawImage       = TDDrawImage.FromByteArray(Item.ByteArray);
        if (DrawImage == null || DrawImage.HasMemory == false) return;
        if (DrawImage.Width != Item.Size.Width || DrawImage.Height != Item.Size.Height) return;
        if (Item.Remove == true) return;
        // Strips keep their unzoomed height argument for ZoomImage, while a single image gets both
        // sides zoomed.
        if (Item.ItemCount > 1)
        {
          Item.Image = TDGlobalSetting.ZoomImage(Item.ZoomFactor, DrawImage, Item.ItemWidth, DrawImage.Height);
          // Scaled after ZoomImage, which still needs the original cell width.
          Item.ItemWidth = TDGlobalSetting.ZoomInt32Min(Item.ZoomFactor, Item.ItemWidth);
        }
        else
        {
          Item.ItemWidth = TDGlobalSetting.ZoomInt32Min(Item.ZoomFactor, DrawImage.Width);
          Item.Image = TDHelpImage.MakeImage(DrawImage, Item.ItemWidth, TDGlobalSetting.ZoomInt32Min(Item.ZoomFactor, DrawImage.Height));

        }
        if (Item.Image == null || Item.Image.HasMemory == false) return;
        if (Item.Remove == true) return;
        Item.Mode       = Item.Image.GetDrawMode();
      }
    }
    /// <summary>
    /// Rejects null and memories that already have a DisplayImage. With UseUpdate a queued record
    /// for the same memory is replaced in place; otherwise a new one is appended.
    /// </summary>
    public bool AddItem(bool UseUpdate, double ZoomFactor, TDHelpImageMemory Item)
    {
      if(Item == null) return false;
      if(Item.DisplayImage != null) return false;
      if (UseUpdate)
      {
        for (int Index = 0; Index < this.MyItemList.Count; Index++)
        {
          if (this.MyItemList[Index].Item == Item)
          {
            this.MyItemList[Index] = new TDHelpPageImage(ZoomFactor, Item);
            return true;
          }
        }
      }
      this.MyItemList.Add(new TDHelpPageImage(ZoomFactor, Item));
      return true;
    }
    /// <summary>
    /// Queues each page item's ImageMemory; a page item whose ImageMemory is null is skipped by
    /// AddItem.
    /// </summary>
    public bool AddItemList(bool UseUpdate, double ZoomFactor, List<TDHelpPageItem> ItemList)
    {
      if (ItemList == null || ItemList.Count == 0) return false;
      foreach (TDHelpPageItem Item in ItemList) this.AddItem(UseUpdate, ZoomFactor, Item.ImageMemory);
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
    /// One item per call; the caller repeats it to work through the queue.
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
