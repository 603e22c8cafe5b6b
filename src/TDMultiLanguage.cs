/*
 * Keeps the application's language state in static fields and copies localized string arrays
 * between language classes and an XML file. The static constructor picks a language from the
 * current culture without reading a file. Writing runs SaveBeginXml, then SaveModule for each
 * language class, then SaveEndXml. Reading runs LoadBeginXml, then LoadModule per class, then
 * LoadEndXml, which drops the parsed document but keeps the flags. Both directions use reflection:
 * a class's static TwoLetterISOLanguageName property selects the language, each public static
 * string-array property maps to an XML element, and public static int fields whose names begin
 * with that element's name give the array indices.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using System.Reflection;
using System.Xml;
using System.Globalization;

using IOSystem;

namespace TDDrawUser
{
  public class TDMultiLanguage
  {
    /// <summary>
    /// Set by a successful LoadBeginXml; only RemoveFile clears it, and LoadEndXml leaves it.
    /// </summary>
    private static bool MyHasLoad;
    /// <summary>
    /// Save state, non-null only between a successful SaveBeginXml and SaveEndXml; the dictionary
    /// maps an ISO name to its Language element.
    /// </summary>
    private static XmlDocument MySaveDocument;
    private static Dictionary<string, XmlElement> MySaveDir;
    private static XmlDocument MyLoadDocument;
    private static Dictionary<string, XmlElement> MyLoadDir;
    /// <summary>
    /// Built-in defaults, replaced as a whole by LoadBeginXml with the languages found in the file.
    /// </summary>
    private static Dictionary<string, TDMultiLanguageFlag> MyFlagDir;
    private static string MyLoadDefault;
    private static string MyLoadExecute;
    /// <summary>
    /// Set by LoadBeginXml even when it later returns false; RemoveFile deletes this path.
    /// </summary>
    private static string MyFilePath;
    private static string MyTwoLetterISOLanguageName;
    /// <summary>
    /// Starts from the culture and is overwritten by LoadModule with the language actually applied.
    /// </summary>
    private static string MyInstallISOLanguageName;

    static TDMultiLanguage()
    {
      // Automatische Spracheinstellung ohne eine Datei zu lesen
      MyTwoLetterISOLanguageName = CultureInfo.CurrentCulture.TwoLetterISOLanguageName;

      // Empty until a file has been loaded.
      MyLoadDefault = string.Empty;
      MyLoadExecute = string.Empty;
      MyFlagDir = new Dictionary<string, TDMultiLanguageFlag>();

      // Die unterstützten Sprachen werden fest definiert und Optional von einer Datei gelesen

      if (MyTwoLetterISOLanguageName == "de") MyFlagDir["de"] = TDMultiLanguageFlag.System;
      else MyFlagDir["de"] = TDMultiLanguageFlag.Currect;

      if (MyTwoLetterISOLanguageName == "en") MyFlagDir["en"] = TDMultiLanguageFlag.Default | TDMultiLanguageFlag.System;
      else MyFlagDir["en"] = TDMultiLanguageFlag.Default;

      // Only German and English are built in. Culture "fr" gives de = Currect, en = Default and
      // install name "en"; culture "de" gives de = System, en = Default and install "de".
      switch (MyTwoLetterISOLanguageName)
      {
        case ("de"): MyInstallISOLanguageName = "de"; break;
        default: MyInstallISOLanguageName = "en"; break;
      }
    }

    public static bool HasLoad { get { return MyHasLoad; } }

    public static string LoadDefault { get { return MyLoadDefault; } }

    public static string LoadExecute { get { return MyLoadExecute; } }

    public static string FilePath { get { return MyFilePath; } }

    public static string TwoLetterISOLanguageName { get { return MyTwoLetterISOLanguageName; } }

    public static string InstallISOLanguageName { get { return MyInstallISOLanguageName; } }

    public static Dictionary<string, TDMultiLanguageFlag> FlagDir { get { return MyFlagDir; } }

    /// <summary>
    /// No-op unless SaveBeginXml succeeded. Appends one element named after LangType under every
    /// Language element. Calling it twice for the same class adds two elements, and LoadModule then
    /// ignores both because it requires exactly one.
    /// </summary>
    public static void SaveModule(Type LangType)
    {
      XmlDocument Document = MySaveDocument;
      Dictionary<string, XmlElement> ModuleDir = MySaveDir;

      if (Document == null || ModuleDir == null) return;

      PropertyInfo[] LangProps = LangType.GetProperties(BindingFlags.Static | BindingFlags.Public);

      // Aus allen geladenen Sprachen eine Datei bauen
      foreach (KeyValuePair<string, XmlElement> Pair in ModuleDir)
      {
        try
        {
          string TwoLetterISOLanguageName = Pair.Key;
          XmlElement LanguageElement = Pair.Value;

          // Temporary change to new Language
          PropertyInfo TwoLetterISOLanguageNameProps = LangType.GetProperty("TwoLetterISOLanguageName");
          // Sets the language before the properties are read; afterwards LangType stays on the
          // last language enumerated.
          TwoLetterISOLanguageNameProps.SetValue(null, TwoLetterISOLanguageName, null);

          XmlElement ModuleElement = Document.CreateElement(LangType.Name);
          LanguageElement.AppendChild(ModuleElement);

          // Fetched anew for each language, so fields cleared below are available again for the
          // next language.
          FieldInfo[] ModuleFields = LangType.GetFields(BindingFlags.Static | BindingFlags.Public);

          // Alle nicht merge Texte aktualisieren
          foreach (PropertyInfo LangProp in LangProps)
          {
            // Drops the last four characters of the property name: a property "ABCDEFGH" maps to
            // element "ABCD".
            string FieldText = LangProp.Name.Substring(0, LangProp.Name.Length - 4);
            object LangString = LangProp.GetValue(null, null);

            // Only array properties are written; other properties add nothing.
            if (LangProp.PropertyType.IsArray)
            {
              string[] StrArray = (string[])LangString;
              XmlElement Field = Document.CreateElement(FieldText);
              ModuleElement.AppendChild(Field);

              // Eigenen Einträge suchen
              for (int Index = 0; Index < ModuleFields.Length; Index++)
              {
                FieldInfo ModuleField = ModuleFields[Index];
                // A field belongs to this array when its name starts with the field text; the rest of
                // the name becomes the element name and its integer value the array index.
                // (StartsWith, not Contains: MessageWindow took the HelpMessageWindow fields.)
                if (ModuleField != null && ModuleField.Name.StartsWith(FieldText))
                {
                  // A field that is not an int, or whose value is outside StrArray, throws; the
                  // catch then skips the rest of this language.
                  int ArrayIndex = (int)ModuleField.GetValue(null);

                  XmlElement ArrayElem = Document.CreateElement(ModuleField.Name.Remove(0, FieldText.Length));
                  Field.AppendChild(ArrayElem);

                  XmlAttribute StringAttr = Document.CreateAttribute("String");
                  StringAttr.Value = StrArray[ArrayIndex];
                  ArrayElem.SetAttributeNode(StringAttr);

                  // Cleared so each field is used by only the first array property whose prefix it
                  // matches.
                  ModuleFields[Index] = null;
                }
              }
            }
          }
        }
        catch (Exception) { }
      }
    }

    /// <summary>
    /// Splits the comma list and validates each trimmed name with CultureInfo.GetCultureInfo; a
    /// name it rejects throws and is skipped. "de, en" yields two Language elements.
    /// </summary>
    public static void SaveBeginXml(string ImplementLanguages, string DefaultLanguage)
    {
      XmlDocument Document = null;
      Dictionary<string, XmlElement> ModuleDir = new Dictionary<string, XmlElement>();

      string[] LanguageArray = ImplementLanguages.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);

      try
      {
        Document = new XmlDocument();
        XmlElement Root = Document.CreateElement("MultiLanguage");
        // Lower-cased executable file name; LoadBeginXml accepts a file only if this value matches
        // exactly.
        Root.SetAttribute("Application", IOFile.GetFileName(System.Windows.Forms.Application.ExecutablePath.ToLower()));
        Root.SetAttribute("Default", DefaultLanguage);

        foreach (string LanguageText in LanguageArray)
        {
          XmlElement LanguageElement = null;

          try
          {
            string TwoLetterISOLanguageName = LanguageText.Trim();

            // Sicherstellen dass sie Sprache erkannt wird
            CultureInfo TmpCultureInfo = CultureInfo.GetCultureInfo(TwoLetterISOLanguageName);

            LanguageElement = Document.CreateElement("Language");
            LanguageElement.SetAttribute("ISO", TwoLetterISOLanguageName);
            // Auto "False" makes LoadBeginXml mark this language Currect rather than Automatic.
            LanguageElement.SetAttribute("Auto", "False");

            ModuleDir[TwoLetterISOLanguageName] = LanguageElement;

            Root.AppendChild(LanguageElement);
          }
          catch (Exception) { }
        }

        Document.AppendChild(Root);
      }
      catch (Exception)
      {
        // On failure both fields become null, which turns SaveModule and SaveEndXml into no-ops.
        Document = null;
        ModuleDir = null;
      }

      MySaveDocument = Document;
      MySaveDir = ModuleDir;
    }

    public static void SaveEndXml()
    {
      if (MySaveDocument == null) return;
      string FilePath = System.Windows.Forms.Application.StartupPath + IODirectory.DirectorySeparator + "MultiLanguage.xml";
      // If the file does not exist beside the executable but the per-user folder exists, the file
      // is written there; otherwise it goes to the startup folder.
      if (!IOFile.Exists(FilePath))
      {
        string FolderPath = Environment.GetFolderPath(System.Environment.SpecialFolder.Personal) + IODirectory.DirectorySeparator + "ElnoVan\\" + IOFile.GetFileNameWithoutExtension(System.Windows.Forms.Application.ExecutablePath);
        if (IODirectory.Exists(FolderPath)) FilePath = FolderPath + IODirectory.DirectorySeparator + "MultiLanguage.xml";
      }
      try
      {
        System.Xml.XmlWriter Writer = XmlWriter.Create(FilePath);
        MySaveDocument.WriteTo(Writer);
        Writer.Close();
      }
      catch (Exception) { }
      // Cleared even when writing failed, so a new SaveBeginXml is needed before further saves.
      MySaveDocument = null;
      MySaveDir = null;
    }

    /// <summary>
    /// Looks up the trimmed name and falls back to the file's default language; if neither exists,
    /// nothing changes. Strings are written into the array instance each property returns.
    /// </summary>
    public static void LoadModule(Type LangType, string TwoLetterISOLanguageName)
    {
      XmlDocument Document = MyLoadDocument;
      Dictionary<string, XmlElement> ModuleDir = MyLoadDir;

      if (Document == null || ModuleDir == null) return;
      PropertyInfo[] LangProps = LangType.GetProperties(BindingFlags.Static | BindingFlags.Public);

      XmlElement LanguageElement = null;
      if (!ModuleDir.TryGetValue(TwoLetterISOLanguageName.Trim(), out LanguageElement))
      {
        if (!ModuleDir.TryGetValue(MyLoadDefault, out LanguageElement)) return;
        TwoLetterISOLanguageName = MyLoadDefault;
      }


      // Records the language actually applied, which is the default when the requested one was
      // absent.
      MyInstallISOLanguageName = TwoLetterISOLanguageName;

      // Neue Sprache wirksam machen
      PropertyInfo TwoLetterISOLanguageNameProps = LangType.GetProperty("TwoLetterISOLanguageName");
      TwoLetterISOLanguageNameProps.SetValue(null, TwoLetterISOLanguageName, null);

      XmlNodeList ModuleNodeList = LanguageElement.GetElementsByTagName(LangType.Name);
      // The class must appear exactly once in the whole subtree of this language.
      if (ModuleNodeList == null || ModuleNodeList.Count != 1 || ModuleNodeList[0].NodeType != XmlNodeType.Element) return;
      XmlElement ModuleElement = (XmlElement)ModuleNodeList[0];

      FieldInfo[] ModuleFields = LangType.GetFields(BindingFlags.Static | BindingFlags.Public);

      // Alle nicht merge Texte aktualisieren
      foreach (PropertyInfo LangProp in LangProps)
      {
        string FieldText = LangProp.Name.Substring(0, LangProp.Name.Length - 4);
        object LangString = LangProp.GetValue(null, null);

        if (LangProp.PropertyType.IsArray)
        {
          string[] StrArray = (string[])LangString;
          // Also searched through all descendants and required to be unique.
          ModuleNodeList = ModuleElement.GetElementsByTagName(FieldText);

          if (ModuleNodeList.Count == 1 && ModuleNodeList[0].NodeType == XmlNodeType.Element)
          {
            XmlElement Field = (XmlElement)ModuleNodeList[0];

            // Eigenen Einträge suchen
            for (int Index = 0; Index < ModuleFields.Length; Index++)
            {
              FieldInfo ModuleField = ModuleFields[Index];
              if (ModuleField != null && ModuleField.Name.StartsWith(FieldText))
              {
                ModuleNodeList = Field.GetElementsByTagName(ModuleField.Name.Remove(0, FieldText.Length));
                if (ModuleNodeList.Count == 1 && ModuleNodeList[0].NodeType == XmlNodeType.Element)
                {
                  XmlElement ModuleText = (XmlElement)ModuleNodeList[0];
                  int ArrayIndex = (int)ModuleField.GetValue(null);
                  // Indices at or beyond the array length are ignored, so an array keeps its
                  // built-in text there.
                  if (ArrayIndex < StrArray.Length) StrArray[ArrayIndex] = ModuleText.Attributes.GetNamedItem("String").Value;
                }

                // Cleared even when no matching element was found, so no later property with a
                // shorter prefix can take the field.
                ModuleFields[Index] = null;
              }
            }
          }
        }
      }
    }
    /// <summary>
    /// Looks beside the executable first, then in the per-user folder; returns false if neither
    /// file exists. Static state is assigned only at the end, so any failure leaves the previous
    /// load untouched.
    /// </summary>
    public static bool LoadBeginXml()
    {
      MyFilePath = System.Windows.Forms.Application.StartupPath + IODirectory.DirectorySeparator + "MultiLanguage.xml";
      if (!IOFile.Exists(MyFilePath))
      {
        string FolderPath = Environment.GetFolderPath(System.Environment.SpecialFolder.Personal) + IODirectory.DirectorySeparator + "ElnoVan\\" + IOFile.GetFileNameWithoutExtension(System.Windows.Forms.Application.ExecutablePath);
        if (!IODirectory.Exists(FolderPath)) return false;
        MyFilePath = FolderPath + IODirectory.DirectorySeparator + "MultiLanguage.xml";
        if (!IOFile.Exists(MyFilePath)) return false;
      }
      XmlDocument Document = new XmlDocument();
      Dictionary<string, XmlElement> ModuleDir = new Dictionary<string, XmlElement>();
      Dictionary<string, TDMultiLanguageFlag> FlagDir = new Dictionary<string, TDMultiLanguageFlag>();


      string MyDefault = string.Empty;
      string MyExecute = string.Empty;

      try
      {
        XmlReader Reader = XmlReader.Create(MyFilePath);
        Document.Load(Reader);
        Reader.Close();

        XmlElement Root = Document.DocumentElement;
        // Rejects a file whose root is not MultiLanguage or whose Application differs from this
        // executable.
        if (Root == null || Root.Name != "MultiLanguage") return false;
        MyDefault = Root.GetAttribute("Default");
        MyExecute = Root.GetAttribute("Application");
        if (MyExecute != IOFile.GetFileName(System.Windows.Forms.Application.ExecutablePath.ToLower())) return false;

        // Children without an ISO attribute are ignored; a rejected culture or a missing Auto
        // attribute throws and skips only that language.
        foreach (XmlNode LanguageNode in Document.DocumentElement)
        {
          // Alle Module für alle Sprachen laden und verknüpfen
          XmlNode AttrNode = LanguageNode.Attributes.GetNamedItem("ISO");
          if (AttrNode != null)
          {
            try
            {
              string TwoLetterISOLanguageName = AttrNode.Value;

              // Sicherstellen dass sie Sprache erkannt wird
              CultureInfo TmpCultureInfo = CultureInfo.GetCultureInfo(TwoLetterISOLanguageName);
              if (TmpCultureInfo != null)
              {

                // Attribute Behandeln
                XmlNode AutoNode = LanguageNode.Attributes.GetNamedItem("Auto");
                TDMultiLanguageFlag LanguageFlag;
                if (AutoNode.Value == "False") LanguageFlag = TDMultiLanguageFlag.Currect;
                else LanguageFlag = TDMultiLanguageFlag.Automatic;
                // Flags combine: with default "en" on an English system, en gets Currect or
                // Automatic plus Default and System.
                if (TwoLetterISOLanguageName == MyDefault) LanguageFlag |= TDMultiLanguageFlag.Default;
                if (TwoLetterISOLanguageName == MyTwoLetterISOLanguageName) LanguageFlag |= TDMultiLanguageFlag.System;

                FlagDir[TwoLetterISOLanguageName] = LanguageFlag;
                ModuleDir[TwoLetterISOLanguageName] = (XmlElement)LanguageNode;
              }
            }
            catch (Exception) { }
          }
        }
      }
      catch (Exception) { return false; }

      MyHasLoad = true;
      MyLoadDocument = Document;
      MyLoadDir = ModuleDir;
      MyLoadDefault = MyDefault;
      MyLoadExecute = MyExecute;
      MyFlagDir = FlagDir;

      return true;
    }
    /// <summary>
    /// LoadModule becomes a no-op afterwards; HasLoad, FlagDir and FilePath keep their values.
    /// </summary>
    public static void LoadEndXml()
    {
      MyLoadDocument = null;
      MyLoadDir = null;
      MyLoadDefault = string.Empty;
      MyLoadExecute = string.Empty;
    }
    /// <summary>
    /// True only when the file existed and was deleted, which also clears HasLoad.
    /// </summary>
    public static bool RemoveFile()
    {
      if (IOFile.Exists(MyFilePath))
      {
        if (IOFile.Delete(MyFilePath))
        {
          MyHasLoad = false;
          return true;
        }
      }
      return false;
    }
  }
}
