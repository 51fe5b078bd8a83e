/*
 * Drives ExcelHelper and WordHelper against shipped templates, then reads the saved file through
 * the interop object's FullName once the helper has released it. The Excel test fixes argument
 * order: SetCell and SetCellValues take the row first, and MergeCells takes the column first. The
 * Word test checks that each named field is replaced whole and that fields with longer names next
 * to it stay untouched.
 */
using System.IO;
using System.Text.RegularExpressions;
using IS.DaldeNia.Core.Data.Consts;
using IS.DaldeNia.UI.Common.Helpers;
using IS.DaldeNia.UI.Common.ViewModels;
using Xunit;

namespace IS.DaldeNia.UI.Exam.Tests
{
    /// <summary>
    /// Printing through the Office stand-ins: a shipped template is filled and the saved output shows
    /// each written value where it was written.
    /// </summary>
    public class PrintHelperTests
    {
        [Fact]
        public void ExcelHelperWritesCellsRowFirstAndMergesColumnFirst()
        {
            object app = ExcelHelper.OpenWorkbook();
            object book = ExcelHelper.GetXlc(ReportTemplateConsts.ExamsReport2, ref app, true);
            object sheet = ExcelHelper.GetSheet(book, 1);
            // Row 2, column 5, as the R2C5 check below confirms.
            ExcelHelper.SetCell(sheet, 2, 5, "за период");
            // Rows 7 to 8 by columns 1 to 3; the second row's values land at R8C2 and R8C3.
            ExcelHelper.SetCellValues(sheet, 7, 1, 8, 3, new object[,] { { 1, "Инспекция 1", 10 }, { 2, "Инспекция 2", 20 } });
            // Columns 2 to 4 of rows 9 and 10.
            ExcelHelper.MergeCells(sheet, 2, 9, 4, 10, true);
            // Back to row first; the text goes into the merged area's top-left cell.
            ExcelHelper.SetCell(sheet, 9, 2, "Итого");
            ExcelHelper.ReleaseExcel(app, book, null, null);

            var html = File.ReadAllText(((Microsoft.Office.Interop.Excel.Workbook)book).FullName);
            // R6C2 is never written by the test, so this shows the template's own content survives
            // the fill.
            Assert.Equal("Инспекция", Cell(html, 6, 2));
            Assert.Equal("за период", Cell(html, 2, 5));
            Assert.Equal("Инспекция 2", Cell(html, 8, 2));
            Assert.Equal("20", Cell(html, 8, 3));
            Assert.Matches("<td id=\"R9C2\" colspan=\"3\" rowspan=\"2\"[^>]*>Итого</td>", html);
            Assert.DoesNotContain("id=\"R10C4\"", html);
        }

        [Fact]
        public void WordHelperPutsValuesInPlaceOfTheTemplateFields()
        {
            object app = WordHelper.OpenWorkbook();
            object document = WordHelper.GetDoc(PrintTypeConsts.PrintExamineeExamPDD, ref app, null, true);
            WordHelper.SetTemplate(document, app, "EXAM_DATE", "05.03.2014 г.");
            WordHelper.SetTemplate(document, app, "EXAMINEE_SURNAME", "Иванов");
            WordHelper.SetTemplate(document, app, "PDD_ANSWER1", "3");
            // PDD_ANSWER1 was set just before; PDD_ANSWER11 staying intact below shows neither
            // field matched as a prefix of a longer one.
            WordHelper.SetTemplate(document, app, "PDD_ANSWER10", "X");
            WordHelper.SetTemplate(document, app, "PDD_PASSED", "сдан");
            WordHelper.ReleaseWord(app, document);

            var text = File.ReadAllText(((Microsoft.Office.Interop.Word.Document)document).FullName);
            Assert.Contains("Дата экзамена: 05.03.2014 г.", text);
            // EXAM_DATE2 is left as it is, so replacing EXAM_DATE matches only the whole field
            // name.
            Assert.Contains("Дата EXAM_DATE2.", text);
            Assert.Contains("Экзаменуемый: Иванов EXAMINEE_NAME", text);
            Assert.Contains("Ответ экзаменуемого:  3 | PDD_ANSWER2 |", text);
            Assert.Contains("PDD_ANSWER9 | X | PDD_ANSWER11", text);
            Assert.Contains("Результат: сдан", text);
        }

        /// <summary>
        /// Same cell lookup as in the report tests: lazy match up to the first closing tag, failing
        /// with the coordinates.
        /// </summary>
        private static string Cell(string html, int row, int column)
        {
            var match = Regex.Match(html, "<td id=\"R" + row + "C" + column + "\"[^>]*>(.*?)</td>");
            Assert.True(match.Success, "no cell R" + row + "C" + column);
            return match.Groups[1].Value;
        }
    }
}
