/*
 * Builds Excel reports on exam activity from data-access queries or caller-supplied rows. Each
 * public method follows the same sequence: validate arguments, get data, open Excel through
 * ExcelHelper and remember the application's reference style, load a report template, write
 * headers and a block of values, restore the reference style, then release Excel. ExamsReport1,
 * ExamsReport2 and ExamsReport3 write one row per record from an ExamRegisterDAO query.
 * ExamsCarriedOutReport writes a six-row block per inspectorate from the list it is given, and
 * ExamsReport4 fills single cells from SQL counts run on its own unit of work. The methods share
 * no state.
 */
namespace IS.DaldeNia.UI.Exam
{
    using DevExpress.XtraEditors;
    using IS.DaldeNia.Core.Data;
    using IS.DaldeNia.Core.Data.Consts;
    using IS.DaldeNia.Core.Data.Domain.Exam.Views;
    using IS.DaldeNia.DAL.Common;
    using IS.DaldeNia.DAL.Exam;
    using IS.DaldeNia.Platform.Common;
    using IS.DaldeNia.UI.Common;
    using IS.DaldeNia.UI.Common.ViewModels;
    using Microsoft.Office.Interop.Excel;
    using System;
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using System.Linq;

    /// <summary>
    /// Static holder for the report builders; each method opens and releases its own Excel objects,
    /// so calls do not depend on each other.
    /// </summary>
    public static class ExamReportManager
    {
        /// <summary>
        /// Writes one row per inspectorate, with 19 columns of exam counts, for the given period;
        /// both dates are required.
        /// </summary>
        public static void ExamsReport1(DateTime? startDate, DateTime? endDate)
        {
            // Validation runs before any query or Excel call, so a missing date leaves Excel
            // unopened.
            if (startDate == null || endDate == null)
            {
                throw new Exception("Не выбран период отчета");
            }
            // Data is fetched before Excel is started; a query exception therefore leaves no Excel
            // objects behind.
            List<ExamsReport1View> examsCollection = new ExamRegisterDAO(new UnitOfWork(false)).ExamsReport1(startDate.Value, endDate.Value);
            object excelApp = null;
            object book = null;
            object sheet = null;
            object savedReferenceStyle = null;
            // The result of OpenWorkbook is cast to the Excel Application type, so its reference
            // style can be read only when a non-null application came back.
            if ((excelApp = ExcelHelper.OpenWorkbook()) != null)
            {
                savedReferenceStyle = ((Microsoft.Office.Interop.Excel.Application)excelApp).ReferenceStyle;
            }
            // The template is loaded into the application held in excelApp, which is passed by ref
            // and may be replaced by the call.
            book = ExcelHelper.GetXlc(ReportTemplateConsts.ExamsReport1, ref excelApp, true);
            // When the template option equals "2" and no workbook came back, the method returns
            // before any cell is written.
            if ((ClientOptionManager.TemplatesType == "2") && (book == null))
            {
                return;
            }
            // All report output goes to the first sheet of the template workbook.
            sheet = ExcelHelper.GetSheet(book, 1);
            ExcelHelper.SetCell(sheet, 1, 1, "Отчет о количестве принятых экзаменов на право управления самоходными машинами");
            ExcelHelper.SetCell(sheet, 2, 1, string.Format("за период с {0} по {1}", startDate.Value.ToShortDateString(), endDate.Value.ToShortDateString()));
            // 0x13 is 19 columns, matching indices 0 through 0x12 filled below; the first
            // dimension is one row per record.
            object[,] arr = new object[examsCollection.Count, 0x13];
            for (int i = 0; i < examsCollection.Count; i++)
            {
                ExamsReport1View view = examsCollection[i];
                // Column 0 holds a 1-based running number rather than a value from the view.
                arr[i, 0] = i + 1;
                arr[i, 1] = view.InspectorateName;
                arr[i, 2] = view.СountAll;
                arr[i, 3] = view.CountAI;
                arr[i, 4] = view.CountAII;
                arr[i, 5] = view.CountAIII;
                arr[i, 6] = view.CountAIV;
                arr[i, 7] = view.CountBSafeExp;
                arr[i, 8] = view.CountBExpMach;
                arr[i, 9] = view.CountCSafeExp;
                arr[i, 10] = view.CountCExpMach;
                arr[i, 11] = view.CountDSafeExp;
                arr[i, 12] = view.CountDExpMach;
                arr[i, 13] = view.CountESafeExp;
                arr[i, 14] = view.CountEExpMach;
                arr[i, 15] = view.CountFSafeExp;
                arr[i, 0x10] = view.CountFExpMach;
                arr[i, 0x11] = view.CountEP;
                arr[i, 0x12] = view.CountTM;
            }
            // Data starts at row 7, below the template's header rows; the end row is start plus
            // count minus one. With 3 records the values go to rows 7 through 9, and with none the
            // end row passed is 6.
            ExcelHelper.SetCellValues(sheet, 7, 1, (examsCollection.Count + 7) - 1, 0x13, arr);
            // The table call uses count + 7 as its end row, so with 3 records it is given rows 7
            // through 10.
            ExcelHelper.MakeTableAtRange(sheet, 7, 1, examsCollection.Count + 7, 0x13, false, true);
            // Puts back the reference style read at startup, so whatever style the template load
            // or the writes leave is reset before Excel is released.
            if (savedReferenceStyle != null)
            {
                ((Microsoft.Office.Interop.Excel.Application)excelApp).ReferenceStyle = (XlReferenceStyle)savedReferenceStyle;
            }
            // Releases the application and workbook; the two trailing arguments are passed as null
            // here and in every other method.
            ExcelHelper.ReleaseExcel(excelApp, book, null, null);
        }

