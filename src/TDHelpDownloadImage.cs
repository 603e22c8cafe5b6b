/*
 * Turns downloaded bytes or a local file into an image of a zoomed target size on a worker thread.
 * Each job is built from a TDHelpImage. When FilePath is null the worker decodes the bytes in
 * Memory; otherwise it loads the file. MakeImage returns the decoded image unchanged when it
 * already has the target size. Otherwise it draws it bicubically into a new buffer through GDI+
 * bitmaps that wrap the raw pixel memory. A failure sets Error; on success Image and Mode are
 * filled, and if SavePath is set the downloaded memory is saved there. RunNext starts the first
 * queued job when the thread is idle.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using System.Drawing;
using System.Drawing.Imaging;

using TDMedia;

using TDDraw;

namespace TDDrawUser
{
  /// <summary>
  /// Job record for one image load; the worker fills Error, Mode and Image.
  /// </summary>
  public class TDHelpDownloadImage
  {
    /// <summary>
    /// Set when the bytes are missing, decoding fails or scaling throws; Image then stays null.
    /// </summary>
    public bool Error;
    public string Url;
    public string FilePath;
    /// <summary>
    /// Target for saving Memory, written only after a successful decode.
    /// </summary>
    public string SavePath;

    public long WaitTime;

    public TDDownloadMemory Memory;
    public TDHelpImage Item;

    public int Width;
    public int Height;
    public TDDrawMode Mode;
    public TDDrawImage Image;

    /// <summary>
    /// Target size is the item's Width and Height passed through ZoomInt32Min. Memory and SavePath
    /// are not set here, yet the worker reads Memory whenever FilePath is null.
    /// </summary>
    public TDHelpDownloadImage(TDHelpImage Item, double ZoomFactor)
    {
      this.Url = Item.ImageMemory.Url;
      this.FilePath = Item.ImageMemory.FilePath;
      this.Width = TDGlobalSetting.ZoomInt32Min(ZoomFactor, Item.Width);
      this.Height = TDGlobalSetting.ZoomInt32Min(ZoomFactor, Item.Height);
      this.Item = Item;
    }
  }


  public class TDHelpDownloadImageThread : TDThread
  {
    private List<TDHelpDownloadImage> MyItemList;

    public TDHelpDownloadImageThread()
    {
      this.MyItemList = new List<TDHelpDownloadImage>();
    }

    /// <summary>
    /// Both bitmaps wrap TDDrawImage memory directly with a stride of Width * 4 bytes (200 pixels
    /// wide gives 800 bytes per row), so drawing into DstImage writes DrawImage's pixels. Any
    /// exception yields null.
    /// </summary>
    private TDDrawImage MakeImage(TDDrawMode Mode, TDDrawImage OrginalImage, int Width, int Height)
    {
    
      // Same instance returned, not a copy, when no scaling is needed.
      if(OrginalImage.Width == Width && OrginalImage.Height == Height) return OrginalImage;

      else
      {
        TDDrawImage DrawImage = new TDDrawImage(Width, Height, true);
        try
        {
          Bitmap DstImage = new Bitmap(Width, Height, Width * 4, PixelFormat.Format32bppArgb, DrawImage.Memory);
          Bitmap SrcImage = new Bitmap(OrginalImage.Width, OrginalImage.Height, OrginalImage.Width * 4, PixelFormat.Format32bppArgb, OrginalImage.Memory);
          Graphics MyGraphics = Graphics.FromImage(DstImage);
          MyGraphics.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.Bicubic;
          MyGraphics.PixelOffsetMode = System.Drawing.Drawing2D.PixelOffsetMode.HighQuality;
          MyGraphics.DrawImage(SrcImage, new Rectangle(0, 0, Width, Height));
          // libgdiplus writes the drawing into the wrapped memory on LockBits.
          DstImage.UnlockBits(DstImage.LockBits(new Rectangle(0, 0, Width, Height), ImageLockMode.ReadOnly, PixelFormat.Format32bppArgb));
          MyGraphics.Dispose();
          DstImage.Dispose();
          SrcImage.Dispose();
        }
        catch (Exception) { return null; }
        return DrawImage;
      }
    }

    /// <summary>
    /// Each failure path sets Error and returns before Image is assigned, so Error and Image are
    /// never both set by this method.
    /// </summary>
    protected override void OnThreadWork()
    {
      TDHelpDownloadImage Item = (TDHelpDownloadImage)this.ThreadObject;
      TDDrawImage OrginalImage = null; 
      if (Item.FilePath == null)
      {
        // A null byte array is treated as a failed download.
        byte[] ImageByteArray = Item.Memory.ToArray();
        if (ImageByteArray == null)
        {
          Item.Error = true;
          return;
        }
        OrginalImage = TDDrawImage.FromByteArray(ImageByteArray);
      }
      else OrginalImage = TDDrawImage.FromFile(false, Item.FilePath);

      if (OrginalImage == null)
      {
        Item.Error = true;
        return;
      }

      TDDrawMode Mode = OrginalImage.GetDrawMode();
      TDDrawImage ImageCopy = this.MakeImage(Mode, OrginalImage, Item.Width, Item.Height);
      if (ImageCopy == null)
      {
        Item.Error = true;
        return;
      }
      Item.Mode = ImageCopy.GetDrawMode();
      Item.Image = ImageCopy;

      // Saving happens only after the image was built, so a file that fails to decode is not
      // saved.
      if (Item.SavePath == null) return;
      Item.Memory.SaveToFile(Item.SavePath);
    }
    public void AddItem(TDHelpDownloadImage Item)
    {
      this.MyItemList.Add(Item);
    }
    public void Clear()
    {
      this.MyItemList.Clear();
    }
    /// <summary>
    /// Does nothing while the base thread runs; no Remove flag exists here, so Clear only drops
    /// jobs that have not started.
    /// </summary>
    public void RunNext()
    {
      if (this.MyItemList.Count == 0) return;
      if (base.StateRun) return;
      TDHelpDownloadImage NextItem = this.MyItemList[0];
      this.MyItemList.RemoveAt(0);
      base.Run(NextItem);
    }
  }

}
