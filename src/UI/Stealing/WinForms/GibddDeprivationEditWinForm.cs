/*
 * Licence withdrawal form: six fields are bound by name to the GibddDeprivation model through one
 * BindingSource, with the edit buttons below. CreateEditViewModel passes the caller's properties
 * on to the view model and then connects the fields to its Model.
 */
using System.Windows.Forms;
using IS.DaldeNia.Core.Data;
using IS.DaldeNia.Platform.Core.Data.Enum;
using IS.DaldeNia.UI.Common.ViewModels;
using IS.DaldeNia.UI.Common.WinControls;
using IS.DaldeNia.UI.Common.WinForms;
using IS.DaldeNia.UI.Stealing.ViewModels;

namespace IS.DaldeNia.UI.Stealing.WinForms
{
    /// <summary>
    /// Лишение права управления (сведения ГИБДД)
    /// </summary>
    public class GibddDeprivationEditWinForm : AbstractEditWinForm<GibddDeprivation>
    {
        /// <summary>
        /// The fields show nothing until DataSource is set in CreateEditViewModel.
        /// </summary>
        private readonly BindingSource modelBindingSource = new BindingSource();
        private readonly FieldsPanel fieldsPanel = new FieldsPanel();
        private readonly EditFormButtonsControl editFormButtonsControl1 = new EditFormButtonsControl { Dock = DockStyle.Bottom };

        public GibddDeprivationEditWinForm()
        {
            Text = "Лишение права управления";
            ClientSize = new System.Drawing.Size(520, 260);
            fieldsPanel.AddText("Фамилия", modelBindingSource, "Surname");
            fieldsPanel.AddText("Имя", modelBindingSource, "Firstname");
            fieldsPanel.AddText("Отчество", modelBindingSource, "Middlename");
            fieldsPanel.AddDate("Дата рождения", modelBindingSource, "BirthDate");
            fieldsPanel.AddDate("Дата лишения", modelBindingSource, "DeprivationDate");
            // This is the only optional date; the view model refuses it when it falls before
            // DeprivationDate.
            fieldsPanel.AddDate("Окончание лишения", modelBindingSource, "DeprivationEndDate");
            Controls.Add(fieldsPanel);
            Controls.Add(editFormButtonsControl1);
        }

        protected override IAbstractEditViewModel<GibddDeprivation> CreateEditViewModel(ExecuteType executeType, GibddDeprivation item, params object[] properties)
        {
            // The properties reach the view model, which may prefill a new record from a
            // statement.
            var viewModel = new GibddDeprivationEditViewModel(executeType, item, this, properties);
            // The read-only state is copied once, when the view model is created.
            fieldsPanel.ReadOnly = viewModel.IsReadOnly;
            editFormButtonsControl1.ViewModel = viewModel;
            // Set after the constructor has prefilled the model, so the copied name and birth date
            // appear at once.
            modelBindingSource.DataSource = viewModel.Model;
            return viewModel;
        }
    }
}
