/*
 * Holds one help document in memory and reads and writes it as a binary file in two layouts. The
 * writer layout, keyed "TDHW", also stores the preview's source bytes and encoding choice and a
 * pool of original field images; the reader layout, keyed "TDHR", keeps only the encoded preview.
 * Load picks a loader from the key and the version byte, and each V2 loader reads its sections in
 * the order the matching V2 save method writes them: flags, optional preview, icon and info,
 * colors and paddings, languages, letter library, media pools, then the directory tree. The Make
 * methods share byte-identical media between items, the Remove methods drop pool entries nobody
 * references, and Save runs that pruning first. ZoomFactor is recomputed as DisplayFactor /
 * DocumentFactor wherever either factor changes.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using TDMedia;
using TDDraw;
using IOSystem;

namespace TDDrawUser {

public class TDHelpMain {
	/// <summary>
	/// Cleared by SaveResult after a successful save; this class never sets it to true.
	/// </summary>
	public bool MustSave;
	/// <summary>
	/// Chooses the writer layout over the reader layout: Load sets it from the file key, Save from
	/// its argument, and SaveResult resets it to false after every save.
	/// </summary>
	public bool UseWriter;
	public bool UseFontChanged;
	/// <summary>
	/// Starts at VersionNumber; Load replaces it with the byte read from the file and rejects 0 or
	/// anything above VersionNumber.
	/// </summary>
	public byte Version;
	/// <summary>
	/// Bit set of the four Flags_ options below; it is written to the file unchanged and decides
	/// which optional blocks follow it.
	/// </summary>
	public ushort Flags;
	/// <summary>
	/// Each option owns one bit, so the four values can be combined freely in Flags.
	/// </summary>
	private const int Flags_UsePreview = 1 ;
	private const int Flags_UseIcon = 2 ;
	private const int Flags_UseInfo = 4 ;
	private const int Flags_UseTwoLetterLanguage = 8 ;
	/// <summary>
	/// All four option bits set (1|2|4|8); every loader rejects a stored Flags value above it, so a
	/// file with an unknown bit fails with Error_Main.
	/// </summary>
	private const int Flags_Max = 15 ;
	private const byte VersionNumber = 2 ;
	public IOBinaryWriter Writer;
	public IOBinaryReader Reader;
	public long FileSize;
	public int Error;
	public bool UsePreview {
		get {if ( ( Flags & Flags_UsePreview ) != 0 ) { return true; } return false; }
		// Clearing first ORs the bit in and then XORs it out, which clears it whatever its prior
		// state: with Flags 5 and bit 1, 5|1 is 5 and 5^1 is 4.
		set {if ( value ) { Flags |= Flags_UsePreview; } else { Flags |= Flags_UsePreview; Flags ^= Flags_UsePreview; }}
	}
	public bool UseIcon {
		get {if ( ( Flags & Flags_UseIcon ) != 0 ) { return true; } return false; }
		set {if ( value ) { Flags |= Flags_UseIcon; } else { Flags |= Flags_UseIcon; Flags ^= Flags_UseIcon; }}
	}
	public bool UseInfo {
		get {if ( ( Flags & Flags_UseInfo ) != 0 ) { return true; } return false; }
		set {if ( value ) { Flags |= Flags_UseInfo; } else { Flags |= Flags_UseInfo; Flags ^= Flags_UseInfo; }}
	}
	public bool UseTwoLetterLanguage {
		get {if ( ( Flags & Flags_UseTwoLetterLanguage ) != 0 ) { return true; } return false; }
		set {if ( value ) { Flags |= Flags_UseTwoLetterLanguage; } else { Flags |= Flags_UseTwoLetterLanguage; Flags ^= Flags_UseTwoLetterLanguage; }}
	}
	public const int MaxDirectory = 10000 ;
	/// <summary>
	/// Result codes. Save returns one and Load stores one in Error; Error_Nothing (0) is the only
	/// success value, and failures inside nested items pass through the reader's or writer's LastID
	/// instead.
	/// </summary>
	public const int Error_Nothing = 0 ;
	public const int Error_LibraryNullRef = 1 ;
	public const int Error_LibraryImage = 2 ;
	public const int Error_LibraryImageMemory = 3 ;
	public const int Error_LibraryFont = 4 ;
	public const int Error_LibraryFontType = 5 ;
	public const int Error_LibraryWord = 6 ;
	public const int Error_LibraryLetter = 7 ;
	public const int Error_Main = 8 ;
	public const int Error_MainCreate = 9 ;
	public const int Error_MainOpen = 10 ;
	public const int Error_MainKey = 11 ;
	public const int Error_MainSize = 12 ;
	public const int Error_MainMemory = 13 ;
	public const int Error_MainVersion = 14 ;
	public const int Error_Directory = 15 ;
	public const int Error_DirectoryLanguage = 16 ;
	public const int Error_Page = 17 ;
	public const int Error_PageLine = 18 ;
	public const int Error_PageItem = 19 ;
	public const int Error_PageVarious = 20 ;
	public const int Error_Empty = 21 ;
	public const int Error_Text = 22 ;
	public const int Error_TextWord = 23 ;
	public const int Error_Image = 24 ;
	public const int Error_Player = 25 ;
	public const int Error_PlayerItem = 26 ;
	public const int Error_ReadOnly = 27 ;
	public const int Error_ImageMemory = 28 ;
	public const int Error_PlayerMemory = 29 ;
	public byte[] IconByteArray;
	public TDDrawMode IconMode;
	public TDDrawImage IconImage;
	public string InfoProducer;
	public string InfoInternet;
	public string InfoEMail;
	public string LanguageLetter;
	public string LanguageDefaultLetter;
	public List<string> LanguageLetterList;
	/// <summary>
	/// Current top-level directory; every loader sets it to the first directory read, and it stays
	/// null when the file has none.
	/// </summary>
	public TDHelpDirectoryItem Directory;
	public TDDrawLetterLibrary Library;
	public TDColorArgs ColorArgsPageBackground;
	public TDColorArgs ColorArgsDirectoryBackground;
	public TDColorArgs ColorArgsBackground;
	public TDColorArgs ImageShadowColorArgs;
	public TDColorArgs BorderColorArgs;
	public TDColorArgs ShadowColorArgs;
	public TDColorArgs PlayerColorArgs;
	public TDColorArgs TextColorArgs;
	public TDFontArgs TextFontArgs;
	public uint BackColor;
	public uint WindowColor;
	public Padding DirectoryPadding;
	public Padding PagePadding;
	/// <summary>
	/// Template copied by MakePageItem; built by Install, so it stays null on the reader load
	/// paths, which never call Install.
	/// </summary>
	public TDHelpPageItem DefaultPageItem;
	/// <summary>
	/// Template directory built by Install; InstallDefaultDirectoryExpanded attaches its expanded
	/// image.
	/// </summary>
	public TDHelpDirectoryItem DefaultDirectory;
	public TDDrawMode PreviewMode;
	/// <summary>
	/// Encoded preview bytes. The reader layout stores these directly, while the writer loaders
	/// rebuild them from PreviewLoadByteArray as PNG or JPEG.
	/// </summary>
	public byte[] PreviewByteArray;
	public TDDrawImageFormat PreviewLoadFormat;
	public TDDrawImage PreviewLoadImage;
	/// <summary>
	/// Source bytes of the preview, stored only in the writer layout together with PreviewPng,
	/// PreviewJpeg, PreviewJpegQuality and PreviewLoadFormat.
	/// </summary>
	public byte[] PreviewLoadByteArray;
	public bool PreviewPng;
	public bool PreviewJpeg;
	public int PreviewJpegQuality;
	/// <summary>
	/// Writer offset recorded right after the preview block, or right after the flags when there is
	/// no preview.
	/// </summary>
	public long PreviewFilePosition;
	public double DisplayFactorReadOnly;
	public double DisplayFactorWriteable;
	/// <summary>
	/// Example of the derived ZoomFactor: DisplayFactor 1.5 with DocumentFactor 1.0 gives 1.5, and
	/// with DocumentFactor 2.0 gives 0.75.
	/// </summary>
	public double DisplayFactor;
	public double ZoomFactor;
	/// <summary>
	/// Scale the content is stored at. Version-2 files carry it and their loaders accept only 1.0
	/// to 4.0; version-1 loaders fix it at 1.0.
	/// </summary>
	public double DocumentFactor;
	/// <summary>
	/// Shared media pools. Items hold references to these entries, the Make methods store identical
	/// bytes once, and entries whose Reference is zero or less are dropped by the Remove methods
	/// before saving. Save writes each pool as a count followed by its entries.
	/// </summary>
	public List<TDHelpImageMemory> PageImageList;
	public List<TDHelpImageMemory> DirectoryImageList;
	public List<TDHelpImageMemory> FieldImageList;
	/// <summary>
	/// Original versions of field images; they exist only in the writer layout and are saved and
	/// loaded before FieldImageList.
	/// </summary>
	public List<TDHelpImageMemory> FieldImageOriginalList;
	public List<TDHelpImageMemory> DownloadImageList;
	public List<TDHelpPlayerMemory> PlayerMemoryList;
	public List<TDHelpDirectoryItem> DirectoryList;
	/// <summary>
	/// Entries whose ItemRemove is set are purged by RemovePageItem at the start of Save.
	/// </summary>
	public Dictionary<string,TDHelpPageItem> PageItemDictionary;
	/// <summary>
	/// Languages present in the document, keyed by letter code; the values are only ever set to
	/// true here, and an empty dictionary makes every language method a no-op.
	/// </summary>
	public Dictionary<string,bool> LanguageDictionary;
	/// <summary>
	/// All four scale fields start from the same global setting, so ZoomFactor starts at 1.0. The
	/// reader and writer are created once here and reused, and every collection starts empty so the
	/// loaders can append to it. Templates, color sets and the library are built by Install, not
	/// here.
	/// </summary>
	public TDHelpMain () {
		Version = VersionNumber ;
		DisplayFactorReadOnly = TDGlobalSetting.ZoomFactor ;
		DisplayFactorWriteable = TDGlobalSetting.ZoomFactor ;
		DisplayFactor = TDGlobalSetting.ZoomFactor ;
		DocumentFactor = TDGlobalSetting.ZoomFactor ;
		ZoomFactor = 1.0D ;
		Reader = new IOBinaryReader ( 1000000 ) ;
		Writer = new IOBinaryWriter ( 1000000 ) ;
		DirectoryList = new List<TDHelpDirectoryItem> () ;
		PageItemDictionary = new Dictionary<string,TDHelpPageItem> () ;
		LanguageDictionary = new Dictionary<string,bool> () ;
		DirectoryImageList = new List<TDHelpImageMemory> () ;
		PageImageList = new List<TDHelpImageMemory> () ;
		FieldImageList = new List<TDHelpImageMemory> () ;
		FieldImageOriginalList = new List<TDHelpImageMemory> () ;
		DownloadImageList = new List<TDHelpImageMemory> () ;
		PlayerMemoryList = new List<TDHelpPlayerMemory> () ;
	}
	/// <summary>
	/// Content comparison used by the pool lookups. The same reference, including two nulls, counts
	/// as equal and a single null does not; otherwise the arrays match only when they have the same
	/// length and every byte is equal.
	/// </summary>
	private bool ByteArrayEqual ( byte[] ByteArrayA , byte[] ByteArrayB ) {
		if ( ByteArrayA == ByteArrayB ) { return true ; }
		if ( ByteArrayA == null || ByteArrayB == null ) { return false ; }
		if ( ByteArrayA.Length != ByteArrayB.Length ) { return false ; }
		int Count = ByteArrayA.Length ;
		for ( int C = 0 ; C < Count ; C++ ) { if ( ByteArrayA[C] != ByteArrayB[C] ) { return false ; } }
		return true ;
	}
	/// <summary>
	/// Builds the template page item that MakePageItem duplicates. Its sizes go through the
	/// TDGlobalSetting zoom helpers with DocumentFactor, so DocumentFactor must already be set;
	/// Install sets it before calling this.
	/// </summary>
	private void InstallDefaultPageItem () {
		TDHelpPageItem PagePart = new TDHelpPageItem () ;
		PagePart.UseRound = true ;
		PagePart.UseShadow = true ;
		PagePart.UseBorder = true ;
		PagePart.UseBackground = true ;
		PagePart.UseDistance = false ;
		PagePart.BorderColor = 0xFF_E0_E0_E0 ;
		PagePart.BorderPadding = TDGlobalSetting.ZoomPaddingMax ( DocumentFactor , 10 , 5 , 10 , 5 ) ;
		PagePart.BackColor = 0xFF_FF_FF_FF ;
		PagePart.ItemPadding = TDGlobalSetting.ZoomPaddingMax ( DocumentFactor , 10 , 12 , 10 , 12 ) ;
		PagePart.RoundSize = TDGlobalSetting.ZoomSizeMax ( DocumentFactor , 10 , 12 ) ;
		PagePart.ShadowColor = 0xFF_E8_E8_E8 ;
		PagePart.ShadowLocation = TDGlobalSetting.ZoomPointMax ( DocumentFactor , 5 , 5 ) ;
		PagePart.ImageShadowColor = 0x40_00_00_00 ;
		PagePart.ImageShadowLocation = TDGlobalSetting.ZoomPointMax ( DocumentFactor , 5 , 5 ) ;
		DefaultPageItem = PagePart ;
	}
	/// <summary>
	/// Builds the template directory item the same way, with DocumentFactor-scaled padding, round
	/// size and shadow offset.
	/// </summary>
	private void InstallDefaultDirectory () {
		TDHelpDirectoryItem DirPart = new TDHelpDirectoryItem () ;
		DirPart.UseRound = true ;
		DirPart.UseShadow = true ;
		DirPart.UseBorder = true ;
		DirPart.UseBackground = true ;
		DirPart.UseBackgroundStyle = true ;
		DirPart.BorderColor = 0xFF_D0_D0_D0 ;
		DirPart.BorderPadding = TDGlobalSetting.ZoomPaddingMax ( DocumentFactor , 25 , 4 , 10 , 4 ) ;
		DirPart.BackColorBegin = 0xFF_F4_F4_F4 ;
		DirPart.BackColorMiddle = 0xFF_FF_FF_FF ;
		DirPart.BackColorEnd = 0xFF_E8_E8_E8 ;
		DirPart.TextPadding = TDGlobalSetting.ZoomPaddingMax ( DocumentFactor , 20 , 8 , 15 , 8 ) ;
		DirPart.RoundSize = TDGlobalSetting.ZoomSizeMax ( DocumentFactor , 5 , 6 ) ;
		DirPart.ShadowColor = 0xFF_E8_E8_E8 ;
		DirPart.ShadowLocation = TDGlobalSetting.ZoomPointMax ( DocumentFactor , 5 , 5 ) ;
		DirPart.TextColor = 0xFF_00_00_00 ;
		DefaultDirectory = DirPart ;
	}
	/// <summary>
	/// Common exit of every save path. Whatever the outcome, it drops the per-save language list
	/// and clears the letter library. On success (0) it clears MustSave, records the written size
	/// and closes the writer; on failure it deletes the output through Writer.Delete and returns
	/// the error. The V2 save methods already call it on failure, so Save returns their result
	/// without calling it again.
	/// </summary>
	private int SaveResult ( int Error ) {
		UseWriter = false ;
		LanguageLetterList = null ;
		Library.Clear () ;
		if ( Error == 0 ) {
			MustSave = false ;
			FileSize = Writer.Size ;
			Writer.Close () ;
			return Error_Nothing ;
		}
		// Failed saves do not record FileSize or clear MustSave, so the document still counts as
		// unsaved.
		Writer.Delete () ;
		return Error ;
	}
	/// <summary>
	/// Common exit of every load path. It records the reader's size and the code in Error, closes
	/// the reader and returns this object, so Load always hands back a TDHelpMain and the caller
	/// must check Error.
	/// </summary>
	private TDHelpMain LoadResult ( int Error ) {
		FileSize = Reader.Size ;
		this.Error = Error ;
		Reader.Close () ;
		return this ;
	}
	/// <summary>
	/// Writes a layout marked with version byte 1 straight to the shared writer. The preview is
	/// stored as source bytes plus options when the parameter is true and as encoded bytes
	/// otherwise; the parameter hides the field of the same name. Unlike the V2 methods, it ends
	/// through SaveResult itself, on success as well.
	/// </summary>
	private int SaveV1 ( bool UseWriter ) {
		Writer.SetUInt8 ( 1 ) ;
		Writer.SetUInt16 ( Flags ) ;
		if ( UsePreview ) {
			Writer.SetUInt8 ( (byte) PreviewMode ) ;
			Writer.SetSize ( PreviewLoadImage.Size ) ;
			if ( UseWriter ) {
				Writer.SetBoolean ( PreviewPng ) ;
				Writer.SetBoolean ( PreviewJpeg ) ;
				Writer.SetUInt8 ( (byte) PreviewJpegQuality ) ;
				Writer.SetUInt8 ( (byte) PreviewLoadFormat ) ;
				Writer.SetByteArray ( PreviewLoadByteArray ) ;
			} else {
				Writer.SetByteArray ( PreviewByteArray ) ;
			}
		}
		if ( Writer.HasError ) { return SaveResult ( Error_Main ) ; }
		// The offset is taken after the HasError check, so it is only recorded when the preview
		// block was written.
		PreviewFilePosition = Writer.Position ;
		if ( UseIcon ) {
			Writer.SetUInt8 ( (byte) IconMode ) ;
			Writer.SetSize ( IconImage.Size ) ;
			Writer.SetByteArray ( IconByteArray ) ;
		}
		if ( Writer.HasError ) { return SaveResult ( Error_Main ) ; }
		if ( UseInfo ) {
			Writer.SetString ( InfoProducer ) ;
			Writer.SetString ( InfoInternet ) ;
			Writer.SetString ( InfoEMail ) ;
		}
		if ( Writer.HasError ) { return SaveResult ( Error_Main ) ; }
		Writer.SetUInt32 ( BackColor ) ;
		Writer.SetUInt32 ( WindowColor ) ;
		Writer.SetPadding ( DirectoryPadding ) ;
		Writer.SetPadding ( PagePadding ) ;
		if ( Writer.HasError ) { return SaveResult ( Error_Main ) ; }
		// Language section: the dictionary size, then the default letter, then every other key,
		// each written as a one-byte length followed by its characters. The loaders take the first
		// letter read as the default, so writing the default first is what restores it.
		// LanguageLetterList mirrors this order for the rest of the save and is dropped by
		// SaveResult.
		if ( LanguageDictionary.Count == 0 ) {
			Writer.SetInt32 ( 0 ) ;
		} else {
			Writer.SetInt32 ( LanguageDictionary.Count ) ;
			Writer.SetUInt8 ( (byte) LanguageDefaultLetter.Length ) ;
			Writer.SetStringChar ( LanguageDefaultLetter ) ;
			LanguageLetterList = new List<string> () ;
			LanguageLetterList.Add ( LanguageDefaultLetter ) ;
			foreach ( string LetterItem in LanguageDictionary.Keys ) {
				if ( LetterItem != LanguageDefaultLetter ) {
					Writer.SetUInt8 ( (byte) LetterItem.Length ) ;
					Writer.SetStringChar ( LetterItem ) ;
					LanguageLetterList.Add ( LetterItem ) ;
				}
			}
		}
		if ( Writer.HasError ) { return SaveResult ( Error_Main ) ; }
		// A failing library save leaves its code in Writer.LastID, which becomes the result.
		if ( !Library.Save ( this , Writer ) ) { return SaveResult ( Writer.LastID ) ; }
		if ( Writer.HasError ) { return SaveResult ( Error_Main ) ; }
		if ( Writer.HasError ) { return SaveResult ( Error_Main ) ; }
		if ( Writer.HasError ) { return SaveResult ( Error_Main ) ; }
		// Directories follow as a count and one record each; the first failing directory ends the
		// save with its code.
		Writer.SetInt32 ( DirectoryList.Count ) ;
		foreach ( TDHelpDirectoryItem Item in DirectoryList ) {
			if ( !Item.Save ( this , Writer ) ) { return SaveResult ( Writer.LastID ) ; }
		}
		return SaveResult ( Error_Nothing ) ;
	}
	/// <summary>
	/// Writes the version-2 reader layout through the given writer, which Save passes as the shared
	/// writer. It stores the encoded preview and no icon size, adds DocumentFactor after the
	/// paddings, writes the page, field, download, player and directory-image pools, and finally
	/// the directory tree. On success it returns Error_Nothing without calling SaveResult, so Save
	/// can still rewrite the header.
	/// </summary>
	private int SaveReaderV2 ( IOBinaryWriter Writer ) {
		Writer.SetUInt8 ( 2 ) ;
		Writer.SetUInt16 ( Flags ) ;
		if ( UsePreview ) {
			Writer.SetUInt8 ( (byte) PreviewMode ) ;
			Writer.SetSize ( PreviewLoadImage.Size ) ;
			// Only the encoded preview is stored here, so a loader of this layout gets no source
			// image and no encoding options.
			Writer.SetByteArray ( PreviewByteArray ) ;
		}
		if ( Writer.HasError ) { return SaveResult ( Error_Main ) ; }
		PreviewFilePosition = Writer.Position ;
		if ( UseIcon ) {
			Writer.SetUInt8 ( (byte) IconMode ) ;
			Writer.SetByteArray ( IconByteArray ) ;
		}
		if ( Writer.HasError ) { return SaveResult ( Error_Main ) ; }
		if ( UseInfo ) {
			Writer.SetString ( InfoProducer ) ;
			Writer.SetString ( InfoInternet ) ;
			Writer.SetString ( InfoEMail ) ;
		}
		if ( Writer.HasError ) { return SaveResult ( Error_Main ) ; }
		Writer.SetUInt32 ( BackColor ) ;
		Writer.SetUInt32 ( WindowColor ) ;
		Writer.SetPadding ( DirectoryPadding ) ;
		Writer.SetPadding ( PagePadding ) ;
		// Stored so the V2 loaders can range-check it against 1.0 to 4.0 and rebuild ZoomFactor.
		Writer.SetDouble ( DocumentFactor ) ;
		if ( Writer.HasError ) { return SaveResult ( Error_Main ) ; }
		if ( LanguageDictionary.Count == 0 ) {
			Writer.SetInt32 ( 0 ) ;
		} else {
			Writer.SetInt32 ( LanguageDictionary.Count ) ;
			Writer.SetUInt8 ( (byte) LanguageDefaultLetter.Length ) ;
			Writer.SetStringChar ( LanguageDefaultLetter ) ;
			LanguageLetterList = new List<string> () ;
			LanguageLetterList.Add ( LanguageDefaultLetter ) ;
			foreach ( string LetterItem in LanguageDictionary.Keys ) {
				if ( LetterItem != LanguageDefaultLetter ) {
					Writer.SetUInt8 ( (byte) LetterItem.Length ) ;
					Writer.SetStringChar ( LetterItem ) ;
					LanguageLetterList.Add ( LetterItem ) ;
				}
			}
		}
		if ( Writer.HasError ) { return SaveResult ( Error_Main ) ; }
		// Nested failures are read from this.Writer, the field; Save passes that same object as
		// the parameter, so both names refer to one writer.
		if ( !Library.Save ( this , Writer ) ) { return SaveResult ( this.Writer.LastID ) ; }
		int C = 0 ;
		// Each pool is saved with the TDHelpImageType its loader passes back: page images as
		// Field, field images as FieldItem, downloads as FieldDownload and directory images as
		// Directory.
		Writer.SetInt32 ( PageImageList.Count ) ;
		foreach ( TDHelpImageMemory Item in PageImageList ) {
			if ( !Item.Save ( TDHelpImageType.Field , this , Writer ) ) { return SaveResult ( this.Writer.LastID ) ; }
			// SaveIndex becomes the entry's 0-based position in this pool for this save. C++
			// assigns before incrementing, so the first entry gets 0, and the index is set only
			// after the entry has been written.
			Item.SaveIndex = C++ ;
		}
		Writer.SetInt32 ( FieldImageList.Count ) ;
		C = 0 ;
		foreach ( TDHelpImageMemory Item in FieldImageList ) {
			if ( !Item.Save ( TDHelpImageType.FieldItem , this , Writer ) ) { return SaveResult ( this.Writer.LastID ) ; }
			Item.SaveIndex = C++ ;
		}
		Writer.SetInt32 ( DownloadImageList.Count ) ;
		C = 0 ;
		foreach ( TDHelpImageMemory Item in DownloadImageList ) {
			if ( !Item.Save ( TDHelpImageType.FieldDownload , this , Writer ) ) { return SaveResult ( this.Writer.LastID ) ; }
			Item.SaveIndex = C++ ;
		}
		Writer.SetInt32 ( PlayerMemoryList.Count ) ;
		C = 0 ;
		foreach ( TDHelpPlayerMemory Item in PlayerMemoryList ) {
			if ( !Item.Save ( this , Writer ) ) { return SaveResult ( this.Writer.LastID ) ; }
			Item.SaveIndex = C++ ;
		}
		Writer.SetInt32 ( DirectoryImageList.Count ) ;
		C = 0 ;
		foreach ( TDHelpImageMemory Item in DirectoryImageList ) {
			if ( !Item.Save ( TDHelpImageType.Directory , this , Writer ) ) { return SaveResult ( this.Writer.LastID ) ; }
			Item.SaveIndex = C++ ;
		}
		if ( Writer.HasError ) { return SaveResult ( Error_Main ) ; }
		Writer.SetInt32 ( DirectoryList.Count ) ;
		foreach ( TDHelpDirectoryItem Item in DirectoryList ) {
			if ( !Item.Save ( this , Writer ) ) { return SaveResult ( this.Writer.LastID ) ; }
		}
		return Error_Nothing ;
	}
	/// <summary>
	/// Writes the version-2 writer layout. It differs from the reader layout in two places. The
	/// preview stores its PNG and JPEG choice, JPEG quality, load format and source bytes instead
	/// of the encoded result. An extra pool of original field images sits between the page images
	/// and the field images. The writer loaders rebuild the encoded preview from these values.
	/// </summary>
	private int SaveWriterV2 ( IOBinaryWriter Writer ) {
		Writer.SetUInt8 ( 2 ) ;
		Writer.SetUInt16 ( Flags ) ;
		if ( UsePreview ) {
			Writer.SetUInt8 ( (byte) PreviewMode ) ;
			Writer.SetSize ( PreviewLoadImage.Size ) ;
			// The two booleans, the quality and the format are read back in exactly this order by
			// LoadWriterV1 and LoadWriterV2.
			Writer.SetBoolean ( PreviewPng ) ;
			Writer.SetBoolean ( PreviewJpeg ) ;
			Writer.SetUInt8 ( (byte) PreviewJpegQuality ) ;
			Writer.SetUInt8 ( (byte) PreviewLoadFormat ) ;
			// The loaders reject an empty source array, so a preview flagged on needs non-empty
			// PreviewLoadByteArray to be loadable again.
			Writer.SetByteArray ( PreviewLoadByteArray ) ;
		}
		if ( Writer.HasError ) { return SaveResult ( Error_Main ) ; }
		PreviewFilePosition = Writer.Position ;
		if ( UseIcon ) {
			Writer.SetUInt8 ( (byte) IconMode ) ;
			Writer.SetByteArray ( IconByteArray ) ;
		}
		if ( Writer.HasError ) { return SaveResult ( Error_Main ) ; }
		if ( UseInfo ) {
			Writer.SetString ( InfoProducer ) ;
			Writer.SetString ( InfoInternet ) ;
			Writer.SetString ( InfoEMail ) ;
		}
		if ( Writer.HasError ) { return SaveResult ( Error_Main ) ; }
		Writer.SetUInt32 ( BackColor ) ;
		Writer.SetUInt32 ( WindowColor ) ;
		Writer.SetPadding ( DirectoryPadding ) ;
		Writer.SetPadding ( PagePadding ) ;
		Writer.SetDouble ( DocumentFactor ) ;
		if ( Writer.HasError ) { return SaveResult ( Error_Main ) ; }
		if ( LanguageDictionary.Count == 0 ) {
			Writer.SetInt32 ( 0 ) ;
		} else {
			Writer.SetInt32 ( LanguageDictionary.Count ) ;
			Writer.SetUInt8 ( (byte) LanguageDefaultLetter.Length ) ;
			Writer.SetStringChar ( LanguageDefaultLetter ) ;
			LanguageLetterList = new List<string> () ;
			LanguageLetterList.Add ( LanguageDefaultLetter ) ;
			foreach ( string LetterItem in LanguageDictionary.Keys ) {
				if ( LetterItem != LanguageDefaultLetter ) {
					Writer.SetUInt8 ( (byte) LetterItem.Length ) ;
					Writer.SetStringChar ( LetterItem ) ;
					LanguageLetterList.Add ( LetterItem ) ;
				}
			}
		}
		if ( Writer.HasError ) { return SaveResult ( Error_Main ) ; }
		if ( !Library.Save ( this , Writer ) ) { return SaveResult ( this.Writer.LastID ) ; }
		int C = 0 ;
		Writer.SetInt32 ( PageImageList.Count ) ;
		foreach ( TDHelpImageMemory Item in PageImageList ) {
			if ( !Item.Save ( TDHelpImageType.Field , this , Writer ) ) { return SaveResult ( this.Writer.LastID ) ; }
			Item.SaveIndex = C++ ;
		}
		// Original field images come before the edited ones; LoadWriterV2 reads them in the same
		// order into FieldImageOriginalList and then FieldImageList.
		Writer.SetInt32 ( FieldImageOriginalList.Count ) ;
		C = 0 ;
		foreach ( TDHelpImageMemory Item in FieldImageOriginalList ) {
			if ( !Item.Save ( TDHelpImageType.FieldItem , this , Writer ) ) { return SaveResult ( this.Writer.LastID ) ; }
			Item.SaveIndex = C++ ;
		}
		Writer.SetInt32 ( FieldImageList.Count ) ;
		C = 0 ;
		foreach ( TDHelpImageMemory Item in FieldImageList ) {
			if ( !Item.Save ( TDHelpImageType.FieldItem , this , Writer ) ) { return SaveResult ( this.Writer.LastID ) ; }
			Item.SaveIndex = C++ ;
		}
		Writer.SetInt32 ( DownloadImageList.Count ) ;
		C = 0 ;
		foreach ( TDHelpImageMemory Item in DownloadImageList ) {
			if ( !Item.Save ( TDHelpImageType.FieldDownload , this , Writer ) ) { return SaveResult ( this.Writer.LastID ) ; }
			Item.SaveIndex = C++ ;
		}
		Writer.SetInt32 ( PlayerMemoryList.Count ) ;
		C = 0 ;
		foreach ( TDHelpPlayerMemory Item in PlayerMemoryList ) {
			if ( !Item.Save ( this , Writer ) ) { return SaveResult ( this.Writer.LastID ) ; }
			Item.SaveIndex = C++ ;
		}
		Writer.SetInt32 ( DirectoryImageList.Count ) ;
		C = 0 ;
		foreach ( TDHelpImageMemory Item in DirectoryImageList ) {
			if ( !Item.Save ( TDHelpImageType.Directory , this , Writer ) ) { return SaveResult ( this.Writer.LastID ) ; }
			Item.SaveIndex = C++ ;
		}
		if ( Writer.HasError ) { return SaveResult ( Error_Main ) ; }
		Writer.SetInt32 ( DirectoryList.Count ) ;
		foreach ( TDHelpDirectoryItem Item in DirectoryList ) {
			if ( !Item.Save ( this , Writer ) ) { return SaveResult ( this.Writer.LastID ) ; }
		}
		return Error_Nothing ;
	}
	/// <summary>
	/// Reads version-1 reader files. Version 1 stores no DocumentFactor, so it is fixed at 1.0 and
	/// ZoomFactor equals DisplayFactor. The preview and icon blocks carry a size that is read and
	/// discarded. The pools come in the order page, field, player and directory images, with no
	/// download pool, followed by the directory tree.
	/// </summary>
	private TDHelpMain LoadReaderV1 ( IOBinaryReader Reader ) {
		DocumentFactor = 1.0D ;
		ZoomFactor = DisplayFactor / DocumentFactor ;
		Flags = Reader.GetUInt16 () ;
		// Any bit above the four known options makes the file unreadable and returns Error_Main.
		if ( Flags > Flags_Max ) { return LoadResult ( Error_Main ) ; }
		if ( UsePreview ) {
			PreviewMode = (TDDrawMode) Reader.GetUInt8 () ;
			Reader.GetSize () ;
			PreviewByteArray = Reader.GetByteArray () ;
			// A missing or empty preview counts as corrupt once the flag has announced one.
			if ( PreviewByteArray == null || PreviewByteArray.Length == 0 ) { return LoadResult ( Error_Main ) ; }
		}
		if ( UseIcon ) {
			IconMode = (TDDrawMode) Reader.GetUInt8 () ;
			Reader.GetSize () ;
			IconByteArray = Reader.GetByteArray () ;
			if ( IconByteArray == null || IconByteArray.Length == 0 ) { return LoadResult ( Error_Main ) ; }
			// The icon bytes are decoded right away into IconImage, and a decode that yields no
			// image memory fails the load.
			IconImage = TDDrawImage.FromByteArray ( IconByteArray ) ;
			if ( IconImage == null || !IconImage.HasMemory ) { return LoadResult ( Error_Main ) ; }
		}
		if ( UseInfo ) {
			InfoProducer = Reader.GetString () ;
			InfoInternet = Reader.GetString () ;
			InfoEMail = Reader.GetString () ;
		}
		BackColor = Reader.GetUInt32 () ;
		WindowColor = Reader.GetUInt32 () ;
		DirectoryPadding = Reader.GetPadding () ;
		PagePadding = Reader.GetPadding () ;
		if ( Reader.HasError ) { return LoadResult ( Error_Main ) ; }
		// Language count. A value of zero or less leaves the language fields untouched. The first
		// letter read becomes both the default and the current language, matching the save order.
		// A repeated letter overwrites its dictionary key but is still added to the list again.
		int LetterCount = Reader.GetInt32 () ;
		if ( LetterCount > 0 ) {
			LanguageLetterList = new List<string> () ;
			for ( int C = 0 ; C < LetterCount ; C++ ) {
				byte LetterLength = Reader.GetUInt8 () ;
				string Letter = Reader.GetStringChar ( LetterLength ) ;
				// A null letter string fails the load with Error_Main.
				if ( Letter == null ) { return LoadResult ( Error_Main ) ; }
				LanguageDictionary [Letter] = true ;
				LanguageLetterList.Add ( Letter ) ;
			}
			LanguageDefaultLetter = LanguageLetterList[0] ;
			LanguageLetter = LanguageLetterList[0] ;
		}
		if ( Reader.HasError ) { return LoadResult ( Error_Main ) ; }
		// The letter library follows the languages; a null result means it failed, and
		// Reader.LastID carries its code.
		Library = TDDrawLetterLibrary.Load ( this , Reader ) ;
		if ( Library == null ) { return LoadResult ( Reader.LastID ) ; }
		// LetterCount is reused as the entry count for each pool that follows.
		LetterCount = Reader.GetInt32 () ;
		if ( LetterCount > 0 ) {
			for ( int C = 0 ; C < LetterCount ; C++ ) {
				TDHelpImageMemory ImageMemory = TDHelpImageMemory.Load ( TDHelpImageType.Field , this , Reader ) ;
				if ( ImageMemory == null ) { return LoadResult ( Reader.LastID ) ; }
				PageImageList.Add ( ImageMemory ) ;
			}
		}
		if ( Reader.HasError ) { return LoadResult ( Error_Main ) ; }
		LetterCount = Reader.GetInt32 () ;
		if ( LetterCount > 0 ) {
			for ( int C = 0 ; C < LetterCount ; C++ ) {
				TDHelpImageMemory ImageMemory = TDHelpImageMemory.Load ( TDHelpImageType.FieldItem , this , Reader ) ;
				if ( ImageMemory == null ) { return LoadResult ( Reader.LastID ) ; }
				FieldImageList.Add ( ImageMemory ) ;
			}
		}
		if ( Reader.HasError ) { return LoadResult ( Error_Main ) ; }
		LetterCount = Reader.GetInt32 () ;
		if ( LetterCount > 0 ) {
			for ( int C = 0 ; C < LetterCount ; C++ ) {
				TDHelpPlayerMemory PlayerMemory = TDHelpPlayerMemory.Load ( this , Reader ) ;
				if ( PlayerMemory == null ) { return LoadResult ( Reader.LastID ) ; }
				PlayerMemoryList.Add ( PlayerMemory ) ;
			}
		}
		if ( Reader.HasError ) { return LoadResult ( Error_Main ) ; }
		LetterCount = Reader.GetInt32 () ;
		if ( LetterCount > 0 ) {
			for ( int C = 0 ; C < LetterCount ; C++ ) {
				TDHelpImageMemory ImageMemory = TDHelpImageMemory.Load ( TDHelpImageType.Directory , this , Reader ) ;
				if ( ImageMemory == null ) { return LoadResult ( Reader.LastID ) ; }
				DirectoryImageList.Add ( ImageMemory ) ;
			}
		}
		if ( Reader.HasError ) { return LoadResult ( Error_Main ) ; }
		LetterCount = Reader.GetInt32 () ;
		if ( LetterCount > 0 ) {
			for ( int C = 0 ; C < LetterCount ; C++ ) {
				// Top-level directories are loaded with a null third argument; Directory.Load
				// reads each directory's own nested items.
				TDHelpDirectoryItem DirectoryItem = TDHelpDirectoryItem.Load ( this , Reader , null ) ;
				if ( DirectoryItem == null ) { return LoadResult ( Reader.LastID ) ; }
				DirectoryList.Add ( DirectoryItem ) ;
			}
			// The first top-level directory becomes the current one; with zero directories
			// Directory stays null.
			Directory = DirectoryList[0] ;
		}
		// A reader error at the very end reports Reader.LastID rather than Error_Main.
		if ( Reader.HasError ) { return LoadResult ( Reader.LastID ) ; }
		return LoadResult ( Error_Nothing ) ;
	}
	/// <summary>
	/// Reads version-2 reader files. DocumentFactor is read after the paddings and must lie in 1.0
	/// to 4.0 before ZoomFactor is derived from it, and each pool count must be non-negative.
	/// Install is not called, so the templates and color sets stay unset on this path.
	/// </summary>
	private TDHelpMain LoadReaderV2 ( IOBinaryReader Reader ) {
		Flags = Reader.GetUInt16 () ;
		if ( Flags > Flags_Max ) { return LoadResult ( Error_Main ) ; }
		if ( UsePreview ) {
			PreviewMode = (TDDrawMode) Reader.GetUInt8 () ;
			Reader.GetSize () ;
			PreviewByteArray = Reader.GetByteArray () ;
			if ( PreviewByteArray == null || PreviewByteArray.Length == 0 ) { return LoadResult ( Error_Main ) ; }
		}
		if ( UseIcon ) {
			IconMode = (TDDrawMode) Reader.GetUInt8 () ;
			// Version 2 stores no icon size, so the icon mode is followed directly by its bytes.
			IconByteArray = Reader.GetByteArray () ;
			if ( IconByteArray == null || IconByteArray.Length == 0 ) { return LoadResult ( Error_Main ) ; }
			IconImage = TDDrawImage.FromByteArray ( IconByteArray ) ;
			if ( IconImage == null || !IconImage.HasMemory ) { return LoadResult ( Error_Main ) ; }
		}
		if ( UseInfo ) {
			InfoProducer = Reader.GetString () ;
			InfoInternet = Reader.GetString () ;
			InfoEMail = Reader.GetString () ;
		}
		BackColor = Reader.GetUInt32 () ;
		WindowColor = Reader.GetUInt32 () ;
		DirectoryPadding = Reader.GetPadding () ;
		PagePadding = Reader.GetPadding () ;
		DocumentFactor = Reader.GetDouble () ;
		// The range check and the reader error are tested together, so a short read also fails
		// here with Error_Main.
		if ( DocumentFactor < 1.0D || DocumentFactor > 4.0D || Reader.HasError ) { return LoadResult ( Error_Main ) ; }
		// Example: a stored 2.0 with DisplayFactor 1.5 gives ZoomFactor 0.75, while a stored 0.5
		// or 5.0 has already failed the load above.
		ZoomFactor = DisplayFactor / DocumentFactor ;
		int LetterCount = Reader.GetInt32 () ;
		if ( LetterCount > 0 ) {
			LanguageLetterList = new List<string> () ;
			for ( int C = 0 ; C < LetterCount ; C++ ) {
				byte LetterLength = Reader.GetUInt8 () ;
				string Letter = Reader.GetStringChar ( LetterLength ) ;
				if ( Letter == null ) { return LoadResult ( Error_Main ) ; }
				LanguageDictionary [Letter] = true ;
				LanguageLetterList.Add ( Letter ) ;
			}
			LanguageDefaultLetter = LanguageLetterList[0] ;
			LanguageLetter = LanguageLetterList[0] ;
		}
		if ( Reader.HasError ) { return LoadResult ( Error_Main ) ; }
		Library = TDDrawLetterLibrary.Load ( this , Reader ) ;
		if ( Library == null ) { return LoadResult ( Reader.LastID ) ; }
		LetterCount = Reader.GetInt32 () ;
		// Negative counts are rejected; a zero count simply skips the loop.
		if ( LetterCount < 0 ) { return LoadResult ( Error_Main ) ; }
		if ( LetterCount > 0 ) {
			for ( int C = 0 ; C < LetterCount ; C++ ) {
				TDHelpImageMemory ImageMemory = TDHelpImageMemory.Load ( TDHelpImageType.Field , this , Reader ) ;
				if ( ImageMemory == null ) { return LoadResult ( Reader.LastID ) ; }
				PageImageList.Add ( ImageMemory ) ;
			}
		}
		if ( Reader.HasError ) { return LoadResult ( Error_Main ) ; }
		LetterCount = Reader.GetInt32 () ;
		if ( LetterCount < 0 ) { return LoadResult ( Error_Main ) ; }
		if ( LetterCount > 0 ) {
			for ( int C = 0 ; C < LetterCount ; C++ ) {
				TDHelpImageMemory ImageMemory = TDHelpImageMemory.Load ( TDHelpImageType.FieldItem , this , Reader ) ;
				if ( ImageMemory == null ) { return LoadResult ( Reader.LastID ) ; }
				FieldImageList.Add ( ImageMemory ) ;
			}
		}
		// The download pool sits between the field images and the player memory in this layout.
		LetterCount = Reader.GetInt32 () ;
		if ( LetterCount < 0 ) { return LoadResult ( Error_Main ) ; }
		if ( LetterCount > 0 ) {
			for ( int C = 0 ; C < LetterCount ; C++ ) {
				TDHelpImageMemory ImageMemory = TDHelpImageMemory.Load ( TDHelpImageType.FieldDownload , this , Reader ) ;
				if ( ImageMemory == null ) { return LoadResult ( Reader.LastID ) ; }
				DownloadImageList.Add ( ImageMemory ) ;
			}
		}
		if ( Reader.HasError ) { return LoadResult ( Error_Main ) ; }
		LetterCount = Reader.GetInt32 () ;
		if ( LetterCount < 0 ) { return LoadResult ( Error_Main ) ; }
		if ( LetterCount > 0 ) {
			for ( int C = 0 ; C < LetterCount ; C++ ) {
				TDHelpPlayerMemory PlayerMemory = TDHelpPlayerMemory.Load ( this , Reader ) ;
				if ( PlayerMemory == null ) { return LoadResult ( Reader.LastID ) ; }
				PlayerMemoryList.Add ( PlayerMemory ) ;
			}
		}
		if ( Reader.HasError ) { return LoadResult ( Error_Main ) ; }
		LetterCount = Reader.GetInt32 () ;
		if ( LetterCount < 0 ) { return LoadResult ( Error_Main ) ; }
		if ( LetterCount > 0 ) {
			for ( int C = 0 ; C < LetterCount ; C++ ) {
				TDHelpImageMemory ImageMemory = TDHelpImageMemory.Load ( TDHelpImageType.Directory , this , Reader ) ;
				if ( ImageMemory == null ) { return LoadResult ( Reader.LastID ) ; }
				DirectoryImageList.Add ( ImageMemory ) ;
			}
		}
		if ( Reader.HasError ) { return LoadResult ( Error_Main ) ; }
		// The directory count is not range-checked; any value of zero or less yields an empty
		// tree.
		LetterCount = Reader.GetInt32 () ;
		if ( LetterCount > 0 ) {
			for ( int C = 0 ; C < LetterCount ; C++ ) {
				TDHelpDirectoryItem DirectoryItem = TDHelpDirectoryItem.Load ( this , Reader , null ) ;
				if ( DirectoryItem == null ) { return LoadResult ( Reader.LastID ) ; }
				DirectoryList.Add ( DirectoryItem ) ;
			}
			Directory = DirectoryList[0] ;
		}
		if ( Reader.HasError ) { return LoadResult ( Reader.LastID ) ; }
		return LoadResult ( Error_Nothing ) ;
	}
	/// <summary>
	/// Reads version-1 writer files. Install runs first with DocumentFactor 1.0 to build the
	/// templates, color sets and a fresh library. The Flags, paddings and JPEG quality read
	/// afterwards replace the values Install set, and the library read from the file replaces
	/// Install's library.
	/// </summary>
	private TDHelpMain LoadWriterV1 ( IOBinaryReader Reader ) {
		DocumentFactor = 1.0D ;
		Install ( DocumentFactor , DisplayFactor ) ;
		Flags = Reader.GetUInt16 () ;
		if ( Flags > Flags_Max ) { return LoadResult ( Error_Main ) ; }
		if ( UsePreview ) {
			PreviewMode = (TDDrawMode) Reader.GetUInt8 () ;
			Reader.GetSize () ;
			PreviewPng = Reader.GetBoolean () ;
			PreviewJpeg = Reader.GetBoolean () ;
			PreviewJpegQuality = Reader.GetUInt8 () ;
			PreviewLoadFormat = (TDDrawImageFormat) Reader.GetUInt8 () ;
			// JPEG quality must lie in 20 to 100 and the load format value in 0 to 11; anything
			// else counts as corrupt.
			if ( PreviewJpegQuality < 20 || PreviewJpegQuality > 100 ) { return LoadResult ( Error_Main ) ; }
			if ( (int) PreviewLoadFormat < 0 || (int) PreviewLoadFormat > 11 ) { return LoadResult ( Error_Main ) ; }
			PreviewLoadByteArray = Reader.GetByteArray () ;
			if ( PreviewLoadByteArray == null || PreviewLoadByteArray.Length == 0 ) { return LoadResult ( Error_Main ) ; }
			// The source preview is decoded and then re-encoded into PreviewByteArray. When both
			// flags are set, PNG wins because that branch clears PreviewJpeg. With neither flag
			// set, PreviewByteArray keeps its previous value.
			PreviewLoadImage = TDDrawImage.FromByteArray ( PreviewLoadByteArray ) ;
			if ( PreviewLoadImage == null || !PreviewLoadImage.HasMemory ) { return LoadResult ( Error_Main ) ; }
			if ( PreviewPng ) {
				PreviewJpeg = false ;
				PreviewByteArray = PreviewLoadImage.ToArrayImage ( System.Drawing.Imaging.ImageFormat.Png ) ;
			}
			if ( PreviewJpeg ) { PreviewByteArray = PreviewLoadImage.ToArrayJPGImage ( PreviewJpegQuality ) ; }
		}
		if ( UseIcon ) {
			IconMode = (TDDrawMode) Reader.GetUInt8 () ;
			// The icon size is read and discarded.
			Reader.GetSize () ;
			IconByteArray = Reader.GetByteArray () ;
			if ( IconByteArray == null || IconByteArray.Length == 0 ) { return LoadResult ( Error_Main ) ; }
			IconImage = TDDrawImage.FromByteArray ( IconByteArray ) ;
			if ( IconImage == null || !IconImage.HasMemory ) { return LoadResult ( Error_Main ) ; }
		}
		if ( UseInfo ) {
			InfoProducer = Reader.GetString () ;
			InfoInternet = Reader.GetString () ;
			InfoEMail = Reader.GetString () ;
		}
		BackColor = Reader.GetUInt32 () ;
		WindowColor = Reader.GetUInt32 () ;
		DirectoryPadding = Reader.GetPadding () ;
		PagePadding = Reader.GetPadding () ;
		if ( Reader.HasError ) { return LoadResult ( Error_Main ) ; }
		int LetterCount = Reader.GetInt32 () ;
		if ( LetterCount > 0 ) {
			LanguageLetterList = new List<string> () ;
			for ( int C = 0 ; C < LetterCount ; C++ ) {
				byte LetterLength = Reader.GetUInt8 () ;
				string Letter = Reader.GetStringChar ( LetterLength ) ;
				if ( Letter == null ) { return LoadResult ( Error_Main ) ; }
				LanguageDictionary [Letter] = true ;
				LanguageLetterList.Add ( Letter ) ;
			}
			LanguageDefaultLetter = LanguageLetterList[0] ;
			LanguageLetter = LanguageLetterList[0] ;
		}
		if ( Reader.HasError ) { return LoadResult ( Error_Main ) ; }
		Library = TDDrawLetterLibrary.Load ( this , Reader ) ;
		if ( Library == null ) { return LoadResult ( Reader.LastID ) ; }
		LetterCount = Reader.GetInt32 () ;
		if ( LetterCount > 0 ) {
			for ( int C = 0 ; C < LetterCount ; C++ ) {
				TDHelpImageMemory ImageMemory = TDHelpImageMemory.Load ( TDHelpImageType.Field , this , Reader ) ;
				if ( ImageMemory == null ) { return LoadResult ( Reader.LastID ) ; }
				PageImageList.Add ( ImageMemory ) ;
			}
		}
		if ( Reader.HasError ) { return LoadResult ( Error_Main ) ; }
		// Writer files carry the original field images before the edited ones, so the two
		// FieldItem pools are read in that order.
		LetterCount = Reader.GetInt32 () ;
		if ( LetterCount > 0 ) {
			for ( int C = 0 ; C < LetterCount ; C++ ) {
				TDHelpImageMemory ImageMemory = TDHelpImageMemory.Load ( TDHelpImageType.FieldItem , this , Reader ) ;
				if ( ImageMemory == null ) { return LoadResult ( Reader.LastID ) ; }
				FieldImageOriginalList.Add ( ImageMemory ) ;
			}
		}
		if ( Reader.HasError ) { return LoadResult ( Error_Main ) ; }
		LetterCount = Reader.GetInt32 () ;
		if ( LetterCount > 0 ) {
			for ( int C = 0 ; C < LetterCount ; C++ ) {
				TDHelpImageMemory ImageMemory = TDHelpImageMemory.Load ( TDHelpImageType.FieldItem , this , Reader ) ;
				if ( ImageMemory == null ) { return LoadResult ( Reader.LastID ) ; }
				FieldImageList.Add ( ImageMemory ) ;
			}
		}
		if ( Reader.HasError ) { return LoadResult ( Error_Main ) ; }
		LetterCount = Reader.GetInt32 () ;
		if ( LetterCount > 0 ) {
			for ( int C = 0 ; C < LetterCount ; C++ ) {
				TDHelpPlayerMemory PlayerMemory = TDHelpPlayerMemory.Load ( this , Reader ) ;
				if ( PlayerMemory == null ) { return LoadResult ( Reader.LastID ) ; }
				PlayerMemoryList.Add ( PlayerMemory ) ;
			}
		}
		if ( Reader.HasError ) { return LoadResult ( Error_Main ) ; }
		LetterCount = Reader.GetInt32 () ;
		if ( LetterCount > 0 ) {
			for ( int C = 0 ; C < LetterCount ; C++ ) {
				TDHelpImageMemory ImageMemory = TDHelpImageMemory.Load ( TDHelpImageType.Directory , this , Reader ) ;
				if ( ImageMemory == null ) { return LoadResult ( Reader.LastID ) ; }
				DirectoryImageList.Add ( ImageMemory ) ;
			}
		}
		if ( Reader.HasError ) { return LoadResult ( Error_Main ) ; }
		LetterCount = Reader.GetInt32 () ;
		if ( LetterCount > 0 ) {
			for ( int C = 0 ; C < LetterCount ; C++ ) {
				TDHelpDirectoryItem DirectoryItem = TDHelpDirectoryItem.Load ( this , Reader , null ) ;
				if ( DirectoryItem == null ) { return LoadResult ( Reader.LastID ) ; }
				DirectoryList.Add ( DirectoryItem ) ;
			}
			Directory = DirectoryList[0] ;
		}
		if ( Reader.HasError ) { return LoadResult ( Reader.LastID ) ; }
		return LoadResult ( Error_Nothing ) ;
	}
	/// <summary>
	/// Reads version-2 writer files. The preview is rebuilt from its source as in LoadWriterV1.
	/// DocumentFactor is read and range-checked before Install runs, so the defaults Install builds
	/// are scaled for this document.
	/// </summary>
	private TDHelpMain LoadWriterV2 ( IOBinaryReader Reader ) {
		Flags = Reader.GetUInt16 () ;
		if ( Flags > Flags_Max ) { return LoadResult ( Error_Main ) ; }
		if ( UsePreview ) {
			PreviewMode = (TDDrawMode) Reader.GetUInt8 () ;
			Reader.GetSize () ;
			PreviewPng = Reader.GetBoolean () ;
			PreviewJpeg = Reader.GetBoolean () ;
			PreviewJpegQuality = Reader.GetUInt8 () ;
			PreviewLoadFormat = (TDDrawImageFormat) Reader.GetUInt8 () ;
			if ( PreviewJpegQuality < 20 || PreviewJpegQuality > 100 ) { return LoadResult ( Error_Main ) ; }
			if ( (int) PreviewLoadFormat < 0 || (int) PreviewLoadFormat > 11 ) { return LoadResult ( Error_Main ) ; }
			PreviewLoadByteArray = Reader.GetByteArray () ;
			if ( PreviewLoadByteArray == null || PreviewLoadByteArray.Length == 0 ) { return LoadResult ( Error_Main ) ; }
			PreviewLoadImage = TDDrawImage.FromByteArray ( PreviewLoadByteArray ) ;
			if ( PreviewLoadImage == null || !PreviewLoadImage.HasMemory ) { return LoadResult ( Error_Main ) ; }
			if ( PreviewPng ) {
				PreviewJpeg = false ;
				PreviewByteArray = PreviewLoadImage.ToArrayImage ( System.Drawing.Imaging.ImageFormat.Png ) ;
			}
			if ( PreviewJpeg ) { PreviewByteArray = PreviewLoadImage.ToArrayJPGImage ( PreviewJpegQuality ) ; }
		}
		if ( UseIcon ) {
			IconMode = (TDDrawMode) Reader.GetUInt8 () ;
			IconByteArray = Reader.GetByteArray () ;
			if ( IconByteArray == null || IconByteArray.Length == 0 ) { return LoadResult ( Error_Main ) ; }
			IconImage = TDDrawImage.FromByteArray ( IconByteArray ) ;
			if ( IconImage == null || !IconImage.HasMemory ) { return LoadResult ( Error_Main ) ; }
		}
		if ( UseInfo ) {
			InfoProducer = Reader.GetString () ;
			InfoInternet = Reader.GetString () ;
			InfoEMail = Reader.GetString () ;
		}
		BackColor = Reader.GetUInt32 () ;
		WindowColor = Reader.GetUInt32 () ;
		DirectoryPadding = Reader.GetPadding () ;
		PagePadding = Reader.GetPadding () ;
		DocumentFactor = Reader.GetDouble () ;
		if ( DocumentFactor < 1.0D || DocumentFactor > 4.0D || Reader.HasError ) { return LoadResult ( Error_Main ) ; }
		// Install overwrites DirectoryPadding, PagePadding and PreviewJpegQuality with defaults,
		// so the values just read are saved here and restored after it. Install also sets the
		// UseTwoLetterLanguage bit in Flags, and that bit is not restored.
		Padding LoadDirectoryPadding = DirectoryPadding ;
		Padding LoadPagePadding = PagePadding ;
		int LoadJpegQuality = PreviewJpegQuality ;
		Install ( DocumentFactor , DisplayFactor ) ;
		DirectoryPadding = LoadDirectoryPadding ;
		PagePadding = LoadPagePadding ;
		// Quality is restored only when a preview was read; otherwise Install's default of 100
		// stays.
		if ( UsePreview ) { PreviewJpegQuality = LoadJpegQuality ; }
		int LetterCount = Reader.GetInt32 () ;
		if ( LetterCount > 0 ) {
			LanguageLetterList = new List<string> () ;
			for ( int C = 0 ; C < LetterCount ; C++ ) {
				byte LetterLength = Reader.GetUInt8 () ;
				string Letter = Reader.GetStringChar ( LetterLength ) ;
				if ( Letter == null ) { return LoadResult ( Error_Main ) ; }
				LanguageDictionary [Letter] = true ;
				LanguageLetterList.Add ( Letter ) ;
			}
			LanguageDefaultLetter = LanguageLetterList[0] ;
			LanguageLetter = LanguageLetterList[0] ;
		}
		if ( Reader.HasError ) { return LoadResult ( Error_Main ) ; }
		// This library replaces the empty one Install just created.
		Library = TDDrawLetterLibrary.Load ( this , Reader ) ;
		if ( Library == null ) { return LoadResult ( Reader.LastID ) ; }
		LetterCount = Reader.GetInt32 () ;
		if ( LetterCount < 0 ) { return LoadResult ( Error_Main ) ; }
		if ( LetterCount > 0 ) {
			for ( int C = 0 ; C < LetterCount ; C++ ) {
				TDHelpImageMemory ImageMemory = TDHelpImageMemory.Load ( TDHelpImageType.Field , this , Reader ) ;
				if ( ImageMemory == null ) { return LoadResult ( Reader.LastID ) ; }
				PageImageList.Add ( ImageMemory ) ;
			}
		}
		if ( Reader.HasError ) { return LoadResult ( Error_Main ) ; }
		LetterCount = Reader.GetInt32 () ;
		if ( LetterCount < 0 ) { return LoadResult ( Error_Main ) ; }
		if ( LetterCount > 0 ) {
			for ( int C = 0 ; C < LetterCount ; C++ ) {
				TDHelpImageMemory ImageMemory = TDHelpImageMemory.Load ( TDHelpImageType.FieldItem , this , Reader ) ;
				if ( ImageMemory == null ) { return LoadResult ( Reader.LastID ) ; }
				FieldImageOriginalList.Add ( ImageMemory ) ;
			}
		}
		if ( Reader.HasError ) { return LoadResult ( Error_Main ) ; }
		LetterCount = Reader.GetInt32 () ;
		if ( LetterCount < 0 ) { return LoadResult ( Error_Main ) ; }
		if ( LetterCount > 0 ) {
			for ( int C = 0 ; C < LetterCount ; C++ ) {
				TDHelpImageMemory ImageMemory = TDHelpImageMemory.Load ( TDHelpImageType.FieldItem , this , Reader ) ;
				if ( ImageMemory == null ) { return LoadResult ( Reader.LastID ) ; }
				FieldImageList.Add ( ImageMemory ) ;
			}
		}
		if ( Reader.HasError ) { return LoadResult ( Error_Main ) ; }
		LetterCount = Reader.GetInt32 () ;
		if ( LetterCount < 0 ) { return LoadResult ( Error_Main ) ; }
		if ( LetterCount > 0 ) {
			for ( int C = 0 ; C < LetterCount ; C++ ) {
				TDHelpImageMemory ImageMemory = TDHelpImageMemory.Load ( TDHelpImageType.FieldDownload , this , Reader ) ;
				if ( ImageMemory == null ) { return LoadResult ( Reader.LastID ) ; }
				DownloadImageList.Add ( ImageMemory ) ;
			}
		}
		if ( Reader.HasError ) { return LoadResult ( Error_Main ) ; }
		LetterCount = Reader.GetInt32 () ;
		if ( LetterCount < 0 ) { return LoadResult ( Error_Main ) ; }
		if ( LetterCount > 0 ) {
			for ( int C = 0 ; C < LetterCount ; C++ ) {
				TDHelpPlayerMemory PlayerMemory = TDHelpPlayerMemory.Load ( this , Reader ) ;
				if ( PlayerMemory == null ) { return LoadResult ( Reader.LastID ) ; }
				PlayerMemoryList.Add ( PlayerMemory ) ;
			}
		}
		if ( Reader.HasError ) { return LoadResult ( Error_Main ) ; }
		LetterCount = Reader.GetInt32 () ;
		if ( LetterCount < 0 ) { return LoadResult ( Error_Main ) ; }
		if ( LetterCount > 0 ) {
			for ( int C = 0 ; C < LetterCount ; C++ ) {
				TDHelpImageMemory ImageMemory = TDHelpImageMemory.Load ( TDHelpImageType.Directory , this , Reader ) ;
				if ( ImageMemory == null ) { return LoadResult ( Reader.LastID ) ; }
				DirectoryImageList.Add ( ImageMemory ) ;
			}
		}
		if ( Reader.HasError ) { return LoadResult ( Error_Main ) ; }
		LetterCount = Reader.GetInt32 () ;
		if ( LetterCount > 0 ) {
			for ( int C = 0 ; C < LetterCount ; C++ ) {
				TDHelpDirectoryItem DirectoryItem = TDHelpDirectoryItem.Load ( this , Reader , null ) ;
				if ( DirectoryItem == null ) { return LoadResult ( Reader.LastID ) ; }
				DirectoryList.Add ( DirectoryItem ) ;
			}
			Directory = DirectoryList[0] ;
		}
		if ( Reader.HasError ) { return LoadResult ( Reader.LastID ) ; }
		return LoadResult ( Error_Nothing ) ;
	}
	/// <summary>
	/// Sets the document and display scales and builds every default that depends on them: paddings
	/// of 10 scaled by DocumentFactor, JPEG quality 100, the color and font sets, a new empty
	/// letter library holding the three factors, and the template page and directory items. It
	/// replaces Library, so any library loaded before this call is discarded.
	/// </summary>
	public void Install ( double DocumentFactor , double DisplayFactor ) {
		// Sets the two-letter-language bit in Flags; callers that have already read Flags from a
		// file see this bit switched on.
		UseTwoLetterLanguage = true ;
		this.DocumentFactor = DocumentFactor ;
		this .DisplayFactor = DisplayFactor ;
		// Example: DocumentFactor 2.0 and DisplayFactor 1.0 give ZoomFactor 0.5.
		ZoomFactor = DisplayFactor / DocumentFactor ;
		DirectoryPadding = TDGlobalSetting.ZoomPadding ( DocumentFactor , 10 ) ;
		PagePadding = TDGlobalSetting.ZoomPadding ( DocumentFactor , 10 ) ;
		PreviewJpegQuality = 100 ;
		ColorArgsPageBackground = new TDColorArgs () ;
		ColorArgsPageBackground.Install ( false , 0xFF_F8_F8_F8 ) ;
		ColorArgsPageBackground.AddColor ( 0xFF_FF_FF_FF ) ;
		ColorArgsDirectoryBackground = new TDColorArgs () ;
		ColorArgsDirectoryBackground.Install ( false , 0xFF_F8_F8_F8 ) ;
		ColorArgsDirectoryBackground.AddColor ( 0xFF_F4_F4_F4 ) ;
		ColorArgsDirectoryBackground.AddColor ( 0xFF_FF_FF_FF ) ;
		ColorArgsDirectoryBackground.AddColor ( 0xFF_E8_E8_E8 ) ;
		ColorArgsBackground = new TDColorArgs () ;
		ColorArgsBackground.Install ( false , 0xFF_F8_F8_F8 ) ;
		ImageShadowColorArgs = new TDColorArgs () ;
		ImageShadowColorArgs.Install ( true , 0x40_00_00_00 ) ;
		BorderColorArgs = new TDColorArgs () ;
		BorderColorArgs.Install ( false , 0xFF_E0_E0_E0 ) ;
		ShadowColorArgs = new TDColorArgs () ;
		ShadowColorArgs.Install ( false , 0xFF_E8_E8_E8 ) ;
		PlayerColorArgs = new TDColorArgs () ;
		PlayerColorArgs.Install ( false , 0xFF_FF_FF_FF ) ;
		PlayerColorArgs.Install ( false , 0xFF_00_00_00 ) ;
		TextColorArgs = new TDColorArgs () ;
		TextColorArgs.Install ( false , 0xFF_00_00_00 ) ;
		TextFontArgs = new TDFontArgs () ;
		// The default font size passes through ZoomInt32Min with DocumentFactor, so it follows the
		// document scale like the paddings.
		TextFontArgs.InstallDefault ( "Microsoft Sans Serif" , TDGlobalSetting.ZoomInt32Min ( DocumentFactor , 16 ) ) ;
		TextFontArgs.AddFont () ;
		Library = new TDDrawLetterLibrary () ;
		Library.DocumentFactor = DocumentFactor ;
		Library.DisplayFactor = DisplayFactor ;
		Library.ZoomFactor = ZoomFactor ;
		// Templates are built last because their zoom helpers read this.DocumentFactor, which is
		// set at the top.
		InstallDefaultPageItem () ;
		InstallDefaultDirectory () ;
	}
	/// <summary>
	/// Builds a page of LineCount lines, each holding ItemCount copies of the template item at the
	/// given width and height. Each line's size is updated with the current ZoomFactor. Counts of
	/// zero or less give an empty page or empty lines.
	/// </summary>
	public TDHelpPage MakePage ( int LineCount , int ItemCount , int Width , int Height ) {
		TDHelpPage Page = new TDHelpPage () ;
		for ( int C0 = 0 ; C0 < LineCount ; C0++ ) {
			TDHelpPageLine Line = new TDHelpPageLine () ;
			Line.Height = Height ;
			for ( int C1 = 0 ; C1 < ItemCount ; C1++ ) { Line.ItemList.Add ( MakePageItem ( Width , Height ) ) ; }
			Line.UpdateSize ( ZoomFactor ) ;
			Page.ItemList.Add ( Line ) ;
		}
		return Page ;
	}
	/// <summary>
	/// Copies DefaultPageItem, so Install must have run first, and fills the copy with an empty
	/// item sized to the inner area: the outer size minus border padding and item padding. Example:
	/// Width 200 with a horizontal border padding of 20 and an ItemHorizontal of 20 leaves 160.
	/// </summary>
	public TDHelpPageItem MakePageItem ( int Width , int Height ) {
		TDHelpPageItem PageItem = DefaultPageItem.Duplicated () ;
		PageItem.Width = Width ;
		PageItem.Item = new TDHelpEmpty ( Width - PageItem.BorderPadding.Horizontal - PageItem.ItemHorizontal , Height - PageItem.BorderPadding.Vertical - PageItem.ItemVertical ) ;
		return PageItem ;
	}
	/// <summary>
	/// Builds a TDHelpMemory by letting each top-level directory add its own entries to it.
	/// </summary>
	public TDHelpMemory MakeMemoryItem () {
		TDHelpMemory Memory = new TDHelpMemory ( this ) ;
		foreach ( TDHelpDirectoryItem DirItem in DirectoryList ) { DirItem.MakeMemoryItem ( Memory ) ; }
		return Memory ;
	}
	/// <summary>
	/// Drops every pool entry whose Reference is zero or less. After RemoveAt, the index steps back
	/// so the element that moved into the slot is checked too. Example: with references 0, 0 and 3,
	/// index 0 is removed twice and the third entry is kept.
	/// </summary>
	public void RemoveMemory () {
		for ( int C = 0 ; C < DirectoryImageList.Count ; C++ ) { if ( DirectoryImageList[C].Reference <= 0 ) { DirectoryImageList.RemoveAt ( C ) ; C-- ; } }
		for ( int C = 0 ; C < PageImageList.Count ; C++ ) { if ( PageImageList[C].Reference <= 0 ) { PageImageList.RemoveAt ( C ) ; C-- ; } }
		for ( int C = 0 ; C < FieldImageList.Count ; C++ ) { if ( FieldImageList[C].Reference <= 0 ) { FieldImageList.RemoveAt ( C ) ; C-- ; } }
		for ( int C = 0 ; C < FieldImageOriginalList.Count ; C++ ) { if ( FieldImageOriginalList[C].Reference <= 0 ) { FieldImageOriginalList.RemoveAt ( C ) ; C-- ; } }
		for ( int C = 0 ; C < DownloadImageList.Count ; C++ ) { if ( DownloadImageList[C].Reference <= 0 ) { DownloadImageList.RemoveAt ( C ) ; C-- ; } }
		for ( int C = 0 ; C < PlayerMemoryList.Count ; C++ ) { if ( PlayerMemoryList[C].Reference <= 0 ) { PlayerMemoryList.RemoveAt ( C ) ; C-- ; } }
	}
	/// <summary>
	/// Hands the letter and the whole dictionary to every directory; does nothing when the document
	/// has no languages.
	/// </summary>
	public void MakeLanguage ( string Letter ) {
		if ( LanguageDictionary.Count == 0 ) { return ; }
		foreach ( TDHelpDirectoryItem DirectoryItem in DirectoryList ) { DirectoryItem.MakeLanguage ( Letter , LanguageDictionary ) ; }
	}
	/// <summary>
	/// A null Letter clears every language, otherwise only that one is removed; the directories are
	/// told in both cases and receive the null as given.
	/// </summary>
	public void RemoveLanguage ( string Letter ) {
		if ( LanguageDictionary.Count == 0 ) { return ; }
		if ( Letter == null ) { LanguageDictionary.Clear () ; } else { LanguageDictionary.Remove ( Letter ) ; }
		foreach ( TDHelpDirectoryItem DirectoryItem in DirectoryList ) { DirectoryItem.RemoveLanguage ( Letter ) ; }
	}
	/// <summary>
	/// Records the current language and has each directory switch to it; ignored when there are no
	/// languages.
	/// </summary>
	public void UpdateLanguage ( string Letter ) {
		if ( LanguageDictionary.Count == 0 ) { return ; }
		LanguageLetter = Letter ;
		foreach ( TDHelpDirectoryItem DirectoryItem in DirectoryList ) { DirectoryItem.UpdateLanguage ( Letter ) ; }
	}
	/// <summary>
	/// Returns at once when the scale is unchanged. Otherwise it recomputes ZoomFactor and drops
	/// the cached DisplayImage of directory and page images so they are rebuilt at the new scale,
	/// then updates the library and every directory. Field, original, download and player entries
	/// are not touched here.
	/// </summary>
	public void UpdateDisplay ( double DisplayFactor ) {
		if ( this.DisplayFactor == DisplayFactor ) { return ; }
		this .DisplayFactor = DisplayFactor ;
		ZoomFactor = DisplayFactor / DocumentFactor ;
		foreach ( TDHelpImageMemory ImageMemory in DirectoryImageList ) { ImageMemory.DisplayImage = null ; }
		foreach ( TDHelpImageMemory ImageMemory in PageImageList ) { ImageMemory.DisplayImage = null ; }
		Library.UpdateDisplay ( DisplayFactor ) ;
		foreach ( TDHelpDirectoryItem DirectoryItem in DirectoryList ) { DirectoryItem.UpdateDisplay () ; }
	}
	/// <summary>
	/// Rescales the document to a new DocumentFactor. Factor is the ratio of new to old, so going
	/// from 1.0 to 2.0 gives 2.0, and it is passed on to the library and every directory. Stored
	/// directory and page images are resampled only when the matching flag is set.
	/// </summary>
	public void UpdateDocument ( bool ChangedDirectoryImages , bool ChangedFieldImages , double DocumentFactor ) {
		double Factor = DocumentFactor / this .DocumentFactor ;
		this .DocumentFactor = DocumentFactor ;
		ZoomFactor = DisplayFactor / DocumentFactor ;
		foreach ( TDHelpImageMemory ImageMemory in DirectoryImageList ) {
			ImageMemory.DisplayImage = null ;
			if ( ChangedDirectoryImages ) {
				// Each resample advances the progress window and pumps pending window messages, so
				// the display keeps updating during a long rescale.
				TDProgressWindow.Position++ ;
				Application.DoEvents () ;
				TDDrawImage Image = TDDrawImage.FromByteArray ( ImageMemory.ImageByteArray ) ;
				if ( Image != null ) {
					Image = TDGlobalSetting.ZoomImage ( Factor , Image , ImageMemory.ItemWidth , ImageMemory.ImageSize.Height ) ;
					// The resized strip is re-split into ItemCount equal slots, so a
					// 300-pixel-wide result with 3 items gives 100. Integer division gives 0 for a
					// strip narrower than ItemCount, so the width is raised to 1.
					ImageMemory.ItemWidth = Image.Width / ImageMemory.ItemCount ;
					if ( ImageMemory.ItemWidth == 0 ) { ImageMemory.ItemWidth = 1 ; }
					// The rescaled bitmap is stored as PNG, and its mode and size are taken from
					// the new image so the entry matches its bytes.
					ImageMemory.ImageByteArray = Image.ToArrayImage ( System.Drawing.Imaging.ImageFormat.Png ) ;
					ImageMemory.ImageMode = Image.GetDrawMode () ;
					ImageMemory.ImageSize = Image.Size ;
				}
			}
		}
		// Page images use the field flag, and they get the same resample as the directory images
		// above.
		foreach ( TDHelpImageMemory ImageMemory in PageImageList ) {
			ImageMemory.DisplayImage = null ;
			if ( ChangedFieldImages ) {
				TDProgressWindow.Position++ ;
				Application.DoEvents () ;
				TDDrawImage Image = TDDrawImage.FromByteArray ( ImageMemory.ImageByteArray ) ;
				if ( Image != null ) {
					Image = TDGlobalSetting.ZoomImage ( Factor , Image , ImageMemory.ItemWidth , ImageMemory.ImageSize.Height ) ;
					ImageMemory.ItemWidth = Image.Width / ImageMemory.ItemCount ;
					if ( ImageMemory.ItemWidth == 0 ) { ImageMemory.ItemWidth = 1 ; }
					ImageMemory.ImageByteArray = Image.ToArrayImage ( System.Drawing.Imaging.ImageFormat.Png ) ;
					ImageMemory.ImageMode = Image.GetDrawMode () ;
					ImageMemory.ImageSize = Image.Size ;
				}
			}
		}
		// The progress window is closed whether or not any image was resampled.
		TDProgressWindow.Close () ;
		Library.UpdateDocument ( Factor , DocumentFactor ) ;
		foreach ( TDHelpDirectoryItem DirectoryItem in DirectoryList ) { DirectoryItem.UpdateDocument ( Factor ) ; }
	}
	/// <summary>
	/// Keys are gathered first because removing entries from a Dictionary while enumerating it
	/// throws.
	/// </summary>
	public void RemovePageItem () {
		List<string> Remove = new List<string> () ;
		foreach ( KeyValuePair<string,TDHelpPageItem> Item in PageItemDictionary ) { if ( Item.Value.ItemRemove ) { Remove.Add ( Item.Key ) ; } }
		if ( Remove.Count == 0 ) { return ; }
		foreach ( string Key in Remove ) { PageItemDictionary.Remove ( Key ) ; }
	}
	/// <summary>
	/// Attaches a page image to PageItem, reusing a pool entry that has the same item count and
	/// identical bytes. Otherwise it creates a new entry split into Count slots of ImageSize.Width
	/// / Count pixels and adds it to PageImageList. The zero-Count check also prevents dividing by
	/// zero.
	/// </summary>
	public void MakePageImage ( TDHelpPageItem PageItem , TDDrawMode ImageMode , Size ImageSize , byte[] ByteArray , int Count ) {
		if ( PageItem == null || ByteArray == null || ByteArray.Length == 0 || Count == 0 ) { return ; }
		TDHelpImageMemory ImageMemory = GetPageImage ( ByteArray , Count ) ;
		if ( ImageMemory != null ) {
			PageItem.UpdateImage ( ImageMemory ) ;
			return ;
		}
		ImageMemory = new TDHelpImageMemory () ;
		ImageMemory.ImageMode = ImageMode ;
		ImageMemory.ImageSize = ImageSize ;
		ImageMemory.ImageByteArray = ByteArray ;
		ImageMemory.ItemCount = Count ;
		// Example: a 240-pixel strip with Count 4 gives slots 60 pixels wide.
		ImageMemory.ItemWidth = ImageSize.Width / Count ;
		PageItem.UpdateImage ( ImageMemory ) ;
		PageImageList.Add ( ImageMemory ) ;
	}
	public void RemovePageImage () {
		if ( PageImageList.Count == 0 ) { return ; }
		for ( int C = 0 ; C < PageImageList.Count ; C++ ) { if ( PageImageList[C].Reference <= 0 ) { PageImageList.RemoveAt ( C ) ; C-- ; } }
	}
	/// <summary>
	/// Attaches a field image, reusing an entry when FieldImageList already holds identical bytes.
	/// In both cases the item's original image is cleared with UpdateImageOriginal(null).
	/// </summary>
	public void MakeFieldImage ( TDHelpImage ImageItem , TDDrawMode ImageMode , Size ImageSize , byte[] ByteArray ) {
		if ( ImageItem == null || ByteArray == null || ByteArray.Length == 0 ) { return ; }
		TDHelpImageMemory ImageMemory = GetFieldImage ( ByteArray ) ;
		if ( ImageMemory != null ) {
			ImageItem.UpdateImage ( ImageMemory ) ;
			ImageItem.UpdateImageOriginal ( null ) ;
			return ;
		}
		ImageMemory = new TDHelpImageMemory () ;
		ImageMemory.ImageMode = ImageMode ;
		ImageMemory.ImageSize = ImageSize ;
		ImageMemory.ImageByteArray = ByteArray ;
		ImageItem.UpdateImage ( ImageMemory ) ;
		ImageItem.UpdateImageOriginal ( null ) ;
		FieldImageList.Add ( ImageMemory ) ;
	}
	public void RemoveFieldImage () {
		if ( FieldImageList.Count == 0 ) { return ; }
		for ( int C = 0 ; C < FieldImageList.Count ; C++ ) { if ( FieldImageList[C].Reference <= 0 ) { FieldImageList.RemoveAt ( C ) ; C-- ; } }
	}
	/// <summary>
	/// Sets only the item's original-image reference, matched against FieldImageOriginalList; the
	/// item's current image is left as it is.
	/// </summary>
	public void MakeFieldImageOriginal ( TDHelpImage ImageItem , TDDrawMode ImageMode , Size ImageSize , byte[] ByteArray ) {
		if ( ImageItem == null || ByteArray == null || ByteArray.Length == 0 ) { return ; }
		TDHelpImageMemory ImageMemory = GetFieldImageOriginal ( ByteArray ) ;
		if ( ImageMemory != null ) {
			ImageItem.UpdateImageOriginal ( ImageMemory ) ;
			return ;
		}
		ImageMemory = new TDHelpImageMemory () ;
		ImageMemory.ImageMode = ImageMode ;
		ImageMemory.ImageSize = ImageSize ;
		ImageMemory.ImageByteArray = ByteArray ;
		ImageItem.UpdateImageOriginal ( ImageMemory ) ;
		FieldImageOriginalList.Add ( ImageMemory ) ;
	}
	public void RemoveFieldImageOriginal () {
		if ( FieldImageOriginalList.Count == 0 ) { return ; }
		for ( int C = 0 ; C < FieldImageOriginalList.Count ; C++ ) { if ( FieldImageOriginalList[C].Reference <= 0 ) { FieldImageOriginalList.RemoveAt ( C ) ; C-- ; } }
	}
	/// <summary>
	/// Downloads match on both URL and bytes, so the same bytes from two URLs become two entries; a
	/// null or empty URL is ignored.
	/// </summary>
	public void MakeDownloadImage ( TDHelpImage ImageItem , string Url , TDDrawMode ImageMode , Size ImageSize , byte[] ByteArray ) {
		if ( ImageItem == null || Url == null || Url == string.Empty || ByteArray == null || ByteArray.Length == 0 ) { return ; }
		TDHelpImageMemory ImageMemory = GetDownloadImage ( ByteArray , Url ) ;
		if ( ImageMemory != null ) {
			ImageItem.UpdateImage ( ImageMemory ) ;
			ImageItem.UpdateImageOriginal ( null ) ;
			return ;
		}
		ImageMemory = new TDHelpImageMemory () ;
		ImageMemory.Url = Url ;
		ImageMemory.ImageMode = ImageMode ;
		ImageMemory.ImageSize = ImageSize ;
		ImageMemory.ImageByteArray = ByteArray ;
		ImageItem.UpdateImage ( ImageMemory ) ;
		ImageItem.UpdateImageOriginal ( null ) ;
		DownloadImageList.Add ( ImageMemory ) ;
	}
	public void RemoveDownloadImage () {
		if ( DownloadImageList.Count == 0 ) { return ; }
		for ( int C = 0 ; C < DownloadImageList.Count ; C++ ) { if ( DownloadImageList[C].Reference <= 0 ) { DownloadImageList.RemoveAt ( C ) ; C-- ; } }
	}
	/// <summary>
	/// Attaches player media. With a null ByteArray, a fresh entry holding only the type, size and
	/// duration goes to the item and is not added to PlayerMemoryList, so it is neither shared nor
	/// written with the pool. With bytes, an entry with identical bytes is reused, or else a new
	/// one is pooled.
	/// </summary>
	public void MakePlayerMemory ( TDHelpPlayerItem PlayerItem , TDHelpPlayerType Type , Size Size , byte[] ByteArray , long Duration ) {
		if ( PlayerItem == null ) { return ; }
		TDHelpPlayerMemory PlayerMemory ;
		if ( ByteArray == null ) {
			PlayerMemory = new TDHelpPlayerMemory () ;
			PlayerMemory.Type = Type ;
			PlayerMemory.Size = Size ;
			PlayerMemory.Duration = Duration ;
			PlayerItem.UpdateMemory ( PlayerMemory ) ;
			return ;
		}
		PlayerMemory = GetPlayerMemory ( ByteArray ) ;
		if ( PlayerMemory != null ) {
			PlayerItem.UpdateMemory ( PlayerMemory ) ;
			return ;
		}
		PlayerMemory = new TDHelpPlayerMemory () ;
		PlayerMemory.Type = Type ;
		PlayerMemory.Size = Size ;
		PlayerMemory.ByteArray = ByteArray ;
		PlayerMemory.Duration = Duration ;
		PlayerItem.UpdateMemory ( PlayerMemory ) ;
		PlayerMemoryList.Add ( PlayerMemory ) ;
	}
	public void RemovePlayerMemory () {
		if ( PlayerMemoryList.Count == 0 ) { return ; }
		for ( int C = 0 ; C < PlayerMemoryList.Count ; C++ ) { if ( PlayerMemoryList[C].Reference <= 0 ) { PlayerMemoryList.RemoveAt ( C ) ; C-- ; } }
	}
	/// <summary>
	/// Replaces DirectoryImageList with a new list holding only this image, encoded as PNG and
	/// split into Count slots, and makes it the template directory's expanded image. Earlier pool
	/// entries are dropped, and a Count of zero throws DivideByZeroException on the width division.
	/// </summary>
	public void InstallDefaultDirectoryExpanded ( TDDrawImage Image , int Count ) {
		TDHelpImageMemory ImageMemory = new TDHelpImageMemory () ;
		ImageMemory.ImageMode = Image.GetDrawMode () ;
		ImageMemory.ImageSize = Image.Size ;
		ImageMemory.ImageByteArray = Image.ToArrayImage ( System.Drawing.Imaging.ImageFormat.Png ) ;
		ImageMemory.ItemCount = Count ;
		ImageMemory.ItemWidth = Image.Width / Count ;
		DirectoryImageList = new List<TDHelpImageMemory> () ;
		DirectoryImageList.Add ( ImageMemory ) ;
		DefaultDirectory.ExpandedItem = ImageMemory ;
	}
	/// <summary>
	/// Same reuse-or-create scheme as MakePageImage, matched against DirectoryImageList.
	/// </summary>
	public void MakeDirectoryImage ( TDHelpDirectoryItem DirectoryItem , TDDrawMode ImageMode , Size ImageSize , byte[] ByteArray , int Count ) {
		if ( DirectoryItem == null || ByteArray == null || ByteArray.Length == 0 || Count == 0 ) { return ; }
		TDHelpImageMemory ImageMemory = GetDirectoryImage ( ByteArray , Count ) ;
		if ( ImageMemory != null ) {
			DirectoryItem.UpdateImage ( ImageMemory ) ;
			return ;
		}
		ImageMemory = new TDHelpImageMemory () ;
		ImageMemory.ImageMode = ImageMode ;
		ImageMemory.ImageSize = ImageSize ;
		ImageMemory.ImageByteArray = ByteArray ;
		ImageMemory.ItemCount = Count ;
		ImageMemory.ItemWidth = ImageSize.Width / Count ;
		DirectoryItem.UpdateImage ( ImageMemory ) ;
		DirectoryImageList.Add ( ImageMemory ) ;
	}
	public void RemoveDirectoryImage () {
		if ( DirectoryImageList.Count == 0 ) { return ; }
		for ( int C = 0 ; C < DirectoryImageList.Count ; C++ ) { if ( DirectoryImageList[C].Reference <= 0 ) { DirectoryImageList.RemoveAt ( C ) ; C-- ; } }
	}
	/// <summary>
	/// Counts the top-level directories plus whatever each one reports through GetItemCount.
	/// </summary>
	public int GetDirectoryCount () {
		int Count = DirectoryList.Count ;
		foreach ( TDHelpDirectoryItem DirItem in DirectoryList ) { Count += DirItem.GetItemCount () ; }
		return Count ;
	}
	/// <summary>
	/// Stacks the top-level directories: heights are summed, while the width is threaded through,
	/// with each item getting the width so far and returning the new one. UseReadOnly is passed on
	/// inverted.
	/// </summary>
	public Size GetDirectorySize ( bool UseReadOnly ) {
		int W = 0 ;
		int H = 0 ;
		Size Size ;
		foreach ( TDHelpDirectoryItem DirItem in DirectoryList ) {
			Size = DirItem.GetSize ( !UseReadOnly , W ) ;
			W = Size.Width ;
			H += Size.Height ;
		}
		return new Size ( W , H ) ;
	}
	/// <summary>
	/// These public overloads return null for a null item or an empty ID and otherwise search the
	/// whole tree from DirectoryList.
	/// </summary>
	public TDHelpDirectoryItem GetDirectory ( ITDHelpPageItem Item ) {
		if ( Item == null ) { return null ; }
		return GetDirectory ( Item , DirectoryList ) ;
	}
	public TDHelpDirectoryItem GetDirectory ( TDHelpPageItem Item ) {
		if ( Item == null ) { return null ; }
		return GetDirectory ( Item , DirectoryList ) ;
	}
	public TDHelpDirectoryItem GetDirectory ( string ID ) {
		if ( ID == null || ID == string.Empty ) { return null ; }
		return GetDirectory ( ID , DirectoryList ) ;
	}
	private TDHelpImageMemory GetPageImage ( byte[] ByteArray , int Count ) {
		foreach ( TDHelpImageMemory ImageMemory in PageImageList ) { if ( ImageMemory.ItemCount == Count && ByteArrayEqual ( ImageMemory.ImageByteArray , ByteArray ) ) { return ImageMemory ; } }
		return null ;
	}
	private TDHelpImageMemory GetFieldImage ( byte[] ByteArray ) {
		foreach ( TDHelpImageMemory ImageMemory in FieldImageList ) { if ( ByteArrayEqual ( ImageMemory.ImageByteArray , ByteArray ) ) { return ImageMemory ; } }
		return null ;
	}
	private TDHelpImageMemory GetFieldImageOriginal ( byte[] ByteArray ) {
		foreach ( TDHelpImageMemory ImageMemory in FieldImageOriginalList ) { if ( ByteArrayEqual ( ImageMemory.ImageByteArray , ByteArray ) ) { return ImageMemory ; } }
		return null ;
	}
	private TDHelpImageMemory GetDownloadImage ( byte[] ByteArray , string Url ) {
		foreach ( TDHelpImageMemory ImageMemory in DownloadImageList ) { if ( ImageMemory.Url == Url && ByteArrayEqual ( ImageMemory.ImageByteArray , ByteArray ) ) { return ImageMemory ; } }
		return null ;
	}
	private TDHelpPlayerMemory GetPlayerMemory ( byte[] ByteArray ) {
		foreach ( TDHelpPlayerMemory PlayerMemory in PlayerMemoryList ) { if ( ByteArrayEqual ( PlayerMemory.ByteArray , ByteArray ) ) { return PlayerMemory ; } }
		return null ;
	}
	private TDHelpImageMemory GetDirectoryImage ( byte[] ByteArray , int Count ) {
		if ( ByteArray == null || ByteArray.Length == 0 ) { return null ; }
		foreach ( TDHelpImageMemory ImageMemory in DirectoryImageList ) {
			if ( ImageMemory.ItemCount == Count && ByteArrayEqual ( ImageMemory.ImageByteArray , ByteArray ) ) { return ImageMemory ; }
		}
		return null ;
	}
	/// <summary>
	/// Depth-first search. A directory's own page is checked before its children, and the first
	/// match in list order wins; a directory without a page is searched only through its children.
	/// </summary>
	private TDHelpDirectoryItem GetDirectory ( ITDHelpPageItem Item , List<TDHelpDirectoryItem> ItemList ) {
		foreach ( TDHelpDirectoryItem Directory in ItemList ) {
			if ( Directory.Page != null && Directory.Page.FindItem ( Item ) ) { return Directory ; }
			TDHelpDirectoryItem Directory2 = GetDirectory ( Item , Directory.ItemList ) ;
			if ( Directory2 != null ) { return Directory2 ; }
		}
		return null ;
	}
	private TDHelpDirectoryItem GetDirectory ( TDHelpPageItem Item , List<TDHelpDirectoryItem> ItemList ) {
		foreach ( TDHelpDirectoryItem Directory in ItemList ) {
			if ( Directory.Page != null && Directory.Page.FindItem ( Item ) ) { return Directory ; }
			TDHelpDirectoryItem Directory2 = GetDirectory ( Item , Directory.ItemList ) ;
			if ( Directory2 != null ) { return Directory2 ; }
		}
		return null ;
	}
	private TDHelpDirectoryItem GetDirectory ( string ID , List<TDHelpDirectoryItem> ItemList ) {
		foreach ( TDHelpDirectoryItem Directory in ItemList ) {
			if ( Directory.Page != null && Directory.Page.FindItem ( ID ) ) { return Directory ; }
			TDHelpDirectoryItem Directory2 = GetDirectory ( ID , Directory.ItemList ) ;
			if ( Directory2 != null ) { return Directory2 ; }
		}
		return null ;
	}
	/// <summary>
	/// Saves the document. It first drops removed page items and unreferenced pool entries and
	/// pushes the current language through the directories. It then creates the file unless only
	/// measuring, writes the key and header, writes the body in the chosen layout, and finally goes
	/// back to the header to fill in the real file count and sizes. With UseSize true, no file is
	/// created and the body is written only so FileSize reports its size.
	/// </summary>
	public int Save ( bool UseWriter , bool UseSize , string FilePath , long FileSize ) {
		this .UseWriter = UseWriter ;
		RemovePageItem () ;
		RemoveMemory () ;
		// Applies the current language to every directory before writing, so the saved text
		// reflects LanguageLetter.
		if ( LanguageDictionary.Count > 0 ) { MakeLanguage ( LanguageLetter ) ; }
		if ( !UseSize && !Writer.Create ( FilePath , FileSize ) ) { return SaveResult ( Error_MainCreate ) ; }
		// The key written here is what Load uses to choose between the writer and reader loaders.
		if ( UseWriter ) { Writer.SetStringFourChar ( "TDHW" ) ; } else { Writer.SetStringFourChar ( "TDHR" ) ; }
		// The file count and the two sizes are written now and overwritten once the body is
		// complete; Load reads them back in the same order.
		Writer.SetInt32 ( 1 ) ;
		Writer.SetInt64 ( 5 ) ;
		Writer.SetInt64 ( 9 ) ;
		int Result ;
		if ( UseWriter ) {
			if ( ( Result = SaveWriterV2 ( Writer ) ) != Error_Nothing ) { return Result ; }
		} else {
			if ( ( Result = SaveReaderV2 ( Writer ) ) != Error_Nothing ) { return Result ; }
		}
		this .FileSize = Writer.Size ;
		// In a measuring run the save stops after recording the size, and SaveResult closes the
		// writer.
		if ( UseSize ) { return SaveResult ( Error_Nothing ) ; }
		// Without at least one output file there is no first-file size to record, so the save
		// fails with Error_Main.
		if ( Writer.FileList.Count == 0 ) { return SaveResult ( Error_Main ) ; }
		// Jumps back to the header fields after the key and rewrites them with the number of
		// files, the first file's size and the total size, which Load compares against the files
		// it opens.
		Writer.SetPosition ( 4 ) ;
		Writer.FileList[0].UpdateSize () ;
		Writer.SetInt32 ( Writer.FileList.Count ) ;
		Writer.SetInt64 ( Writer.FileList[0].Size ) ;
		Writer.SetInt64 ( Writer.Size ) ;
		if ( Writer.HasError ) { return SaveResult ( Error_Main ) ; }
		return SaveResult ( Error_Nothing ) ;
	}
	/// <summary>
	/// Creates a new document object, fills it from FilePath, and always returns that object with
	/// the outcome in Error. The key selects the layout, and writer files are refused with
	/// Error_ReadOnly when ReadOnly is true. After the header, the stored sizes are checked against
	/// the opened files, available memory is checked against the first size, and the version byte,
	/// 1 or 2, selects the loader.
	/// </summary>
	public static TDHelpMain Load ( bool ReadOnly , bool FontChanged , string FilePath ) {
		TDHelpMain HelpMain = new TDHelpMain () ;
		HelpMain.UseFontChanged = FontChanged ;
		IOBinaryReader Reader = HelpMain.Reader ;
		if ( !Reader.Open ( FilePath , 3 ) ) { return HelpMain.LoadResult ( Error_MainOpen ) ; }
		string Key = Reader.GetStringFourChar () ;
		if ( Key == "TDHW" ) {
			HelpMain.UseWriter = true ;
			if ( ReadOnly ) { return HelpMain.LoadResult ( Error_ReadOnly ) ; }
		} else if ( Key == "TDHR" ) {
			HelpMain.UseWriter = false ;
		} else {
			return HelpMain.LoadResult ( Error_MainKey ) ;
		}
		// The stored file count is read and not used.
		Reader.GetInt32 () ;
		long Size1 = Reader.GetInt64 () ;
		long Size2 = Reader.GetInt64 () ;
		if ( Reader.HasError ) { return HelpMain.LoadResult ( Error_Main ) ; }
		// Error_MainSize is returned only when both the first file's size and the total size
		// differ from the stored values, so one matching size is enough to continue.
		if ( Reader.FileList[0].Size != Size1 && Reader.Size != Size2 ) { return HelpMain.LoadResult ( Error_MainSize ) ; }
		// Memory is checked against the stored first-file size before any content is read.
		if ( !IOMemory.IsMemoryAvailable ( (UInt64) Size1 ) ) { return HelpMain.LoadResult ( Error_MainMemory ) ; }
		HelpMain.Version = Reader.GetUInt8 () ;
		if ( HelpMain.Version == 0 || HelpMain.Version > VersionNumber ) { return HelpMain.LoadResult ( Error_MainVersion ) ; }
		// The layout chosen by the key and the version byte together pick one of the four loaders.
		if ( HelpMain.UseWriter ) {
			switch ( HelpMain.Version ) {
			case 1 : return HelpMain.LoadWriterV1 ( Reader ) ;
			case 2 : return HelpMain.LoadWriterV2 ( Reader ) ;
			}
		} else {
			switch ( HelpMain.Version ) {
			case 1 : return HelpMain.LoadReaderV1 ( Reader ) ;
			case 2 : return HelpMain.LoadReaderV2 ( Reader ) ;
			}
		}
		return HelpMain.LoadResult ( Error_MainVersion ) ;
	}
}} // TDDrawUser
