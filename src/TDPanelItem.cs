/*
 * Computes where a child control sits inside a parent area from per-edge alignment rules and sends
 * it the result. Each edge is fixed by Location and Size, measured from the near or far side of
 * the area, or offset from a center point given by the caller. The position is then clamped to
 * MinLocation/MaxLocation and the size to MinSize/MaxSize, and the rectangle is cropped to the
 * area. If nothing visible remains, the control gets an empty rectangle. One overload uses a plain
 * rectangle and Resize, the other a TDClipRectangle and Clipsize.
 */
using System.Drawing;
using System.Windows.Forms;

using TDDraw;

namespace TDDrawUser {
  /// <summary>
  /// パネル内のアイテムの位置などを扱う
  /// </summary>
  public class TDPanelItem {
    public bool Visible { get; set; } // 見えるかどうか

    // 位置決め
    public TDHorizontalAlignment LeftAlignment { get; set; }
    public TDHorizontalAlignment RightAlignment { get; set; }
    public TDVerticalAlignment TopAlignment { get; set; }
    public TDVerticalAlignment BottomAlignment { get; set; }
    /// <summary>
    /// Offsets used by the alignment rules. With Left or Top alignment they are distances from the
    /// area's left or top side, with Right or Bottom alignment distances from the far side, and
    /// with Center offsets from the center point.
    /// </summary>
    public int Left { get; set; }
    public int Right { get; set; }
    public int Top { get; set; }
    public int Bottom { get; set; }

    // 座標決め打ち時の座標とサイズ
    public Point Location { get; set; }
    /// <summary>
    /// The Min/Max limits apply to the top-left corner; Location and Size are used only by edges
    /// aligned as Nothing.
    /// </summary>
    public Point MinLocation { get; set; }
    public Point MaxLocation { get; set; }
    public Size Size { get; set; }
    public Size MinSize { get; set; }
    public Size MaxSize { get; set; }

    // リサイズする対象のコントロール
    public TDDrawControl Control { get; set; }

    /// <summary>
    /// Limits start at the int extremes, so no clamping happens until a caller narrows them.
    /// </summary>
    public TDPanelItem() {
      // 制限値を全格納
      MinSize = new Size(int.MinValue, int.MinValue);
      MaxSize = new Size(int.MaxValue, int.MaxValue);
      MinLocation = new Point(int.MinValue, int.MinValue);
      MaxLocation = new Point(int.MaxValue, int.MaxValue);
    }

    /// <summary>
    /// NewX/NewY only shift the final rectangle. All layout is done in area-local coordinates from
    /// 0 to NewWidth/NewHeight, and CenterX/CenterY are in those same local coordinates.
    /// </summary>
    public void ResizeControl(int NewX, int NewY,
        int NewWidth, int NewHeight, int CenterX, int CenterY) {
      int X = 0, Y = 0, X2 = 0, Y2 = 0;
      if(NewWidth <= 0 || NewHeight <= 0) {
        // 領域が０以下
        if(Control != null) Control.Message(
          TDDrawMessage.Resize, new Rectangle());
        return;
      }
      // 位置の測定。左位置を求める
      switch(LeftAlignment) {
      case TDHorizontalAlignment.Nothing: X = Location.X; break;
      case TDHorizontalAlignment.Left: X = Left; break;
      // Right alignment measures from the far side: with NewWidth 400 and Left 10, X is 390.
      case TDHorizontalAlignment.Right: X = NewWidth - Left; break;
      case TDHorizontalAlignment.Center: X = CenterX + Left; break;
      }

      // 右位置を求める
      switch(RightAlignment) {
      case TDHorizontalAlignment.Nothing: X2 = X + Size.Width; break;
      case TDHorizontalAlignment.Left: X2 = Right; break;
      case TDHorizontalAlignment.Right: X2 = NewWidth - Right; break;
      // Example: NewWidth 400, Left alignment with Left 10 and Right alignment with Right 20 give
      // X 10 and X2 380, a width of 370. Center with CenterX 200, Left -50 and Right 50 gives 150
      // to 250.
      case TDHorizontalAlignment.Center: X2 = CenterX + Right; break;
      }

      // 上位置を求める
      switch(TopAlignment) {
      case TDVerticalAlignment.Nothing: Y = Location.Y; break;
      case TDVerticalAlignment.Top: Y = Top; break;
      case TDVerticalAlignment.Bottom: Y = NewHeight - Top; break;
      case TDVerticalAlignment.Center: Y = CenterY + Top; break;
      }

      // 下位置をもとめる
      switch(BottomAlignment) {
      case TDVerticalAlignment.Nothing: Y2 = Y + Size.Height; break;
      case TDVerticalAlignment.Top: Y2 = Bottom; break;
      case TDVerticalAlignment.Bottom: Y2 = NewHeight - Bottom; break;
      case TDVerticalAlignment.Center: Y2 = CenterY + Bottom; break;
      }
      int CurX = X, CurY = Y, Width, Height;

      // 最大値最小値による補正
      if(CurX < MinLocation.X) CurX = MinLocation.X;
      if(CurY < MinLocation.Y) CurY = MinLocation.Y;
      if(CurX > MaxLocation.X) CurX = MaxLocation.X;
      if(CurY > MaxLocation.Y) CurY = MaxLocation.Y;
      // The right edge X2 stays put while the left edge is clamped, so moving CurX to
      // MinLocation.X changes the width rather than shifting the control.
      Width = X2 - CurX; // 幅
      Height = Y2 - CurY; // 高さ
      if(Width < MinSize.Width) Width = MinSize.Width;
      if(Height < MinSize.Height) Height = MinSize.Height;
      if(Width > MaxSize.Width) Width = MaxSize.Width;
      if(Height > MaxSize.Height) Height = MaxSize.Height;
      // Edges that ended reversed (X2 not right of CurX) land here unless MinSize lifts them.
      if(Width < 1 || Height < 1) { // 高さ（もしくは幅が０以下
        if(Control != null) Control.Message(
          TDDrawMessage.Resize, new Rectangle());
        return;
      }
      // 画面からはみ出てたら無かったことに
      if(CurX < 0) { Width += CurX; CurX = 0; }
      if(CurX + Width > NewWidth) Width = NewWidth - CurX;
      if(CurY < 0) { Height += CurY; CurY = 0; }
      if(CurY + Height > NewHeight) Height = NewHeight - CurY;
      if(Width < 1 || Height < 1) { // 高さ（もしくは幅が０以下
        if(Control != null) Control.Message(
          TDDrawMessage.Resize, new Rectangle());
        return;
      }

      // 呼び出し
      if(Control != null) Control.Message(
        TDDrawMessage.Resize, new Rectangle(
        NewX + CurX, NewY + CurY, Width, Height));
    }

