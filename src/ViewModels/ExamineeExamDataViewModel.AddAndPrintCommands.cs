/*
 * Adds examinees to the current exam, either by hand or from certificate statements taken from the
 * public services portal, and prints the exam's logins, protocol and blank practice template. The
 * add commands run Add or AddFromEPGU, and AddFromEPGU reloads the list once a statement is
 * chosen. Show and EditFormProperties together feed the edit form. PrintExamV2 loads the exam's
 * client and two examinee lists and passes them to the report manager.
 */
using System.Linq;
using IS.DaldeNia.DAL.Common;
using IS.DaldeNia.DAL.EPGU;
using IS.DaldeNia.DAL.Exam;
using IS.DaldeNia.Platform.Core.Data.Enum;
using IS.DaldeNia.Core.Data;
using IS.DaldeNia.UI.Common.ViewModels;
using IS.DaldeNia.UI.Exam.Views;
using IS.DaldeNia.Platform.DAL.Common;
using IS.DaldeNia.UI.Exam.WinForms;
using IS.DaldeNia.UI.Common;
using IS.DaldeNia.UI.EPGU.WinForms;
using IS.DaldeNia.UI.GISGMP.WinForms;

namespace IS.DaldeNia.UI.Exam.ViewModels
{
    public partial class ExamineeExamDataViewModel : AbstractDataViewModel<ExamineeExamView, ExamineeExam,ExamineeExamViewDAO, IExamineeExamDataView>
    {
        public void AddFromEPGU()
        {
            // The unit of work loads the statements for the selection form and is disposed when
            // the using block ends.
            using (var uow = new UnitOfWork(false))
            {
                // Statements are looked up by the current exam's client id, passed as is even when
                // it is null.
                var certStatements = new EPGUCertificateIssueStatementViewDAO(uow).GetCertificateForAddToExam(CurrentExam.ExamClient_Id);
                new SelectFromEPGUWinForm().Execute(ExecuteType.NoExecute, null, item =>
                    {
                        // After the form reports a selection, the examinee list is reloaded, with
                        // null passed as the id.
                        RefreshCollectionById(null);
                    }, certStatements, CurrentExam.Id, CurrentExam.ExamClient_Id);
            }
        }

        private MyParentCommand AddCommand2
        {
            // A new command is built on every get, unlike the cached print commands, and it is
            // enabled only when the user has the "IN" right.
            get { return new MyParentCommand(MyParentCommandType.Form, Add, UserHasRights("IN")) { Caption = "Добавить экзаменуемого" }; }
        }

        private MyParentCommand AddFromEPGUCommand
        {
            get { return new MyParentCommand(MyParentCommandType.Form, AddFromEPGU, UserHasRights("IN")) { Caption = "Добавить по заявлению с Портала госуслуг" }; }
        }

        protected override void Show()
        {
            // With no selected row the edit form is not opened.
            if (SelectedItem != null)
            {
                // The form gets a fresh view that carries only the selected examinee's password,
                // while the exam and the current item come from EditFormProperties.
                _view.ExamineeExamEditForm.Execute(ExecuteType.Properties, new ExamineeExamView {ExamineePassword = SelectedItem.ExamineePassword}, null, EditFormProperties);
            }
        }

        protected override object[] EditFormProperties
        {
            get { return new object[] { CurrentExam, DataCollection.CurrentItem}; }
        }

        private MyParentCommand PrintLoginsCommand
        {
            get
            {
                // Built once on first access and then reused, and it is always enabled, as are the
                // other print commands.
                return _printLoginsCommand ?? (_printLoginsCommand = new MyParentCommand(MyParentCommandType.Form, PrintLogins, true){ Caption = "Печать списка логинов" });
            }
        }

        private MyParentCommand PrintExamCommand
        {
            get
            {
                return _printExamCommand ?? (_printExamCommand = new MyParentCommand(MyParentCommandType.Form, PrintExam, true) { Caption = "Печать протокола экзамена" });
            }
        }

        private MyParentCommand PrintEmptyPracticeTemplate
        {
            get
            {
                return _printEmptyPracticeTemplate ?? (_printEmptyPracticeTemplate = new MyParentCommand(MyParentCommandType.Form, PrintEmptyPracticeTemplateReport, true) { Caption = "Печать пустого шаблона практики" });
            }
        }

        private MyParentCommand PrintExamCommandV2
        {
            get
            {
                return _printExamCommandV2 ??
                       (_printExamCommandV2 =
                        new MyParentCommand(MyParentCommandType.Form,PrintExamV2, true) {Caption = "Печать протокола экзамена вариант 2"});
            }
        }

        private void PrintExamV2()
        {
            Exam_ExamClient examClient = null;
            // For an exam with no client, examClient stays null and is passed on as null.
            if (CurrentExam.ExamClient_Id != null)
            {
                examClient = GetDAO<Exam_ExamClientDAO>().GetById(CurrentExam.ExamClient_Id.Value);
            }
                var dao = GetDAO<ExamineeExamDAO>();
                var examinees = dao.GetExamineeExamByInstitutionId(CurrentExam.Institution_Id,CurrentExam.Institution_Guid);
                // Concat puts the exam's own examinees after the institution's and keeps an
                // examinee found in both lists twice, and ToList fixes the result before printing.
                examinees =
                    examinees.Concat(
                        dao.GetExamineeExamByExamId(CurrentExam.Id)).ToList();
                ExamProtocolReportManager.PrintExamV2(CurrentExam,examinees, examClient, Current.Inspector,Current.RegionCode, ClientOptionManager.TemplatesType);
        }
    }
}
