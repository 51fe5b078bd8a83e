using System;
using System.ComponentModel;

namespace IS.DaldeNia.Platform.Core.Data
{
    /// <summary>
    /// A row of the person register: a person card with its register number, inspectorate and
    /// whether a licence of the person is withdrawn.
    /// </summary>
    public class PersonView : DomainObject
    {
        [DisplayName("Фамилия")]
        public string Surname { get { return Get<string>(); } set { Set(value); } }
        [DisplayName("Имя")]
        public string Name { get { return Get<string>(); } set { Set(value); } }
        [DisplayName("Отчество")]
        public string Middlename { get { return Get<string>(); } set { Set(value); } }
        [DisplayName("Дата рождения")]
        public DateTime? BirthDate { get { return Get<DateTime?>(); } set { Set(value); } }
        [DisplayName("Номер")]
        public long? Number { get { return Get<long?>(); } set { Set(value); } }
        [DisplayName("Код инспекции")]
        public int? InspectorateCode { get { return Get<int?>(); } set { Set(value); } }
        [DisplayName("Лишён прав")]
        public bool? IsDeprivation { get { return Get<bool?>(); } set { Set(value); } }
        [DisplayName("Физическое лицо")]
        public bool IsPhysical { get { return Get<bool>(); } set { Set(value); } }
        public long? Inspectorate_Id { get { return Get<long?>(); } set { Set(value); } }
    }
}
