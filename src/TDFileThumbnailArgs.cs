/*
 * Holds the settings for a file thumbnail window and fills them in from a single action code. The
 * constructor passes the action to SetAction, which stores Action and then, through the public
 * setters, sets the display type, the folder and file flag sets and the window texts taken from
 * the TDFileThumbnailLanguage tables; the path is stored afterwards. Properties that the chosen
 * case does not set, together with FileGroupArgs and FileExtension, keep their defaults until a
 * caller assigns them. Every property stays writable after construction, so a caller can override
 * any part of a preset.
 */
using System ;

namespace TDDrawUser
{
    // 文件缩略图参数
    public class TDFileThumbnailArgs
    {
        /// <summary>
        /// Defaults to false; among the presets only OpenSingleUrl turns it on.
        /// </summary>
        private bool MyPathEnter ; // 输入路径
        
        private TDFileThumbnailType MyType ; // 显示类型
        /// <summary>
        /// Always equals the action passed to the constructor unless a caller changes it later;
        /// changing it afterwards does not re-run the preset.
        /// </summary>
        private TDFileThumbnailAction MyAction ; // 控制动作
        
        private TDFolderThumbnailFlags MyFolderFlags ; // 文件夹标志
        private TDFileThumbnailControlFlags MyFileFlags ; // 文件标志
        
        /// <summary>
        /// Not touched by the constructor, so it stays null until a caller assigns it.
        /// </summary>
        private TDFileGroupArgs MyFileGroupArgs ; // 文件过滤器
        
        private string MyPath ; // 文件路径
        
        /// <summary>
        /// Titel, Info and ButtonText come from ThumbnailWindowText in SetAction; the Nothing
        /// preset sets only Titel, so Info and ButtonText stay null there.
        /// </summary>
        private string MyTitel ; // 标题栏
        private string MyInfo ; // 描述语
        private string MyButtonText ; // 按钮文字
        
        /// <summary>
        /// Left null by the constructor; no preset gives it a value.
        /// </summary>
        private string MyFileExtension ; // 文件后缀
        /// <summary>
        /// Only the CreateFile preset gives this a starting value, the default new-file name from
        /// ThumbnailControlText; every other action leaves it null.
        /// </summary>
        private string MyFileName ; // 文件名称
        
        // 输入路径
        public bool PathEnter
        {
            set
            {
                MyPathEnter = value ;
            }
            get
            {
                return MyPathEnter ;
            }
        }
        
        // 显示类型
        public TDFileThumbnailType Type
        {
            set
            {
                MyType = value ;
            }
            get
            {
                return MyType ;
            }
        }
        
        // 控制动作
        public TDFileThumbnailAction Action
        {
            set
            {
                MyAction = value ;
            }
            get
            {
                return MyAction ;
            }
        }
        
        // 文件夹标志
        public TDFolderThumbnailFlags FolderFlags
        {
            set
            {
                MyFolderFlags = value ;
            }
            get
            {
                return MyFolderFlags ;
            }
        }
        
        // 文件标志
        public TDFileThumbnailControlFlags FileFlags
        {
            set
            {
                MyFileFlags = value ;
            }
            get
            {
                return MyFileFlags ;
            }
        }
        
        // 文件过滤器
        public TDFileGroupArgs FileGroupArgs
        {
            set
            {
                MyFileGroupArgs = value ;
            }
            get
            {
                return MyFileGroupArgs ;
            }
        }
        
        // 文件路径
        public string Path
        {
            set
            {
                MyPath = value ;
            }
            get
            {
                return MyPath ;
            }
        }
        
        // 标题栏
        public string Titel
        {
            set
            {
                MyTitel = value ;
            }
            get
            {
                return MyTitel ;
            }
        }
        
        // 描述语
        public string Info
        {
            set
            {
                MyInfo = value ;
            }
            get
            {
                return MyInfo ;
            }
        }
        
        // 按钮文字
        public string ButtonText
        {
            set
            {
                MyButtonText = value ;
            }
            get
            {
                return MyButtonText ;
            }
        }
        
        // 文件后缀
        public string FileExtension
        {
            set
            {
                MyFileExtension = value ;
            }
            get
            {
                return MyFileExtension ;
            }
        }
        
        // 文件名称
        public string FileName
        {
            set
            {
                MyFileName = value ;
            }
            get
            {
                return MyFileName ;
            }
        }
        
        // 创建文件缩略图参数(动作,路径)
        public TDFileThumbnailArgs(TDFileThumbnailAction Action, string Path)
        {
            // 设置动作
            SetAction(Action) ;
            
            // Path is stored exactly as passed, null included, with no check; no preset reads or
            // changes it, so running SetAction first does not affect it.
            this.Path = Path ;
        }
        