    /// <summary>
    /// Same layout as the other overload, using Rect's width and height as the area. The result is
    /// converted back through Rect.GetRect and sent as Clipsize, and an empty Rect sends an empty
    /// TDClipRectangle.
    /// </summary>
    public void ResizeControl(TDClipRectangle Rect, int CenterX, int CenterY) {
      if(Rect.IsEmpty) {
        if(Control != null) Control.Message(
          TDDrawMessage.Clipsize, new TDClipRectangle());
        return;
      }
      int X = 0, Y = 0, X2 = 0, Y2 = 0;
      int NewWidth = Rect.Width, NewHeight = Rect.Height;

      // 位置の測定。左位置を求める
      switch(LeftAlignment) {
      case TDHorizontalAlignment.Nothing: X = Location.X; break;
      case TDHorizontalAlignment.Left: X = Left; break;
      case TDHorizontalAlignment.Right: X = NewWidth - Left; break;
      case TDHorizontalAlignment.Center: X = CenterX + Left; break;
      }

      // 右位置を求める
      switch(RightAlignment) {
      case TDHorizontalAlignment.Nothing: X2 = X + Size.Width; break;
      case TDHorizontalAlignment.Left: X2 = Right; break;
      case TDHorizontalAlignment.Right: X2 = NewWidth - Right; break;
      case TDHorizontalAlignment.Center: X2 = CenterX + Right; break;
      }

      // 上位置を求める
      switch(TopAlignment) {
      case TDVerticalAlignment.Nothing: Y = Location.Y; break;
      case TDVerticalAlignment.Top: Y = Top; break;
      case TDVerticalAlignment.Bottom: Y = NewHeight - Top; break;
      case TDVerticalAlignment.Center: Y = CenterY + Top; break;
      }

      // 下位置をもとめる
      switch(BottomAlignment) {
      case TDVerticalAlignment.Nothing: Y2 = Y + Size.Height; break;
      case TDVerticalAlignment.Top: Y2 = Bottom; break;
      case TDVerticalAlignment.Bottom: Y2 = NewHeight - Bottom; break;
      case TDVerticalAlignment.Center: Y2 = CenterY + Bottom; break;
      }
      int CurX = X, CurY = Y, Width, Height;

      // 最大値最小値による補正
      if(CurX < MinLocation.X) CurX = MinLocation.X;
      if(CurY < MinLocation.Y) CurY = MinLocation.Y;
      if(CurX > MaxLocation.X) CurX = MaxLocation.X;
      if(CurY > MaxLocation.Y) CurY = MaxLocation.Y;
      Width = X2 - CurX; // 幅
      Height = Y2 - CurY; // 高さ
      if(Width < MinSize.Width) Width = MinSize.Width;
      if(Height < MinSize.Height) Height = MinSize.Height;
      if(Width > MaxSize.Width) Width = MaxSize.Width;
      if(Height > MaxSize.Height) Height = MaxSize.Height;
      if(Width < 1 || Height < 1) { // 高さ（もしくは幅が０以下
        if(Control != null) Control.Message(
          TDDrawMessage.Clipsize, new TDClipRectangle());
        return;
      }
      // 画面からはみ出てたら無かったことに
      if(CurX < 0) { Width += CurX; CurX = 0; }
      if(CurX + Width > NewWidth) Width = NewWidth - CurX;
      if(CurY < 0) { Height += CurY; CurY = 0; }
      if(CurY + Height > NewHeight) Height = NewHeight - CurY;
      if(Width < 1 || Height < 1) { // 高さ（もしくは幅が０以下
        if(Control != null) Control.Message(
          TDDrawMessage.Clipsize, new TDClipRectangle());
        return;
      }

      // 呼び出し
      if(Control != null) Control.Message(
        TDDrawMessage.Clipsize, Rect.GetRect(CurX, CurY, Width, Height));
    }
  }
}
