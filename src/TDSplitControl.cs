/*
 * Lays out two child draw controls on either side of a splitter bar, side by side when MyUseSplitX
 * is set and stacked otherwise, and lets the user drag the bar or click its two buttons to
 * collapse one side and later restore it. The split is kept as a fraction, MySpliterFactor, of the
 * bar's free travel. OnResize turns that fraction into the splitter rectangles and hands each
 * child its area, either as a WM_ReSize rectangle or, when a clip rectangle exists, as a
 * WM_ClipSize sub-rectangle. The mouse handlers update the hover region, the drag offset and the
 * button states, then rerun OnResize and repaint. The constructor must set the button size before
 * SpliterSize, and must create MyChildList before ControlA and ControlB are assigned.
 */
using System;
using System.Drawing;
using System.Collections.Generic;
using System.Windows.Forms;

using TDDraw;

namespace TDDrawUser {
  /// <summary>
  /// All layout state lives in fields that OnResize rewrites, so paint and hit testing always read
  /// whatever the last resize or drag produced.
  /// </summary>
  public class TDSplitControl : TDDrawControl {

    /// <summary>
    /// True puts A on the left and B on the right with a vertical bar moving along X; false stacks
    /// A above B with the bar moving along Y. Every layout, paint and drag method branches on it.
    /// </summary>
    protected Boolean MyUseSplitX;
    /// <summary>
    /// Whether the two collapse buttons exist; when false the button images are never built and
    /// painting stops after the borders.
    /// </summary>
    protected Boolean MyUseSpliterButton;

    /// <summary>
    /// Region under the mouse as last found by GetHoverType, or Nothing after the mouse leaves;
    /// paint uses it to pick hover frames, and the press and release handlers act on it.
    /// </summary>
    protected TDSplitHoverType MyHoverType;

    /// <summary>
    /// Children on each side; either may be null, in which case layout keeps a local rectangle that
    /// paint fills with the back color.
    /// </summary>
    protected TDDrawControl MyControlA;
    protected TDDrawControl MyControlB;

    /// <summary>
    /// Gaps between each side's border rectangle and its child. With buttons they leave room for
    /// the button overhang, and their total along the split axis is taken off the bar's travel.
    /// </summary>
    protected Padding MyControlPaddingA;
    protected Padding MyControlPaddingB;

    /// <summary>
    /// Border rects cover each side between the outer padding and the bar; control rects are the
    /// same minus the control padding, relative to this control, and are only filled when the
    /// matching child is null.
    /// </summary>
    protected Rectangle MyBorderRectA;
    protected Rectangle MyBorderRectB;
    protected Rectangle MyControlRectA;
    protected Rectangle MyControlRectB;

    /// <summary>
    /// Button state per side: 0 while the bar is between the ends, 1 or 2 while it sits at an end.
    /// OnMouseUp uses it to choose collapse, restore or jump, and paint uses it to choose the
    /// symbol frame.
    /// </summary>
    protected Int32 MyButtonIndexA;
    protected Int32 MyButtonIndexB;
    protected Rectangle MyButtonRectA;
    protected Rectangle MyButtonRectB;

    /// <summary>
    /// Offset from the mouse to the bar's leading edge, taken at mouse down, so a drag keeps the
    /// grab point under the cursor instead of snapping the edge to it.
    /// </summary>
    protected Int32 MyMouseRefPos;

    protected UInt32 MyBackColor;
    protected UInt32 MyBorderColor;
    protected UInt32 MyControlBorderColor;

    protected UInt32 MySpliterColor;
    protected UInt32 MySpliterHoverColor;
    protected UInt32 MySpliterBackColor;

    protected UInt32 MySpliterBeginColor;
    protected UInt32 MySpliterBetweenColor;
    protected UInt32 MySpliterMiddleColor;
    protected UInt32 MySpliterEndColor;

    protected UInt32 MySpliterHoverBeginColor;
    protected UInt32 MySpliterHoverBetweenColor;
    protected UInt32 MySpliterHoverMiddleColor;
    protected UInt32 MySpliterHoverEndColor;

    protected UInt32 MySpliterBorderBeginColor;
    protected UInt32 MySpliterBorderMiddleColor;
    protected UInt32 MySpliterBorderEndColor;

    /// <summary>
    /// MySpliterFactor is the split as a fraction from 0 to 1 of the free travel;
    /// MySpliterFactorLast holds the value to return to when a collapsed side is restored.
    /// </summary>
    protected Double MySpliterFactorLast;
    protected Double MySpliterFactor;
    /// <summary>
    /// Bar thickness in pixels; the property keeps it at 3 or more.
    /// </summary>
    protected Int32 MySpliterSize;
    /// <summary>
    /// Button size and the symbol's place inside a button; both get a landscape shape when the
    /// sides are stacked.
    /// </summary>
    protected Size MySpliterButtonSize;
    protected Rectangle MySpliterSymbolRect;

    /// <summary>
    /// Gradients for the normal and hover button frames, built from the constructor's ColorArray;
    /// set only when buttons are on.
    /// </summary>
    protected TDDrawColor MySpliterDrawColor;
    protected TDDrawColor MySpliterDrawColorHover;

    /// <summary>
    /// Each button image holds two frames, normal and hover; the symbol image holds several symbol
    /// frames in a row.
    /// </summary>
    TDDrawImage MySpliterTopImage;
    TDDrawImage MySpliterBottomImage;
    TDDrawImage MySpliterSymbolImage;

    /// <summary>
    /// MySpliterDrawRect is where the bar is painted; MySpliterMoveRect is its hit area, widened to
    /// 8 pixels for thin bars and given zero extent when the bar has no room to move.
    /// </summary>
    protected Rectangle MySpliterMoveRect;
    protected Rectangle MySpliterDrawRect;
    protected Padding MyBorderPadding;

    /// <summary>
    /// Bar gradients for normal, hover and Border-style hover painting, rebuilt by
    /// CreateSpliterColors.
    /// </summary>
    protected UInt32[] MySpliterColorArray;
    protected UInt32[] MySpliterHoverColorArray;
    protected UInt32[] MySpliterBorderColorArray;
    protected TDControlStyle MyStyle;

    /// <summary>
    /// Stores the flag only. The button size, rotated images and control paddings derived from it
    /// earlier are not rebuilt, although the next OnResize and paint follow the new value.
    /// </summary>
    public Boolean UseSplitX {
      get { return MyUseSplitX; }
      set { MyUseSplitX = value; }
    }

    /// <summary>
    /// Replaces side A. The old child leaves MyChildList and gets WM_Create with a null device; the
    /// new one joins the list. Once this control has a device, the new child also gets WM_Create
    /// with that device, a relayout, and WM_CBS_Create when the device uses the clipboard viewer. A
    /// null value leaves side A empty, and paint then fills that area with the back color.
    /// </summary>
    public TDDrawControl ControlA {
      get { return MyControlA; }
      set {
        if (MyControlA != null) {
          MyChildList.Remove(MyControlA);
          MyControlA.Message(TDDrawMessage.WM_Create, null);
        }
        MyControlA = value;
        if (value == null) {
          return;
        }
        MyChildList.Add(value);
        // Without a device the child is only added to the list and gets no WM_Create or resize
        // here.
        if (MyDevice == null) {
          return;
        }
        value.Message(TDDrawMessage.WM_Create, MyDevice);
        // Relayout so the new child receives its WM_ReSize or WM_ClipSize area at once.
        OnResize();
        if (MyDevice.UseClipboardViewer) {
          value.Message(TDDrawMessage.WM_CBS_Create, null);
        }
      }
    }

    /// <summary>
    /// Same sequence as ControlA, applied to side B.
    /// </summary>
    public TDDrawControl ControlB {
      get { return MyControlB; }
      set {
        if (MyControlB != null) {
          MyChildList.Remove(MyControlB);
          MyControlB.Message(TDDrawMessage.WM_Create, null);
        }
        MyControlB = value;
        if (value == null) {
          return;
        }
        MyChildList.Add(value);
        if (MyDevice == null) {
          return;
        }
        value.Message(TDDrawMessage.WM_Create, MyDevice);
        OnResize();
        if (MyDevice.UseClipboardViewer) {
          value.Message(TDDrawMessage.WM_CBS_Create, null);
        }
      }
    }

    /// <summary>
    /// Clamps to the range 0 to 1. Exactly 0 marks side A as collapsed (A state 1, B state 2), and
    /// exactly 1 marks the reverse. Between the ends the button states are left as they were. No
    /// relayout happens here, so the new position appears after the next OnResize. For example,
    /// setting 1.3 stores 1 and sets A to 2 and B to 1.
    /// </summary>
    public Double SpliterFactor {
      get { return MySpliterFactor; }
      set {
        if (value < 0) { value = 0; }
        if (value > 1) { value = 1; }
        MySpliterFactor = value;
        if (value == 0) {
          MyButtonIndexA = 1;
          MyButtonIndexB = 2;
          return;
        }
        if (value == 1) {
          MyButtonIndexA = 2;
          MyButtonIndexB = 1;
          return;
        }
      }
    }

    /// <summary>
    /// Not clamped, unlike SpliterFactor; a button in state 1 copies this value straight into
    /// MySpliterFactor.
    /// </summary>
    public Double SpliterFactorLast {
      get { return MySpliterFactorLast; }
      set { MySpliterFactorLast = value; }
    }

