/*
 * Lets the user pick EPGU certificate-issue statements and adds them to one exam protocol as
 * examinees with exam records. The constructor takes the statement list, the exam id and an
 * optional start client id from the properties array. Choosing an Exam_ExamClient filters the list
 * through RefreshEPGUCollection, which rebinds the form's data source. AddEpguStatementToProtocol
 * first checks every selected statement and returns at the first error without saving. It then,
 * per selection, creates or updates the examinee and creates one exam record per required type,
 * all sharing a password not among the active ones, through a single UnitOfWork. CheckAll selects
 * or clears the rows the view reports as visible.
 */
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Windows;
using System.Windows.Data;
using System.Windows.Input;
using IS.DaldeNia.BLL.Exam;
using IS.DaldeNia.Core.Data;
using IS.DaldeNia.DAL.Common;
using IS.DaldeNia.DAL.Exam;
using IS.DaldeNia.DAL.EPGU;
using IS.DaldeNia.UI.Common.ViewModels;
using IS.DaldeNia.Platform.Core.Data.Enum;
using IS.DaldeNia.Platform.DAL.Common;
using IS.DaldeNia.UI.Exam.Views;
using System;
using System.Linq;
using IS.DaldeNia.Platform.Common;
using IS.DaldeNia.Platform.Core.Data;

namespace IS.DaldeNia.UI.Exam.ViewModels
{
    public class SelectFromEPGUViewModel : AbstractEditViewModel<Core.Data.Exam, ExamDAO, ISelectFromEPGUViewModel>
    {
        /// <summary>
        /// One generator is shared by all instances; NextSecureNumber draws single bytes from it.
        /// </summary>
        private static readonly RandomNumberGenerator _secureRandom = new RNGCryptoServiceProvider();

        /// <summary>
        /// Kept sorted by StatementDate and unfiltered, so RefreshEPGUCollection can rebuild the
        /// shown list from it on each client change.
        /// </summary>
        public List<EPGUCertificateIssueStatementView> startList { get; set; }
        private long _examId;
        private Exam_ExamClient _Exam_ExamClient;
        private bool _checkAll;
        /// <summary>
        /// Set only when a start client id is passed; otherwise it stays 0.
        /// </summary>
        private long _startExamClientId { get; set; }
        /*----------------------------------------------------------------
        
                                Инициализация
         
        -----------------------------------------------------------------*/

        public SelectFromEPGUViewModel(ExecuteType executeType, Core.Data.Exam item, object[] properties, ISelectFromEPGUViewModel view)
           : base(executeType, item, view)
        {
            _view = view;
            // properties must hold the statement list at index 0, the exam id as a long at 1 and a
            // nullable long start client id at 2; other types throw on these casts.
            startList = ((List<EPGUCertificateIssueStatementView>)properties[0]).OrderBy(x => x.StatementDate).ToList();
            long? StartExamClientId = (long?)properties[2];
            var sortedStatements = ((List<EPGUCertificateIssueStatementView>)properties[0]).OrderBy(x => x.StatementDate).ToList();
            EPGUListBox = new List<EPGUListBoxItem>();
            // With a start client id this loop adds nothing, because assigning Exam_ExamClient
            // below fills the list through RefreshEPGUCollection, already filtered to that client.
            foreach (var statement in sortedStatements)
            {
                if (!StartExamClientId.HasValue)
                {
                    EPGUListBox.Add(new EPGUListBoxItem(statement, false));
                }
            }
            _examId = (long)properties[1];

            if (StartExamClientId.HasValue)
            {
                _startExamClientId = (long)StartExamClientId;
                // The property is assigned, not the field, so its setter runs
                // RefreshEPGUCollection.
                Exam_ExamClient = GetDAO<Exam_ExamClientDAO>().GetById(_startExamClientId);
            }
        }

        #region Свойства и команды контрола

        public ListCollectionView Exam_ExamClientSetCollection { get; private set; }

        public List<EPGUListBoxItem> EPGUListBox { get; set; }
        /// <summary>
        /// Загрузка данных меню
        /// </summary>
        protected override void LoadData()
        {
            List<Core.Data.Exam_ExamClient> allExamClientSets = GetDAO<Exam_ExamClientDAO>().GetForInspector(Current.Inspector_Id, Current.IsMain);
            // Clients returned for Current.Inspector_Id and Current.IsMain, ordered by Name for
            // display.
            Exam_ExamClientSetCollection = new ListCollectionView(allExamClientSets.OrderBy(x => x.Name).ToList());
        }

