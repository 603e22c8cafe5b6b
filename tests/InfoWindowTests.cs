using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using TDDrawUser;
using Xunit;

namespace TDDrawUser.Tests
{
    public class InfoWindowTests
    {
        private static T InfoPart<T>(string Name)
        {
            return UiDriver.Get<T>(UiDriver.Get<object>(typeof(TDMainInfoWindow), "MyMainWindow"), Name);
        }

        // The usage message lists the program's options as Run sets them up, and its OK button ends it.
        [Fact]
        public void UsageMessageShowsTheOptionsAndClosesWithOK()
        {
            UiDriver.RunSta(() => UiDriver.RunModal(() =>
            {
                TDHelpMessageWindow Help = new TDHelpMessageWindow();
                Help.UseFilePath = true;
                Help.FileExtension = ".jpeg .png";
                Help.FileName = "Image.jpeg";
                Help.Install();
                Help.Show();
            }, Window =>
            {
                List<string> Lines = UiDriver.MessageLines(Window);
                Assert.Contains(TDDrawControlLanguage.HelpMessageWindowText[TDDrawControlLanguage.HelpMessageWindowTitle], Lines);
                Assert.Contains("\"C:\\Program Files\\Image.jpeg\"", Lines);
                Assert.Contains("\"MultiLanguage=Save\"", Lines);
                Assert.Contains("\"MultiLanguage=en\"", Lines);
                UiDriver.ClickMessageButton(Window, TDDrawControlLanguage.MessageWindowButtonOK);
                Assert.Equal(DialogResult.OK, Window.DialogResult);
            }));
        }

        // "X.exe MultiLanguage=Save" ends after writing one block of texts per language and
        // module (the loader takes a module only when it finds exactly one). The option is given
        // quoted with spaces after a folder, which the command line parser must trim and tell apart.
        [Fact]
        public void SaveOptionAtStartWritesTheLanguageFileAndEnds()
        {
            using (TempFolder Temp = new TempFolder())
            {
                string Folder = Temp.Path;
                string Bin = AppDomain.CurrentDomain.BaseDirectory;
                foreach (string File in Directory.GetFiles(Bin, "*.dll").Concat(Directory.GetFiles(Bin, "HelpReader.exe*")))
                {
                    System.IO.File.Copy(File, Path.Combine(Folder, Path.GetFileName(File)));
                }
                ProcessStartInfo Info = new ProcessStartInfo("mono", "HelpReader.exe \"" + Folder + "\" \" MultiLanguage = Save \"");
                Info.WorkingDirectory = Folder;
                Info.UseShellExecute = false;
                using (Process Child = Process.Start(Info))
                {
                    if (!Child.WaitForExit(60000))
                    {
                        Child.Kill();
                        throw new TimeoutException("HelpReader.exe MultiLanguage=Save did not end");
                    }
                    Assert.Equal(0, Child.ExitCode);
                }
                XmlDocument Document = new XmlDocument();
                Document.Load(Path.Combine(Folder, "MultiLanguage.xml"));
                Assert.Equal("helpreader.exe", Document.DocumentElement.GetAttribute("Application"));
                XmlNodeList Languages = Document.DocumentElement.ChildNodes;
                Assert.Equal(new[] { "de", "en" }, Languages.Cast<XmlElement>().Select(Language => Language.GetAttribute("ISO")));
                foreach (XmlElement Language in Languages)
                {
                    Assert.Single(Language.GetElementsByTagName("TDDrawControlLanguage").Cast<XmlNode>());
                    Assert.Single(Language.GetElementsByTagName("TDFileThumbnailLanguage").Cast<XmlNode>());
                }
                Assert.Equal(TDDrawControlLanguage.HelpMessageWindowTipLanguageChoose + 1,
                    Document.SelectSingleNode("/MultiLanguage/Language[@ISO='de']/TDDrawControlLanguage/HelpMessageWindow").ChildNodes.Count);
            }
        }