        /// <summary>
        /// Writes a six-row block per distinct inspectorate code from rows supplied by the caller;
        /// each block has a total row, three split rows and two single-value rows. If
        /// dataCollection is null the first LINQ call throws ArgumentNullException.
        /// </summary>
        public static void ExamsCarriedOutReport(DateTime startDate, DateTime endDate, List<ExamsReport4View> dataCollection)
        {
            // Row where the next inspectorate block begins; it advances by 6 after each block.
            int startRow = 7;
            object excelApp = null;
            object book = null;
            object sheet = null;
            object savedReferenceStyle = null;
            if ((excelApp = ExcelHelper.OpenWorkbook()) != null)
            {
                savedReferenceStyle = ((Microsoft.Office.Interop.Excel.Application)excelApp).ReferenceStyle;
            }
            book = ExcelHelper.GetXlc(ReportTemplateConsts.ExamsReportCarriedOut, ref excelApp, true);
            if ((ClientOptionManager.TemplatesType == "2") && (book == null))
            {
                return;
            }
            sheet = ExcelHelper.GetSheet(book, 1);
            ExcelHelper.SetCell(sheet, 3, 1, string.Format("за период с {0} по {1}", startDate.ToShortDateString(), endDate.ToShortDateString()));
            // Each distinct code produces exactly one block, in the order the codes first appear
            // in dataCollection.
            foreach (int code in dataCollection.Select<ExamsReport4View, int>(x => x.InspectorateCode).Distinct<int>())
            {
                // The filter lambda below compares against this local copy of the loop value.
                int inspectorateCode = code;
                // The records for this inspectorate; there may be several per exam type id, which
                // matters for the single-value cells below.
                List<ExamsReport4View> source = dataCollection.Where<ExamsReport4View>(x => x.InspectorateCode == inspectorateCode).ToList<ExamsReport4View>();
                // Six rows per block; column indices 0 through 12 are filled, and column 13 stays
                // null.
                object[,] arr = new object[6, 14];
                // The code came from dataCollection itself, so source has at least one record and
                // FirstOrDefault never returns null here.
                arr[0, 0] = source.FirstOrDefault<ExamsReport4View>().InspectorateName;
                // Column 1 holds the row captions; column 0 holds the inspectorate name only on
                // the first row and is merged over the block below.
                arr[0, 1] = "Итого, из них";
                arr[1, 1] = "По безопасной эксплуатации";
                arr[2, 1] = "По эксплуатации машин";
                arr[3, 1] = "По навыкам вождения";
                arr[4, 1] = "По ПДД";
                arr[5, 1] = "Для квалификации тракториста-машиниста";
                // The grand total sums CountAll for every record of the inspectorate, whatever its
                // type id, including types 6 and 0x1c shown on the last two rows.
                arr[0, 2] = source.Sum<ExamsReport4View>(x => x.CountAll);
                // Each total-row column sums the type ids that appear in the same column of the
                // split rows below. Here ids 1 and 0x65 come from row 1 and 0x10 from row 3.
                arr[0, 3] = source.Where<ExamsReport4View>(x => new[] { 1L, 0x65L, 0x10L }.Contains<long>(x.TypeExam_Id)).Sum<ExamsReport4View>(x => x.CountAll);
                arr[0, 4] = source.Where<ExamsReport4View>(x => new[] { 7L, 0x11L }.Contains<long>(x.TypeExam_Id)).Sum<ExamsReport4View>(x => x.CountAll);
                arr[0, 5] = source.Where<ExamsReport4View>(x => new[] { 8L, 0x6cL, 0x12L }.Contains<long>(x.TypeExam_Id)).Sum<ExamsReport4View>(x => x.CountAll);
                arr[0, 6] = source.Where<ExamsReport4View>(x => new[] { 9L, 0x13L }.Contains<long>(x.TypeExam_Id)).Sum<ExamsReport4View>(x => x.CountAll);
                // Example of a three-way column: id 2 (row 1), id 11 (row 2) and id 20 (row 3); if
                // those records hold 4, 2 and 5, this cell shows 11.
                arr[0, 7] = source.Where<ExamsReport4View>(x => new[] { 2L, 11L, 20L }.Contains<long>(x.TypeExam_Id)).Sum<ExamsReport4View>(x => x.CountAll);
                arr[0, 8] = source.Where<ExamsReport4View>(x => new[] { 3L, 12L, 0x15L }.Contains<long>(x.TypeExam_Id)).Sum<ExamsReport4View>(x => x.CountAll);
                arr[0, 9] = source.Where<ExamsReport4View>(x => new[] { 4L, 13L, 0x16L }.Contains<long>(x.TypeExam_Id)).Sum<ExamsReport4View>(x => x.CountAll);
                arr[0, 10] = source.Where<ExamsReport4View>(x => new[] { 5L, 14L, 0x17L }.Contains<long>(x.TypeExam_Id)).Sum<ExamsReport4View>(x => x.CountAll);
                arr[0, 11] = source.Where<ExamsReport4View>(x => new[] { 10L, 15L, 0x18L }.Contains<long>(x.TypeExam_Id)).Sum<ExamsReport4View>(x => x.CountAll);
                arr[0, 12] = source.Where<ExamsReport4View>(x => new[] { 0x19L, 0x1aL }.Contains<long>(x.TypeExam_Id)).Sum<ExamsReport4View>(x => x.CountAll);
                // Row 1 total: the sum over every type id used in row 1's columns 3 through 12.
                arr[1, 2] = source.Where<ExamsReport4View>(x => new[] { 
                    1L, 0x65L, 7L, 8L, 0x6cL, 9L, 2L, 3L, 4L, 5L, 10L, 0x19L
                 }.Contains<long>(x.TypeExam_Id)).Sum<ExamsReport4View>(x => x.CountAll);
                // Columns that cover two type ids use Sum, so all matching records add up.
                arr[1, 3] = source.Where<ExamsReport4View>(x => new[] { 1L, 0x65L }.Contains<long>(x.TypeExam_Id)).Sum<ExamsReport4View>(x => x.CountAll);
                // Single-id cells take CountAll from the first matching record only, and 0 when
                // there is none; a second record with the same id for this inspectorate would not
                // be counted.
                arr[1, 4] = source.FirstOrDefault<ExamsReport4View>(x => x.TypeExam_Id == 7L)?.CountAll ?? 0;
                arr[1, 5] = source.Where<ExamsReport4View>(x => new[] { 8L, 0x6cL }.Contains<long>(x.TypeExam_Id)).Sum<ExamsReport4View>(x => x.CountAll);
                arr[1, 6] = source.FirstOrDefault<ExamsReport4View>(x => x.TypeExam_Id == 9L)?.CountAll ?? 0;
                arr[1, 7] = source.FirstOrDefault<ExamsReport4View>(x => x.TypeExam_Id == 2L)?.CountAll ?? 0;
                arr[1, 8] = source.FirstOrDefault<ExamsReport4View>(x => x.TypeExam_Id == 3L)?.CountAll ?? 0;
                arr[1, 9] = source.FirstOrDefault<ExamsReport4View>(x => x.TypeExam_Id == 4L)?.CountAll ?? 0;
                arr[1, 10] = source.FirstOrDefault<ExamsReport4View>(x => x.TypeExam_Id == 5L)?.CountAll ?? 0;
                arr[1, 11] = source.FirstOrDefault<ExamsReport4View>(x => x.TypeExam_Id == 10L)?.CountAll ?? 0;
                arr[1, 12] = source.FirstOrDefault<ExamsReport4View>(x => x.TypeExam_Id == 0x19L)?.CountAll ?? 0;
                // Row 2 has values only in columns 7 through 11, for ids 11 through 15; its total
                // sums those five ids.
                arr[2, 2] = source.Where<ExamsReport4View>(x => new[] { 11L, 12L, 13L, 14L, 15L }.Contains<long>(x.TypeExam_Id)).Sum<ExamsReport4View>(x => x.CountAll);
                // Columns with no type id for this row get a dash instead of a number.
                arr[2, 3] = "-";
                arr[2, 4] = "-";
                arr[2, 5] = "-";
                arr[2, 6] = "-";
                arr[2, 7] = source.FirstOrDefault<ExamsReport4View>(x => x.TypeExam_Id == 11L)?.CountAll ?? 0;
                arr[2, 8] = source.FirstOrDefault<ExamsReport4View>(x => x.TypeExam_Id == 12L)?.CountAll ?? 0;
                arr[2, 9] = source.FirstOrDefault<ExamsReport4View>(x => x.TypeExam_Id == 13L)?.CountAll ?? 0;
                arr[2, 10] = source.FirstOrDefault<ExamsReport4View>(x => x.TypeExam_Id == 14L)?.CountAll ?? 0;
                arr[2, 11] = source.FirstOrDefault<ExamsReport4View>(x => x.TypeExam_Id == 15L)?.CountAll ?? 0;
                arr[2, 12] = "-";
                // Row 3 total: the sum over the ten type ids placed in columns 3 through 12 of
                // this row.
                arr[3, 2] = source.Where<ExamsReport4View>(x => new[] { 
                    0x10L, 0x11L, 0x12L, 0x13L, 20L, 0x15L, 0x16L, 0x17L, 0x18L, 0x1aL
                 }.Contains<long>(x.TypeExam_Id)).Sum<ExamsReport4View>(x => x.CountAll);
                arr[3, 3] = source.FirstOrDefault<ExamsReport4View>(x => x.TypeExam_Id == 0x10L)?.CountAll ?? 0;
                arr[3, 4] = source.FirstOrDefault<ExamsReport4View>(x => x.TypeExam_Id == 0x11L)?.CountAll ?? 0;
                arr[3, 5] = source.FirstOrDefault<ExamsReport4View>(x => x.TypeExam_Id == 0x12L)?.CountAll ?? 0;
                arr[3, 6] = source.FirstOrDefault<ExamsReport4View>(x => x.TypeExam_Id == 0x13L)?.CountAll ?? 0;
                arr[3, 7] = source.FirstOrDefault<ExamsReport4View>(x => x.TypeExam_Id == 20L)?.CountAll ?? 0;
                arr[3, 8] = source.FirstOrDefault<ExamsReport4View>(x => x.TypeExam_Id == 0x15L)?.CountAll ?? 0;
                arr[3, 9] = source.FirstOrDefault<ExamsReport4View>(x => x.TypeExam_Id == 0x16L)?.CountAll ?? 0;
                arr[3, 10] = source.FirstOrDefault<ExamsReport4View>(x => x.TypeExam_Id == 0x17L)?.CountAll ?? 0;
                arr[3, 11] = source.FirstOrDefault<ExamsReport4View>(x => x.TypeExam_Id == 0x18L)?.CountAll ?? 0;
                arr[3, 12] = source.FirstOrDefault<ExamsReport4View>(x => x.TypeExam_Id == 0x1aL)?.CountAll ?? 0;
                // The last two rows carry one value each, in column 2, for type ids 6 and 0x1c;
                // their remaining columns stay null.
                arr[4, 2] = source.FirstOrDefault<ExamsReport4View>(x => x.TypeExam_Id == 6L)?.CountAll ?? 0;
                arr[5, 2] = source.FirstOrDefault<ExamsReport4View>(x => x.TypeExam_Id == 0x1cL)?.CountAll ?? 0;
                // The block's top-left cell is (startRow, column 1), and the 6×14 array fills
                // downward and rightward from there.
                ExcelHelper.SetCellValues(sheet, startRow, 1, arr);
                // Merges column 1 over the six rows of the block, so the inspectorate name spans
                // the whole block.
                ExcelHelper.MergeCells(sheet, 1, startRow, 1, startRow + 5, true);
                ExcelHelper.SetCellBold(sheet, startRow, 2);
                // Greys the two single-value rows of the block from column 4 through 13, the cells
                // left empty in the array.
                ExcelHelper.SetCellBackgroundColor(sheet, startRow + 4, 4, startRow + 5, 13, System.Drawing.Color.LightGray);
                ExcelHelper.AutoSizeRange(sheet, 1, startRow, 13, startRow + 6, true, false);
                // With two inspectorates the blocks occupy rows 7–12 and 13–18, and startRow ends
                // at 19.
                startRow += 6;
            }
            // The table spans from row 7 to the last written row; with no records startRow stays 7
            // and the end row passed is 6.
            ExcelHelper.MakeTableAtRange(sheet, 7, 1, startRow - 1, 13, false, true);
            if (savedReferenceStyle != null)
            {
                ((Microsoft.Office.Interop.Excel.Application)excelApp).ReferenceStyle = (XlReferenceStyle)savedReferenceStyle;
            }
            ExcelHelper.ReleaseExcel(excelApp, book, null, null);
        }

