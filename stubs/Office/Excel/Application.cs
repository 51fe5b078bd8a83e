// Stand-in for Microsoft.Office.Interop.Excel (Excel can't be had here): the application, which holds the
// open workbooks and the reference style.
using System.Collections.Generic;

namespace Microsoft.Office.Interop.Excel
{
    public enum XlReferenceStyle
    {
        xlA1 = 1,
        xlR1C1 = -4150
    }

    public class Application
    {
        public Application()
        {
            ReferenceStyle = XlReferenceStyle.xlA1;
            Workbooks = new Workbooks(this);
        }

        /// <summary>
        /// How saved sheets head their columns: A, B, C… (xlA1) or 1, 2, 3… (xlR1C1).
        /// </summary>
        public XlReferenceStyle ReferenceStyle { get; set; }

        public Workbooks Workbooks { get; }

        /// <summary>
        /// Closes every open workbook.
        /// </summary>
        public void Quit()
        {
            foreach (var book in new List<Workbook>(Workbooks.Items))
            {
                book.Close();
            }
        }
    }

    public class Workbooks
    {
        private readonly Application _application;

        internal Workbooks(Application application)
        {
            _application = application;
        }

        internal List<Workbook> Items { get; } = new List<Workbook>();

        /// <summary>
        /// Opens a workbook file (see <see cref="Workbook.Load"/> for its format).
        /// </summary>
        public Workbook Open(string fileName)
        {
            var book = Workbook.Load(_application, fileName);
            Items.Add(book);
            return book;
        }
    }
}
