/*
 * Puts OK and Cancel buttons at the right edge of an edit form and forwards their clicks to the
 * save and cancel commands of the view model assigned last.
 */
using System.Windows.Forms;
using IS.DaldeNia.UI.Common.ViewModels;

namespace IS.DaldeNia.UI.Common.WinControls
{
    /// <summary>
    /// The OK and Cancel buttons of an edit form, acting on its view model's save and cancel commands.
    /// </summary>
    public class EditFormButtonsControl : UserControl
    {
        private readonly Button _okButton = new Button { Text = "ОК", Width = 90 };
        private readonly Button _cancelButton = new Button { Text = "Отмена", Width = 90 };
        private IAbstractEditViewModel _viewModel;

        public EditFormButtonsControl()
        {
            Height = 36;
            // Right-to-left flow puts the first-added Cancel at the far right, with OK to its
            // left.
            var panel = new FlowLayoutPanel { Dock = DockStyle.Fill, FlowDirection = FlowDirection.RightToLeft };
            panel.Controls.Add(_cancelButton);
            panel.Controls.Add(_okButton);
            Controls.Add(panel);
            // Until a view model is assigned, clicks do nothing.
            _okButton.Click += (sender, args) => _viewModel?.SaveCommand.Execute(null);
            _cancelButton.Click += (sender, args) => _viewModel?.CancelCommand.Execute(null);
        }

        public IAbstractEditViewModel ViewModel
        {
            get { return _viewModel; }
            set { _viewModel = value; }
        }
    }
}
