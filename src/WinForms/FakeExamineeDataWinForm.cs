/*
 * Binds the generic data form base to ExamineeView and adds no behavior of its own.
 */
using IS.DaldeNia.Core.Data;
using IS.DaldeNia.UI.Common.WinForms;

namespace IS.DaldeNia.UI.Exam.WinForms
{
    public class FakeExamineeDataWinForm : AbstractDataWinForm<ExamineeView>
    {
        /// <summary>
        /// Only forwards to the base constructor.
        /// </summary>
        public FakeExamineeDataWinForm()
            : base()
        {
        }
    }
}
