/*
 * Builds a picture viewer window around TDPictureViewerControl and offers two entry points: Run
 * starts it as a standalone program from the command line, and ShowDialog shows it as a reusable
 * modal dialog. InstallMain creates the frame with its quality, zoom and rotation tools and sizes
 * it from saved settings; the constructor then creates the window that depends on it, and one of
 * the Install overloads supplies the image. Toolbar and scroll events come in through the
 * MainControl handlers, and closing the frame saves the window size and stops the viewer's render
 * thread.
 */
using System ;
using System.Drawing ;
using System.Windows.Forms ;

using TDDraw ;

namespace TDDrawUser
{
    // 图片查看窗口
    public class TDPictureViewerWindow
    {
        /// <summary>
        /// Each constant is passed to AddToolImageButton twice and is the ID that
        /// MainControl_ToolClickEvent switches on.
        /// </summary>
        private const int Symbol_ZoomPos = 0 ;
        private const int Symbol_ZoomNeg = 1 ;
        private const int Symbol_RotationLeft = 2 ;
        private const int Symbol_RotationRight = 3 ;
        private const int Symbol_Quality = 4 ;
        
        /// <summary>
        /// The one dialog instance, kept across ShowDialog calls; Run creates its own separate
        /// window.
        /// </summary>
        private static TDPictureViewerWindow MyViewerWindow ;
        
        private TDWindowUser MyWindow ; // 窗口用户
        
        private TDMainFrameControl MyMainControl ; // 主框架控件
        private TDPictureViewerControl MyViewerControl ; // 查看器控件
        
        private TDMainToolItem MyToolQuality ; // 质量工具
        private TDMainToolItem MyToolZoomPos ; // 放大工具
        private TDMainToolItem MyToolZoomNeg ; // 缩小工具
        private TDMainToolItem MyToolRotationLeft ; // 左转工具
        private TDMainToolItem MyToolRotationRight ; // 右转工具
        
        private Size MyWindowSize ; // 窗口大小
        private Size MyWindowMinimumSize ; // 窗口最小值
        
        private TDSetting MySetting ; // 设置组件
        private string[] MyLanguage ; // 语言组件
        
        // 窗口用户
        public TDWindowUser WindowUser
        {
            get
            {
                return MyWindow ;
            }
        }
        
        // 创建图片查看窗口(如果使用对话框)
        public TDPictureViewerWindow(bool UseDialog)
        {
            // 初始语言
            MyLanguage = TDDrawControlLanguage.PictureViewerWindowText ;
            
            // 初始设置
            MySetting = TDSetting.GetModuleAlways("TDPictureViewerWindow") ;
            
            // 安装主界面
            InstallMain(UseDialog) ;
            
            // 初始化窗口
            MyWindow = new TDWindowUser(MyLanguage[TDDrawControlLanguage.PictureViewerWindowTitle]) ;
            // As a dialog the window has no icon, no taskbar entry and no minimise button; only
            // the standalone window gets the resource icon.
            MyWindow.ShowIcon = !UseDialog ;
            MyWindow.ShowInTaskbar = !UseDialog ;
            if (!UseDialog)
            {
                MyWindow.Icon = Properties.Resources.IconPictureViewerWindow ;
            }
            // InstallMain must already have run, because the device takes its main control,
            // minimum size, region and starting size from it.
            MyWindow.Device.MainControl = MyMainControl ;
            MyWindow.Device.MinimumSize = MyWindowMinimumSize ;
            MyWindow.Device.Region = MyMainControl.Region ;
            MyWindow.Device.ResizeWindow(0, 0, MyWindowSize.Width, MyWindowSize.Height) ;
        }
        
