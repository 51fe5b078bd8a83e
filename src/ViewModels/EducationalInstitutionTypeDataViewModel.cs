/*
 * Lists educational institution types with a toolbar holding only show and refresh, so no add,
 * edit or delete is offered. The constructor stores the execute type and calls RefreshCollection
 * as soon as the base constructor returns.
 */
using IS.DaldeNia.Platform.Core.Data;
using IS.DaldeNia.Platform.Core.Data.Enum;
using IS.DaldeNia.Platform.DAL.Common;
using IS.DaldeNia.DAL.Exam;
using IS.DaldeNia.UI.Common.ViewModels;
using IS.DaldeNia.UI.Common.ViewModels.Controls;

namespace IS.DaldeNia.UI.Exam.ViewModels
{
    public class EducationalInstitutionTypeDataViewModel : AbstractDataViewModel<Core.Data.EducationalInstitutionType, EducationalInstitutionTypeDAO, IDataView<Core.Data.EducationalInstitutionType>>
    {
        private DataFormExecuteType _dataFormExecuteType { get; set; }

        public EducationalInstitutionTypeDataViewModel(DataFormExecuteType executeType, IDataView<Core.Data.EducationalInstitutionType> view)
            : base(executeType, view)
        {
            _dataFormExecuteType = executeType;
            RefreshCollection();
        }

        protected override void CreateToolBar()
        {
            // Clearing first means repeated calls leave one header bar.
            Bars.Clear();
            BarModel HeaderBar = new BarModel();
            Bars.Add(HeaderBar);

            HeaderBar.Commands.Add(ShowCommand);
            HeaderBar.Commands.Add(RefreshCommand);
        }
    }
}
