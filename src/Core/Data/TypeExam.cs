using System.ComponentModel;
using IS.DaldeNia.Platform.Core.Data;

namespace IS.DaldeNia.Core.Data
{
    /// <summary>
    /// A type of exam. Groupp "1" is a theory exam of a category, "2" the road rules exam, "3" a practical exam.
    /// </summary>
    public class TypeExam : DomainObject
    {
        [DisplayName("Наименование")]
        public string Name { get { return Get<string>(); } set { Set(value); } }
        [DisplayName("Группа")]
        public string Groupp { get { return Get<string>(); } set { Set(value); } }

        public override string ToString()
        {
            return Name;
        }
    }
}
