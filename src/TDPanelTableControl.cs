using System;
using System.Collections.Generic;
using System.Drawing;
using System.Resources;
using System.Windows.Forms;
using System.Text.RegularExpressions;
using TDDraw;

namespace TDDrawUser
{
    //═══════════════════════════════════════════════════════════════════
    // 控件
    //═══════════════════════════════════════════════════════════════════
    public class TDPanelTableControl : TDDrawControl
    {
        //---------------------------------------------------------------
        // 成员变量
        //---------------------------------------------------------------

        private uint MyBackColor;                            // 背景颜色
        /// <summary>
        /// MyMinimumSize, MyMaximumSize and MyDisplaySize are written only by MainEnd, from the
        /// root layout item's measurements, and each is clamped by ConvertToInt32. Until MainEnd
        /// runs they keep Size's default of 0 x 0, so a caller that reads them earlier sees zeros
        /// rather than real bounds.
        /// </summary>
        private Size MyMinimumSize;                          // 最小大小
        private Size MyMaximumSize;                          // 最大大小
        private Size MyDisplaySize;                          // 显示大小
        /// <summary>
        /// Each control array is allocated by its Install* method with a fixed Count and filled
        /// slot by slot by the matching Create* method. The Add*, Get* and Set* methods index
        /// straight into the array. A slot that was never created therefore gives a
        /// NullReferenceException, and an Index outside 0..Count-1 throws IndexOutOfRangeException.
        /// </summary>
        private TDGroupControl[] MyGroupArray;               // 分组控件数组
        private TDLabelControl[] MyLabelArray;               // 标签控件数组
        private TDValueControl[] MyValueArray;               // 数值控件数组
        private TDSliderBarControl[] MySliderArray;          // 滑块条控件数组
        private TDButtonControl[] MyButtonArray;             // 按钮控件数组
        private TDImageControl[] MyImageArray;               // 图像控件数组
        private TDCheckedControl[] MyCheckedArray;           // 选择控件数组
        private TDColumnControl[] MyColumnArray;             // 列表控件数组
        private TDProgressBarControl[] MyProgressArray;      // 进度条控件数组
        /// <summary>
        /// RunThreads and CloseThreads accept both a null array and empty slots. RunThread and
        /// CloseThread address a single index and have no such check.
        /// </summary>
        private TDPanelTableThread[] MyThreadArray;          // 线程数组
        /// <summary>
        /// Each timer stores its own slot index in Tag, which lets the shared Timer_Tick handler
        /// tell which timer fired.
        /// </summary>
        private Timer[] MyTimerArray;                        // 定时器数组
        /// <summary>
        /// MyItem is the layout container that Add* calls currently fill. After MainEnd it holds
        /// the root, which OnResize lays out. It stays null until the first Begin call, and
        /// OnResize does nothing while it is null.
        /// </summary>
        private TDPanelTableItem MyItem;                        // 控件表格
        /// <summary>
        /// MyItemList is the stack of parent containers. GroupBegin, LineBegin and BlockBegin push
        /// onto it, and the matching End calls pop from it. Its last entry is always the direct
        /// parent of MyItem, and it is empty while MyItem is the outermost container.
        /// </summary>
        private List<TDPanelTableItem> MyItemList;              // 暂存列表
        /// <summary>
        /// Every Create or Set method whose LanguageIndex or TipLanguageIndex is not -1 looks up
        /// this array. It must therefore be assigned, and be long enough, before those calls run.
        /// </summary>
        private String[] MyLanguage;                    // 多国语言文字数组
        /// <summary>
        /// Icon buttons, icon images and column controls created with UseImageStrip all share this
        /// image. Each takes the value current at its creation time, so InstallImageStrip must run
        /// before any of those Create calls.
        /// </summary>
        private TDDrawImage MySymbolImage;              // 图标图片
        private Size MySymbolSize;                      // 图标大小
        /// <summary>
        /// Padding is a struct, so both paddings are copied into groups and layout items when those
        /// are created. Setting GroupMargin or GroupPadding later leaves groups and items that
        /// already exist unchanged.
        /// </summary>
        private Padding MyGroupMargin;                  // 分组边距
        private Padding MyGroupPadding;                 // 分组补白
        /// <summary>
        /// The four spacings are stored after passing through TDGlobalSetting: ZoomInt32 in the
        /// constructor and ZoomInt32Min in the setters. The Add* and LineBegin methods use them
        /// without any further conversion.
        /// </summary>
        private Int32 MyLineTop;                               // 行顶距離
        private Int32 MyControlLeft;                           // 控件左距離
        private Int32 MyLableTextBorder;                       // 标签文本边距
        private Int32 MyButtonTextBorder;                      // 按钮文本边距

        //---------------------------------------------------------------
        // 属性
        //---------------------------------------------------------------

        // 可用性
        public Boolean Enabled
        {
            set
            {
                // The setter only stores the flag in the base-class field. It does not request a
                // repaint and does not change the enabled state of any control in the arrays.
                MyEnabled = value;
            }
            get
            {
                return MyEnabled;
            }
        }

        // 背景颜色
        public UInt32 BackColor
        {
            set
            {
                // OnPaint reads this value every time it fills the background, so a change appears
                // on the next paint. The colour is not passed to the child controls.
                MyBackColor = value;
            }
            get
            {
                return MyBackColor;
            }
        }

        // 控件左距離
        public Int32 ControlLeft
        {
            set
            {
                // The getter returns the result of TDGlobalSetting.ZoomInt32Min, not the raw value
                // given here. Reading the property and assigning the result back therefore runs
                // the conversion a second time. The value is taken at call time by every Add*
                // method whose UseControlLeft flag is true.
                MyControlLeft = TDGlobalSetting.ZoomInt32Min(value);
            }
            get
            {
                return MyControlLeft;
            }
        }

        // 行顶距離
        public Int32 LineTop
        {
            set
            {
                // This becomes the top padding of any Add* or LineBegin call whose UseLineTop flag
                // is true. It is read at the moment of that call, so items added earlier keep the
                // old spacing.
                MyLineTop = TDGlobalSetting.ZoomInt32Min(value);
            }
            get
            {
                return MyLineTop;
            }
        }

        // 标签文本边距
        public Int32 LableTextBorder
        {
            set
            {
                // Only the CreateLabel overload with UseTextBorder set applies this value, as both
                // TextLeft and TextRight. Labels created before a change keep their old margins.
                MyLableTextBorder = TDGlobalSetting.ZoomInt32Min(value);
            }
            get
            {
                return MyLableTextBorder;
            }
        }

        // 按钮文本边距
        public Int32 ButtonTextBorder
        {
            set
            {
                // CreateButtonText passes this value to the TDButtonControl constructor. It must
                // therefore be set before the text buttons are created; later changes do not reach
                // buttons that already exist.
                MyButtonTextBorder = TDGlobalSetting.ZoomInt32Min(value);
            }
            get
            {
                return MyButtonTextBorder;
            }
        }

        // 最小大小
        public Size MinimumSize
        {
            get
            {
                // This is meaningful only after MainEnd has run; before that it is 0 x 0.
                return MyMinimumSize;
            }
        }

        // 最大大小
        public Size MaximumSize
        {
            get
            {
                // A root maximum at or beyond the clamp limit reads back as Int32.MaxValue - 1000,
                // which is 2,147,482,647. An unbounded item therefore shows that figure here
                // instead of Int32.MaxValue.
                return MyMaximumSize;
            }
        }

        // 显示大小
        public Size DisplaySize
        {
            get
            {
                // Copied from the root item's Width and Height at MainEnd. OnResize does not
                // refresh it.
                return MyDisplaySize;
            }
        }

        // 图标大小
        public Size SymbolSize
        {
            set
            {
                // Icon buttons and icon images use this as the size of one symbol, and
                // CreateColumn uses it for ImageStripRect. InstallImageStrip overwrites whatever
                // was set here.
                MySymbolSize = value;
            }
            get
            {
                return MySymbolSize;
            }
        }

        // 分组边距
        public Padding GroupMargin
        {
            set
            {
                MyGroupMargin = value;
            }
            get
            {
                return MyGroupMargin;
            }
        }

        // 分组补白
        public Padding GroupPadding
        {
            set
            {
                // CreateGroup and GroupBegin read this value at call time, so set it before either
                // is called. Groups created earlier keep the copy they already took.
                MyGroupPadding = value;
            }
            get
            {
                return MyGroupPadding;
            }
        }

        // 图标图片
        public TDDrawImage SymbolImage
        {
            set
            {
                MySymbolImage = value;
            }
            get
            {
                return MySymbolImage;
            }
        }

        // 分组控件数组
        public TDGroupControl[] GroupArray
        {
            set
            {
                // A setter replaces the whole array reference. Controls that were already handed
                // to layout items stay in those items whatever array is assigned afterwards.
                MyGroupArray = value;
            }
            get
            {
                return MyGroupArray;
            }
        }

        // 标签控件数组
        public TDLabelControl[] LabelArray
        {
            set
            {
                MyLabelArray = value;
            }
            get
            {
                return MyLabelArray;
            }
        }

        // 数值控件数组
        public TDValueControl[] ValueArray
        {
            set
            {
                MyValueArray = value;
            }
            get
            {
                return MyValueArray;
            }
        }

        // 滑块条控件数组
        public TDSliderBarControl[] SliderArray
        {
            set
            {
                MySliderArray = value;
            }
            get
            {
                return MySliderArray;
            }
        }

        // 按钮控件数组
        public TDButtonControl[] ButtonArray
        {
            set
            {
                MyButtonArray = value;
            }
            get
            {
                return MyButtonArray;
            }
        }

        // 图像控件数组
        public TDImageControl[] ImageArray
        {
            set
            {
                MyImageArray = value;
            }
            get
            {
                return MyImageArray;
            }
        }

        // 选择控件数组
        public TDCheckedControl[] CheckedArray
        {
            set
            {
                MyCheckedArray = value;
            }
            get
            {
                return MyCheckedArray;
            }
        }

        // 列表控件数组
        public TDColumnControl[] ColumnArray
        {
            set
            {
                MyColumnArray = value;
            }
            get
            {
                return MyColumnArray;
            }
        }

        // 进度条控件数组
        public TDProgressBarControl[] ProgressArray
        {
            set
            {
                MyProgressArray = value;
            }
            get
            {
                return MyProgressArray;
            }
        }

        // 线程数组
        public TDPanelTableThread[] ThreadArray
        {
            set
            {
                MyThreadArray = value;
            }
            get
            {
                return MyThreadArray;
            }
        }

        // 定时器数组
        public Timer[] TimerArray
        {
            set
            {
                MyTimerArray = value;
            }
            get
            {
                return MyTimerArray;
            }
        }

        // 多国语言文字数组
        public String[] Language
        {
            set
            {
                // Assign this before any Create or SetLabelText call that passes a language index
                // other than -1. Otherwise the lookup hits a null array or an index out of range.
                MyLanguage = value;
            }
            get
            {
                return MyLanguage;
            }
        }

        // 设备
        public TDDrawDevice Device
        {
            get
            {
                // This is the same base-class device that OnMouseMove uses to set the cursor.
                return MyDevice;
            }
        }

        //---------------------------------------------------------------
        // 构造
        //---------------------------------------------------------------

        // 构造
        public TDPanelTableControl()
        {
            // The child list and the layout stack are created first because the install hooks
            // below write into them, through MainEnd and the Begin methods.
            MyChildList = new List<TDDrawControl>();
            MyItemList = new List<TDPanelTableItem>();

            // The defaults are set before the hooks run, so an override can read or replace them
            // through the properties. These four spacings go through TDGlobalSetting.ZoomInt32,
            // whereas the property setters use ZoomInt32Min.
            MyBackColor = 0xFFF8F8F8U;
            MyGroupMargin = TDGlobalSetting.ZoomPadding(5, 3, 5, 3);
            MyGroupPadding = TDGlobalSetting.ZoomPadding(10, 7, 10, 7);
            MyLineTop = TDGlobalSetting.ZoomInt32(5);
            MyControlLeft = TDGlobalSetting.ZoomInt32(5);
            MyLableTextBorder = TDGlobalSetting.ZoomInt32(5);
            MyButtonTextBorder = TDGlobalSetting.ZoomInt32(12);

            // 安装开始
            OnInstallBegin();

            // 安装控件
            OnInstallControl();

            // 安装表格
            OnInstallTable();

            // 安装结束
            OnInstallEnd();
        }

        // 转换值
        private Int32 ConvertToInt32(Int64 Value)
        {
            // Clamps the value to the range 0 to Int32.MaxValue - 1000. For example, -5 becomes 0,
            // 500 stays 500, and 3,000,000,000 becomes 2,147,482,647, so the cast at the end never
            // wraps to a negative number.
            if (Value < 0)
            {
                Value = 0;
            }
            if (Value > Int32.MaxValue - 1000)
            {
                Value = Int32.MaxValue - 1000;
            }
            return (Int32)Value;
        }

        //---------------------------------------------------------------
        // 对外函数
        //---------------------------------------------------------------

        // 安装大小不同的图标，用于图标按钮、图像、列表控件的图标
        protected void InstallImageStrip(Bitmap Small, Bitmap Middle, Bitmap Large, Int32 ItemWidth, Int32 ItemHeight)
        {
            // The three bitmaps go to TDGlobalSetting.ZoomImage together with fixed 20 and 20
            // arguments. ItemWidth and ItemHeight go separately through ZoomSize to become the
            // per-symbol size. Both fields are read when icon buttons, icon images and image-strip
            // columns are created, so call this method first.
            MySymbolImage = TDGlobalSetting.ZoomImage(Small, Middle, Large, 20, 20);
            MySymbolSize = TDGlobalSetting.ZoomSize(ItemWidth, ItemHeight);
        }

        // 安装分组
        protected void InstallGroup(Int32 Count)
        {
            // Allocates Count empty slots. CreateGroup fills them, while GroupBegin and every
            // UseGroupLeft variant read them.
            MyGroupArray = new TDGroupControl[Count];
        }

