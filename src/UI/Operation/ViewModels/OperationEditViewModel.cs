using System;
using System.Windows;
using IS.DaldeNia.Core.Data;
using IS.DaldeNia.DAL.Operation;
using IS.DaldeNia.DAL.SpecialDocument;
using IS.DaldeNia.Platform.Core.Data;
using IS.DaldeNia.Platform.Core.Data.Enum;
using IS.DaldeNia.Platform.DAL.Common;
using IS.DaldeNia.UI.Common.ViewModels;

namespace IS.DaldeNia.UI.Operation.ViewModels
{
    /// <summary>
    /// An operation with a person. A new one charges the state fee of each exam part it is for: theory,
    /// road rules, practice.
    /// </summary>
    public class OperationEditViewModel : AbstractEditViewModel<Platform.Core.Data.Operation, OperationDAO, IEditView>
    {
        /// <summary>
        /// The paid actions (PaidActionTypeSet) of the exam parts: theory, road rules, practice.
        /// </summary>
        private const long TheoryFee = 4;
        private const long RoadRulesFee = 5;
        private const long PracticeFee = 6;

        /// <summary>
        /// On creation the data is read by position: 0 the operation type, 1 theory, 2 road rules,
        /// 3 practice, 4 the person (PersonView).
        /// </summary>
        public OperationEditViewModel(ExecuteType executeType, Platform.Core.Data.Operation item, IEditView view, object[] properties)
            : base(executeType, item, view)
        {
            if (item == null && properties != null && properties.Length > 4)
            {
                Model.OperationType_Id = properties[0] as long?;
                Theory = properties[1] as bool? ?? false;
                RoadRules = properties[2] as bool? ?? false;
                Practice = properties[3] as bool? ?? false;
                Model.Person_Id = (properties[4] as PersonView)?.Id;
                Model.OperationDate = DateTime.Now;
                Model.Inspector_Id = Current.Inspector_Id;
                Model.Inspectorate_Id = Current.Inspectorate_Id;
            }
        }

        public bool Theory { get; set; }
        public bool RoadRules { get; set; }
        public bool Practice { get; set; }

        /// <summary>
        /// Whether the exam parts can be chosen: only for a new operation.
        /// </summary>
        public bool IsNew
        {
            get { return Model.Id == 0; }
        }

        /// <summary>
        /// The operation type and the person, as the form's heading shows them.
        /// </summary>
        public string Title
        {
            get
            {
                var type = Model.OperationType_Id.HasValue ? GetDAO<OperationTypeDAO>().GetById(Model.OperationType_Id.Value) : null;
                var person = Model.Person_Id.HasValue ? (PhysicalPerson)_context.Find(typeof(PhysicalPerson), Model.Person_Id.Value) : null;
                return string.Format("{0}: {1}", type != null ? type.Name : "Операция",
                    person != null ? string.Format("{0} {1} {2}", person.Surname, person.Firstname, person.Middlename) : "лицо не указано");
            }
        }

        protected override bool IsValidate()
        {
            if (!Model.Person_Id.HasValue || !Model.OperationDate.HasValue)
            {
                _view.ShowMessage("Не указаны лицо или дата операции.", MessageBoxButton.OK, MessageBoxImage.Warning);
                return false;
            }
            if (IsNew && !(Theory || RoadRules || Practice))
            {
                _view.ShowMessage("Не выбрано ни одного экзамена.", MessageBoxButton.OK, MessageBoxImage.Warning);
                return false;
            }
            return base.IsValidate();
        }

        protected override void SaveChanges()
        {
            if (IsNew)
            {
                var fees = GetDAO<PaidActionTypeDAO>();
                foreach (var fee in new[] { Theory ? TheoryFee : 0, RoadRules ? RoadRulesFee : 0, Practice ? PracticeFee : 0 })
                {
                    var type = fee == 0 ? null : fees.GetById(fee);
                    if (type != null)
                    {
                        _context.Add(new PaidAction { Operation = Model, PaidActionType_Id = type.Id, Price = type.Price, KBK = type.KBK });
                    }
                }
            }
            base.SaveChanges();
        }
    }
}
