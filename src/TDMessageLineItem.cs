using System.Drawing;
using System.Windows.Forms;

using TDDraw;

namespace TDDrawUser
{
    /// <summary>
    /// One item of a message bar: text, image or press button with its colours and layout. The
    /// Add methods of TDMessageLineArgs fill it, TDMessageLineControl lays it out and draws it.
    /// </summary>
    public class TDMessageLineItem
    {
        public TDDrawFont Font;
        public string Text;
        public string TipText;
        public int TextWidth;
        public int TextPosX;
        public int TextPosY;
        public uint TextColor;
        public TDDrawImage Image;
        public TDDrawMode ImageMode;
        public int ImageStripIndex;
        public int ImagePosX;
        public int ImagePosY;
        public bool UseImageRightSide;
        public int DistanceX;
        public Padding BorderPadding;
        public Padding DistancePadding;
        public Point RoundSize;
        public bool UseRoundBorder;
        public bool UsePressButton;
        public uint BackColor;
        public uint BorderColor;
        public uint HoverColor;
        public uint PressColor;
        public uint[] TopColorArray;
        public uint[] BottomColorArray;
        public bool NewLine;
        public int ColumnIndex;
        public int Width;
        public int Height;

        public TDMessageLineItem()
        {
            // No strip image until an Add method sets one; the control tests for an index above -1.
            ImageStripIndex = -1;
            // An item without a column spans the whole line.
            ColumnIndex = -1;
        }
    }
}
