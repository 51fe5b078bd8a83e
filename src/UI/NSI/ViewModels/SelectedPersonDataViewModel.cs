/*
 * A picker list of persons narrowed by a surname text, loaded from PersonViewDAO. The list reloads
 * on each Surname change and on the Refresh command. The toolbar holding that command is built
 * once, on demand.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using IS.DaldeNia.DAL.Common;
using IS.DaldeNia.DAL.NSI;
using IS.DaldeNia.Platform.Core.Data;
using IS.DaldeNia.UI.Common.ViewModels;
using IS.DaldeNia.UI.Common.ViewModels.Controls;

namespace IS.DaldeNia.UI.NSI.ViewModels
{
    /// <summary>
    /// The person register to pick a person from, narrowed by the beginning of the surname.
    /// </summary>
    public class SelectedPersonDataViewModel : BaseViewModel, IDataViewModel
    {
        /// <summary>
        /// The constructor sets this without loading anything, so the list stays empty until
        /// Surname is set or Refresh runs.
        /// </summary>
        private string _surname;

        public SelectedPersonDataViewModel(string surname)
        {
            _surname = surname;
            // This view object is never replaced; each reload hands it to CollectionHelper.Refresh
            // together with the new rows.
            DataCollection = new RangeListCollectionView(new List<PersonView>());
            Bars = new ObservableCollection<BarModel>();
            RefreshCommand = new MyCommand(RefreshCollection, true)
            {
                Caption = "Обновить",
                LargeGlyph = BarIconHelper.GetGlyph("Images/Refresh_32x32.png"),
                SmallGlyph = BarIconHelper.GetGlyph("Images/Refresh_16x16.png")
            };
        }

        public event EventHandler ToolbarCreated;

        public RangeListCollectionView DataCollection { get; private set; }

        public ObservableCollection<BarModel> Bars { get; private set; }

        public MyCommand RefreshCommand { get; private set; }

        /// <summary>
        /// Setting the beginning of the surname reloads the list.
        /// </summary>
        public string Surname
        {
            get { return _surname; }
            set
            {
                _surname = value;
                // The change is announced before the reload, so bound controls see the new text
                // first.
                OnPropertyChanged(() => Surname);
                RefreshCollection();
            }
        }

        public void BuildToolBar()
        {
            // The guard makes repeated calls harmless: the bar is added and ToolbarCreated is
            // raised only on the first call.
            if (Bars.Count == 0)
            {
                var bar = new BarModel();
                bar.Commands.Add(RefreshCommand);
                Bars.Add(bar);
                ToolbarCreated?.Invoke(this, EventArgs.Empty);
            }
        }

        private void RefreshCollection()
        {
            // Each reload opens its own unit of work and disposes it once the rows are read.
            using (var unitOfWork = new UnitOfWork())
            {
                // The current item is passed along with the new rows; a current item that is not a
                // PersonView passes null.
                CollectionHelper.Refresh(DataCollection, new PersonViewDAO(unitOfWork).GetBySurname(_surname), DataCollection.CurrentItem as PersonView);
            }
        }
    }
}
