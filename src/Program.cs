/*
 * Starts the exam module: sets the Russian culture, loads the session from the Inspector_Id and
 * RegionCode app settings, then builds the MDI main window with its menu and runs the message
 * loop. Menu items hold lambdas, so forms, dialogs and reports are built only when clicked. When
 * Current.Load throws ApplicationException, the message is shown and Main returns before any
 * window exists.
 */
using System;
using System.Configuration;
using System.Windows.Forms;
using IS.DaldeNia.DAL.Common;
using IS.DaldeNia.DAL.Exam;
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
            // Both cultures are set before anything parses or formats, so the settings below and
            // the later forms use Russian rules.
            System.Threading.Thread.CurrentThread.CurrentCulture = System.Threading.Thread.CurrentThread.CurrentUICulture = new System.Globalization.CultureInfo("ru-RU");
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            // An exception that a command lets through is shown to the user; the program goes on.
            Application.ThreadException += (sender, args) => MessageBox.Show(ExceptionHelper.GetFullMessage(args.Exception), "Экзамены", MessageBoxButtons.OK, MessageBoxIcon.Error);
            var settings = ConfigurationManager.AppSettings;
            try
            {
                // Only ApplicationException is caught, which Current.Load throws for an unknown
                // inspector Id; a missing or non-numeric setting makes the Parse calls throw other
                // exceptions, which leave Main.
                Current.Load(long.Parse(settings["Inspector_Id"]), byte.Parse(settings["RegionCode"]));
            }
            catch (ApplicationException ex)
            {
                MessageBox.Show(ExceptionHelper.GetFullMessage(ex), "Экзамены", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }

            // The title reads Current.Inspectorate and Current.Inspector, both filled by
            // Current.Load, so this must follow the load.
            var mainForm = MdiManager.CreateMainForm("Экзамены — " + Current.Inspectorate.Name + ", " + Current.Inspector.FullName);
            // Each click runs the lambda again and so opens a new list form in Ordinary mode.
            MdiManager.AddMenuItem("Экзамены", "Протоколы экзаменов", () => new ExamDataWinForm().Execute(DataFormExecuteType.Ordinary));
            MdiManager.AddMenuItem("Экзамены", "Экзаменуемые", () => new ExamineeDataWinForm().Execute(DataFormExecuteType.Ordinary));
            MdiManager.AddMenuItem("Справочники", "Клиенты экзамена", () => new ExamClientDataWinForm().Execute(DataFormExecuteType.Ordinary));
            MdiManager.AddMenuItem("Справочники", "Пользователи экзамена", () => new ExamUserDataWinForm().Execute(DataFormExecuteType.Ordinary));
            MdiManager.AddMenuItem("Экзамены", "Журнал учёта кандидатов", () => new RegisterExamineeExamDataWinForm().Execute(DataFormExecuteType.Ordinary));
            MdiManager.AddMenuItem("Справочники", "Учебные заведения", () => new EducationalInstitutionDataWinForm().Execute(DataFormExecuteType.Ordinary));
            MdiManager.AddMenuItem("Справочники", "Типы учебных заведений", () => new EducationalInstitutionTypeDataWinForm().Execute(DataFormExecuteType.Ordinary));
            // ShowDialog(mainForm) makes the dialog modal to the main window until it closes.
            MdiManager.AddMenuItem("Обмен данными", "Загрузка протокола из файла", () => new SynchronizationFileForm(false, null).ShowDialog(mainForm));
            // The booleans vary with the report: true,false,false where the callback reads
            // StartDate and EndDate, true,true,false where it also reads TypeExam,
            // false,false,true where it reads EducationalInstitutionType and Year.
            MdiManager.AddMenuItem("Отчёты", "Принятые экзамены по категориям", () => new ExamReportParametersForm("Принятые экзамены по категориям", true, false, false,
                form => ExamReportManager.ExamsReport1(form.StartDate, form.EndDate)).ShowDialog(mainForm));
            MdiManager.AddMenuItem("Отчёты", "Проведённые экзамены", () => new ExamReportParametersForm("Проведённые экзамены", true, false, false,
                form => ExamsCarriedOutReport(form.StartDate, form.EndDate)).ShowDialog(mainForm));
            MdiManager.AddMenuItem("Отчёты", "Качество подготовки по категории", () => new ExamReportParametersForm("Качество подготовки по категории", true, true, false,
                form => ExamReportManager.ExamsReport2(form.TypeExam, form.StartDate, form.EndDate)).ShowDialog(mainForm));
            MdiManager.AddMenuItem("Отчёты", "Подготовка по типам учебных заведений", () => new ExamReportParametersForm("Подготовка по типам учебных заведений", false, false, true,
                form => ExamReportManager.ExamsReport3(form.EducationalInstitutionType, form.Year)).ShowDialog(mainForm));
            MdiManager.AddMenuItem("Отчёты", "Заявления и экзамены за период", () => new ExamReportParametersForm("Заявления и экзамены за период", true, false, false,
                form => ExamReportManager.ExamsReport4(form.StartDate, form.EndDate)).ShowDialog(mainForm));
            // Closing the main form ends Application.Run and so Main.
            MdiManager.AddMenuItem("Окно", "Выход", mainForm.Close);
            Application.Run(mainForm);
        }

        /// <summary>
        /// The report of exams carried out, on the exams of the period by inspectorate and exam type.
        /// </summary>
        private static void ExamsCarriedOutReport(DateTime startDate, DateTime endDate)
        {
            // The rows from ExamsCarriedOut are passed to the report inside the using block, while
            // the unit of work is still open.
            using (var unitOfWork = new UnitOfWork())
            {
                ExamReportManager.ExamsCarriedOutReport(startDate, endDate, new ExamRegisterDAO(unitOfWork).ExamsCarriedOut(startDate, endDate));
            }
        }
    }
}
