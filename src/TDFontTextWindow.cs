/*
 * Runs one reusable modal dialog for editing a TDFontTextArgs: the text sits in a TDTextControl,
 * and toolbar buttons open font and color dialogs, toggle a preview, hide the control's buttons
 * and pick an alignment. ShowDialog keeps one static window and calls Install, which loads the
 * arguments and remembers the incoming font and colors. ToolApply writes text, restore, alignment,
 * colors and font back and sets the OK result. The close handler saves size and toggles and, when
 * Apply has not run, puts the remembered font and colors back. Remove then detaches the arguments.
 */
namespace TDDrawUser
{
    /// <summary>
    /// フォントおよび文字列の編集ダイアログ。
    /// </summary>
    public class TDFontTextWindow
    {
        //定数

        private const int ImageIndexApply = 0;
        /// <summary>
        /// These are positions in the toolbar image set loaded in InstallMainControl, and each
        /// button is created with its matching index.
        /// </summary>
        private const int ImageIndexColor = 1;
        private const int ImageIndexFont = 2;
        private const int ImageIndexPreview = 3;
        private const int ImageIndexHideButton = 4;
        private const int ImageIndexLeftAlignment = 5;
        private const int ImageIndexCenterAlignment = 6;
        private const int ImageIndexRightAlignment = 7;


        //変数

        private static TDFontTextWindow MyFontTextWindow;


        private TDWindowUser MyWindow;

        private TDMainFrameControl MyMainControl;

        private TDMainToolItem MyToolApply;
        private TDMainToolItem MyToolColor;
        private TDMainToolItem MyToolFont;
        private TDMainToolItem MyToolFontInfo;
        private TDMainToolItem MyToolPreview;
        private TDMainToolItem MyToolHideButton;
        private TDMainToolItem MyToolLeftAlignment;
        private TDMainToolItem MyToolCenterAlignment;
        private TDMainToolItem MyToolRightAlignment;

        private TDTextControl MyText;
        /// <summary>
        /// These hold the font and colors the arguments had when Install ran; the close handler
        /// writes them back, so a dialog closed without Apply leaves that font and those colors in
        /// place.
        /// </summary>
        private TDDraw.TDDrawFont MyDefaultFont;
        private uint MyDefaultColor;
        private uint MyDefaultForegroundColor;
        private uint MyDefaultBackgroundColor;

        /// <summary>
        /// This is the per-module settings store for the window size and the preview and
        /// hide-button toggles; it is read in InstallMainControl and written in the close handler.
        /// </summary>
        private TDSetting MySetting;


        /// <summary>
        /// These are computed in InstallMainControl before the window exists and are then used by
        /// the constructor to size it.
        /// </summary>
        private System.Drawing.Size MyWindowSize;
        private System.Drawing.Size MyWindowMinimumSize;

        private string[] MyLanguage;


        /// <summary>
        /// フォントおよび文字列のウィンドウのユーザークラスを取得します。
        /// </summary>
        public TDWindowUser WindowUser
        {
            get
            {
                return MyWindow;
            }
        }

        /// <summary>
        /// フォントテキスト引数のプロパティを取得または設定します。
        /// </summary>
        public TDFontTextArgs FontTextArguments
        {
            // This is null between sessions: Install sets it on each ShowDialog, and Remove clears
            // it after Apply or close.
            get;
            set;
        }


        //コンストラクタ

        /// <summary>
        /// 新しいインスタンスを初期化します。
        /// </summary>
        public TDFontTextWindow()
        {
            // InstallMainControl must run before the window is built, because it creates the main
            // control and computes the minimum and initial sizes used just below.
            this.MyLanguage = TDDrawControlLanguage.FontTextWindowText;
            this.MySetting = TDSetting.GetModuleAlways("TDFontTextWindow");

            InstallMainControl();

            MyWindow = new TDWindowUser("");
            MyWindow.ShowIcon = false;
            MyWindow.ShowInTaskbar = false;
            MyWindow.Device.UseClipboardViewer = true;
            MyWindow.Device.MainControl = MyMainControl;
            MyWindow.Device.MinimumSize = MyWindowMinimumSize;
            MyWindow.Device.Region = MyMainControl.Region;
            MyWindow.Device.ResizeWindow(0, 0, MyWindowSize.Width, MyWindowSize.Height);
        }

