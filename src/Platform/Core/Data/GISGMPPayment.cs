using System;

namespace IS.DaldeNia.Platform.Core.Data
{
    /// <summary>
    /// A payment reported by GIS GMP for a statement (PguId), bound to the person card that paid.
    /// </summary>
    public class GISGMPPayment : DomainObject
    {
        public string PguId { get { return Get<string>(); } set { Set(value); } }
        public long? Person_Id { get { return Get<long?>(); } set { Set(value); } }
        public decimal? Amount { get { return Get<decimal?>(); } set { Set(value); } }
        public DateTime? PaymentDate { get { return Get<DateTime?>(); } set { Set(value); } }
    }
}
