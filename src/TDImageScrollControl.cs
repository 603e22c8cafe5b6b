/*
 * Shows one image in a scrollable client area. Along each axis the image is centered where it fits
 * and shifted by the scroll position where it does not. Assigning Image sets the scroll range to
 * the image's width and height. The background is a packed uint whose channels can be read or
 * replaced one at a time through the color helpers. A fixed tip text, when set, is shown on hover.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using TDDraw;
using TDMedia;

namespace TDDrawUser
{
public class TDImageScrollControl : TDScrollControl
{

protected uint MyBackColor;
protected uint MyBorderColor;
protected Padding MyBorderPadding;

protected TDDrawImage MyImage;

protected TDDrawMode MyDrawMode;
public bool Enabled
    { get {return MyEnabled;} set {MyEnabled = value;} }
public TDDrawMode DrawMode
    { get {return MyDrawMode;} set {MyDrawMode = value;} }

public uint BackColor
    { get {return MyBackColor;} set {MyBackColor = value;} }
/// <summary>
/// Each channel property reads or replaces only its own channel of the packed BackColor and leaves
/// the other channels unchanged.
/// </summary>
public byte BackColorAlpha
    {
    get {return GetColorAlpha(MyBackColor);}
    set {MyBackColor = GetColorChangedAlpha(MyBackColor, value);}
    }
public byte BackColorRed
    {
    get {return GetColorRed(MyBackColor);}
    set {MyBackColor = GetColorChangedRed(MyBackColor, value);}
    }
public byte BackColorGreen
    {
    get {return GetColorGreen(MyBackColor);}
    set {MyBackColor = GetColorChangedGreen(MyBackColor, value);}
    }
public byte BackColorBlue
    {
    get {return GetColorBlue(MyBackColor);}
    set {MyBackColor = GetColorChangedBlue(MyBackColor, value);}
    }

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

public TDDrawImage Image
    {
    get {return MyImage;}
    set {
        MyImage = value;
        // A null image resets the scroll range to zero so no range from the previous image
        // remains.
        if (value == null)
            {SetScrollMax(0, 0); return;}
        SetScrollMax(MyImage.Width, MyImage.Height);
        }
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

public TDImageScrollControl()
    {
    MyEnabled = true;
    MyBorderColor = 0xFFF0F0F0;
    MyBackColor = 0xFFF8F8F8;
    }
protected void ShowTipText()
    {
    MyTipItem.ScreenPoint = MyDevice.PointToScreen(
        MyDisplayRect.X, MyDisplayRect.Y);
    MyTipItem.ScreenSize = MyDisplayRect.Size;
    MyTipItem.Text = MyTipText;
    TDTipWindow.ShowTip(MyTipItem, 1000);
    }
/// <summary>
/// Needs no work here, because OnClientPaint recomputes the image position from the current client
/// size on every paint.
/// </summary>
protected override void OnClientResize()
    {
    }
protected override void OnClientPaint()
    {
    FillBackground(MyBackColor);
    if (MyImage == null) return;
    // Per axis, if the image is larger than the client, the negative scroll position shifts it:
    // ScrollPosX 120 gives PosX -120. Otherwise it is centered: a client 600 wide and an image 500
    // wide give PosX 50.
    int PosX = (ClientWidth < MyImage.Width) ?
        -ScrollPosX : (ClientWidth - MyImage.Width)/2;
    int PosY = (ClientHeight < MyImage.Height) ?
        -ScrollPosY : (ClientHeight - MyImage.Height)/2;
    if (MyImage != null)
        {
        switch (MyDrawMode)
            {
            case TDDrawMode.Opaque:
                DrawImage(MyEnabled, MyImage, PosX, PosY);
                break;
            case TDDrawMode.Transparent:
                DrawImageTransparent(MyEnabled, MyImage, PosX, PosY);
                break;
            case TDDrawMode.Alpha:
                DrawImageAlpha(MyEnabled, MyImage, PosX, PosY);
                break;
            }
        }
    }
protected override void OnClientMouseMove(bool Activated)
    {
    if (!Activated) return;
    MyDevice.Cursor = Cursors.Default;
    if (MyTipItem != null) ShowTipText();
    }
protected override void OnClientMouseLeave()
    {
    if (MyTipItem != null) TDTipWindow.HideTip();
    }
/// <summary>
/// The scroll handlers are empty because the new scroll positions are read when the client is next
/// painted.
/// </summary>
protected override void OnScrollChanged(bool AutoScroll)
    {
    }
protected override void OnScrollPosXChanged(bool AutoScroll)
    {
    }
protected override void OnScrollPosYChanged(bool AutoScroll)
    {
    }

/// <summary>
/// These methods do the same single-channel replacement as the BackColor channel setters.
/// </summary>
public void ChangedBackColorAlpha(byte Alpha)
    {MyBackColor = GetColorChangedAlpha(MyBackColor, Alpha);}
public void ChangedBackColorRed(byte Red)
    {MyBackColor = GetColorChangedRed(MyBackColor, Red);}
public void ChangedBackColorGreen(byte Green)
    {MyBackColor = GetColorChangedGreen(MyBackColor, Green);}
public void ChangedBackColorBlue(byte Blue)
    {MyBackColor = GetColorChangedBlue(MyBackColor, Blue);}
/// <summary>
/// Assigns a fixed color value and does not restore whatever value was set before.
/// </summary>
public void ResetBackColor()
    {MyBackColor = 0xFFF2F2F2;}
}

}
