using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.IO;
using System.Text;
using TDDraw;
using TDDrawUser;

namespace MakeHelp
{
    /// <summary>
    /// Builds a help document with the library's help classes and saves it with TDHelpMain.Save, the
    /// way an editor would: a contents tree, pages of text, pictures, a link and animations.
    ///   MakeHelp File.tdhr [Url=http://127.0.0.1:8000/Download.png] [Link=...]
    ///     the example (English and German); Download.png, the picture fetched from Url, is written
    ///     next to it. A link starting with "..." points into the document's folder.
    ///   MakeHelp File.tdhr Topics=A,B,...
    ///     one contents entry and page per topic, the page item's FieldID being the topic.
    /// </summary>
    public static class Program
    {
        private static TDHelpMain MyMain;
        private static TDDrawFont MyFont = new TDDrawFont("Microsoft Sans Serif", 16, FontStyle.Regular, GraphicsUnit.Pixel);
        private static List<TDHelpText> MyTextList = new List<TDHelpText>();
        /// <summary>
        /// Texts and entries have one version per language (the example).
        /// </summary>
        private static bool MyUseLanguage;

        public static int Main(string[] Args)
        {
            Dictionary<string, string> Options = new Dictionary<string, string>();
            for (int C = 1; C < Args.Length; C++)
            {
                string[] Pair = Args[C].Split(new[] { '=' }, 2);
                Options[Pair[0]] = Pair.Length > 1 ? Pair[1] : string.Empty;
            }
            if (Args.Length == 0)
            {
                Console.WriteLine("MakeHelp File.tdhr [Url=http://127.0.0.1:8000/Download.png] [Link=...] | [Topics=A,B,...]");
                return 1;
            }
            string FilePath = Path.GetFullPath(Args[0]);

            MyMain = new TDHelpMain();
            MyTextList.Clear();
            MyMain.Install(1.0, 1.0);
            MyMain.InstallDefaultDirectoryExpanded(MakeExpandedImage(), 4);

            MyUseLanguage = !Options.ContainsKey("Topics");
            if (!MyUseLanguage)
            {
                foreach (string Topic in Options["Topics"].Split(','))
                    AddText(AddEntry(null, Topic).Page, "Help topic: " + Topic, Topic);
            }
            else
                MakeExample(FilePath, Options);

            int Error = MyMain.Save(false, false, FilePath, 0);
            Console.WriteLine(Error == TDHelpMain.Error_Nothing ? "Saved " + FilePath : "Error " + Error);
            return Error;
        }

        /// <summary>
        /// The example: three entries (one with two sub-entries), text, an in-page jump, a link, a
        /// picture that opens full screen, a picture fetched over HTTP, a GIF, a picture
        /// animation, a sound and a video; English first, then German.
        /// </summary>
        private static void MakeExample(string FilePath, Dictionary<string, string> Options)
        {
            string Url, Link;
            if (!Options.TryGetValue("Url", out Url)) Url = "http://127.0.0.1:8000/Download.png";
            if (!Options.TryGetValue("Link", out Link)) Link = ".../Download.png";
            File.WriteAllBytes(Path.Combine(Path.GetDirectoryName(FilePath), "Download.png"), MakePicture(Color.SteelBlue, Color.Gold));

            TDHelpDirectoryItem Welcome = AddEntry(null, "Welcome");
            AddText(Welcome.Page, "This document was built by examples/MakeHelp with the help classes of the library. Click a line below.", "Welcome");
            TDHelpPageItem Jump = AddText(Welcome.Page, "Jump to the picture", null);
            Jump.UseVarious = true;
            Jump.Various = new TDHelpPageVarious { ShowField = true, ShowFieldVertical = true, FieldID = "Picture" };
            TDHelpPageItem LinkItem = AddText(Welcome.Page, "Open the link", null);
            LinkItem.UseVarious = true;
            LinkItem.Various = new TDHelpPageVarious { UseLinkPath = true, LinkPath = Link };
            TDHelpDirectoryItem Pictures = AddEntry(Welcome, "Pictures");
            AddText(Pictures.Page, "Click the picture to see it full screen. The second picture comes from " + Url, null);
            TDHelpImage Picture = new TDHelpImage(160, 100) { UseFullscreen = true };
            MyMain.MakeFieldImage(Picture, TDDrawMode.Normal, Picture.Size, MakePicture(Color.DarkOrange, Color.White));
            AddItem(Pictures.Page, Picture, "Picture");
            TDHelpImage Download = new TDHelpImage(160, 100) { UseDownload = true, UseFullscreen = true };
            MyMain.MakeDownloadImage(Download, Url, TDDrawMode.Normal, Download.Size, MakePicture(Color.SteelBlue, Color.Gold));
            AddItem(Pictures.Page, Download, "Download");
            TDHelpDirectoryItem Animations = AddEntry(Welcome, "Animations");
            AddText(Animations.Page, "Click an animation to play it: a GIF, a picture animation, a sound, a video.", null);
            foreach (TDHelpPlayerType Type in new[] { TDHelpPlayerType.Gif, TDHelpPlayerType.PictureAnimation, TDHelpPlayerType.Sound, TDHelpPlayerType.Video })
            {
                TDHelpPlayer Player = new TDHelpPlayer { Item = new TDHelpPlayerItem { Width = 96, Height = 96, Color = 0xFFFFFFFF, UseRepeat = true } };
                byte[] Data = Type == TDHelpPlayerType.Gif ? MakeGif(220, 30, 30) : Type == TDHelpPlayerType.PictureAnimation ? MakeGif(30, 30, 220) : MakeRiff(Type == TDHelpPlayerType.Sound);
                MyMain.MakePlayerMemory(Player.Item, Type, Type == TDHelpPlayerType.Sound ? Size.Empty : new Size(48, 48), Data, (Type < TDHelpPlayerType.Gif ? 10 : 8) * 100 * TimeSpan.TicksPerMillisecond);
                AddItem(Animations.Page, Player, Type.ToString());
            }

            // German: every text item and entry gets its second language
            MyMain.LanguageDictionary["en"] = true;
            MyMain.LanguageDictionary["de"] = true;
            MyMain.LanguageDefaultLetter = "en";
            MyMain.MakeLanguage("en");
            string[] German = { "Dieses Dokument hat examples/MakeHelp mit den Hilfe-Klassen der Bibliothek gebaut. Klicke eine Zeile unten an.",
                "Zum Bild springen", "Den Link öffnen", "Ein Klick auf das Bild zeigt es im Vollbild. Das zweite Bild kommt von " + Url,
                "Ein Klick spielt die Animation ab: ein GIF, eine Bildanimation, ein Ton, ein Video." };
            for (int C = 0; C < German.Length; C++) SetText(MyTextList[C], German[C]);
            Welcome.UpdateText("Willkommen", MyFont);
            Pictures.UpdateText("Bilder", MyFont);
            Animations.UpdateText("Animationen", MyFont);
            MyMain.LanguageLetter = "de";
        }