    /// <summary>
    /// A value below 3 becomes 3. With buttons, each side's padding toward the bar is half the
    /// amount by which the button is wider than the bar, plus 2. For example, button width 16 and
    /// size 10 give (16 - 10) / 2 + 2 = 5, so A gets 5 on its right and B gets 5 on its left. Bar
    /// size 30 gives -5, which is clamped to 0. The gradients are then rebuilt for the new
    /// thickness.
    /// </summary>
    public Int32 SpliterSize {
      get { return MySpliterSize; }
      set {
        if (value < 3) { value = 3; }
        MySpliterSize = value;
        if (MyUseSpliterButton) {
          if (MyUseSplitX) {
            Int32 Width = (MySpliterButtonSize.Width - MySpliterSize) / 2 + 2;
            if (Width < 0) { Width = 0; }
            MyControlPaddingA = new Padding(0, 0, Width, 0);
            MyControlPaddingB = new Padding(Width, 0, 0, 0);
          } else {
            Int32 Height = (MySpliterButtonSize.Height - MySpliterSize) / 2 + 2;
            if (Height < 0) { Height = 0; }
            MyControlPaddingA = new Padding(0, 0, 0, Height);
            MyControlPaddingB = new Padding(0, Height, 0, 0);
          }
        }
        CreateSpliterColors();
      }
    }

    /// <summary>
    /// Fills side areas that have no child.
    /// </summary>
    public UInt32 BackColor {
      get { return MyBackColor; }
      set { MyBackColor = value; }
    }

    /// <summary>
    /// Outer border color, drawn over MyBorderPadding.
    /// </summary>
    public UInt32 BorderColor {
      get { return MyBorderColor; }
      set { MyBorderColor = value; }
    }

    /// <summary>
    /// Color of each side's frame between its border rect and its child, drawn over the control
    /// padding.
    /// </summary>
    public UInt32 ControlBorderColor {
      get { return MyControlBorderColor; }
      set { MyControlBorderColor = value; }
    }

    /// <summary>
    /// Plain bar fill used by style None, and by style Border while the bar is not hovered.
    /// </summary>
    public UInt32 SpliterBackColor {
      get { return MySpliterBackColor; }
      set { MySpliterBackColor = value; }
    }

    public UInt32 SpliterColor {
      get { return MySpliterColor; }
      set { MySpliterColor = value; }
    }

    /// <summary>
    /// This setter and the other begin, between, middle and end color setters only store the value;
    /// the bar gradients change only when CreateSpliterColors runs again.
    /// </summary>
    public UInt32 SpliterBeginColor {
      get { return MySpliterBeginColor; }
      set { MySpliterBeginColor = value; }
    }

    public UInt32 SpliterBetweenColor {
      get { return MySpliterBetweenColor; }
      set { MySpliterBetweenColor = value; }
    }

    public UInt32 SpliterMiddleColor {
      get { return MySpliterMiddleColor; }
      set { MySpliterMiddleColor = value; }
    }

    public UInt32 SpliterEndColor {
      get { return MySpliterEndColor; }
      set { MySpliterEndColor = value; }
    }

    public UInt32 SpliterHoverColor {
      get { return MySpliterHoverColor; }
      set { MySpliterHoverColor = value; }
    }

    public UInt32 SpliterHoverBeginColor {
      get { return MySpliterHoverBeginColor; }
      set { MySpliterHoverBeginColor = value; }
    }

    public UInt32 SpliterHoverBetweenColor {
      get { return MySpliterHoverBetweenColor; }
      set { MySpliterHoverBetweenColor = value; }
    }

    public UInt32 SpliterHoverMiddleColor {
      get { return MySpliterHoverMiddleColor; }
      set { MySpliterHoverMiddleColor = value; }
    }

    public UInt32 SpliterHoverEndColor {
      get { return MySpliterHoverEndColor; }
      set { MySpliterHoverEndColor = value; }
    }

    /// <summary>
    /// Outer margin around both sides and the bar; it takes effect at the next OnResize.
    /// </summary>
    public Padding BorderPadding {
      get { return MyBorderPadding; }
      set { MyBorderPadding = value; }
    }

    /// <summary>
    /// Sets one edge of the MyBorderPadding field in place.
    /// </summary>
    public Int32 BorderLeft {
      get { return MyBorderPadding.Left; }
      set { MyBorderPadding.Left = value; }
    }

    public Int32 BorderRight {
      get { return MyBorderPadding.Right; }
      set { MyBorderPadding.Right = value; }
    }

    public Int32 BorderTop {
      get { return MyBorderPadding.Top; }
      set { MyBorderPadding.Top = value; }
    }

    public Int32 BorderBottom {
      get { return MyBorderPadding.Bottom; }
      set { MyBorderPadding.Bottom = value; }
    }

    /// <summary>
    /// Setting these directly skips the button overhang calculation in SpliterSize; with buttons
    /// on, the next SpliterSize assignment overwrites them.
    /// </summary>
    public Padding ControlPaddingA {
      get { return MyControlPaddingA; }
      set { MyControlPaddingA = value; }
    }

    public Padding ControlPaddingB {
      get { return MyControlPaddingB; }
      set { MyControlPaddingB = value; }
    }

    /// <summary>
    /// Defaults: buttons on, Border style, a bar width of ZoomInt32(10), and TDDrawColor.GreenLight
    /// as the button color array.
    /// </summary>
    public TDSplitControl(Boolean UseSplitX, Double SpliterFactor, TDDrawControl ControlA, TDDrawControl ControlB)
      : this(UseSplitX, true, TDControlStyle.Border, TDGlobalSetting.ZoomInt32(10), SpliterFactor, TDDrawColor.GreenLight, ControlA, ControlB) { }

    /// <summary>
    /// Same defaults, with a caller-supplied button color array.
    /// </summary>
    public TDSplitControl(Boolean UseSplitX, Double SpliterFactor, UInt32[] ColorArray, TDDrawControl ControlA, TDDrawControl ControlB)
      : this(UseSplitX, true, TDControlStyle.Border, TDGlobalSetting.ZoomInt32(10), SpliterFactor, ColorArray, ControlA, ControlB) { }

    /// <summary>
    /// Colors get fixed defaults before anything is drawn. The button size is set before
    /// SpliterSize, because that setter reads it to compute the paddings.
    /// </summary>
    public TDSplitControl(Boolean UseSplitX, Boolean UseSpliterButton, TDControlStyle Style, Int32 SpliterSize, Double SpliterFactor, UInt32[] ColorArray, TDDrawControl ControlA, TDDrawControl ControlB) {
      MyBorderPadding = new Padding(0, 0, 0, 0);
      MyUseSplitX = UseSplitX;
      MyUseSpliterButton = UseSpliterButton;
      MyBackColor = 0xFFF8F8F8;
      MyBorderColor = 0xFFF0F0F0;
      MyControlBorderColor = 0xFFF8F8F8;
      MySpliterColor = 0xFFF0F0F0;
      MySpliterHoverColor = 0xFFF0F0F0;
      MySpliterBackColor = 0xFFF8F8F8;
      MySpliterBeginColor = 0xFFF4F4F4;
      MySpliterBetweenColor = 0xFFFFFFFF;
      MySpliterMiddleColor = 0xFFF8F8F8;
      MySpliterEndColor = 0xFFF0F0F0;
      MySpliterHoverBeginColor = 0xFFF0F0F0;
      MySpliterHoverBetweenColor = 0xFFFAFAFA;
      MySpliterHoverMiddleColor = 0xFFF4F4F4;
      MySpliterHoverEndColor = 0xFFE8E8E8;
      MySpliterBorderBeginColor = 0xFFF0F0F0;
      MySpliterBorderMiddleColor = 0xFFF4F4F4;
      MySpliterBorderEndColor = 0xFFF0F0F0;
      MyStyle = Style;
      // The button images are first built for the side-by-side shape; for stacking they are
      // rotated and the button size and symbol rect swap their axes.
      if (MyUseSpliterButton) {
        MySpliterButtonSize = TDGlobalSetting.ZoomSize(16, 30);
        MySpliterSymbolRect = TDGlobalSetting.ZoomRectangle(3, 9, 10, 12);
        // Normal frames use a horizontal gradient and hover frames a cross gradient, both from
        // ColorArray across the button width.
        MySpliterDrawColor = new TDDrawColor(TDDrawColorStyle.Horizontal, MySpliterButtonSize.Width, ColorArray);
        MySpliterDrawColorHover = new TDDrawColor(TDDrawColorStyle.Cross, MySpliterButtonSize.Width, ColorArray);
        // One surface draws both button images; each Make method retargets it with SetClip.
        TDDrawSurface Surface = new TDDrawSurface();
        MySpliterTopImage = MakeSpliterButtonTopImage(Surface);
        MySpliterBottomImage = MakeSpliterButtonBottomImage(Surface);
        MySpliterSymbolImage = TDGlobalSetting.ZoomImage(
          Properties.Resources.ImageControlSpliterSmall,
          Properties.Resources.ImageControlSpliterMiddle,
          Properties.Resources.ImageControlSpliterLarge, 10, 12);
        // After rotation the two stacked frames of each button image lie side by side, which is
        // why OnPaintSplitY steps along X by the button width to choose a frame.
        if (!MyUseSplitX) {
          MySpliterTopImage = MySpliterTopImage.Rotation(TDDrawRotation.Right);
          MySpliterBottomImage = MySpliterBottomImage.Rotation(TDDrawRotation.Right);
          MySpliterSymbolImage = MySpliterSymbolImage.Rotation(TDDrawRotation.Right);
          MySpliterButtonSize = TDGlobalSetting.ZoomSize(30, 16);
          MySpliterSymbolRect = TDGlobalSetting.ZoomRectangle(9, 3, 12, 10);
        }
      }
      this.SpliterSize = SpliterSize;
      this.SpliterFactor = SpliterFactor;
      // Restoring before any collapse therefore returns to the starting position.
      this.MySpliterFactorLast = this.MySpliterFactor;
      // Created before the ControlA and ControlB setters run, because they add to it.
      MyChildList = new List<TDDrawControl>();
      this.ControlA = ControlA;
      this.ControlB = ControlB;
    }