        //関数

        /// <summary>
        /// メインコントロールをインストールします。
        /// </summary>
        private void InstallMainControl()
        {
            // The close, click and tool-click events of the frame are wired here once, when the
            // window is built, and each is routed to its handler below.
            this.MyMainControl = new TDMainFrameControl(true, true, false, false, 250);
            this.MyMainControl.CloseEvent += new TDMainFrameControl.CloseHandle(this.MainControl_CloseEvent);
            this.MyMainControl.ClickEvent += new TDMainFrameControl.ClickHandle(MainControl_ClickEvent);
            this.MyMainControl.ToolClickEvent += new TDMainFrameControl.ToolClickHandle(this.MainControl_ToolClickEvent);


            this.MyMainControl.UseButtonApply = false;
            this.MyMainControl.UseButtonMinimum = false;



            this.MyMainControl.ToolImage = TDGlobalSetting.ZoomImage(Properties.Resources.ImageFontTextWindowSmall, Properties.Resources.ImageFontTextWindowMiddle, Properties.Resources.ImageFontTextWindowLarge, 20, 20);
            this.MyMainControl.ToolImageSize = TDGlobalSetting.ZoomSize(20, 20);

            // The numbers 0 to 4 passed as the third argument of the clickable buttons (apply,
            // color, font, preview, hide button) match the cases in MainControl_ToolClickEvent.
            this.MyToolApply = this.MyMainControl.AddToolImageTextButton(true, false, 0, ImageIndexApply, this.MyLanguage[TDDrawControlLanguage.FontTextWindowButtonApply], 0xFFD45714, null);

            this.MyMainControl.AddToolEmpty();

            this.MyToolColor = this.MyMainControl.AddToolImageButton(true, false, 1, ImageIndexColor, this.MyLanguage[TDDrawControlLanguage.FontTextWindowToolTipColor]);
            this.MyToolFont = this.MyMainControl.AddToolImageButton(true, false, 2, ImageIndexFont, this.MyLanguage[TDDrawControlLanguage.FontTextWindowToolTipFont]);
            // The font info item shows the current font's description as text, and Install and
            // ToolFont refresh it through UpdateToolText.
            this.MyToolFontInfo = this.MyMainControl.AddToolTextButton(false, false, 0, "", 0xFFD45714, this.MyLanguage[TDDrawControlLanguage.FontTextWindowToolTipFontInfo]);
            this.MyToolPreview = this.MyMainControl.AddToolImageButton(true, true, 3, ImageIndexPreview, this.MyLanguage[TDDrawControlLanguage.FontTextWindowToolTipPreview]);
            this.MyToolHideButton = this.MyMainControl.AddToolImageButton(true, true, 4, ImageIndexHideButton, this.MyLanguage[TDDrawControlLanguage.FontTextWindowToolTipHideTextButton]);

            // The preview and hide-button toggles start from the saved settings, which default to
            // preview on and the control's buttons shown.
            this.MyToolPreview.Select = this.MySetting.GetBoolean("UsePreview", true);
            this.MyToolHideButton.Select = this.MySetting.GetBoolean("UseHideButton", false);

            // No case in MainControl_ToolClickEvent handles these alignment buttons, and their
            // Select flags are read only in ToolApply.
            this.MyToolLeftAlignment = this.MyMainControl.AddToolImageGroupButton(5, ImageIndexLeftAlignment, 0, MyLanguage[TDDrawControlLanguage.FontTextWindowToolTipLeftAlignment]);
            this.MyToolCenterAlignment = this.MyMainControl.AddToolImageGroupButton(6, ImageIndexCenterAlignment, 0, MyLanguage[TDDrawControlLanguage.FontTextWindowToolTipCenterAlignment]);
            this.MyToolRightAlignment = this.MyMainControl.AddToolImageGroupButton(7, ImageIndexRightAlignment, 0, MyLanguage[TDDrawControlLanguage.FontTextWindowToolTipRightAlignment]);


            this.MyWindowMinimumSize = this.MyMainControl.MinimumSize;
            this.MyWindowSize = TDGlobalSetting.ZoomSize(750, 500);

            // Width and height are read with the minimum size and 10000 or 8000 as bounds, and
            // with the zoomed 750 by 500 size as the fallback.
            this.MyWindowSize.Width = this.MySetting.GetInt32("WindowWidth", this.MyWindowMinimumSize.Width, 10000, this.MyWindowSize.Width);
            this.MyWindowSize.Height = this.MySetting.GetInt32("WindowHeight", this.MyWindowMinimumSize.Height, 8000, this.MyWindowSize.Height);

            this.MyWindowSize = TDWindowUser.GetReferenceWindowSize(this.MyWindowSize, this.MyWindowMinimumSize, 50);

            this.MyText = new TDTextControl();
            // When the hide-button toggle is selected, the text control shows no buttons;
            // ToolHideButton keeps the same relation later.
            this.MyText.UseButton = !this.MyToolHideButton.Select;

            this.MyMainControl.MainControl = this.MyText;
        }

