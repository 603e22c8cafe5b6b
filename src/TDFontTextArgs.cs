/*
 * Holds the text, font, color, alignment and length limits that TDFontTextWindow edits, and turns
 * a string or a string array into a bounded array of lines. The InstallFont and InstallColor
 * methods reset the font or color arguments to fixed defaults or to given values. The
 * InstallTextArray methods cut over-long lines into pieces of TextMaxLength characters and stop at
 * TextMaxRow lines. Every path in the Install and Clear methods that replaces or clears the text
 * also clears the TextRestore list, so stored restore entries go with the old text. Duplicated
 * copies the settings and duplicates the three argument objects.
 */
using System;
using System.Collections.Generic;
using System.Drawing;

using TDDraw;
using TDMedia;

namespace TDDrawUser
{
    public class TDFontTextArgs
    {
        //プロパティ

        //boolプロパティ

        /// <summary>
        /// テキストのアラインメントを使用するかを取得または設定します。
        /// </summary>
        public bool UseTextAlignment { get; set; }

        /// <summary>
        /// テキストのフルアラインメントを使用するかを取得または設定します。
        /// </summary>
        public bool UseFullTextAlignment { get; set; }


        //文字列プロパティ

        /// <summary>
        /// 文字列配列を取得または設定します。
        /// </summary>
        public string[] TextArray { get; set; }


        //整数プロパティ

        /// <summary>
        /// 行文字列の最大数を取得または設定します。
        /// </summary>
        public int TextMaxLength { get; set; }

        /// <summary>
        /// 文字列配列の行の最大数を取得または設定します。
        /// </summary>
        public int TextMaxRow { get; set; }


        //列挙型プロパティ

        /// <summary>
        /// テキストのアラインメントを取得または設定します。
        /// </summary>
        public TDTextAlignment TextAlignment { get; set; }


        //参照型プロパティ

        /// <summary>
        /// フォント引数を取得または設定します。
        /// </summary>
        public TDFontArgs FontArgs { get; set; }

        /// <summary>
        /// カラー引数を取得または設定します。
        /// </summary>
        public TDColorArgs ColorArgs { get; set; }

        /// <summary>
        /// テキスト復帰操作を取得または設定します。
        /// </summary>
        public TDTextRestore TextRestore { get; set; }


        //コンストラクタ

        /// <summary>
        /// 新しいインスタンスを初期化します。
        /// </summary>
        public TDFontTextArgs()
        {
            // The menu font becomes both the current font and the first entry of the font list.
            this.FontArgs = new TDFontArgs();
            this.FontArgs.Font = TDDrawFont.MenuFont;
            this.FontArgs.AddFont(TDDrawFont.MenuFont);

            this.ColorArgs = new TDColorArgs();

            this.TextRestore = new TDTextRestore();

            // These are the default limits: InstallTextArray cuts lines into pieces of at most
            // 16000 characters and keeps at most 1000000 lines.
            this.TextMaxLength = 16000;
            this.TextMaxRow = 1000000;
        }


        //Object

        /// <summary>
        /// インスタンスの文字列表現を返します。
        /// </summary>
        public override string ToString()
        {
            // A null or empty array gives an empty string rather than null.
            if (this.TextArray == null || this.TextArray.Length == 0) {
                return string.Empty;
            }

            string Value = string.Empty;

            foreach (string ValueText in this.TextArray) {
                // A separator is added only once Value is non-empty, so leading empty lines
                // disappear from the result. For example, {"", "a", "", "b"} gives "a", newline,
                // newline, "b", while inner empty lines are kept.
                if (Value != string.Empty) {
                    Value += Environment.NewLine;
                }

                Value += ValueText;
            }

            return Value;
        }


        //関数

        /// <summary>
        /// フォントの値をインストールします。
        /// </summary>
        public void InstallFont()
        {
            // FontArgs is replaced by a new object instead of being reused, so any earlier font
            // list is discarded. The size 12 passes through TDGlobalSetting.ZoomInt32 and is in
            // pixels.
            this.FontArgs = new TDFontArgs();
            this.FontArgs.Font = new TDDrawFont(new Font("Arial", TDGlobalSetting.ZoomInt32(12), FontStyle.Regular, GraphicsUnit.Pixel));
            this.FontArgs.AddFont(this.FontArgs.Font);
        }

