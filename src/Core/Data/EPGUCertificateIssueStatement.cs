/*
 * Maps an EPGU certificate statement as a DomainObject. Every scalar property reads and writes
 * through the base class's Get and Set, and its education documents are exposed as a child
 * collection.
 */
using System;
using System.Collections.Generic;
using IS.DaldeNia.Platform.Core.Data;

namespace IS.DaldeNia.Core.Data
{
    /// <summary>
    /// A statement for a certificate received from the public services portal (EPGU); PguId is its id there.
    /// </summary>
    public class EPGUCertificateIssueStatement : DomainObject
    {
        public string PguId { get { return Get<string>(); } set { Set(value); } }
        public string CustomClaimNumber { get { return Get<string>(); } set { Set(value); } }
        public DateTime? StatementDate { get { return Get<DateTime?>(); } set { Set(value); } }
        public string IssueReason { get { return Get<string>(); } set { Set(value); } }
        public string PhysicalSurname { get { return Get<string>(); } set { Set(value); } }
        public string PhysicalFirstname { get { return Get<string>(); } set { Set(value); } }
        public string PhysicalMiddlename { get { return Get<string>(); } set { Set(value); } }
        public DateTime? PhysicalBirthDate { get { return Get<DateTime?>(); } set { Set(value); } }
        /// <summary>
        /// EducationInstitushionId is spelt the same way in EPGUCertificateIssueStatementView,
        /// which selects statements by exam client through it. Rename both together.
        /// </summary>
        public long? EducationInstitushionId { get { return Get<long?>(); } set { Set(value); } }
        public long? Inspectorate_Id { get { return Get<long?>(); } set { Set(value); } }

        public ICollection<EPGUEducationDocument> EPGUEducationDocument
        {
            // The string passed to GetCollection is the name of EPGUEducationDocument's
            // EPGUCertificateIssueStatement_Id property. Renaming that property without changing
            // this string breaks the link between the two.
            get { return GetCollection<EPGUEducationDocument>("EPGUCertificateIssueStatement_Id"); }
            set { Set(value); }
        }
    }
}
