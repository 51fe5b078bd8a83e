/*
 * Edits one educational institution: the name is bound to the model through a BindingSource, and
 * the type is picked from a combo filled from the database. CreateEditViewModel builds the view
 * model, applies its read-only state, points the binding at its model and selects the current
 * type. A user's pick is written back to the view model's EIType.
 */
using System.Linq;
using System.Windows.Forms;
using IS.DaldeNia.Core.Data;
using IS.DaldeNia.DAL.Common;
using IS.DaldeNia.DAL.Exam;
using IS.DaldeNia.Platform.Core.Data.Enum;
using IS.DaldeNia.UI.Common.ViewModels;
using IS.DaldeNia.UI.Common.WinControls;
using IS.DaldeNia.UI.Common.WinForms;
using IS.DaldeNia.UI.Exam.ViewModels;

namespace IS.DaldeNia.UI.Exam.WinForms
{
    /// <summary>
    /// Учебное заведение
    /// </summary>
    public class EducationalInstitutionEditWinForm : AbstractEditWinForm<EducationalInstitution>, IEditView
    {
        private readonly BindingSource modelBindingSource = new BindingSource();
        private readonly TextBox nameTextEdit = new TextBox { Dock = DockStyle.Top };
        private readonly ComboBox typeComboBoxEdit = new ComboBox { Dock = DockStyle.Top, DropDownStyle = ComboBoxStyle.DropDownList };
        private readonly EditFormButtonsControl editFormButtonsControl1 = new EditFormButtonsControl { Dock = DockStyle.Bottom };

        public EducationalInstitutionEditWinForm()
        {
            Text = "Учебное заведение";
            ClientSize = new System.Drawing.Size(450, 140);
            // WinForms lays out docked controls from the last added to the first, so adding them
            // in reverse puts the name label and box at the top, the type label and combo below
            // them, and the buttons at the bottom.
            Controls.Add(typeComboBoxEdit);
            Controls.Add(new Label { Text = "Тип учебного заведения", Dock = DockStyle.Top });
            Controls.Add(nameTextEdit);
            Controls.Add(new Label { Text = "Наименование", Dock = DockStyle.Top });
            Controls.Add(editFormButtonsControl1);
            nameTextEdit.DataBindings.Add("Text", modelBindingSource, "Name", true, DataSourceUpdateMode.OnPropertyChanged);
        }

        protected override IAbstractEditViewModel<EducationalInstitution> CreateEditViewModel(ExecuteType executeType, EducationalInstitution item, params object[] properties)
        {
            // The list opens a new record with Add; this view model names that mode Create.
            var viewModel = new EducationalInstitutionEditViewModel(executeType == ExecuteType.Add ? ExecuteType.Create : executeType, item, this);
            nameTextEdit.ReadOnly = viewModel.IsReadOnly;
            typeComboBoxEdit.Enabled = !viewModel.IsReadOnly;
            editFormButtonsControl1.ViewModel = viewModel;
            modelBindingSource.DataSource = viewModel.Model;

            // The list comes from a unit of work of its own; the view model loads the picked type again by Id.
            using (var unitOfWork = new UnitOfWork())
            {
                typeComboBoxEdit.DataSource = new EducationalInstitutionTypeDAO(unitOfWork).GetAll();
            }
            typeComboBoxEdit.DisplayMember = "Name";
            // The selection is matched by Id, because the listed objects are not the view model's
            // instances; with no type, nothing matches.
            typeComboBoxEdit.SelectedItem = typeComboBoxEdit.Items.Cast<EducationalInstitutionType>().FirstOrDefault(type => type.Id == viewModel.EIType?.Id);
            if (viewModel.EIType == null)
            {
                // A missing type clears the selection explicitly, so no first item appears chosen.
                typeComboBoxEdit.SelectedIndex = -1;
            }
            // SelectionChangeCommitted fires only on user picks, so the programmatic selection
            // above does not write back to EIType.
            typeComboBoxEdit.SelectionChangeCommitted += (sender, args) => viewModel.EIType = (EducationalInstitutionType)typeComboBoxEdit.SelectedItem;
            return viewModel;
        }
    }
}
