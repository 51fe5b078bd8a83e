/*
 * Builds the per-category exam rows for the protocol from one ExamRegisterData record. ExamResults
 * reads each resale/result pair of fields on the record and wraps every pair that has content in
 * an ExamResultItem, keyed by a category label and tagged with an exam type. AddResult then folds
 * the items into one row per category, so the safe-exploitation, machine-exploitation and practice
 * columns of, say, category "B" end up on a single row. Any cell that no pair fills keeps the "-"
 * placeholder.
 */
using System.Collections.Generic;
using IS.DaldeNia.Core.Data;
using IS.DaldeNia.Core.Data.Domain.Exam;
using IS.DaldeNia.DAL.Exam;
using IS.DaldeNia.UI.Common;
using DevExpress.XtraEditors;

namespace IS.DaldeNia.UI.Exam.ViewModels
{
    /// <summary>
    /// Класс для получения данных для протокола
    /// </summary>
    public partial class ExamProtocolReportManager
    {
        /// <summary>
        /// Результат сдачи экзамена
        /// </summary>
        private partial class ExamResultItem
        {
            /// <summary>
            /// Placeholder shown in an empty protocol cell; AddResult also treats exactly this
            /// string as "nothing to merge", so a real value equal to "-" can never overwrite an
            /// existing one.
            /// </summary>
            public static readonly string NullValue = "-";
            /// <summary>
            /// Selects which resale/result pair of an item the constructor fills; the explicit
            /// values 1 to 3 are only matched by name in the switch below.
            /// </summary>
            public enum ExamType
            {
                SafeExploitation = 1,
                MachineExploitation = 2,
                Practice = 3
            }


            /// <summary>
            /// Every cell starts as NullValue before any of them is filled, so an item carries a
            /// real value in at most one resale/result pair and "-" in all the others, which is
            /// what lets AddResult tell filled cells from empty ones.
            /// </summary>
            public ExamResultItem(ExamType examType, string examCategory, string resale, string result)
            {
                this.ExamCategory = NullValue;
                this.BeResale = NullValue;
                this.BeResult = NullValue;
                this.EmResale = NullValue;
                this.EmResult = NullValue;
                this.PddResale = NullValue;
                this.PddResult = NullValue;
                this.PracticeResale = NullValue;
                this.PracticeResult = NullValue;


                // Runs after the defaults so the category and the one chosen pair overwrite the
                // placeholders; in the other order the defaults would wipe them out.
                initExamResultItem(examType, examCategory, resale, result);
            }

            /// <summary>
            /// Эксплуатация машин
            /// </summary>
            public string EmResale { get; set; }
            /// <summary>
            /// Результат 
            /// </summary>
            public string EmResult { get; set; }
            /// <summary>
            /// Билеты ПДД 
            /// </summary>
            public string PddResale { get; set; }
            /// <summary>
            /// Результат
            /// </summary>
            public string PddResult { get; set; }
            /// <summary>
            /// Практическое экзамен
            /// </summary>
            public string PracticeResale { get; set; }
            /// <summary>
            /// Result of the practical exam, paired with PracticeResale.
            /// </summary>
            public string PracticeResult { get; set; }

            /// <summary>
            /// Sets the category and copies the two values into the pair that matches examType. The
            /// values are stored as given, so a null or blank resale or result replaces the "-"
            /// placeholder in that pair.
            /// </summary>
            public void initExamResultItem(ExamType examType, string examCategory, string examResale, string examResult)
            {
                this.ExamCategory = examCategory;
                switch (examType)
                {
                    case ExamType.SafeExploitation:
                        this.BeResale = examResale;
                        this.BeResult = examResult;
                        break;
                    case ExamType.MachineExploitation:
                        this.EmResale = examResale;
                        this.EmResult = examResult;
                        break;
                    case ExamType.Practice:
                        this.PracticeResale = examResale;
                        this.PracticeResult = examResult;
                        break;
                    // An examType outside the three named values changes only the category,
                    // leaving every pair at "-".
                    default:
                        break;
                }
            }
        }

        /// <summary>
        /// Класс для получения данных результатов экзамена в формате пригодном для вывода в протоколе
        /// </summary>
        private class ExamResults
        {
            /// <summary>
            /// One row per distinct ExamCategory, in the order each category first appears in
            /// getExamResultItems.
            /// </summary>
            public List<ExamResultItem> Results;
            public ExamRegisterData ExamRegisterData { get; set; }

