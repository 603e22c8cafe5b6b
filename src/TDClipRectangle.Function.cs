/*
 * Runs a background dispatcher thread that passes argument objects back and forth with the thread
 * that started it. It also lays out TDDrawControl instances in a tree of weighted cells. A cell
 * either wraps one control (first constructor) or holds child cells stacked left to right or top
 * to bottom (second constructor). UpdateList folds the children's current limits into their
 * container, so it must run on inner containers before outer ones. Resize then works top-down: it
 * clamps each cell to its limits, shares spare space among children by weight and sends each
 * control its rectangle or clip. The thread helper needs Run before SendWork or SendResult do
 * anything, and Close stops both dispatchers.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using TDDraw;

namespace TDDrawUser
{
    /// <summary>
    /// Pairs two WPF dispatchers: the one current on the thread that calls Run, which receives
    /// ResultEvent, and one owned by a new worker thread, which receives WorkEvent. Each Send call
    /// replaces the stored args and sets Break on the previous ones if they are a different object,
    /// so superseded args carry Break = true.
    /// </summary>
    public class TDPanelTableThread
    {
        public delegate void MessageHandle(TDPanelTableThreadArgs Args);
        public delegate void ThreadHandle(TDPanelTableThread Thread);
        public event MessageHandle ResultEvent;
        public event MessageHandle WorkEvent;
        public event ThreadHandle StartEvent;
        public event ThreadHandle CloseEvent;
        /// <summary>
        /// Assigned on the worker thread inside ThreadWork and null until then, so SendWork called
        /// before the worker has started drops its args.
        /// </summary>
        private System.Windows.Threading.Dispatcher MyWorkDispatcher;
        private System.Windows.Threading.Dispatcher MyResultDispatcher;
        /// <summary>
        /// Signalled once MyWorkDispatcher is assigned; Close waits on it so it never reads the
        /// dispatcher before the worker has published it.
        /// </summary>
        private System.Threading.ManualResetEvent MyWorkReady;
        /// <summary>
        /// Most recent args posted by SendResult, kept so they can be flagged with Break when
        /// different args follow.
        /// </summary>
        public TDPanelTableThreadArgs ResultArgs;
        public TDPanelTableThreadArgs WorkArgs;
        /// <summary>
        /// Index and the five tags are stored for handlers to read; nothing in this class uses
        /// them.
        /// </summary>
        public int Index;
        public object TagA;
        public object TagB;
        public object TagC;
        public object TagD;
        public object TagE;
        /// <summary>
        /// Only stores the values; no thread or dispatcher exists until Run is called.
        /// </summary>
        public TDPanelTableThread(int Index, object TagA, object TagB, object TagC, object TagD, object TagE)
        {
            this.Index = Index;
            this.TagA = TagA;
            this.TagB = TagB;
            this.TagC = TagC;
            this.TagD = TagD;
            this.TagE = TagE;
        }
        /// <summary>
        /// Body of the worker thread. Dispatcher.Run blocks here, processing queued WorkEvent
        /// calls, until the shutdown queued by Close takes effect; CloseEvent is raised on the
        /// worker after that.
        /// </summary>
        void ThreadWork()
        {
            MyWorkDispatcher = System.Windows.Threading.Dispatcher.CurrentDispatcher;
            // Set must follow the assignment above, otherwise Close could wake and read a null
            // dispatcher.
            MyWorkReady.Set();
            // Runs on the worker before any queued work, because Dispatcher.Run has not started
            // yet.
            if (StartEvent != null) StartEvent(this);
            System.Windows.Threading.Dispatcher.Run();
            if (CloseEvent != null) CloseEvent(this);
        }
        /// <summary>
        /// Delivers Args asynchronously to ResultEvent on the thread that called Run, from any
        /// thread including the worker. Does nothing before Run or after Close.
        /// </summary>
        public void SendResult(TDPanelTableThreadArgs Args)
        {
            if (MyResultDispatcher == null) return;
            // Passing the same object twice does not break it; only a different earlier object is
            // flagged.
            if (ResultArgs != null && ResultArgs != Args) ResultArgs.Break = true;
            ResultArgs = Args;
            Args.Thread = this;
            // The handlers attached to ResultEvent at this moment are what gets queued; handlers
            // added later do not receive these args.
            MyResultDispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal, ResultEvent, Args);
        }
        public void SendWork(TDPanelTableThreadArgs Args)
        {
            // Returns silently until the worker has assigned its dispatcher, which can happen
            // shortly after Run returns.
            if (MyWorkDispatcher == null) return;
            if (WorkArgs != null && WorkArgs != Args) WorkArgs.Break = true;
            WorkArgs = Args;
            Args.Thread = this;
            MyWorkDispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal, WorkEvent, Args);
        }
        /// <summary>
        /// Binds the result side to the calling thread's dispatcher and starts the worker. A second
        /// call is ignored while MyResultDispatcher is set; after Close it may be called again.
        /// </summary>
        public void Run()
        {
            if (MyResultDispatcher != null) return;
            MyResultDispatcher = System.Windows.Threading.Dispatcher.CurrentDispatcher;
            // Created before the thread starts so Close can wait on it even if the worker has not
            // run yet.
            MyWorkReady = new System.Threading.ManualResetEvent(false);
            // A new Thread is a foreground thread by default, so it keeps the process alive until
            // Close shuts its dispatcher down.
            System.Threading.Thread t = new System.Threading.Thread(ThreadWork);
            t.Start();
        }
        /// <summary>
        /// Stops both dispatchers and clears them, so later Send calls are no-ops. If Run was
        /// called, it blocks until the worker has published its dispatcher.
        /// </summary>
        public void Close()
        {
            if (MyWorkReady != null) MyWorkReady.WaitOne();
            MyWorkReady = null;
            // The shutdown is queued to the worker itself: Mono's InvokeShutdown only sets a flag
            // that an idle dispatcher does not look at until an operation wakes it.
            if (MyWorkDispatcher != null) MyWorkDispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Send, new Action(MyWorkDispatcher.InvokeShutdown));
            // Shuts down the dispatcher of the thread that called Run, ending its Dispatcher.Run
            // loop if one is running there.
            if (MyResultDispatcher != null) MyResultDispatcher.InvokeShutdown();
            MyWorkDispatcher = null;
            MyResultDispatcher = null;
        }
    }
    /// <summary>
    /// One node of the layout tree. Min, Max, Width and Height include the node's margin, and for
    /// containers also its padding. A weight (HorizontalIndex or VerticalIndex) of 0 fixes that
    /// axis at its current size. A positive weight shares spare space among siblings in proportion
    /// to the other weights.
    /// </summary>
    public class TDPanelTableItem
    {
        /// <summary>
        /// For containers only: true stacks children left to right, false stacks them top to
        /// bottom.
        /// </summary>
        public bool UseHorizontal = false;
        /// <summary>
        /// Scratch flag written by the parent's resize pass. It marks children that take no share
        /// of the spare space, either fixed (weight 0) or pinned at their maximum.
        /// </summary>
        public bool UseMax = false;
        public Padding Padding;
        public Padding Margin;
        /// <summary>
        /// Set by UpdateList to the children's summed minimum along the stacking axis plus margin
        /// and padding; Resize subtracts it to get the spare space.
        /// </summary>
        public long ItemMinSize;
        public int HorizontalIndex;
        public int HorizontalCount;
        public long MinWidth;
        public long MaxWidth;
        public long Width;
        public int VerticalIndex;
        public int VerticalCount;
        public long MinHeight;
        public long MaxHeight;
        public long Height;
        public TDDrawControl Control;
        public List<TDPanelTableItem> ItemList;
        /// <summary>
        /// Limits requested in the container constructor, kept so UpdateList can apply them on top
        /// of what the children need.
        /// </summary>
        private long MyMinWidth, MyMaxWidth, MyMinHeight, MyMaxHeight;
        /// <summary>
        /// Builds a leaf cell that wraps one control, and margin totals below zero count as zero.
        /// With weight 0 an axis is fixed at margin + Size; otherwise it ranges from margin +
        /// MinSize to margin + MaxSize, with Size clamped inside. Example: margin 10, MinSize 20,
        /// MaxSize 0, Size 50 gives min 30, max 10 raised to 30, and width 60 clamped to 30.
        /// </summary>
        public TDPanelTableItem(Padding Margin, int HorizontalIndex, int VerticalIndex, Size MinSize, Size MaxSize, TDDrawControl Control, Size Size)
        {
            this.Margin = Margin;
            this.Control = Control;
            long h = Margin.Horizontal;
            long v = Margin.Vertical;
            if (h < 0) h = 0;
            if (v < 0) v = 0;
            // Negative weights are stored as 0, so every weight summed later is non-negative.
            if (HorizontalIndex <= 0)
            {
                long w = h + Size.Width;
                this.HorizontalIndex = 0;
                // Keeps a negative Size width from leaving less than the margin.
                if (w < h) w = h;
                MinWidth = w;
                MaxWidth = w;
                Width = w;
            }
            else
            {
                long min = h + MinSize.Width;
                long max = h + MaxSize.Width;
                long w = h + Size.Width;
                this.HorizontalIndex = HorizontalIndex;
                if (min < h) min = h;
                if (max < min) max = min;
                if (w < min) w = min;
                if (w > max) w = max;
                MinWidth = min;
                MaxWidth = max;
                Width = w;
            }
            if (VerticalIndex <= 0)
            {
                long h0 = v + Size.Height;
                this.VerticalIndex = 0;
                if (h0 < v) h0 = v;
                MinHeight = h0;
                MaxHeight = h0;
                Height = h0;
            }
            else
            {
                long h0 = v + MinSize.Height;
                long h1 = v + MaxSize.Height;
                long h2 = v + Size.Height;
                this.VerticalIndex = VerticalIndex;
                if (h0 < v) h0 = v;
                if (h1 < h0) h1 = h0;
                if (h2 < h0) h2 = h0;
                if (h2 > h1) h2 = h1;
                MinHeight = h0;
                MaxHeight = h1;
                Height = h2;
            }
        }
        /// <summary>
        /// Builds a container cell with an empty child list and an optional control of its own. The
        /// size fields start out as they would for a leaf, but UpdateList replaces them from the
        /// children; what lasts from the arguments are the limits recorded by SetLimits.
        /// </summary>
        public TDPanelTableItem(bool UseHorizontal, Padding Margin, Padding Padding, int HorizontalIndex, int VerticalIndex, Size MinSize, Size MaxSize, TDDrawControl Control, Size Size)
        {
            this.UseHorizontal = UseHorizontal;
            this.Margin = Margin;
            this.Padding = Padding;
            this.Control = Control;
            ItemList = new List<TDPanelTableItem>();
            SetLimits(Margin, HorizontalIndex, VerticalIndex, MinSize, MaxSize);
            long h = Margin.Horizontal;
            long v = Margin.Vertical;
            if (h < 0) h = 0;
            if (v < 0) v = 0;
            if (HorizontalIndex <= 0)
            {
                long w = h + Size.Width;
                this.HorizontalIndex = 0;
                if (w < h) w = h;
                MinWidth = w;
                MaxWidth = w;
                Width = w;
            }
            else
            {
                long min = h + MinSize.Width;
                long max = h + MaxSize.Width;
                long w = h + Size.Width;
                this.HorizontalIndex = HorizontalIndex;
                if (min < h) min = h;
                if (max < min) max = min;
                if (w < min) w = min;
                if (w > max) w = max;
                MinWidth = min;
                MaxWidth = max;
                Width = w;
            }
            if (VerticalIndex <= 0)
            {
                long h0 = v + Size.Height;
                this.VerticalIndex = 0;
                if (h0 < v) h0 = v;
                MinHeight = h0;
                MaxHeight = h0;
                Height = h0;
            }
            else
            {
                long h0 = v + MinSize.Height;
                long h1 = v + MaxSize.Height;
                long h2 = v + Size.Height;
                this.VerticalIndex = VerticalIndex;
                if (h0 < v) h0 = v;
                if (h1 < h0) h1 = h0;
                if (h2 < h0) h2 = h0;
                if (h2 > h1) h2 = h1;
                MinHeight = h0;
                MaxHeight = h1;
                Height = h2;
            }
        }
        /// <summary>
        /// Records the requested limits with the margin added and the same floor rules as the
        /// constructors, whatever the weights are. Only margin is added here, while UpdateList
        /// compares against margin plus padding.
        /// </summary>
        private void SetLimits(Padding Margin, int HorizontalIndex, int VerticalIndex, Size MinSize, Size MaxSize)
        {
            long h = Margin.Horizontal;
            long v = Margin.Vertical;
            if (h < 0) h = 0;
            if (v < 0) v = 0;
            MyMinWidth = h + MinSize.Width;
            if (MyMinWidth < h) MyMinWidth = h;
            MyMaxWidth = h + MaxSize.Width;
            if (MyMaxWidth < MyMinWidth) MyMaxWidth = MyMinWidth;
            MyMinHeight = v + MinSize.Height;
            if (MyMinHeight < v) MyMinHeight = v;
            MyMaxHeight = v + MaxSize.Height;
            if (MyMaxHeight < MyMinHeight) MyMaxHeight = MyMinHeight;
        }
        /// <summary>
        /// Lays children out left to right inside margin and padding, sharing the width beyond
        /// ItemMinSize by weight in two passes. The first loop finds children whose share would
        /// exceed their maximum and pins them there. It then removes their whole range from the
        /// spare width and their weight from the total, and restarts until a full pass fits. The
        /// second loop assigns widths in the same order, so integer rounding leaves the remainder
        /// to the last weighted child.
        /// </summary>
        void ResizeHorizontal(long X, long Y, long Width, long Height)
        {
            if (Width < MinWidth) Width = MinWidth;
            if (Width > MaxWidth) Width = MaxWidth;
            if (Height < MinHeight) Height = MinHeight;
            if (Height > MaxHeight) Height = MaxHeight;
            int Hor = HorizontalCount;
            X += Margin.Left + Padding.Left;
            Y += Margin.Top + Padding.Top;
            Width -= ItemMinSize;
            Height -= Margin.Vertical + Padding.Vertical;
            // Fixed children start as UseMax so neither pass gives them a share; their width stays
            // Item.Width.
            foreach (var Item in ItemList) Item.UseMax = Item.HorizontalIndex == 0 ? true : false;
            // Example: spare 100, two children of weight 1 and min 10, with max 30 and 1000. First
            // pass: 10+100*1/2 = 60 > 30, so the first child is pinned, spare becomes 80 and
            // weight 1. The next pass gives 10+80/1 = 90 and ends, so the widths are 30 and 90 (20
            // of minimums plus 100). If every weighted child is pinned, Hor reaches 0 and the loop
            // stops.
            for (int b = Hor; b > 0;)
            {
                long z = Width;
                foreach (var Item in ItemList)
                {
                    if (Item.UseMax) continue;
                    // z is the spare not yet handed out in this pass and b the weight still
                    // waiting, so a child whose weight equals b receives all of z.
                    long a = Item.MinWidth + z * Item.HorizontalIndex / b;
                    if (a > Item.MaxWidth)
                    {
                        Item.UseMax = true;
                        Width -= Item.MaxWidth - Item.MinWidth;
                        Hor -= Item.HorizontalIndex;
                        b = Hor;
                        break;
                    }
                    z -= a - Item.MinWidth;
                    b -= Item.HorizontalIndex;
                }
            }
            long w, h;
            foreach (var Item in ItemList)
            {
                if (Item.HorizontalIndex == 0) w = Item.Width;
                else if (Item.UseMax) w = Item.MaxWidth;
                else
                {
                    // Hor is now the summed weight of unpinned children still to come, so it is at
                    // least Item.HorizontalIndex and never zero here.
                    w = Item.MinWidth + Width * Item.HorizontalIndex / Hor;
                    if (w > Item.MaxWidth) w = Item.MaxWidth;
                    Width -= w - Item.MinWidth;
                    Hor -= Item.HorizontalIndex;
                }
                // Across the stacking axis each weighted child fills the inner height clamped to
                // its own limits, while fixed children keep their height.
                if (Item.VerticalIndex == 0) h = Item.Height;
                else
                {
                    h = Height;
                    if (h < Item.MinHeight) h = Item.MinHeight;
                    if (h > Item.MaxHeight) h = Item.MaxHeight;
                }
                // The child places its own control and, if it is a container, lays out its own
                // children the same way.
                Item.Resize(X, Y, w, h);
                X += w;
            }
        }
        /// <summary>
        /// Same layout as the overload above, but Clip is passed to every child and every control.
        /// </summary>
        void ResizeHorizontal(long X, long Y, long Width, long Height, TDClipRectangle Clip)
        {
            if (Width < MinWidth) Width = MinWidth;
            if (Width > MaxWidth) Width = MaxWidth;
            if (Height < MinHeight) Height = MinHeight;
            if (Height > MaxHeight) Height = MaxHeight;
            int Hor = HorizontalCount;
            X += Margin.Left + Padding.Left;
            Y += Margin.Top + Padding.Top;
            Width -= ItemMinSize;
            Height -= Margin.Vertical + Padding.Vertical;
            foreach (var Item in ItemList) Item.UseMax = Item.HorizontalIndex == 0 ? true : false;
            for (int b = Hor; b > 0;)
            {
                long z = Width;
                foreach (var Item in ItemList)
                {
                    if (Item.UseMax) continue;
                    long a = Item.MinWidth + z * Item.HorizontalIndex / b;
                    if (a > Item.MaxWidth)
                    {
                        Item.UseMax = true;
                        Width -= Item.MaxWidth - Item.MinWidth;
                        Hor -= Item.HorizontalIndex;
                        b = Hor;
                        break;
                    }
                    z -= a - Item.MinWidth;
                    b -= Item.HorizontalIndex;
                }
            }
            long w, h;
            foreach (var Item in ItemList)
            {
                if (Item.HorizontalIndex == 0) w = Item.Width;
                else if (Item.UseMax) w = Item.MaxWidth;
                else
                {
                    w = Item.MinWidth + Width * Item.HorizontalIndex / Hor;
                    if (w > Item.MaxWidth) w = Item.MaxWidth;
                    Width -= w - Item.MinWidth;
                    Hor -= Item.HorizontalIndex;
                }
                if (Item.VerticalIndex == 0) h = Item.Height;
                else
                {
                    h = Height;
                    if (h < Item.MinHeight) h = Item.MinHeight;
                    if (h > Item.MaxHeight) h = Item.MaxHeight;
                }
                Item.Resize(X, Y, w, h, Clip);
                X += w;
            }
        }
        /// <summary>
        /// ResizeHorizontal with the axes swapped: the height beyond ItemMinSize is shared by
        /// VerticalIndex, children stack top to bottom, and each weighted child takes the inner
        /// width clamped to its limits.
        /// </summary>
        void ResizeVertical(long X, long Y, long Width, long Height)
        {
            if (Width < MinWidth) Width = MinWidth;
            if (Width > MaxWidth) Width = MaxWidth;
            if (Height < MinHeight) Height = MinHeight;
            if (Height > MaxHeight) Height = MaxHeight;
            int Ver = VerticalCount;
            X += Margin.Left + Padding.Left;
            Y += Margin.Top + Padding.Top;
            Width -= Margin.Horizontal + Padding.Horizontal;
            Height -= ItemMinSize;
            foreach (var Item in ItemList) Item.UseMax = Item.VerticalIndex == 0 ? true : false;
            for (int b = Ver; b > 0;)
            {
                long z = Height;
                foreach (var Item in ItemList)
                {
                    if (Item.UseMax) continue;
                    long a = Item.MinHeight + z * Item.VerticalIndex / b;
                    if (a > Item.MaxHeight)
                    {
                        Item.UseMax = true;
                        Height -= Item.MaxHeight - Item.MinHeight;
                        Ver -= Item.VerticalIndex;
                        b = Ver;
                        break;
                    }
                    z -= a - Item.MinHeight;
                    b -= Item.VerticalIndex;
                }
            }
            long w, h;
            foreach (var Item in ItemList)
            {
                if (Item.HorizontalIndex == 0) w = Item.Width;
                else
                {
                    w = Width;
                    if (w < Item.MinWidth) w = Item.MinWidth;
                    if (w > Item.MaxWidth) w = Item.MaxWidth;
                }
                if (Item.VerticalIndex == 0) h = Item.Height;
                else if (Item.UseMax) h = Item.MaxHeight;
                else
                {
                    h = Item.MinHeight + Height * Item.VerticalIndex / Ver;
                    if (h > Item.MaxHeight) h = Item.MaxHeight;
                    Height -= h - Item.MinHeight;
                    Ver -= Item.VerticalIndex;
                }
                Item.Resize(X, Y, w, h);
                Y += h;
            }
        }
        /// <summary>
        /// Same layout as the overload above, with Clip passed to every child and control.
        /// </summary>
        void ResizeVertical(long X, long Y, long Width, long Height, TDClipRectangle Clip)
        {
            if (Width < MinWidth) Width = MinWidth;
            if (Width > MaxWidth) Width = MaxWidth;
            if (Height < MinHeight) Height = MinHeight;
            if (Height > MaxHeight) Height = MaxHeight;
            int Ver = VerticalCount;
            X += Margin.Left + Padding.Left;
            Y += Margin.Top + Padding.Top;
            Width -= Margin.Horizontal + Padding.Horizontal;
            Height -= ItemMinSize;
            foreach (var Item in ItemList) Item.UseMax = Item.VerticalIndex == 0 ? true : false;
            for (int b = Ver; b > 0;)
            {
                long z = Height;
                foreach (var Item in ItemList)
                {
                    if (Item.UseMax) continue;
                    long a = Item.MinHeight + z * Item.VerticalIndex / b;
                    if (a > Item.MaxHeight)
                    {
                        Item.UseMax = true;
                        Height -= Item.MaxHeight - Item.MinHeight;
                        Ver -= Item.VerticalIndex;
                        b = Ver;
                        break;
                    }
                    z -= a - Item.MinHeight;
                    b -= Item.VerticalIndex;
                }
            }
            long w, h;
            foreach (var Item in ItemList)
            {
                if (Item.HorizontalIndex == 0) w = Item.Width;
                else
                {
                    w = Width;
                    if (w < Item.MinWidth) w = Item.MinWidth;
                    if (w > Item.MaxWidth) w = Item.MaxWidth;
                }
                if (Item.VerticalIndex == 0) h = Item.Height;
                else if (Item.UseMax) h = Item.MaxHeight;
                else
                {
                    h = Item.MinHeight + Height * Item.VerticalIndex / Ver;
                    if (h > Item.MaxHeight) h = Item.MaxHeight;
                    Height -= h - Item.MinHeight;
                    Ver -= Item.VerticalIndex;
                }
                Item.Resize(X, Y, w, h, Clip);
                Y += h;
            }
        }
        /// <summary>
        /// Gives the wrapped control the cell's clamped rectangle minus its margin. A result that
        /// is negative or does not fit in an int becomes Width = 0, which sends an empty Rectangle
        /// instead; a true zero width takes the same route.
        /// </summary>
        void ResizeControl(long X, long Y, long Width, long Height)
        {
            if (Width < MinWidth) Width = MinWidth;
            if (Width > MaxWidth) Width = MaxWidth;
            if (Height < MinHeight) Height = MinHeight;
            if (Height > MaxHeight) Height = MaxHeight;
            X += Margin.Left;
            Y += Margin.Top;
            Width -= Margin.Horizontal;
            Height -= Margin.Vertical;
            // Width is the single marker for an empty result, so a negative height also ends in
            // the empty rectangle.
            if (Width < 0 || Height < 0) Width = 0;
            if (Width > Int32.MaxValue || Height > Int32.MaxValue) Width = 0;
            if (X < Int32.MinValue) Width = 0;
            if (X > Int32.MaxValue) Width = 0;
            if (Y < Int32.MinValue) Width = 0;
            if (Y > Int32.MaxValue) Width = 0;
            if (Width == 0)
            {
                Control.Message(TDDrawMessage.SetDrawRect, default(Rectangle));
            }
            else
            {
                Control.Message(TDDrawMessage.SetDrawRect, new Rectangle((int)X, (int)Y, (int)Width, (int)Height));
            }
        }
        /// <summary>
        /// Same checks as the overload above; a valid rectangle goes through Clip.GetRect and is
        /// sent as SetDrawClip, otherwise a new default TDClipRectangle is sent.
        /// </summary>
        void ResizeControl(long X, long Y, long Width, long Height, TDClipRectangle Clip)
        {
            if (Width < MinWidth) Width = MinWidth;
            if (Width > MaxWidth) Width = MaxWidth;
            if (Height < MinHeight) Height = MinHeight;
            if (Height > MaxHeight) Height = MaxHeight;
            X += Margin.Left;
            Y += Margin.Top;
            Width -= Margin.Horizontal;
            Height -= Margin.Vertical;
            if (Width < 0 || Height < 0) Width = 0;
            if (Width > Int32.MaxValue || Height > Int32.MaxValue) Width = 0;
            if (X < Int32.MinValue) Width = 0;
            if (X > Int32.MaxValue) Width = 0;
            if (Y < Int32.MinValue) Width = 0;
            if (Y > Int32.MaxValue) Width = 0;
            if (Width == 0)
            {
                Control.Message(TDDrawMessage.SetDrawClip, new TDClipRectangle());
            }
            else
            {
                Control.Message(TDDrawMessage.SetDrawClip, Clip.GetRect((int)X, (int)Y, (int)Width, (int)Height));
            }
        }
        /// <summary>
        /// Recomputes this container's limits from its children's current values, which must
        /// already be up to date because nothing here recurses. Widths add up along the row plus
        /// margin and padding, and heights take the largest child plus vertical margin and padding.
        /// The children's weights are also summed for ResizeHorizontal.
        /// </summary>
        void UpdateListHorizontal()
        {
            HorizontalCount = 0;
            VerticalCount = 0;
            long hex = Margin.Horizontal + Padding.Horizontal;
            long vex = Margin.Vertical + Padding.Vertical;
            long minw = hex, maxw = hex, widw = hex, minh = 0, maxh = 0, heih = 0;
            foreach (var Item in ItemList)
            {
                HorizontalCount += Item.HorizontalIndex;
                VerticalCount += Item.VerticalIndex;
                if (minh < Item.MinHeight) minh = Item.MinHeight;
                if (maxh < Item.MaxHeight) maxh = Item.MaxHeight;
                if (heih < Item.Height) heih = Item.Height;
                minw += Item.MinWidth;
                maxw += Item.MaxWidth;
                widw += Item.Width;
            }
            // Stored before MyMinWidth is applied, so Resize treats any extra minimum as spare
            // space. Example: child minimums 30 and 40 with margin plus padding 10 give 80.
            ItemMinSize = minw;
            minh += vex;
            maxh += vex;
            heih += vex;
            // A fixed container keeps its current Width, raised to what the children need, and min
            // and max collapse to it.
            if (HorizontalIndex == 0)
            {
                widw = Width;
                if (widw < minw) widw = minw;
                minw = widw;
                maxw = widw;
            }
            else
            {
                if (minw < MyMinWidth) minw = MyMinWidth;
                // A requested maximum applies only when MyMaxWidth exceeds margin plus padding;
                // otherwise the children's summed maximum stays. The maximum never drops below the
                // minimum.
                if (MyMaxWidth > hex) maxw = minw > MyMaxWidth ? minw : MyMaxWidth;
                // Width grows to at least the children's summed width and is then capped at the
                // maximum.
                if (widw < Width) widw = Width;
                if (widw > maxw) widw = maxw;
            }
            if (VerticalIndex == 0)
            {
                heih = Height;
                if (heih < minh) heih = minh;
                minh = heih;
                maxh = heih;
            }
            else
            {
                if (minh < MyMinHeight) minh = MyMinHeight;
                if (MyMaxHeight > vex) maxh = minh > MyMaxHeight ? minh : MyMaxHeight;
                if (heih < Height) heih = Height;
                if (heih > maxh) heih = maxh;
            }
            MinWidth = minw;
            MaxWidth = maxw;
            Width = widw;
            MinHeight = minh;
            MaxHeight = maxh;
            Height = heih;
        }
        /// <summary>
        /// UpdateListHorizontal with the axes swapped: heights add up down the column, and widths
        /// take the widest child plus horizontal margin and padding.
        /// </summary>
        void UpdateListVertical()
        {
            HorizontalCount = 0;
            VerticalCount = 0;
            long hex = Margin.Horizontal + Padding.Horizontal;
            long vex = Margin.Vertical + Padding.Vertical;
            long minw = 0, maxw = 0, widw = 0, minh = vex, maxh = vex, heih = vex;
            foreach (var Item in ItemList)
            {
                HorizontalCount += Item.HorizontalIndex;
                VerticalCount += Item.VerticalIndex;
                if (minw < Item.MinWidth) minw = Item.MinWidth;
                if (maxw < Item.MaxWidth) maxw = Item.MaxWidth;
                if (widw < Item.Width) widw = Item.Width;
                minh += Item.MinHeight;
                maxh += Item.MaxHeight;
                heih += Item.Height;
            }
            ItemMinSize = minh;
            minw += hex;
            maxw += hex;
            widw += hex;
            if (HorizontalIndex == 0)
            {
                widw = Width;
                if (widw < minw) widw = minw;
                minw = widw;
                maxw = widw;
            }
            else
            {
                if (minw < MyMinWidth) minw = MyMinWidth;
                if (MyMaxWidth > hex) maxw = minw > MyMaxWidth ? minw : MyMaxWidth;
                if (widw < Width) widw = Width;
                if (widw > maxw) widw = maxw;
            }
            if (VerticalIndex == 0)
            {
                heih = Height;
                if (heih < minh) heih = minh;
                minh = heih;
                maxh = heih;
            }
            else
            {
                if (minh < MyMinHeight) minh = MyMinHeight;
                if (MyMaxHeight > vex) maxh = minh > MyMaxHeight ? minh : MyMaxHeight;
                if (heih < Height) heih = Height;
                if (heih > maxh) heih = maxh;
            }
            MinWidth = minw;
            MaxWidth = maxw;
            Width = widw;
            MinHeight = minh;
            MaxHeight = maxh;
            Height = heih;
        }
        /// <summary>
        /// Layout entry point, called top-down after UpdateList. The cell's own control gets the
        /// full area minus margin, and children share the area inside margin and padding. Leaves
        /// and empty containers stop after the control.
        /// </summary>
        public void Resize(long X, long Y, long Width, long Height)
        {
            if (Control != null) ResizeControl(X, Y, Width, Height);
            if (ItemList == null || ItemList.Count == 0) return;
            if (UseHorizontal) ResizeHorizontal(X, Y, Width, Height);
            else ResizeVertical(X, Y, Width, Height);
        }
        public void Resize(long X, long Y, long Width, long Height, TDClipRectangle Clip)
        {
            if (Control != null) ResizeControl(X, Y, Width, Height, Clip);
            if (ItemList == null || ItemList.Count == 0) return;
            if (UseHorizontal) ResizeHorizontal(X, Y, Width, Height, Clip);
            else ResizeVertical(X, Y, Width, Height, Clip);
        }
        /// <summary>
        /// Only for cells built with the container constructor, because a leaf has no list and Add
        /// would throw. Limits stay stale until UpdateList runs.
        /// </summary>
        public void AddItem(TDPanelTableItem Item)
        {
            ItemList.Add(Item);
        }
        /// <summary>
        /// Collects controls depth-first: every control nested in a container comes before the
        /// container's own control.
        /// </summary>
        public void AddChildList(List<TDDrawControl> ChildList)
        {
            if (ItemList == null)
            {
                if (Control == null) return;
                ChildList.Add(Control);
                return;
            }
            foreach (var Item in ItemList) Item.AddChildList(ChildList);
            if (Control != null) ChildList.Add(Control);
        }
        /// <summary>
        /// Leaves have nothing to fold in. Call this on the deepest containers first, since it
        /// reads each child's limits as they stand.
        /// </summary>
        public void UpdateList()
        {
            if (ItemList == null) return;
            if (UseHorizontal) UpdateListHorizontal();
            else UpdateListVertical();
        }
    }
}