        // 创建分组
        protected void CreateGroup(Int32 Index, String Text, String TipText, Int32 LanguageIndex, Int32 TipLanguageIndex)
        {
            // Text and tip come from MyLanguage unless their index is -1, in which case the
            // literal strings are used. For example, LanguageIndex 3 shows MyLanguage[3] and
            // ignores Text. The group takes MyGroupPadding.Left, and below the whole
            // MyGroupPadding as BorderPadding, as they stand now.
            TDGroupControl Group = new TDGroupControl(true, MyGroupPadding.Left, LanguageIndex == -1 ? Text : MyLanguage[LanguageIndex],
               TipLanguageIndex == -1 ? TipText: MyLanguage[TipLanguageIndex], TDDrawColorStyle.GreenLight5, TDDrawColor.GreenLight);
            // Clicks go to the overridable Group_ClickEvent, and the stored Index lets the handler
            // find this group's slot.
            Group.ClickEvent += Group_ClickEvent;
            Group.Index = Index;
            Group.TextColor = 0xFF004000U;
            Group.BorderPadding = MyGroupPadding;
            MyGroupArray[Index] = Group;
        }

        // 分组开始
        protected void GroupBegin(Boolean UsePaddingTop, Int32 HorizontalIndex, Int32 VerticalIndex, Int32 Index)
        {
            // The group control itself becomes the content of the new layout item, and its current
            // Width and Height feed the size bounds. The group must therefore be created, and have
            // its final size, before this call.
            TDGroupControl Control = MyGroupArray[Index];
            Padding Padding = MyGroupPadding;
            // Padding is a struct, so this changes only the local copy and leaves MyGroupPadding
            // untouched. With UsePaddingTop, the top padding also makes room for the part of the
            // group's height not taken by its border padding. For example, a group 40 high with
            // BorderPadding.Vertical 14 and a top padding of 7 gives 7 + 26 = 33.
            Padding.Top += UsePaddingTop ? Control.Height - Control.BorderPadding.Vertical : 0;
            // An index of 0 pins that axis to zero bounds. A nonzero index sets the minimum to the
            // group's own size on that axis and the maximum to Int32.MaxValue. For example,
            // HorizontalIndex 1 with a 120-wide group gives a minimum width of 120 and no upper
            // limit.
            Size MinSize = new Size(HorizontalIndex == 0 ? 0 : Control.Width, VerticalIndex == 0 ? 0 : Control.Height);
            Size MaxSize = new Size(HorizontalIndex == 0 ? 0 : Int32.MaxValue, VerticalIndex == 0 ? 0 : Int32.MaxValue);
            // Pushes the open container so that the matching End call can return to it. When
            // nothing is open yet, the group becomes the outermost item.
            if (MyItem != null)
            {
                MyItemList.Add(MyItem);
            }
            // The leading false sits in the position where BlockBegin passes UseHorizontal and
            // LineBegin passes true. The group's margin comes from MyGroupMargin, and its content
            // is the group control at its current size.
            MyItem = new TDPanelTableItem(false, MyGroupMargin, Padding, HorizontalIndex, VerticalIndex,
                MinSize, MaxSize, Control, Control.Size);
        }

        // 分组结束
        protected void GroupEnd()
        {
            // Finishes the closing container before it is handed to its parent. If the stack is
            // empty, the closing item is the outermost one and simply stays in MyItem for MainEnd.
            MyItem.UpdateList();
            if (MyItemList.Count == 0)
            {
                return;
            }
            // Pops the parent, adds the finished item to it and makes the parent current again.
            // Every End call must therefore pair with one Begin call. GroupEnd, LineEnd and
            // BlockEnd run identical steps, so the stack only counts pairs, not kinds.
            TDPanelTableItem Item = MyItemList[MyItemList.Count - 1];
            Item.AddItem(MyItem);
            MyItemList.RemoveAt(MyItemList.Count - 1);
            MyItem = Item;
        }

        // 安装标签
        protected void InstallLabel(Int32 Count)
        {
            MyLabelArray = new TDLabelControl[Count];
        }

        // 创建标签
        protected void CreateLabel(Int32 Index, String Text, String TipText, Int32 LanguageIndex, Int32 TipLanguageIndex)
        {
            // Unlike the overload with UseTextBorder, this one leaves the label's text margins at
            // whatever the constructor sets.
            TDLabelControl Label = new TDLabelControl(true, TDControlStyle.Button, LanguageIndex == -1 ? Text : MyLanguage[LanguageIndex],
               TipLanguageIndex == -1 ? TipText: MyLanguage[TipLanguageIndex]);
            MyLabelArray[Index] = Label;
        }

        // 创建标签
        protected void CreateLabel(Boolean UseTextBorder, Int32 Index, String Text, String TipText, Int32 LanguageIndex, Int32 TipLanguageIndex)
        {
            TDLabelControl Label = new TDLabelControl(true, TDControlStyle.Button, LanguageIndex == -1 ? Text : MyLanguage[LanguageIndex],
               TipLanguageIndex == -1 ? TipText: MyLanguage[TipLanguageIndex]);
            // Only when UseTextBorder is true are both text margins set, to the current
            // LableTextBorder. Later changes to that property do not reach this label.
            if (UseTextBorder)
            {
                Label.TextLeft = MyLableTextBorder;
                Label.TextRight = MyLableTextBorder;
            }
            MyLabelArray[Index] = Label;
        }

        // 添加标签
        protected void AddLabel(Boolean UseControlLeft, Boolean UseLineTop, Int32 HorizontalIndex, Int32 Index)
        {
            // Left and Top become the item's outer padding. Each is either the shared spacing or
            // 0, depending on its flag.
            Int32 Left = UseControlLeft ? MyControlLeft : 0;
            Int32 Top = UseLineTop ? MyLineTop : 0;
            // HorizontalIndex 0 gives zero minimum and maximum bounds. A nonzero index sets the
            // minimum width to the label's current width and the maximum width to Int32.MaxValue,
            // while both height bounds stay 0. Size is a struct read now, so later changes to the
            // label do not alter the bounds stored here.
            if (HorizontalIndex == 0)
            {
                MyItem.AddItem(new TDPanelTableItem(new Padding(Left, Top, 0, 0), 0, 0, new Size(), new Size(), MyLabelArray[Index],
                    MyLabelArray[Index].Size));
            }
            else
            {
                MyItem.AddItem(new TDPanelTableItem(new Padding(Left, Top, 0, 0), HorizontalIndex, 0,
                    new Size(MyLabelArray[Index].Width, 0), new Size(Int32.MaxValue, 0), MyLabelArray[Index], MyLabelArray[Index].Size));
            }
        }

        // 添加标签
        protected void AddLabel(Boolean UseGroupLeft, Int32 GroupIndex, Boolean UseControlLeft, Boolean UseLineTop, Int32 HorizontalIndex, Int32 Index)
        {
            // Indents the item past a group's content. Left starts at the group's width minus its
            // horizontal border padding, then adds ControlLeft if asked. For example, a 120-wide
            // group with BorderPadding 10 on each side and ControlLeft 5 gives 120 - 20 + 5 = 105.
            Int32 Left = UseGroupLeft ? MyGroupArray[GroupIndex].Width - MyGroupArray[GroupIndex].BorderPadding.Horizontal : 0;
            Int32 Top = UseLineTop ? MyLineTop : 0;
            if (UseControlLeft)
            {
                Left += MyControlLeft;
            }
            if (HorizontalIndex == 0)
            {
                MyItem.AddItem(new TDPanelTableItem(new Padding(Left, Top, 0, 0), 0, 0, new Size(), new Size(), MyLabelArray[Index],
                    MyLabelArray[Index].Size));
            }
            else
            {
                MyItem.AddItem(new TDPanelTableItem(new Padding(Left, Top, 0, 0), HorizontalIndex, 0,
                    new Size(MyLabelArray[Index].Width, 0), new Size(Int32.MaxValue, 0), MyLabelArray[Index], MyLabelArray[Index].Size));
            }
        }

        // 添加标签行
        protected void AddLabelLine(Boolean UseControlLeft, Int32 HorizontalIndex, Int32 Index)
        {
            // Same as AddLabel except that the Line variants always use 0 for Top and never add
            // LineTop.
            Int32 Left = UseControlLeft ? MyControlLeft : 0;
            if (HorizontalIndex == 0)
            {
                MyItem.AddItem(new TDPanelTableItem(new Padding(Left, 0, 0, 0), 0, 0, new Size(), new Size(), MyLabelArray[Index],
                    MyLabelArray[Index].Size));
            }
            else
            {
                MyItem.AddItem(new TDPanelTableItem(new Padding(Left, 0, 0, 0), HorizontalIndex, 0,
                    new Size(MyLabelArray[Index].Width, 0), new Size(Int32.MaxValue, 0), MyLabelArray[Index],
                    MyLabelArray[Index].Size));
            }
        }

        // 添加标签行
        protected void AddLabelLine(Boolean UseControlLeft, Int32 HorizontalIndex, Int32 Index, Int32 Width)
        {
            // The preferred size takes the given Width unconverted, together with the label's own
            // Height. With a nonzero HorizontalIndex, the minimum width is still the label's
            // current width, not Width.
            Int32 Left = UseControlLeft ? MyControlLeft : 0;
            if (HorizontalIndex == 0)
            {
                MyItem.AddItem(new TDPanelTableItem(new Padding(Left, 0, 0, 0), 0, 0, new Size(), new Size(), MyLabelArray[Index],
                    new Size(Width, MyLabelArray[Index].Height)));
            }
            else
            {
                MyItem.AddItem(new TDPanelTableItem(new Padding(Left, 0, 0, 0), HorizontalIndex, 0,
                    new Size(MyLabelArray[Index].Width, 0), new Size(Int32.MaxValue, 0), MyLabelArray[Index],
                    new Size(Width, MyLabelArray[Index].Height)));
            }
        }

        // 标签可用重绘
        protected void SetLabelEnabled(Boolean UpdatePaint, Int32 Index, Boolean Enabled)
        {
            // Returns early when the state already matches, so a repaint is requested only on a
            // real change.
            if (MyLabelArray[Index].Enabled == Enabled)
            {
                return;
            }
            MyLabelArray[Index].Enabled = Enabled;
            if (UpdatePaint)
            {
                MyLabelArray[Index].UpdatePaint();
            }
        }

        // 标签可用文字重绘
        protected void SetLabelEnabled(Boolean UpdatePaint, Int32 Index, Boolean Enabled, String Text)
        {
            // Skips only when both the enabled state and the text already match. Otherwise both
            // are written and, if asked, a single repaint follows.
            if (MyLabelArray[Index].Enabled == Enabled && MyLabelArray[Index].Text == Text)
            {
                return;
            }
            MyLabelArray[Index].Enabled = Enabled;
            MyLabelArray[Index].Text = Text;
            if (UpdatePaint)
            {
                MyLabelArray[Index].UpdatePaint();
            }
        }

        // 标签文本重绘
        protected void SetLabelText(Boolean UpdatePaint, Int32 Index, String Text)
        {
            // Unlike the SetLabelEnabled overloads, the SetLabelText overloads have no change
            // check. UpdatePaint true therefore always requests a repaint, even when nothing
            // changed.
            MyLabelArray[Index].Text = Text;
            if (UpdatePaint)
            {
                MyLabelArray[Index].UpdatePaint();
            }
        }

        // 标签文本重绘
        protected void SetLabelText(Boolean UpdatePaint, Int32 Index, String Text, String TipText)
        {
            MyLabelArray[Index].Text = Text;
            MyLabelArray[Index].TipText = TipText;
            if (UpdatePaint)
            {
                MyLabelArray[Index].UpdatePaint();
            }
        }

        // 标签可用文字重绘
        protected void SetLabelText(Boolean UpdatePaint, Int32 Index, Boolean Enabled, String Text, String TipText)
        {
            MyLabelArray[Index].Enabled = Enabled;
            MyLabelArray[Index].Text = Text;
            MyLabelArray[Index].TipText = TipText;
            if (UpdatePaint)
            {
                MyLabelArray[Index].UpdatePaint();
            }
        }

        // 标签文本重绘
        protected void SetLabelText(Boolean UpdatePaint, Int32 Index, String Text, String TipText, Int32 LanguageIndex, Int32 TipLanguageIndex)
        {
            // Follows the same -1 rule as CreateLabel: -1 keeps the literal string, and any other
            // index reads MyLanguage.
            MyLabelArray[Index].Text = LanguageIndex == -1 ? Text : MyLanguage[LanguageIndex];
            MyLabelArray[Index].TipText = TipLanguageIndex == -1 ? TipText: MyLanguage[TipLanguageIndex];
            if (UpdatePaint)
            {
                MyLabelArray[Index].UpdatePaint();
            }
        }

        // 标签可用文字重绘
        protected void SetLabelText(Boolean UpdatePaint, Int32 Index, Boolean Enabled, String Text, String TipText, Int32 LanguageIndex, Int32 TipLanguageIndex)
        {
            MyLabelArray[Index].Enabled = Enabled;
            MyLabelArray[Index].Text = LanguageIndex == -1 ? Text : MyLanguage[LanguageIndex];
            MyLabelArray[Index].TipText = TipLanguageIndex == -1 ? TipText: MyLanguage[TipLanguageIndex];
            if (UpdatePaint)
            {
                MyLabelArray[Index].UpdatePaint();
            }
        }

        // 标签按语言 ID 获取宽度
        protected Int32 GetLabelWidthByLanguageIDs(Int32 Index, Int32[] LanguageIDArray)
        {
            // Measures each listed language string in the label's font, keeps the widest, then
            // adds the label's horizontal text padding. For example, widths 40, 62 and 55 with
            // padding 10 give 72. An empty array gives just the padding, and -1 has no special
            // meaning here, so it throws IndexOutOfRangeException.
            Int32 Width = 0;
            foreach (var LanguageID in LanguageIDArray)
            {
                var CurrWidth = GetTextWidth(MyLabelArray[Index].Font, MyLanguage[LanguageID]);
                if (Width < CurrWidth)
                {
                    Width = CurrWidth;
                }
            }
            return Width + MyLabelArray[Index].TextPadding.Horizontal;
        }

        // 安装数值
        protected void InstallValue(Int32 Count)
        {
            MyValueArray = new TDValueControl[Count];
        }

