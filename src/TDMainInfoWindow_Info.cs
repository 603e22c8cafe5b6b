/*
 * Carries the options a caller passes to TDMainInfoWindow.ShowDialog. UseDefault chooses between
 * the built-in info panels and the single mail panel. The manufacturer, mail address and web
 * address replace built-in values only when they are not empty, and the whole object is handed to
 * the setting panel.
 */
using System.Collections.Generic;

namespace TDDrawUser
{
    public class TDMainInfoFileExtension
    {
        public string Name;
        public string Extension;
        public string Description;
        public TDMainInfoFileExtension(string Name, string Extension, string Description)
        {
            this.Name = Name;
            this.Extension = Extension;
            this.Description = Description;
        }
    }
    public class TDMainInfoArgs
    {
        public bool UseDefault;
        public string Manufacturer;
        public string MailAddress;
        public string InternetAdress;
        public string ProgramName;
        public string ProgramGuid;
        public List<TDMainInfoFileExtension> FileExtensionList;
        public TDMainInfoArgs(bool UseDefault)
        {
            this.UseDefault = UseDefault;
        }
        public void AddProgramInfo(string ProgramName, string ProgramGuid)
        {
            this.ProgramName = ProgramName;
            this.ProgramGuid = ProgramGuid;
        }
        /// <summary>
        /// The list is created on the first add, so it stays null when no extension is added.
        /// Entries are appended in call order and duplicates are not checked.
        /// </summary>
        public void AddFileExtension(string Name, string Extension, string Description)
        {
            if (FileExtensionList == null)
            {
                FileExtensionList = new List<TDMainInfoFileExtension>();
            }
            FileExtensionList.Add(new TDMainInfoFileExtension(Name, Extension, Description));
        }
    }
}
