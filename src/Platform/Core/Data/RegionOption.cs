using System.ComponentModel;

namespace IS.DaldeNia.Platform.Core.Data
{
    /// <summary>
    /// A setting of the region; Id says which setting.
    /// </summary>
    public class RegionOption : DomainObject
    {
        [DisplayName("Наименование")]
        public string Name { get { return Get<string>(); } set { Set(value); } }
        [DisplayName("Значение")]
        public string ValueData { get { return Get<string>(); } set { Set(value); } }
    }
}