        // 安装主界面(如果使用对话框)
        private void InstallMain(bool UseDialog)
        {
            // 创建主界面
            MyMainControl = new TDMainFrameControl(true, true, true, true, 200) ;
            MyMainControl.ClickEvent += MainControl_ClickEvent ;
            MyMainControl.CloseEvent += MainControl_CloseEvent ;
            MyMainControl.ToolClickEvent += MainControl_ToolClickEvent ;
            MyMainControl.ScrollMainEvent += MainControl_ScrollMainEvent ;
            
            MyMainControl.UseButtonApply = false ;
            MyMainControl.UseButtonHelp = false ;
            
            MyMainControl.UseButtonMinimum = !UseDialog ;
            
            MyMainControl.ToolImage = TDGlobalSetting.ZoomImage(
                Properties.Resources.ImagePictureViewerWindowSmall,
                Properties.Resources.ImagePictureViewerWindowMiddle,
                Properties.Resources.ImagePictureViewerWindowLarge, 20, 20) ;
            
            MyMainControl.ToolImageSize = TDGlobalSetting.ZoomSize(20, 20) ;
            
            // 不使用对话框
            if (!UseDialog)
            {
                MyMainControl.MainImage = TDGlobalSetting.ZoomImage(
                    Properties.Resources.ImagePictureViewerSoftwareSmall,
                    Properties.Resources.ImagePictureViewerSoftwareMiddle,
                    Properties.Resources.ImagePictureViewerSoftwareLarge, 120, 29) ;
                
                MyMainControl.MainImageMode = TDDrawMode.Alpha ;
            }
            
            // 创建工具
            MyToolQuality = MyMainControl.AddToolImageButton(true, true, Symbol_Quality, Symbol_Quality, MyLanguage[TDDrawControlLanguage.PictureViewerWindowToolTipQuality]) ;
            MyMainControl.AddToolEmpty() ;
            
            MyToolZoomPos = MyMainControl.AddToolImageButton(true, false, Symbol_ZoomPos, Symbol_ZoomPos, MyLanguage[TDDrawControlLanguage.PictureViewerWindowToolTipZoomPos]) ;
            MyToolZoomNeg = MyMainControl.AddToolImageButton(true, false, Symbol_ZoomNeg, Symbol_ZoomNeg, MyLanguage[TDDrawControlLanguage.PictureViewerWindowToolTipZoomNeg]) ;
            MyMainControl.AddToolEmpty() ;
            
            MyToolRotationLeft = MyMainControl.AddToolImageButton(true, false, Symbol_RotationLeft, Symbol_RotationLeft, MyLanguage[TDDrawControlLanguage.PictureViewerWindowToolTipRotationLeft]) ;
            MyToolRotationRight = MyMainControl.AddToolImageButton(true, false, Symbol_RotationRight, Symbol_RotationRight, MyLanguage[TDDrawControlLanguage.PictureViewerWindowToolTipRotationRight]) ;
            
            // 创建大小
            MyWindowMinimumSize = MyMainControl.MinimumSize ;
            
            Size WindowReferenceSize = TDWindowUser.GetReferenceWindowSize(new Padding(150, 50, 150, 50), MyWindowMinimumSize) ;
            
            // Saved sizes are read with the minimum window size as the lower bound and 16000 as
            // the upper bound, and default to the reference size from the padding above;
            // GetReferenceWindowSize then adjusts the result once more.
            int WindowWidth = MySetting.GetInt32("WindowWidth", MyWindowMinimumSize.Width, 16000, WindowReferenceSize.Width) ;
            int WindowHeight = MySetting.GetInt32("WindowHeight", MyWindowMinimumSize.Height, 16000, WindowReferenceSize.Height) ;
            
            MyWindowSize = new Size(WindowWidth, WindowHeight) ;
            MyWindowSize = TDWindowUser.GetReferenceWindowSize(MyWindowSize, MyWindowMinimumSize, 20) ;
            
            // 安装查看器
            InstallViewer() ;
            
            // 选择工具
            MyToolQuality.Select = true ;
            
            // 设置控件
            MyMainControl.MainControl = MyViewerControl ;
        }
        
        // 安装查看器
        private void InstallViewer()
        {
            MyViewerControl = new TDPictureViewerControl(new TDMainScroll(MyMainControl)) ;
            
            MyViewerControl.UseQuality = true ;
        }
        
        // 安装参数(如果使用质量,如果选择质量,图片)
        private void Install(bool UseQuality, bool SelectQuality, TDDrawImage Image)
        {
            // 初始质量
            if (UseQuality)
            {
                // Viewer and tool are updated only when UseQuality is true; otherwise a reused
                // dialog keeps the quality state from its previous use.
                MyViewerControl.UseQuality = SelectQuality ;
                MyToolQuality.Select = SelectQuality ;
            }
            
            // 初始图片
            MyViewerControl.Image = Image ;
            // The image is read back from the viewer because the setter turns an image without
            // memory into null; the tools are then disabled, which also keeps the rotation tools
            // from running without an image.
            ToolEnabled(MyViewerControl.Image == null ? false : true) ;
            
            // 绘制控件
            MyMainControl.DrawControl() ;
        }
        
