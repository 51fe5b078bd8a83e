using System.Collections.Generic;
using System.Linq;
using IS.DaldeNia.Platform.Core.Data;

namespace IS.DaldeNia.DAL.Common
{
    /// <summary>
    /// Data access for one entity type over a unit of work: what it reads is tracked by that unit of
    /// work, and what it creates or deletes is written by its next SaveChanges.
    /// </summary>
    public abstract class AbstractDAO<T> where T : DomainObject, new()
    {
        protected AbstractDAO(UnitOfWork unitOfWork)
        {
            UnitOfWork = unitOfWork;
        }

        protected UnitOfWork UnitOfWork { get; private set; }

        public virtual List<T> GetAll()
        {
            return UnitOfWork.DbSet<T>().ToList();
        }

        /// <summary>
        /// The entity with this Id, or null when there is none.
        /// </summary>
        public T GetById(long id)
        {
            return (T)UnitOfWork.Find(typeof(T), id);
        }

        /// <summary>
        /// A new entity, already added to the unit of work.
        /// </summary>
        public virtual T Create()
        {
            var entity = new T();
            Add(entity);
            return entity;
        }

        public void Add(T entity)
        {
            UnitOfWork.Add(entity);
        }

        public void Delete(long id)
        {
            var entity = GetById(id);
            if (entity != null)
            {
                UnitOfWork.Remove(entity);
            }
        }
    }
}
