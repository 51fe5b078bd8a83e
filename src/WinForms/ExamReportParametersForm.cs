/*
 * Asks for the parameters of one report and then runs that report. The constructor adds a
 * caption-and-editor row only for each parameter group the caller switches on. It loads the
 * category list and the institution-type list through one unit of work, which is disposed once the
 * rows are built. The report delegate receives the form itself and reads its values through the
 * public properties. Run calls the delegate and closes the form with OK only when it returns
 * without throwing.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using IS.DaldeNia.Core.Data;
using IS.DaldeNia.DAL.Common;
using IS.DaldeNia.DAL.Exam;
using IS.DaldeNia.Platform.Common;
using IS.DaldeNia.UI.Common;

namespace IS.DaldeNia.UI.Exam.WinForms
{
    /// <summary>
    /// Параметры отчёта (ExamReportManager): период, категория, тип учебного заведения и год — только
    /// те, что нужны отчёту. «Сформировать» строит отчёт; если отчёт отклоняет параметры, причина
    /// показывается и окно остаётся открытым.
    /// </summary>
    public class ExamReportParametersForm : Form
    {
        /// <summary>
        /// The period defaults to 1 January of the current year through today. Both pickers exist
        /// even when the period rows are hidden, so StartDate and EndDate still return these
        /// defaults.
        /// </summary>
        private readonly DateTimePicker startDateEdit = new DateTimePicker { Format = DateTimePickerFormat.Short, Width = 120, Value = new DateTime(DateTime.Today.Year, 1, 1) };
        private readonly DateTimePicker endDateEdit = new DateTimePicker { Format = DateTimePickerFormat.Short, Width = 120, Value = DateTime.Today };
        private readonly ComboBox typeExamComboBox = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Width = 300, DisplayMember = "Name" };
        private readonly ComboBox institutionTypeComboBox = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Width = 300, DisplayMember = "Name" };
        /// <summary>
        /// Year is limited to 1900–9999 and starts at the current year. Without the year row, Year
        /// returns the current year.
        /// </summary>
        private readonly NumericUpDown yearEdit = new NumericUpDown { Minimum = 1900, Maximum = 9999, Value = DateTime.Today.Year, Width = 80 };
        /// <summary>
        /// Called with this form on each press of the run button. Any exception it throws becomes
        /// the warning shown by Run.
        /// </summary>
        private readonly Action<ExamReportParametersForm> _report;

        /// <param name="title">Название отчёта.</param>
        /// <param name="period">Отчёт за период.</param>
        /// <param name="category">Отчёт по категории (типу экзамена).</param>
        /// <param name="institutionTypeAndYear">Отчёт по типу учебного заведения за год.</param>
        /// <param name="report">Строит отчёт по параметрам окна.</param>
        public ExamReportParametersForm(string title, bool period, bool category, bool institutionTypeAndYear, Action<ExamReportParametersForm> report)
        {
            _report = report;
            Text = title;
            StartPosition = FormStartPosition.CenterParent;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MinimizeBox = false;
            MaximizeBox = false;
            AutoSize = true;
            AutoSizeMode = AutoSizeMode.GrowAndShrink;
            // The table has two columns, so each AddRow call fills exactly one row. AutoSize on
            // the table and the form lets the dialog fit just the rows actually added.
            var table = new TableLayoutPanel { ColumnCount = 2, AutoSize = true, Dock = DockStyle.Fill, Padding = new Padding(8) };
            // The lists are read inside this block. The category list is materialized with ToList
            // before the unit of work is disposed.
            using (var unitOfWork = new UnitOfWork())
            {
                if (period)
                {
                    AddRow(table, "Дата начала", startDateEdit);
                    AddRow(table, "Дата окончания", endDateEdit);
                }
                if (category)
                {
                    // Report 2 picks its exams by the category's name; names that several exam types share are listed once.
                    typeExamComboBox.DataSource = unitOfWork.DbSet<TypeExam>().ToList().GroupBy(type => type.Name).Select(group => group.First()).ToList();
                    AddRow(table, "Категория", typeExamComboBox);
                }
                if (institutionTypeAndYear)
                {
                    institutionTypeComboBox.DataSource = new EducationalInstitutionTypeDAO(unitOfWork).GetAll();
                    AddRow(table, "Тип учебного заведения", institutionTypeComboBox);
                    AddRow(table, "Год", yearEdit);
                }
            }
            // The run button has no DialogResult, so pressing it doesn't close the form by itself.
            // Only Run sets OK, after the report succeeds.
            var runButton = new Button { Text = "Сформировать", AutoSize = true };
            var cancelButton = new Button { Text = "Отмена", AutoSize = true, DialogResult = DialogResult.Cancel };
            runButton.Click += (sender, args) => Run();
            // Right-to-left flow puts the cancel button, added first, at the right edge and the
            // run button to its left.
            var buttons = new FlowLayoutPanel { FlowDirection = FlowDirection.RightToLeft, AutoSize = true, Dock = DockStyle.Fill };
            buttons.Controls.Add(cancelButton);
            buttons.Controls.Add(runButton);
            table.Controls.Add(buttons);
            // Spanning both columns keeps the buttons under the editors rather than in the caption
            // column.
            table.SetColumnSpan(buttons, 2);
            Controls.Add(table);
            // Enter runs the report. Esc closes the form with Cancel through the cancel button's
            // DialogResult.
            AcceptButton = runButton;
            CancelButton = cancelButton;
        }

        public DateTime StartDate
        {
            // Date drops any time of day carried by the picker's value.
            get { return startDateEdit.Value.Date; }
        }

        public DateTime EndDate
        {
            get { return endDateEdit.Value.Date; }
        }

        public TypeExam TypeExam
        {
            // Returns null when no category is selected or the category row isn't shown, because
            // the combo then has no items.
            get { return typeExamComboBox.SelectedItem as TypeExam; }
        }

        public EducationalInstitutionType EducationalInstitutionType
        {
            get { return institutionTypeComboBox.SelectedItem as EducationalInstitutionType; }
        }

        public int Year
        {
            // With no decimal places set, the value is a whole number in 1900–9999, so the cast
            // loses nothing.
            get { return (int)yearEdit.Value; }
        }

        private static void AddRow(TableLayoutPanel table, string caption, Control editor)
        {
            table.Controls.Add(new Label { Text = caption, AutoSize = true, Anchor = AnchorStyles.Left });
            table.Controls.Add(editor);
        }

        private void Run()
        {
            // The wait cursor covers the report's run. The finally block restores the cursor
            // whether the report succeeds or throws.
            Cursor = Cursors.WaitCursor;
            try
            {
                _report(this);
                // Reached only if the report returns normally. On a modal dialog, setting this
                // closes it with OK.
                DialogResult = DialogResult.OK;
            }
            catch (Exception ex)
            {
                // ExceptionHelper.GetFullMessage builds the text from the exception. DialogResult
                // stays unset, so the user can change the parameters and press run again.
                MdiManager.Show(this, ExceptionHelper.GetFullMessage(ex), Text, System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Warning);
            }
            finally
            {
                Cursor = Cursors.Default;
            }
        }
    }
}
