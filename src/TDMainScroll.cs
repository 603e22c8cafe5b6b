/*
 * Two ITDFrameScroll adapters over one TDMainFrameControl, one mapped to the main area's scroll
 * values and one to the splitter's. Their AutoRun logic is the same except for the second flag
 * passed to InstallAutoScroll. TDMainToolItem holds the state of one tool-bar button.
 */
using System.Drawing;

namespace TDDrawUser
{
    public class TDMainScroll : ITDFrameScroll
    {
        TDMainFrameControl MyMain;
        public int PosX
        {
            get { return MyMain.ScrollMainPosX; }
            set { MyMain.ScrollMainPosX = value; }
        }
        public int PosY
        {
            get { return MyMain.ScrollMainPosY; }
            set { MyMain.ScrollMainPosY = value; }
        }
        public int MaxX
        {
            get { return MyMain.ScrollMainMaxX; }
            set { MyMain.ScrollMainMaxX = value; }
        }
        public int MaxY
        {
            get { return MyMain.ScrollMainMaxY; }
            set { MyMain.ScrollMainMaxY = value; }
        }
        public TDMainScroll(TDMainFrameControl Main)
        {
            MyMain = Main;
        }
        /// <summary>
        /// Stops any running auto-scroll timer and always returns true.
        /// </summary>
        public bool AutoStop()
        {
            MyMain.InstallAutoScroll(false, false, 0);
            return true;
        }
        /// <summary>
        /// Scrolls in proportion to how far the mouse is outside the rectangle on each axis.
        /// Example: PosX 10, Width 100 and Step 2 give -10 for mouse X 5 and 20 for mouse X 120.
        /// Positions inside the rectangle or on its edge give 0.
        /// </summary>
        public bool AutoRun(int PosX, int PosY, int Width, int Height, Point MouseLocation, int Step, int Interval)
        {
            int ScrollX = 0;
            int ScrollY = 0;
            if (MouseLocation.X < PosX)
            {
                ScrollX -= Step * (PosX - MouseLocation.X);
            }
            if (MouseLocation.X > PosX + Width)
            {
                ScrollX = Step * (MouseLocation.X - PosX - Width);
            }
            if (MouseLocation.Y < PosY)
            {
                ScrollY -= Step * (PosY - MouseLocation.Y);
            }
            if (MouseLocation.Y > PosY + Height)
            {
                ScrollY = Step * (MouseLocation.Y - PosY - Height);
            }
            // When both axes are 0 the timer is stopped and false is returned, so callers can tell
            // that no scrolling is active.
            if (ScrollX == 0 && ScrollY == 0)
            {
                MyMain.InstallAutoScroll(false, false, 0);
                return false;
            }
            else
            {
                // The timer is started with the caller's interval, and the signed deltas are
                // handed over for each tick. False here selects the main area.
                MyMain.InstallAutoScroll(true, false, Interval);
                MyMain.UpdateAutoScroll(ScrollX, ScrollY);
                return true;
            }
        }
    }
    public class TDSpliterScroll : ITDFrameScroll
    {
        TDMainFrameControl MyMain;
        public int PosX
        {
            get { return MyMain.ScrollSpliterPosX; }
            set { MyMain.ScrollSpliterPosX = value; }
        }
        public int PosY
        {
            get { return MyMain.ScrollSpliterPosY; }
            set { MyMain.ScrollSpliterPosY = value; }
        }
        public int MaxX
        {
            get { return MyMain.ScrollSpliterMaxX; }
            set { MyMain.ScrollSpliterMaxX = value; }
        }
        public int MaxY
        {
            get { return MyMain.ScrollSpliterMaxY; }
            set { MyMain.ScrollSpliterMaxY = value; }
        }
        public TDSpliterScroll(TDMainFrameControl Main)
        {
            MyMain = Main;
        }
        public bool AutoStop()
        {
            MyMain.InstallAutoScroll(false, false, 0);
            return true;
        }
        /// <summary>
        /// Same calculation as TDMainScroll.AutoRun, but it reads and writes the splitter's scroll
        /// values.
        /// </summary>
        public bool AutoRun(int PosX, int PosY, int Width, int Height, Point MouseLocation, int Step, int Interval)
        {
            int ScrollX = 0;
            int ScrollY = 0;
            if (MouseLocation.X < PosX)
            {
                ScrollX -= Step * (PosX - MouseLocation.X);
            }
            if (MouseLocation.X > PosX + Width)
            {
                ScrollX = Step * (MouseLocation.X - PosX - Width);
            }
            if (MouseLocation.Y < PosY)
            {
                ScrollY -= Step * (PosY - MouseLocation.Y);
            }
            if (MouseLocation.Y > PosY + Height)
            {
                ScrollY = Step * (MouseLocation.Y - PosY - Height);
            }
            if (ScrollX == 0 && ScrollY == 0)
            {
                MyMain.InstallAutoScroll(false, false, 0);
                return false;
            }
            else
            {
                // The second flag is true here, which is the only difference from TDMainScroll and
                // marks this scroll as the splitter's.
                MyMain.InstallAutoScroll(true, true, Interval);
                MyMain.UpdateAutoScroll(ScrollX, ScrollY);
                return true;
            }
        }
    }
    public class TDMainToolItem
    {
        public bool UseClick;
        public bool UseSelect;
        public bool Visible;
        public bool Enabled;
        public bool Select;
        public int Width;
        public int ID;
        public int Symbol;
        public int GroupID;
        public string Text;
        public int TextWidth;
        public uint TextColor;
        public string TipText;
        /// <summary>
        /// The stored Width is the given width plus TextWidth, so callers pass only the non-text
        /// part. Visible and Enabled start true and Select starts false.
        /// </summary>
        public TDMainToolItem(bool UseClick, bool UseSelect, int Width, int ID, int Symbol, int GroupID, string Text, int TextWidth, uint TextColor, string TipText)
        {
            Visible = true;
            Enabled = true;
            this.UseClick = UseClick;
            this.UseSelect = UseSelect;
            this.Width = Width + TextWidth;
            this.ID = ID;
            this.Symbol = Symbol;
            this.GroupID = GroupID;
            this.Text = Text;
            this.TextWidth = TextWidth;
            this.TextColor = TextColor;
            this.TipText = TipText;
        }
    }
}
