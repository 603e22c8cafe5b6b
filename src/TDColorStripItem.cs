/*
 * Holds one color strip entry: its label and cached label width, the value range it covers on the
 * strip, the part index that moves its block down, its color and optional tip text. The control
 * reads these on every paint and hover, so changes to them take effect on the next repaint.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace TDDrawUser
{
    /// <summary>表示颜色条控件的项</summary>
    public class TDColorStripItem
    {
        /// <summary>获取或设置文本</summary>
        public string Text { get; set; }
        /// <summary>获取或设置文本宽度(像素)</summary>
        public int TextWidth { get; set; }
        /// <summary>获取或设置点起始值</summary>
        public long BeginValue { get; set; }
        /// <summary>获取或设置点结束值</summary>
        public long EndValue { get; set; }
        /// <summary>获取或设置颜色部分</summary>
        public int PartIndex { get; set; }
        /// <summary>获取或设置颜色</summary>
        public uint Color { get; set; }
        /// <summary>获取或设置提示文本</summary>
        public string TipText { get; set; }
        /// <summary>初始化 TDColorStripItem 类的新实例</summary>
        /// <param name="Text">文本</param>
        /// <param name="TextWidth">文本宽度(像素)</param>
        /// <param name="BeginValue">起始值</param>
        /// <param name="EndValue">结束值</param>
        /// <param name="PartIndex">色区号</param>
        /// <param name="Color">颜色</param>
        /// <param name="TipText">提示文本</param>
        public TDColorStripItem(string Text, int TextWidth, long BeginValue, long EndValue, int PartIndex, uint Color, string TipText)
        {
            // Values are stored as given, with no check that BeginValue is at most EndValue or
            // that TextWidth matches Text.
            this.Text = Text;
            this.TextWidth = TextWidth;
            this.BeginValue = BeginValue;
            this.EndValue = EndValue;
            this.PartIndex = PartIndex;
            this.Color = Color;
            // A null TipText means this entry shows no tip when hovered.
            this.TipText = TipText;
        }
    }
}
