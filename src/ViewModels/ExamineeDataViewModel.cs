/*
 * Loads the examinee grid and reloads it whenever the chosen inspectorate or exam client changes.
 * RegionCode 50 or 71 switches the screen to exam-client filtering instead of inspectorate
 * filtering. The same region test decides which toolbar commands appear and whether editing is
 * always allowed. The _initialized flag holds back reloads while the constructor sets the initial
 * selections. Deleting first checks the examinee against ExamineeDAO and then deactivates the
 * record.
 */
using System.Linq;
using System.Linq.Expressions;
using System.Windows;
using System.Windows.Data;
using IS.DaldeNia.Core.Data;
using IS.DaldeNia.DAL.Exam;
using IS.DaldeNia.UI.Common.ViewModels;
using IS.DaldeNia.UI.Common.ViewModels.Controls;
using IS.DaldeNia.UI.Exam.Views;
using IS.DaldeNia.Platform.Core.Data;
using IS.DaldeNia.Platform.Core.Data.Enum;
using IS.DaldeNia.Platform.DAL.Common;

namespace IS.DaldeNia.UI.Exam.ViewModels
{
    public class ExamineeDataViewModel : AbstractDataViewModel<ExamineeView, Examinee, ExamineeViewDAO, IExamineeDataView>
    {
        /// <summary>
        /// Stays false until the constructor has built both collections and set the starting
        /// selections. RefreshCollection checks it, so setters run during construction do not query
        /// Client.
        /// </summary>
        protected bool _initialized;
        public RangeListCollectionView InspectorateList;

        public ListCollectionView ExamClientCollection { get; private set; }

        public ExamineeDataViewModel(DataFormExecuteType executeType, IExamineeDataView view, object[] properties)
            : base(executeType, view)
        {
            var inspectorates = GetDAO<InspectorateDAO>().GetAll().OrderBy(x => x.Code).ToList();
            InspectorateList = new RangeListCollectionView(inspectorates);

            // An InspectorateCode of 0 leaves no inspectorate selected, so the grid is later
            // filtered with a null id. Otherwise the entry whose Id equals Inspectorate_Id is
            // picked, and SingleOrDefault throws if two entries share that Id.
            SelectedInspectorate = Current.InspectorateCode == 0 ? null : InspectorateList.OfType<Inspectorate>()
                .Where(x => x.Id == Current.Inspectorate_Id).SingleOrDefault();

            ExamClientCollection = new ListCollectionView(GetDAO<Exam_ExamClientDAO>().GetForInspector(Current.Inspector_Id, Current.IsMain)
                .OrderBy(x => x.Name).ToList());
            if (Current.RegionCode == 50 || Current.RegionCode == 71)
            {
                // In regions 50 and 71 a caller may pass an exam client as properties[0]. The
                // matching entry is selected by Id and the view locks that choice. properties[0]
                // must be an Exam_ExamClient, or the cast throws.
                if (properties != null && properties.Length != 0)
                {
                    SelectedExamClient = ExamClientCollection.OfType<Exam_ExamClient>()
                        .Where(x => x.Id == ((Exam_ExamClient)properties[0]).Id).SingleOrDefault();
                    _view.SetDisableExamClient();
                }
            }
            // Set only after the selections above, so their setters skip reloading and the
            // explicit refresh below loads the grid.
            _initialized = true;

            if (Current.RegionCode == 50 || Current.RegionCode == 71)
            {
                RefreshCollection();
            }
            else
            {
                RefreshCollection(null);
            }

            if (executeType == DataFormExecuteType.Select)
            {
                _view.HideLastExamSost();
            }
        }

        protected override void CreateToolBar()
        {
            Bars.Clear();
            var maintool = new BarModel();
            Bars.Add(maintool);
            // Add, Edit and Delete are omitted only for a main user in region 50 or 71. For
            // example, RegionCode 71 with IsMain true gives history, refresh and show; with IsMain
            // false it gives all six.
            if ((Current.RegionCode != 50 && Current.RegionCode != 71) || !Current.IsMain)
            {
                maintool.Commands.Add(AddCommand);
                maintool.Commands.Add(EditCommand);
                maintool.Commands.Add(DeleteCommand);
            }
            maintool.Commands.Add(ShowHistoryCommand);
            maintool.Commands.Add(RefreshCommand);
            maintool.Commands.Add(ShowCommand);
        }

