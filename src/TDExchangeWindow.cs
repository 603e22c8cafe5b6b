/*
 * Runs a list of TDExchangeItem file and directory actions on a TDExchangeThread, shows their
 * progress and collects failed items in an editable error column so they can be corrected and
 * repeated. Install hands the first item to the thread. Each ResultEvent records a failure,
 * reports the item to the ITDExchange parent and starts the next item. UpdateEvent refreshes the
 * progress labels and can append newly found items. MyItemList and MyItemIndex are the cursor that
 * all these handlers share. Release closes the thread, passes the error list back and resets the
 * controls, and the static Run methods reuse one window instance for every run.
 */
namespace TDDrawUser
{
	using System;
	using System.IO;
	using System.Drawing;
	using System.Collections.Generic;
	using System.Windows.Forms;

	using IOSystem;
	using TDDraw;

	public class TDExchangeWindow
	{
		/// <summary>
		/// Animation frames 9 and 10 are the OK and error symbols that DisplayStop shows. The strip
		/// holds 11 frames, and during a run the frame index is (int)Item.Action instead.
		/// </summary>
		private const int SymbolOKIndex = 9;
		private const int SymbolErrorIndex = 10;

		private TDWindowUser MyWindow;
		private TDPanelControl MyPanel;
		private TDButtonControl MyButtonOK;
		private TDButtonControl MyButtonCancel;
		private TDButtonControl MyButtonRepeat;
		private TDButtonControl MyButtonExtend;
		private TDCheckedControl MyCheckedFileOverride;
		private TDCheckedControl MyCheckedDirectoryOverride;
		private TDCheckedControl MyCheckedMaxFreeSize;
		private TDValueControl MyValueExtend;
		private TDColumnControl MyColumn;
		private TDAnimationControl MyAnimation;
		private TDColumnItem MyColumnSelect;
		private TDColumnItem MyColumnSymbol;
		private TDColumnItem MyColumnName;
		private TDColumnItem MyColumnAction;
		private TDColumnItem MyColumnSource;
		private TDColumnItem MyColumnDest;
		private TDColumnItem MyColumnMessage;
		private TDLabelControl MyTextInfo;
		private TDLabelControl MyTextCount;
		private TDLabelControl MyTextSize;
		private TDLabelControl MyTextMaxSize;
		private TDMainExpandedControl MyMainControl;
		/// <summary>
		/// Worker for the current run. Each Install creates a new one and Release sets it to null,
		/// so a non-null value means a run has not been released yet.
		/// </summary>
		private TDExchangeThread MyThread;
		/// <summary>
		/// Allocated once in the constructor and handed to the TDExchangeThread of every run.
		/// </summary>
		private IOSystem.IOFile MyFile;
		/// <summary>
		/// Owner for the shown window, and the handle source for recycle-bin calls while the window
		/// is hidden. It is null for the Run overload without a parent.
		/// </summary>
		private IWin32Window MyParent;
		/// <summary>
		/// Receives FileExchangeUpdate for every finished item and FileExchangeResult once in
		/// Release. When it is null, no callbacks are made.
		/// </summary>
		private ITDExchange MyParentEvent;
		private TDDrawIconDictionary MyIconDictionary;
		private TDDraw.TDDrawImage MyFolderSymbol;
		/// <summary>
		/// Items of the current run in processing order. Item updates from the thread and the
		/// Repeat button append to it, and Release sets it to null.
		/// </summary>
		private List<TDExchangeItem> MyItemList;
		/// <summary>
		/// Failed items, added in the same order as their rows in MyColumn. This list is passed to
		/// the parent in Release.
		/// </summary>
		private List<TDExchangeItem> MyErrorList;
		/// <summary>
		/// Zero-based position of the item the thread is working on. Labels show it one-based, e.g.
		/// index 4 of 10 items reads "5 / 10".
		/// </summary>
		private int MyItemIndex;
		/// <summary>
		/// Last maximum size reported by the thread, kept for ShowTimer_Tick. A value of 0 leaves
		/// the max-size label blank there.
		/// </summary>
		private long MyValueMaxSize;
		/// <summary>
		/// Collapsed window size, computed at the end of CreatePanel.
		/// </summary>
		private int MyWidth;
		private int MyHeight;
		private uint MyErrorColor;
		/// <summary>
		/// DateTime ticks of the last throttled panel redraw.
		/// </summary>
		private long MyTimeTicks;
		private long MyTimeDisplay;
		/// <summary>
		/// Delays the first showing of the window for a positive ShowTime. ShowWindow and Release
		/// stop it.
		/// </summary>
		private System.Windows.Forms.Timer MyShowTimer;
		private string[] MyLanguageText;
		/// <summary>
		/// Info text and animation frame saved by DisplayStop(true), restored and cleared by
		/// DisplayRun(true).
		/// </summary>
		private string MyPauseText;
		private int MyPauseImageIndex;
		/// <summary>
		/// Read only by MainControl_CloseEvent and passed on to Release. Only ButtonOK_Click sets
		/// it to false, and Release sets it back to true.
		/// </summary>
		private bool MyCancel;
		
		/// <summary>
		/// Single instance shared by the static Run methods.
		/// </summary>
		private static TDExchangeWindow MyExchangeWindow;

		public TDExchangeWindow()
		{
			// 2,000,000 DateTime ticks of 100 ns each are 0.2 s, the shortest gap between two
			// throttled panel redraws in the thread handlers.
			this.MyTimeDisplay = 2000000L;
			// A close that did not come through the OK button is reported as a cancel.
			this.MyCancel = true;

			this.MyLanguageText = TDDrawControlLanguage.ExchangeWindowText;
			
			this.MyWindow = new TDWindowUser(this.MyLanguageText[TDDrawControlLanguage.ExchangeWindowTitel]);

			this.MyFile = new IOSystem.IOFile();
			// These buffers live as long as the window and are used by each run's thread in turn.
			this.MyFile.CreateMemory(5000000);
			this.MyFile.CreateRandomMemory(5000000);

			this.MyErrorList = new List<TDExchangeItem>();
			// Dark red text colour for the non-editable cells of failed rows.
			this.MyErrorColor = (uint)Color.FromArgb(165, 45, 45).ToArgb();
			this.MyShowTimer = new System.Windows.Forms.Timer();
			this.MyShowTimer.Tick += new EventHandler(this.ShowTimer_Tick);

			// The icon source size is chosen from the zoomed 16 px size: 48 or more uses 256 px
			// icons, 32 to 47 uses 48 px and below 32 uses 16 px. For example, a zoomed size of 40
			// selects Size48, drawn at 40 x 40.
			int IconZoom = TDGlobalSetting.ZoomInt32(16);

			if(IconZoom >= 16 + 32)
			{
				this.MyIconDictionary = new TDDrawIconDictionary(TDDrawIconSize.Size256, new Size(IconZoom, IconZoom));
			}
			else
			{
				if(IconZoom >= 16 + 16)
				{
					this.MyIconDictionary = new TDDrawIconDictionary(TDDrawIconSize.Size48, new Size(IconZoom, IconZoom));
				}
				else
				{
					this.MyIconDictionary = new TDDrawIconDictionary(TDDrawIconSize.Size16, new Size(IconZoom, IconZoom));
				}
			}

			this.MyFolderSymbol = TDSymbolImages.FolderSmall;

			this.MyMainControl = new TDMainExpandedControl();
			// CreatePanel must run before the sizing below, because it sets MyWidth and MyHeight.
			this.CreatePanel();

			this.MyMainControl.UseVerticalSizing = true;
			this.MyMainControl.Run = true;
			// The collapsed height covers only the label rows and buttons. Expanding adds 400
			// zoomed pixels (16 + 384) for the error column and the controls under it.
			this.MyMainControl.ReductionHeight = this.MyHeight;
			this.MyMainControl.ExpandedHeight = this.MyHeight + TDGlobalSetting.ZoomInt32(16 + 384);
			this.MyMainControl.ClickEvent += new TDMainExpandedControl.ClickHandle(this.MainControl_ClickEvent);
			this.MyMainControl.CloseEvent += new TDMainExpandedControl.CloseHandle(this.MainControl_CloseEvent);
			this.MyMainControl.ClientControl = this.MyPanel;

			// The window opens at its collapsed size and cannot be made shorter than that.
			this.MyWindow.Device.MinHeight = this.MyHeight;
			this.MyWindow.Device.MainControl = this.MyMainControl;
			this.MyWindow.Device.ResizeWindow(0, 0, this.MyWidth, this.MyHeight);
		}

