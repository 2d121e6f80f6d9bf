/*
 * Keeps a local copy of each user's work types and reads it back as API models. UpdateLocalCache
 * writes the incoming work types first and then makes the user's set match them. It creates the
 * user if missing and deletes dropped work types that no other user holds, all in one unit of
 * work. GetLocalWorkTypes reads the stored set, and GetWorkTypesForUser narrows it to one usage in
 * memory.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TalraLio.Client.API.Comms.Session;
using TalraLio.Client.API.Converters;
using TalraLio.Client.API.Data.Entity;
using TalraLio.Client.API.Data.Repositories;
using TalraLio.Client.API.Services.Workers.Interfaces;

namespace TalraLio.Client.API.Services.Workers
{
    internal class ProfilingWorker : WorkerBase<Data.Model.Profiling.WorkType, Model.Profiling.WorkType>, IProfilingWorker
    {
        public ProfilingWorker(IUnitOfWorkProvider unitOfWorkProvider, IConverterProvider converterProvider)
            : base(unitOfWorkProvider, converterProvider)
        {
            if (unitOfWorkProvider == null)
            {
                throw new ArgumentNullException("unitOfWorkProvider");
            }
            if (converterProvider == null)
            {
                throw new ArgumentNullException("converterProvider");
            }

        }

        public ISessionInfo SessionInfo { get; set; }

        /// <summary>The user's cached work types for one usage (voice, now...).</summary>
        public IEnumerable<Model.Profiling.WorkType> GetWorkTypesForUser(Guid userId, TalraLio.NetCommon.WorkTypeUsage usage)
        {
            // Filtering happens after the whole set has been read and converted; an unknown user
            // gives an empty list.
            return GetLocalWorkTypes(userId).Where(workType => workType.Usage == usage).ToList();
        }

        public IEnumerable<Model.Profiling.WorkType> GetLocalWorkTypes(Guid userId)
        {
            using (IUnitOfWork uow = this.UowProvider.GetUnitOfWork(false, false))
            {
                IRepository<Data.Model.User> userRepo = uow.GetRepository<Data.Model.User>();
                Data.Model.User user = userRepo.GetById(userId);
                if (user == null)
                {
                    return Enumerable.Empty<Model.Profiling.WorkType>();
                }

                // The select is materialised before the unit of work is disposed on return, so
                // the result does not depend on the closed context; a user id with no stored
                // user yields no work types.
                return user.WorkTypes.Select(DataToApiModel).ToList();                
            }
        }

        public void UpdateLocalCache(Guid userId, IList<Data.Model.Profiling.WorkType> workTypes)
        {
            // Incoming work types go through AddOrUpdate before the user's links change and ahead
            // of the GetById lookups below; a single Save at the end then commits the user, the
            // link changes and the deletions at once.
            using (IUnitOfWork uow = UowProvider.GetUnitOfWork(true, true))
            {
                UpdateWorkTypeCache(uow, workTypes);
                
                IRepository<Data.Model.User> userRepo = uow.GetRepository<Data.Model.User>();
                Data.Model.User user = userRepo.GetById(userId);
                if (user == null)
                {
                    user = new Data.Model.User
                    {
                        Id = userId
                    };
                    userRepo.Add(user);
                }

                // Example: a user holding A and B, given B and C, loses A here; the loop below
                // then links C by Id and leaves B, which is already linked.
                List<Data.Model.Profiling.WorkType> userWorkTypesToRemove = user.WorkTypes.Except(workTypes).ToList();
                userWorkTypesToRemove.ForEach(x => user.WorkTypes.Remove(x));

                // Delete removed worktypes that no other user still references.
                IEnumerable<Data.Model.Profiling.WorkType> workTypeForRemoval = userWorkTypesToRemove.Where(x => !x.Users.Any(y => y.Id != user.Id));

                IRepository<Data.Model.Profiling.WorkType> workTypeRepo = uow.GetRepository<Data.Model.Profiling.WorkType>();

                // workTypeForRemoval is a lazy query evaluated here; a dropped work type is
                // deleted only when none of its Users has an id other than this user's, so one
                // still linked to another user is kept.
                workTypeRepo.DeleteAll(workTypeForRemoval);

                // Add any from the new set.
                foreach (Data.Model.Profiling.WorkType workType in workTypes)
                {
                    workType.Users.Add(user);

                    // The link uses the instance fetched from the repository rather than the
                    // incoming object, and is skipped if no stored work type has that Id.
                    if (user.WorkTypes.All(w => w.Id != workType.Id))
                    {
                        Data.Model.Profiling.WorkType workTypeToAdd = workTypeRepo.GetById(workType.Id);

                        if (workTypeToAdd != null)
                        {
                            user.WorkTypes.Add(workTypeToAdd);
                        }
                    }                    
                }

                uow.Save();
            }
        }

        private static void UpdateWorkTypeCache(IUnitOfWork uow, IList<Data.Model.Profiling.WorkType> workTypes)
        {
            IRepository<Data.Model.Profiling.WorkType> workTypeRepo = uow.GetRepository<Data.Model.Profiling.WorkType>();
            foreach (Data.Model.Profiling.WorkType workType in workTypes)
            {
                workTypeRepo.AddOrUpdate(workType);
            }            
        }

    }
}
