/*
 * Unit of work whose repositories write through prepared database commands inside one database
 * transaction. The constructor takes the lock shared with writable UnitOfWork instances and opens
 * the transaction. Repositories are created on first request per entity type and then cached. Save
 * flushes tracked context changes, commits and queues the recorded changes for notification, and
 * Dispose releases the transaction, the context and the lock. Callers must therefore construct,
 * use, save and dispose in that order, and while one thread's instance is alive, every other
 * thread's writable unit of work blocks.
 */
namespace TalraLio.Client.API.Data.Repositories
{
    using System;
    using System.Collections.Generic;
    using Entity;
    using Events;
    using Query;
    using ADO;
    using Model;
    using Common.Wrappers;

    internal class SyncUnitOfWork : IUnitOfWork
    {
        private readonly IDatabaseCommandFactory _commandFactory;
        private readonly Dictionary<Type, object> _repositories;
        private readonly ITransactionalUpdate _transactionalUpdate;
        private IDbContext _context;
        private IDbTransaction _transaction;
        private bool _disposed;
        private readonly IDateTimeWrapper _dateTimeWrapper;
        private readonly INotificationQueue _notificationQueue;
        
        public SyncUnitOfWork(IDatabaseCommandFactory commandFactory, IDbContext context, ITransactionalUpdate transactionalUpdate, IDateTimeWrapper dateTimeWrapper, INotificationQueue notificationQueue)
        {
            if (commandFactory == null)
            {
                throw new ArgumentNullException("commandFactory");
            }
            if (context == null)
            {
                throw new ArgumentNullException("context");
            }
            if (dateTimeWrapper == null)
            {
                throw new ArgumentNullException(nameof(dateTimeWrapper));
            }
            if (notificationQueue == null)
            {
                throw new ArgumentNullException(nameof(notificationQueue));
            }

            // Monitor.Exit must run on the thread that entered the lock, so Dispose has to be
            // called on the constructing thread. If BeginTransaction throws, the lock is released
            // here because no instance exists to dispose.
            System.Threading.Monitor.Enter(UnitOfWork._lockObject);

            _commandFactory = commandFactory;
            _context = context;
            _transactionalUpdate = transactionalUpdate;
            try
            {
                _transaction = _context.BeginTransaction();
            }
            catch
            {
                System.Threading.Monitor.Exit(UnitOfWork._lockObject);
                throw;
            }
            _notificationQueue = notificationQueue;
            _dateTimeWrapper = dateTimeWrapper;
            _repositories = new Dictionary<Type, object>();
        }

        ~SyncUnitOfWork()
        { 
            Dispose(false);
        }

        public IRepository<TEntity> GetRepository<TEntity>() where TEntity : class, IModel
        {
            var entityType = typeof(TEntity);
            if (!_repositories.ContainsKey(entityType))
            {
                // Task gets the repository that also maintains custom attributes, housekeeping
                // files and lock-related performance data; every other type gets a plain command
                // repository.
                if (entityType == typeof(Task))
                {
                    _repositories.Add(entityType, new TaskSyncRepository(_context, _commandFactory, _transactionalUpdate, _dateTimeWrapper));
                }
                else
                {
                    _repositories.Add(entityType, new SyncRepository<TEntity>(_context, _commandFactory, _transactionalUpdate));
                }
            }

            return (IRepository<TEntity>)_repositories[entityType];
        }

        public int Save()
        {
            // SaveChanges runs before Commit so context changes, such as task deletions made
            // through the set, fall inside the transaction; notifications are queued only after a
            // successful commit.
            int returnValue = _context.SaveChanges();

            _transaction.Commit();

            _notificationQueue.Queue(_transactionalUpdate);

            return returnValue;
        }

        public bool AutoDetectChanges
        {
            get { return _context.AutoDetectChanges; }
            set { _context.AutoDetectChanges = value; }
        }

        #region Disposable

        // Protected implementation of Dispose pattern.
        protected virtual void Dispose(bool disposing)
        {
            if (!_disposed)
            {
                if (disposing)
                {
                    if (_transaction != null)
                    {
                        _transaction.Dispose();
                        _transaction = null;
                    }

                    if (_context != null)
                    {
                        _context.Dispose();
                        _context = null;
                    }

                    // Clearing the cache drops the references to the repositories and the prepared
                    // commands they hold.
                    _repositories.Clear();

                    System.Threading.Monitor.Exit(UnitOfWork._lockObject);
                }

                _disposed = true;
            }
            GC.SuppressFinalize(this);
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