        /// <summary>
        /// Writes one row per inspectorate for a single exam category and period: total, passed at
        /// once, passed not at once and failed.
        /// </summary>
        public static void ExamsReport2(TypeExam typeExam, DateTime? startDate, DateTime? endDate)
        {
            if (startDate == null || endDate == null)
            {
                throw new Exception("Не выбран период отчета");
            }
            // The cast to object makes this a reference check that bypasses any == operator the
            // type may overload.
            if ((object)typeExam == null)
            {
                throw new Exception("Не выбрана категория");
            }
            // The DAO query is selected by the category's Name, not its id, and the same name
            // appears in the sheet's second header line.
            List<ExamsReport2View> examsCollection = new ExamRegisterDAO(new UnitOfWork(false)).ExamsReport2ByCategoryName(typeExam.Name, startDate.Value, endDate.Value);
            object excelApp = null;
            object book = null;
            object sheet = null;
            object savedReferenceStyle = null;
            if ((excelApp = ExcelHelper.OpenWorkbook()) != null)
            {
                savedReferenceStyle = ((Microsoft.Office.Interop.Excel.Application)excelApp).ReferenceStyle;
            }
            book = ExcelHelper.GetXlc(ReportTemplateConsts.ExamsReport2, ref excelApp, true);
            if ((ClientOptionManager.TemplatesType == "2") && (book == null))
            {
                return;
            }
            sheet = ExcelHelper.GetSheet(book, 1);
            ExcelHelper.SetCell(sheet, 1, 1, "О количестве принятых экзаменов на право управления самоходными машинами и качестве подготовки заявителей");
            ExcelHelper.SetCell(sheet, 2, 1, string.Format("по категории \"{0}\" за период с {1} по {2}", typeExam.Name, startDate.Value.ToShortDateString(), endDate.Value.ToShortDateString()));
            // Six columns: running number, inspectorate name and four counts from the view.
            object[,] arr = new object[examsCollection.Count, 6];
            for (int i = 0; i < examsCollection.Count; i++)
            {
                ExamsReport2View view = examsCollection[i];
                arr[i, 0] = i + 1;
                arr[i, 1] = view.InspectorateName;
                arr[i, 2] = view.СountAll;
                arr[i, 3] = view.CountPassedAtOnce;
                arr[i, 4] = view.CountPassedNotAtOnce;
                arr[i, 5] = view.CountFailed;
            }
            // Same layout as the first report: data from row 7, with end row 7 + count − 1.
            ExcelHelper.SetCellValues(sheet, 7, 1, (examsCollection.Count + 7) - 1, 6, arr);
            ExcelHelper.MakeTableAtRange(sheet, 7, 1, examsCollection.Count + 7, 6, false, true);
            if (savedReferenceStyle != null)
            {
                ((Microsoft.Office.Interop.Excel.Application)excelApp).ReferenceStyle = (XlReferenceStyle)savedReferenceStyle;
            }
            ExcelHelper.ReleaseExcel(excelApp, book, null, null);
        }

