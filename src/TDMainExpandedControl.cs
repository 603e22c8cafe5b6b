using System;
using System.Drawing;
using System.Windows.Forms;

using TDDraw;

namespace TDDrawUser
{
    /// <summary>
    /// Frame of a progress window that can be expanded: besides close and minimise it has a run
    /// and pause button and a button that switches the window between ReductionHeight and
    /// ExpandedHeight. The close button only raises ClickEvent; the owner decides what it does.
    /// </summary>
    public class TDMainExpandedControl : TDMainControl
    {
        protected bool MyRun;
        protected bool MyRunEnabled;
        protected int MyExpandedHeight;
        protected int MyReductionHeight;

        /// <summary>
        /// Run state of the run button; a click toggles it before ClickEvent reports ButtonRun.
        /// </summary>
        public bool Run
        {
            get { return MyRun; }
            set { MyRun = value; }
        }

        /// <summary>
        /// While false the run button is shown grey and does not react.
        /// </summary>
        public bool RunEnabled
        {
            get { return MyRunEnabled; }
            set { MyRunEnabled = value; }
        }

        /// <summary>
        /// True while the window is higher than ReductionHeight.
        /// </summary>
        public bool Expanded
        {
            get { return MyHeight > MyReductionHeight; }
        }

        /// <summary>
        /// Window height set by the expand button.
        /// </summary>
        public int ExpandedHeight
        {
            get { return MyExpandedHeight; }
            set { MyExpandedHeight = value; }
        }

        /// <summary>
        /// Window height set by the reduce button.
        /// </summary>
        public int ReductionHeight
        {
            get { return MyReductionHeight; }
            set { MyReductionHeight = value; }
        }

        /// <summary>
        /// Whether the top and bottom border size the window; the sides always do.
        /// </summary>
        public bool UseVerticalSizing
        {
            get { return MySizeableY; }
            set { MySizeableY = value; }
        }

        public TDMainExpandedControl()
        {
            MyShowButtonMaximize = false;
            MySizeableY = false;
            MyRun = true;
            MyRunEnabled = true;
        }

        protected override void UpdateButtonList()
        {
            base.UpdateButtonList();
            MyButtonList.Add(TDWindowFieldType.ButtonExpand);
            MyButtonList.Add(TDWindowFieldType.ButtonRun);
        }

        protected override bool IsButtonEnabled(TDWindowFieldType Field)
        {
            if (Field == TDWindowFieldType.ButtonRun)
            {
                return MyRunEnabled;
            }
            return true;
        }

        /// <summary>
        /// Run toggles before the event, so the handler reads the new state. Expand switches the
        /// window height, keeping its top edge. Close is left to the handler.
        /// </summary>
        protected override void OnButtonClick(TDWindowFieldType Field)
        {
            switch (Field)
            {
                case TDWindowFieldType.ButtonClose:
                    RaiseClickEvent(false, Field);
                    break;
                case TDWindowFieldType.ButtonRun:
                    MyRun = !MyRun;
                    PaintFrame();
                    RaiseClickEvent(false, Field);
                    break;
                case TDWindowFieldType.ButtonExpand:
                    {
                        TDWindowUser Window = this.Window;
                        if (Window != null)
                        {
                            Window.Height = Expanded ? MyReductionHeight : MyExpandedHeight;
                        }
                        RaiseClickEvent(false, Field);
                    }
                    break;
                default:
                    base.OnButtonClick(Field);
                    break;
            }
        }

        protected override string GetButtonTipText(TDWindowFieldType Field)
        {
            switch (Field)
            {
                case TDWindowFieldType.ButtonRun:
                    return MyRun ? MyLanguage[TDDrawControlLanguage.MainControlButtonPause] : MyLanguage[TDDrawControlLanguage.MainControlButtonRun];
                case TDWindowFieldType.ButtonExpand:
                    return Expanded ? MyLanguage[TDDrawControlLanguage.MainControlButtonReduction] : MyLanguage[TDDrawControlLanguage.MainControlButtonExpanded];
            }
            return base.GetButtonTipText(Field);
        }

        /// <summary>
        /// Run shows pause bars while running and a play triangle while paused; expand shows a
        /// triangle pointing the way the window will change.
        /// </summary>
        protected override void PaintSymbol(TDWindowFieldType Field, int PosX, int PosY, int Size, uint Color)
        {
            switch (Field)
            {
                case TDWindowFieldType.ButtonRun:
                    if (MyRun)
                    {
                        int Bar = Size / 3;
                        FillRectangle(PosX, PosY, Bar, Size, Color);
                        FillRectangle(PosX + Size - Bar, PosY, Bar, Size, Color);
                    }
                    else
                    {
                        int Width = Size * 3 / 4;
                        for (int i = 0; i < Width; i++)
                        {
                            int Height = Size - i * Size / Width;
                            DrawLineY(PosX + (Size - Width) / 2 + i, PosY + (Size - Height) / 2, Height, Color);
                        }
                    }
                    break;
                case TDWindowFieldType.ButtonExpand:
                    for (int i = 0; i < Size / 2; i++)
                    {
                        int Row = Expanded ? Size / 4 + Size / 2 - 1 - i : Size / 4 + i;
                        DrawLineX(PosX + i, PosY + Row, Size - i * 2, Color);
                    }
                    break;
                default:
                    base.PaintSymbol(Field, PosX, PosY, Size, Color);
                    break;
            }
        }
    }
}
