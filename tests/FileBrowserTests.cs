/*
 * Tests of the file thumbnail browser, run under xUnit. Each test builds files in a temporary
 * folder, opens the browser as a modal dialog on an STA thread through UiDriver, and checks both
 * the disk and the panes. The helpers look up the browser's inner controls and fields by name.
 * They find screen spots by scanning the mouse across a pane and reading what the control reports
 * as hovered, then click or drag there. Folder reads, thumbnails and exchange runs finish in the
 * background, so results are polled with WaitFor instead of asserted at once. The last test drives
 * TDExchangeThread directly, with no window.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using IOSystem;
using TDDraw;
using TDDrawUser;
using Xunit;

namespace TDDrawUser.Tests
{
    public class FileBrowserTests : IDisposable
    {
        /// <summary>
        /// xUnit makes a new instance for each test, so each test gets its own folder, and Dispose
        /// removes it afterwards.
        /// </summary>
        private readonly TempFolder MyTemp = new TempFolder();
        private readonly string MyRoot;

        public FileBrowserTests()
        {
            // The trailing slash matters: folder rows name their path with a closing "/", so
            // MyRoot matches the root row exactly, and MyRoot + Name builds file paths.
            MyRoot = MyTemp.Path + "/";
        }

        public void Dispose()
        {
            MyTemp.Dispose();
        }

        // 200 x 100 red picture
        private void MakePicture(string Name)
        {
            // A 2:1 picture lets the thumbnail test check that the aspect ratio is kept, and the
            // solid fill lets any centre pixel be checked for red.
            using (Bitmap Bitmap = new Bitmap(200, 100))
            {
                using (Graphics Graphics = Graphics.FromImage(Bitmap)) Graphics.Clear(Color.Red);
                Bitmap.Save(MyRoot + Name, System.Drawing.Imaging.ImageFormat.Png);
            }
        }

        private static TDFileThumbnailWindow Browser(Form Window)
        {
            // The browser object sits in one of three static fields, depending on how the dialog
            // was opened; the one whose WindowUser is this Form is taken, so every helper works
            // for the explorer and both choosers alike.
            foreach (string Name in new[] { "MyExplorerWindow", "MyChooseSingleWindow", "MyChooseMultiWindow" })
            {
                TDFileThumbnailWindow Item = UiDriver.Get<TDFileThumbnailWindow>(typeof(TDFileThumbnailWindow), Name);
                if (Item != null && Item.WindowUser == Window) return Item;
            }
            // Reached when none of the three fields belongs to Window, for example when a helper
            // is given a Form of another window.
            throw new InvalidOperationException("not a file browser window");
        }

        private static TDFolderThumbnailControl Folders(Form Window)
        {
            return UiDriver.Get<TDFolderThumbnailControl>(Browser(Window), "MyFolder");
        }

        private static TDFileThumbnailControl Files(Form Window)
        {
            return UiDriver.Get<TDFileThumbnailControl>(Browser(Window), "MyFileThumbnail");
        }

        private static TDMainToolItem Tool(Form Window, string Name)
        {
            return UiDriver.Get<TDMainToolItem>(Browser(Window), Name);
        }

        // Clicks a tool of the frame of Window (Owner holds the TDMainToolItem field Name)
        private static void ClickTool(Form Window, object Owner, string Name)
        {
            // Owner lets tools of another window object be clicked, as the open window's tools are
            // in the open-with test, while Window is the Form that gets the click.
            UiDriver.ClickTool(Window, UiDriver.Get<TDMainToolItem>(Owner, Name));
        }

        private static void ClickTool(Form Window, string Name)
        {
            ClickTool(Window, Browser(Window), Name);
        }

        private static List<TDFolderRow> FolderRows(Form Window)
        {
            List<TDFolderRow> Rows = new List<TDFolderRow>();
            // The rows are copied into a typed list on each call, so polling with WaitFor sees
            // rows added or removed in the meantime.
            foreach (TDFolderRow Row in UiDriver.Get<IList>(Folders(Window), "MyRowList")) Rows.Add(Row);
            return Rows;
        }

        private static bool Lists(Form Window, string FolderPath)
        {
            // Paths are compared exactly, trailing slash included, so "Zeta/" is needed to match
            // and "Zeta" never matches.
            return FolderRows(Window).Exists(Row => Row.Path == FolderPath);
        }

        // Window point over cell Cell of the listed folder row (0 drag, 2 expand, 4 name)
        private static Point FolderCell(Form Window, string FolderPath, int Cell)
        {
            TDFolderThumbnailControl Control = Folders(Window);
            List<TDFolderRow> Rows = FolderRows(Window);
            // The row index doubles as its line: row Index is drawn from Index * Height in the
            // pane's scroll space.
            int Index = Rows.FindIndex(Row => Row.Path == FolderPath);
            Assert.True(Index >= 0, FolderPath + " is not listed");
            int Height = UiDriver.Get<int>(Control, "MyRowHeight");
            // When the row is not fully inside the visible band from ScrollPosY to ScrollPosY +
            // ClientHeight, it is scrolled into view first; the scroll position is then read again
            // below.
            if (Index * Height < Control.ScrollPosY || (Index + 1) * Height > Control.ScrollPosY + Control.ClientHeight) Control.VisibleRow(Index);
            Rectangle Display = UiDriver.Get<Rectangle>(Control, "MyDisplayRect");
            // X starts at the left edge of the rows minus the horizontal scroll, plus half the
            // width of the target cell.
            int X = Display.X - Control.ScrollPosX + Rows[Index].DataList[Cell].Width / 2;
            // Adding the widths of the cells before it gives the cell's centre. With cell widths
            // 16, 16, 16, 16 and 100, cell 4 lands at Display.X - ScrollPosX + 64 + 50.
            for (int i = 0; i < Cell; i++) X += Rows[Index].DataList[i].Width;
            // The Y value is the middle of the row's line after scrolling.
            return new Point(X, Display.Y + Index * Height - Control.ScrollPosY + Height / 2);
        }

        private static void ClickFolder(Form Window, string FolderPath)
        {
            Point Point = FolderCell(Window, FolderPath, 4);
            UiDriver.Click(Window, Point.X, Point.Y);
        }

        /// <summary>
        /// The expand click is ignored until the subfolders have been read, so the test waits for
        /// the row's RowList to be filled first.
        /// </summary>
        private static void ExpandFolder(Form Window, string FolderPath)
        {
            // The expand button works once the folder's subfolders are read
            Assert.True(UiDriver.WaitFor(() => FolderRows(Window).Find(Row => Row.Path == FolderPath)?.RowList?.Count > 0));
            // A second click on the expand cell would fold the row again, so an open row is left
            // alone.
            if (FolderRows(Window).Find(Row => Row.Path == FolderPath).Expanded) return;
            Point Point = FolderCell(Window, FolderPath, 2);
            UiDriver.Click(Window, Point.X, Point.Y);
            // Expanding is itself asynchronous; the second argument to WaitFor is the limit given
            // to this wait.
            Assert.True(UiDriver.WaitFor(() => FolderRows(Window).Find(Row => Row.Path == FolderPath).Expanded, 5));
        }

        private static List<TDFileGroupRow> FileRows(Form Window)
        {
            List<TDFileGroupRow> Rows = new List<TDFileGroupRow>();
            // The file pane holds groups, and each group holds rows. Flattening them group by
            // group gives the display order, and the index-based checks in the margin-drag test
            // rely on that order.
            foreach (TDImageGroupItem Group in UiDriver.Get<IList>(Files(Window), "MyItemList"))
            {
                foreach (TDFileGroupRow Row in Group.ItemList) Rows.Add(Row);
            }
            return Rows;
        }

        private static bool Shows(Form Window, string Name)
        {
            // Rows are matched by bare file name, not by path.
            return FileRows(Window).Exists(Row => Row.Name == Name);
        }

        // Moves the mouse over the file pane until it is over the item Name (of hover type Type)
        private static Point FilePoint(Form Window, string Name, TDImageGroupHoverType Type = TDImageGroupHoverType.Nothing)
        {
            // Nothing as Type accepts any part of the row; any other value needs the mouse over
            // that exact part, such as the preview button or the name editor.
            return PanePoint(Window, Name, (Row, Hover) => Row != null && Row.Name == Name && (Type == TDImageGroupHoverType.Nothing || Hover == Type));
        }

        private static Point PanePoint(Form Window, string What, Func<TDFileGroupRow, TDImageGroupHoverType, bool> Found)
        {
            TDFileThumbnailControl Control = Files(Window);
            Rectangle Display = UiDriver.Get<Rectangle>(Control, "MyDisplayRect");
            // The scan moves in 4-pixel steps down and 6-pixel steps across, starting 2 pixels
            // inside the display rectangle and leaving out the right 20 pixels. A 400 x 300
            // rectangle is about 74 lines of 63 moves, so about 4,700 moves at most.
            for (int Y = Display.Y + 2; Y < Display.Bottom - 2; Y += 4)
            {
                for (int X = Display.X + 2; X < Display.Right - 20; X += 6)
                {
                    // Each move makes the control work out the hovered row and part. The mouse
                    // stays on the spot returned, and the preview and rename tests rely on that
                    // hover.
                    UiDriver.MouseMove(Window, X, Y);
                    // The cast with as gives null when the hovered item is not a file row, so
                    // Found must accept a null Row; FilePoint checks for it.
                    TDFileGroupRow Row = UiDriver.Get<TDImageGroupRowItem>(Control, "MyRowItem") as TDFileGroupRow;
                    if (Found(Row, UiDriver.Get<TDImageGroupHoverType>(Control, "MyHoverType"))) return new Point(X, Y);
                }
            }
            throw new InvalidOperationException(What + " is not shown");
        }

        // Clicks the first spot of the file pane of hover type Type (of column SubIndex, when given)
        private static void ClickPane(Form Window, TDImageGroupHoverType Type, int SubIndex = -1)
        {
            // MySubIndex is read after each move to tell which column is under the mouse; the
            // default of -1 accepts any column.
            Point Point = PanePoint(Window, Type.ToString(), (Row, Hover) => Hover == Type && (SubIndex < 0 || UiDriver.Get<int>(Files(Window), "MySubIndex") == SubIndex));
            UiDriver.Click(Window, Point.X, Point.Y);
        }

        private static void ClickFile(Form Window, string Name)
        {
            Point Point = FilePoint(Window, Name);
            UiDriver.Click(Window, Point.X, Point.Y);
        }

        private static Form Exchange()
        {
            // The exchange window is a single static instance; its Form is taken from it for
            // clicks and visibility checks.
            return UiDriver.Get<Form>(UiDriver.Get<object>(typeof(TDExchangeWindow), "MyExchangeWindow"), "MyWindow");
        }

        private static object ExchangePart(string Name)
        {
            return UiDriver.Get<object>(UiDriver.Get<object>(typeof(TDExchangeWindow), "MyExchangeWindow"), Name);
        }

        private static List<TDExchangeItem> ExchangeErrors()
        {
            List<TDExchangeItem> Items = new List<TDExchangeItem>();
            // A fresh copy of the list of failed items on each call, so polling loops see it
            // change.
            foreach (TDExchangeItem Item in UiDriver.Get<IList>(UiDriver.Get<object>(typeof(TDExchangeWindow), "MyExchangeWindow"), "MyErrorList")) Items.Add(Item);
            return Items;
        }

        // The run has ended: OK is enabled again (without a failure nothing else tells)
        private static bool ExchangeStopped()
        {
            // OK stays disabled while a run is going, so its Enabled flag is the sign that the run
            // has finished, even when no failure was listed.
            return ((TDButtonControl)ExchangePart("MyButtonOK")).Enabled;
        }

        // The header's select cell marks all failed rows (a second click unmarks them)
        private static void SelectAllErrors()
        {
            Rectangle Rect = UiDriver.Get<Rectangle>(ExchangePart("MyColumn"), "MyDisplayRect");
            // Clicking 8 pixels in from the header's top-left corner lands on the select cell.
            UiDriver.Click(Exchange(), Rect.X + 8, Rect.Y + 8);
        }

        // Drags the folder row Source (by its drag cell) onto the folder row Target
        private static void DragFolder(Form Window, string Source, string Target)
        {
            // The drop point is the target's name cell (4), and the grab point is the source's
            // drag cell (0).
            Point To = FolderCell(Window, Target, 4);
            Point From = FolderCell(Window, Source, 0);
            UiDriver.Drag(Window, From.X, From.Y, To.X, To.Y);
        }

        // The browser opens the folder: the folder pane selects it, the file pane shows its files
        // in groups with thumbnails made from the pictures and counts them; files and subfolders
        // made or removed on disk show up in the panes.
        [Fact]
        public void PanesShowTheFolderAndFollowTheDisk()
        {
            // One subfolder and two files, so the file pane should count exactly 2 rows.
            Directory.CreateDirectory(MyRoot + "Docs");
            MakePicture("wide.png");
            File.WriteAllText(MyRoot + "notes.txt", "notes");
            UiDriver.RunSta(() => UiDriver.RunModal(() => TDFileThumbnailWindow.ShowDialog(TDFileThumbnailAction.Nothing, MyRoot), Window =>
            {
                // The folder pane selects the folder once its row is read, after the files may show
                Assert.True(UiDriver.WaitFor(() => Files(Window).RowCount == 2 && Folders(Window).SelectCount == 1));
                // Only the opened folder is selected.
                Assert.Equal(new[] { MyRoot }, Folders(Window).SelectList.ConvertAll(Row => ((TDFolderRow)Row).Path).ToArray());
                // The title is the file count, a space and the language string at index 30.
                Assert.Equal("2" + " " + TDFileThumbnailLanguage.ThumbnailWindowText[30], Tool(Window, "MyToolFileTitle").Text);
                TDFileGroupRow Picture = FileRows(Window).Find(Row => Row.Name == "wide.png");
                // The PNG is sorted into the image group.
                Assert.Equal(TDFileGroup.IDImage, Picture.GroupID);
                // The test takes UpdateID reaching 1 to mean that the thumbnail has been made.
                Assert.True(UiDriver.WaitFor(() => Picture.UpdateID == 1));
                TDDrawImage Thumbnail = Picture.ImageArray[TDFileGroupRow.ImageIndexThumbnail].Image;
                // A thumbnail made from 200 x 100 keeps the 2:1 ratio and is smaller than the
                // source.
                Assert.Equal(2 * Thumbnail.Height, Thumbnail.Width);
                Assert.True(Thumbnail.Width < 200);
                // The pixel comes from the Bitmap member of the thumbnail image; red shows that it
                // was drawn from the picture.
                Assert.Equal(Color.Red.ToArgb(), UiDriver.Get<Bitmap>(Thumbnail, "Bitmap").GetPixel(Thumbnail.Width / 2, Thumbnail.Height / 2).ToArgb());

                // One file added and one removed on disk: the pane should follow both, and its
                // count stays at 2.
                File.WriteAllText(MyRoot + "new.txt", "new");
                File.Delete(MyRoot + "notes.txt");
                Assert.True(UiDriver.WaitFor(() => Shows(Window, "new.txt") && !Shows(Window, "notes.txt")));
                Assert.Equal(2, Files(Window).RowCount);

                // The root is expanded first so that its subfolder rows are listed and can change.
                ExpandFolder(Window, MyRoot);
                Directory.CreateDirectory(MyRoot + "Zeta");
                // A new subfolder appears as a row whose path ends in a slash.
                Assert.True(UiDriver.WaitFor(() => Lists(Window, MyRoot + "Zeta/")));
                Directory.Delete(MyRoot + "Docs");
                // A deleted subfolder's row disappears.
                Assert.True(UiDriver.WaitFor(() => !Lists(Window, MyRoot + "Docs/")));
            }));
        }

        // Tool buttons: a folder copied to the clipboard is inserted into another folder, a new
        // folder is made and opened, and a selected file is deleted; disk and panes change.
        [Fact]
        public void ToolButtonsCopyMakeAndDelete()
        {
            // Src holds a file and an empty subfolder, so the copy must carry both files and
            // folders.
            Directory.CreateDirectory(MyRoot + "Src/Inner");
            File.WriteAllText(MyRoot + "Src/inner.txt", "inner");
            Directory.CreateDirectory(MyRoot + "Dst");
            File.WriteAllText(MyRoot + "gone.txt", "gone");
            UiDriver.RunSta(() => UiDriver.RunModal(() => TDFileThumbnailWindow.ShowDialog(TDFileThumbnailAction.Nothing, MyRoot), Window =>
            {
                Assert.True(UiDriver.WaitFor(() => Shows(Window, "gone.txt")));
                ExpandFolder(Window, MyRoot);
                ClickFolder(Window, MyRoot + "Src/");
                // Copy puts the selected folder on the clipboard; Dst is then selected as the
                // place to insert into.
                ClickTool(Window, "MyToolFolderCopy");
                ClickFolder(Window, MyRoot + "Dst/");
                // Insert is enabled asynchronously, once the new selection is taken in.
                Assert.True(UiDriver.WaitFor(() => Tool(Window, "MyToolFolderInsert").Enabled));
                ClickTool(Window, "MyToolFolderInsert");
                // The whole tree is copied, the empty Inner folder included.
                Assert.True(UiDriver.WaitFor(() => File.Exists(MyRoot + "Dst/Src/inner.txt") && Directory.Exists(MyRoot + "Dst/Src/Inner")));
                // Dst is expanded so that the new Dst/Src row can be listed.
                ExpandFolder(Window, MyRoot + "Dst/");
                Assert.True(UiDriver.WaitFor(() => Lists(Window, MyRoot + "Dst/Src/")));

                // The root is selected again so that the new folder is made under it.
                ClickFolder(Window, MyRoot);
                Assert.True(UiDriver.WaitFor(() => Shows(Window, "gone.txt")));
                ClickTool(Window, "MyToolFolderNew");
                // The default name of a new folder comes from the language table, so the test
                // builds the path from it.
                string NewFolder = MyRoot + TDFileThumbnailLanguage.FolderControlText[TDFileThumbnailLanguage.FolderControlNewFolderName];
                // The folder exists on disk as soon as the click returns; only the pane is waited
                // for.
                Assert.True(Directory.Exists(NewFolder));
                Assert.True(UiDriver.WaitFor(() => Lists(Window, NewFolder + "/")));
                // The new folder is opened, so the title counts 0 files.
                Assert.True(UiDriver.WaitFor(() => Tool(Window, "MyToolFileTitle").Text == "0" + " " + TDFileThumbnailLanguage.ThumbnailWindowText[30]));

                ClickFolder(Window, MyRoot);
                Assert.True(UiDriver.WaitFor(() => Shows(Window, "gone.txt")));
                // The file must be marked before the delete tool acts on it.
                ClickFile(Window, "gone.txt");
                ClickTool(Window, "MyToolFileDelete");
                // Both the disk and the pane must lose the file.
                Assert.True(UiDriver.WaitFor(() => !File.Exists(MyRoot + "gone.txt") && !Shows(Window, "gone.txt")));
            }));
        }

        // A folder dragged onto a folder that holds one of the same name: the exchange window lists
        // the failure; Repeat with nothing marked does nothing; marked and repeated with "combine",
        // then with "overwrite", it merges the folders; a name suffix moves the next one beside it.
        [Fact]
        public void ExchangeWindowMergesOverwritesAndAddsSuffix()
        {
            // Both A and B have Docs and Pics, so moving either one into B fails. The two
            // notes.txt files differ in content to show which one won, and a.txt exists only in A
            // to show that the folders were merged.
            Directory.CreateDirectory(MyRoot + "A/Docs");
            Directory.CreateDirectory(MyRoot + "A/Pics");
            Directory.CreateDirectory(MyRoot + "B/Docs");
            Directory.CreateDirectory(MyRoot + "B/Pics");
            File.WriteAllText(MyRoot + "A/Docs/notes.txt", "from A");
            File.WriteAllText(MyRoot + "A/Docs/a.txt", "a");
            File.WriteAllText(MyRoot + "A/Pics/p.txt", "p");
            File.WriteAllText(MyRoot + "B/Docs/notes.txt", "from B");
            // Opened on A without a slash; its row is still named "A/".
            UiDriver.RunSta(() => UiDriver.RunModal(() => TDFileThumbnailWindow.ShowDialog(TDFileThumbnailAction.Nothing, MyRoot + "A"), Window =>
            {
                Assert.True(UiDriver.WaitFor(() => Folders(Window).SelectCount == 1));
                ExpandFolder(Window, MyRoot + "A/");
                // Dropping A/Docs on B moves it: A/Docs is gone once the run succeeds.
                DragFolder(Window, MyRoot + "A/Docs/", MyRoot + "B/");
                Assert.True(UiDriver.WaitFor(() => Exchange().Visible && ExchangeErrors().Count == 1));
                // The single failure is that the destination folder already exists.
                Assert.Equal(IOSystemErrorType.DestinationExits, ExchangeErrors()[0].Error);
                // Closed after a failed run, the window releases the run as OK does
                UiDriver.ClickFrameButton(Exchange(), TDWindowFieldType.ButtonClose);
                Assert.Empty(ExchangeErrors());
                DragFolder(Window, MyRoot + "A/Docs/", MyRoot + "B/");
                Assert.True(UiDriver.WaitFor(() => Exchange().Visible && ExchangeErrors().Count == 1));
                // The expand button shows the list of failed items
                if (!((TDMainExpandedControl)((TDWindowUser)Exchange()).Device.MainControl).Expanded) UiDriver.ClickFrameButton(Exchange(), TDWindowFieldType.ButtonExpand);

                // Repeat acts only on marked items; with none marked the failure stays as it was.
                UiDriver.ClickControl(Exchange(), ExchangePart("MyButtonRepeat"));
                Assert.Single(ExchangeErrors());

                SelectAllErrors();
                // The folder override box lets the folders combine. The repeat then gets into
                // B/Docs but stops at the clashing notes.txt, which is reported as Exits, and B's
                // copy is left unchanged.
                UiDriver.ClickControl(Exchange(), ExchangePart("MyCheckedDirectoryOverride"), 8);
                UiDriver.ClickControl(Exchange(), ExchangePart("MyButtonRepeat"));
                Assert.True(UiDriver.WaitFor(() => ExchangeErrors().Count == 1 && ExchangeErrors()[0].Error == IOSystemErrorType.Exits));
                Assert.Equal("from B", File.ReadAllText(MyRoot + "B/Docs/notes.txt"));

                SelectAllErrors();
                // The file override box lets the clashing file be overwritten. The run then
                // finishes: A's notes.txt replaces B's, a.txt arrives, A/Docs is removed, and no
                // failures are left.
                UiDriver.ClickControl(Exchange(), ExchangePart("MyCheckedFileOverride"), 8);
                UiDriver.ClickControl(Exchange(), ExchangePart("MyButtonRepeat"));
                Assert.True(UiDriver.WaitFor(ExchangeStopped));
                Assert.False(Directory.Exists(MyRoot + "A/Docs"));
                Assert.Empty(ExchangeErrors());
                Assert.Equal("from A", File.ReadAllText(MyRoot + "B/Docs/notes.txt"));
                Assert.True(File.Exists(MyRoot + "B/Docs/a.txt"));
                UiDriver.ClickControl(Exchange(), ExchangePart("MyButtonOK"));
                // OK hides the exchange window.
                Assert.False(Exchange().Visible);

                DragFolder(Window, MyRoot + "A/Pics/", MyRoot + "B/");
                Assert.True(UiDriver.WaitFor(() => Exchange().Visible && ExchangeErrors().Count == 1));
                SelectAllErrors();
                // The suffix box is clicked to edit it; "_b" is typed and Enter confirms it.
                UiDriver.ClickControl(Exchange(), ExchangePart("MyValueExtend"), 10);
                UiDriver.Type(Exchange(), "_b\r");
                // Extend adds the suffix to each marked item's destination, so B/Pics becomes
                // B/Pics_b, and the repeat moves the folder there without any clash.
                UiDriver.ClickControl(Exchange(), ExchangePart("MyButtonExtend"));
                Assert.Equal(MyRoot + "B/Pics_b", ExchangeErrors()[0].Destination);
                UiDriver.ClickControl(Exchange(), ExchangePart("MyButtonRepeat"));
                Assert.True(UiDriver.WaitFor(ExchangeStopped));
                Assert.True(File.Exists(MyRoot + "B/Pics_b/p.txt"));
                UiDriver.ClickControl(Exchange(), ExchangePart("MyButtonOK"));
            }));
        }

        // Open: the open window of a file without entries opens in edit mode; a new entry made in
        // the setting window, applied and picked runs its program with the file's command line.
        [Fact]
        public void OpenWithRunsTheProgramOfTheEntry()
        {
            // An extension of its own, so no entry is kept from an earlier run
            string Name = "a.t" + Guid.NewGuid().ToString("N").Substring(0, 6);
            // The file's extension is unique to this run; see the comment above.
            File.WriteAllText(MyRoot + Name, "aaaa");
            UiDriver.RunSta(() => UiDriver.RunModal(() => TDFileThumbnailWindow.ShowDialog(TDFileThumbnailAction.Nothing, MyRoot), Window =>
            {
                Assert.True(UiDriver.WaitFor(() => Shows(Window, Name)));
                ClickFile(Window, Name);
                // Each window is modal, so every level is opened inside RunModal, and its callback
                // gets that window's Form.
                UiDriver.RunModal(() => ClickTool(Window, "MyToolFileOpen"), Open =>
                {
                    object OpenWindow = UiDriver.Get<object>(typeof(TDFileThumbnailOpenWindow), "MyOpenWindow");
                    // With no entries, the open window starts with its setting tool selected,
                    // which is edit mode.
                    Assert.True(UiDriver.Get<TDMainToolItem>(OpenWindow, "MyToolSetting").Select);
                    UiDriver.RunModal(() => ClickTool(Open, OpenWindow, "MyToolNew"), Setting =>
                    {
                        object SettingWindow = UiDriver.Get<object>(typeof(TDFileThumbnailOpenSettingWindow), "MySettingWindow");
                        UiDriver.ClickControl(Setting, UiDriver.Get<object>(SettingWindow, "MyValueDescription"), 10);
                        // Each field is clicked to edit it, and Enter commits the text.
                        UiDriver.Type(Setting, "Copy %n\r");
                        UiDriver.ClickControl(Setting, UiDriver.Get<object>(SettingWindow, "MyValueExecute"), 10);
                        UiDriver.Type(Setting, "/bin/cp\r");
                        UiDriver.ClickControl(Setting, UiDriver.Get<object>(SettingWindow, "MyValueCommand"), 10);
                        // End keeps the command text already in the box and appends to it.
                        UiDriver.Key(Setting, Keys.End);
                        // The result checked below is MyRoot + "a.copy" for the file "a.t…", so %d
                        // expands to the folder with its slash and %n to the name without its
                        // extension.
                        UiDriver.Type(Setting, " %d%n.copy\r");
                        // Apply saves the entry and closes the setting window, which ends this
                        // RunModal.
                        UiDriver.ClickControl(Setting, UiDriver.Get<object>(SettingWindow, "MyButtonApply"));
                    });
                    ClickTool(Open, OpenWindow, "MyToolApply");
                    // Clicking the setting tool again leaves edit mode, so a click on an item runs
                    // it.
                    ClickTool(Open, OpenWindow, "MyToolSetting");
                    object List = UiDriver.Get<object>(OpenWindow, "MyListControl");
                    Rectangle Rect = UiDriver.Get<Rectangle>(List, "MyDisplayRect");
                    int Height = UiDriver.Get<int>(List, "MyItemHeight");
                    // The click lands on the middle of the list's second item: Rect.Y + Height +
                    // Height / 2.
                    UiDriver.Click(Open, Rect.X + 20, Rect.Y + Height + Height / 2);
                });
                // cp runs on its own, so the copy is polled for.
                Assert.True(UiDriver.WaitFor(() => File.Exists(MyRoot + "a.copy")));
                // The open window keeps the file's entry.
                Assert.True(TDFileThumbnailOpenWindow.ContainsItem(MyRoot + Name));
            }));
        }

        // The panel tools show the count and size of the marked files and of the marked folder's
        // content; the preview button shows the picture, a click on it the player.
        [Fact]
        public void InfoPanelAndPreviewShowTheSelection()
        {
            MakePicture("wide.png");
            File.WriteAllText(MyRoot + "b.txt", "0123456789");
            long PictureSize = new FileInfo(MyRoot + "wide.png").Length;
            UiDriver.RunSta(() => UiDriver.RunModal(() => TDFileThumbnailWindow.ShowDialog(TDFileThumbnailAction.Nothing, MyRoot), Window =>
            {
                Assert.True(UiDriver.WaitFor(() => Files(Window).RowCount == 2));
                // Opens both info panels.
                ClickTool(Window, "MyToolFilePanel");
                ClickTool(Window, "MyToolFolderPanel");
                ClickFile(Window, "b.txt");
                // The label starts with the count of marked files (1) and ends with their size;
                // b.txt holds 10 characters.
                Assert.StartsWith("1 ", UiDriver.Get<TDLabelControl>(Files(Window), "MyLabelCount").Text);
                Assert.EndsWith("10 Bytes", UiDriver.Get<TDLabelControl>(Files(Window), "MyLabelCount").Text);
                // The folder label counts 0 subfolders and then the root's 2 files.
                string FolderText = "0 " + TDFileThumbnailLanguage.FolderControlText[TDFileThumbnailLanguage.FolderControlPanelLabelDirCount] + ", 2 ";
                Assert.True(UiDriver.WaitFor(() => UiDriver.Get<TDLabelControl>(Folders(Window), "MyLabelCount").Text.StartsWith(FolderText)));
                // A second click on each tool closes its panel again before the file pane is
                // scanned.
                ClickTool(Window, "MyToolFilePanel");
                ClickTool(Window, "MyToolFolderPanel");

                // The preview button is there once the thumbnail is made
                Assert.True(UiDriver.WaitFor(() => FileRows(Window).Find(Row => Row.Name == "wide.png").UpdateID == 1));
                // FilePoint leaves the mouse over the preview button, and that hover makes the
                // preview show.
                Point Preview = FilePoint(Window, "wide.png", TDImageGroupHoverType.ItemButtonPreview);
                // The preview image is loaded asynchronously after the hover.
                Assert.True(UiDriver.WaitFor(() => Files(Window).PreviewShow && UiDriver.Get<TDDrawImage>(Files(Window), "PlayerImage") != null));
                TDDrawImage Image = UiDriver.Get<TDDrawImage>(Files(Window), "PlayerImage");
                Assert.Equal(Color.Red.ToArgb(), UiDriver.Get<Bitmap>(Image, "Bitmap").GetPixel(Image.Width / 2, Image.Height / 2).ToArgb());
                // A click on the preview button opens the player.
                UiDriver.Click(Window, Preview.X, Preview.Y);
                Assert.True(UiDriver.WaitFor(() => Files(Window).PlayerShow));
            }));
        }

        // A drag in the margin of the thumbnails marks whole rows: from the second row up to the first
        // and then, in one move, down to the third, it ends with the second and third rows marked.
        [Fact]
        public void MarginDragMarksWholeThumbnailRows()
        {
            // 30 pictures fill several thumbnail rows; the two-digit names keep p00 to p29 in
            // order.
            for (int Index = 0; Index < 30; Index++) MakePicture("p" + Index.ToString("00") + ".png");
            UiDriver.RunSta(() => UiDriver.RunModal(() => TDFileThumbnailWindow.ShowDialog(TDFileThumbnailAction.Nothing, MyRoot), Window =>
            {
                Assert.True(UiDriver.WaitFor(() => Files(Window).RowCount == 30));
                Point[] Margin = new Point[3];
                for (int Line = 0; Line < 3; Line++)
                {
                    // For each of the first three thumbnail rows, a point is found in the row
                    // margin (MultiSelect hover) whose hovered row index is Line.
                    Margin[Line] = PanePoint(Window, "margin " + Line, (Row, Hover) => Hover == TDImageGroupHoverType.MultiSelect && UiDriver.Get<int>(Files(Window), "MyThumbnailHoverIndexY") == Line);
                }
                // The button is pressed on row 1, moved up over row 0 and then down to row 2 with
                // the button held, and released there.
                UiDriver.MouseDown(Window, Margin[1].X, Margin[1].Y);
                UiDriver.MouseMove(Window, Margin[0].X, Margin[0].Y, MouseButtons.Left);
                UiDriver.MouseMove(Window, Margin[2].X, Margin[2].Y, MouseButtons.Left);
                UiDriver.MouseUp(Window, Margin[2].X, Margin[2].Y);
                // CountX is the number of thumbnails on each row of the first group.
                int CountX = ((TDImageGroupItem)UiDriver.Get<IList>(Files(Window), "MyItemList")[0]).ThumbnailImageCountX;
                List<TDFileGroupRow> Rows = FileRows(Window);
                // Range(CountX, 2 * CountX) lists the indices of rows 1 and 2; with CountX 5 that
                // is 5 to 14. Row 0 must be unmarked again after the drag turned back.
                Assert.Equal(Enumerable.Range(CountX, 2 * CountX), Enumerable.Range(0, Rows.Count).Where(Index => Rows[Index].Selected));
            }));
        }

        // A click on the player's stop button stops a sound that plays, also when the player reports
        // its stop before the button is let go; only a click on a stopped player closes it.
        [Fact]
        public void PlayerStopButtonStopsASound()
        {
            using (BinaryWriter Writer = new BinaryWriter(File.Create(MyRoot + "tone.wav")))
            {
                // 30 s of silence, 8 kHz 16-bit mono
                Writer.Write(System.Text.Encoding.ASCII.GetBytes("RIFF"));
                // The RIFF size is the 36 header bytes after it plus the data. The data is 30 s ×
                // 8000 samples × 2 bytes = 480000.
                Writer.Write(36 + 480000);
                Writer.Write(System.Text.Encoding.ASCII.GetBytes("WAVEfmt "));
                // The fmt chunk: size 16; format 1 (PCM) and 1 channel packed in one int; 8000 Hz;
                // 16000 bytes per second (8000 × 2); block align 2 and 16 bits per sample packed
                // in one int.
                foreach (int Value in new[] { 16, 1 | 1 << 16, 8000, 16000, 2 | 16 << 16 }) Writer.Write(Value);
                Writer.Write(System.Text.Encoding.ASCII.GetBytes("data"));
                Writer.Write(480000);
                Writer.Write(new byte[480000]);
            }
            UiDriver.RunSta(() => UiDriver.RunModal(() => TDFileThumbnailWindow.ShowDialog(TDFileThumbnailAction.Nothing, MyRoot), Window =>
            {
                // The sound row also needs UpdateID 1 before its preview button is offered.
                Assert.True(UiDriver.WaitFor(() => FileRows(Window).Find(Row => Row.Name == "tone.wav")?.UpdateID == 1));
                Point Preview = FilePoint(Window, "tone.wav", TDImageGroupHoverType.ItemButtonPreview);
                UiDriver.Click(Window, Preview.X, Preview.Y);
                // The preview click starts playback straight away.
                Assert.True(UiDriver.WaitFor(() => Files(Window).PlayerShow && Files(Window).PlayerState == TDImageGroupPlayerState.Play));
                Point Stop = PanePoint(Window, "the stop button", (Row, Hover) => Hover == TDImageGroupHoverType.StopButton);
                UiDriver.MouseDown(Window, Stop.X, Stop.Y);
                // Pressing the stop button already stops the sound, before the button is released.
                Assert.True(UiDriver.WaitFor(() => Files(Window).PlayerState == TDImageGroupPlayerState.Stop));
                UiDriver.MouseUp(Window, Stop.X, Stop.Y);
                // Releasing over the same button after the stop must not close the player.
                Assert.True(Files(Window).PlayerShow);
                // A full click on a player that is already stopped closes it.
                UiDriver.Click(Window, Stop.X, Stop.Y);
                Assert.False(Files(Window).PlayerShow);
            }));
        }

        // The info panel's read-only box takes the marked file's write permission away.
        [Fact]
        public void InfoPanelSetsTheAttribute()
        {
            File.WriteAllText(MyRoot + "a.txt", "a");
            UiDriver.RunSta(() => UiDriver.RunModal(() => TDFileThumbnailWindow.ShowDialog(TDFileThumbnailAction.Nothing, MyRoot), Window =>
            {
                Assert.True(UiDriver.WaitFor(() => Shows(Window, "a.txt")));
                ClickTool(Window, "MyToolFilePanel");
                ClickFile(Window, "a.txt");
                // Boxes: archive, hidden, not indexed, offline, read-only, system, temporary
                UiDriver.ClickControl(Window, UiDriver.Get<TDCheckedControl[]>(Files(Window), "MyAttributeArray")[4], 8);
                // Closes the panel again before the dialog ends.
                ClickTool(Window, "MyToolFilePanel");
            }));
            // Mono run as root never reports read-only, so the mode is read with stat
            ProcessStartInfo Info = new ProcessStartInfo("stat", "-c %a \"" + MyRoot + "a.txt\"") { UseShellExecute = false, RedirectStandardOutput = true };
            // stat -c %a prints the octal permission bits; 444 means read for everyone and write
            // for no one.
            using (Process Stat = Process.Start(Info)) Assert.Equal("444", Stat.StandardOutput.ReadToEnd().Trim());
        }

        // A click on a file's name opens the editor under the mouse; Enter with the mouse still
        // there renames the file on disk.
        [Fact]
        public void NameCellRenamesTheFile()
        {
            File.WriteAllText(MyRoot + "notes.txt", "notes");
            MakePicture("wide.png");
            UiDriver.RunSta(() => UiDriver.RunModal(() => TDFileThumbnailWindow.ShowDialog(TDFileThumbnailAction.Nothing, MyRoot), Window =>
            {
                Assert.True(UiDriver.WaitFor(() => Shows(Window, "notes.txt")));
                // ItemTextEdit is the part of the name that opens the editor when clicked.
                Point Point = FilePoint(Window, "notes.txt", TDImageGroupHoverType.ItemTextEdit);
                UiDriver.Click(Window, Point.X, Point.Y);
                UiDriver.Key(Window, Keys.End);
                // The expected notes2.txt shows that End leaves the caret before the extension,
                // and Enter with the mouse still on the name commits the rename.
                UiDriver.Type(Window, "2\r");
                Assert.True(UiDriver.WaitFor(() => File.Exists(MyRoot + "notes2.txt") && Shows(Window, "notes2.txt")));
            }));
        }

        // A group sorted by a column head stays so sorted when the folder is read again, and a
        // second click on the head reverses that order.
        [Fact]
        public void ColumnSortStaysWhenTheFolderChanges()
        {
            // Sizes of 3, 10 and 1 bytes give a size order that differs from the name order.
            File.WriteAllText(MyRoot + "a.txt", "aaa");
            File.WriteAllText(MyRoot + "b.txt", "bbbbbbbbbb");
            File.WriteAllText(MyRoot + "c.txt", "c");
            UiDriver.RunSta(() => UiDriver.RunModal(() => TDFileThumbnailWindow.ShowDialog(TDFileThumbnailAction.Nothing, MyRoot), Window =>
            {
                // Joins the names in pane order, so an order can be compared as one string.
                Func<string> Names = () => string.Join(" ", FileRows(Window).ConvertAll(Row => Row.Name));
                Assert.True(UiDriver.WaitFor(() => Names() == "a.txt b.txt c.txt"));
                ClickPane(Window, TDImageGroupHoverType.ButtonColumn);
                // The sort heads sit in the group's tool row, which is opened if it is closed.
                if (!UiDriver.Get<IList>(Files(Window), "MyItemList").Cast<TDImageGroupItem>().First().ExpandedTool) ClickPane(Window, TDImageGroupHoverType.ButtonToolExpanded);
                // Ascending by size: c (1), a (3), b (10).
                ClickPane(Window, TDImageGroupHoverType.ToolColumnSort, TDFileGroup.ToolColumnIndexSize);
                Assert.Equal("c.txt a.txt b.txt", Names());
                // d (2 bytes) arrives with the re-read and is placed between c and a, so the size
                // order holds.
                File.WriteAllText(MyRoot + "d.txt", "dd");
                Assert.True(UiDriver.WaitFor(() => Shows(Window, "d.txt")));
                Assert.Equal("c.txt d.txt a.txt b.txt", Names());
                // A second click on the same head reverses the order.
                ClickPane(Window, TDImageGroupHoverType.ToolColumnSort, TDFileGroup.ToolColumnIndexSize);
                Assert.Equal("b.txt a.txt d.txt c.txt", Names());
            }));
        }

        // Closing saves the split and the size; the next browser window opens with them.
        [Fact]
        public void CloseSavesLayoutForNextWindow()
        {
            UiDriver.RunSta(() =>
            {
                double Factor = 0;
                UiDriver.RunModal(() => TDFileThumbnailWindow.ShowDialog(TDFileThumbnailAction.Nothing, MyRoot), Window =>
                {
                    ((TDWindowUser)Window).Device.ResizeWindow(Window.Left, Window.Top, 900, 640);
                    TDSplitControl Split = UiDriver.Get<TDSplitControl>(Browser(Window), "MySplit");
                    Rectangle Display = UiDriver.Get<Rectangle>(Split, "MyDisplayRect");
                    Rectangle Move = UiDriver.Get<Rectangle>(Split, "MySpliterMoveRect");
                    // X is the middle of the splitter handle; it is dragged 90 pixels to the
                    // right, 40 pixels below the top.
                    int X = Display.X + Move.X + Move.Width / 2;
                    UiDriver.Drag(Window, X, Display.Y + 40, X + 90, Display.Y + 40);
                    // The factor is read before closing, since the window is gone afterwards.
                    Factor = Split.SpliterFactor;
                    // ClickClose must succeed, because closing is what saves the layout.
                    Assert.True(UiDriver.ClickClose(Window));
                });
                Assert.InRange(Factor, 0.35, 0.6);
                // The next window is built without being shown; its size and split come from what
                // was saved.
                TDFileThumbnailWindow Next = new TDFileThumbnailWindow(true, TDFileThumbnailType.Standard);
                Assert.Equal(new Size(900, 640), Next.WindowUser.Size);
                // The factors are compared to 6 decimal places.
                Assert.Equal(Factor, UiDriver.Get<TDSplitControl>(Next, "MySplit").SpliterFactor, 6);
                // The window was never shown, so it is disposed by hand.
                Next.WindowUser.Dispose();
            });
        }

        // The chooser returns what was picked: a single file through its entry box and OK, folders
        // gathered into the list with Insert, and a folder made with the new-folder tool.
        [Fact]
        public void ChooserReturnsThePickedPaths()
        {
            Directory.CreateDirectory(MyRoot + "One");
            Directory.CreateDirectory(MyRoot + "Two");
            File.WriteAllText(MyRoot + "a.txt", "a");
            // The path has no trailing slash: the CreateFolder result names it that way, while its
            // folder row adds one.
            string Made = MyRoot + TDFileThumbnailLanguage.FolderControlText[TDFileThumbnailLanguage.FolderControlNewFolderName];
            UiDriver.RunSta(() =>
            {
                string[] Result = null;
                // ShowDialog returns the picked paths; the result is assigned inside the lambda
                // that shows the dialog.
                UiDriver.RunModal(() => Result = TDFileThumbnailWindow.ShowDialog(TDFileThumbnailAction.OpenSingleFile, MyRoot), Window =>
                {
                    Assert.True(UiDriver.WaitFor(() => Shows(Window, "a.txt")));
                    ClickFile(Window, "a.txt");
                    // OK returns the marked file as a full path.
                    UiDriver.ClickControl(Window, UiDriver.Get<object>(Browser(Window), "MyButtonOK"));
                });
                Assert.Equal(new[] { MyRoot + "a.txt" }, Result);

                UiDriver.RunModal(() => Result = TDFileThumbnailWindow.ShowDialog(TDFileThumbnailAction.OpenMultiFolder, MyRoot), Window =>
                {
                    Assert.True(UiDriver.WaitFor(() => Folders(Window).SelectCount == 1));
                    ExpandFolder(Window, MyRoot);
                    // Each folder is selected and then inserted; the result keeps the insertion
                    // order.
                    foreach (string Name in new[] { "One/", "Two/" })
                    {
                        ClickFolder(Window, MyRoot + Name);
                        UiDriver.ClickControl(Window, UiDriver.Get<object>(Browser(Window), "MyButtonInsert"));
                    }
                    UiDriver.ClickControl(Window, UiDriver.Get<object>(Browser(Window), "MyButtonOK"));
                });
                // Picked folders are returned with a trailing slash.
                Assert.Equal(new[] { MyRoot + "One/", MyRoot + "Two/" }, Result);

                UiDriver.RunModal(() => Result = TDFileThumbnailWindow.ShowDialog(TDFileThumbnailAction.CreateFolder, MyRoot), Window =>
                {
                    Assert.True(UiDriver.WaitFor(() => Folders(Window).SelectCount == 1));
                    // The new-folder tool makes the folder and then selects it, which is what OK
                    // returns.
                    ClickTool(Window, "MyToolFolderNew");
                    // The folder pane selects the new folder once it has read it
                    Assert.True(UiDriver.WaitFor(() => Folders(Window).SelectList.Exists(Row => ((TDFolderRow)Row).Path == Made + "/")));
                    UiDriver.ClickControl(Window, UiDriver.Get<object>(Browser(Window), "MyButtonOK"));
                });
                Assert.Equal(new[] { Made }, Result);
            });
        }

        /// <summary>
        /// Runs one exchange item on a new TDExchangeThread with a fresh IOFile, waits for its
        /// ResultEvent, closes the thread and returns the same item, whose Error the run has filled
        /// in. Combine sets CombineDirectory.
        /// </summary>
        private TDExchangeItem RunThread(TDExchangeItem Item, bool Combine)
        {
            TDExchangeThread Thread = new TDExchangeThread(new IOFile());
            Thread.CombineDirectory = Combine;
            ManualResetEventSlim Done = new ManualResetEventSlim();
            // The handler only sets the event; WaitFor polls IsSet, so the run must report within
            // WaitFor's limit or the assertion fails.
            Thread.ResultEvent += (Sender, Object) => Done.Set();
            Thread.Run(Item);
            Assert.True(UiDriver.WaitFor(() => Done.IsSet));
            // The thread is closed only after the result is in.
            Thread.Close();
            return Item;
        }

        // Copying a folder onto an existing one is refused unless combining; a folder is never
        // copied into itself, but may be copied beside itself under a longer name. (How files merge is the IOSystem stand-in's part.)
        [Fact]
        public void FolderCopyCombinesOnlyWhenAllowed()
        {
            Directory.CreateDirectory(MyRoot + "Src/Sub");
            Directory.CreateDirectory(MyRoot + "Dst/Src");
            File.WriteAllText(MyRoot + "Src/Sub/only.txt", "only");
            UiDriver.RunSta(() =>
            {
                // Dst/Src already exists, so without combining the copy is refused and nothing is
                // written.
                TDExchangeItem Refused = RunThread(new TDExchangeItem(false, false, true, IOSystemAction.Copy, "Src", MyRoot + "Src", MyRoot + "Dst/Src", null), false);
                Assert.Equal(IOSystemErrorType.DestinationExits, Refused.Error);
                Assert.False(File.Exists(MyRoot + "Dst/Src/Sub/only.txt"));

                // With combining, the same copy merges Src into Dst/Src.
                RunThread(new TDExchangeItem(false, false, true, IOSystemAction.Copy, "Src", MyRoot + "Src", MyRoot + "Dst/Src", null), true);
                Assert.True(File.Exists(MyRoot + "Dst/Src/Sub/only.txt"));

                // A destination inside the source is refused even with combining, and nothing is
                // made there.
                TDExchangeItem Into = RunThread(new TDExchangeItem(false, false, true, IOSystemAction.Copy, "Src", MyRoot + "Src", MyRoot + "Src/Sub/Src", null), true);
                Assert.Equal(IOSystemErrorType.DestinationExits, Into.Error);
                Assert.False(Directory.Exists(MyRoot + "Src/Sub/Src"));

                // Src2 starts with "Src" but lies beside it, not inside it, so it is copied as a
                // new folder without combining.
                RunThread(new TDExchangeItem(false, false, true, IOSystemAction.Copy, "Src", MyRoot + "Src", MyRoot + "Src2", null), false);
                Assert.True(File.Exists(MyRoot + "Src2/Sub/only.txt"));
            });
        }
    }
}
