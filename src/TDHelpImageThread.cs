using System;
using System.Collections.Generic;
using System.Threading;
using System.Drawing;
using System.Drawing.Imaging;
using TDDraw;

namespace TDDrawUser
{
	/// <summary>
	/// One download file to process.
	/// </summary>
	public class TDHelpImageDownload
	{
		/// <summary>
		/// The URL to the file.
		/// </summary>
		public string Url;

		/// <summary>
		/// The *.TDmetadata file path.
		/// </summary>
		public string FilePath;

		/// <summary>
		/// Save the file here, empty if no need to save.
		/// </summary>
		public string SavePath;

		/// <summary>
		/// A time when this process shall start, this is needed when a process is re-started.
		/// </summary>
		public long WaitTime;

		/// <summary>
		/// The download image were to be saven here.
		/// </summary>
		public TDMedia.TDDownloadMemory Memory;

		/// <summary>
		/// The file meta data.
		/// </summary>
		public TDHelpImage Item;

		public TDHelpImage ItemRef;

		/// <summary>
		/// Url and FilePath are copied now, so later changes on the item do not alter this
		/// download.
		/// </summary>
		public TDHelpImageDownload(TDHelpImage Item)
		{
			this.Url = Item.Url;

			this.FilePath = Item.FilePath;

			// the item were the download file will be tored
			this.Item = Item;
		}
	}

	/// <summary>
	/// Thread to processing images.
	/// </summary>
	public class TDHelpImageThread : TDThread
	{
		/// <summary>
		/// The list of files to process.
		/// </summary>
		List<TDHelpImageDownload> MyItemList;

		/// <summary>
		/// Each thread handles one download at a time, taken from the front of this list.
		/// </summary>
		public TDHelpImageThread()
		{
			// create the list
			MyItemList = new List<TDHelpImageDownload>();
		}

		/// <summary>
		/// Returns null when the GDI+ scaling throws, and callers treat that as an error on the
		/// item.
		/// </summary>
		TDDrawImage MakeImage(TDDrawMode Mode, TDDrawImage OrginalImage, int Width, int Height)
		{
			// create a new image with the display size
			TDDrawImage NewImage = new TDDrawImage(Width, Height, true);

			// if the view is equal or larger than the image, use fast draw-method
			if (OrginalImage.Width <= Width && OrginalImage.Height <= Height)
			{
				// create a surface from the image
				TDDrawSurface Surface = new TDDrawSurface(NewImage);

				// draw the whole image to this size
				Surface.DrawImageQuality(Mode, OrginalImage);

				// done
				return NewImage;
			}

			// use a much slower method that gives better look for down scaling
			try
			{
				// Both bitmaps wrap the existing pixel memory with a stride of width times 4 bytes
				// for 32-bit ARGB, so drawing into BitmapTo writes straight into NewImage.
				System.Drawing.Bitmap BitmapTo = new Bitmap(Width, Height, Width * 4, PixelFormat.Format32bppArgb,
					NewImage.Memory);

				// The source is wrapped the same way, so OrginalImage.Memory must stay valid until
				// the draw ends.
				System.Drawing.Bitmap BitmapFrom = new Bitmap(OrginalImage.Width, OrginalImage.Height, OrginalImage.Width * 4, 
					PixelFormat.Format32bppArgb, OrginalImage.Memory);

				System.Drawing.Graphics Graphics = System.Drawing.Graphics.FromImage(BitmapTo);

				Graphics.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.Bicubic;

				Graphics.PixelOffsetMode = System.Drawing.Drawing2D.PixelOffsetMode.HighQuality;

				// draw it
				Graphics.DrawImage(BitmapFrom, new Rectangle(0, 0, Width, Height));

				Graphics.Dispose();

				BitmapFrom.Dispose();

				BitmapTo.Dispose();
			}
			catch (Exception)
			{
				// failed
				return null;
			}

			// done
			return NewImage;
		}

		/// <summary>
		/// OVERRIDE: Do a image copy of the old one to new size and save it to file.
		/// </summary>
		protected override void OnThreadWork()
		{
			// get the item
			TDHelpImageDownload Download = (TDHelpImageDownload)ThreadObject;

			// get item
			TDHelpImage Item = Download.Item;

			TDDrawImage ImageOriginal = null;

			// A null FilePath means the image comes only from the download memory, which must then
			// be set.
			if (Download.FilePath == null)
			{
				// try to get the image from download
				byte[] ByteArray = Download.Memory.ToArray();

				// were it found
				if (ByteArray == null)
				{
					// failed
					Item.Error = true;

					// failed
					return;
				}

				// get the image
				ImageOriginal = TDDrawImage.FromByteArray(ByteArray);
			}
			else
			{
				// get the image from file
				ImageOriginal = TDDrawImage.FromFile(false, Download.FilePath);
			}

			// was it created
			if (ImageOriginal == null)
			{
				// failed
				Item.Error = true;

				// done
				return;
			}

			// get image mode
			TDDrawMode Mode = ImageOriginal.GetDrawMode();

			// create a image within the new size, possible same size
			TDDrawImage ImageNew = MakeImage(Mode, ImageOriginal, Item.Width, Item.Height);

			// was it created
			if (ImageNew == null)
			{
				// failed
				Item.Error = true;

				// done
				return;
			}

			// update the image in the repreentation object
			Item.DisplayImage = ImageNew;

			// save to file
			if (Download.SavePath == null) return;

			// save in new format
			if (!Download.Memory.SaveToFile(Download.SavePath)) return;

			// use new file now
			Item.FilePath = Download.SavePath;
		}

		/// <summary>
		/// Add file information.
		/// </summary>
		public void AddItem(TDHelpImageDownload Item)
		{
			// Items are only queued here, and RunNext must be called to start them in FIFO order.
			MyItemList.Add(Item);
		}

		public void Clear()
		{
			// remove from list
			MyItemList.Clear();
		}

		/// <summary>
		/// Run next items in list.
		/// </summary>
		public void RunNext()
		{
			// list empty
			if (MyItemList.Count == 0) return;

			// if already running, then just return
			if (StateRun) return;

			// get the item
			TDHelpImageDownload Item = MyItemList[0];

			// remove from cue
			MyItemList.RemoveAt(0);

			// start
			Run(Item);
		}
	}
}
