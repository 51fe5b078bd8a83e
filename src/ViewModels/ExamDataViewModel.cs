/*
 * Backs the exam protocol list screen. The constructor loads the inspectorates and the user's
 * examiners for the filters and then does the first load of protocols through RefreshCollection.
 * Changing the inspectorate or examiner filter, or running the refresh, sync or delete commands,
 * reloads the list the same way. Edit, Show and Duplicate fetch the full Exam through ExamDAO by
 * the selected row's Id and pass it to the view's edit form with RefreshCollectionById as the
 * callback. Which toolbar commands appear, how protocols are queried and who may edit them depend
 * on the user's region code and main-office flag. ExamineeListBoxItem wraps an examinee row with a
 * selection flag that can forward changes to a callback.
 */
using System;
using System.Linq;
using System.Windows.Data;
using IS.DaldeNia.UI.Common.ViewModels;
using IS.DaldeNia.UI.Common.ViewModels.Controls;
using IS.DaldeNia.Core.Data;
using IS.DaldeNia.DAL.Common;
using IS.DaldeNia.DAL.Exam;
using IS.DaldeNia.Platform.Core.Data.Enum;
using IS.DaldeNia.UI.Exam.Views;
using IS.DaldeNia.UI.Exam.Sync;
using IS.DaldeNia.Platform.DAL.Common;
using IS.DaldeNia.Platform.Common;
using System.Linq.Expressions;
using System.Windows;
using IS.DaldeNia.Platform.Core.Data;

namespace IS.DaldeNia.UI.Exam.ViewModels
{
    public class FoundPerson
    {
        public long? Id { get; set; }
        public string NameNew { get; set; }
        public DateTime? BirthDate { get; set; }
    }

    /// <summary>
    /// Same shape as FoundPerson, plus a Categories string.
    /// </summary>
    public class FoundPersonCert
    {
        public long? Id { get; set; }
        public string NameNew { get; set; }
        public DateTime? BirthDate { get; set; }
        public string Categories { get; set; }
    }


    /// <summary>
    /// List rows are ExamView items. A full Exam record is loaded through ExamDAO only when a form
    /// is opened or a duplicate is made.
    /// </summary>
    public class ExamDataViewModel : AbstractDataViewModel<ExamView, Core.Data.Exam, ExamViewDAO, IExamDataView>
    {
        /// <summary>
        /// Guards RefreshCollection. Setting SelectedInspectorate in the constructor fires a
        /// refresh before ExamClientCollection exists. This flag turns that call into a no-op until
        /// the constructor has finished.
        /// </summary>
        protected bool _initialized = false;
        /// <summary>
        /// Its source holds every inspectorate, ordered by Code.
        /// </summary>
        public RangeListCollectionView InspectorateList;

        #region Commands

        /// <summary>
        /// Drop-down button whose children are the two color commands, filled in CreateToolBar.
        /// </summary>
        MyGroupCommand ColorGroupCommand;
        private MyCommand _duplicateCommand;

        /// <summary>
        /// SyncGroupCommand2 holds the form-based upload and download commands.
        /// </summary>
        MyGroupCommand SyncGroupCommand;
        MyGroupCommand SyncGroupCommand2;
        #endregion

        public ListCollectionView ExamClientCollection { get; private set; }


