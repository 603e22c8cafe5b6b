/*
 * Builds an error-report form with six place fields, program name and version, a Yes/No
 * reproducible pair, system and memory labels and a free-text description, and sends them as a
 * mailto link. The install overrides size the arrays, create the controls and MyText, lay them out
 * and colour the send button. MyText must exist before OnInstallTable reads its size. UpdateEmpty
 * fills the form for a new report by emptying the place fields, copying FileName and FileVersion
 * into the program fields, checking Yes and reading system version and memory. ButtonMail reads
 * every one of those controls back into key=value lines.
 */
using System;
using System.Drawing;

using TDSystem;
using TDMedia;
using TDDraw;

namespace TDDrawUser
{
    public class TDMainInfoErrorPanel : TDPanelTableControl
    {
        // Group

        private const int Group_Place = 0;
        private const int Group_Program = 1;
        private const int Group_Reproducible = 2;
        private const int Group_Description = 3;

        /// <summary>
        /// Sizes the group array, and like the other panels it is also passed as the last argument
        /// of each CreateGroup.
        /// </summary>
        private const int Group_Count = 4;

        // Label

        private const int Label_PlaceHelp = 0;

        /// <summary>
        /// Label IDs 1 to 8 pair with Value IDs 0 to 7 in the same order. Label_PlaceHelp and the
        /// two description labels have no value field beside them.
        /// </summary>
        private const int Label_PlaceWindow = 1;
        private const int Label_PlaceGroup = 2;
        private const int Label_PlaceButton = 3;
        private const int Label_PlaceValue = 4;
        private const int Label_PlaceList = 5;
        private const int Label_PlaceFunction = 6;

        private const int Label_ProgramName = 7;
        private const int Label_ProgramVersion = 8;

        private const int Label_DescriptionSystem = 9;
        private const int Label_DescriptionMemory = 10;

        private const int Label_Count = 11;

        // Value

        private const int Value_PlaceWindow = 0;
        private const int Value_PlaceGroup = 1;
        private const int Value_PlaceButton = 2;
        private const int Value_PlaceValue = 3;
        private const int Value_PlaceList = 4;
        private const int Value_PlaceFunction = 5;

        private const int Value_ProgramName = 6;
        private const int Value_ProgramVersion = 7;

        private const int Value_Count = 8;

        // Button

        private const int Button_Mail = 0;

        private const int Button_Count = 1;

        // Checked

        private const int Checked_ReproducibleYes = 0;
        /// <summary>
        /// Yes and No are kept as a pair with exactly one box checked; see CheckedReproducibleYes.
        /// </summary>
        private const int Checked_ReproducibleNo = 1;

        private const int Checked_Count = 2;

        // Field

        private TDTextControl MyText;

        /// <summary>
        /// FileName and FileVersion feed both the mail subject and, through UpdateEmpty, the
        /// program fields. They must be set before UpdateEmpty runs for those fields to show them.
        /// </summary>
        private string MyFileName;
        private string MyFileVersion;
        private string MyMailAddress;

        // Property

        public string FileName
        {
            get { return MyFileName; }
            set { MyFileName = value; }
        }

        public string FileVersion
        {
            get { return MyFileVersion; }
            set { MyFileVersion = value; }
        }

        public string MailAddress
        {
            get { return MyMailAddress; }
            set { MyMailAddress = value; }
        }

        // Method

        private string GetNormalizeString(string Value)
        {
            // Whitespace, '%', '&' and '#' become %XX with two uppercase hex digits, so "Memory=8
            // MB" becomes "Memory=8%20MB". Every other character, '?' included, passes through
            // unchanged.
            string RetValue = String.Empty;

            foreach (char TempChar in Value)
            {
                if (Char.IsWhiteSpace(TempChar) || "%&#".IndexOf(TempChar) >= 0)
                {
                    RetValue += '%';
                    RetValue += Convert.ToUInt16(TempChar).ToString("X2");
                }
                else
                {
                    RetValue += TempChar;
                }
            }

            return RetValue;
        }

        /// <summary>
        /// Turns a byte count into whole megabytes of 1024 × 1024 bytes. Zero or a negative count
        /// gives "0 MB", and a count under one megabyte gives the fixed text "&gt; 1 MB".
        /// </summary>
        private string GetMByteString(long ByteSize)
        {
            if (ByteSize <= 0L)
                return "0 MB";

            if (ByteSize < 1024L * 1024L)
                return "> 1 MB";

            // The format "#,#" rounds to a whole number and uses the current culture's group
            // separator: 3,221,225,472 bytes is 3072, shown as "3,072 MB" under comma grouping.
            return ((Double)ByteSize / (1024L * 1024L)).ToString("#,#") + " MB";
        }

