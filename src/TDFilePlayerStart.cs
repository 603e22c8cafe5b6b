using System.Drawing;
using TDMedia;

namespace TDDrawUser
{
    /// <summary>
    /// A formatted message that tells the TDDraw.Image object what kind of data to play.
    /// </summary>
    public class TDFilePlayerStart
    {
        /// <summary>
        /// Initialize a new instance of the TDFilePlayerStart class.
        /// </summary>
        /// <param name="Play">Set this to True for the data to start play after open.</param>
        /// <param name="FileType">The type of file.</param>
        /// <param name="FilePath">The full path and name to the file.</param>
        /// <param name="ImageSize">The size of the image to play.</param>
        public TDFilePlayerStart(bool Play, TDMedia.TDFileType FileType, string FilePath, System.Drawing.Size ImageSize)
        {
            this.Play = Play;
            this.FileType = FileType;
            this.FilePath = FilePath;
            this.ImageSize = ImageSize;
        }
        /// <summary>
        /// When false, the file is only opened and is not started.
        /// </summary>
        public bool Play
        {
            get;
            set;
        }
        public TDFileType FileType
        {
            get;
            set;
        }
        public string FilePath
        {
            get;
            set;
        }
        /// <summary>
        /// The size the image is played at; the receiver may scale to it.
        /// </summary>
        public Size ImageSize
        {
            get;
            set;
        }
    }
}