        public ExamDataViewModel(DataFormExecuteType executeType, IExamDataView view)
            : base(executeType, view)
        {
            // Group buttons get only glyphs and an empty caption here. Their child commands are
            // attached in CreateToolBar.
            ColorGroupCommand = new MyGroupCommand()
            {
                Caption = "", LargeGlyph = BarIconHelper.GetGlyph("/Images/Icons32/palette_32.png"),
                SmallGlyph = BarIconHelper.GetGlyph("/Images/Icons32/palette_32.png")
            };

             SyncGroupCommand = new MyGroupCommand()
            {
                Caption = "", LargeGlyph = BarIconHelper.GetGlyph("/Images/Icons32/import_32.png"),
                SmallGlyph = BarIconHelper.GetGlyph("/Images/Icons16/import_16.png")
            };

             SyncGroupCommand2 = new MyGroupCommand()
             {
                 Caption = "",
                 LargeGlyph = BarIconHelper.GetGlyph("/Images/Icons32/import_32.png"),
                 SmallGlyph = BarIconHelper.GetGlyph("/Images/Icons16/import_16.png")
             };


            // The default period starts on 1 January of the current year. The null EndDate goes
            // through DateHelper.EndOfDay before each query.
            BeginDate = new DateTime(DateTime.Now.Year, 1, 1);
            EndDate = null;

            //заполняем список инспекций
            var list = GetDAO<InspectorateDAO>().GetAll().OrderBy(x => x.Code).ToList();
            // With InspectorateCode 0 the inspectorate filter starts empty. Otherwise the user's
            // own inspectorate is matched by Inspectorate_Id. SingleOrDefault gives null when
            // nothing matches.
            InspectorateList = new RangeListCollectionView(list);
            //выбираем инспекцию пользователя
            SelectedInspectorate = Current.InspectorateCode == 0
                                       ? null
                                       : InspectorateList.SourceCollection.OfType<Platform.Core.Data.Inspectorate>()
                                                         .Where(
                                                             x => x.Id == Current.Inspectorate_Id)
                                                         .SingleOrDefault();

            //заполняем список экзаменаторов
            ExamClientCollection = new ListCollectionView(GetDAO<Exam_ExamClientDAO>().GetForInspector(Current.Inspector_Id, Current.IsMain).OrderBy(x => x.FullName).ToList());

            // The examiner list loaded above, ordered by FullName, must exist before any real
            // refresh, because the region 50 and 71 branches of RefreshCollection read
            // ExamClientCollection.
            _initialized = true;

            // First real load, with all filters and lists in place.
            RefreshCollection();
        }

        #region override crud

        /// <summary>
        /// Rebuilds a single bar from scratch. Add, Edit, Delete and Duplicate are hidden only for
        /// main-office users in regions 50 and 71. For example, a main user in region 71 gets Show,
        /// Refresh and the color group, while a non-main user there also gets Add, Edit, Delete and
        /// Duplicate. The sync group appears only outside those two regions.
        /// </summary>
        protected override void CreateToolBar()
        {
            Bars.Clear();

            var bar = new BarModel();
            Bars.Add(bar);

            //бары по операциям
            //р50
            if ((Current.RegionCode != 50 && Current.RegionCode != 71) || (!Current.IsMain))
            {
                bar.Commands.Add(AddCommand);
                bar.Commands.Add(EditCommand);
                bar.Commands.Add(DeleteCommand);
            }

            bar.Commands.Add(ShowCommand);
            bar.Commands.Add(RefreshCommand);

            //выгрузка и загрузка
            if (Current.RegionCode != 50 && Current.RegionCode != 71)
            {
                bar.Commands.Add(SyncGroupCommand2);
            }

            // The children of SyncGroupCommand2 are attached even when the group itself is not
            // placed on the bar.
            SyncGroupCommand2.Commands.Add(UploadProtocolCommand2);
            SyncGroupCommand2.Commands.Add(DownloadProtocolCommand2);

            //р50
            if ((Current.RegionCode != 50 && Current.RegionCode != 71) || (!Current.IsMain))
            {
                bar.Commands.Add(DuplicateCommand);
            }

            //цвет
            bar.Commands.Add(ColorGroupCommand);
            // Cleared first so that rebuilding the toolbar leaves exactly the two color entries.
            ColorGroupCommand.Commands.Clear();
            ColorGroupCommand.Commands.Add(YellowCommand);
            ColorGroupCommand.Commands.Add(WhiteCommand);


        }

        #region Commands

        /// <summary>
        /// Each get returns a new SetType command with no action and the yellow color, captioned as
        /// protocols coming from an educational institution.
        /// </summary>
        MyParentCommand YellowCommand
        {
            get
            {
                return new MyParentCommand(MyParentCommandType.SetType, null, System.Drawing.Color.Yellow)
                {
                    Caption = "- Из учебного заведения"
                };
            }
        }

        /// <summary>
        /// Same as YellowCommand but white, captioned as protocols created in the inspectorate.
        /// </summary>
        MyParentCommand WhiteCommand
        {
            get
            {
                return new MyParentCommand(MyParentCommandType.SetType, null, System.Drawing.Color.White)
                {
                    Caption = "- Созданные в инспекции"
                };
            }
        }

