/*
 * Shows a modal colour dialog built from three controls: a colour chooser, a fixed default
 * palette, and a user palette whose entries come from the caller's TDColorArgs. ShowDialog keeps
 * one static window and re-runs Install with each call's arguments before showing it. Picking a
 * colour in any of the three controls marks it in the other two and then rechecks whether Apply
 * should be enabled. Apply copies the chooser's state back into the arguments and ends the dialog
 * with OK. Inserts and deletes in the user palette are written to the arguments as they happen.
 * Window width and height persist through the TDColorWindow setting module.
 */
using System;
using System.Drawing;
using TDDraw;

namespace TDDrawUser
{
    /// <summary>
    /// Description of ColorWindow.
    /// </summary>
    /// <include file='Help/TDColorWindow.xml' path='Help/Name[@Value="TDColorWindow"]' />
    public class TDColorWindow
    {
        /// <summary>
        /// Exposes the window created in the constructor; MyWindow is assigned nowhere else, so it
        /// is the same object for the life of this instance.
        /// </summary>
        public TDWindowUser WindowUser
        {
            get { return this.MyWindow; }
        }

        /// <summary>
        /// Holds the arguments of the current ShowDialog call. Install replaces it, while Apply and
        /// the user palette's insert and delete events write into it.
        /// </summary>
        public TDColorArgs ColorArguments
        {
            get;
            set;
        }

        /// <include file='Help/TDColorWindow.xml' path='Help/Name[@Value="TDColorWindow"]/.' />
        public TDColorWindow()
        {
            // The order of these steps matters. InstallMainControl reads the Apply caption from
            // MyLanguage, reads saved sizes from MySetting, adds the frame border to the
            // MyWindowSize set by InstallPanel, and hangs MyPanel into the frame, so all three
            // must be ready first.
            this.MyLanguage = TDDrawControlLanguage.ColorWindowText;

            this.MySetting = TDSetting.GetModuleAlways("TDColorWindow");

            this.InstallPanel();

            this.InstallMainControl();

            // The window is created only after the frame exists, because the device takes the
            // frame as its main control and uses its region and the sizes computed above.
            this.MyWindow = new TDWindowUser("");
            this.MyWindow.ShowIcon = false;
            this.MyWindow.ShowInTaskbar = false;
            this.MyWindow.Device.UseClipboardViewer = true;
            this.MyWindow.Device.MainControl = this.MyMainControl;
            this.MyWindow.Device.MinimumSize = this.MyWindowMinimumSize;
            this.MyWindow.Device.Region = this.MyMainControl.Region;
            this.MyWindow.Device.ResizeWindow(0, 0, MyWindowSize.Width, MyWindowSize.Height);
        }

        /// <summary>
        /// Tool IDs matched in MainControl_ToolClickEvent; Symbol_Apply is also the index of the
        /// Apply caption in MyLanguage.
        /// </summary>
        private const int Symbol_RemoveAll = 0;
        private const int Symbol_CopyAll = 1;
        private const int Symbol_Insert = 2;
        private const int Symbol_RemoveSingle = 3;
        private const int Symbol_CopySingle = 4;
        private const int Symbol_Apply = 5;

        /// <summary>
        /// Shared dialog created on the first ShowDialog call and reused by all later calls.
        /// </summary>
        private static TDColorWindow MyColorWindow;

        private TDWindowUser MyWindow;
        private TDMainFrameControl MyMainControl;
        private TDPanelControl MyPanel;
        private TDPaletteControl MyPaletteDefault;
        private TDPaletteControl MyPalette;
        private TDColorChooseControl MyColor;

        private TDMainToolItem MyToolApply;

        private Size MyWindowSize;
        private Size MyWindowMinimumSize;

        private String[] MyLanguage;

        /// <summary>
        /// Remembers whether the chooser last reported a background pick, so left presses in either
        /// palette keep editing the same slot.
        /// </summary>
        private bool MySelectBackground;

        /// Setting
        private TDSetting MySetting;

