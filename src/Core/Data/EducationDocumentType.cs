using System.ComponentModel;
using IS.DaldeNia.Platform.Core.Data;

namespace IS.DaldeNia.Core.Data
{
    /// <summary>
    /// A type of education document (reference data).
    /// </summary>
    public class EducationDocumentType : DomainObject
    {
        [DisplayName("Наименование")]
        public string Name { get { return Get<string>(); } set { Set(value); } }

        public override string ToString()
        {
            return Name;
        }
    }
}
