using System.Collections.Generic;
using System.Linq;
using IS.DaldeNia.Platform.Core.Data;

namespace IS.DaldeNia.Core.Data
{
    /// <summary>
    /// An address of a person, in the parts of the Russian address layout.
    /// </summary>
    public class Address : DomainObject
    {
        public string ZipCode { get { return Get<string>(); } set { Set(value); } }
        public string RegionName { get { return Get<string>(); } set { Set(value); } }
        public long? Region_Id { get { return Get<long?>(); } set { Set(value); } }
        public string RegionDistrict { get { return Get<string>(); } set { Set(value); } }
        public string City { get { return Get<string>(); } set { Set(value); } }
        public string CityDistrict { get { return Get<string>(); } set { Set(value); } }
        public string RuralSettlement { get { return Get<string>(); } set { Set(value); } }
        public string Village { get { return Get<string>(); } set { Set(value); } }
        public string Street { get { return Get<string>(); } set { Set(value); } }
        public string HouseNumber { get { return Get<string>(); } set { Set(value); } }
        public string Building { get { return Get<string>(); } set { Set(value); } }
        public string ApartmentNumber { get { return Get<string>(); } set { Set(value); } }

        public Region Region
        {
            get { return GetReference<Region>(Region_Id); }
            set { SetReference(value); Region_Id = value?.Id; }
        }

        /// <summary>
        /// The address in the comma layout that GetAddressByString of the certificate screen reads back:
        /// an unused first part, zip code, region, district, city, city district, [rural settlement,]
        /// village, street, house, building, apartment; the rural settlement only when there is one.
        /// </summary>
        public string FullAddress
        {
            get
            {
                var parts = new List<string> { string.Empty, ZipCode, RegionName ?? Region?.Name, RegionDistrict, City, CityDistrict };
                if (!string.IsNullOrEmpty(RuralSettlement))
                {
                    parts.Add(RuralSettlement);
                }
                parts.AddRange(new[] { Village, Street, HouseNumber, Building, ApartmentNumber });
                return string.Join(",", parts.Select(p => p ?? string.Empty));
            }
        }
    }
}
