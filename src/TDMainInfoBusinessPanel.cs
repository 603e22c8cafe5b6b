using System;
using System.Windows.Forms;
using System.Diagnostics;

namespace TDDrawUser {
    /// <summary>
    /// Это панель для работы с информацией о программе.
    /// </summary>
    public class TDMainInfoBusinessPanel : TDPanelTableControl {

        /// <summary>
        /// Это группы панели.
        /// </summary>
        private const int Group_Contact = 0, Group_Message = 1, Group_Count = 2;

        /// <summary>
        /// Это надписи панели.
        /// </summary>
        private const int Label_Title = 0, Label_FirstName = 1, Label_Surname = 2;
        private const int Label_Company = 3, Label_EMail = 4, Label_Street = 5;
        private const int Label_Town = 6, Label_Country = 7, Label_Count = 8;

        /// <summary>
        /// Это значения панели.
        /// </summary>
        private const int Value_FirstName = 0, Value_Surname = 1, Value_Company = 2;
        private const int Value_EMail = 3, Value_Street = 4, Value_Town = 5;
        private const int Value_Country = 6, Value_Count = 7;

        /// <summary>
        /// Это кнопки панели.
        /// </summary>
        private const int Button_Mail = 0, Button_Count = 1;

        /// <summary>
        /// Это переключатели панели.
        /// </summary>
        private const int Checked_Man = 0, Checked_Woman = 1, Checked_Count = 2;

        /// <summary>
        /// Это элемент управления для текста.
        /// </summary>
        private TDTextControl? MyText = null;

        /// <summary>
        /// Это имя файла.
        /// </summary>
        private string MyFileName;

        /// <summary>
        /// Это версия файла.
        /// </summary>
        private string MyFileVersion;

        /// <summary>
        /// Это адрес электронной почты получателя.
        /// </summary>
        private string MyMailAddress;

        /// <summary>
        /// Возвращает или задает имя файла.
        /// </summary>
        public string FileName {
            get { return MyFileName; }
            set { MyFileName = value; }
        }

        /// <summary>
        /// Возвращает или задает версию файла.
        /// </summary>
        public string FileVersion {
            get { return MyFileVersion; }
            set { MyFileVersion = value; }
        }

        /// <summary>
        /// Возвращает или задает адрес электронной почты получателя.
        /// </summary>
        public string MailAddress {
            get { return MyMailAddress; }
            set { MyMailAddress = value; }
        }

        /// <summary>
        /// Создает объект панели.
        /// </summary>
        public TDMainInfoBusinessPanel() {}

        /// <summary>
        /// Производит замену пробелов и служебных символов на проценты.
        /// </summary>
        /// <param name="Value">Значение строки для замены.</param>
        /// <returns>
        /// Текстовая строка с произведенной заменой.
        /// </returns>
        private String GetNormalizeString(String Value) {

            var Result = String.Empty;

            foreach (var Value_Char in Value) {

                if (!Char.IsWhiteSpace(Value_Char) && Value_Char != '&' && Value_Char != '#' && Value_Char != '%')
                    Result += Value_Char;
                else
                    Result += "%" + Convert.ToUInt16(Value_Char).ToString("X2");}

            return Result;

        } // GetNormalizeString

        /// <summary>
        /// Обрабатывает установку состояния мужчины.
        /// </summary>
        private void CheckedMan(TDCheckedControl Sender, Boolean Checked) {

            // Unchecking the active choice is undone, so one of the two options is always checked.
            // The two switches therefore behave like a radio pair.
            if (!Checked) { Sender.Checked = true; return;}

            // The first argument differs from UpdateEmpty, which passes false for both switches.
            SetCheckedState(true, Checked_Woman, false);

        } // CheckedMan

        /// <summary>
        /// Обрабатывает установку состояния женщины.
        /// </summary>
        private void CheckedWoman(TDCheckedControl Sender, Boolean Checked) {

            if (!Checked) { Sender.Checked = true; return;}

            SetCheckedState(true, Checked_Man, false);

        } // CheckedWoman

