using System.Windows.Forms;

namespace TDDrawUser {
	/// <summary>
	/// ツールバーのボタン、セパレータ、スペースの定義
	/// </summary>
	public class TDToolBarItem {
		/// <summary>項目の状態</summary>
		public bool Enabled { get; set; }
		/// <summary>表示状態</summary>
		public bool Visible { get; set; }
		/// <summary>選択状態</summary>
		public bool Selected { get; set; }
		/// <summary>
		/// true:Selectedの値を状態として保持する。選択中の場合は枠表示
		/// false:Selectedの値を保持せず、マウスがあった時に枠表示
		/// </summary>
		public bool Toggle { get; set; }
		/// <summary>ツールチップに表示するテキスト</summary>
		public string TipText { get; set; }
		/// <summary>項目の種類</summary>
		public TDToolBarItemType ItemType { get; set; }
		/// <summary>項目のX座標</summary>
		public int PosX { get; set; }
		/// <summary>項目のY座標</summary>
		public int PosY { get; set; }
		/// <summary>項目の幅</summary>
		public int Width { get; set; }
		/// <summary>項目の高さ</summary>
		public int Height { get; set; }
		/// <summary>
		/// 読み込んだシンボルファイルの中の(通常のシンボル)の位置
		/// </summary>
		public int SymbolIndex { get; set; }
		/// <summary>
		/// 枠線inner indexの配列
		/// 通常時、カーソルを合わせた時、クリック時の順に格納する
		/// 枠線の大きさ以下の時に使う
		/// </summary>
		public int[] SymbolArray { get; set; }
		/// <summary>要素の移動コントロールを行う場所のinner index</summary>
		public int MoveIndex { get; set; }
		/// <summary>
		/// 枠ボタンコントロールを行う場所が複数ある場合は
		/// 0:どれかにカーソルを合わせたとき、
		/// <para>
		/// 1、2、...n:1、2、...n のrangeの中にカーソルを合わせたとき、ボタンを反応させる
		/// </para>
		/// </summary>
		public Padding MoveRange { get; set; }
		/// <summary>
		/// 表示形式がフィールドの場合に使用する
		/// 枠線のトップ(inner座標)をTop、それ以外は0
		/// 枠線のボトム(inner座標)をBottom、それ以外は0
		/// </summary>
		public Padding FieldBorder { get; set; }
		/// <summary>
		/// Nothing in this class gives FieldIndex a meaning or a range. Like the other int
		/// properties it starts at 0 and takes any value, negative ones included, with no check, so
		/// the code that reads it must decide how 0 or an out-of-range value is handled.
		/// </summary>
		public int FieldIndex { get; set; }
	}
}
