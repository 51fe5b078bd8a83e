using IS.DaldeNia.Core.Data;
using IS.DaldeNia.UI.Common.ViewModels;

namespace IS.DaldeNia.UI.Exam.WinForms
{
    /// <summary>
    /// The examinee card; it also shows the examinee's education documents, whose editor is its EditForm.
    /// </summary>
    public interface IExamineeEditWinForms : IEditView, IDataView<ExamineeEducationDocument>
    {
    }
}
