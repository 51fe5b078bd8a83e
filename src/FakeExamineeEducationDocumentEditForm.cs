/*
 * An edit form for an examinee education document whose constructor adds nothing to the base edit
 * form.
 */
using System.Windows.Forms;
using IS.DaldeNia.Core.Data;
using IS.DaldeNia.UI.Common.WinForms;

public class FakeExamineeEducationDocumentEditForm : AbstractEditWinForm<ExamineeEducationDocument>
{
    public FakeExamineeEducationDocumentEditForm()
    {
    }
}
