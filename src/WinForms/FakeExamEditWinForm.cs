/*
 * Exam edit form that adds nothing to the generic base edit form's behaviour.
 */
using IS.DaldeNia.Core.Data;


namespace IS.DaldeNia.UI.Exam.WinForms
{
    public class FakeExamEditWinForm: Common.WinForms.AbstractEditWinForm<Core.Data.Exam>
    {
        public FakeExamEditWinForm()
        {
        }
    }
}
