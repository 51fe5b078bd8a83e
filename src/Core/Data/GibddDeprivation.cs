/*
 * Stores a licence withdrawal as the person's surname, first and middle names, birth date, and the
 * start and end dates of the withdrawal, all as plain values.
 */
using System;
using IS.DaldeNia.Platform.Core.Data;

namespace IS.DaldeNia.Core.Data
{
    /// <summary>
    /// A withdrawal of a driving licence reported by the traffic police.
    /// </summary>
    public class GibddDeprivation : DomainObject
    {
        public string Surname { get { return Get<string>(); } set { Set(value); } }
        public string Firstname { get { return Get<string>(); } set { Set(value); } }
        public string Middlename { get { return Get<string>(); } set { Set(value); } }
        public DateTime? BirthDate { get { return Get<DateTime?>(); } set { Set(value); } }
        public DateTime? DeprivationDate { get { return Get<DateTime?>(); } set { Set(value); } }
        /// <summary>
        /// DeprivationEndDate may be null, and nothing here orders it against DeprivationDate.
        /// </summary>
        public DateTime? DeprivationEndDate { get { return Get<DateTime?>(); } set { Set(value); } }
    }
}