        /// <summary>
        /// フォントの値をインストールします。
        /// </summary>
        /// <param name="Name">フォント名を設定します。</param>
        /// <param name="Height">フォントの高さを設定します。</param>
        public void InstallFont(string Name, int Height)
        {
            // Unlike the parameterless overload, this keeps an existing FontArgs object and
            // changes only its font and list. Height is used as a pixel size without zooming.
            if (this.FontArgs == null) {
                this.FontArgs = new TDFontArgs();
            }

            this.FontArgs.Font = new TDDrawFont(new Font(Name, Height, FontStyle.Regular, GraphicsUnit.Pixel));

            // Clearing before AddFont leaves the new font as the only entry added after the clear.
            this.FontArgs.ClearList();
            this.FontArgs.AddFont(this.FontArgs.Font);
        }

        /// <summary>
        /// 色の値をインストールします。
        /// </summary>
        /// <param name="UseAlpha">色のアルファ値を使用するかを設定します。</param>
        public void InstallColor(bool UseAlpha)
        {
            if (this.ColorArgs == null) {
                this.ColorArgs = new TDColorArgs();
            }

            // ColorArgs is always replaced by a fresh object, so earlier colors and list entries
            // are dropped. The color is set to a fixed value, background use is turned off, and
            // that color is added to the new list.
            this.ColorArgs = new TDColorArgs();
            this.ColorArgs.Color = 0xFF000000;
            this.ColorArgs.UseAlpha = UseAlpha;
            this.ColorArgs.UseBackground = false;
            this.ColorArgs.AddColor(this.ColorArgs.Color);
        }

        /// <summary>
        /// 色の値をインストールします。
        /// </summary>
        /// <param name="UseAlpha">色のアルファ値を使用するかを設定します。</param>
        /// <param name="Color">色を設定します。</param>
        public void InstallColor(bool UseAlpha, uint Color)
        {
            if (this.ColorArgs == null) {
                this.ColorArgs = new TDColorArgs();
            }

            // These are the same steps as the other overload, but with the caller's color, and the
            // fresh object's list is cleared before the color is added.
            this.ColorArgs = new TDColorArgs();
            this.ColorArgs.Color = Color;
            this.ColorArgs.UseAlpha = UseAlpha;
            this.ColorArgs.UseBackground = false;

            this.ColorArgs.ClearList();
            this.ColorArgs.AddColor(this.ColorArgs.Color);
        }

        /// <summary>
        /// 文字列の値を文字列配列にインストールします。
        /// </summary>
        public bool InstallTextArray(string Value)
        {
            // Null or empty input leaves no text: TextArray becomes null, the restore list is
            // cleared, and false tells the caller that nothing was stored.
            if (Value == null || Value == string.Empty) {
                this.TextArray = null;
                if (this.TextRestore != null) {
                    this.TextRestore.ClearList();
                }

                return false;
            }

            // Lines are split only on Environment.NewLine, so a line-break sequence that differs
            // from it stays inside a line.
            string[] ValuePart = Value.Split(new string[] { Environment.NewLine }, StringSplitOptions.None);

            if (ValuePart == null || ValuePart.Length == 0) {
                this.TextArray = null;
                if (this.TextRestore != null) {
                    this.TextRestore.ClearList();
                }

                return false;
            }

            List<string> ValueList = new List<string>();

            // Each line longer than TextMaxLength is cut into TextMaxLength-sized pieces, with the
            // remainder as the last piece. With a limit of 4, "abcdefghij" becomes "abcd", "efgh",
            // "ij", while "abcdefgh" gives just "abcd", "efgh" because the loop stops once the
            // rest is no longer than the limit.
            foreach (string ValueText in ValuePart) {
                if (ValueText.Length > this.TextMaxLength) {
                    string ValuePartText = ValueText;

                    while (ValuePartText.Length > this.TextMaxLength) {
                        ValueList.Add(ValuePartText.Substring(0, this.TextMaxLength));
                        // Every add is followed by a count check, so reaching TextMaxRow stops at
                        // once, even in the middle of a line. The lines so far are stored, true is
                        // returned, and the rest of the input is dropped. With TextMaxRow 2 and a
                        // limit of 4, "abcdefghij" keeps only "abcd" and "efgh".
                        if (ValueList.Count == this.TextMaxRow) {
                            this.TextArray = ValueList.ToArray();

                            if (this.TextRestore != null) {
                                this.TextRestore.ClearList();
                            }

                            return true;
                        }

                        ValuePartText = ValuePartText.Remove(0, this.TextMaxLength);
                    }

                    ValueList.Add(ValuePartText);
                }
                else {
                    ValueList.Add(ValueText);
                }

                if (ValueList.Count == this.TextMaxRow) {
                    this.TextArray = ValueList.ToArray();

                    if (this.TextRestore != null) {
                        this.TextRestore.ClearList();
                    }

                    return true;
                }
            }

            // All lines fit, so they are stored and the restore list is cleared, as on every exit
            // of this method.
            this.TextArray = ValueList.ToArray();

            if (this.TextRestore != null) {
                this.TextRestore.ClearList();
            }

            return true;
        }