        /// <summary>
        /// Built on first access and cached, so every toolbar rebuild adds the same instance.
        /// </summary>
        MyCommand DuplicateCommand
        {
            get
            {
                return _duplicateCommand ?? (_duplicateCommand = CreateDuplicateCommand(Duplicate, true));
            }
        }

        /// <summary>
        /// withCaption only decides whether the Caption text is set. Both variants share the glyphs
        /// and the "IN" rights check.
        /// </summary>
        private MyCommand CreateDuplicateCommand(Action action, bool withCaption)
        {
            if (withCaption)
            {
                return new MyCommand(action, UserHasRights("IN"))
                {
                    Caption = "Дублировать",
                    LargeGlyph = BarIconHelper.GetGlyph("/Images/Icons32/document_exchange_32.png"),
                    SmallGlyph = BarIconHelper.GetGlyph("/Images/Icons16/document_exchange_16.png")
                };
            }

            return new MyCommand(action, UserHasRights("IN"))
            {
                LargeGlyph = BarIconHelper.GetGlyph("/Images/Icons32/document_exchange_32.png"),
                SmallGlyph = BarIconHelper.GetGlyph("/Images/Icons16/document_exchange_16.png")
            };
        }

        /// <summary>
        /// Runs only with a selected row and after the user confirms. It reloads the Exam from the
        /// database and opens the edit form in Add mode with a null entity, passing the loaded exam
        /// as the last argument.
        /// </summary>
        private void Duplicate()
        {
            if (SelectedItem != null)
            {
                if (_view.ShowMessage("Создать дубликат протокола и открыть его на редактирование?", MessageBoxButton.YesNo, MessageBoxImage.Warning) == MessageBoxResult.Yes)
                {
                    //найти объект в БД
                    var exam = GetDAO<ExamDAO>().GetById(SelectedItem.Id);

                    // Protocols with an Institution_Guid are refused with a warning, so only
                    // protocols created in the inspectorate can be duplicated.
                    if (!exam.Institution_Guid.HasValue)
                    {
                        _view.EditForm.Execute(ExecuteType.Add, null, RefreshCollectionById, exam);
                        // Runs after Execute returns, in addition to the RefreshCollectionById
                        // callback given to the form.
                        RefreshCollection();
                    }
                    else
                    {
                        _view.ShowMessage("Нельзя дублировать протокол, пришедший из учебного заведения!", MessageBoxButton.OK, MessageBoxImage.Warning);
                    }
                }
            }
        }

        #endregion

        #region SelectedInspectorate
        Platform.Core.Data.Inspectorate _selectedInspectorate;
        public Platform.Core.Data.Inspectorate SelectedInspectorate
        {
            get { return _selectedInspectorate; }
            // Compares by Id, not by reference. Assigning another instance of the same
            // inspectorate, or null over null, does nothing. A real change notifies the view and
            // reloads the list.
            set
            {
                var oldId = _selectedInspectorate != null ? _selectedInspectorate.Id : (long?)null;
                var newId = value != null ? value.Id : (long?)null;
                if (oldId != newId)
                {
                    _selectedInspectorate = value;
                    OnPropertyChanged(() => SelectedInspectorate);
                    // Before the constructor finishes, _initialized keeps this call from querying.
                    RefreshCollection(null);
                }
            }
        }

        #endregion


        /// <summary>
        /// The dates raise no change notification. A new value only takes effect on the next
        /// refresh.
        /// </summary>
        public DateTime? BeginDate { get; set; }
        public DateTime? EndDate { get; set; }


        #region Протокол (загрузка и выгрузка)

        #region Экспорт


        private MyParentCommand _uploadProtocolCommand;

