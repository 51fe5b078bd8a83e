/*
 * Person picker form: a surname text box placed over the inherited grid drives
 * SelectedPersonDataViewModel.Surname, so each text change reloads the list.
 */
using System.Windows.Forms;
using IS.DaldeNia.Core.Data;
using IS.DaldeNia.Platform.Core.Data;
using IS.DaldeNia.Platform.Core.Data.Enum;
using IS.DaldeNia.UI.Common.ViewModels;
using IS.DaldeNia.UI.Common.WinForms;
using IS.DaldeNia.UI.NSI.ViewModels;

namespace IS.DaldeNia.UI.NSI.WinForms
{
    /// <summary>
    /// Выбор лица из реестра лиц
    /// </summary>
    public class SelectedPersonDataWinForm : AbstractDataWinForm<PersonView>
    {
        /// <summary>
        /// Fills the search panel; the label docks on the left of the same panel.
        /// </summary>
        private readonly TextBox surnameTextEdit = new TextBox { Dock = DockStyle.Fill };

        public SelectedPersonDataWinForm()
        {
            Text = "Выбор лица";
            Size = new System.Drawing.Size(800, 500);
            var searchPanel = new Panel { Dock = DockStyle.Top, Height = 26 };
            searchPanel.Controls.Add(surnameTextEdit);
            searchPanel.Controls.Add(new Label { Text = "Фамилия начинается с", Dock = DockStyle.Left, Width = 170, TextAlign = System.Drawing.ContentAlignment.MiddleLeft });
            Controls.Add(searchPanel);
            // Under the toolbar, above the grid.
            Controls.SetChildIndex(searchPanel, 1);
        }

        /// <summary>
        /// The first property may be the examinee being filled: the search starts from its surname.
        /// </summary>
        protected override IDataViewModel CreateDataViewModel(DataFormExecuteType executeType, params object[] properties)
        {
            // A null or empty properties array, or a first property that is not an Examinee, gives
            // null, and the search then starts with no surname.
            var examinee = properties != null && properties.Length > 0 ? properties[0] as Examinee : null;
            // The examinee's FirstName value is used as the starting surname text.
            var viewModel = new SelectedPersonDataViewModel(examinee?.FirstName);
            // The text is set before the handler is attached, so this first assignment does not
            // trigger a reload.
            surnameTextEdit.Text = viewModel.Surname;
            // Each keystroke sets Surname, which queries the database again; every call of this
            // method attaches another handler.
            surnameTextEdit.TextChanged += (sender, args) => viewModel.Surname = surnameTextEdit.Text;
            return viewModel;
        }
    }
}
