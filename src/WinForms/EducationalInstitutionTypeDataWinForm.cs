/*
 * Lists educational institution types: the form sets its caption, returns a new edit form for each
 * opened record and creates the list view model with the execute type and itself as the view.
 */
using IS.DaldeNia.Core.Data;
using IS.DaldeNia.Platform.Core.Data.Enum;
using IS.DaldeNia.UI.Common.ViewModels;
using IS.DaldeNia.UI.Common.WinForms;
using IS.DaldeNia.UI.Exam.ViewModels;

namespace IS.DaldeNia.UI.Exam.WinForms
{
    /// <summary>
    /// Список типов учебных заведений
    /// </summary>
    public class EducationalInstitutionTypeDataWinForm : AbstractDataWinForm<EducationalInstitutionType>, IDataView<EducationalInstitutionType>
    {
        public EducationalInstitutionTypeDataWinForm()
        {
            Text = "Типы учебных заведений";
        }

        public IExecutableForm<EducationalInstitutionType> EditForm
        {
            // A new edit form is built on every read, so each record opens in a form of its own.
            get { return new EducationalInstitutionTypeEditWinForm(); }
        }

        protected override IDataViewModel CreateDataViewModel(DataFormExecuteType executeType, params object[] properties)
        {
            // Extra properties are not passed on to the view model.
            return new EducationalInstitutionTypeDataViewModel(executeType, this);
        }
    }
}
