/*
 * Holds the edit logic for an administrative violation record. A new record takes the current
 * inspectorate and, when the caller passes a statement, the applicant's name and birth date.
 * Saving first requires a surname, a violation date and an article.
 */
using System.Windows;
using IS.DaldeNia.Core.Data;
using IS.DaldeNia.DAL.AdministrativeViolation;
using IS.DaldeNia.Platform.Core.Data.Enum;
using IS.DaldeNia.Platform.DAL.Common;
using IS.DaldeNia.UI.Common.ViewModels;

namespace IS.DaldeNia.UI.AdministrativeViolation.ViewModels
{
    /// <summary>
    /// An administrative violation of a person; a new one is of the applicant of the statement given.
    /// </summary>
    public class AdministrativeViolationEditViewModel : AbstractEditViewModel<Core.Data.AdministrativeViolation, AdministrativeViolationDAO, IEditView>
    {
        public AdministrativeViolationEditViewModel(ExecuteType executeType, Core.Data.AdministrativeViolation item, IEditView view, object[] properties)
            : base(executeType, item, view)
        {
            // Only the first extra argument is read. A null or empty array, or an object that is
            // not a statement, leaves statement null, so a new record gets just the inspectorate.
            var statement = properties != null && properties.Length > 0 ? properties[0] as EPGUCertificateIssueStatement : null;
            if (item == null)
            {
                Model.Inspectorate_Id = Current.Inspectorate_Id;
                if (statement != null)
                {
                    Model.Surname = statement.PhysicalSurname;
                    Model.Firstname = statement.PhysicalFirstname;
                    Model.Middlename = statement.PhysicalMiddlename;
                    Model.BirthDate = statement.PhysicalBirthDate;
                }
            }
        }

        protected override bool IsValidate()
        {
            if (string.IsNullOrWhiteSpace(Model.Surname) || !Model.ViolationDate.HasValue || string.IsNullOrWhiteSpace(Model.Article))
            {
                _view.ShowMessage("Заполните фамилию, дату и статью правонарушения.", MessageBoxButton.OK, MessageBoxImage.Warning);
                return false;
            }
            // Passing these three checks still leaves the base class's validation to decide.
            return base.IsValidate();
        }
    }
}
