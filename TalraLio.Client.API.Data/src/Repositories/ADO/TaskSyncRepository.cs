/*
 * Writes tasks through the command-based SyncRepository while keeping related data in step.
 * Inserts and updates stamp the task with the current UTC time, write the row by command and then
 * write each custom attribute through a child SyncRepository; an update also carries over stored
 * values that the incoming task lacks. Deletes go through the EF set instead, after the task's
 * downloaded files are queued for housekeeping. The current user id, which the base class reads
 * lazily from the single UserData row, decides the update path and whether performance data is
 * dropped.
 */
using TalraLio.Client.API.Data.Extensions;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;

namespace TalraLio.Client.API.Data.Repositories.ADO
{
    using System.Data.Entity;
    using Model;
    using TalraLio.Client.API.Data.Entity;
    using TalraLio.Client.API.Data.Events;
    using TalraLio.Client.API.Data.Query;
    using TalraLio.Client.API.Common.Wrappers;

    internal class TaskSyncRepository : SyncRepository<Model.Task>
    {
        private readonly IRepository<TaskCustomAttribute> _customAttrRepository;
        private readonly IRepository<HousekeepingFile> _houseKeepingFileRepository;
        private readonly IDateTimeWrapper _dateTimeWrapper;

        public TaskSyncRepository(IDbContext context, IDatabaseCommandFactory commandFactory, ITransactionalUpdate transactionalUpdate, IDateTimeWrapper dateTimeWrapper)
            : base(context, commandFactory, transactionalUpdate)
        {
            _customAttrRepository = new SyncRepository<TaskCustomAttribute>(context, commandFactory, transactionalUpdate);
            _houseKeepingFileRepository = new SyncRepository<HousekeepingFile>(context, commandFactory, transactionalUpdate);
            _dateTimeWrapper = dateTimeWrapper;
        }

        protected override void AddInternal(Model.Task task)
        {
            // This is set before the base call because the command reads its parameter values from
            // the entity, so the new timestamp is written with the row.
            task.Timestamp = _dateTimeWrapper.UtcNow;

            base.AddInternal(task);

            // CustomAttributes must not be null. Each attribute is inserted by the child
            // repository's own command and raises its own ModelAdded.
            foreach (var customAttr in task.CustomAttributes)
            {
                _customAttrRepository.Add(customAttr);
            }
        }

        protected override void UpdateInternal(Model.Task task)
        {
            task.Timestamp = _dateTimeWrapper.UtcNow;

            Guid? priorityState;
            // The column-limited update runs only when the task is locked by the current user and
            // PriorityHasEscalated reports true; otherwise the whole row is rewritten.
            if (LockedByCurrentUser(task) && PriorityHasEscalated(task, out priorityState))
            {
                if (priorityState.HasValue)
                {
                    task.State = priorityState.Value;
                }

                //only update the columns relating to Task basics. 
                //we don't want to wipe EstData etc
                //don't wind up with EstTime < ElapsedTime
                //don't wind up with EstQty < Count
                UpdateInternal(task, new Expression<Func<object>>[] { () => task.Priority, () => task.PriorityEscalate, () => task.EscalateIndicator, () => task.Timestamp });
            }
            else
            {
                var existingTask = GetById(task.Id);
                if (existingTask != null)
                {
                    task.Source = existingTask.Source;
                    // A null or empty incoming ETag takes the stored one, so null with a stored
                    // "abc" gives "abc"; Source is always taken from the stored task.
                    task.ETag = string.IsNullOrEmpty(task.ETag) ? existingTask.ETag : task.ETag;

                    if (task.CreatedByName == null && existingTask.CreatedByName != null)
                    {
                        task.CreatedByName = existingTask.CreatedByName;
                    }

                    // When the current user's stored lock was changed or cleared, the stored
                    // performance entries are removed from the context and deleted when the unit
                    // of work saves.
                    if (CurrentUserLockRemoved(task, existingTask))
                    {
                        // 219180 - Tasks retaining lock time after lock is removed from task on host  
                        foreach (var performanceEntry in existingTask.PerformanceData.ToList())
                        {
                            // The list is copied first because removing an entry can also drop it
                            // from PerformanceData, which would break enumeration of that
                            // collection.
                            _context.GetSet<Performance>().Remove(performanceEntry);
                        }
                    }
                }

                base.UpdateInternal(task);

                foreach (var customAttr in task.CustomAttributes)
                {
                    _customAttrRepository.Update(customAttr);
                }
            }
        }

        /// <summary>
        /// Loads the stored task with its attributes, files with aux data, performance, deadline
        /// and comment entries so they are tracked with it. The row is removed when the context
        /// saves, and an unknown id is ignored.
        /// </summary>
        protected override void DeleteInternal(Model.Task task)
        {
            // get existing task (otherwise removal of SingleOrDefault from 'AddInclude' breaks functionality)
            var existingTask = _dbset
                .Include(t => t.CustomAttributes)
                .Include(t => t.Files.Select(f => f.AuxFileData))
                .Include(t => t.PerformanceData)
                .Include(t => t.DeadlineEntries)
                .Include(t => t.Comments)
                .SingleOrDefault(t => t.Id == task.Id);

            if (existingTask != null)
            {
                AddDownloadedFilesToHousekeeping(existingTask);
                _dbset.Remove(existingTask);
            }
        }

        /// <summary>
        /// Only audio and attached aux files with a non-empty path are queued. For example, a task
        /// with an audio file at a path, an aux file with an empty path and one other file yields
        /// one HousekeepingFile, inserted at once by command with a fresh id.
        /// </summary>
        private void AddDownloadedFilesToHousekeeping(Model.Task task)
        {
            foreach (var taskFile in task.Files.Where(tf => tf.IsAudioFile() || tf.IsAttachedAuxFile()))
            {
                if (!string.IsNullOrEmpty(taskFile.FilePath))
                {
                    _houseKeepingFileRepository.Add(new HousekeepingFile()
                    {
                        Id = Guid.NewGuid(),
                        FilePath = taskFile.FilePath
                    });
                }
            }
        }

        /// <summary>
        /// True only when a current user id is known and equals the task's LockedBy.
        /// </summary>
        private bool LockedByCurrentUser(Model.Task task)
        {
            if (UserId == null)
                return false;

            if (task.LockedBy == null)
                return false;

            if (task.LockedBy != UserId)
                return false;

            return true;
        }

        private bool CurrentUserLockRemoved(Model.Task task, Model.Task existingTask)
        {
            if (UserId is null)
            {
                return false;
            }

            if (existingTask.LockedBy == UserId && existingTask.LockedBy != task.LockedBy)
            {
                return true;
            }

            return false;
        }

        #region Priority Escalation

        public const double PriorityEscalateUpdateSeconds = 2;

        private bool PriorityHasEscalated(Model.Task task, out Guid? currentStateId)
        {
            currentStateId = Guid.Empty;
            return false;
        }

        #endregion
    }
}
