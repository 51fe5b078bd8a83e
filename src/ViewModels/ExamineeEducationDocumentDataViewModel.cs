/*
 * Lists an examinee's education documents by passing examineeId to Client.Get, under a toolbar
 * whose commands depend on the execute type. The constructor stores the id before its first
 * RefreshCollection call, and SetExamineeId can replace it later. Delete deactivates the selected
 * item, then reloads the list.
 */
using System;
using System.Windows;
using IS.DaldeNia.Core.Data;
using IS.DaldeNia.DAL.Exam;
using IS.DaldeNia.Platform.Core.Data.Enum;
using IS.DaldeNia.UI.Common.ViewModels;
using IS.DaldeNia.UI.Common.ViewModels.Controls;

namespace IS.DaldeNia.UI.Exam.ViewModels
{
    public class ExamineeEducationDocumentDataViewModel : AbstractDataViewModel<ExamineeEducationDocument, ExamineeEducationDocumentDAO, IDataView<ExamineeEducationDocument>>
    {
        public long? examineeId;

        public ExamineeEducationDocumentDataViewModel(DataFormExecuteType executeType, IDataView<ExamineeEducationDocument> view, long? id)
            : base(executeType, view)
        {
            _view = view;
            examineeId = id;
            RefreshCollection();
        }

        protected override void CreateToolBar()
        {
            Bars.Clear();
            var barModel = new BarModel();
            Bars.Add(barModel);

            // Add, Edit and Delete appear only in Edit mode; Show and Refresh follow them in every
            // mode.
            if (_executeType == DataFormExecuteType.Edit)
            {
                barModel.Commands.Add(AddCommand);
                barModel.Commands.Add(EditCommand);
                barModel.Commands.Add(DeleteCommand);
            }

            barModel.Commands.Add(ShowCommand);
            barModel.Commands.Add(RefreshCommand);

            OnToolbarCreated();
        }

        /// <summary>
        /// Only stores the id; the list is not reloaded until a refresh runs.
        /// </summary>
        public void SetExamineeId(long examinee_Id)
        {
            examineeId = examinee_Id;
        }

        protected override void RefreshCollection(ExamineeEducationDocument item)
        {
            CollectionHelper.Refresh(DataCollection, Client.Get(examineeId), item);
        }

        protected override void Delete()
        {
            try
            {
                Client.Deactivate(SelectedItem);
                RefreshCollection();
            }
            catch (Exception e)
            {
                // If deactivation or the reload throws, the message is shown as a warning instead
                // of propagating.
                _view.ShowMessage(e.Message, MessageBoxButton.OK, MessageBoxImage.Warning);
            }
        }
    }
}
