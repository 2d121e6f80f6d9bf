/*
 * Entity Framework repository for Workflow graphs: a workflow, its steps and each step's states.
 * GetAll eager-loads that whole graph, GetById looks a workflow up by key, and Add puts a new one
 * in the set. Update merges a detached workflow into the tracked one. It matches steps by StepId
 * and states by StateId, copies fields onto existing items, adds new ones and removes those no
 * longer present. Nothing is saved here; the edits stay in the context until it is saved.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Data.Entity.Core;
using System.Linq;
using TalraLio.Client.API.Data.Entity;
using TalraLio.Client.API.Data.Model;

namespace TalraLio.Client.API.Data.Repositories.EF
{
    public class WorkflowRepository : IRepository<Workflow>
    {
        private readonly IDbContext _context;

        public WorkflowRepository(IDbContext context)
        {
            if (context == null)
            {
                throw new ArgumentNullException("context");
            }

            // Update changes tracked entities in place without marking them modified, so it
            // depends on the context's automatic change detection to notice those edits.
            if (!context.AutoDetectChanges)
            {
                throw new ArgumentException("The context must have AutoDetectChanges enabled");
            }

            _context = context;
        }

        public IQueryable<Workflow> GetAll()
        {
            return _context.GetSet<Workflow>()
                           .Include(w => w.WorkflowSteps.Select(ws => ws.WorkflowStepStates));
        }

        public Workflow GetById(params object[] id)
        {
            // DbSet.Find looks at the context's tracked entities before querying and returns null
            // when no workflow has that key.
            return _context.GetSet<Workflow>().Find(id);
        }

        public void Add(Workflow workflow)
        {
            if (workflow == null)
            {
                throw new ArgumentNullException("workflow");
            }

            _context.GetSet<Workflow>().Add(workflow);
        }

        public void Add(IEnumerable<Workflow> entities)
        {
            throw new NotImplementedException();
        }

        public void AddOrUpdate(Workflow entity)
        {
            throw new NotImplementedException();
        }

        public void LoadReference(Workflow entity, params System.Linq.Expressions.Expression<Func<Workflow, object>>[] references)
        {
            throw new NotImplementedException();
        }

        public void LoadCollection<TCollection>(Workflow entity, params System.Linq.Expressions.Expression<Func<Workflow, ICollection<TCollection>>>[] references) where TCollection : class
        {
            throw new NotImplementedException();
        }

        public void Delete(Workflow workflow)
        {
            throw new NotImplementedException();
        }

        public void DeleteAll(IEnumerable<Workflow> entity)
        {
            throw new NotImplementedException();
        }

        public void Update(Workflow workflow)
        {
            if (workflow == null)
            {
                throw new ArgumentNullException("workflow");
            }

            // Values are copied onto the tracked copy, so the incoming workflow itself is never
            // attached; it only supplies values and any new steps or states.
            var currentWorkflow = GetById(workflow.Id);

            if (currentWorkflow == null)
            {
                throw new ObjectNotFoundException(string.Format("The workflow {0} does not exist", workflow.Id));
            }

            currentWorkflow.Name = workflow.Name;
            currentWorkflow.Caption = workflow.Caption;
            currentWorkflow.Description = workflow.Description;
            currentWorkflow.SortOrder = workflow.SortOrder;
            currentWorkflow.IconId = workflow.IconId;

            // First pass - find added workflow steps

            foreach (var workflowStep in workflow.WorkflowSteps)
            {
                var currentStep = currentWorkflow.WorkflowSteps
                        .FirstOrDefault(ws => ws.StepId == workflowStep.StepId);

                if (currentStep == null)
                {
                    // An unmatched step is added as the incoming object with its states included,
                    // and skips the state merge below.
                    currentWorkflow.WorkflowSteps.Add(workflowStep);
                    continue;
                }

                // Only these three step fields are copied; other properties of an existing step
                // keep their tracked values.
                currentStep.IsInitial = workflowStep.IsInitial;
                currentStep.TextId = workflowStep.TextId;
                currentStep.Options = workflowStep.Options;

                // Drill down to step states

                foreach (var stepState in workflowStep.WorkflowStepStates)
                {
                    // States are matched within the step by StateId. A new one is added as given,
                    // and an existing one gets SortOrder and TextId.
                    var currentState = currentStep.WorkflowStepStates
                                                  .FirstOrDefault(ws => ws.StateId == stepState.StateId);

                    if (currentState == null)
                    {
                        currentStep.WorkflowStepStates.Add(stepState);
                        continue;
                    }

                    currentState.SortOrder = stepState.SortOrder;
                    currentState.TextId = stepState.TextId;
                }

                // Second pass - find deleted states

                var deletedStates = new List<WorkflowStepState>();

                // Removals are collected first and applied afterwards, because removing from a
                // collection while enumerating it throws.
                foreach (var currentState  in currentStep.WorkflowStepStates)
                {
                    if (workflowStep.WorkflowStepStates.All(s => s.StateId != currentState.StateId))
                    {
                        deletedStates.Add(currentState);
                    }
                }

                deletedStates.ForEach(s => currentStep.WorkflowStepStates.Remove(s));
            }

            // Second pass - find deleted steps

            var deletedSteps = new List<WorkflowStep>();

            // This runs after the add pass, so steps just added are checked too and kept because
            // they appear in the incoming list. With tracked A and B and incoming B and C, B is
            // updated, C is added, and only A ends up in deletedSteps.
            foreach (var workflowStep in currentWorkflow.WorkflowSteps)
            {
                if (workflow.WorkflowSteps.All(ws => ws.StepId != workflowStep.StepId))
                {
                    deletedSteps.Add(workflowStep);
                }
            }

            // Removing detaches the step from this workflow's collection; whether its row is
            // deleted depends on how the relationship is configured in the model.
            deletedSteps.ForEach(s => currentWorkflow.WorkflowSteps.Remove(s));
        }

        public bool Any()
        {
            throw new NotImplementedException();
        }

        public void DetectChanges()
        {
            throw new NotImplementedException();
        }

        public void ModelUpdated(Workflow oldModel, Workflow newModel)
        {
            throw new NotImplementedException();
        }

        public void Readd(Workflow entity)
        {
            throw new NotImplementedException();
        }
    }
}
