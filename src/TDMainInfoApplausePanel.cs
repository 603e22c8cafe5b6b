/*
 * Builds a feedback form with four rating rows of five check boxes each and a free-text note, and
 * sends the answers as a mailto link. OnInstallBegin sizes the control arrays, OnInstallControl
 * creates the controls and MyText, OnInstallTable lays them out and OnInstallEnd colours the send
 * button. OnInstallTable reads MyText.MinimumSize, so MyText must be created first.
 * Checked_Changed routes every box to a per-row handler, which keeps at most one box per row
 * checked and records the choice as 0 for none or 1 to 5. ButtonMail writes those four numbers and
 * the note as key=value lines, and UpdateEmpty resets them.
 */
using System;
using System.Drawing;

using TDSystem;
using TDMedia;
using TDDraw;
using TDDrawUser.Properties;

namespace TDDrawUser
{
    public class TDMainInfoApplausePanel : TDPanelTableControl
    {
        // Group

        private const int Group_Creativity = 0;
        private const int Group_Function = 1;
        private const int Group_View = 2;
        private const int Group_Division = 3;
        private const int Group_Note = 4;

        /// <summary>
        /// Sizes the group array in OnInstallBegin and is also passed as the last argument of every
        /// CreateGroup call.
        /// </summary>
        private const int Group_Count = 5;

        // Label

        private const int Label_Setting = 0;

        private const int Label_Count = 1;

        // Button

        private const int Button_Mail = 0;

        private const int Button_Count = 1;

        // Checked

        private const int Checked_CreativityFantastic = 0;
        private const int Checked_CreativityVeryGood = 1;
        private const int Checked_CreativityGood = 2;
        private const int Checked_CreativityDefault = 3;
        private const int Checked_CreativityModerate = 4;

        /// <summary>
        /// Each row's block of IDs starts five after the previous one. The handlers and UpdateEmpty
        /// find a box as block start plus position, so the blocks must stay contiguous and in
        /// Fantastic-to-Moderate order.
        /// </summary>
        private const int Checked_FunctionFantastic = 5;
        private const int Checked_FunctionVeryGood = 6;
        private const int Checked_FunctionGood = 7;
        private const int Checked_FunctionDefault = 8;
        private const int Checked_FunctionModerate = 9;

        private const int Checked_ViewFantastic = 10;
        private const int Checked_ViewVeryGood = 11;
        private const int Checked_ViewGood = 12;
        private const int Checked_ViewDefault = 13;
        private const int Checked_ViewModerate = 14;

        private const int Checked_DivisionFantastic = 15;
        private const int Checked_DivisionVeryGood = 16;
        private const int Checked_DivisionGood = 17;
        private const int Checked_DivisionDefault = 18;
        private const int Checked_DivisionModerate = 19;

        /// <summary>
        /// Four rows times five boxes; the array sized from this must cover IDs 0 to 19.
        /// </summary>
        private const int Checked_Count = 20;

        // Value

        private TDTextControl MyText;

        /// <summary>
        /// FileName and FileVersion go into the mail subject as they stand, between %20 separators.
        /// MailAddress becomes the mailto target.
        /// </summary>
        private string MyFileName;
        private string MyFileVersion;
        private string MyMailAddress;

        /// <summary>
        /// Chosen rating per row: 0 means no box is checked, and 1 to 5 means the box position plus
        /// one, so Fantastic is 1 and Moderate is 5. These numbers are what the mail body carries.
        /// </summary>
        private int MyCreativityIndex;
        private int MyFunctionIndex;
        private int MyViewIndex;
        private int MyDivisionIndex;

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

