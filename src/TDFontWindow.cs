/*
 * A modal font picker that is built once and reused for every call to ShowDialog. On the first
 * show, opening the window starts a TDFontThread; its UpdateEvent batches fill the family list,
 * and its ResultEvent enables the inputs and selects the caller's current font. The user picks a
 * family (from the list or by typing a name prefix), a style limited to what the family offers, a
 * size (list 5–70 or typed), underline and strikeout, or re-picks a previously used font from
 * FontArguments.FontDictionary. Each change calls UpdatePreview and then UpdateColumnFontOld, so
 * the preview, the apply button and the old-font selection stay in step. Apply stores the preview
 * font in FontArguments and closes with OK, and closing saves the layout and sample settings
 * through TDSetting.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Text;
using TDDraw;
using TDMedia;
using TDDrawUser.Properties;

namespace TDDrawUser
{
    /************************************/
    /* Window des Dialoges der Schriften*/
    /************************************/
    public class TDFontWindow
    {
        /// <summary>
        /// Exposes the hosting window; the handlers use it to set the wait cursor and refresh the
        /// mouse state.
        /// </summary>
        public TDWindowUser WindowUser
        {
            get { return MyWindow; }
        }

        /// <summary>
        /// Replaced by Install on every show; the code reads Font, FontDictionary and ZoomFactor
        /// from it, and the apply action writes the chosen font back into Font.
        /// </summary>
        public TDFontArgs FontArguments { set; get; }

        /// <summary>
        /// The one dialog instance shared by all ShowDialog calls, so the font list enumerated on
        /// the first show is kept for later shows.
        /// </summary>
        private static TDFontWindow MyFontWindow;

        private TDWindowUser MyWindow;
        private TDMainFrameControl MyMainControl;

        private TDPanelControl MyPanelFont;
        private TDPanelControl MyPanelStyle;

        /// <summary>
        /// MySplitMain holds MySplitFontStyle (font panel and style panel) and
        /// MySplitFontOldPreview (old-font list and preview); each split restores its own factors
        /// from settings.
        /// </summary>
        private TDSplitControl MySplitMain;
        private TDSplitControl MySplitFontStyle;
        private TDSplitControl MySplitFontOldPreview;

        private Size MyWindowSize;
        private Size MyWindowMinimumSize;
        /// <summary>
        /// Localised strings, indexed by the TDDrawControlLanguage constants.
        /// </summary>
        private String[] MyLanguage;

        /// <summary>
        /// Rows are tagged with a TDDrawFont; columns are name, sample text and four style
        /// indicators.
        /// </summary>
        private TDColumnControl MyColumnFont;
        /// <summary>
        /// Rows are tagged with a TDDrawFont from FontArguments.FontDictionary; column 3 holds the
        /// sample text.
        /// </summary>
        private TDColumnControl MyColumnFontOld;
        /// <summary>
        /// Rows are tagged with a FontStyle and rebuilt for each family by MakeColumnStyle.
        /// </summary>
        private TDColumnControl MyColumnStyle;
        /// <summary>
        /// Rows are tagged with the int sizes 5 to 70, so a size's row index is size minus 5.
        /// </summary>
        private TDColumnControl MyColumnSize;

        private TDCheckedControl MyCheckedUnderline;
        private TDCheckedControl MyCheckedStrikeout;

        /// <summary>
        /// The size actually used for the preview, bounded at construction to 5..1000, so it can
        /// exceed the 5–70 list.
        /// </summary>
        private TDValueControl MyValueSize;
        private TDValueControl MyValueFont;
        /// <summary>
        /// Edits the shared sample text MyDisplayText.
        /// </summary>
        private TDValueControl MyValuePreview;
        /// <summary>
        /// Edits MyFontHeight, the sample height in the family list.
        /// </summary>
        private TDValueControl MyValuePreviewSize;

        private TDFontPreviewControl MyFontPreview;

        /// <summary>
        /// Built by UpdatePreview at the unzoomed size; this is what the apply action commits, and
        /// its style is carried over when the family changes.
        /// </summary>
        private TDDrawFont MyPreviewFont;

        /// <summary>
        /// Enabled only while UpdatePreview has a complete font that differs from
        /// FontArguments.Font.
        /// </summary>
        private TDMainToolItem MyToolApply;

        private TDButtonControl MyButtonFontSelect;
        private TDButtonControl MyButtonPreviewReset;

        /// <summary>
        /// Exists only between the first Install and Thread_ResultEvent.
        /// </summary>
        private TDFontThread MyThread;

        /// <summary>
        /// True until the font enumeration has finished; it tells Install whether to wait for the
        /// thread or sync the selections at once.
        /// </summary>
        private Boolean MyStart;
        private TDSetting MySetting;
        /// <summary>
        /// The fixed default sample text, built in the constructor.
        /// </summary>
        private String MyPreviewText;
        /// <summary>
        /// Sample text shown in every font-test column and in the preview.
        /// </summary>
        private String MyDisplayText;

        private TDDrawImage MyImageStrip;
        private Size MyImageStripSize;
        /// <summary>
        /// Pixel height of the sample text in the family list; edits clamp it to 5..70.
        /// </summary>
        private int MyFontHeight;
        /// <summary>
        /// Row height of the family list before any change, used as its lower bound and as the base
        /// for the default font height.
        /// </summary>
        private int MyDefaultRowHeight;
        private FontStyle[] MyFontStyleArray;
        private String[] MyFontStyleNameArray;
        /************************************/
        /* Konstruktor des Object           */
        /************************************/
        public TDFontWindow()
        {
            MyLanguage = TDDrawControlLanguage.FontWindowText;

            // Per-window store for the sizes, split factors and sample settings written in
            // MainControl_CloseEvent.
            MySetting = TDSetting.GetModuleAlways("TDFontWindow");
            MyPreviewText = String.Empty;
            // Appends upper then lower case for each of the 26 letters, giving "AaBb…Zz" (52
            // characters).
            for (int n = 0; n < 26; n++)
            {
                MyPreviewText += Convert.ToChar(n + 65);
                MyPreviewText += Convert.ToChar(n + 97);
            }
            // The saved sample text is only reused when the zoom factor stored at the last close
            // equals the current one; otherwise the default alphabet is used.
            if (TDGlobalSetting.ZoomFactor == MySetting.GetDouble("ZoomFactor", 0.8d, 4.0d, 1))
            {
                MyDisplayText = MySetting.GetString("DisplayText", MyPreviewText);
            }
            else
            {
                MyDisplayText = MyPreviewText;
            }

            // The order here defines the order of style rows in MakeColumnStyle and of the four
            // style cells that Thread_UpdateEvent adds to each family row.
            MyFontStyleArray = new FontStyle[4]
        {
            FontStyle.Regular,
            FontStyle.Italic,
            FontStyle.Bold,
            FontStyle.Bold | FontStyle.Italic
        };
            // Italic comes before Bold on purpose so that each name lines up with Italic and
            // Bold in MyFontStyleArray, the same way columns 3 and 4 of the font list are ordered.
            MyFontStyleNameArray = new String[4]
            {
                MyLanguage[TDDrawControlLanguage.FontWindowStyleRegular],
                MyLanguage[TDDrawControlLanguage.FontWindowStyleItalic],
                MyLanguage[TDDrawControlLanguage.FontWindowStyleBold],
                MyLanguage[TDDrawControlLanguage.FontWindowStyleBoldItalic],
            };

            // One image strip of 20×20 tiles scaled by zoom, shared by the tool bar, the family
            // list and both buttons, which pick tiles by index.
            MyImageStrip = TDGlobalSetting.ZoomImage(Resources.ImageFontWindowSmall, Resources.ImageFontWindowMiddle, Resources.ImageFontWindowLarge, 20, 20);
            MyImageStripSize = TDGlobalSetting.ZoomSize(20, 20);

            // Marks the first show, so Install creates the font thread instead of syncing
            // selections.
            MyStart = true;

            // Order matters: InstallMainControl hands both panels and MyColumnFontOld to the split
            // controls, so they must already exist.
            InstallPanelFont();
            InstallPanelStyle();
            InstallColumnOld();
            InstallMainControl();

            // Created last because it needs MyMainControl, its minimum size and the window size
            // computed in InstallMainControl.
            MyWindow = new TDWindowUser("");
            MyWindow.ShowIcon = false;
            MyWindow.ShowInTaskbar = false;
            MyWindow.Device.MainControl = MyMainControl;
            MyWindow.Device.MinimumSize = MyWindowMinimumSize;
            MyWindow.Device.Region = MyMainControl.Region;
            MyWindow.Device.ResizeWindow(0, 0, MyWindowSize.Width, MyWindowSize.Height);
        }
        /************************************/
        /* Installation des Main-Control    */
        /************************************/
        private void InstallMainControl()
        {
            MyFontPreview = new TDFontPreviewControl();
            // Split factors are read back within 0..1, defaulting to 0.5 or 0.65.
            MySplitFontStyle = new TDSplitControl(true, MySetting.GetDouble("SplitFontStyleFactor", 0.0d, 1.0d, 0.5d), MyPanelFont, MyPanelStyle);
            MySplitFontStyle.SpliterFactorLast = MySetting.GetDouble("SplitFontStyleFactorLast", 0.0d, 1.0d, 0.5d);
            MySplitFontOldPreview = new TDSplitControl(false, MySetting.GetDouble("SplitFontOldPreviewFactor", 0.0d, 1.0d, 0.65d), MyColumnFontOld, MyFontPreview);
            MySplitFontOldPreview.SpliterFactorLast = MySetting.GetDouble("SplitFontOldPreviewFactorLast", 0.0d, 1.0d, 0.65d);
            MySplitMain = new TDSplitControl(false, MySetting.GetDouble("SplitMainFactor", 0.0d, 1.0d, 0.65d), MySplitFontStyle, MySplitFontOldPreview);
            MySplitMain.SpliterFactorLast = MySetting.GetDouble("SplitMainFactorLast", 0.0d, 1.0d, 0.65d);

            MyMainControl = new TDMainFrameControl(true, true, false, false, 150);
            MyMainControl.CloseEvent += new TDMainFrameControl.CloseHandle(MainControl_CloseEvent);
            MyMainControl.ClickEvent += new TDMainFrameControl.ClickHandle(MainControl_ClickEvent);
            MyMainControl.ToolClickEvent += new TDMainFrameControl.ToolClickHandle(MainControl_ToolClickEvent);
            MyMainControl.UseButtonApply = false;
            MyMainControl.UseButtonMinimum = false;
            MyMainControl.ToolImage = MyImageStrip;
            MyMainControl.ToolImageSize = MyImageStripSize;
            // The apply button starts disabled; UpdatePreview enables it once a changed font is
            // complete.
            MyToolApply = MyMainControl.AddToolImageTextButton(true, false, 0, 3, MyLanguage[TDDrawControlLanguage.FontWindowButtonApply], 0xFFD45714u, null);
            MyToolApply.Enabled = false;
            // The frame's minimum size becomes the window minimum and the lower bound for the
            // restored width and height.
            MyWindowMinimumSize = MyMainControl.MinimumSize;

            // Saved window size is read between the minimum and 16000, defaulting to 800×600
            // scaled by the global zoom.
            int x = MySetting.GetInt32("WindowWidth", MyWindowMinimumSize.Width, 16000, TDGlobalSetting.ZoomInt32(800));
            int y = MySetting.GetInt32("WindowHeight", MyWindowMinimumSize.Height, 16000, TDGlobalSetting.ZoomInt32(600));
            MyWindowSize = new Size(x, y);
            MyWindowSize = TDWindowUser.GetReferenceWindowSize(MyWindowSize, MyWindowMinimumSize, 20);

            // Attached after all split controls are built, since MySplitMain nests the other two.
            MyMainControl.MainControl = MySplitMain;
        }
        /************************************/
        /* Installation des Panel-Control   */
        /************************************/
        private void InstallPanelFont()
        {
            MyPanelFont = new TDPanelControl();
            // ColumnControl
            MyColumnFont = new TDColumnControl();
            MyColumnFont.UseNoUnselected = true;
            MyColumnFont.SelectEvent += new TDColumnControl.ClickHandler(ColumnFont_SelectEvent);
            // Six columns: name, sample text and one per style in MyFontStyleArray order;
            // Thread_UpdateEvent fills rows in the same order.
            MyColumnFont.AddColumnItem(new TDColumnItem(TDColumnStyleFlags.FixedSelect | TDColumnStyleFlags.SizeHeight, MyLanguage[TDDrawControlLanguage.FontWindowColumnName], null));
            MyColumnFont.AddColumnItem(new TDColumnItem(TDColumnStyleFlags.FixedView, MyLanguage[TDDrawControlLanguage.FontWindowColumnFontTest], null));
            MyColumnFont.AddColumnItem(new TDColumnItem(TDColumnStyleFlags.None, MyLanguage[TDDrawControlLanguage.FontWindowStyleRegular], null));
            MyColumnFont.AddColumnItem(new TDColumnItem(TDColumnStyleFlags.None, MyLanguage[TDDrawControlLanguage.FontWindowStyleItalic], null));
            MyColumnFont.AddColumnItem(new TDColumnItem(TDColumnStyleFlags.None, MyLanguage[TDDrawControlLanguage.FontWindowStyleBold], null));
            MyColumnFont.AddColumnItem(new TDColumnItem(TDColumnStyleFlags.None, MyLanguage[TDDrawControlLanguage.FontWindowStyleBoldItalic], null));
            MyColumnFont.ImageStrip = MyImageStrip;
            MyColumnFont.ImageStripMode = TDDrawMode.Tile;
            MyColumnFont.ImageStripRect = TDGlobalSetting.ZoomRectangle(0, 0, 20, 20);
            // Columns 2 to 5 hold the style-availability images, which are centred in their cells.
            for (int n = 2; n < 6; n++)
            {
                MyColumnFont.GetColumnItem(n).ImageHorizontalAlignment = TDHorizontalAlignment.Center;
                MyColumnFont.GetColumnItem(n).ImageVerticalAlignment = TDVerticalAlignment.Center;
            }
            MyColumnFont.GetColumnItem(1).CenterTextHeight = true;
            // Captured before RowHeight is changed below, so it keeps the control's own default.
            MyDefaultRowHeight = MyColumnFont.RowHeight;
            // The saved font height is only trusted when the zoom is unchanged; by default it is
            // 3/5 of the row height, e.g. a default row of 25 gives 15.
            if (TDGlobalSetting.ZoomFactor == MySetting.GetDouble("ZoomFactor", 0.8d, 4.0d, 1))
            {
                MyFontHeight = MySetting.GetInt32("FontHeight", 5, 70, 3 * MyDefaultRowHeight / 5);
            }
            else
            {
                MyFontHeight = 3 * MyDefaultRowHeight / 5;
            }
            // The row is 5/3 of the font height but never below the default, e.g. 30 gives 50,
            // while 12 gives 20 and is raised to a default of 25.
            int RowHeight = 5 * MyFontHeight / 3;
            if (RowHeight < MyDefaultRowHeight)
            {
                RowHeight = MyDefaultRowHeight;
            }
            MyColumnFont.RowHeight = RowHeight;
            // Value Control
            MyValueFont = new TDValueControl(false, false, false, false, TypeCode.String, "", null, 1000, "", null);
            MyValueFont.UseStringEmpty = true;
            MyValueFont.ChangedEvent += new TDValueControl.ChangedHandler(ValueFont_ChangedEvent);
            MyValueFont.LostFocusEvent += new TDValueControl.LostFocusHandler(ValueFont_LostFocusEvent);
            // Sample text box, starting at MyDisplayText; empty text is not allowed here.
            MyValuePreview = new TDValueControl(false, false, false, false, TypeCode.String, MyDisplayText, null, 1000, "", null);
            MyValuePreview.UseStringEmpty = false;
            MyValuePreview.LostFocusEvent += new TDValueControl.LostFocusHandler(ValuePreview_LostFocusEvent);
            // Accepts any non-negative int here; ValuePreviewSize_LostFocusEvent clamps it to
            // 5..70.
            MyValuePreviewSize = new TDValueControl(false, false, false, false, TypeCode.Int32, MyFontHeight, 0, Int32.MaxValue, null, 1);
            MyValuePreviewSize.LostFocusEvent += new TDValueControl.LostFocusHandler(ValuePreviewSize_LostFocusEvent);
            // Button Control
            MyButtonFontSelect = new TDButtonControl(false, MyImageStrip, MyImageStripSize, 0);
            MyButtonFontSelect.ButtonClick += new TDButtonControl.ButtonClickHandler(FontSelect_ButtonClick);
            // Tile 1 of the strip; the click restores the default sample text and height.
            MyButtonPreviewReset = new TDButtonControl(false, MyImageStrip, MyImageStripSize, 1);
            MyButtonPreviewReset.ButtonClick += new TDButtonControl.ButtonClickHandler(PreviewReset_ButtonClick);
            // Control hinzufügen
            int Space = TDGlobalSetting.ZoomInt32(5);
            // The family list fills the panel except for a bottom strip one value-box height plus
            // Space tall, where the remaining controls are anchored.
            MyPanelFont.AddControl(true, 0, 0, 0, MyValueFont.Height + Space, MyColumnFont);
            MyPanelFont.AddControl(true, TDHorizontalAlignment.Left, TDVerticalAlignment.Bottom,
                                         TDHorizontalAlignment.Center, TDVerticalAlignment.Nothing,
                                         0, MyValueFont.Height,
                                         -Space - MyButtonFontSelect.Width, 0, MyValueFont, MyValueFont.Size);
            MyPanelFont.AddControl(true, TDHorizontalAlignment.Center, TDVerticalAlignment.Bottom,
                                         TDHorizontalAlignment.Nothing, TDVerticalAlignment.Nothing,
                                         -Space - MyButtonFontSelect.Width, MyButtonFontSelect.Height,
                                         0, 0, MyButtonFontSelect, MyButtonFontSelect.Size);
            MyPanelFont.AddControl(true, TDHorizontalAlignment.Center, TDVerticalAlignment.Bottom,
                                         TDHorizontalAlignment.Right, TDVerticalAlignment.Nothing,
                                         Space, MyValuePreview.Height,
                                         MyValuePreviewSize.Width + MyButtonPreviewReset.Width, 0, MyValuePreview, MyValuePreview.Size);
            MyPanelFont.AddControl(true, TDHorizontalAlignment.Right, TDVerticalAlignment.Bottom,
                                         TDHorizontalAlignment.Nothing, TDVerticalAlignment.Nothing,
                                         MyValuePreviewSize.Width + MyButtonPreviewReset.Width, MyValuePreviewSize.Height,
                                         0, 0, MyValuePreviewSize, MyValuePreviewSize.Size);
            MyPanelFont.AddControl(true, TDHorizontalAlignment.Right, TDVerticalAlignment.Bottom,
                                         TDHorizontalAlignment.Nothing, TDVerticalAlignment.Nothing,
                                         MyButtonPreviewReset.Width, MyButtonPreviewReset.Height,
                                         0, 0, MyButtonPreviewReset, MyButtonPreviewReset.Size);
        }
        /************************************/
        /* Installation des Panel-Control   */
        /************************************/
        private void InstallPanelStyle()
        {
            MyPanelStyle = new TDPanelControl();
            // ColumnControl
            MyColumnStyle = new TDColumnControl();
            MyColumnStyle.UseNoUnselected = true;
            MyColumnStyle.SelectEvent += new TDColumnControl.ClickHandler(ColumnStyle_SelectEvent);
            MyColumnStyle.AddColumnItem(new TDColumnItem(TDColumnStyleFlags.FixedView, MyLanguage[TDDrawControlLanguage.FontWindowColumnStyle], null));
            MyColumnStyle.AddColumnItem(new TDColumnItem(TDColumnStyleFlags.None, MyLanguage[TDDrawControlLanguage.FontWindowColumnFontTest], null));
            MyColumnStyle.GetColumnItem(1).CenterTextHeight = true;
            // Size Control
            MyColumnSize = new TDColumnControl();
            MyColumnSize.UseNoUnselected = true;
            MyColumnSize.SelectEvent += new TDColumnControl.ClickHandler(ColumnSize_SelectEvent);
            MyColumnSize.AddColumnItem(new TDColumnItem(TDColumnStyleFlags.None, MyLanguage[TDDrawControlLanguage.FontWindowColumnSize], null));
            // One row per whole size from 5 to 70 inclusive, tagged with the size, e.g. size 12 is
            // row 7.
            for (int n = 5; n < 71; n++)
            {
                TDRowItem Line = new TDRowItem(n);
                Line.AddRowSelectableText(n.ToString());
                MyColumnSize.AddRowItem(Line);
            }
            MyColumnSize.ColumnAutoSize();
            MyColumnSize.UpdateAutoSize();
            MyColumnSize.UpdateList();
            // CheckBox Underline
            MyCheckedUnderline = new TDCheckedControl(true, false, TDControlStyle.Button, MyLanguage[TDDrawControlLanguage.FontWindowStyleUnderline], null);
            MyCheckedUnderline.CheckedChanged += new TDCheckedControl.CheckedChangedHandler(CheckedUnderline_CheckedChanged);
            // CheckBox StrikeOut
            MyCheckedStrikeout = new TDCheckedControl(true, false, TDControlStyle.Button, MyLanguage[TDDrawControlLanguage.FontWindowStyleStrikeout], null);
            MyCheckedStrikeout.CheckedChanged += new TDCheckedControl.CheckedChangedHandler(CheckedStrikeout_CheckedChanged);
            // ValueControl
            MyValueSize = new TDValueControl(true, false, false, false, TypeCode.Int32, 10, 5, 1000, null, null);
            MyValueSize.LostFocusEvent += new TDValueControl.LostFocusHandler(ValueSize_LostFocusEvent);
            MyValueSize.ChangedStepEvent += new TDValueControl.ChangedStepHandler(ValueSize_ChangedStepEvent);
            // Control hinzufügen
            int Space = TDGlobalSetting.ZoomInt32(5);
            // Width of the size list including its scroll bar; Spacer accumulates offsets from the
            // right so controls can be laid out to its left.
            int Width = MyColumnSize.ScrollSize.Width + MyColumnSize.GetColumnItem(0).Width;
            int Spacer = Width;
            MyPanelStyle.AddControl(true, TDHorizontalAlignment.Right, TDVerticalAlignment.Top,
                                          TDHorizontalAlignment.Right, TDVerticalAlignment.Bottom,
                                          Spacer, 0, 0, MyCheckedUnderline.Height + Space, MyColumnSize, new Size());
            MyPanelStyle.AddControl(true, TDHorizontalAlignment.Right, TDVerticalAlignment.Bottom,
                                          Spacer, MyValueSize.Height, MyValueSize, new Size(Width, MyValueSize.Height));
            // The style list ends Space to the left of the size list and, like it, leaves a bottom
            // strip for the checkboxes.
            Spacer += Space;
            MyPanelStyle.AddControl(true, TDHorizontalAlignment.Left, TDVerticalAlignment.Top,
                                          TDHorizontalAlignment.Right, TDVerticalAlignment.Bottom,
                                          0, 0, Spacer, MyCheckedUnderline.Height + Space, MyColumnStyle, new Size());
            // Spacer becomes Width + Space + both checkbox widths + Space, the offset of the
            // underline box, which is placed leftmost.
            Spacer += MyCheckedUnderline.Width + MyCheckedStrikeout.Width + Space;
            MyPanelStyle.AddControl(true, TDHorizontalAlignment.Right, TDVerticalAlignment.Bottom,
                                          Spacer, MyCheckedUnderline.Height, MyCheckedUnderline, MyCheckedUnderline.Size);
            // Back to Width + Space + strikeout width, so strikeout sits Space to the right of
            // underline and left of the size area.
            Spacer -= MyCheckedUnderline.Width + Space;
            MyPanelStyle.AddControl(true, TDHorizontalAlignment.Right, TDVerticalAlignment.Bottom,
                                          Spacer, MyCheckedStrikeout.Height, MyCheckedStrikeout, MyCheckedStrikeout.Size);
        }
        /************************************/
        /* Installation der Alten Fonts     */
        /************************************/
        private void InstallColumnOld()
        {
            MyColumnFontOld = new TDColumnControl();
            MyColumnFontOld.UseNoUnselected = true;
            MyColumnFontOld.SelectEvent += new TDColumnControl.ClickHandler(ColumnFontOld_SelectEvent);
            // Four columns: name, size, style and sample text; the sample text is column 3, which
            // the text handlers update.
            MyColumnFontOld.AddColumnItem(new TDColumnItem(TDColumnStyleFlags.FixedSelect | TDColumnStyleFlags.SizeHeight, MyLanguage[TDDrawControlLanguage.FontWindowColumnName], null));
            MyColumnFontOld.AddColumnItem(new TDColumnItem(TDColumnStyleFlags.FixedSelect | TDColumnStyleFlags.SizeHeight, MyLanguage[TDDrawControlLanguage.FontWindowColumnSize], null));
            MyColumnFontOld.AddColumnItem(new TDColumnItem(TDColumnStyleFlags.FixedView, MyLanguage[TDDrawControlLanguage.FontWindowColumnStyle], null));
            MyColumnFontOld.AddColumnItem(new TDColumnItem(TDColumnStyleFlags.None, MyLanguage[TDDrawControlLanguage.FontWindowColumnFontTest], null));
            MyColumnFontOld.GetColumnItem(3).CenterTextHeight = true;
        }
        /************************************/
        /* Installieren                     */
        /************************************/
        private void Install(TDFontArgs Args)
        {
            // Stored before the rows are added, since AddRowFontOld reads FontArguments for the
            // style names.
            FontArguments = Args;

            // The old-font list is rebuilt on every show from the caller's dictionary; a null
            // dictionary leaves it empty.
            MyColumnFontOld.ClearRowList();
            if (Args.FontDictionary != null)
            {
                foreach (TDDrawFont Font in Args.FontDictionary.Values)
                {
                    AddRowFontOld(Font);
                }
            }
            MyColumnFontOld.ColumnAutoSize();
            MyColumnFontOld.UpdateAutoSize();
            MyColumnFontOld.UpdateList();

            // Shows the caller's zoom as a whole percentage, e.g. 1.25 gives "125%" and 0.333
            // gives "33%".
            MyFontPreview.InfoText = MyLanguage[TDDrawControlLanguage.FontWindowZoomFactor] + ": " + (int)(Args.ZoomFactor * 100) + "%";

            // First show: the family list is still empty, so the thread is created, the window
            // made modal, and OpenEvent starts the enumeration; the selections are synced later in
            // Thread_ResultEvent.
            if (MyStart)
            {
                // The null check keeps a second show before the thread finished from creating
                // another thread and adding duplicate handlers.
                if (MyThread == null)
                {
                    MyThread = new TDFontThread(MyFontHeight);
                    MyThread.ResultEvent += new TDThread.ResultHandle(Thread_ResultEvent);
                    MyThread.UpdateEvent += new TDThread.ResultHandle(Thread_UpdateEvent);
                    MyWindow.Device.UseModal = true;
                    MyMainControl.OpenEvent += new TDMainFrameControl.OpenHandle(MainControl_OpenEvent);

                    MyColumnFont.ColumnAutoSize();
                    MyColumnFont.UpdateAutoSize();
                    MyColumnFont.UpdateList();
                    MyColumnStyle.ColumnAutoSize();
                    MyColumnStyle.UpdateList();
                }
            }
            else
            {
                // Later shows: the list is filled already, so any leftover thread handlers are
                // removed (delegate equality lets new instances match) and the selections are
                // synced at once.
                if (MyThread != null)
                {
                    MyThread.ResultEvent -= new TDThread.ResultHandle(Thread_ResultEvent);
                    MyThread.UpdateEvent -= new TDThread.ResultHandle(Thread_UpdateEvent);
                    MyMainControl.OpenEvent -= new TDMainFrameControl.OpenHandle(MainControl_OpenEvent);
                    MyThread = null;
                }

                // Style rows must exist before UpdateColumnStyle can select one, and UpdatePreview
                // runs after every selection it reads has been set.
                MakeColumnStyle(FontArguments.Font.Family);
                UpdateColumnFont(FontArguments.Font.Name);
                UpdateColumnStyle(FontArguments.Font.Style);
                UpdateCheckedUnderline(FontArguments.Font.Style);
                UpdateCheckedStrikeout(FontArguments.Font.Style);
                UpdateColumnSize(FontArguments.Font.Size);
                UpdateColumnFontOld(FontArguments.Font);
                UpdatePreview();
                MyValueFont.Value = FontArguments.Font.Name;
            }
            MyMainControl.DrawControl();
        }
        /************************************/
        /* Zeile in Stil hinzufügen         */
        /************************************/
        private TDRowItem AddRowStyle(FontStyle Style, FontFamily Family, String Name)
        {
            // Tagged with the style itself; the sample uses a pixel height of 3/5 of the row
            // height, e.g. 15 for a row of 25.
            TDRowItem Cell = new TDRowItem(Style);
            int Size = 3 * MyColumnStyle.RowHeight / 5;
            Cell.AddRowSelectableText(Name);
            Cell.AddRowSelectableFontText(new TDDrawFont(new Font(Family, Size, Style, GraphicsUnit.Pixel)), MyDisplayText);
            MyColumnStyle.AddRowItem(Cell);
            return Cell;
        }
        /************************************/
        /* Zeile in Font hinzufügen         */
        /************************************/
        private TDRowItem AddRowFontOld(TDDrawFont Font)
        {
            // Tagged with the stored font, so a later selection can restore all of its settings in
            // ColumnFontOld_SelectEvent.
            TDRowItem Cell = new TDRowItem(Font);
            int Size = 3 * MyColumnFontOld.RowHeight / 5;
            Cell.AddRowSelectableText(Font.Name);
            // Shows the size of the underlying System.Drawing font as text.
            Cell.AddRowSelectableText(Font.InternalFont.Size.ToString());
            FontStyle Style = Font.Style;
            String StyleName = FontArguments.GetStyleString(Style);
            Cell.AddRowSelectableText(StyleName);
            // The sample is drawn at a height set by the row rather than at the stored size, so
            // large fonts fit the row.
            Cell.AddRowSelectableFontText(new TDDrawFont(new Font(Font.Family, Size, Style, GraphicsUnit.Pixel)), MyDisplayText);
            MyColumnFontOld.AddRowItem(Cell);
            return Cell;
        }
        /************************************/
        /* Column Font ändern               */
        /************************************/
        private void UpdateColumnFont(String Name)
        {
            // Selects the first family row whose name matches exactly; if none matches, the
            // current selection is kept.
            foreach (TDRowItem Row in MyColumnFont)
            {
                TDDrawFont Temp = (TDDrawFont)Row.Tag;
                if (Temp.Name == Name)
                {
                    // Skips the reselect and repaint when the row is already selected.
                    if (MyColumnFont.RowSelectItem != Row)
                    {
                        MyColumnFont.ClearSelectList();
                        MyColumnFont.SelectRow(true, Row);
                        MyColumnFont.UpdateList();
                        MyColumnFont.UpdatePaint();
                    }
                    break;
                }
            }
        }
        /************************************/
        /* Column Style ändern              */
        /************************************/
        private void UpdateColumnStyle(FontStyle Style)
        {
            // The style rows only hold the four base styles, so underline and strikeout are
            // removed first, e.g. Bold|Underline becomes Bold; those two flags are shown by the
            // checkboxes.
            if ((Style & FontStyle.Underline) == FontStyle.Underline)
            {
                Style = Style ^ FontStyle.Underline;
            }
            if ((Style & FontStyle.Strikeout) == FontStyle.Strikeout)
            {
                Style = Style ^ FontStyle.Strikeout;
            }
            foreach (TDRowItem Row in MyColumnStyle)
            {
                FontStyle Temp = (FontStyle)Row.Tag;
                if (Temp == Style)
                {
                    if (MyColumnStyle.RowSelectItem != Row)
                    {
                        MyColumnStyle.ClearSelectList();
                        MyColumnStyle.SelectRow(true, Row);
                        MyColumnStyle.UpdateList();
                        MyColumnStyle.UpdatePaint();
                    }
                    return;
                }
            }
            // No matching row (for example a style the family lacks) clears the selection, which
            // makes UpdatePreview show nothing and disable apply.
            if (MyColumnStyle.RowSelectItem != null)
            {
                MyColumnStyle.ClearSelectList();
                MyColumnStyle.UpdatePaint();
            }
        }
        /************************************/
        /* Column Size ändern               */
        /************************************/
        private void UpdateColumnSize(float Size)
        {
            // Convert.ToInt32 rounds half to even, so 10.5 gives 10 and 11.5 gives 12.
            int Temp = Convert.ToInt32(Size);
            // When the value box already holds this size, the method returns without touching the
            // list selection.
            if ((int)MyValueSize.Value == Temp) return;
            MyValueSize.Value = Temp;
            MyValueSize.UpdatePaint();
            // Sizes in 5..70 map to list row size minus 5; other sizes clear the list selection.
            if (Temp >= 5 && Temp <= 70)
            {
                MyColumnSize.SelectRow(true, Temp - 5);
                MyColumnSize.UpdateList();
                MyColumnSize.UpdatePaint();
            }
            else
            {
                MyColumnSize.ClearSelectList();
                MyColumnSize.UpdatePaint();
            }
        }
        /************************************/
        /* Vorschau ändern                  */
        /************************************/
        private void UpdatePreview()
        {
            // A preview needs both a family and a style; otherwise the preview text is cleared and
            // apply is disabled.
            if (MyColumnFont.RowSelectItem == null || MyColumnStyle.RowSelectItem == null)
            {
                MyFontPreview.Text = String.Empty;
                MyFontPreview.UpdatePaint();
                MyToolApply.Enabled = false;
                MyMainControl.UpdatePaint();
                return;
            }

            FontFamily family = ((TDDrawFont)MyColumnFont.RowSelectItem.Tag).Family;
            FontStyle style = (FontStyle)MyColumnStyle.RowSelectItem.Tag;
            int size = (int)MyValueSize.Value;

            if (MyCheckedUnderline.Checked)
            {
                style = style | FontStyle.Underline;
            }
            if (MyCheckedStrikeout.Checked)
            {
                style = style | FontStyle.Strikeout;
            }

            // The committed font uses the unzoomed size; the preview alone is scaled by the
            // caller's zoom, truncated, e.g. 20 at 1.5 gives 30 and 13 at 0.8 gives 10.
            MyPreviewFont = new TDDrawFont(family, size, style, GraphicsUnit.Pixel);
            size = (int)(size * FontArguments.ZoomFactor);
            MyFontPreview.Font = new TDDrawFont(family, size, style, GraphicsUnit.Pixel);
            // Restores the sample text after an earlier incomplete state emptied it.
            if (MyFontPreview.Text == String.Empty) MyFontPreview.Text = MyDisplayText;
            MyFontPreview.UpdatePaint();

            // Apply is only offered when the built font's EqualString differs from the caller's
            // current font.
            if (FontArguments.Font.EqualString == MyPreviewFont.EqualString)
            {
                MyToolApply.Enabled = false;
            }
            else
            {
                MyToolApply.Enabled = true;
            }
            MyMainControl.UpdatePaint();
        }
        /************************************/
        /* ändern Column vom alten Font     */
        /************************************/
        private void UpdateColumnFontOld(TDDrawFont Font)
        {
            // A null argument means "use the current preview", but only while a preview is shown,
            // i.e. the last UpdatePreview had a complete font.
            if (Font == null && MyFontPreview.Text != String.Empty)
            {
                Font = MyPreviewFont;
            }
            if (Font != null)
            {
                // Old fonts are matched by EqualString, so family, size and style all have to
                // agree; if nothing matches, the old-font selection is cleared.
                String EqualString = Font.EqualString;
                foreach (TDRowItem Row in MyColumnFontOld)
                {
                    TDDrawFont Temp = (TDDrawFont)Row.Tag;
                    if (Temp.EqualString == EqualString)
                    {
                        if (MyColumnFontOld.RowSelectItem != Row)
                        {
                            MyColumnFontOld.ClearSelectList();
                            MyColumnFontOld.SelectRow(true, Row);
                            MyColumnFontOld.UpdateList();
                            MyColumnFontOld.UpdatePaint();
                        }
                        return;
                    }
                }
            }
            if (MyColumnFontOld.RowSelectItem != null)
            {
                MyColumnFontOld.ClearSelectList();
                MyColumnFontOld.UpdatePaint();
            }
        }
        /************************************/
        /* ändern CheckboxUnderline         */
        /************************************/
        private void UpdateCheckedUnderline(FontStyle Style)
        {
            // Sets the box only when the flag differs from its state, so a repaint only happens on
            // a change.
            if ((Style & FontStyle.Underline) == FontStyle.Underline)
            {
                if (MyCheckedUnderline.Checked) return;
                MyCheckedUnderline.Checked = true;
            }
            else
            {
                if (!MyCheckedUnderline.Checked) return;
                MyCheckedUnderline.Checked = false;
            }
            MyCheckedUnderline.UpdatePaint();
        }
        /************************************/
        /* ändern CheckboxStrikeout         */
        /************************************/
        private void UpdateCheckedStrikeout(FontStyle Style)
        {
            // Same rule as for underline, applied to the strikeout flag.
            if ((Style & FontStyle.Strikeout) == FontStyle.Strikeout)
            {
                if (MyCheckedStrikeout.Checked) return;
                MyCheckedStrikeout.Checked = true;
            }
            else
            {
                if (!MyCheckedStrikeout.Checked) return;
                MyCheckedStrikeout.Checked = false;
            }
            MyCheckedStrikeout.UpdatePaint();
        }
        /************************************/
        /* ändern Column Style              */
        /************************************/
        private void MakeColumnStyle(FontFamily Family)
        {
            // Returns without rebuilding when the preview font's family equals the family kept in
            // the style list's Tag.
            if (MyPreviewFont != null && MyPreviewFont.Family == (FontFamily)MyColumnStyle.Tag) return;
            MyColumnStyle.ClearRowList();
            // Only styles the family reports as available become rows, in MyFontStyleArray order;
            // a family without italic lists only Regular and Bold, and one without Bold|Italic
            // drops that row.
            for (int n = 0; n < MyFontStyleArray.Length; n++)
            {
                if (Family.IsStyleAvailable(MyFontStyleArray[n]))
                {
                    AddRowStyle(MyFontStyleArray[n], Family, MyFontStyleNameArray[n]);
                }
            }
            MyColumnStyle.ColumnAutoSize();
            MyColumnStyle.UpdateAutoSize();
            MyColumnStyle.UpdateList();
            MyColumnStyle.UpdatePaint();
        }
        /************************************/
        /* Delegat, wird aufgerufen wenn    */
        /* Control geschlossen wird.        */
        /************************************/
        private void MainControl_CloseEvent()
        {
            // Saves the window size, all split factors and the sample settings; the zoom factor is
            // stored so the next construction can tell whether the sample text and height still
            // fit.
            MySetting.SetInt32("WindowWidth", MyWindow.Device.Width);
            MySetting.SetInt32("WindowHeight", MyWindow.Device.Height);
            MySetting.SetDouble("SplitMainFactor", MySplitMain.SpliterFactor);
            MySetting.SetDouble("SplitFontStyleFactor", MySplitFontStyle.SpliterFactor);
            MySetting.SetDouble("SplitFontOldPreviewFactor", MySplitFontOldPreview.SpliterFactor);
            MySetting.SetDouble("SplitMainFactorLast", MySplitMain.SpliterFactorLast);
            MySetting.SetDouble("SplitFontStyleFactorLast", MySplitFontStyle.SpliterFactorLast);
            MySetting.SetDouble("SplitFontOldPreviewFactorLast", MySplitFontOldPreview.SpliterFactorLast);
            MySetting.SetString("DisplayText", MyDisplayText);
            MySetting.SetInt32("FontHeight", MyFontHeight);
            MySetting.SetDouble("ZoomFactor", TDGlobalSetting.ZoomFactor);
        }
        /************************************/
        /* Delegat, wird aufgerufen wenn    */
        /* eine Feldschaltfläche gedrückt   */
        /* wird.                            */
        /************************************/
        private void MainControl_ClickEvent(bool Down, TDDrawUser.TDWindowFieldType FieldType)
        {
            // Acts on release only, and only for the help field button.
            if (Down) return;
            if (FieldType != TDWindowFieldType.ButtonHelp) return;
            TDHelpReaderWindow.ShowDialog("Fonts", "ControlDialog.tdhr", "FontWindow");
        }
        /************************************/
        /* Delegat, wird aufgerufen wenn eine   */
        /* Menü Schaltfläche gedrückt wird.     */
        /************************************/
        private void MainControl_ToolClickEvent(bool Down, TDMainToolItem Item, int ID)
        {
            // Acts on release; ID 0 stores the preview font via AddReferencFont, writes the result
            // into FontArguments.Font and ends with OK, which ShowDialog reports as true.
            if (Down) return;
            switch (ID)
            {
                case 0:
                    FontArguments.Font = FontArguments.AddReferencFont(MyPreviewFont);
                    MyWindow.Device.SetDialogResult(System.Windows.Forms.DialogResult.OK);
                    break;
            }
        }
        /************************************/
        /* Delegat, wird aufgerufen wenn        */
        /* der Dialog geöffnet wird.            */
        /************************************/
        private void MainControl_OpenEvent()
        {
            // Keeps the window modal while the font thread runs; batches arrive through
            // Thread_UpdateEvent and completion through Thread_ResultEvent.
            MyWindow.Device.UseModal = true;
            MyThread.Run(null);
        }
        /************************************/
        /* Fontbutton wurde gedrückt.           */
        /************************************/
        private void FontSelect_ButtonClick()
        {
            // Scrolls so the selected family row is at the top of the list.
            MyColumnFont.VisibleRow(MyColumnFont.RowSelectItem, TDVerticalAlignment.Top);
            MyColumnFont.UpdatePaint();
        }
        /************************************/
        /* Previewbutton wurde gedrückt.    */
        /************************************/
        private void PreviewReset_ButtonClick()
        {
            // Resets the sample text to the alphabet and the height to 3/5 of the default row
            // height, then updates every sample column and the preview with them.
            WindowUser.Device.Cursor = Cursors.WaitCursor;
            MyDisplayText = MyPreviewText;
            MyFontHeight = 3 * MyDefaultRowHeight / 5;
            MyValuePreview.Value = MyDisplayText;
            MyValuePreview.UpdatePaint();
            MyValuePreviewSize.Value = MyFontHeight;
            MyValuePreviewSize.UpdatePaint();
            // The default height is derived from the default row height, so the row goes back to
            // that height as well.
            MyColumnFont.RowHeight = MyDefaultRowHeight;
            foreach (TDRowItem Row in MyColumnFont)
            {
                // Column 1 is the family sample; each row gets a new font of its own family at the
                // reset height, stored as both the cell font and its tag.
                TDDrawFont Font = new TDDrawFont(Row.ItemList[1].Font.Family, MyFontHeight, GraphicsUnit.Pixel);
                Row.ItemList[1].Font = Font;
                Row.ItemList[1].Tag = Font;
                MyColumnFont.UpdateSubItemText(Row, 1, MyDisplayText);
            }
            // Only the sample column is resized, since the other columns' contents did not change.
            MyColumnFont.ColumnAutoSize(1);
            MyColumnFont.UpdateAutoSize(1);
            MyColumnFont.UpdateList();
            MyColumnFont.VisibleRow(MyColumnFont.RowSelectItem, TDVerticalAlignment.Top);
            MyColumnFont.UpdatePaint();
            foreach (TDRowItem Row in MyColumnStyle)
            {
                MyColumnStyle.UpdateSubItemText(Row, 1, MyDisplayText);
            }
            MyColumnStyle.ColumnAutoSize(1);
            MyColumnStyle.UpdateAutoSize(1);
            MyColumnStyle.UpdateList();
            MyColumnStyle.UpdatePaint();
            foreach (TDRowItem Row in MyColumnFontOld)
            {
                MyColumnFontOld.UpdateSubItemText(Row, 3, MyDisplayText);
            }
            MyColumnFontOld.ColumnAutoSize(3);
            MyColumnFontOld.UpdateAutoSize(3);
            MyColumnFontOld.UpdateList();
            MyColumnFontOld.UpdatePaint();
            MyFontPreview.Text = MyDisplayText;
            MyFontPreview.UpdatePaint();
            WindowUser.Device.UpdateMouseMove();
        }
        /************************************/
        /* TextValue hat sich geändert.         */
        /************************************/
        private void ValueFont_ChangedEvent(Object Value, ref bool Error)
        {
            // Type-ahead: the first family in list order whose lowercased name starts with the
            // lowercased input is selected, e.g. "ar" picks the first name beginning with "Ar";
            // Error is then false.
            String Font = (String)Value;
            if (Font != String.Empty)
            {
                Font = Font.ToLower();
                foreach (TDRowItem Row in MyColumnFont)
                {
                    TDDrawFont Temp = (TDDrawFont)Row.Tag;
                    String Name = Temp.Name.ToLower();
                    if (Name.StartsWith(Font))
                    {
                        Error = false;
                        MyColumnFont.ClearSelectList();
                        MyColumnFont.SelectRow(true, Row);
                        MyColumnFont.UpdateList();
                        MyColumnFont.UpdatePaint();
                        MakeColumnStyle(Temp.Family);
                        // Keeps the style already picked if there is a preview font, otherwise
                        // uses the caller's style.
                        UpdateColumnStyle(MyPreviewFont != null ? MyPreviewFont.Style : FontArguments.Font.Style);
                        UpdatePreview();
                        UpdateColumnFontOld(null);
                        return;
                    }
                }
            }
            // Empty input or no prefix match marks the input as an error and clears the family
            // selection and the style rows, so the preview goes blank and apply is disabled.
            Error = true;
            MyColumnFont.ClearSelectList();
            MyColumnFont.UpdatePaint();
            MyColumnStyle.ClearRowList();
            MyColumnStyle.UpdateList();
            MyColumnStyle.UpdatePaint();
            UpdatePreview();
            UpdateColumnFontOld(null);
        }
        /************************************/
        /* TextValue hat Focuesverlust.         */
        /************************************/
        private void ValueFont_LostFocusEvent(bool NewValue, Object Value)
        {
            // With a family selected, the box snaps to its full name, e.g. a typed prefix becomes
            // the whole name.
            if (MyColumnFont.RowSelectItem != null)
            {
                MyValueFont.Value = ((TDDrawFont)MyColumnFont.RowSelectItem.Tag).Name;
            }
            else
            {
                // Without a selection, the prefix search is only retried when NewValue is false;
                // the steps after a match mirror ValueFont_ChangedEvent.
                if (NewValue) return;
                String Font = (String)Value;
                if (Font != String.Empty)
                {
                    Font = Font.ToLower();
                    foreach (TDRowItem Row in MyColumnFont)
                    {
                        TDDrawFont Temp = (TDDrawFont)Row.Tag;
                        String Name = Temp.Name.ToLower();
                        if (Name.StartsWith(Font))
                        {
                            MyColumnFont.ClearSelectList();
                            MyColumnFont.SelectRow(true, Row);
                            MyColumnFont.UpdateList();
                            MyColumnFont.UpdatePaint();
                            MakeColumnStyle(Temp.Family);
                            UpdateColumnStyle(MyPreviewFont != null ? MyPreviewFont.Style : FontArguments.Font.Style);
                            UpdatePreview();
                            UpdateColumnFontOld(null);
                            return;
                        }
                    }
                }
            }
        }
        /************************************/
        /* TextValueSize hat Focuesverlust.     */
        /************************************/
        private void ValueSize_LostFocusEvent(bool NewValue, Object Value)
        {
            // Syncs the size list with a typed size (row size minus 5); sizes outside 5..70 clear
            // the list, but the preview still uses the typed value.
            int Size = (int)Value;
            if (Size >= 5 && Size <= 70)
            {
                MyColumnSize.SelectRow(true, Size - 5);
                MyColumnSize.DrawControl();
            }
            else
            {
                MyColumnSize.ClearSelectList();
                MyColumnSize.DrawControl();
            }
            UpdatePreview();
            UpdateColumnFontOld(null);
        }
        /************************************/
        /* ValueSize wurde geändert             */
        /************************************/
        private void ValueSize_ChangedStepEvent(bool Down, Object Value)
        {
            // Same sync as on focus loss, run for each step of the value box.
            int Size = (int)Value;
            if (Size >= 5 && Size <= 70)
            {
                MyColumnSize.SelectRow(true, Size - 5);
                MyColumnSize.DrawControl();
            }
            else
            {
                MyColumnSize.ClearSelectList();
                MyColumnSize.DrawControl();
            }
            UpdatePreview();
            UpdateColumnFontOld(null);
        }
        /************************************/
        /* ValuePreview hat Focuesverlust.      */
        /************************************/
        private void ValuePreview_LostFocusEvent(bool NewValue, Object Value)
        {
            // Acts only when NewValue is true, then puts the new text into every sample column
            // (family and style column 1, old-font column 3) and into the preview.
            if (!NewValue) return;

            String Text = (String)Value;
            MyDisplayText = Text;
            foreach (TDRowItem Row in MyColumnFont)
            {
                MyColumnFont.UpdateSubItemText(Row, 1, Text);
            }
            MyColumnFont.ColumnAutoSize(1);
            MyColumnFont.UpdateAutoSize(1);
            MyColumnFont.UpdateList();
            MyColumnFont.UpdatePaint();
            foreach (TDRowItem Row in MyColumnStyle)
            {
                MyColumnStyle.UpdateSubItemText(Row, 1, Text);
            }
            MyColumnStyle.ColumnAutoSize(1);
            MyColumnStyle.UpdateAutoSize(1);
            MyColumnStyle.UpdateList();
            MyColumnStyle.UpdatePaint();
            foreach (TDRowItem Row in MyColumnFontOld)
            {
                MyColumnFontOld.UpdateSubItemText(Row, 3, Text);
            }
            MyColumnFontOld.ColumnAutoSize(3);
            MyColumnFontOld.UpdateAutoSize(3);
            MyColumnFontOld.UpdateList();
            MyColumnFontOld.UpdatePaint();
            MyFontPreview.Text = MyDisplayText;
            MyFontPreview.UpdatePaint();
        }
        /************************************/
        /* ValuePreviewSize hat Focuesverlust.  */
        /************************************/
        private void ValuePreviewSize_LostFocusEvent(bool NewValue, Object Value)
        {
            // Acts only when NewValue is true; the height drives only the family list's samples
            // and row height, not the style or old-font lists.
            if (!NewValue) return;

            WindowUser.Device.Cursor = Cursors.WaitCursor;
            MyFontHeight = (int)Value;
            // Clamped to 5..70 with the clamped value written back to the box, e.g. 3 becomes 5
            // and 90 becomes 70.
            if (MyFontHeight < 5)
            {
                MyFontHeight = 5;
                MyValuePreviewSize.Value = MyFontHeight;
            }
            if (MyFontHeight > 70)
            {
                MyFontHeight = 70;
                MyValuePreviewSize.Value = MyFontHeight;
            }
            // Same 5/3 rule with the default as a floor as at construction, e.g. 60 gives a row of
            // 100.
            int RowHeight = 5 * MyFontHeight / 3;
            if (RowHeight < MyDefaultRowHeight)
            {
                RowHeight = MyDefaultRowHeight;
            }
            MyColumnFont.RowHeight = RowHeight;
            // Rebuilds each family sample at the new height, keeping the family of its current
            // font.
            foreach (TDRowItem Row in MyColumnFont)
            {
                TDDrawFont Font = new TDDrawFont(Row.ItemList[1].Font.Family, MyFontHeight, GraphicsUnit.Pixel);
                Row.ItemList[1].Font = Font;
                Row.ItemList[1].Tag = Font;
                MyColumnFont.UpdateSubItemText(Row, 1, MyDisplayText);
            }
            MyColumnFont.ColumnAutoSize(1);
            MyColumnFont.UpdateAutoSize(1);
            MyColumnFont.UpdateList();
            MyColumnFont.VisibleRow(MyColumnFont.RowSelectItem, TDVerticalAlignment.Top);
            MyColumnFont.UpdatePaint();
            WindowUser.Device.UpdateMouseMove();
        }
        /************************************/
        /* Checkedstatus hat sich geändert.     */
        /************************************/
        private void CheckedUnderline_CheckedChanged(bool Checked)
        {
            // Underline is read straight from the checkbox in UpdatePreview, so only the preview
            // and the old-font match need refreshing.
            UpdatePreview();
            UpdateColumnFontOld(null);
        }
        /************************************/
        /* Checkedstatus hat sich geändert.     */
        /************************************/
        private void CheckedStrikeout_CheckedChanged(bool Checked)
        {
            // Strikeout is read straight from the checkbox in UpdatePreview, so only the preview
            // and the old-font match need refreshing.
            UpdatePreview();
            UpdateColumnFontOld(null);
        }
        /************************************/
        /* Delegat für SelectEvent des Column.  */
        /************************************/
        private void ColumnFont_SelectEvent(TDColumnControl Control, bool Down, MouseButtons Button, int RowIndex, TDRowItem RowItem, int SubIndex, TDRowSubItem SubItem)
        {
            // Acts on release; puts the family's name in the search box and rebuilds the style
            // rows before restoring the style, since the new family may offer different styles.
            if (Down) return;

            TDDrawFont Font = (TDDrawFont)RowItem.Tag;
            MyValueFont.Value = Font.Name;
            MyValueFont.UpdatePaint();
            MakeColumnStyle(Font.Family);
            UpdateColumnStyle(MyPreviewFont != null ? MyPreviewFont.Style : FontArguments.Font.Style);
            UpdatePreview();
            UpdateColumnFontOld(null);
        }
        /************************************/
        /* Delegat für SelectEvent des Column.  */
        /************************************/
        private void ColumnStyle_SelectEvent(TDColumnControl Control, bool Down, MouseButtons Button, int RowIndex, TDRowItem RowItem, int SubIndex, TDRowSubItem SubItem)
        {
            // The chosen row is read back in UpdatePreview, so only the preview and the old-font
            // match are refreshed.
            if (Down) return;
            UpdatePreview();
            UpdateColumnFontOld(null);
        }
        /************************************/
        /* Delegat für SelectEvent des Column.  */
        /************************************/
        private void ColumnSize_SelectEvent(TDColumnControl Control, bool Down, MouseButtons Button, int RowIndex, TDRowItem RowItem, int SubIndex, TDRowSubItem SubItem)
        {
            if (Down) return;
            // The row tag is the int size, which is what UpdatePreview reads from the value box.
            MyValueSize.Value = (int)RowItem.Tag;
            MyValueSize.DrawControl();
            UpdatePreview();
            UpdateColumnFontOld(null);
        }
        /************************************/
        /* Delegat für SelectEvent des Column.  */
        /************************************/
        private void ColumnFontOld_SelectEvent(TDColumnControl Control, bool Down, MouseButtons Button, int RowIndex, TDRowItem RowItem, int SubIndex, TDRowSubItem SubItem)
        {
            // Restores every setting of a previously used font (family, style, flags, size);
            // UpdateColumnFontOld is not needed because this row is the selection.
            if (Down) return;

            TDDrawFont Font = (TDDrawFont)RowItem.Tag;
            MyValueFont.Value = Font.Name;
            MyValueFont.UpdatePaint();
            MakeColumnStyle(Font.Family);
            UpdateColumnFont(Font.Name);
            UpdateColumnStyle(Font.Style);
            UpdateCheckedUnderline(Font.Style);
            UpdateCheckedStrikeout(Font.Style);
            UpdateColumnSize(Font.Size);
            UpdatePreview();
        }
        /************************************/
        /* Ergebnisroutine des Threadaufrufs    */
        /************************************/
        private void Thread_ResultEvent(TDThread Sender, Object Object)
        {
            // The enumeration has finished: the thread is closed and MyStart cleared so later
            // Install calls sync directly, then the window stops being modal.
            MyThread.Close();
            MyStart = false;
            MyWindow.Device.UseModal = false;
            MyWindow.Device.UpdateMouseMove();
            MyValuePreview.Enabled = true;
            MyValuePreview.UpdatePaint();
            MyValuePreviewSize.Enabled = true;
            MyValuePreviewSize.UpdatePaint();
            MyButtonFontSelect.Enabled = true;
            MyButtonFontSelect.UpdatePaint();
            MyButtonPreviewReset.Enabled = true;
            MyButtonPreviewReset.UpdatePaint();
            // Same sync order as in Install for later shows, run now because the family list is
            // finally complete.
            MakeColumnStyle(FontArguments.Font.Family);
            UpdateColumnFont(FontArguments.Font.Name);
            UpdateColumnStyle(FontArguments.Font.Style);
            UpdateCheckedUnderline(FontArguments.Font.Style);
            UpdateCheckedStrikeout(FontArguments.Font.Style);
            UpdateColumnSize(FontArguments.Font.Size);
            UpdateColumnFontOld(FontArguments.Font);
            UpdatePreview();
            MyValueFont.Value = FontArguments.Font.Name;
            MyValueFont.Enabled = true;
            MyValueFont.DrawControl();
        }
        /************************************/
        /* Updateroutine des Threadaufrufs  */
        /************************************/
        private void Thread_UpdateEvent(TDThread Sender, Object Object)
        {
            // Each batch is an array of fonts; null entries and fonts whose Ascent exceeds the
            // current row height are skipped.
            TDDrawFont[] Items = (TDDrawFont[])Object;
            foreach (TDDrawFont Font in Items)
            {
                if (Font != null && Font.Ascent <= MyColumnFont.RowHeight)
                {
                    TDRowItem Cell = new TDRowItem(Font);
                    Cell.AddRowSelectableText(Font.Name);
                    Cell.AddRowSelectableFontText(Font, MyDisplayText);
                    // Adds one cell per style in MyFontStyleArray order: tile 2 where the family
                    // offers the style, an empty cell where it does not, matching columns 2 to 5.
                    foreach (FontStyle FStyle in MyFontStyleArray)
                    {
                        if (Font.Family.IsStyleAvailable(FStyle))
                        {
                            Cell.AddRowSelectableImage(null, 2);
                        }
                        else
                        {
                            Cell.AddRowSelectableEmpty();
                        }
                    }
                    MyColumnFont.AddRowItem(Cell);
                }
            }
            // Column widths and layout are recomputed after every batch, so the list grows visibly
            // while fonts load.
            MyColumnFont.ColumnAutoSize();
            MyColumnFont.UpdateAutoSize();
            MyColumnFont.UpdateList();
            MyColumnFont.DrawControl();
        }
        /************************************/
        /* Fenster anzeigen                     */
        /************************************/
        public static bool ShowDialog(TDFontArgs Args)
        {
            // A null argument returns false without showing anything; otherwise the single
            // instance is created once, with KeepAlive set on its window, and reinitialised by
            // Install.
            if (Args == null) return false;
            if (MyFontWindow != null)
            {
                MyFontWindow.Install(Args);
            }
            else
            {
                MyFontWindow = new TDFontWindow();
                MyFontWindow.MyWindow.KeepAlive = true;
                MyFontWindow.Install(Args);
            }
            // True only when the dialog ended with OK, which only the apply action sets.
            if (MyFontWindow.MyWindow.ShowDialog() == DialogResult.OK) return true;
            return false;
        }
    }
}
