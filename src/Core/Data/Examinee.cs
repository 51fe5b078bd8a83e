/*
 * Holds an examinee card as a domain object in which every stored value is read and written
 * through the inherited Get and Set. Stored values include names, identity papers, education,
 * medical, licence and certificate details, and several ids. Inspectorate and
 * EducationalInstitution each pair a nullable id with a reference property whose setter stores the
 * object and then copies its Id into that id, so assigning null clears the id. EducationDocuments
 * loads related rows by their Examinee_Id column. Certificate and DriverLicense are read-only
 * strings built by JoinParts from a series and a number.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using IS.DaldeNia.Platform.Core.Data;

namespace IS.DaldeNia.Core.Data
{
    /// <summary>
    /// An examinee card. FirstName holds the surname, Name the given name and LastName the patronymic.
    /// </summary>
    public class Examinee : DomainObject
    {
        public string FirstName { get { return Get<string>(); } set { Set(value); } }
        public string Name { get { return Get<string>(); } set { Set(value); } }
        public string LastName { get { return Get<string>(); } set { Set(value); } }
        public DateTime? BirthDate { get { return Get<DateTime?>(); } set { Set(value); } }
        public string BirthPlace { get { return Get<string>(); } set { Set(value); } }
        public string RegistrationAddress { get { return Get<string>(); } set { Set(value); } }
        public string PhoneNumber { get { return Get<string>(); } set { Set(value); } }
        public string Email { get { return Get<string>(); } set { Set(value); } }
        public long? Number { get { return Get<long?>(); } set { Set(value); } }
        public string Login { get { return Get<string>(); } set { Set(value); } }
        public string Password { get { return Get<string>(); } set { Set(value); } }
        public long? Group_Id { get { return Get<long?>(); } set { Set(value); } }
        /// <summary>
        /// Blocked and IsActive are independent flags; nothing in this class sets one from the
        /// other.
        /// </summary>
        public bool Blocked { get { return Get<bool>(); } set { Set(value); } }
        public bool IsActive { get { return Get<bool>(); } set { Set(value); } }
        /// <summary>
        /// Only the id is kept for the identity document type; unlike Inspectorate, no reference
        /// property resolves it here.
        /// </summary>
        public long? IdentityDocumentType_Id { get { return Get<long?>(); } set { Set(value); } }
        public string IdentityDocumentNumber { get { return Get<string>(); } set { Set(value); } }
        public string IdentityDocumentIssued { get { return Get<string>(); } set { Set(value); } }
        public DateTime? IdentityDocumentIssueDate { get { return Get<DateTime?>(); } set { Set(value); } }
        public long? EducationDocumentType_Id { get { return Get<long?>(); } set { Set(value); } }
        /// <summary>
        /// EducationDocumentTypeName is stored text beside EducationDocumentType_Id, and nothing
        /// here keeps the two consistent.
        /// </summary>
        public string EducationDocumentTypeName { get { return Get<string>(); } set { Set(value); } }
        public string EducationDocumentSerie { get { return Get<string>(); } set { Set(value); } }
        public string EducationDocumentNumber { get { return Get<string>(); } set { Set(value); } }
        public DateTime? EducationDate { get { return Get<DateTime?>(); } set { Set(value); } }
        public string EducationDocumentQualification { get { return Get<string>(); } set { Set(value); } }
        public string EducationDocumentCategories { get { return Get<string>(); } set { Set(value); } }
        /// <summary>
        /// Institution is free text, while EducationalInstitution_Id and Institution_Id are
        /// separate ids; this class does not link any of the three.
        /// </summary>
        public string Institution { get { return Get<string>(); } set { Set(value); } }
        public long? EducationalInstitution_Id { get { return Get<long?>(); } set { Set(value); } }
        public string Profession { get { return Get<string>(); } set { Set(value); } }
        public string MedicalCertificateNumber { get { return Get<string>(); } set { Set(value); } }
        public string MedicalCertificateIssued { get { return Get<string>(); } set { Set(value); } }
        public DateTime? MedicalCertificateIssueDate { get { return Get<DateTime?>(); } set { Set(value); } }
        public string MedicalAttest { get { return Get<string>(); } set { Set(value); } }
        public string DriverLicenseSerie { get { return Get<string>(); } set { Set(value); } }
        public string DriverLicenseNumber { get { return Get<string>(); } set { Set(value); } }
        public string DriverLicenseIssued { get { return Get<string>(); } set { Set(value); } }
        public DateTime? DriverLicenseIssueDate { get { return Get<DateTime?>(); } set { Set(value); } }
        public string CertificateSerie { get { return Get<string>(); } set { Set(value); } }
        public string CertificateNumber { get { return Get<string>(); } set { Set(value); } }
        public string CertificateIssued { get { return Get<string>(); } set { Set(value); } }
        public DateTime? CertificateIssueDate { get { return Get<DateTime?>(); } set { Set(value); } }
        public string CertificateCategory { get { return Get<string>(); } set { Set(value); } }
        public long? ExamClient_Id { get { return Get<long?>(); } set { Set(value); } }
        public long? Inspectorate_Id { get { return Get<long?>(); } set { Set(value); } }
        public long? Inspection_Id { get { return Get<long?>(); } set { Set(value); } }
        /// <summary>
        /// Institution_Id with Institution_Guid is the same pair found on
        /// ExamineeEducationDocument, ExamineeExam and ExamineeView.
        /// </summary>
        public long? Institution_Id { get { return Get<long?>(); } set { Set(value); } }
        public Guid? Institution_Guid { get { return Get<Guid?>(); } set { Set(value); } }

        /// <summary>
        /// Reads pass the current Inspectorate_Id to GetReference. The setter calls SetReference
        /// first and then writes value?.Id, so assigning null also sets Inspectorate_Id to null.
        /// </summary>
        public Inspectorate Inspectorate
        {
            get { return GetReference<Inspectorate>(Inspectorate_Id); }
            set { SetReference(value); Inspectorate_Id = value?.Id; }
        }

        /// <summary>
        /// Same pairing as Inspectorate, for EducationalInstitution_Id; this setter touches neither
        /// the Institution string nor Institution_Id.
        /// </summary>
        public EducationalInstitution EducationalInstitution
        {
            get { return GetReference<EducationalInstitution>(EducationalInstitution_Id); }
            set { SetReference(value); EducationalInstitution_Id = value?.Id; }
        }

        /// <summary>
        /// The active and former education documents of the examinee.
        /// </summary>
        public ICollection<ExamineeEducationDocument> EducationDocuments
        {
            // The string "Examinee_Id" matches ExamineeEducationDocument.Examinee_Id, so the two
            // must be renamed together.
            get { return GetCollection<ExamineeEducationDocument>("Examinee_Id"); }
            set { Set(value); }
        }

        /// <summary>
        /// Series and number of the tractor driver's certificate, empty when there is none.
        /// </summary>
        public string Certificate
        {
            // For example, CertificateSerie " ТС " with CertificateNumber "123456" gives "ТС
            // 123456", and a blank series gives just "123456".
            get { return JoinParts(CertificateSerie, CertificateNumber); }
        }

        /// <summary>
        /// Series and number of the driving licence, empty when there is none.
        /// </summary>
        public string DriverLicense
        {
            get { return JoinParts(DriverLicenseSerie, DriverLicenseNumber); }
        }

        /// <summary>
        /// Drops null, empty and whitespace-only parts, trims the rest and joins them with one
        /// space, so no doubled, leading or trailing spaces appear. When no part is usable,
        /// string.Join returns the empty string.
        /// </summary>
        private static string JoinParts(params string[] parts)
        {
            return string.Join(" ", parts.Where(p => !string.IsNullOrWhiteSpace(p)).Select(p => p.Trim()));
        }
    }
}
