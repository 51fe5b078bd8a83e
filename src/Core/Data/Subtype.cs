using System.ComponentModel;
using IS.DaldeNia.Platform.Core.Data;

namespace IS.DaldeNia.Core.Data
{
    /// <summary>
    /// A subtype of blanks of a special-document type (reference data).
    /// </summary>
    public class Subtype : DomainObject
    {
        [DisplayName("Наименование")]
        public string Name { get { return Get<string>(); } set { Set(value); } }
        public long? SpecialDocumentType_Id { get { return Get<long?>(); } set { Set(value); } }

        public override string ToString()
        {
            return Name;
        }
    }
}
