/*
 * Extends FormFieldOptionId with the identifier of the step a workflow starts at.
 */
using TalraLio.Client.Common.Infrastructure.Forms.FormFieldOptions;
using System;

namespace TalraLio.Client.Common.Infrastructure.FormFieldOptions
{
    public class WorkflowFormFieldOption : FormFieldOptionId
    {
        /// <summary>
        /// The initial step ID.
        /// </summary>
        public Guid InitialStepId { get; set; }
    }
}
