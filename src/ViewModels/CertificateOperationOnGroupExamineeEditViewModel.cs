/*
 * Drives a form that works on one exam's whole list of examinees at once. Given an exam, the
 * constructor loads the examinees into ExamineeListBox, wrapped by the ExamineeExam view, and
 * reads the laminating pouches on hand. Ticks go through CheckAll and SelectExaminee, which keep
 * _countSelected, CountLamBag and LastSpecialDocument in step with each other. The issue,
 * exam-operation, print and status methods read that shared state. After an issue or exam
 * operation, RefreshCollection reloads the examinees, pouches and blanks and clears every tick.
 */
#region

using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Input;
using IS.DaldeNia.Core.Data;
using IS.DaldeNia.Core.Data.Consts;
using IS.DaldeNia.Core.Data.Consts.Certificate;
using IS.DaldeNia.DAL.Certificate;
using IS.DaldeNia.DAL.Exam;
using IS.DaldeNia.DAL.NSI;
using IS.DaldeNia.DAL.Operation;
using IS.DaldeNia.DAL.SpecialDocument;
using IS.DaldeNia.Platform.Core.Data.Enum;
using IS.DaldeNia.Platform.Core.Data.Consts;
using IS.DaldeNia.Platform.Common;
using IS.DaldeNia.UI.Certificate.WinForms;
using IS.DaldeNia.UI.Common;
using IS.DaldeNia.UI.Common.ViewModels;
using IS.DaldeNia.UI.Exam.Views;
using IS.DaldeNia.UI.Operation.WinForms;
using IS.DaldeNia.UI.Exam.WinForms;
using Microsoft.Office.Interop.Excel;
using System.Windows.Data;
using Application = Microsoft.Office.Interop.Excel.Application;
using IS.DaldeNia.DAL.Common;
using IS.DaldeNia.Platform.DAL.Common;
using IS.DaldeNia.Platform.Core.Data;
using IS.DaldeNia.DAL.EPGU;
using IS.DaldeNia.DAL.GISGMP;
using System.ServiceModel;
using IS.DaldeNia.UI.GISGMP.ViewModels;

#endregion

namespace IS.DaldeNia.UI.Exam.ViewModels
{
    using Exam = IS.DaldeNia.Core.Data.Exam;

