/*
 * Runs a modal save dialog where the user picks a target folder, file name and format, with an
 * optional backup rename of an existing file and an optional split size. The static ShowDialog
 * keeps one instance alive across calls. The constructor lays out the panel once, and each call
 * runs Install to load a TDThumbnailSaveArgs into the controls. That args object is the shared
 * state: every handler writes the edited path, name, format index, backup and split choices back
 * into it. Per-format size results are cached in two arrays sized to the format list.
 */
using System;
using System.IO;
using System.Drawing;
using IOSystem;
using TDDraw;

namespace TDDrawUser
{
  public class TDThumbnailSaveWindow
  {
    /// <summary>
    /// Single instance reused by ShowDialog; it is created on the first call with KeepAlive set, so
    /// later calls only reload the arguments through Install.
    /// </summary>
    private static TDThumbnailSaveWindow MySaveWindow;

    private TDWindowUser MyWindow;
    private TDMainFrameControl MyMainControl;
    private TDMainToolItem MySaveItem;

    private TDPanelControl MyPanel;
    private TDLabelControl MyBackupLabel;
    private TDLabelControl MySizeLabel;
    private TDLabelControl MySplitLabel;

    private TDValueControl MyPathValue;
    private TDValueControl MyNameValue;
    private TDValueControl MyBackupValue;
    private TDValueControl MySplitValue;

    private TDButtonControl MyFolderButton;
    private TDButtonControl MyFileButton;
    private TDButtonControl MyRefreshButton;

    private TDCheckedControl MyBackupChecked;
    private TDCheckedControl MySplitChecked;

    private TDGroupControl MyGroup;
    /// <summary>
    /// Top Y of the group being built, recorded by SetGroupTop or SetGroupBottom; the SetGroupEnd
    /// variants take the group height as MyLineY minus this value.
    /// </summary>
    private int MyGroupY;
    private System.Windows.Forms.Padding MyPadding;
    /// <summary>
    /// Layout cursor while building the panel: MyLineX and MyLineY are the next insert position,
    /// while MyLineWidth and MyLineHeight only grow to the widest and lowest extent reached and end
    /// up as the window size.
    /// </summary>
    private int MyLineX;
    private int MyLineY;
    private int MyLineWidth;
    private int MyLineHeight;
    private int MyGroupDistanceX;
    private TDColumnControl MyColumn;

    private Size MyWindowSize;
    private Size MyWindowMinimumSize;

    private TDDrawImage MyImage;
    private TDSetting MySetting;
    private string[] MyLanguage;

    /// <summary>
    /// Per-format caches indexed by Arguments.FormatIndex and reallocated in Install to
    /// FormatList.Count; UpdateSize hands the cached values to Arguments.Update and stores what
    /// comes back, so returning to a format reuses its earlier results.
    /// </summary>
    private long[] MyFileSizeArray;
    private long[] MySplitMinSizeArray;

    public TDWindowUser WindowUser
      { get { return this.MyWindow; } }

    public TDThumbnailSaveArgs Arguments { get; set; }

    /// <summary>
    /// The panel must be built before the main control, because InstallMainControl reads the
    /// minimum size computed by the panel layout and hosts MyPanel; the window is created last
    /// since it needs both the control and the sizes.
    /// </summary>
    public TDThumbnailSaveWindow()
    {
      this.MyLanguage = TDFileThumbnailLanguage.ThumbnailSaveWindowText;
      this.MySetting = TDSetting.GetModuleAlways("TDThumbnailSaveWindow");
      this.MyImage = TDGlobalSetting.ZoomImage(Properties.Resources.ImageThumbnailSaveWindowSmall, Properties.Resources.ImageThumbnailSaveWindowMiddle, Properties.Resources.ImageThumbnailSaveWindowLarge, 20, 20);
      this.MyGroupDistanceX = TDGlobalSetting.ZoomInt32(5);

      this.InstallPanelControl();
      this.InstallMainControl();

      this.MyWindow = new TDWindowUser("");
      this.MyWindow.ShowIcon = false;
      this.MyWindow.ShowInTaskbar = false;
      this.MyWindow.Device.MainControl = this.MyMainControl;
      this.MyWindow.Device.MinimumSize = this.MyWindowMinimumSize;
      this.MyWindow.Device.Region = this.MyMainControl.Region;
      this.MyWindow.Device.ResizeWindow(0, 0, this.MyWindowSize.Width, this.MyWindowSize.Height);
    }

    /// <summary>
    /// Picks the unit by powers of 1024 and divides by it: 1023 gives "1023 Bytes", 1536 gives 1.5
    /// and "1.5 KB", and 1048576 gives 1.0, which the "#,#.#" format prints as "1 MB". Zero or
    /// negative input returns "0 Byte".
    /// </summary>
    private string GetByteString(long ByteSize)
    {
      if (ByteSize <= 0)
        return "0 Byte";
      else if (ByteSize < 1024)
        return ByteSize + " Bytes";
      else if (ByteSize < 1048576)
      {
        double Size = ByteSize / 1024.0;
        return Size.ToString("#,#.#") + " KB";
      }
      else if (ByteSize < 1073741824)
      {
        double Size = ByteSize / 1048576.0;
        return Size.ToString("#,#.#") + " MB";
      }
      else
      {
        double Size = ByteSize / 1073741824.0;
        return Size.ToString("#,#.#") + " GB";
      }
    }

    /// <summary>
    /// Walks up the parent directories until one exists and returns it; the given path itself is
    /// never tested, only its ancestors. The loop also ends once the path has been reduced to an
    /// empty string, and null input returns empty.
    /// </summary>
    private string GetFolder(string FilePath)
    {
      if (FilePath == null)
        return string.Empty;

      while (FilePath != string.Empty)
      {
        FilePath = IOFile.GetDirectoryName(FilePath);
        if (IODirectory.Exists(FilePath))
          break;
      }

      return FilePath;
    }

    /// <summary>
    /// Starts a top-anchored group at the current MyLineY and moves MyLineX to the group width plus
    /// the spacing, where the content starts. It returns the Y just below the group's top border
    /// padding, which is the first content line.
    /// </summary>
    private int SetGroupTop(int LanguageIndex)
    {
      this.MyGroup = new TDGroupControl(true, this.MyPadding.Left, this.MyLanguage[LanguageIndex], null, TDDrawColorStyle.BackgroundPanel, TDDrawColor.GreenLight);
      this.MyGroup.TextColor = 0xFF004000;
      this.MyGroupY = this.MyLineY;
      this.MyLineX = this.MyGroup.Width + this.MyGroupDistanceX;

      return this.MyLineY + this.MyGroup.BorderPadding.Top;
    }

