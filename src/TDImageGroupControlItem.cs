/*
 * Holds the data model for a grouped image control, as plain property bags whose only logic is
 * derived visibility flags and constructor defaults. A TDImageGroupItem describes one group, with
 * layout sizes and tool sets for three view modes: column, list and thumbnail. Its ItemList holds
 * TDImageGroupRowItem rows, and each row carries a TextArray of text cells, an ImageArray of image
 * cells and an optional TDImageGroupPlayerItem. Column headers are TDImageGroupColumnItem entries,
 * and list and thumbnail tools are TDImageGroupToolItem buttons or sliders. Several constructors
 * set index fields to -1, which lies outside any valid array index.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using TDDraw;

namespace TDDrawUser
{
    /// <summary>
    /// TDImageGroupControl 容器组项目
    /// </summary>
    public class TDImageGroupItem
    {
        /// <summary>
        /// 是否显示列工具
        /// </summary>
        public bool IsColumnToolVisible
        {
            get 
            {
                // True only when the column tool array is non-null, has at least one entry, and
                // ExpandedTool is set. Null and empty arrays give the same result, so callers need
                // not check for null first. Example: three column items with ExpandedTool false
                // gives false.
                if (ColumnToolArray == null || ColumnToolArray.Length == 0 || ExpandedTool == false)
                    return false;
                return true; 
            }
        }
        /// <summary>
        /// 是否显示列表工具
        /// </summary>
        public bool IsListToolVisible
        {
            get
            {
                // Same rule as the column case, applied to ListToolArray. It differs from
                // HasListTool only by the ExpandedTool check.
                if (ListToolArray == null || ListToolArray.Length == 0 || ExpandedTool == false)
                    return false;
                return true;
            }
        }
        /// <summary>
        /// 是否显示缩略工具
        /// </summary>
        public bool IsThumbnailToolVisible
        {
            get
            {
                // Same rule applied to ThumbnailToolArray. It is false whenever ExpandedTool is
                // false, whatever the array holds.
                if (ThumbnailToolArray == null || ThumbnailToolArray.Length == 0 || ExpandedTool == false)
                    return false;
                return true;
            }
        }
        /// <summary>
        /// 是否存在项目
        /// </summary>
        public bool HasItem
        {
            get
            {
                // A null list and a list of zero rows both give false, so ItemList[0] can be read
                // only after this returns true.
                if (ItemList == null || ItemList.Count == 0)
                    return false;
                return true;
            }
        }
        /// <summary>
        /// 是否存在列工具
        /// </summary>
        public bool HasColumnTool
        {
            get
            {
                // Ignores ExpandedTool and reports only whether column tools exist. It can be true
                // while IsColumnToolVisible is false.
                if (ColumnToolArray == null || ColumnToolArray.Length == 0)
                    return false;
                return true;
            }
        }
        /// <summary>
        /// 是否存在列表工具
        /// </summary>
        public bool HasListTool
        {
            get
            {
                // Existence check only; pair it with ExpandedTool to get IsListToolVisible.
                if (ListToolArray == null || ListToolArray.Length == 0)
                    return false;
                return true;
            }
        }
        /// <summary>
        /// 是否存在缩略工具
        /// </summary>
        public bool HasThumbnailTool
        {
            get
            {
                // Existence check only; pair it with ExpandedTool to get IsThumbnailToolVisible.
                if (ThumbnailToolArray == null || ThumbnailToolArray.Length == 0)
                    return false;
                return true;
            }
        }
        /// <summary>
        /// 是否已经展开
        /// </summary>
        public bool Expanded
        {
            // Plain flag that no getter in this class reads; it is not tied to ExpandedTool.
            get;
            set;
        }
        /// <summary>
        /// 是否工具已经展开
        /// </summary>
        public bool ExpandedTool
        {
            // Gates all three Is...ToolVisible getters at once. Setting it false hides every tool
            // set regardless of array contents.
            get;
            set;
        }
        /// <summary>
        /// 是否显示列
        /// </summary>
        public bool UseColumn
        {
            // UseColumn, UseList and UseThumbnail are independent flags, and none is read by the
            // visibility getters. A tool set can therefore report visible while its mode flag is
            // false.
            get;
            set;
        }
        /// <summary>
        /// 是否显示列表
        /// </summary>
        public bool UseList
        {
            get;
            set;
        }
        /// <summary>
        /// 是否显示缩略
        /// </summary>
        public bool UseThumbnail
        {
            get;
            set;
        }
        /// <summary>
        /// 是否允许预览
        /// </summary>
        public bool UsePreview
        {
            get;
            set;
        }
        /// <summary>
        /// 是否允许打开
        /// </summary>
        public bool UseOpen
        {
            get;
            set;
        }
        /// <summary>
        /// 是否显示标题
        /// </summary>
        public bool UseTitle
        {
            get;
            set;
        }
        /// <summary>
        /// 标题
        /// </summary>
        public string Text
        {
            get;
            set;
        }
        /// <summary>
        /// 标题颜色
        /// </summary>
        public uint TextColor
        {
            // Stored as a uint, not as a System.Drawing.Color, and nothing here converts it.
            get;
            set;
        }
        /// <summary>
        /// 标题宽
        /// </summary>
        public int TextWidth
        {
            get;
            set;
        }
        /// <summary>
        /// 字体
        /// </summary>
        public TDDrawFont Font
        {
            get;
            set;
        }
        /// <summary>
        /// 容器组类型
        /// </summary>
        public TDImageGroupType Type
        {
            // Defaults to the enum's zero value, because the constructor does not set it.
            get;
            set;
        }
        /// <summary>
        /// 容器组宽
        /// </summary>
        public int GroupWidth
        {
            get;
            set;
        }
        /// <summary>
        /// 图片宽（分割后的宽）
        /// </summary>
        public int ImageWidth
        {
            // ImageWidth and ImageHeight describe one tile after the split, while
            // ThumbnailImageWidth and ThumbnailImageHeight hold the real element size. Keep the
            // two pairs apart when working out sizes.
            get;
            set;
        }
        /// <summary>
        /// 图片高（分割后的高）
        /// </summary>
        public int ImageHeight
        {
            get;
            set;
        }
        /// <summary>
        /// 项目宽
        /// </summary>
        public int Width
        {
            get;
            set;
        }
        /// <summary>
        /// 项目高 
        /// </summary>
        public int Height
        {
            get;
            set;
        }
        /// <summary>
        /// 项目列表
        /// </summary>
        public List<TDImageGroupRowItem> ItemList
        {
            // Starts null, since the constructor does not create a list. Use HasItem to cover both
            // null and empty.
            get;
            set;
        }
        /// <summary>
        /// 列工具宽
        /// </summary>
        public int ColumnToolWidth
        {
            get;
            set;
        }
        /// <summary>
        /// 列工具排序序号
        /// </summary>
        public int ColumnToolSortIndex
        {
            // Not set in the constructor, so it starts at 0. That is a valid index into
            // ColumnToolArray whenever the array is non-empty.
            get;
            set;
        }
        /// <summary>
        /// 列工具列阵列
        /// </summary>
        public TDImageGroupColumnItem[] ColumnToolArray
        {
            // Holds TDImageGroupColumnItem entries, unlike the list and thumbnail tool arrays,
            // which hold TDImageGroupToolItem.
            get;
            set; 
        }
        /// <summary>
        /// 列项目高
        /// </summary>
        public int ColumnItemHeight
        {
            get;
            set;
        }
        /// <summary>
        /// 缩略图片序号
        /// </summary>
        public int ThumbnailImageIndex
        {
            // ThumbnailImageIndex and ThumbnailTextIndex start at 0, not -1, because the
            // constructor resets only ListImageIndex.
            get;
            set;
        }
        /// <summary>
        /// 缩略字符索引
        /// </summary>
        public int ThumbnailTextIndex
        {
            get;
            set;
        }
        /// <summary>
        /// 缩略字符高
        /// </summary>
        public int ThumbnailTextHeight
        {
            get;
            set;
        }
        /// <summary>
        /// 缩略图宽（实际元素，非分割后的图片）
        /// </summary>
        public int ThumbnailImageWidth
        {
            get;
            set;
        }
        /// <summary>
        /// 缩略图高（实际高，非分割后的图片）
        /// </summary>
        public int ThumbnailImageHeight
        {
            get;
            set;
        }
        /// <summary>
        /// 缩略图X方向长度
        /// </summary>
        public int ThumbnailImageCountX
        {
            // Plain counts with no validation here; zero or negative values are stored as given.
            get;
            set;
        }
        /// <summary>
        /// 缩略图Y方向长度
        /// </summary>
        public int ThumbnailImageCountY
        {
            get;
            set;
        }
        /// <summary>
        /// 缩略工具项目宽
        /// </summary>
        public int ThumbnailToolWidth
        {
            get;
            set;
        }
        /// <summary>
        /// 缩略工具阵列
        /// </summary>
        public TDImageGroupToolItem[] ThumbnailToolArray
        {
            get;
            set;
        }
        /// <summary>
        /// 列表缩略图序号
        /// </summary>
        public int ListImageIndex
        {
            // The only index the constructor sets to -1, so an unassigned list image is
            // distinguishable from slot 0.
            get;
            set;
        }
        /// <summary>
        /// 列表字符串序号
        /// </summary>
        public int ListTextIndex
        {
            get;
            set;
        }
        /// <summary>
        /// 列表字符阵列长
        /// </summary>
        public int ListTextCount
        {
            get;
            set;
        }
        /// <summary>
        /// 列表字符阵列高
        /// </summary>
        public int ListTextHeight
        {
            get;
            set;
        }
        /// <summary>
        /// 缩略图阵列宽
        /// </summary>
        public int ListImageWidth
        {
            get;
            set;
        }
        /// <summary>
        /// 缩略图阵列高
        /// </summary>
        public int ListImageHeight
        {
            get;
            set;
        }
        /// <summary>
        /// 列表项目高
        /// </summary>
        public int ListItemHeight
        {
            get;
            set;
        }
        /// <summary>
        /// 列表项目宽
        /// </summary>
        public int ListItemWidth
        {
            get;
            set;
        }
        /// <summary>
        /// 列表工具宽
        /// </summary>
        public int ListToolWidth
        {
            get;
            set;
        }
        /// <summary>
        /// 列表工具阵列
        /// </summary>
        public TDImageGroupToolItem[] ListToolArray
        {
            get;
            set;
        }
        /// <summary>
        /// 构成容器组项目
        /// </summary>
        public TDImageGroupItem()
        {
            // Every other member keeps its default: ints are 0, bools false, and the list, the
            // tool arrays, Text and Font are null. This is why the Has and Is getters test for
            // null.
            ListImageIndex = -1;
        }
    }
    /// <summary>
    /// TDImageGroupControl 容器组列表工具项目
    /// </summary>
    public class TDImageGroupColumnItem
    {
        /// <summary>
        /// 是否可以改变大小
        /// </summary>
        public bool Sizeable
        {
            // Sizeable, Sortable, Unsort, Selectable and Clickable all start false, since the
            // constructor sets none of them.
            get;
            set;
        }
        /// <summary>
        /// 是否可以排序
        /// </summary>
        public bool Sortable
        {
            get;
            set;
        }
        /// <summary>
        /// 正在排序项目状态
        /// </summary>
        public bool Unsort
        {
            get;
            set;
        }
        /// <summary>
        /// 是否可以选中点击
        /// </summary>
        public bool Selectable
        {
            get;
            set;
        }
        /// <summary>
        /// 是否可点击
        /// </summary>
        public bool Clickable
        {
            get;
            set;
        }
        /// <summary>
        /// 字符颜色
        /// </summary>
        public uint TextColor
        {
            get;
            set;
        }
        /// <summary>
        /// 字符串
        /// </summary>
        public string Text
        {
            get;
            set;
        }
        /// <summary>
        /// 字符格式
        /// </summary>
        public TDDrawFont Font
        {
            get;
            set;
        }
        /// <summary>
        /// 项目图片strip序号
        /// </summary>
        public int ItemImageStripIndex
        {
            // ItemImageStripIndex picks the strip, and ItemImageIndex picks a tile within it. Both
            // start at -1.
            get;
            set;
        }
        /// <summary>
        /// 项目图片Strip分割序号
        /// </summary>
        public int ItemImageIndex
        {
            get;
            set;
        }
        /// <summary>
        /// 项目图片Strip分割后的坐标
        /// </summary>
        public Point ItemImageLocation
        {
            get;
            set;
        }
        /// <summary>
        /// 项目字符串存储序号
        /// </summary>
        public int ItemTextIndex
        {
            get;
            set;
        }
        /// <summary>
        /// 列表宽最大值
        /// </summary>
        public int MaxWidth
        {
            // MaxWidth, MinWidth and Width are independent. Nothing here clamps Width to the range
            // or rejects MinWidth greater than MaxWidth.
            get;
            set;
        }
        /// <summary>
        /// 列表宽最小值
        /// </summary>
        public int MinWidth
        {
            get;
            set;
        }
        /// <summary>
        /// 列表宽
        /// </summary>
        public int Width
        {
            get;
            set;
        }
        /// <summary>
        /// 构成列工具项目
        /// </summary>
        public TDImageGroupColumnItem()
        {
            // The three indices start at -1, outside any valid array index. ItemImageLocation is
            // left at Point.Empty, which is (0,0).
            ItemImageIndex = -1;
            ItemImageStripIndex = -1;
            ItemTextIndex = -1;
        }
    }
    /// <summary>
    /// TDImageGroupControl 容器组工具项目
    /// </summary>
    public class TDImageGroupToolItem
    {
        /// <summary>
        /// 是否有效
        /// </summary>
        public bool Enabled
        {
            // False after the parameterless constructor, but every parameterised constructor sets
            // it true.
            get;
            set;
        }
        /// <summary>
        /// 是否按下
        /// </summary>
        public bool Select
        {
            // Starts false in every constructor.
            get;
            set;
        }
        /// <summary>
        /// 标题颜色
        /// </summary>
        public uint TextColor
        {
            get;
            set;
        }
        /// <summary>
        /// 标题
        /// </summary>
        public string Text
        {
            get;
            set;
        }
        /// <summary>
        /// 标题宽
        /// </summary>
        public int TextWidth
        {
            get;
            set;
        }
        /// <summary>
        /// 图片序号
        /// </summary>
        public int ImageIndex
        {
            get;
            set;
        }
        /// <summary>
        /// 字体
        /// </summary>
        public TDDrawFont Font
        {
            get;
            set;
        }
        /// <summary>
        /// 工具类型
        /// </summary>
        public TDImageGroupToolType Type
        {
            get;
            set;
        }
        /// <summary>
        /// 工具动作
        /// </summary>
        public TDImageGroupToolAction Action
        {
            get;
            set;
        }
        /// <summary>
        /// 项目宽
        /// </summary>
        public int Width
        {
            get;
            set;
        }
        /// <summary>
        /// 数据
        /// </summary>
        public int Value
        {
            // Value, MinValue and MaxValue are set only by the slider constructors, and nothing
            // clamps them. Value 150 with range 0 to 100 is stored as is.
            get;
            set;
        }
        /// <summary>
        /// 数据最小值
        /// </summary>
        public int MinValue
        {
            get;
            set;
        }
        /// <summary>
        /// 数据最大值
        /// </summary>
        public int MaxValue
        {
            get;
            set;
        }
        /// <summary>
        /// 提示字符串
        /// </summary>
        public string TipText
        {
            get;
            set;
        }
      
        /// <summary>
        /// 构成工具项目
        /// </summary>
        public TDImageGroupToolItem()
        {
        }
        /// <summary>
        /// Button without an image. ImageIndex is -1, while Value, MinValue, MaxValue and TextWidth
        /// stay 0, and Text and Font stay null.
        /// </summary>
        public TDImageGroupToolItem(TDImageGroupToolAction Action, string TipText, int Width)
        {
            Type = TDImageGroupToolType.Button;
            Enabled = true;
            this.Action = Action;
            ImageIndex = -1;
            this.TipText = TipText;
            this.Width = Width;
        }
        /// <summary>
        /// Button with an explicit image index, which is stored without a range check.
        /// </summary>
        public TDImageGroupToolItem(TDImageGroupToolAction Action, int ImageIndex, string TipText, int Width)
        {
            Type = TDImageGroupToolType.Button;
            Enabled = true;
            this.Action = Action;
            this.ImageIndex = ImageIndex;
            this.TipText = TipText;
            this.Width = Width;
        }
        /// <summary>
        /// Slider without image or tip. TipText stays null and ImageIndex stays 0, unlike the
        /// image-less button constructor, which sets -1.
        /// </summary>
        public TDImageGroupToolItem(TDImageGroupToolAction Action, int Value, int MinValue, int MaxValue, int Width)
        {
            Type = TDImageGroupToolType.Slider;
            Enabled = true;
            this.Action = Action;
            this.Value = Value;
            this.MinValue = MinValue;
            this.MaxValue = MaxValue;
            this.Width = Width;
        }
        /// <summary>
        /// Slider with every field given. Fields are set in a different order than in the other
        /// constructors; this has no effect, because the setters are auto-properties.
        /// </summary>
        public TDImageGroupToolItem(TDImageGroupToolAction Action, int ImageIndex, int TextWidth, int Value, int MinValue, int MaxValue, string TipText, int Width)
        {
            Type = TDImageGroupToolType.Slider;
            Enabled = true;
            this.ImageIndex = ImageIndex;
            this.Action = Action;
            this.TextWidth = TextWidth;
            this.Value = Value;
            this.MinValue = MinValue;
            this.MaxValue = MaxValue;
            this.TipText = TipText;
            this.Width = Width;
        }
    }
    /// <summary>
    /// TDImageGroupControl 容器组字符串项目
    /// </summary>
    public class TDImageGroupTextItem
    {
        /// <summary>
        /// 是否可以编辑
        /// </summary>
        public bool Editable
        {
            // Starts false after the parameterless constructor; each other constructor takes it as
            // its first argument.
            get;
            set;
        }
        /// <summary>
        /// 字符串
        /// </summary>
        public string Text
        {
            get;
            set;
        }
        /// <summary>
        /// 字符格式
        /// </summary>
        public TDDrawFont Font
        {
            get;
            set;
        }
        /// <summary>
        /// 文字对齐方式
        /// </summary>
        public TDTextAlignment Alignment
        {
            get;
            set;
        }
        /// <summary>
        /// 字符颜色
        /// </summary>
        public uint Color
        {
            // Stored as a uint; it stays 0 unless a constructor taking Color is used.
            get;
            set;
        }
        /// <summary>
        /// 宽度
        /// </summary>
        public int Width
        {
            // No constructor sets this, so it starts at 0.
            get;
            set;
        }
        /// <summary>
        /// 构成字符串项目
        /// </summary>
        public TDImageGroupTextItem()
        {
        }
        /// <summary>
        /// Alignment and Color keep their zero values, Font stays null, and Width stays 0.
        /// </summary>
        public TDImageGroupTextItem(bool Editable,string Text)
        {
            this.Editable = Editable;
            this.Text = Text;
        }
        public TDImageGroupTextItem(bool Editable, string Text, uint Color)
        {
            this.Editable = Editable;
            this.Text = Text;
            this.Color = Color;
        }
        public TDImageGroupTextItem(bool Editable, string Text, TDTextAlignment Alignment)
        {
            this.Editable = Editable;
            this.Text = Text;
            this.Alignment = Alignment;
        }
        /// <summary>
        /// The only text constructor that sets both Alignment and Color.
        /// </summary>
        public TDImageGroupTextItem(bool Editable, string Text, TDTextAlignment Alignment, uint Color)
        {
            this.Editable = Editable;
            this.Text = Text;
            this.Alignment = Alignment;
            this.Color = Color;
        }
    }
    /// <summary>
    /// TDImageGroupControl 容器组图片项目
    /// </summary>
    public class TDImageGroupImageItem
    {
        /// <summary>
        /// 是否使用阴影
        /// </summary>
        public bool UseShadow
        {
            // UseShadow and UseBorder are set true only by the two constructors taking no Mode,
            // those taking Image alone or Image with a Rectangle. All other constructors leave
            // both false.
            get;
            set;
        }
        /// <summary>
        /// 是否使用边框
        /// </summary>
        public bool UseBorder
        {
            get;
            set;
        }
        /// <summary>
        /// 是否进行缩放显示
        /// </summary>
        public bool UseZoom
        {
            get;
            set;
        }
        /// <summary>
        /// 图片合成模式
        /// </summary>
        public TDDrawMode Mode
        {
            get;
            set;
        }
        /// <summary>
        /// 图片strip
        /// </summary>
        public TDDrawImage Image
        {
            get;
            set;
        }
        /// <summary>
        /// 图片分割后的序号
        /// </summary>
        public int ImageIndex
        {
            // Every parameterised constructor sets -1 here, except the two that take an
            // ImageIndex. The parameterless constructor leaves it at 0.
            get;
            set;
        }
        /// <summary>
        /// 图片x坐标
        /// </summary>
        public int PosX
        {
            get;
            set;
        }
        /// <summary>
        /// 图片y坐标
        /// </summary>
        public int PosY
        {
            get;
            set;
        }
        /// <summary>
        /// 图片宽
        /// </summary>
        public int Width
        {
            get;
            set;
        }
        /// <summary>
        /// 图片高
        /// </summary>
        public int Height
        {
            get;
            set;
        }
        /// <summary>
        /// 构成图片项目
        /// </summary>
        public TDImageGroupImageItem()
        {
        }
        /// <summary>
        /// Size is read from Image.Width and Image.Height once, at construction, and position stays
        /// (0,0). Mode keeps its default value.
        /// </summary>
        public TDImageGroupImageItem(bool UseZoom, TDDrawImage Image)
        {
            this.UseZoom = UseZoom;
            this.UseBorder = true;
            this.UseShadow = true;
            this.Image = Image;
            ImageIndex = -1;
            Width = Image.Width;
            Height = Image.Height;
        }
        /// <summary>
        /// Position and size come from the rectangle, and the image's own size is not read.
        /// Example: Rect (10,20,64,48) gives PosX 10, PosY 20, Width 64, Height 48.
        /// </summary>
        public TDImageGroupImageItem(bool UseZoom, TDDrawImage Image, Rectangle Rect)
        {
            this.UseZoom = UseZoom;
            this.UseBorder = true;
            this.UseShadow = true;
            this.Image = Image;
            ImageIndex = -1;
            PosX = Rect.X;
            PosY = Rect.Y;
            Width = Rect.Width;
            Height = Rect.Height;
        }
        /// <summary>
        /// Caller gives the size, and unlike the two constructors above, UseBorder and UseShadow
        /// stay false.
        /// </summary>
        public TDImageGroupImageItem(bool UseZoom, TDDrawImage Image, int Width, int Height)
        {
            this.UseZoom = UseZoom;
            this.Image = Image;
            ImageIndex = -1;
            this.Width = Width;
            this.Height = Height;
        }
        public TDImageGroupImageItem(bool UseZoom,TDDrawImage Image, int PosX, int PosY, int Width, int Height)
        {
            this.UseZoom = UseZoom;
            this.Image = Image;
            ImageIndex = -1;
            this.PosX = PosX;
            this.PosY = PosY;
            this.Width = Width;
            this.Height = Height;
        }
        /// <summary>
        /// Sets Mode, but Width, Height, PosX and PosY all stay 0.
        /// </summary>
        public TDImageGroupImageItem(bool UseZoom, TDDrawMode ImageMode, TDDrawImage Image)
        {
            this.UseZoom = UseZoom;
            Mode = ImageMode;
            this.Image = Image;
            ImageIndex = -1;
        }
        public TDImageGroupImageItem(bool UseZoom, TDDrawMode ImageMode, TDDrawImage Image, Rectangle Rect)
        {
            this.UseZoom = UseZoom;
            Mode = ImageMode;
            this.Image = Image;
            ImageIndex = -1;
            PosX = Rect.X;
            PosY = Rect.Y;
            Width = Rect.Width;
            Height = Rect.Height;
        }

        /// <summary>
        /// Keeps the caller's ImageIndex; position and size all stay 0.
        /// </summary>
        public TDImageGroupImageItem(bool UseZoom, TDDrawMode ImageMode, TDDrawImage Image, int ImageIndex)
        {
            this.UseZoom = UseZoom;
            Mode = ImageMode;
            this.Image = Image;
            this.ImageIndex = ImageIndex;
        }
        /// <summary>
        /// Size is taken from the whole image, and ImageIndex is -1.
        /// </summary>
        public TDImageGroupImageItem(bool UseZoom, TDDrawMode ImageMode, TDDrawImage Image, int PosX, int PosY)
        {
            this.UseZoom = UseZoom;
            Mode = ImageMode;
            this.Image = Image;
            ImageIndex = -1;
            this.PosX = PosX;
            this.PosY = PosY;
            Width = Image.Width;
            Height = Image.Height;
        }
        /// <summary>
        /// Keeps the caller's ImageIndex, but Width and Height come from Image.Width and
        /// Image.Height rather than from any single tile.
        /// </summary>
        public TDImageGroupImageItem(bool UseZoom, TDDrawMode ImageMode, TDDrawImage Image, int ImageIndex, int PosX, int PosY)
        {
            this.UseZoom = UseZoom;
            Mode = ImageMode;
            this.Image = Image;
            this.ImageIndex = ImageIndex;
            this.PosX = PosX;
            this.PosY = PosY; 
            Width = Image.Width;
            Height = Image.Height;
        }
        /// <summary>
        /// Every placement value is given explicitly, and ImageIndex is -1.
        /// </summary>
        public TDImageGroupImageItem(bool UseZoom, TDDrawMode ImageMode, TDDrawImage Image, int PosX, int PosY, int Width, int Height)
        {
            this.UseZoom = UseZoom;
            Mode = ImageMode;
            this.Image = Image;
            ImageIndex = -1;
            this.PosX = PosX;
            this.PosY = PosY;
            this.Width = Width;
            this.Height = Height;
        }
    }
    /// <summary>
    /// TDImageGroupControl 容器组项目：每一行数据
    /// </summary>
    public class TDImageGroupRowItem
    {
        /// <summary>
        /// 是否选中
        /// </summary>
        public bool Selected
            { get; set; }
        /// <summary>
        /// 播放控制项目
        /// </summary>
        public TDImageGroupPlayerItem PlayerItem
        { get; set; }
        /// <summary>
        /// 字符阵列
        /// </summary>
        public TDImageGroupTextItem[] TextArray
        { get; set; }
        /// <summary>
        /// 图片阵列
        /// </summary>
        public TDImageGroupImageItem[] ImageArray
        { get; set; }
        /// <summary>
        /// 构成容器组项目
        /// </summary>
        public TDImageGroupRowItem()
        {
        }
    }
    /// <summary>
    /// TDImageGroupControl 容器组项目：播放控制
    /// </summary>
    public class TDImageGroupPlayerItem
    {
        /// <summary>
        /// 图片
        /// </summary>
        public TDDrawImage Image
        { get; set; }
        /// <summary>
        /// 图片X分块数
        /// </summary>
        public int ImageCountX
        { get; set; }
        /// <summary>
        /// 图片Y分块数
        /// </summary>
        public int ImageCountY
        { get; set; }
        /// <summary>
        /// 各分块的播放位置，-1 表示未设置
        /// </summary>
        public long[] PositionArray
        { get; set; }
        /// <summary>
        /// 构成容器组项目
        /// </summary>
        public TDImageGroupPlayerItem(TDDrawImage Image, int ImageCountX, int ImageCountY)
        {
            // Stores the image and tile counts as given; nothing checks that they match the
            // image's size.
            this.Image = Image;
            this.ImageCountX = ImageCountX;
            this.ImageCountY = ImageCountY;
            // One slot per tile. Example: 4 by 3 tiles gives 12 positions. A zero count gives an
            // empty array, and a negative product makes the array creation throw.
            PositionArray = new long[ImageCountX * ImageCountY];
            // A new long array starts at 0, which could be a real position, so each slot is set to
            // -1 to mark it as not yet set.
            for (int i = 0; i < PositionArray.Length; i++)
                PositionArray[i] = -1;
        }
    }
}
