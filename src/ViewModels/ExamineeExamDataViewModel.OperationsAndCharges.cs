/*
 * Issues driver certificates and payment charges for examinees, from rows of an exam's result
 * grid. Both the issue flow and the charge flow start from the selected row. Each loads the exam
 * and the examinee, either by institution keys or by local ids. Each then asks the user to confirm
 * a matching person in a dialog, so later steps can run against a person id. The issue flow stamps
 * the new operation id onto every exam row of the same examinee password and links the GISGMP
 * payment to the person. The protocol update writes the exam's protocol date and number into each
 * row's operation and EPGU statement, and a command shows the examinee's history.
 */
namespace IS.DaldeNia.UI.Exam.ViewModels
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Linq.Expressions;
    using System.Windows;
    using System.Windows.Forms;



    using IS.Core.Data;
    using Platform.Core.Data;
    using IS.DaldeNia.Core.Data;
    using IS.DaldeNia.Core.Data.Consts;
    using IS.DaldeNia.Core.Data.Consts.Certificate;
    using Platform.Core.Data.Enum;
    using IS.DaldeNia.Platform.DAL.Common;
    using Common = IS.DaldeNia.Platform.DAL.Common;
    
    using IS.DaldeNia.Platform.Common;
    using IS.DaldeNia.Platform.SyncDB;
    using IS.DaldeNia.DAL.NSI;
    using IS.DaldeNia.DAL.Certificate;
    using IS.DaldeNia.DAL.Exam;
    using IS.DaldeNia.DAL.Operation;
    using IS.DaldeNia.DAL.Common;
    using IS.DaldeNia.UI.Common.ViewModels;
    using IS.DaldeNia.UI.Certificate.WinForms;
    using IS.DaldeNia.UI.Exam.Views;
    using IS.DaldeNia.UI.Exam.WinForms;
    using IS.DaldeNia.DAL.EPGU;
    using IS.DaldeNia.DAL.GISGMP;
    using IS.DaldeNia.BLL.GISGMP;
    using IS.DaldeNia.UI.GISGMP.WinForms;

    

    public partial class ExamineeExamDataViewModel : AbstractDataViewModel<ExamineeExamView, ExamineeExam, ExamineeExamViewDAO, IExamineeExamDataView>
    {
        /// <summary>
        /// Creates a certificate issue operation for the selected row, or reopens the one already
        /// linked. Set isTempIssueOperation to issue a temporary certificate; it also decides which
        /// existing operation types count as a conflict. Nothing happens when no row is selected.
        /// </summary>
        public void CreateOperation(bool isTempIssueOperation = false)
        {
            if (SelectedItem != null)
            {
                if (SelectedItem.Operation_Id == null)
                {
                    // The check is a case-insensitive substring search in PassedString. Answering
                    // No stops before any lookup, dialog or write; answering Yes issues anyway.
                    if ((SelectedItem.PassedString.IndexOf("Не сдан", StringComparison.CurrentCultureIgnoreCase) != -1) &&
                        (_view.ShowMessage("Данный экзамен не был сдан, продолжить создание?",
                                           MessageBoxButton.YesNo, MessageBoxImage.Warning)) == MessageBoxResult.No)
                    {
                        return;
                    }
                    // Clears the person held in shared state, so the issue form does not start
                    // from a person chosen in an earlier session.
                    Common.Current.SelectedPersonInPersonDataForm = null;
                    // Shortens the two parenthetical suffixes in the not-passed text to their
                    // abbreviations, so the comment stays compact. When NotPassed is null, the
                    // comment is an empty string, never null.
                    var comment = SelectedItem.NotPassed != null ? SelectedItem.NotPassed.Replace(" (Безопасная эксплуатация)", "(БЭ)").Replace(" (Эксплуатация машин)", "(ЭМ)") : "";
                    var typeExamNames = SelectedItem.TypeExamNamesString;
                    string issueReason = null;
                    // The issue reason is read only for region code 50 and only when the row has a
                    // PguId. Elsewhere it stays null, yet it still fills its slot in the data
                    // array below.
                    if (IS.DaldeNia.Platform.DAL.Common.Current.RegionCode == 50)
                    {
                        if (!String.IsNullOrEmpty(SelectedItem.PguId))
                        {
                            issueReason = GetDAO<EPGUCertificateIssueStatementDAO>().GetByPguId(SelectedItem.PguId).IssueReason;
                        }
                    }
                    Exam exam = null;
                    Examinee examinee = null;
                    // Rows imported from an institution are looked up by the institution's own ids
                    // plus its Guid. If that gives nothing, or the row has no institution keys,
                    // the local Exam_Id and Examinee_Id are used instead.
                    if (SelectedItem.Institution_Guid != null)
                    {
                        if (SelectedItem.InstitutionExam_Id != null)
                        {
                            exam = GetDAO<ExamDAO>().GetByInstitutionId(SelectedItem.InstitutionExam_Id.Value, SelectedItem.Institution_Guid.Value);
                            examinee = GetDAO<ExamineeDAO>().GetByInstitutionId(SelectedItem.InstitutionExaminee_Id.Value, SelectedItem.Institution_Guid.Value);
                        }
                    }
                    if (exam == null)
                    {
                        exam = GetDAO<ExamDAO>().GetById(SelectedItem.Exam_Id.Value);
                    }
                    if (examinee == null)
                    {
                        examinee = GetDAO<ExamineeDAO>().GetById(SelectedItem.Examinee_Id.Value);
                    }

                    // This is the starting type only. It may be turned into a
                    // change-of-certificate type further down, once a person is chosen.
                    long operationTypeId = isTempIssueOperation ? OperationTypeValue.ISSUE_CERTIFICATE_TEMP : OperationTypeValue.ISSUE_CERTIFICATE;
                    object[] objects = new object[] { };
                    long personId = 0;

                    // Looks for candidate persons by surname, first name and birth date, first in
                    // the current inspectorate. Only an empty result widens the search to all
                    // inspectorates, so local matches always take priority.
                    var persons = GetDAO<PersonViewDAO>().GetPersonByFIOAndBirthdate(examinee.Name, 
                                                                                     examinee.FirstName, 
                                                                                     examinee.BirthDate, 
                                                                                     null, 
                                                                                     Common.Current.Inspectorate_Id);
                    if (persons.Count == 0)
                    {
                        persons = GetDAO<PersonViewDAO>().GetPersonByFIOAndBirthdateAllInspectorates(examinee.Name, 
                                                                                                     examinee.FirstName, 
                                                                                                     examinee.BirthDate, 
                                                                                                     null);
                    }

                    // This PGU id comes from the examinee's record, not from the row's PguId used
                    // for the issue reason. It is used to show the EPGU statement in the person
                    // dialog and, in region 50, is passed to the issue form.
                    var pguId = GetDAO<ExamineeExamDAO>().GetPguId(examinee.Id, examinee.Institution_Id, examinee.Institution_Guid);
                    EPGUCertificateIssueStatement epguCertificateIssueStatement = null;
                    if(!String.IsNullOrEmpty(pguId))
                    {
                        epguCertificateIssueStatement = GetDAO<EPGUCertificateIssueStatementDAO>().GetByPguId(pguId);
                    }

                    var foundPersonByExamineeExamWinForm = new FoundPersonByExamineeExamWinForm(persons, examinee, epguCertificateIssueStatement);
                    // The callback stores the chosen person's Id in personId. If the dialog
                    // closes without a person, personId stays 0, the issue form is never executed
                    // and the payment is not linked to a person.
                    foundPersonByExamineeExamWinForm.GetPersonViewMethod = () => personId = foundPersonByExamineeExamWinForm.PersonView.Id;
                    foundPersonByExamineeExamWinForm.ShowDialog();

                    // Only a regular issue can become a change of certificate. If the chosen
                    // person already holds an active certificate, the operation is recorded as a
                    // change instead. A temporary issue keeps its type.
                    if ((operationTypeId == OperationTypeValue.ISSUE_CERTIFICATE) && foundPersonByExamineeExamWinForm.PersonView != null)
                    {
                        var previousActiveCertificate = GetDAO<CommonCertificateOperationDAO>().GetActiveCertificateBeforeView(foundPersonByExamineeExamWinForm.PersonView.Number.Value);
                        if (previousActiveCertificate != null)
                        {
                            operationTypeId = OperationTypeValue.CHANGE_CERTIFICATE_ISSUE_INCORRECT_INFO;
                        }
                    }

                    // The data array is read by the issue form by position: person id, certificate
                    // kind, operation type, a flag, the exam data array, and two more flags.
                    // Region 50 appends pguId as an eighth element, so the order must not change.
                    if (IS.DaldeNia.Platform.DAL.Common.Current.RegionCode == 50)
                    {
                        objects = new object[] { 
                            personId,
                            (isTempIssueOperation ? TypeCertificate.TEMP :  TypeCertificate.CERTIFICATE), //Флаг того, что выдаем временное удостоверения а не бланк
                            operationTypeId, 
                            false, 
                            new object[] { typeExamNames, exam, examinee, issueReason, comment },
                            true, false, pguId };
                    }
                    else
                    {
                        objects = new object[] { 
                            personId,
                            (isTempIssueOperation ? TypeCertificate.TEMP :  TypeCertificate.CERTIFICATE), //Флаг того, что выдаем временное удостоверения а не бланк
                            operationTypeId, 
                            false, 
                            new object[] { typeExamNames, exam, examinee, issueReason, comment },
                            true, false };
                    }
                    var commonCertificateIssueEditWinForm = new CommonCertificateIssueEditWinForm();
                    if (personId != 0)
                    {
                        ((IExecutableForm<CommonCertificateOperation>)commonCertificateIssueEditWinForm).Execute(ExecuteType.Add, null, null, objects);
                    }
                    // A non-zero created id means the form saved an operation. Every exam row
                    // sharing the examinee password and institution exam is then pointed at it, so
                    // sibling rows of the same examinee all report the operation.
                    if (commonCertificateIssueEditWinForm.GetCreatedId() != 0)
                    {
                        using (var unitOfWork = new UnitOfWork())
                        {
                            var examineeExamDAO = new ExamineeExamDAO(unitOfWork);
                            foreach (var examView in examineeExamDAO.GetByPassword(SelectedItem.ExamineePassword, SelectedItem.InstitutionExam_Id, SelectedItem.Institution_Guid))
                            {
                                examView.Operation_Id = commonCertificateIssueEditWinForm.GetCreatedId();
                            }
                            unitOfWork.SaveChanges();
                        }
                    }

                    // Links the GISGMP payment found by the row's PguId to the chosen person. This
                    // runs whether or not the issue form saved anything, as long as a person was
                    // picked.
                    if (personId != 0)
                    {
                        GetDAO<GISGMPPaymentDAO>().SetPersonId(personId, SelectedItem.PguId);
                    }
                    
                    RefreshCollection();
                }
                else
                {
                    // An operation already exists. Its type is classed as temporary or regular and
                    // compared with the request, and a mismatch blocks the action. For example, an
                    // existing ISSUE_CERTIFICATE_TEMP with isTempIssueOperation false gives
                    // Contains true != false, so the warning is shown and the method returns.
                    var listOperType = new List<long?>() { OperationTypeValue.ISSUE_CERTIFICATE_TEMP, OperationTypeValue.ISSUE_CERTIFICATE_TEMP_INFO };
                    if (listOperType.Contains(GetDAO<OperationDAO>().GetOperationType(SelectedItem.Operation_Id.Value)) != isTempIssueOperation)
                    {
                        _view.ShowMessage(isTempIssueOperation ? "По данному заявлению уже выполнена операция выдачи удостоверения. Выдача временного удостоверения невозможна." : "По данному заявлению уже выполнена операция выдачи временного удостоверения. Выдача удостоверения невозможна.",
                                          MessageBoxButton.OK, MessageBoxImage.Warning);

                        return;
                    }

                    if ((_view.ShowMessage("По данному заявлению уже выполнена операция. Хотите открыть ее?",
                                          MessageBoxButton.YesNo, MessageBoxImage.Warning)) == MessageBoxResult.Yes)
                    {
                        var commonCertificateIssueEditWinForm = new CommonCertificateIssueEditWinForm();
                        // In edit mode the person and operation type slots are null, and the row's
                        // Id takes the fifth slot instead of the exam data array. The form gets
                        // the operation itself from the DAO lookup.
                        var objects = new object[] { null, (isTempIssueOperation ? TypeCertificate.TEMP : TypeCertificate.CERTIFICATE), null, false, SelectedItem.Id, true, false };
                        ((IExecutableForm<CommonCertificateOperation>)commonCertificateIssueEditWinForm).Execute(ExecuteType.Edit, GetDAO<CommonCertificateOperationDAO>().GetById(SelectedItem.Operation_Id.Value), null, objects);

                    }
                }
            }
        }

        /// <summary>
        /// Copies the current exam's protocol date and number into the operation and EPGU statement
        /// linked to every row in DataCollection. A message is shown once all rows are done.
        /// </summary>
        public void UpdateInOperationAndPgu()
        {
            // Without the protocol date or number there is nothing to write.
            if (CurrentExam.ProtocolDate == null || String.IsNullOrEmpty(CurrentExam.ProtocolNumber))
            {
                return;
            }
            // Each row gets its own unit of work, so rows are handled independently of each other.
            foreach (ExamineeExamView examineeExamView in DataCollection)
            {
                using (var unitOfWork = new UnitOfWork())
                {
                    // Exams from an institution pass the protocol number unchanged. Other exams
                    // pass the number parsed as Int64, keeping its last five digits: "1234567"
                    // becomes 34567 and "00042" becomes 42.
                    new ExamineeExamDAO(unitOfWork).UpdateOperationAndPguByIds(examineeExamView.Operation_Id, examineeExamView.EPGU_Id, CurrentExam.ProtocolDate.Value, CurrentExam.Institution_Id != null ? CurrentExam.ProtocolNumber.ToString() : (Convert.ToInt64(CurrentExam.ProtocolNumber) % 100000).ToString());
                }
            }
            _view.ShowMessage("Были обновлены данные в заявлениях и операциях по всем экзаменуемым.", MessageBoxButton.OK, MessageBoxImage.Information);
        }

        /// <summary>
        /// Command target that works on the grid's current row. It does nothing when no row is
        /// selected.
        /// </summary>
        private void CreateCharge()
        {
            if (SelectedItem != null)
            {
                CreateCharge(SelectedItem);
            }
        }

        /// <summary>
        /// Builds a GISGMP charge for the given row and opens it in the charge edit form. The
        /// parameter hides the SelectedItem property, so every use of SelectedItem inside means the
        /// row passed in. Every validation failure is thrown as an exception and shown by the catch
        /// block as a warning. The row is refreshed afterwards whatever the outcome.
        /// </summary>
        public void CreateCharge(ExamineeExamView SelectedItem)
        {
            try
            {
                // Reads the inspectorate's bank options by number: 4 for the BIK, 30 for the bank
                // name and 16 for the account, as the error messages show. A blank value stops the
                // charge before any dialog appears.
                var optionDAO = GetDAO<OptionDAO>();
                var BikData = optionDAO.Get(Common.Current.Inspectorate_Id, 4L).ValueData;
                if (string.IsNullOrWhiteSpace(BikData))
                {
                    throw new ApplicationException("Заполните БИК в опциях!");
                }
                var BankData = optionDAO.Get(Common.Current.Inspectorate_Id, 30L).ValueData;
                if (string.IsNullOrWhiteSpace(BankData))
                {
                    throw new ApplicationException("Заполните наименование банка в опциях!");
                }
                var Account = optionDAO.Get(Common.Current.Inspectorate_Id, 16L).ValueData;
                if (string.IsNullOrWhiteSpace(Account))
                {
                    throw new ApplicationException("Заполните номер счета в опциях!");
                }
                // The treasury branch name comes from region option 61, not from the
                // inspectorate's options.
                var treasureBranch = GetDAO<RegionOptionDAO>().Get(61L).ValueData;
                if (string.IsNullOrWhiteSpace(treasureBranch))
                {
                    throw new ApplicationException("Заполните наименование органана федерального казначейства в опциях!");
                }

                // INN, KPP and OGRN all go into the supplier block of the charge, so each must be
                // set in the inspectorate directory.
                if (string.IsNullOrWhiteSpace(Common.Current.Inspectorate.INN))
                {
                    throw new ApplicationException("Заполните ИНН инспекции в справочнике инспекций!");
                }
                if (string.IsNullOrWhiteSpace(Common.Current.Inspectorate.KPP))
                {
                    throw new ApplicationException("Заполните КПП инспекции в справочнике инспекций!");
                }
                if (string.IsNullOrWhiteSpace(Common.Current.Inspectorate.OGRN))
                {
                    throw new ApplicationException("Заполните ОГРН инспекции в справочнике инспекций!");
                }
                if (string.IsNullOrWhiteSpace(SelectedItem.ExamineeIdentityDocumentNumber))
                {
                    throw new ApplicationException("Создание начисления невозможно. Отсутствует номер документа, удостоверяющего личность!");
                }
                if (SelectedItem.ExamineeIdentityDocumentTypeId == null)
                {
                    throw new ApplicationException("Создание начисления невозможно. Отсутствует тип документа, удостоверяющего личность!");
                }
                // The payer identifier is built from the document number, the document type code,
                // the country id held in idRussia and region option 221. A blank result aborts the
                // charge.
                var identityDocumentTypeCode = GetDAO<IdentityDocumentTypeDAO>().GetCodeById(SelectedItem.ExamineeIdentityDocumentTypeId.Value);
                var idRussia = 643;

                var idData = GISGMPHelper.GetPhysicalIdentifierDocument(SelectedItem.ExamineeIdentityDocumentNumber, identityDocumentTypeCode, idRussia, GetDAO<RegionOptionDAO>().Get(221L).ValueData);
                if (string.IsNullOrWhiteSpace(idData))
                {
                    throw new ApplicationException("Не удалось сформировать идентификатор ФЛ по документу!");             
                }
                // Uses the first OKATO code bound to the inspectorate, or "0" when it has none.
                var okato = GetDAO<OkatoDAO>().GetByInspectorateId(Common.Current.Inspectorate_Id).FirstOrDefault();
                var okatoCode = string.Empty;
                if (okato != null)
                {
                    okatoCode = okato.Code;
                }
                else
                {
                    okatoCode = "0";
                }
                Exam exam = null;
                Examinee examinee = null;
                // Unlike CreateOperation, there is no fallback here. With institution keys, only
                // the institution lookup is used; without them, only the local ids.
                if (SelectedItem.Institution_Guid != null && SelectedItem.InstitutionExam_Id != null)
                {
                    exam = GetDAO<ExamDAO>().GetByInstitutionId(SelectedItem.InstitutionExam_Id.Value, SelectedItem.Institution_Guid.Value);
                    examinee = GetDAO<ExamineeDAO>().GetByInstitutionId(SelectedItem.InstitutionExaminee_Id.Value, SelectedItem.Institution_Guid.Value);
                }
                else
                {
                    exam = GetDAO<ExamDAO>().GetById(SelectedItem.Exam_Id.Value);
                    examinee = GetDAO<ExamineeDAO>().GetById(SelectedItem.Examinee_Id.Value);
                }

                
                long personId = 0;

                // Person search uses the name and birth date stored on the row itself, local
                // inspectorate first, then all inspectorates. The dialog is opened without an EPGU
                // statement.
                var persons = GetDAO<PersonViewDAO>().GetPersonByFIOAndBirthdate(SelectedItem.ExamineeName, SelectedItem.ExamineeFirstName, SelectedItem.ExamineeBirthDate, null, Common.Current.Inspectorate_Id);
                if (persons.Count == 0)
                {
                    persons = GetDAO<PersonViewDAO>().GetPersonByFIOAndBirthdateAllInspectorates(SelectedItem.ExamineeName, SelectedItem.ExamineeFirstName, SelectedItem.ExamineeBirthDate, null);
                }
                var foundPersonByExamineeExamWinForm = new FoundPersonByExamineeExamWinForm(persons, examinee);
                foundPersonByExamineeExamWinForm.GetPersonViewMethod = () => personId = foundPersonByExamineeExamWinForm.PersonView.Id;
                foundPersonByExamineeExamWinForm.ShowDialog();


                // The person must be chosen in the dialog. Otherwise only a warning is shown and
                // no charge is built.
                if (foundPersonByExamineeExamWinForm.PersonView != null)
                {
                    using (var uow = new UnitOfWork())
                    {
                        var dao = new GISGMPChargeDAO(uow);
                        GISGMPCharge entity = new GISGMPCharge();
                        // The bill purpose is the name of the ISSUE_CERTIFICATE operation type,
                        // read through the same unit of work. This holds even for a temporary
                        // issue.
                        entity.BillBillDate = DateTime.Now;
                        string name = null;
                        name = new OperationTypeDAO(uow).GetById(OperationTypeValue.ISSUE_CERTIFICATE).Name;
                        entity.BillBillFor = name;

                        entity.BillSupplierOrgInfoINN = Common.Current.Inspectorate.INN;
                        entity.BillSupplierOrgInfoKPP = Common.Current.Inspectorate.KPP;
                        entity.BillSupplierOrgInfoName = Common.Current.Inspectorate.Name;
                        entity.BillSupplierOrgInfoOGRN = Common.Current.Inspectorate.OGRN;
                        // The total amount is left null and the charge is not yet linked to an
                        // operation. IsSended false marks it as not yet sent.
                        entity.BillTotalAmount = null;
                        entity.BillVersion = Common.Current.VersionGISGMP;
                        entity.BudgetIndexPaymentType = "ПЛ";
                        entity.BudgetIndexPurpose = "0";
                        entity.BudgetIndexStatus = "0";
                        entity.BudgetIndexTaxDocDate = "0";
                        entity.BudgetIndexTaxDocNumber = "0";
                        entity.BudgetIndexTaxPeriod = "0";
                        entity.ChangeStatus = "1";
                        entity.OKATO = okatoCode;
                        entity.TreasureBranch = treasureBranch;
                        entity.UnifiedPayerIdentifier = idData;
                        entity.Operation_Id = null;
                        entity.IsSended = false;
                        entity.BillSupplierOrgInfoAccountBankBIK = BikData;
                        entity.BillSupplierOrgInfoAccountBankName = BankData;
                        entity.BillSupplierOrgInfoAccountAccount = Account;
                        // The correspondent account is derived from the settlement account by the
                        // BLL. If validation fails, its message is thrown and ends up in the catch
                        // block's warning.
                        var correspondentAccount = new GISGMPChargeBLL(Common.Current.UserRights, _context).GetCorrespondentBankAccount(Account);
                        if (correspondentAccount.IsValidate)
                        {
                            entity.BillSupplierOrgInfoCorrespondentAccountBank = correspondentAccount.Data;
                        }
                        else
                        {
                            throw new Exception(correspondentAccount.Message);
                        }
                        entity.Person_Id = personId;
                        // Records the examinee password in PguId, prefixed with
                        // "ExamineePassword=", to tie the charge to this examinee.
                        entity.PguId = "ExamineePassword=" + SelectedItem.ExamineePassword;
                        entity.Inspectorate_Id = SelectedItem.Inspectorate_Id;
                        ((IExecutableForm<GISGMPChargeView>)new GISGMPChargeEditWinForm()).Execute(ExecuteType.Add, null, item =>
                        {
                            // When the form finishes an item, the callback adds a charge note
                            // carrying the bill id to every exam row with the same password. It
                            // writes through the same unit of work as the charge DAO.
                            new ExamineeExamDAO(uow).AddChargeNoteByPassword(SelectedItem.ExamineePassword, item.BillSupplierBillID);
                        }, entity);
                    }
                }
                else
                {
                    _view.ShowMessage("Не выбрано лицо для создания начисления!", MessageBoxButton.OK,
                                            MessageBoxImage.Warning);
                }

            }
            catch (Exception ex)
            {
                _view.ShowMessage("Ошибка при формировании начисления возникла ошибка!" + ExceptionHelper.GetFullMessage(ex), MessageBoxButton.OK, MessageBoxImage.Warning);
            }
            // Runs after success and after a caught error alike, so the row always shows the
            // current charge state.
            RefreshCollectionById(SelectedItem);
        }

        /// <summary>
        /// Built on first access and cached in _showHistoryCommand, so the same command object and
        /// glyphs are reused on later reads.
        /// </summary>
        private MyCommand ShowHistoryCommand
        {
            get
            {
                return _showHistoryCommand ??
                       (_showHistoryCommand = new MyCommand(ShowHistory, true)
                       {
                           Caption = "Результаты по всем протоколам",
                           LargeGlyph = BarIconHelper.GetGlyph("/Images/Icons32/history_32.png"),
                           SmallGlyph = BarIconHelper.GetGlyph("/Images/Icons16/history_16.png")
                       });
            }
        }

        /// <summary>
        /// Shows the examinee's results across all protocols. The history is looked up by both the
        /// local and the institution examinee id.
        /// </summary>
        private void ShowHistory()
        {
            if (SelectedItem != null)
            {
                string html = GetDAO<ExamineeViewDAO>().GetHistory(SelectedItem.Examinee_Id, SelectedItem.InstitutionExaminee_Id);
                // A null result means the examinee appears in no protocol. Otherwise the returned
                // HTML text is shown as the message body.
                if (html == null)
                {
                    _view.ShowMessage("Экзаменуемый отсутствует в протоколах",
                                      MessageBoxButton.OK, MessageBoxImage.Warning); 
                }
                else
                    _view.ShowMessage(html,
                                      MessageBoxButton.OK, MessageBoxImage.Warning);   
            }
            else
                _view.ShowMessage("Не выбран экзаменуемый",
                                      MessageBoxButton.OK, MessageBoxImage.Warning);
        }
    }
}