		/// <summary>
		/// Creates every control, wires its events, places it on MyPanel with anchoring offsets,
		/// and finally computes the collapsed window size.
		/// </summary>
		private void CreatePanel()
		{
			this.MyPanel = new TDPanelControl();

			this.MyButtonOK = new TDButtonControl(false, this.MyLanguageText[TDDrawControlLanguage.ExchangeWindowButtonOK], 30);
			this.MyButtonOK.ButtonClick += new TDButtonControl.ButtonClickHandler(this.ButtonOK_Click);

			this.MyButtonCancel = new TDButtonControl(true, this.MyLanguageText[TDDrawControlLanguage.ExchangeWindowButtonCancel], 15);
			this.MyButtonCancel.ButtonClick += new TDButtonControl.ButtonClickHandler(this.ButtonCancel_Click);

			this.MyButtonRepeat = new TDButtonControl(false, this.MyLanguageText[TDDrawControlLanguage.ExchangeWindowButtonRepeat], 15);
			this.MyButtonRepeat.ButtonClick += new TDButtonControl.ButtonClickHandler(this.ButtonRepeat_Click);

			this.MyButtonExtend = new TDButtonControl(false, this.MyLanguageText[TDDrawControlLanguage.ExchangeWindowButtonExtend], 15);
			this.MyButtonExtend.ButtonClick += new TDButtonControl.ButtonClickHandler(this.ButtonExtend_Click);

			// The control starts with a long value and is reset to an empty string at the end of
			// CreatePanel, after the layout below has read its Size.
			this.MyValueExtend = new TDValueControl(true, false, false, false, TypeCode.String, "123456789123456789", null, 30, null, null);
			this.MyValueExtend.MinSize = new Size(0, this.MyValueExtend.Height);
			this.MyValueExtend.FormatString = @"\/:*?""<>|.";
			this.MyValueExtend.UseStringEmpty = true;

			this.MyCheckedDirectoryOverride = new TDCheckedControl(false, false, TDControlStyle.Button, this.MyLanguageText[TDDrawControlLanguage.ExchangeWindowCheckedDirectoryOverride], null);
			this.MyCheckedDirectoryOverride.MinSize = new Size(0, this.MyCheckedDirectoryOverride.Height);
			this.MyCheckedDirectoryOverride.CheckedChanged += new TDCheckedControl.CheckedChangedHandler(this.CheckedDirectoryOverride_Changed);

			this.MyCheckedFileOverride = new TDCheckedControl(false, false, TDControlStyle.Button, this.MyLanguageText[TDDrawControlLanguage.ExchangeWindowCheckedFileOverride], null);
			this.MyCheckedFileOverride.MinSize = new Size(0, this.MyCheckedFileOverride.Height);
			this.MyCheckedFileOverride.CheckedChanged += new TDCheckedControl.CheckedChangedHandler(this.CheckedFileOverride_Changed);
			
			this.MyCheckedMaxFreeSize = new TDCheckedControl(false, false, TDControlStyle.Button, this.MyLanguageText[TDDrawControlLanguage.ExchangeWindowCheckedMaxFreeSize], null);
			this.MyCheckedMaxFreeSize.MinSize = new Size(0, this.MyCheckedMaxFreeSize.Height);
			this.MyCheckedMaxFreeSize.CheckedChanged += new TDCheckedControl.CheckedChangedHandler(this.CheckedMaxFreeSize_Changed);

			this.MyAnimation = new TDAnimationControl();
			this.MyAnimation.BackColor = this.MyPanel.BackColor;
			this.MyAnimation.DrawMode = TDDrawMode.StretchToFit;
			this.MyAnimation.ImageTipTextArray = this.MyLanguageText;
			this.MyAnimation.ImageSize = TDGlobalSetting.ZoomSize(32, 32);
			this.MyAnimation.ImageStrip = TDGlobalSetting.ZoomImage(Properties.Resources.ImageFileExchangeWindowSmall, Properties.Resources.ImageFileExchangeWindowMiddle, Properties.Resources.ImageFileExchangeWindowLarge, 32, 32);
			this.MyAnimation.ImageCount = 11;

			this.MyTextInfo = new TDLabelControl(true, TDControlStyle.Button, @"D:\Downloads\Test\Neuer Ordner\image (25).jpg", this.MyLanguageText[TDDrawControlLanguage.ExchangeWindowTextTipInfo]);
			this.MyTextCount = new TDLabelControl(true, TDControlStyle.Button, "1000000 / 1000000", this.MyLanguageText[TDDrawControlLanguage.ExchangeWindowTextTipCount]);
			this.MyTextSize = new TDLabelControl(true, TDControlStyle.Button, "10.000.000,0 MB", this.MyLanguageText[TDDrawControlLanguage.ExchangeWindowTextTipSize]);
			this.MyTextMaxSize = new TDLabelControl(true, TDControlStyle.Button, "10.000.000,0 MB", this.MyLanguageText[TDDrawControlLanguage.ExchangeWindowTextTipMaxSize]);

			this.MyColumn = new TDColumnControl();
			// The error column stays disabled until DisplayStop finds errors, and DisplayRun
			// disables it again.
			this.MyColumn.Enabled = false;
			this.MyColumn.UseMultiUnselected = false;
			this.MyColumn.ColumnClickEvent += new TDColumnControl.ColumnHandler(this.Column_ColumnClickEvent);
			this.MyColumn.ToggleSelectEvent += new TDColumnControl.ClickHandler(this.Column_ToggleSelectEvent);
			this.MyColumn.MultiSelectEvent += new TDColumnControl.MultiHandler(this.Column_MultiSelectEvent);
			this.MyColumn.EditBeginEvent += new TDColumnControl.EditBeginHandler(this.Column_EditBeginEvent);
			this.MyColumn.EditEvent += new TDColumnControl.EditHandler(this.Column_EditEvent);
			this.MyColumn.EditEndEvent += new TDColumnControl.EditEndHandler(this.Column_EditEndEvent);

			// This order fixes the sub-item indexes used throughout: 0 select toggle, 1 icon, 2
			// name, 3 action, 4 source, 5 destination, 6 message.
			this.MyColumnSelect = new TDColumnItem(false, false, -TDGlobalSetting.ZoomInt32(10), null);
			this.MyColumnSymbol = new TDColumnItem(TDGlobalSetting.ZoomInt32(8), null);
			this.MyColumnName = new TDColumnItem(TDColumnStyleFlags.Sizable | TDColumnStyleFlags.AutoSize, this.MyLanguageText[TDDrawControlLanguage.ExchangeWindowColumnName], null);
			this.MyColumnAction = new TDColumnItem(TDColumnStyleFlags.Sizable | TDColumnStyleFlags.AutoSize, this.MyLanguageText[TDDrawControlLanguage.ExchangeWindowColumnAction], null);
			this.MyColumnSource = new TDColumnItem(TDColumnStyleFlags.Sizable | TDColumnStyleFlags.AutoSize, this.MyLanguageText[TDDrawControlLanguage.ExchangeWindowColumnSource], null);
			this.MyColumnDest = new TDColumnItem(TDColumnStyleFlags.Sizable | TDColumnStyleFlags.AutoSize, this.MyLanguageText[TDDrawControlLanguage.ExchangeWindowColumnDest], null);
			this.MyColumnMessage = new TDColumnItem(TDColumnStyleFlags.Sizable | TDColumnStyleFlags.AutoSize, this.MyLanguageText[TDDrawControlLanguage.ExchangeWindowColumnMessage], null);

			this.MyColumn.AddColumnItem(this.MyColumnSelect);
			this.MyColumn.AddColumnItem(this.MyColumnSymbol);
			this.MyColumn.AddColumnItem(this.MyColumnName);
			this.MyColumn.AddColumnItem(this.MyColumnAction);
			this.MyColumn.AddColumnItem(this.MyColumnSource);
			this.MyColumn.AddColumnItem(this.MyColumnDest);
			this.MyColumn.AddColumnItem(this.MyColumnMessage);

			this.MyColumn.ColumnAutoSize();
			this.MyColumn.UpdateList();

			this.MyColumnSelect.ImageHorizontalAlignment = TDHorizontalAlignment.Center;
			this.MyColumnSelect.ImageVerticalAlignment = TDVerticalAlignment.Center;
			this.MyColumnSymbol.ImageHorizontalAlignment = TDHorizontalAlignment.Center;
			this.MyColumnSymbol.ImageVerticalAlignment = TDVerticalAlignment.Center;
			this.MyColumn.ImageMode = TDDrawMode.StretchToFit;


			// Layout from the top down: the animation square with the info label beside it, then
			// the count, size and max-size labels, then Cancel and OK, then the error column, and
			// at the bottom three rows of checkboxes, extend controls and Repeat.
			int Padding = TDGlobalSetting.ZoomInt32(5);

			int Left = Padding;
			int Height;

			// The animation is a square as tall as both label rows plus the gap between them.
			Height = this.MyTextInfo.Height + Padding + this.MyTextMaxSize.Height;

			// X position where the labels start, just right of the animation square.
			int Width = Left + Height + Padding;

			this.MyPanel.AddControl(true, this.MyAnimation, new Point(Left, 0), new Size(Height, Height));
			this.MyPanel.AddControl(true, TDHorizontalAlignment.Left, TDVerticalAlignment.Nothing, TDHorizontalAlignment.Right, TDVerticalAlignment.Nothing, Width, 0, Left, 0, this.MyTextInfo, this.MyTextInfo.Size);
			// The max-size label is pinned to the right edge, the size label sits left of it, and
			// the count label fills the rest. MinLocation stops the right-anchored labels from
			// sliding over the animation in a narrow window.
			TDPanelItem Item = this.MyPanel.AddControl(true, TDHorizontalAlignment.Right, TDVerticalAlignment.Top, TDHorizontalAlignment.Right, TDVerticalAlignment.Nothing, this.MyTextMaxSize.Width + Left, this.MyTextInfo.Height + Padding, Left, 0, this.MyTextMaxSize, this.MyTextMaxSize.Size);
			Item.MinLocation = new Point(Width, 0);
			Item = this.MyPanel.AddControl(true, TDHorizontalAlignment.Right, TDVerticalAlignment.Top, TDHorizontalAlignment.Right, TDVerticalAlignment.Nothing, this.MyTextSize.Width + Padding + this.MyTextMaxSize.Width + Left, this.MyTextInfo.Height + Padding, this.MyTextMaxSize.Width + Padding + Left, 0, this.MyTextSize, this.MyTextSize.Size);
			Item.MinLocation = new Point(Width, 0);
			this.MyPanel.AddControl(true, TDHorizontalAlignment.Left, TDVerticalAlignment.Top, TDHorizontalAlignment.Right, TDVerticalAlignment.Nothing, Width, this.MyTextInfo.Height + Padding, this.MyTextSize.Width + Padding * 2 + this.MyTextMaxSize.Width + Left, 0, this.MyTextCount, this.MyTextCount.Size);

			// Y position of the button row, below both label rows and their gaps.
			int Top = this.MyTextInfo.Height + this.MyTextMaxSize.Height + Padding * 2;

			// Cancel sits at the right edge with OK to its left. Cancel's MinLocation keeps room
			// for OK right of the animation.
			Item = this.MyPanel.AddControl(true, TDHorizontalAlignment.Right, TDVerticalAlignment.Top, TDHorizontalAlignment.Nothing, TDVerticalAlignment.Nothing, this.MyButtonCancel.Width + Left, Top, Left, 0, this.MyButtonCancel, this.MyButtonCancel.Size);
			Item.MinLocation = new Point(Width + this.MyButtonOK.Width, 0);
			Item = this.MyPanel.AddControl(true, TDHorizontalAlignment.Right, TDVerticalAlignment.Top, TDHorizontalAlignment.Right, TDVerticalAlignment.Nothing, this.MyButtonOK.Width + this.MyButtonCancel.Width + Left, Top, Left, 0, this.MyButtonOK, this.MyButtonOK.Size);
			Item.MaxSize = this.MyButtonOK.Size;
			Item.MinLocation = new Point(Width, 0);

			Top += this.MyButtonOK.Height + Padding;

			// Height kept free below the column for the three bottom rows and their gaps. The
			// column stretches between Top and this bottom margin.
			int Height2 = this.MyButtonRepeat.Height + this.MyCheckedDirectoryOverride.Height + this.MyCheckedFileOverride.Height + Padding * 3;

			this.MyPanel.AddControl(true, Left, Top, Left, Height2, this.MyColumn);

			// Each bottom row is placed by its distance from the bottom edge. Height2 shrinks by
			// one row height plus a gap before the next row, so the three rows stack without
			// overlapping.
			Height2 -= Padding;

			Item = this.MyPanel.AddControl(true, TDHorizontalAlignment.Left, TDVerticalAlignment.Bottom, TDHorizontalAlignment.Center, TDVerticalAlignment.Nothing, Left, Height2, -Padding, 0, this.MyCheckedDirectoryOverride, this.MyCheckedDirectoryOverride.Size);
			Item.MinLocation = new Point(0, Top);
			Item = this.MyPanel.AddControl(true, TDHorizontalAlignment.Center, TDVerticalAlignment.Bottom, TDHorizontalAlignment.Right, TDVerticalAlignment.Nothing, Padding, Height2, Left, 0, this.MyCheckedMaxFreeSize, this.MyCheckedMaxFreeSize.Size);
			Item.MinLocation = new Point(0, Top);

			Height2 -= this.MyCheckedDirectoryOverride.Height + Padding;

			Item = this.MyPanel.AddControl(true, TDHorizontalAlignment.Left, TDVerticalAlignment.Bottom, TDHorizontalAlignment.Center, TDVerticalAlignment.Nothing, Left, Height2, -Padding, 0, this.MyCheckedFileOverride, this.MyCheckedFileOverride.Size);
			Item.MinLocation = new Point(0, Top);
			Item = this.MyPanel.AddControl(true, TDHorizontalAlignment.Center, TDVerticalAlignment.Bottom, TDHorizontalAlignment.Right, TDVerticalAlignment.Nothing, Padding, Height2, Left, 0, this.MyButtonExtend, this.MyButtonExtend.Size);
			Item.MaxSize = this.MyButtonExtend.Size;
			Item.MinLocation = new Point(0, Top);
			Item = this.MyPanel.AddControl(true, TDHorizontalAlignment.Center, TDVerticalAlignment.Bottom, TDHorizontalAlignment.Right, TDVerticalAlignment.Nothing, this.MyButtonExtend.Width + Padding * 2, Height2, Left, 0, this.MyValueExtend, this.MyValueExtend.Size);
			Item.MinLocation = new Point(0, Top);

			Height2 -= this.MyButtonRepeat.Height + Padding;

			Item = this.MyPanel.AddControl(true, TDHorizontalAlignment.Left, TDVerticalAlignment.Bottom, TDHorizontalAlignment.Right, TDVerticalAlignment.Nothing, Left, Height2, Left, 0, this.MyButtonRepeat, this.MyButtonRepeat.Size);
			Item.MaxSize = this.MyButtonRepeat.Size;
			Item.MinLocation = new Point(0, Top);


			// The collapsed width fits two columns as wide as the widest checkbox, plus gaps, side
			// margins and the main control's border.
			this.MyWidth = this.MyCheckedMaxFreeSize.Width;

			if(this.MyWidth < this.MyCheckedDirectoryOverride.Width)
			{
				this.MyWidth = this.MyCheckedDirectoryOverride.Width;
			}

			if(this.MyWidth < this.MyCheckedFileOverride.Width)
			{
				this.MyWidth = this.MyCheckedFileOverride.Width;
			}

			this.MyWidth = this.MyWidth * 2 + Padding * 2 + Left * 2 + this.MyMainControl.BorderPadding.Horizontal;
			// The collapsed height holds the two label rows, the button row, the gaps and the
			// border.
			this.MyHeight = Padding * 2 + this.MyTextInfo.Height + this.MyTextMaxSize.Height + this.MyButtonOK.Height + this.MyMainControl.BorderPadding.Vertical;

			// The placeholder value is cleared only now, after the layout above has read the
			// control's size.
			this.MyValueExtend.SetValue(true, false, false, TypeCode.String, string.Empty, null, 30, null, null);
		}

