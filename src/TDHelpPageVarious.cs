/*
 * Holds one help page's optional settings: a hover offset, a field identifier, a tip text and a
 * link path. It reads and writes them as a binary record. The 16-bit Flags word says which values
 * are present, and it is written first, so save and load must test the flags in the same order:
 * hover, field, tip, link. Per-language tip and link strings live in dictionaries keyed by
 * language letter. MakeLanguage fills them, RemoveLanguage prunes them, and UpdateLanguage copies
 * one language's entries back into TipText and LinkPath.
 */
using System;
using System.Collections.Generic;
using TDDraw;

namespace TDDrawUser {
	[Serializable] public class TDHelpPageVarious {
		/// <summary>
		/// Bit values inside Flags, one per property below. For example, Flags = 129 (128 + 1)
		/// means UseHover and UseTipText are on and every other option is off.
		/// </summary>
		private const int Flag_UseTipText = 1;
		private const int Flag_UseTipTextLanguage = 2;
		private const int Flag_UseLinkPath = 4;
		private const int Flag_UseLinkPathLanguage = 8;
		private const int Flag_ShowField = 16;
		private const int Flag_ShowFieldHorizontal = 32;
		private const int Flag_ShowFieldVertical = 64;
		private const int Flag_UseHover = 128;

		/// <summary>
		/// Read and written before any other value, because its bits decide which of the fields
		/// below follow it in the stream.
		/// </summary>
		public ushort Flags;
		/// <summary>
		/// HoverX and HoverY are signed bytes (-128..127) and are stored only while UseHover is
		/// set.
		/// </summary>
		public sbyte HoverX;
		public sbyte HoverY;
		public string FieldID;
		public string LinkPath;
		public string TipText;
		/// <summary>
		/// Both dictionaries are keyed by language letter and are set to null whenever their
		/// language mode is switched off.
		/// </summary>
		public Dictionary<string, string> LinkPathDictionary;
		public Dictionary<string, string> TipTextDictionary;

		/// <summary>
		/// Each flag property reads one bit of Flags. Clearing is done by OR followed by XOR: the
		/// OR forces the bit to 1 and the XOR then turns it off, leaving the other bits alone. For
		/// example, with Flags = 48, clearing 16 gives 48 | 16 = 48, then 48 ^ 16 = 32.
		/// </summary>
		public bool ShowField {
			get {
				return ((this.Flags & Flag_ShowField) != 0);
			}
			set {
				if(value) {
					this.Flags|=Flag_ShowField;
				}
				else {
					this.Flags|=Flag_ShowField;
					this.Flags^=Flag_ShowField;
				}
			}
		}

		public bool ShowFieldHorizontal {
			get {
				return ((this.Flags & Flag_ShowFieldHorizontal) != 0);
			}
			set {
				if(value) {
					this.Flags|=Flag_ShowFieldHorizontal;
				}
				else {
					this.Flags|=Flag_ShowFieldHorizontal;
					this.Flags^=Flag_ShowFieldHorizontal;
				}
			}
		}

		public bool ShowFieldVertical {
			get {
				return ((this.Flags & Flag_ShowFieldVertical) != 0);
			}
			set {
				if(value) {
					this.Flags|=Flag_ShowFieldVertical;
				}
				else {
					this.Flags|=Flag_ShowFieldVertical;
					this.Flags^=Flag_ShowFieldVertical;
				}
			}
		}

		public bool UseTipText {
			get {
				return ((this.Flags & Flag_UseTipText) != 0);
			}
			set {
				if(value) {
					this.Flags|=Flag_UseTipText;
				}
				else {
					this.Flags|=Flag_UseTipText;
					this.Flags^=Flag_UseTipText;
				}
			}
		}

		public bool UseTipTextLanguage {
			get {
				return ((this.Flags & Flag_UseTipTextLanguage) != 0);
			}
			set {
				if(value) {
					this.Flags|=Flag_UseTipTextLanguage;
				}
				else {
					this.Flags|=Flag_UseTipTextLanguage;
					this.Flags^=Flag_UseTipTextLanguage;
				}
			}
		}

		public bool UseLinkPath {
			get {
				return ((this.Flags & Flag_UseLinkPath) != 0);
			}
			set {
				if(value) {
					this.Flags|=Flag_UseLinkPath;
				}
				else {
					this.Flags|=Flag_UseLinkPath;
					this.Flags^=Flag_UseLinkPath;
				}
			}
		}

		public bool UseLinkPathLanguage {
			get {
				return ((this.Flags & Flag_UseLinkPathLanguage) != 0);
			}
			set {
				if(value) {
					this.Flags|=Flag_UseLinkPathLanguage;
				}
				else {
					this.Flags|=Flag_UseLinkPathLanguage;
					this.Flags^=Flag_UseLinkPathLanguage;
				}
			}
		}

		public bool UseHover {
			get {
				return ((this.Flags & Flag_UseHover) != 0);
			}
			set {
				if(value) {
					this.Flags|=Flag_UseHover;
				}
				else {
					this.Flags|=Flag_UseHover;
					this.Flags^=Flag_UseHover;
				}
			}
		}

		public TDHelpPageVarious() {
		}

		/// <summary>
		/// Writes Flags, then the hover pair, FieldID, tip text(s) and link path(s), each only when
		/// its flag is set, in the order the loaders expect.
		/// </summary>
		private Boolean SaveV1(TDHelpMain Main,IOSystem.IOBinaryWriter Writer) {
			Writer.LastID = TDHelpMain.Error_PageVarious;
			Writer.SetUInt16(this.Flags);
			if(this.UseHover) {
				Writer.SetPointToSByte(this.HoverX,this.HoverY);
			}
			if(this.ShowField) {
				Writer.SetString(this.FieldID);
			}
			if(this.UseTipText) {
				// In language mode, writes one string per entry of Main.LanguageLetterList, in
				// list order. The dictionary must then hold every letter of that list, since the
				// Dictionary indexer throws KeyNotFoundException for a missing key. If the list is
				// null, the single TipText is written instead.
				if(this.UseTipTextLanguage && Main.LanguageLetterList != null) {
					foreach(var Letter in Main.LanguageLetterList) {
						Writer.SetString(this.TipTextDictionary[Letter]);
					}
				}
				else {
					Writer.SetString(this.TipText);
				}
			}
			if(this.UseLinkPath) {
				if(this.UseLinkPathLanguage && Main.LanguageLetterList != null) {
					foreach(var Letter in Main.LanguageLetterList) {
						Writer.SetString(this.LinkPathDictionary[Letter]);
					}
				}
				else {
					Writer.SetString(this.LinkPath);
				}
			}
			// Success depends only on the writer's error state after all writes; the method does
			// not check what was written.
			return !Writer.HasError;
		}

		/// <summary>
		/// Writes the same layout as SaveV1; Save picks this method when Main.UseWriter is false.
		/// </summary>
		private Boolean SaveReaderV2(TDHelpMain Main,IOSystem.IOBinaryWriter Writer) {
			Writer.LastID = TDHelpMain.Error_PageVarious;
			Writer.SetUInt16(this.Flags);
			if(this.UseHover) {
				Writer.SetPointToSByte(this.HoverX,this.HoverY);
			}
			if(this.ShowField) {
				Writer.SetString(this.FieldID);
			}
			if(this.UseTipText) {
				if(this.UseTipTextLanguage && Main.LanguageLetterList != null) {
					foreach(var Letter in Main.LanguageLetterList) {
						Writer.SetString(this.TipTextDictionary[Letter]);
					}
				}
				else {
					Writer.SetString(this.TipText);
				}
			}
			if(this.UseLinkPath) {
				if(this.UseLinkPathLanguage && Main.LanguageLetterList != null) {
					foreach(var Letter in Main.LanguageLetterList) {
						Writer.SetString(this.LinkPathDictionary[Letter]);
					}
				}
				else {
					Writer.SetString(this.LinkPath);
				}
			}
			return !Writer.HasError;
		}

		/// <summary>
		/// Writes the same layout as SaveV1; Save picks this method when Main.UseWriter is true.
		/// </summary>
		private Boolean SaveWriterV2(TDHelpMain Main,IOSystem.IOBinaryWriter Writer) {
			Writer.LastID = TDHelpMain.Error_PageVarious;
			Writer.SetUInt16(this.Flags);
			if(this.UseHover) {
				Writer.SetPointToSByte(this.HoverX,this.HoverY);
			}
			if(this.ShowField) {
				Writer.SetString(this.FieldID);
			}
			if(this.UseTipText) {
				if(this.UseTipTextLanguage && Main.LanguageLetterList != null) {
					foreach(var Letter in Main.LanguageLetterList) {
						Writer.SetString(this.TipTextDictionary[Letter]);
					}
				}
				else {
					Writer.SetString(this.TipText);
				}
			}
			if(this.UseLinkPath) {
				if(this.UseLinkPathLanguage && Main.LanguageLetterList != null) {
					foreach(var Letter in Main.LanguageLetterList) {
						Writer.SetString(this.LinkPathDictionary[Letter]);
					}
				}
				else {
					Writer.SetString(this.LinkPath);
				}
			}
			return !Writer.HasError;
		}

		/// <summary>
		/// Flags is assigned first so that the flag properties can steer the remaining reads. The
		/// number of language strings read comes from Main.LanguageLetterList at load time. If that
		/// list differs from the one used when saving, every later read is shifted.
		/// </summary>
		private TDHelpPageVarious LoadReaderV1(TDHelpMain Main,IOSystem.IOBinaryReader Reader) {
			Reader.LastID = TDHelpMain.Error_PageVarious;
			this.Flags = Reader.GetUInt16();
			if(this.UseHover) {
				this.HoverX = Reader.GetInt8();
				this.HoverY = Reader.GetInt8();
			}
			if(this.ShowField) {
				this.FieldID = Reader.GetString();
			}
			if(this.UseTipText) {
				if(this.UseTipTextLanguage && Main.LanguageLetterList != null) {
					// A new dictionary replaces any previous one, so only the letters in the
					// current list end up present.
					this.TipTextDictionary = new Dictionary<string,string>();
					foreach(var Letter in Main.LanguageLetterList) {
						this.TipTextDictionary[Letter] = Reader.GetString();
					}
				}
				else {
					this.TipText = Reader.GetString();
				}
			}
			if(this.UseLinkPath) {
				if(this.UseLinkPathLanguage && Main.LanguageLetterList != null) {
					this.LinkPathDictionary = new Dictionary<string,string>();
					foreach(var Letter in Main.LanguageLetterList) {
						this.LinkPathDictionary[Letter] = Reader.GetString();
					}
				}
				else {
					this.LinkPath = Reader.GetString();
				}
			}
			// A reader error yields null; otherwise this same instance, now filled in, is
			// returned.
			if(Reader.HasError) {
				return null;
			}
			return this;
		}

		/// <summary>
		/// Reads the same layout as LoadReaderV1; Load calls it for version 2 when Main.UseWriter
		/// is false.
		/// </summary>
		private TDHelpPageVarious LoadReaderV2(TDHelpMain Main,IOSystem.IOBinaryReader Reader) {
			Reader.LastID = TDHelpMain.Error_PageVarious;
			this.Flags = Reader.GetUInt16();
			if(this.UseHover) {
				this.HoverX = Reader.GetInt8();
				this.HoverY = Reader.GetInt8();
			}
			if(this.ShowField) {
				this.FieldID = Reader.GetString();
			}
			if(this.UseTipText) {
				if(this.UseTipTextLanguage && Main.LanguageLetterList != null) {
					this.TipTextDictionary = new Dictionary<string,string>();
					foreach(var Letter in Main.LanguageLetterList) {
						this.TipTextDictionary[Letter] = Reader.GetString();
					}
				}
				else {
					this.TipText = Reader.GetString();
				}
			}
			if(this.UseLinkPath) {
				if(this.UseLinkPathLanguage && Main.LanguageLetterList != null) {
					this.LinkPathDictionary = new Dictionary<string,string>();
					foreach(var Letter in Main.LanguageLetterList) {
						this.LinkPathDictionary[Letter] = Reader.GetString();
					}
				}
				else {
					this.LinkPath = Reader.GetString();
				}
			}
			if(Reader.HasError) {
				return null;
			}
			return this;
		}

		/// <summary>
		/// Reads the same layout as LoadReaderV1; Load calls it for version 1 when Main.UseWriter
		/// is true.
		/// </summary>
		private TDHelpPageVarious LoadWriterV1(TDHelpMain Main,IOSystem.IOBinaryReader Reader) {
			Reader.LastID = TDHelpMain.Error_PageVarious;
			this.Flags = Reader.GetUInt16();
			if(this.UseHover) {
				this.HoverX = Reader.GetInt8();
				this.HoverY = Reader.GetInt8();
			}
			if(this.ShowField) {
				this.FieldID = Reader.GetString();
			}
			if(this.UseTipText) {
				if(this.UseTipTextLanguage && Main.LanguageLetterList != null) {
					this.TipTextDictionary = new Dictionary<string,string>();
					foreach(var Letter in Main.LanguageLetterList) {
						this.TipTextDictionary[Letter] = Reader.GetString();
					}
				}
				else {
					this.TipText = Reader.GetString();
				}
			}
			if(this.UseLinkPath) {
				if(this.UseLinkPathLanguage && Main.LanguageLetterList != null) {
					this.LinkPathDictionary = new Dictionary<string,string>();
					foreach(var Letter in Main.LanguageLetterList) {
						this.LinkPathDictionary[Letter] = Reader.GetString();
					}
				}
				else {
					this.LinkPath = Reader.GetString();
				}
			}
			if(Reader.HasError) {
				return null;
			}
			return this;
		}

		/// <summary>
		/// Reads the same layout as LoadReaderV1; Load calls it for version 2 when Main.UseWriter
		/// is true.
		/// </summary>
		private TDHelpPageVarious LoadWriterV2(TDHelpMain Main,IOSystem.IOBinaryReader Reader) {
			Reader.LastID = TDHelpMain.Error_PageVarious;
			this.Flags = Reader.GetUInt16();
			if(this.UseHover) {
				this.HoverX = Reader.GetInt8();
				this.HoverY = Reader.GetInt8();
			}
			if(this.ShowField) {
				this.FieldID = Reader.GetString();
			}
			if(this.UseTipText) {
				if(this.UseTipTextLanguage && Main.LanguageLetterList != null) {
					this.TipTextDictionary = new Dictionary<string,string>();
					foreach(var Letter in Main.LanguageLetterList) {
						this.TipTextDictionary[Letter] = Reader.GetString();
					}
				}
				else {
					this.TipText = Reader.GetString();
				}
			}
			if(this.UseLinkPath) {
				if(this.UseLinkPathLanguage && Main.LanguageLetterList != null) {
					this.LinkPathDictionary = new Dictionary<string,string>();
					foreach(var Letter in Main.LanguageLetterList) {
						this.LinkPathDictionary[Letter] = Reader.GetString();
					}
				}
				else {
					this.LinkPath = Reader.GetString();
				}
			}
			if(Reader.HasError) {
				return null;
			}
			return this;
		}

		/// <summary>
		/// Tip and link are handled independently. Only the keys of LanguageDictionary are used;
		/// its Boolean values are ignored. Dropping a dictionary here loses all its stored
		/// translations.
		/// </summary>
		public void MakeLanguage(String Letter,Dictionary<string,Boolean> LanguageDictionary) {
			if(this.UseTipTextLanguage && this.UseTipText) {
				// The first call seeds every language with the current text; later calls update
				// only Letter. For example, keys {"E","D"} with TipText "Hi" give
				// {"E":"Hi","D":"Hi"}. A later call with Letter "D" after TipText becomes "Hallo"
				// changes only "D".
				if(this.TipTextDictionary == null) {
					this.TipTextDictionary = new Dictionary<string,string>();
					foreach(var Key in LanguageDictionary.Keys) {
						this.TipTextDictionary[Key] = this.TipText;
					}
				}
				else {
					this.TipTextDictionary[Letter] = this.TipText;
				}
			}
			else {
				// Reached when either UseTipTextLanguage or UseTipText is off.
				this.TipTextDictionary = null;
			}
			if(this.UseLinkPathLanguage && this.UseLinkPath) {
				if(this.LinkPathDictionary == null) {
					this.LinkPathDictionary = new Dictionary<string,string>();
					foreach(var Key in LanguageDictionary.Keys) {
						this.LinkPathDictionary[Key] = this.LinkPath;
					}
				}
				else {
					this.LinkPathDictionary[Letter] = this.LinkPath;
					return;
				}
			}
			else {
				this.LinkPathDictionary = null;
				return;
			}
		}

		/// <summary>
		/// A null Letter drops both dictionaries at once. Otherwise the letter is removed from each
		/// dictionary, and a dictionary left empty becomes null, matching the null state
		/// MakeLanguage uses for the off mode. Removing a letter that is absent changes nothing.
		/// </summary>
		public void RemoveLanguage(String Letter) {
			if(this.TipTextDictionary != null) {
				if(Letter == null) {
					this.TipTextDictionary = null;
				}
				else {
					this.TipTextDictionary.Remove(Letter);
					if(this.TipTextDictionary.Count == 0) {
						this.TipTextDictionary = null;
					}
				}
			}
			if(this.LinkPathDictionary != null) {
				if(Letter == null) {
					this.LinkPathDictionary = null;
					return;
				}
				else {
					this.LinkPathDictionary.Remove(Letter);
					if(this.LinkPathDictionary.Count == 0) {
						this.LinkPathDictionary = null;
						return;
					}
				}
			}
		}

		/// <summary>
		/// Switches the live texts to one language. A letter missing from a dictionary leaves the
		/// current text as it is. Letter must not be null while a dictionary exists, because
		/// ContainsKey throws ArgumentNullException for a null key.
		/// </summary>
		public void UpdateLanguage(String Letter) {
			if(this.TipTextDictionary != null && this.TipTextDictionary.ContainsKey(Letter)) {
				this.TipText = this.TipTextDictionary[Letter];
			}
			if(this.LinkPathDictionary != null && this.LinkPathDictionary.ContainsKey(Letter)) {
				this.LinkPath = this.LinkPathDictionary[Letter];
			}
		}

		/// <summary>
		/// Scales the hover offset by the zoom factor. The cast truncates toward zero: HoverX 10 at
		/// 1.5 gives 15, and -7 at 0.5 gives -3.5, which becomes -3.
		/// </summary>
		public void UpdateDocument(Double ZoomFactor) {
			this.HoverX = (SByte)(this.HoverX*ZoomFactor);
			this.HoverY = (SByte)(this.HoverY*ZoomFactor);
		}

		/// <summary>
		/// Both targets write the same layout; Main.UseWriter only selects which method runs.
		/// </summary>
		public Boolean Save(TDHelpMain Main,IOSystem.IOBinaryWriter Writer) {
			if(Main.UseWriter) {
				return this.SaveWriterV2(Main,Writer);
			}
			return this.SaveReaderV2(Main,Writer);
		}

		/// <summary>
		/// Builds a fresh instance and dispatches on Main.UseWriter and Main.Version. Any version
		/// other than 1 or 2 returns null, as does a read error inside the chosen loader.
		/// </summary>
		public static TDHelpPageVarious Load(TDHelpMain Main,IOSystem.IOBinaryReader Reader) {
			TDHelpPageVarious TempPageVarious = new TDHelpPageVarious();
			if(Main.UseWriter) {
				switch(Main.Version) {
					case 1:
						return TempPageVarious.LoadWriterV1(Main,Reader);
					case 2:
						return TempPageVarious.LoadWriterV2(Main,Reader);
				}
			}
			else {
				switch(Main.Version) {
					case 1:
						return TempPageVarious.LoadReaderV1(Main,Reader);
					case 2:
						return TempPageVarious.LoadReaderV2(Main,Reader);
				}
			}
			return null;
		}
	}
}
