/*
 * Edits one exam protocol: a header laid out with a LayoutControl, and the protocol's examinee
 * list hosted as an embedded list form. Header editors bind to two BindingSources, one on the view
 * model and one on its model. CreateEditViewModel creates the view model, fills the combos,
 * subscribes to its change events and attaches the examinee list view model to the embedded grid.
 * The change handlers resync the combos and bindings, and ShowState recomputes which parts are
 * visible or enabled. The form also implements the view interfaces by handing out fresh sub-forms
 * for persons, certificates, exam dates and examinee rows.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraLayout;
using DevExpress.XtraLayout.Utils;
using IS.DaldeNia.Core.Data;
using IS.DaldeNia.DAL.Common;
using IS.DaldeNia.DAL.Exam;
using IS.DaldeNia.Platform.Core.Data;
using IS.DaldeNia.Platform.Core.Data.Enum;
using IS.DaldeNia.Platform.DAL.Common;
using IS.DaldeNia.UI.Certificate.WinForms;
using IS.DaldeNia.UI.Common.ViewModels;
using IS.DaldeNia.UI.Common.WinControls;
using IS.DaldeNia.UI.Common.WinForms;
using IS.DaldeNia.UI.Exam.ViewModels;
using IS.DaldeNia.UI.Exam.Views;
using IS.DaldeNia.UI.NSI.WinForms;

namespace IS.DaldeNia.UI.Exam.WinForms
{
    /// <summary>
    /// Протокол экзамена: шапка протокола (номер, дата, инспекция, инспектор, учебное заведение, место,
    /// статус) и список экзаменуемых протокола с его панелью команд. Новый протокол сначала сохраняется
    /// кнопкой «Сохранить протокол», после чего становится доступен список экзаменуемых.
    /// </summary>
    public class ExamEditWinForm : FakeExamEditWinForm, IExamEditView
    {
        /// <summary>
        /// The status combo's items, in this order. A pick is written to Model.Status as the same
        /// string, and the model's Status is shown only when it equals one of them.
        /// </summary>
        private static readonly string[] Statuses =
        {
            "Формирование протокола", "Проведение экзамена", "Экзамен завершен", "Отправлен на проверку", "Имеются замечания", "Проверен"
        };

        /// <summary>
        /// Bound to the view model for ShortNumber and ProtocolDate; the model source below carries
        /// the remaining fields, so a change on one side often needs a reset of the other.
        /// </summary>
        private readonly BindingSource viewModelBindingSource = new BindingSource();
        private readonly BindingSource modelBindingSource = new BindingSource();
        private readonly LayoutControl layoutControl1 = new LayoutControl { Dock = DockStyle.Top, Height = 330 };
        private readonly TextBox protocolNumberTextEdit = new TextBox();
        private readonly DateTimePicker protocolDateEdit = new DateTimePicker { Format = DateTimePickerFormat.Short };
        private readonly ComboBoxEdit statusComboBoxEdit = new ComboBoxEdit { DropDownStyle = ComboBoxStyle.DropDownList };
        private readonly MemoEdit statusNoteMemoEdit = new MemoEdit { Height = 40 };
        private readonly ComboBoxEdit inspectorateComboBoxEdit = new ComboBoxEdit { DropDownStyle = ComboBoxStyle.DropDownList };
        private readonly TextBox inspectorateNameTextEdit = new TextBox();
        private readonly TextBox inspectorFIOTextEdit = new TextBox();
        private readonly TextBox inspectorPostTextEdit = new TextBox();
        private readonly ComboBoxEdit examClientComboBoxEdit = new ComboBoxEdit { DropDownStyle = ComboBoxStyle.DropDownList };
        private readonly TextBox examPlaceTextEdit = new TextBox();
        private readonly TextBox institutionNameTextEdit = new TextBox();
        /// <summary>
        /// Read-only, because the exam date changes only through the date dialog.
        /// </summary>
        private readonly TextBox examDateTextEdit = new TextBox { ReadOnly = true, Width = 140, Dock = DockStyle.Left };
        private readonly Button setExamDateButton = new Button { Text = "Назначить дату экзамена…", AutoSize = true, Dock = DockStyle.Left };
        private readonly Button checkStatusButton = new Button { Text = "Уведомить заявителей ЕПГУ", AutoSize = true, Dock = DockStyle.Left };
        private readonly Label countAdmittedLabel = new Label { AutoSize = true };
        private readonly Button saveExamButton = new Button { Text = "Сохранить протокол", AutoSize = true, Dock = DockStyle.Left };
        private readonly Button editPersonButton = new Button { Text = "Карточка лица", AutoSize = true };
        private readonly Button editCertificateButton = new Button { Text = "Операция выдачи удостоверения", AutoSize = true };
        private readonly ExamineeExamGrid examineeExamGrid = new ExamineeExamGrid();
        private readonly EditFormButtonsControl editFormButtonsControl1 = new EditFormButtonsControl { Dock = DockStyle.Bottom };
        /// <summary>
        /// Layout items kept as fields so their visibility can be switched after construction.
        /// </summary>
        private readonly LayoutControlItem protocolNumberItem;
        private readonly LayoutControlItem statusItem;
        private readonly LayoutControlItem inspectorateItem;
        private readonly LayoutControlItem examClientItem;
        private readonly LayoutControlItem institutionNameItem;
        private readonly LayoutControlItem saveExamItem;

        /// <summary>
        /// Замечания к протоколу; видны в статусе «Имеются замечания».
        /// </summary>
        internal readonly LayoutControlItem layoutControlItem6;

        /// <summary>
        /// Null until CreateEditViewModel runs; handlers that can fire earlier use null-conditional
        /// access.
        /// </summary>
        private ExamEditViewModel _viewModel;

        public ExamEditWinForm()
        {
            Text = "Протокол экзамена";
            ClientSize = new Size(1100, 760);
            StartPosition = FormStartPosition.CenterScreen;
            MaximizeBox = true;

            var examDatePanel = new Panel { Height = 24 };
            examDatePanel.Controls.Add(checkStatusButton);
            // The left-docked controls are added in reverse: the date box ends up leftmost, then
            // the date button, then the notify button.
            examDatePanel.Controls.Add(setExamDateButton);
            examDatePanel.Controls.Add(examDateTextEdit);
            var saveExamPanel = new Panel { Height = 28 };
            saveExamPanel.Controls.Add(saveExamButton);

            protocolNumberItem = Item("Номер протокола", protocolNumberTextEdit, 300);
            statusItem = Item("Статус", statusComboBoxEdit, 400);
            layoutControlItem6 = Item("Замечания", statusNoteMemoEdit, 0);
            inspectorateItem = Item("Инспекция (выбор)", inspectorateComboBoxEdit, 600);
            // The same combo is captioned as an examining inspectorate under region code 71 and as
            // an educational institution elsewhere.
            examClientItem = Item(Current.RegionCode == 71 ? "Инспекция (экзаменатор)" : "Учебное заведение", examClientComboBoxEdit, 600);
            institutionNameItem = Item("Учебное заведение (из файла)", institutionNameTextEdit, 0);
            // No caption: the item holds only the save button's panel.
            saveExamItem = Item(null, saveExamPanel, 0);
            var root = new LayoutControlGroup();
            root.Items.AddRange(new BaseLayoutItem[]
            {
                protocolNumberItem,
                Item("Дата протокола", protocolDateEdit, 300),
                statusItem,
                layoutControlItem6,
                inspectorateItem,
                Item("Наименование инспекции", inspectorateNameTextEdit, 0),
                Item("ФИО инспектора", inspectorFIOTextEdit, 0),
                Item("Должность инспектора", inspectorPostTextEdit, 0),
                examClientItem,
                institutionNameItem,
                Item("Место проведения", examPlaceTextEdit, 0),
                Item("Дата экзамена", examDatePanel, 0),
                Item("Экзаменуемые", countAdmittedLabel, 0),
                saveExamItem
            });
            layoutControl1.Root = root;

            var personButtons = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 32 };
            personButtons.Controls.Add(editPersonButton);
            personButtons.Controls.Add(editCertificateButton);
            var gridPanel = new Panel { Dock = DockStyle.Fill };
            gridPanel.Controls.Add(examineeExamGrid);
            gridPanel.Controls.Add(personButtons);
            // The grid panel, added first, docks last and fills the space between the header at
            // the top and the buttons at the bottom. Inside it, the person buttons take the bottom
            // strip and the list takes the rest.
            Controls.Add(gridPanel);
            Controls.Add(layoutControl1);
            Controls.Add(editFormButtonsControl1);

            statusComboBoxEdit.Items.AddRange(Statuses);
            inspectorateNameTextEdit.DataBindings.Add("Text", modelBindingSource, "InspectorateName", true, DataSourceUpdateMode.OnPropertyChanged);
            inspectorFIOTextEdit.DataBindings.Add("Text", modelBindingSource, "InspectorFIO", true, DataSourceUpdateMode.OnPropertyChanged);
            inspectorPostTextEdit.DataBindings.Add("Text", modelBindingSource, "InspectorPost", true, DataSourceUpdateMode.OnPropertyChanged);
            examPlaceTextEdit.DataBindings.Add("Text", modelBindingSource, "ExamPlace", true, DataSourceUpdateMode.OnPropertyChanged);
            institutionNameTextEdit.DataBindings.Add("Text", modelBindingSource, "InstitutionName", true, DataSourceUpdateMode.OnPropertyChanged);
            statusNoteMemoEdit.DataBindings.Add("Text", modelBindingSource, "StatusNote", true, DataSourceUpdateMode.OnPropertyChanged);
            // One-way display: the format gives day, month, year and time, a null date shows as
            // empty text, and nothing is written back.
            examDateTextEdit.DataBindings.Add("Text", modelBindingSource, "ExamDate", true, DataSourceUpdateMode.Never, string.Empty, "dd.MM.yyyy HH:mm");
            // The short number reaches the view model when the box is validated, for example on
            // leaving it, not on each keystroke.
            protocolNumberTextEdit.DataBindings.Add("Text", viewModelBindingSource, "ShortNumber", true, DataSourceUpdateMode.OnValidation);
            protocolDateEdit.DataBindings.Add("Value", viewModelBindingSource, "ProtocolDate", true, DataSourceUpdateMode.OnPropertyChanged);

            // SelectionChangeCommitted is raised only for user picks, so setting these combos from
            // code in SetStatus or SelectExamClient does not write back.
            statusComboBoxEdit.SelectionChangeCommitted += (sender, args) => _viewModel.Model.Status = (string)statusComboBoxEdit.SelectedItem;
            inspectorateComboBoxEdit.SelectionChangeCommitted += (sender, args) => _viewModel.SelectedInspectorate = (Inspectorate)inspectorateComboBoxEdit.SelectedItem;
            // A cleared selection stores null as the client id.
            examClientComboBoxEdit.SelectionChangeCommitted += (sender, args) => _viewModel.Model.ExamClient_Id = ((Exam_ExamClient)examClientComboBoxEdit.SelectedItem)?.Id;
            saveExamButton.Click += (sender, args) => _viewModel.SaveExamCommand.Execute(null);
            setExamDateButton.Click += (sender, args) =>
            {
                _viewModel.SetExamDate();
                // The dialog writes ExamDate straight into the model; the reset re-reads the model
                // so the read-only box shows the new value.
                modelBindingSource.ResetBindings(false);
            };
            checkStatusButton.Click += (sender, args) => _viewModel.CheckStatus();
            // Both person buttons act on the selected examinee, which may be null;
            // ShowPersonButtons enables each button only when the id it needs is present.
            editPersonButton.Click += (sender, args) => _viewModel.EditPerson(SelectedExaminee);
            editCertificateButton.Click += (sender, args) => _viewModel.EditCertificate(SelectedExaminee);
            examineeExamGrid.Grid.CellFormatting += ColorExamineeRow;
            examineeExamGrid.Grid.DataBindingComplete += (sender, args) => HideUnnamedColumns();
            // The null check covers a form closed before a view model was created.
            FormClosed += (sender, args) => _viewModel?.CheckAfterClosing();
            // Showing this form modally disables the other open forms, the hosted list too; it is
            // enabled again here.
            Shown += (sender, args) => ShowState();
        }

        /// <summary>
        /// Экзаменуемый, выбранный в списке протокола.
        /// </summary>
        private ExamineeExamView SelectedExaminee
        {
            // Null when there is no view model, no examinee list view model or no selected row.
            get { return _viewModel?.examineeExamDataViewModel?.SelectedItem; }
        }

        protected override IAbstractEditViewModel<Core.Data.Exam> CreateEditViewModel(ExecuteType executeType, Core.Data.Exam item, params object[] properties)
        {
            // The list opens a new protocol with Add (a duplicate: with the source protocol as its
            // property); this view model names that mode Create.
            var examForDuplicate = properties != null && properties.Length > 0 ? properties[0] as Core.Data.Exam : null;
            _viewModel = new ExamEditViewModel(executeType == ExecuteType.Add ? ExecuteType.Create : executeType, item, null, this, examForDuplicate);
            editFormButtonsControl1.ViewModel = _viewModel;
            viewModelBindingSource.DataSource = _viewModel;
            modelBindingSource.DataSource = _viewModel.Model;

            var isRegionWithClients = Current.RegionCode == 50 || Current.RegionCode == 71;
            // The status row is shown only for region codes 50 and 71.
            statusItem.Visibility = isRegionWithClients ? LayoutVisibility.Always : LayoutVisibility.Never;
            statusComboBoxEdit.SelectedItem = _viewModel.Model.Status;
            layoutControlItem6.Visibility = _viewModel.IsVisibleStatusNote ? LayoutVisibility.Always : LayoutVisibility.Never;
            inspectorateItem.Visibility = _viewModel.IsVisibleInspectorControl ? LayoutVisibility.Always : LayoutVisibility.Never;
            // The list holds the view model's own Inspectorate objects, so the selection can be
            // set by reference.
            inspectorateComboBoxEdit.DataSource = _viewModel.InspectorateList.Cast<Inspectorate>().ToList();
            inspectorateComboBoxEdit.SelectedItem = _viewModel.SelectedInspectorate;
            examClientComboBoxEdit.DataSource = _viewModel.ExamClientCollection.Cast<Exam_ExamClient>().ToList();
            examClientComboBoxEdit.DisplayMember = "FullName";
            // Unlike the inspectorate, the client is selected by matching its Id.
            SelectExamClient();

            // From here on, view model and model changes resync the form through the two handlers
            // below.
            _viewModel.PropertyChanged += ViewModel_PropertyChanged;
            _viewModel.Model.PropertyChanged += Model_PropertyChanged;
            // The embedded grid shows the examinee list view model owned by the protocol view
            // model.
            examineeExamGrid.Bind(_viewModel.examineeExamDataViewModel);
            // When the list asks its parent to refresh, the form reloads the list itself.
            _viewModel.examineeExamDataViewModel.RefreshParent += (sender, args) => RefreshExaminees();
            _viewModel.examineeExamDataViewModel.DataCollection.CurrentChanged += (sender, args) => ShowPersonButtons();
            _viewModel.examineeExamDataViewModel.DataCollection.CollectionChanged += (sender, args) => RefreshCounts();

            if (_viewModel.IsReadOnly)
            {
                // Read-only mode locks the layout and disables the date picker and both buttons
                // next to the exam date; ShowState hides the save button instead.
                layoutControl1.OptionsView.IsReadOnly = DefaultBoolean.True;
                protocolDateEdit.Enabled = false;
                setExamDateButton.Enabled = false;
                checkStatusButton.Enabled = false;
            }
            // ShowState runs once here so the first display already matches the view model.
            ShowState();
            return _viewModel;
        }

        #region IExamEditView

        public void Set4lengthProtocolNumber()
        {
            // MaxLength limits only what the user types; text set through the binding is not cut.
            protocolNumberTextEdit.MaxLength = 4;
        }

        public void SetInvisibleInstitutionName()
        {
            institutionNameItem.Visibility = LayoutVisibility.Never;
        }

        public void SetDisableProtocolNumber()
        {
            // Only the box is locked; the number can still change through the view model.
            protocolNumberTextEdit.ReadOnly = true;
        }

        /// <summary>
        /// Учебное заведение открытого протокола не меняется.
        /// </summary>
        public void SetDisableExamClient()
        {
            examClientComboBoxEdit.Enabled = false;
        }

        public void SetStatus(string s)
        {
            // Selects the status in the combo only; Model.Status is not written, because no user
            // commit occurs.
            statusComboBoxEdit.SelectedItem = s;
        }

        public IExecutableForm<PhysicalPerson> PhysicalPersonEditForm
        {
            // Each of these properties returns a new form on every read.
            get { return new PhysicalPersonEditWinForm(); }
        }

        public IExecutableForm<CommonCertificateOperation> CommonCertificateOperationEditForm
        {
            get { return new CommonCertificateIssueEditWinForm(); }
        }

        public IExecutableForm<Core.Data.Exam> SetExamDateEditForm
        {
            get { return new ExamDateEditWinForm(); }
        }

        #endregion

        #region IExamineeExamDataView

        public IExecutableForm<ExamineeExamView> ExamineeExamEditForm
        {
            get { return new ExamineeExamEditWinForm(); }
        }

        public IExecutableForm<CommonCertificateOperation> CertificateOnGroupEditForm
        {
            get { return new CertificateOnGroupExamineeDataWinForm(); }
        }

        public IExecutableForm<CommonCertificateOperation> PrintCertificateOnGroupEditForm
        {
            get { return new CertificateOnGroupExamineeDataWinForm(); }
        }

        /// <summary>
        /// An examinee's exam row opens the entry editor on that examinee's rows of the protocol.
        /// </summary>
        public IExecutableForm<ExamineeExam> EditForm
        {
            // A new wrapper around a new entry form is returned on every read.
            get { return new ExamineeExamRowEditForm(ExamineeExamEditForm); }
        }

        #endregion

        private static LayoutControlItem Item(string caption, Control control, int width)
        {
            // Single-line editors get a fixed height of 20 pixels; other controls keep their own
            // height.
            if (control is TextBox || control is ComboBox || control is DateTimePicker)
            {
                control.Height = 20;
            }
            return new LayoutControlItem { Text = caption, Control = control, Width = width };
        }

        private void ViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            switch (e.PropertyName)
            {
                case "examineeExamDataViewModel":
                    // The protocol was saved for the first time: the list now belongs to it.
                    RefreshExaminees();
                    break;
                case "SelectedInspectorate":
                case "ExamPlace":
                case "ProtocolNumber":
                case "ShortNumber":
                    // These properties can change fields on both the view model and the model, so
                    // both sources are re-read.
                    viewModelBindingSource.ResetBindings(false);
                    modelBindingSource.ResetBindings(false);
                    break;
            }
            // Every view model change, listed or not, ends by recomputing the form state.
            ShowState();
        }

        private void Model_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Unlike the view model handler, this one does not call ShowState.
            switch (e.PropertyName)
            {
                case "Status":
                    statusComboBoxEdit.SelectedItem = _viewModel.Model.Status;
                    // The remarks box follows the status and is shown only when the view model
                    // says so.
                    layoutControlItem6.Visibility = _viewModel.IsVisibleStatusNote ? LayoutVisibility.Always : LayoutVisibility.Never;
                    break;
                case "ExamClient_Id":
                    SelectExamClient();
                    break;
                case "ProtocolNumber":
                    // ShortNumber is read from the view model, so a change to the model's number
                    // resets that source.
                    viewModelBindingSource.ResetBindings(false);
                    break;
            }
        }

        private void SelectExamClient()
        {
            // Matched by Id; an id not in the list leaves no match.
            examClientComboBoxEdit.SelectedItem = examClientComboBoxEdit.Items.Cast<Exam_ExamClient>().FirstOrDefault(client => client.Id == _viewModel.Model.ExamClient_Id);
            if (_viewModel.Model.ExamClient_Id == null)
            {
                // A null id clears the selection explicitly.
                examClientComboBoxEdit.SelectedIndex = -1;
            }
        }

        /// <summary>
        /// До первого сохранения нового протокола список экзаменуемых недоступен.
        /// </summary>
        private void ShowState()
        {
            // Until AddExam is true, the save button shows (unless the protocol is read-only) and
            // the examinee grid is disabled. Once AddExam is true, the button hides and the grid
            // is enabled. A read-only protocol with AddExam false shows neither.
            saveExamItem.Visibility = !_viewModel.AddExam && !_viewModel.IsReadOnly ? LayoutVisibility.Always : LayoutVisibility.Never;
            examineeExamGrid.Enabled = _viewModel.AddExam;
            // The counts come from the view model; RefreshCounts updates them before calling here.
            countAdmittedLabel.Text = string.Format("допущено: {0}, не допущено: {1}", _viewModel.CountAdmitted, _viewModel.CountNotAdmitted);
            ShowPersonButtons();
        }

        private void ShowPersonButtons()
        {
            // Each button needs its own id: a row with a person but no certificate operation
            // enables only the person button.
            editPersonButton.Enabled = SelectedExaminee?.Person_Id != null;
            editCertificateButton.Enabled = SelectedExaminee?.Operation_Id != null;
        }

        private void RefreshExaminees()
        {
            // Reloads through the list view model's own refresh command.
            _viewModel.examineeExamDataViewModel.RefreshCommand.Execute();
        }

        /// <summary>
        /// The counts of admitted and not admitted examinees follow the examinee list.
        /// </summary>
        private void RefreshCounts()
        {
            // The view model recounts first, then ShowState writes the new numbers into the label.
            _viewModel.CountListAdmitted();
            ShowState();
        }

        /// <summary>
        /// Экзаменуемые из учебного заведения — жёлтым, добавленные в инспекции — белым.
        /// </summary>
        private void ColorExamineeRow(object sender, DataGridViewCellFormattingEventArgs e)
        {
            var rows = _viewModel?.examineeExamDataViewModel?.DataCollection;
            // The row index is checked against the list's collection; rows outside it keep their
            // default colour.
            var row = rows != null && e.RowIndex >= 0 && e.RowIndex < rows.Count ? rows[e.RowIndex] as ExamineeExamView : null;
            if (row != null)
            {
                e.CellStyle.BackColor = row.Institution_Guid.HasValue ? Color.Yellow : Color.White;
            }
        }

        /// <summary>
        /// Only the columns with a caption of their own are shown.
        /// </summary>
        private void HideUnnamedColumns()
        {
            foreach (DataGridViewColumn column in examineeExamGrid.Grid.Columns)
            {
                // A column whose header still equals its property name, for example Person_Id
                // shown as Person_Id, has no display caption and is hidden.
                if (column.HeaderText == column.DataPropertyName)
                {
                    column.Visible = false;
                }
            }
        }

        /// <summary>
        /// The protocol's list of examinees with its toolbar, hosted inside the protocol form.
        /// </summary>
        private class ExamineeExamGrid : AbstractDataWinForm<ExamineeExamView>
        {
            public ExamineeExamGrid()
            {
                // A form must stop being top-level before it can be added as a child control;
                // without this, adding it to the panel fails.
                TopLevel = false;
                FormBorderStyle = FormBorderStyle.None;
                Dock = DockStyle.Fill;
                // As a child it is never shown with Show, so it is made visible directly.
                Visible = true;
                dataGridView.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.AllCells;
            }

            public DataGridView Grid
            {
                // Exposes the inherited grid so the outer form can colour rows and hide columns.
                get { return dataGridView; }
            }

            public void Bind(IDataViewModel viewModel)
            {
                // Lets the outer form attach the list view model through the inherited
                // SetViewModel.
                SetViewModel(viewModel);
            }
        }

        /// <summary>
        /// Opens an exam row in the entry editor: the row of the examinee list with the row's password.
        /// </summary>
        private class ExamineeExamRowEditForm : IExecutableForm<ExamineeExam>
        {
            private readonly IExecutableForm<ExamineeExamView> _entryForm;

            public ExamineeExamRowEditForm(IExecutableForm<ExamineeExamView> entryForm)
            {
                _entryForm = entryForm;
            }

            public void Execute(ExecuteType executeType, ExamineeExam item, Action<ExamineeExam> callback = null, params object[] properties)
            {
                ExamineeExamView row = null;
                // A null item opens the entry editor with a null row.
                if (item != null)
                {
                    using (var unitOfWork = new UnitOfWork())
                    {
                        // The row is found by the examinee password, the exam id and the
                        // institution guid; the unit of work is disposed before the editor opens.
                        row = new ExamineeExamViewDAO(unitOfWork).GetByPassword(item.ExamineePassword, item.InstitutionExam_Id, item.Institution_Guid);
                    }
                }
                // Whenever the editor reports a save, the callback receives the original
                // ExamineeExam rather than the edited row.
                _entryForm.Execute(executeType, row, saved => callback?.Invoke(item), properties);
            }
        }
    }
}
