/*
 * Examinee list with a filter row between the toolbar and the grid. CreateDataViewModel chooses
 * the filter by Current.RegionCode: for 50 and 71 it lists exam clients, and for every other code
 * it lists inspectorates. In both cases a committed pick sets the view model's selection, and the
 * All button clears it. SetDisableExamClient locks the filter, and HideLastExamSost hides the last
 * exam status column.
 */
using System.Linq;
using System.Windows.Forms;
using IS.DaldeNia.Core.Data;
using IS.DaldeNia.Platform.Core.Data;
using IS.DaldeNia.Platform.Core.Data.Enum;
using IS.DaldeNia.Platform.DAL.Common;
using IS.DaldeNia.UI.Common.ViewModels;
using IS.DaldeNia.UI.Exam.ViewModels;
using IS.DaldeNia.UI.Exam.Views;

namespace IS.DaldeNia.UI.Exam.WinForms
{
    /// <summary>
    /// Список экзаменуемых: по инспекции, а в регионах 50 и 71 по клиенту экзамена
    /// </summary>
    public class ExamineeDataWinForm : FakeExamineeDataWinForm, IExamineeDataView
    {
        /// <summary>
        /// Added to the panel first, so it fills the width left between the label docked left and
        /// the button docked right.
        /// </summary>
        private readonly ComboBox filterComboBoxEdit = new ComboBox { Dock = DockStyle.Fill, DropDownStyle = ComboBoxStyle.DropDownList };
        private readonly Button allButton = new Button { Text = "Все", Dock = DockStyle.Right, Width = 80 };
        private readonly Label filterLabel = new Label { Dock = DockStyle.Left, Width = 140, TextAlign = System.Drawing.ContentAlignment.MiddleLeft };
        /// <summary>
        /// Set by HideLastExamSost and read each time data binding completes.
        /// </summary>
        private bool _hideLastExamSost;

        public ExamineeDataWinForm()
        {
            Text = "Экзаменуемые";
            var filterPanel = new Panel { Dock = DockStyle.Top, Height = 28 };
            filterPanel.Controls.Add(filterComboBoxEdit);
            filterPanel.Controls.Add(allButton);
            filterPanel.Controls.Add(filterLabel);
            Controls.Add(filterPanel);
            // Under the toolbar, above the grid.
            Controls.SetChildIndex(filterPanel, 1);
            dataGridView.DataBindingComplete += (sender, args) =>
            {
                // Checked after every completed binding. The column stays hidden when the grid
                // rebuilds its columns, and a call made before the first binding still takes
                // effect. A grid without this column is left as it is.
                var column = dataGridView.Columns["LastExamSostString"];
                if (column != null && _hideLastExamSost)
                {
                    column.Visible = false;
                }
            };
        }

        public IExecutableForm<Examinee> EditForm
        {
            get { return new ExamineeEditWinForm(); }
        }

        public void SetDisableExamClient()
        {
            // Locks whichever filter the region uses, clients or inspectorates, along with the
            // button that clears it.
            filterComboBoxEdit.Enabled = allButton.Enabled = false;
        }

        public void HideLastExamSost()
        {
            _hideLastExamSost = true;
        }

        protected override IDataViewModel CreateDataViewModel(DataFormExecuteType executeType, params object[] properties)
        {
            var viewModel = new ExamineeDataViewModel(executeType, this, properties);
            if (Current.RegionCode == 50 || Current.RegionCode == 71)
            {
                // Region 71 captions the client filter as an inspectorate, and region 50 as an
                // educational institution.
                filterLabel.Text = Current.RegionCode == 71 ? "Инспекция" : "Учебное заведение";
                filterComboBoxEdit.DisplayMember = "FullName";
                filterComboBoxEdit.DataSource = viewModel.ExamClientCollection;
                // SelectionChangeCommitted fires only on the user's choice. Setting the index here
                // and in ShowFilter therefore doesn't write back to the view model.
                ShowFilter(viewModel.SelectedExamClient);
                filterComboBoxEdit.SelectionChangeCommitted += (sender, args) => viewModel.SelectedExamClient = (Exam_ExamClient)filterComboBoxEdit.SelectedItem;
                allButton.Click += (sender, args) =>
                {
                    // The view model is cleared first, then the combo, which shows no item for an
                    // empty filter.
                    viewModel.SelectedExamClient = null;
                    ShowFilter(null);
                };
            }
            else
            {
                filterLabel.Text = "Инспекция";
                filterComboBoxEdit.DisplayMember = "Name";
                filterComboBoxEdit.DataSource = viewModel.InspectorateList;
                ShowFilter(viewModel.SelectedInspectorate);
                filterComboBoxEdit.SelectionChangeCommitted += (sender, args) => viewModel.SelectedInspectorate = (Inspectorate)filterComboBoxEdit.SelectedItem;
                allButton.Click += (sender, args) =>
                {
                    viewModel.SelectedInspectorate = null;
                    ShowFilter(null);
                };
            }
            return viewModel;
        }

        /// <summary>
        /// Shows the filter's value; none for all.
        /// </summary>
        private void ShowFilter(DomainObject item)
        {
            // Every list item is cast to DomainObject and matched by Id. Example: for items with
            // Ids 3, 7 and 9 and an item with Id 7, index 1 is selected. FindIndex gives -1 when
            // there is no match, which also shows nothing.
            filterComboBoxEdit.SelectedIndex = item == null ? -1 : filterComboBoxEdit.Items.Cast<DomainObject>().ToList().FindIndex(x => x.Id == item.Id);
        }
    }
}
