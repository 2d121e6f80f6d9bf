/*
 * Checks a workflow definition against structural rules and stops at the first violation by
 * throwing WorkflowValidationException with a WorkflowValidationResult code. ValidateWorkflow runs
 * the checks in a fixed order: success/failure pairing across all steps, then per-step and
 * per-option checks including option rules, then exactly one initial step and at least one
 * completing step, and finally reachability. Reachability is a depth-first search that records
 * visited options in an instance field, which is reset at the start of every top-level search.
 */
using System;
using System.Collections.Generic;

using TalraLio.Core.WCF.DataTypes.Workflow;
using TalraLio.NetCommon;

namespace TalraLio.Core
{
	public class WorkflowValidator
	{
		#region Private Variables
		/// <summary>
		/// Options already followed in the current reachability search. The list is shared across
		/// that search's recursive calls so that a cycle of steps cannot recurse forever.
		/// </summary>
		private List<WorkflowStepOption> _optionsChecked;
		#endregion

		#region Public Methods
		/// <summary>
		/// Returns normally when the workflow passes every check. availableStepTypes supplies the
		/// option types and minimum counts for each known step type; steps whose type is not in it
		/// skip those checks.
		/// </summary>
		public virtual void ValidateWorkflow(WorkflowDataEx workflow, List<WorkflowStepType> availableStepTypes)
		{
			if (workflow == null)
			{
				throw new ArgumentException("Unable to validate the workflow as there is no workflow information available.");
			}

			if (workflow.steps == null || workflow.steps.Count == 0)
			{
				throw new WorkflowValidationException(WorkflowValidationResult.NoSteps, "The workflow has no steps.");
			}

			// This runs before the per-step null check on Options, so a step with null Options
			// passes here and is reported as NoOptions below.
			this.CheckWorkflowForSuccessAndFailureSteps(workflow);

			foreach (WorkflowStep step in workflow.steps)
			{
				if (step.Destination == null || step.Destination.guid == Guid.Empty)
				{
					throw new WorkflowValidationException(WorkflowValidationResult.InvalidStepDestination,
						string.Format("Invalid workflow: the step '{0}' has no destination.", step.Name));
				}

				// The null-conditional comparison is false when StepProperties is null, so only a
				// non-empty dictionary is searched for null values.
				if (step.StepProperties?.Count > 0 && step.StepProperties.ContainsValue(null))
				{
					throw new WorkflowValidationException(WorkflowValidationResult.PropertyInvalid,
						string.Format("The step '{0}' contains invalid properties.", step.Name));
				}

				if (step.Options == null || step.Options.Count == 0)
				{
					throw new WorkflowValidationException(WorkflowValidationResult.NoOptions,
						string.Format("Step '{0}' has no options.", step.Name));
				}

				// Example: a success/fail step type with two General options and no Success or
				// Failure option throws; one General option, or a Success/Failure pair, passes.
				if (PelriRo.WorkflowStepTypes.IsSuccessFailStepType(step.StepType)
					&& !step.Options.Exists(x => x.OptionType == PelriRo.OptionTypes.Success || x.OptionType == PelriRo.OptionTypes.Failure)
					&& step.Options.FindAll(x => x.OptionType == PelriRo.OptionTypes.General).Count > 1)
				{
					throw new WorkflowValidationException(WorkflowValidationResult.SpecialStepHasMultipleOptions,
						string.Format("Special steps such as '{0}' can only have one option of 'General' type.", step.Name));
				}

				WorkflowStepType workflowStepType = availableStepTypes.Find(x => x.WorkflowStepTypeGuid == step.StepType);
				if (workflowStepType != null)
				{
					foreach (WorkflowStepOptionType optionType in workflowStepType.OptionTypes)
					{
						// Example: an option type with MinimumInstances 2 and only one matching
						// option on the step throws.
						if (step.Options.FindAll(x => x.OptionType == optionType.OptionType).Count < optionType.MinimumInstances)
						{
							throw new WorkflowValidationException(WorkflowValidationResult.MinimumOptionInstancesNotExceeded,
								string.Format("Workflow step '{0}' needs to be assigned at least {1} '{2}' option(s)", step.Name, optionType.MinimumInstances, optionType.Name));
						}
					}
				}

				foreach (WorkflowStepOption option in step.Options)
				{
					// Options marked as system state skip all four checks below.
					if (!option.IsSystemState)
					{
						// Each other option must do exactly one of two things, complete the
						// workflow or name a target step; doing both or neither throws.
						if ((option.HasCompleteOptionGuid() && option.TargetStep.HasValue)
							|| (!option.HasCompleteOptionGuid() && !option.TargetStep.HasValue))
						{
							throw new WorkflowValidationException(WorkflowValidationResult.InvalidCompleteOption,
								string.Format("The 'Complete' option on step '{0}' should end the workflow.", step.Name));
						}

						// FindAll counts the option itself, so more than one match means another
						// option on the step has the same name; the comparison is case-sensitive.
						if (step.Options.FindAll(o => o.Name == option.Name).Count > 1)
						{
							throw new WorkflowValidationException(WorkflowValidationResult.DuplicateOptionNames,
								string.Format("The option name '{0}' is used more than once on step '{1}'.", option.Name, step.Name));
						}

						if (option.TargetStep.HasValue && !workflow.steps.Exists(x => x.StepGuid == option.TargetStep))
						{
							throw new WorkflowValidationException(WorkflowValidationResult.InvalidTargetStep,
								string.Format("The option '{0}' in step '{1}' targets a step that does not exist.", option.Name, step.Name));
						}

						// This check runs only when the step type is known and lists option types.
						if (workflowStepType != null && workflowStepType.OptionTypes != null && !workflowStepType.OptionTypes.Exists(x => x.OptionType == option.OptionType))
						{
							throw new WorkflowValidationException(WorkflowValidationResult.OptionTypeUnavailable,
								string.Format("The option type on option '{0}' cannot be found for the workflow step '{1}'.", option.Name, step.Name));
						}
					}
				}

				ValidateOptionRulesForWorkflowStep(step);
			}

			List<WorkflowStep> initialSteps = workflow.steps.FindAll(x => x.IsInitialStep);
			if (initialSteps.Count == 0)
			{
				throw new WorkflowValidationException(WorkflowValidationResult.NoInitialStep, "The workflow has no initial step.");
			}

			if (initialSteps.Count > 1)
			{
				throw new WorkflowValidationException(WorkflowValidationResult.MultipleInitialSteps, "The workflow has more than one initial step.");
			}

			// By this point every step has at least one option, so Options is not null here.
			// System-state options also count toward completing steps.
			List<WorkflowStep> finalSteps = workflow.steps.FindAll(step => step.Options.Exists(option => option.HasCompleteOptionGuid()));

			if (finalSteps.Count < 1)
			{
				throw new WorkflowValidationException(WorkflowValidationResult.NoFinalStep, "There is no option to complete the workflow.");
			}

			this.ValidateWorkflowPath(workflow, initialSteps[0], finalSteps);

		}
		#endregion

