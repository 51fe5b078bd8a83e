using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using IS.DaldeNia.Core.Data;
using IS.DaldeNia.Core.Data.Consts;
using IS.DaldeNia.DAL.Common;
using IS.DaldeNia.DAL.Exam;
using IS.DaldeNia.Platform.DAL.Common;
using IS.DaldeNia.UI.Common;
using IS.DaldeNia.UI.Common.ViewModels;
using IS.DaldeNia.UI.Exam.Views;
using Smev.Mvd;

namespace IS.DaldeNia.UI.Exam.ViewModels
{
    /// <summary>
    /// The handlers the commands of this view model name: the checks with the SMEV request, the list
    /// of logins, the exam record and the exam sheet of a category.
    /// </summary>
    public partial class ExamineeExamDataViewModel : AbstractDataViewModel<ExamineeExamView, ExamineeExam, ExamineeExamViewDAO, IExamineeExamDataView>
    {
        /// <summary>
        /// The categories that have an exam sheet, as the per-category print commands name them.
        /// </summary>
        private static readonly string[] ExamSheetCategories =
        {
            "AI", "AII", "AIII", "AIV", "Эл.пр.",
            "B (Безопасная эксплуатация)", "B (Эксплуатация машин)", "C (Безопасная эксплуатация)", "C (Эксплуатация машин)",
            "D (Безопасная эксплуатация)", "D (Эксплуатация машин)", "E (Безопасная эксплуатация)", "E (Эксплуатация машин)",
            "F (Безопасная эксплуатация)", "F (Эксплуатация машин)", "ТМ", "ПДД"
        };

        /// <summary>
        /// Проверка выбранного экзаменуемого с запросом в СМЭВ МВД: лишения, которые вернул запрос,
        /// заносятся в материалы ГИБДД, затем выполняется проверка CheckProtocol (она их учитывает);
        /// итог начинается с StartMessageWithSmev.
        /// </summary>
        private void CheckProtocolWithSMEV()
        {
            if (SelectedItem != null)
            {
                RequestDeprivationsFromSmev(new[] { SelectedItem });
            }
            CheckWithSmevMessage(CheckProtocol);
        }

        /// <summary>
        /// Проверка всех экзаменуемых протокола с запросом в СМЭВ МВД (см. CheckProtocolWithSMEV).
        /// </summary>
        private void CheckAllProtocolWithSMEV()
        {
            RequestDeprivationsFromSmev(Client.Get(CurrentExam.Id, CurrentExam.Institution_Id, CurrentExam.Institution_Guid));
            CheckWithSmevMessage(CheckAllProtocol);
        }

        /// <summary>
        /// Runs a check whose summary starts with the header that names the SMEV request too.
        /// </summary>
        private void CheckWithSmevMessage(Action check)
        {
            var startMessage = StartMessage;
            StartMessage = StartMessageWithSmev;
            try
            {
                check();
            }
            finally
            {
                StartMessage = startMessage;
            }
        }

        /// <summary>
        /// Asks the SMEV MVD service about each examinee of the rows; every deprivation it reports that
        /// the GIBDD materials do not hold yet is added to them under the examinee's name and birth date.
        /// </summary>
        private void RequestDeprivationsFromSmev(IEnumerable<ExamineeExamView> rows)
        {
            var smev = new DeprivationRequestClient(ClientOptionManager.OutputFolder);
            using (var unitOfWork = new UnitOfWork())
            {
                var examineeDao = new ExamineeDAO(unitOfWork);
                foreach (var row in rows)
                {
                    var examinee = row.Institution_Guid != null && row.InstitutionExaminee_Id != null
                        ? examineeDao.GetByInstitutionId(row.InstitutionExaminee_Id.Value, row.Institution_Guid.Value)
                        : null;
                    if (examinee == null && row.Examinee_Id != null)
                    {
                        examinee = examineeDao.GetById(row.Examinee_Id.Value);
                    }
                    if (examinee == null)
                    {
                        continue;
                    }
                    var request = new DeprivationRequest { Surname = examinee.FirstName, Firstname = examinee.Name, Middlename = examinee.LastName, BirthDate = examinee.BirthDate };
                    foreach (var deprivation in smev.GetDeprivations(request))
                    {
                        var known = unitOfWork.ExecuteQuery<long>("select count(*) from GibddDeprivationSet where upper(Surname) = upper({0}) and upper(Firstname) = upper({1})"
                            + " and upper(Middlename) is not distinct from upper({2}) and BirthDate = {3} and DeprivationDate = {4}",
                            examinee.FirstName, examinee.Name, examinee.LastName, examinee.BirthDate, deprivation.DeprivationDate).Single() > 0;
                        if (!known)
                        {
                            unitOfWork.Add(new GibddDeprivation
                            {
                                Surname = examinee.FirstName,
                                Firstname = examinee.Name,
                                Middlename = examinee.LastName,
                                BirthDate = examinee.BirthDate,
                                DeprivationDate = deprivation.DeprivationDate,
                                DeprivationEndDate = deprivation.DeprivationEndDate
                            });
                        }
                    }
                }
                unitOfWork.SaveChanges();
            }
        }