        // 创建数值整数
        protected void CreateValueInt32(Int32 Index, Int32 Value, Int32 Min, Int32 Max, Object Step)
        {
            // Creates a whole-number box in which Min and Max are passed as the bounds. A null
            // Step hides the step buttons, and any other Step shows them. Only ValueEvent and
            // StepEvent are wired here, not ChangingEvent.
            TDValueControl Control = new TDValueControl();
            Control.ValueEvent += Value_ValueEvent;
            Control.StepEvent += Value_StepEvent;
            Control.Index = Index;
            // The second and third flags sit in the positions where CreateValue passes UseReadOnly
            // and UseHexadecimal. Passing false in both makes this box editable and not
            // hexadecimal.
            Control.SetValue(true, false, false, TypeCode.Int32, Value, Min, Max, null, Step);
            Control.SetButtonVisible(Step == null ? false : true, false, false, false, false);
            // UsePressEnter is always false for the typed factories; only CreateValue lets the
            // caller choose it.
            Control.UsePressEnter = false;
            MyValueArray[Index] = Control;
        }

        // 创建数值浮点
        protected void CreateValueDouble(Int32 Index, Double Value, Double Min, Double Max, Object Step)
        {
            // Identical to CreateValueInt32 except for TypeCode.Double and the Double value and
            // bounds. The result is read back through GetValueObject rather than GetValueInt32.
            TDValueControl Control = new TDValueControl();
            Control.ValueEvent += Value_ValueEvent;
            Control.StepEvent += Value_StepEvent;
            Control.Index = Index;
            Control.SetValue(true, false, false, TypeCode.Double, Value, Min, Max, null, Step);
            Control.SetButtonVisible(Step == null ? false : true, false, false, false, false);
            Control.UsePressEnter = false;
            MyValueArray[Index] = Control;
        }

        // 创建数值小数
        protected void CreateValueDecimal(Int32 Index, Decimal Value, Decimal Min, Decimal Max, Object Step)
        {
            // Identical to CreateValueInt32 except for TypeCode.Decimal and the Decimal value and
            // bounds.
            TDValueControl Control = new TDValueControl();
            Control.ValueEvent += Value_ValueEvent;
            Control.StepEvent += Value_StepEvent;
            Control.Index = Index;
            Control.SetValue(true, false, false, TypeCode.Decimal, Value, Min, Max, null, Step);
            Control.SetButtonVisible(Step == null ? false : true, false, false, false, false);
            Control.UsePressEnter = false;
            MyValueArray[Index] = Control;
        }

        // 创建数值文本
        protected void CreateValueText(Boolean UseStringEmpty, Int32 Index, String Text, Int32 TextLength)
        {
            // Creates a text box. TextLength goes into the maximum slot, with no minimum and no
            // step, so the step buttons stay hidden. It wires ChangingEvent, whose handler
            // receives a ref Error flag, instead of StepEvent.
            TDValueControl Control = new TDValueControl();
            Control.ValueEvent += Value_ValueEvent;
            Control.ChangingEvent += Value_ChangingEvent;
            Control.Index = Index;
            Control.SetValue(true, false, false, TypeCode.String, Text, null, TextLength, null, null);
            Control.SetButtonVisible(false, false, false, false, false);
            // UseStringEmpty comes from the caller here, while the read-only factory forces it to
            // true.
            Control.UseStringEmpty = UseStringEmpty;
            Control.UsePressEnter = false;
            MyValueArray[Index] = Control;
        }

        // 创建数值文本
        protected void CreateValueText(Boolean UseStringEmpty, Int32 Index, String Text, Int32 TextLength, String FormatString)
        {
            TDValueControl Control = new TDValueControl();
            Control.ValueEvent += Value_ValueEvent;
            Control.ChangingEvent += Value_ChangingEvent;
            Control.Index = Index;
            Control.SetValue(true, false, false, TypeCode.String, Text, null, TextLength, null, null);
            Control.SetButtonVisible(false, false, false, false, false);
            Control.UseStringEmpty = UseStringEmpty;
            Control.UsePressEnter = false;
            // This overload differs from the one above only in assigning FormatString after the
            // other settings.
            Control.FormatString = FormatString;
            MyValueArray[Index] = Control;
        }

        // 创建数值文本只读
        protected void CreateValueTextReadOnly(Int32 Index, String Text, UInt32 BackColor)
        {
            // Creates a display-only text box. The read-only flag is true, no events are wired,
            // and no length limit is passed, so no overridable handler ever hears from this
            // control.
            TDValueControl Control = new TDValueControl();
            Control.Index = Index;
            Control.SetValue(true, true, false, TypeCode.String, Text, null, null, null, null);
            Control.SetButtonVisible(false, false, false, false, false);
            Control.UseStringEmpty = true;
            Control.UsePressEnter = false;
            // A BackColor of 0 leaves the control's own read-only background in place; any other
            // value replaces it.
            if (BackColor > 0)
            {
                Control.BackColorReadOnly = BackColor;
            }
            MyValueArray[Index] = Control;
        }

        // 创建数值
        protected void CreateValue(Boolean UseReadOnly, Boolean UseHexadecimal, Boolean UseStep, Boolean UseStringEmpty, Boolean UsePressEnter, Int32 Index, TypeCode Code, Object Value, Object ValueMin, Object ValueMax, Object ValueStep)
        {
            // A general factory that exposes every flag. It wires ValueEvent and ChangingEvent,
            // but StepEvent is not subscribed even when UseStep shows the step buttons.
            TDValueControl Control = new TDValueControl();
            Control.ValueEvent += Value_ValueEvent;
            Control.ChangingEvent += Value_ChangingEvent;
            Control.Index = Index;
            Control.SetValue(true, UseReadOnly, UseHexadecimal, Code, Value, ValueMin, ValueMax, null, ValueStep);
            Control.SetButtonVisible(UseStep, false, false, false, false);
            Control.UseStringEmpty = UseStringEmpty;
            Control.UsePressEnter = UsePressEnter;
            MyValueArray[Index] = Control;
        }

        // 添加数值
        protected void AddValue(Boolean UseControlLeft, Boolean UseLineTop, Int32 HorizontalIndex, Int32 Index)
        {
            // Mirrors AddLabel for value boxes. A nonzero HorizontalIndex uses the box's current
            // width as the minimum and leaves the width unbounded above.
            Int32 Left = UseControlLeft ? MyControlLeft : 0;
            Int32 Top = UseLineTop ? MyLineTop : 0;
            if (HorizontalIndex == 0)
            {
                MyItem.AddItem(new TDPanelTableItem(new Padding(Left, Top, 0, 0), 0, 0, new Size(), new Size(), MyValueArray[Index],
                    MyValueArray[Index].Size));
            }
            else
            {
                MyItem.AddItem(new TDPanelTableItem(new Padding(Left, Top, 0, 0), HorizontalIndex, 0,
                    new Size(MyValueArray[Index].Width, 0), new Size(Int32.MaxValue, 0), MyValueArray[Index], MyValueArray[Index].Size));
            }
        }

        // 添加数值
        protected void AddValue(Boolean UseGroupLeft, Int32 GroupIndex, Boolean UseControlLeft, Boolean UseLineTop, Int32 HorizontalIndex, Int32 Index)
        {
            // Uses the same group indent as the label variant: group width minus its horizontal
            // border padding, plus ControlLeft when asked.
            Int32 Left = UseGroupLeft ? MyGroupArray[GroupIndex].Width - MyGroupArray[GroupIndex].BorderPadding.Horizontal : 0;
            Int32 Top = UseLineTop ? MyLineTop : 0;
            if (UseControlLeft)
            {
                Left += MyControlLeft;
            }
            if (HorizontalIndex == 0)
            {
                MyItem.AddItem(new TDPanelTableItem(new Padding(Left, Top, 0, 0), 0, 0, new Size(), new Size(), MyValueArray[Index],
                    MyValueArray[Index].Size));
            }
            else
            {
                MyItem.AddItem(new TDPanelTableItem(new Padding(Left, Top, 0, 0), HorizontalIndex, 0,
                    new Size(MyValueArray[Index].Width, 0), new Size(Int32.MaxValue, 0), MyValueArray[Index], MyValueArray[Index].Size));
            }
        }

        // 添加数值行
        protected void AddValueLine(Boolean UseControlLeft, Int32 HorizontalIndex, Int32 Index)
        {
            Int32 Left = UseControlLeft ? MyControlLeft : 0;
            if (HorizontalIndex == 0)
            {
                MyItem.AddItem(new TDPanelTableItem(new Padding(Left, 0, 0, 0), 0, 0, new Size(), new Size(), MyValueArray[Index],
                    MyValueArray[Index].Size));
            }
            else
            {
                MyItem.AddItem(new TDPanelTableItem(new Padding(Left, 0, 0, 0), HorizontalIndex, 0,
                    new Size(MyValueArray[Index].Width, 0), new Size(Int32.MaxValue, 0), MyValueArray[Index], MyValueArray[Index].Size));
            }
        }

        // 判断数值可用
        protected Boolean IsValueEnabled(Int32 Index, Boolean Enabled)
        {
            // Reports whether the current state equals the given one, not the state itself.
            // Passing true asks whether the box is enabled, and passing false asks whether it is
            // disabled.
            if (MyValueArray[Index].Enabled == Enabled)
            {
                return true;
            }
            return false;
        }

        // 获取数值整数
        protected Int32 GetValueInt32(Int32 Index)
        {
            // This is an unboxing cast. It throws InvalidCastException unless Value holds a boxed
            // Int32, and NullReferenceException when Value is null.
            return (Int32)MyValueArray[Index].Value;
        }

        // 获取数值文本
        protected String GetValueString(Int32 Index)
        {
            // This is a reference cast. Null passes through, and any non-string value throws
            // InvalidCastException.
            return (String)MyValueArray[Index].Value;
        }

        // 获取数值对象
        protected Object GetValueObject(Int32 Index)
        {
            return MyValueArray[Index].Value;
        }

        // 数值可用重绘
        protected void SetValueEnabled(Boolean UpdatePaint, Int32 Index, Boolean Enabled)
        {
            // Like the label version, this returns early when nothing changes, so only a real
            // change can trigger a repaint.
            if (MyValueArray[Index].Enabled == Enabled)
            {
                return;
            }
            MyValueArray[Index].Enabled = Enabled;
            if (UpdatePaint)
            {
                MyValueArray[Index].UpdatePaint();
            }
        }

        // 数值可用重绘
        protected void SetValueEnabled(Boolean UpdatePaint, Int32[] IndexArray, Boolean Enabled)
        {
            // Each index is handled on its own, so only controls whose state actually changes are
            // repainted. A duplicate index does nothing the second time, because the state is
            // already set.
            foreach (var Index in IndexArray)
            {
                if (MyValueArray[Index].Enabled != Enabled)
                {
                    MyValueArray[Index].Enabled = Enabled;
                    if (UpdatePaint)
                    {
                        MyValueArray[Index].UpdatePaint();
                    }
                }
            }
        }

        // 数值可用重绘
        protected void SetValueEnabled(Boolean UpdatePaint, Int32 Index, Boolean Enabled, Object Value)
        {
            // Writes Enabled before Value. Whenever either one differs, both are written.
            if (MyValueArray[Index].Enabled == Enabled && MyValueArray[Index].Value == Value)
            {
                return;
            }
            MyValueArray[Index].Enabled = Enabled;
            MyValueArray[Index].Value = Value;
            if (UpdatePaint)
            {
                MyValueArray[Index].UpdatePaint();
            }
        }

        // 设置数值对象
        protected void SetValueObject(Boolean UpdatePaint, Int32 Index, Object Value)
        {
            // The value is assigned, and optionally repainted, only when the comparison above sees
            // a difference.
            if (MyValueArray[Index].Value == Value)
            {
                return;
            }
            MyValueArray[Index].Value = Value;
            if (UpdatePaint)
            {
                MyValueArray[Index].UpdatePaint();
            }
        }

        // 安装滑块条
        protected void InstallSlider(Int32 Count)
        {
            MySliderArray = new TDSliderBarControl[Count];
        }

        // 创建滑块条
        protected void CreateSlider(Int32 Index, Int32 Value, Int32 Min, Int32 Max, Int32 Width, String InfoBegin, String InfoEnd, String TipText, Int32 TipLanguageIndex)
        {
            // Width passes through ZoomInt32Min, so callers give it unconverted. Value, Min and
            // Max are passed as given. InfoBegin and InfoEnd are literal strings with no language
            // lookup; only the tip uses the -1 rule.
            TDSliderBarControl Control = new TDSliderBarControl(true, Value, Min, Max, TDControlStyle.Button, TDGlobalSetting.ZoomInt32Min(Width),
                TipLanguageIndex == -1 ? TipText: MyLanguage[TipLanguageIndex]);
            // Both the in-progress ChangingEvent and the final ChangedEvent go to overridable
            // handlers, which receive the slider and its value.
            Control.ChangingEvent += SliderBar_ChangingEvent;
            Control.ChangedEvent += SliderBar_ChangedEvent;
            Control.Index = Index;
            Control.InfoBegin = InfoBegin;
            Control.InfoEnd = InfoEnd;
            MySliderArray[Index] = Control;
        }

        // 添加滑块条
        protected void AddSlider(Boolean UseControlLeft, Boolean UseLineTop, Int32 HorizontalIndex,  Int32 Index)
        {
            // Follows the same rules as AddLabel. A nonzero HorizontalIndex makes the slider's
            // current width the minimum and leaves the maximum width unbounded.
            Int32 Left = UseControlLeft ? MyControlLeft : 0;
            Int32 Top = UseLineTop ? MyLineTop : 0;
            if (HorizontalIndex == 0)
            {
                MyItem.AddItem(new TDPanelTableItem(new Padding(Left, Top, 0, 0), 0, 0, new Size(), new Size(), MySliderArray[Index],
                    MySliderArray[Index].Size));
            }
            else
            {
                MyItem.AddItem(new TDPanelTableItem(new Padding(Left, Top, 0, 0), HorizontalIndex, 0,
                    new Size(MySliderArray[Index].Width, 0), new Size(Int32.MaxValue, 0), MySliderArray[Index], MySliderArray[Index].Size));
            }
        }

