/*
 * The window for issuing a tractor driver's certificate binds the dates, nine category check
 * boxes, reason and special notes by name to the model, and a heading shows the person and
 * operation. CreateEditViewModel builds the view model from the caller's arguments, then sets the
 * caption, heading, read-only state, buttons and data source from it.
 */
using System.Windows.Forms;
using IS.DaldeNia.Core.Data;
using IS.DaldeNia.Platform.Core.Data.Enum;
using IS.DaldeNia.UI.Certificate.ViewModels;
using IS.DaldeNia.UI.Common.ViewModels;
using IS.DaldeNia.UI.Common.WinControls;
using IS.DaldeNia.UI.Common.WinForms;

namespace IS.DaldeNia.UI.Certificate.WinForms
{
    /// <summary>
    /// Выдача удостоверения тракториста-машиниста
    /// </summary>
    public class CommonCertificateIssueEditWinForm : AbstractEditWinForm<CommonCertificateOperation>
    {
        private readonly BindingSource modelBindingSource = new BindingSource();
        private readonly Label titleLabel = new Label { Dock = DockStyle.Top, Height = 36, Padding = new Padding(6) };
        private readonly FieldsPanel fieldsPanel = new FieldsPanel();
        private readonly EditFormButtonsControl editFormButtonsControl1 = new EditFormButtonsControl { Dock = DockStyle.Bottom };

        public CommonCertificateIssueEditWinForm()
        {
            Text = "Выдача удостоверения";
            ClientSize = new System.Drawing.Size(560, 520);
            fieldsPanel.AddDate("Дата выдачи", modelBindingSource, "OperationDate");
            fieldsPanel.AddDate("Действительно до", modelBindingSource, "EndDate");
            // Each name is both the box's label suffix and the bound property. These are the same
            // nine flags of which the view model's validation requires at least one.
            foreach (var category in new[] { "AI", "AII", "AIII", "AIV", "B", "C", "D", "E", "F" })
            {
                fieldsPanel.AddCheck("Категория " + category, modelBindingSource, category);
            }
            fieldsPanel.AddText("Основание выдачи", modelBindingSource, "ReasonIssued");
            fieldsPanel.AddText("Особые отметки", modelBindingSource, "SpecialNotes");
            Controls.Add(fieldsPanel);
            Controls.Add(titleLabel);
            Controls.Add(editFormButtonsControl1);
        }

        protected override IAbstractEditViewModel<CommonCertificateOperation> CreateEditViewModel(ExecuteType executeType, CommonCertificateOperation item, params object[] properties)
        {
            var viewModel = new CommonCertificateIssueEditViewModel(executeType, item, this, properties);
            // Only a temporary issue renames the window; otherwise the constructor's caption
            // stays.
            if (viewModel.IsTemporary)
            {
                Text = "Выдача временного удостоверения";
            }
            // The heading is read once here, so later changes to the person or operation type on
            // the model do not update it.
            titleLabel.Text = viewModel.Title;
            fieldsPanel.ReadOnly = viewModel.IsReadOnly;
            editFormButtonsControl1.ViewModel = viewModel;
            modelBindingSource.DataSource = viewModel.Model;
            return viewModel;
        }
    }
}