    /// <summary>
    /// Model, _view, Client, Current and GetDAO are used here but declared elsewhere. Several
    /// methods replace Model while they work. After GetView it holds the last operation printed.
    /// After CreatePersonAndCertificate1 it holds the first examinee's new operation rather than
    /// the operation the form opened with.
    /// </summary>
    public class CertificateOperationOnGroupExamineeEditViewModel :
        AbstractOperationEditViewModel<CommonCertificateOperation, CommonCertificateOperationDAO, ICertificateOnGroupExamineeDataView>
    {
        /// <summary>
        /// GIS GMP service codes compared with each charge's SrvCode in CreateOperationExam. A
        /// match on one of the three constants turns on isTheory, isPDD or isCDO for the new exam
        /// operation.
        /// </summary>
        private const string ServiceCodeTheory = "AAAA001bf60000000047";
        private const string ServiceCodePDD = "AAAA001bf60000000048";
        private const string ServiceCodePractice = "AAAA001bf60000000049";

        /// <summary>
        /// Active paid action types for the certificate special-document type, loaded once in the
        /// constructor. SetPaidAction and AddPaidAction both read it, so it must be filled before
        /// either runs.
        /// </summary>
        private List<PaidActionType> listPaidActionForCertificate;

        /// <summary>
        /// Pouches on hand as last read. CountLamBag is this number minus the pouches held by
        /// ticked examinees while issuing is on. Example: 10 on hand, issuing on and 3 ticked gives
        /// CountLamBag 7, while this field stays 10.
        /// </summary>
        private int _countOnStoreLamBag;
        /// <summary>
        /// Number of ticks SelectExaminee has counted. It fixes the run of blanks from
        /// SpecialDocument onward and is kept at zero or above.
        /// </summary>
        private int _countSelected;
        /// <summary>
        /// Exam whose examinees the form lists. It is set only when the constructor receives an
        /// exam in properties[1], and RefreshCollection reloads the examinees from it.
        /// </summary>
        private Exam CurrentExam;
        private bool _isCreated;
        private bool _isIssueLamBag;
        /// <summary>
        /// Pouches on hand, in the order the DAO returns them. CreatePersonAndCertificate1 hands
        /// listLamBag[0] to the first examinee and listLamBag[i] to each later one.
        /// </summary>
        private List<SpecialDocument> listLamBag;
        /// <summary>
        /// Operations GetView turns into print rows. CreatePersonAndCertificate1 collects the ones
        /// it issues here, and Print replaces the list with the ticked examinees' operations.
        /// </summary>
        private List<CommonCertificateOperation> listOnPrint;

        public delegate void SetProgress(int value);

        /// <summary>
        /// properties[1] must be the exam. With anything else only CountRowRemoveMoving is set, and
        /// the lists, CurrentExam and the subtype stay unset, so the selection, issue and print
        /// members can't run. The steps are ordered: the paid types come before SetPaidAction,
        /// LoadData before CurrentSubtype picks from SubtypeCollection, and ExamineeListBox before
        /// CurrentSubtype and IsIssueLamBag read it.
        /// </summary>
        public CertificateOperationOnGroupExamineeEditViewModel(ExecuteType executeType, CommonCertificateOperation item,
                                                                object[] properties,
                                                                ICertificateOnGroupExamineeDataView view)
            : base(executeType, item, view)
        {
            _lastSpecialDocument = "";
            _view = view;

            if (properties[1] is Exam)
            {
                listLamBag = new List<SpecialDocument>();
                CommonCertificateOperationList = new List<CommonCertificateOperation>();
                // Only active paid types of the certificate special-document type are kept.
                // GetActionTypeId must find that type, since .Value is read at once and throws on
                // null.
                listPaidActionForCertificate =
                    GetDAO<PaidActionTypeDAO>().Get(
                        ActionTypeDAO.GetActionTypeId(PlatformSpecialDocumentTypeConsts.Certificate).Value)
                                               .Where(x => x.IsActive)
                                               .ToList();
                SetPaidAction();
                CurrentExam = (Exam)properties[1];
                // Examinees are read by exam id plus institution id and Guid; RefreshCollection
                // repeats the same call.
                List<ExamineeExamView> examineeExam =
                    new ExamineeExamViewDAO(_context).Get(CurrentExam.Id, CurrentExam.Institution_Id,
                                                          CurrentExam.Institution_Guid);

                ExamineeListBox = new List<ExamineeListBoxItem>();
                foreach (ExamineeExamView item1 in examineeExam)
                {
                    // Every examinee starts unticked, which matches _countSelected at zero.
                    ExamineeListBox.Add(new ExamineeListBoxItem(item1, false));
                }
                // ExamineeExam wraps this list. RefreshCollection later refreshes this same view
                // with a new list instead of building another.
                ExamineeExam = new RangeListCollectionView(ExamineeListBox);

                LoadData();
                // Starts on the subtype with Id 13 in SubtypeCollection. Its setter loads that
                // subtype's blanks, clears the chosen blank and refreshes the view's blank list.
                CurrentSubtype = SubtypeCollection.SourceCollection.OfType<Subtype>().SingleOrDefault(x => x.Id == 13);
                // IsIssueLamBag is set before the pouches are read, so _countOnStoreLamBag is
                // still 0 here. With nothing ticked the setter accepts either value, and the
                // CountLamBag of 0 it sets is overwritten a few lines on.
                IsIssueLamBag = ClientOptionManager.IsIssueLamBag;

                // The operation starts with Current's inspector and the present time. The
                // OperationDate setter also puts EndDate ten years on.
                Model.Inspector_Id = Current.Inspector_Id;
                OperationDate = DateTime.Now;

                // The pouch count seeds both the shown count and the stored count. The two are
                // equal while nothing is ticked.
                listLamBag = GetDAO<SpecialDocumentDAO>().GetOnSpecialDocumentType(
                    PlatformSpecialDocumentTypeConsts.LaminatingBag, null);
                CountLamBag = listLamBag.Count();
                _countOnStoreLamBag = listLamBag.Count();
            }

            // The print offset starts at 0, so each printed certificate takes 73 rows in
            // PrintCertificate.
            CountRowRemoveMoving = 0;
        }

        #region Поля

        private string _lastSpecialDocument;

        #endregion

        #region Методы

        /// <summary>
        /// The first CheckAll = false unticks the old items through SelectExaminee, which brings
        /// _countSelected back to 0 and returns reserved pouches to CountLamBag. Without it the
        /// counter would keep the old count while the reloaded list shows nothing ticked. Example:
        /// 3 ticked, issuing on, 10 on hand: CountLamBag goes from 7 back to 10 and _countSelected
        /// from 3 to 0.
        /// </summary>
        protected void RefreshCollection()
        {
            CheckAll = false;
            List<ExamineeExamView> examineeExam =
                new ExamineeExamViewDAO(_context).Get(CurrentExam.Id, CurrentExam.Institution_Id,
                                                      CurrentExam.Institution_Guid);
            ExamineeListBox = new List<ExamineeListBoxItem>();
            foreach (ExamineeExamView item1 in examineeExam)
            {
                ExamineeListBox.Add(new ExamineeListBoxItem(item1, false));
            }
            // Refreshes the existing ExamineeExam view with the new list, so bindings to that view
            // stay valid.
            CollectionHelper.Refresh(ExamineeExam, ExamineeListBox);
            // The second reset only sets the flag for the new list, whose items all start
            // unticked.
            CheckAll = false;
            // An issue uses bags and blanks: those on hand are read again, so the next issue takes unused ones.
            listLamBag = GetDAO<SpecialDocumentDAO>().GetOnSpecialDocumentType(PlatformSpecialDocumentTypeConsts.LaminatingBag, null);
            // Both counts take the fresh total, which holds because the selection is empty at this
            // point.
            CountLamBag = _countOnStoreLamBag = listLamBag.Count;
            // The blank list is refilled in place through CollectionHelper.Refresh. The
            // CurrentSubtype setter, by contrast, builds a new view and announces it through the
            // view.
            CollectionHelper.Refresh(SpecialDocumentCollection, GetDAO<SpecialDocumentDAO>().Get(CurrentSubtype, null, null, 10000, null), null);
            // Clearing the blank comes after the selection reset. The SpecialDocument setter then
            // sees _countSelected at 0, sets LastSpecialDocument empty and never reads the block
            // of a null blank.
            SpecialDocument = null;
            _view.RefreshSpecialDocumentCollection();
        }

        /// <summary>
        /// Rebuilds ListGostaxPaidAction from the paid types in payment group 3. Each entry takes
        /// the type's price, id and KBK, with 0, null and null for the remaining arguments. Price
        /// must have a value for each such type. Runs in the constructor and again on each subtype
        /// change, rebuilding from the same list each time.
        /// </summary>
        private void SetPaidAction()
        {
            var gostaxPaidActions = new List<PaidAction>();
            List<PaidActionType> listPaidActionForTypeModeTypeAndSubjectQualification =
                new List<PaidActionType>();
            listPaidActionForTypeModeTypeAndSubjectQualification.AddRange(listPaidActionForCertificate);
            foreach (PaidActionType paidActionType in listPaidActionForTypeModeTypeAndSubjectQualification)
            {
                if (paidActionType.PaymentGroup_Id == 3)
                {
                    gostaxPaidActions.Add(new PaidAction(paidActionType.Price.Value, paidActionType.Id,
                                                             paidActionType.KBK, 0, null, null));
                }
            }

            ListGostaxPaidAction = gostaxPaidActions;
        }

        #endregion

        #region Свойства

        /// <summary>
        ///   Создана ли операция
        /// </summary>
        public bool IsNotCreated
        {
            get { return !_isCreated; }
        }

        /// <summary>
        ///   Создана ли операция
        /// </summary>
        public bool IsCreated
        {
            get { return _isCreated; }
            set
            {
                _isCreated = value;
                OnPropertyChanged(() => IsCreated);
            }
        }

        /// <summary>
        /// Выдать ламинационные пакеты
        /// </summary>
        public bool IsIssueLamBag
        {
            get { return _isIssueLamBag; }
            set
            {
                // Turning issuing on needs a pouch for each examinee selected so far, also for those
                // selected while it was off; the pouches left are counted again from the store.
                int selectedCount = ExamineeListBox.Count(x => x.IsSelected);
                // Example: 5 on hand and 3 ticked. Turning issuing on sets CountLamBag to 2, and
                // turning it off sets it back to 5. With 6 ticked, turning it on only shows the
                // warning, and _isIssueLamBag keeps its old value.
                if (!value || selectedCount <= _countOnStoreLamBag)
                {
                    _isIssueLamBag = value;
                    CountLamBag = _countOnStoreLamBag - (value ? selectedCount : 0);
                }
                else
                {
                    if (value)
                    {
                        // The warning gives the number of pouches needed and the number on hand.
                        _view.ShowMessage(string.Format(
                            "Недостаточном ламинационных пакетов!Необходимо {0} пакета(ов),в наличии {1} пакета(ов)!",
                            selectedCount, _countOnStoreLamBag),
                                          MessageBoxButton.OK, MessageBoxImage.Warning);
                    }
                }
                // Raised on a refusal too, so a bound control reads the unchanged value back and
                // shows it again.
                OnPropertyChanged(() => IsIssueLamBag);
            }
        }

        /// <summary>
        /// Список экзаменуемых
        /// </summary>
        public List<ExamineeListBoxItem> ExamineeListBox { get; set; }

        /// <summary>
        /// Коллекция операций
        /// </summary>
        public List<CommonCertificateOperation> CommonCertificateOperationList { get; set; }

        /// <summary>
        /// Список экзаменуемых из данного теста
        /// </summary>
        public RangeListCollectionView ExamineeExam { get; set; }

        private int _countLamBag;

        /// <summary>
        /// Количество ламинационных пакетов
        /// </summary>
        public int CountLamBag
        {
            get
            {
                return _countLamBag;
            }
            set
            {
                _countLamBag = value;
                OnPropertyChanged(() => CountLamBag);
            }
        }

        /// <summary>
        /// Дата операции
        /// </summary>
        public DateTime? OperationDate
        {
            // Setting needs a non-null value, because EndDate is computed from
            // OperationDate.Value. EndDate always lands exactly ten years after the operation date
            // through AddYears.
            get { return Model.OperationDate; }
            set
            {
                Model.OperationDate = value;
                Model.EndDate = Model.OperationDate.Value.AddYears(10);
                OnPropertyChanged(() => OperationDate);
            }
        }

        /// <summary>
        ///   Коллекция удостоверений о сдаче экзаменов
        /// </summary>
        public RangeListCollectionView SpecialDocumentCollection { get; private set; }

        private SpecialDocument _specialDocument;

        /// <summary>
        ///  Cерия и номер удостоверения
        /// </summary>
        public SpecialDocument SpecialDocument
        {
            // The chosen blank starts a run: with _countSelected ticked, the run ends at Number +
            // _countSelected - 1. LastSpecialDocument shows that end as the series, a space and
            // six digits. Example: blank 001234 with 3 ticked shows the series followed by 001236.
            // With nothing ticked the text is empty. With ticks, the value must not be null,
            // because its block is read.
            get { return _specialDocument; }
            set
            {
                // The field is set before LastSpecialDocument is computed, because that
                // computation reads the property.
                _specialDocument = value;
                if (_countSelected == 0)
                {
                    LastSpecialDocument = "";
                }
                else
                {
                    LastSpecialDocument = string.Format("{0} {1:000000}", SpecialDocument.SpecialDocumentBlock.Serie,
                                                        SpecialDocument.Number + _countSelected - 1);

                }

                OnPropertyChanged(() => SpecialDocument);
            }
        }

        /// <summary>
        ///  Последний бланк
        /// </summary>
        public string LastSpecialDocument
        {
            get { return _lastSpecialDocument; }
            set
            {
                _lastSpecialDocument = value;
                OnPropertyChanged(() => LastSpecialDocument);
            }
        }

        /// <summary>
        ///  Получение бланка удостоверения
        /// </summary>
        /// <param name="serieNumber"> Серия и номер</param>
        /// <returns> Бланк </returns>
        private SpecialDocument GetSpecialDocument(string serieNumber)
        {
            // Scans SpecialDocumentCollection as currently loaded for the blank whose SerieNumber
            // text equals the argument. The argument must therefore use the same
            // series-space-six-digits form the callers build. A missing blank raises
            // NotImplementedException carrying the number. CreatePersonAndCertificate1 catches
            // that type to list every missing blank before it issues anything.
            SpecialDocument specialDocument = null;

            foreach (SpecialDocument document in SpecialDocumentCollection)
            {
                if (document.SerieNumber == serieNumber)
                {
                    specialDocument = document;
                    break;
                }
            }

            if (specialDocument == null)
                throw new NotImplementedException(string.Format("Отсутствует бланк {0}", serieNumber));

            return specialDocument;
        }

        private Subtype _currentSubtype { get; set; }

        /// <summary>
        ///  Текущий подтип спецпродукции
        /// </summary>
        public Subtype CurrentSubtype
        {
            // Reloads the blanks of the new subtype, up to 10000, into a new collection view. The
            // view is told to rebind through RefreshSpecialDocumentCollection, since the property
            // itself is not announced. The chosen blank and the last-blank text are cleared
            // through their fields, bypassing the SpecialDocument setter, and then announced.
            // Ticks are cleared and paid actions rebuilt.
            get { return _currentSubtype; }
            set
            {
                _currentSubtype = value;
                List<Subtype> selectingSubType = new List<Subtype>();
                selectingSubType.Add(value);
                List<SpecialDocument> specialDocuments = new List<SpecialDocument>();
                foreach (Subtype subtype in selectingSubType)
                {
                    // The blank query passes Model as its second argument; RefreshCollection
                    // passes null there.
                    specialDocuments.AddRange(
                        GetDAO<SpecialDocumentDAO>().Get(subtype, Model, null, 10000, null));
                }

                SpecialDocumentCollection = new RangeListCollectionView(new List<SpecialDocument>());
                CollectionHelper.Refresh(SpecialDocumentCollection, specialDocuments, null);
                OnPropertyChanged(() => CurrentSubtype);

                _specialDocument = null;
                _lastSpecialDocument = "";
                OnPropertyChanged(() => SpecialDocument);
                OnPropertyChanged(() => LastSpecialDocument);

                _view.RefreshSpecialDocumentCollection();

                // During construction ExamineeListBox is already filled when this runs. CheckAll
                // therefore runs then too, and with nothing ticked it changes nothing.
                if (null != ExamineeListBox)
                {
                    CheckAll = false;
                }

                SetPaidAction();
            }
        }

        /// <summary>
        /// Rows taken off each certificate block when printing: PrintCertificate spaces blocks 73 -
        /// CountRowRemoveMoving rows apart. Example: a value of 2 gives a stride of 71 rows.
        /// </summary>
        public int CountRowRemoveMoving { get; set; }

        private bool _checkAll;

        /// <summary>
        /// Состояние отметки
        /// </summary>
        public bool CheckAll
        {
            get { return _checkAll; }
            set
            {
                //Регулирует срабатывание окна с предупреждением при срабатывании select other
                bool flag = false;
                string error = string.Empty;
                // Only items whose state differs go to SelectExaminee, which keeps the counters
                // right. An item refused for a missing medical certificate adds its name to error,
                // and the loop goes on. An item refused for any other reason, such as no pouch
                // left, sets flag, and no later item changes. Example: ticking all 4 items with 2
                // pouches ticks items 1 and 2, shows the pouch warning on item 3 and leaves item 4
                // alone.
                foreach (ExamineeListBoxItem examineeListBoxItem in ExamineeListBox)
                {
                    if (examineeListBoxItem.IsSelected != value && !flag)
                    {
                        string error1;
                        // The && value part means a true result ticks only when ticking. Unticking
                        // always ends with IsSelected false.
                        examineeListBoxItem.IsSelected = SelectExaminee(value, examineeListBoxItem.Examinee, out error1) && value;

                        if (!string.IsNullOrEmpty(error1))
                        {
                            error += error1;
                        }
                        else
                        {
                            flag = examineeListBoxItem.IsSelected != value;
                        }
                    }
                }

                // Names with a missing medical certificate are joined into one warning. Each name
                // starts with a line break from SelectExaminee's format, so they show one per
                // line.
                if (!string.IsNullOrEmpty(error))
                {
                    _view.ShowMessage("У экзаменуемых отсутствует медицинская справка:" + error,
                                      MessageBoxButton.OK,
                                      MessageBoxImage.Warning);
                }

                // _checkAll takes the requested value even when some items kept their old state.
                OnPropertyChanged(() => ExamineeListBox);
                _checkAll = value;
                OnPropertyChanged(() => CheckAll);
            }
        }

        /// <summary>
        ///  Проверить ввод серии\номера 
        /// </summary>
        /// <param name="select"></param>
        /// <param name="item"></param>
        /// <param name="error"></param>
        public bool SelectExaminee(bool select, ExamineeExamView item, out string error)
        {
            // Applies one tick or untick to the shared counters and reports whether a tick may
            // stand. A tick needs all three medical-certificate fields; without them it returns
            // false with the name in error and counts nothing. While pouches are issued, a tick
            // takes one from CountLamBag or is refused with a warning. An untick always returns
            // true and gives back a pouch. Callers must pass select only when it changes the item,
            // as CheckAll does, or the counters drift.
            error = string.Empty;
            if (select)
            {
                if (string.IsNullOrEmpty(item.MedicalCertificateIssued) ||
                    string.IsNullOrEmpty(item.MedicalCertificateNumber) ||
                    !item.MedicalCertificateIssueDate.HasValue)
                {
                    // The name starts with a line break so CheckAll can join several names into
                    // one list. The order is FirstName, Name, LastName.
                    error = string.Format("{0} {1} {2}", Environment.NewLine + item.ExamineeFirstName, item.ExamineeName,
                                          item.ExamineeLastName);
                    return false;
                }
                if (IsIssueLamBag)
                {
                    // Example: with CountLamBag at 0, 0 - 1 < 0, so the tick is refused and
                    // nothing is counted.
                    if (CountLamBag - 1 < 0)
                    {
                        _view.ShowMessage("Недостаточно ламинационных пакетов!",
                                          MessageBoxButton.OK,
                                          MessageBoxImage.Warning);
                        return false;
                    }
                    CountLamBag--;
                }
                // Counted only after every check passes, so a refused tick leaves _countSelected
                // as it was.
                _countSelected++;
            }
            else
            {
                _countSelected--;
                if (IsIssueLamBag)
                {
                    CountLamBag++;
                }

                // The floor keeps an extra untick from making the blank run negative.
                if (_countSelected < 0)
                    _countSelected = 0;
            }

            // Recomputed after each change while a blank is chosen. Example: with blank 000100,
            // the count going from 2 to 3 moves the last blank from 000101 to 000102. At a count
            // of 0 the text is empty.
            if (SpecialDocument != null)
                LastSpecialDocument = _countSelected == 0
                                          ? ""
                                          : string.Format("{0} {1:000000}", SpecialDocument.SpecialDocumentBlock.Serie,
                                                          SpecialDocument.Number + _countSelected - 1);
            return true;
        }

        /// <summary>
        /// Возвращает коллекцию подтипов с помощью соответствующего DAO
        /// </summary>
        public ListCollectionView SubtypeCollection { get; set; }

        /// <summary>
        /// Fills SubtypeCollection with the certificate subtypes. The constructor calls it before
        /// choosing the starting subtype, which is looked up in this collection.
        /// </summary>
        protected override void LoadData()
        {
            SubtypeCollection =
                new RangeListCollectionView(GetDAO<SubtypeDAO>().GetTypeCertificate());
        }

        /// <summary>
        ///   Добавление платных действий
        /// </summary>
        /// <param name="operation">Операция</param>
        /// <param name="personHasNoGostax"> Является ли лицом без госналога </param>
        public void AddPaidAction(CommonCertificateOperation operation, bool personHasNoGostax)
        {
            // Adds one paid action per active certificate paid type through the base AddPaidAction
            // with false. A type in payment group 3 is added at price 0 when the person has no
            // gostax. Every other type is added at its own price, with its id and KBK. Example:
            // three types, one of them in group 3, for a no-gostax person give two actions at
            // their prices and one at 0.
            foreach (PaidActionType paidActionType in listPaidActionForCertificate)
            {
                if (paidActionType.PaymentGroup != null && paidActionType.PaymentGroup.Id == 3 && personHasNoGostax)
                {
                    var zeroPricePaidAction = new PaidAction
                        {
                            Price = (decimal) 0,
                            PaidActionType_Id = paidActionType.Id,
                            KBK = paidActionType.KBK
                        };
                    base.AddPaidAction(operation, zeroPricePaidAction, false);
                }
                else
                {
                    base.AddPaidAction(operation, new PaidAction
                        {
                            Price = paidActionType.Price,
                            PaidActionType_Id = paidActionType.Id,
                            KBK = paidActionType.KBK
                        },
                                       false);
                }
            }
        }

        /// <summary>
        /// Creates and saves a person card from an examinee record in its own UnitOfWork. Returns
        /// the new Id, or 0 with message filled when anything throws; callers treat 0 as failure.
        /// The names shift between the two types: the examinee's FirstName becomes Surname, Name
        /// becomes Firstname and LastName becomes Middlename. The card is a private person of
        /// Current's inspectorate with version 1.
        /// </summary>
        public long CreatePerson(Examinee examinee, out string message)
        {
            long createPersonId = 0;
            message = string.Empty;
            try
            {
                bool? sex = null;
                //Создание нового лица
                PhysicalPerson physicalPerson;
                using (var uof = new UnitOfWork())
                {
                    // The DAO creates the card inside the new UnitOfWork. Everything up to
                    // SaveChanges only fills its fields.
                    physicalPerson = new PhysicalPersonDAO(uof).Create();
                    physicalPerson.BirthDate = examinee.BirthDate;
                    physicalPerson.CreatedInspectorate_Id = Current.Inspectorate_Id;
                    physicalPerson.Middlename = examinee.LastName;
                    physicalPerson.Surname = examinee.FirstName;
                    physicalPerson.Firstname = examinee.Name;
                    physicalPerson.IsActive = true;
                    if (examinee.RegistrationAddress != null)
                    {
                        // GetAddressByString splits the registration text into address fields. A
                        // null registration address leaves Address unset.
                        physicalPerson.Address = GetAddressByString(examinee.RegistrationAddress);
                    }
                    physicalPerson.Birthplace = examinee.BirthPlace;
                    if (examinee.IdentityDocumentType_Id.HasValue)
                    {
                        physicalPerson.IdentityDocumentType =
                            new IdentityDocumentTypeDAO(uof).GetById(examinee.IdentityDocumentType_Id.Value);
                    }
                    physicalPerson.IdentityDocumentIssued = examinee.IdentityDocumentIssued;
                    physicalPerson.IdentityDocumentIssueDate = examinee.IdentityDocumentIssueDate;
                    physicalPerson.IdentityDocumentNumber = examinee.IdentityDocumentNumber;
                    physicalPerson.PhysicalPersonType_Id = PhysicalPersonTypeConsts.PrivatePerson;
                    physicalPerson.ActivityType_Id = ActivityTypeConsts.OtherOrganization;
                    physicalPerson.HasNoGostax = false;
                    // The card number comes from a PersonDAO obtained through GetDAO, not from
                    // this UnitOfWork.
                    physicalPerson.Number = GetDAO<PersonDAO>().GetPersonNumber();
                    physicalPerson.Version = 1;
                    physicalPerson.Sex = true;
                    physicalPerson.Sex = sex ?? physicalPerson.Sex;
                    physicalPerson.IsActive = true;
                    physicalPerson.Inspectorate_Id = Current.Inspectorate_Id;
                    physicalPerson.CreatedInspectorate_Id = Current.Inspectorate_Id;
                    // PassportRF is used only when neither the id nor the navigation is set, so a
                    // document type from the examinee record wins.
                    if (physicalPerson.IdentityDocumentType_Id == null && physicalPerson.IdentityDocumentType == null)
                    {
                        physicalPerson.IdentityDocumentType =
                            new IdentityDocumentTypeDAO(uof).GetById(IdentityDocumentTypeConsts.PassportRF);
                    }
                    // CountryDAO must find the citizenship constant, because its Id is read at
                    // once. A miss throws, and CreatePerson returns 0 with the message.
                    physicalPerson.Citizenship_Id =
                        new CountryDAO(uof).GetById(CitizenshipConst.RussianFederation).Id;
                    if (physicalPerson.EmpoweredIdentityDocumentType_Id == null && physicalPerson.EmpoweredIdentityDocumentType == null)
                    {
                        physicalPerson.EmpoweredIdentityDocumentType =
                            new IdentityDocumentTypeDAO(uof).GetById(IdentityDocumentTypeConsts.PassportRF);
                    }


                    //Замена английских букв в ФИО
                    if (GetDAO<RegionOptionDAO>().Get(109).ValueData == "1")
                    {
                        // Runs only when region option 109 holds "1". Each name part holding at
                        // least one Latin letter goes through ReplaceFIO.
                        Regex pattern = new Regex("[a-zA-Z]+");
                        if (!string.IsNullOrEmpty(physicalPerson.Surname) && pattern.IsMatch(physicalPerson.Surname))
                        {
                            physicalPerson.Surname = ReplaceFIO(physicalPerson.Surname);
                        }
                        if (!string.IsNullOrEmpty(physicalPerson.Firstname) && pattern.IsMatch(physicalPerson.Firstname))
                        {
                            physicalPerson.Firstname = ReplaceFIO(physicalPerson.Firstname);
                        }
                        if (!string.IsNullOrEmpty(physicalPerson.Middlename) && pattern.IsMatch(physicalPerson.Middlename))
                        {
                            physicalPerson.Middlename = ReplaceFIO(physicalPerson.Middlename);
                        }
                    }

                    if (physicalPerson.Name != null)
                    {
                        // Runs of whitespace collapse to a single space and the ends are trimmed.
                        // Example: " A   B " becomes "A B". Surname, Firstname and Middlename get
                        // the same cleanup below.
                        physicalPerson.Name = Regex.Replace(physicalPerson.Name, @"\s+", " ").Trim();
                    }
                    if (!String.IsNullOrWhiteSpace(physicalPerson.Firstname))
                    {
                        string temp = Regex.Replace(physicalPerson.Firstname, @"\s+", " ").Trim();
                        if (physicalPerson.Firstname != temp)
                            physicalPerson.Firstname = temp;
                    }
                    if (!String.IsNullOrWhiteSpace(physicalPerson.Middlename))
                    {
                        string temp = Regex.Replace(physicalPerson.Middlename, @"\s+", " ").Trim();
                        if (physicalPerson.Middlename != temp)
                            physicalPerson.Middlename = temp;
                    }
                    if (!String.IsNullOrWhiteSpace(physicalPerson.Surname))
                    {
                        physicalPerson.Surname = Regex.Replace(physicalPerson.Surname, @"\s+", " ").Trim();
                    }

                    uof.SaveChanges();
                }
                // The Id is read after the save. An exception anywhere in the block skips both the
                // save and this read, so createPersonId stays 0.
                createPersonId = physicalPerson.Id;
            }
            catch (Exception e)
            {
                // The message names the examinee as FirstName Name LastName, then adds the
                // exception text and a line break, so several messages can be joined.
                message = string.Format("Не удалось создать карточку по лицу {0} {1} {2}." + e.Message + Environment.NewLine, examinee.FirstName, examinee.Name, examinee.LastName);
            }
            return createPersonId;
        }

        public string ReplaceFIO(string field)
        {
            // Replaces eleven Latin capitals, one letter at a time, with the Cyrillic capitals
            // drawn the same. Example: Latin "CAT" comes back as Cyrillic С, А, Т. Lowercase Latin
            // letters and the other capitals pass through unchanged.
            return field.Replace("C", "С").Replace("A", "А").Replace("E", "Е").Replace("T", "Т")
                        .Replace("O", "О").Replace("P", "Р").Replace("H", "Н").Replace("K", "К")
                        .Replace("X", "Х").Replace("B", "В").Replace("M", "М");
        }

        public Address GetAddressByString(string address)
        {
            // Maps a comma-separated address to Address fields by position, skipping part 0. The
            // 11-part layout is zip, region, region district, city, city district, village,
            // street, house, building, apartment. A 12-part layout puts a rural settlement before
            // the village. Example: with 12 parts, part 6 goes to RuralSettlement and part 11 to
            // ApartmentNumber; with 11 parts, part 6 goes to Village and part 10 to
            // ApartmentNumber.
            Address createdAddress = new Address();
            string[] addressParts = new string[] { };
            // Exactly 11 parts are kept as they are. Any other count is split into at most 12, and
            // the 12th keeps the rest of the text, commas and all. Example: 14 parts become 11
            // single parts plus one holding the last three joined by commas.
            if (address.Split(',').Count() == 11)
                addressParts = address.Split(new char[] { ',' }, 11);
            else
                addressParts = address.Split(new char[] { ',' }, 12);
            // Fewer parts fill the 11-part layout as far as they go. Example: 8 parts stop at
            // Street.
            for (int i = 0; i < addressParts.Length; i++)
            {
                switch (i)
                {
                    case 0:
                        break;
                    case 1:
                        createdAddress.ZipCode = addressParts[i];
                        break;
                    case 2:
                        createdAddress.RegionName = addressParts[i];
                        // The region id comes from a lookup by the text with dots removed, while
                        // RegionName keeps the text as given. If nothing matches and the
                        // upper-cased text contains "МОСКОВСКАЯ", the region read by id 50 is used
                        // instead. Otherwise Region_Id stays unset.
                        if (!String.IsNullOrWhiteSpace(addressParts[i]))
                        {
                            string name = addressParts[i].Replace(".", "");
                            RegionDAO regionDao = new RegionDAO(_context);
                            Region region = regionDao.GetByName(name);
                            if (region != null)
                            {
                                createdAddress.Region_Id = region.Id;
                            }
                            else
                            {
                                if (addressParts[i] != null && addressParts[i].ToUpper().Contains("МОСКОВСКАЯ"))
                                {
                                    region = regionDao.Get(50);
                                }
                                if (region != null)
                                {
                                    createdAddress.Region_Id = region.Id;
                                }
                            }
                        }
                        break;
                    case 3:
                        createdAddress.RegionDistrict = addressParts[i];
                        break;
                    case 4:
                        createdAddress.City = addressParts[i];
                        break;
                    case 5:
                        createdAddress.CityDistrict = addressParts[i];
                        break;
                    case 6:
                        // The part count separates the two layouts for indices 6 to 10.
                        if (addressParts.Count() == 12)
                            createdAddress.RuralSettlement = addressParts[i];
                        else
                            createdAddress.Village = addressParts[i];
                        break;
                    case 7:
                        if (addressParts.Count() == 12)
                            createdAddress.Village = addressParts[i];
                        else
                            createdAddress.Street = addressParts[i];
                        break;
                    case 8:
                        if (addressParts.Count() == 12)
                            createdAddress.Street = addressParts[i];
                        else
                            createdAddress.HouseNumber = addressParts[i];
                        break;
                    case 9:
                        if (addressParts.Count() == 12)
                            createdAddress.HouseNumber = addressParts[i];
                        else
                            createdAddress.Building = addressParts[i];
                        break;
                    case 10:
                        if (addressParts.Count() == 12)
                            createdAddress.Building = addressParts[i];
                        else
                            createdAddress.ApartmentNumber = addressParts[i];
                        break;
                    case 11:
                        createdAddress.ApartmentNumber = addressParts[i];
                        break;
                    default:
                        throw new IndexOutOfRangeException("Превышено максимальное число пунктов в месте рождения.");
                }
            }

            return createdAddress;
        }

        /// <summary>
        /// Команда сохранения
        /// </summary>
        public ICommand CreatePersonAndCertificateCommand
        {
            // Each read builds a new RelayCommand that runs CreatePersonAndCertificate, the
            // form-by-form issue path.
            get { return new RelayCommand(CreatePersonAndCertificate); }
        }

        /// <summary>
        /// Команда сохранения
        /// </summary>
        public void CreatePersonAndCertificate1()
        {
            // Issues certificates for ticked examinees with no operation yet and saves each
            // operation itself rather than through the edit form. Before anything is saved, it
            // checks that the blanks after the chosen one exist for the whole tick count. The
            // first examinee gets the chosen blank and pouch 0 and replaces Model. Each later
            // examinee i gets blank Number + i and pouch i.
            string saveMessage = null;
            string message;
            string outMessage = string.Empty;
            // Needs at least one counted tick and a chosen blank. Otherwise only an information
            // message is shown.
            if (_countSelected > 0 && SpecialDocument != null)
            {
                listOnPrint = new List<CommonCertificateOperation>();
                List<OperationSpecialDocument> listOpSpecDoc = new List<OperationSpecialDocument>();
                string name = string.Empty;
                string performName = string.Empty;
                bool success = false;
                bool issued = false;
                try
                {
                    string errorMessage = "";
                    bool goContinue = true;
                    // Example: blank 000050 with 3 ticked checks 000051 and 000052; the chosen
                    // blank itself is already in the list. Any missing blank stops the whole issue
                    // and is added to errorMessage.
                    for (int i = 1; i < _countSelected; i++)
                    {
                        try
                        {
                            GetSpecialDocument(string.Format("{0} {1:000000}",
                                                             SpecialDocument.SpecialDocumentBlock.Serie,
                                                             SpecialDocument.Number.Value + i));
                        }
                        catch (NotImplementedException exception)
                        {
                            goContinue = false;
                            errorMessage += string.Format("\n {0}", exception.Message);
                        }
                    }

                    if (goContinue)
                    {
                        // Ticked examinees with an Operation_Id are left out. The blank and pouch
                        // of each remaining examinee follow its index in this list.
                        var examinees = new List<ExamineeExamView>();
                        foreach (ExamineeListBoxItem item in ExamineeListBox)
                        {
                            if (item.IsSelected)
                            {
                                if (!item.Examinee.Operation_Id.HasValue)
                                    examinees.Add(item.Examinee);
                            }
                        }
                        if (examinees.Count > 0)
                        {
                            // A statement with status code 4 is refused, as the message below
                            // says. It gets no operation, and its name goes into performName.
                            if (examinees[0].StatusCode != 4)
                            {
                                bool foundInCurrentInspectorate = true;
                                Exam exam = null;
                                Examinee examinee = null;
                                // Examinees from an institution are read by institution ids and
                                // Guid, others by local ids. Both the exam and the examinee record
                                // feed the protocol, education and medical fields below.
                                if (examinees[0].Institution_Guid != null &&
                                    examinees[0].InstitutionExam_Id != null)
                                {
                                    exam = GetDAO<ExamDAO>().GetByInstitutionId(
                                        examinees[0].InstitutionExam_Id.Value,
                                        examinees[0].Institution_Guid.Value);
                                    examinee =
                                        GetDAO<ExamineeDAO>().GetByInstitutionId(
                                            examinees[0].InstitutionExaminee_Id.Value,
                                            examinees[0].Institution_Guid.Value);
                                }
                                else
                                {
                                    exam =
                                        GetDAO<ExamDAO>().GetById(examinees[0].Exam_Id.Value);
                                    examinee =
                                        GetDAO<ExamineeDAO>().GetById(examinees[0].Examinee_Id.Value);
                                }
                                // name feeds the messages of the catch at the end of the method.
                                name = examinee.FirstName + " " + examinee.Name + " " + examinee.LastName;
                                if (examinees[0].Person_Id == null && examinee != null)
                                {
                                    // A card is searched by name, first name and birth date in
                                    // Current's inspectorate first. Only when that finds none is
                                    // every inspectorate searched.
                                    var listPersonView =
                                        GetDAO<PersonViewDAO>()
                                            .GetPersonByFIOAndBirthdate(examinee.Name, examinee.FirstName,
                                                                    examinee.BirthDate, null,
                                                                    Current.Inspectorate_Id);
                                    if (listPersonView.Count == 0)
                                    {
                                        listPersonView =
                                            GetDAO<PersonViewDAO>()
                                                .GetPersonByFIOAndBirthdateAllInspectorates(examinee.Name, examinee.FirstName,
                                                                    examinee.BirthDate, null);
                                        // foundInCurrentInspectorate false marks a match found outside the current
                                        // inspectorate, which must be confirmed by the user before
                                        // linking.
                                        foundInCurrentInspectorate = false;
                                    }
                                    // A single local match is linked without asking.
                                    if (listPersonView.Count == 1 & foundInCurrentInspectorate)
                                    {
                                        examinees[0].Person_Id =
                                            listPersonView.FirstOrDefault().Id;
                                    }
                                    else if (listPersonView.Count == 1 && !foundInCurrentInspectorate)
                                    {
                                        string foundPersonName = listPersonView[0].Surname + " " + listPersonView[0].Name + " " +
                                                       listPersonView[0].Middlename;
                                        // The question shows the inspectorate code of the match.
                                        // Answering No creates a new card from the examinee
                                        // instead.
                                        if (MdiManager.ShowMessage(
                                            string.Format("Лицо{0} найдено в инспекции {1}. Привязать?", foundPersonName, listPersonView[0].InspectorateCode),
                                            "Внимание!", MessageBoxButton.YesNo,
                                            MessageBoxImage.Question) == MessageBoxResult.Yes)
                                        {
                                            examinees[0].Person_Id =
                                            listPersonView.FirstOrDefault().Id;
                                        }
                                        else
                                        {
                                            listPersonView.RemoveAt(0);
                                            long personId = CreatePerson(examinee, out message);
                                            if (personId != 0)
                                            {
                                                PersonView personView = GetDAO<PersonViewDAO>().GetById(personId);
                                                if (null != personView)
                                                {
                                                    listPersonView.Add(personView);
                                                    examinees[0].Person_Id = personView.Id;
                                                }
                                            }
                                            else
                                            {
                                                outMessage += message + Environment.NewLine;
                                            }
                                        }
                                    }
                                    else if (listPersonView.Count > 1)
                                    {
                                        MdiManager.ShowMessage(
                                            "Найдено " + listPersonView.Count.ToString() +
                                            " лиц. Выберите нужное лицо или создайте новое.", "Внимание!",
                                            MessageBoxButton.OK,
                                            MessageBoxImage.Warning);
                                        long? createdId = null;
                                        // On several matches the user picks one in the dialog.
                                        // createdId stays null if the dialog is closed without a
                                        // choice.
                                        var foundPersonForm = new FoundPersonByExamineeExamWinForm(listPersonView, examinee);
                                        // The dialog reports a choice through GetPersonViewMethod,
                                        // which copies the picked PersonView's Id into createdId.
                                        foundPersonForm.GetPersonViewMethod = () =>
                                            {
                                                createdId = foundPersonForm.PersonView.Id;
                                            };
                                        foundPersonForm.ShowDialog();

                                        // If the dialog was closed without a choice, Person_Id
                                        // stays null and the issue step below is skipped.
                                        examinees[0].Person_Id = createdId;
                                    }
                                    else
                                    {
                                        // With no match anywhere, a new card is created. A failure
                                        // adds CreatePerson's message to outMessage and leaves
                                        // Person_Id null.
                                        long personId = CreatePerson(examinee, out message);
                                        if (personId != 0)
                                        {
                                            PersonView personView = GetDAO<PersonViewDAO>().GetById(personId);
                                            if (null != personView)
                                            {
                                                listPersonView.Add(personView);
                                                examinees[0].Person_Id = personView.Id;
                                            }
                                        }
                                        else
                                        {
                                            outMessage += message + Environment.NewLine;
                                        }
                                    }
                                }

                                // Person_Id is still null when the dialog was closed, card
                                // creation failed or the new card could not be read back. Only the
                                // creation failure leaves a message.
                                if (examinees[0].Person_Id != null)
                                {
                                    success = true;

                                    string issueReason = null;
                                    // The issue reason is read from the EPGU statement only when
                                    // Current.RegionCode is 50 and the examinee has a PGU id.
                                    // GetByPguId must then find a statement, because IssueReason
                                    // is read at once.
                                    if (Current.RegionCode == 50 && !string.IsNullOrEmpty(examinees[0].PguId))
                                    {
                                        issueReason = GetDAO<EPGUCertificateIssueStatementDAO>().GetByPguId(examinees[0].PguId).IssueReason;
                                    }

                                    // Starts as type 19, which gets the issue wording below. It
                                    // becomes 17, which gets the replacement wording, when the
                                    // person's number already has an active certificate.
                                    long operationType = 19;

                                    var certificateView = GetDAO<CommonCertificateOperationDAO>().GetActiveCertificateBeforeView(
                                                                                                                            GetDAO<PersonDAO>().GetNumber(examinees[0].Person_Id.Value),
                                                                                                                            true, true, null);

                                    if (certificateView != null)
                                    {
                                        operationType = 17;
                                    }

                                    long operationTypeId = operationType;

                                    // The form's own Model is dropped from the local context, and
                                    // this operation takes its place. Model.Id after the save is
                                    // therefore this operation's Id.
                                    GetDAO<CommonCertificateOperationDAO>().DeleteFromLocal(Model);
                                    CertificateIssueOperation operation = GetDAO<CertificateIssueOperationDAO>().Create();
                                    Model = operation;
                                    GetDAO<CertificateIssueOperationDAO>().Add(operation);
                                    operation.OperationType_Id = operationTypeId;
                                    operation.Inspector_Id = Current.Inspector_Id;

                                    // An EPGU issue reason wins. Otherwise each type gets its
                                    // fixed reason and closing text.
                                    if (operationTypeId == 19)
                                    {
                                        if (!string.IsNullOrEmpty(issueReason))
                                        {
                                            Model.ReasonIssued = issueReason;
                                        }
                                        else
                                        {
                                            Model.ReasonIssued = "В СВЯЗИ С ОКОНЧАНИЕМ ПОДГОТОВКИ";
                                        }
                                        Model.CertificateFinally =
                                            "выдать удостоверение п.37 «Правил допуска к управлению самоходными машинами…»";
                                    }
                                    else if (operationTypeId == 17)
                                    {
                                        if (!string.IsNullOrEmpty(issueReason))
                                        {
                                            Model.ReasonIssued = issueReason;
                                        }
                                        else
                                        {
                                            Model.ReasonIssued = "В СВЯЗИ С ОКОНЧАНИЕМ СРОКА ДЕЙСТВИЯ УДОСТОВЕРЕНИЯ";
                                        }
                                        Model.CertificateFinally =
                                            "заменить удостоверение п. 38 «Правил допуска к управлению самоходными машинами…»";
                                    }

                                    operation.Person_Id = examinees[0].Person_Id;
                                    operation.OperationDate = DateTime.Now;
                                    // Each operation is dated at the present time and ends ten
                                    // years later, the same rule the OperationDate setter applies.
                                    operation.EndDate = operation.OperationDate.Value.AddYears(10);

                                    // IsNational is set when the issue reason contains
                                    // "национального" in any letter case. With no reason it is
                                    // false.
                                    if (!string.IsNullOrEmpty(issueReason) && issueReason.ToLower().Contains("национального"))
                                    {
                                        operation.IsNational = true;
                                    }
                                    else
                                    {
                                        operation.IsNational = false;
                                    }

                                    // A replacement copies the flags, note and special notes from
                                    // the active certificate. Each flag there must have a value.
                                    if (operationTypeId == 17 && certificateView != null)
                                    {
                                        operation.AI = certificateView.AI.Value;
                                        operation.AII = certificateView.AII.Value;
                                        operation.AIII = certificateView.AIII.Value;
                                        operation.AIV = certificateView.AIV.Value;
                                        operation.B = certificateView.B.Value;
                                        operation.C = certificateView.C.Value;
                                        operation.D = certificateView.D.Value;
                                        operation.E = certificateView.E.Value;
                                        operation.F = certificateView.F.Value;
                                        operation.Note = certificateView.Note;
                                        operation.SpecialNotes = certificateView.SpecialNotes;
                                    }

                                    string typeExamNamesString = examinees[0].TypeExamNamesString;
                                    // These fields are filled only when both records were found.
                                    // The flags are replaced whenever TypeExamNamesString is not
                                    // empty, and SpecialNotes is cleared in every case, overriding
                                    // the values copied above.
                                    if (exam != null && examinee != null)
                                    {
                                        operation.EPGUStatement_Id = null;
                                        if (!String.IsNullOrEmpty(typeExamNamesString))
                                        {
                                            // Each category counts when its name is a whole entry of the list.
                                            var typeExamNames = typeExamNamesString.Split(',').Select(x => x.Trim()).ToList();
                                            operation.AI = typeExamNames.Contains("AI");
                                            operation.AII = typeExamNames.Contains("AII");
                                            operation.AIII = typeExamNames.Contains("AIII");
                                            operation.AIV = typeExamNames.Contains("AIV");

                                            // These five flags use a substring test instead:
                                            // "B(БЭ)" or "B(ЭМ)" anywhere in the text sets B.
                                            // Example: "AI, B(ЭМ)" sets AI and B and leaves the
                                            // others false.
                                            operation.B = typeExamNamesString.IndexOf("B(БЭ)") != -1 ||
                                                          typeExamNamesString.IndexOf("B(ЭМ)") != -1;
                                            operation.C = typeExamNamesString.IndexOf("C(БЭ)") != -1 ||
                                                          typeExamNamesString.IndexOf("C(ЭМ)") != -1;
                                            operation.D = typeExamNamesString.IndexOf("D(БЭ)") != -1 ||
                                                          typeExamNamesString.IndexOf("D(ЭМ)") != -1;
                                            operation.E = typeExamNamesString.IndexOf("E(БЭ)") != -1 ||
                                                          typeExamNamesString.IndexOf("E(ЭМ)") != -1;
                                            operation.F = typeExamNamesString.IndexOf("F(БЭ)") != -1 ||
                                                          typeExamNamesString.IndexOf("F(ЭМ)") != -1;
                                        }
                                        operation.SpecialNotes = "";
                                        operation.ExamProtocolDate = exam.ProtocolDate;
                                        // A local exam, with no Institution_Id, keeps only the
                                        // last five digits of its protocol number, without leading
                                        // zeros. Example: 1200345 becomes "345". An institution's
                                        // exam keeps the number's text as it is.
                                        operation.ExamProtocolNumber = exam.Institution_Id == null
                                                                           ? (Convert.ToInt64(exam.ProtocolNumber) % 100000)
                                                                                 .ToString()
                                                                           : exam.ProtocolNumber.ToString();
                                        // An education document is attached only when the examinee
                                        // has a document type name. Its number is the series, a
                                        // space and the number, and it is tied to the person and
                                        // Current's inspectorate.
                                        if (examinee.EducationDocumentTypeName != null)
                                        {
                                            var educationDocument = new EducationDocument
                                                                        {
                                                                            Type = examinee.EducationDocumentTypeName,
                                                                            IssueDate = examinee.EducationDate,
                                                                            Number =
                                                                                examinee.EducationDocumentSerie +
                                                                                " " +
                                                                                examinee.
                                                                                    EducationDocumentNumber,
                                                                            Issued = examinee.Institution,
                                                                            PhysicalPerson_Id = operation.Person_Id,
                                                                            Inspectorate_Id = Current.Inspectorate_Id
                                                                        };
                                            (operation as CertificateIssueOperation)
                                                .EducationDocumentCertificateIssueOperation.Add(
                                                    new EducationDocumentCertificateIssueOperation(
                                                        educationDocument,
                                                        operation as
                                                        CertificateIssueOperation));
                                        }
                                        operation.MedicalCertificateNumber = examinee.MedicalCertificateNumber;
                                        operation.MedicalCertificateIssued = examinee.MedicalCertificateIssued;
                                        operation.MedicalCertificateIssueDate = examinee.MedicalCertificateIssueDate;

                                        operation.PguId = examinees[0].PguId;

                                        //Добавляем значение в автозаполнение
                                        GetDAO<AutoCompleteDAO>().AddValue(ClientOptionManager.UseAutoCompleteInspector ? Current.Inspector_Id : (long?)null,
                                            operation.MedicalCertificateIssued,
                                            AutoCompleteTypeConsts.IssuedMedicalCertificate, true);
                                    }
                                    // Paid actions come after the person is known, because the
                                    // no-gostax check reads the person card.
                                    bool personHasNoGostax =
                                        GetDAO<PersonDAO>().HasNoGostax(examinees[0].Person_Id.Value);
                                    AddPaidAction(operation, personHasNoGostax);

                                    var pe = new OperationSpecialDocument
                                                 {
                                                     Operation = operation,
                                                     SpecialDocument = SpecialDocument,
                                                     SpecialDocumentType_Id =
                                                         PlatformSpecialDocumentTypeConsts.Certificate
                                                 };
                                    operation.OperationSpecialDocument =
                                        new Collection<OperationSpecialDocument>();
                                    operation.OperationSpecialDocument.Add(pe);
                                    listOpSpecDoc.Add(pe);
                                    if (IsIssueLamBag)
                                    {
                                        // With pouch issuing on, the first examinee takes the
                                        // first pouch of listLamBag.
                                        OperationSpecialDocument pe1 = new OperationSpecialDocument() { Operation = operation, SpecialDocument = listLamBag[0], SpecialDocumentType_Id = PlatformSpecialDocumentTypeConsts.LaminatingBag };
                                        operation.OperationSpecialDocument.Add(pe1);
                                        listOpSpecDoc.Add(pe1);
                                    }
                                    long createdPersonNumber = GetDAO<PersonDAO>().GetNumber(operation.Person_Id.Value);

                                    // Saves through Client with the person's number. saveMessage
                                    // is passed by reference and is added to outMessage after all
                                    // examinees.
                                    Client.SaveCertificateOperation(operation,
                                                             createdPersonNumber, false, ref saveMessage, true,
                                                             null, null, null);

                                    // Only a non-zero Model.Id after the save links the protocol
                                    // rows.
                                    if (Model.Id != 0)
                                    {
                                        //необходимо подставить в протоколы, ID операции Выдача
                                        using (UnitOfWork uof = new UnitOfWork())
                                        {
                                            // Every ExamineeExam row with this examinee's
                                            // password, institution exam and Guid gets the
                                            // operation id in a separate UnitOfWork. The view
                                            // row's Operation_Id is set as well, so Print finds it
                                            // without a reload.
                                            foreach (
                                                ExamineeExam item in
                                                    new ExamineeExamDAO(uof).GetByPassword(
                                                        examinees[0].ExamineePassword,
                                                        examinees[0].InstitutionExam_Id,
                                                        examinees[0].Institution_Guid))
                                            {
                                                item.Operation_Id = Model.Id;
                                            }
                                            uof.SaveChanges();
                                            examinees[0].Operation_Id = Model.Id;
                                            issued = true;
                                        }
                                    }

                                    // The GIS GMP payments for the PGU id are tied to the person,
                                    // and the operation joins listOnPrint, whether or not the save
                                    // produced an Id.
                                    GetDAO<GISGMPPaymentDAO>().SetPersonId(examinees[0].Person_Id.Value, examinees[0].PguId);
                                    listOnPrint.Add(Model);
                                }
                            }
                            else
                            {
                                // performName starts with the heading for refused statements.
                                // Later refusals in the loop below add one line each.
                                performName += string.Format("Выбранные заявления находяться в статусе \"Отказано\": {0} {1} {2}", Environment.NewLine + examinees[0].ExamineeFirstName, examinees[0].ExamineeName, examinees[0].ExamineeLastName);
                            }
                        }
                        // Later examinees go through the same steps with their own operation
                        // objects, and Model is not changed again. success is reset for each one,
                        // so the catch can tell a card failure from an issue failure.
                        for (int i = 1; i < examinees.Count; i++)
                        {
                            if (examinees[i].StatusCode != 4)
                            {
                                success = false;
                                bool foundInCurrentInspectorate = true;
                                Examinee examinee = null;
                                Exam exam = null;
                                if (examinees[i].Institution_Guid != null &&
                                    examinees[i].InstitutionExam_Id != null)
                                {
                                    examinee =
                                        GetDAO<ExamineeDAO>().GetByInstitutionId(
                                            examinees[i].InstitutionExaminee_Id.Value,
                                            examinees[i].Institution_Guid.Value);
                                    exam = GetDAO<ExamDAO>().GetByInstitutionId(examinees[i].InstitutionExam_Id.Value,
                                                                                examinees[i].Institution_Guid.Value);
                                }
                                else
                                {
                                    examinee = GetDAO<ExamineeDAO>().GetById(examinees[i].Examinee_Id.Value);
                                    exam = GetDAO<ExamDAO>().GetById(examinees[i].Exam_Id.Value);
                                }
                                // Same search as for the first examinee, including the question
                                // for a single match in another inspectorate and the dialog for
                                // several matches.
                                if (examinees[i].Person_Id == null && examinee != null)
                                {
                                    List<PersonView> listPersonView = GetDAO<PersonViewDAO>().GetPersonByFIOAndBirthdate(examinee.Name, examinee.FirstName, examinee.BirthDate, null, Current.Inspectorate_Id);
                                    if (listPersonView.Count == 0)
                                    {
                                        listPersonView = GetDAO<PersonViewDAO>()
                                                .GetPersonByFIOAndBirthdateAllInspectorates(examinee.Name, examinee.FirstName,
                                                                    examinee.BirthDate, null);
                                        foundInCurrentInspectorate = false;
                                    }
                                    if (listPersonView.Count == 1 & foundInCurrentInspectorate)
                                    {
                                        examinees[i].Person_Id = listPersonView.FirstOrDefault().Id;
                                    }
                                    else if (listPersonView.Count == 1 && !foundInCurrentInspectorate)
                                    {
                                        string foundPersonName = listPersonView[0].Surname + " " + listPersonView[0].Name + " " +
                                                        listPersonView[0].Middlename;
                                        if (MdiManager.ShowMessage(
                                            string.Format("Лицо{0} найдено в инспекции {1}. Привязать?", foundPersonName, listPersonView[0].InspectorateCode),
                                            "Внимание!", MessageBoxButton.YesNo,
                                            MessageBoxImage.Question) == MessageBoxResult.Yes)
                                        {
                                            examinees[i].Person_Id = listPersonView.FirstOrDefault().Id;
                                        }
                                        else
                                        {
                                            listPersonView.RemoveAt(0);
                                            long personId = CreatePerson(examinee, out message);
                                            if (personId != 0)
                                            {
                                                PersonView personView = GetDAO<PersonViewDAO>().GetById(personId);
                                                if (null != personView)
                                                {
                                                    listPersonView.Add(personView);
                                                    examinees[i].Person_Id = personView.Id;
                                                }
                                            }
                                            else
                                            {
                                                outMessage += message + Environment.NewLine;
                                            }
                                        }
                                    }
                                    else if (listPersonView.Count > 1)
                                    {
                                        MdiManager.ShowMessage(
                                            "Найдено " + listPersonView.Count.ToString() +
                                            " лиц. Выберите нужное лицо или создайте новое.", "Внимание!",
                                            MessageBoxButton.OK,
                                            MessageBoxImage.Warning);
                                        long? createdId = null;
                                        var foundPersonForm = new FoundPersonByExamineeExamWinForm(listPersonView, examinee);
                                        foundPersonForm.GetPersonViewMethod = () =>
                                        {
                                            createdId = foundPersonForm.PersonView.Id;
                                        };
                                        foundPersonForm.ShowDialog();

                                        examinees[i].Person_Id = createdId;
                                    }
                                    else
                                    {
                                        long personId = CreatePerson(examinee, out message);
                                        if (personId != 0)
                                        {
                                            PersonView personView = GetDAO<PersonViewDAO>().GetById(personId);
                                            if (personView != null)
                                            {
                                                listPersonView.Add(personView);
                                                examinees[i].Person_Id = personView.Id;
                                            }
                                        }
                                        else
                                        {
                                            outMessage += message + Environment.NewLine;
                                        }
                                    }
                                }
                                if (examinees[i].Person_Id != null)
                                {
                                    success = true;

                                    string issueReason = null;
                                    if (Current.RegionCode == 50 && !string.IsNullOrEmpty(examinees[i].PguId))
                                    {
                                        issueReason = GetDAO<EPGUCertificateIssueStatementDAO>().GetByPguId(examinees[i].PguId).IssueReason;
                                    }

                                    // Same type rule as for the first examinee: 19, or 17 when an
                                    // active certificate exists.
                                    long operationTypeId = 19;

                                    var certificateView = GetDAO<CommonCertificateOperationDAO>().GetActiveCertificateBeforeView(
                                                                                                                            GetDAO<PersonDAO>().GetNumber(examinees[i].Person_Id.Value),
                                                                                                                            true, true, null);

                                    if (certificateView != null)
                                    {
                                        operationTypeId = 17;
                                    }

                                    // This operation never goes into Model, so its fields are set
                                    // on operation directly. The first examinee's code sets them
                                    // through Model, which then pointed to the same object.
                                    CertificateIssueOperation operation = GetDAO<CertificateIssueOperationDAO>().Create();
                                    GetDAO<CertificateIssueOperationDAO>().Add(operation);
                                    operation.OperationType_Id = operationTypeId;
                                    operation.Inspector_Id = Current.Inspector_Id;

                                    if (operationTypeId == 19)
                                    {
                                        if (!string.IsNullOrEmpty(issueReason))
                                        {
                                            operation.ReasonIssued = issueReason;
                                        }
                                        else
                                        {
                                            operation.ReasonIssued = "В СВЯЗИ С ОКОНЧАНИЕМ ПОДГОТОВКИ";
                                        }
                                        operation.CertificateFinally =
                                            "выдать удостоверение п.37 «Правил допуска к управлению самоходными машинами…»";
                                    }
                                    else if (operationTypeId == 17)
                                    {
                                        if (!string.IsNullOrEmpty(issueReason))
                                        {
                                            operation.ReasonIssued = issueReason;
                                        }
                                        else
                                        {
                                            operation.ReasonIssued = "В СВЯЗИ С ОКОНЧАНИЕМ СРОКА ДЕЙСТВИЯ УДОСТОВЕРЕНИЯ";
                                        }
                                        operation.CertificateFinally =
                                            "заменить удостоверение п. 38 «Правил допуска к управлению самоходными машинами…»";
                                    }

                                    operation.Person_Id = examinees[i].Person_Id;
                                    operation.OperationDate = DateTime.Now;
                                    operation.EndDate = operation.OperationDate.Value.AddYears(10);

                                    if (!string.IsNullOrEmpty(issueReason) && issueReason.ToLower().Contains("национального"))
                                    {
                                        operation.IsNational = true;
                                    }
                                    else
                                    {
                                        operation.IsNational = false;
                                    }

                                    if (operationTypeId == 17 && certificateView != null)
                                    {
                                        operation.AI = certificateView.AI.Value;
                                        operation.AII = certificateView.AII.Value;
                                        operation.AIII = certificateView.AIII.Value;
                                        operation.AIV = certificateView.AIV.Value;
                                        operation.B = certificateView.B.Value;
                                        operation.C = certificateView.C.Value;
                                        operation.D = certificateView.D.Value;
                                        operation.E = certificateView.E.Value;
                                        operation.F = certificateView.F.Value;
                                        operation.Note = certificateView.Note;
                                        operation.SpecialNotes = certificateView.SpecialNotes;
                                    }

                                    // Flags, protocol number, education document and medical data
                                    // are filled the same way as for the first examinee.
                                    string typeExamNamesString = examinees[i].TypeExamNamesString;
                                    if (exam != null && examinee != null)
                                    {
                                        operation.EPGUStatement_Id = null;
                                        if (!String.IsNullOrEmpty(typeExamNamesString))
                                        {
                                            var typeExamNames = typeExamNamesString.Split(',').Select(x => x.Trim()).ToList();
                                            operation.AI = typeExamNames.Contains("AI");
                                            operation.AII = typeExamNames.Contains("AII");
                                            operation.AIII = typeExamNames.Contains("AIII");
                                            operation.AIV = typeExamNames.Contains("AIV");
                                            operation.B = typeExamNamesString.IndexOf("B(БЭ)") != -1 ||
                                                          typeExamNamesString.IndexOf("B(ЭМ)") != -1;
                                            operation.C = typeExamNamesString.IndexOf("C(БЭ)") != -1 ||
                                                          typeExamNamesString.IndexOf("C(ЭМ)") != -1;
                                            operation.D = typeExamNamesString.IndexOf("D(БЭ)") != -1 ||
                                                          typeExamNamesString.IndexOf("D(ЭМ)") != -1;
                                            operation.E = typeExamNamesString.IndexOf("E(БЭ)") != -1 ||
                                                          typeExamNamesString.IndexOf("E(ЭМ)") != -1;
                                            operation.F = typeExamNamesString.IndexOf("F(БЭ)") != -1 ||
                                                          typeExamNamesString.IndexOf("F(ЭМ)") != -1;
                                        }
                                        operation.SpecialNotes = "";
                                        operation.ExamProtocolDate = exam.ProtocolDate;
                                        operation.ExamProtocolNumber = exam.Institution_Id == null
                                                   ? (Convert.ToInt64(exam.ProtocolNumber) % 100000).ToString()
                                                   : exam.ProtocolNumber.ToString();
                                        if (examinee.EducationDocumentTypeName != null)
                                        {
                                            var educationDocument = new EducationDocument
                                            {
                                                Type = examinee.EducationDocumentTypeName,
                                                IssueDate = examinee.EducationDate,
                                                Number = examinee.EducationDocumentSerie + " " + examinee.EducationDocumentNumber,
                                                Issued = examinee.Institution,
                                                PhysicalPerson_Id = operation.Person_Id,
                                                Inspectorate_Id = Current.Inspectorate_Id
                                            };
                                            operation.EducationDocumentCertificateIssueOperation.Add(
                                                    new EducationDocumentCertificateIssueOperation(
                                                        educationDocument,
                                                        operation as
                                                        CertificateIssueOperation));
                                        }
                                        operation.MedicalCertificateNumber = examinee.MedicalCertificateNumber;
                                        operation.MedicalCertificateIssued = examinee.MedicalCertificateIssued;
                                        operation.MedicalCertificateIssueDate = examinee.MedicalCertificateIssueDate;

                                        operation.PguId = examinees[i].PguId;

                                        //Добавляем значение в автозаполнение
                                        GetDAO<AutoCompleteDAO>().AddValue(ClientOptionManager.UseAutoCompleteInspector ? Current.Inspector_Id : (long?)null,
                                            operation.MedicalCertificateIssued,
                                            AutoCompleteTypeConsts.IssuedMedicalCertificate, true);
                                    }
                                    bool personHasNoGostax = GetDAO<PersonDAO>().HasNoGostax(examinees[i].Person_Id.Value);
                                    AddPaidAction(operation, personHasNoGostax);

                                    // Blank i is looked up by number from the chosen blank. The
                                    // check at the start covered numbers up to Number +
                                    // _countSelected - 1.
                                    var pe =
                                        new OperationSpecialDocument
                                        {
                                            SpecialDocument =
                                                GetSpecialDocument(
                                                    string.Format("{0} {1:000000}",
                                                                  SpecialDocument.SpecialDocumentBlock.Serie,
                                                                  SpecialDocument.Number.Value + i)),
                                            SpecialDocumentType_Id = PlatformSpecialDocumentTypeConsts.Certificate,
                                            Operation = operation
                                        };

                                    listOpSpecDoc.Add(pe);
                                    operation.OperationSpecialDocument =
                                        new Collection<OperationSpecialDocument>();
                                    operation.OperationSpecialDocument.Add(pe);
                                    if (IsIssueLamBag)
                                    {
                                        // listLamBag is indexed by position in the examinee list.
                                        // SelectExaminee and turning IsIssueLamBag on keep the
                                        // selection within the pouches on hand, so the list has at
                                        // least as many pouches as selected examinees.
                                        OperationSpecialDocument pe1 = new OperationSpecialDocument() { Operation = operation, SpecialDocument = listLamBag[i], SpecialDocumentType_Id = PlatformSpecialDocumentTypeConsts.LaminatingBag };
                                        operation.OperationSpecialDocument.Add(pe1);
                                        listOpSpecDoc.Add(pe1);
                                    }
                                    // Saved through Client like the first operation. saveMessage
                                    // is the same variable for every save in the batch.
                                    long createdPersonNumber = GetDAO<PersonDAO>().GetNumber(operation.Person_Id.Value);

                                    Client.SaveCertificateOperation(operation,
                                                             createdPersonNumber, false, ref saveMessage, true,
                                                             null, null, null);

                                    // Linked by operation.Id, because Model still holds the first
                                    // examinee's operation.
                                    if (operation.Id != 0)
                                    {
                                        using (UnitOfWork uof = new UnitOfWork())
                                        {
                                            foreach (
                                                ExamineeExam item in
                                                    new ExamineeExamDAO(uof).GetByPassword(
                                                        examinees[i].ExamineePassword,
                                                        examinees[i].InstitutionExam_Id,
                                                        examinees[i].Institution_Guid))
                                            {
                                                item.Operation_Id = operation.Id;
                                            }
                                            uof.SaveChanges();
                                            examinees[i].Operation_Id = operation.Id;
                                            issued = true;
                                        }
                                    }

                                    GetDAO<GISGMPPaymentDAO>().SetPersonId(examinees[i].Person_Id.Value, examinees[i].PguId);
                                    listOnPrint.Add(operation);
                                }
                            }
                            else
                            {
                                // The first refused name brings the heading, and later ones add a
                                // line each.
                                if (!string.IsNullOrEmpty(performName))
                                {
                                    performName += string.Format("{0} {1} {2}", Environment.NewLine + examinees[i].ExamineeFirstName, examinees[i].ExamineeName, examinees[i].ExamineeLastName);
                                }
                                else
                                {
                                    performName += string.Format("Выбранные заявления находяться в статусе \"Отказано\": {0} {1} {2}", Environment.NewLine + examinees[i].ExamineeFirstName, examinees[i].ExamineeName, examinees[i].ExamineeLastName);
                                }
                            }
                        }
                    }
                    else
                    {
                        // A missing blank stops the whole issue before anything is saved. Only the
                        // list of missing blanks is shown.
                        _view.ShowMessage(errorMessage, MessageBoxButton.OK, MessageBoxImage.Warning);
                    }

                    // Refused statements are named together with the request to exclude them from
                    // the protocol.
                    if (!string.IsNullOrEmpty(performName))
                    {
                        _view.ShowMessage(string.Format("{0}.{1}Исключите эти заявления из протокола", performName, Environment.NewLine), MessageBoxButton.OK,
                                      MessageBoxImage.Warning);
                    }

                    // Card-creation and save failures are shown together at the end. Those examinees got
                    // no operation, while the others in the batch did.
                    outMessage += saveMessage;
                    if (!string.IsNullOrWhiteSpace(outMessage))
                    {
                        _view.ShowMessage(string.Concat("Произошла ошибка: ", Environment.NewLine, outMessage),
                                              MessageBoxButton.OK, MessageBoxImage.Warning);
                    }

                    // The list is refreshed and success is reported only when an operation was saved,
                    // no examinee was refused and no card creation or save failed.
                    if (issued && string.IsNullOrEmpty(performName) && string.IsNullOrWhiteSpace(outMessage))
                    {
                        RefreshCollection();
                        _view.ShowMessage("Удостоверения выданы.", MessageBoxButton.OK, MessageBoxImage.Information);
                    }
                }
                catch (Exception exception)
                {
                    // Any exception ends the whole batch, and nothing here undoes operations saved
                    // before it. success decides which wording the message uses: the issue wording
                    // or the card-creation wording.
                    if (success)
                        _view.ShowMessage(
                            "При выдаче удостоверения экзаменуемому " + name + " произошла ошибка! " +
                            ExceptionHelper.GetFullMessage(exception), MessageBoxButton.OK,
                            MessageBoxImage.Warning);
                    else
                        _view.ShowMessage(
                    "При создании карточки лица по экзаменуемому " + name + " произошла ошибка! " +
                    ExceptionHelper.GetFullMessage(exception), MessageBoxButton.OK,
                    MessageBoxImage.Warning);
                }
            }
            else
            {
                _view.ShowMessage("Не выбраны экзаменуемые или бланки спецпродукции.", MessageBoxButton.OK,
                                  MessageBoxImage.Information);
            }
        }

        /// <summary>
        /// Команда сохранения
        /// </summary>
        public void CreatePersonAndCertificate()
        {
            // Issues certificates one examinee at a time through
            // CommonCertificateIssueEditWinForm; this is the path the save command runs. A refused
            // statement is only listed, and an examinee with an operation is offered the chance to
            // open it. Any other examinee has a person chosen in the found-person dialog and then
            // gets a prefilled issue form. Answering No to the not-passed question returns at
            // once, skipping the closing messages and the reload.
            var examinees = new List<ExamineeExamView>();
            bool skipChecking;
            string outMessage;
            foreach (ExamineeListBoxItem item in ExamineeListBox)
            {
                if (item.IsSelected)
                {
                    examinees.Add(item.Examinee);
                }
            }
            skipChecking = false;
            outMessage = string.Empty;
            bool issued = false;
            // examinees holds every ticked examinee, with or without an operation, unlike in
            // CreatePersonAndCertificate1.
            foreach (ExamineeExamView examinee in examinees)
            {
                if (skipChecking)
                {
                    break;
                }
                if (examinee.StatusCode != 4)
                {
                    if (!examinee.Operation_Id.HasValue)
                    {
                        // A PassedString containing "Не сдан" asks before going on.
                        if (examinee.PassedString.IndexOf("Не сдан") != -1 && _view.ShowMessage(
                            "Данный экзамен не был сдан, продолжить создание?",
                            MessageBoxButton.YesNo, MessageBoxImage.Warning) == MessageBoxResult.No)
                        {
                            return;
                        }

                        // NotPassed is shortened: " (Безопасная эксплуатация)" becomes "(БЭ)" and
                        // " (Эксплуатация машин)" becomes "(ЭМ)", the same forms
                        // CreatePersonAndCertificate1 searches for. Example: "B (Эксплуатация
                        // машин)" becomes "B(ЭМ)".
                        string notPassed = examinee.NotPassed != null ? examinee.NotPassed.Replace(" (Безопасная эксплуатация)", "(БЭ)").Replace(" (Эксплуатация машин)", "(ЭМ)") : "";
                        string typeExamNamesString = examinee.TypeExamNamesString;

                        string issueReason = null;
                        if (Current.RegionCode == 50 && !string.IsNullOrEmpty(examinee.PguId))
                        {
                            issueReason = GetDAO<EPGUCertificateIssueStatementDAO>().GetByPguId(examinee.PguId).IssueReason;
                        }

                        Exam exam = null;
                        Examinee examineeRecord = null;
                        // Institution examinees are read by institution ids and Guid, local ones
                        // by Exam_Id and Examinee_Id. InstitutionExaminee_Id must have a value
                        // whenever the Guid and InstitutionExam_Id do.
                        if (examinee.Institution_Guid != null &&
                            examinee.InstitutionExam_Id != null)
                        {
                            exam = GetDAO<ExamDAO>().GetByInstitutionId(
                                examinee.InstitutionExam_Id.Value,
                                examinee.Institution_Guid.Value);
                            examineeRecord =
                                GetDAO<ExamineeDAO>().GetByInstitutionId(
                                    examinee.InstitutionExaminee_Id.Value,
                                    examinee.Institution_Guid.Value);
                        }
                        else
                        {
                            exam =
                                GetDAO<ExamDAO>().GetById(examinee.Exam_Id.Value);
                            examineeRecord =
                                GetDAO<ExamineeDAO>().GetById(examinee.Examinee_Id.Value);
                        }

                        // Type 19 unless the chosen person already has an active certificate, in
                        // which case 17. This is the same rule as in CreatePersonAndCertificate1,
                        // but decided after the dialog.
                        long operationType = 19;
                        var createData = new object[] { };
                        long chosenPersonId = 0;

                        // examineeRecord is dereferenced without a null check, so the examinee must exist under
                        // one of the two lookups.
                        var listPersonView = GetDAO<PersonViewDAO>().GetPersonByFIOAndBirthdate(examineeRecord.Name, examineeRecord.FirstName,
                                                                    examineeRecord.BirthDate, null, Current.Inspectorate_Id);

                        // Nothing in the current inspectorate widens the search to all of them.
                        // The dialog below opens with whatever was found, possibly nothing.
                        if (listPersonView.Count == 0)
                        {
                            listPersonView = GetDAO<PersonViewDAO>()
                                                .GetPersonByFIOAndBirthdateAllInspectorates(examineeRecord.Name, examineeRecord.FirstName,
                                                                    examineeRecord.BirthDate, null);
                        }

                        //Выбор и создание лица
                        string pguStatementId =
                                    GetDAO<ExamineeExamDAO>().GetPguId(examineeRecord.Id, examineeRecord.Institution_Id,
                                                                examineeRecord.Institution_Guid);

                        // When the protocol rows carry a PGU id, its EPGU statement is passed to
                        // the dialog along with the matches.
                        EPGUCertificateIssueStatement epguStatement = null;
                        if (!string.IsNullOrEmpty(pguStatementId))
                        {
                            epguStatement =
                                    GetDAO<EPGUCertificateIssueStatementDAO>().GetByPguId(pguStatementId);
                        }

                        // The dialog opens even with no match. chosenPersonId changes only when
                        // the form calls GetPersonViewMethod.
                        var foundPersonForm = new FoundPersonByExamineeExamWinForm(listPersonView, examineeRecord, epguStatement, true);
                        foundPersonForm.GetPersonViewMethod = () =>
                        {
                            chosenPersonId = foundPersonForm.PersonView.Id;
                        };
                        foundPersonForm.ShowDialog();

                        // The active certificate is looked up by the chosen person's Number, which
                        // must have a value.
                        if(operationType==19 && foundPersonForm.PersonView!=null)
                        {
                            var activeCertificate = GetDAO<CommonCertificateOperationDAO>().GetActiveCertificateBeforeView(
                                                                                                                            foundPersonForm.PersonView.Number.Value,
                                                                                                                            true, true, null);
                            if(activeCertificate != null)
                            {
                                operationType = 17;
                            }
                        }

                        // createData is the form's argument list: person id, certificate kind,
                        // operation type, false, the exam data packed as its own array, true and
                        // false. When Current.RegionCode is 50, the PGU statement id is appended
                        // as an eighth item.
                        if (Current.RegionCode == 50)
                        {
                            createData = new object[]
                                {
                                    chosenPersonId, TypeCertificate.CommonCertificate, operationType,
                                    false, new object[] {typeExamNamesString, exam, examineeRecord, issueReason, notPassed}, true, false, pguStatementId
                                };
                        }
                        else
                        {
                            createData = new object[]
                                {
                                    chosenPersonId, TypeCertificate.CommonCertificate, operationType,
                                    false, new object[] {typeExamNamesString, exam, examineeRecord, issueReason, notPassed}, true, false
                                };
                        }

                        var formCreate = new CommonCertificateIssueEditWinForm();

                        if (chosenPersonId != 0)
                        {
                            // The form runs only for a chosen person, in CreateCopy mode, with
                            // null item and properties and createData last.
                            formCreate.Execute(ExecuteType.CreateCopy, null, null, createData);
                        }
                        //Если описание создано
                        if (formCreate.GetCreatedId() != 0)
                        {
                            // The new operation's id goes to every protocol row sharing the
                            // examinee's password, institution exam and Guid. The view row is not
                            // updated here; the reload at the end brings the change in.
                            using (UnitOfWork uof = new UnitOfWork())
                            {
                                foreach (
                                    ExamineeExam item in
                                        new ExamineeExamDAO(uof).GetByPassword(examinee.ExamineePassword,
                                                                               examinee.InstitutionExam_Id,
                                                                               examinee.Institution_Guid))
                                {
                                    item.Operation_Id = formCreate.GetCreatedId();
                                }
                                uof.SaveChanges();
                            }
                            issued = true;
                        }
                        else
                        {
                            // Yes sets skipChecking, which ends the loop before the next examinee.
                            // The closing messages and the reload still run.
                            if (_view.ShowMessage("Отменить выдачу удостоверения для оставшихся экзаменуемых?",
                                                  MessageBoxButton.YesNo, MessageBoxImage.Warning) == MessageBoxResult.Yes)
                            {
                                skipChecking = true;
                            }
                        }
                    }
                    else
                    {
                        // For an examinee with an operation, the user may open it in Open mode;
                        // the argument list carries the examinee's Id.
                        object[] openData = new object[] { };
                        if (_view.ShowMessage("По данному заявлению уже выполнена операция. Хотите открыть ее?",
                                              MessageBoxButton.YesNo, MessageBoxImage.Warning) ==
                            MessageBoxResult.Yes)
                        {
                            var formOpen = new CommonCertificateIssueEditWinForm();
                            openData = new object[]
                                {
                                    null, TypeCertificate.CommonCertificate, null,
                                    false, examinee.Id, true, false
                                };
                            formOpen.Execute(ExecuteType.Open,
                                         GetDAO<CommonCertificateOperationDAO>()
                                             .GetById(examinee.Operation_Id.Value), null, openData);
                        }
                    }
                }
                else
                {
                    if (!string.IsNullOrEmpty(outMessage))
                    {
                        outMessage += string.Format("{0} {1} {2}", Environment.NewLine + examinee.ExamineeFirstName, examinee.ExamineeName, examinee.ExamineeLastName);
                    }
                    else
                    {
                        outMessage += string.Format("Выбранные заявления находяться в статусе \"Отказано\": {0} {1} {2}", Environment.NewLine + examinee.ExamineeFirstName, examinee.ExamineeName, examinee.ExamineeLastName);
                    }
                }
            }
            // The list of refused names takes the place of the success message.
            if (!string.IsNullOrEmpty(outMessage))
            {
                _view.ShowMessage(string.Format("{0}.{1}Исключите эти заявления из протокола", outMessage, Environment.NewLine),
                    MessageBoxButton.OK,
                    MessageBoxImage.Warning);
            }
            else if (issued)
            {
                _view.ShowMessage("Удостоверения выданы.", MessageBoxButton.OK, MessageBoxImage.Information);
            }
            // Runs on every path except the early return: it clears the ticks and reloads the
            // examinees, pouches and blanks.
            RefreshCollection();
        }

        /// <summary>
        /// Создание операции приёма экзамена
        /// </summary>
        public void CreateOperationExam()
        {
            // Creates an ExamComplex operation through OperationEditWinForm for each ticked
            // examinee. The person card comes from Person_Id or is chosen in the found-person
            // dialog, and examinees left without a card are named at the end. The GIS GMP charges
            // of the PGU statement set the exam-part flags, and a created operation's id goes to
            // OperationExam_Id of the protocol rows.
            var examinees = new List<ExamineeExamView>();

            foreach (ExamineeListBoxItem item in ExamineeListBox)
            {
                if (item.IsSelected)
                {
                    examinees.Add(item.Examinee);
                }
            }

            OperationDAO operationDao = GetDAO<OperationDAO>();
            bool cancelRemaining = false;

            string message = string.Empty;
            foreach (ExamineeExamView examinee in examinees)
            {
                if (cancelRemaining)
                {
                    break;
                }

                string pguStatementId =
                                    GetDAO<ExamineeExamDAO>().GetPguId(examinee.Examinee_Id, examinee.InstitutionExaminee_Id,
                                                                examinee.Institution_Guid);
                PersonView personView = null;
                // An examinee already linked to a card skips the dialog and uses that card.
                if (examinee.Person_Id == null)
                {
                    Examinee examineeRecord = null;
                    if (examinee.Institution_Guid != null &&
                        examinee.InstitutionExam_Id != null)
                    {
                        examineeRecord =
                            GetDAO<ExamineeDAO>().GetByInstitutionId(
                                examinee.InstitutionExaminee_Id.Value,
                                examinee.Institution_Guid.Value);
                    }
                    else
                    {
                        examineeRecord =
                            GetDAO<ExamineeDAO>().GetById(examinee.Examinee_Id.Value);
                    }

                    long chosenPersonId = 0;

                    // Same search order as the issue paths: Current's inspectorate first, then
                    // every inspectorate when nothing is found.
                    var listPersonView = GetDAO<PersonViewDAO>().GetPersonByFIOAndBirthdate(examineeRecord.Name, examineeRecord.FirstName,
                                                                examineeRecord.BirthDate, null, Current.Inspectorate_Id);
                    if (listPersonView.Count == 0)
                    {
                        listPersonView = GetDAO<PersonViewDAO>()
                                                .GetPersonByFIOAndBirthdateAllInspectorates(examineeRecord.Name, examineeRecord.FirstName,
                                                                    examineeRecord.BirthDate, null);
                    }
                    EPGUCertificateIssueStatement epguStatement = null;
                    if (!string.IsNullOrEmpty(pguStatementId))
                    {
                        epguStatement =
                                GetDAO<EPGUCertificateIssueStatementDAO>().GetByPguId(pguStatementId);
                    }

                    var foundPersonForm = new FoundPersonByExamineeExamWinForm(listPersonView, examineeRecord, epguStatement, true);
                    foundPersonForm.GetPersonViewMethod = () =>
                    {
                        chosenPersonId = foundPersonForm.PersonView.Id;
                    };
                    foundPersonForm.ShowDialog();

                    // If the dialog was closed without a choice, chosenPersonId is 0 and GetById finds
                    // nothing: the examinee is named in the warning at the end.
                    personView = GetDAO<PersonViewDAO>().GetById(chosenPersonId);
                    if (personView == null)
                    {
                        message += string.Format("{0} {1} {2}{3}", examinee.ExamineeFirstName, examinee.ExamineeName, examinee.ExamineeLastName, Environment.NewLine);
                        continue;
                    }
                }
                else
                {
                    personView =
                        GetDAO<PersonViewDAO>().GetById(examinee.Person_Id.Value);
                }

                bool operationTypeExistCheck = false;
                bool isTheory = false;
                bool isPDD = false;
                bool isCDO = false;

                List<GISGMPCharge> gisgmpCharges = new List<GISGMPCharge>();

                // Without a PGU id the charge list stays empty, and all three flags stay false.
                if (!string.IsNullOrEmpty(pguStatementId))
                {
                    gisgmpCharges = GetDAO<GISGMPChargeDAO>().GetByPguId(pguStatementId);
                }

                // Each charge whose SrvCode equals one of the three constants turns on its flag;
                // other charges change nothing. Example: charges with the theory and practice
                // codes give isTheory and isCDO true and isPDD false.
                foreach (GISGMPCharge charge in gisgmpCharges)
                {
                    if (charge.SrvCode == ServiceCodeTheory)
                    {
                        isTheory = true;
                    }
                    if (charge.SrvCode == ServiceCodePDD)
                    {
                        isPDD = true;
                    }
                    if (charge.SrvCode == ServiceCodePractice)
                    {
                        isCDO = true;
                    }
                }

                // An ExamComplex operation for this person within the week leads to a question.
                // Answering No skips this examinee without asking whether to cancel the rest.
                if (operationDao.GetOperationByPersonAndTypeOperationForWeek(personView.Id, PlatformOperationTypeConsts.ExamComplex) != null)
                {
                    operationTypeExistCheck = true;
                }

                if (operationTypeExistCheck)
                {
                    if (operationTypeExistCheck)
                    {
                        if (_view.ShowMessage("В течение недели операция \"Приём экзамена\" уже проводилась по данному лицу. Продолжить?", MessageBoxButton.YesNo, MessageBoxImage.Warning) == MessageBoxResult.No)
                        {
                            continue;
                        }
                    }
                }

                var formCreate = new OperationEditWinForm();
                // The argument order is operation type, the three flags, then the person view.
                formCreate.Execute(ExecuteType.Create, null, null, new object[] { PlatformOperationTypeConsts.ExamComplex, isTheory, isPDD, isCDO, personView });
                // A created operation's id goes to OperationExam_Id of each protocol row with the
                // same password, institution exam and Guid. Operation_Id, which holds the
                // certificate link, is not touched.
                if (formCreate.GetCreatedId() != 0)
                {
                    using (UnitOfWork uof = new UnitOfWork())
                    {
                        foreach (
                            ExamineeExam item in
                                new ExamineeExamDAO(uof).GetByPassword(examinee.ExamineePassword,
                                                                       examinee.InstitutionExam_Id,
                                                                       examinee.Institution_Guid))
                        {
                            item.OperationExam_Id = formCreate.GetCreatedId();
                        }
                        uof.SaveChanges();
                    }
                }
                else
                {
                    // A form closed without creating an operation asks whether to stop. Yes breaks
                    // the loop before the next examinee.
                    if (_view.ShowMessage("Отменить операцию Приём экзамена для оставшихся экзаменуемых?", MessageBoxButton.YesNo, MessageBoxImage.Warning) == MessageBoxResult.Yes)
                    {
                        cancelRemaining = true;
                    }
                }
            }
            // Examinees skipped for lack of a card are listed one per line.
            if (!string.IsNullOrEmpty(message))
            {
                _view.ShowMessage(string.Format("Создание операции невозможна для экзаменуемого(ых), отсутсвует карточка лица:{0}", Environment.NewLine + message),
                        MessageBoxButton.OK,
                        MessageBoxImage.Warning);
            }
            // The reload clears the ticks, so the counters and pouches start again from zero.
            RefreshCollection();
        }
        /// <summary>
        ///   Печать удостоверения
        /// </summary>
        public virtual ICommand PrintCertificateCommand
        {
            // Each read builds a new RelayCommand running Print.
            get { return new RelayCommand(Print); }
        }
        public void Print()
        {
            // Prints only when every ticked examinee has an operation; any ticked examinee without
            // one stops printing, and those names are shown instead. With nothing ticked,
            // listOnPrint becomes empty, GetView returns no rows and Excel is not opened.
            string namesWithoutCertificate = string.Empty;
            string operationIds = string.Empty;
            foreach (ExamineeListBoxItem examinee in ExamineeListBox.Where(x => x.IsSelected))
            {
                if (examinee.Examinee.Operation_Id.HasValue)
                {
                    operationIds = operationIds + examinee.Examinee.Operation_Id + ",";
                }
                else
                {
                    namesWithoutCertificate += string.Format("{0} {1} {2}", examinee.Examinee.ExamineeFirstName,
                                              examinee.Examinee.ExamineeName, examinee.Examinee.ExamineeLastName);
                }
            }
            if (string.IsNullOrEmpty(namesWithoutCertificate))
            {
                if (!string.IsNullOrEmpty(operationIds))
                {
                    // The ids are joined with commas and the trailing comma is cut, so "12,15," is
                    // sent as "12,15". listOnPrint is replaced, so only ticked examinees'
                    // operations print.
                    listOnPrint = new CommonCertificateOperationDAO(new UnitOfWork()).GetForExamineeExam(operationIds.Substring(0, operationIds.LastIndexOf(",")));
                }
                else
                {
                    listOnPrint = new List<CommonCertificateOperation>();
                }
                List<CertificateForPrintView> views = GetView();

                if (views.Count > 0)
                {
                    PrintCertificate(views);
                }
            }
            else
            {
                _view.ShowMessage(string.Format("У экзаменуемого(ых) отсутствует удостоверение: {0}", namesWithoutCertificate),
                                         MessageBoxButton.OK, MessageBoxImage.Hand);
            }
        }
        public void PrintCertificate(List<CertificateForPrintView> list)
        {
            // Each certificate gets its own block of rows on sheet 1 of the
            // PrintCertificateOnGroupNew template. Block i starts at row i*k+1, where k is 73
            // minus CountRowRemoveMoving. Example: with an offset of 0, the second certificate
            // starts at row 74 and the third at row 147.
            int k = 73 + CountRowRemoveMoving * (-1);
            object excelApp = null;
            object workbook = null;
            object sheet = null;
            object savedReferenceStyle = null;
            //Открываем приложение Excel
            excelApp = ExcelHelper.OpenWorkbook();
            if (excelApp != null)
            {
                // The reference style is saved only when Excel opened, and it is put back only in
                // that case.
                savedReferenceStyle = ((Application)excelApp).ReferenceStyle;
            }
            //Загружаем файл   
            workbook = ExcelHelper.GetXlc(PrintTypeConsts.PrintCertificateOnGroupNew, ref excelApp, true);

            //Получаем лист
            sheet = ExcelHelper.GetSheet(workbook, 1);
            ExcelHelper.GetSheet(workbook, 2);
            int i = 0;

            foreach (CertificateForPrintView item in list)
            {
                //Объединяем ячейки
                ExcelHelper.MergeCells(sheet, 1, i * k + 2, 1, i * k + 29);
                ExcelHelper.MergeCells(sheet, 19, i * k + 2, 19, i * k + 29);
                ExcelHelper.SetCellHeight(sheet, i * k + 1, 1, 17.25);
                ExcelHelper.MergeCells(sheet, 14, i * k + 2, 17, i * k + 2);
                ExcelHelper.MergeCells(sheet, 2, i * k + 2, 3, i * k + 2);
                ExcelHelper.MergeCells(sheet, 4, i * k + 2, 5, i * k + 2);
                ExcelHelper.MergeCells(sheet, 6, i * k + 2, 11, i * k + 2);
                ExcelHelper.SetCellHeight(sheet, i * k + 2, 1, 25.50);

                ExcelHelper.MergeCells(sheet, 14, i * k + 3, 16, i * k + 3);
                ExcelHelper.MergeCells(sheet, 2, i * k + 3, 4, i * k + 3);
                ExcelHelper.MergeCells(sheet, 5, i * k + 3, 11, i * k + 3);
                ExcelHelper.SetCellHeight(sheet, i * k + 3, 1, 20.25);

                ExcelHelper.MergeCells(sheet, 14, i * k + 4, 16, i * k + 4);
                ExcelHelper.MergeCells(sheet, 3, i * k + 4, 11, i * k + 4);
                ExcelHelper.SetCellHeight(sheet, i * k + 4, 1, 17.25);

                ExcelHelper.MergeCells(sheet, 14, i * k + 5, 16, i * k + 5);
                ExcelHelper.MergeCells(sheet, 2, i * k + 5, 4, i * k + 5);
                ExcelHelper.MergeCells(sheet, 5, i * k + 5, 11, i * k + 5);
                // After rows 4 and 5 are merged across, columns 14, 17 and 18 are merged down over
                // both rows. Each later group of two or three rows repeats this for the same three
                // columns.
                ExcelHelper.MergeCells(sheet, 14, i * k + 4, 14, i * k + 5);
                ExcelHelper.MergeCells(sheet, 17, i * k + 4, 17, i * k + 5);
                ExcelHelper.MergeCells(sheet, 18, i * k + 4, 18, i * k + 5);
                ExcelHelper.SetCellHeight(sheet, i * k + 5, 1, 16.50);

                ExcelHelper.MergeCells(sheet, 2, i * k + 6, 9, i * k + 6);
                ExcelHelper.MergeCells(sheet, 10, i * k + 6, 11, i * k + 6);
                ExcelHelper.MergeCells(sheet, 14, i * k + 6, 16, i * k + 6);
                ExcelHelper.SetCellHeight(sheet, i * k + 6, 1, 7.50);

                ExcelHelper.MergeCells(sheet, 2, i * k + 7, 9, i * k + 7);
                ExcelHelper.MergeCells(sheet, 10, i * k + 7, 11, i * k + 7);
                ExcelHelper.MergeCells(sheet, 14, i * k + 7, 16, i * k + 7);
                ExcelHelper.MergeCells(sheet, 2, i * k + 6, 2, i * k + 7);
                ExcelHelper.MergeCells(sheet, 10, i * k + 6, 10, i * k + 7);
                ExcelHelper.SetCellHeight(sheet, i * k + 7, 1, 9);

                ExcelHelper.MergeCells(sheet, 2, i * k + 8, 11, i * k + 8);
                ExcelHelper.MergeCells(sheet, 14, i * k + 8, 16, i * k + 8);
                ExcelHelper.MergeCells(sheet, 14, i * k + 6, 14, i * k + 8);
                ExcelHelper.MergeCells(sheet, 17, i * k + 6, 17, i * k + 8);
                ExcelHelper.MergeCells(sheet, 18, i * k + 6, 18, i * k + 8);
                ExcelHelper.SetCellHeight(sheet, i * k + 8, 1, 19.50);

                ExcelHelper.MergeCells(sheet, 2, i * k + 9, 8, i * k + 9);
                ExcelHelper.MergeCells(sheet, 14, i * k + 9, 16, i * k + 9);
                ExcelHelper.SetCellHeight(sheet, i * k + 9, 1, 7.50);

                ExcelHelper.MergeCells(sheet, 2, i * k + 10, 8, i * k + 10);
                ExcelHelper.MergeCells(sheet, 9, i * k + 10, 11, i * k + 10);
                ExcelHelper.MergeCells(sheet, 14, i * k + 10, 16, i * k + 10);
                ExcelHelper.MergeCells(sheet, 2, i * k + 9, 2, i * k + 10);
                ExcelHelper.MergeCells(sheet, 9, i * k + 9, 9, i * k + 10);
                ExcelHelper.SetCellHeight(sheet, i * k + 10, 1, 8.25);

                ExcelHelper.MergeCells(sheet, 2, i * k + 11, 10, i * k + 11);
                ExcelHelper.MergeCells(sheet, 14, i * k + 11, 16, i * k + 11);
                ExcelHelper.MergeCells(sheet, 14, i * k + 10, 14, i * k + 11);
                ExcelHelper.MergeCells(sheet, 17, i * k + 10, 17, i * k + 11);
                ExcelHelper.MergeCells(sheet, 18, i * k + 10, 18, i * k + 11);
                ExcelHelper.SetCellHeight(sheet, i * k + 11, 1, 21);

                ExcelHelper.MergeCells(sheet, 2, i * k + 12, 10, i * k + 12);
                ExcelHelper.MergeCells(sheet, 14, i * k + 12, 16, i * k + 12);
                ExcelHelper.SetCellHeight(sheet, i * k + 12, 1, 12.75);

                ExcelHelper.MergeCells(sheet, 2, i * k + 13, 10, i * k + 13);
                ExcelHelper.MergeCells(sheet, 14, i * k + 13, 16, i * k + 13);
                ExcelHelper.MergeCells(sheet, 2, i * k + 12, 2, i * k + 13);
                ExcelHelper.SetCellHeight(sheet, i * k + 13, 1, 6);

                ExcelHelper.MergeCells(sheet, 2, i * k + 14, 10, i * k + 14);
                ExcelHelper.MergeCells(sheet, 14, i * k + 14, 16, i * k + 14);
                ExcelHelper.MergeCells(sheet, 14, i * k + 12, 14, i * k + 14);
                ExcelHelper.MergeCells(sheet, 17, i * k + 12, 17, i * k + 14);
                ExcelHelper.MergeCells(sheet, 18, i * k + 12, 18, i * k + 14);
                ExcelHelper.SetCellHeight(sheet, i * k + 14, 1, 6);

                ExcelHelper.MergeCells(sheet, 2, i * k + 15, 10, i * k + 15);
                ExcelHelper.MergeCells(sheet, 2, i * k + 14, 2, i * k + 15);
                ExcelHelper.MergeCells(sheet, 14, i * k + 15, 16, i * k + 15);
                ExcelHelper.SetCellHeight(sheet, i * k + 15, 1, 8.25);

                ExcelHelper.MergeCells(sheet, 2, i * k + 16, 10, i * k + 16);
                ExcelHelper.MergeCells(sheet, 14, i * k + 16, 16, i * k + 16);
                ExcelHelper.MergeCells(sheet, 14, i * k + 15, 14, i * k + 16);
                ExcelHelper.MergeCells(sheet, 17, i * k + 15, 17, i * k + 16);
                ExcelHelper.MergeCells(sheet, 18, i * k + 15, 18, i * k + 16);
                ExcelHelper.SetCellHeight(sheet, i * k + 16, 1, 16.5);

                ExcelHelper.MergeCells(sheet, 2, i * k + 17, 10, i * k + 17);
                ExcelHelper.MergeCells(sheet, 14, i * k + 17, 16, i * k + 17);
                ExcelHelper.SetCellHeight(sheet, i * k + 17, 1, 16.50);

                ExcelHelper.MergeCells(sheet, 2, i * k + 18, 10, i * k + 18);
                ExcelHelper.MergeCells(sheet, 2, i * k + 17, 2, i * k + 18);
                ExcelHelper.MergeCells(sheet, 14, i * k + 18, 16, i * k + 18);
                ExcelHelper.MergeCells(sheet, 14, i * k + 17, 14, i * k + 18);
                ExcelHelper.MergeCells(sheet, 17, i * k + 17, 17, i * k + 18);
                ExcelHelper.MergeCells(sheet, 18, i * k + 17, 18, i * k + 18);
                ExcelHelper.SetCellHeight(sheet, i * k + 18, 1, 2.25);

                ExcelHelper.MergeCells(sheet, 2, i * k + 19, 10, i * k + 19);
                ExcelHelper.MergeCells(sheet, 14, i * k + 19, 16, i * k + 19);
                ExcelHelper.MergeCells(sheet, 2, i * k + 18, 2, i * k + 19);
                ExcelHelper.SetCellHeight(sheet, i * k + 19, 1, 24.75);

                ExcelHelper.MergeCells(sheet, 2, i * k + 20, 10, i * k + 20);
                ExcelHelper.MergeCells(sheet, 14, i * k + 20, 16, i * k + 20);
                ExcelHelper.SetCellHeight(sheet, i * k + 20, 1, 4.50);

                ExcelHelper.MergeCells(sheet, 2, i * k + 21, 10, i * k + 21);
                ExcelHelper.MergeCells(sheet, 14, i * k + 21, 16, i * k + 21);
                ExcelHelper.MergeCells(sheet, 14, i * k + 20, 14, i * k + 21);
                ExcelHelper.MergeCells(sheet, 17, i * k + 20, 17, i * k + 21);
                ExcelHelper.MergeCells(sheet, 18, i * k + 20, 18, i * k + 21);
                ExcelHelper.SetCellHeight(sheet, i * k + 21, 1, 15);

                ExcelHelper.MergeCells(sheet, 2, i * k + 22, 10, i * k + 22);
                ExcelHelper.MergeCells(sheet, 14, i * k + 22, 18, i * k + 22);
                ExcelHelper.MergeCells(sheet, 2, i * k + 20, 2, i * k + 22);
                ExcelHelper.SetCellHeight(sheet, i * k + 22, 1, 30);
                ExcelHelper.MergeCells(sheet, 2, i * k + 23, 6, i * k + 23);
                ExcelHelper.MergeCells(sheet, 7, i * k + 23, 10, i * k + 23);
                ExcelHelper.MergeCells(sheet, 14, i * k + 23, 18, i * k + 23);
                ExcelHelper.MergeCells(sheet, 1, i * k + 11, 1, i * k + 23);
                ExcelHelper.SetCellHeight(sheet, i * k + 23, 1, 18.75);

                ExcelHelper.MergeCells(sheet, 2, i * k + 24, 7, i * k + 24);
                ExcelHelper.MergeCells(sheet, 8, i * k + 24, 10, i * k + 24);
                ExcelHelper.MergeCells(sheet, 14, i * k + 24, 18, i * k + 24);
                ExcelHelper.SetCellHeight(sheet, i * k + 24, 1, 16.5);

                ExcelHelper.MergeCells(sheet, 14, i * k + 25, 18, i * k + 25);
                ExcelHelper.SetCellHeight(sheet, i * k + 25, 1, 16.5);

                ExcelHelper.MergeCells(sheet, 2, i * k + 26, 10, i * k + 26);
                ExcelHelper.MergeCells(sheet, 14, i * k + 26, 18, i * k + 26);
                ExcelHelper.SetCellHeight(sheet, i * k + 26, 1, 16.5);

                ExcelHelper.MergeCells(sheet, 14, i * k + 27, 18, i * k + 27);
                ExcelHelper.MergeCells(sheet, 14, i * k + 22, 14, i * k + 27);
                ExcelHelper.SetCellHeight(sheet, i * k + 27, 1, 9.75);

                ExcelHelper.MergeCells(sheet, 2, i * k + 28, 11, i * k + 28);
                ExcelHelper.SetCellHeight(sheet, i * k + 28, 1, 25.5);


                // Everything in rows 1 to 28, columns 1 to 18, is centred first. The alignment
                // calls after each value then change single cells.
                ExcelHelper.SetCellsAlignmentCenter(sheet, i * k + 1, 1, i * k + 28, 18);
                //Заполняем ячейки
                ExcelHelper.SetCell(sheet, i * k + 2, 4, Current.RegionCode.ToString().PadLeft(2, '0'));
                ExcelHelper.SetCellFontSize(sheet, i * k + 2, 4, 14);
                ExcelHelper.SetCellAlignmentBottom(sheet, i * k + 2, 4);
                ExcelHelper.SetCell(sheet, i * k + 3, 5, item.Surname);
                ExcelHelper.SetCellAlignmentBottom(sheet, i * k + 3, 5);
                ExcelHelper.SetCell(sheet, i * k + 4, 3, item.Name);
                ExcelHelper.SetCellAlignmentBottom(sheet, i * k + 4, 3);
                ExcelHelper.SetCell(sheet, i * k + 5, 5, item.MiddleName);
                ExcelHelper.SetCellAlignmentBottom(sheet, i * k + 5, 5);
                // The birth date is written as dd.MM.yyyy; a null date gives an empty cell.
                ExcelHelper.SetCell(sheet, i * k + 6, 10, String.Format("{0:dd.MM.yyyy}", item.BirthDate));
                ExcelHelper.SetCellAlignmentBottom(sheet, i * k + 6, 10);

                // The birth place goes through RemoveCommas with the client's RemoveCommas option,
                // like the address lines.
                ExcelHelper.SetCell(sheet, i * k + 8, 2, ReportHelper.RemoveCommas(item.BirthPlace, ClientOptionManager.RemoveCommas));
                ExcelHelper.SetCellAlignmentBottom(sheet, i * k + 8, 2);
                if (item.AdressLive1[0] == ',') item.AdressLive1 = item.AdressLive1.Remove(0, 1);
                if (item.AdressLive1[item.AdressLive1.Length - 1] == ',')
                    item.AdressLive1 = item.AdressLive1.Remove(item.AdressLive1.Length - 1, 1);
                if (item.AdressLive2.Length > 0 && item.AdressLive2[0] == ',')
                    item.AdressLive2 = item.AdressLive2.Remove(0, 1);
                if (item.AdressLive2.Length > 0 && item.AdressLive2[item.AdressLive2.Length - 1] == ',')
                    item.AdressLive2 = item.AdressLive2.Remove(item.AdressLive2.Length - 1, 1);
                if (item.AdressLive3.Length > 0 && item.AdressLive3[0] == ',')
                    item.AdressLive3 = item.AdressLive3.Remove(0, 1);
                if (item.AdressLive3.Length > 0 && item.AdressLive3[item.AdressLive3.Length - 1] == ',')
                    item.AdressLive3 = item.AdressLive3.Remove(item.AdressLive3.Length - 1, 1);
                ExcelHelper.SetCell(sheet, i * k + 9, 9, ReportHelper.RemoveCommas(item.AdressLive1, ClientOptionManager.RemoveCommas));
                ExcelHelper.SetCellAlignmentBottom(sheet, i * k + 9, 9);
                ExcelHelper.SetCellFontSize(sheet, i * k + 9, 9, 10);
                ExcelHelper.SetCell(sheet, i * k + 11, 2, ReportHelper.RemoveCommas(item.AdressLive2, ClientOptionManager.RemoveCommas));
                ExcelHelper.SetCellAlignmentBottom(sheet, i * k + 11, 2);
                ExcelHelper.SetCellFontSize(sheet, i * k + 11, 2, 10);
                ExcelHelper.SetCell(sheet, i * k + 12, 2, ReportHelper.RemoveCommas(item.AdressLive3, ClientOptionManager.RemoveCommas));
                ExcelHelper.SetCellAlignmentBottom(sheet, i * k + 12, 2);
                ExcelHelper.SetCellFontSize(sheet, i * k + 12, 2, 10);

                // The inspectorate name wraps over rows 20 to 22 and is aligned to the top of its
                // cell.
                ExcelHelper.SetCell(sheet, i * k + 20, 2, item.Inspectorate);
                ExcelHelper.WrapText(sheet, i * k + 20, 2, i * k + 22, 2);
                ExcelHelper.SetCellAlignmentTop(sheet, i * k + 20, 2);
                // Issue and end dates use the same dd.MM.yyyy form; the end date is right-aligned.
                ExcelHelper.SetCell(sheet, i * k + 23, 7, String.Format("{0:dd.MM.yyyy}", item.IssueDate));
                ExcelHelper.SetCell(sheet, i * k + 24, 8, String.Format("{0:dd.MM.yyyy}", item.BeforeDate));
                ExcelHelper.SetCellAlignmentRight(sheet, i * k + 24, 8);
                ExcelHelper.SetCell(sheet, i * k + 26, 2, item.Inspector);

                // The flag texts from GetView, each either its own name or "***", go to column 18
                // in their rows.
                ExcelHelper.SetCell(sheet, i * k + 3, 18, item.AI);
                ExcelHelper.SetCellAlignmentBottom(sheet, i * k + 3, 18);
                ExcelHelper.SetCell(sheet, i * k + 4, 18, item.AII);
                ExcelHelper.SetCellAlignmentBottom(sheet, i * k + 4, 18);
                ExcelHelper.SetCell(sheet, i * k + 6, 18, item.AIII);
                ExcelHelper.SetCellAlignmentBottom(sheet, i * k + 7, 18);
                ExcelHelper.SetCell(sheet, i * k + 10, 18, item.AIV);
                ExcelHelper.SetCellAlignmentBottom(sheet, i * k + 10, 18);
                ExcelHelper.SetCell(sheet, i * k + 12, 18, item.B);
                ExcelHelper.SetCellAlignmentBottom(sheet, i * k + 12, 18);
                ExcelHelper.SetCell(sheet, i * k + 15, 18, item.C);
                ExcelHelper.SetCellAlignmentBottom(sheet, i * k + 15, 18);
                ExcelHelper.SetCell(sheet, i * k + 17, 18, item.D);
                ExcelHelper.SetCellAlignmentBottom(sheet, i * k + 17, 18);
                ExcelHelper.SetCell(sheet, i * k + 19, 18, item.E);
                ExcelHelper.SetCellAlignmentBottom(sheet, i * k + 19, 18);
                ExcelHelper.SetCell(sheet, i * k + 20, 18, item.F);
                ExcelHelper.SetCellAlignmentBottom(sheet, i * k + 20, 18);

                ExcelHelper.SetCell(sheet, i * k + 22, 14, string.Format("                              {0}", item.SpecialNote));
                ExcelHelper.WrapText(sheet, i * k + 22, 14, i * k + 27, 14);
                ExcelHelper.SetCellAlignmentLeft(sheet, i * k + 22, 14);
                ExcelHelper.SetCellAlignmentTop(sheet, i * k + 22, 14);

                ExcelHelper.SetCell(sheet, i * k + 28, 15, Current.RegionCode.ToString().PadLeft(2, '0'));
                ExcelHelper.SetCellAlignmentTop(sheet, i * k + 28, 15);
                ExcelHelper.SetCellFontSize(sheet, i * k + 28, 15, 14);

                i++;
            }

            if (savedReferenceStyle != null)
            {
                ((Application)excelApp).ReferenceStyle = (XlReferenceStyle)savedReferenceStyle;
            }

            // ReleaseExcel receives both the application and the workbook after the style is
            // restored.
            ExcelHelper.ReleaseExcel(excelApp, workbook);
        }

        /// <summary>
        /// Sets the same height for one row on each column from column1 to column2, both inclusive.
        /// </summary>
        public void SetRowHeight(object ws, int row, int column1, int column2, int height)
        {
            for (int i = column1; i <= column2; i++)
            {
                ExcelHelper.SetCellHeight(ws, row, i, height);
            }
        }

        /// <summary>
        /// Получает вьюшку(список вьюшек) Удостоверения для печати
        /// </summary>
        /// <returns></returns>
        private List<CertificateForPrintView> GetView()
        {
            // Builds one print row per operation in listOnPrint and sets Model to each in turn, so
            // afterwards Model is the last operation printed. The address is the region name,
            // district and city, or all nine fields when FullAddressInCertificate is on. The parts
            // are joined by commas, with empty parts left as empty slots. Example: a person with
            // no region gives an address starting with a comma.
            var views = new List<CertificateForPrintView>();
            foreach (CommonCertificateOperation certificateOperation in listOnPrint)
            {
                Model = certificateOperation;
                PhysicalPerson person = GetDAO<PhysicalPersonDAO>().GetById(Model.Person_Id.Value);
                string address;
                if (!ClientOptionManager.FullAddressInCertificate)
                {
                    address = string.Format("{0},{1},{2}", person.Region == null
                                                                               ? string.Empty
                                                                               : person.Region.Name,
                                     person.RegionDistrict, person.City);
                }
                else
                {
                    address = string.Format("{0},{1},{2},{3},{4},{5},{6},{7},{8}", person.Region == null
                                                                               ? string.Empty
                                                                               : person.Region.Name,
                                     person.RegionDistrict, person.City, person.CityDistrict,
                                     person.Village, person.Street, person.HouseNumber, person.Building,
                                     person.ApartmentNumber);
                }
                // The address is split over three lines. The first is cut from the whole text at
                // width 27. The second and third are both taken from what remains after that cut,
                // cut again at width 19.
                var view = new CertificateForPrintView
                               {
                                   CodeRegion1 = Current.RegionCode,
                                   Surname = person.Surname,
                                   Name = person.Firstname,
                                   MiddleName = person.Middlename,
                                   BirthDate = person.BirthDate,
                                   BirthPlace = person.Birthplace,
                                   AdressLive1 = ReportHelper.GetFirstTillWhitespace(address, 27),

                                   AdressLive2 =
                                       ReportHelper.GetFirstTillWhitespace(
                                           ReportHelper.GetRestFromWhitespace(address, 27)
                                         , 19),
                                   AdressLive3 =
                                       ReportHelper.GetRestFromWhitespace(ReportHelper.GetRestFromWhitespace(address, 27),
                                                                          19),
                                   Inspectorate = Current.Inspectorate.ShortPrintName,
                                   IssueDate = Model.OperationDate,
                                   BeforeDate = Model.EndDate,
                                   Inspector = Current.Inspector.InitialsName
                               };
                // A set flag prints its own name; a clear one prints "***".
                view.AI = Model.AI ? "AI" : "***";
                view.AII = Model.AII ? "AII" : "***";
                view.AIII = Model.AIII ? "AIII" : "***";
                view.AIV = Model.AIV ? "AIV" : "***";
                view.B = Model.B ? "B" : "***";
                view.C = Model.C ? "C" : "***";
                view.D = Model.D ? "D" : "***";
                view.F = Model.F ? "F" : "***";
                view.E = Model.E ? "E" : "***";
                view.SpecialNote = Model.SpecialNotes;
                view.CodeRegion2 = Current.RegionCode;
                view.StartDate = null;

                var insertView = view;

                // With IsPrintFIODirectorInUTM on, the inspector line shows the initials of the
                // inspectorate's head. If the head's name is empty, the inspector stays, and an
                // information message is shown for each certificate in the batch.
                if (ClientOptionManager.IsPrintFIODirectorInUTM && !String.IsNullOrWhiteSpace(Current.Inspectorate.BossName))
                {
                    insertView.Inspector = Current.Inspectorate.InitialBossName;
                }
                else if (ClientOptionManager.IsPrintFIODirectorInUTM && String.IsNullOrWhiteSpace(Current.Inspectorate.BossName))
                {
                    _view.ShowMessage("В справочнике инспекций не заполнено поле \"Руководитель инспекции\".", MessageBoxButton.OK, MessageBoxImage.Information);
                }

                if (insertView.AdressLive2.Count() <= 5)
                {
                    insertView.AdressLive1 = insertView.AdressLive1 + insertView.AdressLive2;
                    insertView.AdressLive2 = String.Empty;
                }

                views.Add(insertView);
            }
            return views;
        }
        #endregion        

        #region Service

        /// <summary>
        /// Sends status code 3 for each ticked examinee with a PGU id whose statement is not
        /// refused (status code 4), and records the change locally. Each examinee gets a new
        /// EPGUStatementStatus in its own UnitOfWork. An error for one examinee is shown at once,
        /// and the loop goes on with the next.
        /// </summary>
        public void SetStatusExecuted()
        {
            try
            {
                var examinees = new List<ExamineeExamView>();
                foreach (ExamineeListBoxItem item in ExamineeListBox)
                {
                    if (item.IsSelected)
                    {
                        // Ticked examinees without a PGU id are left out without a message. If
                        // none remain, the "none selected" warning shows.
                        if(!string.IsNullOrEmpty(item.Examinee.PguId))
                            examinees.Add(item.Examinee);
                    }
                }
                
                string errors = string.Empty;
                bool failed = false;

                foreach (ExamineeExamView item in examinees)
                {
                    try
                    {
                        if (item.StatusCode != 4)
                        {
                            using (UnitOfWork unitOfWork = new UnitOfWork())
                            {
                                EPGUStatementStatus status = new EPGUStatementStatusDAO(unitOfWork).Create();
                                // The local row holds the inspector's id, an empty note, the PGU
                                // id as stored, the present time and code 3. The agent receives
                                // the PGU id with every "*" removed.
                                status.Inspector = Current.Inspector.Id;
                                status.Note = "";
                                status.Object_Id = item.PguId;
                                status.StatusChangeDate = DateTime.Now;
                                status.StatusCode = 3;

                                PguAgent agent = new PguAgent();
                                // The status is sent before the local save. An exception from the
                                // agent skips SaveChanges, so no local record is kept, and the
                                // error lands in the per-examinee catch.
                                agent.SetStatus(item.PguId.Replace("*", String.Empty), 3, "",
                                    Current.Inspector.FullName, null, null);

                                unitOfWork.SaveChanges();
                            }
                        }
                        else
                        {
                            //Если заявление отказано, выводим сообщение
                            if (string.IsNullOrEmpty(errors))
                            {
                                errors += string.Format("Выбранные заявления находяться в статусе \"Отказано\": {0} {1} {2}", Environment.NewLine + item.ExamineeFirstName, item.ExamineeName, item.ExamineeLastName);
                            }
                            else
                            {
                                errors += string.Format("{0} {1} {2}", Environment.NewLine + item.ExamineeFirstName, item.ExamineeName, item.ExamineeLastName);
                            }
                        }
                    }
                    catch (Exception e)
                    {
                        failed = true;
                        _view.ShowMessage(string.Format("Ошибка при отправке статуса у {0} {1} {2}: {3}", item.ExamineeFirstName, item.ExamineeName, item.ExamineeLastName, Environment.NewLine + ExceptionHelper.GetFullMessage(e)), MessageBoxButton.OK, MessageBoxImage.Warning);
                    }
                }
                // Refused names take priority over the other messages. The success message needs
                // at least one examinee and no failure. After a failure no summary is shown, since
                // each error was already shown.
                if (!string.IsNullOrEmpty(errors))
                {
                    _view.ShowMessage(string.Format("{0}.{1}Исключите эти заявления из протокола", errors, System.Environment.NewLine), MessageBoxButton.OK, MessageBoxImage.Warning);
                }
                else if (examinees.Count > 0 && !failed)
                {
                    _view.ShowMessage("Статусы успешно отправлены.", MessageBoxButton.OK, MessageBoxImage.Information);
                }
                else if (!failed)
                {
                    _view.ShowMessage("Не были выбраны экзаменуемые для отправки статуса.", MessageBoxButton.OK, MessageBoxImage.Warning);
                }
            }
            catch (Exception e)
            {
                _view.ShowMessage("Ошибка при отправке статуса: " + ExceptionHelper.GetFullMessage(e), MessageBoxButton.OK, MessageBoxImage.Warning);
            }
        }

        /// <summary>
        /// Same steps as SetStatusExecuted, but with status code 4, the value the other methods
        /// treat as refused. Statements already at 4 are listed instead of being sent again.
        /// </summary>
        public void SetStatusFailure()
        {
            try
            {
                var examinees = new List<ExamineeExamView>();
                foreach (ExamineeListBoxItem item in ExamineeListBox)
                {
                    if (item.IsSelected)
                    {
                        if (!string.IsNullOrEmpty(item.Examinee.PguId))
                            examinees.Add(item.Examinee);
                    }
                }

                string errors = string.Empty;
                bool failed = false;

                foreach (ExamineeExamView item in examinees)
                {
                    try
                    {
                        if (item.StatusCode != 4)
                        {
                            using (UnitOfWork unitOfWork = new UnitOfWork())
                            {
                                EPGUStatementStatus status = new EPGUStatementStatusDAO(unitOfWork).Create();
                                status.Inspector = Current.Inspector.Id;
                                status.Note = "";
                                status.Object_Id = item.PguId;
                                status.StatusChangeDate = DateTime.Now;
                                status.StatusCode = 4;
                                
                                PguAgent agent = new PguAgent();
                                agent.SetStatus(item.PguId.Replace("*", String.Empty), 4, "",
                                    Current.Inspector.FullName, null, null);

                                unitOfWork.SaveChanges();
                            }
                        }
                        else
                        {
                            //Если заявление отказано, выводим сообщение
                            if (string.IsNullOrEmpty(errors))
                            {
                                errors += string.Format("Выбранные заявления находяться в статусе \"Отказано\": {0} {1} {2}", Environment.NewLine + item.ExamineeFirstName, item.ExamineeName, item.ExamineeLastName);
                            }
                            else
                            {
                                errors += string.Format("{0} {1} {2}", Environment.NewLine + item.ExamineeFirstName, item.ExamineeName, item.ExamineeLastName);
                            }
                        }
                    }
                    catch (Exception e)
                    {
                        failed = true;
                        _view.ShowMessage(string.Format("Ошибка при отправке статуса у {0} {1} {2}: {3}", item.ExamineeFirstName, item.ExamineeName, item.ExamineeLastName, Environment.NewLine + ExceptionHelper.GetFullMessage(e)), MessageBoxButton.OK, MessageBoxImage.Warning);
                    }
                }

                if (!string.IsNullOrEmpty(errors))
                {
                    _view.ShowMessage(string.Format("{0}.{1}Исключите эти заявления из протокола", errors, System.Environment.NewLine), MessageBoxButton.OK, MessageBoxImage.Warning);
                }
                else if (examinees.Count > 0 && !failed)
                {
                    _view.ShowMessage("Статусы успешно отправлены.", MessageBoxButton.OK, MessageBoxImage.Information);
                }
                else if (!failed)
                {
                    _view.ShowMessage("Не были выбраны экзаменуемые для отправки статуса.", MessageBoxButton.OK, MessageBoxImage.Warning);
                }
            }
            catch (Exception e)
            {
                _view.ShowMessage("Ошибка при отправке статуса: " + ExceptionHelper.GetFullMessage(e), MessageBoxButton.OK, MessageBoxImage.Warning);
            }
        }

        #endregion
    }
}
