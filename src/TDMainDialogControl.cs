using System;

using TDDraw;

namespace TDDrawUser
{
    /// <summary>
    /// Frame of a dialog window: the TDMainControl frame with the buttons and sizing chosen once
    /// when it is built.
    /// </summary>
    public class TDMainDialogControl : TDMainControl
    {
        /// <summary>
        /// Chooses the window buttons shown in the title bar and whether the border sizes the
        /// window.
        /// </summary>
        public TDMainDialogControl(bool UseButtonClose, bool UseButtonMinimize, bool UseButtonMaximize, bool UseButtonApply, bool UseButtonHelp, bool Sizeable)
        {
            MyShowButtonClose = UseButtonClose;
            MyShowButtonMinimize = UseButtonMinimize;
            MyShowButtonMaximize = UseButtonMaximize;
            MyShowButtonApply = UseButtonApply;
            MyShowButtonHelp = UseButtonHelp;
            this.Sizeable = Sizeable;
        }
    }
}
