using System;
using System.Windows.Forms;
using System.Diagnostics;

namespace TDDrawUser {
    /// <summary>
    /// Это панель для работы с информацией о программе.
    /// </summary>
    public class TDMainInfoSuggestionsPanel : TDPanelTableControl {

        /// <summary>
        /// Это группы панели.
        /// </summary>
        private const int Group_Improvement = 0, Group_Note = 1, Group_Count = 2;

        /// <summary>
        /// Это надписи панели.
        /// </summary>
        private const int Label_View = 0, Label_Funktion = 1, Label_Division = 2;
        private const int Label_Various = 3, Label_Count = 4;

        /// <summary>
        /// Это значения панели.
        /// </summary>
        private const int Value_View = 0, Value_Funktion = 1, Value_Division = 2;
        private const int Value_Various = 3, Value_Count = 4;

        /// <summary>
        /// Это кнопки панели.
        /// </summary>
        private const int Button_Mail = 0, Button_Count = 1;

        /// <summary>
        /// Это переключатели панели.
        /// </summary>
        private const int Checked_Setting = 0, Checked_Count = 1;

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
        public TDMainInfoSuggestionsPanel() {}

        /// <summary>
        /// Производит замену пробелов и служебных символов на проценты.
        /// </summary>
        /// <param name="Value">Значение строки для замены.</param>
        /// <returns>
        /// Текстовая строка с произведенной заменой.
        /// </returns>
        private String GetNormalizeString(String Value) {

            // The result is built by string concatenation, so the cost grows with the square of
            // the length. The note text limits on this panel keep the input short.
            var Result = String.Empty;

            foreach (var Value_Char in Value) {

                if (!Char.IsWhiteSpace(Value_Char) && "&#%+".IndexOf(Value_Char) < 0)
                    Result += Value_Char;
                else
                    Result += "%" + Convert.ToUInt16(Value_Char).ToString("X2");}

            return Result;

        } // GetNormalizeString

        /// <summary>
        /// Обрабатывает нажатие кнопки отправить на электронную почту.
        /// </summary>
        private void ButtonMail() {

            var MainAddress = MyMailAddress;
            // The subject is assembled with literal "%20" separators. File name and version are
            // inserted as they are, without escaping.
            var MainSubject = "Suggestion%20" + MyFileName + "%20" + MyFileVersion;

            var Note = MyText!.GetTextString();

            // Existing '|' characters are replaced first, so that afterwards '|' only marks a
            // former line break. Reversing these two steps would turn the inserted separators into
            // '~' as well.
            Note = Note.Replace('|', '~');
            // The body uses one line per key, so the note must fit on a single "Note=" line.
            // "a\r\nb" becomes "a|b".
            Note = Note.Replace(Environment.NewLine, "|");

            // The format marker comes first so that the body can be read before any of the fields.
            var MainBody = "Version=2" + Environment.NewLine;

            MainBody += "Language=" + TDDrawControlLanguage.TwoLetterISOLanguageName + Environment.NewLine;
            MainBody += "View=" + ValueArray[Value_View].Value.ToString() + Environment.NewLine;
            MainBody += "Funktion=" + ValueArray[Value_Funktion].Value.ToString() + Environment.NewLine;
            MainBody += "Division=" + ValueArray[Value_Division].Value.ToString() + Environment.NewLine;
            MainBody += "Various=" + ValueArray[Value_Various].Value.ToString() + Environment.NewLine;
            MainBody += "Note=" + Note;

            var LineString = "mailto:" + MainAddress;

            LineString += "?subject=" + MainSubject;
            // Only the body is escaped here, which turns the NewLine separators between keys into
            // "%0D%0A".
            LineString += "&body=" + GetNormalizeString(MainBody);

            try {

                Process.Start(LineString);

            } catch (Exception Error) {

                // On failure the panel stays open with the entered text kept, and the dialog
                // result is not set.
                TDMessageLineWindow.ShowError(Error.Message, MainAddress);

                return;}

            // The dialog closes with OK only after the mail client has been started.
            Device.SetDialogResult(DialogResult.OK);

        } // ButtonMail

        /// <summary>
        /// Вызывается при установке панели и создает её состав.
        /// </summary>
        protected override void OnInstallBegin() {

            // Устанавливаем параметры панели.

            Language = TDDrawControlLanguage.MainInfoSuggestionsPanelText;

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

            // Группа улучшения

            CreateGroup(Group_Improvement, null, null, 0, 2);

            // The digit string sets the width of the input field, and 200 is passed as the value
            // limit.
            CreateLabel(   Label_View,      null, null, 3, -1); CreateValueText(true, Value_View,      "123456789012345678901234567890123456789012345678901234567890", 200);
            CreateLabel(   Label_Funktion,  null, null, 4, -1); CreateValueText(true, Value_Funktion,  "123456789012345678901234567890123456789012345678901234567890", 200);
            CreateLabel(   Label_Division,  null, null, 5, -1); CreateValueText(true, Value_Division,  "123456789012345678901234567890123456789012345678901234567890", 200);
            CreateLabel(   Label_Various,   null, null, 6, -1); CreateValueText(true, Value_Various,   "123456789012345678901234567890123456789012345678901234567890", 200);

            // Группа примечания

            CreateGroup(Group_Note, null, null, 1, 2);

            // The text control is created here and is placed into the table later in
            // OnInstallTable. It must exist before that call, which dereferences it with "!".
            MyText = new();

            MyText.TextMaxLength = 200; MyText.TextMaxRow = 50;

            MyText.ClearText();
            MyText.UpdateSize();

            // Создаем кнопку отправить на электронную почту.

            CreateButtonText(Button_Mail, null, null, 7, 8);

        } // OnInstallControl

        /// <summary>
        /// Вызывается при установке таблицы состава панели и создает её таблицу.
        /// </summary>
        protected override void OnInstallTable() {

            BlockBegin(false,1,1);

            // Все элементы управления группы 0.

            GroupBegin(true,1,0,Group_Improvement);

            LineBegin(false,0,true,1);

            AddLabelLine( false,0, Label_View);
            AddValueLine( false,1, Value_View);

            LineEnd();

            LineBegin(false,0,true,1);

            AddLabelLine( false,0, Label_Funktion);
            AddValueLine( false,1, Value_Funktion);

            LineEnd();

            LineBegin(false,0,true,1);

            AddLabelLine( false,0, Label_Division);
            AddValueLine( false,1, Value_Division);

            LineEnd();

            LineBegin(false,0,true,1);

            AddLabelLine( false,0, Label_Various);
            AddValueLine( false,1, Value_Various);

            LineEnd();

            GroupEnd();

            // Все элементы управления группы 1.

            GroupBegin(true,1,1,Group_Note);

            // The note grows without limit in both directions and never shrinks below its own
            // minimum size.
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

            // A click on either group opens the same help page. The switch that follows adds
            // nothing for either group.
            TDHelpReaderWindow.ShowDialog("MainInfoSuggestion", "ControlDialog.tdhr", "MainSuggestionForm");

            switch (Sender.Index) {
            case Group_Improvement:

                break;

            case Group_Note:

                break;}

        } // Group_ClickEvent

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

            SetValueObject(false, Value_View, string.Empty);
            SetValueObject(false, Value_Funktion, string.Empty);
            SetValueObject(false, Value_Division, string.Empty);
            SetValueObject(false, Value_Various, string.Empty);

            MyText!.ClearText();
            MyText. UpdateSize();

        } // UpdateEmpty

    } // TDMainInfoSuggestionsPanel

} // TDDrawUser
