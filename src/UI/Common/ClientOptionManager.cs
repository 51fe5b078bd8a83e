using System;
using System.Configuration;
using System.IO;

namespace IS.DaldeNia.UI.Common
{
    /// <summary>
    /// This client's options, read from the program's settings (App.config, appSettings). A yes/no
    /// option is on only when its value is "true".
    /// </summary>
    public static class ClientOptionManager
    {
        /// <summary>
        /// The print templates in use: "1" FlexCel, "2" Open Office.
        /// </summary>
        public static string TemplatesType
        {
            get { return ConfigurationManager.AppSettings["TemplatesType"]; }
        }

        /// <summary>
        /// Whether the values offered for auto-completion are kept per inspector.
        /// </summary>
        public static bool UseAutoCompleteInspector
        {
            get { return IsOn("UseAutoCompleteInspector"); }
        }

        /// <summary>
        /// Whether commas are left out of the places and addresses printed on certificates.
        /// </summary>
        public static bool RemoveCommas
        {
            get { return IsOn("RemoveCommas"); }
        }

        /// <summary>
        /// Whether the head of the inspectorate, not the inspector, signs the printed certificates.
        /// </summary>
        public static bool IsPrintFIODirectorInUTM
        {
            get { return IsOn("IsPrintFIODirectorInUTM"); }
        }

        /// <summary>
        /// Whether a laminating pouch is issued with each certificate.
        /// </summary>
        public static bool IsIssueLamBag
        {
            get { return IsOn("IsIssueLamBag"); }
        }

        /// <summary>
        /// Whether certificates carry the full address; otherwise only region, district and city.
        /// </summary>
        public static bool FullAddressInCertificate
        {
            get { return IsOn("FullAddressInCertificate"); }
        }

        /// <summary>
        /// The folder of the print templates (setting TemplatesFolder, relative to the program's folder).
        /// </summary>
        public static string TemplatesFolder
        {
            get { return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, ConfigurationManager.AppSettings["TemplatesFolder"]); }
        }

        /// <summary>
        /// The folder the printed forms and reports are written to (setting OutputFolder, relative to
        /// the program's folder); created when missing.
        /// </summary>
        public static string OutputFolder
        {
            get
            {
                var folder = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, ConfigurationManager.AppSettings["OutputFolder"]);
                Directory.CreateDirectory(folder);
                return folder;
            }
        }

        private static bool IsOn(string key)
        {
            bool value;
            return bool.TryParse(ConfigurationManager.AppSettings[key], out value) && value;
        }
    }
}
