/*
 * Grid of exam users over Exam_UserView rows on AbstractDataWinForm, with its behaviour supplied
 * by ExamUserDataViewModel.
 */
using IS.DaldeNia.Core.Data;
using IS.DaldeNia.Core.Data.Domain.Exam.Views;
using IS.DaldeNia.Platform.Core.Data.Enum;
using IS.DaldeNia.UI.Common.ViewModels;
using IS.DaldeNia.UI.Common.WinForms;
using IS.DaldeNia.UI.Exam.ViewModels;

namespace IS.DaldeNia.UI.Exam.WinForms
{
    /// <summary>
    /// Список пользователей клиентов экзамена
    /// </summary>
    public class ExamUserDataWinForm : AbstractDataWinForm<Exam_UserView>, IDataView<Exam_User>
    {
        public ExamUserDataWinForm()
        {
            Text = "Пользователи экзамена";
        }

        public IExecutableForm<Exam_User> EditForm
        {
            // Returns a fresh edit form on each read.
            get { return new ExamUserEditWinForm(); }
        }

        protected override IDataViewModel CreateDataViewModel(DataFormExecuteType executeType, params object[] properties)
        {
            // Only the execute type and this form reach the view model; the extra properties are
            // not passed on.
            return new ExamUserDataViewModel(executeType, this);
        }
    }
}