        /// <summary>
        /// Creates the frame around MyPanel and derives the starting window size. MyWindowSize
        /// arrives from InstallPanel as the content size and the frame border is added to it. A
        /// saved WindowWidth or WindowHeight then replaces it when present, clamped between the
        /// frame minimum and 16000. Example: content 500x300 with a 10x40 border gives 510x340 as
        /// the fallback, and a saved width of 20000 comes back as 16000 and is written back to the
        /// setting.
        /// </summary>
        private void InstallMainControl()
        {
            this.MyMainControl = new TDMainFrameControl(true, true, false, false, 150);
            this.MyMainControl.CloseEvent += MainControl_CloseEvent;
            this.MyMainControl.ClickEvent += MainControl_ClickEvent;
            this.MyMainControl.ToolClickEvent += MainControl_ToolClickEvent;
            this.MyMainControl.UseButtonApply = false;
            this.MyMainControl.UseButtonMinimum = false;
            this.MyMainControl.ToolImage = TDGlobalSetting.ZoomImage(TDDrawUser.Properties.Resources.ImageColorWindowSmall, TDDrawUser.Properties.Resources.ImageColorWindowMiddle, TDDrawUser.Properties.Resources.ImageColorWindowLarge, 20, 20);
            this.MyMainControl.ToolImageSize = TDGlobalSetting.ZoomSize(20, 20);
            // Apply starts disabled; UpdateApplyButton enables it once the chooser's colours
            // differ from the arguments.
            this.MyToolApply = this.MyMainControl.AddToolImageTextButton(true, false, Symbol_Apply, Symbol_Apply, this.MyLanguage[Symbol_Apply], 0xFFD45714, null);
            this.MyToolApply.Enabled = false;
            // Replaces the 200x200 minimum set by InstallPanel with the frame's own minimum, which
            // also serves as the lower bound for the saved sizes read below.
            this.MyWindowMinimumSize = this.MyMainControl.MinimumSize;
            this.MyWindowSize.Width += this.MyMainControl.BorderSize.Width;
            this.MyWindowSize.Height += this.MyMainControl.BorderSize.Height;
            /// Load
            int tWindowWidth = this.MySetting.GetInt32("WindowWidth", this.MyWindowMinimumSize.Width, 16000, this.MyWindowSize.Width);
            int tWindowHeight = this.MySetting.GetInt32("WindowHeight", this.MyWindowMinimumSize.Height, 16000, this.MyWindowSize.Height);
            this.MyWindowSize = new Size(tWindowWidth, tWindowHeight);
            this.MyWindowSize = TDWindowUser.GetReferenceWindowSize(this.MyWindowSize, this.MyWindowMinimumSize, 20);
            this.MyMainControl.MainControl = this.MyPanel;
        }

