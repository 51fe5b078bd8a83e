/*
 * Person card form: text and date fields are bound by property name to one BindingSource, with the
 * edit buttons docked at the bottom. The fields show data only after CreateEditViewModel makes the
 * view model's Model their data source.
 */
using System.Windows.Forms;
using IS.DaldeNia.Core.Data;
using IS.DaldeNia.Platform.Core.Data.Enum;
using IS.DaldeNia.UI.Common.ViewModels;
using IS.DaldeNia.UI.Common.WinControls;
using IS.DaldeNia.UI.Common.WinForms;
using IS.DaldeNia.UI.NSI.ViewModels;

namespace IS.DaldeNia.UI.NSI.WinForms
{
    /// <summary>
    /// Карточка физического лица
    /// </summary>
    public class PhysicalPersonEditWinForm : AbstractEditWinForm<PhysicalPerson>
    {
        /// <summary>
        /// Every field shares this source, so setting its DataSource once rebinds them all.
        /// </summary>
        private readonly BindingSource modelBindingSource = new BindingSource();
        private readonly FieldsPanel fieldsPanel = new FieldsPanel();
        private readonly EditFormButtonsControl editFormButtonsControl1 = new EditFormButtonsControl { Dock = DockStyle.Bottom };

        public PhysicalPersonEditWinForm()
        {
            Text = "Физическое лицо";
            ClientSize = new System.Drawing.Size(560, 340);
            // The card number field is the only one added with the extra true flag.
            fieldsPanel.AddText("Номер карточки", modelBindingSource, "Number", true);
            fieldsPanel.AddText("Фамилия", modelBindingSource, "Surname");
            fieldsPanel.AddText("Имя", modelBindingSource, "Firstname");
            fieldsPanel.AddText("Отчество", modelBindingSource, "Middlename");
            fieldsPanel.AddDate("Дата рождения", modelBindingSource, "BirthDate");
            fieldsPanel.AddText("Место рождения", modelBindingSource, "Birthplace");
            fieldsPanel.AddText("Номер документа", modelBindingSource, "IdentityDocumentNumber");
            fieldsPanel.AddText("Кем выдан", modelBindingSource, "IdentityDocumentIssued");
            fieldsPanel.AddDate("Дата выдачи", modelBindingSource, "IdentityDocumentIssueDate");
            Controls.Add(fieldsPanel);
            Controls.Add(editFormButtonsControl1);
        }

        protected override IAbstractEditViewModel<PhysicalPerson> CreateEditViewModel(ExecuteType executeType, PhysicalPerson item, params object[] properties)
        {
            // The form passes itself as the IEditView, so the view model's warnings are shown
            // through this form.
            var viewModel = new PhysicalPersonEditViewModel(executeType, item, this);
            // The read-only state is copied once here; later changes to IsReadOnly are not
            // followed.
            fieldsPanel.ReadOnly = viewModel.IsReadOnly;
            editFormButtonsControl1.ViewModel = viewModel;
            // Bound after the view model's constructor has set the defaults, so a new card shows
            // its number and flags at once.
            modelBindingSource.DataSource = viewModel.Model;
            return viewModel;
        }
    }
}
