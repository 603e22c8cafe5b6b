/*
 * Holds the state a font picker works on: the current Font, a DefaultFont to reset to, the zoom
 * factor taken at construction, and a dictionary of known fonts keyed by each font's EqualString,
 * so equal fonts are stored once. The Install methods set the current font, and the one-font
 * overload also resets the dictionary. The Add methods merge more fonts without replacing keys
 * that are already present. GetFontString and GetStyleString turn a font into display text using
 * the localized FontWindowText strings, and Duplicated copies the current font and all dictionary
 * entries into a new instance.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using TDDraw;

namespace TDDrawUser
{
    public class TDFontArgs
    {
        /// <summary>
        /// Keyed by TDDrawFont.EqualString; in every Add path the first font stored under a key is
        /// kept, while Install(String, int) assigns by key and replaces it.
        /// </summary>
        private Dictionary<String, TDDrawFont> MyFontDictionary;
        /// <summary>
        /// Localized strings indexed by TDDrawControlLanguage constants, read once in the
        /// constructor.
        /// </summary>
        private String[] MyLanguage;

        public TDDrawFont Font;
        public TDDrawFont DefaultFont;
        /// <summary>
        /// Copied from the global setting when the instance is created; later changes to the global
        /// value are not seen here.
        /// </summary>
        public double ZoomFactor;

        public Dictionary<String, TDDrawFont> FontDictionary
        {
            get
            {
                return MyFontDictionary;
            }
        }

        public TDFontArgs()
        {
            ZoomFactor = TDGlobalSetting.ZoomFactor;
            MyLanguage = TDDrawControlLanguage.FontWindowText;
            MyFontDictionary = new Dictionary<String, TDDrawFont>();
        }

        /// <summary>
        /// Resets the selection around one font: it becomes both current and default, and the
        /// dictionary is emptied so it holds only this font. A null argument leaves Font and
        /// DefaultFont null and the dictionary empty.
        /// </summary>
        public void Install(TDDrawFont Font)
        {
            this.Font = Font;
            DefaultFont = Font;

            MyFontDictionary.Clear();
            if (Font == null)
                return;

            MyFontDictionary[Font.EqualString] = Font;
        }

        /// <summary>
        /// Builds a regular pixel-sized font; if construction throws, the menu font is used
        /// instead. This assigns by key, replacing any font already stored under the same
        /// EqualString, and leaves DefaultFont unchanged.
        /// </summary>
        public void Install(String Name, int PixelSize)
        {
            TDDrawFont DrawFont = null;

            try
            {
                DrawFont = new TDDrawFont(Name, PixelSize, FontStyle.Regular, GraphicsUnit.Pixel);
            }
            catch (Exception)
            {
                DrawFont = TDDrawFont.MenuFont;
            }

            Font = DrawFont;
            MyFontDictionary[DrawFont.EqualString] = DrawFont;
        }

        /// <summary>
        /// Sets both current and default to the menu font without touching the dictionary.
        /// </summary>
        public void InstallDefault()
        {
            Font = TDDrawFont.MenuFont;
            DefaultFont = Font;
        }

        /// <summary>
        /// Same fallback as Install(String, int), but it also sets the default and leaves the
        /// dictionary alone.
        /// </summary>
        public void InstallDefault(String Name, int PixelSize)
        {
            TDDrawFont DrawFont = null;

            try
            {
                DrawFont = new TDDrawFont(Name, PixelSize, FontStyle.Regular, GraphicsUnit.Pixel);
            }
            catch (Exception)
            {
                DrawFont = TDDrawFont.MenuFont;
            }

            Font = DrawFont;
            DefaultFont = Font;
        }

        /// <summary>
        /// Restores the current font from the default; does nothing when no default was installed.
        /// </summary>
        public void UpdateDefault()
        {
            if (DefaultFont == null)
                return;

            Font = DefaultFont;
        }

        /// <summary>
        /// Returns the stored font whose EqualString matches, so callers share one instance for
        /// equal fonts; when none is stored, the argument is added and returned. A null argument
        /// gives null.
        /// </summary>
        public TDDrawFont AddReferencFont(TDDrawFont Font)
        {
            if (Font == null)
                return null;

            TDDrawFont Value;
            String Key = Font.EqualString;

            if (MyFontDictionary.TryGetValue(Key, out Value))
            {
                return Value;
            }
            else
            {
                MyFontDictionary[Key] = Font;
                return Font;
            }
        }

        public void ClearList()
        {
            MyFontDictionary.Clear();
        }

        /// <summary>
        /// Adds the current Font under its key unless that key is already taken.
        /// </summary>
        public void AddFont()
        {
            if (Font == null)
                return;

            String Key = Font.EqualString;

            if (MyFontDictionary.ContainsKey(Key))
                return;

            MyFontDictionary[Key] = Font;
        }

        public void AddFont(TDDrawFont Font)
        {
            if (Font == null)
                return;

            String Key = Font.EqualString;

            if (MyFontDictionary.ContainsKey(Key))
                return;

            MyFontDictionary[Key] = Font;
        }

        /// <summary>
        /// Skips keys already present, so duplicates within the array keep their first occurrence.
        /// </summary>
        public void AddFontArray(TDDrawFont[] FontArray)
        {
            if (FontArray == null || FontArray.Length == 0)
                return;

            String Key;
            foreach (TDDrawFont DrawFont in FontArray)
            {
                Key = DrawFont.EqualString;
                if (!MyFontDictionary.ContainsKey(Key))
                    MyFontDictionary[Key] = DrawFont;
            }
        }

        /// <summary>
        /// Only the dictionary's values are used; each is keyed again by its own EqualString.
        /// </summary>
        public void AddFontRange(Dictionary<TDDrawFont, TDDrawFont> FontDictionary)
        {
            String Key;
            foreach (TDDrawFont DrawFont in FontDictionary.Values)
            {
                Key = DrawFont.EqualString;
                if (!MyFontDictionary.ContainsKey(Key))
                    MyFontDictionary[Key] = DrawFont;
            }
        }

        /// <summary>
        /// Keys are taken as given, not recomputed from EqualString.
        /// </summary>
        public void AddFontRange(Dictionary<String, TDDrawFont> FontDictionary)
        {
            foreach (KeyValuePair<String, TDDrawFont> Item in FontDictionary)
                if (!MyFontDictionary.ContainsKey(Item.Key))
                    MyFontDictionary[Item.Key] = Item.Value;
        }

        public void AddFontRange(List<TDDrawFont> FontList)
        {
            String Key;
            foreach (TDDrawFont DrawFont in FontList)
            {
                Key = DrawFont.EqualString;
                if (!MyFontDictionary.ContainsKey(Key))
                    MyFontDictionary[Key] = DrawFont;
            }
        }

        /// <summary>
        /// Builds the weight/slant word first, then appends ", " plus the underline or strikeout
        /// word for each of those flags that is set; e.g. Bold|Italic|Underline gives the
        /// BoldItalic string, then ", " and the underline string.
        /// </summary>
        public String GetStyleString(FontStyle Style)
        {
            // Standard
            String Text = String.Empty;

            // Wählerisch
            if ((Style & FontStyle.Bold) == FontStyle.Bold)
            {
                // Fett
                if ((Style & FontStyle.Italic) == FontStyle.Italic)
                    Text += MyLanguage[TDDrawControlLanguage.FontWindowStyleBoldItalic]; // Fett + Kursiv
                else
                    Text += MyLanguage[TDDrawControlLanguage.FontWindowStyleBold]; // Fett
            }
            else
            {
                // Normal
                if ((Style & FontStyle.Italic) == FontStyle.Italic)
                    Text += MyLanguage[TDDrawControlLanguage.FontWindowStyleItalic]; // Kursiv
                else
                    Text += MyLanguage[TDDrawControlLanguage.FontWindowStyleRegular]; // Normal
            }

            if ((Style & FontStyle.Underline) == FontStyle.Underline)
                Text += ", " + MyLanguage[TDDrawControlLanguage.FontWindowStyleUnderline];

            if ((Style & FontStyle.Strikeout) == FontStyle.Strikeout)
                Text += ", " + MyLanguage[TDDrawControlLanguage.FontWindowStyleStrikeout];

            return Text;
        }

        /// <summary>
        /// Result is "name, size, style", where size is the internal font's Size in that font's own
        /// unit; Font must be set.
        /// </summary>
        public String GetFontString()
        {
            return Font.Name + ", " + Font.InternalFont.Size + ", " + GetStyleString(Font.Style);
        }

        public String GetFontString(TDDrawFont Font)
        {
            return Font.Name + ", " + Font.InternalFont.Size + ", " + GetStyleString(Font.Style);
        }

        /// <summary>
        /// Copies Font and all dictionary entries into a new instance; the TDDrawFont objects
        /// themselves are shared, and the copy takes its ZoomFactor and language strings from its
        /// own constructor.
        /// </summary>
        public TDFontArgs Duplicated()
        {
            TDFontArgs Value = new TDFontArgs();
            Value.Font = Font;

            foreach (KeyValuePair<String, TDDrawFont> Item in MyFontDictionary)
                Value.MyFontDictionary[Item.Key] = Item.Value;

            return Value;
        }
    }
}
