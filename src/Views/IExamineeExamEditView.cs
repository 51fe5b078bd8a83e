/*
 * Edit view contract whose members all return nothing, so a presenter only pushes examinee-exam
 * state into the screen through it. SetCategoryTable takes 28 bool flags by position: 17 checkbox
 * states first (AI to AIV, EP, B to F with second variants, TM, PDD), then 11 practice flags.
 * Every argument has the same type, so a swapped pair still compiles, and callers must keep the
 * declared order.
 */
using System;
using IS.DaldeNia.Core.Data;
using IS.DaldeNia.UI.Common.ViewModels;

namespace IS.DaldeNia.UI.Exam.Views
{
    public interface IExamineeExamEditView : IEditView
    {
        /// <summary>
        /// установить видимость чекбоксов категорий(---,+)
        /// </summary>
        void SetCategoryTable(
            Boolean ASPxCheckBoxAIChecked,
            Boolean ASPxCheckBoxAIIChecked,
            Boolean ASPxCheckBoxAIIIChecked,
            Boolean ASPxCheckBoxAIVChecked,
            Boolean ASPxCheckBoxEPChecked,

            Boolean ASPxCheckBoxBChecked,
            Boolean ASPxCheckBoxB2Checked,
            Boolean ASPxCheckBoxCChecked,
            Boolean ASPxCheckBoxC2Checked,

            Boolean ASPxCheckBoxDChecked,
            Boolean ASPxCheckBoxD2Checked,
            Boolean ASPxCheckBoxEChecked,
            Boolean ASPxCheckBoxE2Checked,

            Boolean ASPxCheckBoxFChecked,
            Boolean ASPxCheckBoxF2Checked,
            Boolean ASPxCheckBoxTMChecked,
            Boolean ASPxCheckBoxPDDChecked,

            Boolean CategoryPracticeAI,
            Boolean CategoryPracticeAII,
            Boolean CategoryPracticeAIII,
            Boolean CategoryPracticeAIV,
            Boolean CategoryPracticeEP,

            Boolean CategoryPracticeB,
            Boolean CategoryPracticeC,
            Boolean CategoryPracticeD,
            Boolean CategoryPracticeE,
            Boolean CategoryPracticeF,
            Boolean CategoryPracticeTM);

        void SetExamClient(Exam_ExamClient ec);

        /// <summary>
        /// The text comes with a typeExamId, so the view receives both together.
        /// </summary>
        void ShowResaleToolTip(string text, long typeExamId);
    }
}