        /// <summary>
        /// Uses the "IN" right and sends data straight to the server through SyncMethods rather
        /// than through a file form.
        /// </summary>
        private MyParentCommand UploadProtocolCommand
        {
            get
            {
                return _uploadProtocolCommand ??
                       (_uploadProtocolCommand =
                        new MyParentCommand(MyParentCommandType.SyncServer, UploadProtocol, UserHasRights("IN"))
                            { Caption = "Передача данных протокола на сервер" });
            }
        }
        /// <summary>
        /// Reads DataCollection.CurrentItem and sends its ProtocolNumber. SyncMethods is disposed
        /// as soon as the upload returns.
        /// </summary>
        private void UploadProtocol()
        {
            if (DataCollection.CurrentItem != null)
            {
                using (SyncMethods syncMethods = new SyncMethods())
                {
                    syncMethods.UploadProtocol(((ExamView)DataCollection.CurrentItem).ProtocolNumber);
                }
            }
            else
            {
                _view.ShowMessage("Не выбран протокол для передачи", MessageBoxButton.OK, MessageBoxImage.Exclamation);
            }
        }

        #endregion

        #region Загрузка

        private MyParentCommand _downloadProtocolCommand;

        private MyParentCommand DownloadProtocolCommand
        {
            get
            {
                return _downloadProtocolCommand ??
                       (_downloadProtocolCommand =
                        new MyParentCommand(MyParentCommandType.SyncServer, DownloadProtocol, UserHasRights("IN"))
                            { Caption = "Загрузка данных протокола с сервера" });
            }
        }
        /// <summary>
        /// Same flow as UploadProtocol, but in the download direction. The list is reloaded inside
        /// the using block, so the new data is shown before SyncMethods is disposed.
        /// </summary>
        private void DownloadProtocol()
        {
            if (DataCollection.CurrentItem != null)
            {
                using (SyncMethods syncMethods = new SyncMethods())
                {
                    syncMethods.DownloadProtocol(((ExamView)DataCollection.CurrentItem).ProtocolNumber);
                    RefreshCollection();
                }
            }
            else
            {
                _view.ShowMessage("Не выбран протокол для загрузки.", MessageBoxButton.OK, MessageBoxImage.Warning);
            }
        }

        #endregion

        #region Экспорт с формы

        private MyParentCommand _uploadProtocolCommand2;

        /// <summary>
        /// Unlike the other sync commands, this one checks the "UP" right instead of "IN".
        /// </summary>
        private MyParentCommand UploadProtocolCommand2
        {
            get
            {
                return _uploadProtocolCommand2 ??
                       (_uploadProtocolCommand2 =
                        new MyParentCommand(MyParentCommandType.SyncServer, UploadProtocol2, UserHasRights("UP"))
                            { Caption = "Передача данных протокола на сервер" });
            }
        }

        /// <summary>
        /// Runs only when CheckCanEdit allows the current item. When it refuses, CheckCanEdit has
        /// already shown the message, so nothing more is shown here. The sync form is opened
        /// modally with true and the protocol Id, while DownloadProtocol2 passes false and no Id.
        /// </summary>
        private void UploadProtocol2()
        {
            if (DataCollection.CurrentItem != null)
            {
                if (CheckCanEdit(DataCollection.CurrentItem as DomainObject))
                {
                    SynchronizationFileForm syncFileForm = new SynchronizationFileForm(true,
                                                                            ((ExamView)DataCollection.CurrentItem).Id);
                    syncFileForm.ShowDialog();
                }
            }
            else
            {
                _view.ShowMessage("Не выбран протокол для экспорта", MessageBoxButton.OK, MessageBoxImage.Exclamation);
            }
        }

        #endregion

        #region Загрузка с формы

        private MyParentCommand _downloadProtocolCommand2;

        private MyParentCommand DownloadProtocolCommand2
        {
            get
            {
                return _downloadProtocolCommand2 ??
                       (_downloadProtocolCommand2 =
                        new MyParentCommand(MyParentCommandType.SyncServer, DownloadProtocol2, UserHasRights("IN"))
                            { Caption = "Загрузка данных протокола с сервера" });
            }
        }
        /// <summary>
        /// Needs no selected protocol. The list is reloaded only after the modal form closes.
        /// </summary>
        private void DownloadProtocol2()
        {
            SynchronizationFileForm syncFileForm = new SynchronizationFileForm(false, null);
            syncFileForm.ShowDialog();
            RefreshCollection();
        }

        #endregion


        #endregion