        // 添加滑块条
        protected void AddSlider(Boolean UseGroupLeft, Int32 GroupIndex, Boolean UseControlLeft, Boolean UseLineTop, Int32 HorizontalIndex, Int32 Index)
        {
            Int32 Left = UseGroupLeft ? MyGroupArray[GroupIndex].Width - MyGroupArray[GroupIndex].BorderPadding.Horizontal : 0;
            Int32 Top = UseLineTop ? MyLineTop : 0;
            if (UseControlLeft)
            {
                Left += MyControlLeft;
            }
            if (HorizontalIndex == 0)
            {
                MyItem.AddItem(new TDPanelTableItem(new Padding(Left, Top, 0, 0), 0, 0, new Size(), new Size(), MySliderArray[Index],
                    MySliderArray[Index].Size));
            }
            else
            {
                MyItem.AddItem(new TDPanelTableItem(new Padding(Left, Top, 0, 0), HorizontalIndex, 0,
                    new Size(MySliderArray[Index].Width, 0), new Size(Int32.MaxValue, 0), MySliderArray[Index], MySliderArray[Index].Size));
            }
        }

        // 添加滑块条行
        protected void AddSliderLine(Boolean UseControlLeft, Int32 HorizontalIndex, Int32 Index)
        {
            Int32 Left = UseControlLeft ? MyControlLeft : 0;
            if (HorizontalIndex == 0)
            {
                MyItem.AddItem(new TDPanelTableItem(new Padding(Left, 0, 0, 0), 0, 0, new Size(), new Size(), MySliderArray[Index],
                    MySliderArray[Index].Size));
            }
            else
            {
                MyItem.AddItem(new TDPanelTableItem(new Padding(Left, 0, 0, 0), HorizontalIndex, 0,
                    new Size(MySliderArray[Index].Width, 0), new Size(Int32.MaxValue, 0), MySliderArray[Index], MySliderArray[Index].Size));
            }
        }

        // 获取滑块条数值
        protected Int32 GetSliderValue(Int32 Index)
        {
            return MySliderArray[Index].Value;
        }

        // 滑块条可用
        protected void SetSliderEnabled(Boolean UpdatePaint, Int32 Index, Boolean Enabled)
        {
            if (MySliderArray[Index].Enabled == Enabled)
            {
                return;
            }
            MySliderArray[Index].Enabled = Enabled;
            if (UpdatePaint)
            {
                MySliderArray[Index].UpdatePaint();
            }
        }

        // 滑块条数值重绘
        protected void SetSliderValue(Boolean UpdatePaint, Int32 Index, Int32 Value)
        {
            // No clamping to the slider's range happens in this method; Value is handed to the
            // slider as given.
            if (MySliderArray[Index].Value == Value)
            {
                return;
            }
            MySliderArray[Index].Value = Value;
            if (UpdatePaint)
            {
                MySliderArray[Index].UpdatePaint();
            }
        }

        // 滑块条可用重绘
        protected void SetSliderValue(Boolean UpdatePaint, Int32 Index, Boolean Enabled, Int32 Value)
        {
            // Skips only when both the enabled state and the value already match, and writes
            // Enabled before Value.
            if (MySliderArray[Index].Enabled == Enabled && MySliderArray[Index].Value == Value)
            {
                return;
            }
            MySliderArray[Index].Enabled = Enabled;
            MySliderArray[Index].Value = Value;
            if (UpdatePaint)
            {
                MySliderArray[Index].UpdatePaint();
            }
        }

        // 安装按钮
        protected void InstallButton(Int32 Count)
        {
            MyButtonArray = new TDButtonControl[Count];
        }

        // 创建按钮文本
        protected void CreateButtonText(Int32 Index, String Text, String TipText, Int32 LanguageIndex, Int32 TipLanguageIndex)
        {
            // ButtonTextBorder is read now and passed to the constructor. The tip is set
            // afterwards by the same -1 rule, and clicks go to Button_ClickEvent with the slot
            // index stored on the control.
            TDButtonControl Control = new TDButtonControl(true, LanguageIndex == -1 ? Text : MyLanguage[LanguageIndex], MyButtonTextBorder);
            Control.TipText = TipLanguageIndex == -1 ? TipText: MyLanguage[TipLanguageIndex];
            Control.ClickEvent += Button_ClickEvent;
            Control.Index = Index;
            MyButtonArray[Index] = Control;
        }

        // 创建按钮图标
        protected void CreateButtonImage(Int32 Index, Int32 SymbolIndex,String TipText, Int32 TipLanguageIndex)
        {
            // Takes the shared MySymbolImage, MySymbolSize and SymbolIndex as they are at this
            // moment. InstallImageStrip must therefore come first; a null strip is simply passed
            // on.
            TDButtonControl Control = new TDButtonControl(true, MySymbolImage, MySymbolSize, SymbolIndex);
            Control.TipText = TipLanguageIndex == -1 ? TipText: MyLanguage[TipLanguageIndex];
            Control.ClickEvent += Button_ClickEvent;
            Control.Index = Index;
            MyButtonArray[Index] = Control;
        }

        // 创建按钮颜色
        protected void CreateButtonColor(Int32 Index, UInt32 Color, String TipText, Int32 TipLanguageIndex)
        {
            TDButtonControl Control = new TDButtonControl(true, Color, 0xFFF4F4F4U, TDDrawColor.GrayLight);
            Control.TipText = TipLanguageIndex == -1 ? TipText: MyLanguage[TipLanguageIndex];
            Control.ClickEvent += Button_ClickEvent;
            Control.Index = Index;
            MyButtonArray[Index] = Control;
        }

        // 创建按钮颜色
        protected void CreateButtonColorAlpha(Int32 Index, UInt32 Color, String TipText, Int32 TipLanguageIndex)
        {
            // Same as CreateButtonColor, except that ShowAlpha is switched on and ButtonColor is
            // assigned again after construction.
            TDButtonControl Control = new TDButtonControl(true, Color, 0xFFF4F4F4U, TDDrawColor.GrayLight);
            Control.ShowAlpha = true;
            Control.ButtonColor = Color;
            Control.TipText = TipLanguageIndex == -1 ? TipText: MyLanguage[TipLanguageIndex];
            Control.ClickEvent += Button_ClickEvent;
            Control.Index = Index;
            MyButtonArray[Index] = Control;
        }

        // 判断按钮可用
        protected Boolean IsButtonEnabled(Int32 Index)
        {
            return MyButtonArray[Index].Enabled;
        }

        // 判断按钮可用
        protected Boolean IsButtonEnabled(Int32 Index, Boolean Enabled)
        {
            // Like IsValueEnabled, this compares the button's state with the argument instead of
            // returning it.
            if (MyButtonArray[Index].Enabled == Enabled)
            {
                return true;
            }
            return false;
        }

        // 判断按钮选中
        protected Boolean IsButtonSelected(Int32 Index)
        {
            return MyButtonArray[Index].Selected;
        }

        // 判断按钮选中
        protected Boolean IsButtonSelected(Int32 Index, Boolean Selected)
        {
            if (MyButtonArray[Index].Selected != Selected)
            {
                return false;
            }
            return true;
        }

        // 判断按钮选中且设置颜色
        protected Boolean IsButtonSelected(Boolean UpdatePaint, Int32 Index, Boolean Selected, UInt32 Color)
        {
            // Although it reads like a query, this method writes. When Selected matches, the
            // button's colour is replaced, optionally repainted, and true is returned. On a
            // mismatch nothing changes and false is returned.
            if (MyButtonArray[Index].Selected == Selected)
            {
                MyButtonArray[Index].ButtonColor = Color;
                if (UpdatePaint)
                {
                    MyButtonArray[Index].UpdatePaint();
                }
                return true;
            }
            return false;
        }

        // 添加按钮
        protected void AddButton(Boolean UseControlLeft, Boolean UseLineTop, Int32 Index)
        {
            // Buttons are always added with HorizontalIndex 0 and zero bounds. Their layout item
            // therefore never receives the stretch bounds that labels and values get.
            Int32 Left = UseControlLeft ? MyControlLeft : 0;
            Int32 Top = UseLineTop ? MyLineTop : 0;
            MyItem.AddItem(new TDPanelTableItem(new Padding(Left, Top, 0, 0), 0, 0, new Size(), new Size(), MyButtonArray[Index],
                MyButtonArray[Index].Size));
        }

        // 添加按钮
        protected void AddButton(Boolean UseGroupLeft, Int32 GroupIndex, Boolean UseControlLeft, Boolean UseLineTop, Int32 Index)
        {
            // The group indent follows the same rule as the other UseGroupLeft variants: group
            // width minus horizontal border padding, plus ControlLeft if asked.
            Int32 Left = UseGroupLeft ? MyGroupArray[GroupIndex].Width - MyGroupArray[GroupIndex].BorderPadding.Horizontal : 0;
            Int32 Top = UseLineTop ? MyLineTop : 0;
            if (UseControlLeft)
            {
                Left += MyControlLeft;
            }
            MyItem.AddItem(new TDPanelTableItem(new Padding(Left, Top, 0, 0), 0, 0, new Size(), new Size(), MyButtonArray[Index],
                MyButtonArray[Index].Size));
        }

        // 添加按钮行
        protected void AddButtonLine(Boolean UseControlLeft, Int32 Index)
        {
            // The Line form uses a top of 0 and otherwise matches AddButton.
            Int32 Left = UseControlLeft ? MyControlLeft : 0;
            MyItem.AddItem(new TDPanelTableItem(new Padding(Left, 0, 0, 0), 0, 0, new Size(), new Size(), MyButtonArray[Index],
                MyButtonArray[Index].Size));
        }

        // 获取按钮选中状态
        protected Boolean GetButtonSelected(Int32 Index)
        {
            return MyButtonArray[Index].Selected;
        }

        // 获取按钮透明度
        protected Byte GetButtonAlpha(Int32 Index)
        {
            return MyButtonArray[Index].ButtonAlpha;
        }

        // 获取按钮颜色
        protected UInt32 GetButtonColor(Int32 Index)
        {
            return MyButtonArray[Index].ButtonColor;
        }

        // 按钮可用重绘
        protected void SetButtonEnabled(Boolean UpdatePaint, Int32 Index, Boolean Enabled)
        {
            if (MyButtonArray[Index].Enabled == Enabled)
            {
                return;
            }
            MyButtonArray[Index].Enabled = Enabled;
            if (UpdatePaint)
            {
                MyButtonArray[Index].UpdatePaint();
            }
        }

        // 按钮可用重绘
        protected void SetButtonEnabled(Boolean UpdatePaint, Int32[] IndexArray, Boolean Enabled)
        {
            foreach (var Index in IndexArray)
            {
                if (MyButtonArray[Index].Enabled != Enabled)
                {
                    MyButtonArray[Index].Enabled = Enabled;
                    if (UpdatePaint)
                    {
                        MyButtonArray[Index].UpdatePaint();
                    }
                }
            }
        }

        // 按钮透明度重绘
        protected void SetButtonAlpha(Boolean UpdatePaint, Int32 Index, Byte Alpha)
        {
            // There is no change check: every call writes the alpha and, if asked, repaints.
            MyButtonArray[Index].ButtonAlpha = Alpha;
            if (UpdatePaint)
            {
                MyButtonArray[Index].UpdatePaint();
            }
        }

        // 按钮透明显示透明度重绘
        protected void SetButtonAlpha(Boolean UpdatePaint, Int32 Index, Boolean ShowAlpha, Byte Alpha)
        {
            // Writes ShowAlpha before ButtonAlpha and always repaints when UpdatePaint is true,
            // with no comparison first.
            MyButtonArray[Index].ShowAlpha = ShowAlpha;
            MyButtonArray[Index].ButtonAlpha = Alpha;
            if (UpdatePaint)
            {
                MyButtonArray[Index].UpdatePaint();
            }
        }

        // 设置按钮显示透明度
        protected void SetButtonShowAlpha(Boolean UpdatePaint, Int32 Index, Boolean ShowAlpha)
        {
            if (MyButtonArray[Index].ShowAlpha == ShowAlpha)
            {
                return;
            }
            MyButtonArray[Index].ShowAlpha = ShowAlpha;
            if (UpdatePaint)
            {
                MyButtonArray[Index].UpdatePaint();
            }
        }

        // 按钮颜色重绘
        protected void SetButtonColor(Boolean UpdatePaint, Int32 Index, UInt32 Color)
        {
            // Every call assigns the colour. Unlike SetButtonSelected(UpdatePaint, Index,
            // Selected), there is no early return.
            MyButtonArray[Index].ButtonColor = Color;
            if (UpdatePaint)
            {
                MyButtonArray[Index].UpdatePaint();
            }
        }

        // 按钮可用颜色重绘
        protected void SetButtonColor(Boolean UpdatePaint, Int32 Index, Boolean Enabled, UInt32 Color)
        {
            MyButtonArray[Index].Enabled = Enabled;
            MyButtonArray[Index].ButtonColor = Color;
            if (UpdatePaint)
            {
                MyButtonArray[Index].UpdatePaint();
            }
        }

        // 设置按钮选中
        protected void SetButtonSelected(Boolean UpdatePaint, Int32 Index, Boolean Selected)
        {
            if (MyButtonArray[Index].Selected == Selected)
            {
                return;
            }
            MyButtonArray[Index].Selected = Selected;
            if (UpdatePaint)
            {
                MyButtonArray[Index].UpdatePaint();
            }
        }

        // 设置按钮选中
        protected void SetButtonSelected(Boolean UpdatePaint, Int32 Index, Boolean Selected, UInt32 Color)
        {
            // Both fields are written unconditionally, so this overload can force a repaint even
            // when nothing differs.
            MyButtonArray[Index].Selected = Selected;
            MyButtonArray[Index].ButtonColor = Color;
            if (UpdatePaint)
            {
                MyButtonArray[Index].UpdatePaint();
            }
        }

        // 设置按钮选中
        protected void SetButtonSelected(Boolean UpdatePaint, Int32[] IndexArray, Boolean Selected)
        {
            // Works index by index like SetButtonEnabled with an array. Only buttons whose
            // selection flips are repainted.
            foreach (var Index in IndexArray)
            {
                if (MyButtonArray[Index].Selected != Selected)
                {
                    MyButtonArray[Index].Selected = Selected;
                    if (UpdatePaint)
                    {
                        MyButtonArray[Index].UpdatePaint();
                    }
                }
            }
        }

