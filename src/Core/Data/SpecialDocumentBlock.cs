using System.ComponentModel;
using IS.DaldeNia.Platform.Core.Data;

namespace IS.DaldeNia.Core.Data
{
    /// <summary>
    /// A block of numbered blanks of one series received by an inspectorate.
    /// </summary>
    public class SpecialDocumentBlock : DomainObject
    {
        [DisplayName("Серия")]
        public string Serie { get { return Get<string>(); } set { Set(value); } }
        public long? Subtype_Id { get { return Get<long?>(); } set { Set(value); } }
        public long? SpecialDocumentType_Id { get { return Get<long?>(); } set { Set(value); } }
        public long? Inspectorate_Id { get { return Get<long?>(); } set { Set(value); } }
    }
}