            /// <summary>
            /// Fills Results straight from the data argument, so the rows are ready as soon as the
            /// object exists.
            /// </summary>
            public ExamResults(ExamRegisterData data)
            {
                Results = new List<ExamResultItem>();
                // getExamResultItems reads only its parameter, so setting the ExamRegisterData
                // property after it changes nothing in the rows.
                getExamResultItems(data);
                ExamRegisterData = data;
            }
            /// <summary>
            /// Merges an item into the row with the same category, or appends it as a new row. For
            /// example, a safe-exploitation item for "B" followed by a machine-exploitation item
            /// for "B" gives one "B" row with both the Be and Em pairs filled.
            /// </summary>
            public void AddResult(ExamResultItem item)
            {
                // Categories match by exact string equality, so labels that differ in case,
                // spacing or alphabet produce separate rows.
                ExamResultItem resultItem = Results.Find((x) => { return x.ExamCategory == item.ExamCategory; });

                if (resultItem != null)
                {
                    // Each cell is taken from the incoming item unless that cell is exactly
                    // NullValue. When the same category and type arrive twice, the later values
                    // win, and a null or empty value also replaces the existing one because it is
                    // not "-".
                    resultItem.BeResale = item.BeResale != ExamResultItem.NullValue ? item.BeResale : resultItem.BeResale;
                    resultItem.BeResult = item.BeResult != ExamResultItem.NullValue ? item.BeResult : resultItem.BeResult;

                    resultItem.EmResale = item.EmResale != ExamResultItem.NullValue ? item.EmResale : resultItem.EmResale;
                    resultItem.EmResult = item.EmResult != ExamResultItem.NullValue ? item.EmResult : resultItem.EmResult;

                    resultItem.PracticeResale = item.PracticeResale != ExamResultItem.NullValue ? item.PracticeResale : resultItem.PracticeResale;
                    resultItem.PracticeResult = item.PracticeResult != ExamResultItem.NullValue ? item.PracticeResult : resultItem.PracticeResult;
                }
                else
                {
                    // The first item of a category is stored as it is, so later merges for that
                    // category change this same instance.
                    Results.Add(item);
                }
            }

