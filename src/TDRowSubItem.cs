/*
 * Holds one cell's data as settable properties: action type, text with optional font and width,
 * image with an index, two packed colors and a tag. Each constructor fills only the fields it
 * takes; every constructor without an ImageIndex parameter sets it to -1, while unset colors stay
 * 0 and an unset ActionType keeps the enum's default value.
 */
using TDDraw;
namespace TDDrawUser
{
	public class TDRowSubItem
	{
		/// each column keeps its ActionType
		public TDColumnActionType ActionType{ get; set; }

		public string Text{ get; set; }
		/// <summary>
		/// No constructor sets TextWidth, so it stays 0 until assigned.
		/// </summary>
		public int TextWidth{ get; set; }
		public TDDrawFont Font{ get; set; }

		public int ImageIndex{ get; set; }
		public TDDrawImage Image{ get; set; }

		public uint TextColor{ get; set; }
		public uint BackColor { get; set; }

		public object Tag{ get; set; }

		#region  RowSubItem Constructor
		public TDRowSubItem()
		{
			// Sets -1 rather than leaving the int default 0; the same value is used by every
			// constructor that takes no index.
			this.ImageIndex = -1;
		}
		/// ActionType
		public TDRowSubItem( TDColumnActionType ActionType )
		{
			this.ActionType = ActionType;
			this.ImageIndex = -1;
		}
		public TDRowSubItem( TDColumnActionType ActionType, string Text )
		{
			this.ActionType = ActionType;
			this.Text = Text;
			this.ImageIndex = -1;
		}
		public TDRowSubItem( TDColumnActionType ActionType, string Text,
			uint TextColor )
		{
			this.ActionType = ActionType;
			this.Text = Text;
			this.TextColor = TextColor;
			this.ImageIndex = -1;
		}
		public TDRowSubItem( TDColumnActionType ActionType, string Text,
			uint TextColor, uint BackColor)
		{
			this.ActionType = ActionType;
			this.Text = Text;
			this.TextColor = TextColor;
			this.BackColor = BackColor;
			this.ImageIndex = -1;
		}
		public TDRowSubItem( TDColumnActionType ActionType, TDDrawImage Image )
		{
			this.ActionType = ActionType;
			this.Image = Image;
			this.ImageIndex = -1;
		}
		public TDRowSubItem( TDColumnActionType ActionType, TDDrawImage Image, int ImageIndex )
		{
			this.ActionType = ActionType;
			this.Image = Image;
			// Stores ImageIndex as given, with no check against Image.
			this.ImageIndex = ImageIndex;
		}
		public TDRowSubItem( TDColumnActionType ActionType, TDDrawImage Image, int ImageIndex, uint BackColor )
		{
			this.ActionType = ActionType;
			this.Image = Image;
			this.ImageIndex = ImageIndex;
			this.BackColor = BackColor;
		}
		public TDRowSubItem( TDColumnActionType ActionType,
			TDDrawFont Font, string Text )
		{
			this.ActionType = ActionType;
			this.Text = Text;
			this.Font = Font;
			this.ImageIndex = -1;
		}

		/// <summary>
		/// Text-only cell; ActionType, both colors and Font stay at their defaults.
		/// </summary>
		public TDRowSubItem( string Text )
		{
			this.Text = Text;
			this.ImageIndex = -1;
		}
		public TDRowSubItem( string Text, uint TextColor )
		{
			this.Text = Text;
			this.TextColor = TextColor;
			this.ImageIndex = -1;
		}
		public TDRowSubItem( TDDrawImage Image )
		{
			this.Image = Image;
			this.ImageIndex = -1;
		}
		public TDRowSubItem( TDDrawImage Image, int ImageIndex )
		{
			this.Image = Image;
			this.ImageIndex = ImageIndex;
		}
		#endregion
	}
}