    /// <summary>
    /// Same setup as SetGroupTop, but it returns MyLineY plus the group's default height minus its
    /// bottom border padding. The bottom groups call it with MyLineY at 0, so the result is the
    /// content height inside the group.
    /// </summary>
    private int SetGroupBottom(int LanguageIndex)
    {
      this.MyGroup = new TDGroupControl(true, this.MyPadding.Left, this.MyLanguage[LanguageIndex], null, TDDrawColorStyle.BackgroundPanel, TDDrawColor.GreenLight);
      this.MyGroup.TextColor = 0xFF004000;
      this.MyGroupY = this.MyLineY;
      this.MyLineX = this.MyGroup.Width + this.MyGroupDistanceX;

      return this.MyLineY + this.MyGroup.Height - this.MyGroup.BorderPadding.Bottom;
    }

    /// <summary>
    /// Closes a top-anchored group: its height spans from MyGroupY to the current MyLineY, it is
    /// placed at a fixed point and MyLineHeight is extended. MyLineY is returned unchanged so the
    /// caller continues below the group.
    /// </summary>
    private int SetGroupEnd()
    {
      this.MyGroup.Height = this.MyLineY - this.MyGroupY;
      this.MyPanel.AddControl(true, 0, this.MyGroup, new Point(0, this.MyGroupY), this.MyGroup.Height);

      if (this.MyLineHeight < this.MyGroupY + this.MyGroup.Height)
        this.MyLineHeight = this.MyGroupY + this.MyGroup.Height;

      return this.MyLineY;
    }

    /// <summary>
    /// Closes the group that holds the format list. It passes Bottom as the bottom offset, as
    /// SetExtentionColumn does for the list, so the group follows the panel's height instead of
    /// keeping a fixed one.
    /// </summary>
    private int SetGroupEndSize(int Bottom)
    {
      this.MyGroup.Height = this.MyLineY - this.MyGroupY;
      this.MyPanel.AddControl(true, 0, this.MyGroupY, 0, Bottom, this.MyGroup);

      if (this.MyLineHeight < this.MyGroupY + this.MyGroup.Height)
        this.MyLineHeight = this.MyGroupY + this.MyGroup.Height;

      return this.MyLineY;
    }

    /// <summary>
    /// Closes a bottom-anchored group, placed with a bottom offset of its own height plus Bottom.
    /// It returns Bottom plus that height as the offset for the next group stacked above. For
    /// example, Bottom 5 and height 40 give 45, and the caller then adds AddY.
    /// </summary>
    private int SetGroupEnd(int Bottom)
    {
      this.MyGroup.Height = this.MyLineY - this.MyGroupY;
      this.MyPanel.AddControl(true, TDHorizontalAlignment.Left, TDVerticalAlignment.Bottom, TDHorizontalAlignment.Right, TDVerticalAlignment.Nothing, 0, this.MyGroup.Height + Bottom, 0, 0, this.MyGroup, this.MyGroup.Size);

      return Bottom + this.MyGroup.Height;
    }

    /// <summary>
    /// Puts the folder button, the file button and then the path field on one line; the path field
    /// stretches to the right padding. The caller uses only the returned Height to advance MyLineY.
    /// </summary>
    private Size SetFilePath()
    {
      this.MyFolderButton = new TDButtonControl(true, this.MyImage, TDGlobalSetting.ZoomSize(20, 20), 0);
      this.MyFolderButton.TipText = this.MyLanguage[TDFileThumbnailLanguage.ThumbnailSaveWindowTipButtonFolder];
      this.MyFolderButton.ButtonClick += new TDButtonControl.ButtonClickHandler(FolderButton_ButtonClick);
      this.MyPanel.AddControl(true, this.MyFolderButton, new Point(this.MyLineX, this.MyLineY), this.MyFolderButton.Size);

      this.MyFileButton = new TDButtonControl(true, this.MyImage, TDGlobalSetting.ZoomSize(20, 20), 1);
      this.MyFileButton.TipText = this.MyLanguage[TDFileThumbnailLanguage.ThumbnailSaveWindowTipButtonFile];
      this.MyFileButton.ButtonClick += new TDButtonControl.ButtonClickHandler(FileButton_ButtonClick);
      this.MyPanel.AddControl(true, this.MyFileButton, new Point(this.MyLineX + this.MyFolderButton.Width, this.MyLineY), this.MyFileButton.Size);

      this.MyPathValue = new TDValueControl();
      this.MyPathValue.SetValue(true, false, false, TypeCode.String, "123456789012345678901234567890123456789012345678901234567890123456789", null, short.MaxValue, null, null);
      this.MyPathValue.SetButtonVisible(false, false, false, false, false);
      this.MyPathValue.FormatString = IODirectory.InvalidPathWithSeparator;
      this.MyPathValue.UseStringEmpty = false;
      this.MyPathValue.UsePressEnter = false;
      // Lost focus commits the edited path into Arguments; the changed event only flags invalid
      // input while the user is typing.
      this.MyPathValue.LostFocusEvent += new TDValueControl.LostFocusHandler(PathValue_LostFocusEvent);
      this.MyPathValue.ChangedEvent += new TDValueControl.ChangedHandler(PathValue_ChangedEvent);
      this.MyPanel.AddControl(true, this.MyPadding.Right, this.MyPathValue, new Point(this.MyLineX + this.MyFolderButton.Width + this.MyFileButton.Width, this.MyLineY), this.MyPathValue.Height);

      if (this.MyLineWidth < this.MyLineX + this.MyFolderButton.Width + this.MyPathValue.Width)
        this.MyLineWidth = this.MyLineX + this.MyFolderButton.Width + this.MyPathValue.Width;

      if (this.MyLineHeight < this.MyLineY + this.MyPathValue.Height)
        this.MyLineHeight = this.MyLineY + this.MyPathValue.Height;

      return new Size(this.MyPathValue.Width + this.MyFolderButton.Width, this.MyPathValue.Height);
    }

    /// <summary>
    /// A single name field stretching to the right padding, with its length limited by
    /// IOFile.MaxFileLength. Its changed event validates the input and its lost-focus event commits
    /// it, as with the path field.
    /// </summary>
    private Size SetFileName()
    {
      this.MyNameValue = new TDValueControl();
      this.MyNameValue.SetValue(true, false, false, TypeCode.String, "123456789012345678901234567890123456789012345678901234567890123456789", null, IOFile.MaxFileLength, null, null);
      this.MyNameValue.SetButtonVisible(false, false, false, false, false);
      this.MyNameValue.FormatString = IOFile.InvalidFileName;
      this.MyNameValue.UseStringEmpty = true;
      this.MyNameValue.UsePressEnter = false;
      this.MyNameValue.LostFocusEvent += new TDValueControl.LostFocusHandler(NameValue_LostFocusEvent);
      this.MyNameValue.ChangedEvent += new TDValueControl.ChangedHandler(NameValue_ChangedEvent);
      this.MyPanel.AddControl(true, this.MyPadding.Right, this.MyNameValue, new Point(this.MyLineX, this.MyLineY), this.MyNameValue.Height);

      if (this.MyLineWidth < this.MyLineX + this.MyNameValue.Width)
        this.MyLineWidth = this.MyLineX + this.MyNameValue.Width;

      if (this.MyLineHeight < this.MyLineY + this.MyNameValue.Height)
        this.MyLineHeight = this.MyLineY + this.MyNameValue.Height;

      return new Size(this.MyNameValue.Width, this.MyNameValue.Height);
    }

