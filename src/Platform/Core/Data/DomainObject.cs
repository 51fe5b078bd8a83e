using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace IS.DaldeNia.Platform.Core.Data
{
    /// <summary>
    /// Resolves a referenced entity by its Id for the unit of work that loaded or attached an entity.
    /// </summary>
    public interface IEntityResolver
    {
        DomainObject Find(Type type, long id);

        /// <summary>
        /// The entities of type <paramref name="type"/> whose column <paramref name="column"/> holds <paramref name="id"/>.
        /// </summary>
        IEnumerable<DomainObject> FindBy(Type type, string column, long id);
    }

    /// <summary>
    /// Base of every entity and view row: an Id, change notification for the bound forms, and
    /// navigation properties resolved through their _Id columns by the unit of work that holds the entity.
    /// </summary>
    public abstract class DomainObject : INotifyPropertyChanged
    {
        private readonly Dictionary<string, object> _values = new Dictionary<string, object>();

        public long Id
        {
            get { return Get<long>(); }
            set { Set(value); }
        }

        /// <summary>
        /// The unit of work that tracks this entity, null while it is detached.
        /// </summary>
        [Browsable(false)]
        public IEntityResolver Context { get; set; }

        public event PropertyChangedEventHandler PropertyChanged;

        protected T Get<T>([CallerMemberName] string name = null)
        {
            object value;
            return _values.TryGetValue(name, out value) && value is T ? (T)value : default(T);
        }

        protected void Set<T>(T value, [CallerMemberName] string name = null)
        {
            object old;
            if (_values.TryGetValue(name, out old) && Equals(old, value))
            {
                return;
            }
            _values[name] = value;
            OnPropertyChanged(name);
        }

        /// <summary>
        /// The entity that <paramref name="id"/> points to: the one assigned to the property, else the one
        /// the unit of work finds by Id.
        /// </summary>
        protected T GetReference<T>(long? id, [CallerMemberName] string name = null) where T : DomainObject
        {
            var reference = Get<T>(name);
            if (reference != null && (reference.Id == 0 || reference.Id == id))
            {
                return reference;
            }
            if (id == null || id == 0 || Context == null)
            {
                return null;
            }
            reference = (T)Context.Find(typeof(T), id.Value);
            _values[name] = reference;
            return reference;
        }

        /// <summary>
        /// The entities of type T that point to this one through their <paramref name="foreignKey"/> column: the
        /// collection assigned to the property, else the one the unit of work loads (empty for a new entity).
        /// Entities added to it are saved by whoever adds them to the unit of work.
        /// </summary>
        protected ICollection<T> GetCollection<T>(string foreignKey, [CallerMemberName] string name = null) where T : DomainObject
        {
            var collection = Get<ICollection<T>>(name);
            if (collection == null)
            {
                collection = new List<T>();
                if (Id != 0 && Context != null)
                {
                    foreach (var item in Context.FindBy(typeof(T), foreignKey, Id))
                    {
                        collection.Add((T)item);
                    }
                }
                _values[name] = collection;
            }
            return collection;
        }

        protected void SetReference<T>(T value, [CallerMemberName] string name = null) where T : DomainObject
        {
            _values[name] = value;
            OnPropertyChanged(name);
        }

        /// <summary>
        /// The entity assigned to a navigation property, without loading it.
        /// </summary>
        public DomainObject GetAssignedReference(string name)
        {
            object value;
            return _values.TryGetValue(name, out value) ? value as DomainObject : null;
        }

        /// <summary>
        /// The items of a collection property that has been read or assigned, without loading it.
        /// </summary>
        public IEnumerable<DomainObject> GetAssignedCollection(string name)
        {
            object value;
            return _values.TryGetValue(name, out value) && value is System.Collections.IEnumerable
                ? ((System.Collections.IEnumerable)value).OfType<DomainObject>()
                : Enumerable.Empty<DomainObject>();
        }

        protected void OnPropertyChanged(string name)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }
    }
}
