using System;
using System.Linq;
using System.Windows;
using System.Windows.Forms;
using IS.DaldeNia.Platform.Common;
using IS.DaldeNia.UI.Common.ViewModels;

namespace IS.DaldeNia.UI.Common
{
    /// <summary>
    /// The main window: an MDI parent whose menu opens the screens, and the program-wide message box.
    /// </summary>
    public static class MdiManager
    {
        private static MenuStrip _menu;

        public static Form MainForm { get; private set; }

        /// <summary>
        /// Shows the program's messages; the main window, or a test's double.
        /// </summary>
        public static IView View { get; set; }

        public static Form CreateMainForm(string title)
        {
            var form = new MdiParentForm { Text = title, IsMdiContainer = true, WindowState = FormWindowState.Maximized, Size = new System.Drawing.Size(1024, 768) };
            _menu = new MenuStrip();
            form.MainMenuStrip = _menu;
            form.Controls.Add(_menu);
            MainForm = form;
            View = form;
            return form;
        }

        /// <summary>
        /// Adds an entry that runs <paramref name="open"/> to the top menu <paramref name="menu"/>.
        /// </summary>
        public static void AddMenuItem(string menu, string caption, Action open)
        {
            var top = _menu.Items.OfType<ToolStripMenuItem>().FirstOrDefault(item => item.Text == menu);
            if (top == null)
            {
                top = new ToolStripMenuItem(menu);
                _menu.Items.Add(top);
            }
            top.DropDownItems.Add(caption, null, (sender, args) =>
            {
                try
                {
                    open();
                }
                catch (ApplicationException ex)
                {
                    ShowMessage(ExceptionHelper.GetFullMessage(ex), caption, MessageBoxButton.OK, MessageBoxImage.Error);
                }
            });
        }

        /// <summary>
        /// Opens a screen inside the main window.
        /// </summary>
        public static void ShowChild(Form form)
        {
            form.MdiParent = MainForm;
            form.WindowState = MainForm != null ? FormWindowState.Maximized : FormWindowState.Normal;
            form.Show();
        }

        public static MessageBoxResult ShowMessage(string text, string caption, MessageBoxButton buttons, MessageBoxImage icon)
        {
            return View != null ? View.ShowMessage(text, caption, buttons, icon) : Show(null, text, caption, buttons, icon);
        }

        public static void ShowMessage(string text, Exception ex)
        {
            ShowMessage(text + Environment.NewLine + ExceptionHelper.GetFullMessage(ex), "Ошибка", MessageBoxButton.OK, MessageBoxImage.Error);
        }

        /// <summary>
        /// A WinForms message box; the WPF enums have the same values as the WinForms ones.
        /// </summary>
        public static MessageBoxResult Show(IWin32Window owner, string text, string caption, MessageBoxButton buttons, MessageBoxImage icon)
        {
            return (MessageBoxResult)System.Windows.Forms.MessageBox.Show(owner, text, caption ?? string.Empty, (MessageBoxButtons)buttons, (MessageBoxIcon)icon);
        }

        private class MdiParentForm : Form, IView
        {
            public MessageBoxResult ShowMessage(string text, MessageBoxButton buttons = MessageBoxButton.OK, MessageBoxImage icon = MessageBoxImage.Information)
            {
                return ShowMessage(text, Text, buttons, icon);
            }

            public MessageBoxResult ShowMessage(string text, string caption, MessageBoxButton buttons, MessageBoxImage icon)
            {
                return MdiManager.Show(this, text, caption, buttons, icon);
            }
        }
    }
}
