/*
 * Lists exam users for a data view and handles their deletion. Delete does not remove a row: it
 * loads the selected user by Id, clears IsActive, saves, and then reloads the list for the current
 * inspector within the same unit of work. CheckCanEdit places no restriction on editing.
 */
namespace IS.DaldeNia.UI.Exam.ViewModels
{
    using System.Linq;
    using IS.DaldeNia.DAL.Common;
    using IS.DaldeNia.DAL.Exam;
    using IS.DaldeNia.Platform.Core.Data.Enum;
    using IS.DaldeNia.Platform.DAL.Common;
    using IS.DaldeNia.UI.Common;
    using IS.DaldeNia.UI.Common.ViewModels;
    using IS.DaldeNia.Core.Data;
    using IS.DaldeNia.Core.Data.Domain.Exam.Views;
    using IS.DaldeNia.Platform.Core.Data;

    public class ExamUserDataViewModel : AbstractDataViewModel<Exam_UserView, Exam_User, Exam_UserViewDAO, IDataView<Exam_User>>
    {
        private DataFormExecuteType _dataFormExecuteType { get; set; }

        public ExamUserDataViewModel(DataFormExecuteType executeType, IDataView<Exam_User> view)
            : base(executeType, view)
        {
            this._dataFormExecuteType = executeType;
        }

        protected override void Delete()
        {
            using (var unit = new UnitOfWork(false))
            {
                // If no user is found for the selected Id, nothing is saved and the list is left
                // as it is.
                var user = new Exam_UserDAO(unit).GetById(this.SelectedItem.Id);
                if (user != null)
                {
                    // The user stays in the store, marked inactive, so this is a soft delete.
                    user.IsActive = false;
                    unit.SaveChanges();
                    // The reload runs after SaveChanges, so the query sees the saved IsActive
                    // value. The changed user is passed along with the new list.
                    CollectionHelper.Refresh(this.DataCollection, new Exam_UserViewDAO(unit).GetForInspector(Current.Inspector_Id, Current.IsMain).ToList(), user);
                }
            }
        }

        /// <summary>
        /// Returns true for any operation, so no item is ever blocked from editing.
        /// </summary>
        protected override bool CheckCanEdit(DomainObject operation)
        {
            return true;
        }

        /// <summary>
        /// Both refresh overrides reload the users of the exam clients the inspector sees,
        /// Current.Inspector_Id and Current.IsMain, so a refreshed list matches the one first
        /// shown.
        /// </summary>
        protected override void RefreshCollectionById(DomainObject item)
        {
            using (var unit = new UnitOfWork(false))
            {
                CollectionHelper.Refresh(this.DataCollection, new Exam_UserViewDAO(unit).GetForInspector(Current.Inspector_Id, Current.IsMain).ToList(), item);
            }
        }

        protected override void RefreshCollection(Exam_UserView item)
        {
            using (var unit = new UnitOfWork(false))
            {
                CollectionHelper.Refresh(this.DataCollection, new Exam_UserViewDAO(unit).GetForInspector(Current.Inspector_Id, Current.IsMain).ToList(), item);
            }
        }
    }
}
