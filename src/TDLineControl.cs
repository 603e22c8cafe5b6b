/*
 * Draws a horizontal or vertical separator line inside border padding, over a background chosen by
 * style. The reported size depends only on the padding and the line thickness, while the painted
 * length is taken from the display rectangle. Button style paints color ramps along the two long
 * edges and cap lines at the ends, and turns the line off by setting its color to 0. Zero is also
 * the draw-nothing value for the None background and for the line color.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using TDDraw;

namespace TDDrawUser
{

public class TDLineControl : TDDrawControl
{

/// <summary>
/// When true the line runs vertically. Size, painting and ramp building all switch on this flag.
/// </summary>
protected bool MyUseVertical;
protected TDControlStyle MyStyle;

protected uint MyLineColor;
protected uint MyBackColor;
protected uint MyBorderColor;
protected uint MyTopColor;
/// <summary>
/// The middle color sits between the top color and the back color in the top ramp.
/// </summary>
protected uint MyMiddleColor;
protected uint MyBottomColor;
protected uint[] MyTopColorArray;
protected uint[] MyBottomColorArray;

protected Padding MyBorderPadding;

protected int MyLineSize;

public bool Enabled
    { get {return MyEnabled;} set {MyEnabled = value;} }

public bool UseVertical
    { get {return MyUseVertical;} set {MyUseVertical = value;} }

/// <summary>
/// Switching to Button builds the ramps only when either one is missing, using the padding in
/// effect at that moment.
/// </summary>
public TDControlStyle Style
    { get {return MyStyle;} set {MyStyle = value; if (MyStyle == TDControlStyle.Button && (MyTopColorArray == null || MyBottomColorArray == null)) UpdateButtonStyleColor();} }

public uint LineColor
    { get {return MyLineColor;} set {MyLineColor = value;} }
public uint TopColor
    { get {return MyTopColor;} set {MyTopColor = value;} }
public uint MiddleColor
    { get {return MyMiddleColor;} set {MyMiddleColor = value;} }
public uint BottomColor
    { get {return MyBottomColor;} set {MyBottomColor = value;} }
public uint BackColor
    { get {return MyBackColor;} set {MyBackColor = value;} }
public uint BorderColor
    { get {return MyBorderColor;} set {MyBorderColor = value;} }
public Padding BorderPadding
    { get {return MyBorderPadding;} set {MyBorderPadding = value;} }
public int BorderLeft
    { get {return MyBorderPadding.Left;} set {MyBorderPadding.Left = value;} }
public int BorderRight
    { get {return MyBorderPadding.Right;} set {MyBorderPadding.Right = value;} }
public int BorderTop
    { get {return MyBorderPadding.Top;} set {MyBorderPadding.Top = value;} }
public int BorderBottom
    { get {return MyBorderPadding.Bottom;} set {MyBorderPadding.Bottom = value;} }
public int LineSize
    { get {return MyLineSize;} set {MyLineSize = value;} }
/// <summary>
/// For a horizontal line, width is only the side padding and height adds the thickness; a vertical
/// line swaps these roles. With padding (5, 3, 5, 3) and LineSize 1, a horizontal line reports 10 x
/// 7.
/// </summary>
public int Width
    {
    get {
        if (MyUseVertical)
            return MyBorderPadding.Horizontal + MyLineSize;
        return MyBorderPadding.Horizontal;}
    }
public int Height
    {
    get {
        if (MyUseVertical)
            return MyBorderPadding.Vertical;
        return MyBorderPadding.Vertical + MyLineSize;}
    }
public Size Size
    {
    get {
        if (MyUseVertical)
            return new Size(
                MyBorderPadding.Horizontal + MyLineSize, MyBorderPadding.Vertical);
        return new Size(
            MyBorderPadding.Horizontal, MyBorderPadding.Vertical + MyLineSize);}
    }

protected string MyTipText;
protected TDTipItem MyTipItem;
public string TipText
    {
    get {return MyTipText;}
    set {
        MyTipText = value;
        if (value == null || value == String.Empty)
            {MyTipItem = null; return;}
        if (MyTipItem != null) return;
        MyTipItem = new TDTipItem();
        }
    }

public TDLineControl(bool Enabled,
    bool UseVertical, int LineSize, TDControlStyle Style, string TipText)
    {
    MyEnabled = Enabled;
    MyUseVertical = UseVertical;
    MyLineSize = LineSize;
    MyStyle = Style;

    MyLineColor = 0xFFD0D0D0;
    MyBorderColor = 0xFFF0F0F0;
    MyBackColor = 0xFFF8F8F8;

    MyTopColor = 0xFFF0F0F0;
    MyMiddleColor = 0xFFFFFFFF;
    MyBottomColor = 0xFFE0E0E0;

    // Border and Button padding swap axes with orientation, so the larger value, 5, always lies at
    // the line's two ends. The values pass through TDGlobalSetting.ZoomPadding.
    switch (Style)
        {
        case TDControlStyle.None:
            MyBackColor = 0xFFF8F8F8;
            break;
        case TDControlStyle.Border:
            MyBackColor = 0xFFF2F2F2;
            if (UseVertical)
                MyBorderPadding = TDGlobalSetting.ZoomPadding(3, 5, 3, 5);
            else
                MyBorderPadding = TDGlobalSetting.ZoomPadding(5, 3, 5, 3);
            break;
        case TDControlStyle.Button:
            MyBackColor = 0xFFF4F4F4;
            // A zero line color makes OnPaint skip the line, leaving only the ramps and caps in
            // Button style.
            MyLineColor = 0;
            if (UseVertical)
                MyBorderPadding = TDGlobalSetting.ZoomPadding(3, 5, 3, 5);
            else
                MyBorderPadding = TDGlobalSetting.ZoomPadding(5, 3, 5, 3);
            // Called after the padding is set because the ramps are built from it.
            UpdateButtonStyleColor();
            break;
        }
    this.TipText = TipText;
    }
protected void ShowTipText()
    {
    MyTipItem.ScreenPoint = MyDevice.PointToScreen(
        MyDisplayRect.X, MyDisplayRect.Y);
    MyTipItem.ScreenSize = MyDisplayRect.Size;
    MyTipItem.Text = MyTipText;
    TDTipWindow.ShowTip(MyTipItem, 1000);
    }
protected override void OnPaint()
    {
    switch (MyStyle)
        {
        case TDControlStyle.None:
            // A zero back color leaves the background unpainted.
            if (MyBackColor != 0) FillBackground(MyBackColor);
            break;
        case TDControlStyle.Border:
            // Border style fills the whole area with BorderColor, not BackColor.
            FillBackground(MyBorderColor);
            break;
        case TDControlStyle.Button:
            int Width = MyDisplayRect.Width;
            int Height = MyDisplayRect.Height;
            // With LineSize 0 the back fill is skipped, but the ramps and caps are still drawn.
            if (MyLineSize > 0)
                FillBackground(MyBackColor);
            if (MyUseVertical)
                {
                // For a vertical line, the top ramp is drawn as a column at the left edge and the
                // bottom ramp at the right edge, then TopColor caps go across the first and last
                // rows. The horizontal branch mirrors this with rows and columns.
                DrawLineYColorArray(0, 0, Height, MyTopColorArray);
                DrawLineYColorArray(Width - MyBottomColorArray.Length,
                    0, Height, MyBottomColorArray);
                DrawLineX(0, 0, Width, MyTopColor);
                DrawLineX(0, Height - 1, Width, MyTopColor);
                }
            else
                {
                DrawLineXColorArray(0, 0, Width, MyTopColorArray);
                // The bottom ramp starts its own length inside the bottom edge so that it ends on
                // the last row.
                DrawLineXColorArray(0, Height - MyBottomColorArray.Length,
                    Width, MyBottomColorArray);
                DrawLineY(0, 0, Height, MyTopColor);
                DrawLineY(Width - 1, 0, Height, MyTopColor);
                }
            break;
        }
    // Nothing is drawn for zero thickness or a zero line color.
    if (MyLineSize < 1 || MyLineColor == 0) return;
    // Thickness 1 draws a single line, and thicker lines fill a rectangle of that thickness. The
    // length is the display size minus the padding along the line: a 200-wide display with
    // horizontal padding 10 gives a 190-long line starting at x = Left.
    if (MyLineSize == 1)
        {
        if (MyUseVertical)
            DrawLineY(MyBorderPadding.Left, MyBorderPadding.Top,
                MyDisplayRect.Height - MyBorderPadding.Vertical, MyLineColor);
        else
            DrawLineX(MyBorderPadding.Left, MyBorderPadding.Top,
                MyDisplayRect.Width - MyBorderPadding.Horizontal, MyLineColor);
        }
    else
        {
        if (MyUseVertical)
            FillRectangle(MyBorderPadding.Left, MyBorderPadding.Top,
                MyLineSize, MyDisplayRect.Height - MyBorderPadding.Vertical,
                MyLineColor);
        else
            FillRectangle(MyBorderPadding.Left, MyBorderPadding.Top,
                MyDisplayRect.Width - MyBorderPadding.Horizontal, MyLineSize,
                MyLineColor);
        }
    }
protected override void OnMouseMove(bool Activated)
    {
    if (!Activated) return;
    MyDevice.Cursor = Cursors.Default;
    if (MyTipItem != null) ShowTipText();
    }
protected override void OnMouseLeave()
    {
    if (MyTipItem != null) TDTipWindow.HideTip();
    }
/// <summary>
/// The ramps follow orientation: the side padding (Left, Right) for vertical and Top and Bottom for
/// horizontal. The top ramp takes three colors, top, middle and back, with an extra 0.5 argument.
/// The bottom ramp goes from the back color to the bottom color.
/// </summary>
public void UpdateButtonStyleColor()
    {
    if (MyUseVertical)
        {
        MyTopColorArray = CreateSinusColor(MyBorderPadding.Left, 1,
            0.5, GetColorS(MyTopColor), GetColorS(MyMiddleColor),
            GetColorS(MyBackColor));
        MyBottomColorArray = CreateCosinusColor(MyBorderPadding.Right, 1,
            GetColorS(MyBackColor), GetColorS(MyBottomColor));
        }
    else
        {
        MyTopColorArray = CreateSinusColor(MyBorderPadding.Top, 1,
            0.5, GetColorS(MyTopColor), GetColorS(MyMiddleColor),
            GetColorS(MyBackColor));
        MyBottomColorArray = CreateCosinusColor(MyBorderPadding.Bottom, 1,
            GetColorS(MyBackColor), GetColorS(MyBottomColor));
        }
    }
/// <summary>
/// Stores the top, back and bottom colors, then rebuilds the ramps the same way the parameterless
/// overload does. MiddleColor keeps its current value.
/// </summary>
public void UpdateButtonStyleColor(uint TopColor, uint BackColor, uint BottomColor)
    {
    MyTopColor = TopColor;
    MyBackColor = BackColor;
    MyBottomColor = BottomColor;
    if (MyUseVertical)
        {
        MyTopColorArray = CreateSinusColor(MyBorderPadding.Left, 1,
            0.5, GetColorS(MyTopColor), GetColorS(MyMiddleColor),
            GetColorS(MyBackColor));
        MyBottomColorArray = CreateCosinusColor(MyBorderPadding.Right, 1,
            GetColorS(MyBackColor), GetColorS(MyBottomColor));
        }
    else
        {
        MyTopColorArray = CreateSinusColor(MyBorderPadding.Top, 1,
            0.5, GetColorS(MyTopColor), GetColorS(MyMiddleColor),
            GetColorS(MyBackColor));
        MyBottomColorArray = CreateCosinusColor(MyBorderPadding.Bottom, 1,
            GetColorS(MyBackColor), GetColorS(MyBottomColor));
        }
    }
}

}