        protected override void Delete()
        {
            // Deactivate runs only after CheckNoExamineeExam approves, and the grid is then
            // reloaded.
            if (SelectedItem != null && GetDAO<ExamineeDAO>().CheckNoExamineeExam(SelectedItem.Id))
            {
                GetDAO<ExamineeDAO>().Deactivate(SelectedItem.Id);
                RefreshCollection();
            }
            else
            {
                _view.ShowMessage("Данный экзаменуемый имеет активные записи прохождения экзамена. Удаление невозможно.",
                    MessageBoxButton.OK, MessageBoxImage.Exclamation);
            }
        }



        /// <summary>
        /// The item argument is not used. Outside regions 50 and 71 the grid is filtered by the
        /// selected inspectorate's Id, or null when none is selected. Inside them, a main user with
        /// no exam client gets GetAll, and a chosen client gets Get for that client. Otherwise the
        /// grid gets GetByExamClientsForInspector for Current.Inspector_Id; for example, a non-main
        /// user with nothing chosen lands there.
        /// </summary>
        protected override void RefreshCollection(ExamineeView item)
        {
            if (_initialized)
            {
                if (Current.RegionCode != 50 && Current.RegionCode != 71)
                {
                    DataCollection.Refresh(Client.Get(_selectedInspectorate?.Id, true));
                }

                else
                {
                    if ((Current.IsMain) && (SelectedExamClient == null))

                        DataCollection.Refresh(Client.GetAll());
                    else
                    {
                        if (SelectedExamClient != null)
                        {
                            DataCollection.Refresh(Client.Get(SelectedExamClient));
                        }
                        else
                        {
                            DataCollection.Refresh(Client.GetByExamClientsForInspector(Current.Inspector_Id));
                        }
                    }
                }
            }
        }

        private Inspectorate _selectedInspectorate;
        public Inspectorate SelectedInspectorate
        {
            get { return _selectedInspectorate; }
            set
            {
                // Compares by Id, so assigning another object with the same Id, or null over null,
                // neither notifies nor reloads.
                if (_selectedInspectorate?.Id != value?.Id)
                {
                    _selectedInspectorate = value;
                    OnPropertyChanged(() => SelectedInspectorate);
                    RefreshCollection();
                }
            }
        }

        private Exam_ExamClient _selectedExamClient;
        public Exam_ExamClient SelectedExamClient
        {
            get { return _selectedExamClient; }
            set
            {
                // There is no equality check, so every assignment, even of the same value,
                // notifies and reloads.
                _selectedExamClient = value;
                OnPropertyChanged(() => SelectedExamClient);
                RefreshCollection(null);
            }
        }

        /// <summary>
        /// In regions 50 and 71 every row is editable; elsewhere the base rule decides.
        /// </summary>
        protected override bool CheckCanEdit(DomainObject operation)
        {
            if (Current.RegionCode == 50 || Current.RegionCode == 71)
                return true;
            else
                return base.CheckCanEdit(operation);
        }

        protected override void Add()
        {
            // The selected exam client is passed to the edit form, with RefreshCollectionById as
            // its callback.
            View.EditForm.Execute(ExecuteType.Add, null, RefreshCollectionById, SelectedExamClient);
        }

        MyCommand _showHistoryCommand;
        MyCommand ShowHistoryCommand
        {
            get
            {
                // Built on first read and cached, so every toolbar rebuild reuses one instance.
                return _showHistoryCommand ??
                       (_showHistoryCommand =
                           new MyCommand(ShowHistory, true)
                           {
                               Caption = "Результаты по всем протоколам",
                               LargeGlyph = BarIconHelper.GetGlyph("/Images/Icons32/history_32.png"),
                               SmallGlyph = BarIconHelper.GetGlyph("/Images/Icons16/history_16.png")
                           });
            }
        }

        private void ShowHistory()
        {
            if (SelectedItem == null)
                return;
            // A null from GetHistory shows a fixed notice; any other string, even an empty one, is
            // shown as returned.
            string historyText =
                GetDAO<ExamineeViewDAO>().GetHistory(SelectedItem.Id);
            if (historyText == null)
                _view.ShowMessage("Экзаменуемый отсутствует в протоколах",
                    MessageBoxButton.OK, MessageBoxImage.Warning);
            else
            _view.ShowMessage(historyText, MessageBoxButton.OK, MessageBoxImage.Warning);
        }
    }
}