        // 安装参数(命令行)
        private void Install(TDCommandLine Command)
        {
            // 初始质量(一定使用质量)
            {
                // Command-line runs always use quality, and the tool stays selected from
                // InstallMain.
                MyViewerControl.UseQuality = true ;
            }
            
            // 初始图片
            if (Command.FilePath == null)
            {
                // Without a path the viewer stays empty and the tools below are disabled.
                MyViewerControl.Image = null ;
            }
            else
            {
                MyViewerControl.Image = TDDrawImage.FromFile(false, Command.FilePath) ;
            }
            ToolEnabled(MyViewerControl.Image == null ? false : true) ;
            
            // 绘制控件
            MyMainControl.DrawControl() ;
            
            // 显示窗口
            if (TDGlobalSetting.ShowWindow)
            {
                // With ShowWindow set, the info dialog is shown once the frame opens, and the
                // window is made modal.
                MyMainControl.OpenEvent += MainControl_OpenEvent ;
                
                MyWindow.Device.UseModal = true ;
            }
        }
        
        // 设置设置
        private void SetSetting()
        {
            // Called from the close handler, so the next InstallMain starts from the size the
            // window had when it closed.
            MySetting.SetInt32("WindowWidth", MyWindow.Device.Width) ;
            MySetting.SetInt32("WindowHeight", MyWindow.Device.Height) ;
        }
        
        // 工具有效
        private void ToolEnabled(bool Enabled)
        {
            MyToolQuality.Enabled = Enabled ;
            MyToolZoomNeg.Enabled = Enabled ;
            MyToolZoomPos.Enabled = Enabled ;
            MyToolRotationLeft.Enabled = Enabled ;
            MyToolRotationRight.Enabled = Enabled ;
        }
        
        // 质量工具
        private void ToolQuality()
        {
            MyViewerControl.UseQuality = MyToolQuality.Select ;
            MyViewerControl.UpdatePaint(false) ;
        }
        
        // 放大工具
        private void ToolZoomPos()
        {
            // The ZoomSize setter clamps the value and keeps the view centre, so doubling at the
            // maximum or halving at 1 changes nothing.
            MyViewerControl.ZoomSize *= 2 ;
            MyViewerControl.UpdatePaint(false) ;
        }
        
        // 缩小工具
        private void ToolZoomNeg()
        {
            MyViewerControl.ZoomSize /= 2 ;
            MyViewerControl.UpdatePaint(false) ;
        }
        
        // 左转工具
        private void ToolRotationLeft()
        {
            // After the rotation the cursor is set to Hand; it is not restored to its earlier
            // value.
            MyWindow.Device.Cursor = Cursors.WaitCursor ;
            TDDrawImage Image = MyViewerControl.Image.Rotation(TDDraw.TDDrawRotation.Counterclockwise) ;
            MyWindow.Device.Cursor = Cursors.Hand ;
            
            // A failed rotation, null or without memory, leaves the current image on screen.
            if (Image == null)
            {
                return ;
            }
            if (!Image.HasMemory)
            {
                return ;
            }
            
            // Assigning the rotated image resets zoom to 1 and scroll to the origin, as with any
            // new image.
            MyViewerControl.Image = Image ;
            MyViewerControl.UpdatePaint(false) ;
            
            // Forces a collection once the viewer no longer holds the previous image.
            GC.Collect() ;
        }
        
        // 右转工具
        private void ToolRotationRight()
        {
            // Same steps as ToolRotationLeft, turning clockwise instead.
            MyWindow.Device.Cursor = Cursors.WaitCursor ;
            TDDrawImage Image = MyViewerControl.Image.Rotation(TDDraw.TDDrawRotation.Clockwise) ;
            MyWindow.Device.Cursor = Cursors.Hand ;
            
            if (Image == null)
            {
                return ;
            }
            if (!Image.HasMemory)
            {
                return ;
            }
            
            MyViewerControl.Image = Image ;
            MyViewerControl.UpdatePaint(false) ;
            
            GC.Collect() ;
        }
        
        // 主控件开始时
        private void MainControl_OpenEvent()
        {
            TDMainInfoWindow.ShowDialog(MyMainControl.InfoArgs) ;
            
            // When UseRestart is set after the info dialog, the window closes at once.
            if (TDGlobalSetting.UseRestart)
            {
                MyWindow.Device.CloseWindow() ;
            }
        }
        
        // 主控件关闭时
        private void MainControl_CloseEvent()
        {
            // The render thread is stopped first, and the window size is saved afterwards.
            MyViewerControl.Close() ;
            
            SetSetting() ;
        }
        
