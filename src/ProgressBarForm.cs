using System.Windows.Forms;

namespace IS.DaldeNia.UI.Exam
{
    /// <summary>
    /// Ход длительной операции (проверки протокола): надпись о текущей записи и полоса процентов.
    /// Показывается немодально, пока операция идёт в том же потоке.
    /// </summary>
    public class ProgressBarForm : Form
    {
        private readonly Label firstLabel = new Label { Dock = DockStyle.Top, Height = 24, TextAlign = System.Drawing.ContentAlignment.MiddleLeft };
        private readonly ProgressBar firstProgressBar = new ProgressBar { Dock = DockStyle.Top, Height = 24, Minimum = 0, Maximum = 100 };

        public ProgressBarForm()
        {
            Text = "Выполнение";
            ClientSize = new System.Drawing.Size(400, 64);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterScreen;
            ControlBox = false;
            ShowInTaskbar = false;
            TopMost = true;
            Padding = new Padding(8);
            Controls.Add(firstProgressBar);
            Controls.Add(firstLabel);
        }

        /// <summary>
        /// Надпись над полосой, например "Запись 3 из 10".
        /// </summary>
        public void setFirstLabel(string text)
        {
            firstLabel.Text = text;
            firstLabel.Refresh();
        }

        /// <summary>
        /// Положение полосы в процентах (0–100).
        /// </summary>
        public void setFirstProgressBar(int percent)
        {
            firstProgressBar.Value = System.Math.Max(0, System.Math.Min(100, percent));
            firstProgressBar.Refresh();
        }
    }
}