        /// <summary>
        /// A contents entry with an empty page, under Parent (null: at the top).
        /// </summary>
        private static TDHelpDirectoryItem AddEntry(TDHelpDirectoryItem Parent, string Title)
        {
            TDHelpDirectoryItem Item = MyMain.DefaultDirectory.Duplicated(false);
            Item.Library = MyMain.Library;
            Item.UseLanguage = MyUseLanguage;
            Item.UsePage = true;
            Item.Page = new TDHelpPage();
            Item.UpdateText(Title, MyFont);
            if (Parent == null) MyMain.DirectoryList.Add(Item);
            else Parent.ItemList.Add(Item);
            return Item;
        }

        /// <summary>
        /// Puts Content on a line of its own at the end of Page; ID (may be null) is the FieldID
        /// that jumps to it.
        /// </summary>
        private static TDHelpPageItem AddItem(TDHelpPage Page, ITDHelpPageItem Content, string ID)
        {
            TDHelpPageItem Item = MyMain.MakePageItem(500, 0);
            Item.Item = Content;
            if (ID != null)
            {
                Item.UseID = true;
                Item.ID = ID;
                MyMain.PageItemDictionary[ID] = Item;
            }
            TDHelpPageLine Line = new TDHelpPageLine();
            Line.ItemList.Add(Item);
            Line.UpdateSize(MyMain.ZoomFactor);
            Page.ItemList.Add(Line);
            return Item;
        }

        private static TDHelpPageItem AddText(TDHelpPage Page, string Text, string ID)
        {
            TDHelpText Item = new TDHelpText { UseSizeable = true, UseLanguage = MyUseLanguage, Library = MyMain.Library, DrawImageLetter = new TDDrawImageLetter(MyMain.Library) };
            SetText(Item, Text);
            MyTextList.Add(Item);
            return AddItem(Page, Item, ID);
        }

        /// <summary>
        /// One font and colour: the letters of the text, and per character its kind and letter.
        /// </summary>
        private static void SetText(TDHelpText Item, string Text)
        {
            Item.RemoveReference();
            TDDrawLetterFont Font = MyMain.Library.MakeFont(MyFont);
            TDDrawLetterItem[] Letters = Font.MakeLetterArray(MyMain.Library, Text);
            Item.DrawImageLetter.InstallSingleLine(TDDrawTextAlignment.Left, Font, Letters, 0xFF000000, Text.ToCharArray());
            Item.FontArray = new[] { Font };
            Item.LetterArray = new[] { Letters };
            Item.ColorArray = new uint[] { 0xFF000000 };
            Item.TextLength = Text.Length;
            Item.InfoTypeArray = Item.DrawImageLetter.GetInfoTypeCompress();
            Item.InfoIndexArray = Item.DrawImageLetter.GetInfoIndexCompress();
            Item.InfoIndexCount = Letters.Length;
            Item.Width = 440;
            Item.UpdateImageLetter();
        }

