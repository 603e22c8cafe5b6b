using System;
using System.Drawing;
using IOSystem;

namespace TDDrawUser
{
    /// <summary>
    /// Media data (sound, video, GIF or picture animation) shared by player items. Size is the
    /// media's pixel size (empty for sound) and Duration its length in 100 ns units.
    /// </summary>
    [Serializable]
    public class TDHelpPlayerMemory
    {
        // saved //
        public TDHelpPlayerType Type;
        public Size Size;
        public long Duration;
        public byte[] ByteArray;

        public int Reference;
        public int SaveIndex;

        /// <summary>
        /// Media already in memory; while null the reader makes it from ByteArray.
        /// </summary>
        [NonSerialized] public TDMedia.TDFileMemory Memory;

        public TDHelpPlayerMemory()
        { }

        //
        // Save and Load: the same layout in both formats and versions
        //

        public bool Save(TDHelpMain Main, IOBinaryWriter Writer)
        {
            Writer.LastID = TDHelpMain.Error_PlayerMemory;

            Writer.SetUInt8((byte)Type);
            Writer.SetSize(Size);
            Writer.SetInt64(Duration);
            Writer.SetByteArray(ByteArray);

            return !Writer.HasError;
        }

        /// <summary>
        /// Only media with data are kept in the list, so empty data rejects the entry.
        /// </summary>
        public static TDHelpPlayerMemory Load(TDHelpMain Main, IOBinaryReader Reader)
        {
            Reader.LastID = TDHelpMain.Error_PlayerMemory;

            TDHelpPlayerMemory Item = new TDHelpPlayerMemory();

            Item.Type = (TDHelpPlayerType)Reader.GetUInt8();
            Item.Size = Reader.GetSize();
            Item.Duration = Reader.GetInt64();
            Item.ByteArray = Reader.GetByteArray();

            if (Reader.HasError || Item.Type > TDHelpPlayerType.PictureAnimation)
                return null;
            if (Item.ByteArray == null || Item.ByteArray.Length == 0)
                return null;
            return Item;
        }
    }
}
