/*
 * Operation form: the date field binds to the Operation model, and the three exam check boxes bind
 * to the view model's Theory, RoadRules and Practice flags through a second BindingSource. The
 * title label shows the view model's Title. The check boxes are enabled only for a new, editable
 * operation, since the exam fees are charged only when a new operation is saved.
 */
using System.Windows.Forms;
using IS.DaldeNia.Platform.Core.Data.Enum;
using IS.DaldeNia.UI.Common.ViewModels;
using IS.DaldeNia.UI.Common.WinControls;
using IS.DaldeNia.UI.Common.WinForms;
using IS.DaldeNia.UI.Operation.ViewModels;

namespace IS.DaldeNia.UI.Operation.WinForms
{
    /// <summary>
    /// Операция с лицом
    /// </summary>
    public class OperationEditWinForm : AbstractEditWinForm<Platform.Core.Data.Operation>
    {
        private readonly BindingSource modelBindingSource = new BindingSource();
        /// <summary>
        /// Binds to the view model itself, because the exam flags are its properties, not the
        /// model's.
        /// </summary>
        private readonly BindingSource viewModelBindingSource = new BindingSource();
        private readonly Label titleLabel = new Label { Dock = DockStyle.Top, Height = 36, Padding = new Padding(6) };
        private readonly FieldsPanel fieldsPanel = new FieldsPanel();
        private readonly EditFormButtonsControl editFormButtonsControl1 = new EditFormButtonsControl { Dock = DockStyle.Bottom };
        /// <summary>
        /// Kept so their Enabled state can be set once the view model exists.
        /// </summary>
        private readonly CheckBox[] examCheckEdits;

        public OperationEditWinForm()
        {
            Text = "Операция";
            ClientSize = new System.Drawing.Size(520, 240);
            fieldsPanel.AddDate("Дата операции", modelBindingSource, "OperationDate");
            examCheckEdits = new[]
            {
                fieldsPanel.AddCheck("Теоретический экзамен", viewModelBindingSource, "Theory"),
                fieldsPanel.AddCheck("Экзамен по ПДД", viewModelBindingSource, "RoadRules"),
                fieldsPanel.AddCheck("Практический экзамен", viewModelBindingSource, "Practice")
            };
            Controls.Add(fieldsPanel);
            Controls.Add(titleLabel);
            Controls.Add(editFormButtonsControl1);
        }

        protected override IAbstractEditViewModel<Platform.Core.Data.Operation> CreateEditViewModel(ExecuteType executeType, Platform.Core.Data.Operation item, params object[] properties)
        {
            var viewModel = new OperationEditViewModel(executeType, item, this, properties);
            // Title is read once here and is not refreshed if the type or person changes later.
            titleLabel.Text = viewModel.Title;
            fieldsPanel.ReadOnly = viewModel.IsReadOnly;
            editFormButtonsControl1.ViewModel = viewModel;
            modelBindingSource.DataSource = viewModel.Model;
            // Bound after the constructor has read the flags from properties, so exams ticked by
            // the caller show as checked.
            viewModelBindingSource.DataSource = viewModel;
            foreach (var checkEdit in examCheckEdits)
            {
                // For example, a saved operation (Id not 0) has all three boxes disabled even in
                // an editable form, and a new one opened read-only has them disabled too.
                checkEdit.Enabled = viewModel.IsNew && !viewModel.IsReadOnly;
            }
            return viewModel;
        }
    }
}