        // 按钮可用选中重绘
        protected void SetButtonSelected(Boolean UpdatePaint, Int32 Index, Boolean Enabled, Boolean Selected)
        {
            // Returns early only if both the enabled and the selected state already match, then
            // writes both.
            if (MyButtonArray[Index].Enabled == Enabled && MyButtonArray[Index].Selected == Selected)
            {
                return;
            }
            MyButtonArray[Index].Enabled = Enabled;
            MyButtonArray[Index].Selected = Selected;
            if (UpdatePaint)
            {
                MyButtonArray[Index].UpdatePaint();
            }
        }

        // 安装图像
        protected void InstallImage(Int32 Count)
        {
            MyImageArray = new TDImageControl[Count];
        }

        // 创建图像图标
        protected void CreateImage(Int32 Index, Int32 SymbolIndex, String TipText, Int32 TipLanguageIndex)
        {
            // Creates an icon image from the shared strip. ImageStrip, ImageSize and ImageIndex
            // come from MySymbolImage, MySymbolSize and SymbolIndex as they stand now. The
            // constructor receives ZoomInt32Min(1) and ZoomInt32(28).
            TDImageControl Control = new TDImageControl(true, TDDrawMode.Stretch, TDGlobalSetting.ZoomInt32Min(1), TDGlobalSetting.ZoomInt32(28),
                TipLanguageIndex == -1 ? TipText: MyLanguage[TipLanguageIndex]);
            Control.ImageStrip = MySymbolImage;
            Control.ImageSize = MySymbolSize;
            Control.ImageIndex = SymbolIndex;
            Control.Index = Index;
            MyImageArray[Index] = Control;
        }

        // 创建图像
        protected void CreateImage(Boolean UseResize, Boolean UseTimer, Boolean UseZoom, Boolean UseZoomStretch, Int32 Index,
            TDDrawImage Image, String TipText, Int32 TipLanguageIndex)
        {
            // The border is added on both sides of each axis. For example, a 64 x 48 image with a
            // border of 1 gives a 66 x 50 control. Image must not be null, since its Width, Height
            // and Size are read here.
            Int32 Border = TDGlobalSetting.ZoomInt32Min(1);
            TDImageControl Control = new TDImageControl(true, TDDrawMode.Stretch, Border, Image.Width + Border * 2, Image.Height + Border * 2,
                TipLanguageIndex == -1 ? TipText: MyLanguage[TipLanguageIndex]);
            Control.UseZoom = UseZoom;
            Control.UseZoomStretch = UseZoomStretch;
            Control.Image = Image;
            Control.ImageSize = Image.Size;
            Control.Index = Index;
            // UseTimer is applied only together with the resize subscription. With UseResize false
            // it is ignored, and Image_ResizeEvent never fires for this control.
            if (UseResize)
            {
                Control.UseTimer = UseTimer;
                Control.ResizeEvent += Image_ResizeEvent;
            }
            MyImageArray[Index] = Control;
        }

        // 创建图像
        protected void CreateImage(Boolean UseResize, Boolean UseTimer, Boolean UseZoom, Boolean UseZoomStretch, Int32 Index, Int32 Width, Int32 Height, String TipText, Int32 TipLanguageIndex)
        {
            // Uses the same border rule as the overload above, but with the given Width and
            // Height, unconverted. No image is assigned, so DrawImage or SetImageValue must supply
            // one later.
            Int32 Border = TDGlobalSetting.ZoomInt32Min(1);
            TDImageControl Control = new TDImageControl(true, TDDrawMode.Stretch, Border, Width + Border * 2, Height + Border * 2,
                TipLanguageIndex == -1 ? TipText: MyLanguage[TipLanguageIndex]);
            Control.UseZoom = UseZoom;
            Control.UseZoomStretch = UseZoomStretch;
            Control.Index = Index;
            if (UseResize)
            {
                Control.UseTimer = UseTimer;
                Control.ResizeEvent += Image_ResizeEvent;
            }
            MyImageArray[Index] = Control;
        }

        // 绘制图像
        protected void DrawImage(Int32 Index, TDDrawImage Image)
        {
            // Assigns the image and calls DrawControl at once, with no change check.
            // SetImageValue, by contrast, compares first and uses UpdatePaint.
            MyImageArray[Index].Image = Image;
            MyImageArray[Index].DrawControl();
        }

        // 添加图像
        protected void AddImage(Boolean UseControlLeft, Boolean UseLineTop, Int32 Index)
        {
            Int32 Left = UseControlLeft ? MyControlLeft : 0;
            Int32 Top = UseLineTop ? MyLineTop : 0;
            // Images added this way get zero bounds and keep their current size as the preferred
            // size.
            MyItem.AddItem(new TDPanelTableItem(new Padding(Left, Top, 0, 0), 0, 0, new Size(), new Size(), MyImageArray[Index],
                MyImageArray[Index].Size));
        }

        // 添加图像
        protected void AddImage(Boolean UseControlLeft, Boolean UseLineTop, Int32 Index, Int32 HorizontalIndex, Int32 VerticalIndex)
        {
            Int32 Left = UseControlLeft ? MyControlLeft : 0;
            Int32 Top = UseLineTop ? MyLineTop : 0;
            // Unlike the other image overloads, this one passes both indices, a minimum of 0 x 0
            // and a maximum of Int32.MaxValue on both axes.
            MyItem.AddItem(new TDPanelTableItem(new Padding(Left, Top, 0, 0), HorizontalIndex, VerticalIndex, new Size(),
                new Size(Int32.MaxValue, Int32.MaxValue), MyImageArray[Index], MyImageArray[Index].Size));
        }

        // 添加图像
        protected void AddImage(Boolean UseGroupLeft, Int32 GroupIndex, Boolean UseControlLeft, Boolean UseLineTop, Int32 Index)
        {
            Int32 Left = UseGroupLeft ? MyGroupArray[GroupIndex].Width - MyGroupArray[GroupIndex].BorderPadding.Horizontal : 0;
            Int32 Top = UseLineTop ? MyLineTop : 0;
            if (UseControlLeft)
            {
                Left += MyControlLeft;
            }
            MyItem.AddItem(new TDPanelTableItem(new Padding(Left, Top, 0, 0), 0, 0, new Size(), new Size(), MyImageArray[Index],
                MyImageArray[Index].Size));
        }

        // 添加图像行
        protected void AddImageLine(Boolean UseControlLeft, Int32 Index)
        {
            Int32 Left = UseControlLeft ? MyControlLeft : 0;
            MyItem.AddItem(new TDPanelTableItem(new Padding(Left, 0, 0, 0), 0, 0, new Size(), new Size(), MyImageArray[Index],
                MyImageArray[Index].Size));
        }

        // 添加图像行
        protected void AddImageLine(Boolean UseControlLeft, Int32 Index, Int32 HorizontalIndex)
        {
            Int32 Left = UseControlLeft ? MyControlLeft : 0;
            // The minimum is 0 x 0, the maximum width is Int32.MaxValue and the maximum height is
            // 0. The top padding is always 0.
            MyItem.AddItem(new TDPanelTableItem(new Padding(Left, 0, 0, 0), HorizontalIndex, 0, new Size(),
                new Size(Int32.MaxValue, 0), MyImageArray[Index], MyImageArray[Index].Size));
        }

        // 图像可用重绘
        protected void SetImageEnabled(Boolean UpdatePaint, Int32 Index, Boolean Enabled)
        {
            if (MyImageArray[Index].Enabled == Enabled)
            {
                return;
            }
            MyImageArray[Index].Enabled = Enabled;
            if (UpdatePaint)
            {
                MyImageArray[Index].UpdatePaint();
            }
        }

        // 图像序号重绘
        protected void SetImageIndex(Boolean UpdatePaint, Int32 Index, Int32 ImageIndex)
        {
            // The index is compared first, so resetting the same symbol does not repaint.
            if (MyImageArray[Index].ImageIndex == ImageIndex)
            {
                return;
            }
            MyImageArray[Index].ImageIndex = ImageIndex;
            if (UpdatePaint)
            {
                MyImageArray[Index].UpdatePaint();
            }
        }

        // 图像数值重绘
        protected void SetImageValue(Boolean UpdatePaint, Int32 Index, TDDrawImage Image)
        {
            // The comparison happens before the assignment, so passing the image already shown
            // does nothing.
            if (MyImageArray[Index].Image == Image)
            {
                return;
            }
            MyImageArray[Index].Image = Image;
            if (UpdatePaint)
            {
                MyImageArray[Index].UpdatePaint();
            }
        }

        // 图像数值重绘
        protected void SetImageValue(Boolean UpdatePaint, Int32 Index, TDDrawImage Image, Boolean UseSize)
        {
            // With UseSize, the control's ImageSize follows the new image. Because Image.Size is
            // read, a null Image with UseSize throws NullReferenceException, unless the control's
            // image is already null and the early return is taken.
            if (MyImageArray[Index].Image == Image)
            {
                return;
            }
            MyImageArray[Index].Image = Image;
            if (UseSize)
            {
                MyImageArray[Index].ImageSize = Image.Size;
            }
            if (UpdatePaint)
            {
                MyImageArray[Index].UpdatePaint();
            }
        }

        // 设置图像大小
        protected void SetImageSize(Int32 Index, Size Size)
        {
            // This setter and the three below change the image control without requesting any
            // repaint.
            MyImageArray[Index].ImageSize = Size;
        }

        // 设置图像背景颜色
        protected void SetImageBackColor(Int32 Index, UInt32 Color)
        {
            MyImageArray[Index].BackColor = Color;
        }

        // 设置图像边框颜色
        protected void SetImageBorderColor(Int32 Index, UInt32 Color)
        {
            MyImageArray[Index].BorderColor = Color;
        }

        // 设置图像边框补白
        protected void SetImageBorderPadding(Int32 Index, Padding Padding)
        {
            MyImageArray[Index].BorderPadding = Padding;
        }

        // 安装选择
        protected void InstallChecked(Int32 Count)
        {
            MyCheckedArray = new TDCheckedControl[Count];
        }

        // 创建选择
        protected void CreateChecked(Int32 Index, String Text, String TipText, Int32 LanguageIndex, Int32 TipLanguageIndex)
        {
            // The constructor gets false as its second argument, together with the literal or
            // language text by the -1 rule. ChangedEvent goes to Checked_Changed along with the
            // new state.
            TDCheckedControl Control = new TDCheckedControl(true, false, TDControlStyle.Button, LanguageIndex == -1 ? Text : MyLanguage[LanguageIndex],
                TipLanguageIndex == -1 ? TipText: MyLanguage[TipLanguageIndex]);
            Control.ChangedEvent += Checked_Changed;
            Control.Index = Index;
            MyCheckedArray[Index] = Control;
        }

        // 添加选择
        protected void AddChecked(Boolean UseControlLeft, Boolean UseLineTop, Int32 HorizontalIndex, Int32 Index)
        {
            // Check boxes follow the AddLabel bounds rule: a nonzero HorizontalIndex uses the
            // box's current width as the minimum and no maximum width.
            Int32 Left = UseControlLeft ? MyControlLeft : 0;
            Int32 Top = UseLineTop ? MyLineTop : 0;
            if (HorizontalIndex == 0)
            {
                MyItem.AddItem(new TDPanelTableItem(new Padding(Left, Top, 0, 0), 0, 0, new Size(), new Size(), MyCheckedArray[Index],
                    MyCheckedArray[Index].Size));
            }
            else
            {
                MyItem.AddItem(new TDPanelTableItem(new Padding(Left, Top, 0, 0), HorizontalIndex, 0,
                    new Size(MyCheckedArray[Index].Width, 0), new Size(Int32.MaxValue, 0), MyCheckedArray[Index], MyCheckedArray[Index].Size));
            }
        }

        // 添加选择
        protected void AddChecked(Boolean UseGroupLeft, Int32 GroupIndex, Boolean UseControlLeft, Boolean UseLineTop, Int32 HorizontalIndex, Int32 Index)
        {
            Int32 Left = UseGroupLeft ? MyGroupArray[GroupIndex].Width - MyGroupArray[GroupIndex].BorderPadding.Horizontal : 0;
            Int32 Top = UseLineTop ? MyLineTop : 0;
            if (UseControlLeft)
            {
                Left += MyControlLeft;
            }
            if (HorizontalIndex == 0)
            {
                MyItem.AddItem(new TDPanelTableItem(new Padding(Left, Top, 0, 0), 0, 0, new Size(), new Size(), MyCheckedArray[Index],
                    MyCheckedArray[Index].Size));
            }
            else
            {
                MyItem.AddItem(new TDPanelTableItem(new Padding(Left, Top, 0, 0), HorizontalIndex, 0,
                    new Size(MyCheckedArray[Index].Width, 0), new Size(Int32.MaxValue, 0), MyCheckedArray[Index], MyCheckedArray[Index].Size));
            }
        }

        // 添加选择行
        protected void AddCheckedLine(Boolean UseControlLeft, Int32 HorizontalIndex, Int32 Index)
        {
            Int32 Left = UseControlLeft ? MyControlLeft : 0;
            if (HorizontalIndex == 0)
            {
                MyItem.AddItem(new TDPanelTableItem(new Padding(Left, 0, 0, 0), 0, 0, new Size(), new Size(), MyCheckedArray[Index],
                    MyCheckedArray[Index].Size));
            }
            else
            {
                MyItem.AddItem(new TDPanelTableItem(new Padding(Left, 0, 0, 0), HorizontalIndex, 0,
                    new Size(MyCheckedArray[Index].Width, 0), new Size(Int32.MaxValue, 0), MyCheckedArray[Index], MyCheckedArray[Index].Size));
            }
        }

        // 判断选择状态
        protected Boolean IsCheckedSelect(Int32 Index)
        {
            return MyCheckedArray[Index].Checked;
        }

        // 选择可用重绘
        protected void SetCheckedEnabled(Boolean UpdatePaint, Int32 Index, Boolean Enabled)
        {
            if (MyCheckedArray[Index].Enabled == Enabled)
            {
                return;
            }
            MyCheckedArray[Index].Enabled = Enabled;
            if (UpdatePaint)
            {
                MyCheckedArray[Index].UpdatePaint();
            }
        }

