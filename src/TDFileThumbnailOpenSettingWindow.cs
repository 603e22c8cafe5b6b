/*
 * Edits one open-with entry and hands it back through a reused modal dialog; an entry is a
 * description, an executable path and a command template. ShowDialog creates one cached instance
 * on first use. It calls Install every time to load the caller's values into the three value
 * controls and into the MyDescription, MyExecute and MyCommand fields. Lost-focus handlers and the
 * browse button copy user edits into those fields, and each edit re-runs EnableButtonApply. Apply
 * or Cancel sets the dialog result, and only on OK are the fields written back to the caller's ref
 * arguments.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using IOSystem;
using TDDraw;
using TDMedia;

namespace TDDrawUser
{
	public class TDFileThumbnailOpenSettingWindow
	{
		#region データ

		/// <summary>
		/// The one shared instance. ShowDialog creates it lazily and marks it KeepAlive, so later
		/// calls reuse the same controls instead of rebuilding them.
		/// </summary>
		private static TDFileThumbnailOpenSettingWindow MySettingWindow = null;
		private TDWindowUser MyWindow = null;
		private TDMainDialogControl MyMainControl = null;

		private TDPanelControl MyPanel = null;
		private TDMessageLineControl MyMessageHelp = null;
		private TDValueControl MyValueDescription = null;
		private TDValueControl MyValueExecute = null;
		private TDValueControl MyValueCommand = null;
		private TDButtonControl MyButtonExecute = null;
		private TDButtonControl MyButtonApply = null;
		private TDButtonControl MyButtonCancel = null;

		private Size MyWindowSize;
		/// <summary>
		/// Computed in InstallPanelControl from the help list and the layout heights, then grown by
		/// the frame border in InstallMainControl. MyWindowSize is copied from it, so the window
		/// opens at this size.
		/// </summary>
		private Size MyWindowMinimumSize;

		private string[] MyLanguage = null;

		/// <summary>
		/// Working copies of the three values and the ones ShowDialog returns on OK. Any path that
		/// changes a control must also update the matching field, or the edit is lost.
		/// </summary>
		private string MyDescription = null;
		private string MyExecute = null;
		private string MyCommand = null;

		#endregion

		#region プロパティ

		public TDWindowUser WindowUser
		{
			get
			{
				return MyWindow;
			}
		}

		#endregion

		#region コンストラクタ

		public TDFileThumbnailOpenSettingWindow()
		{
			MyLanguage = TDFileThumbnailLanguage.FileOpenSettingWindowText;

			// The panel must be built first. It assigns MyWindowMinimumSize, which
			// InstallMainControl then enlarges by the border, and MyPanel becomes the main
			// control's client.
			InstallPanelControl();
			InstallMainControl();
			MyWindow = new TDWindowUser("");
			MyWindow.ShowIcon = false;
			MyWindow.ShowInTaskbar = false;
			MyWindow.Device.MainControl = MyMainControl;
			MyWindow.Device.Region = MyMainControl.Region;
			MyWindow.Device.MinimumSize = MyWindowMinimumSize;

			MyWindow.Device.ResizeWindow(0, 0, MyWindowSize.Width, MyWindowSize.Height);
		}

		#endregion

		#region メインコントロール

		private void InstallMainControl()
		{
			MyMainControl = new TDMainDialogControl(true, false, false, false, true, false);
			MyMainControl.ClickEvent += new TDMainDialogControl.ClickHandle(MainControl_ClickEvent);
			// Adds the frame border to the minimum computed by InstallPanelControl, so this must
			// run after it. MyWindowSize starts equal to that minimum, so the window opens no
			// larger than its content.
			MyWindowMinimumSize.Width += MyMainControl.BorderSize.Width;
			MyWindowMinimumSize.Height += MyMainControl.BorderSize.Height;
			MyWindowSize = MyWindowMinimumSize;
			MyMainControl.ClientControl = MyPanel;
		}

		#endregion

		#region パネルコントロール

		private void InstallPanelControl()
		{
			MyPanel = new TDPanelControl();

			// Each group of three calls builds one help row. Column 0 holds a localized label,
			// column 1 the placeholder in green, and column 2 the value it expands to for the
			// sample path. The last row shows placeholders combined into one command.
			TDMessageLineArgs Lines = new TDMessageLineArgs(TDMessageLineStyleColor.Gray, 3);
			Padding PanelPaddingLeft = TDGlobalSetting.ZoomPadding(5, 3, 5, 3);
			Padding PanelPaddingRight = TDGlobalSetting.ZoomPadding(5, 3, 5, 3);
			Lines.AddTextStyleColumn(true, true, 0, MyLanguage[TDFileThumbnailLanguage.FileOpenSettingWindowLabelHelpB], null, TDMessageLineStyleColor.Default, PanelPaddingLeft);
			Lines.AddTextStyleColumn(false, true, 1, "%f", null, TDMessageLineStyleColor.Green);
			Lines.AddTextStyleColumn(false, true, 2, "C:\\Programm Files\\Info.txt", null, TDMessageLineStyleColor.Default, PanelPaddingRight);
			Lines.AddTextStyleColumn(true, true, 0, MyLanguage[TDFileThumbnailLanguage.FileOpenSettingWindowLabelHelpC], null, TDMessageLineStyleColor.Default, PanelPaddingLeft);
			Lines.AddTextStyleColumn(false, true, 1, "%d", null, TDMessageLineStyleColor.Green);
			Lines.AddTextStyleColumn(false, true, 2, "C:\\Programm Files\\", null, TDMessageLineStyleColor.Default, PanelPaddingRight);
			Lines.AddTextStyleColumn(true, true, 0, MyLanguage[TDFileThumbnailLanguage.FileOpenSettingWindowLabelHelpD], null, TDMessageLineStyleColor.Default, PanelPaddingLeft);
			Lines.AddTextStyleColumn(false, true, 1, "%n", null, TDMessageLineStyleColor.Green);
			Lines.AddTextStyleColumn(false, true, 2, "Info", null, TDMessageLineStyleColor.Default, PanelPaddingRight);
			Lines.AddTextStyleColumn(true, true, 0, MyLanguage[TDFileThumbnailLanguage.FileOpenSettingWindowLabelHelpE], null, TDMessageLineStyleColor.Default, PanelPaddingLeft);
			Lines.AddTextStyleColumn(false, true, 1, "%e", null, TDMessageLineStyleColor.Green);
			Lines.AddTextStyleColumn(false, true, 2, ".txt", null, TDMessageLineStyleColor.Default, PanelPaddingRight);
			Lines.AddTextStyleColumn(true, true, 0, MyLanguage[TDFileThumbnailLanguage.FileOpenSettingWindowLabelHelpF], null, TDMessageLineStyleColor.Default, PanelPaddingLeft);
			Lines.AddTextStyleColumn(false, true, 1, "-x \"%d%n%e\"", null, TDMessageLineStyleColor.Green);
			Lines.AddTextStyleColumn(false, true, 2, "-x \"C:\\Programm Files\\Info.txt\"", null, TDMessageLineStyleColor.Default, PanelPaddingRight);

			MyMessageHelp = new TDMessageLineControl(true);
			MyMessageHelp.UpdateList(Lines);
			MyValueDescription = new TDValueControl();
			MyValueDescription.UsePressEnter = false;
			MyValueDescription.UseStringEmpty = true;
			MyValueDescription.LostFocusEvent += new TDValueControl.LostFocusHandler(ValueDescription_LostFocusEvent);
			MyValueExecute = new TDValueControl();
			MyValueExecute.UsePressEnter = false;
			MyValueExecute.ChangedEvent += new TDValueControl.ChangedHandler(ValueExecute_ChangedEvent);
			MyValueExecute.LostFocusEvent += new TDValueControl.LostFocusHandler(ValueExecute_LostFocusEvent);
			MyValueCommand = new TDValueControl();
			MyValueCommand.UsePressEnter = false;
			MyValueCommand.UseStringEmpty = true;
			MyValueCommand.LostFocusEvent += new TDValueControl.LostFocusHandler(ValueCommand_LostFocusEvent);

			MyButtonApply = new TDButtonControl(true, MyLanguage[TDFileThumbnailLanguage.FileOpenSettingWindowButtonApply], TDGlobalSetting.ZoomInt32(10));
			MyButtonApply.ButtonClick += new TDButtonControl.ButtonClickHandler(ButtonApply_ButtonClick);
			MyButtonCancel = new TDButtonControl(true, MyLanguage[TDFileThumbnailLanguage.FileOpenSettingWindowButtonCancel], TDGlobalSetting.ZoomInt32(10));
			MyButtonCancel.ButtonClick += new TDButtonControl.ButtonClickHandler(ButtonCancel_ButtonClick);
			// Apply's height is used as the reserved height of the bottom button strip, both for
			// the help area's bottom margin and for the minimum window height.
			int ButtonHeight = MyButtonApply.Height;

			MyButtonExecute = new TDButtonControl(true, TDSymbolImages.OpenFileLeftMedium, TDGlobalSetting.ZoomSize(20, 20), 0);
			MyButtonExecute.TipText = MyLanguage[TDFileThumbnailLanguage.FileOpenSettingWindowButtonTipExecute];
			MyButtonExecute.ButtonClick += new TDButtonControl.ButtonClickHandler(ButtonExecute_ButtonClick);

			int SmallPadding = TDGlobalSetting.ZoomInt32(10);
			int SmallSpace = TDGlobalSetting.ZoomInt32(5);
			int LargeSpace = TDGlobalSetting.ZoomInt32(5);

			// PosY is the running top of the next group. For each group, Y keeps the group's top
			// while PosY first steps past the top border padding so the value control sits inside
			// the frame. PosY then moves past the whole group plus a gap.
			int PosY = 0;
			TDGroupControl Group = CreateGroup(TDFileThumbnailLanguage.FileOpenSettingWindowLabelDescription, TDFileThumbnailLanguage.FileOpenSettingWindowTipDescription, " %f, %d, %n, %e.");
			int Y = PosY;
			PosY += Group.BorderPadding.Top;
			MyPanel.AddControl(true, SmallSpace, MyValueDescription, new Point(Group.Width, PosY), MyValueDescription.Height);
			MyPanel.AddControl(true, 0, Group, new System.Drawing.Point(0, Y), Group.Height + SmallPadding);
			PosY += Group.Height + LargeSpace;


			Group = CreateGroup(TDFileThumbnailLanguage.FileOpenSettingWindowLabelExecute, TDFileThumbnailLanguage.FileOpenSettingWindowTipExecute);
			Y = PosY;
			PosY += Group.BorderPadding.Top;
			// The value control's right inset is widened by the browse button's width plus a gap.
			// The button is right-aligned at that same offset, so it fills the space the value
			// control leaves free.
			MyPanel.AddControl(true, MyButtonExecute.Width + SmallSpace, MyValueExecute, new Point(Group.Width, PosY), MyValueExecute.Height);
			MyPanel.AddControl(true, TDHorizontalAlignment.Right, TDVerticalAlignment.Top, SmallSpace + MyButtonExecute.Width, PosY, MyButtonExecute, MyButtonExecute.Size);
			MyPanel.AddControl(true, 0, Group, new Point(0, Y), Group.Height + SmallPadding);
			PosY += Group.Height + LargeSpace;

			Group = CreateGroup(TDFileThumbnailLanguage.FileOpenSettingWindowLabelCommand, TDFileThumbnailLanguage.FileOpenSettingWindowTipCommand, " %f, %d, %n, %e.");
			Y = PosY;
			PosY += Group.BorderPadding.Top;
			MyPanel.AddControl(true, SmallSpace, MyValueCommand, new Point(Group.Width, PosY), MyValueCommand.Height);
			MyPanel.AddControl(true, 0, Group, new Point(0, Y), Group.Height + SmallPadding);
			PosY += Group.Height + SmallPadding;


			Group = CreateGroup(TDFileThumbnailLanguage.FileOpenSettingWindowLabelHelpA);
			Y = PosY;
			// Places the message list just below the help group's title. Its bottom reserve of
			// padding, gap and ButtonHeight keeps it clear of the button row.
			PosY += Group.Height - Group.BorderPadding.Bottom + LargeSpace;
			MyPanel.AddControl(true, SmallSpace, PosY, LargeSpace, SmallPadding + LargeSpace + ButtonHeight, MyMessageHelp);
			MyPanel.AddControl(true, 0, Group, new Point(0, Y), Group.Height + MyMessageHelp.Height + SmallPadding);

			// Panel height above the buttons; below, it is combined with the help message size to
			// give the minimum window size.
			int Height = PosY + Group.BorderPadding.Bottom + SmallPadding + LargeSpace;
			// Half the combined button width. Apply is offset by -Width from the bottom centre and
			// Cancel by Apply.Width - Width, so Cancel starts exactly one Apply width after Apply
			// and the pair straddles the centre. For example, widths 80 and 100 give Width 90 and
			// offsets -90 and -10.
			int Width = (MyButtonApply.Width + MyButtonCancel.Width) / 2;

			MyPanel.AddControl(true, TDHorizontalAlignment.Center, TDVerticalAlignment.Bottom, -Width, ButtonHeight, MyButtonApply, MyButtonApply.Size);
			MyPanel.AddControl(true, TDHorizontalAlignment.Center, TDVerticalAlignment.Bottom, MyButtonApply.Width - Width, ButtonHeight, MyButtonCancel, MyButtonCancel.Size);

			// Minimum client size: the help list size plus side padding, and the stacked group
			// heights plus the button row. InstallMainControl adds the border afterwards.
			MyWindowMinimumSize = MyMessageHelp.Size;
			MyWindowMinimumSize.Width += SmallPadding;
			MyWindowMinimumSize.Height += Height + ButtonHeight;
		}

		/// <summary>
		/// Loads one entry into the dialog. ShowDialog calls it before every display, so nothing
		/// from the previous use survives.
		/// </summary>
		private void Install(string Description, string Execute, string Command)
		{
			// A null or empty command becomes the quoted full-path placeholder, so a new entry
			// starts with a usable command.
			if (Command == null || Command == string.Empty)
			{
				Command = "\"%f\"";
			}
			MyValueDescription.SetValue(true, false, false, TypeCode.String, Description, 0, 260, string.Empty, null);
			MyValueDescription.SetButtonVisible(false, false, false, false, false);
			MyValueExecute.SetValue(true, false, false, TypeCode.String, Execute, 0, 260, Execute, null);
			MyValueExecute.SetButtonVisible(false, false, false, false, false);
			MyValueCommand.SetValue(true, false, false, TypeCode.String, Command, 0, 260, "\"%f\"", null);
			MyValueCommand.SetButtonVisible(false, false, false, false, false);
			// The fields are set here as well as the controls. The lost-focus handlers only update
			// them after a user edit, and ShowDialog returns the fields.
			MyDescription = Description;
			MyExecute = Execute;
			MyCommand = Command;

			MyPanel.UpdatePanel();
			EnableButtonApply();
			MyMainControl.DrawControl();
		}

		private void EnableButtonApply()
		{
			// Starts disabled and re-enables only when all three checks pass; for example, a new
			// entry with an empty description keeps Apply off until text is entered. The
			// file-existence check runs again on every call.
			MyButtonApply.Enabled = false;
			if (MyCommand != string.Empty && MyDescription != string.Empty && IOFile.Exists(MyExecute))
			{
				MyButtonApply.Enabled = true;
			}
			MyButtonApply.DrawControl();
		}

		/// <summary>
		/// The three overloads differ only in the tooltip: none, a localized tip, or a localized
		/// tip followed by the given suffix such as the placeholder list.
		/// </summary>
		private TDGroupControl CreateGroup(int LanguageIndex)
		{
			TDGroupControl Group = new TDGroupControl(true, TDGlobalSetting.ZoomInt32(5), MyLanguage[LanguageIndex],
				null, TDDrawColorStyle.Solid, TDDrawColor.GreenLight);
			Group.TextColor = 0xFF004000u;
			Group.BorderPadding = TDGlobalSetting.ZoomPadding(10, 10, 10, 0);
			return Group;
		}

		private TDGroupControl CreateGroup(int LanguageIndex, int TipLanguageIndex)
		{
			TDGroupControl Group = new TDGroupControl(true, TDGlobalSetting.ZoomInt32(5), MyLanguage[LanguageIndex],
				MyLanguage[TipLanguageIndex], TDDrawColorStyle.Solid, TDDrawColor.GreenLight);
			Group.TextColor = 0xFF004000u;
			Group.BorderPadding = TDGlobalSetting.ZoomPadding(10, 10, 10, 0);
			return Group;
		}

		private TDGroupControl CreateGroup(int LanguageIndex, int TipLanguageIndex, string TipText)
		{
			TDGroupControl Group = new TDGroupControl(true, TDGlobalSetting.ZoomInt32(5), MyLanguage[LanguageIndex],
				MyLanguage[TipLanguageIndex] + TipText, TDDrawColorStyle.Solid, TDDrawColor.GreenLight);
			Group.TextColor = 0xFF004000u;
			Group.BorderPadding = TDGlobalSetting.ZoomPadding(10, 10, 10, 0);
			return Group;
		}

		#endregion

		#region メインコントロール イベント

		/// <summary>
		/// Acts only on release; presses (Down true) are ignored.
		/// </summary>
		private void MainControl_ClickEvent(bool Down, TDWindowFieldType Type)
		{
			if (Down)
			{
				return;
			}
			if (Type == TDWindowFieldType.ButtonHelp)
			{
				TDHelpReaderWindow.ShowDialog(TDFileThumbnailLanguage.ThumbnailWindowText[TDFileThumbnailLanguage.ThumbnailWindowTitelStandard], "FileThumbnail.tdhr", "ProgramEdit");
			}
		}
		#endregion

		#region ボタンコントロール イベント

		/// <summary>
		/// Opens the file browser in single-file mode at the current executable; a null result
		/// means the user cancelled. The chosen path is written into both the field and the control
		/// here, since this change does not pass through the lost-focus handler.
		/// </summary>
		private void ButtonExecute_ButtonClick()
		{
			string[] Path = TDFileThumbnailWindow.ShowDialog(TDFileThumbnailAction.OpenSingleFile, MyExecute);
			if (Path == null)
			{
				return;
			}
			MyExecute = Path[0];
			MyValueExecute.Value = MyExecute;
			MyValueExecute.DrawControl();
			EnableButtonApply();
		}

		private void ButtonApply_ButtonClick()
		{
			// Setting the result ends the modal loop in ShowDialog, which copies the fields back
			// only for OK.
			MyWindow.Device.SetDialogResult(System.Windows.Forms.DialogResult.OK);
		}

		private void ButtonCancel_ButtonClick()
		{
			MyWindow.Device.SetDialogResult(System.Windows.Forms.DialogResult.Cancel);
		}

		#endregion

		#region バリューコントロール イベント

		/// <summary>
		/// The field is replaced only when NewValue is set; Apply is re-evaluated in every case.
		/// </summary>
		private void ValueDescription_LostFocusEvent(bool NewValue, object Value)
		{
			if (NewValue)
			{
				MyDescription = (string)Value;
			}
			EnableButtonApply();
		}

		private void ValueCommand_LostFocusEvent(bool NewValue, object Value)
		{
			if (NewValue)
			{
				MyCommand = (string)Value;
			}
			EnableButtonApply();
		}

		private void ValueExecute_LostFocusEvent(bool NewValue, object Value)
		{
			if (NewValue)
			{
				MyExecute = (string)Value;
			}
			EnableButtonApply();
		}

		/// <summary>
		/// Marks the typed path as an error while it is empty or names no existing file.
		/// EnableButtonApply repeats the existence check on the stored field on its own.
		/// </summary>
		private void ValueExecute_ChangedEvent(object Value, ref bool Error)
		{
			string Text = (string)Value;
			if (Text == string.Empty)
			{
				Error = true;
				return;
			}
			if (IOFile.Exists(Text))
			{
				Error = false;
			}
			else
			{
				Error = true;
			}
		}

		#endregion

		#region 静的メソッド

		/// <summary>
		/// Reuses the cached dialog and reloads it through Install each time. It returns true and
		/// overwrites all three ref arguments only when the dialog ends with OK; on Cancel the
		/// caller's values stay as they were.
		/// </summary>
		public static bool ShowDialog(ref string Description, ref string Execute, ref string Command)
		{
			if (MySettingWindow != null)
			{
				MySettingWindow.Install(Description, Execute, Command);
			}
			else
			{
				MySettingWindow = new TDFileThumbnailOpenSettingWindow();
				MySettingWindow.MyWindow.KeepAlive = true;
				MySettingWindow.Install(Description, Execute, Command);
			}
			if (MySettingWindow.MyWindow.ShowDialog() == System.Windows.Forms.DialogResult.OK)
			{
				Description = MySettingWindow.MyDescription;
				Execute = MySettingWindow.MyExecute;
				Command = MySettingWindow.MyCommand;
				return true;
			}
			return false;
		}
		#endregion
	}
}