    /// <summary>
    /// Creates the format list with three column headers; the rows are filled later in Install from
    /// Arguments.FormatList. The list stretches down to Bottom. The returned height, the header
    /// plus ten rows, only feeds MyLineHeight and therefore the minimum window height.
    /// </summary>
    private Size SetExtentionColumn(int Bottom)
    {
      this.MyColumn = new TDColumnControl();
      this.MyColumn.UseNoUnselected = true;
      this.MyColumn.SelectEvent += new TDColumnControl.ClickHandler(Column_SelectEvent);
      this.MyColumn.AddColumnItem(new TDColumnItem(TDColumnStyleFlags.Text, this.MyLanguage[TDFileThumbnailLanguage.ThumbnailSaveWindowColumnName], null));
      this.MyColumn.AddColumnItem(new TDColumnItem(TDColumnStyleFlags.Text, " ", null));
      this.MyColumn.AddColumnItem(new TDColumnItem(TDColumnStyleFlags.Number, this.MyLanguage[TDFileThumbnailLanguage.ThumbnailSaveWindowColumnDescription], null));
      this.MyColumn.ColumnAutoSize();
      this.MyColumn.UpdateList();
      // Column_SelectEvent is the handler that changes the format, by rewriting the name and path
      // to the selected row's extension Tag.
      this.MyPanel.AddControl(true, this.MyLineX, this.MyLineY, this.MyPadding.Right, Bottom, this.MyColumn);

      int Height = this.MyColumn.ColumnHeight + (this.MyColumn.RowHeight * 10);
      if (this.MyLineHeight < this.MyLineY + Height)
        this.MyLineHeight = this.MyLineY + Height;

      return new Size(0, Height);
    }

    /// <summary>
    /// Lays out the checkbox, label and text field left to right. Each is bottom-anchored at an
    /// offset of its own height plus Bottom, the same anchoring SetGroupEnd(int) uses, and MyLineX
    /// advances past each. The text field alone also stretches to the right padding.
    /// </summary>
    private void SetBackup(int Bottom)
    {
      this.MyBackupChecked = new TDCheckedControl(true, true, TDControlStyle.Button, this.MyLanguage[TDFileThumbnailLanguage.ThumbnailSaveWindowCheckedBackup], this.MyLanguage[TDFileThumbnailLanguage.ThumbnailSaveWindowTipCheckedBackup]);
      this.MyBackupChecked.CheckedChanged += new TDCheckedControl.CheckedChangedHandler(BackupChecked_CheckedChanged);
      this.MyPanel.AddControl(true, TDHorizontalAlignment.Left, TDVerticalAlignment.Bottom, this.MyLineX, this.MyBackupChecked.Height + Bottom, this.MyBackupChecked, this.MyBackupChecked.Size);
      this.MyLineX += this.MyBackupChecked.Width + TDGlobalSetting.ZoomInt32(5);

      this.MyBackupLabel = new TDLabelControl(true, TDControlStyle.Button, this.MyLanguage[TDFileThumbnailLanguage.ThumbnailSaveWindowLabelBackup], this.MyLanguage[TDFileThumbnailLanguage.ThumbnailSaveWindowTipLabelBackup]);
      this.MyPanel.AddControl(true, TDHorizontalAlignment.Left, TDVerticalAlignment.Bottom, this.MyLineX, this.MyBackupLabel.Height + Bottom, this.MyBackupLabel, this.MyBackupLabel.Size);
      this.MyLineX += this.MyBackupLabel.Width;

      this.MyBackupValue = new TDValueControl();
      this.MyBackupValue.SetValue(true, false, false, TypeCode.String, "1234567890123456789", null, 50, null, null);
      this.MyBackupValue.SetButtonVisible(false, false, false, false, false);
      // The backup text also rejects ".", on top of the characters invalid in a file name.
      this.MyBackupValue.FormatString = IOFile.InvalidFileName + ".";
      this.MyBackupValue.UseStringEmpty = false;
      this.MyBackupValue.UsePressEnter = false;
      this.MyBackupValue.LostFocusEvent += new TDValueControl.LostFocusHandler(BackupValue_LostFocusEvent);
      this.MyPanel.AddControl(true, TDHorizontalAlignment.Left, TDVerticalAlignment.Bottom, TDHorizontalAlignment.Right, TDVerticalAlignment.Nothing, this.MyLineX, this.MyBackupValue.Height + Bottom, this.MyPadding.Right, 0, this.MyBackupValue, this.MyBackupValue.Size);
      this.MyLineX += this.MyBackupValue.Width;

      if (this.MyLineWidth < this.MyLineX)
        this.MyLineWidth = this.MyLineX;
    }