    /// <summary>
    /// Width is the bar's free travel: what remains after the outer border, both control paddings
    /// and the bar itself. Example: display width 400, no border, paddings 5 and 5, bar 10 give a
    /// travel of 380. Factor 0.5 then puts the bar at 0 + 5 + 190 = 195, so side A spans 0 to 195
    /// and side B spans 205 to 400. Convert.ToInt32 rounds halves to even.
    /// </summary>
    private void ResizeSplitX() {
      Int32 Width = MyDisplayRect.Width - MyBorderPadding.Horizontal - MyControlPaddingA.Horizontal - MyControlPaddingB.Horizontal - MySpliterSize;
      MySpliterDrawRect.X = MyBorderPadding.Left + MyControlPaddingA.Horizontal + Convert.ToInt32(MySpliterFactor * Width);
      MySpliterDrawRect.Y = MyBorderPadding.Top;
      MySpliterDrawRect.Width = MySpliterSize;
      MySpliterDrawRect.Height = MyDisplayRect.Height - MyBorderPadding.Vertical;
      // A bar thinner than 8 gets an 8-wide hit area starting (9 - size) / 2 to its left. For
      // example, size 3 gives X - 3 to X + 5, so the bar stays easy to grab.
      if (MySpliterSize < 8) {
        MySpliterMoveRect.X = MySpliterDrawRect.X - (9 - MySpliterSize) / 2;
        MySpliterMoveRect.Y = MyBorderPadding.Top;
        MySpliterMoveRect.Width = 8;
        MySpliterMoveRect.Height = MyDisplayRect.Height - MyBorderPadding.Vertical;
      } else {
        MySpliterMoveRect = MySpliterDrawRect;
      }
      if (MyUseSpliterButton) {
        // Y is the vertical middle of the inner area; button A ends there and button B starts
        // there. Both are centered on the bar, so a 16-wide button over a 10-wide bar starts 3
        // pixels to its left.
        Int32 Y = MyBorderPadding.Top + (MyDisplayRect.Height - MyBorderPadding.Vertical) / 2;
        MyButtonRectA.X = MySpliterDrawRect.X - (MySpliterButtonSize.Width - MySpliterSize) / 2;
        MyButtonRectA.Y = Y - MySpliterButtonSize.Height;
        MyButtonRectA.Size = MySpliterButtonSize;
        MyButtonRectB.X = MyButtonRectA.X;
        MyButtonRectB.Y = Y;
        MyButtonRectB.Size = MySpliterButtonSize;
      }
      // With no travel left, zero widths make the half-open tests in GetHoverType fail, so neither
      // the bar nor the buttons can be hovered.
      if (Width < 1) {
        MySpliterMoveRect.Width = 0;
        MyButtonRectA.Width = 0;
        MyButtonRectB.Width = 0;
      }
      MyBorderRectA.X = MyBorderPadding.Left;
      MyBorderRectA.Y = MyBorderPadding.Top;
      MyBorderRectA.Width = MySpliterDrawRect.X - MyBorderPadding.Left;
      MyBorderRectA.Height = MyDisplayRect.Height - MyBorderPadding.Vertical;
      // A child gets its area in the parent's coordinates by adding MyDisplayRect's origin.
      // Without a child, the local rect is kept for paint to fill.
      if (MyControlA != null) {
        Int32 MyClipPosX = MyDisplayRect.X + MyBorderRectA.X + MyControlPaddingA.Left;
        Int32 MyClipPosY = MyDisplayRect.Y + MyBorderRectA.Y + MyControlPaddingA.Top;
        Int32 MyWidth = MyBorderRectA.Width - MyControlPaddingA.Horizontal;
        Int32 MyHeight = MyBorderRectA.Height - MyControlPaddingA.Vertical;
        MyControlA.Message(TDDrawMessage.WM_ReSize, new Rectangle(MyClipPosX, MyClipPosY, MyWidth, MyHeight));
      } else {
        MyControlRectA.X = MyBorderRectA.X + MyControlPaddingA.Left;
        MyControlRectA.Y = MyBorderRectA.Y + MyControlPaddingA.Top;
        MyControlRectA.Width = MyBorderRectA.Width - MyControlPaddingA.Horizontal;
        MyControlRectA.Height = MyBorderRectA.Height - MyControlPaddingA.Vertical;
      }

      // Side B takes everything to the right of the bar, up to the right border.
      MyBorderRectB.X = MySpliterDrawRect.Right;
      MyBorderRectB.Y = MyBorderPadding.Top;
      MyBorderRectB.Width = MyDisplayRect.Width - MySpliterDrawRect.Right - MyBorderPadding.Right;
      MyBorderRectB.Height = MyDisplayRect.Height - MyBorderPadding.Vertical;
      if (MyControlB != null) {
        Int32 MyClipPosX = MyDisplayRect.X + MyBorderRectB.X + MyControlPaddingB.Left;
        Int32 MyClipPosY = MyDisplayRect.Y + MyBorderRectB.Y + MyControlPaddingB.Top;
        Int32 MyWidth = MyBorderRectB.Width - MyControlPaddingB.Horizontal;
        Int32 MyHeight = MyBorderRectB.Height - MyControlPaddingB.Vertical;
        MyControlB.Message(TDDrawMessage.WM_ReSize, new Rectangle(MyClipPosX, MyClipPosY, MyWidth, MyHeight));
      } else {
        MyControlRectB.X = MyBorderRectB.X + MyControlPaddingB.Left;
        MyControlRectB.Y = MyBorderRectB.Y + MyControlPaddingB.Top;
        MyControlRectB.Width = MyBorderRectB.Width - MyControlPaddingB.Horizontal;
        MyControlRectB.Height = MyBorderRectB.Height - MyControlPaddingB.Vertical;
      }
    }

    /// <summary>
    /// Mirror of ResizeSplitX along Y: the bar spans the full inner width and moves vertically, and
    /// the buttons sit left and right of the horizontal middle, with A ending and B starting there.
    /// </summary>
    private void ResizeSplitY() {
      Int32 Height = MyDisplayRect.Height - MyBorderPadding.Vertical - MyControlPaddingA.Vertical - MyControlPaddingB.Vertical - MySpliterSize;
      MySpliterDrawRect.X = MyBorderPadding.Left;
      MySpliterDrawRect.Y = MyBorderPadding.Top + MyControlPaddingA.Vertical + Convert.ToInt32(MySpliterFactor * Height);
      MySpliterDrawRect.Width = MyDisplayRect.Width - MyBorderPadding.Horizontal;
      MySpliterDrawRect.Height = MySpliterSize;
      if (MySpliterSize < 8) {
        MySpliterMoveRect.X = MyBorderPadding.Left;
        MySpliterMoveRect.Y = MySpliterDrawRect.Y - (9 - MySpliterSize) / 2;
        MySpliterMoveRect.Width = MyDisplayRect.Width - MyBorderPadding.Horizontal;
        MySpliterMoveRect.Height = 8;
      } else {
        MySpliterMoveRect = MySpliterDrawRect;
      }
      if (MyUseSpliterButton) {
        Int32 X = MyBorderPadding.Left + (MyDisplayRect.Width - MyBorderPadding.Horizontal) / 2;
        MyButtonRectA.X = X - MySpliterButtonSize.Width;
        MyButtonRectA.Y = MySpliterDrawRect.Y - (MySpliterButtonSize.Height - MySpliterSize) / 2;
        MyButtonRectA.Size = MySpliterButtonSize;
        MyButtonRectB.X = X;
        MyButtonRectB.Y = MyButtonRectA.Y;
        MyButtonRectB.Size = MySpliterButtonSize;
      }
      // Same zero-extent rule as the X layout, applied to heights.
      if (Height < 1) {
        MySpliterMoveRect.Height = 0;
        MyButtonRectA.Height = 0;
        MyButtonRectB.Height = 0;
      }
      MyBorderRectA.X = MyBorderPadding.Left;
      MyBorderRectA.Y = MyBorderPadding.Top;
      MyBorderRectA.Width = MyDisplayRect.Width - MyBorderPadding.Horizontal;
      MyBorderRectA.Height = MySpliterDrawRect.Y - MyBorderPadding.Top;
      if (MyControlA != null) {
        Int32 MyClipPosX = MyDisplayRect.X + MyBorderRectA.X + MyControlPaddingA.Left;
        Int32 MyClipPosY = MyDisplayRect.Y + MyBorderRectA.Y + MyControlPaddingA.Top;
        Int32 MyWidth = MyBorderRectA.Width - MyControlPaddingA.Horizontal;
        Int32 MyHeight = MyBorderRectA.Height - MyControlPaddingA.Vertical;
        MyControlA.Message(TDDrawMessage.WM_ReSize, new Rectangle(MyClipPosX, MyClipPosY, MyWidth, MyHeight));
      } else {
        MyControlRectA.X = MyBorderRectA.X + MyControlPaddingA.Left;
        MyControlRectA.Y = MyBorderRectA.Y + MyControlPaddingA.Top;
        MyControlRectA.Width = MyBorderRectA.Width - MyControlPaddingA.Horizontal;
        MyControlRectA.Height = MyBorderRectA.Height - MyControlPaddingA.Vertical;
      }

      // Side B starts at the bar's bottom edge and runs to the bottom border.
      MyBorderRectB.X = MySpliterDrawRect.Left;
      MyBorderRectB.Y = MySpliterDrawRect.Bottom;
      MyBorderRectB.Width = MyDisplayRect.Width - MyBorderPadding.Horizontal;
      MyBorderRectB.Height = MyDisplayRect.Height - MySpliterDrawRect.Bottom - MyBorderPadding.Bottom;
      if (MyControlB != null) {
        Int32 MyClipPosX = MyDisplayRect.X + MyBorderRectB.X + MyControlPaddingB.Left;
        Int32 MyClipPosY = MyDisplayRect.Y + MyBorderRectB.Y + MyControlPaddingB.Top;
        Int32 MyWidth = MyBorderRectB.Width - MyControlPaddingB.Horizontal;
        Int32 MyHeight = MyBorderRectB.Height - MyControlPaddingB.Vertical;
        MyControlB.Message(TDDrawMessage.WM_ReSize, new Rectangle(MyClipPosX, MyClipPosY, MyWidth, MyHeight));
      } else {
        MyControlRectB.X = MyBorderRectB.X + MyControlPaddingB.Left;
        MyControlRectB.Y = MyBorderRectB.Y + MyControlPaddingB.Top;
        MyControlRectB.Width = MyBorderRectB.Width - MyControlPaddingB.Horizontal;
        MyControlRectB.Height = MyBorderRectB.Height - MyControlPaddingB.Vertical;
      }
    }

