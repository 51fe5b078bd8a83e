/*
 * Edit view model of a licence withdrawal. A new record copies surname, first name, middle name
 * and birth date from an EPGUCertificateIssueStatement passed as the first property. Saving needs
 * a surname, a birth date and a start date, and an end date not before the start.
 */
using System.Windows;
using IS.DaldeNia.Core.Data;
using IS.DaldeNia.DAL.Stealing;
using IS.DaldeNia.Platform.Core.Data.Enum;
using IS.DaldeNia.UI.Common.ViewModels;

namespace IS.DaldeNia.UI.Stealing.ViewModels
{
    /// <summary>
    /// A licence withdrawal reported by the traffic police; a new one is of the applicant of the
    /// statement given.
    /// </summary>
    public class GibddDeprivationEditViewModel : AbstractEditViewModel<GibddDeprivation, GibddDeprivationDAO, IEditView>
    {
        public GibddDeprivationEditViewModel(ExecuteType executeType, GibddDeprivation item, IEditView view, object[] properties)
            : base(executeType, item, view)
        {
            // With no properties, or with anything other than a statement in first place, a new
            // record starts blank.
            var statement = properties != null && properties.Length > 0 ? properties[0] as EPGUCertificateIssueStatement : null;
            // An existing item is never overwritten, even when a statement is passed.
            if (item == null && statement != null)
            {
                Model.Surname = statement.PhysicalSurname;
                Model.Firstname = statement.PhysicalFirstname;
                Model.Middlename = statement.PhysicalMiddlename;
                Model.BirthDate = statement.PhysicalBirthDate;
            }
        }

        protected override bool IsValidate()
        {
            if (string.IsNullOrWhiteSpace(Model.Surname) || !Model.BirthDate.HasValue || !Model.DeprivationDate.HasValue)
            {
                _view.ShowMessage("Заполните фамилию, дату рождения и дату лишения.", MessageBoxButton.OK, MessageBoxImage.Warning);
                return false;
            }
            // A missing end date passes. For example, a start of 10.03 with an end of 01.03 is
            // refused, while equal dates are allowed.
            if (Model.DeprivationEndDate.HasValue && Model.DeprivationEndDate < Model.DeprivationDate)
            {
                _view.ShowMessage("Окончание лишения раньше его начала.", MessageBoxButton.OK, MessageBoxImage.Warning);
                return false;
            }
            // The base checks run only after both withdrawal rules pass.
            return base.IsValidate();
        }
    }
}