        /// <summary>
        /// フォントテキスト引数をインストールします。
        /// </summary>
        private void Install(TDFontTextArgs Args)
        {
            // The arguments object itself is kept, not a copy, so what ToolApply and the close
            // handler write lands in the caller's object.
            this.FontTextArguments = Args;

            string[] MyValueTextArray = this.FontTextArguments.TextArray;
            TDFontArgs MyValueFontArgs = this.FontTextArguments.FontArgs;
            TDColorArgs MyValueColorArgs = this.FontTextArguments.ColorArgs;
            TDTextRestore MyValueTextRestore = this.FontTextArguments.TextRestore;


            // A null FontArgs hides the font and font info tools; otherwise the incoming font is
            // remembered for the close handler.
            if (MyValueFontArgs != null) {
                this.MyMainControl.UpdateToolText(this.MyToolFontInfo, MyValueFontArgs.GetFontString());

                this.MyDefaultFont = MyValueFontArgs.Font;

                this.MyToolFont.Visible = true;
                this.MyToolFontInfo.Visible = true;
            }
            else {
                this.MyToolFont.Visible = false;
                this.MyToolFontInfo.Visible = false;
            }

            // A null ColorArgs hides the color tool; otherwise all three colors are remembered,
            // and the tooltip switches to the background wording when the arguments use a
            // background.
            if (MyValueColorArgs != null) {
                this.MyDefaultColor = MyValueColorArgs.Color;
                this.MyDefaultForegroundColor = MyValueColorArgs.ForegroundColor;
                this.MyDefaultBackgroundColor = MyValueColorArgs.BackgroundColor;

                this.MyToolColor.Visible = true;
                if (MyValueColorArgs.UseBackground) {
                    this.MyToolColor.TipText = MyLanguage[TDDrawControlLanguage.FontTextWindowToolTipBackColor];
                }
                else {
                    this.MyToolColor.TipText = MyLanguage[TDDrawControlLanguage.FontTextWindowToolTipColor];
                }
            }
            else {
                this.MyToolColor.Visible = false;
            }

            // Preview is offered only when there is a font or color to show. When it is offered
            // and selected, the control takes the arguments' font and colors, and each color is
            // ORed with 0xFF000000 so its top byte is always FF.
            this.MyToolPreview.Visible = (this.MyToolFontInfo.Visible || this.MyToolColor.Visible);

            if (this.MyToolPreview.Visible && this.MyToolPreview.Select) {
                if (MyValueFontArgs != null) {
                    this.MyText.Font = MyValueFontArgs.Font;
                }
                if (MyValueColorArgs != null) {
                    if (MyValueColorArgs.UseBackground) {
                        this.MyText.BackColor = 0xFF000000 | MyValueColorArgs.BackgroundColor;
                        this.MyText.TextColor = 0xFF000000 | MyValueColorArgs.ForegroundColor;
                    }
                    else {
                        this.MyText.TextColor = 0xFF000000 | MyValueColorArgs.Color;
                    }
                }
            }

            // The control gets the same line length and row limits that TDFontTextArgs uses in
            // InstallTextArray.
            this.MyText.TextMaxLength = this.FontTextArguments.TextMaxLength;
            this.MyText.TextMaxRow = this.FontTextArguments.TextMaxRow;

            // Both branches hand the control the arguments' TextRestore object itself. With no
            // text, the control is cleared, so nothing from an earlier session remains visible.
            if (MyValueTextArray == null || MyValueTextArray.Length == 0) {
                MyText.Restore = MyValueTextRestore;
                this.MyText.ClearText();

                this.MyText.UpdateSize();
            }
            else {
                this.MyText.Restore = MyValueTextRestore;
                this.MyText.SetTextArray(MyValueTextArray);

                this.MyText.UpdateSize();
            }

            // Right alignment is offered only with UseFullTextAlignment. An alignment value other
            // than Left, Center or Right leaves the buttons' selections as they were.
            if (Args.UseTextAlignment) {
                this.MyToolLeftAlignment.Visible = true;
                this.MyToolCenterAlignment.Visible = true;
                this.MyToolRightAlignment.Visible = Args.UseFullTextAlignment;

                switch (Args.TextAlignment) {
                    case TDTextAlignment.Left:
                        this.MyToolLeftAlignment.Select = true;
                        this.MyToolCenterAlignment.Select = false;
                        this.MyToolRightAlignment.Select = false;

                        break;
                    case TDTextAlignment.Center:
                        this.MyToolLeftAlignment.Select = false;
                        this.MyToolCenterAlignment.Select = true;
                        this.MyToolRightAlignment.Select = false;

                        break;
                    case TDTextAlignment.Right:
                        this.MyToolLeftAlignment.Select = false;
                        this.MyToolCenterAlignment.Select = false;
                        this.MyToolRightAlignment.Select = true;

                        break;
                }

            }
            else {
                this.MyToolLeftAlignment.Visible = false;
                this.MyToolCenterAlignment.Visible = false;
                this.MyToolRightAlignment.Visible = false;
            }

            // Tool visibility and the font info text may have changed above, so the tool widths
            // are recomputed before drawing.
            this.MyMainControl.UpdateToolWidth();
            this.MyMainControl.DrawControl();
        }

