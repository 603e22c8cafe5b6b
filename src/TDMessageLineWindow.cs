/*
 * Builds, shows and disposes a modal message window with a symbol, lines of text and a row of
 * buttons. Each static Show method ends in ShowArguments, which creates an instance. The
 * constructor calls InstallPanel, which lays out the symbol, the text and, through InstallButtons,
 * the buttons on one panel. It then wraps that panel in a fixed-size TDMainControl inside a
 * TDWindowUser. MyButtonArray and MyResultArray are filled together, so a clicked button's index
 * picks its DialogResult, which Button_ClickEvent passes to the window device.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using TDDraw;

namespace TDDrawUser
{
    /// <summary>
    /// The message box of the library: a symbol on the left, the lines of a TDMessageLineArgs on
    /// the right and a row of buttons below, in a modal TDWindowUser. The static Show methods
    /// return the button the user chose; closing the window returns Cancel.
    /// </summary>
    public class TDMessageLineWindow
    {
        /// <summary>
        /// Created by the constructor and disposed by ShowArguments once ShowDialog returns.
        /// </summary>
        private TDWindowUser MyWindow;
        private TDPanelControl MyPanel;
        /// <summary>
        /// Parallel to MyResultArray: the button at index i stands for the result at index i.
        /// </summary>
        private TDButtonControl[] MyButtonArray;
        private DialogResult[] MyResultArray;
        /// <summary>
        /// Text table indexed by the TDDrawControlLanguage constants; titles, button captions and
        /// the symbol tip text all come from it.
        /// </summary>
        private string[] MyLanguage;

        /// <summary>
        /// Builds the window for the lines of Args, the buttons and the symbol.
        /// </summary>
        private TDMessageLineWindow(TDMessageLineArgs Args, TDMessageButtons Buttons, TDMessageIcon Icon)
        {
            // Must be set first, because InstallPanel (through the button texts and the symbol
            // tip) and GetTitle both read MyLanguage.
            MyLanguage = TDDrawControlLanguage.MessageWindowText;
            // InstallPanel also creates MyPanel, which becomes the main control's client a few
            // lines below.
            Size PanelSize = InstallPanel(Args, Buttons, Icon);

            TDMainControl MainControl = new TDMainControl();
            MainControl.ShowButtonMinimize = false;
            MainControl.ShowButtonMaximize = false;
            MainControl.Sizeable = false;
            MainControl.ClientControl = MyPanel;

            // The window is the panel plus the main control's border. This one size is the minimum
            // size and the initial size, and with Sizeable off the window stays at it.
            Size WindowSize = PanelSize + MainControl.BorderSize;
            MyWindow = new TDWindowUser(GetTitle(Icon));
            MyWindow.Icon = Properties.Resources.IconMessageWindow;
            MyWindow.ShowIcon = false;
            MyWindow.ShowInTaskbar = false;
            MyWindow.Device.MainControl = MainControl;
            MyWindow.Device.Region = MainControl.Region;
            MyWindow.Device.MinimumSize = WindowSize;
            MyWindow.Device.ResizeWindow(0, 0, WindowSize.Width, WindowSize.Height);
        }

        /// <summary>
        /// Lays out symbol, text and buttons on the panel and returns the panel size.
        /// </summary>
        private Size InstallPanel(TDMessageLineArgs Args, TDMessageButtons Buttons, TDMessageIcon Icon)
        {
            MyPanel = new TDPanelControl();
            // At a zoom of 1 this is 10 pixels, the gap around and between all parts.
            int Margin = TDGlobalSetting.ZoomInt32(10);
            int PosX = Margin;
            int Height = 0;

            // With no symbol the text starts at the left margin.
            if (Icon != TDMessageIcon.Nothing)
            {
                // The symbol is shown through its own line control with one image item, so the tip
                // text passed to AddImage belongs to the symbol.
                TDMessageLineArgs SymbolArgs = new TDMessageLineArgs();
                SymbolArgs.AddImage(TDDrawMode.NoChange, MakeSymbolImage(Icon), GetSymbolTipText(Icon));
                TDMessageLineControl SymbolLine = new TDMessageLineControl(true);
                SymbolLine.BackColor = MyPanel.BackColor;
                SymbolLine.UpdateList(SymbolArgs);
                MyPanel.AddControl(true, SymbolLine, new Point(PosX, Margin), SymbolLine.Size);
                // For example, a 32-pixel symbol with a margin of 10 moves the text to PosX = 10 +
                // 32 + 10 = 52.
                PosX += SymbolLine.Width + Margin;
                Height = SymbolLine.Height;
            }

            TDMessageLineControl TextLine = new TDMessageLineControl(true);
            TextLine.BackColor = MyPanel.BackColor;
            TextLine.UpdateList(Args);
            MyPanel.AddControl(true, TextLine, new Point(PosX, Margin), TextLine.Size);
            // Height becomes the taller of symbol and text plus top and bottom margins; it is also
            // the Y at which the button row starts.
            int Width = PosX + TextLine.Width + Margin;
            Height = Math.Max(Height, TextLine.Height) + Margin * 2;

            InstallButtons(Buttons);
            // The row width starts with one margin and adds width plus margin per button, so it
            // includes a margin on both ends; two 80-pixel buttons give 10 + 90 + 90 = 190.
            int ButtonWidth = Margin;
            int ButtonHeight = 0;
            foreach (TDButtonControl Button in MyButtonArray)
            {
                ButtonWidth += Button.Width + Margin;
                ButtonHeight = Math.Max(ButtonHeight, Button.Height);
            }
            // The panel is at least as wide as the button row, so a short text cannot crop the
            // buttons.
            Width = Math.Max(Width, ButtonWidth);
            // The buttons sit in a row at the bottom right.
            int ButtonX = Width - ButtonWidth + Margin;
            foreach (TDButtonControl Button in MyButtonArray)
            {
                MyPanel.AddControl(true, Button, new Point(ButtonX, Height), Button.Size);
                ButtonX += Button.Width + Margin;
            }
            // The button row and a bottom margin finish the panel height.
            Height += ButtonHeight + Margin;
            return new Size(Width, Height);
        }

        /// <summary>
        /// One button per result of the button set, in the usual order.
        /// </summary>
        private void InstallButtons(TDMessageButtons Buttons)
        {
            // OK and any value not listed here fall to the default branch and get a single OK
            // button.
            switch (Buttons)
            {
                case TDMessageButtons.OKCancel:
                    MyResultArray = new DialogResult[] { DialogResult.OK, DialogResult.Cancel };
                    break;
                case TDMessageButtons.AbortRetryIgnore:
                    MyResultArray = new DialogResult[] { DialogResult.Abort, DialogResult.Retry, DialogResult.Ignore };
                    break;
                case TDMessageButtons.YesNoCancel:
                    MyResultArray = new DialogResult[] { DialogResult.Yes, DialogResult.No, DialogResult.Cancel };
                    break;
                case TDMessageButtons.YesNo:
                    MyResultArray = new DialogResult[] { DialogResult.Yes, DialogResult.No };
                    break;
                case TDMessageButtons.RetryCancel:
                    MyResultArray = new DialogResult[] { DialogResult.Retry, DialogResult.Cancel };
                    break;
                default:
                    MyResultArray = new DialogResult[] { DialogResult.OK };
                    break;
            }
            // Built in the same order as MyResultArray, which Button_ClickEvent depends on.
            MyButtonArray = new TDButtonControl[MyResultArray.Length];
            for (int i = 0; i < MyResultArray.Length; i++)
            {
                MyButtonArray[i] = new TDButtonControl(true, GetButtonText(MyResultArray[i]), TDGlobalSetting.ZoomInt32(15));
                MyButtonArray[i].ClickEvent += new TDButtonControl.ClickHandler(Button_ClickEvent);
            }
        }

        /// <summary>
        /// OK and any result not listed here get the OK caption.
        /// </summary>
        private string GetButtonText(DialogResult Result)
        {
            switch (Result)
            {
                case DialogResult.Cancel: return MyLanguage[TDDrawControlLanguage.MessageWindowButtonCancel];
                case DialogResult.Yes: return MyLanguage[TDDrawControlLanguage.MessageWindowButtonYes];
                case DialogResult.No: return MyLanguage[TDDrawControlLanguage.MessageWindowButtonNo];
                case DialogResult.Abort: return MyLanguage[TDDrawControlLanguage.MessageWindowButtonAbort];
                case DialogResult.Retry: return MyLanguage[TDDrawControlLanguage.MessageWindowButtonRetry];
                case DialogResult.Ignore: return MyLanguage[TDDrawControlLanguage.MessageWindowButtonIgnore];
            }
            return MyLanguage[TDDrawControlLanguage.MessageWindowButtonOK];
        }

        /// <summary>
        /// Nothing and any value not listed here get the generic message title.
        /// </summary>
        private string GetTitle(TDMessageIcon Icon)
        {
            switch (Icon)
            {
                case TDMessageIcon.Error: return MyLanguage[TDDrawControlLanguage.MessageWindowTitelError];
                case TDMessageIcon.Question: return MyLanguage[TDDrawControlLanguage.MessageWindowTitelQuestion];
                case TDMessageIcon.Warning: return MyLanguage[TDDrawControlLanguage.MessageWindowTitelWarning];
                case TDMessageIcon.Information: return MyLanguage[TDDrawControlLanguage.MessageWindowTitelInformation];
                case TDMessageIcon.Exclamation: return MyLanguage[TDDrawControlLanguage.MessageWindowTitelExclamation];
            }
            return MyLanguage[TDDrawControlLanguage.MessageWindowTitelMessage];
        }

        /// <summary>
        /// Exclamation and any other value fall back to the exclamation tip; InstallPanel only asks
        /// for this text when there is a symbol.
        /// </summary>
        private string GetSymbolTipText(TDMessageIcon Icon)
        {
            switch (Icon)
            {
                case TDMessageIcon.Error: return MyLanguage[TDDrawControlLanguage.MessageWindowTipSymbolError];
                case TDMessageIcon.Question: return MyLanguage[TDDrawControlLanguage.MessageWindowTipSymbolQuestion];
                case TDMessageIcon.Warning: return MyLanguage[TDDrawControlLanguage.MessageWindowTipSymbolWarning];
                case TDMessageIcon.Information: return MyLanguage[TDDrawControlLanguage.MessageWindowTipSymbolInformation];
            }
            return MyLanguage[TDDrawControlLanguage.MessageWindowTipSymbolExclamation];
        }

        /// <summary>
        /// A round badge in the colour of the message kind with a white sign on it.
        /// </summary>
        private static TDDrawImage MakeSymbolImage(TDMessageIcon Icon)
        {
            // The badge is a square of 32 pixels at a zoom of 1.
            int Size = TDGlobalSetting.ZoomInt32(32);
            uint Color;
            string Sign;
            switch (Icon)
            {
                case TDMessageIcon.Error: Color = 0xFFD83C3C; Sign = "X"; break;
                case TDMessageIcon.Question: Color = 0xFF3C78D8; Sign = "?"; break;
                case TDMessageIcon.Warning: Color = 0xFFE8A020; Sign = "!"; break;
                case TDMessageIcon.Information: Color = 0xFF3CA050; Sign = "i"; break;
                // Exclamation and any other kind take this branch.
                default: Color = 0xFFD45714; Sign = "!"; break;
            }
            TDDrawImage Image = new TDDrawImage(Size, Size, true);
            TDDrawSurface Surface = new TDDrawSurface();
            // Clips the surface to the new image, which the fill and the sign below then draw on.
            Surface.SetClip(Image);
            // Corner radii of half the side turn the rounded rectangle into a circle.
            Surface.FillRectangleRound(0, 0, Size, Size, Size / 2, Size / 2, Color);
            // The sign is 70 percent of the badge height, 22.4 pixels at a 32-pixel badge.
            TDDrawFont Font = new TDDrawFont("Arial", Size * 0.7f, FontStyle.Bold, GraphicsUnit.Pixel);
            // Centres the sign: half of the space left over in each direction, with integer
            // division.
            Surface.DrawTextLine(Font, Sign, (Size - Font.GetTextWidth(Sign)) / 2, (Size - Font.Height) / 2, 0xFFFFFFFF);
            return Image;
        }

        private void Button_ClickEvent(TDButtonControl Sender)
        {
            // The sender's position in MyButtonArray selects the result at the same position in
            // MyResultArray.
            int Index = Array.IndexOf(MyButtonArray, Sender);
            // A sender that is not one of this window's buttons is ignored.
            if (Index == -1)
            {
                return;
            }
            MyWindow.Device.SetDialogResult(MyResultArray[Index]);
        }

        /// <summary>
        /// Shows the lines of Args with the buttons and the symbol and waits for the choice.
        /// </summary>
        public static DialogResult ShowArguments(TDMessageLineArgs Args, TDMessageButtons Buttons, TDMessageIcon Icon)
        {
            TDMessageLineWindow Window = new TDMessageLineWindow(Args, Buttons, Icon);
            // Blocks until the dialog ends; the result is kept before the window is disposed.
            DialogResult Result = Window.MyWindow.ShowDialog();
            Window.MyWindow.Dispose();
            return Result;
        }

        /// <summary>
        /// Text as a highlighted line in the colour Style, with Description as a plain line below
        /// when it is given.
        /// </summary>
        public static DialogResult ShowMessage(TDMessageLineStyleColor Style, string Text, string Description, TDMessageButtons Buttons, TDMessageIcon Icon)
        {
            TDMessageLineArgs Args = new TDMessageLineArgs(Style, 1);
            Args.AddTextStyle(true, Text, null);
            // A null or empty description adds no second line, so only the highlighted text shows.
            if (Description != null && Description != string.Empty)
            {
                Args.AddText(Description, null);
            }
            return ShowArguments(Args, Buttons, Icon);
        }

        public static DialogResult ShowError(string Text, string Description)
        {
            // Red text, error symbol and only an OK button.
            return ShowMessage(TDMessageLineStyleColor.Red, Text, Description, TDMessageButtons.OK, TDMessageIcon.Error);
        }

        public static DialogResult ShowInformation(string Text, string Description)
        {
            // Green text, information symbol and only an OK button.
            return ShowMessage(TDMessageLineStyleColor.Green, Text, Description, TDMessageButtons.OK, TDMessageIcon.Information);
        }

        public static DialogResult ShowQuestion(string Text)
        {
            // Passes null as the description, so the question shows as a single line.
            return ShowQuestion(Text, null);
        }

        /// <summary>
        /// Asks with Yes and No; closing the window answers Cancel.
        /// </summary>
        public static DialogResult ShowQuestion(string Text, string Description)
        {
            return ShowMessage(TDMessageLineStyleColor.Blue, Text, Description, TDMessageButtons.YesNo, TDMessageIcon.Question);
        }
    }
}
