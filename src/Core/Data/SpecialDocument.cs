using System.ComponentModel;
using IS.DaldeNia.Platform.Core.Data;

namespace IS.DaldeNia.Core.Data
{
    /// <summary>
    /// One numbered blank (a certificate blank, a laminating pouch …) of a block.
    /// </summary>
    public class SpecialDocument : DomainObject
    {
        [DisplayName("Номер")]
        public long? Number { get { return Get<long?>(); } set { Set(value); } }
        public long? SpecialDocumentBlock_Id { get { return Get<long?>(); } set { Set(value); } }

        public SpecialDocumentBlock SpecialDocumentBlock
        {
            get { return GetReference<SpecialDocumentBlock>(SpecialDocumentBlock_Id); }
            set { SetReference(value); SpecialDocumentBlock_Id = value?.Id; }
        }

        /// <summary>
        /// Series and six-digit number, e.g. "АА 000120".
        /// </summary>
        [DisplayName("Бланк")]
        public string SerieNumber
        {
            get { return string.Format("{0} {1:000000}", SpecialDocumentBlock?.Serie, Number); }
        }

        public override string ToString()
        {
            return SerieNumber;
        }
    }
}
