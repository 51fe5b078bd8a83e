using System.ComponentModel;

namespace IS.DaldeNia.Platform.Core.Data
{
    /// <summary>
    /// A country; Id is its OKSM code.
    /// </summary>
    public class Country : DomainObject
    {
        [DisplayName("Наименование")]
        public string Name { get { return Get<string>(); } set { Set(value); } }

        public override string ToString()
        {
            return Name;
        }
    }
}
