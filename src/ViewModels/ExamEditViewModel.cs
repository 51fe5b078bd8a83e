/*
 * Lets a user create, view, update or duplicate an exam protocol and the examinee rows attached to
 * it. The constructor fills the model in one of two ways. For an existing record it reads the
 * stored state. For a new record it takes defaults from Current, and when a source exam is given
 * it saves a copy at once and clones that exam's examinee rows with fresh passwords.
 * Model_PropertyChanged then reacts to status and exam-client changes, using _oldStatus and
 * needToResresh to reject disallowed transitions and to avoid reacting to its own rollbacks.
 * SaveExam and Save apply region-dependent numbering and validation before persisting, and
 * CheckAfterClosing deletes a duplicate that never got a real number. CheckStatus and SetStatus
 * push status 54 for linked applications both to a local table and through PguAgent.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Data;
using System.Windows.Input;
using DevExpress.XtraLayout.Utils;
using IS.DaldeNia.Core.Data;
using IS.DaldeNia.DAL.Common;
using IS.DaldeNia.DAL.EPGU;
using IS.DaldeNia.DAL.Exam;
using IS.DaldeNia.Platform.Core.Data;
using IS.DaldeNia.Platform.Core.Data.Enum;
using IS.DaldeNia.Platform.DAL.Common;
using IS.DaldeNia.Platform.Common;
using IS.DaldeNia.UI.Common;
using IS.DaldeNia.UI.Common.ViewModels;
using IS.DaldeNia.UI.Exam.Views;
using IS.DaldeNia.UI.Exam.WinForms;

namespace IS.DaldeNia.UI.Exam.ViewModels
{
    /// <summary>
    /// Класс, реализующий модель представления для редактирования протокола проведения экзамена.
    /// </summary>
    public class ExamEditViewModel : AbstractEditViewModel<Core.Data.Exam, ExamDAO, IExamEditView>
    {
        #region Для получения данных

        /// <summary>
        /// All inspectorates sorted by Code; the constructor looks up the selected inspectorate by
        /// Id in its SourceCollection.
        /// </summary>
        public RangeListCollectionView InspectorateList;

        #endregion

        /// <summary>
        /// Backing field for AddExam; it stays false while a new protocol has not yet been written
        /// to the database.
        /// </summary>
        private bool _addExam;
        #region [Implementation of view model]

        /// <summary>
        /// Starts as the item passed to the constructor, and SaveExam replaces it with Model after
        /// the first save in Create mode; CountListAdmitted counts rows for whichever exam it
        /// holds.
        /// </summary>
        private Core.Data.Exam exam;
        /// <summary>
        /// Конструктор, создающий объект модели представления (вьюмодель) для редактирования (просмотра) данных о протоколе
        /// проведения экзамена
        /// </summary>
        /// <param name="executeType">тип выполнения просмотра карточки</param>
        /// <param name="item">объект данных о протоколе проведения экзамена</param>
        /// <param name="examView">таблица на основе одного запроса из БД</param>
        /// <param name="view">форма для редактирования данных о протоколе проведения экзамена</param>
        /// <param name="examForDuplicate">объект данных о протоколе проведения экзамена для его дублирования</param>
        public ExamEditViewModel(ExecuteType executeType, Core.Data.Exam item, ExamView examView, IExamEditView view, Core.Data.Exam examForDuplicate) : base(executeType, item, view)
        {
            // Empty until one of the branches below sets the real starting status.
            _oldStatus = "";
            // Starts true so that the first status change the user makes goes through the
            // transition checks in Model_PropertyChanged.
            needToResresh = true;
            // Built before the branches because both the update path and the create path search
            // this list by inspectorate Id.
            InspectorateList = new RangeListCollectionView(
                this.GetDAO<InspectorateDAO>().GetAll()
                    .OrderBy(x => x.Code)
                    .ToList());
                    
            this.exam = item;
            _prevProtocolNumber = "";

            // View and Update read the stored record; only Create fills in defaults, and only
            // Create can duplicate another exam.
            if (executeType != ExecuteType.Create)
            {
                AddExam = true;
                // The stored number is kept so that Save can skip the duplicate-number check when
                // the number has not changed.
                _prevProtocolNumber = Model.ProtocolNumber;

                // The field is assigned rather than the property, so loading does not trigger the
                // setter's side effects that would overwrite Inspector_Id and InspectorateName.
                // SingleOrDefault yields null when no inspectorate has that Id.
                if (Model.Inspector_Id != null)
                {
                    using (var unit = new DaldeNia.DAL.Common.UnitOfWork())
                    {
                        var inspectorDao = new DaldeNia.Platform.DAL.Common.InspectorDAO(unit);
                        var inspector = inspectorDao.GetById(Model.Inspector_Id.Value);
                        _selectedInspectorate =
                        ((IEnumerable<Inspectorate>) InspectorateList.SourceCollection).OfType<Inspectorate>().Where(
                            x => x.Id == inspector.Inspectorate_Id).SingleOrDefault();
                    }
                }

                // The stored status becomes the reference point for every transition check in
                // Model_PropertyChanged.
                _oldStatus = Model.Status;

                ((ExamEditWinForm)_view).SetDisableExamClient();
                // The cast requires the view to be an ExamEditWinForm. The remarks field is shown
                // only for the "Имеются замечания" status.
                if (Model.Status == "Имеются замечания")
                {
                    ((ExamEditWinForm)_view).layoutControlItem6.Visibility = LayoutVisibility.Always;
                }
                else
                {
                    ((ExamEditWinForm)_view).layoutControlItem6.Visibility = LayoutVisibility.Never;
                }
                ((ExamEditWinForm)_view).layoutControlItem6.Update();
            }
            else
            {
                // A new protocol starts in "Формирование протокола", and that status also becomes
                // the reference for later transition checks.
                _oldStatus = "Формирование протокола";
                AddExam = false;
                // Assigned through the property, so the setter fills Inspector_Id and
                // InspectorateName from the chosen inspectorate. The lines below may then
                // overwrite them with values from Current.
                SelectedInspectorate =
                        ((IEnumerable<Inspectorate>)InspectorateList.SourceCollection).OfType<Inspectorate>().Where(
                            x => x.Id == Current.Inspectorate_Id).SingleOrDefault();

                // Model.Inspectorate is loaded by Id separately from the SelectedInspectorate
                // lookup above.
                Model.Inspectorate = this.GetDAO<InspectorateDAO>().GetById(Current.Inspectorate_Id);
                Model.IsActive = true;
                // The guard checks Name, but the value copied is LongPrintName.
                if (Current.Inspectorate != null && Current.Inspectorate.Name != null)
                {
                    Model.InspectorateName = Current.Inspectorate.LongPrintName;
                }

                if (Current.Inspector != null && Current.Inspector.FullName != null)
                {
                    Model.InspectorFIO = Current.Inspector.FullName;
                }

                if (Current.Inspector != null && Current.Inspector.Post != null)
                {
                    Model.InspectorPost = Current.Inspector.Post;
                }

                if (Current.Inspector != null)
                {
                    Model.Inspector_Id = Current.Inspector.Id;
                }

                // For region codes 50 and 71 the number is only the placeholder "Автозаполнение",
                // which Save and SaveExam replace with the client's maximum number plus one. The
                // first exam client is preselected; if the collection is empty the Id and address
                // stay empty. This relies on ExamClientCollection having been filled by LoadData
                // before this line runs.
                if(Current.RegionCode == 50 || Current.RegionCode == 71)
                {
                    Model.ProtocolNumber = "Автозаполнение";
                    Model.Status = "Формирование протокола";
                    var first = ExamClientCollection.SourceCollection.OfType<Exam_ExamClient>().FirstOrDefault();
                    Model.ExamClient_Id = first == null ? (long?)null : first.Id;

                    if (Current.RegionCode == 71) Model.ExamPlace = first != null ? first.Address : string.Empty;
                }
                else
                {
                    // Every other region gets a real number at once, computed by Client for the
                    // current year, inspectorate and region.
                    Model.ProtocolNumber = Client.GetExamNumber(DateTime.Today.Year, Current.Inspectorate_Id,
                        Current.InspectorateCode, Current.RegionCode);
                }

                // ProtocolNumber is already non-null at this point, so the setter does not
                // regenerate it. examineeExamDataViewModel is still null, so only the model is
                // updated and notifications are raised.
                ProtocolDate = DateTime.Now;

                _prevProtocolNumber = string.Empty;

                // Duplication switches to Update mode and saves immediately, so that Model.Id
                // exists before the cloned examinee rows reference it. ExamPlace is the only exam
                // field copied from the source.
                if (examForDuplicate != null)
                {
                    dublicate = true;
                    _executeType = ExecuteType.Update;
                    AddExam = true;

                    Model.ExamPlace = examForDuplicate.ExamPlace;
                    SaveChanges();
                    ExamineeExamDAO examineeExamDao = this.GetDAO<ExamineeExamDAO>();
                
                    // These are the source exam's rows; each becomes a new row on the copy.
                    List<Core.Data.ExamineeExam> examineeExamList = examineeExamDao.GetExamineeExamByExamId(examForDuplicate.Id);

                    // Caches one password per examinee. If the same examinee appears in several
                    // rows of the source exam, all the copies share one password.
                    Dictionary<long, string> passwordList = new Dictionary<long, string>();
                    // The list of stored active passwords is fetched once, before the loop, and
                    // every generated password is checked against it.
                    List<string> activePasswords = this.GetDAO<ExamineeExamDAO>().GetAllActivePasswords();

                    foreach (Core.Data.ExamineeExam examineeExam in examineeExamList)
                    {
                        string password;
                        if (passwordList.ContainsKey(examineeExam.Examinee_Id.Value))
                        {
                            password = passwordList[examineeExam.Examinee_Id.Value];
                        }
                        else
                        {
                            password = "";
                            System.Threading.Thread.Sleep(15);
                            // Four bytes from the cryptographic generator are read as an Int32 and
                            // used to seed System.Random, which then produces all characters for
                            // this examinee.
                            var seed = new byte[4];
                            using (var rng = new System.Security.Cryptography.RNGCryptoServiceProvider())
                            {
                                rng.GetBytes(seed);
                            }
                            var rand = new System.Random(BitConverter.ToInt32(seed, 0));

                            //Иногда разница во времени не позволяет задать разные пароли для всех студентов. 
                            //Генерируем код до тех пор пока он не станет уникальным для всех студентов, заносимых в эту протокол
                            while (password.Length < 8)
                            {
                                // Next(48, 90) returns 48 through 89. Codes 58 to 64 are rejected,
                                // so each accepted character is a digit or an uppercase letter
                                // A–Y. For example, 53 gives '5', 60 is skipped and 72 gives 'H'.
                                // The loop stops after eight accepted characters.
                                int charCode = rand.Next(48, 90);
                                if ((charCode <= 57) || (charCode >= 65))
                                    password += ((char)charCode).ToString();
                            }
                            bool isNotUniqueValue;
                            // On a match with an active password, the password is replaced by
                            // ExamineeEditViewModel.GeneratePassword and the whole list is scanned
                            // again. The loop ends only after a full pass finds no match.
                            do
                            {
                                isNotUniqueValue = false;
                                foreach (string activePassword in activePasswords)
                                {
                                    if (activePassword == password)
                                    {
                                        isNotUniqueValue = true;
                                        password = ExamineeEditViewModel.GeneratePassword(rand, false);
                                        break;
                                    }
                                }
                            }
                            while (isNotUniqueValue);
                            // Stored so that later rows for the same examinee reuse this password.
                            passwordList.Add(examineeExam.Examinee_Id.Value, password);
                        }

                        // Copies type, examinee and resale flags into a new active row on the new
                        // exam. EndDate is set to the protocol date for the listed TypeExam_Id
                        // values and left null for every other type.
                        examineeExamDao.Add(new ExamineeExam
                        {
                            Exam_Id = Model.Id
                            , TypeExam_Id = examineeExam.TypeExam_Id
                            , Examinee_Id = examineeExam.Examinee_Id
                            , IsActive = true
                            , ExamineePassword = password
                            , Resale = examineeExam.Resale
                            , PracticeResale = examineeExam.PracticeResale
                            , EndDate = (examineeExam.TypeExam_Id == 16
                                             || examineeExam.TypeExam_Id == 17
                                             || examineeExam.TypeExam_Id == 18
                                             || examineeExam.TypeExam_Id == 19
                                             || examineeExam.TypeExam_Id == 20
                                             || examineeExam.TypeExam_Id == 21
                                             || examineeExam.TypeExam_Id == 22
                                             || examineeExam.TypeExam_Id == 23
                                             || examineeExam.TypeExam_Id == 24
                                             || examineeExam.TypeExam_Id == 26
                                             || examineeExam.TypeExam_Id == 28)

                                                ? ProtocolDate
                                                : (DateTime?)null
                        });
                    }
                    // The second save persists the cloned rows; the first save, above, only
                    // created the exam itself.
                    SaveChanges();

                    // The grid view model is bound to the new exam (Model), not to the item passed
                    // in.
                    examineeExamDataViewModel = new ExamineeExamDataViewModel(view, Model, DataFormExecuteType.FullEditData, null);
                }
            }
            
            // Without duplication, View mode gets a read-only grid and Create or Update mode gets
            // a fully editable one, both bound to item.
            if (examForDuplicate == null)
            {
                if (executeType == ExecuteType.View)
                {
                    examineeExamDataViewModel = new ExamineeExamDataViewModel(view, item, DataFormExecuteType.forView, null);
                }
                else
                {
                    examineeExamDataViewModel = new ExamineeExamDataViewModel(view, item, DataFormExecuteType.FullEditData, null);
                }
            }

            // Without Institution_Guid the view uses a 4-character protocol number and hides the
            // institution name. With it, the number field is disabled.
            if (!Model.Institution_Guid.HasValue)
            {
                _view.Set4lengthProtocolNumber();
				_view.SetInvisibleInstitutionName();
            }
            else
            {
                _view.SetDisableProtocolNumber();
            }

            // The handler is attached only after all constructor assignments, so setting Status
            // and ExamClient_Id above runs none of the transition checks or address copying.
            Model.PropertyChanged += Model_PropertyChanged;
            // The admitted and not-admitted counts are computed once, here; nothing in this class
            // recomputes them afterwards.
            CountListAdmitted();
        }
		/// <summary>
		/// Status at the time the form opened. In this class it is set only in the constructor, and
		/// Model_PropertyChanged both compares against it and rolls back to it.
		/// </summary>
		private string _oldStatus;
        #endregion
	    
        /// <summary>
        /// Re-entry guard. When a rejected status is rolled back, Model.Status = _oldStatus raises
        /// PropertyChanged again. Because the flag is false during that call, the region 50 check
        /// is skipped and no second message appears. The nested call then resets the flag to true.
        /// </summary>
        bool needToResresh;
        /// <summary>
        /// Number as of the last save, or empty for a new protocol. Save skips the "already exists"
        /// check when the number still equals it.
        /// </summary>
        string _prevProtocolNumber;

        /// <summary>
        /// Метод обработки события изменения свойств
        /// </summary>
        /// <param name="sender">объект вызвавший событие</param>
        /// <param name="e">параметры события</param>
        protected virtual void Model_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Status changes and, for region 71, ExamClient_Id changes are the only properties
            // this handler acts on.
            if (e.PropertyName == GetPropertyName(x => x.Status) && Model != null)
            {
                // Region 50 accepts a new status only if it is "Отправлен на проверку", "Имеются
                // замечания" or "Проверен", or if it is "Экзамен завершен" and the old status was
                // not "Проведение экзамена". For example, a change from "Формирование протокола"
                // to "Проведение экзамена" is rolled back with the general message.
                if (Current.RegionCode == 50 && needToResresh)
                {
                    if (Model.Status != "Имеются замечания"
                        && Model.Status != "Проверен"
                        && Model.Status != "Отправлен на проверку")
                    {
                        if (Model.Status != "Экзамен завершен" 
                            || Model.Status == "Экзамен завершен" 
                            && _oldStatus == "Проведение экзамена")
                        {
                            if (Model.Status == "Экзамен завершен" && _oldStatus == "Проведение экзамена")
                            {
                                _view.ShowMessage(
                                    "Недоступен перевод из статуса 'Проведение экзамена' в 'Экзамен завершен'",
                                    MessageBoxButton.OK, MessageBoxImage.Warning);
                            }
                            else
                            {
                                _view.ShowMessage(
                                    "Доступен только перевод между статусами 'Отправлен на проверку', 'Имеются замечания', 'Проверен' и 'Экзамен завершен'",
                                    MessageBoxButton.OK, MessageBoxImage.Warning);
                            }
                            // The flag is cleared before the rollback assignment so that the
                            // nested handler call does not run the checks again. The return keeps
                            // the rest of the handler from running a second time for this change.
                            needToResresh = false;
                            _view.SetStatus(_oldStatus);
                            Model.Status = _oldStatus;
                            OnPropertyChanged(() => Model.Status);
                            return;
                        }
                    }
                }
                // In region 71, entering "Формирование протокола", "Проверен" or "Проведение
                // экзамена" from a different status clears the starter and the started-by-client
                // flag.
                if(Current.RegionCode == 71)
                {
                    if(Model.Status == "Формирование протокола" && _oldStatus != "Формирование протокола")
                    {
                        Model.ExamStarter_Id = null;
                        Model.StartedByClient = false;
                    }
                    if(Model.Status == "Проверен" && _oldStatus != "Проверен")
                    {
                        Model.ExamStarter_Id = null;
                        Model.StartedByClient = false;
                    }

                    if(Model.Status == "Проведение экзамена" && _oldStatus != "Проведение экзамена")
                    {
                        Model.ExamStarter_Id = null;
                        Model.StartedByClient = false;
                    }

                    // Finishing is blocked if any theory row has no manual result, no result and
                    // no end date, and is also marked for taking or already started. An unsaved
                    // exam (Id 0) has no stored rows, so the flags are simply cleared.
                    if(Model.Status == "Экзамен завершен" && _oldStatus != "Экзамен завершен")
                    {
                        if (Model.Id != 0)
                        {
                            bool canFinish = true;
                            var list = GetDAO<ExamineeExamDAO>().GetExamineeExamByExamIdOnlyTheory(Model.Id);
                            
                            foreach (var examineeExam in list)
                            {
                                if (examineeExam.HandMadePassed == null &&
                                    examineeExam.Passed == null &&
                                    examineeExam.EndDate == null &&
                                    (examineeExam.MarkedForSpending == true ||
                                    examineeExam.HasStarted == true))
                                {
                                    canFinish = canFinish && false;
                                }
                            }

                            if(canFinish)
                            {
                                Model.ExamStarter_Id = null;
                                Model.StartedByClient = false;
                            }
                            else
                            {
                                _view.ShowMessage("Невозможно установить выбранный статус, так как в данном протоколе имеются студенты, которые уже начали прохождение экзамена",
                                    MessageBoxButton.OK, MessageBoxImage.Warning);

                                needToResresh = false;
                                _view.SetStatus(_oldStatus);
                                Model.Status = _oldStatus;
                                OnPropertyChanged(() => Model.Status);
                            }
                        }
                        else
                        {
                            Model.ExamStarter_Id = null;
                            Model.StartedByClient = false;
                        }
                    }

                    // Re-raising the notification makes bindings re-read the status, including a
                    // value that was just rolled back.
                    OnPropertyChanged(() => Model.Status);
                    needToResresh = true;
                }
                else//для всех иных регионов
                {
                    OnPropertyChanged(() => Model.Status);
                    needToResresh = true;
                }
            }

            // In region 71 the exam place always follows the chosen exam client's address, and
            // clearing the client also clears the place.
            if(Current.RegionCode == 71)
            {
                if(e.PropertyName == GetPropertyName(x => x.ExamClient_Id) && Model != null)
                {
                    if(Model.ExamClient_Id != null)
                    {
                        var examClientDao = GetDAO<Exam_ExamClientDAO>();

                        Exam_ExamClient exam_examClient = examClientDao.GetById(Model.ExamClient_Id.Value);

                        Model.ExamPlace = exam_examClient.Address;
                        OnPropertyChanged(() => Model.ExamPlace);
                    }
                    else
                    {
                        Model.ExamPlace = null;
                        OnPropertyChanged(() => Model.ExamPlace);
                    }
                }
            }
        }

        private Inspectorate _selectedInspectorate;
        /// <summary>
        /// Selected inspectorate. Changing it, except to null, also changes the model's inspector
        /// and inspectorate name.
        /// </summary>
        public Inspectorate SelectedInspectorate
        {
            get{ return _selectedInspectorate; }
            set
            {
                // Identity is compared by Id, not by reference, so assigning a different instance
                // with the same Id does nothing.
                var oldId = _selectedInspectorate == null ? (long?)null : _selectedInspectorate.Id;
                var newId = value == null ? (long?)null : value.Id;
                if (oldId != newId)
                {
                    _selectedInspectorate = value;

                    // When the new value is null, only the field is cleared, and Inspector_Id and
                    // InspectorateName keep their previous values.
                    if (value != null)
                    using (UnitOfWork unit = new UnitOfWork())
                    {
                        var inspectorateDao = new DaldeNia.Platform.DAL.Common.InspectorateDAO(unit);

                        var inspector = inspectorateDao.GetInspectorInInspectorate(value.Id);
                        // Inspector_Id is left unchanged when the inspectorate has no inspector.
                        if(inspector != null)    
                            Model.Inspector_Id = inspector.Id;

                        Model.InspectorateName = value.LongPrintName;
                    }

                    OnPropertyChanged(() => SelectedInspectorate);
                }
            }
        }

        public bool IsVisibleInspectorControl
        {
            // True only when the current inspectorate is the main one.
            get { return Current.IsMain; }
        }

        public bool IsNotVisibleInspectorControl
        {
            // Constant; this property never hides anything.
            get { return true; }
        }

        /// <summary>
        /// Becomes true once the protocol exists in the database: on load of an existing record,
        /// after duplication, or after SaveExam in Create mode.
        /// </summary>
        public bool AddExam
        {
            get { return _addExam; }
            set 
            { 
                _addExam = value;
                OnPropertyChanged(() => AddExam);
            }
        }

        /// <summary>
        /// Получает или устанавливает дату открытия протокола
        /// </summary>
        public DateTime ProtocolDate
        {
            // Reading throws when Model.ProtocolDate is null, so the date must be set before this
            // is bound.
            get { return Model.ProtocolDate.Value; }
            set
            {
                Model.ProtocolDate = value;

                // The number is generated only when none exists. Regions 50 and 71 get the
                // placeholder; other regions get a number for the year of the new date.
                if (ProtocolNumber == null)
                {
                    if(Current.RegionCode == 50 || Current.RegionCode == 71)
                    {
                        Model.ProtocolNumber = "Автозаполнение";
                    }
                    else
                    {
                        ProtocolNumber = Client.GetExamNumber(value.Year, Current.Inspectorate_Id,
                       Current.InspectorateCode, Current.RegionCode);
                    }
                }
                // Keeps the examinee grid's exam copy on the same date as the model.
                if (examineeExamDataViewModel != null && examineeExamDataViewModel.CurrentExam != null)
                {
                    examineeExamDataViewModel.CurrentExam.ProtocolDate = value;
                }
                OnPropertyChanged(() => ProtocolNumber);
                OnPropertyChanged(() => ProtocolDate);
            }
        }
        
        /// <summary>
        /// Устанавливает видимость поля даты экзамена
        /// </summary>
        public bool IsVisibleExamDate
        {
            get
            {
                // True only when an exam date has been set.
                if (Model.ExamDate != null)
                    return true;
                else
                    return false;
            }
        }
	
        /// <summary>
        /// Получает или устанавливает номер протокола
        /// </summary>
	    public string ProtocolNumber
	    {
            // Thin wrapper over Model.ProtocolNumber that raises its own change notification.
            get { return Model.ProtocolNumber; }
            set
            {
                Model.ProtocolNumber = value;
                OnPropertyChanged(() => ProtocolNumber);
            }
	    }
        /// <summary>
        /// Количество допущеных
        /// </summary>
        public int CountAdmitted
        {
            // Set only by CountListAdmitted and raises no change notification.
            get; set;
        }
        /// <summary>
        /// Количество недопущеных
        /// </summary>
        public int CountNotAdmitted
        {
            // Set only by CountListAdmitted and raises no change notification.
            get; set;
        }
        /// <summary>
        /// Подсчет количества допущенных и недопущенных on_off
        /// </summary>
        public void CountListAdmitted()
        {
            // A row is counted as admitted when Allowed is non-empty and as not admitted when
            // NotAllowed is non-empty. A row with both set is counted in both totals.
            if(exam != null)
            {
                var list = new ExamineeExamViewDAO(new UnitOfWork()).Get(exam.Id, exam.Institution_Id, exam.Institution_Guid);
                CountAdmitted = (from sd in list where !string.IsNullOrEmpty(sd.Allowed) select sd).Count();
                CountNotAdmitted = (from sd in list where !string.IsNullOrEmpty(sd.NotAllowed) select sd).Count();
            }
            else
            {
                CountAdmitted = 0;
                CountNotAdmitted = 0;
            }
        }

        /// <summary>
        /// Editable tail of the protocol number. Without Institution_Guid a numeric number is split
        /// at five digits: for 1200042 the getter returns 1200042 % 100000 = 42. Otherwise the full
        /// number is shown.
        /// </summary>
        public string ShortNumber
        {
            get 
            {
                long num;
                if (!Model.Institution_Guid.HasValue && long.TryParse(Model.ProtocolNumber, out num))
                {
                    return (Convert.ToInt64(Model.ProtocolNumber) % 100000).ToString();
                }
                return Model.ProtocolNumber;
            }
            set
            {
                long num;
                // Setting 7 on 1200042 gives 1200042 - 42 + 7 = 1200007. Convert.ToInt64(value)
                // throws when the input is not numeric. A non-numeric current number, or a model
                // with Institution_Guid, is replaced by the input as it is.
                if (!Model.Institution_Guid.HasValue && long.TryParse(Model.ProtocolNumber, out num))
                {
                    Model.ProtocolNumber = (Convert.ToInt64(Model.ProtocolNumber) -
                                            (Convert.ToInt64(Model.ProtocolNumber) % 100000) +
                                            Convert.ToInt64(value)).ToString();
                }
                else
                {
                    Model.ProtocolNumber = value;
                } 
                OnPropertyChanged(() => ShortNumber);
                OnPropertyChanged(() => ProtocolNumber);
            }
        }

        /// <summary>
        /// Exam clients offered in the form; the constructor reads the first entry from it when
        /// creating a protocol in regions 50 and 71.
        /// </summary>
        public ListCollectionView ExamClientCollection { get; private set; }

	    /// <summary>
        /// Загружает необходимые данные
        /// </summary>
        protected override void LoadData()
        {
            // Loads the exam clients available to the current inspector; the IsMain flag is passed
            // through to the DAO. They are sorted by FullName for display.
            var examClients = this.GetDAO<Exam_ExamClientDAO>().GetForInspector(Current.Inspector_Id, Current.IsMain);
            ExamClientCollection = new ListCollectionView(examClients.OrderBy(x => x.FullName).ToList());
        }

        /// <summary>
        /// Создает элемент для добавления
        /// </summary>
        /// <param name="id">Идентификатор нового элемента</param>
        protected Core.Data.Exam CreateItem(long? id)
        {
            // Builds a new Exam from the model's date, number, inspectorate name, inspector name
            // and post, with the current inspectorate; the remaining constructor arguments are
            // null. Returns null, with a warning, when there is no number.
            if(Model.ProtocolNumber != null)
            {
                return new Core.Data.Exam(
                    Model.ProtocolDate.Value, Model.ProtocolNumber, Model.InspectorateName, Model.InspectorFIO, Model.InspectorPost, true,
                    Current.Inspectorate_Id, null, null, null, null, null, null, null, null, null, null, null, null, null, GetDAO<InspectorateDAO>().GetById(Current.Inspectorate_Id));

            }
            else
            {
                _view.ShowMessage("Введите номер протокола.", MessageBoxButton.OK, MessageBoxImage.Warning);
                return null;
            }
        }

        /// <summary>
        /// Grid view model for the exam's examinee rows, created in the constructor. SaveExam
        /// points it at the newly saved exam.
        /// </summary>
        public ExamineeExamDataViewModel examineeExamDataViewModel { get; private set; }

        public bool IsVisibleStatusNote
        {
            get
            {
                // True only for the "Имеются замечания" status, which is the same rule the
                // constructor uses for the remarks field.
                if (Model.Status == "Имеются замечания")
                    return true;
                else
                    return false;
            }
        }

        /// <summary>
        /// Saves a new protocol without closing the form.
        /// </summary>
        public void SaveExam()
        {
            // In regions 50 and 71 an exam client is required, and the number is recalculated on
            // every call as the client's maximum plus one. The message text differs between the
            // two regions.
            if(Current.RegionCode == 50 || Current.RegionCode == 71)
            {
                if(!Model.ExamClient_Id.HasValue)
                {
                    if(Current.RegionCode == 71)
                    {
                        _view.ShowMessage("Не заполнена инспекция", MessageBoxButton.OK, MessageBoxImage.Warning);
                    }
                    else
                    {
                        _view.ShowMessage("Не заполнено учебное заведение", MessageBoxButton.OK, MessageBoxImage.Warning);
                    }
                    return;
                }

                Model.ProtocolNumber = (Client.GetMaxProtocolNumber(Model.ExamClient_Id.Value) + 1).ToString();

                if (!Model.StartedByClient.HasValue)
                {
                    Model.StartedByClient = false;
                }
            }
            // Nothing after this point runs unless the form is still in Create mode.
            if (_executeType == ExecuteType.Create)
            {
                long num;
                // Any number passes when Institution_Guid is set. Without it, the number must
                // parse as a long whose last five digits fall in 1..99999. For example, "1200000"
                // gives 0 and is rejected, while "1200042" gives 42 and passes.
                if (Model.Institution_Guid.HasValue || (!Model.Institution_Guid.HasValue && long.TryParse(Model.ProtocolNumber, out num) && Convert.ToInt64(Model.ProtocolNumber) % 100000 >= 1 &&
                    Convert.ToInt64(Model.ProtocolNumber) % 100000 <= 99999))
                {
                    if (!Client.Exists(Model.ProtocolNumber, Model.ExamClient_Id))
                    {
                        // Explicit validation is switched on only around this IsValidate call and
                        // switched off again right after.
                        UseExplicitValidation = true;
                        bool isvalidate = IsValidate();
                        UseExplicitValidation = false;
                        if (isvalidate)
                        {
                            switch (_executeType)
                            {
                                case ExecuteType.Create:
                                    // The first save assigns Model.Id, and the second save stores
                                    // that Id as Inspection_Id. In Create mode the grid view model
                                    // is then pointed at the saved exam.
                                    SaveChanges();
                                    if (Current.RegionCode == 50 || Current.RegionCode == 71)
                                    {
                                        Model.Inspection_Id = Model.Id;
                                        SaveChanges();
                                    }
                                    examineeExamDataViewModel.SetCurrentExam(Model);
                                    exam = Model;
                                    OnPropertyChanged(() => examineeExamDataViewModel);
                                    break;

                                case ExecuteType.Update:
                                    SaveChanges();
                                    if (Current.RegionCode == 50 || Current.RegionCode == 71)
                                    {
                                        Model.Inspection_Id = Model.Id;
                                        SaveChanges();
                                    }
                                    break;
                                default:
                                    throw new NotImplementedException(string.Format("Неподдерживаемый тип ExecuteType: {0}", _executeType));
                            }
                            // After a successful save the form behaves as an edit of an existing
                            // record: the number is remembered, the mode becomes Update and
                            // AddExam becomes true.
                            _prevProtocolNumber = Model.ProtocolNumber;
                            _executeType = ExecuteType.Update;
                            AddExam = true;
                        }
                    }
                    else
                    {
                        _view.ShowMessage("Протокол с данным номером уже существует", MessageBoxButton.OK, MessageBoxImage.Warning);
                    }
                }
                else
                {
                    _view.ShowMessage("Допустимые номера протоколов 1-9999", MessageBoxButton.OK, MessageBoxImage.Warning);
                }
            }
        }

        /// <summary>
        /// Сохраняет данные о протоколе проведения экзамена и закрывает диалоговое окно
        /// </summary>
        protected override bool Save(bool exit)
        {
            // Same exam-client requirement as SaveExam. Here the number is recalculated only in
            // Create mode, so an existing protocol keeps its number.
            if(Current.RegionCode == 50 || Current.RegionCode == 71)
            {
                if(!Model.ExamClient_Id.HasValue)
                {
                    if(Current.RegionCode == 71)
                    {
                        _view.ShowMessage("Не заполнена инспекция", MessageBoxButton.OK, MessageBoxImage.Warning);
                    }
                    else
                    {
                        _view.ShowMessage("Не заполнено учебное заведение", MessageBoxButton.OK, MessageBoxImage.Warning);
                    }

                    return false;
                }

                if(_executeType == ExecuteType.Create)
                {
                    Model.ProtocolNumber = (Client.GetMaxProtocolNumber(Model.ExamClient_Id.Value) + 1).ToString();
                }

                if (!Model.StartedByClient.HasValue)
                {
                    Model.StartedByClient = false;
                }
            }

            // Model validation runs before the number range check, and a failure in either returns
            // false.
            if (IsValidate())
            {
                long num;
                //если учебка учебка ТО, то номер протокола может быть не только в пределах 1-9999
                if(Model.Institution_Guid.HasValue || (!Model.Institution_Guid.HasValue && long.TryParse(Model.ProtocolNumber, out num) && Convert.ToInt64(Model.ProtocolNumber) % 100000 >= 1 &&
                    Convert.ToInt64(Model.ProtocolNumber) % 100000 <= 99999))
                {
                    try
                    {
                        // The duplicate-number check applies only in Create mode, and only when
                        // the number differs from the one last saved.
                        if (_executeType == ExecuteType.Create && Client.Exists(Model.ProtocolNumber, Model.ExamClient_Id) && Model.ProtocolNumber != _prevProtocolNumber)
                        {
                            _view.ShowMessage("Протокол с данным номером уже существует", MessageBoxButton.OK, MessageBoxImage.Warning);
                            return false;
                        }

                        // The inspectorate name, inspector name and post are recorded as
                        // autocomplete values. They are tied to the current inspector when
                        // ClientOptionManager.UseAutoCompleteInspector is on, and stored with a
                        // null owner otherwise.
                        GetDAO<AutoCompleteDAO>()
                            .AddValue(
                                ClientOptionManager.UseAutoCompleteInspector
                                    ? Current.Inspector_Id
                                    : (long?) null
                                , Model.InspectorateName
                                , Core.Data.Consts.AutoCompleteTypeConsts.InspectorateName
                                , true);
                        GetDAO<AutoCompleteDAO>()
                            .AddValue(
                                ClientOptionManager.UseAutoCompleteInspector
                                    ? Current.Inspector_Id
                                    : (long?) null
                                , Model.InspectorFIO
                                , Core.Data.Consts.AutoCompleteTypeConsts.InspectorName
                                , true);

                        GetDAO<AutoCompleteDAO>()
                            .AddValue(
                                ClientOptionManager.UseAutoCompleteInspector
                                    ? Current.Inspector_Id
                                    : (long?) null
                                , Model.InspectorPost
                                , Core.Data.Consts.AutoCompleteTypeConsts.InspectorPost
                                , true);

                        // As in SaveExam, a second save is needed in regions 50 and 71 to copy the
                        // newly assigned Id into Inspection_Id.
                        SaveChanges();
                        if(Current.RegionCode == 50 || Current.RegionCode == 71)
                        {
                            if(_executeType == ExecuteType.Create)
                            {
                                Model.Inspection_Id = Model.Id;
                                SaveChanges();
                            }
                        }
                        _prevProtocolNumber = Model.ProtocolNumber;

                        // Only when exit is true does the form report completion with the saved
                        // model.
                        if (exit)
                        {
                            RaiseExecutionFinishedEvent(Model);
                        }

                        return true;
                    }
                    catch (ApplicationException ex)
                    {
                        _view.ShowMessage("Невозможно сохранить запись: " + ExceptionHelper.GetFullMessage(ex), MessageBoxButton.OK, MessageBoxImage.Warning);
                    }
                }
                else
                {
                    _view.ShowMessage("Допустимые номера протоколов 1-9999", MessageBoxButton.OK, MessageBoxImage.Warning);
                }
            }
            return false; 
        }

        #region Команды

        public ICommand SaveExamCommand
        {
            get
            {
                // A new command wrapping SaveExam is created on every read.
                return new RelayCommand(SaveExam);
            }
        }


        /// <summary>
        /// Возвращает команду Отменить
        /// </summary>
        public override ICommand CancelCommand
        {
            get { return new RelayCommand(Cancel); }
        }

        /// <summary>
        /// Возвращает команду Сохранить
        /// </summary>
        public override ICommand SaveCommand
        {
            get { return new RelayCommand(Save); }
        }

        public void EditPerson(ExamineeExamView item)
        {
            // Opens the examinee's person card read-only; the row must have a Person_Id.
            _view.PhysicalPersonEditForm.Execute(ExecuteType.View, new Core.Data.PhysicalPerson {Id = item.Person_Id.Value}, __ => { }, null);
        }

        public void SetExamDate()
        {
            // Opens the exam-date form in Update mode on this exam's model.
            _view.SetExamDateEditForm.Execute(ExecuteType.Update, Model, null, null);
        }
        #region Для связи с сертификацией

        /// <summary>
        /// Редактирует запись
        /// </summary>
        public void EditCertificate(ExamineeExamView item)
        {
            // Passes the person Id, the certificate type constant, 19L and false to the
            // certificate form, which is opened read-only on the row's operation.
            var parameters = new object[]
                                 {
                                     item.Person_Id, Core.Data.Consts.Certificate.TypeCertificate.Certificate,
                                     19L, false
                                 };
            _view.CommonCertificateOperationEditForm.Execute(ExecuteType.View, new Core.Data.CertificateIssueOperation { Id = item.Operation_Id.Value }, certificate => { }, parameters);
        }
        #endregion
        #endregion





        #region EPGU(SMEV) work
        /// <summary>
        /// Does nothing unless both the exam date and the exam client are set.
        /// </summary>
        public void CheckStatus()
        {
            if (Model.ExamDate != null)
            {
                if (Model.ExamClient_Id != null)
                {
                    var note = string.Empty;
                    string toSend = "Отправить статус \"Вы записаны на прием\" для всех экзаменуемых?";
                    var c = new EPGUCertificateIssueStatementViewDAO(_context);

                    var lst = new ExamineeExamViewDAO(_context).Get(Model.Id,Model.Institution_Id,Model.Institution_Guid);
                    // count is the number of rows linked to an application. Only rows whose
                    // StatusCode is 792 or 54 are collected for sending; every other linked row is
                    // listed by name in the note.
                    int count = lst.Where(x => !String.IsNullOrEmpty(x.PguId)).Count();
                    var newList = new List<ExamineeExamView>();
                    foreach (ExamineeExamView item in lst)
                    {
                        if (!String.IsNullOrEmpty(item.PguId))
                        {
                            if (item.StatusCode == 792 || item.StatusCode == 54)
                                newList.Add(item);
                            else
                            {
                                if (string.IsNullOrEmpty(note))
                                {
                                    note = "Следующие заявления находятся в некорректном статусе: ";
                                }
                                note += string.Format(Environment.NewLine + "{0} {1} {2}",item.ExamineeFirstName,item.ExamineeName,item.ExamineeLastName);
                            }
                        }
                    }
                    // If some linked rows were excluded, the prompt adds a warning before the
                    // question. If there are no linked rows, note stays empty and no prompt is
                    // shown.
                    if (count > 0 && count != newList.Count)
                    {
                        note = note + "По этим заявлениям статус отправлен не будет." + toSend;
                    }
                    else if (count > 0 && count == newList.Count)
                    {
                        note = note + toSend;
                    }
                    // Statuses are sent only when the user answers Yes, and only for the collected
                    // rows.
                    if (!string.IsNullOrEmpty(note) && _view.ShowMessage(note, MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes)
                    {
                        SetStatus(newList);
                    }
                }
            }
        }
        /// <summary>
        /// Sends status 54 with an appointment note that contains the exam date and the client's
        /// name and address.
        /// </summary>
        public void SetStatus(List<ExamineeExamView> list)
        {
            try
            {
                var examClient=new Exam_ExamClientDAO(_context).GetById(Model.ExamClient_Id.Value);
                var note = string.Format("Экзамен назначен на {0}. В учебном заведении {1} по адресу {2}.", Model.ExamDate, examClient.FullName, examClient.Address);
                foreach (ExamineeExamView item in list)
                {
                    try
                    {
                        // The local status record is saved in its own unit of work before the
                        // remote call. A failing remote call therefore still leaves the local
                        // record in place.
                        using (var unit = new UnitOfWork())
                        {
                            var dao = new EPGUStatementStatusDAO(unit);
                            var stat = dao.Create();
                            stat.Inspector=Current.Inspector.Id;
                            stat.Note = note;
                            stat.Object_Id = item.PguId;
                            stat.StatusChangeDate = DateTime.Now;
                            stat.StatusCode = 54;
                            unit.SaveChanges();
                        }

                        // Asterisks are removed from PguId before the call. A failure is reported
                        // per examinee and the loop continues with the next row.
                        new PguAgent().SetStatus(item.PguId.Replace("*", string.Empty), 54L, note, Model.InspectorFIO,null,null);
                    }
                    catch (Exception exc)
                    {
                        _view.ShowMessage(string.Format("Ошибка при отправке статуса у {0} {1} {2}: {3}",item.ExamineeFirstName,item.ExamineeName,item.ExamineeLastName,Environment.NewLine+ExceptionHelper.GetFullMessage(exc)), MessageBoxButton.OK, MessageBoxImage.Warning);
                    }
                }
            }
            catch (Exception exc)
            {
                _view.ShowMessage("Ошибка при отправке статуса: " + ExceptionHelper.GetFullMessage(exc), MessageBoxButton.OK, MessageBoxImage.Warning);
            }
        }
        #endregion
        
        /// <summary>
        /// Set only on the duplication path of the constructor.
        /// </summary>
        private bool dublicate;

        /// <summary>
        /// Deletes a duplicated protocol that still has the placeholder number, together with its
        /// cloned examinee rows. Other regions never use the placeholder, so for them this does
        /// nothing.
        /// </summary>
        public void CheckAfterClosing()
        {
            if (Model.ProtocolNumber == "Автозаполнение" && dublicate)
            {
                var examineeExamDao = GetDAO<ExamineeExamDAO>();
                var toDelete = examineeExamDao.GetExamineeExamByExamId(Model.Id);
                if (toDelete.Count > 0)
                {
                    foreach (var del in toDelete)
                    {
                        examineeExamDao.Delete(del.Id);
                    }
                }

                Client.Delete(Model.Id);
                SaveChanges();
            }
        }
    }
}