		/// <summary>
		/// Stops the delay timer, marks the thread visible and shows the window, owned by MyParent
		/// when there is one.
		/// </summary>
		private void ShowWindow()
		{
			this.MyShowTimer.Enabled = false;
			this.MyThread.Visible = true;

			if(this.MyParent == null)
			{
				this.MyWindow.Show();

				return;
			}

			this.MyWindow.Show(this.MyParent);
		}

		/// <summary>
		/// Records a failed item in MyErrorList and adds its row. Cells must be added in the column
		/// order set in CreatePanel, because the handlers address them by sub-index.
		/// </summary>
		private void AddColumnRow(TDExchangeItem Item)
		{
			// The item becomes the row's Tag, which is how the selection, edit and button handlers
			// get back to the TDExchangeItem.
			TDRowItem Row = new TDRowItem(Item);
			TDDraw.TDDrawImage Image;

			this.MyErrorList.Add(Item);

			Row.AddRowToggleSelectableEmpty();

			if(Item.IsFile)
			{
				// A file gets an icon looked up by its name, and a directory gets the fixed folder
				// symbol.
				Image = this.MyIconDictionary.GetImageFromFilePath(Item.Name);
			}
			else
			{
				Image = this.MyFolderSymbol;
			}

			Row.AddRowMultiSelectableImage(Image);

			Row.AddTextColor(Item.Name, this.MyErrorColor);

			// The action's enum value indexes the language table, so each action number is also
			// its text index, just as it is its animation frame.
			Row.AddTextColor(this.MyLanguageText[(int)Item.Action], this.MyErrorColor);

			// Editable cells take no error colour. Only the fixed cells are drawn in MyErrorColor.
			if(Item.EditSource)
			{
				Row.AddTextEditable(Item.Source);
			}
			else
			{
				Row.AddTextColor(Item.Source, this.MyErrorColor);
			}

			if(Item.Destination == null)
			{
				Row.AddEmpty();
			}
			else
			{
				// For a size change, Destination holds a long. "#,#" groups the digits, e.g.
				// 1234567 becomes "1,234,567 Bytes" under an English culture. Zero is handled
				// separately because "#,#" turns 0 into an empty string.
				if(Item.Action == IOSystemAction.SetPhysicalFileSize)
				{
					long FileSize = (long)Item.Destination;
					string Text = null;

					if(FileSize == 0)
					{
						Text = "0 Byte";
					}
					else
					{
						Text = FileSize.ToString("#,#") + " Bytes";
					}

					if(Item.EditDestination)
					{
						Row.AddTextEditable(Text);
					}
					else
					{
						Row.AddTextColor(Text, this.MyErrorColor);
					}
				}
				else
				{
					if(Item.EditDestination)
					{
						Row.AddTextEditable(Item.Destination.ToString());
					}
					else
					{
						Row.AddTextColor(Item.Destination.ToString(), this.MyErrorColor);
					}
				}
			}

			if(Item.Message == null)
			{
				Row.AddEmpty();
			}
			else
			{
				Row.AddTextColor(Item.Message, this.MyErrorColor);
			}

			this.MyColumn.AddRowItem(Row);
			this.MyColumn.UpdateList();

			// The column is visible only in the expanded view, so it is drawn only then.
			if(this.MyMainControl.Expanded)
			{
				this.MyColumn.DrawControl();
			}
		}

