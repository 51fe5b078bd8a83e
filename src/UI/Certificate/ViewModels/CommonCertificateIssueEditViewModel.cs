using System;
using System.Linq;
using System.Windows;
using IS.DaldeNia.Core.Data;
using IS.DaldeNia.Core.Data.Consts.Certificate;
using IS.DaldeNia.DAL.Certificate;
using IS.DaldeNia.Platform.Core.Data;
using IS.DaldeNia.Platform.Core.Data.Enum;
using IS.DaldeNia.Platform.DAL.Common;
using IS.DaldeNia.UI.Common.ViewModels;

namespace IS.DaldeNia.UI.Certificate.ViewModels
{
    /// <summary>
    /// An issue of a tractor driver's certificate: a new one filled from the exam data the caller passes,
    /// or a stored one to view or change.
    /// </summary>
    public class CommonCertificateIssueEditViewModel : AbstractEditViewModel<CommonCertificateOperation, CommonCertificateOperationDAO, IEditView>
    {
        /// <summary>
        /// The form's data read by position: 0 the person's id, 1 the kind (TypeCertificate), 2 the operation
        /// type, 4 on creation { exam type names, Exam, Examinee, issue reason, comment }, 7 the statement's
        /// portal id.
        /// </summary>
        public CommonCertificateIssueEditViewModel(ExecuteType executeType, CommonCertificateOperation item, IEditView view, object[] properties)
            : base(executeType, item, view)
        {
            IsTemporary = properties != null && properties.Length > 1 && properties[1] is int && (int)properties[1] == TypeCertificate.TEMP;
            if (item == null && properties != null)
            {
                Fill(properties);
            }
        }

        /// <summary>
        /// A temporary certificate, issued without a blank.
        /// </summary>
        public bool IsTemporary { get; private set; }

        /// <summary>
        /// The person and the operation type, as the form's heading shows them.
        /// </summary>
        public string Title
        {
            get
            {
                var person = Model.Person_Id.HasValue ? (PhysicalPerson)_context.Find(typeof(PhysicalPerson), Model.Person_Id.Value) : null;
                var type = Model.OperationType_Id.HasValue ? (OperationType)_context.Find(typeof(OperationType), Model.OperationType_Id.Value) : null;
                return string.Format("{0}: {1}", type != null ? type.Name : "Операция", person != null
                    ? string.Format("{0} {1} {2}, № {3}", person.Surname, person.Firstname, person.Middlename, person.Number)
                    : "лицо не указано");
            }
        }

        protected override void ReloadAndFill(CommonCertificateOperation item)
        {
            if (item == null)
            {
                // A new issue is an issue after exams, with the protocol and medical certificate.
                Model = GetDAO<CertificateIssueOperationDAO>().Create();
                IsReadOnly = false;
                return;
            }
            base.ReloadAndFill(item);
        }

        protected override bool IsValidate()
        {
            if (!Model.OperationDate.HasValue)
            {
                _view.ShowMessage("Не указана дата выдачи удостоверения.", MessageBoxButton.OK, MessageBoxImage.Warning);
                return false;
            }
            if (!(Model.AI || Model.AII || Model.AIII || Model.AIV || Model.B || Model.C || Model.D || Model.E || Model.F))
            {
                _view.ShowMessage("Не отмечено ни одной категории.", MessageBoxButton.OK, MessageBoxImage.Warning);
                return false;
            }
            return base.IsValidate();
        }

        private void Fill(object[] properties)
        {
            var personId = properties[0] as long?;
            Model.Person_Id = personId == 0 ? null : personId;
            Model.OperationType_Id = properties.Length > 2 ? properties[2] as long? : null;
            Model.OperationDate = DateTime.Now;
            Model.EndDate = Model.OperationDate.Value.AddYears(10);
            Model.Inspector_Id = Current.Inspector_Id;
            Model.Inspectorate_Id = Current.Inspectorate_Id;
            var issue = (CertificateIssueOperation)Model;
            var data = properties.Length > 4 ? properties[4] as object[] : null;
            if (data != null)
            {
                SetCategories(data[0] as string);
                var exam = data[1] as Core.Data.Exam;
                if (exam != null)
                {
                    issue.ExamProtocolDate = exam.ProtocolDate;
                    issue.ExamProtocolNumber = exam.ProtocolNumber;
                }
                var examinee = data[2] as Examinee;
                if (examinee != null)
                {
                    issue.MedicalCertificateNumber = examinee.MedicalCertificateNumber;
                    issue.MedicalCertificateIssued = examinee.MedicalCertificateIssued;
                    issue.MedicalCertificateIssueDate = examinee.MedicalCertificateIssueDate;
                }
                Model.ReasonIssued = data[3] as string;
                var comment = data[4] as string;
                issue.Note = string.IsNullOrEmpty(comment) ? null : "Не сдано: " + comment;
            }
            if (properties.Length > 7)
            {
                issue.PguId = properties[7] as string;
            }
        }

        /// <summary>
        /// Opens the categories the exams were taken in: "AI, B(БЭ), B(Пр)" opens AI and B.
        /// </summary>
        private void SetCategories(string typeExamNames)
        {
            var names = (typeExamNames ?? string.Empty).Split(',').Select(name => name.Trim()).ToList();
            Func<string, bool> taken = category => names.Any(name => name == category || name.StartsWith(category + "("));
            Model.AI = taken("AI");
            Model.AII = taken("AII");
            Model.AIII = taken("AIII");
            Model.AIV = taken("AIV");
            Model.B = taken("B");
            Model.C = taken("C");
            Model.D = taken("D");
            Model.E = taken("E");
            Model.F = taken("F");
        }
    }
}
