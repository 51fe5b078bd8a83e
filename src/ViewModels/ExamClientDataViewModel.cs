/*
 * A list view model for exam client records. Deleting is a soft delete done in its own unit of
 * work: the row is marked inactive and given today's date as its end date. After a delete, and
 * whenever a single item changes, the shown collection is rebuilt from Client.GetAll, filtered by
 * the current inspectorate code and inspector id.
 */
using Enums=IS.DaldeNia.Platform.Core.Data.Enum;
using System;
using IS.DaldeNia.UI.Common.ViewModels;
using IS.DaldeNia.Platform.Core.Data;
using IS.DaldeNia.Core.Data;
using IS.DaldeNia.DAL.Exam;
using IS.DaldeNia.Platform.DAL.Common;
using IS.DaldeNia.UI.Common;
using IS.DaldeNia.DAL.Common;

namespace IS.DaldeNia.UI.Exam.ViewModels
{
    public class ExamClientDataViewModel :
        AbstractDataViewModel<Exam_ExamClient, Exam_ExamClientDAO, IDataView<Exam_ExamClient>>
    {
        public ExamClientDataViewModel(Enums.DataFormExecuteType executeType, IDataView<Exam_ExamClient> view)
            : base(executeType, view)
        {
        }

        protected override void Delete()
        {
            // The record is loaded again by the selected item's Id inside this unit of work, so
            // the change is tracked there and written by its SaveChanges.
            using (var unitOfWork = new UnitOfWork(false))
            {
                var entity =
                    new Exam_ExamClientDAO(unitOfWork).GetById(SelectedItem.Id);

                // If no record is found, nothing is saved and the collection is not refreshed.
                if (entity != null)
                {
                    entity.IsActive = false;
                    // Only the date part is kept, so the end date is midnight today.
                    entity.EndDate = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day);
                    unitOfWork.SaveChanges();
                    CollectionHelper.Refresh(
                        DataCollection,
                        Client.GetAll(Current.InspectorateCode, Current.Inspector_Id), entity);
                }
            }
        }

        protected override void RefreshCollectionById(DomainObject item)
        {
            // Refreshing by id and refreshing by item both reload through the same filtered query.
            CollectionHelper.Refresh(
                DataCollection,
                Client.GetAll(Current.InspectorateCode, Current.Inspector_Id), item);
        }

        protected override void RefreshCollection(Exam_ExamClient item)
        {
            CollectionHelper.Refresh(
                DataCollection,
                Client.GetAll(Current.InspectorateCode, Current.Inspector_Id), item);
        }
    }
}