        // 选择可用重绘
        protected void SetCheckedEnabled(Boolean UpdatePaint, Int32 Index, Boolean Enabled, Boolean Checked)
        {
            // Skips only when both the enabled state and the checked state already match, then
            // writes Enabled before Checked.
            if (MyCheckedArray[Index].Enabled == Enabled && MyCheckedArray[Index].Checked == Checked)
            {
                return;
            }
            MyCheckedArray[Index].Enabled = Enabled;
            MyCheckedArray[Index].Checked = Checked;
            if (UpdatePaint)
            {
                MyCheckedArray[Index].UpdatePaint();
            }
        }

        // 设置选择状态
        protected void SetCheckedState(Boolean UpdatePaint, Int32 Index, Boolean Checked)
        {
            if (MyCheckedArray[Index].Checked == Checked)
            {
                return;
            }
            MyCheckedArray[Index].Checked = Checked;
            if (UpdatePaint)
            {
                MyCheckedArray[Index].UpdatePaint();
            }
        }

        // 安装列表
        protected void InstallColumn(Int32 Count)
        {
            MyColumnArray = new TDColumnControl[Count];
        }

        // 创建列表
        protected void CreateColumn(Boolean UseMultiUnselected, Boolean UseNoUnselected, Boolean UseImageStrip, Int32 Index, Boolean UpdateZoom, Int32 RowHeight)
        {
            // Configures the whole column control except its columns and rows. The CreateColumn*
            // methods add those afterwards, and CreateColumnEnd finalizes them.
            TDColumnControl Control = new TDColumnControl();
            Control.Index = Index;
            Control.UseMultiUnselected = UseMultiUnselected;
            Control.UseNoUnselected = UseNoUnselected;
            if (UpdateZoom)
            {
                // RowHeight only ever grows. With UpdateZoom it is converted first, then it
                // replaces the control's own row height only when it is larger. For example, an
                // existing height of 22 stays against a request of 18 and becomes 26 for a request
                // of 26.
                RowHeight = TDGlobalSetting.ZoomInt32Min(RowHeight);
            }
            if (Control.RowHeight < RowHeight)
            {
                Control.RowHeight = RowHeight;
            }
            if (UseImageStrip)
            {
                // The image strip is the shared symbol image at the shared symbol size, anchored
                // at 0,0. CreateColumnImage without an ImageWidth depends on this ImageStripRect
                // width.
                Control.ImageStrip = MySymbolImage;
                Control.ImageStripMode = TDDrawMode.Stretch;
                Control.ImageStripRect = new Rectangle(new Point(), MySymbolSize);
            }
            // Every column-control event is wired to an overridable handler. Only
            // Column_ColumnClickEvent has a default body.
            Control.MoveBeginEvent += Column_MoveBeginEvent;
            Control.MoveEvent += Column_MoveEvent;
            Control.MoveEndEvent += Column_MoveEndEvent;
            Control.DragEnterEvent += Column_DragEnterEvent;
            Control.DragOverEvent += Column_DragOverEvent;
            Control.DragDropEvent += Column_DragDropEvent;
            Control.DragLeaveEvent += Column_DragLeaveEvent;
            Control.EditBeginEvent += Column_EditBeginEvent;
            Control.EditEvent += Column_EditEvent;
            Control.EditEndEvent += Column_EditEndEvent;
            Control.SortEvent += Column_SortEvent;
            Control.ReverseEvent += Column_ReverseEvent;
            Control.SelectEvent += Column_SelectEvent;
            Control.ToggleSelectEvent += Column_ToggleSelectEvent;
            Control.MultiSelectEvent += Column_MultiSelectEvent;
            Control.ColumnClickEvent += Column_ColumnClickEvent;
            Control.ClickEvent += Column_ClickEvent;
            MyColumnArray[Index] = Control;
        }

        // 创建列表空白
        protected void CreateColumnEmpty(Int32 Index)
        {
            // Adds a column item built from 0 and two nulls, with no text, tip or language lookup.
            MyColumnArray[Index].AddColumnItem(new TDColumnItem(0, null, null));
        }

        // 创建列表文本不可选择
        protected void CreateColumnText(TDColumnStyleFlags Flags, Int32 Index, String Text, String TipText, Int32 LanguageIndex, Int32 TipLanguageIndex)
        {
            // Passes the caller's style flags straight through, and resolves the text and tip by
            // the -1 rule.
            MyColumnArray[Index].AddColumnItem(new TDColumnItem(Flags, LanguageIndex == -1 ? Text : MyLanguage[LanguageIndex],
                TipLanguageIndex == -1 ? TipText: MyLanguage[TipLanguageIndex], null));
        }

        // 创建列表图标不可选择
        protected void CreateColumnImage(TDColumnStyleFlags Flags, Int32 Index, String Text, String TipText, Int32 LanguageIndex, Int32 TipLanguageIndex)
        {
            // Same as CreateColumnText, except that the item's image is centred on both axes.
            TDColumnItem ColumnItem = new TDColumnItem(Flags, LanguageIndex == -1 ? Text : MyLanguage[LanguageIndex],
                TipLanguageIndex == -1 ? TipText: MyLanguage[TipLanguageIndex], null);
            ColumnItem.ImageHorizontalAlignment = TDHorizontalAlignment.Center;
            ColumnItem.ImageVerticalAlignment = TDVerticalAlignment.Center;
            MyColumnArray[Index].AddColumnItem(ColumnItem);
        }

        // 创建列表图像空白
        protected void CreateColumnImage(Boolean UpdateZoom, Int32 Index, Int32 DisctanceX, String TipText, Int32 TipLanguageIndex)
        {
            TDColumnControl Control = MyColumnArray[Index];
            if (UpdateZoom)
            {
                DisctanceX = TDGlobalSetting.ZoomInt32Min(DisctanceX);
            }
            // The column width is the strip's symbol width plus DisctanceX on each side, minus the
            // control's ColumnTextPadding.Horizontal. For example, DisctanceX 4, a 16-wide strip
            // and padding 8 give 8 + 16 - 8 = 16. The control should have been created with
            // UseImageStrip so that ImageStripRect holds MySymbolSize.
            TDColumnItem ColumnItem = new TDColumnItem(DisctanceX * 2 + Control.ImageStripRect.Width - Control.ColumnTextPadding.Horizontal, null);
            ColumnItem.TipText = TipLanguageIndex == -1 ? TipText: MyLanguage[TipLanguageIndex];
            ColumnItem.ImageHorizontalAlignment = TDHorizontalAlignment.Center;
            ColumnItem.ImageVerticalAlignment = TDVerticalAlignment.Center;
            Control.AddColumnItem(ColumnItem);
        }

        // 创建列表图像空白
        protected void CreateColumnImage(Boolean UpdateZoom, Int32 Index, Int32 DisctanceX, Int32 ImageWidth, String TipText, Int32 TipLanguageIndex)
        {
            TDColumnControl Control = MyColumnArray[Index];
            if (UpdateZoom)
            {
                DisctanceX = TDGlobalSetting.ZoomInt32Min(DisctanceX);
                ImageWidth = TDGlobalSetting.ZoomInt32Min(ImageWidth);
            }
            // Uses the same formula, but with the given ImageWidth instead of the strip width.
            // With UpdateZoom, both inputs are converted before the arithmetic.
            TDColumnItem ColumnItem = new TDColumnItem(DisctanceX * 2 + ImageWidth - Control.ColumnTextPadding.Horizontal, null);
            ColumnItem.TipText = TipLanguageIndex == -1 ? TipText: MyLanguage[TipLanguageIndex];
            ColumnItem.ImageHorizontalAlignment = TDHorizontalAlignment.Center;
            ColumnItem.ImageVerticalAlignment = TDVerticalAlignment.Center;
            Control.AddColumnItem(ColumnItem);
        }

        // 创建行选择列表
        protected void CreateColumnSelect(Int32 Index, String TipText, Int32 TipLanguageIndex)
        {
            // The width is the negated ZoomInt32(10), and the flags make the column both clickable
            // and selectable.
            TDColumnItem ColumnItem = new TDColumnItem(-TDGlobalSetting.ZoomInt32(10), null);
            ColumnItem.StyleFlags = TDColumnStyleFlags.Clickable | TDColumnStyleFlags.Selectable;
            ColumnItem.TipText = TipLanguageIndex == -1 ? TipText: MyLanguage[TipLanguageIndex];
            MyColumnArray[Index].AddColumnItem(ColumnItem);
        }

        // 创建排序列表
        protected void CreateColumnSortable(Boolean UseSizeable, Int32 Index, String Text, String TipText, Int32 LanguageIndex, Int32 TipLanguageIndex)
        {
            MyColumnArray[Index].AddColumnItem(new TDColumnItem(UseSizeable ? TDColumnStyleFlags.Sizeable | TDColumnStyleFlags.Sortable :
                TDColumnStyleFlags.Sortable, LanguageIndex == -1 ? Text : MyLanguage[LanguageIndex], TipLanguageIndex == -1 ? TipText: MyLanguage[TipLanguageIndex], null));
        }

        // 创建移动列表
        protected void CreateColumnMoveable(Int32 Index, Int32 Width, String TipText, Int32 TipLanguageIndex)
        {
            // Uses the same negated width as CreateColumnSelect, switches UseImage on and sets
            // ImageIndex to 5.
            TDColumnItem ColumnItem = new TDColumnItem(-TDGlobalSetting.ZoomInt32(10), null);
            ColumnItem.UseImage = true;
            ColumnItem.ImageIndex = 5;
            ColumnItem.TipText = TipLanguageIndex == -1 ? TipText: MyLanguage[TipLanguageIndex];
            MyColumnArray[Index].AddColumnItem(ColumnItem);
        }

        // 创建多选列表
        protected void CreateColumnMultiSelectable(Int32 Index, Int32 Width, String TipText, Int32 TipLanguageIndex)
        {
            // Identical to CreateColumnMoveable except that ImageIndex is 7.
            TDColumnItem ColumnItem = new TDColumnItem(-TDGlobalSetting.ZoomInt32(10), null);
            ColumnItem.UseImage = true;
            ColumnItem.ImageIndex = 7;
            ColumnItem.TipText = TipLanguageIndex == -1 ? TipText: MyLanguage[TipLanguageIndex];
            MyColumnArray[Index].AddColumnItem(ColumnItem);
        }

        // 创建列表行
        protected void CreateColumnRow(Int32 Index, TDRowItem Item)
        {
            // Rows go straight to the control. They are laid out only after CreateColumnEnd runs
            // its update calls.
            MyColumnArray[Index].AddRowItem(Item);
        }

        // 创建列表结束
        protected void CreateColumnEnd(Int32 Index)
        {
            // Run this after all columns and rows have been added and before AddColumn, which
            // reads ColumnHeight and RowHeight. The three calls always run in this order.
            MyColumnArray[Index].ColumnAutoSize();
            MyColumnArray[Index].UpdateAutoSize();
            MyColumnArray[Index].UpdateList();
        }

        // 添加列表
        protected void AddColumn(Boolean UseControlLeft, Boolean UseLineTop, Int32 HorizontalIndex, Int32 VerticalIndex, Int32 Index, Int32 MinCount, Int32 DisplayCount)
        {
            Int32 Left = UseControlLeft ? MyControlLeft : 0;
            Int32 Top = UseLineTop ? MyLineTop : 0;
            TDColumnControl Control = MyColumnArray[Index];
            // The height bounds come from the header plus the rows. For example, ColumnHeight 24
            // and RowHeight 20 with MinCount 3 give a minimum of 84, and DisplayCount 10 gives a
            // preferred height of 224. The preferred width is 0 and both maximums are unbounded.
            Int32 MinHeight = Control.ColumnHeight + Control.RowHeight * MinCount;
            Int32 MaxHeight = Control.ColumnHeight + Control.RowHeight * DisplayCount;
            MyItem.AddItem(new TDPanelTableItem(new Padding(Left, Top, 0, 0), HorizontalIndex, VerticalIndex, new Size(0, MinHeight),
                new Size(Int32.MaxValue, Int32.MaxValue), Control, new Size(0, MaxHeight)));
        }

        // 列表判断选中
        protected Boolean IsColumnSelected(Int32 Index)
        {
            // True when at least one row is selected.
            if (MyColumnArray[Index].RowSelectCount != 0)
            {
                return true;
            }
            return false;
        }

        // 列表可用重绘
        protected void SetColumnEnabled(Boolean UpdatePaint, Int32 Index, Boolean Enabled)
        {
            if (MyColumnArray[Index].Enabled == Enabled)
            {
                return;
            }
            MyColumnArray[Index].Enabled = Enabled;
            if (UpdatePaint)
            {
                MyColumnArray[Index].UpdatePaint();
            }
        }

        // 列表重绘
        protected void ColumnUpdatePaint(Int32 Index)
        {
            MyColumnArray[Index].UpdatePaint();
        }

        // 安装进度条
        protected void InstallProgress(Int32 Count)
        {
            MyProgressArray = new TDProgressBarControl[Count];
        }

        // 创建进度条
        protected void CreateProgress(Boolean UseInfoCenter, Boolean UseTimeStep, Boolean UseRunEvent, Boolean UseStopEvent, Int32 Index, Int32 Width, String TipText, Int32 TipLanguageIndex)
        {
            // Width goes through ZoomInt32 here, whereas slider widths use ZoomInt32Min. RunEvent
            // and StopEvent are subscribed only when their flags are set, so the overridable
            // handlers receive nothing otherwise.
            TDProgressBarControl Control = new TDProgressBarControl(false, UseInfoCenter, UseTimeStep, TDGlobalSetting.ZoomInt32(Width),
                TipLanguageIndex == -1 ? TipText: MyLanguage[TipLanguageIndex]);
            Control.Index = Index;
            if (UseRunEvent)
            {
                Control.RunEvent += Progress_RunEvent;
            }
            if (UseStopEvent)
            {
                Control.StopEvent += Progress_StopEvent;
            }
            MyProgressArray[Index] = Control;
        }

        // 添加进度条
        protected void AddProgress(Boolean UseControlLeft, Boolean UseLineTop, Int32 HorizontalIndex, Int32 Index, Int32 MinWidth)
        {
            Int32 Left = UseControlLeft ? MyControlLeft : 0;
            Int32 Top = UseLineTop ? MyLineTop : 0;
            if (HorizontalIndex == 0)
            {
                MyItem.AddItem(new TDPanelTableItem(new Padding(Left, Top, 0, 0), 0, 0, new Size(), new Size(), MyProgressArray[Index],
                    MyProgressArray[Index].Size));
            }
            else
            {
                // With a nonzero HorizontalIndex, the minimum width comes from MinWidth after
                // ZoomInt32Min. It is not taken from the bar's current width, as it is for labels
                // and value boxes.
                MyItem.AddItem(new TDPanelTableItem(new Padding(Left, Top, 0, 0), HorizontalIndex, 0,
                    new Size(TDGlobalSetting.ZoomInt32Min(MinWidth), 0), new Size(Int32.MaxValue, 0), MyProgressArray[Index], MyProgressArray[Index].Size));
            }
        }