		/// <summary>
		/// Switches the display to a stopped state. With Pause set, it saves the current info text
		/// and frame for DisplayRun(true). Without Pause, it shows the end message and clears the
		/// size labels.
		/// </summary>
		private void DisplayStop(bool Pause)
		{
			if(Pause)
			{
				this.MyPauseText = this.MyTextInfo.Text;
				this.MyPauseImageIndex = this.MyAnimation.ImageIndex;
				// The message is the pause text, the current error count and the error suffix from
				// the language table.
				this.MyTextInfo.Text = this.MyLanguageText[TDDrawControlLanguage.ExchangeWindowTextInfoPause] + this.MyErrorList.Count + this.MyLanguageText[TDDrawControlLanguage.ExchangeWindowTextInfoError];
			}
			else
			{
				this.MyTextInfo.Text = this.MyLanguageText[TDDrawControlLanguage.ExchangeWindowTextInfoEnd] + this.MyErrorList.Count + this.MyLanguageText[TDDrawControlLanguage.ExchangeWindowTextInfoError];
				this.MyTextSize.Text = string.Empty;
				this.MyTextMaxSize.Text = string.Empty;

				if(this.MyItemList.Count == 0)
				{
					this.MyTextCount.Text = string.Empty;
				}
				else
				{
					// After a completed run, Thread_ResultEvent clears the list before calling
					// this, so the count label ends up blank in that case.
					this.MyTextCount.Text = (this.MyItemIndex + 1) + " / " + this.MyItemList.Count;
				}
			}

			if(this.MyErrorList.Count > 0)
			{
				this.MyColumn.Enabled = true;
				// Text columns 2 to 6 are sized once here instead of after every added row.
				this.MyColumn.ColumnAutoSize(2);
				this.MyColumn.ColumnAutoSize(3);
				this.MyColumn.ColumnAutoSize(4);
				this.MyColumn.ColumnAutoSize(5);
				this.MyColumn.ColumnAutoSize(6);
				this.MyColumn.UpdateList();

				// The checkboxes show the thread's current flags, and their Changed handlers write
				// any change back, so a repeat runs with the settings shown.
				this.MyCheckedDirectoryOverride.Checked = this.MyThread.CombineDirectory;
				this.MyCheckedDirectoryOverride.Enabled = true;
				this.MyCheckedFileOverride.Checked = this.MyThread.OverrideFile;
				this.MyCheckedFileOverride.Enabled = true;
				this.MyCheckedMaxFreeSize.Checked = this.MyThread.MaxFreeSize;
				this.MyCheckedMaxFreeSize.Enabled = true;

				this.MyAnimation.ImageIndex = SymbolErrorIndex;
			}
			else
			{
				this.MyAnimation.ImageIndex = SymbolOKIndex;
			}
		}

		/// <summary>
		/// Switches to the running display. MyItemIndex must point into MyItemList. Rows,
		/// selection, override flags and every button except Cancel are locked while the thread
		/// works.
		/// </summary>
		private void DisplayRun(bool Pause)
		{
			TDExchangeItem Item = this.MyItemList[this.MyItemIndex];

			if(Pause)
			{
				// Resuming from a pause restores what DisplayStop(true) saved, instead of reading
				// the item again.
				this.MyTextInfo.Text = this.MyPauseText;
				this.MyAnimation.ImageIndex = this.MyPauseImageIndex;
				this.MyPauseText = string.Empty;
				this.MyPauseImageIndex = 0;
			}
			else
			{
				this.MyTextInfo.Text = Item.Source;
				this.MyTextCount.Text = (this.MyItemIndex + 1) + " / " + this.MyItemList.Count;
				this.MyAnimation.ImageIndex = (int)Item.Action;
				this.MyTextMaxSize.Text = string.Empty;
				this.MyTextSize.Text = string.Empty;
			}

			this.MyColumn.Enabled = false;
			this.MyColumnSelect.Selected = false;
			this.MyColumn.ClearSelectList();
			this.MyCheckedFileOverride.Enabled = false;
			this.MyCheckedDirectoryOverride.Enabled = false;
			this.MyCheckedMaxFreeSize.Enabled = false;
			this.MyButtonRepeat.Enabled = false;
			this.MyButtonExtend.Enabled = false;
			this.MyButtonOK.Enabled = false;
			this.MyButtonCancel.Enabled = true;

			// Restarts the redraw throttle from now.
			this.MyTimeTicks = DateTime.Now.Ticks;
		}

		/// <summary>
		/// Accepts only paths whose first segment is two characters ending in ':' and that have at
		/// least one further segment. Each further segment must be non-empty, at most 247
		/// characters long, free of ':' and not "." or "..". For example, "C:\Data\New" passes.
		/// "C:\" fails on its empty second segment, "C:\a\..\b" fails on "..", and "\\srv\share"
		/// fails on its empty first segment.
		/// </summary>
		private bool IsDirectoryPath(string Name)
		{
			string[] NameArray = Name.Split(new char[] { '\\' });

			if(NameArray == null)
			{
				return false;
			}

			if(NameArray.Length < 2)
			{
				return false;
			}

			if(NameArray[0].Length != 2)
			{
				return false;
			}

			if(NameArray[0].EndsWith(":") == false)
			{
				return false;
			}

			for(int Index = 1; Index < NameArray.Length; Index++)
			{
				Name = NameArray[Index];

				if(Name.Length == 0)
				{
					return false;
				}

				if(Name.Length > 247)
				{
					return false;
				}

				if(Name.Contains(":") == true)
				{
					return false;
				}

				if(Name == "." || Name == "..")
				{
					return false;
				}
			}

			return true;
		}

		/// <summary>
		/// Applies exactly the same checks as IsDirectoryPath. Column_EditEvent picks one of the
		/// two by Item.IsFile.
		/// </summary>
		private bool IsFilePath(string Name)
		{
			string[] NameArray = Name.Split(new char[] { '\\' });

			if(NameArray == null)
			{
				return false;
			}

			if(NameArray.Length < 2)
			{
				return false;
			}

			if(NameArray[0].Length != 2)
			{
				return false;
			}

			if(NameArray[0].EndsWith(":") == false)
			{
				return false;
			}

			for(int Index = 1; Index < NameArray.Length; Index++)
			{
				Name = NameArray[Index];

				if(Name.Length == 0)
				{
					return false;
				}

				if(Name.Length > 247)
				{
					return false;
				}

				if(Name.Contains(":") == true)
				{
					return false;
				}

				if(Name == "." || Name == "..")
				{
					return false;
				}
			}

			return true;
		}

		/// <summary>
		/// Formats a byte count in steps of 1024 with one decimal place above bytes. For example,
		/// 1536 gives "1.5 KB" and 3,145,728 gives "3.0 MB". Sizes of 1 MiB or more always stay in
		/// MB, and separators follow the current culture.
		/// </summary>
		private string GetFileSize(long ByteSize)
		{
			if(ByteSize < 1024)
			{
				if(ByteSize == 0)
				{
					return "0 Byte";
				}

				return ByteSize + " Bytes";
			}

			if(ByteSize < 1024 * 1024)
			{
				return (ByteSize / 1024d).ToString("#,#.0") + " KB";
			}

			return (ByteSize / 1024d / 1024d).ToString("#,#.0") + " MB";
		}

		/// <summary>
		/// Sends the directory to the recycle bin. The owner handle is the window's own handle when
		/// it is visible, otherwise the parent's, otherwise a zero handle. A failed call, or a
		/// directory that still exists afterwards, sets Error to AlreadyExists with a message that
		/// says whether the directory is still there.
		/// </summary>
		private void RecycleDirectory(TDExchangeItem Item)
		{
			IntPtr Handle = new System.IntPtr();

			if(this.MyWindow.Visible == true)
			{
				Handle = this.MyWindow.Handle;
			}
			else
			{
				if(this.MyParent != null)
				{
					Handle = this.MyParent.Handle;
				}
			}

			if(IOFile.Recycle(true, Handle, Item.Source) == false)
			{
				Item.Error = IOSystemErrorType.AlreadyExists;

				if(IODirectory.Exists(Item.Source))
				{
					Item.Message = this.MyLanguageText[TDDrawControlLanguage.ExchangeWindowRecycleDirectoryError];

					return;
				}

				Item.Message = this.MyLanguageText[TDDrawControlLanguage.ExchangeWindowRecycleDirectoryNoExits];

				return;
			}

			if(IODirectory.Exists(Item.Source))
			{
				Item.Error = IOSystemErrorType.AlreadyExists;
				Item.Message = this.MyLanguageText[TDDrawControlLanguage.ExchangeWindowRecycleDirectoryError];
			}
		}

