/*
 * Holds one certificate in force per row as nullable values, so every field, the category flags
 * included, can be null. The flags AI through F carry the names of those in
 * CommonCertificateOperation, which are plain bool there; here null is a third state beside true
 * and false.
 */
using System;
using IS.DaldeNia.Platform.Core.Data;

namespace IS.DaldeNia.Core.Data
{
    /// <summary>
    /// The certificate in force of a person: the last certificate issue of the person card (Number) that has
    /// not expired, with the categories it opens.
    /// </summary>
    public class ActiveCertificateView : DomainObject
    {
        public long? Number { get { return Get<long?>(); } set { Set(value); } }
        public long? Person_Id { get { return Get<long?>(); } set { Set(value); } }
        public long? OperationType_Id { get { return Get<long?>(); } set { Set(value); } }
        public DateTime? OperationDate { get { return Get<DateTime?>(); } set { Set(value); } }
        /// <summary>
        /// Nullable, so a certificate with no end date set can appear here.
        /// </summary>
        public DateTime? EndDate { get { return Get<DateTime?>(); } set { Set(value); } }
        /// <summary>
        /// Test a flag with == true, since a null flag counts as neither opened nor closed.
        /// </summary>
        public bool? AI { get { return Get<bool?>(); } set { Set(value); } }
        public bool? AII { get { return Get<bool?>(); } set { Set(value); } }
        public bool? AIII { get { return Get<bool?>(); } set { Set(value); } }
        public bool? AIV { get { return Get<bool?>(); } set { Set(value); } }
        public bool? B { get { return Get<bool?>(); } set { Set(value); } }
        public bool? C { get { return Get<bool?>(); } set { Set(value); } }
        public bool? D { get { return Get<bool?>(); } set { Set(value); } }
        public bool? E { get { return Get<bool?>(); } set { Set(value); } }
        public bool? F { get { return Get<bool?>(); } set { Set(value); } }
        public string Note { get { return Get<string>(); } set { Set(value); } }
        public string SpecialNotes { get { return Get<string>(); } set { Set(value); } }
    }
}