        /// <summary>
        /// Returns a value in [minValue, maxValue) from one random byte. Bytes at or above the
        /// largest multiple of the range are drawn again, so the modulo is unbiased. For (48, 90):
        /// range is 42, 256 % 42 is 4 and limit is 252, so bytes 252–255 are redrawn and 0–251 map
        /// evenly onto 48–89. The range must be 1 to 256: a range of zero divides by zero, and
        /// above 256 the limit is 0.
        /// </summary>
        private static int NextSecureNumber(int minValue, int maxValue)
        {
            int range = maxValue - minValue;
            int limit = 256 - 256 % range;
            byte[] buffer = new byte[1];
            do
            {
                _secureRandom.GetBytes(buffer);
            }
            while (buffer[0] >= limit);
            return minValue + buffer[0] % range;
        }

        /// <summary>
        /// Runs two passes over the selected rows, both sharing one UnitOfWork and one
        /// ExamineeExamBLL built for Current.RegionCode. The checking pass records the first error
        /// and returns before any save. The saving pass then handles each selection in turn.
        /// </summary>
        public void AddEpguStatementToProtocol()
        {
            string message = "";

            using (UnitOfWork unitOfWork = new UnitOfWork(false))
            {
                ExamineeExamBLL examineeExamBLL = new ExamineeExamBLL(null, unitOfWork, Current.RegionCode);
                //Не добавлялись ли ранее выбранные заявления
                foreach (var item in EPGUListBox)
                {
                    if (item.IsSelected)
                    {
                        EPGUCertificateIssueStatementView epguStatementView = item.EPGUCertificateIssueStatementView;
                        EPGUCertificateIssueStatement epguStatement = (new EPGUCertificateIssueStatementDAO(unitOfWork)).GetById(epguStatementView.Id);

                         //Должно быть указаны категории!

                        if (Current.RegionCode == 50)
                        {
                            // Region code 50 has its own category rule in isNoOneCategory50; any
                            // other region goes to the education-document check below.
                            if (examineeExamBLL.isNoOneCategory50(epguStatement))
                            {
                                message = "Ошибка! В заявлении №" + epguStatement.CustomClaimNumber + " не заполнено ни одной категории";
                                break;
                            }
                        }
                        else
                        {
                            // One education document with non-empty Categories is enough; a null
                            // or empty document list fails.
                            bool hasCategory = false;
                            if (epguStatement.EPGUEducationDocument != null && epguStatement.EPGUEducationDocument.Count > 0)
                            {
                                foreach (var educationDocument in epguStatement.EPGUEducationDocument)
                                {
                                    if (!string.IsNullOrEmpty(educationDocument.Categories))
                                    {
                                        hasCategory = true;
                                    }
                                }
                            }
                            if (!hasCategory)
                            {
                                // The claim number falls back to PguId when CustomClaimNumber is
                                // null.
                                message = "Ошибка! В заявлении №" + (epguStatement.CustomClaimNumber != null ? epguStatement.CustomClaimNumber : epguStatement.PguId) + " в документах об обучении не заполнено ни одной категории";
                                break;
                            }
                        }

                        //Не было ли у говоприемщика в протоколе в данный момент активных заявлений с таким же pguId
                        List<ExamineeExamView> inExams = (new ExamineeExamViewDAO(unitOfWork)).GetInExamByPguId(_examId, epguStatement.PguId);
                        // A statement whose PguId GetInExamByPguId already finds in this exam is
                        // rejected; a null or empty result passes.
                        if (inExams != null && inExams.Count>0)
                        {
                            message = "Ошибка! Заявление №" + (epguStatement.CustomClaimNumber != null ? epguStatement.CustomClaimNumber : epguStatement.PguId) + " уже добавлялось в данный протокол";
                            break;
                        }
                        //Не были ли выбраны одновременно два разных заявления с одного id
                        foreach (var second in EPGUListBox)
                        {
                            if (second.IsSelected)
                            {
                                EPGUCertificateIssueStatementView secondEpguStatementView = second.EPGUCertificateIssueStatementView;
                                // Two different selected statements with equal surname, first
                                // name, middle name and birth date count as one person. The break
                                // leaves only this inner loop.
                                if (epguStatementView.Id != secondEpguStatementView.Id && epguStatementView.PhysicalSurname == secondEpguStatementView.PhysicalSurname && epguStatementView.PhysicalFirstname == secondEpguStatementView.PhysicalFirstname && epguStatementView.PhysicalMiddlename == secondEpguStatementView.PhysicalMiddlename && epguStatementView.PhysicalBirthDate == secondEpguStatementView.PhysicalBirthDate)
                                {
                                    message = "Ошибка! Заявления №" + (epguStatementView.CustomClaimNumber != null ? epguStatementView.CustomClaimNumber : epguStatementView.PguId) + " и №" + secondEpguStatementView.PguId + " поданы одним и тем же лицом";
                                    break;
                                }
                            }
                        }
                        // Carries the inner loop's error out of the outer loop.
                        if (!string.IsNullOrEmpty(message))
                        {
                            break;
                        }
                    }
                }

                //Закончили проверку

                if (!string.IsNullOrEmpty(message))
                {
                    ((IView)_view).ShowMessage(message, MessageBoxButton.OK, MessageBoxImage.Exclamation);
                    // Returning here means one bad selection blocks all of them; nothing has been
                    // saved yet.
                    return;
                }
                foreach (var item in EPGUListBox)
                {

                    if (item.IsSelected)
                    {
                        EPGUCertificateIssueStatementView epguStatementView = item.EPGUCertificateIssueStatementView;

                        //Получали учебное заведение

                        ExamineeDAO examineeDAO = new ExamineeDAO(unitOfWork);
                        // The exam is reloaded for each selection; its ExamClient_Id is the
                        // institution used when the statement has none.
                        Core.Data.Exam exam = (new ExamDAO(unitOfWork)).GetById(_examId);
                        long? eduInstId;
                        if (epguStatementView.EducationInstitushionId != null)
                        {
                            eduInstId = epguStatementView.EducationInstitushionId;
                        }
                        else
                        {
                            eduInstId = exam.ExamClient_Id;
                        }
                        // With no institution from either source, this selection is skipped: a
                        // message is shown and the finished event raised, and the loop goes on
                        // with the rest, so the event is raised here as well as at the end.
                        if (eduInstId == null)
                        {
                            ((IView)_view).ShowMessage("Ошибка структуры данных. Протокол и заявление не содержат информации об учебном заведении!", MessageBoxButton.OK, MessageBoxImage.Exclamation);
                            RaiseExecutionFinishedEvent(Model);
                            continue;
                        }

                        long eduId = (long)eduInstId;
                        // An existing examinee is looked up by full name and birth date within
                        // that institution; the birth date is cast to DateTime, so a statement
                        // without one throws here.
                        Examinee existingExaminee = examineeDAO.GetByFIOAndBDInExamClient(epguStatementView.PhysicalSurname, epguStatementView.PhysicalFirstname, epguStatementView.PhysicalMiddlename, (DateTime)epguStatementView.PhysicalBirthDate, eduId);
                        EPGUCertificateIssueStatement epguStatement = (new EPGUCertificateIssueStatementDAO(unitOfWork)).GetById(epguStatementView.Id);
                        long? addingExamineeId = null;



                        // An existing examinee is refreshed from the statement. Its education
                        // documents are replaced: all are removed, the statement's are added, then
                        // the changes are saved.
                        if (existingExaminee != null)
                        {
                            //Обновили экзаменуемого
                            addingExamineeId = existingExaminee.Id;
                            Examinee updExaminee = examineeDAO.GetById((long)addingExamineeId);
                            updExaminee = examineeExamBLL.UpdateExamineeByStatement(updExaminee, epguStatement);
                            examineeExamBLL.RemoveAllEducationDocumentsInExaminee((long)addingExamineeId, unitOfWork);
                            examineeExamBLL.AddEducationDocumentsToContext(updExaminee, epguStatement, unitOfWork);
                            unitOfWork.SaveChanges();
                        }
                        else
                        {
                            //Сохранили экзаменуемого
                            Examinee newEx = examineeDAO.Create();
                            // A new examinee is filled from the statement, the institution and
                            // Current.Inspectorate_Id; newEx.Id is read only after the save.
                            newEx = examineeExamBLL.GetExamineeByStatement(newEx, epguStatement, eduId, Current.Inspectorate_Id);
                            examineeExamBLL.AddEducationDocumentsToContext(newEx, epguStatement, unitOfWork);
                            unitOfWork.SaveChanges();
                            addingExamineeId = newEx.Id;
                        }

                        // One ExamineeExam is created below for each of these type ids, and all of
                        // them share one password.
                        List<long> typeExamIds = examineeExamBLL.protocolEditModel.GetListTypeIdsByStatement(epguStatement);//массив нужных экзаменов
                        string password = "";
                        Random rand = new Random();
                        //генерация пароля для создаваемых в ходе экзаменов
                        while (password.Length < 8)
                        {
                            char curChar;
                            // Values from 48 to 89 are drawn and 58–64 are skipped, so each kept
                            // character is a digit '0'–'9' or a letter 'A'–'Y'; the loop runs
                            // until eight are kept.
                            int rndNumber = NextSecureNumber(48, 90);

                            if (rndNumber > 57 && rndNumber < 65)
                            {
                                continue;
                            }
                            else
                            {
                                curChar = (char)rndNumber;
                                password = password + curChar;
                                continue;
                            }
                        }

                        // The active passwords are loaded once, before the uniqueness check.
                        List<string> activePasswords = this.GetDAO<ExamineeExamDAO>().GetAllActivePasswords();

                        bool hasPass = true;
                        // The whole active list is scanned again after each replacement, since a
                        // password from ExamineeEditViewModel.GeneratePassword can clash too; the
                        // loop ends only after a full pass with no match.
                        while (hasPass)
                        {
                            hasPass = false;
                            foreach (string existPass in activePasswords)
                            {
                                if (existPass == password)
                                {
                                    hasPass = true;
                                    password = ExamineeEditViewModel.GeneratePassword(rand, false);
                                    break;
                                }
                            }
                        }

                        //создалили массив с информацией о экзаменах
                        List<ExamineeExam> examineeExamsData = new List<ExamineeExam>();
                        foreach (var typeExamId in typeExamIds)
                        {
                            // Single() needs exactly one TypeExam with the id and throws
                            // otherwise. The whole list is later passed to GetResaleByStatement
                            // for every exam.
                            examineeExamsData.Add(new ExamineeExam() { TypeExam_Id = typeExamId, TypeExam = unitOfWork.DbSet<TypeExam>().Where(x => x.Id == typeExamId).Single() });
                        }
                        //сохранили экзамены
                        List<ExamineeExam> examineeExamsAdded = new List<ExamineeExam>();
                        foreach (ExamineeExam e in examineeExamsData)
                        {
                            // Each record is created by a DAO on the shared unitOfWork and saved
                            // with the others by the SaveChanges below.
                            ExamineeExamDAO dao = new ExamineeExamDAO(unitOfWork);
                            ExamineeExam examineeExam = dao.Create();
                            examineeExam.TypeExam_Id = e.TypeExam_Id;
                            examineeExam.IsActive = true;
                            examineeExam.Passed = null;
                            examineeExam.ExamineePassword = password;
                            examineeExam.Exam_Id = _examId;
                            examineeExam.Examinee_Id = addingExamineeId;
                            // The inspection ids mirror the exam and examinee ids just set.
                            examineeExam.InspectionExam_Id = examineeExam.Exam_Id;
                            examineeExam.InspectionExaminee_Id = examineeExam.Examinee_Id;
                            examineeExam.MarkedForSpending = false;
                            examineeExam.HasStarted = false;
                            // The category string comes from the statement alone, so every record
                            // for this examinee gets the same value.
                            examineeExam.Category = examineeExamBLL.protocolEditModel.GetStringCategoriesByStatement(epguStatement);
                            examineeExam.Allowed = true;
                            examineeExam.Resale = examineeExamBLL.GetResaleByStatement(epguStatement, e.TypeExam_Id, examineeExamsData);

                            // For the listed type ids only, EndDate is the ProtocolDate of the
                            // exam found by Exam_Id, and First() throws if none matches; other
                            // types leave EndDate unset.
                            switch (examineeExam.TypeExam_Id)
                            {
                                case 16:
                                case 17:
                                case 18:
                                case 19:
                                case 20:
                                case 21:
                                case 22:
                                case 23:
                                case 24:
                                case 26:
                                    examineeExam.EndDate = (unitOfWork.DbSet<Core.Data.Exam>().Where(x => x.Id == examineeExam.Exam_Id).First()).ProtocolDate;
                                    break;
                                default:
                                    break;
                            }

                            examineeExam.PguId = epguStatement.PguId;

                            examineeExamsAdded.Add(examineeExam);
                        }

                        //поплыли дальше

                        try
                        {
                            // One save covers all exam records of this selection. Only
                            // ApplicationException is caught: its message is shown and the loop
                            // moves to the next selection, while the examinee saved earlier stays
                            // saved. Other exceptions leave the method.
                            unitOfWork.SaveChanges();
                            // For region code 50, each record's Inspection_Id is set to its own Id
                            // and saved again; this must follow the first save, since the Ids are
                            // read after it.
                            if (Current.RegionCode == 50)
                            {
                                foreach (var added in examineeExamsAdded)
                                {
                                    added.Inspection_Id = added.Id;
                                }
                                unitOfWork.SaveChanges();
                            }
                        }
                        catch (ApplicationException ex2)
                        {
                            ((IView)_view).ShowMessage("Невозможно сохранить запись: " + ExceptionHelper.GetFullMessage(ex2), MessageBoxButton.OK, MessageBoxImage.Exclamation);
                        }
                    }
                }
                // Сохранение и закрытие
                RaiseExecutionFinishedEvent(Model);
                return;
            }
        }


