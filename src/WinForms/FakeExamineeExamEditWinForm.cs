/*
 * Declares an edit form for ExamineeExamView that adds nothing to AbstractEditWinForm; its
 * constructor is empty.
 */
using IS.DaldeNia.Core.Data;
using IS.DaldeNia.UI.Common.WinForms;

namespace IS.DaldeNia.UI.Exam.WinForms
{
    public class FakeExamineeExamEditWinForm: AbstractEditWinForm<ExamineeExamView>
    {
        public FakeExamineeExamEditWinForm()
        {
        }
    }
}
