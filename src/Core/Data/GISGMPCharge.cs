/*
 * Holds a charge record whose fields follow a bill: supplier bill id and date, purpose, total,
 * supplier organisation and bank account, budget indices and payer id. It also has an IsSended
 * flag and ids for a statement, an operation, a person and an inspectorate. Everything is a plain
 * Get/Set value, with no derived properties and no checks.
 */
using System;
using IS.DaldeNia.Platform.Core.Data;

namespace IS.DaldeNia.Core.Data
{
    /// <summary>
    /// A charge (bill) sent to the state payments system GIS GMP for a statement (PguId).
    /// </summary>
    public class GISGMPCharge : DomainObject
    {
        public string SrvCode { get { return Get<string>(); } set { Set(value); } }
        /// <summary>
        /// BillSupplierBillID is the value shown as "УИН" in GISGMPChargeView. It is a string, so
        /// any leading zeros are kept.
        /// </summary>
        public string BillSupplierBillID { get { return Get<string>(); } set { Set(value); } }
        public DateTime? BillBillDate { get { return Get<DateTime?>(); } set { Set(value); } }
        public string BillBillFor { get { return Get<string>(); } set { Set(value); } }
        /// <summary>
        /// BillTotalAmount is a nullable decimal, so it keeps exact fractions and may be left
        /// unset.
        /// </summary>
        public decimal? BillTotalAmount { get { return Get<decimal?>(); } set { Set(value); } }
        public string BillVersion { get { return Get<string>(); } set { Set(value); } }
        /// <summary>
        /// INN, KPP, OGRN, BIK and the account numbers are strings, so leading zeros survive and no
        /// arithmetic is implied.
        /// </summary>
        public string BillSupplierOrgInfoINN { get { return Get<string>(); } set { Set(value); } }
        public string BillSupplierOrgInfoKPP { get { return Get<string>(); } set { Set(value); } }
        public string BillSupplierOrgInfoName { get { return Get<string>(); } set { Set(value); } }
        public string BillSupplierOrgInfoOGRN { get { return Get<string>(); } set { Set(value); } }
        public string BillSupplierOrgInfoAccountBankBIK { get { return Get<string>(); } set { Set(value); } }
        public string BillSupplierOrgInfoAccountBankName { get { return Get<string>(); } set { Set(value); } }
        public string BillSupplierOrgInfoAccountAccount { get { return Get<string>(); } set { Set(value); } }
        public string BillSupplierOrgInfoCorrespondentAccountBank { get { return Get<string>(); } set { Set(value); } }
        public string BudgetIndexPaymentType { get { return Get<string>(); } set { Set(value); } }
        public string BudgetIndexPurpose { get { return Get<string>(); } set { Set(value); } }
        public string BudgetIndexStatus { get { return Get<string>(); } set { Set(value); } }
        /// <summary>
        /// BudgetIndexTaxDocDate is a string, not a DateTime, so its format is whatever the writer
        /// stores.
        /// </summary>
        public string BudgetIndexTaxDocDate { get { return Get<string>(); } set { Set(value); } }
        public string BudgetIndexTaxDocNumber { get { return Get<string>(); } set { Set(value); } }
        public string BudgetIndexTaxPeriod { get { return Get<string>(); } set { Set(value); } }
        /// <summary>
        /// ChangeStatus is a separate string and is not derived from IsSended.
        /// </summary>
        public string ChangeStatus { get { return Get<string>(); } set { Set(value); } }
        public string OKATO { get { return Get<string>(); } set { Set(value); } }
        public string TreasureBranch { get { return Get<string>(); } set { Set(value); } }
        public string UnifiedPayerIdentifier { get { return Get<string>(); } set { Set(value); } }
        public bool IsSended { get { return Get<bool>(); } set { Set(value); } }
        /// <summary>
        /// PguId links the charge to a statement; ExamineeExam, ExamineeExamView and
        /// GISGMPChargeView carry a PguId of the same name.
        /// </summary>
        public string PguId { get { return Get<string>(); } set { Set(value); } }
        public long? Operation_Id { get { return Get<long?>(); } set { Set(value); } }
        public long? Person_Id { get { return Get<long?>(); } set { Set(value); } }
        public long? Inspectorate_Id { get { return Get<long?>(); } set { Set(value); } }
    }
}
