/*
 * Fills the exam protocol spreadsheet for the current exam through ExcelHelper. It opens the
 * PrintExamProtocol template and writes the header cells, then adds one block of sheet rows per
 * examinee, with one row for each practical exam category found in that examinee's records.
 * Records come from two ExamineeExamDAO queries, one by exam and one by institution; they are
 * sorted by FirstName then Name and grouped per examinee key. While the loop inserts sheet rows
 * one at a time, it fills a parallel object buffer that is written in a single SetCellValues call
 * starting at row 17. Per-examinee columns are merged across each block, partly inside the loop
 * and partly in a second pass driven by the per-block row counts.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using IS.DaldeNia.Core.Data;
using IS.DaldeNia.Core.Data.Consts;
using IS.DaldeNia.DAL.Common;
using IS.DaldeNia.DAL.Exam;
using IS.DaldeNia.Platform.DAL.Common;
using IS.DaldeNia.Platform.Core.Data;
using IS.DaldeNia.UI.Common;
using IS.DaldeNia.UI.Common.ViewModels;

namespace IS.DaldeNia.UI.Exam.ViewModels
{
    public partial class ExamineeExamDataViewModel : AbstractDataViewModel<ExamineeExamView, ExamineeExam, ExamineeExamViewDAO,
        Views.IExamineeExamDataView>
    {
        /// <summary>
        /// Builds the protocol in the Excel instance that ExcelHelper opens and returns nothing.
        /// The view is only used to show a message when the template setting is not supported. The
        /// sheet is filled top-down: header cells in rows 5, 7 and 10, data rows from 17 downward,
        /// and the inspector name three rows below the last data row.
        /// </summary>
        private void PrintExam()
        {
            // When TemplatesType is "2", printing stops here. The view shows the
            // UnsupportedOpenOffice message with an OK button, and no workbook is opened or
            // released.
            if (ClientOptionManager.TemplatesType == "2")
            {
                _view.ShowMessage(PrintTypeConsts.UnsupportedOpenOffice, "Внимание!",
                    System.Windows.MessageBoxButton.OK,
                    System.Windows.MessageBoxImage.Exclamation);
            }
            else
            {
                // All three handles are kept as object and passed back into ExcelHelper. oExcel is
                // the application, xlsConv is what GetXlc returns for the template, and worksheet
                // is taken from xlsConv.
                object oExcel = null, xlsConv = null, worksheet = null;
                // OpenWorkbook supplies the application object that is cast below and later passed
                // to GetXlc and ReleaseExcel.
                oExcel = ExcelHelper.OpenWorkbook();
                Microsoft.Office.Interop.Excel.Application excelApplication = (Microsoft.Office.Interop.Excel.Application)oExcel;
                if ((excelApplication != null))
                {
                    Microsoft.Office.Interop.Excel.XlReferenceStyle refStyle =
                        excelApplication.ReferenceStyle;
                }
                // oExcel is passed by ref, so GetXlc may replace it. ReleaseExcel at the end
                // receives whatever value it holds after this call.
                xlsConv = ExcelHelper.GetXlc(PrintTypeConsts.PrintExamProtocol, ref oExcel);
                // Sheet index 1 is the only sheet this method writes to.
                worksheet = ExcelHelper.GetSheet(xlsConv, 1);
                // Without a current exam, the template is still opened and then released with no
                // cells written.
                if (CurrentExam != null)
                {
                    // SetCell takes the row first, then the column. The protocol date goes to row
                    // 5, column 3 as dd.MM.yyyy, and a null date formats as an empty string.
                    ExcelHelper.SetCell(worksheet, 5, 3, String.Format("{0:dd.MM.yyyy}", CurrentExam.ProtocolDate));
                    // Protocol number in row 5, column 13. With an Institution_Id it is printed as
                    // stored. Without one it is converted to Int64 and only its last five digits
                    // are kept: for example, 123456789 % 100000 gives 56789.
                    ExcelHelper.SetCell(worksheet, 5, 13, (CurrentExam.Institution_Id != null) ? String.Format("{0}", CurrentExam.ProtocolNumber) : String.Format("{0}", Convert.ToInt64(CurrentExam.ProtocolNumber) % 100000));
                    // Stays empty unless ExamClient_Id is set, so without it the suffix in row 7
                    // is never added.
                    String sectionChief = String.Empty;
                    if (CurrentExam.ExamClient_Id != null)
                    {
                        // The exam client's FullName is fetched whenever the id is set, but it
                        // only reaches the sheet when Current.RegionCode is 50.
                        sectionChief = GetDAO<Exam_ExamClientDAO>().GetById(CurrentExam.ExamClient_Id.Value).FullName;
                    }
                    // Row 7, column 3 joins the inspectorate name with an optional suffix. The
                    // suffix ", уч. зав.: " plus the section chief is added only for region code
                    // 50 and a non-empty chief. For example, "Inspectorate" and "Chief" give
                    // "Inspectorate, уч. зав.: Chief". Both parts may be empty, so the cell can be
                    // blank.
                    ExcelHelper.SetCell(worksheet, 7, 3, String.Format("{0}{1}", (!String.IsNullOrEmpty(CurrentExam.InspectorateName))
                    ? CurrentExam.InspectorateName: "",
                    (!String.IsNullOrEmpty(sectionChief) && Current.RegionCode == 50) ?
                    (", уч. зав.: " + sectionChief) : ""));
                    // Row 10, column 5 holds the inspector's post and FIO separated by one space.
                    // If both are null, the cell holds a single space.
                    ExcelHelper.SetCell(worksheet, 10, 5, String.Format("{0} {1}", CurrentExam.InspectorPost, CurrentExam.InspectorFIO));
                    // Records tied to this exam through its Id.
                    var examExamineeExams = GetDAO<ExamineeExamDAO>().GetExamineeExamByExamId(CurrentExam.Id);
                    // Records tied to the exam's institution through Institution_Id and
                    // Institution_Guid; either value may be null here.
                    var institutionExamineeExams = GetDAO<ExamineeExamDAO>().GetExamineeExamByInstitutionId(CurrentExam.Institution_Id, CurrentExam.Institution_Guid); ;
                    // Both result sets go into one list, and nothing removes duplicates between
                    // them.
                    var examineesExam = new List<ExamineeExam>();
                    // A null result from either query is skipped instead of being passed to
                    // AddRange.
                    if (examExamineeExams != null) examineesExam.AddRange(examExamineeExams);
                    if (institutionExamineeExams != null) examineesExam.AddRange(institutionExamineeExams);
                        
                    // Sorts by examinee FirstName, then Name. Records without an Examinee come
                    // first, because the default string comparer orders null before any string.
                    // The records are then grouped by the (Examinee_Id, InstitutionExaminee_Id)
                    // pair. GroupBy keeps the order in which each key first appears, so examinees
                    // are printed in this sort order, and each group holds every record of one
                    // examinee.
                    var groupedExaminees = examineesExam.OrderBy(c => c.Examinee != null ? c.Examinee.FirstName : null).ThenBy(c => c.Examinee != null ? c.Examinee.Name : null).GroupBy(x => new
                    {
                        x.Examinee_Id,
                        x.InstitutionExaminee_Id
                    }).ToList();
                    // Counts records, not examinees. The count sizes the buffer and decides
                    // whether the table and footer are written.
                    var allCnt = examineesExam.Count;
                    // Buffer row k becomes sheet row 17 + k, and index c becomes sheet column c +
                    // 1. Indices 0-3 and 5 hold per-examinee details: number, name, birth date,
                    // licence and education. Indices 10-11 hold the type 6 Resale and result, and
                    // index 4 holds the category label. Indices 6-7, 8-9 and 12-13 are three
                    // Resale/result pairs for the category row. Cells never assigned stay null.
                    Object[,] cells_Value = new Object[allCnt, 14];
                    // Last sheet row filled so far. It starts at 16, the row just above the first
                    // data row, and every AddRows call below first advances it by one.
                    int rowNumber = 16;
                    // One entry per examinee block. It first holds the block's starting rowNumber
                    // and is then overwritten with the number of rows the block used, which the
                    // final merge pass replays.
                    List<int> rowsCount = new List<int>();
                    // With no records the loop is skipped, and only the header cells end up on the
                    // sheet.
                    if (allCnt > 0)
                    {
                        // k is the current buffer row, shared across all examinees. It moves when
                        // a block needs a second or later category row, and once at the end of
                        // each examinee.
                        var k = 0;
                        // j is the 1-based running examinee number printed in column 1.
                        var j = 0;
                        foreach (var examineeExams in groupedExaminees)
                        {
                            j++;
                            // Saves the block's starting rowNumber for the height computed at the
                            // end of this iteration.
                            rowsCount.Add(rowNumber);
                            // Stays false until the first category row for this examinee is
                            // placed. Later category checks use it to decide whether to advance k
                            // first, so the first category row shares buffer row k with the
                            // examinee's name and details.
                            var hasMultipleRows = false;
                            // t is the first sheet row of this examinee's block and the top of
                            // every merge below.
                            var t = rowNumber + 1;
                            // Written once per examinee, on the block's first buffer row, so the
                            // later merge of column 1 shows it across the block.
                            cells_Value[k, 0] = j;
                            Examinee examinee = null;
                            // A group produced by GroupBy has at least one element, so this is not
                            // null. Identity fields are read from the group's first record only.
                            var firstExaminee = examineeExams.FirstOrDefault();
                            // Examinee_Id takes priority. Otherwise the examinee is looked up by
                            // InstitutionExaminee_Id together with the record's Institution_Guid,
                            // and only when both are set.
                            if (firstExaminee.Examinee_Id != null)
                            {
                                examinee = GetDAO<ExamineeDAO>().GetById(firstExaminee.Examinee_Id.Value);
                            }
                            else if (firstExaminee.InstitutionExaminee_Id != null && firstExaminee.Institution_Guid != null)
                            {
                                examinee = GetDAO<ExamineeDAO>().GetByInstitutionId(firstExaminee.InstitutionExaminee_Id.Value, firstExaminee.Institution_Guid.Value);
                            }
                            // When neither lookup applies or the lookup returns null, the name,
                            // birth date, licence and education cells are set to empty strings
                            // instead.
                            if (examinee != null)
                            {
                                // Full name in the order FirstName, Name, LastName, separated by
                                // single spaces.
                                cells_Value[k, 1] = String.Format("{0} {1} {2}", examinee.FirstName, examinee.Name, examinee.LastName);
                                // Birth date as dd.MM.yyyy; a null date gives an empty string.
                                cells_Value[k, 2] = String.Format("{0:dd.MM.yyyy}", examinee.BirthDate);
                                // Licence cell: series, number, "от" and the issue date as
                                // dd.MM.yyyy. A null series or number becomes empty. A null date
                                // drops both "от" and the date, so series S and number N with no
                                // date print "S N" followed by two spaces.
                                cells_Value[k, 3] = String.Format("{0} {1} {2} {3:dd.MM.yyyy}", (examinee.DriverLicenseSerie ?? ""), (examinee.DriverLicenseNumber ?? ""),
                                    (examinee.DriverLicenseIssueDate != null) ? "от" : "", examinee.DriverLicenseIssueDate);
                                // Education documents are fetched by the examinee's Id,
                                // Institution_Id and Institution_Guid.
                                var education = GetDAO<ExamineeEducationDocumentDAO>().Get(examinee.Id, examinee.Institution_Id, examinee.Institution_Guid);
                                string str = "";
                                // Each document adds Issued, then ", " only when both Issued and
                                // Qualification are non-empty, then Qualification, then a trailing
                                // ", ".
                                foreach (var ed in education)
                                {
                                    str += ed.Issued + ((!String.IsNullOrEmpty(ed.Issued) && !String.IsNullOrEmpty(ed.Qualification)) ? ", " : "") +
                                    ed.Qualification + ", ";
                                }
                                // Removes the final ", ". For example, documents (Issued "X",
                                // Qualification "Y") and (Issued "", Qualification "Z") build "X,
                                // Y, Z, " and print as "X, Y, Z". With no documents the string
                                // stays empty and the length check skips the trim.
                                if (str.Length > 2) str = str.Substring(0, str.Length - 2);
                                cells_Value[k, 5] = str;
                            }
                            else
                            {
                                cells_Value[k, 1] = "";
                                cells_Value[k, 2] = "";
                                cells_Value[k, 3] = "";
                                cells_Value[k, 5] = "";
                            }
                            // The type 6 record, if any, fills the per-examinee pair at indices
                            // 10-11 (sheet columns 11-12), which is merged over the whole block.
                            // Its state is also checked by every dependent result in the last pair
                            // below.
                            var examineeExamPDD = examineeExams.FirstOrDefault(x => (x.TypeExam_Id != null) && (x.TypeExam_Id.Value == 6));
                            if (examineeExamPDD != null)
                            {
                                // Resale is copied when non-empty; null or empty becomes an empty
                                // string. The same pattern is used for every Resale cell below.
                                cells_Value[k, 10] = !String.IsNullOrEmpty(examineeExamPDD.Resale) ? examineeExamPDD.Resale : "";
                                // This result text is used throughout. If Allowed is false the
                                // cell reads "не допущен". Otherwise HandMadePassed overrides
                                // Passed when set: an effective null gives "не сдавал", true gives
                                // "сдан" and false gives "не сдан". For example, HandMadePassed
                                // false with Passed true prints "не сдан".
                                cells_Value[k, 11] = (examineeExamPDD.Allowed == false) ? "не допущен" : (((examineeExamPDD.HandMadePassed ?? examineeExamPDD.Passed) == null) ? "не сдавал" : ((bool)(examineeExamPDD.HandMadePassed ?? examineeExamPDD.Passed) ? "сдан" : "не сдан"));
                                // If no record of this examinee has a non-null type other than 6,
                                // no category check below can match. So the single sheet row is
                                // added here and every category cell is set to "-".
                                // hasMultipleRows stays false, and the padding row added after the
                                // category checks is then skipped because rowNumber already
                                // reached t.
                                if (examineeExams.FirstOrDefault(x => ((x.TypeExam_Id != null) && (x.TypeExam_Id.Value != 6))) == null)
                                {
                                    rowNumber++;
                                    ExcelHelper.AddRows(worksheet, rowNumber, 1, rowNumber, 14);
                                    cells_Value[k, 4] = "-";
                                    cells_Value[k, 6] = "-";
                                    cells_Value[k, 7] = "-";
                                    cells_Value[k, 8] = "-";
                                    cells_Value[k, 9] = "-";
                                    cells_Value[k, 12] = "-";
                                    cells_Value[k, 13] = "-";
                                }
                            }
                            else
                            {
                                // Without a type 6 record, its two columns show "-".
                                cells_Value[k, 10] = "-";
                                cells_Value[k, 11] = "-";
                            }
                            // Category AI matches type 1 or 101, taking the first match. It is the
                            // first category checked, so hasMultipleRows is still false here and
                            // the row uses buffer row k without advancing it.
                            var practCategoryA1 = examineeExams.FirstOrDefault(x => ((x.TypeExam_Id != null) && (x.TypeExam_Id.Value == 1)) ||
                                (x.TypeExam_Id != null) && (x.TypeExam_Id.Value == 101));
                            if (practCategoryA1 != null)
                            {
                                hasMultipleRows = true;
                                // Each category row inserts one sheet row after the previous one.
                                // This keeps the sheet row being filled at 17 + k, the position
                                // SetCellValues later writes buffer row k to.
                                rowNumber++;
                                ExcelHelper.AddRows(worksheet, rowNumber, 1, rowNumber, 13);
                                // The middle pair has no AI counterpart, so it is dashed.
                                cells_Value[k, 8] = "-";
                                cells_Value[k, 9] = "-";
                                // Category label for sheet column 5.
                                cells_Value[k, 4] = "AI";
                                cells_Value[k, 6] = !String.IsNullOrEmpty(practCategoryA1.Resale) ? practCategoryA1.Resale : "";
                                cells_Value[k, 7] = (practCategoryA1.Allowed == false) ? "не допущен" : (((practCategoryA1.HandMadePassed ?? practCategoryA1.Passed) == null) ? "не сдавал" : ((bool)(practCategoryA1.HandMadePassed ?? practCategoryA1.Passed) ? "сдан" : "не сдан"));

                                // Type 16 fills the last pair, on the same row as AI.
                                var practCategoryA1Moto = examineeExams.FirstOrDefault(x => ((x.TypeExam_Id != null) && (x.TypeExam_Id.Value == 16)));
                                if (practCategoryA1Moto != null)
                                {
                                    cells_Value[k, 12] = !String.IsNullOrEmpty(practCategoryA1Moto.Resale) ? practCategoryA1Moto.Resale : "";
                                    // Dependent result: "не допущен" when type 16 itself is not
                                    // allowed, or when AI or the type 6 record is blocked. A
                                    // record is blocked when Allowed is false, HandMadePassed is
                                    // false, or HandMadePassed is null and Passed is not true.
                                    // Otherwise the usual text applies, except that region code 50
                                    // prints " " instead of "не сдавал". For example, AI with both
                                    // flags null makes type 16 print "не допущен" even if it
                                    // passed.
                                    cells_Value[k, 13] = (practCategoryA1Moto.Allowed == false || practCategoryA1.Allowed == false || practCategoryA1.HandMadePassed == false || (practCategoryA1.HandMadePassed == null && practCategoryA1.Passed != true) ||
                                        (examineeExamPDD != null && (examineeExamPDD.HandMadePassed == false || examineeExamPDD.Allowed == false || (examineeExamPDD.HandMadePassed == null && examineeExamPDD.Passed != true))))
                                        ? "не допущен"
                                        : ((practCategoryA1Moto.HandMadePassed ?? practCategoryA1Moto.Passed) == null) ? (Current.RegionCode == 50 ? " " : "не сдавал") : ((bool)(practCategoryA1Moto.HandMadePassed ?? practCategoryA1Moto.Passed) ? "сдан" : "не сдан");
                                }
                                else
                                {
                                    // No type 16 record, so the last pair is dashed.
                                    cells_Value[k, 12] = "-";
                                    cells_Value[k, 13] = "-";
                                }


                            }
                            else
                            {
                                // Without AI, a type 16 record still gets its own AI row. The
                                // first and middle pairs are dashed, and its result depends only
                                // on itself and the type 6 record.
                                var practCategoryA1Moto = examineeExams.FirstOrDefault(x => ((x.TypeExam_Id != null) && (x.TypeExam_Id.Value == 16)));
                                if (practCategoryA1Moto != null)
                                {
                                    // No earlier category row can exist for this examinee at this
                                    // point, so k is used as is.
                                    hasMultipleRows = true;
                                    rowNumber++;
                                    ExcelHelper.AddRows(worksheet, rowNumber, 1, rowNumber, 13);
                                    cells_Value[k, 4] = "AI";
                                    cells_Value[k, 12] = !String.IsNullOrEmpty(practCategoryA1Moto.Resale) ? practCategoryA1Moto.Resale : "";
                                    // Blocked only by its own Allowed flag or by a blocked type 6
                                    // record, using the same blocking test as above.
                                    cells_Value[k, 13] = (practCategoryA1Moto.Allowed == false || (examineeExamPDD != null && (examineeExamPDD.HandMadePassed == false || examineeExamPDD.Allowed == false || (examineeExamPDD.HandMadePassed == null && examineeExamPDD.Passed != true))))
                                        ? "не допущен"
                                        : ((practCategoryA1Moto.HandMadePassed ?? practCategoryA1Moto.Passed) == null) ? (Current.RegionCode == 50 ? " " : "не сдавал") : ((bool)(practCategoryA1Moto.HandMadePassed ?? practCategoryA1Moto.Passed) ? "сдан" : "не сдан");
                                    cells_Value[k, 6] = "-";
                                    cells_Value[k, 7] = "-";
                                    cells_Value[k, 8] = "-";
                                    cells_Value[k, 9] = "-";
                                }
                            }
                            // AII is type 7, paired with type 17 in the last pair, and follows the
                            // same layout and rules as AI.
                            var practCategoryA2 = examineeExams.FirstOrDefault(x => (x.TypeExam_Id != null) && (x.TypeExam_Id.Value == 7));
                            if (practCategoryA2 != null)
                            {
                                // A second or later category row moves to a new buffer row, so k
                                // again matches the sheet row just inserted. The first category
                                // row reuses k, which already holds the examinee details.
                                if (hasMultipleRows) k++;
                                hasMultipleRows = true;
                                rowNumber++;
                                ExcelHelper.AddRows(worksheet, rowNumber, 1, rowNumber, 13);
                                cells_Value[k, 8] = "-";
                                cells_Value[k, 9] = "-";
                                cells_Value[k,4] = "AII";
                                cells_Value[k, 6] = !String.IsNullOrEmpty(practCategoryA2.Resale) ? practCategoryA2.Resale : "";
                                cells_Value[k, 7] = (practCategoryA2.Allowed == false) ? "не допущен" : (((practCategoryA2.HandMadePassed ?? practCategoryA2.Passed) == null) ? "не сдавал" : ((bool)(practCategoryA2.HandMadePassed ?? practCategoryA2.Passed) ? "сдан" : "не сдан"));

                                // Type 17's result is blocked by itself, by type 7, or by the type
                                // 6 record, in the same way as type 16.
                                var practCategoryA2Moto = examineeExams.FirstOrDefault(x => ((x.TypeExam_Id != null) && (x.TypeExam_Id.Value == 17)));
                                if (practCategoryA2Moto != null)
                                {
                                    cells_Value[k, 12] = !String.IsNullOrEmpty(practCategoryA2Moto.Resale) ? practCategoryA2Moto.Resale : "";
                                    cells_Value[k, 13] = (practCategoryA2Moto.Allowed == false || practCategoryA2.Allowed == false || practCategoryA2.HandMadePassed == false || (practCategoryA2.HandMadePassed == null && practCategoryA2.Passed != true) ||
                                        (examineeExamPDD != null && (examineeExamPDD.HandMadePassed == false || examineeExamPDD.Allowed == false || (examineeExamPDD.HandMadePassed == null && examineeExamPDD.Passed != true))))
                                        ? "не допущен"
                                        : ((practCategoryA2Moto.HandMadePassed ?? practCategoryA2Moto.Passed) == null) ? (Current.RegionCode == 50 ? " " : "не сдавал") : ((bool)(practCategoryA2Moto.HandMadePassed ?? practCategoryA2Moto.Passed) ? "сдан" : "не сдан");
                                }
                                else
                                {
                                    cells_Value[k, 12] = "-";
                                    cells_Value[k, 13] = "-";
                                }


                            }
                            else
                            {
                                // Type 17 without type 7 gets its own AII row with the first and
                                // middle pairs dashed. It is blocked only by itself or by the type
                                // 6 record.
                                var practCategoryA2Moto = examineeExams.FirstOrDefault(x => ((x.TypeExam_Id != null) && (x.TypeExam_Id.Value == 17)));
                                if (practCategoryA2Moto != null)
                                {
                                    // Moves to a fresh buffer row only when an AI row was already
                                    // placed for this examinee.
                                    if (hasMultipleRows) k++;
                                    hasMultipleRows = true;
                                    rowNumber++;
                                    ExcelHelper.AddRows(worksheet, rowNumber, 1, rowNumber, 13);
                                    cells_Value[k, 6] = "-";
                                    cells_Value[k, 7] = "-";
                                    cells_Value[k, 8] = "-";
                                    cells_Value[k, 9] = "-";
                                    cells_Value[k, 4] = "AII";
                                    cells_Value[k, 12] = !String.IsNullOrEmpty(practCategoryA2Moto.Resale) ? practCategoryA2Moto.Resale : "";
                                    cells_Value[k, 13] = (practCategoryA2Moto.Allowed == false || (examineeExamPDD != null && (examineeExamPDD.HandMadePassed == false || examineeExamPDD.Allowed == false || (examineeExamPDD.HandMadePassed == null && examineeExamPDD.Passed != true))))
                                        ? "не допущен"
                                        : ((practCategoryA2Moto.HandMadePassed ?? practCategoryA2Moto.Passed) == null) ? (Current.RegionCode == 50 ? " " : "не сдавал") : ((bool)(practCategoryA2Moto.HandMadePassed ?? practCategoryA2Moto.Passed) ? "сдан" : "не сдан");
                                }
                            }

                            // AIII matches type 8 or 108, taking the first match, and is paired
                            // with type 18 in the last pair.
                            var practCategoryA3 = examineeExams.FirstOrDefault(x => ((x.TypeExam_Id != null) && (x.TypeExam_Id.Value == 8)) ||
                                (x.TypeExam_Id != null) && (x.TypeExam_Id.Value == 108));
                            if (practCategoryA3 != null)
                            {
                                if (hasMultipleRows) k++;
                                hasMultipleRows = true;
                                rowNumber++;
                                ExcelHelper.AddRows(worksheet, rowNumber, 1, rowNumber, 13);
                                cells_Value[k, 8] = "-";
                                cells_Value[k, 9] = "-";
                                cells_Value[k, 4] = "AIII";
                                cells_Value[k, 6] = !String.IsNullOrEmpty(practCategoryA3.Resale) ? practCategoryA3.Resale : "";
                                cells_Value[k, 7] = (practCategoryA3.Allowed == false) ? "не допущен" : (((practCategoryA3.HandMadePassed ?? practCategoryA3.Passed) == null) ? "не сдавал" : ((bool)(practCategoryA3.HandMadePassed ?? practCategoryA3.Passed) ? "сдан" : "не сдан"));

                                var practCategoryA3Moto = examineeExams.FirstOrDefault(x => ((x.TypeExam_Id != null) && (x.TypeExam_Id.Value == 18)));
                                if (practCategoryA3Moto != null)
                                {
                                    cells_Value[k, 12] = !String.IsNullOrEmpty(practCategoryA3Moto.Resale) ? practCategoryA3Moto.Resale : "";
                                    // Type 18 is blocked by itself, by the AIII record, or by the
                                    // type 6 record.
                                    cells_Value[k, 13] = (practCategoryA3Moto.Allowed == false || practCategoryA3.Allowed == false || practCategoryA3.HandMadePassed == false || (practCategoryA3.HandMadePassed == null && practCategoryA3.Passed != true) ||
                                        (examineeExamPDD != null && (examineeExamPDD.HandMadePassed == false || examineeExamPDD.Allowed == false || (examineeExamPDD.HandMadePassed == null && examineeExamPDD.Passed != true))))
                                        ? "не допущен"
                                        : ((practCategoryA3Moto.HandMadePassed ?? practCategoryA3Moto.Passed) == null) ? (Current.RegionCode == 50 ? " " : "не сдавал") : ((bool)(practCategoryA3Moto.HandMadePassed ?? practCategoryA3Moto.Passed) ? "сдан" : "не сдан");
                                }
                                else
                                {
                                    cells_Value[k, 12] = "-";
                                    cells_Value[k, 13] = "-";
                                }


                            }
                            else
                            {
                                // Type 18 without an AIII record forms its own AIII row and
                                // depends only on itself and the type 6 record.
                                var practCategoryA3Moto = examineeExams.FirstOrDefault(x => ((x.TypeExam_Id != null) && (x.TypeExam_Id.Value == 18)));
                                if (practCategoryA3Moto != null)
                                {
                                    if (hasMultipleRows) k++;
                                    hasMultipleRows = true;
                                    rowNumber++;
                                    ExcelHelper.AddRows(worksheet, rowNumber, 1, rowNumber, 13);
                                    cells_Value[k, 6] = "-";
                                    cells_Value[k, 7] = "-";
                                    cells_Value[k, 8] = "-";
                                    cells_Value[k, 9] = "-";
                                    cells_Value[k, 4] = "AIII";
                                    cells_Value[k, 12] = !String.IsNullOrEmpty(practCategoryA3Moto.Resale) ? practCategoryA3Moto.Resale : "";
                                    cells_Value[k, 13] = (practCategoryA3Moto.Allowed == false || (examineeExamPDD != null && (examineeExamPDD.HandMadePassed == false || examineeExamPDD.Allowed == false || (examineeExamPDD.HandMadePassed == null && examineeExamPDD.Passed != true))))
                                        ? "не допущен"
                                        : ((practCategoryA3Moto.HandMadePassed ?? practCategoryA3Moto.Passed) == null) ? (Current.RegionCode == 50 ? " " : "не сдавал") : ((bool)(practCategoryA3Moto.HandMadePassed ?? practCategoryA3Moto.Passed) ? "сдан" : "не сдан");
                                }
                            }

                            // AIV is type 9, paired with type 19 in the last pair.
                            var practCategoryA4 = examineeExams.FirstOrDefault(x => (x.TypeExam_Id != null) && (x.TypeExam_Id.Value == 9));
                            if (practCategoryA4 != null)
                            {
                                if (hasMultipleRows) k++;
                                hasMultipleRows = true;
                                rowNumber++;
                                ExcelHelper.AddRows(worksheet, rowNumber, 1, rowNumber, 13);
                                cells_Value[k, 8] = "-";
                                cells_Value[k, 9] = "-";
                                cells_Value[k, 4] = "AIV";
                                cells_Value[k, 6] = !String.IsNullOrEmpty(practCategoryA4.Resale) ? practCategoryA4.Resale : "";
                                cells_Value[k, 7] = (practCategoryA4.Allowed == false) ? "не допущен" : (((practCategoryA4.HandMadePassed ?? practCategoryA4.Passed) == null) ? "не сдавал" : ((bool)(practCategoryA4.HandMadePassed ?? practCategoryA4.Passed) ? "сдан" : "не сдан"));

                                var practCategoryA4Moto = examineeExams.FirstOrDefault(x => ((x.TypeExam_Id != null) && (x.TypeExam_Id.Value == 19)));
                                if (practCategoryA4Moto != null)
                                {
                                    cells_Value[k, 12] = !String.IsNullOrEmpty(practCategoryA4Moto.Resale) ? practCategoryA4Moto.Resale : "";
                                    // Type 19 is blocked by itself, by type 9, or by the type 6
                                    // record.
                                    cells_Value[k, 13] = (practCategoryA4Moto.Allowed == false || practCategoryA4.Allowed == false || practCategoryA4.HandMadePassed == false || (practCategoryA4.HandMadePassed == null && practCategoryA4.Passed != true) ||
                                        (examineeExamPDD != null && (examineeExamPDD.HandMadePassed == false || examineeExamPDD.Allowed == false || (examineeExamPDD.HandMadePassed == null && examineeExamPDD.Passed != true))))
                                        ? "не допущен"
                                        : ((practCategoryA4Moto.HandMadePassed ?? practCategoryA4Moto.Passed) == null) ? (Current.RegionCode == 50 ? " " : "не сдавал") : ((bool)(practCategoryA4Moto.HandMadePassed ?? practCategoryA4Moto.Passed) ? "сдан" : "не сдан");
                                }
                                else
                                {
                                    cells_Value[k, 12] = "-";
                                    cells_Value[k, 13] = "-";
                                }


                            }
                            else
                            {
                                // Type 19 without type 9 forms its own AIV row, with the first and
                                // middle pairs dashed.
                                var practCategoryA4Moto = examineeExams.FirstOrDefault(x => ((x.TypeExam_Id != null) && (x.TypeExam_Id.Value == 19)));
                                if (practCategoryA4Moto != null)
                                {
                                    if (hasMultipleRows) k++;
                                    hasMultipleRows = true;
                                    rowNumber++;
                                    ExcelHelper.AddRows(worksheet, rowNumber, 1, rowNumber, 13);
                                    cells_Value[k, 6] = "-";
                                    cells_Value[k, 7] = "-";
                                    cells_Value[k, 8] = "-";
                                    cells_Value[k, 9] = "-";
                                    cells_Value[k, 4] = "AIV";
                                    cells_Value[k, 12] = !String.IsNullOrEmpty(practCategoryA4Moto.Resale) ? practCategoryA4Moto.Resale : "";
                                    cells_Value[k, 13] = (practCategoryA4Moto.Allowed == false || (examineeExamPDD != null && (examineeExamPDD.HandMadePassed == false || examineeExamPDD.Allowed == false || (examineeExamPDD.HandMadePassed == null && examineeExamPDD.Passed != true))))
                                        ? "не допущен"
                                        : ((practCategoryA4Moto.HandMadePassed ?? practCategoryA4Moto.Passed) == null) ? (Current.RegionCode == 50 ? " " : "не сдавал") : ((bool)(practCategoryA4Moto.HandMadePassed ?? practCategoryA4Moto.Passed) ? "сдан" : "не сдан");
                                }
                            }

                            // Type 25 and its paired type 26 are printed under the label "Эл.пр.".
                            // practCategoryElectronic holds the type 25 record and
                            // practCategoryElectronic2 the type 26 record.
                            var practCategoryElectronic = examineeExams.FirstOrDefault(x => (x.TypeExam_Id != null) && (x.TypeExam_Id.Value == 25));
                            // Same layout as the A rows: type 25 fills the first pair, the middle
                            // pair is dashed, and type 26 fills the last pair.
                            if (practCategoryElectronic != null)
                            {
                                if (hasMultipleRows) k++;
                                hasMultipleRows = true;
                                rowNumber++;
                                ExcelHelper.AddRows(worksheet, rowNumber, 1, rowNumber, 13);
                                cells_Value[k, 8] = "-";
                                cells_Value[k, 9] = "-";
                                cells_Value[k, 4] = "Эл.пр.";
                                cells_Value[k, 6] = !String.IsNullOrEmpty(practCategoryElectronic.Resale) ? practCategoryElectronic.Resale : "";
                                cells_Value[k, 7] = (practCategoryElectronic.Allowed == false) ? "не допущен" : (((practCategoryElectronic.HandMadePassed ?? practCategoryElectronic.Passed) == null) ? "не сдавал" : ((bool)(practCategoryElectronic.HandMadePassed ?? practCategoryElectronic.Passed) ? "сдан" : "не сдан"));

                                var practCategoryElectronic2 = examineeExams.FirstOrDefault(x => ((x.TypeExam_Id != null) && (x.TypeExam_Id.Value == 26)));
                                if (practCategoryElectronic2 != null)
                                {
                                    cells_Value[k, 12] = !String.IsNullOrEmpty(practCategoryElectronic2.Resale) ? practCategoryElectronic2.Resale : "";
                                    // Type 26 is blocked by itself, by type 25, or by the type 6
                                    // record.
                                    cells_Value[k, 13] = (practCategoryElectronic2.Allowed == false || practCategoryElectronic.Allowed == false || practCategoryElectronic.HandMadePassed == false || (practCategoryElectronic.HandMadePassed == null && practCategoryElectronic.Passed != true) ||
                                        (examineeExamPDD != null && (examineeExamPDD.HandMadePassed == false || examineeExamPDD.Allowed == false || (examineeExamPDD.HandMadePassed == null && examineeExamPDD.Passed != true))))
                                        ? "не допущен"
                                        : ((practCategoryElectronic2.HandMadePassed ?? practCategoryElectronic2.Passed) == null) ? (Current.RegionCode == 50 ? " " : "не сдавал") : ((bool)(practCategoryElectronic2.HandMadePassed ?? practCategoryElectronic2.Passed) ? "сдан" : "не сдан");
                                }
                                else
                                {
                                    cells_Value[k, 12] = "-";
                                    cells_Value[k, 13] = "-";
                                }


                            }
                            else
                            {
                                // Type 26 without type 25 gets its own row under the same label,
                                // with the first two pairs dashed.
                                var practCategoryElectronic2 = examineeExams.FirstOrDefault(x => ((x.TypeExam_Id != null) && (x.TypeExam_Id.Value == 26)));
                                if (practCategoryElectronic2 != null)
                                {
                                    if (hasMultipleRows) k++;
                                    hasMultipleRows = true;
                                    rowNumber++;
                                    ExcelHelper.AddRows(worksheet, rowNumber, 1, rowNumber, 13);
                                    
                                    cells_Value[k, 6] = "-";
                                    cells_Value[k, 7] = "-";
                                    cells_Value[k, 8] = "-";
                                    cells_Value[k, 9] = "-";
                                    cells_Value[k, 4] = "Эл.пр.";
                                    cells_Value[k, 12] = !String.IsNullOrEmpty(practCategoryElectronic2.Resale) ? practCategoryElectronic2.Resale : "";
                                    cells_Value[k, 13] = (practCategoryElectronic2.Allowed == false || (examineeExamPDD != null && (examineeExamPDD.HandMadePassed == false || examineeExamPDD.Allowed == false || (examineeExamPDD.HandMadePassed == null && examineeExamPDD.Passed != true))))
                                        ? "не допущен"
                                        : ((practCategoryElectronic2.HandMadePassed ?? practCategoryElectronic2.Passed) == null) ? (Current.RegionCode == 50 ? " " : "не сдавал") : ((bool)(practCategoryElectronic2.HandMadePassed ?? practCategoryElectronic2.Passed) ? "сдан" : "не сдан");
                                }
                            }

                            // Category B uses all three pairs: type 2 in the first, type 11 in the
                            // middle and type 20 in the last.
                            var practCategoryB = examineeExams.FirstOrDefault(x => (x.TypeExam_Id != null) && (x.TypeExam_Id.Value == 2));
                            if (practCategoryB != null)
                            {
                                if (hasMultipleRows) k++;
                                hasMultipleRows = true;
                                rowNumber++;
                                ExcelHelper.AddRows(worksheet, rowNumber, 1, rowNumber, 13);
                                cells_Value[k, 6] = !String.IsNullOrEmpty(practCategoryB.Resale) ? practCategoryB.Resale : "";
                                cells_Value[k, 7] = (practCategoryB.Allowed == false) ? "не допущен" : (((practCategoryB.HandMadePassed ?? practCategoryB.Passed) == null) ? "не сдавал" : ((bool)(practCategoryB.HandMadePassed ?? practCategoryB.Passed) ? "сдан" : "не сдан"));

                                cells_Value[k, 4] = "B";
                                // Type 11 fills the middle pair of the B row; without it the pair
                                // is dashed.
                                var practCategoryB_Trol = examineeExams.FirstOrDefault(x => ((x.TypeExam_Id != null) && (x.TypeExam_Id.Value == 11)));
                                if (practCategoryB_Trol != null)
                                {
                                    cells_Value[k, 8] = !String.IsNullOrEmpty(practCategoryB_Trol.Resale) ? practCategoryB_Trol.Resale : "";

                                    // Type 11's result here does not depend on type 2. For region
                                    // code 50, a missing result prints " ".
                                    cells_Value[k, 9] = (practCategoryB_Trol.Allowed == false) ? "не допущен"
                                                        : (((practCategoryB_Trol.HandMadePassed ?? practCategoryB_Trol.Passed) == null) ? (Current.RegionCode == 50 ? " " : "не сдавал")
                                                        : ((bool)(practCategoryB_Trol.HandMadePassed ?? practCategoryB_Trol.Passed) ? "сдан" : "не сдан"));
                                }
                                else
                                {
                                    cells_Value[k, 8] = "-";
                                    cells_Value[k, 9] = "-";
                                }


                                // Type 20 is looked up whether or not type 11 exists.
                                var practCategoryB_Tram = examineeExams.FirstOrDefault(x => ((x.TypeExam_Id != null) && (x.TypeExam_Id.Value == 20)));
                                if (practCategoryB_Tram != null)
                                {
                                    cells_Value[k, 12] = !String.IsNullOrEmpty(practCategoryB_Tram.Resale) ? practCategoryB_Tram.Resale : "";
                                    // Type 20 is blocked by itself, by type 2, by type 11 when
                                    // present, or by the type 6 record. For example, type 2 passed
                                    // but type 11 with HandMadePassed false still gives "не
                                    // допущен".
                                    cells_Value[k, 13] = (practCategoryB_Tram.Allowed == false || practCategoryB.Allowed == false || practCategoryB.HandMadePassed == false || (practCategoryB.HandMadePassed == null && practCategoryB.Passed != true) ||
                                        (practCategoryB_Trol != null && (practCategoryB_Trol.Allowed == false || practCategoryB_Trol.HandMadePassed == false || (practCategoryB_Trol.HandMadePassed == null && practCategoryB_Trol.Passed != true))) ||
                                        (examineeExamPDD != null && (examineeExamPDD.HandMadePassed == false || examineeExamPDD.Allowed == false || (examineeExamPDD.HandMadePassed == null && examineeExamPDD.Passed != true))))
                                        ? "не допущен"
                                        : ((practCategoryB_Tram.HandMadePassed ?? practCategoryB_Tram.Passed) == null) ? (Current.RegionCode == 50 ? " " : "не сдавал") : ((bool)(practCategoryB_Tram.HandMadePassed ?? practCategoryB_Tram.Passed) ? "сдан" : "не сдан");
                                }
                                else
                                {
                                    cells_Value[k, 12] = "-";
                                    cells_Value[k, 13] = "-";
                                }


                            }
                            else
                            {
                                // Without type 2, a type 11 record opens the B row with the first
                                // pair dashed.
                                var practCategoryB_Trol = examineeExams.FirstOrDefault(x => ((x.TypeExam_Id != null) && (x.TypeExam_Id.Value == 11)));
                                if (practCategoryB_Trol != null)
                                {
                                    if (hasMultipleRows) k++;
                                    hasMultipleRows = true;
                                    rowNumber++;
                                    ExcelHelper.AddRows(worksheet, rowNumber, 1, rowNumber, 13);
                                    cells_Value[k, 6] = "-";
                                    cells_Value[k, 7] = "-";
                                    cells_Value[k, 4] = "B";
                                    cells_Value[k, 8] = !String.IsNullOrEmpty(practCategoryB_Trol.Resale) ? practCategoryB_Trol.Resale : "";
                                    // In this branch, type 11's missing result prints "не сдавал"
                                    // whatever the region code.
                                    cells_Value[k, 9] = (practCategoryB_Trol.Allowed == false) ? "не допущен"
                                                        : (((practCategoryB_Trol.HandMadePassed ?? practCategoryB_Trol.Passed) == null) ? "не сдавал" : ((bool)(practCategoryB_Trol.HandMadePassed ?? practCategoryB_Trol.Passed) ? "сдан" : "не сдан"));

                                    var practCategoryB_Tram = examineeExams.FirstOrDefault(x => ((x.TypeExam_Id != null) && (x.TypeExam_Id.Value == 20)));
                                    if (practCategoryB_Tram != null)
                                    {
                                        cells_Value[k, 12] = !String.IsNullOrEmpty(practCategoryB_Tram.Resale) ? practCategoryB_Tram.Resale : "";
                                        // Type 20 here is blocked by itself, by type 11, or by the
                                        // type 6 record.
                                        cells_Value[k, 13] = (practCategoryB_Tram.Allowed == false || practCategoryB_Trol.Allowed == false || practCategoryB_Trol.HandMadePassed == false || (practCategoryB_Trol.HandMadePassed == null && practCategoryB_Trol.Passed != true) ||
                                            (examineeExamPDD != null && (examineeExamPDD.HandMadePassed == false || examineeExamPDD.Allowed == false || (examineeExamPDD.HandMadePassed == null && examineeExamPDD.Passed != true))))
                                            ? "не допущен"
                                            : ((practCategoryB_Tram.HandMadePassed ?? practCategoryB_Tram.Passed) == null) ? (Current.RegionCode == 50 ? " " : "не сдавал") : ((bool)(practCategoryB_Tram.HandMadePassed ?? practCategoryB_Tram.Passed) ? "сдан" : "не сдан");
                                    }
                                    else
                                    {
                                        cells_Value[k, 12] = "-";
                                        cells_Value[k, 13] = "-";
                                    }
                                }
                                else
                                {
                                    // With neither type 2 nor type 11, a type 20 record alone
                                    // makes a B row with the first two pairs dashed.
                                    var practCategoryB_Tram = examineeExams.FirstOrDefault(x => ((x.TypeExam_Id != null) && (x.TypeExam_Id.Value == 20)));
                                    if (practCategoryB_Tram != null)
                                    {
                                        if (hasMultipleRows) k++;
                                        hasMultipleRows = true;
                                        rowNumber++;
                                        ExcelHelper.AddRows(worksheet, rowNumber, 1, rowNumber, 13);
                                        cells_Value[k, 6] = "-";
                                        cells_Value[k, 7] = "-";
                                        cells_Value[k, 8] = "-";
                                        cells_Value[k, 9] = "-";
                                        cells_Value[k, 4] = "B";
                                        cells_Value[k, 12] = !String.IsNullOrEmpty(practCategoryB_Tram.Resale) ? practCategoryB_Tram.Resale : "";
                                        // Depends only on its own Allowed flag and the type 6
                                        // record.
                                        cells_Value[k, 13] = (practCategoryB_Tram.Allowed == false || (examineeExamPDD != null && (examineeExamPDD.HandMadePassed == false || examineeExamPDD.Allowed == false || (examineeExamPDD.HandMadePassed == null && examineeExamPDD.Passed != true))))
                                            ? "не допущен"
                                            : ((practCategoryB_Tram.HandMadePassed ?? practCategoryB_Tram.Passed) == null) ? (Current.RegionCode == 50 ? " " : "не сдавал") : ((bool)(practCategoryB_Tram.HandMadePassed ?? practCategoryB_Tram.Passed) ? "сдан" : "не сдан");
                                    }
                                }


                            }

                            // Category C follows the same three-pair pattern as B, using types 3,
                            // 12 and 21.
                            var practCategoryC = examineeExams.FirstOrDefault(x => (x.TypeExam_Id != null) && (x.TypeExam_Id.Value == 3));
                            if (practCategoryC != null)
                            {
                                if (hasMultipleRows) k++;
                                hasMultipleRows = true;
                                rowNumber++;
                                ExcelHelper.AddRows(worksheet, rowNumber, 1, rowNumber, 13);
                                cells_Value[k, 6] = !String.IsNullOrEmpty(practCategoryC.Resale) ? practCategoryC.Resale : "";
                                cells_Value[k, 7] = (practCategoryC.Allowed == false) ? "не допущен" : (((practCategoryC.HandMadePassed ?? practCategoryC.Passed) == null) ? "не сдавал" : ((bool)(practCategoryC.HandMadePassed ?? practCategoryC.Passed) ? "сдан" : "не сдан"));

                                cells_Value[k, 4] = "C";
                                var practCategoryC_Trol = examineeExams.FirstOrDefault(x => ((x.TypeExam_Id != null) && (x.TypeExam_Id.Value == 12)));
                                if (practCategoryC_Trol != null)
                                {
                                    cells_Value[k, 8] = !String.IsNullOrEmpty(practCategoryC_Trol.Resale) ? practCategoryC_Trol.Resale : "";
                                    // As with type 11, the region code 50 blank for a missing type
                                    // 12 result applies only when type 3 exists.
                                    cells_Value[k, 9] = (practCategoryC_Trol.Allowed == false) ? "не допущен"
                                                        : (((practCategoryC_Trol.HandMadePassed ?? practCategoryC_Trol.Passed) == null) ? (Current.RegionCode == 50 ? " " : "не сдавал") : ((bool)(practCategoryC_Trol.HandMadePassed ?? practCategoryC_Trol.Passed) ? "сдан" : "не сдан"));
                                }
                                else
                                {
                                    cells_Value[k, 8] = "-";
                                    cells_Value[k, 9] = "-";
                                }
                                
                                var practCategoryC_Tram = examineeExams.FirstOrDefault(x => ((x.TypeExam_Id != null) && (x.TypeExam_Id.Value == 21)));
                                if (practCategoryC_Tram != null)
                                {
                                    cells_Value[k, 12] = !String.IsNullOrEmpty(practCategoryC_Tram.Resale) ? practCategoryC_Tram.Resale : "";
                                    // Type 21 is blocked by itself, by type 3, by type 12 when
                                    // present, or by the type 6 record.
                                    cells_Value[k, 13] = (practCategoryC_Tram.Allowed == false || practCategoryC.Allowed == false || practCategoryC.HandMadePassed == false || (practCategoryC.HandMadePassed == null && practCategoryC.Passed != true) ||
                                        (practCategoryC_Trol != null && (practCategoryC_Trol.Allowed == false || practCategoryC_Trol.HandMadePassed == false || (practCategoryC_Trol.HandMadePassed == null && practCategoryC_Trol.Passed != true))) ||
                                        (examineeExamPDD != null && (examineeExamPDD.HandMadePassed == false || examineeExamPDD.Allowed == false || (examineeExamPDD.HandMadePassed == null && examineeExamPDD.Passed != true))))
                                        ? "не допущен"
                                        : ((practCategoryC_Tram.HandMadePassed ?? practCategoryC_Tram.Passed) == null) ? (Current.RegionCode == 50 ? " " : "не сдавал") : ((bool)(practCategoryC_Tram.HandMadePassed ?? practCategoryC_Tram.Passed) ? "сдан" : "не сдан");
                                }
                                else
                                {
                                    cells_Value[k, 12] = "-";
                                    cells_Value[k, 13] = "-";
                                }

                            }
                            else
                            {
                                // Without type 3, a type 12 record opens the C row with the first
                                // pair dashed.
                                var practCategoryC_Trol = examineeExams.FirstOrDefault(x => ((x.TypeExam_Id != null) && (x.TypeExam_Id.Value == 12)));
                                if (practCategoryC_Trol != null)
                                {
                                    if (hasMultipleRows) k++;
                                    hasMultipleRows = true;
                                    rowNumber++;
                                    ExcelHelper.AddRows(worksheet, rowNumber, 1, rowNumber, 13);
                                    cells_Value[k, 6] = "-";
                                    cells_Value[k, 7] = "-";
                                    cells_Value[k, 4] = "C";
                                    cells_Value[k, 8] = !String.IsNullOrEmpty(practCategoryC_Trol.Resale) ? practCategoryC_Trol.Resale : "";
                                    cells_Value[k, 9] = (practCategoryC_Trol.Allowed == false) ? "не допущен"
                                                        : (((practCategoryC_Trol.HandMadePassed ?? practCategoryC_Trol.Passed) == null) ? "не сдавал" : ((bool)(practCategoryC_Trol.HandMadePassed ?? practCategoryC_Trol.Passed) ? "сдан" : "не сдан"));

                                    var practCategoryC_Tram = examineeExams.FirstOrDefault(x => ((x.TypeExam_Id != null) && (x.TypeExam_Id.Value == 21)));
                                    if (practCategoryC_Tram != null)
                                    {
                                        cells_Value[k, 12] = !String.IsNullOrEmpty(practCategoryC_Tram.Resale) ? practCategoryC_Tram.Resale : "";
                                        // Type 21 here is blocked by itself, by type 12, or by the
                                        // type 6 record.
                                        cells_Value[k, 13] = (practCategoryC_Tram.Allowed == false || practCategoryC_Trol.Allowed == false || practCategoryC_Trol.HandMadePassed == false || (practCategoryC_Trol.HandMadePassed == null && practCategoryC_Trol.Passed != true) ||
                                            (examineeExamPDD != null && (examineeExamPDD.HandMadePassed == false || examineeExamPDD.Allowed == false || (examineeExamPDD.HandMadePassed == null && examineeExamPDD.Passed != true))))
                                            ? "не допущен"
                                            : ((practCategoryC_Tram.HandMadePassed ?? practCategoryC_Tram.Passed) == null) ? (Current.RegionCode == 50 ? " " : "не сдавал") : ((bool)(practCategoryC_Tram.HandMadePassed ?? practCategoryC_Tram.Passed) ? "сдан" : "не сдан");
                                    }
                                    else
                                    {
                                        cells_Value[k, 12] = "-";
                                        cells_Value[k, 13] = "-";
                                    }
                                }
                                else
                                {
                                    // With neither type 3 nor type 12, type 21 alone makes a C row
                                    // with the first two pairs dashed.
                                    var practCategoryC_Tram = examineeExams.FirstOrDefault(x => ((x.TypeExam_Id != null) && (x.TypeExam_Id.Value == 21)));
                                    if (practCategoryC_Tram != null)
                                    {
                                        if (hasMultipleRows) k++;
                                        hasMultipleRows = true;
                                        rowNumber++;
                                        ExcelHelper.AddRows(worksheet, rowNumber, 1, rowNumber, 13);
                                        cells_Value[k, 6] = "-";
                                        cells_Value[k, 7] = "-";
                                        cells_Value[k, 8] = "-";
                                        cells_Value[k, 9] = "-";
                                        cells_Value[k, 4] = "C";
                                        cells_Value[k, 12] = !String.IsNullOrEmpty(practCategoryC_Tram.Resale) ? practCategoryC_Tram.Resale : "";
                                        cells_Value[k, 13] = (practCategoryC_Tram.Allowed == false || (examineeExamPDD != null && (examineeExamPDD.HandMadePassed == false || examineeExamPDD.Allowed == false || (examineeExamPDD.HandMadePassed == null && examineeExamPDD.Passed != true))))
                                            ? "не допущен"
                                            : ((practCategoryC_Tram.HandMadePassed ?? practCategoryC_Tram.Passed) == null) ? (Current.RegionCode == 50 ? " " : "не сдавал") : ((bool)(practCategoryC_Tram.HandMadePassed ?? practCategoryC_Tram.Passed) ? "сдан" : "не сдан");
                                    }
                                }

                            }

                            // Category D puts type 4 in the first pair, type 13 in the middle and
                            // type 22 in the last.
                            var practCategoryD = examineeExams.FirstOrDefault(x => (x.TypeExam_Id != null) && (x.TypeExam_Id.Value == 4));
                            if (practCategoryD != null)
                            {
                                if (hasMultipleRows) k++;
                                hasMultipleRows = true;

                                rowNumber++;
                                ExcelHelper.AddRows(worksheet, rowNumber, 1, rowNumber, 13);
                                cells_Value[k, 6] = !String.IsNullOrEmpty(practCategoryD.Resale) ? practCategoryD.Resale : "";

                                cells_Value[k, 7] = (practCategoryD.Allowed == false) ? "не допущен" : (((practCategoryD.HandMadePassed ?? practCategoryD.Passed) == null) ? "не сдавал" : ((bool)(practCategoryD.HandMadePassed ?? practCategoryD.Passed) ? "сдан" : "не сдан"));

                                cells_Value[k, 4] = "D";
                                var practCategoryD1 = examineeExams.FirstOrDefault(x => ((x.TypeExam_Id != null) && (x.TypeExam_Id.Value == 13)));
                                if (practCategoryD1 != null)
                                {
                                    cells_Value[k, 8] = !String.IsNullOrEmpty(practCategoryD1.Resale) ? practCategoryD1.Resale : "";
                                    // Unlike the middle pair of B and C, type 13's result has no
                                    // region code 50 blank in either branch.
                                    cells_Value[k, 9] = (practCategoryD1.Allowed == false) ? "не допущен" : (((practCategoryD1.HandMadePassed ?? practCategoryD1.Passed) == null) ? "не сдавал" : ((bool)(practCategoryD1.HandMadePassed ?? practCategoryD1.Passed) ? "сдан" : "не сдан"));
                                }
                                else
                                {
                                    cells_Value[k, 8] = "-";
                                    cells_Value[k, 9] = "-";
                                }

                                var practCategoryD1Trol = examineeExams.FirstOrDefault(x => ((x.TypeExam_Id != null) && (x.TypeExam_Id.Value == 22)));
                                if (practCategoryD1Trol != null)
                                {
                                    cells_Value[k, 12] = !String.IsNullOrEmpty(practCategoryD1Trol.Resale) ? practCategoryD1Trol.Resale : "";
                                    // Type 22 is blocked by itself, by type 4, by type 13 when
                                    // present, or by the type 6 record.
                                    cells_Value[k, 13] = (practCategoryD1Trol.Allowed == false || practCategoryD.Allowed == false || practCategoryD.HandMadePassed == false || (practCategoryD.HandMadePassed == null && practCategoryD.Passed != true) ||
                                        (practCategoryD1 != null && (practCategoryD1.Allowed == false || practCategoryD1.HandMadePassed == false || (practCategoryD1.HandMadePassed == null && practCategoryD1.Passed != true))) ||
                                        (examineeExamPDD != null && (examineeExamPDD.HandMadePassed == false || examineeExamPDD.Allowed == false || (examineeExamPDD.HandMadePassed == null && examineeExamPDD.Passed != true))))
                                        ? "не допущен"
                                        : ((practCategoryD1Trol.HandMadePassed ?? practCategoryD1Trol.Passed) == null) ? (Current.RegionCode == 50 ? " " : "не сдавал") : ((bool)(practCategoryD1Trol.HandMadePassed ?? practCategoryD1Trol.Passed) ? "сдан" : "не сдан");
                                }
                                else
                                {
                                    cells_Value[k, 12] = "-";
                                    cells_Value[k, 13] = "-";
                                }


                            }
                            else
                            {
                                // Without type 4, a type 13 record opens the D row with the first
                                // pair dashed.
                                var practCategoryD1 = examineeExams.FirstOrDefault(x => ((x.TypeExam_Id != null) && (x.TypeExam_Id.Value == 13)));
                                if (practCategoryD1 != null)
                                {
                                    if (hasMultipleRows) k++;
                                    hasMultipleRows = true;
                                    rowNumber++;
                                    ExcelHelper.AddRows(worksheet, rowNumber, 1, rowNumber, 13);
                                    cells_Value[k, 6] = "-";
                                    cells_Value[k, 7] = "-";
                                    cells_Value[k, 4] = "D";
                                    cells_Value[k, 8] = !String.IsNullOrEmpty(practCategoryD1.Resale) ? practCategoryD1.Resale : "";
                                    cells_Value[k, 9] = (practCategoryD1.Allowed == false) ? "не допущен" : (((practCategoryD1.HandMadePassed ?? practCategoryD1.Passed) == null) ? "не сдавал" : ((bool)(practCategoryD1.HandMadePassed ?? practCategoryD1.Passed) ? "сдан" : "не сдан"));

                                    var practCategoryD1Trol = examineeExams.FirstOrDefault(x => ((x.TypeExam_Id != null) && (x.TypeExam_Id.Value == 22)));
                                    if (practCategoryD1Trol != null)
                                    {
                                        cells_Value[k, 12] = !String.IsNullOrEmpty(practCategoryD1Trol.Resale) ? practCategoryD1Trol.Resale : "";
                                        // Type 22 here is blocked by itself, by type 13, or by the
                                        // type 6 record.
                                        cells_Value[k, 13] = (practCategoryD1Trol.Allowed == false || practCategoryD1.Allowed == false || practCategoryD1.HandMadePassed == false || (practCategoryD1.HandMadePassed == null && practCategoryD1.Passed != true) ||
                                            (examineeExamPDD != null && (examineeExamPDD.HandMadePassed == false || examineeExamPDD.Allowed == false || (examineeExamPDD.HandMadePassed == null && examineeExamPDD.Passed != true))))
                                            ? "не допущен"
                                            : ((practCategoryD1Trol.HandMadePassed ?? practCategoryD1Trol.Passed) == null) ? (Current.RegionCode == 50 ? " " : "не сдавал") : ((bool)(practCategoryD1Trol.HandMadePassed ?? practCategoryD1Trol.Passed) ? "сдан" : "не сдан");
                                    }
                                    else
                                    {
                                        cells_Value[k, 12] = "-";
                                        cells_Value[k, 13] = "-";
                                    }
                                }
                                else
                                {
                                    // With neither type 4 nor type 13, type 22 alone makes a D row
                                    // with the first two pairs dashed.
                                    var practCategoryD1Trol = examineeExams.FirstOrDefault(x => ((x.TypeExam_Id != null) && (x.TypeExam_Id.Value == 22)));
                                    if (practCategoryD1Trol != null)
                                    {
                                        if (hasMultipleRows) k++;
                                        hasMultipleRows = true;
                                        rowNumber++;
                                        ExcelHelper.AddRows(worksheet, rowNumber, 1, rowNumber, 13);
                                        cells_Value[k, 6] = "-";
                                        cells_Value[k, 7] = "-";
                                        cells_Value[k, 8] = "-";
                                        cells_Value[k, 9] = "-";
                                        cells_Value[k, 4] = "D";
                                        cells_Value[k, 12] = !String.IsNullOrEmpty(practCategoryD1Trol.Resale) ? practCategoryD1Trol.Resale : "";

                                        cells_Value[k, 13] = (practCategoryD1Trol.Allowed == false || (examineeExamPDD != null && (examineeExamPDD.HandMadePassed == false || examineeExamPDD.Allowed == false || (examineeExamPDD.HandMadePassed == null && examineeExamPDD.Passed != true))))
                                            ? "не допущен"
                                            : ((practCategoryD1Trol.HandMadePassed ?? practCategoryD1Trol.Passed) == null) ? (Current.RegionCode == 50 ? " " : "не сдавал") : ((bool)(practCategoryD1Trol.HandMadePassed ?? practCategoryD1Trol.Passed) ? "сдан" : "не сдан");

                                    }
                                }
                            }

                            // Category E follows the D pattern with types 5, 14 and 23.
                            var practCategoryE = examineeExams.FirstOrDefault(x => (x.TypeExam_Id != null) && (x.TypeExam_Id.Value == 5));
                            if (practCategoryE != null)
                            {
                                if (hasMultipleRows) k++;
                                hasMultipleRows = true;
                                rowNumber++;
                                ExcelHelper.AddRows(worksheet, rowNumber, 1, rowNumber, 13);
                                cells_Value[k, 6] = !String.IsNullOrEmpty(practCategoryE.Resale) ? practCategoryE.Resale : "";

                                cells_Value[k, 7] = (practCategoryE.Allowed == false) ? "не допущен" : (((practCategoryE.HandMadePassed ?? practCategoryE.Passed) == null) ? "не сдавал" : ((bool)(practCategoryE.HandMadePassed ?? practCategoryE.Passed) ? "сдан" : "не сдан"));

                                cells_Value[k, 4] = "E";
                                var practCategoryE1 = examineeExams.FirstOrDefault(x => ((x.TypeExam_Id != null) && (x.TypeExam_Id.Value == 14)));
                                if (practCategoryE1 != null)
                                {
                                    cells_Value[k, 8] = !String.IsNullOrEmpty(practCategoryE1.Resale) ? practCategoryE1.Resale : "";
                                    cells_Value[k, 9] = (practCategoryE1.Allowed == false) ? "не допущен" : (((practCategoryE1.HandMadePassed ?? practCategoryE1.Passed) == null) ? "не сдавал" : ((bool)(practCategoryE1.HandMadePassed ?? practCategoryE1.Passed) ? "сдан" : "не сдан"));
                                }
                                else
                                {
                                    cells_Value[k, 8] = "-";
                                    cells_Value[k, 9] = "-";
                                }

                                var practCategoryE1Trol = examineeExams.FirstOrDefault(x => ((x.TypeExam_Id != null) && (x.TypeExam_Id.Value == 23)));
                                if (practCategoryE1Trol != null)
                                {
                                    cells_Value[k, 12] = !String.IsNullOrEmpty(practCategoryE1Trol.Resale) ? practCategoryE1Trol.Resale : "";
                                    // Type 23 is blocked by itself, by type 5, by type 14 when
                                    // present, or by the type 6 record.
                                    cells_Value[k, 13] = (practCategoryE1Trol.Allowed == false || practCategoryE.Allowed == false || practCategoryE.HandMadePassed == false || (practCategoryE.HandMadePassed == null && practCategoryE.Passed != true) ||
                                        (practCategoryE1 != null && (practCategoryE1.Allowed == false || practCategoryE1.HandMadePassed == false || (practCategoryE1.HandMadePassed == null && practCategoryE1.Passed != true))) ||
                                        (examineeExamPDD != null && (examineeExamPDD.HandMadePassed == false || examineeExamPDD.Allowed == false || (examineeExamPDD.HandMadePassed == null && examineeExamPDD.Passed != true))))
                                        ? "не допущен"
                                        : ((practCategoryE1Trol.HandMadePassed ?? practCategoryE1Trol.Passed) == null) ? (Current.RegionCode == 50 ? " " : "не сдавал") : ((bool)(practCategoryE1Trol.HandMadePassed ?? practCategoryE1Trol.Passed) ? "сдан" : "не сдан");
                                }
                                else
                                {
                                    cells_Value[k, 12] = "-";
                                    cells_Value[k, 13] = "-";
                                }
                            }
                            else
                            {
                                // Without type 5, a type 14 record opens the E row with the first
                                // pair dashed.
                                var practCategoryE1 = examineeExams.FirstOrDefault(x => ((x.TypeExam_Id != null) && (x.TypeExam_Id.Value == 14)));
                                if (practCategoryE1 != null)
                                {
                                    if (hasMultipleRows) k++;
                                    hasMultipleRows = true;
                                    rowNumber++;
                                    ExcelHelper.AddRows(worksheet, rowNumber, 1, rowNumber, 13);

                                    cells_Value[k, 6] = "-";
                                    cells_Value[k, 7] = "-";
                                    cells_Value[k, 4] = "E";
                                    cells_Value[k, 8] = !String.IsNullOrEmpty(practCategoryE1.Resale) ? practCategoryE1.Resale : "";
                                    cells_Value[k, 9] = (practCategoryE1.Allowed == false) ? "не допущен" : (((practCategoryE1.HandMadePassed ?? practCategoryE1.Passed) == null) ? "не сдавал" : ((bool)(practCategoryE1.HandMadePassed ?? practCategoryE1.Passed) ? "сдан" : "не сдан"));

                                    var practCategoryE1Trol = examineeExams.FirstOrDefault(x => ((x.TypeExam_Id != null) && (x.TypeExam_Id.Value == 23)));
                                    if (practCategoryE1Trol != null)
                                    {
                                        cells_Value[k, 12] = !String.IsNullOrEmpty(practCategoryE1Trol.Resale) ? practCategoryE1Trol.Resale : "";
                                        // Type 23 here is blocked by itself, by type 14, or by the
                                        // type 6 record.
                                        cells_Value[k, 13] = (practCategoryE1Trol.Allowed == false || practCategoryE1.Allowed == false || practCategoryE1.HandMadePassed == false || (practCategoryE1.HandMadePassed == null && practCategoryE1.Passed != true) ||
                                            (examineeExamPDD != null && (examineeExamPDD.HandMadePassed == false || examineeExamPDD.Allowed == false || (examineeExamPDD.HandMadePassed == null && examineeExamPDD.Passed != true))))
                                            ? "не допущен"
                                            : ((practCategoryE1Trol.HandMadePassed ?? practCategoryE1Trol.Passed) == null) ? (Current.RegionCode == 50 ? " " : "не сдавал") : ((bool)(practCategoryE1Trol.HandMadePassed ?? practCategoryE1Trol.Passed) ? "сдан" : "не сдан");
                                    }
                                    else
                                    {
                                        cells_Value[k, 12] = "-";
                                        cells_Value[k, 13] = "-";
                                    }
                                }
                                else
                                {
                                    // With neither type 5 nor type 14, type 23 alone makes an E
                                    // row with the first two pairs dashed.
                                    var practCategoryE1Trol = examineeExams.FirstOrDefault(x => ((x.TypeExam_Id != null) && (x.TypeExam_Id.Value == 23)));
                                    if (practCategoryE1Trol != null)
                                    {
                                        if (hasMultipleRows) k++;
                                        hasMultipleRows = true;
                                        rowNumber++;
                                        ExcelHelper.AddRows(worksheet, rowNumber, 1, rowNumber, 13);

                                        cells_Value[k, 6] = "-";
                                        cells_Value[k, 7] = "-";
                                        cells_Value[k, 8] = "-";
                                        cells_Value[k, 9] = "-";
                                        cells_Value[k, 4] = "E";

                                        cells_Value[k, 12] = !String.IsNullOrEmpty(practCategoryE1Trol.Resale) ? practCategoryE1Trol.Resale : "";
                                        cells_Value[k, 13] = (practCategoryE1Trol.Allowed == false || (examineeExamPDD != null && (examineeExamPDD.HandMadePassed == false || examineeExamPDD.Allowed == false || (examineeExamPDD.HandMadePassed == null && examineeExamPDD.Passed != true))))
                                            ? "не допущен"
                                            : ((practCategoryE1Trol.HandMadePassed ?? practCategoryE1Trol.Passed) == null) ? (Current.RegionCode == 50 ? " " : "не сдавал") : ((bool)(practCategoryE1Trol.HandMadePassed ?? practCategoryE1Trol.Passed) ? "сдан" : "не сдан");

                                    }
                                }
                            }

                            // Category F follows the D pattern with types 10, 15 and 24.
                            var practCategoryF = examineeExams.FirstOrDefault(x => (x.TypeExam_Id != null) && (x.TypeExam_Id.Value == 10));
                            if (practCategoryF != null)
                            {
                                if (hasMultipleRows) k++;
                                hasMultipleRows = true;
                                rowNumber++;
                                ExcelHelper.AddRows(worksheet, rowNumber, 1, rowNumber, 13);
                                cells_Value[k, 6] = !String.IsNullOrEmpty(practCategoryF.Resale) ? practCategoryF.Resale : "";
                                cells_Value[k, 7] = (practCategoryF.Allowed == false) ? "не допущен" : (((practCategoryF.HandMadePassed ?? practCategoryF.Passed) == null) ? "не сдавал" : ((bool)(practCategoryF.HandMadePassed ?? practCategoryF.Passed) ? "сдан" : "не сдан"));

                                cells_Value[k, 4] = "F";
                                var practCategoryF1 = examineeExams.FirstOrDefault(x => ((x.TypeExam_Id != null) && (x.TypeExam_Id.Value == 15)));
                                if (practCategoryF1 != null)
                                {
                                    cells_Value[k, 8] = !String.IsNullOrEmpty(practCategoryF1.Resale) ? practCategoryF1.Resale : "";
                                    cells_Value[k, 9] = (practCategoryF1.Allowed == false) ? "не допущен" : (((practCategoryF1.HandMadePassed ?? practCategoryF1.Passed) == null) ? "не сдавал" : ((bool)(practCategoryF1.HandMadePassed ?? practCategoryF1.Passed) ? "сдан" : "не сдан"));
                                }
                                else
                                {
                                    cells_Value[k, 8] = "-";
                                    cells_Value[k, 9] = "-";
                                }

                                var practCategoryF1Trol = examineeExams.FirstOrDefault(x => ((x.TypeExam_Id != null) && (x.TypeExam_Id.Value == 24)));
                                if (practCategoryF1Trol != null)
                                {
                                    cells_Value[k, 12] = !String.IsNullOrEmpty(practCategoryF1Trol.Resale) ? practCategoryF1Trol.Resale : "";
                                    // Type 24 is blocked by itself, by type 10, by type 15 when
                                    // present, or by the type 6 record.
                                    cells_Value[k, 13] = (practCategoryF1Trol.Allowed == false || practCategoryF.Allowed == false || practCategoryF.HandMadePassed == false || (practCategoryF.HandMadePassed == null && practCategoryF.Passed != true) ||
                                        (practCategoryF1 != null && (practCategoryF1.Allowed == false || practCategoryF1.HandMadePassed == false || (practCategoryF1.HandMadePassed == null && practCategoryF1.Passed != true))) ||
                                        (examineeExamPDD != null && (examineeExamPDD.HandMadePassed == false || examineeExamPDD.Allowed == false || (examineeExamPDD.HandMadePassed == null && examineeExamPDD.Passed != true))))
                                        ? "не допущен"
                                        : ((practCategoryF1Trol.HandMadePassed ?? practCategoryF1Trol.Passed) == null) ? (Current.RegionCode == 50 ? " " : "не сдавал") : ((bool)(practCategoryF1Trol.HandMadePassed ?? practCategoryF1Trol.Passed) ? "сдан" : "не сдан");
                                }
                                else
                                {
                                    cells_Value[k, 12] = "-";
                                    cells_Value[k, 13] = "-";
                                }
                            }
                            else
                            {
                                // Without type 10, a type 15 record opens the F row with the first
                                // pair dashed.
                                var practCategoryF1 = examineeExams.FirstOrDefault(x => ((x.TypeExam_Id != null) && (x.TypeExam_Id.Value == 15)));
                                if (practCategoryF1 != null)
                                {
                                    if (hasMultipleRows) k++;
                                    hasMultipleRows = true;
                                    rowNumber++;
                                    ExcelHelper.AddRows(worksheet, rowNumber, 1, rowNumber, 13);

                                    cells_Value[k, 6] = "-";
                                    cells_Value[k, 7] = "-";

                                    cells_Value[k, 4] = "F";
                                    cells_Value[k, 8] = !String.IsNullOrEmpty(practCategoryF1.Resale) ? practCategoryF1.Resale : "";
                                    cells_Value[k, 9] = (practCategoryF1.Allowed == false) ? "не допущен" : (((practCategoryF1.HandMadePassed ?? practCategoryF1.Passed) == null) ? "не сдавал" : ((bool)(practCategoryF1.HandMadePassed ?? practCategoryF1.Passed) ? "сдан" : "не сдан"));

                                    var practCategoryF1Trol = examineeExams.FirstOrDefault(x => ((x.TypeExam_Id != null) && (x.TypeExam_Id.Value == 24)));
                                    if (practCategoryF1Trol != null)
                                    {
                                        cells_Value[k, 12] = !String.IsNullOrEmpty(practCategoryF1Trol.Resale) ? practCategoryF1Trol.Resale : "";
                                        // Type 24 here is blocked by itself, by type 15, or by the
                                        // type 6 record.
                                        cells_Value[k, 13] = (practCategoryF1Trol.Allowed == false || practCategoryF1.Allowed == false || practCategoryF1.HandMadePassed == false || (practCategoryF1.HandMadePassed == null && practCategoryF1.Passed != true) ||
                                            (examineeExamPDD != null && (examineeExamPDD.HandMadePassed == false || examineeExamPDD.Allowed == false || (examineeExamPDD.HandMadePassed == null && examineeExamPDD.Passed != true))))
                                            ? "не допущен"
                                            : ((practCategoryF1Trol.HandMadePassed ?? practCategoryF1Trol.Passed) == null) ? (Current.RegionCode == 50 ? " " : "не сдавал") : ((bool)(practCategoryF1Trol.HandMadePassed ?? practCategoryF1Trol.Passed) ? "сдан" : "не сдан");
                                    }
                                    else
                                    {
                                        cells_Value[k, 12] = "-";
                                        cells_Value[k, 13] = "-";
                                    }
                                }
                                else
                                {
                                    // With neither type 10 nor type 15, type 24 alone makes an F
                                    // row with the first two pairs dashed.
                                    var practCategoryF1Trol = examineeExams.FirstOrDefault(x => ((x.TypeExam_Id != null) && (x.TypeExam_Id.Value == 24)));
                                    if (practCategoryF1Trol != null)
                                    {
                                        if (hasMultipleRows) k++;
                                        hasMultipleRows = true;
                                        rowNumber++;
                                        ExcelHelper.AddRows(worksheet, rowNumber, 1, rowNumber, 13);

                                        cells_Value[k, 6] = "-";
                                        cells_Value[k, 7] = "-";
                                        cells_Value[k, 8] = "-";
                                        cells_Value[k, 9] = "-";
                                        cells_Value[k, 4] = "F";

                                        cells_Value[k, 12] = !String.IsNullOrEmpty(practCategoryF1Trol.Resale) ? practCategoryF1Trol.Resale : "";
                                        cells_Value[k, 13] = (practCategoryF1Trol.Allowed == false || (examineeExamPDD != null && (examineeExamPDD.HandMadePassed == false || examineeExamPDD.Allowed == false || (examineeExamPDD.HandMadePassed == null && examineeExamPDD.Passed != true))))
                                             ? "не допущен"
                                            : ((practCategoryF1Trol.HandMadePassed ?? practCategoryF1Trol.Passed) == null) ? (Current.RegionCode == 50 ? " " : "не сдавал") : ((bool)(practCategoryF1Trol.HandMadePassed ?? practCategoryF1Trol.Passed) ? "сдан" : "не сдан");

                                    }
                                }
                            }

                            // Label "ТМ" is the last category checked. Type 27 goes into the
                            // middle pair with the first pair dashed, and type 28 goes into the
                            // last pair.
                            var practCategoryTram = examineeExams.FirstOrDefault(x => (x.TypeExam_Id != null) && (x.TypeExam_Id.Value == 27));
                            if (practCategoryTram != null)
                            {
                                if (hasMultipleRows) k++;
                                hasMultipleRows = true;
                                rowNumber++;
                                ExcelHelper.AddRows(worksheet, rowNumber, 1, rowNumber, 13);
                                cells_Value[k, 6] = "-";
                                cells_Value[k, 7] = "-";

                                cells_Value[k, 4] = "ТМ";
                                cells_Value[k, 8] = !String.IsNullOrEmpty(practCategoryTram.Resale) ? practCategoryTram.Resale : "";
                                cells_Value[k, 9] = (practCategoryTram.Allowed == false) ? "не допущен" : (((practCategoryTram.HandMadePassed ?? practCategoryTram.Passed) == null) ? "не сдавал" : ((bool)(practCategoryTram.HandMadePassed ?? practCategoryTram.Passed) ? "сдан" : "не сдан"));

                                var practCategoryTrol = examineeExams.FirstOrDefault(x => ((x.TypeExam_Id != null) && (x.TypeExam_Id.Value == 28)));
                                if (practCategoryTrol != null)
                                {
                                    cells_Value[k, 12] = !String.IsNullOrEmpty(practCategoryTrol.Resale) ? practCategoryTrol.Resale : "";
                                    // Type 28 is blocked by itself, by type 27, or by the type 6
                                    // record.
                                    cells_Value[k, 13] = (practCategoryTrol.Allowed == false || practCategoryTram.Allowed == false || practCategoryTram.HandMadePassed == false || (practCategoryTram.HandMadePassed == null && practCategoryTram.Passed != true) ||
                                        (examineeExamPDD != null && (examineeExamPDD.HandMadePassed == false || examineeExamPDD.Allowed == false || (examineeExamPDD.HandMadePassed == null && examineeExamPDD.Passed != true))))
                                        ? "не допущен"
                                        : ((practCategoryTrol.HandMadePassed ?? practCategoryTrol.Passed) == null) ? (Current.RegionCode == 50 ? " " : "не сдавал") : ((bool)(practCategoryTrol.HandMadePassed ?? practCategoryTrol.Passed) ? "сдан" : "не сдан");
                                }
                                else
                                {
                                    cells_Value[k, 12] = "-";
                                    cells_Value[k, 13] = "-";
                                }
                            }
                            else
                            {
                                // Type 28 without type 27 forms its own "ТМ" row with the first
                                // two pairs dashed.
                                var practCategoryTrol = examineeExams.FirstOrDefault(x => ((x.TypeExam_Id != null) && (x.TypeExam_Id.Value == 28)));
                                if (practCategoryTrol != null)
                                {
                                    if (hasMultipleRows) k++;
                                    hasMultipleRows = true;
                                    rowNumber++;
                                    ExcelHelper.AddRows(worksheet, rowNumber, 1, rowNumber, 13);

                                    cells_Value[k, 6] = "-";
                                    cells_Value[k, 7] = "-";
                                    cells_Value[k, 8] = "-";
                                    cells_Value[k, 9] = "-";
                                    cells_Value[k, 4] = "ТМ";

                                    cells_Value[k, 12] = !String.IsNullOrEmpty(practCategoryTrol.Resale) ? practCategoryTrol.Resale : "";
                                    cells_Value[k, 13] = (practCategoryTrol.Allowed == false || (examineeExamPDD != null && (examineeExamPDD.HandMadePassed == false || examineeExamPDD.Allowed == false || (examineeExamPDD.HandMadePassed == null && examineeExamPDD.Passed != true))))
                                        ? "не допущен"
                                        : ((practCategoryTrol.HandMadePassed ?? practCategoryTrol.Passed) == null) ? (Current.RegionCode == 50 ? " " : "не сдавал") : ((bool)(practCategoryTrol.HandMadePassed ?? practCategoryTrol.Passed) ? "сдан" : "не сдан");
                                }
                            }




                            // A block that produced no row yet still gets one row so the
                            // examinee's details are printed. This happens when no category
                            // matched and the type-6-only case did not apply, for example when all
                            // records have a null type or a type not checked above. Its category
                            // cells stay null.
                            if (rowNumber < t)
                            {
                                rowNumber++;
                                ExcelHelper.AddRows(worksheet, rowNumber, 1, rowNumber, 13);
                            }
                            // Merges sheet columns 1, 3, 4, 11 and 12 from t down to the block's
                            // last row. These are the number, birth date, licence, and the type 6
                            // Resale and result. Their values sit in the top row because they were
                            // written to the block's first buffer row. A one-row block merges a
                            // single cell.
                            ExcelHelper.MergeCells(worksheet, 1, t, 1, rowNumber, true);
                            ExcelHelper.MergeCells(worksheet, 3, t, 3, rowNumber, true);
                            ExcelHelper.MergeCells(worksheet, 4, t, 4, rowNumber, true);
                            ExcelHelper.MergeCells(worksheet, 11, t, 11, rowNumber, true);
                            ExcelHelper.MergeCells(worksheet, 12, t, 12, rowNumber, true);
                            // Moves k to a fresh buffer row for the next examinee. Every group has
                            // added at least one sheet row by now, so the buffer and the sheet
                            // stay in step.
                            k++;
                            // Turns the saved start row into the block height. For example, a
                            // block starting after row 16 that adds an AI row and a B row ends
                            // with rowNumber 18, so the entry becomes 2.
                            rowsCount[rowsCount.Count - 1] = rowNumber - rowsCount[rowsCount.Count - 1];
                        }
                    }
                    // The footer and table are written only when there were records.
                    if (allCnt > 0)
                    {
                        // Inspector FIO goes three rows below the last data row, in column 5; null
                        // or empty prints as an empty string.
                        ExcelHelper.SetCell(worksheet, rowNumber + 3, 5, (!String.IsNullOrEmpty(CurrentExam.InspectorFIO) ? CurrentExam.InspectorFIO : ""));
                        // The table range covers rows 17 to rowNumber and columns 1 to 14,
                        // matching the buffer layout.
                        ExcelHelper.MakeTableAtRange(worksheet, 17, 1, rowNumber, 14, false, true);
                        // Writes the whole buffer to the same range in one call, so buffer row k
                        // lands on sheet row 17 + k.
                        ExcelHelper.SetCellValues(worksheet, 17, 1, rowNumber, 14, cells_Value);
                    }

                    // The second merge pass replays the block heights from rowsCount, starting
                    // again at 16, after the values are in place. With the example above, the
                    // first block spans rows 17 and 18.
                    rowNumber = 16;
                    for (var r = 0; r < rowsCount.Count; r++)
                    {

                        // sr is the block's first row, and rowNumber becomes its last row once the
                        // height is added.
                        var sr = rowNumber + 1;
                        rowNumber += rowsCount[r];
                        // Column 2 (full name) is merged over the block with left alignment
                        // through MergeCellsAutoSize. Column 6 (education) is merged with
                        // MergeCells.
                        ExcelHelper.MergeCellsAutoSize(worksheet, 2, sr, 2, rowNumber, Microsoft.Office.Interop.Excel.XlHAlign.xlHAlignLeft);
                        ExcelHelper.MergeCells(worksheet, 6, sr, 6, rowNumber, true);
                    }
                }
                // Runs for both the filled sheet and the case with no current exam. It receives
                // oExcel as left by GetXlc, together with xlsConv.
                ExcelHelper.ReleaseExcel(oExcel, xlsConv);
            }
        }
    }
}
