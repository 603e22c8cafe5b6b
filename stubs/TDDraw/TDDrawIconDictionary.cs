// Stand-in for the author's TDDraw library (owner-drawn UI framework): TDDrawIconDictionary, the
// file type icons (the icon associated with a file where the system gives one, otherwise a drawn
// page with the extension), kept per extension.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;

namespace TDDraw
{
    public class TDDrawIconDictionary
    {
        private readonly TDDrawIconSize MyIconSize;
        private readonly Size MySize;
        private readonly Dictionary<string, TDDrawImage> MyDictionary = new Dictionary<string, TDDrawImage>(StringComparer.OrdinalIgnoreCase);

        /// <summary>Icons read at IconSize and delivered at Size.</summary>
        public TDDrawIconDictionary(TDDrawIconSize IconSize, Size Size)
        {
            MyIconSize = IconSize;
            MySize = Size;
        }

        /// <summary>The icon of a file type (extension with or without the dot).</summary>
        public TDDrawImage GetImageFromFileExtension(string Extension)
        {
            string Key = (Extension ?? string.Empty).TrimStart('.');
            lock (MyDictionary)
            {
                TDDrawImage Image;
                if (!MyDictionary.TryGetValue(Key, out Image))
                {
                    Image = MakePageIcon(Key);
                    MyDictionary[Key] = Image;
                }
                return Image;
            }
        }

        /// <summary>The icon of a file: its associated icon when the system has one, else the one of its type.</summary>
        public TDDrawImage GetImageFromFilePath(string FilePath)
        {
            try
            {
                if (File.Exists(FilePath))
                    using (Icon FileIcon = Icon.ExtractAssociatedIcon(FilePath))
                        if (FileIcon != null)
                            using (Icon Sized = new Icon(FileIcon, (int)MyIconSize, (int)MyIconSize))
                            using (Bitmap Bitmap = Sized.ToBitmap())
                                return new TDDrawImage(new TDDrawImage(Bitmap), MySize.Width, MySize.Height);
            }
            catch (Exception) { }
            return GetImageFromFileExtension(Path.GetExtension(FilePath ?? string.Empty));
        }

        // A white page with a folded corner and the extension written on it
        private TDDrawImage MakePageIcon(string Extension)
        {
            int W = Math.Max(8, MySize.Width), H = Math.Max(8, MySize.Height);
            TDDrawImage Image = new TDDrawImage(W, H);
            TDDrawSurface Surface = new TDDrawSurface(Image);
            int Left = W / 8, Right = W - W / 8, Fold = Math.Max(2, W / 4);
            Surface.FillRectangle(Left, 0, Right - Left - Fold, H, 0xFFFFFFFF);
            for (int Y = 0; Y < Fold; Y++)
                Surface.FillRectangle(Right - Fold, Y, Y + 1, 1, 0xFFFFFFFF);
            Surface.FillRectangle(Right - Fold, Fold, Fold, H - Fold, 0xFFFFFFFF);
            Surface.DrawLine(Left, 0, Right - Fold, 0, 0xFF808080);
            Surface.DrawLine(Left, 0, Left, H - 1, 0xFF808080);
            Surface.DrawLine(Left, H - 1, Right - 1, H - 1, 0xFF808080);
            Surface.DrawLine(Right - 1, Fold, Right - 1, H - 1, 0xFF808080);
            Surface.DrawLine(Right - Fold, 0, Right - 1, Fold - 1, 0xFF808080);
            Surface.DrawLine(Right - Fold, 0, Right - Fold, Fold - 1, 0xFFA0A0A0);
            Surface.DrawLine(Right - Fold, Fold - 1, Right - 1, Fold - 1, 0xFFA0A0A0);
            if (Extension.Length > 0 && H >= 16)
            {
                string Text = Extension.Length > 4 ? Extension.Substring(0, 4) : Extension;
                TDDrawFont Font = new TDDrawFont(FontFamily.GenericSansSerif, Math.Max(6, H / 4.5f), FontStyle.Bold, GraphicsUnit.Pixel);
                int TextWidth = Math.Min(Font.GetTextWidth(Text), Right - Left - 2);
                int TextY = H - Font.Height - H / 8;
                Surface.FillRectangle(Left + 1, TextY, Right - Left - 2, Font.Height, 0xFF2060C0);
                Surface.DrawTextLine(Font, Text.ToUpperInvariant(), (Left + Right - TextWidth) / 2, TextY, Right - Left - 2, 0xFFFFFFFF);
            }
            return Image;
        }
    }
}
