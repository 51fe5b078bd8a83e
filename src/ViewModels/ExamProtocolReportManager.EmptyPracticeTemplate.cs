// This manager provides Reports implementation

using System;
using IS.DaldeNia.UI.Common.ViewModels;
using IS.DaldeNia.Core.Data;
using Microsoft.Office.Interop.Excel;



namespace IS.DaldeNia.UI.Exam.ViewModels
{
    public partial class ExamProtocolReportManager
    {

        /// <summary>
        /// Fills the first sheet of the empty practice template workbook with the examinee's full
        /// and short name, the shortened exam type names and the inspector's short name, then
        /// releases the Excel objects.
        /// </summary>
        public static void PrintEmptyPracticeTemplateReport(
            ExamineeExamView examineeExamView,
            Core.Data.Exam exam,
            string templatesType)
        {
            object excelApp = null;
            object workbook = null;
            object worksheet = null;
            excelApp = ExcelHelper.OpenWorkbook();
            if (excelApp != null)
            {
                Application app = (Application)excelApp;
                XlReferenceStyle value = app.ReferenceStyle;
            }
            //Печать Пустого Практическрого Протокола
            workbook =
                ExcelHelper.GetXlc(IS.DaldeNia.Core.Data.Consts.PrintTypeConsts.PrintEmptyPracticeTemplate, ref excelApp, true);

            // Template type "2" with no workbook loaded stops here: an exception when
            // ExcelHelper.IsService is set, otherwise a silent return with nothing printed.
            if ((templatesType == "2") && (workbook == null))
            {
                if (ExcelHelper.IsService)
                    throw new Exception("Включена печать в Open Office. Не удалось загрузить шаблон!");
                else
                    return;
            }
            worksheet = ExcelHelper.GetSheet(workbook, 1);
            // Empty or null name parts become empty strings but keep their separating spaces, so
            // parts "A", null, "C" give "A  C".
            string examineeFullName = string.Format("{0} {1} {2}",
               !string.IsNullOrEmpty(examineeExamView.ExamineeFirstName) ? examineeExamView.ExamineeFirstName : "",
               !string.IsNullOrEmpty(examineeExamView.ExamineeName) ? examineeExamView.ExamineeName : "",
               !string.IsNullOrEmpty(examineeExamView.ExamineeLastName) ? examineeExamView.ExamineeLastName : "");

            // Surname followed by the initials of the other two parts with no space between the
            // initials, e.g. "A", "Bb", "Cc" gives "A B.C.".
            string examineeShortFio = string.Format("{0}{1}{2}",
                !string.IsNullOrEmpty(examineeExamView.ExamineeFirstName) ? examineeExamView.ExamineeFirstName + " " : "",
                !string.IsNullOrEmpty(examineeExamView.ExamineeName) ? examineeExamView.ExamineeName[0] + "." : "",
                !string.IsNullOrEmpty(examineeExamView.ExamineeLastName) ? examineeExamView.ExamineeLastName[0] + "." : "");

            string inspectorName = "";

            string examTypeShortNames = "";

            // The inspector name stays empty when there is no exam or no inspector name.
            if (exam != null &&
                !string.IsNullOrEmpty(exam.InspectorFIO))
            {
                // Split on spaces, dropping empty parts; a count other than three falls back to
                // the full name.
                string[] inspectorFioParts = exam.InspectorFIO.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                if (inspectorFioParts.Length == 3)
                {
                    // Three parts become surname plus initials, e.g. "A B C" gives "A B. C.".
                    inspectorName = string.Format("{0} {1}. {2}.", inspectorFioParts[0], inspectorFioParts[1][0], inspectorFioParts[2][0]);
                }
                else
                {
                    // Names with fewer or more than three parts are used unchanged, spacing
                    // included.
                    inspectorName = exam.InspectorFIO;
                }
            }
            // Both long exam type labels are shortened wherever they occur, so a list of several
            // types is shortened throughout.
            if (!string.IsNullOrEmpty(examineeExamView.TypeExamNames))
            {
                examTypeShortNames = examineeExamView.TypeExamNames
                    .Replace("(Безопасная эксплуатация)","(БЭ)")
                    .Replace("(Эксплуатация машин)", "(ЭМ)");
            }

            // The full name and the exam types go to cells (8,8) and (10,8), and the short names
            // go to cells (8,25) and (10,25).
            ExcelHelper.SetCell(worksheet, 8, 8, 
                examineeFullName);
            
            ExcelHelper.SetCell(worksheet, 10, 8, 
                examTypeShortNames);

            ExcelHelper.SetCell(worksheet, 8, 25, 
                examineeShortFio);
            
            ExcelHelper.SetCell(worksheet, 10, 25, 
                inspectorName);

            // Called last, after all four cells are written, so the workbook is released only once
            // it is filled.
            ExcelHelper.ReleaseExcel(excelApp, workbook, null, null);
        }
    }
}