    /// <summary>
    /// Used when a clip rectangle exists. The bar position is computed without the control
    /// paddings, the button rects are left unchanged, and each child gets WM_ClipSize with a
    /// sub-rectangle from MyClipRect.GetRect covering its side. Example: width 400, no border, bar
    /// 10 and factor 0.5 put the bar at 195, giving A 0 to 195 and B 205 to 400.
    /// </summary>
    private void ClipsizeSplitX() {
      Int32 Width = MyDisplayRect.Width - MyBorderPadding.Horizontal - MySpliterSize;
      MySpliterDrawRect.X = MyBorderPadding.Left + Convert.ToInt32(MySpliterFactor * Width);
      MySpliterDrawRect.Y = MyBorderPadding.Top;
      MySpliterDrawRect.Width = MySpliterSize;
      MySpliterDrawRect.Height = MyDisplayRect.Height - MyBorderPadding.Vertical;
      if (MySpliterSize < 8) {
        MySpliterMoveRect.X = MySpliterDrawRect.X - (9 - MySpliterSize) / 2;
        MySpliterMoveRect.Y = MyBorderPadding.Top;
        MySpliterMoveRect.Width = 8;
        MySpliterMoveRect.Height = MyDisplayRect.Height - MyBorderPadding.Vertical;
      } else {
        MySpliterMoveRect = MySpliterDrawRect;
      }
      // Only the hit area collapses here; the button rects keep their values from the last full
      // layout.
      if (Width < 1) {
        MySpliterMoveRect.Width = 0;
      }
      if (MyControlA != null) {
        MyControlA.Message(TDDrawMessage.WM_ClipSize, MyClipRect.GetRect(MyBorderPadding.Left, MyBorderPadding.Top,
          MySpliterDrawRect.X - MyBorderPadding.Left, MyDisplayRect.Height - MyBorderPadding.Vertical));
      }

      if (MyControlB != null) {
        MyControlB.Message(TDDrawMessage.WM_ClipSize, MyClipRect.GetRect(MySpliterDrawRect.Right, MyBorderPadding.Top,
          MyDisplayRect.Width - MySpliterDrawRect.Right - MyBorderPadding.Right, MyDisplayRect.Height - MyBorderPadding.Vertical));
      }
    }

    /// <summary>
    /// Mirror of ClipsizeSplitX along Y: A gets the strip above the bar and B the strip below it.
    /// </summary>
    private void ClipsizeSplitY() {
      Int32 Height = MyDisplayRect.Height - MyBorderPadding.Vertical - MySpliterSize;
      MySpliterDrawRect.X = MyBorderPadding.Left;
      MySpliterDrawRect.Y = MyBorderPadding.Top + Convert.ToInt32(MySpliterFactor * Height);
      MySpliterDrawRect.Width = MyDisplayRect.Width - MyBorderPadding.Horizontal;
      MySpliterDrawRect.Height = MySpliterSize;
      if (MySpliterSize < 8) {
        MySpliterMoveRect.X = MyBorderPadding.Left;
        MySpliterMoveRect.Y = MySpliterDrawRect.Y - (9 - MySpliterSize) / 2;
        MySpliterMoveRect.Width = MyDisplayRect.Width - MyBorderPadding.Horizontal;
        MySpliterMoveRect.Height = 8;
      } else {
        MySpliterMoveRect = MySpliterDrawRect;
      }
      if (Height < 1) {
        MySpliterMoveRect.Height = 0;
      }
      if (MyControlA != null) {
        MyControlA.Message(TDDrawMessage.WM_ClipSize, MyClipRect.GetRect(MyBorderPadding.Left, MyBorderPadding.Top,
          MyDisplayRect.Width - MyBorderPadding.Horizontal, MySpliterDrawRect.Y - MyBorderPadding.Top));
      }

      if (MyControlB != null) {
        MyControlB.Message(TDDrawMessage.WM_ClipSize, MyClipRect.GetRect(MyBorderPadding.Left, MySpliterDrawRect.Bottom,
          MyDisplayRect.Width - MyBorderPadding.Horizontal, MyDisplayRect.Height - MySpliterDrawRect.Bottom - MyBorderPadding.Bottom));
      }
    }

    /// <summary>
    /// Buttons are tested before the bar because they overlap it and are wider. All tests are
    /// half-open, so a point on Right or Bottom counts as outside. With buttons off, the button
    /// rects stay empty and never match. Any other point counts as Border; Nothing only comes from
    /// OnMouseLeave.
    /// </summary>
    private TDSplitHoverType GetHoverType() {
      Int32 PosX = MyMouseLocation.X;
      Int32 PosY = MyMouseLocation.Y;
      if (PosX >= MyButtonRectA.X && PosX < MyButtonRectA.Right && PosY >= MyButtonRectA.Y && PosY < MyButtonRectA.Bottom) {
        return TDSplitHoverType.ButtonA;
      }
      if (PosX >= MyButtonRectB.X && PosX < MyButtonRectB.Right && PosY >= MyButtonRectB.Y && PosY < MyButtonRectB.Bottom) {
        return TDSplitHoverType.ButtonB;
      }
      if (PosX >= MySpliterMoveRect.X && PosX < MySpliterMoveRect.Right && PosY >= MySpliterMoveRect.Y && PosY < MySpliterMoveRect.Bottom) {
        return TDSplitHoverType.Spliter;
      }
      return TDSplitHoverType.Border;
    }

    /// <summary>
    /// Draws a chevron with its point on the right. An upper arm runs down and right from the top,
    /// and a lower arm mirrors it from the bottom; each is outlined in Color with two FillColor
    /// lines inside. With Size 3 the shape covers columns PosX to PosX + 6 and rows PosY to PosY +
    /// 11, and the arms meet between rows PosY + 5 and PosY + 6.
    /// </summary>
    private void DrawSpliterSymbolOpen(TDDrawSurface Surface, Int32 PosX, Int32 PosY, Int32 Size, UInt32 Color, UInt32 FillColor) {
      Surface.DrawLine(PosX + 1, PosY, PosX + Size + 3, PosY + Size + 2, Color);
      Surface.DrawLine(PosX, PosY + 2, PosX + Size, PosY + Size + 2, Color);
      Surface.DrawLine(PosX, PosY, PosX, PosY + 2, Color);
      Surface.DrawLine(PosX + 1, PosY + 1, PosX + Size + 2, PosY + Size + 2, FillColor);
      Surface.DrawLine(PosX + 1, PosY + 2, PosX + Size + 1, PosY + Size + 2, FillColor);
      Surface.DrawLine(PosX + 1, PosY + Size * 2 + 5, PosX + Size + 3, PosY + Size + 3, Color);
      Surface.DrawLine(PosX, PosY + Size * 2 + 3, PosX + Size, PosY + Size + 3, Color);
      Surface.DrawLine(PosX, PosY + Size * 2 + 5, PosX, PosY + Size * 2 + 3, Color);
      Surface.DrawLine(PosX + 1, PosY + Size * 2 + 4, PosX + Size + 2, PosY + Size + 3, FillColor);
      Surface.DrawLine(PosX + 1, PosY + Size * 2 + 3, PosX + Size + 1, PosY + Size + 3, FillColor);
    }

