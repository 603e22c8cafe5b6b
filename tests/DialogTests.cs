/*
 * Tests for the library's dialogs. Most tests build an arguments object inside UiDriver.RunSta and
 * pass two things to UiDriver.RunModal: the static entry that opens the dialog (ShowDialog, Run or
 * Start), and a callback that drives the window. The callback finds controls and rectangles by
 * reading private fields by name with UiDriver.Get, then clicks, types or presses tool buttons by
 * index. After the dialog returns, the test checks the return value and what was written back into
 * the arguments. The helpers ClickRow, RowTags, Retype and ClickSwatch turn a wanted row, value or
 * colour into screen coordinates and input events. The progress test is the exception: it shows
 * its window over a parent it creates itself.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using TDDraw;
using TDDrawUser;
using Xunit;

namespace TDDrawUser.Tests
{
    /// <summary>
    /// The library's dialogs, each opened through its public entry and driven with mouse and key
    /// events on its window.
    /// </summary>
    public class DialogTests
    {
        // Clicks the first shown row that Match accepts, at XPart of the list's width.
        private static TDRowItem ClickRow(Form Window, TDColumnControl Column, Predicate<TDRowItem> Match, double XPart = 0.1)
        {
            // Rows are tried in the column's enumeration order, and the first one Match accepts is
            // clicked; later matches are ignored.
            foreach (TDRowItem Row in Column)
            {
                if (!Match(Row)) continue;
                Rectangle Rect = UiDriver.Get<Rectangle>(Column, "MyDisplayRect");
                // Vertical centre of the row. Start at the display top, skip the header, add the
                // row index times RowHeight, subtract the scroll offset, then add half a row.
                // Example: Rect.Y 10, header 20, index 3, row height 16, scroll 0 gives 10+20+48+8
                // = 86.
                int Y = Rect.Y + Column.ColumnHeight + Column.GetRowIndex(Row) * Column.RowHeight - Column.ScrollPosY + Column.RowHeight / 2;
                // The helper never scrolls. A row below the visible area fails the test rather
                // than clicking whatever lies at that height.
                Assert.True(Y < Rect.Bottom, "row out of view");
                // XPart sets the horizontal point. With a width of 200 and the default 0.1, the
                // click lands 20 pixels in from Rect.X.
                UiDriver.Click(Window, Rect.X + (int)(Rect.Width * XPart), Y);
                return Row;
            }
            // A predicate that matches nothing is an error, so a wrong tag type or value shows up
            // at once instead of silently clicking nothing.
            throw new InvalidOperationException("no such row");
        }

        /// <summary>
        /// Collects the Tag of every row in enumeration order, so a test can compare both the
        /// contents and the order of a list.
        /// </summary>
        private static List<object> RowTags(TDColumnControl Column)
        {
            List<object> Tags = new List<object>();
            foreach (TDRowItem Row in Column) Tags.Add(Row.Tag);
            return Tags;
        }

        // Clicks in a value field, deletes what it holds and types Text.
        private static void Retype(Form Window, TDValueControl Value, string Text)
        {
            // The click focuses the field, and End puts the caret after the last character so the
            // backspaces below delete backwards through all of it.
            UiDriver.ClickControl(Window, Value);
            UiDriver.Key(Window, Keys.End);
            // One backspace per character of the current value's string form. For a value "/tmp/a"
            // that is six backspaces, leaving the field empty before Text is typed.
            for (int i = Convert.ToString(Value.Value).Length; i > 0; i--) UiDriver.Type(Window, "\b");
            UiDriver.Type(Window, Text);
        }

        // Clicks the swatch of Color in a colour window's fixed palette
        private static void ClickSwatch(Form Window, uint Color)
        {
            // The palette is reached through TDColorWindow's static MyColorWindow field, so a
            // colour window must be open. Window only receives the click.
            TDPaletteControl Palette = UiDriver.Get<TDPaletteControl>(UiDriver.Get<TDColorWindow>(typeof(TDColorWindow), "MyColorWindow"), "MyPaletteDefault");
            // Color must be one of the palette's MyColorList entries for the index to name a
            // swatch.
            int Index = UiDriver.Get<List<uint>>(Palette, "MyColorList").IndexOf(Color);
            // GetItemRect is non-public, so it is invoked through reflection. Its rectangle is
            // relative to the palette's display rectangle, which is why Display's origin is added
            // below.
            Rectangle Item = (Rectangle)typeof(TDPaletteControl).GetMethod("GetItemRect", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).Invoke(Palette, new object[] { Index });
            Rectangle Display = UiDriver.Get<Rectangle>(Palette, "MyDisplayRect");
            UiDriver.Click(Window, Display.X + Item.X + Item.Width / 2, Display.Y + Item.Y + Item.Height / 2);
        }

        // Picks a font family other than the current one, its bold style, a size and underline in
        // the font window (the installed fonts come from TDFontThread); Apply returns that font.
        [Fact]
        public void FontWindowReturnsTheChosenFont()
        {
            // Arguments are made after TDGlobalSetting.LoadValues, as in a program (they take its zoom)
            TDFontArgs Args = null;
            // Declared outside the STA callback so the asserts after RunSta can read what the
            // callback stored.
            string Family = null;
            bool Result = false;
            // The asserts below RunSta rely on the dialog having finished, with Args, Family and
            // Result already set.
            UiDriver.RunSta(() =>
            {
                Args = new TDFontArgs();
                // The starting font is DejaVu Sans, regular, 14 pixels. Choosing another family,
                // bold, size 12 and underline therefore changes every part of it.
                Args.Install(new TDDrawFont("DejaVu Sans", 14, FontStyle.Regular, GraphicsUnit.Pixel));
                UiDriver.RunModal(() => Result = TDFontWindow.ShowDialog(Args), Window =>
                {
                    TDFontWindow Dialog = UiDriver.Get<TDFontWindow>(typeof(TDFontWindow), "MyFontWindow");
                    // The font column is read only after MyStart has become false. If that never
                    // happens, the test fails with "fonts not loaded".
                    Assert.True(UiDriver.WaitFor(() => !UiDriver.Get<bool>(Dialog, "MyStart")), "fonts not loaded");
                    TDColumnControl Fonts = UiDriver.Get<TDColumnControl>(Dialog, "MyColumnFont");
                    // At least two rows are needed, because the row clicked next must differ from
                    // the starting family.
                    Assert.True(Fonts.RowCount > 1);
                    // The chosen family is remembered from the clicked row's tag, since the test
                    // does not know which fonts are installed.
                    Family = ((TDDrawFont)ClickRow(Window, Fonts, Row => ((TDDrawFont)Row.Tag).Name != "DejaVu Sans").Tag).Name;
                    // Style rows carry a FontStyle tag and size rows an int tag, so each row is
                    // matched by casting its Tag.
                    ClickRow(Window, UiDriver.Get<TDColumnControl>(Dialog, "MyColumnStyle"), Row => (FontStyle)Row.Tag == FontStyle.Bold);
                    ClickRow(Window, UiDriver.Get<TDColumnControl>(Dialog, "MyColumnSize"), Row => (int)Row.Tag == 12);
                    // Clicking the underline box adds Underline to the bold style. The result is
                    // expected as Bold | Underline.
                    UiDriver.ClickControl(Window, UiDriver.Get<TDCheckedControl>(Dialog, "MyCheckedUnderline"));
                    // The preview is checked before Apply, so a wrong preview is told apart from a
                    // wrong returned font.
                    TDDrawFont Preview = UiDriver.Get<TDFontPreviewControl>(Dialog, "MyFontPreview").Font;
                    Assert.Equal(Family, Preview.Name);
                    Assert.Equal(FontStyle.Bold | FontStyle.Underline, Preview.Style);
                    // In the font window, tool 0 is the one that ends with the font returned.
                    UiDriver.ClickTool(Window, 0);
                });
            });
            Assert.True(Result);
            Assert.Equal(Family, Args.Font.Name);
            Assert.Equal(FontStyle.Bold | FontStyle.Underline, Args.Font.Style);
            Assert.Equal(12f, Args.Font.Size);
            // The returned font must be the very instance stored in FontDictionary under its
            // EqualString key, not an equal copy.
            Assert.Same(Args.Font, Args.FontDictionary[Args.Font.EqualString]);
        }

        // A swatch of the fixed palette, then the alpha line, give the colour that Apply returns.
        [Fact]
        public void ColorWindowReturnsPaletteColorWithAlpha()
        {
            TDColorArgs Args = null;
            bool Result = false;
            UiDriver.RunSta(() =>
            {
                Args = new TDColorArgs();
                // The starting colour 0xFF102030 is far from red, so the swatch click is visible
                // in the result.
                Args.Install(true, 0xFF102030);
                UiDriver.RunModal(() => Result = TDColorWindow.ShowDialog(Args), Window =>
                {
                    ClickSwatch(Window, 0xFFFF0000);
                    TDColorWindow Dialog = UiDriver.Get<TDColorWindow>(typeof(TDColorWindow), "MyColorWindow");
                    TDColorChooseControl Chooser = UiDriver.Get<TDColorChooseControl>(Dialog, "MyColor");
                    // SelectColor is checked before the alpha click, which shows the swatch was
                    // taken on its own.
                    Assert.Equal(0xFFFF0000u, Chooser.SelectColor);
                    Rectangle Alpha = UiDriver.Get<Rectangle>(Chooser, "MyAlphaRect");
                    Rectangle Display = UiDriver.Get<Rectangle>(Chooser, "MyDisplayRect");
                    // Clicks the centre of the alpha strip. The strip's rectangle is relative to
                    // the chooser's display rectangle, like the palette items.
                    UiDriver.Click(Window, Display.X + Alpha.X + Alpha.Width / 2, Display.Y + Alpha.Y + Alpha.Height / 2);
                    // In the colour window, tool 5 closes it with the colour applied.
                    UiDriver.ClickTool(Window, 5);
                });
            });
            Assert.True(Result);
            // The low 24 bits hold the RGB part, which must stay pure red after the alpha change.
            Assert.Equal(0xFF0000u, Args.Color & 0xFFFFFF);
            // The top byte is alpha. A click at mid-strip is expected near half, 0x80 = 128; the
            // range 0x70 to 0x90 leaves room for pixel rounding.
            Assert.InRange(Args.Color >> 24, 0x70u, 0x90u);
            // The chosen colour is stored as the foreground colour, and SelectBackground stays
            // false.
            Assert.Equal(Args.Color, Args.ForegroundColor);
            Assert.False(Args.SelectBackground);
        }

        // A colour typed in hexadecimal, D digits included, is what Apply returns.
        [Fact]
        public void ColorWindowTakesATypedColor()
        {
            TDColorArgs Args = null;
            UiDriver.RunSta(() =>
            {
                Args = new TDColorArgs();
                Args.Install(true, 0xFF102030);
                UiDriver.RunModal(() => TDColorWindow.ShowDialog(Args), Window =>
                {
                    TDColorChooseControl Chooser = UiDriver.Get<TDColorChooseControl>(UiDriver.Get<TDColorWindow>(typeof(TDColorWindow), "MyColorWindow"), "MyColor");
                    Rectangle Text = UiDriver.Get<Rectangle>(Chooser, "MyTextRect");
                    Rectangle Display = UiDriver.Get<Rectangle>(Chooser, "MyDisplayRect");
                    // Clicks the centre of the chooser's text field so the typed keys go there.
                    UiDriver.Click(Window, Display.X + Text.X + Text.Width / 2, Display.Y + Text.Y + Text.Height / 2);
                    UiDriver.Key(Window, Keys.End);
                    // Ten backspaces cover the eight hex digits expected in the field. The
                    // carriage return commits "FFDD0000" before tool 5 applies it.
                    UiDriver.Type(Window, new string('\b', 10) + "FFDD0000\r");
                    UiDriver.ClickTool(Window, 5);
                });
            });
            // The whole ARGB value is compared, alpha included.
            Assert.Equal(0xFFDD0000u, Args.Color);
        }

        // The text window edits the text, sets the alignment and opens the colour and font windows
        // from its tools; Apply returns all of it in the arguments.
        [Fact]
        public void FontTextWindowEditsTextAndOpensColorAndFontWindows()
        {
            TDFontTextArgs Args = null;
            bool Result = false;
            UiDriver.RunSta(() =>
            {
                Args = new TDFontTextArgs();
                Args.InstallFont("DejaVu Sans", 16);
                Args.InstallColor(false, 0xFF000080);
                Args.UseTextAlignment = true;
                // The text is two rows, "Hello" and "World", joined by the platform new line.
                Args.InstallTextArray("Hello" + Environment.NewLine + "World");
                UiDriver.RunModal(() => Result = TDFontTextWindow.ShowDialog(Args), Window =>
                {
                    // A click past the end of the second row puts the caret there
                    TDTextControl Text = (TDTextControl)UiDriver.Frame(Window).MainControl;
                    Rectangle Rect = UiDriver.Get<Rectangle>(Text, "MyDisplayRect");
                    int RowHeight = UiDriver.Get<int>(Text, "MyRowHeight");
                    // The y value lands one and a half rows below the top padding, which is the
                    // middle of the second row. With a RowHeight of 20, that is 30 pixels below
                    // the padding.
                    UiDriver.Click(Window, Rect.X + Rect.Width / 2, Rect.Y + UiDriver.Get<Padding>(Text, "MyBorderPadding").Top + RowHeight * 3 / 2);
                    // The typed "!" ends the second row, which is expected as "World!".
                    UiDriver.Type(Window, "!");
                    // Tool 6 sets the alignment, which is expected as Center at the end.
                    UiDriver.ClickTool(Window, 6);

                    // Tool 1 opens the colour window as a nested modal dialog, and the inner
                    // callback drives it with its own window.
                    UiDriver.RunModal(() => UiDriver.ClickTool(Window, 1), Colors =>
                    {
                        ClickSwatch(Colors, 0xFFFF0000);
                        UiDriver.ClickTool(Colors, 5);
                    });
                    // The text control takes the new colour as soon as the colour window closes,
                    // before the outer dialog is applied.
                    Assert.Equal(0xFFFF0000u, Text.TextColor);

                    // Tool 2 opens the font window. Only the style is changed there, so the name
                    // and the 16-pixel size carry through.
                    UiDriver.RunModal(() => UiDriver.ClickTool(Window, 2), Fonts =>
                    {
                        TDFontWindow Dialog = UiDriver.Get<TDFontWindow>(typeof(TDFontWindow), "MyFontWindow");
                        Assert.True(UiDriver.WaitFor(() => !UiDriver.Get<bool>(Dialog, "MyStart")), "fonts not loaded");
                        ClickRow(Fonts, UiDriver.Get<TDColumnControl>(Dialog, "MyColumnStyle"), Row => (FontStyle)Row.Tag == FontStyle.Italic);
                        UiDriver.ClickTool(Fonts, 0);
                    });
                    Assert.Equal(FontStyle.Italic, Text.Font.Style);
                    // Tool 0 applies the text window.
                    UiDriver.ClickTool(Window, 0);
                });
            });
            Assert.True(Result);
            // The edited text comes back split into rows.
            Assert.Equal(new[] { "Hello", "World!" }, Args.TextArray);
            Assert.Equal(TDTextAlignment.Center, Args.TextAlignment);
            Assert.Equal(0xFFFF0000u, Args.ColorArgs.Color);
            // The applied colour is also added to the colour arguments' ColorDictionary.
            Assert.True(Args.ColorArgs.ColorDictionary.ContainsKey(0xFFFF0000));
            Assert.Equal("DejaVu Sans", Args.FontArgs.Font.Name);
            Assert.Equal(FontStyle.Italic, Args.FontArgs.Font.Style);
            Assert.Equal(16f, Args.FontArgs.Font.Size);
        }

        // Each tool of the language window lists its languages: choose, default and remove the
        // installed ones with the current and the default marked, insert the others; a row picks.
        [Fact]
        public void LanguageWindowPagesListAndPick()
        {
            // Two languages are installed, "en" is the current choice and "de" the default. Result
            // Choose starts the window on the choose page.
            TDLanguageWindowArgs Args = new TDLanguageWindowArgs();
            Args.InstalledDictionary["en"] = "English note";
            Args.InstalledDictionary["de"] = string.Empty;
            Args.ChooseLetter = "en";
            Args.DefaultLetter = "de";
            Args.Result = TDLanguageResult.Choose;
            bool Result = false;
            object Picked = null;
            UiDriver.RunSta(() => UiDriver.RunModal(() => Result = TDLanguageWindow.ShowDialog(Args), Window =>
            {
                TDColumnControl Column = (TDColumnControl)UiDriver.Frame(Window).MainControl;
                // The choose page lists the installed languages, expected in the order en, de.
                Assert.Equal(new object[] { "en", "de" }, RowTags(Column).ToArray());
                // The current choice is preselected on the choose page.
                Assert.Equal("en", Column.RowSelectItem.Tag);
                UiDriver.ClickTool(Window, 2);
                // On the default page (tool 2), the default letter is the selected row.
                Assert.Equal("de", Column.RowSelectItem.Tag);
                UiDriver.ClickTool(Window, 3);
                // The remove page (tool 3) lists the same two installed languages.
                Assert.Equal(2, Column.RowCount);
                UiDriver.ClickTool(Window, 0);
                List<object> Tags = RowTags(Column);
                // The insert page (tool 0) lists more than ten languages, none of them already
                // installed.
                Assert.True(Tags.Count > 10);
                Assert.DoesNotContain("en", Tags);
                Assert.DoesNotContain("de", Tags);
                // Clicks the first row. Its tag, a language letter, is what the window should
                // return.
                Picked = ClickRow(Window, Column, Row => true, 0.2).Tag;
            }));
            Assert.True(Result);
            Assert.Equal(Picked, Args.ResultLetter);
            // Picking on the insert page sets Result to Insert and ResultLetter to the row's tag.
            Assert.Equal(TDLanguageResult.Insert, Args.Result);
        }

        private static TDThumbnailSaveArgs SaveArgs(string FilePath)
        {
            TDThumbnailSaveArgs Args = new TDThumbnailSaveArgs();
            // Format index 0 is PNG and index 1 is JPEG, in the order they are added.
            Args.AddFormat("PNG image", ".png", "Portable network graphics");
            Args.AddFormat("JPEG image", ".jpg", "Joint photographic experts group");
            // The caller reports the size each format would have
            Args.UpdateEvent += Update => { Update.UseFileSize = true; Update.FileSize = 1536 * (Update.FormatIndex + 1); };
            Args.Install(false, true, true, "Backup", TDThumbnailSaveDefault.Pictures, "clip", 0, FilePath);
            return Args;
        }

        // The save window takes a format from the list (the name follows it) and a folder typed
        // into the path field; Save returns the path.
        [Fact]
        public void ThumbnailSaveWindowReturnsFolderAndFormat()
        {
            using (TempFolder Temp = new TempFolder())
            {
                string Target = Directory.CreateDirectory(Path.Combine(Temp.Path, "target")).FullName;
                // clip.png is not created here, so the save target does not exist yet.
                TDThumbnailSaveArgs Args = SaveArgs(Path.Combine(Temp.Path, "clip.png"));
                bool Result = false;
                UiDriver.RunSta(() => UiDriver.RunModal(() => Result = TDThumbnailSaveWindow.ShowDialog(Args), Window =>
                {
                    TDThumbnailSaveWindow Dialog = UiDriver.Get<TDThumbnailSaveWindow>(typeof(TDThumbnailSaveWindow), "MySaveWindow");
                    // No file there, so nothing to back up
                    Assert.False(UiDriver.Get<TDCheckedControl>(Dialog, "MyBackupChecked").Enabled);
                    // Selecting the JPEG row sets format index 1 and changes the name's extension.
                    ClickRow(Window, UiDriver.Get<TDColumnControl>(Dialog, "MyColumn"), Row => (string)Row.Tag == ".jpg");
                    Assert.Equal("clip.jpg", UiDriver.Get<TDValueControl>(Dialog, "MyNameValue").Value);
                    Assert.Equal("3 KB", UiDriver.Get<TDLabelControl>(Dialog, "MySizeLabel").Text);
                    // Replaces the path field's contents with the target folder.
                    Retype(Window, UiDriver.Get<TDValueControl>(Dialog, "MyPathValue"), Target);
                    // A click elsewhere ends the entry
                    UiDriver.ClickControl(Window, UiDriver.Get<TDLabelControl>(Dialog, "MySizeLabel"));
                    // Once entry ends, the path field holds the typed folder joined with the
                    // current name.
                    Assert.Equal(Path.Combine(Target, "clip.jpg"), UiDriver.Get<TDValueControl>(Dialog, "MyPathValue").Value);
                    // Tool 0 saves, returning the path and the format.
                    UiDriver.ClickTool(Window, 0);
                }));
                Assert.True(Result);
                Assert.Equal(Path.Combine(Target, "clip.jpg"), Args.FilePath);
                Assert.Equal(1, Args.FormatIndex);
            }
        }

        // Saving over an existing file with the backup checked renames it to "Name Backup.ext",
        // or, when that name is taken, to the first free "Name Backup (n).ext"; unchecked, the file
        // stays.
        [Fact]
        public void ThumbnailSaveWindowRenamesExistingFileToFreeBackupName()
        {
            using (TempFolder Temp = new TempFolder())
            {
                string Folder = Temp.Path;
                string File = Path.Combine(Folder, "clip.png");
                UiDriver.RunSta(() =>
                {
                    // Three rounds. Each round writes new content to clip.png and saves over it.
                    foreach (string Content in new[] { "first", "second", "third" })
                    {
                        System.IO.File.WriteAllText(File, Content);
                        TDThumbnailSaveArgs Args = SaveArgs(File);
                        bool Result = false;
                        UiDriver.RunModal(() => Result = TDThumbnailSaveWindow.ShowDialog(Args), Window =>
                        {
                            TDCheckedControl Backup = UiDriver.Get<TDCheckedControl>(UiDriver.Get<TDThumbnailSaveWindow>(typeof(TDThumbnailSaveWindow), "MySaveWindow"), "MyBackupChecked");
                            // The backup box is enabled and checked whenever the target file
                            // already exists.
                            Assert.True(Backup.Enabled && Backup.Checked);
                            // In the last round the box is unchecked, so no backup is made.
                            if (Content == "third") UiDriver.ClickControl(Window, Backup);
                            UiDriver.ClickTool(Window, 0);
                        });
                        Assert.True(Result);
                    }
                });
                // Round one renamed "first" to "clip Backup.png". Round two found that name taken
                // and used "(1)".
                Assert.Equal("first", System.IO.File.ReadAllText(Path.Combine(Folder, "clip Backup.png")));
                Assert.Equal("second", System.IO.File.ReadAllText(Path.Combine(Folder, "clip Backup (1).png")));
                // Round three made no backup, so its content stays in the target.
                Assert.Equal("third", System.IO.File.ReadAllText(File));
                // Exactly the target file and two backups exist.
                Assert.Equal(3, Directory.GetFiles(Folder).Length);
            }
        }

        /// <summary>
        /// Counts ProgressCancel calls, so the test can tell whether Cancel reached the work.
        /// </summary>
        private class Work : ITDProgress
        {
            public int Cancelled;
            public void ProgressCancel() { Cancelled++; }
        }

        // The progress window locks its parent while shown and follows Position; Close fills the
        // bar and offers OK, which unlocks the parent. Cancel tells the work instead.
        [Fact]
        public void ProgressWindowShowsAdvancesAndCloses()
        {
            UiDriver.RunSta(() =>
            {
                TDWindowUser Parent = new TDWindowUser("Parent");
                Parent.Device.MainControl = new TDMainControl();
                // The parent is a shown 500 by 300 window that the progress window locks.
                Parent.Device.ResizeWindow(0, 0, 500, 300);
                Parent.Show();
                try
                {
                    Work Work = new Work();
                    TDProgressWindow.Show(0, Parent, Work, "Working");
                    // With Count 10 and four increments, the bar should stand at 4.
                    TDProgressWindow.Count = 10;
                    for (int i = 0; i < 4; i++) TDProgressWindow.Position++;
                    // Pumps messages so the progress window and the parent's state are updated
                    // before the checks.
                    UiDriver.Pump(100);
                    Assert.True(TDProgressWindow.Visible);
                    Assert.True(Parent.Device.UseModal);
                    Assert.Equal(4L, TDProgressWindow.ProgressControl.Position);

                    TDProgressWindow Progress = UiDriver.Get<TDProgressWindow>(typeof(TDProgressWindow), "MyProgressWindow");
                    TDWindowUser Window = UiDriver.Get<TDWindowUser>(Progress, "MyWindow");
                    TDButtonControl OK = UiDriver.Get<TDButtonControl>(Progress, "MyButtonOK");
                    TDButtonControl Cancel = UiDriver.Get<TDButtonControl>(Progress, "MyButtonCancel");
                    // OK stays disabled while the work runs.
                    Assert.False(OK.Enabled);
                    TDProgressWindow.Close();
                    // Close moves the bar to Count (10) and disables Cancel, leaving OK to dismiss
                    // the window.
                    Assert.Equal(10L, TDProgressWindow.ProgressControl.Position);
                    Assert.False(Cancel.Enabled);
                    UiDriver.ClickControl(Window, OK);
                    Assert.True(UiDriver.WaitFor(() => !TDProgressWindow.Visible, 5));
                    Assert.False(Parent.Device.UseModal);
                    // Dismissing with OK does not call ProgressCancel.
                    Assert.Equal(0, Work.Cancelled);

                    TDProgressWindow.Show(0, Parent, Work, "Working");
                    UiDriver.Pump(100);
                    // Cancel while running calls ProgressCancel once and hides the window.
                    UiDriver.ClickControl(Window, Cancel);
                    Assert.True(UiDriver.WaitFor(() => !TDProgressWindow.Visible, 5));
                    Assert.Equal(1, Work.Cancelled);
                }
                finally
                {
                    // Runs even after a failed assert, so the static progress window and the
                    // parent do not outlive the test.
                    TDProgressWindow.Hide();
                    Parent.Close();
                }
            });
        }

        // Run shows the install window until its close button is pressed.
        [Fact]
        public void ProgramInstallRunShowsWindowUntilClosed()
        {
            bool Closed = false;
            // Run is given one extension, ".png". The callback closes its window.
            UiDriver.RunSta(() => UiDriver.RunModal(() => TDProgramInstall.Run(new[] { ".png" }), Window =>
            {
                // ClickClose's result is kept and must be true.
                Closed = UiDriver.ClickClose(Window);
            }));
            Assert.True(Closed);
        }

        // Start asks once: No writes the marker Install.xml beside the program, and from then on
        // Start returns false without asking.
        [Fact]
        public void ProgramInstallStartAsksOnceAndRemembersNo()
        {
            // Beside the test host; one left by a run that died is removed first
            string Marker = Path.Combine(Application.StartupPath, "Install.xml");
            // File.Delete does nothing when the file is missing, so this only clears a leftover
            // marker.
            File.Delete(Marker);
            try
            {
                bool Result = true;
                UiDriver.RunSta(() =>
                {
                    UiDriver.RunModal(() => Result = TDProgramInstall.Start(),
                        Window => UiDriver.ClickMessageButton(Window, TDDrawControlLanguage.MessageWindowButtonNo));
                    Assert.False(Result);
                    // Answering No writes the marker beside the program.
                    Assert.True(File.Exists(Marker));
                    // Asked again, it would open a window and wait
                    Result = TDProgramInstall.Start();
                });
                // The second Start ran inside RunSta without RunModal, so returning false here
                // shows it did not wait on a window.
                Assert.False(Result);
            }
            finally
            {
                // The marker is removed even when an assert fails, so later runs are asked again.
                File.Delete(Marker);
            }
        }
    }
}