        /// <summary>
        /// Builds the three content controls and lays them out left to right in MyPanel: chooser,
        /// then default palette, then user palette. It also sets the content size that
        /// InstallMainControl later enlarges by the frame border.
        /// </summary>
        private void InstallPanel()
        {
            //パネルのインスタンス
            this.MyPanel = new TDPanelControl();
            //カラーパレットのインスタンス
            this.MyPalette = new TDPaletteControl(true, false, TDGlobalSetting.ZoomSize(25, 25), TDGlobalSetting.ZoomSize(20, 20), TDGlobalSetting.ZoomInt32(3));
            // Only the user palette gets the work buttons and the insert and delete events, so
            // only it can edit the colour list kept in ColorArguments.
            this.MyPalette.UseWorkButton = true;
            this.MyPalette.ItemSelect += Palette_ItemSelect;
            this.MyPalette.DeleteEvent += Palette_DeleteEvent;
            this.MyPalette.InsertEvent += Palette_InsertEvent;
            //デフォルトカラーパレットのインスタンス
            this.MyPaletteDefault = new TDPaletteControl();
            this.MyPaletteDefault.ItemSelect += PaletteDefault_ItemSelect;
            //デフォルトカラーパレットを生成する
            int hueCount = 8;

            // Each call adds a gradient between a start and an end colour in hueCount steps.
            // SetDefaultSize below uses the same hueCount as the column count, so changing it
            // changes both together.
            this.MyPaletteDefault.AddColorRange(TDDrawSurface.CreateLiniearColor(hueCount, 0xFF000000, 0xFFFFFFFF));

            this.MyPaletteDefault.AddColorRange(TDDrawSurface.CreateLiniearColor(hueCount, 0xFF600000, 0xFFFF0000));
            this.MyPaletteDefault.AddColorRange(TDDrawSurface.CreateLiniearColor(hueCount, 0xFF804030, 0xFFFFC0B0));
            this.MyPaletteDefault.AddColorRange(TDDrawSurface.CreateLiniearColor(hueCount, 0xFF400040, 0xFFFF00FF));
            this.MyPaletteDefault.AddColorRange(TDDrawSurface.CreateLiniearColor(hueCount, 0xFF404000, 0xFFFFFF00));
            this.MyPaletteDefault.AddColorRange(TDDrawSurface.CreateLiniearColor(hueCount, 0xFF004000, 0xFF00FF00));
            this.MyPaletteDefault.AddColorRange(TDDrawSurface.CreateLiniearColor(hueCount, 0xFF408010, 0xFFC0FF90));
            this.MyPaletteDefault.AddColorRange(TDDrawSurface.CreateLiniearColor(hueCount, 0xFF40D700, 0xFFD7FF00));

            this.MyPaletteDefault.AddColorRange(TDDrawSurface.CreateLiniearColor(hueCount, 0xFF000040, 0xFF0000FF));
            this.MyPaletteDefault.AddColorRange(TDDrawSurface.CreateLiniearColor(hueCount, 0xFF002080, 0xFF8090FF));
            this.MyPaletteDefault.AddColorRange(TDDrawSurface.CreateLiniearColor(hueCount, 0xFF004040, 0xFF00FFFF));
            this.MyPaletteDefault.AddColorRange(TDDrawSurface.CreateLiniearColor(hueCount, 0xFF0040E7, 0xFF00D7FF));
            this.MyPaletteDefault.AddColorRange(TDDrawSurface.CreateLiniearColor(hueCount, 0xFF7F0C00, 0xFFFF8C00));
            this.MyPaletteDefault.AddColorRange(TDDrawSurface.CreateLiniearColor(hueCount, 0xFF7B3503, 0xFFFBD583));
            this.MyPaletteDefault.AddColorRange(TDDrawSurface.CreateLiniearColor(hueCount, 0xFFFF4000, 0xFFFFD700));

            //デフォルトカラーパレットの列数を決定する
            this.MyPaletteDefault.SetDefaultSize(false, hueCount);
            //カラーパレットを生成する
            this.MyColor = new TDColorChooseControl();
            this.MyColor.ItemSelect += Color_ItemSelect;
            // Sized now because its width sets the x offset of both palettes placed below.
            this.MyColor.UpdateSize();
            //位置を決定する
            int tMarginSize = TDGlobalSetting.ZoomInt32(5);
            int tX = 0;
            int tY = 0;
            //配置する
            this.MyPanel.AddControl(true, TDHorizontalAlignment.Left, TDVerticalAlignment.Top, TDHorizontalAlignment.Nothing, TDVerticalAlignment.Bottom, tX, 0, 0, tY, this.MyColor, new Size(this.MyColor.Width, 0));
            tX += this.MyColor.Width + tMarginSize;
            this.MyPanel.AddControl(true, TDHorizontalAlignment.Left, TDVerticalAlignment.Top, TDHorizontalAlignment.Nothing, TDVerticalAlignment.Bottom, tX, 0, 0, tY, this.MyPaletteDefault, new Size(this.MyPaletteDefault.Width, 0));
            tX += this.MyPaletteDefault.Width + tMarginSize;
            this.MyPanel.AddControl(true, tX, 0, 0, tY, this.MyPalette);
            //ウィンドウのサイズを設定する
            this.MyWindowSize = new Size(TDGlobalSetting.ZoomInt32(500), this.MyPaletteDefault.Height);
            this.MyWindowMinimumSize = new Size(200, 200);
        }

