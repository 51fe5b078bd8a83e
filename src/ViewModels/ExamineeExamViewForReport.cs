/*
 * Extends ExamineeExamView with settable exam, examinee and examinee-exam collection properties,
 * so one object can carry all three into a report.
 */
using IS.DaldeNia.Core.Data;
using System.Collections.Generic;

namespace IS.DaldeNia.UI.Exam.ViewModels
{
    public class ExamineeExamViewForReport : ExamineeExamView
    {
        public Core.Data.Exam Exam { get; set; }
        public Core.Data.Examinee Examinee { get; set; }
        public ICollection<ExamineeExam> ExamineeExams { get; set; }

        public ExamineeExamViewForReport()
        {
        }
    }
}