        /// <summary>
        /// Обрабатывает нажатие кнопки отправить на электронную почту.
        /// </summary>
        private void ButtonMail() {

            var MainAddress = MyMailAddress;
            var MainSubject = "Business%20" + MyFileName + "%20" + MyFileVersion;

            var Message = MyText!.GetTextString();

            // '|' is replaced before the line breaks are, so that '|' afterwards stands only for a
            // former line break in the message.
            Message = Message.Replace('|', '~');
            Message = Message.Replace(Environment.NewLine, "|");

            String MainBody;

            MainBody = "Version=2" + Environment.NewLine;

            MainBody += "Language=" + TDDrawControlLanguage.TwoLetterISOLanguageName + Environment.NewLine;
            // Any state other than Man checked is reported as "Mrs". The radio-pair handling keeps
            // exactly one of the two switches checked.
            MainBody += "Title=" + (CheckedArray[Checked_Man].Checked ? "Mr" : "Mrs") + Environment.NewLine;

            // Field values are inserted as typed. A line break inside a field would produce an
            // extra line in the body.
            MainBody += "FirstName=" + ValueArray[Value_FirstName].Value.ToString() + Environment.NewLine;
            MainBody += "Surname=" + ValueArray[Value_Surname].Value.ToString() + Environment.NewLine;
            MainBody += "Company=" + ValueArray[Value_Company].Value.ToString() + Environment.NewLine;
            MainBody += "EMail=" + ValueArray[Value_EMail].Value.ToString() + Environment.NewLine;
            MainBody += "Street=" + ValueArray[Value_Street].Value.ToString() + Environment.NewLine;
            MainBody += "Town=" + ValueArray[Value_Town].Value.ToString() + Environment.NewLine;
            MainBody += "Country=" + ValueArray[Value_Country].Value.ToString() + Environment.NewLine;
            MainBody += "Message=" + Message;

            var LineString = "mailto:" + MainAddress;

            LineString += "?subject=" + MainSubject;
            // Spaces and line breaks in the body become %20 and %0D%0A. The characters '&', '#'
            // and '%' are escaped in the same way.
            LineString += "&body=" + GetNormalizeString(MainBody);

            try {

                Process.Start(LineString);

            } catch (Exception Error) {

                // On failure the dialog stays open and keeps the entered data.
                TDMessageLineWindow.ShowError(Error.Message, MainAddress);

                return;}

            // OK is set only after the mail client starts successfully.
            Device.SetDialogResult(DialogResult.OK);

        } // ButtonMail

        protected override void OnInstallBegin() {

            // Устанавливаем параметры панели.

            Language = TDDrawControlLanguage.MainInfoBusinessPanelText;

            LineTop = 8; ControlLeft = 10; ButtonTextBorder = 15;

            // Создаем необходимые объекты.

            InstallGroup( Group_Count);
            InstallLabel( Label_Count);
            InstallButton(Button_Count);
            InstallValue( Value_Count);

            InstallChecked(Checked_Count);

        } // OnInstallBegin

        /// <summary>
        /// Вызывается при установке состава панели и создает её элементы управления.
        /// </summary>
        protected override void OnInstallControl() {

            // Группа контактные данные.

            CreateGroup(Group_Contact, null, null, 0, 2);

            CreateLabel(   Label_Title, null, null, 3, -1);

            // The Man and Woman switches take language texts 11 and 12. The mail button therefore
            // takes texts 13 and 14.
            CreateChecked(Checked_Man, null, null, 11, -1);
            CreateChecked(Checked_Woman, null, null, 12, -1);

            // The first four fields get a 20-character width sample, and the address fields get a
            // shorter 15-character one. Every field takes a limit of 50.
            CreateLabel(     Label_FirstName, null, null,  4, -1); CreateValueText(true, Value_FirstName, "12345678901234567890", 50);
            CreateLabel(     Label_Surname,   null, null,  5, -1); CreateValueText(true, Value_Surname, "12345678901234567890", 50);
            CreateLabel(     Label_Company,   null, null,  6, -1); CreateValueText(true, Value_Company, "12345678901234567890", 50);
            CreateLabel(     Label_EMail,     null, null,  7, -1); CreateValueText(true, Value_EMail, "12345678901234567890", 50);
            CreateLabel(     Label_Street,    null, null,  8, -1); CreateValueText(true, Value_Street, "123456789012345", 50);
            CreateLabel(     Label_Town,      null, null,  9, -1); CreateValueText(true, Value_Town, "123456789012345", 50);
            CreateLabel(     Label_Country,   null, null, 10, -1); CreateValueText(true, Value_Country, "123456789012345", 50);

            // Группа сообщение.

            CreateGroup(Group_Message, null, null, 1, 2);

            MyText = new();

            MyText.TextMaxLength = 200; MyText.TextMaxRow = 50;

            MyText.ClearText();
            MyText.UpdateSize();

            // Создаем кнопку отправить на электронную почту.

            CreateButtonText(Button_Mail, null, null, 13, 14);

        } // OnInstallControl

