/*
 * Builds a settings panel with five groups: program information, a display zoom factor with a live
 * preview, the user-interface language file, the settings file, and file-extension associations
 * kept under HKEY_CLASSES_ROOT. OnInstallBegin sizes the control sets from the *_Count constants
 * and prepares shared fields, OnInstallControl creates the controls, OnInstallTable lays them out,
 * and OnInstallEnd fills in initial state; InstallArgs later supplies the program name and
 * extension list. Overridden event handlers dispatch by control index to private handlers. These
 * change the pending values MyDisplayFactor and MyLanguageLetter, then call Update* methods that
 * compare them with the applied global values to enable Apply and Reset. Apply handlers write the
 * global setting and, if the user agrees, set restart flags and close the dialog with OK. Registry
 * helpers catch every exception, return false and keep the message in MyRegistryMessage for the
 * error dialogs.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;

using IOSystem;
using TDSystem;

using Microsoft.Win32;

using TDDraw;
using TDMedia;

using Drawing = System.Drawing;

namespace TDDrawUser
{
    /// <summary>Stellt einen TDDraw Info Setting Dialog dar.</summary>
    public class TDMainInfoSettingPanel : TDPanelTableControl
    {
        //
        // Group
        //

        private const int Group_Information = 0;
        /// <summary>
        /// Group indices are passed to CreateGroup and GroupBegin and matched in Group_ClickEvent;
        /// Group_Count goes to InstallGroup in OnInstallBegin, so a new group needs an index below
        /// a raised count.
        /// </summary>
        private const int Group_Setting = 1;
        private const int Group_DisplayFactor = 2;
        private const int Group_Language = 3;
        private const int Group_FileExtension = 4;
        private const int Group_Count = 5;

        //
        // Label
        //

        private const int Label_InfoName = 0;
        /// <summary>
        /// Label indices 3 to 8 are the calculator captions that CheckedDisplayFactorCalculate
        /// enables and disables together, and 9 to 11 form the file-extension legend; Label_Count
        /// must stay one past the highest index.
        /// </summary>
        private const int Label_InfoVersion = 1;
        private const int Label_DisplayFactorPercent = 2;
        private const int Label_DisplayFactorMonitor = 3;
        private const int Label_DisplayFactorZoll = 4;
        private const int Label_DisplayFactorAspectRatio = 5;
        private const int Label_DisplayFactorAspectRatioSeparator = 6;
        private const int Label_DisplayFactorScreen = 7;
        private const int Label_DisplayFactorScreenSeparator = 8;
        private const int Label_FileExtensionEmpty = 9;
        private const int Label_FileExtensionOK = 10;
        private const int Label_FileExtensionFull = 11;
        private const int Label_Count = 12;

        //
        // Value
        //

        private const int Value_InfoName = 0;
        /// <summary>
        /// Value_DisplayFactor holds the factor as a percentage (100 means 1.0), while the Zoll,
        /// aspect-ratio and screen values are only inputs for ButtonDisplayFactorCalculate.
        /// </summary>
        private const int Value_InfoVersion = 1;
        private const int Value_InfoInternet = 2;
        private const int Value_DisplayFactor = 3;
        private const int Value_DisplayFactorZoll = 4;
        private const int Value_DisplayFactorAspectRatioA = 5;
        private const int Value_DisplayFactorAspectRatioB = 6;
        private const int Value_DisplayFactorScreenWidth = 7;
        private const int Value_DisplayFactorScreenHeight = 8;
        private const int Value_LanguageFile = 9;
        private const int Value_SettingFile = 10;
        private const int Value_Count = 11;

        //
        // Button
        //

        private const int Button_InfoInternet = 0;
        /// <summary>
        /// Button indices are the cases in Button_ClickEvent; Button_Count is passed to
        /// InstallButton, so every index here must stay below it.
        /// </summary>
        private const int Button_DisplayFactorOne = 1;
        private const int Button_DisplayFactorTwo = 2;
        private const int Button_DisplayFactorThree = 3;
        private const int Button_DisplayFactorReset = 4;
        private const int Button_DisplayFactorCalculate = 5;
        private const int Button_DisplayFactorApply = 6;
        private const int Button_LanguageApply = 7;
        private const int Button_LanguageSave = 8;
        private const int Button_LanguageEdit = 9;
        private const int Button_LanguageRemove = 10;
        private const int Button_LanguageInternet = 11;
        private const int Button_SettingRemove = 12;
        private const int Button_FileExtensionInstall = 13;
        private const int Button_FileExtensionRemove = 14;
        private const int Button_Count = 15;

        //
        // Slider
        //

        private const int Slider_DisplayFactor = 0;
        private const int Slider_Count = 1;

        //
        // Image
        //

        private const int Image_DisplayFactor = 0;
        /// <summary>
        /// Image_DisplayFactor is the zoom preview drawn by DrawDisplayFactorImage; the other three
        /// show the legend icons for the file-extension states.
        /// </summary>
        private const int Image_FileExtensionEmpty = 1;
        private const int Image_FileExtensionOK = 2;
        private const int Image_FileExtensionFull = 3;
        private const int Image_Count = 4;

        //
        // Checked
        //

        private const int Checked_DisplayFactorCalculate = 0;
        /// <summary>
        /// Checked_DisplayFactorCalculate unlocks the calculator inputs;
        /// Checked_FileExtensionRegister offers a restart with UseAdmin.
        /// </summary>
        private const int Checked_FileExtensionRegister = 1;
        private const int Checked_Count = 2;

        //
        // Column
        //

        private const int Column_Language = 0;
        /// <summary>
        /// Column indices select the language list and the file-extension list in the column events
        /// and in ColumnArray.
        /// </summary>
        private const int Column_FileExtension = 1;
        private const int Column_Count = 2;

        //
        // Vars
        //

        private TDMainInfoArgs MyArgs;
        /// <summary>
        /// Drawing surface for the preview; OnInstallBegin creates it, and ResizeDisplayFactorImage
        /// points its clip at the current MyDisplayImage before each redraw.
        /// </summary>
        private TDDrawSurface MyDisplaySurface;
        /// <summary>
        /// Stays null until the first Image_ResizeEvent, so DrawDisplayFactorImage does nothing
        /// before the control has a size.
        /// </summary>
        private TDDrawImage MyDisplayImage;
        /// <summary>
        /// Zoomed strip holding three adjacent symbol frames; it is rebuilt on every factor change
        /// by UpdateDisplayFactorImage.
        /// </summary>
        private TDDrawImage MyDisplaySymbol;
        /// <summary>
        /// Size of one frame of MyDisplaySymbol at the pending factor; it sets both the source
        /// offsets and the target positions in the preview.
        /// </summary>
        private Size MyDisplaySymbolSize;
        /// <summary>
        /// Preview font whose size is 12 times the pending factor.
        /// </summary>
        private TDDrawFont MyDisplayFont;
        /// <summary>
        /// Pending zoom factor, not yet applied, where 1.0 equals 100 percent; whenever it differs
        /// from TDGlobalSetting.DisplayFactor, Apply and Reset are enabled.
        /// </summary>
        private double MyDisplayFactor;
        /// <summary>
        /// Pending two-letter language code chosen in the language list; Apply is enabled while it
        /// differs from the current interface language.
        /// </summary>
        private string MyLanguageLetter;
        /// <summary>
        /// Web page shown in the information group and opened by Button_InfoInternet;
        /// OnInstallBegin builds it from the executable name.
        /// </summary>
        private string MyInternetPage;
        /// <summary>
        /// Executable file name without extension, shown as the program name.
        /// </summary>
        private string MyFileName;
        /// <summary>
        /// File version of the executable, or the fallback from GetFileVersion.
        /// </summary>
        private string MyFileVersion;
        /// <summary>
        /// Last exception message from a registry helper; it is only set on failure, so it should
        /// be read right after a helper returns false.
        /// </summary>
        private string MyRegistryMessage;

        /// <summary>Initialisiert die Klasse TDMainInfoSettingsPanel.</summary>
        public TDMainInfoSettingPanel() { }

        //
        // Buttons
        //

        private bool IsFileExtensionInstall()
        {
            // The quoted executable path is the same form ButtonFileExtensionInstall writes; the
            // check is exact string equality, so a moved executable or other quoting makes the
            // entry count as not installed.
            string Value = "\"" + Application.ExecutablePath + "\"";

            // Both the DefaultIcon value (path plus ",0") and the shell\open\command value (path
            // plus quoted %1) must match; a half-written entry returns false.
            if (FindRegistryValue(MyArgs.ProgramName + "\\DefaultIcon", string.Empty, Value + ",0") == false) return false;
            if (FindRegistryValue(MyArgs.ProgramName + "\\shell\\open\\command", string.Empty, Value + " \"%1\"") == false) return false;

            return true;
        }
        /// <summary>
        /// Counterpart of IsFileExtensionInstall: true only when neither the icon value nor the
        /// command value points to this executable, so when exactly one matches both methods return
        /// false.
        /// </summary>
        private bool IsFileExtensionRemove()
        {
            string Value = "\"" + Application.ExecutablePath + "\"";

            if (FindRegistryValue(MyArgs.ProgramName + "\\DefaultIcon", string.Empty, Value + ",0")) return false;
            if (FindRegistryValue(MyArgs.ProgramName + "\\shell\\open\\command", string.Empty, Value + " \"%1\"")) return false;

            return true;
        }
        /// <summary>
        /// Reads the file version from the executable's version resource for the information group.
        /// </summary>
        private string GetFileVersion()
        {
            try
            {
                // FileVersion can be null when the executable carries no version resource; only an
                // exception reaches the fallback below.
                return FileVersionInfo.GetVersionInfo(Application.ExecutablePath).FileVersion;
            }
            catch (Exception Catch) { }

            return "1.0.0.0";
        }
        /// <summary>
        /// Adds one language row whose Tag is the two-letter code, which ColumnLanguageSelected
        /// reads back. Sub-items must follow the column order built in OnInstallControl: flag,
        /// name, letter, four symbol cells, then a filler. Visible is true only for the current
        /// interface language, which gets the Used symbol in the flag cell and OK in the next
        /// symbol cell; -1 leaves a cell empty.
        /// </summary>
        private TDRowItem AddRowItemLanguage(string Name, string Letter, TDMultiLanguageFlag Flags)
        {
            TDRowItem RowItem = new TDRowItem(Letter);
            bool Visible = (TDDrawControlLanguage.TwoLetterISOLanguageName == Letter);

            RowItem.AddRowSelectableImage(null, Visible ? TDMainInfoWindow.Symbol_Used : -1); // Flag
            RowItem.AddRowSelectableText(Name);
            RowItem.AddRowSelectableText(Letter);
            RowItem.AddRowSelectableImage(null, Visible ? TDMainInfoWindow.Symbol_OK : -1); // Default
            // Flags are tested bitwise, so a language carrying both System and Default shows OK in
            // both cells.
            RowItem.AddRowSelectableImage(null, (Flags & TDMultiLanguageFlag.System) == TDMultiLanguageFlag.System ? TDMainInfoWindow.Symbol_OK : -1);
            RowItem.AddRowSelectableImage(null, (Flags & TDMultiLanguageFlag.Default) == TDMultiLanguageFlag.Default ? TDMainInfoWindow.Symbol_OK : -1);
            RowItem.AddRowSelectableImage(null, (Flags & TDMultiLanguageFlag.Automatic) == TDMultiLanguageFlag.Automatic ? TDMainInfoWindow.Symbol_OK : -1);
            RowItem.AddRowSelectableEmpty(); // Fill
            // Rows are only collected here; OnInstallEnd calls CreateColumnEnd once after all
            // languages are added.
            CreateColumnRow(Column_Language, RowItem);
            return RowItem;
        }
  
        /// <summary>
        /// Adds one toggle-selectable extension row whose Tag is the info object, cast back by
        /// UpdateFileExtension and both extension buttons. Sub-item 0 starts with the Empty icon
        /// and is replaced by UpdateFileExtension after the registry scan.
        /// </summary>
        private TDRowItem AddRowItemFileExtension(TDMainInfoFileExtension Info)
        {
            TDRowItem RowItem = new TDRowItem(Info);

            RowItem.AddRowToggleSelectableImage(null, TDMainInfoWindow.Symbol_FileExtensionEmpty);
            RowItem.AddRowToggleSelectableText(Info.Name);
            RowItem.AddRowToggleSelectableText(Info.Extension);
            RowItem.AddRowToggleSelectableText(Info.Description);
            CreateColumnRow(Column_FileExtension, RowItem);
            return RowItem;
        }

        //
        // Update
        //

        private void UpdateDisplayFactorImage()
        {
            // Font and symbols are scaled by the pending factor so the preview shows the size
            // before it is applied; a factor of 1.5 gives a font size of 18.
            MyDisplayFont = new TDDrawFont(TDDrawFont.MenuFont.Family, (float)(MyDisplayFactor * 12));
            // ZoomImage picks among the small, middle and large strips built on 20 by 20 frames
            // for the given factor.
            MyDisplaySymbol = TDGlobalSetting.ZoomImage(MyDisplayFactor, Properties.Resources.ImageMainFrameWindowSmall,
                Properties.Resources.ImageMainFrameWindowMiddle, Properties.Resources.ImageMainFrameWindowLarge, 20, 20);
            MyDisplaySymbolSize = TDGlobalSetting.ZoomSize(MyDisplayFactor, 20, 20);
        }
        /// <summary>
        /// Repaints the preview with a white background, three symbols and a sample text.
        /// UpdatePaint false is used during setup, before the control is shown.
        /// </summary>
        private void DrawDisplayFactorImage(bool UpdatePaint)
        {
            if (MyDisplayImage == null) return;

            int Height = MyDisplayImage.Height;
            // Symbols are centred vertically; an image 100 high with symbols 30 high puts them at
            // y 35.
            int PositionY = (Height - MyDisplaySymbolSize.Height) / 2;

            // The background is cleared first, because at a smaller factor the new symbols would
            // not cover the old ones.
            MyDisplaySurface.FillBackground(0xFFFFFFFF); // White

            // 3 Symbols

            for (int Index = 0; Index < 3; Index++)
            {
                // Source x moves one frame width per index, so the three adjacent frames of the
                // strip are drawn side by side from x 40; at width 20 they land at 40, 60 and 80,
                // and the text starts at 40 plus five widths, here 140.
                MyDisplaySurface.DrawImageAlpha(40 + (MyDisplaySymbolSize.Width * Index), PositionY, MyDisplaySymbolSize.Width, MyDisplaySymbolSize.Height, 
                    MyDisplaySymbol, MyDisplaySymbolSize.Width * Index, 0);
            }

            // Text

            MyDisplaySurface.DrawTextLine(MyDisplayFont, "Text", 40 + (MyDisplaySymbolSize.Width * 5), (Height - MyDisplayFont.Height) / 2,
                0xFF000000); // Black

            // PaintImage

            if (UpdatePaint) ImageArray[Image_DisplayFactor].UpdatePaint();
        }
        /// <summary>
        /// Called from Image_ResizeEvent. It allocates a new image only when the size changed,
        /// clips the surface to it, hands it to the image control and draws it without a separate
        /// paint.
        /// </summary>
        private void ResizeDisplayFactorImage(Size ImageSize)
        {
            if (MyDisplayImage != null)
            {
                if (MyDisplayImage.Size == ImageSize) return;
            }
            MyDisplayImage = new TDDrawImage(ImageSize.Width, ImageSize.Height);
            // The clip must be moved before drawing, otherwise the surface would still draw into
            // the previous image.
            MyDisplaySurface.SetClip(MyDisplayImage);
            SetImageValue(false, Image_DisplayFactor, MyDisplayImage);
            DrawDisplayFactorImage(false);
        }
        /// <summary>
        /// Central refresh after any change to MyDisplayFactor: it rebuilds the scaled font and
        /// symbols, redraws the preview, syncs the three preset buttons, colours and enables Apply
        /// and Reset, and writes the factor back into the value field and the slider.
        /// </summary>
        private void UpdateDisplayFactor(bool UpdatePaint)
        {
            UpdateDisplayFactorImage();
            DrawDisplayFactorImage(UpdatePaint);

            // Button One

            if (MyDisplayFactor == 1)
            {
                // The double comparison is exact, so only the presets, or a calculated result
                // clamped to exactly 1, select a button; slider value 150 gives 1.5 and selects
                // none of the three.
                SetButtonSelected(UpdatePaint, Button_DisplayFactorOne, true);
            }
            else
            {
                SetButtonSelected(UpdatePaint, Button_DisplayFactorOne, false);
            }

            // Button Two

            if (MyDisplayFactor == 2)
            {
                SetButtonSelected(UpdatePaint, Button_DisplayFactorTwo, true);
            }
            else
            {
                SetButtonSelected(UpdatePaint, Button_DisplayFactorTwo, false);
            }

            // Button Three

            if (MyDisplayFactor == 3)
            {
                SetButtonSelected(UpdatePaint, Button_DisplayFactorThree, true);
            }
            else
            {
                SetButtonSelected(UpdatePaint, Button_DisplayFactorThree, false);
            }

            // Button Apply

            bool ValueChanged = (TDGlobalSetting.DisplayFactor != MyDisplayFactor);

            // The colour change happens only on a state change: IsButtonEnabled still reports the
            // previous state because SetButtonEnabled runs below. The green highlight is set when
            // Apply becomes enabled and reset when it becomes disabled, and moving
            // SetButtonEnabled above this block would skip both.
            if (ValueChanged)
            {
                if (IsButtonEnabled(Button_DisplayFactorApply) == false)
                {
                    ButtonArray[Button_DisplayFactorApply].BorderColor = TDDrawColor.GreenLight[15];
                    ButtonArray[Button_DisplayFactorApply].DrawColor.UpdateStyle(TDDrawColorStyle.Middle, TDDrawColor.GreenLight);
                }
            }
            else
            {
                if (IsButtonEnabled(Button_DisplayFactorApply))
                {
                    ButtonArray[Button_DisplayFactorApply].ResetBorderColor();
                    ButtonArray[Button_DisplayFactorApply].ResetDrawColor();
                }
            }

            // Buttons

            SetButtonEnabled(UpdatePaint, Button_DisplayFactorApply, ValueChanged);
            // Reset follows Apply, because both depend only on the difference from the applied
            // global factor.
            SetButtonEnabled(UpdatePaint, Button_DisplayFactorReset, ValueChanged);

            // Value + Slider

            SetValueObject(UpdatePaint, Value_DisplayFactor, (decimal)(MyDisplayFactor * 100));
            // The value field keeps decimals while the slider truncates to an integer: a factor of
            // 1.0219 shows 102.19 in the field and 102 on the slider.
            SetSliderValue(UpdatePaint, Slider_DisplayFactor, (int)(MyDisplayFactor * 100));
        }
        /// <summary>
        /// Same pattern as the Apply part of UpdateDisplayFactor: the pending letter is compared
        /// with the current interface language, and colours change only when the button's enabled
        /// state changes.
        /// </summary>
        private void UpdateLanguage(bool UpdatePaint)
        {
            bool ValueChanged = (TDDrawControlLanguage.TwoLetterISOLanguageName != MyLanguageLetter);

            if (ValueChanged)
            {
                if (IsButtonEnabled(Button_LanguageApply) == false)
                {
                    ButtonArray[Button_LanguageApply].BorderColor = TDDrawColor.GreenLight[15];
                    ButtonArray[Button_LanguageApply].DrawColor.UpdateStyle(TDDrawColorStyle.Middle, TDDrawColor.GreenLight);
                }
            }
            else
            {
                if (IsButtonEnabled(Button_LanguageApply))
                {
                    ButtonArray[Button_LanguageApply].ResetBorderColor();
                    ButtonArray[Button_LanguageApply].ResetDrawColor();
                }
            }
            SetButtonEnabled(UpdatePaint, Button_LanguageApply, ValueChanged);
        }
        /// <summary>
        /// Rescans the registry to set each row's status icon and the enabled state and highlight
        /// of Install and Remove. Register starts enabled when the program entry does not fully
        /// point to this executable; Unregister starts enabled when at least one of its two values
        /// does.
        /// </summary>
        private void UpdateFileExtension(bool UpdatePaint)
        {
            bool RegisterEnabled = IsFileExtensionInstall() == false;
            bool UnregisterEnabled = IsFileExtensionRemove() == false;
            // The start value of RegisterEnabled is kept here because the loop below can set
            // RegisterEnabled to true.
            bool FileExtensionEnabled = RegisterEnabled; // Set by IsFileExtensionInstall();

            // Update Rows

            foreach (TDRowItem RowItem in ColumnArray[Column_FileExtension])
            {
                TDMainInfoFileExtension Info = (TDMainInfoFileExtension)RowItem.Tag;

                // An extension whose default value equals ProgramName is linked to the program
                // entry.
                if (FindRegistryValue(Info.Extension, string.Empty, MyArgs.ProgramName))
                {
                    if (FileExtensionEnabled)
                    {
                        // The extension is linked, but the program entry does not point to this
                        // executable, so the row gets the Full icon.
                        RowItem.ItemList[0].ImageIndex = TDMainInfoWindow.Symbol_FileExtensionFull;
                    }
                    else
                    {
                        // The extension is linked and the program entry is complete, so the row
                        // gets the OK icon and Remove becomes available.
                        RowItem.ItemList[0].ImageIndex = TDMainInfoWindow.Symbol_FileExtensionOK;
                        UnregisterEnabled = true;
                    }
                }
                else
                {
                    // The extension is not linked: Full when its key exists for something else,
                    // Empty when there is no key. In both cases Install is enabled so it can be
                    // claimed.
                    if (FindRegistryKey(Info.Extension))
                    {
                        RowItem.ItemList[0].ImageIndex = TDMainInfoWindow.Symbol_FileExtensionFull;
                    }
                    else
                    {
                        RowItem.ItemList[0].ImageIndex = TDMainInfoWindow.Symbol_FileExtensionEmpty;
                    }
                    RegisterEnabled = true;
                }
            }
            // Without administrator rights both buttons stay disabled, whatever the scan found.
            if (TDSystemInfo.IsAdmin == false)
            {
                UnregisterEnabled = false;
                RegisterEnabled = false;
            }

            // Update Buttons

            if (RegisterEnabled)
            {
                // Unlike UpdateDisplayFactor, the highlight is set on every call, following the
                // computed enable state.
                ButtonArray[Button_FileExtensionInstall].BorderColor = TDDrawColor.GreenLight[15];
                ButtonArray[Button_FileExtensionInstall].DrawColor.UpdateStyle(TDDrawColorStyle.Middle, TDDrawColor.GreenLight);
            }
            else
            {
                ButtonArray[Button_FileExtensionInstall].ResetBorderColor();
                ButtonArray[Button_FileExtensionInstall].ResetDrawColor();
            }
            if (UnregisterEnabled)
            {
                ButtonArray[Button_FileExtensionRemove].BorderColor = TDDrawColor.GreenLight[15];
                ButtonArray[Button_FileExtensionRemove].DrawColor.UpdateStyle(TDDrawColorStyle.Middle, TDDrawColor.GreenLight);
            }
            else
            {
                ButtonArray[Button_FileExtensionRemove].ResetBorderColor();
                ButtonArray[Button_FileExtensionRemove].ResetDrawColor();
            }
            SetButtonEnabled(UpdatePaint, Button_FileExtensionInstall, RegisterEnabled);
            SetButtonEnabled(UpdatePaint, Button_FileExtensionRemove, UnregisterEnabled);
            // Icons were changed directly on the row items, so the column has to be repainted to
            // show them.
            if (UpdatePaint) ColumnUpdatePaint(Column_FileExtension);
        }

        //
        // Registry
        //

        private bool SetRegistryKey(string KeyPath)
        {
            // SetRegistryKey returns true when the key already exists (it is opened read-only and
            // closed again) or when it is created; on an exception it stores the message and
            // returns false.
            try
            {
                RegistryKey Key = Registry.ClassesRoot.OpenSubKey(KeyPath, false);

                if (Key != null)
                {
                    Key.Close();
                    return true;
                }
                // A null result from CreateSubKey counts as a failure without a message.
                if (Registry.ClassesRoot.CreateSubKey(KeyPath) == null) return false;
            }
            catch (Exception Catch)
            {
                MyRegistryMessage = Catch.Message;
                return false;
            }
            return true;
        }
        /// <summary>
        /// Checks whether a key exists under HKEY_CLASSES_ROOT; access errors count as absent and
        /// leave their message.
        /// </summary>
        private bool FindRegistryKey(string KeyPath)
        {
            try
            {
                RegistryKey Key = Registry.ClassesRoot.OpenSubKey(KeyPath, false);

                if (Key == null) return false;
                Key.Close();
            }
            catch (Exception Catch)
            {
                MyRegistryMessage = Catch.Message;
                return false;
            }
            return true;
        }
        /// <summary>
        /// UseAll removes the key with all its subkeys. Otherwise DeleteSubKey with throwOnMissing
        /// false ignores a missing key, but a key that still has subkeys throws and returns false.
        /// </summary>
        private bool DeleteRegistryKey(bool UseAll, string KeyPath)
        {
            try
            {
                if (UseAll)
                {
                    // DeleteSubKeyTree throws on a missing key, so the callers check
                    // FindRegistryKey first.
                    Registry.ClassesRoot.DeleteSubKeyTree(KeyPath);
                }
                else
                {
                    Registry.ClassesRoot.DeleteSubKey(KeyPath, false);
                }
            }
            catch (Exception Catch)
            {
                MyRegistryMessage = Catch.Message;
                return false;
            }
            return true;
        }

        /// <summary>
        /// Writes a string value, creating the key when it is missing. When the stored value
        /// already equals the new one, nothing is written and the method returns true.
        /// </summary>
        private bool SetRegistryValue(string KeyPath, string ValueName, string Value)
        {
            try
            {
                RegistryKey Key = Registry.ClassesRoot.OpenSubKey(KeyPath, true);

                if (Key != null)
                {
                    // The string cast throws for a non-string value; the catch turns that into
                    // false with a message.
                    string Data = (string)Key.GetValue(ValueName, null);

                    if (Data == Value)
                    {
                        Key.Close();
                        return true;
                    }
                }
                else
                {
                    Key = Registry.ClassesRoot.CreateSubKey(KeyPath);
                    if (Key == null) return false;
                }
                Key.SetValue(ValueName, Value);
                Key.Close();
            }
            catch (Exception Catch)
            {
                MyRegistryMessage = Catch.Message;
                return false;
            }
            return true;
        }
        /// <summary>
        /// True only when the key exists and the named value equals Value exactly (ordinal,
        /// case-sensitive). A missing key or value returns false, and a non-string value throws in
        /// the cast and returns false.
        /// </summary>
        private bool FindRegistryValue(string KeyPath, string ValueName, string Value)
        {
            try
            {
                RegistryKey Key = Registry.ClassesRoot.OpenSubKey(KeyPath, false);
                string Data;

                if (Key == null) return false;
                Data = (string)Key.GetValue(ValueName, null);
                if (Data != Value)
                {
                    Key.Close();
                    return false;
                }
                Key.Close();
            }
            catch (Exception Catch)
            {
                MyRegistryMessage = Catch.Message;
                return false;
            }
            return true;
        }
        /// <summary>
        /// Deletes one value; throwOnMissing true makes a missing value an error. Key is declared
        /// outside the try so the catch can close it.
        /// </summary>
        private bool DeleteRegistryValue(string KeyPath, string ValueName)
        {
            RegistryKey Key = null;

            try
            {
                Key = Registry.ClassesRoot.OpenSubKey(KeyPath, true);
                if (Key == null) return false;
                Key.DeleteValue(ValueName, true);
                Key.Close();
            }
            catch (Exception Catch)
            {
                if (Key != null) Key.Close();
                MyRegistryMessage = Catch.Message;
                return false;
            }
            return true;
        }

        //
        // OnButton
        //

        private void ButtonInfoInternet()
        {
            // Opens MyInternetPage through the shell; a failure is shown with the page text as the
            // detail.
            try
            {
                Process.Start(MyInternetPage);
            }
            catch (Exception Catch)
            {
                TDMessageLineWindow.ShowError(Catch.Message, MyInternetPage);
            }
        }
        /// <summary>
        /// A press on the preset that is already selected is ignored, which avoids a redundant
        /// redraw.
        /// </summary>
        private void ButtonDisplayFactorOne(TDButtonControl Sender)
        {
            if (Sender.Selected) return;
            MyDisplayFactor = 1D;
            UpdateDisplayFactor(true);
        }
        private void ButtonDisplayFactorTwo(TDButtonControl Sender)
        {
            if (Sender.Selected) return;
            MyDisplayFactor = 2D;
            UpdateDisplayFactor(true);
        }
        private void ButtonDisplayFactorThree(TDButtonControl Sender)
        {
            if (Sender.Selected) return;
            MyDisplayFactor = 3D;
            UpdateDisplayFactor(true);
        }
        /// <summary>
        /// Goes back to the applied global factor, which disables Apply and Reset again.
        /// </summary>
        private void ButtonDisplayFactorReset()
        {
            MyDisplayFactor = TDGlobalSetting.DisplayFactor;
            UpdateDisplayFactor(true);
        }
        /// <summary>
        /// Derives a factor from the diagonal in inches, the aspect ratio and the screen height in
        /// pixels; of the two screen values only the height is read. The result is clamped to 1 to
        /// 4 and becomes the pending factor.
        /// </summary>
        private void ButtonDisplayFactorCalculate()
        {
            double Inch = (double)GetValueObject(Value_DisplayFactorZoll);
            double Monitor = GetValueInt32(Value_DisplayFactorScreenHeight);
            double AspectRatioA = GetValueInt32(Value_DisplayFactorAspectRatioA);
            double AspectRatioB = GetValueInt32(Value_DisplayFactorAspectRatioB);
            double AspectRatio, Factor;

            // With 16:9 the ratio is 1.7778; squared plus 1 gives 4.1605, and the square root
            // 2.0397, the ratio of diagonal to height.
            AspectRatio = AspectRatioA / AspectRatioB;
            AspectRatio = AspectRatio * AspectRatio + 1;
            AspectRatio = System.Math.Pow(AspectRatio, 0.5D);
            // The diagonal divided by that ratio is the height in inches, so this is pixels per
            // inch vertically: 24 inches gives 11.766 inches, and 1080 pixels over that gives
            // 91.79.
            Factor = Monitor / (Inch / AspectRatio);
            // The square root of 2.7777… is 1.6667, so the multiplier is 11.4; 91.79 times 11.4 is
            // 1046.4, and after dividing by 1024 the factor is about 1.022.
            Factor = Factor * (19 / System.Math.Pow(2.7777777777777777D, 0.5D));
            Factor = Factor / 1024;
            // The clamp matches the 100 to 400 range of the value field and slider; a 27-inch
            // screen 2160 pixels high gives about 1.817, inside the range.
            if (Factor < 1) Factor = 1;
            if (Factor > 4) Factor = 4;
            MyDisplayFactor = Factor;
            UpdateDisplayFactor(true);
        }
        /// <summary>
        /// The global factor is written before the question, so it stays applied even when the
        /// restart is declined; UpdateDisplayFactor then finds no difference and disables Apply and
        /// Reset.
        /// </summary>
        private void ButtonDisplayFactorApply(TDButtonControl Sender)
        {
            TDGlobalSetting.DisplayFactor = MyDisplayFactor;
            if (TDMessageLineWindow.ShowQuestion(Language[36], null) != System.Windows.Forms.DialogResult.Yes)
            {
                UpdateDisplayFactor(true);
                return;
            }
            // If the user accepts, the restart flags are set and the dialog closes with OK.
            TDGlobalSetting.UseRestart = true;
            TDGlobalSetting.ShowWindow = true;
            Device.SetDialogResult(System.Windows.Forms.DialogResult.OK);
        }
 
        /// <summary>
        /// Creates the language file by running the executable again with "MultiLanguage=Save".
        /// Success is judged only by whether the file exists afterwards.
        /// </summary>
        private void ButtonLanguageSave(TDButtonControl Sender)
        {
            if (IOFile.Exists(TDMultiLanguage.FilePath))
            {
                // Declining the overwrite returns before the modal state and wait cursor are set,
                // so nothing needs restoring.
                if (TDMessageLineWindow.ShowQuestion(Language[37], TDMultiLanguage.FilePath) != System.Windows.Forms.DialogResult.Yes) return;
            }
            MyDevice.UseModal = true;
            MyDevice.Cursor = Cursors.WaitCursor;
            try
            {
                ProcessStartInfo Info = new ProcessStartInfo(Application.ExecutablePath, "MultiLanguage=Save");
                Process Wait = Process.Start(Info);

                // Polls every 15 ms, and DoEvents keeps this window responsive; there is no
                // timeout, so a child process that never exits blocks here.
                while (Wait.HasExited == false)
                {
                    Application.DoEvents();
                    System.Threading.Thread.Sleep(15);
                }
                if (IOFile.Exists(TDMultiLanguage.FilePath))
                {
                    if (TDMessageLineWindow.ShowQuestion(Language[38], TDMultiLanguage.FilePath) == System.Windows.Forms.DialogResult.Yes)
                    {
                        TDGlobalSetting.UseRestart = true;
                        TDGlobalSetting.ShowWindow = true;
                        Device.SetDialogResult(System.Windows.Forms.DialogResult.OK);
                        return;
                    }
                    // The file was written but no restart was chosen: Save is disabled, the file
                    // field shows Language[34], and Edit and Remove are enabled.
                    Sender.Enabled = false;
                    SetValueObject(true, Value_LanguageFile, Language[34]);
                    SetButtonEnabled(true, Button_LanguageEdit, true);
                    SetButtonEnabled(true, Button_LanguageRemove, true);
                    MyDevice.UseModal = false;
                    MyDevice.UpdateMouseMove();
                    return;
                }
                TDMessageLineWindow.ShowError(Language[44], TDMultiLanguage.FilePath);
            }
            catch (Exception Catch)
            {
                TDMessageLineWindow.ShowError(Language[45], Catch.Message);
            }
            // Reached after the missing-file error or an exception; it restores the modal state
            // and mouse handling that were set above.
            MyDevice.UseModal = false;
            MyDevice.UpdateMouseMove();
        }
        private void ButtonLanguageEdit()
        {
            // Edit only shows an information text and changes nothing.
            TDMessageLineWindow.ShowInformation(Language[48], null);
        }
        private void ButtonLanguageRemove(TDButtonControl Sender)
        {
            // After confirmation the file is deleted through TDMultiLanguage.RemoveFile; a false
            // result shows Language[46] with the path.
            if (TDMessageLineWindow.ShowQuestion(Language[39], TDMultiLanguage.FilePath) != System.Windows.Forms.DialogResult.Yes) return;
            if (TDMultiLanguage.RemoveFile())
            {
                if (TDMessageLineWindow.ShowQuestion(Language[40], null) != System.Windows.Forms.DialogResult.Yes)
                {
                    // Without a restart the panel returns to the no-file state: Apply is
                    // recomputed, Remove disabled, Save enabled and Edit disabled.
                    UpdateLanguage(true);
                    SetValueObject(true, Value_LanguageFile, Language[33]);
                    Sender.Enabled = false;
                    SetButtonEnabled(true, Button_LanguageSave, true);
                    SetButtonEnabled(true, Button_LanguageEdit, false);
                    return;
                }
                TDGlobalSetting.UseRestart = true;
                TDGlobalSetting.ShowWindow = true;
                Device.SetDialogResult(System.Windows.Forms.DialogResult.OK);
                return;
            }
            TDMessageLineWindow.ShowError(Language[46], TDMultiLanguage.FilePath);
        }
        private void ButtonLanguageInternet()
        {
            try
            {
                // Opens a fixed web page through the shell; any exception is shown as an error.
                Process.Start("http://www.vendor.example/languagewriter");
            }
            catch (Exception Catch)
            {
                TDMessageLineWindow.ShowError(Catch.Message, MyInternetPage);
            }
        }
        private void ButtonLanguageApply()
        {
            // Same pattern as ButtonDisplayFactorApply: the language is stored before the
            // question, and a declined restart only refreshes the Apply button.
            TDGlobalSetting.DisplayISOLanguage = MyLanguageLetter;
            if (TDMessageLineWindow.ShowQuestion(Language[41], null) != System.Windows.Forms.DialogResult.Yes)
            {
                UpdateLanguage(true);
                return;
            }
            TDGlobalSetting.UseRestart = true;
            TDGlobalSetting.ShowWindow = true;
            Device.SetDialogResult(System.Windows.Forms.DialogResult.OK);
        }

        private void ButtonSettingRemove(TDButtonControl Sender)
        {
            // After confirmation the settings file is deleted; without a restart the button is
            // disabled and the field shows Language[35].
            if (TDMessageLineWindow.ShowQuestion(Language[42], TDSetting.FilePath) != System.Windows.Forms.DialogResult.Yes) return;
            if (TDSetting.RemoveFile())
            {
                if (TDMessageLineWindow.ShowQuestion(Language[43], null) != System.Windows.Forms.DialogResult.Yes)
                {
                    Sender.Enabled = false;
                    SetValueObject(true, Value_SettingFile, Language[35]);
                    return;
                }
                TDGlobalSetting.UseRestart = true;
                // This restart path also sets StopSave, does not set ShowWindow and closes through
                // MyDevice rather than Device.
                TDSetting.StopSave = true;
                MyDevice.SetDialogResult(System.Windows.Forms.DialogResult.OK);
                return;
            }
            TDMessageLineWindow.ShowError(Language[47], TDSetting.FilePath);
        }

        /// <summary>
        /// Works in two stages: first it makes the program entry point to this executable, then it
        /// links the selected extensions, or all of them, to that entry.
        /// </summary>
        private void ButtonFileExtensionInstall()
        {
            string Value = "\"" + Application.ExecutablePath + "\"";

            if (IsFileExtensionInstall() == false)
            {
                // An existing program entry that does not match this executable is only
                // overwritten after confirmation.
                if (FindRegistryKey(MyArgs.ProgramName))
                {
                    if (TDMessageLineWindow.ShowQuestion(Language[56], null) != System.Windows.Forms.DialogResult.Yes) return;
                }
                // Icon and command are written separately; a failure stops with a numbered error,
                // and if the second write fails the first value stays in the registry.
                if (SetRegistryValue(MyArgs.ProgramName + "\\DefaultIcon", string.Empty, Value + ",0") == false)
                {
                    TDMessageLineWindow.ShowError(Language[55] + " (Error 1)", MyRegistryMessage);
                    return;
                }
                if (SetRegistryValue(MyArgs.ProgramName + "\\shell\\open\\command", string.Empty, Value + " \"%1\"") == false)
                {
                    TDMessageLineWindow.ShowError(Language[55] + " (Error 2)", MyRegistryMessage);
                    return;
                }
            }

            // A selection in the extension list takes precedence; after handling the selected rows
            // the method returns without touching the others.
            if (IsColumnSelected(Column_FileExtension))
            {
                foreach (TDRowItem RowItem in ColumnArray[Column_FileExtension].RowSelectList)
                {
                    TDMainInfoFileExtension Info = (TDMainInfoFileExtension)RowItem.Tag;

                    if (FindRegistryValue(Info.Extension, string.Empty, MyArgs.ProgramName) == false)
                    {
                        bool Update = true;

                        // An extension key that exists but points elsewhere is only taken over
                        // after a per-extension confirmation; declining skips just that extension.
                        if (FindRegistryKey(Info.Extension))
                        {
                            if (TDMessageLineWindow.ShowQuestion(Info.Extension + ": " + Language[57], null) != System.Windows.Forms.DialogResult.Yes)
                            {
                                Update = false;
                            }
                        }
                        if (Update)
                        {
                            // The first write failure aborts the remaining extensions.
                            if (SetRegistryValue(Info.Extension, string.Empty, MyArgs.ProgramName) == false)
                            {
                                TDMessageLineWindow.ShowError(Language[55] + " (Error 3)", MyRegistryMessage);
                                return;
                            }
                        }
                    }
                }
                return;
            }
            // With nothing selected, every extension from MyArgs is processed the same way.
            foreach (TDMainInfoFileExtension Info in MyArgs.FileExtensionList)
            {
                if (FindRegistryValue(Info.Extension, string.Empty, MyArgs.ProgramName) == false)
                {
                    bool Update = true;

                    if (FindRegistryKey(Info.Extension))
                    {
                        if (TDMessageLineWindow.ShowQuestion(Info.Extension + ": " + Language[57], null) != System.Windows.Forms.DialogResult.Yes)
                        {
                            Update = false;
                        }
                    }
                    if (Update)
                    {
                        if (SetRegistryValue(Info.Extension, string.Empty, MyArgs.ProgramName) == false)
                        {
                            TDMessageLineWindow.ShowError(Language[55] + " (Error 4)", MyRegistryMessage);
                            return;
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Deletes the keys of the selected extensions, or of all of them, and then deletes the
        /// program entry once no configured extension still points to it.
        /// </summary>
        private void ButtonFileExtensionRemove()
        {
            if (IsColumnSelected(Column_FileExtension))
            {
                foreach (TDRowItem RowItem in ColumnArray[Column_FileExtension].RowSelectList)
                {
                    TDMainInfoFileExtension Info = (TDMainInfoFileExtension)RowItem.Tag;
                    bool Update = true;

                    // Keys that point to this program are deleted without asking; a key owned by
                    // something else needs confirmation first.
                    if (FindRegistryValue(Info.Extension, string.Empty, MyArgs.ProgramName) == false)
                    {
                        if (FindRegistryKey(Info.Extension))
                        {
                            if (TDMessageLineWindow.ShowQuestion(Info.Extension + ": " + Language[60], null) != System.Windows.Forms.DialogResult.Yes)
                            {
                                Update = false;
                            }
                        }
                    }
                    // The whole extension key tree is removed. A failure is reported, but unlike
                    // install the loop continues with the next extension.
                    if (Update && FindRegistryKey(Info.Extension))
                    {
                        if (DeleteRegistryKey(true, Info.Extension) == false)
                        {
                            TDMessageLineWindow.ShowError(Language[58] + " (Error 5)", MyRegistryMessage);
                        }
                    }
                }
            }
            else
            {
                foreach (TDMainInfoFileExtension Info in MyArgs.FileExtensionList)
                {
                    bool Update = true;

                    if (FindRegistryValue(Info.Extension, string.Empty, MyArgs.ProgramName) == false)
                    {
                        if (FindRegistryKey(Info.Extension))
                        {
                            if (TDMessageLineWindow.ShowQuestion(Info.Extension + ": " + Language[60], null) != System.Windows.Forms.DialogResult.Yes)
                            {
                                Update = false;
                            }
                        }
                    }
                    if (Update && FindRegistryKey(Info.Extension))
                    {
                        if (DeleteRegistryKey(true, Info.Extension) == false)
                        {
                            TDMessageLineWindow.ShowError(Language[58] + " (Error 6)", MyRegistryMessage);
                        }
                    }
                }
            }
            // While any configured extension still links to ProgramName, the program entry is kept
            // and the method stops here.
            foreach (TDMainInfoFileExtension Info in MyArgs.FileExtensionList)
            {
                if (FindRegistryValue(Info.Extension, string.Empty, MyArgs.ProgramName)) return;
            }
            // If the program entry does not point to this executable, the user has to confirm
            // before it is deleted.
            if (IsFileExtensionInstall() == false)
            {
                if (FindRegistryKey(MyArgs.ProgramName))
                {
                    if (TDMessageLineWindow.ShowQuestion(Language[59], null) != System.Windows.Forms.DialogResult.Yes) return;
                }
            }
            // The program tree is deleted only when the key exists, because DeleteSubKeyTree
            // throws on a missing key.
            if (FindRegistryKey(MyArgs.ProgramName) && DeleteRegistryKey(true, MyArgs.ProgramName) == false)
            {
                TDMessageLineWindow.ShowError(Language[58] + " (Error 7)", MyRegistryMessage);
            }
        }

        //
        // OnValue
        //

        private void ValueDisplayFactor(decimal Value)
        {
            // Converts the percentage to a factor, so 150 becomes 1.5.
            MyDisplayFactor = (double)(Value / 100);
            UpdateDisplayFactor(true);
        }

        //
        // OnSlider
        //

        private void SliderDisplayFactor(int Value)
        {
            // The slider also reports percent as an integer, so 250 gives a factor of 2.5.
            MyDisplayFactor = ((double)Value) / 100;
            UpdateDisplayFactor(true);
        }

        //
        // OnChecked
        //

        private void CheckedDisplayFactorCalculate(bool Checked)
        {
            // Turning the checkbox on or off toggles the five calculator inputs, their six
            // captions and the calculate button together; OnInstallEnd starts them all disabled.
            SetValueEnabled(true, Value_DisplayFactorZoll, Checked);
            SetValueEnabled(true, Value_DisplayFactorAspectRatioA, Checked);
            SetValueEnabled(true, Value_DisplayFactorAspectRatioB, Checked);
            SetValueEnabled(true, Value_DisplayFactorScreenWidth, Checked);
            SetValueEnabled(true, Value_DisplayFactorScreenHeight, Checked);
            SetLabelEnabled(true, Label_DisplayFactorMonitor, Checked);
            SetLabelEnabled(true, Label_DisplayFactorZoll, Checked);
            SetLabelEnabled(true, Label_DisplayFactorAspectRatio, Checked);
            SetLabelEnabled(true, Label_DisplayFactorAspectRatioSeparator, Checked);
            SetLabelEnabled(true, Label_DisplayFactorScreen, Checked);
            SetLabelEnabled(true, Label_DisplayFactorScreenSeparator, Checked);
            SetButtonEnabled(true, Button_DisplayFactorCalculate, Checked);
        }
        private void CheckedFileExtensionRegister(TDCheckedControl Sender)
        {
            // Declining unchecks the box again; accepting sets UseAdmin together with the restart
            // flags and closes the dialog with OK.
            if (TDMessageLineWindow.ShowQuestion(Language[61], null) != System.Windows.Forms.DialogResult.Yes)
            {
                Sender.Checked = false;
                return;
            }
            TDGlobalSetting.UseAdmin = true;
            TDGlobalSetting.UseRestart = true;
            TDGlobalSetting.ShowWindow = true;
            Device.SetDialogResult(System.Windows.Forms.DialogResult.OK);
        }

        //
        // OnColumn
        //

        private void ColumnLanguageSelected(bool Down, TDColumnControl Control, TDRowItem RowItem)
        {
            // Column 2 holds the letter text, so this finds the row of the pending language.
            TDRowItem SelectItem = Control.GetRowItemByText(2, MyLanguageLetter);

            // Clicking the row that is already pending does nothing.
            if (RowItem == SelectItem) return;

            // On mouse press only the Used marker moves from the previous row to the clicked one;
            // the release below commits the choice.
            if (Down)
            {
                if (SelectItem != null)
                {
                    if (SelectItem.ItemList[0].ImageIndex != -1)
                    {
                        SelectItem.ItemList[0].ImageIndex = -1;
                    }
                }
                RowItem.ItemList[0].ImageIndex = TDMainInfoWindow.Symbol_Used;
            }
            else
            {
                // The Tag is the two-letter code stored in AddRowItemLanguage.
                MyLanguageLetter = (string)RowItem.Tag;
                UpdateLanguage(true);
            }
        }
        private void ColumnFileExtensionToggleSelect(bool Down, TDColumnControl Control, TDRowItem RowItem)
        {
            // Only the release triggers a refresh, so one toggle causes a single registry scan.
            if (Down == false)
            {
                UpdateFileExtension(true);
            }
        }

        /// <summary>OnInstallBegin</summary>
        protected override void OnInstallBegin()
        {
            // Vars

            MyDisplaySurface = new TDDrawSurface();
            // The pending factor starts at the applied one, so Apply and Reset start disabled.
            MyDisplayFactor = TDGlobalSetting.DisplayFactor;

            // MyFileName feeds the name field and the web page, and OnInstallControl reads it, so
            // this has to run first.
            MyFileName = IOFile.GetFileNameWithoutExtension(Application.ExecutablePath);

            // The version comes from the executable resource, or from the fallback in
            // GetFileVersion.
            MyFileVersion = GetFileVersion();

            // The page is built from the executable name and lowercased.
            MyInternetPage = "https://www.vendor.example/" + MyFileName;
            MyInternetPage = MyInternetPage.ToLower();

            // Language

            Language = TDDrawControlLanguage.MainInfoSettingPanelText;

            // Install

            InstallImageStrip(Properties.Resources.ImageMainInfoWindowSmall, Properties.Resources.ImageMainInfoWindowMiddle,
                Properties.Resources.ImageMainInfoWindowLarge, 20, 20);

            // Left offset of the controls and extra width around button text for the whole panel.
            ControlLeft = 10;
            ButtonTextBorder = 15;

            // Each Install* call receives its *_Count constant; every index used in
            // OnInstallControl and OnInstallTable must stay below the matching count.
            InstallGroup(Group_Count);
            InstallLabel(Label_Count);
            InstallValue(Value_Count);
            InstallButton(Button_Count);
            InstallChecked(Checked_Count);
            InstallSlider(Slider_Count);
            InstallImage(Image_Count);
            InstallColumn(Column_Count);
        }

        /// <summary>OnInstallControl</summary>
        protected override void OnInstallControl()
        {
            // ARGB colour used as the foreground of all read-only text fields.
            uint ForeColor = 0xFFFAFFFA;

            // Group

            CreateGroup(Group_Information, null, null, 0, 49);

            // Group - Information

            CreateLabel(Label_InfoName, null, null, 5, -1);
            // MyFileName and MyFileVersion come from OnInstallBegin.
            CreateValueTextReadOnly(Value_InfoName, MyFileName, ForeColor);
            CreateLabel(Label_InfoVersion, null, null, 6, -1);
            CreateValueTextReadOnly(Value_InfoVersion, MyFileVersion, ForeColor);
            CreateValueTextReadOnly(Value_InfoInternet, MyInternetPage, ForeColor);

            CreateButtonImage(Button_InfoInternet, TDMainInfoWindow.Symbol_Internet, null, 13);

            // Group - DisplayFactor

            CreateGroup(Group_DisplayFactor, null, null, 1, 49);

            CreateButtonText(Button_DisplayFactorApply, null, null, 19, -1);
            CreateButtonImage(Button_DisplayFactorOne, TDMainInfoWindow.Symbol_SizeOne, null, 14);
            CreateButtonImage(Button_DisplayFactorTwo, TDMainInfoWindow.Symbol_SizeTwo, null, 15);
            CreateButtonImage(Button_DisplayFactorThree, TDMainInfoWindow.Symbol_SizeThree, null, 16);
            // The start value 123.45 is overwritten by UpdateDisplayFactor in OnInstallEnd; the
            // range 100 to 400 with step 1 matches the slider and the clamp in the calculator.
            CreateValueDecimal(Value_DisplayFactor, 123.45M, 100M, 400M, 1M);
            CreateLabel(true, Label_DisplayFactorPercent, "%", null, -1, -1);

            CreateChecked(Checked_DisplayFactorCalculate, null, null, 11, -1);
            // The image is requested at 100 by 100; its real size arrives through
            // Image_ResizeEvent, which allocates the preview.
            CreateImage(true, false, false, false, Image_DisplayFactor, 100, 100, null, -1);

            CreateButtonImage(Button_DisplayFactorReset, TDMainInfoWindow.Symbol_Refresh, null, 17);
            // The slider also covers 100 to 400 percent.
            CreateSlider(Slider_DisplayFactor, 100, 100, 400, 100, null, "%", null, -1);

            CreateLabel(Label_DisplayFactorMonitor, null, null, 7, -1);
            // Input ranges are inches 10 to 100, aspect parts 1 to 99, and width and height from
            // 640 and 480 up to 9000; OnInstallEnd replaces the start values with 24, 16:9 and the
            // primary screen size.
            CreateValueDouble(Value_DisplayFactorZoll, 24.9, 10D, 100D, null);
            CreateLabel(true, Label_DisplayFactorZoll, null, null, 8, -1);
            CreateLabel(Label_DisplayFactorAspectRatio, null, null, 9, -1);
            CreateValueInt32(Value_DisplayFactorAspectRatioA, 99, 1, 99, 1);
            CreateLabel(true, Label_DisplayFactorAspectRatioSeparator, ":", null, -1, -1);
            CreateValueInt32(Value_DisplayFactorAspectRatioB, 99, 1, 99, 1);
            CreateLabel(Label_DisplayFactorScreen, null, null, 10, -1);
            CreateValueInt32(Value_DisplayFactorScreenWidth, 9000, 640, 9000, 1);
            CreateLabel(true, Label_DisplayFactorScreenSeparator, "x", null, -1, -1);
            CreateValueInt32(Value_DisplayFactorScreenHeight, 9000, 480, 9000, 1);

            CreateButtonImage(Button_DisplayFactorCalculate, TDMainInfoWindow.Symbol_Calculate, null, 18);

            // Group - Language

            CreateGroup(Group_Language, null, null, 2, 49);

            CreateButtonText(Button_LanguageApply, null, null, 20, -1);
            CreateButtonImage(Button_LanguageSave, TDMainInfoWindow.Symbol_Save, null, 21);
            CreateButtonImage(Button_LanguageEdit, TDMainInfoWindow.Symbol_Setting, null, 22);
            CreateButtonImage(Button_LanguageRemove, TDMainInfoWindow.Symbol_Delete, null, 23);
            // The single space is overwritten in OnInstallEnd with the language file path or
            // Language[33].
            CreateValueTextReadOnly(Value_LanguageFile, " ", ForeColor);
            CreateButtonImage(Button_LanguageInternet, TDMainInfoWindow.Symbol_Internet, null, 24);

            // AddRowItemLanguage must add sub-items in exactly this column order: flag, name,
            // letter, four symbol columns and a filler.
            CreateColumn(true, true, true, Column_Language, false, 0);
            CreateColumnImage(true, Column_Language, 10, null, -1); // Flag
            CreateColumnSortable(true, Column_Language, null, null, 26, -1); // Name
            CreateColumnText(TDColumnStyleFlags.Nothing, Column_Language, "    ", null, -1, -1); // Letter
            CreateColumnImage(default(TDColumnStyleFlags), Column_Language, null, null, 27, -1); // Default
            CreateColumnImage(default(TDColumnStyleFlags), Column_Language, null, null, 28, -1); // System
            CreateColumnImage(default(TDColumnStyleFlags), Column_Language, null, null, 29, -1); // User
            CreateColumnImage(default(TDColumnStyleFlags), Column_Language, null, null, 30, -1); // Automatic
            CreateColumnEmpty(Column_Language);

            // Group - Setting

            CreateGroup(Group_Setting, null, null, 3, 49);

            CreateButtonText(Button_SettingRemove, null, null, 25, -1);
            // The single space is overwritten in OnInstallEnd with the settings file path or
            // Language[35].
            CreateValueTextReadOnly(Value_SettingFile, " ", ForeColor);

            // Group - FileExtension

            CreateGroup(Group_FileExtension, null, null, 4, 49);

            CreateChecked(Checked_FileExtensionRegister, null, null, 12, -1);
            CreateButtonText(Button_FileExtensionInstall, null, null, 50, -1); // Add
            CreateButtonText(Button_FileExtensionRemove, null, null, 51, -1); // Remove

            // Columns are status icon, name, extension and description, the same order as
            // AddRowItemFileExtension; UpdateFileExtension writes the icon through ItemList[0].
            CreateColumn(true, true, true, Column_FileExtension, false, 0);
            CreateColumnImage(true, Column_FileExtension, 10, null, -1); // Value
            CreateColumnText(TDColumnStyleFlags.Nothing, Column_FileExtension, null, null, 31, -1); // Name
            CreateColumnText(TDColumnStyleFlags.Nothing, Column_FileExtension, "       ", null, -1, -1); // Extension
            CreateColumnText(TDColumnStyleFlags.Nothing, Column_FileExtension, null, null, 32, -1); // Description

            // Each legend image is paired with its caption label, and OnInstallEnd and InstallArgs
            // enable them together.
            CreateImage(Image_FileExtensionEmpty, TDMainInfoWindow.Symbol_FileExtensionEmpty, null, -1);
            CreateLabel(Label_FileExtensionEmpty, null, null, 52, -1);
            CreateImage(Image_FileExtensionOK, TDMainInfoWindow.Symbol_FileExtensionOK, null, -1);
            CreateLabel(Label_FileExtensionOK, null, null, 53, -1);
            CreateImage(Image_FileExtensionFull, TDMainInfoWindow.Symbol_FileExtensionFull, null, -1);
            CreateLabel(Label_FileExtensionFull, null, null, 54, -1);
        }

        /// <summary>OnInstallTable</summary>
        protected override void OnInstallTable()
        {
            // One block holds the five groups; LineBegin and LineEnd bracket each row, and the
            // order of the Add* calls sets the placement of each control.
            BlockBegin(false, 1, 1);
            {
                GroupBegin(false, 1, 0, Group_Information); // Group
                {
                    LineBegin(true, Group_Information, false, 1);
                    {
                        AddLabelLine(true, 0, Label_InfoName);
                        AddValueLine(false, 1, Value_InfoName);
                        AddLabelLine(true, 0, Label_InfoVersion);
                        AddValueLine(false, 1, Value_InfoVersion);
                        AddValueLine(true, 1, Value_InfoInternet);
                        AddButtonLine(false, Button_InfoInternet);
                    }
                    LineEnd();
                }
                GroupEnd();
                GroupBegin(false, 1, 0, Group_DisplayFactor); // Group
                {
                    LineBegin(true, Group_DisplayFactor, false, 1);
                    {
                        AddButtonLine(true, Button_DisplayFactorApply);
                        AddButtonLine(true, Button_DisplayFactorOne);
                        AddButtonLine(false, Button_DisplayFactorTwo);
                        AddButtonLine(false, Button_DisplayFactorThree);
                        AddValueLine(true, 0, Value_DisplayFactor);
                        AddLabelLine(false, 0, Label_DisplayFactorPercent);
                        AddCheckedLine(true, 0, Checked_DisplayFactorCalculate);
                    }
                    LineEnd();
                    // The preview image sits between the preset row and the slider row.
                    AddImage(false, true, 0, 1, Image_DisplayFactor);
                    LineBegin(false, Group_DisplayFactor, true, 1);
                    {
                        AddButtonLine(false, Button_DisplayFactorReset);
                        AddSliderLine(false, 1, Slider_DisplayFactor);
                    }
                    LineEnd();
                    LineBegin(false, Group_DisplayFactor, true, 1);
                    {
                        AddLabelLine(false, 0, Label_DisplayFactorMonitor);
                        AddValueLine(false, 1, Value_DisplayFactorZoll);
                        AddLabelLine(false, 0, Label_DisplayFactorZoll);
                        AddLabelLine(true, 0, Label_DisplayFactorAspectRatio);
                        AddValueLine(false, 1, Value_DisplayFactorAspectRatioA);
                        AddLabelLine(false, 0, Label_DisplayFactorAspectRatioSeparator);
                        AddValueLine(false, 1, Value_DisplayFactorAspectRatioB);
                        AddLabelLine(true, 0, Label_DisplayFactorScreen);
                        AddValueLine(false, 1, Value_DisplayFactorScreenWidth);
                        AddLabelLine(false, 0, Label_DisplayFactorScreenSeparator);
                        AddValueLine(false, 1, Value_DisplayFactorScreenHeight);
                        AddButtonLine(true, Button_DisplayFactorCalculate);
                    }
                    LineEnd();
                }
                GroupEnd();
                GroupBegin(false, 1, 1, Group_Language); // Group
                {
                    LineBegin(true, Group_Language, false, 1);
                    {
                        AddButtonLine(true, Button_LanguageApply);
                        AddButtonLine(true, Button_LanguageSave);
                        AddButtonLine(false, Button_LanguageEdit);
                        AddButtonLine(false, Button_LanguageRemove);
                        AddValueLine(false, 1, Value_LanguageFile);
                        AddButtonLine(true, Button_LanguageInternet);
                    }
                    LineEnd();
                    // The language list fills the rest of its group below the button row.
                    AddColumn(false, true, 1, 1, Column_Language, 4, 4);
                }
                GroupEnd();
                GroupBegin(false, 1, 0, Group_Setting); // Group
                {
                    LineBegin(true, Group_Setting, false, 1);
                    {
                        AddButtonLine(true, Button_SettingRemove);
                        AddValueLine(true, 1, Value_SettingFile);
                    }
                    LineEnd();
                }
                GroupEnd();
                GroupBegin(false, 1, 1, Group_FileExtension); // Group
                {
                    LineBegin(true, Group_FileExtension, false, 1);
                    {
                        AddCheckedLine(true, 0, Checked_FileExtensionRegister);
                        AddButtonLine(true, Button_FileExtensionInstall);
                        AddButtonLine(true, Button_FileExtensionRemove);
                    }
                    LineEnd();
                    // The extension list sits between the buttons and the legend row.
                    AddColumn(false, true, 1, 1, Column_FileExtension, 4, 4);
                    LineBegin(false, Group_FileExtension, true, 0);
                    {
                        AddImageLine(false, Image_FileExtensionEmpty);
                        AddLabelLine(false, 0, Label_FileExtensionEmpty);
                        AddImageLine(true, Image_FileExtensionOK);
                        AddLabelLine(false, 0, Label_FileExtensionOK);
                        AddImageLine(true, Image_FileExtensionFull);
                        AddLabelLine(false, 0, Label_FileExtensionFull);
                    }
                    LineEnd();
                }
                GroupEnd();
            }
            BlockEnd();
            // MainEnd closes the table after the last block.
            MainEnd();
        }

        /// <summary>OnInstallEnd</summary>
        protected override void OnInstallEnd()
        {
            // The calculator starts switched off; its inputs are disabled but already filled with
            // the defaults below.
            SetCheckedState(false, Checked_DisplayFactorCalculate, false);

            // Group - DisplayFactor

            SetButtonEnabled(false, Button_DisplayFactorCalculate, false);

            SetValueEnabled(false, Value_DisplayFactorZoll, false, 24D);
            SetValueEnabled(false, Value_DisplayFactorAspectRatioA, false, 16);
            SetValueEnabled(false, Value_DisplayFactorAspectRatioB, false, 9);
            // Width and height default to the primary screen bounds in pixels.
            SetValueEnabled(false, Value_DisplayFactorScreenWidth, false, Screen.PrimaryScreen.Bounds.Width);
            SetValueEnabled(false, Value_DisplayFactorScreenHeight, false, Screen.PrimaryScreen.Bounds.Height);

            SetLabelEnabled(false, Label_DisplayFactorMonitor, false);
            SetLabelEnabled(false, Label_DisplayFactorZoll, false);
            SetLabelEnabled(false, Label_DisplayFactorAspectRatio, false);
            SetLabelEnabled(false, Label_DisplayFactorAspectRatioSeparator, false);
            SetLabelEnabled(false, Label_DisplayFactorScreen, false);
            SetLabelEnabled(false, Label_DisplayFactorScreenSeparator, false);

            // Syncs the value field, slider, preset buttons, Apply and Reset with the pending
            // factor without painting.
            UpdateDisplayFactor(false);

            // Group - Language

            if (TDMultiLanguage.HasLoad)
            {
                SetValueObject(false, Value_LanguageFile, TDMultiLanguage.FilePath);
            }
            else
            {
                SetValueObject(false, Value_LanguageFile, Language[33]);
            }
            // Save is available only when no language file is loaded, while Edit and Remove need a
            // loaded file.
            SetButtonEnabled(false, Button_LanguageSave, TDMultiLanguage.HasLoad == false);
            SetButtonEnabled(false, Button_LanguageEdit, TDMultiLanguage.HasLoad);
            SetButtonEnabled(false, Button_LanguageRemove, TDMultiLanguage.HasLoad);

            TDRowItem Select = null;
            string CultureName;

            // Adds one row per FlagDir entry; the display name stays empty when the culture lookup
            // throws for a code.
            foreach (System.Collections.Generic.KeyValuePair<string, TDMultiLanguageFlag> Pair in TDMultiLanguage.FlagDir)
            {
                CultureName = string.Empty;
                try
                {
                    CultureName = System.Globalization.CultureInfo.GetCultureInfo(Pair.Key).DisplayName;
                }
                catch (Exception Catch) { }
                AddRowItemLanguage(CultureName, Pair.Key, Pair.Value);
            }
            CreateColumnEnd(Column_Language);
            // Rows are sorted by column 1, the culture display name.
            ColumnArray[Column_Language].SortRowList(1);
            ColumnArray[Column_Language].SelectRow(true, Select, TDVerticalAlignment.Top);

            // Select Language + Set Enabled ApplyButton

            MyLanguageLetter = TDDrawControlLanguage.TwoLetterISOLanguageName;
            // The pending letter equals the current language at this point, so Apply starts
            // disabled.
            UpdateLanguage(false);

            // Group - Setting

            if (TDSetting.HasLoad)
            {
                SetValueObject(false, Value_SettingFile, TDSetting.FilePath);
            }
            else
            {
                SetValueObject(false, Value_SettingFile, Language[35]);
            }
            // Remove is only available while a settings file is loaded.
            SetButtonEnabled(false, Button_SettingRemove, TDSetting.HasLoad);

            // Group - FileExtension

            SetButtonEnabled(false, Button_FileExtensionInstall, false);
            // The extension buttons and legend start disabled; InstallArgs enables them depending
            // on administrator rights and the registry scan.
            SetButtonEnabled(false, Button_FileExtensionRemove, false);

            SetImageEnabled(false, Image_FileExtensionEmpty, false);
            SetImageEnabled(false, Image_FileExtensionFull, false);
            SetImageEnabled(false, Image_FileExtensionOK, false);
            SetLabelEnabled(false, Label_FileExtensionEmpty, false);
            SetLabelEnabled(false, Label_FileExtensionFull, false);
            SetLabelEnabled(false, Label_FileExtensionOK, false);
        }

        /// <summary>OnGroup</summary>
        protected override void Group_ClickEvent(TDGroupControl Sender)
        {
            // A click on any group opens the same help page; the switch below does nothing
            // further.
            TDHelpReaderWindow.ShowDialog("MainInfoSetting", "ControlDialog.tdhr", "MainSettingForm");

            switch (Sender.Index)
            {
                case Group_Information: break;
                case Group_DisplayFactor: break;
                case Group_Language: break;
                case Group_Setting: break;
                case Group_FileExtension: break;
            }
        }

        /// <summary>OnButton</summary>
        protected override void Button_ClickEvent(TDButtonControl Sender)
        {
            // Routes each button by its index to its handler.
            switch (Sender.Index)
            {
                case Button_InfoInternet: ButtonInfoInternet(); break;
                case Button_DisplayFactorOne: ButtonDisplayFactorOne(Sender); break;
                case Button_DisplayFactorTwo: ButtonDisplayFactorTwo(Sender); break;
                case Button_DisplayFactorThree: ButtonDisplayFactorThree(Sender); break;
                case Button_DisplayFactorReset: ButtonDisplayFactorReset(); break;
                case Button_DisplayFactorCalculate: ButtonDisplayFactorCalculate(); break;
                case Button_DisplayFactorApply: ButtonDisplayFactorApply(Sender); break;

                case Button_LanguageApply: ButtonLanguageApply(); break;
                case Button_LanguageSave: ButtonLanguageSave(Sender); break;
                case Button_LanguageEdit: ButtonLanguageEdit(); break;
                case Button_LanguageRemove: ButtonLanguageRemove(Sender); break;
                case Button_LanguageInternet: ButtonLanguageInternet(); break;

                case Button_SettingRemove: ButtonSettingRemove(Sender); break;

                // After installing or removing, the registry is scanned again, even when the
                // handler returned early.
                case Button_FileExtensionInstall: ButtonFileExtensionInstall(); UpdateFileExtension(true); break;
                case Button_FileExtensionRemove: ButtonFileExtensionRemove(); UpdateFileExtension(true); break;
            }
        }

        /// <summary>OnValue</summary>
        protected override void Value_StepEvent(bool Ended, TDValueControl Sender, object Value)
        {
            // Step and value-change events both route to the same handler, so the preview follows
            // each step.
            switch (Sender.Index)
            {
                case Value_DisplayFactor: ValueDisplayFactor((decimal)Value); break;
            }
        }
        /// <summary>OnValue</summary>
        protected override void Value_ValueEvent(TDValueControl Sender, object Value)
        {
            switch (Sender.Index)
            {
                // A finished value entry updates the pending factor the same way as each step.
                case Value_DisplayFactor: ValueDisplayFactor((decimal)Value); break;
            }
        }

        /// <summary>OnSlider</summary>
        protected override void SliderBar_ChangingEvent(TDSliderBarControl Sender, int Value)
        {
            // Both the changing and the changed event update the factor, so the preview follows
            // the slider while it is dragged.
            switch (Sender.Index)
            {
                case Slider_DisplayFactor: SliderDisplayFactor(Value); break;
            }
        }
        /// <summary>OnSlider</summary>
        protected override void SliderBar_ChangedEvent(TDSliderBarControl Sender, int Value)
        {
            switch (Sender.Index)
            {
                // The final slider position is applied the same way as intermediate ones.
                case Slider_DisplayFactor: SliderDisplayFactor(Value); break;
            }
        }

        /// <summary>OnChecked</summary>
        protected override void Checked_Changed(TDCheckedControl Sender, bool Checked)
        {
            // Routes both checkboxes by index.
            switch (Sender.Index)
            {
                case Checked_DisplayFactorCalculate: CheckedDisplayFactorCalculate(Checked); break;
                case Checked_FileExtensionRegister: CheckedFileExtensionRegister(Sender); break;
            }
        }

        /// <summary>OnImage</summary>
        protected override void Image_ResizeEvent(TDImageControl Sender)
        {
            // Passes the new control size on, so the preview buffer matches it.
            ResizeDisplayFactorImage(Sender.Size);
        }

        /// <summary>OnColumn</summary>
        protected override void Column_SelectEvent(TDColumnControl Control, bool Down, System.Windows.Forms.MouseButtons Button, int RowIndex, TDRowItem RowItem, int SubIndex, TDRowSubItem SubItem)
        {
            // A click outside any row has no RowItem and is ignored.
            if (RowItem == null) return;
            switch (Control.Index)
            {
                case Column_Language: ColumnLanguageSelected(Down, Control, RowItem); break;
            }
        }
        /// <summary>OnColumn</summary>
        protected override void Column_ToggleSelectEvent(TDColumnControl Control, bool Down, System.Windows.Forms.MouseButtons Button, int RowIndex, TDRowItem RowItem, int SubIndex, TDRowSubItem SubItem)
        {
            // Toggle clicks outside a row are ignored as well.
            if (RowItem == null) return;
            switch (Control.Index)
            {
                case Column_FileExtension: ColumnFileExtensionToggleSelect(Down, Control, RowItem); break;
            }
        }

        /// <summary>
        /// Supplies the program name and extension list; it must run before any extension handler
        /// or UpdateFileExtension, because those read MyArgs.
        /// </summary>
        public void InstallArgs(TDMainInfoArgs Args)
        {
            MyArgs = Args;
            // ShowWindow is cleared here, so afterwards only the restart paths of this panel set
            // it.
            TDGlobalSetting.ShowWindow = false;
            // Without an extension list, the checkbox is disabled and the column is finished empty
            // and disabled, with no registry scan.
            if (Args.FileExtensionList == null)
            {
                SetCheckedEnabled(false, Checked_FileExtensionRegister, false);
                CreateColumnEnd(Column_FileExtension);
                SetColumnEnabled(false, Column_FileExtension, false);
                return;
            }
            bool Admin = TDSystemInfo.IsAdmin;

            // Existing rows are cleared first, so a repeated call does not duplicate them.
            ColumnArray[Column_FileExtension].ClearRowList();
            // The register checkbox is enabled only without administrator rights, since it offers
            // a restart with UseAdmin; Admin is passed as the extra argument.
            SetCheckedEnabled(false, Checked_FileExtensionRegister, !Admin, Admin);
            foreach (TDMainInfoFileExtension Info in Args.FileExtensionList)
            {
                AddRowItemFileExtension(Info);
            }
            CreateColumnEnd(Column_FileExtension);
            // The extension list can only be used with administrator rights.
            SetColumnEnabled(false, Column_FileExtension, Admin);

            // FileExtensionEnabled

            UpdateFileExtension(false);

            // FileExtension Image / Label / Enabled

            SetImageEnabled(false, Image_FileExtensionEmpty, Admin);
            // The legend icons and labels are enabled together with the list, only with
            // administrator rights.
            SetImageEnabled(false, Image_FileExtensionFull, Admin);
            SetImageEnabled(false, Image_FileExtensionOK, Admin);
            SetLabelEnabled(false, Label_FileExtensionEmpty, Admin);
            SetLabelEnabled(false, Label_FileExtensionFull, Admin);
            SetLabelEnabled(false, Label_FileExtensionOK, Admin);
        }
    }
}
