/*
 * Holds one inspectorate's identity and print details in DomainObject's value store, so each
 * assignment of a new value raises PropertyChanged; Current reads Code and Name from it for the
 * session.
 */
namespace IS.DaldeNia.Platform.Core.Data
{
    /// <summary>
    /// An inspectorate; Code 0 is the main office.
    /// </summary>
    public class Inspectorate : DomainObject
    {
        /// <summary>
        /// Current.InspectorateCode gives 0 when no inspectorate is loaded, so a missing record and
        /// the main office both make IsMain true.
        /// </summary>
        public int Code { get { return Get<int>(); } set { Set(value); } }
        public string Name { get { return Get<string>(); } set { Set(value); } }
        public string LongPrintName { get { return Get<string>(); } set { Set(value); } }
        public string ShortPrintName { get { return Get<string>(); } set { Set(value); } }
        public string BossName { get { return Get<string>(); } set { Set(value); } }
        public string InitialBossName { get { return Get<string>(); } set { Set(value); } }
        public string INN { get { return Get<string>(); } set { Set(value); } }
        public string KPP { get { return Get<string>(); } set { Set(value); } }
        public string OGRN { get { return Get<string>(); } set { Set(value); } }

        public override string ToString()
        {
            return Name;
        }
    }
}
