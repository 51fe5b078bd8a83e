using System.Configuration;

namespace IS.DaldeNia.UI.Common
{
    /// <summary>
    /// Options of this workplace, from the settings (App.config).
    /// </summary>
    public static class ClientOptionManager
    {
        /// <summary>
        /// Whether the values typed in are remembered for auto-completion per inspector rather than for everyone.
        /// </summary>
        public static bool UseAutoCompleteInspector
        {
            get
            {
                bool value;
                return bool.TryParse(ConfigurationManager.AppSettings["UseAutoCompleteInspector"], out value) && value;
            }
        }
    }
}