        /// <summary>
        /// Печать списка логинов: экзаменуемые протокола с логинами и паролями (пароль экзаменуемого
        /// и пароль записи экзамена).
        /// </summary>
        private void PrintLogins()
        {
            if (CurrentExam == null)
            {
                _view.ShowMessage("Не выбран протокол.", MessageBoxButton.OK, MessageBoxImage.Warning);
                return;
            }
            object excel = ExcelHelper.OpenWorkbook();
            var book = ExcelHelper.GetXlc(PrintTypeConsts.PrintExamineeLogins, ref excel);
            if (book == null)
            {
                _view.ShowMessage("Не найден шаблон " + PrintTypeConsts.PrintExamineeLogins, MessageBoxButton.OK, MessageBoxImage.Warning);
                return;
            }
            var sheet = ExcelHelper.GetSheet(book, 1);
            long number;
            var protocolNumber = CurrentExam.Institution_Id == null && long.TryParse(CurrentExam.ProtocolNumber, out number)
                ? (number % 100000).ToString()
                : CurrentExam.ProtocolNumber;
            ExcelHelper.SetCell(sheet, 2, 1, string.Format("Протокол № {0} от {1:dd.MM.yyyy}", protocolNumber, CurrentExam.ProtocolDate));
            var rows = DataCollection.OfType<ExamineeExamView>().ToList();
            var values = new object[rows.Count, 6];
            for (var i = 0; i < rows.Count; i++)
            {
                var examinee = rows[i].Examinee_Id != null ? GetDAO<ExamineeDAO>().GetById(rows[i].Examinee_Id.Value) : null;
                values[i, 0] = i + 1;
                values[i, 1] = string.Format("{0} {1} {2}", rows[i].ExamineeFirstName, rows[i].ExamineeName, rows[i].ExamineeLastName).Trim();
                values[i, 2] = string.Format("{0:dd.MM.yyyy}", rows[i].ExamineeBirthDate);
                values[i, 3] = examinee?.Login;
                values[i, 4] = examinee?.Password;
                values[i, 5] = rows[i].ExamineePassword;
            }
            if (rows.Count > 0)
            {
                ExcelHelper.SetCellValues(sheet, 5, 1, values);
            }
            ExcelHelper.MakeTableAtRange(sheet, 4, 1, rows.Count + 4, 6, true);
            ExcelHelper.ReleaseExcel(excel, book);
        }

        /// <summary>
        /// Печать экзаменационной записи: экзаменационные листы выбранной записи по всем её
        /// категориям, у которых есть лист.
        /// </summary>
        private void PrintExamineeExam()
        {
            if (SelectedItem == null)
            {
                _view.ShowMessage("Не выбрана запись прохождения экзамена", MessageBoxButton.OK, MessageBoxImage.Exclamation);
                return;
            }
            var categories = ExamSheetCategories.Where(category => CheckExamineeHasExam(SelectedItem.TypeExamNames, category)).ToList();
            if (categories.Count == 0)
            {
                _view.ShowMessage("По данной записи не проводилось экзаменов с экзаменационным листом", MessageBoxButton.OK, MessageBoxImage.Exclamation);
                return;
            }
            foreach (var category in categories)
            {
                PrintExamSheet(category);
            }
        }

        /// <summary>
        /// The exam sheet of the selected record in <paramref name="category"/>, through the report
        /// manager's copy of the job, the fuller one (it also has region 50's new AIII sheet): the record
        /// with its protocol, examinee and exam rows.
        /// </summary>
        private void PrintExamSheet(string category)
        {
            var report = new ExamineeExamViewForReport
            {
                ExamineeFirstName = SelectedItem.ExamineeFirstName,
                ExamineeName = SelectedItem.ExamineeName,
                ExamineeLastName = SelectedItem.ExamineeLastName,
                ExamineeBirthDate = SelectedItem.ExamineeBirthDate,
                ExamineeExamIds = SelectedItem.ExamineeExamIds,
                Exam_Id = SelectedItem.Exam_Id,
                InstitutionExam_Id = SelectedItem.InstitutionExam_Id,
                Institution_Guid = SelectedItem.Institution_Guid,
                ExamineeExams = (SelectedItem.ExamineeExamIds ?? string.Empty).Split(',')
                    .Select(id => { long value; return long.TryParse(id, out value) ? GetDAO<ExamineeExamDAO>().GetById(value) : null; })
                    .Where(row => row != null).ToList()
            };
            if (SelectedItem.Exam_Id != null)
            {
                report.Exam = GetDAO<ExamDAO>().GetById(SelectedItem.Exam_Id.Value);
            }
            else if (SelectedItem.InstitutionExam_Id != null && SelectedItem.Institution_Guid != null)
            {
                report.Exam = GetDAO<ExamDAO>().GetByInstitutionId(SelectedItem.InstitutionExam_Id.Value, SelectedItem.Institution_Guid.Value);
            }
            if (SelectedItem.Examinee_Id != null)
            {
                report.Examinee = GetDAO<ExamineeDAO>().GetById(SelectedItem.Examinee_Id.Value);
            }
            else if (SelectedItem.InstitutionExaminee_Id != null && SelectedItem.Institution_Guid != null)
            {
                report.Examinee = GetDAO<ExamineeDAO>().GetByInstitutionId(SelectedItem.InstitutionExaminee_Id.Value, SelectedItem.Institution_Guid.Value);
            }
            ExamProtocolReportManager.PrintExamineeExamByCategory(category, Current.RegionCode, ClientOptionManager.TemplatesType, report);
        }
    }
}
