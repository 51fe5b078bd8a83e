/*
 * Lists educational institutions and builds the toolbar for that list. The constructor looks up
 * the inspectorate with Current.Inspectorate_Id and assigns it through the Inspectorate property.
 * That setter calls RefreshCollection before it raises the change notice. The toolbar always
 * offers show and refresh, and offers add, edit and delete only when Current.IsMain is false.
 */
using IS.DaldeNia.Core.Data;
using IS.DaldeNia.DAL.Exam;
using IS.DaldeNia.UI.Common.ViewModels;
using IS.DaldeNia.UI.Common.ViewModels.Controls;
using IS.DaldeNia.Platform.Core.Data;
using IS.DaldeNia.Platform.Core.Data.Enum;
using IS.DaldeNia.Platform.DAL.Common;

namespace IS.DaldeNia.UI.Exam.ViewModels
{
    public class EducationalInstitutionDataViewModel : AbstractDataViewModel<EducationalInstitution, EducationalInstitutionDAO, IDataView<EducationalInstitution>>
    {
        private DataFormExecuteType _dataFormExecuteType { get; set; }
        private Inspectorate _inspectorate;
        public Inspectorate Inspectorate
        {
            get
            {
                return _inspectorate;
            }
            set
            {
                _inspectorate = value;
                // The collection is refreshed before the notice, so anything reacting to
                // Inspectorate sees the rows for the new value.
                RefreshCollection();
                OnPropertyChanged(() => Inspectorate);
            }
        }

        public EducationalInstitutionDataViewModel(DataFormExecuteType executeType, IDataView<EducationalInstitution> view)
            : base(executeType, view)
        {
            _dataFormExecuteType = executeType;
            Inspectorate = GetDAO<InspectorateDAO>().GetById(Current.Inspectorate_Id);

        }

        protected override void CreateToolBar()
        {
            // Existing bars are cleared first, so calling this again does not stack a second
            // header bar.
            Bars.Clear();
            BarModel HeaderBar = new BarModel();
            Bars.Add(HeaderBar);
            if (!Current.IsMain)
            {
                HeaderBar.Commands.Add(AddCommand);
                HeaderBar.Commands.Add(EditCommand);
                HeaderBar.Commands.Add(DeleteCommand);
            }
            HeaderBar.Commands.Add(ShowCommand);
            HeaderBar.Commands.Add(RefreshCommand);
        }
    }
}
