using System;
using System.Linq;
using System.Windows;
using IS.DaldeNia.BLL.GISGMP;
using IS.DaldeNia.Core.Data;
using IS.DaldeNia.DAL.GISGMP;
using IS.DaldeNia.DAL.SpecialDocument;
using IS.DaldeNia.Platform.Core.Data.Consts;
using IS.DaldeNia.Platform.Core.Data.Enum;
using IS.DaldeNia.UI.Common.ViewModels;

namespace IS.DaldeNia.UI.GISGMP.ViewModels
{
    /// <summary>
    /// A charge for GIS GMP: a new one from the charge the caller filled in, or a stored one. Saving gives
    /// a new charge its id (УИН); the result is the charge's row with that id.
    /// </summary>
    public class GISGMPChargeEditViewModel : AbstractEditViewModel<GISGMPChargeView, GISGMPChargeViewDAO, IEditView>
    {
        public GISGMPChargeEditViewModel(ExecuteType executeType, GISGMPChargeView item, IEditView view, object[] properties)
            : base(executeType, item, view)
        {
            Charge = item != null ? GetDAO<GISGMPChargeDAO>().GetById(item.Id) : properties?.FirstOrDefault() as GISGMPCharge ?? new GISGMPCharge();
            if (Charge.Id == 0)
            {
                GetDAO<GISGMPChargeDAO>().Add(Charge);
                Charge.BillBillDate = Charge.BillBillDate ?? DateTime.Now;
                Charge.BillTotalAmount = Charge.BillTotalAmount ?? StateFee.Price;
            }
        }

        /// <summary>
        /// The charge edited.
        /// </summary>
        public GISGMPCharge Charge { get; private set; }

        /// <summary>
        /// The state fee for issuing a certificate, which the charge bills: its price and budget code.
        /// </summary>
        private PaidActionType StateFee
        {
            get
            {
                var actionTypeId = ActionTypeDAO.GetActionTypeId(PlatformSpecialDocumentTypeConsts.Certificate);
                return GetDAO<PaidActionTypeDAO>().Get(actionTypeId ?? 0).FirstOrDefault(type => type.PaymentGroup_Id == 3 && type.IsActive)
                    ?? new PaidActionType();
            }
        }

        protected override void ReloadAndFill(GISGMPChargeView item)
        {
            // A row of the view is not created here: it comes from the charge once that is saved.
            if (item == null)
            {
                Model = new GISGMPChargeView();
                return;
            }
            base.ReloadAndFill(item);
        }

        protected override bool IsValidate()
        {
            if (!(Charge.BillTotalAmount > 0) || string.IsNullOrWhiteSpace(Charge.BillBillFor) || string.IsNullOrWhiteSpace(Charge.UnifiedPayerIdentifier))
            {
                _view.ShowMessage("Заполните назначение платежа, сумму и идентификатор плательщика.", MessageBoxButton.OK, MessageBoxImage.Warning);
                return false;
            }
            return base.IsValidate();
        }

        protected override void SaveChanges()
        {
            _context.SaveChanges();
            if (string.IsNullOrEmpty(Charge.BillSupplierBillID))
            {
                var budgetCode = StateFee.KBK;
                if (string.IsNullOrEmpty(budgetCode) || budgetCode.Length < 3)
                {
                    throw new ApplicationException("Не задан КБК госпошлины за выдачу удостоверения: УИН начисления не сформирован.");
                }
                Charge.BillSupplierBillID = GISGMPHelper.GetSupplierBillID(budgetCode, Charge.Id);
                _context.SaveChanges();
            }
            Model = GetDAO<GISGMPChargeViewDAO>().GetById(Charge.Id);
        }
    }
}