    /// <summary>
    /// Horizontal mirror of DrawSpliterSymbolOpen: the rows are the same, but the arms run from the
    /// right edge toward PosX, so the point is on the left.
    /// </summary>
    private void DrawSpliterSymbolClose(TDDrawSurface Surface, Int32 PosX, Int32 PosY, Int32 Size, UInt32 Color, UInt32 FillColor) {
      Surface.DrawLine(PosX + Size + 2, PosY, PosX, PosY + Size + 2, Color);
      Surface.DrawLine(PosX + Size + 3, PosY + 2, PosX + 3, PosY + Size + 2, Color);
      Surface.DrawLine(PosX + Size + 3, PosY, PosX + Size + 3, PosY + 2, Color);
      Surface.DrawLine(PosX + Size + 2, PosY + 1, PosX + 1, PosY + Size + 2, FillColor);
      Surface.DrawLine(PosX + Size + 2, PosY + 2, PosX + 2, PosY + Size + 2, FillColor);
      Surface.DrawLine(PosX + Size + 2, PosY + Size * 2 + 5, PosX, PosY + Size + 3, Color);
      Surface.DrawLine(PosX + Size + 3, PosY + Size * 2 + 3, PosX + 3, PosY + Size + 3, Color);
      Surface.DrawLine(PosX + Size + 3, PosY + Size * 2 + 5, PosX + Size + 3, PosY + Size * 2 + 3, Color);
      Surface.DrawLine(PosX + Size + 2, PosY + Size * 2 + 4, PosX + 1, PosY + Size + 3, FillColor);
      Surface.DrawLine(PosX + Size + 2, PosY + Size * 2 + 3, PosX + 2, PosY + Size + 3, FillColor);
    }

    /// <summary>
    /// Builds four symbol frames side by side, each MySpliterSymbolRect.Width wide. Frame 0 holds
    /// one right-pointing chevron, frame 1 two of them 3 pixels apart, frame 2 one left-pointing
    /// chevron, and frame 3 two. The outline and fill colors come from the normal gradient's End
    /// color with GetColorReference offsets -40 and -10.
    /// </summary>
    private TDDrawImage MakeSpliterSymbolImage(TDDrawSurface Surface) {
      TDDrawImage SymbolImage = new TDDrawImage(MySpliterSymbolRect.Width * 4, MySpliterSymbolRect.Height, false);
      UInt32 Color = GetColorReference(MySpliterDrawColor.End, -40);
      UInt32 FillColor = GetColorReference(MySpliterDrawColor.End, -10);
      Int32 Size = 3;
      Surface.SetClip(SymbolImage);
      DrawSpliterSymbolOpen(Surface, MySpliterSymbolRect.Width * 0 + 2, 0, Size, Color, FillColor);
      DrawSpliterSymbolOpen(Surface, MySpliterSymbolRect.Width * 1, 0, Size, Color, FillColor);
      DrawSpliterSymbolOpen(Surface, MySpliterSymbolRect.Width * 1 + 3, 0, Size, Color, FillColor);
      DrawSpliterSymbolClose(Surface, MySpliterSymbolRect.Width * 2 + 1, 0, Size, Color, FillColor);
      DrawSpliterSymbolClose(Surface, MySpliterSymbolRect.Width * 3, 0, Size, Color, FillColor);
      DrawSpliterSymbolClose(Surface, MySpliterSymbolRect.Width * 3 + 3, 0, Size, Color, FillColor);
      return SymbolImage;
    }

    /// <summary>
    /// Stacks two frames of button size: the normal frame on top, painted with MySpliterDrawColor,
    /// and the hover frame below, painted with MySpliterDrawColorHover. In each frame the alpha is
    /// cleared first, then a rounded rectangle Delta taller restores opacity. Only the top corners
    /// end up rounded, and a straight line on the frame's last row closes the bottom.
    /// </summary>
    private TDDrawImage MakeSpliterButtonTopImage(TDDrawSurface Surface) {
      TDDrawImage ButtonImage = new TDDrawImage(MySpliterButtonSize.Width, MySpliterButtonSize.Height * 2, false);
      Int32 RoundX = TDGlobalSetting.ZoomInt32(7);
      Int32 RoundY = TDGlobalSetting.ZoomInt32(5);
      Int32 Delta = TDGlobalSetting.ZoomInt32(10);
      Surface.SetClip(ButtonImage);
      Surface.DrawColorLineY(0, 0, MySpliterButtonSize.Height, MySpliterDrawColor);
      // Clearing alpha before the rounded fill is what leaves the cut corners transparent.
      Surface.FillAlphaRectangle(0, 0, MySpliterButtonSize.Width, MySpliterButtonSize.Height, 0);
      Surface.FillAlphaRectangleRound(0, 0, MySpliterButtonSize.Width, MySpliterButtonSize.Height + Delta, RoundX, RoundY, 255);
      Surface.DrawRectangleRound(0, 0, MySpliterButtonSize.Width, MySpliterButtonSize.Height + Delta, RoundX, RoundY, MySpliterDrawColor.End);
      Surface.DrawLineX(0, MySpliterButtonSize.Height - 1, MySpliterButtonSize.Width, MySpliterDrawColor.End);
      // The first frame's rounded shape spills Delta rows into this frame. Drawing this frame
      // afterwards, starting with its own alpha clear, overwrites that spill, so this order must
      // stay.
      Surface.DrawColorLineY(0, MySpliterButtonSize.Height, MySpliterButtonSize.Height, MySpliterDrawColorHover);
      Surface.FillAlphaRectangle(0, MySpliterButtonSize.Height, MySpliterButtonSize.Width, MySpliterButtonSize.Height, 0);
      Surface.FillAlphaRectangleRound(0, MySpliterButtonSize.Height, MySpliterButtonSize.Width, MySpliterButtonSize.Height + Delta, RoundX, RoundY, 255);
      Surface.DrawRectangleRound(0, MySpliterButtonSize.Height, MySpliterButtonSize.Width, MySpliterButtonSize.Height + Delta, RoundX, RoundY, MySpliterDrawColor.End);
      Surface.DrawLineX(0, MySpliterButtonSize.Height + MySpliterButtonSize.Height - 1, MySpliterButtonSize.Width, MySpliterDrawColor.End);
      return ButtonImage;
    }

    /// <summary>
    /// Same two frames, with the rounding at the bottom instead. Each rounded rectangle starts
    /// Delta above its frame, so only the bottom corners show, and a straight line closes the top
    /// row. The hover frame is drawn first because its shape reaches Delta rows up into the normal
    /// frame, which then overwrites that part.
    /// </summary>
    private TDDrawImage MakeSpliterButtonBottomImage(TDDrawSurface Surface) {
      TDDrawImage ButtonImage = new TDDrawImage(MySpliterButtonSize.Width, MySpliterButtonSize.Height * 2, false);
      Int32 RoundX = TDGlobalSetting.ZoomInt32(7);
      Int32 RoundY = TDGlobalSetting.ZoomInt32(5);
      Int32 Delta = TDGlobalSetting.ZoomInt32(10);
      Surface.SetClip(ButtonImage);
      Surface.DrawColorLineY(0, MySpliterButtonSize.Height, MySpliterButtonSize.Height, MySpliterDrawColorHover);
      Surface.FillAlphaRectangle(0, MySpliterButtonSize.Height, MySpliterButtonSize.Width, MySpliterButtonSize.Height, 0);
      Surface.FillAlphaRectangleRound(0, MySpliterButtonSize.Height - Delta, MySpliterButtonSize.Width, MySpliterButtonSize.Height + Delta, RoundX, RoundY, 255);
      Surface.DrawRectangleRound(0, MySpliterButtonSize.Height - Delta, MySpliterButtonSize.Width, MySpliterButtonSize.Height + Delta, RoundX, RoundY, MySpliterDrawColor.End);
      Surface.DrawLineX(0, MySpliterButtonSize.Height, MySpliterButtonSize.Width, MySpliterDrawColor.End);
      Surface.DrawColorLineY(0, 0, MySpliterButtonSize.Height, MySpliterDrawColor);
      Surface.FillAlphaRectangle(0, 0, MySpliterButtonSize.Width, MySpliterButtonSize.Height, 0);
      Surface.FillAlphaRectangleRound(0, -Delta, MySpliterButtonSize.Width, MySpliterButtonSize.Height + Delta, RoundX, RoundY, 255);
      Surface.DrawRectangleRound(0, -Delta, MySpliterButtonSize.Width, MySpliterButtonSize.Height + Delta, RoundX, RoundY, MySpliterDrawColor.End);
      Surface.DrawLineX(0, 0, MySpliterButtonSize.Width, MySpliterDrawColor.End);
      return ButtonImage;
    }