    /// <summary>
    /// Lays out the size label, refresh button, split checkbox, split value and "MB" label in one
    /// bottom-anchored row, in the same way as SetBackup. The size label's unknown text is padded
    /// with PadLeft(10) before its Width is read to advance MyLineX.
    /// </summary>
    private void SetFileSize(int Bottom)
    {
      this.MySizeLabel = new TDLabelControl(true, TDControlStyle.Button, this.MyLanguage[TDFileThumbnailLanguage.ThumbnailSaveWindowLabelSizeUnknown].PadLeft(10), this.MyLanguage[TDFileThumbnailLanguage.ThumbnailSaveWindowTipLabelSize]);
      this.MyPanel.AddControl(true, TDHorizontalAlignment.Left, TDVerticalAlignment.Bottom, this.MyLineX, this.MySizeLabel.Height + Bottom, this.MySizeLabel, this.MySizeLabel.Size);
      this.MyLineX += this.MySizeLabel.Width;

      this.MyRefreshButton = new TDButtonControl(true, this.MyImage, TDGlobalSetting.ZoomSize(20, 20), 2);
      this.MyRefreshButton.TipText = this.MyLanguage[TDFileThumbnailLanguage.ThumbnailSaveWindowTipButtonRefresh];
      this.MyRefreshButton.ButtonClick += new TDButtonControl.ButtonClickHandler(RefreshButton_ButtonClick);
      this.MyPanel.AddControl(true, TDHorizontalAlignment.Left, TDVerticalAlignment.Bottom, this.MyLineX, this.MyRefreshButton.Height + Bottom, this.MyRefreshButton, this.MyRefreshButton.Size);
      this.MyLineX += this.MyRefreshButton.Width + TDGlobalSetting.ZoomInt32(10);

      this.MySplitChecked = new TDCheckedControl(true, true, TDControlStyle.Button, this.MyLanguage[TDFileThumbnailLanguage.ThumbnailSaveWindowCheckedSplit], this.MyLanguage[TDFileThumbnailLanguage.ThumbnailSaveWindowTipCheckedSplit]);
      this.MySplitChecked.CheckedChanged += new TDCheckedControl.CheckedChangedHandler(SplitChecked_CheckedChanged);
      this.MyPanel.AddControl(true, TDHorizontalAlignment.Left, TDVerticalAlignment.Bottom, this.MyLineX, this.MySplitChecked.Height + Bottom, this.MySplitChecked, this.MySplitChecked.Size);
      this.MyLineX += this.MySplitChecked.Width;

      this.MySplitValue = new TDValueControl();
      this.MySplitValue.SetValue(true, false, false, TypeCode.Int32, "2000", 1, 2000, null, null);
      this.MySplitValue.SetButtonVisible(false, false, false, false, false);
      this.MySplitValue.LostFocusEvent += new TDValueControl.LostFocusHandler(SplitValue_LostFocusEvent);
      this.MyPanel.AddControl(true, TDHorizontalAlignment.Left, TDVerticalAlignment.Bottom, this.MyLineX, this.MySplitValue.Height + Bottom, this.MySplitValue, this.MySplitValue.Size);
      this.MyLineX += this.MySplitValue.Width;

      // The tooltip gives the factor 1048576 that UpdateSize and SplitValue_LostFocusEvent use to
      // convert between the megabytes shown and the bytes stored.
      this.MySplitLabel = new TDLabelControl(true, TDControlStyle.Button, "MB", "1 Megabyte = 1.048.576 Bytes");
      this.MyPanel.AddControl(true, TDHorizontalAlignment.Left, TDVerticalAlignment.Bottom, this.MyLineX, this.MySplitLabel.Height + Bottom, this.MySplitLabel, this.MySplitLabel.Size);
      this.MyLineX += this.MySplitLabel.Width;

      if (this.MyLineWidth < this.MyLineX)
        this.MyLineWidth = this.MyLineX;
    }

    /// <summary>
    /// Finds the first format whose Tag string equals the extension exactly, using the
    /// case-sensitive string ==. It selects that row and stores its index. With no match,
    /// FormatIndex and the list selection stay as they were.
    /// </summary>
    private void SetColumnSelect(string Extention)
    {
      int SelectIndex = -1;
      for (int i = 0; i < this.Arguments.FormatList.Count; i++)
      {
        if ((string)this.Arguments.FormatList[i].Tag == Extention)
        {
          SelectIndex = i;
          break;
        }
      }

      if (SelectIndex == -1)
        return;

      this.Arguments.FormatIndex = SelectIndex;
      this.MyColumn.SelectRow(true, this.Arguments.FormatList[SelectIndex]);
      this.MyColumn.DrawControl();
    }

    /// <summary>
    /// Renames the existing file at Arguments.FilePath out of the way before saving. If the
    /// extension comes back as ".png", "Photo.png" with backup text "Backup" first becomes "Photo
    /// Backup.png". If that rename fails it tries "Photo Backup (1).png" up to "(9999)". It returns
    /// false only when every attempt fails.
    /// </summary>
    private bool SetFileRename()
    {
      string MovePath = this.Arguments.FilePath;
      string Backup = this.Arguments.BackupText;

      int BackupID = 1;
      string Name = IOFile.GetFileNameWithoutExtension(MovePath);
      string NameEx = IOFile.GetFileNameExtension(MovePath);
      string NewName = Name + " " + Backup + NameEx;
      if (IOFile.Rename(NewName, MovePath) == false)
      {
        while (BackupID < 10000)
        {
          NewName = Name + " " + Backup + " (" + BackupID + ")" + NameEx;
          if (IOFile.Rename(NewName, MovePath) == true)
            return true;

          BackupID++;
        }

        return false;
      }

      return true;
    }

    /// <summary>
    /// The backup controls are enabled only when Arguments.UseBackup is set and a file already
    /// exists at Arguments.FilePath. Each branch returns early when the checkbox already has the
    /// target state, so nothing is redrawn then. Paint false skips the redraw; Install uses this
    /// before drawing the whole frame.
    /// </summary>
    private void EnabledBackup(bool Paint)
    {
      if (this.Arguments.UseBackup == false)
      {
        if (this.MyBackupChecked.Enabled == false)
          return;

        this.MyBackupChecked.Enabled = false;
        this.MyBackupLabel.Enabled = false;
        this.MyBackupValue.Enabled = false;
      }
      else
      {
        if (IOFile.Exists(this.Arguments.FilePath) == true)
        {
          if (this.MyBackupChecked.Enabled == true)
            return;

          this.MyBackupChecked.Enabled = true;
          this.MyBackupLabel.Enabled = true;
          this.MyBackupValue.Enabled = true;
        }
        else
        {
          if (this.MyBackupChecked.Enabled == false)
            return;

          this.MyBackupChecked.Enabled = false;
          this.MyBackupLabel.Enabled = false;
          this.MyBackupValue.Enabled = false;
        }
      }

      if (Paint == false)
        return;

      this.MyBackupChecked.DrawControl();
      this.MyBackupLabel.DrawControl();
      this.MyBackupValue.DrawControl();
    }

