using System;
using System.Windows.Forms;
using System.Diagnostics;

namespace TDDrawUser {
    /// <summary>
    /// Это панель для работы с информацией о программе.
    /// </summary>
    public class TDMainInfoMailPanel : TDPanelTableControl {

        /// <summary>
        /// Это группы панели.
        /// </summary>
        private const int Group_Manufacturer = 0, Group_Subject = 1, Group_Message = 2, Group_Count = 3;

        /// <summary>
        /// Это значения панели.
        /// </summary>
        private const int Value_Manufacturer = 0, Value_MailSubject = 1;
        private const int Value_MailAddress = 2, Value_Count = 3;

        /// <summary>
        /// Это кнопки панели.
        /// </summary>
        private const int Button_Mail = 0, Button_Count = 1;

        /// <summary>
        /// When true, the message is wrapped in the "Version=2" key format. When false, it is sent
        /// as typed.
        /// </summary>
        private Boolean MyUseDefault;

        /// <summary>
        /// Это элемент управления для текста.
        /// </summary>
        private TDTextControl? MyText = null;

        /// <summary>
        /// Это производитель.
        /// </summary>
        private String MyManufacturer;

        /// <summary>
        /// Это адрес электронной почты.
        /// </summary>
        private String MyMailAddress;

        /// <summary>
        /// Это тема письма.
        /// </summary>
        private String MyMailSubject;

        /// <summary>
        /// Возвращает или задает значение использования по умолчанию.
        /// </summary>
        public Boolean UseDefault {
            get { return MyUseDefault; }
            set { MyUseDefault = value; }
        }

        /// <summary>
        /// Возвращает или задает значение производителя.
        /// </summary>
        public String Manufacturer {

            get { return MyManufacturer; }

            // The setters turn null into an empty string, so UpdateText and ButtonMail never
            // receive a null value.
            set { if (value == null) value = string.Empty; MyManufacturer = value; }
        }

        /// <summary>
        /// Возвращает или задает значение адреса электронной почты.
        /// </summary>
        public String MailAddress {

            get { return MyMailAddress; }

            set { if (value == null) value = string.Empty; MyMailAddress = value; }
        }

        /// <summary>
        /// Возвращает или задает значение темы письма.
        /// </summary>
        public String MailSubject {

            get { return MyMailSubject; }

            set { if (value == null) value = string.Empty; MyMailSubject = value; }
        }

        /// <summary>
        /// Создает объект панели.
        /// </summary>
        public TDMainInfoMailPanel() {}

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
        /// Обрабатывает нажатие кнопки отправить на электронную почту.
        /// </summary>
        private void ButtonMail() {

            var MainAddress = MyMailAddress;
            // The subject is read back from the value control, not from MyMailSubject, so it
            // reflects whatever the control currently holds.
            var MainSubject = (String)ValueArray[Value_MailSubject].Value;

            var Message = MyText!.GetTextString();

            String MainBody;

            if (MyUseDefault) {

                // The pipe encoding of line breaks applies only in key format. Raw messages keep
                // their real line breaks, which are escaped as %0D%0A.
                Message = Message.Replace('|', '~');
                Message = Message.Replace(Environment.NewLine, "|");

                MainBody = "Version=2" + Environment.NewLine;

                MainBody += "Language=" + TDDrawControlLanguage.TwoLetterISOLanguageName + Environment.NewLine;
                MainBody += "Message=" + Message;

            } else MainBody = Message;

            var LineString = "mailto:" + MainAddress;

            // Unlike the other two panels, the subject is escaped here, because it may contain
            // spaces.
            LineString += "?subject=" + GetNormalizeString(MainSubject);
            LineString += "&body=" + GetNormalizeString(MainBody);

            try {

                Process.Start(LineString);

            } catch (Exception Error) {

                // On failure the dialog stays open and the message is kept.
                TDMessageLineWindow.ShowError(Error.Message, MainAddress);

                return;}

            // OK is set only after the mail client has started.
            Device.SetDialogResult(DialogResult.OK);

        } // ButtonMail

        /// <summary>
        /// Вызывается при установке панели и создает её состав.
        /// </summary>
        protected override void OnInstallBegin() {

            // Устанавливаем параметры панели.

            Language = TDDrawControlLanguage.MainInfoMailPanelText;

            LineTop = 8; ControlLeft = 10; ButtonTextBorder = 15;

            // Создаем необходимые объекты.

            InstallGroup( Group_Count);
            InstallButton(Button_Count);
            InstallValue( Value_Count);

            // Starts all three strings as empty rather than null. The property setters keep this
            // rule afterwards.
            MyMailAddress = string.Empty;
            MyMailSubject = string.Empty;
            MyManufacturer = string.Empty;

        } // OnInstallBegin

        /// <summary>
        /// Вызывается при установке состава панели и создает её элементы управления.
        /// </summary>
        protected override void OnInstallControl() {

            // Общий цвет текста.

            var GroupColor = 0xFFFAFFFA;

            CreateGroup(Group_Manufacturer, null, null, 0, 3);

            CreateValueTextReadOnly(Value_Manufacturer,"123456789012345678901234567890123456789012345678901234567890",GroupColor);

            CreateGroup(Group_Subject, null, null, 1, 3);

            CreateValueTextReadOnly(Value_MailSubject,"1234567890123456789012345678901234567890",GroupColor);

            CreateGroup(Group_Message, null, null, 2, 3);

            CreateValueTextReadOnly(Value_MailAddress,"123456789012345678901234567890123456789012345678901234567890",GroupColor);

            MyText = new();

            MyText.TextMaxLength = 200; MyText.TextMaxRow = 50;

            MyText.ClearText();

            MyText.UpdateSize();

            // Создаем кнопку отправить на электронную почту.

            CreateButtonText(Button_Mail, null, null, 4, 5);

        } // OnInstallControl

        /// <summary>
        /// Вызывается при установке таблицы состава панели и создает её таблицу.
        /// </summary>
        protected override void OnInstallTable() {

            BlockBegin(false,1,1);

            // Все элементы управления группы 0.

            GroupBegin(false,1,0,Group_Manufacturer);

            AddValue(true,Group_Manufacturer, true,false, 1,Value_Manufacturer);

            GroupEnd();

            // Все элементы управления группы 1.

            GroupBegin(false,1,0,Group_Subject);

            AddValue(true,Group_Subject, true,false, 1,Value_MailSubject);

            GroupEnd();

            // Все элементы управления группы 2.

            GroupBegin(false,1,1,Group_Message);

            AddValue(true,Group_Message, true,false, 1,Value_MailAddress);

            // Group 2 holds both the recipient address and the message text. The text grows to
            // fill the remaining space.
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

            TDHelpReaderWindow.ShowDialog("MainInfoMail", "ControlDialog.tdhr", "MainMailForm");

            switch (Sender.Index) {
            case Group_Manufacturer:

                break;

            case Group_Subject:

                break;

            case Group_Message:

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
        /// Производит обновление элементов управления.
        /// </summary>
        public void UpdateText() {

            SetValueObject(false, Value_Manufacturer, MyManufacturer);
            SetValueObject(false, Value_MailAddress, MyMailAddress);

            // The subject is written with its own SetValue call that passes MyUseDefault, unlike
            // the two fields above.
            ValueArray[Value_MailSubject].SetValue(true,MyUseDefault,false,

                TypeCode.String, MyMailSubject,null,70,null,null);

            MyText!.ClearText();
            MyText. UpdateSize();

        } // UpdateText

    } // TDMainInfoMailPanel

} // TDDrawUser
