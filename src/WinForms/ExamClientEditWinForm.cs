/*
 * Edits an exam client account with a login, a full name, an address and a password that is only
 * displayed. All four boxes are bound to the model through one BindingSource. CreateEditViewModel
 * maps the list's mode, sets the read-only state and points the binding at the view model's model.
 */
using System.Windows.Forms;
using IS.DaldeNia.Core.Data;
using IS.DaldeNia.Platform.Core.Data.Enum;
using IS.DaldeNia.UI.Common.ViewModels;
using IS.DaldeNia.UI.Common.WinControls;
using IS.DaldeNia.UI.Common.WinForms;
using IS.DaldeNia.UI.Exam.ViewModels;

namespace IS.DaldeNia.UI.Exam.WinForms
{
    /// <summary>
    /// Клиент экзамена
    /// </summary>
    public class ExamClientEditWinForm : AbstractEditWinForm<Exam_ExamClient>, IEditView
    {
        private readonly BindingSource modelBindingSource = new BindingSource();
        private readonly TextBox nameTextEdit = new TextBox { Dock = DockStyle.Top };
        private readonly TextBox fullNameTextEdit = new TextBox { Dock = DockStyle.Top };
        private readonly TextBox addressTextEdit = new TextBox { Dock = DockStyle.Top };
        /// <summary>
        /// The password box is read-only in every mode; only the other three boxes follow the view
        /// model's read-only state.
        /// </summary>
        private readonly TextBox passwordTextEdit = new TextBox { Dock = DockStyle.Top, ReadOnly = true };
        private readonly EditFormButtonsControl editFormButtonsControl1 = new EditFormButtonsControl { Dock = DockStyle.Bottom };

        public ExamClientEditWinForm()
        {
            Text = "Клиент экзамена";
            ClientSize = new System.Drawing.Size(450, 240);
            // Each label is added after its box, so under the reverse docking order it sits above
            // the box; the buttons dock at the bottom.
            Controls.Add(passwordTextEdit);
            Controls.Add(new Label { Text = "Пароль", Dock = DockStyle.Top });
            Controls.Add(addressTextEdit);
            Controls.Add(new Label { Text = "Адрес", Dock = DockStyle.Top });
            Controls.Add(fullNameTextEdit);
            Controls.Add(new Label { Text = "Наименование", Dock = DockStyle.Top });
            Controls.Add(nameTextEdit);
            Controls.Add(new Label { Text = "Логин", Dock = DockStyle.Top });
            Controls.Add(editFormButtonsControl1);
            // The editors are docked from the bottom up; the keyboard goes through them from the top.
            nameTextEdit.TabIndex = 0;
            fullNameTextEdit.TabIndex = 1;
            addressTextEdit.TabIndex = 2;
            passwordTextEdit.TabIndex = 3;
            // Name is shown under the login caption and FullName under the name caption; each
            // keystroke goes to the model at once.
            nameTextEdit.DataBindings.Add("Text", modelBindingSource, "Name", true, DataSourceUpdateMode.OnPropertyChanged);
            fullNameTextEdit.DataBindings.Add("Text", modelBindingSource, "FullName", true, DataSourceUpdateMode.OnPropertyChanged);
            addressTextEdit.DataBindings.Add("Text", modelBindingSource, "Address", true, DataSourceUpdateMode.OnPropertyChanged);
            passwordTextEdit.DataBindings.Add("Text", modelBindingSource, "Password", true, DataSourceUpdateMode.OnPropertyChanged);
        }

        protected override IAbstractEditViewModel<Exam_ExamClient> CreateEditViewModel(ExecuteType executeType, Exam_ExamClient item, params object[] properties)
        {
            // The list opens a new record with Add; this view model names that mode Insert.
            var viewModel = new ExamClientEditViewModel(executeType == ExecuteType.Add ? ExecuteType.Insert : executeType, item, this);
            // The chained assignment sets ReadOnly on the three editable boxes; passwordTextEdit
            // stays read-only from its initializer.
            nameTextEdit.ReadOnly = fullNameTextEdit.ReadOnly = addressTextEdit.ReadOnly = viewModel.IsReadOnly;
            editFormButtonsControl1.ViewModel = viewModel;
            // Until this point the boxes are bound to an empty source and show nothing.
            modelBindingSource.DataSource = viewModel.Model;
            return viewModel;
        }
    }
}
