using IS.DaldeNia.Core.Data;
using IS.DaldeNia.DAL.Exam;
using IS.DaldeNia.Platform.Core.Data.Enum;
using IS.DaldeNia.UI.Common.ViewModels;

namespace IS.DaldeNia.UI.Exam.ViewModels
{
    /// <summary>
    /// Shows one institution type; the type list opens it read-only.
    /// </summary>
    public class EducationalInstitutionTypeEditViewModel : AbstractEditViewModel<EducationalInstitutionType, EducationalInstitutionTypeDAO, IEditView>
    {
        public EducationalInstitutionTypeEditViewModel(ExecuteType executeType, EducationalInstitutionType item, IEditView view) : base(executeType, item, view)
        {
        }
    }
}
