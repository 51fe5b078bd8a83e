/*
 * Holds a list row with the bill id, date, purpose, sum and sent flag of a charge, each captioned
 * for display. PguId, Person_Id and Inspectorate_Id are stored beside these.
 */
using System;
using System.ComponentModel;
using IS.DaldeNia.Platform.Core.Data;

namespace IS.DaldeNia.Core.Data
{
    /// <summary>
    /// A row of the GIS GMP charges: the bill with the id the system gave it (BillSupplierBillID).
    /// </summary>
    public class GISGMPChargeView : DomainObject
    {
        [DisplayName("УИН")]
        public string BillSupplierBillID { get { return Get<string>(); } set { Set(value); } }
        [DisplayName("Дата")]
        public DateTime? BillBillDate { get { return Get<DateTime?>(); } set { Set(value); } }
        [DisplayName("Назначение")]
        public string BillBillFor { get { return Get<string>(); } set { Set(value); } }
        [DisplayName("Сумма")]
        public decimal? BillTotalAmount { get { return Get<decimal?>(); } set { Set(value); } }
        [DisplayName("Отправлено")]
        public bool IsSended { get { return Get<bool>(); } set { Set(value); } }
        /// <summary>
        /// These three ids carry no caption, unlike the five bill columns above, and mirror the
        /// same fields on GISGMPCharge.
        /// </summary>
        public string PguId { get { return Get<string>(); } set { Set(value); } }
        public long? Person_Id { get { return Get<long?>(); } set { Set(value); } }
        public long? Inspectorate_Id { get { return Get<long?>(); } set { Set(value); } }
    }
}
