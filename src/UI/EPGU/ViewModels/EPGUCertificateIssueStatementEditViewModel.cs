using System;
using System.Windows;
using IS.DaldeNia.Core.Data;
using IS.DaldeNia.DAL.EPGU;
using IS.DaldeNia.Platform.Core.Data.Enum;
using IS.DaldeNia.Platform.DAL.Common;
using IS.DaldeNia.UI.Common.ViewModels;

namespace IS.DaldeNia.UI.EPGU.ViewModels
{
    /// <summary>
    /// A statement for a certificate: a new one filled from an examinee of a protocol, or a stored one.
    /// </summary>
    public class EPGUCertificateIssueStatementEditViewModel : AbstractEditViewModel<EPGUCertificateIssueStatement, EPGUCertificateIssueStatementDAO, IEditView>
    {
        /// <summary>
        /// On creation the data is read by position: 0 the service type's id, 1 the exam type names,
        /// 2 the Exam, 3 the Examinee.
        /// </summary>
        public EPGUCertificateIssueStatementEditViewModel(ExecuteType executeType, EPGUCertificateIssueStatement item, IEditView view, object[] properties)
            : base(executeType, item, view)
        {
            Service = "Заявление";
            if (properties != null && properties.Length > 0 && properties[0] is long)
            {
                var serviceType = GetDAO<EPGUServiceTypeDAO>().GetById((long)properties[0]);
                Service = serviceType != null ? serviceType.Name : Service;
            }
            if (item == null && properties != null && properties.Length > 3)
            {
                Fill(properties[1] as string, properties[2] as Core.Data.Exam, properties[3] as Examinee);
            }
        }

        /// <summary>
        /// The service asked for, with the categories when the statement comes from a protocol.
        /// </summary>
        public string Service { get; private set; }

        protected override bool IsValidate()
        {
            if (string.IsNullOrWhiteSpace(Model.PhysicalSurname) || string.IsNullOrWhiteSpace(Model.PhysicalFirstname) || !Model.PhysicalBirthDate.HasValue)
            {
                _view.ShowMessage("Заполните фамилию, имя и дату рождения заявителя.", MessageBoxButton.OK, MessageBoxImage.Warning);
                return false;
            }
            return base.IsValidate();
        }

        private void Fill(string typeExamNames, Core.Data.Exam exam, Examinee examinee)
        {
            Model.StatementDate = DateTime.Now;
            Model.Inspectorate_Id = Current.Inspectorate_Id;
            if (!string.IsNullOrEmpty(typeExamNames))
            {
                Service += ": " + typeExamNames;
            }
            if (exam != null)
            {
                Model.EducationInstitushionId = exam.ExamClient_Id;
            }
            if (examinee != null)
            {
                // The examinee's FirstName is the surname and LastName the patronymic.
                Model.PhysicalSurname = examinee.FirstName;
                Model.PhysicalFirstname = examinee.Name;
                Model.PhysicalMiddlename = examinee.LastName;
                Model.PhysicalBirthDate = examinee.BirthDate;
            }
        }
    }
}