    /// <summary>
    /// Paints the bar, the empty sides and the borders, then the buttons. The bar's look depends on
    /// style and hover: None always uses the plain back color; Border is plain until hovered, then
    /// uses the border gradient; Button uses the normal gradient or, when hovered, the hover
    /// gradient.
    /// </summary>
    protected virtual void OnPaintSplitX() {
      if (MyHoverType == TDSplitHoverType.Spliter) {
        switch (MyStyle) {
          case TDControlStyle.None: FillRectangle(MySpliterDrawRect.X, MySpliterDrawRect.Y, MySpliterDrawRect.Width, MySpliterDrawRect.Height, MySpliterBackColor); break;
          case TDControlStyle.Border: DrawLineYColorArray(MySpliterDrawRect.X, MySpliterDrawRect.Y, MySpliterDrawRect.Height, MySpliterBorderColorArray); break;
          case TDControlStyle.Button: DrawLineYColorArray(MySpliterDrawRect.X, MySpliterDrawRect.Y, MySpliterDrawRect.Height, MySpliterHoverColorArray); break;
        }
      } else {
        switch (MyStyle) {
          case TDControlStyle.None: FillRectangle(MySpliterDrawRect.X, MySpliterDrawRect.Y, MySpliterDrawRect.Width, MySpliterDrawRect.Height, MySpliterBackColor); break;
          case TDControlStyle.Border: FillRectangle(MySpliterDrawRect.X, MySpliterDrawRect.Y, MySpliterDrawRect.Width, MySpliterDrawRect.Height, MySpliterBackColor); break;
          case TDControlStyle.Button: DrawLineYColorArray(MySpliterDrawRect.X, MySpliterDrawRect.Y, MySpliterDrawRect.Height, MySpliterColorArray); break;
        }
      }
      if (MyControlA == null) {
        FillRectangle(MyControlRectA.X, MyControlRectA.Y, MyControlRectA.Width, MyControlRectA.Height, MyBackColor);
      }
      if (MyControlB == null) {
        FillRectangle(MyControlRectB.X, MyControlRectB.Y, MyControlRectB.Width, MyControlRectB.Height, MyBackColor);
      }
      DrawBorder(MyBorderPadding.Left, MyBorderPadding.Right, MyBorderPadding.Top, MyBorderPadding.Bottom, MyBorderColor);
      DrawBorderLine(MyBorderRectA.X, MyBorderRectA.Y, MyBorderRectA.Width, MyBorderRectA.Height,
        MyControlPaddingA.Left, MyControlPaddingA.Right, MyControlPaddingA.Top, MyControlPaddingA.Bottom, MyControlBorderColor);
      DrawBorderLine(MyBorderRectB.X, MyBorderRectB.Y, MyBorderRectB.Width, MyBorderRectB.Height,
        MyControlPaddingB.Left, MyControlPaddingB.Right, MyControlPaddingB.Top, MyControlPaddingB.Bottom, MyControlBorderColor);

      if (!MyUseSpliterButton) {
        return;
      }
      // The hover frame, at offset Height in the stacked image, shows only while the button is
      // hovered and the left button is not held, so a pressed button falls back to the normal
      // frame.
      if (MyHoverType == TDSplitHoverType.ButtonA && MyMouseButton != MouseButtons.Left) {
        DrawImageTransparent(MyButtonRectA.X, MyButtonRectA.Y,
          MySpliterButtonSize.Width, MySpliterButtonSize.Height, MySpliterTopImage, 0, MySpliterButtonSize.Height);
      } else {
        DrawImageTransparent(MyButtonRectA.X, MyButtonRectA.Y,
          MySpliterButtonSize.Width, MySpliterButtonSize.Height, MySpliterTopImage, 0, 0);
      }
      // The symbol image holds frames in columns of MySpliterSymbolRect.Width; the button state
      // picks the column, and each button has its own mapping from state to column.
      switch (MyButtonIndexA) {
        case 0: DrawImageAlpha(MyButtonRectA.X + MySpliterSymbolRect.X, MyButtonRectA.Y + MySpliterSymbolRect.Y,
          MySpliterSymbolRect.Width, MySpliterSymbolRect.Height, MySpliterSymbolImage, 2 * MySpliterSymbolRect.Width, 0); break;
        case 1: DrawImageAlpha(MyButtonRectA.X + MySpliterSymbolRect.X, MyButtonRectA.Y + MySpliterSymbolRect.Y,
          MySpliterSymbolRect.Width, MySpliterSymbolRect.Height, MySpliterSymbolImage, 0 * MySpliterSymbolRect.Width, 0); break;
        case 2: DrawImageAlpha(MyButtonRectA.X + MySpliterSymbolRect.X, MyButtonRectA.Y + MySpliterSymbolRect.Y,
          MySpliterSymbolRect.Width, MySpliterSymbolRect.Height, MySpliterSymbolImage, 3 * MySpliterSymbolRect.Width, 0); break;
      }

      if (MyHoverType == TDSplitHoverType.ButtonB && MyMouseButton != MouseButtons.Left) {
        DrawImageTransparent(MyButtonRectB.X, MyButtonRectB.Y,
          MySpliterButtonSize.Width, MySpliterButtonSize.Height, MySpliterBottomImage, 0, MySpliterButtonSize.Height);
      } else {
        DrawImageTransparent(MyButtonRectB.X, MyButtonRectB.Y,
          MySpliterButtonSize.Width, MySpliterButtonSize.Height, MySpliterBottomImage, 0, 0);
      }
      switch (MyButtonIndexB) {
        case 0: DrawImageAlpha(MyButtonRectB.X + MySpliterSymbolRect.X, MyButtonRectB.Y + MySpliterSymbolRect.Y,
          MySpliterSymbolRect.Width, MySpliterSymbolRect.Height, MySpliterSymbolImage, 0 * MySpliterSymbolRect.Width, 0); break;
        case 1: DrawImageAlpha(MyButtonRectB.X + MySpliterSymbolRect.X, MyButtonRectB.Y + MySpliterSymbolRect.Y,
          MySpliterSymbolRect.Width, MySpliterSymbolRect.Height, MySpliterSymbolImage, 2 * MySpliterSymbolRect.Width, 0); break;
        case 2: DrawImageAlpha(MyButtonRectB.X + MySpliterSymbolRect.X, MyButtonRectB.Y + MySpliterSymbolRect.Y,
          MySpliterSymbolRect.Width, MySpliterSymbolRect.Height, MySpliterSymbolImage, 1 * MySpliterSymbolRect.Width, 0); break;
      }
    }

