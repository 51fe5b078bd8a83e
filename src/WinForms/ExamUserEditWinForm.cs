/*
 * Edit card for an exam user, with a login box, a client list and a role list docked in a column
 * above the edit buttons. CreateEditViewModel creates the view model and applies its read-only
 * state. It then points the bindings at the view model's model and fills the client list. The role
 * list is shown through roleBindingSource, whose contents the view model supplies. All three
 * editors write to the model as soon as their value changes.
 */
using System.Windows.Forms;
using IS.DaldeNia.Core.Data;
using IS.DaldeNia.Platform.Core.Data.Enum;
using IS.DaldeNia.UI.Common.ViewModels;
using IS.DaldeNia.UI.Common.WinControls;
using IS.DaldeNia.UI.Exam.ViewModels;

namespace IS.DaldeNia.UI.Exam.WinForms
{
    /// <summary>
    /// Пользователь клиента экзамена: логин, клиент и роль из ролей этого клиента
    /// </summary>
    public class ExamUserEditWinForm : FakeExamUserEditWinForm, IEditView
    {
        /// <summary>
        /// The roles of the chosen client; the view model sets its data source.
        /// </summary>
        internal readonly BindingSource roleBindingSource = new BindingSource();
        private readonly BindingSource modelBindingSource = new BindingSource();
        private readonly TextBox loginTextEdit = new TextBox { Dock = DockStyle.Top };
        private readonly ComboBox examClientComboBoxEdit = new ComboBox { Dock = DockStyle.Top, DropDownStyle = ComboBoxStyle.DropDownList };
        private readonly ComboBox roleComboBoxEdit = new ComboBox { Dock = DockStyle.Top, DropDownStyle = ComboBoxStyle.DropDownList };
        private readonly EditFormButtonsControl editFormButtonsControl1 = new EditFormButtonsControl { Dock = DockStyle.Bottom };

        public ExamUserEditWinForm()
        {
            Text = "Пользователь экзамена";
            ClientSize = new System.Drawing.Size(450, 190);
            // With top docking the control added last sits highest. Each caption is therefore
            // added after its editor so it appears above it, and the buttons dock to the bottom.
            Controls.Add(roleComboBoxEdit);
            Controls.Add(new Label { Text = "Роль", Dock = DockStyle.Top });
            Controls.Add(examClientComboBoxEdit);
            Controls.Add(new Label { Text = "Клиент экзамена", Dock = DockStyle.Top });
            Controls.Add(loginTextEdit);
            Controls.Add(new Label { Text = "Логин", Dock = DockStyle.Top });
            Controls.Add(editFormButtonsControl1);
            // The editors are docked from the bottom up; the keyboard goes through them from the top.
            loginTextEdit.TabIndex = 0;
            examClientComboBoxEdit.TabIndex = 1;
            roleComboBoxEdit.TabIndex = 2;
            // Bound in the constructor to a binding source that has no data yet. The box starts
            // showing the login once CreateEditViewModel sets the model as the data source.
            loginTextEdit.DataBindings.Add("Text", modelBindingSource, "Login", true, DataSourceUpdateMode.OnPropertyChanged);
            roleComboBoxEdit.DisplayMember = "Name";
            roleComboBoxEdit.ValueMember = "Id";
            // Display and value members are set before the data source, so the items show role
            // names and SelectedValue works with role Ids.
            roleComboBoxEdit.DataSource = roleBindingSource;
        }

        protected override IAbstractEditViewModel<Exam_User> CreateEditViewModel(ExecuteType executeType, Exam_User item, params object[] properties)
        {
            // The list opens a new record with Add; this view model names that mode New.
            var viewModel = new ExamUserEditViewModel(executeType == ExecuteType.Add ? ExecuteType.New : executeType, item, this);
            // Read-only mode locks the login and disables both lists together.
            loginTextEdit.ReadOnly = viewModel.IsReadOnly;
            examClientComboBoxEdit.Enabled = roleComboBoxEdit.Enabled = !viewModel.IsReadOnly;
            editFormButtonsControl1.ViewModel = viewModel;
            modelBindingSource.DataSource = viewModel.Model;
            examClientComboBoxEdit.DisplayMember = "FullName";
            examClientComboBoxEdit.ValueMember = "Id";
            // The list is set before SelectedValue is bound, so the model's ExamClient_Id is
            // matched against the items' Id when the binding first reads it.
            examClientComboBoxEdit.DataSource = viewModel.ExamClientCollection;
            examClientComboBoxEdit.DataBindings.Add("SelectedValue", modelBindingSource, "ExamClient_Id", true, DataSourceUpdateMode.OnPropertyChanged);
            // Role_Id is matched against the items in roleBindingSource. A role shows only once
            // the view model has filled that source.
            roleComboBoxEdit.DataBindings.Add("SelectedValue", modelBindingSource, "Role_Id", true, DataSourceUpdateMode.OnPropertyChanged);
            return viewModel;
        }
    }
}
