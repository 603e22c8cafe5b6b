/*
 * Holds the layout and style of one element on a help page around the ITDHelpPageItem that
 * supplies its content: border and inner padding, rounded corners, shadow, background and border
 * colours, alignment, width and an optional shared image. Flags packs the alignment bits and the
 * on/off switches read by the Use* properties, and the binary layout depends on them. A parent
 * item (saved or loaded with a null Parent) carries the content, ID and Various. When its content
 * uses languages, ItemDictionary holds one child per language letter with only the style fields,
 * and UpdateLanguage copies the chosen child into the parent. ImageMemory objects are shared and
 * counted through Reference, which the loaders, Duplicated, UpdateImage, UpdateLanguage, Remove
 * and RemoveImage raise or lower.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using TDDraw;
using TDMedia;

namespace TDDrawUser
{
	/// <summary>
	/// Marked Serializable so .NET serialization can copy it; the fields tagged NonSerialized are
	/// runtime-only and come back as their defaults in a copy.
	/// </summary>
	[Serializable]
	public class TDHelpPageItem
	{
		/// <summary>
		/// Set by Remove to mark this item as discarded; it is not serialized, so a serialized copy
		/// starts with it false.
		/// </summary>
		[NonSerialized]
		public bool ItemRemove;
		/// <summary>
		/// Bit field: bits 0-1 hold horizontal alignment, bits 4-5 hold vertical alignment, and
		/// 0x0004 through 0x4000 are the Use* switches. Duplicated copies it whole, and
		/// UpdateLanguage overwrites it from the chosen language child.
		/// </summary>
		public	ushort	Flags;
		/// <summary>
		/// Name registered in Main.PageItemDictionary. It is read and written only when UseID is
		/// set, and a loaded ID must be non-empty.
		/// </summary>
		public	string	ID;
		/// <summary>
		/// Corner size; when UseRound is set it also acts as a minimum inner margin through
		/// ItemLeft, ItemRight, ItemTop and ItemBottom.
		/// </summary>
		public	Size	RoundSize;
		public	Point	ShadowLocation;
		/// <summary>
		/// Outer margin between Width and the framed area; every save layout writes it, unlike
		/// ItemPadding.
		/// </summary>
		public	Padding	BorderPadding;
		/// <summary>
		/// Inner margin, counted only when UseDistance is set; read it through ItemLeft and the
		/// related properties, which merge it with RoundSize.
		/// </summary>
		public	Padding	ItemPadding;
		/// <summary>
		/// Colours are kept as raw uint values and handed to Main's colour lists by UpdateMain and
		/// the Writer-layout loaders.
		/// </summary>
		public	uint	BorderColor;
		public	uint	BackColor;
		public	uint	ShadowColor;
		public	Point	ImageShadowLocation;
		public	uint	ImageShadowColor;
		/// <summary>
		/// Image offset inside the item; ChangedValues scales it with the rest of the geometry.
		/// </summary>
		public	int		ImagePosX, ImagePosY;
		/// <summary>
		/// Runtime-only image state that is not serialized; RemoveImage resets both fields to 0.
		/// </summary>
		[NonSerialized]
		public int		ImageIndex;
		[NonSerialized]
		public long		ImageTime;
		/// <summary>
		/// Saved only when both UseImage and UseImageAnimate are set; ChangedValues does not scale
		/// them.
		/// </summary>
		public int		ImageStartTime;
		public int		ImageDisplayTime;
		/// <summary>
		/// Total width including BorderPadding and the inner margins; UpdateHeight and UpdateWidth
		/// only ever widen it to fit the content.
		/// </summary>
		public int		Width;
		/// <summary>
		/// Content of this item. On a parent record its Type byte comes first, and its UseLanguage
		/// decides whether ItemDictionary exists.
		/// </summary>
		public ITDHelpPageItem		Item;
		public TDHelpPageVarious	Various;
		/// <summary>
		/// Shared image, which may be used by several items and copies; every holder counts once in
		/// Reference.
		/// </summary>
		public TDHelpImageMemory	ImageMemory;
		/// <summary>
		/// Language children keyed by language letter, each holding only style fields; null when
		/// the content does not use languages.
		/// </summary>
		public Dictionary<string,TDHelpPageItem>	ItemDictionary;

		/// <summary>
		/// The Get masks pick out the alignment bits; the Set masks are their 16-bit complements
		/// and clear those bits before a new value is OR'ed in.
		/// </summary>
		const	ushort	AlignmentHorizontal_GetMask = 0x0003;
		const	ushort	AlignmentHorizontal_SetMask = 0xfffc;
		const	ushort	AlignmentVertical_GetMask = 0x0030;
		const	ushort	AlignmentVertical_SetMask = 0xffcf;

		/// <summary>
		/// Switch bits inside Flags; none overlaps the alignment bits 0x0003 and 0x0030, so both
		/// kinds share one ushort.
		/// </summary>
		const	int	Flag_UseRound = 0x0004;
		const	int	Flag_UseShadow = 0x0008;
		const	int	Flag_UseBackground = 0x0040;
		const	int	Flag_UseBorder = 0x0080;
		const	int	Flag_UseDistance = 0x0100;
		const	int	Flag_UseID = 0x0200;
		const	int	Flag_UseVarious = 0x0400;
		const	int	Flag_UseImage = 0x0800;
		const	int	Flag_UseImageAnimate = 0x1000;
		const	int	Flag_UseImageForeground = 0x2000;
		const	int	Flag_UseImageShadow = 0x4000;

		/// <summary>
		/// Alignment values already shifted into their bit positions. Horizontal value 3 and
		/// vertical value 0x30 have no constant, and GetItemRectangle then stretches the box across
		/// the available space.
		/// </summary>
		public	const	int	AlignmentHorizontal_Left = 0x0000;
		public	const	int	AlignmentHorizontal_Center = 0x0001;
		public	const	int	AlignmentHorizontal_Right = 0x0002;
		public	const	int	AlignmentVertical_Top = 0x0000;
		public	const	int	AlignmentVertical_Center = 0x0010;
		public	const	int	AlignmentVertical_Bottom = 0x0020;

		public	const	int	MaxWidth = 200000;
		public	const	int	MaxBorder = 10000;
		public	const	int	MaxItemBorder = 10000;
		public	const	int	MaxRound = 1000;
		public	const	int	MaxShadow = 1000;
		public	const	int	MaxPageImageLocation = 200000;

		/// <summary>
		/// Scales every geometric field in place by ZoomFactor, truncating toward zero; colours,
		/// flags and times are left alone. Because each call truncates, zooming in and back out can
		/// shrink values: a shadow offset of 5 at 1.5 becomes 7, and 7 at 1/1.5 becomes 4.
		/// UpdateDocument calls it for the parent and for each language child.
		/// </summary>
		private void ChangedValues( double ZoomFactor )
		{
			RoundSize.Width = (int)( RoundSize.Width * ZoomFactor );
			RoundSize.Height = (int)( RoundSize.Height * ZoomFactor );

			ShadowLocation.X = (int)( ShadowLocation.X * ZoomFactor );
			ShadowLocation.Y = (int)( ShadowLocation.Y * ZoomFactor );

			BorderPadding.Left = (int)( BorderPadding.Left * ZoomFactor );
			BorderPadding.Right = (int)( BorderPadding.Right * ZoomFactor );
			BorderPadding.Top = (int)( BorderPadding.Top * ZoomFactor );
			BorderPadding.Bottom = (int)( BorderPadding.Bottom * ZoomFactor );

			ItemPadding.Left = (int)( ItemPadding.Left * ZoomFactor );
			ItemPadding.Right = (int)( ItemPadding.Right * ZoomFactor );
			ItemPadding.Top = (int)( ItemPadding.Top * ZoomFactor );
			ItemPadding.Bottom = (int)( ItemPadding.Bottom * ZoomFactor );

			ImageShadowLocation.X = (int)( ImageShadowLocation.X * ZoomFactor );
			ImageShadowLocation.Y = (int)( ImageShadowLocation.Y * ZoomFactor );

			ImagePosX = (int)( ImagePosX * ZoomFactor );
			ImagePosY = (int)( ImagePosY * ZoomFactor );

			Width = (int)( Width * ZoomFactor );
		}

		/// <summary>
		/// Writes one record in the version 1 shape. A parent first writes its content type byte
		/// and its content. Next comes either its own style block or, when it has language
		/// children, one child block per letter in Main.LanguageLetterList. A parent then ends with
		/// ID and Various when their switches are set. With Main.UseWriter every style field is
		/// written; otherwise only the groups whose switch is set. A failed nested save returns
		/// false at once.
		/// </summary>
		private bool SaveV1( TDHelpMain Main, IOSystem.IOBinaryWriter Writer, TDHelpPageItem Parent )
		{
			if( Parent == null )
			{
				// LastID is set to the page-item error id before each group of writes, including
				// after the content and child saves.
				Writer.LastID = TDHelpMain.Error_PageItem;
				Writer.SetUInt8( (byte)Item.Type );
				if( Item.Save( Main, Writer ) == false )
				{
					return false;
				}
			}

			// An item with language children writes no style block of its own; the loader reads
			// the first child's block into the parent itself.
			if( ItemDictionary == null )
			{
				Writer.LastID = TDHelpMain.Error_PageItem;
				Writer.SetUInt16( Flags );
				Writer.SetPadding( BorderPadding );
				Writer.SetInt32( Width );

				// Writer layout: the style fields go out in a fixed order whatever the flags, so
				// the image shadow is written even when UseImageShadow is off.
				if( Main.UseWriter )
				{
					Writer.SetSize( RoundSize );
					// The merged margins from ItemLeft through ItemBottom are written, not the raw
					// ItemPadding, so the loader receives the effective margins into ItemPadding.
					Writer.SetPadding( ItemLeft, ItemTop, ItemRight, ItemBottom );
					Writer.SetPoint( ShadowLocation );
					Writer.SetUInt32( ShadowColor );
					Writer.SetUInt32( BorderColor );
					Writer.SetUInt32( BackColor );
					if( UseImage )
					{
						Writer.SetPoint( ImagePosX, ImagePosY );
						// Only the index of the shared image is stored; the loader resolves it
						// against Main.PageImageList.
						Writer.SetInt32( ImageMemory.SaveIndex );
						if( UseImageAnimate )
						{
							Writer.SetInt32( ImageStartTime );
							Writer.SetInt32( ImageDisplayTime );
						}
					}
					Writer.SetPoint( ImageShadowLocation );
					Writer.SetUInt32( ImageShadowColor );
				}
				else
				{
					if( UseRound )
					{
						Writer.SetSize( RoundSize );
					}
					if( UseDistance )
					{
						Writer.SetPadding( ItemLeft, ItemTop, ItemRight, ItemBottom );
					}
					if( UseShadow )
					{
						Writer.SetPoint( ShadowLocation );
						Writer.SetUInt32( ShadowColor );
					}
					if( UseBorder )
					{
						Writer.SetUInt32( BorderColor );
					}
					if( UseBackground )
					{
						Writer.SetUInt32( BackColor );
					}
					if( UseImage )
					{
						Writer.SetPoint( ImagePosX, ImagePosY );
						Writer.SetInt32( ImageMemory.SaveIndex );
						if( UseImageAnimate )
						{
							Writer.SetInt32( ImageStartTime );
							Writer.SetInt32( ImageDisplayTime );
						}
						if( UseImageShadow )
						{
							Writer.SetPoint( ImageShadowLocation );
							Writer.SetUInt32(  ImageShadowColor );
						}
					}
				}
			}
			else
			{
				// LanguageLetter から読む
				foreach( string str in Main.LanguageLetterList )
				{
					// TDHelpPageItem の書き込み
					if( ItemDictionary[str].SaveV1( Main, Writer, this ) == false )
					{
						return false;
					}
				}
			}

			// ID and Various belong only to the parent; a language child's record stops after its
			// style block.
			if( Parent == null )
			{
				// 親データの場合

				Writer.LastID = TDHelpMain.Error_PageItem;

				// 要素IDの書き込み
				if( UseID == true )
				{
					Writer.SetString( ID );
				}

				// いろいろの書き込み
				if( UseVarious == true )
				{
					if( Various.Save( Main, Writer ) == false )
					{
						return false;
					}
				}
			}

			// Individual writes do not report success; the writer gathers errors in HasError,
			// which is checked once here.
			return !Writer.HasError;
		}

		/// <summary>
		/// Reader-layout version 2 save, chosen by Save when Main.UseWriter is off. Each optional
		/// group follows Flags only when its switch bit is set, so LoadReaderV2 can test the same
		/// bits after reading Flags and stay aligned with the stream.
		/// </summary>
		private bool SaveReaderV2( TDHelpMain Main, IOSystem.IOBinaryWriter Writer, TDHelpPageItem Parent )
		{
			if( Parent == null )
			{
				Writer.LastID = TDHelpMain.Error_PageItem;
				Writer.SetUInt8( (byte)Item.Type );
				if( Item.Save( Main, Writer ) == false )
				{
					return false;
				}
			}

			if( ItemDictionary == null )
			{
				Writer.LastID = TDHelpMain.Error_PageItem;
				// Flags comes first in every style block because the loader needs it to know which
				// optional groups follow.
				Writer.SetUInt16( Flags );
				Writer.SetPadding( BorderPadding );
				Writer.SetInt32( Width );

				if( UseRound )
				{
					Writer.SetSize( RoundSize );
				}
				if( UseDistance )
				{
					Writer.SetPadding( ItemLeft, ItemTop, ItemRight, ItemBottom );
				}
				if( UseShadow )
				{
					Writer.SetPoint( ShadowLocation );
					Writer.SetUInt32( ShadowColor );
				}
				if( UseBorder )
				{
					Writer.SetUInt32( BorderColor );
				}
				if( UseBackground )
				{
					Writer.SetUInt32( BackColor );
				}
				// The image group writes the position and image index, plus the times and the
				// image shadow when their own switches are also set.
				if( UseImage )
				{
					Writer.SetPoint( ImagePosX, ImagePosY );
					Writer.SetInt32( ImageMemory.SaveIndex );
					if( UseImageAnimate )
					{
						Writer.SetInt32( ImageStartTime );
						Writer.SetInt32( ImageDisplayTime );
					}
					if( UseImageShadow )
					{
						Writer.SetPoint( ImageShadowLocation );
						Writer.SetUInt32(  ImageShadowColor );
					}
				}
			}
			else
			{
				// LanguageLetter から読む
				foreach( string str in Main.LanguageLetterList )
				{
					// TDHelpPageItem の書き込み
					if( ItemDictionary[str].SaveReaderV2( Main, Writer, this ) == false )
					{
						return false;
					}
				}
			}

			if( Parent == null )
			{
				// 親データの場合

				Writer.LastID = TDHelpMain.Error_PageItem;

				// 要素IDの書き込み
				if( UseID == true )
				{
					Writer.SetString( ID );
				}

				// いろいろの書き込み
				if( UseVarious == true )
				{
					if( Various.Save( Main, Writer ) == false )
					{
						return false;
					}
				}
			}

			return !Writer.HasError;
		}

		/// <summary>
		/// Writer-layout version 2 save, chosen by Save when Main.UseWriter is on. After Flags,
		/// BorderPadding and Width, every style field goes out in a fixed order. Inside the image
		/// group only the animation times depend on a switch, and LoadWriterV2 reads the same
		/// order.
		/// </summary>
		private bool SaveWriterV2( TDHelpMain Main, IOSystem.IOBinaryWriter Writer, TDHelpPageItem Parent )
		{
			if( Parent == null )
			{
				Writer.LastID = TDHelpMain.Error_PageItem;
				Writer.SetUInt8( (byte)Item.Type );
				if( Item.Save( Main, Writer ) == false )
				{
					return false;
				}
			}

			if( ItemDictionary == null )
			{
				Writer.LastID = TDHelpMain.Error_PageItem;
				Writer.SetUInt16( Flags );
				Writer.SetPadding( BorderPadding );
				Writer.SetInt32( Width );

				Writer.SetSize( RoundSize );
				Writer.SetPadding( ItemLeft, ItemTop, ItemRight, ItemBottom );
				Writer.SetPoint( ShadowLocation );
				Writer.SetUInt32( ShadowColor );
				Writer.SetUInt32( BorderColor );
				Writer.SetUInt32( BackColor );
				if( UseImage )
				{
					Writer.SetPoint( ImagePosX, ImagePosY );
					Writer.SetInt32( ImageMemory.SaveIndex );
					if( UseImageAnimate )
					{
						Writer.SetInt32( ImageStartTime );
						Writer.SetInt32( ImageDisplayTime );
					}
				}
				// Written outside the image group, so it is present in every Writer-layout record.
				Writer.SetPoint( ImageShadowLocation );
				Writer.SetUInt32( ImageShadowColor );
			}
			else
			{
				// LanguageLetter から読む
				foreach( string str in Main.LanguageLetterList )
				{
					// TDHelpPageItem の書き込み
					if(ItemDictionary[str].SaveWriterV2( Main, Writer, this ) == false )
					{
						return false;
					}
				}
			}

			if( Parent == null )
			{
				// 親データの場合

				Writer.LastID = TDHelpMain.Error_PageItem;

				// 要素IDの書き込み
				if( UseID == true )
				{
					Writer.SetString( ID );
				}

				// いろいろの書き込み
				if( UseVarious == true )
				{
					if( Various.Save( Main, Writer ) == false )
					{
						return false;
					}
				}
			}

			return !Writer.HasError;
		}

		/// <summary>
		/// Fills this new instance from a version 1 Reader-layout record and returns it, or null on
		/// a bad value or a reader error. For a parent it first reads the type byte and builds the
		/// content. Flags then decides which optional groups follow. Version 1 records carry a
		/// frame count ahead of the image index, which sets up the shared image's frames.
		/// </summary>
		private TDHelpPageItem LoadReaderV1( TDHelpMain Main, IOSystem.IOBinaryReader Reader, TDHelpPageItem Parent )
		{
			// 親なら、要素タイプを読む
			Reader.LastID = TDHelpMain.Error_PageItem;
			if( Parent == null )
			{
				// The type byte selects the content loader; any value outside these four ends the
				// load with null.
				switch( (TDHelpPageType)Reader.GetUInt8() )
				{
					case	TDHelpPageType.Empty:	Item = TDHelpEmpty.Load( Main, Reader );	break;
					case	TDHelpPageType.Text:	Item = TDHelpText.Load( Main, Reader, null );	break;
					case	TDHelpPageType.Image:	Item = TDHelpImage.Load( Main, Reader, null );	break;
					case	TDHelpPageType.Player:	Item = TDHelpPlayer.Load( Main, Reader );	break;

					default:return null;
				}
				if( Item == null )
				{
					return null;
				}
			}

			// Flags must be read before the Use* checks below, because each of them tests it.
			Flags = Reader.GetUInt16();
			BorderPadding = Reader.GetPadding();
			Width = Reader.GetInt32();
			if( UseRound == true )
			{
				RoundSize = Reader.GetSize();
			}
			if( UseDistance == true )
			{
				ItemPadding = Reader.GetPadding();
			}
			if( UseShadow == true )
			{
				ShadowLocation = Reader.GetPoint();
				ShadowColor = Reader.GetUInt32();
			}
			if( UseBorder == true )
			{
				BorderColor = Reader.GetUInt32();
			}
			if( UseBackground == true )
			{
				BackColor = Reader.GetUInt32();
			}
			if( UseImage == true )
			{
				int	Count;
				int	SaveIndex;

				ImagePosX = Reader.GetInt32();
				ImagePosY = Reader.GetInt32();
				// Count is the number of frames in the image and must be positive, because it is
				// used as a divisor below.
				Count = Reader.GetInt32();
				SaveIndex = Reader.GetInt32();
				if( Count <= 0 )
				{
					return null;
				}
				// SaveIndex must point to an image already in Main.PageImageList.
				if( SaveIndex < 0 || SaveIndex >= Main.PageImageList.Count )
				{
					return null;
				}

				// Selects the shared image. If no item has set its frame count yet (ItemCount 0),
				// this record sets it. If another item already set a different count, the image is
				// duplicated and the copy is appended to PageImageList so both frame layouts can
				// coexist. For example, width 300 with Count 3 gives ItemWidth 100; a later item
				// with Count 2 gets its own copy with ItemWidth 150.
				ImageMemory = Main.PageImageList[SaveIndex];

				// 個数をセットする
				// 違っていたら、新しいイメージを作成して直す
				if( ImageMemory.ItemCount == 0 )
				{
					// ItemCount は 0 って読み込んでいたので、ここで初期セットする

					ImageMemory.ItemCount = Count;
					ImageMemory.ItemWidth = ImageMemory.ImageSize.Width / Count;
				}
				else
				if( ImageMemory.ItemCount != Count )
				{
					// ItemCount ｨｶには読み込まれていないやつがあったので、ここで複製して直す

					ImageMemory = ImageMemory.Duplicated();
					Main.PageImageList.Add( ImageMemory );

					ImageMemory.ItemCount = Count;
					ImageMemory.ItemWidth = ImageMemory.ImageSize.Width / Count;
				}

				// 参照カウントを増やす
				ImageMemory.Reference++;

				// アニメーションファイルであるか
				if( UseImageAnimate == true )
				{
					ImageStartTime = Reader.GetInt32();
					ImageDisplayTime = Reader.GetInt32();
				}

				// 影情報を読み込む
				if( UseImageShadow == true )
				{
					ImageShadowLocation = Reader.GetPoint();
					ImageShadowColor = Reader.GetUInt32();
				}
			}
			// Reader errors are checked once here, after the whole style block, not after each
			// read.
			if( Reader.HasError == true )
			{
				return null;
			}

			// A language child's record ends here; it has no ID, Various or children of its own.
			if( Parent != null )
			{
				return this;
			}

			// 親データの場合は、Language

			if( Item.UseLanguage && Main.LanguageLetterList != null )
			{
				// The style block just read belongs to the first language, so that letter gets a
				// duplicate of this item. Every further letter reads its own child block, in
				// Main.LanguageLetterList order, matching the save methods, which write one block
				// per letter.
				foreach( string str in Main.LanguageLetterList )
				{
					if( ItemDictionary == null )
					{
						ItemDictionary = new Dictionary<string,TDHelpPageItem>();
						ItemDictionary[str] = this.Duplicated();
					}
					else
					{
						// TDHelpPageItem の読み込み
						TDHelpPageItem	Page = Load( Main, Reader, this );
						if( Page == null )
						{
							return null;
						}
						ItemDictionary[str] = Page;
					}
				}
			}

			// A parent with UseID must carry a non-empty ID. It is registered in
			// Main.PageItemDictionary and replaces any earlier item with the same ID.
			if( UseID == true )
			{
				Reader.LastID = TDHelpMain.Error_PageItem;
				ID = Reader.GetString();

				if( ID == null || ID == String.Empty )
				{
					return null;
				}

				Main.PageItemDictionary[ID] = this;
			}

			// Various comes last in a parent record, after the language children and the ID.
			if( UseVarious == true )
			{
				// 親データ以外の場合は、TDHelpPageVarious がないので読まない


				// さっき言語を読んだので、ここから
				Various = TDHelpPageVarious.Load( Main, Reader );
				if( Various == null )
				{
					return null;
				}
			}
			if( Reader.HasError == true )
			{
				return null;
			}

			return this;
		}

		/// <summary>
		/// Version 2 Reader-layout load, the counterpart of SaveReaderV2. It matches LoadReaderV1
		/// except that the image group has no frame count, so the shared image is used as it is,
		/// with no ItemCount setup and no duplication.
		/// </summary>
		private TDHelpPageItem LoadReaderV2( TDHelpMain Main, IOSystem.IOBinaryReader Reader, TDHelpPageItem Parent )
		{
			// 親なら、要素タイプを読む
			Reader.LastID = TDHelpMain.Error_PageItem;
			if( Parent == null )
			{
				switch( (TDHelpPageType)Reader.GetUInt8() )
				{
					case	TDHelpPageType.Empty:	Item = TDHelpEmpty.Load( Main, Reader );	break;
					case	TDHelpPageType.Text:	Item = TDHelpText.Load( Main, Reader, null );	break;
					case	TDHelpPageType.Image:	Item = TDHelpImage.Load( Main, Reader, null );	break;
					case	TDHelpPageType.Player:	Item = TDHelpPlayer.Load( Main, Reader );	break;

					default:return null;
				}
				if( Item == null )
				{
					return null;
				}
			}

			Flags = Reader.GetUInt16();
			BorderPadding = Reader.GetPadding();
			Width = Reader.GetInt32();
			if( UseRound == true )
			{
				RoundSize = Reader.GetSize();
			}
			if( UseDistance == true )
			{
				ItemPadding = Reader.GetPadding();
			}
			if( UseShadow == true )
			{
				ShadowLocation = Reader.GetPoint();
				ShadowColor = Reader.GetUInt32();
			}
			if( UseBorder == true )
			{
				BorderColor = Reader.GetUInt32();
			}
			if( UseBackground == true )
			{
				BackColor = Reader.GetUInt32();
			}
			if( UseImage == true )
			{
				int	SaveIndex;

				ImagePosX = Reader.GetInt32();
				ImagePosY = Reader.GetInt32();
				SaveIndex = Reader.GetInt32();
				if( SaveIndex < 0 || SaveIndex >= Main.PageImageList.Count )
				{
					return null;
				}

				// Only the reference count changes here; the shared image's ItemCount and
				// ItemWidth are not touched.
				ImageMemory = Main.PageImageList[SaveIndex];
				ImageMemory.Reference++;

				// Count は違ってないはず。↑のように、複製するロジックはいらない

				// アニメーションファイルであるか
				if( UseImageAnimate == true )
				{
					ImageStartTime = Reader.GetInt32();
					ImageDisplayTime = Reader.GetInt32();
				}

				// 影情報を読み込む
				if( UseImageShadow == true )
				{
					ImageShadowLocation = Reader.GetPoint();
					ImageShadowColor = Reader.GetUInt32();
				}
			}
			if( Reader.HasError == true )
			{
				return null;
			}

			if( Parent != null )
			{
				return this;
			}

			// 親データの場合は、Language

			if( Item.UseLanguage && Main.LanguageLetterList != null )
			{
				foreach( string str in Main.LanguageLetterList )
				{
					if( ItemDictionary == null )
					{
						ItemDictionary = new Dictionary<string,TDHelpPageItem>();
						ItemDictionary[str] = this.Duplicated();
					}
					else
					{
						// TDHelpPageItem の読み込み
						TDHelpPageItem	Page = Load( Main, Reader, this );
						if( Page == null )
						{
							return null;
						}
						ItemDictionary[str] = Page;
					}
				}
			}

			if( UseID == true )
			{
				Reader.LastID = TDHelpMain.Error_PageItem;
				ID = Reader.GetString();

				if( ID == null || ID == String.Empty )
				{
					return null;
				}

				Main.PageItemDictionary[ID] = this;
			}

			if( UseVarious == true )
			{
				// 親データ以外の場合は、TDHelpPageVarious がないので読まない


				// さっき言語を読んだので、ここから
				Various = TDHelpPageVarious.Load( Main, Reader );
				if( Various == null )
				{
					return null;
				}
			}
			if( Reader.HasError == true )
			{
				return null;
			}

			return this;
		}

		/// <summary>
		/// Version 1 Writer-layout load. It reads every style field in a fixed order whatever the
		/// flags, handles the frame count in the image group as LoadReaderV1 does, and always reads
		/// the image shadow. It also passes the four colours to Main's colour lists, which the
		/// Reader-layout loaders do not.
		/// </summary>
		private TDHelpPageItem LoadWriterV1( TDHelpMain Main, IOSystem.IOBinaryReader Reader, TDHelpPageItem Parent )
		{
			// 親なら、要素タイプを読む
			Reader.LastID = TDHelpMain.Error_PageItem;
			if( Parent == null )
			{
				switch( (TDHelpPageType)Reader.GetUInt8() )
				{
					case	TDHelpPageType.Empty:	Item = TDHelpEmpty.Load( Main, Reader );	break;
					case	TDHelpPageType.Text:	Item = TDHelpText.Load( Main, Reader, null );	break;
					case	TDHelpPageType.Image:	Item = TDHelpImage.Load( Main, Reader, null );	break;
					case	TDHelpPageType.Player:	Item = TDHelpPlayer.Load( Main, Reader );	break;

					default:return null;
				}
				if( Item == null )
				{
					return null;
				}
			}

			Flags = Reader.GetUInt16();
			BorderPadding = Reader.GetPadding();
			Width = Reader.GetInt32();

			// Fixed order with no switch checks, matching the unconditional writes of the Writer
			// layout.
			RoundSize = Reader.GetSize();
			ItemPadding = Reader.GetPadding();
			ShadowLocation = Reader.GetPoint();
			ShadowColor = Reader.GetUInt32();
			BorderColor = Reader.GetUInt32();
			BackColor = Reader.GetUInt32();

			if( UseImage == true )
			{
				int	Count;
				int	SaveIndex;

				ImagePosX = Reader.GetInt32();
				ImagePosY = Reader.GetInt32();
				Count = Reader.GetInt32();
				SaveIndex = Reader.GetInt32();
				if( Count <= 0 )
				{
					return null;
				}
				if( SaveIndex < 0 || SaveIndex >= Main.PageImageList.Count )
				{
					return null;
				}

				ImageMemory = Main.PageImageList[SaveIndex];

				// 個数をセットする
				// 違っていたら、新しいイメージを作成して直す
				if( ImageMemory.ItemCount == 0 )
				{
					// ItemCount は 0 って読み込んでいたので、ここで初期セットする

					ImageMemory.ItemCount = Count;
					ImageMemory.ItemWidth = ImageMemory.ImageSize.Width / Count;
				}
				else
				if( ImageMemory.ItemCount != Count )
				{
					// ItemCount ｨｶには読み込まれていないやつがあったので、ここで複製して直す

					ImageMemory = ImageMemory.Duplicated();
					Main.PageImageList.Add( ImageMemory );

					ImageMemory.ItemCount = Count;
					ImageMemory.ItemWidth = ImageMemory.ImageSize.Width / Count;
				}

				// 参照カウントを増やす
				ImageMemory.Reference++;

				// アニメーションファイルであるか
				if( UseImageAnimate == true )
				{
					ImageStartTime = Reader.GetInt32();
					ImageDisplayTime = Reader.GetInt32();
				}
			}

			ImageShadowLocation = Reader.GetPoint();
			ImageShadowColor = Reader.GetUInt32();

			Main.ShadowColorArgs.AddColor( ShadowColor );
			Main.BorderColorArgs.AddColor( BorderColor );
			Main.ColorArgsPageBackground.AddColor( BackColor );
			Main.ImageShadowColorArgs.AddColor( ImageShadowColor );

			if( Reader.HasError == true )
			{
				return null;
			}

			if( Parent != null )
			{
				return this;
			}

			// 親データの場合は、Language

			if( Item.UseLanguage && Main.LanguageLetterList != null )
			{
				foreach( string str in Main.LanguageLetterList )
				{
					if( ItemDictionary == null )
					{
						ItemDictionary = new Dictionary<string,TDHelpPageItem>();
						ItemDictionary[str] = this.Duplicated();
					}
					else
					{
						// TDHelpPageItem の読み込み
						TDHelpPageItem	Page = Load( Main, Reader, this );
						if( Page == null )
						{
							return null;
						}
						ItemDictionary[str] = Page;
					}
				}
			}

			if( UseID == true )
			{
				Reader.LastID = TDHelpMain.Error_PageItem;
				ID = Reader.GetString();

				if( ID == null || ID == String.Empty )
				{
					return null;
				}

				Main.PageItemDictionary[ID] = this;
			}

			if( UseVarious == true )
			{
				// 親データ以外の場合は、TDHelpPageVarious がないので読まない


				// さっき言語を読んだので、ここから
				Various = TDHelpPageVarious.Load( Main, Reader );
				if( Various == null )
				{
					return null;
				}
			}
			if( Reader.HasError == true )
			{
				return null;
			}

			return this;
		}

		/// <summary>
		/// Version 2 Writer-layout load, the counterpart of SaveWriterV2. It reads the fields in a
		/// fixed order, reads the image index with no frame count, always reads the image shadow,
		/// and passes the colours to Main.
		/// </summary>
		private TDHelpPageItem LoadWriterV2( TDHelpMain Main, IOSystem.IOBinaryReader Reader, TDHelpPageItem Parent )
		{
			// 親なら、要素タイプを読む
			Reader.LastID = TDHelpMain.Error_PageItem;
			if( Parent == null )
			{
				switch( (TDHelpPageType)Reader.GetUInt8() )
				{
					case	TDHelpPageType.Empty:	Item = TDHelpEmpty.Load( Main, Reader );	break;
					case	TDHelpPageType.Text:	Item = TDHelpText.Load( Main, Reader, null );	break;
					case	TDHelpPageType.Image:	Item = TDHelpImage.Load( Main, Reader, null );	break;
					case	TDHelpPageType.Player:	Item = TDHelpPlayer.Load( Main, Reader );	break;

					default:return null;
				}
				if( Item == null )
				{
					return null;
				}
			}

			Flags = Reader.GetUInt16();
			BorderPadding = Reader.GetPadding();
			Width = Reader.GetInt32();

			RoundSize = Reader.GetSize();
			ItemPadding = Reader.GetPadding();
			ShadowLocation = Reader.GetPoint();
			ShadowColor = Reader.GetUInt32();
			BorderColor = Reader.GetUInt32();
			BackColor = Reader.GetUInt32();

			if( UseImage == true )
			{
				int	SaveIndex;

				ImagePosX = Reader.GetInt32();
				ImagePosY = Reader.GetInt32();
				SaveIndex = Reader.GetInt32();
				if( SaveIndex < 0 || SaveIndex >= Main.PageImageList.Count )
				{
					return null;
				}

				ImageMemory = Main.PageImageList[SaveIndex];
				ImageMemory.Reference++;

				// Count は違ってないはず。↑のように、複製するロジックはいらない

				// アニメーションファイルであるか
				if( UseImageAnimate == true )
				{
					ImageStartTime = Reader.GetInt32();
					ImageDisplayTime = Reader.GetInt32();
				}
			}

			ImageShadowLocation = Reader.GetPoint();
			ImageShadowColor = Reader.GetUInt32();

			Main.ShadowColorArgs.AddColor( ShadowColor );
			Main.BorderColorArgs.AddColor( BorderColor );
			Main.ColorArgsPageBackground.AddColor( BackColor );
			Main.ImageShadowColorArgs.AddColor( ImageShadowColor );

			if( Reader.HasError == true )
			{
				return null;
			}

			if( Parent != null )
			{
				return this;
			}

			// 親データの場合は、Language

			if( Item.UseLanguage && Main.LanguageLetterList != null )
			{
				foreach( string str in Main.LanguageLetterList )
				{
					if( ItemDictionary == null )
					{
						ItemDictionary = new Dictionary<string,TDHelpPageItem>();
						ItemDictionary[str] = this.Duplicated();
					}
					else
					{
						// TDHelpPageItem の読み込み
						TDHelpPageItem	Page = Load( Main, Reader, this );
						if( Page == null )
						{
							return null;
						}
						ItemDictionary[str] = Page;
					}
				}
			}

			if( UseID == true )
			{
				Reader.LastID = TDHelpMain.Error_PageItem;
				ID = Reader.GetString();

				if( ID == null || ID == String.Empty )
				{
					return null;
				}

				Main.PageItemDictionary[ID] = this;
			}

			if( UseVarious == true )
			{
				// 親データ以外の場合は、TDHelpPageVarious がないので読まない


				// さっき言語を読んだので、ここから
				Various = TDHelpPageVarious.Load( Main, Reader );
				if( Various == null )
				{
					return null;
				}
			}
			if( Reader.HasError == true )
			{
				return null;
			}

			return this;
		}

		/// <summary>
		/// Copies the style fields into a new item that shares the same ImageMemory, and raises its
		/// Reference so the copy counts as another holder. Item, ID, Various and ItemDictionary are
		/// not copied, which suits the copy's use as a language child.
		/// </summary>
		public TDHelpPageItem Duplicated()
		{
			TDHelpPageItem	Item = new TDHelpPageItem();

			Item.Flags = Flags;
			Item.RoundSize = RoundSize;
			Item.ShadowLocation = ShadowLocation;
			Item.BorderPadding = BorderPadding;
			Item.ItemPadding = ItemPadding;
			Item.BorderColor = BorderColor;
			Item.BackColor = BackColor;
			Item.ShadowColor = ShadowColor;
			Item.ImageShadowColor = ImageShadowColor;
			Item.ImageMemory = ImageMemory;
			Item.ImageShadowLocation = ImageShadowLocation;
			Item.ImagePosX = ImagePosX;
			Item.ImagePosY = ImagePosY;
			Item.ImageStartTime = ImageStartTime;
			Item.ImageDisplayTime = ImageDisplayTime;
			// Tested on the copy's field, which now refers to the same shared image as this
			// item's.
			if( Item.ImageMemory != null )
			{
				Item.ImageMemory.Reference++;
			}
			Item.Width = Width;

			return Item;
		}

		/// <summary>
		/// Marks this item removed and releases what it holds: the content, one reference to the
		/// shared image, and each language child in turn. ImageMemory is cleared so a second call
		/// does not lower the count again; ItemDictionary itself is left in place.
		/// </summary>
		public void Remove()
		{
			ItemRemove = true;

			if( Item != null )
			{
				Item.Remove();
			}
			if( ImageMemory != null )
			{
				ImageMemory.Reference--;
				ImageMemory = null;
			}
			if( ItemDictionary != null )
			{
				foreach( TDHelpPageItem Item in ItemDictionary.Values )
				{
					Item.Remove();
				}
			}
		}

		#region Remve

		/// <summary>
		/// Turns off all four image switches, drops this item's reference to the shared image, and
		/// resets the image position, shadow and timing fields to fixed defaults. It changes only
		/// this item, not its language children.
		/// </summary>
		public void RemoveImage()
		{
			UseImage			= false;
			UseImageAnimate		= false;
			UseImageShadow		= false;
			UseImageForeground	= false;

			if( ImageMemory != null )
			{
				ImageMemory.Reference--;
			}
			ImageMemory = null;

			ImageShadowLocation		= new Point(5,5);
			ImageShadowColor		= 0x40000000;
			ImagePosX				= 0;
			ImagePosY				= 0;


			ImageIndex				= 0;
			ImageTime				= 0;
			ImageStartTime			= 0;
			ImageDisplayTime		= 0;
		}

		/// <summary>
		/// Clears the image held by Image or Player content; a Player without an image and other
		/// content types are left as they are. Unlike RemoveImage, it does not touch this item's
		/// ImageMemory or switches.
		/// </summary>
		public void RemoveDisplayImage()
		{
			switch( Item.Type )
			{
				case	TDHelpPageType.Image:

					((TDHelpImage)Item).Image = null;
					break;

				case	TDHelpPageType.Player:

					TDHelpImage	Image = ((TDHelpPlayer)Item).Image;
					if( Image != null )
					{
						Image.Image = null;
					}
					break;
			}
		}

		#endregion

		#region Language

		/// <summary>
		/// Brings the language children in line with the content's UseLanguage, then passes the
		/// same call to the content and to Various. If the content does not use languages, the
		/// dictionary is dropped.
		/// </summary>
		public void MakeLanguage( string Letter, Dictionary<string,bool> LanguageDictionary )
		{
			if( Item.UseLanguage == true )
			{
				if( ItemDictionary == null )
				{
					// A new dictionary gives every key of LanguageDictionary, not only Letter, a
					// copy of the parent's current style.
					ItemDictionary = new Dictionary<string,TDHelpPageItem>();

					foreach( string str in LanguageDictionary.Keys )
					{
						ItemDictionary[str] = Duplicated();
					}
				}
				else
				{
					// The old child is removed first so its image reference is released before a
					// fresh duplicate of the parent takes its place.
					if( ItemDictionary.ContainsKey( Letter ) == true )
					{
						ItemDictionary[Letter].Remove();
					}
					ItemDictionary[Letter] = Duplicated();
				}
			}
			else
			{
				ItemDictionary = null;
			}

			Item.MakeLanguage( Letter, LanguageDictionary );
			if( Various != null )
			{
				Various.MakeLanguage( Letter, LanguageDictionary );
			}
		}
		/// <summary>
		/// A null Letter removes every child and drops the dictionary. Otherwise only that letter's
		/// child is removed, and the dictionary is dropped once empty, so the item goes back to
		/// saving its own style block. When the dictionary exists, a non-null Letter must be one of
		/// its keys.
		/// </summary>
		public void RemoveLanguage( string Letter )
		{
			if( ItemDictionary != null )
			{
				if( Letter == null )
				{
					foreach( TDHelpPageItem Item in ItemDictionary.Values )
					{
						Item.Remove();
					}
					ItemDictionary = null;
				}
				else
				{
					ItemDictionary[Letter].Remove();
					ItemDictionary.Remove( Letter );
					if( ItemDictionary.Count == 0 )
					{
						ItemDictionary = null;
					}
				}
			}

			Item.RemoveLanguage( Letter );
			if( Various != null )
			{
				Various.RemoveLanguage( Letter );
			}
		}

		#endregion

		#region Update_Item

		/// <summary>
		/// Records in MemoryItem.PageImageDictionary which items use each shared image. An item
		/// without language children adds itself under its ImageMemory; one with children lets each
		/// child add itself instead. The content is asked to do the same first.
		/// </summary>
		public void MakeMemoryItem( TDHelpMemory MemoryItem )
		{
			if( Item != null )
			{
				Item.MakeMemoryItem( MemoryItem );
			}

			if( ItemDictionary == null )
			{
				if( ImageMemory != null )
				{
					MemoryItem.PageImageDictionary[ImageMemory].Add( this );
				}
			}
			else
			{
				foreach( TDHelpPageItem Item in ItemDictionary.Values )
				{
					Item.MakeMemoryItem( MemoryItem );
				}
			}
		}

		/// <summary>
		/// Makes the parent show one language by copying every style field from Letter's child into
		/// it, then passes the letter to the content and to Various. Flags is copied whole, so the
		/// switches follow the child; ID and Various stay the parent's.
		/// </summary>
		public void UpdateLanguage( string Letter )
		{
			if( ItemDictionary != null )
			{
				// Inside this block Item is the language child, not the content field; after the
				// block the name refers to the content again.
				TDHelpPageItem	Item = ItemDictionary[Letter];

				Flags				= Item.Flags;
				RoundSize			= Item.RoundSize;
				ShadowLocation		= Item.ShadowLocation;
				BorderPadding		= Item.BorderPadding;
				ItemPadding			= Item.ItemPadding;
				BorderColor			= Item.BorderColor;
				BackColor			= Item.BackColor;
				ShadowColor			= Item.ShadowColor;
				ImageShadowColor	= Item.ImageShadowColor;
				// The old image is released before the child's is taken, so Reference stays right
				// even when both are the same image.
				if( ImageMemory != null )
				{
					ImageMemory.Reference--;
				}
				ImageMemory			= Item.ImageMemory;
				ImageShadowLocation	= Item.ImageShadowLocation;
				ImagePosX			= Item.ImagePosX;
				ImagePosY			= Item.ImagePosY;
				ImageStartTime		= Item.ImageStartTime;
				ImageDisplayTime	= Item.ImageDisplayTime;
				Width				= Item.Width;
				if( ImageMemory != null )
				{
					ImageMemory.Reference++;
				}
			}

			Item.UpdateLanguage( Letter );

			if( Various != null )
			{
				Various.UpdateLanguage( Letter );
			}
		}
		/// <summary>
		/// Applies a zoom factor to this item's geometry and each language child's, then to the
		/// content and Various, so all copies stay at the same scale.
		/// </summary>
		public void UpdateDocument( double ZoomFactor )
		{
			ChangedValues( ZoomFactor );
			if( ItemDictionary != null )
			{
				foreach( TDHelpPageItem Item in ItemDictionary.Values )
				{
					Item.ChangedValues( ZoomFactor );
				}
			}

			Item.UpdateDocument( ZoomFactor );

			if( Various == null )
			{
				return;
			}
			Various.UpdateDocument( ZoomFactor );
		}

		/// <summary>
		/// Points this item at another shared image, moving one reference from the old image to the
		/// new one; a null argument leaves everything unchanged. Language children are not updated.
		/// </summary>
		public void UpdateImage( TDHelpImageMemory Item )
		{
			if( Item == null )
			{
				return;
			}

			if( ImageMemory != null )
			{
				ImageMemory.Reference--;
			}

			ImageMemory = Item;

			ImageMemory.Reference++;
		}

		/// <summary>
		/// Gives the content the space inside the borders and margins, grows Width and the passed
		/// height to fit the content's resulting size, and returns the height. Example: Width 200,
		/// BorderPadding 5 on each side and margins of 8 on each side offer the content 200-10-16 =
		/// 174. If the content then reports ItemWidth 190, Width becomes 190+10+16 = 216.
		/// </summary>
		public int UpdateHeight( int Height )
		{
			Item.UpdateSize( Width - BorderPadding.Horizontal - ItemHorizontal, Height - BorderPadding.Vertical - ItemVertical );

			int Width2 = Item.ItemWidth + BorderPadding.Horizontal + ItemHorizontal;
			int	Height2 = Item.ItemHeight + BorderPadding.Vertical + ItemVertical;

			if( this.Width < Width2 )
			{
				this.Width = Width2;
			}
			if( Height < Height2 )
			{
				Height = Height2;
			}
			return Height;
		}

		/// <summary>
		/// Makes the same sizing call as UpdateHeight but grows and returns only the width; its
		/// parameter is the height handed to the content.
		/// </summary>
		public int UpdateWidth( int Height )
		{
			Item.UpdateSize( Width - BorderPadding.Horizontal - ItemHorizontal, Height - BorderPadding.Vertical - ItemVertical );

			int Width2 = Item.ItemWidth + BorderPadding.Horizontal + ItemHorizontal;

			if( this.Width < Width2 )
			{
				this.Width = Width2;
			}

			return this.Width;
		}

		/// <summary>
		/// Re-registers this item with Main: it rebuilds the page image from the shared image's
		/// mode, size, bytes and frame count, registers the ID, records the four colours, and
		/// recurses into the content and the language children. A non-empty ID that is already
		/// registered is dropped together with UseID, so the first item with a given ID keeps it;
		/// when UseID is off, the ID is cleared.
		/// </summary>
		public void UpdateMain( TDHelpMain Main )
		{
			if( ImageMemory != null )
			{
				Main.MakePageImage( this, ImageMemory.ImageMode, ImageMemory.ImageSize, ImageMemory.ImageByteArray, ImageMemory.ItemCount );
			}

			// ID が
			if( UseID == true )
			{
				// ID を使っている場合は
				if( ID != null && ID != String.Empty )
				{
					// ID が重複しているならば、プロパティを消す
					if( Main.PageItemDictionary.ContainsKey( ID ) == true )
					{
						UseID = false;
						ID = null;
					}
					else
					{
						Main.PageItemDictionary[ID] = this;
					}
				}
			}
			else
			{
				// ID を使っていない場合は消す
				ID = null;
			}

			// 色調記憶。後でそれらの色調に変更する
			Main.ShadowColorArgs.AddColor( ShadowColor );
			Main.BorderColorArgs.AddColor( BorderColor );
			Main.ColorArgsPageBackground.AddColor( BackColor );
			Main.ImageShadowColorArgs.AddColor( ImageShadowColor );

			// An item without content stops here, before its language children are updated.
			if( Item == null )
			{
				return;
			}
			Item.UpdateMain( Main );

			if( ItemDictionary == null )
			{
				return;
			}
			foreach( TDHelpPageItem Item in ItemDictionary.Values )
			{
				Item.UpdateMain( Main );
			}
		}

		#endregion

		#region Various

		/// <summary>
		/// Unlike the other switches, UseID and UseVarious are also set or cleared on each language
		/// child, so the bit survives when UpdateLanguage copies a child's Flags into the parent.
		/// </summary>
		public bool UseID
		{
			get
			{
				if( (Flags&Flag_UseID) != 0 )
				{
					return true;
				}
				return false;
			}
			set
			{
				if( value == true )
				{
					Flags |= Flag_UseID;

					if( ItemDictionary != null )
					{
						foreach( TDHelpPageItem Item in ItemDictionary.Values )
						{
							Item.Flags |= Flag_UseID;
						}
					}
				}
				else
				{
					// OR followed by XOR clears the bit whatever its previous state: the bit is
					// forced on, then toggled off.
					Flags |= Flag_UseID;
					Flags ^= Flag_UseID;

					if( ItemDictionary != null )
					{
						foreach( TDHelpPageItem Item in ItemDictionary.Values )
						{
							Item.Flags |= Flag_UseID;
							Item.Flags ^= Flag_UseID;
						}
					}
				}
			}
		}

		public bool UseVarious
		{
			get
			{
				if( (Flags&Flag_UseVarious) != 0 )
				{
					return true;
				}
				return false;
			}
			set
			{
				if( value == true )
				{
					Flags |= Flag_UseVarious;

					if( ItemDictionary != null )
					{
						foreach( TDHelpPageItem Item in ItemDictionary.Values )
						{
							Item.Flags |= Flag_UseVarious;
						}
					}
				}
				else
				{
					Flags |= Flag_UseVarious;
					Flags ^= Flag_UseVarious;

					if( ItemDictionary != null )
					{
						foreach( TDHelpPageItem Item in ItemDictionary.Values )
						{
							Item.Flags |= Flag_UseVarious;
							Item.Flags ^= Flag_UseVarious;
						}
					}
				}
			}
		}

		#region Use

		/// <summary>
		/// Like the other plain switches below, this changes only this item's Flags; language
		/// children keep their own.
		/// </summary>
		public bool UseRound
		{
			get
			{
				if( (Flags&Flag_UseRound) != 0 )
				{
					return true;
				}
				return false;
			}
			set
			{
				if( value == true )
				{
					Flags |= Flag_UseRound;
				}
				else
				{
					Flags |= Flag_UseRound;
					Flags ^= Flag_UseRound;
				}
			}
		}
		public bool UseShadow
		{
			get
			{
				if( (Flags&Flag_UseShadow) != 0 )
				{
					return true;
				}
				return false;
			}
			set
			{
				if( value == true )
				{
					Flags |= Flag_UseShadow;
				}
				else
				{
					Flags |= Flag_UseShadow;
					Flags ^= Flag_UseShadow;
				}
			}
		}
		public bool UseBackground
		{
			get
			{
				if( (Flags&Flag_UseBackground) != 0 )
				{
					return true;
				}
				return false;
			}
			set
			{
				if( value == true )
				{
					Flags |= Flag_UseBackground;
				}
				else
				{
					Flags |= Flag_UseBackground;
					Flags ^= Flag_UseBackground;
				}
			}
		}
		public bool UseBorder
		{
			get
			{
				if( (Flags&Flag_UseBorder) != 0 )
				{
					return true;
				}
				return false;
			}
			set
			{
				if( value == true )
				{
					Flags |= Flag_UseBorder;
				}
				else
				{
					Flags |= Flag_UseBorder;
					Flags ^= Flag_UseBorder;
				}
			}
		}
		public bool UseDistance
		{
			get
			{
				if( (Flags&Flag_UseDistance) != 0 )
				{
					return true;
				}
				return false;
			}
			set
			{
				if( value == true )
				{
					Flags |= Flag_UseDistance;
				}
				else
				{
					Flags |= Flag_UseDistance;
					Flags ^= Flag_UseDistance;
				}
			}
		}

		public bool UseImage
		{
			get
			{
				if( (Flags&Flag_UseImage) != 0 )
				{
					return true;
				}
				return false;
			}
			set
			{
				if( value == true )
				{
					Flags |= Flag_UseImage;
				}
				else
				{
					Flags |= Flag_UseImage;
					Flags ^= Flag_UseImage;
				}
			}
		}
		public bool UseImageAnimate
		{
			get
			{
				if( (Flags&Flag_UseImageAnimate) != 0 )
				{
					return true;
				}
				return false;
			}
			set
			{
				if( value == true )
				{
					Flags |= Flag_UseImageAnimate;
				}
				else
				{
					Flags |= Flag_UseImageAnimate;
					Flags ^= Flag_UseImageAnimate;
				}
			}
		}
		public bool UseImageForeground
		{
			get
			{
				if( (Flags&Flag_UseImageForeground) != 0 )
				{
					return true;
				}
				return false;
			}
			set
			{
				if( value == true )
				{
					Flags |= Flag_UseImageForeground;
				}
				else
				{
					Flags |= Flag_UseImageForeground;
					Flags ^= Flag_UseImageForeground;
				}
			}
		}
		public bool UseImageShadow
		{
			get
			{
				if( (Flags&Flag_UseImageShadow) != 0 )
				{
					return true;
				}
				return false;
			}
			set
			{
				if( value == true )
				{
					Flags |= Flag_UseImageShadow;
				}
				else
				{
					Flags |= Flag_UseImageShadow;
					Flags ^= Flag_UseImageShadow;
				}
			}
		}

		/// <summary>
		/// Read from the content, so Item must not be null.
		/// </summary>
		public bool UseFullscreen
		{
			get
			{
				return Item.UseFullscreen;
			}
		}
		/// <summary>
		/// True when the content is fullscreen, Various is in use, or the content is a Player.
		/// </summary>
		public bool UseAction
		{
			get
			{
				return ( Item.UseFullscreen || UseVarious || Item.Type == TDHelpPageType.Player );
			}
		}

		#endregion

		#region Flags

		/// <summary>
		/// Reads bits 0-1 of Flags. The setter clears them and ORs in value without masking it, so
		/// value must only contain bits 0-1, or it will change other switches.
		/// </summary>
		public int AlignmentHorizontal
		{
			get
			{
				return Flags&AlignmentHorizontal_GetMask;
			}
			set
			{
				Flags = (ushort)( ( Flags & AlignmentHorizontal_SetMask ) | value );
			}
		}
		/// <summary>
		/// Reads bits 4-5 of Flags. As with the horizontal setter, value is OR'ed in unmasked and
		/// must only contain bits 4-5.
		/// </summary>
		public int AlignmentVertical
		{
			get
			{
				return Flags&AlignmentVertical_GetMask;
			}
			set
			{
				Flags = (ushort)( ( Flags & AlignmentVertical_SetMask ) | value );
			}
		}

		#endregion

		#region Addition

		/// <summary>
		/// Effective left margin between border and content. With UseDistance and UseRound both
		/// set, it is the larger of corner width and padding (RoundSize.Width 8 and padding 5 give
		/// 8); with only one of them, that one; with neither, 0. ItemRight, ItemTop and ItemBottom
		/// follow the same rule, the vertical ones using RoundSize.Height.
		/// </summary>
		public int ItemLeft
		{
			get
			{
				if( UseDistance == true )
				{
					if( UseRound == true )
					{
						if( RoundSize.Width > ItemPadding.Left )
						{
							return RoundSize.Width;
						}
						else
						{
							return ItemPadding.Left;
						}
					}
					else
					{
						return ItemPadding.Left;
					}
				}
				else
				{
					if( UseRound == true )
					{
						return RoundSize.Width;
					}
					else
					{
						return 0;
					}
				}
			}
		}
		public int ItemRight
		{
			get
			{
				if( UseDistance == true )
				{
					if( UseRound == true )
					{
						if( RoundSize.Width > ItemPadding.Right )
						{
							return RoundSize.Width;
						}
						else
						{
							return ItemPadding.Right;
						}
					}
					else
					{
						return ItemPadding.Right;
					}
				}
				else
				{
					if( UseRound == true )
					{
						return RoundSize.Width;
					}
					else
					{
						return 0;
					}
				}
			}
		}
		public int ItemTop
		{
			get
			{
				if( UseDistance == true )
				{
					if( UseRound == true )
					{
						if( RoundSize.Height > ItemPadding.Top )
						{
							return RoundSize.Height;
						}
						else
						{
							return ItemPadding.Top;
						}
					}
					else
					{
						return ItemPadding.Top;
					}
				}
				else
				{
					if( UseRound == true )
					{
						return RoundSize.Height;
					}
					else
					{
						return 0;
					}
				}
			}
		}
		public int ItemBottom
		{
			get
			{
				if( UseDistance == true )
				{
					if( UseRound == true )
					{
						if( RoundSize.Height > ItemPadding.Bottom )
						{
							return RoundSize.Height;
						}
						else
						{
							return ItemPadding.Bottom;
						}
					}
					else
					{
						return ItemPadding.Bottom;
					}
				}
				else
				{
					if( UseRound == true )
					{
						return RoundSize.Height;
					}
					else
					{
						return 0;
					}
				}
			}
		}

		/// <summary>
		/// Sum of both side margins; the sizing and layout methods subtract or add it together with
		/// BorderPadding.
		/// </summary>
		public int ItemHorizontal
		{
			get
			{
				return ItemLeft + ItemRight;
			}
		}
		public int ItemVertical
		{
			get
			{
				return ItemTop + ItemBottom;
			}
		}

		/// <summary>
		/// Content size plus the inner margins, without BorderPadding.
		/// </summary>
		public int ItemWidth
		{
			get
			{
				return Item.ItemWidth + ItemLeft + ItemRight;
			}
		}
		public int ItemHeight
		{
			get
			{
				return Item.ItemHeight + ItemTop + ItemBottom;
			}
		}

		#endregion

		#endregion

		#region Get

		/// <summary>
		/// Places the content inside this item in unzoomed units, then scales by ZoomFactor and
		/// offsets by ZoomX and ZoomY. The named alignments size the box to the content plus
		/// margins; unlisted alignment values stretch it across Width (or the given Height) less
		/// BorderPadding. Example, horizontal Center: Width 200, BorderPadding 5+5, margins 16 and
		/// content 100 wide give X = 5 + (200-10-16-100)/2 = 42 and a width of 116; at zoom 1.5
		/// these become 63 and 174.
		/// </summary>
		public Rectangle GetItemRectangle( double ZoomFactor, int ZoomX, int ZoomY, int Height )
		{
			int	X, Y, Width2, Height2;
			switch( AlignmentHorizontal )
			{
				// 必要な長さが一杯
				case	TDHelpPageItem.AlignmentHorizontal_Left:
				{
					X = BorderPadding.Left;
					Width2 = Item.ItemWidth + ItemHorizontal;
					break;
				}

				case	TDHelpPageItem.AlignmentHorizontal_Center:
				{
					X = BorderPadding.Left + ( Width - BorderPadding.Horizontal - ItemHorizontal - Item.ItemWidth ) / 2;
					Width2 = Item.ItemWidth + ItemHorizontal;
					break;
				}

				case	TDHelpPageItem.AlignmentHorizontal_Right:
				{
					X = Width - BorderPadding.Right - ItemHorizontal - Item.ItemWidth;
					Width2 = Item.ItemWidth + ItemHorizontal;
					break;
				}

				default:
				{
					X = BorderPadding.Left;
					Width2 = this.Width - BorderPadding.Horizontal;
					break;
				}
			}
			switch( AlignmentVertical )
			{
				// 必要な高さが一杯
				case	TDHelpPageItem.AlignmentVertical_Top:
				{
					Y = BorderPadding.Top;
					Height2 = Item.ItemHeight + ItemVertical;
					break;
				}

				case	TDHelpPageItem.AlignmentVertical_Center:
				{
					Y = BorderPadding.Top + ( Height - BorderPadding.Vertical - ItemVertical - Item.ItemHeight ) / 2;
					Height2 = Item.ItemHeight + ItemVertical;
					break;
				}

				case	TDHelpPageItem.AlignmentVertical_Bottom:
				{
					Y = Height - BorderPadding.Bottom - ItemVertical - Item.ItemHeight;
					Height2 = Item.ItemHeight + ItemVertical;
					break;
				}

				default:
				{
					Y = BorderPadding.Top;
					Height2 = Height - BorderPadding.Vertical;
					break;
				}
			}

			// 拡大率を掛ける
			X = (int)( X * ZoomFactor );
			Y = (int)( Y * ZoomFactor );
			Width2 = (int)( Width2 * ZoomFactor );
			Height2 = (int)( Height2 * ZoomFactor );

			// Truncation can take a small box down to 0, so width and height are kept at 1 or
			// more.
			if( Width2 < 1 )
			{
				Width2 = 1;
			}
			if( Height2 < 1 )
			{
				Height2 = 1;
			}

			return new Rectangle( ZoomX + X, ZoomY + Y, Width2, Height2 );
		}

		/// <summary>
		/// Outer width needed for content of the given width: it adds BorderPadding and the inner
		/// margins.
		/// </summary>
		public int GetItemWidth( int Width )
		{
			return Width + BorderPadding.Horizontal + ItemHorizontal;
		}

		/// <summary>
		/// Returns the image part of Image or Player content (which may be null for a Player) and
		/// null for any other content type.
		/// </summary>
		public TDHelpImage GetImageItem()
		{
			switch( Item.Type )
			{
				case	TDHelpPageType.Image:	return (TDHelpImage)Item;
				case	TDHelpPageType.Player:	return ((TDHelpPlayer)Item).Image;
			}

			return null;
		}

		#endregion

		/// <summary>
		/// Always writes a version 2 parent record, in the layout chosen by Main.UseWriter.
		/// </summary>
		public bool Save( TDHelpMain Main, IOSystem.IOBinaryWriter Writer )
		{
			if( Main.UseWriter == true )
			{
				// Writer 用の方法で保存する
				return SaveWriterV2( Main, Writer, null );
			}
			else
			{
				// Reader 用の方法で保存する
				return SaveReaderV2( Main, Writer, null );
			}
		}
		/// <summary>
		/// Creates a fresh item and fills it with the loader chosen by Main.UseWriter and
		/// Main.Version. Versions other than 1 and 2 return null, as does any failed load. It is
		/// called with a null Parent for a page item and, from the loaders, with the parent for
		/// each language child.
		/// </summary>
		static public TDHelpPageItem Load( TDHelpMain Main, IOSystem.IOBinaryReader Reader, TDHelpPageItem Parent )
		{
			TDHelpPageItem	Item = new TDHelpPageItem();

			if( Main.UseWriter == true )
			{
				// Writer 用の方法で読み込む
				switch( Main.Version )
				{
					case 1:
						return Item.LoadWriterV1( Main, Reader, Parent );
					case 2:
						return Item.LoadWriterV2( Main, Reader, Parent );
				}
			}
			else
			{
				// Reader 用の方法で読み込む
				switch( Main.Version )
				{
					case 1:
						return Item.LoadReaderV1( Main, Reader, Parent );
					case 2:
						return Item.LoadReaderV2( Main, Reader, Parent );
				}
			}
			return null;
		}
	}
}
