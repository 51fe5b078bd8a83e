/*
 * Stores a person card with names, birth data, sex, identity and empowered identity documents,
 * type ids and inspectorate ids, linked to an Address by id. The three reference properties each
 * store their object and then copy its Id into the matching nullable id. The address parts after
 * them are read-only pass-throughs that return null when Address is null. The card therefore keeps
 * no address fields of its own, and any change to the address goes through the Address object.
 */
using System;
using IS.DaldeNia.Platform.Core.Data;

namespace IS.DaldeNia.Core.Data
{
    /// <summary>
    /// A person card of the person register. The parts of the residence address come from its Address.
    /// </summary>
    public class PhysicalPerson : DomainObject
    {
        public string Surname { get { return Get<string>(); } set { Set(value); } }
        public string Firstname { get { return Get<string>(); } set { Set(value); } }
        public string Middlename { get { return Get<string>(); } set { Set(value); } }
        /// <summary>
        /// Name is stored separately from Surname, Firstname and Middlename, and nothing here
        /// builds it from them.
        /// </summary>
        public string Name { get { return Get<string>(); } set { Set(value); } }
        public DateTime? BirthDate { get { return Get<DateTime?>(); } set { Set(value); } }
        public string Birthplace { get { return Get<string>(); } set { Set(value); } }
        /// <summary>
        /// Sex is a nullable bool, so an unset value is null; this class does not define what true
        /// or false means.
        /// </summary>
        public bool? Sex { get { return Get<bool?>(); } set { Set(value); } }
        public long? Number { get { return Get<long?>(); } set { Set(value); } }
        /// <summary>
        /// Version is a plain int set by callers; this class never increments it.
        /// </summary>
        public int Version { get { return Get<int>(); } set { Set(value); } }
        public bool IsActive { get { return Get<bool>(); } set { Set(value); } }
        public bool HasNoGostax { get { return Get<bool>(); } set { Set(value); } }
        public long? PhysicalPersonType_Id { get { return Get<long?>(); } set { Set(value); } }
        public long? ActivityType_Id { get { return Get<long?>(); } set { Set(value); } }
        public long? Citizenship_Id { get { return Get<long?>(); } set { Set(value); } }
        public long? IdentityDocumentType_Id { get { return Get<long?>(); } set { Set(value); } }
        public string IdentityDocumentNumber { get { return Get<string>(); } set { Set(value); } }
        public string IdentityDocumentIssued { get { return Get<string>(); } set { Set(value); } }
        public DateTime? IdentityDocumentIssueDate { get { return Get<DateTime?>(); } set { Set(value); } }
        public long? EmpoweredIdentityDocumentType_Id { get { return Get<long?>(); } set { Set(value); } }
        public long? Address_Id { get { return Get<long?>(); } set { Set(value); } }
        /// <summary>
        /// Inspectorate_Id is a non-nullable long, unlike CreatedInspectorate_Id, so the card
        /// always holds some number in it.
        /// </summary>
        public long Inspectorate_Id { get { return Get<long>(); } set { Set(value); } }
        public long? CreatedInspectorate_Id { get { return Get<long?>(); } set { Set(value); } }

        public IdentityDocumentType IdentityDocumentType
        {
            get { return GetReference<IdentityDocumentType>(IdentityDocumentType_Id); }
            set { SetReference(value); IdentityDocumentType_Id = value?.Id; }
        }

        /// <summary>
        /// Resolves to the same IdentityDocumentType class as IdentityDocumentType, but through its
        /// own id, so the two may differ.
        /// </summary>
        public IdentityDocumentType EmpoweredIdentityDocumentType
        {
            get { return GetReference<IdentityDocumentType>(EmpoweredIdentityDocumentType_Id); }
            set { SetReference(value); EmpoweredIdentityDocumentType_Id = value?.Id; }
        }

        /// <summary>
        /// Assigning a different Address changes every address part below at once, because none of
        /// them is stored on the card.
        /// </summary>
        public Address Address
        {
            get { return GetReference<Address>(Address_Id); }
            set { SetReference(value); Address_Id = value?.Id; }
        }

        public Region Region
        {
            // Returns null both when Address is null and when Address.Region is null, so a caller
            // cannot tell those cases apart from this property.
            get { return Address?.Region; }
        }

        public string RegionDistrict
        {
            get { return Address?.RegionDistrict; }
        }

        public string City
        {
            get { return Address?.City; }
        }

        public string CityDistrict
        {
            get { return Address?.CityDistrict; }
        }

        public string Village
        {
            get { return Address?.Village; }
        }

        public string Street
        {
            get { return Address?.Street; }
        }

        public string HouseNumber
        {
            get { return Address?.HouseNumber; }
        }

        public string Building
        {
            get { return Address?.Building; }
        }

        public string ApartmentNumber
        {
            get { return Address?.ApartmentNumber; }
        }

        /// <summary>
        /// FullAddress is taken from Address as it is; the parts above are not joined here.
        /// </summary>
        public string FullAddress
        {
            get { return Address?.FullAddress; }
        }
    }
}
