/*
 * Backs the examinee edit form. It loads the sorted lists behind the combo boxes and fills
 * defaults for a new record. It can copy personal data from a chosen physical person, and it
 * builds the nested education-document view model. Region codes 50 and 71 follow a stricter path:
 * saving requires an exam client, surname and name, and fills any missing number, password, login
 * and group. Adding in those regions saves twice, with the new Id copied into Inspection_Id
 * between the two saves. Every save first records seven name and document fields as autocomplete
 * values, scoped to the inspector or shared.
 */
#region

using System;
using System.Linq;
using System.Security.Cryptography;
using System.Windows;
using System.Windows.Data;
using System.Windows.Input;
using IS.DaldeNia.Core.Data;
using IS.DaldeNia.Core.Data.Consts;
using IS.DaldeNia.DAL.Certificate;
using IS.DaldeNia.DAL.Common;
using IS.DaldeNia.DAL.Exam;
using IS.DaldeNia.DAL.NSI;
using IS.DaldeNia.Platform.Core.Data.Enum;
using IS.DaldeNia.Platform.DAL.Common;
using IS.DaldeNia.UI.Common;
using IS.DaldeNia.UI.Common.ViewModels;
using IS.DaldeNia.UI.Common.WinForms;
using IS.DaldeNia.UI.NSI.WinForms;
using IS.DaldeNia.UI.Exam.WinForms;

#endregion

namespace IS.DaldeNia.UI.Exam.ViewModels
{
    /// <summary>
    /// Edit view model for one Examinee, working with the form through the IExamineeEditWinForms
    /// view.
    /// </summary>
    public class ExamineeEditViewModel : AbstractEditViewModel<Examinee, ExamineeDAO, IExamineeEditWinForms>
    {
        private readonly IExamineeEditWinForms _view;
        /// <summary>
        /// Child view model for the examinee's education documents. It is created at the end of the
        /// constructor with the Id the model had then, and SaveExaminee passes it the Id again
        /// after a save.
        /// </summary>
        public readonly ExamineeEducationDocumentDataViewModel ExamineeEducationDocumentViewModel;

        /// <summary>
        /// Set once in the constructor when region option 226 has the value "1". It turns on the
        /// missing-birth-date question in IsValidate.
        /// </summary>
        private readonly bool _showWarningMessages;
        /// <summary>
        /// Toggles on each validation that passes without a birth date, so the stored answer is
        /// reused only by the very next call.
        /// </summary>
        private bool isMessageShowed;
        /// <summary>
        /// Holds the user's last answer to the birth-date question; true means Yes, save anyway.
        /// </summary>
        private bool dialogResult;
        #region Конструктор

        /// <summary>
        /// The optional first element of properties is an exam client that presets and locks the
        /// exam client choice for a new record in regions 50 and 71.
        /// </summary>
        public ExamineeEditViewModel(ExecuteType executeType, Examinee item, IExamineeEditWinForms view, object[] properties)
            : base(executeType, item, view)
        {
            _view = view;

            // Only the exact value "1" enables the warnings; a missing option or any other value
            // leaves them off.
            var showWarningMessageRegionOption = GetDAO<RegionOptionDAO>().Get(226);
            if (showWarningMessageRegionOption != null && showWarningMessageRegionOption.ValueData == "1")
            {
                _showWarningMessages = true;
            }
            
            if (executeType == ExecuteType.Add)
            {
                Model.Blocked = false;
                Model.IsActive = true;

                Model.Inspectorate = GetDAO<InspectorateDAO>().GetById(Current.Inspectorate_Id);

                // A number is requested here for every new record, but regions 50 and 71 clear it
                // just below, and Save then numbers the record per exam client.
                Model.Number = Client.GetExamineeNumber();

                if (Current.RegionCode == 50 || Current.RegionCode == 71)
                {
                    Model.Number = null;
                    // This reads ExamClientCollection, so LoadData must already have filled it.
                    // The default is the first client by name, or null when the inspector has
                    // none.
                    Model.ExamClient_Id = ExamClientCollection.SourceCollection.OfType<Exam_ExamClient>().FirstOrDefault()?.Id;
                }

                // An exam client passed in properties overrides the first-in-list default and
                // disables the selector so it cannot be changed.
                if ((Current.RegionCode == 50 || Current.RegionCode == 71) && (properties != null && properties.Length > 0) && (Exam_ExamClient)properties[0] != null)
                {
                    Model.ExamClient_Id = ((Exam_ExamClient)properties[0]).Id;
                    ((ExamineeEditWinForm)_view).SetDisableExamClient();
                }

            }
            else
            {
                ((ExamineeEditWinForm)_view).SetDisableExamClient();
            }
            
            // Created last so that it receives the final Model.Id and the translated execute type.
            ExamineeEducationDocumentViewModel = new ExamineeEducationDocumentDataViewModel(ConvertExecuteType(executeType), view, Model.Id);
        }

