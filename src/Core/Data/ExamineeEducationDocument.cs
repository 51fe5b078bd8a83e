/*
 * Stores one education document row of an examinee. Russian DisplayName captions label the
 * document fields, and a Browsable(false) Examinee reference is hidden from property grids. The
 * Examinee setter stores the object and copies its Id into Examinee_Id, the column that
 * Examinee.EducationDocuments loads by.
 */
using System;
using System.ComponentModel;
using IS.DaldeNia.Platform.Core.Data;

namespace IS.DaldeNia.Core.Data
{
    /// <summary>
    /// An education document of an examinee; Type is the name of its EducationDocumentType.
    /// </summary>
    public class ExamineeEducationDocument : DomainObject
    {
        /// <summary>
        /// Type is stored as text rather than as an id, so no reference property resolves it.
        /// </summary>
        [DisplayName("Тип документа")]
        public string Type { get { return Get<string>(); } set { Set(value); } }
        [DisplayName("Серия")]
        public string Serie { get { return Get<string>(); } set { Set(value); } }
        [DisplayName("Номер")]
        public string Number { get { return Get<string>(); } set { Set(value); } }
        [DisplayName("Дата выдачи")]
        public DateTime? IssueDate { get { return Get<DateTime?>(); } set { Set(value); } }
        [DisplayName("Кем выдан")]
        public string Issued { get { return Get<string>(); } set { Set(value); } }
        [DisplayName("Квалификация")]
        public string Qualification { get { return Get<string>(); } set { Set(value); } }
        [DisplayName("Категории")]
        public string Categories { get { return Get<string>(); } set { Set(value); } }
        /// <summary>
        /// IsActive is kept per document; this class does not stop several documents of one
        /// examinee from being active at once.
        /// </summary>
        [DisplayName("Действует")]
        public bool IsActive { get { return Get<bool>(); } set { Set(value); } }
        /// <summary>
        /// These four ids carry no DisplayName, unlike the document fields above.
        /// </summary>
        public long? Examinee_Id { get { return Get<long?>(); } set { Set(value); } }
        public long? Institution_Id { get { return Get<long?>(); } set { Set(value); } }
        public Guid? Institution_Guid { get { return Get<Guid?>(); } set { Set(value); } }
        public long? InstitutionExaminee_Id { get { return Get<long?>(); } set { Set(value); } }

        /// <summary>
        /// The examinee; a document added with a new examinee takes its Id when both are saved.
        /// </summary>
        [Browsable(false)]
        public Examinee Examinee
        {
            get { return GetReference<Examinee>(Examinee_Id); }
            set { SetReference(value); Examinee_Id = value?.Id; }
        }
    }
}
