/*
 * Shows the list of exam protocols with a filter strip above the grid. CreateDataViewModel keeps
 * the view model in a field and builds the filter from it. The date pickers write the period into
 * the view model and reload, while the combos set the chosen inspectorate or exam client. Grid
 * events hide two technical columns after each rebind, colour rows by where a protocol came from
 * and open a protocol on double click.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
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
    /// Протоколы экзаменов: список за период с отбором по инспекции (главная инспекция) или по учебному
    /// заведению (регионы 50 и 71); протоколы из учебных заведений выделены жёлтым.
    /// </summary>
    public class ExamDataWinForm : FakeExamDataWinForm, IExamDataView
    {
        private readonly FlowLayoutPanel filterPanel = new FlowLayoutPanel { Dock = DockStyle.Top, Height = 30, WrapContents = false };
        private readonly DateTimePicker beginDateEdit = new DateTimePicker { Format = DateTimePickerFormat.Short, Width = 110 };
        private readonly DateTimePicker endDateEdit = new DateTimePicker { Format = DateTimePickerFormat.Short, Width = 110, ShowCheckBox = true, Checked = false };
        private readonly ComboBox inspectorateComboBox = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Width = 300 };
        private readonly ComboBox examClientComboBox = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Width = 300 };
        /// <summary>
        /// Set in CreateDataViewModel; the grid handlers read it and assume it is set by then.
        /// </summary>
        private ExamDataViewModel _viewModel;

        public ExamDataWinForm()
        {
            Text = "Протоколы экзаменов";
            dataGridView.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.AllCells;
            Controls.Add(filterPanel);
            // Bringing the grid to the front last makes it dock after the panel, so the panel
            // takes the top strip and the grid keeps the rest.
            filterPanel.BringToFront();
            dataGridView.BringToFront();
            dataGridView.DataBindingComplete += (sender, args) => HideColumns();
            dataGridView.CellFormatting += ColorRow;
            dataGridView.CellDoubleClick += (sender, args) =>
            {
                // Header clicks arrive with row index -1 and are ignored.
                if (args.RowIndex >= 0)
                {
                    _viewModel.ShowCommand.Execute();
                }
            };
        }

        public IExecutableForm<Core.Data.Exam> EditForm
        {
            get { return new ExamEditWinForm(); }
        }

        protected override IDataViewModel CreateDataViewModel(DataFormExecuteType executeType, params object[] properties)
        {
            _viewModel = new ExamDataViewModel(executeType, this);
            // BuildFilter needs _viewModel, so it runs only after the view model exists.
            BuildFilter();
            return _viewModel;
        }

        /// <summary>
        /// The period, and the inspectorate (main office, regions other than 50 and 71) or the exam
        /// client (regions 50 and 71) the list is narrowed to; each change reloads the list.
        /// </summary>
        private void BuildFilter()
        {
            // The first value is set before ValueChanged is subscribed, so it does not trigger a
            // reload; a missing begin date shows today.
            beginDateEdit.Value = _viewModel.BeginDate ?? DateTime.Today;
            filterPanel.Controls.Add(new Label { Text = "Период с", AutoSize = true, Margin = new Padding(3, 7, 3, 0) });
            filterPanel.Controls.Add(beginDateEdit);
            filterPanel.Controls.Add(new Label { Text = "по", AutoSize = true, Margin = new Padding(3, 7, 3, 0) });
            filterPanel.Controls.Add(endDateEdit);
            beginDateEdit.ValueChanged += (sender, args) =>
            {
                _viewModel.BeginDate = beginDateEdit.Value.Date;
                _viewModel.Refresh();
            };
            EventHandler endDateChanged = (sender, args) =>
            {
                // An unticked box means no end date, so EndDate becomes null.
                _viewModel.EndDate = endDateEdit.Checked ? endDateEdit.Value.Date : (DateTime?)null;
                _viewModel.Refresh();
            };
            endDateEdit.ValueChanged += endDateChanged;
            // Mono raises no ValueChanged when the box is ticked or unticked.
            endDateEdit.MouseUp += (sender, args) =>
            {
                // The check skips the call when ValueChanged has already brought EndDate in line
                // with the box, so a toggle reloads only once.
                if (endDateEdit.Checked != _viewModel.EndDate.HasValue)
                {
                    endDateChanged(sender, args);
                }
            };

            // At most one of the two combos is shown: the client list for region codes 50 and 71,
            // otherwise the inspectorate list for the main office. Other users filter by dates
            // only.
            if (Current.RegionCode == 50 || Current.RegionCode == 71)
            {
                // The first entry is a string; picking it makes the 'as' cast yield null, which
                // clears the client filter.
                var clients = new List<object> { "Все" };
                clients.AddRange(_viewModel.ExamClientCollection.Cast<object>());
                examClientComboBox.DataSource = clients;
                examClientComboBox.SelectionChangeCommitted += (sender, args) => _viewModel.SelectedExamClient = examClientComboBox.SelectedItem as Exam_ExamClient;
                // With region code 71 the caption reads as an inspectorate, otherwise as an
                // educational institution.
                filterPanel.Controls.Add(new Label { Text = Current.RegionCode == 71 ? "Инспекция" : "Учебное заведение", AutoSize = true, Margin = new Padding(12, 7, 3, 0) });
                filterPanel.Controls.Add(examClientComboBox);
            }
            else if (Current.IsMain)
            {
                var inspectorates = new List<object> { "Все инспекции" };
                inspectorates.AddRange(_viewModel.InspectorateList.Cast<object>());
                inspectorateComboBox.DataSource = inspectorates;
                // The cast to object lets ?? fall back to the 'all' string when no inspectorate is
                // selected.
                inspectorateComboBox.SelectedItem = (object)_viewModel.SelectedInspectorate ?? inspectorates[0];
                inspectorateComboBox.SelectionChangeCommitted += (sender, args) => _viewModel.SelectedInspectorate = inspectorateComboBox.SelectedItem as Inspectorate;
                filterPanel.Controls.Add(new Label { Text = "Инспекция", AutoSize = true, Margin = new Padding(12, 7, 3, 0) });
                filterPanel.Controls.Add(inspectorateComboBox);
            }
        }

        private void HideColumns()
        {
            foreach (DataGridViewColumn column in dataGridView.Columns)
            {
                // Runs after each rebind, because regenerated columns come back visible.
                if (column.DataPropertyName == "Institution_Guid" || column.DataPropertyName == "IsActive")
                {
                    column.Visible = false;
                }
            }
        }

        /// <summary>
        /// Протоколы из учебного заведения — жёлтым, созданные в инспекции — белым (как в легенде панели).
        /// </summary>
        private void ColorRow(object sender, DataGridViewCellFormattingEventArgs e)
        {
            // The index is checked against DataCollection, and rows outside it keep their default
            // colour.
            var row = e.RowIndex >= 0 && e.RowIndex < _viewModel.DataCollection.Count ? _viewModel.DataCollection[e.RowIndex] as ExamView : null;
            if (row != null)
            {
                e.CellStyle.BackColor = row.Institution_Guid.HasValue ? Color.Yellow : Color.White;
            }
        }
    }
}
