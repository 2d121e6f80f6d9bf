/*
 * State shared during field validation: the selected workflow state, and a flag that validation
 * can set when a required field is missing.
 */
using TalraLio.Client.Models;

namespace TalraLio.Client.Forms.Validation
{
    public interface IValidationContext
    {
        IWorkflowStateViewModel SelectedWorkflowState { get; }
        bool RequiredFieldMissing { get; set; }
    }
}
