using System;
using System.Windows;
using IS.DaldeNia.Platform.Core.Data.Enum;

namespace IS.DaldeNia.UI.Common.ViewModels
{
    /// <summary>
    /// What every view offers its view model: modal messages.
    /// </summary>
    public interface IView
    {
        MessageBoxResult ShowMessage(string text, MessageBoxButton buttons = MessageBoxButton.OK, MessageBoxImage icon = MessageBoxImage.Information);

        MessageBoxResult ShowMessage(string text, string caption, MessageBoxButton buttons, MessageBoxImage icon);
    }

    /// <summary>
    /// The view of a single-record editor.
    /// </summary>
    public interface IEditView : IView
    {
    }

    /// <summary>
    /// The view of a list; EditForm edits its entities.
    /// </summary>
    public interface IDataView<T> : IView
    {
        IExecutableForm<T> EditForm { get; }
    }

    /// <summary>
    /// An editor that opens modally for one entity and calls back with the saved entity.
    /// </summary>
    public interface IExecutableForm<T>
    {
        void Execute(ExecuteType executeType, T item, Action<T> callback = null, params object[] properties);
    }
}
