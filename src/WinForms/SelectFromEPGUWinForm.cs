/*
 * Lists the EPGU statements of an educational institution with a tick per row, and leaves the
 * ticking, the choice of institution and the Add and Cancel actions to SelectFromEPGUViewModel,
 * which gets the form itself as its view. The form keeps one BindingSource for the grid's
 * statements and another over the current view model, and CreateEditViewModel wires the controls
 * to a new view model. Text cells are not bound but computed in CellFormatting from the columns
 * map, and VisibleRows gives the rows the grid currently shows.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using IS.DaldeNia.Core.Data;
using IS.DaldeNia.Platform.Core.Data.Enum;
using IS.DaldeNia.UI.Common.ViewModels;
using IS.DaldeNia.UI.Common.WinForms;
using IS.DaldeNia.UI.Exam.ViewModels;
using IS.DaldeNia.UI.Exam.Views;

namespace IS.DaldeNia.UI.Exam.WinForms
{
    /// <summary>
    /// Заявления с Портала госуслуг: the statements of the chosen educational institution, ticked to be
    /// added to the protocol.
    /// </summary>
    public class SelectFromEPGUWinForm : AbstractEditWinForm<Core.Data.Exam>, ISelectFromEPGUViewModel
    {
        /// <summary>
        /// The statements shown in the grid (EPGUListBoxItem); the view model fills it.
        /// </summary>
        internal readonly BindingSource dataBindingSource = new BindingSource();

        /// <summary>
        /// Points at the current view model; the check-all box is bound through it.
        /// </summary>
        private readonly BindingSource viewModelBindingSource = new BindingSource();
        private readonly ComboBox examClientComboBox = new ComboBox { Dock = DockStyle.Top, DropDownStyle = ComboBoxStyle.DropDownList };
        private readonly CheckBox checkAllCheckEdit = new CheckBox { Dock = DockStyle.Top, Text = "Отметить все показанные заявления" };
        private readonly DataGridView statementsGridView = new DataGridView
        {
            Dock = DockStyle.Fill,
            AutoGenerateColumns = false,
            AllowUserToAddRows = false,
            AllowUserToDeleteRows = false,
            RowHeadersVisible = false,
            SelectionMode = DataGridViewSelectionMode.FullRowSelect,
            AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill
        };
        private readonly Button addButton = new Button { Text = "Добавить в протокол", Width = 150 };
        private readonly Button cancelButton = new Button { Text = "Отмена", Width = 90 };

        /// <summary>
        /// The statement's field each text column shows.
        /// </summary>
        private readonly Dictionary<string, Func<EPGUCertificateIssueStatementView, object>> columns =
            new Dictionary<string, Func<EPGUCertificateIssueStatementView, object>>
            {
                { "Фамилия", s => s.PhysicalSurname },
                { "Имя", s => s.PhysicalFirstname },
                { "Отчество", s => s.PhysicalMiddlename },
                { "Дата рождения", s => s.PhysicalBirthDate?.ToString("dd.MM.yyyy") },
                { "Номер заявления", s => s.CustomClaimNumber ?? s.PguId },
                { "Дата заявления", s => s.StatementDate?.ToString("dd.MM.yyyy HH:mm") }
            };

        public SelectFromEPGUWinForm()
        {
            Text = "Заявления с Портала госуслуг";
            ClientSize = new System.Drawing.Size(760, 480);
            MaximizeBox = true;

            // The tick column is the only bound column, and its cells edit the item's IsSelected;
            // its FillWeight of 20 against the default 100 keeps it narrow.
            statementsGridView.Columns.Add(new DataGridViewCheckBoxColumn { DataPropertyName = "IsSelected", HeaderText = "", FillWeight = 20 });
            foreach (var column in columns)
            {
                // The text columns have no DataPropertyName, and their Name is the dictionary key
                // that CellFormatting looks up.
                statementsGridView.Columns.Add(new DataGridViewTextBoxColumn { HeaderText = column.Key, Name = column.Key, ReadOnly = true });
            }
            statementsGridView.DataSource = dataBindingSource;
            statementsGridView.CellFormatting += (sender, args) =>
            {
                var item = statementsGridView.Rows[args.RowIndex].DataBoundItem as EPGUListBoxItem;
                Func<EPGUCertificateIssueStatementView, object> value;
                // Rows not bound to an EPGUListBoxItem and the tick column, whose Name is no key,
                // keep their usual value. For example, a statement without CustomClaimNumber shows
                // its PguId under the claim number, and a missing birth date gives an empty cell.
                if (item != null && columns.TryGetValue(statementsGridView.Columns[args.ColumnIndex].Name, out value))
                {
                    args.Value = value(item.EPGUCertificateIssueStatementView);
                    args.FormattingApplied = true;
                }
            };
            // A tick is taken at once, not when the cell is left.
            statementsGridView.CurrentCellDirtyStateChanged += (sender, args) => statementsGridView.CommitEdit(DataGridViewDataErrorContexts.Commit);

            var buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 36, FlowDirection = FlowDirection.RightToLeft };
            buttons.Controls.Add(cancelButton);
            buttons.Controls.Add(addButton);
            Controls.Add(statementsGridView);
            Controls.Add(checkAllCheckEdit);
            Controls.Add(examClientComboBox);
            Controls.Add(new Label { Text = "Учебное заведение", Dock = DockStyle.Top, Height = 18 });
            Controls.Add(buttons);
        }

        /// <summary>
        /// The statements the grid shows.
        /// </summary>
        public List<EPGUListBoxItem> VisibleRows
        {
            get
            {
                // Rows hidden in the grid are skipped, as are rows not bound to an
                // EPGUListBoxItem.
                return statementsGridView.Rows.Cast<DataGridViewRow>().Where(row => row.Visible)
                    .Select(row => row.DataBoundItem).OfType<EPGUListBoxItem>().ToList();
            }
        }

        protected override IAbstractEditViewModel<Core.Data.Exam> CreateEditViewModel(ExecuteType executeType, Core.Data.Exam item, params object[] properties)
        {
            var viewModel = new SelectFromEPGUViewModel(executeType, item, properties, this);
            // The grid's source is set only on the first call, so later calls keep the list of the
            // first view model.
            if (dataBindingSource.DataSource == null)
            {
                dataBindingSource.DataSource = viewModel.EPGUListBox;
            }
            viewModelBindingSource.DataSource = viewModel;

            examClientComboBox.DataSource = viewModel.Exam_ExamClientSetCollection;
            examClientComboBox.DisplayMember = "FullName";
            // The institution is matched by Id, not by reference, among the collection's
            // Exam_ExamClient items.
            examClientComboBox.SelectedItem = viewModel.Exam_ExamClientSetCollection.OfType<Exam_ExamClient>().FirstOrDefault(client => client.Id == viewModel.Exam_ExamClient?.Id);
            // Giving the combo box a DataSource selects its first item, so with no institution in
            // the view model the selection is cleared.
            if (viewModel.Exam_ExamClient == null)
            {
                examClientComboBox.SelectedIndex = -1;
            }
            // SelectionChangeCommitted fires only on the user's choice, so the selection set above
            // in code is not written back.
            examClientComboBox.SelectionChangeCommitted += (sender, args) => viewModel.Exam_ExamClient = (Exam_ExamClient)examClientComboBox.SelectedItem;

            // OnPropertyChanged pushes the box's state to CheckAll on each click, not when focus
            // leaves it.
            checkAllCheckEdit.DataBindings.Add("Checked", viewModelBindingSource, "CheckAll", true, DataSourceUpdateMode.OnPropertyChanged);
            // The view model ticks the statements without telling them; the grid shows them again.
            viewModel.PropertyChanged += (sender, args) =>
            {
                if (args.PropertyName == "EPGUListBox")
                {
                    // Passing false re-reads the rows' values without rebuilding the list's
                    // schema.
                    dataBindingSource.ResetBindings(false);
                }
            };

            // Both buttons only run the view model's commands, and the form does not close itself
            // here.
            addButton.Click += (sender, args) => viewModel.AddEpguStatementToProtocolCommand.Execute(null);
            cancelButton.Click += (sender, args) => viewModel.CancelCommand.Execute(null);
            return viewModel;
        }
    }
}
