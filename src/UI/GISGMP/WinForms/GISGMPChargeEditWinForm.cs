/*
 * Edit form of a GIS GMP charge: its fields are bound to the view model's Charge rather than to
 * the GISGMPChargeView row the form is typed by, with OK and Cancel at the bottom.
 * CreateEditViewModel runs when the base Execute opens the form and points the panel, buttons and
 * binding at the new view model.
 */
using System.Windows.Forms;
using IS.DaldeNia.Core.Data;
using IS.DaldeNia.Platform.Core.Data.Enum;
using IS.DaldeNia.UI.Common.ViewModels;
using IS.DaldeNia.UI.Common.WinControls;
using IS.DaldeNia.UI.Common.WinForms;
using IS.DaldeNia.UI.GISGMP.ViewModels;

namespace IS.DaldeNia.UI.GISGMP.WinForms
{
    /// <summary>
    /// Начисление ГИС ГМП
    /// </summary>
    public class GISGMPChargeEditWinForm : AbstractEditWinForm<GISGMPChargeView>
    {
        private readonly BindingSource chargeBindingSource = new BindingSource();
        private readonly FieldsPanel fieldsPanel = new FieldsPanel();
        private readonly EditFormButtonsControl editFormButtonsControl1 = new EditFormButtonsControl { Dock = DockStyle.Bottom };

        public GISGMPChargeEditWinForm()
        {
            Text = "Начисление ГИС ГМП";
            ClientSize = new System.Drawing.Size(600, 380);
            // Shown but not editable; a new charge gets its УИН when it is saved.
            fieldsPanel.AddText("УИН", chargeBindingSource, "BillSupplierBillID", true);
            fieldsPanel.AddDate("Дата начисления", chargeBindingSource, "BillBillDate");
            fieldsPanel.AddText("Назначение платежа", chargeBindingSource, "BillBillFor");
            fieldsPanel.AddText("Сумма", chargeBindingSource, "BillTotalAmount");
            // Payer id and recipient details are read-only here, so a new charge keeps the values
            // the caller put into it.
            fieldsPanel.AddText("Идентификатор плательщика", chargeBindingSource, "UnifiedPayerIdentifier", true);
            fieldsPanel.AddText("Получатель", chargeBindingSource, "BillSupplierOrgInfoName", true);
            fieldsPanel.AddText("ИНН / КПП получателя", chargeBindingSource, "BillSupplierOrgInfoINN", true);
            fieldsPanel.AddText("Банк получателя", chargeBindingSource, "BillSupplierOrgInfoAccountBankName", true);
            fieldsPanel.AddText("Счет получателя", chargeBindingSource, "BillSupplierOrgInfoAccountAccount", true);
            fieldsPanel.AddText("Корреспондентский счет", chargeBindingSource, "BillSupplierOrgInfoCorrespondentAccountBank", true);
            fieldsPanel.AddText("ОКТМО (ОКАТО)", chargeBindingSource, "OKATO", true);
            // Added before the buttons, so the buttons dock first at the bottom and the fields
            // fill what is left.
            Controls.Add(fieldsPanel);
            Controls.Add(editFormButtonsControl1);
        }

        protected override IAbstractEditViewModel<GISGMPChargeView> CreateEditViewModel(ExecuteType executeType, GISGMPChargeView item, params object[] properties)
        {
            var viewModel = new GISGMPChargeEditViewModel(executeType, item, this, properties);
            fieldsPanel.ReadOnly = viewModel.IsReadOnly;
            editFormButtonsControl1.ViewModel = viewModel;
            // Bound to Charge, so edits land on the charge entity that the view model saves.
            chargeBindingSource.DataSource = viewModel.Charge;
            return viewModel;
        }
    }
}
