/*
 * Builds shared cursors and icons from image strips stored in the resources, sized for the current
 * zoom. TDSymbolCursors cuts the cursor sheet into one Cursor per slot, with a hot spot per slot
 * scaled the same way as the images, and adds one cursor made from a blank 32 by 32 image.
 * TDSymbolImages slices three strips, with base cells of 16, 20 and 32 pixels, into square icons.
 * Both classes do all their work in static constructors, so the work runs once, on first use of
 * any member, and every property after that only indexes a static array.
 */
using TDDraw;

namespace TDDrawUser
{
    /// <summary>
    /// 类 TDSymbolCursors
    /// </summary>
    /// <JA></JA>
    /// <summary>
    /// 类 TDSymbolCursors
    /// </summary>
    public class TDSymbolCursors
    {
        /// <summary>
        /// These constants name slots in MyCursors in the order the static constructor fills it,
        /// which is the order of images from the cursor sheet. They also index both hot-spot
        /// tables, so moving one means reordering the sheet and both tables together.
        /// </summary>
        private const int FolderSingleIndex = 0;
        private const int FolderSingleNoneIndex = 1;
        private const int FolderMultiIndex = 2;
        private const int FolderMultiNoneIndex = 3;
        private const int FileSingleIndex = 4;
        private const int FileSingleNoneIndex = 5;
        private const int FileMultiIndex = 6;
        private const int FileMultiNoneIndex = 7;
        private const int TimerIndex = 8;
        private const int StopIndex = 9;
        private const int ZoomIndex = 10;
        /// <summary>
        /// Its length comes from the number of images returned by ZoomImageArray, not from the
        /// count of index constants.
        /// </summary>
        private static System.Windows.Forms.Cursor[] MyCursors;
        /// <summary>
        /// Kept apart from MyCursors because it is not cut from the resource sheet.
        /// </summary>
        private static System.Windows.Forms.Cursor MyCursorHide;

        /// <summary>
        /// 隐藏光标
        /// </summary>
        /// <JA></JA>
        /// <summary>
        /// 隐藏光标
        /// </summary>
        public static System.Windows.Forms.Cursor Hide
        {
            get
            {
                return MyCursorHide;
            }
        }

        /// <summary>
        /// 文件夹单选
        /// </summary>
        /// <JA></JA>
        /// <summary>
        /// 文件夹单选
        /// </summary>
        public static System.Windows.Forms.Cursor FolderSingle
        {
            // Each getter returns the same static Cursor instance on every call, so anything done
            // to it is seen by every later caller.
            get
            {
                return MyCursors[FolderSingleIndex];
            }
        }

        /// <summary>
        /// 文件夹单选(没有)
        /// </summary>
        /// <JA></JA>
        /// <summary>
        /// 文件夹单选(没有)
        /// </summary>
        public static System.Windows.Forms.Cursor FolderSingleNone
        {
            get
            {
                return MyCursors[FolderSingleNoneIndex];
            }
        }

        /// <summary>
        /// 文件夹多选
        /// </summary>
        /// <JA></JA>
        /// <summary>
        /// 文件夹多选
        /// </summary>
        public static System.Windows.Forms.Cursor FolderMulti
        {
            get
            {
                return MyCursors[FolderMultiIndex];
            }
        }

        /// <summary>
        /// 文件夹多选(没有)
        /// </summary>
        /// <JA></JA>
        /// <summary>
        /// 文件夹多选(没有)
        /// </summary>
        public static System.Windows.Forms.Cursor FolderMultiNone
        {
            get
            {
                return MyCursors[FolderMultiNoneIndex];
            }
        }

        /// <summary>
        /// 文件单选
        /// </summary>
        /// <JA></JA>
        /// <summary>
        /// 文件单选
        /// </summary>
        public static System.Windows.Forms.Cursor FileSingle
        {
            get
            {
                return MyCursors[FileSingleIndex];
            }
        }

        /// <summary>
        /// 文件单选(没有)
        /// </summary>
        /// <JA></JA>
        /// <summary>
        /// 文件单选(没有)
        /// </summary>
        public static System.Windows.Forms.Cursor FileSingleNone
        {
            get
            {
                return MyCursors[FileSingleNoneIndex];
            }
        }

