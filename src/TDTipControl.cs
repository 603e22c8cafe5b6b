/*
 * Describes and draws a small tooltip-style label. TDTipItem holds the text, font, colors, padding
 * and the on-screen rectangle of the object it labels; it measures its own size and picks a screen
 * position above or below that object. TDTipControl takes an item through SetTipItem, copies its
 * size, and paints the rounded, gradient-filled label with its text and border.
 */
using System.Drawing;
using System.Windows.Forms;

using TDDraw;

namespace TDDrawUser {
  /// <summary>
  /// 情報表示用のアイテムを格納するオブジェクト
  /// </summary>
  public class TDTipItem {
    protected string MyText;
    protected int MyTextWidth;
    protected TDDrawFont MyFont;

    /// <summary>
    /// アイテムの幅
    /// </summary>
    public int Width {
      get { return MyTextWidth + Border.Horizontal; }
    }
    /// <summary>
    /// アイテムの高さ
    /// </summary>
    public int Height {
      get { return MyFont.Height + Border.Vertical; }
    }

    /// <summary>
    /// 情報表示テキスト
    /// </summary>
    public string Text {
      get { return MyText; }
      set {
        MyText = value;
        // The width is measured with the font set at this moment, so set Font before Text;
        // changing Font later does not re-measure.
        MyTextWidth = MyFont.GetTextWidth(value);
      }
    }
    /// <summary>
    /// 情報表示テキストの幅
    /// </summary>
    public int TextWidth {
      get { return MyTextWidth; }
    }

    /// <summary>
    /// 情報表示テキストのフォント
    /// </summary>
    public TDDrawFont Font {
      get { return MyFont; }
      set {
        // Null falls back to the menu font, so Height and text measuring keep working.
        if(value == null) value = TDDrawFont.MenuFont;
        MyFont = value;
      }
    }

    /// <summary>
    /// 描画用の上部色配列
    /// </summary>
    public uint[] TopColorArray { get; set; }
    /// <summary>
    /// 描画用の下部色配列
    /// </summary>
    public uint[] BottomColorArray { get; set; }

    /// <summary>
    /// 背景色
    /// </summary>
    public uint BackColor { get; set; }
    /// <summary>
    /// 情報表示テキストの色
    /// </summary>
    public uint TextColor { get; set; }
    /// <summary>
    /// 枠線色
    /// </summary>
    public uint BorderColor { get; set; }

    /// <summary>
    /// 情報表示ラベルの内側の余白
    /// </summary>
    public Padding Border { get; set; }
    /// <summary>
    /// 情報表示のラベルと表示したいオブジェクトの距離
    /// </summary>
    public int BorderDistance { get; set; }

    /// <summary>
    /// 情報表示のラベルとオブジェクトの情報（画面上の座標）
    /// </summary>
    public Point ScreenPoint { get; set; }
    /// <summary>
    /// 情報表示のラベルとオブジェクトの情報（画面上のサイズ）
    /// </summary>
    public Size ScreenSize { get; set; }

    public TDTipItem() {
      TextColor = 0xFF000000;
      BorderColor = 0xFFA0A000;
      BackColor = 0xFFFFFFC0;
      BorderDistance = 10;
      Border = TDGlobalSetting.ZoomPadding(10, 3, 10, 3);
      TopColorArray = TDDrawSurface.CreateSinusColor(
        TDGlobalSetting.ZoomInt32(6), 1, TDDrawSurface.GetColorS(0xFFFFFFFF),
        TDDrawSurface.GetColorS(0xFFFFFFC0));
      BottomColorArray = TDDrawSurface.CreateCosinusColor(
        TDGlobalSetting.ZoomInt32(6), 1,
        TDDrawSurface.GetColorS(0xFFFFFFC0), TDDrawSurface.GetColorS(0xFFF0F080));
      MyFont = TDDrawFont.MenuFont;
    }

