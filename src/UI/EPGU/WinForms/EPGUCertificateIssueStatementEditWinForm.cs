/*
 * Edit form of a certificate-issue statement: fields bound to the view model's Model, a heading
 * with the requested service, buttons that open related forms, and OK/Cancel. Each click on a
 * related button makes a fresh form from the factory given and opens it in Add mode with the
 * statement passed along. CreateEditViewModel, run by the base Execute before the form shows,
 * builds the view model and points the heading, fields, buttons and binding at it.
 */
using System;
using System.Windows.Forms;
using IS.DaldeNia.Core.Data;
using IS.DaldeNia.Core.Data.Consts.Certificate;
using IS.DaldeNia.Platform.Core.Data.Enum;
using IS.DaldeNia.UI.AdministrativeViolation.WinForms;
using IS.DaldeNia.UI.Certificate.WinForms;
using IS.DaldeNia.UI.Common.ViewModels;
using IS.DaldeNia.UI.Common.WinControls;
using IS.DaldeNia.UI.Common.WinForms;
using IS.DaldeNia.UI.EPGU.ViewModels;
using IS.DaldeNia.UI.Stealing.WinForms;

namespace IS.DaldeNia.UI.EPGU.WinForms
{
    /// <summary>
    /// Заявление на выдачу удостоверения (ЕПГУ). From the statement the forms of the applicant's
    /// violations, licence withdrawals and certificate issue open, as the factories given make them.
    /// </summary>
    public class EPGUCertificateIssueStatementEditWinForm : AbstractEditWinForm<EPGUCertificateIssueStatement>
    {
        private readonly BindingSource modelBindingSource = new BindingSource();
        private readonly Label serviceLabel = new Label { Dock = DockStyle.Top, Height = 36, Padding = new Padding(6) };
        private readonly FieldsPanel fieldsPanel = new FieldsPanel();
        private readonly FlowLayoutPanel relatedPanel = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 36 };
        private readonly EditFormButtonsControl editFormButtonsControl1 = new EditFormButtonsControl { Dock = DockStyle.Bottom };
        private EPGUCertificateIssueStatementEditViewModel _viewModel;

        public EPGUCertificateIssueStatementEditWinForm(Func<AdministrativeViolationEditWinForm> administrativeViolationForm,
                                                        Func<CommonCertificateIssueEditWinForm> certificateIssueForm,
                                                        Func<GibddDeprivationEditWinForm> gibddDeprivationForm)
        {
            Text = "Заявление ЕПГУ на выдачу удостоверения";
            ClientSize = new System.Drawing.Size(560, 380);
            fieldsPanel.AddText("Номер заявления", modelBindingSource, "CustomClaimNumber");
            fieldsPanel.AddDate("Дата заявления", modelBindingSource, "StatementDate");
            fieldsPanel.AddText("Фамилия", modelBindingSource, "PhysicalSurname");
            fieldsPanel.AddText("Имя", modelBindingSource, "PhysicalFirstname");
            fieldsPanel.AddText("Отчество", modelBindingSource, "PhysicalMiddlename");
            fieldsPanel.AddDate("Дата рождения", modelBindingSource, "PhysicalBirthDate");
            fieldsPanel.AddText("Основание", modelBindingSource, "IssueReason");
            // The portal id stays read-only: its set Tag keeps FieldsPanel.ReadOnly from unlocking
            // it.
            fieldsPanel.AddText("Идентификатор на портале", modelBindingSource, "PguId", true);
            AddRelated("Правонарушения…", () => administrativeViolationForm().Execute(ExecuteType.Add, null, null, _viewModel.Model));
            AddRelated("Лишения ГИБДД…", () => gibddDeprivationForm().Execute(ExecuteType.Add, null, null, _viewModel.Model));
            // A positional property list whose meaning belongs to that form; IssueReason and PguId
            // are read from the statement when the button is clicked.
            AddRelated("Выдать удостоверение…", () => certificateIssueForm().Execute(ExecuteType.Add, null, null,
                null, TypeCertificate.CERTIFICATE, 19L, false, new object[] { null, null, null, _viewModel.Model.IssueReason, null }, true, false, _viewModel.Model.PguId));
            // Controls added later dock first, so the OK/Cancel buttons take the bottom edge, the
            // related buttons sit above them, the service label takes the top and the fields fill
            // the rest.
            Controls.Add(fieldsPanel);
            Controls.Add(serviceLabel);
            Controls.Add(relatedPanel);
            Controls.Add(editFormButtonsControl1);
        }

        protected override IAbstractEditViewModel<EPGUCertificateIssueStatement> CreateEditViewModel(ExecuteType executeType, EPGUCertificateIssueStatement item, params object[] properties)
        {
            // Kept in a field so the related buttons can reach its Model when clicked.
            _viewModel = new EPGUCertificateIssueStatementEditViewModel(executeType, item, this, properties);
            serviceLabel.Text = _viewModel.Service;
            // Follows the view model's read-only state, which the base sets to View for both Show
            // and View.
            fieldsPanel.ReadOnly = _viewModel.IsReadOnly;
            editFormButtonsControl1.ViewModel = _viewModel;
            // Set last, so every field shows the model as the constructor left it, prefilled from
            // the protocol for a new statement.
            modelBindingSource.DataSource = _viewModel.Model;
            return _viewModel;
        }

        private void AddRelated(string caption, Action open)
        {
            var button = new Button { Text = caption, AutoSize = true };
            button.Click += (sender, args) => open();
            relatedPanel.Controls.Add(button);
        }
    }
}
