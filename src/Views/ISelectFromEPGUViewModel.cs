/*
 * Edit view contract with a get-only list of EPGUListBoxItem; the getter blocks reassignment, not
 * edits to the list.
 */
using System.Collections.Generic;
using IS.DaldeNia.UI.Common.ViewModels;
using IS.DaldeNia.UI.Common.Views;

namespace IS.DaldeNia.UI.Exam.Views
{
    public interface ISelectFromEPGUViewModel : IEditView
    {
        /// <summary>
        /// Видимые строки в ГРИД
        /// </summary>
        List<EPGUListBoxItem> VisibleRows{get;}
    }
}
