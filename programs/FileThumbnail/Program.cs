/*
 * Entry point that runs TDFileThumbnailWindow.Run on a single-threaded-apartment main thread.
 */
using System;

namespace FileThumbnail
{
    static class Program
    {
        [STAThread]
        static void Main()
        {
            TDDrawUser.TDFileThumbnailWindow.Run();
        }
    }
}
