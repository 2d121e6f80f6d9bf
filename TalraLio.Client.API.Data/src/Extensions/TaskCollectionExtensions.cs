/*
 * Fills in the navigation objects of a batch of tasks from their stored ids: workflow, priority,
 * state icon and transcription icon. Each lookup goes through the unit of work's repositories and
 * is cached for the call in a dictionary keyed by id, so tasks that share an id cost one
 * repository fetch. State icons and transcription icons share one File cache.
 */
using System;
using System.Collections.Generic;
using TalraLio.Client.API.Data.Model;
using TalraLio.Client.API.Data.Repositories;

namespace TalraLio.Client.API.Data.Extensions
{
    public static class TaskCollectionExtensions
    {
        public static void SatisfyReferences(this ICollection<Task> taskCollection, IUnitOfWork uow)
        {
            var workflowRepository = uow.GetRepository<Workflow>();
            var priorityRepository = uow.GetRepository<Priority>();
            var fileRepository = uow.GetRepository<File>();
            // The caches last only for this call. An id whose lookup returned null is not cached,
            // so it is fetched again for the next task that carries it. Example: five tasks on the
            // same workflow give one GetById and four dictionary hits.
            var workflows = new Dictionary<Guid, Workflow>();
            var priorities = new Dictionary<Guid, Priority>();
            var iconFiles = new Dictionary<Guid, File>();

            foreach (var task in taskCollection)
            {
                // Null entries are skipped and stay in the collection.
                if (task == null)
                {
                    continue;
                }

                if (workflows.ContainsKey(task.Workflow))
                {
                    task.WorkflowModel = workflows[task.Workflow];
                }
                else
                {
                    task.WorkflowModel = workflowRepository.GetById(task.Workflow);

                    if (task.WorkflowModel != null)
                    {
                        workflows.Add(task.Workflow, task.WorkflowModel);
                    }
                }

                // A task with no priority keeps whatever PriorityModel it already had, because
                // neither branch assigns it.
                if (task.Priority != null && priorities.ContainsKey(task.Priority.Value))
                {
                    //Task has a priority Id that already exists in our priorities dictionary...
                    task.PriorityModel = priorities[task.Priority.Value];
                }
                else if ((task.Priority != null))
                {
                    task.PriorityModel = priorityRepository.GetById(task.Priority);

                    if (task.PriorityModel != null)
                    {
                        // The related texts are loaded only on the first fetch of a priority.
                        // Later tasks with that id reuse the same instance, which already has
                        // them.
                        priorityRepository.LoadReference(task.PriorityModel, x => x.LanguageText, x => x.DescriptionText);
                        priorities.Add(task.Priority.Value, task.PriorityModel);
                    }
                }

                if (iconFiles.ContainsKey(task.State))
                {
                    task.StateIcon = iconFiles[task.State];
                }
                else
                {
                    task.StateIcon = fileRepository.GetById(task.State);

                    if (task.StateIcon != null)
                    {
                        iconFiles.Add(task.State, task.StateIcon);
                    }
                }

                if (task.TranscriptionIconId != null && iconFiles.ContainsKey(task.TranscriptionIconId.Value))
                {
                    task.TranscriptionIcon = iconFiles[task.TranscriptionIconId.Value];
                }
                else if (task.TranscriptionIconId != null)
                {
                    task.TranscriptionIcon = fileRepository.GetById(task.TranscriptionIconId.Value);

                    if (task.TranscriptionIcon != null)
                    {
                        iconFiles.Add(task.TranscriptionIconId.Value, task.TranscriptionIcon);
                    }
                }
            }
        }
    }
}
