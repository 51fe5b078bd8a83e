/*
 * Adds a period filter to the journal form: two date pickers above the grid feed the view model's
 * BeginDate and EndDate, and each change reloads the rows at once. After every binding, the
 * columns that got no caption of their own are dropped, so only the journal's captioned columns
 * stay on screen.
 */
using System.Linq;
using System.Windows.Forms;
using IS.DaldeNia.Platform.Core.Data.Enum;
using IS.DaldeNia.UI.Common.ViewModels;
using IS.DaldeNia.UI.Exam.ViewModels;

namespace IS.DaldeNia.UI.Exam.WinForms
{
    /// <summary>
    /// Журнал учёта кандидатов в трактористы-машинисты и регистр выдачи удостоверений: строки журнала
    /// за период и его печать.
    /// </summary>
    public class RegisterExamineeExamDataWinForm : FakeRegisterExamineeExamDataWinForm
    {
        private readonly FlowLayoutPanel filterPanel = new FlowLayoutPanel { Dock = DockStyle.Top, Height = 30, WrapContents = false };
        private readonly DateTimePicker beginDateEdit = new DateTimePicker { Format = DateTimePickerFormat.Short, Width = 110 };
        private readonly DateTimePicker endDateEdit = new DateTimePicker { Format = DateTimePickerFormat.Short, Width = 110 };

        public RegisterExamineeExamDataWinForm()
        {
            Text = "Журнал учёта кандидатов";
            filterPanel.Controls.Add(new Label { Text = "Период с", AutoSize = true, Margin = new Padding(3, 7, 3, 0) });
            filterPanel.Controls.Add(beginDateEdit);
            filterPanel.Controls.Add(new Label { Text = "по", AutoSize = true, Margin = new Padding(3, 7, 3, 0) });
            filterPanel.Controls.Add(endDateEdit);
            Controls.Add(filterPanel);
            filterPanel.BringToFront();
            // Bringing the grid to the front after the panel puts it ahead of the panel in
            // z-order, so docking lays it out after the filter panel.
            dataGridView.BringToFront();
            // Only the journal's columns, those with a caption of their own, are kept: removed rather than
            // hidden, since Mono's Fill sizing shares the width among hidden columns too.
            dataGridView.DataBindingComplete += (sender, args) =>
            {
                // ToList copies the matches first, because columns cannot be removed while the
                // collection is being enumerated; the handler runs again after each refresh.
                foreach (var column in dataGridView.Columns.Cast<DataGridViewColumn>().Where(c => c.HeaderText == c.DataPropertyName).ToList())
                {
                    dataGridView.Columns.Remove(column);
                }
            };
        }

        protected override IDataViewModel CreateDataViewModel(DataFormExecuteType executeType, params object[] properties)
        {
            var viewModel = new RegisterExamineeExamDataViewModel(this);
            // The pickers take the view model's period before their handlers are attached, so this
            // setup does not start a refresh.
            beginDateEdit.Value = viewModel.BeginDate;
            endDateEdit.Value = viewModel.EndDate;
            beginDateEdit.ValueChanged += (sender, args) =>
            {
                // Date drops the time of day, so the bound is stored at midnight.
                viewModel.BeginDate = beginDateEdit.Value.Date;
                viewModel.RefreshCollection();
            };
            endDateEdit.ValueChanged += (sender, args) =>
            {
                viewModel.EndDate = endDateEdit.Value.Date;
                viewModel.RefreshCollection();
            };
            return viewModel;
        }
    }
}