        /// <summary>
        /// Maps the form mode: EditReadOnly becomes Archive, any other read-only mode becomes
        /// Ordinary, and editable modes become Edit.
        /// </summary>
        DataFormExecuteType ConvertExecuteType(ExecuteType executeType)
        {
            if (executeType == ExecuteType.EditReadOnly)
                return DataFormExecuteType.Archive;

            return IsReadOnly ? DataFormExecuteType.Ordinary : DataFormExecuteType.Edit;
        }
        #endregion

        #region Заполнение комбо-боксов

        public ListCollectionView EducationDocumentTypeCollection { get; private set; }
        public ListCollectionView ExamClientCollection { get; private set; }
        public ListCollectionView IdentityDocumentTypeCollection { get; private set; }

        /// <summary>
        /// Fills the three combo-box sources, each sorted by Name. Exam clients are limited to
        /// those returned for the current inspector and its IsMain flag.
        /// </summary>
        protected override void LoadData()
        {
            EducationDocumentTypeCollection = new ListCollectionView(GetDAO<EducationDocumentTypeDAO>().GetAll().OrderBy(x => x.Name).ToList());
            IdentityDocumentTypeCollection = new ListCollectionView(GetDAO<IdentityDocumentTypeDAO>().GetAll().OrderBy(x => x.Name).ToList());
            ExamClientCollection = new ListCollectionView(GetDAO<Exam_ExamClientDAO>().GetForInspector(Current.Inspector_Id, Current.IsMain).OrderBy(x => x.Name).ToList());
        }

        /// <summary>
        /// Inverse of IsReadOnly, for bindings that enable controls only when editing is allowed.
        /// </summary>
        public bool IsNotReadOnly
        {
            get { return !IsReadOnly; }
        }
        #endregion

        #region ЗаполнитьПоСуществующему

        /// <summary>
        /// Opens a person picker and, when the chosen item is a physical person, copies that
        /// person's full record into the model. Any other choice only shows a warning and changes
        /// nothing.
        /// </summary>
        public void FillByExisting(bool isPhysical)
        {
            new SelectedPersonDataWinForm().Execute(DataFormExecuteType.Selected, item =>
                                                                                      {
                                                                                          if (item.IsPhysical)
                                                                                          {
                                                                                              var physicalPerson = GetDAO<PhysicalPersonDAO>().GetById(item.Id);

                                                                                              // Note the field mapping: the model keeps the
                                                                                              // surname in FirstName, the first name in Name and
                                                                                              // the middle name in LastName, which matches the
                                                                                              // surname and middlename autocomplete categories in
                                                                                              // Save.
                                                                                              Model.FirstName = physicalPerson.Surname;
                                                                                              Model.IdentityDocumentIssued = physicalPerson.IdentityDocumentIssued;
                                                                                              Model.IdentityDocumentIssueDate = physicalPerson.IdentityDocumentIssueDate;
                                                                                              Model.IdentityDocumentNumber = physicalPerson.IdentityDocumentNumber;
                                                                                              // If the source has no document type, the examinee's
                                                                                              // current type is kept rather than cleared.
                                                                                              if (physicalPerson.IdentityDocumentType != null)
                                                                                              {
                                                                                                  Model.IdentityDocumentType_Id = physicalPerson.IdentityDocumentType.Id;
                                                                                              }
                                                                                              Model.LastName = physicalPerson.Middlename;
                                                                                              Model.Name = physicalPerson.Firstname;
                                                                                              Model.BirthDate = physicalPerson.BirthDate;
                                                                                              Model.BirthPlace = physicalPerson.Birthplace;
                                                                                              Model.RegistrationAddress = physicalPerson.FullAddress;

                                                                                              // Raises change for Model as a whole, so every
                                                                                              // binding that reads the model refreshes at once.
                                                                                              OnPropertyChanged(() => Model);
                                                                                          }
                                                                                          else
                                                                                          {
                                                                                              _view.ShowMessage("Должно быть выбрано физическое лицо.", MessageBoxButton.OK,
                                                                                                                MessageBoxImage.Warning);
                                                                                          }
                                                                                      }, Model, true, false, false);
        }
        #endregion