        // A language file saved as Run saves it is read back as Run reads it: the chosen language's
        // texts come from the file, a language it lacks falls back to its default. The test host
        // sits in the SDK, so the file goes to the program's folder in the user's documents, which
        // both sides use when it exists and no file is next to the program.
        [Fact]
        public void SavedLanguageFileIsReadBack()
        {
            UiDriver.RunSta(() =>
            {
                string Before = TDDrawControlLanguage.TwoLetterISOLanguageName;
                Assert.False(File.Exists(Path.Combine(Application.StartupPath, "MultiLanguage.xml")));
                string Top = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), "ElnoVan");
                bool MadeTop = !Directory.Exists(Top);
                string Folder = Path.Combine(Top, Path.GetFileNameWithoutExtension(Application.ExecutablePath));
                string FilePath = Path.Combine(Folder, "MultiLanguage.xml");
                Directory.CreateDirectory(Folder);
                try
                {
                    TDMultiLanguage.SaveBeginXml("de,en", "en");
                    TDMultiLanguage.SaveModule(typeof(TDDrawControlLanguage));
                    TDMultiLanguage.SaveEndXml();

                    // A text changed in the file shows that the text comes from it
                    XmlDocument Document = new XmlDocument();
                    Document.Load(FilePath);
                    ((XmlElement)Document.SelectSingleNode("/MultiLanguage/Language[@ISO='de']/TDDrawControlLanguage/HelpMessageWindow/Title")).SetAttribute("String", "Aus der Datei");
                    Document.Save(FilePath);

                    Assert.True(TDMultiLanguage.LoadBeginXml());
                    TDMultiLanguage.LoadModule(typeof(TDDrawControlLanguage), "de");
                    TDMultiLanguage.LoadEndXml();
                    Assert.True(TDMultiLanguage.HasLoad);
                    Assert.Equal("de", TDDrawControlLanguage.TwoLetterISOLanguageName);
                    Assert.Equal("Aus der Datei", TDDrawControlLanguage.HelpMessageWindowText[TDDrawControlLanguage.HelpMessageWindowTitle]);
                    Assert.Equal("Abbrechen", TDDrawControlLanguage.MessageWindowText[TDDrawControlLanguage.MessageWindowButtonCancel]);

                    Assert.True(TDMultiLanguage.LoadBeginXml());
                    TDMultiLanguage.LoadModule(typeof(TDDrawControlLanguage), "fr");
                    TDMultiLanguage.LoadEndXml();
                    Assert.Equal("en", TDDrawControlLanguage.TwoLetterISOLanguageName);
                    Assert.Equal("Cancel", TDDrawControlLanguage.MessageWindowText[TDDrawControlLanguage.MessageWindowButtonCancel]);
                }
                finally
                {
                    TDMultiLanguage.RemoveFile();
                    Directory.Delete(MadeTop ? Top : Folder, true);
                    TDDrawControlLanguage.TwoLetterISOLanguageName = Before;
                }
            });
        }

        // The info window opens on its settings page; a zoom preset enables Apply, and Apply with
        // "Yes" stores the factor and closes the window to restart the program.
        [Fact]
        public void ZoomPresetAppliedAsksForRestart()
        {
            UiDriver.RunSta(() =>
            {
                double Factor = TDGlobalSetting.DisplayFactor;
                bool ShowWindow = TDGlobalSetting.ShowWindow;
                try
                {
                    TDMainInfoWindow.RemoveDialog();
                    UiDriver.RunModal(() => TDMainInfoWindow.ShowDialog(new TDMainInfoArgs(true)), Window =>
                    {
                        TDMainInfoSettingPanel Panel = InfoPart<TDMainInfoSettingPanel>("MySettingPanel");
                        TDButtonControl[] Buttons = Panel.ButtonArray;
                        TDButtonControl Apply = Buttons[6];
                        Assert.False(UiDriver.Get<bool>(Apply, "MyEnabled"));

                        UiDriver.ClickControl(Window, Buttons[2]); // 200 %
                        Assert.Equal(2D, UiDriver.Get<double>(Panel, "MyDisplayFactor"));
                        Assert.Equal(200M, (decimal)Panel.ValueArray[3].Value);
                        Assert.True(UiDriver.Get<bool>(Apply, "MyEnabled"));

                        UiDriver.RunModal(() => UiDriver.ClickControl(Window, Apply),
                            Question => UiDriver.ClickMessageButton(Question, TDDrawControlLanguage.MessageWindowButtonYes));
                        Assert.Equal(DialogResult.OK, Window.DialogResult);
                    });
                    Assert.Equal(2D, TDGlobalSetting.DisplayFactor);
                    Assert.True(TDGlobalSetting.UseRestart);
                    Assert.True(TDGlobalSetting.ShowWindow);
                }
                finally
                {
                    TDGlobalSetting.DisplayFactor = Factor;
                    TDGlobalSetting.ShowWindow = ShowWindow;
                    TDGlobalSetting.UseRestart = false;
                    TDMainInfoWindow.RemoveDialog();
                }
            });
        }

        // A tip shown over a button leaves the keyboard with the window (Mono hands keys to the
        // form that has the focus, and focuses a form when it shows).
        [Fact]
        public void TipLeavesTheKeyboardWithTheWindow()
        {
            UiDriver.RunSta(() =>
            {
                try
                {
                    TDMainInfoWindow.RemoveDialog();
                    UiDriver.RunModal(() => TDMainInfoWindow.ShowDialog(new TDMainInfoArgs(true)), Window =>
                    {
                        Window.Focus();
                        Assert.True(Window.Focused);
                        System.Drawing.Rectangle Rect = UiDriver.Get<System.Drawing.Rectangle>(InfoPart<TDMainInfoSettingPanel>("MySettingPanel").ButtonArray[2], "MyDisplayRect");
                        UiDriver.MouseMove(Window, Rect.X + Rect.Width / 2, Rect.Y + Rect.Height / 2);
                        Assert.True(UiDriver.WaitFor(() => TDTipWindow.IsVisible, 5));
                        Assert.True(Window.Focused);
                        TDTipWindow.HideTip();
                    });
                }
                finally
                {
                    TDMainInfoWindow.RemoveDialog();
                }
            });
        }

        // The mail page (shown for a program's own address) hands a mailto: link with the typed
        // subject and message to the shell, '&' escaped. The link is caught by an executable of that
        // very name put first on PATH, which Mono's process start finds; a wrong link finds nothing
        // and shows the error window instead.
        [Fact]
        public void MailPageHandsItsLinkToTheShell()
        {
            const string Link = "mailto:info@test.example?subject=Hi%20there&body=Q%26A";
            string PathBefore = Environment.GetEnvironmentVariable("PATH");
            using (TempFolder Temp = new TempFolder())
            {
                string Marker = Path.Combine(Temp.Path, "started");
                File.WriteAllText(Path.Combine(Temp.Path, Link), "#!/bin/sh\necho started > '" + Marker + "'\n");
                Process.Start("chmod", "+x \"" + Path.Combine(Temp.Path, Link) + "\"").WaitForExit();
                Environment.SetEnvironmentVariable("PATH", Temp.Path + Path.PathSeparator + PathBefore);
                try
                {
                    UiDriver.RunSta(() =>
                    {
                        TDMainInfoArgs Args = new TDMainInfoArgs(false);
                        Args.Manufacturer = "Test";
                        Args.MailAddress = "info@test.example";
                        try
                        {
                            TDMainInfoWindow.RemoveDialog();
                            UiDriver.RunModal(() => TDMainInfoWindow.ShowDialog(Args), Window =>
                            {
                                UiDriver.ClickTool(Window, TDMainInfoWindow.Symbol_Mail);
                                TDMainInfoMailPanel Panel = InfoPart<TDMainInfoMailPanel>("MyMailPanel");
                                UiDriver.ClickControl(Window, Panel.ValueArray[1]);
                                UiDriver.Type(Window, "Hi there");
                                UiDriver.ClickControl(Window, UiDriver.Get<TDTextControl>(Panel, "MyText"));
                                UiDriver.Type(Window, "Q&A");

                                Form Error = null;
                                UiDriver.RunModal(() => UiDriver.ClickControl(Window, Panel.ButtonArray[0]), Shown => Error = Shown, 5);
                                Assert.Null(Error);
                                Assert.True(UiDriver.WaitFor(() => File.Exists(Marker), 10));
                                Assert.Equal(DialogResult.OK, Window.DialogResult);
                            });
                        }
                        finally
                        {
                            TDMainInfoWindow.RemoveDialog();
                        }
                    });
                }
                finally
                {
                    Environment.SetEnvironmentVariable("PATH", PathBefore);
                }
            }
        }

        // A save merges into the existing file: other modules and items stay, changed values are
        // written, a removed item is deleted, and new items are added.
        [Fact]
        public void SettingSaveMergesIntoTheFile()
        {
            using (TempFolder Temp = new TempFolder())
            {
                string FilePath = Path.Combine(Temp.Path, "Setting.xml");
                File.WriteAllText(FilePath, "<Setting Application=\"x\"><Other><Keep String=\"1\" /></Other>"
                    + "<InfoWindowTests><Width String=\"10\" /><Gone String=\"x\" /></InfoWindowTests></Setting>");
                UiDriver.RunSta(() =>
                {
                    TDSetting Setting = TDSetting.GetModuleAlways("InfoWindowTests");
                    Setting.SetInt32("Width", 20);
                    Setting.SetString("Name", "A b");
                    Setting.SetString("Gone", "y");
                    Assert.True(Setting.RemoveItem("Gone"));
                    Assert.True(TDSetting.SaveModule(FilePath));
                    Assert.False(TDSetting.MustSave);
                });
                XmlDocument Document = new XmlDocument();
                Document.Load(FilePath);
                Assert.Equal("1", ((XmlElement)Document.SelectSingleNode("/Setting/Other/Keep")).GetAttribute("String"));
                Assert.Equal("20", ((XmlElement)Document.SelectSingleNode("/Setting/InfoWindowTests/Width")).GetAttribute("String"));
                Assert.Equal("A b", ((XmlElement)Document.SelectSingleNode("/Setting/InfoWindowTests/Name")).GetAttribute("String"));
                Assert.Null(Document.SelectSingleNode("/Setting/InfoWindowTests/Gone"));
            }
        }
    }
}
