/*
 * Lays out up to five child controls. A top and a bottom strip span the full width, left and right
 * strips sit between them, and a center child fills the rest, with strip thicknesses taken from
 * ControlPadding. Each slot setter keeps MyChildList in step by removing the old control and
 * adding the new one. OnResize sizes the children in absolute display coordinates, or in local
 * coordinates through the clip rectangle when one is set. In the same pass it records where empty
 * right and bottom strips start, so OnPaint can fill them with the background color.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

using TDDraw;

namespace TDDrawUser {
  /// <summary>
  /// 左にコントロール、右にコントロール、上にコントロール、下にコントロール、真ん中にコントロールを置く
  /// 焦点はない
  /// </summary>
  public class TDTableControl : TDDrawControl {
    protected TDDrawControl MyLeftControl;
    protected TDDrawControl MyRightControl;
    protected TDDrawControl MyTopControl;
    protected TDDrawControl MyBottomControl;
    protected TDDrawControl MyChildControl;
    /// <summary>
    /// Local x of the right strip and local y of the bottom strip, set only when that slot is empty
    /// and read by OnPaint; they hold the value from the last resize.
    /// </summary>
    protected int MyRightControlX, MyBottomY;
    protected uint MyBackColor;
    protected Padding MyControlPadding;

    public TDDrawControl ChildControl {
      get { return MyChildControl; }
      set {
        // In each slot setter, replacing a control removes the previous one from MyChildList, and
        // assigning null just empties the slot.
        if(MyChildControl != null) MyChildList.Remove(MyChildControl);
        MyChildControl = value;
        if(value == null) return;
        MyChildList.Add(value);
      }
    }
    public TDDrawControl LeftControl {
      get { return MyLeftControl; }
      set {
        if(MyLeftControl != null) MyChildList.Remove(MyLeftControl);
        MyLeftControl = value;
        if(value == null) return;
        MyChildList.Add(value);
      }
    }
    public TDDrawControl RightControl {
      get { return MyRightControl; }
      set {
        if(MyRightControl != null) MyChildList.Remove(MyRightControl);
        MyRightControl = value;
        if(value == null) return;
        MyChildList.Add(value);
      }
    }
    public TDDrawControl TopControl {
      get { return MyTopControl; }
      set {
        if(MyTopControl != null) MyChildList.Remove(MyTopControl);
        MyTopControl = value;
        if(value == null) return;
        MyChildList.Add(value);
      }
    }
    public TDDrawControl BottomControl {
      get { return MyBottomControl; }
      set {
        if(MyBottomControl != null) MyChildList.Remove(MyBottomControl);
        MyBottomControl = value;
        if(value == null) return;
        MyChildList.Add(value);
      }
    }

    public uint BackColor {
      get { return MyBackColor; }
      set { MyBackColor = value; }
    }
    public Padding ControlPadding {
      get { return MyControlPadding; }
      set { MyControlPadding = value; }
    }

    public TDTableControl() {
      MyChildList = new List<TDDrawControl>();
      MyBackColor = 0xFFF8F8F8;
      // Padding order is left, top, right, bottom: strips of 300, 100, 200 and 200, so Horizontal
      // is 500 and Vertical is 300.
      MyControlPadding = new Padding(300, 100, 200, 200);
    }

    /// <summary>
    /// Places each present child in MyDisplayRect's coordinates. Example with a 1000 by 600 display
    /// at the origin and default padding: top (0,0,1000,100), bottom (0,400,1000,200), left
    /// (0,100,300,300), right (800,100,200,300), center (300,100,500,300).
    /// </summary>
    protected void ResizeChildren() {
      int X, Y, Width, Height;

      if(MyLeftControl != null) {
        X = MyDisplayRect.X;
        Y = MyDisplayRect.Y + MyControlPadding.Top;
        Width = MyControlPadding.Left;
        // Side strips run only between the top and bottom strips, so the corners belong to the top
        // and bottom controls.
        Height = MyDisplayRect.Height - MyControlPadding.Vertical;
        if(Width > MyDisplayRect.Width) Width = MyDisplayRect.Width;
        MyLeftControl.Message(TDDrawMessage.Resize, new Rectangle(
          X, Y, Width, Height));
      }
      if(MyRightControl != null) {
        X = MyDisplayRect.Right - MyControlPadding.Right;
        Y = MyDisplayRect.Y + MyControlPadding.Top;
        Width = MyControlPadding.Right;
        Height = MyDisplayRect.Height - MyControlPadding.Vertical;
        // When the display is too narrow for both side strips, the right strip starts where the
        // left one ends and takes the leftover width: at width 400, X 200 moves to 300 and the
        // width becomes 100.
        if(X < MyDisplayRect.X + MyControlPadding.Left) {
          X = MyDisplayRect.X + MyControlPadding.Left;
          Width = MyDisplayRect.Width - MyControlPadding.Left;
        }
        MyRightControl.Message(TDDrawMessage.Resize, new Rectangle(
          X, Y, Width, Height));
      } else if(MyDisplayRect.Width > MyControlPadding.Horizontal) {
        MyRightControlX = MyDisplayRect.Width - MyControlPadding.Right;
      } else {
        MyRightControlX = MyControlPadding.Left;
      }
      if(MyTopControl != null) {
        X = MyDisplayRect.X;
        Y = MyDisplayRect.Y;
        Width = MyDisplayRect.Width;
        Height = MyControlPadding.Top;
        if(Height > MyDisplayRect.Height) Height = MyDisplayRect.Height;
        MyTopControl.Message(TDDrawMessage.Resize, new Rectangle(
          X, Y, Width, Height));
      }
      if(MyBottomControl != null) {
        X = MyDisplayRect.X;
        Y = MyDisplayRect.Bottom - MyControlPadding.Bottom;
        Width = MyDisplayRect.Width;
        Height = MyControlPadding.Bottom;
        // Same overlap rule vertically: at height 250 the bottom strip's Y of 50 moves to 100,
        // below the top strip, and its height becomes 150.
        if(Y < MyDisplayRect.Y + MyControlPadding.Top) {
          Y = MyDisplayRect.Y + MyControlPadding.Top;
          Height = MyDisplayRect.Height - MyControlPadding.Top;
        }
        MyBottomControl.Message(TDDrawMessage.Resize, new Rectangle(
          X, Y, Width, Height));
      } else if(MyDisplayRect.Height > MyControlPadding.Vertical) {
        MyBottomY = MyDisplayRect.Height - MyControlPadding.Bottom;
      } else {
        MyBottomY = MyControlPadding.Top;
      }
      if(MyChildControl != null) {
        X = MyDisplayRect.X + MyControlPadding.Left;
        Y = MyDisplayRect.Y + MyControlPadding.Top;
        Width = MyDisplayRect.Width - MyControlPadding.Horizontal;
        Height = MyDisplayRect.Height - MyControlPadding.Vertical;
        MyChildControl.Message(TDDrawMessage.Resize, new Rectangle(
          X, Y, Width, Height));
      }
    }
    /// <summary>
    /// Same layout as ResizeChildren but with coordinates relative to this control's origin. Each
    /// rectangle is turned into a clip region through MyClipRect.GetRect before it is sent as
    /// Clipsize.
    /// </summary>
    protected void ClipsizeChildren() {
      int X, Y, Width, Height;
      if(MyLeftControl != null) {
        X = 0;
        Y = MyControlPadding.Top;
        Width = MyControlPadding.Left;
        Height = MyDisplayRect.Height - MyControlPadding.Vertical;
        if(Width > MyDisplayRect.Width) Width = MyDisplayRect.Width;
        MyLeftControl.Message(TDDrawMessage.Clipsize,
          MyClipRect.GetRect(X, Y, Width, Height));
      }
      if(MyRightControl != null) {
        X = MyDisplayRect.Width - MyControlPadding.Right;
        Y = MyControlPadding.Top;
        Width = MyControlPadding.Right;
        Height = MyDisplayRect.Height - MyControlPadding.Vertical;
        if(X < MyControlPadding.Left) {
          X = MyControlPadding.Left;
          Width = MyDisplayRect.Width - MyControlPadding.Left;
        }
        MyRightControl.Message(TDDrawMessage.Clipsize,
          MyClipRect.GetRect(X, Y, Width, Height));
      } else if(MyDisplayRect.Width > MyControlPadding.Horizontal) {
        MyRightControlX = MyDisplayRect.Width - MyControlPadding.Right;
      } else {
        MyRightControlX = MyControlPadding.Left;
      }
      if(MyTopControl != null) {
        X = 0;
        Y = 0;
        Width = MyDisplayRect.Width;
        Height = MyControlPadding.Top;
        if(Height > MyDisplayRect.Height) Height = MyDisplayRect.Height;
        MyTopControl.Message(TDDrawMessage.Clipsize,
          MyClipRect.GetRect(X, Y, Width, Height));
      }
      if(MyBottomControl != null) {
        X = 0;
        Y = MyDisplayRect.Height - MyControlPadding.Bottom;
        Width = MyDisplayRect.Width;
        Height = MyControlPadding.Bottom;
        if(Y < MyControlPadding.Top) {
          Y = MyControlPadding.Top;
          Height = MyDisplayRect.Height - MyControlPadding.Top;
        }
        MyBottomControl.Message(TDDrawMessage.Clipsize,
          MyClipRect.GetRect(X, Y, Width, Height));
      } else if(MyDisplayRect.Height > MyControlPadding.Vertical) {
        MyBottomY = MyDisplayRect.Height - MyControlPadding.Bottom;
      } else {
        MyBottomY = MyControlPadding.Top;
      }
      if(MyChildControl != null) {
        MyChildControl.Message(TDDrawMessage.Clipsize, MyClipRect.GetRect(
          MyControlPadding.Left, MyControlPadding.Top,
          MyDisplayRect.Width - MyControlPadding.Horizontal,
          MyDisplayRect.Height - MyControlPadding.Vertical));
      }
    }

    protected override void OnResize() {
      // The clip rectangle decides which layout pass runs, so children receive Clipsize while this
      // control is clipped and Resize otherwise.
      if(MyClipRect == null) ResizeChildren(); else ClipsizeChildren();
    }

    /// <summary>
    /// Only strips whose slot is empty are filled, in local coordinates, and the center area is not
    /// painted here. The right and bottom positions come from the values saved by the last resize,
    /// so they are current only after a resize.
    /// </summary>
    protected override void OnPaint() {
      if(MyLeftControl == null) FillRectangle(
        0, MyControlPadding.Top,
        MyControlPadding.Left, MyDisplayRect.Height - MyControlPadding.Vertical, MyBackColor);
      if(MyRightControl == null) FillRectangle(
        MyRightControlX, MyControlPadding.Top,
        MyControlPadding.Right, MyDisplayRect.Height - MyControlPadding.Vertical, MyBackColor);
      if(MyTopControl == null) FillRectangle(
        0, 0, MyDisplayRect.Width, MyControlPadding.Top, MyBackColor);
      if(MyBottomControl == null) FillRectangle(
        0, MyBottomY, MyDisplayRect.Width, MyControlPadding.Bottom, MyBackColor);
    }

    protected override void OnMouseMove(bool Activated) {
      if(Activated) MyDevice.Cursor = Cursors.Default;
    }
  }
}
