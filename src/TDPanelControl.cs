/*
 * A drawn panel that fills and optionally borders its own area and lays out child controls inside
 * its margins. Each child is wrapped in a TDPanelItem kept in MyItemList, which holds every added
 * item whether shown or not, while MyChildList holds only the controls currently shown. AddControl
 * overloads create items, SetControlValue overloads rewrite an existing item's layout, and
 * ShowControl and HideItems toggle visibility. UpdatePanel then rebuilds MyChildList, attaches or
 * detaches the device and calls OnResize. OnResize asks each item to place its control in the
 * space left after the margins and any clip rectangle.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Collections.Generic;
using TDDraw;


namespace TDDrawUser {

    public class TDPanelControl : TDDrawControl {

        /// <summary>
        ///     基本背景颜色。<br />
        /// </summary>
        public const uint Color_Background = 0xFFF8F8F8;

        protected bool MyUseRoundRectangle;
        protected bool MyUseBorder;

        /// <summary>
        /// Corner size for both the round fill and the round border in OnPaint; zoomed in the
        /// constructor.
        /// </summary>
        protected Size MyRoundSize;
        /// <summary>
        /// Used for all four sides when the square border is drawn, and as the line width of the
        /// round border.
        /// </summary>
        protected int MyBorderSize;
        protected uint MyBackColor;
        /// <summary>
        /// Colours are packed 32-bit values handed straight to the fill and line calls in OnPaint;
        /// the border colour has no public setter.
        /// </summary>
        protected uint MyBorderColor;

        /// <summary>
        /// Only read by OnResize, so setting Margin takes effect at the next resize or UpdatePanel.
        /// </summary>
        protected Padding MyMargin;
        /// <summary>
        /// Every added item, visible or hidden, in the order added; it owns the layout settings,
        /// while MyChildList decides what is shown.
        /// </summary>
        protected List<TDPanelItem> MyItemList;

        /// <summary>
        /// Full display size recorded by OnResize before any clip is applied; OnPaint draws over
        /// this whole area. Both are 0 until the first resize.
        /// </summary>
        protected int MyWidth;
        protected int MyHeight;

        /// <summary>
        ///     是否开启功能。一方面画样式变化，另一方面不做操作。<br />
        /// </summary>
        public bool Enabled {
            get {
                return MyEnabled;
            }
            set {
                // Stored in MyEnabled with no repaint; OnPaint here does not read it.
                MyEnabled = value;
            }
        }

        /// <summary>
        ///     是否使用边框。<br />
        /// </summary>
        public bool UseBorder {
            get {
                return MyUseBorder;
            }
            set {
                // Read at each paint, so a change shows on the next OnPaint.
                MyUseBorder = value;
            }
        }

        /// <summary>
        ///     是否使用圆角矩形绘制。<br />
        /// </summary>
        public bool UseRoundRectangle {
            get {
                return MyUseRoundRectangle;
            }
            set {
                MyUseRoundRectangle = value;
            }
        }

        /// <summary>
        ///     圆角矩形绘制时的矩形大小。<br />
        /// </summary>
        public Size RoundSize {
            get {
                return MyRoundSize;
            }
            set {
                MyRoundSize = value;
            }
        }

        /// <summary>
        ///     背景颜色。<br />
        /// </summary>
        public uint BackColor {
            get {
                return MyBackColor;
            }
            set {
                MyBackColor = value;
            }
        }

        /// <summary>
        ///     面板间距。<br />
        /// </summary>
        public Padding Margin {
            get {
                return MyMargin;
            }
            set {
                MyMargin = value;
            }
        }

        /// <summary>
        ///     控件的绘图面积的宽度。<br />
        /// </summary>
        public int Width {
            get {
                return MyWidth;
            }
        }

        /// <summary>
        ///     控件的绘图面积的高度。<br />
        /// </summary>
        public int Height {
            get {
                return MyHeight;
            }
        }

        /// <summary>
        ///     获取显示设备的父面板 <br />
        /// </summary>
        public new TDDrawDevice Device {
            // Hides the base Device member and returns the same device the panel passes on to its
            // children.
            get {
                return MyDevice;
            }
        }

        /// <summary>
        ///     构造器<br />
        /// </summary>
        public TDPanelControl() : base() {
            // The lists are created here, so every constructor, including those chaining through
            // this(), starts with empty child and item lists.
            MyChildList = new List<TDDrawControl>();// 子面板列表
            MyItemList = new List<TDPanelItem>(); // 子面板项目列表

            MyBackColor = Color_Background;
            MyBorderColor = 0xFFD0D0D0;

            MyRoundSize = TDGlobalSetting.ZoomSize(7, 5);
            MyBorderSize = TDGlobalSetting.ZoomInt32Min(1);
        }

        /// <summary>
        ///     由边缘的大小生成的构造器。<br />
        /// </summary>
        /// <param name="Margin">面板间距</param>
        public TDPanelControl(Padding Margin) : this() {
            MyMargin = Margin;
        }

        /// <summary>
        ///     由元素的配置生成的构造器。<br />
        /// </summary>
        /// <param name="UseRoundRect">是否使用圆角矩形</param>
        /// <param name="UseBorder">是否使用边距</param>
        /// <param name="Margin">面板间距</param>
        public TDPanelControl(bool UseRoundRect, bool UseBorder, Padding Margin) : this() {
            // Sets the border and round options that OnPaint reads; other settings keep the
            // defaults from the parameterless constructor.
            MyUseRoundRectangle = UseRoundRect;
            MyUseBorder = UseBorder;
            MyMargin = Margin;
        }

        /// <summary>
        ///     当尺寸改变时发生。<br />
        /// </summary>
        protected override void OnResize() {
            int CenterX, CenterY, WidthSpace, HeightSpace;

            // Inner space after the margins; a 200-wide area with left and right margins of 10
            // gives WidthSpace 180.
            WidthSpace = MyDisplayRect.Width - MyMargin.Horizontal;
            HeightSpace = MyDisplayRect.Height - MyMargin.Vertical;
            // Half the inner space, not offset by the area's position; integer division makes an
            // inner width of 181 give 90 as well.
            CenterX = WidthSpace / 2;
            CenterY = HeightSpace / 2;

            // Recorded before the clip step below changes MyDisplayRect, so Width and Height keep
            // the unclipped size.
            MyWidth = MyDisplayRect.Width;
            MyHeight = MyDisplayRect.Height;
            // Without a clip rectangle, items are placed at absolute coordinates: the area's
            // origin moved by the left and top margins.
            if (MyClipRect == null) {
                int BaseX, BaseY;
                BaseX = MyDisplayRect.X + MyMargin.Left;
                BaseY = MyDisplayRect.Y + MyMargin.Top;

                // Each item gets the same inner space and centre; how the control is sized from
                // them depends on the item's own alignment settings.
                for (int i = 0; i < MyItemList.Count; i++) {
                    MyItemList[i].ResizeControl(BaseX, BaseY, WidthSpace, HeightSpace, CenterX, CenterY);
                }
                return;
            }


            // With a clip rectangle, only the margins are passed as offsets, and the clip object
            // turns them into a TDClipRectangle that every item is placed against.
            int OffsetX, OffsetY;
            TDClipRectangle ClipRect;

            OffsetX = MyMargin.Left;
            OffsetY = MyMargin.Top;
            // GetRect receives offsets relative to the area, not MyDisplayRect.X and Y, unlike the
            // unclipped branch.
            ClipRect = MyClipRect.GetRect(OffsetX, OffsetY, WidthSpace, HeightSpace);
            for (int i = 0; i < MyItemList.Count; i++) {
                MyItemList[i].ResizeControl(ClipRect, CenterX, CenterY);
            }

            // Done after the items are placed so they use the area as it was; afterwards the
            // display rectangle is narrowed to the clipped part, shifted by BeginX and BeginY and
            // sized to ClipWidth and ClipHeight.
            MyDisplayRect.X += MyClipRect.BeginX;
            MyDisplayRect.Width = MyClipRect.ClipWidth;
            MyDisplayRect.Y += MyClipRect.BeginY;
            MyDisplayRect.Height = MyClipRect.ClipHeight;
        }

        /// <summary>
        ///     发生绘画时发生。<br />
        /// </summary>
        protected override void OnPaint() {
            // Drawing is in local coordinates from (0, 0) over MyWidth by MyHeight; the fill comes
            // first so the border lands on top.
            if (MyUseRoundRectangle) {
                FillRectangleRound(0, 0, MyWidth, MyHeight, MyRoundSize.Width, MyRoundSize.Height, MyBackColor);
            }
            else {
                FillBackground(MyBackColor);
            }

            // The border follows the same shape as the fill: a round outline of MyBorderSize, or a
            // square border with MyBorderSize on each of the four sides.
            if (MyUseBorder) {
                if (MyUseRoundRectangle) {
                    DrawRectangleRoundSize(0, 0, MyWidth, MyHeight, MyRoundSize.Width, MyRoundSize.Height, MyBorderSize, MyBorderColor);
                }
                else {
                    DrawBorderLine(0, 0, MyWidth, MyHeight, MyBorderSize, MyBorderSize, MyBorderSize, MyBorderSize, MyBorderColor);
                }
            }
        }

        /// <summary>
        ///     当鼠标以不同的状态移动时发生。<br />
        /// </summary>
        /// <param name="Activated">面板是否处于活动状态。</param>
        protected override void OnMouseMove(bool Activated) {
            // Only resets the cursor while the panel is active; inactive moves leave the cursor
            // unchanged.
            if (Activated) {
                MyDevice.Cursor = Cursors.Default;
            }
        }

        /***********************************************************************/

        /// <summary>
        ///     添加添加包含控件检查(0, 0)。<br />
        /// </summary>
        /// <param name="Visible">控件是否已显示。</param>
        /// <param name="Control">包含的控件。</param>
        /// <param name="Location">控件的显示位置。</param>
        /// <param name="Size">控件显示大小。</param>
        /// <returns>包括的项目</returns>
        public TDPanelItem AddControl(bool Visible, TDDrawControl Control, Point Location, Size Size) {
            // A null control adds nothing and returns null; the same control may be added more
            // than once, but lookups by control later find only the first item.
            if (Control == null) {
                return null;
            }

            TDPanelItem Item = new TDPanelItem();
            Item.Visible = Visible;
            Item.Control = Control;
            Item.Location = Location;
            Item.Size = Size;

            // The item is always kept, so a hidden control can be shown later with ShowControl or
            // SetControlValue followed by UpdatePanel.
            MyItemList.Add(Item);

            // If the panel already has a device, a visible control gets it and is placed right
            // away; without a device only the list entry is made.
            if (Visible) {
                if (MyDevice != null) {
                    Control.Message(TDDrawMessage.MessageInitDevice, MyDevice);
                    // This first placement uses the whole display rectangle with no margins
                    // subtracted and its half sizes as centre; the next OnResize places it again
                    // inside the margins.
                    Item.ResizeControl(MyDisplayRect.X, MyDisplayRect.Y, MyDisplayRect.Width, MyDisplayRect.Height, MyDisplayRect.Width / 2, MyDisplayRect.Height / 2);
                }
                // Added to MyChildList even without a device, so it is already listed when one
                // arrives.
                MyChildList.Add(Control);
            }

            return Item;
        }

        /// <summary>
        ///     向控制器添加一个包含。<br />
        /// </summary>
        /// <param name="Visible">控件是否已显示。</param>
        /// <param name="Right">有控制项目的右侧栏。</param>
        /// <param name="Control">包含的控件。</param>
        /// <param name="Location">控件的显示位置。</param>
        /// <param name="Height">控件显示高度。</param>
        /// <returns>包括的项目</returns>
        public TDPanelItem AddControl(bool Visible, int Right, TDDrawControl Control, Point Location, int Height) {
            if (Control == null) {
                return null;
            }

            TDPanelItem Item = new TDPanelItem();
            Item.Visible = Visible;
            Item.Control = Control;
            Item.Location = Location;
            // Right-aligned using the Right value; the stored size has width 0 and only the given
            // height.
            Item.RightAlignment = TDHorizontalAlignment.Right;
            Item.Right = Right;
            Item.Size = new Size(0, Height);

            MyItemList.Add(Item);

            if (Visible) {
                if (MyDevice != null) {
                    Control.Message(TDDrawMessage.MessageInitDevice, MyDevice);
                    Item.ResizeControl(MyDisplayRect.X, MyDisplayRect.Y, MyDisplayRect.Width, MyDisplayRect.Height, MyDisplayRect.Width / 2, MyDisplayRect.Height / 2);
                }
                MyChildList.Add(Control);
            }

            return Item;
        }

        /// <summary>
        ///     向控制器添加一个包含。<br />
        /// </summary>
        /// <param name="Visible">控件是否已显示。</param>
        /// <param name="XAlignment">控件的X轴显示样式。</param>
        /// <param name="YAlignment">控件的Y轴显式样式。</param>
        /// <param name="X">控件的X轴位置（除排列配置外）。</param>
        /// <param name="Y">控件的Y轴位置（除排列配置外）。</param>
        /// <param name="Control">包含的控件。</param>
        /// <param name="Size">控件显示大小。</param>
        /// <returns>包括的项目</returns>
        public TDPanelItem AddControl(bool Visible, TDHorizontalAlignment XAlignment, TDVerticalAlignment YAlignment, int X, int Y, TDDrawControl Control, Size Size) {
            if (Control == null) {
                return null;
            }

            TDPanelItem Item = new TDPanelItem();
            Item.Visible = Visible;
            Item.Control = Control;
            // Only left and top alignment are set here, with X and Y as their offsets.
            Item.LeftAlignment = XAlignment;
            Item.TopAlignment = YAlignment;
            Item.Left = X;
            Item.Top = Y;
            Item.Size = Size;

            MyItemList.Add(Item);

            if (Visible) {
                if (MyDevice != null) {
                    Control.Message(TDDrawMessage.MessageInitDevice, MyDevice);
                    Item.ResizeControl(MyDisplayRect.X, MyDisplayRect.Y, MyDisplayRect.Width, MyDisplayRect.Height, MyDisplayRect.Width / 2, MyDisplayRect.Height / 2);
                }
                MyChildList.Add(Control);
            }

            return Item;
        }

        /// <summary>
        ///     向控制器添加一个包含。<br />
        /// </summary>
        /// <param name="Visible">控件是否已显示。</param>
        /// <param name="Left">显示矩形左端</param>
        /// <param name="Top">显示矩形上限</param>
        /// <param name="Right">显示矩形右端</param>
        /// <param name="Bottom">显示矩形下限</param>
        /// <param name="Control">包含的控件。</param>
        /// <returns>包括的项目</returns>
        public TDPanelItem AddControl(bool Visible, int Left, int Top, int Right, int Bottom, TDDrawControl Control) {
            if (Control == null) {
                return null;
            }

            TDPanelItem Item = new TDPanelItem();
            Item.Visible = Visible;
            Item.Control = Control;
            // All four sides are aligned to their own edges using Left, Top, Right and Bottom; no
            // Size is set.
            Item.LeftAlignment = TDHorizontalAlignment.Left;
            Item.RightAlignment = TDHorizontalAlignment.Right;
            Item.TopAlignment = TDVerticalAlignment.Top;
            Item.BottomAlignment = TDVerticalAlignment.Bottom;
            Item.Left = Left;
            Item.Right = Right;
            Item.Top = Top;
            Item.Bottom = Bottom;

            MyItemList.Add(Item);

            if (Visible) {
                if (MyDevice != null) {
                    Control.Message(TDDrawMessage.MessageInitDevice, MyDevice);
                    Item.ResizeControl(MyDisplayRect.X, MyDisplayRect.Y, MyDisplayRect.Width, MyDisplayRect.Height, MyDisplayRect.Width / 2, MyDisplayRect.Height / 2);
                }
                MyChildList.Add(Control);
            }

            return Item;
        }

        /// <summary>
        ///     向控制器添加一个包含。<br />
        /// </summary>
        /// <param name="Visible">控件是否已显示。</param>
        /// <param name="LeftAlignment">控件左侧的排列样式。</param>
        /// <param name="TopAlignment">控件顶部的排列样式。</param>
        /// <param name="RightAlignment">控件右边的排列样式。</param>
        /// <param name="BottomAlignment">控件底部的排列样式。</param>
        /// <param name="Left">显示矩形左端</param>
        /// <param name="Top">显示矩形上限</param>
        /// <param name="Right">显示矩形右端</param>
        /// <param name="Bottom">显示矩形下限</param>
        /// <param name="Control">包含的控件。</param>
        /// <param name="Size">控件显示大小。</param>
        /// <returns>包括的项目</returns>
        public TDPanelItem AddControl(bool Visible, TDHorizontalAlignment LeftAlignment, TDVerticalAlignment TopAlignment, TDHorizontalAlignment RightAlignment, TDVerticalAlignment BottomAlignment, int Left, int Top, int Right, int Bottom, TDDrawControl Control, Size Size) {
            if (Control == null) {
                return null;
            }

            // Every layout field is taken from the caller; how the combination is applied is left
            // to TDPanelItem.ResizeControl.
            TDPanelItem Item = new TDPanelItem();
            Item.Visible = Visible;
            Item.Control = Control;
            Item.LeftAlignment = LeftAlignment;
            Item.RightAlignment = RightAlignment;
            Item.TopAlignment = TopAlignment;
            Item.BottomAlignment = BottomAlignment;
            Item.Left = Left;
            Item.Right = Right;
            Item.Top = Top;
            Item.Bottom = Bottom;
            Item.Size = Size;

            MyItemList.Add(Item);

            if (Visible) {
                if (MyDevice != null) {
                    Control.Message(TDDrawMessage.MessageInitDevice, MyDevice);
                    Item.ResizeControl(MyDisplayRect.X, MyDisplayRect.Y, MyDisplayRect.Width, MyDisplayRect.Height, MyDisplayRect.Width / 2, MyDisplayRect.Height / 2);
                }
                MyChildList.Add(Control);
            }

            return Item;
        }

        /// <summary>
        ///     删除包含对控制面板的控制。<br />
        /// </summary>
        /// <param name="Item">包含要删除的项目。</param>
        public void RemoveItem(TDPanelItem Item) {
            if (Item == null) {
                return;
            }

            // Items not in this panel are ignored. The control is removed from MyChildList by
            // value, so if it was listed twice only its first occurrence there goes.
            int Index = MyItemList.IndexOf(Item);
            if (Index == -1) {
                return;
            }

            MyChildList.Remove(Item.Control);
            MyItemList.Remove(Item);
        }

        /// <summary>
        ///     生成面板中控件的可视性。
        /// </summary>
        /// <param name="Control">包含显示的控制管理器。</param>
        public void ShowControl(TDDrawControl Control) {
            // Only the first item for this control is marked visible; MyChildList is not touched,
            // so nothing appears until UpdatePanel runs. An unknown or null control changes
            // nothing.
            foreach (TDPanelItem ItemState in MyItemList) {
                if (ItemState.Control == Control) {
                    ItemState.Visible = true;
                    break;
                }
            }
        }

        /// <summary>
        ///     编辑控件中的值以更改显示状态。<br />
        ///     可视行为及相应变化也是揭露。<br />
        ///     适用于未设置RightAlignment。
        ///     使用这种方式显示时，
        ///     首先使用AddControl方法定义Control的值，并使用
        ///     生成时使用状态变量的地址才能使用。
        ///     如果更改了已经显示的元素，请使用UpdatePanel修改画布元素。
        /// </summary>
        /// <param name="Visible">此显示状态是否显示。</param>
        /// <param name="Control">包含显示的控制管理器。</param>
        /// <param name="Location">控制管理器的显示位置。</param>
        /// <param name="Size">控制管理器显示尺寸。</param>
        public void SetControlValue(bool Visible, TDDrawControl Control, Point Location, Size Size) {
            if (Control == null) {
                return;
            }

            // Finds the first item holding this control; a control that was never added returns
            // without effect.
            TDPanelItem Item = null;
            foreach (TDPanelItem ItemState in MyItemList) {
                if (ItemState.Control == Control) {
                    Item = ItemState;
                    break;
                }
            }

            if (Item == null) {
                return;
            }

            // Visible is stored on the item only; MyChildList changes at the next UpdatePanel.
            Item.Visible = Visible;
            Item.Control = Control;
            Item.Location = Location;
            Item.Size = Size;

            // Every alignment and edge value is cleared, so a layout set earlier by another
            // overload cannot mix with the plain location and size.
            Item.LeftAlignment = TDHorizontalAlignment.Nothing;
            Item.RightAlignment = TDHorizontalAlignment.Nothing;
            Item.TopAlignment = TDVerticalAlignment.Nothing;
            Item.BottomAlignment = TDVerticalAlignment.Nothing;
            Item.Left = 0;
            Item.Right = 0;
            Item.Top = 0;
            Item.Bottom = 0;
        }

        /// <summary>
        ///     编辑控件中的值以更改显示状态。<br />
        ///     可视行为及相应变化也是揭露。<br />
        ///     仅当设置了RightAlignment时使用。
        ///     使用这种方式显示时，
        ///     首先使用AddControl方法定义Control的值，并使用
        ///     生成时使用状态变量的地址才能使用。
        ///     如果更改了已经显示的元素，请使用UpdatePanel修改画布元素。
        /// </summary>
        /// <param name="Visible">此显示状态是否显示。</param>
        /// <param name="Right">向指定控件添加Right。</param>
        /// <param name="Control">包含显示的控制管理器。</param>
        /// <param name="Location">控制管理器的显示位置。</param>
        /// <param name="Height">控制管理器显示尺寸。</param>
        public void SetControlValue(bool Visible, int Right, TDDrawControl Control, Point Location, int Height) {
            if (Control == null) {
                return;
            }

            TDPanelItem Item = null;
            foreach (TDPanelItem ItemState in MyItemList) {
                if (ItemState.Control == Control) {
                    Item = ItemState;
                    break;
                }
            }

            if (Item == null) {
                return;
            }

            Item.Visible = Visible;
            Item.Control = Control;
            Item.Location = Location;
            Item.RightAlignment = TDHorizontalAlignment.Right;
            Item.Right = Right;
            Item.Size = new Size(0, Height);

            // The other three alignments and their offsets are cleared, leaving Location, the
            // right offset and the height.
            Item.LeftAlignment = TDHorizontalAlignment.Nothing;
            Item.TopAlignment = TDVerticalAlignment.Nothing;
            Item.BottomAlignment = TDVerticalAlignment.Nothing;
            Item.Left = 0;
            Item.Top = 0;
            Item.Bottom = 0;
        }

        /// <summary>
        ///     编辑控件中的值以更改显示状态。<br />
        ///     可视行为及相应变化也是揭露。<br />
        ///     仅当设置了不带RightAlignment和BottomAlignment时才使用。
        ///     使用这种方式显示时，
        ///     首先使用AddControl方法定义Control的值，并使用
        ///     生成时使用状态变量的地址才能使用。
        ///     如果更改了已经显示的元素，请使用UpdatePanel修改画布元素。
        /// </summary>
        /// <param name="Visible">此显示状态是否显示。</param>
        /// <param name="XAlignment">将控件的X轴显示样式添加到指定的control。</param>
        /// <param name="YAlignment">将Y轴的显示方式添加到指定的Control中。</param>
        /// <param name="X">向指定控件添加X坐标。</param>
        /// <param name="Y">将Y位置添加到指定的Control中。</param>
        /// <param name="Control">包含显示的控制管理器。</param>
        /// <param name="Size">控制管理器显示尺寸。</param>
        public void SetControlValue(bool Visible, TDHorizontalAlignment XAlignment, TDVerticalAlignment YAlignment, int X, int Y, TDDrawControl Control, Size Size) {
            if (Control == null) {
                return;
            }

            TDPanelItem Item = null;
            foreach (TDPanelItem ItemState in MyItemList) {
                if (ItemState.Control == Control) {
                    Item = ItemState;
                    break;
                }
            }

            if (Item == null) {
                return;
            }

            Item.Visible = Visible;
            Item.Control = Control;
            Item.LeftAlignment = XAlignment;
            Item.TopAlignment = YAlignment;
            Item.Left = X;
            Item.Top = Y;
            Item.Size = Size;

            // Location and the right and bottom settings are reset so only the left and top
            // alignment with offsets X and Y remain.
            Item.Location = new Point();
            Item.RightAlignment = TDHorizontalAlignment.Nothing;
            Item.BottomAlignment = TDVerticalAlignment.Nothing;
            Item.Right = 0;
            Item.Bottom = 0;
        }

        /// <summary>
        ///     编辑控件中的值以更改显示状态。<br />
        ///     可视行为及相应变化也是揭露。<br />
        ///     使用这种方式显示时，
        ///     首先使用AddControl方法定义Control的值，并使用
        ///     生成时使用状态变量的地址才能使用。
        ///     如果更改了已经显示的元素，请使用UpdatePanel修改画布元素。
        /// </summary>
        /// <param name="Visible">此显示状态是否显示。</param>
        /// <param name="Left">显示矩形左端</param>
        /// <param name="Top">显示矩形上限</param>
        /// <param name="Right">显示矩形右端</param>
        /// <param name="Bottom">显示矩形下限</param>
        /// <param name="Control">包含显示的控制管理器。</param>
        public void SetControlValue(bool Visible, int Left, int Top, int Right, int Bottom, TDDrawControl Control) {
            if (Control == null) {
                return;
            }

            TDPanelItem Item = null;
            foreach (TDPanelItem ItemState in MyItemList) {
                if (ItemState.Control == Control) {
                    Item = ItemState;
                    break;
                }
            }

            if (Item == null) {
                return;
            }

            Item.Visible = Visible;
            Item.Control = Control;
            Item.LeftAlignment = TDHorizontalAlignment.Left;
            Item.RightAlignment = TDHorizontalAlignment.Right;
            Item.TopAlignment = TDVerticalAlignment.Top;
            Item.BottomAlignment = TDVerticalAlignment.Bottom;
            Item.Left = Left;
            Item.Right = Right;
            Item.Top = Top;
            Item.Bottom = Bottom;

            // Location and Size are zeroed so only the four edge values remain from any earlier
            // layout.
            Item.Location = new Point();
            Item.Size = new Size();
        }

        /// <summary>
        ///     编辑控件中的值以更改显示状态。<br />
        ///     可视行为及相应变化也是揭露。<br />
        ///     使用这种方式显示时，
        ///     首先使用AddControl方法定义Control的值，并使用
        ///     生成时使用状态变量的地址才能使用。
        ///     如果更改了已经显示的元素，请使用UpdatePanel修改画布元素。
        /// </summary>
        /// <param name="Visible">此显示状态是否显示。</param>
        /// <param name="LeftAlignment">将控件左侧的排列样式添加到指定的Control中。</param>
        /// <param name="TopAlignment">将控件顶部的排列样式添加到指定的控件中。</param>
        /// <param name="RightAlignment">将控件右边的排列样式添加到指定的Control中。</param>
        /// <param name="BottomAlignment">将控件底部的排列样式添加到指定的控件中。</param>
        /// <param name="Left">显示矩形左端</param>
        /// <param name="Top">显示矩形上限</param>
        /// <param name="Right">显示矩形右端</param>
        /// <param name="Bottom">显示矩形下限</param>
        /// <param name="Control">包含显示的控制管理器。</param>
        /// <param name="Size">控制管理器显示尺寸。</param>
        public void SetControlValue(bool Visible, TDHorizontalAlignment LeftAlignment, TDVerticalAlignment TopAlignment, TDHorizontalAlignment RightAlignment, TDVerticalAlignment BottomAlignment, int Left, int Top, int Right, int Bottom, TDDrawControl Control, Size Size) {
            if (Control == null) {
                return;
            }

            TDPanelItem Item = null;
            foreach (TDPanelItem ItemState in MyItemList) {
                if (ItemState.Control == Control) {
                    Item = ItemState;
                    break;
                }
            }

            if (Item == null) {
                return;
            }

            Item.Visible = Visible;
            Item.Control = Control;
            Item.LeftAlignment = LeftAlignment;
            Item.RightAlignment = RightAlignment;
            Item.TopAlignment = TopAlignment;
            Item.BottomAlignment = BottomAlignment;
            Item.Left = Left;
            Item.Right = Right;
            Item.Top = Top;
            Item.Bottom = Bottom;
            Item.Size = Size;

            // Only Location is cleared; every other layout field comes from the caller.
            Item.Location = new Point();
        }

        /// <summary>
        ///     关闭面板中显示的所有控制器。<br />
        /// </summary>
        public void HideItems() {
            // Empties the shown list and marks every item hidden but sends no device message,
            // unlike UpdatePanel, which also detaches hidden controls.
            MyChildList.Clear();
            foreach (TDPanelItem Item in MyItemList) {
                Item.Visible = false;
            }
        }

        /// <summary>
        ///     在修改面板内显示元素后更新画布。<br />
        /// </summary>
        public void UpdatePanel() {
            // Rebuilt from scratch, so MyChildList ends up holding the visible controls in the
            // order their items were added.
            MyChildList.Clear();
            foreach (TDPanelItem Item in MyItemList) {
                if (Item.Control != null) {
                    // A visible control gets the device when there is one; a hidden control is
                    // always sent a null device, even when the panel itself has none.
                    if (Item.Visible) {

                        if (MyDevice != null) {
                            Item.Control.Message(TDDrawMessage.MessageInitDevice, MyDevice);
                        }
                        MyChildList.Add(Item.Control);
                    }
                    else {
                        Item.Control.Message(TDDrawMessage.MessageInitDevice, null);
                    }
                }
            }

            // Without a device the items keep their previous placement.
            if (MyDevice != null) {
                // The panel re-sends the device to itself first, then calls OnResize so the newly
                // listed children are placed.
                Message(TDDrawMessage.MessageInitDevice, MyDevice);
                OnResize();
            }
        }
    }
}
