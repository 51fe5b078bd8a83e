/*
 * Lays out and fills driver certificates, one block of rows per certificate, on the first sheet of
 * an Excel template through the ExcelHelper and ReportHelper wrappers. The method captures the
 * application's cell reference style and opens the template. Then, for each certificate in list
 * order, it merges cells and sets row heights for a block starting at row yy * br + 1. It centres
 * the whole block, then writes the person's data, the address lines, dates, categories and region
 * code, overriding alignment where needed. Finally it restores the reference style and hands the
 * Excel objects to ReleaseExcel.
 */
using IS.DaldeNia.Core.Data.Consts;
using IS.DaldeNia.UI.Common.ViewModels;
using System.Collections.Generic;
using System.Windows.Forms;

namespace IS.DaldeNia.UI.Exam.ViewModels
{
    public partial class ExamProtocolReportManager
    {
        /// <summary>
        /// Certificates are written in list order, so the k-th element (from zero) starts at row k
        /// * br + 1. An empty list creates no blocks, but the workbook is still opened and
        /// released. removeCommas is only passed on to ReportHelper.RemoveCommas for the birth
        /// place and the three address lines. currentRegionCode is printed in each block's rows 2
        /// and 28.
        /// </summary>
        public static void PrintCertificateOnGroup(List<CertificateForPrintView> list, int CountRowRemoveMoving, byte currentRegionCode, bool removeCommas)
        {
            // Base row stride between the starts of consecutive certificate blocks, before the
            // correction below.
            const int n = 73; //общее количество строчек заполнения  в одном свидетельстве
            // Zero-based index of the certificate being written; each block's rows are addressed
            // as yy * br plus a fixed row number from 1 to 29.
            int yy = 0;
            // The stride shrinks by CountRowRemoveMoving: 0 gives 73, 3 gives 70, and -2 gives 75.
            // With 3, the third certificate (yy = 2) starts at row 141. Keep the value below 73,
            // because br of 0 or less puts later blocks on or above earlier ones.
            int br = n + (CountRowRemoveMoving * -1);  // на каждое перемещение раздела организации вносим корректировку на высоту (1-е перемещаемая строка + кол-во организаций к переносу 1-я перемещаемая)

            // The Excel handles are held as object and cast to the Interop types only where the
            // reference style is read or written.
            object oApp = null;
            object oXlBook = null;
            object oXlSheetNew = null;
            object rStyleOld = null;

            // The reference style is read right after the application is obtained, before the
            // template is loaded, so the value restored at the end is the one that was in effect
            // before printing.
            oApp = ExcelHelper.OpenWorkbook();
            // When OpenWorkbook returns null, rStyleOld stays null and the restore step at the end
            // is skipped.
            if (oApp != null)
            {
                rStyleOld = ((Microsoft.Office.Interop.Excel.Application)oApp).ReferenceStyle;
            }
            // oApp is passed by ref, so GetXlc may replace the application object; the later cast
            // and ReleaseExcel use whatever it leaves there.
            oXlBook = ExcelHelper.GetXlc(PrintTypeConsts.PrintCertificateOnGroupNew, ref oApp, true);
            // Every certificate block is written to sheet 1.
            oXlSheetNew = ExcelHelper.GetSheet(oXlBook, 1);
            object oXlSheetNew2 = ExcelHelper.GetSheet(oXlBook, 2);
            // Each iteration formats rows 1–28 of its block, with columns 1 and 19 reaching row
            // 29, before writing any values. The centring applied afterwards covers rows 1–28 and
            // columns 1–18.
            foreach (var print in list)
            {
                // In MergeCells the block offset is added to the third and fifth arguments, so
                // those are the row bounds and the second and fourth are columns. SetCell,
                // SetCellHeight and the alignment calls take the row first.
                ExcelHelper.MergeCells(oXlSheetNew, 1, (yy * br) + 2, 1, (yy * br) + 29, true);

                ExcelHelper.MergeCells(oXlSheetNew, 19, (yy * br) + 2, 19, (yy * br) + 29, true);

                // Row heights are set one row at a time because every block begins at a new
                // offset; the heights and merges repeat identically for every certificate.
                ExcelHelper.SetCellHeight(oXlSheetNew, (yy * br) + 1, 1, 17.25);

                // Row 2 of the block: the region code is written into column 4, the left cell of
                // the 4–5 merge.
                ExcelHelper.MergeCells(oXlSheetNew, 14, (yy * br) + 2, 17, (yy * br) + 2, true);
                ExcelHelper.MergeCells(oXlSheetNew, 2, (yy * br) + 2, 3, (yy * br) + 2, true);
                ExcelHelper.MergeCells(oXlSheetNew, 4, (yy * br) + 2, 5, (yy * br) + 2, true);
                ExcelHelper.MergeCells(oXlSheetNew, 6, (yy * br) + 2, 11, (yy * br) + 2, true);
                ExcelHelper.SetCellHeight(oXlSheetNew, (yy * br) + 2, 1, 25.5);

                // Row 3: the surname goes into column 5, the left cell of the 5–11 merge. Almost
                // every row from 2 to 21 also merges columns 14–16 (columns 14–17 in row 2) for
                // the right-hand column.
                ExcelHelper.MergeCells(oXlSheetNew, 14, (yy * br) + 3, 16, (yy * br) + 3, true);
                ExcelHelper.MergeCells(oXlSheetNew, 2, (yy * br) + 3, 4, (yy * br) + 3, true);
                ExcelHelper.MergeCells(oXlSheetNew, 5, (yy * br) + 3, 11, (yy * br) + 3, true);
                ExcelHelper.SetCellHeight(oXlSheetNew, (yy * br) + 3, 1, 20.25);

                ExcelHelper.MergeCells(oXlSheetNew, 14, (yy * br) + 4, 16, (yy * br) + 4, true);
                ExcelHelper.MergeCells(oXlSheetNew, 3, (yy * br) + 4, 11, (yy * br) + 4, true);
                ExcelHelper.SetCellHeight(oXlSheetNew, (yy * br) + 4, 1, 17.25);

                ExcelHelper.MergeCells(oXlSheetNew, 14, (yy * br) + 5, 16, (yy * br) + 5, true);
                ExcelHelper.MergeCells(oXlSheetNew, 2, (yy * br) + 5, 4, (yy * br) + 5, true);
                ExcelHelper.MergeCells(oXlSheetNew, 5, (yy * br) + 5, 11, (yy * br) + 5, true);
                // These vertical merges in columns 14, 17 and 18 join rows 4–5. The same pattern
                // recurs for rows 6–8, 10–11, 12–14, 15–16, 17–18 and 20–21, and the category
                // values in column 18 are written to the top row of each group, because a merged
                // range shows its top-left cell.
                ExcelHelper.MergeCells(oXlSheetNew, 14, (yy * br) + 4, 14, (yy * br) + 5, true);
                ExcelHelper.MergeCells(oXlSheetNew, 17, (yy * br) + 4, 17, (yy * br) + 5, true);
                ExcelHelper.MergeCells(oXlSheetNew, 18, (yy * br) + 4, 18, (yy * br) + 5, true);
                ExcelHelper.SetCellHeight(oXlSheetNew, (yy * br) + 5, 1, 16.5);

                // Rows 6–7: the birth date is written to column 10, which is merged across columns
                // 10–11 in both rows and then vertically.
                ExcelHelper.MergeCells(oXlSheetNew, 2, (yy * br) + 6, 9, (yy * br) + 6, true);
                ExcelHelper.MergeCells(oXlSheetNew, 10, (yy * br) + 6, 11, (yy * br) + 6, true);

                ExcelHelper.MergeCells(oXlSheetNew, 14, (yy * br) + 6, 16, (yy * br) + 6, true);
                ExcelHelper.SetCellHeight(oXlSheetNew, (yy * br) + 6, 1, 7.5);

                ExcelHelper.MergeCells(oXlSheetNew, 2, (yy * br) + 7, 9, (yy * br) + 7, true);
                ExcelHelper.MergeCells(oXlSheetNew, 10, (yy * br) + 7, 11, (yy * br) + 7, true);

                ExcelHelper.MergeCells(oXlSheetNew, 14, (yy * br) + 7, 16, (yy * br) + 7, true);

                ExcelHelper.MergeCells(oXlSheetNew, 2, (yy * br) + 6, 2, (yy * br) + 7, true);

                ExcelHelper.MergeCells(oXlSheetNew, 10, (yy * br) + 6, 10, (yy * br) + 7, true);
                ExcelHelper.SetCellHeight(oXlSheetNew, (yy * br) + 7, 1, 9);

                // Row 8: the birth place spans columns 2–11.
                ExcelHelper.MergeCells(oXlSheetNew, 2, (yy * br) + 8, 11, (yy * br) + 8, true);

                ExcelHelper.MergeCells(oXlSheetNew, 14, (yy * br) + 8, 16, (yy * br) + 8, true);
                ExcelHelper.MergeCells(oXlSheetNew, 14, (yy * br) + 6, 14, (yy * br) + 8, true);
                ExcelHelper.MergeCells(oXlSheetNew, 17, (yy * br) + 6, 17, (yy * br) + 8, true);
                ExcelHelper.MergeCells(oXlSheetNew, 18, (yy * br) + 6, 18, (yy * br) + 8, true);
                ExcelHelper.SetCellHeight(oXlSheetNew, (yy * br) + 8, 1, 19.5);

                // Rows 9–10: the first address line is written to column 9, which is merged
                // vertically over both rows.
                ExcelHelper.MergeCells(oXlSheetNew, 2, (yy * br) + 9, 8, (yy * br) + 9, true);
                ExcelHelper.MergeCells(oXlSheetNew, 14, (yy * br) + 9, 16, (yy * br) + 9, true);

                ExcelHelper.SetCellHeight(oXlSheetNew, (yy * br) + 9, 1, 7.5);


                ExcelHelper.MergeCells(oXlSheetNew, 2, (yy * br) + 10, 8, (yy * br) + 10, true);
                ExcelHelper.MergeCells(oXlSheetNew, 9, (yy * br) + 10, 11, (yy * br) + 10, true);

                ExcelHelper.MergeCells(oXlSheetNew, 14, (yy * br) + 10, 16, (yy * br) + 10, true);

                ExcelHelper.MergeCells(oXlSheetNew, 2, (yy * br) + 9, 2, (yy * br) + 10, true);

                ExcelHelper.MergeCells(oXlSheetNew, 9, (yy * br) + 9, 9, (yy * br) + 10, true);
                ExcelHelper.SetCellHeight(oXlSheetNew, (yy * br) + 10, 1, 8.25);


                // Rows 11 and 12 hold the second and third address lines in columns 2–10.
                ExcelHelper.MergeCells(oXlSheetNew, 2, (yy * br) + 11, 10, (yy * br) + 11, true);

                ExcelHelper.MergeCells(oXlSheetNew, 14, (yy * br) + 11, 16, (yy * br) + 11, true);

                ExcelHelper.MergeCells(oXlSheetNew, 14, (yy * br) + 10, 14, (yy * br) + 11, true);
                ExcelHelper.MergeCells(oXlSheetNew, 17, (yy * br) + 10, 17, (yy * br) + 11, true);
                ExcelHelper.MergeCells(oXlSheetNew, 18, (yy * br) + 10, 18, (yy * br) + 11, true);
                ExcelHelper.SetCellHeight(oXlSheetNew, (yy * br) + 11, 1, 21);

                ExcelHelper.MergeCells(oXlSheetNew, 2, (yy * br) + 12, 10, (yy * br) + 12, true);

                ExcelHelper.MergeCells(oXlSheetNew, 14, (yy * br) + 12, 16, (yy * br) + 12, true);
                ExcelHelper.SetCellHeight(oXlSheetNew, (yy * br) + 12, 1, 12.75);


                ExcelHelper.MergeCells(oXlSheetNew, 2, (yy * br) + 13, 10, (yy * br) + 13, true);

                ExcelHelper.MergeCells(oXlSheetNew, 14, (yy * br) + 13, 16, (yy * br) + 13, true);

                ExcelHelper.MergeCells(oXlSheetNew, 2, (yy * br) + 12, 2, (yy * br) + 13, true);
                ExcelHelper.SetCellHeight(oXlSheetNew, (yy * br) + 13, 1, 6);


                ExcelHelper.MergeCells(oXlSheetNew, 2, (yy * br) + 14, 10, (yy * br) + 14, true);
                ExcelHelper.MergeCells(oXlSheetNew, 14, (yy * br) + 14, 16, (yy * br) + 14, true);
                ExcelHelper.MergeCells(oXlSheetNew, 14, (yy * br) + 12, 14, (yy * br) + 14, true);
                ExcelHelper.MergeCells(oXlSheetNew, 17, (yy * br) + 12, 17, (yy * br) + 14, true);
                ExcelHelper.MergeCells(oXlSheetNew, 18, (yy * br) + 12, 18, (yy * br) + 14, true);
                ExcelHelper.SetCellHeight(oXlSheetNew, (yy * br) + 14, 1, 6);


                ExcelHelper.MergeCells(oXlSheetNew, 2, (yy * br) + 15, 10, (yy * br) + 15, true);
                ExcelHelper.MergeCells(oXlSheetNew, 2, (yy * br) + 14, 2, (yy * br) + 15, true);

                ExcelHelper.MergeCells(oXlSheetNew, 14, (yy * br) + 15, 16, (yy * br) + 15, true);
                ExcelHelper.SetCellHeight(oXlSheetNew, (yy * br) + 15, 1, 8.25);


                ExcelHelper.MergeCells(oXlSheetNew, 2, (yy * br) + 16, 10, (yy * br) + 16, true);

                ExcelHelper.MergeCells(oXlSheetNew, 14, (yy * br) + 16, 16, (yy * br) + 16, true);

                ExcelHelper.MergeCells(oXlSheetNew, 14, (yy * br) + 15, 14, (yy * br) + 16, true);
                ExcelHelper.MergeCells(oXlSheetNew, 17, (yy * br) + 15, 17, (yy * br) + 16, true);
                ExcelHelper.MergeCells(oXlSheetNew, 18, (yy * br) + 15, 18, (yy * br) + 16, true);
                ExcelHelper.SetCellHeight(oXlSheetNew, (yy * br) + 16, 1, 16.5);

                ExcelHelper.MergeCells(oXlSheetNew, 2, (yy * br) + 17, 10, (yy * br) + 17, true);

                ExcelHelper.MergeCells(oXlSheetNew, 14, (yy * br) + 17, 16, (yy * br) + 17, true);
                ExcelHelper.SetCellHeight(oXlSheetNew, (yy * br) + 17, 1, 16.5);


                ExcelHelper.MergeCells(oXlSheetNew, 2, (yy * br) + 18, 10, (yy * br) + 18, true);
                ExcelHelper.MergeCells(oXlSheetNew, 2, (yy * br) + 17, 2, (yy * br) + 18, true);

                ExcelHelper.MergeCells(oXlSheetNew, 14, (yy * br) + 18, 16, (yy * br) + 18, true);

                ExcelHelper.MergeCells(oXlSheetNew, 14, (yy * br) + 17, 14, (yy * br) + 18, true);
                ExcelHelper.MergeCells(oXlSheetNew, 17, (yy * br) + 17, 17, (yy * br) + 18, true);
                ExcelHelper.MergeCells(oXlSheetNew, 18, (yy * br) + 17, 18, (yy * br) + 18, true);
                // Row 18 is set to 2.25, which leaves only a thin gap between rows 17 and 19.
                ExcelHelper.SetCellHeight(oXlSheetNew, (yy * br) + 18, 1, 2.25);

                ExcelHelper.MergeCells(oXlSheetNew, 2, (yy * br) + 19, 10, (yy * br) + 19, true);

                ExcelHelper.MergeCells(oXlSheetNew, 14, (yy * br) + 19, 16, (yy * br) + 19, true);
                ExcelHelper.MergeCells(oXlSheetNew, 2, (yy * br) + 18, 2, (yy * br) + 19, true);
                ExcelHelper.SetCellHeight(oXlSheetNew, (yy * br) + 19, 1, 24.75);


                ExcelHelper.MergeCells(oXlSheetNew, 2, (yy * br) + 20, 10, (yy * br) + 20, true);
                ExcelHelper.MergeCells(oXlSheetNew, 14, (yy * br) + 20, 16, (yy * br) + 20, true);
                ExcelHelper.SetCellHeight(oXlSheetNew, (yy * br) + 20, 1, 4.5);

                ExcelHelper.MergeCells(oXlSheetNew, 2, (yy * br) + 21, 10, (yy * br) + 21, true);

                ExcelHelper.MergeCells(oXlSheetNew, 14, (yy * br) + 21, 16, (yy * br) + 21, true);

                ExcelHelper.MergeCells(oXlSheetNew, 14, (yy * br) + 20, 14, (yy * br) + 21, true);

                ExcelHelper.MergeCells(oXlSheetNew, 17, (yy * br) + 20, 17, (yy * br) + 21, true);
                ExcelHelper.MergeCells(oXlSheetNew, 18, (yy * br) + 20, 18, (yy * br) + 21, true);
                ExcelHelper.SetCellHeight(oXlSheetNew, (yy * br) + 21, 1, 15);


                ExcelHelper.MergeCells(oXlSheetNew, 2, (yy * br) + 22, 10, (yy * br) + 22, true);
                // Rows 20–22 of column 2 form one cell for the inspectorate name; the wrap set
                // later covers the same rows so the name can run over three lines.
                ExcelHelper.MergeCells(oXlSheetNew, 2, (yy * br) + 20, 2, (yy * br) + 22, true);

                // From row 22 down to row 27, columns 14–18 are merged per row for the special
                // note area.
                ExcelHelper.MergeCells(oXlSheetNew, 14, (yy * br) + 22, 18, (yy * br) + 22, true);
                ExcelHelper.SetCellHeight(oXlSheetNew, (yy * br) + 22, 1, 30);


                // Row 23: the issue date goes into column 7, the left cell of the 7–10 merge.
                ExcelHelper.MergeCells(oXlSheetNew, 2, (yy * br) + 23, 6, (yy * br) + 23, true);
                //Дата выдачи
                ExcelHelper.MergeCells(oXlSheetNew, 7, (yy * br) + 23, 10, (yy * br) + 23, true);

                ExcelHelper.MergeCells(oXlSheetNew, 14, (yy * br) + 23, 18, (yy * br) + 23, true);

                ExcelHelper.MergeCells(oXlSheetNew, 1, (yy * br) + 11, 1, (yy * br) + 23, true);
                ExcelHelper.SetCellHeight(oXlSheetNew, (yy * br) + 23, 1, 18.75);


                // Row 24: the expiry date goes into column 8, the left cell of the 8–10 merge, and
                // is right-aligned later.
                ExcelHelper.MergeCells(oXlSheetNew, 2, (yy * br) + 24, 7, (yy * br) + 24, true);
                //Срок действия
                ExcelHelper.MergeCells(oXlSheetNew, 8, (yy * br) + 24, 10, (yy * br) + 24, true);

                ExcelHelper.MergeCells(oXlSheetNew, 14, (yy * br) + 24, 18, (yy * br) + 24, true);
                ExcelHelper.SetCellHeight(oXlSheetNew, (yy * br) + 24, 1, 16.5);

                ExcelHelper.MergeCells(oXlSheetNew, 14, (yy * br) + 25, 18, (yy * br) + 25, true);
                ExcelHelper.SetCellHeight(oXlSheetNew, (yy * br) + 25, 1, 16.5);


                // Row 26: the inspector is written to column 2, inside the 2–10 merge.
                ExcelHelper.MergeCells(oXlSheetNew, 2, (yy * br) + 26, 10, (yy * br) + 26, true);

                ExcelHelper.MergeCells(oXlSheetNew, 14, (yy * br) + 26, 18, (yy * br) + 26, true);
                ExcelHelper.SetCellHeight(oXlSheetNew, (yy * br) + 26, 1, 16.5);


                ExcelHelper.MergeCells(oXlSheetNew, 14, (yy * br) + 27, 18, (yy * br) + 27, true);
                //Особые отметки
                ExcelHelper.MergeCells(oXlSheetNew, 14, (yy * br) + 22, 14, (yy * br) + 27, true);
                // Row 27 is the last row of the special note area.
                ExcelHelper.SetCellHeight(oXlSheetNew, (yy * br) + 27, 1, 9.75);

                // Row 28 is the block's last formatted row; the second region code is written to
                // column 15 here, outside this 2–11 merge.
                ExcelHelper.MergeCells(oXlSheetNew, 2, (yy * br) + 28, 11, (yy * br) + 28, true);
                ExcelHelper.SetCellHeight(oXlSheetNew, (yy * br) + 28, 1, 25.5);

                //+ вырівніть по центрі для всієї облості
                ExcelHelper.SetCellsAlignmentCenter(oXlSheetNew, (yy * br) + 1, 1, (yy * br) + 28, 18);
                //Регион 
                ExcelHelper.SetCell(oXlSheetNew, (yy * br) + 2, 4, currentRegionCode.ToString().PadLeft(2, '0'));
                // Font size 14 is applied only to the region code cell; the bottom alignment
                // overrides the centring applied just before.
                ExcelHelper.SetCellFontSize(oXlSheetNew, (yy * br) + 2, 4, 14);
                ExcelHelper.SetCellAlignmentBottom(oXlSheetNew, (yy * br) + 2, 4);
                //Фамилия
                ExcelHelper.SetCell(oXlSheetNew, (yy * br) + 3, 5, print.Surname);
                // Centring is applied to the whole block first, so each per-cell alignment call
                // that follows replaces it for that cell only.
                ExcelHelper.SetCellAlignmentBottom(oXlSheetNew, (yy * br) + 3, 5);
                //Имя
                ExcelHelper.SetCell(oXlSheetNew, (yy * br) + 4, 3, print.Name);
                ExcelHelper.SetCellAlignmentBottom(oXlSheetNew, (yy * br) + 4, 3);
                //Отчество
                ExcelHelper.SetCell(oXlSheetNew, (yy * br) + 5, 5, print.MiddleName);
                ExcelHelper.SetCellAlignmentBottom(oXlSheetNew, (yy * br) + 5, 5);
                //Дата рождения
                ExcelHelper.SetCell(oXlSheetNew, (yy * br) + 6, 10, string.Format("{0:dd.MM.yyyy}", print.BirthDate));
                ExcelHelper.SetCellAlignmentBottom(oXlSheetNew, (yy * br) + 6, 10);
                //Место рождения
                ExcelHelper.SetCell(oXlSheetNew, (yy * br) + 8, 2, ReportHelper.RemoveCommas(print.BirthPlace, removeCommas));
                // The birth place goes through RemoveCommas like the address lines, but it is not
                // trimmed of edge commas first.
                ExcelHelper.SetCellAlignmentBottom(oXlSheetNew, (yy * br) + 8, 2);

                // One leading comma and one trailing comma are stripped from each address line
                // before printing: ",Kyiv," becomes "Kyiv", but ",,x" becomes ",x". The trimmed
                // strings are assigned back to the list items, so the caller sees them changed.
                if (print.AdressLive1.Length > 0 && print.AdressLive1[0] == ',')
                {
                    print.AdressLive1 = print.AdressLive1.Remove(0, 1);
                }
                // The length is checked again because the first removal can empty the string: ","
                // becomes "" and must not be indexed at -1.
                if (print.AdressLive1.Length > 0 && print.AdressLive1[print.AdressLive1.Length - 1] == ',')
                {
                    print.AdressLive1 = print.AdressLive1.Remove(print.AdressLive1.Length - 1, 1);
                }
                // The second address line gets the same two trims.
                if (print.AdressLive2.Length > 0 && print.AdressLive2[0] == ',')
                {
                    print.AdressLive2 = print.AdressLive2.Remove(0, 1);
                }
                if (print.AdressLive2.Length > 0 && print.AdressLive2[print.AdressLive2.Length - 1] == ',')
                {
                    print.AdressLive2 = print.AdressLive2.Remove(print.AdressLive2.Length - 1, 1);
                }
                // The third address line gets the same two trims. A null address line throws on
                // the Length access, so callers must supply strings.
                if (print.AdressLive3.Length > 0 && print.AdressLive3[0] == ',')
                {
                    print.AdressLive3 = print.AdressLive3.Remove(0, 1);
                }
                if (print.AdressLive3.Length > 0 && print.AdressLive3[print.AdressLive3.Length - 1] == ',')
                {
                    print.AdressLive3 = print.AdressLive3.Remove(print.AdressLive3.Length - 1, 1);
                }
                //Город или район

                ExcelHelper.SetCell(oXlSheetNew, (yy * br) + 9, 9, ReportHelper.RemoveCommas(print.AdressLive1, removeCommas));
                // The address lines are printed at font size 10 and bottom-aligned.
                ExcelHelper.SetCellAlignmentBottom(oXlSheetNew, (yy * br) + 9, 9);
                ExcelHelper.SetCellFontSize(oXlSheetNew, (yy * br) + 9, 9, 10);
                //Поселок или улица
                ExcelHelper.SetCell(oXlSheetNew, (yy * br) + 11, 2, ReportHelper.RemoveCommas(print.AdressLive2, removeCommas));
                // Unlike the first address line, the second and third are written to column 2 of
                // rows 11 and 12.
                ExcelHelper.SetCellAlignmentBottom(oXlSheetNew, (yy * br) + 11, 2);
                ExcelHelper.SetCellFontSize(oXlSheetNew, (yy * br) + 11, 2, 10);
                ExcelHelper.SetCell(oXlSheetNew, (yy * br) + 12, 2, ReportHelper.RemoveCommas(print.AdressLive3, removeCommas));
                ExcelHelper.SetCellAlignmentBottom(oXlSheetNew, (yy * br) + 12, 2);
                ExcelHelper.SetCellFontSize(oXlSheetNew, (yy * br) + 12, 2, 10);
                //Сокращённое наименование

                ExcelHelper.SetCell(oXlSheetNew, (yy * br) + 20, 2, print.Inspectorate);
                // Wrapping over rows 20–22 lets a long inspectorate name fill the merged three-row
                // cell from the top.
                ExcelHelper.WrapText(oXlSheetNew, (yy * br) + 20, 2, (yy * br) + 22, 2);
                ExcelHelper.SetCellAlignmentTop(oXlSheetNew, (yy * br) + 20, 2);

                //Дата выдачи
                ExcelHelper.SetCell(oXlSheetNew, (yy * br) + 23, 7, string.Format("{0:dd.MM.yyyy}", print.IssueDate));

                //Актуально до 
                ExcelHelper.SetCell(oXlSheetNew, (yy * br) + 24, 8, string.Format("{0:dd.MM.yyyy}", print.BeforeDate));
                // The expiry date is right-aligned within its 8–10 merge.
                ExcelHelper.SetCellAlignmentRight(oXlSheetNew, (yy * br) + 24, 8);

                // The inspector cell keeps the block-wide centring.
                ExcelHelper.SetCell(oXlSheetNew, (yy * br) + 26, 2, print.Inspector);
                // Category values go into column 18, one per category row, each at the top row of
                // its merged group.
                ExcelHelper.SetCell(oXlSheetNew, (yy * br) + 3, 18, print.AI);
                ExcelHelper.SetCellAlignmentBottom(oXlSheetNew, (yy * br) + 3, 18);
                ExcelHelper.SetCell(oXlSheetNew, (yy * br) + 4, 18, print.AII);
                ExcelHelper.SetCellAlignmentBottom(oXlSheetNew, (yy * br) + 4, 18);
                ExcelHelper.SetCell(oXlSheetNew, (yy * br) + 6, 18, print.AIII);
                ExcelHelper.SetCellAlignmentBottom(oXlSheetNew, (yy * br) + 7, 18);
                ExcelHelper.SetCell(oXlSheetNew, (yy * br) + 10, 18, print.AIV);
                ExcelHelper.SetCellAlignmentBottom(oXlSheetNew, (yy * br) + 10, 18);
                ExcelHelper.SetCell(oXlSheetNew, (yy * br) + 12, 18, print.B);
                ExcelHelper.SetCellAlignmentBottom(oXlSheetNew, (yy * br) + 12, 18);
                ExcelHelper.SetCell(oXlSheetNew, (yy * br) + 15, 18, print.C);
                ExcelHelper.SetCellAlignmentBottom(oXlSheetNew, (yy * br) + 15, 18);
                ExcelHelper.SetCell(oXlSheetNew, (yy * br) + 17, 18, print.D);
                ExcelHelper.SetCellAlignmentBottom(oXlSheetNew, (yy * br) + 17, 18);
                ExcelHelper.SetCell(oXlSheetNew, (yy * br) + 19, 18, print.E);
                ExcelHelper.SetCellAlignmentBottom(oXlSheetNew, (yy * br) + 19, 18);
                ExcelHelper.SetCell(oXlSheetNew, (yy * br) + 20, 18, print.F);
                ExcelHelper.SetCellAlignmentBottom(oXlSheetNew, (yy * br) + 20, 18);
                //Особые отметки
                ExcelHelper.SetCell(oXlSheetNew, (yy * br) + 22, 14, "                              " + print.SpecialNote);
                // The special note is prefixed with 30 spaces; with left alignment and wrapping
                // over rows 22–27, its first line starts indented.
                ExcelHelper.WrapText(oXlSheetNew, (yy * br) + 22, 14, (yy * br) + 27, 14);
                ExcelHelper.SetCellAlignmentLeft(oXlSheetNew, (yy * br) + 22, 14);
                ExcelHelper.SetCellAlignmentTop(oXlSheetNew, (yy * br) + 22, 14);
                //Регион
                ExcelHelper.SetCell(oXlSheetNew, (yy * br) + 28, 15, currentRegionCode.ToString().PadLeft(2, '0'));
                // The second region code is top-aligned, unlike the bottom-aligned one in row 2,
                // and also uses font size 14.
                ExcelHelper.SetCellAlignmentTop(oXlSheetNew, (yy * br) + 28, 15);
                ExcelHelper.SetCellFontSize(oXlSheetNew, (yy * br) + 28, 15, 14);

                // Advances to the next block; the next certificate's rows start br rows lower.
                yy++;
            }
            // The style is restored only if it was read at the start, and this happens before
            // ReleaseExcel, while oApp is still usable.
            if (rStyleOld != null)
            {
                ((Microsoft.Office.Interop.Excel.Application)oApp).ReferenceStyle = (Microsoft.Office.Interop.Excel.XlReferenceStyle)rStyleOld;
            }
            // Only the application and workbook are passed for release; the other two arguments
            // are null.
            ExcelHelper.ReleaseExcel(oApp, oXlBook, null, null);
        }
    }
}