        /// <summary>
        /// An uncheck is undone by setting the sender back to checked, so clicking a checked box
        /// cannot clear it. A check clears the No box, which leaves exactly one of the pair
        /// checked.
        /// </summary>
        private void CheckedReproducibleYes(TDCheckedControl Sender, bool Checked)
        {
            if (!Checked)
            {
                Sender.Checked = true;
                return;
            }

            this.SetCheckedState(true, Checked_ReproducibleNo, false);
        }

        /// <summary>
        /// Mirror of CheckedReproducibleYes for the No box; a check clears the Yes box.
        /// </summary>
        private void CheckedReproducibleNo(TDCheckedControl Sender, bool Checked)
        {
            if (!Checked)
            {
                Sender.Checked = true;
                return;
            }

            this.SetCheckedState(true, Checked_ReproducibleYes, false);
        }

        /// <summary>
        /// The subject is "Error" plus the file name and version. Reproducible is read from the Yes
        /// box alone. System and Memory are read from the label texts, so they hold whatever
        /// UpdateEmpty last wrote, or the creation text if UpdateEmpty has not run.
        /// </summary>
        private void ButtonMail()
        {
            String TempGeneral;

            String TempAddress = MyMailAddress;
            String TempSubject = "Error%20" + MyFileName + "%20" + MyFileVersion;

            String TempBody;
            String TempText = MyText.GetTextString();

            // '|' becomes '~' before line breaks become '|', which keeps the description on one
            // body line. For example, "x|y\r\nz" is sent as "x~y|z".
            TempText = TempText.Replace('|', '~');
            TempText = TempText.Replace(Environment.NewLine, "|");

            TempBody = "Version=2" + Environment.NewLine;
            TempBody += "Language=" + TDDrawControlLanguage.TwoLetterISOLanguageName + Environment.NewLine;
            TempBody += "PlaceWindow=" + ValueArray[Value_PlaceWindow].Value.ToString() + Environment.NewLine;
            TempBody += "PlaceGroup=" + ValueArray[Value_PlaceGroup].Value.ToString() + Environment.NewLine;
            TempBody += "PlaceButton=" + ValueArray[Value_PlaceButton].Value.ToString() + Environment.NewLine;
            TempBody += "PlaceValue=" + ValueArray[Value_PlaceValue].Value.ToString() + Environment.NewLine;
            TempBody += "PlaceList=" + ValueArray[Value_PlaceList].Value.ToString() + Environment.NewLine;
            TempBody += "PlaceFunction=" + ValueArray[Value_PlaceFunction].Value.ToString() + Environment.NewLine;
            TempBody += "ProgramName=" + ValueArray[Value_ProgramName].Value.ToString() + Environment.NewLine;
            TempBody += "ProgramVersion=" + ValueArray[Value_ProgramVersion].Value.ToString() + Environment.NewLine;
            TempBody += "Reproducible=" + (CheckedArray[Checked_ReproducibleYes].Checked ? "Yes" : "No") + Environment.NewLine;
            TempBody += "System=" + LabelArray[Label_DescriptionSystem].Text + Environment.NewLine;
            TempBody += "Memory=" + LabelArray[Label_DescriptionMemory].Text + Environment.NewLine;
            TempBody += "Description=" + TempText;

            // The address and the subject are added as they stand; only the body passes through
            // GetNormalizeString.
            TempGeneral = "mailto:" + TempAddress;
            TempGeneral += "?subject=" + TempSubject;
            TempGeneral += "&body=" + GetNormalizeString(TempBody);

            try
            {
                System.Diagnostics.Process.Start(TempGeneral);
            }
            catch (Exception E)
            {
                // On failure the error is shown with the address and no dialog result is set, so
                // the form stays open for another try.
                TDMessageLineWindow.ShowError(E.Message, TempAddress);
                return;
            }

            // Reached only when Process.Start did not throw.
            Device.SetDialogResult(System.Windows.Forms.DialogResult.OK);
        }

        // Implementation

        protected override void OnInstallBegin()
        {
            // Sets the language and spacing and sizes all five control arrays before
            // OnInstallControl creates controls by index.
            this.Language = TDDrawControlLanguage.MainInfoErrorPanelText;
            this.LineTop = 8;
            this.ControlLeft = 10;
            this.ButtonTextBorder = 15;

            this.InstallGroup(Group_Count);
            this.InstallLabel(Label_Count);
            this.InstallButton(Button_Count);
            this.InstallValue(Value_Count);
            this.InstallChecked(Checked_Count);
        }

