/*
 * Edits one educational institution type, which has only a name. The name box is bound through a
 * BindingSource that CreateEditViewModel points at the view model's model, and the shared buttons
 * control is given the view model.
 */
using System.Windows.Forms;
using IS.DaldeNia.Core.Data;
using IS.DaldeNia.Platform.Core.Data.Enum;
using IS.DaldeNia.UI.Common.ViewModels;
using IS.DaldeNia.UI.Common.WinControls;
using IS.DaldeNia.UI.Common.WinForms;
using IS.DaldeNia.UI.Exam.ViewModels;

namespace IS.DaldeNia.UI.Exam.WinForms
{
    /// <summary>
    /// Тип учебного заведения
    /// </summary>
    public class EducationalInstitutionTypeEditWinForm : AbstractEditWinForm<EducationalInstitutionType>
    {
        private readonly BindingSource modelBindingSource = new BindingSource();
        private readonly TextBox nameTextEdit = new TextBox { Dock = DockStyle.Top };
        private readonly EditFormButtonsControl editFormButtonsControl1 = new EditFormButtonsControl { Dock = DockStyle.Bottom };

        public EducationalInstitutionTypeEditWinForm()
        {
            Text = "Тип учебного заведения";
            ClientSize = new System.Drawing.Size(400, 90);
            // Adding the box before its label keeps the label above it under reverse docking; the
            // buttons dock at the bottom.
            Controls.Add(nameTextEdit);
            Controls.Add(new Label { Text = "Наименование", Dock = DockStyle.Top });
            Controls.Add(editFormButtonsControl1);
            // OnPropertyChanged writes each keystroke to the model at once.
            nameTextEdit.DataBindings.Add("Text", modelBindingSource, "Name", true, DataSourceUpdateMode.OnPropertyChanged);
        }

        protected override IAbstractEditViewModel<EducationalInstitutionType> CreateEditViewModel(ExecuteType executeType, EducationalInstitutionType item, params object[] properties)
        {
            // The mode is passed through unchanged; a read-only view model makes the name box
            // read-only.
            var viewModel = new EducationalInstitutionTypeEditViewModel(executeType, item, this);
            nameTextEdit.ReadOnly = viewModel.IsReadOnly;
            editFormButtonsControl1.ViewModel = viewModel;
            modelBindingSource.DataSource = viewModel.Model;
            return viewModel;
        }
    }
}
