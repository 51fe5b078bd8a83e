using System;
using System.ComponentModel;
using System.Windows.Input;

namespace IS.DaldeNia.UI.Common.ViewModels
{
    /// <summary>
    /// What the edit form's buttons use of an editor view model.
    /// </summary>
    public interface IAbstractEditViewModel : INotifyPropertyChanged
    {
        bool IsReadOnly { get; }
        ICommand SaveCommand { get; }
        ICommand CancelCommand { get; }
    }

    /// <summary>
    /// An editor view model as its form sees it: the model, and the end of the edit session.
    /// </summary>
    public interface IAbstractEditViewModel<T> : IAbstractEditViewModel
    {
        T Model { get; }

        /// <summary>
        /// The session ended with this result; the form closes.
        /// </summary>
        event Action<T> ExecutionFinished;

        /// <summary>
        /// The session ended without saving; the form closes.
        /// </summary>
        event EventHandler ExecutionCancelled;
    }
}