        // 设置动作(动作)
        private void SetAction(TDFileThumbnailAction Action)
        {
            // Action is stored before the switch and without condition, so a value that no case
            // matches still appears in Action while Type, the flags and the texts keep their
            // defaults.
            this.Action = Action ;
            
            switch (Action)
            {
                // The browse-only preset: Standard display, both flag sets combine
                // MenuPanelDeactive with All, and only a title is set, with no info text, button
                // text or selection flag.
                case TDFileThumbnailAction.Nothing:
                {
                    Type = TDFileThumbnailType.Standard ;
                    
                    FolderFlags =
                        TDFolderThumbnailFlags.MenuPanelDeactive |
                        TDFolderThumbnailFlags.All ;
                    FileFlags =
                        TDFileThumbnailControlFlags.MenuPanelDeactive |
                        TDFileThumbnailControlFlags.All ;
                    
                    Titel = TDFileThumbnailLanguage.ThumbnailWindowText[TDFileThumbnailLanguage.ThumbnailWindowTitelStandard] ;
                    
                    break ;
                }
                
                // One file can be chosen: folders get no flags and files get only Selectable.
                case TDFileThumbnailAction.OpenSingleFile:
                {
                    Type = TDFileThumbnailType.ChooseSingle ;
                    
                    FolderFlags = TDFolderThumbnailFlags.Nothing ;
                    FileFlags = TDFileThumbnailControlFlags.Selectable ;
                    
                    Titel = TDFileThumbnailLanguage.ThumbnailWindowText[TDFileThumbnailLanguage.ThumbnailWindowTitelOpenSingleFile] ;
                    Info = TDFileThumbnailLanguage.ThumbnailWindowText[TDFileThumbnailLanguage.ThumbnailWindowInfoOpenSingleFile] ;
                    // Every choose preset below uses this same OK button text.
                    ButtonText = TDFileThumbnailLanguage.ThumbnailWindowText[TDFileThumbnailLanguage.ThumbnailWindowButtonOK] ;
                    
                    break ;
                }
                
                // Identical to OpenSingleFile except that PathEnter is switched on and the info
                // text differs; the title is shared with OpenSingleFile.
                case TDFileThumbnailAction.OpenSingleUrl:
                {
                    PathEnter = true ;
                    
                    Type = TDFileThumbnailType.ChooseSingle ;
                    
                    FolderFlags = TDFolderThumbnailFlags.Nothing ;
                    FileFlags = TDFileThumbnailControlFlags.Selectable ;
                    
                    Titel = TDFileThumbnailLanguage.ThumbnailWindowText[TDFileThumbnailLanguage.ThumbnailWindowTitelOpenSingleFile] ;
                    Info = TDFileThumbnailLanguage.ThumbnailWindowText[TDFileThumbnailLanguage.ThumbnailWindowInfoOpenSingleUrl] ;
                    ButtonText = TDFileThumbnailLanguage.ThumbnailWindowText[TDFileThumbnailLanguage.ThumbnailWindowButtonOK] ;
                    
                    break ;
                }
                
                // Neither files nor folders get any flag here; only the title and info text set
                // this preset apart from the others.
                case TDFileThumbnailAction.OpenSingleFolder:
                {
                    Type = TDFileThumbnailType.ChooseSingle ;
                    
                    FolderFlags = TDFolderThumbnailFlags.Nothing ;
                    FileFlags = TDFileThumbnailControlFlags.Nothing ;
                    
                    Titel = TDFileThumbnailLanguage.ThumbnailWindowText[TDFileThumbnailLanguage.ThumbnailWindowTitelOpenSingleFolder] ;
                    Info = TDFileThumbnailLanguage.ThumbnailWindowText[TDFileThumbnailLanguage.ThumbnailWindowInfoOpenSingleFolder] ;
                    ButtonText = TDFileThumbnailLanguage.ThumbnailWindowText[TDFileThumbnailLanguage.ThumbnailWindowButtonOK] ;
                    
                    break ;
                }
                
                // Files combine Selectable, DeleteEmpty and NewFile, and FileName is pre-filled
                // below, so a new file starts with the default name from the control text table.
                case TDFileThumbnailAction.CreateFile:
                {
                    Type = TDFileThumbnailType.ChooseSingle ;
                    
                    FolderFlags = TDFolderThumbnailFlags.Nothing ;
                    FileFlags = TDFileThumbnailControlFlags.Selectable | TDFileThumbnailControlFlags.DeleteEmpty | TDFileThumbnailControlFlags.NewFile ;
                    
                    Titel = TDFileThumbnailLanguage.ThumbnailWindowText[TDFileThumbnailLanguage.ThumbnailWindowTitelCreateFile] ;
                    Info = TDFileThumbnailLanguage.ThumbnailWindowText[TDFileThumbnailLanguage.ThumbnailWindowInfoCreateFile] ;
                    ButtonText = TDFileThumbnailLanguage.ThumbnailWindowText[TDFileThumbnailLanguage.ThumbnailWindowButtonOK] ;
                    
                    FileName = TDFileThumbnailLanguage.ThumbnailControlText[TDFileThumbnailLanguage.ThumbnailControlNewFileName] ;
                    
                    break ;
                }
                
                // The folder counterpart of CreateFile: folders get DeleteEmpty and NewFolder,
                // files get nothing, and no default name is set.
                case TDFileThumbnailAction.CreateFolder:
                {
                    Type = TDFileThumbnailType.ChooseSingle ;
                    
                    FolderFlags = TDFolderThumbnailFlags.DeleteEmpty | TDFolderThumbnailFlags.NewFolder ;
                    FileFlags = TDFileThumbnailControlFlags.Nothing ;
                    
                    Titel = TDFileThumbnailLanguage.ThumbnailWindowText[TDFileThumbnailLanguage.ThumbnailWindowTitelCreateFolder] ;
                    Info = TDFileThumbnailLanguage.ThumbnailWindowText[TDFileThumbnailLanguage.ThumbnailWindowInfoCreateFolder] ;
                    ButtonText = TDFileThumbnailLanguage.ThumbnailWindowText[TDFileThumbnailLanguage.ThumbnailWindowButtonOK] ;
                    
                    break ;
                }
                
                // The multi-select presets all use ChooseMulti; OpenMultiFile and OpenMultiBoth
                // set the same flags, MultiSelectable on both sides, and differ only in their
                // title and info text.
                case TDFileThumbnailAction.OpenMultiFile:
                {
                    Type = TDFileThumbnailType.ChooseMulti ;
                    
                    FolderFlags = TDFolderThumbnailFlags.MultiSelectable ;
                    FileFlags = TDFileThumbnailControlFlags.MultiSelectable ;
                    
                    Titel = TDFileThumbnailLanguage.ThumbnailWindowText[TDFileThumbnailLanguage.ThumbnailWindowTitelOpenMultiFile] ;
                    Info = TDFileThumbnailLanguage.ThumbnailWindowText[TDFileThumbnailLanguage.ThumbnailWindowInfoOpenMultiFile] ;
                    ButtonText = TDFileThumbnailLanguage.ThumbnailWindowText[TDFileThumbnailLanguage.ThumbnailWindowButtonOK] ;
                    
                    break ;
                }
                
                // Folders stay multi-selectable while the file flags are cleared.
                case TDFileThumbnailAction.OpenMultiFolder:
                {
                    Type = TDFileThumbnailType.ChooseMulti ;
                    
                    FolderFlags = TDFolderThumbnailFlags.MultiSelectable ;
                    FileFlags = TDFileThumbnailControlFlags.Nothing ;
                    
                    Titel = TDFileThumbnailLanguage.ThumbnailWindowText[TDFileThumbnailLanguage.ThumbnailWindowTitelOpenMultiFolder] ;
                    Info = TDFileThumbnailLanguage.ThumbnailWindowText[TDFileThumbnailLanguage.ThumbnailWindowInfoOpenMultiFolder] ;
                    ButtonText = TDFileThumbnailLanguage.ThumbnailWindowText[TDFileThumbnailLanguage.ThumbnailWindowButtonOK] ;
                    
                    break ;
                }
                
                case TDFileThumbnailAction.OpenMultiBoth:
                {
                    Type = TDFileThumbnailType.ChooseMulti ;
                    
                    FolderFlags = TDFolderThumbnailFlags.MultiSelectable ;
                    FileFlags = TDFileThumbnailControlFlags.MultiSelectable ;
                    
                    Titel = TDFileThumbnailLanguage.ThumbnailWindowText[TDFileThumbnailLanguage.ThumbnailWindowTitelOpenMultiBoth] ;
                    Info = TDFileThumbnailLanguage.ThumbnailWindowText[TDFileThumbnailLanguage.ThumbnailWindowInfoOpenMultiBoth] ;
                    ButtonText = TDFileThumbnailLanguage.ThumbnailWindowText[TDFileThumbnailLanguage.ThumbnailWindowButtonOK] ;
                    
                    break ;
                }
            }
        }
    }
}
