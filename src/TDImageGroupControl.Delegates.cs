/*
 * Backs an image-group control with the delegate types for its callbacks and with helpers that
 * keep layout and cached values in step with the data. Column auto-sizing reads each text item's
 * cached Width, which the text-update helpers set whenever text is assigned. Other helpers recount
 * rows across groups, redo hover detection for the current pointer, and draw only while the player
 * is not shown. A static painter draws a player button from a colour table, and a comparer orders
 * groups by their text.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Printing;
using System.Windows.Forms;
using System.Windows;

using TDDraw;
using TDMedia;

namespace TDDrawUser
{
    #region TDImageGroupControl : ImageGroup 图组 控件

    public partial class TDImageGroupControl : TDScrollControl
    {
        #region 委托

        /// <summary>
        /// Most callbacks pass both a group's index and item and a row's index and item, so a
        /// handler gets both the position and the object.
        /// </summary>
        public delegate void ClickItemHandle(bool Down, int GroupIndex, TDImageGroupItem GroupItem, int RowIndex, TDImageGroupRowItem RowItem);
        public delegate void DragHandler(int GroupIndex, TDImageGroupItem GroupItem, int RowIndex, TDImageGroupRowItem RowItem, System.Windows.Forms.DragEventArgs Args);
        public delegate void DragLeaveHandler();
        /// <summary>
        /// Error is passed by ref so a handler can set it and the invoking code can read it back
        /// after the call.
        /// </summary>
        public delegate void EditItemHandle(TDImageGroupAction Action, object Value, ref bool Error, int GroupIndex, TDImageGroupItem GroupItem, int RowIndex, TDImageGroupRowItem RowItem, int TextIndex, TDImageGroupTextItem TextItem);
        public delegate void MoveHandler(TDImageGroupAction Action, int MovePos, List<TDImageGroupRowItem> SelectRowList);
        public delegate void MultiSelectHandle(TDImageGroupAction Action, int Count);
        public delegate void OpenItemHandle(bool Down, int GroupIndex, TDImageGroupItem GroupItem, int RowIndex, TDImageGroupRowItem RowItem);
        public delegate void PlayerButtonHandle(bool Down, TDImageGroupHoverType ButtonType, object Value);
        public delegate void PlayerHandle(bool PreviewShow, bool Close, int GroupIndex, TDImageGroupItem GroupItem, int RowIndex, TDImageGroupRowItem RowItem);
        public delegate void PlayerLocationHandle(TDImageGroupAction Action, System.Drawing.Point Location);
        public delegate void PlayerPositionHandle(TDImageGroupAction Action, long Value);
        public delegate void PlayerResizeHandle(int GroupIndex, TDImageGroupItem GroupItem, int RowIndex, TDImageGroupRowItem RowItem, System.Drawing.Size Size);
        public delegate void PlayerVolumeHandle(TDImageGroupAction Action, double Value);
        public delegate void PlayerZoomHandle(bool Zoom, System.Drawing.Point Location);
        public delegate void PreviewHandle(bool Close, int GroupIndex, TDImageGroupItem GroupItem, int RowIndex, TDImageGroupRowItem RowItem, System.Drawing.Size Size);
        public delegate void SingleSelectHandle(bool Down, int GroupIndex, TDImageGroupItem GroupItem, int RowIndex, TDImageGroupRowItem RowItem, int Count);
        /// <summary>
        /// UserSort is passed by ref so the handler can write back a value the caller reads
        /// afterwards.
        /// </summary>
        public delegate void SortHandler(ref bool UserSort, int ColumnIndex, List<TDImageGroupRowItem> RowList);
        public delegate void ToolBottonHandle(bool Down, int GroupIndex, TDImageGroupItem GroupItem, int ToolIndex, TDImageGroupToolItem ToolItem);
        public delegate void ToolSliderHandle(TDImageGroupAction Action, int GroupIndex, TDImageGroupItem GroupItem, int ToolIndex, TDImageGroupToolItem ToolItem);

        #endregion

        #region 更新

        // 自动调整指定列宽
        public void UpdateColumnAutoSize(TDImageGroupItem Item, int ColumnIndex)
        {
            // A null group, a missing column array or an out-of-range column index leaves
            // everything unchanged.
            if (Item == null || Item.ColumnToolArray == null || (ColumnIndex < 0 || ColumnIndex >= Item.ColumnToolArray.Length)) return;

            TDImageGroupColumnItem ColumnTool = Item.ColumnToolArray[ColumnIndex];
            int TextIndex = ColumnTool.ItemTextIndex;

            // A negative ItemTextIndex means the column has no text to measure, so the width stays
            // as it is.
            if (TextIndex < 0) return;

            // 计算最大值
            int TempValue = 0;

            // Each row's TextArray is indexed without a bounds check, so every row must hold at
            // least TextIndex + 1 entries.
            foreach (TDImageGroupRowItem RowItem in Item.ItemList)
            {
                TDImageGroupTextItem TextItem = RowItem.TextArray[TextIndex];
                if (TextItem == null) continue;

                // The width comes from TextItem.Width as cached by UpdateTextItem, plus the
                // horizontal padding MyColumnTextHorizontal.
                int Num = TextItem.Width + MyColumnTextHorizontal;

                if (TempValue < Num) TempValue = Num;
            }

            // For example, a widest text of 40 plus padding 8 gives 48, and a MinWidth of 60
            // raises it to 60.
            if (TempValue < ColumnTool.MinWidth) TempValue = ColumnTool.MinWidth;     // 检查限制的最小值

            // MaxWidth always records the content width, but the column is only narrowed here and
            // never widened.
            ColumnTool.MaxWidth = TempValue;

            // For example, Width 100 and TempValue 60 take 40 off ColumnToolWidth, and in
            // thumbnail mode also 40 off Item.Width, though never below GroupWidth.
            if (ColumnTool.Width > TempValue)                                               // 如果大于设定的列宽 自动设置为该宽度
            {
                Item.ColumnToolWidth -= ColumnTool.Width - TempValue;

                if (Item.Type == TDImageGroupType.Thumbnail)                                  // 在图片模式下 需要减少宽度
                {
                    Item.Width -= ColumnTool.Width - TempValue;

                    if (Item.Width < Item.GroupWidth) Item.Width = Item.GroupWidth;
                }

                ColumnTool.Width = TempValue;
            }
        }

        // 更新指定文本项
        public void UpdateTextItem(TDImageGroupTextItem TextItem, string Text)
        {
            if (TextItem == null) return;

            // A null font or a colour of 0 counts as unset and is replaced by the control
            // defaults, so a colour value of 0 cannot be kept.
            if (TextItem.Font == null) TextItem.Font = MyFont;
            if (TextItem.Color == 0) TextItem.Color = MyTextColor;

            TextItem.Text = Text;

            // The width is measured after the font and text are final, because column auto-sizing
            // relies on this cached value.
            TextItem.Width = GetTextWidth(TextItem.Font, TextItem.Text);
        }

        // 更新指定行文本项
        public void UpdateTextItem(TDImageGroupRowItem RowItem, int TextIndex, string Text)
        {
            if (RowItem == null || RowItem.TextArray == null) return;

            // An out-of-range index is ignored silently.
            if (TextIndex < 0 || TextIndex >= RowItem.TextArray.Length) return;

            UpdateTextItem(RowItem.TextArray[TextIndex], Text);
        }

        // 更新鼠标所在组
        public void UpdateMouseGroup()
        {
            // Nothing is refreshed while the player is shown, without a device, when another
            // control owns the mouse, or while any mouse button is down.
            if (MyPlayerShow) return;
            if (MyDevice == null) return;
            if (MyDevice.MouseControl != this) return;
            if (MyMouseButton != TDMouseButton.None) return;

            // The old hover state is cleared first so that the mouse-move pass recomputes it from
            // scratch. The device's ToDeviceClip is then called.
            ClearHoverGroup();
            OnMouseMove(true);

            MyDevice.ToDeviceClip();
        }

        // 更新行总数
        public void UpdateRowCount()
        {
            // The count restarts from zero, and groups whose HasItem is false add nothing even if
            // their list holds rows.
            MyRowCount = 0;

            foreach (TDImageGroupItem Item in MyItemList)
            {
                if (Item.HasItem)
                {
                    MyRowCount += Item.ItemList.Count;
                }
            }
        }
        #endregion

        #region 绘制

        public void DrawControlGroup()                         // 绘制控件
        {
            // While the player is shown, drawing is suppressed.
            if (MyPlayerShow) return;

            base.DrawControl();
        }

        // 制作播放按钮
        public static void MakePlayerButton(TDDrawImage Image, UInt32[] ColorArray, int Width, int Height, UInt32 Color, int Distance, int Round)
        {
            // ColorArray must hold at least four entries, because indexes 0 to 3 are read below.
            if (Image == null || ColorArray == null || Width == 0 || Height == 0) return;

            TDDrawSurface Surface = new TDDrawSurface(Image);

            UInt32[] XColorArray = TDDrawSurface.CreateRoundColor(Height, 0.5, 0.5, TDDrawSurface.GetColorS(ColorArray[0]), TDDrawSurface.GetColorS(ColorArray[1]), TDDrawSurface.GetColorS(ColorArray[2]), TDDrawSurface.GetColorS(ColorArray[3]));

            Surface.DrawLineXColorArray(0, 0, Width, XColorArray);

            // The rectangle is inset by Distance on every side (Distance << 1 is twice Distance).
            // For example, 40x20 with Distance 3 gives (3,3) at 34x14, and a Round of 6 gives a
            // second radius of 6*5/6 = 5.
            Surface.FillRectangleRound(Distance, Distance, Width - (Distance << 1), Height - (Distance << 1), Round, Round * 5 / 6, Color);
        }

        #endregion

        #region 支持性函数

        // 组排序比较方法
        public static int CompareGroup(TDImageGroupItem x, TDImageGroupItem y)
        {
            // The same reference compares equal, and a group whose Text is null sorts before one
            // that has text.
            if (x == y) return 0;

            if (x.Text == null) return -1;
            if (y.Text == null) return 1;

            // String.CompareTo orders by the current culture, not by ordinal value.
            return x.Text.CompareTo(y.Text);
        }
        #endregion

    }
    #endregion
}