		/// <summary>
		/// Same procedure as RecycleDirectory, with the file existence check and the file messages.
		/// </summary>
		private void RecycleFile(TDExchangeItem Item)
		{
			IntPtr Handle = new System.IntPtr();

			if(this.MyWindow.Visible == true)
			{
				Handle = this.MyWindow.Handle;
			}
			else
			{
				if(this.MyParent != null)
				{
					Handle = this.MyParent.Handle;
				}
			}

			if(IOFile.Recycle(true, Handle, Item.Source) == false)
			{
				Item.Error = IOSystemErrorType.AlreadyExists;

				if(IOFile.Exists(Item.Source))
				{
					Item.Message = this.MyLanguageText[TDDrawControlLanguage.ExchangeWindowRecycleFileError];
					return;
				}

				Item.Message = this.MyLanguageText[TDDrawControlLanguage.ExchangeWindowRecycleFileNoExits];
				return;
			}

			if(IOFile.Exists(Item.Source))
			{
				Item.Error = IOSystemErrorType.AlreadyExists;
				Item.Message = this.MyLanguageText[TDDrawControlLanguage.ExchangeWindowRecycleFileError];
			}
		}

		/// <summary>
		/// Ends the current run and returns the window to its initial state for reuse. The thread
		/// is closed and its handlers removed first, so its later events no longer reach this
		/// window.
		/// </summary>
		public void Release(bool Cancel)
		{
			if(this.MyThread != null)
			{
				this.MyThread.Close();			
				this.MyThread.ResultEvent -= new TDThread.ResultHandle(this.Thread_ResultEvent);
				this.MyThread.UpdateEvent -= new TDThread.ResultHandle(this.Thread_UpdateEvent);
				this.MyThread = null;
			}

			this.MyShowTimer.Enabled = false;

			if(this.MyParentEvent != null)
			{
				// The parent gets the same list object that is cleared a few lines below, so it
				// must read the entries during this callback.
				this.MyParentEvent.FileExchangeResult(Cancel, this.MyErrorList);
			}

			this.MyParent = null;
			this.MyParentEvent = null;
			this.MyWindow.Owner = null;
			this.MyItemList = null;
			this.MyItemIndex = 0;
			this.MyErrorList.Clear();
			this.MyColumn.ClearRowList();
			this.MyColumn.UpdateList();
			this.MyColumn.Enabled = false;
			this.MyButtonOK.Enabled = false;
			this.MyButtonCancel.Enabled = true;
			this.MyButtonRepeat.Enabled = false;
			this.MyButtonExtend.Enabled = false;
			this.MyCheckedDirectoryOverride.Enabled = false;
			this.MyCheckedDirectoryOverride.Checked = false;
			this.MyCheckedFileOverride.Enabled = false;
			this.MyCheckedFileOverride.Checked = false;
			this.MyCheckedMaxFreeSize.Enabled = false;
			this.MyCheckedMaxFreeSize.Checked = false;

			this.MyCancel = true;
		}

		/// <summary>
		/// Handles each finished item and drives the run forward. It records a failure, notifies
		/// the parent, advances MyItemIndex, and then either starts the next item or ends the run.
		/// </summary>
		private void Thread_ResultEvent(TDThread Thread, object Object)
		{
			TDExchangeItem Item = (TDExchangeItem)Object;

			// Recycle-bin actions are carried out here by RecycleFile or RecycleDirectory, which
			// set Error on failure before the common error handling below.
			if(Item.Action == IOSystemAction.DestinationRecycleBin)
			{
				this.MyTextInfo.Text = Item.Source;
				this.MyTextCount.Text = (this.MyItemIndex + 1) + " / " + this.MyItemList.Count;
				this.MyTextSize.Text = string.Empty;
				this.MyTextMaxSize.Text = string.Empty;
				this.MyAnimation.ImageIndex = (int)Item.Action;

				if(Item.IsFile == true)
				{
					this.RecycleFile(Item);
				}
				else
				{
					this.RecycleDirectory(Item);
				}

				// Release sets MyItemList to null. If that has happened by this point, the run is
				// over and the code below must not touch the list.
				if(this.MyItemList == null)
				{
					return;
				}
			}

			if(Item.Error != IOSystemErrorType.None)
			{
				// The first failure makes a hidden window visible, so the user can deal with the
				// error rows.
				if(this.MyWindow.Visible == false)
				{
					this.ShowWindow();
				}

				this.AddColumnRow(Item);
			}

			if(this.MyParentEvent != null)
			{
				this.MyParentEvent.FileExchangeUpdate(Item);
			}

			this.MyItemIndex++;

			// The last item has finished. A visible window stays open in a finished state until OK
			// or Cancel, while a hidden run releases itself as not cancelled.
			if(this.MyItemList.Count == this.MyItemIndex)
			{
				if(this.MyWindow.Visible == true)
				{
					// Clearing the list and resetting the index lets a later Repeat run only the
					// repeated items, starting at index 0.
					this.MyItemList.Clear();
					this.MyItemIndex = 0;
					this.MyButtonOK.Enabled = true;
					this.MyButtonCancel.Enabled = false;
					this.MyMainControl.Run = false;
					this.MyMainControl.RunEnabled = false;
					// With Pause false, ButtonRepeat_Click restarts the thread directly instead of
					// only queuing the items.
					this.MyThread.Pause = false;
					this.DisplayStop(false);
					this.MyWindow.Device.UpdateMouseMove();
					this.MyMainControl.DrawControl();
				}
				else
				{
					this.Release(false);
				}

				return;
			}

			Item = this.MyItemList[this.MyItemIndex];
			this.MyThread.Run(Item);

			// A hidden run skips label updates, and ShowTimer_Tick fills the labels when it shows
			// the window.
			if(this.MyWindow.Visible == false)
			{
				return;
			}

			this.MyTextInfo.Text = Item.Source;
			this.MyTextCount.Text = (this.MyItemIndex + 1) + " / " + this.MyItemList.Count;
			this.MyTextSize.Text = string.Empty;
			this.MyTextMaxSize.Text = string.Empty;
			this.MyAnimation.ImageIndex = (int)Item.Action;

			long Ticks = DateTime.Now.Ticks;

			// The labels are updated on every item, but the panel is redrawn only when 0.2 s have
			// passed since the last redraw.
			if(Ticks > this.MyTimeTicks + this.MyTimeDisplay)
			{
				this.MyTimeTicks = Ticks;
				this.MyPanel.DrawControl();
			}
		}