        /// <summary>
        /// Вызывается при установке таблицы состава панели и создает её таблицу.
        /// </summary>
        protected override void OnInstallTable() {

            BlockBegin(false,1,1);

            // Все элементы управления группы 0.

            GroupBegin(true,1,0,Group_Contact);

            LineBegin(false,0,true,0);

            AddLabelLine(   false,0, Label_Title);
            AddCheckedLine( false,0, Checked_Man);
            AddCheckedLine( false,0, Checked_Woman);

            LineEnd();

            // W1 is the width of the wider of language texts 4 and 6 (first name and company), and
            // W2 of texts 5 and 7 (surname and e-mail). These widths line up the labels in the two
            // rows that follow.
            var W1 = GetLabelWidthByLanguageIDs(1,new[] {4,6});
            var W2 = GetLabelWidthByLanguageIDs(1,new[] {5,7});

            // This row and the address row use 16 where the other rows use true.
            LineBegin(false,0,16,1);

            AddLabelLine( false,0, Label_FirstName, W1);
            AddValueLine( false,1, Value_FirstName);
            AddLabelLine( false,0, Label_Surname,   W2);
            AddValueLine( false,1, Value_Surname);

            LineEnd();

            LineBegin(false,0,true,1);

            AddLabelLine( false,0, Label_Company, W1);
            AddValueLine( false,1, Value_Company);
            AddLabelLine( false,0, Label_EMail,   W2);
            AddValueLine( false,1, Value_EMail);

            LineEnd();

            LineBegin(false,0,16,1);

            // Street, town and country labels take their own widths and are not aligned with the
            // rows above.
            AddLabelLine( false,0, Label_Street);
            AddValueLine( false,1, Value_Street);
            AddLabelLine( false,0, Label_Town);
            AddValueLine( false,1, Value_Town);
            AddLabelLine( false,0, Label_Country);
            AddValueLine( false,1, Value_Country);

            LineEnd();

            GroupEnd();

            // Все элементы управления группы 1.

            GroupBegin(true,1,1,Group_Message);

            // The message control stretches to fill the remaining space and never shrinks below
            // its minimum size.
            AddControl(false, true, 1, 1, MyText!.MinimumSize, new(Int32.MaxValue, Int32.MaxValue), MyText, MyText.MinimumSize);

            GroupEnd();

            // Линия с кнопками.

            LineBegin(false,0,true,1);

            AddEmptyLine( false,1, 0);
            AddButtonLine(false,Button_Mail);
            AddEmptyLine( false,1, 0);

            LineEnd();

            BlockEnd();

            MainEnd();

        } // OnInstallTable

        /// <summary>
        /// Вызывается после настройки таблицы состава панели и завершает её создание.
        /// </summary>
        protected override void OnInstallEnd() {

            ButtonArray[Button_Mail].BorderColor = TDDraw.TDDrawColor.GreenLight[15];

            ButtonArray[Button_Mail].DrawColor.UpdateStyle(

                TDDraw.TDDrawColorStyle.MainTextControl_ButtonText, TDDraw.TDDrawColor.GreenLight);

        } // OnInstallEnd

        /// <summary>
        /// Обрабатывает нажатие группы панели.
        /// </summary>
        protected override void Group_ClickEvent(TDGroupControl Sender) {

            TDHelpReaderWindow.ShowDialog("MainInfoBusiness", "ControlDialog.tdhr", "MainBusinessForm");

            switch (Sender.Index) {
            case Group_Contact:

                break;

            case Group_Message:

                break;}

        } // Group_ClickEvent

        /// <summary>
        /// Обрабатывает изменение переключателей панели.
        /// </summary>
        protected override void Checked_Changed(TDCheckedControl Sender, Boolean Checked) {

            switch (Sender.Index) {
            case Checked_Man:

                CheckedMan(Sender, Checked);

                break;

            case Checked_Woman:

                CheckedWoman(Sender, Checked);

                break;}

        } // Checked_Changed

        /// <summary>
        /// Обрабатывает нажатие кнопки.
        /// </summary>
        protected override void Button_ClickEvent(TDButtonControl Sender) {

            switch (Sender.Index) {
            case Button_Mail:

                ButtonMail();

                break;}

        } // Button_ClickEvent

        /// <summary>
        /// Очищает элементы управления панели.
        /// </summary>
        public void UpdateEmpty() {

            // Restores the default choice of Man. Both switches are set explicitly, so the pair
            // never ends up both checked or both unchecked.
            SetCheckedState(false, Checked_Man, true);
            SetCheckedState(false, Checked_Woman, false);

            SetValueObject(false, Value_FirstName, string.Empty);
            SetValueObject(false, Value_Surname, string.Empty);
            SetValueObject(false, Value_Company, string.Empty);
            SetValueObject(false, Value_EMail, string.Empty);
            SetValueObject(false, Value_Street, string.Empty);
            SetValueObject(false, Value_Town, string.Empty);
            SetValueObject(false, Value_Country, string.Empty);

            // MyText is created in OnInstallControl, so this method is only valid after the panel
            // has been installed.
            MyText!.ClearText();
            MyText. UpdateSize();

        } // UpdateEmpty

    } // TDMainInfoBusinessPanel

} // TDDrawUser
