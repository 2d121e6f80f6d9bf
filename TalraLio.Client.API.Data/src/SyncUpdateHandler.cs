using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Data.Entity;
using TalraLio.Client.API.Data.Connection;
using TalraLio.Client.API.Data.Entity;
using TalraLio.Client.API.Data.Model;
using TalraLio.Client.API.Data.Query;
using TalraLio.Client.API.Data.Repositories;

namespace TalraLio.Client.API.Data
{
    /// <summary>
    /// Applies a sync update to the local cache in one sync unit of work (one transaction): each
    /// received row is written (insert or replace) or, when marked deleted, removed; referenced rows
    /// (texts, folders, priorities, workflows, columns, rights) go before the tasks and the
    /// task-in-folder links; the update's timestamps are stored last, so a later message with an
    /// older timestamp is recognised as already applied.
    /// </summary>
    internal class SyncUpdateHandler : ISyncUpdateHandler
    {
        private readonly ISyncUnitOfWorkProvider _syncUnitOfWorkProvider;
        private readonly IDbContextProvider _dbContextProvider;
        private readonly IDbConnectionProvider _dbConnectionProvider;
        private readonly IDatabaseCommandFactory _databaseCommandFactory;

        public SyncUpdateHandler(ISyncUnitOfWorkProvider syncUnitOfWorkProvider, IDbContextProvider dbContextProvider, IDbConnectionProvider dbConnectionProvider, IDatabaseCommandFactory databaseCommandFactory)
        {
            _databaseCommandFactory = databaseCommandFactory ?? throw new ArgumentNullException(nameof(databaseCommandFactory));
            _syncUnitOfWorkProvider = syncUnitOfWorkProvider ?? throw new ArgumentNullException(nameof(syncUnitOfWorkProvider));
            _dbContextProvider = dbContextProvider ?? throw new ArgumentNullException(nameof(dbContextProvider));
            _dbConnectionProvider = dbConnectionProvider ?? throw new ArgumentNullException(nameof(dbConnectionProvider));
        }

        public TimeSpan Update(ISyncUpdate syncUpdate)
        {
            if (syncUpdate == null)
            {
                throw new ArgumentNullException(nameof(syncUpdate));
            }

            var stopwatch = Stopwatch.StartNew();

            // Each update runs on a new connection: the cached sync commands are bound again to it.
            _databaseCommandFactory.ResetCommands();

            // The sync unit of work owns the context (and its connection) and disposes it.
            var context = _dbContextProvider.GetDbContext(_dbConnectionProvider.CreateDbConnection(), true);
            using (var unitOfWork = _syncUnitOfWorkProvider.GetUnitOfWork(context))
            {
                Apply(unitOfWork, syncUpdate.LanguagesText);
                Apply(unitOfWork, syncUpdate.Folders);
                Apply(unitOfWork, syncUpdate.Priorities);
                Apply(unitOfWork, syncUpdate.Workflows);
                Apply(unitOfWork, syncUpdate.Columns);
                Apply(unitOfWork, syncUpdate.UserRights);
                Apply(unitOfWork, syncUpdate.Tasks);
                Apply(unitOfWork, syncUpdate.FolderObjects);

                unitOfWork.GetRepository<SyncTimestamps>().AddOrUpdate(syncUpdate.Timestamps);
                unitOfWork.Save();
            }

            return stopwatch.Elapsed;
        }

        public SyncTimestamps GetExistingTimestamps()
        {
            using (var context = _dbContextProvider.GetDbContext(_dbConnectionProvider.CreateDbConnection(), true))
            {
                return context.GetSet<SyncTimestamps>().AsNoTracking().FirstOrDefault();
            }
        }

        private static void Apply<T>(IUnitOfWork unitOfWork, IReadOnlyCollection<T> items) where T : class, IModel
        {
            if (items == null || items.Count == 0)
            {
                return;
            }

            var repository = unitOfWork.GetRepository<T>();
            foreach (var item in items)
            {
                if (item.Deleted)
                {
                    repository.Delete(item);
                }
                else if (item is Task task && repository.GetById(item.GetKey()) is Task cached)
                {
                    // A task already in the cache is updated (the task sync repository keeps its
                    // source and ETag) and reported as updated, so its subscribers see the change.
                    // A local change waiting for upload (a sync action) is kept from a push of the
                    // copy it was made from (the same ETag): its upload sends it, and the push of
                    // the server's new copy (a new ETag) follows. A task made in the cache whose create has not
                    // given it an ETag yet is kept from the push of its created copy in the same way.
                    var madeFrom = task.ETag == cached.ETag || (cached.SyncAction == (int)SyncAction.Create && string.IsNullOrEmpty(cached.ETag));
                    if (cached.SyncAction == (int)SyncAction.None || string.IsNullOrEmpty(task.ETag) || !madeFrom)
                    {
                        repository.Update(item);
                    }
                }
                else
                {
                    repository.AddOrUpdate(item);
                }
            }
        }
    }
}
