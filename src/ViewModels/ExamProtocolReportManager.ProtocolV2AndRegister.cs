/*
 * Fills two spreadsheet templates through ExcelHelper: an exam protocol in PrintExamV2 and a
 * register of driver candidates in PrintRegisterExam. Both open a workbook, load a template by a
 * PrintTypeConsts value and build an in-memory object[,] of cell values. They then insert template
 * rows, write the whole block in one call, merge cells for entries that span several rows and
 * release the workbook. PrintExamV2 hands each category's cells to PrintCategoriesExams, which
 * calls PrintExam, through one CategoryPrintArgumentsObject per examinee whose RowIndex advances
 * as categories are filled. Row counts computed before filling must equal the rows the loops use,
 * because both the array size and the table range come from them.
 */
namespace IS.DaldeNia.UI.Exam.ViewModels
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Windows.Forms;

    using IS.DaldeNia.Core.Data;
    using IS.DaldeNia.Core.Data.Consts;
    using IS.DaldeNia.Core.Data.Consts.Exam;
    using IS.DaldeNia.Core.Data.Domain.Exam;
    using IS.DaldeNia.Platform.Core.Data;
    using IS.DaldeNia.UI.Common.Helpers;
    using IS.DaldeNia.UI.Common.ViewModels;

    /// <summary>
    /// Класс печати
    /// </summary>
    public partial class ExamProtocolReportManager
    {

        #region v2 experiment
        /// <summary>
        /// Новый способ печати протокола экзаменов
        /// </summary>
        /// <param name="exam">Информация об экзамене</param>
        /// <param name="examsResults">Результаты экзамена</param>
        /// <param name="establishment">Учебное заведение</param>
        /// <param name="inspector">Информация об инспекторе</param>
        /// <param name="regionCode">Код региона</param>
        /// <param name="templateType">Тип шаблона FlexCel = 1, OpenOffice = 2</param>
        public static void PrintExamV2(Exam exam, List<ExamineeExam> examsResults, Exam_ExamClient establishment, Inspector inspector, byte regionCode, string templateType)
        {
            // A null exam returns before any workbook is opened, so nothing is printed and there
            // is nothing to release.
            if (exam == null)
            {
                return;
            }

            // Template type "2" triggers the PrintHelper call before the workbook is opened here,
            // whereas PrintRegisterExam makes the same call after GetXlc.
            if (templateType.Equals("2"))
            {
                PrintHelper.NotLoadTemplateInOpenOffice(ExcelHelper.IsService);
            }

            // objXls is passed by ref to GetXlc, so the workbook object it returns is the one that
            // must later go to ReleaseExcel together with xlc.
            object objXls = ExcelHelper.OpenWorkbook();
            object xlc = null;
            object sheet = null;

            xlc = ExcelHelper.GetXlc(PrintTypeConsts.PrintExamProtocolV2, ref objXls);
            // The header cells follow: the protocol number is printed whole when Institution_Id is
            // set, otherwise only its last five digits (1234567890 becomes 67890), and for region
            // code 50 the establishment's full name is appended to the inspectorate name.
            sheet = ExcelHelper.GetSheet(xlc);

            // Date
            ExcelHelper.SetCell(sheet, 5, 3, $"{exam.ProtocolDate:dd.MM.yyyy}");

            // InspectorateCode + ProtocolNumber
            ExcelHelper.SetCell(sheet, 5, 12, exam.Institution_Id.HasValue ? exam.ProtocolNumber.ToString() : (Convert.ToInt64(exam.ProtocolNumber) % 100000).ToString());

            // InspectorateName + ComissionName
            ExcelHelper.SetCell(sheet, 7, 3, exam.InspectorateName + (!string.IsNullOrEmpty(establishment?.FullName) && regionCode == 50 ? $", уч. зав.: {establishment?.FullName}" : string.Empty));
            // Row 10, column 4 receives the inspector's post and full name joined by a comma, for
            // example "инспектор, Иванов И. И.".
            ExcelHelper.SetCell(sheet, 10, 4, $"{inspector.Post}, {inspector.FullName}");

            // InspectorFIO
            ExcelHelper.SetCell(sheet, 19, 5, exam.InspectorFIO);

            // Results are sorted by FirstName then Name and grouped by the pair of examinee ids;
            // GroupBy keeps the order of first appearance, so the groups follow that sort, and
            // results without an Examinee sort first because null strings compare lowest.
            var examsGroupedByExaminee = examsResults.OrderBy(c => c.Examinee != null ? c.Examinee.FirstName : null).ThenBy(c => c.Examinee != null ? c.Examinee.Name : null).GroupBy(x => new { x.Examinee_Id, x.InstitutionExaminee_Id }).ToList();

            // Количество строчек таблице
            int rowsNumber = examsGroupedByExaminee.Sum(
                x =>
                    {
                        // A missing TypeExam_Id becomes 0 here, so such an exam falls into a set
                        // only if 0 is in that id list; the selected value comes from the TypeExam
                        // navigation property.
                        var theory = x.Where(y => ExamCategoriesConsts.TheoryExamsIds.Contains((int)y.TypeExam_Id.GetValueOrDefault())).Select(y => y.TypeExam.Id).ToList();
                        var practice = x.Where(y => ExamCategoriesConsts.PracticeExamsIds.Contains((int)y.TypeExam_Id.GetValueOrDefault())).Select(y => y.TypeExam.Id).ToList();
                        var safety = x.Where(y => ExamCategoriesConsts.SafetyExamsIds.Contains((int)y.TypeExam_Id.GetValueOrDefault())).Select(y => y.TypeExam.Id).ToList();

                        // Each category that shares an id with any of the three sets takes one
                        // printed row for this examinee.
                        var categoriesCount = ExamCategoriesConsts.AllCategories.Where(
                            c =>
                            c.ExamPracticeIds.Any(cc => practice.Contains(cc))
                            || c.ExamTheoryIds.Any(cc => theory.Contains(cc))
                            || c.SafetyExamIds.Any(cc => safety.Contains(cc))).ToList().Count;

                        // An examinee with no matching category still takes one row, which matches
                        // the single rowIndex++ made later when hasAny stays false. Example:
                        // theory and practice for B plus practice for C gives 2 rows; no matching
                        // exams gives 1.
                        if (categoriesCount == 0)
                        {
                            categoriesCount = 1;
                        }

                        return categoriesCount;
                    });

            // Формирование таблицы
            var indexRowForMerge = new List<int>();
            var indexRowCorrectionNum = new List<int>();

            // The 13 array columns map to sheet columns 1 to 13, with array column c landing in
            // sheet column c + 1.
            var cellValues = new object[rowsNumber, 13];
            if (rowsNumber > 0)
            {
                // rowIndex is the array row shared by all examinees and advances per printed row,
                // while index is the ordinal printed only on each examinee's first row.
                var rowIndex = 0;
                var index = 0;
                foreach (var examineeExams in examsGroupedByExaminee)
                {
                    index++;
                    cellValues[rowIndex, 0] = index;

                    // Personal data comes from the Examinee of the group's first result, since all
                    // results in a group share the same ids.
                    var examinee = examineeExams.ToList().FirstOrDefault()?.Examinee;
                    if (examinee != null)
                    {
                        cellValues[rowIndex, 1] = $"{examinee.FirstName} {examinee.Name} {examinee.LastName}";
                        cellValues[rowIndex, 2] = $"{examinee.BirthDate:dd.MM.yyyy}";
                        // The license text is series, number and then "от " plus the issue date,
                        // with "от " present only when the date has a value.
                        cellValues[rowIndex, 3] =
                            $"{examinee.DriverLicenseSerie} {examinee.DriverLicenseNumber} {(examinee.DriverLicenseIssueDate.HasValue ? "от " : string.Empty)}{examinee.DriverLicenseIssueDate:dd.MM.yyyy}";
                        string adds = string.Empty;
                        if (examinee.EducationDocuments != null)
                        {
                            foreach (ExamineeEducationDocument examineeEducationDocument in examinee.EducationDocuments)
                            {
                                // Each document adds Issued, a ", " separator only when both
                                // Issued and Qualification are non-empty, Qualification, and a
                                // trailing ", ".
                                adds += examineeEducationDocument.Issued + (!string.IsNullOrEmpty(examineeEducationDocument.Issued) && !string.IsNullOrEmpty(examineeEducationDocument.Qualification) ? ", " : string.Empty) + examineeEducationDocument.Qualification + ", ";
                            }
                        }

                        // Strips the final ", ". Example: one document ("Школа", "B") builds
                        // "Школа, B, " and becomes "Школа, B"; with no documents adds stays empty.
                        if (adds.Length > 2)
                        {
                            adds = adds.Substring(0, adds.Length - 2);
                        }

                        cellValues[rowIndex, 4] = adds;
                    }
                    else
                    {
                        cellValues[rowIndex, 1] = string.Empty;
                        cellValues[rowIndex, 2] = string.Empty;
                        cellValues[rowIndex, 3] = string.Empty;
                        cellValues[rowIndex, 4] = string.Empty;
                    }

                    // The PDD theory exam fills array columns 9 and 10 on the examinee's first
                    // row, not per category.
                    var pddExam = examineeExams.FirstOrDefault(x => ExamCategoriesConsts.Pdd.ExamTheoryIds.Any(y => y == x.TypeExam_Id));
                    if (pddExam != null)
                    {
                        cellValues[rowIndex, 9] = !string.IsNullOrEmpty(pddExam.Resale) ? pddExam.Resale : string.Empty;
                        if (pddExam.Allowed == false)
                        {
                            cellValues[rowIndex, 10] = NotAllowed;
                        }
                        else
                        {
                            // A manual mark in HandMadePassed overrides Passed; with neither,
                            // NotEvenPassedString is shown.
                            cellValues[rowIndex, 10] = pddExam.HandMadePassed.HasValue
                                                           ? (pddExam.HandMadePassed.Value ? IsPassed : IsNotPassed)
                                                           : (pddExam.Passed == null ? NotEvenPassedString : (pddExam.Passed.Value ? IsPassed : IsNotPassed));
                        }

                        if (!examineeExams.Any(x => x.TypeExam_Id != null && ExamCategoriesConsts.Pdd.ExamTheoryIds.Any(y => y != x.TypeExam_Id)))
                        {
                            cellValues[rowIndex, 3] = "-";
                            cellValues[rowIndex, 5] = "-";
                            cellValues[rowIndex, 6] = "-";
                            cellValues[rowIndex, 7] = "-";
                            cellValues[rowIndex, 8] = "-";
                            cellValues[rowIndex, 11] = "-";
                            cellValues[rowIndex, 12] = "-";
                        }
                    }
                    else if (!string.IsNullOrEmpty(examinee.Certificate))
                    {
                        // Without a PDD exam, the certificate number goes in column 9 and the row
                        // is recorded so that sheet columns 10 and 11 of that row are merged after
                        // writing.
                        cellValues[rowIndex, 9] = $"УТМ {examinee.Certificate}";
                        indexRowCorrectionNum.Add(rowIndex);
                    }
                    else if (!string.IsNullOrEmpty(examinee.DriverLicense))
                    {
                        cellValues[rowIndex, 9] = $"В/У {examinee.DriverLicense}";
                        indexRowCorrectionNum.Add(rowIndex);
                    }
                    else
                    {
                        // With no PDD exam, certificate or license, both PDD columns get dashes
                        // and no merge is recorded.
                        cellValues[rowIndex, 9] = "-";
                        cellValues[rowIndex, 10] = "-";
                    }

                    // One arguments object is reused for every category of this examinee;
                    // CellValues refers to the same array, so PrintCategoriesExams writes straight
                    // into cellValues.
                    var arguments = new CategoryPrintArgumentsObject
                                        {
                                            CellValues = cellValues,
                                            PddExam = pddExam,
                                            RegionCode = regionCode,
                                            RowIndex = rowIndex,
                                            Sheet = sheet
                                        };

                    // hasAny marks that a category row was already used; additionalRows counts the
                    // extra rows this examinee needs beyond the first.
                    var hasAny = false;
                    var additionalRows = 0;

                    foreach (var category in ExamCategoriesConsts.AllCategories)
                    {
                        arguments.CategoryTitle = category.Title;
                        // For each category, the first result of the group whose type id is in
                        // that category's safety, theory or practice list is taken.
                        arguments.SafetyExam = examineeExams.FirstOrDefault(x => category.SafetyExamIds.Any(y => y == x.TypeExam_Id));
                        arguments.Exam = examineeExams.FirstOrDefault(x => category.ExamTheoryIds.Any(y => y == x.TypeExam_Id));
                        arguments.Practice = examineeExams.FirstOrDefault(x => category.ExamPracticeIds.Any(y => y == x.TypeExam_Id));
                        // This writes into arguments.RowIndex only when at least one of the three
                        // exams is set, which is the same condition HasExams checks below.
                        PrintCategoriesExams(arguments);

                        // Если есть заполненные экзамены
                        if (arguments.HasExams)
                            {
                                // The first filled category uses the examinee's base row; each
                                // later one inserts a sheet row at 17 and counts as an additional
                                // row for merging.
                                if (hasAny)
                                {
                                    additionalRows++;

                                    ExcelHelper.AddRows(sheet, 17, 1, 17, 13);
                                }

                                // Advancing after every filled category puts the next category on
                                // the next array row, and leaves rowIndex at the start of the next
                                // examinee.
                                rowIndex++;
                                arguments.RowIndex = rowIndex;

                                if (!hasAny)
                                {
                                    hasAny = true;
                                }
                            }

                        // The references are cleared after each category, so the object holds no
                        // exams once the loop ends.
                        arguments.SafetyExam = null;
                        arguments.Exam = null;
                        arguments.Practice = null;
                    }

                    // One entry per examinee, in print order; it equals the category count minus
                    // one, so 3 categories give 2.
                    indexRowForMerge.Add(additionalRows);

                    // An examinee without category rows still takes one row, keeping the total
                    // equal to rowsNumber.
                    if (!hasAny)
                    {
                        // Если нету заполненных экзаменов, то просто переносим строчку и едем дальше
                        rowIndex++;
                    }

                    // One more row is inserted per examinee, so the rows inserted add up to
                    // rowsNumber: one per examinee plus each additional row.
                    ExcelHelper.AddRows(sheet, 17, 1, 17, 13);
                }
            }

            // Borders and table formatting cover rowsNumber rows starting at sheet row 17, the
            // first data row of the template.
            ExcelHelper.MakeTableAtRange(sheet, 17, 1, 17 + rowsNumber - 1, 13, false);
            ExcelHelper.SetCellValues(sheet, 17, 1, 17 + rowsNumber - 1, 13, cellValues);

            // Starting at 16 makes the first increment land on row 17, so mergeRow always points
            // to the current examinee's first sheet row.
            var mergeRow = 16;
            foreach (var value in indexRowForMerge)
            {
                int merigeRequiredRow;
                mergeRow++;
                // indexRowCorrectionNum holds array rows, so 17 + x converts them to sheet rows
                // before comparing.
                if (indexRowCorrectionNum.Any(x => 17 + x == mergeRow))
                {
                    ExcelHelper.MergeCells(sheet, 10, mergeRow, 11, mergeRow, true);
                }

                // For a multi-row examinee, the examinee-level columns 1, 2, 3, 5, 10 and 11 are
                // merged over value + 1 rows. Example: 2 additional rows at row 17 merge rows 17
                // to 19, mergeRow becomes 19, and the next examinee starts at 20.
                if (value != 0)
                {
                    merigeRequiredRow = mergeRow + value;
                    ExcelHelper.MergeColumnAutoSize(sheet, 1, mergeRow, merigeRequiredRow);
                    ExcelHelper.MergeColumnAutoSize(sheet, 2, mergeRow, merigeRequiredRow);
                    ExcelHelper.MergeColumnAutoSize(sheet, 3, mergeRow, merigeRequiredRow);
                    ExcelHelper.MergeColumnAutoSize(sheet, 5, mergeRow, merigeRequiredRow);
                    ExcelHelper.MergeColumnAutoSize(sheet, 10, mergeRow, merigeRequiredRow);
                    ExcelHelper.MergeColumnAutoSize(sheet, 11, mergeRow, merigeRequiredRow);

                    mergeRow += value;
                }
            }

            // Releases the workbook and template objects obtained above.
            ExcelHelper.ReleaseExcel(objXls, xlc, null, null);
        }

        /// <summary>
        /// Печать экзамена по категориям
        /// </summary>
        /// <param name="printArguments">Аргументы</param>
        private static void PrintCategoriesExams(CategoryPrintArgumentsObject printArguments)
        {
            // With no exam for the category nothing is written, so the caller sees HasExams false
            // and does not advance the row.
            if (printArguments.SafetyExam == null && printArguments.Exam == null && printArguments.Practice == null)
            {
                return;
            }

            // Column 3 on a category row carries the category title, which replaces the license
            // text written earlier when this is the examinee's first row.
            printArguments.CellValues[printArguments.RowIndex, 3] = printArguments.CategoryTitle;
            // Safety goes to columns 5 and 6 and theory to 7 and 8, each as a resale and result
            // pair.
            PrintExam(printArguments.CellValues, printArguments.RowIndex, 5, printArguments.SafetyExam, printArguments.IsForMoscow);
            PrintExam(printArguments.CellValues, printArguments.RowIndex, 7, printArguments.Exam, printArguments.IsForMoscow);

            // The practice result counts as failed if the safety, theory or PDD exam was not
            // allowed, was marked failed by hand, or has no manual mark and Passed is not true.
            // Example: theory with no manual mark and Passed null gives true.
            var isFailed = (printArguments.SafetyExam != null && (printArguments.SafetyExam.Allowed == false || printArguments.SafetyExam.HandMadePassed == false || (printArguments.SafetyExam.HandMadePassed == null && printArguments.SafetyExam.Passed != true))) ||
                           (printArguments.Exam != null && (printArguments.Exam.Allowed == false || printArguments.Exam.HandMadePassed == false || (printArguments.Exam.HandMadePassed == null && printArguments.Exam.Passed != true))) ||
                           (printArguments.PddExam != null && (printArguments.PddExam.HandMadePassed == false || printArguments.PddExam.Allowed == false || (printArguments.PddExam.HandMadePassed == null && printArguments.PddExam.Passed != true)));

            // Practice goes to columns 11 and 12; when isFailed is true its result shows
            // NotAllowed whatever the practice marks are.
            PrintExam(printArguments.CellValues, printArguments.RowIndex, 11, printArguments.Practice, printArguments.IsForMoscow, isFailed);
        }

        /// <summary>
        /// Печать конкретного экзамена по заданным позициям
        /// </summary>
        /// <param name="cellValues">Массив выводимых значений</param>
        /// <param name="rowIndex">Номер строки</param>
        /// <param name="columnIndex">Номер столбца</param>
        /// <param name="exam">Информация по экзамену</param>
        /// <param name="isForMoscow">Это таблица для Москвы</param>
        /// <param name="isFailed">Неуд. экзамен</param>
        private static void PrintExam(object[,] cellValues, int rowIndex, int columnIndex, IS.DaldeNia.Core.Data.ExamineeExam exam, bool isForMoscow = false, bool isFailed = false)
        {
            // Each exam takes two neighbouring columns: the resale value first, then the result.
            var resaleColumn = columnIndex;
            var resultColumn = columnIndex + 1;

            // A missing exam shows dashes in both columns.
            if (exam == null)
            {
                cellValues[rowIndex, resaleColumn] = "-";
                cellValues[rowIndex, resultColumn] = "-";
                return;
            }

            cellValues[rowIndex, resaleColumn] = exam.Resale;

            // Not allowed, or a failed earlier stage passed in by the caller, shows NotAllowed and
            // skips the marks.
            if (exam.Allowed == false || isFailed)
            {
                cellValues[rowIndex, resultColumn] = NotAllowed;
                return;
            }

            // A manual mark wins; otherwise Passed decides, and an unset Passed prints as an empty
            // string when isForMoscow is true and as NotEvenPassedString otherwise.
            cellValues[rowIndex, resultColumn] = exam.HandMadePassed.HasValue
                                                     ? (exam.HandMadePassed.Value ? IsPassed : IsNotPassed)
                                                     : (exam.Passed == null ? (isForMoscow ? string.Empty : NotEvenPassedString) : (exam.Passed.Value ? IsPassed : IsNotPassed));
        }
        #endregion

        /// <summary>
        /// Печать Журнала учета кандидатов в водители и регистра выдачи удостоверений
        /// </summary>
        /// <param name="examRegisterData">Данные реестра экзамена</param>
        /// <param name="templateType">Шаблон печати</param>
        public static void PrintRegisterExam(System.Collections.Generic.List<ExamRegisterData> examRegisterData, string templateType)
        {
            // The register uses its own template constant but the same open, fill and release
            // sequence as the protocol.
            object objXls = ExcelHelper.OpenWorkbook();
            object xlc = null;
            object sheet = null;

            xlc = ExcelHelper.GetXlc(PrintTypeConsts.PrintRegisterExam, ref objXls);
            if (templateType.Equals("2"))
            {
                PrintHelper.NotLoadTemplateInOpenOffice(ExcelHelper.IsService);
            }

            sheet = ExcelHelper.GetSheet(xlc);
            // Data starts at sheet row 6; row 5 is included only in the table formatting at the
            // end.
            const int StartingRowIndex = 6;

            int i = StartingRowIndex;

            // This first pass wraps each record in ExamResults and counts its extra rows: results
            // minus one, or zero when it has no results.
            int examRegisterCount = examRegisterData.Count;
            int resultCount = 0;
            int maxResultsCount = 0;
            List<ExamResults> examResults = new List<ExamResults>();
            for (int index = 0; index <= examRegisterCount - 1; index++)
            {
                var examResult = new ExamResults(examRegisterData[index]);
                examResults.Add(examResult);
                if (examResult.Results.Count > 0)
                {
                    resultCount = examResult.Results.Count - 1;
                }
                else
                {
                    resultCount = 0;
                }

                maxResultsCount += resultCount;
            }

            // One base row per record is added. Example: records with 3, 0 and 1 results give 2 +
            // 0 + 0 extra rows plus 3, so 5 rows.
            maxResultsCount +=  examRegisterCount;
            // The 16 array columns map to sheet columns 1 to 16.
            object[,] values = new object[maxResultsCount, 16];
            
            // Делаем необходимое количество строк для печати
            ExcelHelper.AddRows(sheet, i, 1, i + maxResultsCount - 1, 16);
            // Rows for the whole block are inserted before this loop; within it, i is the sheet
            // row of the current record's first line.
            for (int index = 0; index <= examRegisterCount - 1; index++)
            {
                ExamResults examResult = examResults[index];
                ExamRegisterData examRegister = examResult.ExamRegisterData;

                //Определяем дополнительную длину строки таблицы, если есть дополнительные результаты
                if (examResult.Results.Count > 0)
                {
                    // resultCount is recomputed the same way as in the counting pass, so the rows
                    // used and merged here match the array size.
                    resultCount = examResult.Results.Count - 1;
                }
                else
                {
                    resultCount = 0;
                }

                // i - StartingRowIndex converts the sheet row to an array row; record-level fields
                // go only on the record's first row.
                values[i - StartingRowIndex, 0] = examRegister.InspectorateCode;
                values[i - StartingRowIndex, 1] = examRegister.ExamineeFIO.ToUpper();
                values[i - StartingRowIndex, 2] = $"{examRegister.BirthDate:dd.MM.yyyy}";
                values[i - StartingRowIndex, 4] = examRegister.EducationalInstitutionName;
                
                // The PDD columns stay null when both resale and result are blank.
                if (!string.IsNullOrWhiteSpace(examRegister.ResalePDD) || !string.IsNullOrWhiteSpace(examRegister.ResultPDD))
                {
                    values[i - StartingRowIndex, 9] = examRegister.ResalePDD;
                    values[i - StartingRowIndex, 10] = examRegister.ResultPDD;
                }
                
                values[i - StartingRowIndex, 13] = $"{examRegister.ProtocolDate:dd.MM.yyyy}";
                values[i - StartingRowIndex, 14] = examRegister.ProtocolNumber;
                // The ordinal in the last column follows the input order starting from 1.
                values[i - StartingRowIndex, 15] = index + 1;

                // Заполняем Результаты нескольки экзаменов
                for (int y = 0; y <= examResult.Results.Count - 1; y++)
                {
                    // Each result takes its own row under the record's first row, filling only the
                    // per-result columns.
                    values[i - StartingRowIndex + y, 3] = examResult.Results[y].ExamCategory;
                    values[i - StartingRowIndex + y, 5] = examResult.Results[y].BeResale;
                    values[i - StartingRowIndex + y, 6] = examResult.Results[y].BeResult;
                    values[i - StartingRowIndex + y, 7] = examResult.Results[y].EmResale;
                    values[i - StartingRowIndex + y, 8] = examResult.Results[y].EmResult;
                    values[i - StartingRowIndex + y, 11] = examResult.Results[y].PracticeResale;
                    values[i - StartingRowIndex + y, 12] = examResult.Results[y].PracticeResult;
                }

                // Only records with two or more results are merged: sheet columns 1, 2, 3, 5, 10,
                // 11, 14, 15 and 16, which hold the record-level values, span resultCount + 1
                // rows.
                if (examResult.Results.Count > 1)
                {
                    /* Блок объединения ячеек+делает ячейки автоограничения высоты*/
                    ExcelHelper.MergeCells(sheet, 1, i, 1, i + resultCount, true);
                    ExcelHelper.MergeCells(sheet, 2, i, 2, i + resultCount, true);
                    ExcelHelper.MergeCells(sheet, 3, i, 3, i + resultCount, true);
                    ExcelHelper.MergeCells(sheet, 5, i, 5, i + resultCount, true);
                    ExcelHelper.MergeCells(sheet, 10, i, 10, i + resultCount, true);
                    ExcelHelper.MergeCells(sheet, 11, i, 11, i + resultCount, true);
                    ExcelHelper.MergeCells(sheet, 14, i, 14, i + resultCount, true);
                    ExcelHelper.MergeCells(sheet, 15, i, 15, i + resultCount, true);
                    ExcelHelper.MergeCells(sheet, 16, i, 16, i + resultCount, true);
                }

                // Каждый раз увеличиваем индекс строки, на количество результатов
                i = i + resultCount + 1;
            }

            // i - 1 is the last sheet row written, since i always points one row past the previous
            // record.
            ExcelHelper.SetCellValues(sheet, StartingRowIndex, 1, i - 1, 16, values);
            ExcelHelper.SetCellsAlignmentCenter(sheet, StartingRowIndex, 1, i - 1, 16);
            // The table range starts one row above the data so the header row at 5 is included.
            ExcelHelper.MakeTableAtRange(sheet, StartingRowIndex - 1, 1, i - 1, 16, true);
            ExcelHelper.ReleaseExcel(objXls, xlc, null, null);
        }

        /// <summary>
        /// Результат сдачи
        /// </summary>
        private partial class ExamResultItem
        {
            /// <summary>
            /// Category label of one result, printed in register column 3.
            /// </summary>
            public string ExamCategory { get; set; }

            /// <summary>
            /// Resale value printed in register column 5.
            /// </summary>
            public string BeResale { get; set; }

            /// <summary>
            /// Result value printed in register column 6.
            /// </summary>
            public string BeResult { get; set; }
        }

        /// <summary>
        /// Аргументы печати
        /// </summary>
        private class CategoryPrintArgumentsObject
        {
            /// <summary>
            /// Лист печати
            /// </summary>
            public object Sheet { get; set; }

            /// <summary>
            /// Экзамен
            /// </summary>
            public ExamineeExam Exam { get; set; }

            /// <summary>
            /// Экзамен По безопасности
            /// </summary>
            public ExamineeExam SafetyExam { get; set; }

            /// <summary>
            /// Экзамен ПДД
            /// </summary>
            public ExamineeExam PddExam { get; set; }

            /// <summary>
            /// Практический экзамен
            /// </summary>
            public ExamineeExam Practice { get; set; }

            /// <summary>
            /// Выводимые значения
            /// </summary>
            public object[,] CellValues { get; set; }

            /// <summary>
            /// Требуется смещение номера
            /// </summary>
            public bool NeedsOffset { get; set; }

            /// <summary>
            /// Строка
            /// </summary>
            public int RowIndex { get; set; }

            /// <summary>
            /// Код региона
            /// </summary>
            public byte RegionCode { get; set; }

            /// <summary>
            /// Категория
            /// </summary>
            public string CategoryTitle { get; set; }

            /// <summary>
            /// True only for region code 50, the same code the protocol header checks; PrintExam
            /// then prints an unset Passed as blank.
            /// </summary>
            public bool IsForMoscow
            {
                get
                {
                    return RegionCode == 50;
                }
            }

            /// <summary>
            /// PddExam is not counted, because it is shared by all categories of an examinee; only
            /// the three per-category exams decide whether a category row was used.
            /// </summary>
            public bool HasExams
            {
                get
                {
                    return SafetyExam != null || Exam != null || Practice != null;
                }
            }
        }
    }
}
