using System.Collections;
using System.Windows.Data;

namespace IS.DaldeNia.UI.Common.ViewModels
{
    /// <summary>
    /// A collection view whose whole content can be replaced at once.
    /// </summary>
    public class RangeListCollectionView : ListCollectionView
    {
        public RangeListCollectionView(IList list) : base(list)
        {
        }

        public void Refresh(IEnumerable items)
        {
            var list = (IList)SourceCollection;
            list.Clear();
            foreach (var item in items)
            {
                list.Add(item);
            }
            Refresh();
        }
    }
}