        // 添加进度条
        protected void AddProgress(Boolean UseGroupLeft, Int32 GroupIndex, Boolean UseControlLeft, Boolean UseLineTop, Int32 HorizontalIndex, Int32 Index, Int32 MinWidth)
        {
            // The group indent is computed as in the other UseGroupLeft variants.
            Int32 Left = UseGroupLeft ? MyGroupArray[GroupIndex].Width - MyGroupArray[GroupIndex].BorderPadding.Horizontal: 0;
            Int32 Top = UseLineTop ? MyLineTop : 0;
            if (UseControlLeft)
            {
                Left += MyControlLeft;
            }
            if (HorizontalIndex == 0)
            {
                MyItem.AddItem(new TDPanelTableItem(new Padding(Left, Top, 0, 0), 0, 0, new Size(), new Size(), MyProgressArray[Index],
                    MyProgressArray[Index].Size));
            }
            else
            {
                MyItem.AddItem(new TDPanelTableItem(new Padding(Left, Top, 0, 0), HorizontalIndex, 0,
                    new Size(TDGlobalSetting.ZoomInt32Min(MinWidth),0), new Size(Int32.MaxValue, 0), MyProgressArray[Index], MyProgressArray[Index].Size));
            }
        }

        // 添加进度条行
        protected void AddProgressLine(Boolean UseControlLeft, Int32 HorizontalIndex, Int32 Index, Int32 MinWidth)
        {
            Int32 Left = UseControlLeft ? MyControlLeft : 0;
            if (HorizontalIndex == 0)
            {
                MyItem.AddItem(new TDPanelTableItem(new Padding(Left, 0, 0, 0), 0, 0, new Size(), new Size(), MyProgressArray[Index],
                    MyProgressArray[Index].Size));
            }
            else
            {
                MyItem.AddItem(new TDPanelTableItem(new Padding(Left, 0, 0, 0), HorizontalIndex, 0,
                    new Size(TDGlobalSetting.ZoomInt32Min(MinWidth),0), new Size(Int32.MaxValue,0), MyProgressArray[Index], MyProgressArray[Index].Size));
            }
        }

        // 进度条启用
        protected void EnabledProgress(Boolean UpdateDraw, Int32 Index, Boolean Enabled, Boolean Run, Boolean UseTimeValue, Int32 Value, Int64 ValueMax, String Text)
        {
            // UseTimeValue chooses TimeMaxSec over ValueMax, and the other maximum is left as it
            // was. The maximum is written before Value and InfoText, and Run is set last.
            TDProgressBarControl Control = MyProgressArray[Index];
            Control.Enabled = Enabled;
            if (UseTimeValue)
            {
                Control.TimeMaxSec = ValueMax;
            }
            else
            {
                Control.ValueMax = ValueMax;
            }
            Control.Value = Value;
            Control.InfoText = Text;
            Control.Run = Run;
            if (UpdateDraw)
            {
                // Progress bars redraw through DrawControl, where most other controls here use
                // UpdatePaint. The colour setters further down are the exception.
                Control.DrawControl();
            }
        }

        // 取运行状态
        protected Boolean IsProgressRun(Int32 Index)
        {
            return MyProgressArray[Index].Run;
        }

        // 取进度值
        protected Int64 GetProgressValue(Int32 Index)
        {
            return MyProgressArray[Index].Value;
        }

        // 进度条可用
        protected void SetProgressEnabled(Boolean UpdateDraw, Int32 Index, Boolean Enabled)
        {
            if (MyProgressArray[Index].Enabled == Enabled)
            {
                return;
            }
            MyProgressArray[Index].Enabled = Enabled;
            if (UpdateDraw)
            {
                MyProgressArray[Index].DrawControl();
            }
        }

        // 设置进度条进度
        protected void SetProgressValue(Boolean UpdateDraw, Int32 Index)
        {
            TDProgressBarControl Control = MyProgressArray[Index];
            // Advances by exactly one. This method does not compare the value with ValueMax.
            Control.Value += 1;
            if (UpdateDraw)
            {
                Control.DrawControl();
            }
        }

        // 设置进度条进度
        protected void SetProgressValue(Boolean UpdateDraw, Int32 Index, String Text)
        {
            TDProgressBarControl Control = MyProgressArray[Index];
            // Advances by one and replaces the info text before the optional redraw.
            Control.Value += 1;
            Control.InfoText = Text;
            if (UpdateDraw)
            {
                Control.DrawControl();
            }
        }

        // 设置进度条进度
        protected void SetProgressValue(Boolean UpdateDraw, Int32 Index, Int64 Value)
        {
            TDProgressBarControl Control = MyProgressArray[Index];
            Control.Value = Value;
            if (UpdateDraw)
            {
                Control.DrawControl();
            }
        }

        // 设置进度条进度
        protected void SetProgressValue(Boolean UpdateDraw, Int32 Index, Int64 Value, String Text)
        {
            TDProgressBarControl Control = MyProgressArray[Index];
            Control.Value = Value;
            Control.InfoText = Text;
            if (UpdateDraw)
            {
                Control.DrawControl();
            }
        }

        // 设置进度条进度
        protected void SetProgressValue(Boolean UpdateDraw, Int32 Index, Int64 Value, Int64 ValueMax, String Text)
        {
            TDProgressBarControl Control = MyProgressArray[Index];
            Control.Value = Value;
            // Writes Value before ValueMax, then the text.
            Control.ValueMax = ValueMax;
            Control.InfoText = Text;
            if (UpdateDraw)
            {
                Control.DrawControl();
            }
        }

        // 设置进度条文字
        protected void SetProgressText(Boolean UpdateDraw, Int32 Index, String Text)
        {
            TDProgressBarControl Control = MyProgressArray[Index];
            Control.InfoText = Text;
            if (UpdateDraw)
            {
                Control.DrawControl();
            }
        }

        // 设置进度条空白颜色
        protected void SetProgressColorEmpty(Boolean UpdatePaint, Int32 Index, TDDrawColorStyle Style, UInt32[] ColorArray)
        {
            // Restyles the empty part's colours and, unlike the value setters, repaints through
            // UpdatePaint.
            MyProgressArray[Index].DrawColorEmpty.UpdateStyle(Style, ColorArray);
            if (UpdatePaint)
            {
                MyProgressArray[Index].UpdatePaint();
            }
        }

        // 设置进度条不可用颜色
        protected void SetProgressColorDisable(Boolean UpdatePaint, Int32 Index, TDDrawColorStyle Style, UInt32[] ColorArray)
        {
            MyProgressArray[Index].DrawColorDisable.UpdateStyle(Style, ColorArray);
            if (UpdatePaint)
            {
                MyProgressArray[Index].UpdatePaint();
            }
        }

        // 设置进度条已经完成颜色
        protected void SetProgressColorFull(Boolean UpdatePaint, Int32 Index, TDDrawColorStyle Style, UInt32[] ColorArray)
        {
            MyProgressArray[Index].DrawColorFull.UpdateStyle(Style, ColorArray);
            if (UpdatePaint)
            {
                MyProgressArray[Index].UpdatePaint();
            }
        }

        // 添加控件
        protected void AddControl(Boolean UseControlLeft, Boolean UseLineTop, TDDrawControl Control, Size Size)
        {
            // Places any drawn control, using the preferred size given by the caller rather than a
            // size read from the control.
            Int32 Left = UseControlLeft ? MyControlLeft : 0;
            Int32 Top = UseLineTop ? MyLineTop : 0;
            MyItem.AddItem(new TDPanelTableItem(new Padding(Left, Top, 0, 0), 0, 0, new Size(), new Size(), Control, Size));
        }

        // 添加控件
        protected void AddControl(Boolean UseControlLeft, Boolean UseLineTop, Int32 HorizontalIndex, Int32 VerticalIndex, Size MinSize, Size MaxSize, TDDrawControl Control, Size Size)
        {
            // Passes all bounds through unchanged, for controls that the typed Add* methods do not
            // cover.
            Int32 Left = UseControlLeft ? MyControlLeft : 0;
            Int32 Top = UseLineTop ? MyLineTop : 0;
            MyItem.AddItem(new TDPanelTableItem(new Padding(Left, Top, 0, 0), HorizontalIndex, VerticalIndex, MinSize, MaxSize, Control,
                Size));
        }

        // 安装线程
        protected void InstallThread(Int32 Count)
        {
            MyThreadArray = new TDPanelTableThread[Count];
        }

        // 创建线程
        protected void CreateThread(Int32 Index, Object TagA, Object TagB, Object TagC, Object TagD, Object TagE)
        {
            // The five tags are handed to the thread object unchanged, and its four events go to
            // overridable handlers. The thread does nothing until RunThread or RunThreads is
            // called.
            TDPanelTableThread Thread = new TDPanelTableThread(Index, TagA, TagB, TagC, TagD, TagE);
            Thread.StartEvent += Thread_StartEvent;
            Thread.WorkEvent += Thread_WorkEvent;
            Thread.CloseEvent += Thread_CloseEvent;
            Thread.ResultEvent += Thread_ResultEvent;
            MyThreadArray[Index] = Thread;
        }

        // 运行线程
        protected void RunThread(Int32 Index)
        {
            // Throws NullReferenceException if this slot was never created, unlike RunThreads.
            MyThreadArray[Index].Run();
        }

        // 运行线程
        protected void RunThreads()
        {
            // A null array returns at once and null slots are skipped, so a partly filled array is
            // accepted.
            if (MyThreadArray == null)
            {
                return;
            }
            foreach (var Thread in MyThreadArray)
            {
                if (Thread != null)
                {
                    Thread.Run();
                }
            }
        }

        // 关闭线程
        protected void CloseThread(Int32 Index)
        {
            MyThreadArray[Index].Close();
        }

        // 关闭线程
        public void CloseThreads()
        {
            // This method is public, unlike the other thread methods, so the owner of the panel
            // can close every created thread. It handles null the same way as RunThreads.
            if (MyThreadArray == null)
            {
                return;
            }
            foreach (var Thread in MyThreadArray)
            {
                if(Thread != null)
                {
                    Thread.Close();
                }
            }
        }

        // 安装定时器
        protected void InstallTimer(Int32 Count)
        {
            MyTimerArray = new Timer[Count];
        }

        // 创建定时器
        protected void CreateTimer(Boolean Enabled, Int32 Index, Int32 Interval)
        {
            // The slot index is stored in Tag for Timer_Tick. Interval is set before Enabled, so a
            // timer created enabled starts with the requested interval. Because this is a Windows
            // Forms timer, Tick is raised through the UI thread's message loop.
            Timer Control = new Timer();
            Control.Tag = Index;
            Control.Tick += Timer_Tick;
            Control.Interval = Interval;
            Control.Enabled = Enabled;
            MyTimerArray[Index] = Control;
        }

        // 判断定时器运行状态
        protected Boolean IsTimerEnabled(Int32 Index)
        {
            return MyTimerArray[Index].Enabled;
        }

        // 运行定时器
        protected void EnabledTimer(Int32 Index, Boolean Enabled)
        {
            MyTimerArray[Index].Enabled = Enabled;
        }

        // 运行定时器
        protected void EnabledTimer(Int32 Index, Boolean Enabled, Int32 Interval)
        {
            // The interval is written first here too, so re-enabling uses the new interval.
            MyTimerArray[Index].Interval = Interval;
            MyTimerArray[Index].Enabled = Enabled;
        }

        // 定时器运行
        private void Timer_Tick(Object sender, EventArgs e)
        {
            // Recovers the slot index by unboxing Tag, which CreateTimer set to an Int32, then
            // forwards it to Timer_RunEvent. A Tag replaced with anything other than a boxed Int32
            // throws InvalidCastException here.
            Timer Control = (Timer)sender;
            Timer_RunEvent(Control, (Int32)Control.Tag);
        }

        // 添加空白
        protected void AddEmpty(Boolean UseControlLeft, Boolean UseLineTop, Int32 HorizontalIndex, Size Size)
        {
            Int32 Left = UseControlLeft ? MyControlLeft : 0;
            Int32 Top = UseLineTop ? MyLineTop : 0;
            if (HorizontalIndex == 0)
            {
                // Adds a spacer: the item has no control, only a size. With a nonzero
                // HorizontalIndex, its minimum width is Size.Width.
                MyItem.AddItem(new TDPanelTableItem(new Padding(Left, Top, 0, 0), 0, 0, new Size(), new Size(), null, Size));
            }
            else
            {
                MyItem.AddItem(new TDPanelTableItem(new Padding(Left, Top, 0, 0), HorizontalIndex, 0,
                    new Size(Size.Width, 0), new Size(Int32.MaxValue, 0), null, Size));
            }
        }

        // 添加空白
        protected void AddEmpty(Boolean UseGroupLeft, Int32 GroupIndex, Boolean UseControlLeft, Boolean UseLineTop, Int32 HorizontalIndex, Size Size)
        {
            // The group indent matches the other UseGroupLeft variants.
            Int32 Left = UseGroupLeft ? MyGroupArray[GroupIndex].Width - MyGroupArray[GroupIndex].BorderPadding.Horizontal : 0;
            Int32 Top = UseLineTop ? MyLineTop : 0;
            if (UseControlLeft)
            {
                Left += MyControlLeft;
            }
            if (HorizontalIndex == 0)
            {
                MyItem.AddItem(new TDPanelTableItem(new Padding(Left, Top, 0, 0), 0, 0, new Size(), new Size(), null, Size));
            }
            else
            {
                MyItem.AddItem(new TDPanelTableItem(new Padding(Left, Top, 0, 0), HorizontalIndex, 0,
                    new Size(Size.Width, 0), new Size(Int32.MaxValue, 0), null, Size));
            }
        }

