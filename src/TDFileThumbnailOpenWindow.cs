/*
 * Lets the user open a file either with its default handler or with one of several per-extension
 * program entries, and edits that entry list. Each entry is a description, an executable path and
 * a command template. Entries are stored in a TDSetting module under the lowercased extension, as
 * one string with entries separated by ';' and fields by '|'. Install parses that string into
 * MyItemList and the list control, with index 0 reserved for the default entry so list indices
 * match MyItemList indices. The Setting tool switches between choosing mode, where clicking an
 * entry closes the dialog with that choice, and editing mode, where tool edits enable Apply until
 * SetSetting writes the list back.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Drawing;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using TDDraw;
using TDMedia;
using IOSystem;

namespace TDDrawUser
{
	public class TDFileThumbnailOpenWindow
	{
		#region データ

		//	ツール
		private const int Symbol_ItemError = 0;
		/// <summary>
		/// Each Symbol_ value is both an image index in the shared image strip and the ID that
		/// MainControl_ToolClickEvent switches on. ItemError and ItemOK are the row icons for a
		/// missing or present executable.
		/// </summary>
		private const int Symbol_ItemOK = 1;
		private const int Symbol_New = 2;
		private const int Symbol_Change = 3;
		private const int Symbol_Remove = 4;
		private const int Symbol_Copy = 5;
		private const int Symbol_Insert = 6;
		private const int Symbol_Setting = 7;
		private const int Symbol_Apply = 8;

		private static TDFileThumbnailOpenWindow MyOpenWindow = null;

		private TDWindowUser MyWindow = null;
		private TDMainFrameControl MyMainControl = null;

		private TDMainToolItem MyToolApply = null;
		private TDMainToolItem MyToolNew = null;
		private TDMainToolItem MyToolChange = null;
		private TDMainToolItem MyToolRemove = null;
		private TDMainToolItem MyToolCopy = null;
		private TDMainToolItem MyToolInsert = null;
		private TDMainToolItem MyToolSetting = null;
		private TDListControl MyListControl = null;

		private Size MyWindowSize;
		private Size MyWindowMinimumSize;

		private string[] MyLanguage = null;

		private TDSetting MySetting = null;

		private string MyFolder = null;
		private string MyName = null;
		private string MyExtention = null;
		private string MyFilePath = null;

		/// <summary>
		/// Row i of the list control corresponds to MyItemList[i]. Element 0 is null for the
		/// default entry, and every other element holds description, executable and command in that
		/// order.
		/// </summary>
		private List<string[]> MyItemList = null;
		/// <summary>
		/// The chosen entry, or null when nothing or the default entry is chosen; ShowDialog treats
		/// null as opening the file itself. MyItemIndex is its row, or -1 when none.
		/// </summary>
		private string[] MyItemArray = null;
		private int MyItemIndex = 0;

		private bool MyInsertItem = false;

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

		#region コンストラクタ・デストラクタ 

		public TDFileThumbnailOpenWindow()
		{
			MyLanguage = TDFileThumbnailLanguage.FileOpenWindowText;

			MySetting = TDSetting.GetModuleAlways("TDFileThumbnailOpenWindow");
			MyItemList = new List<string[]>();
			// The list control is built first because InstallMainControl borrows its image strip
			// for the toolbar and hosts it as the main control.
			InstallListControl();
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

		#endregion

		#region メインコントロール

		private void InstallMainControl()
		{
			MyMainControl = new TDMainFrameControl(true, true, false, false, 150);
			MyMainControl.UseButtonApply = false;
			MyMainControl.UseButtonMaximum = false;
			MyMainControl.UseButtonMinimum = false;
			MyMainControl.ClickEvent += new TDMainFrameControl.ClickHandle(MainControl_ClickEvent);
			MyMainControl.ToolClickEvent += new TDMainFrameControl.ToolClickHandle(MainControl_ToolClickEvent);
			MyMainControl.ClipboardEvent += new TDMainFrameControl.ClipboardHandle(MainControl_ClipboardEvent);

			MyMainControl.ToolImage = MyListControl.Image;
			MyMainControl.ToolImageSize = TDGlobalSetting.ZoomSize(20, 20);

			MyToolApply = MyMainControl.AddToolImageTextButton(true, false, Symbol_Apply, Symbol_Apply, MyLanguage[TDFileThumbnailLanguage.FileOpenWindowButtonTipApply], 0xFFD45714u);
			MyMainControl.AddToolEmpty();

			MyToolCopy = MyMainControl.AddToolImageButton(true, false, Symbol_Copy, Symbol_Copy, MyLanguage[TDFileThumbnailLanguage.FileOpenWindowButtonTipCopy]);
			MyToolInsert = MyMainControl.AddToolImageButton(true, false, Symbol_Insert, Symbol_Insert, MyLanguage[TDFileThumbnailLanguage.FileOpenWindowButtonTipInsert]);
			MyMainControl.AddToolEmpty();
			MyToolSetting = MyMainControl.AddToolImageButton(true, true, Symbol_Setting, Symbol_Setting, MyLanguage[5]);
			MyMainControl.AddToolEmpty();
			MyToolNew = MyMainControl.AddToolImageButton(true, false, Symbol_New, Symbol_New, MyLanguage[TDFileThumbnailLanguage.FileOpenWindowButtonTipNew]);
			MyToolChange = MyMainControl.AddToolImageButton(true, false, Symbol_Change, Symbol_Change, MyLanguage[TDFileThumbnailLanguage.FileOpenWindowButtonTipChange]);
			MyToolRemove = MyMainControl.AddToolImageButton(true, false, Symbol_Remove, Symbol_Remove, MyLanguage[TDFileThumbnailLanguage.FileOpenWindowButtonTipRemove]);

			MyWindowMinimumSize = MyMainControl.MinimumSize;

			// The default size is the toolbar width plus the frame minimum plus a margin. A stored
			// WindowWidth or WindowHeight between the minimum and 16000 replaces it.
			MyWindowSize.Width = MyMainControl.GetToolWidth() + MyWindowMinimumSize.Width + TDGlobalSetting.ZoomInt32(50);
			MyWindowSize.Height = MyMainControl.MinimumSize.Height + TDGlobalSetting.ZoomInt32(50);

			// ウィンドウのサイズを変更
			MyWindowSize.Width = MySetting.GetInt32("WindowWidth", MyWindowMinimumSize.Width, 16000, MyWindowSize.Width);
			MyWindowSize.Height = MySetting.GetInt32("WindowHeight", MyWindowMinimumSize.Height, 16000, MyWindowSize.Height);
			MyWindowSize = TDWindowUser.GetReferenceWindowSize(MyWindowSize, MyWindowMinimumSize, 50);

			// リストコントロールの設定
			MyMainControl.MainControl = MyListControl;
		}

		#endregion

		#region リストコントロール

		private void InstallListControl()
		{
			int ImageSize = TDGlobalSetting.ZoomInt32(20);

			MyListControl = new TDListControl();
			MyListControl.TextPadding = TDGlobalSetting.ZoomPadding(35, 7, 5, 7);
			MyListControl.Image = TDGlobalSetting.ZoomImage(TDDrawUser.Properties.Resources.ImageFileOpenWindowSmall,
															TDDrawUser.Properties.Resources.ImageFileOpenWindowMiddle,
															TDDrawUser.Properties.Resources.ImageFileOpenWindowLarge, 20, 20);
			// Centres the icon vertically in a row. For example, text height 16 with vertical
			// padding 7+7 and a 20-pixel image gives y = (16 + 14 - 20) / 2 = 5. The 35 left text
			// padding leaves room for the icon at x 10.
			MyListControl.ImageRectangle = new Rectangle(TDGlobalSetting.ZoomInt32(10), (MyListControl.Front.Height + MyListControl.TextPadding.Vertical - ImageSize) / 2, ImageSize, ImageSize);
			MyListControl.ItemSelect += new TDListControl.SelectHandler(ListControl_ItemSelect);
		}

		#endregion

		#region メソッド

		/// <summary>
		/// Rebuilds the list for one file on every ShowDialog call, discarding edits that were
		/// never applied.
		/// </summary>
		private void Install(string FilePath)
		{
			MyFilePath = FilePath;
			MyFolder = IOFile.GetDirectoryNameWithSeparator(FilePath);
			MyName = IOFile.GetFileNameWithoutExtension(FilePath);
			MyExtention = IOFile.GetExtensionWithoutPoint(FilePath).ToLower();
			// Files without an extension share the key "Empty", and ReplaceArgs then expands %e to
			// ".Empty".
			if (MyExtention == string.Empty)
			{
				MyExtention = "Empty";
			}
			string ExtentionString = MySetting.GetString(GetExtention(MyExtention), string.Empty);

			MyItemArray = null;
			MyItemIndex = -1;
			MyListControl.ClearList();
			MyListControl.AddTextImageIndex(MyLanguage[TDFileThumbnailLanguage.FileOpenWindowListItemDefault], Symbol_ItemOK, 0);
			MyItemList.Clear();
			MyItemList.Add(null);

			int Index = 1;
			if (ExtentionString != string.Empty)
			{
				// Entries are split on ';' and fields on '|', both dropping empty pieces, so only
				// entries with exactly three non-empty fields are loaded. For example,
				// "Edit|C:\x.exe|\"%f\"" is kept, while "Edit||\"%f\"" yields two fields and is
				// skipped. A skipped entry is not in MyItemList, so SetSetting does not write it
				// back.
				string[] Items = ExtentionString.Split(new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries);
				foreach (string Item in Items)
				{
					string[] Texts = Item.Split(new char[] { '|' }, StringSplitOptions.RemoveEmptyEntries);
					if (Texts.Length == 3)
					{
						MyItemList.Add(Texts);
						if (IOFile.Exists(Texts[1]))
						{
							// Index advances only for accepted entries, which keeps row numbers
							// aligned with MyItemList. An entry with a missing executable is still
							// kept and only shows the error icon.
							MyListControl.AddTextImageIndex(ReplaceArgs(Texts[0]), Symbol_ItemOK, Index++);
						}
						else
						{
							MyListControl.AddTextImageIndex(ReplaceArgs(Texts[0]), Symbol_ItemError, Index++);
						}
					}
				}
			}
			MyListControl.UpdateList();

			MyInsertItem = System.Windows.Forms.Clipboard.ContainsData("TDFileOpenChangeItem");

			// A freshly loaded list has nothing to apply. With no stored entries the window starts
			// in editing mode, so New is available at once.
			MyToolApply.Enabled = false;
			if (MyItemList.Count < 2)
			{
				MyToolSetting.Select = true;
				MyToolCopy.Enabled = false;
			}
			else
			{
				MyToolSetting.Select = false;
				MyToolCopy.Enabled = true;
			}
			MyToolInsert.Enabled = MyInsertItem;
			MyToolNew.Enabled = MyToolSetting.Select;
			MyToolChange.Enabled = false;
			MyToolRemove.Enabled = false;

			MyMainControl.DrawControl();
		}

		/// <summary>
		/// Expands the placeholders for the current file. For example, for C:\Data\Info.TXT, %f is
		/// the full path, %d gives C:\Data\ with its trailing separator, %n gives Info and %e gives
		/// .txt, lowercased because MyExtention is.
		/// </summary>
		private string ReplaceArgs(string Text)
		{
			Text = Text.Replace("%f", MyFilePath);
			Text = Text.Replace("%d", MyFolder);
			Text = Text.Replace("%n", MyName);
			Text = Text.Replace("%e", "." + MyExtention);
			return Text;
		}

		/// <summary>
		/// Inverse of the parsing in Install: joins entries 1 onward as
		/// "description|executable|command" separated by ';', and removes the key when no entries
		/// remain. Fields must not contain ';' or '|', since Install splits on them.
		/// </summary>
		private void SetSetting()
		{
			string ExtentionString = string.Empty;
			for (int Loop = 1; Loop < MyItemList.Count; Loop++)
			{
				string[] Texts = MyItemList[Loop];
				string ItemString = Texts[0] + "|" + Texts[1] + "|" + Texts[2];
				if (ExtentionString == string.Empty)
				{
					ExtentionString = ItemString;
				}
				else
				{
					ExtentionString = ExtentionString + ";" + ItemString;
				}
			}
			if (ExtentionString == string.Empty)
			{
				MySetting.RemoveItem(GetExtention(MyExtention));
			}
			else
			{
				MySetting.SetString(GetExtention(MyExtention), ExtentionString);
			}
		}

		private void ToolApply()
		{
			SetSetting();
			MyToolApply.Enabled = false;
		}

		private void ToolCopy()
		{
			// Copies only the selected entry when one is selected, otherwise all entries; when
			// there are no entries it returns without touching the clipboard.
			int ItemCount = MyItemArray == null ? MyItemList.Count - 1 : 1;
			if (ItemCount == 0)
			{
				return;
			}
			DataObject Object = new DataObject();
			string[][] ItemArray = new string[ItemCount][];
			if (MyItemArray == null)
			{
				for (int Loop = 1; Loop < MyItemList.Count; Loop++)
				{
					ItemArray[Loop - 1] = MyItemList[Loop];
				}
			}
			else
			{
				ItemArray[0] = MyItemArray;
			}
			Object.SetData("TDFileOpenChangeItem", ItemArray);
			System.Windows.Forms.Clipboard.SetDataObject(Object);
		}

		private void ToolInsert()
		{
			if (!System.Windows.Forms.Clipboard.ContainsData("TDFileOpenChangeItem"))
			{
				return;
			}
			// The clipboard holds a jagged string array in the "TDFileOpenChangeItem" format, as
			// ToolCopy writes it.
			string[][] ItemArray = (string[][])System.Windows.Forms.Clipboard.GetData("TDFileOpenChangeItem");
			if (ItemArray == null || ItemArray.Length == 0)
			{
				return;
			}
			// Returns at the first entry with a null or empty field; entries before it are already
			// appended, and the refresh and Apply below are skipped. Each accepted row gets index
			// MyItemList.Count before the Add, which keeps the indices aligned.
			foreach (string[] Items in ItemArray)
			{
				foreach (string Text in Items)
				{
					if (Text == null || Text == string.Empty)
					{
						return;
					}
				}
				MyListControl.AddTextImageIndex(ReplaceArgs(Items[0]), Symbol_ItemOK, MyItemList.Count);
				MyItemList.Add(Items);
			}
			MyListControl.UpdateList();
			MyListControl.UpdatePaint();
			MyToolApply.Enabled = true;
			MyToolCopy.Enabled = MyItemList.Count < 2 ? false : true;
		}

		/// <summary>
		/// Select is the toggled state of the Setting tool. Leaving editing mode clears the
		/// selection, so Change and Remove cannot later act on a stale MyItemArray or MyItemIndex.
		/// </summary>
		private void ToolSetting(bool Select)
		{
			if (Select)
			{
				MyToolNew.Enabled = true;
			}
			else
			{
				MyToolCopy.Enabled = MyItemList.Count < 2 ? false : true;
				MyToolNew.Enabled = false;
				MyToolChange.Enabled = false;
				MyToolRemove.Enabled = false;
				MyItemArray = null;
				MyItemIndex = -1;
				MyListControl.ClearSelectList();
				MyListControl.UpdatePaint();
			}
			MyMainControl.DrawControl();
		}

		/// <summary>
		/// Opens the setting dialog with empty values. The new row's index is taken before the Add,
		/// so it matches its MyItemList position. The OK icon fits because that dialog enables
		/// Apply only when the executable exists.
		/// </summary>
		private void ToolNew()
		{
			string Execute = string.Empty;
			string Description = string.Empty;
			string Command = string.Empty;
			if (TDFileThumbnailOpenSettingWindow.ShowDialog(ref Description, ref Execute, ref Command))
			{
				MyListControl.AddTextImageIndex(ReplaceArgs(Description), Symbol_ItemOK, MyItemList.Count);
				MyListControl.UpdateList();
				MyListControl.UpdatePaint();

				MyItemList.Add(new string[] { Description, Execute, Command });
				MyToolApply.Enabled = true;
				MyToolCopy.Enabled = MyItemList.Count < 2 ? false : true;
			}
		}

		/// <summary>
		/// Reachable only with a non-default entry selected, since that is the only case where
		/// Change is enabled, so MyItemArray and MyItemIndex are valid here. The edited values
		/// replace the entry at the same index in both the list control and MyItemList.
		/// </summary>
		private void ToolChange()
		{
			string Description = MyItemArray[0];
			string Execute = MyItemArray[1];
			string Command = MyItemArray[2];

			if (TDFileThumbnailOpenSettingWindow.ShowDialog(ref Description, ref Execute, ref Command))
			{
				MyListControl.SelectedItem.ImageIndex = Symbol_ItemOK;
				MyListControl.SetItemText(MyItemIndex, ReplaceArgs(Description));
				MyListControl.UpdateList();
				MyListControl.DrawControl();

				MyItemArray = new string[] { Description, Execute, Command };
				MyItemList[MyItemIndex] = MyItemArray;

				MyToolApply.Enabled = true;
			}
		}

		/// <summary>
		/// Removes the same index from MyItemList and the list control, so later entries shift down
		/// together and stay aligned.
		/// </summary>
		private void ToolRemove()
		{
			MyItemArray = null;
			MyItemList.RemoveAt(MyItemIndex);
			MyListControl.RemoveItemAt(MyItemIndex);
			MyListControl.UpdateList();
			MyListControl.UpdatePaint();
			MyToolApply.Enabled = true;
			MyToolChange.Enabled = false;
			MyToolRemove.Enabled = false;
			MyToolCopy.Enabled = MyItemList.Count < 2 ? false : true;
		}

		#endregion

		#region メインコントロール イベント

		private void MainControl_ClickEvent(bool Down, TDWindowFieldType Type)
		{
			if (Down)
			{
				return;
			}

			switch (Type)
			{
				case TDWindowFieldType.ButtonHelp:
					TDHelpReaderWindow.ShowDialog(TDFileThumbnailLanguage.ThumbnailWindowText[TDFileThumbnailLanguage.ThumbnailWindowTitelStandard], "FileThumbnail.tdhr", "FileOpen");
					break;

				// Closing with unapplied changes asks whether to save them; the window size is
				// stored in every case.
				case TDWindowFieldType.ButtonClose:
					if (MyToolApply.Enabled)
					{
						if (TDMessageLineWindow.ShowQuestion(MyLanguage[TDFileThumbnailLanguage.FileOpenWindowMessageQuestionApply]) == System.Windows.Forms.DialogResult.Yes)
						{
							SetSetting();
						}
					}
					// ウィンドウのサイズを設定
					MySetting.SetInt32("WindowWidth", MyWindow.Device.Width);
					MySetting.SetInt32("WindowHeight", MyWindow.Device.Height);
					break;
			}
		}

		private void MainControl_ToolClickEvent(bool Down, TDMainToolItem Item, int ID)
		{
			if (Down)
			{
				return;
			}
			switch (ID)
			{
				case Symbol_New:
					ToolNew();
					break;

				case Symbol_Change:
					ToolChange();
					break;

				case Symbol_Remove:
					ToolRemove();
					break;

				case Symbol_Copy:
					ToolCopy();
					break;

				case Symbol_Insert:
					ToolInsert();
					break;

				case Symbol_Setting:
					ToolSetting(Item.Select);
					break;

				case Symbol_Apply:
					ToolApply();
					break;
			}
		}

		/// <summary>
		/// Refreshes Insert whenever the clipboard changes, so it reflects data copied from this or
		/// another window.
		/// </summary>
		private void MainControl_ClipboardEvent()
		{
			MyInsertItem = System.Windows.Forms.Clipboard.ContainsData("TDFileOpenChangeItem");
			MyToolInsert.Enabled = MyInsertItem;
			MyMainControl.DrawControl();
		}

		#endregion

		#region リストコントロール イベント

		/// <summary>
		/// In choosing mode, a click picks the entry and ends the dialog with OK after offering to
		/// save pending edits; index 0 picks the default handler. In editing mode, a click only
		/// updates the selection and the tool states.
		/// </summary>
		private void ListControl_ItemSelect(bool Selected, int Index, ITDListItem Item)
		{
			if (!MyToolSetting.Select)
			{
				if (Item == null)
				{
					return;
				}
				if (MyToolApply.Enabled)
				{
					if (TDMessageLineWindow.ShowQuestion(MyLanguage[TDFileThumbnailLanguage.FileOpenWindowMessageQuestionApply]) == System.Windows.Forms.DialogResult.Yes)
					{
						SetSetting();
					}
				}
				if (Index == 0)
				{
					MyItemArray = null;
				}
				else
				{
					MyItemArray = MyItemList[Index];
				}
				// ウィンドウのサイズを設定
				MySetting.SetInt32("WindowWidth", MyWindow.Device.Width);
				MySetting.SetInt32("WindowHeight", MyWindow.Device.Height);
				MyWindow.Device.SetDialogResult(DialogResult.OK);
			}
			else
			{
				// A null item means the selection was cleared.
				if (Item == null)
				{
					MyToolChange.Enabled = false;
					MyToolRemove.Enabled = false;
					MyToolCopy.Enabled = MyItemList.Count < 2 ? false : true;
					MyItemArray = null;
					MyItemIndex = -1;
					MyMainControl.UpdatePaint();
					return;
				}
				if (!Selected)
				{
					return;
				}
				// The default entry cannot be changed, removed or copied.
				if (Index == 0)
				{
					MyToolChange.Enabled = false;
					MyToolRemove.Enabled = false;
					MyToolCopy.Enabled = false;
					MyItemArray = null;
				}
				else
				{
					MyToolChange.Enabled = true;
					MyToolRemove.Enabled = true;
					MyToolCopy.Enabled = true;
					MyItemArray = MyItemList[Index];
				}
				MyItemIndex = Index;
				MyMainControl.UpdatePaint();
			}
		}

		#endregion

		#region 静的メソッド

		/// <summary>
		/// Turns an extension into its setting key, prefixing "_" when it starts with a digit; for
		/// example, "7z" becomes "_7z". Text must be non-empty, so callers substitute "Empty"
		/// first.
		/// </summary>
		public static string GetExtention(string Text)
		{
			if (char.IsNumber(Text[0]))
			{
				return "_" + Text;
			}
			else
			{
				return Text;
			}
		}

		/// <summary>
		/// Reports whether a setting key exists for the file's extension. It creates the cached
		/// window when needed, only to reach its setting module.
		/// </summary>
		public static bool ContainsItem(string FilePath)
		{
			if (MyOpenWindow == null)
			{
				MyOpenWindow = new TDFileThumbnailOpenWindow();
				MyOpenWindow.MyWindow.KeepAlive = true;
			}

			string Extention = IOFile.GetExtensionWithoutPoint(FilePath).ToLower();
			if (Extention == string.Empty)
			{
				Extention = "Empty";
			}
			return MyOpenWindow.MySetting.ContainsItem(GetExtention(Extention));
		}

		/// <summary>
		/// Returns false with Path and Command unchanged unless an entry was picked. For the
		/// default entry Path is the file itself and Command is empty. Otherwise Path is the stored
		/// executable and Command is the stored template expanded for FilePath; for example,
		/// "\"%f\"" becomes the quoted full path.
		/// </summary>
		public static bool ShowDialog(string FilePath, ref string Path, ref string Command)
		{
			if (MyOpenWindow != null)
			{
				MyOpenWindow.Install(FilePath);
			}
			else
			{
				MyOpenWindow = new TDFileThumbnailOpenWindow();
				MyOpenWindow.MyWindow.KeepAlive = true;
				MyOpenWindow.Install(FilePath);
			}

			if (MyOpenWindow.MyWindow.ShowDialog() == DialogResult.OK)
			{
				if (MyOpenWindow.MyItemArray == null)
				{
					Path = FilePath;
					Command = string.Empty;
				}
				else
				{
					Path = MyOpenWindow.MyItemArray[1];
					Command = MyOpenWindow.ReplaceArgs(MyOpenWindow.MyItemArray[2]);
				}
				return true;
			}
			return false;
		}
		#endregion
	}
}