            /// <summary>
            /// Turns the flat fields of the record into rows through AddResult, one check per
            /// resale/result pair. The order of the checks fixes the row order: AI, AII, AIII, AIV,
            /// "Эл.пр.", B, C, D, E, F, "ТМ". A null record throws NullReferenceException on the
            /// first field read.
            /// </summary>
            public void getExamResultItems(ExamRegisterData item)
            {
                ExamResultItem result;
                // An item is created when either field of the pair has non-whitespace text. If
                // only the result is filled, the resale goes in as given (null, empty or blank)
                // and still replaces the "-" placeholder.
                if (!string.IsNullOrWhiteSpace(item.ResaleAI) || !string.IsNullOrWhiteSpace(item.ResultAI))
                {
                    // Categories AI to AIV and "Эл.пр." only have safe-exploitation and practice
                    // pairs, so their Em cells stay "-".
                    result = new ExamResultItem(ExamResultItem.ExamType.SafeExploitation, "AI", item.ResaleAI, item.ResultAI);
                    AddResult(result);
                }

                if (!string.IsNullOrWhiteSpace(item.ResalePracticeAI) || !string.IsNullOrWhiteSpace(item.ResultPracticeAIView))
                {
                    // Uses the same "AI" label as the previous check so that both items fold into
                    // one row; the practice result comes from the ...View field instead of a plain
                    // result field.
                    result = new ExamResultItem(ExamResultItem.ExamType.Practice, "AI", item.ResalePracticeAI, item.ResultPracticeAIView);
                    AddResult(result);
                }

                if (!string.IsNullOrWhiteSpace(item.ResaleAII) || !string.IsNullOrWhiteSpace(item.ResultAII))
                {
                    result = new ExamResultItem(ExamResultItem.ExamType.SafeExploitation, "AII", item.ResaleAII, item.ResultAII);
                    AddResult(result);
                }

                if (!string.IsNullOrWhiteSpace(item.ResalePracticeAII) || !string.IsNullOrWhiteSpace(item.ResultPracticeAIIView))
                {
                    result = new ExamResultItem(ExamResultItem.ExamType.Practice, "AII", item.ResalePracticeAII, item.ResultPracticeAIIView);
                    AddResult(result);
                }

                if (!string.IsNullOrWhiteSpace(item.ResaleAIII) || !string.IsNullOrWhiteSpace(item.ResultAIII))
                {
                    result = new ExamResultItem(ExamResultItem.ExamType.SafeExploitation, "AIII", item.ResaleAIII, item.ResultAIII);
                    AddResult(result);
                }

                if (!string.IsNullOrWhiteSpace(item.ResalePracticeAIII) || !string.IsNullOrWhiteSpace(item.ResultPracticeAIIIView))
                {
                    result = new ExamResultItem(ExamResultItem.ExamType.Practice, "AIII", item.ResalePracticeAIII, item.ResultPracticeAIIIView);
                    AddResult(result);
                }

                if (!string.IsNullOrWhiteSpace(item.ResaleAIV) || !string.IsNullOrWhiteSpace(item.ResultAIV))
                {
                    result = new ExamResultItem(ExamResultItem.ExamType.SafeExploitation, "AIV", item.ResaleAIV, item.ResultAIV);
                    AddResult(result);
                }

                if (!string.IsNullOrWhiteSpace(item.ResalePracticeAIV) || !string.IsNullOrWhiteSpace(item.ResultPracticeAIVView))
                {
                    result = new ExamResultItem(ExamResultItem.ExamType.Practice, "AIV", item.ResalePracticeAIV, item.ResultPracticeAIVView);
                    AddResult(result);
                }

                // This label appears in two checks and must be the same literal in both, or the
                // practice item starts a second row.
                if (!string.IsNullOrWhiteSpace(item.ResaleEP) || !string.IsNullOrWhiteSpace(item.ResultEP))
                {
                    result = new ExamResultItem(ExamResultItem.ExamType.SafeExploitation, "Эл.пр.", item.ResaleEP, item.ResultEP);
                    AddResult(result);
                }

                if (!string.IsNullOrWhiteSpace(item.ResalePracticeEP) || !string.IsNullOrWhiteSpace(item.ResultPracticeEPView))
                {
                    result = new ExamResultItem(ExamResultItem.ExamType.Practice, "Эл.пр.", item.ResalePracticeEP, item.ResultPracticeEPView);
                    AddResult(result);
                }

                // Categories B to F each have three pairs (safe exploitation, machine
                // exploitation, practice), all merged into one row per letter.
                if (!string.IsNullOrWhiteSpace(item.ResaleB_BE) || !string.IsNullOrWhiteSpace(item.ResultB_BE))
                {
                    result = new ExamResultItem(ExamResultItem.ExamType.SafeExploitation, "B", item.ResaleB_BE, item.ResultB_BE);
                    AddResult(result);
                }

                // Machine-exploitation items come only from the B to F fields, and these are the
                // only calls that fill the Em cells.
                if (!string.IsNullOrWhiteSpace(item.ResaleB_EM) || !string.IsNullOrWhiteSpace(item.ResultB_EM))
                {
                    result = new ExamResultItem(ExamResultItem.ExamType.MachineExploitation, "B", item.ResaleB_EM, item.ResultB_EM);
                    AddResult(result);
                }

                if (!string.IsNullOrWhiteSpace(item.ResalePracticeB) || !string.IsNullOrWhiteSpace(item.ResultPracticeBView))
                {
                    result = new ExamResultItem(ExamResultItem.ExamType.Practice, "B", item.ResalePracticeB, item.ResultPracticeBView);
                    AddResult(result);
                }

                if (!string.IsNullOrWhiteSpace(item.ResaleC_BE) || !string.IsNullOrWhiteSpace(item.ResultC_BE))
                {
                    result = new ExamResultItem(ExamResultItem.ExamType.SafeExploitation, "C", item.ResaleC_BE, item.ResultC_BE);
                    AddResult(result);
                }

                if (!string.IsNullOrWhiteSpace(item.ResaleC_EM) || !string.IsNullOrWhiteSpace(item.ResultC_EM))
                {
                    result = new ExamResultItem(ExamResultItem.ExamType.MachineExploitation, "C", item.ResaleC_EM, item.ResultC_EM);
                    AddResult(result);
                }

                if (!string.IsNullOrWhiteSpace(item.ResalePracticeC) || !string.IsNullOrWhiteSpace(item.ResultPracticeCView))
                {
                    result = new ExamResultItem(ExamResultItem.ExamType.Practice, "C", item.ResalePracticeC, item.ResultPracticeCView);
                    AddResult(result);
                }

                if (!string.IsNullOrWhiteSpace(item.ResaleD_BE) || !string.IsNullOrWhiteSpace(item.ResultD_BE))
                {
                    result = new ExamResultItem(ExamResultItem.ExamType.SafeExploitation, "D", item.ResaleD_BE, item.ResultD_BE);
                    AddResult(result);
                }

                if (!string.IsNullOrWhiteSpace(item.ResaleD_EM) || !string.IsNullOrWhiteSpace(item.ResultD_EM))
                {
                    result = new ExamResultItem(ExamResultItem.ExamType.MachineExploitation, "D", item.ResaleD_EM, item.ResultD_EM);
                    AddResult(result);
                }

                if (!string.IsNullOrWhiteSpace(item.ResalePracticeD) || !string.IsNullOrWhiteSpace(item.ResultPracticeDView))
                {
                    result = new ExamResultItem(ExamResultItem.ExamType.Practice, "D", item.ResalePracticeD, item.ResultPracticeDView);
                    AddResult(result);
                }

                if (!string.IsNullOrWhiteSpace(item.ResaleE_BE) || !string.IsNullOrWhiteSpace(item.ResultE_BE))
                {
                    result = new ExamResultItem(ExamResultItem.ExamType.SafeExploitation, "E", item.ResaleE_BE, item.ResultE_BE);
                    AddResult(result);
                }

                if (!string.IsNullOrWhiteSpace(item.ResaleE_EM) || !string.IsNullOrWhiteSpace(item.ResultE_EM))
                {
                    result = new ExamResultItem(ExamResultItem.ExamType.MachineExploitation, "E", item.ResaleE_EM, item.ResultE_EM);
                    AddResult(result);
                }

                if (!string.IsNullOrWhiteSpace(item.ResalePracticeE) || !string.IsNullOrWhiteSpace(item.ResultPracticeEView))
                {
                    result = new ExamResultItem(ExamResultItem.ExamType.Practice, "E", item.ResalePracticeE, item.ResultPracticeEView);
                    AddResult(result);
                }

                if (!string.IsNullOrWhiteSpace(item.ResaleF_BE) || !string.IsNullOrWhiteSpace(item.ResultF_BE))
                {
                    result = new ExamResultItem(ExamResultItem.ExamType.SafeExploitation, "F", item.ResaleF_BE, item.ResultF_BE);
                    AddResult(result);
                }

                if (!string.IsNullOrWhiteSpace(item.ResaleF_EM) || !string.IsNullOrWhiteSpace(item.ResultF_EM))
                {
                    result = new ExamResultItem(ExamResultItem.ExamType.MachineExploitation, "F", item.ResaleF_EM, item.ResultF_EM);
                    AddResult(result);
                }

                if (!string.IsNullOrWhiteSpace(item.ResalePracticeF) || !string.IsNullOrWhiteSpace(item.ResultPracticeFView))
                {
                    result = new ExamResultItem(ExamResultItem.ExamType.Practice, "F", item.ResalePracticeF, item.ResultPracticeFView);
                    AddResult(result);
                }

                if (!string.IsNullOrWhiteSpace(item.ResaleTM) || !string.IsNullOrWhiteSpace(item.ResultTM))
                {
                    // Like "Эл.пр.", this label has only a safe-exploitation pair and a practice
                    // pair, matched by the same literal.
                    result = new ExamResultItem(ExamResultItem.ExamType.SafeExploitation, "ТМ", item.ResaleTM, item.ResultTM);
                    AddResult(result);
                }

                // Last check, so a row first created here sits at the end of Results.
                if (!string.IsNullOrWhiteSpace(item.ResalePracticeTM) || !string.IsNullOrWhiteSpace(item.ResultPracticeTMView))
                {
                    result = new ExamResultItem(ExamResultItem.ExamType.Practice, "ТМ", item.ResalePracticeTM, item.ResultPracticeTMView);
                    AddResult(result);
                }
            }
        }
    }
}
