/*
 * Fills the exam protocol sheet of a spreadsheet template from one exam, its examinee exam records
 * and their education documents, then releases the workbook. PrintExam loads the template and
 * writes the header cells. It then sorts and groups the records per examinee and, for each group,
 * adds one sheet row per printed category while filling the matching row of the in-memory array
 * arrAll. Vertical merges for most columns are made as each group finishes, and the whole array is
 * written at once from row 17. A second pass then merges the name and education columns, using
 * per-group row counts kept in rowLengths. Every result cell uses the same precedence: Allowed
 * false first, then HandMadePassed, then Passed, with later stages also gated on earlier ones.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using IS.DaldeNia.UI.Common.ViewModels;
using IS.DaldeNia.Core.Data.Consts;
using IS.DaldeNia.Core.Data;

namespace IS.DaldeNia.UI.Exam.ViewModels
{
    public partial class ExamProtocolReportManager
    {
        /// <summary>
        /// Whenever CurrentExam is set, listExamineeExams and examineeEducationDocuments are
        /// enumerated with no null check. currentRegionCode 50 changes two things: the client name
        /// is appended to the inspectorate cell, and some later-stage result cells with no result
        /// at all show a single space instead of NotEvenPassedString. templatesType "2" ends the
        /// method with an exception before any template is loaded. The workbook opened at the start
        /// is released in the finally block on both normal and exceptional exit from the try.
        /// </summary>
        public static void PrintExam(IS.DaldeNia.Core.Data.Exam CurrentExam, List<ExamineeExam> listExamineeExams, List<ExamineeEducationDocument> examineeEducationDocuments, byte currentRegionCode, string examClientFullName, string templatesType)
        {
            // Declared before the try so the finally block can hand whatever was assigned to
            // ReleaseExcel; xlc stays null until GetXlc returns. Only excel and xlc are passed on
            // release; sheet is not.
            object excel = null;
            object xlc = null;
            object sheet = null;

            // Opened outside the try, so if this call throws there is nothing to release yet and
            // the finally block is not entered.
            excel = ExcelHelper.OpenWorkbook();
            try
            {
            if (excel != null)
            {
                Microsoft.Office.Interop.Excel.XlReferenceStyle st = ((Microsoft.Office.Interop.Excel.Application)excel).ReferenceStyle;
            }

            // xlc has not been assigned yet at this point, so the outcome depends on templatesType
            // alone. The value "2" ends in an exception on both branches, with a separate message
            // when ExcelHelper.IsService is set and PrintTypeConsts.UnsupportedOpenOffice
            // otherwise.
            if (templatesType == "2" && xlc == null)
            {
                if (ExcelHelper.IsService)
                    throw new Exception("Включена печать в Open Office. Не удалось загрузить шаблон!"); //excel не сработал из сервиса
                throw new Exception(PrintTypeConsts.UnsupportedOpenOffice);
            }

            // excel is passed by ref, so whatever instance GetXlc leaves in the variable is the
            // one later handed to ReleaseExcel in the finally block. The template is selected by
            // PrintTypeConsts.PrintExamProtocol.
            xlc = ExcelHelper.GetXlc(PrintTypeConsts.PrintExamProtocol, ref excel, true);
            // Every SetCell, AddRows, merge and table call below writes to this one sheet, index 1
            // of the loaded template.
            sheet = ExcelHelper.GetSheet(xlc, 1);

            // Holds the last sheet row used so far. Each added row first increments it, then
            // passes it to AddRows, so the value always names the row just created.
            int currentRow;

            // With no exam, nothing is written, no rows are added, and the loaded template is
            // simply released.
            if (CurrentExam != null)
            {
                // Header cells take (sheet, row, column). The protocol date goes to row 5, column
                // 3, formatted as two-digit day, two-digit month and four-digit year separated by
                // dots.
                ExcelHelper.SetCell(sheet, 5, 3, string.Format("{0:dd.MM.yyyy}", CurrentExam.ProtocolDate));
                // When Institution_Id is set, the protocol number is printed whole. Otherwise only
                // its last five digits remain: 1234567 % 100000 prints 34567, and because leading
                // zeros are dropped, 1200045 prints 45.
                ExcelHelper.SetCell(sheet, 5, 13, (CurrentExam.Institution_Id != null ? CurrentExam.ProtocolNumber.ToString() : (Convert.ToInt64(CurrentExam.ProtocolNumber) % 100000).ToString()));
                // The inspectorate name, or an empty string when missing, is followed by the
                // client name after a separator only when the region code is 50 and a non-empty
                // client name was passed. For any other region the client name is ignored even if
                // given.
                ExcelHelper.SetCell(sheet, 7, 3, (!string.IsNullOrEmpty(CurrentExam.InspectorateName) ? CurrentExam.InspectorateName : "") + (!string.IsNullOrEmpty(examClientFullName) && currentRegionCode == 50 ? ", уч. зав.: " + examClientFullName : ""));
                // Post and full name are joined by one space; a null value formats as empty, which
                // can leave a leading or trailing space in the cell.
                ExcelHelper.SetCell(sheet, 10, 5, string.Format("{0} {1}", CurrentExam.InspectorPost, CurrentExam.InspectorFIO));

                // Records are sorted by FirstName, then Name, with records lacking an Examinee
                // given null keys, which the default string comparer places before any name. They
                // are then grouped by the pair of Examinee_Id and InstitutionExaminee_Id. LINQ
                // GroupBy yields groups in the order their first element appears, so the sorted
                // order becomes the printed order of examinees, and two records with the same pair
                // but different names still end up in one group.
                var listExaminees = listExamineeExams.OrderBy(c => c.Examinee != null ? c.Examinee.FirstName : null).ThenBy(c => c.Examinee != null ? c.Examinee.Name : null)
                    .GroupBy(x => new { Examinee_Id = x.Examinee_Id, InstitutionExaminee_Id = x.InstitutionExaminee_Id }).ToList();

                // arrAll is sized by exam records, not by examinees. Each printed row is backed by
                // at least one record of its group, since the categories below use distinct type
                // ids, and a group with no printed row still holds one record. So the array rows
                // used never exceed this count. Its 14 columns map to sheet columns 1 to 14.
                int examineeExamCount = listExamineeExams.Count;
                object[,] arrAll = new object[examineeExamCount, 14];

                // Row 16 is the last template row above the data, so the first group's first added
                // row is 17, the same row where SetCellValues later starts writing arrAll.
                currentRow = 16;
                // One entry per group: first the value of currentRow before the group starts,
                // then, once the group is finished, the number of rows the group added. The second
                // pass after SetCellValues rebuilds the group ranges from these counts.
                List<int> rowLengths = new List<int>();

                // A record counts as passed when Allowed is not explicitly false and either the
                // manual result HandMadePassed is true, or there is no manual result and Passed is
                // true. For example, Allowed null, HandMadePassed null and Passed true is passed,
                // while HandMadePassed false with Passed true is not, because the manual value
                // wins. It is used only to gate the third-stage columns 12 and 13.
                Func<ExamineeExam, bool> isExamPassed = exam => exam.Allowed != false
                    && (exam.HandMadePassed == true || (exam.HandMadePassed == null && exam.Passed == true));

                // arrAll columns by index: 0 running number, 1 name, 2 birth date, 3 licence, 4
                // category label, 5 education, 6 and 7 first-stage text and result, 8 and 9 second
                // stage, 10 and 11 the type-6 record, 12 and 13 third stage.
                if (examineeExamCount > 0)
                {
                    // iR is the arrAll row being filled, and sheet row 17 + iR must show it. That
                    // holds for every group that adds at least one row: its first row reuses the
                    // iR left by the previous group, each later row is preceded by iR++, and the
                    // group ends with iR++. So a group of n rows advances iR by n.
                    int iR = 0;
                    // k counts examinees, not rows. It is written only to index 0 of the group's
                    // first array row, and that column is later merged over the whole group.
                    int k = 0;
                    foreach (var examineeGroup in listExaminees)
                    {
                        k = k + 1;
                        // Stores the start row for this group; after the group's rows are added,
                        // the entry is turned into a row count.
                        rowLengths.Add(currentRow);
                        // Set to true once a category has filled a row of this group. Every later
                        // category then moves iR to a fresh array row before writing.
                        bool isAttempt = false;

                        // First sheet row this group will add. It is used as the top of the
                        // vertical merges made after all the group's rows exist.
                        int beginR = currentRow + 1;

                        arrAll[iR, 0] = k;

                        // A group produced by GroupBy always has at least one element, so this
                        // record is never null. Only its Examinee supplies the personal columns,
                        // even when the group holds several records.
                        ExamineeExam examineeExam = examineeGroup.FirstOrDefault();

                        if (examineeExam.Examinee != null)
                        {
                            // FirstName, Name and LastName in that order, each separated by a
                            // single space.
                            arrAll[iR, 1] = string.Format("{0} {1} {2}", examineeExam.Examinee.FirstName, examineeExam.Examinee.Name, examineeExam.Examinee.LastName);
                            arrAll[iR, 2] = string.Format("{0:dd.MM.yyyy}", examineeExam.Examinee.BirthDate);
                            // Series and number, then the word and the date only when an issue
                            // date exists. With no date both trailing parts format as empty, so
                            // the cell keeps trailing spaces.
                            arrAll[iR, 3] = string.Format("{0} {1} {2} {3:dd.MM.yyyy}", examineeExam.Examinee.DriverLicenseSerie ?? "", examineeExam.Examinee.DriverLicenseNumber ?? "", examineeExam.Examinee.DriverLicenseIssueDate != null ? "от" : "", examineeExam.Examinee.DriverLicenseIssueDate);

                            // A document belongs to the examinee when its Examinee_Id matches. It
                            // also matches when the examinee has an Institution_Id, the document's
                            // InstitutionExaminee_Id equals that value, and the Institution_Guid
                            // values match. Documents with IsActive false are dropped, while null
                            // counts as active.
                            List<ExamineeEducationDocument> educationDocuments = examineeEducationDocuments.Where(x => (x.Examinee_Id == examineeExam.Examinee.Id || (examineeExam.Examinee.Institution_Id != null && x.InstitutionExaminee_Id == examineeExam.Examinee.Institution_Id && x.Institution_Guid == examineeExam.Examinee.Institution_Guid)) && (x.IsActive == null || x.IsActive == true)).ToList();
                            string strEducation = "";
                            foreach (ExamineeEducationDocument educationDocument in educationDocuments)
                            {
                                // Each document adds Issued, then a comma and space only when both
                                // Issued and Qualification are non-empty, then Qualification, then
                                // a trailing comma and space. For Issued "X" and Qualification "Y"
                                // this gives "X, Y, ", and for an empty Issued with Qualification
                                // "Z" it gives "Z, ".
                                strEducation += educationDocument.Issued + (!String.IsNullOrEmpty(educationDocument.Issued) && !String.IsNullOrEmpty(educationDocument.Qualification) ? ", " : "") + educationDocument.Qualification + ", ";
                            }
                            // Cuts the final comma and space. Documents ("X","Y") and ("","Z")
                            // build "X, Y, Z, " and end as "X, Y, Z". With no matching documents
                            // the text stays empty and is left unchanged.
                            if(strEducation.Length > 2)
                                strEducation = strEducation.Substring(0, strEducation.Length - 2);
                            arrAll[iR, 5] = strEducation; 
                        }
                        else
                        {
                            // Without an Examinee, the personal text columns get empty strings.
                            // The running number in index 0 was already written, so the row is
                            // still numbered.
                            arrAll[iR, 1] = "";
                            arrAll[iR, 2] = "";
                            arrAll[iR, 3] = "";
                            arrAll[iR, 5] = "";
                        }


                        // The type-6 record feeds indexes 10 and 11, which are later merged over
                        // all of the group's rows. Its pass state also gates every third-stage
                        // result below, but only when such a record exists.
                        ExamineeExam examineeExamPdd = examineeGroup.FirstOrDefault(x => x.TypeExam_Id.HasValue && x.TypeExam_Id.Value == 6);
                        if (examineeExamPdd != null)
                        {
                            // The Resale text is copied as is, with null or empty stored as an
                            // empty string. Every category below repeats this for its own columns.
                            arrAll[iR, 10] = !String.IsNullOrEmpty(examineeExamPdd.Resale) ? examineeExamPdd.Resale : "";
                            // Result precedence, repeated in every block below: Allowed false
                            // gives NotAllowed. Otherwise a non-null HandMadePassed picks IsPassed
                            // or IsNotPassed. Otherwise a non-null Passed picks. Otherwise the
                            // cell shows NotEvenPassedString.
                            if (examineeExamPdd.Allowed == false)
                            {
                                arrAll[iR, 11] = NotAllowed;
                            }
                            else
                            {
                                arrAll[iR, 11] = examineeExamPdd.HandMadePassed != null
                                ? (examineeExamPdd.HandMadePassed.Value ? IsPassed : IsNotPassed)
                                : (
                                    examineeExamPdd.Passed != null
                                    ? (examineeExamPdd.Passed.Value ? IsPassed : IsNotPassed)
                                    : NotEvenPassedString
                                );
                            }

                            // The type-6 record gets a sheet row of its own only when the group
                            // has no record of any other type. When other records exist, its
                            // values simply sit in the group's first array row beside whatever
                            // category fills that row.
                            if (
                                    examineeGroup.FirstOrDefault(x => x.TypeExam_Id.HasValue && x.TypeExam_Id.Value != 6) == null
                                )
                            {
                                // currentRow advances before AddRows, so the call names the new
                                // row: for the first group this is row 17.
                                currentRow = currentRow + 1;
                                ExcelHelper.AddRows(sheet, currentRow, 1, currentRow, 14);                                

                                // A type-6-only row has no category, so the label and every stage
                                // column are dashes. isAttempt stays false here, but no later
                                // category matches in such a group.
                                arrAll[iR, 4] = "-"; arrAll[iR, 6] = "-"; arrAll[iR, 7] = "-"; arrAll[iR, 8] = "-"; arrAll[iR, 9] = "-"; arrAll[iR, 12] = "-"; arrAll[iR, 13] = "-";
                            }
                        }
                        else
                        {
                            // With no type-6 record, its two columns show dashes, and the
                            // third-stage gates below skip the type-6 check.
                            arrAll[iR, 10] = "-"; arrAll[iR, 11] = "-";
                        }

                        // First category checked: types 1 and 101 share the first-stage slot, and
                        // if both exist, the first one in the group wins. Type 16 is its third
                        // stage.
                        ExamineeExam examineeExamAI = examineeGroup.FirstOrDefault(x => x.TypeExam_Id != null && (x.TypeExam_Id == 1 || x.TypeExam_Id == 101));

                        if (examineeExamAI != null)
                        {
                            // AI is the first category checked, so isAttempt is always false when
                            // this runs, and its row always takes the group's first array row
                            // without iR++.
                            isAttempt = true;
                            currentRow = currentRow + 1;
                            ExcelHelper.AddRows(sheet, currentRow, 1, currentRow, 13);
                            // The A categories and the examineeExamElectronic pair have no second
                            // stage, so indexes 8 and 9 are dashes whenever one of them prints a
                            // row.
                            arrAll[iR, 8] = "-"; arrAll[iR, 9] = "-"; 
                            arrAll[iR, 4] = "AI";
                            arrAll[iR, 6] = !String.IsNullOrEmpty(examineeExamAI.Resale) ? examineeExamAI.Resale : "";
                            if (examineeExamAI.Allowed == false)
                            {
                                arrAll[iR, 7] = NotAllowed;
                            }
                            else
                            {
                                // The first-stage result is never gated by other records: only its
                                // own Allowed, HandMadePassed and Passed decide it. A record with
                                // no results at all shows NotEvenPassedString in every region.
                                arrAll[iR, 7] = examineeExamAI.HandMadePassed != null
                                ? (examineeExamAI.HandMadePassed.Value ? IsPassed : IsNotPassed)
                                : (
                                    examineeExamAI.Passed != null
                                    ? (examineeExamAI.Passed.Value ? IsPassed : IsNotPassed)
                                    : NotEvenPassedString
                                );
                            }

                            // The third stage shares the first stage's row and fills indexes 12
                            // and 13 of the same array row.
                            ExamineeExam examineeExamAI2 = examineeGroup.FirstOrDefault(x => x.TypeExam_Id != null && x.TypeExam_Id == 16);
                            if (examineeExamAI2 != null)
                            {
                                arrAll[iR, 12] = !String.IsNullOrEmpty(examineeExamAI2.Resale) ? examineeExamAI2.Resale : "";
                                // NotAllowed when the third stage's own Allowed is false, when the
                                // first stage fails isExamPassed, or when a type-6 record exists
                                // and fails it. For example, a first stage with HandMadePassed
                                // false blocks the third stage even if that stage's own Passed is
                                // true.
                                if (examineeExamAI2.Allowed == false
                                    || !isExamPassed(examineeExamAI)
                                    || (examineeExamPdd != null && !isExamPassed(examineeExamPdd)))
                                {
                                    arrAll[iR, 13] = NotAllowed;
                                }
                                else
                                {
                                    // With no manual or automatic result, region 50 shows a single
                                    // space and every other region shows NotEvenPassedString.
                                    // Third-stage result cells apply this rule in every block
                                    // below.
                                    arrAll[iR, 13] = examineeExamAI2.HandMadePassed != null
                                    ? (examineeExamAI2.HandMadePassed.Value ? IsPassed : IsNotPassed)
                                    : (
                                        examineeExamAI2.Passed != null
                                        ? (examineeExamAI2.Passed.Value ? IsPassed : IsNotPassed)
                                        : (currentRegionCode == 50 ? " " : NotEvenPassedString)
                                    );
                                }
                            }
                            else
                            {
                                // A first stage with no third stage leaves indexes 12 and 13 as
                                // dashes.
                                arrAll[iR, 12] = "-"; arrAll[iR, 13] = "-";
                            }
                        }
                        else
                        {
                            // No AI first-stage record. A row is still printed when type 16
                            // exists; otherwise this category adds nothing and the group's first
                            // row stays free for the next category.
                            ExamineeExam examineeExamAI2 = examineeGroup.FirstOrDefault(x => x.TypeExam_Id != null && x.TypeExam_Id == 16);
                            if (examineeExamAI2 != null)
                            {
                                // Still the first category that can print, so this row also takes
                                // the group's first array row without iR++.
                                isAttempt = true;
                                currentRow = currentRow + 1;
                                ExcelHelper.AddRows(sheet, currentRow, 1, currentRow, 13);
                                arrAll[iR, 4] = "AI";
                                arrAll[iR, 12] = !String.IsNullOrEmpty(examineeExamAI2.Resale) ? examineeExamAI2.Resale : "";

                                // With no first-stage record, the only gates are the third stage's
                                // own Allowed and, if present, the type-6 record.
                                if (examineeExamAI2.Allowed == false || (examineeExamPdd != null && !isExamPassed(examineeExamPdd)))
                                {
                                    arrAll[iR, 13] = NotAllowed;
                                }
                                else
                                {
                                    arrAll[iR, 13] = examineeExamAI2.HandMadePassed != null
                                    ? (examineeExamAI2.HandMadePassed.Value ? IsPassed : IsNotPassed)
                                    : (
                                        examineeExamAI2.Passed != null
                                        ? (examineeExamAI2.Passed.Value ? IsPassed : IsNotPassed)
                                        : (currentRegionCode == 50 ? " " : NotEvenPassedString)
                                    );
                                }

                                // Indexes 6 to 9 are dashes because this row carries only the
                                // third stage.
                                arrAll[iR, 6] = "-"; arrAll[iR, 7] = "-"; arrAll[iR, 8] = "-"; arrAll[iR, 9] = "-";
                            }
                        }

                        // From here on, each category may follow an earlier row of the same group,
                        // so each one that prints first checks isAttempt before writing.
                        ExamineeExam examineeExamAII = examineeGroup.FirstOrDefault(x => x.TypeExam_Id != null && x.TypeExam_Id == 7);

                        if (examineeExamAII != null)
                        {
                            currentRow = currentRow + 1;
                            ExcelHelper.AddRows(sheet, currentRow, 1, currentRow, 13);
                            // Moves to a new array row only if this group already filled one. For
                            // example, with iR 0 on sheet row 17, an AI row fills array row 0,
                            // then AII fills array row 1 on sheet row 18.
                            if (isAttempt) iR++;
                            isAttempt = true;
                            arrAll[iR, 8] = "-"; arrAll[iR, 9] = "-";
                            arrAll[iR, 4] = "AII";
                            arrAll[iR, 6] = !String.IsNullOrEmpty(examineeExamAII.Resale) ? examineeExamAII.Resale : "";
                            if (examineeExamAII.Allowed == false)
                            {
                                arrAll[iR, 7] = NotAllowed;
                            }
                            else
                            {
                                arrAll[iR, 7] = examineeExamAII.HandMadePassed != null
                                ? (examineeExamAII.HandMadePassed.Value ? IsPassed : IsNotPassed)
                                : (
                                    examineeExamAII.Passed != null
                                    ? (examineeExamAII.Passed.Value ? IsPassed : IsNotPassed)
                                    : NotEvenPassedString
                                );
                            }

                            // Type 17 is the third stage paired with type 7, gated the same way as
                            // the AI pair: on its first stage and on the type-6 record.
                            ExamineeExam examineeExamAII2 = examineeGroup.FirstOrDefault(x => x.TypeExam_Id != null && x.TypeExam_Id == 17);
                            if (examineeExamAII2 != null)
                            {
                                // Index 12 holds the third stage's Resale text; index 13 holds its
                                // gated result.
                                arrAll[iR, 12] = !String.IsNullOrEmpty(examineeExamAII2.Resale) ? examineeExamAII2.Resale : "";
                                if (examineeExamAII2.Allowed == false
                                    || !isExamPassed(examineeExamAII)
                                    || (examineeExamPdd != null && !isExamPassed(examineeExamPdd)))
                                {
                                    arrAll[iR, 13] = NotAllowed;
                                }
                                else
                                {
                                    arrAll[iR, 13] = examineeExamAII2.HandMadePassed != null
                                    ? (examineeExamAII2.HandMadePassed.Value ? IsPassed : IsNotPassed)
                                    : (
                                        examineeExamAII2.Passed != null
                                        ? (examineeExamAII2.Passed.Value ? IsPassed : IsNotPassed)
                                        : (currentRegionCode == 50 ? " " : NotEvenPassedString)
                                    );
                                }
                            }
                            else
                            {
                                // AII first stage without a third stage: dashes in indexes 12 and
                                // 13.
                                arrAll[iR, 12] = "-"; arrAll[iR, 13] = "-";
                            }
                        }
                        else
                        {
                            // Type 17 without type 7 gets its own row, with indexes 6 to 9 dashed
                            // and only its own Allowed and the type-6 record as gates.
                            ExamineeExam examineeExamAII2 = examineeGroup.FirstOrDefault(x => x.TypeExam_Id != null && x.TypeExam_Id == 17);
                            if (examineeExamAII2 != null)
                            {
                                currentRow = currentRow + 1;
                                ExcelHelper.AddRows(sheet, currentRow, 1, currentRow, 13);
                                if (isAttempt) iR++;
                                isAttempt = true;
                                arrAll[iR, 6] = "-"; arrAll[iR, 7] = "-"; arrAll[iR, 8] = "-"; arrAll[iR, 9] = "-";
                                arrAll[iR, 4] = "AII";
                                arrAll[iR, 12] = !String.IsNullOrEmpty(examineeExamAII2.Resale) ? examineeExamAII2.Resale : "";

                                if (examineeExamAII2.Allowed == false || (examineeExamPdd != null && !isExamPassed(examineeExamPdd)))
                                {
                                    arrAll[iR, 13] = NotAllowed;
                                }
                                else
                                {
                                    arrAll[iR, 13] = examineeExamAII2.HandMadePassed != null
                                    ? (examineeExamAII2.HandMadePassed.Value ? IsPassed : IsNotPassed)
                                    : (
                                        examineeExamAII2.Passed != null
                                        ? (examineeExamAII2.Passed.Value ? IsPassed : IsNotPassed)
                                        : (currentRegionCode == 50 ? " " : NotEvenPassedString)
                                    );
                                }
                            }
                        }

                        // Types 8 and 108 share the AIII first-stage slot, and the first one found
                        // wins; type 18 is its third stage.
                        ExamineeExam examineeExamAIII = examineeGroup.FirstOrDefault(x => x.TypeExam_Id != null && (x.TypeExam_Id == 8 || x.TypeExam_Id == 108));

                        if (examineeExamAIII != null)
                        {
                            currentRow = currentRow + 1;
                            ExcelHelper.AddRows(sheet, currentRow, 1, currentRow, 13);
                            if (isAttempt) iR++;
                            isAttempt = true;
                            arrAll[iR, 8] = "-"; arrAll[iR, 9] = "-";
                            arrAll[iR, 4] = "AIII";
                            arrAll[iR, 6] = !String.IsNullOrEmpty(examineeExamAIII.Resale) ? examineeExamAIII.Resale : "";
                            if (examineeExamAIII.Allowed == false)
                            {
                                arrAll[iR, 7] = NotAllowed;
                            }
                            else
                            {
                                arrAll[iR, 7] = examineeExamAIII.HandMadePassed != null
                                ? (examineeExamAIII.HandMadePassed.Value ? IsPassed : IsNotPassed)
                                : (
                                    examineeExamAIII.Passed != null
                                    ? (examineeExamAIII.Passed.Value ? IsPassed : IsNotPassed)
                                    : NotEvenPassedString
                                );
                            }

                            ExamineeExam examineeExamAIII2 = examineeGroup.FirstOrDefault(x => x.TypeExam_Id != null && x.TypeExam_Id == 18);
                            if (examineeExamAIII2 != null)
                            {
                                arrAll[iR, 12] = !String.IsNullOrEmpty(examineeExamAIII2.Resale) ? examineeExamAIII2.Resale : "";
                                // Same three-way gate as the other A pairs: own Allowed, first
                                // stage passed, and the type-6 record passed if present.
                                if (examineeExamAIII2.Allowed == false
                                    || !isExamPassed(examineeExamAIII)
                                    || (examineeExamPdd != null && !isExamPassed(examineeExamPdd)))
                                {
                                    arrAll[iR, 13] = NotAllowed;
                                }
                                else
                                {
                                    arrAll[iR, 13] = examineeExamAIII2.HandMadePassed != null
                                    ? (examineeExamAIII2.HandMadePassed.Value ? IsPassed : IsNotPassed)
                                    : (
                                        examineeExamAIII2.Passed != null
                                        ? (examineeExamAIII2.Passed.Value ? IsPassed : IsNotPassed)
                                        : (currentRegionCode == 50 ? " " : NotEvenPassedString)
                                    );
                                }
                            }
                            else
                            {
                                arrAll[iR, 12] = "-"; arrAll[iR, 13] = "-";
                            }
                        }
                        else
                        {
                            ExamineeExam examineeExamAIII2 = examineeGroup.FirstOrDefault(x => x.TypeExam_Id != null && x.TypeExam_Id == 18);
                            if (examineeExamAIII2 != null)
                            {
                                currentRow = currentRow + 1;
                                ExcelHelper.AddRows(sheet, currentRow, 1, currentRow, 13);
                                if (isAttempt) iR++;
                                isAttempt = true;
                                // Standalone third-stage row: the first-stage and second-stage
                                // columns are dashes so the printed table has no empty cells.
                                arrAll[iR, 6] = "-"; arrAll[iR, 7] = "-"; arrAll[iR, 8] = "-"; arrAll[iR, 9] = "-";
                                arrAll[iR, 4] = "AIII";
                                arrAll[iR, 12] = !String.IsNullOrEmpty(examineeExamAIII2.Resale) ? examineeExamAIII2.Resale : "";

                                if (examineeExamAIII2.Allowed == false || (examineeExamPdd != null && !isExamPassed(examineeExamPdd)))
                                {
                                    arrAll[iR, 13] = NotAllowed;
                                }
                                else
                                {
                                    arrAll[iR, 13] = examineeExamAIII2.HandMadePassed != null
                                    ? (examineeExamAIII2.HandMadePassed.Value ? IsPassed : IsNotPassed)
                                    : (
                                        examineeExamAIII2.Passed != null
                                        ? (examineeExamAIII2.Passed.Value ? IsPassed : IsNotPassed)
                                        : (currentRegionCode == 50 ? " " : NotEvenPassedString)
                                    );
                                }
                            }
                        }

                        // AIV pairs type 9 with third stage 19 and uses the same single-row layout
                        // as the other A categories.
                        ExamineeExam examineeExamAIV = examineeGroup.FirstOrDefault(x => x.TypeExam_Id != null && x.TypeExam_Id == 9);

                        if (examineeExamAIV != null)
                        {
                            currentRow = currentRow + 1;
                            ExcelHelper.AddRows(sheet, currentRow, 1, currentRow, 13);
                            if (isAttempt) iR++;
                            isAttempt = true;
                            arrAll[iR, 8] = "-"; arrAll[iR, 9] = "-";
                            arrAll[iR, 4] = "AIV";
                            arrAll[iR, 6] = !String.IsNullOrEmpty(examineeExamAIV.Resale) ? examineeExamAIV.Resale : "";
                            if (examineeExamAIV.Allowed == false)
                            {
                                arrAll[iR, 7] = NotAllowed;
                            }
                            else
                            {
                                arrAll[iR, 7] = examineeExamAIV.HandMadePassed != null
                                ? (examineeExamAIV.HandMadePassed.Value ? IsPassed : IsNotPassed)
                                : (
                                    examineeExamAIV.Passed != null
                                    ? (examineeExamAIV.Passed.Value ? IsPassed : IsNotPassed)
                                    : NotEvenPassedString
                                );
                            }

                            // The third stage is looked up only within this examinee's group, so
                            // records of other examinees never affect it.
                            ExamineeExam examineeExamAIV2 = examineeGroup.FirstOrDefault(x => x.TypeExam_Id != null && x.TypeExam_Id == 19);
                            if (examineeExamAIV2 != null)
                            {
                                arrAll[iR, 12] = !String.IsNullOrEmpty(examineeExamAIV2.Resale) ? examineeExamAIV2.Resale : "";
                                if (examineeExamAIV2.Allowed == false
                                    || !isExamPassed(examineeExamAIV)
                                    || (examineeExamPdd != null && !isExamPassed(examineeExamPdd)))
                                {
                                    arrAll[iR, 13] = NotAllowed;
                                }
                                else
                                {
                                    arrAll[iR, 13] = examineeExamAIV2.HandMadePassed != null
                                    ? (examineeExamAIV2.HandMadePassed.Value ? IsPassed : IsNotPassed)
                                    : (
                                        examineeExamAIV2.Passed != null
                                        ? (examineeExamAIV2.Passed.Value ? IsPassed : IsNotPassed)
                                        : (currentRegionCode == 50 ? " " : NotEvenPassedString)
                                    );
                                }
                            }
                            else
                            {
                                arrAll[iR, 12] = "-"; arrAll[iR, 13] = "-";
                            }
                        }
                        else
                        {
                            ExamineeExam examineeExamAIV2 = examineeGroup.FirstOrDefault(x => x.TypeExam_Id != null && x.TypeExam_Id == 19);
                            if (examineeExamAIV2 != null)
                            {
                                currentRow = currentRow + 1;
                                ExcelHelper.AddRows(sheet, currentRow, 1, currentRow, 13);
                                if (isAttempt) iR++;
                                isAttempt = true;
                                // As with the earlier standalone third stages, columns 6 to 9 are
                                // dashed and the type-6 record is the only cross-record gate.
                                arrAll[iR, 6] = "-"; arrAll[iR, 7] = "-"; arrAll[iR, 8] = "-"; arrAll[iR, 9] = "-";
                                arrAll[iR, 4] = "AIV";
                                arrAll[iR, 12] = !String.IsNullOrEmpty(examineeExamAIV2.Resale) ? examineeExamAIV2.Resale : "";

                                if (examineeExamAIV2.Allowed == false || (examineeExamPdd != null && !isExamPassed(examineeExamPdd)))
                                {
                                    arrAll[iR, 13] = NotAllowed;
                                }
                                else
                                {
                                    arrAll[iR, 13] = examineeExamAIV2.HandMadePassed != null
                                    ? (examineeExamAIV2.HandMadePassed.Value ? IsPassed : IsNotPassed)
                                    : (
                                        examineeExamAIV2.Passed != null
                                        ? (examineeExamAIV2.Passed.Value ? IsPassed : IsNotPassed)
                                        : (currentRegionCode == 50 ? " " : NotEvenPassedString)
                                    );
                                }
                            }
                        }

                        // The examineeExamElectronic pair, types 25 and 26, follows the A layout:
                        // first stage in indexes 6 and 7, no second stage, third stage in 12 and
                        // 13.
                        ExamineeExam examineeExamElectronic = examineeGroup.FirstOrDefault(x => x.TypeExam_Id != null && x.TypeExam_Id == 25);

                        if (examineeExamElectronic != null)
                        {
                            currentRow = currentRow + 1;
                            ExcelHelper.AddRows(sheet, currentRow, 1, currentRow, 13);
                            if (isAttempt) iR++;
                            isAttempt = true;
                            arrAll[iR, 8] = "-"; arrAll[iR, 9] = "-";
                            arrAll[iR, 4] = "Эл.пр.";
                            arrAll[iR, 6] = !String.IsNullOrEmpty(examineeExamElectronic.Resale) ? examineeExamElectronic.Resale : "";
                            if (examineeExamElectronic.Allowed == false)
                            {
                                arrAll[iR, 7] = NotAllowed;
                            }
                            else
                            {
                                arrAll[iR, 7] = examineeExamElectronic.HandMadePassed != null
                                ? (examineeExamElectronic.HandMadePassed.Value ? IsPassed : IsNotPassed)
                                : (
                                    examineeExamElectronic.Passed != null
                                    ? (examineeExamElectronic.Passed.Value ? IsPassed : IsNotPassed)
                                    : NotEvenPassedString
                                );
                            }

                            ExamineeExam examineeExamElectronic2 = examineeGroup.FirstOrDefault(x => x.TypeExam_Id != null && x.TypeExam_Id == 26);
                            if (examineeExamElectronic2 != null)
                            {
                                arrAll[iR, 12] = !String.IsNullOrEmpty(examineeExamElectronic2.Resale) ? examineeExamElectronic2.Resale : "";
                                // A failed type-25 record or a failed type-6 record turns the
                                // type-26 result into NotAllowed, whatever type 26's own results
                                // are.
                                if (examineeExamElectronic2.Allowed == false
                                    || !isExamPassed(examineeExamElectronic)
                                    || (examineeExamPdd != null && !isExamPassed(examineeExamPdd)))
                                {
                                    arrAll[iR, 13] = NotAllowed;
                                }
                                else
                                {
                                    arrAll[iR, 13] = examineeExamElectronic2.HandMadePassed != null
                                    ? (examineeExamElectronic2.HandMadePassed.Value ? IsPassed : IsNotPassed)
                                    : (
                                        examineeExamElectronic2.Passed != null
                                        ? (examineeExamElectronic2.Passed.Value ? IsPassed : IsNotPassed)
                                        : (currentRegionCode == 50 ? " " : NotEvenPassedString)
                                    );
                                }
                            }
                            else
                            {
                                arrAll[iR, 12] = "-"; arrAll[iR, 13] = "-";
                            }
                        }
                        else
                        {
                            // Type 26 alone prints its own row, gated only by its own Allowed and
                            // the type-6 record.
                            ExamineeExam examineeExamElectronic2 = examineeGroup.FirstOrDefault(x => x.TypeExam_Id != null && x.TypeExam_Id == 26);
                            if (examineeExamElectronic2 != null)
                            {
                                currentRow = currentRow + 1;
                                ExcelHelper.AddRows(sheet, currentRow, 1, currentRow, 13);
                                if (isAttempt) iR++;
                                isAttempt = true;
                                arrAll[iR, 6] = "-"; arrAll[iR, 7] = "-"; arrAll[iR, 8] = "-"; arrAll[iR, 9] = "-";
                                arrAll[iR, 4] = "Эл.пр.";
                                arrAll[iR, 12] = !String.IsNullOrEmpty(examineeExamElectronic2.Resale) ? examineeExamElectronic2.Resale : "";

                                if (examineeExamElectronic2.Allowed == false || (examineeExamPdd != null && !isExamPassed(examineeExamPdd)))
                                {
                                    arrAll[iR, 13] = NotAllowed;
                                }
                                else
                                {
                                    arrAll[iR, 13] = examineeExamElectronic2.HandMadePassed != null
                                    ? (examineeExamElectronic2.HandMadePassed.Value ? IsPassed : IsNotPassed)
                                    : (
                                        examineeExamElectronic2.Passed != null
                                        ? (examineeExamElectronic2.Passed.Value ? IsPassed : IsNotPassed)
                                        : (currentRegionCode == 50 ? " " : NotEvenPassedString)
                                    );
                                }
                            }
                        }

                        // The B category has three stages on one row: type 2 in indexes 6 and 7,
                        // type 11 in 8 and 9, and type 20 in 12 and 13.
                        ExamineeExam examineeExamB = examineeGroup.FirstOrDefault(x => x.TypeExam_Id != null && x.TypeExam_Id == 2);

                        if (examineeExamB != null)
                        {
                            currentRow = currentRow + 1;
                            ExcelHelper.AddRows(sheet, currentRow, 1, currentRow, 13);
                            if (isAttempt) iR++;
                            isAttempt = true;
                            arrAll[iR, 6] = !String.IsNullOrEmpty(examineeExamB.Resale) ? examineeExamB.Resale : "";
                            if (examineeExamB.Allowed == false)
                            {
                                arrAll[iR, 7] = NotAllowed;
                            }
                            else
                            {
                                arrAll[iR, 7] = examineeExamB.HandMadePassed != null
                                ? (examineeExamB.HandMadePassed.Value ? IsPassed : IsNotPassed)
                                : (
                                    examineeExamB.Passed != null
                                    ? (examineeExamB.Passed.Value ? IsPassed : IsNotPassed)
                                    : NotEvenPassedString
                                );
                            }
                            // The label is written after the first-stage result; the two are
                            // separate cells, so the order has no effect.
                            arrAll[iR, 4] = "B"; 

                            ExamineeExam examineeExamB2 = examineeGroup.FirstOrDefault(x => x.TypeExam_Id != null && x.TypeExam_Id == 11);

                            // The second stage sits beside the first on the same row and is not
                            // gated by it; only its own Allowed can make it NotAllowed.
                            if (examineeExamB2 != null)
                            {
                                arrAll[iR, 8] = !String.IsNullOrEmpty(examineeExamB2.Resale) ? examineeExamB2.Resale : "";
                                if (examineeExamB2.Allowed == false)
                                {
                                    arrAll[iR, 9] = NotAllowed;
                                }
                                else
                                {
                                    // Printed beside its first stage, the B second stage follows
                                    // the region rule when it has no result. When it stands alone
                                    // without type 2, it always shows NotEvenPassedString. C
                                    // behaves the same way, while D, E, F and the TM pair always
                                    // show NotEvenPassedString for this cell.
                                    arrAll[iR, 9] = examineeExamB2.HandMadePassed != null
                                    ? (examineeExamB2.HandMadePassed.Value ? IsPassed : IsNotPassed)
                                    : (
                                        examineeExamB2.Passed != null
                                        ? (examineeExamB2.Passed.Value ? IsPassed : IsNotPassed)
                                        : (currentRegionCode == 50 ? " " : NotEvenPassedString)
                                    );
                                }
                            }
                            else
                            {
                                // No type 11: the second-stage columns are dashes, and the
                                // third-stage gate below skips the second-stage check.
                                arrAll[iR, 8] = "-"; arrAll[iR, 9] = "-"; 
                            }

                            ExamineeExam examineeExamB3 = examineeGroup.FirstOrDefault(x => x.TypeExam_Id != null && x.TypeExam_Id == 20);
                            if (examineeExamB3 != null)
                            {
                                arrAll[iR, 12] = !String.IsNullOrEmpty(examineeExamB3.Resale) ? examineeExamB3.Resale : "";
                                // The third stage is gated by type 2, by type 11 only if it
                                // exists, and by type 6 only if it exists. Example: type 2 passed,
                                // no type 11, and type 6 with HandMadePassed false gives
                                // NotAllowed.
                                if (examineeExamB3.Allowed == false
                                    || !isExamPassed(examineeExamB)
                                    || (examineeExamB2 != null && !isExamPassed(examineeExamB2))
                                    || (examineeExamPdd != null && !isExamPassed(examineeExamPdd)))
                                {
                                    arrAll[iR, 13] = NotAllowed;
                                }
                                else
                                {
                                    arrAll[iR, 13] = examineeExamB3.HandMadePassed != null
                                    ? (examineeExamB3.HandMadePassed.Value ? IsPassed : IsNotPassed)
                                    : (
                                        examineeExamB3.Passed != null
                                        ? (examineeExamB3.Passed.Value ? IsPassed : IsNotPassed)
                                        : (currentRegionCode == 50 ? " " : NotEvenPassedString)
                                    );
                                }
                            }
                            else
                            {
                                // Without type 20, indexes 12 and 13 are dashes even when the
                                // first two stages are filled.
                                arrAll[iR, 12] = "-"; arrAll[iR, 13] = "-"; 
                            }
                        }
                        else
                        {
                            // Without type 2, a type-11 record gets its own row. A type-20 record
                            // on that same row is then gated by type 11 instead of type 2.
                            ExamineeExam examineeExamB2 = examineeGroup.FirstOrDefault(x => x.TypeExam_Id != null && x.TypeExam_Id == 11);
                            if (examineeExamB2 != null)
                            {
                                currentRow = currentRow + 1;
                                ExcelHelper.AddRows(sheet, currentRow, 1, currentRow, 13);
                                if (isAttempt) iR++;
                                isAttempt = true;
                                // The first-stage columns are dashed because type 2 is absent; the
                                // label is still written so the row names its category.
                                arrAll[iR, 6] = "-"; arrAll[iR, 7] = "-";
                                arrAll[iR, 4] = "B"; arrAll[iR, 8] = !String.IsNullOrEmpty(examineeExamB2.Resale) ? examineeExamB2.Resale : "";

                                if (examineeExamB2.Allowed == false)
                                {
                                    arrAll[iR, 9] = NotAllowed;
                                }
                                else
                                {
                                    arrAll[iR, 9] = examineeExamB2.HandMadePassed != null
                                    ? (examineeExamB2.HandMadePassed.Value ? IsPassed : IsNotPassed)
                                    : (
                                        examineeExamB2.Passed != null
                                        ? (examineeExamB2.Passed.Value ? IsPassed : IsNotPassed)
                                        : NotEvenPassedString
                                    );
                                }

                                ExamineeExam examineeExamB3 = examineeGroup.FirstOrDefault(x => x.TypeExam_Id != null && x.TypeExam_Id == 20);
                                if (examineeExamB3 != null)
                                {
                                    arrAll[iR, 12] = !String.IsNullOrEmpty(examineeExamB3.Resale) ? examineeExamB3.Resale : "";
                                    // Here the second stage takes the first stage's place in the
                                    // gate: a failed type 11 blocks type 20.
                                    if (examineeExamB3.Allowed == false
                                        || !isExamPassed(examineeExamB2)
                                        || (examineeExamPdd != null && !isExamPassed(examineeExamPdd)))
                                    {
                                        arrAll[iR, 13] = NotAllowed;
                                    }
                                    else
                                    {
                                        arrAll[iR, 13] = examineeExamB3.HandMadePassed != null
                                        ? (examineeExamB3.HandMadePassed.Value ? IsPassed : IsNotPassed)
                                        : (
                                            examineeExamB3.Passed != null
                                            ? (examineeExamB3.Passed.Value ? IsPassed : IsNotPassed)
                                            : (currentRegionCode == 50 ? " " : NotEvenPassedString)
                                        );
                                    }
                                }
                                else
                                {
                                    arrAll[iR, 12] = "-"; arrAll[iR, 13] = "-"; 
                                }
                            }
                            else
                            {
                                // Only type 20 exists: it prints its own row with indexes 6 to 9
                                // dashed, gated just by its own Allowed and the type-6 record.
                                ExamineeExam examineeExamB3 = examineeGroup.FirstOrDefault(x => x.TypeExam_Id != null && x.TypeExam_Id == 20);
                                if (examineeExamB3 != null)
                                {
                                    currentRow = currentRow + 1;
                                    ExcelHelper.AddRows(sheet, currentRow, 1, currentRow, 13);
                                    if (isAttempt) iR++;
                                    isAttempt = true;
                                    arrAll[iR, 6] = "-"; arrAll[iR, 7] = "-"; arrAll[iR, 8] = "-"; arrAll[iR, 9] = "-";
                                    arrAll[iR, 4] = "B"; arrAll[iR, 12] = !String.IsNullOrEmpty(examineeExamB3.Resale) ? examineeExamB3.Resale : "";

                                    if (examineeExamB3.Allowed == false || (examineeExamPdd != null && !isExamPassed(examineeExamPdd)))
                                    {
                                        arrAll[iR, 13] = NotAllowed;
                                    }
                                    else
                                    {
                                        arrAll[iR, 13] = examineeExamB3.HandMadePassed != null
                                        ? (examineeExamB3.HandMadePassed.Value ? IsPassed : IsNotPassed)
                                        : (
                                            examineeExamB3.Passed != null
                                            ? (examineeExamB3.Passed.Value ? IsPassed : IsNotPassed)
                                            : (currentRegionCode == 50 ? " " : NotEvenPassedString)
                                        );
                                    }
                                }
                            }
                        }

                        // The C category uses types 3, 12 and 21 with the same three-stage layout
                        // and the same gates as B.
                        ExamineeExam examineeExamC = examineeGroup.FirstOrDefault(x => x.TypeExam_Id != null && x.TypeExam_Id == 3);

                        if (examineeExamC != null)
                        {
                            currentRow = currentRow + 1;
                            ExcelHelper.AddRows(sheet, currentRow, 1, currentRow, 13);
                            if (isAttempt) iR++;
                            isAttempt = true;
                            arrAll[iR, 6] = !String.IsNullOrEmpty(examineeExamC.Resale) ? examineeExamC.Resale : "";
                            if (examineeExamC.Allowed == false)
                            {
                                arrAll[iR, 7] = NotAllowed;
                            }
                            else
                            {
                                arrAll[iR, 7] = examineeExamC.HandMadePassed != null
                                ? (examineeExamC.HandMadePassed.Value ? IsPassed : IsNotPassed)
                                : (
                                    examineeExamC.Passed != null
                                    ? (examineeExamC.Passed.Value ? IsPassed : IsNotPassed)
                                    : NotEvenPassedString
                                );
                            }
                            arrAll[iR, 4] = "C"; 

                            ExamineeExam examineeExamC2 = examineeGroup.FirstOrDefault(x => x.TypeExam_Id != null && x.TypeExam_Id == 12);

                            if (examineeExamC2 != null)
                            {
                                arrAll[iR, 8] = !String.IsNullOrEmpty(examineeExamC2.Resale) ? examineeExamC2.Resale : "";
                                if (examineeExamC2.Allowed == false)
                                {
                                    arrAll[iR, 9] = NotAllowed;
                                }
                                else
                                {
                                    arrAll[iR, 9] = examineeExamC2.HandMadePassed != null
                                    ? (examineeExamC2.HandMadePassed.Value ? IsPassed : IsNotPassed)
                                    : (
                                        examineeExamC2.Passed != null
                                        ? (examineeExamC2.Passed.Value ? IsPassed : IsNotPassed)
                                        : (currentRegionCode == 50 ? " " : NotEvenPassedString)
                                    );
                                }
                            }
                            else
                            {
                                arrAll[iR, 8] = "-"; arrAll[iR, 9] = "-"; 
                            }

                            ExamineeExam examineeExamC3 = examineeGroup.FirstOrDefault(x => x.TypeExam_Id != null && x.TypeExam_Id == 21);
                            if (examineeExamC3 != null)
                            {
                                arrAll[iR, 12] = !String.IsNullOrEmpty(examineeExamC3.Resale) ? examineeExamC3.Resale : "";
                                // Four gates in order: own Allowed, type 3 passed, type 12 passed
                                // if present, and type 6 passed if present. Any single failure
                                // gives NotAllowed.
                                if (examineeExamC3.Allowed == false
                                    || !isExamPassed(examineeExamC)
                                    || (examineeExamC2 != null && !isExamPassed(examineeExamC2))
                                    || (examineeExamPdd != null && !isExamPassed(examineeExamPdd)))
                                {
                                    arrAll[iR, 13] = NotAllowed;
                                }
                                else
                                {
                                    arrAll[iR, 13] = examineeExamC3.HandMadePassed != null
                                    ? (examineeExamC3.HandMadePassed.Value ? IsPassed : IsNotPassed)
                                    : (
                                        examineeExamC3.Passed != null
                                        ? (examineeExamC3.Passed.Value ? IsPassed : IsNotPassed)
                                        : (currentRegionCode == 50 ? " " : NotEvenPassedString)
                                    );
                                }
                            }
                            else
                            {
                                arrAll[iR, 12] = "-"; arrAll[iR, 13] = "-"; 
                            }
                        }
                        else
                        {
                            // No type 3: type 12 leads its own row, and type 21 on that row is
                            // gated by type 12.
                            ExamineeExam examineeExamC2 = examineeGroup.FirstOrDefault(x => x.TypeExam_Id != null && x.TypeExam_Id == 12);
                            if (examineeExamC2 != null)
                            {
                                currentRow = currentRow + 1;
                                ExcelHelper.AddRows(sheet, currentRow, 1, currentRow, 13);
                                if (isAttempt) iR++;
                                isAttempt = true;
                                arrAll[iR, 6] = "-"; arrAll[iR, 7] = "-";
                                arrAll[iR, 4] = "C"; arrAll[iR, 8] = !String.IsNullOrEmpty(examineeExamC2.Resale) ? examineeExamC2.Resale : "";

                                if (examineeExamC2.Allowed == false)
                                {
                                    arrAll[iR, 9] = NotAllowed;
                                }
                                else
                                {
                                    arrAll[iR, 9] = examineeExamC2.HandMadePassed != null
                                    ? (examineeExamC2.HandMadePassed.Value ? IsPassed : IsNotPassed)
                                    : (
                                        examineeExamC2.Passed != null
                                        ? (examineeExamC2.Passed.Value ? IsPassed : IsNotPassed)
                                        : NotEvenPassedString
                                    );
                                }

                                ExamineeExam examineeExamC3 = examineeGroup.FirstOrDefault(x => x.TypeExam_Id != null && x.TypeExam_Id == 21);
                                if (examineeExamC3 != null)
                                {
                                    arrAll[iR, 12] = !String.IsNullOrEmpty(examineeExamC3.Resale) ? examineeExamC3.Resale : "";
                                    if (examineeExamC3.Allowed == false
                                        || !isExamPassed(examineeExamC2)
                                        || (examineeExamPdd != null && !isExamPassed(examineeExamPdd)))
                                    {
                                        arrAll[iR, 13] = NotAllowed;
                                    }
                                    else
                                    {
                                        arrAll[iR, 13] = examineeExamC3.HandMadePassed != null
                                        ? (examineeExamC3.HandMadePassed.Value ? IsPassed : IsNotPassed)
                                        : (
                                            examineeExamC3.Passed != null
                                            ? (examineeExamC3.Passed.Value ? IsPassed : IsNotPassed)
                                            : (currentRegionCode == 50 ? " " : NotEvenPassedString)
                                        );
                                    }
                                }
                                else
                                {
                                    arrAll[iR, 12] = "-"; arrAll[iR, 13] = "-"; 
                                }
                            }
                            else
                            {
                                // Standalone type 21: one row with only the third stage filled.
                                ExamineeExam examineeExamC3 = examineeGroup.FirstOrDefault(x => x.TypeExam_Id != null && x.TypeExam_Id == 21);
                                if (examineeExamC3 != null)
                                {
                                    currentRow = currentRow + 1;
                                    ExcelHelper.AddRows(sheet, currentRow, 1, currentRow, 13);
                                    if (isAttempt) iR++;
                                    isAttempt = true;
                                    arrAll[iR, 6] = "-"; arrAll[iR, 7] = "-"; arrAll[iR, 8] = "-"; arrAll[iR, 9] = "-";
                                    arrAll[iR, 4] = "C"; arrAll[iR, 12] = !String.IsNullOrEmpty(examineeExamC3.Resale) ? examineeExamC3.Resale : "";

                                    if (examineeExamC3.Allowed == false || (examineeExamPdd != null && !isExamPassed(examineeExamPdd)))
                                    {
                                        arrAll[iR, 13] = NotAllowed;
                                    }
                                    else
                                    {
                                        arrAll[iR, 13] = examineeExamC3.HandMadePassed != null
                                        ? (examineeExamC3.HandMadePassed.Value ? IsPassed : IsNotPassed)
                                        : (
                                            examineeExamC3.Passed != null
                                            ? (examineeExamC3.Passed.Value ? IsPassed : IsNotPassed)
                                            : (currentRegionCode == 50 ? " " : NotEvenPassedString)
                                        );
                                    }
                                }
                            }
                        }

                        // The D category uses types 4, 13 and 22 with the B layout.
                        ExamineeExam examineeExamD = examineeGroup.FirstOrDefault(x => x.TypeExam_Id != null && x.TypeExam_Id == 4);

                        if (examineeExamD != null)
                        {
                            currentRow = currentRow + 1;
                            ExcelHelper.AddRows(sheet, currentRow, 1, currentRow, 13);
                            if (isAttempt) iR++;
                            isAttempt = true;
                            arrAll[iR, 6] = !String.IsNullOrEmpty(examineeExamD.Resale) ? examineeExamD.Resale : "";
                            if (examineeExamD.Allowed == false)
                            {
                                arrAll[iR, 7] = NotAllowed;
                            }
                            else
                            {
                                arrAll[iR, 7] = examineeExamD.HandMadePassed != null
                                ? (examineeExamD.HandMadePassed.Value ? IsPassed : IsNotPassed)
                                : (
                                    examineeExamD.Passed != null
                                    ? (examineeExamD.Passed.Value ? IsPassed : IsNotPassed)
                                    : NotEvenPassedString
                                );
                            }
                            arrAll[iR, 4] = "D"; 

                            ExamineeExam examineeExamD2 = examineeGroup.FirstOrDefault(x => x.TypeExam_Id != null && x.TypeExam_Id == 13);
                            if (examineeExamD2 != null)
                            {
                                arrAll[iR, 8] = !String.IsNullOrEmpty(examineeExamD2.Resale) ? examineeExamD2.Resale : "";
                                if (examineeExamD2.Allowed == false)
                                {
                                    arrAll[iR, 9] = NotAllowed;
                                }
                                else
                                {
                                    // Unlike the B and C blocks, a D second stage with no result
                                    // always shows NotEvenPassedString, whatever the region.
                                    arrAll[iR, 9] = examineeExamD2.HandMadePassed != null
                                    ? (examineeExamD2.HandMadePassed.Value ? IsPassed : IsNotPassed)
                                    : (
                                        examineeExamD2.Passed != null
                                        ? (examineeExamD2.Passed.Value ? IsPassed : IsNotPassed)
                                        : NotEvenPassedString
                                    );
                                } 
                            }
                            else
                            {
                                arrAll[iR, 8] = "-"; arrAll[iR, 9] = "-"; 
                            }

                            ExamineeExam examineeExamD3 = examineeGroup.FirstOrDefault(x => x.TypeExam_Id != null && x.TypeExam_Id == 22);
                            if (examineeExamD3 != null)
                            {
                                arrAll[iR, 12] = !String.IsNullOrEmpty(examineeExamD3.Resale) ? examineeExamD3.Resale : "";
                                // Same four-way gate as B and C, built from the D records.
                                if (examineeExamD3.Allowed == false
                                    || !isExamPassed(examineeExamD)
                                    || (examineeExamD2 != null && !isExamPassed(examineeExamD2))
                                    || (examineeExamPdd != null && !isExamPassed(examineeExamPdd)))
                                {
                                    arrAll[iR, 13] = NotAllowed;
                                }
                                else
                                {
                                    arrAll[iR, 13] = examineeExamD3.HandMadePassed != null
                                        ? (examineeExamD3.HandMadePassed.Value ? IsPassed : IsNotPassed)
                                        : (
                                            examineeExamD3.Passed != null
                                            ? (examineeExamD3.Passed.Value ? IsPassed : IsNotPassed)
                                            : (currentRegionCode == 50 ? " " : NotEvenPassedString)
                                        );
                                }
                            }
                            else
                            {
                                arrAll[iR, 12] = "-"; arrAll[iR, 13] = "-"; 
                            }
                        }
                        else
                        {
                            // No type 4: type 13 leads its own row and gates type 22.
                            ExamineeExam examineeExamD2 = examineeGroup.FirstOrDefault(x => x.TypeExam_Id != null && x.TypeExam_Id == 13);
                            if (examineeExamD2 != null)
                            {
                                currentRow = currentRow + 1;
                                ExcelHelper.AddRows(sheet, currentRow, 1, currentRow, 13);
                                if (isAttempt) iR++;
                                isAttempt = true;
                                arrAll[iR, 6] = "-"; arrAll[iR, 7] = "-";
                                arrAll[iR, 4] = "D"; arrAll[iR, 8] = !String.IsNullOrEmpty(examineeExamD2.Resale) ? examineeExamD2.Resale : "";

                                if (examineeExamD2.Allowed == false)
                                {
                                    arrAll[iR, 9] = NotAllowed;
                                }
                                else
                                {
                                    arrAll[iR, 9] = examineeExamD2.HandMadePassed != null
                                    ? (examineeExamD2.HandMadePassed.Value ? IsPassed : IsNotPassed)
                                    : (
                                        examineeExamD2.Passed != null
                                        ? (examineeExamD2.Passed.Value ? IsPassed : IsNotPassed)
                                        : NotEvenPassedString
                                    );
                                }

                                ExamineeExam examineeExamD3 = examineeGroup.FirstOrDefault(x => x.TypeExam_Id != null && x.TypeExam_Id == 22);
                                if (examineeExamD3 != null)
                                {
                                    arrAll[iR, 12] = !String.IsNullOrEmpty(examineeExamD3.Resale) ? examineeExamD3.Resale : "";
                                    if (examineeExamD3.Allowed == false
                                        || !isExamPassed(examineeExamD2)
                                        || (examineeExamPdd != null && !isExamPassed(examineeExamPdd)))
                                    {
                                        arrAll[iR, 13] = NotAllowed;
                                    }
                                    else
                                    {
                                        arrAll[iR, 13] = examineeExamD3.HandMadePassed != null
                                        ? (examineeExamD3.HandMadePassed.Value ? IsPassed : IsNotPassed)
                                        : (
                                            examineeExamD3.Passed != null
                                            ? (examineeExamD3.Passed.Value ? IsPassed : IsNotPassed)
                                            : (currentRegionCode == 50 ? " " : NotEvenPassedString)
                                        );
                                    }
                                }
                                else
                                {
                                    arrAll[iR, 12] = "-"; arrAll[iR, 13] = "-"; 
                                }
                            }
                            else
                            {
                                // Standalone type 22 row, gated only by its own Allowed and the
                                // type-6 record.
                                ExamineeExam examineeExamD3 = examineeGroup.FirstOrDefault(x => x.TypeExam_Id != null && x.TypeExam_Id == 22);
                                if (examineeExamD3 != null)
                                {
                                    currentRow = currentRow + 1;
                                    ExcelHelper.AddRows(sheet, currentRow, 1, currentRow, 13);
                                    if (isAttempt) iR++;
                                    isAttempt = true;
                                    arrAll[iR, 6] = "-"; arrAll[iR, 7] = "-"; arrAll[iR, 8] = "-"; arrAll[iR, 9] = "-";
                                    arrAll[iR, 4] = "D"; arrAll[iR, 12] = !String.IsNullOrEmpty(examineeExamD3.Resale) ? examineeExamD3.Resale : "";

                                    if (examineeExamD3.Allowed == false || (examineeExamPdd != null && !isExamPassed(examineeExamPdd)))
                                    {
                                        arrAll[iR, 13] = NotAllowed;
                                    }
                                    else
                                    {
                                        arrAll[iR, 13] = examineeExamD3.HandMadePassed != null
                                        ? (examineeExamD3.HandMadePassed.Value ? IsPassed : IsNotPassed)
                                        : (
                                            examineeExamD3.Passed != null
                                            ? (examineeExamD3.Passed.Value ? IsPassed : IsNotPassed)
                                            : (currentRegionCode == 50 ? " " : NotEvenPassedString)
                                        );
                                    }
                                }
                            }
                        }

                        // The E category uses types 5, 14 and 23 with the B layout.
                        ExamineeExam examineeExamE = examineeGroup.FirstOrDefault(x => x.TypeExam_Id != null && x.TypeExam_Id == 5);

                        if (examineeExamE != null)
                        {
                            currentRow = currentRow + 1;
                            ExcelHelper.AddRows(sheet, currentRow, 1, currentRow, 13);
                            if (isAttempt) iR++;
                            isAttempt = true;
                            arrAll[iR, 6] = !String.IsNullOrEmpty(examineeExamE.Resale) ? examineeExamE.Resale : "";
                            if (examineeExamE.Allowed == false)
                            {
                                arrAll[iR, 7] = NotAllowed;
                            }
                            else
                            {
                                arrAll[iR, 7] = examineeExamE.HandMadePassed != null
                                ? (examineeExamE.HandMadePassed.Value ? IsPassed : IsNotPassed)
                                : (
                                    examineeExamE.Passed != null
                                    ? (examineeExamE.Passed.Value ? IsPassed : IsNotPassed)
                                    : NotEvenPassedString
                                );
                            }
                            arrAll[iR, 4] = "E"; 

                            ExamineeExam examineeExamE2 = examineeGroup.FirstOrDefault(x => x.TypeExam_Id != null && x.TypeExam_Id == 14);
                            if (examineeExamE2 != null)
                            {
                                arrAll[iR, 8] = !String.IsNullOrEmpty(examineeExamE2.Resale) ? examineeExamE2.Resale : "";
                                if (examineeExamE2.Allowed == false)
                                {
                                    arrAll[iR, 9] = NotAllowed;
                                }
                                else
                                {
                                    arrAll[iR, 9] = examineeExamE2.HandMadePassed != null
                                    ? (examineeExamE2.HandMadePassed.Value ? IsPassed : IsNotPassed)
                                    : (
                                        examineeExamE2.Passed != null
                                        ? (examineeExamE2.Passed.Value ? IsPassed : IsNotPassed)
                                        : NotEvenPassedString
                                    );
                                }
                            }
                            else
                            {
                                arrAll[iR, 8] = "-"; arrAll[iR, 9] = "-"; 
                            }

                            ExamineeExam examineeExamE3 = examineeGroup.FirstOrDefault(x => x.TypeExam_Id != null && x.TypeExam_Id == 23);
                            if (examineeExamE3 != null)
                            {
                                arrAll[iR, 12] = !String.IsNullOrEmpty(examineeExamE3.Resale) ? examineeExamE3.Resale : "";
                                // Type 23 is blocked by its own Allowed false, a failed type 5, a
                                // failed type 14 if present, or a failed type 6 if present.
                                if (examineeExamE3.Allowed == false
                                    || !isExamPassed(examineeExamE)
                                    || (examineeExamE2 != null && !isExamPassed(examineeExamE2))
                                    || (examineeExamPdd != null && !isExamPassed(examineeExamPdd)))
                                {
                                    arrAll[iR, 13] = NotAllowed;
                                }
                                else
                                {
                                    arrAll[iR, 13] = examineeExamE3.HandMadePassed != null
                                    ? (examineeExamE3.HandMadePassed.Value ? IsPassed : IsNotPassed)
                                    : (
                                        examineeExamE3.Passed != null
                                        ? (examineeExamE3.Passed.Value ? IsPassed : IsNotPassed)
                                        : (currentRegionCode == 50 ? " " : NotEvenPassedString)
                                    );
                                }
                            }
                            else
                            {
                                arrAll[iR, 12] = "-"; arrAll[iR, 13] = "-"; 
                            }
                        }
                        else
                        {
                            // No type 5: type 14 leads its own row and gates type 23.
                            ExamineeExam examineeExamE2 = examineeGroup.FirstOrDefault(x => x.TypeExam_Id != null && x.TypeExam_Id == 14);
                            if (examineeExamE2 != null)
                            {
                                currentRow = currentRow + 1;
                                ExcelHelper.AddRows(sheet, currentRow, 1, currentRow, 13);
                                if (isAttempt) iR++;
                                isAttempt = true;
                                arrAll[iR, 6] = "-"; arrAll[iR, 7] = "-";
                                arrAll[iR, 4] = "E"; arrAll[iR, 8] = !String.IsNullOrEmpty(examineeExamE2.Resale) ? examineeExamE2.Resale : "";

                                if (examineeExamE2.Allowed == false)
                                {
                                    arrAll[iR, 9] = NotAllowed;
                                }
                                else
                                {
                                    arrAll[iR, 9] = examineeExamE2.HandMadePassed != null
                                    ? (examineeExamE2.HandMadePassed.Value ? IsPassed : IsNotPassed)
                                    : (
                                        examineeExamE2.Passed != null
                                        ? (examineeExamE2.Passed.Value ? IsPassed : IsNotPassed)
                                        : NotEvenPassedString
                                    );
                                }

                                ExamineeExam examineeExamE3 = examineeGroup.FirstOrDefault(x => x.TypeExam_Id != null && x.TypeExam_Id == 23);
                                if (examineeExamE3 != null)
                                {
                                    arrAll[iR, 12] = !String.IsNullOrEmpty(examineeExamE3.Resale) ? examineeExamE3.Resale : "";
                                    if (examineeExamE3.Allowed == false
                                        || !isExamPassed(examineeExamE2)
                                        || (examineeExamPdd != null && !isExamPassed(examineeExamPdd)))
                                    {
                                        arrAll[iR, 13] = NotAllowed;
                                    }
                                    else
                                    {
                                        arrAll[iR, 13] = examineeExamE3.HandMadePassed != null
                                        ? (examineeExamE3.HandMadePassed.Value ? IsPassed : IsNotPassed)
                                        : (
                                            examineeExamE3.Passed != null
                                            ? (examineeExamE3.Passed.Value ? IsPassed : IsNotPassed)
                                            : (currentRegionCode == 50 ? " " : NotEvenPassedString)
                                        );
                                    }
                                }
                                else
                                {
                                    arrAll[iR, 12] = "-"; arrAll[iR, 13] = "-"; 
                                }
                            }
                            else
                            {
                                // Standalone type 23 row with indexes 6 to 9 dashed.
                                ExamineeExam examineeExamE3 = examineeGroup.FirstOrDefault(x => x.TypeExam_Id != null && x.TypeExam_Id == 23);
                                if (examineeExamE3 != null)
                                {
                                    currentRow = currentRow + 1;
                                    ExcelHelper.AddRows(sheet, currentRow, 1, currentRow, 13);
                                    if (isAttempt) iR++;
                                    isAttempt = true;
                                    arrAll[iR, 6] = "-"; arrAll[iR, 7] = "-"; arrAll[iR, 8] = "-"; arrAll[iR, 9] = "-";
                                    arrAll[iR, 4] = "E"; arrAll[iR, 12] = !String.IsNullOrEmpty(examineeExamE3.Resale) ? examineeExamE3.Resale : "";

                                    if (examineeExamE3.Allowed == false || (examineeExamPdd != null && !isExamPassed(examineeExamPdd)))
                                    {
                                        arrAll[iR, 13] = NotAllowed;
                                    }
                                    else
                                    {
                                        arrAll[iR, 13] = examineeExamE3.HandMadePassed != null
                                        ? (examineeExamE3.HandMadePassed.Value ? IsPassed : IsNotPassed)
                                        : (
                                            examineeExamE3.Passed != null
                                            ? (examineeExamE3.Passed.Value ? IsPassed : IsNotPassed)
                                            : (currentRegionCode == 50 ? " " : NotEvenPassedString)
                                        );
                                    }
                                }
                            }
                        }

                        // The F category uses types 10, 15 and 24 with the B layout.
                        ExamineeExam examineeExamF = examineeGroup.FirstOrDefault(x => x.TypeExam_Id != null && x.TypeExam_Id == 10);

                        if (examineeExamF != null)
                        {
                            currentRow = currentRow + 1;
                            ExcelHelper.AddRows(sheet, currentRow, 1, currentRow, 13);
                            if (isAttempt) iR++;
                            isAttempt = true;
                            arrAll[iR, 6] = !String.IsNullOrEmpty(examineeExamF.Resale) ? examineeExamF.Resale : "";
                            if (examineeExamF.Allowed == false)
                            {
                                arrAll[iR, 7] = NotAllowed;
                            }
                            else
                            {
                                arrAll[iR, 7] = examineeExamF.HandMadePassed != null
                                ? (examineeExamF.HandMadePassed.Value ? IsPassed : IsNotPassed)
                                : (
                                    examineeExamF.Passed != null
                                    ? (examineeExamF.Passed.Value ? IsPassed : IsNotPassed)
                                    : NotEvenPassedString
                                );
                            }
                            arrAll[iR, 4] = "F";

                            ExamineeExam examineeExamF2 = examineeGroup.FirstOrDefault(x => x.TypeExam_Id != null && x.TypeExam_Id == 15);
                            if (examineeExamF2 != null)
                            {
                                arrAll[iR, 8] = !String.IsNullOrEmpty(examineeExamF2.Resale) ? examineeExamF2.Resale : "";
                                if (examineeExamF2.Allowed == false)
                                {
                                    arrAll[iR, 9] = NotAllowed;
                                }
                                else
                                {
                                    arrAll[iR, 9] = examineeExamF2.HandMadePassed != null
                                    ? (examineeExamF2.HandMadePassed.Value ? IsPassed : IsNotPassed)
                                    : (
                                        examineeExamF2.Passed != null
                                        ? (examineeExamF2.Passed.Value ? IsPassed : IsNotPassed)
                                        : NotEvenPassedString
                                    );
                                }
                            }
                            else
                            {
                                arrAll[iR, 8] = "-"; arrAll[iR, 9] = "-"; 
                            }

                            ExamineeExam examineeExamF3 = examineeGroup.FirstOrDefault(x => x.TypeExam_Id != null && x.TypeExam_Id == 24);
                            if (examineeExamF3 != null)
                            {
                                arrAll[iR, 12] = !String.IsNullOrEmpty(examineeExamF3.Resale) ? examineeExamF3.Resale : "";
                                // Same four-way gate, built from the F records.
                                if (examineeExamF3.Allowed == false
                                    || !isExamPassed(examineeExamF)
                                    || (examineeExamF2 != null && !isExamPassed(examineeExamF2))
                                    || (examineeExamPdd != null && !isExamPassed(examineeExamPdd)))
                                {
                                    arrAll[iR, 13] = NotAllowed;
                                }
                                else
                                {
                                    arrAll[iR, 13] = examineeExamF3.HandMadePassed != null
                                    ? (examineeExamF3.HandMadePassed.Value ? IsPassed : IsNotPassed)
                                    : (
                                        examineeExamF3.Passed != null
                                        ? (examineeExamF3.Passed.Value ? IsPassed : IsNotPassed)
                                        : (currentRegionCode == 50 ? " " : NotEvenPassedString)
                                    );
                                }
                            }
                            else
                            {
                                arrAll[iR, 12] = "-"; arrAll[iR, 13] = "-"; 
                            }
                        }
                        else
                        {
                            // No type 10: type 15 leads its own row and gates type 24.
                            ExamineeExam examineeExamF2 = examineeGroup.FirstOrDefault(x => x.TypeExam_Id != null && x.TypeExam_Id == 15);
                            if (examineeExamF2 != null)
                            {
                                currentRow = currentRow + 1;
                                ExcelHelper.AddRows(sheet, currentRow, 1, currentRow, 13);
                                if (isAttempt) iR++;
                                isAttempt = true;
                                arrAll[iR, 6] = "-"; arrAll[iR, 7] = "-";
                                arrAll[iR, 4] = "F"; arrAll[iR, 8] = !String.IsNullOrEmpty(examineeExamF2.Resale) ? examineeExamF2.Resale : "";

                                if (examineeExamF2.Allowed == false)
                                {
                                    arrAll[iR, 9] = NotAllowed;
                                }
                                else
                                {
                                    arrAll[iR, 9] = examineeExamF2.HandMadePassed != null
                                    ? (examineeExamF2.HandMadePassed.Value ? IsPassed : IsNotPassed)
                                    : (
                                        examineeExamF2.Passed != null
                                        ? (examineeExamF2.Passed.Value ? IsPassed : IsNotPassed)
                                        : NotEvenPassedString
                                    );
                                }

                                ExamineeExam examineeExamF3 = examineeGroup.FirstOrDefault(x => x.TypeExam_Id != null && x.TypeExam_Id == 24);
                                if (examineeExamF3 != null)
                                {
                                    arrAll[iR, 12] = !String.IsNullOrEmpty(examineeExamF3.Resale) ? examineeExamF3.Resale : "";
                                    if (examineeExamF3.Allowed == false
                                        || !isExamPassed(examineeExamF2)
                                        || (examineeExamPdd != null && !isExamPassed(examineeExamPdd)))
                                    {
                                        arrAll[iR, 13] = NotAllowed;
                                    }
                                    else
                                    {
                                        arrAll[iR, 13] = examineeExamF3.HandMadePassed != null
                                        ? (examineeExamF3.HandMadePassed.Value ? IsPassed : IsNotPassed)
                                        : (
                                            examineeExamF3.Passed != null
                                            ? (examineeExamF3.Passed.Value ? IsPassed : IsNotPassed)
                                            : (currentRegionCode == 50 ? " " : NotEvenPassedString)
                                        );
                                    }
                                }
                                else
                                {
                                    arrAll[iR, 12] = "-"; arrAll[iR, 13] = "-"; 
                                }
                            }
                            else
                            {
                                // Standalone type 24 row with only the third stage filled.
                                ExamineeExam examineeExamF3 = examineeGroup.FirstOrDefault(x => x.TypeExam_Id != null && x.TypeExam_Id == 24);
                                if (examineeExamF3 != null)
                                {
                                    currentRow = currentRow + 1;
                                    ExcelHelper.AddRows(sheet, currentRow, 1, currentRow, 13);
                                    if (isAttempt) iR++;
                                    isAttempt = true;
                                    arrAll[iR, 6] = "-"; arrAll[iR, 7] = "-"; arrAll[iR, 8] = "-"; arrAll[iR, 9] = "-";
                                    arrAll[iR, 4] = "F"; arrAll[iR, 12] = !String.IsNullOrEmpty(examineeExamF3.Resale) ? examineeExamF3.Resale : "";

                                    if (examineeExamF3.Allowed == false || (examineeExamPdd != null && !isExamPassed(examineeExamPdd)))
                                    {
                                        arrAll[iR, 13] = NotAllowed;
                                    }
                                    else
                                    {
                                        arrAll[iR, 13] = examineeExamF3.HandMadePassed != null
                                        ? (examineeExamF3.HandMadePassed.Value ? IsPassed : IsNotPassed)
                                        : (
                                            examineeExamF3.Passed != null
                                            ? (examineeExamF3.Passed.Value ? IsPassed : IsNotPassed)
                                            : (currentRegionCode == 50 ? " " : NotEvenPassedString)
                                        );
                                    }
                                }
                            }
                        }

                        // TM pair, types 27 and 28. Its first record is printed in the
                        // second-stage columns, indexes 8 and 9, with indexes 6 and 7 dashed, and
                        // type 28 is its third stage.
                        ExamineeExam examineeExamTM = examineeGroup.FirstOrDefault(x => x.TypeExam_Id != null && x.TypeExam_Id == 27);

                        if (examineeExamTM != null)
                        {
                            currentRow = currentRow + 1;
                            ExcelHelper.AddRows(sheet, currentRow, 1, currentRow, 13);
                            if (isAttempt) iR++;
                            isAttempt = true;
                            arrAll[iR, 6] = "-"; arrAll[iR, 7] = "-";
                            arrAll[iR, 4] = "ТМ";
                            arrAll[iR, 8] = !String.IsNullOrEmpty(examineeExamTM.Resale) ? examineeExamTM.Resale : "";
                            if (examineeExamTM.Allowed == false)
                            {
                                arrAll[iR, 9] = NotAllowed;
                            }
                            else
                            {
                                // As with the other second-stage columns outside B and C, no
                                // result at all shows NotEvenPassedString in every region.
                                arrAll[iR, 9] = examineeExamTM.HandMadePassed != null
                                ? (examineeExamTM.HandMadePassed.Value ? IsPassed : IsNotPassed)
                                : (
                                    examineeExamTM.Passed != null
                                    ? (examineeExamTM.Passed.Value ? IsPassed : IsNotPassed)
                                    : NotEvenPassedString
                                );
                            }

                            ExamineeExam examineeExamTM2 = examineeGroup.FirstOrDefault(x => x.TypeExam_Id != null && x.TypeExam_Id == 28);
                            if (examineeExamTM2 != null)
                            {
                                arrAll[iR, 12] = !String.IsNullOrEmpty(examineeExamTM2.Resale) ? examineeExamTM2.Resale : "";
                                // Type 28 is blocked by its own Allowed false, a failed type 27,
                                // or a failed type 6 if present.
                                if (examineeExamTM2.Allowed == false
                                    || !isExamPassed(examineeExamTM)
                                    || (examineeExamPdd != null && !isExamPassed(examineeExamPdd)))
                                {
                                    arrAll[iR, 13] = NotAllowed;
                                }
                                else
                                {
                                    arrAll[iR, 13] = examineeExamTM2.HandMadePassed != null
                                    ? (examineeExamTM2.HandMadePassed.Value ? IsPassed : IsNotPassed)
                                    : (
                                        examineeExamTM2.Passed != null
                                        ? (examineeExamTM2.Passed.Value ? IsPassed : IsNotPassed)
                                        : (currentRegionCode == 50 ? " " : NotEvenPassedString)
                                    );
                                }
                            }
                            else
                            {
                                arrAll[iR, 12] = "-"; arrAll[iR, 13] = "-"; 
                            }
                        }
                        else
                        {
                            // Type 28 without type 27 prints its own row, with all of indexes 6 to
                            // 9 dashed.
                            ExamineeExam examineeExamTM2 = examineeGroup.FirstOrDefault(x => x.TypeExam_Id != null && x.TypeExam_Id == 28);
                            if (examineeExamTM2 != null)
                            {
                                currentRow = currentRow + 1;
                                ExcelHelper.AddRows(sheet, currentRow, 1, currentRow, 13);
                                if (isAttempt) iR++;
                                isAttempt = true;
                                arrAll[iR, 6] = "-"; arrAll[iR, 7] = "-"; arrAll[iR, 8] = "-"; arrAll[iR, 9] = "-";
                                arrAll[iR, 4] = "ТМ"; arrAll[iR, 12] = !String.IsNullOrEmpty(examineeExamTM2.Resale) ? examineeExamTM2.Resale : "";

                                if (examineeExamTM2.Allowed == false || (examineeExamPdd != null && !isExamPassed(examineeExamPdd)))
                                {
                                    arrAll[iR, 13] = NotAllowed;
                                }
                                else
                                {
                                    arrAll[iR, 13] = examineeExamTM2.HandMadePassed != null
                                    ? (examineeExamTM2.HandMadePassed.Value ? IsPassed : IsNotPassed)
                                    : (
                                        examineeExamTM2.Passed != null
                                        ? (examineeExamTM2.Passed.Value ? IsPassed : IsNotPassed)
                                        : (currentRegionCode == 50 ? " " : NotEvenPassedString)
                                    );
                                }
                            }
                        }

                        // Merges sheet columns 1, 3, 4, 11 and 12 over the group's rows beginR to
                        // currentRow, so the number, birth date, licence and type-6 columns show
                        // once per examinee. These hold arrAll indexes 0, 2, 3, 10 and 11, which
                        // only the group's first array row fills.
                        ExcelHelper.MergeCells(sheet, 1, beginR, 1, currentRow, true);
                        ExcelHelper.MergeCells(sheet, 3, beginR, 3, currentRow, true);
                        ExcelHelper.MergeCells(sheet, 4, beginR, 4, currentRow, true);
                        ExcelHelper.MergeCells(sheet, 11, beginR, 11, currentRow, true);
                        ExcelHelper.MergeCells(sheet, 12, beginR, 12, currentRow, true);

                        // Steps past the group's last filled array row, so the next group's first
                        // category reuses no row of this one.
                        iR++;

                        // Turns the saved start into a row count: a group that started after row
                        // 16 and ended at 19 stores 3.
                        rowLengths[rowLengths.Count-1] = currentRow - rowLengths[rowLengths.Count-1];
                    }
                }
                // With no records, the table formatting, the bulk write and the inspector name
                // below the table are all skipped, and rowLengths stays empty.
                if (examineeExamCount > 0)
                {
                    // The inspector name goes three rows below the last data row, in column 5:
                    // data ending at row 19 puts it on row 22.
                    ExcelHelper.SetCell(sheet, currentRow + 3, 5, !string.IsNullOrEmpty(CurrentExam.InspectorFIO) ? CurrentExam.InspectorFIO : "");
                    // Table formatting and the bulk write cover rows 17 to currentRow and columns
                    // 1 to 14, and the array is written in one call starting at column 1.
                    ExcelHelper.MakeTableAtRange(sheet, 17, 1, currentRow, 14, false, true);
                    ExcelHelper.SetCellValues(sheet, 17, 1, currentRow, 14, arrAll);
                }
                // Reset to the same starting value as the first loop, so adding the stored counts
                // in order rebuilds each group's exact row range.
                currentRow = 16;
                for (int i = 0; i < rowLengths.Count; i++)
                {
                    // Example: counts 3 and 2 give ranges 17 to 19, then 20 to 21.
                    int beginIndex = currentRow + 1;
                    currentRow = currentRow + rowLengths[i];

                    // Column 2 holds the name (index 1). It is merged over the group with left
                    // horizontal alignment through MergeCellsAutoSize, after the values have
                    // already been written.
                    ExcelHelper.MergeCellsAutoSize(sheet, 2, beginIndex, 2, currentRow, (int)Microsoft.Office.Interop.Excel.XlHAlign.xlHAlignLeft);

                    // Column 6 holds the education text (index 5) and is merged over the same
                    // group range.
                    ExcelHelper.MergeCells(sheet, 6, beginIndex, 6, currentRow, true);
                }
            }

            }
            finally
            {
                // Releases the workbook and the template handle. It runs whether or not anything
                // above has thrown.
                ExcelHelper.ReleaseExcel(excel, xlc, null, null);
            }
        }
    }
}
