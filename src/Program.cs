using System;
using System.Configuration;
using System.Windows.Forms;
using IS.DaldeNia.Platform.Common;
using IS.DaldeNia.Platform.Core.Data.Enum;
using IS.DaldeNia.Platform.DAL.Common;
using IS.DaldeNia.UI.Common;
using IS.DaldeNia.UI.Exam.WinForms;

namespace IS.DaldeNia.UI.Exam
{
    /// <summary>
    /// Starts the exam module: the session from the settings, then the main window.
    /// </summary>
    public static class Program
    {
        [STAThread]
        public static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            var settings = ConfigurationManager.AppSettings;
            try
            {
                Current.Load(long.Parse(settings["Inspector_Id"]), byte.Parse(settings["RegionCode"]));
            }
            catch (ApplicationException ex)
            {
                MessageBox.Show(ExceptionHelper.GetFullMessage(ex), "Экзамены", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            var mainForm = MdiManager.CreateMainForm("Экзамены — " + Current.Inspectorate.Name + ", " + Current.Inspector.FullName);
            MdiManager.AddMenuItem("Экзамены", "Экзаменуемые", () => new ExamineeDataWinForm().Execute(DataFormExecuteType.Ordinary));
            MdiManager.AddMenuItem("Справочники", "Клиенты экзамена", () => new ExamClientDataWinForm().Execute(DataFormExecuteType.Ordinary));
            MdiManager.AddMenuItem("Справочники", "Пользователи экзамена", () => new ExamUserDataWinForm().Execute(DataFormExecuteType.Ordinary));
            MdiManager.AddMenuItem("Справочники", "Учебные заведения", () => new EducationalInstitutionDataWinForm().Execute(DataFormExecuteType.Ordinary));
            MdiManager.AddMenuItem("Справочники", "Типы учебных заведений", () => new EducationalInstitutionTypeDataWinForm().Execute(DataFormExecuteType.Ordinary));
            MdiManager.AddMenuItem("Обмен данными", "Загрузка протокола из файла", () => new SynchronizationFileForm(false, null).ShowDialog(mainForm));
            MdiManager.AddMenuItem("Окно", "Выход", mainForm.Close);
            Application.Run(mainForm);
        }
    }
}
