using System;
using System.ComponentModel.DataAnnotations.Schema;
using IS.DaldeNia.Platform.Core.Data;

namespace IS.DaldeNia.Core.Data
{
    /// <summary>
    /// An operation with a tractor driver's certificate of a person: the categories it opens (AI … F) and
    /// its validity. Stored with the other operations in OperationSet.
    /// </summary>
    [Table("OperationSet")]
    public class CommonCertificateOperation : Operation
    {
        public DateTime? EndDate { get { return Get<DateTime?>(); } set { Set(value); } }
        public bool AI { get { return Get<bool>(); } set { Set(value); } }
        public bool AII { get { return Get<bool>(); } set { Set(value); } }
        public bool AIII { get { return Get<bool>(); } set { Set(value); } }
        public bool AIV { get { return Get<bool>(); } set { Set(value); } }
        public bool B { get { return Get<bool>(); } set { Set(value); } }
        public bool C { get { return Get<bool>(); } set { Set(value); } }
        public bool D { get { return Get<bool>(); } set { Set(value); } }
        public bool E { get { return Get<bool>(); } set { Set(value); } }
        public bool F { get { return Get<bool>(); } set { Set(value); } }
        public string SpecialNotes { get { return Get<string>(); } set { Set(value); } }
        public string ReasonIssued { get { return Get<string>(); } set { Set(value); } }
        public string CertificateFinally { get { return Get<string>(); } set { Set(value); } }
    }
}