		#region Private Methods

		/// <summary>
		/// A null OptionRules list is treated as empty, and each rule must name a target option
		/// that exists on the same step. step.Options is non-null here because the caller runs this
		/// only after the options check.
		/// </summary>
		private static void ValidateOptionRulesForWorkflowStep(WorkflowStep step)
		{
			List<WorkflowStepOptionRule> optionRules = step.OptionRules ?? new List<WorkflowStepOptionRule>();

			foreach (WorkflowStepOptionRule optionRule in optionRules)
			{
				if (optionRule.TargetOptionGuid == Guid.Empty)
				{
					throw new WorkflowValidationException(WorkflowValidationResult.OptionRuleHasNoTargetOption,
						string.Format("Workflow step '{0}' has a rule '{1}' (at: {2}) with no target option assigned.", step.Name, optionRule.Name, optionRule.Order));
				}

				//ensure the target is valid for the step
				if (step.Options.Exists(o => o.OptionGuid == optionRule.TargetOptionGuid) == false)
				{
					throw new WorkflowValidationException(WorkflowValidationResult.OptionRuleHasInvalidTargetOption,
						string.Format("Workflow step '{0}' has a rule '{1}' (at: {2}) with invalid target option assigned.", step.Name, optionRule.Name, optionRule.Order));
				}
			}
		}

