using System;
using System.Drawing;
using System.Windows.Forms;
using TDDraw;
using TDDrawUser;
using Xunit;

namespace TDDrawUser.Tests
{
    public class PictureViewerTests
    {
        // Tool IDs of TDPictureViewerWindow
        private const int ZoomPos = 0, ZoomNeg = 1, RotationLeft = 2, RotationRight = 3, Quality = 4;
        private const uint Red = 0xFFFF0000, Blue = 0xFF0000FF;

        // 120 x 80, left half red, right half blue
        private static TDDrawImage MakeImage()
        {
            Bitmap Bitmap = new Bitmap(120, 80);
            using (Graphics Graphics = Graphics.FromImage(Bitmap))
            {
                Graphics.Clear(Color.Blue);
                Graphics.FillRectangle(Brushes.Red, 0, 0, 60, 80);
            }
            return new TDDrawImage(Bitmap);
        }

        private static TDPictureViewerControl Viewer(Form Window)
        {
            return (TDPictureViewerControl)UiDriver.Frame(Window).MainControl;
        }

        // Window point where image pixel (X, Y) is shown
        private static Point ToWindow(Form Window, int X, int Y)
        {
            TDPictureViewerControl Control = Viewer(Window);
            Rectangle Display = UiDriver.Get<Rectangle>(Control, "MyDisplayRect");
            Rectangle Image = UiDriver.Get<Rectangle>(Control, "MyImageRect");
            TDMainScroll Scroll = UiDriver.Get<TDMainScroll>(Control, "MyScroll");
            return new Point(Display.X + Image.X - Scroll.PosX + X * Image.Width / Control.Image.Width,
                Display.Y + Image.Y - Scroll.PosY + Y * Image.Height / Control.Image.Height);
        }

        // Image pixel shown at window point (X, Y)
        private static Point ToImage(Form Window, int X, int Y)
        {
            Point Origin = ToWindow(Window, 0, 0);
            int Zoom = Viewer(Window).ZoomSize;
            return new Point((X - Origin.X) / Zoom, (Y - Origin.Y) / Zoom);
        }

        private static uint Shown(Form Window, int X, int Y)
        {
            UiDriver.WaitFor(() => UiDriver.Get<TDDrawImage>(Viewer(Window), "MyBackImage") != null, 5);
            Point Point = ToWindow(Window, X, Y);
            return UiDriver.Pixel(Window, Point.X, Point.Y);
        }

        // The picture viewer dialog shows the picture; its tools zoom, rotate and switch quality,
        // the wheel zooms around the cursor and a drag pans.
        [Fact]
        public void ToolsWheelAndDragChangeThePicture()
        {
            UiDriver.RunSta(() => UiDriver.RunModal(() => TDPictureViewerWindow.ShowDialog(true, true, MakeImage()), Window =>
            {
                ((TDWindowUser)Window).Device.ResizeWindow(Window.Left, Window.Top, 420, 340);
                TDPictureViewerControl Control = Viewer(Window);
                Assert.Equal(Red, Shown(Window, 10, 40));
                Assert.Equal(Blue, Shown(Window, 110, 40));
                Point Left = ToWindow(Window, 0, 40);
                uint Outside = UiDriver.Pixel(Window, Left.X - 20, Left.Y);

                UiDriver.ClickTool(Window, ZoomPos);
                Assert.Equal(2, Control.ZoomSize);
                UiDriver.Pump(100);
                Assert.NotEqual(Outside, UiDriver.Pixel(Window, Left.X - 20, Left.Y));
                UiDriver.ClickTool(Window, ZoomNeg);
                Assert.Equal(1, Control.ZoomSize);

                // Clockwise the red left half becomes the top half
                UiDriver.ClickTool(Window, RotationRight);
                Assert.Equal(new Size(80, 120), Control.Image.Size);
                Assert.Equal(Red, Shown(Window, 40, 10));
                Assert.Equal(Blue, Shown(Window, 40, 110));
                UiDriver.ClickTool(Window, RotationLeft);
                Assert.Equal(Red, Shown(Window, 10, 40));

                UiDriver.ClickTool(Window, Quality);
                Assert.False(Control.UseQuality);

                // A notch towards the user doubles the zoom; once the picture is larger than the
                // view, the pixel under the cursor stays there
                Point Cursor = ToWindow(Window, 50, 30);
                UiDriver.Wheel(Window, Cursor.X, Cursor.Y, -120);
                Point Under = ToImage(Window, Cursor.X, Cursor.Y);
                UiDriver.Wheel(Window, Cursor.X, Cursor.Y, -120);
                Assert.Equal(4, Control.ZoomSize);
                Assert.Equal(Under, ToImage(Window, Cursor.X, Cursor.Y));

                // The picture follows the mouse
                UiDriver.Drag(Window, Cursor.X, Cursor.Y, Cursor.X - 40, Cursor.Y - 20);
                Assert.Equal(Under, ToImage(Window, Cursor.X - 40, Cursor.Y - 20));

                // Dragged far past the top left corner, the picture is shown from that corner
                UiDriver.MouseDown(Window, Cursor.X, Cursor.Y);
                UiDriver.MouseMove(Window, Cursor.X + 600, Cursor.Y + 600, MouseButtons.Left);
                Point Corner = ToWindow(Window, 58, 2);
                Assert.Equal(Red, UiDriver.Pixel(Window, Corner.X, Corner.Y));
                UiDriver.MouseUp(Window, Cursor.X + 600, Cursor.Y + 600);
            }));
        }

        // The frame's close button saves the window size, and the next window opens with it.
        [Fact]
        public void CloseSavesWindowSizeForNextStart()
        {
            UiDriver.RunSta(() =>
            {
                bool Result = true;
                UiDriver.RunModal(() => Result = TDPictureViewerWindow.ShowDialog(true, true, MakeImage()), Window =>
                {
                    ((TDWindowUser)Window).Device.ResizeWindow(Window.Left, Window.Top, 410, 330);
                    Assert.True(UiDriver.ClickClose(Window));
                });
                Assert.False(Result);
                TDPictureViewerWindow Next = new TDPictureViewerWindow(true);
                Assert.Equal(new Size(410, 330), Next.WindowUser.Size);
                Next.WindowUser.Dispose();
            });
        }

        // Zoom stays within 1 and the limit (20 for a picture smaller than the view).
        [Fact]
        public void ZoomToolsStopAtTheLimits()
        {
            UiDriver.RunSta(() => UiDriver.RunModal(() => TDPictureViewerWindow.ShowDialog(true, true, MakeImage()), Window =>
            {
                ((TDWindowUser)Window).Device.ResizeWindow(Window.Left, Window.Top, 420, 340);
                UiDriver.ClickTool(Window, ZoomNeg);
                Assert.Equal(1, Viewer(Window).ZoomSize);
                for (int i = 0; i < 6; i++)
                {
                    UiDriver.ClickTool(Window, ZoomPos);
                }
                Assert.Equal(20, Viewer(Window).ZoomSize);
            }));
        }
    }
}
