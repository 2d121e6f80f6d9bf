/*
 * Generic Entity Framework repository over one set of an IDbContext. Each public write calls a
 * protected Internal hook, which subclasses replace, and then reports the change to
 * ITransactionalUpdate as added, removed or updated, so events are raised whatever storage the
 * hook uses. Update, Readd and AddOrUpdate first look up the tracked copy by key and detach it, so
 * the incoming instance can be attached in its place. Nothing is written to the database here;
 * tracked changes persist when the owning unit of work saves.
 */
namespace TalraLio.Client.API.Data.Repositories
{
    using System;
    using System.Collections.Generic;
    using System.Data.Entity;
    using System.Linq;
    using System.Linq.Expressions;
    using Entity;
    using Events;
    using Model;

    internal class Repository<T> : IRepository<T> where T : class, IModel
    {
        protected readonly IDbContext _context;
        protected readonly ITransactionalUpdate _transactionalUpdate;
        protected readonly IDbSet<T> _dbset;
        
        public Repository(IDbContext context, ITransactionalUpdate transactionalUpdate)
        {
            if (context == null)
            {
                throw new ArgumentNullException("context");
            }
            if (transactionalUpdate == null)
            {
                throw new ArgumentNullException("transactionalUpdate");
            }

            _context = context;
            _transactionalUpdate = transactionalUpdate;
            _dbset = context.GetSet<T>();
        }

        public void DetectChanges()
        {
            _context.DetectChanges();
        }

        public void ModelUpdated(T oldModel, T newModel)
        { 
            _transactionalUpdate.ModelUpdated<T>(oldModel, newModel);
        }

        public virtual IQueryable<T> GetAll()
        {
            return _dbset;
        }

        /// <summary>
        /// Reads the set from the context on each call and returns null if the context has none.
        /// Find takes the key values in key order and checks tracked entities before querying.
        /// </summary>
        public T GetById(params object[] id)
        {
            var dbSet = _context.GetSet<T>();
            if (dbSet == null)
            {
                return null;
            }

            return dbSet.Find(id);
        }

        /// <summary>
        /// Attaching first lets the context load each named navigation reference into this
        /// instance; passing no expressions loads nothing.
        /// </summary>
        public virtual void LoadReference(T entity, params Expression<Func<T, object>>[] references)
        {
            //reset lazy loaded properties
            _dbset.Attach(entity);
            var dbsetEntity = _context.Entry<T>(entity);

            foreach (var reference in references)
            {
                dbsetEntity.Reference(reference).Load();
            }
        }

        public virtual void LoadCollection<TCollection>(T entity, params Expression<Func<T, ICollection<TCollection>>>[] references) where TCollection : class
        {
            //reset lazy loaded properties
            _dbset.Attach(entity);
            var dbsetEntity = _context.Entry<T>(entity);

            foreach (var reference in references)
            {
                dbsetEntity.Collection(reference).Load();
            }
        }

        public virtual void Add(T entity)
        {
            AddInternal(entity);

            _transactionalUpdate.ModelAdded<T>(entity);
        }
        
        /// <summary>
        /// Each entity goes through Add, so each raises its own ModelAdded.
        /// </summary>
        public virtual void Add(IEnumerable<T> entities)
        {
            foreach (var entity in entities)
            {
                Add(entity);
            }
        }

        /// <summary>
        /// ModelRemoved is reported even when DeleteInternal found nothing to remove.
        /// </summary>
        public virtual void Delete(T entity)
        {
            DeleteInternal(entity);

            _transactionalUpdate.ModelRemoved<T>(entity);
        }
        
        public virtual void DeleteAll(IEnumerable<T> entities)
        {
            foreach (var entity in entities)
            {
                Delete(entity);
            }
        }

        public virtual void Update(T entity)
        {
            // find if entity exists to detach and update
            var existingEntity = GetById(entity.GetKey());
            DetachAndUpdate(entity, existingEntity);
        }

        public virtual void Readd(T entity)
        {
            // find if entity exists to detach and update
            var existingEntity = GetById(entity.GetKey());
            DetachAndReadd(entity, existingEntity);
        }

        /// <summary>
        /// On an absent key this adds and reports ModelAdded; on a present key it detaches the
        /// stored copy and reports ModelUpdated with both.
        /// </summary>
        public virtual void AddOrUpdate(T entity)
        {
            var existingEntity = GetById(entity.GetKey());
            if (existingEntity == null)
            {
                Add(entity);
            }
            else
            {
                DetachAndUpdate(entity, existingEntity);
            }
        }

        /// <summary>
        /// The stored copy is detached first because the context tracks one instance per key, and
        /// attaching the incoming entity alongside it would fail. When nothing was stored,
        /// ModelUpdated receives null as the old model.
        /// </summary>
        private void DetachAndUpdate(T entity, T existingEntity)
        {
            if (existingEntity != null)
            {
                _context.SetState(existingEntity, EntityState.Detached);
            }

            UpdateInternal(entity);

            _transactionalUpdate.ModelUpdated<T>(existingEntity, entity);
        }

        public void DetachAndReadd(T entity, T existingEntity)
        {
            if (existingEntity != null)
            {
                _context.SetState(existingEntity, EntityState.Detached);
            }

            ReaddInternal(entity);

            _transactionalUpdate.ModelUpdated<T>(existingEntity, entity);
        }

        protected virtual void AddInternal(T entity)
        {
            _dbset.Add(entity);
        }

        protected virtual void DeleteInternal(T entity)
        {
            var existingEntity = GetById(entity.GetKey());
            if (existingEntity != null)
            {
                _dbset.Remove(existingEntity);
            }
        }

        /// <summary>
        /// Attaching and marking Modified makes SaveChanges write every mapped column of the
        /// entity, not only the changed ones.
        /// </summary>
        protected virtual void UpdateInternal(T entity)
        {
            _dbset.Attach(entity);
            _context.SetState(entity, EntityState.Modified);
        }

        /// <summary>
        /// Calling Add and then setting Modified leaves the entity tracked as modified, so
        /// SaveChanges issues an update rather than an insert.
        /// </summary>
        protected virtual void ReaddInternal(T entity)
        {
            _dbset.Add(entity);
            _context.SetState(entity, EntityState.Modified);
        }

        public bool Any()
        {
            return _dbset.Any();
        }
    }
}
