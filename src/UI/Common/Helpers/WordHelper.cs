using System;
using System.IO;
using System.Linq;
using Microsoft.Office.Interop.Word;

namespace IS.DaldeNia.UI.Common.Helpers
{
    /// <summary>
    /// Word printing: a template document from the templates folder, whose text holds the names of its
    /// fields, is opened through Word, its fields are filled, and the result is saved into the output
    /// folder.
    /// </summary>
    public static class WordHelper
    {
        /// <summary>
        /// Starts Word.
        /// </summary>
        public static object OpenWorkbook()
        {
            return new Application();
        }

        /// <summary>
        /// Opens the template <paramref name="templateName"/> of the templates folder (of
        /// <paramref name="templatesFolder"/> when given) in Word, starting Word when
        /// <paramref name="wordApp"/> is null; with <paramref name="visible"/> Word is shown to the user.
        /// Null when there is no such template.
        /// </summary>
        public static object GetDoc(string templateName, ref object wordApp, string templatesFolder = null, bool visible = false)
        {
            var application = (Application)wordApp ?? new Application();
            wordApp = application;
            if (visible)
            {
                application.Visible = true;
            }
            var path = Path.Combine(templatesFolder ?? ClientOptionManager.TemplatesFolder, templateName);
            if (!File.Exists(path))
            {
                Console.WriteLine("Word: нет шаблона " + path);
                return null;
            }
            return application.Documents.Open(path);
        }

        /// <summary>
        /// Puts <paramref name="value"/> in place of the field <paramref name="fieldName"/> of the
        /// document opened in <paramref name="wordApp"/>: every occurrence of the name as a whole word, so
        /// "EXAM_DATE" leaves "EXAM_DATE2" alone; "" takes the field out of the printout. Without a
        /// document (no template) there is nothing to fill.
        /// </summary>
        public static void SetTemplate(object document, object wordApp, string fieldName, string value)
        {
            if (document != null)
            {
                ((Document)document).Content.Find.Execute(fieldName, true, value ?? string.Empty);
            }
        }

        /// <summary>
        /// Saves the document (without one, every document open in Word) into the output folder under
        /// its template's name and the time, and lets Word go: a Word shown to the user keeps the
        /// documents open for them, a hidden one quits.
        /// </summary>
        public static void ReleaseWord(object wordApp, object document = null)
        {
            var application = (Application)wordApp;
            var documents = document != null ? new[] { (Document)document } : application.Documents.ToArray();
            foreach (var printed in documents)
            {
                printed.SaveAs(PrintHelper.NewOutputPath(printed.Name, ".txt"));
            }
            if (!application.Visible)
            {
                application.Quit();
            }
        }
    }
}