        /// <summary>
        /// Percent-encodes whitespace, '&amp;', '#' and '%', so line breaks survive as %0D%0A in the
        /// mailto body. For example "A=1\r\n" becomes "A=1%0D%0A". Every other character passes
        /// through unchanged, including '?'.
        /// </summary>
        private string GetNormalizeString(string Value)
        {
            string RetValue = String.Empty;

            foreach (char TempChar in Value)
            {
                // Encoding '&' and '#' stops the note from ending the body parameter or starting a
                // URI fragment. Encoding '%' stops text such as "%41" from being read as an
                // escape. An empty input gives an empty string.
                if (Char.IsWhiteSpace(TempChar) || "%&#".IndexOf(TempChar) >= 0)
                {
                    RetValue += '%';
                    // X2 gives uppercase hex with at least two digits: a space (32) becomes 20,
                    // '&' (38) becomes 26, and '#' (35) becomes 23.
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
        /// Keeps at most one Creativity box checked. Unchecking records no choice. Checking first
        /// clears the box recorded before, found at MyCreativityIndex - 1 because the Creativity
        /// block starts at ID 0. Example: with Good recorded (index 3), checking VeryGood (ID 1)
        /// clears box 2 and stores 2.
        /// </summary>
        private void CheckedCreativity(bool Checked, int ID)
        {
            if (!Checked)
            {
                MyCreativityIndex = 0;
                
                return;
            }

            if (MyCreativityIndex > 0)
            {
                this.SetCheckedState(true, MyCreativityIndex - 1, false);
            }

            // Stored only after the old box is cleared, so the new value stands even if clearing
            // that box reports back through Checked_Changed and sets the index to 0.
            MyCreativityIndex = ID + 1;
        }

        /// <summary>
        /// Same rule for the Function row; the old box is the block start plus the index minus one.
        /// Example: index 3 means Good, and 5 + 3 - 1 = 7 is Checked_FunctionGood.
        /// </summary>
        private void CheckedFunction(bool Checked, int ID)
        {
            if (!Checked)
            {
                MyFunctionIndex = 0;
                
                return;
            }

            if (MyFunctionIndex > 0)
            {
                this.SetCheckedState(true, Checked_FunctionFantastic + MyFunctionIndex - 1, false);
            }

            MyFunctionIndex = ID + 1;
        }

        /// <summary>
        /// Same rule for the View row, whose block starts at ID 10.
        /// </summary>
        private void CheckedView(bool Checked, int ID)
        {
            if (!Checked)
            {
                MyViewIndex = 0;
                
                return;
            }

            if (MyViewIndex > 0)
            {
                this.SetCheckedState(true, Checked_ViewFantastic + MyViewIndex - 1, false);
            }

            MyViewIndex = ID + 1;
        }

        /// <summary>
        /// Same rule for the Division row, whose block starts at ID 15. Index 5 maps back to 15 + 5
        /// - 1 = 19, which is Checked_DivisionModerate.
        /// </summary>
        private void CheckedDivision(bool Checked, int ID)
        {
            if (!Checked)
            {
                MyDivisionIndex = 0;

                return;
            }

            if (MyDivisionIndex > 0)
            {
                this.SetCheckedState(true, Checked_DivisionFantastic + MyDivisionIndex - 1, false);
            }

            MyDivisionIndex = ID + 1;
        }

        /// <summary>
        /// Builds a mailto link to MailAddress and opens it with Process.Start. The subject is
        /// "Applause", the file name and the version joined by %20, and the body is a set of
        /// key=value lines.
        /// </summary>
        private void ButtonMail()
        {
            String TempGeneral;

            String TempAddress = MyMailAddress;
            String TempSubject = "Applause%20" + MyFileName + "%20" + MyFileVersion;

            String TempBody;
            String TempText = MyText.GetTextString();

            // Pipes become '~' before line breaks become '|', so in the sent note every '|' marks
            // a line break. Doing it in the other order would turn the breaks into '~' as well.
            // Example: "a|b\r\nc" becomes "a~b|c".
            TempText = TempText.Replace('|', '~');
            TempText = TempText.Replace(Environment.NewLine, "|");

            // The body lines are Version, Language, the four row indexes (0 to 5) and the note,
            // which has no trailing line break. For example, Creativity=3 means the Good box.
            TempBody = "Version=2" + Environment.NewLine;
            TempBody += "Language=" + TDDrawControlLanguage.TwoLetterISOLanguageName + Environment.NewLine;
            TempBody += "Creativity=" + MyCreativityIndex + Environment.NewLine;
            TempBody += "Function=" + MyFunctionIndex + Environment.NewLine;
            TempBody += "View=" + MyViewIndex + Environment.NewLine;
            TempBody += "Division=" + MyDivisionIndex + Environment.NewLine;
            TempBody += "Note=" + TempText;

            // Only the body goes through GetNormalizeString; the subject already carries %20 and
            // the address is used unchanged.
            TempGeneral = "mailto:" + TempAddress;
            TempGeneral += "?subject=" + TempSubject;
            TempGeneral += "&body=" + GetNormalizeString(TempBody);

            try
            {
                // Given a mailto string, Process.Start asks the shell to open it with the default
                // mail handler, and it throws if that fails.
                System.Diagnostics.Process.Start(TempGeneral);
            }
            catch (Exception E)
            {
                // On failure the message is shown together with the address, and the method
                // returns without setting a dialog result, so the form stays open.
                TDMessageLineWindow.ShowError(E.Message, TempAddress);
                return;
            }

            // Reached only after the mail program was started; sets the dialog result to OK
            // through Device.
            Device.SetDialogResult(System.Windows.Forms.DialogResult.OK);
        }

        /// <summary>
        /// Sets the language text and spacing, then sizes the group, label, checked and button
        /// arrays that OnInstallControl fills by index. Each count must exceed the highest index
        /// constant of its kind.
        /// </summary>
        protected override void OnInstallBegin()
        {
            this.Language = TDDrawControlLanguage.MainInfoApplausePanelText;
            this.LineTop = 8;
            this.ControlLeft = 10;
            this.ButtonTextBorder = 15;

            this.InstallGroup(Group_Count);
            this.InstallLabel(Label_Count);
            this.InstallChecked(Checked_Count);
            this.InstallButton(Button_Count);
        }

        /// <summary>
        /// Creates each group followed by its five boxes. Every row passes the same numbers 8 to
        /// 12, in order from Fantastic to Moderate. MyText is then created with a 200 text limit
        /// and 50 rows, and it is cleared and sized before OnInstallTable reads its MinimumSize.
        /// </summary>
        protected override void OnInstallControl()
        {
            // Group

            this.CreateGroup(Group_Creativity, null, null, 0, Group_Count);

            this.CreateChecked(Checked_CreativityFantastic, null, null, 8, -1);
            this.CreateChecked(Checked_CreativityVeryGood, null, null, 9, -1);
            this.CreateChecked(Checked_CreativityGood, null, null, 10, -1);
            this.CreateChecked(Checked_CreativityDefault, null, null, 11, -1);
            this.CreateChecked(Checked_CreativityModerate, null, null, 12, -1);

            this.CreateGroup(Group_Function, null, null, 1, Group_Count);

            this.CreateChecked(Checked_FunctionFantastic, null, null, 8, -1);
            this.CreateChecked(Checked_FunctionVeryGood, null, null, 9, -1);
            this.CreateChecked(Checked_FunctionGood, null, null, 10, -1);
            this.CreateChecked(Checked_FunctionDefault, null, null, 11, -1);
            this.CreateChecked(Checked_FunctionModerate, null, null, 12, -1);

            this.CreateGroup(Group_View, null, null, 2, Group_Count);

            this.CreateChecked(Checked_ViewFantastic, null, null, 8, -1);
            this.CreateChecked(Checked_ViewVeryGood, null, null, 9, -1);
            this.CreateChecked(Checked_ViewGood, null, null, 10, -1);
            this.CreateChecked(Checked_ViewDefault, null, null, 11, -1);
            this.CreateChecked(Checked_ViewModerate, null, null, 12, -1);

            this.CreateGroup(Group_Division, null, null, 3, Group_Count);

            this.CreateChecked(Checked_DivisionFantastic, null, null, 8, -1);
            this.CreateChecked(Checked_DivisionVeryGood, null, null, 9, -1);
            this.CreateChecked(Checked_DivisionGood, null, null, 10, -1);
            this.CreateChecked(Checked_DivisionDefault, null, null, 11, -1);
            this.CreateChecked(Checked_DivisionModerate, null, null, 12, -1);

            this.CreateGroup(Group_Note, null, null, 4, Group_Count);

            // Value

            MyText = new TDTextControl();

            MyText.TextMaxLength = 200;
            MyText.TextMaxRow = 50;
            MyText.ClearText();
            MyText.UpdateSize();

            // Button

            this.CreateButtonText(Button_Mail, null, null, 6, 7);
        }

        /// <summary>
        /// Lays out one block: the four rating groups, each one line of five boxes, then the note
        /// group holding MyText, then a line with the send button between two identical empty
        /// cells. MyText gets its minimum size and an Int32.MaxValue maximum, so no upper size
        /// limit applies. MainEnd follows BlockEnd to close the layout.
        /// </summary>
        protected override void OnInstallTable()
        {
            this.BlockBegin(false, 1, 1);
            {
                this.GroupBegin(true, 1, 0, Group_Creativity);
                {
                    this.LineBegin(false, 0, true, 0);
                    {
                        this.AddCheckedLine(false, 0, Checked_CreativityFantastic);
                        this.AddCheckedLine(false, 0, Checked_CreativityVeryGood);
                        this.AddCheckedLine(false, 0, Checked_CreativityGood);
                        this.AddCheckedLine(false, 0, Checked_CreativityDefault);
                        this.AddCheckedLine(false, 0, Checked_CreativityModerate);
                    }
                    this.LineEnd();
                }
                this.GroupEnd();

                this.GroupBegin(true, 1, 0, Group_Function);
                {
                    this.LineBegin(false, 1, true, 0);
                    {
                        this.AddCheckedLine(false, 0, Checked_FunctionFantastic);
                        this.AddCheckedLine(false, 0, Checked_FunctionVeryGood);
                        this.AddCheckedLine(false, 0, Checked_FunctionGood);
                        this.AddCheckedLine(false, 0, Checked_FunctionDefault);
                        this.AddCheckedLine(false, 0, Checked_FunctionModerate);
                    }
                    this.LineEnd();
                }
                this.GroupEnd();

                this.GroupBegin(true, 1, 0, Group_View);
                {
                    this.LineBegin(false, 2, true, 0);
                    {
                        this.AddCheckedLine(false, 0, Checked_ViewFantastic);
                        this.AddCheckedLine(false, 0, Checked_ViewVeryGood);
                        this.AddCheckedLine(false, 0, Checked_ViewGood);
                        this.AddCheckedLine(false, 0, Checked_ViewDefault);
                        this.AddCheckedLine(false, 0, Checked_ViewModerate);
                    }
                    this.LineEnd();
                }
                this.GroupEnd();

                this.GroupBegin(true, 1, 0, Group_Division);
                {
                    this.LineBegin(false, 3, true, 0);
                    {
                        this.AddCheckedLine(false, 0, Checked_DivisionFantastic);
                        this.AddCheckedLine(false, 0, Checked_DivisionVeryGood);
                        this.AddCheckedLine(false, 0, Checked_DivisionGood);
                        this.AddCheckedLine(false, 0, Checked_DivisionDefault);
                        this.AddCheckedLine(false, 0, Checked_DivisionModerate);
                    }
                    this.LineEnd();
                }
                this.GroupEnd();

                this.GroupBegin(true, 1, 1, Group_Note);
                {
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
        /// Colours the button created in OnInstallControl: its border takes GreenLight entry 15,
        /// and its disabled-text style takes the GreenLight palette.
        /// </summary>
        protected override void OnInstallEnd()
        {
            this.ButtonArray[Button_Mail].BorderColor = TDDrawColor.GreenLight[15];
            this.ButtonArray[Button_Mail].DrawColor.UpdateStyle(
                TDDrawColorStyle.DisabledButtonText, TDDrawColor.GreenLight);
        }

        /// <summary>
        /// Every group click opens the same help page with the same three strings, whichever group
        /// was clicked.
        /// </summary>
        protected override void Group_ClickEvent(TDGroupControl Sender)
        {
            TDHelpReaderWindow.ShowDialog("MainInfoApplause", "ControlDialog.tdhr", "MainApplauseForm");

            switch (Sender.Index)
            {
                case Group_Creativity:
                    break;

                case Group_Function:
                    break;

                case Group_View:
                    break;

                case Group_Division:
                    break;

                case Group_Note:
                    break;
            }
        }

        /// <summary>
        /// Only the mail button has an action; it runs ButtonMail.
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
        /// Maps each of the 20 box IDs to its row handler and a position from 0 (Fantastic) to 4
        /// (Moderate); the handler stores the position plus one. Example: Checked_ViewDefault (13)
        /// calls CheckedView with 3, which stores 4.
        /// </summary>
        protected override void Checked_Changed(TDCheckedControl Sender, bool Checked)
        {
            switch (Sender.Index)
            {
                case Checked_CreativityFantastic:
                    CheckedCreativity(Checked, 0);
                    break;

                case Checked_CreativityVeryGood:
                    CheckedCreativity(Checked, 1);
                    break;

                case Checked_CreativityGood:
                    CheckedCreativity(Checked, 2);
                    break;

                case Checked_CreativityDefault:
                    CheckedCreativity(Checked, 3);
                    break;

                case Checked_CreativityModerate:
                    CheckedCreativity(Checked, 4);
                    break;

                case Checked_FunctionFantastic:
                    CheckedFunction(Checked, 0);
                    break;

                case Checked_FunctionVeryGood:
                    CheckedFunction(Checked, 1);
                    break;

                case Checked_FunctionGood:
                    CheckedFunction(Checked, 2);
                    break;

                case Checked_FunctionDefault:
                    CheckedFunction(Checked, 3);
                    break;

                case Checked_FunctionModerate:
                    CheckedFunction(Checked, 4);
                    break;

                case Checked_ViewFantastic:
                    CheckedView(Checked, 0);
                    break;

                case Checked_ViewVeryGood:
                    CheckedView(Checked, 1);
                    break;

                case Checked_ViewGood:
                    CheckedView(Checked, 2);
                    break;

                case Checked_ViewDefault:
                    CheckedView(Checked, 3);
                    break;

                case Checked_ViewModerate:
                    CheckedView(Checked, 4);
                    break;

                case Checked_DivisionFantastic:
                    CheckedDivision(Checked, 0);
                    break;

                case Checked_DivisionVeryGood:
                    CheckedDivision(Checked, 1);
                    break;

                case Checked_DivisionGood:
                    CheckedDivision(Checked, 2);
                    break;

                case Checked_DivisionDefault:
                    CheckedDivision(Checked, 3);
                    break;

                case Checked_DivisionModerate:
                    CheckedDivision(Checked, 4);
                    break;
            }
        }

        /// <summary>
        /// Resets the form. It unchecks each row's recorded box using the same ID arithmetic as the
        /// handlers, then zeroes the four indexes and empties the note. The indexes are needed to
        /// find which boxes to uncheck, so they are zeroed only afterwards.
        /// </summary>
        public void UpdateEmpty()
        {
            if (MyCreativityIndex > 0)
            {
                this.SetCheckedState(false, MyCreativityIndex - 1, false);
            }

            if (MyFunctionIndex > 0)
            {
                this.SetCheckedState(false, Checked_FunctionFantastic + MyFunctionIndex - 1, false);
            }

            if (MyViewIndex > 0)
            {
                this.SetCheckedState(false, Checked_ViewFantastic + MyViewIndex - 1, false);
            }

            if (MyDivisionIndex > 0)
            {
                this.SetCheckedState(false, Checked_DivisionFantastic + MyDivisionIndex - 1, false);
            }

            MyCreativityIndex = 0;
            MyFunctionIndex = 0;
            MyViewIndex = 0;
            MyDivisionIndex = 0;

            // Empties the note and recomputes its size, the same pair of calls used when it was
            // created.
            MyText.ClearText();
            MyText.UpdateSize();
        }
    }
}
