/*
 * Links one blank to a certificate issue operation by keeping the blank type id, the blank id and
 * the operation id. SpecialDocument and Operation are reference properties that store their object
 * and then copy its Id into the matching nullable id.
 */
using System.ComponentModel;
using IS.DaldeNia.Platform.Core.Data;

namespace IS.DaldeNia.Core.Data
{
    /// <summary>
    /// A blank used by a certificate issue.
    /// </summary>
    public class OperationSpecialDocument : DomainObject
    {
        /// <summary>
        /// SpecialDocumentType_Id is a non-nullable long, unlike the other two ids, so it always
        /// holds a number even when no blank is set.
        /// </summary>
        public long SpecialDocumentType_Id { get { return Get<long>(); } set { Set(value); } }
        public long? SpecialDocument_Id { get { return Get<long?>(); } set { Set(value); } }
        public long? Operation_Id { get { return Get<long?>(); } set { Set(value); } }

        public SpecialDocument SpecialDocument
        {
            get { return GetReference<SpecialDocument>(SpecialDocument_Id); }
            set { SetReference(value); SpecialDocument_Id = value?.Id; }
        }

        /// <summary>
        /// The reference is captioned with the name of its id property, "Operation_Id".
        /// </summary>
        [DisplayName("Operation_Id")]
        public CertificateIssueOperation Operation
        {
            get { return GetReference<CertificateIssueOperation>(Operation_Id); }
            set { SetReference(value); Operation_Id = value?.Id; }
        }
    }
}
