/*
 * Entry point that runs TDHelpReaderWindow.Run on a single-threaded-apartment main thread.
 */
using System;

namespace HelpReader
{
    static class Program
    {
        [STAThread]
        static void Main()
        {
            TDDrawUser.TDHelpReaderWindow.Run();
        }
    }
}