        /// <summary>
        /// 文件多选
        /// </summary>
        /// <JA></JA>
        /// <summary>
        /// 文件多选
        /// </summary>
        public static System.Windows.Forms.Cursor FileMulti
        {
            get
            {
                return MyCursors[FileMultiIndex];
            }
        }

        /// <summary>
        /// 文件多选(没有)
        /// </summary>
        /// <JA></JA>
        /// <summary>
        /// 文件多选(没有)
        /// </summary>
        public static System.Windows.Forms.Cursor FileMultiNone
        {
            get
            {
                return MyCursors[FileMultiNoneIndex];
            }
        }

        /// <summary>
        /// 定时
        /// </summary>
        /// <JA></JA>
        /// <summary>
        /// 定时
        /// </summary>
        public static System.Windows.Forms.Cursor Timer
        {
            get
            {
                return MyCursors[TimerIndex];
            }
        }

        /// <summary>
        /// 停止
        /// </summary>
        /// <JA></JA>
        /// <summary>
        /// 停止
        /// </summary>
        public static System.Windows.Forms.Cursor Stop
        {
            get
            {
                return MyCursors[StopIndex];
            }
        }

        /// <summary>
        /// 缩放
        /// </summary>
        /// <JA></JA>
        /// <summary>
        /// 缩放
        /// </summary>
        public static System.Windows.Forms.Cursor Zoom
        {
            get
            {
                return MyCursors[ZoomIndex];
            }
        }

        /// <summary>
        /// Runs once, before the first access to any member, so all cursors are built together on
        /// the first use of any one property.
        /// </summary>
        static TDSymbolCursors()
        {
            // The small, middle and large cursor sheets are passed with a 32 by 32 base cell size,
            // and the returned array supplies one image per cursor.
            TDDrawImage[] Symbol = TDGlobalSetting.ZoomImageArray(TDDrawUser.Properties.Resources.ImageCursorSmall, TDDrawUser.Properties.Resources.ImageCursorMiddle, TDDrawUser.Properties.Resources.ImageCursorLarge, 32, 32);
            MyCursors = new System.Windows.Forms.Cursor[Symbol.Length];
            // Hot spots are given in base 32-pixel units, one entry per index constant. For
            // example, FolderSingle (index 0) uses (3, 9), FileMulti (index 6) uses (6, 6), and
            // indices 8 to 10 all use (9, 9).
            ushort[] HotSpotX = new ushort[11] { 03, 09, 06, 09, 03, 09, 06, 09, 09, 09, 09 };
            ushort[] HotSpotY = new ushort[11] { 09, 09, 09, 09, 09, 09, 06, 09, 09, 09, 09 };
            for (int i = 0; i < Symbol.Length; i++)
            {
                // Each hot spot goes through ZoomInt32, the same zoom setting used for the images,
                // and is then narrowed to ushort for MakeCursor.
                MyCursors[i] = Symbol[i].MakeCursor(0, (ushort)TDGlobalSetting.ZoomInt32(HotSpotX[i]), (ushort)TDGlobalSetting.ZoomInt32(HotSpotY[i]));
            }
            // The hidden cursor comes from a new 32 by 32 image rather than from the sheet. Its
            // hot spot is (0, 0), and its size does not go through the zoom.
            MyCursorHide = new TDDrawImage(32, 32, true).MakeCursor(255, 0, 0);
        }
    }

    /// <summary>
    /// 类 TDSymbolImages
    /// </summary>
    /// <JA></JA>
    /// <summary>
    /// 类 TDSymbolImages
    /// </summary>
    public class TDSymbolImages
    {
        /// <summary>
        /// 文件夹白色
        /// </summary>
        /// <JA></JA>
        /// <summary>
        /// 文件夹白色
        /// </summary>
        public const int FolderSmallIndex = 0;
        /// <summary>
        /// 文件打开蓝左
        /// </summary>
        /// <JA></JA>
        /// <summary>
        /// 文件打开蓝左
        /// </summary>
        public const int OpenFileLeftMediumIndex = 0;
        /// <summary>
        /// 停止红色白色
        /// </summary>
        /// <JA></JA>
        /// <summary>
        /// 停止红色白色
        /// </summary>
        public const int StopLargeIndex = 0;

