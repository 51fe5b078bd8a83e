/*
 * Records one paid action of an operation with its price, type id, budget code, paid sum and
 * payment date. Its Operation reference setter copies the object's Id into Operation_Id.
 */
using System;
using IS.DaldeNia.Platform.Core.Data;

namespace IS.DaldeNia.Core.Data
{
    /// <summary>
    /// A paid action charged by an operation.
    /// </summary>
    public class PaidAction : DomainObject
    {
        public decimal? Price { get { return Get<decimal?>(); } set { Set(value); } }
        public long PaidActionType_Id { get { return Get<long>(); } set { Set(value); } }
        public string KBK { get { return Get<string>(); } set { Set(value); } }
        public decimal? PaidSum { get { return Get<decimal?>(); } set { Set(value); } }
        public long? Operation_Id { get { return Get<long?>(); } set { Set(value); } }
        public DateTime? PaymentDate { get { return Get<DateTime?>(); } set { Set(value); } }

        public Operation Operation
        {
            get { return GetReference<Operation>(Operation_Id); }
            set { SetReference(value); Operation_Id = value?.Id; }
        }

        /// <summary>
        /// The parameterless constructor sets nothing itself.
        /// </summary>
        public PaidAction()
        {
        }

        /// <summary>
        /// price and paidSum are non-nullable here but are stored in nullable properties, so a row
        /// built this way always has both. operation_Id and paymentDate may still be null.
        /// </summary>
        public PaidAction(decimal price, long paidActionType_Id, string kbk, decimal paidSum, long? operation_Id, DateTime? paymentDate)
        {
            Price = price;
            PaidActionType_Id = paidActionType_Id;
            KBK = kbk;
            PaidSum = paidSum;
            Operation_Id = operation_Id;
            PaymentDate = paymentDate;
        }
    }
}
