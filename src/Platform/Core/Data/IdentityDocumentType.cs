using System.ComponentModel;

namespace IS.DaldeNia.Platform.Core.Data
{
    /// <summary>
    /// A type of identity document (reference data); Code is its code in outside registers.
    /// </summary>
    public class IdentityDocumentType : DomainObject
    {
        [DisplayName("Наименование")]
        public string Name { get { return Get<string>(); } set { Set(value); } }
        [DisplayName("Код")]
        public string Code { get { return Get<string>(); } set { Set(value); } }

        public override string ToString()
        {
            return Name;
        }
    }
}