        /// <summary>
        /// There is one strip per size, and each index constant counts within its own strip, which
        /// is why all three constants are 0 yet name different images.
        /// </summary>
        private static TDDrawImage[] MySmallImages;
        private static TDDrawImage[] MyMediumImages;
        private static TDDrawImage[] MyLargeImages;

        /// <summary>
        /// 文件夹白色
        /// </summary>
        /// <JA></JA>
        /// <summary>
        /// 文件夹白色
        /// </summary>
        public static TDDrawImage FolderSmall
        {
            get
            {
                // Like the cursor getters, this returns the shared image built once by the static
                // constructor.
                return MySmallImages[FolderSmallIndex];
            }
        }

        /// <summary>
        /// 文件打开蓝左
        /// </summary>
        /// <JA></JA>
        /// <summary>
        /// 文件打开蓝左
        /// </summary>
        public static TDDrawImage OpenFileLeftMedium
        {
            get
            {
                return MyMediumImages[OpenFileLeftMediumIndex];
            }
        }

        /// <summary>
        /// 停止红色白色
        /// </summary>
        /// <JA></JA>
        /// <summary>
        /// 停止红色白色
        /// </summary>
        public static TDDrawImage StopLarge
        {
            get
            {
                return MyLargeImages[StopLargeIndex];
            }
        }

        /// <summary>
        /// Each strip is loaded in three resolutions at its base cell size. The same unscaled base
        /// size goes to CreateImages, which scales it itself so the cut width matches the zoomed
        /// strip.
        /// </summary>
        static TDSymbolImages()
        {
            MySmallImages = CreateImages(TDGlobalSetting.ZoomImage(TDDrawUser.Properties.Resources.ImageSymbolSmallSmall, TDDrawUser.Properties.Resources.ImageSymbolSmallMiddle, TDDrawUser.Properties.Resources.ImageSymbolSmallLarge, 16, 16), 16);
            MyMediumImages = CreateImages(TDGlobalSetting.ZoomImage(TDDrawUser.Properties.Resources.ImageSymbolMediumSmall, TDDrawUser.Properties.Resources.ImageSymbolMediumMiddle, TDDrawUser.Properties.Resources.ImageSymbolMediumLarge, 20, 20), 20);
            MyLargeImages = CreateImages(TDGlobalSetting.ZoomImage(TDDrawUser.Properties.Resources.ImageSymbolLargeSmall, TDDrawUser.Properties.Resources.ImageSymbolLargeMiddle, TDDrawUser.Properties.Resources.ImageSymbolLargeLarge, 32, 32), 32);
        }

        /// <summary>
        /// 拆分列表图片为单个图片
        /// </summary>
        /// <param name="Image">列表图片</param>
        /// <param name="Size">宽度和高度</param>
        /// <JA></JA>
        /// <summary>
        /// 拆分列表图片为单个图片
        /// </summary>
        /// <param name="Image">列表图片</param>
        /// <param name="Size">宽度和高度</param>
        private static TDDrawImage[] CreateImages(TDDrawImage Image, int Size)
        {
            // This scaling must agree with the scaling applied to the strip, or each slice would
            // straddle two icons.
            Size = TDGlobalSetting.ZoomInt32(Size);
            TDDrawSurface Surface = new TDDrawSurface();
            // This is integer division, so leftover columns narrower than one cell are dropped.
            // For example, a strip 100 pixels wide with 32-pixel cells gives 3 images and ignores
            // the last 4 pixels. A strip narrower than one cell gives an empty array, and the
            // index-0 getters would then throw.
            int Count = Image.Width / Size;
            TDDrawImage[] Images = new TDDrawImage[Count];
            for (int i = 0; i < Count; i++)
            {
                // Each icon is its own Size by Size image, so callers can draw it without offsets
                // into the strip.
                Images[i] = new TDDrawImage(Size, Size);
                // The one surface is pointed at each new image before drawing, so every draw lands
                // only in that image.
                Surface.SetClip(Images[i]);
                // Copies the cell that starts at x = i * Size, y = 0 to (0, 0), so only the top
                // Size rows of the strip are read.
                Surface.DrawImage(0, 0, Size, Size, Image, i * Size, 0);
            }
            // The array length equals Count and holds one image per full cell, in left-to-right
            // order.
            return Images;
        }
    }
}
