/*
 * Edit card for an examinee. It holds a four-column grid of caption and editor pairs bound to the
 * model, a toolbar for saving and for filling from an existing record, an embedded list of
 * education documents, and the edit buttons. The constructor lays out the editors and records each
 * binding in _bindings. CreateEditViewModel then creates the view model, applies read-only state,
 * points the binding source at its model and fills the lists. Changes the view model makes to the
 * model are pushed back to the editors, and a new Id unlocks the documents list once the examinee
 * is saved.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using IS.DaldeNia.Core.Data;
using IS.DaldeNia.DAL.Common;
using IS.DaldeNia.DAL.Exam;
using IS.DaldeNia.Platform.Core.Data.Enum;
using IS.DaldeNia.Platform.DAL.Common;
using IS.DaldeNia.UI.Common.ViewModels;
using IS.DaldeNia.UI.Common.WinControls;
using IS.DaldeNia.UI.Common.WinForms;
using IS.DaldeNia.UI.Exam.ViewModels;

namespace IS.DaldeNia.UI.Exam.WinForms
{
    /// <summary>
    /// Карточка экзаменуемого со списком его документов об образовании
    /// </summary>
    public class ExamineeEditWinForm : FakeExamineeEditWinForm, IExamineeEditWinForms
    {
        /// <summary>
        /// Starting from the Examinee type lets the constructor bind editors to property names
        /// before any model exists. CreateEditViewModel later replaces it with the model.
        /// </summary>
        private readonly BindingSource modelBindingSource = new BindingSource { DataSource = typeof(Examinee) };
        /// <summary>
        /// Columns alternate caption and editor, so two fields share each row: captions are 150 px
        /// wide and the two editors split the rest equally.
        /// </summary>
        private readonly TableLayoutPanel layoutControl1 = new TableLayoutPanel { Dock = DockStyle.Top, ColumnCount = 4, AutoSize = true, Padding = new Padding(4) };
        private readonly ToolStrip toolStrip = new ToolStrip();
        private readonly ComboBox examClientComboBoxEdit = new ComboBox { Dock = DockStyle.Fill, DropDownStyle = ComboBoxStyle.DropDownList };
        private readonly ComboBox identityDocumentTypeComboBoxEdit = new ComboBox { Dock = DockStyle.Fill, DropDownStyle = ComboBoxStyle.DropDownList };
        private readonly ComboBox educationDocumentTypeComboBoxEdit = new ComboBox { Dock = DockStyle.Fill, DropDownStyle = ComboBoxStyle.DropDownList };
        private readonly ComboBox institutionComboBoxEdit = new ComboBox { Dock = DockStyle.Fill, DropDownStyle = ComboBoxStyle.DropDownList };
        private readonly GroupBox educationDocumentsGroupBox = new GroupBox { Dock = DockStyle.Fill };
        private readonly EducationDocumentsGrid educationDocumentsGrid = new EducationDocumentsGrid();
        private readonly EditFormButtonsControl editFormButtonsControl1 = new EditFormButtonsControl { Dock = DockStyle.Bottom };
        /// <summary>
        /// Kept so the caption can be hidden together with the client combo.
        /// </summary>
        private readonly Label examClientLabel;
        /// <summary>
        /// Holds every editor binding made by BindCombo, AddText and AddDate. The model's
        /// PropertyChanged handler re-reads those whose field matches the changed property.
        /// </summary>
        private readonly List<Binding> _bindings = new List<Binding>();
        /// <summary>
        /// Null until CreateEditViewModel runs; the toolbar buttons and EditForm use it.
        /// </summary>
        private ExamineeEditViewModel _viewModel;

        public ExamineeEditWinForm()
        {
            Text = "Экзаменуемый";
            ClientSize = new System.Drawing.Size(980, 640);
            MaximizeBox = true;
            layoutControl1.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 150));
            layoutControl1.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50));
            layoutControl1.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 150));
            layoutControl1.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50));
            // Cells fill left to right, so fields come in pairs: client beside Number, surname
            // beside Login, first name beside Password, patronymic beside birth date, and so on
            // down the list.
            examClientLabel = AddEditor(Current.RegionCode == 71 ? "Инспекция" : "Учебное заведение", examClientComboBoxEdit);
            // The third argument makes the box read-only and tags it, so the read-only toggling in
            // CreateEditViewModel passes it over.
            AddText("Номер", "Number", true);
            AddText("Фамилия", "FirstName");
            AddText("Логин", "Login", true);
            AddText("Имя", "Name");
            AddText("Пароль", "Password", true);
            AddText("Отчество", "LastName");
            AddDate("Дата рождения", "BirthDate");
            AddText("Место рождения", "BirthPlace");
            AddText("Адрес регистрации", "RegistrationAddress");
            AddEditor("Документ личности", identityDocumentTypeComboBoxEdit);
            AddText("Серия и номер", "IdentityDocumentNumber");
            AddText("Кем выдан", "IdentityDocumentIssued");
            AddDate("Дата выдачи", "IdentityDocumentIssueDate");
            AddEditor("Док. об образовании", educationDocumentTypeComboBoxEdit);
            AddText("Квалификация", "EducationDocumentQualification");
            AddEditor("Место обучения", institutionComboBoxEdit);
            AddText("Мед. справка выдана", "MedicalCertificateIssued");
            AddText("Вод. удост. выдано", "DriverLicenseIssued");

            var saveButton = new ToolStripButton("Сохранить");
            // Both toolbar commands go through Run. Save executes the view model's command with no
            // parameter.
            saveButton.Click += (sender, args) => Run(() => _viewModel.SaveExamineeCommand.Execute(null));
            var fillButton = new ToolStripButton("Заполнить по существующему");
            fillButton.Click += (sender, args) => Run(() => _viewModel.FillByExisting(true));
            toolStrip.Items.Add(saveButton);
            toolStrip.Items.Add(fillButton);

            educationDocumentsGroupBox.Controls.Add(educationDocumentsGrid);
            // Docking is laid out from the last-added control inward: the buttons take the bottom,
            // the toolbar the top, the field table sits below the toolbar, and the documents group
            // fills what is left.
            Controls.Add(educationDocumentsGroupBox);
            Controls.Add(layoutControl1);
            Controls.Add(toolStrip);
            Controls.Add(editFormButtonsControl1);
        }

        /// <summary>
        /// The editor of the examinee's education documents.
        /// </summary>
        public IExecutableForm<ExamineeEducationDocument> EditForm
        {
            // Opens a new document editor for the examinee Id held by the documents view model, or
            // for 0 when it has none.
            get { return new ExamineeEducationDocumentEditForm(_viewModel.ExamineeEducationDocumentViewModel.examineeId ?? 0); }
        }

        /// <summary>
        /// The exam client stays as it is: given by the caller, or of a saved examinee.
        /// </summary>
        public void SetDisableExamClient()
        {
            // CreateEditViewModel combines Enabled with &=, so the combo stays disabled whether
            // this call comes before or after it.
            examClientComboBoxEdit.Enabled = false;
        }

        protected override IAbstractEditViewModel<Examinee> CreateEditViewModel(ExecuteType executeType, Examinee item, params object[] properties)
        {
            _viewModel = new ExamineeEditViewModel(executeType, item, this, properties);
            editFormButtonsControl1.ViewModel = _viewModel;
            modelBindingSource.DataSource = _viewModel.Model;
            // Only untagged boxes follow the read-only mode. The generated Number, Login and
            // Password stay read-only in every mode.
            foreach (var editor in layoutControl1.Controls.OfType<TextBox>().Where(box => box.Tag == null))
            {
                editor.ReadOnly = _viewModel.IsReadOnly;
            }
            toolStrip.Enabled = _viewModel.IsNotReadOnly;
            identityDocumentTypeComboBoxEdit.Enabled = educationDocumentTypeComboBoxEdit.Enabled = institutionComboBoxEdit.Enabled = _viewModel.IsNotReadOnly;
            examClientComboBoxEdit.Enabled &= _viewModel.IsNotReadOnly;
            // The client combo and its caption are shown only for region codes 50 and 71.
            examClientComboBoxEdit.Visible = examClientLabel.Visible = Current.RegionCode == 50 || Current.RegionCode == 71;

            // Each list is set before SelectedValue is bound, so the model's Id fields are matched
            // against the loaded items.
            BindCombo(examClientComboBoxEdit, _viewModel.ExamClientCollection, "FullName", "ExamClient_Id");
            BindCombo(identityDocumentTypeComboBoxEdit, _viewModel.IdentityDocumentTypeCollection, "Name", "IdentityDocumentType_Id");
            BindCombo(educationDocumentTypeComboBoxEdit, _viewModel.EducationDocumentTypeCollection, "Name", "EducationDocumentType_Id");
            // The printed forms read the document type by its name.
            educationDocumentTypeComboBoxEdit.SelectionChangeCommitted += (sender, args) =>
                _viewModel.Model.EducationDocumentTypeName = ((EducationDocumentType)educationDocumentTypeComboBoxEdit.SelectedItem)?.Name;

            // The list comes from a unit of work of its own; the view model loads the picked institution again by Id.
            using (var unitOfWork = new UnitOfWork())
            {
                // The institutions are sorted by name for display.
                institutionComboBoxEdit.DataSource = new EducationalInstitutionDAO(unitOfWork).GetAll().OrderBy(x => x.Name).ToList();
            }
            institutionComboBoxEdit.DisplayMember = "Name";
            // When the view model has no institution, its null Id matches no item, so FindIndex
            // gives -1 and the combo shows nothing. This combo isn't in _bindings, so this is the
            // only place it reads the view model.
            institutionComboBoxEdit.SelectedIndex = institutionComboBoxEdit.Items.Cast<EducationalInstitution>().ToList().FindIndex(x => x.Id == _viewModel.Institution?.Id);
            institutionComboBoxEdit.SelectionChangeCommitted += (sender, args) => _viewModel.Institution = (EducationalInstitution)institutionComboBoxEdit.SelectedItem;

            // Shown once the card is on screen: the forms open before a modal form stay disabled while it is open.
            Shown += (sender, args) => educationDocumentsGrid.Show(_viewModel.ExamineeEducationDocumentViewModel);
            // Sets the documents group's state for the current Id. The handler below updates it
            // again when Id changes.
            ShowEducationDocumentsState();
            // The view model fills the model too (number, login, password, a person card's data): the editors show it.
            _viewModel.Model.PropertyChanged += (sender, args) =>
            {
                // Only bindings whose field is the changed property are re-read. For example,
                // setting Login refreshes just the login box.
                foreach (var binding in _bindings.Where(b => b.BindingMemberInfo.BindingField == args.PropertyName))
                {
                    binding.ReadValue();
                }
                if (args.PropertyName == "Id")
                {
                    // A new Id after the first save unlocks the documents group.
                    ShowEducationDocumentsState();
                }
            };
            return _viewModel;
        }

        /// <summary>
        /// Documents are added to a saved examinee.
        /// </summary>
        private void ShowEducationDocumentsState()
        {
            // Id 0 means the examinee isn't stored yet, so the group stays disabled and its
            // caption says why.
            var saved = _viewModel.Model.Id != 0;
            educationDocumentsGroupBox.Enabled = saved;
            educationDocumentsGroupBox.Text = saved ? "Документы об образовании" : "Документы об образовании (после сохранения экзаменуемого)";
        }

        /// <summary>
        /// Runs a toolbar command after the field being typed in has been written to the model.
        /// </summary>
        private void Run(System.Action command)
        {
            ValidateChildren();
            command();
        }

        private void BindCombo(ComboBox combo, object list, string displayMember, string property)
        {
            combo.DisplayMember = displayMember;
            combo.ValueMember = "Id";
            combo.DataSource = list;
            // OnPropertyChanged writes each pick to the model at once. The returned binding is
            // kept so it can be re-read later.
            _bindings.Add(combo.DataBindings.Add("SelectedValue", modelBindingSource, property, true, DataSourceUpdateMode.OnPropertyChanged));
        }

        private void AddText(string caption, string property, bool generated = false)
        {
            // Tag true marks a generated field for CreateEditViewModel. The cast to object lets
            // the conditional choose between true and null.
            var editor = new TextBox { Dock = DockStyle.Fill, ReadOnly = generated, Tag = generated ? (object)true : null };
            _bindings.Add(EditorBindings.BindText(editor, modelBindingSource, property));
            AddEditor(caption, editor);
        }

        private void AddDate(string caption, string property)
        {
            // A plain text box; the binding made by EditorBindings.BindDate links it to the date
            // property.
            var editor = new TextBox { Dock = DockStyle.Fill };
            _bindings.Add(EditorBindings.BindDate(editor, modelBindingSource, property));
            AddEditor(caption, editor);
        }

        private Label AddEditor(string caption, Control editor)
        {
            // Returns the label so the caller can hide the caption along with its editor.
            var label = new Label { Text = caption, Dock = DockStyle.Fill, TextAlign = System.Drawing.ContentAlignment.MiddleLeft };
            layoutControl1.Controls.Add(label);
            layoutControl1.Controls.Add(editor);
            return label;
        }

        /// <summary>
        /// The education documents list shown inside the card.
        /// </summary>
        private class EducationDocumentsGrid : AbstractDataWinForm<ExamineeEducationDocument>
        {
            public EducationDocumentsGrid()
            {
                // A form must stop being top-level before it can sit inside another control. No
                // border and fill docking make it look like part of the card.
                TopLevel = false;
                FormBorderStyle = FormBorderStyle.None;
                Dock = DockStyle.Fill;
            }

            public void Show(IDataViewModel viewModel)
            {
                // The view model is attached before the grid is shown.
                SetViewModel(viewModel);
                Show();
            }
        }
    }
}
