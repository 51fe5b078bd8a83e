/*
 * Adds the issue's own fields to those of CommonCertificateOperation and shares its OperationSet
 * table, as the Table attribute on both says. The protocol and the medical certificate are kept as
 * plain dates, numbers and issuer text rather than as references.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;

namespace IS.DaldeNia.Core.Data
{
    /// <summary>
    /// The issue of a certificate after exams: the protocol, the medical certificate, the EPGU statement, the
    /// education documents and the blanks (special documents) it used.
    /// </summary>
    [Table("OperationSet")]
    public class CertificateIssueOperation : CommonCertificateOperation
    {
        public bool IsNational { get { return Get<bool>(); } set { Set(value); } }
        public string Note { get { return Get<string>(); } set { Set(value); } }
        /// <summary>
        /// Nullable, so an issue can be saved without an EPGU statement behind it.
        /// </summary>
        public long? EPGUStatement_Id { get { return Get<long?>(); } set { Set(value); } }
        public string PguId { get { return Get<string>(); } set { Set(value); } }
        public DateTime? ExamProtocolDate { get { return Get<DateTime?>(); } set { Set(value); } }
        public string ExamProtocolNumber { get { return Get<string>(); } set { Set(value); } }
        public string MedicalCertificateNumber { get { return Get<string>(); } set { Set(value); } }
        public string MedicalCertificateIssued { get { return Get<string>(); } set { Set(value); } }
        public DateTime? MedicalCertificateIssueDate { get { return Get<DateTime?>(); } set { Set(value); } }

        /// <summary>
        /// The education documents of this issue, gathered through their Operation_Id.
        /// </summary>
        public ICollection<EducationDocumentCertificateIssueOperation> EducationDocumentCertificateIssueOperation
        {
            get { return GetCollection<EducationDocumentCertificateIssueOperation>("Operation_Id"); }
            set { Set(value); }
        }

        /// <summary>
        /// The blanks this issue used, gathered the same way through Operation_Id.
        /// </summary>
        public ICollection<OperationSpecialDocument> OperationSpecialDocument
        {
            get { return GetCollection<OperationSpecialDocument>("Operation_Id"); }
            set { Set(value); }
        }
    }
}