        /// <summary>
        /// Writes one row per inspectorate for an institution type and a year, with passed counts
        /// for that year and the two years before it. Both arguments are required.
        /// </summary>
        public static void ExamsReport3(EducationalInstitutionType edInstType, int? year)
        {
            if ((object)edInstType == null)
            {
                throw new Exception("Не выбран тип учебного заведения");
            }
            if (year == null)
            {
                throw new Exception("Не заполнено поле Год");
            }
            // 0x76c is 1900, matching the message; the upper limit is the current year on this
            // machine's clock.
            if ((year < 0x76c) || (year > DateTime.Now.Year))
            {
                throw new Exception("Год не может быть больше текущего и меньше 1900");
            }
            // The query receives the institution type's Id, while the header shows its Name.
            List<ExamsReport3View> examsCollection = new ExamRegisterDAO(new UnitOfWork(false)).ExamsReport3(edInstType.Id, year.Value);
            object excelApp = null;
            object book = null;
            object sheet = null;
            object savedReferenceStyle = null;
            if ((excelApp = ExcelHelper.OpenWorkbook()) != null)
            {
                savedReferenceStyle = ((Microsoft.Office.Interop.Excel.Application)excelApp).ReferenceStyle;
            }
            book = ExcelHelper.GetXlc(ReportTemplateConsts.ExamsReport3, ref excelApp, true);
            if ((ClientOptionManager.TemplatesType == "2") && (book == null))
            {
                return;
            }
            sheet = ExcelHelper.GetSheet(book, 1);
            ExcelHelper.SetCell(sheet, 1, 1, string.Format("О подготовке трактористов-машинистов за {0} год в сравнении с предыдущими в учебных заведениях типа", year));
            ExcelHelper.SetCell(sheet, 2, 1, string.Format("\"{0}\"", edInstType.Name));
            // Row 4, columns 4 to 6, label the three count columns; for year Y they read Y−2, Y−1
            // and Y, matching the order of the view's three counts below.
            ExcelHelper.SetCell(sheet, 4, 4, (year - 2).ToString());
            ExcelHelper.SetCell(sheet, 4, 5, (year - 1).ToString());
            ExcelHelper.SetCell(sheet, 4, 6, year.ToString());
            // Six columns: running number, inspectorate name, institution count and the three
            // yearly passed counts.
            object[,] arr = new object[examsCollection.Count, 6];
            for (int i = 0; i < examsCollection.Count; i++)
            {
                ExamsReport3View view = examsCollection[i];
                arr[i, 0] = i + 1;
                arr[i, 1] = view.InspectorateName;
                arr[i, 2] = view.СountInstitutions;
                arr[i, 3] = view.CountPassedAtTwoYearsAgo;
                arr[i, 4] = view.CountPassedAtYearAgo;
                arr[i, 5] = view.CountPassedAtYear;
            }
            // Unlike the other row reports, data here starts at row 6, one row higher in this
            // template.
            ExcelHelper.SetCellValues(sheet, 6, 1, (examsCollection.Count + 6) - 1, 6, arr);
            ExcelHelper.MakeTableAtRange(sheet, 6, 1, examsCollection.Count + 6, 6, false, true);
            if (savedReferenceStyle != null)
            {
                ((Microsoft.Office.Interop.Excel.Application)excelApp).ReferenceStyle = (XlReferenceStyle)savedReferenceStyle;
            }
            ExcelHelper.ReleaseExcel(excelApp, book, null, null);
        }

