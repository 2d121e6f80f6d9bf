using TalraLio.Client.API.Data.Model;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;

namespace TalraLio.Client.API.Data.Repositories
{
    /// <summary>
    /// Data access for one entity type.
    /// </summary>
    public interface IRepository<T> where T : class
    {
        IQueryable<T> GetAll();
        /// <summary>
        /// Key values are passed in key order.
        /// </summary>
        T GetById(params object[] id);
        void Add(T entity);
        void Add(IEnumerable<T> entities);
        void AddOrUpdate(T entity);
        /// <summary>
        /// Adds an entity again that was removed or detached.
        /// </summary>
        void Readd(T entity);
        void LoadReference(T entity, params Expression<Func<T, object>>[] references);
        void LoadCollection<TCollection>(T entity, params Expression<Func<T, ICollection<TCollection>>>[] references) where TCollection : class;
        void Delete(T entity);
        void DeleteAll(IEnumerable<T> entity);
        void Update(T entity);
        bool Any();
        /// <summary>
        /// Needed when automatic change detection is off.
        /// </summary>
        void DetectChanges();

        /// <summary>
        /// Used to notify the repository that a tracked model has been updated.
        /// </summary>
        /// <param name="oldModel">The model before the update.</param>
        /// <param name="newModel">The model after the update.</param>
        void ModelUpdated(T oldModel, T newModel);
    }
}
