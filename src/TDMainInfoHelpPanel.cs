/*
 * Builds a help-request form with five question fields, each beside an image, and a free-text
 * note, and sends them as a mailto link. The install overrides load an image strip, size the
 * arrays, create the controls and MyText, lay them out and colour the send button. MyText must
 * exist before OnInstallTable reads its size. ButtonMail reads the five fields and the note into
 * key=value lines, and UpdateEmpty empties them without touching FileName, FileVersion or
 * MailAddress.
 */
using System;
using System.Drawing;

using TDSystem;
using TDMedia;
using TDDraw;
using TDDrawUser.Properties;

namespace TDDrawUser
{
    public class TDMainInfoHelpPanel : TDPanelTableControl
    {
        // Group

        private const int Group_Question = 0;
        private const int Group_Mail = 1;
        private const int Group_Note = 2;

        private const int Group_Count = 3;

        // Value

        private const int Value_QuestionA = 0;
        /// <summary>
        /// Value IDs and Image IDs follow the same order, so question A's field and its image are
        /// both index 0.
        /// </summary>
        private const int Value_QuestionB = 1;
        private const int Value_QuestionC = 2;
        private const int Value_QuestionD = 3;
        private const int Value_QuestionE = 4;

        private const int Value_Count = 5;

        // Button

        private const int Button_Mail = 0;

        private const int Button_Count = 1;

        // Image

        private const int Image_QuestionA = 0;
        private const int Image_QuestionB = 1;
        private const int Image_QuestionC = 2;
        private const int Image_QuestionD = 3;
        private const int Image_QuestionE = 4;

        private const int Image_Count = 5;

        // Field

        private TDTextControl MyText;

        /// <summary>
        /// FileName and FileVersion appear only in the mail subject here; MailAddress is the mailto
        /// target.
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
            // Unlike the other panels, this version also encodes '?' (as %3F), so "Why?" is sent
            // as "Why%3F". Whitespace, '&', '#' and '%' become %XX as well.
            string RetValue = String.Empty;

