/*
 * Holds the data for one column header or sub-item entry: layout numbers, display and tip text, an
 * optional image with alignment, a tag and a set of style flags. The read-only Clickable,
 * Sizeable, Sortable, Selectable and RightAlignment properties are all derived from StyleFlags, so
 * setting StyleFlags is the only way to change them. Selected, Unsort, CenterTextHeight and
 * UseImage are stored on their own. Each constructor picks a different starting flag set,
 * depending on whether the entry is a sub-item or a main column.
 */
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;

using TDDraw;
using TDMedia;

namespace TDDrawUser {
  public class TDColumnItem {
    // 아이템의 속성
    public bool Unsort { get; set; }
    public bool Selected { get; set; }
    public bool CenterTextHeight { get; set; }
    public bool UseImage { get; set; }
    /// <summary>
    /// Each flag property is true only when every bit of its flag value is present in StyleFlags; a
    /// flag made of several bits needs all of them set.
    /// </summary>
    public bool Clickable {
      get {
        if((StyleFlags & TDColumnStyleFlags.Clickable) != TDColumnStyleFlags.Clickable)
          return false;
        return true;
      }
    }
    public bool Sizeable {
      get {
        if((StyleFlags & TDColumnStyleFlags.Sizeable) != TDColumnStyleFlags.Sizeable)
          return false;
        return true;
      }
    }
    public bool Sortable {
      get {
        if((StyleFlags & TDColumnStyleFlags.Sortable) != TDColumnStyleFlags.Sortable)
          return false;
        return true;
      }
    }
    public bool Selectable {
      get {
        if((StyleFlags & TDColumnStyleFlags.Selectable) != TDColumnStyleFlags.Selectable)
          return false;
        return true;
      }
    }
    public bool RightAlignment {
      get {
        if((StyleFlags & TDColumnStyleFlags.RightAlignment) != TDColumnStyleFlags.RightAlignment)
          return false;
        return true;
      }
    }
    /// <summary>
    /// Backing value for the five derived flag properties above; each bit can be set or cleared
    /// independently.
    /// </summary>
    public TDColumnStyleFlags StyleFlags { get; set; }
    public TDVerticalAlignment ImageVerticalAlignment { get; set; }
    public TDHorizontalAlignment ImageHorizontalAlignment { get; set; }


    // 아이템의 DATA
    public int X { get; set; }                 // 현재 출력 중인 X 값 (컨트롤 내부에서 변경)
    public int Width { get; set; }             // 컬럼의 기본 너비
    public int MaxWidth { get; set; }          // 컬럼의 최대 사이즈
    public int MinWidth { get; set; }          // 컬럼의 최소 사이즈
    public string Text { get; set; }           // 컬럼의 텍스트
    public int TextWidth { get; set; }         // 컬럼의 텍스트 길이
    public int SubItemTextPosX { get; set; }   // 서브 아이템이 존재할때 텍스트 출력 시작 시점
    public object Tag { get; set; }
    public string TipText { get; set; }        // 툴팁으로 출력할 아이템의 전체 텍스트

    // 아이템 전용
    public TDDrawImage Image { get; set; }         // 이미지
    public int ImageIndex { get; set; }             // 이미지가 여러개로 되어 있을때 출력할 첨자


    // 서브 아이템 생성자
    public TDColumnItem(int TextWidth, object Tag) {
      this.TextWidth = TextWidth;
      this.Tag = Tag;
    }
    public TDColumnItem(int TextWidth, string TipText, object Tag) {
      this.TextWidth = TextWidth;
      this.TipText = TipText;
      this.Tag = Tag;
    }

    /// <summary>
    /// This sub-item form always starts as Clickable and Selectable and adds Sizeable only on
    /// request; Selected is kept outside the flags.
    /// </summary>
    public TDColumnItem(bool Sizeable, bool Selected, int TextWidth, object Tag) {
      StyleFlags = TDColumnStyleFlags.Clickable | TDColumnStyleFlags.Selectable;
      if(Sizeable)
        StyleFlags |= TDColumnStyleFlags.Sizeable;
      this.Selected = Selected;

      this.TextWidth = TextWidth;
      this.Tag = Tag;
    }

    public TDColumnItem(TDColumnStyleFlags StyleFlags, string Text, object Tag) {
      this.StyleFlags = StyleFlags;
      this.Text = Text;
      this.Tag = Tag;
    }

    public TDColumnItem(TDColumnStyleFlags StyleFlags, string Text, string TipText, object Tag) {
      this.StyleFlags = StyleFlags;
      this.Text = Text;
      this.TipText = TipText;
      this.Tag = Tag;
    }

    // 매인 컬럼 생성자
    // (사이즈설정여부, 정렬, 너비, 출력텍스트, 텍스트너비, 아이템정보)
    public TDColumnItem(bool Sizeable, bool Sortable, int Width, string Text, int TextWidth, object Tag) {
      // Sortable assigns StyleFlags outright and Sizeable is ORed in afterwards, so this order
      // matters: testing Sizeable first would lose it whenever Sortable is also true. With both
      // false, StyleFlags keeps its default.
      if(Sortable)
        StyleFlags = TDColumnStyleFlags.Sortable;
      if(Sizeable)
        StyleFlags |= TDColumnStyleFlags.Sizeable;

      this.Width = Width;
      this.Text = Text;
      this.TextWidth = TextWidth;
      this.Tag = Tag;
    }
    public TDColumnItem(bool Sizeable, bool Sortable, int Width, string Text, int TextWidth, int SubItemTextPosX, object Tag) {
      if(Sortable)
        StyleFlags = TDColumnStyleFlags.Sortable;
      if(Sizeable)
        StyleFlags |= TDColumnStyleFlags.Sizeable;

      this.Width = Width;
      this.Text = Text;
      this.TextWidth = TextWidth;
      this.SubItemTextPosX = SubItemTextPosX;
      this.Tag = Tag;
    }
    /// <summary>
    /// Takes the flags as given, so any combination can be set, not only the Sortable and Sizeable
    /// pair of the boolean forms.
    /// </summary>
    public TDColumnItem(TDColumnStyleFlags StyleFlags, int Width, string Text, int TextWidth, int SubItemTextPosX, object Tag) {
      this.StyleFlags = StyleFlags;
      this.Width = Width;
      this.Text = Text;
      this.TextWidth = TextWidth;
      this.SubItemTextPosX = SubItemTextPosX;
      this.Tag = Tag;
    }
  }
}
