/*
 * A modal dialog for an exam's date and time. Execute fills the picker from the protocol and shows
 * the dialog over the main form. On OK in an editable mode, it writes ExamDate into the same
 * protocol object and calls the callback.
 */
using System;
using System.Windows.Forms;
using IS.DaldeNia.Platform.Core.Data.Enum;
using IS.DaldeNia.UI.Common;
using IS.DaldeNia.UI.Common.ViewModels;

namespace IS.DaldeNia.UI.Exam.WinForms
{
    /// <summary>
    /// Дата и время проведения экзамена. Записывает дату в переданный протокол; протокол сохраняет
    /// открывшая форму карточка протокола.
    /// </summary>
    public class ExamDateEditWinForm : Form, IExecutableForm<Core.Data.Exam>
    {
        private readonly DateTimePicker examDateEdit = new DateTimePicker { Dock = DockStyle.Top, Format = DateTimePickerFormat.Custom, CustomFormat = "dd.MM.yyyy HH:mm" };
        private readonly Button okButton = new Button { Text = "ОК", Width = 90, DialogResult = DialogResult.OK };
        private readonly Button cancelButton = new Button { Text = "Отмена", Width = 90, DialogResult = DialogResult.Cancel };

        public ExamDateEditWinForm()
        {
            Text = "Дата экзамена";
            ClientSize = new System.Drawing.Size(300, 90);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            MinimizeBox = false;
            MaximizeBox = false;
            var buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 36, FlowDirection = FlowDirection.RightToLeft };
            // With right-to-left flow, the first-added Cancel sits at the far right and OK sits to
            // its left.
            buttons.Controls.Add(cancelButton);
            buttons.Controls.Add(okButton);
            Controls.Add(examDateEdit);
            Controls.Add(new Label { Text = "Дата и время экзамена", Dock = DockStyle.Top });
            Controls.Add(buttons);
            AcceptButton = okButton;
            CancelButton = cancelButton;
        }

        public void Execute(ExecuteType executeType, Core.Data.Exam item, Action<Core.Data.Exam> callback = null, params object[] properties)
        {
            // The picker starts at the exam date, else the protocol date, else the current time.
            examDateEdit.Value = item.ExamDate ?? item.ProtocolDate ?? DateTime.Now;
            // View and Show open the dialog read-only.
            examDateEdit.Enabled = executeType != ExecuteType.View && executeType != ExecuteType.Show;
            // Cancel, closing the window or a read-only mode leaves the protocol untouched and
            // skips the callback.
            if (ShowDialog(MdiManager.MainForm) == DialogResult.OK && examDateEdit.Enabled)
            {
                item.ExamDate = examDateEdit.Value;
                callback?.Invoke(item);
            }
        }
    }
}