        #region Обработка ExamClientCollection
        private Exam_ExamClient _selectedExamClient;
        /// <summary>
        /// There is no equality check, so every assignment notifies the view and reloads, even with
        /// the same client. In regions 50 and 71, setting null falls back to the all-protocols or
        /// all-examiners query.
        /// </summary>
        public Exam_ExamClient SelectedExamClient
        {
            get { return _selectedExamClient; }
            set
            {
                _selectedExamClient = value;
                OnPropertyChanged(() => SelectedExamClient);
                RefreshCollection(null);
            }
        }
        #endregion

        /// <summary>
        /// Institution protocols are deleted through DeleteInstitutionProtocol. Local ones are only
        /// deactivated, and only when no examinees are attached. For example, with
        /// CountExamineeExam at 3 the user gets a warning and nothing changes.
        /// </summary>
        protected override void Delete()
        {
            if (SelectedItem != null)
            {
                //если он пришел из интернета, то удалить, если нет - деактивировать
                if (SelectedItem.Institution_Guid.HasValue)
                {
                    GetDAO<ExamDAO>().DeleteInstitutionProtocol(SelectedItem.Id);

                    RefreshCollection();
                }
                else
                {
                    //деактивирую, если нет экзаменуемых
                    if (SelectedItem.CountExamineeExam == 0)
                    {
                        GetDAO<ExamDAO>().Deactivate(SelectedItem.Id);
                        RefreshCollection();
                    }
                    else
                    {
                        _view.ShowMessage("Нельзя удалять экзамены с добавленными экзаменуемыми.", MessageBoxButton.OK, MessageBoxImage.Warning);
                    }
                }
            }
        }

        /// <summary>
        /// проверка операций из других инспекций
        /// </summary>
        /// <param name="operation"></param>
        /// <returns></returns>
        protected override bool CheckCanEdit(DomainObject operation)
        {
            // Main-office users skip every check and always get true.
            if (!Current.IsMain)
            {
                // One UnitOfWork serves every DAO created below. It is disposed on each return
                // from this block.
                using (var uow = new UnitOfWork(false))
                {
                    // Objects that don't implement IInspectorateDomainObject are always allowed.
                    var inspectorateObject = operation as Platform.Core.Data.IInspectorateDomainObject;
                    if (inspectorateObject != null)
                    {
                        #region для р50
                        // In region 50, inspectorate does not matter. Only an exam still in the
                        // status 'Формирование протокола' that has a User_Id is refused; every
                        // other exam is allowed.
                        if (Current.RegionCode == 50)
                        {
                            var exam = new ExamDAO(uow).GetById(((Core.Data.ExamView)operation).Id);
                            if (exam.Status == "Формирование протокола" && exam.User_Id != null)
                            {
                                _view.ShowMessage("Редактирование протоколов, созданных преподавателями учебных заведений, в статусе 'Формирование протокола' запрещено.", MessageBoxButton.OK, MessageBoxImage.Warning);
                                return false;
                            }
                            else
                            {
                                return true;
                            }
                        }
                        #endregion

                        #region для р71
                        // Region 71 allows every inspectorate-bound record to non-main users.
                        if (Current.RegionCode == 71)
                        {
                            return true;
                        }
                        #endregion

                        // Allowed when the record's inspectorate is the user's, or when the
                        // record's inspector belongs to the same inspectorate as the current
                        // inspector. For example, a record with inspectorate 5 and the user's
                        // inspectorate 7 is still allowed if its inspector belongs to 7. Both
                        // branches treat operation as an ExamView.
                        if (inspectorateObject.Inspectorate_Id == Current.Inspectorate_Id
                            || (((Core.Data.ExamView)operation).Inspector_Id != null
                            && new Platform.DAL.Common.InspectorDAO(uow).GetById(((Core.Data.ExamView)operation).Inspector_Id.Value).Inspectorate_Id == new Platform.DAL.Common.InspectorDAO(uow).GetById(Current.Inspector_Id).Inspectorate_Id)
                            )
                            return true;

                    }
                    else
                    {
                        return true;
                    }

                    // Refusals show their message here, so callers such as UploadProtocol2 just
                    // stop.
                    _view.ShowMessage("Редактирование, удаление записей и открытие операций других инспекций запрещено.", MessageBoxButton.OK, MessageBoxImage.Warning);
                    return false;
                }
            }

            return true;
        }

