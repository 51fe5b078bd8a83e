using System;
using System.Collections.Generic;
using System.Windows;
using IS.DaldeNia.Core.Data;
using IS.DaldeNia.Platform.Core.Data.Enum;
using IS.DaldeNia.UI.Common.ViewModels;
using IS.DaldeNia.UI.Exam.Views;

namespace IS.DaldeNia.UI.Exam.Tests
{
    /// <summary>
    /// Stands for a form: records the messages, answers them from a queue (Yes when empty), and plays
    /// the user of the modal edit form through <see cref="OnEdit"/>.
    /// </summary>
    public class TestView<T> : IDataView<T>, IEditView, IExecutableForm<T>
    {
        public readonly List<string> Messages = new List<string>();
        public readonly Queue<MessageBoxResult> Answers = new Queue<MessageBoxResult>();

        /// <summary>
        /// What the user does in the edit form opened with this mode and record; returns the saved record or null.
        /// </summary>
        public Func<ExecuteType, T, T> OnEdit { get; set; }

        public IExecutableForm<T> EditForm
        {
            get { return this; }
        }

        public void Execute(ExecuteType executeType, T item, Action<T> callback = null, params object[] properties)
        {
            var saved = OnEdit(executeType, item);
            if (saved != null)
            {
                callback?.Invoke(saved);
            }
        }

        public MessageBoxResult ShowMessage(string text, MessageBoxButton buttons = MessageBoxButton.OK, MessageBoxImage icon = MessageBoxImage.Information)
        {
            Messages.Add(text);
            return Answers.Count > 0 ? Answers.Dequeue() : MessageBoxResult.Yes;
        }

        public MessageBoxResult ShowMessage(string text, string caption, MessageBoxButton buttons, MessageBoxImage icon)
        {
            return ShowMessage(text, buttons, icon);
        }
    }

    /// <summary>
    /// Stands for the protocol editor's examinee list; the forms it names are not opened (null).
    /// </summary>
    public class ExamineeExamTestView : TestView<ExamineeExam>, IExamineeExamDataView
    {
        public IExecutableForm<ExamineeExamView> ExamineeExamEditForm { get { return null; } }
        public IExecutableForm<CommonCertificateOperation> CertificateOnGroupEditForm { get { return null; } }
        public IExecutableForm<CommonCertificateOperation> PrintCertificateOnGroupEditForm { get { return null; } }
    }
}
