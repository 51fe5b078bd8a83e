using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using IS.DaldeNia.Core.Data;
using IS.DaldeNia.DAL.Common;
using IS.DaldeNia.DAL.Exam;
using IS.DaldeNia.Platform.DAL.Common;

namespace IS.DaldeNia.UI.Exam.Controls
{
    /// <summary>
    /// Picks the examinee of an exam entry: from the active examinees of the protocol's exam client, or,
    /// while no exam client is given, of the inspectorate (of every inspectorate for the main office).
    /// Shows the results of the examinee's last protocol. Bind <see cref="Examinee"/>: a pick raises
    /// <see cref="ExamineeChanged"/>.
    /// </summary>
    public class ExamineeControl : UserControl
    {
        private readonly ComboBox _examineeComboBox = new ComboBox
        {
            Dock = DockStyle.Top,
            DropDownStyle = ComboBoxStyle.DropDownList,
            FormattingEnabled = true
        };
        private readonly Label _lastExamLabel = new Label { Dock = DockStyle.Top, AutoEllipsis = true };
        private BindingSource _dataSource = new BindingSource();
        private Exam_ExamClient _examClient;
        private bool _loaded;

        public ExamineeControl()
        {
            Height = 44;
            Controls.Add(_lastExamLabel);
            Controls.Add(_examineeComboBox);
            _examineeComboBox.DataSource = _dataSource;
            _examineeComboBox.Format += (sender, args) => args.Value = Describe(args.ListItem as ExamineeView);
            _examineeComboBox.SelectionChangeCommitted += (sender, args) =>
            {
                ShowLastExam();
                ExamineeChanged?.Invoke(this, EventArgs.Empty);
            };
        }

        /// <summary>
        /// The user picked another examinee.
        /// </summary>
        public event EventHandler ExamineeChanged;

        /// <summary>
        /// The list the examinees are picked from; the control fills it.
        /// </summary>
        public BindingSource DataSource
        {
            get { return _dataSource; }
            set
            {
                _dataSource = value;
                _examineeComboBox.DataSource = value;
            }
        }

        /// <summary>
        /// The exam client whose examinees are offered.
        /// </summary>
        public Exam_ExamClient ExamClient
        {
            get { return _examClient; }
            set
            {
                _examClient = value;
                var examinee = _loaded ? Examinee : null;
                LoadExaminees();
                Examinee = examinee;
            }
        }

        /// <summary>
        /// The picked examinee, null when there is none. An examinee not among those offered (of another
        /// exam client, or deleted) is added to them.
        /// </summary>
        public ExamineeView Examinee
        {
            get { return _examineeComboBox.SelectedItem as ExamineeView; }
            set
            {
                if (!_loaded)
                {
                    LoadExaminees();
                }
                var item = value == null ? null : _dataSource.List.OfType<ExamineeView>().FirstOrDefault(examinee => examinee.Id == value.Id);
                if (value != null && item == null)
                {
                    item = value;
                    _dataSource.Add(item);
                }
                _examineeComboBox.SelectedItem = item;
                if (item == null)
                {
                    _examineeComboBox.SelectedIndex = -1;
                }
                ShowLastExam();
            }
        }

        private void LoadExaminees()
        {
            List<ExamineeView> examinees;
            using (var unitOfWork = new UnitOfWork())
            {
                var dao = new ExamineeViewDAO(unitOfWork);
                examinees = (_examClient != null ? dao.Get(_examClient) : dao.Get(Current.IsMain ? (long?)null : Current.Inspectorate_Id, true)).ToList();
            }
            _dataSource.DataSource = examinees;
            _loaded = true;
        }

        private void ShowLastExam()
        {
            var examinee = Examinee;
            _lastExamLabel.Text = examinee == null ? string.Empty
                : string.IsNullOrEmpty(examinee.LastExamSostString) ? "Экзамены не сдавал" : "Последний экзамен: " + examinee.LastExamSostString;
        }

        /// <summary>
        /// "Фамилия Имя Отчество, дд.мм.гггг, № номер (учебное заведение)".
        /// </summary>
        private static string Describe(ExamineeView examinee)
        {
            if (examinee == null)
            {
                return string.Empty;
            }
            var text = string.Join(" ", new[] { examinee.FirstName, examinee.Name, examinee.LastName }.Where(part => !string.IsNullOrEmpty(part)));
            if (examinee.BirthDate.HasValue)
            {
                text += ", " + examinee.BirthDate.Value.ToString("dd.MM.yyyy");
            }
            if (examinee.Number.HasValue)
            {
                text += ", № " + examinee.Number;
            }
            return string.IsNullOrEmpty(examinee.ExamClientName) ? text : text + " (" + examinee.ExamClientName + ")";
        }
    }
}