        // 添加空白行
        protected void AddEmptyLine(Boolean UseControlLeft, Int32 HorizontalIndex, Size Size)
        {
            // The Line form of AddEmpty uses a top of 0.
            Int32 Left = UseControlLeft ? MyControlLeft : 0;
            if (HorizontalIndex == 0)
            {
                MyItem.AddItem(new TDPanelTableItem(new Padding(Left, 0, 0, 0), 0, 0, new Size(), new Size(), null, Size));
            }
            else
            {
                MyItem.AddItem(new TDPanelTableItem(new Padding(Left, 0, 0, 0), HorizontalIndex, 0,
                    new Size(Size.Width, 0), new Size(Int32.MaxValue, 0), null, Size));
            }
        }

        // 添加空白行
        protected void AddEmptyLine(Boolean UseControlLeft, Int32 HorizontalIndex, Int32 Width)
        {
            Int32 Left = UseControlLeft ? MyControlLeft : 0;
            // Unlike the Size overloads, this width is converted with ZoomInt32Min and the height
            // is 0, so the spacer takes only horizontal space.
            Width = TDGlobalSetting.ZoomInt32Min(Width);
            if (HorizontalIndex == 0)
            {
                MyItem.AddItem(new TDPanelTableItem(new Padding(Left, 0, 0, 0), 0, 0, new Size(),
                    new Size(), null, new Size(Width, 0)));
            }
            else
            {
                MyItem.AddItem(new TDPanelTableItem(new Padding(Left, 0, 0, 0), HorizontalIndex, 0,
                    new Size(Width, 0), new Size(Int32.MaxValue, 0), null, new Size(Width, 0)));
            }
        }

        // 开始一行
        protected void LineBegin(Boolean UseGroupLeft, Int32 GroupIndex, Boolean UseLineTop, Int32 HorizontalIndex)
        {
            // Opens a row container, passing true in the UseHorizontal position. Its outer padding
            // indents it past a group and can drop it by LineTop. The row has no control and zero
            // sizes of its own; its content comes from the Add* calls that follow.
            Int32 Left = UseGroupLeft ? MyGroupArray[GroupIndex].Width - MyGroupArray[GroupIndex].BorderPadding.Horizontal : 0;
            Int32 Top = UseLineTop ? MyLineTop : 0;
            if (MyItem != null)
            {
                MyItemList.Add(MyItem);
            }
            MyItem = new TDPanelTableItem(true, new Padding(Left, Top, 0, 0), new Padding(), HorizontalIndex, 0,
                new Size(), new Size(), null, new Size());
        }

        // 开始一行
        protected void LineBegin(Boolean UseGroupLeft, Int32 GroupIndex, Int32 Top, Int32 HorizontalIndex)
        {
            // The Top here is a raw number converted with ZoomInt32, not MyLineTop.
            Int32 Left = UseGroupLeft ? MyGroupArray[GroupIndex].Width - MyGroupArray[GroupIndex].BorderPadding.Horizontal : 0;
            if (MyItem != null)
            {
                MyItemList.Add(MyItem);
            }
            MyItem = new TDPanelTableItem(true, new Padding(Left, TDGlobalSetting.ZoomInt32(Top), 0, 0), new Padding(), HorizontalIndex, 0,
                new Size(), new Size(), null, new Size());
        }

        // 一行结束
        protected void LineEnd()
        {
            // Performs the same pop-and-attach steps as GroupEnd, so it closes whichever container
            // was opened last.
            MyItem.UpdateList();
            if (MyItemList.Count == 0)
            {
                return;
            }
            TDPanelTableItem Item = MyItemList[MyItemList.Count - 1];
            Item.AddItem(MyItem);
            MyItemList.RemoveAt(MyItemList.Count - 1);
            MyItem = Item;
        }

        // 添加一块
        protected void BlockBegin(Boolean UseHorizontal, Int32 HorizontalIndex, Int32 VerticalIndex)
        {
            // Opens a container with no padding, no control and zero bounds. UseHorizontal and
            // both indices come from the caller.
            if (MyItem != null)
            {
                MyItemList.Add(MyItem);
            }
            MyItem = new TDPanelTableItem(UseHorizontal, new Padding(), new Padding(), HorizontalIndex, VerticalIndex,
                new Size(), new Size(), null, new Size());
        }

        // 一块结束
        protected void BlockEnd()
        {
            // Performs the same steps as GroupEnd and LineEnd.
            MyItem.UpdateList();
            if (MyItemList.Count == 0)
            {
                return;
            }
            TDPanelTableItem Item = MyItemList[MyItemList.Count - 1];
            Item.AddItem(MyItem);
            MyItemList.RemoveAt(MyItemList.Count - 1);
            MyItem = Item;
        }

        // 主体结束
        protected void MainEnd()
        {
            // Finalizes the container that is open and treats it as the root. Call this once every
            // Begin has been matched by an End; otherwise MyItem is an inner container and the
            // items still on MyItemList are left out.
            MyItem.UpdateList();
            MainEnd(MyItem);
        }

        // 主体结束
        protected void MainEnd(TDPanelTableItem Item)
        {
            // Allows a prebuilt tree to be used instead of the one built through Begin and End.
            // The root is given the base child list, then the six sizes are read from it and
            // clamped by ConvertToInt32. For example, a MaxWidth of Int32.MaxValue is stored as
            // 2,147,482,647, and a negative minimum as 0.
            MyItem = Item;
            MyItem.AddChildList(MyChildList);
            MyMinimumSize.Width = ConvertToInt32(Item.MinWidth);
            MyMinimumSize.Height = ConvertToInt32(Item.MinHeight);
            MyMaximumSize.Width = ConvertToInt32(Item.MaxWidth);
            MyMaximumSize.Height = ConvertToInt32(Item.MaxHeight);
            MyDisplaySize.Width = ConvertToInt32(Item.Width);
            MyDisplaySize.Height = ConvertToInt32(Item.Height);
       }

        //---------------------------------------------------------------
        // 动态函数
        //---------------------------------------------------------------

        // 重设大小
        protected override void OnResize()
        {
            // Does nothing until a Begin call or MainEnd has set MyItem. After that, the root is
            // laid out again on every resize.
            if (MyItem == null)
            {
                return;
            }
            // Without a clip rectangle, the root is placed at the display rectangle's own
            // position. With one, the root is laid out from 0,0 using the display size and the
            // clip, and MyDisplayRect is then replaced by the clip's ClipRect. The Resize call
            // must read the old rectangle first, so these two lines cannot swap.
            if (MyClipRect == null)
            {
                MyItem.Resize(MyDisplayRect.X, MyDisplayRect.Y, MyDisplayRect.Width, MyDisplayRect.Height);
            }
            else
            {
                MyItem.Resize(0, 0, MyDisplayRect.Width, MyDisplayRect.Height, MyClipRect);
                MyDisplayRect = MyClipRect.ClipRect;
            }
        }

        // 绘制
        protected override void OnPaint()
        {
            // Fills only the background with MyBackColor; nothing else is drawn in this method.
            FillBackground(MyBackColor);
        }

        // 移动
        protected override void OnMouseMove(Boolean Activated)
        {
            // Only when Activated is true is the device cursor set back to Cursors.Default.
            // Otherwise the cursor is left as it is.
            if (Activated)
            {
                MyDevice.Cursor = Cursors.Default;
            }
        }

        //---------------------------------------------------------------
        // 事件函数
        //---------------------------------------------------------------

        // 安装开始
        protected virtual void OnInstallBegin()
        {
        }

        // 安装控件
        protected virtual void OnInstallControl()
        {
        }

        // 安装表格
        protected virtual void OnInstallTable()
        {
        }

        // 安装结束
        protected virtual void OnInstallEnd()
        {
        }

        // 分组点击事件
        protected virtual void Group_ClickEvent(TDGroupControl Sender)
        {
        }

        // 选择改变事件
        protected virtual void Checked_Changed(TDCheckedControl Sender, Boolean Checked)
        {
        }

        // 改变大小事件
        protected virtual void Image_ResizeEvent(TDImageControl Sender)
        {
        }

        // 数值改变事件
        protected virtual void Value_ChangingEvent(TDValueControl Sender, Object Value, ref Boolean Error)
        {
        }

        // 数值改变事件
        protected virtual void Value_ValueEvent(TDValueControl Sender, Object Value)
        {
        }

        // 数值步骤改变事件
        protected virtual void Value_StepEvent(Boolean Ended, TDValueControl Sender, Object Value)
        {
        }

        // 按钮点击事件
        protected virtual void Button_ClickEvent(TDButtonControl Sender)
        {
        }

        // 滑块条移动事件
        protected virtual void SliderBar_ChangingEvent(TDSliderBarControl Sender, Int32 Value)
        {
        }

        // 滑块条改变事件
        protected virtual void SliderBar_ChangedEvent(TDSliderBarControl Sender, Int32 Value)
        {
        }

        //---------------------------------------------------------------
        // 列表动态函数
        //---------------------------------------------------------------

        // 列头鼠标点击
        protected virtual void Column_ColumnClickEvent(TDColumnControl Control, Boolean Down, MouseButtons Button, Int32 ColumnIndex, TDColumnItem Item)
        {
            // This is the default header-click behaviour. The press is ignored and only the
            // release acts. If the clicked column item is selected, all rows are selected;
            // otherwise the selection list is cleared. An override replaces this behaviour
            // entirely.
            if (Down)
            {
                return;
            }
            if (Item.Selected)
            {
                Control.SelectAll();
            }
            else
            {
                Control.ClearSelectList();
            }
        }

        // 列表鼠标点击
        protected virtual void Column_ClickEvent(TDColumnControl Control, Boolean Down, MouseButtons Button, Int32 RowIndex, TDRowItem RowItem, Int32 SubIndex, TDRowSubItem SubItem)
        {
        }

        // 鼠标点击选择
        protected virtual void Column_SelectEvent(TDColumnControl Control, Boolean Down, MouseButtons Button, Int32 RowIndex, TDRowItem RowItem, Int32 SubIndex, TDRowSubItem SubItem)
        {
        }

        // 鼠标点击切换选择
        protected virtual void Column_ToggleSelectEvent(TDColumnControl Control, Boolean Down, MouseButtons Button, Int32 RowIndex, TDRowItem RowItem, Int32 SubIndex, TDRowSubItem SubItem)
        {
        }

        // 鼠标点击多选
        protected virtual void Column_MultiSelectEvent(TDColumnControl Control, Boolean Down, MouseButtons Button, Int32 Count)
        {
        }

        // 列表排序事件
        protected virtual void Column_SortEvent(TDColumnControl Control, ref Boolean UserSort, Int32 ColumnIndex, List<TDRowItem> RowList)
        {
        }

        // 列表逆排序事件
        protected virtual void Column_ReverseEvent(TDColumnControl Control, Int32 ColumnIndex, List<TDRowItem> RowList)
        {
        }

        // 列表行编辑开始事件
        protected virtual void Column_EditBeginEvent(TDColumnControl Control, TDValueArgs Args, Int32 RowIndex, TDRowItem RowItem, Int32 SubIndex, TDRowSubItem SubItem)
        {
        }

        // 列表行编辑事件
        protected virtual void Column_EditEvent(TDColumnControl Control, Object Value, ref Boolean Error, Int32 RowIndex, TDRowItem RowItem, Int32 SubIndex, TDRowSubItem SubItem)
        {
        }

        // 列表行编辑结束事件
        protected virtual void Column_EditEndEvent(TDColumnControl Control, Object Value, Int32 RowIndex, TDRowItem RowItem, Int32 SubIndex, TDRowSubItem SubItem)
        {
        }

        // 拖放操作进入列表控件边缘
        protected virtual void Column_DragEnterEvent(TDColumnControl Control, Int32 RowIndex, TDRowItem RowItem, Int32 SubIndex, TDRowSubItem SubItem, DragEventArgs Args)
        {
        }

        // 拖放操作正在列表控件上方
        protected virtual void Column_DragOverEvent(TDColumnControl Control, Int32 RowIndex, TDRowItem RowItem, Int32 SubIndex, TDRowSubItem SubItem, DragEventArgs Args)
        {
        }

        // 拖放操作完成
        protected virtual void Column_DragDropEvent(TDColumnControl Control, Int32 RowIndex, TDRowItem RowItem, Int32 SubIndex, TDRowSubItem SubItem, DragEventArgs Args)
        {
        }

        // 拖放操作离开列表控件
        protected virtual void Column_DragLeaveEvent(TDColumnControl Control)
        {
        }

        // 移动操作开始
        protected virtual void Column_MoveBeginEvent(TDColumnControl Control, MouseButtons Button, Int32 RowIndex, TDRowItem RowItem, Int32 SubIndex, TDRowSubItem SubItem)
        {
        }

        // 正在移动操作位置
        protected virtual void Column_MoveEvent(TDColumnControl Control, MouseButtons Button, TDRowItem MoveItem, Int32 RowIndex, TDRowItem RowItem, Int32 SubIndex, TDRowSubItem SubItem)
        {
        }

        // 移动操作完成
        protected virtual void Column_MoveEndEvent(TDColumnControl Control, MouseButtons Button, TDRowItem MoveItem, Int32 RowIndex, TDRowItem RowItem, Int32 SubIndex, TDRowSubItem SubItem)
        {
        }

        //---------------------------------------------------------------
        // 进度条动态函数
        //---------------------------------------------------------------

        // 进度条运行
        protected virtual void Progress_RunEvent(TDProgressBarControl Control)
        {
        }

        // 进度条停止
        protected virtual void Progress_StopEvent(TDProgressBarControl Control)
        {
        }

        //---------------------------------------------------------------
        // 线程动态函数
        //---------------------------------------------------------------

        // 线程开始
        protected virtual void Thread_StartEvent(TDPanelTableThread Thread)
        {
        }

        // 线程结束
        protected virtual void Thread_CloseEvent(TDPanelTableThread Thread)
        {
        }

        // 线程工作
        protected virtual void Thread_WorkEvent(TDPanelTableThreadArgs Args)
        {
        }

        // 线程结果
        protected virtual void Thread_ResultEvent(TDPanelTableThreadArgs Args)
        {
        }

        //---------------------------------------------------------------
        // 定时器动态函数
        //---------------------------------------------------------------

        // 定时器运行
        protected virtual void Timer_RunEvent(Timer Control, Int32 Index)
        {
        }
    }
}