    /// <summary>
    /// Asks Arguments.Update for the current format's size data, passing and then storing the
    /// cached values. It sets the size label and refresh button, then converts the split size
    /// between bytes and whole megabytes. The refresh button is enabled only when Update allows it.
    /// </summary>
    private void UpdateSize(bool Paint, TDThumbnailSaveUpdateType Type)
    {
      TDThumbnailSaveUpdate Update = this.Arguments.Update(Type, this.MyFileSizeArray[this.Arguments.FormatIndex], this.MySplitMinSizeArray[this.Arguments.FormatIndex]);
      this.MyFileSizeArray[this.Arguments.FormatIndex] = Update.FileSize;
      this.MySplitMinSizeArray[this.Arguments.FormatIndex] = Update.SplitMinSize;

      if (Update.UseFileSize == true)
      {
        this.MyRefreshButton.Enabled = Update.UseFileSizeRefresh;

        this.MySizeLabel.Enabled = true;
        // A size of zero or less counts as unknown, so the label shows the unknown text instead of
        // "0 Byte".
        if (Update.FileSize > 0)
          this.MySizeLabel.Text = this.GetByteString(Update.FileSize);
        else
          this.MySizeLabel.Text = this.MyLanguage[TDFileThumbnailLanguage.ThumbnailSaveWindowLabelSizeUnknown];
      }
      else
      {
        this.MyRefreshButton.Enabled = false;

        this.MySizeLabel.Enabled = false;
        this.MySizeLabel.Text = this.MyLanguage[TDFileThumbnailLanguage.ThumbnailSaveWindowLabelSizeUnknown];
      }

      if (Update.UseSplitSize == true)
      {
        this.MySplitChecked.Enabled = true;
        this.MySplitChecked.Checked = this.Arguments.SplitSelect;

        this.MySplitLabel.Enabled = this.Arguments.SplitSelect;

        // SplitSize is rounded up to whole megabytes: 1500000 bytes is 1 MB by integer division,
        // the check below finds a remainder, and it becomes 2.
        long SplitMegabyte = this.Arguments.SplitSize / 1048576;
        // The minimum is always above the floor, even for an exact multiple: 3000000 bytes gives 2
        // + 1 = 3 MB, and 1048576 gives 2 MB.
        long SplitMinMegabyte = (Update.SplitMinSize / 1048576) + 1;

        if (SplitMegabyte * 1048576 != this.Arguments.SplitSize)
          SplitMegabyte++;

        if (SplitMinMegabyte < 1)
          SplitMinMegabyte = 1;

        if (SplitMinMegabyte > int.MaxValue)
          SplitMinMegabyte = int.MaxValue;

        // A split size of zero means none has been set, so it defaults to 1000 MB; the default is
        // still raised to the minimum below.
        if (SplitMegabyte == 0)
          SplitMegabyte = 1000;

        // Continuing the example, 2 MB is below the 3 MB minimum and becomes 3, so SplitSize is
        // written back as 3145728 bytes.
        if (SplitMegabyte < SplitMinMegabyte)
          SplitMegabyte = SplitMinMegabyte;

        if (SplitMegabyte > int.MaxValue)
          SplitMegabyte = int.MaxValue;

        this.MySplitValue.SetValue(this.Arguments.SplitSelect, false, false, TypeCode.Int32, (int)SplitMegabyte, 0, null, null, null);

        // The byte values written back are whole multiples of 1048576. This lets
        // SplitValue_LostFocusEvent compare against the cached minimum and divide back without a
        // remainder.
        this.Arguments.SplitSize = SplitMegabyte * 1048576;
        this.Arguments.UseSplitSize = this.Arguments.SplitSelect;
        this.MySplitMinSizeArray[this.Arguments.FormatIndex] = SplitMinMegabyte * 1048576;
      }
      else
      {
        this.MySplitChecked.Enabled = false;

        this.MySplitLabel.Enabled = false;

        // SplitSelect is kept as the user left it while UseSplitSize is turned off, so the choice
        // comes back when a format that allows splitting is selected again.
        this.MySplitChecked.Checked = this.Arguments.SplitSelect;

        this.MySplitValue.SetValue(false, false, false, TypeCode.Int32, 1000, 0, null, null, null);

        this.Arguments.UseSplitSize = false;
      }

      if (Paint == true)
        this.MyPanel.DrawControl();
    }

    /// <summary>
    /// Builds the frame with the save tool button and hooks its close, click and tool events. It
    /// must run after InstallPanelControl because it hosts MyPanel and starts from the panel's
    /// minimum size. The stored window size is read with that minimum as default and lower bound
    /// and 16000 as upper bound.
    /// </summary>
    private void InstallMainControl()
    {
      this.MyMainControl = new TDMainFrameControl(true, true, false, false, 200);
      this.MyMainControl.UseButtonApply = false;
      this.MyMainControl.UseButtonMaximum = false;
      this.MyMainControl.UseButtonMinimum = false;
      this.MyMainControl.CloseEvent += new TDMainFrameControl.CloseHandle(MainControl_CloseEvent);
      this.MyMainControl.ClickEvent += new TDMainFrameControl.ClickHandle(MainControl_ClickEvent);
      this.MyMainControl.ToolClickEvent += new TDMainFrameControl.ToolClickHandle(MainControl_ToolClickEvent);

      this.MyMainControl.ToolImage = this.MyImage;
      this.MyMainControl.ToolImageSize = TDGlobalSetting.ZoomSize(20, 20);

      this.MySaveItem = this.MyMainControl.AddToolImageTextButton(true, false, 0, 3, this.MyLanguage[TDFileThumbnailLanguage.ThumbnailSaveWindowButtonSave], 0xFFD45714, null);

      this.MyWindowMinimumSize.Width += this.MyMainControl.BorderSize.Width;
      this.MyWindowMinimumSize.Height += this.MyMainControl.BorderSize.Height;

      int WindowWidth = this.MySetting.GetInt32("WindowWidth", this.MyWindowMinimumSize.Width, 16000, this.MyWindowMinimumSize.Width);
      int WindowHeight = this.MySetting.GetInt32("WindowHeight", this.MyWindowMinimumSize.Height, 16000, this.MyWindowMinimumSize.Height);

      // The border-adjusted minimum only bounds the stored width and height; it is then replaced
      // by the frame's own MinimumSize, which the constructor gives the window.
      this.MyWindowMinimumSize = this.MyMainControl.MinimumSize;
      this.MyWindowSize = new Size(WindowWidth, WindowHeight);
      this.MyWindowSize = TDWindowUser.GetReferenceWindowSize(this.MyWindowSize, this.MyWindowMinimumSize, 20);

      this.MyMainControl.MainControl = this.MyPanel;
    }

