using System;
using System.Drawing;
using TDDraw;
using TDMedia;

namespace TDDrawUser
{
    /// <summary>
    /// One class carries every control message. Each constructor sets Type and only the fields for
    /// that type, and the rest keep their defaults. Receivers should read only the fields that
    /// match Type.
    /// </summary>
    public class TDFilePlayerMessage
    {
        /// <summary>
        /// Leaves Type at its enum default and every field at its default. The caller must set Type
        /// and the matching fields.
        /// </summary>
        public TDFilePlayerMessage()
        {

        }
        /// <summary>
        /// Create a message for Set Repeat
        /// </summary>
        /// <param name="Repeat">Value to set</param>
        public TDFilePlayerMessage(bool Repeat)
        {
            this.Type = TDFilePlayerMessageType.Repeat;
            this.Repeat = Repeat;
        }
        /// <summary>
        /// Create a message for Play (or Pause)
        /// </summary>
        /// <param name="State">Value to set</param>
        public TDFilePlayerMessage(TDPlayerState State)
        {
            this.Type = TDFilePlayerMessageType.State;
            this.State = State;
        }
        /// <summary>
        /// Create a message for Set Volume
        /// </summary>
        /// <param name="Volume">Value to set</param>
        public TDFilePlayerMessage(double Volume)
        {
            this.Type = TDFilePlayerMessageType.Volume;
            this.Volume = Volume;
        }
        /// <summary>
        /// Create a message for Set Size
        /// </summary>
        /// <param name="Size">Value to set</param>
        public TDFilePlayerMessage(System.Drawing.Size Size)
        {
            this.Type = TDFilePlayerMessageType.Size;
            this.Size = Size;
        }
        /// <summary>
        /// Create a message for Set Zoom
        /// </summary>
        /// <param name="Zoom">Value to set</param>
        public TDFilePlayerMessage(bool Zoom, System.Drawing.Point Position)
        {
            this.Type = TDFilePlayerMessageType.Zoom;
            this.Zoom = Zoom;
            this.Position = Position;
        }
        /// <summary>
        /// Create a message for Set OrginalSize
        /// </summary>
        /// <param name="OrginalSize">Value to set</param>
        public TDFilePlayerMessage(TDFilePlayerMessageType Type, bool OrginalSize)
        {
            this.Type = TDFilePlayerMessageType.OrginalSize;
            this.OrginalSize = OrginalSize;
        }
        /// <summary>
        /// Create a message for Set Position (time)
        /// </summary>
        /// <param name="PositionType">Value to set</param>
        /// <param name="PositionTime">Value to set</param>
        public TDFilePlayerMessage(TDImageGroupAction PositionType, long PositionTime)
        {
            this.Type = TDFilePlayerMessageType.Time;
            this.PositionType = PositionType;
            this.PositionTime = PositionTime;
        }
        /// <summary>
        /// Create a message for Set Position (place in Image)
        /// </summary>
        /// <param name="PositionType">Value to set</param>
        /// <param name="Position">Value to set</param>
        public TDFilePlayerMessage(TDImageGroupAction PositionType, System.Drawing.Point Position)
        {
            this.Type = TDFilePlayerMessageType.Position;
            this.PositionType = PositionType;
            this.Position = Position;
        }
        /// <summary>
        /// Set Repeat parameter to play the file when over.
        /// </summary>
        public bool Repeat
        {
            get;
            set;
        }
        /// <summary>
        /// Set Zoom parameter to show the image with the mouse pointer in center.
        /// </summary>
        public bool Zoom
        {
            get;
            set;
        }
        /// <summary>
        /// Set Zoom parameter to show the image in Orginal size.
        /// </summary>
        public bool OrginalSize
        {
            get;
            set;
        }
        /// <summary>
        /// Set Play parameter to play/pause the file beeing played.
        /// </summary>
        public TDPlayerState State
        {
            get;
            set;
        }
        /// <summary>
        /// The type of message. Used internal in the TDDraw Image and Media, but exist for User too.
        /// </summary>
        public TDFilePlayerMessageType Type
        {
            get;
            set;
        }
        /// <summary>
        /// Set the position in the file played to either a place in the timeline, or a position in the image.
        /// </summary>
        public TDImageGroupAction PositionType
        {
            get;
            set;
        }
        /// <summary>
        /// Set the position in milliseconds (also used internal).
        /// </summary>
        public long PositionTime
        {
            get;
            set;
        }
        /// <summary>
        /// Shared by the Zoom and Position messages. Its meaning depends on Type.
        /// </summary>
        public System.Drawing.Point Position
        {
            get;
            set;
        }
        /// <summary>
        /// Set the size of the image beeing displayed.
        /// </summary>
        public System.Drawing.Size Size
        {
            get;
            set;
        }
        /// <summary>
        /// Set the volume level of the sound beeing played.
        /// </summary>
        public double Volume
        {
            get;
            set;
        }
    }
}
