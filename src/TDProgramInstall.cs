/*
 * Offers a first-start installation prompt and an install window. TDProgramInstall.Start checks
 * for an Install.xml marker in the startup directory; if it is missing, it asks the user.
 * Declining writes the marker so the question is not repeated, while accepting starts the
 * executable again with the argument "Install" and the "runas" verb. TDProgramInstallWindow builds
 * a TDWindowUser around a TDMainFrameControl, reusing the help reader's texts and icon.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;
using IOSystem;
using TDDraw;
using TDDrawUser;

namespace TDDrawUser
{
  public class TDProgramInstallWindow
  {
    private TDWindowUser MyWindow;
    private TDMainFrameControl MyMainControl;
    private string[] MyLanguage;

    public TDWindowUser WindowUser { get { return MyWindow; } }

    /// <summary>
    /// InstallMain must run first, because the window setup reads the main control's MinimumSize
    /// and Region. The 800 by 600 request is adjusted against that minimum by
    /// GetReferenceWindowSize before the window is sized.
    /// </summary>
    public TDProgramInstallWindow()
    {
      MyLanguage = TDDrawControlLanguage.HelpReaderWindowText;

      InstallMain();

      MyWindow = new TDWindowUser(MyLanguage[TDDrawControlLanguage.HelpReaderWindowTitle]);
      MyWindow.Icon = Properties.Resources.IconHelpReaderWindow;
      MyWindow.ShowIcon = true;
      MyWindow.ShowInTaskbar = true;

      Size TempSize = new Size(800, 600);
      Size TempMinimumSize = MyMainControl.MinimumSize;

      MyWindow.Device.MainControl = MyMainControl;
      MyWindow.Device.MinimumSize = TempMinimumSize;
      MyWindow.Device.Region = MyMainControl.Region;

      TempSize = TDWindowUser.GetReferenceWindowSize(TempSize, TempMinimumSize, 20);
      MyWindow.Device.ResizeWindow(0, 0, TempSize.Width, TempSize.Height);
    }
    #region Main-Control
    /// <summary>
    /// Enables the help button and turns off the minimize, maximize and apply buttons.
    /// </summary>
    private void InstallMain()
    {
      MyMainControl = new TDMainFrameControl(true, true, false, false, 250);

      MyMainControl.CloseEvent += new TDMainFrameControl.CloseHandle(MainControl_CloseEvent);
      MyMainControl.ClickEvent += new TDMainFrameControl.ClickHandle(MainControl_ClickEvent);
      MyMainControl.ToolClickEvent += new TDMainFrameControl.ToolClickHandle(MainControl_ToolClickEvent);

      MyMainControl.UseButtonHelp = true;
      MyMainControl.UseButtonMinimum = false;
      MyMainControl.UseButtonMaximum = false;
      MyMainControl.UseButtonApply = false;
    }
    /// <summary>
    /// Acts only on release; the help button opens the help reader document.
    /// </summary>
    private void MainControl_ClickEvent(bool Down, TDWindowFieldType FieldType)
    {
      if (Down == true)
        return;

      if (FieldType == TDWindowFieldType.ButtonHelp)
      {
        TDHelpReaderWindow.ShowDialog("HelpReader", "HelpReader.tdhr", null);
        return;
      }
    }
    private void MainControl_CloseEvent()
    {

    }
    private void MainControl_ToolClickEvent(bool Down, TDMainToolItem Item, int ID)
    {
      if (Down == true)
        return;

      switch (ID)
      {
      }
    }
    #endregion 
    /// <summary>
    /// Creates a new window each time and blocks until it closes.
    /// </summary>
    public static void ShowDialog(string[] FileExtions)
    {
      TDProgramInstallWindow Window = new TDProgramInstallWindow();

      Window.MyWindow.ShowDialog();
    }
  }
  public class TDProgramInstall
  {
    public static void Run(string[] FileExtions)
    {
      TDProgramInstallWindow.ShowDialog(FileExtions);
    }
    /// <summary>
    /// Returns true only when the elevated restart was launched. Returns false when the marker
    /// exists, when the answer is anything but Yes, or when Process.Start throws, for example if
    /// elevation is declined. After a No, the marker is created with errors ignored, so a failed
    /// write only means the question comes again next start.
    /// </summary>
    public static bool Start()
    {
      string InfoFileName = Application.StartupPath + IODirectory.DirectorySeparator + "Install.xml";

      if (IOFile.Exists(InfoFileName) == true)
        return false;

      if (TDMessageLineWindow.ShowQuestion("Soll das Programm jetzt installiert werden?", "Die Installation kann auch später vorgenommen werden.") != DialogResult.Yes)
      {
        try
        {
          IOFile File = new IOFile();

          File.CreateFileAlways(InfoFileName);
          File.Close();
        }
        catch (Exception)
        {

        }
        return false;
      }
      try
      {
        ProcessStartInfo Info = new ProcessStartInfo();

        Info.FileName = Application.ExecutablePath;
        Info.Arguments = "Install";
        Info.Verb = "runas";

        Process.Start(Info);
      }
      catch (Exception)
      {
        return false;
      }
      return true;
    }
  }
}