        // 主控件点击时
        private void MainControl_ClickEvent(bool Down, TDWindowFieldType FieldType)
        {
            if (Down)
            {
                return ;
            }
        }
        
        // 主控件滚动条时
        private void MainControl_ScrollMainEvent(bool Down, bool UseScrollX, int Value)
        {
            if (Down)
            {
                // Pressing a scrollbar drops the cached render so that scrolling draws the fast
                // image; releasing it requests a new render for the final position.
                MyViewerControl.ClearBackImage() ;
                return ;
            }
            
            MyViewerControl.UpdateImage() ;
        }
        
        // 主控件工具时
        private void MainControl_ToolClickEvent(bool Down, TDMainToolItem Item, int ID)
        {
            if (Down)
            {
                // Tool actions run only on release.
                return ;
            }
            
            switch (ID)
            {
                case Symbol_Quality:ToolQuality() ; break ;
                case Symbol_ZoomPos:ToolZoomPos() ; break ;
                case Symbol_ZoomNeg:ToolZoomNeg() ; break ;
                case Symbol_RotationLeft:ToolRotationLeft() ; break ;
                case Symbol_RotationRight:ToolRotationRight() ; break ;
            }
        }
        
        // 显示图片查看对话框(如果使用质量,如果选择质量,图片)
        public static bool ShowDialog(bool UseQuality, bool SelectQuality, TDDrawImage Image)
        {
            // 使用以前的对话框
            if (MyViewerWindow != null)
            {
                // The reused dialog gets a Manual start position, so it opens at its stored
                // location instead of being placed again.
                MyViewerWindow.MyWindow.StartPosition = FormStartPosition.Manual ;
                MyViewerWindow.Install(UseQuality, SelectQuality, Image) ;
            }
            
            // 初始化图片查看窗口
            else
            {
                MyViewerWindow = new TDPictureViewerWindow(true) ;
                MyViewerWindow.MyWindow.KeepAlive = true ;
                MyViewerWindow.Install(UseQuality, SelectQuality, Image) ;
            }
            
            // 打开对话框
            if (MyViewerWindow.MyWindow.ShowDialog() == DialogResult.OK)
            {
                return true ;
            }
            
            return false ;
        }
        
        // 命令行运行方法
        public static void Run()
        {
            TDGlobalSetting.LoadValues() ;
            
            // 创建命令行
            TDCommandLine Command = new TDCommandLine() ;
            
            // 保存多语言
            if (Command.GetValueString("MultiLanguage", null) == "Save")
            {
                // MultiLanguage=Save only writes the language XML for TDDrawControlLanguage, then
                // exits without opening a window.
                TDMultiLanguage.SaveBeginXml("de,en", "en") ;
                {
                    TDMultiLanguage.SaveModule(typeof(TDDrawControlLanguage)) ;
                }
                TDMultiLanguage.SaveEndXml() ;
                return ;
            }
            
            // 初始化语言
            if (TDMultiLanguage.LoadBeginXml())
            {
                // If the language XML loads, the texts come from it; otherwise only the language
                // name is set. In both cases the MultiLanguage value chooses the language, with
                // the display language as the default.
                string Language = Command.GetValueString("MultiLanguage", TDGlobalSetting.DisplayISOLanguage) ;
                TDMultiLanguage.LoadModule(typeof(TDDrawControlLanguage), Language) ;
                TDMultiLanguage.LoadEndXml() ;
            }
            else
            {
                string Language = Command.GetValueString("MultiLanguage", TDGlobalSetting.DisplayISOLanguage) ;
                TDDrawControlLanguage.TwoLetterISOLanguageName = Language ;
            }
            
            // 运行帮助
            if (Command.ContainsValue("Help"))
            {
                // Help shows the help window and exits instead of opening the viewer.
                TDHelpMessageWindow HelpForm = new TDHelpMessageWindow() ;
                HelpForm.UseFilePath = true ;
                HelpForm.FileExtension = ".jpeg .png .bmp .tdp ..." ;
                HelpForm.FileName = "Image.jpeg" ;
                HelpForm.Install() ;
                HelpForm.Show() ;
                return ;
            }
            
            // 创建图片窗口
            TDPictureViewerWindow Window = new TDPictureViewerWindow(false) ;
            Window.Install(Command) ;
            
            // 运行窗口
            Application.Run(Window.MyWindow) ;
            
            TDGlobalSetting.SaveValues() ;
        }
    }
}
