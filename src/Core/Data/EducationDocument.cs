/*
 * Holds one education document of a person card; each property is read and written through the Get
 * and Set storage of DomainObject.
 */
using System;
using IS.DaldeNia.Platform.Core.Data;

namespace IS.DaldeNia.Core.Data
{
    /// <summary>
    /// An education document of a person card, shown on a certificate issue.
    /// </summary>
    public class EducationDocument : DomainObject
    {
        public string Type { get { return Get<string>(); } set { Set(value); } }
        public string Number { get { return Get<string>(); } set { Set(value); } }
        /// <summary>
        /// Nullable, so a document may have no issue date.
        /// </summary>
        public DateTime? IssueDate { get { return Get<DateTime?>(); } set { Set(value); } }
        public string Issued { get { return Get<string>(); } set { Set(value); } }
        /// <summary>
        /// Id of the person card the document belongs to.
        /// </summary>
        public long? PhysicalPerson_Id { get { return Get<long?>(); } set { Set(value); } }
        public long? Inspectorate_Id { get { return Get<long?>(); } set { Set(value); } }
    }
}