		private void CheckWorkflowForSuccessAndFailureSteps(WorkflowDataEx workflow)
		{
			foreach (WorkflowStep step in workflow.steps)
			{
				// Comparing with true turns a null Options list into false, so such a step counts
				// as having neither option.
				bool hasSuccessOption = step.Options?.Exists(x => x.OptionType == PelriRo.OptionTypes.Success) == true;
				bool hasFailureOption = step.Options?.Exists(x => x.OptionType == PelriRo.OptionTypes.Failure) == true;

				// Example: a step with a Success option but no Failure option throws; having both
				// or neither passes.
				if ((hasSuccessOption && !hasFailureOption) || (hasFailureOption && !hasSuccessOption))
				{
					throw new WorkflowValidationException(WorkflowValidationResult.InvalidOptionCombination,
						"Both Success and Failure steps must be defined (or neither).");
				}
			}
		}

		private void ValidateWorkflowPath(WorkflowDataEx workflow, WorkflowStep initialStep, List<WorkflowStep> finalSteps)
		{
			if (initialStep == null)
			{
				throw new ArgumentException("initialStep is null");
			}
			if (finalSteps == null || finalSteps.Count == 0)
			{
				throw new ArgumentException("finalSteps is null or zero length");
			}

			// For every step, the initial step must reach it, and it must reach at least one final
			// step. A step reaches itself, so the initial and final steps pass their own checks
			// trivially.
			foreach (WorkflowStep step in workflow.steps)
			{
				if (!this.DoesWorkflowStepReachWorkflowStep(workflow, initialStep, step, true))
				{
					throw new WorkflowValidationException(WorkflowValidationResult.StepUnreachableFromStart,
						string.Format("Step '{0}' is not reachable from the start of the workflow.", step.Name));
				}

				bool matchFound = false;
				foreach (WorkflowStep finalStep in finalSteps)
				{
					// need to check that each step does reach an end point
					if (this.DoesWorkflowStepReachWorkflowStep(workflow, step, finalStep, true))
					{
						matchFound = true;
					}
				}
				if (!matchFound)
				{
					throw new WorkflowValidationException(WorkflowValidationResult.EndUnreachableFromStep,
						string.Format("The end of the workflow is not reachable from step '{0}'.", step.Name));
				}
			}
		}

		/// <summary>
		/// Depth-first search along option TargetStep guids. Example: with A targeting B and B
		/// targeting A, a search from A for C marks A's option and recurses into B. It then marks
		/// B's option and recurses into A, finds A's option already marked, and returns false all
		/// the way back.
		/// </summary>
		private bool DoesWorkflowStepReachWorkflowStep(WorkflowDataEx workflow, WorkflowStep fromStep, WorkflowStep toStep, bool isInitialCall)
		{
			//if we're at the end already, return!
			if (fromStep.StepGuid == toStep.StepGuid)
			{
				return true;
			}

			if (isInitialCall)
			{
				//we only want to reset the checked session info if it's a new validation run
				this._optionsChecked = new List<WorkflowStepOption>();
			}

			foreach (WorkflowStepOption option in fromStep.Options)
			{
				// Options are marked visited, not steps, so a step reached twice is entered again
				// but its already marked options are skipped.
				if (this._optionsChecked.Contains(option))
				{
					continue;
				}
				else
				{
					this._optionsChecked.Add(option);
				}

				//if the target step is the toStep, return true
				if (option.TargetStep == toStep.StepGuid)
				{
					return true;
				}

				//if the target exists, ensure we've been passed it
				WorkflowStep targetStep = workflow.steps.Find(x => x.StepGuid == option.TargetStep);
				// Options whose TargetStep is null, or names no step in the workflow, lead nowhere
				// and are passed over.
				if (targetStep != null)
				{
					bool result = DoesWorkflowStepReachWorkflowStep(workflow, targetStep, toStep, false);
					if (result)
					{
						return true;
					}
				}
			}

			return false;
		}
		#endregion
	}
}
