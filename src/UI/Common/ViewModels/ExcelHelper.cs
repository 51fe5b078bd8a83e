using System;
using System.Drawing;
using System.IO;
using IS.DaldeNia.UI.Common.Helpers;
using Microsoft.Office.Interop.Excel;

namespace IS.DaldeNia.UI.Common.ViewModels
{
    /// <summary>
    /// Excel printing: a template workbook from the templates folder is filled through Excel and saved
    /// into the output folder. Rows and columns are 1-based. SetCell, SetCellValues, AddRows,
    /// MakeTableAtRange and the format setters take the row first; MergeCells, MergeCellsAutoSize,
    /// MergeColumnAutoSize and AutoSizeRange take the column first.
    /// </summary>
    public static class ExcelHelper
    {
        public const int XL_FIRST_ROW = 1;

        public const int XL_FIRST_COLUMN = 1;

        /// <summary>
        /// The width in columns of the exam card's table.
        /// </summary>
        public const int XL_MAXCOLUMN = 22;

        /// <summary>
        /// True when printing runs without a window message loop (a service or another host without a
        /// user), so a failure cannot be shown to anyone and is thrown instead. Mono clears MessageLoop when
        /// any modal loop (a dialog, a message box) ends, so an open window counts as a user too.
        /// </summary>
        public static bool IsService
        {
            get { return !System.Windows.Forms.Application.MessageLoop && System.Windows.Forms.Application.OpenForms.Count == 0; }
        }

        /// <summary>
        /// Starts Excel.
        /// </summary>
        public static Application OpenWorkbook()
        {
            return new Application();
        }

        /// <summary>
        /// Opens the template <paramref name="templateName"/> of the templates folder in Excel, starting
        /// Excel when <paramref name="app"/> is null. With <paramref name="r1c1"/> Excel is switched to
        /// the R1C1 reference style, which the caller restores before release. Null when there is no
        /// such template.
        /// </summary>
        public static Workbook GetXlc(string templateName, ref object app, bool r1c1 = false)
        {
            var application = (Application)app;
            var book = GetXlc(templateName, ref application, r1c1);
            app = application;
            return book;
        }

        /// <inheritdoc cref="GetXlc(string, ref object, bool)"/>
        public static Workbook GetXlc(string templateName, ref Application app, bool r1c1 = false)
        {
            if (app == null)
            {
                app = OpenWorkbook();
            }
            var path = Path.Combine(ClientOptionManager.TemplatesFolder, templateName);
            if (!File.Exists(path))
            {
                Console.WriteLine("Excel: нет шаблона " + path);
                return null;
            }
            if (r1c1)
            {
                app.ReferenceStyle = XlReferenceStyle.xlR1C1;
            }
            return app.Workbooks.Open(path);
        }

        /// <summary>
        /// The workbook's sheet at <paramref name="index"/>, counted from 1.
        /// </summary>
        public static Worksheet GetSheet(object book, int index = 1)
        {
            return ((Workbook)book).Worksheets[index - 1];
        }

        public static void SetCell(object sheet, int row, int column, string value)
        {
            Cell(sheet, row, column).Value = value;
        }

        /// <summary>
        /// Writes the array into the range from its top-left cell; a null element empties its cell.
        /// </summary>
        public static void SetCellValues(object sheet, int row1, int column1, int row2, int column2, object[,] values)
        {
            Area(sheet, row1, column1, row2, column2).Value = values;
        }

        /// <summary>
        /// Writes the whole array with its top-left element at (<paramref name="row"/>, <paramref name="column"/>).
        /// </summary>
        public static void SetCellValues(object sheet, int row, int column, object[,] values)
        {
            SetCellValues(sheet, row, column, row + values.GetLength(0) - 1, column + values.GetLength(1) - 1, values);
        }

        /// <summary>
        /// Frames the range as a table: a line around every cell, or with <paramref name="insideLines"/>
        /// false only around the range. With <paramref name="boldFirstRow"/> its first row is a bold
        /// heading.
        /// </summary>
        public static void MakeTableAtRange(object sheet, int row1, int column1, int row2, int column2, bool boldFirstRow, bool insideLines = true)
        {
            var range = Area(sheet, row1, column1, row2, column2);
            if (insideLines)
            {
                range.BorderGrid();
            }
            else
            {
                range.BorderAround();
            }
            if (boldFirstRow)
            {
                Area(sheet, range.Row, range.Column, range.Row, range.LastColumn).Font.Bold = true;
            }
        }

        /// <summary>
        /// Merges the range (column first); with <paramref name="center"/> its text is centred.
        /// </summary>
        public static void MergeCells(object sheet, int column1, int row1, int column2, int row2, bool center = false)
        {
            var range = Area(sheet, row1, column1, row2, column2);
            range.Merge();
            if (center)
            {
                range.HorizontalAlignment = XlHAlign.xlHAlignCenter;
                range.VerticalAlignment = XlVAlign.xlVAlignCenter;
            }
        }