        /// <summary>
        /// フォントテキスト引数を削除します。
        /// </summary>
        private void Remove()
        {
            // This detaches the arguments and returns the text control to the same fixed font and
            // colors that ToolPreview uses when preview is off. Restore is set to null first, so
            // ClearText runs with no restore object attached.
            this.FontTextArguments = null;
            this.MyDefaultFont = null;
            this.MyText.Restore = null;
            this.MyText.ClearText();
            this.MyText.Font = TDDraw.TDDrawFont.MenuFont;
            this.MyText.TextColor = 0xFF000000;
            this.MyText.BackColor = 0xFFFFFFFF;

            this.MyText.UpdateSize();
        }


        /// <summary>
        /// フォントツールを実行します。
        /// </summary>
        private void ToolFont()
        {
            // The dialog's outcome is used only when it returns true. The preview follows the new
            // font only while preview is selected, but the font info text and tool widths are
            // always refreshed.
            TDFontArgs Value = this.FontTextArguments.FontArgs;
            if (Value == null) {
                return;
            }

            if (!TDFontWindow.ShowDialog(Value)) {
                return;
            }

            if (this.MyToolPreview.Select) {
                this.MyText.Font = Value.Font;
                this.MyText.UpdateSize();
                this.MyText.DrawControl();
            }

            this.MyMainControl.UpdateToolText(this.MyToolFontInfo, Value.GetFontString());
            this.MyMainControl.UpdateToolWidth();
            this.MyMainControl.UpdateToolClip();
        }

