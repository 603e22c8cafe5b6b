/*
 * Draws a horizontal toolbar whose items live in two lists: one packed from the left edge and one
 * packed leftward from the right edge. The Add methods build each TDToolItem with positions taken
 * from the current height, fonts and symbol size, then append it. The cached list widths, which
 * painting and hit testing use to place the right list, are refreshed only by UpdateList and the
 * Update methods. Mouse handlers call GetItem to record the hovered item, its list position and a
 * sub-region code, and paint, press, drag and release all act on that shared hover state. Value
 * items can open an inline TDValueControl editor or show a slider; SetSliderPosX, GetSliderPosX
 * and GetSliderValue convert between the slider's pixel offset and the typed value.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

using TDDraw;

namespace TDDrawUser
{
    /// <summary>
    /// 工具列控制項
    /// </summary>
    public class TDToolControl : TDDrawControl
    {
        #region 事件

        /// <summary>
        /// Down is true when the event is raised from a left press and false from the matching
        /// release. Index is the item's position in its side list, counting hidden items. For
        /// ItemStep, Down is true when the wheel delta is positive.
        /// </summary>
        public delegate void ClickHandler(bool Down, int Index, TDToolItem Item);
        
        /// <summary>
        /// Raised for Clickable items on both press and release; the toolbar changes no item state
        /// for them itself.
        /// </summary>
        public event ClickHandler ItemClick;

        /// <summary>
        /// Raised for Selectable items. The press has already set Selected to true before handlers
        /// run, and the release leaves Selected as it is.
        /// </summary>
        public event ClickHandler ItemSelect;

        /// <summary>
        /// Raised for ToggleSelectable items after the press has flipped Selected, so handlers see
        /// the new state.
        /// </summary>
        public event ClickHandler ItemToggleSelect;

        /// <summary>
        /// On press, raised only when a GroupSelectable item that was not selected becomes
        /// selected, after every item on the same side with the same GroupIndex was cleared. The
        /// release raises it with Down false in every case.
        /// </summary>
        public event ClickHandler ItemGroupSelect;

        /// <summary>
        /// Raised by the mouse wheel over any hovered item, after an open inline editor has been
        /// told it lost focus. The toolbar does not change the item itself.
        /// </summary>
        public event ClickHandler ItemStep;

        /// <summary>
        /// Value is the item's new value: either from the inline editor, or the slider value when a
        /// track drag is released.
        /// </summary>
        public delegate void ChangedValueHandle(TDToolItem Item, object Value);

        /// <summary>
        /// When a handler is attached, it replaces the toolbar's own write-back of an edited value.
        /// It must update the item itself, for example through UpdateValue or UpdateSlider, if the
        /// new value should show.
        /// </summary>
        public event ChangedValueHandle ItemValueChanged;

        /// <summary>
        /// Error is a by-ref flag the handler can set to true to reject the typed value. The
        /// toolbar sets it itself when the editor reports null, and in that case this event is
        /// skipped.
        /// </summary>
        public delegate void ChangingValueHandle(TDToolItem Item, object Value, ref bool Error);

        /// <summary>
        /// Raised while the inline editor validates input. The item passed is MyEditItem, the item
        /// being edited.
        /// </summary>
        public event ChangingValueHandle ItemValueChanging;

        /// <summary>
        /// Raised on every slider move, both on the initial track press and during a drag, after
        /// the item's Value and Text were already updated. ItemValueChanged follows on release.
        /// </summary>
        public event ChangedValueHandle ItemSliderChanging;

        #endregion
        #region 屬性

        /// <summary>
        /// 設定高度是否限制在預設值
        /// </summary>
        public bool LockHeight
        {
            // When true, OnResize still takes the width from the display rectangle but leaves
            // MyHeight and the gradient arrays unchanged.
            get
            {
                return MyLockHeight;
            }
            set
            {
                MyLockHeight = value;
            }
        }

        /// <summary>
        /// 取得或設定是否啟用
        /// </summary>
        public new bool Enabled
        {
            // Hides the inherited Enabled. Paint combines this flag with each item's own Enabled
            // to choose the disabled look, while the mouse handlers test only the item's flag.
            get
            {
                return MyEnabled;
            }
            set
            {
                MyEnabled = value;
            }
        }

        /// <summary>
        /// 邊框顏色
        /// </summary>
        public uint BorderColor
        {
            // Used for item separators, value-box outlines and the closing right edge. It is
            // copied into the inline editor only when that editor is first created, so later
            // changes do not reach an existing editor.
            get
            {
                return MyBorderColor;
            }
            set
            {
                MyBorderColor = value;
            }
        }

        /// <summary>
        /// 畫面按鍵被按下時出現的顏色
        /// </summary>
        public uint PressColor
        {
            // Fills an item, or the 15-pixel arrow strip of slider items, while the left button is
            // held over it.
            get
            {
                return MyPressColor;
            }
            set
            {
                MyPressColor = value;
            }
        }

        /// <summary>
        /// 畫面關閉時出現的顏色
        /// </summary>
        public uint DisableColor
        {
            // Zero means disabled images are drawn by the normal routines with the Enabled flag
            // passed through. A value with top byte 0xFF selects the opaque shadow routines, and
            // any other value selects the alpha-blended ones.
            get
            {
                return MyDisableColor;
            }
            set
            {
                MyDisableColor = value;
            }
        }

        /// <summary>
        /// 可輸入資訊區域的背景色
        /// </summary>
        public uint ValueBackColor
        {
            // Fills the value boxes of enabled items. Like BorderColor, it is handed to the inline
            // editor only when that editor is created.
            get
            {
                return MyValueBackColor;
            }
            set
            {
                MyValueBackColor = value;
            }
        }

        /// <summary>
        /// 滑桿ㄉ區塊對比色
        /// </summary>
        public uint SliderBackColor
        {
            // Fills the track box of enabled slider items; disabled sliders keep only the outline.
            get
            {
                return MySliderBackColor;
            }
            set
            {
                MySliderBackColor = value;
            }
        }

        /// <summary>
        /// Default text color for items whose own TextColor is zero. A nonzero item color overrides
        /// it.
        /// </summary>
        public uint TextColor
        {
            get
            {
                return MyTextColor;
            }
            set
            {
                MyTextColor = value;
            }
        }

        /// <summary>
        /// Replaces the text color, and the slider and arrow color, of items drawn disabled.
        /// </summary>
        public uint TextDisableColor
        {
            get
            {
                return MyTextDisableColor;
            }
            set
            {
                MyTextDisableColor = value;
            }
        }

        /// <summary>
        /// 選擇框淺色部份
        /// </summary>
        public uint SelectBorderLightColor
        {
            // Passed with SelectBorderDarkColor to DrawBorderLine for the frame around each
            // selected item.
            get
            {
                return MySelectBorderLightColor;
            }
            set
            {
                MySelectBorderLightColor = value;
            }
        }

        /// <summary>
        /// 選擇框深色部份
        /// </summary>
        public uint SelectBorderDarkColor
        {
            // Second color of the selected-item frame drawn at the end of OnPaintItem.
            get
            {
                return MySelectBorderDarkColor;
            }
            set
            {
                MySelectBorderDarkColor = value;
            }
        }

        /// <summary>
        /// 設定一般的字型
        /// </summary>
        public TDDrawFont Font
        {
            // Main font. It serves FontIndex 0 items, the default vertical centering of text in
            // every Add method, and the inline editor height.
            get
            {
                return MyFont;
            }
            set
            {
                MyFont = value;
                // Re-measures the widths of Text and TextImage items with the new font. The cached
                // list totals are not recomputed here, so UpdateList must run before the next
                // paint or hit test.
                SetListTextWidth();
            }
        }

        /// <summary>
        /// 設定/取得附加字型陣列(索引值由 0 開始算起)
        /// </summary>
        public TDDrawFont[] FontArray
        {
            get
            {
                return MyFontArray;
            }
            set
            {
                MyFontArray = value;
                // Same re-measure as the Font setter. A nonzero FontIndex indexes this array
                // directly, so the array must hold at least FontIndex + 1 fonts for every item
                // that uses one.
                SetListTextWidth();
            }
        }

        /// <summary>
        /// 左側項目列寬度
        /// </summary>
        public int LeftWidth
        {
            // Sum of visible left item widths, as last computed by SetListLeftWidth or set here.
            // The paint and hit-test code in this class place the two lists from RightWidth alone.
            get
            {
                return MyListLeftWidth;
            }
            set
            {
                MyListLeftWidth = value;
            }
        }

        /// <summary>
        /// 右側項目列寬度
        /// </summary>
        public int RightWidth
        {
            // Hit testing and painting treat everything from Width minus this value up to the
            // right edge as the right list. This value must therefore equal the visible right item
            // total, which SetListRightWidth computes.
            get
            {
                return MyListRightWidth;
            }
            set
            {
                MyListRightWidth = value;
            }
        }

        /// <summary>
        /// 取得或設定寬度
        /// </summary>
        public new int Width
        {
            // Hides the inherited Width. OnResize overwrites it with the display rectangle width
            // on every resize.
            get
            {
                return MyWidth;
            }
            set
            {
                MyWidth = value;
            }
        }

        /// <summary>
        /// 取得或設定高度
        /// </summary>
        public new int Height
        {
            get
            {
                return MyHeight;
            }
            set
            {
                if (value < 8)
                {
                    value = 8;
                }
                MyHeight = value;
                // Assigning the height rebuilds all four gradient arrays. This replaces any colors
                // set through CreateBackColors, CreateHoverColors, CreateSelectBackColors or
                // CreateSelectHoverColors, so those must be called again after each height change,
                // including one made by OnResize.
                MyBackColorArray = CreateRoundColor(value, 0.5, 0.5, GetColorS(0xFFF0F0F0u), GetColorS(0xFFFAFAFAu), GetColorS(0xFFF4F4F4u), GetColorS(0xFFE4E4E4u));
                MyHoverColorArray = CreateRoundColor(value, 1f, 0.5, GetColorS(0xFFE8E8E8u), GetColorS(0xFFFFFFFFu), GetColorS(0xFFFAFAFAu), GetColorS(0xFFC0C0C0u));
                MySelectBackColorArray = CreateRoundColor(value, 1f, 0.6, GetColorS(0xFFE8E8E8u), GetColorS(0xFFFAFAFAu), GetColorS(0xFFF0F0F0u), GetColorS(0xFFE0E0E0u));
                MySelectHoverColorArray = CreateRoundColor(value, 1f, 0.6, GetColorS(0xFFE4E4E4u), GetColorS(0xFFFFFFFFu), GetColorS(0xFFF8F8F8u), GetColorS(0xFFC0C0C0u));
            }
        }

        /// <summary>
        /// Read-only pair built from the cached MyWidth and MyHeight, not from the inherited size.
        /// </summary>
        public Size Size
        {
            get
            {
                return new Size(MyWidth, MyHeight);
            }
        }

        /// <summary>
        /// Strip of symbol cells. An item's ImageIndex times SymbolSize.Width gives the horizontal
        /// source offset of its cell: index 3 with 16-pixel cells starts at column 48.
        /// </summary>
        public TDDrawImage SymbolImage
        {
            get
            {
                return MySymbolImage;
            }
            set
            {
                MySymbolImage = value;
            }
        }

        /// <summary>
        /// Cell size within SymbolImage. The Add methods read its height to center symbols
        /// vertically, so it must be set before image items are added.
        /// </summary>
        public Size SymbolSize
        {
            get
            {
                return MySymbolSize;
            }
            set
            {
                MySymbolSize = value;
            }
        }

        /// <summary>
        /// Padding between a value-box outline and its text. It sizes the drawn boxes, the inline
        /// editor and the hit-test bands, and none of these caches it, so a change affects all
        /// three together.
        /// </summary>
        public Padding ValueBorder
        {
            get
            {
                return MyValueBorder;
            }
            set
            {
                MyValueBorder = value;
            }
        }

        #endregion
        #region 欄位

        // 工具列表
        protected List<TDToolItem> MyItemListLeft;

        /// <summary>
        /// Right-side items, ordered from the right edge inward: index 0 sits against the right
        /// border.
        /// </summary>
        protected List<TDToolItem> MyItemListRight;

        // 目前游標所在的項目
        protected TDToolItem MyHoverItem;

        // 目前編輯的項目
        protected TDToolItem MyEditItem;

        // 目前按鈕(僅表示按鈕索引值，依照 Action 屬性不同而有不同意義)
        protected int MyHoverItemIndex;
        /// <summary>
        /// Position of the hovered item in its side list, counting hidden items, or -1 when nothing
        /// is hovered. It is passed as Index to the click and step events.
        /// </summary>
        protected int MyHoverIndex;

        // 目前項目開始的位置
        protected int MyHoverPosX;

        // 左側項目寬度
        protected int MyListLeftWidth;

        // 右側項目寬度
        protected int MyListRightWidth;

        // 滑鼠按鈕是否被按下
        protected bool MyButtonDown;

        // 是否限制高度不會自動變動
        protected bool MyLockHeight;

        // 邊框顏色
        protected uint MyBorderColor;

        // 畫面按鍵被按下時出現的顏色
        protected uint MyPressColor;

        // 畫面關閉時出現的顏色
        protected uint MyDisableColor;

        // 輸入欄位的背景色
        protected uint MyValueBackColor;

        // 選擇框亮部色彩
        protected uint MySelectBorderLightColor;

        // 選擇框暗部色彩
        protected uint MySelectBorderDarkColor;

        // 滑桿ㄉ區塊對比色
        protected uint MySliderBackColor;

        // 字型顏色
        protected uint MyTextColor;
        protected uint MyTextDisableColor;

        // 背景、游標、選擇項目顏色陣列
        protected uint[] MyBackColorArray;
        /// <summary>
        /// Gradient rows for the hover background of unselected button-like items and of the slider
        /// arrow strip.
        /// </summary>
        protected uint[] MyHoverColorArray;
        /// <summary>
        /// Background of a selected item when it is not hovered, is disabled, or has the Nothing
        /// action.
        /// </summary>
        protected uint[] MySelectBackColorArray;
        /// <summary>
        /// Background of a selected, enabled item while hovered and not pressed.
        /// </summary>
        protected uint[] MySelectHoverColorArray;

        // 選擇框的邊界寬度
        protected Padding MySelectBorder;

        // 工具列寬度
        protected new int MyWidth;

        // 工具列高度
        protected new int MyHeight;

        // 附加字型陣列(索引值由 0 開始算起)
        protected TDDrawFont MyFont;
        /// <summary>
        /// Fonts chosen by items with a nonzero FontIndex.
        /// </summary>
        protected TDDrawFont[] MyFontArray;

        // 附加的控制項
        protected TDDrawImage MySymbolImage;
        protected Size MySymbolSize;

        // 可輸入資訊的控制項
        protected TDValueControl MyValueControl;

        protected Padding MyValueBorder;

        // 提示工具
        protected TDTipItem MyTipItem;

        // 滑鼠參考點的 X 軸座標
        protected int MyMouseRefX;

        #endregion
        #region 建構/解構

        /// <summary>
        /// The requested height is raised to at least the menu font height plus a zoomed margin of
        /// 10. The rest of the constructor sets default colors and paddings.
        /// </summary>
        public TDToolControl(bool Enabled, int Height)
        {
            // The font must be set before Height, because the minimum height here, and later every
            // Add method's text centering, read it.
            MyFont = TDDrawFont.MenuFont;
            if (Height < MyFont.Height + TDGlobalSetting.ZoomInt32(10))
            {
                Height = MyFont.Height + TDGlobalSetting.ZoomInt32(10);
            }

            // Assigned through the property so the minimum of 8 applies and the gradient arrays
            // exist before any paint.
            this.Height = Height;
            MyEnabled = Enabled;
            MyBorderColor = 0xFFE8E8E8u;
            MyPressColor = 0xFFE8E8E8u;
            MyTextColor = 0xFF000000u;
            MyTextDisableColor = 0xFFA0A0A0u;
            MySelectBorderLightColor = 0xFFD0D0D0u;
            MySelectBorderDarkColor = 0xFFB0B0B0u;
            MyValueBackColor = 0xFFFFFFFFu;
            MySliderBackColor = 0xFFFFFFFFu;
            MySelectBorder = TDGlobalSetting.ZoomPaddingMin(3, 1, 2, 1);
            MyValueBorder = TDGlobalSetting.ZoomPadding(5, 2, 5, 2);
            // Both lists start empty, and the cached list widths stay at zero until UpdateList or
            // an Update method recomputes them.
            MyItemListLeft = new List<TDToolItem>();
            MyItemListRight = new List<TDToolItem>();
            MyTipItem = new TDTipItem();
        }

        #endregion
        #region 方法

        /// <summary>
        /// 因為有輸入完就失去焦點發生的動作
        /// </summary>
        private void ValueControl_Changed(object Value, ref bool Error)
        {
            // A null value from the editor is rejected at once, and ItemValueChanging is not
            // raised.
            if (Value == null)
            {
                Error = true;
                return;
            }
            if (ItemValueChanging != null)
            {
                // Handlers may set Error to reject the value. How the editor responds to a
                // rejection is up to TDValueControl.
                ItemValueChanging(MyEditItem, Value, ref Error);
            }
        }

        /// <summary>
        /// 宣告控制項失去焦點動作
        /// </summary>
        private void ValueControl_LostFocus(bool NewValue, object Value)
        {
            // NewValue false means no new value was accepted. The item is left unchanged and only
            // the editor is closed.
            if (NewValue)
            {
                if (ItemValueChanged != null)
                {
                    ItemValueChanged(MyEditItem, Value);
                }
                else
                {
                    // Without a handler, the value is stored exactly as the editor delivered it,
                    // without the type conversion SetItemValue applies. For an expanded slider
                    // item, the thumb is then moved to match the new value.
                    MyEditItem.Text = Value.ToString();
                    MyEditItem.Value.Value = Value;
                    if (MyEditItem.Action == TDToolAction.ValueSliderButton) SetSliderPosX(MyEditItem);
                }
            }
            // The editor is closed before the redraw, so the item paints with its own text instead
            // of under the child control.
            CloseValueControl();
            DrawControl();
        }

        /// <summary>
        /// 重新設定項目列的寬度
        /// </summary>
        protected void SetListLeftWidth()
        {
            // Only visible items count, matching how GetItem and OnPaint skip hidden ones. For
            // example, visible widths 30 and 40 around a hidden 50 give 70.
            MyListLeftWidth = 0;
            foreach (TDToolItem Item in MyItemListLeft)
            {
                if (Item.Visible)
                {
                    MyListLeftWidth += Item.Width;
                }
            }
        }

        /// <summary>
        /// 重新設定項目列的寬度
        /// </summary>
        protected void SetListRightWidth()
        {
            // Same sum for the right list. GetItem and OnPaint use this total to find where the
            // right list begins.
            MyListRightWidth = 0;
            foreach (TDToolItem Item in MyItemListRight)
            {
                if (Item.Visible)
                {
                    MyListRightWidth += Item.Width;
                }
            }
        }

        /// <summary>
        /// 重新設定項目列的文字寬度
        /// </summary>
        protected void SetListTextWidth()
        {
            // Only Text and TextImage items are re-measured; value, image and color items keep
            // their widths. Width is the text width plus the TextLeft and TextRight margins, so 52
            // pixels of text with margins 6 and 6 gives 64.
            foreach (TDToolItem Item in MyItemListLeft)
            {
                if (Item.Style == TDToolStyle.Text || Item.Style == TDToolStyle.TextImage)
                {
                    if (Item.FontIndex == 0)
                    {
                        Item.Width = MyFont.GetTextWidth(Item.Text) + Item.TextLeft + Item.TextRight;
                    }
                    else
                    {
                        Item.Width = MyFontArray[Item.FontIndex].GetTextWidth(Item.Text) + Item.TextLeft + Item.TextRight;
                    }
                }
            }
            foreach (TDToolItem Item in MyItemListRight)
            {
                if (Item.Style == TDToolStyle.Text || Item.Style == TDToolStyle.TextImage)
                {
                    if (Item.FontIndex == 0)
                    {
                        Item.Width = MyFont.GetTextWidth(Item.Text) + Item.TextLeft + Item.TextRight;
                    }
                    else
                    {
                        Item.Width = MyFontArray[Item.FontIndex].GetTextWidth(Item.Text) + Item.TextLeft + Item.TextRight;
                    }
                }
            }
        }

        /// <summary>
        /// 依照輸入值令滑桿指標移到指定的位置
        /// </summary>
        /// <param name="Item"></param>
        protected void SetSliderPosX(TDToolItem Item)
        {
            // Equal bounds would give a zero span, so the thumb is parked at 0. The check is
            // skipped when ValueMin is null, because null bounds fall back to the type's full
            // range, which is never empty.
            if (Item.Value.ValueMin != null && Item.Value.ValueMin.Equals(Item.Value.ValueMax)) { Item.SliderPosX = 0; return; }
            // RangeW is the track length in pixels. Each case maps (value - min) / (max - min)
            // onto 0..RangeW, with a missing bound replaced by the type's own limit.
            decimal RangeW = Item.SliderWidth;
            // TypeCodes without a case here, such as String or DateTime, leave SliderPosX
            // unchanged.
            switch (Item.Value.TypeCode)
            {
                case TypeCode.Byte:
                    byte byMin;
                    if (Item.Value.ValueMin == null)
                    {
                        byMin = 0;
                    }
                    else
                    {
                        byMin = Convert.ToByte(Item.Value.ValueMin);
                    }
                    byte byMax;
                    if (Item.Value.ValueMax == null)
                    {
                        byMax = 0xFF;
                    }
                    else
                    {
                        byMax = Convert.ToByte(Item.Value.ValueMax);
                    }
                    decimal bySelect = Convert.ToDecimal(Item.Value.Value);
                    decimal byRangeV = (decimal)byMax - (decimal)byMin;
                    // With bounds 0 and 200, value 50 and a 100-pixel track: (50 - 0) / 200 * 100
                    // = 25. Convert.ToInt32 rounds the decimal to the nearest integer, with halves
                    // going to the even neighbor.
                    Item.SliderPosX = Convert.ToInt32(((bySelect - (decimal)byMin) / byRangeV) * RangeW);
                    break;
                case TypeCode.UInt16:
                    ushort sMin;
                    if (Item.Value.ValueMin == null)
                    {
                        sMin = 0;
                    }
                    else
                    {
                        sMin = Convert.ToUInt16(Item.Value.ValueMin);
                    }
                    ushort sMax;
                    if (Item.Value.ValueMax == null)
                    {
                        sMax = 0xFFFF;
                    }
                    else
                    {
                        sMax = Convert.ToUInt16(Item.Value.ValueMax);
                    }
                    decimal sSelect = Convert.ToDecimal(Item.Value.Value);
                    decimal sRangeV = (decimal)sMax - (decimal)sMin;
                    Item.SliderPosX = Convert.ToInt32(((sSelect - (decimal)sMin) / sRangeV) * RangeW);
                    break;
                case TypeCode.UInt32:
                    uint iMin;
                    if (Item.Value.ValueMin == null)
                    {
                        iMin = 0;
                    }
                    else
                    {
                        iMin = Convert.ToUInt32(Item.Value.ValueMin);
                    }
                    uint iMax;
                    if (Item.Value.ValueMax == null)
                    {
                        iMax = 0xFFFFFFFF;
                    }
                    else
                    {
                        iMax = Convert.ToUInt32(Item.Value.ValueMax);
                    }
                    decimal iSelect = Convert.ToDecimal(Item.Value.Value);
                    decimal iRangeV = (decimal)iMax - (decimal)iMin;
                    Item.SliderPosX = Convert.ToInt32(((iSelect - (decimal)iMin) / iRangeV) * RangeW);
                    break;
                case TypeCode.UInt64:
                    ulong lMin;
                    if (Item.Value.ValueMin == null)
                    {
                        lMin = 0;
                    }
                    else
                    {
                        lMin = Convert.ToUInt64(Item.Value.ValueMin);
                    }
                    ulong lMax;
                    if (Item.Value.ValueMax == null)
                    {
                        lMax = 0xFFFFFFFFFFFFFFFF;
                    }
                    else
                    {
                        lMax = Convert.ToUInt64(Item.Value.ValueMax);
                    }
                    decimal lSelect = Convert.ToDecimal(Item.Value.Value);
                    // Decimal holds the full span of every integer type, including
                    // 0..ulong.MaxValue and the whole long range, so these subtractions cannot
                    // overflow.
                    decimal lRangeV = (decimal)lMax - (decimal)lMin;
                    Item.SliderPosX = Convert.ToInt32(((lSelect - (decimal)lMin) / lRangeV) * RangeW);
                    break;
                case TypeCode.SByte:
                    sbyte syMin;
                    if (Item.Value.ValueMin == null)
                    {
                        syMin = -128;
                    }
                    else
                    {
                        syMin = Convert.ToSByte(Item.Value.ValueMin);
                    }
                    sbyte syMax;
                    if (Item.Value.ValueMax == null)
                    {
                        syMax = 127;
                    }
                    else
                    {
                        syMax = Convert.ToSByte(Item.Value.ValueMax);
                    }
                    // Signed types default to their full range. With the sbyte defaults -128..127
                    // and a 100-pixel track, value 0 maps to 128 / 255 * 100, about 50.2, which is
                    // stored as 50.
                    decimal syRangeV = (decimal)syMax - (decimal)syMin;
                    decimal sySelect = Convert.ToDecimal(Item.Value.Value);
                    Item.SliderPosX = Convert.ToInt32(((sySelect - (decimal)syMin) / syRangeV) * RangeW);
                    break;
                case TypeCode.Int16:
                    short ssMin;
                    if (Item.Value.ValueMin == null)
                    {
                        ssMin = -32768;
                    }
                    else
                    {
                        ssMin = Convert.ToInt16(Item.Value.ValueMin);
                    }
                    short ssMax;
                    if (Item.Value.ValueMax == null)
                    {
                        ssMax = 32767;
                    }
                    else
                    {
                        ssMax = Convert.ToInt16(Item.Value.ValueMax);
                    }
                    decimal ssRangeV = (decimal)ssMax - (decimal)ssMin;
                    decimal ssSelect = Convert.ToDecimal(Item.Value.Value);
                    Item.SliderPosX = Convert.ToInt32(((ssSelect - (decimal)ssMin) / ssRangeV) * RangeW);
                    break;
                case TypeCode.Int32:
                    int siMin;
                    if (Item.Value.ValueMin == null)
                    {
                        siMin = -2147483648;
                    }
                    else
                    {
                        siMin = Convert.ToInt32(Item.Value.ValueMin);
                    }
                    int siMax;
                    if (Item.Value.ValueMax == null)
                    {
                        siMax = 2147483647;
                    }
                    else
                    {
                        siMax = Convert.ToInt32(Item.Value.ValueMax);
                    }
                    decimal siRangeV = (decimal)siMax - (decimal)siMin;
                    decimal siSelect = Convert.ToDecimal(Item.Value.Value);
                    Item.SliderPosX = Convert.ToInt32(((siSelect - (decimal)siMin) / siRangeV) * RangeW);
                    break;
                case TypeCode.Int64:
                    long slMin;
                    if (Item.Value.ValueMin == null)
                    {
                        slMin = -9223372036854775808;
                    }
                    else
                    {
                        slMin = Convert.ToInt64(Item.Value.ValueMin);
                    }
                    long slMax;
                    if (Item.Value.ValueMax == null)
                    {
                        slMax = 9223372036854775807;
                    }
                    else
                    {
                        slMax = Convert.ToInt64(Item.Value.ValueMax);
                    }
                    decimal slRangeV = (decimal)slMax - (decimal)slMin;
                    decimal slSelect = Convert.ToDecimal(Item.Value.Value);
                    Item.SliderPosX = Convert.ToInt32(((slSelect - (decimal)slMin) / slRangeV) * RangeW);
                    break;
                case TypeCode.Single:
                    float fMin;
                    if (Item.Value.ValueMin == null)
                    {
                        fMin = float.MinValue;
                    }
                    else
                    {
                        fMin = Convert.ToSingle(Item.Value.ValueMin);
                    }
                    float fMax;
                    if (Item.Value.ValueMax == null)
                    {
                        fMax = float.MaxValue;
                    }
                    else
                    {
                        fMax = Convert.ToSingle(Item.Value.ValueMax);
                    }
                    double fSelect = Convert.ToDouble(Item.Value.Value);
                    // The float bounds are widened to double before subtracting, so even the
                    // default float.MinValue..float.MaxValue span stays finite.
                    double fRangeV = (double)fMax - (double)fMin;
                    Item.SliderPosX = Convert.ToInt32((fSelect - fMin) / fRangeV * Item.SliderWidth);
                    break;
                case TypeCode.Double:
                    double dMin;
                    if (Item.Value.ValueMin == null)
                    {
                        dMin = double.MinValue;
                    }
                    else
                    {
                        dMin = Convert.ToDouble(Item.Value.ValueMin);
                    }
                    double dMax;
                    if (Item.Value.ValueMax == null)
                    {
                        dMax = double.MaxValue;
                    }
                    else
                    {
                        dMax = Convert.ToDouble(Item.Value.ValueMax);
                    }
                    double dSelect = Convert.ToDouble(Item.Value.Value);
                    // Both bounds are divided by the track width before subtracting, so dRangeV is
                    // the value span per pixel. This keeps the result finite for the default
                    // double bounds when the width is above one. For bounds 0..10 and width 100,
                    // dRangeV is 0.1, and value 2.5 maps to 25 on the next line.
                    double dRangeV = dMax / Item.SliderWidth - dMin / Item.SliderWidth;
                    Item.SliderPosX = Convert.ToInt32(dSelect / dRangeV - dMin / dRangeV);
                    break;
                case TypeCode.Decimal:
                    decimal dcMin;
                    if (Item.Value.ValueMin == null)
                    {
                        dcMin = decimal.MinValue;
                    }
                    else
                    {
                        dcMin = Convert.ToDecimal(Item.Value.ValueMin);
                    }
                    decimal dcMax;
                    if (Item.Value.ValueMax == null)
                    {
                        dcMax = decimal.MaxValue;
                    }
                    else
                    {
                        dcMax = Convert.ToDecimal(Item.Value.ValueMax);
                    }
                    decimal dcSelect = Convert.ToDecimal(Item.Value.Value);
                    // Same per-pixel form as the double case. It keeps the default
                    // decimal.MinValue..decimal.MaxValue span inside the decimal range when the
                    // width is above one. For bounds -1..1 and width 200, the span per pixel is
                    // 0.01, and value 0 maps to 100.
                    decimal dcRangeV = dcMax / Item.SliderWidth - dcMin / Item.SliderWidth;
                    Item.SliderPosX = Convert.ToInt32(dcSelect / dcRangeV - dcMin / dcRangeV);
                    break;
            }
        }

        /// <summary>
        /// 設定 Item 的值，若類型與泛型不相符會丟出例外狀況
        /// </summary>
        protected void SetItemValue(TDToolItem Item, object Value)
        {
            // Each case converts with the matching Convert method, so strings and other numeric
            // types are accepted if they parse and fit. Out-of-range or unparsable input throws,
            // and unlisted TypeCodes leave the value untouched.
            switch (Item.Value.TypeCode)
            {
                case TypeCode.Byte:
                    Item.Value.Value = Convert.ToByte(Value);
                    break;
                case TypeCode.UInt16:
                    Item.Value.Value = Convert.ToUInt16(Value);
                    break;
                case TypeCode.UInt32:
                    Item.Value.Value = Convert.ToUInt32(Value);
                    break;
                case TypeCode.UInt64:
                    Item.Value.Value = Convert.ToUInt64(Value);
                    break;
                case TypeCode.SByte:
                    Item.Value.Value = Convert.ToSByte(Value);
                    break;
                case TypeCode.Int16:
                    Item.Value.Value = Convert.ToInt16(Value);
                    break;
                case TypeCode.Int32:
                    Item.Value.Value = Convert.ToInt32(Value);
                    break;
                case TypeCode.Int64:
                    Item.Value.Value = Convert.ToInt64(Value);
                    break;
                case TypeCode.Single:
                    Item.Value.Value = Convert.ToSingle(Value);
                    break;
                case TypeCode.Double:
                    Item.Value.Value = Convert.ToDouble(Value);
                    break;
                case TypeCode.Decimal:
                    Item.Value.Value = Convert.ToDecimal(Value);
                    break;
                case TypeCode.Char:
                    Item.Value.Value = Convert.ToChar(Value);
                    break;
                case TypeCode.String:
                    Item.Value.Value = Convert.ToString(Value);
                    break;
                case TypeCode.DateTime:
                    Item.Value.Value = Convert.ToDateTime(Value);
                    break;
            }
        }

        /// <summary>
        /// 取得指定位置的工具項目(若沒有則為 null)
        /// </summary>
        protected TDToolItem GetItem(out int Index)
        {
            // Hit-tests the stored mouse position. Index reports the sub-region: 0 for the item
            // body, 1 for the value text box, 2 for the arrow button that toggles the slider, and
            // 3 for the track of an expanded slider. The method also records MyHoverIndex and
            // MyHoverPosX, the item's left edge, for the press, drag and tip code.
            int X = MyMouseLocation.X;
            // Points from Width - RightWidth to the right edge belong to the right list. If
            // RightWidth is stale, the split between the lists lands in the wrong place.
            int ListLeftPosX = MyWidth - MyListRightWidth;
            Index = 0;
            if (X >= ListLeftPosX)
            {
                if (MyItemListRight.Count == 0)
                {
                    MyHoverIndex = -1;
                    return null;
                }
                // Right items are laid out from one pixel inside the right edge toward the left.
                // With Width 200 and right widths 30 then 40, the first item spans 169..198 and
                // the second 129..168, so X = 150 hits the second, with MyHoverPosX 129.
                ListLeftPosX = MyWidth - 1;
                for (int Loop = 0; Loop < MyItemListRight.Count; Loop++)
                {
                    TDToolItem Item = MyItemListRight[Loop];
                    if (Item.Visible)
                    {
                        ListLeftPosX -= Item.Width;
                        if (ListLeftPosX <= X)
                        {
                            int O;
                            switch (Item.Action)
                            {
                                case TDToolAction.ValueEdit:
                                    // O is one pixel inside the left outline of the value box.
                                    // Index 1 covers the box interior up to one pixel inside its
                                    // right outline.
                                    O = ListLeftPosX + Item.TextLeft - MyValueBorder.Left + 1;
                                    if (X > O && X < ListLeftPosX + Item.Width - Item.TextRight + MyValueBorder.Right - 1)
                                    {
                                        Index = 1;
                                    }
                                    break;
                                case TDToolAction.ValueButton:
                                    O = ListLeftPosX + Item.TextLeft - MyValueBorder.Left + 1;
                                    // On the right list, the 20 pixels left of the value box count
                                    // as the arrow button (index 2), for both ValueButton and
                                    // SliderButton.
                                    if (X > O - 20 && X < ListLeftPosX + Item.Width - Item.TextRight + MyValueBorder.Right - 1)
                                    {
                                        if (X > O)
                                        {
                                            Index = 1;
                                        }
                                        else
                                        {
                                            Index = 2;
                                        }
                                    }
                                    break;
                                case TDToolAction.SliderButton:
                                    O = ListLeftPosX + Item.TextLeft - MyValueBorder.Left + 1;
                                    if (X > O - 20 && X < ListLeftPosX + Item.Width - Item.TextRight + MyValueBorder.Right - 1)
                                    {
                                        if (X > O)
                                        {
                                            Index = 1;
                                        }
                                        else
                                        {
                                            Index = 2;
                                        }
                                    }
                                    break;
                            }
                            MyHoverIndex = Loop;
                            MyHoverPosX = ListLeftPosX;
                            return Item;
                        }
                    }
                }
                MyHoverIndex = -1;
                return null;
            }
            // Left items are packed from X = 0, and an item is hit when the running right edge
            // first passes X. With widths 30 and 40, X = 50 skips the first (edge 30) and hits the
            // second (edge 70), giving MyHoverPosX 30.
            if (MyItemListLeft.Count == 0)
            {
                MyHoverIndex = -1;
                return null;
            }
            ListLeftPosX = 0;
            for (int Loop = 0; Loop < MyItemListLeft.Count; Loop++)
            {
                TDToolItem Item = MyItemListLeft[Loop];
                if (Item.Visible)
                {
                    ListLeftPosX += Item.Width;
                    if (ListLeftPosX > X)
                    {
                        switch (Item.Action)
                        {
                            case TDToolAction.ValueEdit:
                                if (X > ListLeftPosX - Item.Width + Item.TextLeft - MyValueBorder.Left + 1 && X < ListLeftPosX - Item.TextRight + MyValueBorder.Right - 1)
                                {
                                    Index = 1;
                                }
                                break;
                            case TDToolAction.ValueButton:
                                // A ValueSliderImage item draws its arrow left of the value box,
                                // so the 20 pixels before the box are index 2. Other styles, such
                                // as the expanded slider, draw the arrow right of the box, where
                                // the next 15 pixels are index 2.
                                if (Item.Style == TDToolStyle.ValueSliderImage)
                                {
                                    int Temp = ListLeftPosX - Item.Width + Item.TextLeft - MyValueBorder.Left + 1;
                                    if (X > Temp - 20 && X < ListLeftPosX - Item.TextRight + MyValueBorder.Right - 1)
                                    {
                                        if (X > Temp)
                                        {
                                            Index = 1;
                                        }
                                        else
                                        {
                                            Index = 2;
                                        }
                                    }
                                }
                                else
                                {
                                    int Temp = ListLeftPosX - Item.TextRight + MyValueBorder.Right - 1;
                                    if (X > ListLeftPosX - Item.Width + Item.TextLeft - MyValueBorder.Left + 1 && X < Temp + 15)
                                    {
                                        if (X <= Temp)
                                        {
                                            Index = 1;
                                        }
                                        else
                                        {
                                            Index = 2;
                                        }
                                    }
                                }
                                break;
                            case TDToolAction.SliderButton:
                                {
                                    // While the compact slider is shown, index 1 is the whole
                                    // track area, and the 20 pixels before it are the arrow that
                                    // collapses the slider again.
                                    int Temp = ListLeftPosX - Item.Width + Item.TextLeft - MyValueBorder.Left + 1;
                                    if (X > Temp - 20 && X < ListLeftPosX - Item.TextRight + MyValueBorder.Right - 1)
                                    {
                                        if (X > Temp)
                                        {
                                            Index = 1;
                                        }
                                        else
                                        {
                                            Index = 2;
                                        }
                                    }
                                }
                                break;
                            case TDToolAction.ValueSliderButton:
                                {
                                    // Temp is the right outline of an expanded item's value box.
                                    // The 15 pixels after it hold the arrow (index 2). The track
                                    // begins after that gap and spans SliderWidth plus the
                                    // horizontal padding (index 3).
                                    int Temp = ListLeftPosX - Item.Width + Item.TextLeft + Item.TextWidth + MyValueBorder.Right - 1;
                                    if (X > ListLeftPosX - Item.Width + Item.TextLeft - MyValueBorder.Left + 1 && X < Temp + 15)
                                    {
                                        if (X < Temp)
                                        {
                                            Index = 1;
                                        }
                                        else
                                        {
                                            Index = 2;
                                        }
                                    }
                                    Temp += 15;
                                    if (X > Temp && X < Temp + Item.SliderWidth + MyValueBorder.Horizontal)
                                    {
                                        Index = 3;
                                    }
                                }
                                break;
                        }
                        MyHoverIndex = Loop;
                        // MyHoverPosX is the item's left edge. OpenValueControl, the tip and the
                        // slider press arithmetic all add their offsets to it.
                        MyHoverPosX = ListLeftPosX - Item.Width;
                        return Item;
                    }
                }
            }
            // X lies past the last visible left item but before the right list, in the empty
            // middle of the bar.
            MyHoverIndex = -1;
            return null;
        }

        /// <summary>
        /// 依照滑桿指標來回傳值
        /// </summary>
        protected object GetSliderValue(TDToolItem Item)
        {
            // Without a value there is nothing to map, so null is returned. Callers assign the
            // result to Value.Value.
            if (Item.Value == null)
            {
                return null;
            }
            // PosX is the thumb's fraction of the track: 0 at the left end and 1 at the right. A
            // zero SliderWidth makes this decimal division throw.
            decimal PosX = (decimal)Item.SliderPosX / (decimal)Item.SliderWidth;
            switch (Item.Value.TypeCode)
            {
                case TypeCode.Byte:
                    byte byMin;
                    if (Item.Value.ValueMin == null)
                    {
                        byMin = 0;
                    }
                    else
                    {
                        byMin = Convert.ToByte(Item.Value.ValueMin);
                    }
                    byte byMax;
                    if (Item.Value.ValueMax == null)
                    {
                        byMax = 0xFF;
                    }
                    else
                    {
                        byMax = Convert.ToByte(Item.Value.ValueMax);
                    }
                    decimal byRangeV = (decimal)byMax - (decimal)byMin;
                    // Inverse of SetSliderPosX: min + fraction * span. With bounds 0..200 and the
                    // thumb at 25 of 100 pixels, 0 + 0.25 * 200 = 50. Convert.ToByte rounds to the
                    // nearest integer, with halves going to even.
                    return Convert.ToByte((decimal)byMin + (PosX * byRangeV));
                case TypeCode.UInt16:
                    ushort sMin;
                    if (Item.Value.ValueMin == null)
                    {
                        sMin = 0;
                    }
                    else
                    {
                        sMin = Convert.ToUInt16(Item.Value.ValueMin);
                    }
                    ushort sMax;
                    if (Item.Value.ValueMax == null)
                    {
                        sMax = 0xFFFF;
                    }
                    else
                    {
                        sMax = Convert.ToUInt16(Item.Value.ValueMax);
                    }
                    decimal sRangeV = (decimal)sMax - (decimal)sMin;
                    return Convert.ToUInt16((decimal)sMin + (PosX * sRangeV));
                case TypeCode.UInt32:
                    uint iMin;
                    if (Item.Value.ValueMin == null)
                    {
                        iMin = 0;
                    }
                    else
                    {
                        iMin = Convert.ToUInt32(Item.Value.ValueMin);
                    }
                    uint iMax;
                    if (Item.Value.ValueMax == null)
                    {
                        iMax = 0xFFFFFFFF;
                    }
                    else
                    {
                        iMax = Convert.ToUInt32(Item.Value.ValueMax);
                    }
                    decimal iRangeV = (decimal)iMax - (decimal)iMin;
                    return Convert.ToUInt32((decimal)iMin + (PosX * iRangeV));
                case TypeCode.UInt64:
                    ulong lMin;
                    if (Item.Value.ValueMin == null)
                    {
                        lMin = 0;
                    }
                    else
                    {
                        lMin = Convert.ToUInt64(Item.Value.ValueMin);
                    }
                    ulong lMax;
                    if (Item.Value.ValueMax == null)
                    {
                        lMax = 0xFFFFFFFFFFFFFFFF;
                    }
                    else
                    {
                        lMax = Convert.ToUInt64(Item.Value.ValueMax);
                    }
                    decimal lRangeV = (decimal)lMax - (decimal)lMin;
                    return Convert.ToUInt64((decimal)lMin + (PosX * lRangeV));
                case TypeCode.SByte:
                    sbyte syMin;
                    if (Item.Value.ValueMin == null)
                    {
                        syMin = -128;
                    }
                    else
                    {
                        syMin = Convert.ToSByte(Item.Value.ValueMin);
                    }
                    sbyte syMax;
                    if (Item.Value.ValueMax == null)
                    {
                        syMax = 127;
                    }
                    else
                    {
                        syMax = Convert.ToSByte(Item.Value.ValueMax);
                    }
                    decimal syRangeV = (decimal)syMax - (decimal)syMin;
                    // With the sbyte defaults and the thumb at 50 of 100 pixels, -128 + 0.5 * 255
                    // = -0.5, which rounds to 0 because halves go to the even neighbor.
                    return Convert.ToSByte((decimal)syMin + (PosX * syRangeV));
                case TypeCode.Int16:
                    short ssMin;
                    if (Item.Value.ValueMin == null)
                    {
                        ssMin = -32768;
                    }
                    else
                    {
                        ssMin = Convert.ToInt16(Item.Value.ValueMin);
                    }
                    short ssMax;
                    if (Item.Value.ValueMax == null)
                    {
                        ssMax = 32767;
                    }
                    else
                    {
                        ssMax = Convert.ToInt16(Item.Value.ValueMax);
                    }
                    decimal ssRangeV = (decimal)ssMax - (decimal)ssMin;
                    return Convert.ToInt16((decimal)ssMin + (PosX * ssRangeV));
                case TypeCode.Int32:
                    int siMin;
                    if (Item.Value.ValueMin == null)
                    {
                        siMin = -2147483648;
                    }
                    else
                    {
                        siMin = Convert.ToInt32(Item.Value.ValueMin);
                    }
                    int siMax;
                    if (Item.Value.ValueMax == null)
                    {
                        siMax = 2147483647;
                    }
                    else
                    {
                        siMax = Convert.ToInt32(Item.Value.ValueMax);
                    }
                    decimal siRangeV = (decimal)siMax - (decimal)siMin;
                    return Convert.ToInt32((decimal)siMin + (PosX * siRangeV));
                case TypeCode.Int64:
                    long slMin;
                    if (Item.Value.ValueMin == null)
                    {
                        slMin = -9223372036854775808;
                    }
                    else
                    {
                        slMin = Convert.ToInt64(Item.Value.ValueMin);
                    }
                    long slMax;
                    if (Item.Value.ValueMax == null)
                    {
                        slMax = 9223372036854775807;
                    }
                    else
                    {
                        slMax = Convert.ToInt64(Item.Value.ValueMax);
                    }
                    decimal slRangeV = (decimal)slMax - (decimal)slMin;
                    return Convert.ToInt64((decimal)slMin + (PosX * slRangeV));
                case TypeCode.Single:
                    float fMin;
                    if (Item.Value.ValueMin == null)
                    {
                        fMin = float.MinValue;
                    }
                    else
                    {
                        fMin = Convert.ToSingle(Item.Value.ValueMin);
                    }
                    float fMax;
                    if (Item.Value.ValueMax == null)
                    {
                        fMax = float.MaxValue;
                    }
                    else
                    {
                        fMax = Convert.ToSingle(Item.Value.ValueMax);
                    }
                    double fPosX = (double)Item.SliderPosX / (double)Item.SliderWidth;
                    // Written as max * p + min - min * p rather than min + p * (max - min), so no
                    // intermediate result holds max - min. With the default float bounds, each
                    // term stays within double range.
                    return Convert.ToSingle(fMax * fPosX + fMin - fMin * fPosX);
                case TypeCode.Double:
                    double dMin;
                    if (Item.Value.ValueMin == null)
                    {
                        dMin = double.MinValue;
                    }
                    else
                    {
                        dMin = Convert.ToDouble(Item.Value.ValueMin);
                    }
                    double dMax;
                    if (Item.Value.ValueMax == null)
                    {
                        dMax = double.MaxValue;
                    }
                    else
                    {
                        dMax = Convert.ToDouble(Item.Value.ValueMax);
                    }
                    double dPosX = (double)Item.SliderPosX / (double)Item.SliderWidth;
                    // Same rearrangement as the float case, in double. With bounds 0..10 and the
                    // thumb at 25 of 100 pixels, it gives 10 * 0.25 + 0 - 0 = 2.5.
                    return Convert.ToDouble(dMax * dPosX + dMin - dMin * dPosX);
                case TypeCode.Decimal:
                    decimal dcMin;
                    if (Item.Value.ValueMin == null)
                    {
                        dcMin = decimal.MinValue;
                    }
                    else
                    {
                        dcMin = Convert.ToDecimal(Item.Value.ValueMin);
                    }
                    decimal dcMax;
                    if (Item.Value.ValueMax == null)
                    {
                        dcMax = decimal.MaxValue;
                    }
                    else
                    {
                        dcMax = Convert.ToDecimal(Item.Value.ValueMax);
                    }
                    // The decimal case uses the same rearranged form, with the decimal fraction
                    // computed at the top of the method.
                    return Convert.ToDecimal(dcMax * PosX + dcMin - dcMin * PosX);
                // Types without a numeric mapping, such as String, return null.
                default:
                    return null;
            }
        }

        /// <summary>
        /// 依照滑桿的値來回傳指標位置
        /// </summary>
        protected int GetSliderPosX(TDToolItem Item, object ItemValue)
        {
            // Same mapping as SetSliderPosX, but for an arbitrary value, and it returns the pixel
            // offset instead of storing it. The Add and UpdateSlider methods call it with 0 to
            // find where the zero tick goes.
            if (Item.Value.ValueMin != null && Item.Value.ValueMin.Equals(Item.Value.ValueMax)) return 0;
            decimal RangeW = Item.SliderWidth;
            switch (Item.Value.TypeCode)
            {
                case TypeCode.Byte:
                    byte byMin;
                    if (Item.Value.ValueMin == null)
                    {
                        byMin = 0;
                    }
                    else
                    {
                        byMin = Convert.ToByte(Item.Value.ValueMin);
                    }
                    byte byMax;
                    if (Item.Value.ValueMax == null)
                    {
                        byMax = 0xFF;
                    }
                    else
                    {
                        byMax = Convert.ToByte(Item.Value.ValueMax);
                    }
                    decimal bySelect = Convert.ToDecimal(ItemValue);
                    decimal byRangeV = (decimal)byMax - (decimal)byMin;
                    return Convert.ToInt32(((bySelect - (decimal)byMin) / byRangeV) * RangeW);
                case TypeCode.UInt16:
                    ushort sMin;
                    if (Item.Value.ValueMin == null)
                    {
                        sMin = 0;
                    }
                    else
                    {
                        sMin = Convert.ToUInt16(Item.Value.ValueMin);
                    }
                    ushort sMax;
                    if (Item.Value.ValueMax == null)
                    {
                        sMax = 0xFFFF;
                    }
                    else
                    {
                        sMax = Convert.ToUInt16(Item.Value.ValueMax);
                    }
                    decimal sSelect = Convert.ToDecimal(ItemValue);
                    decimal sRangeV = (decimal)sMax - (decimal)sMin;
                    return Convert.ToInt32(((sSelect - (decimal)sMin) / sRangeV) * RangeW);
                case TypeCode.UInt32:
                    uint iMin;
                    if (Item.Value.ValueMin == null)
                    {
                        iMin = 0;
                    }
                    else
                    {
                        iMin = Convert.ToUInt32(Item.Value.ValueMin);
                    }
                    uint iMax;
                    if (Item.Value.ValueMax == null)
                    {
                        iMax = 0xFFFFFFFF;
                    }
                    else
                    {
                        iMax = Convert.ToUInt32(Item.Value.ValueMax);
                    }
                    decimal iSelect = Convert.ToDecimal(ItemValue);
                    decimal iRangeV = (decimal)iMax - (decimal)iMin;
                    return Convert.ToInt32(((iSelect - (decimal)iMin) / iRangeV) * RangeW);
                case TypeCode.UInt64:
                    ulong lMin;
                    if (Item.Value.ValueMin == null)
                    {
                        lMin = 0;
                    }
                    else
                    {
                        lMin = Convert.ToUInt64(Item.Value.ValueMin);
                    }
                    ulong lMax;
                    if (Item.Value.ValueMax == null)
                    {
                        lMax = 0xFFFFFFFFFFFFFFFF;
                    }
                    else
                    {
                        lMax = Convert.ToUInt64(Item.Value.ValueMax);
                    }
                    decimal lSelect = Convert.ToDecimal(ItemValue);
                    decimal lRangeV = (decimal)lMax - (decimal)lMin;
                    return Convert.ToInt32(((lSelect - (decimal)lMin) / lRangeV) * RangeW);
                case TypeCode.SByte:
                    sbyte syMin;
                    if (Item.Value.ValueMin == null)
                    {
                        syMin = -128;
                    }
                    else
                    {
                        syMin = Convert.ToSByte(Item.Value.ValueMin);
                    }
                    sbyte syMax;
                    if (Item.Value.ValueMax == null)
                    {
                        syMax = 127;
                    }
                    else
                    {
                        syMax = Convert.ToSByte(Item.Value.ValueMax);
                    }
                    decimal syRangeV = (decimal)syMax - (decimal)syMin;
                    decimal sySelect = Convert.ToDecimal(ItemValue);
                    return Convert.ToInt32(((sySelect - (decimal)syMin) / syRangeV) * RangeW);
                case TypeCode.Int16:
                    short ssMin;
                    if (Item.Value.ValueMin == null)
                    {
                        ssMin = -32768;
                    }
                    else
                    {
                        ssMin = Convert.ToInt16(Item.Value.ValueMin);
                    }
                    short ssMax;
                    if (Item.Value.ValueMax == null)
                    {
                        ssMax = 32767;
                    }
                    else
                    {
                        ssMax = Convert.ToInt16(Item.Value.ValueMax);
                    }
                    decimal ssRangeV = (decimal)ssMax - (decimal)ssMin;
                    decimal ssSelect = Convert.ToDecimal(ItemValue);
                    return Convert.ToInt32(((ssSelect - (decimal)ssMin) / ssRangeV) * RangeW);
                case TypeCode.Int32:
                    int siMin;
                    if (Item.Value.ValueMin == null)
                    {
                        siMin = -2147483648;
                    }
                    else
                    {
                        siMin = Convert.ToInt32(Item.Value.ValueMin);
                    }
                    int siMax;
                    if (Item.Value.ValueMax == null)
                    {
                        siMax = 2147483647;
                    }
                    else
                    {
                        siMax = Convert.ToInt32(Item.Value.ValueMax);
                    }
                    decimal siRangeV = (decimal)siMax - (decimal)siMin;
                    decimal siSelect = Convert.ToDecimal(ItemValue);
                    // With bounds -50..150, a 100-pixel track and value 0: (0 + 50) / 200 * 100 =
                    // 25, so the zero tick sits 25 pixels in.
                    return Convert.ToInt32(((siSelect - (decimal)siMin) / siRangeV) * RangeW);
                case TypeCode.Int64:
                    long slMin;
                    if (Item.Value.ValueMin == null)
                    {
                        slMin = -9223372036854775808;
                    }
                    else
                    {
                        slMin = Convert.ToInt64(Item.Value.ValueMin);
                    }
                    long slMax;
                    if (Item.Value.ValueMax == null)
                    {
                        slMax = 9223372036854775807;
                    }
                    else
                    {
                        slMax = Convert.ToInt64(Item.Value.ValueMax);
                    }
                    decimal slRangeV = (decimal)slMax - (decimal)slMin;
                    decimal slSelect = Convert.ToDecimal(ItemValue);
                    // For a value outside the bounds, the result lies outside 0..SliderWidth. It
                    // is negative below the lower bound and larger than the width above the upper
                    // one.
                    return Convert.ToInt32(((slSelect - (decimal)slMin) / slRangeV) * RangeW);
                case TypeCode.Single:
                    float fMin;
                    if (Item.Value.ValueMin == null)
                    {
                        fMin = float.MinValue;
                    }
                    else
                    {
                        fMin = Convert.ToSingle(Item.Value.ValueMin);
                    }
                    float fMax;
                    if (Item.Value.ValueMax == null)
                    {
                        fMax = float.MaxValue;
                    }
                    else
                    {
                        fMax = Convert.ToSingle(Item.Value.ValueMax);
                    }
                    double fSelect = Convert.ToDouble(ItemValue);
                    double fRangeV = (double)fMax - (double)fMin;
                    return Convert.ToInt32((fSelect - fMin) / fRangeV * Item.SliderWidth);
                case TypeCode.Double:
                    double dMin;
                    if (Item.Value.ValueMin == null)
                    {
                        dMin = double.MinValue;
                    }
                    else
                    {
                        dMin = Convert.ToDouble(Item.Value.ValueMin);
                    }
                    double dMax;
                    if (Item.Value.ValueMax == null)
                    {
                        dMax = double.MaxValue;
                    }
                    else
                    {
                        dMax = Convert.ToDouble(Item.Value.ValueMax);
                    }
                    double dSelect = Convert.ToDouble(ItemValue);
                    double dRangeV = dMax / Item.SliderWidth - dMin / Item.SliderWidth;
                    return Convert.ToInt32(dSelect / dRangeV - dMin / dRangeV);
                case TypeCode.Decimal:
                    decimal dcMin;
                    if (Item.Value.ValueMin == null)
                    {
                        dcMin = decimal.MinValue;
                    }
                    else
                    {
                        dcMin = Convert.ToDecimal(Item.Value.ValueMin);
                    }
                    decimal dcMax;
                    if (Item.Value.ValueMax == null)
                    {
                        dcMax = decimal.MaxValue;
                    }
                    else
                    {
                        dcMax = Convert.ToDecimal(Item.Value.ValueMax);
                    }
                    decimal dcSelect = Convert.ToDecimal(ItemValue);
                    decimal dcRangeV = dcMax / Item.SliderWidth - dcMin / Item.SliderWidth;
                    return Convert.ToInt32(dcSelect / dcRangeV - dcMin / dcRangeV);
                // Types without a mapping put the position at the left end. A zero tick at 0 is
                // not drawn.
                default:
                    return 0;
            }
        }
        
        protected void OpenValueControl()
        {
            // Does nothing unless the hovered item has a value. The method relies on MyHoverPosX
            // and MyMouseEventArgs from the current mouse event; OnMouseDown calls it during a
            // press.
            if (MyHoverItem == null)
            {
                return;
            }
            if (MyHoverItem.Value == null)
            {
                return;
            }
            // PosX and TextWidth describe the value box including its padding, so the editor lands
            // on the box as drawn.
            int PosX = MyHoverPosX + MyHoverItem.TextLeft - MyValueBorder.Left;
            int TextWidth = MyHoverItem.TextWidth + MyValueBorder.Horizontal;
            // The box is clipped at the right edge: a 120-pixel box starting at 150 in a 240-pixel
            // bar gets 90.
            if (TextWidth > MyWidth - PosX)
            {
                TextWidth = MyWidth - PosX;
            }
            // A box narrower than 10 pixels after clipping is not opened for editing.
            if (TextWidth < 10)
            {
                return;
            }
            // The editor is created once and reused. Its events are attached only here, so later
            // opens add no duplicate handlers. Its back and border colors are fixed from the
            // values at first creation.
            if (MyValueControl == null)
            {
                MyValueControl = new TDValueControl();
                MyValueControl.BackColor = MyValueBackColor;
                MyValueControl.BorderColor = MyBorderColor;
                MyValueControl.LostFocusEvent += ValueControl_LostFocus;
                MyValueControl.ChangedEvent += ValueControl_Changed;
                MyValueControl.SetButtonVisible(false, false, false, false, false);
            }
            MyValueControl.BorderPadding = new Padding(1);
            MyValueControl.TextPadding = MyValueBorder;
            MyValueControl.Height = MyFont.Height + MyValueBorder.Vertical;
            int PosY = MyHoverItem.TextPosY - MyValueBorder.Top;
            MyEditItem = MyHoverItem;
            // A fresh child list holds only the editor; CloseValueControl sets it back to null
            // when editing ends.
            MyChildList = new List<TDDrawControl>();
            MyChildList.Add(MyValueControl);
            MyValueControl.Message(TDDrawMessage.Creat, MyDevice);
            // The editor is placed in absolute coordinates by adding the control's display origin
            // to the box position, then loaded with the item's type, value and bounds.
            MyValueControl.Message(TDDrawMessage.Resize, new Rectangle(MyDisplayRect.X + PosX, MyDisplayRect.Y + PosY, TextWidth, MyFont.Height + MyValueBorder.Vertical));
            MyValueControl.SetValue(true, false, false, MyHoverItem.Value.TypeCode, MyHoverItem.Value.Value, MyHoverItem.Value.ValueMin, MyHoverItem.Value.ValueMax, null, null);
            MyValueControl.UseStringEmpty = MyHoverItem.Value.UseStringEmpty;
            // The current move and press are forwarded, so the click that opened the editor also
            // reaches it.
            MyValueControl.Message(TDDrawMessage.MouseMove, MyMouseEventArgs);
            MyValueControl.Message(TDDrawMessage.MouseDown, MyMouseEventArgs);
        }

        protected void CloseValueControl()
        {
            // Returns at once when nothing is being edited, so a repeated call does nothing.
            if (MyEditItem == null)
            {
                return;
            }
            // MyEditItem is cleared before the editor messages are sent, so any later call finds
            // nothing open.
            MyEditItem = null;
            MyChildList = null;
            MyMouseButton = MouseButtons.None;
            // Sent with a null device, as the counterpart of the Creat message sent with MyDevice
            // when the editor opened.
            MyValueControl.Message(TDDrawMessage.Creat, null);
            // If the device still routes the mouse to the editor, the editor gets a leave message
            // and routing is reset, so the next move is targeted afresh.
            if (MyDevice.MouseControl == MyValueControl)
            {
                MyValueControl.Message(TDDrawMessage.MouseLeave, null);
                MyDevice.MouseControl = null;
                MyDevice.UpdateMouseMove();
            }
        }

        private void DrawArrowOpen(int PosX, uint Color)
        {
            // Nine rows centered vertically; with a height of 24, they fill rows 7 to 15. Row
            // lengths 1,2,3,4,5,4,3,2,1 all start at PosX, giving a triangle with its flat side at
            // PosX and its tip four pixels to the right.
            int PosY = (MyHeight - 9) / 2;
            DrawLineX(PosX, PosY++, 1, Color);
            DrawLineX(PosX, PosY++, 2, Color);
            DrawLineX(PosX, PosY++, 3, Color);
            DrawLineX(PosX, PosY++, 4, Color);
            DrawLineX(PosX, PosY++, 5, Color);
            DrawLineX(PosX, PosY++, 4, Color);
            DrawLineX(PosX, PosY++, 3, Color);
            DrawLineX(PosX, PosY++, 2, Color);
            DrawLineX(PosX, PosY, 1, Color);
        }

        private void DrawArrowClose(int PosX, uint Color)
        {
            // Same nine rows, but each ends at PosX + 4, so the flat side is on the right and the
            // tip at PosX. Slider items draw this shape while the slider is shown and the other
            // one while it is hidden.
            int PosY = (MyHeight - 9) / 2;
            DrawLineX(PosX + 4, PosY++, 1, Color);
            DrawLineX(PosX + 3, PosY++, 2, Color);
            DrawLineX(PosX + 2, PosY++, 3, Color);
            DrawLineX(PosX + 1, PosY++, 4, Color);
            DrawLineX(PosX, PosY++, 5, Color);
            DrawLineX(PosX + 1, PosY++, 4, Color);
            DrawLineX(PosX + 2, PosY++, 3, Color);
            DrawLineX(PosX + 3, PosY++, 2, Color);
            DrawLineX(PosX + 4, PosY, 1, Color);
        }

        private void DrawItemValueSliderImage(bool Enabled, TDToolItem Item, int PosX)
        {
            // The symbol is drawn first, using the normal, opaque-shadow or alpha-shadow routine
            // as in OnPaintItem.
            if (DisableColor == 0 || Enabled)
            {
                DrawImageTransparent(Enabled, PosX + Item.ImagePosX, Item.ImagePosY, MySymbolSize.Width, MySymbolSize.Height, MySymbolImage, Item.ImageIndex * MySymbolSize.Width, 0);
            }
            else if (DisableColor >= 0xFF000000)
            {
                DrawImageShadowTransparent(PosX + Item.ImagePosX, Item.ImagePosY, MySymbolSize.Width, MySymbolSize.Height, MySymbolImage, Item.ImageIndex * MySymbolSize.Width, 0, MyDisableColor);
            }
            else
            {
                DrawImageShadowTransparentColorAlpha(PosX + Item.ImagePosX, Item.ImagePosY, MySymbolSize.Width, MySymbolSize.Height, MySymbolImage, Item.ImageIndex * MySymbolSize.Width, 0, MyDisableColor);
            }
            // The arrow sits 15 pixels left of the text area. Its hover and press strip starts 5
            // pixels further left and is 15 wide, close to the 20-pixel band GetItem reports as
            // index 2.
            int EditPosX = PosX + Item.TextLeft - 15;
            int SliderPosX;
            int SliderPosY;
            int SliderPosH;
            int SliderMidY;
            uint SliderColor;
            // SliderButton shows the track in place of the value text; any other action shows the
            // value box with its text.
            if (Item.Action == TDToolAction.SliderButton)
            {
                SliderPosX = PosX + Item.TextLeft;
                // The thumb is two pixels shorter than the track box and starts one pixel below
                // its top, so it sits inside the outline.
                SliderPosH = MyFont.Height + MyValueBorder.Vertical - 2;
                SliderPosY = Item.TextPosY - MyValueBorder.Top + 1;
                // The track line and all ticks are centered on the bar's middle row.
                SliderMidY = MyHeight / 2;
                SliderColor = 0xFF000000;
                if (Enabled)
                {
                    if (MyHoverItem == Item && MyHoverItemIndex == 2)
                    {
                        if (MyButtonDown)
                        {
                            FillRectangle(EditPosX - 5, 0, 15, MyHeight, MyPressColor);
                        }
                        else
                        {
                            DrawLineXColorArray(EditPosX - 5, 0, 15, MyHoverColorArray);
                        }
                    }
                    DrawArrowClose(EditPosX, 0xFF000000);
                    FillRectangle(PosX + Item.TextLeft - MyValueBorder.Left, Item.TextPosY - MyValueBorder.Top, Item.Width - Item.TextLeft - Item.TextRight + MyValueBorder.Horizontal, SliderPosH + 2, MySliderBackColor);
                    DrawRectangle(PosX + Item.TextLeft - MyValueBorder.Left, Item.TextPosY - MyValueBorder.Top, Item.Width - Item.TextLeft - Item.TextRight + MyValueBorder.Horizontal, SliderPosH + 2, MyBorderColor);
                }
                else
                {
                    SliderColor = MyTextDisableColor;
                    DrawArrowClose(EditPosX, SliderColor);
                    DrawRectangle(PosX + Item.TextLeft - MyValueBorder.Left, Item.TextPosY - MyValueBorder.Top, Item.Width - Item.TextLeft - Item.TextRight + MyValueBorder.Horizontal, SliderPosH + 2, MyBorderColor);
                }
                // Draws the track line, 5-pixel ticks at both ends, and a tick at the zero
                // position. The thumb follows: a tick at SliderPosX and a 5-pixel-wide box
                // centered on it.
                DrawLineX(SliderPosX, SliderMidY, Item.SliderWidth, SliderColor);
                DrawLineY(SliderPosX, SliderMidY - 2, 5, SliderColor);
                DrawLineY(SliderPosX + Item.SliderWidth, SliderMidY - 2, 5, SliderColor);
                // A SliderNullPosX of 0 or below, including -1, draws no zero tick. A zero exactly
                // at the left end would coincide with the end tick anyway.
                if (Item.SliderNullPosX > 0)
                {
                    DrawLineY(SliderPosX + Item.SliderNullPosX, SliderMidY - 2, 5, SliderColor);
                }
                SliderPosX += Item.SliderPosX;
                DrawLineY(SliderPosX, SliderMidY - 2, 5, SliderColor);
                DrawRectangle(SliderPosX - 2, SliderPosY, 5, SliderPosH, SliderColor);
            }
            else
            {
                // Value-box branch: the item's TextColor unless it is zero, and the item's font
                // chosen by FontIndex.
                uint TextColor = Item.TextColor == 0 ? MyTextColor : Item.TextColor;
                TDDrawFont Font = Item.FontIndex == 0 ? MyFont : MyFontArray[Item.FontIndex];
                int FontPosY = (int)Item.TextPosY;
                if (Enabled)
                {
                    if (MyHoverItem == Item && MyHoverItemIndex == 2)
                    {
                        if (MyButtonDown)
                        {
                            FillRectangle(EditPosX - 5, 0, 15, MyHeight, MyPressColor);
                        }
                        else
                        {
                            DrawLineXColorArray(EditPosX - 5, 0, 15, MyHoverColorArray);
                        }
                    }
                    DrawArrowOpen(EditPosX, 0xFF000000);
                    FillRectangle(PosX + Item.TextLeft - MyValueBorder.Left, Item.TextPosY - MyValueBorder.Top, Item.Width - Item.TextLeft - Item.TextRight + MyValueBorder.Horizontal, Font.Height + MyValueBorder.Vertical, MyValueBackColor);
                    DrawRectangle(PosX + Item.TextLeft - MyValueBorder.Left, Item.TextPosY - MyValueBorder.Top, Item.Width - Item.TextLeft - Item.TextRight + MyValueBorder.Horizontal, Font.Height + MyValueBorder.Vertical, MyBorderColor);
                }
                else
                {
                    TextColor = MyTextDisableColor;
                    DrawArrowOpen(EditPosX, TextColor);
                    DrawRectangle(PosX + Item.TextLeft - MyValueBorder.Left, Item.TextPosY - MyValueBorder.Top, Item.Width - Item.TextLeft - Item.TextRight + MyValueBorder.Horizontal, Font.Height + MyValueBorder.Vertical, MyBorderColor);
                }
                DrawTextLine(Font, Item.Text, PosX + Item.TextLeft, FontPosY, Item.Width - Item.TextLeft - Item.TextRight, TextColor);
            }
        }

        private void DrawItemValueSliderImageExpanded(bool Enabled, TDToolItem Item, int PosX)
        {
            if (DisableColor == 0 || Enabled)
            {
                DrawImageTransparent(Enabled, PosX + Item.ImagePosX, Item.ImagePosY, MySymbolSize.Width, MySymbolSize.Height, MySymbolImage, Item.ImageIndex * MySymbolSize.Width, 0);
            }
            else if (DisableColor >= 0xFF000000)
            {
                DrawImageShadowTransparent(PosX + Item.ImagePosX, Item.ImagePosY, MySymbolSize.Width, MySymbolSize.Height, MySymbolImage, Item.ImageIndex * MySymbolSize.Width, 0, MyDisableColor);
            }
            else
            {
                DrawImageShadowTransparentColorAlpha(PosX + Item.ImagePosX, Item.ImagePosY, MySymbolSize.Width, MySymbolSize.Height, MySymbolImage, Item.ImageIndex * MySymbolSize.Width, 0, MyDisableColor);
            }
            // The arrow follows the value box, 5 pixels after its right padding. The track starts
            // 10 pixels plus the left padding further on, the same total offset OnMouseDown
            // subtracts when a track press moves the thumb.
            int EditPosX = PosX + Item.TextLeft + Item.TextWidth + MyValueBorder.Right + 5;
            int SliderPosX, SliderPosY, SliderPosH, SliderMidY;
            uint SliderColor;
            if (Item.Action == TDToolAction.ValueSliderButton)
            {
                SliderPosX = EditPosX + 10 + MyValueBorder.Left;
                SliderPosH = MyFont.Height + MyValueBorder.Vertical - 2;
                SliderPosY = Item.TextPosY - MyValueBorder.Top + 1;
                SliderMidY = MyHeight / 2;
                SliderColor = 0xFF000000;
                if (Enabled)
                {
                    if (MyHoverItem == Item && MyHoverItemIndex == 2)
                    {
                        if (MyButtonDown)
                        {
                            FillRectangle(EditPosX - 5, 0, 15, MyHeight, MyPressColor);
                        }
                        else
                        {
                            DrawLineXColorArray(EditPosX - 5, 0, 15, MyHoverColorArray);
                        }
                    }
                    DrawArrowClose(EditPosX, 0xFF000000);
                    // The value box uses TextWidth rather than the item width here, because the
                    // item width also covers the arrow gap and the track.
                    FillRectangle(PosX + Item.TextLeft - MyValueBorder.Left, Item.TextPosY - MyValueBorder.Top, Item.TextWidth + MyValueBorder.Horizontal, Font.Height + MyValueBorder.Vertical, MyValueBackColor);
                    DrawRectangle(PosX + Item.TextLeft - MyValueBorder.Left, Item.TextPosY - MyValueBorder.Top, Item.TextWidth + MyValueBorder.Horizontal, Font.Height + MyValueBorder.Vertical, MyBorderColor);
                    FillRectangle(SliderPosX - MyValueBorder.Left, Item.TextPosY - MyValueBorder.Top, Item.SliderWidth + MyValueBorder.Horizontal, SliderPosH + 2, MySliderBackColor);
                    DrawRectangle(SliderPosX - MyValueBorder.Left, Item.TextPosY - MyValueBorder.Top, Item.SliderWidth + MyValueBorder.Horizontal, SliderPosH + 2, MyBorderColor);
                }
                else
                {
                    SliderColor = MyTextDisableColor;
                    DrawArrowClose(EditPosX, SliderColor);
                    DrawRectangle(PosX + Item.TextLeft - MyValueBorder.Left, Item.TextPosY - MyValueBorder.Top, Item.TextWidth + MyValueBorder.Horizontal, Font.Height + MyValueBorder.Vertical, MyBorderColor);
                    DrawRectangle(SliderPosX - MyValueBorder.Left, Item.TextPosY - MyValueBorder.Top, Item.SliderWidth + MyValueBorder.Horizontal, SliderPosH + 2, MyBorderColor);
                }
                // Font here is the control's main font property, and the text is drawn in
                // SliderColor: black when enabled, the disabled text color otherwise.
                DrawTextLine(Font, Item.Text, PosX + Item.TextLeft, Item.TextPosY, Item.Width - Item.TextLeft - Item.TextRight, SliderColor);
                DrawLineX(SliderPosX, SliderMidY, Item.SliderWidth, SliderColor);
                DrawLineY(SliderPosX, SliderMidY - 2, 5, SliderColor);
                DrawLineY(SliderPosX + Item.SliderWidth, SliderMidY - 2, 5, SliderColor);
                if (Item.SliderNullPosX > 0)
                {
                    DrawLineY(SliderPosX + Item.SliderNullPosX, SliderMidY - 2, 5, SliderColor);
                }
                SliderPosX += Item.SliderPosX;
                DrawLineY(SliderPosX, SliderMidY - 2, 5, SliderColor);
                DrawRectangle(SliderPosX - 2, SliderPosY, 5, SliderPosH, SliderColor);
            }
            else
            {
                // Collapsed branch: the same value-box drawing as in DrawItemValueSliderImage,
                // with the arrow placed after the box.
                uint TextColor = Item.TextColor == 0 ? MyTextColor : Item.TextColor;
                TDDrawFont Font = Item.FontIndex == 0 ? MyFont : MyFontArray[Item.FontIndex];
                int FontPosY = (int)Item.TextPosY;
                if (Enabled)
                {
                    if (MyHoverItem == Item && MyHoverItemIndex == 2)
                    {
                        if (MyButtonDown)
                        {
                            FillRectangle(EditPosX - 5, 0, 15, MyHeight, MyPressColor);
                        }
                        else
                        {
                            DrawLineXColorArray(EditPosX - 5, 0, 15, MyHoverColorArray);
                        }
                    }
                    DrawArrowOpen(EditPosX, 0xFF000000);
                    FillRectangle(PosX + Item.TextLeft - MyValueBorder.Left, Item.TextPosY - MyValueBorder.Top, Item.Width - Item.TextLeft - Item.TextRight + MyValueBorder.Horizontal, Font.Height + MyValueBorder.Vertical, MyValueBackColor);
                    DrawRectangle(PosX + Item.TextLeft - MyValueBorder.Left, Item.TextPosY - MyValueBorder.Top, Item.Width - Item.TextLeft - Item.TextRight + MyValueBorder.Horizontal, Font.Height + MyValueBorder.Vertical, MyBorderColor);
                }
                else
                {
                    TextColor = MyTextDisableColor;
                    DrawArrowOpen(EditPosX, TextColor);
                    DrawRectangle(PosX + Item.TextLeft - MyValueBorder.Left, Item.TextPosY - MyValueBorder.Top, Item.Width - Item.TextLeft - Item.TextRight + MyValueBorder.Horizontal, Font.Height + MyValueBorder.Vertical, MyBorderColor);
                }
                DrawTextLine(Font, Item.Text, PosX + Item.TextLeft, FontPosY, Item.Width - Item.TextLeft - Item.TextRight, TextColor);
            }
        }

        /// <summary>
        /// 畫項目
        /// </summary>
        protected virtual void OnPaintItem(TDToolItem Item, int PosX)
        {
            // The background comes first. A selected item uses the select gradients, or the
            // pressed color while held. An unselected item gets a hover or press background only
            // for the four button-like actions, so value and slider items never light up as a
            // whole.
            if (Item.Selected)
            {
                if (Item.Enabled && Item.Action != TDToolAction.Nothing && MyHoverItem == Item)
                {
                    if (MyButtonDown)
                    {
                        FillRectangle(PosX, 0, Item.Width, MyHeight, MyPressColor);
                    }
                    else
                    {
                        DrawLineXColorArray(PosX, 0, Item.Width, MySelectHoverColorArray);
                    }
                }
                else
                {
                    DrawLineXColorArray(PosX, 0, Item.Width, MySelectBackColorArray);
                }
            }
            else if (Item.Enabled && MyHoverItem == Item)
            {
                switch (Item.Action)
                {
                    case TDToolAction.Nothing:
                        break;
                    case TDToolAction.Clickable:
                    case TDToolAction.Selectable:
                    case TDToolAction.ToggleSelectable:
                    case TDToolAction.GroupSelectable:
                        if (MyButtonDown)
                        {
                            FillRectangle(PosX, 0, Item.Width, MyHeight, MyPressColor);
                        }
                        else
                        {
                            DrawLineXColorArray(PosX, 0, Item.Width, MyHoverColorArray);
                        }
                        break;
                    default:
                        break;
                }
            }
            // The content look depends on both the item flag and the control flag, while the
            // background above depends on the item flag alone.
            bool Enabled = Item.Enabled && MyEnabled;
            switch (Item.Style)
            {
                case TDToolStyle.Image:
                    switch (Item.ImageMode)
                    {
                        case TDDrawMode.Normal:
                            // With DisableColor 0, disabled images are drawn by the normal routine
                            // with Enabled false. Otherwise, a plain image is covered by a solid
                            // or blended rectangle of the image's size.
                            if (DisableColor == 0 || Enabled)
                            {
                                DrawImage(Enabled, Item.Image, PosX + Item.ImagePosX, Item.ImagePosY);
                            }
                            else if (MyDisableColor >= 0xFF000000)
                            {
                                FillRectangle(PosX + Item.ImagePosX, Item.ImagePosY, Item.Image.Width, Item.Image.Height, MyDisableColor);
                            }
                            else
                            {
                                FillRectangleAlpha(PosX + Item.ImagePosX, Item.ImagePosY, Item.Image.Width, Item.Image.Height, MyDisableColor);
                            }
                            break;
                        case TDDrawMode.Transparent:
                            if (DisableColor == 0 || Enabled)
                            {
                                DrawImageTransparent(Enabled, Item.Image, PosX + Item.ImagePosX, Item.ImagePosY);
                            }
                            else if (MyDisableColor >= 0xFF000000)
                            {
                                DrawImageShadowTransparent(Item.Image, PosX + Item.ImagePosX, Item.ImagePosY, MyDisableColor);
                            }
                            else
                            {
                                DrawImageShadowTransparentColorAlpha(Item.Image, PosX + Item.ImagePosX, Item.ImagePosY, MyDisableColor);
                            }
                            break;
                        case TDDrawMode.Alpha:
                            if (DisableColor == 0 || Enabled)
                            {
                                DrawImageAlpha(Enabled, Item.Image, PosX + Item.ImagePosX, Item.ImagePosY);
                            }
                            else if (MyDisableColor >= 0xFF000000)
                            {
                                DrawImageShadowAlpha(Item.Image, PosX + Item.ImagePosX, Item.ImagePosY, MyDisableColor);
                            }
                            else
                            {
                                DrawImageShadowAlphaColorAlpha(Item.Image, PosX + Item.ImagePosX, Item.ImagePosY, MyDisableColor);
                            }
                            break;
                    }
                    break;
                case TDToolStyle.SymbolImage:
                    if (DisableColor == 0 || Enabled)
                    {
                        // The symbol cell is read from SymbolImage at X = ImageIndex *
                        // SymbolSize.Width, Y = 0. For example, index 2 with 16-pixel cells reads
                        // columns 32 to 47.
                        DrawImageTransparent(Enabled, PosX + Item.ImagePosX, Item.ImagePosY, MySymbolSize.Width, MySymbolSize.Height, MySymbolImage, Item.ImageIndex * MySymbolSize.Width, 0);
                    }
                    else if (MyDisableColor >= 0xFF000000)
                    {
                        DrawImageShadowTransparent(PosX + Item.ImagePosX, Item.ImagePosY, MySymbolSize.Width, MySymbolSize.Height, MySymbolImage, Item.ImageIndex * MySymbolSize.Width, 0, MyDisableColor);
                    }
                    else
                    {
                        DrawImageShadowTransparentColorAlpha(PosX + Item.ImagePosX, Item.ImagePosY, MySymbolSize.Width, MySymbolSize.Height, MySymbolImage, Item.ImageIndex * MySymbolSize.Width, 0, MyDisableColor);
                    }
                    break;
                case TDToolStyle.Text:
                    {
                        // A zero item TextColor means the control's TextColor is used; disabled
                        // items use TextDisableColor. Text starts at TextLeft and is limited to
                        // the width between the two margins.
                        uint TextColor = Item.TextColor == 0 ? MyTextColor : Item.TextColor;
                        TDDrawFont Font = Item.FontIndex == 0 ? MyFont : MyFontArray[Item.FontIndex];
                        int PosY = (int)Item.TextPosY;
                        if (!Item.Enabled || !MyEnabled)
                        {
                            TextColor = MyTextDisableColor;
                        }
                        DrawTextLine(Font, Item.Text, PosX + Item.TextLeft, PosY, Item.Width - Item.TextLeft - Item.TextRight, TextColor);
                    }
                    break;
                case TDToolStyle.TextImage:
                    if (DisableColor == 0 || Enabled)
                    {
                        DrawImageTransparent(Enabled, PosX + Item.ImagePosX, Item.ImagePosY, MySymbolSize.Width, MySymbolSize.Height, MySymbolImage, Item.ImageIndex * MySymbolSize.Width, 0);
                    }
                    else if (MyDisableColor >= 0xFF000000)
                    {
                        DrawImageShadowTransparent(PosX + Item.ImagePosX, Item.ImagePosY, MySymbolSize.Width, MySymbolSize.Height, MySymbolImage, Item.ImageIndex * MySymbolSize.Width, 0, MyDisableColor);
                    }
                    else
                    {
                        DrawImageShadowTransparentColorAlpha(PosX + Item.ImagePosX, Item.ImagePosY, MySymbolSize.Width, MySymbolSize.Height, MySymbolImage, Item.ImageIndex * MySymbolSize.Width, 0, MyDisableColor);
                    }
                    {
                        uint TextColor = Item.TextColor == 0 ? MyTextColor : Item.TextColor;
                        TDDrawFont Font = Item.FontIndex == 0 ? MyFont : MyFontArray[Item.FontIndex];
                        int PosY = (int)Item.TextPosY;
                        if (!Item.Enabled || !MyEnabled)
                        {
                            TextColor = MyTextDisableColor;
                        }
                        DrawTextLine(Font, Item.Text, PosX + Item.TextLeft, PosY, Item.Width - Item.TextLeft - Item.TextRight, TextColor);
                    }
                    break;
                case TDToolStyle.ValueText:
                    {
                        uint TextColor = Item.TextColor == 0 ? MyTextColor : Item.TextColor;
                        TDDrawFont Font = Item.FontIndex == 0 ? MyFont : MyFontArray[Item.FontIndex];
                        // The value box spans the text area plus ValueBorder on every side,
                        // starting at TextPosY minus the top padding.
                        int EditPosY = Item.TextPosY - MyValueBorder.Top;
                        if (Enabled)
                        {
                            FillRectangle(PosX + Item.TextLeft - MyValueBorder.Left, EditPosY, Item.Width - Item.TextLeft - Item.TextRight + MyValueBorder.Horizontal, Font.Height + MyValueBorder.Vertical, MyValueBackColor);
                            DrawRectangle(PosX + Item.TextLeft - MyValueBorder.Left, EditPosY, Item.Width - Item.TextLeft - Item.TextRight + MyValueBorder.Horizontal, Font.Height + MyValueBorder.Vertical, MyBorderColor);
                        }
                        else
                        {
                            TextColor = MyTextDisableColor;
                            DrawRectangle(PosX + Item.TextLeft - MyValueBorder.Left, EditPosY, Item.Width - Item.TextLeft - Item.TextRight + MyValueBorder.Horizontal, Font.Height + MyValueBorder.Vertical, MyBorderColor);
                        }
                        int FontPosY = (int)Item.TextPosY;
                        DrawTextLine(Font, Item.Text, PosX + Item.TextLeft, FontPosY, Item.Width - Item.TextLeft - Item.TextRight, TextColor);
                    }
                    break;
                case TDToolStyle.ValueImage:
                    if (DisableColor == 0 || Enabled)
                    {
                        DrawImageTransparent(Enabled, PosX + Item.ImagePosX, Item.ImagePosY, MySymbolSize.Width, MySymbolSize.Height, MySymbolImage, Item.ImageIndex * MySymbolSize.Width, 0);
                    }
                    else if (MyDisableColor >= 0xFF000000)
                    {
                        DrawImageShadowTransparent(PosX + Item.ImagePosX, Item.ImagePosY, MySymbolSize.Width, MySymbolSize.Height, MySymbolImage, Item.ImageIndex * MySymbolSize.Width, 0, MyDisableColor);
                    }
                    else
                    {
                        DrawImageShadowTransparentColorAlpha(PosX + Item.ImagePosX, Item.ImagePosY, MySymbolSize.Width, MySymbolSize.Height, MySymbolImage, Item.ImageIndex * MySymbolSize.Width, 0, MyDisableColor);
                    }
                    {
                        uint TextColor = Item.TextColor == 0 ? MyTextColor : Item.TextColor;
                        TDDrawFont Font = Item.FontIndex == 0 ? MyFont : MyFontArray[Item.FontIndex];
                        int EditPosY = Item.TextPosY - MyValueBorder.Top;
                        if (Enabled)
                        {
                            FillRectangle(PosX + Item.TextLeft - MyValueBorder.Left, EditPosY, Item.Width - Item.TextLeft - Item.TextRight + MyValueBorder.Horizontal, Font.Height + MyValueBorder.Vertical, MyValueBackColor);
                            DrawRectangle(PosX + Item.TextLeft - MyValueBorder.Left, EditPosY, Item.Width - Item.TextLeft - Item.TextRight + MyValueBorder.Horizontal, Font.Height + MyValueBorder.Vertical, MyBorderColor);
                        }
                        else
                        {
                            TextColor = MyTextDisableColor;
                            DrawRectangle(PosX + Item.TextLeft - MyValueBorder.Left, EditPosY, Item.Width - Item.TextLeft - Item.TextRight + MyValueBorder.Horizontal, Font.Height + MyValueBorder.Vertical, MyBorderColor);
                        }
                        int FontPosY = (int)Item.TextPosY;
                        DrawTextLine(Font, Item.Text, PosX + Item.TextLeft, FontPosY, Item.Width - Item.TextLeft - Item.TextRight, TextColor);
                    }
                    break;
                case TDToolStyle.ValueSliderImage:
                    DrawItemValueSliderImage(Enabled, Item, PosX);
                    break;
                case TDToolStyle.ValueSliderImageExpanded:
                    DrawItemValueSliderImageExpanded(Enabled, Item, PosX);
                    break;
                case TDToolStyle.Color:
                    {
                        // The swatch is the item width less the ImagePosX margin on each side,
                        // plus one, by the bar height less the ImagePosY margin top and bottom.
                        // Width 24 with ImagePosX 4 gives 17, and height 24 with ImagePosY 4 gives
                        // 16. The swatch is filled with the item's TextColor.
                        int CPW = Item.Width - (Item.ImagePosX * 2) + 1;
                        int CPH = MyHeight - (Item.ImagePosY * 2);
                        if (Item.Enabled && MyEnabled)
                        {
                            FillRectangle(PosX + Item.ImagePosX, Item.ImagePosY, CPW, CPH, Item.TextColor);
                            DrawRectangle(PosX + Item.ImagePosX, Item.ImagePosY, CPW, CPH, MyBorderColor);
                        }
                        else
                        {
                            // Disabled swatches use the first and last rows of the background
                            // gradient instead of the item color.
                            FillRectangle(PosX + Item.ImagePosX, Item.ImagePosY, CPW, CPH, MyBackColorArray[0]);
                            DrawRectangle(PosX + Item.ImagePosX, Item.ImagePosY, CPW, CPH, MyBackColorArray[MyBackColorArray.Length - 1]);
                        }
                    }
                    break;
                case TDToolStyle.BackColor:
                    {
                        int CPW = Item.Width - (Item.ImagePosX * 2) + 1;
                        int CPH = MyHeight - (Item.ImagePosY * 2);
                        int FrontX = PosX + Item.ImagePosX;
                        int FrontY = Item.ImagePosY;
                        // Two rectangles, each about two thirds of the swatch. The back one,
                        // filled with BackColor, is offset a third right and down; the front one,
                        // filled with TextColor, is drawn over it. An 18 by 18 swatch gives 12 by
                        // 13 rectangles, the back one 6 pixels further right and down.
                        int BackX = FrontX + CPW / 3;
                        int BackY = FrontY + CPH / 3;
                        CPW = 2 * CPW / 3;
                        CPH = 2 * CPH / 3 + 1;
                        if (Item.Enabled && MyEnabled)
                        {
                            FillRectangle(BackX, BackY, CPW, CPH, Item.BackColor);
                            DrawRectangle(BackX, BackY, CPW, CPH, MyBorderColor);
                            FillRectangle(FrontX, FrontY, CPW, CPH, Item.TextColor);
                            DrawRectangle(FrontX, FrontY, CPW, CPH, MyBorderColor);
                        }
                        else
                        {
                            FillRectangle(BackX, BackY, CPW, CPH, MyBackColorArray[0]);
                            DrawRectangle(BackX, BackY, CPW, CPH, MyBackColorArray[MyBackColorArray.Length - 1]);
                            FillRectangle(FrontX, FrontY, CPW, CPH, MyBackColorArray[0]);
                            DrawRectangle(FrontX, FrontY, CPW, CPH, MyBackColorArray[MyBackColorArray.Length - 1]);
                        }
                    }
                    break;
                case TDToolStyle.AlphaColor:
                    {
                        int CPW = Item.Width - (Item.ImagePosX * 2) + 1;
                        int CPH = MyHeight - (Item.ImagePosY * 2);
                        if (Item.Enabled && MyEnabled)
                        {
                            // The filled part grows from the bottom in proportion to AlphaColor
                            // over the inner height CPH - 2. Alpha 128 in a 20-pixel swatch fills
                            // 128 * 18 / 255 = 9 pixels, starting 10 rows below the top.
                            int CPA = Item.AlphaColor * (CPH - 2) / 0xFF;
                            FillRectangle(PosX + Item.ImagePosX, Item.ImagePosY + CPH - CPA - 1, CPW, CPA, Item.TextColor);
                            DrawRectangle(PosX + Item.ImagePosX, Item.ImagePosY, CPW, CPH, MyBorderColor);
                        }
                        else
                        {
                            FillRectangle(PosX + Item.ImagePosX, Item.ImagePosY, CPW, CPH, MyBackColorArray[0]);
                            DrawRectangle(PosX + Item.ImagePosX, Item.ImagePosY, CPW, CPH, MyBackColorArray[MyBackColorArray.Length - 1]);
                        }
                    }
                    break;
            }
            // Selected items get a frame starting one pixel inside their left edge. Other items
            // get only separator lines on both edges, so neighbors share a line.
            if (Item.Selected)
            {
                DrawBorderLine(PosX + 1, 0, Item.Width - 1, MyHeight, MySelectBorderLightColor, MySelectBorderDarkColor);
            }
            else
            {
                DrawLineY(PosX, 0, MyHeight, MyBorderColor);
                DrawLineY(PosX + Item.Width, 0, MyHeight, MyBorderColor);
            }
        }

        #endregion
        #region 多載方法(覆寫)

        /// <summary>
        /// The width always follows the display rectangle. The height follows it only while
        /// LockHeight is off. The gradient arrays are rebuilt when the height changes.
        /// </summary>
        protected override void OnResize()
        {
            MyWidth = MyDisplayRect.Width;
            if (MyLockHeight)
            {
                return;
            }
            if (MyHeight != MyDisplayRect.Height)
            {
                // The property applies the minimum of 8 and rebuilds the gradients. With a display
                // height under 8, MyHeight stays at 8, so the comparison differs again on every
                // resize and the arrays are rebuilt each time.
                Height = MyDisplayRect.Height;
            }
        }

        protected override void OnPaint()
        {
            // Everything left of Width - RightWidth belongs to the left list. Its background is
            // drawn only when that span is positive.
            int ListLeftPosX = MyWidth - MyListRightWidth;
            int Pos = 0;
            if (ListLeftPosX > 0)
            {
                DrawLineXColorArray(0, 0, ListLeftPosX, MyBackColorArray);
                for (int Loop = 0; Loop < MyItemListLeft.Count; Loop++)
                {
                    TDToolItem Item = MyItemListLeft[Loop];
                    if (Item.Visible)
                    {
                        OnPaintItem(Item, Pos);
                        Pos += Item.Width;
                        // Painting stops after the first item that crosses the boundary. At most
                        // one left item overlaps the right list, and the right background below is
                        // drawn over it.
                        if (Pos > ListLeftPosX)
                        {
                            break;
                        }
                    }
                }
            }
            // With no right items, only the closing border line at the right edge is drawn.
            if (MyItemListRight.Count == 0)
            {
                DrawLineY(MyWidth - 1, 0, MyHeight, MyBorderColor);
                return;
            }
            // The right background starts 2 pixels before the right list, covering whatever a left
            // item drew there.
            DrawLineXColorArray(ListLeftPosX - 2, 0, MyListRightWidth + 2, MyBackColorArray);
            // Same layout as GetItem: items are placed leftward from one pixel inside the right
            // edge, the first in the list rightmost. Painting stops once an item reaches the left
            // edge.
            ListLeftPosX = MyWidth - 1;
            for (int Loop = 0; Loop < MyItemListRight.Count; Loop++)
            {
                TDToolItem Item = MyItemListRight[Loop];
                if (Item.Visible)
                {
                    ListLeftPosX -= Item.Width;
                    OnPaintItem(Item, ListLeftPosX);
                    if (ListLeftPosX <= 0)
                    {
                        break;
                    }
                }
            }
        }

        protected override void OnMouseMove(bool Activated)
        {
            int Index;
            TDToolItem Item = GetItem(out Index);
            // Nothing changes unless the hovered item or its sub-region changed. An activated move
            // over the same spot only resets the cursor.
            if (MyHoverItem == Item && MyHoverItemIndex == Index)
            {
                if (Activated)
                {
                    MyDevice.Cursor = Cursors.Default;
                }
                return;
            }
            MyHoverItem = Item;
            MyHoverItemIndex = Index;
            // When the pointer is over no item, the cursor is reset and the tip is hidden.
            if (Item == null)
            {
                MyDevice.Cursor = Cursors.Default;
                TDTipWindow.HideTip();
            }
            else
            {
                // The cursor shows what a press would do. It is an I-beam over value text, a hand
                // over arrow buttons and other clickable items, and a split cursor over a slider
                // track. Disabled or inert items get the default cursor.
                switch (Item.Action)
                {
                    case TDToolAction.Nothing:
                        MyDevice.Cursor = Cursors.Default;
                        break;
                    case TDToolAction.ValueEdit:
                        if (Item.Enabled)
                        {
                            if (Index == 1)
                            {
                                MyDevice.Cursor = Cursors.IBeam;
                            }
                            else
                            {
                                MyDevice.Cursor = Cursors.Default;
                            }
                        }
                        else
                        {
                            MyDevice.Cursor = Cursors.Default;
                        }
                        break;
                    case TDToolAction.ValueButton:
                        if (Item.Enabled)
                        {
                            switch (Index)
                            {
                                case 0:
                                    MyDevice.Cursor = Cursors.Default;
                                    break;
                                case 1:
                                    MyDevice.Cursor = Cursors.IBeam;
                                    break;
                                case 2:
                                    MyDevice.Cursor = Cursors.Hand;
                                    break;
                            }
                        }
                        else
                        {
                            MyDevice.Cursor = Cursors.Default;
                        }
                        break;
                    case TDToolAction.SliderButton:
                        if (Item.Enabled)
                        {
                            switch (Index)
                            {
                                case 0:
                                    MyDevice.Cursor = Cursors.Default;
                                    break;
                                case 1:
                                    MyDevice.Cursor = Cursors.VSplit;
                                    break;
                                case 2:
                                    MyDevice.Cursor = Cursors.Hand;
                                    break;
                            }
                        }
                        else
                        {
                            MyDevice.Cursor = Cursors.Default;
                        }
                        break;
                    case TDToolAction.ValueSliderButton:
                        if (Item.Enabled)
                        {
                            switch (Index)
                            {
                                case 0:
                                    MyDevice.Cursor = Cursors.Default;
                                    break;
                                case 1:
                                    MyDevice.Cursor = Cursors.IBeam;
                                    break;
                                case 2:
                                    MyDevice.Cursor = Cursors.Hand;
                                    break;
                                case 3:
                                    MyDevice.Cursor = Cursors.VSplit;
                                    break;
                            }
                        }
                        else
                        {
                            MyDevice.Cursor = Cursors.Default;
                        }
                        break;
                    default:
                        if (Item.Enabled)
                        {
                            MyDevice.Cursor = Cursors.Hand;
                        }
                        else
                        {
                            MyDevice.Cursor = Cursors.Default;
                        }
                        break;
                }
                // The tip is anchored to the hovered item's full cell in screen coordinates and
                // shown with a delay argument of 1000. Items without tip text close any tip left
                // open.
                if (Item.TipText != null && Item.TipText != string.Empty)
                {
                    MyTipItem.ScreenPoint = MyDevice.PointToScreen(MyDisplayRect.X + MyHoverPosX, MyDisplayRect.Y);
                    MyTipItem.ScreenSize = new Size(Item.Width, MyHeight);
                    MyTipItem.Text = Item.TipText;
                    TDTipWindow.ShowTip(MyTipItem, 1000);
                }
                else
                {
                    TDTipWindow.HideTip();
                }
            }
            // Repainted so hover backgrounds follow the pointer.
            UpdatePaint(true);
        }

        protected override void OnMouseLeave()
        {
            // 游標離開控制項
            if (MyHoverItem == null)
            {
                return;
            }
            // All hover state is cleared, including the sub-region code, so the next move starts
            // fresh.
            TDTipWindow.HideTip();
            MyHoverIndex = -1;
            MyHoverItem = null;
            MyHoverItemIndex = 0;
            UpdatePaint(true);
        }

        protected override void OnMouseMoveDown()
        {
            // 檢查是不是可以用
            if (MyHoverItem == null)
            {
                // Only slider drags act here, and only for an enabled hovered item whose current
                // sub-region is its track.
                return;
            }
            if (!MyHoverItem.Enabled)
            {
                return;
            }
            switch (MyHoverItem.Action)
            {
                case TDToolAction.SliderButton:
                    if (MyHoverItemIndex != 1)
                    {
                        return;
                    }
                    if (MyHoverItem.Value == null)
                    {
                        return;
                    }
                    // On press, MyMouseRefX was set to the thumb position minus the pointer X, so
                    // adding the current X moves the thumb by exactly the pointer's travel. A
                    // press at X 120 that put the thumb at 40 stores -80; a later X of 130 gives
                    // 50.
                    int PosX = MyMouseRefX + MyMouseLocation.X;
                    if (PosX < 0)
                    {
                        PosX = 0;
                    }
                    if (PosX > MyHoverItem.SliderWidth)
                    {
                        PosX = MyHoverItem.SliderWidth;
                    }
                    // The position is clamped to the track. An unchanged position returns early,
                    // so no event is raised for moves that do not shift the thumb.
                    if (MyHoverItem.SliderPosX == PosX)
                    {
                        return;
                    }
                    MyHoverItem.SliderPosX = PosX;
                    // Landing exactly on the zero tick stores an exact zero of the item's type
                    // instead of the interpolated value, which may differ from zero by rounding.
                    // The boxed int 0 is converted by SetItemValue.
                    if (MyHoverItem.SliderNullPosX == PosX)
                    {
                        SetItemValue(MyHoverItem, 0);
                    }
                    else
                    {
                        MyHoverItem.Value.Value = GetSliderValue(MyHoverItem);
                    }
                    // Text follows the value immediately, so the next paint shows it;
                    // ItemSliderChanging receives the already-updated value.
                    MyHoverItem.Text = MyHoverItem.Value.Value.ToString();
                    if (ItemSliderChanging != null)
                    {
                        ItemSliderChanging(MyHoverItem, MyHoverItem.Value.Value);
                    }
                    UpdatePaint(false);
                    break;
                case TDToolAction.ValueSliderButton:
                    if (MyHoverItemIndex != 3)
                    {
                        return;
                    }
                    if (MyHoverItem.Value == null)
                    {
                        return;
                    }
                    // This PosX is the variable declared in the SliderButton section, since C#
                    // switch sections share one scope. The drag arithmetic is the same, but keyed
                    // on sub-region 3, the expanded track.
                    PosX = MyMouseRefX + MyMouseLocation.X;
                    if (PosX < 0)
                    {
                        PosX = 0;
                    }
                    if (PosX > MyHoverItem.SliderWidth)
                    {
                        PosX = MyHoverItem.SliderWidth;
                    }
                    if (MyHoverItem.SliderPosX == PosX)
                    {
                        return;
                    }
                    MyHoverItem.SliderPosX = PosX;
                    if (MyHoverItem.SliderNullPosX == PosX)
                    {
                        SetItemValue(MyHoverItem, 0);
                    }
                    else
                    {
                        MyHoverItem.Value.Value = GetSliderValue(MyHoverItem);
                    }
                    MyHoverItem.Text = MyHoverItem.Value.Value.ToString();
                    if (ItemSliderChanging != null)
                    {
                        ItemSliderChanging(MyHoverItem, MyHoverItem.Value.Value);
                    }
                    UpdatePaint(false);
                    break;
            }
        }

        protected override void OnMouseDown(MouseButtons Button)
        {
            // Only the left button acts. The tip is hidden for any left press on an item, even a
            // disabled one.
            if (Button != MouseButtons.Left)
            {
                return;
            }
            if (MyHoverItem == null)
            {
                return;
            }
            TDTipWindow.HideTip();
            if (!MyHoverItem.Enabled)
            {
                return;
            }
            int PosX;
            switch (MyHoverItem.Action)
            {
                case TDToolAction.Clickable:
                    // MyButtonDown drives the pressed look in OnPaintItem until OnMouseUp clears
                    // it.
                    MyButtonDown = true;
                    if (ItemClick != null)
                    {
                        ItemClick(true, MyHoverIndex, MyHoverItem);
                    }
                    break;
                case TDToolAction.Selectable:
                    MyButtonDown = true;
                    MyHoverItem.Selected = true;
                    if (ItemSelect != null)
                    {
                        ItemSelect(true, MyHoverIndex, MyHoverItem);
                    }
                    break;
                case TDToolAction.ToggleSelectable:
                    MyButtonDown = true;
                    MyHoverItem.Selected = !MyHoverItem.Selected;
                    if (ItemToggleSelect != null)
                    {
                        ItemToggleSelect(true, MyHoverIndex, MyHoverItem);
                    }
                    break;
                case TDToolAction.GroupSelectable:
                    MyButtonDown = true;
                    // Pressing an already selected group item only shows the pressed look.
                    // Otherwise every GroupSelectable item with the same GroupIndex on the same
                    // side is cleared before this one is set, leaving one selection per group and
                    // side.
                    if (!MyHoverItem.Selected)
                    {
                        if (MyHoverItem.LeftSide)
                        {
                            foreach (TDToolItem TempItem in MyItemListLeft)
                            {
                                if (TempItem.Action == TDToolAction.GroupSelectable && TempItem.GroupIndex == MyHoverItem.GroupIndex)
                                {
                                    TempItem.Selected = false;
                                }
                            }
                        }
                        else
                        {
                            foreach (TDToolItem TempItem in MyItemListRight)
                            {
                                if (TempItem.Action == TDToolAction.GroupSelectable && TempItem.GroupIndex == MyHoverItem.GroupIndex)
                                {
                                    TempItem.Selected = false;
                                }
                            }
                        }
                        MyHoverItem.Selected = true;
                        if (ItemGroupSelect != null)
                        {
                            ItemGroupSelect(true, MyHoverIndex, MyHoverItem);
                        }
                    }
                    break;
                case TDToolAction.ValueEdit:
                    // The inline editor opens only when the press lands on the value text box.
                    if (MyHoverItemIndex == 1)
                    {
                        OpenValueControl();
                    }
                    break;
                case TDToolAction.ValueButton:
                    switch (MyHoverItemIndex)
                    {
                        case 1:
                            OpenValueControl();
                            break;
                        case 2:
                            // A press on the arrow of a value item only shows the pressed look;
                            // the slider is switched on at release.
                            MyButtonDown = true;
                            break;
                    }
                    break;
                case TDToolAction.SliderButton:
                    switch (MyHoverItemIndex)
                    {
                        case 1:
                            if (MyHoverItem.Value != null)
                            {
                                // A press on the track jumps the thumb to the pointer: the offset
                                // from the item's left edge minus the text margin, clamped to the
                                // track.
                                PosX = MyMouseLocation.X - MyHoverPosX - MyHoverItem.TextLeft;
                                if (PosX < 0)
                                {
                                    PosX = 0;
                                }
                                if (PosX > MyHoverItem.SliderWidth)
                                {
                                    PosX = MyHoverItem.SliderWidth;
                                }
                                MyHoverItem.SliderPosX = PosX;
                                if (MyHoverItem.SliderNullPosX == PosX)
                                {
                                    SetItemValue(MyHoverItem, 0);
                                }
                                else
                                {
                                    MyHoverItem.Value.Value = GetSliderValue(MyHoverItem);
                                }
                                MyHoverItem.Text = MyHoverItem.Value.Value.ToString();
                                if (ItemSliderChanging != null)
                                {
                                    ItemSliderChanging(MyHoverItem, MyHoverItem.Value.Value);
                                }
                                // Thumb position minus pointer X is stored so OnMouseMoveDown can
                                // drag on from here without a jump.
                                MyMouseRefX = MyHoverItem.SliderPosX - MyMouseLocation.X;
                            }
                            break;
                        case 2:
                            MyButtonDown = true;
                            break;
                    }
                    break;
                case TDToolAction.ValueSliderButton:
                    switch (MyHoverItemIndex)
                    {
                        case 1:
                            OpenValueControl();
                            break;
                        case 2:
                            MyButtonDown = true;
                            break;
                        case 3:
                            if (MyHoverItem.Value != null)
                            {
                                // The track of an expanded item starts after TextLeft, the value
                                // box, its right padding, the 15-pixel arrow gap and the left
                                // padding, matching the offset used when drawing.
                                PosX = MyMouseLocation.X - MyHoverPosX - (MyHoverItem.TextLeft + MyHoverItem.TextWidth + MyValueBorder.Right + 15 + MyValueBorder.Left);
                                if (PosX < 0)
                                {
                                    PosX = 0;
                                }
                                if (PosX > MyHoverItem.SliderWidth)
                                {
                                    PosX = MyHoverItem.SliderWidth;
                                }
                                MyHoverItem.SliderPosX = PosX;
                                if (MyHoverItem.SliderNullPosX == PosX)
                                {
                                    SetItemValue(MyHoverItem, 0);
                                }
                                else
                                {
                                    MyHoverItem.Value.Value = GetSliderValue(MyHoverItem);
                                }
                                MyHoverItem.Text = MyHoverItem.Value.Value.ToString();
                                if (ItemSliderChanging != null)
                                {
                                    ItemSliderChanging(MyHoverItem, MyHoverItem.Value.Value);
                                }
                                MyMouseRefX = MyHoverItem.SliderPosX - MyMouseLocation.X;
                            }
                            break;
                    }
                    break;
            }
            UpdatePaint(false);
        }

        protected override void OnMouseUp(MouseButtons Button)
        {
            if (Button != MouseButtons.Left)
            {
                return;
            }
            if (MyHoverItem == null || !MyHoverItem.Enabled)
            {
                return;
            }
            switch (MyHoverItem.Action)
            {
                case TDToolAction.Clickable:
                    if (ItemClick != null)
                    {
                        ItemClick(false, MyHoverIndex, MyHoverItem);
                    }
                    break;
                case TDToolAction.Selectable:
                    if (ItemSelect != null)
                    {
                        ItemSelect(false, MyHoverIndex, MyHoverItem);
                    }
                    break;
                case TDToolAction.ToggleSelectable:
                    if (ItemToggleSelect != null)
                    {
                        ItemToggleSelect(false, MyHoverIndex, MyHoverItem);
                    }
                    break;
                case TDToolAction.GroupSelectable:
                    if (ItemGroupSelect != null)
                    {
                        ItemGroupSelect(false, MyHoverIndex, MyHoverItem);
                    }
                    break;
                case TDToolAction.ValueButton:
                    switch (MyHoverItemIndex)
                    {
                        case 2:
                            // Releasing on the arrow of a collapsed item shows its slider. A
                            // ValueSliderImage item swaps its box for the track, so its width
                            // becomes track plus margins; other items keep the box and add the
                            // 15-pixel gap and the track. TextWidth 40, SliderWidth 100 and
                            // margins 4 and 4 give 108 or 163.
                            if (MyHoverItem.Style == TDToolStyle.ValueSliderImage)
                            {
                                MyHoverItem.Action = TDToolAction.SliderButton;
                                MyHoverItem.Width = MyHoverItem.SliderWidth + MyHoverItem.TextLeft + MyHoverItem.TextRight;
                            }
                            else
                            {
                                MyHoverItem.Action = TDToolAction.ValueSliderButton;
                                MyHoverItem.Width = MyHoverItem.TextWidth + 15 + MyHoverItem.SliderWidth + MyHoverItem.TextLeft + MyHoverItem.TextRight;
                            }
                            // Only the item's own side changes width, so only that list total is
                            // recomputed.
                            if (MyHoverItem.LeftSide)
                            {
                                SetListLeftWidth();
                            }
                            else
                            {
                                SetListRightWidth();
                            }
                            break;
                    }
                    break;
                case TDToolAction.SliderButton:
                    switch (MyHoverItemIndex)
                    {
                        case 1:
                            // Releasing on the track reports the final slider value through
                            // ItemValueChanged, after the ItemSliderChanging calls made during the
                            // drag.
                            if (MyHoverItem.Value != null)
                            {
                                if (ItemValueChanged != null)
                                {
                                    ItemValueChanged(MyHoverItem, MyHoverItem.Value.Value);
                                }
                            }
                            break;
                        case 2:
                            // Releasing on the arrow while the slider shows collapses the item
                            // back to the value box, whose width is the text width plus margins.
                            MyHoverItem.Action = TDToolAction.ValueButton;
                            MyHoverItem.Width = MyHoverItem.TextWidth + MyHoverItem.TextLeft + MyHoverItem.TextRight;
                            if (MyHoverItem.LeftSide)
                            {
                                SetListLeftWidth();
                            }
                            else
                            {
                                SetListRightWidth();
                            }
                            break;
                    }
                    break;
                case TDToolAction.ValueSliderButton:
                    switch (MyHoverItemIndex)
                    {
                        case 2:
                            MyHoverItem.Action = TDToolAction.ValueButton;
                            MyHoverItem.Width = MyHoverItem.TextWidth + MyHoverItem.TextLeft + MyHoverItem.TextRight;
                            if (MyHoverItem.LeftSide)
                            {
                                SetListLeftWidth();
                            }
                            else
                            {
                                SetListRightWidth();
                            }
                            break;
                        case 3:
                            if (MyHoverItem.Value != null)
                            {
                                if (ItemValueChanged != null)
                                {
                                    ItemValueChanged(MyHoverItem, MyHoverItem.Value.Value);
                                }
                            }
                            break;
                    }
                    break;
            }
            // The pressed look ends on every left release that reaches this point.
            MyButtonDown = false;
            // Without a device, or when the device reports UseModal, the hover is cleared so the
            // next move re-tests from scratch.
            if (MyDevice == null)
            {
                MyHoverIndex = -1;
                MyHoverItem = null;
                MyHoverItemIndex = 0;
                return;
            }
            if (MyDevice.UseModal)
            {
                MyHoverIndex = -1;
                MyHoverItem = null;
                MyHoverItemIndex = 0;
                UpdatePaint(false);
                return;
            }
            // A disabled item under the pointer gets the default cursor back.
            if (MyHoverItem != null)
            {
                if (!MyHoverItem.Enabled)
                {
                    MyDevice.Cursor = Cursors.Default;
                }
            }
            UpdatePaint(false);
        }

        protected override void OnMouseWheelY()
        {
            // 有焦點的位置是否可以用
            if (MyHoverItem == null)
            {
                return;
            }
            // An open editor is told it lost focus first, so its edit is settled before ItemStep
            // runs.
            if (MyEditItem != null)
            {
                MyValueControl.LostFocus();
            }
            TDTipWindow.HideTip();
            if (ItemStep != null)
            {
                // Down is true for a positive wheel delta. The toolbar changes nothing itself and
                // leaves the step to handlers.
                ItemStep(MyMouseWheelYDelta > 0, MyHoverIndex, MyHoverItem);
            }
        }

        #endregion
        #region 公開方法

        /// <summary>
        /// 請勿動態插入項目
        /// </summary>
        public void InsertRangeAfter(bool LeftSide, TDToolItem BeforeItem, List<TDToolItem> ItemList)
        {
            // Inserts directly after BeforeItem in the chosen list. It returns without change when
            // either argument is null or BeforeItem is not in that list. List widths are not
            // recomputed, so UpdateList must follow.
            if (BeforeItem == null || ItemList == null)
            {
                return;
            }
            if (LeftSide)
            {
                int ItemIndex = MyItemListLeft.IndexOf(BeforeItem);
                if (ItemIndex < 0)
                {
                    return;
                }
                MyItemListLeft.InsertRange(ItemIndex + 1, ItemList);
                return;
            }
            int ItemIndexR = MyItemListRight.IndexOf(BeforeItem);
            if (ItemIndexR < 0)
            {
                return;
            }
            MyItemListRight.InsertRange(ItemIndexR + 1, ItemList);
        }

        /// <summary>
        /// 請勿動態移除項目
        /// </summary>
        public void RemoveRangeAfter(bool LeftSide, TDToolItem BeforeItem, List<TDToolItem> ItemList)
        {
            if (BeforeItem == null || ItemList == null)
            {
                return;
            }
            if (LeftSide)
            {
                int ItemIndex = MyItemListLeft.IndexOf(BeforeItem);
                if (ItemIndex < 0)
                {
                    return;
                }
                // Only ItemList.Count is used: that many items after BeforeItem are removed,
                // whatever they are. RemoveRange throws if fewer items follow BeforeItem.
                MyItemListLeft.RemoveRange(ItemIndex + 1, ItemList.Count);
                return;
            }
            int ItemIndexR = MyItemListRight.IndexOf(BeforeItem);
            if (ItemIndexR < 0)
            {
                return;
            }
            MyItemListRight.RemoveRange(ItemIndexR + 1, ItemList.Count);
        }

        /// <summary>
        /// 空白區塊
        /// </summary>
        public TDToolItem AddEmptyField(bool LeftSide, int Width)
        {
            // A spacer with no content. It still gets the bar background and separator lines, and
            // its Action stays at TDToolItem's default.
            TDToolItem Item = new TDToolItem();
            Item.Visible = true;
            Item.Enabled = true;
            Item.LeftSide = LeftSide;
            Item.Style = TDToolStyle.Nothing;
            Item.Width = Width;
            if (LeftSide)
            {
                MyItemListLeft.Add(Item);
            }
            else
            {
                MyItemListRight.Add(Item);
            }
            return Item;
        }
        
        /// <summary>
        /// 附加字串 (依照Text為長度來設定寬度，並且使用預設字型)
        /// </summary>
        public TDToolItem AddTextField(bool LeftSide, bool Visible, bool Enabled, bool Selected, TDToolAction Action, string Text, sbyte Left, sbyte Right, string TipText, object Tag)
        {
            TDToolItem Item = new TDToolItem();
            Item.Visible = Visible;
            Item.Enabled = Enabled;
            Item.Selected = Selected;
            Item.LeftSide = LeftSide;
            Item.Style = TDToolStyle.Text;
            Item.Action = Action;
            Item.TipText = TipText;
            Item.Text = Text;
            Item.TextLeft = Left;
            Item.TextRight = Right;
            // Text is vertically centered once, from the current height and main font: height 24
            // with font height 16 gives TextPosY 4. Convert.ToSByte throws when the offset falls
            // outside -128..127, and later height changes do not move existing items.
            Item.TextPosY = Convert.ToSByte((MyHeight - MyFont.Height) / 2);
            Item.Width = MyFont.GetTextWidth(Text) + Left + Right;
            Item.Tag = Tag;
            if (LeftSide)
            {
                MyItemListLeft.Add(Item);
            }
            else
            {
                MyItemListRight.Add(Item);
            }
            return Item;
        }

        /// <summary>
        /// 附加字串 (依照Text為長度來設定寬度，並指定字型)
        /// </summary>
        public TDToolItem AddTextField(bool LeftSide, bool Visible, bool Enabled, bool Selected, TDToolAction Action, string Text, sbyte Left, sbyte Right, sbyte CenterY, byte FontIndex, byte GroupIndex, uint Color, string TipText, object Tag)
        {
            TDToolItem Item = new TDToolItem();
            Item.Visible = Visible;
            Item.Enabled = Enabled;
            Item.Selected = Selected;
            Item.LeftSide = LeftSide;
            Item.Style = TDToolStyle.Text;
            Item.Action = Action;
            Item.TipText = TipText;
            Item.Text = Text;
            Item.FontIndex = FontIndex;
            Item.TextLeft = Left;
            Item.TextRight = Right;
            // CenterY shifts the centered position. A nonzero FontIndex measures the width with
            // FontArray, but centering still uses the main font's height.
            Item.TextPosY = Convert.ToSByte((MyHeight - MyFont.Height) / 2 + CenterY);
            Item.TextColor = Color;
            if (FontIndex == 0)
            {
                Item.Width = MyFont.GetTextWidth(Text) + Left + Right;
            }
            else
            {
                Item.Width = MyFontArray[FontIndex].GetTextWidth(Text) + Left + Right;
            }
            Item.GroupIndex = GroupIndex;
            Item.Tag = Tag;
            if (LeftSide)
            {
                MyItemListLeft.Add(Item);
            }
            else
            {
                MyItemListRight.Add(Item);
            }
            return Item;
        }

        /// <summary>
        /// 附加圖示
        /// </summary>
        public TDToolItem AddImageField(bool LeftSide, bool Visible, bool Enabled, bool Selected, TDToolAction Action, int ImageIndex, sbyte PosX, int Width, string TipText, object Tag)
        {
            TDToolItem Item = new TDToolItem();
            Item.Visible = Visible;
            Item.Enabled = Enabled;
            Item.Selected = Selected;
            Item.LeftSide = LeftSide;
            Item.Style = TDToolStyle.SymbolImage;
            Item.Action = Action;
            Item.TipText = TipText;
            Item.ImageIndex = ImageIndex;
            Item.ImagePosX = PosX;
            // Centered with halves rounded up: height 25 with 16-pixel symbols gives (25 - 16 + 1)
            // / 2 = 5. SymbolSize must be set before this call.
            Item.ImagePosY = Convert.ToSByte((MyHeight - MySymbolSize.Height + 1) / 2);
            Item.Width = Width;
            Item.Tag = Tag;
            if (LeftSide)
            {
                MyItemListLeft.Add(Item);
            }
            else
            {
                MyItemListRight.Add(Item);
            }
            return Item;
        }

        /// <summary>
        /// 附加圖示
        /// </summary>
        public TDToolItem AddImageField(bool LeftSide, bool Visible, bool Enabled, bool Selected, TDToolAction Action, int ImageIndex, sbyte PosX, int Width, byte GroupIndex, string TipText, object Tag)
        {
            TDToolItem Item = new TDToolItem();
            Item.Visible = Visible;
            Item.Enabled = Enabled;
            Item.Selected = Selected;
            Item.LeftSide = LeftSide;
            Item.Style = TDToolStyle.SymbolImage;
            Item.Action = Action;
            Item.TipText = TipText;
            Item.ImageIndex = ImageIndex;
            Item.ImagePosX = PosX;
            Item.ImagePosY = Convert.ToSByte((MyHeight - MySymbolSize.Height + 1) / 2);
            Item.Width = Width;
            // GroupIndex is what a GroupSelectable press compares to find the items to clear.
            Item.GroupIndex = GroupIndex;
            Item.Tag = Tag;
            if (LeftSide)
            {
                MyItemListLeft.Add(Item);
            }
            else
            {
                MyItemListRight.Add(Item);
            }
            return Item;
        }

        /// <summary>
        /// 附加圖示
        /// </summary>
        public TDToolItem AddImageField(bool LeftSide, bool Visible, bool Enabled, bool Selected, TDToolAction Action, TDDrawImage Image, TDDrawMode ImageMode, sbyte PosX, int Width, string TipText, object Tag)
        {
            // A null image adds nothing and returns null, because Image is needed for centering
            // and drawing.
            if (Image == null)
            {
                return null;
            }
            TDToolItem Item = new TDToolItem();
            Item.Visible = Visible;
            Item.Enabled = Enabled;
            Item.Selected = Selected;
            Item.LeftSide = LeftSide;
            Item.Style = TDToolStyle.Image;
            Item.Action = Action;
            Item.TipText = TipText;
            Item.Image = Image;
            Item.ImageMode = ImageMode;
            Item.ImagePosX = PosX;
            // Centered on the image's own height rather than SymbolSize.
            Item.ImagePosY = Convert.ToSByte((MyHeight - Image.Height + 1) / 2);
            Item.Width = Width;
            Item.Tag = Tag;
            if (LeftSide)
            {
                MyItemListLeft.Add(Item);
            }
            else
            {
                MyItemListRight.Add(Item);
            }
            return Item;
        }

        /// <summary>
        /// 附加字串與圖示
        /// </summary>
        public TDToolItem AddTextImageField(bool LeftSide, bool Visible, bool Enabled, bool Selected, TDToolAction Action, string Text, sbyte Left, sbyte Right, int ImageIndex, sbyte PosX, string TipText, object Tag)
        {
            TDToolItem Item = new TDToolItem();
            Item.Visible = Visible;
            Item.Enabled = Enabled;
            Item.Selected = Selected;
            Item.LeftSide = LeftSide;
            Item.Style = TDToolStyle.TextImage;
            Item.Action = Action;
            Item.TipText = TipText;
            Item.Text = Text;
            Item.TextLeft = Left;
            Item.TextRight = Right;
            Item.TextPosY = Convert.ToSByte((MyHeight - MyFont.Height) / 2);
            Item.ImageIndex = ImageIndex;
            Item.ImagePosX = PosX;
            Item.ImagePosY = Convert.ToSByte((MyHeight - MySymbolSize.Height + 1) / 2);
            // The width covers only the text plus margins; the symbol is drawn at PosX inside that
            // same cell.
            Item.Width = MyFont.GetTextWidth(Text) + Left + Right;
            Item.Tag = Tag;
            if (LeftSide)
            {
                MyItemListLeft.Add(Item);
            }
            else
            {
                MyItemListRight.Add(Item);
            }
            return Item;
        }

        /// <summary>
        /// 附加數値字串 (依照Text為長度來設定寬度，並使用預設字型)
        /// </summary>
        public TDToolItem AddValueTextField(bool LeftSide, bool Visible, bool Enabled, bool Selected, TDToolAction Action, TDToolValue ToolValue, sbyte Left, sbyte Right, string TipText, object Tag)
        {
            TDToolItem Item = new TDToolItem();
            Item.Visible = Visible;
            Item.Enabled = Enabled;
            Item.Selected = Selected;
            Item.LeftSide = LeftSide;
            Item.Style = TDToolStyle.ValueText;
            Item.Action = Action;
            Item.TipText = TipText;
            // ToolValue itself must be non-null here; a null Value inside it shows as empty text.
            if (ToolValue.Value == null)
            {
                Item.Text = string.Empty;
            }
            else
            {
                Item.Text = ToolValue.Value.ToString();
            }
            Item.TextLeft = Left;
            Item.TextRight = Right;
            Item.TextPosY = Convert.ToSByte((MyHeight - MyFont.Height) / 2);
            // TextWidth is stored separately from Width; the inline editor and the expanded slider
            // layout size the value box from it.
            Item.TextWidth = MyFont.GetTextWidth(Item.Text);
            Item.Width = Item.TextWidth + Left + Right;
            Item.Tag = Tag;
            Item.Value = ToolValue;
            if (LeftSide)
            {
                MyItemListLeft.Add(Item);
            }
            else
            {
                MyItemListRight.Add(Item);
            }
            return Item;
        }

        /// <summary>
        /// 附加數値字串與圖示
        /// </summary>
        public TDToolItem AddValueImageField(bool LeftSide, bool Visible, bool Enabled, bool Selected, TDToolAction Action, TDToolValue ToolValue, sbyte Left, sbyte Right, int TextWidth, int ImageIndex, sbyte PosX, string TipText, object Tag)
        {
            TDToolItem Item = new TDToolItem();
            Item.Visible = Visible;
            Item.Enabled = Enabled;
            Item.Selected = Selected;
            Item.LeftSide = LeftSide;
            Item.Style = TDToolStyle.ValueImage;
            Item.Action = Action;
            Item.Value = ToolValue;
            Item.TipText = TipText;
            if (ToolValue == null)
            {
                Item.Text = string.Empty;
            }
            else if (ToolValue.Value == null)
            {
                Item.Text = string.Empty;
            }
            else
            {
                Item.Text = ToolValue.Value.ToString();
            }
            // A negative TextWidth means the value text is measured with the main font. Any other
            // width is kept as given, so the box stays the same size as the value changes.
            if (TextWidth < 0)
            {
                TextWidth = GetTextLineWidth(Item.Text);
            }
            Item.TextLeft = Left;
            Item.TextRight = Right;
            Item.TextPosY = Convert.ToSByte((MyHeight - MyFont.Height) / 2);
            Item.TextWidth = TextWidth;
            Item.ImageIndex = ImageIndex;
            Item.ImagePosX = PosX;
            Item.ImagePosY = Convert.ToSByte((MyHeight - MySymbolSize.Height + 1) / 2);
            Item.Width = TextWidth + Left + Right;
            Item.Tag = Tag;
            if (LeftSide)
            {
                MyItemListLeft.Add(Item);
            }
            else
            {
                MyItemListRight.Add(Item);
            }
            return Item;
        }

        /// <summary>
        /// 附加數値字串與圖示
        /// </summary>
        public TDToolItem AddValueSliderImageField(bool LeftSide, bool Visible, bool Enabled, bool Selected, TDToolAction Action, TDToolValue ToolValue, sbyte Left, sbyte Right, int TextWidth, int SliderWidth, int ImageIndex, sbyte PosX, string TipText, object Tag)
        {
            TDToolItem Item = new TDToolItem();
            Item.Visible = Visible;
            Item.Enabled = Enabled;
            Item.Selected = Selected;
            Item.LeftSide = LeftSide;
            Item.Style = TDToolStyle.ValueSliderImage;
            Item.Action = Action;
            Item.Value = ToolValue;
            Item.TipText = TipText;
            if (ToolValue == null)
            {
                Item.Text = string.Empty;
            }
            else if (ToolValue.Value == null)
            {
                Item.Text = string.Empty;
            }
            else
            {
                Item.Text = ToolValue.Value.ToString();
            }
            Item.TextLeft = Left;
            Item.TextRight = Right;
            Item.TextPosY = Convert.ToSByte((MyHeight - MyFont.Height) / 2);
            Item.TextWidth = TextWidth;
            Item.ImageIndex = ImageIndex;
            Item.ImagePosX = PosX;
            Item.ImagePosY = Convert.ToSByte((MyHeight - MySymbolSize.Height + 1) / 2);
            Item.SliderWidth = SliderWidth;
            // The zero tick position is computed from the bounds. A zero past the right end is set
            // to -1, and a zero below the left end comes out negative; neither is drawn.
            // GetSliderPosX reads Value, so ToolValue must be non-null.
            Item.SliderNullPosX = GetSliderPosX(Item, 0);
            if (Item.SliderNullPosX > SliderWidth)
            {
                Item.SliderNullPosX = -1;
            }
            // The initial width follows the action: SliderButton starts with the track shown, and
            // any other action starts with the value box.
            if (Action == TDToolAction.SliderButton)
            {
                Item.Width = SliderWidth + Left + Right;
            }
            else
            {
                Item.Width = TextWidth + Left + Right;
            }
            Item.Tag = Tag;
            if (LeftSide)
            {
                MyItemListLeft.Add(Item);
            }
            else
            {
                MyItemListRight.Add(Item);
            }
            // The thumb is positioned last, after the bounds and width are set; SetSliderPosX also
            // reads Value.
            SetSliderPosX(Item);
            return Item;
        }

        /// <summary>
        /// 附加數値字串與圖示
        /// </summary>
        public TDToolItem AddValueSliderImageExpandedField(bool LeftSide, bool Visible, bool Enabled, bool Selected, TDToolAction Action, TDToolValue ToolValue, sbyte Left, sbyte Right, int TextWidth, int SliderWidth, int ImageIndex, sbyte PosX, string TipText, object Tag)
        {
            TDToolItem Item = new TDToolItem();
            Item.Visible = Visible;
            Item.Enabled = Enabled;
            Item.Selected = Selected;
            Item.LeftSide = LeftSide;
            Item.Style = TDToolStyle.ValueSliderImageExpanded;
            Item.Action = Action;
            Item.Value = ToolValue;
            Item.TipText = TipText;
            if (ToolValue == null)
            {
                Item.Text = string.Empty;
            }
            else if (ToolValue.Value == null)
            {
                Item.Text = string.Empty;
            }
            else
            {
                Item.Text = ToolValue.Value.ToString();
            }
            Item.TextLeft = Left;
            Item.TextRight = Right;
            Item.TextPosY = Convert.ToSByte((MyHeight - MyFont.Height) / 2);
            Item.TextWidth = TextWidth;
            Item.ImageIndex = ImageIndex;
            Item.ImagePosX = PosX;
            Item.ImagePosY = Convert.ToSByte((MyHeight - MySymbolSize.Height + 1) / 2);
            Item.SliderWidth = SliderWidth;
            Item.SliderNullPosX = GetSliderPosX(Item, 0);
            if (Item.SliderNullPosX > SliderWidth)
            {
                Item.SliderNullPosX = -1;
            }
            if (Action == TDToolAction.ValueSliderButton)
            {
                // An expanded item with its slider shown spans the box, the 15-pixel arrow gap and
                // the track: TextWidth 40, SliderWidth 100 and margins 4 and 4 give 163.
                Item.Width = TextWidth + 15 + SliderWidth + Left + Right;
            }
            else
            {
                Item.Width = TextWidth + Left + Right;
            }
            Item.Tag = Tag;
            if (LeftSide)
            {
                MyItemListLeft.Add(Item);
            }
            else
            {
                MyItemListRight.Add(Item);
            }
            SetSliderPosX(Item);
            return Item;
        }

        /// <summary>
        /// 附加顔色控制項
        /// </summary>
        public TDToolItem AddColorField(bool LeftSide, bool Visible, bool Enabled, bool Selected, TDToolAction Action, uint Color, sbyte PosX, sbyte PosY, int Width, int ToolIndex, string TipText, object Tag)
        {
            TDToolItem Item = new TDToolItem();
            Item.Visible = Visible;
            Item.Enabled = Enabled;
            Item.Selected = Selected;
            Item.LeftSide = LeftSide;
            Item.Style = TDToolStyle.Color;
            Item.Action = Action;
            Item.ImageIndex = ToolIndex;
            Item.TipText = TipText;
            // The swatch color is kept in TextColor and ToolIndex in ImageIndex. PosX and PosY are
            // the swatch margins as given, not centered values.
            Item.TextColor = Color;
            Item.ImagePosX = PosX;
            Item.ImagePosY = PosY;
            Item.Width = Width;
            Item.Tag = Tag;
            if (LeftSide)
            {
                MyItemListLeft.Add(Item);
            }
            else
            {
                MyItemListRight.Add(Item);
            }
            return Item;
        }

        /// <summary>
        /// 附加Alpha值控制項
        /// </summary>
        public TDToolItem AddAlphaColorField(bool LeftSide, bool Visible, bool Enabled, bool Selected, TDToolAction Action, byte AlphaColor, uint Color, sbyte PosX, sbyte PosY, int Width, string TipText, object Tag)
        {
            TDToolItem Item = new TDToolItem();
            Item.Visible = Visible;
            Item.Enabled = Enabled;
            Item.Selected = Selected;
            Item.LeftSide = LeftSide;
            Item.Style = TDToolStyle.AlphaColor;
            Item.Action = Action;
            Item.TipText = TipText;
            // AlphaColor sets how much of the swatch height is filled; Color is the fill.
            Item.AlphaColor = AlphaColor;
            Item.TextColor = Color;
            Item.ImagePosX = PosX;
            Item.ImagePosY = PosY;
            Item.Width = Width;
            Item.Tag = Tag;
            if (LeftSide)
            {
                MyItemListLeft.Add(Item);
            }
            else
            {
                MyItemListRight.Add(Item);
            }
            return Item;
        }

        /// <summary>
        /// 附加背景顔色控制項
        /// </summary>
        public TDToolItem AddBackColorField(bool LeftSide, bool Visible, bool Enabled, bool Selected, TDToolAction Action, uint Color, uint BackColor, sbyte PosX, sbyte PosY, int Width, int ToolIndex, string TipText, object Tag)
        {
            TDToolItem Item = new TDToolItem();
            Item.Visible = Visible;
            Item.Enabled = Enabled;
            Item.Selected = Selected;
            Item.LeftSide = LeftSide;
            Item.Style = TDToolStyle.BackColor;
            Item.Action = Action;
            Item.ImageIndex = ToolIndex;
            Item.TipText = TipText;
            Item.TextColor = Color;
            Item.ImagePosX = PosX;
            Item.ImagePosY = PosY;
            // Color fills the front rectangle and BackColor the rear one.
            Item.BackColor = BackColor;
            Item.Width = Width;
            Item.Tag = Tag;
            if (LeftSide)
            {
                MyItemListLeft.Add(Item);
            }
            else
            {
                MyItemListRight.Add(Item);
            }
            return Item;
        }

        /// <summary>
        /// 取得工具項目
        /// </summary>
        public TDToolItem GetItem(bool LeftSide, int Index)
        {
            if (LeftSide)
            {
                // Index counts hidden items too, matching the Index passed with the click events.
                // An index out of range returns null.
                if (Index < 0 || Index >= MyItemListLeft.Count)
                {
                    return null;
                }
                return MyItemListLeft[Index];
            }
            else
            {
                if (Index < 0 || Index >= MyItemListRight.Count)
                {
                    return null;
                }
                return MyItemListRight[Index];
            }
        }

        /// <summary>
        /// 取得字串長度
        /// </summary>
        public int GetTextLineWidth(string Text)
        {
            // Measures with the main font through the inherited GetTextWidth, regardless of any
            // item's FontIndex.
            return GetTextWidth(MyFont, Text);
        }

        /// <summary>
        /// 重新設定文字內容與寬度
        /// </summary>
        public void UpdateText(TDToolItem Item, string Text)
        {
            if (Item == null)
            {
                return;
            }
            // Width is rebuilt from the text and margins, and the side's total is refreshed.
            // TextWidth is not touched; UpdateValueText handles that for value items.
            Item.Text = Text;
            if (Item.FontIndex == 0)
            {
                Item.Width = MyFont.GetTextWidth(Text) + Item.TextLeft + Item.TextRight;
            }
            else
            {
                Item.Width = MyFontArray[Item.FontIndex].GetTextWidth(Text) + Item.TextLeft + Item.TextRight;
            }
            if (Item.LeftSide)
            {
                SetListLeftWidth();
            }
            else
            {
                SetListRightWidth();
            }
        }

        /// <summary>
        /// 重新設定控制 (若數値型態與泛型不符會丟出例外狀況)
        /// </summary>
        public void UpdateValue(TDToolItem Item, object Value)
        {
            if (Item == null || Item.Value == null || Value == null)
            {
                return;
            }
            // Text is set before the conversion, so if SetItemValue throws, the new text stays
            // while the value keeps its old content. Width and the slider thumb are not adjusted.
            Item.Text = Value.ToString();
            SetItemValue(Item, Value);
        }

        /// <summary>
        /// 重新設定控制 (若數値型態與泛型不符會丟出例外狀況)
        /// </summary>
        public void UpdateValueText(TDToolItem Item, object Value)
        {
            if (Item == null || Item.Value == null || Value == null)
            {
                return;
            }
            // The item is resized to the new text measured with its own font, and then the side
            // total is refreshed. The thumb is not moved.
            Item.Text = Value.ToString();
            if (Item.FontIndex == 0)
            {
                Item.TextWidth = MyFont.GetTextWidth(Item.Text);
            }
            else
            {
                Item.TextWidth = MyFontArray[Item.FontIndex].GetTextWidth(Item.Text);
            }
            Item.Width = Item.TextWidth + Item.TextLeft + Item.TextRight;
            SetItemValue(Item, Value);
            if (Item.LeftSide)
            {
                SetListLeftWidth();
            }
            else
            {
                SetListRightWidth();
            }
        }

        /// <summary>
        /// 重新設定滑桿值
        /// </summary>
        public void UpdateSlider(TDToolItem Item, object Value)
        {
            if (Item == null || Item.Value == null || Value == null)
            {
                return;
            }
            // Value and thumb move together. The zero tick keeps its position, since the bounds do
            // not change.
            Item.Text = Value.ToString();
            SetItemValue(Item, Value);
            SetSliderPosX(Item);
        }

        /// <summary>
        /// 重新設定滑桿值與範圍
        /// </summary>
        public void UpdateSlider(TDToolItem Item, object Value, object Min, object Max)
        {
            if (Item == null || Item.Value == null || Value == null)
            {
                return;
            }
            Item.Text = Value.ToString();
            // Min and Max are stored as given; a null bound again means the type's full limit. The
            // zero tick is recomputed for the new range before the thumb is moved.
            Item.Value.ValueMin = Min;
            Item.Value.ValueMax = Max;
            SetItemValue(Item, Value);
            Item.SliderNullPosX = GetSliderPosX(Item, 0);
            SetSliderPosX(Item);
        }

        /// <summary>
        /// 啟用或關閉滑桿
        /// </summary>
        public void UpdateValueSlider(bool UpdateList, bool UseSlider, TDToolItem Item)
        {
            if (Item == null)
            {
                return;
            }
            // Only the compact slider style responds; other items are left as they are.
            if (Item.Style != TDToolStyle.ValueSliderImage)
            {
                return;
            }
            if (UseSlider)
            {
                Item.Action = TDToolAction.SliderButton;
                Item.Width = Item.SliderWidth + Item.TextLeft + Item.TextRight;
            }
            else
            {
                Item.Action = TDToolAction.ValueButton;
                Item.Width = Item.TextWidth + Item.TextLeft + Item.TextRight;
            }
            // With UpdateList false, the side total is left as it was, so several items can be
            // changed before one UpdateList call.
            if (!UpdateList)
            {
                return;
            }
            if (Item.LeftSide)
            {
                SetListLeftWidth();
            }
            else
            {
                SetListRightWidth();
            }
        }

        /// <summary>
        /// 啟用或關閉擴展式滑桿
        /// </summary>
        public void UpdateValueSliderExpanded(bool UpdateList, bool UseSlider, TDToolItem Item)
        {
            if (Item == null)
            {
                return;
            }
            // Only the expanded slider style responds; its slider-shown width includes the
            // 15-pixel arrow gap.
            if (Item.Style != TDToolStyle.ValueSliderImageExpanded)
            {
                return;
            }
            if (UseSlider)
            {
                Item.Action = TDToolAction.ValueSliderButton;
                Item.Width = Item.TextWidth + 15 + Item.SliderWidth + Item.TextLeft + Item.TextRight;
            }
            else
            {
                Item.Action = TDToolAction.ValueButton;
                Item.Width = Item.TextWidth + Item.TextLeft + Item.TextRight;
            }
            if (!UpdateList)
            {
                return;
            }
            if (Item.LeftSide)
            {
                SetListLeftWidth();
            }
            else
            {
                SetListRightWidth();
            }
        }

        /// <summary>
        /// 啟用或關閉擴展式滑桿
        /// </summary>
        public void UpdateValueSliderExpandedEnabled(bool UpdateList, bool Enabled, TDToolItem Item)
        {
            if (Item == null)
            {
                return;
            }
            if (Item.Style != TDToolStyle.ValueSliderImageExpanded)
            {
                return;
            }
            Item.Enabled = Enabled;
            if (Enabled)
            {
                // Enabling does not reopen a collapsed item: a ValueButton item stays collapsed,
                // and the method returns before any list update. An item already showing its
                // slider only has its width reset.
                if (Item.Action == TDToolAction.ValueButton)
                {
                    return;
                }
                Item.Width = Item.TextWidth + 15 + Item.SliderWidth + Item.TextLeft + Item.TextRight;
            }
            else
            {
                // Disabling always collapses the slider back to the value box.
                Item.Action = TDToolAction.ValueButton;
                Item.Width = Item.TextWidth + Item.TextLeft + Item.TextRight;
            }
            if (!UpdateList)
            {
                return;
            }
            if (Item.LeftSide)
            {
                SetListLeftWidth();
            }
            else
            {
                SetListRightWidth();
            }
        }

        /// <summary>
        /// 重新設定項目列寬
        /// </summary>
        public void UpdateList()
        {
            // Call after adding, inserting, removing or hiding items; hit testing and painting
            // read the right-list total.
            SetListLeftWidth();
            SetListRightWidth();
        }

        /// <summary>
        /// 重新設定由上自下的背景顏色
        /// </summary>
        public void CreateBackColors(uint Begin, uint Between, uint Middle, uint End)
        {
            // Built from the current Height. It is replaced again the next time Height is
            // assigned, including through OnResize.
            MyBackColorArray = CreateRoundColor(Height, 0.5f, 0.5f, GetColorS(Begin), GetColorS(Between), GetColorS(Middle), GetColorS(End));
        }

        /// <summary>
        /// 重新設定由上自下的按鍵顏色
        /// </summary>
        public void CreateHoverColors(uint Begin, uint Between, uint Middle, uint End)
        {
            // Hover gradient used for button-like items and slider arrow strips, built with the
            // same parameters the Height setter uses.
            MyHoverColorArray = CreateRoundColor(Height, 1f, 0.5f, GetColorS(Begin), GetColorS(Between), GetColorS(Middle), GetColorS(End));
        }

        /// <summary>
        /// 重新設定由上自下的選取顏色
        /// </summary>
        public void CreateSelectBackColors(uint Begin, uint Between, uint Middle, uint End)
        {
            MySelectBackColorArray = CreateRoundColor(Height, 0.5f, 0.5f, GetColorS(Begin), GetColorS(Between), GetColorS(Middle), GetColorS(End));
        }

        /// <summary>
        /// 重新設定由上自下的選取按鍵顏色
        /// </summary>
        public void CreateSelectHoverColors(uint Begin, uint Between, uint Middle, uint End)
        {
            MySelectHoverColorArray = CreateRoundColor(Height, 1f, 0.5f, GetColorS(Begin), GetColorS(Between), GetColorS(Middle), GetColorS(End));
        }

        #endregion
    }
}
