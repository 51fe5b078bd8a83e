/*
 * Builds a small editor for one education document of an examinee: a two-column table of captions
 * and editors, with the buttons control docked below. The constructor binds each text box to a
 * property of the model through modelBindingSource. Once CreateEditViewModel has built the view
 * model, it points that binding source and the buttons at it. It then sets the read-only state and
 * binds the type combo box to the view model's list of document types.
 */
using System.Linq;
using System.Windows.Forms;
using IS.DaldeNia.Core.Data;
using IS.DaldeNia.Platform.Core.Data.Enum;
using IS.DaldeNia.UI.Common.ViewModels;
using IS.DaldeNia.UI.Common.WinControls;

namespace IS.DaldeNia.UI.Exam.WinForms
{
    /// <summary>
    /// Документ об образовании экзаменуемого
    /// </summary>
    public class ExamineeEducationDocumentEditForm : FakeExamineeEducationDocumentEditForm
    {
        /// <summary>
        /// Set by the constructor and read only in CreateEditViewModel, where it becomes the view
        /// model's sole property.
        /// </summary>
        private readonly long _examineeId;
        /// <summary>
        /// Typed to the entity so the constructor can bind editors before any model exists;
        /// CreateEditViewModel later replaces DataSource with the actual model.
        /// </summary>
        private readonly BindingSource modelBindingSource = new BindingSource { DataSource = typeof(ExamineeEducationDocument) };
        private readonly TableLayoutPanel layoutControl1 = new TableLayoutPanel { Dock = DockStyle.Top, AutoSize = true, ColumnCount = 2, Padding = new Padding(4) };
        private readonly ComboBox typeComboBoxEdit = new ComboBox { Dock = DockStyle.Fill, DropDownStyle = ComboBoxStyle.DropDownList };
        private readonly EditFormButtonsControl editFormButtonsControl1 = new EditFormButtonsControl { Dock = DockStyle.Bottom };

        /// <summary>
        /// An editor of the documents of this examinee.
        /// </summary>
        public ExamineeEducationDocumentEditForm(long examineeId)
        {
            _examineeId = examineeId;
            Text = "Документ об образовании";
            ClientSize = new System.Drawing.Size(520, 260);
            // Captions get a fixed 130 px column; editors take all remaining width, e.g. 520 − 8
            // padding − 130 = 382 px.
            layoutControl1.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 130));
            layoutControl1.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100));
            // Left unbound here; its list and binding are set in CreateEditViewModel once the view
            // model supplies the types.
            AddEditor("Тип документа", typeComboBoxEdit);
            AddEditor("Серия", EditorBindings.BindText(new TextBox { Dock = DockStyle.Fill }, modelBindingSource, "Serie").Control);
            AddEditor("Номер", EditorBindings.BindText(new TextBox { Dock = DockStyle.Fill }, modelBindingSource, "Number").Control);
            AddEditor("Дата выдачи", EditorBindings.BindDate(new TextBox { Dock = DockStyle.Fill }, modelBindingSource, "IssueDate").Control);
            AddEditor("Кем выдан", EditorBindings.BindText(new TextBox { Dock = DockStyle.Fill }, modelBindingSource, "Issued").Control);
            AddEditor("Квалификация", EditorBindings.BindText(new TextBox { Dock = DockStyle.Fill }, modelBindingSource, "Qualification").Control);
            AddEditor("Категории", EditorBindings.BindText(new TextBox { Dock = DockStyle.Fill }, modelBindingSource, "Categories").Control);
            Controls.Add(layoutControl1);
            Controls.Add(editFormButtonsControl1);
        }

        protected override IAbstractEditViewModel<ExamineeEducationDocument> CreateEditViewModel(ExecuteType executeType, ExamineeEducationDocument item, params object[] properties)
        {
            // The document list passes no properties; the view model reads the examinee's Id from the first.
            var viewModel = new ExamineeEducationDocumentEditViewModel(executeType, item, this, properties != null && properties.Length > 0 ? properties : new object[] { _examineeId });
            editFormButtonsControl1.ViewModel = viewModel;
            modelBindingSource.DataSource = viewModel.Model;
            // Only TextBox children are switched; captions are labels, and the combo box is
            // handled through Enabled below.
            foreach (var editor in layoutControl1.Controls.OfType<TextBox>())
            {
                editor.ReadOnly = viewModel.IsReadOnly;
            }
            // The document keeps the name of its type.
            typeComboBoxEdit.Enabled = !viewModel.IsReadOnly;
            typeComboBoxEdit.DisplayMember = "Name";
            typeComboBoxEdit.ValueMember = "Name";
            typeComboBoxEdit.DataSource = viewModel.listEducationDocumentType;
            // OnPropertyChanged writes a pick to the model at once rather than on leaving the
            // control.
            typeComboBoxEdit.DataBindings.Add("SelectedValue", modelBindingSource, "Type", true, DataSourceUpdateMode.OnPropertyChanged);
            return viewModel;
        }

        /// <summary>
        /// The table has two columns, so each call fills one row, caption then editor; call order
        /// is row order.
        /// </summary>
        private void AddEditor(string caption, Control editor)
        {
            layoutControl1.Controls.Add(new Label { Text = caption, Dock = DockStyle.Fill, TextAlign = System.Drawing.ContentAlignment.MiddleLeft });
            layoutControl1.Controls.Add(editor);
        }
    }
}