		/// <summary>
		/// Applies a progress message from the thread to the labels. Types whose Display flag is
		/// set redraw the visible panel at once and return. The others fall through to the
		/// throttled redraw at the end.
		/// </summary>
		private void Thread_UpdateEvent(TDThread Thread, object Object)
		{
			TDExchangeUpdate Update = (TDExchangeUpdate)Object;

			switch(Update.Type)
			{
				case TDExchangeUpdateType.Pause:
				{
					TDExchangeUpdatePause Pause = (TDExchangeUpdatePause)Update;

					// A pause notice is ignored when it no longer matches the requested state,
					// e.g. a pause-begin that arrives after the user has already resumed.
					if(this.MyThread.Pause != Pause.Begin)
					{
						return;
					}

					if(Pause.Begin == true)
					{
						this.DisplayStop(true);
					}
					else
					{
						this.DisplayRun(true);
					}

					this.MyMainControl.DrawControl();

					return;
				}
				case TDExchangeUpdateType.Item:
				{
					TDExchangeUpdateItem Item = (TDExchangeUpdateItem)Update;

					// Items found during the run without an error are appended, so the total count
					// grows. Items found with an error go straight to the error column and are not
					// queued.
					if(Item.Item.Error == IOSystemErrorType.None)
					{
						this.MyItemList.Add(Item.Item);
						this.MyTextCount.Text = (this.MyItemIndex + 1) + " / " + this.MyItemList.Count;
						break;
					}

					if(this.MyWindow.Visible == false)
					{
						this.ShowWindow();
					}

					this.AddColumnRow(Item.Item);

					break;
				}
				case TDExchangeUpdateType.Size:
				{
					TDExchangeUpdateSize Size = (TDExchangeUpdateSize)Update;

					this.MyTextSize.Text = GetFileSize(Size.Size);

					break;
				}
				case TDExchangeUpdateType.MaxSize:
				{
					TDExchangeUpdateSize MaxSize = (TDExchangeUpdateSize)Update;

					this.MyTextMaxSize.Text = GetFileSize(MaxSize.Size);
					// The max size is kept so ShowTimer_Tick can show it when the window appears
					// later.
					this.MyValueMaxSize = MaxSize.Size;

					break;
				}
				case TDExchangeUpdateType.TextSize:
				{
					TDExchangeUpdateTextSize TextSize = (TDExchangeUpdateTextSize)Update;

					this.MyTextSize.Text = TextSize.Text;

					if(TextSize.Display == true)
					{
						if(this.MyWindow.Visible == false)
						{
							return;
						}

						this.MyPanel.DrawControl();

						return;
					}

					break;
				}
				case TDExchangeUpdateType.TextMaxSize:
				{
					TDExchangeUpdateTextMaxSize TextMaxSize = (TDExchangeUpdateTextMaxSize)Update;

					this.MyTextMaxSize.Text = TextMaxSize.Text;

					if(TextMaxSize.Display == true)
					{
						if(this.MyWindow.Visible == false)
						{
							return;
						}

						this.MyPanel.DrawControl();

						return;
					}

					break;
				}
				case TDExchangeUpdateType.Info:
				{
					TDExchangeUpdateInfo Info = (TDExchangeUpdateInfo)Update;

					this.MyAnimation.ImageIndex = (int)Info.Action;
					this.MyTextInfo.Text = Info.Info;

					if(Info.Display == true)
					{
						if(this.MyWindow.Visible == false)
						{
							return;
						}

						this.MyPanel.DrawControl();

						return;
					}

					break;
				}
				case TDExchangeUpdateType.InfoSize:
				{
					TDExchangeUpdateInfoSize InfoSize = (TDExchangeUpdateInfoSize)Update;

					this.MyAnimation.ImageIndex = (int)InfoSize.Action;
					this.MyTextInfo.Text = InfoSize.Info;
					this.MyTextSize.Text = GetFileSize(InfoSize.Size);

					if(InfoSize.Display == true)
					{
						if(this.MyWindow.Visible == false)
						{
							return;
						}

						this.MyPanel.DrawControl();

						return;
					}

					break;
				}
				case TDExchangeUpdateType.InfoMaxSize:
				{
					TDExchangeUpdateInfoMaxSize InfoMaxSize = (TDExchangeUpdateInfoMaxSize)Update;

					this.MyAnimation.ImageIndex = (int)InfoMaxSize.Action;
					this.MyTextInfo.Text = InfoMaxSize.Info;
					this.MyTextMaxSize.Text = GetFileSize(InfoMaxSize.Size);
					this.MyValueMaxSize = InfoMaxSize.Size;

					if(InfoMaxSize.Display == true)
					{
						if(this.MyWindow.Visible == false)
						{
							return;
						}

						this.MyPanel.DrawControl();

						return;
					}

					break;
				}
				case TDExchangeUpdateType.InfoTextMaxSize:
				{
					TDExchangeUpdateInfoTextMaxSize InfoTextMaxSize = (TDExchangeUpdateInfoTextMaxSize)Update;

					this.MyAnimation.ImageIndex = (int)InfoTextMaxSize.Action;
					this.MyTextInfo.Text = InfoTextMaxSize.Info;
					this.MyTextSize.Text = InfoTextMaxSize.Size;
					this.MyTextMaxSize.Text = InfoTextMaxSize.MaxSize;

					if(InfoTextMaxSize.Display == true)
					{
						if(this.MyWindow.Visible == false)
						{
							return;
						}

						this.MyPanel.DrawControl();

						return;
					}

					break;
				}
			}

			// The update types that did not return share this throttled redraw, which is skipped
			// while the window is hidden.
			if(this.MyWindow.Visible == false)
			{
				return;
			}

			long Ticks = DateTime.Now.Ticks;

			if(Ticks > this.MyTimeTicks + this.MyTimeDisplay)
			{
				this.MyTimeTicks = Ticks;
				this.MyPanel.DrawControl();
			}
		}

		/// <summary>
		/// Acts only on button release (Down false).
		/// </summary>
		private void MainControl_ClickEvent(bool Down, TDWindowFieldType FieldType)
		{
			if(Down == true)
			{
				return;
			}

			switch(FieldType)
			{
				case TDWindowFieldType.ButtonClose:
				{
					// After a finished run the close button closes the window, which releases the
					// run. Otherwise it only hides the window. The run continues, and
					// Thread_ResultEvent releases it when the last item finishes while hidden.
					if(this.MyButtonOK.Enabled == true)
					{
						this.MyWindow.Hide();
						this.MyWindow.Close();

						return;
					}

					this.MyWindow.Hide();

					return;
				}
				case TDWindowFieldType.ButtonRun:
				{
					// The Run toggle is true while running, so the thread's pause flag is its
					// negation.
					this.MyThread.Pause = !this.MyMainControl.Run;

					break;
				}
			}
		}

		/// <summary>
		/// Every close of the window ends up in Release, and the cancel flag comes from the button
		/// that closed it, or true otherwise.
		/// </summary>
		private void MainControl_CloseEvent()
		{
			this.Release(this.MyCancel);
		}

		/// <summary>
		/// Fires after the positive ShowTime of Install. If an error has already shown the window,
		/// it does nothing. Otherwise it fills the labels that a hidden run left untouched and
		/// shows the window.
		/// </summary>
		private void ShowTimer_Tick(object sender, EventArgs e)
		{
			if(this.MyWindow.Visible == true)
			{
				return;
			}

			TDExchangeItem Item = this.MyItemList[this.MyItemIndex];

			this.MyTextInfo.Text = Item.Source;
			this.MyTextCount.Text = (this.MyItemIndex + 1) + " / " + this.MyItemList.Count;
			this.MyTextSize.Text = string.Empty;

			if(this.MyValueMaxSize == 0)
			{
				this.MyTextMaxSize.Text = string.Empty;
			}
			else
			{
				this.MyTextMaxSize.Text = this.GetFileSize(this.MyValueMaxSize);
			}

			this.MyAnimation.ImageIndex = (int)Item.Action;
			this.MyPanel.DrawControl();
			this.ShowWindow();
		}

		/// <summary>
		/// A click on a column header selects or unselects all rows according to that header's
		/// Selected state. Afterwards it applies the same button rule as the other two selection
		/// handlers.
		/// </summary>
		private void Column_ColumnClickEvent(TDColumnControl Control, bool Down, MouseButtons Button, int ColumnIndex, TDColumnItem Item)
		{
			if(Down == true)
			{
				return;
			}

			if(Item.Selected == true)
			{
				this.MyColumn.SelectAll();
			}
			else
			{
				this.MyColumn.UnSelectAll();
			}

			if(this.MyColumn.RowSelectList.Count == 0)
			{
				this.MyButtonRepeat.Enabled = false;
				this.MyButtonExtend.Enabled = false;
			}
			else
			{
				this.MyButtonRepeat.Enabled = true;

				foreach(TDRowItem Row in this.MyColumn.RowSelectList)
				{
					// Extend is enabled only if some selected row has an editable destination and
					// is not a size or time change. ButtonExtend_Click changes exactly these rows.
					if(((TDExchangeItem)Row.Tag).EditDestination == true && ((TDExchangeItem)Row.Tag).Action != IOSystemAction.SetPhysicalFileTime && ((TDExchangeItem)Row.Tag).Action != IOSystemAction.SetPhysicalFileSize)
					{
						this.MyButtonExtend.Enabled = true;
						break;
					}
				}
			}

			this.MyButtonExtend.DrawControl();
			this.MyButtonRepeat.DrawControl();
		}

		/// <summary>
		/// Sets the button state after one row's toggle. Repeat needs any selection, while Extend
		/// follows the same rule as in Column_ColumnClickEvent.
		/// </summary>
		private void Column_ToggleSelectEvent(TDColumnControl Control, bool Down, MouseButtons Button, int RowIndex, TDRowItem RowItem, int SubIndex, TDRowSubItem SubItem)
		{
			if(Down == true)
			{
				return;
			}

			if(this.MyColumn.RowSelectList.Count == 0)
			{
				this.MyButtonRepeat.Enabled = false;
				this.MyButtonExtend.Enabled = false;
			}
			else
			{
				this.MyButtonRepeat.Enabled = true;

				foreach(TDRowItem Row in this.MyColumn.RowSelectList)
				{
					if(((TDExchangeItem)Row.Tag).EditDestination == true && ((TDExchangeItem)Row.Tag).Action != IOSystemAction.SetPhysicalFileTime && ((TDExchangeItem)Row.Tag).Action != IOSystemAction.SetPhysicalFileSize)
					{
						this.MyButtonExtend.Enabled = true;
						break;
					}
				}
			}

			this.MyButtonExtend.DrawControl();
			this.MyButtonRepeat.DrawControl();
		}

