/*
 * Brings a user's locally cached workflow links in line with a list supplied by the caller. Inside
 * one unit of work it refreshes the workflow cache. It then links the user to each supplied
 * workflow that exists in the repository and unlinks any workflow the list no longer contains.
 * Everything is saved once at the end.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using TalraLio.Client.API.Data.Entity;
using TalraLio.Client.API.Data.Model;
using TalraLio.Client.API.Data.Repositories;
using TalraLio.Client.API.Model;
using TalraLio.Client.API.Services.Helpers;
using TalraLio.Client.API.Services.Workers.Interfaces;
using User = TalraLio.Client.API.Data.Model.User;
using Task = System.Threading.Tasks.Task;
using Workflow = TalraLio.Client.API.Data.Model.Workflow;

namespace TalraLio.Client.API.Services.Workers
{
    internal class ApiWorkflowCacheWorker : IApiWorkflowCacheWorker
    {
        private readonly IUnitOfWorkProvider _unitOfWorkProvider;
        private readonly ILocalCacheHelper _localCacheHelper;
        private readonly IUserWorker _userWorker;

        public ApiWorkflowCacheWorker(
            IUnitOfWorkProvider uowProvider,
            ILocalCacheHelper localCacheHelper,
            IUserWorker userWorker)
        {
            _unitOfWorkProvider = uowProvider ?? throw new ArgumentNullException(nameof(uowProvider));
            _localCacheHelper = localCacheHelper ?? throw new ArgumentNullException(nameof(localCacheHelper));
            _userWorker = userWorker ?? throw new ArgumentNullException(nameof(userWorker));
        }

        public async Task Update(Guid userId, IEnumerable<Workflow> workflows)
        {
            // Awaited before the unit of work opens. The user must then exist in the repository,
            // because Single throws when there is no match or when there are several.
            await _userWorker.GetUserAsync(userId, true);
            using(var uow = _unitOfWorkProvider.GetUnitOfWork(true, true))
            {
                _localCacheHelper.UpdateWorkflowCache(uow, workflows);
                IRepository<User> userRepository = uow.GetRepository<User>();
                User user = userRepository.GetAll().Single(u => u.Id == userId);

                // Look up a workflow against the current user - if it exists, include it, if not, skip
                IRepository<Workflow> wkRepository = uow.GetRepository<Workflow>();
                // Only workflows not yet linked are looked up, and ids missing from the repository
                // are skipped. Example: the user has {A, B} and the list is {B, C}. Only C is
                // looked up and added if it is stored; A is then removed below, leaving {B, C}.
                foreach (var workflow in workflows.Where(wf => user.Workflows.All(w => w.Id != wf.Id)))
                {
                    var currentWorkflow = wkRepository.GetById(workflow.Id);
                    if (currentWorkflow != null)
                    {
                        user.Workflows.Add(currentWorkflow);
                    }
                }

                // Remove any workflows that the user should no-longer have access to
                var workflowsToRemove = user.Workflows.Where(workflow => workflows.All(w => w.Id != workflow.Id)).ToList();
                // ToList fixes the removal set first. Removing items from user.Workflows while the
                // lazy Where still walks that same collection is not allowed for standard .NET
                // collections.
                workflowsToRemove.ForEach(w => user.Workflows.Remove(w));
                // The cache refresh and the link changes are saved together in this single call.
                uow.Save();
            }
        }
    }
}
