/*
 * Declares an edit form over CommonCertificateOperation that adds no members or behavior of its
 * own to the base form.
 */
using DevExpress.XtraEditors;
using IS.DaldeNia.Core.Data;
using IS.DaldeNia.UI.Common.WinForms;
using IS.DaldeNia.UI.EPGU.WinForms;

namespace IS.DaldeNia.UI.Exam.WinForms
{
    public class FakeCertificateOnGroupExamineeDataWinForm : AbstractEditWinForm<CommonCertificateOperation> {
        /// <summary>
        /// The body is empty, so all setup comes from the base constructor, which runs first.
        /// </summary>
        public FakeCertificateOnGroupExamineeDataWinForm() {

        }
    }
}