		/// <summary>
		/// Sets the button state after a multi-row selection, using the same rule as the two
		/// handlers above.
		/// </summary>
		private void Column_MultiSelectEvent(TDColumnControl Control, bool Down, MouseButtons Button, int Count)
		{
			if(Down == true)
			{
				return;
			}

			if(this.MyColumn.RowSelectList.Count == 0)
			{
				this.MyButtonRepeat.Enabled = false;
				this.MyButtonExtend.Enabled = false;
			}
			else
			{
				this.MyButtonRepeat.Enabled = true;

				foreach(TDRowItem Row in this.MyColumn.RowSelectList)
				{
					if(((TDExchangeItem)Row.Tag).EditDestination == true && ((TDExchangeItem)Row.Tag).Action != IOSystemAction.SetPhysicalFileTime && ((TDExchangeItem)Row.Tag).Action != IOSystemAction.SetPhysicalFileSize)
					{
						this.MyButtonExtend.Enabled = true;
						break;
					}
				}
			}

			this.MyButtonExtend.DrawControl();
			this.MyButtonRepeat.DrawControl();
		}
		
		/// <summary>
		/// Sets up the editor for a cell. A size is edited as an Int64 from 0 to 1,000,000,000, and
		/// a time from 1601-01-01 02:00 up to DateTime.MaxValue. Every other cell is edited as text
		/// of up to 32000 characters with the given character string. For size and time rows,
		/// Destination must hold a long or a DateTime.
		/// </summary>
		private void Column_EditBeginEvent(TDColumnControl Control, TDValueArgs Args, int RowIndex, TDRowItem RowItem, int SubIndex, TDRowSubItem SubItem)
		{
			TDExchangeItem Item = (TDExchangeItem)RowItem.Tag;

			switch(Item.Action)
			{
				case IOSystemAction.SetPhysicalFileSize:
				{
					Args.SetInt64((long)Item.Destination, 0, 1000000000);
					break;
				}
				case IOSystemAction.SetPhysicalFileTime:
				{
					Args.SetDateTime((DateTime)Item.Destination, new DateTime(1601, 1, 1, 2, 0, 0), DateTime.MaxValue);
					break;
				}
				default:
				{
					Args.SetText(false, SubItem.Text, 32000, @"/*?""<>|");
					break;
				}
			}
		}

