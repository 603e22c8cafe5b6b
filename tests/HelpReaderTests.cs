/*
 * Exercises the help reader window by driving its real UI. Folder builds the example document
 * once, writes a link script and starts a small loopback HTTP server that returns the download
 * picture. Each test opens the reader, either as a dialog through ShowExample or through the
 * command line path in Start, and waits until the document has loaded. It then clicks at window
 * positions recomputed from the controls' private layout fields, which UiDriver reads by name. The
 * static fields are shared by every test: MyLock makes only one caller build the folder and
 * server, and the server thread counts its answers in MyRequests.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using TDDrawUser;
using Xunit;

namespace TDDrawUser.Tests
{
    public class HelpReaderTests
    {
        // Tool IDs of TDHelpReaderWindow
        private const int Open = 0, Language = 1, Shield = 2, JumpBack = 3;

        /// <summary>
        /// Guards the one-time build in Folder, so parallel callers do not delete, rebuild or start
        /// a second listener.
        /// </summary>
        private static readonly object MyLock = new object();
        /// <summary>
        /// Null until Folder has finished; from then on every call returns this path without
        /// rebuilding anything.
        /// </summary>
        private static string MyFolder;
        /// <summary>
        /// Bound to the loopback address with port 0, so the system picks a free port; Serve keeps
        /// accepting on it for the life of the process.
        /// </summary>
        private static TcpListener MyServer;
        /// <summary>
        /// Written by the server thread with Interlocked and read by the download test before and
        /// after it navigates, to show that no second fetch happened.
        /// </summary>
        private static int MyRequests;

        /// <summary>
        /// The README example, built once by examples/MakeHelp into HelpReaderTests/ beside the tests;
        /// its download picture is served by a server on 127.0.0.1 and its link runs Link.sh, which
        /// leaves the file Followed.
        /// </summary>
        private static string Folder()
        {
            // The whole build sits inside the lock, so a second caller waits until the server runs
            // and Link.sh exists rather than seeing a half-made folder.
            lock (MyLock)
            {
                if (MyFolder != null) return MyFolder;
                string Folder = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "HelpReaderTests");
                // Removing leftovers from an earlier run keeps old Followed, Writer or Damaged
                // files from affecting this one.
                if (Directory.Exists(Folder)) Directory.Delete(Folder, true);
                Directory.CreateDirectory(Folder);
                MyServer = new TcpListener(IPAddress.Loopback, 0);
                MyServer.Start();
                // The port is known only after Start, which is why LocalEndpoint is read after the
                // listener starts and before MakeHelp runs.
                string Url = "http://127.0.0.1:" + ((IPEndPoint)MyServer.LocalEndpoint).Port + "/Download.png";
                // MakeHelp needs the URL with the real port because it builds that URL into the
                // example; a non-zero exit code fails the first test that needs the folder.
                Assert.Equal(0, MakeHelp.Program.Main(new[] { Path.Combine(Folder, "Example.tdhr"), "Url=" + Url, "Link=.../Link.sh" }));
                // The server sends back the Download.png that MakeHelp wrote, whatever path the
                // request names.
                byte[] Picture = File.ReadAllBytes(Path.Combine(Folder, "Download.png"));
                // A background thread does not keep the test process alive once the tests end.
                new Thread(() => Serve(Picture)) { IsBackground = true }.Start();
                // The script creates Followed beside itself by taking the folder from $0, so it
                // works whatever the working directory is.
                File.WriteAllText(Path.Combine(Folder, "Link.sh"), "#!/bin/sh\ntouch \"$(dirname \"$0\")/Followed\"\n");
                // Waiting for chmod makes the script executable before any link test can click it;
                // this needs a chmod program on the host.
                Process.Start("chmod", "+x \"" + Path.Combine(Folder, "Link.sh") + "\"").WaitForExit();
                return MyFolder = Folder;
            }
        }

        // A document's path as TDHelpReaderWindow.ShowDialog takes it: relative to the program's folder
        // (here the test host's)
        private static string FromProgram(string FilePath)
        {
            // The trailing slash makes MakeRelativeUri treat StartupPath as a folder. For example,
            // /a/bin with /a/bin/HelpReaderTests/Example.tdhr gives HelpReaderTests/Example.tdhr,
            // and unescaping turns %20 back into spaces.
            return Uri.UnescapeDataString(new Uri(Application.StartupPath + "/").MakeRelativeUri(new Uri(FilePath)).ToString());
        }

        // Answers every request with the picture and counts them
        private static void Serve(byte[] Picture)
        {
            // Handles one connection at a time, with no way out of the loop; the thread ends only
            // with the process.
            while (true)
            {
                // A failed or dropped connection is swallowed, so the loop goes on to accept the
                // next client.
                try
                {
                    using (TcpClient Client = MyServer.AcceptTcpClient())
                    using (NetworkStream Stream = Client.GetStream())
                    {
                        // Only the header lines are read; the request line and path are thrown
                        // away, so every request gets the same picture.
                        StreamReader Reader = new StreamReader(Stream, Encoding.ASCII);
                        // Stops at the blank line that ends the headers; ReadLine gives null when
                        // the client closes early, which also ends the loop.
                        while (!string.IsNullOrEmpty(Reader.ReadLine())) { }
                        // The count goes up once the headers are read and before the answer is
                        // written, so an answer that fails while writing still counts.
                        Interlocked.Increment(ref MyRequests);
                        // Content-Length lets the client read exactly the picture, and Connection:
                        // close matches the socket being closed when the using blocks end.
                        byte[] Head = Encoding.ASCII.GetBytes("HTTP/1.1 200 OK\r\nContent-Type: image/png\r\nContent-Length: " + Picture.Length + "\r\nConnection: close\r\n\r\n");
                        Stream.Write(Head, 0, Head.Length);
                        Stream.Write(Picture, 0, Picture.Length);
                    }
                }
                catch (Exception) { }
            }
        }

        private static TDHelpReaderPageControl Page(Form Window)
        {
            // The cast fails if the frame's main control is some other control.
            return (TDHelpReaderPageControl)UiDriver.Frame(Window).MainControl;
        }

        private static TDHelpMain Document(Form Window)
        {
            // Null until the page control has a loaded document, which is what ShowExample waits
            // for.
            return UiDriver.Get<TDHelpMain>(Page(Window), "MyMainItem");
        }

        private static TDHelpPage ShownPage(Form Window)
        {
            return UiDriver.Get<TDHelpPage>(Page(Window), "MyPage");
        }

        // Window rectangle of a page item of the page shown, found as the page control lays it out
        private static Rectangle ItemRect(Form Window, TDHelpPageItem Item)
        {
            // Redoes the page control's layout from its private fields: lines are stacked from the
            // top padding and items run left to right, each step scaled by the zoom and moved back
            // by the scroll position.
            TDHelpReaderPageControl Control = Page(Window);
            Rectangle Display = UiDriver.Get<Rectangle>(Control, "MyDisplayRect");
            Padding Padding = UiDriver.Get<Padding>(Control, "MyPagePadding");
            TDMainScroll Scroll = UiDriver.Get<TDMainScroll>(Control, "MyScroll");
            double Zoom = UiDriver.Get<double>(Control, "MyZoomFactor");
            // A scrolled page starts above the display, so Y can be negative for lines scrolled
            // out of view.
            int Y = Padding.Top - Scroll.PosY;
            foreach (TDHelpPageLine Line in ShownPage(Window).ItemList)
            {
                int X = Padding.Left - Scroll.PosX;
                foreach (TDHelpPageItem Other in Line.ItemList)
                {
                    if (Other == Item)
                    {
                        // The item's own rectangle is relative to the display, hence the offset by
                        // the display's location.
                        Rectangle Rect = Item.GetItemRectangle(Zoom, X, Y, Line.Height);
                        Rect.Offset(Display.Location);
                        return Rect;
                    }
                    // Each width is scaled and truncated on its own. At zoom 1.5, widths 10 and 7
                    // advance X by 15 and then by 10 (10.5 truncated).
                    X += (int)(Other.Width * Zoom);
                }
                Y += (int)(Line.Height * Zoom);
            }
            // Reached when the item is on another page, for example after a jump has changed the
            // page shown.
            throw new ArgumentException("item not on the page shown");
        }

        private static void ClickItem(Form Window, TDHelpPageItem Item)
        {
            Rectangle Rect = ItemRect(Window, Item);
            // Clicks the rectangle's centre; (100,40,30,20) gives the point (115,50).
            UiDriver.Click(Window, Rect.X + Rect.Width / 2, Rect.Y + Rect.Height / 2);
        }

        private static TDHelpPageItem Item(Form Window, string ID)
        {
            // An unknown ID throws KeyNotFoundException from the dictionary.
            return Document(Window).PageItemDictionary[ID];
        }

        // Clicks a contents entry (its text, or its open symbol) where the contents control draws it
        private static void ClickEntry(Form Window, TDHelpDirectoryItem Entry, bool Symbol = false)
        {
            // The contents tree is the frame's SpliterControl.
            TDHelpReaderDirectoryControl Control = (TDHelpReaderDirectoryControl)UiDriver.Frame(Window).SpliterControl;
            Rectangle Display = UiDriver.Get<Rectangle>(Control, "MyDisplayRect");
            Padding Padding = UiDriver.Get<Padding>(Control, "MyBorderPadding");
            TDSpliterScroll Scroll = UiDriver.Get<TDSpliterScroll>(Control, "MyScroll");
            double Zoom = UiDriver.Get<double>(Control, "MyZoomFactor");
            // Starts at the top border minus the scroll; FindEntry adds the heights of all rows
            // drawn above Entry.
            int Y = Padding.Top - Scroll.PosY;
            if (!FindEntry(Document(Window).DirectoryList, null, Entry, ref Y)) throw new ArgumentException("entry not shown");
            // X is already a window coordinate, while Y stays relative to the display until
            // Display.Y is added in the click.
            int X = Display.X + Padding.Left - Scroll.PosX;
            // The symbol is hit at half its item width and half its image height; the text is hit
            // 5 pixels past the scaled left padding, halfway down the entry's row.
            if (Symbol) UiDriver.Click(Window, X + Entry.ExpandedItem.ItemWidth / 2, Display.Y + Y + Entry.ExpandedItem.ImageSize.Height / 2);
            else UiDriver.Click(Window, X + (int)(Entry.BorderPadding.Left * Zoom) + 5, Display.Y + Y + Entry.DisplayHeight / 2);
        }

        private static bool FindEntry(List<TDHelpDirectoryItem> List, TDHelpDirectoryItem Parent, TDHelpDirectoryItem Entry, ref int Y)
        {
            // A parent that is opening shows its children in proportion to ExpandedIndex. With 4
            // children and ItemCount 8, ExpandedIndex 3 shows 4*4/8 = 2 children, and ItemCount -
            // 1 shows all 4; the top level always shows its whole list.
            int Count = Parent == null ? List.Count : (Parent.ExpandedIndex + 1) * List.Count / Parent.ExpandedItem.ItemCount;
            for (int C = 0; C < Count; C++)
            {
                if (List[C] == Entry) return true;
                // Every row passed adds its height, so Y ends at the top of Entry's row.
                Y += List[C].DisplayHeight;
                // ExpandedIndex 0 counts as closed and its children are skipped. When a subtree
                // search fails, Y keeps the heights of the child rows passed, which puts the next
                // sibling below them.
                if (List[C].ExpandedIndex > 0 && FindEntry(List[C].ItemList, List[C], Entry, ref Y)) return true;
            }
            return false;
        }

        // Where red (R) or blue (B) pixels of an animation are in Rect of the back buffer: their mean
        private static Point Square(Form Window, Rectangle Rect, bool Red)
        {
            Bitmap Buffer = UiDriver.BackBuffer(Window);
            long X = 0, Y = 0, Count = 0;
            for (int PosY = Rect.Top; PosY < Rect.Bottom; PosY++)
            {
                for (int PosX = Rect.Left; PosX < Rect.Right; PosX++)
                {
                    Color Pixel = Buffer.GetPixel(PosX, PosY);
                    // A pixel counts when one channel beats the other by more than 120:
                    // (200,30,40) counts as red, while white or grey differ by 0 and are left out.
                    if ((Red ? Pixel.R - Pixel.B : Pixel.B - Pixel.R) > 120) { X += PosX; Y += PosY; Count++; }
                }
            }
            // Integer mean, so pixels at x 10 and 13 give 11; Point.Empty means no coloured pixel
            // was found in Rect.
            return Count == 0 ? Point.Empty : new Point((int)(X / Count), (int)(Y / Count));
        }

        // The standalone reader as Run makes it, with the command line File and Options
        private static TDHelpReaderWindow Start(string File, Dictionary<string, string> Options, out bool Installed)
        {
            TDHelpReaderWindow Reader = new TDHelpReaderWindow(false);
            TDCommandLine Command = new TDCommandLine();
            // The parsed file path and options are set by reflection, so Install sees them just as
            // if they had come from a real command line.
            typeof(TDCommandLine).GetField("MyFilePath", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(Command, File);
            typeof(TDCommandLine).GetField("MyValueDictionary", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(Command, Options);
            // Install is private and is looked up by its one TDCommandLine parameter; its bool
            // result comes back through Installed.
            Installed = (bool)typeof(TDHelpReaderWindow).GetMethod("Install", BindingFlags.Instance | BindingFlags.NonPublic, null, new[] { typeof(TDCommandLine) }, null).Invoke(Reader, new object[] { Command });
            return Reader;
        }

        // Opens the example in the reader dialog (a new window per Name) at FieldID
        private static void ShowExample(string Name, string FieldID, Action<Form> Steps)
        {
            // Building the folder here, before the STA thread starts, keeps the build and the
            // server start out of the UI thread's timing.
            Folder();
            // ShowDialog blocks, so RunModal runs it and hands the window it opened to the steps;
            // a null FieldID opens the document at its start.
            UiDriver.RunSta(() => UiDriver.RunModal(() => TDHelpReaderWindow.ShowDialog(Name, FromProgram(Path.Combine(Folder(), "Example.tdhr")), FieldID), Window =>
            {
                // Steps may use Document only once it is non-null, so the test fails here if the
                // document does not load within the limit.
                Assert.True(UiDriver.WaitFor(() => Document(Window) != null, 5));
                Steps(Window);
            }));
        }

        // Contents clicks open the entries and their pages; the in-page jump opens the picture's
        // page and jump back returns; the language switch shows the German texts.
        [Fact]
        public void ContentsJumpAndLanguageChangeThePage()
        {
            ShowExample("Navigation", null, Window =>
            {
                // Welcome is the first top-level entry and Pictures is its first child.
                List<TDHelpDirectoryItem> Entries = Document(Window).DirectoryList;
                TDHelpDirectoryItem Welcome = Entries[0], Pictures = Welcome.ItemList[0];
                Assert.Same(Welcome.Page, ShownPage(Window));
                ClickEntry(Window, Welcome, true);
                // Opening runs in steps, so this waits for ExpandedIndex to reach its last value;
                // before that FindEntry may not yet count Pictures as shown.
                Assert.True(UiDriver.WaitFor(() => Welcome.ExpandedIndex == Welcome.ExpandedItem.ItemCount - 1, 5));
                ClickEntry(Window, Pictures);
                Assert.Same(Pictures.Page, ShownPage(Window));
                ClickEntry(Window, Welcome);
                Assert.Same(Welcome.Page, ShownPage(Window));

                // Contents clicks leave jump back disabled; only the in-page jump below enables
                // it.
                Assert.False(UiDriver.Tool(Window, JumpBack).Enabled);
                // The jump is the first item of the Welcome page's second line, and it leads to
                // the Pictures page.
                ClickItem(Window, Welcome.Page.ItemList[1].ItemList[0]);
                Assert.Same(Pictures.Page, ShownPage(Window));
                Assert.True(UiDriver.Tool(Window, JumpBack).Enabled);
                UiDriver.ClickTool(Window, JumpBack);
                Assert.Same(Welcome.Page, ShownPage(Window));
                Assert.False(UiDriver.Tool(Window, JumpBack).Enabled);

                // The Language tool opens the language list, which sets UseLanguage until a row is
                // chosen.
                UiDriver.ClickTool(Window, Language);
                Assert.True(Page(Window).UseLanguage);
                Rectangle Display = UiDriver.Get<Rectangle>(Page(Window), "MyDisplayRect");
                Padding ListPadding = UiDriver.Get<Padding>(Page(Window), "MyLanguageListPadding");
                int Row = UiDriver.Get<int>(Page(Window), "MyLanguageRowHeight");
                // Clicks the second row: with top padding 10 and row height 24 the point is
                // 10+24+12 = 46 below the display's top, 20 pixels in from the list's left
                // padding.
                UiDriver.Click(Window, Display.X + ListPadding.Left + 20, Display.Y + ListPadding.Top + Row + Row / 2);
                Assert.False(Page(Window).UseLanguage);
                Assert.Equal("de", Document(Window).LanguageLetter);
                Assert.Equal("Willkommen".Length, Welcome.TextLength);
                Assert.Equal("German", UiDriver.Tool(Window, Language).Text);
            });
        }
        // The command line's file opens at its FieldID with the Title added; the open button's file
        // chooser loads the file picked and keeps its path.
        [Fact]
        public void CommandLineAndOpenButtonLoadDocuments()
        {
            string Picked = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "HelpReader.tdhr");
            UiDriver.RunSta(() =>
            {
                // The global ShowWindow is saved and restored in finally, so a failing assert does
                // not leave it false for later tests.
                bool ShowWindow = TDGlobalSetting.ShowWindow;
                TDGlobalSetting.ShowWindow = false;
                try
                {
                    bool Installed;
                    // Title and FieldID are passed as command line options; Picture is the FieldID
                    // the window should open at.
                    TDHelpReaderWindow Reader = Start(Path.Combine(Folder(), "Example.tdhr"), new Dictionary<string, string> { { "Title", "Example" }, { "FieldID", "Picture" } }, out Installed);
                    Assert.True(Installed);
                    UiDriver.RunModal(() => Reader.WindowUser.ShowDialog(), Window =>
                    {
                        Assert.EndsWith("Example", Window.Text);
                        // FieldID Picture puts the first child entry's page on show.
                        Assert.Same(Document(Window).DirectoryList[0].ItemList[0].Page, ShownPage(Window));

                        // Setting MyLoadPath makes the file chooser start with Picked as its
                        // choice.
                        typeof(TDHelpReaderWindow).GetField("MyLoadPath", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(Reader, Picked);
                        // The Open tool opens the chooser modally inside the reader's own modal
                        // loop, hence the nested RunModal.
                        UiDriver.RunModal(() => UiDriver.ClickTool(Window, Open), Chooser =>
                        {
                            TDFileThumbnailWindow Dialog = UiDriver.Get<TDFileThumbnailWindow>(typeof(TDFileThumbnailWindow), "MyChooseSingleWindow");
                            object Value = UiDriver.Get<object>(Dialog, "MyValueChoose");
                            // OK is pressed only once the chooser's choice equals Picked, because
                            // pressing it earlier would load another file or nothing.
                            Assert.True(UiDriver.WaitFor(() => UiDriver.Get<object>(Value, "Value") as string == Picked, 10));
                            UiDriver.ClickControl(Chooser, UiDriver.Get<TDButtonControl>(Dialog, "MyButtonOK"));
                        });
                        Assert.Equal("HelpReader".Length, Document(Window).DirectoryList[0].TextLength);
                        // Loading through the chooser stores the path under LoadPath in the
                        // reader's settings module.
                        Assert.Equal(Picked, TDSetting.GetModuleAlways("TDHelpReaderWindow").GetString("LoadPath", null));
                    });
                }
                finally { TDGlobalSetting.ShowWindow = ShowWindow; }
            });
        }

        // An editable document (TDHW) is refused with its message and the window does not open.
        [Fact]
        public void EditableDocumentIsRefused()
        {
            string Writer = Path.Combine(Folder(), "Writer.tdhr");
            byte[] Bytes = File.ReadAllBytes(Path.Combine(Folder(), "Example.tdhr"));
            // Only the first four bytes change; the rest of the file stays a valid example.
            Encoding.ASCII.GetBytes("TDHW").CopyTo(Bytes, 0);
            File.WriteAllBytes(Writer, Bytes);
            UiDriver.RunSta(() =>
            {
                // Starts true, so the assert below shows that Start itself set it to false.
                bool Installed = true;
                // Start shows the refusal message modally, which is why it runs inside RunModal.
                UiDriver.RunModal(() => Start(Writer, new Dictionary<string, string>(), out Installed), Message =>
                {
                    // The message lines are joined with newlines so that the language text and its
                    // number can be found together.
                    Assert.Contains(TDDrawControlLanguage.HelpReaderWindowText[12] + "   (27)", string.Join("\n", UiDriver.MessageLines(Message)));
                });
                Assert.False(Installed);
            });
        }

        // A link asks first while the shield is on: No keeps it closed, Yes follows it (Link.sh
        // runs); with the shield off it is followed at once.
        [Fact]
        public void LinkIsFollowedAfterTheShieldsQuestion()
        {
            ShowExample("Link", null, Window =>
            {
                string Followed = Path.Combine(Folder(), "Followed");
                // Followed is deleted first, so its appearance can only come from this click;
                // File.Delete does not throw for a missing file.
                File.Delete(Followed);
                // The link is the first item of the third line on the first entry's page.
                TDHelpPageItem Link = Document(Window).DirectoryList[0].Page.ItemList[2].ItemList[0];
                // The shield state is set by hand because a saved setting from another test, such
                // as CloseSavesShieldAndSize, can carry over to this window.
                if (!UiDriver.Tool(Window, Shield).Select) UiDriver.ClickTool(Window, Shield);
                UiDriver.RunModal(() => ClickItem(Window, Link), Question =>
                {
                    Assert.Contains(Path.Combine(Folder(), "Link.sh"), string.Join("\n", UiDriver.MessageLines(Question)));
                    UiDriver.ClickMessageButton(Question, TDDrawControlLanguage.MessageWindowButtonNo);
                });
                // Gives a script that was wrongly started time to create Followed before its
                // absence is checked.
                UiDriver.Pump(300);
                Assert.False(File.Exists(Followed));
                UiDriver.RunModal(() => ClickItem(Window, Link), Question => UiDriver.ClickMessageButton(Question, TDDrawControlLanguage.MessageWindowButtonYes));
                Assert.True(UiDriver.WaitFor(() => File.Exists(Followed), 5));

                File.Delete(Followed);
                // A second click on the shield tool turns it off, after which a link is followed
                // without the question.
                UiDriver.ClickTool(Window, Shield);
                Assert.False(UiDriver.Tool(Window, Shield).Select);
                ClickItem(Window, Link);
                Assert.True(UiDriver.WaitFor(() => File.Exists(Followed), 5));
            });
        }

        // A click plays the GIF, then the picture animation: their squares go round.
        [Fact]
        public void GifAndPictureAnimationPlay()
        {
            ShowExample("Animations", "Gif", Window =>
            {
                foreach (string ID in new[] { "Gif", "PictureAnimation" })
                {
                    TDHelpPageItem Player = Item(Window, ID);
                    // The rectangle is taken before the click, and Square samples only inside it.
                    Rectangle Rect = ItemRect(Window, Player);
                    ClickItem(Window, Player);
                    HashSet<Point> Places = new HashSet<Point>();
                    // Samples the square's position on each poll and stops once 4 different places
                    // have been seen; the result is ignored because the assert below does its own
                    // check.
                    UiDriver.WaitFor(() => { Places.Add(Square(Window, Rect, ID == "Gif")); return Places.Count >= 4; }, 5);
                    // Frames with no coloured pixels give Point.Empty, which is not a place of the
                    // square.
                    Places.Remove(Point.Empty);
                    Assert.True(Places.Count >= 3, ID + " shows " + Places.Count + " places");
                }
                // Checks that the second item's player memory is of the picture animation type.
                Assert.Equal(TDHelpPlayerType.PictureAnimation, ((TDHelpPlayer)Item(Window, "PictureAnimation").Item).Item.PlayerMemory.Type);
            });
        }

        // A click plays the sound, then the video, on the device stand-ins; the player's buttons
        // pause it, play it again and stop it. The video's (black) frame fills its white field.
        [Fact]
        public void SoundAndVideoPlayPauseAndStop()
        {
            ShowExample("Media", "Sound", Window =>
            {
                TDHelpReaderPageControl Control = Page(Window);
                Rectangle Display = UiDriver.Get<Rectangle>(Control, "MyDisplayRect");
                // Press clicks field Index of the player's field array at its centre; as the steps
                // show, field 5 toggles pause and play and field 6 stops.
                Action<int> Press = Index =>
                {
                    TDField Field = UiDriver.Get<TDField[]>(Control, "MyPlayerFieldArray")[Index];
                    UiDriver.Click(Window, Display.X + Field.PosX + Field.Width / 2, Display.Y + Field.PosY + Field.Height / 2);
                };
                foreach (string ID in new[] { "Sound", "Video" })
                {
                    Rectangle Rect = ItemRect(Window, Item(Window, ID));
                    ClickItem(Window, Item(Window, ID));
                    // The field name comes from the ID, MySoundThread or MyVideoThread.
                    TDPlayerThread Thread = UiDriver.Get<TDPlayerThread>(Control, "My" + ID + "Thread");
                    // The thread's type decides which Player property is read; a missing Player
                    // gives a null state.
                    Func<TDMedia.TDPlayerState?> State = () => Thread is TDSoundThread ? ((TDSoundThread)Thread).Player?.State : ((TDVideoThread)Thread).Player?.State;
                    Assert.True(UiDriver.WaitFor(() => State() == TDMedia.TDPlayerState.Play, 5), ID + " plays");
                    // Sound counts as playing once the position moves past 0; video counts once
                    // the item's centre pixel in the back buffer is black.
                    if (ID == "Sound") Assert.True(UiDriver.WaitFor(() => UiDriver.Get<long>(Control, "MyPlayerPosition") > 0, 5));
                    else Assert.True(UiDriver.WaitFor(() => UiDriver.BackBuffer(Window).GetPixel(Rect.X + Rect.Width / 2, Rect.Y + Rect.Height / 2).ToArgb() == Color.Black.ToArgb(), 5));
                    Press(5);
                    Assert.True(UiDriver.WaitFor(() => State() == TDMedia.TDPlayerState.Pause, 5), ID + " pauses");
                    Press(5);
                    Assert.True(UiDriver.WaitFor(() => State() == TDMedia.TDPlayerState.Play, 5), ID + " plays again");
                    Press(6);
                    // After stop the state is null at once and the thread field is cleared, with
                    // no waiting.
                    Assert.Null(State());
                    Assert.Null(UiDriver.Get<TDPlayerThread>(Control, "My" + ID + "Thread"));
                }
            });
        }

        // The picture marked for download is fetched once from the server on 127.0.0.1 and kept:
        // coming back to its page and showing it full screen take it from the cache.
        [Fact]
        public void DownloadedPictureIsCachedAndShownFullScreen()
        {
            ShowExample("Download", "Download", Window =>
            {
                TDHelpImage Download = (TDHelpImage)Item(Window, "Download").Item;
                // The image stays null until the fetch from the loopback server completes.
                Assert.True(UiDriver.WaitFor(() => Download.Image != null, 10));
                // Snapshot taken after the first fetch; every later check compares against it.
                int Requests = MyRequests;
                TDHelpDirectoryItem Welcome = Document(Window).DirectoryList[0];
                ClickEntry(Window, Welcome);
                Assert.Same(Welcome.Page, ShownPage(Window));
                ClickEntry(Window, Welcome.ItemList[0]);
                Assert.Same(Welcome.ItemList[0].Page, ShownPage(Window));
                // Coming back to the page brings the image back without another request.
                Assert.True(UiDriver.WaitFor(() => Download.Image != null, 10));
                Assert.Equal(Requests, MyRequests);

                Rectangle Display = UiDriver.Get<Rectangle>(Page(Window), "MyDisplayRect");
                // The sampled pixel lies 70 pixels left of the display's centre, inside the
                // picture shown full screen.
                Point Centre = new Point(Display.X + Display.Width / 2, Display.Y + Display.Height / 2);
                ClickItem(Window, Item(Window, "Picture"));
                Assert.True(Page(Window).UseFullscreen);
                UiDriver.Pump(100);
                // DarkOrange is the colour the full screen view shows for the Picture item.
                Assert.Equal(Color.DarkOrange.ToArgb(), UiDriver.BackBuffer(Window).GetPixel(Centre.X - 70, Centre.Y).ToArgb());
                // Field 4 of the player fields leaves full screen.
                TDField Back = UiDriver.Get<TDField[]>(Page(Window), "MyPlayerFieldArray")[4];
                UiDriver.Click(Window, Display.X + Back.PosX + Back.Width / 2, Display.Y + Back.PosY + Back.Height / 2);
                Assert.False(Page(Window).UseFullscreen);
                ClickItem(Window, Item(Window, "Download"));
                Assert.True(Page(Window).UseFullscreen);
                UiDriver.Pump(100);
                // The downloaded picture shows SteelBlue in full screen, and the request count has
                // still not changed.
                Assert.Equal(Color.SteelBlue.ToArgb(), UiDriver.BackBuffer(Window).GetPixel(Centre.X - 70, Centre.Y).ToArgb());
                Assert.Equal(Requests, MyRequests);
            });

            // At another display size it is made at the page's zoom, as the other pictures are
            double Zoom = TDGlobalSetting.ZoomFactor;
            // The zoom is changed on the STA thread and restored in finally, so later tests run at
            // the old zoom.
            UiDriver.RunSta(() => TDGlobalSetting.ZoomFactor = 1.5);
            try
            {
                // A new name opens a new window, which lays out the page at the changed zoom.
                ShowExample("Zoomed", "Download", Window =>
                {
                    TDHelpImage Download = (TDHelpImage)Item(Window, "Download").Item;
                    // The width must match the truncated scaled width: Width 100 at zoom 1.5 needs
                    // an image 150 pixels wide.
                    Assert.True(UiDriver.WaitFor(() => Download.Image != null && Download.Image.Width == (int)(Download.Width * 1.5), 10));
                });
            }
            finally { UiDriver.RunSta(() => TDGlobalSetting.ZoomFactor = Zoom); }
        }

        // A picture scaled to another size (another display size, a downloaded picture of another
        // size) keeps its colour.
        [Fact]
        public void ScaledPictureKeepsItsColour()
        {
            // A 4 by 4 DarkOrange PNG is scaled up to 20 by 10.
            using (Bitmap Picture = new Bitmap(4, 4))
            using (MemoryStream Stream = new MemoryStream())
            {
                using (Graphics Graph = Graphics.FromImage(Picture)) Graph.Clear(Color.DarkOrange);
                Picture.Save(Stream, System.Drawing.Imaging.ImageFormat.Png);
                TDDraw.TDDrawImage Scaled = TDHelpImage.MakeImage(Stream.ToArray(), 20, 10);
                // Reads row 5, column 10 at 4 bytes per pixel with rows 20 pixels long:
                // (5*20+10)*4 = 440. Matching ToArgb as a little-endian int means the bytes are
                // stored blue, green, red, alpha.
                Assert.Equal(Color.DarkOrange.ToArgb(), System.Runtime.InteropServices.Marshal.ReadInt32(Scaled.Memory, (5 * 20 + 10) * 4));
            }
        }

        // Closing keeps the shield and the window size for the next reader.
        [Fact]
        public void CloseSavesShieldAndSize()
        {
            ShowExample("Settings", null, Window =>
            {
                // Toggles the shield and then reads its new state, so the test does not depend on
                // what was saved before.
                UiDriver.ClickTool(Window, Shield);
                bool Select = UiDriver.Tool(Window, Shield).Select;
                ((TDWindowUser)Window).Device.ResizeWindow(Window.Left, Window.Top, 700, 520);
                // ClickClose returns true when the window really closes, which is when the
                // settings get saved.
                Assert.True(UiDriver.ClickClose(Window));
                // A new reader made after the close reads the saved shield state and size.
                TDHelpReaderWindow Next = new TDHelpReaderWindow(false);
                Assert.Equal(Select, UiDriver.Get<TDMainToolItem>(Next, "MyToolShield").Select);
                Assert.Equal(new Size(700, 520), Next.WindowUser.Size);
                // The new window is never shown, so it is disposed here.
                Next.WindowUser.Dispose();
            });
        }

        // The help of the dialogs opens the shipped ControlDialog.tdhr at the topic asked for.
        [Fact]
        public void ShippedHelpOpensAtTheTopic()
        {
            // The shipped document is expected beside the tests and is passed relative to the
            // program folder.
            string Shipped = FromProgram(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "ControlDialog.tdhr"));
            UiDriver.RunSta(() => UiDriver.RunModal(() => TDHelpReaderWindow.ShowDialog("Dialogs", Shipped, "SingleFile"), Window =>
            {
                TDHelpPageItem Topic = Document(Window).PageItemDictionary["SingleFile"];
                // GetDirectory finds the entry for SingleFile, and its page must be the one shown.
                Assert.Same(Document(Window).GetDirectory("SingleFile").Page, ShownPage(Window));
                // The topic item must be on that page, not just somewhere in the document.
                Assert.True(ShownPage(Window).FindItem(Topic));
            }));
        }

        // Load refuses a missing file, a foreign key and a file cut short.
        [Fact]
        public void LoadRefusesDamagedFiles()
        {
            byte[] Bytes = File.ReadAllBytes(Path.Combine(Folder(), "Example.tdhr"));
            string Damaged = Path.Combine(Folder(), "Damaged.tdhr");
            // Writes each variant to Damaged.tdhr and returns Load's error code.
            Func<byte[], int> Load = Data => { File.WriteAllBytes(Damaged, Data); return TDHelpMain.Load(true, false, Damaged).Error; };
            Assert.Equal(TDHelpMain.Error_MainOpen, TDHelpMain.Load(true, false, Path.Combine(Folder(), "Missing.tdhr")).Error);
            byte[] Key = (byte[])Bytes.Clone();
            Encoding.ASCII.GetBytes("TDHX").CopyTo(Key, 0);
            // Replacing the first four bytes with TDHX gives the key error.
            Assert.Equal(TDHelpMain.Error_MainKey, Load(Key));
            // Cutting off the last 10 bytes makes the stored sizes disagree with the file.
            Assert.Equal(TDHelpMain.Error_MainSize, Load(new List<byte>(Bytes).GetRange(0, Bytes.Length - 10).ToArray()));
            // One stored size that still matches is enough (the header holds the first file's size,
            // then the total)
            byte[] Total = (byte[])Bytes.Clone();
            // Adding one to byte 16 changes only that stored size; Load still reports
            // Error_Nothing.
            Total[16]++;
            Assert.Equal(TDHelpMain.Error_Nothing, Load(Total));
        }
    }
}
