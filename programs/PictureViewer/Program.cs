/*
 * Entry point that runs TDPictureViewerWindow.Run on a single-threaded-apartment main thread.
 */
using System;

namespace PictureViewer
{
    static class Program
    {
        [STAThread]
        static void Main()
        {
            TDDrawUser.TDPictureViewerWindow.Run();
        }
    }
}
