/*
 * Edit view model of a person card. A new card (item null) gets default values and a number taken
 * from PersonDAO. Saving is refused with a warning until surname, first name and birth date are
 * filled.
 */
using System.Windows;
using IS.DaldeNia.Core.Data;
using IS.DaldeNia.DAL.NSI;
using IS.DaldeNia.Platform.Core.Data.Enum;
using IS.DaldeNia.Platform.DAL.Common;
using IS.DaldeNia.UI.Common.ViewModels;

namespace IS.DaldeNia.UI.NSI.ViewModels
{
    /// <summary>
    /// A person card of the person register.
    /// </summary>
    public class PhysicalPersonEditViewModel : AbstractEditViewModel<PhysicalPerson, PhysicalPersonDAO, IEditView>
    {
        public PhysicalPersonEditViewModel(ExecuteType executeType, PhysicalPerson item, IEditView view)
            : base(executeType, item, view)
        {
            // Defaults are set only when no existing item is passed, so an opened card keeps its
            // stored values.
            if (item == null)
            {
                Model.IsActive = true;
                Model.Version = 1;
                // The number comes from PersonDAO, not from the card's own PhysicalPersonDAO.
                Model.Number = GetDAO<PersonDAO>().GetPersonNumber();
                Model.Inspectorate_Id = Current.Inspectorate_Id;
                // Both the owning and the creating inspectorate start as the current user's
                // inspectorate.
                Model.CreatedInspectorate_Id = Current.Inspectorate_Id;
            }
        }

        protected override bool IsValidate()
        {
            if (string.IsNullOrWhiteSpace(Model.Surname) || string.IsNullOrWhiteSpace(Model.Firstname) || !Model.BirthDate.HasValue)
            {
                _view.ShowMessage("Заполните фамилию, имя и дату рождения.", MessageBoxButton.OK, MessageBoxImage.Warning);
                return false;
            }
            // The base class runs its own checks only after the three required fields pass.
            return base.IsValidate();
        }
    }
}
