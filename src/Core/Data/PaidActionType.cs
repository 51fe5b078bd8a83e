/*
 * Describes a paid action type with a captioned name, price, budget code and active flag. It is
 * linked to an action type by id and to a payment group through a reference property that copies
 * the group's Id into PaymentGroup_Id.
 */
using System.ComponentModel;
using IS.DaldeNia.Platform.Core.Data;

namespace IS.DaldeNia.Core.Data
{
    /// <summary>
    /// A paid action of an action type with its price and budget classification code (KBK).
    /// </summary>
    public class PaidActionType : DomainObject
    {
        [DisplayName("Наименование")]
        public string Name { get { return Get<string>(); } set { Set(value); } }
        [DisplayName("Цена")]
        public decimal? Price { get { return Get<decimal?>(); } set { Set(value); } }
        [DisplayName("КБК")]
        public string KBK { get { return Get<string>(); } set { Set(value); } }
        /// <summary>
        /// ActionType_Id has no reference property; only PaymentGroup is resolved here.
        /// </summary>
        public long? ActionType_Id { get { return Get<long?>(); } set { Set(value); } }
        public long? PaymentGroup_Id { get { return Get<long?>(); } set { Set(value); } }
        [DisplayName("Действует")]
        public bool IsActive { get { return Get<bool>(); } set { Set(value); } }

        public PaymentGroup PaymentGroup
        {
            get { return GetReference<PaymentGroup>(PaymentGroup_Id); }
            set { SetReference(value); PaymentGroup_Id = value?.Id; }
        }

        /// <summary>
        /// Returns Name, so anything that displays the object through ToString shows its name. When
        /// Name is unset, it returns null.
        /// </summary>
        public override string ToString()
        {
            return Name;
        }
    }
}