        /// <summary>
        /// The entries' open/close symbol: 4 frames of 12 by 12 turning a triangle from right to down.
        /// </summary>
        private static TDDrawImage MakeExpandedImage()
        {
            Bitmap Image = new Bitmap(48, 12, PixelFormat.Format32bppArgb);
            using (Graphics Graphics = Graphics.FromImage(Image))
            {
                Graphics.SmoothingMode = SmoothingMode.AntiAlias;
                for (int C = 0; C < 4; C++)
                {
                    Graphics.ResetTransform();
                    Graphics.TranslateTransform(C * 12 + 6, 6);
                    Graphics.RotateTransform(C * 30);
                    Graphics.FillPolygon(Brushes.DimGray, new[] { new PointF(-3, -5), new PointF(5, 0), new PointF(-3, 5) });
                }
            }
            return new TDDrawImage(Image);
        }

        /// <summary>
        /// A 160 by 100 PNG: a circle of Fore on Back.
        /// </summary>
        private static byte[] MakePicture(Color Back, Color Fore)
        {
            using (Bitmap Image = new Bitmap(160, 100))
            using (MemoryStream Stream = new MemoryStream())
            {
                using (Graphics Graphics = Graphics.FromImage(Image))
                {
                    Graphics.Clear(Back);
                    using (SolidBrush Brush = new SolidBrush(Fore)) Graphics.FillEllipse(Brush, 50, 20, 60, 60);
                }
                Image.Save(Stream, ImageFormat.Png);
                return Stream.ToArray();
            }
        }

        /// <summary>
        /// One second as RIFF: a silent 8 kHz 16-bit mono WAV, or the headers of a 48 by 48 AVI of
        /// 10 frames at 10 per second without frame data (the players here read only the headers).
        /// </summary>
        private static byte[] MakeRiff(bool Wave)
        {
            using (MemoryStream Stream = new MemoryStream())
            using (BinaryWriter Writer = new BinaryWriter(Stream))
            {
                Action<string> Text = Id => Writer.Write(Encoding.ASCII.GetBytes(Id));
                Text("RIFF");
                Writer.Write(0);
                if (Wave)
                {
                    Text("WAVEfmt ");
                    foreach (int Value in new[] { 16, 1 | 1 << 16, 8000, 16000, 2 | 16 << 16 }) Writer.Write(Value);
                    Text("data");
                    Writer.Write(16000);
                    Writer.Write(new byte[16000]);
                }
                else
                {
                    Text("AVI LIST");
                    Writer.Write(4 + 64 + 12 + 64);
                    Text("hdrlavih");
                    foreach (int Value in new[] { 56, 100000, 0, 0, 0, 10, 0, 1, 0, 48, 48, 0, 0, 0, 0 }) Writer.Write(Value);
                    Text("LIST");
                    Writer.Write(4 + 64);
                    Text("strlstrh");
                    Writer.Write(56);
                    Text("vidsDIB ");
                    foreach (int Value in new[] { 0, 0, 0, 1, 10, 0, 10, 0, -1, 0, 0, 48 | 48 << 16 }) Writer.Write(Value);
                }
                Writer.Flush();
                Stream.Position = 4;
                Writer.Write((int)Stream.Length - 8);
                return Stream.ToArray();
            }
        }

        /// <summary>
        /// A looping 48 by 48 GIF of 8 frames (100 ms each): a square of the colour R, G, B going round on
        /// white. The pixels are
        /// written as 8-bit codes without compression; a clear code before every 100 pixels keeps
        /// the code size at 8 bits.
        /// </summary>
        private static byte[] MakeGif(byte R, byte G, byte B)
        {
            List<byte> Gif = new List<byte>(Encoding.ASCII.GetBytes("GIF89a"));
            Gif.AddRange(new byte[] { 48, 0, 48, 0, 0xF6, 0, 0 });
            for (int C = 0; C < 128; C++) Gif.AddRange(C == 1 ? new byte[] { R, G, B } : new byte[] { 255, 255, 255 });
            Gif.AddRange(new byte[] { 0x21, 0xFF, 11 });
            Gif.AddRange(Encoding.ASCII.GetBytes("NETSCAPE2.0"));
            Gif.AddRange(new byte[] { 3, 1, 0, 0, 0 });
            for (int Frame = 0; Frame < 8; Frame++)
            {
                Gif.AddRange(new byte[] { 0x21, 0xF9, 4, 0, 10, 0, 0, 0, 0x2C, 0, 0, 0, 0, 48, 0, 48, 0, 0, 7 });
                int Left = 8 + (int)(16 * Math.Cos(Frame * Math.PI / 4)), Top = 8 + (int)(16 * Math.Sin(Frame * Math.PI / 4));
                List<byte> Data = new List<byte>();
                for (int C = 0; C < 48 * 48; C++)
                {
                    if (C % 100 == 0) Data.Add(128);
                    int X = C % 48 - Left, Y = C / 48 - Top;
                    Data.Add((byte)(X >= 8 && X < 24 && Y >= 8 && Y < 24 ? 1 : 0));
                }
                Data.Add(129);
                for (int C = 0; C < Data.Count; C += 255)
                {
                    Gif.Add((byte)Math.Min(255, Data.Count - C));
                    Gif.AddRange(Data.GetRange(C, Math.Min(255, Data.Count - C)));
                }
                Gif.Add(0);
            }
            Gif.Add(0x3B);
            return Gif.ToArray();
        }
    }
}
