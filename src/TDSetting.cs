/*
 * Keeps named groups of string settings in memory and mirrors them to a Setting.xml file. A static
 * constructor loads the file once, looking first next to the executable and then in a
 * per-application folder under the user's documents. Each child of the root becomes a module, and
 * each grandchild an item whose value is its String attribute. Instances come only from GetModule
 * or GetModuleAlways and hold one module's name-to-value map, with typed Set and Get methods
 * converting to and from strings. Any change sets one static MustSave flag, and SaveModule merges
 * all modules into the file only while that flag is set and StopSave is off.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using IOSystem;
using System.Windows.Forms;

namespace TDDrawUser
{
    /// <summary>
    /// プログラムの設定値を格納する、動的列挙体クラスです。
    /// <para>クラスは、静的メンバと同じように、引数無しでインスタンスを生成することが出来ません。何れかの静的メソッドを呼びだしてください。</para>
    /// Description of Setting.
    /// </summary>
    /// <include file='Help/TDSetting.xml' path='Help/Name[@Value="TDSetting"]' />
    public class TDSetting
    {
        /// <summary>
        /// Set by a change to any module and cleared only by a successful save, so a failed save
        /// leaves it set and a later save tries again.
        /// </summary>
        private static Boolean MyMustSave;
        public static Boolean MustSave
        {
            get { return TDSetting.MyMustSave; }
        }

        /// <summary>
        /// When true, both SaveModule overloads return without writing, even if MustSave is set.
        /// </summary>
        private static Boolean MyStopSave;
        public static Boolean StopSave
        {
            get { return TDSetting.MyStopSave; }
            set { TDSetting.MyStopSave = value; }
        }

        /// <summary>
        /// True only after a file has been parsed completely; RemoveFile checks it and clears it.
        /// </summary>
        private static Boolean MyHasLoad;
        public static Boolean HasLoad
        {
            get { return TDSetting.MyHasLoad; }
        }

        /// <summary>
        /// Path used by SaveModule(). It is assigned even when no file exists, so a first save
        /// creates the file there.
        /// </summary>
        private static String MyFilePath;
        public static String FilePath
        {
            get { return TDSetting.MyFilePath; }
        }

        /// <summary>
        /// Maps item name to value. A null value is the marker RemoveItem leaves so that saving
        /// deletes the item from the file.
        /// </summary>
        private Dictionary<String, String> MyStringDictionary;
        public Dictionary<String, String> StringDictionary
        {
            get { return MyStringDictionary; }
        }

        //---//---//---//---//---//---//

        static TDSetting()
        {
            // Runs once before the first use of the class, so any module can read settings without
            // an explicit load call.
            LoadModule();
        }

        /// <summary>
        /// Private, so instances exist only through the static factory methods and the loader.
        /// </summary>
        private TDSetting()
        {
            MyStringDictionary = new Dictionary<string, string>();
        }

        /// <summary>
        /// Chooses the file path. Setting.xml beside the executable wins; otherwise a folder under
        /// the user's documents is tried. If that folder is missing, MyFilePath stays the path
        /// beside the executable; if only the file is missing, MyFilePath points into that folder.
        /// In both cases nothing is loaded and MyMainDictionary stays null.
        /// </summary>
        private static void LoadModule()
        {
            TDSetting.MyFilePath = Application.StartupPath + IODirectory.DirectorySeparator + "Setting.xml";
            if (IOFile.Exists(TDSetting.MyFilePath) == false)
            {
                // The fallback folder's last part is the executable's file name without extension.
                String tPath = Environment.GetFolderPath(Environment.SpecialFolder.Personal) + IODirectory.DirectorySeparator + "ElnoVan\\" + IOFile.GetFileNameWithoutExtension(Application.ExecutablePath);
                if (IODirectory.Exists(tPath) == false)
                {
                    return;
                }
                TDSetting.MyFilePath = tPath + IODirectory.DirectorySeparator + "Setting.xml";
                if (IOFile.Exists(TDSetting.MyFilePath) == false)
                {
                    return;
                }
            }
            LoadModule(TDSetting.MyFilePath);
        }

        /// <summary>
        /// Parses into a local dictionary and publishes it only after the whole file is read. Any
        /// exception, such as unreadable XML or a repeated module or item name rejected by
        /// Dictionary.Add, leaves MyMainDictionary and HasLoad as they were.
        /// </summary>
        private static void LoadModule(String Path)
        {
            Dictionary<String, TDSetting> tReadDictionary = new Dictionary<string, TDSetting>();
            try
            {
                XmlDocument tXmlDocument = new XmlDocument();
                XmlReader tXmlReader = XmlReader.Create(Path);
                tXmlDocument.Load(tXmlReader);
                tXmlReader.Close();
                XmlElement tXmlElement = tXmlDocument.DocumentElement;
                // A root with another name is not treated as a settings file, and nothing is
                // loaded.
                if (tXmlElement != null && tXmlElement.Name != "Setting")
                {
                    return;
                }
                TDSetting tSelectSetting;
                // Every child of the root is a module and every child of a module an item, each
                // keyed by its element name.
                foreach (XmlElement tModule in tXmlElement)
                {
                    tSelectSetting = new TDSetting();
                    foreach (XmlElement tItem in tModule)
                    {
                        // GetAttribute returns an empty string when the String attribute is
                        // absent, so such an item loads as an empty value, not as a null marker.
                        tSelectSetting.MyStringDictionary.Add(tItem.Name, tItem.GetAttribute("String"));
                    }
                    tReadDictionary.Add(tModule.Name, tSelectSetting);
                }
            }
            catch (Exception)
            {
                return;
            }
            TDSetting.MyMainDictionary = tReadDictionary;
            TDSetting.MyHasLoad = true;
        }

        /// <summary>
        /// All modules by name. It is null until a file loads or GetModuleAlways creates it, and
        /// SaveModule walks it to write every module.
        /// </summary>
        private static Dictionary<String, TDSetting> MyMainDictionary;

        /// <summary>
        /// 設定値を格納しているインスタンスを取得します。設定が読み込まれていない場合は、Null参照を返します。
        /// <para>これは、複製されたインスタンスではありません。</para>
        /// </summary>
        /// <include file='Help/TDSetting.xml' path='Help/Name[@Value="GetModule"]/.' />
        public static TDSetting GetModule(String Name)
        {
            if (TDSetting.MyMainDictionary == null)
            {
                return null;
            }
            // Once the dictionary exists, an unknown name is not an error: a new empty module is
            // registered under it, so a later save writes that module even if nothing was set.
            TDSetting tSetting = null;
            if (TDSetting.MyMainDictionary.TryGetValue(Name, out tSetting) == true)
            {
                return tSetting;
            }
            tSetting = new TDSetting();
            TDSetting.MyMainDictionary[Name] = tSetting;
            return tSetting;
        }

        /// <summary>
        /// 設定値を格納しているインスタンスを取得します。既定が無い場合は新しく設定値を格納するインスタンスを生成し、返します。
        /// <para>これは、複製されたインスタンスではありません。</para>
        /// </summary>
        /// <include file='Help/TDSetting.xml' path='Help/Name[@Value="GetModuleAlways"]/.' />
        public static TDSetting GetModuleAlways(String Name)
        {
            // A null or empty name gets a detached instance that is never put into
            // MyMainDictionary, so its values live only in memory and are never saved.
            if (Name == null || Name == String.Empty)
            {
                return new TDSetting();
            }
            // Creating the dictionary here lets a program without a settings file still collect
            // values and write a new file on its first save.
            if (TDSetting.MyMainDictionary == null)
            {
                TDSetting.MyMainDictionary = new Dictionary<string, TDSetting>();
            }
            TDSetting tSetting = null;
            if (TDSetting.MyMainDictionary.TryGetValue(Name, out tSetting) == true)
            {
                return tSetting;
            }
            tSetting = new TDSetting();
            TDSetting.MyMainDictionary[Name] = tSetting;
            return tSetting;
        }

        /// <include file='Help/TDSetting.xml' path='Help/Name[@Value="SaveModule"]/.' />
        public static void SaveModule()
        {
            // Returns without writing unless something changed and saving is allowed; the overload
            // below repeats both checks for callers that pass their own path.
            if (TDSetting.MyMustSave == false || TDSetting.MyStopSave == true)
            {
                return;
            }
            if (TDSetting.MyMainDictionary == null)
            {
                return;
            }
            TDSetting.SaveModule(MyFilePath);
        }

        /// <summary>
        /// Merges the in-memory modules into the file at Path rather than rewriting it from
        /// scratch, so elements not present in MyMainDictionary stay in the file. Returns true when
        /// there is nothing to do or the write succeeded, and false after showing the error
        /// message.
        /// </summary>
        public static Boolean SaveModule(String Path)
        {
            if (TDSetting.MyMustSave == false || TDSetting.MyStopSave == true)
            {
                return true;
            }
            if (TDSetting.MyMainDictionary == null)
            {
                return true;
            }
            XmlDocument tXmlDocument = new XmlDocument();
            XmlElement tXmlElement = null;
            // Used as the Application attribute only when a new root is created.
            String tApplicationName = IOFile.GetFileName(Application.ExecutablePath.ToLower());
            XmlReader tXmlReader = null;
            // A missing, unreadable or differently rooted file leads to a fresh document with a
            // new Setting root, whose content then replaces the file on write.
            if (IOFile.Exists(Path) == true)
            {
                try
                {
                    tXmlReader = XmlReader.Create(Path);
                    tXmlDocument.Load(tXmlReader);
                    tXmlReader.Close();
                    tXmlReader = null;
                    tXmlElement = tXmlDocument.DocumentElement;
                    if (tXmlElement != null && tXmlElement.Name != "Setting")
                    {
                        tXmlElement = null;
                    }
                }
                catch (Exception)
                {
                }
            }
            // If Load threw, the reader is still open here; closing it releases the file before
            // XmlWriter opens the same path.
            if (tXmlReader != null)
            {
                tXmlReader.Close();
                tXmlReader = null;
            }
            if (tXmlElement == null)
            {
                tXmlDocument = new XmlDocument();
                tXmlElement = tXmlDocument.CreateElement("Setting");
                tXmlElement.SetAttribute("Application", tApplicationName);
                tXmlDocument.AppendChild(tXmlElement);
            }
            XmlNodeList tNodeList;
            XmlElement tModuleElement;
            XmlAttribute tItemAttribute;
            XmlElement tItemElement;
            XmlElement tSettingElement;
            #region 保存
            try
            {
                // A module element found exactly once by GetElementsByTagName, which searches all
                // descendants and not only direct children, is updated in place. Any other count
                // appends a new module element holding the module's non-null items.
                foreach (KeyValuePair<String, TDSetting> sModulePair in TDSetting.MyMainDictionary)
                {
                    tNodeList = tXmlElement.GetElementsByTagName(sModulePair.Key);
                    if (tNodeList != null && tNodeList.Count == 1)
                    {
                        if (tNodeList[0].NodeType == XmlNodeType.Element)
                        {
                            tModuleElement = (XmlElement)tNodeList[0];
                            foreach (KeyValuePair<String, String> sItemPair in sModulePair.Value.MyStringDictionary)
                            {
                                // Items follow the same rule. A single match is updated, or
                                // removed when the value is RemoveItem's null marker. Without a
                                // single match, a non-null value is appended and a null one is
                                // skipped.
                                tNodeList = tModuleElement.GetElementsByTagName(sItemPair.Key);
                                if (tNodeList != null && tNodeList.Count == 1)
                                {
                                    //設定値が存在
                                    if (sItemPair.Value == null)
                                    {
                                        //設定値を無効にする
                                        tModuleElement.RemoveChild(tNodeList[0]);
                                    }
                                    else if (tNodeList[0].NodeType == XmlNodeType.Element)
                                    {
                                        tItemElement = (XmlElement)tNodeList[0];
                                        // The String attribute is created if the element lacks it;
                                        // otherwise its value is overwritten.
                                        tItemAttribute = tItemElement.GetAttributeNode("String");
                                        if (tItemAttribute == null)
                                        {
                                            tItemElement.SetAttribute("String", sItemPair.Value);
                                        }
                                        else
                                        {
                                            tItemAttribute.Value = sItemPair.Value;
                                        }
                                    }
                                }
                                else if (sItemPair.Value != null)
                                {
                                    //存在しない
                                    tItemElement = tXmlDocument.CreateElement(sItemPair.Key);
                                    tModuleElement.AppendChild(tItemElement);
                                    tItemElement.SetAttribute("String", sItemPair.Value);
                                }
                            }
                        }
                    }
                    else
                    {
                        //モジュールが存在しない
                        tModuleElement = tXmlDocument.CreateElement(sModulePair.Key);
                        tXmlElement.AppendChild(tModuleElement);
                        foreach (KeyValuePair<String, String> sItemPair in sModulePair.Value.MyStringDictionary)
                        {
                            if (sItemPair.Value != null)
                            {
                                //設定値を有効にする
                                tSettingElement = tXmlDocument.CreateElement(sItemPair.Key);
                                tModuleElement.AppendChild(tSettingElement);
                                tSettingElement.SetAttribute("String", sItemPair.Value);
                            }
                        }
                    }
                }

                // The document is written only after all modules are merged; an exception anywhere
                // above goes to the error message without writing.
                XmlWriter tXmlWriter = XmlWriter.Create(Path);
                tXmlDocument.WriteTo(tXmlWriter);
                tXmlWriter.Close();
            }
            catch (Exception ex)
            {
                TDMessageLineWindow.ShowError(ex.Message, null);
                return false;
            }
            #endregion
            // Cleared only here, after a successful write.
            TDSetting.MyMustSave = false;
            return true;
        }

        /// <summary>
        /// Deletes the settings file only if it was loaded at startup, and clears HasLoad so a
        /// second call returns false. The in-memory modules and MustSave are unchanged, so a later
        /// save with MustSave set writes a new file.
        /// </summary>
        public static Boolean RemoveFile()
        {
            if (TDSetting.MyHasLoad == false)
            {
                return false;
            }
            if (IOFile.Delete(TDSetting.MyFilePath))
            {
                TDSetting.MyHasLoad = false;
                return true;
            }
            return false;
        }

        //---//---//---//---//---//---//---//---//---//---//

        /// <summary>
        /// 設定値の名前を無効にします。有る場合に限りtrue、無い場合はfalseを返します。
        /// </summary>
        /// <include file='Help/TDSetting.xml' path='Help/Name[@Value="RemoveItem"]/.' />
        public Boolean RemoveItem(String Name)
        {
            if (Name == null || Name == String.Empty)
            {
                return false;
            }
            // Removing the name and adding null keeps it as a marker instead of dropping it, so
            // SaveModule knows to delete the element from the file. A name not in the map returns
            // false and marks nothing.
            if (this.MyStringDictionary.Remove(Name))
            {
                this.MyStringDictionary.Add(Name, null);
                TDSetting.MyMustSave = true;
                return true;
            }
            return false;
        }

        /// <summary>
        /// 設定値に、名前の既定が存在する場合に限りtrueを返し、存在しない場合及び、値を参照出来ない場合はfalseを返します。
        /// <para>最初に設定された倍、値が無い扱いになり、falseを返します。</para>
        /// </summary>
        /// <include file='Help/TDSetting.xml' path='Help/Name[@Value="ContainsItem"]/.' />
        public Boolean ContainsItem(String Name)
        {
            String tValue = null;
            // A null marker left by RemoveItem counts as absent, the same as a name that was never
            // set.
            if (this.MyStringDictionary.TryGetValue(Name, out tValue))
            {
                if (tValue == null)
                {
                    return false;
                }
                return true;
            }
            return false;
        }

        //---//---//---//---//---//---//---//---//---//---//

        /// <include file='Help/TDSetting.xml' path='Help/Name[@Value="SetBoolean"]/.' />
        public void SetBoolean(String Name, Boolean Value)
        {
            // Each setter stores the value's string form and sets MustSave only when it differs
            // from what is stored. An identical value, such as true over a stored "True", returns
            // without marking a save.
            if (Name == null || Name == String.Empty)
            {
                return;
            }
            String tExists = null;
            String tValue = Value.ToString();
            if (this.MyStringDictionary.TryGetValue(Name, out tExists))
            {
                if (tValue == tExists)
                {
                    return;
                }
            }
            // Indexer assignment also replaces a null marker, reviving an item that RemoveItem had
            // cleared.
            this.MyStringDictionary[Name] = tValue;
            TDSetting.MyMustSave = true;
        }

        /// <include file='Help/TDSetting.xml' path='Help/Name[@Value="SetString"]/.' />
        public void SetString(String Name, String Value)
        {
            // A null value is ignored, so this setter cannot create the removal marker; only
            // RemoveItem does.
            if (Value == null)
            {
                return;
            }
            if (Name == null || Name == String.Empty)
            {
                return;
            }
            String tExists = null;
            String tValue = Value;
            if (this.MyStringDictionary.TryGetValue(Name, out tExists))
            {
                if (tValue == tExists)
                {
                    return;
                }
            }
            this.MyStringDictionary[Name] = tValue;
            TDSetting.MyMustSave = true;
        }

        /// <include file='Help/TDSetting.xml' path='Help/Name[@Value="SetChar"]/.' />
        public void SetChar(String Name, char Value)
        {
            if (Name == null || Name == String.Empty)
            {
                return;
            }
            String tExists = null;
            // Stored as a one-character string, which GetChar reads back with Char.TryParse.
            String tValue = Value.ToString();
            if (this.MyStringDictionary.TryGetValue(Name, out tExists))
            {
                if (tValue == tExists)
                {
                    return;
                }
            }
            this.MyStringDictionary[Name] = tValue;
            TDSetting.MyMustSave = true;
        }

        /// <include file='Help/TDSetting.xml' path='Help/Name[@Value="SetByte"]/.' />
        public void SetByte(String Name, Byte Value)
        {
            if (Name == null || Name == String.Empty)
            {
                return;
            }
            String tExists = null;
            String tValue = Value.ToString();
            if (this.MyStringDictionary.TryGetValue(Name, out tExists))
            {
                if (tValue == tExists)
                {
                    return;
                }
            }
            this.MyStringDictionary[Name] = tValue;
            TDSetting.MyMustSave = true;
        }

        /// <include file='Help/TDSetting.xml' path='Help/Name[@Value="SetInt32"]/.' />
        public void SetInt32(String Name, int Value)
        {
            if (Name == null || Name == String.Empty)
            {
                return;
            }
            String tExists = null;
            String tValue = Value.ToString();
            if (this.MyStringDictionary.TryGetValue(Name, out tExists))
            {
                if (tValue == tExists)
                {
                    return;
                }
            }
            this.MyStringDictionary[Name] = tValue;
            TDSetting.MyMustSave = true;
        }

        /// <include file='Help/TDSetting.xml' path='Help/Name[@Value="SetDouble"]/.' />
        public void SetDouble(String Name, Double Value)
        {
            if (Name == null || Name == String.Empty)
            {
                return;
            }
            String tExists = null;
            // This ToString and the Double.TryParse in GetDouble both use the current culture's
            // number format.
            String tValue = Value.ToString();
            if (this.MyStringDictionary.TryGetValue(Name, out tExists))
            {
                if (tValue == tExists)
                {
                    return;
                }
            }
            this.MyStringDictionary[Name] = tValue;
            TDSetting.MyMustSave = true;
        }

        /// <include file='Help/TDSetting.xml' path='Help/Name[@Value="SetUInt32"]/.' />
        public void SetUInt32(String Name, UInt32 Value)
        {
            if (Name == null || Name == String.Empty)
            {
                return;
            }
            String tExists = null;
            String tValue = Value.ToString();
            if (this.MyStringDictionary.TryGetValue(Name, out tExists))
            {
                if (tValue == tExists)
                {
                    return;
                }
            }
            this.MyStringDictionary[Name] = tValue;
            TDSetting.MyMustSave = true;
        }

        //---//---//---//---//---//---//---//---//---//---//

        /// <include file='Help/TDSetting.xml' path='Help/Name[@Value="GetBoolean"]/.' />
        public Boolean GetBoolean(String Name, Boolean DefaultValue)
        {
            // Every getter returns DefaultValue for a null or empty name, a missing item, the null
            // marker or text that does not parse, and none of them stores that default.
            if (Name == null || Name == String.Empty)
            {
                return DefaultValue;
            }
            String tBooleanString = null;
            if (this.MyStringDictionary.TryGetValue(Name, out tBooleanString))
            {
                if (tBooleanString == null)
                {
                    return DefaultValue;
                }
                Boolean tValue = false;
                // Boolean.TryParse ignores case and surrounding white space, so "true" and " True
                // " both read as true.
                if (Boolean.TryParse(tBooleanString, out tValue))
                {
                    return tValue;
                }
            }
            return DefaultValue;
        }

        /// <include file='Help/TDSetting.xml' path='Help/Name[@Value="GetString"]/.' />
        public String GetString(String Name, String DefaultValue)
        {
            if (Name == null || Name == String.Empty)
            {
                return DefaultValue;
            }
            String tString = null;
            if (this.MyStringDictionary.TryGetValue(Name, out tString))
            {
                // Unlike the other getters, any stored text is returned as is, including an empty
                // string loaded from an item with no String attribute.
                if (tString == null)
                {
                    return DefaultValue;
                }
                return tString;
            }
            return DefaultValue;
        }

        /// <include file='Help/TDSetting.xml' path='Help/Name[@Value="GetChar"]/.' />
        public char GetChar(String Name, char DefaultValue)
        {
            if (Name == null || Name == String.Empty)
            {
                return DefaultValue;
            }
            String tCharString = null;
            if (this.MyStringDictionary.TryGetValue(Name, out tCharString))
            {
                if (tCharString == null)
                {
                    return DefaultValue;
                }
                char tValue;
                // Char.TryParse succeeds only for exactly one character; "ab" or an empty string
                // yields DefaultValue.
                if (Char.TryParse(tCharString, out tValue))
                {
                    return tValue;
                }
                return DefaultValue;
            }
            return DefaultValue;
        }

        /// <include file='Help/TDSetting.xml' path='Help/Name[@Value="GetByte"]/.' />
        public Byte GetByte(String Name, Byte MinValue, Byte MaxValue, Byte DefaultValue)
        {
            // The numeric getters clamp a parsed value into MinValue..MaxValue and write the
            // clamped text back with MustSave set, so the file is corrected on the next save.
            // DefaultValue is returned as given, without a range check.
            if (Name == null || Name == String.Empty)
            {
                return DefaultValue;
            }
            String tByteString = null;
            if (this.MyStringDictionary.TryGetValue(Name, out tByteString))
            {
                if (tByteString == null)
                {
                    return DefaultValue;
                }
                Byte tValue = 0;
                // Text outside 0..255, such as "300", fails Byte.TryParse and yields DefaultValue
                // rather than MaxValue.
                if (Byte.TryParse(tByteString, out tValue))
                {
                    if (tValue < MinValue)
                    {
                        this.MyStringDictionary[Name] = MinValue.ToString();
                        TDSetting.MyMustSave = true;
                        return MinValue;
                    }
                    if (tValue > MaxValue)
                    {
                        this.MyStringDictionary[Name] = MaxValue.ToString();
                        TDSetting.MyMustSave = true;
                        return MaxValue;
                    }
                    return tValue;
                }
                return DefaultValue;
            }
            return DefaultValue;
        }

        /// <include file='Help/TDSetting.xml' path='Help/Name[@Value="GetInt32"]/.' />
        public int GetInt32(String Name, int MinValue, int MaxValue, int DefaultValue)
        {
            if (Name == null || Name == String.Empty)
            {
                return DefaultValue;
            }
            String tInt32String = null;
            if (this.MyStringDictionary.TryGetValue(Name, out tInt32String))
            {
                if (tInt32String == null)
                {
                    return DefaultValue;
                }
                int tValue = 0;
                if (Int32.TryParse(tInt32String, out tValue))
                {
                    // Example: a stored "30000" with range 200..16000 stores "16000", sets
                    // MustSave and returns 16000, while a stored "150" becomes "200".
                    if (tValue < MinValue)
                    {
                        this.MyStringDictionary[Name] = MinValue.ToString();
                        TDSetting.MyMustSave = true;
                        return MinValue;
                    }
                    if (tValue > MaxValue)
                    {
                        this.MyStringDictionary[Name] = MaxValue.ToString();
                        TDSetting.MyMustSave = true;
                        return MaxValue;
                    }
                    return tValue;
                }
                return DefaultValue;
            }
            return DefaultValue;
        }

        /// <include file='Help/TDSetting.xml' path='Help/Name[@Value="GetDouble"]/.' />
        public Double GetDouble(String Name, Double MinValue, Double MaxValue, Double DefaultValue)
        {
            if (Name == null || Name == String.Empty)
            {
                return DefaultValue;
            }
            String tDoubleString = null;
            if (this.MyStringDictionary.TryGetValue(Name, out tDoubleString))
            {
                if (tDoubleString == null)
                {
                    return DefaultValue;
                }
                Double tValue = 0;
                // A parsed NaN fails both comparisons below and is returned unclamped.
                if (Double.TryParse(tDoubleString, out tValue))
                {
                    if (tValue < MinValue)
                    {
                        this.MyStringDictionary[Name] = MinValue.ToString();
                        TDSetting.MyMustSave = true;
                        return MinValue;
                    }
                    if (tValue > MaxValue)
                    {
                        this.MyStringDictionary[Name] = MaxValue.ToString();
                        TDSetting.MyMustSave = true;
                        return MaxValue;
                    }
                    return tValue;
                }
                return DefaultValue;
            }
            return DefaultValue;
        }

        /// <include file='Help/TDSetting.xml' path='Help/Name[@Value="GetUInt32"]/.' />
        public UInt32 GetUInt32(String Name, UInt32 MinValue, UInt32 MaxValue, UInt32 DefaultValue)
        {
            if (Name == null || Name == String.Empty)
            {
                return DefaultValue;
            }
            String tUInt32String = null;
            if (this.MyStringDictionary.TryGetValue(Name, out tUInt32String))
            {
                if (tUInt32String == null)
                {
                    return DefaultValue;
                }
                UInt32 tValue = 0;
                // Negative text such as "-5" fails UInt32.TryParse and yields DefaultValue, not
                // MinValue.
                if (UInt32.TryParse(tUInt32String, out tValue))
                {
                    if (tValue < MinValue)
                    {
                        this.MyStringDictionary[Name] = MinValue.ToString();
                        TDSetting.MyMustSave = true;
                        return MinValue;
                    }
                    if (tValue > MaxValue)
                    {
                        this.MyStringDictionary[Name] = MaxValue.ToString();
                        TDSetting.MyMustSave = true;
                        return MaxValue;
                    }
                    return tValue;
                }
                return DefaultValue;
            }
            return DefaultValue;
        }
    }
}
