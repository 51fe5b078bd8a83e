using System.Globalization;
using System.Windows.Forms;

namespace IS.DaldeNia.UI.Common.WinForms
{
    /// <summary>
    /// The fields of an edit form, one row each: a caption and an editor bound to a property of the
    /// record (dates as dd.MM.yyyy, an empty text is no date).
    /// </summary>
    public class FieldsPanel : TableLayoutPanel
    {
        private static readonly CultureInfo Russian = CultureInfo.GetCultureInfo("ru-RU");

        public FieldsPanel()
        {
            Dock = DockStyle.Fill;
            ColumnCount = 2;
            AutoScroll = true;
            Padding = new Padding(6);
            ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 190));
            ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100));
        }

        /// <summary>
        /// Whether the editors only show the record.
        /// </summary>
        public bool ReadOnly
        {
            set
            {
                foreach (Control control in Controls)
                {
                    if (control is TextBox)
                    {
                        ((TextBox)control).ReadOnly = value || control.Tag != null;
                    }
                    else if (control is CheckBox)
                    {
                        control.Enabled = !value;
                    }
                }
            }
        }

        public TextBox AddText(string caption, BindingSource source, string member, bool readOnly = false)
        {
            var editor = new TextBox { Dock = DockStyle.Fill, ReadOnly = readOnly, Tag = readOnly ? (object)true : null };
            editor.DataBindings.Add("Text", source, member, true, DataSourceUpdateMode.OnPropertyChanged);
            AddRow(caption, editor);
            return editor;
        }

        public TextBox AddDate(string caption, BindingSource source, string member)
        {
            var editor = new TextBox { Dock = DockStyle.Fill };
            var binding = new Binding("Text", source, member, true, DataSourceUpdateMode.OnValidation, null, "dd.MM.yyyy", Russian);
            editor.DataBindings.Add(binding);
            AddRow(caption, editor);
            return editor;
        }

        public CheckBox AddCheck(string caption, BindingSource source, string member)
        {
            var editor = new CheckBox { Text = caption, AutoSize = true };
            editor.DataBindings.Add("Checked", source, member, true, DataSourceUpdateMode.OnPropertyChanged);
            AddRow(string.Empty, editor);
            return editor;
        }

        public void AddRow(string caption, Control editor)
        {
            // The caption keeps to the top of its row, level with its editor, also in the last row that takes the spare height.
            Controls.Add(new Label { Text = caption, AutoSize = true, Anchor = AnchorStyles.Top | AnchorStyles.Left, Padding = new Padding(0, 4, 0, 0) });
            Controls.Add(editor);
        }
    }
}
