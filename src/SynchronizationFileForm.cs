/*
 * Exchanges an exam protocol with an educational institution through a file, in a mode fixed at
 * construction: export writes the protocol of the given exam id into a chosen folder, and import
 * reads a chosen exchange file. Browse fills the path box, and the run button passes its text to
 * Run, which hands the form and a folder to SyncFile and calls its export or import method.
 */
using System;
using System.IO;
using System.Windows.Forms;
using DevExpress.XtraEditors;

namespace IS.DaldeNia.UI.Exam
{
    /// <summary>
    /// Обмен данными протокола с учебным заведением через файл: выгрузка протокола в файл или загрузка
    /// файла учебного заведения (SyncFile), с ходом загрузки и журналом обмена.
    /// </summary>
    public class SynchronizationFileForm : Form
    {
        /// <summary>
        /// Журнал выгрузки.
        /// </summary>
        public readonly MemoEdit logTB = new MemoEdit { Dock = DockStyle.Fill, ReadOnly = true };

        /// <summary>
        /// Журнал загрузки.
        /// </summary>
        public readonly MemoEdit logTB2 = new MemoEdit { Dock = DockStyle.Fill, ReadOnly = true };

        /// <summary>
        /// Added to the form only in import mode.
        /// </summary>
        public readonly ProgressBarControl progressBarInPackage = new ProgressBarControl { Dock = DockStyle.Top };
        public readonly ProgressBarControl progressBarTotal = new ProgressBarControl { Dock = DockStyle.Top };

        /// <summary>
        /// In export mode Run reads _examId.Value, so export needs a non-null id.
        /// </summary>
        private readonly bool _isExport;
        private readonly long? _examId;
        private readonly TextBox pathTextEdit = new TextBox { Dock = DockStyle.Fill };

        /// <param name="isExport">true — выгрузить протокол <paramref name="examId"/> в файл; false — загрузить файл.</param>
        public SynchronizationFileForm(bool isExport, long? examId)
        {
            _isExport = isExport;
            _examId = examId;
            Text = isExport ? "Выгрузка протокола в файл" : "Загрузка протокола из файла";
            ClientSize = new System.Drawing.Size(600, 400);
            StartPosition = FormStartPosition.CenterParent;

            var browseButton = new Button { Text = "Обзор…", Dock = DockStyle.Right, Width = 90 };
            var runButton = new Button { Text = isExport ? "Выгрузить" : "Загрузить", Dock = DockStyle.Right, Width = 90 };
            browseButton.Click += (sender, args) => Browse();
            runButton.Click += (sender, args) => Run(pathTextEdit.Text);
            var pathPanel = new Panel { Dock = DockStyle.Top, Height = 26 };
            pathPanel.Controls.Add(pathTextEdit);
            pathPanel.Controls.Add(browseButton);
            // The text box fills what the right-docked buttons leave, and the run button, added
            // last, sits at the right edge.
            pathPanel.Controls.Add(runButton);

            // WinForms docks the last-added control outermost, so the Fill log, added first, takes
            // the leftover space. The later Top controls stack upward: caption label, path row,
            // then for import the tables label and bar, the file label and bar, then the log.
            Controls.Add(isExport ? logTB : logTB2);
            if (!isExport)
            {
                Controls.Add(progressBarInPackage);
                Controls.Add(new Label { Text = "Файл", Dock = DockStyle.Top, Height = 16 });
                Controls.Add(progressBarTotal);
                Controls.Add(new Label { Text = "Таблицы", Dock = DockStyle.Top, Height = 16 });
            }
            Controls.Add(pathPanel);
            Controls.Add(new Label { Text = isExport ? "Папка для файла обмена" : "Файл обмена учебного заведения", Dock = DockStyle.Top, Height = 16 });
            if (isExport)
            {
                pathTextEdit.Text = Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments);
            }
        }

        /// <summary>
        /// Выгружает протокол в папку <paramref name="path"/> или загружает файл <paramref name="path"/>;
        /// ход обмена пишется в журнал.
        /// </summary>
        public void Run(string path)
        {
            // A blank or whitespace path stops here with a prompt, before any SyncFile is created.
            if (string.IsNullOrWhiteSpace(path))
            {
                MessageBox.Show(_isExport ? "Выберите папку для файла обмена." : "Выберите файл обмена.", Text);
                return;
            }
            Cursor = Cursors.WaitCursor;
            try
            {
                // Import passes the folder holding the chosen file and later the full path. The
                // using block disposes SyncFile even when the exchange throws.
                using (var syncFile = new SyncFile(this, _isExport ? path : Path.GetDirectoryName(path)))
                {
                    // An export UploadTable result of 0 adds a line to the export log; any other
                    // result adds nothing here.
                    if (_isExport && syncFile.UploadTable(_examId.Value) == 0)
                    {
                        syncFile.WriteLog("Файл обмена не сформирован.", logTB);
                    }
                    else if (!_isExport)
                    {
                        syncFile.ImportFromFile(path);
                    }
                }
            }
            finally
            {
                // This is in finally so that a throwing exchange still restores the cursor; the
                // exception itself still propagates.
                Cursor = Cursors.Default;
            }
        }

        private void Browse()
        {
            if (_isExport)
            {
                using (var dialog = new FolderBrowserDialog { SelectedPath = pathTextEdit.Text })
                {
                    if (dialog.ShowDialog(this) == DialogResult.OK)
                    {
                        pathTextEdit.Text = dialog.SelectedPath;
                    }
                }
            }
            else
            {
                // The .tid filter is listed first, so it is the one selected when the dialog
                // opens.
                using (var dialog = new OpenFileDialog { Filter = "Файлы обмена (*.tid)|*.tid|Все файлы (*.*)|*.*" })
                {
                    if (dialog.ShowDialog(this) == DialogResult.OK)
                    {
                        pathTextEdit.Text = dialog.FileName;
                    }
                }
            }
        }
    }
}
