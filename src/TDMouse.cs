/*
 * Hit-tests pointer and drag positions against an outer rectangle and an ordered list of
 * rectangular sub-fields, and raises events as the pointer enters the field, moves onto or between
 * sub-fields, leaves, presses, releases, scrolls or drops. TDMouseFieldItem holds one rectangle
 * whose width and height never go below zero, and tests whether a point lies inside it.
 * TDMouseField owns the item list, and its mouse and drag handlers share one hover item and one
 * "over" flag. Enabled and the outer rectangle start as false and empty, so callers must enable
 * the field and call SetRect before MouseMove or DragMove can report anything. Once that is done,
 * callers forward the form's input to the matching handler.
 */
namespace TDDrawUser
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using System.Drawing;
    using System.Media;
    using System.Windows;
    using System.Windows.Forms;

    /// <summary>
    /// One rectangular region. Enabled starts false, so an item built with either constructor
    /// matches no point until it is enabled; AddField enables the items it creates.
    /// </summary>
    public class TDMouseFieldItem
    {
        /// <summary>
        /// The setters below clamp width and height to zero but leave X and Y unclamped, so
        /// negative positions are kept as given.
        /// </summary>
        private System.Drawing.Rectangle MyRect;

        public bool Enabled { get; set; }

        public int PosX
        {
            get { return MyRect.X; }
            set { MyRect.X = value; }
        }

        public int PosY
        {
            get { return MyRect.Y; }
            set { MyRect.Y = value; }
        }

        public int Width
        {
            get
            {
                return MyRect.Width;
            }
            set
            {
                if (value < 0) value = 0;
                MyRect.Width = value;
            }
        }

        public int Height
        {
            get
            {
                return MyRect.Height;
            }
            set
            {
                if (value < 0) value = 0;
                MyRect.Height = value;
            }
        }

        public System.Drawing.Rectangle Rect
        {
            get
            {
                return MyRect;
            }
            set
            {
                // Only the local copy of the struct is clamped. For example, a rectangle of width
                // -5 is stored with width 0 and then contains no point.
                if (value.Width < 0) value.Width = 0;
                if (value.Height < 0) value.Height = 0;
                MyRect = value;
            }
        }

        public System.Drawing.Size Size
        {
            get
            {
                return MyRect.Size;
            }
            set
            {
                if (value.Width < 0) value.Width = 0;
                if (value.Height < 0) value.Height = 0;
                MyRect.Size = value;
            }
        }

        /// <summary>
        /// A caller-supplied tag. It plays no part in hit-testing, and duplicates are not checked.
        /// </summary>
        public int Index { get; set; }

        public TDMouseFieldItem()
        {
        }

        public TDMouseFieldItem(int PosX, int PosY, int Width, int Height)
        {
            if (Width < 0) Width = 0;
            if (Height < 0) Height = 0;
            MyRect.X = PosX;
            MyRect.Y = PosY;
            MyRect.Width = Width;
            MyRect.Height = Height;
        }

        /// <summary>
        /// Half-open test: the left and top edges are inside, the right and bottom edges are
        /// outside. With X=10 and Width=20, points with X from 10 to 29 match and X=30 does not. A
        /// zero width or height matches nothing.
        /// </summary>
        public bool MouseOver(System.Drawing.Point Location)
        {
            if (!Enabled) return (false);

            if (Location.X < MyRect.X) return (false);
            if (Location.Y < MyRect.Y) return (false);
            if (Location.X >= MyRect.Right) return (false);
            if (Location.Y >= MyRect.Bottom) return (false);
            return (true);
        }
    }

    public class TDMouseField
    {
        /// <summary>
        /// List order is priority: when items overlap, the first one added wins.
        /// </summary>
        private List<TDMouseFieldItem> MyItemList;
        /// <summary>
        /// Item under the pointer; null while the pointer is over the field but on no item.
        /// </summary>
        private TDMouseFieldItem MyHoverItem;
        public delegate void OverHandle();
        public event OverHandle OverEvent;
        public delegate void MoveHandle(bool Activated, TDMouseFieldItem Item);
        public event MoveHandle MoveEvent;
        public delegate void FieldHandle(TDMouseFieldItem Item);
        public event FieldHandle MoveDownEvent;
        public event FieldHandle LeaveEvent;
        public event FieldHandle DownEvent;
        public event FieldHandle UpEvent;
        public event FieldHandle WheelXEvent;
        public event FieldHandle WheelYEvent;
        /// <summary>
        /// Set by MouseDown; cleared by MouseUp, MouseLeave and DragLeave.
        /// </summary>
        private bool MyMouseDown;
        public bool Enabled { get; set; }
        /// <summary>
        /// True while the pointer is inside the outer rectangle. The mouse and drag handlers share
        /// this flag.
        /// </summary>
        private bool MyMouseOver;
        private System.Drawing.Rectangle MyRect;
        public delegate void DragOverHandle(System.Windows.Forms.DragEventArgs Args);
        public event DragOverHandle DragOverEvent;
        public delegate void DragDropHandle(TDMouseFieldItem Item, System.Windows.Forms.DragEventArgs Args);
        public event DragDropHandle DragDropEvent;
        public delegate void DragMoveHandle(bool Activated, TDMouseFieldItem Item, System.Windows.Forms.DragEventArgs Args);
        public event DragMoveHandle DragMoveEvent;
        public event FieldHandle DragLeaveEvent;

        public TDMouseField()
		{
            MyItemList = new List<TDMouseFieldItem>();
        }

        /// <summary>
        /// Same half-open test as TDMouseFieldItem.MouseOver, but without an Enabled check.
        /// </summary>
        private bool MouseOver(System.Drawing.Point Location, System.Drawing.Rectangle Rect)
        {
            if (Location.X < Rect.X) return (false);
            if (Location.Y < Rect.Y) return (false);
            if (Location.X >= Rect.Right) return (false);
            if (Location.Y >= Rect.Bottom) return (false);
            return (true);
        }

        public void SetRect(int PosX, int PosY, int Width, int Height)
        {
            if (Width < 0) Width = 0;
            if (Height < 0) Height = 0;
            MyRect.X = PosX;
            MyRect.Y = PosY;
            MyRect.Width = Width;
            MyRect.Height = Height;
        }

        public TDMouseFieldItem AddField(int Index, int PosX, int PosY, int Width, int Height)
        {
            TDMouseFieldItem Item = new TDMouseFieldItem(PosX, PosY, Width, Height);
            Item.Enabled = true;
            Item.Index = Index;
            MyItemList.Add(Item);
            return (Item);
        }

        /// <summary>
        /// Rect goes through the item's Rect setter, so a negative size is clamped to zero.
        /// </summary>
        public TDMouseFieldItem AddField(int Index, System.Drawing.Rectangle Rect)
        {
            TDMouseFieldItem Item = new TDMouseFieldItem();
            Item.Enabled = true;
            Item.Index = Index;
            Item.Rect = Rect;
            MyItemList.Add(Item);
            return (Item);
        }

        public bool MouseMove(System.Drawing.Point Location)
        {
            if (!Enabled) return (false);

            // Moving outside the outer rectangle resets the hover state through MouseLeave, which
            // raises LeaveEvent for any hovered item.
            if (!MouseOver(Location, MyRect))
            {
                MouseLeave();
                return (false);
            }

            TDMouseFieldItem OldItem = MyHoverItem;
            TDMouseFieldItem NewItem = null;
            // Linear scan that stops at the first enabled item containing the point.
            foreach (TDMouseFieldItem Item in MyItemList)
            {
                if (Item.MouseOver(Location))
                {
                    NewItem = Item;
                    break;
                }
            }

            if (MyHoverItem == NewItem)
            {
                // Staying on the same target: an item gets MoveEvent(false), and moves over empty
                // space raise nothing.
                if (MyMouseOver)
                {
                    if (MyHoverItem != null) MoveEvent?.Invoke(false, MyHoverItem);
                    return (true);
                }
                else
                {
                    // First entry that lands on empty space raises OverEvent. A false return marks
                    // the move that entered the field.
                    OverEvent?.Invoke();
                    MyMouseOver = true;
                    return (false);
                }
            }
            else
            {
                // On a change of target, the old item gets LeaveEvent first, then OverEvent for
                // empty space or MoveEvent(true) for the new item. Going from item A to a gap
                // raises LeaveEvent(A), then OverEvent.
                MyHoverItem = NewItem;
                if (OldItem != null) LeaveEvent?.Invoke(OldItem);
                if (NewItem == null) OverEvent?.Invoke();
                else MoveEvent?.Invoke(true, NewItem);

                // The return value still reports entry: false only on the move that first set
                // MyMouseOver.
                if (MyMouseOver)
                {
                    return (true);
                }
                else
                {
                    MyMouseOver = true;
                    return (false);
                }
            }
        }

        /// <summary>
        /// Location is not hit-tested. The event goes to the hover item that the last MouseMove
        /// chose, and only while a press is active.
        /// </summary>
        public bool MouseMoveDown(System.Drawing.Point Location)
        {
            if (!Enabled) return (false);
            if (!MyMouseDown) return (false);

            if (MyHoverItem != null) MoveDownEvent?.Invoke(MyHoverItem);
            return (true);
        }

        public bool MouseLeave()
        {
            if (!Enabled) return (false);
            // Returns false once the pointer is already out, so repeated calls raise LeaveEvent
            // only once.
            if (!MyMouseOver) return (false);

            if (MyHoverItem != null) LeaveEvent?.Invoke(MyHoverItem);
            MyHoverItem = null;
            MyMouseOver = false;
            // Clearing the press here means a button released after leaving makes MouseUp return
            // false with no UpEvent.
            MyMouseDown = false;
            return (true);
        }

        /// <summary>
        /// Location is unused; the press applies to the hover item chosen by the last MouseMove.
        /// </summary>
        public bool MouseDown(System.Drawing.Point Location)
        {
            if (!Enabled) return (false);
            if (!MyMouseOver) return (false);

            MyMouseDown = true;
            if (MyHoverItem != null) DownEvent?.Invoke(MyHoverItem);
            return (true);
        }

        public bool MouseUp(System.Drawing.Point Location)
        {
            // MyMouseDown is cleared before the Enabled check, so a release while disabled still
            // ends the press.
            if (!MyMouseDown) return (false);
            MyMouseDown = false;

            if (!Enabled) return (false);

            if (MyHoverItem != null) UpEvent?.Invoke(MyHoverItem);
            return (true);
        }

        /// <summary>
        /// Scroll events take no position and go to the current hover item, if there is one.
        /// </summary>
        public bool MouseWheelX()
        {
            if (!Enabled) return (false);
            if (!MyMouseOver) return (false);

            if (MyHoverItem != null) WheelXEvent?.Invoke(MyHoverItem);
            return (true);
        }

        public bool MouseWheelY()
        {
            if (!Enabled) return (false);
            if (!MyMouseOver) return (false);

            if (MyHoverItem != null) WheelYEvent?.Invoke(MyHoverItem);
            return (true);
        }

        /// <summary>
        /// A drop is reported to the hovered item but leaves the hover and over state unchanged.
        /// </summary>
        public bool DragDrop(System.Windows.Forms.DragEventArgs Args)
        {
            if (!Enabled) return (false);
            if (!MyMouseOver) return (false);

            if (MyHoverItem != null) DragDropEvent?.Invoke(MyHoverItem, Args);
            return (true);
        }

        /// <summary>
        /// Follows the same steps as MouseMove, but raises the drag events and passes Args through.
        /// It shares MyHoverItem and MyMouseOver with the mouse path.
        /// </summary>
        public bool DragMove(System.Drawing.Point Location, System.Windows.Forms.DragEventArgs Args)
        {
            if (!Enabled) return (false);

            if (!MouseOver(Location, MyRect))
            {
                DragLeave();
                return (false);
            }

            TDMouseFieldItem OldItem = MyHoverItem;
            TDMouseFieldItem NewItem = null;
            foreach (TDMouseFieldItem Item in MyItemList)
            {
                if (Item.MouseOver(Location))
                {
                    NewItem = Item;
                    break;
                }
            }

            if (MyHoverItem == NewItem)
            {
                if (MyMouseOver)
                {
                    if (MyHoverItem != null) DragMoveEvent?.Invoke(false, MyHoverItem, Args);
                    return (true);
                }
                else
                {
                    // Drag entry onto empty space raises DragOverEvent and returns false, as
                    // MouseMove does with OverEvent.
                    DragOverEvent?.Invoke(Args);
                    MyMouseOver = true;
                    return (false);
                }
            }
            else
            {
                MyHoverItem = NewItem;
                // DragLeaveEvent for the old item comes before the event for the new target,
                // matching MouseMove.
                if (OldItem != null) DragLeaveEvent?.Invoke(OldItem);
                if (NewItem == null) DragOverEvent?.Invoke(Args);
                else DragMoveEvent?.Invoke(true, NewItem, Args);

                if (MyMouseOver)
                {
                    return (true);
                }
                else
                {
                    MyMouseOver = true;
                    return (false);
                }
            }
        }

        /// <summary>
        /// Works like MouseLeave but raises DragLeaveEvent. It also clears MyMouseDown, so a press
        /// made before the drag is dropped.
        /// </summary>
        public bool DragLeave()
        {
            if (!Enabled) return (false);
            if (!MyMouseOver) return (false);

            if (MyHoverItem != null) DragLeaveEvent?.Invoke(MyHoverItem);
            MyHoverItem = null;
            MyMouseOver = false;
            MyMouseDown = false;
            return (true);
        }
    }
}