    /// <summary>
    /// Lays out four groups. Backup and file size are stacked upward from the panel bottom, with
    /// Bottom accumulating their heights. File path and then file name with the format list follow
    /// downward from the top. The name group stretches down to Bottom, so the format list takes any
    /// extra window height.
    /// </summary>
    private void InstallPanelControl()
    {
      this.MyPanel = new TDPanelControl();
      this.MyPadding = TDGlobalSetting.ZoomPadding(10, 0, 10, 5);
      int AddY = TDGlobalSetting.ZoomInt32(5);
      int AddBottom = TDGlobalSetting.ZoomInt32(5);

      // Backup
      int Bottom = this.MyPadding.Bottom;
      this.MyLineX = this.MyPadding.Left;
      // MyLineY starts at 0 so MyGroupY is 0 and SetGroupEnd(int) gets the group height as
      // MyLineY: the default group height minus its bottom border padding plus AddBottom.
      this.MyLineY = 0;
      this.MyLineY = this.SetGroupBottom(TDFileThumbnailLanguage.ThumbnailSaveWindowGroupBackup);
      this.MyLineY += AddBottom;
      this.SetBackup(Bottom + AddBottom);
      // Bottom becomes the distance from the panel bottom to the top of this group, plus AddY
      // spacing before the next group.
      Bottom = this.SetGroupEnd(Bottom) + AddY;

      // FileSize
      this.MyLineX = this.MyPadding.Left;
      this.MyLineY = 0;
      this.MyLineY = this.SetGroupBottom(TDFileThumbnailLanguage.ThumbnailSaveWindowGroupFileSize);
      this.MyLineY += AddBottom;
      this.SetFileSize(Bottom + AddBottom);
      Bottom = this.SetGroupEnd(Bottom) + AddY;

      // FilePath
      this.MyLineX = this.MyPadding.Left;
      // SetGroupTop takes the current MyLineY as the group's top, so this value is needed before
      // the call that overwrites it.
      this.MyLineY = this.MyPadding.Top;
      this.MyLineY = this.SetGroupTop(TDFileThumbnailLanguage.ThumbnailSaveWindowGroupFilePath);
      this.MyLineY += this.SetFilePath().Height + AddBottom;
      this.MyLineY = this.SetGroupEnd() + AddY;

      // FileName
      this.MyLineX = this.MyPadding.Left;
      // The name group is left open here and also encloses the format list, then it is closed with
      // SetGroupEndSize.
      this.MyLineY = this.SetGroupTop(TDFileThumbnailLanguage.ThumbnailSaveWindowGroupFileName);
      this.MyLineY += this.SetFileName().Height + AddBottom;

      // Extention
      this.MyLineX = this.MyPadding.Left;
      // The list's bottom offset adds the group's bottom border and AddBottom to Bottom, so the
      // list ends inside the name group, whose own bottom offset is Bottom.
      this.MyLineY += this.SetExtentionColumn(Bottom + this.MyGroup.BorderPadding.Bottom + AddBottom).Height + AddBottom;
      this.MyLineY = this.SetGroupEndSize(Bottom);

      // MyLineHeight only covers the top groups so far; adding the stacked bottom groups gives the
      // full minimum height.
      this.MyLineHeight += Bottom;

      this.MyWindowSize = new Size(this.MyLineWidth + this.MyPadding.Right, this.MyLineHeight + this.MyPadding.Bottom);
      this.MyWindowMinimumSize = this.MyWindowSize;
    }

    /// <summary>
    /// Loads one call's arguments. It resolves the start folder and file name from Args.FilePath by
    /// its kind, and fills in a default name with the format's extension when there is no name. It
    /// also derives the format from an existing name's extension, fills the controls and resets the
    /// per-format caches. Arguments is stored first because the helpers called here read it.
    /// </summary>
    private void Install(TDThumbnailSaveArgs Args)
    {
      this.Arguments = Args;

      string Folder = string.Empty;
      string FileName = string.Empty;

      switch (IOFile.GetSystemType(Args.FilePath))
      {
        case IOSystemType.Empty:
          // For a path that does not exist, the folder is the nearest existing ancestor and the
          // name is its last part.
          Folder = this.GetFolder(Args.FilePath);
          FileName = IOFile.GetFileName(Args.FilePath);

          // Without any existing ancestor, the folder comes from DefaultType; a DefaultType not
          // handled here leaves Folder empty.
          if (Folder == string.Empty)
          {
            switch (Args.DefaultType)
            {
              case TDThumbnailSaveDefault.Documents:
                Folder = Environment.GetFolderPath(Environment.SpecialFolder.Personal).TrimEnd(IODirectory.DirectorySeparatorChar);
                break;

              case TDThumbnailSaveDefault.Music:
                Folder = Environment.GetFolderPath(Environment.SpecialFolder.MyMusic).TrimEnd(IODirectory.DirectorySeparatorChar);
                break;

              case TDThumbnailSaveDefault.Pictures:
                Folder = Environment.GetFolderPath(Environment.SpecialFolder.MyPictures).TrimEnd(IODirectory.DirectorySeparatorChar);
                break;

              case TDThumbnailSaveDefault.File:
                Folder = System.Windows.Forms.Application.StartupPath.TrimEnd(IODirectory.DirectorySeparatorChar);
                break;
            }
          }
          break;

        case IOSystemType.Device:
          // An existing drive or directory becomes the folder as is, minus trailing separators,
          // and leaves the name empty so a default name is generated below.
          Folder = Args.FilePath.TrimEnd(IODirectory.DirectorySeparatorChar);
          break;

        case IOSystemType.Directory:
          Folder = Args.FilePath.TrimEnd(IODirectory.DirectorySeparatorChar);
          break;

        case IOSystemType.File:
          Folder = IOFile.GetDirectoryName(Args.FilePath);
          FileName = IOFile.GetFileName(Args.FilePath);
          break;
      }

      if (FileName == string.Empty)
      {
        if ((Args.DefaultName == null) || (Args.DefaultName == string.Empty))
        {
          switch (Args.DefaultType)
          {
            case TDThumbnailSaveDefault.Documents:
              FileName = this.MyLanguage[TDFileThumbnailLanguage.ThumbnailSaveWindowNewDocument];
              break;

            case TDThumbnailSaveDefault.Music:
              FileName = this.MyLanguage[TDFileThumbnailLanguage.ThumbnailSaveWindowNewMusic];
              break;

            case TDThumbnailSaveDefault.Pictures:
              FileName = this.MyLanguage[TDFileThumbnailLanguage.ThumbnailSaveWindowNewPictures];
              break;

            case TDThumbnailSaveDefault.File:
              FileName = this.MyLanguage[TDFileThumbnailLanguage.ThumbnailSaveWindowNewFile];
              break;
          }
        }
        else
        {
          FileName = Args.DefaultName;
        }

        // The selected format's Tag string is appended as is, so a default name always carries the
        // extension of Args.FormatIndex.
        FileName += (string)Args.FormatList[Args.FormatIndex].Tag;
      }
      else
      {
        // When no format matches the extension, FormatIndex keeps the value the caller passed in.
        string Extention = IOFile.GetExtension(FileName);
        for (int i = 0; i < Args.FormatList.Count; i++)
        {
          if ((string)Args.FormatList[i].Tag == Extention)
          {
            Args.FormatIndex = i;
            break;
          }
        }
      }

      // FilePath is always rebuilt as folder, separator and name, so later handlers can split it
      // back with GetDirectoryName.
      Args.FilePath = Folder + IODirectory.DirectorySeparator + FileName;

      this.MyPathValue.Value = Args.FilePath;
      this.MyNameValue.Value = FileName;

      this.MyColumn.SetRowItemList(Args.FormatList);
      this.MyColumn.ColumnAutoSize();
      this.MyColumn.UpdateAutoSize();
      this.MyColumn.UpdateList();
      this.MyColumn.SelectRow(true, Args.FormatIndex);

      this.MyBackupChecked.Checked = Args.BackupSelect;
      if ((Args.BackupText == null) || (Args.BackupText == string.Empty))
        Args.BackupText = this.MyLanguage[TDFileThumbnailLanguage.ThumbnailSaveWindowBackupName];
      this.MyBackupValue.Value = Args.BackupText;
      this.EnabledBackup(false);

      // The caches are reallocated on every call, which drops sizes cached by an earlier dialog.
      // This must come before UpdateSize, which indexes them by FormatIndex.
      this.MyFileSizeArray = new long[Args.FormatList.Count];
      this.MySplitMinSizeArray = new long[Args.FormatList.Count];
      this.UpdateSize(false, TDThumbnailSaveUpdateType.Install);
      this.MyMainControl.DrawControl();
    }

