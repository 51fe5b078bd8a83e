/*
 * Describes a list row with Russian-captioned columns for the examinee, where several exam rows
 * are packed into comma-joined strings on one line. Values are only stored here through Get/Set.
 * Nothing in the class builds or splits the joined strings, so their format is set wherever the
 * row is filled.
 */
using System;
using System.ComponentModel;
using IS.DaldeNia.Platform.Core.Data;

namespace IS.DaldeNia.Core.Data
{
    /// <summary>
    /// A row of the examinees of a protocol: the exams of one examinee under one password, with the
    /// exam type names ("ПДД, B (Безопасная эксплуатация)"), their short names ("ПДД, B(БЭ)"), the results
    /// ("ПДД - Сдан, B(БЭ) - Не сдан"), the ids of the exam rows ("41,42") and the examinee's card data.
    /// </summary>
    public class ExamineeExamView : DomainObject
    {
        [DisplayName("Фамилия")]
        public string ExamineeFirstName { get { return Get<string>(); } set { Set(value); } }
        [DisplayName("Имя")]
        public string ExamineeName { get { return Get<string>(); } set { Set(value); } }
        [DisplayName("Отчество")]
        public string ExamineeLastName { get { return Get<string>(); } set { Set(value); } }
        [DisplayName("Дата рождения")]
        public DateTime? ExamineeBirthDate { get { return Get<DateTime?>(); } set { Set(value); } }
        [DisplayName("Пароль")]
        public string ExamineePassword { get { return Get<string>(); } set { Set(value); } }
        [DisplayName("Экзамены")]
        public string TypeExamNamesString { get { return Get<string>(); } set { Set(value); } }
        [DisplayName("Результат")]
        public string PassedString { get { return Get<string>(); } set { Set(value); } }
        /// <summary>
        /// Allowed and NotAllowed are strings here, not bools as on ExamineeExam, because one row
        /// covers several exams.
        /// </summary>
        [DisplayName("Допущен")]
        public string Allowed { get { return Get<string>(); } set { Set(value); } }
        [DisplayName("Не допущен")]
        public string NotAllowed { get { return Get<string>(); } set { Set(value); } }
        /// <summary>
        /// TypeExamNames and NotPassed have no caption, unlike the captioned columns above.
        /// </summary>
        public string TypeExamNames { get { return Get<string>(); } set { Set(value); } }
        public string NotPassed { get { return Get<string>(); } set { Set(value); } }
        /// <summary>
        /// ExamineeExamIds is a comma-separated list such as "41,42". Code acting on the row's
        /// exams must split it and parse each part as an ExamineeExam id, giving ids 41 and 42 in
        /// that example. InstitutionExamineeExamIds is stored beside it, and its format is not
        /// checked here.
        /// </summary>
        public string ExamineeExamIds { get { return Get<string>(); } set { Set(value); } }
        public string InstitutionExamineeExamIds { get { return Get<string>(); } set { Set(value); } }
        public string ExamineeEducationDocuments { get { return Get<string>(); } set { Set(value); } }
        public string ExamineeIdentityDocumentNumber { get { return Get<string>(); } set { Set(value); } }
        /// <summary>
        /// ExamineeIdentityDocumentTypeId is spelled without the underscore used by the other ids.
        /// </summary>
        public long? ExamineeIdentityDocumentTypeId { get { return Get<long?>(); } set { Set(value); } }
        public string MedicalCertificateNumber { get { return Get<string>(); } set { Set(value); } }
        public string MedicalCertificateIssued { get { return Get<string>(); } set { Set(value); } }
        public DateTime? MedicalCertificateIssueDate { get { return Get<DateTime?>(); } set { Set(value); } }
        public string PguId { get { return Get<string>(); } set { Set(value); } }
        /// <summary>
        /// StatusCode is a plain nullable int; this class gives its values no meaning.
        /// </summary>
        public int? StatusCode { get { return Get<int?>(); } set { Set(value); } }
        public long? EPGU_Id { get { return Get<long?>(); } set { Set(value); } }
        public long? Operation_Id { get { return Get<long?>(); } set { Set(value); } }
        public long? Person_Id { get { return Get<long?>(); } set { Set(value); } }
        /// <summary>
        /// Exam_Id and Examinee_Id identify a single exam and examinee, while ExamineeExamIds can
        /// list several exam rows.
        /// </summary>
        public long? Exam_Id { get { return Get<long?>(); } set { Set(value); } }
        public long? Examinee_Id { get { return Get<long?>(); } set { Set(value); } }
        public long? Inspectorate_Id { get { return Get<long?>(); } set { Set(value); } }
        public long? InstitutionExam_Id { get { return Get<long?>(); } set { Set(value); } }
        public long? InstitutionExaminee_Id { get { return Get<long?>(); } set { Set(value); } }
        public Guid? Institution_Guid { get { return Get<Guid?>(); } set { Set(value); } }
    }
}
