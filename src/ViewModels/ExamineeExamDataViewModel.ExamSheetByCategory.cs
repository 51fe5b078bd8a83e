/*
 * Builds a printed exam protocol for the selected row: it picks a document template from the
 * region code and the exam category, then fills the template's named fields through
 * WordHelper.SetTemplate. For AI, and for AIII outside region code 50, the template also depends
 * on the TypeExam_Id of the matching stored exam. That choice sets the haveCamera flags, which
 * later decide how many answer slots are blanked. After the header, examinee and licence fields
 * come the category's theory answers and results, a practice result, the ПДД section and the
 * inspector names. Every call shares the same document and wordApp, and WordHelper.ReleaseWord is
 * called last.
 */
using System;
using System.Linq;
using System.Windows;
using IS.DaldeNia.DAL.Exam;
using IS.DaldeNia.UI.Common;
using IS.DaldeNia.UI.Common.ViewModels;
using IS.DaldeNia.Core.Data;
using IS.DaldeNia.UI.Exam.Views;
using IS.DaldeNia.UI.Common.Helpers;
using IS.DaldeNia.Core.Data.Consts;
using IS.DaldeNia.Platform.DAL.Common;

namespace IS.DaldeNia.UI.Exam.ViewModels
{
    public partial class ExamineeExamDataViewModel : AbstractDataViewModel<ExamineeExamView, ExamineeExam, ExamineeExamViewDAO, IExamineeExamDataView>
    {
        /// <summary>
        /// The category text, such as "AI", "ПДД" or "F (Эксплуатация машин)", picks the template
        /// and is matched against exam type names. All comparisons are exact, so a category
        /// matching none of the named values falls to the final else branch, or, outside region
        /// code 50, to the Contains test first.
        /// </summary>
        private void PrintExamineeExamByCategory(string category)
        {
            // Nothing is opened or printed when no row is selected; everything below reads
            // SelectedItem without checking it again.
            if (SelectedItem != null)
            {
                // Stays null until one of the branches below picks a template; every SetTemplate
                // call afterwards receives this same object.
                object document = null;
                // wordApp is opened before the template is chosen because each WordHelper.GetDoc
                // call takes it by ref, so GetDoc may replace the reference held here.
                object wordApp = WordHelper.OpenWorkbook();

                // Null means no AI exam with TypeExam_Id 101 or 1 was found, while false and true
                // record which of the two AI templates was taken. Later checks use == true, so
                // null and false both lead to the shorter set of blanked answer slots.
                bool? haveCameraOptional = null;
                // Same three-state meaning for AIII with TypeExam_Id 108 or 8. It is only set
                // outside region code 50, so in that region an AIII sheet always behaves like the
                // false case when answer slots are blanked.
                bool? haveCameraConstruction = null;

                // Region code 50 has its own template family, the constants ending in 50, and its
                // own rules for refusing templates; every other region code uses this branch.
                if (Current.RegionCode != 50)
                {
                    // For AI the template is decided by the stored exam record rather than by the
                    // category alone.
                    if (category == "AI")
                    {
                        // ExamineeExamIds is a comma-separated list of ids. Each piece that parses
                        // as a long is loaded, and pieces that do not parse, such as the empty
                        // piece left by a trailing comma, are skipped.
                        foreach (var examineeExamIdStr in SelectedItem.ExamineeExamIds.Split(new[] { ',' }))
                        {
                            long examineeExamId = 0;
                            if (long.TryParse(examineeExamIdStr, out examineeExamId))
                            {
                                var examineeExam = GetDAO<ExamineeExamDAO>().GetById(examineeExamId);
                                // Only an exam whose type name equals the category and whose
                                // TypeExam_Id is 101 selects this template. If several listed
                                // exams match, each match calls GetDoc again, and the last one in
                                // list order decides both document and the flag.
                                if ((examineeExam.TypeExam.Name == category) && (examineeExam.TypeExam_Id == 101))
                                {
                                    document = WordHelper.GetDoc(PrintTypeConsts.PrintExamineeExamAI, ref wordApp);
                                    haveCameraOptional = false;
                                }
                                // TypeExam_Id 1 selects the PrintExamineeExamAINew template and
                                // sets the flag to true. This later widens the blanked answer
                                // slots for AI from five to eight.
                                if ((examineeExam.TypeExam.Name == category) && (examineeExam.TypeExam_Id == 1))
                                {
                                    document = WordHelper.GetDoc(PrintTypeConsts.PrintExamineeExamAINew, ref wordApp);
                                    haveCameraOptional = true;
                                }
                            }
                        }
                    }
                    else if ((category == "AII") || (category == "AIV"))
                    {
                        // AII and AIV share the AI template here without reading any exam record,
                        // so haveCameraOptional stays null for them.
                        document = WordHelper.GetDoc(PrintTypeConsts.PrintExamineeExamAI, ref wordApp);
                    }
                    // "AIII"
                    else if (category == "AIII")
                    {
                        // Same scan as for AI, keyed on TypeExam_Id 108 and 8 and on the two AIII
                        // templates.
                        foreach (var examineeExamIdStr in SelectedItem.ExamineeExamIds.Split(new[] { ',' }))
                        {
                            long examineeExamId = 0;
                            if (long.TryParse(examineeExamIdStr, out examineeExamId))
                            {
                                var examineeExam = GetDAO<ExamineeExamDAO>().GetById(examineeExamId);
                                // TypeExam_Id 108 gives the PrintExamineeExamAIII template and
                                // false, which keeps the blanked answer slots for AIII at six.
                                if ((examineeExam.TypeExam.Name == category) && (examineeExam.TypeExam_Id == 108))
                                {
                                    document = WordHelper.GetDoc(PrintTypeConsts.PrintExamineeExamAIII, ref wordApp);
                                    haveCameraConstruction = false;
                                }
                                // TypeExam_Id 8 gives the PrintExamineeExamAIIINew template and
                                // true, which lets slots seven and eight be blanked as well.
                                if ((examineeExam.TypeExam.Name == category) && (examineeExam.TypeExam_Id == 8))
                                {
                                    document = WordHelper.GetDoc(PrintTypeConsts.PrintExamineeExamAIIINew, ref wordApp);
                                    haveCameraConstruction = true;
                                }
                            }
                        }
                    }
                    // EM
                    else if (category == "F (Эксплуатация машин)")
                    {
                        // This exact match must stay ahead of the Contains test below. "F
                        // (Эксплуатация машин)" also contains "Эксплуатация машин", so moving it
                        // later would send F to the EM template.
                        document = WordHelper.GetDoc(PrintTypeConsts.PrintExamineeExamFEM, ref wordApp);
                    }
                    // PDD
                    else if (category == "ПДД")
                    {
                        // When ClientOptionManager.TemplatesType is "2", the ПДД, EM, ТМ and
                        // default templates are refused. The UnsupportedOpenOffice warning is
                        // shown and the method returns before any field is filled. The AI, AII,
                        // AIII, AIV and F branches above make no such check.
                        if (ClientOptionManager.TemplatesType == "2")
                        {
                            _view.ShowMessage(PrintTypeConsts.UnsupportedOpenOffice, MessageBoxButton.OK, MessageBoxImage.Warning);
                            return;
                        }
                        document = WordHelper.GetDoc(PrintTypeConsts.PrintExamineeExamPDD, ref wordApp);
                    }
                    else if (category.Contains("Эксплуатация машин"))
                    {
                        // Catches any other category containing "Эксплуатация машин"; F never gets
                        // here because of the exact test above.
                        if (ClientOptionManager.TemplatesType == "2")
                        {
                            _view.ShowMessage(PrintTypeConsts.UnsupportedOpenOffice, MessageBoxButton.OK, MessageBoxImage.Warning);
                            return;
                        }
                        document = WordHelper.GetDoc(PrintTypeConsts.PrintExamineeExamEM, ref wordApp);
                    }
                    // "TM"
                    else if (category == "ТМ")
                    {
                        if (ClientOptionManager.TemplatesType == "2")
                        {
                            _view.ShowMessage(PrintTypeConsts.UnsupportedOpenOffice, MessageBoxButton.OK, MessageBoxImage.Warning);
                            return;
                        }
                        document = WordHelper.GetDoc(PrintTypeConsts.PrintExamineeExamTM, ref wordApp);
                    }
                    else
                    {
                        // Every category not named above ends here outside region code 50 and gets
                        // the PrintExamineeExamBE template, after the same TemplatesType check.
                        if (ClientOptionManager.TemplatesType == "2")
                        {
                            _view.ShowMessage(PrintTypeConsts.UnsupportedOpenOffice, MessageBoxButton.OK, MessageBoxImage.Warning);
                            return;
                        }
                        document = WordHelper.GetDoc(PrintTypeConsts.PrintExamineeExamBE, ref wordApp);
                    }
                }
                else
                {
                    // Region code 50 repeats the AI scan with the PrintExamineeExamAI50 and
                    // PrintExamineeExamAI50New templates. The flag values keep the same meaning
                    // for slot blanking.
                    if (category == "AI")
                    {
                        foreach (var examineeExamIdStr in SelectedItem.ExamineeExamIds.Split(new[] { ',' }))
                        {
                            long examineeExamId = 0;
                            if (long.TryParse(examineeExamIdStr, out examineeExamId))
                            {
                                var examineeExam = GetDAO<ExamineeExamDAO>().GetById(examineeExamId);
                                if ((examineeExam.TypeExam.Name == category) && (examineeExam.TypeExam_Id == 101))
                                {
                                    document = WordHelper.GetDoc(PrintTypeConsts.PrintExamineeExamAI50, ref wordApp);
                                    haveCameraOptional = false;
                                }
                                if ((examineeExam.TypeExam.Name == category) && (examineeExam.TypeExam_Id == 1))
                                {
                                    document = WordHelper.GetDoc(PrintTypeConsts.PrintExamineeExamAI50New, ref wordApp);
                                    haveCameraOptional = true;
                                }
                            }
                        }
                    }


                    else if ((category == "AII") || (category=="AIV"))
                    {
                        // In this region AII and AIV have their own shared template. AIII below
                        // takes a single template without reading any exam record, which leaves
                        // haveCameraConstruction null.
                        document = WordHelper.GetDoc(PrintTypeConsts.PrintExamineeExamAIIAIV50, ref wordApp);
                    }
                    else if (category == "AIII")
                    {
                        document = WordHelper.GetDoc(PrintTypeConsts.PrintExamineeExamAIII50, ref wordApp);
                    }
                    else if (category == "F (Эксплуатация машин)")
                    {
                        document = WordHelper.GetDoc(PrintTypeConsts.PrintExamineeExamFEM50, ref wordApp);
                    }
                    // PDD
                    else if (category == "ПДД")
                    {
                        // Unlike the other region branch, the templates here are chosen without
                        // any TemplatesType check, so ПДД and ТМ are never refused.
                        document = WordHelper.GetDoc(PrintTypeConsts.PrintExamineeExamPDD50, ref wordApp);
                    }
                    // TM
                    else if (category == "ТМ")
                    {
                        document = WordHelper.GetDoc(PrintTypeConsts.PrintExamineeExamTM50, ref wordApp);
                    }
                    else
                    {
                        // Any category not named above gets the PrintExamineeExamBCDE50 template
                        // in this region.
                        document = WordHelper.GetDoc(PrintTypeConsts.PrintExamineeExamBCDE50, ref wordApp);
                    }
                }


                // With TemplatesType "2", a null document ends the method before any field is set.
                // That happens when the AI scan, or the AIII scan outside region code 50, found no
                // exam with a matching TypeExam_Id.
                if (ClientOptionManager.TemplatesType == "2")
                {
                    if (document == null)
                    {
                        return;
                    }
                }

                // exam feeds the date and inspector fields, and examinee feeds the driver licence
                // fields further down.
                Core.Data.Exam exam = null;
                Examinee examinee = null;
                //Examinee

                string inspectorFio = "";
                // The exam is looked up by its own id first. Failing that, it is looked up by the
                // institution-local id paired with the institution Guid; both must be present.
                // Whenever no exam is found, the date and inspector fields are blanked. inspectorFio then
                // stays "", which also blanks the inspector initials further down.
                if (SelectedItem.Exam_Id != null)
                {
                    exam = GetDAO<ExamDAO>().GetById((long)SelectedItem.Exam_Id);
                    if (exam != null)
                    {
                        inspectorFio = exam.InspectorFIO;
                        // ProtocolDate is written as a two-digit day and month and a four-digit
                        // year, followed by the literal " г." suffix; the same text goes into all
                        // three date fields.
                        WordHelper.SetTemplate(document, wordApp, "EXAM_DATE", string.Format("{0:dd.MM.yyyy г.}", exam.ProtocolDate));
                        WordHelper.SetTemplate(document, wordApp, "EXAM_DATE2", string.Format("{0:dd.MM.yyyy г.}", exam.ProtocolDate));
                        WordHelper.SetTemplate(document, wordApp, "EXAM_DATE3", string.Format("{0:dd.MM.yyyy г.}", exam.ProtocolDate));
                        // POST_AND_FIO joins the inspector post and the full name with one space.
                        // inspectorFio is kept for the shortened form built near the end.
                        WordHelper.SetTemplate(document, wordApp, "POST_AND_FIO", string.Format("{0} {1}", exam.InspectorPost, inspectorFio));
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
                    if ((SelectedItem.InstitutionExam_Id != null) && (SelectedItem.Institution_Guid != null))
                    {
                        // Both nullable values are cast here, so the null tests on the enclosing
                        // condition are what keep these casts from throwing.
                        exam = GetDAO<ExamDAO>().GetByInstitutionId((long)SelectedItem.InstitutionExam_Id, (Guid)SelectedItem.Institution_Guid);
                        if (exam != null)
                        {
                            inspectorFio = exam.InspectorFIO;
                            WordHelper.SetTemplate(document, wordApp, "EXAM_DATE", string.Format("{0:dd.MM.yyyy г.}", exam.ProtocolDate));
                            WordHelper.SetTemplate(document, wordApp, "EXAM_DATE2", string.Format("{0:dd.MM.yyyy г.}", exam.ProtocolDate));
                            WordHelper.SetTemplate(document, wordApp, "EXAM_DATE3", string.Format("{0:dd.MM.yyyy г.}", exam.ProtocolDate));
                            WordHelper.SetTemplate(document, wordApp, "POST_AND_FIO", string.Format("{0} {1}", exam.InspectorPost, inspectorFio));                            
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
                        WordHelper.SetTemplate(document, wordApp, "EXAM_DATE", "");
                        WordHelper.SetTemplate(document, wordApp, "EXAM_DATE2", "");
                        WordHelper.SetTemplate(document, wordApp, "EXAM_DATE3", "");
                        WordHelper.SetTemplate(document, wordApp, "POST_AND_FIO", "");
                    }
                }

                // The examinee is looked up the same way as the exam, by its own id first and
                // otherwise by the institution-local id with the institution Guid. When neither
                // path applies, examinee stays null.
                if (SelectedItem.Examinee_Id != null)
                {
                    examinee = GetDAO<ExamineeDAO>().GetById((long)SelectedItem.Examinee_Id);
                }
                else
                {
                    if ((SelectedItem.InstitutionExaminee_Id != null) && 
                        (SelectedItem.Institution_Guid != null))
                    {
                        examinee = GetDAO<ExamineeDAO>().GetByInstitutionId((long)SelectedItem.InstitutionExaminee_Id, 
                            (Guid)SelectedItem.Institution_Guid);
                    }
                }

                // Name parts come from the selected row, not from the examinee record.
                // EXAMINEE_SURNAME is filled from ExamineeFirstName, and any null or empty part is
                // written as an empty string.
                WordHelper.SetTemplate(document, wordApp, "EXAMINEE_SURNAME",
                                       (!string.IsNullOrEmpty(SelectedItem.ExamineeFirstName) ? SelectedItem.ExamineeFirstName : ""));
                WordHelper.SetTemplate(document, wordApp, "EXAMINEE_NAME",
                                       (!string.IsNullOrEmpty(SelectedItem.ExamineeName) ? SelectedItem.ExamineeName : ""));
                WordHelper.SetTemplate(document, wordApp, "EXAMINEE_LASTNAME",
                                       (!string.IsNullOrEmpty(SelectedItem.ExamineeLastName)
                                            ? SelectedItem.ExamineeLastName
                                            : ""));
                // The birth date uses the same day, month, year and " г." layout as the exam
                // dates.
                WordHelper.SetTemplate(document, wordApp, "EXAMINEE_BIRTHDATE", string.Format("{0:dd.MM.yyyy г.}", SelectedItem.ExamineeBirthDate));
                                      
                // The driver licence fields are read from the loaded examinee record, and null or
                // empty text becomes an empty string.
                WordHelper.SetTemplate(document, wordApp, "DL_SERIE", 
                    (!string.IsNullOrEmpty(examinee.DriverLicenseSerie) ? examinee.DriverLicenseSerie : ""));
                WordHelper.SetTemplate(document, wordApp, "DL_NUMBER", 
                    (!string.IsNullOrEmpty(examinee.DriverLicenseNumber) ? examinee.DriverLicenseNumber : ""));
                WordHelper.SetTemplate(document, wordApp, "DL_ISSUED", 
                    (!string.IsNullOrEmpty(examinee.DriverLicenseIssued) ? examinee.DriverLicenseIssued : ""));
                // A missing licence issue date leaves the field empty instead of printing a
                // formatted value.
                WordHelper.SetTemplate(document, wordApp, "DL_ISSUEDATE", 
                    (examinee.DriverLicenseIssueDate != null ? string.Format("{0:dd.MM.yyyy г.}", examinee.DriverLicenseIssueDate) : ""));

                // The certificate fields are always blanked; nothing in this method fills them.
                WordHelper.SetTemplate(document, wordApp, "CERTIFICATE_SERIE", "");
                WordHelper.SetTemplate(document, wordApp, "CERTIFICATE_NUMBER", "");
                WordHelper.SetTemplate(document, wordApp, "CERTIFICATE_ISSUED", "");
                WordHelper.SetTemplate(document, wordApp, "CERTIFICATE_CATEGORY", "");
                WordHelper.SetTemplate(document, wordApp, "CERTIFICATE_DATE", "");

                // A ПДД sheet gets no CATEGORY field, in line with ПДД being kept out of the
                // theory loop below.
                if (category != "ПДД")
                {
                    // The category is shortened for print. For example, "F (Эксплуатация машин)"
                    // becomes "F (ЭМ)" and "Безопасная эксплуатация" becomes "БЭ". A category with
                    // neither phrase is printed as it is.
                    WordHelper.SetTemplate(document, wordApp, "CATEGORY", 
                        category.Replace("Безопасная эксплуатация","БЭ").Replace("Эксплуатация машин","ЭМ"));
                }

                // Set when the list holds an exam whose type name is the category followed by
                // "(Пр)". After the loop, region code 50 uses it to write the third and fourth
                // result groups unmarked when no such exam exists.
                bool hasPracticeTest = false;
                // With an empty id list, the else branch at the end of this block blanks the
                // answer and correct slots instead. No ticket and no theory or practice result is
                // written in that case.
                if (!string.IsNullOrEmpty(SelectedItem.ExamineeExamIds))
                {
                    var examineeExamIds = SelectedItem.ExamineeExamIds.Split(new[] { ',' });
                    foreach (var examineeExamIdStr in examineeExamIds)
                    {
                        long examineeExamId = 0;
                        if (long.TryParse(examineeExamIdStr, out examineeExamId))
                        {
                            var examineeExam = GetDAO<ExamineeExamDAO>().GetById(examineeExamId);
                            // The ПДД exam is skipped here even when the category is ПДД; its
                            // answers go to the PDD fields in the later loop.
                            if (examineeExam.TypeExam.Name == category && category != "ПДД")
                            {
                                // TICKET is written for every matching exam, so with several
                                // matching ids the last one processed decides the printed ticket.
                                WordHelper.SetTemplate(document, wordApp, "TICKET", examineeExam.TicketNumber.ToString());
                                if (!string.IsNullOrEmpty(examineeExam.Answers))
                                {
                                    // Answers is a "#"-separated list with one entry per question,
                                    // written to THEORY_ANSWER1, 2 and so on, with "НЕТ ОТВЕТА"
                                    // printed as "X". For example, "2#НЕТ ОТВЕТА#1" fills slot 1
                                    // with "2", slot 2 with "X" and slot 3 with "1". Empty entries
                                    // are dropped, so "2##1" fills only slots 1 and 2.
                                    var answers = examineeExam.Answers.Split(new[] { "#" }, StringSplitOptions.RemoveEmptyEntries);
                                    for (int i = 0; i < answers.Length; i++)
                                    {
                                        // No upper bound is applied: ten entries write
                                        // THEORY_ANSWER1 through THEORY_ANSWER10, whatever the
                                        // category.
                                        WordHelper.SetTemplate(document, wordApp, "THEORY_ANSWER" + (i + 1),
                                                               (answers[i] != "НЕТ ОТВЕТА" ? answers[i] : "X"));
                                    }
                                }
                                else
                                {
                                    // With no stored answers the slots are blanked, and the count
                                    // depends on the category and flags. AII, AIV, and AI without
                                    // the true flag get 5. AIII without the true flag gets 6. ТМ
                                    // gets 10 and F gets 15. Every other category, including AI or
                                    // AIII with the true flag, gets 8.
                                    WordHelper.SetTemplate(document, wordApp, "THEORY_ANSWER1", "");
                                    WordHelper.SetTemplate(document, wordApp, "THEORY_ANSWER2", "");
                                    WordHelper.SetTemplate(document, wordApp, "THEORY_ANSWER3", "");
                                    WordHelper.SetTemplate(document, wordApp, "THEORY_ANSWER4", "");
                                    WordHelper.SetTemplate(document, wordApp, "THEORY_ANSWER5", "");
                                    // For AI, only the true flag lets slots beyond five be
                                    // blanked; null counts as false through the == true
                                    // comparison.
                                    if (category != "AI" || haveCameraOptional == true)
                                    {
                                        if (category != "AII" && category != "AIV")
                                        {
                                            WordHelper.SetTemplate(document, wordApp, "THEORY_ANSWER6", "");
                                            // For AIII, slots seven and eight are blanked only
                                            // with the true flag, which region code 50 never sets.
                                            if (category != "AIII" || haveCameraConstruction == true)
                                            {
                                                WordHelper.SetTemplate(document, wordApp, "THEORY_ANSWER7", "");
                                                WordHelper.SetTemplate(document, wordApp, "THEORY_ANSWER8", "");
                                                // Only F and ТМ reach slots nine and ten, and only F
                                                // goes on to fifteen.
                                                if (category == "F (Эксплуатация машин)" || category=="ТМ")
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
                                // RightAnswers uses the same "#" format and slot numbering as
                                // Answers but is copied without the "X" substitution, into the
                                // THEORY_CORRECT fields.
                                if (!string.IsNullOrEmpty(examineeExam.RightAnswers))
                                {
                                    var answers = examineeExam.RightAnswers.Split(new[] { "#" }, StringSplitOptions.RemoveEmptyEntries);
                                    for (int i = 0; i < answers.Length; i++)
                                    {
                                        WordHelper.SetTemplate(document, wordApp, "THEORY_CORRECT" + (i + 1),
                                                                answers[i]);
                                    }
                                }
                                else
                                {
                                    // The same category and flag cascade used for missing answers
                                    // decides how many THEORY_CORRECT slots are blanked here.
                                    WordHelper.SetTemplate(document, wordApp, "THEORY_CORRECT1", "");
                                    WordHelper.SetTemplate(document, wordApp, "THEORY_CORRECT2", "");
                                    WordHelper.SetTemplate(document, wordApp, "THEORY_CORRECT3", "");
                                    WordHelper.SetTemplate(document, wordApp, "THEORY_CORRECT4", "");
                                    WordHelper.SetTemplate(document, wordApp, "THEORY_CORRECT5", "");

                                    if (category != "AI" || haveCameraOptional == true)
                                    {
                                        if (category != "AII" && category != "AIV")
                                        {
                                            WordHelper.SetTemplate(document, wordApp, "THEORY_CORRECT6", "");
                                            if (category != "AIII" || haveCameraConstruction == true)
                                            {
                                                WordHelper.SetTemplate(document, wordApp, "THEORY_CORRECT7", "");
                                                WordHelper.SetTemplate(document, wordApp, "THEORY_CORRECT8", "");
                                                if (category == "F (Эксплуатация машин)" || category=="ТМ")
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
                                // HandMadePassed, when set, takes precedence over Passed. When
                                // both are null, the result is written as unknown in the last else
                                // branch.
                                if (examineeExam.HandMadePassed != null)
                                {
                                    // Outside region code 50 the result is a single word written
                                    // to THEORY_PASSED.
                                    if (Current.RegionCode != 50)
                                    {
                                        WordHelper.SetTemplate(document, wordApp, "THEORY_PASSED", (examineeExam.HandMadePassed.Value ? "сдан" : "не сдан"));
                                    }
                                    //Для региона 50 нужен вариант печати пустых чекбоксов на протоколе и вариант печати с отметками в зависимости 
                                    //от экзамена.
                                    else
                                    {
                                        // Each of the labels "сдал" and "не сдал" goes into
                                        // exactly one of its two fields: the plain field when it
                                        // applies, and its N field otherwise. A pass therefore
                                        // gives THEORY_PASSED "сдал" and THEORY_NOTPASSEDN "не
                                        // сдал", with the other two blank.
                                        if (examineeExam.HandMadePassed.Value)
                                        {
                                            WordHelper.SetTemplate(document, wordApp, "THEORY_PASSED", "сдал");
                                            WordHelper.SetTemplate(document, wordApp, "THEORY_PASSEDN", ""); 
                                            WordHelper.SetTemplate(document, wordApp, "THEORY_NOTPASSED", "");
                                            WordHelper.SetTemplate(document, wordApp, "THEORY_NOTPASSEDN", "не сдал");
                                        }
                                        else
                                        {
                                            // A fail mirrors the pass: THEORY_NOTPASSED gets "не
                                            // сдал" and THEORY_PASSEDN gets "сдал", with the other
                                            // two blank.
                                            WordHelper.SetTemplate(document, wordApp, "THEORY_PASSED", "");
                                            WordHelper.SetTemplate(document, wordApp, "THEORY_PASSEDN", "сдал");
                                            WordHelper.SetTemplate(document, wordApp, "THEORY_NOTPASSED", "не сдал");
                                            WordHelper.SetTemplate(document, wordApp, "THEORY_NOTPASSEDN", "");
                                        }
                                    }
                                }
                                else if (examineeExam.Passed != null)
                                {
                                    // Passed is read only when HandMadePassed is null, and it is
                                    // printed by the same rules.
                                    if (Current.RegionCode != 50)
                                    {
                                        WordHelper.SetTemplate(document, wordApp, "THEORY_PASSED", (examineeExam.Passed.Value ? "сдан" : "не сдан"));
                                    }
                                    else
                                    {
                                        if (examineeExam.Passed.Value)
                                        {
                                            WordHelper.SetTemplate(document, wordApp, "THEORY_PASSED", "сдал");
                                            WordHelper.SetTemplate(document, wordApp, "THEORY_PASSEDN", "");
                                            WordHelper.SetTemplate(document, wordApp, "THEORY_NOTPASSED", "");
                                            WordHelper.SetTemplate(document, wordApp, "THEORY_NOTPASSEDN", "не сдал");
                                        }
                                        else
                                        {
                                            WordHelper.SetTemplate(document, wordApp, "THEORY_PASSED", "");
                                            WordHelper.SetTemplate(document, wordApp, "THEORY_PASSEDN", "сдал");
                                            WordHelper.SetTemplate(document, wordApp, "THEORY_NOTPASSED", "не сдал");
                                            WordHelper.SetTemplate(document, wordApp, "THEORY_NOTPASSEDN", "");
                                        }
                                    }
                                }
                                else
                                {
                                    // With neither value set, both labels go to their N fields, so
                                    // neither result is marked. This branch runs for every region
                                    // code, so outside code 50 it also blanks THEORY_PASSED and
                                    // writes the four paired fields.
                                    WordHelper.SetTemplate(document, wordApp, "THEORY_PASSED", "");
                                    WordHelper.SetTemplate(document, wordApp, "THEORY_PASSEDN", "сдал");
                                    WordHelper.SetTemplate(document, wordApp, "THEORY_NOTPASSED", "");
                                    WordHelper.SetTemplate(document, wordApp, "THEORY_NOTPASSEDN", "не сдал");
                                }
                            }
                            // The practice exam is matched by the category followed directly by
                            // "(Пр)" with no space, for example "AI(Пр)" for category AI.
                            if (examineeExam.TypeExam.Name == category + "(Пр)")
                            {
                                hasPracticeTest = true;
                                if (examineeExam.HandMadePassed != null)
                                {
                                    // The practice result fills groups 3 and 4 with identical
                                    // values, using the same plain and N pairing as the theory
                                    // result, for every region code.
                                    if (examineeExam.HandMadePassed.Value)
                                    {
                                        WordHelper.SetTemplate(document, wordApp, "THEORY_PASSED3", "сдал");
                                        WordHelper.SetTemplate(document, wordApp, "THEORY_PASSEDN3", ""); 
                                        WordHelper.SetTemplate(document, wordApp, "THEORY_NOTPASSED3", "");
                                        WordHelper.SetTemplate(document, wordApp, "THEORY_NOTPASSEDN3", "не сдал");

                                        WordHelper.SetTemplate(document, wordApp, "THEORY_PASSED4", "сдал");
                                        WordHelper.SetTemplate(document, wordApp, "THEORY_PASSEDN4", "");
                                        WordHelper.SetTemplate(document, wordApp, "THEORY_NOTPASSED4", "");
                                        WordHelper.SetTemplate(document, wordApp, "THEORY_NOTPASSEDN4", "не сдал");
                                    }
                                    else
                                    {
                                        WordHelper.SetTemplate(document, wordApp, "THEORY_PASSED3", "");
                                        WordHelper.SetTemplate(document, wordApp, "THEORY_PASSEDN3", "сдал");
                                        WordHelper.SetTemplate(document, wordApp, "THEORY_NOTPASSED3", "не сдал");
                                        WordHelper.SetTemplate(document, wordApp, "THEORY_NOTPASSEDN3", "");

                                        WordHelper.SetTemplate(document, wordApp, "THEORY_PASSED4", "");
                                        WordHelper.SetTemplate(document, wordApp, "THEORY_PASSEDN4", "сдал");
                                        WordHelper.SetTemplate(document, wordApp, "THEORY_NOTPASSED4", "не сдал");
                                        WordHelper.SetTemplate(document, wordApp, "THEORY_NOTPASSEDN4", "");
                                    }
                                }
                                else if (examineeExam.Passed != null)
                                {
                                    if (examineeExam.Passed.Value)
                                    {
                                        WordHelper.SetTemplate(document, wordApp, "THEORY_PASSED3", "сдал");
                                        WordHelper.SetTemplate(document, wordApp, "THEORY_PASSEDN3", "");
                                        WordHelper.SetTemplate(document, wordApp, "THEORY_NOTPASSED3", "");
                                        WordHelper.SetTemplate(document, wordApp, "THEORY_NOTPASSEDN3", "не сдал");

                                        WordHelper.SetTemplate(document, wordApp, "THEORY_PASSED4", "сдал");
                                        WordHelper.SetTemplate(document, wordApp, "THEORY_PASSEDN4", "");
                                        WordHelper.SetTemplate(document, wordApp, "THEORY_NOTPASSED4", "");
                                        WordHelper.SetTemplate(document, wordApp, "THEORY_NOTPASSEDN4", "не сдал");
                                    }
                                    else
                                    {
                                        WordHelper.SetTemplate(document, wordApp, "THEORY_PASSED3", "");
                                        WordHelper.SetTemplate(document, wordApp, "THEORY_PASSEDN3", "сдал");
                                        WordHelper.SetTemplate(document, wordApp, "THEORY_NOTPASSED3", "не сдал");
                                        WordHelper.SetTemplate(document, wordApp, "THEORY_NOTPASSEDN3", "");

                                        WordHelper.SetTemplate(document, wordApp, "THEORY_PASSED4", "");
                                        WordHelper.SetTemplate(document, wordApp, "THEORY_PASSEDN4", "сдал");
                                        WordHelper.SetTemplate(document, wordApp, "THEORY_NOTPASSED4", "не сдал");
                                        WordHelper.SetTemplate(document, wordApp, "THEORY_NOTPASSEDN4", "");
                                    }
                                }
                                else
                                {
                                    // An unknown practice result leaves both groups unmarked, as
                                    // in the theory case.
                                    WordHelper.SetTemplate(document, wordApp, "THEORY_PASSED3", "");
                                    WordHelper.SetTemplate(document, wordApp, "THEORY_PASSEDN3", "сдал");
                                    WordHelper.SetTemplate(document, wordApp, "THEORY_NOTPASSED3", "");
                                    WordHelper.SetTemplate(document, wordApp, "THEORY_NOTPASSEDN3", "не сдал");

                                    WordHelper.SetTemplate(document, wordApp, "THEORY_PASSED4", "");
                                    WordHelper.SetTemplate(document, wordApp, "THEORY_PASSEDN4", "сдал");
                                    WordHelper.SetTemplate(document, wordApp, "THEORY_NOTPASSED4", "");
                                    WordHelper.SetTemplate(document, wordApp, "THEORY_NOTPASSEDN4", "не сдал");
                                }
                            }
                        }
                    }
                    // In region code 50, groups 3 and 4 are written unmarked when no practice exam
                    // was found. Since this check sits inside the non-empty list branch, an empty
                    // list leaves those groups unwritten. Other region codes leave them untouched
                    // when there is no practice exam.
                    if (!hasPracticeTest && Current.RegionCode == 50)
                    {
                        WordHelper.SetTemplate(document, wordApp, "THEORY_PASSED3", "");
                        WordHelper.SetTemplate(document, wordApp, "THEORY_PASSEDN3", "сдал");
                        WordHelper.SetTemplate(document, wordApp, "THEORY_NOTPASSED3", "");
                        WordHelper.SetTemplate(document, wordApp, "THEORY_NOTPASSEDN3", "не сдал");

                        WordHelper.SetTemplate(document, wordApp, "THEORY_PASSED4", "");
                        WordHelper.SetTemplate(document, wordApp, "THEORY_PASSEDN4", "сдал");
                        WordHelper.SetTemplate(document, wordApp, "THEORY_NOTPASSED4", "");
                        WordHelper.SetTemplate(document, wordApp, "THEORY_NOTPASSEDN4", "не сдал");
                    }
                }
                else
                {
                    // With an empty id list the AI and AIII scans found nothing, so both flags are
                    // still null here. AI therefore gets five blanked slots and AIII six, by the
                    // same cascade as above.
                    WordHelper.SetTemplate(document, wordApp, "THEORY_ANSWER1", "");
                    WordHelper.SetTemplate(document, wordApp, "THEORY_ANSWER2", "");
                    WordHelper.SetTemplate(document, wordApp, "THEORY_ANSWER3", "");
                    WordHelper.SetTemplate(document, wordApp, "THEORY_ANSWER4", "");
                    WordHelper.SetTemplate(document, wordApp, "THEORY_ANSWER5", "");

                    if (category != "AI" || haveCameraOptional == true)
                    {
                        if (category != "AII" && category != "AIV")
                        {
                            WordHelper.SetTemplate(document, wordApp, "THEORY_ANSWER6", "");
                            if (category != "AIII" || haveCameraConstruction == true)
                            {
                                WordHelper.SetTemplate(document, wordApp, "THEORY_ANSWER7", "");
                                WordHelper.SetTemplate(document, wordApp, "THEORY_ANSWER8", "");
                                if (category == "F (Эксплуатация машин)" || category=="ТМ")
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

                    // The THEORY_CORRECT slots are blanked by the same cascade, so answer and
                    // correct slots always come out in equal numbers.
                    WordHelper.SetTemplate(document, wordApp, "THEORY_CORRECT1", "");
                    WordHelper.SetTemplate(document, wordApp, "THEORY_CORRECT2", "");
                    WordHelper.SetTemplate(document, wordApp, "THEORY_CORRECT3", "");
                    WordHelper.SetTemplate(document, wordApp, "THEORY_CORRECT4", "");
                    WordHelper.SetTemplate(document, wordApp, "THEORY_CORRECT5", "");

                    if (category != "AI" || haveCameraOptional == true)
                    {
                        if (category != "AII" && category != "AIV")
                        {
                            WordHelper.SetTemplate(document, wordApp, "THEORY_CORRECT6", "");
                            if (category != "AIII" || haveCameraConstruction == true)
                            {
                                WordHelper.SetTemplate(document, wordApp, "THEORY_CORRECT7", "");
                                WordHelper.SetTemplate(document, wordApp, "THEORY_CORRECT8", "");
                                if (category == "F (Эксплуатация машин)" || category=="ТМ")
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

                // The short examinee name is the first name part and a space, then the first
                // letter of each other part with a period and no space between them. Parts "Abc",
                // "Def" and "Ghi" give "Abc D.G.", and empty parts are simply left out.
                string examineeShortFio = string.Format("{0}{1}{2}",
                    (!string.IsNullOrEmpty(SelectedItem.ExamineeFirstName) ? SelectedItem.ExamineeFirstName + " " : ""),
                    (!string.IsNullOrEmpty(SelectedItem.ExamineeName) ? SelectedItem.ExamineeName[0] + "." : ""),
                    (!string.IsNullOrEmpty(SelectedItem.ExamineeLastName) ? SelectedItem.ExamineeLastName[0] + "." : ""));

                // EXAMINEE_FIO1, like INSPECTOR_FIO1 below, is not written for ПДД; the other
                // three copies always are.
                if (category != "ПДД")
                {
                    WordHelper.SetTemplate(document, wordApp, "EXAMINEE_FIO1", examineeShortFio);
                }
                WordHelper.SetTemplate(document, wordApp, "EXAMINEE_FIO2", examineeShortFio);
                WordHelper.SetTemplate(document, wordApp, "EXAMINEE_FIO3", examineeShortFio);
                WordHelper.SetTemplate(document, wordApp, "EXAMINEE_FIO4", examineeShortFio);

                // inspectorFio is still "" when no exam was found, which sends control to the
                // blanking branch below.
                string inspectorShortFio = "";
                if (!string.IsNullOrEmpty(inspectorFio))
                {
                    // The full inspector name is split on single spaces, and only exactly three
                    // parts are shortened.
                    var inspectorFioParts = inspectorFio.Split(new char[] {' ' });
                    if (inspectorFioParts.Length == 3)
                    {
                        // Surname, then two initials each followed by a period, with spaces
                        // between: "Abc Def Ghi" becomes "Abc D. G.", unlike the examinee form,
                        // which has no space between initials.
                        inspectorShortFio = string.Format("{0} {1}. {2}.", inspectorFioParts[0], inspectorFioParts[1][0], inspectorFioParts[2][0]);
                    }
                    else
                    {
                        // Any other number of parts prints the full name unchanged, so "Abc Def"
                        // stays "Abc Def".
                        inspectorShortFio = inspectorFio;
                    }

                    if (category != "ПДД")
                    {
                        WordHelper.SetTemplate(document, wordApp, "INSPECTOR_FIO1", inspectorShortFio);
                    }
                    WordHelper.SetTemplate(document, wordApp, "INSPECTOR_FIO", inspectorShortFio);
                    WordHelper.SetTemplate(document, wordApp, "INSPECTOR_FIO2", inspectorShortFio);
                    WordHelper.SetTemplate(document, wordApp, "INSPECTOR_FIO3", inspectorShortFio);
                    WordHelper.SetTemplate(document, wordApp, "INSPECTOR_FIO4", inspectorShortFio);
                }
                else
                {
                    if (category != "ПДД")
                    {
                        WordHelper.SetTemplate(document, wordApp, "INSPECTOR_FIO1", "");
                    }
                    WordHelper.SetTemplate(document, wordApp, "INSPECTOR_FIO", "");
                    WordHelper.SetTemplate(document, wordApp, "INSPECTOR_FIO2", "");
                    WordHelper.SetTemplate(document, wordApp, "INSPECTOR_FIO3", "");
                    WordHelper.SetTemplate(document, wordApp, "INSPECTOR_FIO4", "");
                }

                // The ПДД section is filled whatever the category, so a non-ПДД protocol also
                // prints the examinee's ПДД exam when the list contains one.
                if (!string.IsNullOrEmpty(SelectedItem.ExamineeExamIds))
                {
                    var examineeExamIds = SelectedItem.ExamineeExamIds.Split(new[] { ',' });
                    // Stays false when the list holds no ПДД exam or no piece parses, which
                    // triggers the blanking after the loop.
                    bool haveTheoryPDD = false;
                    foreach (var examineeExamIdStr in examineeExamIds)
                    {
                        long examineeExamId = 0;
                        if (long.TryParse(examineeExamIdStr, out examineeExamId))
                        {
                            var examineeExam = GetDAO<ExamineeExamDAO>().GetById(examineeExamId);
                            if (examineeExam.TypeExam.Name == "ПДД")
                            {
                                // Only the first ПДД exam in list order is used, since the loop
                                // breaks once its fields are filled.
                                WordHelper.SetTemplate(document, wordApp, "TICKET2", examineeExam.TicketNumber.ToString());
                                if (!string.IsNullOrEmpty(examineeExam.Answers))
                                {
                                    // PDD answers follow the same "#" format and "X" substitution
                                    // as the theory answers, written to the PDD_ANSWER fields.
                                    var answers = examineeExam.Answers.Split(new[] { "#" }, StringSplitOptions.RemoveEmptyEntries);
                                    for (int i = 0; i < answers.Length; i++)
                                    {
                                        WordHelper.SetTemplate(document, wordApp, "PDD_ANSWER" + (i + 1),
                                                               (answers[i] != "НЕТ ОТВЕТА" ? answers[i] : "X"));
                                    }
                                }
                                else
                                {
                                    // Missing answers blank a fixed 20 PDD_ANSWER slots, unlike
                                    // the category-dependent count used for theory.
                                    for (int i = 0; i < 20; i++)
                                    {
                                        WordHelper.SetTemplate(document, wordApp, "PDD_ANSWER" + (i + 1), "");
                                    }
                                }
                                // PDD_CORRECT uses the same format, and a missing list blanks the
                                // same 20 slots.
                                if (!string.IsNullOrEmpty(examineeExam.RightAnswers))
                                {
                                    var answers = examineeExam.RightAnswers.Split(new[] { "#" }, StringSplitOptions.RemoveEmptyEntries);
                                    for (int i = 0; i < answers.Length; i++)
                                    {
                                        WordHelper.SetTemplate(document, wordApp, "PDD_CORRECT" + (i + 1),
                                                                answers[i]);
                                    }
                                }
                                else
                                {
                                    for (int i = 0; i < 20; i++)
                                    {
                                        WordHelper.SetTemplate(document, wordApp, "PDD_CORRECT" + (i + 1), "");
                                    }
                                }
                                // Precedence and pairing match the theory result, but the targets
                                // differ. Outside region code 50 the word goes to PDD_PASSED, and
                                // in region code 50 the plain and N pairs use THEORY_PASSED2 and
                                // its three companions.
                                if (examineeExam.HandMadePassed != null)
                                {
                                    if (Current.RegionCode != 50)
                                    {
                                        WordHelper.SetTemplate(document, wordApp, "PDD_PASSED", (examineeExam.HandMadePassed.Value ? "сдан" : "не сдан"));
                                    }
                                    else
                                    {
                                        if (examineeExam.HandMadePassed.Value)
                                        {
                                            WordHelper.SetTemplate(document, wordApp, "THEORY_PASSED2", "сдал");
                                            WordHelper.SetTemplate(document, wordApp, "THEORY_PASSEDN2", ""); 
                                            WordHelper.SetTemplate(document, wordApp, "THEORY_NOTPASSED2", "");
                                            WordHelper.SetTemplate(document, wordApp, "THEORY_NOTPASSEDN2", "не сдал");
                                        }
                                        else
                                        {
                                            WordHelper.SetTemplate(document, wordApp, "THEORY_PASSED2", "");
                                            WordHelper.SetTemplate(document, wordApp, "THEORY_PASSEDN2", "сдал");
                                            WordHelper.SetTemplate(document, wordApp, "THEORY_NOTPASSED2", "не сдал");
                                            WordHelper.SetTemplate(document, wordApp, "THEORY_NOTPASSEDN2", "");
                                        }
                                    }
                                }
                                else if (examineeExam.Passed != null)
                                {
                                    if (Current.RegionCode != 50)
                                    {
                                        WordHelper.SetTemplate(document, wordApp, "PDD_PASSED", (examineeExam.Passed.Value ? "сдан" : "не сдан"));
                                    }
                                    else
                                    {
                                        if (examineeExam.Passed.Value)
                                        {
                                            WordHelper.SetTemplate(document, wordApp, "THEORY_PASSED2", "сдал");
                                            WordHelper.SetTemplate(document, wordApp, "THEORY_PASSEDN2", "");
                                            WordHelper.SetTemplate(document, wordApp, "THEORY_NOTPASSED2", "");
                                            WordHelper.SetTemplate(document, wordApp, "THEORY_NOTPASSEDN2", "не сдал");
                                        }
                                        else
                                        {
                                            WordHelper.SetTemplate(document, wordApp, "THEORY_PASSED2", "");
                                            WordHelper.SetTemplate(document, wordApp, "THEORY_PASSEDN2", "сдал");
                                            WordHelper.SetTemplate(document, wordApp, "THEORY_NOTPASSED2", "не сдал");
                                            WordHelper.SetTemplate(document, wordApp, "THEORY_NOTPASSEDN2", "");
                                        }
                                    }
                                }
                                else
                                {
                                    // With no result, PDD_PASSED is blanked and group 2 is left
                                    // unmarked, for every region code.
                                    WordHelper.SetTemplate(document, wordApp, "PDD_PASSED", "");
                                    WordHelper.SetTemplate(document, wordApp, "THEORY_PASSED2", "");
                                    WordHelper.SetTemplate(document, wordApp, "THEORY_PASSEDN2", "сдал");
                                    WordHelper.SetTemplate(document, wordApp, "THEORY_NOTPASSED2", "");
                                    WordHelper.SetTemplate(document, wordApp, "THEORY_NOTPASSEDN2", "не сдал");
                                }
                                // The flag keeps the blanking after the loop from overwriting the
                                // fields just written.
                                haveTheoryPDD = true;
                                break;
                            }
                            else
                            {
                                // Each non-ПДД exam seen before the ПДД one writes a single space
                                // into TICKET2, and the ПДД exam's ticket then replaces it. With
                                // no ПДД exam, TICKET2 ends as a space, while a list where no
                                // piece parses leaves it unwritten.
                                WordHelper.SetTemplate(document, wordApp, "TICKET2", " ");
                            }
                        }
                    }
                    // With no ПДД exam in the list, the 20 answer and correct slots, PDD_PASSED
                    // and group 2 are written empty or unmarked.
                    if (!haveTheoryPDD)
                    {
                        for (int i = 0; i < 20; i++)
                        {
                            WordHelper.SetTemplate(document, wordApp, "PDD_ANSWER" + (i + 1), "");
                            WordHelper.SetTemplate(document, wordApp, "PDD_CORRECT" + (i + 1), "");
                        }

                        WordHelper.SetTemplate(document, wordApp, "PDD_PASSED", "");
                        WordHelper.SetTemplate(document, wordApp, "THEORY_PASSED2", "");
                        WordHelper.SetTemplate(document, wordApp, "THEORY_PASSEDN2", "сдал");
                        WordHelper.SetTemplate(document, wordApp, "THEORY_NOTPASSED2", "");
                        WordHelper.SetTemplate(document, wordApp, "THEORY_NOTPASSEDN2", "не сдал");
                    }

                }
                else
                {
                    // With an empty id list, only the 20 PDD slots and PDD_PASSED are blanked;
                    // TICKET2 and the group-2 fields are not written.
                    for (int i = 0; i < 20; i++)
                    {
                        WordHelper.SetTemplate(document, wordApp, "PDD_ANSWER" + (i + 1), "");
                        WordHelper.SetTemplate(document, wordApp, "PDD_CORRECT" + (i + 1), "");
                    }

                    WordHelper.SetTemplate(document, wordApp, "PDD_PASSED", "");
                }

                // ReleaseWord receives the same wordApp that every GetDoc and SetTemplate call
                // used, once all fields have been written.
                WordHelper.ReleaseWord(wordApp);
            }
        }
    }
}
