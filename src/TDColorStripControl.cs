/*
 * Draws a horizontal strip scaled to a maximum value. Each item fills the span from its begin
 * value to its end value as a colored block with a pin above it, and also appears in a list below
 * the strip as a colored dot with text. Callers add or change items, then call UpdateList so the
 * height fits the list. OnPaint lays everything out from the spacing fields set in the
 * constructor. The mouse handlers use GetHoverIndex to map the cursor's Y position to the strip
 * area (index equal to the item count), one list row, or nothing (-1), and show the matching tip
 * text through the shared tip window. Releasing the left button over the strip raises UpdateEvent
 * and repaints.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Drawing2D;

namespace TDDrawUser
{
    /// <summary>表示颜色条控件</summary>
    public class TDColorStripControl : TDDraw.TDDrawControl
    {
        /// <summary>更新代理</summary>
        public delegate void UpdateHandler();
        /// <summary>发生更新事件</summary>
        public event UpdateHandler UpdateEvent;



        //字体与颜色
        /// <summary>获取或设置字体</summary>
        public TDDraw.TDDrawFont Font
        {
            get
            {
                return this.MyFont;
            }
            // Changing the font re-measures the cached TextWidth of every item, because OnPaint
            // draws text with that stored width instead of measuring again. The height is not
            // recomputed here, so call UpdateList afterwards, since row height depends on the font
            // height.
            set
            {
                //字体只能为非空
                if (value == null)
                {
                    // Null falls back to the menu font, so OnPaint and GetHoverIndex can read
                    // MyFont.Height without a null check.
                    value = TDDraw.TDDrawFont.MenuFont;
                }
                //赋值
                this.MyFont = value;
                //更新文本宽度
                this.UpdateTextWidth();
            }
        }



        //尺寸
        /// <summary>获取或设置控件宽度(像素)</summary>
        public int Width
        {
            get
            {
                return this.MyWidth;
            }
            set
            {
                // The value is only stored here; OnResize overwrites both width and height with
                // the display rectangle whenever the hosting area is resized.
                this.MyWidth = value;
            }
        }
        /// <summary>获取或设置控件高度(像素)</summary>
        public int Height
        {
            get
            {
                return this.MyHeight;
            }
            set
            {
                this.MyHeight = value;
            }
        }
        /// <summary>获取控件大小(像素)</summary>
        public Size Size
        {
            get
            {
                return new Size(this.MyWidth, this.MyHeight);
            }
        }



        //提示文本
        /// <summary>获取或设置提示文本</summary>
        public string TipText
        {
            get
            {
                return this.MyTipText;
            }
            set
            {
                //空文本转为 null
                if (value == String.Empty)
                {
                    // An empty string is stored as null, and ShowTipText skips null text, so the
                    // strip area then shows no tip.
                    value = null;
                }
                //赋值
                this.MyTipText = value;
                //创建提示项
                if (this.MyTipItem == null || value == null)
                {
                    // A tip item is created when none exists yet; clearing the text to null also
                    // replaces any existing item with a fresh one.
                    this.MyTipItem = new TDTipItem();
                }
            }
        }
        /// <summary>初始化 TDColorStripControl 类的新实例</summary>
        /// <param name="MaxValue">颜色条表示的最大值(注意不会对负数做处理)</param>
        public TDColorStripControl(long MaxValue)
        {
            //最大值最小为 1
            if (MaxValue < 1) MaxValue = 1;
            //赋值
            this.MyMaxValue = MaxValue;
            // MaxValue is at least 1 by this point, which keeps the value-to-pixel divisions in
            // OnPaint from dividing by zero; for example, a MaxValue of 0 becomes 1.
            this.MyFont = TDDraw.TDDrawFont.MenuFont;
            this.MyBorderColor = 0xFFA0A0A0;//边框颜色
            this.MyBackColor = 0xFFF8F8F8;//背景颜色
            // These spacing values go through the TDGlobalSetting zoom helpers, so the literal
            // numbers are sizes at the base scale and the real pixel sizes follow its zoom factor.
            this.MyBorderPadding = TDGlobalSetting.ZoomPadding(5, 5, 5, 5);//缩放边框间距
            // -1 means nothing is hovered, the same encoding that GetHoverIndex returns.
            this.MyHoverIndex = -1;
            this.MyTextPosX = TDGlobalSetting.ZoomInt32(20);
            this.MyTextLineDistanceY = TDGlobalSetting.ZoomInt32(4);
            this.MyPartDistanceY = TDGlobalSetting.ZoomInt32(3);
            this.MyPointPosX = TDGlobalSetting.ZoomInt32(5);
            this.MyPointWidth = TDGlobalSetting.ZoomInt32(7);
            this.MyPointHeight = TDGlobalSetting.ZoomInt32(7);
            this.MyStripHeight = TDGlobalSetting.ZoomInt32(20);
            this.MyLineHeight = TDGlobalSetting.ZoomInt32(15);
            // The starting height covers only the strip and the padding. UpdateList later adds
            // MyLineHeight and one row for each item.
            this.MyHeight = this.MyStripHeight + this.MyBorderPadding.Vertical;
            this.MyItemList = new List<TDColorStripItem>();
        }



        //颜色条参数
        /// <summary>[保护]边框颜色</summary>
        protected uint MyBorderColor;
        /// <summary>[保护]背景颜色</summary>
        protected uint MyBackColor;
        /// <summary>[保护]颜色条高度(像素)</summary>
        protected int MyStripHeight;
        /// <summary>[保护]颜色条最大值</summary>
        protected long MyMaxValue;
        /// <summary>[保护]边框间距</summary>
        protected Padding MyBorderPadding;
        /// <summary>[保护]控件宽度(像素)</summary>
        protected int MyWidth;
        /// <summary>[保护]控件高度(像素)</summary>
        protected int MyHeight;
        /// <summary>[保护]字体</summary>
        protected TDDraw.TDDrawFont MyFont;
        /// <summary>[保护]条目列表</summary>
        protected List<TDColorStripItem> MyItemList;
        /// <summary>[保护]文本左边位置(像素)</summary>
        protected int MyTextPosX;
        /// <summary>[保护]文本行间距(像素)</summary>
        protected int MyTextLineDistanceY;
        /// <summary>[保护]颜色部分间距(像素)</summary>
        protected int MyPartDistanceY;
        /// <summary>[保护]颜色点左边位置(像素)</summary>
        protected int MyPointPosX;
        /// <summary>[保护]颜色点宽度(像素)</summary>
        protected int MyPointWidth;
        /// <summary>[保护]颜色点高度(像素)</summary>
        protected int MyPointHeight;
        /// <summary>[保护]颜色条线条高度(像素)</summary>
        protected int MyLineHeight;



        //悬停与提示文本
        /// <summary>[保护]条目悬停(-1-无, 条目数量-最大值, 其他作为数组下标)</summary>
        protected int MyHoverIndex;
        /// <summary>[保护]条目悬停对应区域</summary>
        protected Rectangle MyHoverRect;
        /// <summary>[保护]提示项</summary>
        protected TDTipItem MyTipItem;
        /// <summary>[保护]提示文本(null-不显示提示)</summary>
        protected string MyTipText;
        /// <summary>[保护]刷新字体宽度</summary>
        protected void UpdateTextWidth()
        {
            //遍历所有项
            foreach (TDColorStripItem Item in this.MyItemList)
            {
                //赋值文本宽度
                Item.TextWidth = GetTextWidth(this.MyFont, Item.Text);
            }
        }
        /// <summary>显示提示文本</summary>
        /// <param name="Text">文本</param>
        protected void ShowTipText(string Text)
        {
            //无需处理空文本
            if (Text == null || Text == String.Empty)
            {
                // Null or empty text means this area has no tip, so the tip window is left as it
                // is.
                return;
            }
            //新建提示项
            if (this.MyTipItem == null)
            {
                // The tip item is created on first use, because it stays null until TipText is set
                // and item rows can still carry their own tip text.
                this.MyTipItem = new TDTipItem();
            }
            //赋值位置大小和文本
            this.MyTipItem.ScreenPoint = this.MyDevice.PointToScreen(this.MyDisplayRect.X + this.MyHoverRect.X, this.MyDisplayRect.Y + this.MyHoverRect.Y);
            // The tip is anchored to the MyHoverRect that the latest GetHoverIndex call computed,
            // shifted by the display origin to get screen coordinates, so GetHoverIndex must run
            // before this.
            this.MyTipItem.ScreenSize = this.MyHoverRect.Size;
            // ShowTipTextPress below differs only in passing 10 instead of 1000 to ShowTip; it is
            // the quicker variant used after a click.
            this.MyTipItem.Text = Text;
            //正常显示提示文本窗口
            TDTipWindow.ShowTip(this.MyTipItem, 1000);
        }
        /// <summary>短时间显示提示文本</summary>
        /// <param name="Text">文本</param>
        protected void ShowTipTextPress(string Text)
        {
            //无需处理空文本
            if (Text == null || Text == String.Empty)
            {
                // As in ShowTipText, an item without tip text shows nothing.
                return;
            }
            //新建提示项
            if (this.MyTipItem == null)
            {
                // Created here as well, so a click on a row works even when the control never had
                // tip text of its own.
                this.MyTipItem = new TDTipItem();
            }
            //赋值位置大小和文本
            this.MyTipItem.ScreenPoint = this.MyDevice.PointToScreen(this.MyDisplayRect.X + this.MyHoverRect.X, this.MyDisplayRect.Y + this.MyHoverRect.Y);
            // The anchoring is the same as in ShowTipText: the hover rectangle plus the display
            // origin, converted to screen coordinates.
            this.MyTipItem.ScreenSize = this.MyHoverRect.Size;
            this.MyTipItem.Text = Text;
            //加快显示提示文本窗口
            TDTipWindow.ShowTip(this.MyTipItem, 10);
        }



        /// <summary>[保护]获取当前悬停项下标</summary>
        /// <returns>条目悬停状态(-1-无, 条目数量-最大值, 其他作为数组下标)</returns>
        protected int GetHoverIndex()
        {
            // Only the vertical position matters, because every region spans the full control
            // width.
            int PosY = this.MyMouseLocation.Y;
            // TopY starts at the bottom of the strip area, which includes the top padding, the pin
            // line space above the strip and the strip itself.
            int TopY = this.MyBorderPadding.Top + this.MyLineHeight + this.MyStripHeight;
            //判断条目是否悬停
            if (PosY < TopY)
            {
                //悬停于最大值
                this.MyHoverRect = new Rectangle(0, 0, this.MyWidth, TopY);
                // Returning the item count marks the strip as one target that cannot collide with
                // a list index; with 3 items, for example, the strip returns 3.
                return this.MyItemList.Count;
            }
            //先加行间距
            int TextHeight = this.MyFont.Height;
            // Rows begin after one line gap. A cursor in that gap, or in the gap after any row,
            // returns -1 and leaves MyHoverRect unchanged.
            TopY += this.MyTextLineDistanceY;
            //判断条目列表是否悬停
            if (PosY < TopY)
            {
                return -1;
            }
            for (int ix = 0; ix < this.MyItemList.Count; ++ix)
            {
                //条目先加文本高
                TopY += TextHeight;
                //悬停于条目
                if (PosY < TopY)
                {
                    this.MyHoverRect = new Rectangle(0, TopY - TextHeight, this.MyWidth, TextHeight);
                    return ix;
                }
                //条目再加行间距
                TopY += this.MyTextLineDistanceY;
                //判断条目列表是否悬停
                if (PosY < TopY)
                {
                    return -1;
                }
            }
            // Below the last row, including the bottom padding, nothing is hovered.
            return -1;
        }



        /// <summary>[保护]响应图像显示区域大小改变后的操作</summary>
        protected override void OnResize()
        {
            //保存为控件大小
            this.MyWidth = this.MyDisplayRect.Width;
            // The height set by UpdateList is replaced by the display rectangle height on each
            // resize.
            this.MyHeight = this.MyDisplayRect.Height;
        }
        /// <summary>[保护]响应渲染内容的操作</summary>
        protected override void OnPaint()
        {
            // The layout below must match GetHoverIndex step for step, or hovering would select
            // the wrong row.
            int TextHeight = this.MyFont.Height;
            //颜色条位置
            int StripPosX = this.MyBorderPadding.Left;
            // The strip starts below the top padding plus the pin line height, which leaves room
            // for the pins drawn above each block.
            int StripPosY = this.MyBorderPadding.Top + this.MyLineHeight;
            //颜色条长度
            int StripWidth = this.MyWidth - MyBorderPadding.Horizontal;
            //绘制颜色条背景
            base.FillBackground(this.MyBackColor);
            // The outline of the whole strip is drawn first, so the item blocks painted afterwards
            // cover it where they overlap.
            base.DrawRectangle(StripPosX, StripPosY, StripWidth, this.MyStripHeight, this.MyBorderColor);
            //文本位置
            int TextLeft = this.MyBorderPadding.Left + this.MyTextPosX;
            // The first row starts one line gap below the strip, the same place where
            // GetHoverIndex begins row 0.
            int TextTop = StripPosY + this.MyStripHeight + this.MyTextLineDistanceY;
            //颜色点位置(居中显示)
            int PointLeft = this.MyBorderPadding.Left + this.MyPointPosX;
            // The dot is centred on the text row; for example, a font height of 12 and a dot of 7
            // give an offset of (12 - 7) / 2 = 2.
            int PointTop = TextTop + (TextHeight - this.MyPointHeight) / 2;
            //项垂直间距
            int Interval = TextHeight + this.MyTextLineDistanceY;
            //遍历所有项进行绘制
            for (int ix = 0; ix < this.MyItemList.Count; ++ix)
            {
                TDColorStripItem Item = this.MyItemList[ix];
                //获取色带范围
                int BeginX = (int)(Item.BeginValue * StripWidth / this.MyMaxValue);
                int EndX = (int)(Item.EndValue * StripWidth / this.MyMaxValue);
                //色块下移
                int PartOffsetY = Item.PartIndex * this.MyPartDistanceY;
                //位点中心
                int PointCenterX = BeginX + (EndX - BeginX) / 2;
                //绘制色块与指向线条
                base.FillRectangle(StripPosX + BeginX, StripPosY + PartOffsetY, EndX - BeginX, this.MyStripHeight - PartOffsetY, Item.Color);
                // The pin line also starts PartOffsetY lower, so it ends at the top of its own
                // block. The dot drawn at its top marks the centre X of the span.
                base.DrawLineY(StripPosX + PointCenterX, StripPosY + PartOffsetY - this.MyLineHeight, this.MyLineHeight, Item.Color);
                base.FillEllipse(StripPosX + PointCenterX - this.MyPointWidth / 2, StripPosY + PartOffsetY - this.MyLineHeight, this.MyPointWidth, this.MyPointHeight, Item.Color);
                // The outline is drawn after the fill so that neighbouring blocks stay visually
                // separated.
                base.DrawRectangle(StripPosX + BeginX, StripPosY + PartOffsetY, EndX - BeginX, this.MyStripHeight - PartOffsetY, this.MyBorderColor);
                //绘制项
                base.FillEllipse(PointLeft, PointTop, this.MyPointWidth, this.MyPointHeight, Item.Color);
                // Text is drawn with the cached TextWidth, so that width must have been measured
                // with the current font.
                base.DrawTextLine(this.MyFont, Item.Text, TextLeft, TextTop, Item.TextWidth, Item.Color);
                //下移文本与颜色点
                TextTop += Interval;
                // Both the text and the dot move down one row height plus one gap, the same step
                // GetHoverIndex uses.
                PointTop += Interval;
            }
        }



        /// <summary>[保护]响应鼠标移动的操作</summary>
        /// <param name="Activated">操作(true-以内, false-以外)</param>
        protected override void OnMouseMove(bool Activated)
        {
            // This follows the same encoding as MyHoverIndex: the item count means the strip, a
            // value from 0 up means a row, and -1 means nothing.
            int NewHoverTypeIndex = GetHoverIndex();
            //相同的下标(直接延用项)
            if (this.MyHoverIndex == NewHoverTypeIndex)
            {
                //需要设置鼠标位置
                if (Activated)
                {
                    // When the region has not changed, only the cursor is set, so the tip is not
                    // shown again on every small move.
                    this.MyDevice.Cursor = Cursors.Hand;
                }
                return;
            }
            //不同的下标
            this.MyHoverIndex = NewHoverTypeIndex;
            //悬停于颜色条最大值
            if (NewHoverTypeIndex == this.MyItemList.Count)
            {
                //需要显示提示文本
                this.ShowTipText(this.MyTipText);
                // The hand cursor marks the strip because releasing the left button there raises
                // UpdateEvent.
                this.MyDevice.Cursor = Cursors.Hand;
                return;
            }
            //悬停于颜色条条目
            else if (NewHoverTypeIndex >= 0)
            {
                // A row shows its own item's tip text and a help cursor.
                this.ShowTipText(this.MyItemList[NewHoverTypeIndex].TipText);
                this.MyDevice.Cursor = Cursors.Help;
                return;
            }
            //悬停于外部
            else
            {
                //删除提示项
                if (this.MyTipItem != null)
                {
                    // The shared tip window is hidden only if this control has a tip item, meaning
                    // it could have shown a tip.
                    TDTipWindow.HideTip();
                }
                this.MyDevice.Cursor = Cursors.Default;
            }
        }
        /// <summary>[保护]鼠标离开时的操作</summary>
        protected override void OnMouseLeave()
        {
            //删除提示项
            if (this.MyTipItem != null)
            {
                // As in OnMouseMove, the shared tip window is hidden only if this control has a
                // tip item.
                TDTipWindow.HideTip();
            }
            // Resetting to -1 makes the next OnMouseMove treat whatever region it finds as new and
            // show its tip again.
            this.MyHoverIndex = -1;
        }
        /// <summary>[保护]鼠标按下时的操作</summary>
        /// <param name="Button">按下的鼠标按键</param>
        protected override void OnMouseDown(MouseButtons Button)
        {
            //只需要处理左键
            if (Button != MouseButtons.Left)
            {
                return;
            }
            //悬停于颜色条最大值: 如果存在提示, 则删除提示
            if (this.MyHoverIndex == this.MyItemList.Count && this.MyTipItem != null)
            {
                // Pressing on the strip hides its tip; rows keep theirs.
                TDTipWindow.HideTip();
            }
        }
        /// <summary>[保护]鼠标点击时的操作</summary>
        /// <param name="Button">点击的鼠标按键</param>
        protected override void OnMouseUp(MouseButtons Button)
        {
            //非左键释放, 不处理
            if (Button != MouseButtons.Left)
            {
                return;
            }
            //悬停于颜色条最大值
            if (this.MyHoverIndex == this.MyItemList.Count)
            {
                //触发更新事件, 重绘更新界面
                if (this.UpdateEvent != null)
                {
                    // The repaint runs only when a handler is attached, and after the handler, so
                    // any item changes it makes are drawn.
                    this.UpdateEvent();
                    this.UpdatePaint(false);
                }
            }
            //悬停于颜色条项进行显示
            else if (this.MyHoverIndex >= 0 && TDTipWindow.IsVisible == false)
            {
                // On a row, a click shows that row's tip with the quick delay, but only when no
                // tip is already visible.
                this.ShowTipTextPress(this.MyItemList[this.MyHoverIndex].TipText);
            }
        }



        /// <summary>添加项(修改后必须更新)</summary>
        /// <param name="Text">文本</param>
        /// <param name="BeginValue">起始值</param>
        /// <param name="EndValue">结束值</param>
        /// <param name="PartIndex">色区号</param>
        /// <param name="Color">颜色</param>
        /// <returns>项下标</returns>
        public int AddItem(string Text, long BeginValue, long EndValue, int PartIndex, uint Color)
        {
            //加入颜色条项
            this.MyItemList.Add(new TDColorStripItem(Text, this.MyFont.GetTextWidth(Text), BeginValue, EndValue, PartIndex, Color, null));
            //返回颜色条下标
            return this.MyItemList.Count - 1;
        }
        /// <summary>添加项(修改后必须更新)</summary>
        /// <param name="Text">文本</param>
        /// <param name="BeginValue">起始值</param>
        /// <param name="EndValue">结束值</param>
        /// <param name="PartIndex">色区号</param>
        /// <param name="Color">颜色</param>
        /// <param name="TipText">颜色条提示文本</param>
        /// <returns>项下标</returns>
        public int AddItem(string Text, long BeginValue, long EndValue, int PartIndex, uint Color, string TipText)
        {
            //加入颜色条项
            this.MyItemList.Add(new TDColorStripItem(Text, this.MyFont.GetTextWidth(Text), BeginValue, EndValue, PartIndex, Color, TipText));
            //返回颜色条下标
            return this.MyItemList.Count - 1;
        }
        /// <summary>按指定下标设置项(修改后必须更新)</summary>
        /// <param name="Index">下标</param>
        /// <param name="Text">文本</param>
        /// <param name="BeginValue">起始值</param>
        /// <param name="EndValue">结束值</param>
        public void SetItem(int Index, string Text, long BeginValue, long EndValue)
        {
            //误差判断
            if (Index < 0 || Index >= this.MyItemList.Count)
            {
                // An index out of range is ignored without error.
                return;
            }
            //获取当前项
            TDColorStripItem Item = this.MyItemList[Index];
            //赋值条项
            Item.BeginValue = BeginValue;
            Item.EndValue = EndValue;
            Item.Text = Text;
            // The width is re-measured because OnPaint draws with the cached value; PartIndex,
            // color and tip text keep their old values.
            Item.TextWidth = base.GetTextWidth(this.MyFont, Text);
        }
        /// <summary>按指定下标设置项(修改后必须更新)</summary>
        /// <param name="Index">下标</param>
        /// <param name="TipText">提示文本</param>
        public void SetItemTipText(int Index, string TipText)
        {
            //误差判断
            if (Index < 0 || Index >= this.MyItemList.Count)
            {
                // An index out of range is ignored here as well; a null tip text turns off the
                // row's tip, because ShowTipText skips null.
                return;
            }
            //获取当前项
            TDColorStripItem Item = this.MyItemList[Index];
            //赋值条项
            Item.TipText = TipText;
        }



        /// <summary>使用当前参数来更新控件高度</summary>
        public void UpdateList()
        {
            //颜色条项的总高度
            //包含上间距 + 文本数量 * (字体高度 + 文本间距) + 颜色条高度 + 线条高度 + 下间距
            this.MyHeight = this.MyItemList.Count * (this.MyFont.Height + this.MyTextLineDistanceY) + this.MyStripHeight + this.MyLineHeight + this.MyBorderPadding.Vertical;
        }
    }
}
