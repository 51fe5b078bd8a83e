/*
 * Edit-operation view contract that also lets a presenter ask it to reload its displayed records.
 */
using IS.DaldeNia.UI.Common.Views;
using IS.DaldeNia.UI.Common.ViewModels;


namespace IS.DaldeNia.UI.Exam.Views
{
    public interface ICertificateOnGroupExamineeDataView : IEditOperationView
    {
        /// <summary>
        /// Обновить список записей
        /// </summary>
        void RefreshSpecialDocumentCollection();
    }
}
