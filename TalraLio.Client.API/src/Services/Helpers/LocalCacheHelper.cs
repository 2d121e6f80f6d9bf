/*
 * Upserts workflows through the unit of work's repository: stored workflows whose Ids appear in
 * the input are updated, the rest are added, and stored workflows missing from the input are left
 * untouched.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TalraLio.Client.API.Data.Model;
using TalraLio.Client.API.Data.Repositories;

namespace TalraLio.Client.API.Services.Helpers
{
    internal class LocalCacheHelper : ILocalCacheHelper
    {
        public void UpdateWorkflowCache(IUnitOfWork uow, IEnumerable<Workflow> workflows)
        {
            var workflowRepository = uow.GetRepository<Workflow>();
            var workflowIds = workflows.Select(w => w.Id).ToArray();
            // The stored workflows are loaded once before the loop, so an Id repeated in the input
            // that was not already stored is added twice.
            var existingWorkflows =
                workflowRepository.GetAll().Where(w => workflowIds.Contains(w.Id)).ToList();

            foreach (var workflow in workflows)
            {
                if (existingWorkflows.Any(w => w.Id == workflow.Id))
                {
                    workflowRepository.Update(workflow);
                }
                else
                {
                    workflowRepository.Add(workflow);
                }
            }
        }
    }
}
