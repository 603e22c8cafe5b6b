using System.Collections.Generic;

namespace TDDrawUser
{
	/// <summary>
	/// Arguments of TDLanguageWindow.ShowDialog: which pages may be used, the installed languages
	/// and, on return, the page used and the language code picked.
	/// </summary>
	public class TDLanguageWindowArgs
	{
		protected bool MyUseInsert;
		protected bool MyUseChoose;
		protected bool MyUseDefault;
		protected bool MyUseRemove;
		protected Dictionary<string, string> MyInstalledDictionary;
		protected string MyChooseLetter;
		protected string MyDefaultLetter;
		protected string MyResultLetter;
		protected TDLanguageResult MyResult;

		/// <summary>
		/// Enables the page listing the languages that are not installed yet.
		/// </summary>
		public bool UseInsert
		{
			get { return MyUseInsert; }
			set { MyUseInsert = value; }
		}
		/// <summary>
		/// Enables the page for choosing the language in use.
		/// </summary>
		public bool UseChoose
		{
			get { return MyUseChoose; }
			set { MyUseChoose = value; }
		}
		/// <summary>
		/// Enables the page for choosing the default language.
		/// </summary>
		public bool UseDefault
		{
			get { return MyUseDefault; }
			set { MyUseDefault = value; }
		}
		/// <summary>
		/// Enables the page for removing an installed language.
		/// </summary>
		public bool UseRemove
		{
			get { return MyUseRemove; }
			set { MyUseRemove = value; }
		}
		/// <summary>
		/// Installed languages: two-letter ISO code to a note shown in the last column (may be
		/// null or empty).
		/// </summary>
		public Dictionary<string, string> InstalledDictionary
		{
			get { return MyInstalledDictionary; }
			set { MyInstalledDictionary = value; }
		}
		/// <summary>
		/// Code of the language in use; its row is marked on the choose page.
		/// </summary>
		public string ChooseLetter
		{
			get { return MyChooseLetter; }
			set { MyChooseLetter = value; }
		}
		/// <summary>
		/// Code of the default language; its row is marked on the default page.
		/// </summary>
		public string DefaultLetter
		{
			get { return MyDefaultLetter; }
			set { MyDefaultLetter = value; }
		}
		/// <summary>
		/// Code of the row the user picked. Set by the window when it returns true.
		/// </summary>
		public string ResultLetter
		{
			get { return MyResultLetter; }
			set { MyResultLetter = value; }
		}
		/// <summary>
		/// Page shown first; on return, the page the pick was made on.
		/// </summary>
		public TDLanguageResult Result
		{
			get { return MyResult; }
			set { MyResult = value; }
		}

		public TDLanguageWindowArgs()
		{
			// All pages are allowed and the list starts empty, so a window opened with fresh
			// arguments shows the insert page.
			MyUseInsert = true;
			MyUseChoose = true;
			MyUseDefault = true;
			MyUseRemove = true;
			MyInstalledDictionary = new Dictionary<string, string>();
			MyResult = TDLanguageResult.Insert;
		}
	}
}
