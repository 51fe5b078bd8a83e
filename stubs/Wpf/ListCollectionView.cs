// Stand-in for WPF's System.Windows.Data.ListCollectionView (PresentationFramework), which Mono lacks:
// a filtered view over a list with a current item, which WinForms can bind as an IList.
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;

namespace System.Windows.Data
{
    /// <summary>
    /// A filtered, read-only view over a list with a current item. Refresh copies the filter's
    /// matches into _items, which Count, the indexer and enumeration read, and then keeps or resets
    /// the current position.
    /// </summary>
    public class ListCollectionView : IList, ITypedList, INotifyCollectionChanged
    {
        private readonly IList _source;
        private List<object> _items = new List<object>();
        private Predicate<object> _filter;

        public ListCollectionView(IList list)
        {
            _source = list;
            Refresh();
        }

        public event NotifyCollectionChangedEventHandler CollectionChanged;
        public event EventHandler CurrentChanged;

        public IEnumerable SourceCollection
        {
            get { return _source; }
        }

        public Predicate<object> Filter
        {
            get { return _filter; }
            set { _filter = value; Refresh(); }
        }

        public object CurrentItem
        {
            get { return CurrentPosition >= 0 && CurrentPosition < _items.Count ? _items[CurrentPosition] : null; }
        }

        public int CurrentPosition { get; private set; } = -1;

        public int Count
        {
            get { return _items.Count; }
        }

        /// <summary>
        /// Reads the source list again through the filter; the current item stays if it is still there.
        /// </summary>
        public void Refresh()
        {
            var current = CurrentItem;
            // This stub reads the source only on Refresh, whereas WPF's view also follows a source
            // that raises CollectionChanged by itself.
            _items = _source.Cast<object>().Where(item => _filter == null || _filter(item)).ToList();
            CollectionChanged?.Invoke(this, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
            if (!MoveCurrentTo(current))
            {
                MoveCurrentToFirst();
            }
        }

        public bool MoveCurrentTo(object item)
        {
            return MoveCurrentToPosition(item == null ? -1 : _items.IndexOf(item));
        }

        public bool MoveCurrentToFirst()
        {
            return MoveCurrentToPosition(_items.Count > 0 ? 0 : -1);
        }

        public bool MoveCurrentToPosition(int position)
        {
            // This stub returns false below -1 or past the last item, whereas WPF throws
            // ArgumentOutOfRangeException below -1 or above Count.
            if (position < -1 || position >= _items.Count)
            {
                return false;
            }
            if (position != CurrentPosition)
            {
                CurrentPosition = position;
                CurrentChanged?.Invoke(this, EventArgs.Empty);
            }
            return position >= 0;
        }

        public IEnumerator GetEnumerator()
        {
            return _items.GetEnumerator();
        }

        public object this[int index]
        {
            get { return _items[index]; }
            set { throw new NotSupportedException(); }
        }

        public bool Contains(object value)
        {
            return _items.Contains(value);
        }

        public int IndexOf(object value)
        {
            return _items.IndexOf(value);
        }

        public void CopyTo(Array array, int index)
        {
            ((ICollection)_items).CopyTo(array, index);
        }

        /// <summary>
        /// The bindable properties of the source list's item type, so a grid has its columns even while
        /// the list is empty.
        /// </summary>
        public PropertyDescriptorCollection GetItemProperties(PropertyDescriptor[] listAccessors)
        {
            var type = _source.GetType().GetInterfaces().Concat(new[] { _source.GetType() })
                .Where(t => t.IsGenericType && t.GetGenericTypeDefinition() == typeof(IList<>))
                .Select(t => t.GetGenericArguments()[0]).FirstOrDefault();
            return type == null ? new PropertyDescriptorCollection(null) : TypeDescriptor.GetProperties(type);
        }

        public string GetListName(PropertyDescriptor[] listAccessors)
        {
            return string.Empty;
        }

        bool IList.IsReadOnly { get { return true; } }
        bool IList.IsFixedSize { get { return false; } }
        object ICollection.SyncRoot { get { return this; } }
        bool ICollection.IsSynchronized { get { return false; } }
        int IList.Add(object value) { throw new NotSupportedException(); }
        void IList.Clear() { throw new NotSupportedException(); }
        void IList.Insert(int index, object value) { throw new NotSupportedException(); }
        void IList.Remove(object value) { throw new NotSupportedException(); }
        void IList.RemoveAt(int index) { throw new NotSupportedException(); }
    }
}
