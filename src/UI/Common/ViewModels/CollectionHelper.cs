using System.Collections;
using System.Linq;
using IS.DaldeNia.Platform.Core.Data;

namespace IS.DaldeNia.UI.Common.ViewModels
{
    public static class CollectionHelper
    {
        /// <summary>
        /// Replaces the content of the collection and makes the row with <paramref name="selectItem"/>'s
        /// Id current; without one, the first row.
        /// </summary>
        public static void Refresh(RangeListCollectionView collection, IEnumerable items, DomainObject selectItem = null)
        {
            collection.Refresh(items);
            var selected = selectItem == null ? null : collection.OfType<DomainObject>().FirstOrDefault(item => item.Id == selectItem.Id);
            if (!collection.MoveCurrentTo(selected))
            {
                collection.MoveCurrentToFirst();
            }
        }
    }
}