        /// <summary>
        /// Merges the range (column first), aligns its text and wraps it, and lets its rows take the
        /// height of the text.
        /// </summary>
        public static void MergeCellsAutoSize(object sheet, int column1, int row1, int column2, int row2, XlHAlign alignment)
        {
            var range = Area(sheet, row1, column1, row2, column2);
            range.Merge();
            range.HorizontalAlignment = alignment;
            range.WrapText = true;
            range.AutoFitRows();
        }

        /// <inheritdoc cref="MergeCellsAutoSize(object, int, int, int, int, XlHAlign)"/>
        public static void MergeCellsAutoSize(object sheet, int column1, int row1, int column2, int row2, int alignment)
        {
            MergeCellsAutoSize(sheet, column1, row1, column2, row2, (XlHAlign)alignment);
        }

        /// <summary>
        /// Merges one column over rows <paramref name="row1"/> to <paramref name="row2"/>, wraps its
        /// text and lets the rows take the height of the text.
        /// </summary>
        public static void MergeColumnAutoSize(object sheet, int column, int row1, int row2)
        {
            var range = Area(sheet, row1, column, row2, column);
            range.Merge();
            range.WrapText = true;
            range.AutoFitRows();
        }

        /// <summary>
        /// Inserts rows <paramref name="row1"/> to <paramref name="row2"/>, pushing the rows from
        /// <paramref name="row1"/> down; over the given columns the new rows copy the format of the
        /// template row pushed down.
        /// </summary>
        public static void AddRows(object sheet, int row1, int column1, int row2, int column2)
        {
            Area(sheet, row1, column1, row2, column2).Insert();
        }

        /// <summary>
        /// Fits the range (column first) to its text: the rows' heights with <paramref name="rows"/>,
        /// the columns' widths with <paramref name="columns"/>.
        /// </summary>
        public static void AutoSizeRange(object sheet, int column1, int row1, int column2, int row2, bool rows, bool columns)
        {
            var range = Area(sheet, row1, column1, row2, column2);
            if (rows)
            {
                range.AutoFitRows();
            }
            if (columns)
            {
                range.AutoFitColumns();
            }
        }

        /// <summary>
        /// Sets the height in points of the cell's row.
        /// </summary>
        public static void SetCellHeight(object sheet, int row, int column, double height)
        {
            Cell(sheet, row, column).RowHeight = height;
        }

        public static void SetCellFontSize(object sheet, int row, int column, int size)
        {
            Cell(sheet, row, column).Font.Size = size;
        }

        public static void SetCellBold(object sheet, int row, int column)
        {
            Cell(sheet, row, column).Font.Bold = true;
        }

        public static void SetCellAlignmentTop(object sheet, int row, int column)
        {
            Cell(sheet, row, column).VerticalAlignment = XlVAlign.xlVAlignTop;
        }

        public static void SetCellAlignmentBottom(object sheet, int row, int column)
        {
            Cell(sheet, row, column).VerticalAlignment = XlVAlign.xlVAlignBottom;
        }

        public static void SetCellAlignmentLeft(object sheet, int row, int column)
        {
            Cell(sheet, row, column).HorizontalAlignment = XlHAlign.xlHAlignLeft;
        }

        public static void SetCellAlignmentRight(object sheet, int row, int column)
        {
            Cell(sheet, row, column).HorizontalAlignment = XlHAlign.xlHAlignRight;
        }

        /// <summary>
        /// Centres the text of the range both ways.
        /// </summary>
        public static void SetCellsAlignmentCenter(object sheet, int row1, int column1, int row2, int column2)
        {
            var range = Area(sheet, row1, column1, row2, column2);
            range.HorizontalAlignment = XlHAlign.xlHAlignCenter;
            range.VerticalAlignment = XlVAlign.xlVAlignCenter;
        }

        public static void WrapText(object sheet, int row1, int column1, int row2, int column2)
        {
            Area(sheet, row1, column1, row2, column2).WrapText = true;
        }

        public static void SetCellBackgroundColor(object sheet, int row1, int column1, int row2, int column2, Color color)
        {
            Area(sheet, row1, column1, row2, column2).Interior.Color = color;
        }

        /// <summary>
        /// Saves the workbook, when there is one, into the output folder, as <paramref name="fileName"/>
        /// or else under the template's name and the time, with <paramref name="title"/>, and closes Excel.
        /// </summary>
        public static void ReleaseExcel(object app, object book, string fileName = null, string title = null)
        {
            var workbook = (Workbook)book;
            if (workbook != null)
            {
                workbook.Title = title;
                workbook.SaveAs(fileName != null
                    ? Path.ChangeExtension(Path.Combine(ClientOptionManager.OutputFolder, fileName), ".html")
                    : PrintHelper.NewOutputPath(workbook.Name, ".html"));
            }
            ((Application)app).Quit();
        }

        private static Range Cell(object sheet, int row, int column)
        {
            return ((Worksheet)sheet).Cells(row, column);
        }

        private static Range Area(object sheet, int row1, int column1, int row2, int column2)
        {
            return ((Worksheet)sheet).Range(row1, column1, row2, column2);
        }
    }
}