    /// <summary>
    /// Centers the label over the target and places it above with BorderDistance of space, kept
    /// inside the left and right edges of the screen containing ScreenPoint. If it would rise above
    /// that screen's top, it flips below the target. Example: target at (100,50) sized 40 by 20,
    /// label 120 by 30, distance 10: X = 100 + (40 - 120) / 2 = 60, Y = 50 - 30 - 10 = 10. With the
    /// target at y 20 and the screen top at 0, Y becomes 20 + 20 + 10 = 50.
    /// </summary>
    public Rectangle GetScreenRect() {
      Screen Scr = Screen.FromPoint(ScreenPoint);
      int Width = this.Width;
      int Height = this.Height;
      int X, Y;
      X = ScreenPoint.X + (ScreenSize.Width - Width) / 2; // 中央寄せ
      Y = ScreenPoint.Y - Height - BorderDistance; // 上に表示
      if(X < Scr.Bounds.Left) X = Scr.Bounds.Left;
      if(X + Width > Scr.Bounds.Right) X = Scr.Bounds.Right - Width;
      if(Y < Scr.Bounds.Top) { // 下に表示
        Y = ScreenPoint.Y + ScreenSize.Height + BorderDistance;
      }
      return new Rectangle(X, Y, Width, Height);
    }

    /// <summary>
    /// Rebuilds both gradient arrays the same way the constructor builds its defaults. The top
    /// array goes from TopColor to BackColor through CreateSinusColor, and the bottom array from
    /// BackColor to BottomColor through CreateCosinusColor.
    /// </summary>
    public void SetColorArray(uint TopColor, uint BackColor, uint BottomColor) {
      this.BackColor = BackColor;
      TopColorArray = TDDrawSurface.CreateSinusColor(
        TDGlobalSetting.ZoomInt32(6), 1,
        TDDrawSurface.GetColorS(TopColor), TDDrawSurface.GetColorS(BackColor));
      BottomColorArray = TDDrawSurface.CreateCosinusColor(
        TDGlobalSetting.ZoomInt32(6), 1,
        TDDrawSurface.GetColorS(BackColor), TDDrawSurface.GetColorS(BottomColor));
    }
  }

  /// <summary>
  /// 情報表示を行うコントロールです
  /// </summary>
  public class TDTipControl : TDDrawControl {
    protected Point MyBorderRound;
    protected int MyBorderSize;
    protected int MyWidth, MyHeight;
    protected TDTipItem MyItem;

    public int Width {
      get { return MyWidth; }
    }
    public int Height {
      get { return MyHeight; }
    }
    public Size Size {
      get { return new Size(MyWidth, MyHeight); }
    }

    public TDTipControl() {
      MyBorderSize = TDGlobalSetting.ZoomInt32Min(1);
      MyBorderRound = TDGlobalSetting.ZoomPoint(6, 6);
    }

    /// <summary>
    /// Filling with the border color first leaves that color in any pixels the rounded fill does
    /// not cover, such as the corners. Without an item the whole control is black.
    /// </summary>
    protected override void OnPaint() {
      if(MyItem == null) {
        FillBackground(0xFF000000);
        return;
      }
      FillBackground(MyItem.BorderColor);
      FillRectangleRoundXColorArray(
        0, 0, MyWidth, Height, MyBorderRound.X, MyBorderRound.Y,
        MyItem.TopColorArray, MyItem.BottomColorArray, MyItem.BackColor);
      DrawTextLine(MyItem.Font, MyItem.Text, MyItem.Border.Left,
        MyItem.Border.Top, MyItem.TextWidth, MyItem.TextColor);
      DrawRectangleRoundSize(
        0, 0, MyWidth, MyHeight, MyBorderRound.X, MyBorderRound.Y,
        MyBorderSize, MyItem.BorderColor);
    }

    /// <summary>
    /// The size is copied when the item is set, so later changes to the item's text or font need
    /// another SetTipItem call to take effect; a null item keeps the previous size.
    /// </summary>
    public void SetTipItem(TDTipItem Item) {
      MyItem = Item;
      if(Item == null) return;
      MyWidth = Item.Width;
      MyHeight = Item.Height;
    }
  }
}
