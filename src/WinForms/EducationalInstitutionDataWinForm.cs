/*
 * Lists educational institutions: the form sets its caption, hands out a fresh edit form for each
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
    /// Список учебных заведений
    /// </summary>
    public class EducationalInstitutionDataWinForm : AbstractDataWinForm<EducationalInstitution>, IDataView<EducationalInstitution>
    {
        public EducationalInstitutionDataWinForm()
        {
            Text = "Учебные заведения";
        }

        public IExecutableForm<EducationalInstitution> EditForm
        {
            // A new edit form is created on every read, so each opened record gets its own
            // instance.
            get { return new EducationalInstitutionEditWinForm(); }
        }

        protected override IDataViewModel CreateDataViewModel(DataFormExecuteType executeType, params object[] properties)
        {
            // Any extra properties are not passed on to the view model.
            return new EducationalInstitutionDataViewModel(executeType, this);
        }
    }
}
