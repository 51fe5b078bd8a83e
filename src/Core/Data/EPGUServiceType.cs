using System.ComponentModel;
using IS.DaldeNia.Platform.Core.Data;

namespace IS.DaldeNia.Core.Data
{
    /// <summary>
    /// A service of the public services portal in a group of services of a region.
    /// </summary>
    public class EPGUServiceType : DomainObject
    {
        [DisplayName("Наименование")]
        public string Name { get { return Get<string>(); } set { Set(value); } }
        [DisplayName("Код услуги")]
        public string ServiceCode { get { return Get<string>(); } set { Set(value); } }
        public int ServiceGroup { get { return Get<int>(); } set { Set(value); } }
        public int RegionCode { get { return Get<int>(); } set { Set(value); } }

        public override string ToString()
        {
            return Name;
        }
    }
}
