/*
 * Declares a form bound to ExamRegisterData that adds no members, so all its behavior comes from
 * the generic base form.
 */
using System.Windows.Forms;
using DevExpress.XtraEditors;
using IS.DaldeNia.Core.Data;
using IS.DaldeNia.Core.Data.Domain.Exam;
using IS.DaldeNia.UI.Common.WinForms;


namespace IS.DaldeNia.UI.Exam.WinForms
{
    public class FakeRegisterExamineeExamDataWinForm : AbstractDataWinForm<ExamRegisterData>
    {
        /// <summary>
        /// The empty body adds no setup, so only the base form's parameterless constructor runs.
        /// </summary>
        public FakeRegisterExamineeExamDataWinForm()
        {
        }
    }
}
