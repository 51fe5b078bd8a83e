/*
 * Defines a form class that specializes the generic AbstractDataWinForm for ExamView and adds no
 * members or behavior of its own.
 */
namespace IS.DaldeNia.UI.Exam.WinForms
{
    using DevExpress.XtraLayout;
    using DevExpress.XtraLayout.Utils;
    using IS.DaldeNia.Core.Data;
    using IS.DaldeNia.Platform.Common;
    using IS.DaldeNia.UI.Common.WinForms;

    /// <summary>
    /// Форма ввода данных об экзамене
    /// </summary>
    public class FakeExamDataWinForm : AbstractDataWinForm<ExamView>
    {
        /// <summary>
        /// The body is empty, but C# still runs the parameterless base constructor first, so all
        /// setup comes from AbstractDataWinForm.
        /// </summary>
        public FakeExamDataWinForm()
        {
        }
    }    
}
