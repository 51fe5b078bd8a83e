/*
 * Fills the first sheet of a consolidated exam report in Excel for the selected examinee record,
 * then releases the Excel objects. Header cells come first. Then the comma-separated
 * ExamineeExamIds are parsed and each exam is loaded. Seventeen category names are then looked up
 * in a fixed order, and each one found gets a three-row block (question numbers, examinee answers,
 * right answers) plus one spacer row. headerRowNum and rowMerge are shared by all blocks and track
 * where the next block begins. buf, allCat and str gather text from the blocks, and that text is
 * written to fixed and trailing cells once every block is placed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using IS.DaldeNia.BLL.Exam;
using IS.DaldeNia.Core.Data;
using IS.DaldeNia.Core.Data.Consts;
using IS.DaldeNia.DAL.Exam;
using IS.DaldeNia.UI.Common;
using IS.DaldeNia.UI.Common.ViewModels;
using IS.DaldeNia.UI.Exam.Views;
using Microsoft.Office.Interop.Excel;
using String=System.String;

namespace IS.DaldeNia.UI.Exam.ViewModels {
    /// <summary>
    /// Модель представления для добавления/редактирования информации о вопросе в контрольной карте прохождения экзамена.
    /// </summary>
    public partial class ExamineeExamDataViewModel : AbstractDataViewModel<ExamineeExamView, ExamineeExam, ExamineeExamViewDAO, IExamineeExamDataView> {
        /// <summary>
        /// Печать контрольной карты прохождения экзамена.
        /// </summary>
        private void PrintExamineeExamReportConsolidated() {
            // All Excel work sits inside this check. Without a selected record the method only
            // shows the warning in the else branch, so OpenWorkbook, GetXlc and ReleaseExcel are
            // never called on that path. With a record, every path except the early return on a
            // missing template ends at the single ReleaseExcel call that follows the nested
            // blocks.
            if (SelectedItem != null) {
                // The three handles are typed object, which is the type the ExcelHelper calls here
                // take. app is later passed by ref to GetXlc, so the instance handed to
                // ReleaseExcel at the end is whatever GetXlc leaves in app. That need not be the
                // value OpenWorkbook returned.
                object app    = null;
                object book   = null;
                object sheet  = null;
                // OpenWorkbook runs before the template lookup. Its result is only inspected when
                // it is not null. A null result does not end the method; it still goes on to
                // GetXlc by ref.
                app = ExcelHelper.OpenWorkbook();
                if (app != null) {
                    // The direct cast needs OpenWorkbook to return an object that implements the
                    // interop Application interface. Any other object type would throw
                    // InvalidCastException at this point, before a template is requested.
                    Application excelapp = (Application) app;
                    bool       refStyle  = excelapp.ReferenceStyle == XlReferenceStyle.xlR1C1;
                }
                // The print-type constant selects the template that GetXlc works with, and true is
                // passed through as its last argument. Because app travels by ref, the call may
                // replace it. From here on, book is the workbook whose first sheet is filled.
                book = ExcelHelper.GetXlc(PrintTypeConsts.PrintExamineeExamConsolidated, ref app, true);
                // Both conditions must hold for the method to stop here: the client option
                // TemplatesType must be exactly the string "2", and no workbook must have come
                // back. The method then returns before any cell is written. With any other option
                // value, a null book is passed on to GetSheet unchanged.
                if (ClientOptionManager.TemplatesType == "2" && book == null) return;
                // Index 1 selects the only sheet this method touches. Every SetCell, AddRows,
                // MergeCells, table and autosize call below targets this one object.
                sheet = ExcelHelper.GetSheet(book, 1);
                // The header cells, every category block and the footer are nested inside this
                // check. When CurrentExam is null, the method writes nothing into the sheet and
                // goes straight to ReleaseExcel. The later read of CurrentExam.InspectorFIO
                // depends on this check having passed.
                if (CurrentExam != null) {
                    // SetCell gets the row before the column throughout this method, so the
                    // protocol date goes to row 4, column 2. The dd.MM.yyyy pattern pads day and
                    // month to two digits and separates the parts with dots: day 5 of month 3
                    // prints as "05.03." followed by the four-digit year.
                    ExcelHelper.SetCell(sheet, 4, 2, String.Format("{0:dd.MM.yyyy}", CurrentExam.ProtocolDate));

                    // Each header field falls back to an empty string when null or empty, so
                    // SetCell always receives a string here. ExamineeFirstName goes to row 5,
                    // column 2 and ExamineeLastName to row 6, column 2. These fields are read
                    // again near the end to build the short examinee name.
                    ExcelHelper.SetCell(sheet, 5, 2, !String.IsNullOrEmpty(SelectedItem.ExamineeFirstName) ? SelectedItem.ExamineeFirstName : "");

                    ExcelHelper.SetCell(sheet, 6, 2, !String.IsNullOrEmpty(SelectedItem.ExamineeLastName) ? SelectedItem.ExamineeLastName : "");

                    // ExamineeName shares row 5 with ExamineeFirstName but sits in column 13. It
                    // uses the same empty-string fallback as the other header cells.
                    ExcelHelper.SetCell(sheet, 5, 13, !String.IsNullOrEmpty(SelectedItem.ExamineeName) ? SelectedItem.ExamineeName : "");

                    // The education documents text goes to row 7, column 3. It is the last header
                    // value and is written even when the record has no exam ids.
                    ExcelHelper.SetCell(sheet, 7, 3, !String.IsNullOrEmpty(SelectedItem.ExamineeEducationDocuments) ? SelectedItem.ExamineeEducationDocuments : "");

                    // Without exam ids the sheet keeps only the header cells written above: no
                    // category block, no subject line, no category list, no status line and no
                    // signatures. The workbook is still released afterwards, because ReleaseExcel
                    // sits outside these nested blocks.
                    if (!String.IsNullOrEmpty(SelectedItem.ExamineeExamIds)) {
                        // buf collects the subject text written at XL_FIRST_ROW + 8. It holds the
                        // machine-operation phrase at most once, followed by the traffic-rules
                        // phrase when a ПДД exam exists. AI plus ПДД gives "правила безопасной
                        // эксплуатации машин, правила дорожного движения". A record with only ТМ
                        // leaves buf empty.
                        string buf                =  "";
                        // allCat lists the printed categories in block order, separated by ", ".
                        // For example, AI, AIII and ПДД give "AI, AIII, ПДД". Every block after AI
                        // checks for an empty allCat first, so the separator appears only between
                        // items, never at the start.
                        string allCat             =  "";
                        // str gathers one "category-result" item per printed block, such as
                        // "AI-сдан, ПДД-не сдан". It is written two rows below the last block. An
                        // item whose exam has no result at all ends at its hyphen, as in "AII-".
                        string str                =  "";
                        // stealingFirst records that buf already holds the machine-operation
                        // phrase, so later blocks do not append it again. Only the AI, AII, AIII,
                        // AIV, Эл.пр. and the five БЭ blocks read or set it. The ЭМ blocks, ТМ and
                        // ПДД leave it alone.
                        bool   stealingFirst      =  false;
                        // Blocks start twelve rows below XL_FIRST_ROW. headerRowNum always holds
                        // the row that the next AddRows call receives. Each printed category moves
                        // it down by four: three block rows plus one spacer. After k blocks it
                        // equals XL_FIRST_ROW + 12 + 4k.
                        int    headerRowNum       =  ExcelHelper.XL_FIRST_ROW + 12;
                        // rowMerge remembers the first row of the block being built. This lets the
                        // table call, the bulk value write and the label merge after each block's
                        // loop all span rowMerge through headerRowNum - 1, which is exactly that
                        // block's three rows.
                        int    rowMerge           =  headerRowNum;
                        // columnMerge serves as the number of rows per block. It sizes the first
                        // dimension of every rowValues array and bounds every i loop: i = 0 is the
                        // question-number row, 1 the examinee-answer row and 2 the right-answer
                        // row.
                        int    columnMerge        =  3;
                        // Every block overwrites questionColumnsMax with its own question count
                        // before using it. The count bounds all column loops of that block and
                        // sets how many answer entries are read.
                        int    questionColumnsMax =  0;
                        // firstColumnMerge - 1 = 2 is the array slot of question 1 in every
                        // layout. Slot 0 holds the category label and slot 1 the row caption.
                        int    firstColumnMerge   =  3;
                        // The ids are split on commas only. A space after a comma still parses,
                        // because long.TryParse accepts leading and trailing white space by
                        // default.
                        string[] tickets          =  SelectedItem.ExamineeExamIds.Split(',');
                        List<ExamineeExam> exams = new List<ExamineeExam>();
                        foreach (string s in tickets) {
                            long id;
                            // A piece that does not parse as long is skipped without any message.
                            // For example, "12,34," yields a trailing empty piece, and no exam is
                            // added for it.
                            if (long.TryParse(s, out id)) {
                                // GetById is called once per parsed id, in the order the ids
                                // appear, so a repeated id adds the same exam twice. Each lookup
                                // below reads x.TypeExam.Name for every element, so each loaded
                                // exam and its TypeExam must be non-null for those lookups to run.
                                exams.Add(GetDAO<ExamineeExamDAO>().GetById(id));
                            }
                        }
                        // When no id parsed, the whole rest of the report is skipped: no blocks,
                        // no subject or category cells, no status line and no signatures. Only the
                        // header cells remain.
                        if (exams.Count > 0) {
                            // Categories are matched by exact, case-sensitive TypeExam.Name. If
                            // two loaded exams share a name, only the first in id order gets a
                            // block. AI is checked first, so its appends to buf, allCat and str
                            // need no separator check.
                            ExamineeExam examineeExamAI = exams.Where(x => x.TypeExam.Name == "AI").FirstOrDefault();
                            if (examineeExamAI != null) {
                            // An AI exam whose TypeExam_Id is 101 gets a five-question layout with
                            // four merged columns per question. Every other AI exam takes the
                            // eight-question layout in the else branch. Both branches append the
                            // machine-operation phrase and "AI" without checks, since nothing can
                            // precede them.
                            if (examineeExamAI.TypeExam_Id == 101) {
                                stealingFirst = true;
                                buf          += "правила безопасной эксплуатации машин";
                                allCat       += "AI";
                                // The question-number row, the answer row and the right-answer row
                                // all step through the same slots. Each value therefore lines up
                                // under its question number.
                                questionColumnsMax = 5;
                                object[,] rowValues;
                                // Each block builds its three rows in this array so that
                                // SetCellValues can write them in one call after the loop. The
                                // width XL_MAXCOLUMN matches the col < XL_MAXCOLUMN bound in every
                                // column loop, which keeps the writes inside the array. Slots that
                                // are never set stay null.
                                rowValues = new object[columnMerge, ExcelHelper.XL_MAXCOLUMN];
                                // Each pass first calls AddRows for the current row, then fills
                                // row i of rowValues and merges cells on that sheet row. The
                                // values themselves reach the sheet only after all three passes.
                                for (int i = 0; i < columnMerge; i++) {
                                    // AddRows gets the current headerRowNum for both of its row
                                    // arguments and the full width up to XL_MAXCOLUMN. It runs
                                    // before the merges of the same pass, and those merges use the
                                    // same row number.
                                    ExcelHelper.AddRows(sheet, headerRowNum, 1, headerRowNum, ExcelHelper.XL_MAXCOLUMN);
                                    if (i == 0) {
                                        // Only row 0 carries the category label, at slot 0. Rows 1
                                        // and 2 leave slot 0 null, and the first-column merge
                                        // after the loop stretches the label over all three rows.
                                        rowValues[i, 0] = "Категория AI";
                                        rowValues[i, 1] = "Вопросы";
                                        // col takes the values 2, 6, 10, 14 and 18 for questions 1
                                        // to 5. Each merge spans col + 1 to col + 4, giving 3–6,
                                        // 7–10, 11–14, 15–18 and 19–22. If XL_MAXCOLUMN is 18 or
                                        // less, the loop ends before question 5.
                                        for (int col = firstColumnMerge - 1, num = 1; num < questionColumnsMax + 1 && col < ExcelHelper.XL_MAXCOLUMN; col += 4, num++) {
                                            rowValues[i, col] = num;
                                            // MergeCells is given start column, row, end column
                                            // and row again. That is the reverse of SetCell and
                                            // MakeTableAtRange, which take the row first.
                                            ExcelHelper.MergeCells(sheet, col + 1, headerRowNum, col + 4, headerRowNum, true);
                                        }
                                    }
                                    else if (i == 1) {
                                        // Row 1 puts its caption in slot 1 and one answer in each
                                        // question slot, reusing the column sequence of the number
                                        // row.
                                        rowValues[i, 1] = "Ответы экзаменуемого";
                                        if (!String.IsNullOrEmpty(examineeExamAI.Answers)) {
                                            // Answers are separated by '#'. RemoveEmptyEntries
                                            // drops empty pieces, so "a##b" gives two entries and
                                            // every later answer shifts one question left. The
                                            // loop reads ans[num - 1] for each of the five
                                            // questions, so the string needs at least five
                                            // non-empty entries. With fewer, the indexer throws
                                            // IndexOutOfRangeException.
                                            string[] ans = examineeExamAI.Answers.Split(new[] {"#"}, StringSplitOptions.RemoveEmptyEntries);
                                            for (int fColumn = firstColumnMerge - 1, num = 1; num < questionColumnsMax + 1 && fColumn < ExcelHelper.XL_MAXCOLUMN; fColumn += 4, num++) {
                                                // The stored marker "НЕТ ОТВЕТА" prints as "-", and
                                                // any other entry prints unchanged. The right-answer
                                                // row does not make this substitution.
                                                rowValues[i, fColumn] = (ans[num - 1] != "НЕТ ОТВЕТА") ? ans[num - 1] : "-";
                                                ExcelHelper.MergeCells(sheet, fColumn + 1, headerRowNum, fColumn + 4, headerRowNum, true);
                                            }
                                        }
                                        else {
                                            // With no stored answers, the slots stay null but the
                                            // same merges are still made. The row therefore keeps
                                            // the shape of the rows above and below it.
                                            for (int fColumn = firstColumnMerge - 1, num = 1; num < questionColumnsMax + 1 && fColumn < ExcelHelper.XL_MAXCOLUMN; fColumn += 4, num++) {
                                                ExcelHelper.MergeCells(sheet, fColumn + 1, headerRowNum, fColumn + 4, headerRowNum, true);
                                            }
                                        }
                                    }
                                    else {
                                        // Row 2 copies right answers verbatim. It has the same
                                        // count requirement as row 1: at least as many non-empty
                                        // '#'-separated entries as questions, and any extra
                                        // entries beyond that are ignored.
                                        rowValues[i, 1] = "Правильные ответы";
                                        if (!String.IsNullOrEmpty(examineeExamAI.RightAnswers)) {
                                            string[] ans = examineeExamAI.RightAnswers.Split(new[] {"#"}, StringSplitOptions.RemoveEmptyEntries);
                                            for (int fColumn = firstColumnMerge - 1, num = 1; num < questionColumnsMax + 1 && fColumn < ExcelHelper.XL_MAXCOLUMN; fColumn += 4, num++) {
                                                rowValues[i, fColumn] = ans[num - 1];
                                                ExcelHelper.MergeCells(sheet, fColumn + 1, headerRowNum, fColumn + 4, headerRowNum, true);
                                            }
                                        }
                                        else {
                                            // As in the answer row, an empty RightAnswers still
                                            // gets the four-column merges, so the block's three
                                            // rows share one column grid.
                                            for (int fColumn = firstColumnMerge - 1, num = 1; num < questionColumnsMax + 1 && fColumn < ExcelHelper.XL_MAXCOLUMN; fColumn += 4, num++) {
                                                ExcelHelper.MergeCells(sheet, fColumn + 1, headerRowNum, fColumn + 4, headerRowNum, true);
                                            }
                                        }
                                    }
                                    // Advancing after each pass keeps i and the sheet row in step.
                                    // Row i of rowValues ends up on sheet row rowMerge + i.
                                    headerRowNum++;
                                }
                                // The three calls after the loop all receive rowMerge through
                                // headerRowNum - 1, which is exactly the block's three rows. With
                                // rowMerge = R, that is rows R, R+1 and R+2. MakeTableAtRange
                                // spans the full width from XL_FIRST_COLUMN to XL_MAXCOLUMN, and
                                // it runs before the values are set.
                                ExcelHelper.MakeTableAtRange(sheet, rowMerge, ExcelHelper.XL_FIRST_COLUMN, headerRowNum - 1, ExcelHelper.XL_MAXCOLUMN, false, true);
                                // Values are written only now, after every merge of the block has
                                // been issued. The nulls left in rowValues, such as the label slot
                                // of rows 1 and 2, fill the cells that carry no value.
                                ExcelHelper.SetCellValues(sheet, rowMerge, ExcelHelper.XL_FIRST_COLUMN, headerRowNum - 1, ExcelHelper.XL_MAXCOLUMN, rowValues);
                                // This merge runs down the first column over the three block rows.
                                // It makes the label set only in row 0 cover the whole block.
                                ExcelHelper.MergeCells(sheet, ExcelHelper.XL_FIRST_COLUMN, rowMerge, ExcelHelper.XL_FIRST_COLUMN, headerRowNum - 1, true);
                                // Because AI is always the first block, str is still empty here,
                                // so "AI-" is appended without the separator check used by later
                                // blocks.
                                str += "AI-";
                                // HandMadePassed has priority: when it has a value, it alone
                                // decides between "сдан" and "не сдан". Passed is consulted only
                                // when HandMadePassed is null. When neither has a value, the item
                                // stays the bare prefix "AI-".
                                if (examineeExamAI.HandMadePassed.HasValue) str += (examineeExamAI.HandMadePassed.Value ? "сдан" : "не сдан");
                                else str                             += (examineeExamAI.Passed.HasValue ? (examineeExamAI.Passed.Value ? "сдан" : "не сдан") : "");
                                // One more AddRows call and increment leave an empty spacer row. A
                                // block started at row R ends at R+2, the spacer is R+3, and the
                                // next block starts at R+4.
                                ExcelHelper.AddRows(sheet, headerRowNum, 1, headerRowNum, ExcelHelper.XL_MAXCOLUMN);
                                headerRowNum++;
                                // Resetting rowMerge to the row after the spacer gives the next
                                // block a clean start, so its table and label merge never reach
                                // back into this block.
                                rowMerge = headerRowNum;
                            }
                            else {
                                // This branch handles AI exams whose TypeExam_Id is not 101. Apart
                                // from the question count and column geometry, it follows the
                                // five-question branch step for step, including the unchecked
                                // appends to buf and allCat.
                                stealingFirst = true;
                                buf += "правила безопасной эксплуатации машин";
                                allCat += "AI";
                                // Eight questions: questions 1–6 get two columns each, and the
                                // last two get four each.
                                questionColumnsMax = 8;
                                object[,] rowValues;
                                rowValues = new object[columnMerge, ExcelHelper.XL_MAXCOLUMN];
                                for (int i = 0; i < columnMerge; i++) {
                                    ExcelHelper.AddRows(sheet, headerRowNum, 1, headerRowNum, ExcelHelper.XL_MAXCOLUMN);
                                    if (i == 0) {
                                        rowValues[i, 0] = "Категория AI";
                                        rowValues[i, 1] = "Вопросы";
                                        // col starts at 2 and steps by 2. For questions 7 and 8
                                        // the body adds 2 more, so the slots are 2, 4, 6, 8, 10,
                                        // 12, 14 and 18. The merges are 3–4, 5–6, 7–8, 9–10,
                                        // 11–12, 13–14, then 15–18 and 19–22, ending at the same
                                        // column 22 as the five-question layout.
                                        for (int col = firstColumnMerge - 1, num = 1; num < questionColumnsMax + 1 && col < ExcelHelper.XL_MAXCOLUMN; col += 2, num++) {
                                            rowValues[i, col] = num;
                                            // The test num == questionColumnsMax - 1 or num ==
                                            // questionColumnsMax picks exactly the last two
                                            // questions. With questionColumnsMax at 8, those are
                                            // questions 7 and 8.
                                            if (num == questionColumnsMax - 1 || num == questionColumnsMax)
                                            {
                                                ExcelHelper.MergeCells(sheet, col + 1, headerRowNum, col + 4, headerRowNum, true);
                                                // Together with the loop step, this moves col on by
                                                // four after a wide question. Question 8 therefore
                                                // starts at slot 18, just after question 7's 15–18
                                                // merge.
                                                col += 2;
                                            }
                                            else
                                            {
                                                ExcelHelper.MergeCells(sheet, col + 1, headerRowNum, col + 2, headerRowNum, true);
                                            }
                                            
                                        }
                                    }
                                    else if (i == 1) {
                                        rowValues[i, 1] = "Ответы экзаменуемого";
                                        if (!String.IsNullOrEmpty(examineeExamAI.Answers)) {
                                            // Eight non-empty entries are needed here. A string
                                            // with fewer throws once num passes the entry count,
                                            // and entries past the eighth are never read.
                                            string[] ans = examineeExamAI.Answers.Split(new[] {"#"}, StringSplitOptions.RemoveEmptyEntries);
                                            for (int fColumn = firstColumnMerge - 1, num = 1; num < questionColumnsMax + 1 && fColumn < ExcelHelper.XL_MAXCOLUMN; fColumn += 2, num++) {
                                                // The answer to question 7 lands in slot 14 and the
                                                // answer to question 8 in slot 18. This matches the
                                                // number row because both loops make the same col
                                                // adjustment.
                                                rowValues[i, fColumn] = (ans[num - 1] != "НЕТ ОТВЕТА") ? ans[num - 1] : "-";
                                                if (num == questionColumnsMax - 1 || num == questionColumnsMax)
                                                {
                                                    ExcelHelper.MergeCells(sheet, fColumn + 1, headerRowNum, fColumn + 4, headerRowNum, true);
                                                    fColumn += 2;
                                                }
                                                else
                                                {
                                                    ExcelHelper.MergeCells(sheet, fColumn + 1, headerRowNum, fColumn + 2, headerRowNum, true);
                                                }
                                            }
                                        }
                                        else {
                                            // With no stored answers, only the merges are made,
                                            // with the same two-wide and four-wide pattern.
                                            // Without them, the answer row would lose the column
                                            // grid of the number row.
                                            for (int fColumn = firstColumnMerge - 1, num = 1; num < questionColumnsMax + 1 && fColumn < ExcelHelper.XL_MAXCOLUMN; fColumn += 2, num++) {
                                                if (num == questionColumnsMax - 1 || num == questionColumnsMax)
                                                {
                                                    ExcelHelper.MergeCells(sheet, fColumn + 1, headerRowNum, fColumn + 4, headerRowNum, true);
                                                    fColumn += 2;
                                                }
                                                else
                                                {
                                                    ExcelHelper.MergeCells(sheet, fColumn + 1, headerRowNum, fColumn + 2, headerRowNum, true);
                                                }
                                            }
                                        }
                                    }
                                    else {
                                        rowValues[i, 1] = "Правильные ответы";
                                        if (!String.IsNullOrEmpty(examineeExamAI.RightAnswers)) {
                                            // Right answers use the same '#' split and the same
                                            // slot sequence 2…14, 18. Question 8's right answer
                                            // sits under question 8's number in slot 18.
                                            string[] ans = examineeExamAI.RightAnswers.Split(new[] {"#"}, StringSplitOptions.RemoveEmptyEntries);
                                            for (int fColumn = firstColumnMerge - 1, num = 1; num < questionColumnsMax + 1 && fColumn < ExcelHelper.XL_MAXCOLUMN; fColumn += 2, num++) {
                                                rowValues[i, fColumn] = ans[num - 1];
                                                if (num == questionColumnsMax - 1 || num == questionColumnsMax)
                                                {
                                                    ExcelHelper.MergeCells(sheet, fColumn + 1, headerRowNum, fColumn + 4, headerRowNum, true);
                                                    fColumn += 2;
                                                }
                                                else
                                                {
                                                    ExcelHelper.MergeCells(sheet, fColumn + 1, headerRowNum, fColumn + 2, headerRowNum, true);
                                                }
                                            }
                                        }
                                        else {
                                            for (int fColumn = firstColumnMerge - 1, num = 1; num < questionColumnsMax + 1 && fColumn < ExcelHelper.XL_MAXCOLUMN; fColumn += 2, num++) {
                                                if (num == questionColumnsMax - 1 || num == questionColumnsMax)
                                                {
                                                    ExcelHelper.MergeCells(sheet, fColumn + 1, headerRowNum, fColumn + 4, headerRowNum, true);
                                                    fColumn += 2;
                                                }
                                                else
                                                {
                                                    ExcelHelper.MergeCells(sheet, fColumn + 1, headerRowNum, fColumn + 2, headerRowNum, true);
                                                }
                                            }
                                        }
                                    }
                                    headerRowNum++;
                                }
                                // The closing steps match those of the five-question branch.
                                // Whichever AI layout is chosen, the block takes three rows plus
                                // one spacer, and headerRowNum ends four rows lower.
                                ExcelHelper.MakeTableAtRange(sheet, rowMerge, ExcelHelper.XL_FIRST_COLUMN, headerRowNum - 1, ExcelHelper.XL_MAXCOLUMN, false, true);
                                ExcelHelper.SetCellValues(sheet, rowMerge, ExcelHelper.XL_FIRST_COLUMN, headerRowNum - 1, ExcelHelper.XL_MAXCOLUMN, rowValues);
                                ExcelHelper.MergeCells(sheet, ExcelHelper.XL_FIRST_COLUMN, rowMerge, ExcelHelper.XL_FIRST_COLUMN, headerRowNum - 1, true);
                                str += "AI-";
                                // With HandMadePassed false and Passed true, the result reads "не
                                // сдан". The hand-made flag overrides the stored result.
                                if (examineeExamAI.HandMadePassed.HasValue) str += (examineeExamAI.HandMadePassed.Value ? "сдан" : "не сдан");
                                else str                             += (examineeExamAI.Passed.HasValue ? (examineeExamAI.Passed.Value ? "сдан" : "не сдан") : "");
                                ExcelHelper.AddRows(sheet, headerRowNum, 1, headerRowNum, ExcelHelper.XL_MAXCOLUMN);
                                headerRowNum++;
                                rowMerge = headerRowNum;
                            }
                            }

                        // From AII onward, every block checks stealingFirst before adding the
                        // machine-operation phrase, and checks allCat and str for emptiness before
                        // adding ", ". Any block can therefore be the first one printed. AII is
                        // looked up whether or not an AI block was printed.
                        ExamineeExam examineeExamAII = exams.Where(x => x.TypeExam.Name == "AII").FirstOrDefault();
                        if (examineeExamAII != null) {
                            // The phrase goes into buf only when no earlier block added it. With
                            // AI and AII both present, buf still holds it once.
                            if (!stealingFirst) {
                                stealingFirst = true;
                                buf += "правила безопасной эксплуатации машин";
                            }
                            // After an AI block this yields "AI, AII". When AII is the first
                            // category found, it yields just "AII".
                            allCat           += String.IsNullOrEmpty(allCat) ? "AII" : ", AII";
                            // AII reuses the five-question, four-column geometry: slots 2, 6, 10,
                            // 14 and 18, with merges up to 19–22.
                            questionColumnsMax = 5;
                            object[,] rowValues;
                            rowValues = new object[columnMerge, ExcelHelper.XL_MAXCOLUMN];
                            for (int i = 0; i < columnMerge; i++) {
                                ExcelHelper.AddRows(sheet, headerRowNum, 1, headerRowNum, ExcelHelper.XL_MAXCOLUMN);
                                if (i == 0) {
                                    rowValues[i, 0] = "Категория AII";
                                    rowValues[i, 1] = "Вопросы";
                                    // The number row writes the question numbers 1–5 into slots 2,
                                    // 6, 10, 14 and 18. Each is merged four columns wide, starting
                                    // one past its slot.
                                    for (int col = firstColumnMerge - 1, num = 1; num < questionColumnsMax + 1 && col < ExcelHelper.XL_MAXCOLUMN; col += 4, num++) {
                                        rowValues[i, col] = num;
                                        ExcelHelper.MergeCells(sheet, col + 1, headerRowNum, col + 4, headerRowNum, true);
                                    }
                                }
                                else if (i == 1) {
                                    rowValues[i, 1] = "Ответы экзаменуемого";
                                    if (!String.IsNullOrEmpty(examineeExamAII.Answers)) {
                                        // At least five non-empty entries are needed. The '#'
                                        // split drops empty pieces, so an answer stored as an
                                        // empty piece would shift the later ones left.
                                        string[] ans = examineeExamAII.Answers.Split(new[] {"#"}, StringSplitOptions.RemoveEmptyEntries);
                                        for (int fColumn = firstColumnMerge - 1, num = 1; num < questionColumnsMax + 1 && fColumn < ExcelHelper.XL_MAXCOLUMN; fColumn += 4, num++) {
                                            rowValues[i, fColumn] = (ans[num - 1] != "НЕТ ОТВЕТА") ? ans[num - 1] : "-";
                                            ExcelHelper.MergeCells(sheet, fColumn + 1, headerRowNum, fColumn + 4, headerRowNum, true);
                                        }
                                    }
                                    else {
                                        for (int fColumn = firstColumnMerge - 1, num = 1; num < questionColumnsMax + 1 && fColumn < ExcelHelper.XL_MAXCOLUMN; fColumn += 4, num++) {
                                            ExcelHelper.MergeCells(sheet, fColumn + 1, headerRowNum, fColumn + 4, headerRowNum, true);
                                        }
                                    }
                                }
                                else {
                                    rowValues[i, 1] = "Правильные ответы";
                                    if (!String.IsNullOrEmpty(examineeExamAII.RightAnswers)) {
                                        // Right answers for AII are copied unchanged into the same
                                        // five slots. "НЕТ ОТВЕТА" is not replaced in this row.
                                        string[] ans = examineeExamAII.RightAnswers.Split(new[] {"#"}, StringSplitOptions.RemoveEmptyEntries);
                                        for (int fColumn = firstColumnMerge - 1, num = 1; num < questionColumnsMax + 1 && fColumn < ExcelHelper.XL_MAXCOLUMN; fColumn += 4, num++) {
                                            rowValues[i, fColumn] = ans[num - 1];
                                            ExcelHelper.MergeCells(sheet, fColumn + 1, headerRowNum, fColumn + 4, headerRowNum, true);
                                        }
                                    }
                                    else {
                                        for (int fColumn = firstColumnMerge - 1, num = 1; num < questionColumnsMax + 1 && fColumn < ExcelHelper.XL_MAXCOLUMN; fColumn += 4, num++) {
                                            ExcelHelper.MergeCells(sheet, fColumn + 1, headerRowNum, fColumn + 4, headerRowNum, true);
                                        }
                                    }
                                }
                                headerRowNum++;
                            }
                            // The table, value and label calls again cover the three rows from
                            // rowMerge. rowMerge was moved past the previous spacer, so these
                            // ranges never overlap an earlier block.
                            ExcelHelper.MakeTableAtRange(sheet, rowMerge, ExcelHelper.XL_FIRST_COLUMN, headerRowNum - 1, ExcelHelper.XL_MAXCOLUMN, false, true);
                            ExcelHelper.SetCellValues(sheet, rowMerge, ExcelHelper.XL_FIRST_COLUMN, headerRowNum - 1, ExcelHelper.XL_MAXCOLUMN, rowValues);
                            ExcelHelper.MergeCells(sheet, ExcelHelper.XL_FIRST_COLUMN, rowMerge, ExcelHelper.XL_FIRST_COLUMN, headerRowNum - 1, true);
                            // With str = "AI-сдан" this gives "AI-сдан, AII-". The result word is
                            // added next, or nothing when neither result flag has a value.
                            str += String.IsNullOrEmpty(str) ? "AII-" : ", AII-";
                            if (examineeExamAII.HandMadePassed.HasValue) str += (examineeExamAII.HandMadePassed.Value ? "сдан" : "не сдан");
                            else str                             += (examineeExamAII.Passed.HasValue ? (examineeExamAII.Passed.Value ? "сдан" : "не сдан") : "");
                            ExcelHelper.AddRows(sheet, headerRowNum, 1, headerRowNum, ExcelHelper.XL_MAXCOLUMN);
                            headerRowNum++;
                            // After the spacer, rowMerge and headerRowNum point at the same fresh
                            // row, ready for AIII or any later category.
                            rowMerge = headerRowNum;
                        }

                        // AIII has two layouts, chosen by TypeExam_Id just as AI is. Unlike AI,
                        // each AIII branch checks stealingFirst and the emptiness of allCat and
                        // str, because AI or AII may already be printed.
                        ExamineeExam examineeExamAIII = exams.Where(x => x.TypeExam.Name == "AIII").FirstOrDefault();
                        if (examineeExamAIII != null) {
                            // An AIII exam whose TypeExam_Id is 108 gets six questions three
                            // columns wide. Any other AIII exam gets the eight-question layout of
                            // the else branch.
                            if (examineeExamAIII.TypeExam_Id == 108) {
                                if (!stealingFirst) {
                                    stealingFirst = true;
                                    buf += "правила безопасной эксплуатации машин";
                                }
                                allCat           += String.IsNullOrEmpty(allCat) ? "AIII" : ", AIII";
                                // Six questions at three columns each. The last question's merge
                                // is not fixed in width and runs to XL_MAXCOLUMN.
                                questionColumnsMax = 6;
                                object[,] rowValues;
                                rowValues = new object[columnMerge, ExcelHelper.XL_MAXCOLUMN];
                                for (int i = 0; i < columnMerge; i++) {
                                    ExcelHelper.AddRows(sheet, headerRowNum, 1, headerRowNum, ExcelHelper.XL_MAXCOLUMN);
                                    if (i == 0) {
                                        rowValues[i, 0] = "Категория AIII";
                                        rowValues[i, 1] = "Вопросы";
                                        // col takes the values 2, 5, 8, 11, 14 and 17. The first
                                        // five merges are 3–5, 6–8, 9–11, 12–14 and 15–17, and
                                        // question 6 merges from 18 to XL_MAXCOLUMN.
                                        for (int col = firstColumnMerge - 1, num = 1; num < questionColumnsMax + 1 && col < ExcelHelper.XL_MAXCOLUMN; col += 3, num++) {
                                            rowValues[i, col] = num;
                                            // Only for num == questionColumnsMax does the end
                                            // column become XL_MAXCOLUMN. That stretches question
                                            // 6 across whatever columns remain in the row.
                                            if (num == questionColumnsMax) ExcelHelper.MergeCells(sheet, col + 1, headerRowNum, ExcelHelper.XL_MAXCOLUMN, headerRowNum, true);
                                            else ExcelHelper.MergeCells(sheet, col + 1, headerRowNum, col + 3, headerRowNum, true);
                                        }
                                    }
                                    else if (i == 1) {
                                        rowValues[i, 1] = "Ответы экзаменуемого";
                                        if (!String.IsNullOrEmpty(examineeExamAIII.Answers)) {
                                            // Six non-empty entries are required. The answer to
                                            // question 6 lands in slot 17, under the wide final
                                            // merge.
                                            string[] ans = examineeExamAIII.Answers.Split(new[] {"#"}, StringSplitOptions.RemoveEmptyEntries);
                                            for (int fColumn = firstColumnMerge - 1, num = 1; num < questionColumnsMax + 1 && fColumn < ExcelHelper.XL_MAXCOLUMN; fColumn += 3, num++) {
                                                rowValues[i, fColumn] = (ans[num - 1] != "НЕТ ОТВЕТА") ? ans[num - 1] : "-";
                                                if (num == questionColumnsMax) ExcelHelper.MergeCells(sheet, fColumn + 1, headerRowNum, ExcelHelper.XL_MAXCOLUMN, headerRowNum, true);
                                                else ExcelHelper.MergeCells(sheet, fColumn + 1, headerRowNum, fColumn + 3, headerRowNum, true);
                                            }
                                        }
                                        else {
                                            for (int fColumn = firstColumnMerge - 1, num = 1; num < questionColumnsMax + 1 && fColumn < ExcelHelper.XL_MAXCOLUMN; fColumn += 3, num++) {
                                                if (num == questionColumnsMax) ExcelHelper.MergeCells(sheet, fColumn + 1, headerRowNum, ExcelHelper.XL_MAXCOLUMN, headerRowNum, true);
                                                else ExcelHelper.MergeCells(sheet, fColumn + 1, headerRowNum, fColumn + 3, headerRowNum, true);
                                            }
                                        }
                                    }
                                    else {
                                        rowValues[i, 1] = "Правильные ответы";
                                        if (!String.IsNullOrEmpty(examineeExamAIII.RightAnswers)) {
                                            // Right answers follow the same six slots. As
                                            // elsewhere, entries past the sixth are ignored.
                                            string[] ans = examineeExamAIII.RightAnswers.Split(new[] {"#"}, StringSplitOptions.RemoveEmptyEntries);
                                            for (int fColumn = firstColumnMerge - 1, num = 1; num < questionColumnsMax + 1 && fColumn < ExcelHelper.XL_MAXCOLUMN; fColumn += 3, num++) {
                                                rowValues[i, fColumn] = ans[num - 1];
                                                if (num == questionColumnsMax) ExcelHelper.MergeCells(sheet, fColumn + 1, headerRowNum, ExcelHelper.XL_MAXCOLUMN, headerRowNum, true);
                                                else ExcelHelper.MergeCells(sheet, fColumn + 1, headerRowNum, fColumn + 3, headerRowNum, true);
                                            }
                                        }
                                        else {
                                            for (int fColumn = firstColumnMerge - 1, num = 1; num < questionColumnsMax + 1 && fColumn < ExcelHelper.XL_MAXCOLUMN; fColumn += 3, num++) {
                                                if (num == questionColumnsMax) ExcelHelper.MergeCells(sheet, fColumn + 1, headerRowNum, ExcelHelper.XL_MAXCOLUMN, headerRowNum, true);
                                                else ExcelHelper.MergeCells(sheet, fColumn + 1, headerRowNum, fColumn + 3, headerRowNum, true);
                                            }
                                        }
                                    }
                                    headerRowNum++;
                                }
                                ExcelHelper.MakeTableAtRange(sheet, rowMerge, ExcelHelper.XL_FIRST_COLUMN, headerRowNum - 1, ExcelHelper.XL_MAXCOLUMN, false, true);
                                ExcelHelper.SetCellValues(sheet, rowMerge, ExcelHelper.XL_FIRST_COLUMN, headerRowNum - 1, ExcelHelper.XL_MAXCOLUMN, rowValues);
                                ExcelHelper.MergeCells(sheet, ExcelHelper.XL_FIRST_COLUMN, rowMerge, ExcelHelper.XL_FIRST_COLUMN, headerRowNum - 1, true);
                                // The separator depends only on whether str is already non-empty.
                                // AI-then-AIII gives "AI-сдан, AIII-…" with AII absent.
                                str += String.IsNullOrEmpty(str) ? "AIII-" : ", AIII-";
                                if (examineeExamAIII.HandMadePassed.HasValue) str += (examineeExamAIII.HandMadePassed.Value ? "сдан" : "не сдан");
                                else str                             += (examineeExamAIII.Passed.HasValue ? (examineeExamAIII.Passed.Value ? "сдан" : "не сдан") : "");
                                ExcelHelper.AddRows(sheet, headerRowNum, 1, headerRowNum, ExcelHelper.XL_MAXCOLUMN);
                                headerRowNum++;
                                rowMerge = headerRowNum;
                            }
                            else {
                                // AIII exams with any TypeExam_Id other than 108 land here. The
                                // layout matches the eight-question AI branch: two columns for
                                // questions 1–6 and four for 7 and 8.
                                if (!stealingFirst) {
                                    stealingFirst = true;
                                    buf += "правила безопасной эксплуатации машин";
                                }
                                allCat           += String.IsNullOrEmpty(allCat) ? "AIII" : ", AIII";
                                // Eight questions on the two-wide grid with the widened final
                                // pair, ending at column 22 like the other eight-question step-2
                                // layouts.
                                questionColumnsMax = 8;
                                object[,] rowValues;
                                rowValues = new object[columnMerge, ExcelHelper.XL_MAXCOLUMN];
                                for (int i = 0; i < columnMerge; i++) {
                                    ExcelHelper.AddRows(sheet, headerRowNum, 1, headerRowNum, ExcelHelper.XL_MAXCOLUMN);
                                    if (i == 0)
                                    {
                                        rowValues[i, 0] = "Категория AIII";
                                        rowValues[i, 1] = "Вопросы";
                                        // The slot sequence is again 2, 4, 6, 8, 10, 12, 14, 18.
                                        // The col += 2 in the body for questions 7 and 8 produces
                                        // the gap between 14 and 18.
                                        for (int col = firstColumnMerge - 1, num = 1; num < questionColumnsMax + 1 && col < ExcelHelper.XL_MAXCOLUMN; col += 2, num++)
                                        {
                                            rowValues[i, col] = num;
                                            if (num == questionColumnsMax - 1 || num == questionColumnsMax)
                                            {
                                                ExcelHelper.MergeCells(sheet, col + 1, headerRowNum, col + 4, headerRowNum, true);
                                                col += 2;
                                            }
                                            else
                                            {
                                                ExcelHelper.MergeCells(sheet, col + 1, headerRowNum, col + 2, headerRowNum, true);
                                            }
                                            
                                        }
                                    }
                                    else if (i == 1)
                                    {
                                        rowValues[i, 1] = "Ответы экзаменуемого";
                                        if (!String.IsNullOrEmpty(examineeExamAIII.Answers)) {
                                            // Eight non-empty answers are needed. "НЕТ ОТВЕТА"
                                            // becomes "-" in this row only.
                                            string[] ans = examineeExamAIII.Answers.Split(new[] {"#"}, StringSplitOptions.RemoveEmptyEntries);
                                            for (int fColumn = firstColumnMerge - 1, num = 1; num < questionColumnsMax + 1 && fColumn < ExcelHelper.XL_MAXCOLUMN; fColumn += 2, num++) {
                                                rowValues[i, fColumn] = (ans[num - 1] != "НЕТ ОТВЕТА") ? ans[num - 1] : "-";
                                                if (num == questionColumnsMax - 1 || num == questionColumnsMax)
                                                {
                                                    ExcelHelper.MergeCells(sheet, fColumn + 1, headerRowNum, fColumn + 4, headerRowNum, true);
                                                    fColumn += 2;
                                                }
                                                else
                                                {
                                                    ExcelHelper.MergeCells(sheet, fColumn + 1, headerRowNum, fColumn + 2, headerRowNum, true);
                                                }
                                            }
                                        }
                                        else {
                                            for (int fColumn = firstColumnMerge - 1, num = 1; num < questionColumnsMax + 1 && fColumn < ExcelHelper.XL_MAXCOLUMN; fColumn += 2, num++) {
                                                if (num == questionColumnsMax - 1 || num == questionColumnsMax)
                                                {
                                                    ExcelHelper.MergeCells(sheet, fColumn + 1, headerRowNum, fColumn + 4, headerRowNum, true);
                                                    fColumn += 2;
                                                }
                                                else
                                                {
                                                    ExcelHelper.MergeCells(sheet, fColumn + 1, headerRowNum, fColumn + 2, headerRowNum, true);
                                                }
                                            }
                                        }
                                    }
                                    else {
                                        rowValues[i, 1] = "Правильные ответы";
                                        if (!String.IsNullOrEmpty(examineeExamAIII.RightAnswers)) {
                                            // Right answers use the same slots. A missing
                                            // RightAnswers still gets merges through the else
                                            // branch below.
                                            string[] ans = examineeExamAIII.RightAnswers.Split(new[] {"#"}, StringSplitOptions.RemoveEmptyEntries);
                                            for (int fColumn = firstColumnMerge - 1, num = 1; num < questionColumnsMax + 1 && fColumn < ExcelHelper.XL_MAXCOLUMN; fColumn += 2, num++) {
                                                rowValues[i, fColumn] = ans[num - 1];
                                                if (num == questionColumnsMax - 1 || num == questionColumnsMax)
                                                {
                                                    ExcelHelper.MergeCells(sheet, fColumn + 1, headerRowNum, fColumn + 4, headerRowNum, true);
                                                    fColumn += 2;
                                                }
                                                else
                                                {
                                                    ExcelHelper.MergeCells(sheet, fColumn + 1, headerRowNum, fColumn + 2, headerRowNum, true);
                                                }
                                            }
                                        }
                                        else {
                                            for (int fColumn = firstColumnMerge - 1, num = 1; num < questionColumnsMax + 1 && fColumn < ExcelHelper.XL_MAXCOLUMN; fColumn += 2, num++) {
                                                if (num == questionColumnsMax - 1 || num == questionColumnsMax)
                                                {
                                                    ExcelHelper.MergeCells(sheet, fColumn + 1, headerRowNum, fColumn + 4, headerRowNum, true);
                                                    fColumn += 2;
                                                }
                                                else
                                                {
                                                    ExcelHelper.MergeCells(sheet, fColumn + 1, headerRowNum, fColumn + 2, headerRowNum, true);
                                                }
                                            }
                                        }
                                    }
                                    headerRowNum++;
                                }
                                ExcelHelper.MakeTableAtRange(sheet, rowMerge, ExcelHelper.XL_FIRST_COLUMN, headerRowNum - 1, ExcelHelper.XL_MAXCOLUMN, false, true);
                                ExcelHelper.SetCellValues(sheet, rowMerge, ExcelHelper.XL_FIRST_COLUMN, headerRowNum - 1, ExcelHelper.XL_MAXCOLUMN, rowValues);
                                ExcelHelper.MergeCells(sheet, ExcelHelper.XL_FIRST_COLUMN, rowMerge, ExcelHelper.XL_FIRST_COLUMN, headerRowNum - 1, true);
                                // Whichever AIII branch ran, the item in str has the same "AIII-"
                                // prefix and the same result rules.
                                str += String.IsNullOrEmpty(str) ? "AIII-" : ", AIII-";
                                if (examineeExamAIII.HandMadePassed.HasValue) str += (examineeExamAIII.HandMadePassed.Value ? "сдан" : "не сдан");
                                else str                             += (examineeExamAIII.Passed.HasValue ? (examineeExamAIII.Passed.Value ? "сдан" : "не сдан") : "");
                                ExcelHelper.AddRows(sheet, headerRowNum, 1, headerRowNum, ExcelHelper.XL_MAXCOLUMN);
                                headerRowNum++;
                                rowMerge = headerRowNum;
                            }
                        }

                        // AIV has a single layout regardless of TypeExam_Id.
                        ExamineeExam examineeExamAIV = exams.Where(x => x.TypeExam.Name == "AIV").FirstOrDefault();
                        if (examineeExamAIV != null) {
                            if (!stealingFirst) {
                                stealingFirst = true;
                                buf          += "правила безопасной эксплуатации машин";
                            }
                            // The short name "AIV" goes to allCat with the same leading-separator
                            // check as the other blocks.
                            allCat           += String.IsNullOrEmpty(allCat) ? "AIV" : ", AIV";
                            // Six questions at four columns each, which is wider than the AII
                            // layout.
                            questionColumnsMax = 6;
                            object[,] rowValues;
                            rowValues = new object[columnMerge, ExcelHelper.XL_MAXCOLUMN];
                            for (int i = 0; i < columnMerge; i++) {
                                ExcelHelper.AddRows(sheet, headerRowNum, 1, headerRowNum, ExcelHelper.XL_MAXCOLUMN);
                                if (i == 0) {
                                    rowValues[i, 0] = "Категория AIV";
                                    rowValues[i, 1] = "Вопросы";
                                    // col takes 2, 6, 10, 14, 18 and 22, with merges 3–6 up to
                                    // 23–26. Question 6 is written only when XL_MAXCOLUMN is
                                    // greater than 22; otherwise the loop stops after question 5.
                                    for (int col = firstColumnMerge - 1, num = 1; num < questionColumnsMax + 1 && col < ExcelHelper.XL_MAXCOLUMN; col += 4, num++) {
                                        rowValues[i, col] = num;
                                        ExcelHelper.MergeCells(sheet, col + 1, headerRowNum, col + 4, headerRowNum, true);
                                    }
                                }
                                else if (i == 1) {
                                    rowValues[i, 1] = "Ответы экзаменуемого";
                                    if (!String.IsNullOrEmpty(examineeExamAIV.Answers)) {
                                        // At least as many non-empty entries as the loop reaches
                                        // are required: six when XL_MAXCOLUMN exceeds 22, and five
                                        // when the column bound stops the loop early.
                                        string[] ans = examineeExamAIV.Answers.Split(new[] {"#"}, StringSplitOptions.RemoveEmptyEntries);
                                        for (int fColumn = firstColumnMerge - 1, num = 1; num < questionColumnsMax + 1 && fColumn < ExcelHelper.XL_MAXCOLUMN; fColumn += 4, num++) {
                                            rowValues[i, fColumn] = (ans[num - 1] != "НЕТ ОТВЕТА") ? ans[num - 1] : "-";
                                            ExcelHelper.MergeCells(sheet, fColumn + 1, headerRowNum, fColumn + 4, headerRowNum, true);
                                        }
                                    }
                                    else {
                                        for (int fColumn = firstColumnMerge - 1, num = 1; num < questionColumnsMax + 1 && fColumn < ExcelHelper.XL_MAXCOLUMN; fColumn += 4, num++) {
                                            ExcelHelper.MergeCells(sheet, fColumn + 1, headerRowNum, fColumn + 4, headerRowNum, true);
                                        }
                                    }
                                }
                                else {
                                    rowValues[i, 1] = "Правильные ответы";
                                    if (!String.IsNullOrEmpty(examineeExamAIV.RightAnswers)) {
                                        // The right-answer loop has the same column bound, so a
                                        // narrower sheet truncates right answers and examinee
                                        // answers at the same question.
                                        string[] ans = examineeExamAIV.RightAnswers.Split(new[] {"#"}, StringSplitOptions.RemoveEmptyEntries);
                                        for (int fColumn = firstColumnMerge - 1, num = 1; num < questionColumnsMax + 1 && fColumn < ExcelHelper.XL_MAXCOLUMN; fColumn += 4, num++) {
                                            rowValues[i, fColumn] = ans[num - 1];
                                            ExcelHelper.MergeCells(sheet, fColumn + 1, headerRowNum, fColumn + 4, headerRowNum, true);
                                        }
                                    }
                                    else {
                                        for (int fColumn = firstColumnMerge - 1, num = 1; num < questionColumnsMax + 1 && fColumn < ExcelHelper.XL_MAXCOLUMN; fColumn += 4, num++) {
                                            ExcelHelper.MergeCells(sheet, fColumn + 1, headerRowNum, fColumn + 4, headerRowNum, true);
                                        }
                                    }
                                }
                                headerRowNum++;
                            }
                            ExcelHelper.MakeTableAtRange(sheet, rowMerge, ExcelHelper.XL_FIRST_COLUMN, headerRowNum - 1, ExcelHelper.XL_MAXCOLUMN, false, true);
                            ExcelHelper.SetCellValues(sheet, rowMerge, ExcelHelper.XL_FIRST_COLUMN, headerRowNum - 1, ExcelHelper.XL_MAXCOLUMN, rowValues);
                            ExcelHelper.MergeCells(sheet, ExcelHelper.XL_FIRST_COLUMN, rowMerge, ExcelHelper.XL_FIRST_COLUMN, headerRowNum - 1, true);
                            // "AIV-" is followed by "сдан" or "не сдан" from HandMadePassed first,
                            // then Passed.
                            str += String.IsNullOrEmpty(str) ? "AIV-" : ", AIV-";
                            if (examineeExamAIV.HandMadePassed.HasValue) str += (examineeExamAIV.HandMadePassed.Value ? "сдан" : "не сдан");
                            else str                             += (examineeExamAIV.Passed.HasValue ? (examineeExamAIV.Passed.Value ? "сдан" : "не сдан") : "");
                            ExcelHelper.AddRows(sheet, headerRowNum, 1, headerRowNum, ExcelHelper.XL_MAXCOLUMN);
                            headerRowNum++;
                            rowMerge = headerRowNum;
                        }

                        // The electrical category is matched by its exact short name "Эл.пр." and
                        // printed under the same name in the label, allCat and str.
                        ExamineeExam examineeExamEP = exams.Where(x => x.TypeExam.Name == "Эл.пр.").FirstOrDefault();
                        if (examineeExamEP != null) {
                            if (!stealingFirst) {
                                stealingFirst = true;
                                buf          += "правила безопасной эксплуатации машин";
                            }
                            // The separator check places "Эл.пр." correctly whether or not an
                            // A-category block came before it.
                            allCat           += String.IsNullOrEmpty(allCat) ? "Эл.пр." : ", Эл.пр.";
                            // Eight questions at four columns each make the widest fixed layout in
                            // this method.
                            questionColumnsMax = 8;
                            object[,] rowValues;
                            rowValues = new object[columnMerge, ExcelHelper.XL_MAXCOLUMN];
                            for (int i = 0; i < columnMerge; i++) {
                                ExcelHelper.AddRows(sheet, headerRowNum, 1, headerRowNum, ExcelHelper.XL_MAXCOLUMN);
                                if (i == 0) {
                                    rowValues[i, 0] = "Категория Эл.пр.";
                                    rowValues[i, 1] = "Вопросы";
                                    // col takes 2, 6, 10, 14, 18, 22, 26 and 30, with merges 3–6
                                    // through 31–34. All eight questions appear only if
                                    // XL_MAXCOLUMN is greater than 30.
                                    for (int col = firstColumnMerge - 1, num = 1; num < questionColumnsMax + 1 && col < ExcelHelper.XL_MAXCOLUMN; col += 4, num++) {
                                        rowValues[i, col] = num;
                                        ExcelHelper.MergeCells(sheet, col + 1, headerRowNum, col + 4, headerRowNum, true);
                                    }
                                }
                                else if (i == 1) {
                                    rowValues[i, 1] = "Ответы экзаменуемого";
                                    if (!String.IsNullOrEmpty(examineeExamEP.Answers)) {
                                        // The number of entries read equals the number of
                                        // questions the column bound lets through, up to eight.
                                        string[] ans = examineeExamEP.Answers.Split(new[] {"#"}, StringSplitOptions.RemoveEmptyEntries);
                                        for (int fColumn = firstColumnMerge - 1, num = 1; num < questionColumnsMax + 1 && fColumn < ExcelHelper.XL_MAXCOLUMN; fColumn += 4, num++) {
                                            rowValues[i, fColumn] = (ans[num - 1] != "НЕТ ОТВЕТА") ? ans[num - 1] : "-";
                                            ExcelHelper.MergeCells(sheet, fColumn + 1, headerRowNum, fColumn + 4, headerRowNum, true);
                                        }
                                    }
                                    else {
                                        for (int fColumn = firstColumnMerge - 1, num = 1; num < questionColumnsMax + 1 && fColumn < ExcelHelper.XL_MAXCOLUMN; fColumn += 4, num++) {
                                            ExcelHelper.MergeCells(sheet, fColumn + 1, headerRowNum, fColumn + 4, headerRowNum, true);
                                        }
                                    }
                                }
                                else {
                                    rowValues[i, 1] = "Правильные ответы";
                                    if (!String.IsNullOrEmpty(examineeExamEP.RightAnswers)) {
                                        string[] ans = examineeExamEP.RightAnswers.Split(new[] {"#"}, StringSplitOptions.RemoveEmptyEntries);
                                        for (int fColumn = firstColumnMerge - 1, num = 1; num < questionColumnsMax + 1 && fColumn < ExcelHelper.XL_MAXCOLUMN; fColumn += 4, num++) {
                                            rowValues[i, fColumn] = ans[num - 1];
                                            ExcelHelper.MergeCells(sheet, fColumn + 1, headerRowNum, fColumn + 4, headerRowNum, true);
                                        }
                                    }
                                    else {
                                        for (int fColumn = firstColumnMerge - 1, num = 1; num < questionColumnsMax + 1 && fColumn < ExcelHelper.XL_MAXCOLUMN; fColumn += 4, num++) {
                                            ExcelHelper.MergeCells(sheet, fColumn + 1, headerRowNum, fColumn + 4, headerRowNum, true);
                                        }
                                    }
                                }
                                headerRowNum++;
                            }
                            ExcelHelper.MakeTableAtRange(sheet, rowMerge, ExcelHelper.XL_FIRST_COLUMN, headerRowNum - 1, ExcelHelper.XL_MAXCOLUMN, false, true);
                            ExcelHelper.SetCellValues(sheet, rowMerge, ExcelHelper.XL_FIRST_COLUMN, headerRowNum - 1, ExcelHelper.XL_MAXCOLUMN, rowValues);
                            ExcelHelper.MergeCells(sheet, ExcelHelper.XL_FIRST_COLUMN, rowMerge, ExcelHelper.XL_FIRST_COLUMN, headerRowNum - 1, true);
                            // A record with Эл.пр. only gives str = "Эл.пр.-" plus the result
                            // word, and allCat = "Эл.пр.".
                            str += String.IsNullOrEmpty(str) ? "Эл.пр.-" : ", Эл.пр.-";
                            if (examineeExamEP.HandMadePassed.HasValue) str += (examineeExamEP.HandMadePassed.Value ? "сдан" : "не сдан");
                            else str                             += (examineeExamEP.Passed.HasValue ? (examineeExamEP.Passed.Value ? "сдан" : "не сдан") : "");
                            ExcelHelper.AddRows(sheet, headerRowNum, 1, headerRowNum, ExcelHelper.XL_MAXCOLUMN);
                            headerRowNum++;
                            rowMerge = headerRowNum;
                        }

                        // The lookup uses the full name "B (Безопасная эксплуатация)", with a
                        // space before the parenthesis. The label, allCat and str use the short
                        // form "B(БЭ)".
                        ExamineeExam examineeExamBBE = exams.Where(x => x.TypeExam.Name == "B (Безопасная эксплуатация)").FirstOrDefault();
                        if (examineeExamBBE != null) {
                            if (!stealingFirst) {
                                stealingFirst = true;
                                buf          += "правила безопасной эксплуатации машин";
                            }
                            // After an Эл.пр. block this gives "Эл.пр., B(БЭ)". Note the comma
                            // inside the short form's period sequence.
                            allCat           += String.IsNullOrEmpty(allCat) ? "B(БЭ)" : ", B(БЭ)";
                            // Eight questions on the two-wide grid, with the last two widened to
                            // four columns.
                            questionColumnsMax = 8;
                            object[,] rowValues;
                            rowValues = new object[columnMerge, ExcelHelper.XL_MAXCOLUMN];
                            for (int i = 0; i < columnMerge; i++) {
                                ExcelHelper.AddRows(sheet, headerRowNum, 1, headerRowNum, ExcelHelper.XL_MAXCOLUMN);
                                if (i == 0)
                                {
                                    rowValues[i, 0] = "Категория B(БЭ)";
                                    rowValues[i, 1] = "Вопросы";
                                    // This is the same column walk as the eight-question AI
                                    // layout: slots 2–14 in steps of two, then 18. Merges run 3–4
                                    // … 13–14, 15–18 and 19–22.
                                    for (int col = firstColumnMerge - 1, num = 1; num < questionColumnsMax + 1 && col < ExcelHelper.XL_MAXCOLUMN; col += 2, num++)
                                    {
                                        rowValues[i, col] = num;
                                        if (num == questionColumnsMax - 1 || num == questionColumnsMax)
                                        {
                                            ExcelHelper.MergeCells(sheet, col + 1, headerRowNum, col + 4, headerRowNum, true);
                                            col += 2;
                                        }
                                        else
                                        {
                                            ExcelHelper.MergeCells(sheet, col + 1, headerRowNum, col + 2, headerRowNum, true);
                                        }
                                        
                                    }
                                }
                                else if (i == 1)
                                {
                                    rowValues[i, 1] = "Ответы экзаменуемого";
                                    if (!String.IsNullOrEmpty(examineeExamBBE.Answers)) {
                                        // Eight non-empty entries are expected. Entry 7 goes to
                                        // slot 14 and entry 8 to slot 18.
                                        string[] ans = examineeExamBBE.Answers.Split(new[] {"#"}, StringSplitOptions.RemoveEmptyEntries);
                                        for (int fColumn = firstColumnMerge - 1, num = 1; num < questionColumnsMax + 1 && fColumn < ExcelHelper.XL_MAXCOLUMN; fColumn += 2, num++) {
                                            rowValues[i, fColumn] = (ans[num - 1] != "НЕТ ОТВЕТА") ? ans[num - 1] : "-";
                                            if (num == questionColumnsMax - 1 || num == questionColumnsMax)
                                            {
                                                ExcelHelper.MergeCells(sheet, fColumn + 1, headerRowNum, fColumn + 4, headerRowNum, true);
                                                fColumn += 2;
                                            }
                                            else
                                            {
                                                ExcelHelper.MergeCells(sheet, fColumn + 1, headerRowNum, fColumn + 2, headerRowNum, true);
                                            }
                                        }
                                    }
                                    else {
                                        for (int fColumn = firstColumnMerge - 1, num = 1; num < questionColumnsMax + 1 && fColumn < ExcelHelper.XL_MAXCOLUMN; fColumn += 2, num++) {
                                            if (num == questionColumnsMax - 1 || num == questionColumnsMax)
                                            {
                                                ExcelHelper.MergeCells(sheet, fColumn + 1, headerRowNum, fColumn + 4, headerRowNum, true);
                                                fColumn += 2;
                                            }
                                            else
                                            {
                                                ExcelHelper.MergeCells(sheet, fColumn + 1, headerRowNum, fColumn + 2, headerRowNum, true);
                                            }
                                        }
                                    }

                                }
                                else
                                {
                                    rowValues[i, 1] = "Правильные ответы";
                                    if (!String.IsNullOrEmpty(examineeExamBBE.RightAnswers)) {
                                        // Right answers for B(БЭ) go into the same eight slots
                                        // with no "НЕТ ОТВЕТА" substitution.
                                        string[] ans = examineeExamBBE.RightAnswers.Split(new[] {"#"}, StringSplitOptions.RemoveEmptyEntries);
                                        for (int fColumn = firstColumnMerge - 1, num = 1; num < questionColumnsMax + 1 && fColumn < ExcelHelper.XL_MAXCOLUMN; fColumn += 2, num++) {
                                            rowValues[i, fColumn] = ans[num - 1];
                                            if (num == questionColumnsMax - 1 || num == questionColumnsMax)
                                            {
                                                ExcelHelper.MergeCells(sheet, fColumn + 1, headerRowNum, fColumn + 4, headerRowNum, true);
                                                fColumn += 2;
                                            }
                                            else
                                            {
                                                ExcelHelper.MergeCells(sheet, fColumn + 1, headerRowNum, fColumn + 2, headerRowNum, true);
                                            }
                                        }
                                    }
                                    else {
                                        for (int fColumn = firstColumnMerge - 1, num = 1; num < questionColumnsMax + 1 && fColumn < ExcelHelper.XL_MAXCOLUMN; fColumn += 2, num++) {
                                            if (num == questionColumnsMax - 1 || num == questionColumnsMax)
                                            {
                                                ExcelHelper.MergeCells(sheet, fColumn + 1, headerRowNum, fColumn + 4, headerRowNum, true);
                                                fColumn += 2;
                                            }
                                            else
                                            {
                                                ExcelHelper.MergeCells(sheet, fColumn + 1, headerRowNum, fColumn + 2, headerRowNum, true);
                                            }
                                        }
                                    }
                                }
                                headerRowNum++;
                            }
                            ExcelHelper.MakeTableAtRange(sheet, rowMerge, ExcelHelper.XL_FIRST_COLUMN, headerRowNum - 1, ExcelHelper.XL_MAXCOLUMN, false, true);
                            ExcelHelper.SetCellValues(sheet, rowMerge, ExcelHelper.XL_FIRST_COLUMN, headerRowNum - 1, ExcelHelper.XL_MAXCOLUMN, rowValues);
                            ExcelHelper.MergeCells(sheet, ExcelHelper.XL_FIRST_COLUMN, rowMerge, ExcelHelper.XL_FIRST_COLUMN, headerRowNum - 1, true);
                            // "B(БЭ)-" uses the short form, matching allCat rather than the longer
                            // TypeExam name used for the lookup.
                            str += String.IsNullOrEmpty(str) ? "B(БЭ)-" : ", B(БЭ)-";
                            if (examineeExamBBE.HandMadePassed.HasValue) str += (examineeExamBBE.HandMadePassed.Value ? "сдан" : "не сдан");
                            else str                             += (examineeExamBBE.Passed.HasValue ? (examineeExamBBE.Passed.Value ? "сдан" : "не сдан") : "");
                            ExcelHelper.AddRows(sheet, headerRowNum, 1, headerRowNum, ExcelHelper.XL_MAXCOLUMN);
                            headerRowNum++;
                            rowMerge = headerRowNum;
                        }

                        // The ЭМ blocks never read or set stealingFirst and never append to buf. A
                        // record with only B(ЭМ) and ПДД therefore ends with buf = "правила
                        // дорожного движения".
                        ExamineeExam examineeExamBEM = exams.Where(x => x.TypeExam.Name == "B (Эксплуатация машин)").FirstOrDefault();
                        if (examineeExamBEM != null) {
                            // B(ЭМ) follows B(БЭ) directly, so a record with both gives allCat
                            // "B(БЭ), B(ЭМ)", each with its own block.
                            allCat           += String.IsNullOrEmpty(allCat) ? "B(ЭМ)" : ", B(ЭМ)";
                            // Same eight-question geometry as B(БЭ), ending at merge column 22.
                            questionColumnsMax = 8;
                            object[,] rowValues;
                            rowValues = new object[columnMerge, ExcelHelper.XL_MAXCOLUMN];
                            for (int i = 0; i < columnMerge; i++) {
                                ExcelHelper.AddRows(sheet, headerRowNum, 1, headerRowNum, ExcelHelper.XL_MAXCOLUMN);
                                if (i == 0) {
                                    rowValues[i, 0] = "Категория B(ЭМ)";
                                    rowValues[i, 1] = "Вопросы";
                                    // Slots 2, 4, 6, 8, 10, 12, 14 and 18 again. The two-step
                                    // extra for questions 7 and 8 comes from the body, not the
                                    // loop header.
                                    for (int col = firstColumnMerge - 1, num = 1; num < questionColumnsMax + 1 && col < ExcelHelper.XL_MAXCOLUMN; col += 2, num++) {
                                        rowValues[i, col] = num;
                                        if (num == questionColumnsMax - 1 || num == questionColumnsMax)
                                        {
                                            ExcelHelper.MergeCells(sheet, col + 1, headerRowNum, col + 4, headerRowNum, true);
                                            col += 2;
                                        }
                                        else
                                        {
                                            ExcelHelper.MergeCells(sheet, col + 1, headerRowNum, col + 2, headerRowNum, true);
                                        }
                                        
                                    }
                                }
                                else if (i == 1) {
                                    rowValues[i, 1] = "Ответы экзаменуемого";
                                    if (!String.IsNullOrEmpty(examineeExamBEM.Answers)) {
                                        // Eight non-empty '#'-separated entries are needed. Empty
                                        // pieces are dropped before indexing.
                                        string[] ans = examineeExamBEM.Answers.Split(new[] {"#"}, StringSplitOptions.RemoveEmptyEntries);
                                        for (int fColumn = firstColumnMerge - 1, num = 1; num < questionColumnsMax + 1 && fColumn < ExcelHelper.XL_MAXCOLUMN; fColumn += 2, num++) {
                                            rowValues[i, fColumn] = (ans[num - 1] != "НЕТ ОТВЕТА") ? ans[num - 1] : "-";
                                            if (num == questionColumnsMax - 1 || num == questionColumnsMax)
                                            {
                                                ExcelHelper.MergeCells(sheet, fColumn + 1, headerRowNum, fColumn + 4, headerRowNum, true);
                                                fColumn += 2;
                                            }
                                            else
                                            {
                                                ExcelHelper.MergeCells(sheet, fColumn + 1, headerRowNum, fColumn + 2, headerRowNum, true);
                                            }
                                            
                                        }
                                    }
                                    else {
                                        for (int fColumn = firstColumnMerge - 1, num = 1; num < questionColumnsMax + 1 && fColumn < ExcelHelper.XL_MAXCOLUMN; fColumn += 2, num++) {
                                            if (num == questionColumnsMax - 1 || num == questionColumnsMax)
                                            {
                                                ExcelHelper.MergeCells(sheet, fColumn + 1, headerRowNum, fColumn + 4, headerRowNum, true);
                                                fColumn += 2;
                                            }
                                            else
                                            {
                                                ExcelHelper.MergeCells(sheet, fColumn + 1, headerRowNum, fColumn + 2, headerRowNum, true);
                                            }
                                        }
                                    }
                                }
                                else {
                                    rowValues[i, 1] = "Правильные ответы";
                                    if (!String.IsNullOrEmpty(examineeExamBEM.RightAnswers)) {
                                        // Right answers fill the same slots. An empty RightAnswers
                                        // leaves the row with merges and its caption only.
                                        string[] ans = examineeExamBEM.RightAnswers.Split(new[] {"#"}, StringSplitOptions.RemoveEmptyEntries);
                                        for (int fColumn = firstColumnMerge - 1, num = 1; num < questionColumnsMax + 1 && fColumn < ExcelHelper.XL_MAXCOLUMN; fColumn += 2, num++) {
                                            rowValues[i, fColumn] = ans[num - 1];
                                            if (num == questionColumnsMax - 1 || num == questionColumnsMax)
                                            {
                                                ExcelHelper.MergeCells(sheet, fColumn + 1, headerRowNum, fColumn + 4, headerRowNum, true);
                                                fColumn += 2;
                                            }
                                            else
                                            {
                                                ExcelHelper.MergeCells(sheet, fColumn + 1, headerRowNum, fColumn + 2, headerRowNum, true);
                                            }
                                        }
                                    }
                                    else {
                                        for (int fColumn = firstColumnMerge - 1, num = 1; num < questionColumnsMax + 1 && fColumn < ExcelHelper.XL_MAXCOLUMN; fColumn += 2, num++) {
                                            if (num == questionColumnsMax - 1 || num == questionColumnsMax)
                                            {
                                                ExcelHelper.MergeCells(sheet, fColumn + 1, headerRowNum, fColumn + 4, headerRowNum, true);
                                                fColumn += 2;
                                            }
                                            else
                                            {
                                                ExcelHelper.MergeCells(sheet, fColumn + 1, headerRowNum, fColumn + 2, headerRowNum, true);
                                            }
                                        }
                                    }
                                }
                                headerRowNum++;
                            }
                            ExcelHelper.MakeTableAtRange(sheet, rowMerge, ExcelHelper.XL_FIRST_COLUMN, headerRowNum - 1, ExcelHelper.XL_MAXCOLUMN, false, true);
                            ExcelHelper.SetCellValues(sheet, rowMerge, ExcelHelper.XL_FIRST_COLUMN, headerRowNum - 1, ExcelHelper.XL_MAXCOLUMN, rowValues);
                            ExcelHelper.MergeCells(sheet, ExcelHelper.XL_FIRST_COLUMN, rowMerge, ExcelHelper.XL_FIRST_COLUMN, headerRowNum - 1, true);
                            // With B(БЭ) passed and B(ЭМ) failed, str ends "…B(БЭ)-сдан, B(ЭМ)-не
                            // сдан".
                            str += String.IsNullOrEmpty(str) ? "B(ЭМ)-" : ", B(ЭМ)-";
                            if (examineeExamBEM.HandMadePassed.HasValue) str += (examineeExamBEM.HandMadePassed.Value ? "сдан" : "не сдан");
                            else str                             += (examineeExamBEM.Passed.HasValue ? (examineeExamBEM.Passed.Value ? "сдан" : "не сдан") : "");
                            ExcelHelper.AddRows(sheet, headerRowNum, 1, headerRowNum, ExcelHelper.XL_MAXCOLUMN);
                            headerRowNum++;
                            rowMerge = headerRowNum;
                        }

                        // C(БЭ) is matched by its full type name. It adds the machine-operation
                        // phrase to buf only if no earlier block has.
                        ExamineeExam examineeExamCBE = exams.Where(x => x.TypeExam.Name == "C (Безопасная эксплуатация)").FirstOrDefault();
                        if (examineeExamCBE != null) {
                            if (!stealingFirst) {
                                stealingFirst = true;
                                buf          += "правила безопасной эксплуатации машин";
                            }
                            // The short form "C(БЭ)" is used in allCat, the label and str.
                            allCat           += String.IsNullOrEmpty(allCat) ? "C(БЭ)" : ", C(БЭ)";
                            questionColumnsMax = 8;
                            object[,] rowValues;
                            rowValues = new object[columnMerge, ExcelHelper.XL_MAXCOLUMN];
                            for (int i = 0; i < columnMerge; i++) {
                                ExcelHelper.AddRows(sheet, headerRowNum, 1, headerRowNum, ExcelHelper.XL_MAXCOLUMN);
                                if (i == 0) {
                                    rowValues[i, 0] = "Категория C(БЭ)";
                                    rowValues[i, 1] = "Вопросы";
                                    // Column walk identical to B(БЭ): eight questions, merges
                                    // ending with 15–18 and 19–22.
                                    for (int col = firstColumnMerge - 1, num = 1; num < questionColumnsMax + 1 && col < ExcelHelper.XL_MAXCOLUMN; col += 2, num++) {
                                        rowValues[i, col] = num;
                                        if (num == questionColumnsMax - 1 || num == questionColumnsMax)
                                        {
                                            ExcelHelper.MergeCells(sheet, col + 1, headerRowNum, col + 4, headerRowNum, true);
                                            col += 2;
                                        }
                                        else
                                        {
                                            ExcelHelper.MergeCells(sheet, col + 1, headerRowNum, col + 2, headerRowNum, true);
                                        }
                                        
                                    }
                                }
                                else if (i == 1) {
                                    rowValues[i, 1] = "Ответы экзаменуемого";
                                    if (!String.IsNullOrEmpty(examineeExamCBE.Answers)) {
                                        // Eight entries are read. A shorter answer string throws
                                        // when num exceeds its length.
                                        string[] ans = examineeExamCBE.Answers.Split(new[] {"#"}, StringSplitOptions.RemoveEmptyEntries);
                                        for (int fColumn = firstColumnMerge - 1, num = 1; num < questionColumnsMax + 1 && fColumn < ExcelHelper.XL_MAXCOLUMN; fColumn += 2, num++) {
                                            rowValues[i, fColumn] = (ans[num - 1] != "НЕТ ОТВЕТА") ? ans[num - 1] : "-";
                                            if (num == questionColumnsMax - 1 || num == questionColumnsMax)
                                            {
                                                ExcelHelper.MergeCells(sheet, fColumn + 1, headerRowNum, fColumn + 4, headerRowNum, true);
                                                fColumn += 2;
                                            }
                                            else
                                            {
                                                ExcelHelper.MergeCells(sheet, fColumn + 1, headerRowNum, fColumn + 2, headerRowNum, true);
                                            }
                                        }
                                    }
                                    else {
                                        for (int fColumn = firstColumnMerge - 1, num = 1; num < questionColumnsMax + 1 && fColumn < ExcelHelper.XL_MAXCOLUMN; fColumn += 2, num++) {
                                            if (num == questionColumnsMax - 1 || num == questionColumnsMax)
                                            {
                                                ExcelHelper.MergeCells(sheet, fColumn + 1, headerRowNum, fColumn + 4, headerRowNum, true);
                                                fColumn += 2;
                                            }
                                            else
                                            {
                                                ExcelHelper.MergeCells(sheet, fColumn + 1, headerRowNum, fColumn + 2, headerRowNum, true);
                                            }
                                        }
                                    }
                                    
                                }
                                else {
                                    rowValues[i, 1] = "Правильные ответы";
                                    if (!String.IsNullOrEmpty(examineeExamCBE.RightAnswers)) {
                                        string[] ans = examineeExamCBE.RightAnswers.Split(new[] {"#"}, StringSplitOptions.RemoveEmptyEntries);
                                        for (int fColumn = firstColumnMerge - 1, num = 1; num < questionColumnsMax + 1 && fColumn < ExcelHelper.XL_MAXCOLUMN; fColumn += 2, num++) {
                                            rowValues[i, fColumn] = ans[num - 1];
                                            if (num == questionColumnsMax - 1 || num == questionColumnsMax)
                                            {
                                                ExcelHelper.MergeCells(sheet, fColumn + 1, headerRowNum, fColumn + 4, headerRowNum, true);
                                                fColumn += 2;
                                            }
                                            else
                                            {
                                                ExcelHelper.MergeCells(sheet, fColumn + 1, headerRowNum, fColumn + 2, headerRowNum, true);
                                            }
                                        }
                                    }
                                    else {
                                        for (int fColumn = firstColumnMerge - 1, num = 1; num < questionColumnsMax + 1 && fColumn < ExcelHelper.XL_MAXCOLUMN; fColumn += 2, num++) {
                                            if (num == questionColumnsMax - 1 || num == questionColumnsMax)
                                            {
                                                ExcelHelper.MergeCells(sheet, fColumn + 1, headerRowNum, fColumn + 4, headerRowNum, true);
                                                fColumn += 2;
                                            }
                                            else
                                            {
                                                ExcelHelper.MergeCells(sheet, fColumn + 1, headerRowNum, fColumn + 2, headerRowNum, true);
                                            }
                                        }
                                    }
                                }
                                headerRowNum++;
                            }
                            ExcelHelper.MakeTableAtRange(sheet, rowMerge, ExcelHelper.XL_FIRST_COLUMN, headerRowNum - 1, ExcelHelper.XL_MAXCOLUMN, false, true);
                            ExcelHelper.SetCellValues(sheet, rowMerge, ExcelHelper.XL_FIRST_COLUMN, headerRowNum - 1, ExcelHelper.XL_MAXCOLUMN, rowValues);
                            ExcelHelper.MergeCells(sheet, ExcelHelper.XL_FIRST_COLUMN, rowMerge, ExcelHelper.XL_FIRST_COLUMN, headerRowNum - 1, true);
                            // The separator rule keeps str a single comma-separated line
                            // regardless of which earlier blocks were printed.
                            str += String.IsNullOrEmpty(str) ? "C(БЭ)-" : ", C(БЭ)-";
                            if (examineeExamCBE.HandMadePassed.HasValue) str += (examineeExamCBE.HandMadePassed.Value ? "сдан" : "не сдан");
                            else str                             += (examineeExamCBE.Passed.HasValue ? (examineeExamCBE.Passed.Value ? "сдан" : "не сдан") : "");
                            ExcelHelper.AddRows(sheet, headerRowNum, 1, headerRowNum, ExcelHelper.XL_MAXCOLUMN);
                            headerRowNum++;
                            rowMerge = headerRowNum;
                        }

                        // C(ЭМ), like the other ЭМ blocks, does not touch buf. Printing only C(ЭМ)
                        // leaves the subject cell empty.
                        ExamineeExam examineeExamCEM = exams.Where(x => x.TypeExam.Name == "C (Эксплуатация машин)").FirstOrDefault();
                        if (examineeExamCEM != null) {
                            // A record with C(БЭ) and C(ЭМ) gives "C(БЭ), C(ЭМ)" in that order,
                            // because the lookups run in fixed order.
                            allCat           += String.IsNullOrEmpty(allCat) ? "C(ЭМ)" : ", C(ЭМ)";
                            questionColumnsMax = 8;
                            object[,] rowValues;
                            rowValues = new object[columnMerge, ExcelHelper.XL_MAXCOLUMN];
                            for (int i = 0; i < columnMerge; i++) {
                                ExcelHelper.AddRows(sheet, headerRowNum, 1, headerRowNum, ExcelHelper.XL_MAXCOLUMN);
                                if (i == 0) {
                                    rowValues[i, 0] = "Категория C(ЭМ)";
                                    rowValues[i, 1] = "Вопросы";
                                    for (int col = firstColumnMerge - 1, num = 1; num < questionColumnsMax + 1 && col < ExcelHelper.XL_MAXCOLUMN; col += 2, num++) {
                                        rowValues[i, col] = num;
                                        if (num == questionColumnsMax - 1 || num == questionColumnsMax)
                                        {
                                            ExcelHelper.MergeCells(sheet, col + 1, headerRowNum, col + 4, headerRowNum, true);
                                            col += 2;
                                        }
                                        else
                                        {
                                            ExcelHelper.MergeCells(sheet, col + 1, headerRowNum, col + 2, headerRowNum, true);
                                        }
                                        
                                    }
                                }
                                else if (i == 1) {
                                    rowValues[i, 1] = "Ответы экзаменуемого";
                                    if (!String.IsNullOrEmpty(examineeExamCEM.Answers)) {
                                        // Answers go to slots 2…14 and 18, eight entries in all.
                                        string[] ans = examineeExamCEM.Answers.Split(new[] {"#"}, StringSplitOptions.RemoveEmptyEntries);
                                        for (int fColumn = firstColumnMerge - 1, num = 1; num < questionColumnsMax + 1 && fColumn < ExcelHelper.XL_MAXCOLUMN; fColumn += 2, num++) {
                                            rowValues[i, fColumn] = (ans[num - 1] != "НЕТ ОТВЕТА") ? ans[num - 1] : "-";
                                            if (num == questionColumnsMax - 1 || num == questionColumnsMax)
                                            {
                                                ExcelHelper.MergeCells(sheet, fColumn + 1, headerRowNum, fColumn + 4, headerRowNum, true);
                                                fColumn += 2;
                                            }
                                            else
                                            {
                                                ExcelHelper.MergeCells(sheet, fColumn + 1, headerRowNum, fColumn + 2, headerRowNum, true);
                                            }
                                        }
                                    }
                                    else {
                                        for (int fColumn = firstColumnMerge - 1, num = 1; num < questionColumnsMax + 1 && fColumn < ExcelHelper.XL_MAXCOLUMN; fColumn += 2, num++) {
                                            if (num == questionColumnsMax - 1 || num == questionColumnsMax)
                                            {
                                                ExcelHelper.MergeCells(sheet, fColumn + 1, headerRowNum, fColumn + 4, headerRowNum, true);
                                                fColumn += 2;
                                            }
                                            else
                                            {
                                                ExcelHelper.MergeCells(sheet, fColumn + 1, headerRowNum, fColumn + 2, headerRowNum, true);
                                            }
                                        }
                                    }
                                }
                                else {
                                    rowValues[i, 1] = "Правильные ответы";
                                    if (!String.IsNullOrEmpty(examineeExamCEM.RightAnswers)) {
                                        string[] ans = examineeExamCEM.RightAnswers.Split(new[] {"#"}, StringSplitOptions.RemoveEmptyEntries);
                                        for (int fColumn = firstColumnMerge - 1, num = 1; num < questionColumnsMax + 1 && fColumn < ExcelHelper.XL_MAXCOLUMN; fColumn += 2, num++) {
                                            rowValues[i, fColumn] = ans[num - 1];
                                            if (num == questionColumnsMax - 1 || num == questionColumnsMax)
                                            {
                                                ExcelHelper.MergeCells(sheet, fColumn + 1, headerRowNum, fColumn + 4, headerRowNum, true);
                                                fColumn += 2;
                                            }
                                            else
                                            {
                                                ExcelHelper.MergeCells(sheet, fColumn + 1, headerRowNum, fColumn + 2, headerRowNum, true);
                                            }
                                        }
                                    }
                                    else {
                                        for (int fColumn = firstColumnMerge - 1, num = 1; num < questionColumnsMax + 1 && fColumn < ExcelHelper.XL_MAXCOLUMN; fColumn += 2, num++) {
                                            if (num == questionColumnsMax - 1 || num == questionColumnsMax)
                                            {
                                                ExcelHelper.MergeCells(sheet, fColumn + 1, headerRowNum, fColumn + 4, headerRowNum, true);
                                                fColumn += 2;
                                            }
                                            else
                                            {
                                                ExcelHelper.MergeCells(sheet, fColumn + 1, headerRowNum, fColumn + 2, headerRowNum, true);
                                            }
                                        }
                                    }
                                }
                                headerRowNum++;
                            }
                            ExcelHelper.MakeTableAtRange(sheet, rowMerge, ExcelHelper.XL_FIRST_COLUMN, headerRowNum - 1, ExcelHelper.XL_MAXCOLUMN, false, true);
                            ExcelHelper.SetCellValues(sheet, rowMerge, ExcelHelper.XL_FIRST_COLUMN, headerRowNum - 1, ExcelHelper.XL_MAXCOLUMN, rowValues);
                            ExcelHelper.MergeCells(sheet, ExcelHelper.XL_FIRST_COLUMN, rowMerge, ExcelHelper.XL_FIRST_COLUMN, headerRowNum - 1, true);
                            // The status item uses the short "C(ЭМ)" prefix, with the result word
                            // from HandMadePassed or else Passed.
                            str += String.IsNullOrEmpty(str) ? "C(ЭМ)-" : ", C(ЭМ)-";
                            if (examineeExamCEM.HandMadePassed.HasValue) str += (examineeExamCEM.HandMadePassed.Value ? "сдан" : "не сдан");
                            else str                             += (examineeExamCEM.Passed.HasValue ? (examineeExamCEM.Passed.Value ? "сдан" : "не сдан") : "");
                            ExcelHelper.AddRows(sheet, headerRowNum, 1, headerRowNum, ExcelHelper.XL_MAXCOLUMN);
                            headerRowNum++;
                            rowMerge = headerRowNum;
                        }

                        // D(БЭ) is one of the БЭ blocks that can be the first to add the
                        // machine-operation phrase to buf.
                        ExamineeExam examineeExamDBE = exams.Where(x => x.TypeExam.Name == "D (Безопасная эксплуатация)").FirstOrDefault();
                        if (examineeExamDBE != null) {
                            if (!stealingFirst) {
                                stealingFirst = true;
                                buf          += "правила безопасной эксплуатации машин";
                            }
                            // The short form "D(БЭ)" is appended to allCat, with ", " before it
                            // unless allCat is still empty.
                            allCat           += String.IsNullOrEmpty(allCat) ? "D(БЭ)" : ", D(БЭ)";
                            questionColumnsMax = 8;
                            object[,] rowValues;
                            rowValues = new object[columnMerge, ExcelHelper.XL_MAXCOLUMN];
                            for (int i = 0; i < columnMerge; i++) {
                                ExcelHelper.AddRows(sheet, headerRowNum, 1, headerRowNum, ExcelHelper.XL_MAXCOLUMN);
                                if (i == 0) {
                                    rowValues[i, 0] = "Категория D(БЭ)";
                                    rowValues[i, 1] = "Вопросы";
                                    for (int col = firstColumnMerge - 1, num = 1; num < questionColumnsMax + 1 && col < ExcelHelper.XL_MAXCOLUMN; col += 2, num++) {
                                        rowValues[i, col] = num;
                                        if (num == questionColumnsMax - 1 || num == questionColumnsMax)
                                        {
                                            ExcelHelper.MergeCells(sheet, col + 1, headerRowNum, col + 4, headerRowNum, true);
                                            col += 2;
                                        }
                                        else
                                        {
                                            ExcelHelper.MergeCells(sheet, col + 1, headerRowNum, col + 2, headerRowNum, true);
                                        }
                                        
                                    }
                                }
                                else if (i == 1) {
                                    rowValues[i, 1] = "Ответы экзаменуемого";
                                    if (!String.IsNullOrEmpty(examineeExamDBE.Answers)) {
                                        // Eight answer entries are read into slots 2, 4, 6, 8, 10,
                                        // 12, 14 and 18.
                                        string[] ans = examineeExamDBE.Answers.Split(new[] {"#"}, StringSplitOptions.RemoveEmptyEntries);
                                        for (int fColumn = firstColumnMerge - 1, num = 1; num < questionColumnsMax + 1 && fColumn < ExcelHelper.XL_MAXCOLUMN; fColumn += 2, num++) {
                                            rowValues[i, fColumn] = (ans[num - 1] != "НЕТ ОТВЕТА") ? ans[num - 1] : "-";
                                            if (num == questionColumnsMax - 1 || num == questionColumnsMax)
                                            {
                                                ExcelHelper.MergeCells(sheet, fColumn + 1, headerRowNum, fColumn + 4, headerRowNum, true);
                                                fColumn += 2;
                                            }
                                            else
                                            {
                                                ExcelHelper.MergeCells(sheet, fColumn + 1, headerRowNum, fColumn + 2, headerRowNum, true);
                                            }
                                        }
                                    }
                                    else {
                                        for (int fColumn = firstColumnMerge - 1, num = 1; num < questionColumnsMax + 1 && fColumn < ExcelHelper.XL_MAXCOLUMN; fColumn += 2, num++) {
                                            if (num == questionColumnsMax - 1 || num == questionColumnsMax)
                                            {
                                                ExcelHelper.MergeCells(sheet, fColumn + 1, headerRowNum, fColumn + 4, headerRowNum, true);
                                                fColumn += 2;
                                            }
                                            else
                                            {
                                                ExcelHelper.MergeCells(sheet, fColumn + 1, headerRowNum, fColumn + 2, headerRowNum, true);
                                            }
                                        }
                                    }
                                }
                                else {
                                    rowValues[i, 1] = "Правильные ответы";
                                    if (!String.IsNullOrEmpty(examineeExamDBE.RightAnswers)) {
                                        string[] ans = examineeExamDBE.RightAnswers.Split(new[] {"#"}, StringSplitOptions.RemoveEmptyEntries);
                                        for (int fColumn = firstColumnMerge - 1, num = 1; num < questionColumnsMax + 1 && fColumn < ExcelHelper.XL_MAXCOLUMN; fColumn += 2, num++) {
                                            rowValues[i, fColumn] = ans[num - 1];
                                            if (num == questionColumnsMax - 1 || num == questionColumnsMax)
                                            {
                                                ExcelHelper.MergeCells(sheet, fColumn + 1, headerRowNum, fColumn + 4, headerRowNum, true);
                                                fColumn += 2;
                                            }
                                            else
                                            {
                                                ExcelHelper.MergeCells(sheet, fColumn + 1, headerRowNum, fColumn + 2, headerRowNum, true);
                                            }
                                        }
                                    }
                                    else {
                                        for (int fColumn = firstColumnMerge - 1, num = 1; num < questionColumnsMax + 1 && fColumn < ExcelHelper.XL_MAXCOLUMN; fColumn += 2, num++) {
                                            if (num == questionColumnsMax - 1 || num == questionColumnsMax)
                                            {
                                                ExcelHelper.MergeCells(sheet, fColumn + 1, headerRowNum, fColumn + 4, headerRowNum, true);
                                                fColumn += 2;
                                            }
                                            else
                                            {
                                                ExcelHelper.MergeCells(sheet, fColumn + 1, headerRowNum, fColumn + 2, headerRowNum, true);
                                            }
                                        }
                                    }
                                }
                                headerRowNum++;
                            }
                            ExcelHelper.MakeTableAtRange(sheet, rowMerge, ExcelHelper.XL_FIRST_COLUMN, headerRowNum - 1, ExcelHelper.XL_MAXCOLUMN, false, true);
                            ExcelHelper.SetCellValues(sheet, rowMerge, ExcelHelper.XL_FIRST_COLUMN, headerRowNum - 1, ExcelHelper.XL_MAXCOLUMN, rowValues);
                            ExcelHelper.MergeCells(sheet, ExcelHelper.XL_FIRST_COLUMN, rowMerge, ExcelHelper.XL_FIRST_COLUMN, headerRowNum - 1, true);
                            // The item gets a leading ", " only when str already holds an earlier
                            // category.
                            str += String.IsNullOrEmpty(str) ? "D(БЭ)-" : ", D(БЭ)-";
                            if (examineeExamDBE.HandMadePassed.HasValue) str += (examineeExamDBE.HandMadePassed.Value ? "сдан" : "не сдан");
                            else str                              += (examineeExamDBE.Passed.HasValue ? (examineeExamDBE.Passed.Value ? "сдан" : "не сдан") : "");
                            ExcelHelper.AddRows(sheet, headerRowNum, 1, headerRowNum, ExcelHelper.XL_MAXCOLUMN);
                            headerRowNum++;
                            rowMerge = headerRowNum;
                        }

                        // D(ЭМ) adds only to allCat and str, not to buf, like the other ЭМ blocks.
                        ExamineeExam examineeExamDEM = exams.Where(x => x.TypeExam.Name == "D (Эксплуатация машин)").FirstOrDefault();
                        if (examineeExamDEM != null) {
                            // D(ЭМ) comes after D(БЭ) and before E(БЭ) in the fixed lookup order.
                            allCat           += String.IsNullOrEmpty(allCat) ? "D(ЭМ)" : ", D(ЭМ)";
                            questionColumnsMax = 8;
                            object[,] rowValues;
                            rowValues = new object[columnMerge, ExcelHelper.XL_MAXCOLUMN];
                            for (int i = 0; i < columnMerge; i++) {
                                ExcelHelper.AddRows(sheet, headerRowNum, 1, headerRowNum, ExcelHelper.XL_MAXCOLUMN);
                                if (i == 0) {
                                    rowValues[i, 0] = "Категория D(ЭМ)";
                                    rowValues[i, 1] = "Вопросы";
                                    for (int col = firstColumnMerge - 1, num = 1; num < questionColumnsMax + 1 && col < ExcelHelper.XL_MAXCOLUMN; col += 2, num++) {
                                        rowValues[i, col] = num;
                                        if (num == questionColumnsMax - 1 || num == questionColumnsMax)
                                        {
                                            ExcelHelper.MergeCells(sheet, col + 1, headerRowNum, col + 4, headerRowNum, true);
                                            col += 2;
                                        }
                                        else
                                        {
                                            ExcelHelper.MergeCells(sheet, col + 1, headerRowNum, col + 2, headerRowNum, true);
                                        }
                                        
                                    }
                                }
                                else if (i == 1) {
                                    rowValues[i, 1] = "Ответы экзаменуемого";
                                    if (!String.IsNullOrEmpty(examineeExamDEM.Answers)) {
                                        // The eight entries map onto the same two-wide grid with a
                                        // four-wide final pair.
                                        string[] ans = examineeExamDEM.Answers.Split(new[] {"#"}, StringSplitOptions.RemoveEmptyEntries);
                                        for (int fColumn = firstColumnMerge - 1, num = 1; num < questionColumnsMax + 1 && fColumn < ExcelHelper.XL_MAXCOLUMN; fColumn += 2, num++) {
                                            rowValues[i, fColumn] = (ans[num - 1] != "НЕТ ОТВЕТА") ? ans[num - 1] : "-";
                                            if (num == questionColumnsMax - 1 || num == questionColumnsMax)
                                            {
                                                ExcelHelper.MergeCells(sheet, fColumn + 1, headerRowNum, fColumn + 4, headerRowNum, true);
                                                fColumn += 2;
                                            }
                                            else
                                            {
                                                ExcelHelper.MergeCells(sheet, fColumn + 1, headerRowNum, fColumn + 2, headerRowNum, true);
                                            }
                                        }
                                    }
                                    else {
                                        for (int fColumn = firstColumnMerge - 1, num = 1; num < questionColumnsMax + 1 && fColumn < ExcelHelper.XL_MAXCOLUMN; fColumn += 2, num++) {
                                            if (num == questionColumnsMax - 1 || num == questionColumnsMax)
                                            {
                                                ExcelHelper.MergeCells(sheet, fColumn + 1, headerRowNum, fColumn + 4, headerRowNum, true);
                                                fColumn += 2;
                                            }
                                            else
                                            {
                                                ExcelHelper.MergeCells(sheet, fColumn + 1, headerRowNum, fColumn + 2, headerRowNum, true);
                                            }
                                        }
                                    }
                                }
                                else {
                                    rowValues[i, 1] = "Правильные ответы";
                                    if (!String.IsNullOrEmpty(examineeExamDEM.RightAnswers)) {
                                        string[] ans = examineeExamDEM.RightAnswers.Split(new[] {"#"}, StringSplitOptions.RemoveEmptyEntries);
                                        for (int fColumn = firstColumnMerge - 1, num = 1; num < questionColumnsMax + 1 && fColumn < ExcelHelper.XL_MAXCOLUMN; fColumn += 2, num++) {
                                            rowValues[i, fColumn] = ans[num - 1];
                                            if (num == questionColumnsMax - 1 || num == questionColumnsMax)
                                            {
                                                ExcelHelper.MergeCells(sheet, fColumn + 1, headerRowNum, fColumn + 4, headerRowNum, true);
                                                fColumn += 2;
                                            }
                                            else
                                            {
                                                ExcelHelper.MergeCells(sheet, fColumn + 1, headerRowNum, fColumn + 2, headerRowNum, true);
                                            }
                                        }
                                    }
                                    else {
                                        for (int fColumn = firstColumnMerge - 1, num = 1; num < questionColumnsMax + 1 && fColumn < ExcelHelper.XL_MAXCOLUMN; fColumn += 2, num++) {
                                            if (num == questionColumnsMax - 1 || num == questionColumnsMax)
                                            {
                                                ExcelHelper.MergeCells(sheet, fColumn + 1, headerRowNum, fColumn + 4, headerRowNum, true);
                                                fColumn += 2;
                                            }
                                            else
                                            {
                                                ExcelHelper.MergeCells(sheet, fColumn + 1, headerRowNum, fColumn + 2, headerRowNum, true);
                                            }
                                        }
                                    }
                                }
                                headerRowNum++;
                            }
                            ExcelHelper.MakeTableAtRange(sheet, rowMerge, ExcelHelper.XL_FIRST_COLUMN, headerRowNum - 1, ExcelHelper.XL_MAXCOLUMN, false, true);
                            ExcelHelper.SetCellValues(sheet, rowMerge, ExcelHelper.XL_FIRST_COLUMN, headerRowNum - 1, ExcelHelper.XL_MAXCOLUMN, rowValues);
                            ExcelHelper.MergeCells(sheet, ExcelHelper.XL_FIRST_COLUMN, rowMerge, ExcelHelper.XL_FIRST_COLUMN, headerRowNum - 1, true);
                            // With no result flags set, the item reads just "D(ЭМ)-".
                            str += String.IsNullOrEmpty(str) ? "D(ЭМ)-" : ", D(ЭМ)-";
                            if (examineeExamDEM.HandMadePassed.HasValue) str += (examineeExamDEM.HandMadePassed.Value ? "сдан" : "не сдан");
                            else str                              += (examineeExamDEM.Passed.HasValue ? (examineeExamDEM.Passed.Value ? "сдан" : "не сдан") : "");
                            ExcelHelper.AddRows(sheet, headerRowNum, 1, headerRowNum, ExcelHelper.XL_MAXCOLUMN);
                            headerRowNum++;
                            rowMerge = headerRowNum;
                        }

                        // E(БЭ) adds the machine-operation phrase only if stealingFirst is still
                        // false.
                        ExamineeExam examineeExamEBE = exams.Where(x => x.TypeExam.Name == "E (Безопасная эксплуатация)").FirstOrDefault();
                        if (examineeExamEBE != null) {
                            if (!stealingFirst) {
                                stealingFirst = true;
                                buf          += "правила безопасной эксплуатации машин";
                            }
                            // The short form "E(БЭ)" is appended to allCat.
                            allCat           += String.IsNullOrEmpty(allCat) ? "E(БЭ)" : ", E(БЭ)";
                            questionColumnsMax = 8;
                            object[,] rowValues;
                            rowValues = new object[columnMerge, ExcelHelper.XL_MAXCOLUMN];
                            for (int i = 0; i < columnMerge; i++) {
                                ExcelHelper.AddRows(sheet, headerRowNum, 1, headerRowNum, ExcelHelper.XL_MAXCOLUMN);
                                if (i == 0) {
                                    rowValues[i, 0] = "Категория E(БЭ)";
                                    rowValues[i, 1] = "Вопросы";
                                    for (int col = firstColumnMerge - 1, num = 1; num < questionColumnsMax + 1 && col < ExcelHelper.XL_MAXCOLUMN; col += 2, num++) {
                                        rowValues[i, col] = num;
                                        if (num == questionColumnsMax - 1 || num == questionColumnsMax)
                                        {
                                            ExcelHelper.MergeCells(sheet, col + 1, headerRowNum, col + 4, headerRowNum, true);
                                            col += 2;
                                        }
                                        else
                                        {
                                            ExcelHelper.MergeCells(sheet, col + 1, headerRowNum, col + 2, headerRowNum, true);
                                        }
                                        
                                    }
                                }
                                else if (i == 1) {
                                    rowValues[i, 1] = "Ответы экзаменуемого";
                                    if (!String.IsNullOrEmpty(examineeExamEBE.Answers)) {
                                        // Eight non-empty answers are needed for slots 2 through
                                        // 18.
                                        string[] ans = examineeExamEBE.Answers.Split(new[] {"#"}, StringSplitOptions.RemoveEmptyEntries);
                                        for (int fColumn = firstColumnMerge - 1, num = 1; num < questionColumnsMax + 1 && fColumn < ExcelHelper.XL_MAXCOLUMN; fColumn += 2, num++) {
                                            rowValues[i, fColumn] = (ans[num - 1] != "НЕТ ОТВЕТА") ? ans[num - 1] : "-";
                                            if (num == questionColumnsMax - 1 || num == questionColumnsMax)
                                            {
                                                ExcelHelper.MergeCells(sheet, fColumn + 1, headerRowNum, fColumn + 4, headerRowNum, true);
                                                fColumn += 2;
                                            }
                                            else
                                            {
                                                ExcelHelper.MergeCells(sheet, fColumn + 1, headerRowNum, fColumn + 2, headerRowNum, true);
                                            }
                                        }
                                    }
                                    else {
                                        for (int fColumn = firstColumnMerge - 1, num = 1; num < questionColumnsMax + 1 && fColumn < ExcelHelper.XL_MAXCOLUMN; fColumn += 2, num++) {
                                            if (num == questionColumnsMax - 1 || num == questionColumnsMax)
                                            {
                                                ExcelHelper.MergeCells(sheet, fColumn + 1, headerRowNum, fColumn + 4, headerRowNum, true);
                                                fColumn += 2;
                                            }
                                            else
                                            {
                                                ExcelHelper.MergeCells(sheet, fColumn + 1, headerRowNum, fColumn + 2, headerRowNum, true);
                                            }
                                        }
                                    }
                                }
                                else {
                                    rowValues[i, 1] = "Правильные ответы";
                                    if (!String.IsNullOrEmpty(examineeExamEBE.RightAnswers)) {
                                        string[] ans = examineeExamEBE.RightAnswers.Split(new[] {"#"}, StringSplitOptions.RemoveEmptyEntries);
                                        for (int fColumn = firstColumnMerge - 1, num = 1; num < questionColumnsMax + 1 && fColumn < ExcelHelper.XL_MAXCOLUMN; fColumn += 2, num++) {
                                            rowValues[i, fColumn] = ans[num - 1];
                                            if (num == questionColumnsMax - 1 || num == questionColumnsMax)
                                            {
                                                ExcelHelper.MergeCells(sheet, fColumn + 1, headerRowNum, fColumn + 4, headerRowNum, true);
                                                fColumn += 2;
                                            }
                                            else
                                            {
                                                ExcelHelper.MergeCells(sheet, fColumn + 1, headerRowNum, fColumn + 2, headerRowNum, true);
                                            }
                                        }
                                    }
                                    else {
                                        for (int fColumn = firstColumnMerge - 1, num = 1; num < questionColumnsMax + 1 && fColumn < ExcelHelper.XL_MAXCOLUMN; fColumn += 2, num++) {
                                            if (num == questionColumnsMax - 1 || num == questionColumnsMax)
                                            {
                                                ExcelHelper.MergeCells(sheet, fColumn + 1, headerRowNum, fColumn + 4, headerRowNum, true);
                                                fColumn += 2;
                                            }
                                            else
                                            {
                                                ExcelHelper.MergeCells(sheet, fColumn + 1, headerRowNum, fColumn + 2, headerRowNum, true);
                                            }
                                        }
                                    }
                                }
                                headerRowNum++;
                            }
                            ExcelHelper.MakeTableAtRange(sheet, rowMerge, ExcelHelper.XL_FIRST_COLUMN, headerRowNum - 1, ExcelHelper.XL_MAXCOLUMN, false, true);
                            ExcelHelper.SetCellValues(sheet, rowMerge, ExcelHelper.XL_FIRST_COLUMN, headerRowNum - 1, ExcelHelper.XL_MAXCOLUMN, rowValues);
                            ExcelHelper.MergeCells(sheet, ExcelHelper.XL_FIRST_COLUMN, rowMerge, ExcelHelper.XL_FIRST_COLUMN, headerRowNum - 1, true);
                            // The short prefix "E(БЭ)-" is appended, with a separator when needed.
                            str += String.IsNullOrEmpty(str) ? "E(БЭ)-" : ", E(БЭ)-";
                            if (examineeExamEBE.HandMadePassed.HasValue) str += (examineeExamEBE.HandMadePassed.Value ? "сдан" : "не сдан");
                            else str                              += (examineeExamEBE.Passed.HasValue ? (examineeExamEBE.Passed.Value ? "сдан" : "не сдан") : "");
                            ExcelHelper.AddRows(sheet, headerRowNum, 1, headerRowNum, ExcelHelper.XL_MAXCOLUMN);
                            headerRowNum++;
                            rowMerge = headerRowNum;
                        }

                        // E(ЭМ) writes nothing to buf.
                        ExamineeExam examineeExamEEM = exams.Where(x => x.TypeExam.Name == "E (Эксплуатация машин)").FirstOrDefault();
                        if (examineeExamEEM != null) {
                            // The short form "E(ЭМ)" is appended to allCat after any earlier
                            // items.
                            allCat           += String.IsNullOrEmpty(allCat) ? "E(ЭМ)" : ", E(ЭМ)";
                            questionColumnsMax = 8;
                            object[,] rowValues;
                            rowValues = new object[columnMerge, ExcelHelper.XL_MAXCOLUMN];
                            for (int i = 0; i < columnMerge; i++) {
                                ExcelHelper.AddRows(sheet, headerRowNum, 1, headerRowNum, ExcelHelper.XL_MAXCOLUMN);
                                if (i == 0) {
                                    rowValues[i, 0] = "Категория E(ЭМ)";
                                    rowValues[i, 1] = "Вопросы";
                                    for (int col = firstColumnMerge - 1, num = 1; num < questionColumnsMax + 1 && col < ExcelHelper.XL_MAXCOLUMN; col += 2, num++) {
                                        rowValues[i, col] = num;
                                        if (num == questionColumnsMax - 1 || num == questionColumnsMax)
                                        {
                                            ExcelHelper.MergeCells(sheet, col + 1, headerRowNum, col + 4, headerRowNum, true);
                                            col += 2;
                                        }
                                        else
                                        {
                                            ExcelHelper.MergeCells(sheet, col + 1, headerRowNum, col + 2, headerRowNum, true);
                                        }
                                        
                                    }
                                }
                                else if (i == 1) {
                                    rowValues[i, 1] = "Ответы экзаменуемого";
                                    if (!String.IsNullOrEmpty(examineeExamEEM.Answers)) {
                                        // The usual eight-entry requirement applies, with "НЕТ
                                        // ОТВЕТА" mapped to "-".
                                        string[] ans = examineeExamEEM.Answers.Split(new[] {"#"}, StringSplitOptions.RemoveEmptyEntries);
                                        for (int fColumn = firstColumnMerge - 1, num = 1; num < questionColumnsMax + 1 && fColumn < ExcelHelper.XL_MAXCOLUMN; fColumn += 2, num++) {
                                            rowValues[i, fColumn] = (ans[num - 1] != "НЕТ ОТВЕТА") ? ans[num - 1] : "-";
                                            if (num == questionColumnsMax - 1 || num == questionColumnsMax)
                                            {
                                                ExcelHelper.MergeCells(sheet, fColumn + 1, headerRowNum, fColumn + 4, headerRowNum, true);
                                                fColumn += 2;
                                            }
                                            else
                                            {
                                                ExcelHelper.MergeCells(sheet, fColumn + 1, headerRowNum, fColumn + 2, headerRowNum, true);
                                            }
                                        }
                                    }
                                    else {
                                        for (int fColumn = firstColumnMerge - 1, num = 1; num < questionColumnsMax + 1 && fColumn < ExcelHelper.XL_MAXCOLUMN; fColumn += 2, num++) {
                                            if (num == questionColumnsMax - 1 || num == questionColumnsMax)
                                            {
                                                ExcelHelper.MergeCells(sheet, fColumn + 1, headerRowNum, fColumn + 4, headerRowNum, true);
                                                fColumn += 2;
                                            }
                                            else
                                            {
                                                ExcelHelper.MergeCells(sheet, fColumn + 1, headerRowNum, fColumn + 2, headerRowNum, true);
                                            }
                                        }
                                    }
                                }
                                else {
                                    rowValues[i, 1] = "Правильные ответы";
                                    if (!String.IsNullOrEmpty(examineeExamEEM.RightAnswers)) {
                                        string[] ans = examineeExamEEM.RightAnswers.Split(new[] {"#"}, StringSplitOptions.RemoveEmptyEntries);
                                        for (int fColumn = firstColumnMerge - 1, num = 1; num < questionColumnsMax + 1 && fColumn < ExcelHelper.XL_MAXCOLUMN; fColumn += 2, num++) {
                                            rowValues[i, fColumn] = ans[num - 1];
                                            if (num == questionColumnsMax - 1 || num == questionColumnsMax)
                                            {
                                                ExcelHelper.MergeCells(sheet, fColumn + 1, headerRowNum, fColumn + 4, headerRowNum, true);
                                                fColumn += 2;
                                            }
                                            else
                                            {
                                                ExcelHelper.MergeCells(sheet, fColumn + 1, headerRowNum, fColumn + 2, headerRowNum, true);
                                            }
                                        }
                                    }
                                    else {
                                        for (int fColumn = firstColumnMerge - 1, num = 1; num < questionColumnsMax + 1 && fColumn < ExcelHelper.XL_MAXCOLUMN; fColumn += 2, num++) {
                                            if (num == questionColumnsMax - 1 || num == questionColumnsMax)
                                            {
                                                ExcelHelper.MergeCells(sheet, fColumn + 1, headerRowNum, fColumn + 4, headerRowNum, true);
                                                fColumn += 2;
                                            }
                                            else
                                            {
                                                ExcelHelper.MergeCells(sheet, fColumn + 1, headerRowNum, fColumn + 2, headerRowNum, true);
                                            }
                                        }
                                    }
                                }
                                headerRowNum++;
                            }
                            ExcelHelper.MakeTableAtRange(sheet, rowMerge, ExcelHelper.XL_FIRST_COLUMN, headerRowNum - 1, ExcelHelper.XL_MAXCOLUMN, false, true);
                            ExcelHelper.SetCellValues(sheet, rowMerge, ExcelHelper.XL_FIRST_COLUMN, headerRowNum - 1, ExcelHelper.XL_MAXCOLUMN, rowValues);
                            ExcelHelper.MergeCells(sheet, ExcelHelper.XL_FIRST_COLUMN, rowMerge, ExcelHelper.XL_FIRST_COLUMN, headerRowNum - 1, true);
                            // The status item is built the same way as every other block's.
                            str += String.IsNullOrEmpty(str) ? "E(ЭМ)-" : ", E(ЭМ)-";
                            if (examineeExamEEM.HandMadePassed.HasValue) str += (examineeExamEEM.HandMadePassed.Value ? "сдан" : "не сдан");
                            else str                              += (examineeExamEEM.Passed.HasValue ? (examineeExamEEM.Passed.Value ? "сдан" : "не сдан") : "");
                            ExcelHelper.AddRows(sheet, headerRowNum, 1, headerRowNum, ExcelHelper.XL_MAXCOLUMN);
                            headerRowNum++;
                            rowMerge = headerRowNum;
                        }

                        // F(БЭ) is the last block that can add the machine-operation phrase. If
                        // only ЭМ, ТМ and ПДД blocks print, the phrase never appears.
                        ExamineeExam examineeExamFBE = exams.Where(x => x.TypeExam.Name == "F (Безопасная эксплуатация)").FirstOrDefault();
                        if (examineeExamFBE != null) {
                            if (!stealingFirst) {
                                stealingFirst = true;
                                buf          += "правила безопасной эксплуатации машин";
                            }
                            // The short form "F(БЭ)" is appended to allCat.
                            allCat           += String.IsNullOrEmpty(allCat) ? "F(БЭ)" : ", F(БЭ)";
                            questionColumnsMax = 8;
                            object[,] rowValues;
                            rowValues = new object[columnMerge, ExcelHelper.XL_MAXCOLUMN];
                            for (int i = 0; i < columnMerge; i++) {
                                ExcelHelper.AddRows(sheet, headerRowNum, 1, headerRowNum, ExcelHelper.XL_MAXCOLUMN);
                                if (i == 0) {
                                    rowValues[i, 0] = "Категория F(БЭ)";
                                    rowValues[i, 1] = "Вопросы";
                                    for (int col = firstColumnMerge - 1, num = 1; num < questionColumnsMax + 1 && col < ExcelHelper.XL_MAXCOLUMN; col += 2, num++) {
                                        rowValues[i, col] = num;
                                        if (num == questionColumnsMax - 1 || num == questionColumnsMax)
                                        {
                                            ExcelHelper.MergeCells(sheet, col + 1, headerRowNum, col + 4, headerRowNum, true);
                                            col += 2;
                                        }
                                        else
                                        {
                                            ExcelHelper.MergeCells(sheet, col + 1, headerRowNum, col + 2, headerRowNum, true);
                                        }
                                        
                                    }
                                }
                                else if (i == 1) {
                                    rowValues[i, 1] = "Ответы экзаменуемого";
                                    if (!String.IsNullOrEmpty(examineeExamFBE.Answers)) {
                                        // Eight entries go into the two-wide grid with the widened
                                        // last pair.
                                        string[] ans = examineeExamFBE.Answers.Split(new[] {"#"}, StringSplitOptions.RemoveEmptyEntries);
                                        for (int fColumn = firstColumnMerge - 1, num = 1; num < questionColumnsMax + 1 && fColumn < ExcelHelper.XL_MAXCOLUMN; fColumn += 2, num++) {
                                            rowValues[i, fColumn] = (ans[num - 1] != "НЕТ ОТВЕТА") ? ans[num - 1] : "-";
                                            if (num == questionColumnsMax - 1 || num == questionColumnsMax)
                                            {
                                                ExcelHelper.MergeCells(sheet, fColumn + 1, headerRowNum, fColumn + 4, headerRowNum, true);
                                                fColumn += 2;
                                            }
                                            else
                                            {
                                                ExcelHelper.MergeCells(sheet, fColumn + 1, headerRowNum, fColumn + 2, headerRowNum, true);
                                            }
                                        }
                                    }
                                    else {
                                        for (int fColumn = firstColumnMerge - 1, num = 1; num < questionColumnsMax + 1 && fColumn < ExcelHelper.XL_MAXCOLUMN; fColumn += 2, num++) {
                                            if (num == questionColumnsMax - 1 || num == questionColumnsMax)
                                            {
                                                ExcelHelper.MergeCells(sheet, fColumn + 1, headerRowNum, fColumn + 4, headerRowNum, true);
                                                fColumn += 2;
                                            }
                                            else
                                            {
                                                ExcelHelper.MergeCells(sheet, fColumn + 1, headerRowNum, fColumn + 2, headerRowNum, true);
                                            }
                                        }
                                    }
                                }
                                else {
                                    rowValues[i, 1] = "Правильные ответы";
                                    if (!String.IsNullOrEmpty(examineeExamFBE.RightAnswers)) {
                                        string[] ans = examineeExamFBE.RightAnswers.Split(new[] {"#"}, StringSplitOptions.RemoveEmptyEntries);
                                        for (int fColumn = firstColumnMerge - 1, num = 1; num < questionColumnsMax + 1 && fColumn < ExcelHelper.XL_MAXCOLUMN; fColumn += 2, num++) {
                                            rowValues[i, fColumn] = ans[num - 1];
                                            if (num == questionColumnsMax - 1 || num == questionColumnsMax)
                                            {
                                                ExcelHelper.MergeCells(sheet, fColumn + 1, headerRowNum, fColumn + 4, headerRowNum, true);
                                                fColumn += 2;
                                            }
                                            else
                                            {
                                                ExcelHelper.MergeCells(sheet, fColumn + 1, headerRowNum, fColumn + 2, headerRowNum, true);
                                            }
                                        }
                                    }
                                    else {
                                        for (int fColumn = firstColumnMerge - 1, num = 1; num < questionColumnsMax + 1 && fColumn < ExcelHelper.XL_MAXCOLUMN; fColumn += 2, num++) {
                                            if (num == questionColumnsMax - 1 || num == questionColumnsMax)
                                            {
                                                ExcelHelper.MergeCells(sheet, fColumn + 1, headerRowNum, fColumn + 4, headerRowNum, true);
                                                fColumn += 2;
                                            }
                                            else
                                            {
                                                ExcelHelper.MergeCells(sheet, fColumn + 1, headerRowNum, fColumn + 2, headerRowNum, true);
                                            }
                                        }
                                    }
                                }
                                headerRowNum++;
                            }
                            ExcelHelper.MakeTableAtRange(sheet, rowMerge, ExcelHelper.XL_FIRST_COLUMN, headerRowNum - 1, ExcelHelper.XL_MAXCOLUMN, false, true);
                            ExcelHelper.SetCellValues(sheet, rowMerge, ExcelHelper.XL_FIRST_COLUMN, headerRowNum - 1, ExcelHelper.XL_MAXCOLUMN, rowValues);
                            ExcelHelper.MergeCells(sheet, ExcelHelper.XL_FIRST_COLUMN, rowMerge, ExcelHelper.XL_FIRST_COLUMN, headerRowNum - 1, true);
                            // The short prefix "F(БЭ)-" is appended to str.
                            str += String.IsNullOrEmpty(str) ? "F(БЭ)-" : ", F(БЭ)-";
                            if (examineeExamFBE.HandMadePassed.HasValue) str += (examineeExamFBE.HandMadePassed.Value ? "сдан" : "не сдан");
                            else str                              += (examineeExamFBE.Passed.HasValue ? (examineeExamFBE.Passed.Value ? "сдан" : "не сдан") : "");
                            ExcelHelper.AddRows(sheet, headerRowNum, 1, headerRowNum, ExcelHelper.XL_MAXCOLUMN);
                            headerRowNum++;
                            rowMerge = headerRowNum;
                        }

                        // F(ЭМ) uses its own layout: fifteen questions, one column each for the
                        // first ten and two columns each for the rest.
                        ExamineeExam examineeExamFEM = exams.Where(x => x.TypeExam.Name == "F (Эксплуатация машин)").FirstOrDefault();
                        if (examineeExamFEM != null) {
                            allCat           += String.IsNullOrEmpty(allCat) ? "F(ЭМ)" : ", F(ЭМ)";
                            // Fifteen questions. This and ПДД's twenty are the only counts above
                            // ten, so this is the only layout whose widths change after question
                            // 10.
                            questionColumnsMax = 15;
                            object[,] rowValues;
                            rowValues = new object[columnMerge, ExcelHelper.XL_MAXCOLUMN];
                            for (int i = 0; i < columnMerge; i++) {
                                ExcelHelper.AddRows(sheet, headerRowNum, 1, headerRowNum, ExcelHelper.XL_MAXCOLUMN);
                                if (i == 0) {
                                    rowValues[i, 0] = "Категория F(ЭМ)";
                                    rowValues[i, 1] = "Вопросы";
                                    // col starts at 2 and steps by 1, so questions 1–10 take slots
                                    // 2–11. From question 11 the body adds one more, giving slots
                                    // 12, 14, 16, 18 and 20. Merges run from 3–3 to 12–12 and then
                                    // 13–14, 15–16, 17–18, 19–20 and 21–22.
                                    for (int col = firstColumnMerge - 1, num = 1; num < questionColumnsMax + 1 && col < ExcelHelper.XL_MAXCOLUMN; col++, num++) {
                                        rowValues[i, col] = num;
                                        // Only questions 11–15 get two-column merges. For
                                        // questions 1–10 the merge gets the same start and end
                                        // column, which is a one-column range.
                                        if (num > 10)
                                        {
                                            ExcelHelper.MergeCells(sheet, col + 1, headerRowNum, col + 2, headerRowNum, true);
                                            // This extra step, together with the loop's own step,
                                            // moves col by two after each two-wide question.
                                            col++;
                                        }
                                        else ExcelHelper.MergeCells(sheet, col + 1, headerRowNum, col + 1, headerRowNum, true);
                                    }
                                }
                                else if (i == 1) {
                                    rowValues[i, 1] = "Ответы экзаменуемого";
                                    if (!String.IsNullOrEmpty(examineeExamFEM.Answers)) {
                                        string[] ans = examineeExamFEM.Answers.Split(new[] {"#"}, StringSplitOptions.RemoveEmptyEntries);
                                        // Fifteen non-empty entries are needed. Answers 1–10 fill
                                        // slots 2–11 and answers 11–15 fill slots 12–20 in steps
                                        // of two.
                                        for (int fColumn = firstColumnMerge - 1, num = 1; num < questionColumnsMax + 1 && fColumn < ExcelHelper.XL_MAXCOLUMN; fColumn++, num++) {
                                            rowValues[i, fColumn] = (ans[num - 1] != "НЕТ ОТВЕТА") ? ans[num - 1] : "-";
                                            // The same num > 10 test as in the number row keeps
                                            // each answer under its question number.
                                            if (num > 10) {
                                                ExcelHelper.MergeCells(sheet, fColumn + 1, headerRowNum, fColumn + 2, headerRowNum, true);
                                                fColumn++;
                                            }
                                            else ExcelHelper.MergeCells(sheet, fColumn + 1, headerRowNum, fColumn + 1, headerRowNum, true);
                                        }
                                    }
                                    else {
                                        for (int fColumn = firstColumnMerge - 1, num = 1; num < questionColumnsMax + 1 && fColumn < ExcelHelper.XL_MAXCOLUMN; fColumn++, num++) {
                                            if (num > 10) {
                                                ExcelHelper.MergeCells(sheet, fColumn + 1, headerRowNum, fColumn + 2, headerRowNum, true);
                                                fColumn++;
                                            }
                                            else ExcelHelper.MergeCells(sheet, fColumn + 1, headerRowNum, fColumn + 1, headerRowNum, true);
                                        }
                                    }
                                }
                                else {
                                    rowValues[i, 1] = "Правильные ответы";
                                    if (!String.IsNullOrEmpty(examineeExamFEM.RightAnswers)) {
                                        // Right answers use the same single-then-double column
                                        // pattern.
                                        string[] ans = examineeExamFEM.RightAnswers.Split(new[] {"#"}, StringSplitOptions.RemoveEmptyEntries);
                                        for (int fColumn = firstColumnMerge - 1, num = 1; num < questionColumnsMax + 1 && fColumn < ExcelHelper.XL_MAXCOLUMN; fColumn++, num++) {
                                            rowValues[i, fColumn] = ans[num - 1];
                                            if (num > 10)
                                            {
                                                ExcelHelper.MergeCells(sheet, fColumn + 1, headerRowNum, fColumn + 2, headerRowNum, true);
                                                fColumn++;
                                            }
                                            else ExcelHelper.MergeCells(sheet, fColumn + 1, headerRowNum, fColumn + 1, headerRowNum, true);
                                        }
                                    }
                                    else {
                                        for (int fColumn = firstColumnMerge - 1, num = 1; num < questionColumnsMax + 1 && fColumn < ExcelHelper.XL_MAXCOLUMN; fColumn++, num++) {
                                            if (num > 10)
                                            {
                                                ExcelHelper.MergeCells(sheet, fColumn + 1, headerRowNum, fColumn + 2, headerRowNum, true);
                                                fColumn++;
                                            }
                                            else ExcelHelper.MergeCells(sheet, fColumn + 1, headerRowNum, fColumn + 1, headerRowNum, true);
                                        }
                                    }
                                }
                                headerRowNum++;
                            }
                            ExcelHelper.MakeTableAtRange(sheet, rowMerge, ExcelHelper.XL_FIRST_COLUMN, headerRowNum - 1, ExcelHelper.XL_MAXCOLUMN, false, true);
                            ExcelHelper.SetCellValues(sheet, rowMerge, ExcelHelper.XL_FIRST_COLUMN, headerRowNum - 1, ExcelHelper.XL_MAXCOLUMN, rowValues);
                            ExcelHelper.MergeCells(sheet, ExcelHelper.XL_FIRST_COLUMN, rowMerge, ExcelHelper.XL_FIRST_COLUMN, headerRowNum - 1, true);
                            // F(ЭМ) does not change buf, but it always adds its item to str.
                            str += String.IsNullOrEmpty(str) ? "F(ЭМ)-" : ", F(ЭМ)-";
                            if (examineeExamFEM.HandMadePassed.HasValue) str += (examineeExamFEM.HandMadePassed.Value ? "сдан" : "не сдан");
                            else str                              += (examineeExamFEM.Passed.HasValue ? (examineeExamFEM.Passed.Value ? "сдан" : "не сдан") : "");
                            ExcelHelper.AddRows(sheet, headerRowNum, 1, headerRowNum, ExcelHelper.XL_MAXCOLUMN);
                            headerRowNum++;
                            rowMerge = headerRowNum;
                        }

                        // ТМ is matched by its exact short name and, like the ЭМ blocks, leaves
                        // buf and stealingFirst unchanged.
                        ExamineeExam examineeExamTM = exams.Where(x => x.TypeExam.Name == "ТМ").FirstOrDefault();
                        if (examineeExamTM != null) {
                            allCat           += String.IsNullOrEmpty(allCat) ? "ТМ" : ", ТМ";
                            // Ten questions at two columns each, with no widened final questions.
                            questionColumnsMax = 10;
                            object[,] rowValues;
                            rowValues = new object[columnMerge, ExcelHelper.XL_MAXCOLUMN];
                            for (int i = 0; i < columnMerge; i++) {
                                ExcelHelper.AddRows(sheet, headerRowNum, 1, headerRowNum, ExcelHelper.XL_MAXCOLUMN);
                                if (i == 0) {
                                    rowValues[i, 0] = "Категория ТМ";
                                    rowValues[i, 1] = "Вопросы";
                                    // Slots are 2, 4, …, 20 and merges are 3–4 through 21–22, the
                                    // same right edge as the eight-question two-wide layouts.
                                    for (int col = firstColumnMerge - 1, num = 1; num < questionColumnsMax + 1 && col < ExcelHelper.XL_MAXCOLUMN; col += 2, num++) {
                                        rowValues[i, col] = num;
                                        ExcelHelper.MergeCells(sheet, col + 1, headerRowNum, col + 2, headerRowNum, true);
                                    }
                                }
                                else if (i == 1) {
                                    rowValues[i, 1] = "Ответы экзаменуемого";
                                    if (!String.IsNullOrEmpty(examineeExamTM.Answers)) {
                                        // Ten non-empty entries are required. Answer 10 lands in
                                        // slot 20.
                                        string[] ans = examineeExamTM.Answers.Split(new[] {"#"}, StringSplitOptions.RemoveEmptyEntries);
                                        for (int fColumn = firstColumnMerge - 1, num = 1; num < questionColumnsMax + 1 && fColumn < ExcelHelper.XL_MAXCOLUMN; fColumn += 2, num++) {
                                            rowValues[i, fColumn] = (ans[num - 1] != "НЕТ ОТВЕТА") ? ans[num - 1] : "-";
                                            ExcelHelper.MergeCells(sheet, fColumn + 1, headerRowNum, fColumn + 2, headerRowNum, true);
                                        }
                                    }
                                    else {
                                        for (int fColumn = firstColumnMerge - 1, num = 1; num < questionColumnsMax + 1 && fColumn < ExcelHelper.XL_MAXCOLUMN; fColumn += 2, num++) {
                                            ExcelHelper.MergeCells(sheet, fColumn + 1, headerRowNum, fColumn + 2, headerRowNum, true);
                                        }
                                    }
                                }
                                else {
                                    rowValues[i, 1] = "Правильные ответы";
                                    if (!String.IsNullOrEmpty(examineeExamTM.RightAnswers)) {
                                        // Right answers follow the same ten slots. An empty
                                        // RightAnswers leaves only the merges.
                                        string[] ans = examineeExamTM.RightAnswers.Split(new[] {"#"}, StringSplitOptions.RemoveEmptyEntries);
                                        for (int fColumn = firstColumnMerge - 1, num = 1; num < questionColumnsMax + 1 && fColumn < ExcelHelper.XL_MAXCOLUMN; fColumn += 2, num++) {
                                            rowValues[i, fColumn] = ans[num - 1];
                                            ExcelHelper.MergeCells(sheet, fColumn + 1, headerRowNum, fColumn + 2, headerRowNum, true);
                                        }
                                    }
                                    else {
                                        for (int fColumn = firstColumnMerge - 1, num = 1; num < questionColumnsMax + 1 && fColumn < ExcelHelper.XL_MAXCOLUMN; fColumn += 2, num++) {
                                            ExcelHelper.MergeCells(sheet, fColumn + 1, headerRowNum, fColumn + 2, headerRowNum, true);
                                        }
                                    }
                                }
                                headerRowNum++;
                            }
                            ExcelHelper.MakeTableAtRange(sheet, rowMerge, ExcelHelper.XL_FIRST_COLUMN, headerRowNum - 1, ExcelHelper.XL_MAXCOLUMN, false, true);
                            ExcelHelper.SetCellValues(sheet, rowMerge, ExcelHelper.XL_FIRST_COLUMN, headerRowNum - 1, ExcelHelper.XL_MAXCOLUMN, rowValues);
                            ExcelHelper.MergeCells(sheet, ExcelHelper.XL_FIRST_COLUMN, rowMerge, ExcelHelper.XL_FIRST_COLUMN, headerRowNum - 1, true);
                            // Even a record with ТМ alone gets a status item, "ТМ-" plus the
                            // result.
                            str += String.IsNullOrEmpty(str) ? "ТМ-" : ", ТМ-";
                            if (examineeExamTM.HandMadePassed.HasValue) str += (examineeExamTM.HandMadePassed.Value ? "сдан" : "не сдан");
                            else str                              += (examineeExamTM.Passed.HasValue ? (examineeExamTM.Passed.Value ? "сдан" : "не сдан") : "");
                            ExcelHelper.AddRows(sheet, headerRowNum, 1, headerRowNum, ExcelHelper.XL_MAXCOLUMN);
                            headerRowNum++;
                            rowMerge = headerRowNum;
                        }

                        // ПДД is the last lookup, so its block is always the lowest on the sheet.
                        ExamineeExam examineeExamPDD = exams.Where(x => x.TypeExam.Name == "ПДД").FirstOrDefault();
                        if (examineeExamPDD != null) {
                            // The traffic-rules phrase is the only text added to buf without
                            // stealingFirst. It gets ", " only when the machine-operation phrase
                            // is already present.
                            buf += String.IsNullOrEmpty(buf) ? "правила дорожного движения" : ", правила дорожного движения";
                            // The short form "ПДД" is appended to allCat last.
                            allCat += String.IsNullOrEmpty(allCat) ? "ПДД" : ", ПДД";
                            // Twenty questions, one column each, with no merges inside the rows.
                            questionColumnsMax = 20;
                            object[,] rowValues;
                            // Only this block sizes rowValues to questionColumnsMax + 2 = 22
                            // columns: slot 0 for the label, slot 1 for the caption, and slots
                            // 2–21 for questions 1–20. SetCellValues still receives a range
                            // reaching XL_MAXCOLUMN.
                            rowValues = new object[columnMerge, questionColumnsMax + 2];
                            for (int i = 0; i < columnMerge; i++) {
                                // Rows are added the same way as in the other blocks, but nothing
                                // is merged, so each question keeps a single cell.
                                ExcelHelper.AddRows(sheet, headerRowNum, 1, headerRowNum, ExcelHelper.XL_MAXCOLUMN);
                                if (i == 0) {
                                    rowValues[i, 0] = "Категория ПДД";
                                    rowValues[i, 1] = "Вопросы";
                                    // Here num is zero-based: slot num + 2 gets question number
                                    // num + 1, so question 20 sits in slot 21.
                                    for (int num = 0; num < questionColumnsMax; num++) {
                                        rowValues[i, num + 2] = num + 1;
                                    }
                                }
                                else if (i == 1) {
                                    rowValues[i, 1] = "Ответы экзаменуемого";
                                    if (!String.IsNullOrEmpty(examineeExamPDD.Answers)) {
                                        // Twenty non-empty entries are required. These loops have
                                        // no XL_MAXCOLUMN bound, because the array width is fixed
                                        // at 22.
                                        string[] ans = examineeExamPDD.Answers.Split(new[] {"#"}, StringSplitOptions.RemoveEmptyEntries);
                                        for (int num = 0; num < questionColumnsMax; num++) {
                                            // ans[num] is indexed directly, with no offset, since
                                            // num starts at 0.
                                            rowValues[i, num + 2] = (ans[num] != "НЕТ ОТВЕТА") ? ans[num] : "-";
                                        }
                                    }
                                }
                                else {
                                    rowValues[i, 1] = "Правильные ответы";
                                    if (!String.IsNullOrEmpty(examineeExamPDD.RightAnswers)) {
                                        // Right answers fill slots 2–21. There is no else branch,
                                        // because this layout has no merges to keep when the
                                        // string is empty.
                                        string[] ans = examineeExamPDD.RightAnswers.Split(new[] {"#"}, StringSplitOptions.RemoveEmptyEntries);
                                        for (int num = 0; num < questionColumnsMax; num++) {
                                            rowValues[i, num + 2] = ans[num];
                                        }
                                    }
                                }
                                headerRowNum++;
                            }
                            // The table and label merge still cover three rows from rowMerge, even
                            // though the rows carry no inner merges.
                            ExcelHelper.MakeTableAtRange(sheet, rowMerge, ExcelHelper.XL_FIRST_COLUMN, headerRowNum - 1, ExcelHelper.XL_MAXCOLUMN, false, true);
                            ExcelHelper.SetCellValues(sheet, rowMerge, ExcelHelper.XL_FIRST_COLUMN, headerRowNum - 1, ExcelHelper.XL_MAXCOLUMN, rowValues);
                            ExcelHelper.MergeCells(sheet, ExcelHelper.XL_FIRST_COLUMN, rowMerge, ExcelHelper.XL_FIRST_COLUMN, headerRowNum - 1, true);
                            // ПДД is always the last item in str when present, for example
                            // "AI-сдан, ПДД-не сдан".
                            str += String.IsNullOrEmpty(str) ? "ПДД-" : ", ПДД-";
                            if (examineeExamPDD.HandMadePassed.HasValue) str += (examineeExamPDD.HandMadePassed.Value ? "сдан" : "не сдан");
                            else str                              += (examineeExamPDD.Passed.HasValue ? (examineeExamPDD.Passed.Value ? "сдан" : "не сдан") : "");
                            ExcelHelper.AddRows(sheet, headerRowNum, 1, headerRowNum, ExcelHelper.XL_MAXCOLUMN);
                            headerRowNum++;
                            // After ПДД, headerRowNum points one past its spacer, which is the
                            // base for the footer offsets below.
                            rowMerge = headerRowNum;
                        }

                        // Autosizing runs once, after every block is placed, and receives
                        // XL_FIRST_ROW and the current headerRowNum. The range it gets therefore
                        // grows by four rows for each printed block.
                        ExcelHelper.AutoSizeRange(sheet, ExcelHelper.XL_FIRST_ROW, ExcelHelper.XL_FIRST_COLUMN, ExcelHelper.XL_MAXCOLUMN, headerRowNum, true, false);
                        // The subject text goes to row XL_FIRST_ROW + 8, above the block area that
                        // starts at XL_FIRST_ROW + 12. Its position does not depend on how many
                        // blocks were added.
                        ExcelHelper.SetCell(sheet, ExcelHelper.XL_FIRST_ROW + 8, ExcelHelper.XL_FIRST_COLUMN, buf);
                        // The category list goes two rows lower, at XL_FIRST_ROW + 10, one column
                        // to the right of the subject text.
                        ExcelHelper.SetCell(sheet, ExcelHelper.XL_FIRST_ROW + 10, ExcelHelper.XL_FIRST_COLUMN + 1, allCat);
                        // After k blocks, headerRowNum is XL_FIRST_ROW + 12 + 4k, so the status
                        // line lands on XL_FIRST_ROW + 14 + 4k. With two blocks that is
                        // XL_FIRST_ROW + 22.
                        headerRowNum += 2;
                        // The status line starts two columns right of XL_FIRST_COLUMN. When exams
                        // loaded but none matched a known name, it is written empty at
                        // XL_FIRST_ROW + 14.
                        ExcelHelper.SetCell(sheet, headerRowNum, ExcelHelper.XL_FIRST_COLUMN + 2, str);
                        // Three more rows place the examinee signature at XL_FIRST_ROW + 17 + 4k,
                        // which is XL_FIRST_ROW + 25 for two blocks.
                        headerRowNum += 3;
                        // The short name is ExamineeFirstName, a space, then the first letters of
                        // ExamineeName and ExamineeLastName, each followed by a dot and with no
                        // space between initials. "Abc", "Def" and "Ghi" give "Abc D.G.". Any
                        // empty part is left out, so without ExamineeFirstName the result is
                        // "D.G.".
                        ExcelHelper.SetCell(sheet, headerRowNum, ExcelHelper.XL_FIRST_COLUMN + ExcelHelper.XL_MAXCOLUMN - 11, $"{(!String.IsNullOrEmpty(SelectedItem.ExamineeFirstName)? SelectedItem.ExamineeFirstName + " " : "" )}{(!String.IsNullOrEmpty(SelectedItem.ExamineeName)? SelectedItem.ExamineeName[0] + "." : "")}{(!String.IsNullOrEmpty(SelectedItem.ExamineeLastName)? SelectedItem.ExamineeLastName[0] + "." : "")}");
                        // Two more rows put the inspector signature at XL_FIRST_ROW + 19 + 4k, in
                        // the same column as the examinee name.
                        headerRowNum += 2;
                        // inspFIO stays empty when CurrentExam.InspectorFIO is null or empty, so
                        // the signature cell is then set to an empty string.
                        string inspFIO = "";
                        if (!String.IsNullOrEmpty(CurrentExam.InspectorFIO)) {
                            // Empty pieces of doubled or leading spaces are dropped.
                            var splFIO = CurrentExam.InspectorFIO.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                            // Exactly three pieces are shortened to the first piece plus two
                            // initials. Any other count, such as one, two or four pieces, prints
                            // the original InspectorFIO unchanged, including any doubled spaces.
                            if (splFIO.Length == 3) {
                                // Each initial is followed by a dot and a space, so "Abc Def Ghi"
                                // gives "Abc D. G.". This differs from the examinee format, which
                                // has no space between initials.
                                inspFIO = $"{splFIO[0]} {splFIO[1][0]}. {splFIO[2][0]}.";
                            }
                            else {
                                inspFIO = CurrentExam.InspectorFIO;
                            }
                        }
                        // The inspector name uses the same column as the examinee short name two
                        // rows above.
                        ExcelHelper.SetCell(sheet, headerRowNum, ExcelHelper.XL_FIRST_COLUMN + ExcelHelper.XL_MAXCOLUMN - 11, inspFIO);
                        }
                    }
                }
                // This release is reached whenever a record is selected and the early template
                // return was not taken, whether or not any blocks were printed. app here is
                // whatever value GetXlc left in it.
                ExcelHelper.ReleaseExcel(app, book, null, null);
            }
            else {
                // Shown only when no record is selected. The message says no exam-passing record
                // is chosen, with an OK button and an exclamation icon.
                _view.ShowMessage("Не выбрана запись прохождения экзамена", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Exclamation);
            }
        }
    }
}
