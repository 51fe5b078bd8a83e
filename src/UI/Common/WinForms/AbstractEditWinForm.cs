using System;
using System.Windows;
using System.Windows.Forms;
using IS.DaldeNia.Platform.Core.Data;
using IS.DaldeNia.Platform.Core.Data.Enum;
using IS.DaldeNia.UI.Common.ViewModels;

namespace IS.DaldeNia.UI.Common.WinForms
{
    /// <summary>
    /// An edit form: Execute creates its view model, shows the form modally until the view model ends
    /// the session, and hands the saved record to the callback.
    /// </summary>
    public class AbstractEditWinForm<T> : Form, IExecutableForm<T>, IEditView where T : DomainObject
    {
        private long _createdId;

        public AbstractEditWinForm()
        {
            StartPosition = FormStartPosition.CenterParent;
            MinimizeBox = false;
            MaximizeBox = false;
        }

        /// <summary>
        /// The view model of this form, with this form as its view.
        /// </summary>
        protected virtual IAbstractEditViewModel<T> CreateEditViewModel(ExecuteType executeType, T item, params object[] properties)
        {
            return null;
        }

        public void Execute(ExecuteType executeType, T item, Action<T> callback = null, params object[] properties)
        {
            // Show and View both open the record read-only: the view models know it as View.
            var viewModel = CreateEditViewModel(executeType == ExecuteType.Show ? ExecuteType.View : executeType, item, properties);
            var finished = false;
            T result = null;
            viewModel.ExecutionFinished += saved =>
            {
                finished = true;
                result = saved;
                Close();
            };
            viewModel.ExecutionCancelled += (sender, args) => Close();
            ShowDialog(MdiManager.MainForm);
            if (finished)
            {
                _createdId = result != null ? result.Id : 0;
                callback?.Invoke(result);
            }
        }

        /// <summary>
        /// The Id of the record saved by the last Execute; 0 when the form was closed without saving.
        /// </summary>
        public long GetCreatedId()
        {
            return _createdId;
        }

        public MessageBoxResult ShowMessage(string text, MessageBoxButton buttons = MessageBoxButton.OK, MessageBoxImage icon = MessageBoxImage.Information)
        {
            return ShowMessage(text, Text, buttons, icon);
        }

        public MessageBoxResult ShowMessage(string text, string caption, MessageBoxButton buttons, MessageBoxImage icon)
        {
            return MdiManager.Show(this, text, caption, buttons, icon);
        }
    }
}
