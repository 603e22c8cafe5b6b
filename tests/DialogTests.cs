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
        private static TDMainFrameControl Frame(Form Window)
        {
            return (TDMainFrameControl)((TDWindowUser)Window).Device.MainControl;
        }

        private static void ClickTool(Form Window, int ID)
        {
            List<TDMainToolItem> Items = UiDriver.Get<List<TDMainToolItem>>(Frame(Window), "MyToolList");
            Rectangle Rect = UiDriver.Get<List<Rectangle>>(Frame(Window), "MyToolRectList")[Items.FindIndex(Item => Item.ID == ID)];
            UiDriver.Click(Window, Rect.X + Rect.Width / 2, Rect.Y + Rect.Height / 2);
        }

        private static void ClickControl(Form Window, TDDrawControl Control)
        {
            Rectangle Rect = UiDriver.Get<Rectangle>(Control, "MyDisplayRect");
            UiDriver.Click(Window, Rect.X + Rect.Width / 2, Rect.Y + Rect.Height / 2);
        }

        // Clicks the first shown row that Match accepts, at XPart of the list's width.
        private static TDRowItem ClickRow(Form Window, TDColumnControl Column, Predicate<TDRowItem> Match, double XPart = 0.1)
        {
            foreach (TDRowItem Row in Column)
            {
                if (!Match(Row)) continue;
                Rectangle Rect = UiDriver.Get<Rectangle>(Column, "MyDisplayRect");
                int Y = Rect.Y + Column.ColumnHeight + Column.GetRowIndex(Row) * Column.RowHeight - Column.ScrollPosY + Column.RowHeight / 2;
                Assert.True(Y < Rect.Bottom, "row out of view");
                UiDriver.Click(Window, Rect.X + (int)(Rect.Width * XPart), Y);
                return Row;
            }
            throw new InvalidOperationException("no such row");
        }

        private static List<object> RowTags(TDColumnControl Column)
        {
            List<object> Tags = new List<object>();
            foreach (TDRowItem Row in Column) Tags.Add(Row.Tag);
            return Tags;
        }

        // Clicks in a value field, deletes what it holds and types Text.
        private static void Retype(Form Window, TDValueControl Value, string Text)
        {
            ClickControl(Window, Value);
            UiDriver.Key(Window, Keys.End);
            for (int i = Convert.ToString(Value.Value).Length; i > 0; i--) UiDriver.Type(Window, "\b");
            UiDriver.Type(Window, Text);
        }

        private static T Field<T>(object Object, string Name)
        {
            return UiDriver.Get<T>(Object, Name);
        }

        private static string NewFolder()
        {
            string Folder = Path.Combine(Path.GetTempPath(), "DialogTests-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Folder);
            return Folder;
        }

        // Picks a font family other than the current one, its bold style, a size and underline in
        // the font window (the installed fonts come from TDFontThread); Apply returns that font.
        [Fact]
        public void FontWindowReturnsTheChosenFont()
        {
            // Arguments are made after TDGlobalSetting.LoadValues, as in a program (they take its zoom)
            TDFontArgs Args = null;
            string Family = null;
            bool Result = false;
            UiDriver.RunSta(() =>
            {
                Args = new TDFontArgs();
                Args.Install(new TDDrawFont("DejaVu Sans", 14, FontStyle.Regular, GraphicsUnit.Pixel));
                UiDriver.RunModal(() => Result = TDFontWindow.ShowDialog(Args), Window =>
                {
                    TDFontWindow Dialog = Field<TDFontWindow>(typeof(TDFontWindow), "MyFontWindow");
                    Assert.True(UiDriver.WaitFor(() => !Field<bool>(Dialog, "MyStart")), "fonts not loaded");
                    TDColumnControl Fonts = Field<TDColumnControl>(Dialog, "MyColumnFont");
                    Assert.True(Fonts.RowCount > 1);
                    Family = ((TDDrawFont)ClickRow(Window, Fonts, Row => ((TDDrawFont)Row.Tag).Name != "DejaVu Sans").Tag).Name;
                    ClickRow(Window, Field<TDColumnControl>(Dialog, "MyColumnStyle"), Row => (FontStyle)Row.Tag == FontStyle.Bold);
                    ClickRow(Window, Field<TDColumnControl>(Dialog, "MyColumnSize"), Row => (int)Row.Tag == 12);
                    ClickControl(Window, Field<TDCheckedControl>(Dialog, "MyCheckedUnderline"));
                    TDDrawFont Preview = Field<TDFontPreviewControl>(Dialog, "MyFontPreview").Font;
                    Assert.Equal(Family, Preview.Name);
                    Assert.Equal(FontStyle.Bold | FontStyle.Underline, Preview.Style);
                    ClickTool(Window, 0);
                });
            });
            Assert.True(Result);
            Assert.Equal(Family, Args.Font.Name);
            Assert.Equal(FontStyle.Bold | FontStyle.Underline, Args.Font.Style);
            Assert.Equal(12f, Args.Font.Size);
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
                Args.Install(true, 0xFF102030);
                UiDriver.RunModal(() => Result = TDColorWindow.ShowDialog(Args), Window =>
                {
                    TDColorWindow Dialog = Field<TDColorWindow>(typeof(TDColorWindow), "MyColorWindow");
                    TDPaletteControl Palette = Field<TDPaletteControl>(Dialog, "MyPaletteDefault");
                    int Index = Field<List<uint>>(Palette, "MyColorList").IndexOf(0xFFFF0000);
                    Rectangle Item = (Rectangle)typeof(TDPaletteControl).GetMethod("GetItemRect", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).Invoke(Palette, new object[] { Index });
                    Rectangle Display = Field<Rectangle>(Palette, "MyDisplayRect");
                    UiDriver.Click(Window, Display.X + Item.X + Item.Width / 2, Display.Y + Item.Y + Item.Height / 2);

                    TDColorChooseControl Chooser = Field<TDColorChooseControl>(Dialog, "MyColor");
                    Assert.Equal(0xFFFF0000u, Chooser.SelectColor);
                    Rectangle Alpha = Field<Rectangle>(Chooser, "MyAlphaRect");
                    Display = Field<Rectangle>(Chooser, "MyDisplayRect");
                    UiDriver.Click(Window, Display.X + Alpha.X + Alpha.Width / 2, Display.Y + Alpha.Y + Alpha.Height / 2);
                    ClickTool(Window, 5);
                });
            });
            Assert.True(Result);
            Assert.Equal(0xFF0000u, Args.Color & 0xFFFFFF);
            Assert.InRange(Args.Color >> 24, 0x70u, 0x90u);
            Assert.Equal(Args.Color, Args.ForegroundColor);
            Assert.False(Args.SelectBackground);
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
                Args.InstallTextArray("Hello" + Environment.NewLine + "World");
                UiDriver.RunModal(() => Result = TDFontTextWindow.ShowDialog(Args), Window =>
                {
                    // A click past the end of the second row puts the caret there
                    TDTextControl Text = (TDTextControl)Frame(Window).MainControl;
                    Rectangle Rect = Field<Rectangle>(Text, "MyDisplayRect");
                    int RowHeight = Field<int>(Text, "MyRowHeight");
                    UiDriver.Click(Window, Rect.X + Rect.Width / 2, Rect.Y + Field<Padding>(Text, "MyBorderPadding").Top + RowHeight * 3 / 2);
                    UiDriver.Type(Window, "!");
                    ClickTool(Window, 6);

                    UiDriver.RunModal(() => ClickTool(Window, 1), Colors =>
                    {
                        TDPaletteControl Palette = Field<TDPaletteControl>(Field<TDColorWindow>(typeof(TDColorWindow), "MyColorWindow"), "MyPaletteDefault");
                        int Index = Field<List<uint>>(Palette, "MyColorList").IndexOf(0xFFFF0000);
                        Rectangle Item = (Rectangle)typeof(TDPaletteControl).GetMethod("GetItemRect", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).Invoke(Palette, new object[] { Index });
                        Rectangle Display = Field<Rectangle>(Palette, "MyDisplayRect");
                        UiDriver.Click(Colors, Display.X + Item.X + Item.Width / 2, Display.Y + Item.Y + Item.Height / 2);
                        ClickTool(Colors, 5);
                    });
                    Assert.Equal(0xFFFF0000u, Text.TextColor);

                    UiDriver.RunModal(() => ClickTool(Window, 2), Fonts =>
                    {
                        TDFontWindow Dialog = Field<TDFontWindow>(typeof(TDFontWindow), "MyFontWindow");
                        Assert.True(UiDriver.WaitFor(() => !Field<bool>(Dialog, "MyStart")), "fonts not loaded");
                        ClickRow(Fonts, Field<TDColumnControl>(Dialog, "MyColumnStyle"), Row => (FontStyle)Row.Tag == FontStyle.Italic);
                        ClickTool(Fonts, 0);
                    });
                    Assert.Equal(FontStyle.Italic, Text.Font.Style);
                    ClickTool(Window, 0);
                });
            });
            Assert.True(Result);
            Assert.Equal(new[] { "Hello", "World!" }, Args.TextArray);
            Assert.Equal(TDTextAlignment.Center, Args.TextAlignment);
            Assert.Equal(0xFFFF0000u, Args.ColorArgs.Color);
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
                TDColumnControl Column = (TDColumnControl)Frame(Window).MainControl;
                Assert.Equal(new object[] { "en", "de" }, RowTags(Column).ToArray());
                Assert.Equal("en", Column.RowSelectItem.Tag);
                ClickTool(Window, 2);
                Assert.Equal("de", Column.RowSelectItem.Tag);
                ClickTool(Window, 3);
                Assert.Equal(2, Column.RowCount);
                ClickTool(Window, 0);
                List<object> Tags = RowTags(Column);
                Assert.True(Tags.Count > 10);
                Assert.DoesNotContain("en", Tags);
                Assert.DoesNotContain("de", Tags);
                Picked = ClickRow(Window, Column, Row => true, 0.2).Tag;
            }));
            Assert.True(Result);
            Assert.Equal(Picked, Args.ResultLetter);
            Assert.Equal(TDLanguageResult.Insert, Args.Result);
        }

        private static TDThumbnailSaveArgs SaveArgs(string FilePath)
        {
            TDThumbnailSaveArgs Args = new TDThumbnailSaveArgs();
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
            string Folder = NewFolder();
            try
            {
                string Target = Directory.CreateDirectory(Path.Combine(Folder, "target")).FullName;
                TDThumbnailSaveArgs Args = SaveArgs(Path.Combine(Folder, "clip.png"));
                bool Result = false;
                UiDriver.RunSta(() => UiDriver.RunModal(() => Result = TDThumbnailSaveWindow.ShowDialog(Args), Window =>
                {
                    TDThumbnailSaveWindow Dialog = Field<TDThumbnailSaveWindow>(typeof(TDThumbnailSaveWindow), "MySaveWindow");
                    // No file there, so nothing to back up
                    Assert.False(Field<TDCheckedControl>(Dialog, "MyBackupChecked").Enabled);
                    ClickRow(Window, Field<TDColumnControl>(Dialog, "MyColumn"), Row => (string)Row.Tag == ".jpg");
                    Assert.Equal("clip.jpg", Field<TDValueControl>(Dialog, "MyNameValue").Value);
                    Assert.Equal("3 KB", Field<TDLabelControl>(Dialog, "MySizeLabel").Text);
                    Retype(Window, Field<TDValueControl>(Dialog, "MyPathValue"), Target);
                    // A click elsewhere ends the entry
                    ClickControl(Window, Field<TDLabelControl>(Dialog, "MySizeLabel"));
                    Assert.Equal(Path.Combine(Target, "clip.jpg"), Field<TDValueControl>(Dialog, "MyPathValue").Value);
                    ClickTool(Window, 0);
                }));
                Assert.True(Result);
                Assert.Equal(Path.Combine(Target, "clip.jpg"), Args.FilePath);
                Assert.Equal(1, Args.FormatIndex);
            }
            finally
            {
                Directory.Delete(Folder, true);
            }
        }

        // Saving over an existing file with the backup checked renames it to "Name Backup.ext",
        // or, when that name is taken, to the first free "Name Backup (n).ext"; unchecked, the file
        // stays.
        [Fact]
        public void ThumbnailSaveWindowRenamesExistingFileToFreeBackupName()
        {
            string Folder = NewFolder();
            try
            {
                string File = Path.Combine(Folder, "clip.png");
                UiDriver.RunSta(() =>
                {
                    foreach (string Content in new[] { "first", "second", "third" })
                    {
                        System.IO.File.WriteAllText(File, Content);
                        TDThumbnailSaveArgs Args = SaveArgs(File);
                        bool Result = false;
                        UiDriver.RunModal(() => Result = TDThumbnailSaveWindow.ShowDialog(Args), Window =>
                        {
                            TDCheckedControl Backup = Field<TDCheckedControl>(Field<TDThumbnailSaveWindow>(typeof(TDThumbnailSaveWindow), "MySaveWindow"), "MyBackupChecked");
                            Assert.True(Backup.Enabled && Backup.Checked);
                            if (Content == "third") ClickControl(Window, Backup);
                            ClickTool(Window, 0);
                        });
                        Assert.True(Result);
                    }
                });
                Assert.Equal("first", System.IO.File.ReadAllText(Path.Combine(Folder, "clip Backup.png")));
                Assert.Equal("second", System.IO.File.ReadAllText(Path.Combine(Folder, "clip Backup (1).png")));
                Assert.Equal("third", System.IO.File.ReadAllText(File));
                Assert.Equal(3, Directory.GetFiles(Folder).Length);
            }
            finally
            {
                Directory.Delete(Folder, true);
            }
        }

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
                Parent.Device.ResizeWindow(0, 0, 500, 300);
                Parent.Show();
                try
                {
                    Work Work = new Work();
                    TDProgressWindow.Show(0, Parent, Work, "Working");
                    TDProgressWindow.Count = 10;
                    for (int i = 0; i < 4; i++) TDProgressWindow.Position++;
                    UiDriver.Pump(100);
                    Assert.True(TDProgressWindow.Visible);
                    Assert.True(Parent.Device.UseModal);
                    Assert.Equal(4L, TDProgressWindow.ProgressControl.Position);

                    TDProgressWindow Progress = Field<TDProgressWindow>(typeof(TDProgressWindow), "MyProgressWindow");
                    TDWindowUser Window = Field<TDWindowUser>(Progress, "MyWindow");
                    TDButtonControl OK = Field<TDButtonControl>(Progress, "MyButtonOK");
                    TDButtonControl Cancel = Field<TDButtonControl>(Progress, "MyButtonCancel");
                    Assert.False(OK.Enabled);
                    TDProgressWindow.Close();
                    Assert.Equal(10L, TDProgressWindow.ProgressControl.Position);
                    Assert.False(Cancel.Enabled);
                    ClickControl(Window, OK);
                    Assert.True(UiDriver.WaitFor(() => !TDProgressWindow.Visible, 5));
                    Assert.False(Parent.Device.UseModal);
                    Assert.Equal(0, Work.Cancelled);

                    TDProgressWindow.Show(0, Parent, Work, "Working");
                    UiDriver.Pump(100);
                    ClickControl(Window, Cancel);
                    Assert.True(UiDriver.WaitFor(() => !TDProgressWindow.Visible, 5));
                    Assert.Equal(1, Work.Cancelled);
                }
                finally
                {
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
            UiDriver.RunSta(() => UiDriver.RunModal(() => TDProgramInstall.Run(new[] { ".png" }), Window =>
            {
                List<TDWindowFieldType> Buttons = Field<List<TDWindowFieldType>>(Frame(Window), "MyButtonList");
                Rectangle Close = Field<List<Rectangle>>(Frame(Window), "MyButtonRectList")[Buttons.IndexOf(TDWindowFieldType.ButtonClose)];
                UiDriver.Click(Window, Close.X + Close.Width / 2, Close.Y + Close.Height / 2);
                Closed = UiDriver.WaitFor(() => !Window.Visible, 5);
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
            File.Delete(Marker);
            try
            {
                bool Result = true;
                UiDriver.RunSta(() =>
                {
                    UiDriver.RunModal(() => Result = TDProgramInstall.Start(), Window =>
                    {
                        List<TDDrawControl> Stack = new List<TDDrawControl> { ((TDWindowUser)Window).Device.MainControl };
                        TDButtonControl No = null;
                        while (Stack.Count > 0 && No == null)
                        {
                            TDDrawControl Control = Stack[0];
                            Stack.RemoveAt(0);
                            if (Control is TDButtonControl && ((TDButtonControl)Control).Text == "No") No = (TDButtonControl)Control;
                            List<TDDrawControl> Children = Field<List<TDDrawControl>>(Control, "MyChildList");
                            if (Children != null) Stack.AddRange(Children);
                        }
                        ClickControl(Window, No);
                    });
                    Assert.False(Result);
                    Assert.True(File.Exists(Marker));
                    // Asked again, it would open a window and wait
                    Result = TDProgramInstall.Start();
                });
                Assert.False(Result);
            }
            finally
            {
                File.Delete(Marker);
            }
        }
    }
}
