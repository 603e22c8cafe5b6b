/*
 * Shows a dialog that lists the neutral languages known to .NET and lets the user pick one
 * two-letter language code for one of four pages: insert, choose, default or remove. The
 * constructor builds the frame, the four grouped tool buttons, a four-column list and a dictionary
 * from language codes to display names, and restores the saved window size. ShowDialog keeps one
 * static instance and calls Install with each new args object. Install enables buttons against the
 * installed languages and fills the list through one of the Tool methods. Releasing a click on a
 * row writes that row's code to ResultLetter, saves the window size and closes the dialog with OK.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using CultureInfo = System.Globalization.CultureInfo;
using CultureTypes = System.Globalization.CultureTypes;
using System.Drawing;
using TDDraw;
using static TDDrawUser.TDGlobalSetting;

namespace TDDrawUser
{
	/// <summary>
	/// 定义 TDDraw 窗体的可用语言和用户选择的语言界面。
	/// </summary>
	public partial class TDLanguageWindow
	{
		#region 公开：构造函数

		/// <summary>
		/// 构造函数。
		/// </summary>
		public TDLanguageWindow() {
			// MyLanguage must be set before InstallMain, because button captions and column
			// headers read entries 1 to 7 of it, while entry 0 becomes the window title.
			MyLanguage = TDDrawControlLanguage.LanguageWindowText;
			MySetting = TDSetting.GetModuleAlways("TDLanguageWindow");
			// InstallMain must run before the window is created, since it fills MyMainControl,
			// MyWindowMinimumSize and MyWindowSize, which the next lines read.
			InstallMain();
			MyWindow = new TDWindowUser(MyLanguage[0]);
			MyWindow.ShowIcon = false;//设置窗体是否显示标题图标。
			MyWindow.ShowInTaskbar = false;//设置窗体是否显示在任务栏上。
			MyWindow.Device.MainControl = MyMainControl;//窗体的工作界面。
			MyWindow.Device.MinimumSize = MyWindowMinimumSize;
			MyWindow.Device.Region = MyMainControl.Region;
			//设置窗体的位置和大小。
			MyWindow.Device.ResizeWindow(0, 0, MyWindowSize.Width, MyWindowSize.Height);
		}

		#endregion

		#region 私有：功能

		/// <summary>
		/// The Symbol_ constant given to each tool button here is the ID that
		/// MainControl_ToolClickEvent switches on and that Install passes to SelectGroupButton.
		/// </summary>
		private void InstallMain() {
			//创建工作界面。
			MyMainControl = new TDMainFrameControl(true, true, true, true, 200);
			MyMainControl.ClickEvent += MainControl_ClickEvent;
			MyMainControl.ToolClickEvent += MainControl_ToolClickEvent;
			MyMainControl.UseButtonApply = false;
			MyMainControl.UseButtonMinimum = true;
			//设置工具按钮的图像。
			MyMainControl.ToolImage = TDGlobalSetting.ZoomImage(Properties.Resources.ImageLanguageWindowSmall, Properties.Resources.ImageLanguageWindowMiddle, Properties.Resources.ImageLanguageWindowLarge, 20, 20);
			MyMainControl.ToolImageSize = TDGlobalSetting.ZoomSize(20, 20);
			//设置工具按钮。
			MyToolInsert = MyMainControl.AddToolImageTextButton(true, true, Symbol_Insert, Symbol_Insert, MyLanguage[1], 4292106004U, null);
			MyToolChoose = MyMainControl.AddToolImageTextButton(true, true, Symbol_Choose, Symbol_Choose, MyLanguage[2], 4292106004U, null);
			MyToolDefault = MyMainControl.AddToolImageTextButton(true, true, Symbol_Default, Symbol_Default, MyLanguage[3], 4292106004U, null);
			MyToolRemove = MyMainControl.AddToolImageTextButton(true, true, Symbol_Remove, Symbol_Remove, MyLanguage[4], 4292106004U, null);
			//获取主控件的尺寸。
			MyWindowMinimumSize = MyMainControl.MinimumSize;
			//读取保存信息，设置窗体大小。
			int Width = MySetting.GetInt32("WindowWidth", MyWindowMinimumSize.Width, 16000, 900);
			int Height = MySetting.GetInt32("WindowHeight", MyWindowMinimumSize.Height, 16000, 500);
			MyWindowSize = new Size(Width, Height);
			// The result of GetReferenceWindowSize replaces the size read from settings, and the
			// constructor applies it.
			MyWindowSize = TDWindowUser.GetReferenceWindowSize(MyWindowSize, MyWindowMinimumSize, 20);
			// InstallColumn must run after ToolImage is set, because the list's image strip reuses
			// MyMainControl.ToolImage.
			InstallColumn();
			MyMainControl.MainControl = MyColumn;//工作界面的视图。
			//设置子分组按钮。
			MyToolInsert.Select = true;
			MyToolInsert.GroupID = 1;
			MyToolChoose.GroupID = 1;
			MyToolDefault.GroupID = 1;
			MyToolRemove.GroupID = 1;

			//创建语言词典。
			MyLanguageDictionary = new Dictionary<string, string>();
			// Only cultures that are neutral and not read-only are kept. Each is keyed by its
			// two-letter ISO code, and any code whose length is not two is skipped.
			CultureInfo[] Infos = CultureInfo.GetCultures(CultureTypes.NeutralCultures);
			string Neutral;
			foreach (CultureInfo Info in Infos) {
				if (Info.IsNeutralCulture == true && Info.IsReadOnly == false) {
					Neutral = Info.TwoLetterISOLanguageName;
					// The ContainsKey check keeps the first culture met for a code, so a later
					// duplicate code neither adds a row nor replaces the display name.
					if (Neutral.Length == 2 && !MyLanguageDictionary.ContainsKey(Neutral)) {
						new TDRowItem(Info);
						MyLanguageDictionary[Neutral] = Info.DisplayName;
					}
				}
			}
		}

		/// <summary>
		/// Builds a list with four columns: an icon column, a sortable name column, a code column
		/// and a fill column for prompt text. Every row the Tool methods build supplies its cells
		/// in this order.
		/// </summary>
		private void InstallColumn() {
			MyColumn = new TDColumnControl();
			MyColumn.UseNoUnselected = true;
			MyColumn.SelectEvent += Column_SelectEvent;
			//计算单元的布局。
			int IconySize = TDGlobalSetting.ZoomInt32(20);
			int PromptySpace = TDGlobalSetting.ZoomInt32(5);
			int PromptxSpace = TDGlobalSetting.ZoomInt32(10);
			// Sizey centres the text against the icon. For example, at zoom 1 with a 12-pixel
			// font, Sizey is (20 - 12) / 2 = 4, so the top padding is 9 and the bottom padding 10.
			// A font taller than the icon makes Sizey negative and shrinks the padding.
			int Sizey = (IconySize - MyColumn.Font.Height) / 2;
			MyColumn.TextPadding = new Padding(PromptxSpace, Sizey + PromptySpace, PromptxSpace, Sizey + PromptySpace + 1);
			MyColumn.ImageLocation = new Point(PromptySpace, PromptySpace);
			MyColumn.ImageStrip = MyMainControl.ToolImage;
			MyColumn.ImageStripMode = TDDrawMode.Dynamic;
			MyColumn.ImageStripRect = new Rectangle(PromptySpace, PromptySpace, IconySize, IconySize);
			// The icon column is as wide as the icon plus 5 pixels on each side, minus the
			// column's horizontal text padding, minus 1.
			MyColumn.AddColumnItem(new TDColumnItem(IconySize + PromptySpace * 2 - MyColumn.ColumnTextPadding.Horizontal - 1, null, null));
			MyColumn.AddColumnItem(new TDColumnItem(TDColumnStyleFlags.PartFix | TDColumnStyleFlags.Sortable, MyLanguage[5], null));
			MyColumn.AddColumnItem(new TDColumnItem(TDColumnStyleFlags.PartFix, MyLanguage[6], null));
			MyColumn.AddColumnItem(new TDColumnItem(TDColumnStyleFlags.PartFill, MyLanguage[7], null));
			//使得标题栏尺寸适合内容。
			MyColumn.ColumnAutoSize();
			MyColumn.UpdateList();
		}

		/// <summary>
		/// Rebinds the dialog to the args of this showing. With no installed languages, Result is
		/// forced to Insert in the caller's args, because the other three pages list only installed
		/// languages. If the requested page's button is disabled, the list is cleared and disabled,
		/// but that button is still selected in the group. A Result outside the four cases rebuilds
		/// nothing.
		/// </summary>
		private void Install(TDLanguageWindowArgs Args) {
			MyArgs = Args;
			//创建激活窗口。
			bool InstalledExist = MyArgs.InstalledDictionary.Count == 0 ? false : true;
			//安装对话框时，如果没有已安装的语言，则默认显示安装语言的界面。
			if (InstalledExist == false) { Args.Result = TDLanguageResult.Insert; }
			MyToolInsert.Enabled = Args.UseInsert;
			MyToolChoose.Enabled = Args.UseChoose & InstalledExist;
			MyToolDefault.Enabled = Args.UseDefault & InstalledExist;
			MyToolRemove.Enabled = Args.UseRemove & InstalledExist;
			//设置界面的激活状态。
			switch (Args.Result) {
				case TDLanguageResult.Insert:
					// UpdatePaint is false because DrawControl at the end redraws the whole
					// control.
					if (MyToolInsert.Enabled == true) { ToolInsert(false); }
					else { ClearColumn(false); }
					MyMainControl.SelectGroupButton(Symbol_Insert, 1);
					break;
				case TDLanguageResult.Choose:
					if (MyToolChoose.Enabled == true) { ToolChoose(false); }
					else { ClearColumn(false); }
					MyMainControl.SelectGroupButton(Symbol_Choose, 1);
					break;
				case TDLanguageResult.Default:
					if (MyToolDefault.Enabled == true) { ToolDefault(false); }
					else { ClearColumn(false); }
					MyMainControl.SelectGroupButton(Symbol_Default, 1);
					break;
				case TDLanguageResult.Remove:
					if (MyToolRemove.Enabled == true) { ToolRemove(false); }
					else { ClearColumn(false); }
					MyMainControl.SelectGroupButton(Symbol_Remove, 1);
					break;
			}
			MyMainControl.DrawControl();
		}

		/// <summary>
		/// Empties and disables the list and resizes its columns. It repaints only when UpdatePaint
		/// is true.
		/// </summary>
		private void ClearColumn(bool UpdatePaint) {
			MyColumn.Enabled = false;
			MyColumn.ClearRowList();
			MyColumn.ColumnAutoSize();
			MyColumn.UpdateAutoSize();
			MyColumn.UpdateList();
			if (UpdatePaint == false) { return; }
			MyColumn.UpdatePaint(false);
		}

		/// <summary>
		/// Stores the current window size under the keys InstallMain reads, so a newly constructed
		/// window restores it. It is called from the close button and from row selection.
		/// </summary>
		private void SetSetting() {
			MySetting.SetInt32("WindowWidth", MyWindow.Device.Width);
			MySetting.SetInt32("WindowHeight", MyWindow.Device.Height);
		}

		/// <summary>
		/// Lists the dictionary languages missing from InstalledDictionary. Each row is created
		/// with its code, and the selection handler casts RowItem.Tag to a string for ResultLetter.
		/// </summary>
		private void ToolInsert(bool UpdatePaint) {
			//创建列表视图。
			MyColumn.ClearRowList();
			TDRowItem RowItem;
			foreach (var Item in MyLanguageDictionary) {
				//显示未安装的语言版本。
				if (MyArgs.InstalledDictionary.ContainsKey(Item.Key) == false) {
					RowItem = new TDRowItem(Item.Key);
					RowItem.AddImageClickableButton(null, Symbol_Insert);
					RowItem.AddRowSelectableText(Item.Value);
					RowItem.AddRowSelectableText(Item.Key);
					// The fourth cell stays empty for languages that are not installed, so every
					// row still fills all four columns.
					RowItem.AddRowSelectableText("");
					MyColumn.AddRowItem(RowItem);
				}
			}
			// The list is disabled when it has no rows, for example when every known language is
			// already installed.
			if (MyColumn.RowCount == 0) { MyColumn.Enabled = false; }
			else { MyColumn.Enabled = true; }
			MyColumn.ColumnAutoSize();
			MyColumn.UpdateAutoSize();
			MyColumn.UpdateList();
			// Rows are sorted by column 1, the display name, after the list is rebuilt.
			MyColumn.SortRowList(false, 1);
			//保存功能提示。
			MyArgs.Result = TDLanguageResult.Insert;
			if (UpdatePaint == false) { return; }
			MyColumn.UpdatePaint(false);
		}

		/// <summary>
		/// Lists the installed languages. Only the row matching ChooseLetter shows the Choose icon,
		/// while other rows get an empty first cell. A null or empty prompt in InstalledDictionary
		/// is shown as an empty cell.
		/// </summary>
		private void ToolChoose(bool UpdatePaint) {
			//创建列表视图。
			MyColumn.ClearRowList();
			TDRowItem ChooseModule = null;
			TDRowItem RowItem;
			string Prompt;
			foreach (var Item in MyLanguageDictionary) {
				//显示已安装的语言版本。
				if (MyArgs.InstalledDictionary.ContainsKey(Item.Key) == true) {
					RowItem = new TDRowItem(Item.Key);
					if (MyArgs.ChooseLetter == Item.Key) {
						ChooseModule = RowItem;
						RowItem.AddImageClickableButton(null, Symbol_Choose);
					}
					else {
						RowItem.AddRowSelectableText("");
					}
					RowItem.AddRowSelectableText(Item.Value);
					RowItem.AddRowSelectableText(Item.Key);
					Prompt = MyArgs.InstalledDictionary[Item.Key];
					if (Prompt == null || Prompt == string.Empty) { RowItem.AddRowSelectableText(""); }
					else { RowItem.AddRowSelectableText(Prompt); }
					MyColumn.AddRowItem(RowItem);
					if (MyArgs.ChooseLetter == Item.Key) { ChooseModule = RowItem; }
				}
			}
			if (MyColumn.RowCount == 0) { MyColumn.Enabled = false; }
			else { MyColumn.Enabled = true; }
			MyColumn.ColumnAutoSize();
			MyColumn.UpdateAutoSize();
			MyColumn.UpdateList();
			MyColumn.SortRowList(false, 1);
			//选择特定行。
			if (ChooseModule != null) { MyColumn.SelectRow(true, ChooseModule, TDVerticalAlignment.Center); }
			//保存功能提示。
			MyArgs.Result = TDLanguageResult.Choose;
			if (UpdatePaint == false) { return; }
			MyColumn.UpdatePaint(false);
		}

		/// <summary>
		/// Works like ToolChoose but marks and selects the row matching DefaultLetter with the
		/// Default icon.
		/// </summary>
		private void ToolDefault(bool UpdatePaint) {
			//创建列表视图。
			MyColumn.ClearRowList();
			TDRowItem DefaultModule = null;
			TDRowItem RowItem;
			string Prompt;
			foreach (var Item in MyLanguageDictionary) {
				//显示已安装的语言版本。
				if (MyArgs.InstalledDictionary.ContainsKey(Item.Key) == true) {
					RowItem = new TDRowItem(Item.Key);
					if (MyArgs.DefaultLetter == Item.Key) {
						DefaultModule = RowItem;
						RowItem.AddImageClickableButton(null, Symbol_Default);
					}
					else {
						RowItem.AddRowSelectableText("");
					}
					RowItem.AddRowSelectableText(Item.Value);
					RowItem.AddRowSelectableText(Item.Key);
					Prompt = MyArgs.InstalledDictionary[Item.Key];
					if (Prompt == null || Prompt == string.Empty) { RowItem.AddRowSelectableText(""); }
					else { RowItem.AddRowSelectableText(Prompt); }
					MyColumn.AddRowItem(RowItem);
				}
			}
			if (MyColumn.RowCount == 0) { MyColumn.Enabled = false; }
			else { MyColumn.Enabled = true; }
			MyColumn.ColumnAutoSize();
			MyColumn.UpdateAutoSize();
			MyColumn.UpdateList();
			MyColumn.SortRowList(false, 1);
			//选择特定行。
			if (DefaultModule != null) { MyColumn.SelectRow(true, DefaultModule, TDVerticalAlignment.Center); }
			//保存功能提示。
			MyArgs.Result = TDLanguageResult.Default;
			if (UpdatePaint == false) { return; }
			MyColumn.UpdatePaint(false);
		}

		/// <summary>
		/// Lists the installed languages, with every row carrying the Remove icon and no row
		/// preselected.
		/// </summary>
		private void ToolRemove(bool UpdatePaint) {
			//创建列表视图。
			MyColumn.ClearRowList();
			TDRowItem RowItem;
			string Prompt;
			foreach (var Item in MyLanguageDictionary) {
				//显示已安装的语言版本。
				if (MyArgs.InstalledDictionary.ContainsKey(Item.Key) == true) {
					RowItem = new TDRowItem(Item.Key);
					RowItem.AddImageClickableButton(null, Symbol_Remove);
					RowItem.AddRowSelectableText(Item.Value);
					RowItem.AddRowSelectableText(Item.Key);
					Prompt = MyArgs.InstalledDictionary[Item.Key];
					if (Prompt == null || Prompt == string.Empty) { RowItem.AddRowSelectableText(""); }
					else { RowItem.AddRowSelectableText(Prompt); }
					MyColumn.AddRowItem(RowItem);
				}
			}
			if (MyColumn.RowCount == 0) { MyColumn.Enabled = false; }
			else { MyColumn.Enabled = true; }
			MyColumn.ColumnAutoSize();
			MyColumn.UpdateAutoSize();
			MyColumn.UpdateList();
			MyColumn.SortRowList(false, 1);
			//保存功能提示。
			MyArgs.Result = TDLanguageResult.Remove;
			if (UpdatePaint == false) { return; }
			MyColumn.UpdatePaint(false);
		}

		#endregion

		#region 私有：事件

		/// <summary>
		/// Acts only on release (Down false). The only field handled is the close button, which
		/// saves the window size.
		/// </summary>
		private void MainControl_ClickEvent(bool Down, TDWindowFieldType FieldType) {
			if (Down) { return; }
			switch (FieldType) {
				case TDWindowFieldType.ButtonClose:
					SetSetting();
					break;
			}
		}

		/// <summary>
		/// Acts on release only. ID is one of the Symbol_ constants, and the list repaints because
		/// only the list changes here.
		/// </summary>
		private void MainControl_ToolClickEvent(bool Down, TDMainToolItem Item, int ID) {
			if (Down) { return; }
			switch (ID) {
				case Symbol_Insert:
					ToolInsert(true);
					break;
				case Symbol_Choose:
					ToolChoose(true);
					break;
				case Symbol_Default:
					ToolDefault(true);
					break;
				case Symbol_Remove:
					ToolRemove(true);
					break;
			}
		}

		/// <summary>
		/// Releasing any mouse button on any cell of a row ends the dialog. What the chosen code
		/// means depends on which page Args.Result records.
		/// </summary>
		private void Column_SelectEvent(TDColumnControl Control, bool Down, MouseButtons Button, int RowIndex, TDRowItem RowItem, int SubIndex, TDRowSubItem SubItem) {
			if (Down) { return; }
			MyArgs.ResultLetter = (string)RowItem.Tag;
			SetSetting();
			MyWindow.DialogResult = DialogResult.OK;
		}

		#endregion
	}

	/// <summary>
	/// 定义语言模块窗口。
	/// </summary>
	public partial class TDLanguageWindow
	{
		#region 公开：静态函数

		/// <summary>
		/// 显示对话框。
		/// </summary>
		/// <param name="Args">启动窗口的参数。</param>
		/// <returns>如果返回 true 则点击“确定”按钮；如果返回 false 则点击“取消”按钮。</returns>
		public static bool ShowDialog(TDLanguageWindowArgs Args) {
			//实例化对象不存在时，必须实例化。
			if (MyLanguageWindow != null) {
				// Later calls reuse the existing window. With Manual start position, it opens at
				// its current Location instead of a computed one.
				MyLanguageWindow.MyWindow.StartPosition = FormStartPosition.Manual;
				MyLanguageWindow.Install(Args);
			}
			else {
				// The first call creates the single instance kept in the static field, and every
				// later call reuses it.
				MyLanguageWindow = new TDLanguageWindow();
				MyLanguageWindow.MyWindow.KeepAlive = true;
				MyLanguageWindow.Install(Args);
			}
			// Returns true only for DialogResult OK, which row selection sets. Any other way of
			// closing returns false.
			if (MyLanguageWindow.MyWindow.ShowDialog() == DialogResult.OK) { return true; }
			else { return false; }
		}

		#endregion
	}

	/// <summary>
	/// 定义语言模块窗口。
	/// </summary>
	public partial class TDLanguageWindow
	{
		#region 私有：常数

		/// <summary>
		/// These values are the tool button IDs, the group selection IDs and the image arguments
		/// passed to buttons and row cells.
		/// </summary>
		private const int Symbol_Insert = 0;
		private const int Symbol_Choose = 1;
		private const int Symbol_Default = 2;
		private const int Symbol_Remove = 3;

		#endregion

		#region 私有：静态字段

		/// <summary>
		/// Shared dialog instance, created on the first ShowDialog call.
		/// </summary>
		private static TDLanguageWindow MyLanguageWindow;

		#endregion

		#region 私有：字段

		private TDWindowUser MyWindow;//窗口对象。
		private TDMainFrameControl MyMainControl;//最外层工作界面对象。
		//工作界面按钮。
		private TDMainToolItem MyToolInsert;
		private TDMainToolItem MyToolChoose;
		private TDMainToolItem MyToolDefault;
		private TDMainToolItem MyToolRemove;
		//列表视图对象。
		private TDColumnControl MyColumn;
		/// <summary>
		/// Maps a two-letter code to its display name. It is filled once in the constructor and
		/// read by every Tool method.
		/// </summary>
		private Dictionary<string, string> MyLanguageDictionary;//已支持的语言。
		//窗口信息
		private Size MyWindowSize;
		private Size MyWindowMinimumSize;
		private TDSetting MySetting;//最后保存的信息。
		/// <summary>
		/// Args of the current showing, replaced by each Install. The Tool methods write Result
		/// into it, and row selection writes ResultLetter into it.
		/// </summary>
		private TDLanguageWindowArgs MyArgs;
		/// <summary>
		/// Entry 0 is the title, entries 1 to 4 are button captions and entries 5 to 7 are column
		/// headers.
		/// </summary>
		private string[] MyLanguage;//当前窗口的语言。

		#endregion

		#region 公开：属性

		/// <summary>
		/// 获取窗口对象。
		/// </summary>
		public TDWindowUser WindowUser
		{
			// Returns the window created by the constructor.
			get { return MyWindow; }
		}

		#endregion
		
	}
}
