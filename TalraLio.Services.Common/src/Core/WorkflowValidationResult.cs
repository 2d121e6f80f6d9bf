/*
 * Reasons a workflow definition fails validation, covering missing or duplicate steps and options,
 * reachability, and option rules. No member means success, and NoSteps is 0, the default value.
 */
namespace TalraLio.Core
{
    public enum WorkflowValidationResult
    {
        NoSteps,
        NoOptions,
        InvalidCompleteOption,
        InvalidTargetStep,
        NoFinalStep,
        NoInitialStep,
        MultipleInitialSteps,
        StepUnreachableFromStart,
        EndUnreachableFromStep,
        DuplicateOptionNames,
        InvalidStepDestination,
        SpecialStepHasMultipleOptions,
        InvalidOptionCombination,
        MinimumOptionInstancesNotExceeded,
        OptionTypeUnavailable,
        PropertyInvalid,
        OptionRuleHasNoTargetOption,
        OptionRuleHasInvalidTargetOption
    }
}
