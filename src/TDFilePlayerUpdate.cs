using System;
using System.Windows.Forms;
using System.Drawing;
using TDDraw;
using TDMedia;

namespace TDDrawUser
{
    /// <summary>
    /// Only UpdateType is set by the constructor. Image and AudioTextArray stay null, Position
    /// stays 0 and ImagePosition stays (0,0) until the sender fills them, so readers must expect
    /// those defaults.
    /// </summary>
    public class TDFilePlayerUpdate
    {
        /// <summary>
        /// Method to use the alpha channel (if any) of the image.
        /// </summary>
        public bool UseAlpha
        {
            get;
            set;
        }
        /// <summary>
        /// Method to show the image in Orginal size.
        /// </summary>
        public bool OrginalSize
        {
            get;
            set;
        }
        public TDFilePlayerUpdateType UpdateType
        {
            get;
            set;
        }
        /// <summary>
        /// 'Get' the image beeing drawn, or 'Set' an image to draw instead. (usually set to 'Nothing').
        /// </summary>
        public TDDrawImage Image
        {
            get;
            set;
        }
        /// <summary>
        /// Position in the timeline, counted in the same units as the message's PositionTime.
        /// </summary>
        public long Position
        {
            get;
            set;
        }
        public System.Drawing.Point ImagePosition
        {
            get;
            set;
        }
        public string[] AudioTextArray
        {
            get;
            set;
        }
        /// <summary>
        /// The type decides which of the other properties the receiver should read.
        /// </summary>
        public TDFilePlayerUpdate(TDFilePlayerUpdateType Type)
        {
            UpdateType = Type;
        }
    }
}
