using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using IS.DaldeNia.UI.Common.ViewModels.Controls;

namespace IS.DaldeNia.UI.Common.ViewModels
{
    /// <summary>
    /// A list view model as its form sees it: the rows and the toolbar.
    /// </summary>
    public interface IDataViewModel : INotifyPropertyChanged
    {
        RangeListCollectionView DataCollection { get; }
        ObservableCollection<BarModel> Bars { get; }

        /// <summary>
        /// Reloads the rows.
        /// </summary>
        MyCommand RefreshCommand { get; }

        /// <summary>
        /// Builds the toolbar unless the view model already has.
        /// </summary>
        void BuildToolBar();

        /// <summary>
        /// The toolbar was rebuilt; the form shows it again.
        /// </summary>
        event EventHandler ToolbarCreated;
    }
}
