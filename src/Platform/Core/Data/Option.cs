using System.ComponentModel;

namespace IS.DaldeNia.Platform.Core.Data
{
    /// <summary>
    /// A setting of one inspectorate; Code says which setting (4 BIK, 16 account, 30 bank name).
    /// </summary>
    public class Option : DomainObject
    {
        public long? Inspectorate_Id { get { return Get<long?>(); } set { Set(value); } }
        [DisplayName("Код")]
        public long Code { get { return Get<long>(); } set { Set(value); } }
        [DisplayName("Значение")]
        public string ValueData { get { return Get<string>(); } set { Set(value); } }
    }
}
