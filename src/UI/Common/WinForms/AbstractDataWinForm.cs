/*
 * Shows a list view model's rows in a read-only grid under its toolbar. SetViewModel binds the
 * grid to DataCollection through a BindingSource and keeps both current rows in step, with
 * _syncing stopping each move from echoing back. The toolbar is rebuilt from Bars whenever the
 * view model reports a new one, and group commands fill their drop-downs only when opened. Execute
 * either hands the form to MdiManager.ShowChild or, given a callback, shows it modally and passes
 * on the picked row.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Forms;
using IS.DaldeNia.Platform.Core.Data.Enum;
using IS.DaldeNia.UI.Common.ViewModels;
using IS.DaldeNia.UI.Common.ViewModels.Controls;

namespace IS.DaldeNia.UI.Common.WinForms
{
    /// <summary>
    /// A list screen: the view model's toolbar over a grid of its DataCollection, whose current row
    /// follows the grid's. Opened inside the main window, or modally to pick a row.
    /// </summary>
    public class AbstractDataWinForm<T> : Form, IView where T : class
    {
        protected readonly ToolStrip toolStrip = new ToolStrip();
        protected readonly DataGridView dataGridView = new DataGridView();
        protected readonly BindingSource dataBindingSource = new BindingSource();
        private IDataViewModel _viewModel;
        /// <summary>
        /// Set while Sync runs an action, so the events that action raises on the other side of the
        /// binding are ignored.
        /// </summary>
        private bool _syncing;

        public AbstractDataWinForm()
        {
            Size = new System.Drawing.Size(900, 600);
            dataGridView.Dock = DockStyle.Fill;
            dataGridView.ReadOnly = true;
            dataGridView.AllowUserToAddRows = false;
            dataGridView.AllowUserToDeleteRows = false;
            dataGridView.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            dataGridView.MultiSelect = false;
            dataGridView.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
            // Columns can be regenerated on each rebinding, so the key columns are hidden again
            // after every one.
            dataGridView.DataBindingComplete += (sender, args) => HideKeyColumns();
            Controls.Add(dataGridView);
            // Added after the grid, the tool strip is docked first and keeps the top edge instead
            // of being covered.
            Controls.Add(toolStrip);
        }

        public IDataViewModel ViewModel
        {
            get { return _viewModel; }
        }

        /// <summary>
        /// The view model of this list, with this form as its view.
        /// </summary>
        protected virtual IDataViewModel CreateDataViewModel(DataFormExecuteType executeType, params object[] properties)
        {
            // SetViewModel uses the result at once, so a form opened through Execute needs an
            // override that returns a view model.
            return null;
        }

        /// <summary>
        /// Opens the list inside the main window; with <paramref name="onSelected"/>, modally, calling it
        /// with the row the user picks.
        /// </summary>
        public void Execute(DataFormExecuteType executeType, Action<T> onSelected = null, params object[] properties)
        {
            SetViewModel(CreateDataViewModel(executeType, properties));
            if (onSelected == null)
            {
                MdiManager.ShowChild(this);
                return;
            }
            // The Выбрать button and a double-click on a row both close the dialog with OK.
            var select = new ToolStripButton("Выбрать");
            select.Click += (sender, args) => { DialogResult = DialogResult.OK; };
            toolStrip.Items.Insert(0, select);
            dataGridView.CellDoubleClick += (sender, args) => { DialogResult = DialogResult.OK; };
            // The row is handed over only on OK and when the current item is a T, so not when the
            // list is empty and CurrentItem is null.
            if (ShowDialog(MdiManager.MainForm) == DialogResult.OK && _viewModel.DataCollection.CurrentItem is T)
            {
                onSelected((T)_viewModel.DataCollection.CurrentItem);
            }
        }

        protected void SetViewModel(IDataViewModel viewModel)
        {
            _viewModel = viewModel;
            var collection = viewModel.DataCollection;
            dataBindingSource.DataSource = collection;
            dataGridView.DataSource = dataBindingSource;
            // A change of the rows resets the grid binding; the guard keeps the position change
            // this causes from moving the collection.
            collection.CollectionChanged += (sender, args) => Sync(() => dataBindingSource.ResetBindings(false));
            // The current row moves both ways, collection to grid by position and grid to
            // collection by item, and inside Sync the echo is dropped.
            collection.CurrentChanged += (sender, args) => Sync(() => dataBindingSource.Position = collection.CurrentPosition);
            dataBindingSource.CurrentChanged += (sender, args) => Sync(() => collection.MoveCurrentTo(dataBindingSource.Current));
            // Subscribed before BuildToolBar so a toolbar built now or later is shown; ShowToolBar
            // also runs directly for a view model that already has its toolbar.
            viewModel.ToolbarCreated += (sender, args) => ShowToolBar();
            viewModel.BuildToolBar();
            ShowToolBar();
            // A view model that does not load its rows when it is made loads them when it is shown.
            if (collection.Count == 0)
            {
                viewModel.RefreshCommand.Execute();
            }
            Sync(() => dataBindingSource.Position = collection.CurrentPosition);
        }

        public MessageBoxResult ShowMessage(string text, MessageBoxButton buttons = MessageBoxButton.OK, MessageBoxImage icon = MessageBoxImage.Information)
        {
            return ShowMessage(text, Text, buttons, icon);
        }

        public MessageBoxResult ShowMessage(string text, string caption, MessageBoxButton buttons, MessageBoxImage icon)
        {
            return MdiManager.Show(this, text, caption, buttons, icon);
        }

        /// <summary>
        /// Clearing the flag in finally keeps a failing action from switching off all later syncs.
        /// </summary>
        private void Sync(Action action)
        {
            if (_syncing)
            {
                return;
            }
            _syncing = true;
            try
            {
                action();
            }
            finally
            {
                _syncing = false;
            }
        }

        private void ShowToolBar()
        {
            // Only items tagged with a command are removed, so the untagged Выбрать button that
            // Execute inserts survives a rebuild.
            foreach (var item in toolStrip.Items.OfType<ToolStripItem>().Where(i => i.Tag is MyCommandBase).ToList())
            {
                toolStrip.Items.Remove(item);
            }
            foreach (var bar in _viewModel.Bars)
            {
                foreach (var command in bar.Commands)
                {
                    toolStrip.Items.Add(CreateItem(command, true));
                }
            }
        }

        private static ToolStripItem CreateItem(MyCommandBase command, bool onBar)
        {
            var group = command as MyGroupCommand;
            var menu = command as MyGroupInMenuCommand;
            var children = group != null ? group.Commands : menu?.Commands;
            ToolStripItem item;
            if (children != null)
            {
                var dropDown = onBar ? (ToolStripDropDownItem)new ToolStripDropDownButton(command.Caption, command.SmallGlyph) : new ToolStripMenuItem(command.Caption, command.SmallGlyph);
                // A placeholder entry makes the drop-down open at all; the real entries replace it
                // on each opening, so they reflect the group's commands as they are then.
                dropDown.DropDownItems.Add(new ToolStripMenuItem());
                dropDown.DropDownOpening += (sender, args) =>
                {
                    dropDown.DropDownItems.Clear();
                    dropDown.DropDownItems.AddRange(children.Select(child => CreateItem(child, false)).ToArray());
                };
                item = dropDown;
            }
            else
            {
                item = onBar ? (ToolStripItem)new ToolStripButton(command.Caption, command.SmallGlyph) : new ToolStripMenuItem(command.Caption, command.SmallGlyph);
                item.Click += (sender, args) => command.Execute();
                var parent = command as MyParentCommand;
                if (parent != null && parent.Action == null && !parent.Color.IsEmpty)
                {
                    item.BackColor = parent.Color;
                }
            }
            item.Tag = command;
            // Read once when the item is made, so on the bar it holds as of the last rebuild,
            // while drop-down entries are refreshed on each opening.
            item.Enabled = command.IsEnabled;
            item.DisplayStyle = string.IsNullOrEmpty(command.Caption) ? ToolStripItemDisplayStyle.Image : ToolStripItemDisplayStyle.ImageAndText;
            return item;
        }

        /// <summary>
        /// Keys are not shown: Id, the _Id and _Guid columns and the row's unit of work.
        /// </summary>
        private void HideKeyColumns()
        {
            foreach (DataGridViewColumn column in dataGridView.Columns)
            {
                // Matched by bound property name: Client_Id and File_Guid are hidden, while
                // ClientId stays shown, since only the exact name Id matches without an
                // underscore.
                if (column.DataPropertyName == "Id" || column.DataPropertyName.EndsWith("_Id") || column.DataPropertyName.EndsWith("_Guid") || column.DataPropertyName == "Context")
                {
                    column.Visible = false;
                }
            }
        }
    }
}
