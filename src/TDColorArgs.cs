using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Drawing;


namespace TDDrawUser {
	/// <summary>
	/// Colours are 32-bit ARGB values with alpha in the top byte, e.g. 0x80FF0000 has alpha 0x80.
	/// Each colour-set entry maps a source colour to a destination colour.
	/// </summary>
	public class TDColorArgs {
		/// <summary>
		/// indicates to use alpha or not
		/// </summary> 
		public bool UseAlpha { get; set; }
		/// <summary>
		/// indicates to use ForegroundColor and BackgroundColor
		/// </summary>
		public bool UseBackground { get; set; }
		/// <summary>
		/// indicates to use BackgroundColor(true) or ForegroundColor(false), if UseBackground is true, or Color, if false
		/// </summary>
		public bool SelectBackground { get; set; }
		/// <summary>
		/// returns the value of alpha in 8 bit
		/// </summary>
		public byte ForegroundAlpha { get { return (byte)(ForegroundColor / 0x1000000); } }
		/// <summary>
		/// Get or set the color value of Foreground
		/// </summary>
		public uint ForegroundColor { get; set; }
		/// <summary>
		/// returns the value of alpha in 8 bit
		/// </summary>
		public byte BackgroundAlpha { get { return (byte)(BackgroundColor / 0x1000000); } }
		/// <summary>
		/// Get or set the color value of Background
		/// </summary>
		public uint BackgroundColor { get; set; }
		/// <summary>
		/// returns the value of alpha in 8 bit
		/// </summary>
		public byte ColorAlpha { get { return (byte)(Color / 0x1000000); } }
		private uint MyColor;
		/// <summary>
		/// Get or set the color value
		/// </summary>
		public uint Color {
			get {
				return MyColor;
			}
			// Setting Color also overwrites ForegroundColor and BackgroundColor, so any separately
			// set pair is lost; assign the pair after Color.
			set {
				MyColor = value;
				ForegroundColor = value;
				BackgroundColor = value;
			}
		}
		private Dictionary<uint, uint> MyColorDictionary;
		/// <summary>
		/// Get the collection of a source color and a destination color
		/// </summary>
		public Dictionary<uint, uint> ColorDictionary { get { return MyColorDictionary; } }
		/// <summary>
		/// the default color value
		/// </summary>
		public uint DefaultColor;

		public TDColorArgs() {
			// Opaque black in ARGB, so a fresh object has alpha 0xff in every colour.
			Color = 0xff000000;
			DefaultColor = 0xff000000;
			MyColorDictionary = new Dictionary<uint, uint>();
		}
		/// <summary>
		/// Install parameters
		/// </summary>
		/// <param name="UseAlpha"></param>
		/// <param name="Color"></param>
		public void Install(bool UseAlpha, uint Color) {
			this.UseAlpha = UseAlpha;
			UseBackground = false;
			this.Color = Color;
			DefaultColor = Color;
			// A colour already present is overwritten rather than duplicated, so installing the
			// same colour twice keeps one entry.
			ColorDictionary[Color] = Color;
		}
		/// <summary>
		/// Install parameters
		/// </summary>
		/// <param name="UseAlpha"></param>
		/// <param name="ForeColor"></param>
		/// <param name="BackColor"></param>
		public void Install(bool UseAlpha, uint ForeColor, uint BackColor) {
			this.UseAlpha = UseAlpha;
			UseBackground = true;
			// The Color setter sets both ForegroundColor and BackgroundColor to ForeColor, so
			// BackgroundColor must be assigned afterwards to keep BackColor.
			Color = ForeColor;
			DefaultColor = ForeColor;
			ForegroundColor = ForeColor;
			BackgroundColor = BackColor;
			ColorDictionary[ForeColor] = ForeColor;
			ColorDictionary[BackColor] = BackColor;
		}
		/// <summary>
		/// clears the color dictionary
		/// </summary>
		public void ClearList() {
			ColorDictionary.Clear();
		}
		/// <summary>
		/// add a dictionary entry which is ColorDictionary[this.Color] = this.Color
		/// </summary>
		public void AddColor() {
			ColorDictionary[Color] = Color;
		}
		/// <summary>
		/// add a dictionary entry which is ColorDictionary[Color] = Color
		/// </summary>
		/// <param name="Color"></param>
		public void AddColor(uint Color) {
			ColorDictionary[Color] = Color;
		}
		/// <summary>
		/// adds each color of an array to the color dictionary, mapped to itself
		/// </summary>
		/// <param name="ColorArray"></param>
		public void AddColorArray(uint[] ColorArray) {
			if (ColorArray == null || ColorArray.Length == 0) return;
			foreach (uint c in ColorArray) {
				ColorDictionary[c] = c;
			}
		}
		/// <summary>
		/// adds each value of a dictionary to the color dictionary, mapped to itself
		/// </summary>
		/// <param name="ColorDictionary"></param>
		public void AddColorRange(Dictionary<uint, uint> ColorDictionary) {
			if (ColorDictionary == null || ColorDictionary.Count == 0) return;
			// Only the values are added, each mapped to itself; the keys of the given dictionary
			// are ignored.
			foreach (uint c in ColorDictionary.Values) {
				this.ColorDictionary[c] = c;
			}
		}
		/// <summary>
		/// Removes the colors of an array from the current list
		/// </summary>
		/// <param name="ColorArray"></param>
		public void RemoveColorArray(uint[] ColorArray) {
			if (ColorArray == null || ColorArray.Length == 0) return;
			foreach (uint c in ColorArray) {
				// Colours not in the dictionary are skipped without error.
				ColorDictionary.Remove(c);
			}
		}
		/// <summary>
		/// Duplicates this object
		/// </summary>
		/// <returns></returns>
		public TDColorArgs Duplicated() {
			TDColorArgs newObj = new TDColorArgs();
			newObj.UseAlpha = UseAlpha;
			newObj.UseBackground = UseBackground;
			newObj.SelectBackground = SelectBackground;
			// Color must be set before ForegroundColor and BackgroundColor, because its setter
			// overwrites both; the next two lines then restore the source's own pair. DefaultColor
			// is copied as well.
			newObj.Color = Color;
			newObj.ForegroundColor = ForegroundColor;
			newObj.BackgroundColor = BackgroundColor;
			newObj.DefaultColor = DefaultColor;
			foreach (KeyValuePair<uint, uint> pair in ColorDictionary) {
				newObj.ColorDictionary[pair.Key] = pair.Value;
			}
			return newObj;
		}
		/// <summary>
		/// Returns the byte size for restoration
		/// </summary>
		/// <returns></returns>
		public long GetRestoreByteSize() {
			// Each entry stores a source and a destination uint, so 3 entries need 3 * 2 * 4 = 24
			// bytes. An empty dictionary gives 0.
			return MyColorDictionary.Count * 2 * sizeof(uint);
		}
	}
}