            foreach (char TempChar in Value)
            {
                if (Char.IsWhiteSpace(TempChar) || TempChar == '&' || TempChar == '#' || TempChar == '%' || TempChar == '?')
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
        /// The subject is "Help" plus the file name and version. Each question line is its field's
        /// Value.ToString(), followed by the note as the last line.
        /// </summary>
        private void ButtonMail()
        {
            String TempGeneral;

            String TempAddress = MyMailAddress;
            String TempSubject = "Help%20" + MyFileName + "%20" + MyFileVersion;

            String TempBody;
            String TempText = MyText.GetTextString();

            // '|' is replaced first, so after the second step only former line breaks appear as
            // '|'.
            TempText = TempText.Replace('|', '~');
            TempText = TempText.Replace(Environment.NewLine, "|");

            TempBody = "Version=2" + Environment.NewLine;
            TempBody += "Language=" + TDDrawControlLanguage.TwoLetterISOLanguageName + Environment.NewLine;
            TempBody += "QuestionA=" + ValueArray[Value_QuestionA].Value.ToString() + Environment.NewLine;
            TempBody += "QuestionB=" + ValueArray[Value_QuestionB].Value.ToString() + Environment.NewLine;
            TempBody += "QuestionC=" + ValueArray[Value_QuestionC].Value.ToString() + Environment.NewLine;
            TempBody += "QuestionD=" + ValueArray[Value_QuestionD].Value.ToString() + Environment.NewLine;
            TempBody += "QuestionE=" + ValueArray[Value_QuestionE].Value.ToString() + Environment.NewLine;
            TempBody += "Note=" + TempText;

            TempGeneral = "mailto:" + TempAddress;
            TempGeneral += "?subject=" + TempSubject;
            // Only the body is encoded; the address and subject are used as built.
            TempGeneral += "&body=" + GetNormalizeString(TempBody);

            try
            {
                System.Diagnostics.Process.Start(TempGeneral);
            }
            catch (Exception E)
            {
                // On failure the error is shown with the address and the form stays open, because
                // no dialog result is set.
                TDMessageLineWindow.ShowError(E.Message, TempAddress);
                return;
            }

            Device.SetDialogResult(System.Windows.Forms.DialogResult.OK);
        }

        // Implementation

        protected override void OnInstallBegin()
        {
            // Installs the small, middle and large image resources as one strip with 20 and 20 as
            // its last arguments. Only the group, button, value and image arrays are sized, since
            // this panel creates no labels or check boxes.
            this.Language = TDDrawControlLanguage.MainInfoHelpPanelText;

            this.InstallImageStrip(
                Resources.ImageMainInfoWindowSmall,
                Resources.ImageMainInfoWindowMiddle,
                Resources.ImageMainInfoWindowLarge, 20, 20);

            this.LineTop = 8;
            this.ControlLeft = 10;
            this.ButtonTextBorder = 15;

            this.InstallGroup(Group_Count);
            this.InstallButton(Button_Count);
            this.InstallValue(Value_Count);
            this.InstallImage(Image_Count);
        }

        /// <summary>
        /// Each question gets the same image arguments (1, null, 3) and a value field with 200 as
        /// its last argument. Both created groups pass MainInfoHelpPanelGroupTipHelp as their last
        /// argument instead of a count.
        /// </summary>
        protected override void OnInstallControl()
        {
            // Group

            this.CreateGroup(Group_Question, null, null, 0, TDDrawControlLanguage.MainInfoHelpPanelGroupTipHelp);

            this.CreateImage(Image_QuestionA, 1, null, 3);
            this.CreateValueText(true, Value_QuestionA, "123456789012345678901234567890123456789012345678901234567890", 200);

            this.CreateImage(Image_QuestionB, 1, null, 3);
            this.CreateValueText(true, Value_QuestionB, "123456789012345678901234567890123456789012345678901234567890", 200);

            this.CreateImage(Image_QuestionC, 1, null, 3);
            this.CreateValueText(true, Value_QuestionC, "123456789012345678901234567890123456789012345678901234567890", 200);

            this.CreateImage(Image_QuestionD, 1, null, 3);
            this.CreateValueText(true, Value_QuestionD, "123456789012345678901234567890123456789012345678901234567890", 200);

            this.CreateImage(Image_QuestionE, 1, null, 3);
            this.CreateValueText(true, Value_QuestionE, "123456789012345678901234567890123456789012345678901234567890", 200);

            this.CreateGroup(Group_Note, null, null, 1, TDDrawControlLanguage.MainInfoHelpPanelGroupTipHelp);

            // Value

            MyText = new TDTextControl();

            MyText.TextMaxLength = 200;
            MyText.TextMaxRow = 50;
            MyText.ClearText();
            MyText.UpdateSize();

            // Button

            this.CreateButtonText(Button_Mail, null, null, 4, 5);
        }

        /// <summary>
        /// Each question is one line with its image followed by its value field. The note group
        /// holds MyText with no upper size limit, and the send button sits between two empty cells.
        /// </summary>
        protected override void OnInstallTable()
        {
            this.BlockBegin(false, 1, 1);
            {
                this.GroupBegin(true, 1, 0, Group_Question);
                {
                    this.LineBegin(false, 0, true, 1);
                    {
                        this.AddImageLine(false, Image_QuestionA);
                        this.AddValueLine(false, 1, Value_QuestionA);
                    }
                    this.LineEnd();

                    this.LineBegin(false, 0, true, 1);
                    {
                        this.AddImageLine(false, Image_QuestionB);
                        this.AddValueLine(false, 1, Value_QuestionB);
                    }
                    this.LineEnd();

                    this.LineBegin(false, 0, true, 1);
                    {
                        this.AddImageLine(false, Image_QuestionC);
                        this.AddValueLine(false, 1, Value_QuestionC);
                    }
                    this.LineEnd();

                    this.LineBegin(false, 0, true, 1);
                    {
                        this.AddImageLine(false, Image_QuestionD);
                        this.AddValueLine(false, 1, Value_QuestionD);
                    }
                    this.LineEnd();

                    this.LineBegin(false, 0, true, 1);
                    {
                        this.AddImageLine(false, Image_QuestionE);
                        this.AddValueLine(false, 1, Value_QuestionE);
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
        /// Gives the send button a GreenLight border (entry 15) and a GreenLight disabled-text
        /// style.
        /// </summary>
        protected override void OnInstallEnd()
        {
            this.ButtonArray[Button_Mail].BorderColor = TDDrawColor.GreenLight[15];
            this.ButtonArray[Button_Mail].DrawColor.UpdateStyle(
                TDDrawColorStyle.DisabledButtonText, TDDrawColor.GreenLight);
        }

        protected override void Group_ClickEvent(TDGroupControl Sender)
        {
            // Every group click opens the same help page with the same three strings.
            TDHelpReaderWindow.ShowDialog("MainInfoHelp", "ControlDialog.tdhr", "MainHelpForm");

            switch (Sender.Index)
            {
                case Group_Question:
                    break;

                case Group_Mail:
                    break;

                case Group_Note:
                    break;
            }
        }

        protected override void Button_ClickEvent(TDButtonControl Sender)
        {
            // Only the mail button has an action.
            switch (Sender.Index)
            {
                case Button_Mail:
                    this.ButtonMail();
                    break;
            }
        }

        /// <summary>
        /// Empties the five question fields and the note, then recomputes the note's size.
        /// </summary>
        public void UpdateEmpty()
        {
            this.SetValueObject(false, Value_QuestionA, String.Empty);
            this.SetValueObject(false, Value_QuestionB, String.Empty);
            this.SetValueObject(false, Value_QuestionC, String.Empty);
            this.SetValueObject(false, Value_QuestionD, String.Empty);
            this.SetValueObject(false, Value_QuestionE, String.Empty);

            MyText.ClearText();
            MyText.UpdateSize();
        }
    }
}