        /// <summary>
        /// 文字列の値を文字列配列にインストールします。
        /// </summary>
        public bool InstallTextArray(string[] TextArray)
        {
            // This applies the same chunking and row limit as the string overload directly to the
            // caller's lines. Elements must not be null, since each one's Length is read.
            if (TextArray == null || TextArray.Length == 0) {
                this.TextArray = null;
                if (this.TextRestore != null) {
                    this.TextRestore.ClearList();
                }

                return false;
            }

            List<string> ValueList = new List<string>();

            foreach (string ValueText in TextArray) {
                if (ValueText.Length > this.TextMaxLength) {
                    string ValuePartText = ValueText;

                    while (ValuePartText.Length > this.TextMaxLength) {
                        ValueList.Add(ValuePartText.Substring(0, this.TextMaxLength));
                        if (ValueList.Count == this.TextMaxRow) {
                            this.TextArray = ValueList.ToArray();

                            if (this.TextRestore != null) {
                                this.TextRestore.ClearList();
                            }

                            return true;
                        }

                        ValuePartText = ValuePartText.Remove(0, this.TextMaxLength);
                    }

                    ValueList.Add(ValuePartText);
                }
                else {
                    ValueList.Add(ValueText);
                }

                if (ValueList.Count == this.TextMaxRow) {
                    this.TextArray = ValueList.ToArray();

                    if (this.TextRestore != null) {
                        this.TextRestore.ClearList();
                    }

                    return true;
                }
            }

            this.TextArray = ValueList.ToArray();

            if (this.TextRestore != null) {
                this.TextRestore.ClearList();
            }

            return true;
        }

        /// <summary>
        /// 設定されているテキストを消去します。
        /// </summary>
        public void ClearText()
        {
            // This drops the text and its restore list but keeps the font, color and limits.
            this.TextArray = null;
            if (this.TextRestore != null) {
                this.TextRestore.ClearList();
            }
        }

        /// <summary>
        /// テキスト復帰操作のリストを消去します。
        /// </summary>
        public void ClearRestore()
        {
            if (this.TextRestore != null) {
                this.TextRestore.ClearList();
            }
        }

        /// <summary>
        /// 保持しているリストを消去します。
        /// </summary>
        public void ClearAll()
        {
            // Beyond the text and restore list, this also empties the font and color lists, while
            // keeping the FontArgs and ColorArgs objects and the limits.
            this.TextArray = null;
            if (this.TextRestore != null) {
                this.TextRestore.ClearList();
            }

            if (this.FontArgs != null) {
                this.FontArgs.ClearList();
            }
            if (this.ColorArgs != null) {
                this.ColorArgs.ClearList();
            }
        }

        /// <summary>
        /// 使用しているバイト数の推定値を取得します。
        /// </summary>
        public long GetRestoreByteSize()
        {
            if (this.TextRestore == null) {
                return 0;
            }

            // The estimate is the restore's Length times two, computed as long so that a large
            // Length cannot overflow int. For example, 1500 gives 3000.
            return this.TextRestore.Length * 2L;
        }

        /// <summary>
        /// インスタンスの複製を返します。
        /// </summary>
        public TDFontTextArgs Duplicated()
        {
            // The copy starts from a new instance, so where a source argument object is null, the
            // copy keeps the constructor's fresh object instead of null.
            TDFontTextArgs Value = new TDFontTextArgs();

            Value.UseFullTextAlignment = this.UseFullTextAlignment;
            Value.UseTextAlignment = this.UseTextAlignment;

            Value.TextAlignment = this.TextAlignment;

            // The line array is shared by reference, not copied, while the argument objects below
            // are copied through their own Duplicated methods.
            Value.TextArray = this.TextArray;
            Value.TextMaxLength = this.TextMaxLength;
            Value.TextMaxRow = this.TextMaxRow;

            if (this.ColorArgs != null) {
                Value.ColorArgs = this.ColorArgs.Duplicated();
            }
            if (this.FontArgs != null) {
                Value.FontArgs = this.FontArgs.Duplicated();
            }
            if (this.TextRestore != null) {
                Value.TextRestore = this.TextRestore.Duplicated();
            }

            return Value;
        }

    }
}
