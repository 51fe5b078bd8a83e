/*
 * Fills the first sheet of a consolidated exam-protocol workbook for one examinee, then releases
 * the workbook. The single method opens Excel through ExcelHelper and loads the template for
 * PrintTypeConsts.PrintExamineeExamConsolidated. It writes the header cells, then checks a fixed
 * list of exam type names in a fixed order. For each type found it builds a three-row block:
 * question numbers, the examinee's answers and the right answers. The row counters render and
 * lastRender, the fillingPart buffer and the text accumulators studies, cats and passeds are
 * shared by all blocks, so each block starts where the previous block's spacer row ended. After
 * the blocks come the subject, category and result lines and the two signature names, and
 * ReleaseExcel is the last call when the method runs to its end.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using IS.DaldeNia.Core.Data;
using IS.DaldeNia.Core.Data.Consts;
using IS.DaldeNia.UI.Common.ViewModels;


namespace IS.DaldeNia.UI.Exam.ViewModels
{
    /// <summary>
    /// Печать протокола из отчетов по выгрузке
    /// </summary>
    public partial class ExamProtocolReportManager
    {
        /// <summary>
        /// Builds the consolidated protocol in place on the template sheet and returns nothing.
        /// exam must be non-null for anything after the template load to be written.
        /// examineeExamView supplies the names and the id list, and examineeExams supplies the
        /// per-type answer strings and pass flags. templatesType matters only when it equals the
        /// string "2" and no template was loaded. Each entry in examineeExams is matched by its
        /// exact TypeExam.Name, so an entry whose name is not one of the fixed strings below adds
        /// nothing to the sheet.
        /// </summary>
        public static void PrintExamineeExamReportConsolidated(ExamineeExamView examineeExamView, Core.Data.Exam exam, List<ExamineeExam> examineeExams, string templatesType)
        {
            // The Excel application, the object returned by GetXlc and the worksheet are all kept
            // as object and only handed to ExcelHelper calls. excelApp and xlc are the pair passed
            // to ReleaseExcel at the end of the method.
            object excelApp = null;
            object xlc = null;
            object mysheet = null;

            // OpenWorkbook may return null. The code below allows for that, and excelApp is still
            // passed by reference to GetXlc, which can assign a new value to it.
            excelApp = ExcelHelper.OpenWorkbook();

            // The cast runs only when OpenWorkbook returned an object, and it treats that object
            // as the Excel interop Application. A non-null object of any other type would make the
            // cast throw InvalidCastException at this point.
            if (excelApp != null)
            {
                var excelAppTmp = (Microsoft.Office.Interop.Excel.Application)excelApp;
                var rStyleTmp = excelAppTmp.ReferenceStyle;
            }

            // GetXlc gets the consolidated print type and excelApp by reference, so whatever
            // excelApp holds after this call is what ReleaseExcel receives. A null result means no
            // template object was obtained.
            xlc = ExcelHelper.GetXlc(PrintTypeConsts.PrintExamineeExamConsolidated, ref excelApp, true);

            // Only the exact string "2" starts the missing-template handling. With any other
            // templatesType, including null, a null xlc goes straight on to GetSheet below.
            if (templatesType == "2" && xlc == null)
            {
                // In service mode a missing template is reported to the caller as an exception
                // with a fixed message. Otherwise the method just stops.
                if (ExcelHelper.IsService)
                {
                    throw new Exception("Включена печать в Open Office. Не удалось загрузить шаблон!");
                }
                else
                {
                    // Leaving here returns before any cell is written and before the ReleaseExcel
                    // call at the end of the method is reached.
                    return;
                }
            }

            // Sheet index 1 is the first worksheet of the loaded template. Every later read,
            // write, merge and format call goes to this one sheet.
            mysheet = ExcelHelper.GetSheet(xlc, 1);

            // With a null exam, the header, tables, summary lines and signatures are all skipped,
            // but control still reaches ReleaseExcel.
            if (exam != null)
            {
                // SetCell takes the row first and the column second, as the later calls that pass
                // render as the row show. The protocol date goes to row 4, column 2, as a
                // two-digit day, a two-digit month and a four-digit year separated by dots.
                ExcelHelper.SetCell(mysheet, 4, 2, $"{exam.ProtocolDate:dd.MM.yyyy}");
                // A null or empty name part is written as an empty string, so each of these header
                // cells is always overwritten. The first name goes to row 5 column 2, the last
                // name to row 6 column 2, ExamineeName to row 5 column 13 and the education
                // documents to row 7 column 3.
                ExcelHelper.SetCell(mysheet, 5, 2, !string.IsNullOrEmpty(examineeExamView.ExamineeFirstName) ? examineeExamView.ExamineeFirstName : "");
                ExcelHelper.SetCell(mysheet, 6, 2, !string.IsNullOrEmpty(examineeExamView.ExamineeLastName) ? examineeExamView.ExamineeLastName : "");
                ExcelHelper.SetCell(mysheet, 5, 13, !string.IsNullOrEmpty(examineeExamView.ExamineeName) ? examineeExamView.ExamineeName : "");
                ExcelHelper.SetCell(mysheet, 7, 3, !string.IsNullOrEmpty(examineeExamView.ExamineeEducationDocuments) ? examineeExamView.ExamineeEducationDocuments : "");

                // The answer tables, the subject and category lines, the result line and the
                // signatures are produced only when ExamineeExamIds has text. An empty or null id
                // string leaves only the header cells filled.
                if (!string.IsNullOrEmpty(examineeExamView.ExamineeExamIds))
                {
                    // studies, cats and passeds collect comma-separated text across all the blocks
                    // below. They are written to the sheet only after the last block, so a type
                    // that is not found leaves no trace in them.
                    var studies = "";
                    var cats = "";
                    var passeds = "";
                    // a1Exist makes sure the machine-safety subject text is added to studies at
                    // most once, whichever block that adds it runs first. Every block that sets it
                    // leaves it true for the rest of the method.
                    var a1Exist = false;

                    // render is the next sheet row to fill; it starts at 13, the first table row.
                    // lastRender marks the first row of the block being built. column is the
                    // number of rows in each block (questions, examinee answers, right answers).
                    // taskColumn 3 is the sheet column of the first question, so array index
                    // taskColumn - 1 = 2. Each block resets subjectCount to its own number of
                    // questions.
                    int render = 13, lastRender = render, column = 3, subjectCount = 0, taskColumn = 3;
                    var ids = examineeExamView.ExamineeExamIds.Split(',');
                    // Every block allocates a new fillingPart. The buffer holds that block's three
                    // rows until they are written to the sheet in one call.
                    object[,] fillingPart = null;

                    // An empty list skips every block. It also skips the writes of studies,
                    // categories, results and signatures that follow the blocks, because they sit
                    // inside the same branch.
                    if (examineeExams.Count > 0)
                    {
                        ///Проверка на ai
                        var examineeExamA1 =
                                examineeExams.Where(x => x.TypeExam.Name == "AI").FirstOrDefault();
                        // Where followed by FirstOrDefault takes the first exam whose
                        // TypeExam.Name is exactly "AI"; further AI entries in the list are
                        // ignored. Every type below uses the same lookup, and blocks always appear
                        // in the order of these checks, not in the order of the list.
                        if (examineeExamA1 != null)
                        {
                            // TypeExam_Id 101 selects a five-question AI layout with four columns
                            // per question. Any other AI id uses the eight-question layout in the
                            // else branch.
                            if (examineeExamA1.TypeExam_Id == 101)
                            {
                                // The AI block is the first one built, so studies and cats are
                                // still empty and are appended without a separator. subjectCount 5
                                // bounds every question loop in this branch.
                                a1Exist = true; studies += "правила безопасной эксплуатации машин"; cats += "AI"; subjectCount = 5;
                                // The buffer is 3 rows by 22 columns. Array column c is written to
                                // sheet column c + 1, so index 0 is the category label column and
                                // index 1 is the row caption column.
                                fillingPart = new object[column, 22];
                                // Each pass builds one row: i = 0 is the question numbers, i = 1
                                // the examinee's answers and i = 2 the right answers. render moves
                                // down one row at the end of every pass.
                                for (int i = 0; i < column; i++)
                                {
                                    // AddRows is called for the current row over columns 1 to 22
                                    // before anything on that row is merged or filled.
                                    ExcelHelper.AddRows(mysheet, render, 1, render, 22);
                                    if (i == 0)
                                    {
                                        // Only row 0 gets the category label. After the block is
                                        // written, sheet column 1 is merged down all three rows,
                                        // so this one label spans the whole block.
                                        fillingPart[i, 0] = "Категория AI";
                                        fillingPart[i, 1] = "Вопросы";
                                        // Five questions with four columns each. q starts at 2 and
                                        // steps by 4, so question 1 sits at index 2 and merges
                                        // sheet columns 3–6, then 7–10, 11–14, 15–18 and 19–22.
                                        // The fifth question ends exactly on column 22, so num,
                                        // not the q < 22 bound, ends the loop.
                                        for (int q = taskColumn - 1, num = 1; num < (subjectCount + 1) && q < 22; q = q + 4, num++)
                                        {
                                            fillingPart[i, q] = num;
                                            // MergeCells takes start column, start row, end column
                                            // and end row. Starting the merge at q + 1 puts each
                                            // value's cell at the left edge of its span, so the
                                            // value written later is the one the merged cell
                                            // shows.
                                            ExcelHelper.MergeCells(mysheet, q + 1, render, q + 4, render, true);
                                        }
                                    }
                                    else if (i == 1)
                                    {
                                        fillingPart[i, 1] = "Ответы экзаменуемого";
                                        // Without an answer string the row keeps only its caption.
                                        // The same merges are still made, so all three rows share
                                        // one column layout.
                                        if (!string.IsNullOrEmpty(examineeExamA1.Answers))
                                        {
                                            // Answers are separated by '#'. RemoveEmptyEntries
                                            // drops empty pieces, so an empty slot between two
                                            // separators shifts every later answer one question to
                                            // the left. The loop reads entries 0 to 4, so fewer
                                            // than five entries throws IndexOutOfRangeException.
                                            var arrayAnswers = examineeExamA1.Answers.Split(new[]
                                                    {"#"},
                                                StringSplitOptions.RemoveEmptyEntries);
                                            for (int q = taskColumn - 1, num = 1;
                                                num < (subjectCount + 1) && q < 22;
                                                q = q + 4, num++)
                                            {
                                                // The "НЕТ ОТВЕТА" marker is printed as "-"; any
                                                // other entry is copied as it is. Question n reads
                                                // entry n - 1.
                                                fillingPart[i, q] = arrayAnswers[num - 1] != "НЕТ ОТВЕТА"
                                                    ? arrayAnswers[num - 1]
                                                    : "-";
                                                ExcelHelper.MergeCells(mysheet, q + 1, render, q + 4, render, true);
                                            }
                                        }
                                        else
                                        {
                                            // Only the five four-column merges are made here, with
                                            // no values, so the empty answer row still lines up
                                            // with the question row above it.
                                            for (int q = taskColumn - 1, num = 1;
                                                num < (subjectCount + 1) && q < 22;
                                                q = q + 4, num++)
                                            {
                                                ExcelHelper.MergeCells(mysheet, q + 1, render, q + 4, render, true);
                                            }
                                        }
                                    }
                                    else
                                    {
                                        // The right-answer row uses the same positions as the
                                        // examinee row, so question n's expected answer and given
                                        // answer share one column span.
                                        fillingPart[i, 1] = "Правильные ответы";
                                        //проставляем в нужные ячейки
                                        if (!string.IsNullOrEmpty(examineeExamA1.RightAnswers))
                                        {
                                            // RightAnswers is split the same way. Its entries are
                                            // copied without the no-answer substitution, and fewer
                                            // than five entries throws IndexOutOfRangeException.
                                            var arrayRightAnswers = examineeExamA1.RightAnswers.Split(new[]
                                                    {"#"},
                                                StringSplitOptions.RemoveEmptyEntries);
                                            for (int q = taskColumn - 1, num = 1;
                                                num < (subjectCount + 1) && q < 22;
                                                q = q + 4, num++)
                                            {
                                                fillingPart[i, q] = arrayRightAnswers[num - 1];
                                                ExcelHelper.MergeCells(mysheet, q + 1, render, q + 4, render, true);
                                            }
                                        }
                                        else
                                        {
                                            // With no right answers stored, the merges alone keep
                                            // the third row's spans matched to the rows above.
                                            for (int q = taskColumn - 1, num = 1;
                                                num < (subjectCount + 1) && q < 22;
                                                q = q + 4, num++)
                                            {
                                                ExcelHelper.MergeCells(mysheet, q + 1, render, q + 4, render, true);
                                            }
                                        }
                                    }

                                    // After three passes render equals lastRender + 3. When this
                                    // is the first block, starting at 13, rows 13, 14 and 15 are
                                    // filled and render is 16.
                                    render++;
                                }

                                // Table formatting covers exactly this block's rows, lastRender to
                                // render - 1, across columns 1 to 22. Running it before the value
                                // write leaves the values as the last thing placed in the cells.
                                ExcelHelper.MakeTableAtRange(mysheet, lastRender, 1, render - 1, 22, false, true);
                                // All three rows go to the sheet in one call. Only the first cell
                                // of each merged span holds a value; the other array cells stay
                                // null, and so do unused captions and answers.
                                ExcelHelper.SetCellValues(mysheet, lastRender, 1, render - 1, 22, fillingPart);
                                ExcelHelper.MergeCells(mysheet, 1, lastRender, 1, render - 1,
                                    true); /*объединяем по вертикали столбец 0*/

                                // The AI result piece is appended without a leading comma because
                                // AI is always the first block. With HandMadePassed false it
                                // becomes "AI-" followed by IsNotPassed.
                                passeds += "AI-";
                                // A manually set result takes precedence over the stored Passed
                                // value. When neither has a value, only "AI-" is appended and the
                                // status after the dash stays empty.
                                if (examineeExamA1.HandMadePassed.HasValue)
                                {
                                    passeds += examineeExamA1.HandMadePassed.Value ? IsPassed : IsNotPassed;
                                }
                                else if (examineeExamA1.Passed.HasValue)
                                {
                                    passeds += examineeExamA1.Passed.Value ? IsPassed : IsNotPassed;
                                }

                                //ДОБАВЛЯЕМ ПРОБЕЛ
                                ExcelHelper.AddRows(mysheet, render, 1, render, 22);
                                // The extra AddRows row is left empty as a spacer between blocks.
                                // render moves past it, and lastRender starts the next block
                                // there: 17 after a first block on rows 13–15.
                                render++;

                                lastRender = render;
                            }
                            else
                            {
                                // Any AI id other than 101 gets eight questions. Apart from the
                                // count and the column widths, this block behaves like the
                                // five-question one, with the same captions, separators and pass
                                // text.
                                a1Exist = true; studies += "правила безопасной эксплуатации машин"; cats += "AI"; subjectCount = 8;
                                fillingPart = new object[column, 22];
                                for (int i = 0; i < column; i++)
                                {
                                    ExcelHelper.AddRows(mysheet, render, 1, render, 22);
                                    if (i == 0)
                                    {
                                        fillingPart[i, 0] = "Категория AI";
                                        fillingPart[i, 1] = "Вопросы";
                                        // Eight questions share columns 3–22. The first six take
                                        // two columns each and the last two take four. q = 2
                                        // merges 3–4, then 5–6, 7–8, 9–10, 11–12 and 13–14.
                                        // Question 7 at q = 14 merges 15–18 and bumps q to 16,
                                        // which the loop step brings to 18. Question 8 merges
                                        // 19–22, and the loop ends at num 9.
                                        for (int q = taskColumn - 1, num = 1; num < (subjectCount + 1) && q < 22; q = q + 2, num++)
                                        {
                                            fillingPart[i, q] = num;
                                            // subjectCount - 1 and subjectCount pick out the last
                                            // two questions, the only ones that get four-column
                                            // spans.
                                            if (num == subjectCount - 1 || num == subjectCount)
                                            {
                                                ExcelHelper.MergeCells(mysheet, q + 1, render, q + 4, render, true);
                                                // The extra 2 added here, together with the loop's
                                                // own step of 2, moves q past all four merged
                                                // columns, so the next question starts right after
                                                // the wide span.
                                                q = q + 2;
                                            }
                                            else
                                            {
                                                ExcelHelper.MergeCells(mysheet, q + 1, render, q + 2, render, true);
                                            }
                                        }
                                    }
                                    else if (i == 1)
                                    {
                                        fillingPart[i, 1] = "Ответы экзаменуемого";
                                        if (!string.IsNullOrEmpty(examineeExamA1.Answers))
                                        {
                                            // Parsed the same way as in the five-question case,
                                            // but the loop now reads entries 0 to 7, so at least
                                            // eight non-empty entries are needed.
                                            var arrayAnswers = examineeExamA1.Answers.Split(new[]
                                                    {"#"},
                                                StringSplitOptions.RemoveEmptyEntries);
                                            for (int q = taskColumn - 1, num = 1;
                                                num < (subjectCount + 1) && q < 22;
                                                q = q + 2, num++)
                                            {
                                                fillingPart[i, q] = arrayAnswers[num - 1] != "НЕТ ОТВЕТА"
                                                    ? arrayAnswers[num - 1]
                                                    : "-";
                                                // The answer row has to merge exactly like the
                                                // question row, so the same two-wide and four-wide
                                                // rule and the same bump of q are repeated here.
                                                if (num == subjectCount - 1 || num == subjectCount)
                                                {
                                                    ExcelHelper.MergeCells(mysheet, q + 1, render, q + 4, render, true);
                                                    q = q + 2;
                                                }
                                                else
                                                {
                                                    ExcelHelper.MergeCells(mysheet, q + 1, render, q + 2, render, true);
                                                }
                                            }
                                        }
                                        else
                                        {
                                            // Without answers only the merges are made, which
                                            // keeps this row's spans aligned with the question
                                            // numbers above.
                                            for (int q = taskColumn - 1, num = 1;
                                                num < (subjectCount + 1) && q < 22;
                                                q = q + 2, num++)
                                            {
                                                if (num == subjectCount - 1 || num == subjectCount)
                                                {
                                                    ExcelHelper.MergeCells(mysheet, q + 1, render, q + 4, render, true);
                                                    q = q + 2;
                                                }
                                                else
                                                {
                                                    ExcelHelper.MergeCells(mysheet, q + 1, render, q + 2, render, true);
                                                }
                                            }
                                        }
                                    }
                                    else
                                    {
                                        fillingPart[i, 1] = "Правильные ответы";
                                        //проставляем в нужные ячейки
                                        if (!string.IsNullOrEmpty(examineeExamA1.RightAnswers))
                                        {
                                            // At least eight right-answer entries are needed. They
                                            // are copied as stored, without the no-answer
                                            // substitution used for the examinee row.
                                            var arrayRightAnswers = examineeExamA1.RightAnswers.Split(new[]
                                                    {"#"},
                                                StringSplitOptions.RemoveEmptyEntries);
                                            for (int q = taskColumn - 1, num = 1;
                                                num < (subjectCount + 1) && q < 22;
                                                q = q + 2, num++)
                                            {
                                                fillingPart[i, q] = arrayRightAnswers[num - 1];
                                                if (num == subjectCount - 1 || num == subjectCount)
                                                {
                                                    ExcelHelper.MergeCells(mysheet, q + 1, render, q + 4, render, true);
                                                    q = q + 2;
                                                }
                                                else
                                                {
                                                    ExcelHelper.MergeCells(mysheet, q + 1, render, q + 2, render, true);
                                                }
                                            }
                                        }
                                        else
                                        {
                                            for (int q = taskColumn - 1, num = 1;
                                                num < (subjectCount + 1) && q < 22;
                                                q = q + 2, num++)
                                            {
                                                if (num == subjectCount - 1 || num == subjectCount)
                                                {
                                                    ExcelHelper.MergeCells(mysheet, q + 1, render, q + 4, render, true);
                                                    q = q + 2;
                                                }
                                                else
                                                {
                                                    ExcelHelper.MergeCells(mysheet, q + 1, render, q + 2, render, true);
                                                }
                                            }
                                        }
                                    }

                                    // Three rows later render is again lastRender + 3, as in the
                                    // five-question layout, because only the column widths differ.
                                    render++;
                                }

                                // Every block ends with the same three calls in the same order:
                                // format the rows, write the values, then merge the label column
                                // down the block.
                                ExcelHelper.MakeTableAtRange(mysheet, lastRender, 1, render - 1, 22, false, true);
                                ExcelHelper.SetCellValues(mysheet, lastRender, 1, render - 1, 22, fillingPart);
                                ExcelHelper.MergeCells(mysheet, 1, lastRender, 1, render - 1,
                                    true); /*объединяем по вертикали столбец 0*/

                                // The same AI label and pass text as in the other AI branch. Only
                                // one of the two branches runs for a given AI exam.
                                passeds += "AI-";
                                if (examineeExamA1.HandMadePassed.HasValue)
                                {
                                    passeds += examineeExamA1.HandMadePassed.Value ? IsPassed : IsNotPassed;
                                }
                                else if (examineeExamA1.Passed.HasValue)
                                {
                                    passeds += examineeExamA1.Passed.Value ? IsPassed : IsNotPassed;
                                }

                                //ДОБАВЛЯЕМ ПРОБЕЛ
                                ExcelHelper.AddRows(mysheet, render, 1, render, 22);
                                render++;

                                // lastRender now points at the row after the spacer, where the AII
                                // block or any later block starts.
                                lastRender = render;
                            }
                            
                        }
                        ///Проверка на aii
                        var examineeExamA2 =
                                examineeExams.Where(x => x.TypeExam.Name == "AII").FirstOrDefault();
                        // AII is handled whether or not an AI block was built. Its block starts at
                        // whatever row render has reached, which is 13 when no AI exam exists.
                        if (examineeExamA2 != null)
                        {
                            // If AI was absent, this is where the machine-safety subject first
                            // enters studies. studies is still empty at that point, so no
                            // separator is needed.
                            if (!a1Exist)
                            {
                                //правила безопасной эксплуатации машин
                                a1Exist = true; studies += "правила безопасной эксплуатации машин";
                            }

                            //A2
                            cats += string.IsNullOrEmpty(cats) ? "AII" : ", AII"; subjectCount = 5;
                            // cats has ", AII" appended when it already holds text, so "AI"
                            // becomes "AI, AII". subjectCount 5 gives the same five four-column
                            // spans as the AI id 101 layout.
                            fillingPart = new object[column, 22];
                            for (int i = 0; i < column; i++)
                            {
                                ExcelHelper.AddRows(mysheet, render, 1, render, 22);
                                if (i == 0)
                                {
                                    fillingPart[i, 0] = "Категория AII";
                                    fillingPart[i, 1] = "Вопросы";
                                    // The question numbers 1 to 5 go to indices 2, 6, 10, 14 and
                                    // 18, which are sheet columns 3, 7, 11, 15 and 19, each merged
                                    // three columns to the right.
                                    for (int q = taskColumn - 1, num = 1; num < (subjectCount + 1) && q < 22; q = q + 4, num++)
                                    {
                                        fillingPart[i, q] = num;
                                        ExcelHelper.MergeCells(mysheet, q + 1, render, q + 4, render, true);
                                    }
                                }
                                else if (i == 1)
                                {
                                    fillingPart[i, 1] = "Ответы экзаменуемого";
                                    if (!string.IsNullOrEmpty(examineeExamA2.Answers))
                                    {
                                        // The AII answers must have at least five non-empty
                                        // '#'-separated entries, or the indexing below throws
                                        // IndexOutOfRangeException.
                                        var arrayAnswers = examineeExamA2.Answers.Split(new[]
                                                {"#"},
                                            StringSplitOptions.RemoveEmptyEntries);
                                        for (int q = taskColumn - 1, num = 1;
                                            num < (subjectCount + 1) && q < 22;
                                            q = q + 4, num++)
                                        {
                                            // The no-answer marker becomes "-". The other entries
                                            // are copied unchanged into the left cell of each
                                            // four-column span.
                                            fillingPart[i, q] = arrayAnswers[num - 1] != "НЕТ ОТВЕТА"
                                                ? arrayAnswers[num - 1]
                                                : "-";
                                            ExcelHelper.MergeCells(mysheet, q + 1, render, q + 4, render, true);
                                        }
                                    }
                                    else
                                    {
                                        for (int q = taskColumn - 1, num = 1;
                                            num < (subjectCount + 1) && q < 22;
                                            q = q + 4, num++)
                                        {
                                            ExcelHelper.MergeCells(mysheet, q + 1, render, q + 4, render, true);
                                        }
                                    }
                                }
                                else
                                {
                                    fillingPart[i, 1] = "Правильные ответы";
                                    //проставляем в нужные ячейки
                                    if (!string.IsNullOrEmpty(examineeExamA2.RightAnswers))
                                    {
                                        // The stored right answers are placed under the same
                                        // question columns as the examinee's answers, using
                                        // entries 0 to 4.
                                        var arrayRightAnswers = examineeExamA2.RightAnswers.Split(new[]
                                                {"#"},
                                            StringSplitOptions.RemoveEmptyEntries);
                                        for (int q = taskColumn - 1, num = 1;
                                            num < (subjectCount + 1) && q < 22;
                                            q = q + 4, num++)
                                        {
                                            fillingPart[i, q] = arrayRightAnswers[num - 1];
                                            ExcelHelper.MergeCells(mysheet, q + 1, render, q + 4, render, true);
                                        }
                                    }
                                    else
                                    {
                                        for (int q = taskColumn - 1, num = 1;
                                            num < (subjectCount + 1) && q < 22;
                                            q = q + 4, num++)
                                        {
                                            ExcelHelper.MergeCells(mysheet, q + 1, render, q + 4, render, true);
                                        }
                                    }
                                }

                                render++;
                            }

                            // Formatting, value write and label merge cover the three AII rows,
                            // from lastRender to render - 1.
                            ExcelHelper.MakeTableAtRange(mysheet, lastRender, 1, render - 1, 22, false, true);
                            ExcelHelper.SetCellValues(mysheet, lastRender, 1, render - 1, 22, fillingPart);
                            ExcelHelper.MergeCells(mysheet, 1, lastRender, 1, render - 1,
                                true); /*объединяем по вертикали столбец 0*/

                            // passeds is joined with ", " only when it already has text. For
                            // example, "AI-" plus the pass text becomes that text followed by ",
                            // AII-" and then the AII status.
                            passeds += string.IsNullOrEmpty(passeds) ? "AII-" : ", AII-";
                            // As for AI, HandMadePassed is checked first. Without either flag the
                            // piece ends in a bare dash.
                            if (examineeExamA2.HandMadePassed.HasValue)
                            {
                                passeds += examineeExamA2.HandMadePassed.Value ? IsPassed : IsNotPassed;
                            }
                            else if (examineeExamA2.Passed.HasValue)
                            {
                                passeds += examineeExamA2.Passed.Value ? IsPassed : IsNotPassed;
                            }

                            //ДОБАВЛЯЕМ ПРОБЕЛ
                            ExcelHelper.AddRows(mysheet, render, 1, render, 22);
                            render++;

                            // The spacer row is done and lastRender is moved to where the AIII
                            // block, if any, starts.
                            lastRender = render;
                        }
                        ///Проверка на aiii
                        var examineeExamA3 =
                                examineeExams.Where(x => x.TypeExam.Name == "AIII").FirstOrDefault();
                        // The AIII block can follow any combination of AI and AII. Its first row
                        // is wherever render now points.
                        if (examineeExamA3 != null)
                        {
                            // TypeExam_Id 108 selects a six-question layout with three-column
                            // cells. Any other AIII id uses the eight-question layout in the else
                            // branch.
                            if (examineeExamA3.TypeExam_Id == 108)
                            {
                                if (!a1Exist)
                                {
                                    //правила безопасной эксплуатации машин
                                    a1Exist = true; studies += "правила безопасной эксплуатации машин";
                                }

                                // Six questions are used. cats has ", AIII" appended when it
                                // already holds a category, or gets "AIII" alone when this is the
                                // first one found.
                                cats += string.IsNullOrEmpty(cats) ? "AIII" : ", AIII"; subjectCount = 6;
                                fillingPart = new object[column, 22];
                                for (int i = 0; i < column; i++)
                                {
                                    ExcelHelper.AddRows(mysheet, render, 1, render, 22);
                                    if (i == 0)
                                    {
                                        fillingPart[i, 0] = "Категория AIII";
                                        fillingPart[i, 1] = "Вопросы";
                                        // q starts at 2 and steps by 3. Questions 1–5 merge 3–5,
                                        // 6–8, 9–11, 12–14 and 15–17. Question 6 at q = 17 merges
                                        // from 18 to the fixed column 22, five columns, so the row
                                        // ends exactly at 22.
                                        for (int q = taskColumn - 1, num = 1; num < (subjectCount + 1) && q < 22; q = q + 3, num++)
                                        {
                                            fillingPart[i, q] = num;
                                            // The last question is detected by num == subjectCount
                                            // and stretched to column 22 instead of its normal
                                            // three columns.
                                            if (num == subjectCount)
                                            {
                                                ExcelHelper.MergeCells(mysheet, q + 1, render, 22, render, true);
                                            }
                                            else
                                            {
                                                ExcelHelper.MergeCells(mysheet, q + 1, render, q + 3, render, true);
                                            }
                                        }
                                    }
                                    else if (i == 1)
                                    {
                                        fillingPart[i, 1] = "Ответы экзаменуемого";
                                        if (!string.IsNullOrEmpty(examineeExamA3.Answers))
                                        {
                                            // The loop reads six entries, indices 0 to 5. An
                                            // answer string that yields fewer after dropping empty
                                            // pieces throws IndexOutOfRangeException.
                                            var arrayAnswers = examineeExamA3.Answers.Split(new[]
                                                    {"#"},
                                                StringSplitOptions.RemoveEmptyEntries);
                                            for (int q = taskColumn - 1, num = 1;
                                                num < (subjectCount + 1) && q < 22;
                                                q = q + 3, num++)
                                            {
                                                fillingPart[i, q] = arrayAnswers[num - 1] != "НЕТ ОТВЕТА"
                                                    ? arrayAnswers[num - 1]
                                                    : "-";
                                                // The same last-question stretch as in the question
                                                // row, so answer 6 sits under question 6.
                                                if (num == subjectCount)
                                                {
                                                    ExcelHelper.MergeCells(mysheet, q + 1, render, 22, render, true);
                                                }
                                                else
                                                {
                                                    ExcelHelper.MergeCells(mysheet, q + 1, render, q + 3, render, true);
                                                }
                                            }
                                        }
                                        else
                                        {
                                            for (int q = taskColumn - 1, num = 1;
                                                num < (subjectCount + 1) && q < 22;
                                                q = q + 3, num++)
                                            {
                                                if (num == subjectCount)
                                                {
                                                    ExcelHelper.MergeCells(mysheet, q + 1, render, 22, render, true);
                                                }
                                                else
                                                {
                                                    ExcelHelper.MergeCells(mysheet, q + 1, render, q + 3, render, true);
                                                }
                                            }
                                        }
                                    }
                                    else
                                    {
                                        fillingPart[i, 1] = "Правильные ответы";
                                        //проставляем в нужные ячейки
                                        if (!string.IsNullOrEmpty(examineeExamA3.RightAnswers))
                                        {
                                            // Six right answers are read and placed like the
                                            // examinee answers, with no replacement of the
                                            // no-answer marker.
                                            var arrayRightAnswers = examineeExamA3.RightAnswers.Split(new[]
                                                    {"#"},
                                                StringSplitOptions.RemoveEmptyEntries);
                                            for (int q = taskColumn - 1, num = 1;
                                                num < (subjectCount + 1) && q < 22;
                                                q = q + 3, num++)
                                            {
                                                fillingPart[i, q] = arrayRightAnswers[num - 1];
                                                if (num == subjectCount)
                                                {
                                                    ExcelHelper.MergeCells(mysheet, q + 1, render, 22, render, true);
                                                }
                                                else
                                                {
                                                    ExcelHelper.MergeCells(mysheet, q + 1, render, q + 3, render, true);
                                                }
                                            }
                                        }
                                        else
                                        {
                                            for (int q = taskColumn - 1, num = 1;
                                                num < (subjectCount + 1) && q < 22;
                                                q = q + 3, num++)
                                            {
                                                if (num == subjectCount)
                                                {
                                                    ExcelHelper.MergeCells(mysheet, q + 1, render, 22, render, true);
                                                }
                                                else
                                                {
                                                    ExcelHelper.MergeCells(mysheet, q + 1, render, q + 3, render, true);
                                                }
                                            }
                                        }
                                    }

                                    render++;
                                }

                                // The three AIII rows are formatted and written as one range, from
                                // lastRender to render - 1.
                                ExcelHelper.MakeTableAtRange(mysheet, lastRender, 1, render - 1, 22, false, true);
                                ExcelHelper.SetCellValues(mysheet, lastRender, 1, render - 1, 22, fillingPart);
                                ExcelHelper.MergeCells(mysheet, 1, lastRender, 1, render - 1,
                                    true); /*объединяем по вертикали столбец 0*/

                                // The AIII result is appended with the same separator rule as AII.
                                // For example, with only AIII taken, passeds becomes "AIII-"
                                // followed by the status.
                                passeds += string.IsNullOrEmpty(passeds) ? "AIII-" : ", AIII-";
                                if (examineeExamA3.HandMadePassed.HasValue)
                                {
                                    passeds += examineeExamA3.HandMadePassed.Value ? IsPassed : IsNotPassed;
                                }
                                else if (examineeExamA3.Passed.HasValue)
                                {
                                    passeds += examineeExamA3.Passed.Value ? IsPassed : IsNotPassed;
                                }

                                //ДОБАВЛЯЕМ ПРОБЕЛ
                                ExcelHelper.AddRows(mysheet, render, 1, render, 22);
                                render++;

                                // After the spacer, lastRender marks where the next block begins.
                                lastRender = render;
                            }
                            else
                            {
                                // Any AIII id other than 108 uses the eight-question layout. It
                                // adds the machine-safety subject if no earlier block did.
                                if (!a1Exist)
                                {
                                    //правила безопасной эксплуатации машин
                                    a1Exist = true; studies += "правила безопасной эксплуатации машин";
                                }

                                // subjectCount 8 gives the same two-column and four-column spans
                                // as the eight-question AI layout: 3–4 through 13–14, then 15–18
                                // and 19–22.
                                cats += string.IsNullOrEmpty(cats) ? "AIII" : ", AIII"; subjectCount = 8;
                                fillingPart = new object[column, 22];
                                for (int i = 0; i < column; i++)
                                {
                                    ExcelHelper.AddRows(mysheet, render, 1, render, 22);
                                    if (i == 0)
                                    {
                                        fillingPart[i, 0] = "Категория AIII";
                                        fillingPart[i, 1] = "Вопросы";
                                        // The same trace as the AI eight-question loop applies. q
                                        // goes 2, 4, 6, 8, 10, 12, 14 and then 18; the extra 2
                                        // after question 7 makes the jump from 14 to 18.
                                        for (int q = taskColumn - 1, num = 1; num < (subjectCount + 1) && q < 22; q = q + 2, num++)
                                        {
                                            fillingPart[i, q] = num;
                                            if (num == subjectCount - 1 || num == subjectCount)
                                            {
                                                ExcelHelper.MergeCells(mysheet, q + 1, render, q + 4, render, true);
                                                q = q + 2;
                                            }
                                            else
                                            {
                                                ExcelHelper.MergeCells(mysheet, q + 1, render, q + 2, render, true);
                                            }
                                        }
                                    }
                                    else if (i == 1)
                                    {
                                        fillingPart[i, 1] = "Ответы экзаменуемого";
                                        if (!string.IsNullOrEmpty(examineeExamA3.Answers))
                                        {
                                            // Eight entries are read from the AIII answers.
                                            // Missing entries after splitting throw
                                            // IndexOutOfRangeException, and empty slots collapse
                                            // and shift later answers.
                                            var arrayAnswers = examineeExamA3.Answers.Split(new[]
                                                    {"#"},
                                                StringSplitOptions.RemoveEmptyEntries);
                                            for (int q = taskColumn - 1, num = 1;
                                                num < (subjectCount + 1) && q < 22;
                                                q = q + 2, num++)
                                            {
                                                fillingPart[i, q] = arrayAnswers[num - 1] != "НЕТ ОТВЕТА"
                                                    ? arrayAnswers[num - 1]
                                                    : "-";
                                                if (num == subjectCount - 1 || num == subjectCount)
                                                {
                                                    ExcelHelper.MergeCells(mysheet, q + 1, render, q + 4, render, true);
                                                    q = q + 2;
                                                }
                                                else
                                                {
                                                    ExcelHelper.MergeCells(mysheet, q + 1, render, q + 2, render, true);
                                                }
                                            }
                                        }
                                        else
                                        {
                                            for (int q = taskColumn - 1, num = 1;
                                                num < (subjectCount + 1) && q < 22;
                                                q = q + 2, num++)
                                            {
                                                if (num == subjectCount - 1 || num == subjectCount)
                                                {
                                                    ExcelHelper.MergeCells(mysheet, q + 1, render, q + 4, render, true);
                                                    q = q + 2;
                                                }
                                                else
                                                {
                                                    ExcelHelper.MergeCells(mysheet, q + 1, render, q + 2, render, true);
                                                }
                                            }
                                        }
                                    }
                                    else
                                    {
                                        fillingPart[i, 1] = "Правильные ответы";
                                        //проставляем в нужные ячейки
                                        if (!string.IsNullOrEmpty(examineeExamA3.RightAnswers))
                                        {
                                            // Right answers fill the same eight spans. Entries are
                                            // copied as stored.
                                            var arrayRightAnswers = examineeExamA3.RightAnswers.Split(new[]
                                                    {"#"},
                                                StringSplitOptions.RemoveEmptyEntries);
                                            for (int q = taskColumn - 1, num = 1;
                                                num < (subjectCount + 1) && q < 22;
                                                q = q + 2, num++)
                                            {
                                                fillingPart[i, q] = arrayRightAnswers[num - 1];
                                                if (num == subjectCount - 1 || num == subjectCount)
                                                {
                                                    ExcelHelper.MergeCells(mysheet, q + 1, render, q + 4, render, true);
                                                    q = q + 2;
                                                }
                                                else
                                                {
                                                    ExcelHelper.MergeCells(mysheet, q + 1, render, q + 2, render, true);
                                                }
                                            }
                                        }
                                        else
                                        {
                                            for (int q = taskColumn - 1, num = 1;
                                                num < (subjectCount + 1) && q < 22;
                                                q = q + 2, num++)
                                            {
                                                if (num == subjectCount - 1 || num == subjectCount)
                                                {
                                                    ExcelHelper.MergeCells(mysheet, q + 1, render, q + 4, render, true);
                                                    q = q + 2;
                                                }
                                                else
                                                {
                                                    ExcelHelper.MergeCells(mysheet, q + 1, render, q + 2, render, true);
                                                }
                                            }
                                        }
                                    }

                                    render++;
                                }

                                // This write has the same bounds as every other block: three rows
                                // and columns 1 to 22.
                                ExcelHelper.MakeTableAtRange(mysheet, lastRender, 1, render - 1, 22, false, true);
                                ExcelHelper.SetCellValues(mysheet, lastRender, 1, render - 1, 22, fillingPart);
                                ExcelHelper.MergeCells(mysheet, 1, lastRender, 1, render - 1,
                                    true); /*объединяем по вертикали столбец 0*/

                                // Only one of the two AIII branches runs, so "AIII-" is added to
                                // passeds at most once.
                                passeds += string.IsNullOrEmpty(passeds) ? "AIII-" : ", AIII-";
                                if (examineeExamA3.HandMadePassed.HasValue)
                                {
                                    passeds += examineeExamA3.HandMadePassed.Value ? IsPassed : IsNotPassed;
                                }
                                else if (examineeExamA3.Passed.HasValue)
                                {
                                    passeds += examineeExamA3.Passed.Value ? IsPassed : IsNotPassed;
                                }

                                //ДОБАВЛЯЕМ ПРОБЕЛ
                                ExcelHelper.AddRows(mysheet, render, 1, render, 22);
                                render++;

                                // render is now past this block's spacer row, and lastRender
                                // starts the AIV block there.
                                lastRender = render;
                            }
                            
                        }
                        ///Проверка на aiv
                        var examineeExamA4 =
                                examineeExams.Where(x => x.TypeExam.Name == "AIV").FirstOrDefault();
                        // The AIV block is looked up by its exact name and placed after any AI,
                        // AII or AIII blocks already written.
                        if (examineeExamA4 != null)
                        {
                            if (!a1Exist)
                            {
                                //правила безопасной эксплуатации машин
                                a1Exist = true; studies += "правила безопасной эксплуатации машин";
                            }

                            // Six questions with the same column spans as the AIII id 108 layout.
                            // cats gets "AIV" with a separator when it is not empty.
                            cats += string.IsNullOrEmpty(cats) ? "AIV" : ", AIV"; subjectCount = 6;
                            fillingPart = new object[column, 22];
                            for (int i = 0; i < column; i++)
                            {
                                ExcelHelper.AddRows(mysheet, render, 1, render, 22);
                                if (i == 0)
                                {
                                    fillingPart[i, 0] = "Категория AIV";
                                    fillingPart[i, 1] = "Вопросы";
                                    // q steps by 3 from 2, putting the question numbers at indices
                                    // 2, 5, 8, 11, 14 and 17 (sheet columns 3, 6, 9, 12, 15 and
                                    // 18).
                                    for (int q = taskColumn - 1, num = 1; num < (subjectCount + 1) && q < 22; q = q + 3, num++)
                                    {
                                        fillingPart[i, q] = num;
                                        // The end column comes from num == subjectCount ? 22 : q +
                                        // 3. Question 6 at q = 17 spans 18–22, and every other
                                        // question spans three columns, matching the AIII id 108
                                        // layout.
                                        ExcelHelper.MergeCells(mysheet, q + 1, render, num == subjectCount ? 22 : q + 3, render, true);
                                    }
                                }
                                else if (i == 1)
                                {
                                    fillingPart[i, 1] = "Ответы экзаменуемого";
                                    if (!string.IsNullOrEmpty(examineeExamA4.Answers))
                                    {
                                        // The AIV answers need six non-empty entries; fewer throws
                                        // IndexOutOfRangeException during the loop below.
                                        var arrayAnswers = examineeExamA4.Answers.Split(new[]
                                                {"#"},
                                            StringSplitOptions.RemoveEmptyEntries);
                                        for (int q = taskColumn - 1, num = 1;
                                            num < (subjectCount + 1) && q < 22;
                                            q = q + 3, num++)
                                        {
                                            // A no-answer entry prints as "-". The merge after it
                                            // uses the same end-column rule as the question row.
                                            fillingPart[i, q] = arrayAnswers[num - 1] != "НЕТ ОТВЕТА"
                                                ? arrayAnswers[num - 1]
                                                : "-";
                                            ExcelHelper.MergeCells(mysheet, q + 1, render, num == subjectCount ? 22 : q + 3, render, true);
                                        }
                                    }
                                    else
                                    {
                                        for (int q = taskColumn - 1, num = 1;
                                            num < (subjectCount + 1) && q < 22;
                                            q = q + 3, num++)
                                        {
                                            ExcelHelper.MergeCells(mysheet, q + 1, render, num == subjectCount ? 22 : q + 3, render, true);
                                        }
                                    }
                                }
                                else
                                {
                                    fillingPart[i, 1] = "Правильные ответы";
                                    //проставляем в нужные ячейки
                                    if (!string.IsNullOrEmpty(examineeExamA4.RightAnswers))
                                    {
                                        // Six right answers are placed at the same indices.
                                        // Entries are copied as stored.
                                        var arrayRightAnswers = examineeExamA4.RightAnswers.Split(new[]
                                                {"#"},
                                            StringSplitOptions.RemoveEmptyEntries);
                                        for (int q = taskColumn - 1, num = 1;
                                            num < (subjectCount + 1) && q < 22;
                                            q = q + 3, num++)
                                        {
                                            fillingPart[i, q] = arrayRightAnswers[num - 1];
                                            ExcelHelper.MergeCells(mysheet, q + 1, render, num == subjectCount ? 22 : q + 3, render, true);
                                        }
                                    }
                                    else
                                    {
                                        for (int q = taskColumn - 1, num = 1;
                                            num < (subjectCount + 1) && q < 22;
                                            q = q + 3, num++)
                                        {
                                            ExcelHelper.MergeCells(mysheet, q + 1, render, num == subjectCount ? 22 : q + 3, render, true);
                                        }
                                    }
                                }

                                render++;
                            }

                            // The AIV rows are formatted, filled and given their merged label cell
                            // the same way as every block.
                            ExcelHelper.MakeTableAtRange(mysheet, lastRender, 1, render - 1, 22, false, true);
                            ExcelHelper.SetCellValues(mysheet, lastRender, 1, render - 1, 22, fillingPart);
                            ExcelHelper.MergeCells(mysheet, 1, lastRender, 1, render - 1,
                                true); /*объединяем по вертикали столбец 0*/

                            // "AIV-" is prefixed with ", " unless it is the first result recorded.
                            passeds += string.IsNullOrEmpty(passeds) ? "AIV-" : ", AIV-";
                            if (examineeExamA4.HandMadePassed.HasValue)
                            {
                                passeds += examineeExamA4.HandMadePassed.Value ? IsPassed : IsNotPassed;
                            }
                            else if (examineeExamA4.Passed.HasValue)
                            {
                                passeds += examineeExamA4.Passed.Value ? IsPassed : IsNotPassed;
                            }

                            //ДОБАВЛЯЕМ ПРОБЕЛ
                            ExcelHelper.AddRows(mysheet, render, 1, render, 22);
                            render++;

                            // lastRender moves to the row after the spacer, ready for the Эл.пр.
                            // block.
                            lastRender = render;
                        }
                        ///Проверка на эл.пр.
                        var examineeExamEp =
                                examineeExams.Where(x => x.TypeExam.Name == "Эл.пр.").FirstOrDefault();
                        // The "Эл.пр." entry is matched by its exact name, including both dots.
                        if (examineeExamEp != null)
                        {
                            if (!a1Exist)
                            {
                                //правила безопасной эксплуатации машин
                                a1Exist = true; studies += "правила безопасной эксплуатации машин";
                            }

                            //ЭЛЕКТРОПРОВЕРКА
                            cats += string.IsNullOrEmpty(cats) ? "Эл.пр." : ", Эл.пр."; subjectCount = 8;
                            // Eight questions. The step between questions is computed inline
                            // instead of by bumping q inside the loop.
                            fillingPart = new object[column, 22];
                            for (int i = 0; i < column; i++)
                            {
                                ExcelHelper.AddRows(mysheet, render, 1, render, 22);
                                if (i == 0)
                                {
                                    fillingPart[i, 0] = "Категория Эл.пр.";
                                    fillingPart[i, 1] = "Вопросы";
                                    // The step is 2 until num reaches subjectCount - 1 = 7, then
                                    // 4. q runs 2, 4, 6, 8, 10, 12, 14, 18. Questions 1–6 merge
                                    // two columns each (3–4 … 13–14), question 7 merges 15–18 and
                                    // question 8 merges 19–22, the same layout as the other
                                    // eight-question blocks.
                                    for (int q = taskColumn - 1, num = 1; num < (subjectCount + 1) && q < 22; q = q + (num >= subjectCount - 1 ? 4 : 2), num++)
                                    {
                                        fillingPart[i, q] = num;
                                        // The end column uses the same expression as the loop
                                        // step, so a merge's width and the move to the next
                                        // question always agree.
                                        ExcelHelper.MergeCells(mysheet, q + 1, render, q + (num >= subjectCount - 1 ? 4 : 2), render, true);
                                    }
                                }
                                else if (i == 1)
                                {
                                    fillingPart[i, 1] = "Ответы экзаменуемого";
                                    if (!string.IsNullOrEmpty(examineeExamEp.Answers))
                                    {
                                        // Eight non-empty '#'-separated answers are required.
                                        // Fewer throws IndexOutOfRangeException inside the loop.
                                        var arrayAnswers = examineeExamEp.Answers.Split(new[]
                                                {"#"},
                                            StringSplitOptions.RemoveEmptyEntries);
                                        for (int q = taskColumn - 1, num = 1;
                                            num < (subjectCount + 1) && q < 22;
                                            q = q + (num >= subjectCount - 1 ? 4 : 2), num++)
                                        {
                                            // Answers land at the same q positions as the question
                                            // numbers, with the no-answer marker shown as "-".
                                            fillingPart[i, q] = arrayAnswers[num - 1] != "НЕТ ОТВЕТА"
                                                ? arrayAnswers[num - 1]
                                                : "-";
                                            ExcelHelper.MergeCells(mysheet, q + 1, render, q + (num >= subjectCount - 1 ? 4 : 2), render, true);
                                        }
                                    }
                                    else
                                    {
                                        for (int q = taskColumn - 1, num = 1;
                                            num < (subjectCount + 1) && q < 22;
                                            q = q + (num >= subjectCount - 1 ? 4 : 2), num++)
                                        {
                                            ExcelHelper.MergeCells(mysheet, q + 1, render, q + (num >= subjectCount - 1 ? 4 : 2), render, true);
                                        }
                                    }
                                }
                                else
                                {
                                    fillingPart[i, 1] = "Правильные ответы";
                                    //проставляем в нужные ячейки
                                    if (!string.IsNullOrEmpty(examineeExamEp.RightAnswers))
                                    {
                                        // The right answers follow the same computed positions and
                                        // merges. Entries are copied unchanged.
                                        var arrayRightAnswers = examineeExamEp.RightAnswers.Split(new[]
                                                {"#"},
                                            StringSplitOptions.RemoveEmptyEntries);
                                        for (int q = taskColumn - 1, num = 1;
                                            num < (subjectCount + 1) && q < 22;
                                            q = q + (num >= subjectCount - 1 ? 4 : 2), num++)
                                        {
                                            fillingPart[i, q] = arrayRightAnswers[num - 1];
                                            ExcelHelper.MergeCells(mysheet, q + 1, render, q + (num >= subjectCount - 1 ? 4 : 2), render, true);
                                        }
                                    }
                                    else
                                    {
                                        for (int q = taskColumn - 1, num = 1;
                                            num < (subjectCount + 1) && q < 22;
                                            q = q + (num >= subjectCount - 1 ? 4 : 2), num++)
                                        {
                                            ExcelHelper.MergeCells(mysheet, q + 1, render, q + (num >= subjectCount - 1 ? 4 : 2), render, true);
                                        }
                                    }
                                }

                                render++;
                            }

                            // The block covers lastRender to render - 1, three rows, with the
                            // usual formatting and label merge.
                            ExcelHelper.MakeTableAtRange(mysheet, lastRender, 1, render - 1, 22, false, true);
                            ExcelHelper.SetCellValues(mysheet, lastRender, 1, render - 1, 22, fillingPart);
                            ExcelHelper.MergeCells(mysheet, 1, lastRender, 1, render - 1,
                                true); /*объединяем по вертикали столбец 0*/

                            // "Эл.пр.-" is appended with a separator when passeds already holds
                            // text, then the status from HandMadePassed or Passed.
                            passeds += string.IsNullOrEmpty(passeds) ? "Эл.пр.-" : ", Эл.пр.-";
                            if (examineeExamEp.HandMadePassed.HasValue)
                            {
                                passeds += examineeExamEp.HandMadePassed.Value ? IsPassed : IsNotPassed;
                            }
                            else if (examineeExamEp.Passed.HasValue)
                            {
                                passeds += examineeExamEp.Passed.Value ? IsPassed : IsNotPassed;
                            }

                            //ДОБАВЛЯЕМ ПРОБЕЛ
                            ExcelHelper.AddRows(mysheet, render, 1, render, 22);
                            render++;

                            // The spacer row is done and lastRender now points at the row where
                            // the B(БЭ) block would start.
                            lastRender = render;
                        }
                        ///Проверка на б "Безопасная эксплуатация"
                        var examineeExamBBE =
                                examineeExams.Where(x => x.TypeExam.Name == "B (Безопасная эксплуатация)").FirstOrDefault();
                        // Blocks whose names end in "(Безопасная эксплуатация)" add the
                        // machine-safety subject when no earlier block has.
                        if (examineeExamBBE != null)
                        {
                            if (!a1Exist)
                            {
                                //правила безопасной эксплуатации машин
                                a1Exist = true; studies += "правила безопасной эксплуатации машин";
                            }

                            // The category is recorded in the short form "B(БЭ)" rather than the
                            // full TypeExam.Name, and the same form is used in the label and in
                            // passeds.
                            cats += string.IsNullOrEmpty(cats) ? "B(БЭ)" : ", B(БЭ)"; subjectCount = 8;
                            fillingPart = new object[column, 22];
                            for (int i = 0; i < column; i++)
                            {
                                ExcelHelper.AddRows(mysheet, render, 1, render, 22);
                                if (i == 0)
                                {
                                    fillingPart[i, 0] = "Категория B(БЭ)";
                                    fillingPart[i, 1] = "Вопросы";
                                    // Eight questions with the same spans as the AI eight-question
                                    // layout. The q bump after each of the last two questions
                                    // keeps the four-wide spans.
                                    for (int q = taskColumn - 1, num = 1; num < (subjectCount + 1) && q < 22; q = q + 2, num++)
                                    {
                                        fillingPart[i, q] = num;
                                        if (num == subjectCount - 1 || num == subjectCount)
                                        {
                                            ExcelHelper.MergeCells(mysheet, q + 1, render, q + 4, render, true);
                                            q = q + 2;
                                        }
                                        else
                                        {
                                            ExcelHelper.MergeCells(mysheet, q + 1, render, q + 2, render, true);
                                        }
                                    }
                                }
                                else if (i == 1)
                                {
                                    fillingPart[i, 1] = "Ответы экзаменуемого";
                                    if (!string.IsNullOrEmpty(examineeExamBBE.Answers))
                                    {
                                        // At least eight non-empty answers are needed.
                                        // RemoveEmptyEntries collapses doubled '#', which shifts
                                        // the answers after the gap.
                                        var arrayAnswers = examineeExamBBE.Answers.Split(new[]
                                                {"#"},
                                            StringSplitOptions.RemoveEmptyEntries);
                                        for (int q = taskColumn - 1, num = 1;
                                            num < (subjectCount + 1) && q < 22;
                                            q = q + 2, num++)
                                        {
                                            fillingPart[i, q] = arrayAnswers[num - 1] != "НЕТ ОТВЕТА"
                                                ? arrayAnswers[num - 1]
                                                : "-";
                                            if (num == subjectCount - 1 || num == subjectCount)
                                            {
                                                ExcelHelper.MergeCells(mysheet, q + 1, render, q + 4, render, true);
                                                q = q + 2;
                                            }
                                            else
                                            {
                                                ExcelHelper.MergeCells(mysheet, q + 1, render, q + 2, render, true);
                                            }
                                        }
                                    }
                                    else
                                    {
                                        for (int q = taskColumn - 1, num = 1;
                                            num < (subjectCount + 1) && q < 22;
                                            q = q + 2, num++)
                                        {
                                            if (num == subjectCount - 1 || num == subjectCount)
                                            {
                                                ExcelHelper.MergeCells(mysheet, q + 1, render, q + 4, render, true);
                                                q = q + 2;
                                            }
                                            else
                                            {
                                                ExcelHelper.MergeCells(mysheet, q + 1, render, q + 2, render, true);
                                            }
                                        }
                                    }
                                }
                                else
                                {
                                    fillingPart[i, 1] = "Правильные ответы";
                                    //проставляем в нужные ячейки
                                    if (!string.IsNullOrEmpty(examineeExamBBE.RightAnswers))
                                    {
                                        // Right answers use the same eight positions, so entry k
                                        // is shown under question k + 1.
                                        var arrayRightAnswers = examineeExamBBE.RightAnswers.Split(new[]
                                                {"#"},
                                            StringSplitOptions.RemoveEmptyEntries);
                                        for (int q = taskColumn - 1, num = 1;
                                            num < (subjectCount + 1) && q < 22;
                                            q = q + 2, num++)
                                        {
                                            fillingPart[i, q] = arrayRightAnswers[num - 1];
                                            if (num == subjectCount - 1 || num == subjectCount)
                                            {
                                                ExcelHelper.MergeCells(mysheet, q + 1, render, q + 4, render, true);
                                                q = q + 2;
                                            }
                                            else
                                            {
                                                ExcelHelper.MergeCells(mysheet, q + 1, render, q + 2, render, true);
                                            }
                                        }
                                    }
                                    else
                                    {
                                        for (int q = taskColumn - 1, num = 1;
                                            num < (subjectCount + 1) && q < 22;
                                            q = q + 2, num++)
                                        {
                                            if (num == subjectCount - 1 || num == subjectCount)
                                            {
                                                ExcelHelper.MergeCells(mysheet, q + 1, render, q + 4, render, true);
                                                q = q + 2;
                                            }
                                            else
                                            {
                                                ExcelHelper.MergeCells(mysheet, q + 1, render, q + 2, render, true);
                                            }
                                        }
                                    }
                                }

                                render++;
                            }

                            // The B(БЭ) rows are formatted and written as one three-row range.
                            ExcelHelper.MakeTableAtRange(mysheet, lastRender, 1, render - 1, 22, false, true);
                            ExcelHelper.SetCellValues(mysheet, lastRender, 1, render - 1, 22, fillingPart);
                            ExcelHelper.MergeCells(mysheet, 1, lastRender, 1, render - 1,
                                true); /*объединяем по вертикали столбец 0*/

                            // For example, after "AI-" and a pass text, this appends ", B(БЭ)-"
                            // and the B(БЭ) status.
                            passeds += string.IsNullOrEmpty(passeds) ? "B(БЭ)-" : ", B(БЭ)-";
                            if (examineeExamBBE.HandMadePassed.HasValue)
                            {
                                passeds += examineeExamBBE.HandMadePassed.Value ? IsPassed : IsNotPassed;
                            }
                            else if (examineeExamBBE.Passed.HasValue)
                            {
                                passeds += examineeExamBBE.Passed.Value ? IsPassed : IsNotPassed;
                            }

                            //ДОБАВЛЯЕМ ПРОБЕЛ
                            ExcelHelper.AddRows(mysheet, render, 1, render, 22);
                            render++;

                            // lastRender moves past the spacer for the next block.
                            lastRender = render;
                        }
                        ///Проверка на б "Эксплуатация машин"
                        var examineeExamBEM =
                                examineeExams.Where(x => x.TypeExam.Name == "B (Эксплуатация машин)").FirstOrDefault();
                        // Blocks whose names end in "(Эксплуатация машин)" add a category and a
                        // table but never touch a1Exist or studies.
                        if (examineeExamBEM != null)
                        {
                            // cats gets "B(ЭМ)"; with only B(БЭ) before it the text becomes
                            // "B(БЭ), B(ЭМ)".
                            cats += string.IsNullOrEmpty(cats) ? "B(ЭМ)" : ", B(ЭМ)"; subjectCount = 8;
                            fillingPart = new object[column, 22];
                            for (int i = 0; i < column; i++)
                            {
                                ExcelHelper.AddRows(mysheet, render, 1, render, 22);
                                if (i == 0)
                                {
                                    fillingPart[i, 0] = "Категория B(ЭМ)";
                                    fillingPart[i, 1] = "Вопросы";
                                    // The eight-question loop again: two columns per question up
                                    // to column 14, then four-column spans for questions 7 and 8.
                                    for (int q = taskColumn - 1, num = 1; num < (subjectCount + 1) && q < 22; q = q + 2, num++)
                                    {
                                        fillingPart[i, q] = num;
                                        if (num == subjectCount - 1 || num == subjectCount)
                                        {
                                            ExcelHelper.MergeCells(mysheet, q + 1, render, q + 4, render, true);
                                            q = q + 2;
                                        }
                                        else
                                        {
                                            ExcelHelper.MergeCells(mysheet, q + 1, render, q + 2, render, true);
                                        }
                                    }
                                }
                                else if (i == 1)
                                {
                                    fillingPart[i, 1] = "Ответы экзаменуемого";
                                    if (!string.IsNullOrEmpty(examineeExamBEM.Answers))
                                    {
                                        // Eight answers are read. A shorter list after splitting
                                        // throws IndexOutOfRangeException.
                                        var arrayAnswers = examineeExamBEM.Answers.Split(new[]
                                                {"#"},
                                            StringSplitOptions.RemoveEmptyEntries);
                                        for (int q = taskColumn - 1, num = 1;
                                            num < (subjectCount + 1) && q < 22;
                                            q = q + 2, num++)
                                        {
                                            fillingPart[i, q] = arrayAnswers[num - 1] != "НЕТ ОТВЕТА"
                                                ? arrayAnswers[num - 1]
                                                : "-";
                                            if (num == subjectCount - 1 || num == subjectCount)
                                            {
                                                ExcelHelper.MergeCells(mysheet, q + 1, render, q + 4, render, true);
                                                q = q + 2;
                                            }
                                            else
                                            {
                                                ExcelHelper.MergeCells(mysheet, q + 1, render, q + 2, render, true);
                                            }
                                        }
                                    }
                                    else
                                    {
                                        for (int q = taskColumn - 1, num = 1;
                                            num < (subjectCount + 1) && q < 22;
                                            q = q + 2, num++)
                                        {
                                            if (num == subjectCount - 1 || num == subjectCount)
                                            {
                                                ExcelHelper.MergeCells(mysheet, q + 1, render, q + 4, render, true);
                                                q = q + 2;
                                            }
                                            else
                                            {
                                                ExcelHelper.MergeCells(mysheet, q + 1, render, q + 2, render, true);
                                            }
                                        }
                                    }
                                }
                                else
                                {
                                    fillingPart[i, 1] = "Правильные ответы";
                                    //проставляем в нужные ячейки
                                    if (!string.IsNullOrEmpty(examineeExamBEM.RightAnswers))
                                    {
                                        // The B(ЭМ) right answers fill the same positions, copied
                                        // as stored.
                                        var arrayRightAnswers = examineeExamBEM.RightAnswers.Split(new[]
                                                {"#"},
                                            StringSplitOptions.RemoveEmptyEntries);
                                        for (int q = taskColumn - 1, num = 1;
                                            num < (subjectCount + 1) && q < 22;
                                            q = q + 2, num++)
                                        {
                                            fillingPart[i, q] = arrayRightAnswers[num - 1];
                                            if (num == subjectCount - 1 || num == subjectCount)
                                            {
                                                ExcelHelper.MergeCells(mysheet, q + 1, render, q + 4, render, true);
                                                q = q + 2;
                                            }
                                            else
                                            {
                                                ExcelHelper.MergeCells(mysheet, q + 1, render, q + 2, render, true);
                                            }
                                        }
                                    }
                                    else
                                    {
                                        for (int q = taskColumn - 1, num = 1;
                                            num < (subjectCount + 1) && q < 22;
                                            q = q + 2, num++)
                                        {
                                            if (num == subjectCount - 1 || num == subjectCount)
                                            {
                                                ExcelHelper.MergeCells(mysheet, q + 1, render, q + 4, render, true);
                                                q = q + 2;
                                            }
                                            else
                                            {
                                                ExcelHelper.MergeCells(mysheet, q + 1, render, q + 2, render, true);
                                            }
                                        }
                                    }
                                }

                                render++;
                            }

                            // The formatting, value write and label merge for the B(ЭМ) rows
                            // follow the order used by every block.
                            ExcelHelper.MakeTableAtRange(mysheet, lastRender, 1, render - 1, 22, false, true);
                            ExcelHelper.SetCellValues(mysheet, lastRender, 1, render - 1, 22, fillingPart);
                            ExcelHelper.MergeCells(mysheet, 1, lastRender, 1, render - 1,
                                true); /*объединяем по вертикали столбец 0*/

                            // "B(ЭМ)-" joins passeds with the usual separator rule.
                            passeds += string.IsNullOrEmpty(passeds) ? "B(ЭМ)-" : ", B(ЭМ)-";
                            if (examineeExamBEM.HandMadePassed.HasValue)
                            {
                                passeds += examineeExamBEM.HandMadePassed.Value ? IsPassed : IsNotPassed;
                            }
                            else if (examineeExamBEM.Passed.HasValue)
                            {
                                passeds += examineeExamBEM.Passed.Value ? IsPassed : IsNotPassed;
                            }

                            //ДОБАВЛЯЕМ ПРОБЕЛ
                            ExcelHelper.AddRows(mysheet, render, 1, render, 22);
                            render++;

                            // The row after the spacer becomes the start of the C(БЭ) block.
                            lastRender = render;
                        }
                        ///Проверка на c "Безопасная эксплуатация"
                        var examineeExamCBE =
                                examineeExams.Where(x => x.TypeExam.Name == "C (Безопасная эксплуатация)").FirstOrDefault();
                        // The C(БЭ) block follows the same pattern as B(БЭ), including adding the
                        // machine-safety subject when it is still missing.
                        if (examineeExamCBE != null)
                        {
                            if (!a1Exist)
                            {
                                //правила безопасной эксплуатации машин
                                a1Exist = true; studies += "правила безопасной эксплуатации машин";
                            }

                            // "C(БЭ)" is added to cats, and eight questions are set up in the
                            // standard two-and-four column layout.
                            cats += string.IsNullOrEmpty(cats) ? "C(БЭ)" : ", C(БЭ)"; subjectCount = 8;
                            fillingPart = new object[column, 22];
                            for (int i = 0; i < column; i++)
                            {
                                ExcelHelper.AddRows(mysheet, render, 1, render, 22);
                                if (i == 0)
                                {
                                    fillingPart[i, 0] = "Категория C(БЭ)";
                                    fillingPart[i, 1] = "Вопросы";
                                    // Question numbers go to indices 2, 4, 6, 8, 10, 12, 14 and
                                    // 18, merged 3–4 through 13–14, then 15–18 and 19–22.
                                    for (int q = taskColumn - 1, num = 1; num < (subjectCount + 1) && q < 22; q = q + 2, num++)
                                    {
                                        fillingPart[i, q] = num;
                                        if (num == subjectCount - 1 || num == subjectCount)
                                        {
                                            ExcelHelper.MergeCells(mysheet, q + 1, render, q + 4, render, true);
                                            q = q + 2;
                                        }
                                        else
                                        {
                                            ExcelHelper.MergeCells(mysheet, q + 1, render, q + 2, render, true);
                                        }
                                    }
                                }
                                else if (i == 1)
                                {
                                    fillingPart[i, 1] = "Ответы экзаменуемого";
                                    if (!string.IsNullOrEmpty(examineeExamCBE.Answers))
                                    {
                                        // Eight entries are expected, or IndexOutOfRangeException
                                        // is thrown. The no-answer marker is shown as "-".
                                        var arrayAnswers = examineeExamCBE.Answers.Split(new[]
                                                {"#"},
                                            StringSplitOptions.RemoveEmptyEntries);
                                        for (int q = taskColumn - 1, num = 1;
                                            num < (subjectCount + 1) && q < 22;
                                            q = q + 2, num++)
                                        {
                                            fillingPart[i, q] = arrayAnswers[num - 1] != "НЕТ ОТВЕТА"
                                                ? arrayAnswers[num - 1]
                                                : "-";
                                            if (num == subjectCount - 1 || num == subjectCount)
                                            {
                                                ExcelHelper.MergeCells(mysheet, q + 1, render, q + 4, render, true);
                                                q = q + 2;
                                            }
                                            else
                                            {
                                                ExcelHelper.MergeCells(mysheet, q + 1, render, q + 2, render, true);
                                            }
                                        }
                                    }
                                    else
                                    {
                                        for (int q = taskColumn - 1, num = 1;
                                            num < (subjectCount + 1) && q < 22;
                                            q = q + 2, num++)
                                        {
                                            if (num == subjectCount - 1 || num == subjectCount)
                                            {
                                                ExcelHelper.MergeCells(mysheet, q + 1, render, q + 4, render, true);
                                                q = q + 2;
                                            }
                                            else
                                            {
                                                ExcelHelper.MergeCells(mysheet, q + 1, render, q + 2, render, true);
                                            }
                                        }
                                    }
                                }
                                else
                                {
                                    fillingPart[i, 1] = "Правильные ответы";
                                    //проставляем в нужные ячейки
                                    if (!string.IsNullOrEmpty(examineeExamCBE.RightAnswers))
                                    {
                                        // Right answers for C(БЭ) are placed with the same merges
                                        // so they line up column for column.
                                        var arrayRightAnswers = examineeExamCBE.RightAnswers.Split(new[]
                                                {"#"},
                                            StringSplitOptions.RemoveEmptyEntries);
                                        for (int q = taskColumn - 1, num = 1;
                                            num < (subjectCount + 1) && q < 22;
                                            q = q + 2, num++)
                                        {
                                            fillingPart[i, q] = arrayRightAnswers[num - 1];
                                            if (num == subjectCount - 1 || num == subjectCount)
                                            {
                                                ExcelHelper.MergeCells(mysheet, q + 1, render, q + 4, render, true);
                                                q = q + 2;
                                            }
                                            else
                                            {
                                                ExcelHelper.MergeCells(mysheet, q + 1, render, q + 2, render, true);
                                            }
                                        }
                                    }
                                    else
                                    {
                                        for (int q = taskColumn - 1, num = 1;
                                            num < (subjectCount + 1) && q < 22;
                                            q = q + 2, num++)
                                        {
                                            if (num == subjectCount - 1 || num == subjectCount)
                                            {
                                                ExcelHelper.MergeCells(mysheet, q + 1, render, q + 4, render, true);
                                                q = q + 2;
                                            }
                                            else
                                            {
                                                ExcelHelper.MergeCells(mysheet, q + 1, render, q + 2, render, true);
                                            }
                                        }
                                    }
                                }

                                render++;
                            }

                            // The C(БЭ) block's three rows are formatted and written.
                            ExcelHelper.MakeTableAtRange(mysheet, lastRender, 1, render - 1, 22, false, true);
                            ExcelHelper.SetCellValues(mysheet, lastRender, 1, render - 1, 22, fillingPart);
                            ExcelHelper.MergeCells(mysheet, 1, lastRender, 1, render - 1,
                                true); /*объединяем по вертикали столбец 0*/

                            // The C(БЭ) status is appended after ", C(БЭ)-", or without the comma
                            // when it is the first result.
                            passeds += string.IsNullOrEmpty(passeds) ? "C(БЭ)-" : ", C(БЭ)-";
                            if (examineeExamCBE.HandMadePassed.HasValue)
                            {
                                passeds += examineeExamCBE.HandMadePassed.Value ? IsPassed : IsNotPassed;
                            }
                            else if (examineeExamCBE.Passed.HasValue)
                            {
                                passeds += examineeExamCBE.Passed.Value ? IsPassed : IsNotPassed;
                            }

                            //ДОБАВЛЯЕМ ПРОБЕЛ
                            ExcelHelper.AddRows(mysheet, render, 1, render, 22);
                            render++;

                            // lastRender follows render past the spacer row.
                            lastRender = render;
                        }
                        ///Проверка на c "Эксплуатация машин"
                        var examineeExamCEM =
                                examineeExams.Where(x => x.TypeExam.Name == "C (Эксплуатация машин)").FirstOrDefault();
                        // The C(ЭМ) block adds a category and a table only; studies stays
                        // unchanged.
                        if (examineeExamCEM != null)
                        {
                            // "C(ЭМ)" is added to cats, and eight questions use the shared
                            // eight-question layout.
                            cats += string.IsNullOrEmpty(cats) ? "C(ЭМ)" : ", C(ЭМ)"; subjectCount = 8;
                            fillingPart = new object[column, 22];
                            for (int i = 0; i < column; i++)
                            {
                                ExcelHelper.AddRows(mysheet, render, 1, render, 22);
                                if (i == 0)
                                {
                                    fillingPart[i, 0] = "Категория C(ЭМ)";
                                    fillingPart[i, 1] = "Вопросы";
                                    // The same q sequence as the other eight-question blocks: 2,
                                    // 4, …, 14, then 18 after the extra bump.
                                    for (int q = taskColumn - 1, num = 1; num < (subjectCount + 1) && q < 22; q = q + 2, num++)
                                    {
                                        fillingPart[i, q] = num;
                                        if (num == subjectCount - 1 || num == subjectCount)
                                        {
                                            ExcelHelper.MergeCells(mysheet, q + 1, render, q + 4, render, true);
                                            q = q + 2;
                                        }
                                        else
                                        {
                                            ExcelHelper.MergeCells(mysheet, q + 1, render, q + 2, render, true);
                                        }
                                    }
                                }
                                else if (i == 1)
                                {
                                    fillingPart[i, 1] = "Ответы экзаменуемого";
                                    if (!string.IsNullOrEmpty(examineeExamCEM.Answers))
                                    {
                                        // The C(ЭМ) answers must split into at least eight
                                        // non-empty entries.
                                        var arrayAnswers = examineeExamCEM.Answers.Split(new[]
                                                {"#"},
                                            StringSplitOptions.RemoveEmptyEntries);
                                        for (int q = taskColumn - 1, num = 1;
                                            num < (subjectCount + 1) && q < 22;
                                            q = q + 2, num++)
                                        {
                                            fillingPart[i, q] = arrayAnswers[num - 1] != "НЕТ ОТВЕТА"
                                                ? arrayAnswers[num - 1]
                                                : "-";
                                            if (num == subjectCount - 1 || num == subjectCount)
                                            {
                                                ExcelHelper.MergeCells(mysheet, q + 1, render, q + 4, render, true);
                                                q = q + 2;
                                            }
                                            else
                                            {
                                                ExcelHelper.MergeCells(mysheet, q + 1, render, q + 2, render, true);
                                            }
                                        }
                                    }
                                    else
                                    {
                                        for (int q = taskColumn - 1, num = 1;
                                            num < (subjectCount + 1) && q < 22;
                                            q = q + 2, num++)
                                        {
                                            if (num == subjectCount - 1 || num == subjectCount)
                                            {
                                                ExcelHelper.MergeCells(mysheet, q + 1, render, q + 4, render, true);
                                                q = q + 2;
                                            }
                                            else
                                            {
                                                ExcelHelper.MergeCells(mysheet, q + 1, render, q + 2, render, true);
                                            }
                                        }
                                    }
                                }
                                else
                                {
                                    fillingPart[i, 1] = "Правильные ответы";
                                    //проставляем в нужные ячейки
                                    if (!string.IsNullOrEmpty(examineeExamCEM.RightAnswers))
                                    {
                                        // Right answers are copied without the no-answer
                                        // substitution, into the same spans as the answers.
                                        var arrayRightAnswers = examineeExamCEM.RightAnswers.Split(new[]
                                                {"#"},
                                            StringSplitOptions.RemoveEmptyEntries);
                                        for (int q = taskColumn - 1, num = 1;
                                            num < (subjectCount + 1) && q < 22;
                                            q = q + 2, num++)
                                        {
                                            fillingPart[i, q] = arrayRightAnswers[num - 1];
                                            if (num == subjectCount - 1 || num == subjectCount)
                                            {
                                                ExcelHelper.MergeCells(mysheet, q + 1, render, q + 4, render, true);
                                                q = q + 2;
                                            }
                                            else
                                            {
                                                ExcelHelper.MergeCells(mysheet, q + 1, render, q + 2, render, true);
                                            }
                                        }
                                    }
                                    else
                                    {
                                        for (int q = taskColumn - 1, num = 1;
                                            num < (subjectCount + 1) && q < 22;
                                            q = q + 2, num++)
                                        {
                                            if (num == subjectCount - 1 || num == subjectCount)
                                            {
                                                ExcelHelper.MergeCells(mysheet, q + 1, render, q + 4, render, true);
                                                q = q + 2;
                                            }
                                            else
                                            {
                                                ExcelHelper.MergeCells(mysheet, q + 1, render, q + 2, render, true);
                                            }
                                        }
                                    }
                                }

                                render++;
                            }

                            // Formatting and values cover the C(ЭМ) rows only, from lastRender to
                            // render - 1.
                            ExcelHelper.MakeTableAtRange(mysheet, lastRender, 1, render - 1, 22, false, true);
                            ExcelHelper.SetCellValues(mysheet, lastRender, 1, render - 1, 22, fillingPart);
                            ExcelHelper.MergeCells(mysheet, 1, lastRender, 1, render - 1,
                                true); /*объединяем по вертикали столбец 0*/

                            // The C(ЭМ) piece of passeds follows the same separator and precedence
                            // rules.
                            passeds += string.IsNullOrEmpty(passeds) ? "C(ЭМ)-" : ", C(ЭМ)-";
                            if (examineeExamCEM.HandMadePassed.HasValue)
                            {
                                passeds += examineeExamCEM.HandMadePassed.Value ? IsPassed : IsNotPassed;
                            }
                            else if (examineeExamCEM.Passed.HasValue)
                            {
                                passeds += examineeExamCEM.Passed.Value ? IsPassed : IsNotPassed;
                            }

                            //ДОБАВЛЯЕМ ПРОБЕЛ
                            ExcelHelper.AddRows(mysheet, render, 1, render, 22);
                            render++;

                            // The next block, D(БЭ), would start at the row now held by
                            // lastRender.
                            lastRender = render;
                        }
                        ///Проверка на d "Безопасная эксплуатация"
                        var examineeExamDBE =
                                examineeExams.Where(x => x.TypeExam.Name == "D (Безопасная эксплуатация)").FirstOrDefault();
                        // D(БЭ) adds the machine-safety subject if no earlier block did, like the
                        // other БЭ blocks.
                        if (examineeExamDBE != null)
                        {
                            if (!a1Exist)
                            {
                                //правила безопасной эксплуатации машин
                                a1Exist = true; studies += "правила безопасной эксплуатации машин";
                            }

                            // The category text "D(БЭ)" and eight questions are set.
                            cats += string.IsNullOrEmpty(cats) ? "D(БЭ)" : ", D(БЭ)"; subjectCount = 8;
                            fillingPart = new object[column, 22];
                            for (int i = 0; i < column; i++)
                            {
                                ExcelHelper.AddRows(mysheet, render, 1, render, 22);
                                if (i == 0)
                                {
                                    fillingPart[i, 0] = "Категория D(БЭ)";
                                    fillingPart[i, 1] = "Вопросы";
                                    // Eight questions fill columns 3–22: six two-column spans,
                                    // then two four-column spans.
                                    for (int q = taskColumn - 1, num = 1; num < (subjectCount + 1) && q < 22; q = q + 2, num++)
                                    {
                                        fillingPart[i, q] = num;
                                        if (num == subjectCount - 1 || num == subjectCount)
                                        {
                                            ExcelHelper.MergeCells(mysheet, q + 1, render, q + 4, render, true);
                                            q = q + 2;
                                        }
                                        else
                                        {
                                            ExcelHelper.MergeCells(mysheet, q + 1, render, q + 2, render, true);
                                        }
                                    }
                                }
                                else if (i == 1)
                                {
                                    fillingPart[i, 1] = "Ответы экзаменуемого";
                                    if (!string.IsNullOrEmpty(examineeExamDBE.Answers))
                                    {
                                        // Eight non-empty answers are required. Empty slots
                                        // between separators collapse and shift the answers after
                                        // them.
                                        var arrayAnswers = examineeExamDBE.Answers.Split(new[]
                                                {"#"},
                                            StringSplitOptions.RemoveEmptyEntries);
                                        for (int q = taskColumn - 1, num = 1;
                                            num < (subjectCount + 1) && q < 22;
                                            q = q + 2, num++)
                                        {
                                            fillingPart[i, q] = arrayAnswers[num - 1] != "НЕТ ОТВЕТА"
                                                ? arrayAnswers[num - 1]
                                                : "-";
                                            if (num == subjectCount - 1 || num == subjectCount)
                                            {
                                                ExcelHelper.MergeCells(mysheet, q + 1, render, q + 4, render, true);
                                                q = q + 2;
                                            }
                                            else
                                            {
                                                ExcelHelper.MergeCells(mysheet, q + 1, render, q + 2, render, true);
                                            }
                                        }
                                    }
                                    else
                                    {
                                        for (int q = taskColumn - 1, num = 1;
                                            num < (subjectCount + 1) && q < 22;
                                            q = q + 2, num++)
                                        {
                                            if (num == subjectCount - 1 || num == subjectCount)
                                            {
                                                ExcelHelper.MergeCells(mysheet, q + 1, render, q + 4, render, true);
                                                q = q + 2;
                                            }
                                            else
                                            {
                                                ExcelHelper.MergeCells(mysheet, q + 1, render, q + 2, render, true);
                                            }
                                        }
                                    }
                                }
                                else
                                {
                                    fillingPart[i, 1] = "Правильные ответы";
                                    //проставляем в нужные ячейки
                                    if (!string.IsNullOrEmpty(examineeExamDBE.RightAnswers))
                                    {
                                        // Right answers fill the D(БЭ) spans in order.
                                        var arrayRightAnswers = examineeExamDBE.RightAnswers.Split(new[]
                                                {"#"},
                                            StringSplitOptions.RemoveEmptyEntries);
                                        for (int q = taskColumn - 1, num = 1;
                                            num < (subjectCount + 1) && q < 22;
                                            q = q + 2, num++)
                                        {
                                            fillingPart[i, q] = arrayRightAnswers[num - 1];
                                            if (num == subjectCount - 1 || num == subjectCount)
                                            {
                                                ExcelHelper.MergeCells(mysheet, q + 1, render, q + 4, render, true);
                                                q = q + 2;
                                            }
                                            else
                                            {
                                                ExcelHelper.MergeCells(mysheet, q + 1, render, q + 2, render, true);
                                            }
                                        }
                                    }
                                    else
                                    {
                                        for (int q = taskColumn - 1, num = 1;
                                            num < (subjectCount + 1) && q < 22;
                                            q = q + 2, num++)
                                        {
                                            if (num == subjectCount - 1 || num == subjectCount)
                                            {
                                                ExcelHelper.MergeCells(mysheet, q + 1, render, q + 4, render, true);
                                                q = q + 2;
                                            }
                                            else
                                            {
                                                ExcelHelper.MergeCells(mysheet, q + 1, render, q + 2, render, true);
                                            }
                                        }
                                    }
                                }

                                render++;
                            }

                            // The D(БЭ) rows are formatted, filled and given their merged label
                            // column.
                            ExcelHelper.MakeTableAtRange(mysheet, lastRender, 1, render - 1, 22, false, true);
                            ExcelHelper.SetCellValues(mysheet, lastRender, 1, render - 1, 22, fillingPart);
                            ExcelHelper.MergeCells(mysheet, 1, lastRender, 1, render - 1,
                                true); /*объединяем по вертикали столбец 0*/

                            // "D(БЭ)-" plus the status is appended, with a separator when needed.
                            passeds += string.IsNullOrEmpty(passeds) ? "D(БЭ)-" : ", D(БЭ)-";
                            if (examineeExamDBE.HandMadePassed.HasValue)
                            {
                                passeds += examineeExamDBE.HandMadePassed.Value ? IsPassed : IsNotPassed;
                            }
                            else if (examineeExamDBE.Passed.HasValue)
                            {
                                passeds += examineeExamDBE.Passed.Value ? IsPassed : IsNotPassed;
                            }

                            //ДОБАВЛЯЕМ ПРОБЕЛ
                            ExcelHelper.AddRows(mysheet, render, 1, render, 22);
                            render++;

                            // lastRender moves past the spacer.
                            lastRender = render;
                        }
                        ///Проверка на d "Эксплуатация машин"
                        var examineeExamDEM =
                                examineeExams.Where(x => x.TypeExam.Name == "D (Эксплуатация машин)").FirstOrDefault();
                        // D(ЭМ) adds no subject text, only a category, a table and a result.
                        if (examineeExamDEM != null)
                        {
                            // "D(ЭМ)" is added to cats; the eight-question layout is reused.
                            cats += string.IsNullOrEmpty(cats) ? "D(ЭМ)" : ", D(ЭМ)"; subjectCount = 8;
                            fillingPart = new object[column, 22];
                            for (int i = 0; i < column; i++)
                            {
                                ExcelHelper.AddRows(mysheet, render, 1, render, 22);
                                if (i == 0)
                                {
                                    fillingPart[i, 0] = "Категория D(ЭМ)";
                                    fillingPart[i, 1] = "Вопросы";
                                    // q takes the values 2, 4, 6, 8, 10, 12, 14 and 18, the same
                                    // positions as the other eight-question blocks.
                                    for (int q = taskColumn - 1, num = 1; num < (subjectCount + 1) && q < 22; q = q + 2, num++)
                                    {
                                        fillingPart[i, q] = num;
                                        if (num == subjectCount - 1 || num == subjectCount)
                                        {
                                            ExcelHelper.MergeCells(mysheet, q + 1, render, q + 4, render, true);
                                            q = q + 2;
                                        }
                                        else
                                        {
                                            ExcelHelper.MergeCells(mysheet, q + 1, render, q + 2, render, true);
                                        }
                                    }
                                }
                                else if (i == 1)
                                {
                                    fillingPart[i, 1] = "Ответы экзаменуемого";
                                    if (!string.IsNullOrEmpty(examineeExamDEM.Answers))
                                    {
                                        // At least eight answer entries are expected for D(ЭМ).
                                        var arrayAnswers = examineeExamDEM.Answers.Split(new[]
                                                {"#"},
                                            StringSplitOptions.RemoveEmptyEntries);
                                        for (int q = taskColumn - 1, num = 1;
                                            num < (subjectCount + 1) && q < 22;
                                            q = q + 2, num++)
                                        {
                                            fillingPart[i, q] = arrayAnswers[num - 1] != "НЕТ ОТВЕТА"
                                                ? arrayAnswers[num - 1]
                                                : "-";
                                            if (num == subjectCount - 1 || num == subjectCount)
                                            {
                                                ExcelHelper.MergeCells(mysheet, q + 1, render, q + 4, render, true);
                                                q = q + 2;
                                            }
                                            else
                                            {
                                                ExcelHelper.MergeCells(mysheet, q + 1, render, q + 2, render, true);
                                            }
                                        }
                                    }
                                    else
                                    {
                                        for (int q = taskColumn - 1, num = 1;
                                            num < (subjectCount + 1) && q < 22;
                                            q = q + 2, num++)
                                        {
                                            if (num == subjectCount - 1 || num == subjectCount)
                                            {
                                                ExcelHelper.MergeCells(mysheet, q + 1, render, q + 4, render, true);
                                                q = q + 2;
                                            }
                                            else
                                            {
                                                ExcelHelper.MergeCells(mysheet, q + 1, render, q + 2, render, true);
                                            }
                                        }
                                    }
                                }
                                else
                                {
                                    fillingPart[i, 1] = "Правильные ответы";
                                    //проставляем в нужные ячейки
                                    if (!string.IsNullOrEmpty(examineeExamDEM.RightAnswers))
                                    {
                                        // D(ЭМ) right answers are placed under the matching
                                        // questions.
                                        var arrayRightAnswers = examineeExamDEM.RightAnswers.Split(new[]
                                                {"#"},
                                            StringSplitOptions.RemoveEmptyEntries);
                                        for (int q = taskColumn - 1, num = 1;
                                            num < (subjectCount + 1) && q < 22;
                                            q = q + 2, num++)
                                        {
                                            fillingPart[i, q] = arrayRightAnswers[num - 1];
                                            if (num == subjectCount - 1 || num == subjectCount)
                                            {
                                                ExcelHelper.MergeCells(mysheet, q + 1, render, q + 4, render, true);
                                                q = q + 2;
                                            }
                                            else
                                            {
                                                ExcelHelper.MergeCells(mysheet, q + 1, render, q + 2, render, true);
                                            }
                                        }
                                    }
                                    else
                                    {
                                        for (int q = taskColumn - 1, num = 1;
                                            num < (subjectCount + 1) && q < 22;
                                            q = q + 2, num++)
                                        {
                                            if (num == subjectCount - 1 || num == subjectCount)
                                            {
                                                ExcelHelper.MergeCells(mysheet, q + 1, render, q + 4, render, true);
                                                q = q + 2;
                                            }
                                            else
                                            {
                                                ExcelHelper.MergeCells(mysheet, q + 1, render, q + 2, render, true);
                                            }
                                        }
                                    }
                                }

                                render++;
                            }

                            // The three D(ЭМ) rows are formatted and written in one range.
                            ExcelHelper.MakeTableAtRange(mysheet, lastRender, 1, render - 1, 22, false, true);
                            ExcelHelper.SetCellValues(mysheet, lastRender, 1, render - 1, 22, fillingPart);
                            ExcelHelper.MergeCells(mysheet, 1, lastRender, 1, render - 1,
                                true); /*объединяем по вертикали столбец 0*/

                            // The D(ЭМ) result is appended after a separator when passeds is not
                            // empty.
                            passeds += string.IsNullOrEmpty(passeds) ? "D(ЭМ)-" : ", D(ЭМ)-";
                            if (examineeExamDEM.HandMadePassed.HasValue)
                            {
                                passeds += examineeExamDEM.HandMadePassed.Value ? IsPassed : IsNotPassed;
                            }
                            else if (examineeExamDEM.Passed.HasValue)
                            {
                                passeds += examineeExamDEM.Passed.Value ? IsPassed : IsNotPassed;
                            }

                            //ДОБАВЛЯЕМ ПРОБЕЛ
                            ExcelHelper.AddRows(mysheet, render, 1, render, 22);
                            render++;

                            // lastRender is set for the E(БЭ) block.
                            lastRender = render;
                        }
                        ///Проверка на e "Безопасная эксплуатация"
                        var examineeExamEBE =
                                examineeExams.Where(x => x.TypeExam.Name == "E (Безопасная эксплуатация)").FirstOrDefault();
                        // E(БЭ) adds the machine-safety subject when it is still absent from
                        // studies.
                        if (examineeExamEBE != null)
                        {
                            if (!a1Exist)
                            {
                                //правила безопасной эксплуатации машин
                                a1Exist = true; studies += "правила безопасной эксплуатации машин";
                            }

                            // "E(БЭ)" goes into cats, and eight questions are laid out as in the
                            // other БЭ blocks.
                            cats += string.IsNullOrEmpty(cats) ? "E(БЭ)" : ", E(БЭ)"; subjectCount = 8;
                            fillingPart = new object[column, 22];
                            for (int i = 0; i < column; i++)
                            {
                                ExcelHelper.AddRows(mysheet, render, 1, render, 22);
                                if (i == 0)
                                {
                                    fillingPart[i, 0] = "Категория E(БЭ)";
                                    fillingPart[i, 1] = "Вопросы";
                                    // Two-column spans for questions 1–6 and four-column spans for
                                    // 7 and 8 fill exactly columns 3 to 22.
                                    for (int q = taskColumn - 1, num = 1; num < (subjectCount + 1) && q < 22; q = q + 2, num++)
                                    {
                                        fillingPart[i, q] = num;
                                        if (num == subjectCount - 1 || num == subjectCount)
                                        {
                                            ExcelHelper.MergeCells(mysheet, q + 1, render, q + 4, render, true);
                                            q = q + 2;
                                        }
                                        else
                                        {
                                            ExcelHelper.MergeCells(mysheet, q + 1, render, q + 2, render, true);
                                        }
                                    }
                                }
                                else if (i == 1)
                                {
                                    fillingPart[i, 1] = "Ответы экзаменуемого";
                                    if (!string.IsNullOrEmpty(examineeExamEBE.Answers))
                                    {
                                        // Eight E(БЭ) answers are read. A shorter list throws
                                        // IndexOutOfRangeException.
                                        var arrayAnswers = examineeExamEBE.Answers.Split(new[]
                                                {"#"},
                                            StringSplitOptions.RemoveEmptyEntries);
                                        for (int q = taskColumn - 1, num = 1;
                                            num < (subjectCount + 1) && q < 22;
                                            q = q + 2, num++)
                                        {
                                            fillingPart[i, q] = arrayAnswers[num - 1] != "НЕТ ОТВЕТА"
                                                ? arrayAnswers[num - 1]
                                                : "-";
                                            if (num == subjectCount - 1 || num == subjectCount)
                                            {
                                                ExcelHelper.MergeCells(mysheet, q + 1, render, q + 4, render, true);
                                                q = q + 2;
                                            }
                                            else
                                            {
                                                ExcelHelper.MergeCells(mysheet, q + 1, render, q + 2, render, true);
                                            }
                                        }
                                    }
                                    else
                                    {
                                        for (int q = taskColumn - 1, num = 1;
                                            num < (subjectCount + 1) && q < 22;
                                            q = q + 2, num++)
                                        {
                                            if (num == subjectCount - 1 || num == subjectCount)
                                            {
                                                ExcelHelper.MergeCells(mysheet, q + 1, render, q + 4, render, true);
                                                q = q + 2;
                                            }
                                            else
                                            {
                                                ExcelHelper.MergeCells(mysheet, q + 1, render, q + 2, render, true);
                                            }
                                        }
                                    }
                                }
                                else
                                {
                                    fillingPart[i, 1] = "Правильные ответы";
                                    //проставляем в нужные ячейки
                                    if (!string.IsNullOrEmpty(examineeExamEBE.RightAnswers))
                                    {
                                        // Right answers are copied into the same eight spans.
                                        var arrayRightAnswers = examineeExamEBE.RightAnswers.Split(new[]
                                                {"#"},
                                            StringSplitOptions.RemoveEmptyEntries);
                                        for (int q = taskColumn - 1, num = 1;
                                            num < (subjectCount + 1) && q < 22;
                                            q = q + 2, num++)
                                        {
                                            fillingPart[i, q] = arrayRightAnswers[num - 1];
                                            if (num == subjectCount - 1 || num == subjectCount)
                                            {
                                                ExcelHelper.MergeCells(mysheet, q + 1, render, q + 4, render, true);
                                                q = q + 2;
                                            }
                                            else
                                            {
                                                ExcelHelper.MergeCells(mysheet, q + 1, render, q + 2, render, true);
                                            }
                                        }
                                    }
                                    else
                                    {
                                        for (int q = taskColumn - 1, num = 1;
                                            num < (subjectCount + 1) && q < 22;
                                            q = q + 2, num++)
                                        {
                                            if (num == subjectCount - 1 || num == subjectCount)
                                            {
                                                ExcelHelper.MergeCells(mysheet, q + 1, render, q + 4, render, true);
                                                q = q + 2;
                                            }
                                            else
                                            {
                                                ExcelHelper.MergeCells(mysheet, q + 1, render, q + 2, render, true);
                                            }
                                        }
                                    }
                                }

                                render++;
                            }

                            // The E(БЭ) block is formatted and written over its three rows.
                            ExcelHelper.MakeTableAtRange(mysheet, lastRender, 1, render - 1, 22, false, true);
                            ExcelHelper.SetCellValues(mysheet, lastRender, 1, render - 1, 22, fillingPart);
                            ExcelHelper.MergeCells(mysheet, 1, lastRender, 1, render - 1,
                                true); /*объединяем по вертикали столбец 0*/

                            // "E(БЭ)-" and its status are appended with the usual separator rule.
                            passeds += string.IsNullOrEmpty(passeds) ? "E(БЭ)-" : ", E(БЭ)-";
                            if (examineeExamEBE.HandMadePassed.HasValue)
                            {
                                passeds += examineeExamEBE.HandMadePassed.Value ? IsPassed : IsNotPassed;
                            }
                            else if (examineeExamEBE.Passed.HasValue)
                            {
                                passeds += examineeExamEBE.Passed.Value ? IsPassed : IsNotPassed;
                            }

                            //ДОБАВЛЯЕМ ПРОБЕЛ
                            ExcelHelper.AddRows(mysheet, render, 1, render, 22);
                            render++;

                            // The row after the spacer starts the next block.
                            lastRender = render;
                        }
                        ///Проверка на e "Эксплуатация машин"
                        var examineeExamEEM =
                                examineeExams.Where(x => x.TypeExam.Name == "E (Эксплуатация машин)").FirstOrDefault();
                        // E(ЭМ) records a category and a table but adds no subject text.
                        if (examineeExamEEM != null)
                        {
                            // "E(ЭМ)" is added to cats, and eight questions are set.
                            cats += string.IsNullOrEmpty(cats) ? "E(ЭМ)" : ", E(ЭМ)"; subjectCount = 8;
                            fillingPart = new object[column, 22];
                            for (int i = 0; i < column; i++)
                            {
                                ExcelHelper.AddRows(mysheet, render, 1, render, 22);
                                if (i == 0)
                                {
                                    fillingPart[i, 0] = "Категория E(ЭМ)";
                                    fillingPart[i, 1] = "Вопросы";
                                    // The standard eight-question q sequence, ending with question
                                    // 8 at index 18 and the merge 19–22.
                                    for (int q = taskColumn - 1, num = 1; num < (subjectCount + 1) && q < 22; q = q + 2, num++)
                                    {
                                        fillingPart[i, q] = num;
                                        if (num == subjectCount - 1 || num == subjectCount)
                                        {
                                            ExcelHelper.MergeCells(mysheet, q + 1, render, q + 4, render, true);
                                            q = q + 2;
                                        }
                                        else
                                        {
                                            ExcelHelper.MergeCells(mysheet, q + 1, render, q + 2, render, true);
                                        }
                                    }
                                }
                                else if (i == 1)
                                {
                                    fillingPart[i, 1] = "Ответы экзаменуемого";
                                    if (!string.IsNullOrEmpty(examineeExamEEM.Answers))
                                    {
                                        // The E(ЭМ) answers must yield eight non-empty entries.
                                        var arrayAnswers = examineeExamEEM.Answers.Split(new[]
                                                {"#"},
                                            StringSplitOptions.RemoveEmptyEntries);
                                        for (int q = taskColumn - 1, num = 1;
                                            num < (subjectCount + 1) && q < 22;
                                            q = q + 2, num++)
                                        {
                                            fillingPart[i, q] = arrayAnswers[num - 1] != "НЕТ ОТВЕТА"
                                                ? arrayAnswers[num - 1]
                                                : "-";
                                            if (num == subjectCount - 1 || num == subjectCount)
                                            {
                                                ExcelHelper.MergeCells(mysheet, q + 1, render, q + 4, render, true);
                                                q = q + 2;
                                            }
                                            else
                                            {
                                                ExcelHelper.MergeCells(mysheet, q + 1, render, q + 2, render, true);
                                            }
                                        }
                                    }
                                    else
                                    {
                                        for (int q = taskColumn - 1, num = 1;
                                            num < (subjectCount + 1) && q < 22;
                                            q = q + 2, num++)
                                        {
                                            if (num == subjectCount - 1 || num == subjectCount)
                                            {
                                                ExcelHelper.MergeCells(mysheet, q + 1, render, q + 4, render, true);
                                                q = q + 2;
                                            }
                                            else
                                            {
                                                ExcelHelper.MergeCells(mysheet, q + 1, render, q + 2, render, true);
                                            }
                                        }
                                    }
                                }
                                else
                                {
                                    fillingPart[i, 1] = "Правильные ответы";
                                    //проставляем в нужные ячейки
                                    if (!string.IsNullOrEmpty(examineeExamEEM.RightAnswers))
                                    {
                                        // Right answers for E(ЭМ) fill the matching spans, copied
                                        // as stored.
                                        var arrayRightAnswers = examineeExamEEM.RightAnswers.Split(new[]
                                                {"#"},
                                            StringSplitOptions.RemoveEmptyEntries);
                                        for (int q = taskColumn - 1, num = 1;
                                            num < (subjectCount + 1) && q < 22;
                                            q = q + 2, num++)
                                        {
                                            fillingPart[i, q] = arrayRightAnswers[num - 1];
                                            if (num == subjectCount - 1 || num == subjectCount)
                                            {
                                                ExcelHelper.MergeCells(mysheet, q + 1, render, q + 4, render, true);
                                                q = q + 2;
                                            }
                                            else
                                            {
                                                ExcelHelper.MergeCells(mysheet, q + 1, render, q + 2, render, true);
                                            }
                                        }
                                    }
                                    else
                                    {
                                        for (int q = taskColumn - 1, num = 1;
                                            num < (subjectCount + 1) && q < 22;
                                            q = q + 2, num++)
                                        {
                                            if (num == subjectCount - 1 || num == subjectCount)
                                            {
                                                ExcelHelper.MergeCells(mysheet, q + 1, render, q + 4, render, true);
                                                q = q + 2;
                                            }
                                            else
                                            {
                                                ExcelHelper.MergeCells(mysheet, q + 1, render, q + 2, render, true);
                                            }
                                        }
                                    }
                                }

                                render++;
                            }

                            // The E(ЭМ) rows are formatted and filled.
                            ExcelHelper.MakeTableAtRange(mysheet, lastRender, 1, render - 1, 22, false, true);
                            ExcelHelper.SetCellValues(mysheet, lastRender, 1, render - 1, 22, fillingPart);
                            ExcelHelper.MergeCells(mysheet, 1, lastRender, 1, render - 1,
                                true); /*объединяем по вертикали столбец 0*/

                            // The E(ЭМ) result text is appended.
                            passeds += string.IsNullOrEmpty(passeds) ? "E(ЭМ)-" : ", E(ЭМ)-";
                            if (examineeExamEEM.HandMadePassed.HasValue)
                            {
                                passeds += examineeExamEEM.HandMadePassed.Value ? IsPassed : IsNotPassed;
                            }
                            else if (examineeExamEEM.Passed.HasValue)
                            {
                                passeds += examineeExamEEM.Passed.Value ? IsPassed : IsNotPassed;
                            }

                            //ДОБАВЛЯЕМ ПРОБЕЛ
                            ExcelHelper.AddRows(mysheet, render, 1, render, 22);
                            render++;

                            // lastRender is moved past the spacer for the F(БЭ) block.
                            lastRender = render;
                        }
                        ///Проверка на f "Безопасная эксплуатация"
                        var examineeExamFBE =
                                examineeExams.Where(x => x.TypeExam.Name == "F (Безопасная эксплуатация)").FirstOrDefault();
                        // F(БЭ) is the last block that can add the machine-safety subject to
                        // studies.
                        if (examineeExamFBE != null)
                        {
                            if (!a1Exist)
                            {
                                //правила безопасной эксплуатации машин
                                a1Exist = true; studies += "правила безопасной эксплуатации машин";
                            }

                            // "F(БЭ)" goes into cats, and eight questions use the shared
                            // two-and-four column layout.
                            cats += string.IsNullOrEmpty(cats) ? "F(БЭ)" : ", F(БЭ)"; subjectCount = 8;
                            fillingPart = new object[column, 22];
                            for (int i = 0; i < column; i++)
                            {
                                ExcelHelper.AddRows(mysheet, render, 1, render, 22);
                                if (i == 0)
                                {
                                    fillingPart[i, 0] = "Категория F(БЭ)";
                                    fillingPart[i, 1] = "Вопросы";
                                    // The same merges as the other eight-question blocks: 3–4 …
                                    // 13–14, 15–18, 19–22.
                                    for (int q = taskColumn - 1, num = 1; num < (subjectCount + 1) && q < 22; q = q + 2, num++)
                                    {
                                        fillingPart[i, q] = num;
                                        if (num == subjectCount - 1 || num == subjectCount)
                                        {
                                            ExcelHelper.MergeCells(mysheet, q + 1, render, q + 4, render, true);
                                            q = q + 2;
                                        }
                                        else
                                        {
                                            ExcelHelper.MergeCells(mysheet, q + 1, render, q + 2, render, true);
                                        }
                                    }
                                }
                                else if (i == 1)
                                {
                                    fillingPart[i, 1] = "Ответы экзаменуемого";
                                    if (!string.IsNullOrEmpty(examineeExamFBE.Answers))
                                    {
                                        // Eight F(БЭ) answers are read, with "-" shown for the
                                        // no-answer marker.
                                        var arrayAnswers = examineeExamFBE.Answers.Split(new[]
                                                {"#"},
                                            StringSplitOptions.RemoveEmptyEntries);
                                        for (int q = taskColumn - 1, num = 1;
                                            num < (subjectCount + 1) && q < 22;
                                            q = q + 2, num++)
                                        {
                                            fillingPart[i, q] = arrayAnswers[num - 1] != "НЕТ ОТВЕТА"
                                                ? arrayAnswers[num - 1]
                                                : "-";
                                            if (num == subjectCount - 1 || num == subjectCount)
                                            {
                                                ExcelHelper.MergeCells(mysheet, q + 1, render, q + 4, render, true);
                                                q = q + 2;
                                            }
                                            else
                                            {
                                                ExcelHelper.MergeCells(mysheet, q + 1, render, q + 2, render, true);
                                            }
                                        }
                                    }
                                    else
                                    {
                                        for (int q = taskColumn - 1, num = 1;
                                            num < (subjectCount + 1) && q < 22;
                                            q = q + 2, num++)
                                        {
                                            if (num == subjectCount - 1 || num == subjectCount)
                                            {
                                                ExcelHelper.MergeCells(mysheet, q + 1, render, q + 4, render, true);
                                                q = q + 2;
                                            }
                                            else
                                            {
                                                ExcelHelper.MergeCells(mysheet, q + 1, render, q + 2, render, true);
                                            }
                                        }
                                    }
                                }
                                else
                                {
                                    fillingPart[i, 1] = "Правильные ответы";
                                    //проставляем в нужные ячейки
                                    if (!string.IsNullOrEmpty(examineeExamFBE.RightAnswers))
                                    {
                                        // Right answers for F(БЭ) are placed under the matching
                                        // questions.
                                        var arrayRightAnswers = examineeExamFBE.RightAnswers.Split(new[]
                                                {"#"},
                                            StringSplitOptions.RemoveEmptyEntries);
                                        for (int q = taskColumn - 1, num = 1;
                                            num < (subjectCount + 1) && q < 22;
                                            q = q + 2, num++)
                                        {
                                            fillingPart[i, q] = arrayRightAnswers[num - 1];
                                            if (num == subjectCount - 1 || num == subjectCount)
                                            {
                                                ExcelHelper.MergeCells(mysheet, q + 1, render, q + 4, render, true);
                                                q = q + 2;
                                            }
                                            else
                                            {
                                                ExcelHelper.MergeCells(mysheet, q + 1, render, q + 2, render, true);
                                            }
                                        }
                                    }
                                    else
                                    {
                                        for (int q = taskColumn - 1, num = 1;
                                            num < (subjectCount + 1) && q < 22;
                                            q = q + 2, num++)
                                        {
                                            if (num == subjectCount - 1 || num == subjectCount)
                                            {
                                                ExcelHelper.MergeCells(mysheet, q + 1, render, q + 4, render, true);
                                                q = q + 2;
                                            }
                                            else
                                            {
                                                ExcelHelper.MergeCells(mysheet, q + 1, render, q + 2, render, true);
                                            }
                                        }
                                    }
                                }

                                render++;
                            }

                            // The F(БЭ) rows are formatted and written.
                            ExcelHelper.MakeTableAtRange(mysheet, lastRender, 1, render - 1, 22, false, true);
                            ExcelHelper.SetCellValues(mysheet, lastRender, 1, render - 1, 22, fillingPart);
                            ExcelHelper.MergeCells(mysheet, 1, lastRender, 1, render - 1,
                                true); /*объединяем по вертикали столбец 0*/

                            // "F(БЭ)-" joins passeds, followed by the status.
                            passeds += string.IsNullOrEmpty(passeds) ? "F(БЭ)-" : ", F(БЭ)-";
                            if (examineeExamFBE.HandMadePassed.HasValue)
                            {
                                passeds += examineeExamFBE.HandMadePassed.Value ? IsPassed : IsNotPassed;
                            }
                            else if (examineeExamFBE.Passed.HasValue)
                            {
                                passeds += examineeExamFBE.Passed.Value ? IsPassed : IsNotPassed;
                            }

                            //ДОБАВЛЯЕМ ПРОБЕЛ
                            ExcelHelper.AddRows(mysheet, render, 1, render, 22);
                            render++;

                            // lastRender marks the start of the F(ЭМ) block.
                            lastRender = render;
                        }
                        ///Проверка на f "Эксплуатация машин"
                        var examineeExamFEM =
                                examineeExams.Where(x => x.TypeExam.Name == "F (Эксплуатация машин)").FirstOrDefault();
                        // F(ЭМ) has its own fifteen-question layout and adds no subject text.
                        if (examineeExamFEM != null)
                        {
                            // subjectCount 15 is the largest count among the blocks that merge
                            // cells. The spans mix one-column and two-column cells to fit in
                            // columns 3–22.
                            cats += string.IsNullOrEmpty(cats) ? "F(ЭМ)" : ", F(ЭМ)"; subjectCount = 15;
                            fillingPart = new object[column, 22];
                            for (int i = 0; i < column; i++)
                            {
                                ExcelHelper.AddRows(mysheet, render, 1, render, 22);
                                if (i == 0)
                                {
                                    fillingPart[i, 0] = "Категория F(ЭМ)";
                                    fillingPart[i, 1] = "Вопросы";
                                    // q steps by 1 from 2. Questions 1–10 take single columns
                                    // 3–12. From question 11 each question takes two columns, and
                                    // the in-loop q++ skips the second one: 11 merges 13–14, 12
                                    // merges 15–16, 13 merges 17–18, 14 merges 19–20 and 15 merges
                                    // 21–22, after which num reaches 16 and the loop ends.
                                    for (int q = taskColumn - 1, num = 1; num < (subjectCount + 1) && q < 22; q++, num++)
                                    {
                                        fillingPart[i, q] = num;
                                        // num > 10 picks the questions that get two-column spans.
                                        if (num > 10)
                                        {
                                            ExcelHelper.MergeCells(mysheet, q + 1, render, q + 2, render, true);
                                            // This extra increment, together with the loop's own
                                            // q++, moves q two columns on past the merged pair.
                                            q++;
                                        }
                                        else
                                        {
                                            // A merge from q + 1 to q + 1 covers a single cell, so
                                            // questions 1–10 keep one column each.
                                            ExcelHelper.MergeCells(mysheet, q + 1, render, q + 1, render, true);
                                        }
                                    }
                                }
                                else if (i == 1)
                                {
                                    fillingPart[i, 1] = "Ответы экзаменуемого";
                                    if (!string.IsNullOrEmpty(examineeExamFEM.Answers))
                                    {
                                        // Fifteen non-empty answers are needed. Fewer after
                                        // splitting throws IndexOutOfRangeException.
                                        var arrayAnswers = examineeExamFEM.Answers.Split(new[]
                                                {"#"},
                                            StringSplitOptions.RemoveEmptyEntries);
                                        for (int q = taskColumn - 1, num = 1;
                                            num < (subjectCount + 1) && q < 22;
                                            q++, num++)
                                        {
                                            // Each answer sits at the same index as its question
                                            // number, with the no-answer marker shown as "-".
                                            fillingPart[i, q] = arrayAnswers[num - 1] != "НЕТ ОТВЕТА"
                                                ? arrayAnswers[num - 1]
                                                : "-";
                                            // The answer row repeats the single-then-double column
                                            // rule so it lines up with the question numbers.
                                            if (num > 10)
                                            {
                                                ExcelHelper.MergeCells(mysheet, q + 1, render, q + 2, render, true);
                                                q++;
                                            }
                                            else
                                            {
                                                ExcelHelper.MergeCells(mysheet, q + 1, render, q + 1, render, true);
                                            }
                                        }
                                    }
                                    else
                                    {
                                        for (int q = taskColumn - 1, num = 1;
                                            num < (subjectCount + 1) && q < 22;
                                            q++, num++)
                                        {
                                            if (num > 10)
                                            {
                                                ExcelHelper.MergeCells(mysheet, q + 1, render, q + 2, render, true);
                                                q++;
                                            }
                                            else
                                            {
                                                ExcelHelper.MergeCells(mysheet, q + 1, render, q + 1, render, true);
                                            }
                                        }
                                    }
                                }
                                else
                                {
                                    fillingPart[i, 1] = "Правильные ответы";
                                    //проставляем в нужные ячейки
                                    if (!string.IsNullOrEmpty(examineeExamFEM.RightAnswers))
                                    {
                                        // Fifteen right answers are read and placed at the same
                                        // positions.
                                        var arrayRightAnswers = examineeExamFEM.RightAnswers.Split(new[]
                                                {"#"},
                                            StringSplitOptions.RemoveEmptyEntries);
                                        for (int q = taskColumn - 1, num = 1;
                                            num < (subjectCount + 1) && q < 22;
                                            q++, num++)
                                        {
                                            fillingPart[i, q] = arrayRightAnswers[num - 1];
                                            if (num > 10)
                                            {
                                                ExcelHelper.MergeCells(mysheet, q + 1, render, q + 2, render, true);
                                                q++;
                                            }
                                            else
                                            {
                                                ExcelHelper.MergeCells(mysheet, q + 1, render, q + 1, render, true);
                                            }
                                        }
                                    }
                                    else
                                    {
                                        for (int q = taskColumn - 1, num = 1;
                                            num < (subjectCount + 1) && q < 22;
                                            q++, num++)
                                        {
                                            if (num > 10)
                                            {
                                                ExcelHelper.MergeCells(mysheet, q + 1, render, q + 2, render, true);
                                                q++;
                                            }
                                            else
                                            {
                                                ExcelHelper.MergeCells(mysheet, q + 1, render, q + 1, render, true);
                                            }
                                        }
                                    }
                                }

                                render++;
                            }

                            // The F(ЭМ) rows are formatted and written as one range.
                            ExcelHelper.MakeTableAtRange(mysheet, lastRender, 1, render - 1, 22, false, true);
                            ExcelHelper.SetCellValues(mysheet, lastRender, 1, render - 1, 22, fillingPart);
                            ExcelHelper.MergeCells(mysheet, 1, lastRender, 1, render - 1,
                                true); /*объединяем по вертикали столбец 0*/

                            // "F(ЭМ)-" and its status are appended with the usual separator.
                            passeds += string.IsNullOrEmpty(passeds) ? "F(ЭМ)-" : ", F(ЭМ)-";
                            if (examineeExamFEM.HandMadePassed.HasValue)
                            {
                                passeds += examineeExamFEM.HandMadePassed.Value ? IsPassed : IsNotPassed;
                            }
                            else if (examineeExamFEM.Passed.HasValue)
                            {
                                passeds += examineeExamFEM.Passed.Value ? IsPassed : IsNotPassed;
                            }

                            //ДОБАВЛЯЕМ ПРОБЕЛ
                            ExcelHelper.AddRows(mysheet, render, 1, render, 22);
                            render++;

                            // lastRender is set for the ТМ block.
                            lastRender = render;
                        }
                        ///Проверка на ТМ
                        var examineeExamTm =
                                examineeExams.Where(x => x.TypeExam.Name == "ТМ").FirstOrDefault();
                        // ТМ adds a category and a table only; studies is unchanged.
                        if (examineeExamTm != null)
                        {
                            // Ten questions, each two columns wide.
                            cats += string.IsNullOrEmpty(cats) ? "ТМ" : ", ТМ"; subjectCount = 10;
                            fillingPart = new object[column, 22];
                            for (int i = 0; i < column; i++)
                            {
                                ExcelHelper.AddRows(mysheet, render, 1, render, 22);
                                if (i == 0)
                                {
                                    fillingPart[i, 0] = "Категория ТМ";
                                    fillingPart[i, 1] = "Вопросы";
                                    // q runs 2, 4, …, 20, so question n merges columns 2n+1 to
                                    // 2n+2: 3–4 up to 21–22 for question 10.
                                    for (int q = taskColumn - 1, num = 1; num < (subjectCount + 1) && q < 22; q = q + 2, num++)
                                    {
                                        fillingPart[i, q] = num;
                                        ExcelHelper.MergeCells(mysheet, q + 1, render, q + 2, render, true);
                                    }
                                }
                                else if (i == 1)
                                {
                                    fillingPart[i, 1] = "Ответы экзаменуемого";
                                    if (!string.IsNullOrEmpty(examineeExamTm.Answers))
                                    {
                                        // Ten non-empty answers are needed. Fewer throws
                                        // IndexOutOfRangeException.
                                        var arrayAnswers = examineeExamTm.Answers.Split(new[]
                                                {"#"},
                                            StringSplitOptions.RemoveEmptyEntries);
                                        for (int q = taskColumn - 1, num = 1;
                                            num < (subjectCount + 1) && q < 22;
                                            q = q + 2, num++)
                                        {
                                            fillingPart[i, q] = arrayAnswers[num - 1] != "НЕТ ОТВЕТА"
                                                ? arrayAnswers[num - 1]
                                                : "-";
                                            ExcelHelper.MergeCells(mysheet, q + 1, render, q + 2, render, true);
                                        }
                                    }
                                    else
                                    {
                                        for (int q = taskColumn - 1, num = 1;
                                            num < (subjectCount + 1) && q < 22;
                                            q = q + 2, num++)
                                        {
                                            ExcelHelper.MergeCells(mysheet, q + 1, render, q + 2, render, true);
                                        }
                                    }
                                }
                                else
                                {
                                    fillingPart[i, 1] = "Правильные ответы";
                                    //проставляем в нужные ячейки
                                    if (!string.IsNullOrEmpty(examineeExamTm.RightAnswers))
                                    {
                                        // Ten right answers are placed under the ten two-column
                                        // questions.
                                        var arrayRightAnswers = examineeExamTm.RightAnswers.Split(new[]
                                                {"#"},
                                            StringSplitOptions.RemoveEmptyEntries);
                                        for (int q = taskColumn - 1, num = 1;
                                            num < (subjectCount + 1) && q < 22;
                                            q = q + 2, num++)
                                        {
                                            fillingPart[i, q] = arrayRightAnswers[num - 1];
                                            ExcelHelper.MergeCells(mysheet, q + 1, render, q + 2, render, true);
                                        }
                                    }
                                    else
                                    {
                                        for (int q = taskColumn - 1, num = 1;
                                            num < (subjectCount + 1) && q < 22;
                                            q = q + 2, num++)
                                        {
                                            ExcelHelper.MergeCells(mysheet, q + 1, render, q + 2, render, true);
                                        }
                                    }
                                }

                                render++;
                            }

                            // The ТМ rows are formatted and written.
                            ExcelHelper.MakeTableAtRange(mysheet, lastRender, 1, render - 1, 22, false, true);
                            ExcelHelper.SetCellValues(mysheet, lastRender, 1, render - 1, 22, fillingPart);
                            ExcelHelper.MergeCells(mysheet, 1, lastRender, 1, render - 1,
                                true); /*объединяем по вертикали столбец 0*/

                            // "ТМ-" is appended with its status.
                            passeds += string.IsNullOrEmpty(passeds) ? "ТМ-" : ", ТМ-";
                            if (examineeExamTm.HandMadePassed.HasValue)
                            {
                                passeds += examineeExamTm.HandMadePassed.Value ? IsPassed : IsNotPassed;
                            }
                            else if (examineeExamTm.Passed.HasValue)
                            {
                                passeds += examineeExamTm.Passed.Value ? IsPassed : IsNotPassed;
                            }

                            //ДОБАВЛЯЕМ ПРОБЕЛ
                            ExcelHelper.AddRows(mysheet, render, 1, render, 22);
                            render++;

                            // lastRender points at the row where the ПДД block starts.
                            lastRender = render;
                        }
                        ///Проверка на ПДД
                        var examineeExamPdd =
                                examineeExams.Where(x => x.TypeExam.Name == "ПДД").FirstOrDefault();
                        // ПДД is the last block, and it is the only one that adds a subject other
                        // than machine safety.
                        if (examineeExamPdd != null)
                        {
                            // The road-rules subject is appended after ", " when studies already
                            // has text. With only ПДД found, studies is just that subject.
                            studies += string.IsNullOrEmpty(studies) ? "правила дорожного движения" : ", правила дорожного движения";
                            cats += string.IsNullOrEmpty(cats) ? "ПДД" : ", ПДД";

                            //ПДД
                            subjectCount = 20; //НОВЫЕ БИЛЕТЫ
                            // The buffer width is subjectCount + 2 = 22, the same width as the
                            // other blocks, so the write below still matches the 22-column range.
                            fillingPart = new object[column, subjectCount + 2];
                            for (int i = 0; i < column; i++)
                            {
                                // Unlike the other blocks, this one makes no per-question merges;
                                // each question keeps one column.
                                ExcelHelper.AddRows(mysheet, render, 1, render, 22);
                                if (i == 0)
                                {
                                    fillingPart[i, 0] = "Категория ПДД";
                                    fillingPart[i, 1] = "Вопросы";
                                    // Question n goes to index n + 1, which is sheet column n + 2,
                                    // so 1 lands in column 3 and 20 in column 22.
                                    for (int num = 0; num < subjectCount; num++)
                                    {
                                        fillingPart[i, num + 2] = num + 1;
                                    }
                                }
                                else if (i == 1)
                                {
                                    fillingPart[i, 1] = "Ответы экзаменуемого";
                                    // Without an answer string only the caption is set. No merges
                                    // are needed because the cells are single columns.
                                    if (!string.IsNullOrEmpty(examineeExamPdd.Answers))
                                    {
                                        // Twenty non-empty entries are read by index. A shorter
                                        // list throws IndexOutOfRangeException.
                                        var arrayAnswers = examineeExamPdd.Answers.Split(new[]
                                                {"#"},
                                            StringSplitOptions.RemoveEmptyEntries);
                                        for (int num = 0; num < subjectCount; num++)
                                        {
                                            // Answer k + 1 is written to index k + 2, directly
                                            // under its question number.
                                            fillingPart[i, num + 2] = arrayAnswers[num] != "НЕТ ОТВЕТА"
                                                ? arrayAnswers[num]
                                                : "-";
                                        }
                                    }
                                }
                                else
                                {
                                    fillingPart[i, 1] = "Правильные ответы";
                                    //проставляем в нужные ячейки
                                    if (!string.IsNullOrEmpty(examineeExamPdd.RightAnswers))
                                    {
                                        // Twenty right answers are copied into the same indices.
                                        var arrayRightAnswers = examineeExamPdd.RightAnswers.Split(new[]
                                                {"#"},
                                            StringSplitOptions.RemoveEmptyEntries);
                                        for (int num = 0; num < subjectCount; num++)
                                        {
                                            fillingPart[i, num + 2] = arrayRightAnswers[num];
                                        }
                                    }
                                }

                                render++;
                            }

                            // The ПДД rows are formatted and written as one range.
                            ExcelHelper.MakeTableAtRange(mysheet, lastRender, 1, render - 1, 22, false, true);
                            ExcelHelper.SetCellValues(mysheet, lastRender, 1, render - 1, 22, fillingPart);
                            ExcelHelper.MergeCells(mysheet, 1, lastRender, 1, render - 1,
                                true); /*объединяем по вертикали столбец 0*/

                            // "ПДД-" and its status finish the passeds text; with ПДД only,
                            // passeds is "ПДД-" plus the status.
                            passeds += string.IsNullOrEmpty(passeds) ? "ПДД-" : ", ПДД-";
                            if (examineeExamPdd.HandMadePassed.HasValue)
                            {
                                passeds += examineeExamPdd.HandMadePassed.Value ? IsPassed : IsNotPassed;
                            }
                            else if (examineeExamPdd.Passed.HasValue)
                            {
                                passeds += examineeExamPdd.Passed.Value ? IsPassed : IsNotPassed;
                            }

                            //ДОБАВЛЯЕМ ПРОБЕЛ
                            ExcelHelper.AddRows(mysheet, render, 1, render, 22);
                            render++;

                            // After the last spacer, render is the row just below all blocks. The
                            // summary positions below are counted from it.
                            lastRender = render;
                        }


                        // Autosizing runs once, after every block, over a range that reaches row
                        // render. It is followed by the subject list at row 9, column 1 and the
                        // category list at row 11, column 2.
                        ExcelHelper.AutoSizeRange(mysheet, 1, 1, 22, render, true, false);

                        //НАПИСАННОЕ НАД ТАБЛИЦЕЙ
                        //дисциплины
                        ExcelHelper.SetCell(mysheet, 9, 1, studies);
                        //категории
                        ExcelHelper.SetCell(mysheet, 11, 2, cats);

                        //прибавляем 2 за счет ошибки аплихешн
                        render += 2;
                        // The result line goes into column 3, two rows below the last spacer. With
                        // a single AI id 101 block, render is 17 after the spacer, so passeds goes
                        // to row 19.
                        ExcelHelper.SetCell(mysheet, render, 3, passeds);
                        // Three more rows down is the examinee's line: row 22 in that example. The
                        // short name there is the full ExamineeFirstName plus a space, then the
                        // first letters of ExamineeName and ExamineeLastName, each with a dot;
                        // "Aaa", "Bbb", "Ccc" gives "Aaa B.C.", and empty parts are left out.
                        render += 3;
                        //ФАМИЛИЯ ЭКЗАМЕНУЕМОГО
                        ExcelHelper.SetCell(mysheet, render, 12, $"{(!string.IsNullOrEmpty(examineeExamView.ExamineeFirstName) ? $"{examineeExamView.ExamineeFirstName} " : "")}" +
                                                                 $"{(!string.IsNullOrEmpty(examineeExamView.ExamineeName) ? $"{examineeExamView.ExamineeName[0]}." : "")}" +
                                                                 $"{(!string.IsNullOrEmpty(examineeExamView.ExamineeLastName) ? $"{examineeExamView.ExamineeLastName[0]}." : "")}");
                        // Two rows further, row 24 in the same example, is the line for the
                        // inspector's name, in the same column 12.
                        render += 2;
                        //ФИО ЭКЗАМЕНАТОРА
                        var inspectorFio = "";
                        // A null or empty InspectorFIO leaves inspectorFio empty, and the empty
                        // string is still written to the cell.
                        if (!string.IsNullOrEmpty(exam.InspectorFIO))
                        {
                            // This splits on spaces, dropping the empty parts of doubled spaces.
                            string[] splits = exam.InspectorFIO.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                            // Exactly three parts are shortened to the first part in full plus the
                            // first letters of the second and third, each followed by a dot.
                            if (splits.Length == 3)
                            {
                                // "Aaa Bbb Ccc" becomes "Aaa B. C.", with a space after each dot,
                                // unlike the examinee short name above.
                                inspectorFio = $"{splits[0]} {splits[1][0]}. {splits[2][0]}.";
                            }
                            else
                            {
                                // Any count of parts other than three writes InspectorFIO
                                // unchanged, including any doubled spaces the split would have
                                // dropped.
                                inspectorFio = string.IsNullOrEmpty(exam.InspectorFIO) ? "" : exam.InspectorFIO;
                            }
                        }

                        // The inspector name goes into column 12, directly below the examinee name
                        // column.
                        ExcelHelper.SetCell(mysheet, render, 12, inspectorFio);
                    }
                }
            }

            // This call is reached after a complete fill, after the null-exam skip and after a
            // missing template with templatesType other than "2". excelApp here is the value
            // GetXlc may have set.
            ExcelHelper.ReleaseExcel(excelApp, xlc);
        }
    }
}