        /// <summary>
        /// Resets the reused window for a new call. It reloads the user palette from
        /// Args.ColorDictionary, marks Args.Color in both palettes, copies the foreground,
        /// background and mode flags into the chooser, and disables Apply. The button therefore
        /// reflects only changes made after this call.
        /// </summary>
        private void Install(TDColorArgs Args)
        {
            this.ColorArguments = Args;
            //カラーパレット
            this.MyPalette.ClearList();
            /// 追加する
            this.MyPalette.AddColorRange(Args.ColorDictionary);
            this.MyPalette.UpdateListSize();
            /// 選択する
            this.MyPalette.SetSelectColor(true, Args.Color);
            //デフォルトカラーパレット
            /// 選択する
            this.MyPaletteDefault.SetSelectColor(true, Args.Color);
            this.MyColor.UseBackground = Args.UseBackground;
            this.MyColor.UseAlpha = Args.UseAlpha;
            this.MyColor.SelectForegroundColor = Args.ForegroundColor;
            this.MyColor.SelectBackgroundColor = Args.BackgroundColor;
            this.MyColor.SetSelectColor(Args.SelectBackground, Args.Color);
            // Kept in step with the chooser so later palette presses edit the slot the caller
            // selected.
            this.MySelectBackground = Args.SelectBackground;
            //ツール適用
            this.MyToolApply.Enabled = false;
            //描画
            this.MyMainControl.DrawControl();
        }

        /// <summary>
        /// Apply is enabled only while the chooser's foreground or background differs from the
        /// arguments. Example: with foreground A and background B in the arguments, picking C as
        /// foreground enables Apply, and picking A again disables it. The selected Color itself is
        /// not compared.
        /// </summary>
        private void UpdateApplyButton()
        {
            if (this.MyColor.SelectBackgroundColor == this.ColorArguments.BackgroundColor &&
                this.MyColor.SelectForegroundColor == this.ColorArguments.ForegroundColor)
            {
                this.MyToolApply.Enabled = false;
                this.MyMainControl.UpdatePaint();
            }
            else
            {
                this.MyToolApply.Enabled = true;
                this.MyMainControl.UpdatePaint();
            }
        }

        /// <summary>
        /// Stores the device size when the frame closes. SetInt32 sets MustSave only if a value
        /// changed, so closing without resizing does not by itself mark the settings for saving.
        /// </summary>
        private void MainControl_CloseEvent()
        {
            this.MySetting.SetInt32("WindowWidth", this.MyWindow.Device.Width);
            this.MySetting.SetInt32("WindowHeight", this.MyWindow.Device.Height);
        }

        /// <summary>
        /// Reacts on release only; the help field opens the colour page of the control dialog help.
        /// </summary>
        private void MainControl_ClickEvent(Boolean Down, TDWindowFieldType FieldType)
        {
            if (Down == false)
            {
                if (FieldType == TDWindowFieldType.ButtonHelp)
                {
                    TDHelpReaderWindow.ShowDialog("Colors", "ControlDialog.tdhr", "ColorWindow");
                }
            }
        }

        /// <summary>
        /// Apply copies the chooser's state into ColorArguments before setting OK, so the caller
        /// reads the new values once ShowDialog returns true.
        /// </summary>
        private void MainControl_ToolClickEvent(Boolean Down, TDMainToolItem Item, int ID)
        {
            if (Down == false)
            {
                switch (ID)
                {
                    case Symbol_Apply:
                        this.ColorArguments.SelectBackground = this.MyColor.SelectBackground;
                        this.ColorArguments.Color = this.MyColor.SelectColor;
                        this.ColorArguments.ForegroundColor = this.MyColor.SelectForegroundColor;
                        this.ColorArguments.BackgroundColor = this.MyColor.SelectBackgroundColor;
                        this.MyWindow.Device.SetDialogResult(System.Windows.Forms.DialogResult.OK);
                        break;
                }
            }
        }

