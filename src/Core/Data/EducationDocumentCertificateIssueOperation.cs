/*
 * Links an education document to a certificate issue operation. Each side is kept twice, as a
 * nullable id and as a reference property, and the reference setters keep the id in step.
 */
using System.ComponentModel;
using IS.DaldeNia.Platform.Core.Data;

namespace IS.DaldeNia.Core.Data
{
    /// <summary>
    /// An education document a certificate issue relies on.
    /// </summary>
    public class EducationDocumentCertificateIssueOperation : DomainObject
    {
        public long? EducationDocument_Id { get { return Get<long?>(); } set { Set(value); } }
        public long? Operation_Id { get { return Get<long?>(); } set { Set(value); } }

        public EducationDocument EducationDocument
        {
            // The getter resolves the object from EducationDocument_Id, so setting only the id is
            // enough for the reference to follow.
            get { return GetReference<EducationDocument>(EducationDocument_Id); }
            // Setting the object also copies its Id into EducationDocument_Id. Setting null clears
            // the id to null.
            set { SetReference(value); EducationDocument_Id = value?.Id; }
        }

        /// <summary>
        /// This DisplayName is the id property's name rather than a Russian caption like the other
        /// classes use.
        /// </summary>
        [DisplayName("Operation_Id")]
        public CertificateIssueOperation Operation
        {
            get { return GetReference<CertificateIssueOperation>(Operation_Id); }
            set { SetReference(value); Operation_Id = value?.Id; }
        }

        public EducationDocumentCertificateIssueOperation()
        {
        }

        /// <summary>
        /// Assigning through the reference setters fills both Operation_Id and EducationDocument_Id
        /// as well as the references.
        /// </summary>
        public EducationDocumentCertificateIssueOperation(EducationDocument educationDocument, CertificateIssueOperation operation)
        {
            EducationDocument = educationDocument;
            Operation = operation;
        }
    }
}
