/*
 * Maps an educational institution. Its inspectorate and its institution type are each kept as an
 * id plus a reference property resolved through GetReference, and the setters keep the id in step.
 */
using System.ComponentModel;
using IS.DaldeNia.Platform.Core.Data;

namespace IS.DaldeNia.Core.Data
{
    /// <summary>
    /// An educational institution of an inspectorate.
    /// </summary>
    public class EducationalInstitution : DomainObject
    {
        [DisplayName("Наименование")]
        public string Name { get { return Get<string>(); } set { Set(value); } }
        /// <summary>
        /// Inspectorate_Id is a non-nullable long, unlike the type id, so an institution always
        /// holds some inspectorate value, 0 when none is set.
        /// </summary>
        public long Inspectorate_Id { get { return Get<long>(); } set { Set(value); } }
        public long? EducationalInstitutionType_Id { get { return Get<long?>(); } set { Set(value); } }

        [DisplayName("Инспекция")]
        public Inspectorate Inspectorate
        {
            get { return GetReference<Inspectorate>(Inspectorate_Id); }
            // Because the id cannot be null, setting Inspectorate to null stores 0, whereas the
            // type reference below clears its id to null.
            set { SetReference(value); Inspectorate_Id = value?.Id ?? 0; }
        }

        [DisplayName("Тип учебного заведения")]
        public EducationalInstitutionType EducationalInstitutionType
        {
            get { return GetReference<EducationalInstitutionType>(EducationalInstitutionType_Id); }
            set { SetReference(value); EducationalInstitutionType_Id = value?.Id; }
        }

        /// <summary>
        /// The list shows the institution by Name, which is null if no name was set.
        /// </summary>
        public override string ToString()
        {
            return Name;
        }
    }
}