        /// <summary>
        /// Runs on release. The chooser reports which slot was edited; the colour is then marked in
        /// both palettes before the Apply state is rechecked.
        /// </summary>
        private void Color_ItemSelect(Boolean Down, Boolean Background, UInt32 Color)
        {
            if (Down == false)
            {
                /// Background
                this.MySelectBackground = Background;
                //パレットで選択する
                this.MyPalette.SetSelectColor(true, Color);
                this.MyPalette.DrawControl();
                this.MyPaletteDefault.SetSelectColor(true, Color);
                this.MyPaletteDefault.DrawControl();
                //適用ボタンを更新する
                this.UpdateApplyButton();
            }
        }

        /// <summary>
        /// Runs on press with a real item, since -1 means no item. A right press passes true as the
        /// chooser's background flag and clears MySelectBackground; a left press reuses
        /// MySelectBackground. The colour is then mirrored into the default palette and the
        /// chooser.
        /// </summary>
        private void Palette_ItemSelect(Boolean Down, Boolean Right, int Index, UInt32 Color)
        {
            if (Down == true)
            {
                if (Index != -1)
                {
                    if (Right == true)
                    {
                        this.MySelectBackground = false;
                    }
                    else
                    {
                        Right = this.MySelectBackground;
                    }
                    this.MyPaletteDefault.SetSelectColor(true, Color);
                    this.MyPaletteDefault.DrawControl();
                    this.MyColor.SetSelectColor(Right, Color);
                    this.MyColor.DrawControl();
                    //適用ボタンを更新する
                    this.UpdateApplyButton();
                }
            }
        }

        /// <summary>
        /// Mirrors the user palette's deletions into the arguments at once, so they remain even
        /// when the dialog closes without Apply.
        /// </summary>
        private void Palette_DeleteEvent(Boolean All, UInt32[] ColorArray)
        {
            if (All == true)
            {
                this.ColorArguments.ClearList();
            }
            else
            {
                this.ColorArguments.RemoveColorArray(ColorArray);
            }
        }

        /// <summary>
        /// Insertions are likewise written to the arguments immediately, independent of Apply.
        /// </summary>
        private void Palette_InsertEvent(UInt32[] ColorArray)
        {
            this.ColorArguments.AddColorArray(ColorArray);
        }

        /// <summary>
        /// Same flow as Palette_ItemSelect with the roles of the two palettes swapped.
        /// </summary>
        private void PaletteDefault_ItemSelect(Boolean Down, Boolean Right, int Index, UInt32 Color)
        {
            if (Down == true)
            {
                if (Index != -1)
                {
                    if (Right == true)
                    {
                        this.MySelectBackground = false;
                    }
                    else
                    {
                        Right = this.MySelectBackground;
                    }
                    this.MyPalette.SetSelectColor(true, Color);
                    this.MyPalette.DrawControl();
                    this.MyColor.SetSelectColor(Right, Color);
                    this.MyColor.DrawControl();
                    //適用ボタンを更新する
                    this.UpdateApplyButton();
                }
            }
        }

        /// <summary>
        /// Returns false for null arguments without showing anything. Otherwise the shared window
        /// is created on first use with KeepAlive set, filled by Install in both branches, and
        /// shown modally. True means it closed with OK, which in this class only Apply sets.
        /// </summary>
        public static Boolean ShowDialog(TDColorArgs Args)
        {
            if (Args == null)
            {
                return false;
            }
            if (TDColorWindow.MyColorWindow == null)
            {
                TDColorWindow.MyColorWindow = new TDColorWindow();
                TDColorWindow.MyColorWindow.MyWindow.KeepAlive = true;
                TDColorWindow.MyColorWindow.Install(Args);
            }
            else
            {
                TDColorWindow.MyColorWindow.Install(Args);
            }
            if (TDColorWindow.MyColorWindow.MyWindow.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                return true;
            }
            return false;
        }
    }
}
