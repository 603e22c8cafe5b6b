// Stand-in for the author's TDDraw library (owner-drawn UI framework): TDDrawMessage, the messages a
// control takes through TDDrawControl.Message. Callers use several names for one message; those
// names share one value.
namespace TDDraw
{
    public enum TDDrawMessage
    {
        // Value: the TDDrawDevice (null detaches). Passed on to the children, then OnDevice.
        SetDevice = 1, MessageInitDevice = 1, WM_INITIALIZE = 1, InitScreen = 1, DeviceInitialize = 1,
        Create = 1, Creat = 1, WM_Create = 1, IgnoreDraw = 1, RemoveDevice = 1,

        // Value: the display Rectangle (device coordinates), wholly visible. Then OnResize.
        Resize = 2, WM_ReSize = 2, SetDrawRect = 2, InitDisplay = 2, WM_SETBOUNDS = 2, SetBound = 2,
        BoundsChanged = 2, ChangeDisplayRect = 2,

        // Value: a TDClipRectangle (display rectangle and its visible part). Then OnResize.
        Clipsize = 3, WM_ClipSize = 3, ChangeClipRect = 3, SetDrawClip = 3, DisplaySet = 3,

        // Paints the control and its children into the device's back buffer.
        WM_Paint = 4, PaintUpdate = 4,

        // The window watches the clipboard: the control and its children get OnClipboardChanged.
        WM_CBS_Create = 5,

        // Value: MouseEventArgs in device coordinates.
        MouseMove = 6,
        MouseDown = 7,
        MouseLeftDown = 8,

        // No value.
        MouseLeave = 9,
        OnMouseUp = 10
    }
}