        /// <summary>
        /// カラーツールを実行します。
        /// </summary>
        private void ToolColor()
        {
            // When a background is in use, both colors go to the control; otherwise only the text
            // color does. When preview is off, the control is left unchanged.
            TDColorArgs Value = this.FontTextArguments.ColorArgs;
            if (Value == null) {
                return;
            }

            if (!TDColorWindow.ShowDialog(Value)) {
                return;
            }

            if (this.MyToolPreview.Select) {
                if (Value.UseBackground) {
                    this.MyText.BackColor = 0xFF000000 | Value.BackgroundColor;
                    this.MyText.TextColor = 0xFF000000 | Value.ForegroundColor;
                }
                else {
                    this.MyText.TextColor = 0xFF000000 | Value.Color;
                }

                this.MyText.DrawControl();
            }
        }

        /// <summary>
        /// プレビューツールを実行します。
        /// </summary>
        private void ToolPreview()
        {
            // Turning preview on copies the arguments' font and colors to the control, and turning
            // it off restores the fixed defaults that Remove also uses. UpdateSize follows in both
            // cases, because the font may have changed.
            if (this.MyToolPreview.Select) {
                TDColorArgs MyValueColorArgs = this.FontTextArguments.ColorArgs;
                TDFontArgs MyValueFontArgs = this.FontTextArguments.FontArgs;

                if (MyValueFontArgs != null) {
                    this.MyText.Font = MyValueFontArgs.Font;
                }
                if (MyValueColorArgs != null) {
                    if (MyValueColorArgs.UseBackground) {
                        this.MyText.BackColor = 0xFF000000 | MyValueColorArgs.BackgroundColor;
                        this.MyText.TextColor = 0xFF000000 | MyValueColorArgs.ForegroundColor;
                    }
                    else {
                        this.MyText.TextColor = 0xFF000000 | MyValueColorArgs.Color;
                    }
                }
            }
            else {
                this.MyText.TextColor = 0xFF000000;
                this.MyText.BackColor = 0xFFFFFFFF;
                this.MyText.Font = TDDraw.TDDrawFont.MenuFont;
            }

            this.MyText.UpdateSize();
            this.MyText.DrawControl();
        }

        /// <summary>
        /// ボタン非表示ツールを実行します。
        /// </summary>
        private void ToolHideButton()
        {
            // A selected toggle hides the control's buttons, and the control is redrawn to show
            // the change.
            this.MyText.UseButton = !this.MyToolHideButton.Select;
            this.MyText.DrawControl();
        }

        /// <summary>
        /// 適用ツールを実行します。
        /// </summary>
        private void ToolApply()
        {
            // Each color in use is written into ColorDictionary with its own value as the key, and
            // the current font is added to the font list.
            TDColorArgs MyValueColorArgs = this.FontTextArguments.ColorArgs;
            TDFontArgs MyValueFontArgs = this.FontTextArguments.FontArgs;

            if (MyValueColorArgs != null) {
                if (MyValueColorArgs.UseBackground) {
                    uint MyValueColor = MyValueColorArgs.ForegroundColor;

                    MyValueColorArgs.ColorDictionary[MyValueColor] = MyValueColor;

                    MyValueColor = MyValueColorArgs.BackgroundColor;
                    MyValueColorArgs.ColorDictionary[MyValueColor] = MyValueColor;
                }
                else {
                    uint MyValueColor = MyValueColorArgs.Color;

                    MyValueColorArgs.ColorDictionary[MyValueColor] = MyValueColor;
                }
            }

            if (MyValueFontArgs != null) {
                MyValueFontArgs.AddFont(MyValueFontArgs.Font);
            }

            // Left is the fallback, and Center and then Right override it, so Right wins if both
            // are selected.
            if (this.FontTextArguments.UseTextAlignment) {
                TDTextAlignment MyValueTextAlignment = TDTextAlignment.Left;

                if (this.MyToolCenterAlignment.Select) {
                    MyValueTextAlignment = TDTextAlignment.Center;
                }
                if (this.MyToolRightAlignment.Select) {
                    MyValueTextAlignment = TDTextAlignment.Right;
                }

                this.FontTextArguments.TextAlignment = MyValueTextAlignment;
            }

            // The arguments get the control's restore object only if they already had one, so
            // arguments with a null TextRestore stay without one.
            if (this.FontTextArguments.TextRestore != null) {
                this.FontTextArguments.TextRestore = this.MyText.Restore;
            }

            // The text must be read before Remove, which clears the control. Remove also sets
            // FontTextArguments to null, so if the close handler runs after the OK result, it
            // skips putting back the remembered font and colors.
            this.FontTextArguments.TextArray = this.MyText.GetTextArray();

            Remove();

            this.MyWindow.Device.SetDialogResult(System.Windows.Forms.DialogResult.OK);
        }


