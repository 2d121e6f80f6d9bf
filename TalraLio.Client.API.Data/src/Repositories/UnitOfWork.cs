/*
 * General unit of work over an IDbContext. Writable instances hold the process-wide lock, which
 * SyncUnitOfWork also takes, from construction until Dispose, while read-only instances take no
 * lock. Repositories are built on first request per entity type and cached. With AutoDetectChanges
 * on, Task, Workflow and User get specialized EF repositories and other types get the plain
 * Repository. Save writes the context's changes and then commits the transactional update.
 */
namespace TalraLio.Client.API.Data.Repositories
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Entity;
    using Events;
    using Logging;
    using Model;
    using AutoMapper;

    internal class UnitOfWork : IUnitOfWork
    {
        /// <summary>
        /// Monitor is reentrant, so one thread can nest writable units of work while other threads
        /// block in the constructor until each one is disposed; Exit must come from the thread that
        /// entered.
        /// </summary>
        public static object _lockObject = new object();

        // ReSharper disable InconsistentNaming
        protected readonly IDbContext _context;
        protected readonly ITransactionalUpdate _transactionalUpdate;
        // ReSharper restore InconsistentNaming
        private readonly ILogger _logger;
        private readonly IMapper _typeMapper;

        private readonly Dictionary<Type, object> _repositories;
        /// <summary>
        /// Decides both whether the lock is held and whether AutoDetectChanges may be switched on.
        /// </summary>
        private readonly bool _writable;
        private bool _disposed;

        public UnitOfWork(IDbContext context, ITransactionalUpdate transactionalUpdate, bool writable, ILogger logger, IMapper mapper)
        {
            _writable = writable;
            if (_writable)
            {
                System.Threading.Monitor.Enter(_lockObject);
            }

            _context = context ?? throw new ArgumentNullException(nameof(context));
            _transactionalUpdate = transactionalUpdate ?? throw new ArgumentNullException(nameof(transactionalUpdate));
            _logger = logger ?? throw new ArgumentNullException(nameof(logger));
            _typeMapper = mapper ?? throw new ArgumentNullException(nameof(mapper));

            _repositories = new Dictionary<Type, object>();            
            _disposed = false;
        }

        public IRepository<TEntity> GetRepository<TEntity>() where TEntity : class, IModel
        {
            // If the repository for that entity already exists, return it
            if (_repositories.Keys.Contains(typeof(TEntity)))
            {
                return _repositories[typeof(TEntity)] as IRepository<TEntity>;
            }

            // If the repo for this type wasn't found, create it
            var repo = CreateRepository<TEntity>();

            // Add the new repo to the dictionary
            _repositories.Add(typeof(TEntity), repo);

            return repo;
        }

        public int Save()
        {
            int returnValue = _context.SaveChanges();

            // The transactional update is committed only after SaveChanges returns, so a failing
            // save leaves it uncommitted.
            _transactionalUpdate.Commit();

            return returnValue;
        }

        public bool AutoDetectChanges
        {
            get { return _context.AutoDetectChanges; }
            set
            {
                // Turning detection off is allowed on either kind of instance; only enabling it on
                // a read-only instance throws.
                if (!_writable && value)
                {
                    throw new InvalidOperationException("AutoDetectChanges is not required on a readonly context.");
                }
                _context.AutoDetectChanges = value;
            }
        }

        protected virtual IRepository<TEntity> CreateRepository<TEntity>() where TEntity : class, IModel
        {
            // The choice is fixed when the repository is first created. For example,
            // GetRepository<Task> with AutoDetectChanges off caches a plain Repository<Task>, and
            // enabling detection afterwards still returns that cached instance.
            if (_context.AutoDetectChanges)
            {
                if (typeof(TEntity) == typeof(Task))
                {
                    return new EF.TaskRepository(_context, _transactionalUpdate, _logger, _typeMapper) as IRepository<TEntity>;
                }

                if (typeof(TEntity) == typeof(Workflow))
                {
                    return new EF.WorkflowRepository(_context) as IRepository<TEntity>;
                }

                if (typeof(TEntity) == typeof(User))
                {
                    return new EF.UserRepository(_context) as IRepository<TEntity>;
                }
            }

            return new Repository<TEntity>(_context, _transactionalUpdate);
        }

        #region Disposable

        // Protected implementation of Dispose pattern.
        protected virtual void Dispose(bool disposing)
        {
            if (!_disposed)
            {
                if (disposing)
                {
                    _context.Dispose();

                    // Only writable instances entered the lock, so only they exit it.
                    if (_writable)
                    {
                        System.Threading.Monitor.Exit(_lockObject);
                    }
                }
 
                _disposed = true;
            }
        }

        // Public implementation of Dispose pattern callable by consumers.
        public void Dispose()
        {
            Dispose(true);
            // Take yourself off the Finalization queue to prevent finalization code for this object executing a second time.
            GC.SuppressFinalize(this);
        }

        #endregion
    }
}
