/*
 * Carries the workflow state chosen at construction and a settable flag recording whether a
 * required field is missing; the assembly attribute opens internal members to the test assembly.
 */
using TalraLio.Client.Common.Infrastructure.Events;
using TalraLio.Client.Forms.Events;
using TalraLio.Client.Models;
using Microsoft.Practices.Prism;
using Microsoft.Practices.Prism.PubSubEvents;
using Unity;
using System.Runtime.CompilerServices;

[assembly: InternalsVisibleTo("TalraLio.Client.Forms.Test")] 

namespace TalraLio.Client.Forms.Validation
{
  public class ValidationContext: IValidationContext
  {
    public ValidationContext(IWorkflowStateViewModel selectedWorkflowState)
    {
      SelectedWorkflowState = selectedWorkflowState;
    }

    public IWorkflowStateViewModel SelectedWorkflowState { get; }
    public bool RequiredFieldMissing { get; set; }
  }
}
