/*
 * Holds one flat line of the exam register: one examinee in one protocol, with a result and a
 * resale value for every exam of every licence category. The class is plain auto-properties, with
 * no shared state and no order of calls. Only the first eight properties carry Russian DisplayName
 * captions; the per-category pairs carry none. Each category has a theory pair and a practical
 * pair, and B to F also have a second theory pair, which matches the categories that
 * ExamCategoriesConsts gives a safety exam.
 */
using System;
using System.ComponentModel;

namespace IS.DaldeNia.Core.Data.Domain.Exam
{
    /// <summary>
    /// A line of the exam register: an examinee of a protocol with the result ("сдан", "не сдан" …) and the
    /// first or repeated sitting (Resale) of each exam, the practical ones in Result…Practice…View.
    /// </summary>
    public class ExamRegisterData
    {
        [DisplayName("Код инспекции")]
        public int InspectorateCode { get; set; }
        [DisplayName("Фамилия, имя, отчество")]
        public string ExamineeFIO { get; set; }
        [DisplayName("Дата рождения")]
        public DateTime? BirthDate { get; set; }
        [DisplayName("Учебное заведение")]
        public string EducationalInstitutionName { get; set; }
        [DisplayName("Дата протокола")]
        public DateTime? ProtocolDate { get; set; }
        [DisplayName("Номер протокола")]
        public string ProtocolNumber { get; set; }
        /// <summary>
        /// The road rules pair stands outside the categories because the ПДД exam is common to all
        /// of them, as ExamCategoriesConsts.Pdd shows.
        /// </summary>
        [DisplayName("ПДД: результат")]
        public string ResultPDD { get; set; }
        [DisplayName("ПДД: пересдача")]
        public string ResalePDD { get; set; }
        /// <summary>
        /// AI to AIV, EP and TM have one theory pair and one practical pair. ExamCategoriesConsts
        /// gives these categories no safety exam, so they have no _BE or _EM split.
        /// </summary>
        public string ResultAI { get; set; }
        public string ResaleAI { get; set; }
        /// <summary>
        /// A practical result is named …View while its resale keeps the plain name. Any code that
        /// pairs columns by name has to allow for that suffix.
        /// </summary>
        public string ResultPracticeAIView { get; set; }
        public string ResalePracticeAI { get; set; }
        public string ResultAII { get; set; }
        public string ResaleAII { get; set; }
        public string ResultPracticeAIIView { get; set; }
        public string ResalePracticeAII { get; set; }
        public string ResultAIII { get; set; }
        public string ResaleAIII { get; set; }
        public string ResultPracticeAIIIView { get; set; }
        public string ResalePracticeAIII { get; set; }
        public string ResultAIV { get; set; }
        public string ResaleAIV { get; set; }
        public string ResultPracticeAIVView { get; set; }
        public string ResalePracticeAIV { get; set; }
        public string ResultEP { get; set; }
        public string ResaleEP { get; set; }
        public string ResultPracticeEPView { get; set; }
        public string ResalePracticeEP { get; set; }
        /// <summary>
        /// B to F each have two theory pairs, _BE and _EM, which fit the safety exam ("Безопасная
        /// эксплуатация") and the machine exam ("Эксплуатация машин") that these categories have in
        /// ExamCategoriesConsts. Report 1 counts the same split as SafeExp and ExpMach.
        /// </summary>
        public string ResultB_BE { get; set; }
        public string ResaleB_BE { get; set; }
        public string ResultB_EM { get; set; }
        public string ResaleB_EM { get; set; }
        public string ResultPracticeBView { get; set; }
        public string ResalePracticeB { get; set; }
        public string ResultC_BE { get; set; }
        public string ResaleC_BE { get; set; }
        public string ResultC_EM { get; set; }
        public string ResaleC_EM { get; set; }
        public string ResultPracticeCView { get; set; }
        public string ResalePracticeC { get; set; }
        public string ResultD_BE { get; set; }
        public string ResaleD_BE { get; set; }
        public string ResultD_EM { get; set; }
        public string ResaleD_EM { get; set; }
        public string ResultPracticeDView { get; set; }
        public string ResalePracticeD { get; set; }
        public string ResultE_BE { get; set; }
        public string ResaleE_BE { get; set; }
        public string ResultE_EM { get; set; }
        public string ResaleE_EM { get; set; }
        public string ResultPracticeEView { get; set; }
        public string ResalePracticeE { get; set; }
        public string ResultF_BE { get; set; }
        public string ResaleF_BE { get; set; }
        public string ResultF_EM { get; set; }
        public string ResaleF_EM { get; set; }
        public string ResultPracticeFView { get; set; }
        public string ResalePracticeF { get; set; }
        public string ResultTM { get; set; }
        public string ResaleTM { get; set; }
        public string ResultPracticeTMView { get; set; }
        public string ResalePracticeTM { get; set; }
    }
}