        /// <summary>
        /// Fills fixed cells in column 2 with counts from SQL queries over the period, rather than
        /// writing a table. Both dates are required.
        /// </summary>
        public static void ExamsReport4(DateTime? startDate, DateTime? endDate)
        {
            if (startDate == null || endDate == null)
            {
                throw new Exception("Не выбран период отчета");
            }
            // No data is fetched before Excel is opened here; the queries run after the template
            // is loaded.
            object excelApp = null;
            object book = null;
            object sheet = null;
            object savedReferenceStyle = null;
            if ((excelApp = ExcelHelper.OpenWorkbook()) != null)
            {
                savedReferenceStyle = ((Microsoft.Office.Interop.Excel.Application)excelApp).ReferenceStyle;
            }
            book = ExcelHelper.GetXlc(ReportTemplateConsts.ExamsReport4, ref excelApp, true);
            if ((ClientOptionManager.TemplatesType == "2") && (book == null))
            {
                return;
            }
            sheet = ExcelHelper.GetSheet(book, 1);
            // One unit of work serves all seven queries and is disposed when the block ends,
            // before the reference style is restored.
            using (UnitOfWork work = new UnitOfWork(false))
            {
                // Every period filter starts at startDate inclusive and ends before
                // DateHelper.EndOfDay(endDate). The function is called with null as its first and
                // last arguments, and this count keeps only the listed operation types that have
                // no linked statement.
                int operationsWithoutStatementCount = work.ExecuteQuery<int>("SELECT COUNT(*) FROM fnReportOperationGetOperationSub({0}, {1}, {2}, {3}) WHERE OperationType_Id IN (11, 13, 17, 19, 38) AND EPGUStatement_Id IS NULL", new object[] { null, startDate, DateHelper.EndOfDay(endDate), null }).FirstOrDefault<int>();
                ExcelHelper.SetCell(sheet, 4, 2, operationsWithoutStatementCount.ToString());
                // Row 7 gets the number of statements whose StatementDate falls in the period.
                // FirstOrDefault gives 0 if the query returns no row.
                int statementsCount = work.ExecuteQuery<int>("Select COUNT(Id) From EPGUCertificateIssueStatementSet Where StatementDate>={0} AND StatementDate<{1}", new object[] { startDate, DateHelper.EndOfDay(endDate) }).FirstOrDefault<int>();
                ExcelHelper.SetCell(sheet, 7, 2, statementsCount.ToString());
                // Theory exams are those whose type has Groupp other than 3. A record counts as
                // passed when HandMadePassed is 1, or when it is null and Passed is 1. The record
                // must be ended or have a manual result. The exam row is matched either by Exam_Id
                // or by the institution Guid plus institution exam id pair.
                int theoryPassedCount = work.ExecuteQuery<int>("Select Count(exex.Id) FROM ExamineeExamSet exex\r\n                    JOIN ExamSet ex On ex.Id=exex.Exam_Id OR (ex.Institution_Guid = exex.Institution_Guid and exex.InstitutionExam_Id = ex.Institution_Id)\r\n                    JOIN TypeExamSet tex on tex.Id = exex.TypeExam_Id\r\n                    Where exex.IsActive=1 AND (exex.IsNotEnded = 0 OR exex.HandMadePassed IS NOT NULL) AND ((exex.HandMadePassed = 1)OR(exex.HandMadePassed IS NULL AND exex.Passed = 1))\r\n                    AND ex.ProtocolDate>={0} AND ex.ProtocolDate<{1}\r\n                    AND tex.Groupp<>3", new object[] { startDate, DateHelper.EndOfDay(endDate) }).FirstOrDefault<int>();
                ExcelHelper.SetCell(sheet, 12, 2, theoryPassedCount.ToString());
                // Same joins and filters as the passed count, with 0 in place of 1 for both the
                // manual and the automatic result.
                int theoryFailedCount = work.ExecuteQuery<int>("Select Count(exex.Id) FROM ExamineeExamSet exex\r\n                    JOIN ExamSet ex On ex.Id=exex.Exam_Id OR (ex.Institution_Guid = exex.Institution_Guid and exex.InstitutionExam_Id = ex.Institution_Id)\r\n                    JOIN TypeExamSet tex on tex.Id = exex.TypeExam_Id\r\n                    Where exex.IsActive=1 AND (exex.IsNotEnded = 0 OR exex.HandMadePassed IS NOT NULL) AND ((exex.HandMadePassed = 0)OR(exex.HandMadePassed IS NULL AND exex.Passed = 0))\r\n                    AND ex.ProtocolDate>={0} AND ex.ProtocolDate<{1}\r\n                    AND tex.Groupp<>3", new object[] { startDate, DateHelper.EndOfDay(endDate) }).FirstOrDefault<int>();
                ExcelHelper.SetCell(sheet, 13, 2, theoryFailedCount.ToString());
                // The theory total in row 11 is computed as passed plus failed, so records that
                // meet neither rule are not part of it.
                ExcelHelper.SetCell(sheet, 11, 2, (theoryPassedCount + theoryFailedCount).ToString());
                // Practical exams are those whose type has Groupp 3; only a manual result counts
                // here, and the automatic Passed flag is ignored.
                int practicePassedCount = work.ExecuteQuery<int>("Select Count(exex.Id) FROM ExamineeExamSet exex\r\n                    JOIN ExamSet ex On ex.Id=exex.Exam_Id OR (ex.Institution_Guid = exex.Institution_Guid and exex.InstitutionExam_Id = ex.Institution_Id)\r\n                    JOIN TypeExamSet tex on tex.Id = exex.TypeExam_Id\r\n                    Where exex.IsActive=1 AND exex.HandMadePassed IS NOT NULL AND exex.HandMadePassed = 1\r\n                    AND ex.ProtocolDate>={0} AND ex.ProtocolDate<{1}\r\n                    AND tex.Groupp=3", new object[] { startDate, DateHelper.EndOfDay(endDate) }).FirstOrDefault<int>();
                ExcelHelper.SetCell(sheet, 15, 2, practicePassedCount.ToString());
                int practiceFailedCount = work.ExecuteQuery<int>("Select Count(exex.Id) FROM ExamineeExamSet exex\r\n                    JOIN ExamSet ex On ex.Id=exex.Exam_Id OR (ex.Institution_Guid = exex.Institution_Guid and exex.InstitutionExam_Id = ex.Institution_Id)\r\n                    JOIN TypeExamSet tex on tex.Id = exex.TypeExam_Id\r\n                    Where exex.IsActive=1 AND exex.HandMadePassed IS NOT NULL AND exex.HandMadePassed = 0\r\n                    AND ex.ProtocolDate>={0} AND ex.ProtocolDate<{1}\r\n                    AND tex.Groupp=3", new object[] { startDate, DateHelper.EndOfDay(endDate) }).FirstOrDefault<int>();
                ExcelHelper.SetCell(sheet, 16, 2, practiceFailedCount.ToString());
                ExcelHelper.SetCell(sheet, 14, 2, (practicePassedCount + practiceFailedCount).ToString());
                // Row 0x11 (17) gets the same operation count as row 4 without the
                // missing-statement filter, so row 4 is a subset of this total.
                int allOperationsCount = work.ExecuteQuery<int>("SELECT COUNT(*) FROM fnReportOperationGetOperationSub({0}, {1}, {2}, {3}) WHERE OperationType_Id IN (11, 13, 17, 19, 38)", new object[] { null, startDate, DateHelper.EndOfDay(endDate), null }).FirstOrDefault<int>();
                ExcelHelper.SetCell(sheet, 0x11, 2, allOperationsCount.ToString());
            }
            // Restores the reference style read at startup, as the other reports do, before
            // releasing Excel.
            if (savedReferenceStyle != null)
            {
                ((Microsoft.Office.Interop.Excel.Application)excelApp).ReferenceStyle = (XlReferenceStyle)savedReferenceStyle;
            }
            ExcelHelper.ReleaseExcel(excelApp, book, null, null);
        }
    }
}
