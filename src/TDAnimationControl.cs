/*
 * Plays a horizontal image strip as a looping animation. A Windows Forms timer advances the frame
 * index and redraws, and each paint centers the current frame inside the display area. Run and
 * Stop start and halt the timer while clamping the frame index, and the index setter wraps
 * too-large values to zero. Hovering shows a tip taken from TipText when it is non-empty,
 * otherwise from the current frame's entry in the per-frame tip array. A tip item exists only
 * while one of the two sources is set.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using TDDraw;

namespace TDDrawUser
{
public class TDAnimationControl : TDDrawControl
{

protected uint MyBackColor;

protected int MyWidth;
protected int MyHeight;

protected TDDrawMode MyDrawMode;

protected TDDrawImage MyImageStrip;
protected Size MyImageSize;
protected int MyImageCount;
protected int MyImageIndex;

protected Timer MyTimer;

public bool Enabled
    { get {return MyEnabled;} set {MyEnabled = value;} }
public TDDrawMode DrawMode
    { get {return MyDrawMode;} set {MyDrawMode = value;} }

public uint BackColor
    { get {return MyBackColor;} set {MyBackColor = value;} }

public int Width
    { get {return MyWidth;} set {MyWidth = value;} }
public int Height
    { get {return MyHeight;} set {MyHeight = value;} }
public Size Size
    { get {return new Size(MyWidth, MyHeight);} }

protected string MyTipText;
protected TDTipItem MyTipItem;
public string TipText
    {
    get {return MyTipText;}
    set {
        MyTipText = value;
        // The tip item is dropped only when neither the fixed text nor the per-frame array is
        // available, so clearing TipText keeps tips working while an array is set.
        if ((value == null || value == String.Empty) && MyImageTipTextArray == null)
            {MyTipItem = null; return;}
        if (MyTipItem != null) return;
        MyTipItem = new TDTipItem();
        }
    }
/// <summary>
/// Per-frame tips indexed by the current frame; used only when TipText is null or empty.
/// </summary>
protected string[] MyImageTipTextArray;
public string[] ImageTipTextArray
    {
    get {return MyImageTipTextArray;}
    set {
        MyImageTipTextArray = value;
        if (value == null && (MyTipText == null || MyTipText == String.Empty))
            {MyTipItem = null; return;}
        if (MyTipItem != null) return;
        MyTipItem = new TDTipItem();
        }
    }

public TDDrawImage ImageStrip
    { get {return MyImageStrip;} set {MyImageStrip = value;} }
public Size ImageSize
    { get {return MyImageSize;} set {MyImageSize = value;} }
/// <summary>
/// Values at or past ImageCount wrap to 0. Negative values are kept as they are, and OnPaint then
/// draws only the background.
/// </summary>
public int ImageIndex
    {
    get {return MyImageIndex;}
    set {
        if (value >= MyImageCount) value = 0;
        MyImageIndex = value;
        }
    }
public int ImageCount
    { get {return MyImageCount;} set {MyImageCount = value;} }

public int Interval
    {
    get {return MyTimer.Interval;}
    set {MyTimer.Interval = value;}
    }

public TDAnimationControl()
    {
    MyEnabled = true;
    MyBackColor = 0xFFFFFFFF;
    MyTimer = new Timer();
    MyTimer.Interval = 100;
    MyTimer.Tick += new EventHandler(Timer_Tick);
    }
/// <summary>
/// Each tick advances one frame and wraps at ImageCount, so with 4 frames the index runs 0, 1, 2,
/// 3, 0.
/// </summary>
private void Timer_Tick(object sender, EventArgs e)
    {
    MyImageIndex++;
    if (MyImageIndex >= MyImageCount) MyImageIndex = 0;
    DrawControl();
    }
protected void ShowTipText()
    {
    string TipText = null;
    // The fixed TipText wins over per-frame text. The array index is range-checked, so a frame
    // past the end of the array shows no tip.
    if (MyTipText != null && MyTipText != String.Empty) TipText = MyTipText;
    else if (MyImageIndex >= 0 && MyImageIndex < MyImageTipTextArray.Length)
        TipText = MyImageTipTextArray[MyImageIndex];
    if (TipText == null || TipText == String.Empty) return;
    MyTipItem.ScreenPoint = MyDevice.PointToScreen(
        MyDisplayRect.X, MyDisplayRect.Y);
    MyTipItem.ScreenSize = MyDisplayRect.Size;
    MyTipItem.Text = TipText;
    TDTipWindow.ShowTip(MyTipItem, 1000);
    }
protected override void OnResize()
    {
    MyWidth = MyDisplayRect.Width;
    MyHeight = MyDisplayRect.Height;
    }
protected override void OnPaint()
    {
    FillBackground(MyBackColor);
    if (MyImageStrip == null) return;
    if (MyImageIndex < 0) return;
    // Centers the frame, so a 100-wide control with 16-wide frames gives PosX = 42.
    int PosX = (MyWidth - MyImageSize.Width)/2;
    int PosY = (MyHeight - MyImageSize.Height)/2;
    switch (MyDrawMode)
        {
        case TDDrawMode.Opaque:
            // Frames sit side by side in the strip, so the source X is frame width times index:
            // frame 3 of 16-wide frames starts at x = 48.
            DrawImage(MyEnabled, PosX, PosY,
                MyImageSize.Width, MyImageSize.Height, MyImageStrip,
                MyImageSize.Width * MyImageIndex, 0);
            break;
        case TDDrawMode.Transparent:
            DrawImageTransparent(MyEnabled, PosX, PosY,
                MyImageSize.Width, MyImageSize.Height, MyImageStrip,
                MyImageSize.Width * MyImageIndex, 0);
            break;
        case TDDrawMode.Alpha:
            DrawImageAlpha(MyEnabled, PosX, PosY,
                MyImageSize.Width, MyImageSize.Height, MyImageStrip,
                MyImageSize.Width * MyImageIndex, 0);
            break;
        }
    }
protected override void OnMouseMove(bool Activated)
    {
    if (!Activated) return;
    if (MyTipItem != null) ShowTipText();
    MyDevice.Cursor = Cursors.Default;
    }
protected override void OnMouseLeave()
    {
    if (MyTipItem != null) TDTipWindow.HideTip();
    }
public void Run(int Index)
    {
    // Out-of-range start indexes, negatives included, restart from frame 0 before the timer is
    // enabled.
    if (Index >= MyImageCount) Index = 0;
    if (Index < 0) Index = 0;
    MyImageIndex = Index;
    MyTimer.Enabled = true;
    }
public void Stop(int Index)
    {
    MyTimer.Enabled = false;
    // A too-large index is clamped to the last frame, so with 8 frames Stop(10) shows frame 7. A
    // negative result leaves the current frame unchanged, but the timer is already off.
    if (Index >= MyImageCount) Index = MyImageCount - 1;
    if (Index < 0) return;
    MyImageIndex = Index;
    }
}

}
