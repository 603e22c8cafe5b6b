using System.Drawing;

namespace TDDrawUser
{
    /// <summary>
    /// 结构 TDField
    /// </summary>
    /// <JA></JA>
    /// <summary>
    /// 结构 TDField
    /// </summary>
    public struct TDField
    {
        /// <summary>
        /// 是否可见
        /// </summary>
        public bool Visible;
        /// <summary>
        /// 是否可用
        /// </summary>
        public bool Enabled;
        /// <summary>
        /// 是否被选择
        /// <para>true 被选择，false 没有</para>
        /// </summary>
        public bool Select;
        /// <summary>
        /// 显示区域位置
        /// <para>X 坐标</para>
        /// </summary>
        public int PosX;
        /// <summary>
        /// 显示区域位置
        /// <para>Y 坐标</para>
        /// </summary>
        public int PosY;
        /// <summary>
        /// 显示区域宽度
        /// <para>不包含边界的宽度</para>
        /// </summary>
        public int Width;
        /// <summary>
        /// 显示区域高度
        /// <para>不包含边界的高度</para>
        /// </summary>
        public int Height;
        /// <summary>
        /// 标识
        /// </summary>
        public int ID;
        /// <summary>
        /// 符号标识
        /// </summary>
        public int Symbol;
        /// <summary>
        /// 语言代码
        /// </summary>
        public int Language;

        /// <summary>
        /// 显示区域
        /// </summary>
        /// <JA></JA>
        /// <summary>
        /// 显示区域
        /// </summary>
        public Rectangle Rect
        {
            get
            {
                // Width and Height are the area without the border, as stored in the fields.
                return new Rectangle(PosX, PosY, Width, Height);
            }
            set
            {
                PosX = value.X;
                PosY = value.Y;
                Width = value.Width;
                Height = value.Height;
            }
        }

        /// <summary>
        /// 显示区域尺寸
        /// </summary>
        /// <JA></JA>
        /// <summary>
        /// 显示区域尺寸
        /// </summary>
        public Size Size
        {
            get
            {
                return new Size(Width, Height);
            }
            set
            {
                Width = value.Width;
                Height = value.Height;
            }
        }

        /// <summary>
        /// 获取显示区域右坐标
        /// </summary>
        /// <JA></JA>
        /// <summary>
        /// 获取显示区域右坐标
        /// </summary>
        public int Right
        {
            get
            {
                return PosX + Width;
            }
            set
            {
                // Setting Right moves the field and keeps its width; e.g. Width 50 and Right 200
                // gives PosX 150.
                PosX = value - Width;
            }
        }

        /// <summary>
        /// 获取显示区域下坐标
        /// </summary>
        /// <JA></JA>
        /// <summary>
        /// 获取显示区域下坐标
        /// </summary>
        public int Bottom
        {
            get
            {
                return PosY + Height;
            }
            set
            {
                // Setting Bottom moves the field and keeps its height, like Right.
                PosY = value - Height;
            }
        }

        /// <summary>
        /// 初始化对象
        /// </summary>
        /// <param name="Visible">是否可见</param>
        /// <param name="Enabled">是否可用</param>
        /// <param name="Select">是否被选择</param>
        /// <param name="ID">标识</param>
        /// <param name="PosX">显示区域位置:X 坐标</param>
        /// <param name="PosY">显示区域位置:Y 坐标</param>
        /// <param name="Width">显示区域宽度</param>
        /// <param name="Height">显示区域高度</param>
        /// <JA></JA>
        /// <summary>
        /// 初始化对象
        /// </summary>
        /// <param name="Visible">是否可见</param>
        /// <param name="Enabled">是否可用</param>
        /// <param name="Select">是否被选择</param>
        /// <param name="ID">标识</param>
        /// <param name="PosX">显示区域位置:X 坐标</param>
        /// <param name="PosY">显示区域位置:Y 坐标</param>
        /// <param name="Width">显示区域宽度</param>
        /// <param name="Height">显示区域高度</param>
        public TDField(bool Visible, bool Enabled, bool Select, int ID, int PosX, int PosY, int Width, int Height)
        {
            this.Visible = Visible;
            this.Enabled = Enabled;
            this.Select = Select;
            this.ID = ID;
            this.PosX = PosX;
            this.PosY = PosY;
            this.Width = Width;
            this.Height = Height;
            // Symbol and Language are 0 when not given, because a struct constructor has to set
            // every field.
            Symbol = 0;
            Language = 0;
        }

