using IS.DaldeNia.UI.Common.ViewModels;

namespace IS.DaldeNia.UI.Exam.Views
{
    /// <summary>
    /// The list of exam protocols; its edit form opens a protocol (or, with a source protocol as its
    /// property, a duplicate of it).
    /// </summary>
    public interface IExamDataView : IDataView<Core.Data.Exam>
    {
    }
}