    /// <summary>
    /// Saves the window size for the next session, empties the format list and drops the reference
    /// to the arguments; the next ShowDialog sets them again through Install before showing.
    /// </summary>
    private void MainControl_CloseEvent()
    {
      this.MySetting.SetInt32("WindowWidth", this.MyWindow.Device.Width);
      this.MySetting.SetInt32("WindowHeight", this.MyWindow.Device.Height);

      this.MyColumn.ClearSelectList();
      this.MyColumn.ClearRowList();
      this.Arguments = null;
    }

    /// <summary>
    /// Reacts only on release, and only to the help button.
    /// </summary>
    private void MainControl_ClickEvent(bool Down, TDWindowFieldType FieldType)
    {
      if (Down == true)
        return;

      if (FieldType == TDWindowFieldType.ButtonHelp)
      {
        TDHelpReaderWindow.ShowDialog("Save", "ControlDialog.tdhr", "SaveWindow");
      }
    }

    /// <summary>
    /// Acts only on release. For ID 0, an enabled and checked backup renames the existing file
    /// first. If that rename fails, an error is shown and the dialog stays open. Otherwise the
    /// dialog result is set to OK, which makes ShowDialog return true.
    /// </summary>
    private void MainControl_ToolClickEvent(bool Down, TDMainToolItem Item, int ID)
    {
      if (Down == true)
        return;

      switch (ID)
      {
        case 0:
          if (this.MyBackupChecked.Enabled == true)
          {
            if (this.MyBackupChecked.Checked == true)
            {
              if (this.SetFileRename() == false)
              {
                TDMessageLineWindow.ShowError(this.MyLanguage[TDFileThumbnailLanguage.ThumbnailSaveWindowBackupError], this.Arguments.FilePath);
                return;
              }
            }
          }
          this.MyWindow.Device.SetDialogResult(System.Windows.Forms.DialogResult.OK);
          break;
      }
    }

    /// <summary>
    /// Opens a folder picker at the current folder; a null or empty result means no choice and
    /// changes nothing. The current name is kept under the new folder. Backup is re-evaluated with
    /// a redraw because a file may already exist there. Size is not updated because the format is
    /// unchanged.
    /// </summary>
    private void FolderButton_ButtonClick()
    {
      string FullName = (string)this.MyPathValue.Value;
      string FileName = (string)this.MyNameValue.Value;

      FullName = IODirectory.GetDirectoryName(FullName);
      string[] Result = TDFileThumbnailWindow.ShowDialog(TDFileThumbnailAction.CreateFolder, FullName);
      if ((Result == null) || (Result[0] == string.Empty))
        return;

      this.Arguments.FilePath = Result[0] + IODirectory.DirectorySeparator + FileName;
      this.MyPathValue.Value = this.Arguments.FilePath;
      this.MyPathValue.DrawControl();

      this.EnabledBackup(true);
    }

    /// <summary>
    /// Starts the picker at the current file if it exists, otherwise at its folder. The chosen file
    /// replaces both path and name, the format follows its extension, and backup and size are
    /// refreshed.
    /// </summary>
    private void FileButton_ButtonClick()
    {
      string FullName = (string)this.MyPathValue.Value;
      string FileName = (string)this.MyNameValue.Value;

      if (IOFile.Exists(FullName) == false)
        FullName = IODirectory.GetDirectoryName(FullName);

      string[] Result = TDFileThumbnailWindow.ShowDialog(TDFileThumbnailAction.OpenSingleFile, FullName);
      if ((Result == null) || (Result[0] == string.Empty))
        return;

      this.Arguments.FilePath = Result[0];
      this.MyPathValue.Value = Result[0];
      this.MyPathValue.DrawControl();

      this.MyNameValue.Value = IOFile.GetFileName(Result[0]);
      this.MyNameValue.DrawControl();

      this.SetColumnSelect(IOFile.GetFileNameExtension(Result[0]));

      this.EnabledBackup(false);
      this.UpdateSize(true, TDThumbnailSaveUpdateType.Format);
    }

    /// <summary>
    /// Recomputes the size data for the current format with the Refresh update type, then redraws
    /// the panel.
    /// </summary>
    private void RefreshButton_ButtonClick()
    {
      this.UpdateSize(true, TDThumbnailSaveUpdateType.Refresh);
    }

    /// <summary>
    /// Stores the choice and lets the backup label and text field follow the checkbox.
    /// </summary>
    private void BackupChecked_CheckedChanged(bool Checked)
    {
      this.Arguments.BackupSelect = Checked;

      this.MyBackupLabel.Enabled = Checked;
      this.MyBackupLabel.DrawControl();

      this.MyBackupValue.Enabled = Checked;
      this.MyBackupValue.DrawControl();
    }

    /// <summary>
    /// Both SplitSelect and UseSplitSize follow the checkbox here; UpdateSize may later turn
    /// UseSplitSize off for formats that do not allow splitting.
    /// </summary>
    private void SplitChecked_CheckedChanged(bool Checked)
    {
      this.Arguments.SplitSelect = Checked;
      this.Arguments.UseSplitSize = Checked;

      this.MySplitValue.Enabled = Checked;
      this.MySplitValue.DrawControl();

      this.MySplitLabel.Enabled = Checked;
      this.MySplitLabel.DrawControl();
    }

    /// <summary>
    /// Flags the typed path as an error while it does not resolve to an existing drive, directory
    /// or file.
    /// </summary>
    private void PathValue_ChangedEvent(object Value, ref bool Error)
    {
      string FullName = (string)Value;
      if (IOFile.GetSystemType(FullName) == IOSystemType.Empty)
        Error = true;
    }

