/*
 * Lets the user pick examinees of a protocol in a grid, choose a date, blanks and laminating
 * pouches, and run issue, exam-acceptance, print and portal-status commands, each of which goes to
 * a CertificateOperationOnGroupExamineeEditViewModel. The constructor builds the controls and
 * their bindings against an empty binding source. CreateEditViewModel then creates the view model,
 * sets it as that source, and fills the combo boxes and the grid. Event handlers and buttons all
 * read _viewModel, which only CreateEditViewModel assigns. Grid rows are rebuilt when the view
 * model reports ExamineeListBox, and ticks go through SelectRow so that the view model decides
 * each one.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Forms;
using IS.DaldeNia.Core.Data;
using IS.DaldeNia.Platform.Core.Data.Enum;
using IS.DaldeNia.UI.Common.ViewModels;
using IS.DaldeNia.UI.Common.WinControls;
using IS.DaldeNia.UI.Exam.ViewModels;
using IS.DaldeNia.UI.Exam.Views;

namespace IS.DaldeNia.UI.Exam.WinForms
{
    /// <summary>
    /// Выдача удостоверений группе экзаменуемых протокола: the examinees to pick, the blanks and
    /// laminating pouches to issue on, and the issue, exam-acceptance, print and portal-status commands.
    /// </summary>
    public class CertificateOnGroupExamineeDataWinForm : FakeCertificateOnGroupExamineeDataWinForm, ICertificateOnGroupExamineeDataView
    {
        /// <summary>
        /// The constructor's bindings attach to this source while it has no data; they take their
        /// first values when CreateEditViewModel sets DataSource.
        /// </summary>
        private readonly BindingSource viewModelBindingSource = new BindingSource();
        private readonly DataGridView examineeGridControl = new DataGridView
        {
            Dock = DockStyle.Fill, AllowUserToAddRows = false, AllowUserToDeleteRows = false, RowHeadersVisible = false,
            SelectionMode = DataGridViewSelectionMode.FullRowSelect, AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill
        };
        private readonly CheckBox checkAllCheckEdit = new CheckBox { Text = "Выбрать всех", AutoSize = true };
        private readonly ComboBox subtypeComboBoxEdit = new ComboBox { Width = 320, DropDownStyle = ComboBoxStyle.DropDownList };
        private readonly ComboBox specialDocumentComboBoxEdit = new ComboBox { Width = 160, DropDownStyle = ComboBoxStyle.DropDownList };
        private readonly Label lastSpecialDocumentLabel = new Label { AutoSize = true };
        private readonly DateTimePicker operationDateEdit = new DateTimePicker { Width = 120, Format = DateTimePickerFormat.Short };
        private readonly CheckBox issueLamBagCheckEdit = new CheckBox { Text = "Выдать ламинационные пакеты", AutoSize = true };
        private readonly Label countLamBagLabel = new Label { AutoSize = true };
        private readonly NumericUpDown countRowRemoveMovingEdit = new NumericUpDown { Width = 60, Minimum = -20, Maximum = 20 };
        private readonly FlowLayoutPanel commandsPanel = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 66 };
        private CertificateOperationOnGroupExamineeEditViewModel _viewModel;

        public CertificateOnGroupExamineeDataWinForm()
        {
            Text = "Выдача удостоверений группе лиц";
            ClientSize = new System.Drawing.Size(900, 560);
            // Column 0 is the tick column. The six text columns must stay in the order of the
            // values passed to Rows.Add in RefreshExaminees.
            examineeGridControl.Columns.Add(new DataGridViewCheckBoxColumn { HeaderText = "", FillWeight = 12 });
            foreach (var caption in new[] { "Фамилия Имя Отчество", "Дата рождения", "Экзамены", "Результат", "Заявление ЕПГУ", "Операция" })
            {
                examineeGridControl.Columns.Add(new DataGridViewTextBoxColumn { HeaderText = caption, ReadOnly = true });
            }
            // RowIndex is -1 for the header, so only ticks on data rows reach SelectRow.
            examineeGridControl.CellContentClick += (sender, args) => { if (args.ColumnIndex == 0 && args.RowIndex >= 0) SelectRow(args.RowIndex); };

            var blanksPanel = new FlowLayoutPanel { Dock = DockStyle.Top, Height = 96 };
            blanksPanel.Controls.AddRange(new Control[]
            {
                checkAllCheckEdit, new Label { Text = "Дата выдачи", AutoSize = true }, operationDateEdit,
                new Label { Text = "Бланки", AutoSize = true }, subtypeComboBoxEdit, new Label { Text = "с", AutoSize = true }, specialDocumentComboBoxEdit,
                new Label { Text = "по", AutoSize = true }, lastSpecialDocumentLabel, issueLamBagCheckEdit, new Label { Text = "Пакетов в наличии", AutoSize = true },
                countLamBagLabel, new Label { Text = "Сдвиг строк при печати", AutoSize = true }, countRowRemoveMovingEdit
            });
            checkAllCheckEdit.DataBindings.Add("Checked", viewModelBindingSource, "CheckAll", true, DataSourceUpdateMode.OnPropertyChanged);
            operationDateEdit.DataBindings.Add("Value", viewModelBindingSource, "OperationDate", true, DataSourceUpdateMode.OnPropertyChanged);
            // These two labels only show values. The view model's PropertyChanged handler re-reads
            // them by hand.
            lastSpecialDocumentLabel.DataBindings.Add("Text", viewModelBindingSource, "LastSpecialDocument");
            issueLamBagCheckEdit.DataBindings.Add("Checked", viewModelBindingSource, "IsIssueLamBag", true, DataSourceUpdateMode.OnPropertyChanged);
            countLamBagLabel.DataBindings.Add("Text", viewModelBindingSource, "CountLamBag");
            countRowRemoveMovingEdit.DataBindings.Add("Value", viewModelBindingSource, "CountRowRemoveMoving", true, DataSourceUpdateMode.OnPropertyChanged);
            // SelectionChangeCommitted fires only for a user's choice, so setting DataSource or
            // SelectedItem in code writes nothing back to the view model.
            subtypeComboBoxEdit.SelectionChangeCommitted += (sender, args) => _viewModel.CurrentSubtype = (Subtype)subtypeComboBoxEdit.SelectedItem;
            specialDocumentComboBoxEdit.SelectionChangeCommitted += (sender, args) => _viewModel.SpecialDocument = (SpecialDocument)specialDocumentComboBoxEdit.SelectedItem;

            // Buttons appear in the flow panel in the order they are added here.
            AddCommand("Выдать удостоверения", () => _viewModel.CreatePersonAndCertificateCommand.Execute(null));
            AddCommand("Выдать на бланки подряд", () => _viewModel.CreatePersonAndCertificate1());
            AddCommand("Приём экзамена", () => _viewModel.CreateOperationExam());
            AddCommand("Печать удостоверений", () => _viewModel.PrintCertificateCommand.Execute(null));
            AddCommand("ЕПГУ: исполнено", () => _viewModel.SetStatusExecuted());
            AddCommand("ЕПГУ: отказано", () => _viewModel.SetStatusFailure());
            AddCommand("Закрыть", () => _viewModel.CancelCommand.Execute(null));

            // The Fill grid is added first, so the top and bottom panels added after it take their
            // edges first and the grid fills what is left.
            Controls.Add(examineeGridControl);
            Controls.Add(blanksPanel);
            Controls.Add(commandsPanel);
        }

        protected override IAbstractEditViewModel<CommonCertificateOperation> CreateEditViewModel(ExecuteType executeType, CommonCertificateOperation item, params object[] properties)
        {
            // The view model gets this form as its view and may call
            // RefreshSpecialDocumentCollection before _viewModel is assigned.
            _viewModel = new CertificateOperationOnGroupExamineeEditViewModel(executeType, item, properties, this);
            _viewModel.PropertyChanged += (sender, args) =>
            {
                // Only this property rebuilds the grid. Every other change still re-reads the two
                // labels below.
                if (args.PropertyName == "ExamineeListBox")
                {
                    RefreshExaminees();
                }
                // The view model does not tell the bindings: the blank "по" and the bag count are read again.
                lastSpecialDocumentLabel.DataBindings[0].ReadValue();
                countLamBagLabel.DataBindings[0].ReadValue();
                if (args.PropertyName == "IsIssueLamBag")
                {
                    // A refused tick is taken back once its binding has written it.
                    BeginInvoke((Action)(() => issueLamBagCheckEdit.DataBindings[0].ReadValue()));
                }
            };
            // Attaches every constructor binding and pulls the current values into the controls.
            viewModelBindingSource.DataSource = _viewModel;
            subtypeComboBoxEdit.DataSource = _viewModel.SubtypeCollection;
            // Set after DataSource so the combo box shows the view model's current subtype.
            subtypeComboBoxEdit.SelectedItem = _viewModel.CurrentSubtype;
            RefreshSpecialDocumentCollection();
            RefreshExaminees();
            return _viewModel;
        }

        /// <summary>
        /// Обновить список записей
        /// </summary>
        public void RefreshSpecialDocumentCollection()
        {
            // The view model calls this while it is being built, before the form holds it; the list is
            // bound once it is there.
            if (_viewModel == null)
            {
                return;
            }
            // A null collection gives a null DataSource and an empty list. The list is a copy, so
            // later changes need another call.
            specialDocumentComboBoxEdit.DataSource = _viewModel.SpecialDocumentCollection?.Cast<SpecialDocument>().ToList();
            // No blank is chosen until the user picks one, which sets SpecialDocument.
            specialDocumentComboBoxEdit.SelectedIndex = -1;
        }

        private void RefreshExaminees()
        {
            // Rows are rebuilt from scratch. Each row's Tag keeps its item so SelectRow can map a
            // row back to it.
            examineeGridControl.Rows.Clear();
            foreach (var item in _viewModel.ExamineeListBox ?? Enumerable.Empty<ExamineeListBoxItem>())
            {
                var examinee = item.Examinee;
                // Rows.Add returns the new row's index. string.Join puts empty text for a null
                // name part, so first "A", name null and last "C" give "A  C". A null birth date
                // leaves the cell empty.
                var row = examineeGridControl.Rows[examineeGridControl.Rows.Add(item.IsSelected,
                    string.Join(" ", examinee.ExamineeFirstName, examinee.ExamineeName, examinee.ExamineeLastName),
                    examinee.ExamineeBirthDate?.ToString("dd.MM.yyyy"), examinee.TypeExamNamesString, examinee.PassedString, examinee.PguId, examinee.Operation_Id)];
                row.Tag = item;
            }
        }

        /// <summary>
        /// Ticks or clears an examinee as the view model allows it.
        /// </summary>
        private void SelectRow(int rowIndex)
        {
            var row = examineeGridControl.Rows[rowIndex];
            var item = (ExamineeListBoxItem)row.Tag;
            string error;
            // Asks for the opposite of the current tick. From unticked, the row becomes ticked
            // only if SelectExaminee returns true. From ticked, the old value true makes the
            // result false whatever SelectExaminee returns, so clearing a tick always succeeds.
            item.IsSelected = _viewModel.SelectExaminee(!item.IsSelected, item.Examinee, out error) && !item.IsSelected;
            // Any error text from SelectExaminee is appended to the warning. The tick result above
            // stands either way.
            if (!string.IsNullOrEmpty(error))
            {
                ShowMessage("У экзаменуемых отсутствует медицинская справка:" + error, MessageBoxButton.OK, MessageBoxImage.Warning);
            }
            // Discards the cell's own toggle so the cell shows item.IsSelected, set on the next
            // line.
            examineeGridControl.CancelEdit();
            row.Cells[0].Value = item.IsSelected;
        }

        private void AddCommand(string caption, Action execute)
        {
            var button = new Button { Text = caption, AutoSize = true };
            // Each click runs the action directly on the UI thread.
            button.Click += (sender, args) => execute();
            commandsPanel.Controls.Add(button);
        }
    }
}
