// Stand-in for DevExpress.XtraEditors (DevExpress is not served here): the editors as thin subclasses of
// the WinForms controls.
using System.Windows.Forms;

namespace DevExpress.XtraEditors
{
    public class CheckEdit : CheckBox
    {
    }

    public class ComboBoxEdit : ComboBox
    {
    }

    public class LabelControl : Label
    {
        public LabelControl()
        {
            AutoSize = true;
        }
    }

    /// <summary>
    /// A multi-line text box with a vertical scroll bar (a log or a note).
    /// </summary>
    public class MemoEdit : TextBox
    {
        public MemoEdit()
        {
            Multiline = true;
            ScrollBars = ScrollBars.Vertical;
        }
    }

    /// <summary>
    /// A progress bar from 0 to 100 whose position is its WinForms Value.
    /// </summary>
    public class ProgressBarControl : ProgressBar
    {
        public int Position
        {
            get { return Value; }
            set { Value = value; }
        }
    }
}
