using System;
using System.Collections.Generic;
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

        protected void OnPropertyChanged(string name)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }
    }
}