    /// <summary>
    /// Same sequence as OnPaintSplitX using the rotated images. The bar uses X gradients, button A
    /// draws from the bottom image and B from the top image, button frames are picked along X by
    /// the button width, and symbol frames along Y by the symbol height.
    /// </summary>
    protected virtual void OnPaintSplitY() {
      if (MyHoverType == TDSplitHoverType.Spliter) {
        switch (MyStyle) {
          case TDControlStyle.None: FillRectangle(MySpliterDrawRect.X, MySpliterDrawRect.Y, MySpliterDrawRect.Width, MySpliterDrawRect.Height, MySpliterBackColor); break;
          case TDControlStyle.Border: DrawLineXColorArray(MySpliterDrawRect.X, MySpliterDrawRect.Y, MySpliterDrawRect.Width, MySpliterBorderColorArray); break;
          case TDControlStyle.Button: DrawLineXColorArray(MySpliterDrawRect.X, MySpliterDrawRect.Y, MySpliterDrawRect.Width, MySpliterHoverColorArray); break;
        }
      } else {
        switch (MyStyle) {
          case TDControlStyle.None: FillRectangle(MySpliterDrawRect.X, MySpliterDrawRect.Y, MySpliterDrawRect.Width, MySpliterDrawRect.Height, MySpliterBackColor); break;
          case TDControlStyle.Border: FillRectangle(MySpliterDrawRect.X, MySpliterDrawRect.Y, MySpliterDrawRect.Width, MySpliterDrawRect.Height, MySpliterBackColor); break;
          case TDControlStyle.Button: DrawLineXColorArray(MySpliterDrawRect.X, MySpliterDrawRect.Y, MySpliterDrawRect.Width, MySpliterColorArray); break;
        }
      }
      if (MyControlA == null) {
        FillRectangle(MyControlRectA.X, MyControlRectA.Y, MyControlRectA.Width, MyControlRectA.Height, MyBackColor);
      }
      if (MyControlB == null) {
        FillRectangle(MyControlRectB.X, MyControlRectB.Y, MyControlRectB.Width, MyControlRectB.Height, MyBackColor);
      }
      DrawBorder(MyBorderPadding.Left, MyBorderPadding.Right, MyBorderPadding.Top, MyBorderPadding.Bottom, MyBorderColor);
      DrawBorderLine(MyBorderRectA.X, MyBorderRectA.Y, MyBorderRectA.Width, MyBorderRectA.Height,
        MyControlPaddingA.Left, MyControlPaddingA.Right, MyControlPaddingA.Top, MyControlPaddingA.Bottom, MyControlBorderColor);
      DrawBorderLine(MyBorderRectB.X, MyBorderRectB.Y, MyBorderRectB.Width, MyBorderRectB.Height,
        MyControlPaddingB.Left, MyControlPaddingB.Right, MyControlPaddingB.Top, MyControlPaddingB.Bottom, MyControlBorderColor);

      if (!MyUseSpliterButton) {
        return;
      }
      // In the rotated images the hover frame sits at x 0 and the normal frame at x Width.
      if (MyHoverType == TDSplitHoverType.ButtonA && MyMouseButton != MouseButtons.Left) {
        DrawImageTransparent(MyButtonRectA.X, MyButtonRectA.Y,
          MySpliterButtonSize.Width, MySpliterButtonSize.Height, MySpliterBottomImage, 0, 0);
      } else {
        DrawImageTransparent(MyButtonRectA.X, MyButtonRectA.Y,
          MySpliterButtonSize.Width, MySpliterButtonSize.Height, MySpliterBottomImage, MySpliterButtonSize.Width, 0);
      }
      switch (MyButtonIndexA) {
        case 0: DrawImageAlpha(MyButtonRectA.X + MySpliterSymbolRect.X, MyButtonRectA.Y + MySpliterSymbolRect.Y,
          MySpliterSymbolRect.Width, MySpliterSymbolRect.Height, MySpliterSymbolImage, 0, 2 * MySpliterSymbolRect.Height); break;
        case 1: DrawImageAlpha(MyButtonRectA.X + MySpliterSymbolRect.X, MyButtonRectA.Y + MySpliterSymbolRect.Y,
          MySpliterSymbolRect.Width, MySpliterSymbolRect.Height, MySpliterSymbolImage, 0, 0 * MySpliterSymbolRect.Height); break;
        case 2: DrawImageAlpha(MyButtonRectA.X + MySpliterSymbolRect.X, MyButtonRectA.Y + MySpliterSymbolRect.Y,
          MySpliterSymbolRect.Width, MySpliterSymbolRect.Height, MySpliterSymbolImage, 0, 3 * MySpliterSymbolRect.Height); break;
      }

      if (MyHoverType == TDSplitHoverType.ButtonB && MyMouseButton != MouseButtons.Left) {
        DrawImageTransparent(MyButtonRectB.X, MyButtonRectB.Y,
          MySpliterButtonSize.Width, MySpliterButtonSize.Height, MySpliterTopImage, 0, 0);
      } else {
        DrawImageTransparent(MyButtonRectB.X, MyButtonRectB.Y,
          MySpliterButtonSize.Width, MySpliterButtonSize.Height, MySpliterTopImage, MySpliterButtonSize.Width, 0);
      }
      switch (MyButtonIndexB) {
        case 0: DrawImageAlpha(MyButtonRectB.X + MySpliterSymbolRect.X, MyButtonRectB.Y + MySpliterSymbolRect.Y,
          MySpliterSymbolRect.Width, MySpliterSymbolRect.Height, MySpliterSymbolImage, 0, 0 * MySpliterSymbolRect.Height); break;
        case 1: DrawImageAlpha(MyButtonRectB.X + MySpliterSymbolRect.X, MyButtonRectB.Y + MySpliterSymbolRect.Y,
          MySpliterSymbolRect.Width, MySpliterSymbolRect.Height, MySpliterSymbolImage, 0, 2 * MySpliterSymbolRect.Height); break;
        case 2: DrawImageAlpha(MyButtonRectB.X + MySpliterSymbolRect.X, MyButtonRectB.Y + MySpliterSymbolRect.Y,
          MySpliterSymbolRect.Width, MySpliterSymbolRect.Height, MySpliterSymbolImage, 0, 1 * MySpliterSymbolRect.Height); break;
      }
    }

    /// <summary>
    /// A null MyClipRect selects the full layout with WM_ReSize; otherwise the children get
    /// WM_ClipSize areas.
    /// </summary>
    protected override void OnResize() {
      if (MyClipRect == null) {
        if (MyUseSplitX) {
          ResizeSplitX();
        } else {
          ResizeSplitY();
        }
      } else {
        if (MyUseSplitX) {
          ClipsizeSplitX();
        } else {
          ClipsizeSplitY();
        }
      }
    }

    protected override void OnPaint() {
      if (MyUseSplitX) {
        OnPaintSplitX();
      } else {
        OnPaintSplitY();
      }
    }

    /// <summary>
    /// Repaints and changes the cursor only when the hover region changes; when it stays the same,
    /// an Activated call just sets the Default cursor. The bar gets VSplit when the sides are side
    /// by side and HSplit when they are stacked, and the buttons get Hand.
    /// </summary>
    protected override void OnMouseMove(Boolean Activated) {
      TDSplitHoverType HoverType = GetHoverType();
      if (MyHoverType == HoverType) {
        if (Activated) {
          MyDevice.Cursor = Cursors.Default;
        }
        return;
      }
      MyHoverType = HoverType;
      switch (HoverType) {
        case TDSplitHoverType.Nothing: MyDevice.Cursor = Cursors.Default; break;
        case TDSplitHoverType.Border: MyDevice.Cursor = Cursors.Default; break;
        case TDSplitHoverType.Spliter:
          if (MyUseSplitX) {
            MyDevice.Cursor = Cursors.VSplit;
          } else {
            MyDevice.Cursor = Cursors.HSplit;
          } break;
        case TDSplitHoverType.ButtonA: MyDevice.Cursor = Cursors.Hand; break;
        case TDSplitHoverType.ButtonB: MyDevice.Cursor = Cursors.Hand; break;
      }
      UpdatePaint(false);
    }

    /// <summary>
    /// Drags the bar while the left button is held over it. The new edge is the mouse position plus
    /// the offset stored at mouse down, clamped so each side keeps its control padding, then turned
    /// back into a fraction of the free travel. Example: width 400, no border, paddings 5 and 5,
    /// bar 10 allow 5 to 385; a drag to 195 gives (195 - 5) / 380 = 0.5.
    /// </summary>
    protected override void OnMouseMoveDown() {
      if (MyHoverType != TDSplitHoverType.Spliter) {
        return;
      }
      if ((MyMouseButton & MouseButtons.Left) == 0) {
        return;
      }
      if (MyUseSplitX) {
        Int32 PosX = MyMouseLocation.X + MyMouseRefPos;
        if (PosX < MyBorderPadding.Left + MyControlPaddingA.Horizontal) {
          PosX = MyBorderPadding.Left + MyControlPaddingA.Horizontal;
        }
        if (PosX > MyDisplayRect.Width - MyBorderPadding.Right - MyControlPaddingB.Horizontal - MySpliterSize) {
          PosX = MyDisplayRect.Width - MyBorderPadding.Right - MyControlPaddingB.Horizontal - MySpliterSize;
        }
        // No movement after clamping means no relayout and no repaint.
        if (MySpliterDrawRect.X == PosX) {
          return;
        }
        MySpliterDrawRect.X = PosX;
        MySpliterFactor = PosX - MyBorderPadding.Left - MyControlPaddingA.Horizontal;
        MySpliterFactor /= MyDisplayRect.Width - MyBorderPadding.Horizontal - MyControlPaddingA.Horizontal - MyControlPaddingB.Horizontal - MySpliterSize;
      } else {
        Int32 PosY = MyMouseLocation.Y + MyMouseRefPos;
        if (PosY < MyBorderPadding.Top + MyControlPaddingA.Vertical) {
          PosY = MyBorderPadding.Top + MyControlPaddingA.Vertical;
        }
        if (PosY > MyDisplayRect.Height - MyBorderPadding.Bottom - MyControlPaddingB.Vertical - MySpliterSize) {
          PosY = MyDisplayRect.Height - MyBorderPadding.Bottom - MyControlPaddingB.Vertical - MySpliterSize;
        }
        if (MySpliterDrawRect.Y == PosY) {
          return;
        }
        MySpliterDrawRect.Y = PosY;
        MySpliterFactor = PosY - MyBorderPadding.Top - MyControlPaddingA.Vertical;
        MySpliterFactor /= MyDisplayRect.Height - MyBorderPadding.Vertical - MyControlPaddingA.Vertical - MyControlPaddingB.Vertical - MySpliterSize;
      }
      // A position at either end gives exactly 0 or 1, which marks the matching side as collapsed;
      // any other position resets both buttons to state 0.
      if (MySpliterFactor == 0) {
        MyButtonIndexA = 1;
        MyButtonIndexB = 2;
      } else if (MySpliterFactor == 1) {
        MyButtonIndexA = 2;
        MyButtonIndexB = 1;
      } else {
        MyButtonIndexA = 0;
        MyButtonIndexB = 0;
      }
      // OnResize recomputes the bar from the new fraction and sends the children their areas; then
      // this control repaints and SetDeviceClip updates the device clip.
      OnResize();
      Message(TDDrawMessage.WM_Paint, null);
      SetDeviceClip();
    }

    /// <summary>
    /// Clearing the hover keeps any hover frame or bar highlight from staying painted.
    /// </summary>
    protected override void OnMouseLeave() {
      MyHoverType = TDSplitHoverType.Nothing;
      UpdatePaint(false);
    }

    /// <summary>
    /// Acts only when the left button is the entire pressed state. On the bar it stores the grab
    /// offset used by OnMouseMoveDown; on a button it repaints, so the button shows its normal
    /// frame while held.
    /// </summary>
    protected override void OnMouseDown(MouseButtons Button) {
      if (MyMouseButton != Button) {
        return;
      }
      if (Button != MouseButtons.Left) {
        return;
      }
      switch (MyHoverType) {
        case TDSplitHoverType.Spliter:
          if (MyUseSplitX) {
            MyMouseRefPos = MySpliterDrawRect.X - MyMouseLocation.X;
          } else {
            MyMouseRefPos = MySpliterDrawRect.Y - MyMouseLocation.Y;
          } break;
        case TDSplitHoverType.ButtonA: UpdatePaint(false); break;
        case TDSplitHoverType.ButtonB: UpdatePaint(false); break;
      }
    }