        /// <summary>
        /// A new RelayCommand is built each time the property is read.
        /// </summary>
        public virtual ICommand AddEpguStatementToProtocolCommand
        {
            get { return new RelayCommand(AddEpguStatementToProtocol); }
        }
        /// <summary>
        /// Setting the client rebuilds the shown statement list before the change notice.
        /// </summary>
        public Exam_ExamClient Exam_ExamClient
        {
            get
            {
                return _Exam_ExamClient;
            }
            set
            {
                _Exam_ExamClient = value;
                RefreshEPGUCollection();
                OnPropertyChanged(() => Exam_ExamClient);
            }
        }

        /// <summary>
        /// The view must be a SelectFromEPGUWinForm: the rebuilt list is bound by setting its
        /// dataBindingSource.DataSource, and any other view type throws on the cast.
        /// </summary>
        protected void RefreshEPGUCollection()
        {
            // A fresh list is built each time, so selections made before a client change are
            // dropped. A null client keeps every statement; otherwise only statements whose
            // EducationInstitushionId equals the client's Id are kept.
            EPGUListBox = new List<EPGUListBoxItem>();
            foreach (var item in startList)
            {
                if (Exam_ExamClient != null)
                {
                    if (item.EducationInstitushionId != Exam_ExamClient.Id)
                    {
                        continue;
                    }
                }
                EPGUListBox.Add(new EPGUListBoxItem(item, false));
            }
            ((IS.DaldeNia.UI.Exam.WinForms.SelectFromEPGUWinForm)_view).dataBindingSource.DataSource = EPGUListBox;
        }

