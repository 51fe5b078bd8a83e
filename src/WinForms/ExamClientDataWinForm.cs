/*
 * Lists exam clients: the form sets its caption, returns a new edit form for each opened record
 * and creates the list view model with the execute type and itself as the view.
 */
using IS.DaldeNia.Core.Data;
using IS.DaldeNia.Platform.Core.Data.Enum;
using IS.DaldeNia.UI.Common.ViewModels;
using IS.DaldeNia.UI.Common.WinForms;
using IS.DaldeNia.UI.Exam.ViewModels;

namespace IS.DaldeNia.UI.Exam.WinForms
{
    /// <summary>
    /// Список клиентов экзамена
    /// </summary>
    public class ExamClientDataWinForm : AbstractDataWinForm<Exam_ExamClient>, IDataView<Exam_ExamClient>
    {
        public ExamClientDataWinForm()
        {
            Text = "Клиенты экзамена";
        }

        public IExecutableForm<Exam_ExamClient> EditForm
        {
            // A fresh edit form is returned on every read.
            get { return new ExamClientEditWinForm(); }
        }

        protected override IDataViewModel CreateDataViewModel(DataFormExecuteType executeType, params object[] properties)
        {
            return new ExamClientDataViewModel(executeType, this);
        }
    }
}
