using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using IS.DaldeNia.Core.Data;
using IS.DaldeNia.UI.Exam.Views;

namespace IS.DaldeNia.UI.Exam.WinForms
{
    public partial class ExamineeExamEditWinForm : FakeExamineeExamEditWinForm, IExamineeExamEditView
    {
        /// <summary>
        /// The category checkboxes and the ids of the exam types they tick.
        /// </summary>
        private Dictionary<CheckEdit, long> typeExamCheckBoxes;

        /// <summary>
        /// The examinee is picked from the examinees of the protocol's exam client.
        /// </summary>
        public void SetExamClient(Exam_ExamClient ec)
        {
            examineeControl1.ExamClient = ec;
        }

        /// <summary>
        /// Keeps the form at least MinimumSize when its size is set in code, as WinForms on .NET does (Mono
        /// keeps to it only when the user resizes the form). SetCategoryTable sizes the form for the
        /// layout it had under DevExpress; the layout stand-in stacks the same items taller and scrolls.
        /// </summary>
        protected override void SetBoundsCore(int x, int y, int width, int height, BoundsSpecified specified)
        {
            base.SetBoundsCore(x, y, System.Math.Max(width, MinimumSize.Width), System.Math.Max(height, MinimumSize.Height), specified);
        }

        /// <summary>
        /// Binds the combo box's choice to a string property of the view model; a choice the user
        /// makes is written at once.
        /// </summary>
        private void BindSelectedItem(ComboBoxEdit comboBox, string property)
        {
            var binding = new Binding("SelectedItem", viewModelBindingSource, property, true, DataSourceUpdateMode.Never);
            comboBox.DataBindings.Add(binding);
            comboBox.SelectionChangeCommitted += (sender, args) => binding.WriteValue();
        }

        /// <summary>
        /// Binds a three-state checkbox to a bool? property of the view model: not decided (null) is
        /// the indeterminate state.
        /// </summary>
        private void BindNullableChecked(CheckEdit checkEdit, string property)
        {
            checkEdit.ThreeState = true;
            var binding = new Binding("CheckState", viewModelBindingSource, property, true, DataSourceUpdateMode.OnPropertyChanged);
            binding.Format += (sender, args) =>
                args.Value = args.Value is bool ? ((bool)args.Value ? CheckState.Checked : CheckState.Unchecked) : CheckState.Indeterminate;
            binding.Parse += (sender, args) =>
                args.Value = (CheckState)args.Value == CheckState.Indeterminate ? (bool?)null : (CheckState)args.Value == CheckState.Checked;
            checkEdit.DataBindings.Add(binding);
        }

        /// <summary>
        /// Names each category checkbox after its exam type once the exam types are bound.
        /// </summary>
        private void typeExamBindingSource_DataSourceChanged(object sender, System.EventArgs e)
        {
            var typeExams = typeExamBindingSource.List.OfType<TypeExam>().ToList();
            foreach (var checkBox in typeExamCheckBoxes)
            {
                var typeExam = typeExams.FirstOrDefault(t => t.Id == checkBox.Value);
                if (typeExam != null)
                {
                    checkBox.Key.Text = typeExam.Name;
                }
            }
        }
    }
}
