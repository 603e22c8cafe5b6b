/*
 * A button drawn through the TDDraw base control, built in one of three forms by its constructors:
 * a text label, one cell of an image strip, or a color swatch. Each constructor works out width
 * and height from font, padding and content, then builds gradient fills with one entry per inner
 * row. OnPaint picks a fill from the enabled, hover, left-button and Selected states, draws the
 * image, text and swatch over it, and draws the border last. The mouse handlers show or hide the
 * tooltip, raise ClickEvent and then ButtonClick on a left-button release, and request a repaint.
 * The property setters recompute MyWidth directly, while UpdateSize re-derives both dimensions and
 * resizes every gradient.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using TDDraw;

namespace TDDrawUser
{
  public class TDButtonControl : TDDrawControl
  {
    public delegate void ButtonClickHandler();
    public delegate void ClickHandler(TDButtonControl Sender);
    
    public const uint Color_Background = 0xFFF4F4F4;
    public const uint Color_Border = 0xFFF0F0F0;
    /// <summary>
    /// Menu font height plus a zoomed 5 above and below. It is static, so it is computed once, from
    /// the font and zoom in effect when the class first initializes. If ZoomInt32(5) gives 5 and
    /// the font is 15 high, this is 25.
    /// </summary>
    public static int Field_Height = (TDDrawFont.MenuFont.Height + TDGlobalSetting.ZoomInt32(5) * 2);
    /// <summary>
    /// Default frame padding for the text constructor, zoomed from 5, 2, 5, 2. The image and color
    /// constructors use a one-unit minimum padding instead.
    /// </summary>
    public static Padding Field_Border = TDGlobalSetting.ZoomPadding(5, 2, 5, 2);

    /// <summary>
    /// Raised with no arguments on a left-button release, after ClickEvent.
    /// </summary>
    public event ButtonClickHandler ButtonClick;

    /// <summary>
    /// Raised on a left-button release before ButtonClick, passing this button so one handler can
    /// serve many buttons.
    /// </summary>
    public event ClickHandler ClickEvent;

    /// <summary>
    /// Forwards to the base MyEnabled, which OnPaint reads to choose between the normal and
    /// disabled drawing paths.
    /// </summary>
    public bool Enabled
    {
      get
      {
        return base.MyEnabled;
      }
      set
      {
        base.MyEnabled = value;
      }
    }

    protected bool MySelected;
    /// <summary>
    /// When true, OnPaint uses the Select fills and the select border colors. The setter does not
    /// repaint.
    /// </summary>
    public bool Selected
    {
      get
      {
        return MySelected;
      }
      set
      {
        MySelected = value;
      }
    }

    protected bool MyShowAlpha;
    /// <summary>
    /// Read by the ButtonColor setter at the moment of assignment, so set this first. In OnPaint it
    /// also adds a second, smaller swatch drawn from MyButtonAlpha.
    /// </summary>
    public bool ShowAlpha
    {
      get
      {
        return MyShowAlpha;
      }
      set
      {
        MyShowAlpha = value;
      }
    }

    /// <summary>
    /// The control's own size. The setters recompute these, and OnResize overwrites them from the
    /// display rectangle.
    /// </summary>
    protected int MyWidth;
    protected int MyHeight;    

    protected TDDrawFont MyFont;

    /// <summary>
    /// Frame thickness per side. Fills start at its Left and Top, and the border is drawn inside
    /// it.
    /// </summary>
    protected Padding MyBorderPadding;

    /// <summary>
    /// Set only by the color constructor. It is the number of nested outlines drawn around each
    /// swatch, and any value of 1 or less draws a single outline.
    /// </summary>
    protected int MyBorderSize;

    protected uint MyBorderColor;
    public uint BorderColor
    {
      get 
      {
        return MyBorderColor;
      }
      set
      {
        MyBorderColor = value;
      }
    }

    protected uint MySelectBorderColor;
    public uint SelectBorderColor
    {
      get
      {
        return MySelectBorderColor;
      }
      set
      {
        MySelectBorderColor = value;
      }
    }

    protected uint MySelectBorderDisableColor;
    public uint SelectBorderDisableColor
    {
      get
      {
        return MySelectBorderDisableColor;
      }
      set
      {
        MySelectBorderDisableColor = value;
      }
    }


    protected uint MyTextColor;
    public uint TextColor
    {
      get
      {
        return MyTextColor;
      }
      set
      {
        MyTextColor = value;
      }
    }

    protected uint MyTextDisableColor;
    public uint TextDisableColor
    {
      get
      {
        return MyTextDisableColor;
      }
      set
      {
        MyTextDisableColor = value;
      }
    }


    /// <summary>
    /// Each gradient is built with a count equal to the inner height. The getters expose the
    /// objects but allow no replacement, and only ResetDrawColor swaps in a new one.
    /// </summary>
    protected TDDrawColor MyDrawColor;
    public TDDrawColor DrawColor
    {
      get
      {
        return MyDrawColor;
      }
    }

    protected TDDrawColor MyHoverDrawColor;
    public TDDrawColor HoverDrawColor
    {
      get 
      {
        return MyHoverDrawColor; 
      }
    }

    protected TDDrawColor MyPressDrawColor;
    public TDDrawColor PressDrawColor
    {
      get 
      {
        return MyPressDrawColor; 
      }
    }

    protected TDDrawColor MySelectDrawColor;
    public TDDrawColor SelectDrawColor
    {
      get 
      {
        return MySelectDrawColor; 
      }
    }

    protected TDDrawColor MySelectHoverDrawColor;
    public TDDrawColor SelectHoverDrawColor
    {
      get 
      {
        return MySelectHoverDrawColor; 
      }
    }

    protected TDDrawColor MySelectPressDrawColor;
    public TDDrawColor SelectPressDrawColor
    {
      get 
      {
        return MySelectPressDrawColor; 
      }
    }

    protected TDDrawColor MySelectDisableDrawColor;
    public TDDrawColor SelectDisableDrawColor
    {
      get 
      {
        return MySelectDisableDrawColor; 
      }
    }


    protected string MyText;
    public string Text
    {
      get
      {
        return MyText;
      }
      set
      {
        MyText = value;
        // Recomputes the width and re-centers the text horizontally. MyHeight is left unchanged.
        SetTextSize();
      }
    }

    protected int MyTextPosX;
    /// <summary>
    /// Inset between the padding and the text on each side. Example: text width 40, left padding 5,
    /// horizontal padding 10 and inset 4 give X = 5 + 4 = 9 and width 40 + 10 + 8 = 58.
    /// </summary>
    public int TextPosX
    {
      get
      {
        return MyTextPosX;
      }
      set
      {
        MyTextPosX = value;
        MyTextRect.X = MyBorderPadding.Left + MyTextPosX;
        MyWidth = (MyTextRect.Width + MyBorderPadding.Horizontal + MyTextPosX * 2);
      }
    }

    protected Rectangle MyTextRect;
    public int TextWidth
    {
      get
      {
        return MyTextRect.Width;
      }
    }

    public int TextHeight
    {
      get
      {
        return MyTextRect.Height;
      }
    }

    public Size TextSize
    {
      get
      {
        return MyTextRect.Size;
      }
    }


    public TDDrawFont Font
    {
      get
      {
        return MyFont;
      }
      set
      {
        // A null font falls back to the menu font, so later width measurements always have a font
        // to use.
        if (value == null)
          value = TDDrawFont.MenuFont;
        MyFont = value;
        SetTextSize();
      }
    }

    /// <summary>
    /// Order matters here. The image branch removes the old left padding from the image X to
    /// recover the bare offset, sizes the width with that offset on both sides, then adds the new
    /// left padding. Example: old left 1 and X 4 give offset 3; image width 16 and new horizontal
    /// padding 4 give 16 + 4 + 6 = 26. The text and swatch branches run afterwards and override
    /// that width when they apply. The height depends only on the font and the vertical padding.
    /// </summary>
    public Padding BorderPadding
    {
      get
      {
        return MyBorderPadding;
      }
      set
      {
        if (MyImage != null)
        {          
          MyImageRect.X -= MyBorderPadding.Left;
          MyWidth = (MyImageRect.Width + value.Horizontal + MyImageRect.X * 2);
          MyImageRect.X += value.Left;
        }
        MyBorderPadding = value;
        if (MyText != null)
          MyWidth = (MyTextRect.Width + MyBorderPadding.Horizontal + MyTextPosX * 2);
        if (MyButtonColor != 0)        
          MyWidth = (MyColorWidth + MyBorderPadding.Horizontal + MyColorMargin.Horizontal);        
        MyHeight = (MyFont.Height + MyBorderPadding.Vertical + 6);
      }
    }

    protected TDDrawImage MyImage;
    /// <summary>
    /// The image is a horizontal strip of equal cells. OnPaint takes its source X as ImageIndex
    /// times ImageRect.Width, so index 2 with width 16 reads from X 32.
    /// </summary>
    public TDDrawImage Image
    {
      get
      {
        return MyImage;
      }
      set
      {
        MyImage = value;
      }
    }

    protected int MyImageIndex;
    public int ImageIndex
    {
      get
      {
        return MyImageIndex;
      }
      set
      {
        MyImageIndex = value;
      }
    }
    
    protected Rectangle MyImageRect;
    public Rectangle ImageRect
    {
      get
      {
        return MyImageRect;
      }
      set
      {
        MyImageRect = value;
      }
    }

    public int ImagePosX
    {
      get
      {
        return MyImageRect.X;
      }
      set
      {
        MyImageRect.X = value;
      }
    }

    public int ImagePosY
    {
      get
      {
        return MyImageRect.Y;
      }
      set
      {
        MyImageRect.Y = value;
      }
    }

    public int Width
    {
      get
      {
        return MyWidth;
      }
      set
      {
        MyWidth = value;
      }
    }

    public int Height
    {
      get
      {
        return MyHeight;
      }
      set
      {
        MyHeight = value;
      }
    }

    public Size Size
    {
      get
      {
        return new Size(MyWidth, MyHeight);
      }
    }
    

    protected string MyTipText;
    /// <summary>
    /// A null or empty value drops the tip item. A non-empty value creates one only if none exists,
    /// so one item is reused across text changes.
    /// </summary>
    public string TipText
    {
      get
      {
        return MyTipText; 
      }
      set
      {
        MyTipText = value;
        if (value == null || value == string.Empty)
        {
          MyTipItem = null;
          return;
        }
        if (MyTipItem != null)
          return;
        MyTipItem = new TDTipItem();
      }
    }

    protected TDTipItem MyTipItem;

    public int Index { get; set; }

    /// <summary>
    /// Packed value filled into the small corner swatch when ShowAlpha is on. ButtonAlpha converts
    /// between it and a byte through the base color helpers.
    /// </summary>
    protected uint MyButtonAlpha;
    protected uint MyButtonColor;
    /// <summary>
    /// A zero color means no swatch: OnPaint and BorderPadding both skip it. With ShowAlpha on, the
    /// incoming value is split into the separate alpha value and an opaque color forced to alpha
    /// 255.
    /// </summary>
    public uint ButtonColor
    {
      get
      {
        return MyButtonColor;
      }
      set
      {
        if (MyShowAlpha)
        {
          MyButtonAlpha = GetColorUAlpha(value);
          MyButtonColor = GetColorChangedAlpha(value, 255);
        }
        else
          MyButtonColor = value;
      }
    }
    public byte ButtonAlpha
    {
      get
      {
        return GetColorRed(MyButtonAlpha); 
      }
      set
      {
        MyButtonAlpha = GetColorUFromAlpha(255, value);
      }
    }

    /// <summary>
    /// Used to fill both swatches when the button is disabled, and drawn without outlines.
    /// </summary>
    protected uint MyButtonDisableColor;
    public uint ButtonDisableColor
    {
      get
      {
        return MyButtonDisableColor;
      }
      set
      {
        MyButtonDisableColor = value;
      }
    }

    /// <summary>
    /// Gap between the padding and the swatch on each side. MyColorWidth is set to the font height
    /// in the color constructor and is used by BorderPadding to size the width.
    /// </summary>
    protected Padding MyColorMargin;
    protected int MyColorWidth;
    /// <summary>
    /// Padding, font and inset must be set before the text rectangle, because the X, Y and width
    /// all read them. The text sits at left padding plus the inset, a zoomed 3 below the top
    /// padding. The height is fixed at Field_Height. The gradient count is the inner height: a 25
    /// height with vertical padding 4 gives 21 rows.
    /// </summary>
    public TDButtonControl(bool Enabled, string Text, int TextPosX)
    {
      MyTextColor = 4278190080;
      MyTextDisableColor = 4288716960;      
      MyBorderColor = Color_Border;      
      MyBorderPadding = Field_Border;
      MyFont = TDDrawFont.MenuFont;
      MyText = Text;
      MyTextPosX = TextPosX;
      MyEnabled = Enabled;
      MyTextRect.X = MyBorderPadding.Left + MyTextPosX;
      MyTextRect.Y = MyBorderPadding.Top + TDGlobalSetting.ZoomInt32(3);
      MyTextRect.Width = MyFont.GetTextWidth(MyText);
      MyTextRect.Height = MyFont.Height;
      MyWidth = (MyTextRect.Width + MyBorderPadding.Horizontal + MyTextPosX * 2);
      MyHeight = Field_Height;             
      int ColorCount = MyHeight - MyBorderPadding.Vertical;   
      MyDrawColor = new TDDrawColor(ColorCount, 1, 0xFFF8F8F8, Color_Background, 0xFFE8E8E8);
      MyHoverDrawColor = new TDDrawColor(ColorCount, 1, 0xFFFAFAFA, 0xFFF8F8F8, 0xFFD8D8D8);
      MyPressDrawColor = new TDDrawColor(ColorCount, 1, 0xFFD0D0D0, 0xFFE0E0E0, 0xFFE4E4E4);
      MySelectDrawColor = new TDDrawColor(TDDrawColorStyle.TwoColor, ColorCount, TDDrawColor.GreenLight);
      MySelectHoverDrawColor = new TDDrawColor(TDDrawColorStyle.ThreeColor, ColorCount, TDDrawColor.GreenLight);
      MySelectPressDrawColor = new TDDrawColor(TDDrawColorStyle.Three2Color, ColorCount, TDDrawColor.GreenLight);            
      MySelectDisableDrawColor = new TDDrawColor(ColorCount, 1, 0xFFF2F2F2, 0xFFEBEBEB, 0xFFD8D8D8);
      // The selected border takes the last color of the selected gradient, so the frame matches
      // the fill's final shade.
      MySelectBorderColor = MySelectDrawColor.End;
      MySelectBorderDisableColor = 0xFFE0E0E0;
    }

    /// <summary>
    /// No text is set, so OnPaint skips the text branch. The image is centered vertically in
    /// Field_Height and inset a zoomed 3 on each side. Example: height 25 and a 16-high image give
    /// Y 4; with padding 1 per side and an offset of 3, the width is 16 + 2 + 6 = 24.
    /// </summary>
    public TDButtonControl(bool Enabled, TDDrawImage Image, Size ImageSize, int ImageIndex)
    {
      MyTextColor = 4278190080;
      MyTextDisableColor = 4288716960;      
      MyBorderColor = Color_Border;      
      MyBorderPadding = TDGlobalSetting.ZoomPaddingMin(1);
      MyFont = TDDrawFont.MenuFont;
      MyTextRect.Y = MyBorderPadding.Top + TDGlobalSetting.ZoomInt32(4);
      MyTextRect.Height = MyFont.Height;  
      MyHeight = Field_Height;      
      MyEnabled = Enabled;      
      MyImage = Image;
      MyImageIndex = ImageIndex;            
      int OffsetX = TDGlobalSetting.ZoomInt32(3);        
      MyImageRect.X = MyBorderPadding.Left + OffsetX;
      MyImageRect.Y = (Field_Height - ImageSize.Height) / 2;
      MyImageRect.Size = ImageSize;
      MyWidth = MyImageRect.Width + MyBorderPadding.Horizontal + OffsetX * 2;      
      int ColorCount = MyHeight - MyBorderPadding.Vertical;   
      MyDrawColor = new TDDrawColor(ColorCount, 1, 0xFFF8F8F8, Color_Background, 0xFFE8E8E8);
      MyHoverDrawColor = new TDDrawColor(ColorCount, 1, 0xFFFAFAFA, 0xFFF8F8F8, 0xFFD8D8D8);
      MyPressDrawColor = new TDDrawColor(ColorCount, 1, 0xFFD0D0D0, 0xFFE0E0E0, 0xFFE4E4E4);
      MySelectDrawColor = new TDDrawColor(TDDrawColorStyle.TwoColor, ColorCount, TDDrawColor.GreenLight);
      MySelectHoverDrawColor = new TDDrawColor(TDDrawColorStyle.ThreeColor, ColorCount, TDDrawColor.GreenLight);
      MySelectPressDrawColor = new TDDrawColor(TDDrawColorStyle.Three2Color, ColorCount, TDDrawColor.GreenLight);            
      MySelectDisableDrawColor = new TDDrawColor(ColorCount, 1, 0xFFF2F2F2, 0xFFEBEBEB, 0xFFD8D8D8);
      MySelectBorderColor = MySelectDrawColor.End;
      MySelectBorderDisableColor = 0xFFE0E0E0;
    }

    /// <summary>
    /// The normal, hover and press fills come from the caller's ColorArray, and the selected fills
    /// use the shared green set. The width is one font height plus padding plus a zoomed 5 per
    /// side, so the swatch is roughly square. BorderPadding later recomputes this width from
    /// MyColorWidth and MyColorMargin.
    /// </summary>
    public TDButtonControl(bool Enabled, uint Color, uint DisableColor, uint[] ColorArray)
    {
      MyTextColor = 4278190080;
      MyTextDisableColor = 4288716960;      
      MyBorderColor = Color_Border;              
      MyEnabled = Enabled;      
      MyBorderPadding = TDGlobalSetting.ZoomPaddingMin(1);
      MyFont = TDDrawFont.MenuFont;
      MyTextRect.Y = MyBorderPadding.Top + TDGlobalSetting.ZoomInt32(4);
      MyTextRect.Height = MyFont.Height;  
      MyHeight = Field_Height;
      int ColorCount = MyHeight - MyBorderPadding.Vertical;   
      MyDrawColor = new TDDrawColor(TDDrawColorStyle.Array, ColorCount, ColorArray);
      MyHoverDrawColor = new TDDrawColor(TDDrawColorStyle.ThreeColor, ColorCount, ColorArray);
      MyPressDrawColor = new TDDrawColor(TDDrawColorStyle.Three2Color, ColorCount, ColorArray);
      MySelectDrawColor = new TDDrawColor(TDDrawColorStyle.TwoColor, ColorCount, TDDrawColor.GreenLight);
      MySelectHoverDrawColor = new TDDrawColor(TDDrawColorStyle.ThreeColor, ColorCount, TDDrawColor.GreenLight);
      MySelectPressDrawColor = new TDDrawColor(TDDrawColorStyle.Three2Color, ColorCount, TDDrawColor.GreenLight);            
      MySelectDisableDrawColor = new TDDrawColor(ColorCount, 1, 0xFFF2F2F2, 0xFFEBEBEB, 0xFFD8D8D8);            
      MySelectBorderColor = MySelectDrawColor.End;
      MySelectBorderDisableColor = 0xFFE0E0E0;
      MyBorderSize = TDGlobalSetting.ZoomInt32Min(1);
      MyButtonColor = Color;
      MyButtonDisableColor = DisableColor;
      MyColorWidth = MyFont.Height;          
      MyColorMargin = TDGlobalSetting.ZoomPadding(3);
      MyWidth = MyFont.Height + MyBorderPadding.Horizontal + TDGlobalSetting.ZoomInt32(5) * 2;
    }

    /// <summary>
    /// Measures the text, widens the button to text plus padding plus twice the inset, then centers
    /// the text horizontally; the Y position is untouched. Example: text 40 and width 58 give X =
    /// 9.
    /// </summary>
    protected void SetTextSize()
    {
      MyTextRect.Width = MyFont.GetTextWidth(MyText);
      MyTextRect.Height = MyFont.Height;
      MyWidth = (MyTextRect.Width + MyBorderPadding.Horizontal + MyTextPosX * 2);
      MyTextRect.X = (MyWidth - MyTextRect.Width) / 2;
    }

    /// <summary>
    /// Centers the text on both axes inside the current MyWidth and MyHeight. UpdateSize and
    /// UpdateControl use it after a size change.
    /// </summary>
    protected void SetTextLocation()
    {      
      MyTextRect.X = (MyWidth - MyTextRect.Width) / 2;
      MyTextRect.Y = (MyHeight - MyTextRect.Height) / 2;
    }
    
    /// <summary>
    /// MyTipItem must already exist, which OnMouseMove checks before calling. The control's
    /// top-left corner is converted to screen coordinates and passed with its size to the shared
    /// tip window.
    /// </summary>
    protected void ShowTipText()
    {      
      MyTipItem.ScreenPoint = MyDevice.PointToScreen(MyDisplayRect.X, MyDisplayRect.Y);
      MyTipItem.ScreenSize = MyDisplayRect.Size;
      MyTipItem.Text = MyTipText;
      TDTipWindow.ShowTip(MyTipItem, 1000);      
    }
    
    /// <summary>
    /// The text position is not recomputed here; it stays where it was until SetTextLocation runs,
    /// for example through UpdateControl.
    /// </summary>
    protected override void OnResize()
    {
      MyWidth = MyDisplayRect.Width;
      MyHeight = MyDisplayRect.Height;
    }
 
    /// <summary>
    /// The layers are drawn in order: gradient fill, image, text, swatch, then the border, which is
    /// drawn last so it covers the padding area. While enabled, the press fill needs both hover
    /// activation and the left button held; activation alone gives the hover fill.
    /// </summary>
    protected override void OnPaint()
    {      
      if (MyEnabled)
      {
        if (MyActivated)
        {
          if ((MyMouseButton & MouseButtons.Left) == MouseButtons.Left)
          {
            if (MySelected)
              base.DrawColorLineX(MyBorderPadding.Left, MyBorderPadding.Top, MyWidth - MyBorderPadding.Horizontal, MySelectPressDrawColor);
            else
              base.DrawColorLineX(MyBorderPadding.Left, MyBorderPadding.Top, MyWidth - MyBorderPadding.Horizontal, MyPressDrawColor);
          }
          else if (MySelected)
            base.DrawColorLineX(MyBorderPadding.Left, MyBorderPadding.Top, MyWidth - MyBorderPadding.Horizontal, MySelectHoverDrawColor);
          else
            base.DrawColorLineX(MyBorderPadding.Left, MyBorderPadding.Top, MyWidth - MyBorderPadding.Horizontal, MyHoverDrawColor);
        }
        else if (MySelected)
          base.DrawColorLineX(MyBorderPadding.Left, MyBorderPadding.Top, MyWidth - MyBorderPadding.Horizontal, MySelectDrawColor);
        else        
          base.DrawColorLineX(MyBorderPadding.Left, MyBorderPadding.Top, MyWidth - MyBorderPadding.Horizontal, MyDrawColor);
        if (MyImage != null)        
          base.DrawImageAlpha(MyImageRect.X, MyImageRect.Y, MyImageRect.Width, MyImageRect.Height, MyImage, MyImageIndex * MyImageRect.Width, 0);        
        if (MyText != null)
          base.DrawTextLine(MyFont, MyText, MyTextRect.X, MyTextRect.Y, MyTextRect.Width, MyTextColor);
        if (MyButtonColor != 0)
        {
          // The swatch fills the area inside both padding and margin. Example: width 29,
          // horizontal padding 2 and horizontal margin 6 give a swatch 21 wide.
          int ColorPosX = MyBorderPadding.Left + MyColorMargin.Left;
          int ColorPosY = MyBorderPadding.Top + MyColorMargin.Top;
          int ColorWidth = MyWidth - MyBorderPadding.Horizontal - MyColorMargin.Horizontal;
          int ColorHeight = MyHeight - MyBorderPadding.Vertical - MyColorMargin.Vertical;
          if (MyShowAlpha)
          {
            base.FillRectangle(ColorPosX, ColorPosY, ColorWidth, ColorHeight, MyButtonColor);
            // Each extra outline steps in by one pixel and shrinks by two, forming a frame
            // MyBorderSize thick.
            if (MyBorderSize > 1)
            {
              for (int i = 0; i < MyBorderSize; i++)                
                base.DrawBorderLine((ColorPosX + i), (ColorPosY + i), (ColorWidth - i * 2), (ColorHeight - i * 2), 0xFFD0D0D0, 0xFFFFFFFF);
            }            
            else            
              base.DrawBorderLine(ColorPosX, ColorPosY, ColorWidth, ColorHeight, 0xFFD0D0D0, 0xFFFFFFFF);
            // The alpha swatch is half the width and half the height plus one, anchored
            // bottom-right inside the margin only. Example: 21 by 17 becomes 10 by 9, placed at X
            // = 29 - 10 - 3 = 16 when the right margin is 3.
            ColorWidth /= 2;
            ColorHeight /= 2;
            ColorHeight++;
            ColorPosX = MyWidth - ColorWidth - MyColorMargin.Right;
            ColorPosY = MyHeight - ColorHeight - MyColorMargin.Bottom;
            base.FillRectangle(ColorPosX, ColorPosY, ColorWidth, ColorHeight, MyButtonAlpha);
            if (MyBorderSize > 1)
            {
              for (int i = 0; i < MyBorderSize; i++)
                base.DrawBorderLine((ColorPosX + i), (ColorPosY + i), (ColorWidth - i * 2), (ColorHeight - i * 2), 0xFFD0D0D0, 0xFFFFFFFF);
            }
            else
              base.DrawBorderLine(ColorPosX, ColorPosY, ColorWidth, ColorHeight, 0xFFD0D0D0, 0xFFFFFFFF);
          }
          else
          {
            base.FillRectangle(ColorPosX, ColorPosY, ColorWidth, ColorHeight, MyButtonColor);
            if (MyBorderSize > 1)
            {
              for (int i = 0; i < MyBorderSize; i++)
                base.DrawBorderLine((ColorPosX + i), (ColorPosY + i), (ColorWidth - i * 2), (ColorHeight - i * 2), 0xFFD0D0D0, 0xFFFFFFFF);
            }
            else
              base.DrawBorderLine(ColorPosX, ColorPosY, ColorWidth, ColorHeight, 0xFFD0D0D0, 0xFFFFFFFF);
          }
        }        
      }
      else
      {
        // When disabled, only a selected button changes its fill. Hover and press states are
        // ignored.
        if (MySelected)
          base.DrawColorLineX(MyBorderPadding.Left, MyBorderPadding.Top, MyWidth - MyBorderPadding.Horizontal, MySelectDisableDrawColor);
        else        
          base.DrawColorLineX(MyBorderPadding.Left, MyBorderPadding.Top, MyWidth - MyBorderPadding.Horizontal, MyDrawColor);          
        // Draws the same strip cell through the base's disabled image routine.
        if (MyImage != null)        
          base.DrawImageAlphaDisable(MyImageRect.X, MyImageRect.Y, MyImageRect.Width, MyImageRect.Height, MyImage, MyImageIndex * MyImageRect.Width, 0);        
        if (MyText != null)
          base.DrawTextLine(MyFont, MyText, MyTextRect.X, MyTextRect.Y, MyTextRect.Width, MyTextDisableColor);
        if (MyButtonColor != 0)
        {   
          if (MyShowAlpha)
          {
            int ColorWidth = MyWidth - MyBorderPadding.Horizontal - MyColorMargin.Horizontal;
            int ColorHeight = MyHeight - MyBorderPadding.Vertical - MyColorMargin.Vertical;            
            // The disabled large swatch is one pixel smaller in each direction and has no
            // outlines. The small swatch uses the same corner geometry as the enabled path.
            base.FillRectangle(MyBorderPadding.Left + MyColorMargin.Left, MyBorderPadding.Top + MyColorMargin.Top, ColorWidth-1, ColorHeight-1, MyButtonDisableColor);
            
            ColorWidth /= 2;
            ColorHeight /= 2;
            ColorHeight++;
            int ColorPosX = MyWidth - ColorWidth - MyColorMargin.Right;
            int ColorPosY = MyHeight - ColorHeight - MyColorMargin.Bottom;
            base.FillRectangle(ColorPosX, ColorPosY, ColorWidth, ColorHeight, MyButtonDisableColor);
          }
          else
            base.FillRectangle(MyBorderPadding.Left + MyColorMargin.Left, MyBorderPadding.Top + MyColorMargin.Top, MyWidth - MyBorderPadding.Horizontal - MyColorMargin.Horizontal, MyHeight - MyBorderPadding.Vertical - MyColorMargin.Vertical, MyButtonDisableColor);
        }
      }      
      // The border thickness on each side equals the padding. When selected, its color also
      // depends on the enabled state.
      if (MySelected)
      {
        if (MyEnabled)
          base.DrawBorderLine(0, 0, MyWidth, MyHeight, MyBorderPadding.Left, MyBorderPadding.Right, MyBorderPadding.Top, MyBorderPadding.Bottom, MySelectBorderColor);
        else
          base.DrawBorderLine(0, 0, MyWidth, MyHeight, MyBorderPadding.Left, MyBorderPadding.Right, MyBorderPadding.Top, MyBorderPadding.Bottom, MySelectBorderDisableColor);
      }
      else
        base.DrawBorderLine(0, 0, MyWidth, MyHeight, MyBorderPadding.Left, MyBorderPadding.Right, MyBorderPadding.Top, MyBorderPadding.Bottom, MyBorderColor);
    }

    /// <summary>
    /// Only acts while activated. The tip is shown again on every move, the cursor becomes a hand,
    /// and the repaint shows the hover fill.
    /// </summary>
    protected override void OnMouseMove(bool Activated)
    {      
      if (!Activated)
        return;
      if (MyTipItem != null)
        ShowTipText();
      MyDevice.Cursor = Cursors.Hand;
      base.UpdatePaint(false);
    }
    
    protected override void OnMouseLeave()
    {      
      // This tests MyTipText, whereas OnMouseMove tests MyTipItem. The repaint returns the button
      // to its normal fill.
      if (MyTipText != null)
        TDTipWindow.HideTip();
      base.UpdatePaint(false);
    }

    /// <summary>
    /// Only the left button matters. The tip is hidden, and the repaint lets OnPaint show the press
    /// fill.
    /// </summary>
    protected override void OnMouseDown(MouseButtons Button)
    {           
      if (Button != MouseButtons.Left)
        return;      
      if (MyTipText != null)
        TDTipWindow.HideTip();
      base.UpdatePaint(false);
    }

    /// <summary>
    /// ClickEvent fires before ButtonClick. A disabled button has its cursor put back to Default,
    /// since OnMouseMove set it to a hand.
    /// </summary>
    protected override void OnMouseUp(MouseButtons Button)
    {           
      if (Button != MouseButtons.Left)
        return;
      if (ClickEvent != null)      
        ClickEvent(this);
      if (ButtonClick != null)      
        ButtonClick();      
      if (MyEnabled == false)      
        MyDevice.Cursor = Cursors.Default;
      base.UpdatePaint(false);
    }

    public void UpdateSize()
    {
      // Default extras of 20 in width and 6 in height.
      UpdateSize(20, 6);
    }

    /// <summary>
    /// Sizes the button from the text rectangle only, ignoring any image or swatch, then re-centers
    /// the text. Every gradient gets the new inner-height count and is rebuilt with Update.
    /// Example: text 40 by 15, padding 10 by 4 and extras 20 by 6 give 70 by 25 and a count of 21.
    /// The select fills are skipped only if MySelectDrawColor is null.
    /// </summary>
    public void UpdateSize(int ExtraWidth, int ExtraHeight)
    {
      MyWidth = (MyTextRect.Width + MyBorderPadding.Horizontal + ExtraWidth);
      MyHeight = (MyTextRect.Height + MyBorderPadding.Vertical + ExtraHeight);
      SetTextLocation();
      int ColorCount = MyHeight - MyBorderPadding.Vertical;
      MyDrawColor.Count = ColorCount;
      MyDrawColor.Update();
      MyHoverDrawColor.Count = ColorCount;
      MyHoverDrawColor.Update();
      MyPressDrawColor.Count = ColorCount;
      MyPressDrawColor.Update();
      if (MySelectDrawColor == null)
        return;
      MySelectDrawColor.Count = ColorCount;
      MySelectDrawColor.Update();
      MySelectHoverDrawColor.Count = ColorCount;
      MySelectHoverDrawColor.Update();
      MySelectPressDrawColor.Count = ColorCount;
      MySelectPressDrawColor.Update();
      MySelectDisableDrawColor.Count = ColorCount;
      MySelectDisableDrawColor.Update();
    } 

    public void UpdateControl()
    {
      // Re-centers the text for the current size before redrawing, so it applies after OnResize or
      // a direct Width or Height change.
      SetTextLocation();
      base.DrawControl();
    }

    public void ResetBorderColor()
    {
      // Restores the default frame color after a BorderColor change.
      MyBorderColor = Color_Border;
    }

    /// <summary>
    /// Replaces only the normal fill, sized to the current inner height. A reference obtained
    /// earlier from DrawColor keeps pointing at the old object.
    /// </summary>
    public void ResetDrawColor()
    {
      int ColorCount = MyHeight - MyBorderPadding.Vertical;
      MyDrawColor = new TDDrawColor(ColorCount, 1, 0xFFF8F8F8, Color_Background, 0xFFE8E8E8);
    }
    
  }
}