        /// <summary>
        /// Only the rows the view returns from VisibleRows are changed, not the whole EPGUListBox.
        /// </summary>
        public bool CheckAll
        {
            get
            {
                return _checkAll;
            }
            set
            {
                List<EPGUListBoxItem> filteredCollection = _view.VisibleRows;
                bool firstIter = false;
                if (value)
                {
                    
					foreach (var item in filteredCollection)
					{
						// Rows already at the target value are skipped. firstIter is read back
						// from IsSelected after each assignment and stops the loop only if an
						// assignment does not hold; otherwise every listed row ends up selected.
						if (item.IsSelected != value && !firstIter)
						{
							item.IsSelected= true;
							firstIter = !item.IsSelected;
						}
					}
					
                    // A notice for EPGUListBox is raised too, so bindings on the list refresh
                    // after the row flags change.
                    OnPropertyChanged(() => EPGUListBox);
                    _checkAll = value;
                    OnPropertyChanged(() => CheckAll);
                }
                else
                {
                    foreach (var item in filteredCollection)
                    {
                        // Same loop as above with false as the target, so every listed row ends up
                        // cleared unless an assignment does not hold.
                        if (item.IsSelected != value && !firstIter)
                        {
                            item.IsSelected = false;
                            firstIter = item.IsSelected;
                        }
                    }
                    OnPropertyChanged(() => EPGUListBox);
                    _checkAll = value;
                    OnPropertyChanged(() => CheckAll);
                }
            }
        }

        #endregion
    }
}
