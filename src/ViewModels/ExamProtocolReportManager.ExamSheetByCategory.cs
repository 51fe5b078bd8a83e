/*
 * Fills one Word protocol sheet for one examinee's exam in one category. It first picks a template
 * by region code, category and, for AI and AIII, the type ids of the examinee's exam rows. It then
 * writes exam dates and inspector, examinee and licence data, theory answers with correct answers
 * and pass marks, practice results and a PDD section. Last come abbreviated names, before Word is
 * released. Every step passes the same wordApp and document to WordHelper. The AI/AIII flags set
 * during template choice are read later to decide how many answer keys get blanked.
 */
using System;
using System.Linq;
using IS.DaldeNia.Core.Data;
using IS.DaldeNia.UI.Common.Helpers;
using IS.DaldeNia.Core.Data.Consts;
using IS.DaldeNia.UI.Common;

namespace IS.DaldeNia.UI.Exam.ViewModels
{
    public partial class ExamProtocolReportManager
    {
        /// <summary>
        /// Does nothing when examineeExamView is null; all output goes through WordHelper calls on
        /// one document. category is compared as exact text, except for the single Contains test on
        /// "Эксплуатация машин". currentRegionCode 50 switches to a separate template set and to a
        /// four-key pass/fail layout. templatesType "2" can end the method early outside region 50.
        /// examineeExamView.Examinee must be non-null whenever the method gets past template
        /// choice, because its licence properties are read without a check.
        /// </summary>
        public static void PrintExamineeExamByCategory(string category, byte currentRegionCode, string templatesType, ExamineeExamViewForReport examineeExamView)
        {
            // A null view opens nothing, so there is no Word instance to release on this path.
            if (examineeExamView != null)
            {
                //открываем рабочую книгу
                object wordApp = WordHelper.OpenWorkbook();
                //открываем документ
                object document = null;

                // null until an AI row with type id 101 or 1 is found. It is false for 101 and
                // true for 1. Later checks use "!= true", so null and false both lead to the
                // shorter answer layout.
                bool? isNewAITemplate = null;
                // This works the same way as isNewAITemplate, but for AIII exams of type 8 or 108.
                bool? isNewAIIITemplate = null;

                // Codes other than 50 use this branch, which also holds every templatesType "2"
                // early exit. Region 50 uses the else branch, where templatesType is never
                // checked.
                if (currentRegionCode != 50)
                {
                    if (category == "AI")
                    {
                        // Every exam row is checked. When several rows match, the last one decides
                        // both the template and the flag. If none match, document stays null.
                        foreach (ExamineeExam ee in examineeExamView.ExamineeExams)
                        {
                            // Only rows whose TypeExam.Name equals the category are considered, so
                            // rows for other categories in the same view are skipped. Each
                            // matching row calls GetDoc again and replaces document.
                            if (ee.TypeExam.Name == category && ee.TypeExam_Id == 101)
                            {
                                document = WordHelper.GetDoc(PrintTypeConsts.PrintExamineeExamAI, ref wordApp, null, true);
                                isNewAITemplate = false;
                            }
                            // Example: rows with id 101 then id 1 give the new template and true.
                            // Rows in the order 1 then 101 give the old template and false,
                            // because the later row runs last.
                            if (ee.TypeExam.Name == category && ee.TypeExam_Id == 1)
                            {
                                document = WordHelper.GetDoc(PrintTypeConsts.PrintExamineeExamAINew, ref wordApp, null, true);
                                isNewAITemplate = true;
                            }
                        }
                    }                   
                    else if (category == "AII" || category == "AIV")
                    {
                        // AII and AIV reuse the older AI template. isNewAITemplate stays null, but
                        // the answer ladder below treats AII and AIV by name anyway, so they get
                        // five keys.
                        document = WordHelper.GetDoc(PrintTypeConsts.PrintExamineeExamAI, ref wordApp, null, true);
                    }
                    else if (category == "AIII")
                    {
                        // Mirrors the AI loop with ids 108 (old template, flag false) and 8 (new
                        // template, flag true). The last matching row wins.
                        foreach (ExamineeExam ee in examineeExamView.ExamineeExams)
                        {
                            if (ee.TypeExam.Name == category && ee.TypeExam_Id == 108)
                            {
                                document = WordHelper.GetDoc(PrintTypeConsts.PrintExamineeExamAIII, ref wordApp, null, true);
                                isNewAIIITemplate = false;
                            }
                            if (ee.TypeExam.Name == category && ee.TypeExam_Id == 8)
                            {
                                document = WordHelper.GetDoc(PrintTypeConsts.PrintExamineeExamAIIINew, ref wordApp, null, true);
                                isNewAIIITemplate = true;
                            }
                        }
                    }                   
                    else if (category == "F (Эксплуатация машин)")
                    {
                        // This exact match must stay ahead of the Contains test below. Otherwise
                        // "F (Эксплуатация машин)" would also contain the phrase and get the EM
                        // template.
                        document = WordHelper.GetDoc(PrintTypeConsts.PrintExamineeExamFEM, ref wordApp, null, true);
                    }
                    else if (category == "ПДД")
                    {
                        // With templatesType "2" the method returns before any template is chosen.
                        // The workbook opened above is released first.
                        if (templatesType == "2")
                        {
                            WordHelper.ReleaseWord(wordApp, document);
                            return;
                        }
                        document = WordHelper.GetDoc(PrintTypeConsts.PrintExamineeExamPDD, ref wordApp, null, true);
                    }
                    else if (category.Contains("Эксплуатация машин"))
                    {
                        if (templatesType == "2")
                        {
                            WordHelper.ReleaseWord(wordApp, document);
                            return;
                        }
                        document = WordHelper.GetDoc(PrintTypeConsts.PrintExamineeExamEM, ref wordApp, null, true);
                    }
                    else if (category == "ТМ")
                    {
                        // ТМ follows the same rule as PDD and EM: templatesType "2" releases Word
                        // and returns before GetDoc.
                        if (templatesType == "2")
                        {
                            WordHelper.ReleaseWord(wordApp, document);
                            return;
                        }
                        document = WordHelper.GetDoc(PrintTypeConsts.PrintExamineeExamTM, ref wordApp, null, true);
                    }
                    else
                    {
                        // Every category not named above lands here and gets the BE template. So
                        // templatesType "2" in this region only goes on for AI, AII, AIV, AIII and
                        // the F category.
                        if (templatesType == "2")
                        {
                            WordHelper.ReleaseWord(wordApp, document);
                            return;
                        }
                        document = WordHelper.GetDoc(PrintTypeConsts.PrintExamineeExamBE, ref wordApp, null, true);
                    }
                }
                else
                {
                    // Region 50 uses the same dispatch with its own constants. It has no Contains
                    // branch, so an "Эксплуатация машин" category other than F falls through to
                    // the BCDE50 template.
                    if (category == "AI")
                    {
                        foreach (ExamineeExam ee in examineeExamView.ExamineeExams)
                        {
                            if (ee.TypeExam.Name == category && ee.TypeExam_Id == 101)
                            {
                                document = WordHelper.GetDoc(PrintTypeConsts.PrintExamineeExamAI50, ref wordApp, null, true);
                                isNewAITemplate = false;
                            }
                            if (ee.TypeExam.Name == category && ee.TypeExam_Id == 1)
                            {
                                document = WordHelper.GetDoc(PrintTypeConsts.PrintExamineeExamAI50New, ref wordApp, null, true);
                                isNewAITemplate = true;
                            }
                        }
                    }
                    else if (category == "AII" || category == "AIV")
                    {
                        // Unlike the other region, AII and AIV here get a dedicated template
                        // instead of sharing the AI one.
                        document = WordHelper.GetDoc(PrintTypeConsts.PrintExamineeExamAIIAIV50, ref wordApp, null, true);
                    }
                    else if (category == "AIII")
                    {
                        foreach (ExamineeExam ee in examineeExamView.ExamineeExams)
                        {
                            if (ee.TypeExam.Name == category && ee.TypeExam_Id == 108)
                            {
                                // Same as in the other region: type id 108 means the old AIII50
                                // template and false, and 8 means the new one and true.
                                document = WordHelper.GetDoc(PrintTypeConsts.PrintExamineeExamAIII50, ref wordApp, null, true);
                                isNewAIIITemplate = false;
                            }
                            if (ee.TypeExam.Name == category && ee.TypeExam_Id == 8)
                            {
                                document = WordHelper.GetDoc(PrintTypeConsts.PrintExamineeExamAIII50New, ref wordApp, null, true);
                                isNewAIIITemplate = true;
                            }
                        }
                    }
                    else if (category == "F (Эксплуатация машин)")
                    {
                        document = WordHelper.GetDoc(PrintTypeConsts.PrintExamineeExamFEM50, ref wordApp, null, true);
                    }
                    else if (category == "ПДД")
                    {
                        // PDD and ТМ open their templates here whatever templatesType is, since
                        // this branch never returns early.
                        document = WordHelper.GetDoc(PrintTypeConsts.PrintExamineeExamPDD50, ref wordApp, null, true);
                    }
                    else if (category == "ТМ")
                    {
                        document = WordHelper.GetDoc(PrintTypeConsts.PrintExamineeExamTM50, ref wordApp, null, true);
                    }
                    else
                    {
                        // Everything not matched above, including BE-like categories, uses the
                        // BCDE50 template.
                        document = WordHelper.GetDoc(PrintTypeConsts.PrintExamineeExamBCDE50, ref wordApp, null, true);
                    }
                }
                // This covers AI or AIII in other regions with templatesType "2" when no matching
                // exam row was found. For any other templatesType, filling continues even if
                // document is null.
                if (templatesType == "2" && document == null)
                {
                    // The same release call as the earlier exits, so Word is released even though
                    // nothing gets filled.
                    WordHelper.ReleaseWord(wordApp, document);
                    return;
                }

                // examCache and inspectorFIO are only set when an Exam is loaded. Without one,
                // inspectorFIO stays "" and every inspector key below is written empty.
                Core.Data.Exam examCache = null;
                Core.Data.Examinee examineeCache = null;
                string inspectorFIO = "";
                // A direct exam id and an institution exam both read the same
                // examineeExamView.Exam. The institution case needs both InstitutionExam_Id and
                // Institution_Guid to be non-null; otherwise the final else blanks the fields.
                if (examineeExamView.Exam_Id != null)
                {
                    // если проверка
                    examCache = examineeExamView.Exam;

                    if (examCache != null)
                    {
                        // The date is written to three keys so it can appear in three places in
                        // the template. The format gives two-digit day and month and a four-digit
                        // year separated by dots, followed by " г.".
                        WordHelper.SetTemplate(document, wordApp, "EXAM_DATE", string.Format("{0:dd.MM.yyyy г.}", examCache.ProtocolDate));
                        WordHelper.SetTemplate(document, wordApp, "EXAM_DATE2", string.Format("{0:dd.MM.yyyy г.}", examCache.ProtocolDate));
                        WordHelper.SetTemplate(document, wordApp, "EXAM_DATE3", string.Format("{0:dd.MM.yyyy г.}", examCache.ProtocolDate));
                        inspectorFIO = examCache.InspectorFIO;

                        // Post and full name are joined by one space. A null post leaves a leading
                        // space, because composite formatting turns null into an empty string.
                        WordHelper.SetTemplate(document, wordApp, "POST_AND_FIO", string.Format("{0} {1}", examCache.InspectorPost, inspectorFIO));
                    }
                    else
                    {
                        // With an exam id but no loaded Exam, each date key and POST_AND_FIO still
                        // gets a value, here the empty string.
                        WordHelper.SetTemplate(document, wordApp, "EXAM_DATE", "");
                        WordHelper.SetTemplate(document, wordApp, "EXAM_DATE2", "");
                        WordHelper.SetTemplate(document, wordApp, "EXAM_DATE3", "");
                        WordHelper.SetTemplate(document, wordApp, "POST_AND_FIO", "");
                    }
                }
                else if (examineeExamView.InstitutionExam_Id != null && examineeExamView.Institution_Guid != null)
                {
                    //если проверка на учреждении

                    examCache = examineeExamView.Exam;

                    if (examCache != null)
                    {
                        // Same filling as the direct-exam branch; the two differ only in the
                        // condition that leads here.
                        WordHelper.SetTemplate(document, wordApp, "EXAM_DATE", string.Format("{0:dd.MM.yyyy г.}", examCache.ProtocolDate));
                        WordHelper.SetTemplate(document, wordApp, "EXAM_DATE2", string.Format("{0:dd.MM.yyyy г.}", examCache.ProtocolDate));
                        WordHelper.SetTemplate(document, wordApp, "EXAM_DATE3", string.Format("{0:dd.MM.yyyy г.}", examCache.ProtocolDate));
                        inspectorFIO = examCache.InspectorFIO;
                        WordHelper.SetTemplate(document, wordApp, "POST_AND_FIO", string.Format("{0} {1}", examCache.InspectorPost, inspectorFIO));
                    }
                    else
                    {
                        WordHelper.SetTemplate(document, wordApp, "EXAM_DATE", "");
                        WordHelper.SetTemplate(document, wordApp, "EXAM_DATE2", "");
                        WordHelper.SetTemplate(document, wordApp, "EXAM_DATE3", "");
                        WordHelper.SetTemplate(document, wordApp, "POST_AND_FIO", "");
                    }
                }
                else
                {
                    // Neither exam source is set, so the date and post keys are given empty
                    // values.
                    WordHelper.SetTemplate(document, wordApp, "EXAM_DATE", "");
                    WordHelper.SetTemplate(document, wordApp, "EXAM_DATE2", "");
                    WordHelper.SetTemplate(document, wordApp, "EXAM_DATE3", "");
                    WordHelper.SetTemplate(document, wordApp, "POST_AND_FIO", "");
                }
                // All licence keys below read from this object directly, which makes a loaded
                // Examinee a precondition of the method.
                examineeCache = examineeExamView.Examinee;

                // The surname key is taken from ExamineeFirstName, the same property that leads
                // the abbreviated name built further down. A null or empty value gives "".
                WordHelper.SetTemplate(document, wordApp, "EXAMINEE_SURNAME", !string.IsNullOrEmpty(examineeExamView.ExamineeFirstName) ? examineeExamView.ExamineeFirstName : "");
                WordHelper.SetTemplate(document, wordApp, "EXAMINEE_NAME", !string.IsNullOrEmpty(examineeExamView.ExamineeName) ? examineeExamView.ExamineeName : "");
                WordHelper.SetTemplate(document, wordApp, "EXAMINEE_LASTNAME", !string.IsNullOrEmpty(examineeExamView.ExamineeLastName) ? examineeExamView.ExamineeLastName : "");
                // The birth date is not checked for null. Composite formatting turns a null
                // argument into an empty string.
                WordHelper.SetTemplate(document, wordApp, "EXAMINEE_BIRTHDATE", string.Format("{0:dd.MM.yyyy г.}", examineeExamView.ExamineeBirthDate));
                WordHelper.SetTemplate(document, wordApp, "DL_SERIE", !string.IsNullOrEmpty(examineeCache.DriverLicenseSerie) ? examineeCache.DriverLicenseSerie : "");
                WordHelper.SetTemplate(document, wordApp, "DL_NUMBER", !string.IsNullOrEmpty(examineeCache.DriverLicenseNumber) ? examineeCache.DriverLicenseNumber : "");
                WordHelper.SetTemplate(document, wordApp, "DL_ISSUED", !string.IsNullOrEmpty(examineeCache.DriverLicenseIssued) ? examineeCache.DriverLicenseIssued : "");
                // The issue date is formatted only when present, and otherwise written as "".
                WordHelper.SetTemplate(document, wordApp, "DL_ISSUEDATE", examineeCache.DriverLicenseIssueDate != null ? string.Format("{0:dd.MM.yyyy г.}", examineeCache.DriverLicenseIssueDate) : "");

                // This method always writes certificate keys empty and never reads certificate
                // data.
                WordHelper.SetTemplate(document, wordApp, "CERTIFICATE_SERIE", "");
                WordHelper.SetTemplate(document, wordApp, "CERTIFICATE_NUMBER", "");
                WordHelper.SetTemplate(document, wordApp, "CERTIFICATE_ISSUED", "");
                WordHelper.SetTemplate(document, wordApp, "CERTIFICATE_CATEGORY", "");
                WordHelper.SetTemplate(document, wordApp, "CERTIFICATE_DATE", "");
                // The CATEGORY key is not set for PDD. Otherwise known phrases are shortened, for
                // example "F (Эксплуатация машин)" becomes "F (ЭМ)", and "Безопасная эксплуатация"
                // at the start of a name becomes "БЭ".
                if (category != "ПДД")
                {
                    WordHelper.SetTemplate(document, wordApp, "CATEGORY", category.Replace("Безопасная эксплуатация", "БЭ").Replace("Эксплуатация машин", "ЭМ"));
                }
                

                // Only whether ExamineeExamIds is empty decides this branch. The rows actually
                // printed come from ExamineeExams.
                if (!string.IsNullOrEmpty(examineeExamView.ExamineeExamIds))
                {

                    string[] ids = examineeExamView.ExamineeExamIds.Split(new char[] { ',' });
                    // Set when a practice row for the category is seen. In region 50 it decides
                    // whether the practice keys get their default blank state after the loop.
                    bool hasPracticeTest = false;
                    foreach (ExamineeExam ee in examineeExamView.ExamineeExams)
                    {
                        // The theory row's Name must equal the category, and PDD is excluded
                        // because its answers go to PDD keys in the second pass below. If several
                        // rows match, later ones overwrite the keys earlier ones set.
                        if (ee.TypeExam.Name == category && category != "ПДД")
                        {
                            WordHelper.SetTemplate(document, wordApp, "TICKET", ee.TicketNumber.ToString());
                            if (!string.IsNullOrEmpty(ee.Answers))
                            {
                                // Answers are split on "#" with empty parts dropped, so answer i
                                // fills THEORY_ANSWER(i+1). Example: "1#НЕТ ОТВЕТА#3" gives
                                // THEORY_ANSWER1 "1", THEORY_ANSWER2 "X" and THEORY_ANSWER3 "3".
                                // "1##3" gives only two parts, so "3" lands in THEORY_ANSWER2.
                                // There is no upper bound tied to the template.
                                string[] answers = ee.Answers.Split(new string[] { "#" }, StringSplitOptions.RemoveEmptyEntries);
                                for (int i = 0; i < answers.Length; i++)
                                {
                                    // The marker "НЕТ ОТВЕТА" is printed as "X". Any other text is
                                    // copied as is.
                                    WordHelper.SetTemplate(document, wordApp, "THEORY_ANSWER" + (i + 1), answers[i] != "НЕТ ОТВЕТА" ? answers[i] : "X");
                                }
                            }
                            else
                            {
                                // With no stored answers, the keys to blank depend on the
                                // template's layout and not on any answer count. The first five
                                // are always cleared.
                                WordHelper.SetTemplate(document, wordApp, "THEORY_ANSWER1", "");
                                WordHelper.SetTemplate(document, wordApp, "THEORY_ANSWER2", "");
                                WordHelper.SetTemplate(document, wordApp, "THEORY_ANSWER3", "");
                                WordHelper.SetTemplate(document, wordApp, "THEORY_ANSWER4", "");
                                WordHelper.SetTemplate(document, wordApp, "THEORY_ANSWER5", "");
                                // The blanking ladder works like this. AI with null or false flag,
                                // AII and AIV stop at 5. Old AIII stops at 6. New AI, new AIII and
                                // most other categories go up to 8. ТМ goes to 10, and "F
                                // (Эксплуатация машин)" goes to 15. The empty if-blocks exist only
                                // to stop the ladder early.
                                if (category == "AI" && isNewAITemplate != true)
                                {
                                }
                                else
                                {
                                    if (category != "AII" && category != "AIV")
                                    {
                                        WordHelper.SetTemplate(document, wordApp, "THEORY_ANSWER6", "");
                                        if (category == "AIII" && isNewAIIITemplate != true)
                                        {
                                        }
                                        else
                                        {
                                            WordHelper.SetTemplate(document, wordApp, "THEORY_ANSWER7", "");
                                            WordHelper.SetTemplate(document, wordApp, "THEORY_ANSWER8", "");
                                            if (category == "F (Эксплуатация машин)" || category == "ТМ")
                                            {
                                                WordHelper.SetTemplate(document, wordApp, "THEORY_ANSWER9", "");
                                                WordHelper.SetTemplate(document, wordApp, "THEORY_ANSWER10", "");
                                                if (category != "ТМ")
                                                {
                                                    WordHelper.SetTemplate(document, wordApp, "THEORY_ANSWER11", "");
                                                    WordHelper.SetTemplate(document, wordApp, "THEORY_ANSWER12", "");
                                                    WordHelper.SetTemplate(document, wordApp, "THEORY_ANSWER13", "");
                                                    WordHelper.SetTemplate(document, wordApp, "THEORY_ANSWER14", "");
                                                    WordHelper.SetTemplate(document, wordApp, "THEORY_ANSWER15", "");
                                                }
                                            }
                                        }
                                    }
                                }
                            }

                            // Correct answers use the same "#" split as the given answers but are
                            // printed exactly as stored, with no "X" substitution.
                            if (!string.IsNullOrEmpty(ee.RightAnswers))
                            {
                                string[] rightanswers = ee.RightAnswers.Split(new string[] { "#" }, StringSplitOptions.RemoveEmptyEntries);
                                for (int i = 0; i < rightanswers.Length; i++)
                                {
                                    WordHelper.SetTemplate(document, wordApp, "THEORY_CORRECT" + (i + 1), rightanswers[i]);
                                }
                            }
                            else
                            {
                                // This follows the same ladder as the answer keys, so the
                                // THEORY_CORRECT keys cleared match the THEORY_ANSWER keys for
                                // each template.
                                WordHelper.SetTemplate(document, wordApp, "THEORY_CORRECT1", "");
                                WordHelper.SetTemplate(document, wordApp, "THEORY_CORRECT2", "");
                                WordHelper.SetTemplate(document, wordApp, "THEORY_CORRECT3", "");
                                WordHelper.SetTemplate(document, wordApp, "THEORY_CORRECT4", "");
                                WordHelper.SetTemplate(document, wordApp, "THEORY_CORRECT5", "");
                                if (category == "AI" && isNewAITemplate != true)
                                {
                                }
                                else
                                {
                                    if (category != "AII" && category != "AIV")
                                    {
                                        WordHelper.SetTemplate(document, wordApp, "THEORY_CORRECT6", "");
                                        if (category == "AIII" && isNewAIIITemplate != true)
                                        {
                                        }
                                        else
                                        {
                                            WordHelper.SetTemplate(document, wordApp, "THEORY_CORRECT7", "");
                                            WordHelper.SetTemplate(document, wordApp, "THEORY_CORRECT8", "");
                                            if (category == "F (Эксплуатация машин)" || category == "ТМ")
                                            {
                                                WordHelper.SetTemplate(document, wordApp, "THEORY_CORRECT9", "");
                                                WordHelper.SetTemplate(document, wordApp, "THEORY_CORRECT10", "");
                                                if (category != "ТМ")
                                                {
                                                    WordHelper.SetTemplate(document, wordApp, "THEORY_CORRECT11", "");
                                                    WordHelper.SetTemplate(document, wordApp, "THEORY_CORRECT12", "");
                                                    WordHelper.SetTemplate(document, wordApp, "THEORY_CORRECT13", "");
                                                    WordHelper.SetTemplate(document, wordApp, "THEORY_CORRECT14", "");
                                                    WordHelper.SetTemplate(document, wordApp, "THEORY_CORRECT15", "");
                                                }
                                            }
                                        }
                                    }
                                }
                            }

                            // HandMadePassed, when set, takes priority over Passed. Outside region
                            // 50 one key gets IsPassed or IsNotPassed. Region 50 fills four keys
                            // in complementary pairs instead.
                            if (ee.HandMadePassed != null)
                            {
                                if (currentRegionCode != 50)
                                {
                                    WordHelper.SetTemplate(document, wordApp, "THEORY_PASSED", ee.HandMadePassed.Value ? IsPassed : IsNotPassed);
                                }
                                else
                                {
                                    // A pass fills THEORY_PASSED and THEORY_NOTPASSEDN, and a fail
                                    // fills THEORY_PASSEDN and THEORY_NOTPASSED. The other two
                                    // keys are emptied each time, so each outcome leaves exactly
                                    // two of the four keys filled.
                                    if (ee.HandMadePassed.Value)
                                    {
                                        WordHelper.SetTemplate(document, wordApp, "THEORY_PASSED", PassedString);
                                        WordHelper.SetTemplate(document, wordApp, "THEORY_PASSEDN", "");
                                        WordHelper.SetTemplate(document, wordApp, "THEORY_NOTPASSED", "");
                                        WordHelper.SetTemplate(document, wordApp, "THEORY_NOTPASSEDN", NotPassedString);
                                    }
                                    else
                                    {
                                        WordHelper.SetTemplate(document, wordApp, "THEORY_PASSED", "");
                                        WordHelper.SetTemplate(document, wordApp, "THEORY_PASSEDN", PassedString);
                                        WordHelper.SetTemplate(document, wordApp, "THEORY_NOTPASSED", NotPassedString);
                                        WordHelper.SetTemplate(document, wordApp, "THEORY_NOTPASSEDN", "");
                                    }
                                }
                            }
                            else
                            {
                                // Passed is the automatic result and is used only when no manual
                                // result exists. It is written with the same region split and the
                                // same four-key layout.
                                if (ee.Passed != null)
                                {
                                    if (currentRegionCode != 50)
                                    {
                                        WordHelper.SetTemplate(document, wordApp, "THEORY_PASSED", ee.Passed.Value ? IsPassed : IsNotPassed);
                                    }
                                    else
                                    {
                                        if (ee.Passed.Value)
                                        {
                                            WordHelper.SetTemplate(document, wordApp, "THEORY_PASSED", PassedString);
                                            WordHelper.SetTemplate(document, wordApp, "THEORY_PASSEDN", "");
                                            WordHelper.SetTemplate(document, wordApp, "THEORY_NOTPASSED", "");
                                            WordHelper.SetTemplate(document, wordApp, "THEORY_NOTPASSEDN", NotPassedString);
                                        }
                                        else
                                        {
                                            WordHelper.SetTemplate(document, wordApp, "THEORY_PASSED", "");
                                            WordHelper.SetTemplate(document, wordApp, "THEORY_PASSEDN", PassedString);
                                            WordHelper.SetTemplate(document, wordApp, "THEORY_NOTPASSED", NotPassedString);
                                            WordHelper.SetTemplate(document, wordApp, "THEORY_NOTPASSEDN", "");
                                        }
                                    }
                                }
                                else
                                {
                                    // With no result at all, the four-key layout is written
                                    // whatever the region. Only THEORY_PASSEDN and
                                    // THEORY_NOTPASSEDN get text, and outside region 50
                                    // THEORY_PASSED ends up empty.
                                    WordHelper.SetTemplate(document, wordApp, "THEORY_PASSED", "");
                                    WordHelper.SetTemplate(document, wordApp, "THEORY_PASSEDN", PassedString);
                                    WordHelper.SetTemplate(document, wordApp, "THEORY_NOTPASSED", "");
                                    WordHelper.SetTemplate(document, wordApp, "THEORY_NOTPASSEDN", NotPassedString);
                                }
                            }
                        }

                        #region учебное транспортное средство

                        // The practice row is matched as the category name with "(Пр)" appended
                        // and no space, for example "AI(Пр)". Its result goes to suffix 3 and
                        // suffix 4 keys with identical values, and no region check is made.
                        if (ee.TypeExam.Name == category + "(Пр)")
                        {
                            hasPracticeTest = true;
                            // Same priority as theory: a manual result overrides Passed. Each
                            // outcome fills the complementary pair in both the suffix 3 and suffix
                            // 4 sets.
                            if (ee.HandMadePassed != null)
                            {
                                if (ee.HandMadePassed.Value)
                                {
                                    WordHelper.SetTemplate(document, wordApp, "THEORY_PASSED3", PassedString);
                                    WordHelper.SetTemplate(document, wordApp, "THEORY_PASSEDN3", "");
                                    WordHelper.SetTemplate(document, wordApp, "THEORY_NOTPASSED3", "");
                                    WordHelper.SetTemplate(document, wordApp, "THEORY_NOTPASSEDN3", NotPassedString);
                                    WordHelper.SetTemplate(document, wordApp, "THEORY_PASSED4", PassedString);
                                    WordHelper.SetTemplate(document, wordApp, "THEORY_PASSEDN4", "");
                                    WordHelper.SetTemplate(document, wordApp, "THEORY_NOTPASSED4", "");
                                    WordHelper.SetTemplate(document, wordApp, "THEORY_NOTPASSEDN4", NotPassedString);
                                }
                                else
                                {
                                    WordHelper.SetTemplate(document, wordApp, "THEORY_PASSED3", "");
                                    WordHelper.SetTemplate(document, wordApp, "THEORY_PASSEDN3", PassedString);
                                    WordHelper.SetTemplate(document, wordApp, "THEORY_NOTPASSED3", NotPassedString);
                                    WordHelper.SetTemplate(document, wordApp, "THEORY_NOTPASSEDN3", "");
                                    WordHelper.SetTemplate(document, wordApp, "THEORY_PASSED4", "");
                                    WordHelper.SetTemplate(document, wordApp, "THEORY_PASSEDN4", PassedString);
                                    WordHelper.SetTemplate(document, wordApp, "THEORY_NOTPASSED4", NotPassedString);
                                    WordHelper.SetTemplate(document, wordApp, "THEORY_NOTPASSEDN4", "");
                                }
                            }
                            else
                            {
                                if (ee.Passed != null)
                                {
                                    if (ee.Passed.Value)
                                    {
                                        WordHelper.SetTemplate(document, wordApp, "THEORY_PASSED3", PassedString);
                                        WordHelper.SetTemplate(document, wordApp, "THEORY_PASSEDN3", "");
                                        WordHelper.SetTemplate(document, wordApp, "THEORY_NOTPASSED3", "");
                                        WordHelper.SetTemplate(document, wordApp, "THEORY_NOTPASSEDN3", NotPassedString);
                                        WordHelper.SetTemplate(document, wordApp, "THEORY_PASSED4", PassedString);
                                        WordHelper.SetTemplate(document, wordApp, "THEORY_PASSEDN4", "");
                                        WordHelper.SetTemplate(document, wordApp, "THEORY_NOTPASSED4", "");
                                        WordHelper.SetTemplate(document, wordApp, "THEORY_NOTPASSEDN4", NotPassedString);
                                    }
                                    else
                                    {
                                        WordHelper.SetTemplate(document, wordApp, "THEORY_PASSED3", "");
                                        WordHelper.SetTemplate(document, wordApp, "THEORY_PASSEDN3", PassedString);
                                        WordHelper.SetTemplate(document, wordApp, "THEORY_NOTPASSED3", NotPassedString);
                                        WordHelper.SetTemplate(document, wordApp, "THEORY_NOTPASSEDN3", "");
                                        WordHelper.SetTemplate(document, wordApp, "THEORY_PASSED4", "");
                                        WordHelper.SetTemplate(document, wordApp, "THEORY_PASSEDN4", PassedString);
                                        WordHelper.SetTemplate(document, wordApp, "THEORY_NOTPASSED4", NotPassedString);
                                        WordHelper.SetTemplate(document, wordApp, "THEORY_NOTPASSEDN4", "");
                                    }
                                }
                                else
                                {
                                    // A practice row with no result gets the same blank pattern
                                    // that region 50 uses when no practice row exists.
                                    WordHelper.SetTemplate(document, wordApp, "THEORY_PASSED3", "");
                                    WordHelper.SetTemplate(document, wordApp, "THEORY_PASSEDN3", PassedString);
                                    WordHelper.SetTemplate(document, wordApp, "THEORY_NOTPASSED3", "");
                                    WordHelper.SetTemplate(document, wordApp, "THEORY_NOTPASSEDN3", NotPassedString);
                                    WordHelper.SetTemplate(document, wordApp, "THEORY_PASSED4", "");
                                    WordHelper.SetTemplate(document, wordApp, "THEORY_PASSEDN4", PassedString);
                                    WordHelper.SetTemplate(document, wordApp, "THEORY_NOTPASSED4", "");
                                    WordHelper.SetTemplate(document, wordApp, "THEORY_NOTPASSEDN4", NotPassedString);
                                }
                            }
                        }
                        #endregion
                    }

                    // In region 50 a missing practice row still gives the suffix 3 and 4 keys
                    // their default state. Other regions leave these keys untouched when there is
                    // no practice row.
                    if (!hasPracticeTest && currentRegionCode == 50)
                    {
                        WordHelper.SetTemplate(document, wordApp, "THEORY_PASSED3", "");
                        WordHelper.SetTemplate(document, wordApp, "THEORY_PASSEDN3", PassedString);
                        WordHelper.SetTemplate(document, wordApp, "THEORY_NOTPASSED3", "");
                        WordHelper.SetTemplate(document, wordApp, "THEORY_NOTPASSEDN3", NotPassedString);
                        WordHelper.SetTemplate(document, wordApp, "THEORY_PASSED4", "");
                        WordHelper.SetTemplate(document, wordApp, "THEORY_PASSEDN4", PassedString);
                        WordHelper.SetTemplate(document, wordApp, "THEORY_NOTPASSED4", "");
                        WordHelper.SetTemplate(document, wordApp, "THEORY_NOTPASSEDN4", NotPassedString);
                    }

                }
                else
                {
                    //нет билета
                    WordHelper.SetTemplate(document, wordApp, "THEORY_ANSWER1", "");
                    // With no exam ids, no row is read, so the answer keys are blanked for the
                    // template chosen earlier.
                    WordHelper.SetTemplate(document, wordApp, "THEORY_ANSWER2", "");
                    WordHelper.SetTemplate(document, wordApp, "THEORY_ANSWER3", "");
                    WordHelper.SetTemplate(document, wordApp, "THEORY_ANSWER4", "");
                    WordHelper.SetTemplate(document, wordApp, "THEORY_ANSWER5", "");
                    // Same ladder as the per-row blanking. isNewAITemplate and isNewAIIITemplate
                    // still hold what template choice found, so AI and AIII blank 8 keys only when
                    // the new template was opened.
                    if (category == "AI" && isNewAITemplate != true)
                    {
                    }
                    else
                    {
                        if (category != "AII" && category != "AIV")
                        {
                            WordHelper.SetTemplate(document, wordApp, "THEORY_ANSWER6", "");
                            if (category == "AIII" && isNewAIIITemplate != true)
                            {
                            }
                            else
                            {
                                WordHelper.SetTemplate(document, wordApp, "THEORY_ANSWER7", "");
                                WordHelper.SetTemplate(document, wordApp, "THEORY_ANSWER8", "");
                                if (category == "F (Эксплуатация машин)" || category == "ТМ")
                                {
                                    WordHelper.SetTemplate(document, wordApp, "THEORY_ANSWER9", "");
                                    WordHelper.SetTemplate(document, wordApp, "THEORY_ANSWER10", "");
                                    if (category != "ТМ")
                                    {
                                        WordHelper.SetTemplate(document, wordApp, "THEORY_ANSWER11", "");
                                        WordHelper.SetTemplate(document, wordApp, "THEORY_ANSWER12", "");
                                        WordHelper.SetTemplate(document, wordApp, "THEORY_ANSWER13", "");
                                        WordHelper.SetTemplate(document, wordApp, "THEORY_ANSWER14", "");
                                        WordHelper.SetTemplate(document, wordApp, "THEORY_ANSWER15", "");
                                    }
                                }
                            }
                        }
                    }

                    // The correct-answer keys use the same ladder as the answer keys above, so
                    // both sets stay the same length per template.
                    WordHelper.SetTemplate(document, wordApp, "THEORY_CORRECT1", "");
                    WordHelper.SetTemplate(document, wordApp, "THEORY_CORRECT2", "");
                    WordHelper.SetTemplate(document, wordApp, "THEORY_CORRECT3", "");
                    WordHelper.SetTemplate(document, wordApp, "THEORY_CORRECT4", "");
                    WordHelper.SetTemplate(document, wordApp, "THEORY_CORRECT5", "");
                    if (category == "AI" && isNewAITemplate != true)
                    {
                    }
                    else
                    {
                        if (category != "AII" && category != "AIV")
                        {
                            WordHelper.SetTemplate(document, wordApp, "THEORY_CORRECT6", "");
                            if (category == "AIII" && isNewAIIITemplate != true)
                            {
                            }
                            else
                            {
                                WordHelper.SetTemplate(document, wordApp, "THEORY_CORRECT7", "");
                                WordHelper.SetTemplate(document, wordApp, "THEORY_CORRECT8", "");
                                if (category == "F (Эксплуатация машин)" || category == "ТМ")
                                {
                                    WordHelper.SetTemplate(document, wordApp, "THEORY_CORRECT9", "");
                                    WordHelper.SetTemplate(document, wordApp, "THEORY_CORRECT10", "");
                                    if (category != "ТМ")
                                    {
                                        WordHelper.SetTemplate(document, wordApp, "THEORY_CORRECT11", "");
                                        WordHelper.SetTemplate(document, wordApp, "THEORY_CORRECT12", "");
                                        WordHelper.SetTemplate(document, wordApp, "THEORY_CORRECT13", "");
                                        WordHelper.SetTemplate(document, wordApp, "THEORY_CORRECT14", "");
                                        WordHelper.SetTemplate(document, wordApp, "THEORY_CORRECT15", "");
                                    }
                                }
                            }
                        }
                    }
                }

                // Builds "Surname N.P." from the three name parts, with a space only after the
                // surname. Example: "Aaa", "Bbb", "Ccc" gives "Aaa B.C.". An empty part is left
                // out, so only a surname gives "Aaa ".
                string examineeFIO = string.Format("{0}{1}{2}",
                    !string.IsNullOrEmpty(examineeExamView.ExamineeFirstName) ? string.Format("{0} ", examineeExamView.ExamineeFirstName) : "",
                    !string.IsNullOrEmpty(examineeExamView.ExamineeName) ? string.Format("{0}.", examineeExamView.ExamineeName[0]) : "",
                    !string.IsNullOrEmpty(examineeExamView.ExamineeLastName) ? string.Format("{0}.", examineeExamView.ExamineeLastName[0]) : "");

                // FIO1 is skipped for PDD, as CATEGORY is; the other three examinee name keys are
                // always written.
                if (category != "ПДД")
                {
                    WordHelper.SetTemplate(document, wordApp, "EXAMINEE_FIO1", examineeFIO);
                }
                WordHelper.SetTemplate(document, wordApp, "EXAMINEE_FIO2", examineeFIO);
                WordHelper.SetTemplate(document, wordApp, "EXAMINEE_FIO3", examineeFIO);
                WordHelper.SetTemplate(document, wordApp, "EXAMINEE_FIO4", examineeFIO);

                #region InspectorFIO
                string inspectorFIO1 = "";
                if (!string.IsNullOrEmpty(inspectorFIO))
                {
                    // The name is split on spaces, dropping empty parts. Only exactly three parts
                    // are shortened to "Surname N. P."; any other count is printed as stored.
                    string[] fio = inspectorFIO.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                    // Example: "Aaa Bbb Ccc" gives "Aaa B. C.". Unlike the examinee form, there is
                    // a space between the initials.
                    if (fio.Length == 3)
                    {
                        inspectorFIO1 = string.Format("{0} {1}. {2}.", fio[0], fio[1][0], fio[2][0]);
                    }
                    else
                    {
                        // For any part count other than three, the stored string is used,
                        // including its original spacing, and not the split parts.
                        inspectorFIO1 = inspectorFIO;
                    }

                    if (category != "ПДД")
                    {
                        // INSPECTOR_FIO1 follows the same PDD exception as EXAMINEE_FIO1; the
                        // other four inspector keys are always filled.
                        WordHelper.SetTemplate(document, wordApp, "INSPECTOR_FIO1", inspectorFIO1);
                    }

                    WordHelper.SetTemplate(document, wordApp, "INSPECTOR_FIO", inspectorFIO1);
                    WordHelper.SetTemplate(document, wordApp, "INSPECTOR_FIO2", inspectorFIO1);
                    WordHelper.SetTemplate(document, wordApp, "INSPECTOR_FIO3", inspectorFIO1);
                    WordHelper.SetTemplate(document, wordApp, "INSPECTOR_FIO4", inspectorFIO1);
                }
                else
                {
                    // An empty inspector name, including the case where no Exam was loaded, writes
                    // every inspector key empty with the same PDD exception.
                    if (category != "ПДД")
                    {
                        WordHelper.SetTemplate(document, wordApp, "INSPECTOR_FIO1", "");
                    }
                    WordHelper.SetTemplate(document, wordApp, "INSPECTOR_FIO", "");
                    WordHelper.SetTemplate(document, wordApp, "INSPECTOR_FIO2", "");
                    WordHelper.SetTemplate(document, wordApp, "INSPECTOR_FIO3", "");
                    WordHelper.SetTemplate(document, wordApp, "INSPECTOR_FIO4", "");
                }
                #endregion

                // This second pass fills the PDD section for every category, including non-PDD
                // sheets. It uses the same ExamineeExamIds gate as the theory pass.
                if (!string.IsNullOrEmpty(examineeExamView.ExamineeExamIds))
                {

                    // Becomes true only when a row named "ПДД" is handled. If it stays false after
                    // the loop, the whole PDD block is cleared.
                    bool isPDD = false;
                    string[] ids = examineeExamView.ExamineeExamIds.Split(new char[] { ',' });
                    foreach (ExamineeExam ee in examineeExamView.ExamineeExams)
                    {
                        // Only the first PDD row is printed, because the loop breaks right after
                        // it.
                        if (ee.TypeExam.Name == "ПДД")
                        {
                            WordHelper.SetTemplate(document, wordApp, "TICKET2", ee.TicketNumber.ToString());
                            if (!string.IsNullOrEmpty(ee.Answers))
                            {
                                string[] answers = ee.Answers.Split(new string[] { "#" }, StringSplitOptions.RemoveEmptyEntries);
                                for (int i = 0; i < answers.Length; i++)
                                {
                                    // Same split and "X" rule as the theory answers, but written
                                    // to PDD_ANSWER keys.
                                    WordHelper.SetTemplate(document, wordApp, "PDD_ANSWER" + (i + 1), answers[i] != "НЕТ ОТВЕТА" ? answers[i] : "X");
                                }
                            }
                            else
                            {
                                // With no stored answers, a fixed 20 PDD answer keys are cleared,
                                // whatever the template.
                                for (int i = 0; i < 20; i++)
                                {
                                    WordHelper.SetTemplate(document, wordApp, "PDD_ANSWER" + (i + 1), "");
                                }
                            }

                            // Correct PDD answers are printed as stored. If none are stored, the
                            // same 20 keys are cleared.
                            if (!string.IsNullOrEmpty(ee.RightAnswers))
                            {
                                string[] rightanswers = ee.RightAnswers.Split(new string[] { "#" }, StringSplitOptions.RemoveEmptyEntries);
                                for (int i = 0; i < rightanswers.Length; i++)
                                {
                                    WordHelper.SetTemplate(document, wordApp, "PDD_CORRECT" + (i + 1), rightanswers[i]);
                                }
                            }
                            else
                            {
                                for (int i = 0; i < 20; i++)
                                {
                                    WordHelper.SetTemplate(document, wordApp, "PDD_CORRECT" + (i + 1), "");
                                }
                            }

                            // Outside region 50 the PDD result goes to PDD_PASSED. Region 50
                            // writes it to the suffix 2 keys instead, in the same complementary
                            // four-key layout as theory.
                            if (ee.HandMadePassed != null)
                            {
                                if (currentRegionCode != 50)
                                {
                                    WordHelper.SetTemplate(document, wordApp, "PDD_PASSED", ee.HandMadePassed.Value ? IsPassed : IsNotPassed);
                                }
                                else
                                {
                                    if (ee.HandMadePassed.Value)
                                    {
                                        WordHelper.SetTemplate(document, wordApp, "THEORY_PASSED2", PassedString);
                                        WordHelper.SetTemplate(document, wordApp, "THEORY_PASSEDN2", "");
                                        WordHelper.SetTemplate(document, wordApp, "THEORY_NOTPASSED2", "");
                                        WordHelper.SetTemplate(document, wordApp, "THEORY_NOTPASSEDN2", NotPassedString);
                                    }
                                    else
                                    {
                                        WordHelper.SetTemplate(document, wordApp, "THEORY_PASSED2", "");
                                        WordHelper.SetTemplate(document, wordApp, "THEORY_PASSEDN2", PassedString);
                                        WordHelper.SetTemplate(document, wordApp, "THEORY_NOTPASSED2", NotPassedString);
                                        WordHelper.SetTemplate(document, wordApp, "THEORY_NOTPASSEDN2", "");
                                    }
                                }
                            }
                            else
                            {
                                // The automatic result is used only when HandMadePassed is null,
                                // split by region in the same way as the manual result.
                                if (ee.Passed != null)
                                {
                                    if (currentRegionCode != 50)
                                    {
                                        WordHelper.SetTemplate(document, wordApp, "PDD_PASSED", ee.Passed.Value ? IsPassed : IsNotPassed);
                                    }
                                    else
                                    {
                                        if (ee.Passed.Value)
                                        {
                                            WordHelper.SetTemplate(document, wordApp, "THEORY_PASSED2", PassedString);
                                            WordHelper.SetTemplate(document, wordApp, "THEORY_PASSEDN2", "");
                                            WordHelper.SetTemplate(document, wordApp, "THEORY_NOTPASSED2", "");
                                            WordHelper.SetTemplate(document, wordApp, "THEORY_NOTPASSEDN2", NotPassedString);
                                        }
                                        else
                                        {
                                            WordHelper.SetTemplate(document, wordApp, "THEORY_PASSED2", "");
                                            WordHelper.SetTemplate(document, wordApp, "THEORY_PASSEDN2", PassedString);
                                            WordHelper.SetTemplate(document, wordApp, "THEORY_NOTPASSED2", NotPassedString);
                                            WordHelper.SetTemplate(document, wordApp, "THEORY_NOTPASSEDN2", "");
                                        }
                                    }
                                }
                                else
                                {
                                    // With no result at all, both layouts are written: PDD_PASSED
                                    // empty and the suffix 2 keys in their default state, whatever
                                    // the region.
                                    WordHelper.SetTemplate(document, wordApp, "PDD_PASSED", "");
                                    WordHelper.SetTemplate(document, wordApp, "THEORY_PASSED2", "");
                                    WordHelper.SetTemplate(document, wordApp, "THEORY_PASSEDN2", PassedString);
                                    WordHelper.SetTemplate(document, wordApp, "THEORY_NOTPASSED2", "");
                                    WordHelper.SetTemplate(document, wordApp, "THEORY_NOTPASSEDN2", NotPassedString);
                                }
                            }
                            isPDD = true;
                            break;
                        }
                        // Each non-PDD row met before the PDD row sets TICKET2 to a single space,
                        // which the PDD row's ticket then overwrites. If the PDD row comes first,
                        // or ExamineeExams is empty, this line never runs.
                        WordHelper.SetTemplate(document, wordApp, "TICKET2", " ");
                    }
                    // No PDD row was found, so all 20 answer and correct keys and both result
                    // layouts are cleared.
                    if (!isPDD)
                    {
                        for (int i = 0; i < 20; i++)
                        {
                            WordHelper.SetTemplate(document, wordApp, "PDD_ANSWER" + (i + 1), "");
                            WordHelper.SetTemplate(document, wordApp, "PDD_CORRECT" + (i + 1), "");
                        }
                        WordHelper.SetTemplate(document, wordApp, "PDD_PASSED", "");
                        WordHelper.SetTemplate(document, wordApp, "THEORY_PASSED2", "");
                        WordHelper.SetTemplate(document, wordApp, "THEORY_PASSEDN2", PassedString);
                        WordHelper.SetTemplate(document, wordApp, "THEORY_NOTPASSED2", "");
                        WordHelper.SetTemplate(document, wordApp, "THEORY_NOTPASSEDN2", NotPassedString);
                    }
                }
                else
                {
                    // Without exam ids only answers, corrects and PDD_PASSED are cleared. TICKET2
                    // and the suffix 2 keys are not written on this path.
                    for (int i = 0; i < 20; i++)
                    {
                        WordHelper.SetTemplate(document, wordApp, "PDD_ANSWER" + (i + 1), "");
                        WordHelper.SetTemplate(document, wordApp, "PDD_CORRECT" + (i + 1), "");
                    }
                    WordHelper.SetTemplate(document, wordApp, "PDD_PASSED", "");
                }

                // This is the normal-path release and the last step. It takes the same wordApp
                // that GetDoc may have replaced through ref.
                WordHelper.ReleaseWord(wordApp, document);
            }
        }        
    }
}