        /// <summary>
        /// Creates each group, then its controls. Each place and program label is created just
        /// before the value field shown beside it. The description labels get a literal starting
        /// text and -1 in place of a number, unlike the other labels, and UpdateEmpty replaces that
        /// text.
        /// </summary>
        protected override void OnInstallControl()
        {
            // Group

            this.CreateGroup(Group_Place, null, null, 0, Group_Count);

            this.CreateLabel(Label_PlaceHelp, null, null, 5, -1);
            this.CreateLabel(Label_PlaceWindow, null, null, 6, -1); this.CreateValueText(true, Value_PlaceWindow, "1234567890123456789012345678901234567890123456789", 150);
            this.CreateLabel(Label_PlaceGroup, null, null, 7, -1); this.CreateValueText(true, Value_PlaceGroup, "1234567890123456789012345678901234567890123456789", 150);
            this.CreateLabel(Label_PlaceButton, null, null, 8, -1); this.CreateValueText(true, Value_PlaceButton, "1234567890123456789012345678901234567890123456789", 150);
            this.CreateLabel(Label_PlaceValue, null, null, 9, -1); this.CreateValueText(true, Value_PlaceValue, "1234567890123456789012345678901234567890123456789", 150);
            this.CreateLabel(Label_PlaceList, null, null, 10, -1); this.CreateValueText(true, Value_PlaceList, "1234567890123456789012345678901234567890123456789", 150);
            this.CreateLabel(Label_PlaceFunction, null, null, 11, -1); this.CreateValueText(true, Value_PlaceFunction, "1234567890123456789012345678901234567890123456789", 150);

            this.CreateGroup(Group_Program, null, null, 1, Group_Count);

            this.CreateLabel(Label_ProgramName, null, null, 12, -1); this.CreateValueText(true, Value_ProgramName, "12345678901234567890", 50);
            this.CreateLabel(Label_ProgramVersion, null, null, 13, -1); this.CreateValueText(true, Value_ProgramVersion, "123456789012", 14);

            this.CreateGroup(Group_Reproducible, null, null, 2, Group_Count);

            this.CreateChecked(Checked_ReproducibleYes, null, null, 14, -1);
            this.CreateChecked(Checked_ReproducibleNo, null, null, 15, -1);

            this.CreateGroup(Group_Description, null, null, 3, Group_Count);

            this.CreateLabel(Label_DescriptionSystem, "12345678901234567890", null, -1, -1);
            this.CreateLabel(Label_DescriptionMemory, "12345678901234567890", null, -1, -1);

            // Value

            MyText = new TDTextControl();

            MyText.TextMaxLength = 200;
            MyText.TextMaxRow = 50;
            MyText.ClearText();
            MyText.UpdateSize();

            // Button

            this.CreateButtonText(Button_Mail, null, null, 16, 17);
        }

        /// <summary>
        /// The place group shows a help label line, then one label-and-value line per place field.
        /// The program group puts name and version on one line, and the reproducible group puts
        /// both boxes on one line. The description group shows the system and memory labels above
        /// MyText, which has no upper size limit. The send button sits between two empty cells.
        /// </summary>
        protected override void OnInstallTable()
        {
            this.BlockBegin(false, 1, 1);
            {
                this.GroupBegin(false, 1, 0, Group_Place);
                {
                    this.LineBegin(true, Group_Place, false, 0);
                    {
                        this.AddLabelLine(true, 0, Label_PlaceHelp);
                    }
                    this.LineEnd();

                    this.LineBegin(false, 0, true, 1);
                    {
                        this.AddLabelLine(false, 0, Label_PlaceWindow);
                        this.AddValueLine(false, 1, Value_PlaceWindow);
                    }
                    this.LineEnd();

                    this.LineBegin(false, 0, true, 1);
                    {
                        this.AddLabelLine(false, 0, Label_PlaceGroup);
                        this.AddValueLine(false, 1, Value_PlaceGroup);
                    }
                    this.LineEnd();

                    this.LineBegin(false, 0, true, 1);
                    {
                        this.AddLabelLine(false, 0, Label_PlaceButton);
                        this.AddValueLine(false, 1, Value_PlaceButton);
                    }
                    this.LineEnd();

                    this.LineBegin(false, 0, true, 1);
                    {
                        this.AddLabelLine(false, 0, Label_PlaceValue);
                        this.AddValueLine(false, 1, Value_PlaceValue);
                    }
                    this.LineEnd();

                    this.LineBegin(false, 0, true, 1);
                    {
                        this.AddLabelLine(false, 0, Label_PlaceList);
                        this.AddValueLine(false, 1, Value_PlaceList);
                    }
                    this.LineEnd();

                    this.LineBegin(false, 0, true, 1);
                    {
                        this.AddLabelLine(false, 0, Label_PlaceFunction);
                        this.AddValueLine(false, 1, Value_PlaceFunction);
                    }
                    this.LineEnd();
                }
                this.GroupEnd();

                this.GroupBegin(false, 1, 0, Group_Program);
                {
                    this.LineBegin(true, Group_Program, false, 1);
                    {
                        this.AddLabelLine(true, 0, Label_ProgramName);
                        this.AddValueLine(false, 1, Value_ProgramName);
                        this.AddLabelLine(true, 0, Label_ProgramVersion);
                        this.AddValueLine(false, 0, Value_ProgramVersion);
                    }
                    this.LineEnd();
                }
                this.GroupEnd();

                this.GroupBegin(false, 1, 0, Group_Reproducible);
                {
                    this.LineBegin(true, Group_Reproducible, false, 0);
                    {
                        this.AddCheckedLine(true, 0, Checked_ReproducibleYes);
                        this.AddCheckedLine(false, 0, Checked_ReproducibleNo);
                    }
                    this.LineEnd();
                }
                this.GroupEnd();

                this.GroupBegin(false, 1, 1, Group_Description);
                {
                    this.LineBegin(true, Group_Description, false, 0);
                    {
                        this.AddLabelLine(true, 0, Label_DescriptionSystem);
                        this.AddLabelLine(false, 0, Label_DescriptionMemory);
                    }
                    this.LineEnd();

                    this.AddControl(false, true, 1, 1,
                        MyText.MinimumSize, new Size(Int32.MaxValue, Int32.MaxValue), MyText, MyText.MinimumSize);
                }
                this.GroupEnd();

                this.LineBegin(false, 0, true, 1);
                {
                    this.AddEmptyLine(false, 1, 0);
                    this.AddButtonLine(false, Button_Mail);
                    this.AddEmptyLine(false, 1, 0);
                }
                this.LineEnd();
            }
            this.BlockEnd();

            this.MainEnd();
        }

