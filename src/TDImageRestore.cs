using System.IO;
using TDDraw;

namespace TDDrawUser
{
	/// <summary>
	/// Help class to backup or restore image from thread process.
	/// </summary>
	public class TDImageRestore
	{
		/// <summary>
		/// Backup image mode, used when balanceing the image.
		/// </summary>
		public TDDrawMode Mode;

		/// <summary>
		/// The image were used to backup and restore from.
		/// </summary>
		public TDDrawImage Image;

		/// <summary>
		/// The process were to be done on this image.
		/// </summary>
		public TDDrawImage ImageOriginal;

		/// <summary>
		/// The image file path from where to restore it.
		/// </summary>
		public string Path;

		/// <summary>
		/// The image stored bytearry were to be restore from.
		/// </summary>
		public byte[] ByteArray;

		/// <summary>
		/// Create the backup image.
		/// </summary>
		public TDImageRestore(TDDrawMode Mode, TDDrawImage Image)
		{
			// save mode, new areas needs to be filled
			this.Mode = Mode;

			// save the image
			this.Image = Image;
		}
	}
}
