/*
 * Maps one education document attached to an EPGU statement. Each field goes through the
 * DomainObject Get and Set, and EPGUCertificateIssueStatement_Id ties the document to its
 * statement.
 */
using System;
using IS.DaldeNia.Platform.Core.Data;

namespace IS.DaldeNia.Core.Data
{
    /// <summary>
    /// An education document attached to an EPGU statement; Categories are the categories it trains for.
    /// </summary>
    public class EPGUEducationDocument : DomainObject
    {
        public string Type { get { return Get<string>(); } set { Set(value); } }
        public string Serie { get { return Get<string>(); } set { Set(value); } }
        public string Number { get { return Get<string>(); } set { Set(value); } }
        public DateTime? IssueDate { get { return Get<DateTime?>(); } set { Set(value); } }
        public string Issued { get { return Get<string>(); } set { Set(value); } }
        public string Qualification { get { return Get<string>(); } set { Set(value); } }
        /// <summary>
        /// Categories is a single string, not a list, so any code that needs the separate
        /// categories must split it itself.
        /// </summary>
        public string Categories { get { return Get<string>(); } set { Set(value); } }
        /// <summary>
        /// This property name is the key string that
        /// EPGUCertificateIssueStatement.EPGUEducationDocument hands to GetCollection, so it cannot
        /// be renamed alone.
        /// </summary>
        public long? EPGUCertificateIssueStatement_Id { get { return Get<long?>(); } set { Set(value); } }
    }
}
