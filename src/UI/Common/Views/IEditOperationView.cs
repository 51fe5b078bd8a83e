using IS.DaldeNia.UI.Common.ViewModels;

namespace IS.DaldeNia.UI.Common.Views
{
    /// <summary>
    /// The view of an editor of an operation with a person.
    /// </summary>
    public interface IEditOperationView : IEditView
    {
    }
}
