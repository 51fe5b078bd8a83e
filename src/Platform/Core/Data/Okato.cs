using System.ComponentModel;

namespace IS.DaldeNia.Platform.Core.Data
{
    /// <summary>
    /// An OKATO code of the territory an inspectorate serves.
    /// </summary>
    public class Okato : DomainObject
    {
        [DisplayName("Код")]
        public string Code { get { return Get<string>(); } set { Set(value); } }
        [DisplayName("Наименование")]
        public string Name { get { return Get<string>(); } set { Set(value); } }
        public long? Inspectorate_Id { get { return Get<long?>(); } set { Set(value); } }
    }
}