        /// <summary>
        /// Gives the send button a GreenLight border (entry 15) and a GreenLight disabled-text
        /// style.
        /// </summary>
        protected override void OnInstallEnd()
        {
            this.ButtonArray[Button_Mail].BorderColor = TDDrawColor.GreenLight[15];
            this.ButtonArray[Button_Mail].DrawColor.UpdateStyle(
                TDDrawColorStyle.DisabledButtonText, TDDrawColor.GreenLight);
        }

        /// <summary>
        /// Every group click opens the same help page with the same three strings.
        /// </summary>
        protected override void Group_ClickEvent(TDGroupControl Sender)
        {
            TDHelpReaderWindow.ShowDialog("MainInfoError", "ControlDialog.tdhr", "MainErrorForm");

            switch (Sender.Index)
            {
                case Group_Place:
                    break;

                case Group_Program:
                    break;

                case Group_Reproducible:
                    break;
            }
        }

        /// <summary>
        /// Routes the two boxes to their handlers, passing the sender so an uncheck can be reversed
        /// on the same control.
        /// </summary>
        protected override void Checked_Changed(TDCheckedControl Sender, bool Checked)
        {
            switch (Sender.Index)
            {
                case Checked_ReproducibleYes:
                    this.CheckedReproducibleYes(Sender, Checked);
                    break;

                case Checked_ReproducibleNo:
                    this.CheckedReproducibleNo(Sender, Checked);
                    break;
            }
        }

        /// <summary>
        /// Only the mail button has an action.
        /// </summary>
        protected override void Button_ClickEvent(TDButtonControl Sender)
        {
            switch (Sender.Index)
            {
                case Button_Mail:
                    this.ButtonMail();
                    break;
            }
        }

        /// <summary>
        /// Prepares the form for a new report. The place fields are emptied, the program fields get
        /// FileName and FileVersion as they are, Yes is checked and No is cleared, so a fresh
        /// report starts as reproducible.
        /// </summary>
        public void UpdateEmpty()
        {
            this.SetValueObject(false, Value_PlaceWindow, String.Empty);
            this.SetValueObject(false, Value_PlaceGroup, String.Empty);
            this.SetValueObject(false, Value_PlaceButton, String.Empty);
            this.SetValueObject(false, Value_PlaceValue, String.Empty);
            this.SetValueObject(false, Value_PlaceList, String.Empty);
            this.SetValueObject(false, Value_PlaceFunction, String.Empty);
            this.SetValueObject(false, Value_ProgramName, MyFileName);
            this.SetValueObject(false, Value_ProgramVersion, MyFileVersion);

            this.SetCheckedState(false, Checked_ReproducibleYes, true);
            this.SetCheckedState(false, Checked_ReproducibleNo, false);
            // The system text is WindowVersion and CSDVersion joined by a space. The memory text
            // is the total physical memory formatted by GetMByteString.
            this.SetLabelText(false, Label_DescriptionSystem,
                IOSystem.IOVersionInfo.WindowVersion + " " + IOSystem.IOVersionInfo.CSDVersion);
            this.SetLabelText(false, Label_DescriptionMemory,
                this.GetMByteString(IOSystem.IOMemory.TotalPhyscialMemory));

            // Empties the description and recomputes its size.
            MyText.ClearText();
            MyText.UpdateSize();
        }
    }
}
