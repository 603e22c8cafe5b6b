using System;
using System.Collections.Generic;
using System.Drawing;
using System.Threading;
using TDDraw;

namespace TDDrawUser
{
	/// <summary>
	/// One file to display, used in cue, and then updated with new size.
	/// </summary>
	public class TDHelpDisplayImage
	{
		/// <summary>
		/// If process shall be removed.
		/// </summary>
		public bool Remove;

		/// <summary>
		/// Stretch mode to used when resizing.
		/// </summary>
		public TDDrawMode Mode;

		/// <summary>
		/// The new bitmap.
		/// </summary>
		public TDDrawImage Image;

		/// <summary>
		/// New size.
		/// </summary>
		public Size Size;

		/// <summary>
		/// The image to process.
		/// </summary>
		public byte[] ByteArray;

		/// <summary>
		/// The object were to store the resized image.
		/// </summary>
		public TDHelpImage Item;

		/// <summary>
		/// Size, Mode and the byte array are taken now, so the resize uses the values current when
		/// the entry was queued.
		/// </summary>
		public TDHelpDisplayImage(TDHelpImage Item)
		{
			this.Item = Item;

			// get the item
			Size = Item.Size;

			// resize mode
			Mode = Item.Mode;

			// the image instance to work on, display image not shall be used
			ByteArray = Item.DisplayByteArray;
		}
	}

	/// <summary>
	/// Thread to processing images.
	/// </summary>
	public class TDHelpDisplayImageThread : TDThread
	{
		/// <summary>
		/// The list of files to process.
		/// </summary>
		List<TDHelpDisplayImage> MyItemList;

		/// <summary>
		/// The image currently being processed.
		/// </summary>
		TDHelpDisplayImage MyRunItem;

		/// <summary>
		/// Entries are processed one at a time, and MyRunItem tracks the one handed to the thread
		/// so Clear can cancel it.
		/// </summary>
		public TDHelpDisplayImageThread()
		{
			// create list
			MyItemList = new List<TDHelpDisplayImage>();
		}

		/// <summary>
		/// Process one image.
		/// </summary>
		protected override void OnThreadWork()
		{
			// get the item
			TDHelpDisplayImage Item = (TDHelpDisplayImage)ThreadObject;

			// resizeing canceled
			if (Item.Remove == true)
			{
				// done
				return;
			}

			// create the image
			Item.Image = TDHelpImage.MakeImage(Item.Mode, Item.ByteArray, Item.Size.Width, Item.Size.Height);
		}

		/// <summary>
		/// Add one item to the process cue, check if same process except size exists.
		/// </summary>
		public bool AddItem(bool UseUpdate, TDHelpImage ImageItem)
		{
			// avoid null
			if (ImageItem == null)
			{
				// failed
				return false;
			}

			// check if processing is unnessesary
			if (ImageItem.DisplayImage != null)
			{
				// The image already has the wanted size, so no queued resize is needed.
				if (ImageItem.DisplayImage.Size == ImageItem.Size) return false;
			}

			// check if duplicate
			if (UseUpdate)
			{
				// With UseUpdate, an already queued entry for the same item is replaced in place,
				// so it keeps its queue position but picks up the latest size and byte array.
				for (int Index = 0; Index < MyItemList.Count; Index++)
				{
					if (MyItemList[Index].Item != ImageItem) continue;

					// update display item to reflect latest size
					MyItemList[Index] = new TDHelpDisplayImage(ImageItem);

					// done
					return true;
				}
			}

			// add as new process
			MyItemList.Add(new TDHelpDisplayImage(ImageItem));

			// done
			return true;
		}

		/// <summary>
		/// Utility function to add a list of items.
		/// </summary>
		public bool AddItemList(bool UseUpdate, List<TDHelpImage> ImageList)
		{
			// avoiud null
			if (ImageList == null || ImageList.Count == 0) return false;

			// add list
			foreach (TDHelpImage Item in ImageList) AddItem(UseUpdate, Item);

			// done
			return true;
		}

		/// <summary>
		/// Besides emptying the queue, the running entry is flagged Remove so its work is skipped
		/// if it has not begun, and MyRunItem is dropped.
		/// </summary>
		public void Clear()
		{
			// clear lit
			MyItemList.Clear();

			// avoid null
			if (MyRunItem == null) return;

			// remove the run process
			MyRunItem.Remove = true;

			// no running process
			MyRunItem = null;
		}

		/// <summary>
		/// Run next process in cue.
		/// </summary>
		public void RunNext()
		{
			// avoid no items problems
			if (MyItemList.Count == 0) return;

			// too busy, wait
			if (StateRun) return;

			// get the first item
			MyRunItem = MyItemList[0];

			// remove it from the list
			MyItemList.RemoveAt(0);

			// start process
			Run(MyRunItem);
		}
	}
}