        public EducationalInstitution Institution
        {
            // Loads the institution by Id on first access and caches it on Model. A null Id yields
            // null, and that lookup repeats on each read.
            get { return Model.EducationalInstitution ?? (Model.EducationalInstitution = Model.EducationalInstitution_Id.HasValue ? GetDAO<EducationalInstitutionDAO>().GetById(Model.EducationalInstitution_Id.Value) : null); }
            set
            {
                // Keeps the Id and the institution name text in step. Clearing the choice empties
                // both.
                if (value == null)
                {
                    Model.EducationalInstitution_Id = null;
                    Model.Institution = null;
                }
                else
                {
                    Model.EducationalInstitution_Id = value.Id;
                    Model.Institution = value.Name;
                }
                OnPropertyChanged(() => Model);
            }
        }

        #region Валидация
        protected override bool IsValidate()
        {
            

            // With warnings on and no birth date, the user is asked once. Yes lets this call pass
            // and sets isMessageShowed, so the next call passes without asking and resets the
            // flag. No fails validation and leaves the flag clear, so the question is asked again
            // next time.
            if (_showWarningMessages)
            {
                if (!Model.BirthDate.HasValue)
                {
                    if (!isMessageShowed)
                    {
                        dialogResult = _view.ShowMessage("Не заполнена дата рождения экзаменуемого. Все равно сохранить?", MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes;
                    }
                    if (!dialogResult)
                    {
                        return false;
                    }
                    isMessageShowed = !isMessageShowed;
                }
            }

            return base.IsValidate();
        }
        #endregion

        #region SaveExamineeCommand

        public ICommand SaveExamineeCommand
        {
            get { return new RelayCommand(SaveExaminee); }
        }
        protected override bool Save(bool exit)
        {
            

            // For regions 50 and 71 these checks stop the save with a message before anything is
            // written. The missing exam client is reported as an inspection in 71 and as an
            // educational institution in 50.
            if (Current.RegionCode == 50 || Current.RegionCode == 71)
            {
                if (!Model.ExamClient_Id.HasValue)
                {
                    if (Current.RegionCode == 71)
                    {
                        _view.ShowMessage("Не заполнена инспекция", MessageBoxButton.OK, MessageBoxImage.Exclamation);
                        return false;
                    }
                    else
                    {
                        _view.ShowMessage("Не заполнено учебное заведение", MessageBoxButton.OK, MessageBoxImage.Exclamation);
                        return false;
                    }
                }
                if (Model.FirstName == null)
                {
                    _view.ShowMessage("Не заполнена фамилия", MessageBoxButton.OK, MessageBoxImage.Exclamation);
                    return false;
                }
                if (Model.Name == null)
                {
                    _view.ShowMessage("Не заполнено имя", MessageBoxButton.OK, MessageBoxImage.Exclamation);
                    return false;
                }
                if (!Model.Number.HasValue)
                {
                    // Numbers records per exam client: with a current maximum of 41, this record
                    // gets 42.
                    Model.Number = Client.GetMaxNumber(Model.ExamClient_Id.Value) + 1;
                }
                if (string.IsNullOrEmpty(Model.Password))
                {
                    // Generates an 8-digit numeric password only when none is set, so editing
                    // keeps the existing password.
                    Model.Password = GeneratePassword(new Random(CreateRandomSeed()), true);
                }
                // The exam client name is read through a separate unit of work, only to build the
                // login.
                using (var uow = new UnitOfWork(false))
                {
                    var dao = new Exam_ExamClientDAO(uow);
                    var examClientName = dao.GetById(Model.ExamClient_Id.Value).Name;
                    int n;
                    // If the name is empty or does not end in a digit, the login is Number-Name,
                    // for example 42-Lyceum, or 42- for an empty name.
                    if (examClientName.Length == 0 || !int.TryParse(examClientName.Substring(examClientName.Length - 1, 1), out n))
                    {
                        Model.Login = Model.Number + "-" + examClientName;
                    } else
                    {
                        string trailingDigits = "";
                        // Strips digits from the end of the name one at a time, collecting them in
                        // order. For "School 17" and number 42, trailingDigits becomes "17" and
                        // the login is 42-17.
                        while(examClientName.Length > 0 && int.TryParse(examClientName.Substring(examClientName.Length - 1, 1), out n))
                        {
                            trailingDigits = examClientName.Substring(examClientName.Length - 1, 1) + trailingDigits;
                            examClientName = examClientName.Substring(0, examClientName.Length - 1);
                        }
                        Model.Login = Model.Number + "-" + trailingDigits;
                    }
                }

                // The group is recalculated from the exam client on every save in these regions.
                Model.Group_Id = Client.GetGroupGOSTEHNADZOR(Model.ExamClient_Id.Value);
            }

            // All seven values are added before base.Save is called, so they are recorded whatever
            // that call then does. They are tied to the inspector when UseAutoCompleteInspector is
            // on and shared (null inspector) otherwise.
            GetDAO<AutoCompleteDAO>().AddValue(ClientOptionManager.UseAutoCompleteInspector ? Current.Inspector_Id : (long?)null, Model.Name, AutoCompleteTypeConsts.Name, true);
            GetDAO<AutoCompleteDAO>().AddValue(ClientOptionManager.UseAutoCompleteInspector ? Current.Inspector_Id : (long?)null, Model.FirstName, AutoCompleteTypeConsts.Surname, true);
            GetDAO<AutoCompleteDAO>().AddValue(ClientOptionManager.UseAutoCompleteInspector ? Current.Inspector_Id : (long?)null, Model.LastName, AutoCompleteTypeConsts.Middlename, true);
            GetDAO<AutoCompleteDAO>().AddValue(ClientOptionManager.UseAutoCompleteInspector ? Current.Inspector_Id : (long?)null, Model.EducationDocumentQualification, AutoCompleteTypeConsts.Qualification, true);
            GetDAO<AutoCompleteDAO>().AddValue(ClientOptionManager.UseAutoCompleteInspector ? Current.Inspector_Id : (long?)null, Model.IdentityDocumentIssued, AutoCompleteTypeConsts.IssuedIdentityDocument, true);
            GetDAO<AutoCompleteDAO>().AddValue(ClientOptionManager.UseAutoCompleteInspector ? Current.Inspector_Id : (long?)null, Model.MedicalCertificateIssued, AutoCompleteTypeConsts.IssuedMedicalCertificate, true);
            GetDAO<AutoCompleteDAO>().AddValue(ClientOptionManager.UseAutoCompleteInspector ? Current.Inspector_Id : (long?)null, Model.DriverLicenseIssued, AutoCompleteTypeConsts.DriverLicenseIssued, true);


            return base.Save(exit);
        }

        /// <summary>
        /// Saves without closing and ignores the result. A nonzero Id afterwards is passed to the
        /// education-document view model, so documents can be linked to a newly created examinee.
        /// </summary>
        public void SaveExaminee()
        {
            Save(false);

            if (Model.Id != 0)
            {
                ExamineeEducationDocumentViewModel.SetExamineeId(Model.Id);
            }
        }

        protected override void SaveAndExit()
        {
            
            // In add mode for regions 50 and 71, the first save obtains the new Id and the second
            // save stores it in Inspection_Id and exits. If the first save fails, nothing else
            // happens. In read-only mode no save runs, but Inspection_Id is still set to the
            // current Id.
            if (Current.RegionCode == 50 || Current.RegionCode == 71)
            {
                if (_executeType == ExecuteType.Add)
                {
                    if (!IsReadOnly && !Save(false))
                    {
                        return;
                    }

                    Model.Inspection_Id = Model.Id;

                    if (!IsReadOnly)
                    {
                        Save(true);
                    }
                }
                else
                {
                    if (!IsReadOnly)
                    {
                        Save(true);
                    }
                }
            }
            else
            {
                if (!IsReadOnly)
                {
                    Save(true);
                }
            }
        }

        /// <summary>
        /// Turns four cryptographically random bytes into an int seed. The seed may be negative,
        /// which Random accepts.
        /// </summary>
        internal static int CreateRandomSeed()
        {
            var bytes = new byte[4];
            using (var rng = new RNGCryptoServiceProvider())
            {
                rng.GetBytes(bytes);
            }
            return BitConverter.ToInt32(bytes, 0);
        }

        /// <summary>
        /// Always returns exactly 8 characters, because each loop pass appends one and the loop
        /// stops at length 8. The characters are digits only when isNumeric is true, and uppercase
        /// Latin letters plus digits otherwise.
        /// </summary>
        public static string GeneratePassword(Random rand, bool isNumeric)
        {
            var allowedChars = isNumeric ? "0123456789" : "ABCDEFGHIJKLMNOPQRSTUVWXYZ0123456789";
            var password = "";
            do
            {
                // Next(n) returns 0 to n - 1, so the index always falls inside allowedChars.
                var tempIndex = rand.Next(allowedChars.Length);
                password += allowedChars[tempIndex].ToString();
            }
            while (password.Length < 8);
            return password;
        }
        #endregion 
    }
}
