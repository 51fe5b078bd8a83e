/*
 * Edit form for Exam_User records; it inherits all behavior from its generic base form.
 */
#region

using IS.DaldeNia.Core.Data;
using IS.DaldeNia.UI.Common.WinForms;

#endregion

namespace IS.DaldeNia.UI.Exam.WinForms
{
    public class FakeExamUserEditWinForm : AbstractEditWinForm<Exam_User>
    {
        /// <summary>
        /// Adds no setup and implicitly runs the base class's parameterless constructor.
        /// </summary>
        public FakeExamUserEditWinForm()
        {
        }
    }
}
