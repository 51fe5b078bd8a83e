/*
 * Declares an Examinee edit form that adds nothing to its generic base form.
 */
namespace IS.DaldeNia.UI.Exam.WinForms
{
    using IS.DaldeNia.Core.Data;
    using IS.DaldeNia.UI.Common.WinForms;

    public class FakeExamineeEditWinForm : AbstractEditWinForm<Examinee>
    {
        /// <summary>
        /// Only the base class's parameterless constructor does any setup.
        /// </summary>
        public FakeExamineeEditWinForm()
        {
        }
    }
}
