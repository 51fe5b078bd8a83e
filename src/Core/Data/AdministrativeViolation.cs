/*
 * Records one violation by the person's surname, names and birth date as plain values, with no
 * link to a person card, and the recording inspectorate by its id only.
 */
using System;
using IS.DaldeNia.Platform.Core.Data;

namespace IS.DaldeNia.Core.Data
{
    /// <summary>
    /// An administrative violation of a person recorded by an inspectorate.
    /// </summary>
    public class AdministrativeViolation : DomainObject
    {
        public string Surname { get { return Get<string>(); } set { Set(value); } }
        public string Firstname { get { return Get<string>(); } set { Set(value); } }
        public string Middlename { get { return Get<string>(); } set { Set(value); } }
        public DateTime? BirthDate { get { return Get<DateTime?>(); } set { Set(value); } }
        public DateTime? ViolationDate { get { return Get<DateTime?>(); } set { Set(value); } }
        public string Article { get { return Get<string>(); } set { Set(value); } }
        public string Note { get { return Get<string>(); } set { Set(value); } }
        /// <summary>
        /// Nullable: a violation can be stored with no inspectorate set.
        /// </summary>
        public long? Inspectorate_Id { get { return Get<long?>(); } set { Set(value); } }
    }
}