        protected override void Edit()
        {
            if (SelectedItem != null)
            {
                // Loads the full Exam by Id, because list rows are ExamView projections.
                _view.EditForm.Execute(ExecuteType.Edit, GetDAO<ExamDAO>().GetById(SelectedItem.Id), RefreshCollectionById);
            }
        }
        protected override void Show()
        {
            if (SelectedItem != null)
            {
                // Same as Edit, but the form opens read-only in Show mode.
                _view.EditForm.Execute(ExecuteType.Show, GetDAO<ExamDAO>().GetById(SelectedItem.Id), RefreshCollectionById);
            }
        }
        #endregion
        /// <summary>
        /// Does nothing until construction ends. Outside regions 50 and 71 it passes Client.Get the
        /// selected inspectorate Id or null, the inspector, the main-office flag, the zero
        /// inspectorate's Id and the period, with EndDate stretched to the end of its day.
        /// </summary>
        protected override void RefreshCollection(ExamView item)
        {
            if (_initialized)
            {
                if (Current.RegionCode != 50 && Current.RegionCode != 71)
                {
                    CollectionHelper.Refresh(DataCollection,
                        Client.Get((SelectedInspectorate != null ? SelectedInspectorate.Id : (long?)null), Current.Inspector_Id, Current.IsMain, GetDAO<InspectorateDAO>().GetZeroInspectorate().Id, BeginDate, DateHelper.EndOfDay(EndDate))
                        , null);
                }
                else //р50 и 71
                {
                    // In regions 50 and 71 the examiner filter decides the query. A main-office
                    // user with no examiner chosen sees every protocol in the period. A chosen
                    // examiner narrows it to that examiner. Anyone else is limited to the
                    // examiners in ExamClientCollection.
                    if (Current.IsMain && SelectedExamClient == null)
                    {
                        //загрузка после создания или редактирования
                        CollectionHelper.Refresh(DataCollection, Client.GetAllByDateTime(BeginDate, DateHelper.EndOfDay(EndDate))
                        , null);
                    }
                    else if (SelectedExamClient != null)
                    {
                        CollectionHelper.Refresh(DataCollection, Client.Get(SelectedExamClient, BeginDate, DateHelper.EndOfDay(EndDate))
                            , null);
                    }
                    else
                    {
                        // Non-main users with no examiner chosen get protocols for the whole
                        // examiner list loaded in the constructor.
                        CollectionHelper.Refresh(DataCollection, Client.Get(ExamClientCollection.SourceCollection.Cast<Exam_ExamClient>().ToList(), BeginDate, DateHelper.EndOfDay(EndDate)), null);
                    }
                }
            }
        }
        /// <summary>
        /// Public entry point that reloads the list with the current filters.
        /// </summary>
        public void Refresh()
        {
            RefreshCollection();
        }

    }
    #region ExamineeListBoxItem
    /// <summary>
    /// Has two modes. The delegate constructor forwards every IsSelected assignment to the
    /// callback. The bool constructor only stores the initial flag and never calls back.
    /// </summary>
    public class ExamineeListBoxItem
    {
        private readonly bool _withDelegat;
        private readonly Select _selectThisItem;

        public ExamineeListBoxItem(ExamineeExamView examinee, Select select)
        {
            // Must be set before any IsSelected assignment, since the setter reads it to decide
            // whether to call _selectThisItem.
            _withDelegat = true;
            _selectThisItem = select;
            Examinee = examinee;
        }
        public ExamineeListBoxItem(ExamineeExamView examinee, bool isSelected)
        {
            Examinee = examinee;
            // _withDelegat is still false here, so this initial assignment triggers no callback.
            IsSelected = isSelected;
        }

        public ExamineeExamView Examinee { get; set; }

        private bool _isSelect;
        public bool IsSelected
        {
            get { return _isSelect; }
            set
            {
                _isSelect = value;
                // The callback runs on every assignment, even when the value does not change.
                if (_withDelegat)
                {
                    _selectThisItem(_isSelect);
                }
            }
        }

        /// <summary>
        /// Signature of the callback that receives the new selection state.
        /// </summary>
        public delegate void Select(bool isSelect);
    }
    #endregion
}