		/// <summary>
		/// Checks an edited value before it is committed and sets Error to reject it. Size and time
		/// values need no check here, because the editor already limits their range.
		/// </summary>
		private void Column_EditEvent(TDColumnControl Control, object Value, ref bool Error, int RowIndex, TDRowItem RowItem, int SubIndex, TDRowSubItem SubItem)
		{
			TDExchangeItem Item = (TDExchangeItem)RowItem.Tag;
			ITDExchangeSystem ExchangeSystem;
			string Result;

			switch(Item.Action)
			{
				case IOSystemAction.SetPhysicalFileSize:
				case IOSystemAction.SetPhysicalFileTime:
				{
					break;
				}
				case IOSystemAction.SetSystemDirectoryName:
				{
					ExchangeSystem = (ITDExchangeSystem)Item.Tag;
					Result = (string)Value;

					// A system directory name may not start or end with a backslash, and after
					// that the item's ITDExchangeSystem must accept it.
					if(Result.StartsWith(@"\") || Result.EndsWith(@"\"))
					{
						Error = true;

						break;
					}

					if(ExchangeSystem.CanChanged(Result) == false)
					{
						Error = true;
					}

					break;
				}
				default:
				{
					if(Item.IsFile == true)
					{
						Error = this.IsFilePath((string)Value) == false;
					}
					else
					{
						Error = this.IsDirectoryPath((string)Value) == false;
					}

					if(Error == true)
					{
						break;
					}

					// The source column (4) needs only the syntax check. The rules below compare
					// the source with a new destination.
					if(SubIndex == 4)
					{
						break;
					}

					string Destination = (string)Value;

					switch(Item.Action)
					{
						// A copy is rejected when its destination equals the source, lies on
						// another root (e.g. "C:\" and "D:\"), or has a missing parent folder. A
						// directory is also rejected when IsSameOrUnder(Destination, Source) is
						// true.
						case IOSystemAction.DestinationCopy:
						{
							if(Item.Source == Destination)
							{
								Error = true;
								break;
							}

							if(Path.GetPathRoot(Item.Source) != Path.GetPathRoot(Destination))
							{
								Error = true;
								break;
							}

							if(Item.IsFile == true)
							{
								if(IODirectory.Exists(Path.GetDirectoryName(Destination)) == false)
								{
									Error = true;
								}

								break;
							}

							if(TDExchangeThread.IsSameOrUnder(Destination, Item.Source))
							{
								Error = true;
								break;
							}

							if(IODirectory.Exists(Path.GetDirectoryName(Destination)) == false)
							{
								Error = true;
							}

							break;
						}
						case IOSystemAction.DestinationMove:
						{
							if(Item.Source == Destination)
							{
								Error = true;
								break;
							}

							// Unlike a copy, a move to another root is allowed, as long as the
							// destination's parent folder exists.
							if(Path.GetPathRoot(Item.Source) != Path.GetPathRoot(Destination))
							{
								if(IODirectory.Exists(Path.GetDirectoryName(Destination)) == false)
								{
									Error = true;
								}

								break;
							}

							if(Item.IsFile == true)
							{
								if(IODirectory.Exists(Path.GetDirectoryName(Destination)) == false)
								{
									Error = true;
								}

								break;
							}

							if(TDExchangeThread.IsSameOrUnder(Destination, Item.Source))
							{
								Error = true;
								break;
							}

							if(IODirectory.Exists(Path.GetDirectoryName(Destination)) == false)
							{
								Error = true;
							}

							break;
						}
						// A rename must keep both the root and the parent folder, so only the last
						// name part may change. For example, "C:\A\x.txt" to "C:\A\y.txt" is
						// accepted, while "C:\B\y.txt" is rejected.
						case IOSystemAction.SetPhysicalFileName:
						{
							if(Path.GetPathRoot(Item.Source) != Path.GetPathRoot(Destination))
							{
								Error = true;
								break;
							}

							if(Path.GetDirectoryName(Item.Source) != Path.GetDirectoryName(Destination))
							{
								Error = true;
								break;
							}

							if(IODirectory.Exists(Path.GetDirectoryName(Destination)) == false)
							{
								Error = true;
							}

							break;
						}
					}

					break;
				}
			}
		}

		/// <summary>
		/// Commits an accepted edit to the row's item and refreshes its cell and column width.
		/// </summary>
		private void Column_EditEndEvent(TDColumnControl Control, object Value, int RowIndex, TDRowItem RowItem, int SubIndex, TDRowSubItem SubItem)
		{
			TDExchangeItem Item = (TDExchangeItem)RowItem.Tag;

			// A source edit also takes the new file name part into Item.Name and refreshes the
			// name column.
			if(SubIndex == 4)
			{
				Item.Source = (string)Value;
				Item.Name = Path.GetFileName(Item.Source);
				this.MyColumn.UpdateSubItemText(RowItem, 2, Item.Name);
				this.MyColumn.ColumnAutoSize(2);
			}
			else
			{
				switch(Item.Action)
				{
					case IOSystemAction.SetPhysicalFileSize:
					{
						// Destination stores the raw long, while the cell shows it formatted like
						// AddColumnRow does, e.g. "1,234,567 Bytes".
						Item.Destination = Value;

						long FileSize = (long)Value;

						if(FileSize == 0)
						{
							Value = "0 Byte";
						}
						else
						{
							Value = FileSize.ToString("#,#") + " Bytes";
						}

						break;
					}
					default:
					{
						Item.Destination = Value;
						break;
					}
				}
			}

			this.MyColumn.UpdateSubItemText(SubItem, Value.ToString());
			this.MyColumn.ColumnAutoSize(SubIndex);
			this.MyColumn.UpdateList();
		}

		/// <summary>
		/// Sets MyCancel, which MainControl_CloseEvent passes to Release, before closing.
		/// </summary>
		private void ButtonOK_Click()
		{
			this.MyCancel = false;
			this.MyWindow.Hide();
			this.MyWindow.Close();
		}
		
		private void ButtonCancel_Click()
		{
			this.MyCancel = true;
			this.MyWindow.Hide();
			this.MyWindow.Close();
		}

		/// <summary>
		/// Moves the selected failed items back to the end of MyItemList and removes their rows.
		/// While paused, the items wait for the resume. Otherwise the thread restarts at
		/// MyItemIndex, which after a completed run is 0 in a list holding only these items.
		/// </summary>
		private void ButtonRepeat_Click()
		{
			TDExchangeItem Item;

			foreach(TDRowItem Row in this.MyColumn.RowSelectList)
			{
				Item = (TDExchangeItem)Row.Tag;

				this.MyErrorList.Remove(Item);
				this.MyItemList.Add(Item);
			}

			this.MyColumn.RemoveSelectRowItem();
			this.MyColumnSelect.Selected = false;
			this.MyColumn.UpdateAutoSize();
			this.MyColumn.UpdateList();

			if(this.MyThread.Pause == true)
			{
				this.MyTextCount.Text = (this.MyItemIndex + 1) + " / " + this.MyItemList.Count;
				this.MyButtonRepeat.Enabled = false;
				this.MyButtonExtend.Enabled = false;
			}
			else
			{
				this.MyThread.Run(this.MyItemList[this.MyItemIndex]);
				this.MyMainControl.Run = true;
				this.MyMainControl.RunEnabled = true;
				this.DisplayRun(false);
			}

			this.MyMainControl.DrawControl();
		}

		/// <summary>
		/// Gives each selected editable destination a new name that keeps its folder and adds
		/// Suffix before the extension. If that name is taken, " (n)" is added as well.
		/// Availability is checked by the ITDExchangeSystem for system directory names and by the
		/// file system otherwise.
		/// </summary>
		private void ButtonExtend_Click()
		{
			string Suffix = (string)this.MyValueExtend.Value;
			TDExchangeItem Item;

			foreach(TDRowItem Row in this.MyColumn.RowSelectList)
			{
				Item = (TDExchangeItem)Row.Tag;

				if(Item.EditDestination == false)
				{
					continue;
				}

				switch(Item.Action)
				{
					case IOSystemAction.SetPhysicalFileTime:
					case IOSystemAction.SetPhysicalFileSize:
					{
						continue;
					}
					case IOSystemAction.SetSystemDirectoryName:
					{
						// The folder comes from the current destination with trailing backslashes
						// trimmed, so joining with the separator does not double it. The name
						// comes from Item.Name.
						string Directory = Path.GetDirectoryName((string)Item.Destination).TrimEnd(new char[] { '\\' });
						string Result = string.Empty;
						ITDExchangeSystem ExchangeSystem = (ITDExchangeSystem)Item.Tag;

						if(Item.IsFile == true)
						{
							string Name = Path.GetFileNameWithoutExtension(Item.Name);
							string Extension = Path.GetExtension(Item.Name);
							int Counter = 1;

							Result = Directory + Path.DirectorySeparatorChar + Name + Suffix + Extension;

							// A result over 247 characters loses its leading characters, so only
							// the last 247 are kept.
							if(Result.Length > 247)
							{
								Result = Result.Remove(0, Result.Length - 247);
							}

							while(ExchangeSystem.CanChanged(Result) == false)
							{
								Result = Directory + Path.DirectorySeparatorChar + Name + Suffix + " (" + Counter + ")" + Extension;

								if(Result.Length > 247)
								{
									Result = Result.Remove(0, Result.Length - 247);
								}

								Counter++;

								// The counter is raised after each candidate is built, so "(1)" to
								// "(998)" are tested. Once it reaches 1000, the old destination is
								// kept.
								if(Counter == 1000)
								{
									Result = (string)Item.Destination;
									break;
								}
							}
						}
						else
						{
							string Name = Item.Name;
							int Counter = 1;

							Result = Directory + Path.DirectorySeparatorChar + Name + Suffix;

							if(Result.Length > 247)
							{
								Result = Result.Remove(0, Result.Length - 247);
							}

							while(ExchangeSystem.CanChanged(Result) == false)
							{
								Result = Directory + Path.DirectorySeparatorChar + Name + Suffix + " (" + Counter + ")";

								if(Result.Length > 247)
								{
									Result = Result.Remove(0, Result.Length - 247);
								}

								Counter++;

								if(Counter == 1000)
								{
									Result = (string)Item.Destination;
									break;
								}
							}
						}

						Item.Destination = Result;
						this.MyColumn.UpdateSubItemText(Row, 5, Result);

						break;
					}
					default:
					{
						string Directory = Path.GetDirectoryName((string)Item.Destination).TrimEnd(new char[] { '\\' });
						string Result = string.Empty;

						if(Item.IsFile == true)
						{
							string Name = Path.GetFileNameWithoutExtension(Item.Name);
							string Extension = Path.GetExtension(Item.Name);
							int Counter = 1;

							// For example, with Destination "D:\B\photo.jpg" and Suffix "_old",
							// the first candidate is "D:\B\photo_old.jpg", then "D:\B\photo_old
							// (1).jpg" if that file exists. With an empty suffix, the first taken
							// candidate is the old name itself, so the result becomes "D:\B\photo
							// (1).jpg".
							Result = Directory + Path.DirectorySeparatorChar + Name + Suffix + Extension;

							if(Result.Length > 247)
							{
								Result = Result.Remove(0, Result.Length - 247);
							}

							while(IOFile.Exists(Result) == true)
							{
								Result = Directory + Path.DirectorySeparatorChar + Name + Suffix + " (" + Counter + ")" + Extension;

								if(Result.Length > 247)
								{
									Result = Result.Remove(0, Result.Length - 247);
								}

								Counter++;

								if(Counter == 1000)
								{
									Result = (string)Item.Destination;
									break;
								}
							}
						}
						else
						{
							string Name = Item.Name;
							int Counter = 1;

							Result = Directory + Path.DirectorySeparatorChar + Name + Suffix;

							if(Result.Length > 247)
							{
								Result = Result.Remove(0, Result.Length - 247);
							}

							// Directories are tested against existing directories and get no
							// extension.
							while(IODirectory.Exists(Result) == true)
							{
								Result = Directory + Path.DirectorySeparatorChar + Name + Suffix + " (" + Counter + ")";

								if(Result.Length > 247)
								{
									Result = Result.Remove(0, Result.Length - 247);
								}

								Counter++;

								if(Counter == 1000)
								{
									Result = (string)Item.Destination;
									break;
								}
							}
						}

						Item.Destination = Result;
						this.MyColumn.UpdateSubItemText(Row, 5, Result);

						break;
					}
				}
			}

			// Only the destination column changes here, so only that column is resized.
			this.MyColumn.ColumnAutoSize(5);
			this.MyColumn.UpdateList();
			this.MyColumn.DrawControl();
		}

		/// <summary>
		/// The checkbox writes straight to the thread flag, which the next processed or repeated
		/// item uses.
		/// </summary>
		private void CheckedDirectoryOverride_Changed(bool Checked)
		{
			this.MyThread.CombineDirectory = Checked;
		}

		private void CheckedFileOverride_Changed(bool Checked)
		{
			this.MyThread.OverrideFile = Checked;
		}

		private void CheckedMaxFreeSize_Changed(bool Checked)
		{
			this.MyThread.MaxFreeSize = Checked;
		}

		/// <summary>
		/// Starts a run on this instance. It returns false for a null or empty list, and an earlier
		/// run that is visible or still open is released as cancelled. ShowTime below 0 keeps the
		/// window hidden unless an item fails. Above 0, the window is shown after that many
		/// milliseconds. 0 shows it at once.
		/// </summary>
		public bool Install(int ShowTime, IWin32Window Parent, ITDExchange ParentEvent, List<TDExchangeItem> ItemList)
		{
			if(ItemList == null || ItemList.Count == 0)
			{
				return false;
			}

			// A run that has not been released is ended as cancelled and its window hidden before
			// the new run takes over the shared instance.
			if(this.MyWindow.Visible == true || this.MyThread != null)
			{
				this.Release(true);
				this.MyWindow.Visible = false;
			}

			this.MyParent = Parent;
			this.MyParentEvent = ParentEvent;
			this.MyMainControl.Run = true;
			this.MyMainControl.RunEnabled = true;
			this.MyItemList = ItemList;
			this.MyItemIndex = 0;
			this.MyValueMaxSize = 0;
			this.MyValueExtend.Value = string.Empty;
			// Each run gets a new thread on the shared buffers. Its handlers are attached before
			// the first item starts.
			this.MyThread = new TDExchangeThread(this.MyFile);
			this.MyThread.ResultEvent += new TDThread.ResultHandle(this.Thread_ResultEvent);
			this.MyThread.UpdateEvent += new TDThread.ResultHandle(this.Thread_UpdateEvent);
			this.MyThread.Run(this.MyItemList[0]);

			// With a negative ShowTime, only a failing item shows the window, through ShowWindow
			// in the thread handlers.
			if(ShowTime < 0)
			{
				return true;
			}

			if(ShowTime > 0)
			{
				this.MyShowTimer.Interval = ShowTime;
				this.MyShowTimer.Enabled = true;

				return true;
			}

			// With ShowTime 0, the labels are filled from the first item and the window is shown
			// immediately.
			this.DisplayRun(false);
			this.MyPanel.DrawControl();
			this.ShowWindow();

			return true;
		}

		/// <summary>
		/// Creates the shared window on first use with KeepAlive set, and reuses it for every later
		/// run. Without a parent callback, Release reports the results to no one.
		/// </summary>
		public static bool Run(int ShowTime, List<TDExchangeItem> ItemList)
		{
			if(MyExchangeWindow == null)
			{
				MyExchangeWindow = new TDExchangeWindow();
				MyExchangeWindow.MyWindow.KeepAlive = true;
			}

			return MyExchangeWindow.Install(ShowTime, null, null, ItemList);
		}

		/// <summary>
		/// Same as the overload above, but the window is owned by Parent and ParentEvent receives
		/// the per-item and final results.
		/// </summary>
		public static bool Run(int ShowTime, IWin32Window Parent, ITDExchange ParentEvent, List<TDExchangeItem> ItemList)
		{
			if(MyExchangeWindow == null)
			{
				MyExchangeWindow = new TDExchangeWindow();
				MyExchangeWindow.MyWindow.KeepAlive = true;
			}

			return MyExchangeWindow.Install(ShowTime, Parent, ParentEvent, ItemList);
		}
	}
}
