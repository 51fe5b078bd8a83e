// Stand-in for Microsoft.Office.Interop.Excel (Excel can't be had here): a workbook held in memory, read
// from a plain XML file and saved as an HTML page.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml.Linq;

namespace Microsoft.Office.Interop.Excel
{
    public class Workbook
    {
        private readonly List<Worksheet> _worksheets;

        private Workbook(Application application, string fullName, List<Worksheet> worksheets)
        {
            Application = application;
            FullName = fullName;
            _worksheets = worksheets;
        }

        public Application Application { get; }

        /// <summary>
        /// The file the workbook was opened from, or last saved to.
        /// </summary>
        public string FullName { get; private set; }

        public string Name
        {
            get { return Path.GetFileName(FullName); }
        }

        /// <summary>
        /// The saved page's title; the workbook's name when empty.
        /// </summary>
        public string Title { get; set; }

        /// <summary>
        /// The sheets in order (index 0 is the first sheet).
        /// </summary>
        public IReadOnlyList<Worksheet> Worksheets
        {
            get { return _worksheets; }
        }

        /// <summary>
        /// Reads a workbook file: UTF-8 XML, <c>&lt;workbook&gt;</c> holding one
        /// <c>&lt;sheet name="…"&gt;</c> per sheet, each holding
        /// <c>&lt;cell row="1" column="1"&gt;text&lt;/cell&gt;</c> elements (1-based).
        /// </summary>
        internal static Workbook Load(Application application, string fileName)
        {
            var sheets = new List<Worksheet>();
            foreach (var sheetElement in XDocument.Load(fileName).Root.Elements("sheet"))
            {
                var sheet = new Worksheet { Name = (string)sheetElement.Attribute("name") };
                foreach (var cell in sheetElement.Elements("cell"))
                {
                    sheet.Cells((int)cell.Attribute("row"), (int)cell.Attribute("column")).Value = cell.Value;
                }
                sheets.Add(sheet);
            }
            return new Workbook(application, Path.GetFullPath(fileName), sheets);
        }

        /// <summary>
        /// Writes the workbook as an HTML page, one table per sheet with Excel's row and column
        /// headings, and logs the file's path.
        /// </summary>
        public void SaveAs(string fileName)
        {
            var title = Worksheet.Html(string.IsNullOrEmpty(Title) ? Name : Title);
            var html = new StringBuilder();
            html.AppendLine("<!DOCTYPE html>");
            html.AppendLine("<html><head><meta charset=\"utf-8\"><title>" + title + "</title>");
            html.AppendLine("<style>table{border-collapse:collapse;font-family:Calibri,sans-serif;font-size:11pt} th{background:#eee;border:1px solid #ccc;font-weight:normal;color:#666} td{padding:1px 4px;vertical-align:bottom;white-space:nowrap}</style>");
            html.AppendLine("</head><body>");
            foreach (var sheet in _worksheets)
            {
                sheet.WriteHtml(html, Application.ReferenceStyle);
            }
            html.AppendLine("</body></html>");
            File.WriteAllText(fileName, html.ToString(), new UTF8Encoding(false));
            FullName = Path.GetFullPath(fileName);
            Console.WriteLine("Excel: книга сохранена: " + FullName);
        }

        public void Close()
        {
            Application.Workbooks.Items.Remove(this);
        }
    }
}
