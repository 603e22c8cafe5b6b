/*
 * Builds one list row as an ordered list of cells: each Add method creates a TDRowSubItem with a
 * chosen action type, text, colors, font or image and appends it, so a cell's position in ItemList
 * is the order of the Add calls. Selected and Tag are stored here but never read by this class.
 * The two SetImage overloads then change the image or image index of a cell already added,
 * addressed by that same position.
 */
using System.Collections.Generic;

using TDDraw;
namespace TDDrawUser
{
	public class TDRowItem
	{
		public bool Selected {get; set;}
		public List< TDRowSubItem > ItemList{ get; set; }

		public object Tag{get; set;}

		/// <summary>
		/// Leaves ItemList null, so any Add call on a row built this way throws until a derived
		/// class or caller assigns a list.
		/// </summary>
		protected TDRowItem(){}
		/// <summary>
		/// Starts with an empty cell list of its own.
		/// </summary>
		public TDRowItem( object Tag )
		{
			this.ItemList = new List< TDRowSubItem >();
			this.Tag = Tag;
		}

		/// <summary>
		/// Keeps the caller's list itself, so later Add calls also grow that list and outside
		/// changes show in this row.
		/// </summary>
		public TDRowItem( List< TDRowSubItem > ItemList, object Tag )
		{
			this.ItemList = ItemList;
			this.Tag = Tag;
		}
		////////////////////////////////////////////////////////////////
		public void AddEmpty()
		{
			// Appends a cell with no text or image, its action type left at the enum default and
			// image index -1.
			this.ItemList.Add(
				new TDRowSubItem() );
		}
		public void AddRowSelectableEmpty()
		{
			// The four Add...Empty methods differ only in the action type they give an otherwise
			// blank cell.
			ItemList.Add(
				new TDRowSubItem(
					TDColumnActionType.RowSelectable ));
		}
		public void AddRowMultiSelectableEmpty()
		{
			ItemList.Add(
				new TDRowSubItem(
					TDColumnActionType.RowMultiSelectable ));
		}

		public void AddRowToggleSelectableEmpty()
		{
			ItemList.Add(
				new TDRowSubItem(
					TDColumnActionType.RowToggleSelectable ));
		}
		public void AddRowMoveSelectableEmpty()
		{
			ItemList.Add(
				new TDRowSubItem(
					TDColumnActionType.RowMoveSelectable ));
		}
		////////////////////////////////////////////////////////////////
		/// 일반 텍스트
		public void AddText( string Text )
		{
			// No action type is given, so the cell keeps the enum's default value and both colors
			// stay 0.
			ItemList.Add(
				new TDRowSubItem( Text ));
		}
		/// 클릭해야 TDColumnActionType::ListItemClick 이벤트 발생
		public void AddTextClickable( string Text )
		{
			ItemList.Add(
				new TDRowSubItem(
					TDColumnActionType.Clickable,
					Text ));
		}
		/// 일반 텍스트, Color 가능
		public void AddTextColor( string Text, uint TextColor )
		{
			// BackColor stays 0 since only the text color is passed.
			ItemList.Add(
				new TDRowSubItem(
					Text, TextColor ));
		}

		/// 포커스를 잡으면 TDColumnActionType::TextChanged 이벤트 발생
		public void AddTextEditable( string Text )
		{
			ItemList.Add(
				new TDRowSubItem(
					TDColumnActionType.Editable,
					Text ));
		}
		/// 포커스를 잡으면 TDColumnActionType::TextChanged 이벤트 발생
		public void AddTextEditable( string Text, uint TextColor )
		{
			ItemList.Add(
				new TDRowSubItem(
					TDColumnActionType.Editable,
					Text, TextColor ));
		}
		/// 포커스를 잡으면 TDColumnActionType::TextChanged 이벤트 발생
		public void AddTextEditable( string Text,
			uint TextColor, uint BackColor )
		{
			ItemList.Add(
				new TDRowSubItem(
					TDColumnActionType.Editable,
					Text, TextColor, BackColor ));
		}
		/// 포커스를 잡으면 TDColumnActionType::TextChanged 이벤트 발생
		public void AddFontTextEditable( TDDrawFont Font, string Text )
		{
			// Passes the font first; no color is given, so both colors stay 0.
			ItemList.Add(
				new TDRowSubItem(
					TDColumnActionType.Editable,
					Font, Text ));
		}