    /// <summary>
    /// Runs only when the value changed. A path that resolves to nothing is ignored and Arguments
    /// keeps its old path. A drive or directory keeps the current name, while a file path also
    /// replaces the name field. The format, backup and size are then refreshed.
    /// </summary>
    private void PathValue_LostFocusEvent(bool NewValue, object Value)
    {
      if (NewValue == false)
        return;

      string FullName = (string)Value;
      string FileName = string.Empty;

      switch (IOFile.GetSystemType(FullName))
      {
        case IOSystemType.Empty:
          return;

        // A drive entered as "C" or "C:" is completed to "C:\", so that appending the file name
        // gives a valid path.
        // The system separator instead of "\\", so the path also holds on Mono under Linux.
        case IOSystemType.Device:
          if (FullName.EndsWith(IODirectory.DirectorySeparator) == false)
          {
            if (FullName.EndsWith(":") == true)
              FullName += IODirectory.DirectorySeparator;
            else
              FullName += ":" + IODirectory.DirectorySeparator;
          }
          break;

        // A separator is appended when missing, because the name is concatenated directly when
        // FilePath is rebuilt below.
        case IOSystemType.Directory:
          if (FullName.EndsWith(IODirectory.DirectorySeparator) == false)
            FullName += IODirectory.DirectorySeparator;
          break;

        case IOSystemType.File:
          FileName = IOFile.GetFileName(FullName);
          // The folder keeps its trailing separator, for the same direct concatenation below.
          FullName = IOFile.GetDirectoryNameWithSeparator(FullName);
          break;
      }

      if (FileName == string.Empty)
      {
        FileName = (string)this.MyNameValue.Value;
      }
      else
      {
        this.MyNameValue.Value = FileName;
        this.MyNameValue.DrawControl();
      }

      this.Arguments.FilePath = FullName + FileName;

      this.MyPathValue.Value = this.Arguments.FilePath;

      this.SetColumnSelect(IOFile.GetExtension(FileName));

      this.EnabledBackup(false);
      this.UpdateSize(true, TDThumbnailSaveUpdateType.Format);
    }

    /// <summary>
    /// Spaces and dots are trimmed from both ends, and a name left empty is an error. Combined with
    /// the current folder, a name that hits an existing drive or directory is an error. A new name
    /// or an existing file is accepted, since an existing file is handled by the backup option.
    /// </summary>
    private void NameValue_ChangedEvent(object Value, ref bool Error)
    {
      string FileName = (string)Value;
      FileName = FileName.Trim(new char[] { ' ', '.' });
      if (FileName == string.Empty)
      {
        Error = true;
        return;
      }

      string Folder = IODirectory.GetDirectoryName(this.Arguments.FilePath).TrimEnd(IODirectory.DirectorySeparatorChar);
      string FullName = Folder + IODirectory.DirectorySeparator + FileName;

      switch (IOFile.GetSystemType(FullName))
      {
        case IOSystemType.Empty:
          break;

        case IOSystemType.Device:
          Error = true;
          break;

        case IOSystemType.Directory:
          Error = true;
          break;

        case IOSystemType.File:
          break;
      }
    }

    /// <summary>
    /// Runs only when the value changed. The name is trimmed as in NameValue_ChangedEvent, so
    /// "Report." becomes "Report". When no extension remains, the current format's Tag is appended:
    /// with a Tag of ".pdf" this gives "Report.pdf". The path is rebuilt in the current folder, and
    /// the format then follows the final extension.
    /// </summary>
    private void NameValue_LostFocusEvent(bool NewValue, object Value)
    {
      if (NewValue == false)
        return;

      string FileName = (string)Value;
      FileName = FileName.Trim(new char[] { ' ', '.' });

      string Extention = IOFile.GetExtension(FileName);
      if (Extention == string.Empty)
        FileName += (string)this.Arguments.FormatList[this.Arguments.FormatIndex].Tag;

      string Folder = IODirectory.GetDirectoryName(this.Arguments.FilePath).TrimEnd(IODirectory.DirectorySeparatorChar);
      string FullName = Folder + IODirectory.DirectorySeparator + FileName;

      this.Arguments.FilePath = FullName;

      this.MyNameValue.Value = FileName;

      this.MyPathValue.Value = this.Arguments.FilePath;
      this.MyPathValue.DrawControl();
      this.SetColumnSelect(IOFile.GetExtension(FileName));

      this.EnabledBackup(false);
      this.UpdateSize(true, TDThumbnailSaveUpdateType.Format);
    }

    /// <summary>
    /// Takes the backup text only when it changed; SetFileRename reads it when Save is pressed.
    /// </summary>
    private void BackupValue_LostFocusEvent(bool NewValue, object Value)
    {
      if (NewValue == false)
        return;

      this.Arguments.BackupText = (string)Value;
    }

    /// <summary>
    /// Converts the typed megabytes to bytes and raises them to the cached minimum for the current
    /// format. With a minimum of 3145728 bytes, typing 2 gives 2097152, which is raised to 3145728
    /// and shown again as 3. The minimum is a whole megabyte count, so the division back is exact.
    /// </summary>
    private void SplitValue_LostFocusEvent(bool NewValue, object Value)
    {
      if (NewValue == false)
        return;

      long Megabyte = (int)Value;
      Megabyte *= 1048576;
      if (Megabyte < this.MySplitMinSizeArray[this.Arguments.FormatIndex])
        Megabyte = this.MySplitMinSizeArray[this.Arguments.FormatIndex];
      this.Arguments.SplitSize = Megabyte;

      Megabyte /= 1048576;
      this.MySplitValue.Value = (int)Megabyte;
    }

    /// <summary>
    /// Acts only on release and ignores rows without a Tag. The name's extension is swapped for the
    /// row's Tag, for instance "Photo.jpg" to "Photo.png", and the path is rebuilt in the same
    /// folder. FormatIndex then takes the row index before backup and size are refreshed.
    /// </summary>
    private void Column_SelectEvent(TDColumnControl Control, bool Down, System.Windows.Forms.MouseButtons Button, int RowIndex, TDRowItem RowItem, int SubIndex, TDRowSubItem SubItem)
    {
      if (Down == true)
        return;

      if (RowItem.Tag == null)
        return;

      string NewName = (string)this.MyNameValue.Value;
      string NewEx = (string)RowItem.Tag;

      NewName = IOFile.GetNameWithoutExtension(NewName);

      this.MyNameValue.Value = NewName + NewEx;
      this.MyNameValue.DrawControl();

      string FullName = (string)this.MyPathValue.Value;
      string FilePath = IODirectory.GetDirectoryName(FullName).TrimEnd(IODirectory.DirectorySeparatorChar);

      this.Arguments.FilePath = FilePath + IODirectory.DirectorySeparator + NewName + NewEx;
      this.MyPathValue.Value = this.Arguments.FilePath;
      this.MyPathValue.DrawControl();

      this.Arguments.FormatIndex = RowIndex;
      this.EnabledBackup(false);
      this.UpdateSize(true, TDThumbnailSaveUpdateType.Format);
    }

    /// <summary>
    /// Returns false without showing anything when Args is null. Otherwise it reuses or creates the
    /// single window, loads Args and shows it modally. Results are written into Args itself, and
    /// true comes back only when the save button set the OK result.
    /// </summary>
    public static bool ShowDialog(TDThumbnailSaveArgs Args)
    {
      if (Args == null)
        return false;

      if (MySaveWindow != null)
      {
        MySaveWindow.Install(Args);
      }
      else
      {
        MySaveWindow = new TDThumbnailSaveWindow();
        MySaveWindow.MyWindow.KeepAlive = true;

        MySaveWindow.Install(Args);
      }

      if (MySaveWindow.MyWindow.ShowDialog() == System.Windows.Forms.DialogResult.OK)
        return true;

      return false;
    }
  }
}
