using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraBars.Ribbon;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using IS.DaldeNia.BLL.Exam;
using IS.DaldeNia.Core.Data;
using IS.DaldeNia.UI.Common.Adapters;
using IS.DaldeNia.UI.Common.Common;
using IS.DaldeNia.UI.Common.Controls;
using IS.DaldeNia.UI.Common.Extensions;
using IS.DaldeNia.UI.Common.WinForms;

/// <summary>
/// Empty edit form bound to ExamineeEducationDocument; it adds nothing to AbstractEditWinForm, so
/// all editing behaviour comes from the base class.
/// </summary>
public class FakeExamineeEducationDocumentEditForm : AbstractEditWinForm<ExamineeEducationDocument>
{
    public FakeExamineeEducationDocumentEditForm()
    {
    }
}
