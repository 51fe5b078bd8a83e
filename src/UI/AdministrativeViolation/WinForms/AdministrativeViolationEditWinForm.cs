/*
 * The window for editing an administrative violation binds its fields by property name to one
 * binding source. CreateEditViewModel builds the view model and then points the source, the
 * buttons and the read-only state at it.
 */
using System.Windows.Forms;
using IS.DaldeNia.Platform.Core.Data.Enum;
using IS.DaldeNia.UI.AdministrativeViolation.ViewModels;
using IS.DaldeNia.UI.Common.ViewModels;
using IS.DaldeNia.UI.Common.WinControls;
using IS.DaldeNia.UI.Common.WinForms;

namespace IS.DaldeNia.UI.AdministrativeViolation.WinForms
{
    /// <summary>
    /// Административное правонарушение
    /// </summary>
    public class AdministrativeViolationEditWinForm : AbstractEditWinForm<Core.Data.AdministrativeViolation>
    {
        private readonly BindingSource modelBindingSource = new BindingSource();
        private readonly FieldsPanel fieldsPanel = new FieldsPanel();
        private readonly EditFormButtonsControl editFormButtonsControl1 = new EditFormButtonsControl { Dock = DockStyle.Bottom };

        public AdministrativeViolationEditWinForm()
        {
            Text = "Административное правонарушение";
            ClientSize = new System.Drawing.Size(520, 300);
            // The third argument names the bound model property, so it must match the property's
            // name exactly; because it is a string, a misspelled name is not caught at compile
            // time.
            fieldsPanel.AddText("Фамилия", modelBindingSource, "Surname");
            fieldsPanel.AddText("Имя", modelBindingSource, "Firstname");
            fieldsPanel.AddText("Отчество", modelBindingSource, "Middlename");
            fieldsPanel.AddDate("Дата рождения", modelBindingSource, "BirthDate");
            fieldsPanel.AddDate("Дата правонарушения", modelBindingSource, "ViolationDate");
            fieldsPanel.AddText("Статья КоАП", modelBindingSource, "Article");
            fieldsPanel.AddText("Примечание", modelBindingSource, "Note");
            Controls.Add(fieldsPanel);
            Controls.Add(editFormButtonsControl1);
        }

        protected override IAbstractEditViewModel<Core.Data.AdministrativeViolation> CreateEditViewModel(ExecuteType executeType, Core.Data.AdministrativeViolation item, params object[] properties)
        {
            var viewModel = new AdministrativeViolationEditViewModel(executeType, item, this, properties);
            fieldsPanel.ReadOnly = viewModel.IsReadOnly;
            editFormButtonsControl1.ViewModel = viewModel;
            // The data source is set last, after the view model's constructor has filled a new
            // model, so the fields open showing those values; until then they are bound to
            // nothing.
            modelBindingSource.DataSource = viewModel.Model;
            return viewModel;
        }
    }
}