    /// <summary>
    /// Runs once every mouse button is up and uses the region hovered at release. For the clicked
    /// button, state 0 saves the current fraction and collapses that button's side, state 1
    /// restores the saved fraction, and state 2 jumps to the collapse without saving. Example: at
    /// 0.4, clicking A gives 0 and saves 0.4; clicking B then gives 1 with 0.4 still saved;
    /// clicking B again restores 0.4, with both buttons back in state 0.
    /// </summary>
    protected override void OnMouseUp(MouseButtons Button) {
      if (MyMouseButton != 0) {
        return;
      }
      switch (MyHoverType) {
        case TDSplitHoverType.ButtonA:
          switch (MyButtonIndexA) {
            case 0:
              MyButtonIndexA = 1;
              MyButtonIndexB = 2;
              MySpliterFactorLast = MySpliterFactor;
              MySpliterFactor = 0;
              break;
            case 1:
              MyButtonIndexA = 0;
              MyButtonIndexB = 0;
              MySpliterFactor = MySpliterFactorLast;
              break;
            case 2:
              MyButtonIndexA = 1;
              MyButtonIndexB = 2;
              MySpliterFactor = 0;
              break;
          }
          // Relayout, repaint and device clip update in the same order as a drag.
          OnResize();
          Message(TDDrawMessage.WM_Paint, null);
          SetDeviceClip();
          break;
        case TDSplitHoverType.ButtonB:
          switch (MyButtonIndexB) {
            case 0:
              MyButtonIndexA = 2;
              MyButtonIndexB = 1;
              MySpliterFactorLast = MySpliterFactor;
              MySpliterFactor = 1;
              break;
            case 1:
              MyButtonIndexA = 0;
              MyButtonIndexB = 0;
              MySpliterFactor = MySpliterFactorLast;
              break;
            case 2:
              MyButtonIndexA = 2;
              MyButtonIndexB = 1;
              MySpliterFactor = 1;
              break;
          }
          OnResize();
          Message(TDDrawMessage.WM_Paint, null);
          SetDeviceClip();
          break;
      }
    }

    /// <summary>
    /// Rebuilds all three bar gradients for the current bar thickness from the stored colors. The
    /// SpliterSize setter calls it, but the color properties do not, so call it after changing
    /// them.
    /// </summary>
    public void CreateSpliterColors() {
      MySpliterColorArray = CreateRoundColor(MySpliterSize, 1, 1,
        GetColorS(MySpliterBeginColor), GetColorS(MySpliterBetweenColor),
        GetColorS(MySpliterMiddleColor), GetColorS(MySpliterEndColor));
      MySpliterHoverColorArray = CreateRoundColor(MySpliterSize, 1, 1,
        GetColorS(MySpliterHoverBeginColor), GetColorS(MySpliterHoverBetweenColor),
        GetColorS(MySpliterHoverMiddleColor), GetColorS(MySpliterHoverEndColor));
      MySpliterBorderColorArray = TDDrawSurface.CreateRoundColor(MySpliterSize, 0.5,
        MySpliterBorderBeginColor, MySpliterBorderMiddleColor, MySpliterBorderEndColor);
    }

    /// <summary>
    /// Stores the four normal colors and rebuilds only the normal gradient.
    /// </summary>
    public void CreateSpliterColors(UInt32 Begin, UInt32 Between, UInt32 Middle, UInt32 End) {
      MySpliterBeginColor = Begin;
      MySpliterBetweenColor = Between;
      MySpliterMiddleColor = Middle;
      MySpliterEndColor = End;
      MySpliterColorArray = CreateRoundColor(MySpliterSize, 1, 1,
        GetColorS(MySpliterBeginColor), GetColorS(MySpliterBetweenColor),
        GetColorS(MySpliterMiddleColor), GetColorS(MySpliterEndColor));
    }

    /// <summary>
    /// Stores the four hover colors and rebuilds only the hover gradient.
    /// </summary>
    public void CreateSpliterHoverColors(UInt32 Begin, UInt32 Between, UInt32 Middle, UInt32 End) {
      MySpliterHoverBeginColor = Begin;
      MySpliterHoverBetweenColor = Between;
      MySpliterHoverMiddleColor = Middle;
      MySpliterHoverEndColor = End;
      MySpliterHoverColorArray = CreateRoundColor(MySpliterSize, 1, 1,
        GetColorS(MySpliterHoverBeginColor), GetColorS(MySpliterHoverBetweenColor),
        GetColorS(MySpliterHoverMiddleColor), GetColorS(MySpliterHoverEndColor));
    }

    /// <summary>
    /// Builds a standalone three-frame image without touching instance state. Each frame is Width
    /// wide and gets a gradient made from its own group of four colors in the table, with the
    /// groups taken in order. The rounded fill covers only the first frame's area.
    /// </summary>
    public static TDDrawImage CreateButtonImageX(Int32 Width, Int32 Height) {
      UInt32[] Colors = new UInt32[] {
        0xFFB0FFC0, 0xFFE0FFE8, 0xFFC8F8E0, 0xFFB0F0C0,
        0xFF90E0A0, 0xFFE8FFF0, 0xFFD0FFE8, 0xFF70C090,
        0xFF90E0A0, 0xFFD0FFD8, 0xFFC0F0C8, 0xFF90E0A0 };
      TDDrawImage Image = new TDDrawImage(Width * 3, Height, true);
      TDDrawSurface Surface = new TDDrawSurface();
      Surface.SetClip(Image);
      Surface.FillRectangleRound(0, 0, Width, Height, 7, 8, 1);
      UInt32[] RoundColors = TDDrawSurface.CreateRoundColor(Width, 1, 1,
        TDDrawSurface.GetColorS(Colors[0]), TDDrawSurface.GetColorS(Colors[1]), TDDrawSurface.GetColorS(Colors[2]), TDDrawSurface.GetColorS(Colors[3]));
      Surface.DrawLineYColorArray(0, 0, Height, Image, RoundColors);
      RoundColors = TDDrawSurface.CreateRoundColor(Width, 1, 1,
        TDDrawSurface.GetColorS(Colors[4]), TDDrawSurface.GetColorS(Colors[5]), TDDrawSurface.GetColorS(Colors[6]), TDDrawSurface.GetColorS(Colors[7]));
      Surface.DrawLineYColorArray(Width, 0, Height, Image, RoundColors);
      RoundColors = TDDrawSurface.CreateRoundColor(Width, 1, 1,
        TDDrawSurface.GetColorS(Colors[8]), TDDrawSurface.GetColorS(Colors[9]), TDDrawSurface.GetColorS(Colors[10]), TDDrawSurface.GetColorS(Colors[11]));
      Surface.DrawLineYColorArray(Width * 2, 0, Height, Image, RoundColors);
      return Image;
    }

    /// <summary>
    /// Same as CreateButtonImageX, but each gradient is sized by Height and drawn with
    /// DrawLineXColorArray; the second color group differs from the X variant in two entries.
    /// </summary>
    public static TDDrawImage CreateButtonImageY(Int32 Width, Int32 Height) {
      UInt32[] Colors = new UInt32[] {
        0xFFB0FFC0, 0xFFE0FFE8, 0xFFC8F8E0, 0xFFB0F0C0,
        0xFF90E0A0, 0xFFE8FFF0, 0xFFE0F0E8, 0xFF50C060,
        0xFF90E0A0, 0xFFD0FFD8, 0xFFC0F0C8, 0xFF90E0A0 };
      TDDrawImage Image = new TDDrawImage(Width * 3, Height, true);
      TDDrawSurface Surface = new TDDrawSurface();
      Surface.SetClip(Image);
      Surface.FillRectangleRound(0, 0, Width, Height, 7, 8, 1);
      UInt32[] RoundColors = TDDrawSurface.CreateRoundColor(Height, 1, 1,
        TDDrawSurface.GetColorS(Colors[0]), TDDrawSurface.GetColorS(Colors[1]), TDDrawSurface.GetColorS(Colors[2]), TDDrawSurface.GetColorS(Colors[3]));
      Surface.DrawLineXColorArray(0, 0, Width, Image, RoundColors);
      RoundColors = TDDrawSurface.CreateRoundColor(Height, 1, 1,
        TDDrawSurface.GetColorS(Colors[4]), TDDrawSurface.GetColorS(Colors[5]), TDDrawSurface.GetColorS(Colors[6]), TDDrawSurface.GetColorS(Colors[7]));
      Surface.DrawLineXColorArray(Width, 0, Width, Image, RoundColors);
      RoundColors = TDDrawSurface.CreateRoundColor(Height, 1, 1,
        TDDrawSurface.GetColorS(Colors[8]), TDDrawSurface.GetColorS(Colors[9]), TDDrawSurface.GetColorS(Colors[10]), TDDrawSurface.GetColorS(Colors[11]));
      Surface.DrawLineXColorArray(Width * 2, 0, Width, Image, RoundColors);
      return Image;
    }
  }
}