		/// 하나의 List에서 하나만 선택 가능한 Text
		public void AddRowSelectableText( string Text )
		{
			ItemList.Add(
				new TDRowSubItem(
					TDColumnActionType.RowSelectable,
					Text ));
		}
		/// 하나의 List에서 하나만 선택 가능한 Text, 글자 Color 가능
		public void AddRowSelectableText( string Text, uint TextColor )
		{
			ItemList.Add(
				new TDRowSubItem(
					TDColumnActionType.RowSelectable,
					Text, TextColor ));
		}
		/// 개별 Toggle이 가능한 Text
		public void AddRowToggleSelectableText( string Text )
		{
			ItemList.Add(
				new TDRowSubItem(
					TDColumnActionType.RowToggleSelectable,
					Text ));
		}
		public void AddRowToggleSelectableText( string Text,
			uint TextColor, uint BackColor )
		{
			ItemList.Add(
				new TDRowSubItem(
					TDColumnActionType.RowToggleSelectable,
					Text, TextColor, BackColor ));
		}

		/// 개별 Toggle이 가능한 Image
		public void AddRowToggleSelectableImage( TDDrawImage Image, int ImageIndex )
		{
			// Stores the given ImageIndex as passed; no range check is made against Image.
			ItemList.Add(
				new TDRowSubItem(
					TDColumnActionType.RowToggleSelectable,
					Image, ImageIndex ));
		}

		public void AddRowSelectableFontText( TDDrawFont Font, string Text )
		{
			ItemList.Add(
				new TDRowSubItem(
					TDColumnActionType.RowSelectable,
					Font, Text ));
		}

		/// <summary>
		/// With no index given, the cell's ImageIndex is -1.
		/// </summary>
		public void AddImage( TDDrawImage Image)
		{
			ItemList.Add(
				new TDRowSubItem( Image ));
		}

		public void AddImage( TDDrawImage Image, int ImageIndex )
		{
			ItemList.Add(
				new TDRowSubItem( Image, ImageIndex ));
		}
		
		/// 이미지 클릭, 이미지가 이동됨. 명심할 것
		public void AddImageClickable( TDDrawImage Image, int ImageIndex )
		{
			ItemList.Add(
				new TDRowSubItem(
					TDColumnActionType.Clickable,
					Image, ImageIndex ));
		}
		/// 이미지 클릭, 이미지가 이동됨. 명심할 것
		public void AddImageClickable( TDDrawImage Image, int ImageIndex, uint BackColor )
		{
			// Same as the overload above plus a background color; text color stays 0.
			ItemList.Add(
				new TDRowSubItem(
					TDColumnActionType.Clickable,
					Image, ImageIndex, BackColor ));
		}
		/// 이미지 클릭, 이미지가 이동되지 않음
		public void AddImageClickableButton( TDDrawImage Image, int ImageIndex )
		{
			// Differs from AddImageClickable only in using ClickableButton as the action type.
			ItemList.Add(
				new TDRowSubItem(
					TDColumnActionType.ClickableButton,
					Image, ImageIndex ));
		}
		/// 이미지 클릭, 이미지가 이동되지 않음
		public void AddImageClickableButton( TDDrawImage Image, int ImageIndex, uint BackColor )
		{
			ItemList.Add(
				new TDRowSubItem(
					TDColumnActionType.ClickableButton,
					Image, ImageIndex, BackColor ));
		}

		/// 하나의 List에서 여러개 선택 가능한
		public void AddRowMultiSelectableImage( TDDrawImage Image )
		{
			// Single-argument image cell, so ImageIndex stays -1.
			ItemList.Add(
				new TDRowSubItem(
					TDColumnActionType.RowMultiSelectable,
					Image ));
		}
		/// 하나의 List에서 여러개 선택 가능한 Text
		public void AddRowMultiSelectableText( string Text )
		{
			ItemList.Add(
				new TDRowSubItem(
					TDColumnActionType.RowMultiSelectable,
					Text ));
		}
		public void AddRowMultiSelectableText( string Text, uint TextColor, uint BackColor )
		{
			ItemList.Add(
				new TDRowSubItem(
					TDColumnActionType.RowMultiSelectable,
					Text, TextColor, BackColor ));
		}

		/// 하나의 List에서 하나만 선택 가능한 Image
		public void AddRowSelectableImage( TDDrawImage Image )
		{
			ItemList.Add(
				new TDRowSubItem(
					TDColumnActionType.RowSelectable,
					Image ));
		}
		public void AddRowSelectableImage( TDDrawImage Image, int ImageIndex )
		{
			ItemList.Add(
				new TDRowSubItem(
					TDColumnActionType.RowSelectable,
					Image, ImageIndex ));
		}

		/// <summary>
		/// ItemIndex is the cell's position from Add call order; an out-of-range value throws from
		/// the List indexer and nothing changes.
		/// </summary>
		public void SetImage( int ItemIndex, TDDrawImage Image )
		{
			this.ItemList[ ItemIndex ].Image = Image;
		}
		/// <summary>
		/// Changes only the index and keeps the cell's existing Image, which may be null if the
		/// cell was text-only.
		/// </summary>
		public void SetImage( int ItemIndex, int ImageIndex )
		{
			this.ItemList[ ItemIndex ].ImageIndex = ImageIndex;
		}
	}
}