        private void MainControl_CloseEvent()
        {
            // Settings are saved before the null check, so size and toggles are kept whether the
            // dialog ended through Apply or through closing.
            this.MySetting.SetInt32("WindowWidth", this.MyWindow.Device.Width);
            this.MySetting.SetInt32("WindowHeight", this.MyWindow.Device.Height);

            this.MySetting.SetBoolean("UsePreview", this.MyToolPreview.Select);
            this.MySetting.SetBoolean("UseHideButton", this.MyToolHideButton.Select);

            // Attached arguments mean Apply has not run. The font and colors are reset to the
            // values remembered by Install, with foreground and background reset only when a
            // background is in use.
            if (this.FontTextArguments == null) {
                return;
            }

            if (this.FontTextArguments.FontArgs != null) {
                this.FontTextArguments.FontArgs.Font = this.MyDefaultFont;
            }
            if (this.FontTextArguments.ColorArgs != null) {
                this.FontTextArguments.ColorArgs.Color = this.MyDefaultColor;
                if (this.FontTextArguments.ColorArgs.UseBackground) {
                    this.FontTextArguments.ColorArgs.ForegroundColor = this.MyDefaultForegroundColor;
                    this.FontTextArguments.ColorArgs.BackgroundColor = this.MyDefaultBackgroundColor;
                }
            }

            Remove();
        }

        private void MainControl_ClickEvent(bool Down, TDWindowFieldType FieldType)
        {
            // This acts only on release of the help button; presses and other fields are ignored.
            if (Down || FieldType != TDWindowFieldType.ButtonHelp) {
                return;
            }

            TDHelpReaderWindow.ShowDialog("Text entry", "ControlDialog.tdhr", "TextEdit");
        }

        private void MainControl_ToolClickEvent(bool Down, TDMainToolItem Item, int ID)
        {
            // Tool actions run on release only, and the IDs of the alignment buttons match no case
            // in this switch.
            if (Down) {
                return;
            }

            switch (ID) {
                case 0:
                    ToolApply();
                    break;
                case 1:
                    ToolColor();
                    break;
                case 2:
                    ToolFont();
                    break;
                case 3:
                    ToolPreview();
                    break;
                case 4:
                    ToolHideButton();
                    break;
            }
        }



        /// <summary>
        /// ダイアログを削除します。
        /// </summary>
        public static void RemoveDialog()
        {
            // Dropping the static reference makes the next ShowDialog build a new window.
            MyFontTextWindow = null;
        }

        /// <summary>
        /// 指定されたフォント及び色の引数でフォントテキスト引数を設定するダイアログを表示します。
        /// </summary>
        /// <param name="Args">フォント及びテキスト引数を設定します。</param>
        public static bool ShowDialog(TDFontTextArgs Args)
        {
            // Null arguments return false without showing anything. Otherwise the one static
            // window is reused across calls, and KeepAlive is set only when it is first created.
            if (Args == null) {
                return false;
            }

            if (MyFontTextWindow != null) {
                MyFontTextWindow.Install(Args);
            }
            else {
                MyFontTextWindow = new TDFontTextWindow();
                MyFontTextWindow.MyWindow.KeepAlive = true;

                MyFontTextWindow.Install(Args);
            }

            // This returns true only for an OK result, which in this class only ToolApply sets;
            // any other result gives false.
            if (MyFontTextWindow.MyWindow.ShowDialog() == System.Windows.Forms.DialogResult.OK) {
                return true;
            }

            return false;
        }

    }
}
