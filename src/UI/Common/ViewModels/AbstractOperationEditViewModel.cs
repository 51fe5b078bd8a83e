using System;
using System.Collections.Generic;
using IS.DaldeNia.Core.Data;
using IS.DaldeNia.DAL.Common;
using IS.DaldeNia.Platform.Core.Data.Enum;
using IS.DaldeNia.UI.Common.Views;

namespace IS.DaldeNia.UI.Common.ViewModels
{
    /// <summary>
    /// An editor of an operation with a person, which also charges the paid actions of the operation.
    /// </summary>
    public abstract class AbstractOperationEditViewModel<TModel, TDAO, TView> : AbstractEditViewModel<TModel, TDAO, TView>
        where TModel : Platform.Core.Data.Operation, new()
        where TDAO : AbstractDAO<TModel>
        where TView : IEditOperationView
    {
        protected AbstractOperationEditViewModel(ExecuteType executeType, TModel item, TView view)
            : base(executeType, item, view)
        {
        }

        /// <summary>
        /// The state-fee lines (payment group 3) of the operation, with their price and budget code.
        /// </summary>
        protected List<PaidAction> ListGostaxPaidAction { get; set; }

        /// <summary>
        /// Charges a paid action with the operation: it is saved with the operation by the next
        /// SaveChanges of this view model's unit of work. With <paramref name="isPaid"/> it is paid in full
        /// now.
        /// </summary>
        protected void AddPaidAction(TModel operation, PaidAction paidAction, bool isPaid)
        {
            paidAction.Operation = operation;
            if (isPaid)
            {
                paidAction.PaidSum = paidAction.Price;
                paidAction.PaymentDate = DateTime.Now;
            }
            _context.Add(paidAction);
        }
    }
}
