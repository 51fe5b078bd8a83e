using System;
using System.IO;
using IS.DaldeNia.Core.Data.Consts;

namespace IS.DaldeNia.UI.Common.Helpers
{
    /// <summary>
    /// What Word and Excel printing share.
    /// </summary>
    public static class PrintHelper
    {
        /// <summary>
        /// Stops a print form that has no Open Office template: for a service, which cannot show a
        /// message, with the failed load; for a user, with the form being unsupported.
        /// </summary>
        public static void NotLoadTemplateInOpenOffice(bool isService)
        {
            if (isService)
            {
                throw new Exception("Включена печать в Open Office. Не удалось загрузить шаблон!");
            }
            throw new Exception(PrintTypeConsts.UnsupportedOpenOffice);
        }

        /// <summary>
        /// A new file of the output folder named after <paramref name="name"/> (without its extension)
        /// and the time, with <paramref name="extension"/>.
        /// </summary>
        internal static string NewOutputPath(string name, string extension)
        {
            var stem = Path.Combine(ClientOptionManager.OutputFolder, Path.GetFileNameWithoutExtension(name) + "_" + DateTime.Now.ToString("yyyyMMdd_HHmmss"));
            var path = stem + extension;
            for (var i = 2; File.Exists(path); i++)
            {
                path = stem + "_" + i + extension;
            }
            return path;
        }
    }
}
