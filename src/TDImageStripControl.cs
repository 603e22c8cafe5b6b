/*
 * Draws one frame of a horizontal image strip, centered, over a background chosen by style: a
 * plain fill, a fill with a border, or a button look with color ramps along the top and bottom
 * edges. The constructor sets the padding for the style and derives the control's natural size
 * from the padding plus the frame size. The frame rectangle is recentered on every resize. The
 * button ramps are built by UpdateButtonStyleColor and reused by every paint. Hovering shows the
 * fixed tip text when one is set.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using TDDraw;

namespace TDDrawUser
{

public class TDImageStripControl : TDDrawControl
{

protected uint MyBackColor;
protected uint MyBorderColor;
/// <summary>
/// The top and bottom colors only feed the button ramps, so changing them shows no effect until
/// UpdateButtonStyleColor rebuilds the arrays.
/// </summary>
protected uint MyTopColor;
protected uint MyBottomColor;
/// <summary>
/// These ramp arrays are painted as rows at the top and bottom of a Button-style control, and
/// OnPaint reads both in that style.
/// </summary>
protected uint[] MyTopColorArray;
protected uint[] MyBottomColorArray;

protected Padding MyBorderPadding;

protected int MyWidth;
protected int MyHeight;

protected TDDrawImage MyImageStrip;
/// <summary>
/// The size comes from ImageStripSize, while X and Y hold the centering offset within the control.
/// </summary>
protected Rectangle MyImageStripRect;
protected int MyImageStripIndex;

protected TDControlStyle MyStyle;

protected TDDrawMode MyDrawMode;
public bool Enabled
    { get {return MyEnabled;} set {MyEnabled = value;} }
public TDDrawMode DrawMode
    { get {return MyDrawMode;} set {MyDrawMode = value;} }
public TDControlStyle Style
    { get {return MyStyle;} set {MyStyle = value; if (MyStyle == TDControlStyle.Button && (MyTopColorArray == null || MyBottomColorArray == null)) UpdateButtonStyleColor();} }

public uint BackColor
    { get {return MyBackColor;} set {MyBackColor = value;} }
public uint TopColor
    { get {return MyTopColor;} set {MyTopColor = value;} }
public uint BottomColor
    { get {return MyBottomColor;} set {MyBottomColor = value;} }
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
/// <summary>
/// Width and Height hold the constructor's natural size until OnResize replaces them with the
/// display size.
/// </summary>
public int Width
    { get {return MyWidth;} }
public int Height
    { get {return MyHeight;} }
public Size Size
    { get {return new Size(MyWidth, MyHeight);} }

public TDDrawImage ImageStrip
    { get {return MyImageStrip;} set {MyImageStrip = value;} }
public Size ImageStripSize
    {
    get {return MyImageStripRect.Size;}
    set {
        MyImageStripRect.Size = value;
        // Without a device the position is not updated here and is left to OnResize. Otherwise the
        // new size is centered at once against the current width and height.
        if (MyDevice == null) return;
        MyImageStripRect.X = (MyWidth - MyImageStripRect.Width)/2;
        MyImageStripRect.Y = (MyHeight - MyImageStripRect.Height)/2;
        }
    }
public int ImageStripIndex
    { get {return MyImageStripIndex;} set {MyImageStripIndex = value;} }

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

public TDImageStripControl(bool Enabled,
    TDDrawMode DrawMode, TDControlStyle Style,
    TDDrawImage ImageStrip, Size ImageStripSize, string TipText)
    {
    MyEnabled = Enabled;
    MyDrawMode = DrawMode;
    MyStyle = Style;

    MyBorderColor = 0xFFF0F0F0;
    MyTopColor = 0xFFFAFAFA;
    MyBottomColor = 0xFFF2F2F2;

    MyImageStrip = ImageStrip;
    MyImageStripRect.Size = ImageStripSize;
    // Padding must be set before UpdateButtonStyleColor, because the ramps are built from
    // BorderPadding.Top and Bottom. In Button style, the border color copies the bottom color
    // assigned just above.
    switch (Style)
        {
        case TDControlStyle.None:
            MyBackColor = 0xFFF8F8F8;
            break;
        case TDControlStyle.Border:
            MyBackColor = 0xFFF2F2F2;
            MyBorderPadding = new Padding(5, 3, 5, 3);
            break;
        case TDControlStyle.Button:
            MyBackColor = 0xFFF6F6F6;
            MyBorderColor = MyBottomColor;
            MyBorderPadding = new Padding(1, 10, 1, 10);
            UpdateButtonStyleColor();
            break;
        }
    // The natural size is padding plus frame. A 16x16 frame with Border padding (5, 3, 5, 3) gives
    // 26x22, and with Button padding (1, 10, 1, 10) gives 18x36.
    MyWidth = MyBorderPadding.Horizontal + ImageStripSize.Width;
    MyHeight = MyBorderPadding.Vertical + ImageStripSize.Height;
    // Goes through the TipText setter so the tip item is created only for non-empty text.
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

protected override void OnResize()
    {
    MyWidth = MyDisplayRect.Width;
    MyHeight = MyDisplayRect.Height;
    // Centering example: a display 26 wide with a 16-wide frame gives X = 5.
    MyImageStripRect.X = (MyWidth - MyImageStripRect.Width)/2;
    MyImageStripRect.Y = (MyHeight - MyImageStripRect.Height)/2;
    }
protected override void OnPaint()
    {
    switch (MyStyle)
        {
        case TDControlStyle.None:
            FillBackground(MyBackColor);
            break;
        case TDControlStyle.Border:
            FillBackground(MyBackColor);
            DrawBorder(MyBorderPadding.Left, MyBorderPadding.Right,
                MyBorderPadding.Top, MyBorderPadding.Bottom, MyBorderColor);
            break;
        case TDControlStyle.Button:
            FillBackground(MyBackColor);
            DrawLineXColorArray(0, 0, MyWidth, MyTopColorArray);
            // The bottom ramp starts its own length above the bottom edge so that it ends on the
            // last row.
            DrawLineXColorArray(0, MyHeight - MyBottomColorArray.Length,
                MyWidth, MyBottomColorArray);
            // Top and bottom border sizes are passed as 0 so only the side borders are drawn,
            // leaving the ramps visible at top and bottom.
            DrawBorder(MyBorderPadding.Left, MyBorderPadding.Right,
                0, 0, MyBorderColor);
            break;
        }
    if (MyImageStrip == null) return;
    // A negative index draws no frame. The source X is index times frame width, so index 2 with
    // 16-wide frames reads from x = 32.
    if (MyImageStripIndex < 0) return;
    switch (MyDrawMode)
        {
        case TDDrawMode.Opaque:
            DrawImage(MyEnabled, MyImageStripRect.X, MyImageStripRect.Y,
                MyImageStripRect.Width, MyImageStripRect.Height, MyImageStrip,
                MyImageStripIndex * MyImageStripRect.Width, 0);
            break;
        case TDDrawMode.Transparent:
            DrawImageTransparent(MyEnabled, MyImageStripRect.X, MyImageStripRect.Y,
                MyImageStripRect.Width, MyImageStripRect.Height, MyImageStrip,
                MyImageStripIndex * MyImageStripRect.Width, 0);
            break;
        case TDDrawMode.Alpha:
            DrawImageAlpha(MyEnabled, MyImageStripRect.X, MyImageStripRect.Y,
                MyImageStripRect.Width, MyImageStripRect.Height, MyImageStrip,
                MyImageStripIndex * MyImageStripRect.Width, 0);
            break;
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
public void UpdateButtonStyleColor()
    {
    // The top ramp runs from TopColor to BackColor and the bottom ramp from BackColor to
    // BottomColor, each color converted by GetColorS. Padding Top and Bottom are passed as the
    // first argument.
    MyTopColorArray = CreateSinusColor(MyBorderPadding.Top, 1,
        GetColorS(MyTopColor), GetColorS(MyBackColor));
    MyBottomColorArray = CreateCosinusColor(MyBorderPadding.Bottom, 1,
        GetColorS(MyBackColor), GetColorS(MyBottomColor));
    }
/// <summary>
/// Stores the three colors and then rebuilds both ramps from them. BorderColor is left as it was.
/// </summary>
public void UpdateButtonStyleColor(uint TopColor, uint BackColor, uint BottomColor)
    {
    MyTopColor = TopColor;
    MyBackColor = BackColor;
    MyBottomColor = BottomColor;
    MyTopColorArray = CreateSinusColor(MyBorderPadding.Top, 1,
        GetColorS(MyTopColor), GetColorS(MyBackColor));
    MyBottomColorArray = CreateCosinusColor(MyBorderPadding.Bottom, 1,
        GetColorS(MyBackColor), GetColorS(MyBottomColor));
    }
}

}