        /// <summary>
        /// 初始化对象
        /// </summary>
        /// <param name="Visible">是否可见</param>
        /// <param name="Enabled">是否可用</param>
        /// <param name="Select">是否被选择</param>
        /// <param name="ID">标识</param>
        /// <param name="PosX">显示区域位置:X 坐标</param>
        /// <param name="PosY">显示区域位置:Y 坐标</param>
        /// <param name="Width">显示区域宽度</param>
        /// <param name="Height">显示区域高度</param>
        /// <param name="Symbol">符号标识</param>
        /// <JA></JA>
        /// <summary>
        /// 初始化对象
        /// </summary>
        /// <param name="Visible">是否可见</param>
        /// <param name="Enabled">是否可用</param>
        /// <param name="Select">是否被选择</param>
        /// <param name="ID">标识</param>
        /// <param name="PosX">显示区域位置:X 坐标</param>
        /// <param name="PosY">显示区域位置:Y 坐标</param>
        /// <param name="Width">显示区域宽度</param>
        /// <param name="Height">显示区域高度</param>
        /// <param name="Symbol">符号标识</param>
        public TDField(bool Visible, bool Enabled, bool Select, int ID, int PosX, int PosY, int Width, int Height, int Symbol)
        {
            this.Visible = Visible;
            this.Enabled = Enabled;
            this.Select = Select;
            this.ID = ID;
            this.PosX = PosX;
            this.PosY = PosY;
            this.Width = Width;
            this.Height = Height;
            this.Symbol = Symbol;
            Language = 0;
        }

        /// <summary>
        /// 初始化对象
        /// </summary>
        /// <param name="Visible">是否可见</param>
        /// <param name="Enabled">是否可用</param>
        /// <param name="Select">是否被选择</param>
        /// <param name="ID">标识</param>
        /// <param name="PosX">显示区域位置:X 坐标</param>
        /// <param name="PosY">显示区域位置:Y 坐标</param>
        /// <param name="Width">显示区域宽度</param>
        /// <param name="Height">显示区域高度</param>
        /// <param name="Symbol">符号标识</param>
        /// <param name="Language">语言代码</param>
        /// <JA></JA>
        /// <summary>
        /// 初始化对象
        /// </summary>
        /// <param name="Visible">是否可见</param>
        /// <param name="Enabled">是否可用</param>
        /// <param name="Select">是否被选择</param>
        /// <param name="ID">标识</param>
        /// <param name="PosX">显示区域位置:X 坐标</param>
        /// <param name="PosY">显示区域位置:Y 坐标</param>
        /// <param name="Width">显示区域宽度</param>
        /// <param name="Height">显示区域高度</param>
        /// <param name="Symbol">符号标识</param>
        /// <param name="Language">语言代码</param>
        public TDField(bool Visible, bool Enabled, bool Select, int ID, int PosX, int PosY, int Width, int Height, int Symbol, int Language)
        {
            this.Visible = Visible;
            this.Enabled = Enabled;
            this.Select = Select;
            this.ID = ID;
            this.PosX = PosX;
            this.PosY = PosY;
            this.Width = Width;
            this.Height = Height;
            this.Symbol = Symbol;
            this.Language = Language;
        }

        /// <summary>
        /// 转换为字符串
        /// </summary>
        /// <JA></JA>
        /// <summary>
        /// 转换为字符串
        /// </summary>
        public override string ToString()
        {
            // Only position and size are written out, e.g. "10, 20, 50, 30"; flags and ids are
            // left out.
            return PosX + ", " + PosY + ", " + Width + ", " + Height;
        }
    }
}
